/*
 * Drives a receiver-configuration exchange over one serial port. WriteToPort sends a fixed
 * sequence of frames. Each frame is "$$", a two-letter code, 0x18, a length byte, the payload, an
 * XOR checksum and CR LF. Replies are decoded on two paths: the DataReceived handler and the
 * dataRead poll that WriteToPort calls last. The two paths share one static lock and static
 * counters. Each acknowledged item increments NItemSet and marks a status on the static
 * CurrRecvSetState, and IsCompleted is raised once the count reaches its target. ScanSerialPorts
 * builds one status record per port name for the caller to choose from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace BriveLio
{
    /// <summary>
    /// The reply state (target record, counters, completion flag and lock) is static, so all
    /// instances share it and one exchange is tracked at a time. The caller must set
    /// CurrRecvSetState and clear NItemSet and NSrcList before each run, because this class never
    /// resets them itself.
    /// </summary>
    public class SerialPortsManager
    {
        /// <summary>
        /// Every frame, sent or received, starts with these two '$' bytes; the parsers test for
        /// them as 0x24 0x24.
        /// </summary>
        private const string cmdHcHeader = "$$";
        /// <summary>
        /// CR LF closes every outgoing frame; the 9- and 10-byte reply sizes checked in dataRead
        /// include these two bytes.
        /// </summary>
        private const string cmdHcTail = "\r\n";
        /// <summary>
        /// The two-letter codes sit at offsets 2 and 3 of a frame; both parsers compare the decoded
        /// pair against these constants to pick a branch.
        /// </summary>
        private const string cmdHcSI = "SI";
        private const string cmdHcTA = "TA";
        private const string cmdHcTC = "TC";
        private const string cmdHcTK = "TK";
        private const string cmdHcTG = "TG";
        private const string cmdHcTI = "TI";
        private const string cmdHcTJ = "TJ";
        /// <summary>
        /// Placed right after the code in every outgoing frame, at offset 4, before the length byte
        /// at offset 5.
        /// </summary>
        private const string cmdHcDir = "\x18";
        /// <summary>
        /// Serves both as the zero length byte of the SI query and as the terminator appended to
        /// each string field of a TC frame.
        /// </summary>
        private const string cmd0x00 = "\x00";

        /// <summary>
        /// Every decoded reply is written into this record. Both parsers and WriteToPort
        /// dereference it without a null check, so it must be assigned before a run starts.
        /// </summary>
        private static ReceiverSettingState currRecvSetState = null;

        /// <summary>
        /// Raised by either parser when the item count hits its target; nothing here clears it, so
        /// the caller resets it through IsCompleted.
        /// </summary>
        private static bool isCompleted = false;

        /// <summary>
        /// Counts TC acknowledgements; the first three select source list 1, 2 and 3 in arrival
        /// order, not by the source ID that was sent.
        /// </summary>
        private static int nSrcList = 0;
        /// <summary>
        /// Counts acknowledged items. dataRead treats 6 as done (SI, TA, the third TC, TK, TG and
        /// TI); dataReceived stops at 5 and has no TI branch.
        /// </summary>
        private static int nItemSet = 0;
        /// <summary>
        /// Held by dataReceived, dataRead and ClosePort so parsing and closing never overlap;
        /// exposed through MonitorObject.
        /// </summary>
        private static object monitorObject = new object();

        /// <summary>
        /// Last result of ScanSerialPorts; null until a scan runs.
        /// </summary>
        private string[] serialportsList;

        /// <summary>
        /// The DataReceived handler is attached to this instance in the constructor only.
        /// </summary>
        private SerialPort serialport = new SerialPort();
        /// <summary>
        /// One status record per port found by ScanSerialPorts, index-aligned with serialportsList.
        /// </summary>
        private List<ReceiverSettingState> receiverSettingStateList = new List<ReceiverSettingState>();

        /// <summary>
        /// Source of every value that WriteToPort encodes into frames.
        /// </summary>
        private ReceiverSettingProperty receiversettingparameter = new ReceiverSettingProperty();

        /// <summary>
        /// Sets 115200 baud, 8 data bits, no parity, one stop bit on COM1 as defaults;
        /// SetSerialPort or the PortSettings properties override them before OpenPort.
        /// </summary>
        public SerialPortsManager()
        {
            serialport.PortName = "COM1";
            serialport.BaudRate = 115200;
            serialport.DataBits = 8;
            serialport.Parity = Parity.None;
            serialport.StopBits = StopBits.One;
            // Bounds, in milliseconds, how long the blocking Read in dataReceived waits when no
            // byte is available.
            serialport.ReadTimeout = 5000;
            // Replies are parsed as they arrive; dataRead polls once more after the last frame.
            serialport.DataReceived += new SerialDataReceivedEventHandler(dataReceived);
        }

        /// <summary>
        /// 串口DataReceived事件的处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void dataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the port's event thread, not the caller's; the lock keeps it from parsing at
            // the same time as dataRead or while ClosePort runs.
            Monitor.Enter(monitorObject);
            SerialPort comm = (SerialPort)sender;
            // Once five items are counted the handler only flags completion and returns without
            // reading, leaving new bytes queued for dataRead.
            if (NItemSet == 5)
            {
                Monitor.Exit(monitorObject);
                isCompleted = true;
                return;
            }

            if (!comm.IsOpen)
            {
                Monitor.Exit(monitorObject);
                return;
            }

            // A fresh zeroed 255-byte buffer per event. Read fills at most what is available, so
            // the tail past the real data stays zero, and the count it returns is not kept.
            byte[] comInputData = new byte[255];
            Array.Clear(comInputData, 0, comInputData.Length);
            comm.Read(comInputData, 0, 255);

            //接收到其它命令的应答
            string recvCommandString = "";

            if (comInputData.Length <= 4)
            {
                comm.DiscardInBuffer();
                Monitor.Exit(monitorObject);
                return;
            }

            // Only a frame beginning at byte 0 of this read is recognized; anything else drops
            // this read and all bytes still queued in the input buffer.
            if (comInputData[0] != 0x24 || comInputData[1] != 0x24)
            {
                comm.DiscardInBuffer();
                Monitor.Exit(monitorObject);
                return;
            }

            // Offsets 2 and 3 hold the two-letter code, e.g. bytes 0x54 0x41 give "TA".
            recvCommandString = string.Format("{0}{1}", (char)comInputData[2], (char)comInputData[3]);

            if (recvCommandString == cmdHcSI)
            {
                //处理PSRCSI应答
                int lenUnit = 0;
                if (comInputData.Length >= 12)
                {
                    // The serial number runs from offset 11 up to the first space (0x20), stopping
                    // early at the buffer end. For example, "AB12 " at offsets 11–15 gives lenUnit
                    // 4 and the text "AB12".
                    while (comInputData[lenUnit + 11] != 0x20)
                    {
                        lenUnit++;
                        if (comInputData.Length <= lenUnit + 11)
                        {
                            break;
                        }
                    }
                    // Encoding.Default depends on the runtime and the machine's settings, so bytes
                    // above 0x7F may decode differently between machines.
                    CurrRecvSetState.ReceiverSN = Encoding.Default.GetString(comInputData, 11, lenUnit);
                    NItemSet++;
                }
            }

            // TA, TK, TG and TC replies are counted here on the code alone; unlike dataRead, this
            // path checks no checksum.
            if (recvCommandString == cmdHcTA)
            {
                //处理PSRCTA应答
                CurrRecvSetState.CORSIPSetting = SettingState.SUCCEEDED;
                NItemSet++;
            }
            if (recvCommandString == cmdHcTC)
            {
                //处理PSRCTC应答
                NSrcList++;
                // The three TC acknowledgements set lists 1, 2 and 3 in turn. Only the third
                // counts as an item and also marks the combined source-list status; a fourth reply
                // raises NSrcList to 4 and sets no status.
                if (NSrcList == 1)
                    CurrRecvSetState.CORSSrcList1Setting = SettingState.SUCCEEDED;
                else if (NSrcList == 2)
                    CurrRecvSetState.CORSSrcList2Setting = SettingState.SUCCEEDED;
                else if (NSrcList == 3)
                {
                    CurrRecvSetState.CORSSrcList3Setting = SettingState.SUCCEEDED;
                    CurrRecvSetState.CORSSrcListSetting = SettingState.SUCCEEDED;
                    NItemSet++;
                }
            }
            if (recvCommandString == cmdHcTK)
            {
                //处理PSGSTK应答
                CurrRecvSetState.RadioSetting = SettingState.SUCCEEDED;
                NItemSet++;
            }
            if (recvCommandString == cmdHcTG)
            {

                //处理PSGSTG应答
                CurrRecvSetState.SwitchSetting = SettingState.SUCCEEDED;
                NItemSet++;
            }

            Monitor.Exit(monitorObject);
        }

        /// <summary>
        /// Polls and parses everything queued in the port. Unlike dataReceived, it walks the whole
        /// buffer, so several concatenated replies, or a reply preceded by stray bytes, are handled
        /// in one call.
        /// </summary>
        public void dataRead()
        {
            // Six counted items means every counted reply has arrived, so only the flag is set and
            // nothing is read.
            if (NItemSet == 6)
            {
                isCompleted = true;
                return;
            }
            if (!serialport.IsOpen)
                return;

            // With nothing queued there is nothing to parse, and the lock is not taken.
            if (serialport.BytesToRead <= 0)
                return;

            Monitor.Enter(monitorObject);
            try
            {
            List<byte> validData = new List<byte>();
            // Sized from BytesToRead; bytes arriving after this snapshot are left for a later
            // read.
            byte[] comInputData = new byte[serialport.BytesToRead];
            // Scratch copy of one reply placed at offset 0, so the checksum offsets below are
            // relative to that reply's start.
            byte[] tempData = new byte[serialport.BytesToRead];

            Array.Clear(comInputData, 0, comInputData.Length);
            Array.Clear(tempData, 0, tempData.Length);

            serialport.Read(comInputData, 0, comInputData.Length);

            //接收到的命令
            string recvCommandString = "";

            // Counts SI frames within this call (0, 1, 2, then back to 0). Since it starts at 0 on
            // each call, all three SI frames must arrive in the same read to yield a serial
            // number.
            int lenUnit = 0;
            int nPos = 0;

            // The bound keeps offsets nPos+2 and nPos+3 inside the buffer while reading the code;
            // each known branch checks its own full frame length.
            while (nPos < comInputData.Length - 3)
            {
                // Scanning advances one byte at a time until a "$$" pair is found, so leading
                // stray bytes are skipped.
                if (comInputData[nPos] == 0x24 && comInputData[nPos + 1] == 0x24)
                {
                    recvCommandString = string.Format("{0}{1}", (char)comInputData[nPos + 2], (char)comInputData[nPos + 3]);

                    if (recvCommandString == cmdHcSI)
                    {
                        // An SI frame spans its length byte L at offset 5 plus 9 bytes (6 header
                        // bytes, checksum, CR LF); e.g. L = 40 at nPos 0 needs 49 bytes. If the
                        // frame is incomplete, scanning stops. The remaining bytes were already
                        // taken from the port, so they are not parsed again.
                        if (comInputData.Length - nPos < 6 || comInputData.Length - nPos < comInputData[nPos + 5] + 9) break;
                        // The first SI frame of a group starts a fresh accumulation of payload
                        // bytes.
                        if (lenUnit % 3 == 0)
                        {
                            ///收到前面判断的起始字节开始的有效数据长度
                            validData.Clear();
                            // Copies payload bytes nPos+6 through nPos+5+L; the SI checksum byte
                            // is not checked.
                            for (int i = nPos; i < nPos + comInputData[nPos + 5]; i++)
                            {
                                validData.Add(comInputData[i + 6]);
                            }
                            ///移动当前判断的起始字节位置
                            nPos += comInputData[nPos + 5] + 9;

                            lenUnit++;
                        }
                        else if (lenUnit % 3 == 1)
                        {

                            // The second SI frame appends its payload to the first.
                            for (int i = nPos; i < nPos + comInputData[nPos + 5]; i++)
                            {
                                validData.Add(comInputData[i + 6]);
                            }
                            nPos += comInputData[nPos + 5] + 9;

                            lenUnit++;
                        }
                        else if (lenUnit % 3 == 2)
                        {
                            // The third SI frame completes the group, and the frame counter resets
                            // for any later group.
                            for (int i = nPos; i < nPos + comInputData[nPos + 5]; i++)
                            {
                                validData.Add(comInputData[i + 6]);
                            }
                            nPos += comInputData[nPos + 5] + 9;
                            lenUnit = 0;

                            int lenUnit2 = 0;

                            // Only a combined payload of exactly 128 bytes is decoded; otherwise
                            // the three frames are consumed with no effect. The serial number
                            // starts at offset 5 of the combined payload and runs to the first
                            // space.
                            if (validData.Count == 128)
                            {
                                while (validData[lenUnit2 + 5] != 0x20)
                                {
                                    lenUnit2++;
                                }
                                CurrRecvSetState.ReceiverSN = Encoding.Default.GetString(validData.ToArray(), 5, lenUnit2);

                                NItemSet++;
                            }

                        }
                    }
                    else if (recvCommandString == cmdHcTA)/////////////////////PSRCTA
                    {
                        // TA, TC, TK, TG and TI replies are fixed 9-byte frames: 6 header bytes, a
                        // checksum at offset 6 over offsets 0–5, and 2 tail bytes.
                        if (comInputData.Length - nPos < 9) break;
                        Array.Copy(comInputData, nPos, tempData, 0, 9);
                        // A reply whose XOR does not match offset 6 is still skipped by 9 bytes,
                        // so it is dropped without being counted.
                        if (tempData.Length >= 9 && tempData[6] == CalCheckSumVelbevan(tempData, 0, 6))
                        {
                            CurrRecvSetState.CORSIPSetting = SettingState.SUCCEEDED;
                            NItemSet++;
                        }

                        nPos += 9;
                    }
                    else if (recvCommandString == cmdHcTC)//////////////////////PSRCTC
                    {
                        if (comInputData.Length - nPos < 9) break;
                        Array.Copy(comInputData, nPos, tempData, 0, 9);
                        // Only checksum-valid TC replies advance the counter. The status for the
                        // new count is written only for such replies.
                        if (tempData.Length >= 9 && tempData[6] == CalCheckSumVelbevan(tempData, 0, 6))
                        {
                            NSrcList++;
                            if (NSrcList == 1)
                                CurrRecvSetState.CORSSrcList1Setting = SettingState.SUCCEEDED;
                            else if (NSrcList == 2)
                                CurrRecvSetState.CORSSrcList2Setting = SettingState.SUCCEEDED;
                            else if (NSrcList == 3)
                            {
                                CurrRecvSetState.CORSSrcList3Setting = SettingState.SUCCEEDED;
                                CurrRecvSetState.CORSSrcListSetting = SettingState.SUCCEEDED;
                                NItemSet++;
                            }
                        }

                        nPos += 9;
                    }
                    else if (recvCommandString == cmdHcTK)////////////PSGSTK
                    {
                        if (comInputData.Length - nPos < 9) break;
                        Array.Copy(comInputData, nPos, tempData, 0, 9);
                        if (tempData.Length >= 9 && tempData[6] == CalCheckSumVelbevan(tempData, 0, 6))
                        {
                            CurrRecvSetState.RadioSetting = SettingState.SUCCEEDED;
                            NItemSet++;
                        }

                        nPos += 9;
                    }
                    else if (recvCommandString == cmdHcTG)///////////////PSGSTG
                    {
                        if (comInputData.Length - nPos < 9) break;
                        Array.Copy(comInputData, nPos, tempData, 0, 9);
                        if (tempData.Length >= 9 && tempData[6] == CalCheckSumVelbevan(tempData, 0, 6))
                        {
                            CurrRecvSetState.SwitchSetting = SettingState.SUCCEEDED;
                            NItemSet++;
                        }
                        nPos += 9;
                    }
                    else if (recvCommandString == cmdHcTI)///////////////PSGSTI
                    {
                        // The TI acknowledgement is the sixth counted item and is handled only on
                        // this path.
                        if (comInputData.Length - nPos < 9) break;
                        Array.Copy(comInputData, nPos, tempData, 0, 9);
                        if (tempData.Length >= 9 && tempData[6] == CalCheckSumVelbevan(tempData, 0, 6))
                        {
                            currRecvSetState.BtSectionToSet = SettingState.SUCCEEDED;
                            NItemSet++;
                        }

                        nPos += 9;
                    }
                    else if (recvCommandString == cmdHcTJ)///////////////PSGSTJ
                    {
                        // TJ replies are 10 bytes: one data byte at offset 6, then a checksum at
                        // offset 7 over offsets 0–6. The data byte goes to BtsectionRead and is
                        // not counted in NItemSet.
                        if (comInputData.Length - nPos < 10) break;
                        Array.Copy(comInputData, nPos, tempData, 0, 10);
                        if (tempData.Length >= 10 && tempData[7] == CalCheckSumVelbevan(tempData, 0, 7))
                        {
                            CurrRecvSetState.BtsectionRead = tempData[6];
                        }
                        nPos += 10;
                    }
                    else
                    {
                        // An unknown code after "$$" steps one byte forward and keeps scanning.
                        nPos++;
                    }
                }
                else
                {
                    nPos++;
                }
            }

            // Completion is flagged while the lock is still held; both exits release it.
            if (NItemSet == 6)
            {
                isCompleted = true;
                Monitor.Exit(monitorObject);
                return;
            }

            Monitor.Exit(monitorObject);
            }
            catch
            {
                // The lock is released before rethrowing, so a failed read does not leave
                // dataReceived or ClosePort waiting.
                Monitor.Exit(monitorObject);
                throw;
            }
        }

        /// <summary>
        /// 设置串口参数
        /// </summary>
        public void SetSerialPort(string portName, int baudRate, int dataBits, Parity parity, StopBits stopbits)
        {
            // SerialPort throws if PortName is changed while the port is open, so call this while
            // closed.
            serialport.PortName = portName;
            serialport.BaudRate = baudRate;
            serialport.DataBits = dataBits;
            serialport.Parity = parity;
            serialport.StopBits = stopbits;
        }


        /// <summary>
        /// 打开串口
        /// </summary>
        public void OpenPort()
        {
            // Open is skipped if the port is already open. Stale bytes are discarded right after
            // opening so that parsing sees only replies to new commands.
            if (!serialport.IsOpen)
            {
                serialport.Open();
                serialport.DiscardInBuffer();
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void ClosePort()
        {
            // Taking the lock waits for any parse in progress to finish before the port is closed.
            Monitor.Enter(monitorObject);
            if (serialport.IsOpen)
            {
                serialport.Close();
            }

            Monitor.Exit(monitorObject);
        }





        /// <summary>
        /// 向串口写数据
        /// </summary>
        public void WriteToPort()
        {
            // Sends every frame in a fixed order with short pauses, then polls once. Exceptions
            // are stored in CurrRecvSetState.Message instead of being thrown; sources include an
            // unopened port, a write timeout, or a port value outside the UInt16 range.
            try
            {
                string commandString = "";

                byte[] commandStringBytes = null;
                byte checkSumCalculated = 0x00;

                byte messageLegth = 0;

                //Send command to get some information
                byte[] tempArray = null;


                //command tail
                byte[] commandTailBytes = Encoding.Default.GetBytes(cmdHcTail);
                //command combination
                List<byte> sendBuffer = new List<byte>();


                #region commandString...

                byte[] ip1Bytes = null;
                byte[] port1Bytes = null;

                byte[] ip2Bytes = null;
                byte[] port2Bytes = null;
                byte[] ip3Bytes = null;
                byte[] port3Bytes = null;

                #endregion

                // Clears both directions so leftover bytes cannot be mistaken for replies to this
                // run.
                serialport.DiscardInBuffer();
                serialport.DiscardOutBuffer();

                #region query for receiver information...

                // The SI query carries no payload: the trailing 0x00 is its length byte.
                commandString = cmdHcHeader + cmdHcSI + cmdHcDir + cmd0x00;
                commandStringBytes = Encoding.Default.GetBytes(commandString);

                // Worked value: the two '$' bytes cancel in the XOR, so the checksum is 0x53 ^
                // 0x49 ^ 0x18 ^ 0x00 = 0x02.
                checkSumCalculated = CalCheckSumVelbevan(commandStringBytes, 0, commandStringBytes.Length);
                // The checksum is appended as a char and written through the port's text encoding
                // along with the rest of the string.
                commandString += string.Format("{0}", (char)checkSumCalculated);
                commandString += cmdHcTail;

                serialport.Write(commandString);
                // A short gap between frames. Replies are parsed by dataReceived as they arrive
                // and by the dataRead call after the last command.
                Thread.Sleep(50);

                #endregion

                #region PSRCTA 1...

                // tempArray holds the 5-byte prefix "$$", the code and 0x18; the length byte
                // follows it in the buffer.
                commandString = cmdHcHeader + cmdHcTA + cmdHcDir;
                tempArray = Encoding.Default.GetBytes(commandString);

                ip1Bytes = receiversettingparameter.GetIPBytes(receiversettingparameter.CORSIP1);
                // BitConverter yields host byte order, little-endian on common PCs. Reversing it
                // sends the port's high byte first, so 8000 = 0x1F40 goes out as 1F 40.
                port1Bytes = BitConverter.GetBytes(Convert.ToUInt16(receiversettingparameter.CORSPort1));
                Array.Reverse(port1Bytes);

                ip2Bytes = receiversettingparameter.GetIPBytes(receiversettingparameter.CORSIP2);
                port2Bytes = BitConverter.GetBytes(Convert.ToUInt16(receiversettingparameter.CORSPort2));
                Array.Reverse(port2Bytes);

                ip3Bytes = receiversettingparameter.GetIPBytes(receiversettingparameter.CORSIP3);
                port3Bytes = BitConverter.GetBytes(Convert.ToUInt16(receiversettingparameter.CORSPort3));
                Array.Reverse(port3Bytes);

                // The length is the sum of the six address and port parts, cast to byte, so a
                // total above 255 wraps.
                messageLegth = (byte)(ip1Bytes.Length + port1Bytes.Length + ip2Bytes.Length + port2Bytes.Length + ip3Bytes.Length + port3Bytes.Length);

                sendBuffer.AddRange(tempArray);
                sendBuffer.Add(messageLegth);
                sendBuffer.AddRange(ip1Bytes);
                sendBuffer.AddRange(port1Bytes);
                sendBuffer.AddRange(ip2Bytes);
                sendBuffer.AddRange(port2Bytes);
                sendBuffer.AddRange(ip3Bytes);
                sendBuffer.AddRange(port3Bytes);

                // The checksum covers every byte from the first '$' through the last payload byte;
                // the CR LF appended afterwards is not covered.
                checkSumCalculated = CalCheckSumVelbevan(sendBuffer.ToArray(), 0, sendBuffer.Count);
                sendBuffer.Add(checkSumCalculated);

                sendBuffer.AddRange(commandTailBytes);

                serialport.Write(sendBuffer.ToArray(), 0, sendBuffer.Count);

                Thread.Sleep(50);

                #endregion

                #region PSRCTC...

                byte[] bytesSrcList_ = null;
                byte cbBcast_ = 0;
                byte[] bytesUsr_ = null;
                byte[] bytesPwd_ = null;

                sendBuffer.Clear();

                // One prefix is reused for all three TC frames; only the source ID byte and the
                // field values differ.
                commandString = cmdHcHeader + cmdHcTC + cmdHcDir;
                tempArray = Encoding.Default.GetBytes(commandString);

                // Each string field is sent NUL-terminated, in the default encoding.
                bytesSrcList_ = Encoding.Default.GetBytes(receiversettingparameter.Sourcelist1 + cmd0x00);
                // Only the low 8 bits of the format value are sent.
                cbBcast_ = (byte)(int)receiversettingparameter.Difformat1;
                bytesUsr_ = Encoding.Default.GetBytes(receiversettingparameter.Usr1 + cmd0x00);
                bytesPwd_ = Encoding.Default.GetBytes(receiversettingparameter.Pwd1 + cmd0x00);

                // The 2 counts the source ID byte and the format byte. For list "ABC", user "u"
                // and password "p" the length is 4 + 2 + 2 + 2 = 10; totals above 255 wrap in the
                // byte cast.
                messageLegth = (byte)(bytesSrcList_.Length + 2 + bytesUsr_.Length + bytesPwd_.Length);

                sendBuffer.AddRange(tempArray);
                sendBuffer.Add(messageLegth);//Add length here
                sendBuffer.Add(0x00);//Scr ID is 0x00
                sendBuffer.AddRange(bytesSrcList_);
                sendBuffer.Add(cbBcast_);
                sendBuffer.AddRange(bytesUsr_);
                sendBuffer.AddRange(bytesPwd_);

                checkSumCalculated = CalCheckSumVelbevan(sendBuffer.ToArray(), 0, sendBuffer.Count);
                sendBuffer.Add(checkSumCalculated);

                sendBuffer.AddRange(commandTailBytes);

                serialport.Write(sendBuffer.ToArray(), 0, sendBuffer.Count);

                Thread.Sleep(50);

                // Only the buffer is cleared; tempArray still holds the TC prefix for the next
                // frame.
                sendBuffer.Clear();

                bytesSrcList_ = Encoding.Default.GetBytes(receiversettingparameter.Sourcelist2 + cmd0x00);
                cbBcast_ = (byte)(int)receiversettingparameter.Difformat2;
                bytesUsr_ = Encoding.Default.GetBytes(receiversettingparameter.Usr2 + cmd0x00);
                bytesPwd_ = Encoding.Default.GetBytes(receiversettingparameter.Pwd2 + cmd0x00);

                messageLegth = (byte)(bytesSrcList_.Length + 2 + bytesUsr_.Length + bytesPwd_.Length);

                sendBuffer.AddRange(tempArray);

                sendBuffer.Add(messageLegth);//Add length here
                sendBuffer.Add(0x01);//Scr ID is 0x01
                sendBuffer.AddRange(bytesSrcList_);
                sendBuffer.Add(cbBcast_);
                sendBuffer.AddRange(bytesUsr_);
                sendBuffer.AddRange(bytesPwd_);

                checkSumCalculated = CalCheckSumVelbevan(sendBuffer.ToArray(), 0, sendBuffer.Count);
                sendBuffer.Add(checkSumCalculated);

                sendBuffer.AddRange(commandTailBytes);

                serialport.Write(sendBuffer.ToArray(), 0, sendBuffer.Count);

                Thread.Sleep(50);

                sendBuffer.Clear();

                bytesSrcList_ = Encoding.Default.GetBytes(receiversettingparameter.Sourcelist3 + cmd0x00);
                cbBcast_ = (byte)(int)receiversettingparameter.Difformat3;
                bytesUsr_ = Encoding.Default.GetBytes(receiversettingparameter.Usr3 + cmd0x00);
                bytesPwd_ = Encoding.Default.GetBytes(receiversettingparameter.Pwd3 + cmd0x00);
                messageLegth = (byte)(bytesSrcList_.Length + 2 + bytesUsr_.Length + bytesPwd_.Length);
                sendBuffer.AddRange(tempArray);

                sendBuffer.Add(messageLegth);//Add length here
                sendBuffer.Add(0x02);//Scr ID is 0x02
                sendBuffer.AddRange(bytesSrcList_);
                sendBuffer.Add(cbBcast_);
                sendBuffer.AddRange(bytesUsr_);
                sendBuffer.AddRange(bytesPwd_);

                checkSumCalculated = CalCheckSumVelbevan(sendBuffer.ToArray(), 0, sendBuffer.Count);
                sendBuffer.Add(checkSumCalculated);

                sendBuffer.AddRange(commandTailBytes);

                serialport.Write(sendBuffer.ToArray(), 0, sendBuffer.Count);

                Thread.Sleep(50);
                #endregion

                #region PSGSTK...

                sendBuffer.Clear();

                commandString = cmdHcHeader + cmdHcTK + cmdHcDir;
                tempArray = Encoding.Default.GetBytes(commandString);

                // Three one-byte payload values follow; each is cut to its low 8 bits.
                messageLegth = 3;

                sendBuffer.AddRange(tempArray);
                sendBuffer.Add(messageLegth);
                sendBuffer.Add((byte)(int)receiversettingparameter.RadioFreq1);
                sendBuffer.Add((byte)(int)receiversettingparameter.RadioFreq2);
                sendBuffer.Add((byte)(int)receiversettingparameter.RadioFreq3);

                checkSumCalculated = CalCheckSumVelbevan(sendBuffer.ToArray(), 0, sendBuffer.Count);
                sendBuffer.Add(checkSumCalculated);

                sendBuffer.AddRange(commandTailBytes);

                serialport.Write(sendBuffer.ToArray(), 0, sendBuffer.Count);

                Thread.Sleep(50);

                #endregion

                #region PSGSTG...

                sendBuffer.Clear();

                commandString = cmdHcHeader + cmdHcTG + cmdHcDir;
                tempArray = Encoding.Default.GetBytes(commandString);

                messageLegth = 1;

                sendBuffer.AddRange(tempArray);
                sendBuffer.Add(messageLegth);
                // The single payload byte comes from NumOfSwitch.
                sendBuffer.Add((byte)receiversettingparameter.NumOfSwitch);

                checkSumCalculated = CalCheckSumVelbevan(sendBuffer.ToArray(), 0, sendBuffer.Count);
                sendBuffer.Add(checkSumCalculated);

                sendBuffer.AddRange(commandTailBytes);

                serialport.Write(sendBuffer.ToArray(), 0, sendBuffer.Count);

                Thread.Sleep(50);
                #endregion

                #region PSGSTJ...

                sendBuffer.Clear();

                // This frame's reply is parsed only by dataRead, which stores its data byte in
                // BtsectionRead.
                commandString = cmdHcHeader + cmdHcTJ + cmdHcDir;
                tempArray = Encoding.Default.GetBytes(commandString);

                messageLegth = 1;

                sendBuffer.AddRange(tempArray);
                sendBuffer.Add(messageLegth);
                // The payload is one zero byte.
                sendBuffer.Add(0);

                checkSumCalculated = CalCheckSumVelbevan(sendBuffer.ToArray(), 0, sendBuffer.Count);
                sendBuffer.Add(checkSumCalculated);

                sendBuffer.AddRange(commandTailBytes);

                serialport.Write(sendBuffer.ToArray(), 0, sendBuffer.Count);

                Thread.Sleep(50);
                #endregion

                #region PSGSTI...

                sendBuffer.Clear();

                commandString = cmdHcHeader + cmdHcTI + cmdHcDir;
                tempArray = Encoding.Default.GetBytes(commandString);

                messageLegth = 1;

                sendBuffer.AddRange(tempArray);
                sendBuffer.Add(messageLegth);
                // ScanSerialPorts sets this value to the record's index in the port list.
                sendBuffer.Add((byte)currRecvSetState.BtsectionToSet);

                checkSumCalculated = CalCheckSumVelbevan(sendBuffer.ToArray(), 0, sendBuffer.Count);
                sendBuffer.Add(checkSumCalculated);

                sendBuffer.AddRange(commandTailBytes);

                serialport.Write(sendBuffer.ToArray(), 0, sendBuffer.Count);

                // The longer wait gives the last replies time to arrive before the poll made here,
                // which reads whatever dataReceived has not taken.
                Thread.Sleep(200);
                dataRead(); //在应答可能超时的时候，再查询一次。

                #endregion

            }
            catch (Exception exc)
            {
                // A failure stops the remaining frames and the final poll, and frames already
                // written stay sent. An exception rethrown by dataRead also ends here.
                currRecvSetState.Message = exc.Message;
            }
        }

        #region Properties
        /// <summary>
        /// Serialport
        /// </summary>
        public SerialPort Serialport
        {
            // A replacement port does not carry the DataReceived handler attached in the
            // constructor, and the old port is not closed here.
            get { return serialport; }
            set { serialport = value; }
        }
        /// <summary>
        /// Current SPManager ScanResult
        /// </summary>
        public string[] SerialPortList
        {
            get
            {
                // Null until ScanSerialPorts runs.
                return serialportsList;
            }
            set
            {
                serialportsList = value;
            }
        }

        public List<ReceiverSettingState> ReceiverSettingStateList
        {
            get { return receiverSettingStateList; }
            set { receiverSettingStateList = value; }
        }

        public ReceiverSettingProperty ReceiverSettingParameter
        {
            get { return receiversettingparameter; }
            set { receiversettingparameter = value; }
        }

        /// <summary>
        /// Must be set before WriteToPort, since both parsers and WriteToPort use it without a null
        /// check.
        /// </summary>
        public static ReceiverSettingState CurrRecvSetState
        {
            get
            {
                return currRecvSetState;
            }
            set
            {
                currRecvSetState = value;
            }
        }

        /// <summary>
        /// Set by the parsers when the item target is reached; callers poll it and reset it.
        /// </summary>
        public static bool IsCompleted
        {
            get
            {
                return isCompleted;
            }
            set
            {
                isCompleted = value;
            }
        }

        /// <summary>
        /// Settable so the caller can reset it to 0 between receivers.
        /// </summary>
        public static int NSrcList
        {
            get
            {
                return nSrcList;
            }
            set
            {
                nSrcList = value;
            }
        }

        /// <summary>
        /// Settable so the caller can reset it to 0 between receivers; the parsers compare it with
        /// 5 and 6.
        /// </summary>
        public static int NItemSet
        {
            get
            {
                return nItemSet;
            }
            set
            {
                nItemSet = value;
            }
        }

        #endregion

        /// <summary>
        /// Exposes the lock shared by the parsers and ClosePort.
        /// </summary>
        public static object MonitorObject
        {
            get
            {
                return monitorObject;
            }
        }


        #region PortSettings
        /// <summary>
        /// 设置系SerialPort的PortName
        /// <remarks>串口号可用值</remarks>
        /// </summary>
        public string PortName
        {
            get
            {
                return serialport.PortName;
            }
            set
            {
                serialport.PortName = value;
            }
        }
        /// <summary>
        /// 设置系SerialPort的BaudRate
        /// <remarks>波特率可用值19200, 9600, 14400, 28000, 4800, 115200, 38400 57600, 2400, 1200, 600, 300</remarks>
        /// </summary>
        public int BaudRate
        {
            get
            {
                return serialport.BaudRate;
            }
            set
            {
                serialport.BaudRate = value;
            }
        }
        /// <summary>
        /// 设置系SerialPort的DataBits
        /// <remarks>数据位 备用值4，5，6，7，8</remarks>
        /// </summary>
        public int DataBits
        {
            get
            {
                return serialport.DataBits;
            }
            set
            {
                serialport.DataBits = value;
            }
        }
        /// <summary>
        /// 设置系SerialPort的Parity
        /// <remarks>奇偶检验，备用值 Even Mark,None,Odd,Space</remarks>
        /// </summary>
        public Parity Parity
        {
            get
            {
                return serialport.Parity;
            }
            set
            {
                serialport.Parity = value;
            }
        }

        /// <summary>
        /// 设置系SerialPort的StopBits
        /// <remarks>停止位  备用值 None,One,OnePointFive,Two</remarks>
        /// </summary>
        public StopBits StopBits
        {
            get
            {
                return serialport.StopBits;
            }
            set
            {
                serialport.StopBits = value;
            }
        }
        #endregion


        /// <summary>
        /// 扫描计算机中所有可用串口
        /// </summary>
        public void ScanSerialPorts()
        {
            try
            {
                // Each name returned by GetPortNames gets a new record with its statuses UNSET, an
                // empty serial number and BtsectionRead -1. Any exception is shown in a message
                // box rather than thrown.
                serialportsList = SerialPort.GetPortNames();
                receiverSettingStateList.Clear();
                for (int i = 0; i < serialportsList.Length; i++)
                {
                    ReceiverSettingState curReceiverSetting = new ReceiverSettingState();
                    
                    curReceiverSetting.PortName = serialportsList[i];
                    curReceiverSetting.ReceiverSN = "";
                    curReceiverSetting.IsOpened = false;
                    curReceiverSetting.CORSSetting = SettingState.UNSET;
                    curReceiverSetting.RadioSetting = SettingState.UNSET;
                    curReceiverSetting.SwitchSetting = SettingState.UNSET;
                    curReceiverSetting.ReceiverSetting = SettingState.UNSET;

                    curReceiverSetting.BtsectionRead = -1;
                    // The section number to send defaults to the port's position in the scan, e.g.
                    // the third name found gets 2.
                    curReceiverSetting.BtsectionToSet = i;
                    receiverSettingStateList.Add(curReceiverSetting);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }

        }

        public void ResetReceiverStateList()
        {
            // Resets identity and status fields in place. It keeps PortName, BtsectionRead,
            // BtsectionToSet, CORSIPSetting, the per-list source statuses and Message.
            for (int i = 0; i < receiverSettingStateList.Count; i++)
            {
                receiverSettingStateList[i].ReceiverSN = "";
                receiverSettingStateList[i].IsOpened = false;
                receiverSettingStateList[i].CORSSetting = SettingState.UNSET;
                receiverSettingStateList[i].RadioSetting = SettingState.UNSET;
                receiverSettingStateList[i].SwitchSetting = SettingState.UNSET;
                receiverSettingStateList[i].ReceiverSetting = SettingState.UNSET;
            }
        }


        /// <summary>
        /// Calculate Check sum
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        byte CalCheckSumVelbevan(byte[] bytes, int index, int length)
        {
            // XOR over length bytes starting at index, so an empty range yields 0 and identical
            // pairs cancel (0x24 ^ 0x24 = 0). The reply checks recompute it over offsets 0–5, or
            // 0–6 for TJ, and compare it with the stored byte.
            byte checkSum = 0;

            for (int i = 0; i < length; ++i)
            {
                checkSum = (byte)(checkSum ^ bytes[index + i]);
            }

            return checkSum;
        }

    }
}
