using System;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.Controls
{
	/// <summary>
	/// Digital clock. In ClockType.Normal it shows CurrentTime running on from the moment it was set;
	/// in ClockType.End it shows no time.
	/// </summary>
	public class DigitalClockCtrl : System.Windows.Forms.UserControl
	{
		private ClockType clockType = ClockType.Normal;
		private DateTime baseTime = DateTime.Now;
		private DateTime setAt = DateTime.Now;
		private bool running;
		private int countDownTime;
		private Timer tmrTick;

		public DigitalClockCtrl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.Black;
			ForeColor = Color.Lime;
			tmrTick = new Timer();
			tmrTick.Interval = 250;
			tmrTick.Tick += new EventHandler(tmrTick_Tick);
		}

		public ClockType SetClockType
		{
			set
			{
				clockType = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The time shown; while the clock runs it advances from the value last set.
		/// </summary>
		public DateTime CurrentTime
		{
			get
			{
				return running ? baseTime + (DateTime.Now - setAt) : baseTime;
			}
			set
			{
				baseTime = value;
				setAt = DateTime.Now;
				Invalidate();
			}
		}

		public int CountDownTime
		{
			get { return countDownTime; }
			set { countDownTime = value; }
		}

		/// <summary>
		/// What the clock shows: HH:mm:ss in Normal, dashes in End.
		/// </summary>
		public override string Text
		{
			get { return clockType == ClockType.End ? "--:--:--" : CurrentTime.ToString("HH:mm:ss"); }
		}

		public void Start_Clock()
		{
			if (!running)
			{
				setAt = DateTime.Now;
				running = true;
			}
			tmrTick.Start();
		}

		public void Stop_Clock()
		{
			baseTime = CurrentTime;
			running = false;
			tmrTick.Stop();
			Invalidate();
		}

		private void tmrTick_Tick(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			float size = Math.Max(6f, Math.Min(Height * 0.55f, Width / 6f));
			StringFormat format = new StringFormat();
			format.Alignment = format.LineAlignment = StringAlignment.Center;
			using (Font font = new Font(FontFamily.GenericMonospace, size, FontStyle.Bold, GraphicsUnit.Pixel))
			using (Brush brush = new SolidBrush(clockType == ClockType.End ? Color.DimGray : ForeColor))
			{
				e.Graphics.DrawString(Text, font, brush, ClientRectangle, format);
			}
			base.OnPaint(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				tmrTick.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
