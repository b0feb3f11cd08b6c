using System;

namespace BriveLio
{
    /// <summary>
    /// Steps of one file's job, reported as the value of the single progress bar whose maximum
    /// is Stage.Three. RUNNING is also passed as the bar selector (2: the single bar).
    /// </summary>
    public enum Steps
    {
        OBSFILE_DECOMPRESS = 1,
        RUNNING = 2,
        MAKE_ANALYSIS_REPORT = 2,
        SERIALIZE_DATA = 3,
        METADATA_SERIALIZATION = 3,
        PERFORM = 3,
    }

    /// <summary>
    /// Number of stages of one file's job: the maximum of the single progress bar.
    /// </summary>
    public enum Stage
    {
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3,
    }

    /// <summary>
    /// What the command line does with each file: convert to RINEX or check its quality.
    /// </summary>
    public enum FileWorkMode
    {
        CONVERT = 0,
        QCHECK = 1,
    }

    /// <summary>
    /// Satellite-system bits of the sky-plot points (the same bits as the checker's SYS_*).
    /// </summary>
    public class ObsConstant
    {
        public enum SatSys
        {
            GPS_SAT = 1,
            GLO_SAT = 4,
            GAL_SAT = 8,
            BD2_SAT = 32,
        }
    }

    /// <summary>
    /// Satellite-system bits the sky plot filters on (mask 45 = all four systems).
    /// </summary>
    public class GNSSNavigator
    {
        public enum GNSSSystem
        {
            GPS_SYS = 1,
            GLO_SYS = 4,
            GALILEO_SYS = 8,
            BD_SYS = 32,
        }
    }

    /// <summary>
    /// Time source of the import (the receiver clock check compares the file with it).
    /// </summary>
    public class AdvancedSettingForm
    {
        /// <summary>
        /// The computer's current time (the same as ObsfileInfo.SystemTimeNow's default).
        /// </summary>
        public static DateTime GetTime()
        {
            return DateTime.Now;
        }
    }
}
