/*
 * Renders quality-check results for satellite observation data as HTML pages and writes them to
 * disk. WriteHtmlReportFile2 assembles a styled page from the GenQc* fragment builders and the
 * static markup fields at the end of the class. WriteHtmlReportFile builds a separate,
 * self-contained page with its own inline styles and per-satellite tables. The multipath,
 * availability and SNR builders compare per-satellite and summary values against thresholds in
 * QcSettingParm and mark failures with 'fail' or red bar classes. GenQcSvSNRInfo writes back into
 * QCResultData by setting isSNRPassed and possibly errCode, and GenQcTotalResult reads both, so
 * the SNR section must be generated before the verdict.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using BriveLio.Properties;

namespace BriveLio
{
    /// <summary>
    /// Holds only static members. The GenQc* methods return HTML fragments as strings, and the two
    /// Write methods put a whole page into a file. The public static string fields at the end
    /// supply the document prologue, CSS and closing tags used by WriteHtmlReportFile2. There is no
    /// instance state, so the methods can be called in any order except where QCResultData flags
    /// link them.
    /// </summary>
    public class QcReport
    {
        /// <summary>
        /// Wraps the given title in an h1 heading. The text is concatenated as given, so any markup
        /// it contains becomes part of the page. WriteHtmlReportFile2 calls this overload with the
        /// report-name resource, which gives the same output as the parameterless overload.
        /// </summary>
        public static string GenQcReportTotalTitle(string reportTitle)
        {
            return "<h1>" + reportTitle + "</h1>";
        }
        /// <summary>
        /// Reads the report-name resource on every call, so the heading follows the resource
        /// culture in effect at that moment.
        /// </summary>
        public static string GenQcReportTotalTitle()
        {
            return "<h1>" + Resources.strReportshowName + "</h1>";
        }

        public static string GenQcTotalResult(string fileName, string filePath, QCResultData sData)
        {
            // A null result yields an empty fragment, which leaves the verdict block out of the
            // page without breaking the surrounding concatenation.
            if (sData == null)
            {
                return "";
            }
            // The message starts as the stored error text. It is replaced only when the SNR check
            // failed while errCode still reports 1.
            string strErrorMsg = sData.ErrorMsg;
            string str_class = "";

            // Any errCode other than 1 turns the verdict cell red through the 'fail' class and
            // keeps ErrorMsg as the text. GenQcSvSNRInfo sets errCode to -1 whenever its overall
            // SNR check fails, so after that method has run, a failed SNR check lands in this
            // branch.
            if (sData.errCode != 1)
            {
                str_class = "fail";
            }
            else
            {
                // This branch is reached with errCode 1 and isSNRPassed false. GenQcSvSNRInfo
                // clears isSNRPassed and returns early without touching errCode when no satellite
                // qualifies, so in that case the verdict shows the unEligible text in red. With
                // errCode 1 and isSNRPassed true, the class stays empty and ErrorMsg is shown
                // unstyled.
                if (!sData.isSNRPassed)
                {
                    str_class = "fail";
                    strErrorMsg = Resources.unEligible;
                }
            }
            // Builds a three-row table of file name, file path and verdict, inserting fileName and
            // filePath as given. The verdict row gets the key_row background from the shared CSS,
            // and its cell takes str_class.
            string loopRes = @"     <div class='title'>  </div>
                                             <div class='main_result'>
                                                <h3>" + Resources.strObsQcResultTitle + @"</h3>
                                                <table class='t_result'>
                                                  <tr><td class='file_name'>" + Resources.strObsFileName + "</td><td>" + fileName + @"</td></tr>
                                                  <tr><td class='file_name'>" + Resources.strObsFilePath + "</td><td>" + filePath + @"</td></tr>
                                                  <tr class='key_row'><td class='file_name '>" + Resources.qualityCheckingStr + "</td><td class = '" + str_class + "'>" + strErrorMsg + @"</td></tr>
                                                </table>
                                             </div>";
            return loopRes;
        }
        //生成观测信息
        public static string GenQcObservationInfo(QCResultData sData, QcSettingParm qcparm)
        {
            // Both inputs are dereferenced below, so either being null yields an empty fragment
            // rather than an exception.
            if (sData == null || qcparm == null)
            {
                return "";
            }
            String strSysId = "";
            // Session length is the end epoch minus the start epoch. If the current epoch precedes
            // the start epoch, the span and its Days value are negative.
            TimeSpan ttSpan =sData.CurrentQCEpochTime.datetime - sData.StartQCEpochTime.datetime;
            // usedSys is read at indexes 0, 1 and 2 only, and a value of exactly 1 adds that label
            // with a trailing semicolon. For example, GPS and BDS enabled gives 'GPS;BDS;', and no
            // enabled system leaves the cell empty.
            if (qcparm.usedSys[0] == 1)
            {
                strSysId += "GPS;";
            }
            if (qcparm.usedSys[1] == 1)
            {
                strSysId += "GLN;";
            }
            if (qcparm.usedSys[2] == 1)
            {
                strSysId += "BDS;";
            }
            // The approximate position is printed as X, Y and Z with four decimals each, separated
            // by fixed runs of spaces. For example, 1234.5 becomes '1234.5000', and the decimal
            // separator follows the current culture.
            string strStaPos = qcparm.AppPos.x.ToString("f4") + "         " + qcparm.AppPos.y.ToString("f4") + "         " + qcparm.AppPos.z.ToString("f4") + "  ";

            // The span is split across two rows: whole days, then the remainder after subtracting
            // those days. A span of 1 day, 2 hours and 30 minutes shows '1' and then '02:30:00'.
            // Every row has an empty third cell so the table matches its three-column header.
            string returnRes = @"<div class='machine_infor'>
                                         <h4>"+Resources.observSummaryStr+@"</h4>
                                           <table class='machine_infor'>
                                            <tr class = 'bd_title'><th>" + Resources.strColumnName + "</th><th>" + Resources.strColumnResult + @"</th><th></th></tr>
                                            <tr><td>"+ Resources.firstObsStr+"</td><td>"+sData.StartQCEpochTime.datetime.ToString()+@"</td><td></td></tr>
                                            <tr><td>" +Resources.endObsStr+"</td><td>"+sData.CurrentQCEpochTime.datetime.ToString()+@"</td><td></td></tr>
                                            <tr><td>"+Resources.sessionLengthDaysStr+ "</td><td>"+ ttSpan.Days.ToString()+@"</td><td></td></tr>
                                            <tr><td>"+Resources.sessionLengthStr+"</td><td>" + (ttSpan - new TimeSpan(ttSpan.Days,0,0,0)).ToString() + @"</td><td></td></tr>
                                            <tr><td>"+Resources.eleMask+"</td><td>"+qcparm.degElevationMask.ToString()+@"</td><td></td></tr>
                                            <tr><td>"+Resources.Datainterval+"("+Resources.second+")"+ "</td><td>" + qcparm.dataInterval.ToString() + @"</td><td></td></tr>
                                            <tr><td>" +Resources.navsystem+"</td><td>"+ strSysId + @"</td><td></td></tr>
                                            <tr><td>"+Resources.stationpos+ "(" + Resources.strXYZ + ")" + Resources.strMeter + @"</td><td>"+ strStaPos + @"</td><td></td></tr>
                                           </table>
                                       </div>";
            return returnRes;
        }
        //生成多路径效应信息
        public static string GenQcMultiPathInfo(QCResultData sData, QcSettingParm qcparm)
        {
            // Builds the multipath table: one row per qualifying satellite with MP1, MP2 and MP5
            // RMS values, each beside its threshold and verdict, then a summary row from the mean
            // RMS values. sData and qcparm are dereferenced without a null check;
            // WriteHtmlReportFile2 checks both before calling. The locals are reused row after
            // row, so the verdict branches below set the pass and the fail values explicitly
            // instead of relying on these initial values.
            string strSvName = "";
            string strRowClass = "";
            string strOddOrEvenResClass = "";
            string strResMp1 = "";
            string strResMp2 = "";
            string strResMp5 = "";
            string strRmsMp1 = "";
            string strRmsMp2 = "";
            string strRmsMp5 = "";
            string strBarWidthMp1 = "";
            string strBarWidthMp2 = "";
            string strBarWidthMp5 = "";
            string strBarMp1Class = "bar_body";
            string strBarMp2Class = "bar_body";
            string strBarMp5Class = "bar_body";
            string strFinalJudgeClassMp1 = "";
            string strFinalJudgeClassMp2 = "";
            string strFinalJudgeClassMp5 = "";
            string strFinalResMp1 = "";
            string strFinalResMp2 = "";
            string strFinalResMp5 = "";
            // These hold the largest RMS per combination over qualifying satellites, and every bar
            // width is expressed relative to them. They start at zero, so they stay zero when no
            // RMS is positive, and the width guard then yields 0%.
            double maxMp1 = 0.00;
            double maxMp2 = 0.00;
            double maxMp5 = 0.00;
            double mp1_Per = 0.00;
            double mp2_Per = 0.00;
            double mp5_Per = 0.00;

            // Thresholds are formatted once with two decimals, so 0.5 becomes '0.50'. The same
            // strings fill the threshold column of every row, including the summary row.
            string strmaxMpRms1 = string.Format("{0:0.00}", qcparm.maxMp1Rms);
            string strmaxMpRms2 = string.Format("{0:0.00}", qcparm.maxMp2Rms);
            string strmaxMpRms5 = string.Format("{0:0.00}", qcparm.maxMp5Rms);

            // The header row has the satellite column, then for each of MP1, MP2 and MP5 the RMS
            // in metres, its threshold and a verdict, ten columns in all. The table is left open
            // for the rows appended below.
            string returnRes = @"    <div class='bt_connect'>
                                       <h4>" + Resources.multiPathEffectStr + @"</h4>
                                        <table class='bt_monitor'>
                                            <tr class = 'bd_title'>
                                                <th>" + Resources.svStr + @"</th>
                                                <th>" + Resources.strMP1Rms + "(" + Resources.strMeter + @")</th>
                                                <th>" + Resources.strMP1RmsThreshold + "(" + Resources.strMeter + @")</th>
                                                <th>" + Resources.strResultJudge + @"</th>
                                                <th>" + Resources.strMP2Rms + "(" + Resources.strMeter + @")</th>
                                                <th>" + Resources.strMP2RmsThreshold + "(" + Resources.strMeter + @")</th>
                                                <th>" + Resources.strResultJudge + @"</th>
                                                <th>" + Resources.strMP5Rms + "(" + Resources.strMeter + @")</th>
                                                <th>" + Resources.strMP5RmsThreshold + "(" + Resources.strMeter + @")</th>
                                                <th>" + Resources.strResultJudge + @"</th>
                                            </tr>";
            // iCnt is the number of qualifying satellites found in the first pass, and iCurn
            // counts them again in the second pass. iCurn equal to iCnt identifies the last row,
            // and iCurn's parity drives the striping.
            int iCnt = 0;
            int iCurn=0;
            float rmsMp1;
            float rmsMp2;
            float rmsMp5;
            int mp1_Int;
            int mp2_Int;
            int mp5_Int;

            // This first pass must finish before any row is printed, because each bar width
            // divides by the maximum. A satellite qualifies when prn is at least 1 and both its
            // possible and complete epoch counts are non-zero. The second pass uses the identical
            // filter so the counts line up.
            for (int i = 0; i < sData.svData.Count; i++)
            {
                if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0 && sData.svData[i].numOfCompleteEM != 0)
                {
                    if (maxMp1 < sData.svData[i].mp1Rms)
                    {
                        maxMp1 = sData.svData[i].mp1Rms;
                    }
                    if (maxMp2 < sData.svData[i].mp2Rms)
                    {
                        maxMp2 = sData.svData[i].mp2Rms;
                    }
                    if (maxMp5 < sData.svData[i].mp5Rms)
                    {
                        maxMp5 = sData.svData[i].mp5Rms;
                    }
                    iCnt++;
                }
            }
            // With no qualifying satellite there are no rows and no usable maxima, so the whole
            // section, header included, is dropped.
            if (iCnt == 0)
            {
                return "";
            }
            // The second pass uses the same filter and the same list order as the first, so iCurn
            // runs from 1 to iCnt.
            for (int i = 0; i < sData.svData.Count; i++)
            {
                if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0 && sData.svData[i].numOfCompleteEM != 0)
                {
                    iCurn++;
                    // The satellite label in the first column comes from GetSatPrn applied to the
                    // prn value.
                    strSvName = GNSSBase.BaseCls.Constant.GetSatPrn(sData.svData[i].prn);
                    rmsMp1 = sData.svData[i].mp1Rms;
                    rmsMp2 = sData.svData[i].mp2Rms;
                    rmsMp5 = sData.svData[i].mp5Rms;
                    // Displayed RMS values carry two decimals, formatted with the current culture.
                    strRmsMp1 = rmsMp1.ToString("f2");
                    strRmsMp2 = rmsMp2.ToString("f2");
                    strRmsMp5 = rmsMp5.ToString("f2");
                    // For example, an RMS of 0.30 against a maximum of 0.60 gives a width of
                    // "50%". If every RMS is 0, maxMp stays 0, and the width is then 0%.
                    mp1_Per = maxMp1 > 0 ? rmsMp1 / maxMp1 : 0;
                    mp2_Per = maxMp2 > 0 ? rmsMp2 / maxMp2 : 0;
                    mp5_Per = maxMp5 > 0 ? rmsMp5 / maxMp5 : 0;
                    // The int cast truncates toward zero, so a ratio of 0.999 gives '99%'. Only a
                    // satellite whose RMS equals the maximum reaches '100%'.
                    mp1_Int = (int)(100 * mp1_Per);
                    strBarWidthMp1 = mp1_Int.ToString() + "%";
                    mp2_Int = (int)(100 * mp2_Per);
                    strBarWidthMp2 = mp2_Int.ToString() + "%";
                    mp5_Int = (int)(100 * mp5_Per);
                    strBarWidthMp5 = mp5_Int.ToString() + "%";

                    // The per-satellite comparison truncates both sides to whole hundredths before
                    // comparing. An RMS of 0.507 against a threshold of 0.50 gives 50 against 50,
                    // which is not greater, so the satellite passes. The summary row compares the
                    // unrounded values instead.
                    if ((int)(rmsMp1 * 100) > (int)(qcparm.maxMp1Rms * 100))
                    {
                        strBarMp1Class = "bar_redbody";
                        strFinalJudgeClassMp1 = "fail";
                        strFinalResMp1 = Resources.unEligible;
                    }
                    else
                    {
                        strBarMp1Class = "bar_body";
                        strFinalJudgeClassMp1 = "";
                        strFinalResMp1 = Resources.Eligible;
                    }
                    if ((int)(rmsMp2 * 100) > (int)(qcparm.maxMp2Rms * 100))
                    {
                        strBarMp2Class = "bar_redbody";
                        strFinalJudgeClassMp2 = "fail";
                        strFinalResMp2 = Resources.unEligible;
                    }
                    else
                    {
                        strBarMp2Class = "bar_body";
                        strFinalJudgeClassMp2 = "";
                        strFinalResMp2 = Resources.Eligible;
                    }
                    if ((int)(rmsMp5 * 100) > (int)(qcparm.maxMp5Rms * 100))
                    {
                        strBarMp5Class = "bar_redbody";
                        strFinalJudgeClassMp5 = "fail";
                        strFinalResMp5 = Resources.unEligible;
                    }
                    else
                    {
                        strBarMp5Class = "bar_body";
                        strFinalJudgeClassMp5 = "";
                        strFinalResMp5 = Resources.Eligible;
                    }

                    // strRowClass is never reset, but iCurn equals iCnt only on the final
                    // qualifying satellite. As a result, only that row gets the bd_title bottom
                    // border that separates it from the summary.
                    if (iCurn == iCnt)
                    {
                        strRowClass = "bd_title";
                    }
                    // Even-numbered rows (the 2nd, 4th and so on) get the odd_row background,
                    // giving alternating shading that starts after the first row.
                    if (iCurn % 2 == 0)
                    {
                        strOddOrEvenResClass = "odd_row";
                    }
                    else
                    {
                        strOddOrEvenResClass = ""; ;
                    }

                    // Each RMS cell holds the number in a 'text' div and a bar div whose inner
                    // width is the percentage computed above. The inner div's class picks the blue
                    // or red bar style from the shared CSS, and the verdict cell uses the same
                    // fail class as the number.
                    returnRes += @"<tr class = '" + strRowClass + " " + strOddOrEvenResClass + @"'>
                            <td>" + strSvName + @"</td>
                            <td><div = class = 'text " + strFinalJudgeClassMp1 + @"'>" + strRmsMp1 + "</div><div class = 'bar'><div class = '" + strBarMp1Class + @"' style='width:" + strBarWidthMp1 + @"'></div></div></td>
                            <td>" + strmaxMpRms1 + @"</td>
                            <td class = '" + strFinalJudgeClassMp1 + "'>"+ strFinalResMp1 + @"</td>
                            <td><div = class = 'text " + strFinalJudgeClassMp2 + @"'>" + strRmsMp2 + "</div><div class = 'bar'><div class = '" + strBarMp2Class + @"' style='width:" + strBarWidthMp2 + @"'></div></div></td>
                            <td>" + strmaxMpRms2 + @"</td>
                            <td class = '" + strFinalJudgeClassMp2 + "'>"+ strFinalResMp2 + @"</td>
                            <td><div = class = 'text " + strFinalJudgeClassMp5 + @"'>" + strRmsMp5 + "</div><div class = 'bar'><div class = '" + strBarMp5Class + @"' style='width:" + strBarWidthMp5 + @"'></div></div></td>
                            <td>" + strmaxMpRms5 + @"</td>
                            <td class = '" + strFinalJudgeClassMp5 + "'>"+ strFinalResMp5 + @"</td>
                            </tr>";

                }
            }
            // Both branches leave the class empty, so the summary row carries only bd_title
            // whatever the row count.
            if (iCurn % 2 == 1)
            {
                strOddOrEvenResClass = "";
            }
            else
            {
                strOddOrEvenResClass = "";
            }
            // Mean RMS values are rounded with Math.Round's default midpoint-to-even rule, so
            // 0.125 becomes 0.12. They are printed with the current culture's default formatting
            // rather than a fixed two decimals.
            double roundedMp1Rms = Math.Round(sData.meanRmsMp1, 2);
            strRmsMp1 = roundedMp1Rms.ToString();
            double roundedMp2Rms = Math.Round(sData.meanRmsMp2, 2);
            strRmsMp2 = roundedMp2Rms.ToString();
            double roundedMp5Rms = Math.Round(sData.meanRmsMp5, 2);
            strRmsMp5 = roundedMp5Rms.ToString();
            // The summary verdicts compare the raw means with the thresholds using strict
            // greater-than, so a mean exactly equal to its threshold passes.
            strBarMp1Class = sData.meanRmsMp1 > qcparm.maxMp1Rms ? "bar_redbody" : "bar_body";
            strBarMp2Class = sData.meanRmsMp2 > qcparm.maxMp2Rms ? "bar_redbody" : "bar_body";
            strBarMp5Class = sData.meanRmsMp5 > qcparm.maxMp5Rms ? "bar_redbody" : "bar_body";
            strResMp1 = sData.meanRmsMp1 > qcparm.maxMp1Rms ? "fail" : "";
            strResMp2 = sData.meanRmsMp2 > qcparm.maxMp2Rms ? "fail" : "";
            strResMp5 = sData.meanRmsMp5 > qcparm.maxMp5Rms ? "fail" : "";
            strFinalResMp1 = sData.meanRmsMp1 > qcparm.maxMp1Rms ? Resources.unEligible : Resources.Eligible;
            strFinalResMp2 = sData.meanRmsMp2 > qcparm.maxMp2Rms ? Resources.unEligible : Resources.Eligible;
            strFinalResMp5 = sData.meanRmsMp5 > qcparm.maxMp5Rms ? Resources.unEligible : Resources.Eligible;

            // The summary bar uses the same per-satellite maxima as the rows. A mean of 0.30 with
            // a maximum of 0.60 gives '50%', and a mean above the maximum would give a width over
            // 100%.
            mp1_Per = maxMp1 > 0 ? sData.meanRmsMp1 / maxMp1 : 0;
            mp2_Per = maxMp2 > 0 ? sData.meanRmsMp2 / maxMp2 : 0;
            mp5_Per = maxMp5 > 0 ? sData.meanRmsMp5 / maxMp5 : 0;
            mp1_Int = (int)(100 * mp1_Per);
            strBarWidthMp1 = mp1_Int.ToString() + "%";
            mp2_Int = (int)(100 * mp2_Per);
            strBarWidthMp2 = mp2_Int.ToString() + "%";
            mp5_Int = (int)(100 * mp5_Per);
            strBarWidthMp5 = mp5_Int.ToString() + "%";

            // The summary row prints the strTotalMP label in the satellite column and reuses the
            // threshold strings computed at the start, so it lines up with the ten header columns.
            returnRes += @"<tr class = 'bd_title " + strOddOrEvenResClass +@"'>
                            <td>"+Resources.strTotalMP+@"</td>
                            <td><div = class = 'text " + strResMp1 + @"'>" + strRmsMp1 + "</div><div class = 'bar'><div class = '" + strBarMp1Class + @"' style='width:" + strBarWidthMp1 + @"'></div></div></td>
                            <td>" + strmaxMpRms1 + @"</td>
                            <td class = '" + strResMp1 + "'>"+ strFinalResMp1 + @"</td>
                            <td><div = class = 'text " + strResMp2 + @"'>" + strRmsMp2 + "</div><div class = 'bar'><div class = '" + strBarMp2Class + @"' style='width:" + strBarWidthMp2 + @"'></div></div></td>
                            <td>" + strmaxMpRms2 + @"</td>
                            <td class = '" + strResMp2 + "'>"+ strFinalResMp2 + @"</td>
                            <td><div = class = 'text " + strResMp5 + @"'>" + strRmsMp5 + "</div><div class = 'bar'><div class = '" + strBarMp5Class + @"' style='width:" + strBarWidthMp5 + @"'></div></div></td>
                            <td>" + strmaxMpRms5 + @"</td>
                            <td class = '" + strResMp5 + "'>"+ strFinalResMp5 + @"</td>
                            </tr>";

            // Closes the table and the section div that were opened in the header string.
            returnRes += @"          </table>
                                </div>";

            return returnRes;
        }
        //生成卫星可用性信息
        public static string GenQcSvAvailableInfo(QCResultData sData, QcSettingParm qcparm)
        {
            // Builds the data-integrity table: per satellite, the possible and complete epoch
            // counts, completeness ratio, slip count and epochs per slip, each against its
            // threshold, then a summary row from totals on sData. Unlike the multipath and SNR
            // sections, a satellite qualifies here with a zero complete count, as long as prn is
            // at least 1 and its possible count is non-zero. sData and qcparm are dereferenced
            // without a null check.
            string strSvName = "";
            string strPossObs = "";
            string strCompObs = "";
            string strSuaResClass = "";
            string strRatio = "";
            string strBarWidth = "";
            string strBarClass = "";
            string strSlip = "";
            string strBarSlipClass = "";
            int iSlipPer = 0;
            string strSlipPer = "";
            double epochsPerSlip = 0.00;
            string strThrd = "";
            string strFinalJudgeClass = "";
            string strRowClass = "";
            string strOddOrEvenResClass = "";
            string strFinalRes = "";
            // The completeness threshold is printed as a percentage with one decimal, so 0.95
            // gives '95.0%'. The slip threshold on the next line is printed as it is.
            string strComTdSys = string.Format("{0:0.0}%", qcparm.dataComThreshold * 100);
            string strSlipTdSys = string.Format("{0}", qcparm.slipThreshold);
            int iCnt = 0;
            int suaCnt = 0;
            double maxSuaCom = 0.00;
            string returnRes = @"    <div class='bt_connect'>
                                            <h4>" + Resources.dataIntegrityStr + @"</h4>
                                                <table class='bt_monitor'>
                                                    <tr class = 'bd_title'>
                                                        <th>" + Resources.svStr + @"</th>
                                                        <th>" + Resources.possObsAboveEMStr + @"</th>
                                                        <th>" + Resources.completeObsAboveEMStr + @"</th>
                                                        <th>" + Resources.useRatioStr + @"</th>
                                                        <th>" + Resources.strThreshold + @"</th>
                                                        <th>" + Resources.iODOrMpSlip + @"</th>
                                                        <th>" + Resources.slipRatioStr + @"</th>
                                                        <th>" + Resources.strThreshold + @"</th>
                                                        <th>" + Resources.strResultJudge + @"</th>
                                                    </tr>";
            // The first pass collects the largest slip count and the largest completeness ratio,
            // which act as the 100% marks for the two bars in every row. It also counts the
            // qualifying satellites.
            for (int i = 0; i < sData.svData.Count; i++)
            {
                if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0)
                {
                    if (suaCnt < sData.svData[i].numOfSlipsAboveEM)
                    {
                        suaCnt = sData.svData[i].numOfSlipsAboveEM;//slip的最大值
                    }
                    // Both counts are cast to double before dividing, so 90 complete out of 100
                    // possible gives 0.9 instead of the integer result 0.
                    double usability = (double)sData.svData[i].numOfCompleteEM / (double)sData.svData[i].numOfPossEM;
                    if (sData.svData[i].numOfPossEM == 0)
                    {
                        usability = 1;
                    }
                    if (maxSuaCom < usability)
                    {
                        maxSuaCom = usability;//最大的可用性比
                    }
                    iCnt++;
                }
            }
            // With no qualifying satellite the section is omitted entirely, header included.
            if (iCnt == 0)
            {
                return "";
            }
            int iCurn = 0;
            for (int i = 0; i < sData.svData.Count; i++)
            {
                if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0)
                {
                    iCurn++;
                    strSvName = GNSSBase.BaseCls.Constant.GetSatPrn(sData.svData[i].prn);
                    strPossObs = sData.svData[i].numOfPossEM.ToString();
                    strCompObs = sData.svData[i].numOfCompleteEM.ToString();
                    // This is the same ratio as in the first pass, recomputed here for the
                    // displayed percentage and for the completeness verdict.
                    double comPer = (double)sData.svData[i].numOfCompleteEM / (double)(sData.svData[i].numOfPossEM);
                    if (sData.svData[i].numOfPossEM == 0)
                    {
                        comPer = 1;
                    }
                    // The '#0.0' format keeps at least one integer digit and one decimal, so 0.9
                    // prints as '90.0%' and 1.0 as '100.0%'.
                    strRatio = (100 * comPer).ToString("#0.0") + "%";
                    strBarWidth = "";
                    strBarClass = "bar_body";
                    // The bar width scales the satellite's ratio by the best ratio found. 100 *
                    // complete is integer arithmetic, which is then divided by maxSuaCom *
                    // possible as a double and truncated. With 90 of 100 complete and a best ratio
                    // of 0.95, that is 9000 / 95.0 = 94.7, shown as '94%'.
                    strBarWidth = ((int)(100 * sData.svData[i].numOfCompleteEM / (maxSuaCom * sData.svData[i].numOfPossEM))).ToString() + "%";
                    // Completeness passes at or above dataComThreshold, so a ratio exactly equal
                    // to the threshold is accepted.
                    if (comPer >= qcparm.dataComThreshold)
                    {
                        strSuaResClass = "";
                        strBarClass = "bar_body";
                    }
                    else
                    {
                        strSuaResClass = "fail";
                        strBarClass = "bar_redbody";
                    }
                    // The slip bar defaults set here are overwritten by the epochs-per-slip test
                    // below, so every row ends up with an explicit class.
                    strSlip = sData.svData[i].numOfSlipsAboveEM.ToString();
                    strBarSlipClass = "bar_redbody";
                    strFinalJudgeClass = "";
                    strSlipPer = "0%";
                    // The slip bar width is the slip count relative to the largest slip count,
                    // using integer arithmetic: 3 slips against a maximum of 7 gives 300 / 7 =
                    // 42%. When no satellite has slips the divisor would be zero, so the width
                    // stays '0%'.
                    if (suaCnt != 0)
                    {
                        iSlipPer = 100 * sData.svData[i].numOfSlipsAboveEM / suaCnt;
                        strSlipPer = iSlipPer.ToString() + "%";
                    }

                    // Epochs per slip is complete epochs divided by slips, rounded to a whole
                    // number with Math.Round's midpoint-to-even rule, so 90 epochs and 4 slips
                    // give 22.5, which rounds to 22. A satellite without slips gets 99999999
                    // instead. That value passes the check below for any smaller threshold and is
                    // also what the ratio column prints.
                    epochsPerSlip = 0;
                    if (sData.svData[i].numOfSlipsAboveEM == 0)
                    {
                        epochsPerSlip = 99999999;
                    }
                    else
                    {
                        epochsPerSlip = Math.Round(((double)sData.svData[i].numOfCompleteEM) / ((double)sData.svData[i].numOfSlipsAboveEM), 0);
                    }
                    // A satellite fails the slip test when it averages fewer epochs between slips
                    // than slipThreshold, so a higher threshold is stricter.
                    if (epochsPerSlip < qcparm.slipThreshold)
                    {
                        strBarSlipClass = "bar_redbody";
                        strFinalJudgeClass = "fail";
                    }
                    else
                    {
                        strBarSlipClass = "bar_body";
                        strFinalJudgeClass = "";
                    }
                    // The row verdict fails when either the slip test or the completeness test
                    // fails. The individual cells keep their own classes, so the cause stays
                    // visible.
                    strFinalRes = Resources.Eligible;
                    strThrd = "";
                    if (epochsPerSlip < qcparm.slipThreshold || comPer < qcparm.dataComThreshold)
                    {
                        strFinalRes = Resources.unEligible;
                        strThrd = "fail";
                    }
                    // The last-row border and the even-row striping follow the same rules as the
                    // multipath table, driven by iCurn and iCnt.
                    if (iCurn == iCnt)
                    {
                        strRowClass = "bd_title";
                    }
                    if (iCurn % 2 == 0)
                    {
                        strOddOrEvenResClass = "odd_row";
                    }
                    else
                    {
                        strOddOrEvenResClass = ""; ;
                    }

                    // Each row has nine cells, matching the header. The completeness ratio and the
                    // slip count each carry a number and a bar, and the epochs-per-slip value is
                    // printed with default double formatting.
                    returnRes += @"
                                    <tr class = '" + strRowClass + " " + strOddOrEvenResClass + @"'>
                                        <td>" + strSvName + @"</td>
                                        <td>" + strPossObs + @"</td>
                                        <td class='" + strSuaResClass + @"'>" + strCompObs + @"</td>
                                        <td style = 'width:15%'><div = class = 'text " + strSuaResClass + @"'>" + strRatio + @"</div><div class = 'bar'><div class = '" + strBarClass + @"' style='width:" + strBarWidth + @"'></div></div></td>
                                        <td>" + strComTdSys + @"</td>
                                        <td><div = class = 'text " + strFinalJudgeClass + @"'>" + strSlip + @"</div><div class = 'bar'><div class = '" + strBarSlipClass + @"' style='width:" + strSlipPer + @"'></div></div></td>
                                        <td>" + epochsPerSlip.ToString() + @"</td>
                                        <td>" + strSlipTdSys + @"</td>
                                        <td class='" + strThrd + @"'>" + strFinalRes + @"</td>
                                    </tr>";

                }
            }
            // The summary row uses the aggregate fields on sData rather than summing the rows
            // above, so its figures can differ from the per-satellite totals.
            strPossObs = sData.numOfPossObsAboveEM.ToString();
            strCompObs = sData.numOfCompleteObsAboveEM.ToString();
            // dataUseRatio is multiplied by 100 as a float and shown with one decimal, so 0.873
            // gives '87.3%'.
            float strRate = (sData.dataUseRatio * 100);
            strRatio = strRate.ToString("f1") + "%";
            strSlip = sData.numOfIODOrMpSlipAboveEM.ToString();
            strSuaResClass = sData.dataUseRatio >= qcparm.dataComThreshold ? "" : "fail";
            strBarClass = sData.dataUseRatio >= qcparm.dataComThreshold ? "bar_body" : "bar_redbody";
            // The summary slip test compares oSlipsRatio with slipThreshold in the same direction
            // as the per-satellite epochs-per-slip test, so values at or above the threshold pass.
            strFinalJudgeClass = sData.oSlipsRatio >= qcparm.slipThreshold ? "" : "fail";
            strBarSlipClass = sData.oSlipsRatio >= qcparm.slipThreshold ? "bar_body" : "bar_redbody";
            // The summary slip bar is either full or empty, depending only on whether any slip was
            // counted above the elevation mask.
            strSlipPer = sData.numOfIODOrMpSlipAboveEM > 0 ? "100%" : "0%";
            strThrd = "";
            strFinalRes = Resources.Eligible;

            // The summary verdict fails when either aggregate test fails, mirroring the
            // per-satellite rule.
            if (sData.oSlipsRatio < qcparm.slipThreshold || sData.dataUseRatio < qcparm.dataComThreshold)
            {
                strFinalRes = Resources.unEligible;
                strThrd = "fail";
            }
            // The completeness bar width is formatted with the invariant culture, so the CSS value
            // always uses a dot as the decimal separator. The visible percentage text uses the
            // current culture.
            returnRes += @"<tr class = 'bd_title'>
                                <td>" + Resources.dataIntegrityStr + @"</td>
                                <td>" + strPossObs + @"</td>
                                <td class='" + strSuaResClass + @"'>" + strCompObs + @"</td>
                                <td><div = class = 'text " + strSuaResClass + @"'>" + strRatio + @"</div><div class = 'bar'><div class = '" + strBarClass + @"' style='width:" + strRate.ToString("f1", System.Globalization.CultureInfo.InvariantCulture) + @"%'></div></div></td>
                                <td>" + strComTdSys + @"</td>
                                <td><div = class = 'text " + strFinalJudgeClass + @"'>" + strSlip + @"</div><div class = 'bar'><div class = '" + strBarSlipClass + @"' style='width:" + strSlipPer + @"'></div></div></td>
                                <td>" + sData.oSlipsRatio.ToString() + @"</td>
                                <td>" + strSlipTdSys + @"</td>
                                <td class='" + strThrd + @"'>" + strFinalRes + "</td></tr>";

            // Closes the integrity table and its section div.
            returnRes += @"          </table>
                                    </div>";
            return returnRes;
        }

        public static string GenQcSvSNRInfo(QCResultData sData, QcSettingParm qcparm)
        {
            // Builds the SNR table: three rows per qualifying satellite, one per signal slot,
            // listing every stored SNR value against that system's minimum, then per-system and
            // overall summary rows. A satellite counts as good for a slot only when all of its
            // values in that slot meet the minimum. A system passes when, for every slot that has
            // data in that system, the number of good satellites reaches the configured count. The
            // overall result is written back into sData.
            bool GPSAvailble = false;
            bool GLOAvailble = false;
            bool BDSAvailble = false;
            bool GPSL1Availble = false;
            bool GPSL2Availble = false;
            bool GPSL5Availble = false;
            bool GLOL1Availble = false;
            bool GLOL2Availble = false;
            bool GLOL3Availble = false;
            bool BDSL1Availble = false;
            bool BDSL2Availble = false;
            bool BDSL3Availble = false;
            bool GPSFinal = false;
            bool GLOFinal = false;
            bool BDSFinal = false;
            int GPSNumL1 = 0;
            int GPSNumL2 = 0;
            int GPSNumL5 = 0;
            int GLONumL1 = 0;
            int GLONumL2 = 0;
            int GLONumL3 = 0;
            int sysId = -1;
            int BDSNumL1 = 0;
            int BDSNumL2 = 0;
            int BDSNumL3 = 0;
            int snrMaxLen = 0;
            int satCnt = 0;
            double snrValue1 = 0;
            double snrValue2 = 0;
            double snrValue5 = 0;
            string strSv = "";
            string strFiveCarrierType1 = "";
            string strFiveCarrierType2 = "";
            string strFiveCarrierType5 = "";
            string strFiveCarrierClass1 = "";
            string strFiveCarrierClass2 = "";
            string strFiveCarrierClass5 = "";
            string strOddOrEvenResClass11 = "";
            string strOddOrEvenResClass12 = "";
            string strOddOrEvenResClass13 = "";
            string strCarrierFreqClass11 = "";
            string strCarrierFreqClass12 = "";
            string strCarrierFreqClass13 = "";
            string strSNRStr = "";
            string strFinalRes = "";
            string strFinalJudgeClass = "";
            string strSysNum = "";
            string GPSFinalStr = "";
            string GLOFinalStr = "";
            string BDSFinalStr = "";
            string gpsClass = "";
            string gloClass = "";
            string bdsClass = "";

            // isSNRPassed is cleared before any early return, so when no satellite qualifies the
            // flag stays false while errCode keeps its previous value. GenQcTotalResult shows that
            // combination as unEligible.
            sData.isSNRPassed = false;
            // The header row is left open here because the number of SNR columns is known only
            // after the first pass.
            string returnRes = @"         <div class='bt_connect'>
                                            <h4>" + Resources.strSNRInfoTitle + @"</h4>
                                                <table class='bt_monitor'>
                                                    <tr class = 'bd_title'>
                                                        <th>" + Resources.svStr + @"</th>
                                                        <th>" + Resources.strCarrierPhase + @"</th>";
            #region //找出最长的SNR输出数组标志号
            // The first pass covers satellites with prn at least 1 and non-zero possible and
            // complete counts. It records, per system and slot, whether any satellite has SNR
            // values, finds the longest SNR list and counts the qualifying satellites.
            for (int i = 0; i < sData.svData.Count; i++)
            {
                if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0 && sData.svData[i].numOfCompleteEM != 0)
                {
                    // GetSatSys gives the system index. The branches below treat 0 as GPS, 1 as
                    // GLONASS and 2 as BDS, and any other index drops the satellite from both
                    // passes.
                    sysId = GNSSBase.BaseCls.Constant.GetSatSys(sData.svData[i].prn);
                    if (sysId >= 0 && sysId <= 2)
                    {
                        if (GPSL1Availble == false && sysId == 0 && sData.svData[i].snrL1.Count > 0)
                        {
                            GPSL1Availble = true;
                        }
                        if (GPSL2Availble == false && sysId == 0 && sData.svData[i].snrL2.Count > 0)
                        {
                            GPSL2Availble = true;
                        }
                        if (GPSL5Availble == false && sysId == 0 && sData.svData[i].snrL5.Count > 0)
                        {
                            GPSL5Availble = true;
                        }
                        if (GLOL1Availble == false && sysId == 1 && sData.svData[i].snrL1.Count > 0)
                        {
                            GLOL1Availble = true;
                        }
                        if (GLOL2Availble == false && sysId == 1 && sData.svData[i].snrL2.Count > 0)
                        {
                            GLOL2Availble = true;
                        }
                        if (GLOL3Availble == false && sysId == 1 && sData.svData[i].snrL5.Count > 0)
                        {
                            GLOL3Availble = true;
                        }
                        if (BDSL1Availble == false && sysId == 2 && sData.svData[i].snrL1.Count > 0)
                        {
                            BDSL1Availble = true;
                        }
                        if (BDSL2Availble == false && sysId == 2 && sData.svData[i].snrL2.Count > 0)
                        {
                            BDSL2Availble = true;
                        }
                        if (BDSL3Availble == false && sysId == 2 && sData.svData[i].snrL5.Count > 0)
                        {
                            BDSL3Availble = true;
                        }
                        // snrMaxLen is the longest list across all three slots of all qualifying
                        // satellites; for example, lists of 2, 3 and 1 values give 3. Every data
                        // row and summary row is padded to this many SNR columns.
                        if (sData.svData[i].snrL1.Count > snrMaxLen)
                        {
                            snrMaxLen = sData.svData[i].snrL1.Count;
                        }
                        if (sData.svData[i].snrL2.Count > snrMaxLen)
                        {
                            snrMaxLen = sData.svData[i].snrL2.Count;
                        }
                        if (sData.svData[i].snrL5.Count > snrMaxLen)
                        {
                            snrMaxLen = sData.svData[i].snrL5.Count;
                        }
                        satCnt++;
                    }
                }
            }
            // With no qualifying satellite in systems 0 to 2 there is no table, and isSNRPassed
            // stays false.
            if (satCnt == 0)
            {
                return "";
            }
            #endregion
            #region
            // Adds one header cell per SNR column; the threshold and verdict headers that follow
            // close the header row.
            for (int i = 0; i < snrMaxLen; i++)
            {
                returnRes += "<th>" + Resources.strEachSNR + "</th>";
            }
            #endregion
            returnRes += "<th>" + Resources.strSNRThreshold + "</th>";
            returnRes += @"<th>" + Resources.strResultJudge + @"</th>";
            returnRes += @"</tr>";
            // satCnt1 counts satellites as they are printed, so it equals satCnt on the last one.
            int satCnt1 = 0;
            string showInfoLine = "";
            //数据处理
            for (int i = 0; i < sData.svData.Count; i++)
            {
                if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0 && sData.svData[i].numOfCompleteEM != 0)
                {
                    sysId = GNSSBase.BaseCls.Constant.GetSatSys(sData.svData[i].prn);
                    if (sysId >= 0 && sysId <= 2)
                    {
                        strSv = GNSSBase.BaseCls.Constant.GetSatPrn(sData.svData[i].prn);
                        satCnt1++;
                        // Each system has its own slot labels and its own three minima. The
                        // GPSAvailble, GLOAvailble and BDSAvailble flags record that the system
                        // had at least one qualifying satellite, even if all its SNR lists are
                        // empty.
                        if (sysId == 0)
                        {
                            strFiveCarrierType1 = "L1";
                            strFiveCarrierType2 = "L2";
                            strFiveCarrierType5 = "L5";
                            snrValue1 = qcparm.snrGPSL1Min;
                            snrValue2 = qcparm.snrGPSL2Min;
                            snrValue5 = qcparm.snrGPSL5Min;
                            GPSAvailble = true;
                        }
                        else if (sysId == 1)
                        {
                            strFiveCarrierType1 = "G1";
                            strFiveCarrierType2 = "G2";
                            strFiveCarrierType5 = "G3";
                            snrValue1 = qcparm.snrGLOL1Min;
                            snrValue2 = qcparm.snrGLOL2Min;
                            snrValue5 = qcparm.snrGLOL3Min;
                            GLOAvailble = true;
                        }
                        else if (sysId == 2)
                        {
                            strFiveCarrierType1 = "B1";
                            strFiveCarrierType2 = "B2";
                            strFiveCarrierType5 = "B3";
                            snrValue1 = qcparm.snrBDSL1Min;
                            snrValue2 = qcparm.snrBDSL2Min;
                            snrValue5 = qcparm.snrBDSL3Min;
                            BDSAvailble = true;
                        }

                        // Only the third row of the last satellite gets the bd_title border. The
                        // first two row-class variables are never assigned, so those rows carry
                        // only the striping class.
                        if (satCnt == satCnt1)
                        {
                            strCarrierFreqClass13 = "bd_title";
                        }
                        // Striping is per satellite, so all three rows of the 2nd, 4th and later
                        // even-numbered satellites share the odd_row background.
                        if (satCnt1 % 2 == 0)
                        {
                            strOddOrEvenResClass11 = "odd_row";
                            strOddOrEvenResClass12 = "odd_row";
                            strOddOrEvenResClass13 = "odd_row";
                        }
                        else
                        {
                            strOddOrEvenResClass11 = "";
                            strOddOrEvenResClass12 = "";
                            strOddOrEvenResClass13 = "";
                        }
                        //G1显示一行
                        showInfoLine = @"<tr class = '" + strCarrierFreqClass11 + " " + strOddOrEvenResClass11 + @"'>
                                <td>" + strSv + @"</td>
                                <td>" + strFiveCarrierType1 + "</td>";
                        // The first slot's verdict starts as Eligible and flips to unEligible at
                        // any value below the minimum, and cells past the end of the list are
                        // filled with '-'. With a minimum of 35.0 and values 40.0 and 33.5, the
                        // second cell is red and the satellite is not counted for this slot.
                        strFinalRes = Resources.Eligible;
                        strSNRStr = "";
                        bool isL1SNRenough = true;
                        for (int j = 0; j < snrMaxLen; j++)
                        {
                            if (j < sData.svData[i].snrL1.Count)
                            {
                                strFiveCarrierClass1 = sData.svData[i].snrL1[j] >= snrValue1 ? "" : "fail";
                                if (sData.svData[i].snrL1[j] < snrValue1)
                                {
                                    strFinalRes = Resources.unEligible;
                                    strSNRStr = "fail";
                                    isL1SNRenough = false;
                                }
                                showInfoLine += "<td class = '" + strFiveCarrierClass1 + "'>" + sData.svData[i].snrL1[j].ToString("f1") + "</td>";
                            }
                            else
                            {
                                showInfoLine += "<td>-</td>";
                            }
                        }
                        // An empty list shows '-' as the verdict and does not count the satellite
                        // as good. That only affects the system result when the slot is available,
                        // that is, when some other satellite of the system has data in it.
                        if (sData.svData[i].snrL1.Count == 0)
                        {
                            strFinalRes = "-";
                            isL1SNRenough = false;
                        }
                        // Threshold and verdict cells end the row. SNR values and thresholds use
                        // one decimal with the current culture.
                        showInfoLine += "<td>" + snrValue1.ToString("f1") + "</td>";
                        showInfoLine += "<td class = '" + strSNRStr + "'>" + strFinalRes + "</td>";

                        //G2显示一行
                        showInfoLine += @"<tr class = '" + strCarrierFreqClass12 + " " + strOddOrEvenResClass12 + @"'>
                                <td>" + strSv + @"</td>
                                <td>" + strFiveCarrierType2 + "</td>";
                        // The second slot follows the same rules using snrL2, the second minimum
                        // and its own enough flag.
                        strFinalRes = Resources.Eligible;
                        strSNRStr = "";
                        bool isL2SNRenough = true;
                        for (int j = 0; j < snrMaxLen; j++)
                        {
                            if (j < sData.svData[i].snrL2.Count)
                            {
                                strFiveCarrierClass2 = sData.svData[i].snrL2[j] >= snrValue2 ? "" : "fail";
                                if (sData.svData[i].snrL2[j] < snrValue2)
                                {
                                    strFinalRes = Resources.unEligible;
                                    strSNRStr = "fail";
                                    isL2SNRenough = false;
                                }
                                showInfoLine += "<td class = '" + strFiveCarrierClass2 + "'>" + sData.svData[i].snrL2[j].ToString("f1") + "</td>";
                            }
                            else
                            {
                                showInfoLine += "<td>-</td>";
                            }
                        }
                        if (sData.svData[i].snrL2.Count == 0)
                        {
                            strFinalRes = "-";
                            isL2SNRenough = false;
                        }
                        showInfoLine += "<td>" + snrValue2.ToString("f1") + "</td>";
                        showInfoLine += "<td class = '" + strSNRStr + "'>" + strFinalRes + "</td>";

                        //G3显示一行
                        showInfoLine += @"<tr class = '" + strCarrierFreqClass13 + " " + strOddOrEvenResClass13 + @"'>
                                <td>" + strSv + @"</td>
                                <td>" + strFiveCarrierType5 + "</td>";
                        // The third slot follows the same rules using snrL5 and the third minimum.
                        strFinalRes = Resources.Eligible;
                        strSNRStr = "";
                        bool isL5SNRenough = true;
                        for (int j = 0; j < snrMaxLen; j++)
                        {
                            if (j < sData.svData[i].snrL5.Count)
                            {
                                strFiveCarrierClass5 = sData.svData[i].snrL5[j] >= snrValue5 ? "" : "fail";
                                if (sData.svData[i].snrL5[j] < snrValue5)
                                {
                                    strFinalRes = Resources.unEligible;
                                    strSNRStr = "fail";
                                    isL5SNRenough = false;
                                }
                                showInfoLine += "<td class = '" + strFiveCarrierClass5 + "'>" + sData.svData[i].snrL5[j].ToString("f1") + "</td>";
                            }
                            else
                            {
                                showInfoLine += "<td>-</td>";
                            }
                        }
                        if (sData.svData[i].snrL5.Count == 0)
                        {
                            strFinalRes = "-";
                            isL5SNRenough = false;
                        }
                        showInfoLine += "<td>" + snrValue5.ToString("f1") + "</td>";
                        showInfoLine += "<td class = '" + strSNRStr + "'>" + strFinalRes + "</td>";
                        // All three rows of the satellite are appended to the table together,
                        // after they are fully built.
                        returnRes += showInfoLine;
                        // These are the good-satellite counters per system and slot. A satellite
                        // counts for a slot only when that slot's list is non-empty and no value
                        // in it is below the minimum.
                        if (isL1SNRenough)
                        {
                            if (sysId == 0)
                            {
                                GPSNumL1++;
                            }
                            else if (sysId == 1)
                            {
                                GLONumL1++;
                            }
                            else if (sysId == 2)
                            {
                                BDSNumL1++;
                            }
                        }
                        if (isL2SNRenough)
                        {
                            if (sysId == 0)
                            {
                                GPSNumL2++;
                            }
                            else if (sysId == 1)
                            {
                                GLONumL2++;
                            }
                            else if (sysId == 2)
                            {
                                BDSNumL2++;
                            }
                        }
                        if (isL5SNRenough)
                        {
                            if (sysId == 0)
                            {
                                GPSNumL5++;
                            }
                            else if (sysId == 1)
                            {
                                GLONumL3++;
                            }
                            else if (sysId == 2)
                            {
                                BDSNumL3++;
                            }
                        }
                    }
                }
            }
            //结果处理
            GPSFinal = false;
            // A system starts as failed and passes only when every slot either has at least the
            // required number of good satellites or had no SNR data at all in that system. For
            // example, GPS with 6 good L1 satellites against 4 required but 3 good L2 satellites
            // against 4 required fails, even if L5 has no data.
            GPSFinalStr = Resources.unEligible;
            gpsClass = "fail";
            if (GPSNumL1 >= qcparm.numSatGPSSNR1 || !GPSL1Availble)
            {
                if (GPSNumL2 >= qcparm.numSatGPSSNR2 || !GPSL2Availble)
                {
                    if (GPSNumL5 >= qcparm.numSatGPSSNR5 || !GPSL5Availble)
                    {
                        GPSFinal = true;
                        GPSFinalStr = Resources.Eligible;
                        gpsClass = "";
                    }
                }
            }
            // GLONASS uses the same nested rule with its own counts and required numbers.
            GLOFinal = false;
            GLOFinalStr = Resources.unEligible;
            gloClass = "fail";
            if (GLONumL1 >= qcparm.numSatGLOSNR1 || !GLOL1Availble)
            {
                if (GLONumL2 >= qcparm.numSatGLOSNR2 || !GLOL2Availble)
                {
                    if (GLONumL3 >= qcparm.numSatGLOSNR3 || !GLOL3Availble)
                    {
                        GLOFinal = true;
                        GLOFinalStr = Resources.Eligible;
                        gloClass = "";
                    }
                }
            }
            // BDS uses the same nested rule with its own counts and required numbers.
            BDSFinal = false;
            BDSFinalStr = Resources.unEligible;
            bdsClass = "fail";
            if (BDSNumL1 >= qcparm.numSatBDSSNR1 || !BDSL1Availble)
            {
                if (BDSNumL2 >= qcparm.numSatBDSSNR2 || !BDSL2Availble)
                {
                    if (BDSNumL3 >= qcparm.numSatBDSSNR3 || !BDSL3Availble)
                    {
                        BDSFinal = true;
                        BDSFinalStr = Resources.Eligible;
                        bdsClass = "";
                    }
                }
            }

            // The overall SNR check needs all three systems to pass. A system with no qualifying
            // satellite has no available slot, so it passes by the nested rule and does not hold
            // the overall result back.
            sData.isSNRPassed = false;
            strFinalRes = Resources.unEligible;
            strFinalJudgeClass = "fail";
            if (GPSFinal && GLOFinal != false && BDSFinal != false)
            {
                sData.isSNRPassed = true;
                strFinalRes = Resources.Eligible;
                strFinalJudgeClass = "";
            }
            else if (!GPSAvailble && !GLOAvailble && !BDSAvailble)
            {
                sData.isSNRPassed = true;
                strFinalRes = Resources.Eligible;
                strFinalJudgeClass = "";
            }
            // A failure sets errCode to -1, and GenQcTotalResult later turns that into a red
            // verdict. A pass leaves errCode untouched, so an earlier error code survives a
            // passing SNR check.
            if (!sData.isSNRPassed)
            {
                sData.errCode = -1;
            }
            //GPS显示
            if (GPSAvailble)
            {
                // The summary label lists, for each slot with data, the good-satellite count
                // followed by its comparison with the requirement, such as ' L1:6>=4 ' or ' L2:3<4
                // '. If the system had satellites but no SNR data in any slot, the label has no
                // parenthesised part.
                strSysNum = Resources.Eligible + Resources.strSvNum;
                string tempStrGPSL1 = GPSNumL1 >= qcparm.numSatGPSSNR1 ? $">={qcparm.numSatGPSSNR1}" : $"<{qcparm.numSatGPSSNR1}";
                string tempStrGPSL2 = GPSNumL2 >= qcparm.numSatGPSSNR2 ? $">={qcparm.numSatGPSSNR2}" : $"<{qcparm.numSatGPSSNR2}";
                string tempStrGPSL5 = GPSNumL5 >= qcparm.numSatGPSSNR5 ? $">={qcparm.numSatGPSSNR5}" : $"<{qcparm.numSatGPSSNR5}";
                if (GPSL1Availble || GPSL2Availble || GPSL5Availble)
                {
                    strSysNum += "GPS(";
                    if (GPSL1Availble)
                    {
                        strSysNum += $" L1:{GPSNumL1}{tempStrGPSL1} ";
                    }
                    if (GPSL2Availble)
                    {
                        strSysNum += $" L2:{GPSNumL2}{tempStrGPSL2} ";
                    }
                    if (GPSL5Availble)
                    {
                        strSysNum += $" L5:{GPSNumL5}{tempStrGPSL5} ";
                    }
                    strSysNum += ")";
                }
                // Summary rows carry snrMaxLen + 4 cells, like the data rows: the label, a '-' for
                // the slot column, one '-' per SNR column, a '-' for the threshold and the
                // verdict.
                returnRes += @"<tr class = 'bd_title'>
                                <td class = '" + gpsClass + "'>" + strSysNum + @"</td>
                                <td>-</td>";
                for (int j = 0; j < snrMaxLen; j++)
                {
                    returnRes += "<td>-</td>";
                }
                returnRes += "<td>-</td>";
                returnRes += "<td class = '" + gpsClass + "'>" + GPSFinalStr + "</td>";
            }
            //GLO显示
            if (GLOAvailble)
            {
                // The GLONASS summary is built the same way from its counts and required numbers.
                strSysNum = Resources.Eligible + Resources.strSvNum;
                string tempStrGLONumL1 = GLONumL1 >= qcparm.numSatGLOSNR1 ? $">={qcparm.numSatGLOSNR1}" : $"<{qcparm.numSatGLOSNR1}";
                string tempStrGLONumL2 = GLONumL2 >= qcparm.numSatGLOSNR2 ? $">={qcparm.numSatGLOSNR2}" : $"<{qcparm.numSatGLOSNR2}";
                string tempStrGLONumL3 = GLONumL3 >= qcparm.numSatGLOSNR3 ? $">={qcparm.numSatGLOSNR3}" : $"<{qcparm.numSatGLOSNR3}";
                if (GLOL1Availble || GLOL2Availble || GLOL3Availble)
                {
                    strSysNum += "GLONASS(";
                    if (GLOL1Availble)
                    {
                        strSysNum += $" L1:{GLONumL1}{tempStrGLONumL1} ";
                    }
                    if (GLOL2Availble)
                    {
                        strSysNum += $" L2:{GLONumL2}{tempStrGLONumL2} ";
                    }
                    if (GLOL3Availble)
                    {
                        strSysNum += $" L5:{GLONumL3}{tempStrGLONumL3} ";
                    }
                    strSysNum += ")";
                }
                returnRes += @"<tr class = 'bd_title'>
                                <td class = '" + gloClass + "'>" + strSysNum + @"</td>
                                <td>-</td>";
                for (int j = 0; j < snrMaxLen; j++)
                {
                    returnRes += "<td>-</td>";
                }
                returnRes += "<td>-</td>";
                returnRes += "<td class = '" + gloClass + "'>" + GLOFinalStr + "</td>";
            }
            //BDS显示
            if (BDSAvailble)
            {
                // The BDS summary is built the same way from its counts and required numbers.
                strSysNum = Resources.Eligible + Resources.strSvNum;
                string tempStrBDSNumL1 = BDSNumL1 >= qcparm.numSatBDSSNR1 ? $">={qcparm.numSatBDSSNR1}" : $"<{qcparm.numSatBDSSNR1}";
                string tempStrBDSNumL2 = BDSNumL2 >= qcparm.numSatBDSSNR2 ? $">={qcparm.numSatBDSSNR2}" : $"<{qcparm.numSatBDSSNR2}";
                string tempStrBDSNumL3 = BDSNumL3 >= qcparm.numSatBDSSNR3 ? $">={qcparm.numSatBDSSNR3}" : $"<{qcparm.numSatBDSSNR3}";
                if (BDSL1Availble || BDSL2Availble || BDSL3Availble)
                {
                    strSysNum += "BDS(";
                    if (BDSL1Availble)
                    {
                        strSysNum += $" L1:{BDSNumL1}{tempStrBDSNumL1} ";
                    }
                    if (BDSL2Availble)
                    {
                        strSysNum += $" L2:{BDSNumL2}{tempStrBDSNumL2} ";
                    }
                    if (BDSL3Availble)
                    {
                        strSysNum += $" L5:{BDSNumL3}{tempStrBDSNumL3} ";
                    }
                    strSysNum += ")";
                }
                returnRes += @"<tr class = 'bd_title'>
                                <td class = '" + bdsClass + "'>" + strSysNum + @"</td>
                                <td>-</td>";
                for (int j = 0; j < snrMaxLen; j++)
                {
                    returnRes += "<td>-</td>";
                }
                returnRes += "<td>-</td>";
                returnRes += "<td class = '" + bdsClass + "'>" + BDSFinalStr + "</td>";
            }
            //总体SNR
            if (GPSAvailble || GLOAvailble || BDSAvailble)
            {
                // The overall row appears only when some system had a qualifying satellite, which
                // always holds once the early return has been passed. It uses the verdict and
                // class decided from the three system results.
                strSysNum = Resources.strTotalSNR;
                returnRes += @"<tr class = 'bd_title'>
                                <td class = '" + strFinalJudgeClass + "'>" + strSysNum + @"</td>
                                <td>-</td>";
                for (int j = 0; j < snrMaxLen; j++)
                {
                    returnRes += "<td>-</td>";
                }
                returnRes += "<td>-</td>";
                returnRes += "<td class = '" + strFinalJudgeClass + "'>" + strFinalRes + "</td>";
            }
            // Closes the SNR table and its section div.
            returnRes += @"          </table>
                                    </div>";
            return returnRes;
        }
        public static bool WriteHtmlReportFile2(string fileName, string filePath, QCResultData sData, QcSettingParm qcparm,string reportPath)
        {
            // Returns false without creating any file when either input is null.
            if (sData == null || qcparm == null)
            {
                return false;
            }

            // sw is declared outside the try so the finally block can close it whether the write
            // succeeded or threw.
            StreamWriter sw = null;
            try
            {
                // Opens reportPath for overwriting, so any existing file is replaced, and writes
                // UTF-8. Encoding.UTF8 also emits a byte order mark at the start of the file.
                sw = new StreamWriter(reportPath, false, Encoding.UTF8);
                string buff = "";
                //top info
                string strReportLogo = GenQcReportTotalTitle(Resources.strReportshowName);
                
                //Observation header
                string strObservation = GenQcObservationInfo(sData,qcparm);
                //Multipath header
                string strMultiPath = GenQcMultiPathInfo(sData, qcparm);
                //satellite available
                string strSvAvailable = GenQcSvAvailableInfo(sData, qcparm);
                // The SNR section must be generated before the verdict block, because
                // GenQcSvSNRInfo sets isSNRPassed and may set errCode, and GenQcTotalResult reads
                // both. Swapping these two calls would make the verdict reflect flags from before
                // the SNR check.
                string strSvSNR = GenQcSvSNRInfo(sData, qcparm);
                string strTotalRes = GenQcTotalResult(fileName,filePath,sData);
                
                // The page order differs from the call order. It runs prologue, title and CSS,
                // body wrapper, report title, verdict, then the observation, multipath, integrity
                // and SNR sections, and finally the closing wrapper and tags. Empty fragments
                // simply drop out of the page.
                buff = documenttype + html + head + title + style + css + _style + bodydiv + strReportLogo + strTotalRes + strObservation + strMultiPath + strSvAvailable + strSvSNR + _bodydiv + _head + _html;
                // The whole page is written with a single call.
                sw.WriteLine(buff);
            }
            catch (Exception )
            {
                // Any exception while building or writing, including one thrown by a section
                // builder, returns false. The file may already exist at that point, empty or
                // partly written.
                return false;
            }
            finally
            {
                if (sw != null)
                {
                    // Closing flushes the buffered text and releases the file. It runs on both the
                    // success and the failure path, including after the return in the catch block.
                    sw.Close();
                }
            }
           
            // True means the whole page was built and written without an exception.
            return true;
            
        }

        public static bool WriteHtmlReportFile(string outpath , string datasource,QCResultData sData, QcSettingParm qcparm)
        {
            
            StreamWriter sw = null;
            // Only sData is checked here; a null sData returns false before any file is opened.
            if (sData == null)
            {
                return false;
            }
            try
            {
                // Overwrites outpath in UTF-8, like WriteHtmlReportFile2. The page built below
                // uses its own markup and styles rather than the shared static fields and GenQc*
                // fragments.
                sw = new StreamWriter(outpath, false, Encoding.UTF8);
                string buff = "";
                // The head section opens here with the title and cache-suppressing meta tags. It
                // is closed at the end of tableStyles, so the style strings must stay in the order
                // they are concatenated below.
                string strHtml = "<html><head><title>" + Resources.strReportshowName + "</title><meta content='text/html' charset='UTF-8' http-equiv='Content-Type' />\r\n              \r\n                            <meta HTTP-EQUIV='Pragma' CONTENT='no-cache' /><meta HTTP-EQUIV='Expires' CONTENT='-1' />";
                // Opens the style block. This body rule, together with the heading and table rules
                // that follow, forms one stylesheet.
                string bodyStyle = @"<STYLE type='text/css'>
                                body{
                                    background: #FFFFFF;
                                    MARGIN-TOP: 0px; 
                                    FONT-SIZE: 11px; 
                                    MARGIN-BOTTOM: 0px; 
                                    MARGIN-RIGHT: 0px; 
                                    FONT-FAMILY: Arial, Helvetica, sans-serif
                                    }
                                    ";
                string headingStyles = @"H1 {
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
                // These classes belong to this page only. QC* classes style labels and numbers,
                // with QCW and QCWN drawing warnings in red, and bar_* classes draw horizontal
                // bars whose inner div width carries the value. The string also closes the style
                // block and the head.
                string tableStyles = @"/* Quality Check first item */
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
                // sitenName is empty, so the heading shows a leading space followed by the report
                // name.
                string sitenName = "";
                string reportName = Resources.qualityReportStr;
                string bodyStart = @"<body>
                                    <table border='0'>
                                    <tr>
                                    <td>
                                    <h1>" + sitenName + @" " + reportName + @"</h1><br />
                                    <table>
                                    </table>
                                    <br />";
                string strhdr = Resources.qualityCheckingStr;
                string obsFileLabel = Resources.observationFileStr;
                string strChecking = Resources.qualityCheckingStr;
                //检验结果
                string strRes = sData.ErrorMsg;
                // The verdict text is red (QCW) whenever errCode is anything other than 1. Unlike
                // GenQcTotalResult, this page does not look at isSNRPassed.
                string str_class = "QCT";
                if (sData.errCode != 1)
                {
                    str_class = "QCW";
                }
                // The verdict section is a table with the data source, followed by a second table
                // with the checking label and ErrorMsg.
                string verdictSection = @"<h3>" + strhdr + @"</h3>
                                    <br />
                                    <table>
                                    <tr>
                                    <td class='QCF'>" + obsFileLabel + @"</td>
                                    <td class='QCT'>" + datasource + @"</td>
                                    </tr>
                                    </table>
                                    <table>
                                    <tr>
                                    <td class='QCF'>" + strChecking + @"&nbsp;</td>
                                    <td class='" + str_class + "'>" + strRes + @"&nbsp;</td>
                                    </tr>
                                    </table>
                                    <br />";
                string observationSection = "";
                string integritySection = "";
                string slipSection = "";
                string multipathSection = "";
                string satelliteSection = "";
                // When errCode is -7, all detail sections stay empty strings and the page carries
                // only the heading and the verdict.
                if (sData.errCode != -7)
                {
                    observationSection = "<h3>" + Resources.observSummaryStr + "</h3><br />";
                    string firstObsStr =  Resources.firstObsStr;
                    string firstObsValue = sData.StartQCEpochTime.datetime.ToString();
                    string endObsStr =  Resources.endObsStr;
                    string endObsValue = sData.CurrentQCEpochTime.datetime.ToString();
                    string sessionLengthStr = Resources.sessionLengthStr;
                    // Session length is printed as one TimeSpan string with days included, such as
                    // '1.02:30:00', not split into days and remainder as in GenQcObservationInfo.
                    TimeSpan ttSpan =sData.CurrentQCEpochTime.datetime - sData.StartQCEpochTime.datetime;
                    
                    string sessionLengthDaysValue = ttSpan.ToString();
                    string strMask = Resources.eleMask;
                    string strMaskValue = qcparm.degElevationMask.ToString();
                    string interval = Resources.Datainterval;
                    // The interval value and the unit resource are joined without a separator.
                    string intervalUnit = qcparm.dataInterval.ToString() + Resources.second;
                    string navSys = Resources.navsystem;
                    string navSysValue = "";
                    
                    // Uses the same usedSys mapping as GenQcObservationInfo: indexes 0, 1 and 2,
                    // each enabled by a value of exactly 1.
                    if (qcparm.usedSys[0] == 1)
                    {
                        navSysValue += "GPS;";
                    }
                    if (qcparm.usedSys[1] == 1)
                    {
                        navSysValue += "GLN;";
                    }
                    if (qcparm.usedSys[2] == 1)
                    {
                        navSysValue += "BDS;";
                    }
                    string stapos = Resources.stationpos;
                    string staposRes = qcparm.AppPos.x.ToString("f4") + "         " + qcparm.AppPos.y.ToString("f4") + "         " + qcparm.AppPos.z.ToString("f4") + "  ";
                    // Seven label/value rows, with labels in the QCF column and values in plain
                    // QCT text; nothing in this table is checked against a threshold.
                    observationSection += @"<table>
                                        <tr>
                                        <td class='QCF'>" + firstObsStr+ @"&nbsp;</td>
                                        <td class='QCT'>" + firstObsValue + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + endObsStr + @"&nbsp;</td>
                                        <td class='QCT'>" + endObsValue + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + sessionLengthStr + @"&nbsp;</td>
                                        <td class='QCT'>" + sessionLengthDaysValue + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + strMask + @"&nbsp;</td>
                                        <td class='QCT'>" + strMaskValue + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + interval + @"&nbsp;</td>
                                        <td class='QCT'>" + intervalUnit + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + navSys + @"&nbsp;</td>
                                        <td class='QCT'>" + navSysValue + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + stapos + @"&nbsp;</td>
                                        <td class='QCT'>" + staposRes + @"&nbsp;</td>
                                        </tr>
                                        </table>
                                        <br />";
                    // The integrity section shows the possible and complete counts above the
                    // elevation mask and their ratio.
                    string strSatelliteUsability = Resources.dataIntegrityStr;
                    string numOfPossObsAboveEM = Resources.possObsAboveEMStr;
                    string numOfPossObsAboveEMres = sData.numOfPossObsAboveEM.ToString();
                    string numOfCompleteObsAboveEM = Resources.completeObsAboveEMStr;
                    string numOfCompleteObsAboveEMres = sData.numOfCompleteObsAboveEM.ToString();
                    string dataUseRatio = Resources.useRatioStr;
                    // The completeness ratio is shown as a percentage with one decimal. It turns
                    // red only when below dataComThreshold, so a ratio equal to the threshold
                    // passes.
                    string dataUseRatioRes = (sData.dataUseRatio * 100).ToString("f1") + "%";
                    // str_class is reused for each section's checked value, so it is reset to QCT
                    // before every comparison.
                    str_class = "QCT";
                    if (sData.dataUseRatio < qcparm.dataComThreshold)
                    {
                        str_class = "QCW";
                    }
                    integritySection = "<h3>" + Resources.dataIntegrityStr + "</h3><br />";
                    integritySection += @"<table>
                                        <tr>
                                        <td class='QCF'>" + numOfPossObsAboveEM + @"&nbsp;</td>
                                        <td class='QCT'>" + numOfPossObsAboveEMres + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + numOfCompleteObsAboveEM + @"&nbsp;</td>
                                        <td class='QCT'>" + numOfCompleteObsAboveEMres + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + dataUseRatio + @"&nbsp;</td>
                                        <td class='" + str_class + "'>" + dataUseRatioRes + @"&nbsp;</td>
                                        </tr>
                                        </table>
                                        <br />";
                    // The slip section lists four counters from sData and oSlipsRatio. Only the
                    // ratio is checked, and it turns red when below slipThreshold.
                    string strslipType = Resources.slipInformationStr;
                    string numOfIodSlipBelowEMStr = Resources.iodSlipBelowEMStr;
                    string numOfIodSlipBelowEMres = sData.numOfIodSlipBelowEM.ToString();
                    string numOfIodSlipAboveEMStr = Resources.iodSlipAboveEMStr;
                    string numOfIodSlipAboveEMres = sData.numOfIodSlipAboveEM.ToString();
                    string numOfIODOrMpSlipBelowEMStr = Resources.iODOrMpSlipBelowEMStr;
                    string numOfIODOrMpSlipBelowEMres = sData.numOfIODOrMpSlipBelowEM.ToString();
                    string numOfIODOrMpSlipAboveEMStr = Resources.iODOrMpSlipAboveEMStr;
                    string numOfIODOrMpSlipAboveEMres = sData.numOfIODOrMpSlipAboveEM.ToString();
                    string oSlipsRatioStr = Resources.slipRatioStr;
                    string oSlipsRatioRes = sData.oSlipsRatio.ToString();
                    str_class = "QCT";
                    if (sData.oSlipsRatio < qcparm.slipThreshold)
                    {
                        str_class = "QCW";
                    }
                    slipSection = "<h3>" + Resources.slipInformationStr + "</h3><br />";
                    slipSection += @"<table>
                                        <tr>
                                        <td class='QCF'>" + numOfIodSlipBelowEMStr + @"&nbsp;</td>
                                        <td class='QCT'>" + numOfIodSlipBelowEMres + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + numOfIodSlipAboveEMStr + @"&nbsp;</td>
                                        <td class='QCT'>" + numOfIodSlipAboveEMres + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + numOfIODOrMpSlipBelowEMStr + @"&nbsp;</td>
                                        <td class='QCT'>" + numOfIODOrMpSlipBelowEMres + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + numOfIODOrMpSlipAboveEMStr + @"&nbsp;</td>
                                        <td class='QCT'>" + numOfIODOrMpSlipAboveEMres + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + oSlipsRatioStr + @"&nbsp;</td>
                                        <td class='" + str_class + "'>" + oSlipsRatioRes + @"&nbsp;</td>
                                        </tr>
                                        </table>
                                        <br />";
                    string strMultiPath = Resources.multiPathEffectStr;
                    string meanRmsMp1Name = "MP1";
                    // Mean MP1 and MP2 are rounded to two decimals with midpoint-to-even, and each
                    // turns red when the raw mean exceeds its threshold. MP5 is not shown on this
                    // page.
                    string meanRmsMp1Res = Math.Round(sData.meanRmsMp1, 2).ToString();
                    string meanRmsMp2Name = "MP2";
                    string meanRmsMp2Res = Math.Round(sData.meanRmsMp2, 2).ToString();
                    string meanRmsMp_class1 = "QCT";
                    string meanRmsMp_class2 = "QCT";
                    if (sData.meanRmsMp1 > qcparm.maxMp1Rms)
                    {
                        meanRmsMp_class1 = "QCW";
                    }
                    if (sData.meanRmsMp2 > qcparm.maxMp2Rms)
                    {
                        meanRmsMp_class2 = "QCW";
                    }
                    multipathSection = "<h3>" + Resources.multiPathEffectStr + "</h3><br />";
                    multipathSection += @"<table>
                                        <tr>
                                        <td class='QCF'>" + meanRmsMp1Name + @"&nbsp;</td>
                                        <td class='" + meanRmsMp_class1 + "'>" + meanRmsMp1Res + @"&nbsp;</td>
                                        </tr>
                                        <tr>
                                        <td class='QCF'>" + meanRmsMp2Name + @"&nbsp;</td>
                                        <td class='" + meanRmsMp_class2 + "'>" + meanRmsMp2Res + @"&nbsp;</td>
                                        </tr>
                                        </table>
                                        <br />";
                    string strResEachSat = Resources.eachsateinfo;
                    // The per-satellite section has a multipath table with MP1 and MP2 bars,
                    // followed by a tracking table with completeness and slips.
                    satelliteSection = "<h3>" + strResEachSat + "</h3>";
                    string multiPathTitle = Resources.multiPathEffectStr;
                    string svIdStr = Resources.svStr;
                    string mp1DescStr = "MP1";
                    string mp2DescStr = "MP2";
                    string mpClass1 = "bar_gps";
                    string mpClass2 = "bar_gps";
                    string mpwidth1 = "100%";
                    string mpwidth2 = "100%";
                    string mpBarClass1 = "QCN";
                    string mpBarClass2 = "QCN";
                    
                    // In the multipath table header, the title spans three columns and the bar
                    // columns have empty headings.
                    satelliteSection += @"<table>
                            <tr>
                            <td class='QCH1' colspan='3'>" + multiPathTitle + @"&nbsp;</td>
                            </tr>
                            <tr>
                            <td class='QCH2F'>" + svIdStr + @"</td>
                            <td class='QCH2'>" + mp1DescStr + @"</td>
                            <td class='bar'> </td>
                            <td class='QCH2'>" + mp2DescStr + @"</td>
                            <td class='bar'></td>
                            </tr>";
                    //按照卫星个数 写行 卫星id mp1 mp2
                    //求出MP1最大值 产生进度条
                    double maxMp1 = 0.00;
                    // maxMp1 and maxMp2 scale the multipath bars. maxMp5 holds the largest slip
                    // count and maxComRatio the best completeness ratio, and these two scale the
                    // bars of the tracking table.
                    double maxMp2 = 0.00;
                    int maxMp5 = 0;
                    double maxComRatio = 0.00;
                    // Maxima are gathered over satellites with prn at least 1 and a non-zero
                    // possible count. Both tables below use the same filter, so every printed
                    // satellite contributes to the maxima.
                    for (int i = 0; i < sData.svData.Count; i++)
                    {
                        if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0)
                        {
                            if (maxMp1 < sData.svData[i].mp1Rms)
                            {
                                maxMp1 = sData.svData[i].mp1Rms;
                            }
                            if (maxMp2 < sData.svData[i].mp2Rms)
                            {
                                maxMp2 = sData.svData[i].mp2Rms;
                            }
                            if (maxMp5 < sData.svData[i].numOfSlipsAboveEM)
                            {
                                maxMp5 = sData.svData[i].numOfSlipsAboveEM;//slip的最大值
                            }
                            double comRatio = (double)sData.svData[i].numOfCompleteEM / (double)sData.svData[i].numOfPossEM;
                            if (sData.svData[i].numOfPossEM == 0)
                            {
                                comRatio = 1;
                            }
                            if (maxComRatio < comRatio)
                            {
                                maxComRatio = comRatio;
                            }
                        }
                    }
                    for (int i = 0; i < sData.svData.Count; i++)
                    {
                        if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0)
                        {
                            svIdStr = GNSSBase.BaseCls.Constant.GetSatPrn(sData.svData[i].prn);
                            double mp1 = sData.svData[i].mp1Rms;
                            double mp2 = sData.svData[i].mp2Rms;
                            string mp1str = mp1.ToString("f2");
                            string mp2str = mp2.ToString("f2");
                            // Bars are relative to the largest RMS, so 0.30 against a maximum of
                            // 0.60 gives '50%' after truncation.
                            double mp1Per = mp1 / maxMp1;
                            double mp2Per = mp2 / maxMp2;
                            mpwidth1 = ((int)(100 * mp1Per)).ToString() + "%";
                            mpwidth2 = ((int)(100 * mp2Per)).ToString() + "%";
                            // The raw RMS is compared with its threshold by strict greater-than,
                            // and values over the threshold use the red bar and red number
                            // classes.
                            if (mp1 > qcparm.maxMp1Rms)
                            {
                                mpClass1 = "bar_red";
                                mpBarClass1 = "QCWN";
                            }
                            else
                            {
                                mpClass1 = "bar_gps";
                                mpBarClass1 = "QCN";
                            }
                            if (mp2 > qcparm.maxMp2Rms)
                            {
                                mpClass2 = "bar_red";
                                mpBarClass2 = "QCWN";
                            }
                            else
                            {
                                mpClass2 = "bar_gps";
                                mpBarClass2 = "QCN";
                            }
                            // Row order matches the header: satellite, MP1 value with an 'm'
                            // suffix, MP1 bar, MP2 value, MP2 bar.
                            string tempStr = @"<tr>
                            <td class='QCF'>" + svIdStr + @"</td>
                            <td class='" + mpBarClass1 + @"'>" + mp1str + @"m</td>
                            <td class='" + mpClass1 + @"'><div style=width:" + mpwidth1 + @"></div></td>
                            <td class='" + mpBarClass2 + @"'>" + mp2str + @"</td>
                            <td class='" + mpClass2 + @"'><div style=width:" + mpwidth2 + @"></div></td>
                            </tr>";
                            satelliteSection += tempStr;

                        }
                    }
                    satelliteSection += @"</table><br/>";

                    // The second per-satellite table shows the possible and complete counts, a
                    // completeness bar, the slip count and a slip bar.
                    strResEachSat = Resources.trackBySvStr;
                    svIdStr = Resources.svStr;
                    string numOfPossObsAboveEMStr = Resources.possObsAboveEMStr;
                    string numOfCompleteObsAboveEMStr = Resources.completeObsAboveEMStr;
                    string numOfIODOrMpSlipStr = Resources.iODOrMpSlip;
                    satelliteSection += @"<table>
                                <tr>
                                <td class='QCH1' colspan='3'>" + strResEachSat + @"&nbsp;</td>
                                </tr>
                                <tr>
                                <td class='QCH2F'>" + svIdStr + @"</td>
                                <td class='QCH2'>" + numOfPossObsAboveEMStr + @"</td>
                                <td class='QCH2'>" + numOfCompleteObsAboveEMStr + @"</td>
                                <td class='bar'> </td>
                                <td class='QCH2'>" + numOfIODOrMpSlipStr + @"</td>
                                <td class='bar'> </td>
                                </tr>";

                    for (int i = 0; i < sData.svData.Count; i++)
                    {
                        if (sData.svData[i].prn >= 1 && sData.svData[i].numOfPossEM != 0)
                        {
                            svIdStr = GNSSBase.BaseCls.Constant.GetSatPrn(sData.svData[i].prn);
                            string possObs = sData.svData[i].numOfPossEM.ToString();
                            string compObs = sData.svData[i].numOfCompleteEM.ToString();
                            double comPer = (double)sData.svData[i].numOfCompleteEM / (double)(sData.svData[i].numOfPossEM);
                            if (sData.svData[i].numOfPossEM == 0)
                            {
                                comPer = 1;
                            }
                            // The complete count is followed by its percentage, such as '90
                            // (90.0%)'.
                            compObs = compObs + " (" + (100 * comPer).ToString("#0.0") + "%)";
                            string ratioClass = "QCN";
                            string barRatioClass = "bar_gps";
                            // Uses the same scaling as the integrity table in
                            // GenQcSvAvailableInfo: the ratio divided by the best ratio, truncated
                            // to a whole percent.
                            string barWidth = ((int)(100 * sData.svData[i].numOfCompleteEM / (maxComRatio * sData.svData[i].numOfPossEM))).ToString() + "%";
                            // Completeness at or above dataComThreshold keeps the normal classes;
                            // below it, the count and the bar turn red.
                            if (comPer >= qcparm.dataComThreshold)
                            {
                                ratioClass = "QCN";
                                barRatioClass = "bar_gps";
                            }
                            else
                            {
                                ratioClass = "QCWN";
                                barRatioClass = "bar_red";
                            }
                            string slip = sData.svData[i].numOfSlipsAboveEM.ToString();
                            string barSlipClass = "bar_gap";
                            string slipClass = "QCN";
                            string slipBarwidth = "0%";
                            // The slip bar width uses integer division against the largest slip
                            // count, so 3 of 7 gives '42%'. With no slips anywhere it stays '0%'.
                            if (maxMp5 != 0)
                            {
                                slipBarwidth = (100 * sData.svData[i].numOfSlipsAboveEM / maxMp5).ToString() + "%";
                            }
                            // Epochs per slip, including the 99999999 value for slip-free
                            // satellites, follows the same rule as in GenQcSvAvailableInfo. Here
                            // it only colours the slip count and bar and is not printed.
                            double epochsPerSlip = 0;
                            if (sData.svData[i].numOfSlipsAboveEM == 0)
                            {
                                epochsPerSlip = 99999999;
                            }
                            else
                            {
                                epochsPerSlip = Math.Round(((double)sData.svData[i].numOfCompleteEM) / ((double)sData.svData[i].numOfSlipsAboveEM), 0);
                            }
                            // Fewer epochs per slip than slipThreshold turns the slip number and
                            // its bar red.
                            if (epochsPerSlip < qcparm.slipThreshold)
                            {
                                barSlipClass = "bar_red";
                                slipClass = "QCWN";
                            }
                            else
                            {
                                barSlipClass = "bar_gps";
                                slipClass = "QCN";
                            }

                            string tempStr = @"<tr>
                                <td class='QCF'>" + svIdStr + @"</td>
                                <td class='QCN'>" + possObs + @"</td>
                                <td class='" + ratioClass + @"'>" + compObs + @"</td>
                                <td class='" + barRatioClass + @"'><div style='width: " + barWidth + @"'></div></td>
                                <td class='" + slipClass + @"'>" + slip + @"</td>
                                <td class='" + barSlipClass + @"'><div style='width: " + slipBarwidth + @"'></div></td></tr>";
                            satelliteSection += tempStr;
                        }
                    }
                    satelliteSection += @"</table><br/>";
                }
                string htmlEnd = @"</body></html>";
                // Page order is head and styles, heading, verdict, observation summary, integrity,
                // slips, multipath summary and the two per-satellite tables. Sections left empty
                // for errCode -7 drop out.
                buff = strHtml + bodyStyle + headingStyles + tableStyles + bodyStart + verdictSection + observationSection + integritySection + slipSection + multipathSection + satelliteSection;
                buff += htmlEnd;
                sw.WriteLine(buff);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return true;
        }
        
        /// <summary>
        /// These static markup pieces are what WriteHtmlReportFile2 concatenates around the section
        /// fragments, so changing one changes every page that method writes.
        /// </summary>
        public static string documenttype = "<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Transitional//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd'>\n";
        public static string html = "<html xmlns='http://www.w3.org/1999/xhtml'>\n";
        public static string head = "<head>\n<meta http-equiv='Content-Type' content='text/html; charset=utf-8' />\n";
        /// <summary>
        /// The title text is read from the resources once, when these static fields are
        /// initialised. It therefore does not follow later culture changes the way the
        /// parameterless GenQcReportTotalTitle does.
        /// </summary>
        public static string title = "<title>"+Resources.strReportshowName+"</title>\n";
        public static string style = "<style type=\"text/css\">\n";
        /// <summary>
        /// Stylesheet for WriteHtmlReportFile2, defining the classes the GenQc* fragments use.
        /// 'fail' gives red text, odd_row gives striping, bd_title a thick bottom border, and
        /// t_result and key_row style the verdict table. div.text and div.bar split a cell 35% to
        /// 65%, so the inline width of bar_body or bar_redbody is a share of the bar area.
        /// </summary>
        public static string css = @"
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
        div.bar_redbody {border-top: solid 2px #F9637F; background-color: #E81840; border-bottom: solid 2px #A71531;padding-top: 0; /*width:50%;*/}";
        /// <summary>
        /// Closing tags for the style block, the head and the html element, each padded with
        /// newlines.
        /// </summary>
        public static string _style = "\n</style>\n";
        public static string _head = "\n</head>\n";
        public static string _html = "\n</html>\n";
        /// <summary>
        /// Opens the body plus the report and main wrappers that centre the page; _bodydiv closes
        /// them in reverse order.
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
