/*
 * Assigns pattern names from the inherited pattern grid to calendar dates and saves them to the
 * project's schedule file. The names live in a 12 by 31 table indexed by month and day with no
 * year, and a four-month calendar pages through the twelve months that follow a chosen start. Load
 * builds the menu, the calendar, the assign button, the grid and a one-second timer in that order.
 * It then reads the dated (MMDD) keys from the schedule file into the table and lists the days for
 * which IsOverlap reports a clash with a neighbouring day's pattern. Selection handlers copy the
 * selected days into per-pane arrays, which the assign, delete and edit actions then read. The
 * timer repaints the listed overlapping days in alternating colours, saving rewrites the dated
 * keys before the base class saves patterns, and CSV import and export move the data to and from
 * files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Framework.Controls.HalfYearCalendar;
using SourceGrid2;

namespace TORNEVAN
{
    /// <summary>
    /// Yearly schedule screen.
    /// </summary>
	public class YearlySchedule : PatternCreation
	{
        #region Members
        /// <summary>
        /// Bounds for the year combo box, which lists every year from 2016 through 2099, and for
        /// the clamp in GetCurrentYear. A start year outside them is replaced by _yearMin and the
        /// form is marked dirty.
        /// </summary>
        private const int _yearMin = 2016;          // Minimum valid year.
        private const int _yearMax = 2099;          // Maximum valid year.
        /// <summary>
        /// Also the divisor, 10, in InitializePatternGrid's split of the grid width between the
        /// name and comment columns, so changing this gap changes those widths too.
        /// </summary>
        private const int _formLeftGap = 10;        // Form control left gap.
        private const int _halfYearControlHeight = 510; // HalfYearControl height.
        /// <summary>
        /// Number of month panes in the calendar. It is also the modulus behind _monthIndex and the
        /// pane-index formula in the day selection handlers, and the first dimension of SelCount
        /// and SelDays.
        /// </summary>
        private const int _monthsInCalendar = 4;    // Calendar control month count.
        private const int _tileGridGap = 20;        // How much to diminish pattern grid control's height by.
        private const int _gridFormRightGap = 20;   // Form control right gap.
        /// <summary>
        /// Interval of tmrBlink in milliseconds. Each tick flips _blinkColor, so an overlapping
        /// date changes colour once a second.
        /// </summary>
        private const int _timerTick = 1000;        // Blink speed.

        /// <summary>
        /// Category in which the schedule file keeps both dated keys such as 0315 (month 3, day 15)
        /// and weekday keys such as MONDAY. Load, save and export tell the two kinds apart by
        /// whether the key parses as a number.
        /// </summary>
        private const string _scheduleCategory = "ROOT";    // Ini file SCHEDULE category name.
        private const string _yearCategory = "YEAR";        // Ini file YEAR category name.
        /// <summary>
        /// Keys read by GetCurrentYear when it creates a missing year file, and written back by
        /// SetCurrentYear on every save.
        /// </summary>
        private const string _yearKey = "YEAR";             // Ini file year category year key.
        private const string _monthKey = "MONTH";           // Ini file year category month key.
        private const string _underline = "__";

        /// <summary>
        /// Year and month (1 to 12) of the first month shown. They stay -1 until GetCurrentYear
        /// sets them. Together they fix the twelve-month span that SaveSchedule writes and the pane
        /// mapping that ChangeSelectedMonth builds.
        /// </summary>
        private int _selectedYear = -1;                             // Start year.
		private int _selectedMonth = -1;                            // Start month.
        /// <summary>
        /// Receives _datePatterns as patternTbl and must be handed it again whenever that array is
        /// replaced, as CSV import does.
        /// </summary>
        private Framework.Controls.HalfYearCalendar.HalfYearCalendar halfYearCalander;
        /// <summary>
        /// Live list of days marked as overlapping, where only the first _overlapCount slots are
        /// valid. HandleOverlap appends to it, skipping duplicates by month and day, and
        /// HandleNonOverlap removes entries by shifting the rest down. The blink timer paints these
        /// days.
        /// </summary>
        private DateTime[] _overlappingDays = new DateTime[366];	// Overlapping days.
        private int _overlapCount;									// Stores the number of overlapping days.
        /// <summary>
        /// Replaced by the schedule file's key array whenever keys are read, so its initial size
        /// plays no part. It is null when the category has no keys, which is why the loops test it.
        /// </summary>
        private string[] _patternKeys = new string[366];            // Data window schedule key.
        /// <summary>
        /// For each pane (0 to 3), how many leading strings in the same row of SelDays are valid.
        /// Readers stop at this count because slots beyond it are not always cleared.
        /// </summary>
        private int[] SelCount = new int[_monthsInCalendar];        // #of days selected.
		/// <summary>
		/// Selected days for each pane, stored as the strings the calendar reports and read back
		/// with DateTime.Parse. The row index is the pane, not the month.
		/// </summary>
		private string[,] SelDays = new string[_monthsInCalendar, 31]; // Days selected.
		/// <summary>
		/// Pattern name at [month - 1, day - 1], with no year, so one entry applies to that date in
		/// every year shown. Null means unassigned. Cells such as [1, 29] (30 February) can be
		/// filled by import, but no loop over real dates ever reaches them.
		/// </summary>
		private string[,] _datePatterns = new string[12, 31];       // Pattern schedule.
        /// <summary>
        /// Maps month - 1 to the index of the pane that shows it, which works out to (month - start
        /// month + 12) % 4. ChangeSelectedMonth rebuilds it whenever the start changes.
        /// </summary>
        private int[] _monthIndex = new int[12];                    // Month index.
        /// <summary>
        /// Set true at the end of a successful load and by GetCurrentYear's error paths.
        /// btnSet_Click applies a new start month only once this is true.
        /// </summary>
        private bool _loadLoaded = false;                           // Determines if load is completed.
        private LinkLabel linkPrev;                                 // Link to previous months.
        private LinkLabel linkNext;                                 // Link to next months.
        private Timer tmrBlink;                                     // Blink timer.

        // Stores adjacent overlapped calender from day clicked.
        // Currently selecting a day and non overlap days which are already
        // on list will be blinked repeatedly.
        private string _prevWeeklyOverlapPattern = string.Empty;
        /// <summary>
        /// Weekly pattern for the weekday after the one last checked by CheckWeeklyOverlap.
        /// SpawnPatternEdit substitutes it when the next date has no dated pattern of its own.
        /// </summary>
        private string _nextWeeklyOverlapPattern = string.Empty;
        /// <summary>
        /// English weekday names, starting with Monday. isDayOfWeek matches schedule keys against
        /// their upper-case forms, and DayOfWeekJP must keep the same order because both arrays are
        /// checked at the same index.
        /// </summary>
        private string[] DayOfWeek = { "Monday","Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday"};
        private string[] DayOfWeekJP = { "月曜日", "火曜日", "水曜日", "木曜日", "金曜日", "土曜日", "日曜日" };

        /// <summary>
        /// Attached to the calendar during load. Its items are added and removed by
        /// UpdateYearContextMenu and the selection handlers, not at creation.
        /// </summary>
        private ContextMenu mnuYear;                                // Context menu.
		
        private MenuItem mnuDel;                                    // Delete menu item.
		private MenuItem mnuEdit;                                   // Edit menu item.

		private Size _assignButtonSize = new Size(120, 50);
		private Button btnAssign;
		/// <summary>
		/// Flipped on every blink tick. True paints overlaps in _overlapBlinkColor2 and false
		/// paints them in _overlapBlinkColor1.
		/// </summary>
		private bool _blinkColor = true;							// Determines the order of the blink colors.
		private Color _patternAssignedColor = Color.Blue;			// Pattern assigned to date color.
		private Color _overlapBlinkColor1 = Color.Red;				// Blink color.
		private Color _overlapBlinkColor2 = Color.Blue;				// Blink color.
		/// <summary>
		/// Colour the blink timer gives every dated pattern in view before it repaints the
		/// overlapping ones.
		/// </summary>
		private Color _markupColor = Color.Black;					// Color that isn't given to patterns.
		private Label lblYear;
		private ComboBox cmbYear;
		private Label lblMonth;
		private ComboBox cmbMonth;
		private Button btnSet;
        private Button btnImport;                   // Csv import button.
        private Button btnExport;                   // Csv export button.
        private System.ComponentModel.Container components;

        /// <summary>
        /// Exposes the inherited pattern grid, grdPatterns, to other code.
        /// </summary>
        public SourceGrid2.Grid PatternGrid
        {
            get { return grdPatterns; }
        }

        private Button csvOutputBtn;                // Csv output button.

		public HalfYearCalendar HalfYearCalander
		{
			get
			{
				return halfYearCalander;
			}
		}

		public Button BtnAssign
		{
			get
			{
				return btnAssign;
			}
		}

		public Size AssignButtonSize
		{
			get
			{
				return _assignButtonSize;
			}
		}

		/// <summary>
		/// Returns the live array, not a copy. Only the first OverlapCount entries are meaningful,
		/// and later slots can hold stale dates.
		/// </summary>
		public DateTime[] OverlappingDays
		{
			get
			{
				return _overlappingDays;
			}
		}

		/// <summary>
		/// Setting the count leaves the array untouched, so lowering it hides the entries past the
		/// new count from every loop here.
		/// </summary>
		public int OverlapCount
		{
			get
			{
				return _overlapCount;
			}
			set
			{
				_overlapCount = value;
			}
		}
		#endregion Members

        #region Constructors/Destructor
        /// <summary>
        /// Both constructors build only the designer controls. The calendar wiring, menus, combo
        /// boxes and timer are created later by the Load handler. Any error is logged and shown
        /// instead of being thrown.
        /// </summary>
        public YearlySchedule(Framework.Controls.Frame wFrame)
            : base(wFrame)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public YearlySchedule()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Clean up the resources that are being used.
        /// </summary>
        /// <param name="disposing">true if the method is called explicitly.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. Controls added to Controls at run time
            // are left to base.Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion Constructors/Destructor

        /// <summary>
        /// This method initializes all components in this form.
        /// Visual Studio .NET's designer will overwrite any
        /// changes made here.
        /// </summary>
        private void InitializeComponent()
		{
            this.halfYearCalander = new HalfYearCalendar();
            this.linkPrev = new System.Windows.Forms.LinkLabel();
            this.linkNext = new System.Windows.Forms.LinkLabel();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Size = new System.Drawing.Size(856, 24);
            // 
            // halfYearCalander
            // 
            this.halfYearCalander.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.halfYearCalander.Location = new System.Drawing.Point(0, 34);
            this.halfYearCalander.Name = "halfYearCalander";
            this.halfYearCalander.Size = new System.Drawing.Size(682, 498);
            this.halfYearCalander.TabIndex = 8;
            // 
            // linkPrev
            // 
            this.linkPrev.Location = new System.Drawing.Point(12, 544);
            this.linkPrev.Name = "linkPrev";
            this.linkPrev.Size = new System.Drawing.Size(48, 16);
            this.linkPrev.TabIndex = 9;
            this.linkPrev.TabStop = true;
            this.linkPrev.Text = "前";
            this.linkPrev.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPrev_LinkClicked);
            // 
            // linkNext
            // 
            this.linkNext.Location = new System.Drawing.Point(650, 544);
            this.linkNext.Name = "linkNext";
            this.linkNext.Size = new System.Drawing.Size(32, 16);
            this.linkNext.TabIndex = 10;
            this.linkNext.TabStop = true;
            this.linkNext.Text = "次 に";
            this.linkNext.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkNext_LinkClicked);
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.White;
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnImport.Location = new System.Drawing.Point(13, 590);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(115, 40);
            this.btnImport.TabIndex = 11;
            this.btnImport.Text = "CSVを入力";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.White;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnExport.Location = new System.Drawing.Point(134, 590);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(115, 40);
            this.btnExport.TabIndex = 12;
            this.btnExport.Text = "CSVで出力";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // YearlySchedule
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(856, 650);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.linkNext);
            this.Controls.Add(this.linkPrev);
            this.Controls.Add(this.halfYearCalander);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Name = "YearlySchedule";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.YearlySchedule_Load);
            this.Controls.SetChildIndex(this.grdPatterns, 0);
            this.Controls.SetChildIndex(this.halfYearCalander, 0);
            this.Controls.SetChildIndex(this.linkPrev, 0);
            this.Controls.SetChildIndex(this.linkNext, 0);
            this.Controls.SetChildIndex(this.lblCaption, 0);
            this.Controls.SetChildIndex(this.lblPatternCaption, 0);
            this.Controls.SetChildIndex(this.btnImport, 0);
            this.Controls.SetChildIndex(this.btnExport, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        /// <summary>
        /// Event handler for form load.
        /// Calls -> InitializeMenu -> InitializeTimer
        ///          InitializeAssignButton InitializePatternGrid
        /// Called by -> System
        /// </summary>
        private void YearlySchedule_Load(object sender, System.EventArgs e)
        {
            try
            {
                // The form stays hidden while it is built. The finally block shows it again and
                // restores the cursor and status text even if a step throws.
                Cursor.Current = Cursors.WaitCursor;
                this.Visible = false;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_BUSY");
                this.AutoScroll = false;
                // linkPrev.Bottom is read before InitializeHalfYearControl moves the link, so the
                // height comes from the designer position: 544 + 16 + 150 = 710.
                this.Height = linkPrev.Bottom + 150; // 150 is extra; because of added csv button.
                // The order matters. mnuYear must exist before InitializeHalfYearControl attaches
                // it to the calendar, the assign button reads the calendar's position, and
                // InitializePatternGrid sizes the grid from btnAssign. The timer starts last,
                // after the table and the overlap list are filled.
                InitializeMenu();
                InitializeHalfYearControl();
                InitializeAssignButton();
                InitializePatternGrid();
                this.InitializeTimer();
                _loadLoaded = true;
                lblPatternCaption.Visible = false;
       
                Cursor.Current = Cursors.Default;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_READY");
            }
            
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {   
                Cursor.Current = Cursors.Default;
                this.Visible = true;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_READY");
            }
        }
        #region Override Methods
        /// <summary>
        /// Notification that the pattern has changed name.
        /// Updates the yearly schedule to represent the new name.
        /// </summary>
        /// <param name="oldPtn">Old pattern name.</param>
        /// <param name="newPtn">New pattern name.</param>

        protected override void OnPatternNameChanged(string oldPtn, string newPtn)
        {
            // Pattern Changes.
            for (int i = 0; i < _datePatterns.GetLength(0); i++)
            {
                for (int j = 0; j < _datePatterns.GetLength(1); j++)
                {
                    if (_datePatterns[i, j] != null && _datePatterns[i, j] == oldPtn)
                    {
                        // Update yearly schedule on change of pattern name.
                        // Pattern name changed -> change all instances in the year schedule.
                        // If the pattern name someone entered is "", it was actually a delete.
                        // So we delete all instances in the year schedule.
                        if (newPtn != null && newPtn != string.Empty)
                            _datePatterns[i, j] = newPtn;
                        else    // If a delete happened, clear selection and update overlap date.
                        {
                            _datePatterns[i, j] = null;
                            // The year is taken from the pane that _monthIndex assigns to this
                            // month. The DaysInMonth test skips cells such as [1, 28] in a
                            // non-leap year or [3, 30] (31 April), for which the DateTime
                            // constructor would throw.
                            int year = halfYearCalander.CalanderMonth[_monthIndex[i]].ActiveMonth.Year;
                            if (j + 1 <= DateTime.DaysInMonth(year, i + 1))
                                RefreshOverlap(new DateTime(year, i + 1, j + 1));
                        }
                    }
                }
            }

            FormathalfYear();

            // Update calender footer(bottom text).
            for (int i = 0; i < _monthsInCalendar; i++)
            {
                // Footers that show the old name take the new one. On a delete the new name is
                // empty, which blanks them.
                if (halfYearCalander.CalanderMonth[i].Footer.Text == oldPtn)
                {
                    halfYearCalander.CalanderMonth[i].Footer.Text = newPtn;
                }
            }

            // Schedule File.
            FileManager.ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();
            DeletePatternReferences(oldPtn, newPtn, ref defaultSchedule);

            SetDirty(true);
        }

        /// <summary>
        /// Event handler to delete yearly schedule information from the context menu.
        /// </summary>
        protected void mnuDel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // OnDelete empties the table cells of the selected days and clears the selection
                // arrays. The calendar's own selection is cleared afterwards.
                OnDelete();
                halfYearCalander.ClearAllSelection();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Event handler to spawn pattern edit from yearly schedule context menu.
        /// </summary>
        protected void mnuEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                // SpawnPatternEdit acts only on a pane that has focus, and
                // YearlySchedule_DaySelected gives focus to the pane it handled.
                SpawnPatternEdit();
                halfYearCalander.ClearAllSelection();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Deletes the core schedule information.
        /// </summary>
        protected override void OnDelete()
        {
            try
            {
                DateTime day;
                for (int i = 0; i < _monthsInCalendar; i++)
                {
                    // Each pane's row is read up to SelCount and stops early at a null slot. For
                    // each day the table cell is cleared, and RefreshOverlap rechecks that day and
                    // its two neighbours, which can drop them from the overlap list.
                    for (int j = 0; SelDays != null && j < SelCount[i]; j++)
                    {
                        if (SelDays[i, j] == null)
                            break;

                        day = DateTime.Parse(SelDays[i, j]);
                        _datePatterns[day.Month - 1, day.Day - 1] = null;
                        halfYearCalander.CalanderMonth[i].Footer.Text = string.Empty;
                        RefreshOverlap(day);
                    }
                }

                FormathalfYear();

                // Nothing stays selected after the delete, so both items leave the context menu.
                if (mnuYear.MenuItems.Contains(mnuEdit)) mnuYear.MenuItems.Remove(mnuEdit);
                if (mnuYear.MenuItems.Contains(mnuDel)) mnuYear.MenuItems.Remove(mnuDel);

                for (int i = 0; i < _monthsInCalendar; i++)
                {
                    halfYearCalander.CalanderMonth[i].ClearSelection();
                    halfYearCalander.CalanderMonth[i].Footer.Text = "";
                    for (int j = 0; j < 31; j++)
                        SelDays[i, j] = null;
                }

                SetDirty(true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Sets the view to the selected months.
        /// </summary>
        private void ChangeSelectedMonth()
        {
            int i;
            int year = _selectedYear;
            int month = _selectedMonth;

            // Move to next selected month.
            if (!linkNext.Enabled && month > 12)
            {
                year++;
                month = month - 12;
            }

            // Fills the four panes from the start month and wraps into the next year. A start of
            // November 2024 gives November and December 2024, then January and February 2025.
            for (i = 0; i < _monthsInCalendar; i++)
            {
                if (month + i > 12)
                {
                    halfYearCalander.CalanderMonth[i].ActiveMonth.Year = year + 1;
                    halfYearCalander.CalanderMonth[i].ActiveMonth.Month = month + i - 12;
                }
                else
                {
                    halfYearCalander.CalanderMonth[i].ActiveMonth.Year = year;
                    halfYearCalander.CalanderMonth[i].ActiveMonth.Month = month + i;
                }
            }
            cmbYear.SelectedItem = _selectedYear;
            cmbMonth.SelectedIndex = _selectedMonth - 1;

            // Create mapping between selected months and months in calendar.
            int startMonthIndex = _selectedMonth - 1;
            for (i = 0; i < 12; i++)
            {
                _monthIndex[i] = i;
            }

            for (i = startMonthIndex; i < 12; i++)
            {
                _monthIndex[i] = _monthIndex[i] - startMonthIndex;
            }

            for (i = _monthsInCalendar + startMonthIndex; i < 12; i++)
            {
                _monthIndex[i] = _monthIndex[i - _monthsInCalendar];
            }

            int ctr = _monthIndex[11] + 1;
            for (i = 0; i < startMonthIndex; i++)
            {
                if (ctr >= _monthsInCalendar)
                {
                    ctr = 0;
                }

                _monthIndex[i] = ctr++;
            }

            // The panes now show other months, so any selection, its footers and SelDays are
            // dropped.
            for (i = 0; i < _monthsInCalendar; i++)
            {
                halfYearCalander.CalanderMonth[i].ClearSelection();
                halfYearCalander.CalanderMonth[i].Footer.Text = "";
                for (int j = 0; j < 31; j++)
                    SelDays[i, j] = null;
            }
        }

        /// <summary>
        /// Determines if the form is dirty.
        /// </summary>
        /// <returns>True, if the form is dirty.</returns>
        protected override bool OnIsDirty()
        {
            // The form is dirty when the base pattern grid has changes or the schedule table does.
            return base.OnIsDirty() || DirtyForm;
        }

        /// <summary>
        /// Helper function to save the data and update the dirty form information.
        /// SaveSchedule must be called before SavePatterns (Else DirtyForm =false).
        /// </summary>
        /// <returns>True, when the handler handles this event.</returns>
        protected override bool OnSave()
        {
            bool retValue = true;

            try
            {
                // The start year and month are written to the year file first, then SaveSchedule
                // rewrites the dated keys. SaveSchedule clears DirtyForm only when it actually
                // writes. If the user declined the overlap warning, DirtyForm stays set and the
                // first branch keeps the form dirty after patterns are saved. retValue stays true
                // even when a step fails.
                SetCurrentYear();
                SaveSchedule();
                if (DirtyForm)
                {
                    SavePatterns();
                    SetDirty(true);
                }
                else
                {
                    SavePatterns();
                    SetDirty(false); 
                }
            }

            catch (Exception ex)
            {
                HandleException(ex);
            }

            return retValue;
        }

        /// <summary>
        /// Event handler for blink timer.
        /// </summary>
        private void blinkTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                int index = 0;
                Pabo.Calendar.DateItem dateInfo;

                // The window covered by the four panes, from the first day of pane 0 to the last
                // day of pane 3.
                DateTime startDate = new DateTime(halfYearCalander.CalanderMonth[0].ActiveMonth.Year,
                    halfYearCalander.CalanderMonth[0].ActiveMonth.Month, 1);

                DateTime endDate = new DateTime(halfYearCalander.CalanderMonth[3].ActiveMonth.Year,
                    halfYearCalander.CalanderMonth[3].ActiveMonth.Month,
                    DateTime.DaysInMonth(halfYearCalander.CalanderMonth[3].ActiveMonth.Year,
                    halfYearCalander.CalanderMonth[3].ActiveMonth.Month));

                // The first pass repaints every dated pattern in the window bold in _markupColor,
                // replacing whatever the previous tick drew.
                for (int i = 0; i < _monthsInCalendar; i++)
                    halfYearCalander.CalanderMonth[i].ResetDateInfo();

                for (DateTime day = startDate; day <= endDate; day = day.AddDays(1))
                {
                    if (_datePatterns[day.Month - 1, day.Day - 1] != null)
                    {
                        index = _monthIndex[day.Month - 1];
                        dateInfo = new Pabo.Calendar.DateItem();
                        dateInfo.Date = day;
                        dateInfo.BoldedDate = true;
                        dateInfo.Text = _datePatterns[day.Month - 1, day.Day - 1];
                        dateInfo.DateColor = _markupColor;
                        halfYearCalander.CalanderMonth[index].AddDateInfo(dateInfo);
                    }
                }

                // The second pass recolours each overlapping day. Its pane comes from _monthIndex
                // and its year from that pane, so the year stored in the entry is ignored. A date
                // that does not exist in that year, such as 29 February, makes the constructor
                // throw and is skipped.
                for (int i = 0; i < _overlapCount; i++)
                {
                    try
                    {
                        if (linkNext.Enabled)
                        {
                            if (!CheckMonth(_overlappingDays[i].Month, _selectedMonth))
                                continue;
                        }
                        else
                        {
                            if (!CheckMonth(_overlappingDays[i].Month, (_selectedMonth + _monthsInCalendar) % 12))
                                continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                    // Calculate index for calender from selected months.
                    index = _monthIndex[_overlappingDays[i].Month - 1];
                    dateInfo = new Pabo.Calendar.DateItem();

                    // Populate calender with information.
                    DateTime day;
                    try
                    {
                        day = new DateTime(halfYearCalander.CalanderMonth[index].ActiveMonth.Year,
                            _overlappingDays[i].Month, _overlappingDays[i].Day);
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    dateInfo.Date = day;

                    // First we have to remove the date first because, if not due to type overwrite, 
                    // one overlapping pattern will be overwritten by another and shown in markup
                    // if we conducted our populate clear this sequence.
                    halfYearCalander.CalanderMonth[index].RemoveDateInfo(new DateTime(dateInfo.Date.Year, dateInfo.Date.Month, dateInfo.Date.Day));

                    dateInfo.BoldedDate = true;
                    dateInfo.Text = _datePatterns[dateInfo.Date.Month - 1, dateInfo.Date.Day - 1];

                    if (_blinkColor)
                        dateInfo.DateColor = _overlapBlinkColor2;
                    else
                        dateInfo.DateColor = _overlapBlinkColor1;

                    halfYearCalander.CalanderMonth[index].AddDateInfo(dateInfo);
                }

                // Toggles so the next tick uses the other colour. With _timerTick at 1000, each
                // colour lasts one second.
                _blinkColor = !_blinkColor;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Closes the form, stops the blink timer and reloads the project files.
        /// </summary>
        protected override void OnClose()
        {
            try
            {
                // The timer is stopped only after Close. The pattern, schedule and key file
                // objects are then refreshed, one after another.
                base.OnClose();

                Close();
                tmrBlink.Stop();
                AppUtil.GetActiveProject().GetPatternFile().Refresh();
                AppUtil.GetActiveProject().GetScheduleFile().Refresh();
                AppUtil.GetActiveProject().GetKeyFile().Refresh();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        #endregion Override Methods

        /// <summary>
        /// Event handler for next link.
        /// Populates HalfYearControl for next months.
        /// </summary>
        private void linkNext_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The calendar is handed the current table before it moves to the next months.
                halfYearCalander.patternTbl = _datePatterns;
                halfYearCalander.MoveNext();

                // Next is disabled once the last pane shows the month before beginMonth, the
                // twelfth month of the span. beginMonth - 1 covers starts from February to
                // December, and beginMonth + 11 covers a January start, whose last month is 12.
                if (halfYearCalander.CalanderMonth[3].ActiveMonth.Month == halfYearCalander.beginMonth - 1 ||
                    halfYearCalander.CalanderMonth[3].ActiveMonth.Month == halfYearCalander.beginMonth + 11)
                {
                    linkPrev.Enabled = true;
                    linkNext.Enabled = false;
                }
                else
                {
                    linkPrev.Enabled = true;
                    linkNext.Enabled = true;
                }

                // Moving changes what each pane shows, so selections, footers and SelDays are
                // cleared before the redraw.
                for (int i = 0; i < _monthsInCalendar; i++)
                {
                    halfYearCalander.CalanderMonth[i].ClearSelection();
                    halfYearCalander.CalanderMonth[i].Footer.Text = "";
                    for (int j = 0; j < 31; j++)
                        SelDays[i, j] = null;
                }

                FormathalfYear();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Event handler for prev link.
        /// Populates HalfYearControl for previous months.
        /// </summary>
        private void linkPrev_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                halfYearCalander.patternTbl = _datePatterns;
                halfYearCalander.MovePrevious();

                // Previous is disabled when the first pane is back at beginMonth, which keeps
                // paging inside the twelve months that follow the start.
                if (halfYearCalander.CalanderMonth[0].ActiveMonth.Month == halfYearCalander.beginMonth)
                {
                    linkPrev.Enabled = false;
                    linkNext.Enabled = true;
                }
                else
                {
                    linkPrev.Enabled = true;
                    linkNext.Enabled = true;
                }

                for (int i = 0; i < _monthsInCalendar; i++)
                {
                    halfYearCalander.CalanderMonth[i].ClearSelection();
                    halfYearCalander.CalanderMonth[i].Footer.Text = "";
                    for (int j = 0; j < 31; j++)
                        SelDays[i, j] = null;
                }

                FormathalfYear();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Event handler for Day Selected.
        /// Called by -> UI when a single cell is selected.
        /// </summary>
        private void YearlySchedule_DaySelected(object sender, Pabo.Calendar.DaySelectedEventArgs e)
        {
            try
            {
                Control senderObj = (Control)sender;
                // The pane raising the event is a Pabo MonthCalendar, and its active month decides
                // which row of SelDays is filled.
                int selMonth = ((Pabo.Calendar.MonthCalendar)sender).ActiveMonth.Month;

                // The menu items are removed first and added back below only for a selection that
                // calls for them.
                if (mnuYear.MenuItems.Contains(mnuEdit)) mnuYear.MenuItems.Remove(mnuEdit);
                if (mnuYear.MenuItems.Contains(mnuDel)) mnuYear.MenuItems.Remove(mnuDel);
                int startMonthIndex = 0;
                // Uses the same formula as _monthIndex. With a May start, October gives (10 - 5) %
                // 4 = 1 and February gives (2 - 5 + 12) % 4 = 1. Only that pane's row of SelDays
                // is overwritten with the event's days.
                for (int i = 0; i < _monthsInCalendar; i++)
                {

                    // Get startMonthIndex from selected month.
                    startMonthIndex = (selMonth >= _selectedMonth ?
                    (selMonth - _selectedMonth) % _monthsInCalendar :
                    (selMonth - _selectedMonth + 12) % _monthsInCalendar);

                    if (startMonthIndex == i)
                    {
                        SelCount[i] = e.Days.Length;

                        for (int j = 0; j < SelCount[i]; j++)
                        {
                            SelDays[startMonthIndex, j] = e.Days[j];
                        }
                    }
                }

                string patternName = null;
                // With exactly one day selected, the menu shows the pattern of the selection, and
                // the grid row holding that day's pattern name is selected. The grid scan starts
                // at row 1 and stops at the first row without a name.
                if (halfYearCalander.getNumberOfCurrentSelected() == 1)
                {
                    patternName = getSelectedPattern();
                    if (patternName != null)
                    {
                        UpdateYearContextMenu(patternName);
                    }

                    DateTime day = DateTime.Parse(e.Days[0]);
                    string patName = _datePatterns[day.Date.Month - 1, day.Date.Day - 1];
                    if (patName != null)
                    {
                        this.grdPatterns.Selection.Clear();

                        for (int index = 1; index < grdPatterns.RowsCount && grdPatterns[index, (int)PtnGrd.Name].Value != null && grdPatterns[index, (int)PtnGrd.Name].Value != (object)string.Empty; index++)
                        {
                            if (patName.Equals(grdPatterns[index, (int)PtnGrd.Name].Value.ToString()))
                            {
                                grdPatterns.SetFocusCell(new Position(index, 0));
                                grdPatterns[index, (int)PtnGrd.Name].Select = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    UpdateYearContextMenu(null);
                }

                // Focus the calendar month holding the selection, so that the
                // context menu acts on the clicked date.
                halfYearCalander.CalanderMonth[startMonthIndex].Select();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Get pattern selected in the calender.
        /// </summary>
        /// <returns>Pattern's name, or null.</returns>
        private string getSelectedPattern()
        {
            // Searches panes 0 to 3 in order, and days in selection order, and returns the first
            // day that has a pattern. The table has no year, so only the month and day of each
            // parsed string are used.
            for (int i = 0; i < _monthsInCalendar; i++)
            {
                for (int j = 0; j < SelCount[i]; j++)
                {
                    if (SelDays[i, j] != null)
                    {
                        DateTime day = DateTime.Parse(SelDays[i, j]);
                        string patName = _datePatterns[day.Month - 1, day.Day - 1];
                        if (patName != null)
                        {
                            return patName;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Event handler when day deselected.
        /// </summary>
        private void YearlySchedule_DayDeselected(object sender, Pabo.Calendar.DaySelectedEventArgs e)
        {
            try
            {
                // The pane is found from the month of the first deselected day, and every day in
                // the event is removed from that pane's row only.
                int selMonth = DateTime.Parse(e.Days[0]).Month;
                int startMonthIndex = (selMonth >= _selectedMonth ?
                    (selMonth - _selectedMonth) % _monthsInCalendar :
                    (selMonth - _selectedMonth + 12) % _monthsInCalendar);

                int deselectCount = e.Days.Length;
                for (int counter = 0; counter < deselectCount; counter++)
                {
                    for (int index = 0; index < 31; index++)
                    {
                        // Reset the pattern cell array.
                        if (SelDays[startMonthIndex, index] != null &&
                            SelDays[startMonthIndex, index].Equals(e.Days[counter]))
                        {
                            SelDays[startMonthIndex, index] = null;
                        }
                    }
                }

                // Squeeze out empty elements in arrays.
                string[] temp = new string[31];
                // For example, a row A, null, C becomes A, C with a count of 2. Slots from the new
                // count onward keep their old strings, which is why readers stop at SelCount.
                deselectCount = 0;

                for (int index = 0; index < 31; index++)
                {
                    if (SelDays[startMonthIndex, index] != null)
                    {
                        temp[deselectCount++] = SelDays[startMonthIndex, index];
                    }
                }

                SelCount[startMonthIndex] = deselectCount;
                for (int counter = 0; counter < deselectCount; counter++)
                {
                    SelDays[startMonthIndex, counter] = temp[counter];
                }

                // Decide whether or not to display schedule content menu.
                if (mnuYear.MenuItems.Contains(mnuEdit)) mnuYear.MenuItems.Remove(mnuEdit);
                if (mnuYear.MenuItems.Contains(mnuDel)) mnuYear.MenuItems.Remove(mnuDel);

                // If no pattern is selected, clear grid focus 
                // else if one pattern is selected show context menu.
                if (halfYearCalander.getNumberOfCurrentSelected() == 0)
                {
                    halfYearCalander.ClearAllSelection();
                }
                else if (halfYearCalander.getNumberOfCurrentSelected() == 1)
                {
                    // getSelectedCalendarInfo gives the zero-based month and day of the single
                    // selection. A first element of 255 ends the handler with the menu left empty.
                    int[] calendar = halfYearCalander.getSelectedCalendarInfo();
                    if (calendar[0] == 255)
                    {
                        return;
                    }

                    // The year follows the span. Months at or after the start month fall in
                    // _selectedYear and earlier ones in the next year, so with a November 2024
                    // start a February selection (calendar[0] = 1) gives 2025.
                    int year = 0;
                    if (_selectedMonth <= calendar[0] + 1)
                    {
                        year = _selectedYear;
                    }
                    else if (_selectedMonth > calendar[0] + 1)
                    {
                        year = _selectedYear + 1;
                    }

                    DateTime day = new DateTime(year, calendar[0] + 1, calendar[1] + 1);
                    string patName = _datePatterns[day.Date.Month - 1, day.Date.Day - 1];

                    // The menu is refreshed only when that day has a pattern. Otherwise it stays
                    // empty after the removals above.
                    if (patName != null)
                    {
                        this.grdPatterns.Selection.Clear();

                        for (int index = 1; index < grdPatterns.RowsCount && grdPatterns[index, (int)PtnGrd.Name].Value != null && grdPatterns[index, (int)PtnGrd.Name].Value.ToString() != string.Empty; index++)
                        {
                            if (patName.Equals(grdPatterns[index, (int)PtnGrd.Name].Value.ToString()))
                            {
                                grdPatterns.SetFocusCell(new Position(index, 0));
                                grdPatterns[index, (int)PtnGrd.Name].Select = true;
                                break;
                            }
                        }

                        UpdateYearContextMenu(patName);
                    }
                }
                else
                {
                    UpdateYearContextMenu(null);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Event handler for csv export button.
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Offer to save changes before exporting.
                if (IsDirty())
                {
                    // The export reads the schedule file, not the table on screen, so unsaved
                    // edits reach the CSV only when the user answers Yes. Any other answer exports
                    // the file as it stands.
                    var dr = MessageBox.Show(AppUtil.GetMessage("ERR_MF_SAVE"), AppUtil.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    Cursor.Current = Cursors.WaitCursor;
                    if (dr == DialogResult.Yes)
                        OnSave();
                }

                this.Cursor = Cursors.WaitCursor;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EXPORT_SBAR");

                //保存ファイルダイヤログ
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.InitialDirectory = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
                dlg.Filter = "csv Files(*.csv) |*.csv";
                dlg.Title = AppUtil.GetMessage("ID_PATTERN_EXPORT_TO");
                dlg.AddExtension = true;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    ExportData(dlg.FileName);
                }
            }

            catch (Exception ex)
            {
                // Any failure, in the dialog or in the write, is reported with one general message
                // and logged. The finally block then restores the cursor and status bar.
                MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXPORT_TO_CSV"), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_DEFAULT_SBAR");
            }
        }

        private void ExportData(string fileName)
        {
            FileManager.CSVFile output = new FileManager.CSVFile();
            output.Create(fileName);

            // The rows come back as key and pattern pairs, including two header rows. Each row
            // becomes a two-column CSV line, in array order.
            string[,] resultArray = getScheduleInformation();


            for (int i = 0; i < resultArray.GetLength(0); i++)
                output.Add(new string[] { resultArray[i, 0], resultArray[i, 1] });
            output.Close();
        }

        private bool isDayOfWeek(string tgt)
        {
            // Matches either the upper-case English name, which is the form CheckWeeklyOverlap
            // reads with ToUpper, or the exact Japanese name. "MONDAY" matches; "Monday" does not.
            for (int i = 0; i < DayOfWeek.Length; i++)
            {
                if ((tgt.Equals(DayOfWeek[i].ToUpper())) ||
 (tgt.Equals(DayOfWeekJP[i])))
                    return true;
            }

            return false;
        }

        private void getSpecifiedScheduleInfo(bool flg, ArrayList scheduleArray)
        {

            string scheduleNum = "";
            string patternNum = "";

            // With flg true, weekday keys are collected in file order. With flg false, every other
            // key, including the MMDD date keys, is collected and sorted by key, and zero-padded
            // keys sort as dates: "0105" before "1231". _patternKeys is re-read on every call.
            FileManager.ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();
            _patternKeys = defaultSchedule.Schedule.GetKeys(_scheduleCategory);

            if (flg)
            {
                for (int i = 0; _patternKeys != null && i < this._patternKeys.Length; i++)
                {

                    scheduleNum = this._patternKeys[i];
                    patternNum = defaultSchedule.Schedule.GetValue(_scheduleCategory, _patternKeys[i]);

                    if (isDayOfWeek(_patternKeys[i]))
                    {
                        scheduleAndPatternClass sp = new scheduleAndPatternClass(scheduleNum, patternNum);
                        scheduleArray.Add(sp);
                    }

                }
            }
            else
            {
                for (int i = 0; _patternKeys != null && i < this._patternKeys.Length; i++)
                {

                    scheduleNum = _patternKeys[i];
                    patternNum = defaultSchedule.Schedule.GetValue(_scheduleCategory, _patternKeys[i]);


                    if (!isDayOfWeek(_patternKeys[i]))
                    {
                        
                        scheduleAndPatternClass sp = new scheduleAndPatternClass(scheduleNum, patternNum);
                        scheduleArray.Add(sp);
                    }

                }
                scheduleArray.Sort();
            }
            return;
        }



        /// <summary>
        /// Gets Schedule information from the displayed halfYearCalendar
        /// and returns results in a two dimentional string array.
        /// </summary>
        /// <returns> Returns schedule information.</returns>
        private string[,] getScheduleInformation()
        {

            ArrayList dayOfWeekPatArray = new ArrayList();
            ArrayList dayOfMonthPatArray = new ArrayList();

            FileManager.ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();
            _patternKeys = defaultSchedule.Schedule.GetKeys(_scheduleCategory);

            getSpecifiedScheduleInfo(false, dayOfMonthPatArray);
            getSpecifiedScheduleInfo(true, dayOfWeekPatArray);

            // The two lists split the keys between them, so their lengths sum to
            // _patternKeys.Length, and two more rows hold the header lines. Three weekday keys and
            // five date keys give ten rows.
            int resultArraySize = _patternKeys.Length + 2;

            string[,] resultArray = new string[resultArraySize, 2];
            int ctr = 1;
            // The first header row goes above the weekday rows, and the second, set after the
            // loop, goes above the date rows.
            resultArray[0, 0] = "曜日";
            resultArray[0, 1] = "パターン";

            for (int i = 0; i < dayOfWeekPatArray.Count; i++)
            {
                resultArray[ctr, 0] = ((scheduleAndPatternClass)dayOfWeekPatArray[i]).scd;
                resultArray[ctr, 1] = ((scheduleAndPatternClass)dayOfWeekPatArray[i]).ptn;
                ctr++;
            }

            resultArray[ctr, 0] = "日付";
            resultArray[ctr, 1] = "パターン";
            ctr++;


            for (int i = 0; i < dayOfMonthPatArray.Count; i++)
            {
                // Date keys get a slash before their last two characters: "0315" becomes "03/15",
                // which is the month/day form ImportFromCSVData splits on '/'.
                int length = ((scheduleAndPatternClass)dayOfMonthPatArray[i]).scd.Length;
                resultArray[ctr, 0] = ((scheduleAndPatternClass)dayOfMonthPatArray[i]).scd.Substring(0, length - 2) + "/" + ((scheduleAndPatternClass)dayOfMonthPatArray[i]).scd.Substring(length - 2, 2);
                resultArray[ctr, 1] = ((scheduleAndPatternClass)dayOfMonthPatArray[i]).ptn;
                ctr++;
            }

            return resultArray;

        }



        /// <summary>
        /// Event handler for csv import button.
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e)
        {
            DialogResult result = MessageBox.Show(AppUtil.GetMessage("MSG_YS_IMPORT"), AppUtil.ApplicationName, MessageBoxButtons.YesNo);

            if (result == DialogResult.Yes)
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.InitialDirectory = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
                dlg.Filter = FileManager.CSVFile.Filter;
                dlg.Title = AppUtil.GetMessage("ID_PATTERN_IMPORT_FROM");
                dlg.AddExtension = true;

                if (dlg.ShowDialog() == DialogResult.OK)
                {


                    FileManager.CSVFile csvFile = new FileManager.CSVFile();
                    if (!csvFile.Open(dlg.FileName))
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_OPEN_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Parsing fills a new table, so a file rejected part-way through leaves the
                    // current schedule unchanged.
                    string[,] tempPatterns = new string[12, 31];


                    if (ImportFromCSVData(csvFile.CsvData, ref tempPatterns) == true)
                    {
                        // On success the overlap list is emptied and the table replaced. The
                        // calendar's patternTbl is pointed at the new array because it still
                        // refers to the old one. Overlaps are not recomputed here.
                        for (int i = 0; i < _overlapCount; i++)
                            _overlappingDays[i] = new DateTime();

                        _overlapCount = 0;
                        _datePatterns = tempPatterns;
                        HalfYearCalander.patternTbl = _datePatterns;
                        SetDirty(true);

                        FormathalfYear();
                        return;
                    }

                    // Reached only when ImportFromCSVData returns false.
                    MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_POPULATE_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }

            }

        }

        private bool ImportFromCSVData(List<List<string>> csvData, ref string[,] datePatterns)
        {
            bool result = false;
            try
            {
                int headerLine = -1;
                // The header is the row whose first cell equals the ID_WS_YEARDAYS message. The
                // loop does not stop at a match, so the last such row wins.
                for (int i = 0; i < csvData.Count; i++)//指定された行を含むヘッダ行を探す。
                {
                    if (csvData[i][0].Equals(AppUtil.GetMessage("ID_WS_YEARDAYS")))
                    {
                        headerLine = i;
                    }
                }
                int csv_count = csvData.Count;

                if (headerLine < 0)
                {
                    return false;//ヘッダが無い場合
                }

                // csv_count - headerLine counts the header and every row below it, and a count
                // above 372 rejects the file.
                if (headerLine >= csv_count || csv_count - headerLine > 372)
                {
                    return false;//ヘッダ以下にデータが無い場合 もしくは 全日程を超えてデータが有る場合
                }

                int headerLine_next = headerLine + 1;

                // Reading the row after the header throws when the header is the last row, and the
                // catch below turns that into false.
                string date = csvData[headerLine_next][0];
                string[] items = date.Split('/');
                int intMonth = int.Parse(items[0]) - 1;
                int intDay = int.Parse(items[1]) - 1;

                // Each row holds "month/day" in its first cell, such as "3/15" or "03/15", and the
                // pattern name in its second. A month outside 1 to 12, a day outside 1 to 31, a
                // non-number or a missing cell rejects the whole file. 4/31 still passes into the
                // table, though no real date reaches that cell.
                for (int csv_parse_count = headerLine_next; csv_parse_count < csv_count; csv_parse_count++) // データ取得
                {
                    date = csvData[csv_parse_count][0];
                    items = date.Split('/');


                    intMonth = int.Parse(items[0]);
                    intDay = int.Parse(items[1]);

                    if (intMonth < 1 || intDay < 1)
                    {
                        return false;
                    }
                    if (intMonth > 12 || intDay > 31)
                    {
                        return false;
                    }
                    string name = csvData[csv_parse_count][1];

                    // A name that is not a category in the pattern file is skipped and noted. The
                    // import still succeeds, and a single information message is shown at the end.
                    FileManager.PatternFile pFile = AppUtil.GetActiveProject().GetPatternFile();
                    if (pFile.Patterns.ContainsCategory(name))//パターンが存在する時
                    {
                        datePatterns[intMonth - 1, intDay - 1] = name;
                    }
                    else
                    {
                        result = true;//一部パターンが存在しないため飛ばした。
                    }

                }
            }
            catch (System.Exception)
            {
                return false;
            }

            if (result)//一部パターンが存在しないため飛ばされた場合
            {
                MessageBox.Show(AppUtil.GetMessage("ID_PATTERN_SKIPED"), AppUtil.GetMessage("ID_MF_APPLICATION_NAME"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return true;
        }

        /// <summary>
        /// Event handler for button that assigns date pattern.
        /// </summary>
        private void btnAssign_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The first selected grid row supplies the name. With no selection, reading the
                // index throws and HandleException reports it. A row without a name assigns
                // nothing.
                int index = grdPatterns.Selection.SelectedRows[0].Index;
                if (grdPatterns[index, (int)PtnGrd.Name].Value == null)
                {
                    return;
                }

                string assignPattern = grdPatterns[index, (int)PtnGrd.Name].DisplayText;
                if (assignPattern == string.Empty)
                {
                    return;
                }

                // The calendar applies the name to its own selection. The selection is then
                // cleared, the table redrawn and the form marked dirty.
                halfYearCalander.UpdatePatternInformation(assignPattern);
                halfYearCalander.ClearAllSelection();
                // The page's copy of the selection goes with it, as on every other clear.
                for (int i = 0; i < _monthsInCalendar; i++)
                    for (int j = 0; j < 31; j++)
                        SelDays[i, j] = null;
                FormathalfYear();

                SetDirty(true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Event handler for Set button.
        /// Sets up calender month years depending month/years.
        /// </summary>
        private void btnSet_Click(object sender, System.EventArgs e)
        {

            try
            {
                if (this._selectedYear.Equals(this.cmbYear.SelectedItem) && this._selectedMonth.Equals(this.cmbMonth.SelectedItem))
                {
                    return;
                }

                // beginMonth and beginYear anchor the Next and Previous limits, and beginYear
                // comes from GetCorrespondMonth applied to the selected year text.
                halfYearCalander.beginMonth = cmbMonth.SelectedIndex + 1;

                String temp = cmbYear.SelectedItem.ToString();

                halfYearCalander.beginYear = halfYearCalander.GetCorrespondMonth(temp);

                // Before load completes only the calendar anchors change. After it, the new start
                // replaces _selectedYear and _selectedMonth, which also moves the span
                // SaveSchedule will write, so the form is marked dirty.
                if (_loadLoaded)
                {

                    _selectedYear = int.Parse(cmbYear.SelectedItem.ToString());
                    _selectedMonth = cmbMonth.SelectedIndex + 1;
                    ChangeSelectedMonth();

                    for (int i = 0; i < _monthsInCalendar; i++)
                    {

                        halfYearCalander.CalanderMonth[i].ClearSelection();
                        halfYearCalander.CalanderMonth[i].Footer.Text = "";

                    }

                    FormathalfYear();
                    // The view is back at the start of the span, so only Next is available.
                    linkPrev.Enabled = false;
                    linkNext.Enabled = true;

                    // Dirty due to set calender to selected calender.
                    SetDirty(true);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Event handler for Day clicked.
        /// </summary>
        private void YearlySchedule_DayClick(object sender, Pabo.Calendar.DayClickEventArgs e)
        {

        }

        /// <summary>
        /// Initializes the context menu for this form.
        /// </summary>
        private void InitializeMenu()
        {
            // Both items are created here but not added to the menu; UpdateYearContextMenu adds
            // them when a selection calls for it. The F2 and Del shortcuts work through these
            // items.
            mnuYear = new ContextMenu();
            mnuDel = new MenuItem();
            mnuEdit = new MenuItem();

            mnuEdit.Index = 1;
            mnuEdit.Shortcut = System.Windows.Forms.Shortcut.F2;
            mnuEdit.Text = " " + AppUtil.GetMessage("ID_WS_EDIT");
            mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);

            mnuDel.Index = 0;
            mnuDel.Shortcut = System.Windows.Forms.Shortcut.Del;
            mnuDel.Text = AppUtil.GetMessage("ID_WS_CANCEL");
            mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
        }

        /// <summary>
        /// Update context menu.
        /// </summary>
        private void UpdateYearContextMenu(string patternName)
        {
            // With one day selected, Edit is enabled and named after patternName. With several, if
            // any selected day has a pattern, Edit is shown disabled with the plain label beside
            // Delete. If none has a pattern, the menu stays empty.
            mnuYear.MenuItems.Clear();

            if (halfYearCalander.getNumberOfCurrentSelected() == 1)
            {
                mnuEdit.Text = patternName + " " + AppUtil.GetMessage("ID_WS_EDIT");
                mnuEdit.Enabled = true;
                mnuYear.MenuItems.Add(mnuEdit);
                mnuYear.MenuItems.Add(mnuDel);
            }
            else
            {
                string patName = getSelectedPattern();

                if (patName != null)
                {
                    mnuEdit.Text = AppUtil.GetMessage("ID_WS_EDIT");
                    mnuEdit.Enabled = false;
                    mnuYear.MenuItems.Add(mnuEdit);
                    mnuYear.MenuItems.Add(mnuDel);
                }
            }
        }

        /// <summary>
        /// Initializes the half year calendar, its year/month selectors and the saved date patterns.
        /// </summary>
        private void InitializeHalfYearControl()
        {
            // Share the pattern table with the calendar.
            halfYearCalander.patternTbl = _datePatterns;

            // The year list runs from 2016 to 2099 as int items, 84 in all, and cmbMonth gets
            // twelve month names, so its index plus one is the month.
            cmbYear = new ComboBox();
            cmbYear.Location = new Point(40, lblCaption.Bottom + 3);
            cmbYear.Width = 100;
            cmbYear.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Controls.Add(cmbYear);

            for (int i = _yearMin; i <= _yearMax; i++)
            {
                cmbYear.Items.Add(i);
            }

            lblYear = new Label();
            lblYear.Text = AppUtil.GetMessage("ID_YS_YEAR_LBL");
            lblYear.Location = new Point(cmbYear.Right + 5, lblCaption.Bottom + 8);
            lblYear.Width = 20;
            this.Controls.Add(lblYear);

            cmbMonth = new ComboBox();
            cmbMonth.Location = new Point(lblYear.Right + 15, lblCaption.Bottom + 3);
            cmbMonth.Width = 100;
            cmbMonth.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Controls.Add(cmbMonth);

            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_JAN"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_FEB"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_MAR"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_APR"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_MAY"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_JUN"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_JUL"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_AUG"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_SEP"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_OCT"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_NOV"));
            cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_DEC"));
            lblMonth = new Label();
            lblMonth.Text = AppUtil.GetMessage("ID_YS_MONTH_LBL");
            lblMonth.Location = new Point(cmbMonth.Right + 5, lblCaption.Bottom + 8);
            lblMonth.Width = 20;
            this.Controls.Add(lblMonth);

            btnSet = new Button();
            btnSet.Text = AppUtil.GetMessage("ID_YS_SET");
            btnSet.Location = new Point(lblMonth.Right + 15, lblCaption.Bottom + 1);
            btnSet.Width = 60;
            btnSet.Cursor = Cursors.Hand;
            btnSet.FlatStyle = FlatStyle.Flat;
            btnSet.BackColor = Color.White;
            btnSet.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
            btnSet.Click += new EventHandler(btnSet_Click);
            this.Controls.Add(btnSet);

            // The calendar sits below the year combo box, and Prev and Next sit along its bottom
            // edge at its left and right ends.
            halfYearCalander.Top = cmbYear.Bottom + 3;
            halfYearCalander.Left = this.Left + _formLeftGap;
            halfYearCalander.Height = _halfYearControlHeight;

            linkPrev.Text = AppUtil.GetMessage("ID_YS_PREV");
            linkNext.Text = AppUtil.GetMessage("ID_YS_NEXT");
            linkPrev.Top = halfYearCalander.Bottom;
            linkNext.Top = halfYearCalander.Bottom;
            linkPrev.Left = this.Left + _formLeftGap + 3;
            linkNext.Left = halfYearCalander.Right - linkNext.Width - 15;

            // The table starts empty before the file is read.
            for (int i = 0; i < _datePatterns.GetLength(0); i++)
                for (int j = 0; j < _datePatterns.GetLength(1); j++)
                    _datePatterns[i, j] = null;

            FileManager.ScheduleFile defaultSchedule = GetDefaultScheduleFile();
            // If the year cannot be read, setup stops here, before the menu, the pane events and
            // the saved patterns are wired in.
            if (!GetCurrentYear())
            {
                ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, AppUtil.GetMessage("ERR_YS_YEAR_FILE"));
                MessageBox.Show(AppUtil.GetMessage("ERR_YS_YEAR_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            halfYearCalander.ContextMenu = this.mnuYear;

            // Needs cmbYear and cmbMonth, which it updates, and fixes _monthIndex before anything
            // is drawn.
            ChangeSelectedMonth();

            halfYearCalander.beginMonth = _selectedMonth;
            halfYearCalander.beginYear = _selectedYear;

            // Assume that there is no overlapping day.
            _overlapCount = 0;
            linkNext.Enabled = true;
            linkPrev.Enabled = false;

            // Each of the four panes reports its selection changes to this form.
            for (int i = 0; i < _monthsInCalendar; i++)
            {
                halfYearCalander.CalanderMonth[i].DaySelected +=
                    new Pabo.Calendar.DaySelectedEventHandler(YearlySchedule_DaySelected);
                halfYearCalander.CalanderMonth[i].DayClick +=
                    new Pabo.Calendar.DayClickEventHandler(YearlySchedule_DayClick);
                halfYearCalander.CalanderMonth[i].DayDeselected +=
                    new Pabo.Calendar.DaySelectedEventHandler(YearlySchedule_DayDeselected);
            }

            // Load the saved date patterns.
            _patternKeys = defaultSchedule.Schedule.GetKeys(_scheduleCategory);
            // Keys that are not numbers, such as the weekday names, are skipped in the loop below.
            if (_patternKeys == null)
                return;

            int index = 0, month = 0, day = 0;
            string value = string.Empty;

            for (int i = 0; i < _patternKeys.Length; i++)
            {
                try
                {
                    index = int.Parse(_patternKeys[i]);
                }
                catch (FormatException)
                {
                    continue;
                }

                // Extract the date.
                day = index % 100;
                // The key "0315" parses to 315, giving day 315 % 100 = 15 and month (315 - 15) /
                // 100 = 3. Out-of-range results are ignored, and a pattern that no longer exists
                // leaves the cell empty.
                month = (index - day) / 100;
                value = defaultSchedule.Schedule.GetValue(_scheduleCategory, _patternKeys[i]);

                if (month > 0 && month <= 12 && day > 0 && day <= 31)
                    if (!PatternExists(value))
                    {
                        _datePatterns[month - 1, day - 1] = null;
                    }
                    else
                        _datePatterns[month - 1, day - 1] = value;
            }

            // The overlap scan runs for sixteen months from the first pane's first day, so the
            // list covers the whole twelve-month span.
            DateTime startDate = new DateTime(halfYearCalander.CalanderMonth[0].ActiveMonth.Year,
                halfYearCalander.CalanderMonth[0].ActiveMonth.Month, 1);
            DateTime endDate = new DateTime(halfYearCalander.CalanderMonth[3].ActiveMonth.Year,
                halfYearCalander.CalanderMonth[3].ActiveMonth.Month,
                DateTime.DaysInMonth(halfYearCalander.CalanderMonth[3].ActiveMonth.Year,
                halfYearCalander.CalanderMonth[3].ActiveMonth.Month));

            //+12 is for Overlapp Checking to works in Feb, Oct, Dec,... long months.
            endDate = endDate.AddMonths(12);

            for (DateTime day1 = startDate; day1 <= endDate; day1 = day1.AddDays(1))
            {
                if (_datePatterns[day1.Month - 1, day1.Day - 1] != null)
                    CheckOverlap(day1);
            }

            FormathalfYear();
            // DirtyForm is set directly instead of through SetDirty(false), which would empty the
            // overlap list just built.
            DirtyForm = false;
        }

        /// <summary>
        /// Gets the default ini schedule file (instead of the year schedule file).
        /// </summary>
        /// <returns>FileManager.ScheduleFile object.</returns>
        private FileManager.ScheduleFile GetDefaultScheduleFile()
        {
            // Get the default schedule file.
            FileManager.ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();
            // The schedule file is refreshed before it is returned, for each caller.
            defaultSchedule.Refresh();

            return defaultSchedule;
        }

        /// <summary>
        /// Get year from year schedule ini.
        /// </summary>
        /// <returns>False, if the year file could not be created or read.</returns>
        private bool GetCurrentYear()
        {
            FileManager.YearFile defaultYear = AppUtil.GetActiveProject().GetYearFile();
            try
            {
                // Get the current year.
                defaultYear.Refresh();
                // On the normal path the year file is only refreshed. The start is today's year
                // and month, and a year outside 2016 to 2099 becomes 2016 with the form marked
                // dirty.
                this._selectedYear = DateTime.Today.Year;
                this._selectedMonth = DateTime.Today.Month;

                // Keep the year and month within the valid range.
                if (_selectedYear < _yearMin || _selectedYear > _yearMax)
                {
                    SetDirty(true);
                    _selectedYear = _yearMin;
                }
                if (_selectedMonth < 1 || _selectedMonth > 12)
                {
                    SetDirty(true);
                    _selectedMonth = 1;
                }

            }
            catch
            {
                try
                {
                    // Create the year file if it is missing and read its year/month.
                    string defaultYearFile = AppUtil.GetActiveProject().GetProjectFile().ProjectPath + "\\" +
                        AppUtil.GetActiveProject().GetProjectFile().GetYearFilename();
                    // Only a missing file is created and read, and its YEAR and MONTH values are
                    // clamped the same way. If the file exists but could not be refreshed, the
                    // fields keep their previous values.
                    if (!File.Exists(defaultYearFile))
                    {
                        defaultYear.Create(defaultYearFile);
                        defaultYear.Refresh();
                        this._selectedYear = int.Parse(defaultYear.Year.GetValue(_yearCategory, _yearKey));
                        this._selectedMonth = int.Parse(defaultYear.Year.GetValue(_yearCategory, _monthKey));

                        // Check if HalfYearCalender initial year ini is in the valid range.
                        if (_selectedYear < _yearMin || _selectedYear > _yearMax)
                        {
                            SetDirty(true);
                            _selectedYear = _yearMin;
                        }

                        if (_selectedMonth < 1 || _selectedMonth > 12)
                        {
                            SetDirty(true);
                            _selectedMonth = 1;
                        }
                    }
                }
                catch
                {
                    _loadLoaded = true;        // Prevent OnSetDate.
                    return false;
                }
                _loadLoaded = true;        // Prevent OnSetDate.
                // Reaching here means the first refresh failed, so the error is logged and shown
                // even though setup goes on with true.
                ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, AppUtil.GetMessage("ERR_YS_YEAR_FILE"));
                MessageBox.Show(AppUtil.GetMessage("ERR_YS_YEAR_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return true;
        }

        /// <summary>
        /// Sets the current year to the year schedule ini.
        /// </summary>
        private void SetCurrentYear()
        {
            try
            {
                FileManager.YearFile defaultYear = AppUtil.GetActiveProject().GetYearFile();
                defaultYear.Refresh();
                // Stores the start year and month under YEAR in the year file. A failure is logged
                // and shown but not rethrown, so OnSave goes on to the schedule.
                defaultYear.Year.ModifyValue(_yearCategory, _yearKey, this._selectedYear.ToString());
                defaultYear.Year.ModifyValue(_yearCategory, _monthKey, _selectedMonth.ToString());
                defaultYear.Save();
            }
            catch
            {
                ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, AppUtil.GetMessage("ERR_YS_YEAR_FILE"));
                MessageBox.Show(AppUtil.GetMessage("ERR_YS_YEAR_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows initial yearly schedule label and pattern grid.
        /// </summary>
        private void InitializePatternGrid()
        {
            lblCaption.Text = AppUtil.GetMessage("ID_YS_TITLE");

            // Reorder the pattern grid to not collide with the buttons.
            grdPatterns.Dock = DockStyle.None;
            // The grid is placed under the assign button, aligned with its left edge, and takes
            // the form width left over to the right of the calendar.
            grdPatterns.Top = halfYearCalander.Top + btnAssign.Height + _formLeftGap;
            grdPatterns.Left = btnAssign.Left;
            grdPatterns.Height = halfYearCalander.Height - btnAssign.Height - _tileGridGap;
            grdPatterns.Width = this.Width - (halfYearCalander.Width + _tileGridGap);

            grdPatterns.Selection.EnableMultiSelection = false;
            int totalWidth = grdPatterns.Width - 15;

            grdPatterns.Columns[(int)PtnGrd.EditLink].Width = 50;
            // Name and comment split the width less 55 in a 4 : 6 ratio, with _formLeftGap as 10.
            // A 200-pixel grid gives 185 - 55 = 130, so 52 and 78.
            grdPatterns.Columns[(int)PtnGrd.Name].Width = (((totalWidth - 55) * 4) / _formLeftGap);
            grdPatterns.Columns[(int)PtnGrd.Comment].Width = (((totalWidth - 55) * 6) / _formLeftGap);
            grdPatterns.Columns[(int)PtnGrd.EditLink].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdPatterns.Columns[(int)PtnGrd.Name].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdPatterns.Columns[(int)PtnGrd.Comment].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdPatterns.Selection.Clear();

            // Row 1 gets the focus, so a row is already selected for btnAssign_Click.
            grdPatterns.SetFocusCell(new Position(1, 0), true);
            grdPatterns[1, (int)PtnGrd.EditLink].Select = true;
        }

        /// <summary>
        /// Initialize blink timer, interval 1 sec.
        /// </summary>
        private void InitializeTimer()
        {
            tmrBlink = new Timer();
            tmrBlink.Interval = _timerTick;
            // The timer is started before the Tick handler is attached. A Windows Forms timer
            // ticks on the UI thread, so the handler can work on the calendar directly.
            tmrBlink.Start();
            tmrBlink.Tick += new System.EventHandler(this.blinkTimer_Tick);
        }

        /// <summary>
        /// Initializes the Assign button used to set the date pattern.
        /// </summary>
        private void InitializeAssignButton()
        {
            btnAssign = new Button();
            btnAssign.BackColor = System.Drawing.Color.White;
            btnAssign.Text = AppUtil.GetMessage("ID_PATTERN_ASSIGN");
            int top = halfYearCalander.Top;

            // Placed 5 pixels to the right of the calendar, level with its top, and
            // InitializePatternGrid later puts the grid beneath it.
            btnAssign.Location = new Point(halfYearCalander.Right + 5, top);
            btnAssign.Size = _assignButtonSize;
            btnAssign.FlatStyle = FlatStyle.Flat;
            btnAssign.Cursor = Cursors.Hand;
            btnAssign.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
            btnAssign.Visible = true;
            btnAssign.Show();
            btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            this.Controls.Add(btnAssign);

            grdPatterns.Left += btnAssign.Width;
        }

        /// <summary>
        /// Save the yearly schedule to the schedule ini file.
        /// </summary>
        /// <returns>True, if successful.</returns>
        private bool SaveSchedule()
        {
            bool retCode = true;
            setCurrentFocus();
            // With nothing changed and no overlaps listed, there is nothing to write.
            if (!DirtyForm && _overlapCount == 0)
            {
                return true;        // Nothing to save, Jump.
            }

            bool haveOverlaped = false;

            DateTime day;
            // The span covers twelve months from the start: a May 2024 start gives 1 May 2024 to
            // 30 April 2025.
            DateTime startDay = new DateTime(_selectedYear, _selectedMonth, 1);
            DateTime endDay = new DateTime(_selectedYear, _selectedMonth, 1);
            endDay = endDay.AddYears(1);
            endDay = endDay.AddDays(-1);

            // CheckOverlap runs for each day with a pattern, which also updates the overlap list
            // the blink timer draws.
            for (day = startDay; day <= endDay; day = day.AddDays(1))
            {
                if (_datePatterns[day.Month - 1, day.Day - 1] != null)
                {
                    if (CheckOverlap(day))
                    {
                        if (!haveOverlaped)
                        {
                            haveOverlaped = true;
                        }
                    }
                }
            }

            if (haveOverlaped)
            {
                // Declining keeps the form dirty and returns true without writing anything, so
                // OnSave leaves it dirty.
                if (MessageBox.Show(AppUtil.GetMessage("ID_PATTERNS_OVERLAP"),
                    AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.No)
                {
                    SetDirty(true);
                    return true;
                }
            }

            // Delete the old schedule.
            FileManager.ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();
            // Only numeric keys are deleted, so weekday keys survive the rewrite.
            _patternKeys = defaultSchedule.Schedule.GetKeys(_scheduleCategory);

            for (int i = 0; _patternKeys != null && i < _patternKeys.Length; i++)
            {
                try
                {
                    int.Parse(_patternKeys[i]);
                }
                catch (FormatException)
                {
                    continue;
                }

                retCode = defaultSchedule.Schedule.DeleteValue(_scheduleCategory, _patternKeys[i]);
                if (!retCode)
                {
                    MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, AppUtil.GetMessage("ERR_YS_FILE"));
                    return retCode;
                }
            }

            // Fill in the new schedule.
            for (day = startDay; day <= endDay; day = day.AddDays(1))
            {
                // Keys are the month and day, each zero-padded to two digits: 3 March becomes
                // "0303".
                const string format = "{0:00}{1:00}";
                if (_datePatterns[day.Month - 1, day.Day - 1] != null)
                {
                    string key = string.Format(format, day.Month, day.Day);
                    retCode = defaultSchedule.Schedule.AddValue(_scheduleCategory, key, _datePatterns[day.Month - 1, day.Day - 1]);
                    if (!retCode)
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, AppUtil.GetMessage("ERR_YS_FILE"));
                        return retCode;
                    }
                }

                // In a non-leap year the loop never reaches 29 February, so on 28 February an
                // entry in the 29 February cell, [1, 28], is also written, under the key "0229".
                if (DateTime.IsLeapYear(day.Year) == false && day.Month == 2 && day.Day == 28 && _datePatterns[day.Month - 1, day.Day] != null)
                {
                    string key = string.Format(format, day.Month, day.Day + 1);
                    retCode = defaultSchedule.Schedule.AddValue(_scheduleCategory, key, _datePatterns[day.Month - 1, day.Day]);
                    if (!retCode)
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, AppUtil.GetMessage("ERR_YS_FILE"));
                        return retCode;
                    }
                }
            }

            // Nothing reaches disk until Save, and any failure before it returns with the rest
            // unwritten.
            retCode = defaultSchedule.Save();
            if (!retCode)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, AppUtil.GetMessage("ERR_YS_FILE"));
                return retCode;
            }

            // SetDirty(false) also empties the overlap list, which stops the blinking until
            // overlaps are found again.
            SetDirty(false);

            return retCode;
        }

        /// <summary>
        /// Save Pattern schedule ini.
        /// </summary>
        /// <returns>True, if successful.</returns>
        private bool SavePatterns()
        {
            bool retCode = true;
            // The base class saves the pattern data. A failure is reported and logged here, then
            // returned.
            retCode = base.OnSave();
            if (!retCode)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_SAVE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, AppUtil.GetMessage("ERR_PATTERN_SAVE"));
            }

            return retCode;
        }

        /// <summary>
        /// Spawn calender context menu on pattern.
        /// </summary>
        private void SpawnPatternEdit()
        {
            for (int i = 0; i < _monthsInCalendar; i++)
            {
                // Acts only on the focused pane, using its first selected day.
                if (halfYearCalander.CalanderMonth[i].Focused && SelDays[i, 0] != null)     // 0 = 1st selected day.
                {
                    DateTime selectedDay = DateTime.Parse(SelDays[i, 0]);

                    //Previous days specified.
                    DateTime day = selectedDay.AddDays(-1);
                    DateTime nextDay = selectedDay.AddDays(1);


                    string pattern = _datePatterns[selectedDay.Month - 1, selectedDay.Day - 1];
                    string prevPattern = _datePatterns[day.Month - 1, day.Day - 1];
                    string nextPattern = _datePatterns[nextDay.Month - 1, nextDay.Day - 1];
                    // CheckWeeklyOverlap also fetches the weekday patterns of the neighbouring
                    // days and can add the day to the overlap list. When it reports an overlap, a
                    // neighbour without a dated pattern is given its weekday pattern before the
                    // editor opens.
                    if (CheckWeeklyOverlap(selectedDay))
                    {
                        if (prevPattern == null)
                        {
                            prevPattern = _prevWeeklyOverlapPattern;
                        }
                        if (nextPattern == null)
                        {
                            nextPattern = _nextWeeklyOverlapPattern;
                        }

                        ShowPatternEdit(pattern, prevPattern, nextPattern);
                        return;
                    }
                    else
                    {
                        ShowPatternEdit(pattern, prevPattern, nextPattern);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Refresh dates on days that the deleted date might be overlapping on.
        /// </summary>
        internal void RefreshOverlap(DateTime day)
        {
            // Only entries equal to the day or one day either side are rechecked. When
            // CheckOverlap removes an entry, the later ones shift down, so i and count step back
            // to revisit that slot: in [A, B, C] with B removed, slot 1 then holds C. Entries
            // CheckOverlap appends lie beyond count and are not visited.
            int count = _overlapCount;
            if (count == 0)
            {
                return; // No overlaps, nothing to do.
            }

            DateTime prev = day.AddDays(-1);
            DateTime next = day.AddDays(1);
            for (int i = 0; i < count; i++)
            {
                if (_overlappingDays[i] == day || _overlappingDays[i] == prev ||
                    _overlappingDays[i] == next)
                {
                    // The entry was removed, so revisit this position.
                    if (!CheckOverlap(_overlappingDays[i]))
                    {
                        i--;
                        count--;
                    }
                }
            }
        }

        /// <summary>
        /// Selects a pattern in the grid that doesn't have a date assigned.
        /// </summary>
        private new void SelectNoPattern()
        {
            this.grdPatterns.Selection.Clear();
            grdPatterns.SetFocusCell(new Position(grdPatterns.RowsCount - 1, 0), true);
            grdPatterns[grdPatterns.RowsCount - 1, (int)PtnGrd.EditLink].Select = true;
        }

        /// <summary>
        /// Removes all date entries from the schedule ini file.
        /// </summary>
        /// <param name="defaultSchedule">Instance of FileManager.ScheduleFile.</param>
        /// <returns>True, if successfull.</returns>
        private bool EmptyYearlySchedule(ref FileManager.ScheduleFile defaultSchedule)
        {
            bool retCode = true;

            // Empty out the ini file.
            for (int i = 0; _patternKeys != null && i < _patternKeys.Length; i++)
            {
                try
                {
                    int.Parse(_patternKeys[i]);
                }
                catch (FormatException)
                {
                    continue;
                }

                retCode = defaultSchedule.Schedule.DeleteValue(_scheduleCategory, _patternKeys[i]);
                if (!retCode)
                {
                    MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return retCode;
                }
            }

            return retCode;
        }

        /// <summary>
        /// Fills in the pattern array to ini file.
        /// </summary>
        /// <param name="defaultSchedule">FileManager.ScheduleFile instance.</param>
        /// <returns>True, if successful.</returns>
        private bool FillYearlySchedule(ref FileManager.ScheduleFile defaultSchedule)
        {
            bool retCode = true;

            // Fill in the new year schedule.
            DateTime day;
            DateTime startDay = new DateTime(_selectedYear, _selectedMonth, 1);
            DateTime endDay = new DateTime(_selectedYear, _selectedMonth, 1);
            endDay = endDay.AddYears(1);
            endDay = endDay.AddDays(-1);
            for (day = startDay; day <= endDay; day = day.AddDays(1))
            {
                if (_datePatterns[day.Month - 1, day.Day - 1] != null)
                {
                    string key;
                    if (day.Month < 10 && day.Day < 10)
                        key = "0" + day.Month.ToString() + "0" + day.Day.ToString();
                    else if (day.Month < 10)
                        key = "0" + day.Month.ToString() + day.Day.ToString();
                    else if (day.Day < 10)
                        key = day.Month.ToString() + "0" + day.Day.ToString();
                    else
                        key = day.Month.ToString() + day.Day.ToString();

                    retCode = defaultSchedule.Schedule.AddValue(_scheduleCategory, key,
                        _datePatterns[day.Month - 1, day.Day - 1]);
                    if (!retCode)
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"),
                            AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return retCode;
                    }
                }
            }

            return retCode;
        }

        /// <summary>
        /// Handles changes when a date is to be no longer overlapped.
        /// </summary>
        /// <param name="day">DateTime object that is to be compared.</param>
        private void HandleNonOverlap(DateTime day)
        {
            // Removes the first entry equal to day, year included, by shifting the rest down one
            // slot. The old last slot is left as it was, outside the count.
            for (int i = 0; i < _overlapCount; i++)
            {
                if (_overlappingDays[i] == day)
                {
                    for (int k = i; k < _overlapCount - 1; k++)
                    {
                        _overlappingDays[k] = _overlappingDays[k + 1];
                    }
                    _overlapCount--;
                    return;
                }
            }
        }


        /// <summary>
        /// Check if weekly pattern exists overlapped.
        /// </summary>
        /// <param name="day">Day to check.</param>
        /// <returns>True, if the day overlaps with a weekly pattern.</returns>
        private bool CheckWeeklyOverlap(DateTime day)
        {
            bool areOverlapping = false;

            FileManager.ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();

            string[] dayOfWeek = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };

            // .NET numbers the days from Sunday 0 to Saturday 6. Subtracting 1 and mapping -1 to 6
            // gives a Monday-first index: Wednesday 3 becomes 2 and Sunday 0 becomes 6.
            int currentSelectedDayIndex = (int)day.DayOfWeek - 1;

            if (currentSelectedDayIndex < 0)
                currentSelectedDayIndex = dayOfWeek.Length - 1;

            // The neighbouring weekdays wrap around: for Sunday (6) the previous day is Saturday
            // (5) and the next is Monday (0).
            int prevDayIndex = currentSelectedDayIndex - 1;
            int nextDayIndex = currentSelectedDayIndex + 1;
            if (prevDayIndex < 0)
            {
                prevDayIndex = dayOfWeek.Length - 1;
            }
            if (nextDayIndex > dayOfWeek.Length - 1)
            {
                nextDayIndex = 0;
            }

            DateTime prev = day.AddDays(-1);
            DateTime next = day.AddDays(1);

            string currentPattern = _datePatterns[day.Month - 1, day.Day - 1];
            string prevPattern = _datePatterns[prev.Month - 1, prev.Day - 1];
            string nextPattern = _datePatterns[next.Month - 1, next.Day - 1];

            // Weekly patterns are read under the upper-case English names, such as "TUESDAY". Both
            // fields are updated on every call, whether or not an overlap is found.
            _prevWeeklyOverlapPattern = defaultSchedule.Schedule.GetValue(_scheduleCategory, dayOfWeek[prevDayIndex].ToUpper());
            _nextWeeklyOverlapPattern = defaultSchedule.Schedule.GetValue(_scheduleCategory, dayOfWeek[nextDayIndex].ToUpper());
            // A weekday pattern counts only where the neighbouring date has no dated pattern of
            // its own. IsOverlap gets the earlier day's pattern first, as in CheckOverlap.
            if (currentPattern != null)
            {
                if (prevPattern == null && _prevWeeklyOverlapPattern != null && _prevWeeklyOverlapPattern != string.Empty)
                {
                    areOverlapping = IsOverlap(_prevWeeklyOverlapPattern, currentPattern);
                }
                if (!areOverlapping && nextPattern == null && _nextWeeklyOverlapPattern != null && _nextWeeklyOverlapPattern != string.Empty)
                {
                    areOverlapping = IsOverlap(currentPattern, _nextWeeklyOverlapPattern);
                }
            }

            // If a overlap exists then the dates are added to the storage.
            if (areOverlapping)
            {
                // Only the checked day joins the overlap list, since a weekday has no date to add.
                HandleOverlap(day);
            }

            return areOverlapping;
        }

        /// <summary>
        /// Redraws the date patterns in the half year calendar.
        /// </summary>
        private void FormathalfYear()
        {

            // Draws plain items for every dated pattern in the four panes. Bold and colour come
            // from the blink timer's next tick.
            for (int i = 0; i < _monthsInCalendar; i++)
                halfYearCalander.CalanderMonth[i].ResetDateInfo();

            halfYearCalander.ClearAllSelection();

            DateTime startDay = new DateTime(halfYearCalander.CalanderMonth[0].ActiveMonth.Year,
                halfYearCalander.CalanderMonth[0].ActiveMonth.Month, 1);

            DateTime endDay = new DateTime(halfYearCalander.CalanderMonth[_monthsInCalendar - 1].ActiveMonth.Year,
                halfYearCalander.CalanderMonth[_monthsInCalendar - 1].ActiveMonth.Month,
                DateTime.DaysInMonth(halfYearCalander.CalanderMonth[_monthsInCalendar - 1].ActiveMonth.Year,
                halfYearCalander.CalanderMonth[_monthsInCalendar - 1].ActiveMonth.Month));

            for (DateTime day = startDay; day <= endDay; day = day.AddDays(1))
            {
                if (_datePatterns[day.Month - 1, day.Day - 1] != null)
                {
                    Pabo.Calendar.DateItem dateInfo = new Pabo.Calendar.DateItem();
                    dateInfo.Date = day;
                    dateInfo.Text = _datePatterns[day.Month - 1, day.Day - 1];
                    halfYearCalander.CalanderMonth[_monthIndex[day.Month - 1]].AddDateInfo(dateInfo);
                }


                //Update Year of overlaping date to clear while going to previous half year.
                for (int i = 0; i < this.OverlapCount; i++)
                {
                    // For example, an entry for 31 December 2024 becomes 31 December 2025 when the
                    // panes show December 2025, so the timer and RefreshOverlap's exact date
                    // comparisons find it.
                    if (_overlappingDays[i].Month == day.Month && _overlappingDays[i].Day == day.Day && _overlappingDays[i].Year != day.Year)
                    {
                        _overlappingDays[i] = new DateTime(day.Year, day.Month, day.Day);
                    }
                }

            }
        }

        /// <summary>
        /// Checks if the months are valid for redrawing (PatternFile and Year schedule Overlapped days.)
        /// </summary>
        private bool CheckMonth(int month, int startMonth)
        {

            return true;


        }


        /// <summary>
        /// Checks for an overlap date; adds and removes dates accordingly.
        /// </summary>
        /// <param name="day">DateTime object that is to be compared.</param>
        /// <returns>True, if the day overlaps with another pattern.</returns>
        internal bool CheckOverlap(DateTime day)
        {
            DateTime prev = day.AddDays(-1);
            DateTime next = day.AddDays(1);

            // The table has no year, so the ends wrap: 1 January is compared with the 31 December
            // cell, and 31 December with the 1 January cell.
            DateTime start = new DateTime(day.Year, 1, 1);
            DateTime end = new DateTime(day.Year, 12, 31);

            bool areOverlapping = false;
            DateTime overlappingRange = day;

            // The previous day is checked first, and the next day only if that found nothing, with
            // overlappingRange keeping whichever neighbour matched. IsOverlap always gets the
            // earlier day's pattern first.
            if (_datePatterns[day.Month - 1, day.Day - 1] != null)
            {
                if (day != start)
                {
                    if (_datePatterns[prev.Month - 1, prev.Day - 1] != null)
                    {
                        areOverlapping = IsOverlap(_datePatterns[prev.Month - 1, prev.Day - 1], _datePatterns[day.Month - 1, day.Day - 1]);
                        if (areOverlapping)
                        {
                            overlappingRange = prev;
                        }
                    }
                }
                else
                {
                    if (_datePatterns[end.Month - 1, end.Day - 1] != null)
                    {
                        areOverlapping = IsOverlap(_datePatterns[end.Month - 1, end.Day - 1], _datePatterns[day.Month - 1, day.Day - 1]);
                        if (areOverlapping)
                        {
                            overlappingRange = end;
                        }
                    }
                }

                if (!areOverlapping)
                {
                    if (day != end)
                    {
                        if (_datePatterns[next.Month - 1, next.Day - 1] != null)
                        {
                            areOverlapping = IsOverlap(_datePatterns[day.Month - 1, day.Day - 1], _datePatterns[next.Month - 1, next.Day - 1]);
                            if (areOverlapping)
                            {
                                overlappingRange = next;
                            }
                        }
                    }
                    else
                    {
                        if (_datePatterns[start.Month - 1, start.Day - 1] != null)
                        {
                            areOverlapping = IsOverlap(_datePatterns[day.Month - 1, day.Day - 1], _datePatterns[start.Month - 1, start.Day - 1]);
                            if (areOverlapping)
                            {
                                overlappingRange = start;
                            }
                        }
                    }
                }
            }

            // If a overlap exists then the dates are added to the storage.
            if (areOverlapping)
            {
                // Both the day and the neighbour it clashes with join the list.
                HandleOverlap(day);
                HandleOverlap(overlappingRange);
            }
            else    // If yearly schedule doesn't overlap, weekly schedule OR clear overlap array.
            {
                // With no dated overlap, the weekday neighbours are tried, and if that also fails
                // the day is dropped from the list. A day without a pattern of its own is always
                // dropped.
                areOverlapping = CheckWeeklyOverlap(day);
            }

            if (!areOverlapping)
            {
                HandleNonOverlap(day);
            }

            return areOverlapping;
        }

        /// <summary>
        /// Handles changes when a date is now overlapped.
        /// </summary>
        /// <param name="dayOverlapped">DateTime object that is to be added.</param>
        internal void HandleOverlap(DateTime dayOverlapped)
        {
            bool found = false;
            // The day just before the start, 30 April for a May 2024 start, is never listed, and
            // the comparison includes the year.
            DateTime startDay = new DateTime(_selectedYear, _selectedMonth, 1);
            if (dayOverlapped == startDay.AddDays(-1))
            {
                return;
            }

            try
            {
                // Entries are unique by month and day, ignoring the year, so at most 366 real
                // dates can be held, which matches the array's size.
                for (int i = 0; i < _overlapCount; i++)
                {
                    if (_overlappingDays[i].Day == dayOverlapped.Day &&
                        _overlappingDays[i].Month == dayOverlapped.Month)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    _overlappingDays[_overlapCount++] = dayOverlapped;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Responsible for handling exceptions in this form.
        /// </summary>
        /// <param name="ex">The exception that was thrown.</param>
        internal void HandleException(Exception ex)
        {
            // Writes the exception to the log file and shows it to the user. Callers continue
            // after this returns.
            ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.File, ex);
            ErrorLogger.ErrorLog.Show(ErrorLogger.LogType.File, ex);
        }

        /// <summary>
        /// Set th form's dirty status.
        /// </summary>
        /// <param name="dirtyStatus">True, if the form has unsaved changes.</param>
        internal void SetDirty(bool dirtyStatus)
        {
            DirtyForm = dirtyStatus;
            // True marks the project as changed in the main form. False empties the overlap list,
            // so a save stops the blinking.
            if (DirtyForm)
            {
                AppUtil.GetMainForm().HasProjectChanged = true;
            }
            else
            {
                for (int i = 0; i < _overlapCount; i++)
                {
                    HandleNonOverlap(_overlappingDays[i]);
                }

                _overlapCount = 0;
            }
        }

        /// <summary>
        /// Pairs a schedule key (scd) with its pattern name (ptn) for CSV export. Ordering by key
        /// lets ArrayList.Sort put the zero-padded MMDD keys in date order.
        /// </summary>
        private class scheduleAndPatternClass : IComparable
        {
            public string scd;
            public string ptn;
            public string Scd
            {
                get
                {
                    return scd;
                }
            }
            public string Ptn
            {
                get
                {
                    return ptn;
                }
            }

            public scheduleAndPatternClass(string _scd, string _ptn)
            {
                this.scd = _scd;
                this.ptn = _ptn;
            }

            public int CompareTo(object obj)
            {
                // The cast throws for any other type, so only lists of this class can be sorted.
                return scd.CompareTo(((scheduleAndPatternClass)obj).scd);
            }
        }
    }
}


//End of file.
