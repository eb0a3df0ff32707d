using System;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.Controls
{
	/// <summary>
	/// Main-window container: a bar pane on the left (Frame_BarControl) with a splitter, and on the
	/// right a top strip with the page's caption over a content pane that hosts Frame_Form.
	/// </summary>
	public class Frame : System.Windows.Forms.UserControl
	{
		private Panel pnlBar;
		private Splitter splitter;
		private Panel pnlRight;
		private Label lblTop;
		private Panel pnlContent;
		private Control barControl;
		private Form form;

		public Frame()
		{
			pnlContent = new Panel();
			pnlContent.Dock = DockStyle.Fill;
			pnlContent.AutoScroll = true;
			lblTop = new Label();
			lblTop.Dock = DockStyle.Top;
			lblTop.TextAlign = ContentAlignment.MiddleLeft;
			lblTop.Font = new Font(Control.DefaultFont, FontStyle.Bold);
			pnlRight = new Panel();
			pnlRight.Dock = DockStyle.Fill;
			pnlRight.Controls.Add(pnlContent);
			pnlRight.Controls.Add(lblTop);
			splitter = new Splitter();
			splitter.Dock = DockStyle.Left;
			pnlBar = new Panel();
			pnlBar.Dock = DockStyle.Left;
			Controls.Add(pnlRight);
			Controls.Add(splitter);
			Controls.Add(pnlBar);
			TopPaneHeight = 25;
			ControlPaneWitdh = 120;
		}

		/// <summary>
		/// The page shown in the content pane; it replaces the previous one.
		/// </summary>
		public Form Frame_Form
		{
			get { return form; }
			set
			{
				if (form != null && !form.IsDisposed)
				{
					form.TextChanged -= new EventHandler(form_TextChanged);
					pnlContent.Controls.Remove(form);
					form.Hide();
				}
				form = value;
				if (form == null)
				{
					return;
				}
				form.TopLevel = false;
				form.FormBorderStyle = FormBorderStyle.None;
				form.Bounds = pnlContent.ClientRectangle;
				form.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
				form.TextChanged += new EventHandler(form_TextChanged);
				lblTop.Text = form.Text;
				pnlContent.Controls.Add(form);
				form.Show();
			}
		}

		/// <summary>
		/// The control shown in the bar pane (the navigation bar); it replaces the previous one.
		/// </summary>
		public Control Frame_BarControl
		{
			get { return barControl; }
			set
			{
				pnlBar.Controls.Clear();
				barControl = value;
				if (barControl != null)
				{
					barControl.Dock = DockStyle.Fill;
					pnlBar.Controls.Add(barControl);
				}
			}
		}

		/// <summary>
		/// Hides the bar pane and its splitter.
		/// </summary>
		public bool HideBar
		{
			get { return !pnlBar.Visible; }
			set
			{
				pnlBar.Visible = !value;
				splitter.Visible = !value;
			}
		}

		public int ControlPaneWitdh
		{
			get { return pnlBar.Width; }
			set { pnlBar.Width = value; }
		}

		public Color SplitterColor
		{
			get { return splitter.BackColor; }
			set { splitter.BackColor = value; }
		}

		public int SplitterMinExtra
		{
			get { return splitter.MinExtra; }
			set { splitter.MinExtra = value; }
		}

		public int SplitterMinSize
		{
			get { return splitter.MinSize; }
			set { splitter.MinSize = value; }
		}

		public int SplitterWidth
		{
			get { return splitter.Width; }
			set { splitter.Width = value; }
		}

		public Color TopPaneBkColor
		{
			get { return lblTop.BackColor; }
			set { lblTop.BackColor = value; }
		}

		public int TopPaneHeight
		{
			get { return lblTop.Height; }
			set { lblTop.Height = value; }
		}

		private void form_TextChanged(object sender, EventArgs e)
		{
			lblTop.Text = form.Text;
		}
	}
}
