/*
 * Connects to a serial device when the form loads, then repeatedly reads the device's date and
 * time into a clock display and date label. Buttons send function keys 1 to 4, execute or stop
 * commands, read up to 100 device log records into a list box, clear the device log, or save the
 * list to a text file. Every device action first calls ConnectToDevice, then one Communication
 * call, and treats any result other than 200 as failure. EnableScreen locks this form and the main
 * form's menus during an action. The one-shot tmrEnableScreen unlocks them again, while tmrCmnd
 * drives the periodic time refresh.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using FileManager;
using ErrorLogger;
using Framework.Controls;

namespace TORNEVAN
{
	public class ExternalControl : CommonForm
	{
		/// <summary>
		/// Interval in milliseconds for tmrEnableScreen, applied in ExternalControl_Load. Because a
		/// Windows Forms timer tick is posted to the message loop, the controls are re-enabled only
		/// after the click handler that started the timer has returned.
		/// </summary>
		private const int	_enableScreenTimerInterval = 1;
		private System.Windows.Forms.PictureBox picBox1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.Label lblDateTime;
		private System.Windows.Forms.PictureBox picBox2;
		private System.Windows.Forms.Label lblExCtrl;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ListBox lstLog;
		private System.Windows.Forms.Button btnLogDisp;
		private System.Windows.Forms.Button btnClrLog;
		private System.Windows.Forms.Button btnSaveLog;
		/// <summary>
		/// The designer enables this timer, but it gets no Tick handler until ExternalControl_Load
		/// connects successfully. If that first connection fails, the timer runs with nothing
		/// attached and the time is never refreshed.
		/// </summary>
		private System.Windows.Forms.Timer tmrCmnd;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// One-shot re-enable timer. It is created here rather than in InitializeComponent, and its
		/// interval and Tick handler are wired in ExternalControl_Load.
		/// </summary>
		private System.Windows.Forms.Timer tmrEnableScreen = new Timer();

		private System.Windows.Forms.ToolTip ToolTip;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Button btnF1;
		private System.Windows.Forms.Button btnF2;
		private System.Windows.Forms.Button btnF3;
		private System.Windows.Forms.Button btnF4;
		private Framework.Controls.DigitalClockCtrl timeDisp;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.ProgressBar prgLog;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.Label lblConnecting;
		private System.Windows.Forms.Button btnStop;

		public ExternalControl(Framework.Controls.Frame objFrame)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set after InitializeComponent so this colour replaces whatever the resources applied
			// to label1.
			label1.BackColor = System.Drawing.Color.FromArgb(231,237,246);
		}

		/// <summary>
		/// Runs on each tmrCmnd tick. It checks the connection, asks the device for its time, and
		/// on success switches the clock to Normal mode and shows the date and time. Every exit
		/// path, including failure and exceptions, ends in EnableScreen(true).
		/// </summary>
		private void RefreshDateTime()
		{
			try
			{
				string	errMsg	=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					EnableScreen(true);
					return;
				}

				Communication	comm	=	AppUtil.GetCommunication();

				// Seeded with the local time and passed by ref, so GetTimeNow can replace it with
				// the device's time.
				DateTime	currentDate	=	DateTime.Now;
				
				string		timeNow		=	"";
				string		dateToday	=	"";

				long	Result	=	comm.GetTimeNow(ref timeNow,
													  ref dateToday,
													  ref currentDate,
													  ref errMsg);

				// 200 is the only result accepted as success by every Communication call on this
				// form. Here, failure leaves the clock and date untouched and shows the error text
				// on the status bar.
				if  ( Result != 200 )
				{
					AppUtil.GetMainForm().StatusBar.Text	=	errMsg;
					EnableScreen(true);
					return;
				}

				timeDisp.SetClockType	=	ClockType.Normal;
				lblDate.Text			=	dateToday;
				timeDisp.CurrentTime	=	currentDate;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");
				EnableScreen(true);
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalControl));
			this.lstLog = new System.Windows.Forms.ListBox();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.pictureBox1 =			new System.Windows.Forms.PictureBox();
			this.btnLogDisp =			new System.Windows.Forms.Button();
			this.btnClrLog =			new System.Windows.Forms.Button();
			this.btnSaveLog =			new System.Windows.Forms.Button();
			this.tmrCmnd =				new System.Windows.Forms.Timer(this.components);
			this.ToolTip =				new System.Windows.Forms.ToolTip(this.components);
			this.label1 =				new System.Windows.Forms.Label();
			this.btnF1 =				new System.Windows.Forms.Button();
			this.btnF2 =				new System.Windows.Forms.Button();
			this.btnF3 =				new System.Windows.Forms.Button();
			this.btnF4 =				new System.Windows.Forms.Button();
			this.btnExecute =			new System.Windows.Forms.Button();
			this.btnStop =				new System.Windows.Forms.Button();
			this.timeDisp =				new Framework.Controls.DigitalClockCtrl();
			this.lblDate =				new System.Windows.Forms.Label();
			this.prgLog =				new System.Windows.Forms.ProgressBar();
			this.lblProgress =			new System.Windows.Forms.Label();
			this.lblConnecting =		new System.Windows.Forms.Label();
			this.SuspendLayout();

			//lstLog
			resources.ApplyResources(this.lstLog, "lstLog");
			this.lstLog.Name = "lstLog";
			this.ToolTip.SetToolTip(this.lstLog, resources.GetString("lstLog.ToolTip"));

			//saveFileDialog1
			this.saveFileDialog1.Filter = resources.GetString("saveFileDialog1.Filter");
			this.saveFileDialog1.Title = resources.GetString("saveFileDialog1.Title");

			//pictureBox1
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.ToolTip.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));

			//btnLogDisp
			resources.ApplyResources(this.btnLogDisp, "btnLogDisp");
			this.btnLogDisp.Name = "btnLogDisp";
			this.ToolTip.SetToolTip(this.btnLogDisp, resources.GetString("btnLogDisp.ToolTip"));
			this.btnLogDisp.Click +=					new System.EventHandler(this.btnLogDisp_Click);
			this.btnLogDisp.MouseMove +=				new System.Windows.Forms.MouseEventHandler(this.btnLogDisp_MouseMove);

			//btnClrLog
			resources.ApplyResources(this.btnClrLog, "btnClrLog");
			this.btnClrLog.Name = "btnClrLog";
			this.ToolTip.SetToolTip(this.btnClrLog, resources.GetString("btnClrLog.ToolTip"));
			this.btnClrLog.Click +=						new System.EventHandler(this.btnClrLog_Click);
			this.btnClrLog.MouseMove +=					new System.Windows.Forms.MouseEventHandler(this.btnClrLog_MouseMove);

			//btnSaveLog
			resources.ApplyResources(this.btnSaveLog, "btnSaveLog");
			this.btnSaveLog.Name = "btnSaveLog";
			this.ToolTip.SetToolTip(this.btnSaveLog, resources.GetString("btnSaveLog.ToolTip"));
			this.btnSaveLog.Click +=					new System.EventHandler(this.btnSaveLog_Click);
			this.btnSaveLog.MouseMove +=				new System.Windows.Forms.MouseEventHandler(this.btnSaveLog_MouseMove);

			//tmrCmnd
			this.tmrCmnd.Enabled =						true;

			//ToolTip
			this.ToolTip.AutoPopDelay =					5000;
			this.ToolTip.InitialDelay =					500;
			this.ToolTip.ReshowDelay =					50;
			
			//label1
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.ToolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));

			//btnF1
			resources.ApplyResources(this.btnF1, "btnF1");
			this.btnF1.BackColor =						System.Drawing.SystemColors.Control;
			this.btnF1.Cursor =							System.Windows.Forms.Cursors.Hand;
			this.btnF1.ForeColor =						System.Drawing.SystemColors.ControlText;
			this.btnF1.Name = "btnF1";
			this.ToolTip.SetToolTip(this.btnF1, resources.GetString("btnF1.ToolTip"));
			this.btnF1.Click +=							new System.EventHandler(this.btnF1_Click);

			//btnF2
			resources.ApplyResources(this.btnF2, "btnF2");
			this.btnF2.BackColor =						System.Drawing.SystemColors.Control;
			this.btnF2.Cursor =							System.Windows.Forms.Cursors.Hand;
			this.btnF2.ForeColor =						System.Drawing.SystemColors.ControlText;
			this.btnF2.Name = "btnF2";
			this.ToolTip.SetToolTip(this.btnF2, resources.GetString("btnF2.ToolTip"));
			this.btnF2.Click +=							new System.EventHandler(this.btnF2_Click);

			//btnF3
			resources.ApplyResources(this.btnF3, "btnF3");
			this.btnF3.BackColor =						System.Drawing.SystemColors.Control;
			this.btnF3.Cursor =							System.Windows.Forms.Cursors.Hand;
			this.btnF3.ForeColor =						System.Drawing.SystemColors.ControlText;
			this.btnF3.Name = "btnF3";
			this.ToolTip.SetToolTip(this.btnF3, resources.GetString("btnF3.ToolTip"));
			this.btnF3.Click +=							new System.EventHandler(this.btnF3_Click);

			//btnF4
			resources.ApplyResources(this.btnF4, "btnF4");
			this.btnF4.BackColor =						System.Drawing.SystemColors.Control;
			this.btnF4.Cursor =							System.Windows.Forms.Cursors.Hand;
			this.btnF4.ForeColor =						System.Drawing.SystemColors.ControlText;
			this.btnF4.Name = "btnF4";
			this.ToolTip.SetToolTip(this.btnF4, resources.GetString("btnF4.ToolTip"));
			this.btnF4.Click +=							new System.EventHandler(this.btnF4_Click);

			//btnExecute
			resources.ApplyResources(this.btnExecute, "btnExecute");
			this.btnExecute.BackColor =					System.Drawing.SystemColors.Control;
			this.btnExecute.Cursor =					System.Windows.Forms.Cursors.Hand;
			this.btnExecute.ForeColor =					System.Drawing.SystemColors.InfoText;
			this.btnExecute.Name = "btnExecute";
			this.ToolTip.SetToolTip(this.btnExecute, resources.GetString("btnExecute.ToolTip"));
			this.btnExecute.Click +=					new System.EventHandler(this.btnExecute_Click);

			//btnStop
			resources.ApplyResources(this.btnStop, "btnStop");
			this.btnStop.BackColor =					System.Drawing.SystemColors.Control;
			this.btnStop.Cursor =						System.Windows.Forms.Cursors.Hand;
			this.btnStop.ForeColor =					System.Drawing.SystemColors.ControlText;
			this.btnStop.Name = "btnStop";
			this.ToolTip.SetToolTip(this.btnStop, resources.GetString("btnStop.ToolTip"));
			this.btnStop.Click +=						new System.EventHandler(this.btnStop_Click);

			//timeDisp
			resources.ApplyResources(this.timeDisp, "timeDisp");
			this.timeDisp.BackColor =					System.Drawing.Color.Black;
			this.timeDisp.CountDownTime =				10000;
			this.timeDisp.Name = "timeDisp";
			this.timeDisp.SetClockType =				Framework.Controls.ClockType.Normal;
			this.ToolTip.SetToolTip(this.timeDisp, resources.GetString("timeDisp.ToolTip"));

			//lblDate
			resources.ApplyResources(this.lblDate, "lblDate");
			this.lblDate.BackColor =					System.Drawing.Color.Black;
			this.lblDate.ForeColor =					System.Drawing.Color.Red;
			this.lblDate.Name = "lblDate";
			this.ToolTip.SetToolTip(this.lblDate, resources.GetString("lblDate.ToolTip"));

			//prgLog
			resources.ApplyResources(this.prgLog, "prgLog");
			this.prgLog.Name = "prgLog";
			this.prgLog.Text = resources.GetString("prgLog.Text");
			this.ToolTip.SetToolTip(this.prgLog, resources.GetString("prgLog.ToolTip"));

			//lblProgress
			resources.ApplyResources(this.lblProgress, "lblProgress");
			this.lblProgress.Name = "lblProgress";
			this.ToolTip.SetToolTip(this.lblProgress, resources.GetString("lblProgress.ToolTip"));

			//lblConnecting
			resources.ApplyResources(this.lblConnecting, "lblConnecting");
			this.lblConnecting.Name = "lblConnecting";
			this.ToolTip.SetToolTip(this.lblConnecting, resources.GetString("lblConnecting.ToolTip"));

			//this
			resources.ApplyResources(this, "$this");
			this.AutoScaleBaseSize = (System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize"));
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.lblConnecting);
			this.Controls.Add(this.btnF4);
			this.Controls.Add(this.btnF3);
			this.Controls.Add(this.btnF2);
			this.Controls.Add(this.btnF1);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.prgLog);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.timeDisp);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.btnExecute);
			this.Controls.Add(this.btnLogDisp);
			this.Controls.Add(this.lstLog);
			this.Controls.Add(this.btnClrLog);
			this.Controls.Add(this.btnSaveLog);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExternalControl";
			this.ToolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load +=						new System.EventHandler(this.ExternalControl_Load);
			this.ResumeLayout(false);
			
		}
		#endregion

		/// <summary>
		/// The form holds no editable data. It reports itself as never dirty, and OnSave succeeds
		/// without writing anything.
		/// </summary>
		protected override bool OnIsDirty()
		{
			return false;
		}

		protected override bool OnSave()
		{
			return true;
		}

		/// <summary>
		/// The form stays locked while the clock and timer are shut down and the port is
		/// disconnected. A failed Disconnect is only shown on the status bar; the form still
		/// re-enables, restores the edit menu that ExternalControl_Load disabled, and closes.
		/// </summary>
		protected override void OnClose()
		{
			EnableScreen(false);

			BeforeDisconnect();

			string	errMsg	=	"";

			AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_DISCONNECT_COM");
			long	Result	=	AppUtil.GetCommunication().Disconnect(ref errMsg);

			if	( Result != 200 )
			{
				AppUtil.MDIForm.StatusBar.Text = errMsg;
			}

			EnableScreen(true);
			AppUtil.GetMainForm().DisableEditMenu(false);
			Close();
		}

		/// <summary>
		/// Ends the clock and stops and disposes tmrCmnd, so no later tick can call
		/// RefreshDateTime, which would try to reconnect. Returning true lets the disconnect go
		/// ahead.
		/// </summary>
		protected override bool OnBeforeDisconnect()
		{
			timeDisp.SetClockType	=	ClockType.End;
			timeDisp.Stop_Clock();
			tmrCmnd.Stop();
			tmrCmnd.Dispose();

			return true;
		}

		protected override void OnCommunication_Event(){}

		/// <summary>
		/// The order matters here. Controls are locked and hidden, and only the connecting label
		/// shows, before the first connection attempt. On failure the error stays in lblConnecting
		/// with the other controls hidden. On success the controls reappear and the periodic time
		/// refresh begins.
		/// </summary>
		private void ExternalControl_Load(object sender, System.EventArgs e)
		{
			try
			{
				tmrEnableScreen.Interval	=	_enableScreenTimerInterval;
				tmrEnableScreen.Tick		+=	new EventHandler(tmrEnableScreen_Tick);
				timeDisp.SetClockType		=	ClockType.End;
				EnableScreen(false);
				this.AutoScroll = true;
				AppUtil.GetMainForm().DisableEditMenu(true);

				ShowScreen(false);
				lblConnecting.Visible		=	true;
				lblConnecting.Text			=	AppUtil.GetMessage("ID_CONNECTING");

				string	errMsg		=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					lblConnecting.Text		=	errMsg;
					EnableScreen(true);
					return;
				}

				lblConnecting.Visible		=	false;
				ShowScreen(true);

				// The handler is attached only here, after a successful connection, so tmrCmnd
				// ticks do nothing until the device is reachable.
				tmrCmnd.Tick += new EventHandler(tmrCmnd_Tick);
				tmrCmnd.Start();

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		/// <summary>
		/// Writes a header line, the current time, then every list item, one per line. The file is
		/// overwritten, not appended, using the system default encoding. A new local dialog is
		/// created here, so the Filter and Title set on the field in InitializeComponent do not
		/// apply to it.
		/// </summary>
		private void btnSaveLog_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.SaveFileDialog	saveFileDialog1	=	new SaveFileDialog();

				saveFileDialog1.DefaultExt	=	AppUtil.GetMessage("ID_EX_TXT");
				saveFileDialog1.Filter		=	AppUtil.GetMessage("ID_EX_TEXT_FILES");

				if ( saveFileDialog1.ShowDialog() == DialogResult.OK &&
					 saveFileDialog1.FileName.Length > 0 )
				{
					System.IO.StreamWriter	writer	=	new System.IO.StreamWriter(saveFileDialog1.FileName,false,System.Text.Encoding.Default);

					DateTime	dt = DateTime.Now;

					writer.WriteLine(AppUtil.GetMessage("ID_EX_DATE_TIME"));
					writer.WriteLine(dt.ToString());

					for ( int i = 0 ; i < lstLog.Items.Count ; i ++ )
					{
						writer.WriteLine(lstLog.Items[i]);
					}

					writer.Close();
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
			}
		}

		/// <summary>
		/// The tooltip text is reloaded from the message resources on each mouse move over the
		/// button; the same pattern applies to the clear and save buttons.
		/// </summary>
		private void btnLogDisp_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ToolTip.SetToolTip(btnLogDisp, AppUtil.GetMessage("ID_EX_LOG_DISPLAY"));
		}

		private void btnClrLog_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ToolTip.SetToolTip(btnClrLog, AppUtil.GetMessage("ID_EX_CLEAR"));
		}

		private void btnSaveLog_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ToolTip.SetToolTip(btnSaveLog, AppUtil.GetMessage("ID_EX_SAVE_LOG"));
		}

		/// <summary>
		/// First checks the configured device name. If it is not available, the error goes to the
		/// status bar and is also appended to lstLog. Otherwise it calls Connect with the
		/// configured port settings. It returns true only when Connect returns 200, and an
		/// exception is logged and yields false with errMsg left as it was.
		/// </summary>
		private bool ConnectToDevice(ref string errMsg)
		{
			try
			{
				string deviceName	=	AppUtil.GetConfig().GetDA600DeviceName();

				if ( !AppUtil.GetCommunication().IsConnectedDevice(deviceName,ref errMsg) )
				{
					AppUtil.MDIForm.StatusBar.Text		=	errMsg;

					DisplayLog(errMsg);

					return	false;
				}

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_CONNECTING");

				FileManager.PortSettings	ps		=	AppUtil.GetConfig().GetPortSettings();

				long	Result	=	AppUtil.GetCommunication().Connect(deviceName, (uint)ps.TransmissionRate,
															   (uint)ps.DataBits, ps.GetStopBit_uint(),
															   ps.GetParity_uint(), ps.GetFlowControl_uint(),
															   0, 0, ref errMsg);

				if ( Result != 200 )
				{
					AppUtil.GetMainForm().StatusBar.Text = errMsg;
					return false;
				}

				return true;
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
			}
			
			return false;
		}

		/// <summary>
		/// Template for the F2 to F4, execute and stop buttons, which differ only in the command
		/// sent. The form is locked and a connection is made, then the command is sent and any
		/// failure is shown in a message box. The status bar then returns to ready in every case,
		/// and tmrEnableScreen unlocks the form after the handler returns.
		/// </summary>
		private void btnF1_Click(object sender, System.EventArgs e)
		{
			try
			{
				EnableScreen(false);

				string	errMsg	=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					Communication	comm	=	AppUtil.GetCommunication();

					AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_SENDING_KEY");
					long	Result	=	comm.FunctionKey((ushort) 1, ref errMsg);

					if ( Result != 200 )
					{
						AppUtil.GetMainForm().StatusBar.Text = errMsg;
						MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
				
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");

				// Unlocking is deferred to tmrEnableScreen rather than done inline. Only the catch
				// block calls EnableScreen(true) directly.
				tmrEnableScreen.Start();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		private void btnF2_Click(object sender, System.EventArgs e)
		{
			try
			{
				EnableScreen(false);

				string	errMsg	=	"";
				
				if (!ConnectToDevice(ref errMsg))
				{
					MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					Communication	comm	=	AppUtil.GetCommunication();

					AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_SENDING_KEY");
					long	Result	=	comm.FunctionKey((ushort) 2, ref errMsg);

					if ( Result != 200 )
					{
						AppUtil.GetMainForm().StatusBar.Text = errMsg;
						MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");

				tmrEnableScreen.Start();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		private void btnF3_Click(object sender, System.EventArgs e)
		{
			try
			{
				EnableScreen(false);

				string	errMsg	=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					Communication	comm	=	AppUtil.GetCommunication();

					AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_SENDING_KEY");
					long	Result	=	comm.FunctionKey((ushort) 3, ref errMsg);

					if ( Result != 200 )
					{
						AppUtil.GetMainForm().StatusBar.Text = errMsg;
						MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");

				tmrEnableScreen.Start();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		private void btnF4_Click(object sender, System.EventArgs e)
		{
			try
			{
				EnableScreen(false);

				string	errMsg	=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					Communication	comm	=	AppUtil.GetCommunication();

					AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_SENDING_KEY");
					long	Result	=	comm.FunctionKey((ushort) 4, ref errMsg);

					if ( Result != 200 )
					{
						AppUtil.GetMainForm().StatusBar.Text = errMsg;
						MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");

				tmrEnableScreen.Start();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		/// <summary>
		/// Sends Execute with argument 1; btnStop_Click sends the same command with argument 0.
		/// </summary>
		private void btnExecute_Click(object sender, System.EventArgs e)
		{
			try
			{
				EnableScreen(false);

				string	errMsg	=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					Communication	comm	=	AppUtil.GetCommunication();

					AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_SENDING_KEY");
					long	Result	=	comm.Execute((ushort) 1, ref errMsg);

					if ( Result != 200 )
					{
						AppUtil.GetMainForm().StatusBar.Text = errMsg;
						MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");

				tmrEnableScreen.Start();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		private void btnStop_Click(object sender, System.EventArgs e)
		{
			try
			{
				EnableScreen(false);

				string	errMsg	=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					Communication	comm	=	AppUtil.GetCommunication();

					AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_SENDING_KEY");
					long	Result	=	comm.Execute((ushort) 0, ref errMsg);

					if ( Result != 200 )
					{
						AppUtil.GetMainForm().StatusBar.Text = errMsg;
						MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");

				tmrEnableScreen.Start();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		/// <summary>
		/// Reads the device log into lstLog. tmrCmnd and the clock are stopped first, so no
		/// RefreshDateTime tick runs while AppUtil.DoEvents pumps messages between record reads.
		/// </summary>
		private void btnLogDisp_Click(object sender, System.EventArgs e)
		{
			try
			{
				EnableTimers(false);
				EnableScreen(false);
				string	errMsg	=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					Communication	comm	=	AppUtil.GetCommunication();

					AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_SENDING_KEY");
					UInt32	logCount	=	0;
					long	Result		=	comm.GetLogCount((ushort) 1, ref logCount, ref errMsg);

					if ( Result != 200 )
					{
						AppUtil.GetMainForm().StatusBar.Text = errMsg;
						MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					else
					{
						// The list is cleared only after GetLogCount succeeds, so a failed count
						// keeps the previous records on screen.
						lstLog.Items.Clear();

						// The progress maximum is taken from the full count before it is capped to
						// 100. For example, if the device reports 250 records, the maximum is 250,
						// the loop reads records 1 to 100, and the label ends at ( 100/100 ) while
						// the bar sits at 100 of 250.
						if (logCount > 0)
						{
							lblProgress.Visible = true;
							prgLog.Visible		= true;
							prgLog.Maximum		= (int)logCount;
							prgLog.Value		= 0;
							AppUtil.DoEvents();
						}
						
						// now read the requested number of log recs
						if (logCount > 100)
						{
							logCount = 100;
						}

						// Records are numbered from 1. The first failed read stops the loop, and
						// the records already shown stay in the list.
						for (uint i = 1; i <= logCount; i++)
						{
							lblProgress.Text	= String.Format("( {0}/{1} )",i,logCount);
							prgLog.Value		= (int)i;
							string	displayStr	=	"";

							Result = comm.GetLogInformation((ushort) 1,(ushort) i,
															  ref displayStr, ref errMsg);

							if ( Result != 200 )
							{
								AppUtil.GetMainForm().StatusBar.Text = errMsg;
								MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
								break;
							}

							DisplayLog(displayStr);
							
							AppUtil.DoEvents();
						}
						lblProgress.Visible = false;
						prgLog.Visible		= false;
						prgLog.Maximum		= 0;
						prgLog.Value		= 0;
					}
				}
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");

				tmrEnableScreen.Start();
				EnableTimers(true);
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				lblProgress.Visible = true;
				prgLog.Visible		= true;
				prgLog.Maximum		= 0;
				prgLog.Value		= 0;
				EnableScreen(true);
				EnableTimers(true);
			}
		}

		/// <summary>
		/// The Enabled check returns early while the form is locked. Cancelling the confirmation
		/// returns before anything is locked. After an OK, lstLog is cleared locally even when the
		/// connection or ClearLog fails.
		/// </summary>
		private void btnClrLog_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(!btnClrLog.Enabled)
					return;

				DialogResult	RetDiag	=	MessageBox.Show(AppUtil.GetMessage("MSG_CNFRM_LOG_CLR"),
													AppUtil.ApplicationName,
													MessageBoxButtons.OKCancel,
													MessageBoxIcon.Question);
				if ( RetDiag == DialogResult.Cancel)
				{
					return;
				}

				EnableScreen(false);

				string	errMsg	=	"";

				if (!ConnectToDevice(ref errMsg))
				{
					MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				else
				{
					Communication	comm	=	AppUtil.GetCommunication();

					AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_SENDING_KEY");

					long	Result	= comm.ClearLog(ref errMsg);

					if ( Result != 200 )
					{
						AppUtil.GetMainForm().StatusBar.Text = errMsg;
						MessageBox.Show(errMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");

				tmrEnableScreen.Start();
				lstLog.Items.Clear();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex);
				ErrorLog.Show(LogType.FILE,ex);
				EnableScreen(true);
			}
		}

		/// <summary>
		/// Unlocks the form, then stops itself, so each Start produces exactly one unlock.
		/// </summary>
		private void tmrEnableScreen_Tick(object sender, EventArgs e)
		{
			EnableScreen(true);
			tmrEnableScreen.Stop();
		}

		/// <summary>
		/// Shows or hides every control except label1, lblConnecting, prgLog and lblProgress, whose
		/// visibility the callers set themselves. DoEvents lets the change repaint before any slow
		/// device call that follows.
		/// </summary>
		private void ShowScreen(bool Show)
		{
			for(int i = 0;i < this.Controls.Count;i ++)
			{
				if(this.Controls[i] != label1 && this.Controls[i] != lblConnecting
					&& this.Controls[i] != prgLog && this.Controls[i] != lblProgress)
				{
					this.Controls[i].Visible = Show;
				}
			}
			AppUtil.DoEvents();
		}

		/// <summary>
		/// Sets the wait or default cursor and enables or disables every control except lstLog. It
		/// also toggles the main form's outlook bar, file and tools menus and toolbar. The edit
		/// toolbar buttons are disabled for both true and false.
		/// </summary>
		private void EnableScreen(bool Enable)
		{
			if(!Enable)
			{
				Cursor.Current = Cursors.WaitCursor;
			}
			else
			{
				Cursor.Current = Cursors.Default;
			}

			for(int i = 0;i < this.Controls.Count;i ++)
			{
				if(this.Controls[i] != lstLog)
				{	
					this.Controls[i].Enabled = Enable;
				}
			}

			AppUtil.GetMainForm().EnableOLBar(Enable);
			AppUtil.GetMainForm().DisableFileMenu(!Enable);	
			AppUtil.GetMainForm().DisableToolsMenu(!Enable);	
			AppUtil.GetMainForm().DisableToolbar(!Enable);
			AppUtil.GetMainForm().EnableEditToolbarButtons(false);
		}

		/// <summary>
		/// The timer is stopped while the device is queried, so a slow reply cannot let ticks pile
		/// up. The interval is reloaded from configuration on each tick, so a changed setting takes
		/// effect from the next cycle. Timer.Interval rejects values below 1.
		/// </summary>
		private void tmrCmnd_Tick(object sender, System.EventArgs e)
		{
			tmrCmnd.Stop();
			Cursor.Current	=	Cursors.WaitCursor;

			RefreshDateTime();

			tmrCmnd.Interval = (int)AppUtil.GetConfig().GetTimeSync();

			tmrCmnd.Start();
			Cursor.Current	=	Cursors.Default;
		}

		/// <summary>
		/// Starts or stops tmrCmnd and the clock together. btnLogDisp_Click uses it to pause and
		/// resume around log reading.
		/// </summary>
		private void EnableTimers(bool Start)
		{
			if(Start)
			{
				tmrCmnd.Start();
				timeDisp.Start_Clock();
			}
			else
			{
				tmrCmnd.Stop();
				timeDisp.Stop_Clock();
			}
		}

		/// <summary>
		/// Appends an item and scrolls one row when the list has grown past the visible rows,
		/// keeping the newest entry in view. For example, with Height 130 and ItemHeight 13 there
		/// are 10 visible rows. At TopIndex 0, adding an 11th item gives 0 &lt; 1, so TopIndex
		/// becomes 1. Adding a 10th item gives 0 &lt; 0, so there is no scroll.
		/// </summary>
		private void DisplayLog(string itemToBeLogged)
		{
			int	NoOfItems	=	lstLog.Height/lstLog.ItemHeight;

			lstLog.Items.Add(itemToBeLogged);
			if (lstLog.TopIndex < lstLog.Items.Count - NoOfItems)
			{
				lstLog.TopIndex = lstLog.TopIndex + 1; 
			}
		}
	}
}
