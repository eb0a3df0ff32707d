/*
 * Shows four month calendars in a two-by-two grid as one four-month page, and records which days
 * the user picks so they can be tagged with a pattern name. The Load handler gathers the calendars
 * into an array, picks the page from today's date and sets the culture. MoveNext and MovePrevious
 * then shift every calendar by four months together. Selection and deselection events from any
 * calendar go through SetDateBackbroundColor, which sets or clears flags in selectedDaysFlag and
 * pushes DateItems back to that calendar. UpdatePatternInformation moves flagged days into
 * patternTbl, while the count and lookup methods read the same flags.
 */
namespace Framework.Controls.HalfYearCalendar
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Pabo.Calendar;
	public class HalfYearCalendar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// CalculateIndexXFromCalendar subtracts beginMonth, so while it stays at -1, month 2 gives
		/// 2 + 1 = 3.
		/// </summary>
		public int beginMonth = -1;
		public int beginYear = -1;
		
		/// <summary>
		/// Null until the Load handler fills it. MoveNext, MovePrevious and SetCalenderCulture
		/// index into it, so they need Load to have run first.
		/// </summary>
		public Pabo.Calendar.MonthCalendar[] CalanderMonth
		{
			get
			{
				return calanderMonth;
			}

		}
		
		/// <summary>
		/// Holds the four calendars in display order: top-left, top-right, bottom-left,
		/// bottom-right.
		/// </summary>
		private Pabo.Calendar.MonthCalendar[] calanderMonth;
		
		/// <summary>
		/// Placement set in InitializeComponent: monthCalendar1 at (0,0), monthCalendar2 at
		/// (341,0), monthCalendar3 at (0,252) and monthCalendar4 at (341,252), each 340 by 250.
		/// </summary>
		private Pabo.Calendar.MonthCalendar monthCalendar1;
		private Pabo.Calendar.MonthCalendar monthCalendar2;
		private Pabo.Calendar.MonthCalendar monthCalendar3;
		private Pabo.Calendar.MonthCalendar monthCalendar4;
		private System.ComponentModel.Container components;
		/// <summary>
		/// Indexed as [month - 1, day - 1] with no year, so a day picked in one year shares its
		/// slot with the same date in any other year shown.
		/// </summary>
		private bool[,] selectedDaysFlag = new bool[12,31];
		/// <summary>
		/// Uses the same [month - 1, day - 1] slots as selectedDaysFlag, with no year. In this
		/// class, UpdatePatternInformation writes names into it, and any slot it has not touched
		/// stays null.
		/// </summary>
		public string[,] patternTbl = new string[12, 31];

		/// <summary>
		/// Parallel to NameOfMonthsJP: index i in either array stands for month i + 1 in
		/// GetCorrespondMonth.
		/// </summary>
		private string[] NameOfMonths = new string[]
			{"January","February","March","April","May","June","July","August","September","October","November","December"}; 
		private string[] NameOfMonthsJP = new string[]
			{"1月","2月","3月","4月","5月","6月","7月","8月","9月","10月","11月","12月"}; 

		public HalfYearCalendar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// ≪の処理
		/// </summary> 
		public void MoveNext()
		{
			//「現在選択中のパターンを記憶した情報の削除」（"<<"は「現在選択中のパターンを適用」を自動的に行う）
			this.ClearPatternFlagInformation();

			// The flags carry no year, so they are cleared before the view shifts. Otherwise old
			// picks would land on the new months with the same numbers.
			for(int i=0;i<4;++i)
			{
				// Forward wrap: month 11 plus 4 is 15, which becomes month 3 of the next year.
				if(CalanderMonth[i].ActiveMonth.Month + 4 > 12)
				{
					CalanderMonth[i].ActiveMonth.Month = CalanderMonth[i].ActiveMonth.Month + 4 - 12;
					CalanderMonth[i].ActiveMonth.Year = CalanderMonth[i].ActiveMonth.Year + 1;
				}
				else
				{
					// From a page of 1 to 4, every calendar takes this branch and the page becomes
					// 5 to 8. A page of 9 to 12 sends all four through the wrap branch instead.
					CalanderMonth[i].ActiveMonth.Month = CalanderMonth[i].ActiveMonth.Month + 4;
				}
			}
		}

		/// <summary>
		/// ≫の処理
		/// </summary>
		public void MovePrevious()
		{
			//「現在選択中のパターンを記憶した情報の削除」（"<<"は「現在選択中のパターンを適用」を自動的に行う）
			this.ClearPatternFlagInformation();

			for(int i=0;i<4;++i)
			{
				// Backward wrap: month 3 becomes 3 + 12 - 4 = 11 of the previous year. Months 1 to
				// 4 all cross into the prior year.
				if(CalanderMonth[i].ActiveMonth.Month < 5)
				{
					CalanderMonth[i].ActiveMonth.Month = CalanderMonth[i].ActiveMonth.Month + 12 - 4 ;
					CalanderMonth[i].ActiveMonth.Year = CalanderMonth[i].ActiveMonth.Year - 1;
				}
				else
				{
					// Months 5 to 12 drop by four within the same year, so a page of 9 to 12
					// becomes 5 to 8.
					CalanderMonth[i].ActiveMonth.Month = CalanderMonth[i].ActiveMonth.Month - 4;
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// 
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.monthCalendar2 = new Pabo.Calendar.MonthCalendar();
			this.monthCalendar1 = new Pabo.Calendar.MonthCalendar();
			this.monthCalendar4 = new Pabo.Calendar.MonthCalendar();
			this.monthCalendar3 = new Pabo.Calendar.MonthCalendar();
			this.SuspendLayout();
			// 
			// monthCalendar2
			// 
			this.monthCalendar2.ActiveMonth.Month = 1;
			this.monthCalendar2.ActiveMonth.Year = 2006;
			this.monthCalendar2.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.monthCalendar2.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("ja-JP")));
			this.monthCalendar2.ExtendedSelectionKey = Pabo.Calendar.mcExtendedSelectionKey.None;
			this.monthCalendar2.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.monthCalendar2.Footer.ShowToday = false;
			this.monthCalendar2.Header.BackColor1 = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar2.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.monthCalendar2.Header.MonthContextMenu = false;
			this.monthCalendar2.Header.MonthSelectors = false;
			this.monthCalendar2.Header.TextColor = System.Drawing.Color.White;
			this.monthCalendar2.ImageList = null;
			this.monthCalendar2.KeyboardEnabled = false;
			this.monthCalendar2.Location = new System.Drawing.Point(341, 0);
			this.monthCalendar2.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			this.monthCalendar2.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.monthCalendar2.Month.BackgroundImage = null;
			this.monthCalendar2.Month.Colors.Focus.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(43)), ((System.Byte)(122)), ((System.Byte)(255)));
			this.monthCalendar2.Month.Colors.Focus.Border = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar2.Month.Colors.Focus.Date = System.Drawing.Color.Crimson;
			this.monthCalendar2.Month.Colors.Focus.Text = System.Drawing.Color.Blue;
			this.monthCalendar2.Month.Colors.Selected.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar2.Month.Colors.Selected.Border = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(69)), ((System.Byte)(185)));
			this.monthCalendar2.Month.DateAlign = Pabo.Calendar.mcItemAlign.Center;
			this.monthCalendar2.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
			this.monthCalendar2.Month.Padding.Horizontal = 0;
			this.monthCalendar2.Month.Padding.Vertical = 5;
			this.monthCalendar2.Month.TextAlign = Pabo.Calendar.mcItemAlign.BottomCenter;
			this.monthCalendar2.Month.TextFont = new System.Drawing.Font("ＭＳ Ｐゴシック", 6F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.monthCalendar2.Name = "monthCalendar2";
			this.monthCalendar2.SelectionMode = Pabo.Calendar.mcSelectionMode.MultiExtended;
			this.monthCalendar2.SelectTrailingDates = false;
			this.monthCalendar2.ShowFocus = false;
			this.monthCalendar2.ShowFooter = false;
			this.monthCalendar2.Size = new System.Drawing.Size(340, 250);
			this.monthCalendar2.TabIndex = 1;
			this.monthCalendar2.Theme = true;
			this.monthCalendar2.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.monthCalendar2.Weekdays.TextColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar2.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.monthCalendar2.Weeknumbers.TextColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar2.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDaySelected);
			this.monthCalendar2.DayDeselected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDayDeSelected);
			this.monthCalendar2.DayClick += new Pabo.Calendar.DayClickEventHandler(this.OnDayClicked);
			// 
			// monthCalendar1
			// 
			this.monthCalendar1.ActiveMonth.Month = 1;
			this.monthCalendar1.ActiveMonth.Year = 2006;
			this.monthCalendar1.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.monthCalendar1.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("ja-JP")));
			this.monthCalendar1.ExtendedSelectionKey = Pabo.Calendar.mcExtendedSelectionKey.None;
			this.monthCalendar1.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.monthCalendar1.Footer.ShowToday = false;
			this.monthCalendar1.Header.BackColor1 = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar1.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.monthCalendar1.Header.MonthContextMenu = false;
			this.monthCalendar1.Header.MonthSelectors = false;
			this.monthCalendar1.Header.TextColor = System.Drawing.Color.White;
			this.monthCalendar1.ImageList = null;
			this.monthCalendar1.Keyboard.Down = System.Windows.Forms.Keys.None;
			this.monthCalendar1.Keyboard.Left = System.Windows.Forms.Keys.None;
			this.monthCalendar1.Keyboard.NextMonth = System.Windows.Forms.Keys.None;
			this.monthCalendar1.Keyboard.NextYear = System.Windows.Forms.Keys.None;
			this.monthCalendar1.Keyboard.PreviousMonth = System.Windows.Forms.Keys.None;
			this.monthCalendar1.Keyboard.PreviousYear = System.Windows.Forms.Keys.None;
			this.monthCalendar1.Keyboard.Right = System.Windows.Forms.Keys.None;
			this.monthCalendar1.Keyboard.Select = System.Windows.Forms.Keys.None;
			this.monthCalendar1.Keyboard.Up = System.Windows.Forms.Keys.None;
			this.monthCalendar1.KeyboardEnabled = false;
			this.monthCalendar1.Location = new System.Drawing.Point(0, 0);
			this.monthCalendar1.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			this.monthCalendar1.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.monthCalendar1.Month.BackgroundImage = null;
			this.monthCalendar1.Month.Colors.Focus.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(43)), ((System.Byte)(122)), ((System.Byte)(255)));
			this.monthCalendar1.Month.Colors.Focus.Border = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar1.Month.Colors.Focus.Date = System.Drawing.Color.Crimson;
			this.monthCalendar1.Month.Colors.Focus.Text = System.Drawing.Color.Blue;
			this.monthCalendar1.Month.Colors.Selected.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar1.Month.Colors.Selected.Border = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(69)), ((System.Byte)(185)));
			this.monthCalendar1.Month.DateAlign = Pabo.Calendar.mcItemAlign.Center;
			this.monthCalendar1.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
			this.monthCalendar1.Month.Padding.Horizontal = 0;
			this.monthCalendar1.Month.Padding.Vertical = 5;
			this.monthCalendar1.Month.TextAlign = Pabo.Calendar.mcItemAlign.BottomCenter;
			this.monthCalendar1.Month.TextFont = new System.Drawing.Font("ＭＳ Ｐゴシック", 6F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.monthCalendar1.Name = "monthCalendar1";
			this.monthCalendar1.SelectionMode = Pabo.Calendar.mcSelectionMode.MultiExtended;
			this.monthCalendar1.SelectTrailingDates = false;
			this.monthCalendar1.ShowFocus = false;
			this.monthCalendar1.ShowFooter = false;
			this.monthCalendar1.Size = new System.Drawing.Size(340, 250);
			this.monthCalendar1.TabIndex = 0;
			this.monthCalendar1.Theme = true;
			this.monthCalendar1.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.monthCalendar1.Weekdays.TextColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar1.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.monthCalendar1.Weeknumbers.TextColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar1.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDaySelected);
			this.monthCalendar1.DayDeselected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDayDeSelected);
			this.monthCalendar1.DayClick += new Pabo.Calendar.DayClickEventHandler(this.OnDayClicked);
			// 
			// monthCalendar4
			// 
			this.monthCalendar4.ActiveMonth.Month = 1;
			this.monthCalendar4.ActiveMonth.Year = 2006;
			this.monthCalendar4.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.monthCalendar4.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("ja-JP")));
			this.monthCalendar4.ExtendedSelectionKey = Pabo.Calendar.mcExtendedSelectionKey.None;
			this.monthCalendar4.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.monthCalendar4.Footer.ShowToday = false;
			this.monthCalendar4.Header.BackColor1 = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar4.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.monthCalendar4.Header.MonthContextMenu = false;
			this.monthCalendar4.Header.MonthSelectors = false;
			this.monthCalendar4.Header.TextColor = System.Drawing.Color.White;
			this.monthCalendar4.ImageList = null;
			this.monthCalendar4.KeyboardEnabled = false;
			this.monthCalendar4.Location = new System.Drawing.Point(341, 252);
			this.monthCalendar4.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			this.monthCalendar4.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.monthCalendar4.Month.BackgroundImage = null;
			this.monthCalendar4.Month.Colors.Focus.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(43)), ((System.Byte)(122)), ((System.Byte)(255)));
			this.monthCalendar4.Month.Colors.Focus.Border = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar4.Month.Colors.Focus.Date = System.Drawing.Color.Crimson;
			this.monthCalendar4.Month.Colors.Focus.Text = System.Drawing.Color.Blue;
			this.monthCalendar4.Month.Colors.Selected.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar4.Month.Colors.Selected.Border = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(69)), ((System.Byte)(185)));
			this.monthCalendar4.Month.DateAlign = Pabo.Calendar.mcItemAlign.Center;
			this.monthCalendar4.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
			this.monthCalendar4.Month.Padding.Horizontal = 0;
			this.monthCalendar4.Month.Padding.Vertical = 5;
			this.monthCalendar4.Month.TextAlign = Pabo.Calendar.mcItemAlign.BottomCenter;
			this.monthCalendar4.Month.TextFont = new System.Drawing.Font("ＭＳ Ｐゴシック", 6F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.monthCalendar4.Name = "monthCalendar4";
			this.monthCalendar4.SelectionMode = Pabo.Calendar.mcSelectionMode.MultiExtended;
			this.monthCalendar4.SelectTrailingDates = false;
			this.monthCalendar4.ShowFocus = false;
			this.monthCalendar4.ShowFooter = false;
			this.monthCalendar4.Size = new System.Drawing.Size(340, 250);
			this.monthCalendar4.TabIndex = 3;
			this.monthCalendar4.Theme = true;
			this.monthCalendar4.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.monthCalendar4.Weekdays.TextColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar4.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.monthCalendar4.Weeknumbers.TextColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar4.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDaySelected);
			this.monthCalendar4.DayDeselected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDayDeSelected);
			this.monthCalendar4.DayClick += new Pabo.Calendar.DayClickEventHandler(this.OnDayClicked);
			// 
			// monthCalendar3
			// 
			this.monthCalendar3.ActiveMonth.Month = 1;
			this.monthCalendar3.ActiveMonth.Year = 2006;
			this.monthCalendar3.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.monthCalendar3.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("ja-JP")));
			this.monthCalendar3.ExtendedSelectionKey = Pabo.Calendar.mcExtendedSelectionKey.None;
			this.monthCalendar3.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.monthCalendar3.Footer.ShowToday = false;
			this.monthCalendar3.Header.BackColor1 = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar3.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.monthCalendar3.Header.MonthContextMenu = false;
			this.monthCalendar3.Header.MonthSelectors = false;
			this.monthCalendar3.Header.TextColor = System.Drawing.Color.White;
			this.monthCalendar3.ImageList = null;
			this.monthCalendar3.KeyboardEnabled = false;
			this.monthCalendar3.Location = new System.Drawing.Point(0, 252);
			this.monthCalendar3.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			this.monthCalendar3.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.monthCalendar3.Month.BackgroundImage = null;
			this.monthCalendar3.Month.Colors.Focus.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(43)), ((System.Byte)(122)), ((System.Byte)(255)));
			this.monthCalendar3.Month.Colors.Focus.Border = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar3.Month.Colors.Focus.Date = System.Drawing.Color.Crimson;
			this.monthCalendar3.Month.Colors.Focus.Text = System.Drawing.Color.Blue;
			this.monthCalendar3.Month.Colors.Selected.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar3.Month.Colors.Selected.Border = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(69)), ((System.Byte)(185)));
			this.monthCalendar3.Month.DateAlign = Pabo.Calendar.mcItemAlign.Center;
			this.monthCalendar3.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
			this.monthCalendar3.Month.Padding.Horizontal = 0;
			this.monthCalendar3.Month.Padding.Vertical = 5;
			this.monthCalendar3.Month.TextAlign = Pabo.Calendar.mcItemAlign.BottomCenter;
			this.monthCalendar3.Month.TextFont = new System.Drawing.Font("ＭＳ Ｐゴシック", 6F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.monthCalendar3.Name = "monthCalendar3";
			this.monthCalendar3.SelectionMode = Pabo.Calendar.mcSelectionMode.MultiExtended;
			this.monthCalendar3.SelectTrailingDates = false;
			this.monthCalendar3.ShowFocus = false;
			this.monthCalendar3.ShowFooter = false;
			this.monthCalendar3.Size = new System.Drawing.Size(340, 250);
			this.monthCalendar3.TabIndex = 2;
			this.monthCalendar3.Theme = true;
			this.monthCalendar3.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.monthCalendar3.Weekdays.TextColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar3.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.monthCalendar3.Weeknumbers.TextColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar3.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDaySelected);
			this.monthCalendar3.DayDeselected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDayDeSelected);
			this.monthCalendar3.DayClick += new Pabo.Calendar.DayClickEventHandler(this.OnDayClicked);
			// 
			// HalfYearCalendar
			// 
			this.Controls.Add(this.monthCalendar4);
			this.Controls.Add(this.monthCalendar3);
			this.Controls.Add(this.monthCalendar2);
			this.Controls.Add(this.monthCalendar1);
			this.Name = "HalfYearCalendar";
			this.Size = new System.Drawing.Size(682, 498);
			this.Load += new System.EventHandler(this.HalfYearControl_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Runs on the control's Load event and overwrites the January 2006 month and year that
		/// InitializeComponent gave each calendar.
		/// </summary>
		private void HalfYearControl_Load(object sender, System.EventArgs e)
		{
			calanderMonth = new Pabo.Calendar.MonthCalendar[4];
			calanderMonth[0] = this.monthCalendar1;
			calanderMonth[1] = this.monthCalendar2;
			calanderMonth[2] = this.monthCalendar3;
			calanderMonth[3] = this.monthCalendar4;

			for(int i=0;i<calanderMonth.Length;++i)
			{
				// The first page is January to April before May and May to August from then on. A
				// June start shows months 5 to 8.
				calanderMonth[i].ActiveMonth.Year = System.DateTime.Now.Year;
				if(System.DateTime.Now.Month < 5)
					calanderMonth[i].ActiveMonth.Month = i + 1;
				else
					calanderMonth[i].ActiveMonth.Month = i + 5;
			}

			// This replaces the ja-JP culture set in InitializeComponent with the thread's current
			// UI culture.
			SetCalenderCulture(System.Threading.Thread.CurrentThread.CurrentUICulture);
		}

		/// <summary>
		/// The parameter name shadows the monthCalendar1 field, so every setting below acts on the
		/// calendar passed in. The month names written here are the same English names the array
		/// starts with.
		/// </summary>
		private void InitializeMonth(ref Pabo.Calendar.MonthCalendar monthCalendar1)
		{
			NameOfMonths[0] = "January";
			NameOfMonths[1] = "February";
			NameOfMonths[2] = "March";
			NameOfMonths[3] = "April";
			NameOfMonths[4] = "May";
			NameOfMonths[5] = "June";
			NameOfMonths[6] = "July";
			NameOfMonths[7] = "August";
			NameOfMonths[8] = "September";
			NameOfMonths[9] = "October";
			NameOfMonths[10] = "November";
			NameOfMonths[11] = "December";

			monthCalendar1.ShowHeader = true;
			monthCalendar1.ShowWeekdays = true;
			monthCalendar1.ShowWeeknumbers = false;
			monthCalendar1.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
			monthCalendar1.SelectTrailingDates = false;
			monthCalendar1.ShowToday = true;
			monthCalendar1.ShowTrailingDates = true;
			monthCalendar1.SelectButton = System.Windows.Forms.MouseButtons.Left;
			monthCalendar1.Month.DateAlign = Pabo.Calendar.mcItemAlign.Center;
			monthCalendar1.Month.TextAlign = Pabo.Calendar.mcItemAlign.BottomCenter;
			monthCalendar1.Header.MonthSelectors = false;
			monthCalendar1.Header.YearSelectors = false;
			monthCalendar1.Header.Align = Pabo.Calendar.mcTextAlign.Center;
			monthCalendar1.Header.ShowMonth = true;
			monthCalendar1.Header.TextColor = System.Drawing.Color.Black;
			monthCalendar1.Header.MonthContextMenu = false;
			monthCalendar1.Weekdays.Align = Pabo.Calendar.mcTextAlign.Center;
			monthCalendar1.Weekdays.Format = Pabo.Calendar.mcDayFormat.Single;
		}

		public void SetCalenderCulture(System.Globalization.CultureInfo calenderCulture)
		{
			for(int i=0;i<calanderMonth.Length;++i)
				calanderMonth[i].Culture = calenderCulture;
		}
		/// <summary>
		/// All four calendars wire DayClick here and the body is empty, so flag handling happens
		/// only in OnDaySelected and OnDayDeSelected.
		/// </summary>
		private void OnDayClicked(object sender, Pabo.Calendar.DayClickEventArgs e)
		{
		}
		
		/// <summary>
		/// パターンの情報からself.calanderMonthにパターンの色を付ける処理
		/// </summary>
		/// <param name="ptnName">パターン情報</param>
		public void UpdatePatternInformation(string ptnName)
		{
			// Moves every flagged day into patternTbl under the given name and clears its flag.
			// Days that are not flagged keep their earlier pattern, and with no flags this does
			// nothing.
			for(int i = 0; i < 12; ++i)
			{
				for(int j = 0; j < 31; ++j)
				{
					if(selectedDaysFlag[i,j] == true)
					{
						//いったんカレンダーから削除...lostfocusしないと選択が維持される模様:)
						selectedDaysFlag[i,j] = false;
						// Example: if days 3 and 4 of May are flagged, slots [4,2] and [4,3]
						// receive ptnName and their flags go back to false.
						patternTbl[i,j] = ptnName;
					}
				}
			}
		}
		/// <summary>
		/// 選択の情報を削除する処理
		/// </summary>
		private void ClearPatternFlagInformation()
		{
			// Only the flags are reset here. patternTbl keeps every name already stored, and no
			// calendar is repainted.
			for(int i = 0; i < 12; ++i)
				for(int j = 0; j < 31; ++j)
					selectedDaysFlag[i,j] = false;
		}
		/// <summary>
		/// Returns the value it stores, so SetDateBackbroundColor can set the flag and test it in
		/// one expression. An index past 11 or 30 throws IndexOutOfRangeException, which both day
		/// event handlers catch.
		/// </summary>
		private bool UpdateSelectedDateInformation(int idxX, int idxY, bool flg)
		{
			selectedDaysFlag[idxX, idxY] = flg;
			return flg;
		}
		/// <summary>
		/// 編集中の現在選択されている数
		/// </summary>
		/// <returns></returns>
		public int getNumberOfCurrentSelected()
		{
			// Because slots carry no year, the count is the number of distinct month-day pairs
			// flagged, not the number of dates.
			int ret = 0;
			for(int i=0;i<12;++i)
				for(int j=0;j<31;++j)
					if(selectedDaysFlag[i,j]==true)++ret;
			return ret;
		}
		public int[] getSelectedCalendarInfo()
		{
			for(int i=0;i<12;++i)
				for(int j=0;j<31;++j)
					if(selectedDaysFlag[i,j]==true)
						return new int[] { i, j };
			// 255 in both slots means nothing is selected. Otherwise the result is the first
			// flagged [month index, day index] in month-then-day order.
			return new int[] { 255, 255 };
		}
		/// <summary>
		/// self.calanderMonthのX方向のインデックスを算出
		/// </summary>
		/// <returns></returns>
		private int CalculateIndexXFromCalendar(int year, int month)
		{
			// Offset of a month from beginMonth, wrapping across the year end. With beginMonth 10
			// and month 2, the result is -8 + 12 = 4. The year argument is not used.
			int ret = month - this.beginMonth;
			if(ret >= 0)return ret;
			return (12) + ret;
		}
		
		/// <summary>
		/// 英語名、日本語名をもつ文字列の月に対応する数値情報を返すメソッド
		/// </summary>
		/// <param name="month">月を表す文字列</param>
		/// <returns>数値月</returns>
		public int GetCorrespondMonth(string month)
		{
			// Returns 1 to 12 for an English or Japanese name, with an exact, case-sensitive
			// match. It returns 0 when nothing matches, and also when month is null, since the
			// exception is caught.
			int num = NameOfMonths.Length;
			try
			{
				// For "3月" the match comes at i = 2, so the method returns 3.
				for(int i=0;i<num;++i)
					if(month.Equals(this.NameOfMonths[i]) || month.Equals(this.NameOfMonthsJP[i]))
						return i+1;
				return 0;
			}
			catch(System.Exception)
			{
				return 0;
			}
		}
		/// <summary>
		/// すべてのカレンダーの選択を解除
		/// </summary>
		public void ClearAllSelection()
		{
			// Goes through the fields rather than calanderMonth, so it works even before Load has
			// filled the array.
			this.monthCalendar1.ClearSelection();
			this.monthCalendar2.ClearSelection();
			this.monthCalendar3.ClearSelection();
			this.monthCalendar4.ClearSelection();
			
			// Clearing the calendars' own selection leaves the flags untouched, so both are reset
			// here before repainting.
			ClearPatternFlagInformation();

			//再描画の指示
			((System.Windows.Forms.Control)(this.monthCalendar1)).Refresh();
			((System.Windows.Forms.Control)(this.monthCalendar2)).Refresh();
			((System.Windows.Forms.Control)(this.monthCalendar3)).Refresh();
			((System.Windows.Forms.Control)(this.monthCalendar4)).Refresh();
		}
		/// <summary>
		/// 任意のカレンダーで選択されたとき（同時に複数選択できる）
		/// </summary>
		private void OnDaySelected(object sender, Pabo.Calendar.DaySelectedEventArgs e)
		{
			// Each entry is a date string that SetDateBackbroundColor parses with DateTime.Parse.
			string[] sd = e.Days;

			// Only IndexOutOfRangeException is caught. An exception from parsing a date string
			// leaves the handler.
			try
			{
				// Any sender that is not one of the first three calendars is handled as
				// monthCalendar4.
				if( sender == (object)this.monthCalendar1 )
				{
					// The row index comes from the sender's active month. Each calendar shows
					// exactly one month, so every day in e.Days falls in that row.
					int p = this.monthCalendar1.ActiveMonth.Month-1;
					SetDateBackbroundColor(0,sd,p,true);
				}
				else
				if( sender == (object)this.monthCalendar2 )
				{
					int p = this.monthCalendar2.ActiveMonth.Month-1;
					SetDateBackbroundColor(1,sd,p,true);
				}
				else
				if( sender == (object)this.monthCalendar3 )
				{
					int p = this.monthCalendar3.ActiveMonth.Month-1;
					SetDateBackbroundColor(2,sd,p,true);
				}
				else
				{
					int p = this.monthCalendar4.ActiveMonth.Month-1;
					SetDateBackbroundColor(3,sd,p,true);
				}
			}
			catch(System.IndexOutOfRangeException)
			{
				//予期せず到達した場合は、ただ単に到達しなかったことにする
			}
		}

		/// <summary>
		/// Builds one DateItem per date string, sets or clears its flag at [_ptnTblIndex, day - 1],
		/// then hands the whole array to the calendar chosen by calendarBlock. Deselected days get
		/// a white BackColor1, while selected days get a DateItem with only Date set.
		/// </summary>
		private void SetDateBackbroundColor(int calendarBlock, string[] sd, int _ptnTblIndex, bool flg)
		{
			// Slots past sd.Length stay null when passed to AddDateInfo.
			Pabo.Calendar.DateItem[] selectedItems = new Pabo.Calendar.DateItem[31];//どうせ、31日までしかない
			selectedItems.Initialize();
		
			//選択された日付をパターンに追加するか削除するか
			for(int i=0,n=sd.Length;i<n;++i)
			{
				selectedItems[i] = new Pabo.Calendar.DateItem();
				// DateTime.Parse reads the string with the current culture. The day index taken
				// from the result is Day - 1, so the 15th goes to column 14.
				selectedItems[i].Date = System.DateTime.Parse(sd[i]);
				
				//選択された状態にする or 選択を解除する
				//flg = trueのとき、色を付ける（何か特別な色で表現する必要がある）
				//flg = falseのとき、選択状態をすべて解除する
				if(UpdateSelectedDateInformation(_ptnTblIndex,selectedItems[i].Date.Day-1,flg)==false)
					selectedItems[i].BackColor1 = Color.White;
			}

			//パターン表に、現在表示されているカレンダーの表示状態を登録する
			switch(calendarBlock)
			{
				// Block numbers 0 to 3, passed by the event handlers, map to monthCalendar1 to
				// monthCalendar4, matching the array order set in Load.
				case 0:this.monthCalendar1.AddDateInfo(selectedItems);
					break;
				case 1:this.monthCalendar2.AddDateInfo(selectedItems);
					break;
				case 2:this.monthCalendar3.AddDateInfo(selectedItems);
					break;
				case 3:this.monthCalendar4.AddDateInfo(selectedItems);
					break;
				// Any block outside 0 to 3 falls back to the first calendar.
				default:this.monthCalendar1.AddDateInfo(selectedItems);
					break;
			}
		}
		/// <summary>
		/// This handler and the two below it have empty bodies. InitializeComponent also sets
		/// KeyboardEnabled to false on every calendar.
		/// </summary>
		private void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		
		}
		private void OnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		
		}
		private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		
		}
		/// <summary>
		/// 任意のカレンダーで選択が解除されたとき（何も選択しない状態は想定しない）
		/// </summary>
		private void OnDayDeSelected(object sender, Pabo.Calendar.DaySelectedEventArgs e)
		{
			string[] sd = e.Days;

			try
			{
				// Uses the same sender dispatch as OnDaySelected, so a sender other than the first
				// three calendars is treated as monthCalendar4.
				if( sender == (object)this.monthCalendar1 )
				{
					// Mirrors OnDaySelected with flg false, so the days are unflagged and painted
					// white.
					int p = this.monthCalendar1.ActiveMonth.Month-1;
					SetDateBackbroundColor(0,sd,p,false);
				}
				else
				if( sender == (object)this.monthCalendar2 )
				{
					int p = this.monthCalendar2.ActiveMonth.Month-1;
					SetDateBackbroundColor(1,sd,p,false);
				}
				else
				if( sender == (object)this.monthCalendar3 )
				{
					int p = this.monthCalendar3.ActiveMonth.Month-1;
					SetDateBackbroundColor(2,sd,p,false);
				}
				else
				{
					int p = this.monthCalendar4.ActiveMonth.Month-1;
					SetDateBackbroundColor(3,sd,p,false);
				}
			}
			catch(System.IndexOutOfRangeException)
			{
				//予期せず到達した場合は、ただ単に到達しなかったことにする
			}
		}
	}
}
