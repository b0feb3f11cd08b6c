/*
 * Works through the console arguments, then runs a DataProcessor on each recognised input file and
 * prints that processor's messages. "-o" takes the next argument as the output path, and "-q"
 * switches every file in the run to work mode 1. Inputs are recognised either by a fixed set of
 * raw-format extensions or by a RINEX-style extension pattern. When no output path is given, a
 * Rinex folder under the program directory is used. ErrMsgs and InfoMsgs return the processor's
 * own lists, so errors added through this class are printed together with the processor's errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace BriveLio
{
    class CommandLine//命令行模式
    {
        const string opt_output = @"-o";//输出文件
        const string opt_qcheck = @"-q";//指示质量检核，否则默认进行数据转换
      
        /// <summary>
        /// This value is passed to ProcessDataFile for every file. It starts at 0 and becomes 1
        /// once "-q" appears, whatever the position of "-q" among the arguments.
        /// </summary>
        private int workmode = 0; // default data converting
        private DataProcessor dataproc = new DataProcessor();

        public CommandLine()
        { 
        }

        #region C# Properties
        public DataProcessor DataProc
        {
            get { return dataproc; }
            set { dataproc = value; }
        }
        /// <summary>
        /// The processor's list is returned itself, so Add calls made through this property go into
        /// the same list that ParseCmdline prints.
        /// </summary>
        public List<string> ErrMsgs
        {
            get { return dataproc.ErrMsgs; }
        }
        public List<string> InfoMsgs
        {
            get { return dataproc.InfoMsgs; }
        }
        #endregion
         
        public void ConsoleWriteLine(string msg)
        {
            Console.WriteLine(msg);
        }
        public void ConsoleWriteLines(List<string> msgs)
        {
            for (int i = 0; i < msgs.Count; i++)
            {
                ConsoleWriteLine(msgs[i]);
            }
        }
        
        public void ParseCmdline(string[]cmdlines)//解析命令
        {
            bool isOk = false;
            string[] strings = cmdlines;
            string outpath = "";

            // 比如匹配：.\d\dO
            Regex regExp= new Regex("^.\\d{2}O");
            List<string> infilenames = new List<string>();
            for (int i = 0; i < strings.Length; i++)
            {
                #region 输出
                if (strings[i] == opt_output)
                {
                    // When "-o" is the last argument, it is skipped and the output path stays
                    // empty, which means the default is used.
                    if (i + 1 < strings.Length)
                    {
                        outpath = strings[++i];
                    }
                }
                #endregion
                else
                {
                    #region 工作模式
                    if (strings[i] == opt_qcheck)
                    {
                        workmode = 1;// QC mode
                        continue;
                    }
                    #endregion
                    #region 一般数据
                    // The test is a case-sensitive substring match on the whole argument.
                    // "a.raw.bak" is therefore accepted, while a mixed-case ".Raw" falls through
                    // to the RINEX check.
                    if (strings[i].Contains(".HCN") ||
                        strings[i].Contains(".hcn") ||
                        strings[i].Contains(".BD9") ||
                        strings[i].Contains(".bd9") ||
                        strings[i].Contains(".NOV") ||
                        strings[i].Contains(".nov") ||
                        strings[i].Contains(".RAW") ||
                        strings[i].Contains(".raw") ||
                        strings[i].Contains(".HRC") || 
                        strings[i].Contains(".hrc") ||
                        strings[i].Contains(".RTCM3") ||
                        strings[i].Contains(".rtcm3"))
                    {
                        infilenames.Add(strings[i]);
                        System.Console.WriteLine(strings[i]);
                    }
                    #endregion
                    #region Rinex
                    else if (regExp.IsMatch(Path.GetExtension(strings[i]).ToUpper()))
                    {
                        infilenames.Add(strings[i]);
                    }
                    #endregion
                    #region 格式错误
                    else if (i == strings.Length - 1)
                    {
                        ErrMsgs.Add(CommandLineError.ERROR_FILEFORMAT);
                    }
                    #endregion
                }// else 非命令行选项
            }// for

            // With no inputs, the message is printed and the processing loop below does not run.
            if(infilenames.Count == 0)
            {
                ConsoleWriteLine(CommandLineError.ERROR_FILENONE);
            }
            
            for (int j = 0; j < infilenames.Count; j++)
            {
                try
                {
                    //没指定输出路径，设置为程序路径
                    if (outpath.Length == 0)
                    {
                        // The default is set only while outpath is empty, so it is chosen on the
                        // first file and reused for the rest.
                        outpath = Application.StartupPath + @"\Rinex";
                    }
                    //去掉输出路径后面的“\”
                    if (outpath.Length > 0)
                    {
                        // Trailing backslashes are trimmed, so "C:\out\\" becomes "C:\out". The
                        // break stops the loop once the path is empty, for a path made only of
                        // backslashes, before it would index position -1.
                        while (outpath[outpath.Length - 1] == '\\')
                        {
                            outpath = outpath.Remove(outpath.Length - 1);
                            if (outpath.Length <= 0)
                                break;
                        }
                    }
                    
                    isOk = dataproc.ProcessDataFile(workmode, infilenames[j], outpath);
                    if (isOk)
                    {
                        ConsoleWriteLines(dataproc.InfoMsgs);
                    }
                    else
                    {
                        ConsoleWriteLines(dataproc.ErrMsgs);
                    }
                }
                catch (Exception ex)
                {
                    // The exception text is added to the processor's error list, the whole list is
                    // printed, and processing continues with the next file.
                    ErrMsgs.Add(ex.Message);
                    ConsoleWriteLines(dataproc.ErrMsgs);
                }
            }
        }
    }
}
