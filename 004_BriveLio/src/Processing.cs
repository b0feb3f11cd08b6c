/*
 * Shows a two-bar progress window and runs a job delegate, given to the constructor, on its own
 * thread that starts at Load with this form as its argument. The worker reports through
 * UpdateProgress and CloseDlgEvent, which pass their work to the UI thread with BeginInvoke. The
 * Quit button sets toQuit and the static Quit as a stop request; the window aborts the thread when
 * CanQuit is set or when it closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace BriveLio
{
	/// <summary>
	/// Processing 的摘要说明。
	/// </summary>
	public class Processing : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelProcessingTotal;
		private System.Windows.Forms.ProgressBar progressBarProcessingTotal;
		private System.Windows.Forms.Label labelProcessingSingle;
		private System.Windows.Forms.ProgressBar progressBarProcessingSingle;
		private System.Windows.Forms.Button buttonQuit;

		Thread prcThread;
		//Thread of Processing
		ParameterizedThreadStart start;
		//void delegate
		public static bool Quit;

		/// <summary>
		/// toQuit is raised on any stop or close; canQuit, set by the worker through CanQuit,
		/// decides whether Quit and CloseDlgEvent may abort and close.
		/// </summary>
		private bool toQuit;
		//转到下一个任务
		private bool canQuit;
		//处理结束，可以关闭Processing窗体
		private ProcessFor processfor;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Processing));
			this.labelProcessingTotal = new System.Windows.Forms.Label();
			this.progressBarProcessingTotal = new System.Windows.Forms.ProgressBar();
			this.labelProcessingSingle = new System.Windows.Forms.Label();
			this.progressBarProcessingSingle = new System.Windows.Forms.ProgressBar();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProcessingTotal
			// 
			resources.ApplyResources(this.labelProcessingTotal, "labelProcessingTotal");
			this.labelProcessingTotal.Name = "labelProcessingTotal";
			// 
			// progressBarProcessingTotal
			// 
			resources.ApplyResources(this.progressBarProcessingTotal, "progressBarProcessingTotal");
			this.progressBarProcessingTotal.Name = "progressBarProcessingTotal";
			// 
			// labelProcessingSingle
			// 
			resources.ApplyResources(this.labelProcessingSingle, "labelProcessingSingle");
			this.labelProcessingSingle.Name = "labelProcessingSingle";
			// 
			// progressBarProcessingSingle
			// 
			resources.ApplyResources(this.progressBarProcessingSingle, "progressBarProcessingSingle");
			this.progressBarProcessingSingle.Name = "progressBarProcessingSingle";
			// 
			// buttonQuit
			// 
			resources.ApplyResources(this.buttonQuit, "buttonQuit");
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.UseVisualStyleBackColor = true;
			this.buttonQuit.Click += new System.EventHandler(this.btnProcessingQuit_Click);
			// 
			// Processing
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.progressBarProcessingSingle);
			this.Controls.Add(this.labelProcessingSingle);
			this.Controls.Add(this.progressBarProcessingTotal);
			this.Controls.Add(this.labelProcessingTotal);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Processing";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Processing_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Processing_FormClosed);
			this.Load += new System.EventHandler(this.Processing_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		ResourceManager rm = new ResourceManager(typeof(BriveLio.Properties.Resources));

		public Processing(ParameterizedThreadStart _start)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			this.start = _start;
			Quit = false;
		}

		#region properties

		public bool ToQuit
		{
			get{ return toQuit;}
			set{ toQuit = value;}
		}

		public bool CanQuit
		{
			get{ return canQuit;}
			set{ canQuit = value;}
		}

		/// <summary>
		/// Must be set before the form is shown, since Load reads it once for the title; values not
		/// listed give an empty title.
		/// </summary>
		public ProcessFor Processfor
		{
			get{ return processfor;}
			set{ processfor = value;}
		}

		#endregion

		private string GetProcessFor()
		{
			string forstr = "";
			if(processfor==ProcessFor.QUALITY_CHECKING)
			{
				forstr = rm.GetString("strQualityChecing");
			}
			else if(processfor==ProcessFor.RECEIVER_SETTING)
			{
				forstr = rm.GetString("strReceiverSetting");
			}
			else if(processfor==ProcessFor.FILES_IMPORTING)
			{
				forstr = rm.GetString("strFilesImporting");
			}
			else if(processfor==ProcessFor.RINEX_CONVERTING)
			{
				forstr = rm.GetString("strRINEXConverting");
			}
			else if(processfor == ProcessFor.FILES_COMBINING)
			{
				forstr = rm.GetString("strFilesCombining");
			}

			return forstr;
		}

		void BeginThread()
		{
			//new thread
			prcThread = new Thread(start); //列表参数 start
			// The UI culture picks the worker's resource texts, while CurrentCulture is only ever
			// zh-cn or en.
			prcThread.CurrentUICulture=
				CultureInfo.CreateSpecificCulture(ConvertDoc.GetUILanguageString());
			prcThread.CurrentCulture=CultureInfo.CreateSpecificCulture(ConvertDoc.GetThreadLanguageString());
			prcThread.Start(this);
		}

		//消息响应 for StepEvent
		//可以选择更新哪一个或者两个ProgressBar，
		//更新进度条
		public void UpdateProgress(object sender, StepEventArgs e)
		{
			EventHandler newEvent = 
				new System.EventHandler(
				delegate(object a,EventArgs b)
				{
					if(e!=null)
					{
						// Bit 0x01 selects the total bar and 0x02 the single bar: 3 updates both,
						// and 2 updates only the single bar.
						if((e.updatewhichbar&0x01)>0)
						{
							// Maximum is set before Value because ProgressBar rejects a Value
							// above its current Maximum: going from total 5 to total 10 at step 7
							// would throw in the other order.
							progressBarProcessingTotal.Maximum = e.total1;
							progressBarProcessingTotal.Value = e.step1;
							labelProcessingTotal.Text = e.prcmsg1;
						}
						if((e.updatewhichbar&0x02)>0)
						{
							progressBarProcessingSingle.Maximum = e.total2;
							progressBarProcessingSingle.Value = e.step2;
							labelProcessingSingle.Text = e.prcmsg2;
						}
					}					
				}//匿名类中的方法
			);//匿名类

			// Queues the update on the UI thread and returns at once, so the worker neither waits
			// nor touches controls.
			this.BeginInvoke(newEvent);
		}

		// 消息响应 for CloseDlgEvent
		public void CloseDlgEvent(object sender,System.EventArgs e)
		{
			EventHandler newEvent = 
				new System.EventHandler(
				delegate(System.Object a,EventArgs b)
				{
					if(canQuit)
					{
						Thread.Sleep(50);
						prcThread.Abort();
						Thread.Sleep(50);
						Close();
					}
				}//匿名类中的方法
			);//匿名类
		
			this.BeginInvoke(newEvent);		
		
		}

		#region events of windows
		private void Processing_Load(object sender, EventArgs e)
		{
			this.Text = this.GetProcessFor();
			BeginThread();			
		}

		private void Processing_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The close is not cancelled; FormClosed then aborts the worker.
			toQuit = true;
			if(canQuit)
				Close();
		}

		//最终结束处理的按键
		private void btnProcessingQuit_Click(object sender, System.EventArgs e)
		{
			toQuit = true;
			Quit = true;
			buttonQuit.Enabled = false;
			if(canQuit)
			{
				Thread.Sleep(50);
				prcThread.Abort();
				Thread.Sleep(50);
				Close();
			}
			else
			{
				// With no thread, or one that has finished, there is nothing to wait for;
				// otherwise the window stays open for CloseDlgEvent to close once CanQuit is set.
				if(prcThread == null || !prcThread.IsAlive)
				{
					Close();
				}
			}
		}

		private void Processing_FormClosed(object sender, FormClosedEventArgs e)
		{			
			toQuit = true;
			prcThread.Abort();
			Thread.Sleep(50);
		}

		#endregion	
	}


	public class StepEventArgs:EventArgs
	{
		public string prcmsg1;//消息
		public int step1;//当前进度
		public int total1;//总量

		public string prcmsg2;//消息
		public int step2;//当前进度
		public int total2;//总量

		/// <summary>
		/// The only constructor always overwrites this default of both bars.
		/// </summary>
		public int updatewhichbar = 0x03;//更新那一个处理条

		public StepEventArgs(string _prcmsg1,int _step1, int _total1,
			string _prcmsg2,int _step2, int _total2,int updateBar)
		{
			prcmsg1 = _prcmsg1;
			step1 = _step1;
			total1 = _total1;
			prcmsg2 = _prcmsg2;
			step2 = _step2;
			total2 = _total2;
			updatewhichbar = updateBar;
		}
	}
}
