/*
 * Loads code-to-name lookup tables for receiver and radio types from a comma-separated list beside
 * the executable, parses a colon-separated automated-test report into a SqlFirmwareResult, and
 * saves or reloads that result as a binary file. InitiHashtable fills the two shared static
 * tables, and ReadFile consults them while decoding, so the tables must be loaded first or the raw
 * codes are stored instead. ReadFile walks the report line by line and uses local counters to
 * track which radio or CORS sub-test the detail lines that follow belong to. Serialize writes the
 * result with BinaryFormatter, and DeSerialize reads it back through a nested binder that rejects
 * any type outside an allow-list.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;

namespace BriveLio
{
    /// <summary>
    /// Stateless apart from the two static tables, so every member is static and callers share one
    /// copy of the lookup data.
    /// </summary>
    class AutoCheckDecode
    {
        /// <summary>
        /// Maps a receiver type code, as written in the report, to its display name; filled by
        /// InitiHashtable from the "&gt;ReceiverType" section.
        /// </summary>
        public static Hashtable hashtableReceiverType = new Hashtable();
        /// <summary>
        /// Maps a radio type code to its display name; filled by InitiHashtable from the
        /// "&gt;RadioType" section.
        /// </summary>
        public static Hashtable hashtableRadioType = new Hashtable();
        /// <summary>
        /// Tags are compared against trimmed text, so leading and trailing spaces in the files do
        /// not matter, but case and inner spacing must match exactly. Tags with a leading "&gt;"
        /// mark a test step; the others are detail lines.
        /// </summary>
        private const string tag_Radiotype = ">RadioType";
        private const string tag_Receivertype = ">ReceiverType";
        private const string tag_RecReadInfo = ">Read Receiver Info";
        private const string tag_Rec_Type = "Receiver Type";
        private const string tag_Rec_SN = "SN";
        private const string tag_Rec_PN = "PN";
        private const string tag_Rec_FirmVer = "FirmWare Version";
        private const string tag_Rec_ProdDate = "Product Date";
        private const string tag_Rec_FirmDate = "FirmWare Date";
        private const string tag_Rec_ExpdDate = "Expired Date";
        private const string tag_Rec_BeginTime = "Testing Start Date";
        private const string tag_Rec_EndTime = "Testing End Date";
        private const string tag_Rec_RadioType = "Radio Type";
        private const string tag_Rec_OEMType = "OEM Type";
        private const string tag_Rec_GPRSModuleType = "GPRS Module Type";
        private const string tag_Rec_BTType = "BlueTooth Type";
        private const string tag_Rec_RAM = "INAND Capity";
        private const string tag_BTInitInfo = ">BT Init";
        private const string tag_BTConnectInfo = ">BT Connection Test";
        private const string tag_BT_ConnectSuccRate = "Connection Success Rate";
        private const string tag_BT_Name = "BTName";
        private const string tag_SearchGNSSTime = ">Search GNSS Time";
        private const string tag_AccSensor = ">Acc Sensor";
        private const string tag_NetOrRadio = ">Net Or Radio";
        private const string tag_RadioTestInfo = ">Radio Test";
        private const string tag_Radio_SetFreq = "Set Freq";
        private const string tag_PosState = "Fix Position";
        private const string tag_AcceptDiff = "Rec Diff Data";
        private const string tag_Distance = "Distance";
        private const string tag_SWitchToNet = ">Switch to Net";
        private const string tag_CORSTestInfo = ">CORS Test";
        private const string tag_Login = "Login";
        private const string tag_SaveStatic = ">Save Static Data";
        private const string tag_ReceiverTest = ">Receiver Test Result";
        private const string tag_Fixed = "FIXED";
        private const string tag_Float = "FLOAT";
        private const string tag_Spp = "SPP";
        private const string tag_Rtd = "RTD";
        private const string tag_None = "NONE";
        /// <summary>
        /// Rebuilds both lookup tables from the RecvInfoList file. The file is a sequence of
        /// sections: a one-field header line chooses the target table, and each following line of
        /// two or more comma-separated fields adds the first field as key and the second as value.
        /// Fields beyond the second are ignored.
        /// </summary>
        public static void InitiHashtable()
        {
            System.String rootPath = System.Windows.Forms.Application.StartupPath;
            String line = "";
            String[] fields = null;
            char[] split = ",".ToCharArray();
            int iType = -1;
            // The file has no extension and is read with the system's default ANSI encoding, so
            // non-ASCII names must be saved in that code page. A missing file throws here, before
            // the try block, and nothing is cleared.
            StreamReader sr = new StreamReader(rootPath + "\\RecvInfoList", Encoding.Default);
            try
            {
            // Clearing first makes a repeated call replace the tables instead of adding to them.
            // Without it, a second load would throw on the first duplicate key.
            hashtableReceiverType.Clear();
            hashtableRadioType.Clear();
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine();
                // Blank lines are skipped. A line of only spaces is not blank here; it becomes one
                // empty field, matches no header, and leaves the current section unchanged.
                if(line.Length!=0)
                {
                    fields = line.Split(split);
                    for (int i1 = 0; i1 < fields.Length; i1++)
                        fields[i1] = fields[i1].Trim(); 
                    // A single-field line is treated as a section header. One that matches neither
                    // tag is ignored and does not reset iType, so the pairs after it still go to
                    // the previous section.
                    if (fields.Length < 2)
                    {
                        if (fields[0] == tag_Radiotype)
                        {
                            iType = 0;
                        }
                        else if (fields[0] == tag_Receivertype)
                        {
                            iType = 1;
                        }
                    }
                    else
                    {
                        // iType starts at -1, so pairs that appear before any header are dropped.
                        // For example, "A1,Name" before ">RadioType" is lost, but after it the
                        // entry A1 maps to Name.
                        if (iType == 0)
                        {
                            // Hashtable.Add throws on a duplicate code, which ends the load with
                            // an exception.
                            hashtableRadioType.Add(fields[0],fields[1]);
                        }
                        if (iType == 1)
                        {
                            hashtableReceiverType.Add(fields[0], fields[1]);
                        }
                    }
                }
            }
            }
            finally
            {
                // Closing in finally releases the file even when a duplicate key throws mid-load;
                // the exception still reaches the caller.
                sr.Close();
            }
        }

        //读入自动化测试txt文件中的测试结果
        public static bool ReadFile(string filename, ref SqlFirmwareResult firmwareresult)
        {
            // Returns false only for a null result object or for an exception raised while reading
            // lines. Only btNum, filePath and fileName are reset here, so any field whose tag is
            // missing from the report keeps the value it had before the call.
            if (firmwareresult == null)
                return false;
            // Opened outside the try block, so a missing or locked file throws to the caller
            // instead of showing a message box and returning false.
            StreamReader sr = new StreamReader(filename);
            String line = "";
            String[] fields = null;
            char[] split = ":".ToCharArray();
            // btNum is both the count of Bluetooth entries read and the index where the next one
            // is written, so it must start at zero for each file.
            firmwareresult.btNum = 0;
            // iType is the index of the current radio sub-test, advanced by each "Set Freq" line;
            // -1 means none has been seen yet.
            int iType = -1;
            // iType1 is the index of the current CORS sub-test, advanced by each "Login" line, and
            // also starts at -1.
            int iType1 = -1;
            // ibType records which kind of sub-test was started last (0 radio, 1 CORS). It tells
            // the shared detail tags "Fix Position", "Rec Diff Data" and "Distance" which array to
            // write into.
            int ibType = 0;

            firmwareresult.filePath = filename;
            firmwareresult.fileName = Path.GetFileName(filename);

            try
            {
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    if (line.Length != 0)
                    {
                        // Splitting on every colon means values that contain colons arrive as
                        // extra fields, which the Bluetooth and Login branches rely on. Lines with
                        // no colon give a single field and are ignored.
                        fields = line.Split(split);
                        if (fields.Length >= 2)
                        {
                            for (int i1 = 0; i1 < fields.Length; i1++)
                                fields[i1] = fields[i1].Trim();
                            // Status steps store true only for the exact text "OK". Any other
                            // value, such as "ERROR" or "FAIL", stores false.
                            if (fields[0] == tag_RecReadInfo)
                            {
                                firmwareresult.isReadRecInfoOK = false;
                                if (fields[1] == "OK")
                                    firmwareresult.isReadRecInfoOK = true;
                            }
                            else if (fields[0] == tag_Rec_Type)
                            {
                                firmwareresult.recType = fields[1];
                                // The translated name replaces the raw code when the table has an
                                // entry. Otherwise the code itself is kept, as it is when
                                // InitiHashtable has not been called.
                                if (hashtableReceiverType.Contains(fields[1]))
                                {
                                    firmwareresult.recType = (string)hashtableReceiverType[fields[1]];
                                }
                            }
                            else if (fields[0] == tag_Rec_SN)
                            {
                                firmwareresult.recSN = fields[1];
                            }
                            else if (fields[0] == tag_Rec_PN)
                            {
                                firmwareresult.recPN = fields[1];
                            }
                            else if (fields[0] == tag_Rec_FirmVer)
                            {
                                firmwareresult.firmVersion = fields[1];
                            }
                            else if (fields[0] == tag_Rec_ProdDate)
                            {
                                // Dates arrive as compact digits. With "yyyyMMdd", inserting "/"
                                // at index 4 gives "yyyy/MMdd", and inserting another at index 7
                                // gives "yyyy/MM/dd" for DateTime.Parse. Shorter values leave the
                                // field unchanged, while a badly formed value throws and ends the
                                // read.
                                if (fields[1].Length >= 8)
                                {
                                    // The second insert index is 7, not 6, because the first
                                    // insert has already shifted the text by one character.
                                    fields[1] = fields[1].Insert(4, "/");
                                    fields[1] = fields[1].Insert(7, "/");
                                    firmwareresult.prodDate = DateTime.Parse(fields[1]);
                                }
                            }
                            else if (fields[0] == tag_Rec_FirmDate)
                            {
                                if (fields[1].Length >= 8)
                                {
                                    fields[1] = fields[1].Insert(4, "/");
                                    fields[1] = fields[1].Insert(7, "/");
                                    firmwareresult.firmDate = DateTime.Parse(fields[1]);
                                }
                            }
                            else if (fields[0] == tag_Rec_ExpdDate)
                            {
                                if (fields[1].Length >= 8)
                                {
                                    fields[1] = fields[1].Insert(4, "/");
                                    fields[1] = fields[1].Insert(7, "/");
                                    firmwareresult.expirDate = DateTime.Parse(fields[1]);
                                }
                            }
                            else if (fields[0] == tag_Rec_BeginTime)
                            {
                                // Timestamps need at least 14 digits, "yyyyMMddHHmmss". The five
                                // inserts at 4, 7, 10, 13 and 16, each counted after the earlier
                                // ones, turn it into "yyyy/MM/dd HH:mm:ss".
                                if (fields[1].Length >= 14)
                                {
                                    fields[1] = fields[1].Insert(4, "/");
                                    fields[1] = fields[1].Insert(7, "/");
                                    fields[1] = fields[1].Insert(10, " ");
                                    fields[1] = fields[1].Insert(13, ":");
                                    fields[1] = fields[1].Insert(16, ":");
                                    firmwareresult.beginCheckTime = DateTime.Parse(fields[1]);
                                }
                            }
                            else if (fields[0] == tag_Rec_EndTime)
                            {
                                if (fields[1].Length >= 14)
                                {
                                    fields[1] = fields[1].Insert(4, "/");
                                    fields[1] = fields[1].Insert(7, "/");
                                    fields[1] = fields[1].Insert(10, " ");
                                    fields[1] = fields[1].Insert(13, ":");
                                    fields[1] = fields[1].Insert(16, ":");
                                    firmwareresult.endCheckTime = DateTime.Parse(fields[1]);
                                }
                            }
                            else if (fields[0] == tag_Rec_RadioType)
                            {
                                firmwareresult.radioType = fields[1];
                                if (hashtableRadioType.Contains(fields[1]))
                                {
                                    firmwareresult.radioType = (string)hashtableRadioType[fields[1]];
                                }
                            }
                            else if (fields[0] == tag_Rec_OEMType)
                            {
                                firmwareresult.oemType = fields[1];
                                // An optional third field carries the OEM number; it is set only
                                // when present, so a two-field line leaves any earlier value in
                                // place.
                                if (fields.Length > 2)
                                    firmwareresult.oemN0 = fields[2];
                            }
                            else if (fields[0] == tag_Rec_GPRSModuleType)
                            {
                                firmwareresult.gprsModuType = fields[1];
                                if (fields.Length > 2)
                                    firmwareresult.gprsIMEI = fields[2];
                            }
                            else if (fields[0] == tag_Rec_BTType)
                            {
                                firmwareresult.btType = fields[1];
                            }
                            else if (fields[0] == tag_Rec_RAM)
                            {
                                firmwareresult.ram = Convert.ToDouble(fields[1].Replace("G",""));
                            }
                            else if (fields[0] == tag_BTInitInfo)
                            {
                                firmwareresult.btInit = false;
                                if (fields[1] == "OK")
                                    firmwareresult.btInit = true;
                            }
                            else if (fields[0] == tag_BTConnectInfo)
                            {
                                firmwareresult.btConnTest = false;
                                if (fields[1] == "OK")
                                    firmwareresult.btConnTest = true;
                            }
                            else if (fields[0] == tag_BT_ConnectSuccRate)
                            {
                                firmwareresult.btConnSucc = Convert.ToDouble(fields[1]);
                            }
                            else if (fields[0] == tag_BT_Name)
                            {
                                // Expected forms are "BTName: name: status" or "BTName: name:
                                // signal: status". Lines with fewer than three fields are skipped
                                // and do not consume a btTest slot.
                                if (fields.Length >= 3)
                                {
                                    firmwareresult.btTest[firmwareresult.btNum].btName = fields[1];
                                    // The status text maps to SUCCESS, ERROR or NOTFOUND; any
                                    // other text stays UNKNOWN.
                                    if (fields.Length == 3)
                                    {
                                        firmwareresult.btTest[firmwareresult.btNum].state = BTState.UNKNOWN;
                                        if (fields[2] == "OK")
                                            firmwareresult.btTest[firmwareresult.btNum].state = BTState.SUCCESS;
                                        else if (fields[2] == "ERROR")
                                            firmwareresult.btTest[firmwareresult.btNum].state = BTState.ERROR;
                                        else if (fields[2] == "NOTFOUND")
                                            firmwareresult.btTest[firmwareresult.btNum].state = BTState.NOTFOUND;
                                    }
                                    else if (fields.Length == 4)
                                    {
                                        // In the four-field form the signal value is parsed and
                                        // graded by BTStrength.getSignalStrength before the status
                                        // is read from the last field.
                                        firmwareresult.btTest[firmwareresult.btNum].signal = Convert.ToDouble(fields[2]);
                                        firmwareresult.btTest[firmwareresult.btNum].strength = BTStrength.getSignalStrength(firmwareresult.btTest[firmwareresult.btNum].signal);
                                        firmwareresult.btTest[firmwareresult.btNum].state = BTState.UNKNOWN;
                                        if (fields[3] == "OK")
                                            firmwareresult.btTest[firmwareresult.btNum].state = BTState.SUCCESS;
                                        else if (fields[3] == "ERROR")
                                            firmwareresult.btTest[firmwareresult.btNum].state = BTState.ERROR;
                                        else if (fields[3] == "NOTFOUND")
                                            firmwareresult.btTest[firmwareresult.btNum].state = BTState.NOTFOUND;
                                    }
                                    // btNum advances for every accepted BTName line, including
                                    // five-field lines that set only the name, so the count
                                    // matches the number of slots written.
                                    firmwareresult.btNum++;
                                }
                            }
                            else if (fields[0] == tag_SearchGNSSTime)
                            {
                                firmwareresult.searchGNSSTime = Convert.ToDouble(fields[1]);
                            }
                            else if (fields[0] == tag_AccSensor)
                            {
                                firmwareresult.accSensor = false;
                                if (fields[1] == "OK")
                                    firmwareresult.accSensor = true;
                            }
                            else if (fields[0] == tag_NetOrRadio)
                            {
                                firmwareresult.netRadio = false;
                                if (fields[1] == "OK")
                                    firmwareresult.netRadio = true;
                            }
                            else if (fields[0] == tag_RadioTestInfo)
                            {
                                firmwareresult.radioResult = false;
                                if (fields[1] == "OK")
                                    firmwareresult.radioResult = true;
                            }
                            else if (fields[0] == tag_Radio_SetFreq)
                            {
                                // A new frequency line switches the shared detail tags back to
                                // radio mode, even if a CORS test came before it.
                                ibType = 0;
                                if (fields.Length >= 3)
                                {
                                    // iType is advanced before use, so the first "Set Freq" writes
                                    // radioTest[0]. This guard lets it reach index 2 at most,
                                    // which allows three frequencies; a fourth is ignored.
                                    if (iType >= -1 && iType < 2)
                                    {
                                        // The pre-increment means the detail tags that follow
                                        // refer to this new entry. For example, after two "Set
                                        // Freq" lines, iType is 1 and "Fix Position" writes
                                        // radioTest[1].
                                        firmwareresult.radioTest[++iType].freq = Convert.ToDouble(fields[1]);
                                        firmwareresult.radioTest[iType].isOK = false;
                                        if (fields[2] == "OK")
                                            firmwareresult.radioTest[iType].isOK = true;
                                    }
                                }
                            }
                            else if (fields[0] == tag_PosState)
                            {
                                // Detail lines that arrive before any "Set Freq" or "Login" fail
                                // the index check (iType or iType1 still -1) and are dropped.
                                if (ibType == 0)    //radio test
                                {
                                    if (iType >= 0 && iType < 3)        //无线测试
                                    {
                                        firmwareresult.radioTest[iType].posState = PosSate.UNKNOWN;
                                        if (fields[1] == tag_Fixed)
                                            firmwareresult.radioTest[iType].posState = PosSate.FIXED;
                                        else if (fields[1] == tag_Float)
                                            firmwareresult.radioTest[iType].posState = PosSate.FLOAT;
                                        else if (fields[1] == tag_Rtd)
                                            firmwareresult.radioTest[iType].posState = PosSate.RTD;
                                        else if (fields[1] == tag_Spp)
                                            firmwareresult.radioTest[iType].posState = PosSate.SPP;
                                    }
                                }
                                else if (ibType == 1)       //cors test
                                {
                                    if (iType1 >= 0 && iType1 < 3)       //cors测试
                                    {
                                        firmwareresult.corsTest[iType1].posState = PosSate.UNKNOWN;
                                        if (fields[1] == tag_Fixed)
                                            firmwareresult.corsTest[iType1].posState = PosSate.FIXED;
                                        else if (fields[1] == tag_Float)
                                            firmwareresult.corsTest[iType1].posState = PosSate.FLOAT;
                                        else if (fields[1] == tag_Rtd)
                                            firmwareresult.corsTest[iType1].posState = PosSate.RTD;
                                        else if (fields[1] == tag_Spp)
                                            firmwareresult.corsTest[iType1].posState = PosSate.SPP;
                                    }
                                }
                            }
                            else if (fields[0] == tag_AcceptDiff)
                            {
                                if (ibType == 0)    //radio test
                                {
                                    if (iType >= 0 && iType < 3)        //无线测试
                                        firmwareresult.radioTest[iType].acceptDiffData = Convert.ToInt32(fields[1]);
                                }
                                else if (ibType == 1)       //cors test
                                {
                                    if (iType1 >= 0 && iType1 < 3)       //cors测试
                                            firmwareresult.corsTest[iType1].acceptDiffData = Convert.ToInt32(fields[1]);
                                }
                            }
                            else if (fields[0] == tag_Distance)
                            {
                                if (ibType == 0)    //radio test
                                {
                                    if(iType >= 0 && iType < 3)      //无线测试
                                        firmwareresult.radioTest[iType].baseline =Convert.ToDouble(fields[1]);
                                }
                                else if (ibType == 1)       //cors test
                                {
                                    if(iType1 >= 0 && iType1 < 3)
                                        firmwareresult.corsTest[iType1].baseline = Convert.ToDouble(fields[1]);
                                }
                            }
                            else if (fields[0] == tag_SWitchToNet)
                            {
                                firmwareresult.switchToNet = false;
                                if (fields[1] == "OK")
                                {
                                    firmwareresult.switchToNet = true;
                                }
                            }
                            else if (fields[0] == tag_CORSTestInfo)
                            {
                                firmwareresult.corsResult = false;
                                if (fields[1] == "OK")
                                {
                                    firmwareresult.corsResult = true;
                                }
                            }
                            else if (fields[0] == tag_Login)
                            {
                                // A Login line switches the shared detail tags to CORS mode and
                                // starts a new corsTest entry.
                                ibType = 1;
                                if (fields.Length >= 4)
                                {
                                    // Expected form is "Login: ip: port: value", which the colon
                                    // split gives as four fields. The entry name joins ip and port
                                    // back with ":" to restore the text the split removed.
                                    if(iType1 >= -1 && iType1 < 3)
                                    {
                                        firmwareresult.corsTest[++iType1].ip = fields[1];
                                        firmwareresult.corsTest[iType1].port = fields[2];
                                        firmwareresult.corsTest[iType1].name = fields[1] + ":" + fields[2];
                                        firmwareresult.corsTest[iType1].login = Convert.ToDouble(fields[3]);
                                    }
                                }
                            }
                            else if(fields[0] == tag_SaveStatic)
                            {
                                // The step's value is kept as the saved file name unless it is
                                // exactly "ERROR", in which case the name is cleared and the flag
                                // is false.
                                firmwareresult.hcnfile = fields[1];
                                firmwareresult.saveStaticData = true;
                                if (fields[1] == "ERROR")
                                {
                                    firmwareresult.saveStaticData = false;
                                    firmwareresult.hcnfile = "";
                                }
                            }
                            else if(fields[0] == tag_ReceiverTest)
                            {
                                firmwareresult.isTotalOK = false;
                                if (fields[1] == "OK")
                                    firmwareresult.isTotalOK = true;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure while reading lines, such as a bad number or date, is shown to the
                // user and reported as false. Fields already filled before the failing line keep
                // their new values.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return false;
            }
            finally
            {
                sr.Close();
            }
            // Returns true once the whole file has been read, whether or not any known tag was
            // found.
            return true;
        }

        //序列化结果
        public static void Serialize(string filename,SqlFirmwareResult firmwareresult)
        {
            // Only the empty string and a null result are rejected, and the call returns without
            // any sign that nothing was written.
            if(filename == "" || firmwareresult == null)
                return;
            // FileMode.Create overwrites any existing file at the path.
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                // BinaryFormatter writes the whole object graph, so every type reachable from
                // SqlFirmwareResult must be marked serializable.
                bformatter.Serialize(stream, firmwareresult);
            }
        }

        //反序列化结果
        public static void DeSerialize(string filename,ref SqlFirmwareResult firmwareresult)
        {
            // The incoming object must be non-null even though it is then replaced by the
            // deserialized one; passing null returns without reading the file.
            if (filename == "" || firmwareresult == null)
                return;
            // FileMode.Open throws if the file does not exist.
            using (FileStream stream = new FileStream(filename, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                // Without the binder, the formatter would create whatever types the file names;
                // with it, every type in the stream is checked before any object is built.
                bformatter.Binder = new ResultTypeBinder();
                // The cast throws if the file's root object is not a SqlFirmwareResult, and the
                // caller's reference is then left unchanged.
                firmwareresult = (SqlFirmwareResult)bformatter.Deserialize(stream); //反序列化成我们原来的类
                //必须把反序列化后的对象映射到对应类的对象上面去，这是一个向下转型的操作
            }
        }

        //只允许反序列化已知程序集中的类型，以及系统程序集中的基础数据类型和集合类型
        private sealed class ResultTypeBinder : SerializationBinder
        {
            /// <summary>
            /// Called by the formatter for each type named in the stream. It throws to stop
            /// deserialization when the type is not allowed.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType with false returns null instead of throwing when the type cannot be
                // resolved, and IsAllowed then rejects that null.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (!IsAllowed(type))
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }
                // Returning null after a successful check leaves the actual type lookup to the
                // formatter.
                return null;
            }

            /// <summary>
            /// Checks recursively: arrays by their element type, generics by every type argument
            /// and then by the generic type itself, and plain types by their assembly and kind.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type == null)
                    return false;
                // For example, int[] is checked as int, a value type from mscorlib, and is
                // allowed.
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                // A generic type passes this loop only if all its arguments pass, and then it
                // still has to pass the assembly check below. For example, Dictionary<string,int>
                // passes both.
                if (type.IsGenericType)
                {
                    foreach (Type arg in type.GetGenericArguments())
                    {
                        if (!IsAllowed(arg))
                            return false;
                    }
                }
                // Any type, whether class or struct, from the assembly that defines
                // SqlFirmwareResult or this class is allowed.
                string name = type.Assembly.GetName().Name;
                if (name == typeof(SqlFirmwareResult).Assembly.GetName().Name
                    || name == typeof(AutoCheckDecode).Assembly.GetName().Name)
                    return true;
                // Types from any other assembly are rejected, even value types.
                if (name != "mscorlib" && name != "System")
                    return false;
                // From mscorlib and System, only value types, string, and types in the
                // System.Collections or System.Collections.Generic namespaces are allowed.
                // Hashtable and List<T> pass, while other system classes are refused.
                return type.IsValueType
                    || type == typeof(string)
                    || type.Namespace == "System.Collections"
                    || type.Namespace == "System.Collections.Generic";
            }
        }
    }
}
