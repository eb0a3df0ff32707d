/*
 * A hidden form (zero opacity, not in the taskbar) receives results through window message 0x8001,
 * whose WParam points to a JCCPResult. WndProc copies that result into _result, allocating its own
 * buffer, then logs it to the list box. It signals the shared AutoResetEvent and only then frees
 * the sender's result. The same event is also set once in CommWindow_Load, so a waiting thread
 * learns the window is ready before any result arrives. GetResult hands back the stored copy,
 * whose buffer stays owned by this window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Framework;

namespace TORNEVAN
{
	public class CommWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplied by the creator and set once on load and once per received result, so a waiter
		/// wakes once for each.
		/// </summary>
		private System.Threading.AutoResetEvent _autoEvent;					// auto sent event
		[MarshalAs(UnmanagedType.Struct)]
		private JCCPResult	_result = new JCCPResult();						// JCCPResult memory

		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.ComponentModel.Container components = null;

		// -------------------------------------------------------------------
		// name : CommWindow
		// desc : constructor of CommWindow
		// -------------------------------------------------------------------
		public CommWindow(AutoResetEvent autoEvent)
		{
			// Required for designer support
			InitializeComponent();

			_autoEvent = autoEvent;

			// allow access to controls from other threads
			Control.CheckForIllegalCrossThreadCalls = false;

		}

		// -------------------------------------------------------------------
		// name : Dispose
		// desc : Clean up any resources being used.
		// -------------------------------------------------------------------		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		

		// -------------------------------------------------------------------
		// name : InitializeComponent
		// desc : initialization of main dialog.
		// -------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.ContextMenu = this.contextMenu1;
			this.listBox1.Location = new System.Drawing.Point(8, 16);
			this.listBox1.Name = "listBox1";
			this.listBox1.ScrollAlwaysVisible = true;
			this.listBox1.Size = new System.Drawing.Size(408, 316);
			this.listBox1.TabIndex = 0;
			// 
			// contextMenu1
			// 
			this.contextMenu1
				.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																			this.menuItem1
																		});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Clear";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// CommWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 342);
			this.Controls.Add(this.listBox1);
			this.Name = "CommWindow";
			this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.Text = "Communication Window";
			this.Load += new System.EventHandler(this.CommWindow_Load);
			this.ResumeLayout(false);

		}
		
		// -------------------------------------------------------------------
		// name : CommWindow_Load
		// desc : event function executed on Dialog loading
		// -------------------------------------------------------------------
		private void CommWindow_Load(object sender, System.EventArgs e)
		{
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			unsafe
			{
				// Starting with a null buffer and zero size lets the first 0x8001 message skip the
				// free step.
				_result.lpBuffer = null;
				_result.ulBufferSize = 0;
			}

			// Event Set
			_autoEvent.Set();
		}


		// -------------------------------------------------------------------
		// name : LogResult
		// desc : log JCCPResult
		// -------------------------------------------------------------------
		unsafe private void LogResult()
		{
			// Date & Time
			System.DateTime dt = System.DateTime.Now;
			String strLogStart = "--------- Data Received at: " + dt.ToString("d");
			listBox1.Items.Add(strLogStart);

			// Result
			String strResult = "Result : " + _result.ulResult.ToString();
			listBox1.Items.Add(strResult);

			// Command ID
			String strCommandID = "Command ID : " + _result.resultHeader.ulCommandID.ToString();
			listBox1.Items.Add(strCommandID);

			// Request ID
			String strRequestID = "Request ID : " + _result.resultHeader.ulRequestID.ToString();
			listBox1.Items.Add(strRequestID);

			// Service ID
			String strServiceID = "Service ID : " + _result.resultHeader.ulServiceID.ToString();
			listBox1.Items.Add(strServiceID);

			// Buffer Size
			String strBufferSize = "Buffer Size : " + _result.ulBufferSize.ToString();
			listBox1.Items.Add(strBufferSize);

			// Buffer
			String strBuffer = "Buffer : ";
			// Bytes are appended with no separator, and a zero size leaves the line as just
			// "Buffer : ".
			for(int i = 0 ; i < _result.ulBufferSize ; i++)
			{
				byte* pBuffer = (byte*)_result.lpBuffer;
				byte ucData = pBuffer[i];
				strBuffer += ucData.ToString("0:00");
			}
			listBox1.Items.Add(strBuffer);
		}


		// -------------------------------------------------------------------
		// name : WndProc
		// desc : message handler of Communication Window
		// -------------------------------------------------------------------
		[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand,Name="FullTrust")]
		unsafe protected override void WndProc(ref Message msg)
		{			
			switch(msg.Msg)
			{																
				// WParam must hold a pointer to a JCCPResult in the sender's memory, valid until
				// FreeResult below.
				case 0x8001 :		// receive event
					// Result Memory Free
					if(_result.lpBuffer != null)
					{
						// Releases the copy from the previous message, so a result obtained
						// earlier from GetResult must not use its buffer after a new message
						// arrives.
						Memory.Free(_result.lpBuffer);
						_result.lpBuffer = null;
						_result.ulBufferSize = 0;
					}

					// JCCPResult Data Set Copy
					JCCPResult* pResult = (JCCPResult*)msg.WParam.ToPointer();
					_result.ulResult = pResult->ulResult;
					_result.ulBufferSize = pResult->ulBufferSize;
					_result.resultHeader = pResult->resultHeader;
					// The buffer is deep-copied because the sender's memory is released at the end
					// of this case.
					if(pResult->ulBufferSize > 0 && pResult->lpBuffer != null)
					{
						_result.lpBuffer = Memory.Alloc((int)pResult->ulBufferSize);
						Memory.Copy(pResult->lpBuffer, _result.lpBuffer, (int)pResult->ulBufferSize);
					}

					// Result Log
					this.LogResult();

					// Event Set
					_autoEvent.Set();

					// Result Free
					String strOutMsg = "";
					// This runs last because pResult is still read above; after it, only the local
					// copy may be used.
					AppUtil.GetCommunication().FreeResult(pResult, ref strOutMsg);
				
					break;
			}

			// Every message, including 0x8001, is still passed on to the base handler.
			base.WndProc(ref msg);
		}


		// -------------------------------------------------------------------
		// name : GetResult
		// desc : get result
		// -------------------------------------------------------------------
		unsafe public JCCPResult GetResult()
		{
			// The struct is returned by value, but its lpBuffer still points to memory this window
			// frees on the next message.
			return _result;
		}


		// -------------------------------------------------------------------
		// name : menuItem1_Click
		// desc : event function executed on clicked menuItem1
		// -------------------------------------------------------------------
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Only the visible log is cleared; the stored _result is unchanged.
			listBox1.Items.Clear();
		}
	}
}
