/*
 * Edits a weekly schedule with seven day tiles, each holding a pattern name, placed beside a
 * pattern grid. An assign button next to the selected tile copies the pattern name from the grid's
 * selected row onto that tile. On load the form builds its menu, assign buttons, tiles (filled
 * from the schedule file's ROOT category), grid layout and two timers. A one-shot timer runs
 * CheckOverlap for every day, and the blink timer then flashes each day recorded in
 * _overlappingDays, up to _overlapCount. Edits mark the form through SetDirty, and OnSave writes
 * the day keys back while keeping numeric date keys; import and export move the assignments
 * through CSV files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FileManager;
using Framework;
using ErrorLogger;
using Framework.Controls.ControlListView;
namespace TORNEVAN
{
	partial class WeeklySchedule
	{
        /// <summary>
        /// Holds the seven tileItems in Monday-to-Sunday order. Its SelectedItem is the tile that
        /// the assign button, the context menu and SelectPatternRow act on, and the indexer
        /// weekTiles[i] reaches the same day as tileItems[i].
        /// </summary>
        private ControlListView weekTiles;
        /// <summary>
        /// Ticks every _timerTick milliseconds to switch the blink images on overlapping days;
        /// OnClose stops it.
        /// </summary>
        private System.Windows.Forms.Timer tmrBlink;
		private System.Windows.Forms.ContextMenu mnuWeek;
        private System.Windows.Forms.MenuItem mnuDel;
        private System.Windows.Forms.MenuItem mnuEdit;
        /// <summary>
        /// InitializeTimer starts this with a 1 ms interval, and tmrOverlap_Tick stops it on its
        /// first tick, so it gives one overlap pass over all days once the form's message loop is
        /// running.
        /// </summary>
        private System.Windows.Forms.Timer tmrOverlap;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        // Our Custom Controls
        private System.Windows.Forms.Button[] btnAssign = new System.Windows.Forms.Button[7];
        /// <summary>
        /// Index i matches _weekKeys[i], btnAssign[i] and the day numbers stored in
        /// _overlappingDays. Description holds the assigned pattern name, or an empty string when
        /// the day has no pattern.
        /// </summary>
        private TileListItem[] tileItems = new Framework.Controls.ControlListView.TileListItem[7];

        // We define some constants that represent the column indeces of our pattern grid
        private const int _patternNameCol = 1;
        private const int _patternCommentCol = 2;
        private const int _patternEditCol = 3;

        // Images in our imagelist
        private const int _dayNormalImage = 0;
        private const int _dayHoverImage = 1;
        private const int _daySelectedImage = 2;
        /// <summary>
        /// blinkTimer_Tick alternates between these two image-list indexes on every tick for each
        /// overlapping tile that is not selected.
        /// </summary>
        private const int _dayBlinkImage1 = 4;
        private const int _dayBlinkImage2 = 5;

        /// <summary>
        /// Blink interval in milliseconds, so an overlapping day changes image once per second and
        /// shows both blink images over two seconds.
        /// </summary>
        private const int _timerTick = 1000;

        // Our String arrays storing the data for the week tiles
        private string[] _weekDays = new string[7];
        /// <summary>
        /// Upper-cased, these are the schedule file keys for the days (Monday gives "MONDAY").
        /// ImportFromCSVData expects the same upper-cased names in the first CSV column.
        /// </summary>
        private string[] _weekKeys = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };

        // Array used to track which days are overlapped something
        private int[] _overlappingDays = new int[7];

        // Number of entries in use in the overlapping days array.
        private int _overlapCount = 0;

        // Sizes of our controls
        private Size _assignButtonSize = new Size(120, 50);
        /// <summary>
        /// Widths used by InitializeWeekTiles and InitializePatternGrid. With the 120-pixel assign
        /// buttons and the fixed 50, the grid gets the form width minus 170 + 120 + 50 + 40 = 380
        /// pixels.
        /// </summary>
        private const int _weekTilesWidth = 170;
        private const int _weekDayTileWidth = 150;
        /// <summary>
        /// Used twice: as the first assign button's vertical offset below the top of the tile list,
        /// and as the gap between the assign button column and the grid.
        /// </summary>
        private const int _tileGridGap = 20;
        private const int _gridFormRightGap = 40;

        /// <summary>
        /// Flipped at the end of every blink tick; true shows _dayBlinkImage1 and false shows
        /// _dayBlinkImage2.
        /// </summary>
        private bool _blinkColor = true;

        //日本語追加：Start-----
        private string[] DayOfWeek = {"Monday","Tuesday","Wednesday","Thursday","Friday","Saturday","Sunday"};
        /// <summary>
        /// Parallel to DayOfWeek by index. isDayOfWeek accepts a key that equals either the
        /// upper-cased English name or the entry at the same index here.
        /// </summary>
        private string[] DayOfWeekJP = {"月曜日","火曜日","水曜日","木曜日","金曜日","土曜日","日曜日"};
        //日本語追加：End-----

        private const string _scheduleCategory = "ROOT";

        /// <summary>
        /// Overwritten with the ROOT category keys by getScheduleInformation and
        /// getSpecifiedScheduleInfo. Its length sizes the exported table.
        /// </summary>
        private string[] _patternKeys;

        #region Public Properties

        /// <summary>
        /// Provides access to the pattern definition entry grid.
        /// </summary>
        public SourceGrid2.Grid PatternGrid
        {
            // Returns the grid instance itself, so callers share its selection and cell values
            // with this form.
            get { return grdPatterns; }
        }

        public TileListItem[] TileItem
        {
            // Returns the live array, so a caller that changes a Description changes what
            // CheckOverlap sees and what SaveSchedule writes.
            get { return tileItems; }
        }

        /// <summary>
        /// Provides access to the count of the overlapping days.
        /// This is needed in our grid because we need to clear the message, if we are resolving a problem, and that
        /// is the last overlap in the whole controlset.
        /// </summary>
        public int OverlapCount
        {
            // Only the first _overlapCount entries of _overlappingDays count. The setter changes
            // the count without touching the array, and the blink timer picks up the new value on
            // its next tick.
            get { return _overlapCount; }
            // Lowering the count drops tracked days from the end of the list; raising it brings
            // back whatever values remain in those slots.
            set { _overlapCount = value; }
        }

        /// <summary>
        /// Provides access to the overlapping days array
        /// </summary>
        public int[] OverlappingDays
        {
            // Returns the live array. Entries at or beyond OverlapCount can still hold days that
            // HandleNonOverlap shifted out.
            get { return _overlappingDays; }
        }

        /// <summary>
        /// Static, so one value is shared by every WeeklySchedule instance. WeeklySchedule_Click
        /// stores the clicked tile's pattern name here, not the day name.
        /// </summary>
        private static string _lastFocusDay = "";

        #endregion

        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose, not from a finalizer;
            // base.Dispose runs in both cases.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WeeklySchedule));
			this.weekTiles = new Framework.Controls.ControlListView.ControlListView();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// grdPatterns
			// 
			resources.ApplyResources(this.grdPatterns, "grdPatterns");
			// 
			// lblCaption
			// 
			resources.ApplyResources(this.lblCaption, "lblCaption");
			// 
			// weekTiles
			// 
			this.weekTiles.AutoAdjustHeight = false;
			this.weekTiles.AutoResize = false;
			resources.ApplyResources(this.weekTiles, "weekTiles");
			this.weekTiles.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
			this.weekTiles.HorizontalSpacing = 5;
			this.weekTiles.ItemHeight = 72;
			this.weekTiles.ItemHorverColor = System.Drawing.Color.Snow;
			this.weekTiles.ItemNormalColor = System.Drawing.Color.White;
			this.weekTiles.ItemSelectionColor = System.Drawing.Color.Blue;
			this.weekTiles.ItemWidth = 160;
			this.weekTiles.Name = "weekTiles";
			this.weekTiles.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
			this.weekTiles.Selected = false;
			this.weekTiles.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(216)))), ((int)(((byte)(216)))));
			this.weekTiles.Title = "Control List View";
			this.weekTiles.VerticleSpacing = 5;
			// 
			// btnImport
			// 
			this.btnImport.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = false;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnExport
			// 
			this.btnExport.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Name = "btnExport";
			this.btnExport.UseVisualStyleBackColor = false;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// WeeklySchedule
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.weekTiles);
			this.Name = "WeeklySchedule";
			this.Load += new System.EventHandler(this.WeeklySchedule_Load);
			this.Controls.SetChildIndex(this.weekTiles, 0);
			this.Controls.SetChildIndex(this.grdPatterns, 0);
			this.Controls.SetChildIndex(this.lblCaption, 0);
			this.Controls.SetChildIndex(this.lblPatternCaption, 0);
			this.Controls.SetChildIndex(this.btnImport, 0);
			this.Controls.SetChildIndex(this.btnExport, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Attaches our code.
        /// </summary>
        private void WeeklySchedule_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Make our form invisible until we have finished the customization
                System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
                // The form stays hidden while the Initialize calls add and place controls. The
                // finally block shows it again even when setup throws.
                this.Visible = false;
                
                // Sets the busy text during setup. The ready text is set only when setup finishes;
                // on an exception the status bar keeps the busy text.
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_BUSY");

                // Disable the form's scrollbar
                this.AutoScroll = false;

                // Initialize our form
                this.InitializeMenu();
                // The order matters. InitializeMenu must come first because InitializeWeekTiles
                // attaches mnuWeek to every tile. The assign buttons are placed from
                // weekTiles.Right and Top. InitializePatternGrid needs btnAssign[0].Right and the
                // width InitializeWeekTiles gives weekTiles, so it must follow both.
                this.InitializeAssignButton();
                this.InitializeWeekTiles();
                this.InitializePatternGrid();
                // The timers start last, so the one-shot overlap pass sees fully populated tiles.
                this.InitializeTimer();

                this.lblPatternCaption.Visible = false;

                System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_READY");
            }
            catch (System.Exception exception)
            {
                // HandleException rethrows, so the exception leaves this handler after the finally
                // block has run.
                this.HandleException(exception);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
                this.Visible = true;
            }
        }
                
        /// <summary>
        /// Renames a pattern throughout the week: each tile whose Description equals oldPtn gets
        /// newPtn, and null or empty descriptions are skipped. The schedule file is then passed
        /// with both names to DeletePatternReferences, and the form is marked dirty.
        /// </summary>
        protected override void OnPatternNameChanged(string oldPtn, string newPtn)
        {
            for (int i = 0; i < _weekDays.Length; i++)
            {
                if (tileItems[i].Description != null && tileItems[i].Description != string.Empty)
                {
                    if (tileItems[i].Description == oldPtn)
                    {
                        tileItems[i].Description = newPtn;
                    }
                }
            }
            ScheduleFile schedFile = AppUtil.GetActiveProject().GetScheduleFile();
            this.DeletePatternReferences(oldPtn, newPtn, ref schedFile);
            this.SetDirty(true);
        }

        /// <summary>
        /// Clears the selected day's pattern. When overlaps are tracked, the inner loop clears the
        /// selected tile and calls RefreshOverlap so the day and its neighbours are rechecked. If
        /// that tile is already empty, the method returns without touching the menu or the dirty
        /// flag. With no tracked overlaps the inner loop never runs, and only the SelectedItem
        /// clear below takes effect.
        /// </summary>
        protected void mnuDel_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (weekTiles.Selected == true)
                {
                    for (int i = 0; i < _weekDays.Length; i++)
                    {
                        for (int j = 0; j < _overlapCount; j++)
                        {
                            // Find the selected tileitem.
                            if (weekTiles[i].Selected == true)
                            {
                                // If the tileitem has no pattern assigned to it, then do nothing.
                                if (weekTiles[i].Description == string.Empty)
                                {
                                    return;
                                }
                                weekTiles[i].Description = string.Empty;
                                this.RefreshOverlap(i);
                                break;
                            }
                        }
                    }
                    weekTiles.SelectedItem.Description = string.Empty;
                    // Removing both items leaves the menu without Edit or Delete until a tile with
                    // a pattern is clicked and UpdateWeekContextMenu adds them back.
                    this.mnuWeek.MenuItems.Remove(this.mnuEdit);
                    this.mnuWeek.MenuItems.Remove(this.mnuDel);
                    this.SetDirty(true);
                }
            }
            catch (System.Exception exception)
            {
                this.HandleException(exception);
            }
        }

        protected void mnuEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the pattern editor for the selected day, with its two neighbouring days as
                // context.
                this.SpawnPatternEdit();
            }
            catch (System.Exception exception)
            {
                this.HandleException(exception);
            }
        }

        /// <summary>
        /// Reports unsaved work when the base class has pattern changes or this form has pending
        /// schedule changes.
        /// </summary>
        protected override bool OnIsDirty()
        {
            return base.OnIsDirty() || this.DirtyForm;
        }

        /// <summary>
        /// Saves the schedule first and the patterns second. The result is true only when both
        /// succeed.
        /// </summary>
        protected override bool OnSave()
        {
            bool result = true;
            try
            {
                result = this.SaveSchedule();

                // SaveSchedule clears DirtyForm only after a successful write. If the flag is
                // still set (the overlap prompt was declined or the write failed), the form stays
                // dirty. Otherwise SetDirty(false) clears the flag and the overlap list.
                if (this.DirtyForm)
                {
                    // SavePatterns is the left operand, so it runs even when the schedule save
                    // returned false.
                    result = this.SavePatterns() && result;
                    this.SetDirty(true);
                }
                else
                {
                    result = this.SavePatterns() && result;
                    this.SetDirty(false);
                }
            }
            catch (System.Exception exception)
            {
                this.HandleException(exception);
            }
            // False when the schedule or the patterns were not saved; failures also show up in
            // message boxes, the error log or a rethrown exception.
            return result;
        }

        protected override void OnClose()
        {
            try
            {
                base.OnClose();
                this.Close();
                // Stops the blink timer so its ticks stop updating the tiles of the closed form.
                this.tmrBlink.Stop();
                // Calls Refresh on the project's pattern, schedule and key files after closing.
                // GetDefaultScheduleFile uses the same call before it reads the schedule.
                AppUtil.GetActiveProject().GetPatternFile().Refresh();
                AppUtil.GetActiveProject().GetScheduleFile().Refresh();
                AppUtil.GetActiveProject().GetKeyFile().Refresh();
            }
            catch (System.Exception exception)
            {
                this.HandleException(exception);
            }
        }

        /// <summary>
        /// Handles weekTiles.SelectedIndexChanged. It first removes Edit and Delete from the
        /// context menu, then shows only the assign button beside the selected tile. For a tile
        /// with a pattern it adds the items back, labelled with that pattern, and highlights the
        /// matching grid row. A null tile returns right after the menu cleanup, leaving the buttons
        /// as they were.
        /// </summary>
        private void WeeklySchedule_Click(object sender, TileListItem t)
        {
            try
            {
                // The Contains checks guard the removals, so Edit and Delete can be removed here
                // whether or not they are currently in the menu. An empty tile therefore ends up
                // with neither item.
                if (this.mnuWeek.MenuItems.Contains(this.mnuEdit)) this.mnuWeek.MenuItems.Remove(this.mnuEdit);
                if (this.mnuWeek.MenuItems.Contains(this.mnuDel)) this.mnuWeek.MenuItems.Remove(this.mnuDel);

                if (t == null)
                {
                    return;
                }
                // Tiles are compared by reference, so btnAssign[i] is shown only for the tile
                // object that raised the event.
                for (int i = 0; i < this.tileItems.Length; i++)
                {
                    if (this.tileItems[i] == t)
                    {
                        this.btnAssign[i].Show();
                    }
                    else
                    {
                        this.btnAssign[i].Hide();
                    }
                }
                if (t.Description != string.Empty)
                {
                    _lastFocusDay = t.Description;
                    this.UpdateWeekContextMenu(t.Description);
                    this.SelectPatternRow();
                }

                // Focus goes back to the tile list in both branches, after SelectPatternRow may
                // have moved the grid's focus cell.
                this.weekTiles.Focus();
            }
            catch (System.Exception exception)
            {
                this.HandleException(exception);
            }
        }

        /// <summary>
        /// Runs once per second. Each day in the first _overlapCount entries of _overlappingDays
        /// that is not selected gets the same blink image for its background, hover and normal
        /// looks, so the whole tile flashes. Other days get their normal images back. For example,
        /// with Tuesday and Wednesday tracked and neither selected, both show image 4 on one tick
        /// and image 5 on the next.
        /// </summary>
        private void blinkTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                // Go through our day items,
                for (int i = 0; i < 7; i++)
                {
                    // b records whether the day is in the tracked list. A selected overlapping
                    // tile sets b but is skipped, so it keeps its current images instead of being
                    // reset.
                    bool b = false;
                    for (int j = 0; j < _overlapCount; j++)
                    {
                        if (i == _overlappingDays[j])
                        {
                            b = true;
                            // Check if we are not on the selected one
                            if (!this.tileItems[i].Selected)
                            {
                                // Blink the background image
                                if (_blinkColor)
                                {
                                    this.tileItems[i].BkImageIndex = _dayBlinkImage1;
                                    this.tileItems[i].HoverImageIndex = _dayBlinkImage1;
                                    this.tileItems[i].NormalImageIndex = _dayBlinkImage1;
                                }
                                else
                                {
                                    this.tileItems[i].BkImageIndex = _dayBlinkImage2;
                                    this.tileItems[i].HoverImageIndex = _dayBlinkImage2;
                                    this.tileItems[i].NormalImageIndex = _dayBlinkImage2;
                                }
                            }
                        }
                    }
                    // reset its look to "Normal"
                    if (!b)
                    {
                        // A non-overlapping tile gets the selected background when selected and
                        // the normal one otherwise. Its hover and normal indexes go back to the
                        // defaults either way.
                        if (this.tileItems[i].Selected)
                        {
                            this.tileItems[i].BkImageIndex = _daySelectedImage;
                        }
                        else
                        {
                            this.tileItems[i].BkImageIndex = _dayNormalImage;
                        }
                        this.tileItems[i].HoverImageIndex = _dayHoverImage;
                        this.tileItems[i].NormalImageIndex = _dayNormalImage;
                    }
                }
                // After we have blinked a color we swap it in order to get an alternating blinking.
                _blinkColor = !_blinkColor;
            }
            catch (System.Exception exception)
            {
                this.HandleException(exception);
            }
        }

        /// <summary>
        /// All seven assign buttons share this handler and ignore the sender. It takes the single
        /// selected grid row (InitializePatternGrid turns off multi-selection) and the list's
        /// selected tile. It returns without changes when the name cell is null or empty, when no
        /// tile is selected, or when the tile already has that pattern, so reassigning the same
        /// name does not mark the form dirty. Overlap tracking is not updated here; SaveSchedule
        /// rechecks every day before it writes.
        /// </summary>
        private void btnAssign_Click(object sender, System.EventArgs e)
        {
            try
            {
                int row = ((SourceGrid2.GridVirtual)this.grdPatterns).Selection.SelectedRows[0].Index;
                if (this.grdPatterns[row, (int)PtnGrd.Name].Value==null)
                {
                    return;
                }
                string patternName = this.grdPatterns[row, (int)PtnGrd.Name].DisplayText;
                if (patternName == string.Empty)
                {
                    return;
                }
                if (this.weekTiles.SelectedItem == null)
                {
                    return;
                }
                if (patternName.Equals(this.weekTiles.SelectedItem.Description))
                {
                    return;
                }
                this.weekTiles.SelectedItem.Description = patternName;
                this.SetDirty(true);
            }
            catch (System.Exception exception)
            {
                this.HandleException(exception);
            }
        }

        /// <summary>
        /// Exports the saved schedule. getScheduleInformation reads the schedule file, not the
        /// tiles, so unsaved tile changes reach the CSV only if the user answers Yes to the save
        /// prompt. No and Cancel both go on to the export. Exceptions are shown and logged here
        /// rather than rethrown, and the finally block restores the cursor and status text.
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.IsDirty())
                {
                    DialogResult saveResult = MessageBox.Show(AppUtil.GetMessage("ERR_MF_SAVE"), AppUtil.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    // Sets the wait cursor only after the modal prompt has closed, so the prompt
                    // itself shows the normal cursor.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    if (saveResult == DialogResult.Yes)
                    {
                        this.OnSave();
                    }
                }

                this.Cursor = Cursors.WaitCursor;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EXPORT_SBAR");

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.InitialDirectory = AppUtil.GetActiveProject()
                    .GetProjectFile()
                    .ProjectPath;
                // The text before the bar is the label shown in the dialog; the text after it is
                // the match pattern.
                dialog.Filter = "csv Files(*.csv) |*.csv";
                dialog.Title = AppUtil.GetMessage("ID_PATTERN_EXPORT_TO");
                dialog.AddExtension = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.ExportData(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXPORT_TO_CSV"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLog.Write(ErrorLogger.LogType.Error, ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_DEFAULT_SBAR");
            }
        }

        /// <summary>
        /// Has no try/catch, unlike the other handlers. After the user confirms, it opens the
        /// chosen CSV, records each tile's description, and runs ImportFromCSVData. A failed import
        /// puts the recorded descriptions back. A successful one sets DirtyForm directly rather
        /// than calling SetDirty, so the main form's HasProjectChanged flag is not raised here.
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e)
        {
            DialogResult result = MessageBox.Show(
                                  AppUtil.GetMessage("MSG_WS_IMPORT"), AppUtil.ApplicationName, MessageBoxButtons.YesNo);

            if (result == DialogResult.Yes)
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.InitialDirectory = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
                dialog.Filter = CSVFile.Filter;
                dialog.Title = AppUtil.GetMessage("ID_PATTERN_IMPORT_FROM");
                dialog.AddExtension = true;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    CSVFile importFile = new CSVFile();
                    if (!importFile.Open(dialog.FileName))
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_OPEN_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // The snapshot is needed because ImportFromCSVData writes tile descriptions as
                    // it goes and can fail after changing some of them.
                    string[] beforeTileItemName = new string[_weekDays.Length];
                    for (int i = 0; i < beforeTileItemName.Length; i++)
                    {
                        beforeTileItemName[i] = this.weekTiles[i].Description;
                    }

                    if (this.ImportFromCSVData(importFile.CsvData) == true)
                    {
                        this.DirtyForm = true;
                    }
                    else
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_POPULATE_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        for (int i = 0; i < beforeTileItemName.Length; i++)
                        {
                            this.weekTiles[i].Description = beforeTileItemName[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects a row whose first cell is the ID_WS_WEEKDAYS message, one to seven day rows, and
        /// then a row whose first cell is the ID_WS_YEARDAYS message. Days are walked from Monday
        /// to Sunday. A row that names the current day supplies its pattern and is consumed. A day
        /// whose name does not appear next is cleared, and the row is kept for later days. Example:
        /// header at row 0, MONDAY at 1, WEDNESDAY at 2, year header at 3. Monday is assigned,
        /// Tuesday is cleared, Wednesday is assigned, Thursday to Sunday are cleared, and the
        /// pointer ends at 3, giving success.
        /// </summary>
        private bool ImportFromCSVData(List<List<string>> csvData)
        {
            bool ptnNotExists = false;

            try
            {
                int wkkIndex = -1;
                for (int i = 0; i < csvData.Count; i++)
                {
                    // The loop does not stop at the first match, so with repeated header rows the
                    // last one wins; the same holds for the year header.
                    if (csvData[i][0].Equals(AppUtil.GetMessage("ID_WS_WEEKDAYS")))
                    {
                        wkkIndex = i;
                    }
                }

                int ydkIndex = -1;
                for (int i = 0; i < csvData.Count; i++)
                {
                    if (csvData[i][0].Equals(AppUtil.GetMessage("ID_WS_YEARDAYS")))
                    {
                        ydkIndex = i;
                    }
                }

                if (wkkIndex < 0 || ydkIndex < 0)
                {
                    return false;
                }

                if (wkkIndex >= ydkIndex)
                {
                    return false;
                }

                // A gap of 1 means no day rows, and a gap above 8 means more than seven, so gaps
                // of 2 to 8 are accepted.
                if ((ydkIndex - wkkIndex == 1) || (ydkIndex - wkkIndex > 8))
                {
                    return false;
                }

                int joinIndex = wkkIndex + 1;
                for (int i = 0; i < weekTiles.Count; i++)
                {
                    string weekDay = _weekKeys[i].ToUpper();
                    // An empty first cell before all seven days are matched fails the whole
                    // import. Any exception, such as a row with no second cell, is caught below
                    // and also returns false.
                    if (csvData[joinIndex][0] == string.Empty)
                    {
                        return false;
                    }
                    if (csvData[joinIndex][0] == weekDay)
                    {
                        string pattern = csvData[joinIndex][1];
                        PatternFile ptnFile = AppUtil.GetActiveProject().GetPatternFile();
                        // Patterns are looked up as categories of the pattern file. An unknown
                        // name consumes the row and leaves the tile's current description
                        // unchanged, and the skipped-pattern notice is shown after a successful
                        // parse.
                        if (ptnFile.Patterns.ContainsCategory(pattern))
                        {
                            weekTiles[i].Description = pattern;
                            joinIndex++;
                        }
                        else
                        {
                            joinIndex++;
                            ptnNotExists = true;
                        }
                    }
                    else
                    {
                        weekTiles[i].Description = string.Empty;
                    }
                }
                // Every row between the two headers must be consumed. Rows out of Monday-to-Sunday
                // order, or unknown day names, leave the pointer short of ydkIndex and fail the
                // import.
                if (joinIndex != ydkIndex)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
            // The notice is shown only on success, since each failure path returns before reaching
            // this point.
            if (ptnNotExists)
            {
                MessageBox.Show(AppUtil.GetMessage("ID_PATTERN_SKIPED"),
                                AppUtil.GetMessage("ID_MF_APPLICATION_NAME"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
            return true;
        }

        /// <summary>
        /// Creates one hidden assign button per day, stacked beside its tile. Button i sits at
        /// weekTiles.Top + 20 + 77·i; for example, Wednesday (i = 2) is at Top + 174.
        /// </summary>
        private void InitializeAssignButton()
        {
            int verticalMove = _tileGridGap;
            for (int i = 0; i < 7; i++)
            {
                this.btnAssign[i] = new System.Windows.Forms.Button();
                this.btnAssign[i].BackColor = System.Drawing.Color.White;
                this.btnAssign[i].Text = AppUtil.GetMessage("ID_PATTERN_ASSIGN");
                this.btnAssign[i].Location = new System.Drawing.Point(this.weekTiles.Right + 30, this.weekTiles.Top + verticalMove);
                this.btnAssign[i].Size = this._assignButtonSize;
                this.btnAssign[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                this.btnAssign[i].Cursor = Cursors.Hand;
                this.btnAssign[i].Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, FontStyle.Bold);
                // Setting Visible and then calling Hide leaves every button hidden.
                // WeeklySchedule_Click shows only the one beside the selected tile.
                this.btnAssign[i].Visible = true;
                this.btnAssign[i].Hide();
                this.btnAssign[i].Click +=
                    new System.EventHandler(this.btnAssign_Click);
                // 72 and 5 match the ItemHeight and VerticleSpacing given to weekTiles in
                // InitializeComponent; changing one without the other misaligns the buttons with
                // the tiles.
                verticalMove += 72 + 5; // Tile Height + VerticalSpacingBetweenTiles
                this.Controls.Add(this.btnAssign[i]);
            }
        }

        /// <summary>
        /// Calls Refresh on the active project's schedule file before returning it, so the tiles
        /// are filled from what that refresh loads.
        /// </summary>
        private ScheduleFile GetDefaultScheduleFile()
        {
            ScheduleFile tmpSchedFile = AppUtil.GetActiveProject().GetScheduleFile();
            tmpSchedFile.Refresh();
            return tmpSchedFile;
        }

        /// <summary>
        /// Builds the shared context menu with only the Delete item at first. Edit is created and
        /// wired here, but the menu gets it only when UpdateWeekContextMenu runs for a tile that
        /// has a pattern.
        /// </summary>
        private void InitializeMenu()
        {
            this.mnuWeek = new System.Windows.Forms.ContextMenu();

            this.mnuDel = new System.Windows.Forms.MenuItem();
            this.mnuEdit = new System.Windows.Forms.MenuItem();

            // Edit menuitem
            this.mnuEdit.Index = 1;
            this.mnuEdit.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.mnuEdit.Text = " " + AppUtil.GetMessage("ID_WS_EDIT");
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);

            // Delete menuitem
            this.mnuWeek.MenuItems.AddRange(
                                            new System.Windows.Forms.MenuItem[] 
                                            {
                                            this.mnuDel
                                            });
            this.mnuDel.Index = 0;
            // The Del and F2 shortcuts work only while their items are in the menu, so they are
            // available only for tiles that have a pattern.
            this.mnuDel.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.mnuDel.Text = AppUtil.GetMessage("ID_WS_CANCEL");
            this.mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
        }

        /// <summary>
        /// Adds Edit and then Delete, with the Edit label starting with the pattern name.
        /// WeeklySchedule_Click removes both items before calling this, so each appears once.
        /// </summary>
        private void UpdateWeekContextMenu(string patternName)
        {
            this.mnuEdit.Text = patternName + " " + AppUtil.GetMessage("ID_WS_EDIT");
            this.mnuWeek.MenuItems.Add(this.mnuEdit);
            this.mnuWeek.MenuItems.Add(this.mnuDel);
        }

        /// <summary>
        /// Builds the seven tiles from the schedule file, reading each day under its upper-cased
        /// key in the ROOT category. The localized day name becomes the title, with Saturday in
        /// blue and Sunday in red. Each tile gets its own image index, the shared context menu and
        /// the blink image pair. It then wires selection handling, selects Monday and marks the
        /// form clean.
        /// </summary>
        private void InitializeWeekTiles()
        {
            // Initialize our decription array for the days.
            this._weekDays[0] = AppUtil.GetMessage("ID_WS_MONDAY");
            this._weekDays[1] = AppUtil.GetMessage("ID_WS_TUESDAY");
            this._weekDays[2] = AppUtil.GetMessage("ID_WS_WEDNESDAY");
            this._weekDays[3] = AppUtil.GetMessage("ID_WS_THURSDAY");
            this._weekDays[4] = AppUtil.GetMessage("ID_WS_FRIDAY");
            this._weekDays[5] = AppUtil.GetMessage("ID_WS_SATURDAY");
            this._weekDays[6] = AppUtil.GetMessage("ID_WS_SUNDAY");

            // Reset the overlap counter.
            this._overlapCount = 0;

            // Set up the WeekTiles ListView.
            this.weekTiles.Title = string.Empty;
            this.weekTiles.Width = _weekTilesWidth;
            this.weekTiles.ItemWidth = _weekDayTileWidth;

            ScheduleFile schedFile = this.GetDefaultScheduleFile();
            string value = string.Empty;
            for (int i = 0; i < tileItems.Length; i++)
            {
                this.tileItems[i] = new TileListItem();
                value = schedFile.Schedule.GetValue(_scheduleCategory, _weekKeys[i].ToUpper());
                // A day whose stored pattern fails PatternExists starts empty. The next schedule
                // write then deletes its key, because SaveSchedule re-adds only non-empty days.
                if (!PatternExists(value))
                {
                    tileItems[i].Description = string.Empty;
                }
                else
                {
                    // This had to be done because of the SuspendLayout() & ResumeLayout()
                    // matching the Description will get the Tile Height Adjusted properly
                    tileItems[i].Description = value;
                }
                tileItems[i].Title = _weekDays[i];
                // The colour is chosen by comparing the localized title with the localized
                // Saturday and Sunday messages.
                if (tileItems[i].Title == AppUtil.GetMessage("ID_WS_SATURDAY"))
                {
                    tileItems[i].SetTitleColor(Color.Blue);
                }
                else if (tileItems[i].Title == AppUtil.GetMessage("ID_WS_SUNDAY"))
                {
                    tileItems[i].SetTitleColor(Color.Red);
                }
                else
                {
                    tileItems[i].SetTitleColor(Color.Black);
                }
                tileItems[i].Footer = string.Empty;
                // Image indexes run from 1 for Monday to 7 for Sunday.
                tileItems[i].ImageIndex = i + 1;

                this.tileItems[i].ContextMenu = this.mnuWeek;

                this.tileItems[i].Blink1ImageIndex = _dayBlinkImage1;
                this.tileItems[i].Blink2ImageIndex = _dayBlinkImage2;

                this.weekTiles.Add(this.tileItems[i]);
            }

            // The handler is attached only after all tiles have been added, so adding them does
            // not run WeeklySchedule_Click.
            this.weekTiles.SelectedIndexChanged +=
                new SelectedIndexChangedEventHandler(WeeklySchedule_Click);

            if (this.tileItems[0] != null)
            {
                // Monday starts selected, so the assign button, the Edit menu item and
                // SpawnPatternEdit have a day to act on.
                this.tileItems[0].Selected = true;
            }

            // Finally Make the Week Tiles active
            this.weekTiles.Select();
            this.weekTiles.Focus();

            // The tiles as loaded count as the saved state.
            this.DirtyForm = false;
        }

        private void InitializeTimer()
        {
            this.tmrOverlap = new System.Windows.Forms.Timer();
            // A 1 ms interval makes the overlap pass run almost at once, but from the message loop
            // rather than during Load.
            this.tmrOverlap.Interval = 1;
            tmrOverlap.Tick+=new EventHandler(tmrOverlap_Tick);
            this.tmrOverlap.Start();

            this.tmrBlink = new System.Windows.Forms.Timer();
            this.tmrBlink.Interval = _timerTick;
            this.tmrBlink.Tick +=
                new System.EventHandler(this.blinkTimer_Tick);
            this.tmrBlink.Start();
        }

        /// <summary>
        /// Places the grid to the right of the assign buttons, at weekTiles.Right + 170 (30 + 120 +
        /// 20), with the tile list's top and height. The first column is 50 pixels; the name and
        /// comment columns get 35% and 60% of the width minus 55. For a 600-pixel grid: 545·35/100
        /// = 190 and 545·60/100 = 327.
        /// </summary>
        private void InitializePatternGrid()
        {
            this.lblCaption.Text = AppUtil.GetMessage("ID_WS_TITLE");
            // Initialize the pattern entry grid
            this.grdPatterns.Dock = DockStyle.None;
            this.grdPatterns.Top = this.weekTiles.Top;
            this.grdPatterns.Left = this.btnAssign[0].Right + _tileGridGap;
            this.grdPatterns.Height = this.weekTiles.Height;
            this.grdPatterns.Width = this.Width -
                                     (this.weekTiles.Width + this._assignButtonSize.Width + 50 + _gridFormRightGap);
            this.grdPatterns.Selection.EnableMultiSelection = false;

            // First column is the row selector with a fixed width
            this.grdPatterns.Columns[(int)PtnGrd.EditLink].Width = 50;
            this.grdPatterns.Columns[(int)PtnGrd.EditLink].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

            // Name and comment columns share the remaining grid space
            this.grdPatterns.Columns[(int)PtnGrd.Name].Width = (this.grdPatterns.Width - 55) * 35 / 100;
            this.grdPatterns.Columns[(int)PtnGrd.Comment].Width = (this.grdPatterns.Width - 55) * 60 / 100;
            this.grdPatterns.Columns[(int)PtnGrd.Name].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdPatterns.Columns[(int)PtnGrd.Comment].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

            // Row 0 is treated as the header, so at least two rows means there is a data row; the
            // first one gets the focus and selection.
            if (this.grdPatterns.RowsCount >= 2)
            {
                this.grdPatterns.Selection.Clear();
                this.grdPatterns.SetFocusCell(new SourceGrid2.Position(1, 0), true);
                this.grdPatterns[1, (int)PtnGrd.EditLink].Select = true;
            }
        }

        /// <summary>
        /// Writes the tiles into the schedule file. It returns true at once when the form is clean
        /// and no overlaps are tracked. Otherwise it rechecks every day and asks for confirmation
        /// if any overlap is found; answering No returns false. Numeric date keys are set aside,
        /// the seven day keys are rewritten, the date keys are added back, and the file is saved.
        /// </summary>
        private bool SaveSchedule()
        {
            bool success = true;
            if (!DirtyForm && _overlapCount == 0)
            {
                return true;
            }
            ScheduleFile schedFile = AppUtil.GetActiveProject().GetScheduleFile();
            bool error = false;
            bool noSave = false;
            for (int i = 0; i < this._weekDays.Length; i++)
            {
                // Each call also updates the tracking list through HandleOverlap or
                // HandleNonOverlap, and noSave latches on the first day that reports an overlap.
                error = CheckOverlap(i);
                if (!noSave)
                {
                    if (error)
                    {
                        noSave = true;
                    }
                }
            }
            if (noSave)
            {
                if (DialogResult.No == MessageBox.Show(AppUtil.GetMessage("ID_PATTERNS_OVERLAP"), AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // Answering No cancels the save and returns false; OnSave still saves the
                    // patterns.
                    return false;
                }
            }

            // dateArray[1] is indexed in step with dateArray[0]. For each key it ends up holding
            // the saved value of a date key, or an empty string for any other key.
            string[][] dateArray = new string[2][];
            dateArray[0] = schedFile.Schedule.GetKeys(_scheduleCategory);
            dateArray[1] = schedFile.Schedule.GetKeys(_scheduleCategory);

            int index = 0;
            while (dateArray[0] != null && index < dateArray[0].Length)
            {
                try
                {
                    // Only keys that parse as int count as dates. A key like "1225" has its value
                    // set aside and is deleted. "MONDAY" fails to parse, is left in place and gets
                    // an empty marker.
                    int tmpInt = int.Parse(dateArray[0][index]);
                }
                catch
                {
                    dateArray[1][index] = string.Empty;
                    index++;
                    continue;
                }
                dateArray[1][index] = schedFile.Schedule.GetValue(_scheduleCategory, dateArray[0][index]);
                schedFile.Schedule.DeleteValue(_scheduleCategory, dateArray[0][index]);
                index++;

            }

            int dayIndex = 0;
            for (; dayIndex < this._weekDays.Length; dayIndex++)
            {
                // success is overwritten on each day. A failed DeleteValue on a day with no
                // pattern leaves it false, but the loop still ends with dayIndex equal to 7, so
                // only a failed AddValue, which breaks out early, stops the save below.
                success = schedFile.Schedule.DeleteValue(_scheduleCategory, _weekKeys[dayIndex].ToUpper());
                if (this.TileItem[dayIndex].Description != string.Empty)
                {
                    success = schedFile.Schedule.AddValue(_scheduleCategory, this._weekKeys[dayIndex].ToUpper(),
                                                               this.TileItem[dayIndex].Description);
                    if (!success)
                    {
                        break;
                    }
                }
            }
            if (!success)
            {
                if (dayIndex < this._weekDays.Length)
                {
                    MessageBox.Show(AppUtil.GetMessage("ERR_WS_FILE"),
                                    AppUtil.ApplicationName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    ErrorLog.Write(ErrorLogger.LogType.Error, AppUtil.GetMessage("ERR_WS_FILE"));
                    return success;
                }
            }

            // The date entries are added back after the day keys, and only those that were set
            // aside with a value.
            for (int i = 0; dateArray[0] != null && i < dateArray[0].Length; i++)
            {
                if (!dateArray[1][i].Equals(string.Empty))
                {
                    schedFile.Schedule.AddValue(_scheduleCategory, dateArray[0][i], dateArray[1][i]);
                }
            }
            success = schedFile.Save();
            if (!success)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_WS_FILE"),
                                AppUtil.ApplicationName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                ErrorLog.Write(ErrorLogger.LogType.Error, AppUtil.GetMessage("ERR_WS_FILE"));
                return success;
            }
            // Also resets _overlapCount to 0, so confirmed overlaps stop blinking on the next
            // tick.
            SetDirty(false);
            return success;
        }

        /// <summary>
        /// Delegates to base.OnSave and reports a failure with a message box and an error log
        /// entry. The result still goes back to OnSave.
        /// </summary>
        private bool SavePatterns()
        {
            bool success = true;
            success = base.OnSave();
            if (!success)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_SAVE"),
                                AppUtil.ApplicationName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                ErrorLog.Write(ErrorLogger.LogType.Error, AppUtil.GetMessage("ERR_PATTERN_SAVE"));
            }

            return success;
        }

        /// <summary>
        /// Finds the first selected tile, defaulting to Monday when none is selected, and wraps
        /// around for its neighbours. Monday gets Sunday (6) as previous and Tuesday as next;
        /// Sunday gets Saturday (5) and Monday (0). The three descriptions, which may be empty, go
        /// to ShowPatternEdit in the order current, previous, next.
        /// </summary>
        private void SpawnPatternEdit()
        {
            // Find the selected tileitem.
            // We want both its pattern as well as the neighbour-indeces.
            int current = 0;
            int previous = 0;
            int next = 0;
            for (int i = 0; i < 7; i++)
            {
                if (this.tileItems[i].Selected == true)
                {
                    current = i;
                    break;
                }
            }
            if (current == 0)
            {
                previous = 6;
                next = 1;
            }
            else
            {
                if (current == 6)
                {
                    next = 0;
                    previous = 5;
                }
                else
                {
                    previous = current - 1;
                    next = current + 1;
                }
            }
            this.ShowPatternEdit(tileItems[current].Description, tileItems[previous].Description, tileItems[next].Description);
        }

        /// <summary>
        /// Scans data rows from row 1 and stops at the first row whose name cell is null. Every row
        /// whose name equals the selected tile's pattern gets the selection and focus cell, so the
        /// last match ends up focused. The caller runs this only for a tile with a non-empty
        /// description.
        /// </summary>
        private void SelectPatternRow()
        {
            for (int row = 1; row < this.grdPatterns.RowsCount; row++)
            {
                if (this.grdPatterns[row, (int)PtnGrd.Name].Value==null)
                {
                    break;
                }

                if (this.weekTiles.SelectedItem.Description == this.grdPatterns[row, (int)PtnGrd.Name].Value.ToString())
                {
                    this.grdPatterns.Selection.Clear();
                    this.grdPatterns.SetFocusCell(new SourceGrid2.Position(row, 0), true);
                    this.grdPatterns[row, (int)PtnGrd.EditLink].Select = true;
                }
            }
            this.weekTiles.Focus();
        }

        /// <summary>
        /// Rechecks tracked entries that are the given day or one of its wrapped neighbours; for
        /// example, day 0 also covers days 6 and 1. When CheckOverlap returns false,
        /// HandleNonOverlap has removed that entry and shifted the rest down, so counter and the
        /// limit i both step back to revisit the slot. Example: tracked [1, 2] and Tuesday cleared:
        /// entry 1 is removed, the list becomes [2], and counter 0 is checked again for Wednesday.
        /// </summary>
        internal void RefreshOverlap(int day)
        {
            // Check if and which days we need to refresh (day arround the selected one) and the day itself.
            int nextDay = 0;
            int prevDay = 0;
            if (day != 0)
            {
                prevDay = day - 1;
            }
            else // Monday
            {
                prevDay = this._weekDays.Length - 1; // Takes us to sunday
            }
            if (day != this._weekDays.Length - 1)
            {
                nextDay = day + 1;
            }
            else // Sunday
            {
                nextDay = 0;
            }
            // Check overlapping for every day
            for (int i = this._overlapCount, counter = 0; counter < i; counter++)
            {
                if (day == _overlappingDays[counter] || prevDay == _overlappingDays[counter] || nextDay == _overlappingDays[counter])
                {
                    if (!CheckOverlap(_overlappingDays[counter]))
                    {
                        // If we didn't overlap then the tracking count needs to be re-initialized
                        counter--;
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the grid's focus cell and selection to the last row.
        /// </summary>
        private void SelectNoPatterns()
        {
            this.grdPatterns.Selection.Clear();
            this.grdPatterns.SetFocusCell(new SourceGrid2.Position(this.grdPatterns.RowsCount - 1, 0), true);
            this.grdPatterns[this.grdPatterns.RowsCount - 1, (int)PtnGrd.EditLink].Select = true;
        }

        /// <summary>
        /// Removes the first matching day by shifting the later entries left and lowering the
        /// count. For example, [1, 3, 5] with count 3, removing 3, gives [1, 5, 5] with count 2;
        /// the last slot keeps a stale value beyond the count.
        /// </summary>
        private void HandleNonOverlap(int day)
        {
            for (int i = 0; i < _overlapCount; i++)
            {
                if (_overlappingDays[i] == day)
                {
                    for (int j = i; j < _overlapCount - 1; j++)
                    {
                        _overlappingDays[j] = _overlappingDays[j + 1];
                    }
                    _overlapCount--;
                    return;
                }
            }
        }

        /// <summary>
        /// Writes each row of the table from getScheduleInformation as a two-cell CSV line, in
        /// table order, and then closes the file.
        /// </summary>
        private void ExportData(string fileName)
        {
            CSVFile exportFile = new CSVFile();
            exportFile.Create(fileName);

            string[,] info = getScheduleInformation();
            for (int i = 0; i < info.GetLength(0); i++)
            {
                exportFile.Add(new string[] { info[i, 0], info[i, 1] });
            }

            exportFile.Close();
        }

        /// <summary>
        /// Exact, case-sensitive match against the upper-cased English names or the Japanese names.
        /// Any other key, such as a numeric date, counts as a date entry.
        /// </summary>
        private bool isDayOfWeek(string tgt)
        {
            for (int i = 0; i < DayOfWeek.Length; i++)
                if (tgt.Equals(DayOfWeek[i].ToUpper()) || tgt.Equals(DayOfWeekJP[i]))
                    return true;

            return false;
        }

        /// <summary>
        /// Pairs a schedule key with its pattern name. CompareTo orders pairs by key with string
        /// comparison, so date keys sort as text; for example, "1001" comes before "901".
        /// </summary>
        private class scheduleAndPatternClass : IComparable
        {
            public string scd;
            public string ptn;

            public string Scd
            {
                get { return scd; }
            }
            public string Ptn
            {
                get { return ptn; }
            }

            public scheduleAndPatternClass(string _scd, string _ptn)
            {
                scd = _scd;
                ptn = _ptn;
            }

            public int CompareTo(object obj)
            {
                return this.scd.CompareTo(((scheduleAndPatternClass)obj).scd);
            }
        }

        /// <summary>
        /// Reads every key of the ROOT category into _patternKeys along with its pattern. With flg
        /// true it keeps only day-of-week keys, in the order GetKeys returns them. With flg false
        /// it keeps every other key and sorts the results by key.
        /// </summary>
        private void getSpecifiedScheduleInfo(bool flg, System.Collections.ArrayList scheduleArray)
        {
            string scd = "";
            string ptn = "";
            ScheduleFile scdFile;
            scdFile = AppUtil.GetActiveProject().GetScheduleFile();
            _patternKeys = scdFile.Schedule.GetKeys(_scheduleCategory);

            if (flg) // DayOfWeek
            {
                for (int i = 0; _patternKeys != null && i < _patternKeys.Length; i++)
                {
                    scd = _patternKeys[i];
                    ptn = scdFile.Schedule.GetValue(_scheduleCategory, _patternKeys[i]);
                    if (isDayOfWeek(_patternKeys[i]))
                    {
                        scheduleAndPatternClass spc = new scheduleAndPatternClass(scd, ptn);
                        scheduleArray.Add(spc);
                    }
                }
            }
            else // Date
            {
                for (int i = 0; _patternKeys != null && i < _patternKeys.Length; i++)
                {
                    scd = _patternKeys[i];
                    ptn = scdFile.Schedule.GetValue(_scheduleCategory, _patternKeys[i]);
                    if (isDayOfWeek(_patternKeys[i]) == false)
                    {
                        scheduleAndPatternClass spc = new scheduleAndPatternClass(scd, ptn);
                        scheduleArray.Add(spc);
                    }
                }
                scheduleArray.Sort();
            }
        }

        /// <summary>
        /// Builds the export table: a header row, the day rows, a second header row, then the date
        /// rows. The array has key count + 2 rows, exactly what these fill. For example, three day
        /// keys and two date keys give seven rows: the header, rows 1–3 for days, row 4 as the date
        /// header and rows 5–6 for dates.
        /// </summary>
        private string[,] getScheduleInformation()
        {
            System.Collections.ArrayList DayOfWeekSchedule = new System.Collections.ArrayList();    // Day of Week schedule
            System.Collections.ArrayList ScheduleInfo      = new System.Collections.ArrayList();

            ScheduleFile schedFile = AppUtil.GetActiveProject().GetScheduleFile();
            _patternKeys = schedFile.Schedule.GetKeys(_scheduleCategory);

            getSpecifiedScheduleInfo(false, ScheduleInfo);  // Get non day of week information.
            getSpecifiedScheduleInfo(true,  DayOfWeekSchedule); // Get day of week schedule.

            string[,] returnStr = new string[(_patternKeys == null ? 0 : _patternKeys.Length) + 2, 2];

            // Starts at 1 because row 0 holds the column headers.
            int r = 1;  //index range of "returnStr", it doesn't start with 0
            returnStr[0, 0] = "曜日";
            returnStr[0, 1] = "パターン";

            // Day rows keep the schedule's key order, while ImportFromCSVData reads them back only
            // in Monday-to-Sunday order.
            for (int i = 0; i < DayOfWeekSchedule.Count; i++, r++)
            {
                returnStr[r, 0] = ((scheduleAndPatternClass)DayOfWeekSchedule[i]).scd;
                returnStr[r, 1] = ((scheduleAndPatternClass)DayOfWeekSchedule[i]).ptn;
            }

            // These fixed labels separate the sections. An exported file can be imported again
            // only if they equal the ID_WS_WEEKDAYS and ID_WS_YEARDAYS messages that
            // ImportFromCSVData looks for.
            returnStr[r, 0] = "日付";
            returnStr[r, 1] = "パターン";
            r++;    //skip date class
            for (int i = 0; i < ScheduleInfo.Count; i++, r++)
            {
                int len = ((scheduleAndPatternClass)ScheduleInfo[i]).scd.Length;
                // Inserts a slash before the last two characters of a date key, turning "1225"
                // into "12/25".
                returnStr[r, 0] = ((scheduleAndPatternClass)ScheduleInfo[i]).scd.Substring(0, len-2) + "/" 
                                + ((scheduleAndPatternClass)ScheduleInfo[i]).scd.Substring(len-2, 2);
                returnStr[r, 1] = ((scheduleAndPatternClass)ScheduleInfo[i]).ptn;
            }

            return returnStr;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Checks for pattern schedule overlap between days
        /// </summary>
        /// <param name="dayIndex">Day Index to check</param>
        /// <returns>Returns whether there was a POTENTIAL overlap (not necessarily an overlap)</returns>
        internal bool CheckOverlap(int dayIndex)
        {
            // An empty day never overlaps. Otherwise the previous day (Sunday for Monday) is
            // compared first, with the earlier day's pattern passed first to IsOverlap. The next
            // day (Monday for Sunday) is tried only when that finds nothing. On an overlap both
            // the checked day and the neighbour involved are tracked; otherwise only the checked
            // day is removed, and neighbours stay listed until RefreshOverlap rechecks them.
            bool overlap = false;
            // dayOverlapped keeps the checked day, while source changes to whichever neighbour
            // produced the overlap.
            int dayOverlapped = dayIndex;
            int source = dayIndex;
            // If the day is not empty, it has to be checked for overlapping.
            if (this.TileItem[dayIndex].Description != null && this.TileItem[dayIndex].Description != string.Empty)
            {
                // First day -> Check last day
                if (dayIndex != 0)
                {
                    // If the day to check is empty there is no need to check.
                    if (this.TileItem[dayIndex - 1].Description != null && this.TileItem[dayIndex - 1].Description !=
                                                                           string.Empty)
                    {
                        overlap = this.IsOverlap(this.TileItem[dayIndex - 1].Description
                                                 ,
                                                 this.TileItem[dayIndex].Description);
                        if (overlap)
                        {
                            source = dayIndex - 1;
                        }
                    }
                }
                else
                {
                    // If the day to check is empty there is no need to check.
                    if (this.TileItem[6].Description != null && this.TileItem[6].Description != string.Empty)
                    {
                        overlap = this.IsOverlap(this.TileItem[6].Description
                                                 ,
                                                 this.TileItem[dayIndex].Description);
                        if (overlap)
                        {
                            source = 6;
                        }
                    }
                }

                if (!overlap)
                {
                    // Other than last day -> Check next day
                    // If we found an overlap, there is no use checking the other combination.
                    if (dayIndex != 6)
                    {
                        // If the day to check is empty there is no need to check.
                        if (this.TileItem[dayIndex + 1].Description != null && this.TileItem[dayIndex + 1].Description !=
                                                                               string.Empty)
                        {
                            overlap = this.IsOverlap(this.TileItem[dayIndex].Description
                                                     ,
                                                     this.TileItem[dayIndex + 1].Description);
                            if (overlap)
                            {
                                source = dayIndex + 1;
                            }
                        }
                    }
                    else // Last day -> Check first day
                    {
                        // If the day to check is empty there is no need to check.
                        if (this.TileItem[0].Description != null && this.TileItem[0].Description !=
                                                                    string.Empty)
                        {
                            overlap = this.IsOverlap(this.TileItem[dayIndex].Description
                                                     ,
                                                     this.TileItem[0].Description);
                            if (overlap)
                            {
                                source = 0;
                            }
                        }
                    }
                }
            }
            // If the day has an overlap the whole control has to react.
            if (overlap)
            {
                // HandleOverlap ignores days already tracked, so repeated checks do not grow the
                // list.
                this.HandleOverlap(dayOverlapped);
                this.HandleOverlap(source);
            }
            else // Check if the overlap has been resolved on the selected day and "update" the other affected controls.
            {
                this.HandleNonOverlap(dayIndex);
            }

            return overlap;
        }

        /// <summary>
        /// Resolves WeekTile states, when we have an overlapping day.
        /// </summary>
        /// <param name="dayOverlapped">The overlapped day.</param>
        internal void HandleOverlap(int dayOverlapped)
        {
            // Appends the day only if it is not already within the first _overlapCount entries.
            // Callers pass days 0 to 6 and duplicates are refused, so at most seven entries exist,
            // matching the array length.
            bool alreadyAdded = false;
            // Only add the day if it is not already in the array
            for (int i = 0; i < _overlapCount; i++)
            {
                if (this._overlappingDays[i] == dayOverlapped)
                {
                    alreadyAdded = true;
                    break;
                }
            }
            if (!alreadyAdded)
            {
                this._overlappingDays[this._overlapCount++] = dayOverlapped;
            }
        }

        /// <summary>
        /// Handles application specific exceptions
        /// </summary>
        /// <param name="ex"></param>
        internal void HandleException(System.Exception ex)
        {
            // Because this rethrows, the catch blocks that call it do not stop propagation;
            // finally blocks, such as the one in WeeklySchedule_Load, still run before the
            // exception leaves the handler.
            throw ex; // Send Exception Back to Launcher Form
        }

        /// <summary>
        /// Sets the dirty status.
        /// </summary>
        /// <param name="dirtyStatus">The dirty status to set.</param>
        internal void SetDirty(bool dirtyStatus)
        {
            // Marking the form dirty also raises the main form's HasProjectChanged flag. Clearing
            // it empties the overlap list: _overlapCount ends at 0 whatever the loop removes, so
            // blinking stops on the next tick.
            this.DirtyForm = dirtyStatus;
            if (DirtyForm == true)
            {
                AppUtil.GetMainForm().HasProjectChanged = true;
            }
            else // After saving we should remove the overlap messages
            {
                for (int i = 0; i < _overlapCount; i++)
                {
                    HandleNonOverlap(_overlappingDays[i]);
                }
                _overlapCount = 0;
            }
        }

        /// <summary>
        /// Runs once, because the timer stops itself after the first pass. It checks every day in
        /// order, so a day found overlapping as a neighbour is tracked even when its own check runs
        /// later. For example, if Monday and Tuesday overlap, CheckOverlap(0) tracks days 0 and 1,
        /// and CheckOverlap(1) finds the same pair without adding duplicates.
        /// </summary>
        private void tmrOverlap_Tick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_BUSY");

            for (int i = 0; i < tileItems.Length; i++)
            {
                this.CheckOverlap(i);
            }

            // Stopping the timer here keeps later ticks from repeating the full pass.
            this.tmrOverlap.Stop();

            Cursor.Current = Cursors.Default;
            AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_READY");
        }

		#endregion

        /// <summary>
        /// Created and wired to btnImport_Click in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Button btnImport;
        /// <summary>
        /// Created and wired to btnExport_Click in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Button btnExport;
    }
}
