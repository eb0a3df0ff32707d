using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORNEVAN
{
	/// <summary>
	/// Question box for a run of items: Yes = this one, OK = yes to all, No = skip this one,
	/// Cancel = stop. One instance may be shown again with a new Message.
	/// </summary>
	public class MessageBoxEx : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button btnYes;
		private System.Windows.Forms.Button btnYesToAll;
		private System.Windows.Forms.Button btnNo;
		private System.Windows.Forms.Button btnCancel;

		public string Title
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		public string Message
		{
			get { return lblMessage.Text; }
			set
			{
				lblMessage.Text = value;
				ArrangeControls();
			}
		}

		// -------------------------------------------------------------------
		// name : MessageBoxEx
		// desc : constructor of MessageBoxEx
		// -------------------------------------------------------------------
		public MessageBoxEx()
		{
			InitializeComponent();
		}

		// -------------------------------------------------------------------
		// name : Show
		// desc : shows message with title over owner and returns the answer
		// -------------------------------------------------------------------
		public static DialogResult Show(IWin32Window owner, string message, string title)
		{
			using(MessageBoxEx box = new MessageBoxEx())
			{
				box.Title = title;
				box.Message = message;
				return box.ShowDialog(owner);
			}
		}

		// -------------------------------------------------------------------
		// name : InitializeComponent
		// desc : initialization of the dialog
		// -------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnYesToAll = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// picIcon
			// 
			this.picIcon.Image = SystemIcons.Question.ToBitmap();
			this.picIcon.Location = new System.Drawing.Point(16, 16);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.TabStop = false;
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(60, 16);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(336, 32);
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(88, 24);
			this.btnYes.TabIndex = 0;
			this.btnYes.Text = "Yes";
			// 
			// btnYesToAll
			// 
			this.btnYesToAll.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnYesToAll.Name = "btnYesToAll";
			this.btnYesToAll.Size = new System.Drawing.Size(88, 24);
			this.btnYesToAll.TabIndex = 1;
			this.btnYesToAll.Text = "Yes to All";
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(88, 24);
			this.btnNo.TabIndex = 2;
			this.btnNo.Text = "No";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// MessageBoxEx
			// 
			this.AcceptButton = this.btnYes;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.btnYesToAll);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageBoxEx";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			ArrangeControls();
		}

		// -------------------------------------------------------------------
		// name : ArrangeControls
		// desc : sizes the message (wrapped at 336 px) and puts the buttons below it
		// -------------------------------------------------------------------
		private void ArrangeControls()
		{
			Size text = TextRenderer.MeasureText(lblMessage.Text + " ", lblMessage.Font, new Size(336, 0), TextFormatFlags.WordBreak);
			lblMessage.Height = Math.Max(32, text.Height + 4);
			int top = lblMessage.Bottom + 16;
			Button[] buttons = { btnYes, btnYesToAll, btnNo, btnCancel };
			for(int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Location = new Point(16 + i * 96, top);
			}
			this.ClientSize = new Size(412, top + 36);
		}
	}
}
