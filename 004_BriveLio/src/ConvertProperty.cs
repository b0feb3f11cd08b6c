/*
 * Copies values back and forth between pairs of objects: observation-file header info and the
 * editable ObsFileProperty, quality-check parameters and their property object, RINEX options and
 * their property object, and StationInfo and ObsFileProperty. It also maps survey-method and
 * apply-to enum values to and from localized resource strings. Every method is static and keeps no
 * state. Each "To…"/"From…" pair copies the same fields in opposite directions, so editing a
 * property object and copying it back gives a round trip. Only the header converters catch
 * exceptions: they show a message box and never rethrow.
 */
using System;
using System.Windows.Forms;
using IxbeVex;

namespace BriveLio
{
    /// <summary>
    /// 将ObsfileInfo对象的属性嵌入到ObsFileProperty对象中
    /// </summary>
    class ConvertProperty
    {
        /// <summary>
        /// 将OBS文件头信息生成ObsFileProperty对象
        /// </summary>
        public static void ObsInfoToProperty(ObsfileInfo obsfileInfo, ref ObsFileProperty obsfileProperty)
        {
            // Any exception below is caught, so the caller cannot tell whether the copy finished.
            // Fields assigned before the failing line keep their new values and the later ones
            // keep their old values.
            try
            {
                // If FileName is null, GetExtension returns null and ToUpper throws. That is
                // caught below before any other field has been copied.
                string sExt = System.IO.Path.GetExtension(obsfileInfo.FileName);
                // Matching ignores case, so ".hcn" and ".HCN" both give HCNFILE. An extension not
                // in this list leaves Filetype as it was rather than resetting it.
                if (sExt.ToUpper() == ".HCN")
                    obsfileProperty.Filetype = FileType.HCNFILE;
                else if (sExt.ToUpper() == ".BD9")
                    obsfileProperty.Filetype = FileType.BD9FILE;
                else if (sExt.ToUpper() == ".NOV")
                    obsfileProperty.Filetype = FileType.NOVFILE;
                else if (sExt.ToUpper() == ".RAW")
                    obsfileProperty.Filetype = FileType.HEMIFILE;
                else if (sExt.ToUpper() == ".HRC")
                    obsfileProperty.Filetype = FileType.HRCFILE;
                else if (sExt.ToUpper() == ".RTCM3")
                    obsfileProperty.Filetype = FileType.RTCM3FILE;
                // Apart from the satellite counts at the end, every value is copied unchanged from
                // the header.
                obsfileProperty.FullPath = obsfileInfo.FileFullPath;
                obsfileProperty.FileName = obsfileInfo.FileName;
                obsfileProperty.MarkerName = obsfileInfo.Header.markerName;
                obsfileProperty.MarkerNumber = obsfileInfo.Header.markerNumber;
                obsfileProperty.SNAntenna = obsfileInfo.Header.antennaNumber;
                obsfileProperty.TypeAntenna = obsfileInfo.Header.antennaType;
                obsfileProperty.ManufacturerAntenna = obsfileInfo.Header.antManufacturer;
                obsfileProperty.SNReceiver = obsfileInfo.Header.receiverNumber;
                obsfileProperty.TypeReceiver = obsfileInfo.Header.receiverType;
                obsfileProperty.VersionReceiver = obsfileInfo.Header.receiverVersion;
                obsfileProperty.ManufacturerReceiver = obsfileInfo.Header.receiverManufacturer;
                obsfileProperty.HeightAntenna = obsfileInfo.Header.deltaH;
                obsfileProperty.HeightAntennaCorrected = obsfileInfo.Header.deltaH_;
                // The cast does not check the range, so an integer with no matching
                // AntSurveyMethod member is stored as an unnamed enum value. GetMeasureToStr then
                // shows it as unknown.
                obsfileProperty.SurveyMethod = (AntSurveyMethod)obsfileInfo.Header.measuredto;
                // The seconds field is Second plus Millisecond/1000 as a double, written with two
                // integer and six decimal digits. For example, hour 9, minute 3, second 7 and
                // millisecond 250 give "09:03:07.250000". Only millisecond precision exists, so
                // the last three digits are always zero. PropertyToObsInfo reads this text back
                // with DateTime.Parse.
                obsfileProperty.StObsTime = String.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:00.000000}", obsfileInfo.Header.timeOfFirstObs.Year,
                  obsfileInfo.Header.timeOfFirstObs.Month, obsfileInfo.Header.timeOfFirstObs.Day, obsfileInfo.Header.timeOfFirstObs.Hour,
                  obsfileInfo.Header.timeOfFirstObs.Minute, obsfileInfo.Header.timeOfFirstObs.Second + obsfileInfo.Header.timeOfFirstObs.Millisecond * 0.001);
                obsfileProperty.EdObsTime = String.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:00.000000}", obsfileInfo.Header.timeOfLastObs.Year,
                  obsfileInfo.Header.timeOfLastObs.Month, obsfileInfo.Header.timeOfLastObs.Day, obsfileInfo.Header.timeOfLastObs.Hour,
                  obsfileInfo.Header.timeOfLastObs.Minute, obsfileInfo.Header.timeOfLastObs.Second + obsfileInfo.Header.timeOfLastObs.Millisecond * 0.001);
                obsfileProperty.X = obsfileInfo.Header.approxPosX;
                obsfileProperty.Y = obsfileInfo.Header.approxPosY;
                obsfileProperty.Z = obsfileInfo.Header.approxPosZ;
                obsfileProperty.Interval = obsfileInfo.Header.dataInterval;
                obsfileProperty.NumEpochs = obsfileInfo.Header.epochs;
                // These counts are list lengths. A null list throws here, the exception is caught,
                // and the three counts stay as they were.
                obsfileProperty.NumSatGPS = obsfileInfo.Header.prn_gps_list.Count;
                obsfileProperty.NumSatGLO = obsfileInfo.Header.prn_glo_list.Count;
                obsfileProperty.NumSatBDS = obsfileInfo.Header.prn_bds_list.Count;
            }
            catch (Exception ex)
            {
                // Errors reach the user only through this message box, and the method still
                // returns normally.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 将ObsFileProperty对象生成OBS文件头信息
        /// </summary>
        public static void PropertyToObsInfo(ObsFileProperty obsfileProperty, ref ObsfileInfo obsfileInfo)
        {
            // The object is created before the try block, so a caller passing null always gets a
            // non-null ObsfileInfo back, even if copying fails.
            if (obsfileInfo == null)
                obsfileInfo = new ObsfileInfo();
            // Filetype and the three satellite counts are not copied back. They stay whatever the
            // target already held.
            try
            {
                obsfileInfo.FileFullPath = obsfileProperty.FullPath;
                obsfileInfo.FileName = obsfileProperty.FileName;
                obsfileInfo.Header.markerName = obsfileProperty.MarkerName;
                obsfileInfo.Header.markerNumber = obsfileProperty.MarkerNumber;
                obsfileInfo.Header.antennaNumber = obsfileProperty.SNAntenna;
                obsfileInfo.Header.antennaType = obsfileProperty.TypeAntenna;
                // This call gets the header's antenna type by reference right after it is set.
                // Whatever the call does, the next line then sets antManufacturer from the
                // property value.
                obsfileInfo.SearchAntennaManufacturer(ref obsfileInfo.Header.antennaType);
                obsfileInfo.Header.antManufacturer = obsfileProperty.ManufacturerAntenna;
                obsfileInfo.Header.receiverNumber = obsfileProperty.SNReceiver;
                obsfileInfo.Header.receiverType = obsfileProperty.TypeReceiver;
                obsfileInfo.Header.receiverVersion = obsfileProperty.VersionReceiver;
                obsfileInfo.Header.receiverManufacturer = obsfileProperty.ManufacturerReceiver;
                obsfileInfo.Header.deltaH = obsfileProperty.HeightAntenna;
                obsfileInfo.Header.deltaH_ = obsfileProperty.HeightAntennaCorrected;
                // The enum is stored as its underlying integer, which reverses the cast in
                // ObsInfoToProperty.
                obsfileInfo.Header.measuredto = (int)obsfileProperty.SurveyMethod;
                // If either time string cannot be parsed, the exception is caught. The position,
                // interval and epoch count after it are then not copied.
                obsfileInfo.Header.timeOfFirstObs = DateTime.Parse(obsfileProperty.StObsTime);
                obsfileInfo.Header.timeOfLastObs = DateTime.Parse(obsfileProperty.EdObsTime);
                obsfileInfo.Header.approxPosX = obsfileProperty.X;
                obsfileInfo.Header.approxPosY = obsfileProperty.Y;
                obsfileInfo.Header.approxPosZ = obsfileProperty.Z;
                obsfileInfo.Header.dataInterval = obsfileProperty.Interval;
                obsfileInfo.Header.epochs = obsfileProperty.NumEpochs;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// satSys is a bit mask: bit value 1 is GPS, 4 is GLONASS and 32 is BeiDou, and any other
        /// bits are ignored here. For example, 37 (32+4+1) turns on all three, while 5 turns on GPS
        /// and GLONASS and leaves BeiDou off. Neither argument is checked for null and no exception
        /// is caught.
        /// </summary>
        public static void QCSettingsToProperty(QCSettingParamCLR qcsettingclr, ref QualityCheckSettingProperty qcsettingproperty)
        {
            // Each flag is set explicitly to true or false, so a stale value in the target is
            // always overwritten.
            if ((qcsettingclr.satSys & 1) > 0)
                qcsettingproperty.SysGPS = true;
            else
                qcsettingproperty.SysGPS = false;
            if ((qcsettingclr.satSys & 4) > 0)
                qcsettingproperty.SysGLO = true;
            else
                qcsettingproperty.SysGLO = false;
            if ((qcsettingclr.satSys & 32) > 0)
                qcsettingproperty.SysBDS = true;
            else
                qcsettingproperty.SysBDS = false;
            // The thresholds and per-band SNR limits are copied one to one. The band suffixes
            // differ between systems: GPS uses L1/L2/L5, while GLONASS and BeiDou use L1/L2/L3.
            qcsettingproperty.SlipThreshold = qcsettingclr.slipThreshold;
            qcsettingproperty.ElevMask = qcsettingclr.elevMask;
            qcsettingproperty.MaxMp1Rms = qcsettingclr.maxMp1Rms;
            qcsettingproperty.MaxMp2Rms = qcsettingclr.maxMp2Rms;
            qcsettingproperty.MaxMp5Rms = qcsettingclr.maxMp5Rms;
            qcsettingproperty.DataUsage = qcsettingclr.dataUseThreshold;
            qcsettingproperty.Interval = qcsettingclr.interval;
            qcsettingproperty.MinGPSL1SNR = qcsettingclr.snrGPSL1Min;
            qcsettingproperty.MinGPSL2SNR = qcsettingclr.snrGPSL2Min;
            qcsettingproperty.MinGPSL5SNR = qcsettingclr.snrGPSL5Min;
            qcsettingproperty.MinGLOL1SNR = qcsettingclr.snrGLOL1Min;
            qcsettingproperty.MinGLOL2SNR = qcsettingclr.snrGLOL2Min;
            qcsettingproperty.MinGLOL3SNR = qcsettingclr.snrGLOL3Min;
            qcsettingproperty.MinBDSL1SNR = qcsettingclr.snrBDSL1Min;
            qcsettingproperty.MinBDSL2SNR = qcsettingclr.snrBDSL2Min;
            qcsettingproperty.MinBDSL3SNR = qcsettingclr.snrBDSL3Min;   
            qcsettingproperty.MinGPSL1SNRSat = qcsettingclr.numSatGPSSNR1;
            qcsettingproperty.MinGPSL2SNRSat = qcsettingclr.numSatGPSSNR2;
            qcsettingproperty.MinGPSL5SNRSat = qcsettingclr.numSatGPSSNR5;
            qcsettingproperty.MinGLOL1SNRSat = qcsettingclr.numSatGLOSNR1;
            qcsettingproperty.MinGLOL2SNRSat = qcsettingclr.numSatGLOSNR2;
            qcsettingproperty.MinGLOL3SNRSat = qcsettingclr.numSatGLOSNR3;
            qcsettingproperty.MinBDSL1SNRSat = qcsettingclr.numSatBDSSNR1;
            qcsettingproperty.MinBDSL2SNRSat = qcsettingclr.numSatBDSSNR2;
            qcsettingproperty.MinBDSL3SNRSat = qcsettingclr.numSatBDSSNR3;
            qcsettingproperty.DisabledSats = qcsettingclr.disableSats;
        }
         /// <summary>
         /// This reverses QCSettingsToProperty and uses the same bit values.
         /// </summary>
         public static void QCSettingsFromProperty(QualityCheckSettingProperty qcsettingproperty, ref QCSettingParamCLR qcsettingclr)
        {
            // The mask is cleared first, so only the three known systems survive a round trip. For
            // example, 39 (which includes bit 2) comes back as 37.
            qcsettingclr.satSys = 0;
            if(qcsettingproperty.SysGPS)
                qcsettingclr.satSys |= 1;
            if (qcsettingproperty.SysGLO)
                qcsettingclr.satSys |= 4;
            if (qcsettingproperty.SysBDS)
                qcsettingclr.satSys |= 32;
            qcsettingclr.slipThreshold = qcsettingproperty.SlipThreshold;
            qcsettingclr.elevMask = qcsettingproperty.ElevMask;
            qcsettingclr.maxMp1Rms = qcsettingproperty.MaxMp1Rms;
            qcsettingclr.maxMp2Rms = qcsettingproperty.MaxMp2Rms;
            qcsettingclr.maxMp5Rms = qcsettingproperty.MaxMp5Rms;
            qcsettingclr.dataUseThreshold = qcsettingproperty.DataUsage;
            qcsettingclr.interval = qcsettingproperty.Interval;
            qcsettingclr.snrGPSL1Min = qcsettingproperty.MinGPSL1SNR;
            qcsettingclr.snrGPSL2Min = qcsettingproperty.MinGPSL2SNR;
            qcsettingclr.snrGPSL5Min = qcsettingproperty.MinGPSL5SNR;
            qcsettingclr.snrGLOL1Min = qcsettingproperty.MinGLOL1SNR;
            qcsettingclr.snrGLOL2Min = qcsettingproperty.MinGLOL2SNR;
            qcsettingclr.snrGLOL3Min = qcsettingproperty.MinGLOL3SNR;
            qcsettingclr.snrBDSL1Min = qcsettingproperty.MinBDSL1SNR;
            qcsettingclr.snrBDSL2Min = qcsettingproperty.MinBDSL2SNR;
            qcsettingclr.snrBDSL3Min = qcsettingproperty.MinBDSL3SNR;
            qcsettingclr.numSatGPSSNR1 = qcsettingproperty.MinGPSL1SNRSat;
            qcsettingclr.numSatGPSSNR2 = qcsettingproperty.MinGPSL2SNRSat;
            qcsettingclr.numSatGPSSNR5 = qcsettingproperty.MinGPSL5SNRSat;
            qcsettingclr.numSatGLOSNR1 = qcsettingproperty.MinGLOL1SNRSat;
            qcsettingclr.numSatGLOSNR2 = qcsettingproperty.MinGLOL2SNRSat;
            qcsettingclr.numSatGLOSNR3 = qcsettingproperty.MinGLOL3SNRSat;
            qcsettingclr.numSatBDSSNR1 = qcsettingproperty.MinBDSL1SNRSat;
            qcsettingclr.numSatBDSSNR2 = qcsettingproperty.MinBDSL2SNRSat;
            qcsettingclr.numSatBDSSNR3 = qcsettingproperty.MinBDSL3SNRSat;
            qcsettingclr.disableSats = qcsettingproperty.DisabledSats;
        }

         /// <summary>
         /// Copies RINEX output options field by field. The assignments do not convert or check any
         /// value.
         /// </summary>
         public static void RnxOptionToProperty(RinexOption RnxOption, ref RINEXOptionProptery RnxOptionProperty)
         {
             // A null target is not created, unlike in the header converters; the method just
             // returns and copies nothing. The source is not checked for null.
             if (RnxOptionProperty == null)
                 return;
             RnxOptionProperty.RnxVersion = RnxOption.rnxver;
             RnxOptionProperty.Sample = RnxOption.sample;
             RnxOptionProperty.SplitInterval = RnxOption.splitInterval;
             RnxOptionProperty.ToSplit = RnxOption.toSplit;
             RnxOptionProperty.SysGPS = RnxOption.sysGPS;
             RnxOptionProperty.SysGLO = RnxOption.sysGLO;
             RnxOptionProperty.SysBDS = RnxOption.sysBDS;
             RnxOptionProperty.SysGAL = RnxOption.sysGAL;
             RnxOptionProperty.Freq_L1_Used = RnxOption.freq_L1;
             RnxOptionProperty.Freq_L2_Used = RnxOption.freq_L2;
             RnxOptionProperty.Freq_L5_Used = RnxOption.freq_L5;
             RnxOptionProperty.Obs_C = RnxOption.obs_C;
             RnxOptionProperty.Obs_L = RnxOption.obs_L;
             RnxOptionProperty.Obs_D = RnxOption.obs_D;
             RnxOptionProperty.Obs_S = RnxOption.obs_S;
         }
         /// <summary>
         /// This mirrors RnxOptionToProperty in the other direction, with the same field pairs.
         /// </summary>
         public static void RnxOptionFromProperty(RINEXOptionProptery RnxOptionProperty, ref RinexOption RnxOption)
         {
             // A null target makes the method return silently, and the caller's reference stays
             // null.
             if (RnxOption == null)
                 return;
             RnxOption.rnxver = RnxOptionProperty.RnxVersion;
             RnxOption.sample = RnxOptionProperty.Sample;
             RnxOption.splitInterval = RnxOptionProperty.SplitInterval;
             RnxOption.toSplit = RnxOptionProperty.ToSplit;
             RnxOption.sysGPS = RnxOptionProperty.SysGPS;
             RnxOption.sysGLO = RnxOptionProperty.SysGLO;
             RnxOption.sysBDS = RnxOptionProperty.SysBDS;
             RnxOption.sysGAL = RnxOptionProperty.SysGAL;
             RnxOption.freq_L1 = RnxOptionProperty.Freq_L1_Used;
             RnxOption.freq_L2 = RnxOptionProperty.Freq_L2_Used;
             RnxOption.freq_L5 = RnxOptionProperty.Freq_L5_Used;
             RnxOption.obs_C = RnxOptionProperty.Obs_C;
             RnxOption.obs_L = RnxOptionProperty.Obs_L;
             RnxOption.obs_D = RnxOptionProperty.Obs_D;
             RnxOption.obs_S = RnxOptionProperty.Obs_S;
         }

         /// <summary>
         /// Maps a survey method to its localized display text.
         /// </summary>
         public static string GetMeasureToStr(AntSurveyMethod measureTo)
         {
             // The unknown text is the default, so UNKNOWN and any value without a name both show
             // it.
             string strAntSurvey = Properties.Resources.strStateUnknown;
             if (measureTo == AntSurveyMethod.VERTICAL)
                 strAntSurvey = Properties.Resources.strAntBottom;
             else if (measureTo == AntSurveyMethod.PHASECENTER)
                 strAntSurvey = Properties.Resources.strAntPhaseCenter;
             else if (measureTo == AntSurveyMethod.SLANT)
                 strAntSurvey = Properties.Resources.strAntSlant;
             return strAntSurvey;
         }

         /// <summary>
         /// This is the inverse of GetMeasureToStr, and it works only for strings produced from the
         /// same resource set.
         /// </summary>
         public static AntSurveyMethod GetMeasureTo(string measureToStr)
         {
             AntSurveyMethod antSurvey = AntSurveyMethod.UNKNOWN;
             // The == operator compares strings exactly and is case-sensitive. Any text that
             // matches none of the three resources, including null, gives UNKNOWN.
             if (measureToStr == Properties.Resources.strAntBottom)
                 antSurvey = AntSurveyMethod.VERTICAL;
             else if (measureToStr == Properties.Resources.strAntPhaseCenter)
                 antSurvey = AntSurveyMethod.PHASECENTER;
             else if (measureToStr == Properties.Resources.strAntSlant)
                 antSurvey = AntSurveyMethod.SLANT;
             return antSurvey;
         }

         /// <summary>
         /// Maps an apply-to choice to its localized display text.
         /// </summary>
         public static string GetApplyToStr(ApplySettingsTo applyTo)
         {
             // All-files is the fallback, so ALLFILES and any value other than the two checked
             // below both show the all-files text.
             string strAntSurvey = Properties.Resources.strApplyToAllFiles;
             if (applyTo == ApplySettingsTo.CURRENTFILE)
                 strAntSurvey = Properties.Resources.strApplyToCurrentFile;
             else if (applyTo == ApplySettingsTo.SELECTEDFILES)
                 strAntSurvey = Properties.Resources.strApplyToSelectedFiles;
             return strAntSurvey;
         }

         /// <summary>
         /// This is the inverse of GetApplyToStr.
         /// </summary>
         public static ApplySettingsTo GetApplyTo(string applyToStr)
         {
             // An unrecognised or null string falls back to ALLFILES, which is the widest scope.
             ApplySettingsTo antSurvey = ApplySettingsTo.ALLFILES;
             if (applyToStr == Properties.Resources.strApplyToCurrentFile)
                 antSurvey = ApplySettingsTo.CURRENTFILE;
             else if (applyToStr == Properties.Resources.strApplyToSelectedFiles)
                 antSurvey = ApplySettingsTo.SELECTEDFILES;
             return antSurvey;
         }

         /// <summary>
         /// Copies only the station and equipment fields, along with the approximate position. File
         /// path, name, type, observation times, interval, epoch count and satellite counts in the
         /// target are left untouched.
         /// </summary>
         public static void StationInfoToProperty(StationInfo stationinfo, ref ObsFileProperty obsfileProperty)
         {
             // A null source returns before the target is created, so a null target stays null.
             if (stationinfo == null)
                 return;
             // A null target is replaced by a new ObsFileProperty, and the caller sees it through
             // ref.
             if (obsfileProperty == null)
                 obsfileProperty = new ObsFileProperty();
             obsfileProperty.MarkerName = stationinfo.StationId;
             obsfileProperty.MarkerNumber = stationinfo.StationNumber;
             obsfileProperty.TypeAntenna = stationinfo.AntennaType;
             obsfileProperty.ManufacturerAntenna = stationinfo.AntennaManufacturer;
             obsfileProperty.SNAntenna = stationinfo.AntennaSerialNumber;
             obsfileProperty.TypeReceiver = stationinfo.ReceiverType;
             obsfileProperty.ManufacturerReceiver = stationinfo.ReceiverManufacturer;
             obsfileProperty.VersionReceiver = stationinfo.ReceiverVersion;
             obsfileProperty.SNReceiver = stationinfo.ReceiverSerialNumber;
             obsfileProperty.SurveyMethod = stationinfo.AntennaSurvey;
             obsfileProperty.HeightAntenna = stationinfo.AntennaHeight;
             obsfileProperty.HeightAntennaCorrected = stationinfo.AntennaHeightCorrected;
             obsfileProperty.X = stationinfo.ApproxX;
             obsfileProperty.Y = stationinfo.ApproxY;
             obsfileProperty.Z = stationinfo.ApproxZ;
         }

         /// <summary>
         /// This is the reverse of StationInfoToProperty and copies the same fields.
         /// </summary>
         public static void PropertyToStationInfo(ObsFileProperty obsfileProperty, ref StationInfo stationinfo)
         {
             // With a null source the method returns early, so a null stationinfo is not created.
             if (obsfileProperty == null)
                 return;
             if (stationinfo == null)
                 stationinfo = new StationInfo();
             stationinfo.StationId = obsfileProperty.MarkerName;
             stationinfo.StationNumber = obsfileProperty.MarkerNumber;
             stationinfo.AntennaType = obsfileProperty.TypeAntenna;
             stationinfo.AntennaManufacturer = obsfileProperty.ManufacturerAntenna;
             stationinfo.AntennaSerialNumber = obsfileProperty.SNAntenna;
             stationinfo.ReceiverType = obsfileProperty.TypeReceiver;
             stationinfo.ReceiverManufacturer = obsfileProperty.ManufacturerReceiver;
             stationinfo.ReceiverVersion = obsfileProperty.VersionReceiver;
             stationinfo.ReceiverSerialNumber = obsfileProperty.SNReceiver;
             stationinfo.AntennaSurvey = obsfileProperty.SurveyMethod;
             stationinfo.AntennaHeight = obsfileProperty.HeightAntenna;
             stationinfo.AntennaHeightCorrected = obsfileProperty.HeightAntennaCorrected;
             stationinfo.ApproxX = obsfileProperty.X;
             stationinfo.ApproxY = obsfileProperty.Y;
             stationinfo.ApproxZ = obsfileProperty.Z;
         }
    }
}
