/*
 * Builds acceptance-test and QC reports as one HTML string each and writes them to UTF-8 files.
 * Each acceptance section generator reads the firmware result and project settings and renders a
 * table of resource-labelled rows, adding a 'fail' CSS class to failing cells. Most of them also
 * set a static pass flag for their section. GenAcTotalResult ANDs those flags, so within a write
 * it has to run after the section generators. WriteHtmlACReportFile then copies the flags back
 * onto the result object. The page skeleton and stylesheet are static string fields joined around
 * the section strings, and all flags are static, so every report built in the process shares them.
 */
using System;
using System.Text;

namespace BriveLio
{
    /// <summary>
    /// Has only static members, so callers use it without creating an instance, and pass/fail state
    /// carries over from one report to the next through the static flags below.
    /// </summary>
    class TotalTestReport
    {
        /// <summary>
        /// 初始化测试通过标志
        /// </summary>
        public static void Initialize()
        {
            // Clears all six flags. The section generators clear and set their own flag again, but
            // isAcTotalPassed is only recomputed inside GenAcTotalResult.
            isAcTotalPassed = false;
            isRecvInfoPassed = false;
            isBlueToothPassed = false;
            isBasicInfoPassed = false;
            isRadioInfoPassed = false;
            isNetworkPassed = false;
        }
        /// <summary>
        /// 设置或返回测试是否审核通过
        /// </summary>
        public static bool IsAcTotalPassed
        {
            // The getter does not read the isAcTotalPassed field. It recomputes the result from
            // the five section flags each time it is read.
            get 
            {
                // The result is the AND of the five section flags. For example, if only
                // isNetworkPassed is false, the property returns false even when the field holds
                // true.
                return isRecvInfoPassed && isBlueToothPassed 
                    && isBasicInfoPassed && isRadioInfoPassed 
                    && isNetworkPassed;
            }
            // The setter writes only the backing field. The property getter never reads that
            // field, but GenAcTotalResult and WriteHtmlACReportFile read it directly.
            set
            {
                isAcTotalPassed = value;
            }
        }
        /// <summary>
        /// 批量生成接收机验收测试报告页面头部
        /// </summary>
        /// <param name="reportTitle">报告标题</param>
        /// <returns></returns>
        public static string GenReportTotalTitle(string reportTitle)
        {
            // The title text goes between the h1 tags unchanged, so any markup characters in it
            // become part of the page.
            return "<h1>" + reportTitle + "</h1>";
        }
        /// <summary>
        /// 批量生成接收机验收测试测试总结果
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <returns></returns>
        public static string GenAcTotalResult(SqlFirmwareResult firmResult)
        {
            // A null result yields an empty section, and the total flag keeps whatever value it
            // had before.
            if (firmResult == null)
            {
                return "";
            }
            string testState = BriveLio.Properties.Resources.strStatePassed;
            string css = "";
            // Recomputes the field from the section flags, which only hold current values if the
            // section generators have already run for this result. If any one section failed, the
            // page shows "not passed" with the 'fail' class.
            isAcTotalPassed = isRecvInfoPassed && isBlueToothPassed
                    && isBasicInfoPassed && isRadioInfoPassed
                    && isNetworkPassed;
            // Passed is the default label and empty CSS is the default class. Both switch to the
            // failure pair only when the combined flag is false.
            if (!isAcTotalPassed)
            {
                testState = BriveLio.Properties.Resources.strStateNotPassed;
                css = "fail";
            }
            // The result block holds the file name, the file path and the overall verdict. The
            // name and path are inserted as stored, without HTML encoding.
            string strres =
                              "     <div class='title'>  </div>" +
                              "                             <div class='main_result'>" +
                              "                                <h3>" + BriveLio.Properties.Resources.strAutoCheckQueryFormTitle + "</h3>" +
                              "                                <table class='t_result'>" +
                              "                                  <tr><td class='file_name'>" + BriveLio.Properties.Resources.strFileName + "</td><td>" + firmResult.fileName + "</td></tr>" +
                              "                                  <tr><td class='file_name'>" + BriveLio.Properties.Resources.strFilePath + "</td><td>" + firmResult.filePath + "</td></tr>" +
                              "                                  <tr class='key_row'><td class='file_name '>" + BriveLio.Properties.Resources.strAutoCheckQueryFormTitle + "</td><td class = '" + css + "'>" + testState + "</td></tr>" +
                              "                                </table>" +
                              "                             </div>";
            // The string is a fragment meant to sit inside the 'main' div that bodydiv opens.
            return strres;
        }
        /// <summary>
        /// 批量生接收机验收测试接收机信息页面数据
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <returns></returns>
        public static string GenAcReceiverInfo(SqlFirmwareResult firmResult)
        {
            // On null the method returns early, before the flag reset, so isRecvInfoPassed keeps
            // its previous value.
            if (firmResult == null)
            {
                return "";
            }
            // The flag is cleared first and then set from the one field that decides this section.
            isRecvInfoPassed = false;
            string readRecInfo = firmResult.isReadRecInfoOK ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
            // The class has a leading space so that it can be appended to 'bd_blue', which
            // produces class='bd_blue fail' when the read failed.
            string cssRecInfo = firmResult.isReadRecInfoOK ? "" : " fail";
            // Only isReadRecInfoOK decides this section. Every other receiver field is shown but
            // never judged.
            isRecvInfoPassed = firmResult.isReadRecInfoOK;
            // Renders a four-column table of two label/value pairs per row, with odd_row shading
            // on alternate rows. Dates use ToShortDateString and times use ToString, so their
            // format follows the current culture, and the last two rows leave the right pair
            // blank.
            string strres =
                              "   <div class='bt_connect'>" +
                              "            <h4>" + BriveLio.Properties.Resources.strReceiverInfo + "</h4>" +
                              "            <table class='bt_monitor'>" +
                              "               <tr><th>" + BriveLio.Properties.Resources.strColumnName + "</th><th class='bd_blue'>" + BriveLio.Properties.Resources.strColumnResult +"</th><th>"+BriveLio.Properties.Resources.strColumnName+"</th><th class='no_bd'>"+BriveLio.Properties.Resources.strColumnResult+"</th></tr>" +
                              "               <tr class='odd_row'><td>" + BriveLio.Properties.Resources.strReceiverReadInfo + "</td><td class='bd_blue" + cssRecInfo + "'>" + readRecInfo + "</td><td>" + BriveLio.Properties.Resources.strFirmWareVersion + "</td><td class='no_bd'>" + firmResult.firmVersion + "</td></tr>" +
                              "               <tr><td>" + BriveLio.Properties.Resources.strReceiverSN + "</td><td class='bd_blue'>" + firmResult.recSN + "</td><td>" + BriveLio.Properties.Resources.strProdDate + "</td><td class='no_bd'>" + firmResult.prodDate.ToShortDateString() + "</td></tr>" +
                              "               <tr class='odd_row'><td>" + BriveLio.Properties.Resources.strReceiverPN + "</td><td class='bd_blue'>" + firmResult.recPN + "</td><td>" + BriveLio.Properties.Resources.strFirmDate + "</td><td class='no_bd'>" + firmResult.firmDate.ToShortDateString() + "</td></tr>" +
                              "               <tr><td>" + BriveLio.Properties.Resources.strOEMType + "</td><td class='bd_blue'>" + firmResult.oemType + "</td><td>" + BriveLio.Properties.Resources.strExpiredDate + "</td><td class='no_bd'>" + firmResult.expirDate.ToShortDateString() + "</td></tr>" +
                              "               <tr class='odd_row'><td>" + BriveLio.Properties.Resources.strOEMN0 + "</td><td class='bd_blue'>" + firmResult.oemN0 + "</td><td>" + BriveLio.Properties.Resources.strBeginCheckingTime + "</td><td class='no_bd'>" + firmResult.beginCheckTime.ToString() + "</td></tr>" +
                              "               <tr><td>" + BriveLio.Properties.Resources.strGPRSModuleType + "</td><td class='bd_blue'>" + firmResult.gprsModuType + "</td><td>" + BriveLio.Properties.Resources.strEndCheckingTime + "</td><td class='no_bd'>" + firmResult.endCheckTime.ToString() + "</td></tr>" +
                              "               <tr class='odd_row'><td>" + BriveLio.Properties.Resources.strGPRSIMEI + "</td><td class='bd_blue'>" + firmResult.gprsIMEI + "</td><td>" + BriveLio.Properties.Resources.strRAM + "</td><td class='no_bd'>" + Convert.ToString(firmResult.ram) + "</td></tr>" +
                              "               <tr><td>" + BriveLio.Properties.Resources.strRadioType + "</td><td class='bd_blue'>" + firmResult.radioType + "</td><td></td><td class='no_bd'></td></tr>" +
                              "               <tr class='odd_row'><td>" + BriveLio.Properties.Resources.strBlueToothType + "</td><td class='bd_blue'>" + firmResult.btType + "</td><td></td><td class='no_bd'></td></tr>" +
                              "            </table>" +
                              "         </div>";
            return strres;
        }
        /// <summary>
        /// 批量生成验收测试蓝牙连接测试部分总结果内容
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <param name="projectSettings">参数设定数据</param>
        /// <returns></returns>
        public static string GenAcBluetoothTotalResult(SqlFirmwareResult firmResult, ProjectSettingsProperty projectSettings)
        {
            // Either argument being null gives an empty section and leaves isBlueToothPassed as it
            // was.
            if (firmResult == null || projectSettings == null)
            {
                return "";
            }
            // The flag is reset so that a failing result can never keep an earlier pass.
            isBlueToothPassed = false;
            string strres =
                              "";
            // The initialisation row shows succeeded/failed as its value and passed/not passed as
            // its verdict, and both cells share one CSS class.
            string initBT = firmResult.btInit ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
            string cssInitBT = firmResult.btInit ? "" : "fail";
            string resInitBT = firmResult.btInit ? BriveLio.Properties.Resources.strStatePassed : BriveLio.Properties.Resources.strStateNotPassed;
            // The nested conditional makes a failed initialisation "not passed" whatever the rate.
            // When initialisation succeeded, the rate must be at least the minimum. For example,
            // with a minimum of 0.85, a rate of 0.85 passes and 0.84 does not.
            string connSucc = firmResult.btInit ? (firmResult.btConnSucc >= projectSettings.AcBTSuccRateMin) ? BriveLio.Properties.Resources.strStatePassed : BriveLio.Properties.Resources.strStateNotPassed : BriveLio.Properties.Resources.strStateNotPassed;
            // P format multiplies by 100, so btConnSucc is expected as a fraction. For example,
            // 0.875 is shown as "87.50 %". The bar width is written separately as a CSS percentage.
            string strConnSucc = string.Format("{0:P}", firmResult.btConnSucc);
            // The threshold uses the same percent format as the measured rate. For example, 0.85
            // is shown as "85.00 %", with the exact spacing set by the current culture.
            string strBTSuccRateMin = string.Format("{0:P}", projectSettings.AcBTSuccRateMin);
            // The class is derived by comparing the verdict text with the passed resource string,
            // so it follows exactly the same rule as the verdict.
            string cssConnSucc = connSucc == BriveLio.Properties.Resources.strStatePassed ? "" : "fail";
            // The bar colour depends only on the rate against the minimum. A failed initialisation
            // with a high rate therefore still draws the normal bar next to a "not passed"
            // verdict.
            string barClass = firmResult.btConnSucc >= projectSettings.AcBTSuccRateMin ? "bar_body" : "bar_redbody";
            // The section passes only when the connection verdict passed, which requires both a
            // successful initialisation and a rate at or above the minimum.
            isBlueToothPassed = (connSucc == BriveLio.Properties.Resources.strStatePassed) ? true : false;
            // For the stollmannHCI type with a successful initialisation, the rate, threshold and
            // verdict show "-", and the section counts as passed whatever the measured rate.
            if (firmResult.btInit && firmResult.btType == BTType.stollmannHCI)
            {
                connSucc = "-";
                strConnSucc = "-";
                strBTSuccRateMin = "-";
                cssConnSucc = "";
                barClass = "";
                isBlueToothPassed = true;
            }
            // The rate cell contains a text part and a bar whose width is the rate times 100,
            // formatted with the invariant culture so the CSS always uses a dot. For example,
            // 0.875 gives "width:87.5%". The width is still written when barClass is empty.
            strres = "  <div class='bt_connect'>" +
                       "                             <h4>" + BriveLio.Properties.Resources.strBlueToothTest + "</h4>" +
                       "                             <table class='bt_infor'>" +
                       "                               <tr class='bd_title'><th>" + BriveLio.Properties.Resources.strColumnName + "</th><th>" + BriveLio.Properties.Resources.strColumnResult + "</th><th>" + BriveLio.Properties.Resources.strThreshold + "</th><th>" + BriveLio.Properties.Resources.strJudgeTitle + "</th>" +
                       "                               <tr><td>" + BriveLio.Properties.Resources.strBlueToothInitial + "</td><td class='" + cssInitBT + "'>" + initBT + "</td><td>-</td><td class = '" + cssInitBT + "'>" + resInitBT + "</td></tr>" +
                       "                               <tr><td>" + BriveLio.Properties.Resources.strBlueToothConnectSuccesRate + "</td><td><div class = 'text " + cssConnSucc + "'>" + strConnSucc + "</div><div class = 'bar'><div class = '" + barClass + "' style = 'width:" + (firmResult.btConnSucc * 100).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "%'></div></div></td><td>" + strBTSuccRateMin + "</td><td class = '" + cssConnSucc + "'>" + connSucc + "</td></tr>" +
                       "                              </table>" +
                       "                            </div>  ";
            return strres; 
        }
        /// <summary>
        /// 批量生成验收测试蓝牙连接测试部分详细内容
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <param name="projectSettings">参数设定数据</param>
        /// <returns></returns>
        public static string GenAcBluetoothDetail(SqlFirmwareResult firmResult, ProjectSettingsProperty projectSettings)
        {
            // This generator only renders device rows and never changes a pass flag. On null input
            // it returns an empty section.
            if (firmResult == null || projectSettings == null)
            {
                return "";
            }
            string strThBTName = BriveLio.Properties.Resources.strBlueToothName;
            string strThBTStrengthAndSignal = BriveLio.Properties.Resources.strSignalStrengthTitle;
            string strThBTState = BriveLio.Properties.Resources.strBlueToothState;
            string strThFailedReason = BriveLio.Properties.Resources.strFailedReason;

            string name1 = "";
            string strengthAndSignal1 = "";
            string state1 = "";
            string err1 = "";
            string strengthAndSignalCss1 = "";
            string statecss1 = "";

            string name2 = "";
            string strengthAndSignal2 = "";
            string state2 = "";
            string err2 = "";
            string strengthAndSignalCss2 = "";
            string statecss2 = "";

            // The header repeats the four device columns twice, because each table row carries two
            // devices side by side.
            string strres = "  " +
                       "                                           <div class='bt_connect'>" +
                       "                                            <h4>蓝牙连接测试</h4>" +
                       "                                            <table class='bt_monitor'>" +
                       "                                            <tr><th>" + strThBTName + "</th><th>" + strThBTStrengthAndSignal + "</th><th>" + strThBTState + "</th><th>" + strThFailedReason + "</th><th>" + strThBTName + "</th><th>" + strThBTStrengthAndSignal + "</th><th>" + strThBTState + "</th><th>" + strThFailedReason + "</th></tr>";
            // The row count rounds up so an odd count still fits. For example, btNum 5 gives 3
            // rows: indexes 0, 1 and 2 on the left and 3 and 4 on the right, with the last right
            // half showing "-". btNum 0 gives no rows. btTest must hold at least btNum entries.
            int colLen = (firmResult.btNum + 1) / 2;
            for (int i = 0; i < colLen; i++)
            {
                // The left half of row i always reads device i, which exists because i is below
                // colLen and colLen is no larger than btNum when btNum is positive.
                BTTest btT = firmResult.btTest[i];
                // These "-" defaults are overwritten straight away, except err1, which stays "-"
                // for any state that none of the branches below handles.
                name1 = "-";
                strengthAndSignal1 = "-";
                state1 = "-";
                statecss1 = "-";
                strengthAndSignalCss1 = "-";
                err1 = "-";
                name1 = btT.btName;
                strengthAndSignal1 = btT.strength + "(" + string.Format("{0:0.0}", btT.signal) + ")";
                // Only a state whose numeric value is 0 counts as succeeded. Any other value is
                // shown as failed.
                state1 = (int)btT.state == 0 ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
                statecss1 = (int)btT.state == 0 ? "" : "fail";
                // The strength text is compared with the high and middle resource labels. Any
                // other text, including a low level, gets the 'fail' class.
                strengthAndSignalCss1 = btT.strength == BriveLio.Properties.Resources.strSignalHigh || btT.strength == BriveLio.Properties.Resources.strSignalMiddle ? "" : "fail";
                // ERROR and UNKNOWN both show the unknown-state text. NOTFOUND gets the not-found
                // text.
                if (btT.state == BTState.ERROR)
                {
                    err1 = BriveLio.Properties.Resources.strStateUnknown;
                }
                else if (btT.state == BTState.NOTFOUND)
                {
                    err1 = BriveLio.Properties.Resources.strSateNotFoundBlueTooth;
                }
                else if (btT.state == BTState.UNKNOWN)
                {
                    err1 = BriveLio.Properties.Resources.strStateUnknown;
                }

                // The right half is reset on every iteration, so a missing right device shows "-"
                // instead of the previous row's values.
                name2 = "-";
                strengthAndSignal2 = "-";
                state2 = "-";
                statecss2 = "-";
                strengthAndSignalCss2 = "-";
                err2 = "-";
                // The right half is filled only when index i + colLen is still within the btNum
                // devices.
                if (i + colLen < firmResult.btNum)
                {
                    BTTest btTi = firmResult.btTest[i + colLen];
                    name2 = btTi.btName;
                    strengthAndSignal2 = btTi.strength + "(" + string.Format("{0:0.0}", btTi.signal) + ")";
                    state2 = (int)btTi.state == 0 ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
                    statecss2 = (int)btTi.state == 0 ? "" : "fail";
                    // The right device is judged by the same strength rule as the left one.
                    strengthAndSignalCss2 = btTi.strength == BriveLio.Properties.Resources.strSignalHigh || btTi.strength == BriveLio.Properties.Resources.strSignalMiddle ? "" : "fail";
                    if (btTi.state == BTState.ERROR)
                    {
                        err2 = BriveLio.Properties.Resources.strStateUnknown;
                    }
                    else if (btTi.state == BTState.NOTFOUND)
                    {
                        err2 = BriveLio.Properties.Resources.strSateNotFoundBlueTooth;
                    }
                    else if (btTi.state == BTState.UNKNOWN)
                    {
                        err2 = BriveLio.Properties.Resources.strStateUnknown;
                    }
                }

                // For stollmannHCI with a successful initialisation, only the device names remain.
                // The state classes become "-", which matches no style in the stylesheet, so no
                // cell shows as failed.
                if (firmResult.btInit && firmResult.btType == BTType.stollmannHCI)
                {
                    strengthAndSignal1 = "-";
                    state1 = "-";
                    statecss1 = "-";
                    strengthAndSignalCss1 = "-";
                    err1 = "-";
                    strengthAndSignal2 = "-";
                    state2 = "-";
                    statecss2 = "-";
                    strengthAndSignalCss2 = "-";
                    err2 = "-";
                }    

                   // Even row indexes, starting with the first row, get the odd_row shaded
                   // background, so the shading alternates from the top.
                   if(i % 2 == 0)
                   {
                         strres = strres + "<tr class='odd_row'>"+
                                                  "<td>"+name1+"</td><td class = '"+strengthAndSignalCss1+"'>"+strengthAndSignal1+"</td><td class='"+statecss1+"'>"+state1+"</td><td>"+err1+"</td>"+
                                                  "<td>"+name2+"</td><td class = '"+strengthAndSignalCss2+"'>"+strengthAndSignal2+"</td><td class='"+statecss2+"'>"+state2+"</td><td>"+err2+"</td>"+
                                                 "</tr>";
                   }
                   else
                   {
                      strres = strres + "<tr>"+
                                                  "<td>"+name1+"</td><td class = '"+strengthAndSignalCss1+"'>"+strengthAndSignal1+"</td><td class='"+statecss1+"'>"+state1+"</td><td>"+err1+"</td>"+
                                                  "<td>"+name2+"</td><td class = '"+strengthAndSignalCss2+"'>"+strengthAndSignal2+"</td><td class='"+statecss2+"'>"+state2+"</td><td>"+err2+"</td>"+
                                                 "</tr>";
                   }
            }
            // Closes the table and the section div that the header string opened.
            strres = strres + "   </table>" +
                              "                                           </div>";
            return strres;
        }
        /// <summary>
        /// 批量生成验收测试基本信息总结果
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <param name="projectSettings">参数设定数据</param>
        /// <returns></returns>
        public static string GenAcBasicInfo(SqlFirmwareResult firmResult, ProjectSettingsProperty projectSettings)
        {
            // On null input the section is empty and isBasicInfoPassed keeps its previous value.
            if (firmResult == null || projectSettings == null)
            {
                return "";
            }
            isBasicInfoPassed = false;
            // The custom format ".00" rounds to two decimals but drops a leading zero. For
            // example, 0.5 becomes ".50" and 12.345 becomes "12.35".
            string searchTime = string.Format("{0:.00}", firmResult.searchGNSSTime);
            string searchThreshold = string.Format("{0:.00}", projectSettings.AcMaxSearchingTime);
            // The search must be strictly faster than the limit. A time equal to the limit, for
            // example 60 against 60, is shown as failed.
            string state = firmResult.searchGNSSTime < projectSettings.AcMaxSearchingTime ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
            string accState = firmResult.accSensor ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
            string fliState = firmResult.netRadio ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
            string switchState = firmResult.switchToNet ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
            string saveState = firmResult.saveStaticData ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;

            // This CSS class and the succeeded/failed text both come from the same strict
            // comparison, so they always agree.
            string cssSearchGNSS = firmResult.searchGNSSTime < projectSettings.AcMaxSearchingTime ? "" : "fail";
            string cssAccState = firmResult.accSensor ? "" : "fail";
            string cssFliState = firmResult.netRadio ? "" : "fail";
            string cssSwitchState = firmResult.switchToNet ? "" : "fail";
            string cssSaveState = firmResult.saveStaticData ? "" : "fail";
            // hcnfile must not be null because its Length is read here. An empty name is shown as
            // "-".
            string hcnFile = firmResult.hcnfile.Length == 0 ? "-" : firmResult.hcnfile;
            // The section flag ANDs only the four sensor and data checks. The GNSS search time
            // affects its own cell but never this flag.
            isBasicInfoPassed = firmResult.accSensor && firmResult.netRadio && firmResult.switchToNet && firmResult.saveStaticData;
            // Renders a four-column table with a header row, the search-time row with its
            // threshold, four success/failure rows and the file-name row.
            string strres =
                              "      <div>" +
                              "                             <h4>" + BriveLio.Properties.Resources.strBasicTest + "</h4>" +
                              "                             <table class='rd_monitor'>" +
                              "                               <tr class='bd_title'><th>" + BriveLio.Properties.Resources.strColumnName + "</th><th>" + BriveLio.Properties.Resources.strColumnResult + "</th><th>" + BriveLio.Properties.Resources.strThreshold + "</th><th>" + BriveLio.Properties.Resources.strFailedReason + "</th>" +
                              "                               <tr><td>" + BriveLio.Properties.Resources.strSearchGNSSTime + "</td><td class = '" + cssSearchGNSS + "'>" + searchTime + "(" + state + ")</td><td>" + searchThreshold + "</td><td>-</td></tr>" +
                              "                               <tr><td>" + BriveLio.Properties.Resources.strAccSensor + "</td><td class = '" + cssAccState + "'>" + accState + "</td><td>-</td><td>-</td></tr>" +
                              "                               <tr><td>" + BriveLio.Properties.Resources.strNetOrRadio + "</td><td class = '" + cssFliState + "'>" + fliState + "</td><td>-</td><td>-</td></tr>" +
                              "                               <tr><td>" + BriveLio.Properties.Resources.strSwitchToNet + "</td><td class = '" + cssSwitchState + "'>" + switchState + "</td><td>-</td><td>-</td></tr>" +
                              "                               <tr><td>" + BriveLio.Properties.Resources.strSaveStaticData + "</td><td class = '" + cssSaveState + "'>" + saveState + "</td><td>-</td><td>-</td></tr>" +
                              "                               <tr><td>" + BriveLio.Properties.Resources.strSaveStaticDataFileName + "</td><td>" + hcnFile + "</td><td>-</td><td>-</td></tr>" +
                              "                              </table>" +
                              "                            </div> ";
            return strres;
        }
        /// <summary>
        /// 批量生成验收测试无线电网络测试部分内容
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <param name="projectSettings">参数设定数据</param>
        /// <returns></returns>
        public static string GenAcRadioTest(SqlFirmwareResult firmResult, ProjectSettingsProperty projectSettings)
        {
            // On null input the section is empty and isRadioInfoPassed keeps its previous value.
            if (firmResult == null || projectSettings == null)
            {
                return "";
            }
            isRadioInfoPassed = false;
            int passCount = 0;
            double diffRate = 0;
            string radioResult = firmResult.radioResult ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
            // The threshold text is built once and repeated in every row, because every frequency
            // is judged against the same min/total pair.
            string acceptDiffMessage = string.Format("{0}/{1}", projectSettings.AcDiffMessageMinAccepted, projectSettings.AcDiffMessageTotal);
            string freq = "";
            string acceptDiffMessageRe = "";
            string acceptDiffMessageRatio = "";
            string baseLineRe = "";
            string pass = "";
            string solState = "";
            string cssSolState = "";
            string reacceptDiffMessage = "";
            string strBottom = "";
            string cssPass = "";
            string cssReacceptDiffMessage = "";
            string freqState = "";
            string cssFreqState = "";
            // The threshold ratio is min/total, for example 45/50 gives "(90.00 %)". The guard
            // tests the total, so a zero total shows 0 % instead of dividing. A minimum of 0
            // shows 0 %.
            if (projectSettings.AcDiffMessageTotal > 0)
            {
                diffRate = (double)projectSettings.AcDiffMessageMinAccepted / (double)projectSettings.AcDiffMessageTotal;
            }
            acceptDiffMessage = acceptDiffMessage + string.Format("({0:P})", diffRate);
            string strres =
                              "     <div>" +
                              "                             <h4>" + BriveLio.Properties.Resources.strRadioTest + "</h4>" +
                              "                             <table class='rd_monitor'>" +
                              "                               <tr class='bd_title'>" +
                              "                                <th>" + BriveLio.Properties.Resources.strFrequency + "</th><th>" + BriveLio.Properties.Resources.strSetFreq + "</th><th>" + BriveLio.Properties.Resources.strSolveState + "</th><th>" + BriveLio.Properties.Resources.strReceiveDiffData + "</th><th>" + BriveLio.Properties.Resources.strThreshold + "</th><th>" + BriveLio.Properties.Resources.strDistance + "</th><th>" + BriveLio.Properties.Resources.strJudgeTitle + "</th></tr>";

            // radioTest must be non-null. Each entry adds one row, and passCount counts the
            // entries that pass every check.
            for (int i = 0; i < firmResult.radioTest.Length; i++)
            {
                RadioTest radioTest = firmResult.radioTest[i];
                // The rate is reset for each row so that a zero total shows 0 % rather than the
                // previous row's value.
                diffRate = 0;
                freqState = radioTest.isOK ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
                // The frequency and baseline are shown with four decimals, for example 438.125 as
                // "438.1250".
                freq = string.Format("{0:0.0000}", radioTest.freq);
                solState = "-";
                acceptDiffMessageRe = string.Format("{0}/{1}", radioTest.acceptDiffData, projectSettings.AcDiffMessageTotal);
                if (projectSettings.AcDiffMessageTotal > 0)
                {
                    // The received ratio uses the same total as the threshold. For example, 48
                    // received out of 50 is shown as "48/50(96.00 %)".
                    diffRate = (double)radioTest.acceptDiffData / (double)projectSettings.AcDiffMessageTotal;
                }
                acceptDiffMessageRatio = string.Format("({0:P})", diffRate);
                baseLineRe = string.Format("{0:0.0000}", radioTest.baseline);
                // The received count only needs to reach the minimum, so a count equal to it is
                // not marked as failed.
                cssReacceptDiffMessage = radioTest.acceptDiffData >= projectSettings.AcDiffMessageMinAccepted ? "" : "fail";
                cssFreqState = radioTest.isOK ? "" : "fail";
                cssSolState = radioTest.posState == PosSate.FIXED ? "" : "fail";
                // Only the last data row gets the bd_title class, which draws its bottom border
                // under the final frequency.
                strBottom = (i == firmResult.radioTest.Length - 1) ? "bd_title" : "";
                pass = BriveLio.Properties.Resources.strStateNotPassed;
                cssPass = "fail";
                // A row passes only when the frequency check succeeded, enough messages arrived
                // and the solution is FIXED. For example, a FLOAT solution with 50/50 messages
                // still fails.
                if (radioTest.isOK && radioTest.acceptDiffData >= projectSettings.AcDiffMessageMinAccepted && radioTest.posState == PosSate.FIXED)
                {
                    pass = BriveLio.Properties.Resources.strStatePassed;
                    cssPass = "";
                    passCount++;
                }

                // Maps the solution state to its label. A state outside the five listed values
                // keeps "-".
                if (radioTest.posState == PosSate.FIXED)
                {
                    solState = BriveLio.Properties.Resources.strFixSolv;
                }
                else if (radioTest.posState == PosSate.FLOAT)
                {
                    solState = BriveLio.Properties.Resources.strFloatSolv;
                }
                else if (radioTest.posState == PosSate.RTD)
                {
                   solState = BriveLio.Properties.Resources.strRTDSolv;
                }
                else if (radioTest.posState == PosSate.SPP)
                {
                    solState = BriveLio.Properties.Resources.strSPPSolv;
                }
                else if (radioTest.posState == PosSate.UNKNOWN)
                {
                   solState = BriveLio.Properties.Resources.strUnsolved;
                }
                strres = strres + "<tr class = '" + strBottom + "'>" +
                                    "<td>" + freq + "</td>"+
                                    "<td class = '" + cssFreqState + "'>" + freqState + "</td>"+
                                    "<td class = '" + cssSolState + "'>" + solState + "</td>" +
                                    "<td class = '" + cssReacceptDiffMessage + "'>" + acceptDiffMessageRe + acceptDiffMessageRatio + "</td>" +
                                    "<td>" + acceptDiffMessage + "</td>" +
                                    "<td>" + baseLineRe + "</td>" +
                                    "<td class = '" + cssPass + "'>" + pass + "</td>" +
                                   "</tr>";
            }
            // The summary verdict starts as not passed and is raised only when every row passed.
            reacceptDiffMessage = BriveLio.Properties.Resources.strStateNotPassed;
            cssReacceptDiffMessage = "fail";
            // All rows must pass. An empty radioTest array gives 0 == 0, so the section passes and
            // the flag becomes true.
            if (passCount == firmResult.radioTest.Length)
            {
                reacceptDiffMessage = BriveLio.Properties.Resources.strStatePassed;
                cssReacceptDiffMessage = "";
                isRadioInfoPassed = true; //测试合格标志
            }
            
            // The summary row fills the six measurement columns with "-" and shows only the
            // overall verdict.
            strres = strres + "    <tr class = 'bd_title'>" +
                                    "<td>" + BriveLio.Properties.Resources.strTotalTest + "</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td class = '" + cssReacceptDiffMessage + "'>" + reacceptDiffMessage + "</td>" +
                                   "</tr>";
            strres = strres + "           </table>" +
                              "                                         </div>";
            return strres;
        }
        /// <summary>
        /// 批量生成验收测试CORS网络测试部分内容
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <param name="projectSettings">参数设定数据</param>
        /// <returns></returns>
        public static string GenAcNetworkTest(SqlFirmwareResult firmResult, ProjectSettingsProperty projectSettings)
        {
            // There is no null check here. The flag is cleared and then projectSettings is
            // dereferenced, so a null argument throws, and the write methods catch that exception
            // and return false.
            isNetworkPassed = false;
            int passCount = 0;
            double diffRate = 0;
            string acceptDiffMessage = string.Format("{0}/{1}", projectSettings.AcDiffMessageMinAccepted, projectSettings.AcDiffMessageTotal);
            // The login-timeout threshold is formatted once with two decimals and repeated in
            // every row.
            string corsLoginTimeoutThreshold = string.Format("{0:0.00}", projectSettings.AcCORSLoginTimeout);
            string name = "";
            string loginTime = "";
            string loginState = "";
            string acceptDiffMessageRatio = "";
            string strBottom = "";
            string acceptDiffMessageRe = "";
            string cssLoginRei = "";
            string baseLineRe = "";
            string cssRadioResult = "";
            string pass = "";
            string cssPass = "";
            string solState = "";
            string cssSolState = "";
            // Same guard as in the radio section: a total of 0 shows the threshold ratio as 0 %.
            if(projectSettings.AcDiffMessageTotal >0)
            {
                diffRate = (double)projectSettings.AcDiffMessageMinAccepted / (double)projectSettings.AcDiffMessageTotal;
            }
            acceptDiffMessage = acceptDiffMessage + string.Format("({0:P})", diffRate);
            string strres =
                              "     <div>" +
                              "                             <h4>" + BriveLio.Properties.Resources.strNetTest + "</h4>" +
                              "                             <table class='rd_monitor'>" +
                              "                               <tr class='bd_title'>" +
                              "                                <th>" + BriveLio.Properties.Resources.strCORSName + "</th><th>" + BriveLio.Properties.Resources.strLoginTime + "</th><th>" + BriveLio.Properties.Resources.strLoginTimeout + "</th><th>" + BriveLio.Properties.Resources.strLoginState + "</th><th>" + BriveLio.Properties.Resources.strSolveState + "</th><th>" + BriveLio.Properties.Resources.strReceiveDiffData + "</th><th>" + BriveLio.Properties.Resources.strThreshold + "</th><th>" + BriveLio.Properties.Resources.strDistance + "</th><th>" + BriveLio.Properties.Resources.strJudgeTitle + "</th></tr>";
            // corsTest must be non-null. Each entry adds one row, and passCount counts the fully
            // passing entries.
            for (int i = 0; i < firmResult.corsTest.Length; i++)
            {
                CORSTest corsTest = firmResult.corsTest[i];
                name = corsTest.name;
                loginTime = string.Format("{0:0.00}", corsTest.login);
                // A login time counts as succeeded only when it is strictly between 0 and the
                // timeout. For example, with a timeout of 30, 12.5 succeeds while 0 and 30 fail.
                loginState = (corsTest.login > 0 && corsTest.login < projectSettings.AcCORSLoginTimeout) ? BriveLio.Properties.Resources.strStateSucceeded : BriveLio.Properties.Resources.strStateFailed;
                solState = "-";
                // The rate is reset per row so that a zero total never shows the previous row's
                // rate.
                diffRate = 0;
                acceptDiffMessageRe = string.Format("{0}/{1}", corsTest.acceptDiffData, projectSettings.AcDiffMessageTotal);
                if (projectSettings.AcDiffMessageTotal > 0)
                {
                    diffRate = (double)corsTest.acceptDiffData / (double)projectSettings.AcDiffMessageTotal;
                }
                acceptDiffMessageRatio = string.Format("({0:P})", diffRate);
                baseLineRe = string.Format("{0:0.0000}", corsTest.baseline);
                pass = BriveLio.Properties.Resources.strStateNotPassed;
                // The received-data cell is marked failed when the count is below the minimum. A
                // count equal to the minimum is not marked.
                cssRadioResult = (corsTest.acceptDiffData >= projectSettings.AcDiffMessageMinAccepted) ? "" : "fail";
                cssLoginRei = (corsTest.login > 0 && corsTest.login < projectSettings.AcCORSLoginTimeout) ? "" : "fail";
                cssSolState = (corsTest.posState == PosSate.FIXED) ? "" : "fail";
                cssPass = "fail";
                // The last data row gets the bd_title bottom border.
                strBottom = (i == firmResult.corsTest.Length - 1) ? "bd_title" : "";
                // A row passes only when the login check, the received-data minimum and a FIXED
                // solution all hold together.
                if (corsTest.login > 0 && corsTest.login < projectSettings.AcCORSLoginTimeout && corsTest.acceptDiffData >= projectSettings.AcDiffMessageMinAccepted && corsTest.posState == PosSate.FIXED)
                {
                    pass = BriveLio.Properties.Resources.strStatePassed;
                    cssPass = "";
                    passCount++;
                }

                // Same label mapping as the radio section. Any other state shows "-".
                if (corsTest.posState == PosSate.FIXED)
                {
                    solState = BriveLio.Properties.Resources.strFixSolv;
                }
                else if (corsTest.posState == PosSate.FLOAT)
                {
                    solState = BriveLio.Properties.Resources.strFloatSolv;
                }
                else if (corsTest.posState == PosSate.RTD)
                {
                    solState = BriveLio.Properties.Resources.strRTDSolv;
                }
                else if (corsTest.posState == PosSate.SPP)
                {
                    solState = BriveLio.Properties.Resources.strSPPSolv;
                }
                else if (corsTest.posState == PosSate.UNKNOWN)
                {
                    solState = BriveLio.Properties.Resources.strUnsolved;
                }
                // Both the login-time cell and the login-state cell use cssLoginRei, so they turn
                // red together.
                strres = strres + "<tr class = '" + strBottom + "'>" +
                                    "<td>" + name + "</td>" +
                                    "<td class = '" + cssLoginRei + "'>" + loginTime + "</td>" +
                                    "<td>" + corsLoginTimeoutThreshold + "</td>" +
                                    "<td class = '" + cssLoginRei + "'>" + loginState + "</td>" +
                                    "<td class = '" + cssSolState + "'>" + solState + "</td>" +
                                    "<td class = '" + cssRadioResult + "'>" + acceptDiffMessageRe + acceptDiffMessageRatio + "</td>" +
                                    "<td>" + acceptDiffMessage + "</td>" +
                                    "<td>" + baseLineRe + "</td>" +
                                    "<td class = '" + cssPass + "'>" + pass + "</td>" +
                                   "</tr>";
            }
            
            pass = BriveLio.Properties.Resources.strStateNotPassed;
            cssPass = "fail";
            // Every row must pass. An empty corsTest array passes and sets isNetworkPassed to
            // true.
            if (passCount == firmResult.corsTest.Length)
            {
                pass = BriveLio.Properties.Resources.strStatePassed;
                cssPass = "";
                isNetworkPassed = true;//测试合格标志
            }
            
            // The summary row has eight "-" cells so that its verdict lines up under the ninth
            // (judgement) column.
            strres = strres + "    <tr class = 'bd_title'>" +
                                    "<td>" + BriveLio.Properties.Resources.strTotalTest + "</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td>-</td>" +
                                    "<td class = '" + cssPass + "'>" + pass + "</td>" +
                                   "</tr>";
            strres = strres + "              </table>" +
                              "                                         </div>";
            return strres;
        }
        /// <summary>
        /// 批量生成QC校验测试报告页面内容
        /// </summary>
        /// <param name="sData">QC校验总结结果</param>
        /// <param name="qcparm">QC校验设定数据</param>
        /// <returns></returns>
        public static string GenQcReportHtml(QCResultData sData, QcSettingParm qcparm)
        {
            return "";
        }
        /// <summary>
        /// 批量生成验收测试报告HTML文件
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <param name="projectSettings">参数设定数据</param>
        /// <returns>成功时为true，否则为false</returns>
        public static bool WriteHtmlACReportFile(SqlFirmwareResult firmResult, ProjectSettingsProperty projectSettings)
        {
            // Fails early when there is no result or no output path. reportFileHtml must be
            // non-null because its Length is read before the try block.
            if (firmResult == null || firmResult.reportFileHtml.Length == 0)
            {
                return false;
            }
            System.IO.StreamWriter fileWrite = null;
            try
            {
                // Passing false overwrites an existing file. Encoding.UTF8 matches the charset
                // declared in the page head.
                fileWrite = new System.IO.StreamWriter(firmResult.reportFileHtml, false, Encoding.UTF8);
                string strwrite = "";
                // The sections are generated in this order so that each one sets its flag before
                // GenAcTotalResult reads them all below.
                string totalTitle = GenReportTotalTitle(BriveLio.Properties.Resources.strTotalTestReportTitle);
                string recvInfo = GenAcReceiverInfo(firmResult);
                string btTotalRes = GenAcBluetoothTotalResult(firmResult, projectSettings);
                string btDetail = GenAcBluetoothDetail(firmResult, projectSettings);
                string basicInfo = GenAcBasicInfo(firmResult, projectSettings);
                string radioInfo = GenAcRadioTest(firmResult, projectSettings);
                string netInfo = GenAcNetworkTest(firmResult, projectSettings);
                // GenAcTotalResult has to come after every section generator, because it ANDs the
                // flags those calls have just set. If it ran earlier, it would judge flags left
                // over from the previous report.
                string strTotalResult = GenAcTotalResult(firmResult);
                // Writes the computed verdicts back onto the result object. isBasicInfoPassed is
                // not copied on its own; it reaches the object only through isTotalOK.
                firmResult.isReadRecInfoOK = isRecvInfoPassed;
                firmResult.btConnTest = isBlueToothPassed;
                firmResult.radioResult = isRadioInfoPassed;
                firmResult.corsResult = isNetworkPassed;
                firmResult.isTotalOK = isAcTotalPassed;

                // The overall result goes right after the title even though it was computed last.
                // The skeleton fields and section strings are concatenated in page order.
                strwrite = documenttype + html + head + title + style + css + _style + bodydiv + totalTitle
                                  + strTotalResult + recvInfo + btTotalRes + btDetail + basicInfo + radioInfo + netInfo +
                                  "<br><br><br>" + _bodydiv + _head + _html;
                fileWrite.WriteLine(strwrite);
            }
            catch (Exception)
            {
                // Any exception, including one thrown by a generator, returns false. The
                // StreamWriter has already created or truncated the file by then, so a failure
                // before WriteLine leaves it empty.
                return false;
            }
            finally
            {
                // The finally block closes the writer on every path, including the early return
                // from the catch block.
                if (fileWrite != null)
                {
                    fileWrite.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// 批量生成QC校验测试报告HTML文件
        /// </summary>
        /// <param name="sData">QC校验总结结果</param>
        /// <param name="qcparm">QC校验设定数据</param>
        /// <returns>成功时为true，否则为false</returns>
        public static bool WriteHtmlQcReportFile(SqlSoftwareResult qcresult, QCResultData sData, QcSettingParm qcparm, string reportPath)
        {
            // Only sData and qcparm are checked. A null qcresult or reportPath throws inside the
            // try block and makes the method return false.
            if (sData == null || qcparm == null)
            {
                return false;
            }
             System.IO.StreamWriter fileWrite = null;
            try
            {
                // Overwrites any file at reportPath and writes it in UTF-8 to match the page's
                // declared charset.
                fileWrite = new System.IO.StreamWriter(reportPath, false, Encoding.UTF8);
                string strwrite = "";
                string totalTitle = QcReport.GenQcReportTotalTitle();
                string qcObservation = QcReport.GenQcObservationInfo(sData, qcparm);
                string qcMultiPath = QcReport.GenQcMultiPathInfo(sData, qcparm);
                string qcSvAvailable = QcReport.GenQcSvAvailableInfo(sData, qcparm);
                string qcSvSnr = QcReport.GenQcSvSNRInfo(sData, qcparm);
                // The QC summary uses the observation file name and path from qcresult, together
                // with sData.
                string qcTotalRes = QcReport.GenQcTotalResult(qcresult.obsFileName,qcresult.obsFilePath,sData);

                // The QC page uses the same skeleton and stylesheet as the acceptance page, with
                // its summary placed before the detail sections.
                strwrite = documenttype + html + head + title + style + css + _style + bodydiv + totalTitle
                                  + qcTotalRes + qcObservation + qcMultiPath + qcSvAvailable + qcSvSnr +
                                  "<br><br><br>" + _bodydiv + _head + _html;
                fileWrite.WriteLine(strwrite);
            }
            catch (Exception)
            {
                // Any failure while building or writing returns false and may leave an empty file
                // at reportPath.
                return false;
            }
            finally
            {
                if (fileWrite != null)
                {
                    fileWrite.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// 批量生成验收测试报告HTML文件
        /// </summary>
        /// <param name="firmResult">校验总结果数据结构</param>
        /// <param name="projectSettings">参数设定数据</param>
        /// <param name="sData">软件校验校验数据</param>
        /// <param name="qcparm">QC设定参数</param>
        /// <returns>成功时为true，否则为false</returns>
        public static bool WriteHtmlReportFile(SqlFirmwareResult firmResult, ProjectSettingsProperty projectSettings, SqlSoftwareResult qcresult, QCResultData sData, QcSettingParm qcparm, string reportPath)
        {
            // The combined report requires a non-empty reportFileHtml and QC data, but the page is
            // written to reportPath.
            if (firmResult == null || firmResult.reportFileHtml.Length == 0 || sData == null || qcparm == null)
            {
                return false;
            }
            System.IO.StreamWriter fileWrite = null;
            try
            {
                fileWrite = new System.IO.StreamWriter(reportPath, false, Encoding.UTF8);
                string strwrite = "";
                //frimware
                string totalTitle = GenReportTotalTitle(BriveLio.Properties.Resources.strTotalTestReportTitle);
                string recvInfo = GenAcReceiverInfo(firmResult);
                string btTotalRes = GenAcBluetoothTotalResult(firmResult, projectSettings);
                string btDetail = GenAcBluetoothDetail(firmResult, projectSettings);
                string basicInfo = GenAcBasicInfo(firmResult, projectSettings);
                string radioInfo = GenAcRadioTest(firmResult, projectSettings);
                string netInfo = GenAcNetworkTest(firmResult, projectSettings);
                string strTotalResult = GenAcTotalResult(firmResult);
                //qc
                QcReport.GenQcReportTotalTitle();
                // A null qcresult throws here, and the catch block turns that into a false return.
                string qcRests = QcReport.GenQcTotalResult(qcresult.obsFileName, qcresult.obsFilePath, sData);
                string qcObservation = QcReport.GenQcObservationInfo(sData, qcparm);
                string qcMultiPath = QcReport.GenQcMultiPathInfo(sData, qcparm);
                string qcSvAvailable = QcReport.GenQcSvAvailableInfo(sData, qcparm);
                string qcSvSnr = QcReport.GenQcSvSNRInfo(sData, qcparm);
                // The acceptance part comes first, with its total right after the title, followed
                // by a spacer and then the QC part. Unlike WriteHtmlACReportFile, this method does
                // not copy the flags back onto firmResult.
                strwrite = documenttype + html + head + title + style + css + _style + bodydiv + totalTitle + strTotalResult + recvInfo + btTotalRes + btDetail + basicInfo + radioInfo + netInfo +
                    "<br><br><br>" + qcRests + qcObservation + qcMultiPath + qcSvAvailable + qcSvSnr + _bodydiv + _head + _html;
                fileWrite.WriteLine(strwrite);
            }
            catch (Exception)
            {
                // Any exception during generation or writing returns false after the finally block
                // has closed the writer.
                return false;
            }
            finally
            {
                if (fileWrite != null)
                {
                    fileWrite.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// The static section flags are shared by every report in the process. Each generator
        /// overwrites its own flag, and the writer methods read them after generation.
        /// </summary>
        public static bool isAcTotalPassed = false;
        public static bool isRecvInfoPassed = false;
        public static bool isBlueToothPassed = false;
        public static bool isBasicInfoPassed = false;
        public static bool isRadioInfoPassed = false;
        public static bool isNetworkPassed = false;
        /// <summary>
        /// This fragment starts the page with the XHTML 1.0 Transitional doctype and is followed by
        /// the html element that declares the XHTML namespace.
        /// </summary>
        public static string documenttype = "<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Transitional//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd'>\n";
        public static string html = "<html xmlns='http://www.w3.org/1999/xhtml'>\n";
        /// <summary>
        /// The declared charset matches the UTF-8 encoding that every writer method uses.
        /// </summary>
        public static string head = "<head>\n" + "<meta http-equiv='Content-Type' content='text/html; charset=utf-8' />\n";
        /// <summary>
        /// A static initializer builds this title once, from the resource value in effect when the
        /// type is first used. A later change of UI culture does not change it.
        /// </summary>
        public static string title = "<title>" + BriveLio.Properties.Resources.strTotalTestReportTitle + "</title>\n";
        public static string style = ("<style type=\"text/css\">\n");
        /// <summary>
        /// The stylesheet defines the classes the generators emit: 'fail' turns text red, odd_row
        /// and key_row shade rows, bd_title draws the row border, and div.text and div.bar split
        /// the rate cell 35/65 with blue bar_body or red bar_redbody bars.
        /// </summary>
        public static string css = (@"
        body { font-size:14px; color:#555555; background:#555555;}
        table { border-collapse:collapse; width:100%;}
        th { text-align:left;}
        tr { background:#ffffff;}
        .report { width:940px; background:#ffffff; margin:0 auto; padding:20px 10px; box-shadow:0px 0px 30px #333333;}
        .main { width:895px; margin:0 auto;}
        h1 { font-size:24px; text-align:center;}
        h3 { font-size:18px; border-bottom:2px solid #0067ac; padding-bottom:5px; padding-left:5px; margin-bottom:0px;}
        h4 { /*font-size:16px;*/ background:#0067ac; color:white; padding:5px; margin-bottom:0px; margin-top:30px;}

        table.t_result { width:100%;}
        table.t_result td { padding:5px;}
        table.t_result td.file_name { width:50px;}
        table.t_result tr.key_row { background:#d7edfb;}
        .fail { color:red;}
        .machine_infor { width:100%;}
        .machine_infor th { /*width:220px; */border-right:5px solid #fff; padding:6px 5px; }
        .machine_infor td { /*width:220px; */border-right:5px solid #fff; padding:6px 5px; }
        .machine_infor .no_bd { border-right:none;}
        .machine_infor .bd_blue { border-right:2px solid #0067ac;}
        tr.odd_row { background:#d7edfb;}

        .bt_monitor { width:100%;}

        .bt_monitor th,td { width:135px; padding:6px 5px; }
        .bt_monitor .bd_blue { border-right:2px solid #0067ac;}
        tr.bd_bottom { border-bottom:2px solid #0067ac;}

        .rd_monitor { width:100%;}
        .rd_monitor th,td {/* width:179px;*/ padding:6px 5px; }
        tr.bd_title { border-bottom:3px solid #d7edfb;}

        fieldset { height:150px; margin-top:40px; border:2px solid #0067ac; background:#ffffff; padding:10px;}
        fieldset legend { font-size:16px; color:#ffffff; background:#0067ac; border:2px solid #0067ac; padding:2px 10px; margin:0px;}
        
        div.text { display:inline-block;  width:35%; }
        div.bar { display:inline-block; width:65%; text-align: left; padding-right: 0; vertical-align:middle; }
        div.bar_body { border-top: solid 2px #85A8C3/*#F9637F*/; background-color: #5880A0 /*#E81840*/; border-bottom: solid 2px #456985/*#A71531*/;padding-top: 0; /*width:50%;*/}
        div.bar_redbody {border-top: solid 2px #F9637F; background-color: #E81840; border-bottom: solid 2px #A71531;padding-top: 0; /*width:50%;*/}");	
        /// <summary>
        /// The closing fragments are appended at the end of each page in the order _bodydiv, _head,
        /// _html.
        /// </summary>
        public static string _style = "\n</style>\n";
        public static string _head = "\n</head>\n";
        public static string _html = "\n</html>\n";
        /// <summary>
        /// Opens the body and the 'report' and 'main' divs that frame every section. _bodydiv
        /// closes those three elements.
        /// </summary>
        public static string bodydiv = @"
                                      <body>
                                        <div class='report'>
                                        <div class='main'>";
        public static string _bodydiv = @"
                                        </div>
                                        </div>
                                      </body>";
    }
}
