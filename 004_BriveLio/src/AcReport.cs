/*
 * Builds one HTML page that sums up a single receiver check and writes it to the path stored in
 * the result. WriteHtmlReportFile reads a SqlFirmwareResult and turns each group of results into
 * its own HTML fragment string. It then joins the static head and style strings and these
 * fragments in a fixed order, and writes the page in a single WriteLine. Labels come from
 * localized resources. Each pass/fail value picks both a succeeded/failed label and a CSS class
 * from cssTable (QCT/QCW, QCN/QCWN, bar_gps/bar_red), and the Bluetooth success rate is judged
 * against a minimum taken from the project settings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Windows.Forms;

namespace BriveLio
{
    /// <summary>
    /// Holds the static HTML and CSS fragments of the check report and the method that fills them
    /// with a check result. Every member is static, so the class is used without an instance and
    /// the fragments are shared across the process.
    /// </summary>
    class AcReport
    {
        /// <summary>
        /// Public static text buffer. WriteHtmlReportFile declares a local with the same name,
        /// which hides this field, so that method neither reads nor sets it.
        /// </summary>
        public static string documentText = "";
        /// <summary>
        /// HTML report file header
        /// </summary>
        public static string header = "<html><head><title>" + Properties.Resources.strAutoCheckReportHtml + @"</title><meta content='text/html' charset='UTF-8' http-equiv='Content-Type' />
                                        <meta HTTP-EQUIV='Pragma' CONTENT='no-cache' /><meta HTTP-EQUIV='Expires' CONTENT='-1' />";
        /// <summary>
        /// CSS general styles for HTML report file
        /// </summary>
        public static string cssGeneral = @"<STYLE type='text/css'>
                                            body{
                                                background: #FFFFFF;
                                                MARGIN-TOP: 0px; 
                                                FONT-SIZE: 11px; 
                                                MARGIN-BOTTOM: 0px; 
                                                MARGIN-RIGHT: 0px; 
                                                FONT-FAMILY: Arial, Helvetica, sans-serif
                                                }
                                                ";
        /// <summary>
        /// CSS text styles for HTML report file
        /// </summary>
        public static string cssText = @"   H1 {
                                            FONT-WEIGHT: bold; FONT-SIZE: 18px; COLOR: #065086; TEXT-ALIGN: left; MARGIN: 0px; LINE-HEIGHT: 20px; FONT-FAMILY: Arial, Helvetica, sans-serif
                                            }
                                            H2 {
                                            FONT-WEIGHT: bold; FONT-SIZE: 14px; COLOR: #2f2f2f; TEXT-ALIGN: left; MARGIN: 0px; LINE-HEIGHT: 17px; FONT-FAMILY: Arial, Helvetica, sans-serif
                                            }
                                            H3 {
                                            FONT-WEIGHT: bold; FONT-SIZE: 12px; COLOR: #000000; TEXT-ALIGN: left; MARGIN: 0px; FONT-FAMILY: Arial, Helvetica, sans-serif
                                            }

                                            A:link {FONT-SIZE: 11px; COLOR: #000000; FONT-FAMILY: Arial, Helvetica, sans-serif}
                                            A:visited {FONT-SIZE: 11px; COLOR: #000000; FONT-FAMILY: Arial, Helvetica, sans-serif}

                                            A.noticemsg {COLOR: #000000; font-weight:normal;}
                                            A.errormsg {COLOR: #E81840; font-weight:normal;}";
        /// <summary>
        /// CSS table styles for HTML report file
        /// </summary>
        public static string cssTable = @"/* Quality Check first item */
                                        .QCF {
	                                        background: #FFFFFF;
	                                        text-align: left;
	                                        width:      155px;
                                        }
                                        /* Quality Check header 1 */
                                        .QCH1 {
	                                        background: #FFFFFF;
	                                        text-align: left;
	                                        font-weight: bold;
	                                        color:      #43773F;
                                        }
                                        /* Quality Check header 2 text*/
                                        .QCH2F {
	                                        background: #FFFFFF;
	                                        text-align: left;
	                                        font-weight: bold;
	                                        color:      #345772;
	                                        width:      90px;
                                        }
                                        /* Quality Check header 2 number */
                                        .QCH2 {
	                                        background: #FFFFFF;
	                                        text-align: right;
	                                        font-weight: bold;
	                                        color:      #345772;
	                                        width:      90px;
                                        }
                                        /* Quality Check text */
                                        .QCT {
	                                        background: #FFFFFF;
	                                        text-align: left;
                                        }
                                        /* Quality Check number */
                                        .QCN {
	                                        background: #FFFFFF;
	                                        text-align: right;
                                        }
                                        /* Quality Check warning number */
                                        .QCWN {
	                                        background: #FFFFFF;
	                                        text-align: right;
	                                        font-weight: bold;
	                                        color:      #E81840;
                                        }
                                        /* Quality Check positive text */
                                        .QCP {
	                                        background: #FFFFFF;
	                                        text-align: left;
	                                        font-weight: bold;
	                                        color:      #037F0C;
                                        }
                                        /* Quality Check warning text */
                                        .QCW {
	                                        background: #FFFFFF;
	                                        text-align: left;
	                                        font-weight: bold;
	                                        color:      #E81840;
                                        }
                                        /* Horzontal bar graphs */
                                        .bar,
                                        .bar_red,
                                        .bar_green,
                                        .bar_gps,
                                        .bar_glonass,
                                        .bar_compass {
                                                background-color: white;
                                                text-align: right;
                                                padding-right: 0.1em;
                                                width: 70px;
                                              }
                                        .bar div,
                                        .bar_red div,
                                        .bar_green div,
                                        .bar_gps div,
                                        .bar_glonass div,
                                        .bar_compass div {
                                                border-top: solid 2px #D8D8D8;
                                                background-color: #B8B8B8;
                                                border-bottom: solid 2px #807880;
                                                text-align: right;
                                                color: white;
                                                float: left;
                                                padding-top: 0;
                                              }

                                        .bar div {
                                                border-top: solid 2px #D8D8D8;
                                                background-color: #B8B8B8;
                                                border-bottom: solid 2px #807880;
                                              }

                                         .bar_red div {
                                                border-top: solid 2px #F9637F;
                                                background-color: #E81840;
                                                border-bottom: solid 2px #A71531;
                                              }

                                         .bar_green div {
                                                border-top: solid 2px #24C62F;
                                                background-color: #0EA218;
                                                border-bottom: solid 2px #07710E;
                                              }

                                         .bar_gps div {
                                                border-top: solid 2px #85A8C3;
                                                background-color: #5880A0;
                                                border-bottom: solid 2px #456985;
                                              }

                                         .bar_glonass div {
                                                border-top: solid 2px #E2DA9A;
                                                background-color: #CCC868;
                                                border-bottom: solid 2px #ADA633;
                                              }

                                         .bar_compass div {
                                                border-top: solid 2px #87B1A3;
                                                background-color: #609080;
                                                border-bottom: solid 2px #4B7164;
                                              }
                                                    
                                        TABLE {	FONT-SIZE: 11px; FONT-FAMILY: Arial, Helvetica, sans-serif }
                                        table.table {border:0; }
                                        th {FONT-SIZE: 11px; font-weight:bold; text-align:left}
                                        td {FONT-SIZE: 11px; FONT-FAMILY: Arial, Helvetica, sans-serif }</STYLE></head>";
        #region Export HTML report file

        /// <summary>
        /// Writes the report for firmResult to firmResult.reportFileHtml and returns true once the
        /// page has been written and the writer closed. projectSettings is read only for
        /// AcBTSuccRateMin, the Bluetooth success-rate threshold. The page is rebuilt from the
        /// result on every call, and the file is replaced rather than appended to.
        /// </summary>
        public static bool WriteHtmlReportFile(SqlFirmwareResult firmResult, ProjectSettingsProperty projectSettings)
        {
            // Guard before any file work: a null result or an empty report path returns false
            // without touching the disk.
            if (null == firmResult ||
                firmResult.reportFileHtml.Length == 0)
            {
                return false;
            }

            // Declared outside the try so the finally block can close whatever writer was opened.
            // It stays null if the constructor throws, and the null check in finally handles that
            // case.
            StreamWriter sw = null;
            try
            {
                // With append set to false, an existing file at this path is overwritten. The file
                // is created or emptied here, before any HTML is built, so a later exception in
                // this block leaves it without the report. Encoding.UTF8 writes a byte order mark
                // and matches the charset declared in header.
                sw = new StreamWriter(firmResult.reportFileHtml, false, Encoding.UTF8);
                // The whole page is built here in memory and written in one call at the end, so
                // nothing reaches the file unless every section formats without an exception.
                string documentText = "";
                // Closing body and html tags, appended after every section string.
                string field = "</body></html>";
                string qcphotofilepath = "";
                // The localized report title is reused as the page heading in bodyHead; header
                // uses the same resource for the window title.
                string QCComments = Properties.Resources.strAutoCheckReportHtml;
                // Opens the body and places the h1 title. It must come after the static head
                // strings, because cssTable, the last of them, ends with </head>.
                string bodyHead = @"<body>
                                            <table border='0'>
                                            <tr>
                                            <td>
                                            <h1>" + qcphotofilepath + " " + QCComments + @"</h1><br />
                                            <table>
                                            </table>
                                            <br />";
                //format the check name form information
                string strTestName = Properties.Resources.strAutoCheckQueryFormTitle;
                string strFileName = Properties.Resources.strFileName;
                string strFilePath = Properties.Resources.strFilePath;
                // Defaults to passed with the plain text class. The branch below swaps label and
                // class together, so the text and its colour always agree.
                string strStateName = Properties.Resources.strStatePassed;
                string strState = "QCT";
                // isTotalOK is the overall verdict. When it is false, the label becomes not passed
                // and QCW renders it bold red, as defined in cssTable.
                if (!firmResult.isTotalOK)
                {
                    strStateName = Properties.Resources.strStateNotPassed;
                    strState = "QCW";
                }
                // First section: the file name and path of the checked item, then a second table
                // with the overall verdict, using the label and class chosen above.
                string checkNameForm = "<h3>" + strTestName + @"</h3>
                                            <br />
                                            <table>
                                            <tr>
                                            <td class='QCF'>" + strFileName + @"</td>
                                            <td class='QCT'>" + firmResult.fileName + @"</td>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strFilePath + @"</td>
                                            <td class='QCT'>" + firmResult.filePath + @"</td>
                                            </tr>
                                            </table>
                                            <table>
                                            <tr>
                                            <td class='QCF'>" + strTestName + @"&nbsp;</td>
                                            <td class='" + strState + "'>" + strStateName + @"&nbsp;</td>
                                            </tr>
                                            </table>
                                            <br />";
                //format the receiver information table
                string strRecInfo = Properties.Resources.strReceiverInfo;
                string strRecGetInfo = Properties.Resources.strReceiverReadInfo;
                string strRecType = Properties.Resources.strReceiverType;
                string strRecSN = Properties.Resources.strReceiverSN;
                string strRecPN = Properties.Resources.strReceiverPN;
                string strFirmVersion = Properties.Resources.strFirmWareVersion;
                string strProdDate = Properties.Resources.strProdDate;
                string strFirmDate = Properties.Resources.strFirmDate;
                string strExpiredDate = Properties.Resources.strExpiredDate;
                string strBeginCheckTime = Properties.Resources.strBeginCheckingTime;
                string strEndCheckTime = Properties.Resources.strEndCheckingTime;
                string strCheckDuration = Properties.Resources.strCheckingDuration;
                string strRadioType = Properties.Resources.strRadioType;
                string strOEMType = Properties.Resources.strOEMType;
                string strGPRSModuType = Properties.Resources.strGPRSModuleType;
                string strBtType = Properties.Resources.strBlueToothType;
                string strRAM = Properties.Resources.strRAM;
                //state and cssclass
                string _strAutoCheckTestState = firmResult.isReadRecInfoOK ? Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                // QCT is plain left-aligned text and QCW the bold red warning style. The same
                // pairing is used for the pass/fail cells across the report.
                string _strCssClassAutoCheckTestState = firmResult.isReadRecInfoOK ? "QCT" : "QCW";

                // Receiver table: each row pairs a QCF label cell with a QCT value cell. Dates use
                // ToShortDateString and check times use ToString, both in the current culture, so
                // the text follows the machine's regional settings. ram goes through
                // Convert.ToString.
                string strRecInfoTable = "<h3>" + strRecInfo + @"</h3>
                                            <br />
                                            <table>
                                            <tr>
                                            <td class='QCF'>" + strRecGetInfo + @"&nbsp;</td>
                                            <td class='" + _strCssClassAutoCheckTestState + "'>" + _strAutoCheckTestState + @"&nbsp;</td>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strRecSN + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.recSN + @"&nbsp;</td>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strRecPN + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.recPN + @"&nbsp;</td>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strFirmVersion + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.firmVersion + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strProdDate + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.prodDate.ToShortDateString() + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strFirmDate + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.firmDate.ToShortDateString() + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strExpiredDate + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.expirDate.ToShortDateString() + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strBeginCheckTime + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.beginCheckTime.ToString() + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strEndCheckTime + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.endCheckTime.ToString() + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strRadioType + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.radioType + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strOEMType + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.oemType + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strGPRSModuType + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.gprsModuType + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strBtType + @"&nbsp;</td>
                                            <td class='QCT'>" + firmResult.btType + @"&nbsp;</td>
                                            </tr>
                                            </tr>
                                            <tr>
                                            <td class='QCF'>" + strRAM + @"&nbsp;</td>
                                            <td class='QCT'>" + System.Convert.ToString(firmResult.ram) + @"&nbsp;</td>
                                            </tr>
                                            </table>
                                            <br />";
                //format the bluetooth test table
                string strGetInfoTestName = Properties.Resources.strBlueToothTest;
                string strInitTestName = Properties.Resources.strBlueToothInitial;
                string strConnTestName = Properties.Resources.strBlueToothConnectionTest;
                string strSuccesRateName = Properties.Resources.strBlueToothConnectSuccesRate;
                //bluetooth initial test
                string _strInitTestTestState = firmResult.btInit ? 
                    Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                // The initialization and connection tests each get their own label and class from
                // a flag. The success rate below uses a threshold instead.
                string _strCneTestInitTestState = firmResult.btInit ? "QCT" : "QCW";
                //bluetooth success test
                string _strConnTestTestState = firmResult.btConnTest ?
                    Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                string _strCneTestConnTestState = firmResult.btConnTest ? "QCT" : "QCW";
                //bluetooth connection success rate
                string _strSuccesRate = string.Format("{0:P}", firmResult.btConnSucc);
                // The comparison is strict, so a rate equal to AcBTSuccRateMin counts as a
                // warning. With a minimum of 0.9, a rate of 0.95 gets QCN, while 0.9 itself gets
                // QCWN in bold red. A null projectSettings throws here; the catch handles it and
                // the method returns false.
                string _strCneTestSuccesRate = firmResult.btConnSucc > projectSettings.AcBTSuccRateMin ? "QCN" : "QCWN";
                // The same threshold picks the bar colour: bar_gps draws the blue bar and bar_red
                // the red one, both styled in cssTable.
                string _strCneTestProSuccesRate = firmResult.btConnSucc > projectSettings.AcBTSuccRateMin ? "bar_gps" : "bar_red";

                // The bar width below is formatted with the invariant culture and the 0.##
                // pattern. This gives the CSS a dot separator and at most two decimals: a rate of
                // 0.875 gives width:87.5% and a rate of 1 gives width:100%.
                string info = "<h3>" + strGetInfoTestName + "</h3>";
                // The inner div of the bar cell takes the success rate as a percentage width,
                // so the bar fills that share of the 70px cell set in cssTable.
                string strBTTest = info + @"<br />
                                                <table>
                                                <tr>
                                                <td class='QCF'>" + strInitTestName + @"&nbsp;</td>
                                                <td class='" + _strCneTestInitTestState + "'>" + _strInitTestTestState + @"&nbsp;</td>
                                                </tr>
                                                <tr>
                                                <td class='QCF'>" + strConnTestName + @"&nbsp;</td>
                                                <td class='" + _strCneTestConnTestState + "'>" + _strConnTestTestState + @"&nbsp;</td>
                                                </tr>
                                                <tr>
                                                <td class='QCF'>" + strSuccesRateName + @"&nbsp;</td>
                                                <td class='" + _strCneTestSuccesRate + "'>" + _strSuccesRate + @"&nbsp;</td>
                                                <td class='" + _strCneTestProSuccesRate + "'><div style='width:" + (firmResult.btConnSucc * 100).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + @"%'></div></td>
                                                </tr>
                                                </table>
                                                <br />";
                //format the head of bluetooth details table
                string strBluetoothDetailTitle = Properties.Resources.strBlueToothTestDetail;
                string strHeadBlueToothTest = Properties.Resources.strBlueToothName;
                string strHeadBlueToothState = Properties.Resources.strBlueToothState;
                string strHeadBlueToothFailedReason = Properties.Resources.strFailedReason;

                // Per-row values, reassigned for each Bluetooth entry inside the loop below.
                string _btName = "";
                string _btNetIpState = "";
                string _btCssNetIpState = "";
                //format body for bluetooth
                string _strStationReason = "";

                // The detail table starts with a header row spanning three columns and a row of
                // column titles. One row per tested device is appended after them.
                string strBluetoothDetailTable = "<h3>" + strBluetoothDetailTitle + "</h3>";
                strBluetoothDetailTable += @"<br /><table>
                                                <tr>
                                                <td class='QCH1' colspan='3'>" + strConnTestName + @"&nbsp;</td>
                                                </tr>
                                                <tr>
                                                <td class='QCH2F'>" + strHeadBlueToothTest + @"</td>
                                                <td class='QCH2F'>" + strHeadBlueToothState + @"</td>
                                                <td class='QCH2F'>" + strHeadBlueToothFailedReason + @"</td>
                                                </tr>";
                // Iterates up to btNum rather than the array length, so btNum must not exceed the
                // number of entries in btTest. An out-of-range index throws and the method returns
                // false through the catch.
                for (int i = 0; i < firmResult.btNum; i++)
                {
                    BTTest btTest = firmResult.btTest[i];
                    _btName = btTest.btName;
                    // Every state other than BTState.SUCCESS is shown as failed, in the warning style.
                    _btNetIpState = btTest.state == BTState.SUCCESS ? Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                    _btCssNetIpState = btTest.state == BTState.SUCCESS ? "QCT" : "QCW";
                    // Reset on each pass so that a SUCCESS row, which matches none of the branches
                    // below, shows an empty reason instead of the previous row's text.
                    _strStationReason = "";
                    // ERROR and UNKNOWN both map to the unknown-state text, and NOTFOUND gets its
                    // own not-found message. Any other state that is not SUCCESS leaves the reason
                    // empty.
                    if (btTest.state == BTState.ERROR)
                    {
                        _strStationReason = Properties.Resources.strStateUnknown;
                    }
                    else if (btTest.state == BTState.NOTFOUND)
                    {
                        _strStationReason = Properties.Resources.strSateNotFoundBlueTooth;
                    }
                    else if (btTest.state == BTState.UNKNOWN)
                    {
                        _strStationReason = Properties.Resources.strStateUnknown;
                    }
                    // The reason cell reuses the state class, so failure reasons also appear in
                    // bold red.
                    strBluetoothDetailTable += @"<tr>
                                             <td class = 'QCF'>" + _btName + @"</td>
                                             <td class = '" + _btCssNetIpState + "'>" + _btNetIpState + @"</td>
                                             <td class = '" + _btCssNetIpState + "'>" + _strStationReason + @"</td>
                                             </tr>";
                }
                // Closes the detail table after the last device row. When btNum is zero, only the
                // two header rows remain.
                strBluetoothDetailTable += "</table>" + "<br />";

                //-------------------------------format the basic test table
                string strBasicTest = Properties.Resources.strBasicTest;
                string strSearchGNSSTime = Properties.Resources.strSearchGNSSTime;
                string strAccSensor = Properties.Resources.strAccSensor;
                string strNetOrRadio = Properties.Resources.strNetOrRadio;
                string strSaveStaticData = Properties.Resources.strSaveStaticData;
                string strSaveStaticDataFileName = Properties.Resources.strSaveStaticDataFileName;
                // The custom format .00 gives two decimals and no leading digit before the
                // separator: 3.456 becomes 3.46 and 0.5 becomes .50. The decimal separator follows
                // the current culture.
                string _strSearchGNSSTime = string.Format("{0:.00}", firmResult.searchGNSSTime);
                // Each boolean below picks between the succeeded and failed labels. The matching
                // CSS class is chosen separately, just before its row, in _strCssClassStateName.
                string _strAccSensor = firmResult.accSensor ?
                    Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                string _strNetRadio = firmResult.netRadio ? 
                    Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                string _strSaveStaticData = firmResult.saveStaticData ? 
                    Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                // Shared class variable that is overwritten before each status row. Each row
                // append reads the value set just above it, so the assignment and append order
                // must stay paired.
                string _strCssClassStateName = "";

                string strBaseTest = "<h3>" + strBasicTest + "</h3>";
                strBaseTest += "<br /><table>";
                strBaseTest += @"<tr>
                                    <td class = 'QCF'>" + strSearchGNSSTime + @"&nbsp;</td>
                                    <td class = 'QCT'>" + _strSearchGNSSTime + @"&nbsp;</td>
                                    </tr>";
                _strCssClassStateName = firmResult.accSensor ? "QCT" : "QCW";
                strBaseTest += @"<tr>
                                    <td class = 'QCF'>" + strAccSensor + @"&nbsp;</td>
                                    <td class = '" + _strCssClassStateName + "'>" + _strAccSensor + @"&nbsp;</td>
                                    </tr>";
                _strCssClassStateName = firmResult.netRadio ? "QCT" : "QCW";
                strBaseTest += @"<tr>
                                    <td class = 'QCF'>" + strNetOrRadio + @"&nbsp;</td>
                                    <td class = '" + _strCssClassStateName + "'>" + _strNetRadio + @"&nbsp;</td>
                                    </tr>";
                _strCssClassStateName = firmResult.saveStaticData ? "QCT" : "QCW";
                strBaseTest += @"<tr>
                                    <td class = 'QCF'>" + strSaveStaticData + @"&nbsp;</td>
                                    <td class = '" + _strCssClassStateName + "'>" + _strSaveStaticData + @"&nbsp;</td>
                                    </tr>";
                // The static data file name is printed as given, always in the plain class,
                // whatever the save result.
                strBaseTest += @"<tr>
                                    <td class = 'QCF'>" + strSaveStaticDataFileName + @"&nbsp;</td>
                                    <td class = 'QCT'>" + firmResult.hcnfile + @"&nbsp;</td>
                                    </tr>";
                strBaseTest += "</table>" + "<br />";
                //-------------------------------format the radio table
                string strRadioTestTitle = Properties.Resources.strRadioTest;
                string strSetFreq = Properties.Resources.strSetFreq;
                string strFreq = Properties.Resources.strFrequency;
                string strPosState = Properties.Resources.strFixPosition;
                string strAcpDataState = Properties.Resources.strReceiveDiffData;
                string strDiffState = Properties.Resources.strDistance;
                // Starts as the overall radio label and is overwritten with each row's own result
                // in the loop below.
                string _strTestState = firmResult.radioResult ? 
                    Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                string _strFreq = "";
                string _strPosState = "";
                string _strAcpDataState = "";
                string _strDiffState = "";
                string _strCssClassTestState = "";
                string _strCssClassPosState = "";
                string strRadioTestTable = "<h3>" + strRadioType + "</h3>";
                strRadioTestTable += "<br /><table>";
                // Header row: one title spanning three cells, then five column titles. Each data
                // row in the loop writes five cells.
                strRadioTestTable += @"<tr>
                                    <td class='QCH1' colspan='3'>" + strRadioTestTitle + @"&nbsp;</td>
                                    </tr>
                                    <tr>
                                    <td class='QCH2F'>" + strSetFreq + @"</td>
                                    <td class='QCH2F'>" + strFreq + @"</td>
                                    <td class='QCH2F'>" + strPosState + @"</td>
                                    <td class='QCH2F'>" + strAcpDataState + @"</td>
                                    <td class='QCH2F'>" + strDiffState + @"</td>
                                    </tr>";
                // Writes one row for every entry in radioTest. A null array throws, and the method
                // returns false.
                for (int i = 0; i < firmResult.radioTest.Length; i++)
                {
                    RadioTest radioTest = firmResult.radioTest[i];
                    _strTestState = radioTest.isOK ? Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                    // Frequency and baseline use .0000, four decimals with no leading zero digit:
                    // 438.125 prints as 438.1250.
                    _strFreq = string.Format("{0:.0000}", radioTest.freq);
                    // Only PosSate.FIXED counts as a fixed solution. Every other position state
                    // shows the not-fixed label in the warning class.
                    _strPosState = radioTest.posState == PosSate.FIXED ? Properties.Resources.strFixSolv : Properties.Resources.strNotFixSolv;
                    // acceptDiffData is printed in its default string form, always in the plain
                    // class.
                    _strAcpDataState = string.Format("{0}", radioTest.acceptDiffData);
                    _strDiffState = string.Format("{0:.0000}", radioTest.baseline);
                    _strCssClassTestState = radioTest.isOK ? "QCT" : "QCW";
                    _strCssClassPosState = radioTest.posState == PosSate.FIXED ? "QCT" : "QCW";
                    strRadioTestTable += @"<tr>
                                        <td class = 'QCF'>" + _strFreq + @"</td>
                                        <td class = '" + _strCssClassTestState + "'>" + _strTestState + @"</td>
                                        <td class = '" + _strCssClassPosState + "'>" + _strPosState + @"</td>
                                        <td class = 'QCT'>" + _strAcpDataState + @"</td>
                                        <td class = 'QCT'>" + _strDiffState + @"</td>
                                        </tr>";
                }
                strRadioTestTable += "</table>" + "<br />";
                //----------------------------------------format the net table
                string strNetTestTitle = Properties.Resources.strNetTest;
                string strSwitchToNet = Properties.Resources.strSwitchToNet;
                string strCORSTestTitle = Properties.Resources.strCORSTest;
                string strCORSName = Properties.Resources.strCORSName;
                string strLoginState = Properties.Resources.strLoginState;
                string strLoginTime = Properties.Resources.strLoginTime;
                // The net section has two summary rows, one for switching to the network and one
                // for the overall CORS result, each with its own label and class.
                string _strSwitchToNet = firmResult.switchToNet ? 
                    Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                string _strCORSTestState = firmResult.corsResult ? 
                    Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                string _netName = "";
                string _netLoginState = "";
                string _LoginTime = "";
                string _netLoginCssState = "";

                string strNetTestTable = "<h3>" + strNetTestTitle + "</h3>";
                strNetTestTable += "<br /><table>";
                // _strCssClassTestState is carried over from the radio loop and reset here before
                // each summary row.
                _strCssClassTestState = firmResult.switchToNet ? "QCT" : "QCW";
                strNetTestTable += @"<tr>
                                    <td class='QCF'>" + strSwitchToNet + @"&nbsp;</td>
                                    <td class='" + _strCssClassTestState + "'>" + _strSwitchToNet + @"</td>
                                    </tr>";
                _strCssClassTestState = firmResult.corsResult ? "QCT" : "QCW";
                strNetTestTable += @"<tr>
                                    <td class='QCF'>" + strCORSTestTitle + @"&nbsp;</td>
                                    <td class='" + _strCssClassTestState + "'>" + _strCORSTestState + @"</td>
                                    </tr>";
                // The CORS sub-header and column titles go into the same table as the summary
                // rows. The six titles line up with the six cells written for each CORS entry.
                strNetTestTable += @"<br /><tr>
                                    <td class='QCH1' colspan='3'>" + strCORSTestTitle + @"&nbsp;</td>
                                    </tr><br />
                                    <tr>
                                    <td class='QCH2F'>" + strCORSName + @"</td>
                                    <td class='QCH2F'>" + strLoginState + @"</td>
                                    <td class='QCH2F'>" + strLoginTime + @"</td>
                                    <td class='QCH2F'>" + strPosState + @"</td>
                                    <td class='QCH2F'>" + strAcpDataState + @"</td>
                                    <td class='QCH2F'>" + strDiffState + @"</td>
                                    </tr>";
                // One row per CORS entry. Like the radio loop, it uses the array length, and a
                // null array ends in the catch.
                for (int i = 0; i < firmResult.corsTest.Length; i++)
                {
                    CORSTest corsTest = firmResult.corsTest[i];
                    _netName = corsTest.name;
                    // login serves as both the login time and the success flag, and any value
                    // above zero counts as logged in. For example, 2.5 prints as 2.50 and
                    // succeeds, while 0 prints as .00 and fails.
                    _LoginTime = string.Format("{0:.00}", corsTest.login);
                    _netLoginState = corsTest.login > 0 ? Properties.Resources.strStateSucceeded : Properties.Resources.strStateFailed;
                    _netLoginCssState = corsTest.login > 0 ? "QCT" : "QCW";
                    // Same fixed/not-fixed rule as the radio rows: only PosSate.FIXED gets the
                    // fixed label and the plain class.
                    _strPosState = corsTest.posState == PosSate.FIXED ? Properties.Resources.strFixSolv : Properties.Resources.strNotFixSolv;
                    _strCssClassPosState = corsTest.posState == PosSate.FIXED ? "QCT" : "QCW";
                    _strAcpDataState = string.Format("{0}", corsTest.acceptDiffData);
                    _strDiffState = string.Format("{0:.0000}", corsTest.baseline);
                    strNetTestTable += @"<tr>
                                        <td class = 'QCF'>" + _netName + @"</td>
                                        <td class = '" + _netLoginCssState + "'>" + _netLoginState + @"</td>
                                        <td class = 'QCT'>" + _LoginTime + @"</td>
                                        <td class = '" + _strCssClassPosState + "'>" + _strPosState + @"</td>
                                        <td class = 'QCT'>" + _strAcpDataState + @"</td>
                                        <td class = 'QCT'>" + _strDiffState + @"</td>
                                        </tr>";
                }
                // Closes the net table, the last section. In the concatenation that follows,
                // header must come first and cssTable last among the static strings: cssGeneral
                // opens the STYLE element and cssTable closes it together with head, so bodyHead
                // can only follow them.
                strNetTestTable += "</table><br />";
                //make the HTML file
                documentText = header + cssGeneral + cssText + cssTable +
                                             bodyHead + checkNameForm + strRecInfoTable +
                                             strBTTest + strBluetoothDetailTable +
                                             strBaseTest + strRadioTestTable + strNetTestTable;
                // field goes last, so the closing body and html tags follow every section.
                documentText += field;
                // The page is written in one call, and WriteLine adds a line terminator after the
                // closing html tag.
                sw.WriteLine(documentText);
            }
            catch (Exception)
            {
                // Any failure, from a bad array index to an I/O error, is reported only as false,
                // and the exception itself is discarded.
                return false;
            }
            finally
            {
                // Runs on success and failure alike. The null check covers a constructor that
                // threw before the writer existed.
                if (sw != null)
                {
                    // Closing flushes the buffered page to disk and releases the file.
                    sw.Close();
                }
            }
            // Reached only when the try block finished without an exception, so true means the
            // complete page was handed to the writer and closed.
            return true;
        }

        #endregion
    };

}
