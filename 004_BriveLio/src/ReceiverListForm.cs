/*
 * Shows one grid row per serial port and drives the configuration of the receivers attached to
 * those ports. ReceiverSettingProcess, or RecevSetProcessing started under a Processing dialog by
 * BeginRecvSettingThread, walks the ports one at a time. For each port it resets the static
 * progress fields of SerialPortsManager, points CurrRecvSetState at that port's state entry, opens
 * the port, writes the settings, polls until completion is flagged or a timeout forces it, and
 * closes the port. Grid updates are marshalled to the UI thread with Invoke, and rows are matched
 * by the port name in column 0. Only one port can be handled at a time, because the progress
 * fields are static and shared.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace BriveLio
{
    public partial class ReceiverListForm : DockForm
    {
        /// <summary>
        /// Keeps the parent form and reads its SerialPortManager once, so the manager must already
        /// exist when this form is built.
        /// </summary>
        public ReceiverListForm(MainForm parent)
        {
            InitializeComponent();
            mainform = parent;
            this.serialPortManager = mainform.SerialPortManager;
        }


        /// <summary>
        /// RecevSetProcessing raises this directly with progress text and counts, so a handler must
        /// be attached whenever that method runs.
        /// </summary>
        public event ProcessingStepEvent processStepEvent;

        /// <summary>
        /// Raised once, at the end of RecevSetProcessing, to ask the progress dialog to close.
        /// </summary>
        public event CloseProcessDlgEvent closeProcessDlgEvent;

        /// <summary>
        /// Supplies the port name list, the per-port state list, and open, write and close for the
        /// port currently named in PortName.
        /// </summary>
        private SerialPortsManager serialPortManager;

        private MainForm mainform;

        /// <summary>
        /// 设置接收机流程，搜索到端口先扫描接收机，连接成功后设置接收机
        /// </summary>
        public void ReceiverSettingProcess()
        {
            // Synchronous run with no progress events: it resets the state list, refreshes the
            // grid, then configures each port in turn. A port that has not finished after 20 polls
            // of 50 ms, about one second, is given up. nCounter counts those polls.
            int nCounter = 0;
            serialPortManager.ResetReceiverStateList();
            SerialPortsUpdate();
            // Stops at the shorter of the port name list and the state list, so index i is valid
            // in both.
            for (int i = 0; i < serialPortManager.SerialPortList.Length && i < serialPortManager.ReceiverSettingStateList.Count; i++)
            {
                //先创建串口状态对象，逐一串口扫描；如果已经搜索到，切状态为成功，则不再设置，显示状态
                serialPortManager.PortName = serialPortManager.SerialPortList[i];
                // These static fields are shared by every port, so they are cleared before each
                // port starts.
                SerialPortsManager.IsCompleted = false;
                SerialPortsManager.NSrcList = 0;
                SerialPortsManager.NItemSet = 0;
                // CurrRecvSetState is set to the list entry itself, so anything written through it
                // lands in that port's entry and is shown by SerialPortEachUpdate.
                SerialPortsManager.CurrRecvSetState = serialPortManager.ReceiverSettingStateList[i];
                serialPortManager.ReceiverSettingParameter = SettingsForm.RecSetting;
                // Marking the port open before the grid update makes its row show the opened state
                // while it is being configured.
                SerialPortsManager.CurrRecvSetState.IsOpened = true;
                SerialPortEachUpdate(serialPortManager.ReceiverSettingStateList[i]);
                Thread.Sleep(100);
                nCounter = 0;
                // Opens the port named in PortName and sends the settings; the end of the exchange
                // is signalled through the static IsCompleted flag, which the loop below polls.
                serialPortManager.OpenPort();
                serialPortManager.WriteToPort();
                //等待串口设置完毕后关闭串口
                while (SerialPortsManager.IsCompleted != true && serialPortManager.Serialport.IsOpen)
                {
                    //串口没有设置完毕，每间隔50毫秒延时并增加等待时间，如果超过1秒仍没有设置完毕，则强制关闭串口
                    Thread.Sleep(50);
                    nCounter++;
                    // At 20 polls of 50 ms, about 1 s, IsCompleted is forced to true, so the wait
                    // ends at the next loop test even if no reply came. The loop also ends early
                    // if the port closes.
                    if (nCounter == 20)
                    {
                        SerialPortsManager.IsCompleted = true;
                        Thread.Sleep(50);
                    }
                }
                // The port is closed and marked closed before its row is rewritten, so the grid
                // shows the final state.
                serialPortManager.ClosePort();
                SerialPortsManager.CurrRecvSetState.IsOpened = false;
                SerialPortEachUpdate(serialPortManager.ReceiverSettingStateList[i]);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// 开启接收机设置线程
        /// </summary>
        public void BeginRecvSettingThread()
        {
            // RecevSetProcessing casts its argument to Processing, so whatever the dialog passes
            // to the thread must be that dialog or null.
            Processing recvProcessDlg = new Processing(new ParameterizedThreadStart(this.RecevSetProcessing));

            // Handlers are attached before ShowDialog, so the worker's first progress event
            // already has a receiver.
            processStepEvent += new ProcessingStepEvent(recvProcessDlg.UpdateProgress);

            closeProcessDlgEvent += new CloseProcessDlgEvent(recvProcessDlg.CloseDlgEvent);

            recvProcessDlg.Processfor = ProcessFor.RECEIVER_SETTING;

            // Blocks until the dialog closes; RecevSetProcessing asks for that through
            // closeProcessDlgEvent once every port is done or the run was cancelled.
            recvProcessDlg.ShowDialog();

            // Detaching with new delegates works because delegates compare equal by target and
            // method. This stops handlers for a closed dialog from piling up over later runs.
            processStepEvent -= new ProcessingStepEvent(recvProcessDlg.UpdateProgress);

            closeProcessDlgEvent -= new CloseProcessDlgEvent(recvProcessDlg.CloseDlgEvent);
        }

        /// <summary>
        /// 记录接收机源列表，扫描串口，设置接收机
        /// </summary>
        public void RecevSetProcessing(object obj)
        {
            // Worker body. For each port it raises a start event and configures the port with a
            // limit of 50 polls of 100 ms, about 5 s. It reports the five setting steps as they
            // succeed and stores any exception in the port's Message. It always closes the port,
            // then raises a per-port completion event. ncounter counts the polls.
            int ncounter = 0;
            int settingStep = 0;    //0~5表示接收机设置的不同步骤
            // Matches the highest value settingStep reaches, so the step counter can be shown as 5
            // of 5 at the end.
            int settingTotalStep = 5;
            string ProgressDesc = "";
            string RecvSetDesc = "";
            ProgDescFormat progformat = new ProgDescFormat();
            Processing currProces = (Processing)obj;
            for (int i = 0; i < serialPortManager.SerialPortList.Length && i < serialPortManager.ReceiverSettingStateList.Count; i++)
            {
                // Cancellation is checked only between ports. A port already in progress finishes
                // or times out first; the dialog is then closed once, after the loop.
                if (currProces != null && currProces.ToQuit)
                    break;

                settingStep = 0;    //步骤索引重头开始

                ProgressDesc = string.Format(progformat.PrgstrSerialPortFormat, serialPortManager.SerialPortList[i],
                    serialPortManager.SerialPortList.Length);
                // RecvSetDesc starts as the generic "setting" text and is replaced as each step
                // succeeds; its last value is reused in the per-port completion event.
                RecvSetDesc = progformat.PrgstrSetting;
                processStepEvent(this, new StepEventArgs(ProgressDesc, i, serialPortManager.SerialPortList.Length,
                    RecvSetDesc, 0, 0, 3));

                //先创建串口状态对象，逐一串口扫描；如果已经搜索到，切状态为成功，则不再设置，显示状态
                serialPortManager.PortName = serialPortManager.SerialPortList[i];
                SerialPortsManager.IsCompleted = false;
                SerialPortsManager.NSrcList = 0;
                SerialPortsManager.NItemSet = 0;
                // Each port's state is reinitialised just before its own turn, so a cancelled run
                // leaves the ports it never reached unchanged.
                serialPortManager.ReceiverSettingStateList[i].Initialize();
                SerialPortsManager.CurrRecvSetState = serialPortManager.ReceiverSettingStateList[i];
                serialPortManager.ReceiverSettingParameter = SettingsForm.RecSetting;
                SerialPortsManager.CurrRecvSetState.IsOpened = true;
                SerialPortEachUpdate(serialPortManager.ReceiverSettingStateList[i]);
                Thread.Sleep(100);
                ncounter = 0;

                try
                {
                    serialPortManager.OpenPort();
                    serialPortManager.WriteToPort();
                    //等待串口设置完毕后关闭串口
                    while (SerialPortsManager.IsCompleted != true && serialPortManager.Serialport.IsOpen)
                    {
                        //这段是进度相关的提示

                        if (SerialPortsManager.CurrRecvSetState.ReceiverSN.Length >= 6 && settingStep == 0)
                        {
                            settingStep++;
                            RecvSetDesc = progformat.PrgstrSerialPortSN;
                            processStepEvent(this, new StepEventArgs("", 0, 0, RecvSetDesc, settingStep, settingTotalStep, 2));
                        }

                        if (SerialPortsManager.CurrRecvSetState.CORSSetting == SettingState.SUCCEEDED && settingStep == 1)
                        {
                            settingStep++;
                            RecvSetDesc = progformat.PrgstrSerialPortCORSSet;
                            processStepEvent(this, new StepEventArgs("", 0, 0, RecvSetDesc, settingStep, settingTotalStep, 2));
                        }

                        if (SerialPortsManager.CurrRecvSetState.RadioSetting == SettingState.SUCCEEDED && settingStep == 2)
                        {
                            settingStep++;
                            RecvSetDesc = progformat.PrgstrSerialPortRadioSet;
                            processStepEvent(this, new StepEventArgs("", 0, 0, RecvSetDesc, settingStep, settingTotalStep, 2));
                        }

                        // The switch step is the last one. It reports step 4, waits 50 ms, then
                        // reports step 5 with the completion text, which holds the serial number.
                        if (SerialPortsManager.CurrRecvSetState.SwitchSetting == SettingState.SUCCEEDED && settingStep == 3)
                        {
                            settingStep++;
                            RecvSetDesc = progformat.PrgstrSerialPortSwitchSet;
                            processStepEvent(this, new StepEventArgs("", 0, 0, RecvSetDesc, settingStep, settingTotalStep, 2));

                            Thread.Sleep(50);
                            settingStep++;
                            RecvSetDesc = string.Format(progformat.PrgstrSerialPortSetCompletedFormat,
                                SerialPortsManager.CurrRecvSetState.ReceiverSN);
                            processStepEvent(this, new StepEventArgs("", 0, 0, RecvSetDesc, settingStep, settingTotalStep, 2));
                        }

                        //这段是正常工作的
                        //串口没有设置完毕，每间隔100毫秒延时并增加等待时间，如果超过5秒仍没有设置完毕，则强制关闭串口
                        Thread.Sleep(100);
                        ncounter++;
                        // After 50 polls IsCompleted is forced to true. The loop then ends at its
                        // next test and the finally block closes the port.
                        if (ncounter == 50)
                        {
                            SerialPortsManager.IsCompleted = true;
                            Thread.Sleep(100);
                        }
                    }
                }
                catch (Exception err)
                {
                    // An exception from opening, writing or polling is stored as this port's
                    // Message, so the grid shows it, and the loop moves on to the next port.
                    serialPortManager.ReceiverSettingStateList[i].Message = err.Message;
                }
                finally
                {
                    // Runs on success and on failure, so this port is closed before the next one
                    // is tried.
                    serialPortManager.ClosePort();
                }

                SerialPortsManager.CurrRecvSetState.IsOpened = false;
                SerialPortEachUpdate(serialPortManager.ReceiverSettingStateList[i]);
                // The completion event reports i + 1 of the total. After the second of three
                // ports, for example, it reports 2 of 3 and carries the last step text reached.
                ProgressDesc = string.Format(progformat.PrgstrSerialPortAllCompleted, i + 1, serialPortManager.SerialPortList.Length);
                processStepEvent(this, new StepEventArgs(ProgressDesc, i + 1,
                     serialPortManager.SerialPortList.Length, RecvSetDesc, 0, 0, 1));


                Thread.Sleep(100);

            }

            // With no dialog, nothing is closed. With one, CanQuit is set first, and the close
            // request is raised through BeginInvoke so this worker does not wait for the UI.
            if (currProces != null)
            {
                currProces.CanQuit = true;
                closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
            }
        }

        /// <summary>
        /// 扫描串口后，标识没有接收机连接的串口
        /// </summary>
        public void ScannedSerialPortsUpdate(bool isDeviceChanged)
        {
            // The delegate runs on the UI thread. It clears all rows first when no ports are
            // listed or when isDeviceChanged is true. Then, for each state entry, it finds or adds
            // the row with that port name. A found row whose open column shows the opened text is
            // left untouched; every other row is rewritten.
            System.EventHandler myEvent = delegate(object o, EventArgs e)
            {
                //这段是解决没用PC链接过接收机时，直接开机会出现很多没有COM的项页
                if (this.serialPortManager.SerialPortList.Length == 0)
                {
                    this.dataGridViewSerialPorts.Rows.Clear();
                }
                if (isDeviceChanged)
                {
                    this.dataGridViewSerialPorts.Rows.Clear();
                }

                if (serialPortManager.SerialPortList != null)
                {
                    // Rows whose second column equals this resource text are skipped below, so a
                    // port that is still open keeps the row written for it by
                    // SerialPortEachUpdate.
                    string isOpened = Properties.Resources.strSerialPortOpened;
                    int index = -1;
                    int icol = 0;
                    ReceiverSettingState recvSetState = null;
                    for (int i = 0; i < serialPortManager.ReceiverSettingStateList.Count; i++)
                    {
                        index = -1;
                        recvSetState = serialPortManager.ReceiverSettingStateList[i];
                        //检查串口是否已经添加
                        for (int j = 0; j < dataGridViewSerialPorts.Rows.Count; j++)
                        {
                            // Column 0 holds the port name and is the key for matching rows; ==
                            // between two strings compares their text.
                            if ((string)dataGridViewSerialPorts.Rows[j].Cells[0].Value == recvSetState.PortName)
                            {
                                index = j;
                                break;
                            }
                        }
                        //新增一个项（一行）
                        if (index == -1)
                        {
                            // A port without a row yet gets a new row appended at the end, and
                            // index points to it.
                            dataGridViewSerialPorts.Rows.Add(1);
                            index = dataGridViewSerialPorts.Rows.Count - 1;
                        }
                        else
                        {
                            if ((string)dataGridViewSerialPorts.Rows[index].Cells[1].Value == isOpened)
                                continue;
                        }
                        icol = 0;
                        // The eleven cells are written in a fixed order that must match the grid's
                        // column layout and the other two writers in this class.
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.PortName;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.IsOpenedStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.ReceiverSN;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.ReceiverSettingStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.CORSSettingStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.RadioSettingStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.SwitchSettingStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtsectionRead.ToString();
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtsectionToSet.ToString();
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtSectionToSetStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.Message;
                    }
                }
                return;
            };
            // The scan runs before Invoke, on the calling thread, so the delegate only reads lists
            // that are already refreshed. Invoke is synchronous, and from the UI thread, as in
            // Load, it runs in place.
            serialPortManager.ScanSerialPorts();
            this.Invoke(myEvent);
        }

        public void SerialPortsUpdate()
        {
            // Same row refresh as ScannedSerialPortsUpdate, but without rescanning and without the
            // device-changed reset; the grid is cleared only when no ports are listed.
            // ReceiverSettingProcess calls it before its loop.
            System.EventHandler myEvent = delegate(object o, EventArgs e)
            {
                //这段是解决没用PC链接过接收机时，直接开机会出现很多没有COM的项页
                if (this.serialPortManager.SerialPortList.Length == 0)
                {
                    this.dataGridViewSerialPorts.Rows.Clear();
                }

                if (serialPortManager.SerialPortList != null)
                {
                    string isOpened = Properties.Resources.strSerialPortOpened;
                    int index = -1;
                    int icol = 0;
                    ReceiverSettingState recvSetState = null;
                    for (int i = 0; i < serialPortManager.ReceiverSettingStateList.Count; i++)
                    {
                        index = -1;
                        recvSetState = serialPortManager.ReceiverSettingStateList[i];
                        //检查串口是否已经添加
                        for (int j = 0; j < dataGridViewSerialPorts.Rows.Count; j++)
                        {
                            if ((string)dataGridViewSerialPorts.Rows[j].Cells[0].Value == recvSetState.PortName)
                            {
                                index = j;
                                break;
                            }
                        }
                        //新增一个项（一行）
                        if (index == -1)
                        {
                            dataGridViewSerialPorts.Rows.Add(1);
                            index = dataGridViewSerialPorts.Rows.Count - 1;
                        }
                        else
                        {
                            if ((string)dataGridViewSerialPorts.Rows[index].Cells[1].Value == isOpened)
                                continue;
                        }
                        icol = 0;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.PortName;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.IsOpenedStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.ReceiverSN;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.ReceiverSettingStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.CORSSettingStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.RadioSettingStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.SwitchSettingStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtsectionRead.ToString();
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtsectionToSet.ToString();
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtSectionToSetStr;
                        dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.Message;
                    }
                }
                return;
            };
            this.Invoke(myEvent);
        }

        /// <summary>
        /// 更新每个端口的设置状态
        /// </summary>
        /// <param name="recvSetState"></param>
        private void SerialPortEachUpdate(ReceiverSettingState recvSetState)
        {
            // A null state has nothing to show, so no UI call is made.
            if (recvSetState == null)
            {
                return;
            }
            // Unlike the bulk refresh, this writes all eleven cells even for an open port. It then
            // selects only that row, so the grid highlights the port being processed.
            System.EventHandler myEvent =
            delegate(object o, EventArgs e)
            {
                string isOpened = Properties.Resources.strSerialPortOpened;
                int index = -1;
                int icol = 0;

                #region 算法和初始化的代码
                // Clears every row's selection first, so only this port's row ends up selected.
                for (int i = 0; i < this.dataGridViewSerialPorts.Rows.Count; i++)
                {
                    this.dataGridViewSerialPorts.Rows[i].Selected = false;
                }
                for (int i = 0; i < this.dataGridViewSerialPorts.Rows.Count; i++)
                {
                    if ((string)this.dataGridViewSerialPorts.Rows[i].Cells[0].Value == recvSetState.PortName)
                    {
                        index = i;
                        break;
                    }
                }
                if (index == -1)
                {
                    // A port that has no row yet gets a new one appended at the end.
                    this.dataGridViewSerialPorts.Rows.Add(1);
                    index = this.dataGridViewSerialPorts.Rows.Count - 1;
                }
                #endregion
                icol = 0; //防止上部有循环，固把初始化放在此处

                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.PortName;
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.IsOpenedStr;
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.ReceiverSN;
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.ReceiverSettingStr;
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.CORSSettingStr;
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.RadioSettingStr;
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.SwitchSettingStr;
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtsectionRead.ToString();
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtsectionToSet.ToString();
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.BtSectionToSetStr;
                this.dataGridViewSerialPorts.Rows[index].Cells[icol++].Value = recvSetState.Message;
                this.dataGridViewSerialPorts.Rows[index].Selected = true;
                return;
            };
            this.Invoke(myEvent);
        }

        private void ReceiverListForm_Load(object sender, EventArgs e)
        {
            // The last column, the message, fills the remaining width. The grid is then filled
            // after a fresh scan, with no device-changed reset.
            this.dataGridViewSerialPorts.Columns[this.dataGridViewSerialPorts.ColumnCount - 1].AutoSizeMode =
                DataGridViewAutoSizeColumnMode.Fill;
            ScannedSerialPortsUpdate(false);
        }

        private void dataGridViewSerialPorts_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            //This part of code is to add row number in the row header

            Rectangle rectangle = e.RowBounds;
            Point location = rectangle.Location;
            // The header rectangle is the row header width less 4 pixels, so the right-aligned
            // 1-based row number stays clear of the border.
            Rectangle rectheader = new Rectangle(location.X, e.RowBounds.Location.Y,
              this.dataGridViewSerialPorts.RowHeadersWidth - 4, e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                this.dataGridViewSerialPorts.RowHeadersDefaultCellStyle.Font,
                rectheader, this.dataGridViewSerialPorts.RowHeadersDefaultCellStyle.ForeColor,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter);

        }
    }

}
