//------------------------------------------------------------------------------
// Strongly typed access to the string resources in Properties/Resources.resx.
//------------------------------------------------------------------------------
namespace BriveLio.Properties {
    using System;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The program's strings, looked up in the current UI culture.
    /// </summary>
    internal class Resources {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new ResourceManager("BriveLio.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AppPosnotcorrect {
            get { return ResourceManager.GetString("AppPosnotcorrect", resourceCulture); }
        }

        internal static string Datainterval {
            get { return ResourceManager.GetString("Datainterval", resourceCulture); }
        }

        internal static string Eligible {
            get { return ResourceManager.GetString("Eligible", resourceCulture); }
        }

        internal static string completeObsAboveEMStr {
            get { return ResourceManager.GetString("completeObsAboveEMStr", resourceCulture); }
        }

        internal static string dataIntegrityStr {
            get { return ResourceManager.GetString("dataIntegrityStr", resourceCulture); }
        }

        internal static string eachsateinfo {
            get { return ResourceManager.GetString("eachsateinfo", resourceCulture); }
        }

        internal static string eleMask {
            get { return ResourceManager.GetString("eleMask", resourceCulture); }
        }

        internal static string endObsStr {
            get { return ResourceManager.GetString("endObsStr", resourceCulture); }
        }

        internal static string firstObsStr {
            get { return ResourceManager.GetString("firstObsStr", resourceCulture); }
        }

        internal static string iODOrMpSlip {
            get { return ResourceManager.GetString("iODOrMpSlip", resourceCulture); }
        }

        internal static string iODOrMpSlipAboveEMStr {
            get { return ResourceManager.GetString("iODOrMpSlipAboveEMStr", resourceCulture); }
        }

        internal static string iODOrMpSlipBelowEMStr {
            get { return ResourceManager.GetString("iODOrMpSlipBelowEMStr", resourceCulture); }
        }

        internal static string iodSlipAboveEMStr {
            get { return ResourceManager.GetString("iodSlipAboveEMStr", resourceCulture); }
        }

        internal static string iodSlipBelowEMStr {
            get { return ResourceManager.GetString("iodSlipBelowEMStr", resourceCulture); }
        }

        internal static string multiPathEffectStr {
            get { return ResourceManager.GetString("multiPathEffectStr", resourceCulture); }
        }

        internal static string navsystem {
            get { return ResourceManager.GetString("navsystem", resourceCulture); }
        }

        internal static string observSummaryStr {
            get { return ResourceManager.GetString("observSummaryStr", resourceCulture); }
        }

        internal static string observationFileStr {
            get { return ResourceManager.GetString("observationFileStr", resourceCulture); }
        }

        internal static string possObsAboveEMStr {
            get { return ResourceManager.GetString("possObsAboveEMStr", resourceCulture); }
        }

        internal static string prgstr1format {
            get { return ResourceManager.GetString("prgstr1format", resourceCulture); }
        }

        internal static string prgstr2format {
            get { return ResourceManager.GetString("prgstr2format", resourceCulture); }
        }

        internal static string prgstrCombiningInformations {
            get { return ResourceManager.GetString("prgstrCombiningInformations", resourceCulture); }
        }

        internal static string prgstrDecoding {
            get { return ResourceManager.GetString("prgstrDecoding", resourceCulture); }
        }

        internal static string prgstrFilesCombined {
            get { return ResourceManager.GetString("prgstrFilesCombined", resourceCulture); }
        }

        internal static string prgstrFilesCombining {
            get { return ResourceManager.GetString("prgstrFilesCombining", resourceCulture); }
        }

        internal static string prgstrFilesWaiting {
            get { return ResourceManager.GetString("prgstrFilesWaiting", resourceCulture); }
        }

        internal static string prgstrImportObsfileFormat {
            get { return ResourceManager.GetString("prgstrImportObsfileFormat", resourceCulture); }
        }

        internal static string prgstrObsFileLoaded {
            get { return ResourceManager.GetString("prgstrObsFileLoaded", resourceCulture); }
        }

        internal static string prgstrObsFilesAllLoaded {
            get { return ResourceManager.GetString("prgstrObsFilesAllLoaded", resourceCulture); }
        }

        internal static string prgstrObsPhaseGenerating {
            get { return ResourceManager.GetString("prgstrObsPhaseGenerating", resourceCulture); }
        }

        internal static string prgstrObsSpliting {
            get { return ResourceManager.GetString("prgstrObsSpliting", resourceCulture); }
        }

        internal static string prgstrQChecing {
            get { return ResourceManager.GetString("prgstrQChecing", resourceCulture); }
        }

        internal static string prgstrQChecked {
            get { return ResourceManager.GetString("prgstrQChecked", resourceCulture); }
        }

        internal static string prgstrQCheckedAllFiles {
            get { return ResourceManager.GetString("prgstrQCheckedAllFiles", resourceCulture); }
        }

        internal static string prgstrRINEXConverted {
            get { return ResourceManager.GetString("prgstrRINEXConverted", resourceCulture); }
        }

        internal static string prgstrRINEXConvertedAllFiles {
            get { return ResourceManager.GetString("prgstrRINEXConvertedAllFiles", resourceCulture); }
        }

        internal static string prgstrRINEXConverting {
            get { return ResourceManager.GetString("prgstrRINEXConverting", resourceCulture); }
        }

        internal static string prgstrSNRGenerating {
            get { return ResourceManager.GetString("prgstrSNRGenerating", resourceCulture); }
        }

        internal static string prgstrSatNumGenerating {
            get { return ResourceManager.GetString("prgstrSatNumGenerating", resourceCulture); }
        }

        internal static string prgstrSerialPortAllCompleted {
            get { return ResourceManager.GetString("prgstrSerialPortAllCompleted", resourceCulture); }
        }

        internal static string prgstrSerialPortCORSSet {
            get { return ResourceManager.GetString("prgstrSerialPortCORSSet", resourceCulture); }
        }

        internal static string prgstrSerialPortFormat {
            get { return ResourceManager.GetString("prgstrSerialPortFormat", resourceCulture); }
        }

        internal static string prgstrSerialPortRadioSet {
            get { return ResourceManager.GetString("prgstrSerialPortRadioSet", resourceCulture); }
        }

        internal static string prgstrSerialPortSN {
            get { return ResourceManager.GetString("prgstrSerialPortSN", resourceCulture); }
        }

        internal static string prgstrSerialPortSetCompletedFormat {
            get { return ResourceManager.GetString("prgstrSerialPortSetCompletedFormat", resourceCulture); }
        }

        internal static string prgstrSerialPortSwitchSet {
            get { return ResourceManager.GetString("prgstrSerialPortSwitchSet", resourceCulture); }
        }

        internal static string prgstrSerializing {
            get { return ResourceManager.GetString("prgstrSerializing", resourceCulture); }
        }

        internal static string prgstrSetting {
            get { return ResourceManager.GetString("prgstrSetting", resourceCulture); }
        }

        internal static string prgstrTransingCRX {
            get { return ResourceManager.GetString("prgstrTransingCRX", resourceCulture); }
        }

        internal static string qualityCheckingStr {
            get { return ResourceManager.GetString("qualityCheckingStr", resourceCulture); }
        }

        internal static string qualityReportStr {
            get { return ResourceManager.GetString("qualityReportStr", resourceCulture); }
        }

        internal static string second {
            get { return ResourceManager.GetString("second", resourceCulture); }
        }

        internal static string sessionLengthDaysStr {
            get { return ResourceManager.GetString("sessionLengthDaysStr", resourceCulture); }
        }

        internal static string sessionLengthStr {
            get { return ResourceManager.GetString("sessionLengthStr", resourceCulture); }
        }

        internal static string slipInformationStr {
            get { return ResourceManager.GetString("slipInformationStr", resourceCulture); }
        }

        internal static string slipRatioStr {
            get { return ResourceManager.GetString("slipRatioStr", resourceCulture); }
        }

        internal static string stationpos {
            get { return ResourceManager.GetString("stationpos", resourceCulture); }
        }

        internal static string strAcColAccSensorOK {
            get { return ResourceManager.GetString("strAcColAccSensorOK", resourceCulture); }
        }

        internal static string strAcColBeginCheckingTime {
            get { return ResourceManager.GetString("strAcColBeginCheckingTime", resourceCulture); }
        }

        internal static string strAcColBluetoothConnectSuccRate {
            get { return ResourceManager.GetString("strAcColBluetoothConnectSuccRate", resourceCulture); }
        }

        internal static string strAcColBluetoothConnectTestOK {
            get { return ResourceManager.GetString("strAcColBluetoothConnectTestOK", resourceCulture); }
        }

        internal static string strAcColBluetoothInitialize {
            get { return ResourceManager.GetString("strAcColBluetoothInitialize", resourceCulture); }
        }

        internal static string strAcColBluetoothNumber {
            get { return ResourceManager.GetString("strAcColBluetoothNumber", resourceCulture); }
        }

        internal static string strAcColBluetoothType {
            get { return ResourceManager.GetString("strAcColBluetoothType", resourceCulture); }
        }

        internal static string strAcColCORSResultOK {
            get { return ResourceManager.GetString("strAcColCORSResultOK", resourceCulture); }
        }

        internal static string strAcColEndCheckingTime {
            get { return ResourceManager.GetString("strAcColEndCheckingTime", resourceCulture); }
        }

        internal static string strAcColExpireDate {
            get { return ResourceManager.GetString("strAcColExpireDate", resourceCulture); }
        }

        internal static string strAcColFileName {
            get { return ResourceManager.GetString("strAcColFileName", resourceCulture); }
        }

        internal static string strAcColFilePath {
            get { return ResourceManager.GetString("strAcColFilePath", resourceCulture); }
        }

        internal static string strAcColFirmDate {
            get { return ResourceManager.GetString("strAcColFirmDate", resourceCulture); }
        }

        internal static string strAcColFirmwareVersion {
            get { return ResourceManager.GetString("strAcColFirmwareVersion", resourceCulture); }
        }

        internal static string strAcColGPRSModuleType {
            get { return ResourceManager.GetString("strAcColGPRSModuleType", resourceCulture); }
        }

        internal static string strAcColHcnFileName {
            get { return ResourceManager.GetString("strAcColHcnFileName", resourceCulture); }
        }

        internal static string strAcColId {
            get { return ResourceManager.GetString("strAcColId", resourceCulture); }
        }

        internal static string strAcColNetRadioOK {
            get { return ResourceManager.GetString("strAcColNetRadioOK", resourceCulture); }
        }

        internal static string strAcColOEMType {
            get { return ResourceManager.GetString("strAcColOEMType", resourceCulture); }
        }

        internal static string strAcColProdDate {
            get { return ResourceManager.GetString("strAcColProdDate", resourceCulture); }
        }

        internal static string strAcColRAM {
            get { return ResourceManager.GetString("strAcColRAM", resourceCulture); }
        }

        internal static string strAcColRadioResultOK {
            get { return ResourceManager.GetString("strAcColRadioResultOK", resourceCulture); }
        }

        internal static string strAcColRadioType {
            get { return ResourceManager.GetString("strAcColRadioType", resourceCulture); }
        }

        internal static string strAcColRecInfoReadOK {
            get { return ResourceManager.GetString("strAcColRecInfoReadOK", resourceCulture); }
        }

        internal static string strAcColRecPN {
            get { return ResourceManager.GetString("strAcColRecPN", resourceCulture); }
        }

        internal static string strAcColRecType {
            get { return ResourceManager.GetString("strAcColRecType", resourceCulture); }
        }

        internal static string strAcColReportDoc {
            get { return ResourceManager.GetString("strAcColReportDoc", resourceCulture); }
        }

        internal static string strAcColReportHtml {
            get { return ResourceManager.GetString("strAcColReportHtml", resourceCulture); }
        }

        internal static string strAcColSaveStaticFileOK {
            get { return ResourceManager.GetString("strAcColSaveStaticFileOK", resourceCulture); }
        }

        internal static string strAcColSearchGNSSTime {
            get { return ResourceManager.GetString("strAcColSearchGNSSTime", resourceCulture); }
        }

        internal static string strAcColSwitchToNetOK {
            get { return ResourceManager.GetString("strAcColSwitchToNetOK", resourceCulture); }
        }

        internal static string strAcColTotalResult {
            get { return ResourceManager.GetString("strAcColTotalResult", resourceCulture); }
        }

        internal static string strAccSensor {
            get { return ResourceManager.GetString("strAccSensor", resourceCulture); }
        }

        internal static string strAntBottom {
            get { return ResourceManager.GetString("strAntBottom", resourceCulture); }
        }

        internal static string strAntMeasuredUnknown {
            get { return ResourceManager.GetString("strAntMeasuredUnknown", resourceCulture); }
        }

        internal static string strAntPhaseCenter {
            get { return ResourceManager.GetString("strAntPhaseCenter", resourceCulture); }
        }

        internal static string strAntSlant {
            get { return ResourceManager.GetString("strAntSlant", resourceCulture); }
        }

        internal static string strApplyToAllFiles {
            get { return ResourceManager.GetString("strApplyToAllFiles", resourceCulture); }
        }

        internal static string strApplyToCurrentFile {
            get { return ResourceManager.GetString("strApplyToCurrentFile", resourceCulture); }
        }

        internal static string strApplyToSelectedFiles {
            get { return ResourceManager.GetString("strApplyToSelectedFiles", resourceCulture); }
        }

        internal static string strAutoCheckQueryFormTitle {
            get { return ResourceManager.GetString("strAutoCheckQueryFormTitle", resourceCulture); }
        }

        internal static string strAutoCheckReportHtml {
            get { return ResourceManager.GetString("strAutoCheckReportHtml", resourceCulture); }
        }

        internal static string strBasicTest {
            get { return ResourceManager.GetString("strBasicTest", resourceCulture); }
        }

        internal static string strBeginCheckingTime {
            get { return ResourceManager.GetString("strBeginCheckingTime", resourceCulture); }
        }

        internal static string strBlueToothConnectSuccesRate {
            get { return ResourceManager.GetString("strBlueToothConnectSuccesRate", resourceCulture); }
        }

        internal static string strBlueToothConnectionTest {
            get { return ResourceManager.GetString("strBlueToothConnectionTest", resourceCulture); }
        }

        internal static string strBlueToothInitial {
            get { return ResourceManager.GetString("strBlueToothInitial", resourceCulture); }
        }

        internal static string strBlueToothName {
            get { return ResourceManager.GetString("strBlueToothName", resourceCulture); }
        }

        internal static string strBlueToothState {
            get { return ResourceManager.GetString("strBlueToothState", resourceCulture); }
        }

        internal static string strBlueToothTest {
            get { return ResourceManager.GetString("strBlueToothTest", resourceCulture); }
        }

        internal static string strBlueToothTestDetail {
            get { return ResourceManager.GetString("strBlueToothTestDetail", resourceCulture); }
        }

        internal static string strBlueToothType {
            get { return ResourceManager.GetString("strBlueToothType", resourceCulture); }
        }

        internal static string strBtnImportStationInfo {
            get { return ResourceManager.GetString("strBtnImportStationInfo", resourceCulture); }
        }

        internal static string strBtnResetStationInfo {
            get { return ResourceManager.GetString("strBtnResetStationInfo", resourceCulture); }
        }

        internal static string strBtnSaveStationInfo {
            get { return ResourceManager.GetString("strBtnSaveStationInfo", resourceCulture); }
        }

        internal static string strCORSName {
            get { return ResourceManager.GetString("strCORSName", resourceCulture); }
        }

        internal static string strCORSTest {
            get { return ResourceManager.GetString("strCORSTest", resourceCulture); }
        }

        internal static string strCarrierPhase {
            get { return ResourceManager.GetString("strCarrierPhase", resourceCulture); }
        }

        internal static string strCheckingDuration {
            get { return ResourceManager.GetString("strCheckingDuration", resourceCulture); }
        }

        internal static string strColumnName {
            get { return ResourceManager.GetString("strColumnName", resourceCulture); }
        }

        internal static string strColumnResult {
            get { return ResourceManager.GetString("strColumnResult", resourceCulture); }
        }

        internal static string strDiffFormatCMR {
            get { return ResourceManager.GetString("strDiffFormatCMR", resourceCulture); }
        }

        internal static string strDiffFormatRTCM2 {
            get { return ResourceManager.GetString("strDiffFormatRTCM2", resourceCulture); }
        }

        internal static string strDiffFormatRTCM3 {
            get { return ResourceManager.GetString("strDiffFormatRTCM3", resourceCulture); }
        }

        internal static string strDiffFormatRTCM3_2 {
            get { return ResourceManager.GetString("strDiffFormatRTCM3_2", resourceCulture); }
        }

        internal static string strDisabledSatStrInvalid {
            get { return ResourceManager.GetString("strDisabledSatStrInvalid", resourceCulture); }
        }

        internal static string strDistance {
            get { return ResourceManager.GetString("strDistance", resourceCulture); }
        }

        internal static string strEachSNR {
            get { return ResourceManager.GetString("strEachSNR", resourceCulture); }
        }

        internal static string strEndCheckingTime {
            get { return ResourceManager.GetString("strEndCheckingTime", resourceCulture); }
        }

        internal static string strErrorInFileHeader {
            get { return ResourceManager.GetString("strErrorInFileHeader", resourceCulture); }
        }

        internal static string strExpiredDate {
            get { return ResourceManager.GetString("strExpiredDate", resourceCulture); }
        }

        internal static string strFailed {
            get { return ResourceManager.GetString("strFailed", resourceCulture); }
        }

        internal static string strFailedReason {
            get { return ResourceManager.GetString("strFailedReason", resourceCulture); }
        }

        internal static string strFileExistedMsg {
            get { return ResourceManager.GetString("strFileExistedMsg", resourceCulture); }
        }

        internal static string strFileHCN {
            get { return ResourceManager.GetString("strFileHCN", resourceCulture); }
        }

        internal static string strFileHemisphere {
            get { return ResourceManager.GetString("strFileHemisphere", resourceCulture); }
        }

        internal static string strFileName {
            get { return ResourceManager.GetString("strFileName", resourceCulture); }
        }

        internal static string strFileNovatelNOV {
            get { return ResourceManager.GetString("strFileNovatelNOV", resourceCulture); }
        }

        internal static string strFilePath {
            get { return ResourceManager.GetString("strFilePath", resourceCulture); }
        }

        internal static string strFileRINEX {
            get { return ResourceManager.GetString("strFileRINEX", resourceCulture); }
        }

        internal static string strFileTrimbleBD9 {
            get { return ResourceManager.GetString("strFileTrimbleBD9", resourceCulture); }
        }

        internal static string strFileTypeNotCorrect {
            get { return ResourceManager.GetString("strFileTypeNotCorrect", resourceCulture); }
        }

        internal static string strFilesCombining {
            get { return ResourceManager.GetString("strFilesCombining", resourceCulture); }
        }

        internal static string strFilesImporting {
            get { return ResourceManager.GetString("strFilesImporting", resourceCulture); }
        }

        internal static string strFirmDate {
            get { return ResourceManager.GetString("strFirmDate", resourceCulture); }
        }

        internal static string strFirmWareVersion {
            get { return ResourceManager.GetString("strFirmWareVersion", resourceCulture); }
        }

        internal static string strFixPosition {
            get { return ResourceManager.GetString("strFixPosition", resourceCulture); }
        }

        internal static string strFixSolv {
            get { return ResourceManager.GetString("strFixSolv", resourceCulture); }
        }

        internal static string strFloatSolv {
            get { return ResourceManager.GetString("strFloatSolv", resourceCulture); }
        }

        internal static string strFrequency {
            get { return ResourceManager.GetString("strFrequency", resourceCulture); }
        }

        internal static string strGPRSIMEI {
            get { return ResourceManager.GetString("strGPRSIMEI", resourceCulture); }
        }

        internal static string strGPRSModuleType {
            get { return ResourceManager.GetString("strGPRSModuleType", resourceCulture); }
        }

        internal static string strGenerateQcreportError {
            get { return ResourceManager.GetString("strGenerateQcreportError", resourceCulture); }
        }

        internal static string strJudgeTitle {
            get { return ResourceManager.GetString("strJudgeTitle", resourceCulture); }
        }

        internal static string strLoginState {
            get { return ResourceManager.GetString("strLoginState", resourceCulture); }
        }

        internal static string strLoginTime {
            get { return ResourceManager.GetString("strLoginTime", resourceCulture); }
        }

        internal static string strLoginTimeout {
            get { return ResourceManager.GetString("strLoginTimeout", resourceCulture); }
        }

        internal static string strMP1Rms {
            get { return ResourceManager.GetString("strMP1Rms", resourceCulture); }
        }

        internal static string strMP1RmsThreshold {
            get { return ResourceManager.GetString("strMP1RmsThreshold", resourceCulture); }
        }

        internal static string strMP2Rms {
            get { return ResourceManager.GetString("strMP2Rms", resourceCulture); }
        }

        internal static string strMP2RmsThreshold {
            get { return ResourceManager.GetString("strMP2RmsThreshold", resourceCulture); }
        }

        internal static string strMP5Rms {
            get { return ResourceManager.GetString("strMP5Rms", resourceCulture); }
        }

        internal static string strMP5RmsThreshold {
            get { return ResourceManager.GetString("strMP5RmsThreshold", resourceCulture); }
        }

        internal static string strMPTitle {
            get { return ResourceManager.GetString("strMPTitle", resourceCulture); }
        }

        internal static string strMarkerNameNotSame {
            get { return ResourceManager.GetString("strMarkerNameNotSame", resourceCulture); }
        }

        internal static string strMeter {
            get { return ResourceManager.GetString("strMeter", resourceCulture); }
        }

        internal static string strNetOrRadio {
            get { return ResourceManager.GetString("strNetOrRadio", resourceCulture); }
        }

        internal static string strNetTest {
            get { return ResourceManager.GetString("strNetTest", resourceCulture); }
        }

        internal static string strNotFixSolv {
            get { return ResourceManager.GetString("strNotFixSolv", resourceCulture); }
        }

        internal static string strNotice {
            get { return ResourceManager.GetString("strNotice", resourceCulture); }
        }

        internal static string strNumObsFilesNotEnough {
            get { return ResourceManager.GetString("strNumObsFilesNotEnough", resourceCulture); }
        }

        internal static string strOEMN0 {
            get { return ResourceManager.GetString("strOEMN0", resourceCulture); }
        }

        internal static string strOEMType {
            get { return ResourceManager.GetString("strOEMType", resourceCulture); }
        }

        internal static string strObsFileName {
            get { return ResourceManager.GetString("strObsFileName", resourceCulture); }
        }

        internal static string strObsFilePath {
            get { return ResourceManager.GetString("strObsFilePath", resourceCulture); }
        }

        internal static string strObsPhaseTitle {
            get { return ResourceManager.GetString("strObsPhaseTitle", resourceCulture); }
        }

        internal static string strObsQcResultTitle {
            get { return ResourceManager.GetString("strObsQcResultTitle", resourceCulture); }
        }

        internal static string strPleaseCloseAntennaManager {
            get { return ResourceManager.GetString("strPleaseCloseAntennaManager", resourceCulture); }
        }

        internal static string strProdDate {
            get { return ResourceManager.GetString("strProdDate", resourceCulture); }
        }

        internal static string strQcColDataUseRatio {
            get { return ResourceManager.GetString("strQcColDataUseRatio", resourceCulture); }
        }

        internal static string strQcColDur {
            get { return ResourceManager.GetString("strQcColDur", resourceCulture); }
        }

        internal static string strQcColDurDays {
            get { return ResourceManager.GetString("strQcColDurDays", resourceCulture); }
        }

        internal static string strQcColEndTime {
            get { return ResourceManager.GetString("strQcColEndTime", resourceCulture); }
        }

        internal static string strQcColId {
            get { return ResourceManager.GetString("strQcColId", resourceCulture); }
        }

        internal static string strQcColMeanRMSMp1 {
            get { return ResourceManager.GetString("strQcColMeanRMSMp1", resourceCulture); }
        }

        internal static string strQcColMeanRMSMp2 {
            get { return ResourceManager.GetString("strQcColMeanRMSMp2", resourceCulture); }
        }

        internal static string strQcColMeanRMSMp5 {
            get { return ResourceManager.GetString("strQcColMeanRMSMp5", resourceCulture); }
        }

        internal static string strQcColObsFile {
            get { return ResourceManager.GetString("strQcColObsFile", resourceCulture); }
        }

        internal static string strQcColReportDoc {
            get { return ResourceManager.GetString("strQcColReportDoc", resourceCulture); }
        }

        internal static string strQcColReportHtml {
            get { return ResourceManager.GetString("strQcColReportHtml", resourceCulture); }
        }

        internal static string strQcColSN {
            get { return ResourceManager.GetString("strQcColSN", resourceCulture); }
        }

        internal static string strQcColSNR1_0 {
            get { return ResourceManager.GetString("strQcColSNR1_0", resourceCulture); }
        }

        internal static string strQcColSNR1_1 {
            get { return ResourceManager.GetString("strQcColSNR1_1", resourceCulture); }
        }

        internal static string strQcColSNR2_0 {
            get { return ResourceManager.GetString("strQcColSNR2_0", resourceCulture); }
        }

        internal static string strQcColSNR2_1 {
            get { return ResourceManager.GetString("strQcColSNR2_1", resourceCulture); }
        }

        internal static string strQcColSNR5_0 {
            get { return ResourceManager.GetString("strQcColSNR5_0", resourceCulture); }
        }

        internal static string strQcColSNR5_1 {
            get { return ResourceManager.GetString("strQcColSNR5_1", resourceCulture); }
        }

        internal static string strQcColSlipRatio {
            get { return ResourceManager.GetString("strQcColSlipRatio", resourceCulture); }
        }

        internal static string strQcColStartTime {
            get { return ResourceManager.GetString("strQcColStartTime", resourceCulture); }
        }

        internal static string strQcColStation {
            get { return ResourceManager.GetString("strQcColStation", resourceCulture); }
        }

        internal static string strQualityChecing {
            get { return ResourceManager.GetString("strQualityChecing", resourceCulture); }
        }

        internal static string strRAM {
            get { return ResourceManager.GetString("strRAM", resourceCulture); }
        }

        internal static string strRINEX2_11 {
            get { return ResourceManager.GetString("strRINEX2_11", resourceCulture); }
        }

        internal static string strRINEX3_02 {
            get { return ResourceManager.GetString("strRINEX3_02", resourceCulture); }
        }

        internal static string strRINEXConverting {
            get { return ResourceManager.GetString("strRINEXConverting", resourceCulture); }
        }

        internal static string strRTDSolv {
            get { return ResourceManager.GetString("strRTDSolv", resourceCulture); }
        }

        internal static string strRadioChannel1 {
            get { return ResourceManager.GetString("strRadioChannel1", resourceCulture); }
        }

        internal static string strRadioChannel2 {
            get { return ResourceManager.GetString("strRadioChannel2", resourceCulture); }
        }

        internal static string strRadioChannel3 {
            get { return ResourceManager.GetString("strRadioChannel3", resourceCulture); }
        }

        internal static string strRadioChannel4 {
            get { return ResourceManager.GetString("strRadioChannel4", resourceCulture); }
        }

        internal static string strRadioChannel5 {
            get { return ResourceManager.GetString("strRadioChannel5", resourceCulture); }
        }

        internal static string strRadioChannel6 {
            get { return ResourceManager.GetString("strRadioChannel6", resourceCulture); }
        }

        internal static string strRadioChannel7 {
            get { return ResourceManager.GetString("strRadioChannel7", resourceCulture); }
        }

        internal static string strRadioChannel8 {
            get { return ResourceManager.GetString("strRadioChannel8", resourceCulture); }
        }

        internal static string strRadioChannel9 {
            get { return ResourceManager.GetString("strRadioChannel9", resourceCulture); }
        }

        internal static string strRadioTest {
            get { return ResourceManager.GetString("strRadioTest", resourceCulture); }
        }

        internal static string strRadioType {
            get { return ResourceManager.GetString("strRadioType", resourceCulture); }
        }

        internal static string strReallyToDeleted {
            get { return ResourceManager.GetString("strReallyToDeleted", resourceCulture); }
        }

        internal static string strReceiveDiffData {
            get { return ResourceManager.GetString("strReceiveDiffData", resourceCulture); }
        }

        internal static string strReceiverInfo {
            get { return ResourceManager.GetString("strReceiverInfo", resourceCulture); }
        }

        internal static string strReceiverPN {
            get { return ResourceManager.GetString("strReceiverPN", resourceCulture); }
        }

        internal static string strReceiverReadInfo {
            get { return ResourceManager.GetString("strReceiverReadInfo", resourceCulture); }
        }

        internal static string strReceiverSN {
            get { return ResourceManager.GetString("strReceiverSN", resourceCulture); }
        }

        internal static string strReceiverSetting {
            get { return ResourceManager.GetString("strReceiverSetting", resourceCulture); }
        }

        internal static string strReceiverType {
            get { return ResourceManager.GetString("strReceiverType", resourceCulture); }
        }

        internal static string strReportshowName {
            get { return ResourceManager.GetString("strReportshowName", resourceCulture); }
        }

        internal static string strResultJudge {
            get { return ResourceManager.GetString("strResultJudge", resourceCulture); }
        }

        internal static string strSNRInfoTitle {
            get { return ResourceManager.GetString("strSNRInfoTitle", resourceCulture); }
        }

        internal static string strSNRThreshold {
            get { return ResourceManager.GetString("strSNRThreshold", resourceCulture); }
        }

        internal static string strSNRTitle {
            get { return ResourceManager.GetString("strSNRTitle", resourceCulture); }
        }

        internal static string strSPPSolv {
            get { return ResourceManager.GetString("strSPPSolv", resourceCulture); }
        }

        internal static string strSQLValidationWarning {
            get { return ResourceManager.GetString("strSQLValidationWarning", resourceCulture); }
        }

        internal static string strSameWayMsg {
            get { return ResourceManager.GetString("strSameWayMsg", resourceCulture); }
        }

        internal static string strSateNotFoundBlueTooth {
            get { return ResourceManager.GetString("strSateNotFoundBlueTooth", resourceCulture); }
        }

        internal static string strSaveStaticData {
            get { return ResourceManager.GetString("strSaveStaticData", resourceCulture); }
        }

        internal static string strSaveStaticDataFileName {
            get { return ResourceManager.GetString("strSaveStaticDataFileName", resourceCulture); }
        }

        internal static string strSearchGNSSTime {
            get { return ResourceManager.GetString("strSearchGNSSTime", resourceCulture); }
        }

        internal static string strSerialPortClosed {
            get { return ResourceManager.GetString("strSerialPortClosed", resourceCulture); }
        }

        internal static string strSerialPortOpened {
            get { return ResourceManager.GetString("strSerialPortOpened", resourceCulture); }
        }

        internal static string strSessionOrderError {
            get { return ResourceManager.GetString("strSessionOrderError", resourceCulture); }
        }

        internal static string strSetFreq {
            get { return ResourceManager.GetString("strSetFreq", resourceCulture); }
        }

        internal static string strSettingsBasic {
            get { return ResourceManager.GetString("strSettingsBasic", resourceCulture); }
        }

        internal static string strSettingsQualityCheck {
            get { return ResourceManager.GetString("strSettingsQualityCheck", resourceCulture); }
        }

        internal static string strSettingsRINEXOption {
            get { return ResourceManager.GetString("strSettingsRINEXOption", resourceCulture); }
        }

        internal static string strSignalHigh {
            get { return ResourceManager.GetString("strSignalHigh", resourceCulture); }
        }

        internal static string strSignalLow {
            get { return ResourceManager.GetString("strSignalLow", resourceCulture); }
        }

        internal static string strSignalMiddle {
            get { return ResourceManager.GetString("strSignalMiddle", resourceCulture); }
        }

        internal static string strSignalNone {
            get { return ResourceManager.GetString("strSignalNone", resourceCulture); }
        }

        internal static string strSignalStrengthTitle {
            get { return ResourceManager.GetString("strSignalStrengthTitle", resourceCulture); }
        }

        internal static string strSolveState {
            get { return ResourceManager.GetString("strSolveState", resourceCulture); }
        }

        internal static string strStateFailed {
            get { return ResourceManager.GetString("strStateFailed", resourceCulture); }
        }

        internal static string strStateNotPassed {
            get { return ResourceManager.GetString("strStateNotPassed", resourceCulture); }
        }

        internal static string strStatePassed {
            get { return ResourceManager.GetString("strStatePassed", resourceCulture); }
        }

        internal static string strStateSucceeded {
            get { return ResourceManager.GetString("strStateSucceeded", resourceCulture); }
        }

        internal static string strStateUnknown {
            get { return ResourceManager.GetString("strStateUnknown", resourceCulture); }
        }

        internal static string strSucceeded {
            get { return ResourceManager.GetString("strSucceeded", resourceCulture); }
        }

        internal static string strSvNum {
            get { return ResourceManager.GetString("strSvNum", resourceCulture); }
        }

        internal static string strSwitchToNet {
            get { return ResourceManager.GetString("strSwitchToNet", resourceCulture); }
        }

        internal static string strThreshold {
            get { return ResourceManager.GetString("strThreshold", resourceCulture); }
        }

        internal static string strToContinue {
            get { return ResourceManager.GetString("strToContinue", resourceCulture); }
        }

        internal static string strTotalMP {
            get { return ResourceManager.GetString("strTotalMP", resourceCulture); }
        }

        internal static string strTotalSNR {
            get { return ResourceManager.GetString("strTotalSNR", resourceCulture); }
        }

        internal static string strTotalTest {
            get { return ResourceManager.GetString("strTotalTest", resourceCulture); }
        }

        internal static string strTotalTestReportTitle {
            get { return ResourceManager.GetString("strTotalTestReportTitle", resourceCulture); }
        }

        internal static string strUnSet {
            get { return ResourceManager.GetString("strUnSet", resourceCulture); }
        }

        internal static string strUnsolved {
            get { return ResourceManager.GetString("strUnsolved", resourceCulture); }
        }

        internal static string strXYZ {
            get { return ResourceManager.GetString("strXYZ", resourceCulture); }
        }

        internal static string svStr {
            get { return ResourceManager.GetString("svStr", resourceCulture); }
        }

        internal static string trackBySvStr {
            get { return ResourceManager.GetString("trackBySvStr", resourceCulture); }
        }

        internal static string unEligible {
            get { return ResourceManager.GetString("unEligible", resourceCulture); }
        }

        internal static string unSolved {
            get { return ResourceManager.GetString("unSolved", resourceCulture); }
        }

        internal static string useRatioStr {
            get { return ResourceManager.GetString("useRatioStr", resourceCulture); }
        }
    }
}
