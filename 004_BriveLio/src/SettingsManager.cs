/*
 * Holds the application-wide settings objects as static members and moves them between their forms
 * and XML files. QC settings exist as a property object and a CLR object, and QcPropertyToCLR and
 * QcCLRToProperty convert between them. The QC file methods read and write only the property
 * object, so after DeSerializeQcSettings the CLR object reflects the file only once
 * QcPropertyToCLR has been called. RINEX options are written to disk as a RinexOption but kept in
 * RnxOptionProperty. Saving therefore converts the property to the option first, and loading
 * converts back afterwards. Each file method returns false at once for a null or empty file name.
 */
using BriveLio;

namespace BriveLio
{
    class SettingsManager
    {
        static IxbeVex.QCSettingParamCLR qcsetclr = new IxbeVex.QCSettingParamCLR();
        public static IxbeVex.QCSettingParamCLR QcSetClr
        {
            get { return SettingsManager.qcsetclr; }
            set { SettingsManager.qcsetclr = value; }
        }

        public static QualityCheckSettingProperty QcSettingProperty = new QualityCheckSettingProperty();

        public static RINEXOptionProptery RnxOptionProperty = new RINEXOptionProptery();

        public static RinexOption rnxoption = new RinexOption();

        public static void QcPropertyToCLR()
        {
            BriveLio.ConvertProperty.QCSettingsFromProperty(QcSettingProperty, ref qcsetclr);
        }

        public static void QcCLRToProperty()
        {
            BriveLio.ConvertProperty.QCSettingsToProperty(qcsetclr, ref QcSettingProperty);
        }

        public static bool SerializeQcSettings(string filename)
        {
            if (filename == null || filename.Length == 0)
            {
                return false;
            }

            return GenericSerialize<QualityCheckSettingProperty>.SerializeDataByXML(filename, QcSettingProperty);
        }

        public static bool DeSerializeQcSettings(string filename)
        {
            if (filename == null || filename.Length == 0)
            {
                return false;
            }

            return GenericSerialize<QualityCheckSettingProperty>.DeSerializeDataByXML(filename, ref QcSettingProperty);
        }

        public static bool SerializeRinexOptions(string filename)
        {
            if (filename == null || filename.Length == 0)
            {
                return false;
            }
            BriveLio.ConvertProperty.RnxOptionFromProperty(RnxOptionProperty, ref rnxoption);
            bool success=GenericSerialize<RinexOption>.SerializeDataByXML(filename,rnxoption);
            return success;
        }

        public static bool DeSerializeRinexOptions(string filename)
        {
            if (filename == null || filename.Length == 0)
            {
                return false;
            }
            // The conversion back into RnxOptionProperty runs whether or not the read succeeded.
            bool success=GenericSerialize<BriveLio.RinexOption>.DeSerializeDataByXML(filename, ref rnxoption);
            BriveLio.ConvertProperty.RnxOptionToProperty(rnxoption, ref RnxOptionProperty);
            return success;
        }
    }
}
