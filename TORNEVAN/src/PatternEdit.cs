/*
 * Edits the steps of one named pattern in a SourceGrid2 grid. It keeps a list of StepData objects
 * (_allSteps) sorted by start time beside the grid, and each step is linked to its row through
 * RowRef and the hidden arrObjectRef column. Load reads CM, BGM and relay steps from
 * PatternCreation.AllPatterns. OK confirms overlaps, validates name and comment, and rewrites the
 * keys under the original pattern name. Cut, delete, paste, CSV import and the step dialog change
 * the list and the grid together. A one-shot timer runs the first overlap scan after Load, then a
 * blink timer recolours flagged rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using FileManager;
using ErrorLogger;
using SourceGrid2;
using TORNEVAN;

namespace TORNEVAN
{
	/// <summary>
	/// Summary description for PatternEdit.
	/// </summary>
	public class PatternEdit : System.Windows.Forms.Form
	{
        #region Variables
		
        private System.Windows.Forms.TextBox txtComment;
		private System.Windows.Forms.TextBox txtPattern;
		private System.Windows.Forms.Label lblPattern;
		private System.Windows.Forms.Label lblComment;
        /// <summary>
        /// Row 0 is the header row and column 0 the step-number column (FixedRows and FixedColumns
        /// are 1). Data rows therefore start at 1, which is why the loops here begin at 1 and
        /// sorted inserts use the collection index plus one.
        /// </summary>
        private SourceGrid2.Grid grdSteps;
		protected System.Windows.Forms.ContextMenu PatternEditCntxtMenu;
		protected System.Windows.Forms.MenuItem mnuCut;
		protected System.Windows.Forms.MenuItem mnuCopy;
		protected System.Windows.Forms.MenuItem mnuPaste;
		protected System.Windows.Forms.MenuItem mnuDelete;
		protected System.Windows.Forms.MenuItem mnuModify;
		protected System.Windows.Forms.MenuItem mnuInsert;
		protected System.Windows.Forms.MenuItem mnuSep1;
		private System.ComponentModel.IContainer components;
		private Color _patternAssignedColor = Color.Blue;
		/// <summary>
		/// The two colours that BlinkModel alternates between, one per blink tick; see
		/// tmrBlink_Tick.
		/// </summary>
		private Color _overlapBlinkColor1 = Color.Pink;
		private Color _overlapBlinkColor2 = Color.SeaGreen;
	    
        /// <summary>
        /// Shared behaviour object attached to the data cells. It also supplies the grid's visual
        /// models, creates blank rows and holds the dirty flag that the IsDirty getter reads.
        /// </summary>
        private PatternEditCustomBehavior _gridHandler;
		protected System.Windows.Forms.Timer tmrBlink;
		
        private bool _isDirty;
        /// <summary>
        /// Form-local list of StepData copies, filled by Copy and Cut and read by Paste. The system
        /// clipboard is not used, and this list's Count alone decides whether Paste is enabled.
        /// </summary>
        protected ArrayList ClipBoard;
        /// <summary>
        /// Used as a flag, not a tally: the code here sets it only to 0 or 1, where 1 means at
        /// least one step of this pattern overlaps another step of the same pattern.
        /// </summary>
        protected int OverlappedStepsCnt;
        /// <summary>
        /// Blink phase. True paints OverlapBlinkColor1 on the next tick and false paints
        /// OverlapBlinkColor2; it is toggled on every tick that has something flagged.
        /// </summary>
        protected bool BlinkOk;
        /// <summary>
        /// Exposed through properties. Within this form the window is only initialised, and on
        /// closing it is reset to Pattern.MinStartTime and Pattern.MaxEndTime.
        /// </summary>
        private PatternClock _noOverlapStartTime;
		private PatternClock _noOverlapEndTime;
		/// <summary>
		/// When true, the neighbouring patterns are loaded, and cross-midnight overlaps with them
		/// are checked and kept in each step's PrevOverlapStepsRef and NextOverlapStepsRef. It is
		/// cleared on closing.
		/// </summary>
		private bool _blinkOnLoad;

        /// <summary>
        /// Flag set to 1 when a step of this pattern overlaps a step of the previous or next
        /// pattern. It is reset to 0 on closing and by ClearBlink.
        /// </summary>
        private int PatternOverlappedStepCnt;
        /// <summary>
        /// Steps of the pattern being edited, kept in start-time order by InsertStep's binary
        /// search. After pastes and edits the grid rows need not follow this order, so row lookups
        /// go through RowRef and the arrObjectRef column.
        /// </summary>
        private ArrayList _allSteps;
        /// <summary>
        /// Steps of the previous pattern whose start or end lies between MaxOneDayClock and
        /// MaxEndTime, sorted by end time. They are not added to this grid.
        /// </summary>
        private ArrayList _prevPatternSteps;
        /// <summary>
        /// Steps of the next pattern whose start or end lies between MinStartTime and
        /// MaxOverlapOnNextDayClock, sorted by start time. They are not added to this grid either.
        /// </summary>
        private ArrayList _nextPatternSteps;
		private string _nextPattern;
        private string _previousPattern;
        private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnExport;

        /// <summary>
        /// One visual model shared by every flagged cell, so changing its BackColor once per tick
        /// recolours all blinking cells together.
        /// </summary>
        protected SourceGrid2.VisualModels.Common BlinkModel;

        /// <summary>
        /// True only while PatternEdit_Load runs; exposed as IsStepsLoad.
        /// </summary>
        protected bool IsStepsLoading;
		/// <summary>
		/// Holds the number of steps the pattern has now. It is set to _allSteps.Count after
		/// loading, raised by new, pasted and imported steps, and lowered by deletions.
		/// TotalPatternSteps + _newSteps is checked against Pattern.MaxPatternSteps before anything
		/// is added.
		/// </summary>
		private int _newSteps;
		/// <summary>
		/// Step count this form has subtracted from the global PatternCreation.TotalPatternSteps;
		/// Closing adds it back, and a successful save sets it to _newSteps. Example: a pattern
		/// with 4 steps and a global total of 20 gives 16 while open; adding two steps and saving
		/// sets this to 6, so closing restores 22.
		/// </summary>
		private int _initialSteps;

        /// <summary>
        /// Last accepted comment and name. The Leave handlers and IsNameChanged/IsCommentChanged
        /// compare against them, and ValidateName/ValidateComment advance them on success.
        /// </summary>
        private string _prevComment;
        private string _prevName;
        /// <summary>
        /// Name and comment as loaded. SaveDetails deletes and rewrites the keys under
        /// _origPattern, whatever the name box holds by then.
        /// </summary>
        private string _origPattern;
        private string _origComment;
        /// <summary>
        /// One-shot timer: started at the end of Load, it stops itself after its first tick.
        /// </summary>
        private System.Windows.Forms.Timer tmrOverlapCheck;
        private System.Windows.Forms.Button btnImport;
        /// <summary>
        /// Supplies the key name for each step field. It must be set before the form loads, because
        /// reading and writing steps call it without a null check.
        /// </summary>
        public PatternCreation _refPatternCreation;
        #endregion
        
        #region Properties

		/// <summary>
		/// Must be set before the form is shown. Load reads the pattern to edit from the name box
		/// and closes the form when the name is empty or GetKeys returns null for it.
		/// </summary>
		public string Pattern_Name
		{
			get { return this.txtPattern.Text; }
			set { this.txtPattern.Text = value; }
		}

		public string Pattern_Comment
		{
			get { return this.txtComment.Text; }
			set { this.txtComment.Text = value; }
		}

		/// <summary>
		/// The getter reports only the grid handler's flag, while the setter writes both that flag
		/// and _isDirty. Closing tests the _isDirty field, and Load ends by clearing _isDirty
		/// directly.
		/// </summary>
		public bool IsDirty
		{
			get { return _gridHandler.IsDirty; }
			set 
			{
				_gridHandler.IsDirty = value;
                _isDirty = value;
			}
		}

		public Color OverlapBlinkColor1
		{
			get { return _overlapBlinkColor1; }
			set { _overlapBlinkColor1 = value; }
		}

		public Color OverlapBlinkColor2
		{
			get { return _overlapBlinkColor2; }
			set { _overlapBlinkColor2 = value; }
		}

		public Color PatternAssignedColor
		{
			get { return _patternAssignedColor; }
			set { _patternAssignedColor = value; }
		}

		public bool IsStepsLoad
		{
			get { return IsStepsLoading; }
		}

        public PatternClock NoOverlapStartTime
		{
			get { return _noOverlapStartTime; }
			set { _noOverlapStartTime = value; }
		}

        public PatternClock NoOverlapEndTime
		{
			get { return _noOverlapEndTime; }
			set { _noOverlapEndTime = value; }
		}

		/// <summary>
		/// Set before showing, together with PreviousPattern and NextPattern. Load reads it once to
		/// decide whether to load the neighbours, and the blink tick and the overlap updates read
		/// it again.
		/// </summary>
		public bool BlinkOnLoad
		{
			get { return _blinkOnLoad; }
			set { _blinkOnLoad = value; }
		}

		public int NewSteps
		{
			get { return _newSteps; }
			set { _newSteps = value; }
		}

        public PatternCreation RefPatternCreation
        {
            get { return _refPatternCreation; }
            set { _refPatternCreation = value; }
        }

        /// <summary>
        /// An empty name means there is no neighbour; LoadNextAndPreviousPatterns skips an empty
        /// name.
        /// </summary>
        public string NextPattern
        {
            get { return _nextPattern; }
            set { _nextPattern = value; }
        }

        public string PreviousPattern
        {
            get { return _previousPattern; }
            set { _previousPattern = value; }
        }
        #endregion

		public PatternEdit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Built right after InitializeComponent, because it takes the grid by reference and
            // the grid field is only assigned in that method.
            _gridHandler = new PatternEditCustomBehavior(ref this.grdSteps);
            PatternOverlappedStepCnt = 0;
			OverlappedStepsCnt = 0;
			BlinkOk = true;
			this._patternAssignedColor = Color.Blue;
            BlinkModel = new SourceGrid2.VisualModels.Common(false);
	        
			ClipBoard = new ArrayList();
			IsStepsLoading = false;
            _isDirty = false;
            _blinkOnLoad = false;
			// Placeholders that Closing replaces with Pattern.MinStartTime and Pattern.MaxEndTime.
			_noOverlapStartTime = new PatternClock();
			_noOverlapEndTime = new PatternClock();        
			
            _allSteps = new ArrayList();
			_previousPattern = string.Empty;
			_nextPattern = string.Empty;
			_nextPatternSteps = new ArrayList();
			_prevPatternSteps = new ArrayList();

			_initialSteps = 0;
			_newSteps = 0;
            _prevComment = string.Empty;
            _prevName = string.Empty;

            // Each selection change re-evaluates Cut, Copy and Delete, so the menu already matches
            // the selected row when it pops up.
            this.grdSteps.Selection.SelectionChange += new SourceGrid2.SelectionChangeEventHandler(Selection_SelectionChange);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternEdit));
			this.grdSteps = new SourceGrid2.Grid();
			this.PatternEditCntxtMenu = new System.Windows.Forms.ContextMenu();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.mnuSep1 = new System.Windows.Forms.MenuItem();
			this.mnuModify = new System.Windows.Forms.MenuItem();
			this.mnuInsert = new System.Windows.Forms.MenuItem();
			this.txtComment = new System.Windows.Forms.TextBox();
			this.txtPattern = new System.Windows.Forms.TextBox();
			this.lblComment = new System.Windows.Forms.Label();
			this.lblPattern = new System.Windows.Forms.Label();
			this.tmrBlink = new System.Windows.Forms.Timer(this.components);
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.tmrOverlapCheck = new System.Windows.Forms.Timer(this.components);
			this.btnImport = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// grdSteps
			// 
			resources.ApplyResources(this.grdSteps, "grdSteps");
			this.grdSteps.AutoSizeMinHeight = 10;
			this.grdSteps.AutoSizeMinWidth = 10;
			this.grdSteps.AutoStretchColumnsToFitWidth = true;
			this.grdSteps.AutoStretchRowsToFitHeight = false;
			this.grdSteps.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdSteps.ContextMenu = this.PatternEditCntxtMenu;
			this.grdSteps.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdSteps.CustomSort = false;
			this.grdSteps.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdSteps.GridToolTipActive = true;
			this.grdSteps.Name = "grdSteps";
			this.grdSteps.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grdSteps.TabStop = true;
			this.grdSteps.CellGotFocus += new SourceGrid2.PositionCancelEventHandler(this.grdSteps_CellGotFocus);
			// 
			// PatternEditCntxtMenu
			// 
			this.PatternEditCntxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCut,
            this.mnuCopy,
            this.mnuPaste,
            this.mnuDelete,
            this.mnuSep1,
            this.mnuModify,
            this.mnuInsert});
			resources.ApplyResources(this.PatternEditCntxtMenu, "PatternEditCntxtMenu");
			this.PatternEditCntxtMenu.Popup += new System.EventHandler(this.PatternEditCntxtMenu_Popup);
			// 
			// mnuCut
			// 
			resources.ApplyResources(this.mnuCut, "mnuCut");
			this.mnuCut.Index = 0;
			this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
			// 
			// mnuCopy
			// 
			resources.ApplyResources(this.mnuCopy, "mnuCopy");
			this.mnuCopy.Index = 1;
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuPaste
			// 
			resources.ApplyResources(this.mnuPaste, "mnuPaste");
			this.mnuPaste.Index = 2;
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			// 
			// mnuDelete
			// 
			resources.ApplyResources(this.mnuDelete, "mnuDelete");
			this.mnuDelete.Index = 3;
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// mnuSep1
			// 
			resources.ApplyResources(this.mnuSep1, "mnuSep1");
			this.mnuSep1.Index = 4;
			// 
			// mnuModify
			// 
			resources.ApplyResources(this.mnuModify, "mnuModify");
			this.mnuModify.Index = 5;
			this.mnuModify.Click += new System.EventHandler(this.mnuModify_Click);
			// 
			// mnuInsert
			// 
			resources.ApplyResources(this.mnuInsert, "mnuInsert");
			this.mnuInsert.Index = 6;
			this.mnuInsert.Click += new System.EventHandler(this.mnuInsert_Click);
			// 
			// txtComment
			// 
			resources.ApplyResources(this.txtComment, "txtComment");
			this.txtComment.Name = "txtComment";
			this.txtComment.Leave += new System.EventHandler(this.txtComment_Leave);
			// 
			// txtPattern
			// 
			resources.ApplyResources(this.txtPattern, "txtPattern");
			this.txtPattern.Name = "txtPattern";
			this.txtPattern.Leave += new System.EventHandler(this.txtPattern_Leave);
			// 
			// lblComment
			// 
			resources.ApplyResources(this.lblComment, "lblComment");
			this.lblComment.Name = "lblComment";
			// 
			// lblPattern
			// 
			resources.ApplyResources(this.lblPattern, "lblPattern");
			this.lblPattern.Name = "lblPattern";
			// 
			// tmrBlink
			// 
			this.tmrBlink.Interval = 1000;
			this.tmrBlink.Tick += new System.EventHandler(this.tmrBlink_Tick);
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Name = "btnExport";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// tmrOverlapCheck
			// 
			this.tmrOverlapCheck.Tick += new System.EventHandler(this.tmrOverlapCheck_Tick);
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// PatternEdit
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.txtPattern);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.lblPattern);
			this.Controls.Add(this.grdSteps);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PatternEdit";
			this.ShowInTaskbar = false;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PatternEdit_Closing);
			this.Load += new System.EventHandler(this.PatternEdit_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

        private void PatternEdit_Load(object sender, System.EventArgs e)
        {
			try
			{
                // Snapshots the name and comment in two pairs. The _prev fields track the last
                // accepted values for change detection, and the _orig fields keep the key name
                // that SaveDetails writes under.
                IsDirty = false;
                _prevName = txtPattern.Text;
                _prevComment = txtComment.Text;
                _origComment = txtComment.Text;
                _origPattern = txtPattern.Text;
                _allSteps.Clear();
				this.IsStepsLoading = true;
				Cursor.Current = Cursors.WaitCursor;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EDIT_STATUS_LOAD");
                // The handler gets its back-reference before any rows are built. SetGridProperties
                // must run before SetGridHeader, because the headers are written into the columns
                // it creates.
                _gridHandler.RefPatternEdit = this;
                SetGridProperties();
                SetGridHeader();
				this._newSteps = 0;
                // An empty or unknown pattern name closes the dialog at once; the finally block
                // still restores the cursor and the status bar.
                if (!PopulateData())
                {
                    this.Close();
                    return;
                }
				// The loaded count is taken out of the global TotalPatternSteps while the form is
				// open and added back in Closing. Limit checks can therefore use TotalPatternSteps
				// + _newSteps without counting this pattern twice.
				_newSteps = _allSteps.Count;
				_initialSteps = _newSteps;
				PatternCreation.TotalPatternSteps -= _initialSteps;
				// A blank row is appended after the loaded steps; ModifyStep treats a row with an
				// empty activation as a new step.
				_gridHandler.CreateBlankRow(this.grdSteps.RowsCount);
                _gridHandler.UpdateView();

                if (_blinkOnLoad)
                    LoadNextAndPreviousPatterns();                

                // The first overlap scan runs from this timer after Load returns rather than here,
                // and the timer then hands over to tmrBlink.
                tmrOverlapCheck.Start();
                
                grdSteps.ContextMenu = PatternEditCntxtMenu;
                _isDirty = false;
			}
			catch (Exception ex)
			{
				// Any exception is logged and leaves the form open with whatever rows were already
				// built. This includes a non-numeric playlist value that reaches int.Parse in the
				// read methods.
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_STEPS_LOAD");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
				this.IsStepsLoading = false;
				Cursor.Current = Cursors.Default;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_STATUS_DEFAULT");
            }
        }

		private void PatternEdit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Unsaved changes are detected three ways: the _isDirty field, a name that differs
				// from the last accepted one, or a comment that differs likewise.
				if (_isDirty || IsNameChanged() || IsCommentChanged())
				{
					DialogResult result;
					result = MessageBox.Show(AppUtil.GetMessage("MSG_PATTERN_EDIT_SAVE"),
						AppUtil.ApplicationName,
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button2);
					// No cancels the close and keeps the dialog open. Yes lets it close with
					// DialogResult.Cancel, and with nothing pending the result is OK.
					if (DialogResult.No == result)
					{
						e.Cancel = true;
						return;
					}
					else
					{
						this.DialogResult = DialogResult.Cancel;
					}
				}
				else
				{
					this.DialogResult = DialogResult.OK;
				}
                // Everything below runs only when the close goes ahead, because the No branch has
                // already returned.
                this.tmrBlink.Stop();
                this.OverlappedStepsCnt = 0;
                this.PatternOverlappedStepCnt = 0;
                this._blinkOnLoad = false;
                this._noOverlapStartTime = Pattern.MinStartTime;
                this._noOverlapEndTime = Pattern.MaxEndTime;
                // Returns this pattern's count to the global total. After a save, _initialSteps
                // already equals the saved count.
                PatternCreation.TotalPatternSteps += _initialSteps;
                _prevName = string.Empty;
                _prevComment = string.Empty;
                _origPattern = string.Empty;
                _origComment = string.Empty;


                _previousPattern = string.Empty;
                _nextPattern = string.Empty;

                _nextPatternSteps.Clear();
                _prevPatternSteps.Clear();
                _allSteps.Clear();
                tmrOverlapCheck.Stop();
            }
			catch (Exception ex)
			{
				Pattern.LogMsgStr(true, LogType.ERR, ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void mnuCut_Click(object sender, System.EventArgs e)
		{
			// Blinking is paused around each edit command and restarted after it.
			// CutSelectedStepsToClipBoard and DeleteRows also restart it themselves.
			StopBlink();
			Selection_ClipboardCut(sender, e);
			RestartBlink();
		}

		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			Selection_ClipboardCopy(sender, e);
		}

		private void mnuInsert_Click(object sender, System.EventArgs e)
		{
			StopBlink();
			InsertRow();
			RestartBlink();
		}

		private void mnuModify_Click(object sender, System.EventArgs e)
		{
            // Row 0 is the header. The focused data row is edited, or becomes a new step if it is
            // blank.
            SourceGrid2.Position cell = this.grdSteps.FocusCellPosition;
			if (cell.Row > 0)
			{
				ModifyStep(cell.Row);
			}
        }

		private void mnuExportToCSV_Click(object sender, System.EventArgs e)
		{
			ExportToCSV();
		}

		private void tmrBlink_Tick(object sender, System.EventArgs e)
		{
            // With nothing flagged, UpdateView restores the normal cell appearance and the blink
            // phase stays as it was.
            if (OverlappedStepsCnt == 0 && PatternOverlappedStepCnt == 0 )
            {
                _gridHandler.UpdateView();
                return;
            }

			// Only the shared model's colour changes here; ApplyBlinkBehavior decides which cells
			// use the model.
			if (BlinkOk)	BlinkModel.BackColor = OverlapBlinkColor1;
			else			BlinkModel.BackColor = OverlapBlinkColor2;
            				
	        // && binds tighter than ||. Cells are reassigned when this pattern has internal
	        // overlaps, or when a neighbour overlap exists and BlinkOnLoad is set.
	        if (OverlappedStepsCnt > 0 || PatternOverlappedStepCnt > 0 && BlinkOnLoad)
                ApplyBlinkBehavior();
                			
			BlinkOk = !BlinkOk;
		}

		private void Selection_ClearCells(object sender, System.EventArgs e)
		{
			DeleteRows();
		}

		private void Selection_ClipboardCopy(object sender, System.EventArgs e)
		{
			// The Copy, Cut and Paste wrappers only add the wait cursor and log failures. The work
			// is done in CopyToClipBoard, CutSelectedStepsToClipBoard and PasteStepsFromClipBoard.
			try
			{
				Cursor.Current = Cursors.WaitCursor;
                CopyToClipBoard();
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_COPY");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void Selection_ClipboardCut(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
                CutSelectedStepsToClipBoard();
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_COPY");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
        }
        
        private void Selection_ClipboardPaste(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
                PasteStepsFromClipBoard();
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_PASTE");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}		

		private void mnuPaste_Click(object sender, System.EventArgs e)
		{
			StopBlink();
			Selection_ClipboardPaste(sender, e);
			RestartBlink();
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			StopBlink();
			Selection_ClearCells(sender, e);
			RestartBlink();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
                Cursor.Current = Cursors.WaitCursor;
                // Order matters. The overlap question comes first, so declining it leaves
                // everything unchanged; SaveDetails then validates name and comment and writes.
                // Either false return keeps the dialog open.
                if (!SaveWithOverlap())
                    return;
                _gridHandler.UpdateView();
                if (!SaveDetails())
                    return;
                // The saved count becomes the count that Closing returns to the global total.
                // Clearing _isDirty lets Close pass without the unsaved-changes prompt.
                _initialSteps = _newSteps;
				this._isDirty = false;
				this.DialogResult = DialogResult.OK;
                this.Close();
            }
			catch (Exception ex)
			{
                Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_EDIT_SAVE");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
                Cursor.Current = Cursors.Default;
			}
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			ExportToCSV();
		}

		private void grdSteps_CellGotFocus(object sender, PositionCancelEventArgs e)
		{
            AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EDIT_GRID_TOOLTIP");
		}

		private void PatternEditCntxtMenu_Popup(object sender, System.EventArgs e)
		{
            // Paste depends only on the form-local clipboard, while Cut, Copy and Delete need a
            // selected row that has an activation.
            if (ClipBoard.Count > 0)
                mnuPaste.Enabled = true;
            else
                mnuPaste.Enabled = false;

            EnableEditMenuItems(false);
			try
			{				
                if (IsSelectedRows() && IsSelectedRowsContainsData())
                {
                    EnableEditMenuItems(true);               
                }
			}
			catch (Exception ex)
			{
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
		}

        #region SelectionBehaviour
        
        private void Selection_SelectionChange(object sender, SourceGrid2.SelectionChangeEventArgs e)
        {
            // An empty range leaves the menu as it was; otherwise the same rule as the popup
            // handler applies.
            if (e.Range.RowsCount == 0)
                return;
            if (IsSelectedRows() && IsSelectedRowsContainsData())
            {
                EnableEditMenuItems(true);
            }
            else
            {
                EnableEditMenuItems(false);
            }
        }

        #endregion

        #region Import and Export Methods

        private void btnImport_Click(object sender, System.EventArgs e)
        {
            ImportFromCSV();
        }

        #endregion

        #region Methods
        
        //Sets properties of the grid
        //OnLoad of the form set the properties of the grid.
        private void SetGridProperties()
        {
            // Eleven columns, one for each PtnEditGrd value set below. Two columns are 40 pixels,
            // five take 15% and two take 10% of (grid width − 70), which is 95% of that remainder.
            // arrObjectRef and overlap have width 0 and act as hidden storage. Example: a
            // 570-pixel grid gives 500 × 15 / 100 = 75 pixels per 15% column.
            this.grdSteps.ColumnsCount = 11;
            this.grdSteps.RowsCount = 1;
            this.grdSteps.FixedRows = 1;
            this.grdSteps.FixedColumns = 1;
            this.grdSteps.Columns[(int)PtnEditGrd.stepNo].Width = 40;
            this.grdSteps.Columns[(int)PtnEditGrd.EditLink].Width = 40;
            this.grdSteps.Columns[(int)PtnEditGrd.startTime].Width = ((this.grdSteps.Width - 70) * 15) / 100;
            this.grdSteps.Columns[(int)PtnEditGrd.endTime].Width = ((this.grdSteps.Width - 70) * 15) / 100;
            this.grdSteps.Columns[(int)PtnEditGrd.activation].Width = ((this.grdSteps.Width - 70) * 15) / 100;
            this.grdSteps.Columns[(int)PtnEditGrd.replayCount].Width = ((this.grdSteps.Width - 70) * 15) / 100;
            this.grdSteps.Columns[(int)PtnEditGrd.volume].Width = ((this.grdSteps.Width - 70) * 10) / 100;
            this.grdSteps.Columns[(int)PtnEditGrd.repeatInterval].Width = ((this.grdSteps.Width - 70) * 15) / 100;
            this.grdSteps.Columns[(int)PtnEditGrd.shuffle].Width = ((this.grdSteps.Width - 70) * 10) / 100;
            this.grdSteps.Columns[(int)PtnEditGrd.arrObjectRef].Width = 0;
            this.grdSteps.Columns[(int)PtnEditGrd.overlap].Width = 0;
            
            this.grdSteps.Columns[(int)PtnEditGrd.EditLink].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.startTime].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.endTime].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.activation].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.replayCount].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.volume].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.repeatInterval].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.shuffle].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.arrObjectRef].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdSteps.Columns[(int)PtnEditGrd.overlap].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

            // Selection is by whole rows with multi-selection off, so DeleteRows and
            // IsSelectedRowsContainsData read it as one range from Selection.GetRange.
            this.grdSteps.Selection.SelectionMode = GridSelectionMode.Row;
            this.grdSteps.Selection.EnableMultiSelection = false;
        }


        /// <summary>
        /// sets the header values for the grid columns
        /// </summary>
        private void SetGridHeader()
        {
            //Setting the HEADER Values on the Grid
            
            this.grdSteps[0, (int)PtnEditGrd.stepNo] = new SourceGrid2.Cells.Real.Header(
                            AppUtil.GetMessage("ID_PATTERN_SLNO"),
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            // The headers sit in row 0. The edit-link column and the two hidden storage columns
            // get empty captions.
            this.grdSteps[0, (int)PtnEditGrd.EditLink] = new SourceGrid2.Cells.Real.Header(
                            "",
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.startTime] = new SourceGrid2.Cells.Real.Header(
                            AppUtil.GetMessage("ID_PATTERN_STARTTIME"),
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.endTime] = new SourceGrid2.Cells.Real.Header(
                            AppUtil.GetMessage("ID_PATTERN_ENDTIME"),
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.activation] = new SourceGrid2.Cells.Real.Header(
                            AppUtil.GetMessage("ID_PATTERN_ACTIVATION"),
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.replayCount] = new SourceGrid2.Cells.Real.Header(
                            AppUtil.GetMessage("ID_PATTERN_REPLAY"),
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.repeatInterval] = new SourceGrid2.Cells.Real.Header(
                            AppUtil.GetMessage("ID_PATTERN_REPEAT_INT"),
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.shuffle] = new SourceGrid2.Cells.Real.Header(
                            AppUtil.GetMessage("ID_PATTERN_SHUFFLE"),
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.volume] = new SourceGrid2.Cells.Real.Header(
                            AppUtil.GetMessage("ID_PATTERN_VOLUME"),
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.arrObjectRef] = new SourceGrid2.Cells.Real.Header(
                            "",
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);

            this.grdSteps[0, (int)PtnEditGrd.overlap] = new SourceGrid2.Cells.Real.Header(
                            "",
                            this._gridHandler.ColHeaderModel,
                            this._gridHandler.ColumnBehavior);
        }

        //Fills up the data in the Grid
		private bool PopulateData()
		{
			// Returns false for an empty name, or for one whose GetKeys result is null, and Load
			// then closes. An empty key list is a blank pattern, handled by the blank row that
			// Load appends.
			if (this.txtPattern.Text.Length == 0)
			{
				// Illegal Pattern Name
				MessageBox.Show(AppUtil.GetMessage("ID_ILLEGAL_PATTERN"),
								AppUtil.ApplicationName,
								MessageBoxButtons.OK,
								MessageBoxIcon.Stop);
				return false;
			}

            String[] pattKeys = PatternCreation.AllPatterns.Patterns.GetKeys(this.txtPattern.Text);
			
			if (pattKeys == null)
			{
				MessageBox.Show(AppUtil.GetMessage("ID_ILLEGAL_PATTERN"),
					AppUtil.ApplicationName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Stop);
				return false;	
			}
			else if (pattKeys.Length == 0)
			{
				// Blank Pattern
				// Just create a row in grid.
				// Not being done in this method
				// Being done in out side this method	
				return true;
			}
	
	
            // Loads over the full day window, sorted by start time and added to the grid, so the
            // grid rows and _allSteps start out in the same order.
            LoadPattern(
                        this.txtPattern.Text,
                        ref this._allSteps,
                        Pattern.MinStartTime,
                        Pattern.MaxEndTime,
                        true,
                        SortOnField.StartTime,
                        true);

            return true;
        }

		public void LoadPattern(string patternName, ref ArrayList collection, PatternClock startTime, PatternClock endTime, bool sort, SortOnField sortField, bool addToGrid)
		{
            // A null or empty name returns without clearing the collection.
            if (patternName == null)
                return;
            if (patternName.Length == 0)
                return;

            // The collection is refilled from scratch: CM steps first, then BGM, then relay, each
            // read by its 1-based index within its type. Every call here passes sort as true, so
            // each step lands at its binary-search position (grid row = position + 1) and the
            // types end up interleaved by time. The ctr − 1 row index is then ignored.
            collection.Clear();

            int count = Pattern.NumberOfSteps(patternName, ActivationType.Cm);
			for (int ctr = 1; ctr <= count; ctr++)
			{
                StepData step = new StepData();
                // A step that fails to read is skipped and one outside the window is dropped;
                // later indices are still read.
                if (ReadChimeStepFromPatternFile(patternName, ctr, ref step))
                {                    
                    if (step != null)
                    {
                        if (!StepIsInTimeRange(step, startTime, endTime))
                            step = null;
                        else
                            InsertStep(step, ref collection, sortField, addToGrid,
                                        ctr - 1, true, sort);
                    }
                }
			}
				

			count = Pattern.NumberOfSteps(patternName, ActivationType.Bgm);
			for (int ctr = 1; ctr <= count; ctr++)
			{
				StepData step = new StepData();
				if (ReadMusicStepFromPatternFile(patternName, ctr, ref step))
				{
					if (step != null)
					{
                        if (!StepIsInTimeRange(step, startTime, endTime))
                            step = null;
                        else
                        {
                            InsertStep(step, ref collection, sortField, addToGrid,
                                        ctr - 1, true, sort);
                        }
					}
				}
			}

			count = Pattern.NumberOfSteps(patternName, ActivationType.Relay);
			for (int ctr = 1; ctr <= count; ctr++)
			{
				StepData step = new StepData();
				if (ReadMakeStepFromPatternFile(patternName, ctr, ref step))
				{
					if (step != null)
					{
                        if (!StepIsInTimeRange(step, startTime, endTime))
                            step = null;
                        else
                        {
                            InsertStep(step, ref collection, sortField, addToGrid,
                                        ctr - 1, true, sort);
                        }
					}
				}
			}
		}

        private bool ReadChimeStepFromPatternFile(string ptn, int index, ref StepData step)
        {
            // Fills step from the CM keys of pattern ptn at the 1-based index. It returns true
            // only when both a start time and a playlist number are present; missing values are
            // logged and leave step unchanged.
            bool retVal = false;
            if (ptn == null)
                return retVal;
            if (ptn.Length == 0)
                return retVal;
            if (index <= 0)
                return retVal;
            if (step == null)
                return retVal;

            // Start Time
            #region Start Time
            string time = string.Empty;
            PatternClock tim = null;

            string endtime = string.Empty;
            PatternClock endtim = null;

            string playlist = string.Empty;
            string activation = string.Empty;
            string replay = string.Empty;
            string volume = string.Empty;
            string shuffle = string.Empty;
            string repeatInterval = string.Empty;

            bool storeEndTime = false;

            time = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                    _refPatternCreation.GetStartTimeKey(ActivationType.Cm, index));
            if (time == null)
            {
                Pattern.LogMsgId(false, LogType.ERR,
                    string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_STARTTIME_NOT_FOUND"), index));
            }
            else if (time.Length == 0)
            {
                Pattern.LogMsgId(false, LogType.ERR, 
                    string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_STARTTIME_NOT_FOUND"), index));
            }
            else
            {
                #region End Time
                tim = PatternClock.Convert(time);
                playlist = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                        _refPatternCreation.GetPlaylistKey(ActivationType.Cm, index));
                if (playlist == null)
                {
                    Pattern.LogMsgId(false, LogType.ERR, 
                        string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_PLAYLIST_NOT_FOUND"), index));
                }
                else if (playlist.Length == 0)
                {
                    Pattern.LogMsgId(false, LogType.ERR, 
                        string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_PLAYLIST_NOT_FOUND"), index));
                }
                else
                {
                    // int.Parse throws on a non-numeric playlist value, and nothing in this method
                    // catches it. CM activations use a two-digit number, so playlist 7 becomes the
                    // CM prefix followed by 07.
                    activation = PrefixActivationType(ActivationType.Cm, int.Parse(playlist));
                    
                    endtime = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                    _refPatternCreation.GetEndTimeKey(ActivationType.Cm, index));
                    // Without a stored end time the step runs in replay-count mode. A provisional
                    // end of start plus PatternClock.Add(1) is kept for overlap checks, but
                    // StoreEndTime stays false, so the end is neither shown in the grid nor saved.
                    if (endtime == null)
                    {
                        endtim = new PatternClock(tim);
                        endtim.Add(1);
                        endtime = endtim.GetString();
                        storeEndTime = false;
                    }
                    else if (endtime.Length == 0)
                    {
                        endtim = new PatternClock(tim);
                        endtim.Add(1);
                        endtime = endtim.GetString();
                        storeEndTime = false;
                    }
                    else
                    {
                        storeEndTime = true;
                        endtim = PatternClock.Convert(endtime);
                    }
                    // The replay count is read only in replay-count mode and falls back to
                    // Pattern.DefaultRepeatMode when absent or empty. With a stored end time it
                    // stays empty.
                    if (storeEndTime == false)
                    {
                        replay = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                                _refPatternCreation.GetRepeatModeKey(ActivationType.Cm, index));
                        if (replay == null)
                            replay = Pattern.DefaultRepeatMode.ToString();
                        if (replay.Length == 0)
                            replay = Pattern.DefaultRepeatMode.ToString();
                    }
                    // Volume belongs to the playlist entry, not the step. It is read from the
                    // entry named by the number formatted with PlIdToStrFmt.
                    int pNum = int.Parse(playlist);
                    volume = PatternCreation.Plays.PlayList.GetValue(pNum.ToString(PlayList.PlIdToStrFmt),
                                                PlayList.PlVolumeKey);
                    step.StartTime = time;
                    step.EndTime = endtime;
                    step.Activation = activation;
                    step.ReplayCnt = replay;
                    step.Volume = volume;
                    step.StartTimeClk = tim;
                    step.EndTimeClk = endtim;
                    step.StoreEndTime = storeEndTime;
                    // CM steps carry no shuffle or repeat interval, so both stay empty.
                    step.Shuffle = shuffle;
                    step.RepeatInterval = repeatInterval;
                    retVal = true;
                }
                #endregion
            }
            #endregion
            return retVal;
        }

        private bool ReadMusicStepFromPatternFile(string ptn, int index, ref StepData step)
        {
            bool retVal = false;
            if (ptn == null)
                return retVal;
            if (ptn.Length == 0)
                return retVal;
            if (index <= 0)
                return retVal;
            if (step == null)
                return retVal;

            // Start Time
            #region Start Time
            string time = string.Empty;
            string endtime = string.Empty;
            PatternClock tim = null;
            PatternClock endtim = null;
            string playlist = string.Empty;
            string activation = string.Empty;
            string replay = string.Empty;
            string volume = string.Empty;
            // Unlike CM, shuffle and repeat interval start from the pattern defaults.
            string shuffle = Pattern.DefaultShuffle;
            string repeatInterval = Pattern.DefaultRepeatInt;

            bool storeEndTime = false;

            time = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                    _refPatternCreation.GetStartTimeKey(ActivationType.Bgm, index));

            if (time == null)
            {
                Pattern.LogMsgId(false, LogType.ERR, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_STARTTIME_NOT_FOUND"), index));
            }
            else if (time.Length == 0)
            {
                Pattern.LogMsgId(false, LogType.ERR, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_STARTTIME_NOT_FOUND"), index));
            }
            else
            {
                tim = PatternClock.Convert(time);
                playlist = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                    _refPatternCreation.GetPlaylistKey(ActivationType.Bgm, index));
                if (playlist == null)
                {
                    Pattern.LogMsgId(false, LogType.ERR,
                        string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_PLAYLIST_NOT_FOUND"), index));
                }
                else if (playlist.Length == 0)
                {
                    Pattern.LogMsgId(false, LogType.ERR,
                        string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_PLAYLIST_NOT_FOUND"), index));
                }
                else
                {
                    #region End Time storeEndTime
                    // The stored BGM number is used as-is for the volume lookup and then reduced
                    // by 500 for display; ExtractActivationNumber adds the 500 back when saving.
                    // Example: stored 503 reads the volume of entry 503 and displays the BGM
                    // prefix followed by 003.
                    int pNum = int.Parse(playlist);
                    volume = PatternCreation.Plays.PlayList.GetValue(pNum.ToString(PlayList.PlIdToStrFmt),
                                                PlayList.PlVolumeKey);

                    // A missing volume becomes empty text here, whereas the CM reader keeps
                    // whatever GetValue returned.
                    if (volume == null)
                        volume = string.Empty;
                    pNum -= 500;
                    playlist = pNum.ToString();
                    activation = PrefixActivationType(ActivationType.Bgm, int.Parse(playlist));
                    
                    endtime = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                            _refPatternCreation.GetEndTimeKey(ActivationType.Bgm, index));
                    if (endtime == null)
                    {
                        endtim = new PatternClock(tim);
                        endtim.Add(1);
                        endtime = endtim.GetString();
                        storeEndTime = false;
                    }
                    else if (endtime.Length == 0)
                    {
                        endtim = new PatternClock(tim);
                        endtim.Add(1);
                        endtime = endtim.GetString();
                        storeEndTime = false;
                    }
                    else
                    {
                        storeEndTime = true;
                        endtim = PatternClock.Convert(endtime);
                    }
                    if (storeEndTime == false)
                    {
                        replay = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                                _refPatternCreation.GetRepeatModeKey(ActivationType.Bgm, index));
                        if (replay == null)
                            replay = Pattern.DefaultRepeatMode.ToString();
                        if (replay.Length == 0)
                            replay = Pattern.DefaultRepeatMode.ToString();
                    }
                    #endregion

                    // Repeat Interval
                    #region Repeat Interval
                    repeatInterval = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                            _refPatternCreation.GetRepeatIntKey(ActivationType.Bgm, index));
                    // A null repeat interval takes the default, but an empty one is kept as empty,
                    // unlike shuffle below.
                    if (repeatInterval == null)
                        repeatInterval = Pattern.DefaultRepeatInt;
                    #endregion

                    #region Shuffle
                    shuffle = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                                    _refPatternCreation.GetShuffleKey(ActivationType.Bgm, index));
                    if (shuffle == null)
                        shuffle = Pattern.DefaultShuffle;
                    else if (shuffle.Length == 0)
                        shuffle = Pattern.DefaultShuffle;
                    #endregion

                    #region Set Step Info in struct

                    step.StartTime = time;
                    step.EndTime = endtime;
                    step.Activation = activation;
                    step.ReplayCnt = replay;
                    step.Volume = volume;
                    step.StartTimeClk = tim;
                    step.EndTimeClk = endtim;
                    step.StoreEndTime = storeEndTime;
                    step.Shuffle = shuffle;
                    step.RepeatInterval = repeatInterval;
                    #endregion
                    retVal = true;
                }
            }
            #endregion

            return retVal;
        }

        private string PrefixActivationType(ActivationType act, int activationNum)
        {
            // Builds the displayed activation text. CM numbers are padded to two digits, BGM
            // numbers to three, and relay numbers are not padded. Example: (Bgm, 3) gives the BGM
            // prefix plus 003, and (Relay, 3) gives the make prefix plus 3. Any other type yields
            // an empty string.
            string parsedAct = string.Empty;

            switch (act)
            {
                case ActivationType.Cm:
                    parsedAct = string.Format("{0}{1:00}", Pattern.ActivationCM, activationNum);
                    break;
                case ActivationType.Bgm:
                    parsedAct = string.Format("{0}{1:000}", Pattern.ActivationBGM, activationNum);
                    break;
                case ActivationType.Relay:
                    parsedAct = string.Format("{0}{1}", Pattern.ActivationMake, activationNum);
                    break;
            }
            return parsedAct;
        }

        private ActivationType ExtractActivationType(string activation)
        { 
            // Tested in this order: make prefix, then BGM prefix. Every other string, including an
            // empty one, counts as CM.
            if (activation.StartsWith(Pattern.ActivationMake))
                return ActivationType.Relay;
            else if (activation.StartsWith(Pattern.ActivationBGM))
                return ActivationType.Bgm;
            else
                return ActivationType.Cm;
        }

        private int ExtractActivationNumber(ActivationType type, string activation)
        {
            // Inverse of PrefixActivationType, used when saving. It strips the prefix and parses
            // the rest, adding 500 for BGM so the number matches what ReadMusicStepFromPatternFile
            // subtracted; the BGM prefix plus 003 gives 503. A prefix mismatch returns 0, and a
            // non-numeric remainder throws from int.Parse.
            int activationNumber = 0;

            switch (type)
            {
                case ActivationType.Cm:
                    if (activation.StartsWith(Pattern.ActivationCM))
                    {
                        activationNumber = int.Parse(activation.Substring(Pattern.ActivationCM.Length));
                    }
                    break;

                case ActivationType.Bgm:
                    if (activation.StartsWith(Pattern.ActivationBGM))
                    {
                        activationNumber = int.Parse(activation.Substring(Pattern.ActivationBGM.Length)) + 500;
                    }
                    break;
                
                case ActivationType.Relay:
                    if (activation.StartsWith(Pattern.ActivationMake))
                    {
                        activationNumber = int.Parse(activation.Substring(Pattern.ActivationMake.Length));
                    }
                    break;
            }
            return activationNumber;
        }

        private bool ReadMakeStepFromPatternFile(string ptn, int index, ref StepData step)
        {
            // Relay steps need a start time, an end time and a number. There is no replay-count
            // mode, so a missing end time is an error rather than a default. Failures are written
            // straight to ErrorLog.
            bool retVal = false;
            if (ptn == null)
                return retVal;
            if (ptn.Length == 0)
                return retVal;
            if (index <= 0)
                return retVal;
            if (step == null)
                return retVal;

            // Start Time
            #region Start Time
            string time = string.Empty;
            string endtime = string.Empty;
            PatternClock tim = null;
            PatternClock endtim = null;
            string stepNum = string.Empty;
            string activation = string.Empty;

            time = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                        _refPatternCreation.GetStartTimeKey(ActivationType.Relay, index));
            if (time == null)
            {
                ErrorLog.Write(LogType.ERR,
                    string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKE_STARTTIME_NOT_FOUND"), index));
            }
            else if (time.Length == 0)
            {
                ErrorLog.Write(LogType.ERR,
                    string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKE_STARTTIME_NOT_FOUND"), index));
            }
            else
            {
                tim = PatternClock.Convert(time);
                #region End Time
                endtime = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                            _refPatternCreation.GetEndTimeKey(ActivationType.Relay, index));
                if (endtime == null)
                {
                    ErrorLog.Write(LogType.ERR,
                        string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKE_ENDTIME_NOT_FOUND"), index));
                }
                else if (endtime.Length == 0)
                {
                    ErrorLog.Write(LogType.ERR,
                        string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKE_ENDTIME_NOT_FOUND "), index));
                }
                else
                {
                    endtim = PatternClock.Convert(endtime);

                    stepNum = PatternCreation.AllPatterns.Patterns.GetValue(ptn,
                                _refPatternCreation.GetPlaylistKey(ActivationType.Relay, index));
                    if (stepNum == null)
                    {
                        ErrorLog.Write(LogType.ERR,
                            string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKENUM_NOT_FOUND"), index));
                    }
                    else if (stepNum.Length == 0)
                    {
                        ErrorLog.Write(LogType.ERR,
                            string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKENUM_NOT_FOUND"), index));
                    }
                    else
                    {
                        // The relay number is appended as stored, without parsing or padding, and
                        // no volume, replay or shuffle is set for relay steps.
                        activation = string.Format("{0}{1}", Pattern.ActivationMake, stepNum);
                        step.StartTime = time;
                        step.EndTime = endtime;
                        step.Activation = activation;
                        step.StartTimeClk = tim;
                        step.EndTimeClk = endtim;
                        retVal = true;
                    }
                }
                #endregion
            }
            #endregion

            return retVal;
        }

        private bool StepIsInTimeRange(StepData step, PatternClock startTime, PatternClock endTime)
        {
            // A step is kept when its start, or its end if it has one, lies inside [startTime,
            // endTime] inclusive. Example: with a window starting at 23:00, a step from 22:50 to
            // 23:10 is kept because of its end.
            if (step.EndTimeClk != null)
            {
                if ((step.StartTimeClk >= startTime && step.StartTimeClk <= endTime) ||
                     (step.EndTimeClk <= endTime && step.EndTimeClk >= startTime))
                {
                    return true;
                }
            }
            else if (step.StartTimeClk >= startTime && step.StartTimeClk <= endTime)
                return true;
            return false;
        }
        
        private int InsertStep(StepData step, ref ArrayList collection,
            SortOnField sortField, bool addToGrid, int rowIndex,
            bool createNewRow, bool sorted)
        {
            // Returns the collection index used, or -1 in these cases: the step or collection is
            // null, the collection already holds Pattern.MaxStepsInOnePattern steps, or the sort
            // field is neither start nor end time.
            int itemIndex = -1;
            if (step == null)
                return itemIndex;
            if (collection == null)
                return itemIndex;
            if (collection.Count >= Pattern.MaxStepsInOnePattern)
                return itemIndex;

            // Sorting on end time uses EndTimeClk. Every other field uses StartTimeClk, and
            // GetInsertPosInCollection rejects fields it does not handle.
            if(sortField == SortOnField.EndTime)
                itemIndex = GetInsertPosInCollection(
                   collection, step.EndTimeClk, sortField);
            else
                itemIndex = GetInsertPosInCollection(
                    collection, step.StartTimeClk, sortField);
            if (itemIndex >= 0)
            {
                 collection.Insert(itemIndex, step);
                 if (addToGrid)
                 {
                     // With sorted set, the grid row follows the collection position shifted past
                     // the header row. Otherwise the caller's rowIndex is used, which is how
                     // pastes keep their target row while _allSteps stays sorted.
                     if(sorted)
                        AddStepToGrid(ref step, itemIndex + 1, createNewRow, itemIndex);
                     else
                        AddStepToGrid(ref step, rowIndex, createNewRow, itemIndex);
                 }

            }
            return itemIndex;
        }

        private int GetInsertPosInCollection(ArrayList collection, PatternClock time, SortOnField sortField)
        {
            // Binary search for the first position whose key is strictly later than time, so a new
            // step goes after equal keys. Example: starts [10:00, 11:00, 11:00, 12:00] and time
            // 11:00: m=1 gives L=2, m=2 gives L=3, m=3 gives R=2, so the result is 3.
            if (collection.Count == 0)
                return 0;

            int L = 0;
            int R = collection.Count - 1;
            int m = 0;

            int insertPos = 0;

            switch (sortField)
            {
                case SortOnField.StartTime:
                    // A single element needs no loop (m is still 0): the step is inserted before
                    // it only when its key is later.
                    if (collection.Count == 1)
                    {
                        if (((StepData)collection[m]).StartTimeClk > time)
                            insertPos = 0;
                        else
                            insertPos = 1;
                        return insertPos;
                    }
                    while (L <= R) 
                    {
                        m = (int)System.Math.Floor((L + R) / 2.0d);
                        if (time >= ((StepData)collection[m]).StartTimeClk)
                            L = m + 1;
                        else
                            R = m - 1;
                    }
                    insertPos = L;    
                    break;

                case SortOnField.EndTime:
                    if (collection.Count == 1)
                    {
                        if (((StepData)collection[m]).EndTimeClk > time)
                            insertPos = 0;
                        else
                            insertPos = 1;
                        return insertPos;
                    }
                    while (L <= R) 
                    {
                        m = (int)System.Math.Floor((L + R) / 2.0d);
                        if (time >= ((StepData)collection[m]).EndTimeClk)
                            L = m + 1;
                        else
                            R = m - 1;
                    }
                    insertPos = L;    
                    break;

                // An unsupported sort field returns -1, which InsertStep treats as failure.
                default:
                    insertPos = -1;
                    break;
            }
            return insertPos;
        }

		private void AddStepToGrid(ref StepData theStep, int pos, bool createNewRow, int arrIndex)
		{
            // Returns without touching the grid when RowsCount exceeds MaxStepsInOnePattern plus
            // the header rows. With createNewRow false, the row at pos must already exist, and its
            // cells are replaced.
            if (this.grdSteps.RowsCount > Pattern.MaxStepsInOnePattern + this.grdSteps.FixedRows)
                return;

			if (createNewRow)
			{
				this.grdSteps.Rows.Insert(pos);
			}

            // Each visible cell gets _gridHandler as its behaviour so that its events reach the
            // shared handler. The edit link also opens ModifyStep for its row.
            this.grdSteps[pos, (int)PtnEditGrd.stepNo] = new SourceGrid2.Cells.Real.Header(pos,
                                             this._gridHandler.RowHeaderModel, this._gridHandler.FixedModel);
            this.grdSteps[pos, (int)PtnEditGrd.stepNo].Behaviors.Add(this._gridHandler);

            grdSteps[pos, (int)PtnEditGrd.EditLink] = new SourceGrid2.Cells.Real.Link(AppUtil.GetMessage("ID_PATTERN_EDIT_LINK"));

            grdSteps[pos, (int)PtnEditGrd.EditLink].Behaviors.Add(_gridHandler);
			((SourceGrid2.Cells.Real.Link)(grdSteps[pos, (int)PtnEditGrd.EditLink])).Click += new SourceGrid2.PositionEventHandler(this.LblPatternStepEdit_Clicked);
			grdSteps[pos, (int)PtnEditGrd.startTime] = new SourceGrid2.Cells.Real.Cell(theStep.StartTime);
			grdSteps[pos, (int)PtnEditGrd.startTime].Behaviors.Add(this._gridHandler);
            // End time and replay count are exclusive in the grid. A stored end time shows with an
            // empty replay cell, and replay-count mode shows the reverse.
            if (theStep.StoreEndTime)
            {
                grdSteps[pos, (int)PtnEditGrd.endTime] = new SourceGrid2.Cells.Real.Cell(theStep.EndTime);
				grdSteps[pos, (int)PtnEditGrd.replayCount] = new SourceGrid2.Cells.Real.Cell(string.Empty);
            }
            else
            {
                grdSteps[pos, (int)PtnEditGrd.endTime] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				grdSteps[pos, (int)PtnEditGrd.replayCount] = new SourceGrid2.Cells.Real.Cell(theStep.ReplayCnt);
            }
			grdSteps[pos, (int)PtnEditGrd.replayCount].Behaviors.Add(_gridHandler);
            grdSteps[pos, (int)PtnEditGrd.endTime].Behaviors.Add(this._gridHandler);

			grdSteps[pos, (int)PtnEditGrd.repeatInterval] = new SourceGrid2.Cells.Real.Cell(theStep.RepeatInterval);
			grdSteps[pos, (int)PtnEditGrd.repeatInterval].Behaviors.Add(_gridHandler);
            grdSteps[pos, (int)PtnEditGrd.activation] = new SourceGrid2.Cells.Real.Cell(theStep.Activation);
			grdSteps[pos, (int)PtnEditGrd.activation].Behaviors.Add(this._gridHandler);			
			
			// Relay rows never show shuffle. Other rows show the localised off text only for
			// Pattern.ShuffleOff, the on text for any other non-empty value, and nothing when the
			// value is empty.
			if (ExtractActivationType(theStep.Activation) == ActivationType.Relay)
			{
				grdSteps[pos, (int)PtnEditGrd.shuffle] = new SourceGrid2.Cells.Real.Cell(string.Empty);
			}
			else
			{
				if (theStep.Shuffle == null)
				{
					grdSteps[pos, (int)PtnEditGrd.shuffle] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				}
				else if (theStep.Shuffle.Length == 0)
				{				
					grdSteps[pos, (int)PtnEditGrd.shuffle] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				}					
				else if (theStep.Shuffle.CompareTo(Pattern.ShuffleOff) == 0)
					grdSteps[pos, (int)PtnEditGrd.shuffle] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_PATTERN_SHUFFLE_OFF"));
				else
					grdSteps[pos, (int)PtnEditGrd.shuffle] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_PATTERN_SHUFFLE_ON"));
			}
			grdSteps[pos, (int)PtnEditGrd.shuffle].Behaviors.Add(this._gridHandler);
			grdSteps[pos, (int)PtnEditGrd.volume] = new SourceGrid2.Cells.Real.Cell(theStep.Volume);
			grdSteps[pos, (int)PtnEditGrd.volume].Behaviors.Add(this._gridHandler);

            // The hidden columns carry the StepData itself and the overlap flag, which is false
            // until a scan runs. RowRef lets the step find its row index even after rows move.
            grdSteps[pos, (int)PtnEditGrd.arrObjectRef] = new SourceGrid2.Cells.Real.Cell(theStep);
            grdSteps[pos, (int)PtnEditGrd.overlap] = new SourceGrid2.Cells.Real.Cell(false);
			theStep.RowRef = this.grdSteps.Rows[pos];
        }

		private void LblPatternStepEdit_Clicked(object sender, SourceGrid2.PositionEventArgs e)
		{
			this.ModifyStep(e.Position.Row);
		}

		private void LoadNextAndPreviousPatterns()
		{
			// Only the part of each neighbour that can cross midnight is kept. The previous
			// pattern is sorted by end, so its last entry ends latest; the next pattern is sorted
			// by start, so its first entry starts earliest. Neither goes into the grid.
			if (this._previousPattern.Length > 0)
				LoadPattern(this._previousPattern, ref this._prevPatternSteps,
							PatternCreation.MaxOneDayClock, Pattern.MaxEndTime,
							true, SortOnField.EndTime, false);
			if (this._nextPattern.Length > 0)
				LoadPattern(this._nextPattern, ref this._nextPatternSteps,
							Pattern.MinStartTime, PatternCreation.MaxOverlapOnNextDayClock,
							true, SortOnField.StartTime, false);
		}

		private void ExportData(string fileName)
		{
			// Writes the file in this order: the pattern name plus the comment when there is one,
			// then the seven column captions, then one line per non-blank grid row in grid order.
			// ImportCSVData reads the same layout with two header lines.
			CSVFile csvFile = new CSVFile();
			csvFile.Create(fileName);

			// Pattern name and comment
			string[] line = null;
			if (this.txtComment.Text.Length == 0)
			{
				line = new string[1];
			}
			else
			{
				line = new string[2];
				line[1] = this.txtComment.Text;
			}
			line[0] = this.txtPattern.Text;
            csvFile.Add(line);
			line = null;

            line = new string[7];
			line[0] = AppUtil.GetMessage("ID_PATTERN_STARTTIME");
			line[1] = AppUtil.GetMessage("ID_PATTERN_ENDTIME");
			line[2] = AppUtil.GetMessage("ID_PATTERN_ACTIVATION");
			line[3] = AppUtil.GetMessage("ID_PATTERN_REPLAY");
			line[4] = AppUtil.GetMessage("ID_PATTERN_VOLUME");
			line[5] = AppUtil.GetMessage("ID_PATTERN_REPEAT_INT");
			line[6] = AppUtil.GetMessage("ID_PATTERN_SHUFFLE");
            csvFile.Add(line);

			if (NoData())
			{
				csvFile.Close();
				return;
			}
			
			// Relay rows write only start, end and activation, while CM and BGM rows fill seven
			// fields. The same arrays are reused for every row.
			string[] cm_line = new string[Pattern.CMFields];
			string[] make_line = new string[Pattern.MakeFields];
			for (int ctr = 1; ctr < this.grdSteps.RowsCount; ctr++)
			{
				string activation = this.grdSteps[ctr, (int)PtnEditGrd.activation].DisplayText;
				if (activation.Length == 0)
					continue;
				// Times and the repeat interval are prefixed with the ID_CSV_QUOTE text. On
				// import, a first character that is not a digit is dropped again.
				string quote = string.Empty;
				quote = AppUtil.GetMessage("ID_CSV_QUOTE");
				
				if (ExtractActivationType(activation) == ActivationType.Relay)
				{
					make_line[2] = activation;
					make_line[0] = string.Format("{0}{1}", quote, this.grdSteps[ctr, (int)PtnEditGrd.startTime].DisplayText);
					make_line[1] = string.Format("{0}{1}", quote, this.grdSteps[ctr, (int)PtnEditGrd.endTime].DisplayText);
					csvFile.Add(make_line);
				}
				else
				{
					cm_line[2] = activation;
					cm_line[0] = string.Format("{0}{1}", quote, this.grdSteps[ctr, (int)PtnEditGrd.startTime].DisplayText);
					// A replay-count row has an empty end cell, so field 1 stays empty and field 3
					// carries the count. Import requires exactly one of the two.
					cm_line[1] = string.Empty;
					if (this.grdSteps[ctr, (int)PtnEditGrd.endTime].DisplayText.Length > 0)
						cm_line[1] = string.Format("{0}{1}", quote, this.grdSteps[ctr, (int)PtnEditGrd.endTime].DisplayText);
                    string replay = string.Empty;
                    if (this.grdSteps[ctr, (int)PtnEditGrd.replayCount].DisplayText.Length != 0)
                         replay = this.grdSteps[ctr, (int)PtnEditGrd.replayCount].DisplayText;     
					cm_line[3] = replay;
					cm_line[4] = string.Copy(this.grdSteps[ctr, (int)PtnEditGrd.volume].DisplayText);
					string repInt = string.Empty;
					if (this.grdSteps[ctr, (int)PtnEditGrd.repeatInterval].DisplayText.Length > 0)
						repInt = string.Format("{0}{1}", quote, this.grdSteps[ctr, (int)PtnEditGrd.repeatInterval].DisplayText);
					cm_line[5] = repInt;
					string shuffle = string.Empty;
					// Shuffle is written only for BGM, and any cell text other than the on text
					// exports as off.
					if (ExtractActivationType(activation) == ActivationType.Bgm)
					{
						if (this.grdSteps[ctr, (int)PtnEditGrd.shuffle].DisplayText ==
							AppUtil.GetMessage("ID_PATTERN_SHUFFLE_ON"))
							shuffle = AppUtil.GetMessage("ID_PATTERN_SHUFFLE_ON");
						else
							shuffle = AppUtil.GetMessage("ID_PATTERN_SHUFFLE_OFF");
					}
					cm_line[6] = shuffle;
					csvFile.Add(cm_line);
				}
			}
			
			csvFile.Close();
		}

		private void ExportToCSV()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EDIT_STATUS_CSVEXPORT");
				// The dialog opens in the active project's folder. ExportData runs only after OK,
				// and any exception while writing is logged.
				System.Windows.Forms.SaveFileDialog sfdlg = new System.Windows.Forms.SaveFileDialog();
				sfdlg.InitialDirectory = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
				sfdlg.Filter = CSVFile.Filter;
				sfdlg.Title = AppUtil.GetMessage("ID_PATTERN_EXPORT_TO");
				sfdlg.AddExtension = true;
				if (sfdlg.ShowDialog(this) == DialogResult.OK)
				{
					this.ExportData(sfdlg.FileName);
				}
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR,
					"ERR_PATTERN_EXPORT_TO_CSV");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Default;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_STATUS_DEFAULT");
			}
		}

		protected bool NoData()
		{
			// True when every data row has an empty activation, including a grid that holds only
			// the blank row.
			bool retVal = true;
			for (int ctr = 1; ctr < this.grdSteps.RowsCount; ctr++)
			{
				if (this.grdSteps[ctr, (int)PtnEditGrd.activation].DisplayText.Length > 0)
				{
					retVal = false;
					break;
				}
			}
			return retVal;
		}

		private void ImportFromCSV()
		{
			System.Windows.Forms.OpenFileDialog ofdlg = new System.Windows.Forms.OpenFileDialog();
			ofdlg.InitialDirectory = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
			ofdlg.Filter = CSVFile.Filter;
			ofdlg.Title = AppUtil.GetMessage("ID_PATTERN_IMPORT_FROM");
			ofdlg.AddExtension = true;

			if (ofdlg.ShowDialog() == DialogResult.OK)
			{
				this.ImportCSVData(ofdlg.FileName);
			}
		}

		private void ImportCSVData(string filePath)
		{
			// Two header lines precede the steps: name and comment, then the column captions.
			int headerLineCount = 2 ;
			CSVFile csvFile = new CSVFile();
			if (!csvFile.Open(filePath))
			{
				// Failed to open CSV file.
				MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_OPEN_CSV"),
								 AppUtil.ApplicationName,
								 MessageBoxButtons.OK,
								 MessageBoxIcon.Stop);
				return;
			}
			// Every check below returns before anything changes, so a rejected file leaves the
			// name, comment and grid as they were. The form is rewritten only after all rows have
			// parsed.
			DialogResult result = MessageBox.Show(AppUtil.GetMessage("MSG_PATTERN_OVERWRITE"),
				AppUtil.ApplicationName,
				MessageBoxButtons.YesNo);
			if (result == DialogResult.Yes)
			{
				if (csvFile.CsvData.Count < headerLineCount)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_POPULATE_CSV"),
									AppUtil.ApplicationName,
									MessageBoxButtons.OK,
									MessageBoxIcon.Stop);
					return;
				}
				string pattern = csvFile.CsvData[0][0];
				if(!AppUtil.ASCIIHWKatakana(pattern))
				{
					MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"),
						AppUtil.ApplicationName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Stop);
					return;
				}
				
				if (pattern.Length > Pattern.NameLen)
				{
					string msg = string.Format(AppUtil.GetMessage("ERR_PATTERN_NAME_TOO_LONG"), 
							Pattern.NameLen);
					MessageBox.Show(msg,
									AppUtil.ApplicationName,
									MessageBoxButtons.OK,
									MessageBoxIcon.Stop);
					return;
				}
				string comment = string.Empty;

				if (csvFile.CsvData[0].Count > 1)
				{
					comment = csvFile.CsvData[0][1];
					if (comment.Length > Pattern.CommentLen)
					{
						string msg = string.Format(AppUtil.GetMessage("ERR_PATTERN_COMMENT_TOO_LONG"),
							Pattern.CommentLen);
						MessageBox.Show(msg,
										AppUtil.ApplicationName,
										MessageBoxButtons.OK,
										MessageBoxIcon.Stop);
						return;
					}
				}

				// The step count is all lines minus the two header lines; for example, 102 lines
				// hold 100 steps.
				if ((csvFile.CsvData.Count - headerLineCount) > Pattern.MaxStepsInOnePattern)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_MAX_STEP"),
									AppUtil.ApplicationName,
									MessageBoxButtons.OK,
									MessageBoxIcon.Stop);
					return;
				}

				StepData[] steps = new StepData[csvFile.CsvData.Count - headerLineCount];
				for (int ctr = headerLineCount; ctr < csvFile.CsvData.Count; ctr++)
				{
					StepData step = new StepData();
					if (!LoadStepFromCSVData(csvFile.CsvData[ctr], ref step))
					{
						MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_POPULATE_CSV"),
								 		AppUtil.ApplicationName,
						 				MessageBoxButtons.OK,
										MessageBoxIcon.Stop);
						return;
					}
					steps[ctr - headerLineCount] = step;
				}

				this.txtPattern.Text = pattern;
				this.txtComment.Text = comment;
				
				// removing all rows
				this._allSteps.Clear();
				// Grid rows are removed only when _newSteps is positive; otherwise the existing
				// rows are left in place and the sorted inserts below go in front of them.
				if (this._newSteps > 0)
					this.grdSteps.Rows.RemoveRange(this.grdSteps.FixedRows,
						this.grdSteps.RowsCount - this.grdSteps.FixedRows);
 
				// adding rows in grid
				this._newSteps = 0;
				for (int ctr = 0; ctr < (csvFile.CsvData.Count - headerLineCount); ctr++)
				{
						// Each step is inserted sorted by start time into row position + 1, so the
						// grid comes out in time order whatever the order of the file.
						this.InsertStep(steps[ctr], ref this._allSteps, 
							SortOnField.StartTime, true, ctr, true, true);
						this._newSteps++;
						// The global limit is checked after the insert, so the step that reaches
						// it is kept. Example: with TotalPatternSteps at 95 (already excluding
						// this pattern) and MaxPatternSteps at 100, the loop stops after the fifth
						// step.
						if (PatternCreation.TotalPatternSteps + this._newSteps >= Pattern.MaxPatternSteps)
						{
							MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"),
								Pattern.MaxPatternSteps),
								AppUtil.ApplicationName,
								MessageBoxButtons.OK,
								MessageBoxIcon.Stop);
							break;
						}
						// Volume is shared per playlist entry, so each CM or BGM step's volume is
						// copied to every row with the same activation, and a later line in the
						// file overrides an earlier one.
						if (steps[ctr].Activation.StartsWith(Pattern.ActivationCM) ||
							steps[ctr].Activation.StartsWith(Pattern.ActivationBGM))
						{
							UpdateVolumeOfAllSteps(steps[ctr].Activation, steps[ctr].Volume);
						}

				}
				// Ensures a trailing blank row, then marks the form dirty so that OK writes the
				// imported steps.
				this.MayBeCreateBlankRow();
				this.IsDirty = true;
			}		
		}

		private bool LoadStepFromCSVData(List<string> csvRow, ref StepData step)
		{
			try
			{
				FileManager.PlFile plFile = AppUtil.GetActiveProject().GetPlaylistFile();
				// Any exception returns false and rejects the whole import: a short row, an empty
				// field reaching Substring, or a non-numeric int.Parse. Times are normalised by
				// dropping one leading non-digit, then prefixing a zero when the first two
				// characters are not a number. Example: a quote followed by 9:30:00 becomes
				// 9:30:00, and since "9:" is not a number, 09:30:00.
				int chk_int;
				// Start Time
				if (int.TryParse(csvRow[0].Substring(0, 1), out chk_int))
				{
					step.StartTime = csvRow[0];
				}
				else
				{
					step.StartTime = csvRow[0].Substring(1);
				}
				if (!int.TryParse(step.StartTime.Substring(0, 2), out chk_int))
				{
					step.StartTime = "0" + step.StartTime;
				}
				step.StartTimeClk = PatternClock.Convert(step.StartTime);

				// Activation
				step.Activation = csvRow[2];
				// CM
				if (step.Activation.StartsWith(Pattern.ActivationCM))
				{
					// The CM number is reformatted with PlIdToStrFmt to name the playlist entry
					// whose volume is the default. IsRightTime then requires exactly one of end
					// time and replay count.
					string cm_num = step.Activation.Substring(Pattern.ActivationCM.Length);
					int int_num = int.Parse(cm_num);
					cm_num = int_num.ToString(PlayList.PlIdToStrFmt);
					
					// ReplayCount or End Time check
					if (this.IsRightTime(step.StartTime, csvRow[1], csvRow[3]) == false)
					{
						return false;
					}
					// End Time
					if (csvRow[1].Equals(string.Empty) == false)
					{
						// End-time mode applies the same normalisation as the start time, requires
						// the end to be strictly later, and clears the replay count.
						if (int.TryParse(csvRow[1].Substring(0, 1), out chk_int))
						{
							step.EndTime = csvRow[1];
						}
						else
						{
							step.EndTime = csvRow[1].Substring(1);
						}
						if (!int.TryParse(step.EndTime.Substring(0, 2), out chk_int))
						{
							step.EndTime = "0" + step.EndTime;
						}
						step.EndTimeClk = PatternClock.Convert(step.EndTime);

						// EndTime > StartTime check
						if (step.StartTimeClk >= step.EndTimeClk)
						{
							return false;
						}
						step.ReplayCnt = string.Empty;
						step.StoreEndTime = true;
					}
					// Replay
					else if (csvRow[3].Equals(string.Empty) == false)
					{
						// Replay-count mode accepts values from 1 to 99.
						int_num = int.Parse(csvRow[3]);
						if ((int_num <= 0) || (int_num >= 100))
						{
							return false;
						}
						step.ReplayCnt = csvRow[3];
						step.EndTime = string.Empty;
						step.StoreEndTime = false;
					}
					else
					{
						step.ReplayCnt = "1";
						step.EndTime = string.Empty;
						step.StoreEndTime = false;
					}

					// Volume
					if ((csvRow[4] == null) || (csvRow[4] == string.Empty))
					{
						// An empty volume field takes the playlist's stored volume. A given volume
						// must be at least 0 and below BGMPlayListCreation.MaxPlStepVolume.
						step.Volume = plFile.PlayList.GetValue(cm_num, PlayList.PlVolumeKey);
					}
					else
					{
						int_num = int.Parse(csvRow[4]);
						if ((int_num < 0) || (int_num >= BGMPlayListCreation.MaxPlStepVolume))
						{
							return false;
						}
						step.Volume = csvRow[4];
					}
				}
				// BGM
				else if (step.Activation.StartsWith(Pattern.ActivationBGM))
				{
					// BGM numbers in the file are the displayed ones, so 500 is added to find the
					// playlist entry, matching ExtractActivationNumber.
					string cm_num = step.Activation.Substring(Pattern.ActivationBGM.Length);
					int int_num = int.Parse(cm_num) + 500;
					cm_num = int_num.ToString(PlayList.PlIdToStrFmt);

					// ReplayCount or End Time check
					if (this.IsRightTime(step.StartTime, csvRow[1], csvRow[3]) == false)
					{
						return false;
					}
					// End Time
					if (csvRow[1].Equals(string.Empty) == false)
					{
						if (int.TryParse(csvRow[1].Substring(0, 1), out chk_int))
						{
							step.EndTime = csvRow[1];
						}
						else
						{
							step.EndTime = csvRow[1].Substring(1);
						}
						if (!int.TryParse(step.EndTime.Substring(0, 2), out chk_int))
						{
							step.EndTime = "0" + step.EndTime;
						}
						step.EndTimeClk = PatternClock.Convert(step.EndTime);

						// EndTime > StartTime check
						if (step.StartTimeClk >= step.EndTimeClk)
						{
							return false;
						}
						step.ReplayCnt = string.Empty;
						step.StoreEndTime = true;
					}
					// Replay
					else if (csvRow[3].Equals(string.Empty) == false)
					{
						int_num = int.Parse(csvRow[3]);
						if ((int_num <= 0) || (int_num >= 100))
						{
							return false;
						}
						step.ReplayCnt = csvRow[3];
						step.EndTime = string.Empty;
						step.StoreEndTime = false;
					}
					else
					{
						step.ReplayCnt = "1";
						step.EndTime = string.Empty;
						step.StoreEndTime = false;
					}
					// Volume is read or checked only when the playlist entry exists; otherwise it
					// is left empty and any volume field is ignored.
					if (plFile.PlayList.ContainsCategory(cm_num))
					{
						// Volume
						if ((csvRow[4] == null) || (csvRow[4] == string.Empty))
						{
							step.Volume = plFile.PlayList.GetValue(cm_num, PlayList.PlVolumeKey);
						}
						else
						{
							int_num = int.Parse(csvRow[4]);
							if ((int_num < 0) || (int_num >= BGMPlayListCreation.MaxPlStepVolume))
							{
								return false;
							}
							step.Volume = csvRow[4];
						}
					}
					else
					{
						step.Volume = string.Empty;
					}

					// Repeat Interval
					if (csvRow[5].Equals(string.Empty) == true)
					{
						return false;
					}
					// The repeat interval is required for BGM and normalised like the times.
					// Shuffle must equal the localised on or off text exactly, and it is stored as
					// Pattern.ShuffleOn or ShuffleOff.
					if (int.TryParse(csvRow[5].Substring(0, 1), out chk_int))
					{
						step.RepeatInterval = csvRow[5];
					}
					else
					{
						step.RepeatInterval = csvRow[5].Substring(1);
					}
					if (!int.TryParse(step.RepeatInterval.Substring(0, 2), out chk_int))
					{
						step.RepeatInterval = "0" + step.RepeatInterval;
					}

					// Shuffle
					if (csvRow[6].Equals(AppUtil.GetMessage("ID_PATTERN_SHUFFLE_ON")))
					{
						step.Shuffle = Pattern.ShuffleOn;
					}
					else if (csvRow[6].Equals(AppUtil.GetMessage("ID_PATTERN_SHUFFLE_OFF")))
					{
						step.Shuffle = Pattern.ShuffleOff;
					}
					else
					{
						return false;
					}
				}
				// Make Activation
				else if (step.Activation.StartsWith(Pattern.ActivationMake))
				{
					// Relay steps need an end time after the start; the replay, volume, interval
					// and shuffle fields are not read.
					if (int.TryParse(csvRow[1].Substring(0, 1), out chk_int))
					{
						step.EndTime = csvRow[1];
					}
					else
					{
						step.EndTime = csvRow[1].Substring(1);
					}
					if (!int.TryParse(step.EndTime.Substring(0, 2), out chk_int))
					{
						step.EndTime = "0" + step.EndTime;
					}
					step.EndTimeClk = PatternClock.Convert(step.EndTime);

					if (step.StartTimeClk >= step.EndTimeClk)
					{
						return false;
					}
				}
				else
				{
					// Any other activation text rejects the row.
					return false;
				}
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		private bool IsRightTime(string startTime, string endTime, string replayCnt)
		{
			// True only when exactly one of end time and replay count is non-empty; startTime is
			// not consulted.
			if ((endTime == string.Empty) && (replayCnt == string.Empty))
			{
				return false;
			}
			if ((endTime != string.Empty) && (replayCnt != string.Empty))
			{
				return false;
			}
			return true;
		}

		private bool IsRightEndTime(PatternClock clock)
		{
			// Hour, minute and second are each checked on their own against a bound, not the time
			// as a whole.
			if ((clock.Hour < Pattern.MinEndTime.Hour) || (clock.Hour > Pattern.MaxEndTime.Hour))
			{
				return false;
			}
			if ((clock.Minute < Pattern.MinEndTime.Minute) || (clock.Minute > Pattern.MaxStartTime.Minute))
			{
				return false;
			}
			if ((clock.Second < Pattern.MinEndTime.Second) || (clock.Second > Pattern.MaxStartTime.Second))
			{
				return false;
			}
			return true;
		}

		private void GetActivationCount(ref int cmCount, ref int bgmCount, ref int makeCount)
		{
			// Counts grid rows that have an activation, by type. SaveDetails writes these counts
			// while the step keys come from _allSteps, so both must hold the same steps.
			cmCount = 0;
			bgmCount = 0;
			makeCount = 0;
			for (int ctr = 1; ctr < this.grdSteps.RowsCount; ctr++)
			{
				string activationType = this.grdSteps[ctr, (int)PtnEditGrd.activation].DisplayText;
				if (activationType == null)	continue;
				if (activationType.Length == 0)	continue;
                ActivationType type = this.ExtractActivationType(activationType);
                switch (type)
                {
                    case ActivationType.Cm:
                        cmCount++;
                        break;
                    case ActivationType.Bgm:
                        bgmCount++;
                        break;
                    case ActivationType.Relay:
                        makeCount++;
                        break;
                }
            }
		}

		private bool SaveDetails()
		{
            // An unchanged form saves nothing and still reports success.
            if (!IsDirty)
                return true;

            // Name and comment are validated only when they differ from the last accepted values.
            // A failure puts focus on that field and keeps the dialog open.
            if (IsNameChanged())
            {
                if (!ValidateName())
                {
                    this.txtPattern.Focus();
                    return false;
                }
            }

            if (IsCommentChanged())
            {
                if (!ValidateComment())
                {
                    this.txtComment.Focus();
                    return false;
                }
            }

            // Remove the stored steps of the pattern before writing them again.
            string patternName = _origPattern;
			// Every existing key of the pattern is deleted first, so removed steps leave nothing
			// behind. Counts and steps are then written under the same original name.
			string[] keys = PatternCreation.AllPatterns.Patterns.GetKeys(patternName);
			if (keys != null)
			{
				for (int ctr = 0; ctr < keys.Length; ctr++)
				{
					PatternCreation.AllPatterns.Patterns.DeleteValue(patternName, keys[ctr]);
				}
			}
			int cmCount = 0;
			int bgmCount = 0;
			int makeCount = 0;
			this.GetActivationCount(ref cmCount, ref bgmCount, ref makeCount);

			PatternCreation.AllPatterns.Patterns.AddValue(
				patternName, Pattern.CMPlayNum, cmCount.ToString());
			PatternCreation.AllPatterns.Patterns.AddValue(
				patternName, Pattern.BGMPlayNum, bgmCount.ToString());
			PatternCreation.AllPatterns.Patterns.AddValue(
				patternName, Pattern.MakePlayNum, makeCount.ToString());

			// Within each type, steps are numbered from 1 in _allSteps order, that is, by start
			// time.
			if (cmCount > 0)
				this.WriteMusicData(patternName, ActivationType.Cm);
			if (bgmCount > 0)
				this.WriteMusicData(patternName, ActivationType.Bgm);
			if (makeCount > 0)
				this.WriteRelayData(patternName);

			return true;
		}

		private void WriteRelayData(string ptn)
		{
			// actCtr counts only relay steps, so the n-th relay step by start time gets index n in
			// its keys.
			int actCtr = 1;
			for (int ctr = 0; ctr < this._allSteps.Count; ctr++)
			{
				StepData step = (StepData)this._allSteps[ctr];
				string tim_key = "";
				string endtim_key = "";
				string pattern_key = "";
				int activationType = 0;
				if (this.ExtractActivationType(step.Activation) == ActivationType.Relay)
				{
					tim_key = this._refPatternCreation.GetStartTimeKey(ActivationType.Relay, actCtr);
					endtim_key = this._refPatternCreation.GetEndTimeKey(ActivationType.Relay, actCtr);
					pattern_key = this._refPatternCreation.GetPlaylistKey(ActivationType.Relay, actCtr);
					// Start time, number and end time are written for each relay step.
					activationType = this.ExtractActivationNumber(ActivationType.Relay, step.Activation);
					PatternCreation.AllPatterns.Patterns.AddValue(ptn,
						tim_key, step.StartTime);
					PatternCreation.AllPatterns.Patterns.AddValue(ptn,
                        pattern_key, activationType.ToString());
                    PatternCreation.AllPatterns.Patterns.AddValue(ptn,
						endtim_key, step.EndTime);
					actCtr++;
				}
			}
		}

		private void WriteMusicData(string ptn, ActivationType actType)
		{
			int actCtr = 1;
            PatternClock storedEndTime = new PatternClock(0, 0, 0);
            string tim_key = string.Empty;
			string endtim_key = string.Empty;
			string pattern_str = string.Empty;
			string rep_key = string.Empty;
			int activationType = 0;
            string plIndex = string.Empty;
			string shuffle = string.Empty;
			string repInt = string.Empty;

			for (int ctr = 0; ctr < this._allSteps.Count; ctr++)
			{
				StepData step = (StepData)this._allSteps[ctr];
				if (step == null)
					continue;
				if (step.Activation == null)
					continue;
				
				if (ExtractActivationType(step.Activation) == actType)
				{
					tim_key = this._refPatternCreation.GetStartTimeKey(actType, actCtr);
					endtim_key = this._refPatternCreation.GetEndTimeKey(actType, actCtr);
					pattern_str = this._refPatternCreation.GetPlaylistKey(actType, actCtr);
					activationType = this.ExtractActivationNumber(actType, step.Activation);
                    plIndex = activationType.ToString(PlayList.PlIdToStrFmt);
					shuffle = this._refPatternCreation.GetShuffleKey(actType, actCtr);
					repInt = this._refPatternCreation.GetRepeatIntKey(actType, actCtr);
					
					// An empty repeat interval is replaced on the step itself, so saving changes
					// the in-memory step.
					if (step.RepeatInterval == null)
					{
						step.RepeatInterval = Pattern.DefaultRepeatInt;
					}
					else if (step.RepeatInterval.Length == 0)
					{
						step.RepeatInterval = Pattern.DefaultRepeatInt;
					}

					PatternCreation.AllPatterns.Patterns.AddValue(ptn, tim_key, step.StartTime);
					
					// The replay count is written only in replay-count mode, and the end time only
					// when stored. This matches how the readers choose the mode from whether an
					// end time is present.
					if (step.StoreEndTime == false)
					{
						rep_key = this._refPatternCreation.GetRepeatModeKey(actType, actCtr);
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, rep_key, step.ReplayCnt);
					}
					
					// CM steps are written with the default shuffle and repeat interval, while BGM
					// steps get their own.
					if (actType == ActivationType.Cm)
					{
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, shuffle, Pattern.DefaultShuffle);
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, repInt, Pattern.DefaultRepeatInt);
					}
					else
					{
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, shuffle, step.Shuffle);
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, repInt, step.RepeatInterval);
					}
					// The number comes from ExtractActivationNumber, so BGM numbers get their 500
					// back.
					PatternCreation.AllPatterns.Patterns.AddValue(ptn, pattern_str, activationType.ToString());
					if (step.StoreEndTime == true)
					{
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, endtim_key, step.EndTime);
					}
					// The step's volume is written into the shared playlist entry when that entry
					// exists, and the last step with a given activation decides the value.
					// UpdateVolumeOfAllSteps keeps the value equal across rows.
					if (PatternCreation.Plays.PlayList.ContainsCategory(plIndex))
					{
						PatternCreation.Plays.PlayList.ModifyValue(plIndex, PlayList.PlVolumeKey, step.Volume);
					}
					actCtr++;
					tim_key = string.Empty;
					endtim_key = string.Empty;
					pattern_str = string.Empty;
					rep_key = string.Empty;
					activationType = 0;
					plIndex = string.Empty;
					shuffle = string.Empty;
					repInt = string.Empty;
				}
			}
		}

		public void CheckForOverlappedStepsOfCurrentPattern()
		{
			// Full pairwise scan of _allSteps that tests each pair once. Overlapping pairs are
			// recorded in both steps' CurrOverlapStepsRef and their rows are flagged. For n steps
			// this makes n(n−1)/2 tests, for example 45 for 10 steps.
			this.OverlappedStepsCnt = 0;
        
			// Setting flag "isOverlapping" for all steps which are
			// overlapping other steps of current pattern
			for (int ctr = 0; ctr < (this._allSteps.Count - 1); ctr++)
			{
				StepData firstStep = (StepData)this._allSteps[ctr];
				string act_first = firstStep.Activation;
				
				if (act_first.Length == 0)
					continue;

				// A step without a row is never used as the first of a pair, but it can still be
				// the second.
				if (firstStep.RowRef == null)
					continue;
				for (int inner = (ctr + 1); inner < this._allSteps.Count; inner++)
				{
					StepData nextStep = (StepData)this._allSteps[inner];
					string act_next = nextStep.Activation;
					
					if (act_next.Length == 0)
						continue;
					
					// Music steps of the same type overlap regardless of their number, while relay
					// steps overlap only with an identical activation. Example: a CM from 10:00 to
					// 10:30 and another CM from 10:15 to 10:45 overlap.
					if (IsStepOverlapError(firstStep, nextStep, false))
					{
						if (firstStep.CurrOverlapStepsRef.Contains(nextStep) == false)
						{
							firstStep.CurrOverlapStepsRef.Add(nextStep);
						}

						if (nextStep.CurrOverlapStepsRef.Contains(firstStep) == false)
						{
							nextStep.CurrOverlapStepsRef.Add(firstStep);

							if (nextStep.RowRef != null)
							{
								this.SetOverlapStatus(nextStep.RowRef.Index, true);
							}
						}
					}
					else
					{
						// A non-overlapping pair removes firstStep only from nextStep's list.
						if (nextStep.CurrOverlapStepsRef.Contains(firstStep))
						{
							nextStep.CurrOverlapStepsRef.Remove(firstStep);
						}
					}
				}

				// A row's flag is cleared only when the step has no overlap of any kind, including
				// overlaps with neighbouring patterns.
				if (firstStep.CurrOverlapStepsRef.Count > 0)
				{				
					this.SetOverlapStatus(firstStep.RowRef.Index, true);
					this.OverlappedStepsCnt = 1;
				}
				else
				{
					if ((firstStep.NextOverlapStepsRef.Count == 0) &&
						(firstStep.PrevOverlapStepsRef.Count == 0))
					{
						this.SetOverlapStatus(firstStep.RowRef.Index, false);
					}
				}
			}
		}

		public bool IsStepOverlapError(StepData first, StepData second, bool subtractOneDayofFirst)
		{
			bool isOverlapping = false;

            // Null steps, empty activations and missing start clocks never count as overlapping.
            // The first step's type picks the rule: relay uses IsMakeOverlap, and anything else
            // uses IsMusicOverlap. With subtractOneDayofFirst set, the first step's times go
            // through BeyondOneDay before comparing.
            if (first == null || second == null)
                return isOverlapping;

            if (first.Activation.Equals(string.Empty) || second.Activation.Equals(string.Empty))
                return isOverlapping;

            if (first.StartTimeClk == null || second.StartTimeClk == null)
                return isOverlapping;
                               
			if (ExtractActivationType(first.Activation) == ActivationType.Relay)
			{
				if (IsMakeOverlap(first, second, subtractOneDayofFirst))
					isOverlapping = true;
			}
            else
                if (IsMusicOverlap(first, second, subtractOneDayofFirst))
                    isOverlapping = true;

			return isOverlapping;
		}

		private bool IsMusicOverlap(StepData first, StepData second, bool subtractOneDayofFirst)
		{
			bool isOverlapping = false;
            // Only steps of the same activation type are compared, and equal starts overlap.
            // Otherwise only the earlier step's end matters, so an earlier step in replay-count
            // mode overlaps nothing. Example: a CM at 10:00 with a replay count and another CM at
            // 10:05 do not overlap.
            if (ExtractActivationType(first.Activation) == ExtractActivationType(second.Activation))
            {
                PatternClock startTime1 = first.StartTimeClk;	// 1st one CM act
                PatternClock endTime1 = first.EndTimeClk;		// 1st one CM act
                if (subtractOneDayofFirst)
                {
                    startTime1 = startTime1.BeyondOneDay();
                }
                if (startTime1.EqualTo(second.StartTimeClk))
                {
                    isOverlapping = true;
                }
                else if (startTime1 < second.StartTimeClk)
                {
                    if (first.StoreEndTime == false)
                    {
                        isOverlapping = false;
                    }
                    else if (subtractOneDayofFirst)
                    {
                        endTime1 = endTime1.BeyondOneDay();
                        if (IsOverlappedTime(startTime1, endTime1,
                                        second.StartTimeClk, second.EndTimeClk))
                        {
                            isOverlapping = true;
                        }
                    }
                    else
                    {
                        // Current step's start time (st) is earlier than
                        // next step's start time st1.
                        // There might be an overlap
                        if (IsOverlappedTime(startTime1, endTime1,
                                            second.StartTimeClk, second.EndTimeClk))
                        {
                            isOverlapping = true;
                        }
                    }
                }
                else
                {
                    // 1st time start is greater
                    if (second.StoreEndTime == false)
                    {
                        isOverlapping = false;
                    }
                    else
                    {
                        if (subtractOneDayofFirst)
                        {
                            endTime1 = endTime1.BeyondOneDay();
                            if (IsOverlappedTime(startTime1, endTime1,
                                        second.StartTimeClk, second.EndTimeClk))
                            {
                                isOverlapping = true;
                            }
                        }
                        else
                        {
                            // Current step's start time (st) is ahead  of
                            // next step's start time st1.
                            // There might be an overlap
                            if (IsOverlappedTime(startTime1, endTime1,
                                                second.StartTimeClk, second.EndTimeClk))
                            {
                                isOverlapping = true;
                            }
                        }
                    }
                }
            }
            return isOverlapping;
		}

		private bool IsMakeOverlap(StepData first, StepData second, bool subtractOneDayofFirst)
		{
			bool isOverlapping = false;
			// Relay steps conflict only with the very same activation text, and then by time
			// range.
			if (second.Activation.CompareTo(first.Activation) == 0)
			{
				PatternClock startTime1 = first.StartTimeClk;
				PatternClock endTime1 = first.EndTimeClk;
				if (subtractOneDayofFirst)
				{
					startTime1 = startTime1.BeyondOneDay();
					endTime1 = endTime1.BeyondOneDay();
				}

				if (IsOverlappedTime(startTime1, endTime1, second.StartTimeClk,
										second.EndTimeClk))
				{
					isOverlapping = true;
				}
			}
			return isOverlapping;
		}

		private bool IsOverlappedTime(PatternClock start1, PatternClock end1, 
			PatternClock start2, PatternClock end2)
		{
			bool isOverlapping = false;
			// Ranges that only touch do not overlap: the earlier range must end strictly after the
			// later one starts, and equal starts overlap. Example: 10:00–10:30 and 10:30–11:00 do
			// not overlap, but 10:00–10:31 and 10:30–11:00 do. Only the earlier range's end is
			// read.
			if (start1.EqualTo(start2)  == true)
			{
				isOverlapping = true;
			}
			else 	if (start1 > start2)
			{
				if (start1 < end2)
				{
					isOverlapping = true;
				}
			}
			else
			{
				if (start2 < end1)
				{
					isOverlapping = true;
				}
			}
			return isOverlapping;
		}

		private bool AlreadyOverlap(int row)
		{
            // Reads the hidden overlap flag. Header rows, out-of-range rows and rows with no value
            // report false.
            if (row < this.grdSteps.RowsCount && row > 0)
            {
                Object val = this.grdSteps[row, (int)PtnEditGrd.overlap].Value;
                if (val != null)
                    return Convert.ToBoolean(val);
            }
            return false;
		}

		private void SetOverlapStatus(int row, bool overlapStatus)
		{
            // Writes the hidden flag that ApplyBlinkBehavior reads; row 0 and rows past the end
            // are ignored.
            if (row < this.grdSteps.RowsCount && row > 0)
                this.grdSteps[row, (int)PtnEditGrd.overlap].Value = overlapStatus;
		}

		// Updates current overlapping steps references for theStep
		// with collection of steps
		private void UpdateCurrentOverlapReferencesAndStatus(StepData theStep, ArrayList collection)
		{
			// Rebuilds theStep's own overlap list against every other step in the collection and
			// keeps the partners' lists in step with it. Row flags are only ever set to true here;
			// clearing is done by the removal methods and the full scan.
			if (theStep == null)
				return;
			if (collection == null)
				return;
			
			if (collection.Count == 0)
			{
				theStep.CurrOverlapStepsRef.Clear();
				return;
			}
			theStep.CurrOverlapStepsRef.Clear();
			for (int ctr = 0; ctr < collection.Count; ctr++)
			{
				StepData s = (StepData)collection[ctr];
				if (s == null)
					continue;
				if (s.Equals(theStep))
					continue;
				if (IsStepOverlapError(theStep, s, false))
				{
					if (theStep.CurrOverlapStepsRef.Contains(s) == false)
					{
						theStep.CurrOverlapStepsRef.Add(s);
					}
					if (s.CurrOverlapStepsRef.Contains(theStep) == false)
					{
						s.CurrOverlapStepsRef.Add(theStep);
					}
					if (s.CurrOverlapStepsRef.Count > 0)
					{
						if (s.RowRef != null)
							this.SetOverlapStatus(s.RowRef.Index, true);
					}
				}
				else
				{
					theStep.CurrOverlapStepsRef.Remove(s);
					s.CurrOverlapStepsRef.Remove(theStep);
				}
			}
			if (theStep.RowRef == null)
				return;
			if (theStep.CurrOverlapStepsRef.Count > 0)
			{
				this.SetOverlapStatus(theStep.RowRef.Index, true);
				this.OverlappedStepsCnt = 1;
			}
		}

		private void RemoveCurrentOverlapStepReferences(StepData step,
			ArrayList collection)
		{
			#region validations
			// Called before a step is deleted or replaced. It drains the step's overlap list,
			// removes the step from each partner's list, and clears a partner's flag once that
			// partner has no overlaps of any kind. It then clears the step's own flag by the same
			// rule. A step not in the collection, or with no current overlaps, is left as it is.
			if (step == null)
				return;
			if (this._allSteps == null)
				return;
			if (collection.Count == 0)
				return;
			if (step.CurrOverlapStepsRef.Count == 0)
				return;

			if (collection.IndexOf(step) < 0)
				return;
				
			#endregion
			while (step.CurrOverlapStepsRef.Count > 0)
			{
				StepData s = (StepData)(step.CurrOverlapStepsRef[0]);
				step.CurrOverlapStepsRef.RemoveAt(0);
				if (s == null)
					continue;
				
				if (s.CurrOverlapStepsRef.Contains(step) == true)
				{
					s.CurrOverlapStepsRef.Remove(step);
				}
				if ((s.CurrOverlapStepsRef.Count == 0) &&
					(s.NextOverlapStepsRef.Count == 0) && 
					(s.PrevOverlapStepsRef.Count == 0))
				{
					this.SetOverlapStatus(s.RowRef.Index, false);
				}
			}
			if ((step.CurrOverlapStepsRef.Count == 0) &&
				(step.NextOverlapStepsRef.Count == 0) && 
				(step.PrevOverlapStepsRef.Count == 0))
			{
				this.SetOverlapStatus(step.RowRef.Index, false);
			}
		}

        private void RemovePatternOverlapStepRef(StepData step)
        {
            #region Validations

            if (step == null)
                return;
            #endregion

            // Drops the step's links to steps of neighbouring patterns and leaves the neighbours'
            // own lists untouched. The flag is cleared only when no same-pattern overlap remains.
            if (step.NextOverlapStepsRef != null)
                step.NextOverlapStepsRef.Clear();
            if (step.PrevOverlapStepsRef != null)
                step.PrevOverlapStepsRef.Clear();
            if ((step.CurrOverlapStepsRef.Count == 0) &&
                    (step.NextOverlapStepsRef.Count == 0) &&
                    (step.PrevOverlapStepsRef.Count == 0))
            {
                if (step.RowRef != null)
                    SetOverlapStatus(step.RowRef.Index, false);
            }
 
        }

		private void ApplyBlinkBehavior()
		{
			// blink cells which are overlapping
            this.OverlappedStepsCnt = 0;
			// Recomputes OverlappedStepsCnt from the flags. Flagged rows get BlinkModel on their
			// seven data cells, unflagged rows get their normal visuals back from the handler, and
			// rows whose flag holds no value are skipped.
			for (int ctr = 1; ctr < this.grdSteps.RowsCount; ctr++)
			{
                Object val = this.grdSteps[ctr, (int)PtnEditGrd.overlap].Value;
                if (val != null)
                {
                    if (val.Equals(true))
                    {
                        this.grdSteps[ctr, (int)PtnEditGrd.startTime].VisualModel = BlinkModel;
                        this.grdSteps[ctr, (int)PtnEditGrd.endTime].VisualModel = BlinkModel;
                        this.grdSteps[ctr, (int)PtnEditGrd.activation].VisualModel = BlinkModel;
						this.grdSteps[ctr, (int)PtnEditGrd.replayCount].VisualModel = BlinkModel;
                        this.grdSteps[ctr, (int)PtnEditGrd.volume].VisualModel = BlinkModel;
						this.grdSteps[ctr, (int)PtnEditGrd.repeatInterval].VisualModel = BlinkModel;
                        this.grdSteps[ctr, (int)PtnEditGrd.shuffle].VisualModel = BlinkModel;
                        OverlappedStepsCnt = 1;
                    }
                    else
                    {
                        _gridHandler.SetVisualProperties(ctr);
                    }
                }
            }
		}

		private bool SaveWithOverlap()
		{
			// Asks only when this pattern has internal overlaps, with No as the default, and No
			// aborts the save. Neighbour overlaps are not asked about; on success the flag is
			// reset.
			if (OverlappedStepsCnt > 0)
			{
				DialogResult result;
				result = MessageBox.Show(AppUtil.GetMessage("MSG_PATTERN_EDIT_SAVE_OVERLAP"),
					AppUtil.ApplicationName,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2);
				if (result == DialogResult.No)
					return false;
			}
            OverlappedStepsCnt = 0;
			return true;
		}

		public void RestartBlink()
		{
            this.tmrBlink.Start();
		}

        private void StopBlink()
		{
            tmrBlink.Stop();
		}

        private void ClearBlink()
        {
            // Resets both flags and every row flag that holds a value, so the next blink tick
            // finds nothing to blink.
            OverlappedStepsCnt = 0;
            PatternOverlappedStepCnt = 0;
            for (int ctr = 1; ctr < this.grdSteps.RowsCount; ctr++)
            {
                Object val = this.grdSteps[ctr, (int)PtnEditGrd.overlap].Value;
                if (val != null)
                    SetOverlapStatus(ctr, false);
            }
        }
        
	    public bool IsOverlapWithPreviousPattern(ArrayList currSteps, 
												ArrayList prevSteps, 
												bool updateBlinkStatus,
												bool updateBlinkOnPrevSteps)
		{
			// Tests prevSteps, sorted by end, against currSteps, sorted by start, for steps that
			// spill across midnight, with the prevSteps times passed through BeyondOneDay.
			bool overlaps = false;

			if (prevSteps == null)
				return overlaps;
			if (currSteps == null)
				return overlaps;
			if ((prevSteps.Count == 0) || (currSteps.Count == 0))
				return overlaps;
			
			// Cheap exits run before the pairwise loop. The latest-ending previous step must end
			// after MaxOneDayClock, and the earliest current step must start before hour 12 and
			// before that latest end as shifted by BeyondOneDay. These exits rely on the sort
			// order of both lists.
			PatternClock lastStepEnd = ((StepData)prevSteps[prevSteps.Count - 1]).EndTimeClk;
			if (lastStepEnd <= PatternCreation.MaxOneDayClock)
				return overlaps;

			PatternClock firstStepStart = ((StepData)currSteps[0]).StartTimeClk;
			if (firstStepStart.Hour >= 12)
				return overlaps;
			if (firstStepStart >= lastStepEnd.BeyondOneDay())
				return overlaps;

			for (int prevCtr = 0; prevCtr < prevSteps.Count; prevCtr++)
			{
				StepData firstStep = (StepData)prevSteps[prevCtr];
				for (int currCtr = 0; currCtr < currSteps.Count; currCtr++)
				{
					StepData nextStep = (StepData)currSteps[currCtr];
					if (IsStepOverlapError(firstStep, nextStep, true) == true)
					{
						overlaps = true;
                        this.PatternOverlappedStepCnt = 1;
							
						// Without updateBlinkStatus the method is a pure test that stops at the
						// first overlap.
						if (updateBlinkStatus == false)
							break;
						
						// updateBlinkOnPrevSteps picks which side is marked. True records on the
						// first list's steps through NextOverlapStepsRef, and their rows are
						// flagged below. False records on the second list's steps through
						// PrevOverlapStepsRef and flags them. IsOverlapWithNextPattern passes true
						// with this pattern's steps as the first list.
						if (updateBlinkOnPrevSteps)
						{
							// True: Update previous loaded patterns steps
							if (firstStep.NextOverlapStepsRef.Contains(nextStep) == false)
							{
								firstStep.NextOverlapStepsRef.Add(nextStep);
							}
						}
						else
						{
							// False: update current loaded pattern steps
							if (nextStep.RowRef != null)
							{
								this.SetOverlapStatus(nextStep.RowRef.Index, true);
							}
							if (nextStep.PrevOverlapStepsRef.Contains(firstStep) == false)
							{
								nextStep.PrevOverlapStepsRef.Add(firstStep);
							}
						}
					}
					else
					{
					    // Do not overlap
						if (updateBlinkOnPrevSteps)
						{
							firstStep.NextOverlapStepsRef.Remove(nextStep);
						}
						else
						{
							nextStep.PrevOverlapStepsRef.Remove(firstStep);
							if ((nextStep.PrevOverlapStepsRef.Count == 0) &&
								(nextStep.NextOverlapStepsRef.Count == 0) && 
								(nextStep.CurrOverlapStepsRef.Count == 0))
							{
								if (nextStep.RowRef != null)
								{
									this.SetOverlapStatus(nextStep.RowRef.Index, false);
								}
							}
						}
					}
				}
				if ((overlaps == true) && (updateBlinkStatus == false))
					break;
				// When the marks go on the first list, each first step's flag is recomputed after
				// it has been compared with every second step.
				if (updateBlinkOnPrevSteps)
				{
					if ((firstStep.PrevOverlapStepsRef.Count == 0) && 
						(firstStep.NextOverlapStepsRef.Count == 0) &&
						(firstStep.CurrOverlapStepsRef.Count == 0))
					{
						if (firstStep.RowRef != null)
						{
							this.SetOverlapStatus(firstStep.RowRef.Index, false);
						}
					}
					else
					{
						if (firstStep.RowRef != null)
						{
							this.SetOverlapStatus(firstStep.RowRef.Index, true);
						}
					}
				}
			}
			return overlaps;
		}

		private void UpdatePatternOverlapReferencesAndStatus(ref StepData step)
		{
            // After one step is added or changed, checks just that step against both neighbours,
            // and only when the neighbours were loaded.
            if (_blinkOnLoad == false)
                return;

            ArrayList currSteps = new ArrayList();
            currSteps.Add(step);

            IsOverlapWithNextPattern(currSteps, _nextPatternSteps, true);
            IsOverlapWithPreviousPattern(currSteps, _prevPatternSteps, 
                                                    true, false);
        }

		public bool IsOverlapWithNextPattern(ArrayList currSteps, 
												ArrayList nextSteps,
												bool updateBlinkStatus)
		{
			bool overlaps = false;
			if (nextSteps == null)
				return overlaps;
			if (currSteps == null)
				return overlaps;
			if ((nextSteps.Count == 0) || (currSteps.Count == 0))
				return overlaps;
			
			// There is nothing to do when the next pattern's earliest step starts at or after
			// MaxOverlapOnNextDayClock.
			PatternClock firstStepStart = ((StepData)nextSteps[0]).StartTimeClk;
			if (firstStepStart >= PatternCreation.MaxOverlapOnNextDayClock)
				return overlaps;
			ArrayList temp = new ArrayList();
			
			for (int ctr = 0; ctr < currSteps.Count; ctr++)
			{
				// A step with no end text gets an end of start plus Add(1), written into the step
				// itself. StoreEndTime is unchanged, so saving still treats the step as
				// replay-count mode.
				if (((StepData)currSteps[ctr]).EndTime.Length == 0)
				{
					((StepData)currSteps[ctr]).EndTimeClk = 
						new PatternClock(((StepData)currSteps[ctr]).StartTimeClk);
					((StepData)currSteps[ctr]).EndTimeClk.Add(1);
					((StepData)currSteps[ctr]).EndTime = 
						((StepData)currSteps[ctr]).EndTimeClk.GetString();
				}
				// Only steps ending after MaxOneDayClock can reach the next day; they are gathered
				// sorted by end time. The roles are then swapped, so this pattern plays the
				// previous pattern and the marks land on its own steps.
				if (((StepData)currSteps[ctr]).EndTimeClk > PatternCreation.MaxOneDayClock)
				{
					this.InsertStep((StepData)currSteps[ctr], ref temp, 
						SortOnField.EndTime, false, -1, false, false);
				}
			}
			overlaps = this.IsOverlapWithPreviousPattern(nextSteps, 
								temp, updateBlinkStatus, true);
			temp.Clear();
			return overlaps;
		}

		private bool IsSelectedRows()
		{
            if (this.grdSteps.Selection.SelectedRows.Length == 0)
                return false;
            return true;
		}

		private bool IsSelectedRowsContainsData()
		{
			bool hasData = false;

            // True when any selected row other than the header has an activation.
            SourceGrid2.Range range = this.grdSteps.Selection.GetRange();
            if (range.RowsCount == 0)
                return hasData;
            for (int ctr = range.Start.Row; ctr <= range.End.Row; ctr++)
            {
                if (ctr == 0) continue;
				if (IsEmptyStep(ctr) == false)
				{
					hasData = true;
					break;
				}
			}
			return hasData;
		}

		private bool IsEmptyStep(int rowIndex)
		{
			bool IsEmpty = false;
			if (this.grdSteps[rowIndex, (int)PtnEditGrd.activation].DisplayText.Length == 0)
			{
				IsEmpty = true;
			}
			return IsEmpty;
		}

		private void CopyToClipBoard()
		{
			if (this.grdSteps.Selection.SelectedRows.Length == 0)
                return;
			// The clipboard is replaced, not appended to. Blank rows are skipped, and each entry
			// is a new StepData object built from the row's step rather than the row's own object.
			this.ClipBoard.Clear();
            foreach (SourceGrid2.RowInfo row in grdSteps.Selection.SelectedRows)
            {
				string activation = grdSteps[row.Index, (int)PtnEditGrd.activation].DisplayText;
				if (activation.Length == 0) continue;

				ClipBoard.Add(new StepData((StepData)grdSteps[row.Index, (int)PtnEditGrd.arrObjectRef].Value));
            }
			this.UpdatePasteStatus();
        }

		private void CutSelectedStepsToClipBoard()
		{
			// Copy must come before DeleteRows, which removes the steps and their rows.
			this.StopBlink();
			this.CopyToClipBoard();
			this.DeleteRows();
			this.RestartBlink();
		}

		private void PasteStepsFromClipBoard()
		{
			if (this.ClipBoard.Count == 0)
				return;

			try
			{
                // Pasting starts at the focused data row and moves down one row per clip. Each
                // clip is copied again, so the clipboard can be pasted more than once.
                SourceGrid2.Position focusedCell = this.grdSteps.FocusCellPosition;
                if (focusedCell.Row <= 0)
                    return;

                int startRow = focusedCell.Row;

				foreach (StepData clip in ClipBoard)
				{
					// Stops at the per-pattern row limit, once the target row index reaches
					// MaxStepsInOnePattern plus the header rows.
					if (startRow >= (Pattern.MaxStepsInOnePattern + grdSteps.FixedRows))
						{
							MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"),
								Pattern.MaxStepsInOnePattern),
								AppUtil.ApplicationName,
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
							break;
						}
						// When the target row is occupied, a trailing blank row is dropped if the
						// grid is over the limit; if it is still over, pasting stops.
						if (grdSteps[startRow, (int)PtnEditGrd.activation].DisplayText.Length != 0)
						{
							if ((this.grdSteps.RowsCount > Pattern.MaxStepsInOnePattern) &&
								(grdSteps[this.grdSteps.RowsCount - 1, (int)PtnEditGrd.activation].DisplayText.Length == 0))
							{
								grdSteps.Rows.Remove(grdSteps.RowsCount - 1);
							}
							if ((startRow > Pattern.MaxStepsInOnePattern) ||
								(this.grdSteps.RowsCount > Pattern.MaxStepsInOnePattern))
							{
								MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"),
									Pattern.MaxStepsInOnePattern),
									AppUtil.ApplicationName,
									MessageBoxButtons.OK,
									MessageBoxIcon.Warning);
								break;
							}
						}
						// Stops at the global limit before adding. Example: 90 steps elsewhere, 10
						// here and a limit of 100 stop the paste before the first clip.
						if (PatternCreation.TotalPatternSteps + this._newSteps >= Pattern.MaxPatternSteps)
						{
							MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"),
								Pattern.MaxPatternSteps),
								AppUtil.ApplicationName,
								MessageBoxButtons.OK,
								MessageBoxIcon.Stop);
							break;
						}
						// A blank row is created at the target when it is the last row (if both
						// limits allow) or when it holds any data, so an existing step is pushed
						// down rather than overwritten.
						if (startRow == (grdSteps.RowsCount - 1))
						{
							if ((grdSteps.RowsCount < (Pattern.MaxStepsInOnePattern + grdSteps.FixedRows)) &&
								(PatternCreation.TotalPatternSteps + this._newSteps) < Pattern.MaxPatternSteps)
							{
								this._gridHandler.CreateBlankRow(startRow);
							}
						}
						else if ((grdSteps[startRow, (int)PtnEditGrd.activation].DisplayText.Length != 0) ||
								(grdSteps[startRow, (int)PtnEditGrd.startTime].DisplayText.Length != 0) ||
								(grdSteps[startRow, (int)PtnEditGrd.endTime].DisplayText.Length != 0) ||
								(grdSteps[startRow, (int)PtnEditGrd.replayCount].DisplayText.Length != 0))
						{
							this._gridHandler.CreateBlankRow(startRow);
						}
						StepData step = new StepData(clip);
						// The step goes into _allSteps by start time but into grid row startRow
						// without a new row, filling the blank row prepared above. A result of -1
						// (pattern full) ends the paste.
						int pos = InsertStep(step, ref this._allSteps, 
							SortOnField.StartTime, true, startRow, false, false);
						if (pos < 0)
							break;
						// Overlap links and flags are updated for each pasted step, within this
						// pattern and, when loaded, with the neighbours.
						this.UpdateCurrentOverlapReferencesAndStatus(step, this._allSteps);
						this.UpdatePatternOverlapReferencesAndStatus(ref step);
						if (this.IsDirty == false)
						{
							this.IsDirty = true;
						}
						startRow++;
						this._newSteps++;
					}
					// Keeps a trailing blank row when the paste reached the end of the grid.
					if (startRow == this.grdSteps.RowsCount)
					{
						if ((this.grdSteps.RowsCount < (Pattern.MaxStepsInOnePattern + grdSteps.FixedRows)) &&
							((PatternCreation.TotalPatternSteps + this._newSteps) < Pattern.MaxPatternSteps))
						{
							this._gridHandler.CreateBlankRow(startRow);
						}
					}
				this._gridHandler.UpdateView();
                this.grdSteps.Rows[startRow].Focus();
				this.RestartBlink();
			}
			catch (Exception ex)
			{
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
		}

		private void InsertRow()
		{
			try
			{
                SourceGrid2.Position focusedCell = this.grdSteps.FocusCellPosition;
				// Does nothing when the global limit is reached or the focus is on the header.
				if ((PatternCreation.TotalPatternSteps + this._newSteps) >= Pattern.MaxPatternSteps)
				{
					return;
				}

                if (focusedCell.Row < 1)
                    return;
				// A blank row is inserted while the grid holds at most MaxStepsInOnePattern rows.
				// When the grid is exactly full and its last row is blank, that row is removed
				// first. Example: with a limit of 100, 101 rows and row 100 blank, row 100 goes
				// and a blank row is inserted at the focused row.
				bool init = false;
				if (this.grdSteps.RowsCount <= Pattern.MaxStepsInOnePattern)
				{
					init = true;
				}
				else if ((this.grdSteps.RowsCount == (Pattern.MaxStepsInOnePattern + grdSteps.FixedRows)) &&
						(IsEmptyStep(Pattern.MaxStepsInOnePattern) == true))
				{
					this.grdSteps.Rows.Remove(Pattern.MaxStepsInOnePattern);
					init = true;
				}
				if (init)
				{
					
					_gridHandler.CreateBlankRow(focusedCell.Row);
					_gridHandler.UpdateView();
                    this.grdSteps.Rows[focusedCell.Row].Focus();
                    this.grdSteps.Rows[focusedCell.Row].Select = true;   
				}
			}
			catch (Exception ex)
			{
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
		}

		private void MayBeCreateBlankRow()
		{
			// When only the header is left, a blank row 1 is added. Otherwise a blank row is
			// appended only when the last row holds a step and both limits allow another.
			if (this.grdSteps.RowsCount <= this.grdSteps.FixedRows)
			{
				this._gridHandler.CreateBlankRow(this.grdSteps.FixedRows);
				this._gridHandler.SetVisualProperties(this.grdSteps.FixedRows);
				return;
			}
			int lastRow = this.grdSteps.RowsCount;
			if ((this.grdSteps[lastRow - 1, (int)PtnEditGrd.activation].DisplayText.Length > 0) &&
				(this.grdSteps.RowsCount < (Pattern.MaxStepsInOnePattern + grdSteps.FixedRows)) &&
				((PatternCreation.TotalPatternSteps + this._newSteps) < Pattern.MaxPatternSteps))
			{
				this._gridHandler.CreateBlankRow(lastRow);
				this._gridHandler.SetVisualProperties(lastRow);
			}
		}

		private void DeleteRows()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
                // Nothing happens with no selection, or when the grid has a single data row and
                // that row is blank.
                if (this.grdSteps.Selection.SelectedRows.Length == 0)
                    return;
				if ((this.grdSteps.RowsCount == this.grdSteps.FixedRows + 1) &&
                    this.NoData())
					{
						return;
					}

				// The selection is one range. Each row in it that carries a StepData has its
				// overlap links removed before it leaves _allSteps, so no other step keeps a
				// reference to it.
				SourceGrid2.Range range = this.grdSteps.Selection.GetRange();
                SourceGrid2.Position startPos = range.Start;
				int start = startPos.Row;
				int removedCount = 0;
				for (int ctr = start; ctr < (start + range.RowsCount); ctr++)
				{
					StepData del_step = 
								(StepData)this.grdSteps[ctr, (int)PtnEditGrd.arrObjectRef].Value;
					if (del_step != null)
					{
						this.RemoveCurrentOverlapStepReferences(del_step, this._allSteps);
						if (this._blinkOnLoad)
							this.RemovePatternOverlapStepRef(del_step);
							
						this.RemoveFromCollection(this._allSteps, del_step);
						removedCount++;
					}
				}
				this.grdSteps.Rows.RemoveRange(start, range.RowsCount);
				// Only rows that held a step lower _newSteps, so deleting blank rows leaves the
				// count unchanged.
				this._newSteps -= removedCount;

				this.IsDirty = true;
				// A blank row is restored if needed before focusing, and focus returns to the
				// first deleted position.
				this.MayBeCreateBlankRow();
				this.RestartBlink();
				this._gridHandler.UpdateView();
				this.grdSteps.Rows[start].Focus();
			}
			catch (Exception ex)
			{
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Enables or disables the edit menu items and updates the paste item
		/// </summary>
		/// <param name="isEnable"></param>
		private void EnableEditMenuItems(bool isEnable)
		{
			EnableContextMenuItems(isEnable);
			this.UpdatePasteStatus();
		}

		private void EnableContextMenuItems(bool isEnable)
		{
			this.mnuCut.Enabled = isEnable;
			this.mnuCopy.Enabled = isEnable;
			this.mnuDelete.Enabled = isEnable;
		}

		private void UpdatePasteStatus()
		{
			if (this.ClipBoard.Count == 0)
			{
				this.mnuPaste.Enabled = false;
				return;
			}
			this.mnuPaste.Enabled = true;
		}

		private int GetTotalSteps()
		{
			// Sums the stored CM, BGM and relay step counts over every pattern in AllPatterns; an
			// empty pattern list gives 0.
			string[] patterns = PatternCreation.AllPatterns.Patterns.GetCategories();
			if (patterns.Length == 0)
			{
				return 0;
			}
			int stepCount = 0;
			for(int pattCtr = 0; pattCtr < patterns.Length; pattCtr++)
			{
				int cm = Pattern.NumberOfSteps(patterns[pattCtr], ActivationType.Cm);
				stepCount += cm;
				cm = Pattern.NumberOfSteps(patterns[pattCtr], ActivationType.Bgm);
				stepCount += cm;
				cm = Pattern.NumberOfSteps(patterns[pattCtr], ActivationType.Relay);
				stepCount += cm;
			}
			return stepCount;
			
		}

		private void txtPattern_Leave(object sender, System.EventArgs e)
		{
			// Any difference from the last accepted name marks the form and the project as
			// changed; validation waits until SaveDetails.
			if (this.txtPattern.Text.CompareTo(this._prevName) != 0)
			{
				this.IsDirty = true;
				if (!AppUtil.GetMainForm().HasProjectChanged)
                {
                    AppUtil.GetMainForm().HasProjectChanged = true;
                }
			}
        }

        private bool ValidateName()
        {
            try
            {
                // Checks run in order: allowed characters, then length, then, for a changed name,
                // uniqueness and the absence of =, [ and ] or a spaces-only name. An empty name,
                // when a previous name exists, restores the previous name and passes.
                string name = txtPattern.Text;

                // Validation 1
                if (!AppUtil.ASCIIHWKatakana(name))
                {
                    MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"),
                                AppUtil.ApplicationName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                    return false;
                }
                
                // Validation 2
                if (name.Length > Pattern.NameLen)
                {
                    MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERN_NAME_TOO_LONG"),
                                        Pattern.NameLen),
                                    AppUtil.ApplicationName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return false;
                }

                if (name.Length == 0 && _prevName.Length > 0)
                {
                    txtPattern.Text = _prevName;
                    return true;
                }
                
                // Validation 3 & 4
                if (_prevName.CompareTo(name) != 0)
                {
                    if (_refPatternCreation.PatternExists(name))
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXISTS"),
                                        AppUtil.ApplicationName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        return false;
                    }
                    else if (name.IndexOf('=') != -1 ||
                              name.IndexOf('[') != -1 ||
                              name.IndexOf(']') != -1 ||
                              Pattern.IsSpaceOnly(name))
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"),
                                        AppUtil.ApplicationName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged, and the name is then accepted as if it were valid.
                Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
            }

            // Acceptance advances _prevName, which makes IsNameChanged false until the text
            // changes again.
            _prevName = txtPattern.Text;
            return true;
        }

		private void txtComment_Leave(object sender, System.EventArgs e)
		{
			if (this._prevComment.CompareTo(this.txtComment.Text) != 0)
			{
				this.IsDirty = true;
				if (!AppUtil.GetMainForm().HasProjectChanged)
                {
                    AppUtil.GetMainForm().HasProjectChanged = true;
                }
			}
		}

        private bool ValidateComment()
        {

            // Commas are rejected first, then length is checked; acceptance advances _prevComment.
            if (this.txtComment.Text.Contains(","))
            {
                MessageBox.Show(AppUtil.GetMessage("ID_PATTERN_COMMENT_CHAR"),
                               AppUtil.ApplicationName,
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Error);
                return false;
            }

            if (this.txtComment.Text.Length > Pattern.CommentLen)
            {
                MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERN_COMMENT_TOO_LONG"), Pattern.CommentLen),
                   AppUtil.ApplicationName,
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Warning);
                return false;
            }

            _prevComment = txtComment.Text;

            return true;
        }

		private bool IsCommentChanged()
		{
			if (this._prevComment.CompareTo(this.txtComment.Text) == 0)
				return false;
			return true;
		}

		private bool IsNameChanged()
		{
			if (this._prevName.CompareTo(this.txtPattern.Text) == 0)
				return false;
			return true;
        }




        private void tmrOverlapCheck_Tick(object sender, EventArgs e)
        {
            try
            {
                // Runs the first full overlap scan, including the neighbours when they were
                // loaded, then stops itself and starts blinking. On failure both timers stop and
                // the error is logged.
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_STATUS_BUSY");
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                CheckForOverlappedStepsOfCurrentPattern();
                if (_blinkOnLoad)
                {
                    IsOverlapWithPreviousPattern(_allSteps, _prevPatternSteps,
                                                             true, false);
                    IsOverlapWithNextPattern(_allSteps, _nextPatternSteps, true);
                }
                tmrOverlapCheck.Stop();
                tmrBlink.Start();
            }
            catch (Exception ex)
            {
                tmrOverlapCheck.Stop();
                tmrBlink.Stop();
                Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_STATUS_DEFAULT");
            }


        }

        public void ModifyStep(int row)
        {

            bool newStep = false;
            // Header rows and out-of-range rows are ignored.
            if (row < 1 || row >= grdSteps.RowsCount)
                return;
            StepData actualStep = null;
            StepData step = null;
            // A blank row starts a new step prefilled from the row above, after the global limit
            // is checked. An existing row is edited through a new StepData copy, so the row's own
            // object is not changed by the dialog.
            if (grdSteps[row, (int)PtnEditGrd.activation].DisplayText.Length == 0)
            {
                if (PatternCreation.TotalPatternSteps + _newSteps >= Pattern.MaxPatternSteps)
                {
                    MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"),
                        Pattern.MaxPatternSteps),
                        AppUtil.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                    return;
                }
                newStep = true;
                SetDefaultStepValues(row, ref step);
            }
            else
            {
                actualStep = (StepData)grdSteps[row, (int)PtnEditGrd.arrObjectRef].Value;
                if (actualStep != null)
                {
                    step = new StepData(actualStep);
                }
            }
            // A row that has text but no StepData in its hidden column cannot be edited.
            if (step == null)
                return;
            ShowStepDialog(row, ref actualStep, ref step, newStep);
            
        }

        private void SetDefaultStepValues(int row, ref StepData step)
        {
            // Row 1 starts at 00:00:00 with a provisional end of 00:00:01, in replay-count mode.
            string startTime = string.Format("00:00:00");
            string endTime = string.Format("00:00:01");
            string activation = string.Empty;
            string volume = string.Empty;
            string shuffle = string.Empty;
            string replay = string.Empty;
            string repeatInterval = string.Empty;
            bool storeEndTime = false;

            // Later rows chain from the row above. After an end-time row, the new step starts at
            // that end and ends one Add(1) later, checked by ValidateEndTime. After a replay-count
            // row, it copies the start time and replay count. Activation, volume, shuffle text and
            // repeat interval are copied too. Example: a row above of 10:00:00–10:05:00 gives a
            // start of 10:05:00.
            if (row > 1)
            {
                startTime = grdSteps[row - 1, (int)PtnEditGrd.endTime].DisplayText;

                if (grdSteps[row - 1, (int)PtnEditGrd.endTime].DisplayText != "")
                {
                    endTime = startTime;
                    PatternClock tim = PatternClock.Convert(endTime);
                    tim.Add(1);
                    PatternCreation.ValidateEndTime(ref tim);
                    endTime = tim.GetString();
                    storeEndTime = true;
                }
                else
                {
                    startTime = grdSteps[row - 1, (int)PtnEditGrd.startTime].DisplayText;
                    replay = grdSteps[row - 1, (int)PtnEditGrd.replayCount].DisplayText;
                    storeEndTime = false;
                }
                activation = grdSteps[row - 1, (int)PtnEditGrd.activation].DisplayText;
                volume = grdSteps[row - 1, (int)PtnEditGrd.volume].DisplayText;
                shuffle = grdSteps[row - 1, (int)PtnEditGrd.shuffle].DisplayText;
                repeatInterval = grdSteps[row - 1, (int)PtnEditGrd.repeatInterval].DisplayText;
            }

            SourceGrid2.RowInfo rowInfo = this.grdSteps.Rows[row];
            step = new StepData();
            step.StartTime = startTime;
            step.StartTimeClk = PatternClock.Convert(startTime);
            step.EndTime = endTime;
            step.EndTimeClk = PatternClock.Convert(endTime);
            step.RowRef = rowInfo;
            step.Activation = activation;
            step.Volume = volume;
            step.Shuffle = shuffle;
            step.ReplayCnt = replay;
            step.RepeatInterval = repeatInterval;
            step.StoreEndTime = storeEndTime;

        }

        private void ShowStepDialog(int row, ref StepData srcStep, ref StepData step, bool newOne)
        {
            // The dialog edits step in place. srcStep, the step stored in the row, is only read
            // afterwards to unlink and remove it.
            PatternStepEdit stepEdit = new PatternStepEdit();
            stepEdit.EditingStep = step;
            stepEdit.StepNo = row.ToString();
            // Relay steps are given Pattern.EndlessReplayCount before the dialog opens.
            if (step.Activation.StartsWith(Pattern.ActivationMake))
            {
                step.ReplayCnt = Pattern.EndlessReplayCount.ToString();
            }
            stepEdit.NewStep = newOne;
            stepEdit.ShowDialog();
            // Disposed at once: Mono finalizes an undisposed dialog through its owner's layout and fails.
            stepEdit.Dispose();
            // Nothing changes unless the dialog reports an edit.
            if (stepEdit.IsDirty)
            {
                this.StopBlink();

                if (newOne)
                {
                    this._newSteps++;
                }

                this.IsDirty = true;
                bool updateAll = false;
                // Normalises the edited step. Relay steps drop replay, interval and volume, and
                // the mode then clears either the replay count or the end time, so exactly one of
                // them is kept.
                if (this.ExtractActivationType(step.Activation) == ActivationType.Relay)
                {
                    step.ReplayCnt = string.Empty;
                    step.RepeatInterval = string.Empty;
                    step.Volume = string.Empty;
                }
                else
                {
                    updateAll = true;
                }
                if (step.StoreEndTime)
                    step.ReplayCnt = string.Empty;
                else
                {
                    step.EndTime = string.Empty;
                    step.EndTimeClk = null;
                }

                step.RowRef = this.grdSteps.Rows[row];
                // The old step leaves _allSteps, with its overlap links, before the edited one is
                // inserted, so the list stays sorted and holds one object per row.
                if (!newOne && srcStep != null)
                {
                    this.RemoveCurrentOverlapStepReferences(srcStep, this._allSteps);
                    RemovePatternOverlapStepRef(srcStep);
                    this.RemoveFromCollection(this._allSteps, srcStep);
                }
                // Inserted by start time without touching the grid: the row keeps its place and
                // only its cells are rewritten below.
                int pos = this.InsertStep(step, ref this._allSteps,
                                SortOnField.StartTime, false, 0, false, false);
                if (pos < 0)
                    return;

                this.UpdateCurrentOverlapReferencesAndStatus(step, this._allSteps);
                this.UpdatePatternOverlapReferencesAndStatus(ref step);

                // The hidden column now points at the new object, which RowRef ties back to this
                // row.
                grdSteps[row, (int)PtnEditGrd.arrObjectRef].Value = this._allSteps[pos];
                grdSteps[row, (int)PtnEditGrd.startTime].Value = step.StartTime;
                grdSteps[row, (int)PtnEditGrd.endTime].Value = step.EndTime;
                grdSteps[row, (int)PtnEditGrd.activation].Value = step.Activation;
                if (newOne)
                {
                    grdSteps[row, (int)PtnEditGrd.EditLink].Value = new SourceGrid2.Cells.Real.Link(AppUtil.GetMessage("ID_PATTERN_EDIT_LINK"));
                    grdSteps[row, (int)PtnEditGrd.EditLink].Behaviors.Add(this._gridHandler);
                    grdSteps[row, (int)PtnEditGrd.EditLink].VisualModel = this._gridHandler.NormalEditModel;
                    ((SourceGrid2.Cells.Real.Link)grdSteps[row, (int)PtnEditGrd.EditLink]).Click += new PositionEventHandler(this.LblPatternStepEdit_Clicked);
                }
                grdSteps[row, (int)PtnEditGrd.volume].Value = step.Volume;
                // remove replay data from cell when type is Make
                if (ExtractActivationType(step.Activation) == ActivationType.Relay)
                {
                    grdSteps[row, (int)PtnEditGrd.replayCount].Value = "";
                }
                if ((ExtractActivationType(step.Activation) == ActivationType.Cm) ||
                    (ExtractActivationType(step.Activation) == ActivationType.Relay))
                {
                    grdSteps[row, (int)PtnEditGrd.repeatInterval].Value = "";
                    grdSteps[row, (int)PtnEditGrd.shuffle].Value = "";
                }
                grdSteps[row, (int)PtnEditGrd.replayCount].Value = step.ReplayCnt;

				// BGM rows show the localised shuffle text and the repeat interval; CM and relay
				// rows had both blanked above.
				if (ExtractActivationType(step.Activation) == ActivationType.Bgm)
				{
					if (step.Shuffle.CompareTo(Pattern.ShuffleOff) == 0)
						grdSteps[row, (int)PtnEditGrd.shuffle].Value = AppUtil.GetMessage("ID_PATTERN_SHUFFLE_OFF");
					else
						grdSteps[row, (int)PtnEditGrd.shuffle].Value = AppUtil.GetMessage("ID_PATTERN_SHUFFLE_ON");

					grdSteps[row, (int)PtnEditGrd.repeatInterval].Value = step.RepeatInterval;
				}
				// Music steps push their volume to every row with the same activation, because
				// volume is stored per playlist entry.
				if (updateAll)
				{
					UpdateVolumeOfAllSteps(step.Activation, step.Volume);
				}
				this.EnableEditMenuItems(true);
				this.MayBeCreateBlankRow();

                this.RestartBlink();
            }
            stepEdit = null;
        }

		private void UpdateVolumeOfAllSteps(string activation, string newVolume)
		{
			// Matches on the displayed activation text and skips rows without a StepData.
			for (int ctr = 1; ctr < this.grdSteps.RowsCount; ctr++)
			{
				if (this.grdSteps[ctr, (int)PtnEditGrd.activation].DisplayText.CompareTo(activation) == 0)
				{
                    object step = grdSteps[ctr, (int)PtnEditGrd.arrObjectRef].Value;
                    if (step != null)
                    {
                        this.grdSteps[ctr, (int)PtnEditGrd.volume].Value = newVolume;
                        ((StepData)step).Volume = newVolume;
                    }
				}
			}
		}

		private void RemoveFromCollection(System.Collections.ArrayList obj, StepData item)
		{
			if (obj == null)
				return;
			if (item == null)
				return;
			if (obj.Count == 0)
				return;
			// ArrayList.Remove drops only the first element equal to item.
			obj.Remove(item);
		}
		
	#endregion

	}
}
