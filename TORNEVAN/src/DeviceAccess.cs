/*
 * Lists the machine's drives and, for each one, builds an import button and an export button that
 * move project files between the active project and either a device reached through the
 * communication object or a folder on a drive. Export converts the project with Scr2Bin, then
 * sends the files and resets the device, or copies them to the drive root. Import first creates a
 * new project through the NewProject dialog, then receives or copies the files into it and
 * converts them back with Bin2Scr. If any import step fails, the original project is reloaded and
 * the new project's folder is deleted. While work runs, EnableScreen(false) locks the form and the
 * main window; a one-shot timer or a finally block unlocks them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ErrorLogger;
using Framework;
using Framework.Controls.ControlListView;
using FileManager;
namespace TORNEVAN
{
	public class DeviceAccess : CommonForm
	{
		ArrayList arr = new ArrayList();
		private Framework.Controls.ControlListView.ControlListView controlListView1;

		private System.Windows.Forms.ListBox lstLog;
		private System.Windows.Forms.Button btnExport;
		private Button btnImport;
		private Label lblDev;

		/// <summary>
		/// Appended to a two-character drive prefix after a successful drive export; for a prefix
		/// of "E:" the folder created is "E:\TMP".
		/// </summary>
		private const string _tempDir = @"\TMP";
		/// <summary>
		/// One-shot timer: its first tick calls EnableScreen(true) and then stops it, so the form
		/// is re-enabled after the click handler has returned.
		/// </summary>
		private System.Windows.Forms.Timer tmrEnableScreen = new System.Windows.Forms.Timer();
		private ProgressBar prgImportExport;
		private const int _enableScreenTimerInterval = 1;
		private ContextMenu contextMenu1;
		private MenuItem menuItem1;
		/// <summary>
		/// Title and description of the tile last selected in controlListView1. They are set to the
		/// first drive on load and updated by controlListView1_Click; transfers pick their target
		/// from the clicked button's text, not from these fields.
		/// </summary>
		string _driveSelected;
		string _driveDescription;
		/// <summary>
		/// Parallel arrays built from the same drive list, so index i in both refers to the same
		/// drive and to the same row of the panel. They stay null until DeviceAccess_Load runs, and
		/// UpdateDriveList treats that as "nothing to rebuild yet".
		/// </summary>
		private Button[] ImportButtons;
		private Button[] ExportButtons;
		private Panel pnlDevices;
		private Label lblCaption;
		private System.ComponentModel.Container components;

		public DeviceAccess(Framework.Controls.Frame wFrame)
		{
			InitializeComponent();
		}

		/// <summary>
		/// DeviceAccess_Load leaves the main form's edit menu disabled, so closing turns it back on
		/// before the form closes.
		/// </summary>
		protected override void OnClose()
		{
			AppUtil.GetMainForm().DisableEditMenu(false);
			this.Close();
		}

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。　
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceAccess));
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.lblCaption = new System.Windows.Forms.Label();
            this.pnlDevices = new System.Windows.Forms.Panel();
            this.prgImportExport = new System.Windows.Forms.ProgressBar();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.controlListView1 = new Framework.Controls.ControlListView.ControlListView();
            this.lstLog = new System.Windows.Forms.ListBox();
            this.lblDev = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            resources.ApplyResources(this.contextMenu1, "contextMenu1");
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItem1
            // 
            resources.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Index = 0;
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // lblCaption
            // 
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Name = "lblCaption";
            // 
            // pnlDevices
            // 
            resources.ApplyResources(this.pnlDevices, "pnlDevices");
            this.pnlDevices.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlDevices.Name = "pnlDevices";
            // 
            // prgImportExport
            // 
            resources.ApplyResources(this.prgImportExport, "prgImportExport");
            this.prgImportExport.Name = "prgImportExport";
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.BackColor = System.Drawing.Color.Ivory;
            this.btnImport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.BackColor = System.Drawing.Color.Ivory;
            this.btnExport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // controlListView1
            // 
            resources.ApplyResources(this.controlListView1, "controlListView1");
            this.controlListView1.AutoAdjustHeight = false;
            this.controlListView1.AutoResize = false;
            this.controlListView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.controlListView1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.controlListView1.HorizontalSpacing = 5;
            this.controlListView1.ItemHeight = 72;
            this.controlListView1.ItemHorverColor = System.Drawing.Color.Snow;
            this.controlListView1.ItemNormalColor = System.Drawing.Color.White;
            this.controlListView1.ItemSelectionColor = System.Drawing.Color.WhiteSmoke;
            this.controlListView1.ItemWidth = 150;
            this.controlListView1.Name = "controlListView1";
            this.controlListView1.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.controlListView1.Selected = false;
            this.controlListView1.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(216)))), ((int)(((byte)(216)))));
            this.controlListView1.Title = "Control List View";
            this.controlListView1.VerticleSpacing = 5;
            // 
            // lstLog
            // 
            resources.ApplyResources(this.lstLog, "lstLog");
            this.lstLog.ContextMenu = this.contextMenu1;
            this.lstLog.Name = "lstLog";
            // 
            // lblDev
            // 
            resources.ApplyResources(this.lblDev, "lblDev");
            this.lblDev.Name = "lblDev";
            // 
            // DeviceAccess
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pnlDevices);
            this.Controls.Add(this.prgImportExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.controlListView1);
            this.Controls.Add(this.lstLog);
            this.Controls.Add(this.lblDev);
            this.Name = "DeviceAccess";
            this.Load += new System.EventHandler(this.DeviceAccess_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Sets up the timer and layout, fills the tile list and the button panel from the drive
		/// list, and keeps the file menu disabled and a wait cursor showing until the panel is
		/// built. The edit menu stays disabled until OnClose.
		/// </summary>
		private void DeviceAccess_Load(object sender, EventArgs e)
		{
			this.AutoScroll = true;		
			this.tmrEnableScreen.Interval = _enableScreenTimerInterval;
			this.tmrEnableScreen.Tick += new EventHandler(this.tmrEnableScreen_Tick);

			AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_BUSY");
			AppUtil.GetMainForm().DisableFileMenu(true);
			AppUtil.GetMainForm().DisableEditMenu(true);
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// The progress bar sits 5 pixels above the log, and the device panel stretches down to
			// 15 pixels above the progress bar, so the panel takes whatever height the log leaves
			// free.
			this.prgImportExport.Location = new Point(0, lstLog.Top - this.prgImportExport.Height - 5);
			pnlDevices.AutoScroll = true;
			pnlDevices.Height = prgImportExport.Top - pnlDevices.Top - 15;

			controlListView1.SelectedColor = System.Drawing.Color.FromArgb(230, 230, 230);
			controlListView1.NormalColor = System.Drawing.Color.FromArgb(230, 230, 230);
			controlListView1.ItemWidth = 150;
			controlListView1.ItemSelectionColor = Color.Cornsilk;
			controlListView1.ItemHorverColor = Color.White;
			
			// Each entry is cast to DriveInfo from this program's own namespaces, which has Letter
			// and Name; System.IO.DriveInfo has neither of these members.
			ArrayList arrDevices = AppUtil.GetDriveList();
			int i = 0;
			TileListItem _tileListItem;
			foreach (DriveInfo item in arrDevices)
			{
				_tileListItem = new TileListItem();
				_tileListItem.Title = item.Letter;
				_tileListItem.Description = item.Name;
				_tileListItem.Footer = "";
				controlListView1.Add(_tileListItem);
				// Only the first drive in the list seeds the selection fields, which matches the
				// tile selected just below.
				if(i == 0)
				{
					_driveDescription = _tileListItem.Description;
					_driveSelected = _tileListItem.Title;
				}
				_tileListItem.ImageIndex = 0;
				i++;
			}

			controlListView1.Select();
			controlListView1.Focus();
			// Index 0 is checked for null before it is selected, so an empty drive list leaves
			// nothing selected.
			if (controlListView1[0] != null)
				controlListView1[0].Selected = true;
			SuspendLayout();
			ImportButtons = new Button[arrDevices.Count];
			ExportButtons = new Button[arrDevices.Count];
			// Rows start 10 pixels from the top and step by 110, that is a 100-pixel button plus a
			// 10-pixel gap; the third drive's buttons land at y = 10 + 2 × 110 = 230. Import
			// buttons sit at x = 10 and export buttons at x = 200.
			int buttonPoint = 10;
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceAccess));
			for (int index = 0; index < arrDevices.Count; index++)
			{
				ImportButtons[index] = new Button();
				ImportButtons[index].Location = new Point(10, buttonPoint);
				ImportButtons[index].Size = new Size(170, 100);
				ImportButtons[index].Cursor = Cursors.Hand;
				ImportButtons[index].FlatStyle = FlatStyle.Flat;
				ImportButtons[index].BackColor = Color.White;
				ImportButtons[index].Text = ((DriveInfo)arrDevices[index]).Letter + "から読み込み";
				ImportButtons[index].Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
				ImportButtons[index].TextAlign = ContentAlignment.TopCenter;
				// A drive whose Letter equals the device family name message is shown under the
				// device name and with the device images. Its button text then no longer starts
				// with the letter, and this text is what the click handlers use to choose device
				// transfer over disk copy.
				if( ((DriveInfo)arrDevices[index]).Letter.Equals(AppUtil.GetMessage("ID_DEVICE_FAMILY_NAME")) )
				{
					ImportButtons[index].Text = AppUtil.GetMessage("ID_DEVICE_NAME") + "から読み込み";
					ImportButtons[index].Image = ((System.Drawing.Bitmap)(resources.GetObject("import")));
				}
				else
				{
					ImportButtons[index].Image = ((System.Drawing.Bitmap)(resources.GetObject("importCF")));
				}
				ImportButtons[index].ImageAlign = ContentAlignment.BottomCenter;
				// Every generated button shares the designer button's handlers; the handlers tell
				// drives apart only by the sender's Text.
				ImportButtons[index].Click += new EventHandler(btnImport_Click);

				ExportButtons[index] = new Button();
				ExportButtons[index].Location = new Point(200, buttonPoint);
				ExportButtons[index].Size = new Size(170,100);
				ExportButtons[index].Cursor = Cursors.Hand;
				ExportButtons[index].FlatStyle = FlatStyle.Flat;
				ExportButtons[index].BackColor = Color.White;
				ExportButtons[index].Text = ((DriveInfo)arrDevices[index]).Letter + "へ書き込み";
				ExportButtons[index].Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
				ExportButtons[index].TextAlign = ContentAlignment.TopCenter;
				if ( ((DriveInfo)arrDevices[index]).Letter.Equals(AppUtil.GetMessage("ID_DEVICE_FAMILY_NAME")) )
				{
					ExportButtons[index].Text = AppUtil.GetMessage("ID_DEVICE_NAME") + "へ書き込み";
					ExportButtons[index].Image = ((System.Drawing.Bitmap)(resources.GetObject("export")));
				}
				else
				{
					ExportButtons[index].Image = ((System.Drawing.Bitmap)(resources.GetObject("exportCF")));
				}
				ExportButtons[index].ImageAlign = ContentAlignment.BottomCenter;
				ExportButtons[index].Click += new EventHandler(btnExport_Click);
				
				buttonPoint = buttonPoint + 110;
			}
			pnlDevices.Controls.AddRange(ImportButtons);
			pnlDevices.Controls.AddRange(ExportButtons);
			ResumeLayout(true);
			// The selection handler is attached only after the tiles are added and the first one
			// is selected, so load-time selection does not reach controlListView1_Click.
			controlListView1.SelectedIndexChanged+=new SelectedIndexChangedEventHandler(controlListView1_Click);
			controlListView1.BackColor = SystemColors.Control;
			controlListView1.SelectedColor = SystemColors.Control;
			lblDev.BackColor = Color.FromArgb(231, 237, 246);
			AppUtil.GetMainForm().DisableFileMenu(false);
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_READY");
		}

		protected override void OnCommunication_Event()
		{
		}

		/// <summary>
		/// Logs the source path, then sends that file over the shared communication object. Only a
		/// result code of 200 counts as success. Failure sets the status bar and the log and
		/// returns false; an exception is written to the error log, shown, and also returns false.
		/// </summary>
		private bool SendFile(string srcFile, string destFile)
		{
			try
			{
				DisplayLog(srcFile);
				Communication comm = AppUtil.GetCommunication();
				string errMsg = "";
				if(200L != comm.SendFile(srcFile, ref errMsg))
				{//送信
					AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_EXP_FSEND_FAIL")+ ":" + errMsg;
					DisplayLog(AppUtil.GetMessage("ID_EXP_FSEND_FAIL")+ ":" + errMsg);
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
			}
			return false;
		}
		
		/// <summary>
		/// Mirror of SendFile for receiving: it passes both paths to the communication object's
		/// ReceiveFile, and only a result of 200 returns true. On failure the status bar shows the
		/// raw error text while the log gets the prefixed message.
		/// </summary>
		private bool ReceiveFile(string srcFile, string destFile)
		{
			try
			{
				DisplayLog(srcFile);
				Communication comm = AppUtil.GetCommunication();
				string errMsg = "";
				if(200L != comm.ReceiveFile(srcFile, destFile, ref errMsg))
				{//受信
					AppUtil.MDIForm.StatusBar.Text = errMsg;
					DisplayLog(AppUtil.GetMessage("ID_EXP_FRCV_FAIL")+ ":" + errMsg);
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
			}
			return false;
		}

		/// <summary>
		/// Copies each FPath's source to its destination, overwriting files that already exist. It
		/// stops at the first missing source and returns false with the progress bar reset to 0. On
		/// an exception it returns false and puts the exception message in errMsg.
		/// </summary>
		private bool CopyFiles(ArrayList fileList, ref string errMsg)
		{
			try
			{
				foreach (FPath item in fileList)
				{
					FileInfo srcFile = new FileInfo(item.sourcePath);
					FileInfo dstFile = new FileInfo(item.destPath);
					if(!srcFile.Exists)
					{
						string errStr = string.Format(AppUtil.GetMessage("ID_FILE_NOT_FOUND"), item.sourcePath);
						DisplayLog(errStr);
						prgImportExport.Value = 0;
						return false;
					}
					// When the destination file does not exist yet, its folder is created first,
					// because CopyTo throws if the target directory is missing.
					if(!dstFile.Exists)
					{
						Directory.CreateDirectory(dstFile.DirectoryName);
					}
					srcFile.CopyTo(item.destPath, true);
					DisplayLog(srcFile.Name);
					// Each file adds 90 / Count using integer division, and the bar is set to 100
					// only after the loop ends. With 7 files each step is 12; starting from the 10
					// that export sets, the bar reaches 94 before the final 100. An empty list
					// skips the loop, so there is no division by zero.
					prgImportExport.Value = prgImportExport.Value + (90 / fileList.Count);
					// Lets the form repaint the log and the progress bar between files while the
					// copy runs on the UI thread.
					AppUtil.DoEvents();
				}
				prgImportExport.Value = 100;
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
				errMsg = ex.Message;
			}
			return false;
		}

		/// <summary>
		/// Checks that the configured device is present, then connects using the stored port
		/// settings. It returns true only when Connect returns 200. A missing device or a failed
		/// connect is reported in the status bar and the log; an exception is logged and shown.
		/// </summary>
		private bool ConnectToDevice()
		{
			try
			{

				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_CONNECTING");

				string errMsg = "";
				string deviceNamePath = AppUtil.GetConfig().GetDA600DeviceName();
				//デバイスチェック
				if (!AppUtil.GetCommunication().IsConnectedDevice(deviceNamePath, ref errMsg))
				{
					AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_NODEVICE");
					DisplayLog(AppUtil.GetMessage("ID_NODEVICE"));
					return false;
				}
				
				PortSettings setting = AppUtil.GetConfig().GetPortSettings();
				long res = AppUtil.GetCommunication().Connect(deviceNamePath,
					(uint)setting.TransmissionRate,
					(uint)setting.DataBits,
					setting.GetStopBit_uint(),
					setting.GetParity_uint(),
					setting.GetFlowControl_uint(),0,0,
					ref errMsg);
				if (200L != res)
				{
					AppUtil.MDIForm.StatusBar.Text = errMsg;
					DisplayLog(errMsg);
					return false;
				}
				return true; 
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
			}
			return false;
		}

		/// <summary>
		/// Adds a line to the log and scrolls it down one row once the list holds more items than
		/// fit. For example, a 130-pixel list with 13-pixel items shows 10 rows, so adding the 11th
		/// item moves TopIndex from 0 to 1 and the newest line stays in view.
		/// </summary>
		private void DisplayLog(string itemToBeLogged)
		{
			int visibleItems = lstLog.Height / lstLog.ItemHeight;
			
			lstLog.Items.Add(itemToBeLogged);
			
			if (lstLog.TopIndex < (lstLog.Items.Count - visibleItems))
				lstLog.TopIndex = lstLog.TopIndex + 1;
		}

		/// <summary>
		/// Toggles every direct child of the form except the log, so the log can still be scrolled
		/// and cleared from its context menu while busy. It also toggles the main form's outline
		/// bar, file menu, tools menu and toolbar; the Disable* calls take the inverted flag.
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
			for(int cnt = 0; cnt < this.Controls.Count; cnt++)
			{
				if(this.Controls[cnt] != this.lstLog)
				{
					this.Controls[cnt].Enabled = Enable;			
				}
			}
			//外部制御をEnable/Disableにする
			AppUtil.GetMainForm().EnableOLBar(Enable);
			AppUtil.GetMainForm().DisableFileMenu(!Enable);
			AppUtil.GetMainForm().DisableToolsMenu(!Enable);
			AppUtil.GetMainForm().DisableToolbar(!Enable);		
		}

		/// <summary>
		/// Exports the active project to the drive or device named by the clicked button's text. It
		/// asks for confirmation, locks the screen, and converts the project with Scr2Bin. It then
		/// either sends the files and resets the device, or copies them to the drive root. Every
		/// failure leaves the switch with break, so the timer below still re-enables the screen.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			try
			{
				// btnExport is one of the children that EnableScreen(false) disables, so a click
				// that arrives while a transfer holds the form is ignored.
				if(btnExport.Enabled == false)
				{
					return;
				}
				if(System.Windows.Forms.DialogResult.Cancel == MessageBox.Show(AppUtil.GetMessage("MSG_CNFRM_EXPORT"),AppUtil.ApplicationName, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question))
				{
					return;
				}

				string errMsg = "";
				EnableScreen(false);
				prgImportExport.Maximum = 100;
				prgImportExport.Value = 0;
				// A null text shows the "select a drive" error; any other text starts the export.
				switch(((Button)sender).Text)
				{
					case null:
						string messStr = AppUtil.GetMessage("ID_SELECT_DRIVE");
						AppUtil.MDIForm.StatusBar.Text = "";
						MessageBox.Show(messStr, AppUtil.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						break;
					default:
						DisplayLog(AppUtil.GetMessage("ID_EXP_BIN"));
						AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_EXP_BIN");
						//
						// SCR -> BIN(COM300用のみ)
						//
						if(!AppUtil.GetActiveProject().Scr2Bin(ref errMsg))
						{
							//
							//失敗時Exit
							//
							DisplayLog(errMsg);
							AppUtil.MDIForm.StatusBar.Text = errMsg;
						}
						else
						{
							// After Scr2Bin succeeds the bar shows 10; the file loop then adds up
							// to 90 more.
							prgImportExport.Value = 10;
							
							ArrayList fileList;
							//デバイスへ転送
							if(((Button)sender).Text.StartsWith(AppUtil.GetMessage("ID_DEVICE_FAMILY_NAME")))
							{
								//export path
								fileList = AppUtil.GetActiveProject().GetExportPath(@"");
								//send file
								DisplayLog(AppUtil.GetMessage("MSG_OCM_EXPORTING"));
								// The device path passes an empty base to GetExportPath; the drive
								// path below passes the drive root instead.
								AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("MSG_OCM_EXPORTING");
								//デバイスへ接続
								if(!ConnectToDevice())
								{
									//失敗時 Exit
									prgImportExport.Value = 0;
									break;
								}
								//送信
								int i = 0;
								// i is declared outside the loop so the check after the loop can
								// tell whether every file was sent (i == Count) or the loop
								// stopped early on a failure.
								for(i = 0; i < fileList.Count; i++)
								{
									FPath path = (FPath)fileList[i];
									if(!SendFile(path.sourcePath, path.destPath))
									{
										prgImportExport.Value = 0;
										break;
									}
									prgImportExport.Value = prgImportExport.Value + (90 / fileList.Count);
									AppUtil.DoEvents();
								}
								if(i == fileList.Count)
								{//送信正常終了
									AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_RESET_COM");
									// After a full send, the success path issues a system reset
									// instead of calling Disconnect. The success message and the
									// 100 on the bar follow only when the reset returns 200.
									if(200L != AppUtil.GetCommunication().SystemResetAsync(ref errMsg))
									{
										DisplayLog(errMsg);
										AppUtil.MDIForm.StatusBar.Text = errMsg;
										prgImportExport.Value = 0;
										break;
									}
									prgImportExport.Value = 100;
									DisplayLog(AppUtil.GetMessage("ID_EXP_SEND_OK"));
									AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_EXP_SEND_OK");
									prgImportExport.Value = 0;
								}
								else
								{//送信失敗
									// After a partial send, the link is closed with Disconnect,
									// and only a failed Disconnect changes the status text again.
									AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_DISCONNECT_COM");
									if(200L != AppUtil.GetCommunication().Disconnect(ref errMsg))
									{
										AppUtil.MDIForm.StatusBar.Text = errMsg;
									}
								}
							}
							else//直接ディスクに転送
							{
								// The first two characters of the button text are taken as the
								// drive prefix. If a drive's Letter is "E:", the text "E:へ書き込み"
								// gives "E:", and the root checked is "E:\".
								string insertPath = ((Button)sender).Text.Substring(0, 2);
								DirectoryInfo destDir = new DirectoryInfo(insertPath + @"\");
								// A missing root, for example no media in the drive, only logs a
								// prompt to insert a disk and ends the export.
								if( false == destDir.Exists)
								{
									DisplayLog( String.Format(AppUtil.GetMessage("ID_INSERT_DISK"), insertPath));
									AppUtil.MDIForm.StatusBar.Text = "";
									prgImportExport.Value = 0;
									break;
								}
								//Path取得
								fileList = AppUtil.GetActiveProject().GetExportPath(insertPath+ @"\");
								//ファイルコピー
								DisplayLog(AppUtil.GetMessage("ID_EXP_COPY"));
								AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_EXP_COPY");
								if(!CopyFiles(fileList, ref errMsg))
								{
									DisplayLog(AppUtil.GetMessage("ID_EXP_COPY_FAIL"));
									AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_EXP_COPY_FAIL");
									prgImportExport.Value = 0;
								}
								else
								{
									//tmpディレクトリ作成
									string tmpDir = insertPath + _tempDir;
									// The TMP folder is created on the target drive only after
									// every file has been copied.
									if(!Directory.Exists(tmpDir))
									{
										Directory.CreateDirectory(tmpDir);
									}
									DisplayLog(AppUtil.GetMessage("ID_EXP_SEND_OK"));
									AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_EXP_SEND_OK");
									prgImportExport.Value = 0;
								}								
							}
						}
						break;		
				}
				// Re-enabling is deferred to the timer's first tick instead of happening here.
				tmrEnableScreen.Start();
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
				// On an exception the screen is re-enabled at once, because the timer start above
				// was skipped.
				EnableScreen(true);
				AppUtil.MDIForm.StatusBar.Text = "";
				prgImportExport.Value = 0;
			}

		}

		/// <summary>
		/// Imports into a freshly created project. The original project file path is worked out
		/// before the try block so the catch can reload it. Cancel in the NewProject dialog returns
		/// with nothing changed, and Abort reloads the original. After that, any failure rolls back
		/// by reloading the original and deleting the new project's folder. The finally block
		/// re-enables the screen on every exit.
		/// </summary>
		private void btnImport_Click(object sender, EventArgs e)
		{
			//元のプロジェクトパス
			string projectPath = AppUtil.GetMainForm().GetActiveProject().GetProjectFile().ProjectPath;
			//プロジェクトファイル名
			string projectFileName = AppUtil.GetMainForm().GetActiveProject().GetProjectFile().ProjectName
				+ FileManagerUtil.ProjectExt;
			//プロジェクトファイルへのパス
			string origPath = Path.Combine(projectPath, projectFileName);
			// Becomes true once NewProject has made a new project active. The catch block rolls
			// back only while this is true, so an exception raised before then, or inside the
			// rollback below, does not trigger a second rollback.
			bool newProjectCreated = false;
			//プロジェクトファイル読み込み失敗時に
			//NewProjectが前プロジェクトの家庭を使用し
			//処理できない為、フルパスで処理Pathを作成

			try
			{
				if(btnImport.Enabled == false)
				{
					return;
				}

				if(System.Windows.Forms.DialogResult.Cancel == MessageBox.Show(AppUtil.GetMessage("MSG_CNFRM_IMPORT"), AppUtil.ApplicationName, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question))
				{
					return;
				}

				string errMsg = "";
				EnableScreen(false);
				bool importSuccessful = true;

				//新規プロジェクト作成
				NewProject dlg = new NewProject(false);
				// The dialog switches the active project, so from this point GetActiveProject
				// returns the new project and not the one whose path is held in origPath.
				DialogResult res = dlg.ShowDialog();
				if (res == DialogResult.Cancel)
				{
					return;
				}
				else if (res == DialogResult.Abort)
				{
					//プロジェクトファイル読み込みに失敗

					//復旧　表示、キャンセルを判断しない
					//復旧しないと(NewProjectで前プロジェクト読み込んでいる為)
					//作業プロジェクトが消えてしまう
					RestoreProject(origPath);
					return;
				}
				newProjectCreated = true;
				
				prgImportExport.Maximum = 100;
				prgImportExport.Value = 0;
				switch(((Button)sender).Text)
				{
					case null:
						string messStr = AppUtil.GetMessage("ID_SELECT_DRIVE");
						AppUtil.MDIForm.StatusBar.Text = "";
						AppUtil.MDIForm.StatusBar.Text = "";
						MessageBox.Show(messStr, AppUtil.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						break;
					default:
					
						// Unlike export, there is no conversion before the transfer: the files are
						// brought in first and Bin2Scr runs afterwards.
						ArrayList fileList;
						//デバイスから転送
						if(((Button)sender).Text.StartsWith(AppUtil.GetMessage("ID_DEVICE_FAMILY_NAME")))
						{
							//ImportPath取得
							fileList = AppUtil.GetActiveProject().GetImportPath(@"A:\");
							//ファイル受信
							DisplayLog(AppUtil.GetMessage("ID_IMP_RCV"));
							AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_IMP_RCV");
							if(!ConnectToDevice())
							{
								importSuccessful = false;
								break;
							}
							int i;
							for(i = 0; i < fileList.Count; i++)
							{
								FPath path = (FPath)fileList[i];
								if(!ReceiveFile(path.sourcePath, path.destPath))
								{
									//失敗時exit
									importSuccessful = false;
									prgImportExport.Value = 0;
									break;
								}
								prgImportExport.Value = prgImportExport.Value + (90 / fileList.Count);
								AppUtil.DoEvents();
							}
							// Disconnect runs after the receive loop whether or not every file
							// arrived, and only then does a failure leave the switch.
							AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_DISCONNECT_COM");
							if(200L != AppUtil.GetCommunication().Disconnect(ref errMsg))
							{
								AppUtil.MDIForm.StatusBar.Text = errMsg;
							}
							if(!importSuccessful)
							{
								break;
							}
						}
						else//別ドライブから転送  
						{
							// Same two-character prefix rule as export; here the root must exist
							// as the source of the copy.
							string insertPath = ((Button)sender).Text.Substring(0, 2);
							DirectoryInfo srcDir = new DirectoryInfo(insertPath + @"\");
							if( false == srcDir.Exists)
							{
								DisplayLog( string.Format(AppUtil.GetMessage("ID_INSERT_DISK"), insertPath));
								AppUtil.MDIForm.StatusBar.Text = "";
								importSuccessful = false;
								break;
							}
							//Path取得
							fileList = AppUtil.GetActiveProject().GetImportPath(insertPath + @"\");
							//ファイルコピー
							DisplayLog(AppUtil.GetMessage("ID_IMP_COPY"));
							AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_IMP_RCV");
							if(!CopyFiles(fileList, ref errMsg))
							{
								DisplayLog(AppUtil.GetMessage("ID_IMP_COPY_FAIL"));
								AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_IMP_COPY_FAIL");
								//失敗時 Exit
								importSuccessful = false;
								break;
							}
						}			
						//BIN -> SCR(COM300用のみ)
						DisplayLog(AppUtil.GetMessage("ID_IMP_BIN"));
						AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_IMP_BIN");
						// Bin2Scr runs for both sources once every file has been received or
						// copied; failure marks the import as failed so the rollback below runs.
						if(!AppUtil.GetActiveProject().Bin2Scr(ref errMsg))
						{
							prgImportExport.Value = 0;
							DisplayLog(errMsg);
							AppUtil.MDIForm.StatusBar.Text = errMsg;
							//失敗時 Exit
							importSuccessful = false;
						}
						else
						{
							//STXファイルを再読み込みしておく
							AppUtil.GetActiveProject().GetSetUPFile().Refresh();
							// The project's file objects are refreshed from disk so they reflect
							// the files just imported and converted.
							AppUtil.GetActiveProject().GetScheduleFile().Refresh();
							AppUtil.GetActiveProject().GetPlaylistFile().Refresh();
							AppUtil.GetActiveProject().GetKeyFile().Refresh();
							AppUtil.GetActiveProject().GetPatternFile().Refresh();
							AppUtil.GetActiveProject().GetPatternCommentFile().Refresh(); // STBファイル読込
							AppUtil.GetActiveProject().GetYearFile().Refresh();

							prgImportExport.Value = 100;
							DisplayLog(AppUtil.GetMessage("ID_IMP_OK"));
							AppUtil.MDIForm.StatusBar.Text = AppUtil.GetMessage("ID_IMP_OK");
							prgImportExport.Value = 0;
						}
						break;
				}

				if(!importSuccessful)//最後に全ての処理が正常終了していない場合
				{
					// The new project's folder must be read before RestoreProject, because
					// afterwards the active project is the original one and this path would point
					// at its folder instead. newProjectCreated is cleared first so the catch does
					// not roll back again if the rollback itself throws.
					string createPath = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
					newProjectCreated = false;
					RestoreProject(origPath);
					// Deletes the new project's whole folder tree.
					Directory.Delete(createPath, true);
				}

				tmrEnableScreen.Start();
			}
			catch (Exception ex)
			{
				// Same rollback as a normal failure, for exceptions thrown while the new project
				// is active.
				if (newProjectCreated)
				{
					string createPath = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
					RestoreProject(origPath);
					Directory.Delete(createPath, true);
				}

				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
				prgImportExport.Value = 0;
				AppUtil.MDIForm.StatusBar.Text = "";
			}
			finally
			{
				// Runs on every exit, including the early returns for Cancel and Abort; after a
				// completed import the timer calls EnableScreen(true) once more, which repeats the
				// same state.
				EnableScreen(true);
			}
		}

		private void contextMenu1_Popup(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The log's only context-menu item empties the log.
		/// </summary>
		private void menuItem1_Click(object sender, EventArgs e)
		{
			lstLog.Items.Clear();
		}

		/// <summary>
		/// Records the tapped tile's title and description; a null tile leaves the previous
		/// selection unchanged.
		/// </summary>
		private void controlListView1_Click(object sender, TileListItem t)
		{			
			if (t != null)
			{
				_driveDescription = t.Description;
				_driveSelected = t.Title;
			}
		}

		/// <summary>
		/// 親クラスのメソッドのオーバーライド 各画面でDevice change時の動作を記述
		/// </summary>
		protected override void OnDeviceChanged()
		{
			// A device change rebuilds only the button panel; the tile list and the selection
			// fields keep the values they had.
			UpdateDriveList();
		}

		/// <summary>
		/// Drive一覧を更新
		/// </summary>
		public void UpdateDriveList()
		{
			// Returns until DeviceAccess_Load has built buttons, and also when the last drive list
			// was empty.
			if (ImportButtons == null || ImportButtons.Length == 0)  return;
			SuspendLayout();

			// The old buttons are taken out of the panel before the arrays are replaced, so no
			// stale drive stays clickable.
			for (int i = 0; i < ImportButtons.Length; i++)
			{
				pnlDevices.Controls.Remove(ImportButtons[i]);
				pnlDevices.Controls.Remove(ExportButtons[i]);
			}


			// Rebuilds the buttons with the same layout, captions, images and handlers as
			// DeviceAccess_Load, so both copies must be kept in step when either one changes.
			ArrayList arrDevices = AppUtil.GetDriveList();
			ImportButtons = new Button[arrDevices.Count];
			ExportButtons = new Button[arrDevices.Count];
			int buttonPoint = 10;
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceAccess));
			for (int index = 0; index < arrDevices.Count; index++)
			{
				ImportButtons[index] = new Button();
				ImportButtons[index].Location = new Point(10, buttonPoint);
				ImportButtons[index].Size = new Size(170, 100);
				ImportButtons[index].Cursor = Cursors.Hand;
				ImportButtons[index].FlatStyle = FlatStyle.Flat;
				ImportButtons[index].BackColor = Color.White;
				ImportButtons[index].Text = ((DriveInfo)arrDevices[index]).Letter + "から読み込み";
				ImportButtons[index].Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
				ImportButtons[index].TextAlign = ContentAlignment.TopCenter;
				if( ((DriveInfo)arrDevices[index]).Letter.Equals(AppUtil.GetMessage("ID_DEVICE_FAMILY_NAME")) )
				{
					ImportButtons[index].Text = AppUtil.GetMessage("ID_DEVICE_NAME") + "から読み込み";
					ImportButtons[index].Image = ((System.Drawing.Bitmap)(resources.GetObject("import")));
				}
				else
				{
					ImportButtons[index].Image = ((System.Drawing.Bitmap)(resources.GetObject("importCF")));
				}
				ImportButtons[index].ImageAlign = ContentAlignment.BottomCenter;
				ImportButtons[index].Click += new EventHandler(btnImport_Click);

				ExportButtons[index] = new Button();
				ExportButtons[index].Location = new Point(200, buttonPoint);
				ExportButtons[index].Size = new Size(170,100);
				ExportButtons[index].Cursor = Cursors.Hand;
				ExportButtons[index].FlatStyle = FlatStyle.Flat;
				ExportButtons[index].BackColor = Color.White;
				ExportButtons[index].Text = ((DriveInfo)arrDevices[index]).Letter + "へ書き込み";
				ExportButtons[index].Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
				ExportButtons[index].TextAlign = ContentAlignment.TopCenter;
				if ( ((DriveInfo)arrDevices[index]).Letter.Equals(AppUtil.GetMessage("ID_DEVICE_FAMILY_NAME")) )
				{
					ExportButtons[index].Text = AppUtil.GetMessage("ID_DEVICE_NAME") + "へ書き込み";
					ExportButtons[index].Image = ((System.Drawing.Bitmap)(resources.GetObject("export")));
				}
				else
				{
					ExportButtons[index].Image = ((System.Drawing.Bitmap)(resources.GetObject("exportCF")));
				}
				ExportButtons[index].ImageAlign = ContentAlignment.BottomCenter;
				ExportButtons[index].Click += new EventHandler(btnExport_Click);

				buttonPoint = buttonPoint + 110;
			}
			pnlDevices.Controls.AddRange(ImportButtons);
			pnlDevices.Controls.AddRange(ExportButtons);
			ResumeLayout(true);
		}

		/// <summary>
		/// Stopping right after the first tick makes the timer fire once for each Start.
		/// </summary>
		private void tmrEnableScreen_Tick(object sender, System.EventArgs e)
		{
			EnableScreen(true);
			tmrEnableScreen.Stop();
		}

		/// <summary>
		///プロジェクトの読み込みなど
		/// </summary>
		/// <param name="path"></param>
		private void RestoreProject(string path)
		{

			// Reloads the project at path and then refreshes each of its seven file objects, so
			// the screens read the reloaded project's data. It is used by both import rollbacks
			// and by the Abort case of the NewProject dialog.
			AppUtil.GetMainForm().LoadProject(path, false);
			AppUtil.GetActiveProject().GetSetUPFile().Refresh();
			AppUtil.GetActiveProject().GetScheduleFile().Refresh();
			AppUtil.GetActiveProject().GetPlaylistFile().Refresh();
			AppUtil.GetActiveProject().GetKeyFile().Refresh();
			AppUtil.GetActiveProject().GetPatternFile().Refresh();
			AppUtil.GetActiveProject().GetPatternCommentFile().Refresh(); // STBファイル読み込み
			AppUtil.GetActiveProject().GetYearFile().Refresh();
		}
	}
}
