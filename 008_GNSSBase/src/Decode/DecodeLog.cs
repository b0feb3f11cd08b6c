/*
 * Static decode logger: init opens an appending text file once and sets the minimum level, and the
 * write methods drop messages below that level and do nothing before init.
 */
using System.IO;
using System.Collections.Generic;

namespace GNSSBase.Decode
{
	public class DecodeLog
	{
		public static LOG_LEVEL level;
		public static StreamWriter file;
		public static void init(string localAppDataPath, LOG_LEVEL lv)
		{
			if(file == null)
			{
				// The file name is appended straight to the path, so the path needs its own
				// trailing separator; later init calls only change the level.
				file = new StreamWriter(localAppDataPath + "decodelog.txt", true, System.Text.Encoding.Default);
				level = lv;
			}
			else
			{
				level = lv;
			}
		}
		/// <summary>
		/// Levels other than ERROR, WARNING and INFO get no prefix.
		/// </summary>
		static void writeLogLevel(LOG_LEVEL level)
		{
			if (level == LOG_LEVEL.ERROR) {
				file.Write("E: ");
			}
			if (level == LOG_LEVEL.WARNING) {
				file.Write("W: ");
			}
			if (level == LOG_LEVEL.INFO) {
				file.Write("I: ");
			}
		}
		public static void flush() {
			if (file == null) {
				return;
			}
			file.Flush();
		}
		public static void write(LOG_LEVEL log_level, string content)
		{
			if (file == null) {
				return;
			}
			// A message passes when its enum value is not below the configured one.
			if (log_level >= level) {
				// Unlike writeLine, this adds no prefix or newline.
				file.Write(content);
			}
		}
		public static void writeLine(LOG_LEVEL log_level, string content)
		{
			if (file == null) {
				return;
			}
			if (log_level >= level) {
				writeLogLevel(log_level);
				file.WriteLine(content);
			}
		}
        public static void writeArray(LOG_LEVEL log_level, string content, List<int> list)
        {
            if (file == null)
            {
                return;
            }
            if (log_level >= level)
            {
                writeLogLevel(log_level);
                file.WriteLine(content);
                // For example, the list [1, 2] is written as "1 2 " followed by a newline.
                foreach (int i in list) {
                    file.Write(i);
                    file.Write(" ");
                }
                file.WriteLine();
            }
        }
    }
}
