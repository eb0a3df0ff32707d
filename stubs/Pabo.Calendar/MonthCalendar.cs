// Stand-in for the outside month-calendar library Pabo.Calendar, which no registry here serves.
// Written from its callers (HalfYearCalendar in Framework, YearlySchedule in TORNEVAN) with
// only the members they use: one owner-drawn month that draws the days and their DateItems and
// selects days with the mouse (click toggles a day, dragging extends the range).
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Pabo.Calendar
{
	public enum mcDayFormat { Single }
	public enum mcExtendedSelectionKey { None }
	public enum mcItemAlign { Center, BottomCenter }
	public enum mcSelectionMode { MultiExtended }
	public enum mcTextAlign { Center }

	public delegate void DayClickEventHandler(object sender, DayClickEventArgs e);
	public delegate void DaySelectedEventHandler(object sender, DaySelectedEventArgs e);

	public class DayClickEventArgs : EventArgs
	{
	}

	public class DaySelectedEventArgs : EventArgs
	{
		private string[] days;

		public DaySelectedEventArgs(string[] days)
		{
			this.days = days;
		}

		/// <summary>
		/// The days as short dates of the current culture, so DateTime.Parse reads them back.
		/// </summary>
		public string[] Days
		{
			get { return days; }
		}
	}

	/// <summary>
	/// Decoration of one date: bold number, number colour, back colour and a text under the number.
	/// </summary>
	public class DateItem
	{
		public DateTime Date { get; set; }
		public bool BoldedDate { get; set; }
		public string Text { get; set; }
		public Color DateColor { get; set; }
		public Color BackColor1 { get; set; }
	}

	public class ActiveMonth
	{
		private MonthCalendar owner;
		private int month = DateTime.Today.Month;
		private int year = DateTime.Today.Year;

		internal ActiveMonth(MonthCalendar owner)
		{
			this.owner = owner;
		}

		public int Month
		{
			get { return month; }
			set { month = value; owner.Invalidate(); }
		}

		public int Year
		{
			get { return year; }
			set { year = value; owner.Invalidate(); }
		}
	}

	public class Footer
	{
		public Font Font { get; set; } = Control.DefaultFont;
		public bool ShowToday { get; set; }
		public string Text { get; set; } = "";
	}

	/// <summary>
	/// Only BackColor1, Font, ShowMonth and TextColor are drawn here, and the header never shows
	/// month or year selector buttons. So the shown month changes only when ActiveMonth is set in
	/// code, unlike the library's control, whose selectors let the user step through months.
	/// </summary>
	public class Header
	{
		public Color BackColor1 { get; set; } = SystemColors.ActiveCaption;
		public Font Font { get; set; } = Control.DefaultFont;
		public bool MonthContextMenu { get; set; }
		public bool MonthSelectors { get; set; }
		public bool YearSelectors { get; set; }
		public bool ShowMonth { get; set; } = true;
		public Color TextColor { get; set; } = Color.White;
		public mcTextAlign Align { get; set; }
	}

	public class KeyboardConfig
	{
		public Keys Up { get; set; }
		public Keys Down { get; set; }
		public Keys Left { get; set; }
		public Keys Right { get; set; }
		public Keys NextMonth { get; set; }
		public Keys PreviousMonth { get; set; }
		public Keys NextYear { get; set; }
		public Keys PreviousYear { get; set; }
		public Keys Select { get; set; }
	}

	public class FocusColors
	{
		public Color BackColor { get; set; }
		public Color Border { get; set; }
		public Color Date { get; set; }
		public Color Text { get; set; }
	}

	public class SelectedColors
	{
		public Color BackColor { get; set; } = SystemColors.Highlight;
		public Color Border { get; set; } = SystemColors.HotTrack;
	}

	public class MonthColors
	{
		public FocusColors Focus { get; } = new FocusColors();
		public SelectedColors Selected { get; } = new SelectedColors();
	}

	public class MonthPadding
	{
		public int Horizontal { get; set; }
		public int Vertical { get; set; }
	}

	public class Month
	{
		public Image BackgroundImage { get; set; }
		public MonthColors Colors { get; } = new MonthColors();
		public mcItemAlign DateAlign { get; set; }
		public Font DateFont { get; set; } = Control.DefaultFont;
		public MonthPadding Padding { get; } = new MonthPadding();
		public mcItemAlign TextAlign { get; set; } = mcItemAlign.BottomCenter;
		public Font TextFont { get; set; } = Control.DefaultFont;
	}

	public class Weekday
	{
		public Font Font { get; set; } = Control.DefaultFont;
		public Color TextColor { get; set; } = SystemColors.ControlText;
		public mcTextAlign Align { get; set; }
		public mcDayFormat Format { get; set; }
	}

	public class Weeknumber
	{
		public Font Font { get; set; } = Control.DefaultFont;
		public Color TextColor { get; set; }
	}

	/// <summary>
	/// One month: header, weekday row, six weeks of days and an optional footer.
	/// </summary>
	public class MonthCalendar : Control
	{
		private ActiveMonth activeMonth;
		private Footer footer = new Footer();
		private Header header = new Header();
		private KeyboardConfig keyboard = new KeyboardConfig();
		private Month month = new Month();
		private Weekday weekdays = new Weekday();
		private Weeknumber weeknumbers = new Weeknumber();
		private CultureInfo culture = CultureInfo.CurrentCulture;

		private Hashtable dateInfo = new Hashtable();
		private ArrayList selection = new ArrayList();
		// Selection at mouse-down; a drag adds to it or removes from it the days from anchor on.
		private ArrayList before;
		private DateTime anchor;
		private bool adding;
		private bool dragging;

		public event DaySelectedEventHandler DaySelected;
		public event DaySelectedEventHandler DayDeselected;
		public event DayClickEventHandler DayClick;

		public MonthCalendar()
		{
			activeMonth = new ActiveMonth(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.White;
			BorderColor = SystemColors.ActiveBorder;
			BorderStyle = ButtonBorderStyle.Solid;
			MinDate = DateTime.MinValue;
			MaxDate = DateTime.MaxValue;
			SelectButton = MouseButtons.Left;
			ShowHeader = ShowWeekdays = ShowTrailingDates = ShowFooter = true;
		}

		public ActiveMonth ActiveMonth { get { return activeMonth; } }
		public Footer Footer { get { return footer; } }
		public Header Header { get { return header; } }
		public KeyboardConfig Keyboard { get { return keyboard; } }
		public Month Month { get { return month; } }
		public Weekday Weekdays { get { return weekdays; } }
		public Weeknumber Weeknumbers { get { return weeknumbers; } }

		/// <summary>
		/// ExtendedSelectionKey, ImageList, KeyboardEnabled, SelectionMode, ShowFocus, ShowToday,
		/// ShowWeeknumbers and Theme are only stored; nothing in this stub reads them. So it draws
		/// no week numbers and ignores the keyboard, which the library's control does when
		/// ShowWeeknumbers or KeyboardEnabled is set.
		/// </summary>
		public Color BorderColor { get; set; }
		public ButtonBorderStyle BorderStyle { get; set; }
		public mcExtendedSelectionKey ExtendedSelectionKey { get; set; }
		public ImageList ImageList { get; set; }
		public bool KeyboardEnabled { get; set; }
		public DateTime MaxDate { get; set; }
		public DateTime MinDate { get; set; }
		public mcSelectionMode SelectionMode { get; set; }
		public MouseButtons SelectButton { get; set; }
		public bool SelectTrailingDates { get; set; }
		public bool ShowFocus { get; set; }
		public bool ShowFooter { get; set; }
		public bool ShowHeader { get; set; }
		public bool ShowToday { get; set; }
		public bool ShowTrailingDates { get; set; }
		public bool ShowWeekdays { get; set; }
		public bool ShowWeeknumbers { get; set; }
		public bool Theme { get; set; }

		/// <summary>
		/// Gives the month name in the header, the weekday names and the first day of the week.
		/// </summary>
		public CultureInfo Culture
		{
			get { return culture; }
			set { culture = value; Invalidate(); }
		}

		/// <summary>
		/// Adds or replaces the decoration of the item's date.
		/// </summary>
		public void AddDateInfo(DateItem item)
		{
			dateInfo[item.Date.Date] = item;
			Invalidate();
		}

		/// <summary>
		/// Null slots of the array are skipped.
		/// </summary>
		public void AddDateInfo(DateItem[] items)
		{
			foreach (DateItem item in items)
			{
				if (item != null)
				{
					AddDateInfo(item);
				}
			}
		}

		public void RemoveDateInfo(DateTime date)
		{
			dateInfo.Remove(date.Date);
			Invalidate();
		}

		public void ResetDateInfo()
		{
			dateInfo.Clear();
			Invalidate();
		}

		/// <summary>
		/// Deselects every day without raising DayDeselected.
		/// </summary>
		public void ClearSelection()
		{
			selection.Clear();
			Invalidate();
		}

		#region Layout

		private int HeaderHeight { get { return ShowHeader ? header.Font.Height + 8 : 0; } }
		private int WeekdayHeight { get { return ShowWeekdays ? weekdays.Font.Height + 4 : 0; } }
		private int FooterHeight { get { return ShowFooter ? footer.Font.Height + 6 : 0; } }

		private Rectangle DaysArea
		{
			get
			{
				int top = HeaderHeight + WeekdayHeight;
				return new Rectangle(1, top, Width - 2, Height - top - FooterHeight - 1);
			}
		}

		/// <summary>
		/// First date of the six weeks shown (trailing days of the previous month included).
		/// </summary>
		private DateTime FirstShown
		{
			get
			{
				DateTime first = new DateTime(activeMonth.Year, activeMonth.Month, 1);
				int offset = ((int)first.DayOfWeek - (int)culture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
				return first.AddDays(-offset);
			}
		}

		private RectangleF CellBounds(int index)
		{
			Rectangle area = DaysArea;
			float w = area.Width / 7f, h = area.Height / 6f;
			return new RectangleF(area.X + (index % 7) * w, area.Y + (index / 7) * h, w, h);
		}

		private bool IsSelectable(DateTime date)
		{
			bool inMonth = date.Month == activeMonth.Month && date.Year == activeMonth.Year;
			return (inMonth || SelectTrailingDates) && date >= MinDate && date <= MaxDate;
		}

		/// <summary>
		/// The selectable day under the point, or null.
		/// </summary>
		private object DayAt(Point p)
		{
			Rectangle area = DaysArea;
			if (!area.Contains(p))
			{
				return null;
			}
			int col = Math.Min(6, (int)((p.X - area.X) * 7f / area.Width));
			int row = Math.Min(5, (int)((p.Y - area.Y) * 6f / area.Height));
			DateTime date = FirstShown.AddDays(row * 7 + col);
			return IsSelectable(date) ? (object)date : null;
		}

		#endregion

		#region Mouse selection

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			object day = DayAt(e.Location);
			if (e.Button != SelectButton || day == null)
			{
				return;
			}
			Select();
			before = new ArrayList(selection);
			anchor = (DateTime)day;
			adding = !selection.Contains(anchor);
			dragging = true;
			ApplyRange(anchor);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			object day = dragging ? DayAt(e.Location) : null;
			if (day != null)
			{
				ApplyRange((DateTime)day);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!dragging)
			{
				return;
			}
			dragging = false;
			ArrayList added = new ArrayList(), removed = new ArrayList();
			foreach (DateTime d in selection)
			{
				if (!before.Contains(d)) added.Add(d);
			}
			foreach (DateTime d in before)
			{
				if (!selection.Contains(d)) removed.Add(d);
			}
			if (DayClick != null)
			{
				DayClick(this, new DayClickEventArgs());
			}
			// DaySelected carries the whole selection of this month, DayDeselected the removed days.
			if (added.Count > 0 && DaySelected != null)
			{
				DaySelected(this, new DaySelectedEventArgs(ToStrings(selection)));
			}
			if (removed.Count > 0 && DayDeselected != null)
			{
				DayDeselected(this, new DaySelectedEventArgs(ToStrings(removed)));
			}
		}

		private void ApplyRange(DateTime to)
		{
			selection = new ArrayList(before);
			DateTime from = anchor < to ? anchor : to, last = anchor < to ? to : anchor;
			for (DateTime d = from; d <= last; d = d.AddDays(1))
			{
				if (!IsSelectable(d))
				{
					continue;
				}
				if (adding && !selection.Contains(d))
				{
					selection.Add(d);
				}
				else if (!adding)
				{
					selection.Remove(d);
				}
			}
			selection.Sort();
			Invalidate();
		}

		private static string[] ToStrings(ArrayList dates)
		{
			string[] days = new string[dates.Count];
			for (int i = 0; i < days.Length; i++)
			{
				days[i] = ((DateTime)dates[i]).ToShortDateString();
			}
			return days;
		}

		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			StringFormat center = new StringFormat();
			center.Alignment = center.LineAlignment = StringAlignment.Center;
			StringFormat bottom = new StringFormat();
			bottom.Alignment = StringAlignment.Center;
			bottom.LineAlignment = StringAlignment.Far;

			if (ShowHeader)
			{
				Rectangle r = new Rectangle(0, 0, Width, HeaderHeight);
				using (Brush b = new SolidBrush(header.BackColor1)) g.FillRectangle(b, r);
				string text = header.ShowMonth ? new DateTime(activeMonth.Year, activeMonth.Month, 1).ToString(culture.DateTimeFormat.YearMonthPattern, culture) : "";
				using (Brush b = new SolidBrush(header.TextColor)) g.DrawString(text, header.Font, b, r, center);
			}
			if (ShowWeekdays)
			{
				using (Brush b = new SolidBrush(weekdays.TextColor))
				{
					for (int c = 0; c < 7; c++)
					{
						RectangleF cell = CellBounds(c);
						RectangleF r = new RectangleF(cell.X, HeaderHeight, cell.Width, WeekdayHeight);
						string name = culture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)(((int)culture.DateTimeFormat.FirstDayOfWeek + c) % 7));
						g.DrawString(name.Substring(0, 1), weekdays.Font, b, r, center);
					}
				}
				using (Pen p = new Pen(weekdays.TextColor)) g.DrawLine(p, 2, DaysArea.Y - 1, Width - 3, DaysArea.Y - 1);
			}

			using (Font bold = new Font(month.DateFont, FontStyle.Bold))
			{
				DateTime first = FirstShown;
				for (int i = 0; i < 42; i++)
				{
					DateTime date = first.AddDays(i);
					bool inMonth = date.Month == activeMonth.Month;
					if (!inMonth && !ShowTrailingDates)
					{
						continue;
					}
					RectangleF cell = CellBounds(i);
					DateItem item = (DateItem)dateInfo[date];
					if (selection.Contains(date))
					{
						using (Brush b = new SolidBrush(month.Colors.Selected.BackColor)) g.FillRectangle(b, cell);
						using (Pen p = new Pen(month.Colors.Selected.Border)) g.DrawRectangle(p, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
					}
					else if (item != null && !item.BackColor1.IsEmpty)
					{
						using (Brush b = new SolidBrush(item.BackColor1)) g.FillRectangle(b, cell);
					}
					Color color = !inMonth ? SystemColors.GrayText : (item != null && !item.DateColor.IsEmpty ? item.DateColor : ForeColor);
					RectangleF inner = RectangleF.Inflate(cell, -month.Padding.Horizontal, -month.Padding.Vertical);
					using (Brush b = new SolidBrush(color))
					{
						Font font = item != null && item.BoldedDate ? bold : month.DateFont;
						g.DrawString(date.Day.ToString(), font, b, inner, month.DateAlign == mcItemAlign.Center ? center : bottom);
						if (item != null && !string.IsNullOrEmpty(item.Text))
						{
							g.DrawString(item.Text, month.TextFont, b, inner, month.TextAlign == mcItemAlign.Center ? center : bottom);
						}
					}
				}
			}

			if (ShowFooter)
			{
				Rectangle r = new Rectangle(0, Height - FooterHeight, Width, FooterHeight);
				using (Brush b = new SolidBrush(ForeColor)) g.DrawString(footer.Text, footer.Font, b, r, center);
			}
			ControlPaint.DrawBorder(g, ClientRectangle, BorderColor, BorderStyle);
			base.OnPaint(e);
		}
	}
}
