/*
 * Edits one BGM play list in a modal dialog: its name, its output volume and an ordered list of
 * steps held as PlayItem objects in _tunes. A virtual SourceGrid shows the steps, with grid row 0
 * as the header and grid row r drawn from step r - 1. GettingCell hands the grid one shared cell
 * template per column instead of stored cells, and RedimView resizes the grid after each change to
 * the list. Cut, paste, delete, insert and modify from the grid's context menu change _tunes in
 * place, copy fills an internal clipboard of PlayItem copies, and MayBeCreateBlankStep keeps one
 * empty step at the end unless the list is full. CSV export and import use one layout of name row,
 * level row, header row and step rows, while _isDirty and _isOk decide whether closing asks to
 * save.
 */
namespace TORNEVAN
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using SourceGrid2;
    using SourceGrid2.Cells.Virtual;
    using SourceGrid2.VisualModels;
    using SourceGrid2.BehaviorModels;
    using ErrorLogger;
    using System.Collections;
    using Framework;
    using FileManager;

    /// <summary>
    /// The grid's row count is kept at FixedRows plus _tunes.Count, so each data row maps to an
    /// existing step; any code that adds or removes steps must call RedimView afterwards or the
    /// grid will ask for rows that no longer exist.
    /// </summary>
    public class BGMPlayListEdit : System.Windows.Forms.Form
    {
        private const int PlayListEditColumnsCount = 5;   // No of Columns in the grid play list edit i.e SLNo, Edit,Filet No, Vol, Blank Time
        /// <summary>
        /// Number of cells in each step row of the exported CSV: file number, volume and blank
        /// time.
        /// </summary>
        private const int CsvCols = 3;
        //
        // Members
        //
        private System.Windows.Forms.Label lblPlayListName;
        private System.Windows.Forms.Label lblVolume;
        private System.Windows.Forms.TextBox txtPlayListName;
        private System.Windows.Forms.ComboBox cboVolume;
        private System.Windows.Forms.Button btnExportToCSV;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ContextMenu mnuPlayListEdit;
        private System.Windows.Forms.MenuItem mnuCopy;
        private System.Windows.Forms.MenuItem mnuPaste;
        private System.Windows.Forms.MenuItem mnuCut;
        private System.Windows.Forms.MenuItem mnuDelete;
        private System.Windows.Forms.MenuItem mnuInsert;
        private System.Windows.Forms.MenuItem mnuModify;
        private System.Windows.Forms.GroupBox grpSteps;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // Member Variables
        private BGMPlayListColumnHeaderTemplate[] _columnsHeader;
        /// <summary>
        /// One template per grid column, indexed by the BGMPLEditFields value cast to int; the same
        /// instance serves every data row of its column.
        /// </summary>
        private SourceGrid2.Cells.Virtual.CellVirtual[] _columnsData;
        private SourceGrid2.VisualModels.Common _altRowModel;
        /// <summary>
        /// Set through PlayListCreationWnd; Load refreshes it and the step editor is built with it,
        /// so it must be assigned before the form is shown.
        /// </summary>
        private BGMPlayListCreation _refPlayListCreation;
        private string _playListName;
        private string _playListVolume;
        /// <summary>
        /// Steps of the play list; grid row r shows _tunes[r - 1]. A step counts as blank when its
        /// PlayNo is null or empty, and the list normally ends with one such blank step.
        /// </summary>
        private ArrayList _tunes;
        private int _playListIndex;
        /// <summary>
        /// Private to this form, not the system clipboard; it holds PlayItem objects built from
        /// copied steps, with blank steps left out.
        /// </summary>
        private ArrayList _clipBoard;
        /// <summary>
        /// Created on first use in SpawnStepEditWnd and reused for every later step edit.
        /// </summary>
        private PlayListStepEdit _playListStepEditWnd;
        // The following flag is used to check whether the play list info has been modified and also if any modifications have been done in the grid
        // This is used in OnFormClosing function to display message box asking user whether to save changes
        private bool _isDirty;      
        private SourceGrid2.GridVirtual grdTunes;
        private System.Windows.Forms.Button btnImport;
        /// <summary>
        /// Set only by btnOK_Click just before closing, so PlayListEdit_Closing can skip its save
        /// prompt; Load resets it.
        /// </summary>
        private bool _isOk;

        /// <summary>
        /// List of BGMPLItems of the BGMPlayList
        /// </summary>
        public ArrayList TunesList
        {
            get 
            {
                return _tunes;
            }
            // The grid templates receive this list in SetupGridDataCells during Load, so it has to
            // be set before the form loads; steps are then edited in place on the same object.
            set
            {
                _tunes = value;
            }
        }

        /// <summary>
        /// Must be set before the form is shown, because Load calls Refresh on it in its finally
        /// block.
        /// </summary>
        public BGMPlayListCreation PlayListCreationWnd
        {
            set
            {
                _refPlayListCreation = value;
            }
        }

        /// <summary>
        /// Copied into the name text box on Load and overwritten by ModifyPlInfo once an edited
        /// name passes validation.
        /// </summary>
        public string PlayListName
        {
            get 
            {
                return _playListName;
            }
            set
            {
                _playListName = value;
            }
        }

        /// <summary>
        /// Output volume of the play list
        /// </summary>
        public string PlayListVolume
        {
            get 
            {
                return _playListVolume;
            }
            // Copied into the volume combo box on Load and overwritten by ModifyPlInfo on OK or on
            // a Yes answer when closing.
            set
            {
                _playListVolume = value;
            }
        }

        public int PlayListIndex
        {
            set
            {
                _playListIndex = value;
            }
        }
        
        /// <summary>
        /// True once a name or volume change has been committed or any step has been changed,
        /// pasted, deleted, imported or edited.
        /// </summary>
        public bool IsDirty
        {
            get 
            {
                return _isDirty;
            }
        }

        /// <summary>
        /// Only sets defaults; the grid itself is not built until Load, after the caller has set
        /// the properties.
        /// </summary>
        public BGMPlayListEdit()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _columnsHeader = null;
            _columnsData = null;
            _refPlayListCreation = null;
            // Initial capacity matches the largest number of steps a play list may hold.
            _tunes = new ArrayList(PlayList.MaxTunesInOneBGMPlayList);
            _isDirty = false;
            _playListName = string.Empty;
            _playListVolume = string.Empty;
            _playListStepEditWnd = null;
            _altRowModel = new Common(false);
            _clipBoard = new ArrayList();
    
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
            base.Dispose(disposing);
            _columnsHeader = null;
            _columnsData = null;
            _refPlayListCreation = null;
            // The list is only dereferenced here, not cleared, so the object passed in through
            // TunesList keeps its steps.
            _tunes = null;
            _isDirty = false;
            _playListName = string.Empty;
            _playListVolume = string.Empty;
            _clipBoard.Clear();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BGMPlayListEdit));
            this.mnuPlayListEdit = new System.Windows.Forms.ContextMenu();
            this.mnuCut = new System.Windows.Forms.MenuItem();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.mnuPaste = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.mnuInsert = new System.Windows.Forms.MenuItem();
            this.mnuModify = new System.Windows.Forms.MenuItem();
            this.lblPlayListName = new System.Windows.Forms.Label();
            this.lblVolume = new System.Windows.Forms.Label();
            this.txtPlayListName = new System.Windows.Forms.TextBox();
            this.cboVolume = new System.Windows.Forms.ComboBox();
            this.btnExportToCSV = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpSteps = new System.Windows.Forms.GroupBox();
            this.grdTunes = new SourceGrid2.GridVirtual();
            this.btnImport = new System.Windows.Forms.Button();
            this.grpSteps.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuPlayListEdit
            // 
            this.mnuPlayListEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCut,
            this.mnuCopy,
            this.mnuPaste,
            this.mnuDelete,
            this.mnuInsert,
            this.mnuModify});
            resources.ApplyResources(this.mnuPlayListEdit, "mnuPlayListEdit");
            this.mnuPlayListEdit.Popup += new EventHandler(this.mnuPlayListEdit_Popup);
            // 
            // mnuCut
            // 
            resources.ApplyResources(this.mnuCut, "mnuCut");
            this.mnuCut.Index = 0;
            this.mnuCut.Click += new EventHandler(this.mnuCut_Click);
            // 
            // mnuCopy
            // 
            resources.ApplyResources(this.mnuCopy, "mnuCopy");
            this.mnuCopy.Index = 1;
            this.mnuCopy.Click += new EventHandler(this.mnuCopy_Click);
            // 
            // mnuPaste
            // 
            resources.ApplyResources(this.mnuPaste, "mnuPaste");
            this.mnuPaste.Index = 2;
            this.mnuPaste.Click += new EventHandler(this.mnuPaste_Click);
            // 
            // mnuDelete
            // 
            resources.ApplyResources(this.mnuDelete, "mnuDelete");
            this.mnuDelete.Index = 3;
            this.mnuDelete.Click += new EventHandler(this.mnuDelete_Click);
            // 
            // mnuInsert
            // 
            resources.ApplyResources(this.mnuInsert, "mnuInsert");
            this.mnuInsert.Index = 4;
            this.mnuInsert.Click += new EventHandler(this.mnuInsert_Click);
            // 
            // mnuModify
            // 
            resources.ApplyResources(this.mnuModify, "mnuModify");
            this.mnuModify.Index = 5;
            this.mnuModify.Click += new EventHandler(this.mnuModify_Click);
            // 
            // lblPlayListName
            // 
            resources.ApplyResources(this.lblPlayListName, "lblPlayListName");
            this.lblPlayListName.Name = "lblPlayListName";
            // 
            // lblVolume
            // 
            resources.ApplyResources(this.lblVolume, "lblVolume");
            this.lblVolume.Name = "lblVolume";
            // 
            // txtPlayListName
            // 
            resources.ApplyResources(this.txtPlayListName, "txtPlayListName");
            this.txtPlayListName.Name = "txtPlayListName";
            // 
            // cboVolume
            // 
            resources.ApplyResources(this.cboVolume, "cboVolume");
            this.cboVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVolume.Items.AddRange(new object[] {
            resources.GetString("cboVolume.Items"),
            resources.GetString("cboVolume.Items1"),
            resources.GetString("cboVolume.Items2"),
            resources.GetString("cboVolume.Items3"),
            resources.GetString("cboVolume.Items4"),
            resources.GetString("cboVolume.Items5"),
            resources.GetString("cboVolume.Items6"),
            resources.GetString("cboVolume.Items7"),
            resources.GetString("cboVolume.Items8"),
            resources.GetString("cboVolume.Items9")});
            this.cboVolume.Name = "cboVolume";
            // 
            // btnExportToCSV
            // 
            resources.ApplyResources(this.btnExportToCSV, "btnExportToCSV");
            this.btnExportToCSV.Name = "btnExportToCSV";
            this.btnExportToCSV.Click += new EventHandler(this.btnExportToCSV_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // grpSteps
            // 
            resources.ApplyResources(this.grpSteps, "grpSteps");
            this.grpSteps.Controls.Add(this.grdTunes);
            this.grpSteps.Name = "grpSteps";
            this.grpSteps.TabStop = false;
            // 
            // grdTunes
            // 
            resources.ApplyResources(this.grdTunes, "grdTunes");
            this.grdTunes.AutoSizeMinHeight = 10;
            this.grdTunes.AutoSizeMinWidth = 10;
            this.grdTunes.AutoStretchColumnsToFitWidth = false;
            this.grdTunes.AutoStretchRowsToFitHeight = false;
            this.grdTunes.ContextMenu = this.mnuPlayListEdit;
            this.grdTunes.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
            this.grdTunes.FocusStyle = SourceGrid2.FocusStyle.None;
            this.grdTunes.GridToolTipActive = true;
            this.grdTunes.Name = "grdTunes";
            this.grdTunes.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
            this.grdTunes.GettingCell += new SourceGrid2.PositionEventHandler(this.grdTunes_GettingCell);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // BGMPlayListEdit
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.grpSteps);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnExportToCSV);
            this.Controls.Add(this.cboVolume);
            this.Controls.Add(this.txtPlayListName);
            this.Controls.Add(this.lblVolume);
            this.Controls.Add(this.lblPlayListName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BGMPlayListEdit";
            this.ShowInTaskbar = false;
            this.Closing += new CancelEventHandler(this.PlayListEdit_Closing);
            this.Load += new System.EventHandler(this.BGMPlayListEdit_Load);
            this.grpSteps.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Builds the grid and fills the controls once the caller has supplied the name, volume and
        /// list; the finally block runs even when setup fails, so the form still opens with menus
        /// enabled.
        /// </summary>
        private void BGMPlayListEdit_Load(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_OCM_BUSY");

                // Hooked here rather than in InitializeComponent; each load of this instance adds
                // one more handler.
                this.grdTunes.Selection.SelectionChange += new SelectionChangeEventHandler(this.Selection_SelectionChange);

                mnuModify.Text = AppUtil.GetMessage("ID_MNU_EDIT");
                mnuCopy.Text = AppUtil.GetMessage("ID_MNU_COPY");
                mnuPaste.Text = AppUtil.GetMessage("ID_MNU_PASTE");
                mnuCut.Text = AppUtil.GetMessage("ID_MNU_CUT");
                mnuDelete.Text = AppUtil.GetMessage("ID_MNU_DELETE");
                mnuInsert.Text = AppUtil.GetMessage("ID_MNU_INSERT");

                // Clears state from any earlier showing of this same form instance.
                _clipBoard.Clear();
                _isDirty = false;
                _isOk = false;
                // Must run before anything touches grid rows, since it creates the column
                // templates and sizes the grid from _tunes.
                SetupTunesView();
                txtPlayListName.Text = _playListName;
                cboVolume.Text = _playListVolume;
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Write(LogType.FILE, ex.Message);
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_LOAD"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                EnableContextMenuItems(true);
                Cursor.Current = Cursors.Default;
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                AppUtil.GetMainForm().Update();
                // Throws if PlayListCreationWnd was never set.
                _refPlayListCreation.Refresh();
                this.Refresh();
                // At least two rows means the header plus one step, so row 1 exists to take the
                // focus.
                if (this.grdTunes.RowsCount >= 2)
                {
                    this.grdTunes.Rows[1].Focus();
                }
            }
        }

        /// <summary>
        /// Selection change event of the grid itself
        /// </summary>
        private void Selection_SelectionChange(object sender, SelectionChangeEventArgs e)
        {
            // Enables cut, copy and delete only when the new selection covers at least one
            // non-blank step.
            SourceGrid2.Range rToProcess = e.Range;

            if (rToProcess.RowsCount == 0)
            {
                return;
            }

            // Stays true when every row in the range is the header or a blank step; for example a
            // selection of only row 0 disables the commands.
            bool bIsBlank = true;
            // checking what all rows are blank
            for (int iRow = e.Range.Start.Row; iRow <= e.Range.End.Row; iRow++)
            {
                // Row 0 is the header and has no step behind it.
                if (iRow > 0)
                {
                    if (!IsBlankStep(iRow - 1))
                    {
                        bIsBlank = false;
                        break;
                    }
                }
            }

            if (bIsBlank)
            {
                EnableContextMenuItems(false);
                return;
            }

            EnableContextMenuItems(true);
        }

        /// <summary>
        /// Called by the virtual grid whenever it needs the cell for a position; no per-row cells
        /// exist, so the row number alone decides which step a shared template reads.
        /// </summary>
        private void grdTunes_GettingCell(object sender, SourceGrid2.PositionEventArgs e)
        {
            try
            {                
                // Locks on the list object itself, the same lock taken by cut and delete while
                // they remove steps.
                Monitor.Enter(_tunes);
                if (e.Position.Row == 0)
                {
                    e.Cell = _columnsHeader[e.Position.Column];
                }
                else
                {
                    // Rows past the end of the list get no cell assigned here.
                    if (IsStepOutOfRange(e.Position.Row - 1))
                    {
                        return;
                    }

                    e.Cell = _columnsData[e.Position.Column];
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                Monitor.Exit(_tunes);
            }
        }

        /// <summary>
        /// Writes the current name, volume and steps to a CSV file chosen by the user; any failure
        /// is logged and reported, and the status bar and cursor are restored either way.
        /// </summary>
        private void btnExportToCSV_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Status bar update
                SetStatusBarText("ID_PL_EXPORT_SBAR");
                Cursor.Current = Cursors.WaitCursor;

                // File Dialog box to save the file
                SaveFileDialog saveFile = new SaveFileDialog();
               
                saveFile.Title = AppUtil.GetMessage("ID_PL_EXPORT_TO");
                saveFile.RestoreDirectory = true;
                saveFile.Filter = "CSV Files (*.csv)|*.csv|All Files(*.*)|*.*";
                // Nothing is written if the dialog is cancelled.
                if (DialogResult.OK == saveFile.ShowDialog(this))
                {
                    ExportData(saveFile.FileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EXPORT_TO_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLogger.ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Commits a changed name or volume only after validation; an invalid name keeps the dialog
        /// open with the focus in the name box.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // play list information has been modified
            if (IsDirtyPlInfo())
            {
                // Reached only when the name or volume differs from the stored values, so an
                // untouched form closes without validation.
                if (IsValidPlName()) // validating the pl name
                {
                    ModifyPlInfo();
                    if (!_isDirty)
                        _isDirty = true;
                }
                else
                {
                    txtPlayListName.Focus();
                    return;
                }
            }
            // Mono raises Closing as soon as DialogResult is set, so _isOk comes first.
            _isOk = true;
            this.DialogResult = DialogResult.OK;
            // PlayListEdit_Closing still runs here but returns at once because _isOk is set.
            this.Close();
        }

        /// <summary>
        /// Ask to Save the changes if any the changes has been made to the current grid.
        /// When saving, validate the input and if the input data is not valid, return from the function
        /// so that the focus remains where it is
        /// </summary>
        private void PlayListEdit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Prompts to save when name, volume or steps changed and the close did not come from
            // OK; Cancel, or a Yes with an invalid name, keeps the form open by setting e.Cancel.
            if (_isOk)
            {
                return;
            }
            // Update the collection with the data from the grid 
            // Ask for saving the changes made

            // play list information has been modified
            if (IsDirtyPlInfo() || _isDirty)
            {
                // Nothing changed: the close goes ahead with whatever DialogResult is already set,
                // such as Cancel from the cancel button.
                DialogResult dlgResult = DialogResult.OK;
                dlgResult = MessageBox.Show(AppUtil.GetMessage("MSG_PL_EDIT_SAVECHANGES"), AppUtil.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (dlgResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (dlgResult == DialogResult.Yes)
                {
                    // Same validation and commit as btnOK_Click, so a Yes here ends in the same
                    // state as pressing OK.
                    if (IsValidPlName()) // validating the pl name
                    {
                        ModifyPlInfo();
                        if (!_isDirty)
                            _isDirty = true;
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        txtPlayListName.Focus();
                        e.Cancel = true;
                    }
                }
                else
                {
                    // No discards the name and volume edits; the step changes already made to
                    // _tunes in place are not undone here.
                    DialogResult = DialogResult.Cancel;
                }
            }

        }
        
        /// <summary>
        /// This function inserts a blank item just before the focus row
        /// </summary>
        private void mnuInsert_Click(object sender, System.EventArgs e)
        {
            // Inserts a blank step above the focused row; when the list is full it frees a slot by
            // dropping the trailing blank step, unless that is the focused step itself.
            try
            {
                RowInfo selectRow = this.grdTunes.FocusRow;

                // Selected header row. return. 
                if (selectRow == null || selectRow.Index <= 0)
                {
                    return;
                }

                // Grid row numbers start at 1 for data, so focused row 3 means step index 2.
                int iStepNoinCollection = selectRow.Index - 1;
                if (!CanInsertRow())
                {
                    // REMOVE A BLANK STEP FROM THE END TO ACCOMADATE THIS NEW BLANK STEP
                    // Make sure blank step is not what is going to go away
                    if (IsBlankStep(_tunes.Count - 1) && iStepNoinCollection != _tunes.Count - 1)
                    {
                        // With a maximum of M steps and a blank at index M - 1, removing it and
                        // inserting the new blank leaves the count at M.
                        _tunes.RemoveAt(_tunes.Count - 1);
                    }
                    else
                    {
                        MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_BGMPL_STEPS_LIMIT_EXCEEDED"), PlayList.MaxTunesInOneBGMPlayList), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // The grid is resized and redrawn only after the list change, keeping row count
                // and list length in step.
                InsertBlankStep(iStepNoinCollection);
                RedimView();
                this.Refresh();
                UpdateMenuItemStatusOfStep(iStepNoinCollection);
             }
            catch (Exception)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_INSERT"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This will show the PlayListStepEdit window. 
        /// </summary>
        private void mnuModify_Click(object sender, System.EventArgs e)
        {
            try
            {
                RowInfo selectRow = this.grdTunes.FocusRow;

                if (selectRow == null)
                {
                    return;
                }
                // Selected header row. return. 
                if (selectRow.Index <= 0)
                {
                    return;
                }

                // Converts the one-based data row to the zero-based index that SpawnStepEditWnd
                // expects.
                int iStepNo = selectRow.Index - 1;
                SpawnStepEditWnd(iStepNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_MODIFY"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLogger.ErrorLog.Write(LogType.FILE, ex.Message);
            }
        }

        /// <summary>
        /// This will delete the selected rows in the BGMPlayListEdit grid
        /// </summary>
        private void mnuDelete_Click(object sender, System.EventArgs e)
        {
            // The selection check and deletion run inside the try, so the status bar is reset by
            // the finally block even when nothing is selected.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");
                
                // BGMPL must have atleast one row to be valid.
                // Editing not allowed in BGMPL to hold 0 rows.
                if (!IsSelectedRows())
                    return;

                // Removes the selected steps and restores the trailing blank step; see
                // DeleteSelectedRows.
                DeleteSelectedRows();
            }
            catch (Exception ex)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_CLEAR"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLogger.ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// This will cut all the selected rows in the BGMPlayListEdit grid and will paste it 
        /// in the BGMPlayListEdit it-self
        /// </summary>
        private void mnuCut_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The same lock is taken again inside DeleteSelectedRows; Monitor allows the same
                // thread to re-enter it.
                Monitor.Enter(_tunes);
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");
                
                if (!IsSelectedRows())
                    return;

                // Copy has to come before delete, because the steps are read from _tunes and are
                // gone once deleted.
                CopySelectedRows();
                DeleteSelectedRows();
            }
            catch (Exception ex)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_CUT"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLogger.ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                Monitor.Exit(_tunes);
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                Cursor.Current = Cursors.Default;
                EnableContextMenuItems(true);
            }
        }

        /// <summary>
        /// This will Copy all the selected rows into the ClipBoard. Later the ClipBoard data can be 
        /// pasted in the BGMPlayListEdit it-self
        /// </summary>
        private void mnuCopy_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");
                
                if (!IsSelectedRows())
                    return;

                // Replaces the clipboard contents with the selected non-blank steps and turns
                // paste on if anything was copied.
                CopySelectedRows();
            }
            catch (Exception)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_COPY"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                SetStatusBarText("ID_PL_DEFAULT_SBR");
                EnableContextMenuItems(true);
            }
        }

        /// <summary>
        /// This will Paste the data in the ClipBoard (if available or valid) in the BGMPlayListEdit itself. 
        /// Before pasting the data, we also need to check whether the number of rows doesnot exceed the
        /// maximum limit, allowed in the BGMPlayListEdit.
        /// </summary>
        private void mnuPaste_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");
                
                if (!IsSelectedRows())
                    return;

                // Returns quietly when nothing has been copied yet.
                if (!IsValidClipboardForPaste())
                    return;

                // Pastes starting at the first selected row; see PasteStepsFromClipBoard for how
                // blank and full lists are handled.
                PasteStepsFromClipBoard();
            }
            catch (Exception ex)
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_PASTE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLogger.ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                Cursor.Current = Cursors.Default;
                EnableContextMenuItems(true);
            }
        }

        /// <summary>
        /// This is called just before the context menu opens. This will be useful to control the 
        /// disable/enable state of menus depending upon the selection etc...
        /// </summary>
        protected void mnuPlayListEdit_Popup(object sender, System.EventArgs e)
        {
            // Paste depends only on the clipboard, while cut, copy and delete depend on whether
            // the selection holds data; insert and modify are not switched here.
            UpdatePasteStatus();
            if (IsSelectedRowsContainData())
            {
                EnableContextMenuItems(true);
            }
            else
            {
                EnableContextMenuItems(false);
            }
        }

        /// <summary>
        /// The user will import the contents of the CSV data file to the app. The content of the file should be in the
        /// same format as the exported CSV data file. This function will load the file contents in to the application
        /// for the user to edit the content in the grid.
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e)
        {
            // Loads steps from a CSV file in the exported layout, starting the browse in the
            // active project's folder; the actual validation and replacement happen in
            // ImportFromCSVData.
            OpenFileDialog dlgBrowse = new OpenFileDialog();

            dlgBrowse.InitialDirectory = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
            dlgBrowse.Filter = FileManager.CSVFile.Filter;
            dlgBrowse.Title = AppUtil.GetMessage("ID_PATTERN_IMPORT_FROM");
            dlgBrowse.AddExtension = true;

            if (dlgBrowse.ShowDialog() == DialogResult.OK)
            {
                ImportFromCSVData(dlgBrowse.FileName);
            }
        }
        #region Helper Methods

        /// <summary>
        /// Switches cut, copy and delete together; paste, insert and modify are left untouched.
        /// </summary>
        public void EnableContextMenuItems(bool isEnable)
        {
            mnuCut.Enabled = isEnable;
            mnuCopy.Enabled = isEnable;
            mnuDelete.Enabled = isEnable;
        }

        /// <summary>
        /// Paste is available exactly when the clipboard holds at least one item.
        /// </summary>
        public void UpdatePasteStatus()
        {
            if (_clipBoard.Count == 0)
            {
                mnuPaste.Enabled = false;
            }
            else
            {
                mnuPaste.Enabled = true;
            }
        }

        /// <summary>
        /// The index must name an existing step, because IsBlankStep reads _tunes without a range
        /// check.
        /// </summary>
        public void UpdateMenuItemStatusOfStep(int stepIndex)
        {
            if (IsBlankStep(stepIndex))
            {
                EnableContextMenuItems(false);
            }
            else
            {
                EnableContextMenuItems(true);
            }
        }

        /// <summary>
        /// Paste needs at least one stored item; an empty clipboard makes mnuPaste_Click return
        /// without change.
        /// </summary>
        private bool IsValidClipboardForPaste()
        {
            if (_clipBoard.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Copies clipboard items into _tunes from the first selected row onward. A blank target
        /// step is overwritten in place, a non-blank target is pushed down by inserting before it,
        /// and a target past the end is appended. Example: with [A, blank] and the selection on row
        /// 2, clipboard [X, Y] first fills the blank to give [A, X], then appends Y to give [A, X,
        /// Y]; a new trailing blank follows afterwards.
        /// </summary>
        private void PasteStepsFromClipBoard()
        {         
            // A selection on the header row or none at all is treated as row 1, the first step.
            int iCurrRow = grdTunes.Selection.GetRange().Start.Row; // Getting the currenty selected row in the grid
            if (iCurrRow <= 0)
            {
                iCurrRow = 1;
            }
            // Zero-based step index that advances by one after each pasted item, so items land in
            // clipboard order.
            int iTuneLstIdx = iCurrRow - 1;
            bool bAreTooManyTunes = false;
            PlayItem clipBoardData;
            for (int itemIdx = 0; itemIdx < _clipBoard.Count; itemIdx++)
            {
                clipBoardData = (PlayItem)_clipBoard[itemIdx];
                // Null entries are skipped without using up a target position.
                if (clipBoardData == null)
                {
                    continue;
                }

                // Stops when the list is already over the limit or the next position lies beyond
                // the last allowed index, MaxTunesInOneBGMPlayList - 1.
                if ((_tunes.Count > PlayList.MaxTunesInOneBGMPlayList) || (iTuneLstIdx > PlayList.MaxTunesInOneBGMPlayList - 1))
                {
                    bAreTooManyTunes = true;
                    break;
                }

                // A full list can still take an item that overwrites a blank step; otherwise the
                // trailing blank is given up to make room, and pasting stops if there is none.
                if (_tunes.Count == PlayList.MaxTunesInOneBGMPlayList && !IsBlankStep(iTuneLstIdx))
                {
                    if (IsBlankStep(_tunes.Count - 1))
                    {
                        _tunes.RemoveAt(_tunes.Count - 1);
                    }
                    else
                    {
                        bAreTooManyTunes = true;
                        break;
                    }
                }

                // Step index is outside the steps collection. Append the step at the end
                if (IsStepOutOfRange(iTuneLstIdx))
                {
                    // Here the index equals _tunes.Count, so this insert appends at the end.
                    _tunes.Insert(iTuneLstIdx, new PlayItem(clipBoardData));
                }
                else // Step index is within range of the steps collection already exist
                {
                    // Overwriting keeps the blank step's PlayItem object and copies the clipboard
                    // fields onto it.
                    if (IsBlankStep(iTuneLstIdx))
                    {
                        // Not only the Fields are same here. The variable referenced also should be same. or else
                        // we will be left with redundant memory - not garbage collected - not deleted. dangerous. 
                        UpdateStep(iTuneLstIdx, clipBoardData);
                    }
                    else
                    {
                        // Each insert builds a new PlayItem, so the same clipboard item can be
                        // pasted again later.
                        _tunes.Insert(iTuneLstIdx, new PlayItem(clipBoardData));
                    }
                }

                if (!_isDirty)
                    _isDirty = true;

                // Advances even after an overwrite, so the next item goes to the following
                // position.
                iTuneLstIdx++;
            }
            // Run after the loop so the list ends with a blank step again, then the grid is
            // resized to the new length before any row is selected.
            MayBeCreateBlankStep();
            RedimView();
            this.grdTunes.Refresh();
            // iCurrRow is at least 1 and the list holds at least one step after the paste, so this
            // row exists.
            grdTunes.Rows[iCurrRow].Select = true;
            grdTunes.Rows[iCurrRow].Focus();
            UpdateMenuItemStatusOfStep(iCurrRow - 1);
            if (bAreTooManyTunes)
            {
                MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_BGMPL_STEPS_LIMIT_EXCEEDED"), PlayList.MaxTunesInOneBGMPlayList), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Copies PlayNo, Volume, BlankTime and NumBlankTime onto the step object already at
        /// stepIndex, keeping that object in the list; a null source leaves it unchanged.
        /// </summary>
        private void UpdateStep(int stepIndex, PlayItem newData)
        {
            if (newData == null)
            {
                return;
            }
            PlayItem tune = (PlayItem)_tunes[stepIndex];
            tune.PlayNo = newData.PlayNo;
            tune.Volume = newData.Volume;
            tune.BlankTime = newData.BlankTime;
            tune.NumBlankTime = newData.NumBlankTime;
        }

        /// <summary>
        /// False for the empty range and for a range with no rows; used by cut, copy, delete and
        /// paste to return early.
        /// </summary>
        private bool IsSelectedRows()
        {
            SourceGrid2.Range rgn = this.grdTunes.Selection.GetRange();
            if (rgn == SourceGrid2.Range.Empty)
            {
                return false;
            }
            if (rgn.RowsCount == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True as soon as one selected row, other than the header, maps to an existing non-blank
        /// step.
        /// </summary>
        public bool IsSelectedRowsContainData()
        {
            bool bHasData = false;
            SourceGrid2.Range rgn = this.grdTunes.Selection.GetRange();
            for (int iRow = rgn.Start.Row; iRow <= rgn.End.Row; iRow++)
            {
                //Not header row
                if (iRow > 0)
                {
                    // The range check comes first because IsBlankStep would throw for an index
                    // past the end.
                    if (!IsStepOutOfRange(iRow - 1))
                    {
                        if (!IsBlankStep(iRow - 1))
                        {
                            bHasData = true;
                            break;
                        }
                    }
                }
            }
            return bHasData;
        }

        /// <summary>
        /// Indexes _tunes directly, so callers must pass an index from 0 to Count - 1; the
        /// ArrayList indexer throws otherwise.
        /// </summary>
        private bool IsBlankStep(int stepIndex)
        {
            // BGMPL Step File No is the criteria to check if the step is blank or not.
            // It is a marked as a mandatory field
            PlayItem tune = (PlayItem)_tunes[stepIndex];
            if (tune.PlayNo == null)
            {
                return true;
            }
            if (tune.PlayNo.Length == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// With three steps, indexes 0 to 2 are in range while -1, which the header row maps to,
        /// and 3 are out of range.
        /// </summary>
        private bool IsStepOutOfRange(int stepIndex)
        {
            if (stepIndex < 0)
            {
                return true;
            }
            if (stepIndex >= _tunes.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills the internal clipboard from the selected rows, skipping the header row and blank
        /// steps.
        /// </summary>
        private void CopySelectedRows()
        {
            SourceGrid2.Range rgn = this.grdTunes.Selection.GetRange();
            // Each copy replaces the earlier clipboard contents instead of adding to them.
            _clipBoard.Clear();
            for (int row = rgn.Start.Row; row <= rgn.End.Row; row++)
            {
                // Not header row, not blank step
                if (row > 0)
                {
                    if (IsBlankStep(row - 1))
                    {
                        // Don't copy blank steps
                    }
                    else
                    {
                        // Stores a new PlayItem built from the step rather than the step object
                        // held in the list.
                        _clipBoard.Add(new PlayItem((PlayItem)_tunes[row - 1]));
                    }
                }
            }
            // Turns paste on as soon as something has been copied.
            UpdatePasteStatus();
        }

        /// <summary>
        /// Removes the selected steps from _tunes. When the list has a single step, that step is
        /// cleared instead, so the list never becomes empty. Afterwards it restores the trailing
        /// blank step, resizes the grid and selects the row where the deletion started, or row 1 if
        /// that row no longer exists.
        /// </summary>
        private void DeleteSelectedRows()
        {
            // Row selected afterwards; it stays 1 when the list is empty or has a single step.
            int iCurrRow = 1;
       
            try
            {
                Monitor.Enter(_tunes);

                // Returning here still runs the finally block, which may add a blank step and
                // refreshes the grid.
                if (_tunes.Count == 0)
                {
                    return;
                }

                // This is the criteria used to update the date only while deleting operation is performed
                if (_tunes.Count == 1)
                {
                    // Clearing the fields makes the lone step blank by IsBlankStep's test while
                    // the PlayItem stays in the list.
                    SetDefaultStepValues(0);
                    if (!_isDirty)
                        _isDirty = true;
                }
                else
                {
                    SourceGrid2.Range rgn = this.grdTunes.Selection.GetRange();
                    if (rgn == SourceGrid2.Range.Empty)
                    {
                        return;
                    }

                    // Deletion starts at the first selected row and stays on that index, because
                    // each removal shifts the next step up into it.
                    iCurrRow = rgn.Start.Row;
                    // To delete a row, one must increment the row index inside the loop, 
                    // but also be aware that the bottom end of a range changes after deletion.
                    for (int rec=1, row = rgn.End.Row; rec <= rgn.RowsCount; )
                    {
                        // A selected row past the end of the list still counts toward RowsCount,
                        // so the loop moves forward instead of removing anything.
                        if (IsStepOutOfRange(iCurrRow - 1))
                        {
                            rec++;
                            iCurrRow++;
                            continue;
                        }
                        // Not a blank step and also the list has not been modified yet.
                        if (!IsBlankStep(iCurrRow - 1) && (!_isDirty))
                        {
                            _isDirty = true;
                        }
                        // row counts down from the bottom of the range so each removal clears the
                        // selection on one grid row while rows still exist.
                        grdTunes.Rows[row].Select = false;
                        // Example: with [A, B, C, blank] and rows 2 to 3 selected, index 1 is
                        // removed twice, taking B and then C and leaving [A, blank].
                        _tunes.RemoveAt(iCurrRow - 1);
                        rec++;
                        row--;
                    }
                }
            }
            catch (Exception ex)
            {
                // Passes the error on to the menu handler that called this method, which shows and
                // logs it; the finally block below still runs first.
                throw ex;
            }
            finally
            {
                // The blank step is restored while the lock is still held, then the grid is
                // resized to the new list length.
                MayBeCreateBlankStep();
                Monitor.Exit(_tunes);
                RedimView();
                // If the deletion started on what is now past the end of the list, the first step
                // is selected instead.
                if (IsStepOutOfRange(iCurrRow - 1))
                {
                    iCurrRow = 1;
                }

                this.grdTunes.InvalidateRange(this.grdTunes.CompleteRange);
                
                this.grdTunes.Refresh();
                // Safe to index because RedimView ran above and the list holds at least one step
                // at this point.
                grdTunes.Rows[iCurrRow].Select = true;
                grdTunes.Rows[iCurrRow].Focus();
            }
         }

        /// <summary>
        /// The new step is an ordinary PlayItem built with its default constructor; the caller must
        /// resize the grid afterwards.
        /// </summary>
        private void InsertBlankStep(int insertPos)
        {
            _tunes.Insert(insertPos, new PlayItem());
        }

        /// <summary>
        /// Columns stay fixed at PlayListEditColumnsCount. Example: with FixedRows 1 and four steps
        /// the grid gets five rows.
        /// </summary>
        private void RedimView()
        {
            // Adding one row for header row.
            this.grdTunes.Redim(grdTunes.FixedRows + _tunes.Count, PlayListEditColumnsCount);
        }

        /// <summary>
        /// False once the list holds MaxTunesInOneBGMPlayList steps; the check counts the trailing
        /// blank step too.
        /// </summary>
        private bool CanInsertRow()
        {
            if (_tunes.Count >= PlayList.MaxTunesInOneBGMPlayList)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A negative index is ignored; any other index must exist in _tunes.
        /// </summary>
        private void SetDefaultStepValues(int atIndex)
        {
            if (atIndex < 0)
            {
                return;
            }

            PlayItem tune = (PlayItem)_tunes[atIndex];
            // An empty PlayNo is what IsBlankStep tests, so the step counts as blank from here on.
            tune.PlayNo = string.Empty;
            tune.Volume = string.Empty;
            tune.BlankTime = string.Empty;
        }

        // The following criterias are used to check whether the play list information has been modified
        // by the end user
        private bool IsDirtyPlInfo()
        {
            // CompareTo returns 0 only when the two strings compare equal, so any edit of the name
            // or a different volume choice counts as modified.
            if ((_playListName.CompareTo(txtPlayListName.Text)) != 0 || (_playListVolume.CompareTo(cboVolume.Text) != 0))
            {
                return true;
            }
            return false;
        }

        // Function that validates the entered playlist name.
        // The following are the validation criteria
        // 1.Check if the input length has reached the maximum bounds
        // 2.Check if the input contains any of the Katakana,Hankaku Eisu & symbols
        // Preconditions: The input is in Katakana,Lower,Upper case format
        private bool IsValidPlName()
        {
            // An unchanged name is accepted without the length and character checks. A failing
            // check shows its own message before returning false.
            bool bval = false;
            if (txtPlayListName.Text.CompareTo(_playListName) == 0)
            {
                bval = true;
            }
            else if (txtPlayListName.Text.Length > PlayList.PlayListNameLen)
            {
                System.Windows.Forms.MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PL_NAME_TOO_LONG"), PlayList.PlayListNameLen), AppUtil.ApplicationName,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (!AppUtil.ASCIIHWKatakana(txtPlayListName.Text))
            {
                System.Windows.Forms.MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                bval = true;
            
            return bval;
        }

        /// <summary>
        /// After this, IsDirtyPlInfo returns false until the controls change again.
        /// </summary>
        private void ModifyPlInfo()
        {
            this._playListVolume = cboVolume.Text;
            this._playListName = txtPlayListName.Text;
        }

        /// <summary>
        /// Name of the File to which data needs to be exported
        /// This function actually stores the required information BGM.PL 
        /// and all the BGM File Numbers with the corresponding 
        /// output volume and blank time between which they need to be played.
        /// </summary>
        private void ExportData(string fileName)
        {
            // Writes one name row, one level row, one header row, then one row per non-blank step.
            // ImportFromCSVData reads the same layout, taking the name from row 0, the level from
            // row 1 and steps from row 3 on.
            FileManager.CSVFile csvFile = new FileManager.CSVFile();

            string[] data = new string[2];

            // Create the csv file for a file named fileName
            csvFile.Create(fileName);

            // Creating the row for BGM.PL Num
            data[0] = string.Empty;
            data[1] = string.Empty;
            data[0] = AppUtil.GetMessage("ID_PL_CSV_PLAYLISTNAME");
            // The Play List Name in the Play List Creation window has not been changed
            if (txtPlayListName.Text.Length == 0)
            {
                // An empty name box falls back to the stored play list name.
                data[1] = _playListName;
            }
                // The Play List Name in the Play List Creation window has been changed.
            else
            {
                data[1] = txtPlayListName.Text;
            }
            csvFile.Add(data);

            // Creating the row for Level
            data[0] = string.Empty;
            data[1] = string.Empty;
            data[0] = AppUtil.GetMessage("ID_PL_CSV_OPLEVEL");
            if (cboVolume.Text.Length == 0)
            {
                // An empty volume box falls back to the default play list volume.
                data[1] = BGMPlayListCreation.DefaultPLVolume;
            }
            else
            {
                data[1] = cboVolume.Text;
            }
            csvFile.Add(data);

            // Step rows use three cells, while the two rows above used two.
            data = new string[CsvCols];
            // Creating the headers for the columns
            data[0] = AppUtil.GetMessage("ID_PL_CSV_FILENO");
            data[1] = AppUtil.GetMessage("ID_PL_CSV_FILEVOL");
            data[2] = AppUtil.GetMessage("ID_PL_CSV_BLANKTIME");
            csvFile.Add(data);

            // Store all the BGM File Numbers along with the corresponding output volume and blank time
            for (int i = 0; i < _tunes.Count; i++)
            {
                PlayItem tune = (PlayItem)_tunes[i];
                // Steps with an empty file number, such as the trailing blank step, are not
                // written.
                if (tune.PlayNo.Length != 0)
                {
                    data[0] = tune.PlayNo;
                    string sTmp = string.Empty;
                    if (tune.Volume == null)
                    {
                        // A null or empty step volume is written as the default step volume.
                        sTmp = BGMPlayListCreation.DefaultStepVolume;
                    }
                    else if (tune.Volume.Length == 0)
                    {
                        sTmp = BGMPlayListCreation.DefaultStepVolume;
                    }
                    else
                    {
                        sTmp = tune.Volume;
                    }
                    data[1] = sTmp;
                    // The blank time is prefixed with the text of the ID_CSV_QUOTE message; on
                    // import LoadPLItemFromCSVData drops a leading character that is not a digit.
                    data[2] = string.Format("{0}{1}", AppUtil.GetMessage("ID_CSV_QUOTE"), tune.BlankTime);

                    csvFile.Add(data);
                }
            }

            csvFile.Close();
        }

        /// <summary>
        /// Looks the message up by id and shows it on the main form's status bar.
        /// </summary>
        private void SetStatusBarText(string msgId)
        {
            AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage(msgId);
        }

        /// <summary>
        /// Order matters: the templates must exist before binding, the trailing blank step must
        /// exist before sizing, and the grid must be sized before its columns can be configured.
        /// </summary>
        private void SetupTunesView()
        {
            _altRowModel.BackColor = Color.FromArgb(237, 243, 254);
            SetupGridHeader();
            SetupGridDataCells();
            // Adds a blank step so that even an empty list shows one editable row.
            MayBeCreateBlankStep();

            // One fixed row holds the column headers; RedimView adds it to the step count.
            this.grdTunes.FixedRows = 1;
            RedimView();
            SetGridProperties();
            // Both arrays have PlayListEditColumnsCount entries, so one index binds the header and
            // data template of the same column.
            for (int i = 0; i < _columnsData.Length; i++)
            {
                _columnsData[i].BindToGrid(this.grdTunes);
                _columnsHeader[i].BindToGrid(this.grdTunes);
            }
        }

        /// <summary>
        /// Builds one template per column, placed by the BGMPLEditFields value of that column.
        /// </summary>
        private void SetupGridDataCells()
        {
            _columnsData = new CellVirtual[PlayListEditColumnsCount];
            // The step-based templates are handed the _tunes list as it stands at this point,
            // which is why TunesList must be set before Load.
            _columnsData[(int)BGMPLEditFields.Id] = new PlayListEditCellTemplate(this, BGMPLEditFields.Id, _tunes);
            _columnsData[(int)BGMPLEditFields.Id].TextAlignment = ContentAlignment.MiddleCenter;
            // The number column is not editable and is drawn like a row header.
            _columnsData[(int)BGMPLEditFields.Id].EditableMode = EditableMode.None;
            _columnsData[(int)BGMPLEditFields.Id].VisualModel = SourceGrid2.VisualModels.Header.RowHeader;
            _columnsData[(int)BGMPLEditFields.Id].Behaviors.Add(SourceGrid2.BehaviorModels.Button.Default);
 
            // The link column's template gets this form but not the step list.
            _columnsData[(int)BGMPLEditFields.EditLnk] = new BGMPlayListEditCellLinkTemplate(this, BGMPLEditFields.EditLnk);
            _columnsData[(int)BGMPLEditFields.EditLnk].TextAlignment = ContentAlignment.MiddleLeft;
            
            _columnsData[(int)BGMPLEditFields.FileNo] = new PlayListEditCellTemplate(this, BGMPLEditFields.FileNo, _tunes);
            _columnsData[(int)BGMPLEditFields.FileNo].TextAlignment = ContentAlignment.MiddleLeft;
            
            _columnsData[(int)BGMPLEditFields.Volume] = new PlayListEditCellTemplate(this, BGMPLEditFields.Volume, _tunes);
            _columnsData[(int)BGMPLEditFields.Volume].TextAlignment = ContentAlignment.MiddleLeft;
            
            _columnsData[(int)BGMPLEditFields.Blank] = new PlayListEditCellTemplate(this, BGMPLEditFields.Blank, _tunes);
            _columnsData[(int)BGMPLEditFields.Blank].TextAlignment = ContentAlignment.MiddleLeft;
        }

        private void SetupGridHeader()
        {
            _columnsHeader = new BGMPlayListColumnHeaderTemplate[PlayListEditColumnsCount];
            _columnsHeader[(int)BGMPLEditFields.Id] = new BGMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_EDIT_SLNO"));
            _columnsHeader[(int)BGMPLEditFields.FileNo] = new BGMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_EDIT_FILENO"));
            _columnsHeader[(int)BGMPLEditFields.Volume] = new BGMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_EDIT_FILEVOL"));
            _columnsHeader[(int)BGMPLEditFields.Blank] = new BGMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_BLANKTIME"));
            // The link column has an empty header.
            _columnsHeader[(int)BGMPLEditFields.EditLnk] = new BGMPlayListColumnHeaderTemplate("");
        }

        /// <summary>
        /// Must run after RedimView, because the Columns collection is indexed by field.
        /// </summary>
        private void SetGridProperties()
        {
            // Whole rows are selected and only one block at a time.
            this.grdTunes.Selection.SelectionMode = GridSelectionMode.Row;
            this.grdTunes.Selection.EnableMultiSelection = false;

            this.grdTunes.Columns[(int)BGMPLEditFields.Id].Width = 40;
            // The number column takes a fixed 40 pixels, and the other widths are shares of the
            // grid width minus 60. Example: a 460-pixel grid gives 400, so file number 100, volume
            // 80, blank time 100 and link 40.
            this.grdTunes.Columns[(int)BGMPLEditFields.FileNo].Width = (this.grdTunes.Width - 60) * 25 / 100;
            this.grdTunes.Columns[(int)BGMPLEditFields.Volume].Width = (this.grdTunes.Width - 60) * 20 / 100;
            this.grdTunes.Columns[(int)BGMPLEditFields.Blank].Width = (this.grdTunes.Width - 60) * 25 / 100;
            this.grdTunes.Columns[(int)BGMPLEditFields.EditLnk].Width = (this.grdTunes.Width - 60) * 10 / 100;
            this.grdTunes.Columns[(int)BGMPLEditFields.Id].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdTunes.Columns[(int)BGMPLEditFields.EditLnk].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdTunes.Columns[(int)BGMPLEditFields.FileNo].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdTunes.Columns[(int)BGMPLEditFields.Volume].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdTunes.Columns[(int)BGMPLEditFields.Blank].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
        }

        /// <summary>
        /// Ensures the list ends with a blank step: [A] becomes [A, blank], while [A, blank] is
        /// left as it is.
        /// </summary>
        private void MayBeCreateBlankStep()
        {
            // _tunes is null after Dispose.
            if (_tunes == null)
            {
                return;
            }

            // cannot insert blank row when the BGMPL has the max number of rows
            if (!CanInsertRow())
            {
                // A full list gets no blank step, so its last row holds data.
                return;
            }

            // Always there should be one extra blank row
            if (_tunes.Count == 0)
            {
                // An empty list always gets a single blank step as long as the maximum is above
                // zero.
                InsertBlankStep(0);
                return;
            }

            // Last row is blank, don't do anything
            PlayItem tune = (PlayItem)_tunes[_tunes.Count - 1];
            // Only the last step is tested; blank steps elsewhere in the list are left where they
            // are.
            if (tune.PlayNo.Length != 0)
            {
                InsertBlankStep(_tunes.Count);
            }
        }

        /// <summary>
        /// Replaces the name, level and steps with the contents of a CSV file after the user
        /// agrees. Every value is checked before anything is changed, so a bad file leaves the form
        /// as it was.
        /// </summary>
        private void ImportFromCSVData(string path)
        {
            // Index of the first step row, after the name, level and header rows.
            int perfectDataFromRow = 3;       
            FileManager.CSVFile csvFile = new FileManager.CSVFile();

            // A file that cannot be opened ends the import without asking the user anything.
            if (!csvFile.Open(path)) //if the file could not be opened for some reason then we exit...
            {
                MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_OPEN_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Ask for overwriting the current play list settings {Play List Name and the corresponding Bgm Files}
            DialogResult result;
            result = MessageBox.Show(AppUtil.GetMessage("MSG_PL_OVERWRITE"), AppUtil.ApplicationName, MessageBoxButtons.YesNo);
            // Answering No closes the file check without changing anything.
            if (result == DialogResult.Yes)
            {
                // Validating the task list name
                if (csvFile.CsvData.Count < 2 || csvFile.CsvData[0].Count < 2 || csvFile.CsvData[1].Count < 2)
                {
                    MessageBox.Show(AppUtil.GetMessage("ERR_PL_POPULATE_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Both the name row and the level row must hold at least two cells, which the
                // check above ensures before these cells are read.
                string tempName = csvFile.CsvData[0][1];
                if (tempName.Length <= 0)
                {
                    MessageBox.Show(AppUtil.GetMessage("ERR_PL_POPULATE_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (tempName.Length > PlayList.PlayListNameLen)
                {
                    string strMsg = string.Format(AppUtil.GetMessage("ERR_PL_NAME_TOO_LONG"), PlayList.PlayListNameLen);
                    MessageBox.Show(strMsg, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!AppUtil.ASCIIHWKatakana(tempName))
                {
                    MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Validating the Play List Level
                int tempLevel;
                // The level must be a whole number within the play list volume limits.
                if (!int.TryParse(csvFile.CsvData[1][1], out tempLevel))
                {
                    MessageBox.Show(AppUtil.GetMessage("ERR_PL_POPULATE_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Only the level range is checked here; it is used below as an index into the
                // volume combo box.
                if (tempLevel < BGMPlayListCreation.MinPlVolume || tempLevel > BGMPlayListCreation.MaxPlVolume)
                {
                    MessageBox.Show(AppUtil.GetMessage("ERR_PL_POPULATE_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Validating the number of steps.
                // Total no of rows(tracks) must be always less than the MaxLimit
                if ((csvFile.CsvData.Count - perfectDataFromRow > PlayList.MaxTunesInOneBGMPlayList))
                {
                    MessageBox.Show(AppUtil.GetMessage("ERR_PL_STEPS_LIMIT_EXCEEDED"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Validating the Play file numbers and their corresponding output volumes
                PlayItem[] tmpTunes = new PlayItem[Math.Max(0, csvFile.CsvData.Count - perfectDataFromRow)];
                // Each step row is parsed into a temporary array first, so one bad row aborts the
                // import before _tunes is touched.
                for (int i = perfectDataFromRow; i < csvFile.CsvData.Count; i++)
                {
                    PlayItem tune = new PlayItem();
                    if (!LoadPLItemFromCSVData(csvFile.CsvData[i], ref tune))
                    {
                        MessageBox.Show(AppUtil.GetMessage("ERR_PL_POPULATE_CSV"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // A file with fewer than three rows gives a zero-length array and so an empty
                    // list of steps.
                    tmpTunes[i - perfectDataFromRow] = tune;    //just using a temp array to make sure that all the data is correct before we actually modify the original array
                }

                // The name and level go into the controls, not the stored fields, so IsDirtyPlInfo
                // reports them as changes when the form closes.
                txtPlayListName.Text = tempName;
                // The level is used directly as the item index, so level 3 selects the fourth
                // entry.
                cboVolume.SelectedIndex = tempLevel;

                // The same list object is cleared and refilled, so the grid templates keep reading
                // it.
                _tunes.Clear();

                for (int i = 0; i < tmpTunes.Length; i++)
                {
                    _tunes.Add(tmpTunes[i]);
                }

                // Marked dirty because the steps were replaced, even if they match the old ones.
                _isDirty = true;

                // A file with exactly the maximum number of steps gets no trailing blank step.
                MayBeCreateBlankStep();
                RedimView();
                this.grdTunes.Refresh();
            }
        }

        /// <summary>
        /// Returns false for any row that fails a check or throws while being parsed. Fields
        /// already assigned to item stay set when a later check fails, but the caller discards that
        /// item.
        /// </summary>
        private bool LoadPLItemFromCSVData(System.Collections.Generic.List<string> csvRow, ref PlayItem item)
        {
            try
            {
                // Validating the Play file numbers and their corresponding output volumes
                if (!csvRow[0].StartsWith("BG") || csvRow[0].Length != 8)
                {
                    return false;
                }
                // Characters 2 to 6 form the number. Example: if they are 00012 the number is 12,
                // which must be from 1 to MaxBGMFiles.
                int tmp = int.Parse(csvRow[0].Substring(2, 5));
                if (tmp <= 0 || tmp > BGMPlayListCreation.MaxBGMFiles)
                {
                    return false;
                }
                item.PlayNo = csvRow[0];

                // The volume must be a whole number within the step volume limits and is stored as
                // the original text.
                int tmpVolume = int.Parse(csvRow[1]);
                if (tmpVolume < BGMPlayListCreation.MinPlStepVolume || tmpVolume > BGMPlayListCreation.MaxPlStepVolume)
                {
                    return false;
                }
                item.Volume = csvRow[1];

                string tmpTime;
                // A leading character that is not a digit, such as the prefix written by
                // ExportData, is dropped.
                if (int.TryParse(csvRow[2].Substring(0, 1), out tmp)) // zero sec
                {
                    tmpTime = csvRow[2];
                }
                else // 00 sec
                {
                    tmpTime = csvRow[2].Substring(1);
                }

                // A leading "0" is added when the first two characters are not a number. Example:
                // 3:00:500 becomes 03:00:500.
                if (!int.TryParse(tmpTime.Substring(0, 2), out tmp)) // 00 sec
                {
                    tmpTime = "0" + tmpTime;
                }
                // Exactly three colon-separated parts are read; a missing part makes the indexing
                // throw, which the catch block turns into false.
                string[] sTmp = tmpTime.Split(':'); // index = 0 -> 01:03.00   index = 1 -> 003:00
                int[] time = new int[3];
                time[0] = int.Parse(sTmp[0]); // sec
                time[1] = int.Parse(sTmp[1]); // ms
                time[2] = int.Parse(sTmp[2]); // 0 or 500
                // Allowed ranges: first part 0 to 99, second part 0 to 59, third part only 0 or
                // 500. Example: 03:00:500 gives 3, 0 and 500 and passes.
                if (time[0] < 0 || time[1] < 0 || time[2] < 0)
                {
                    return false;
                }
                if (time[0] > 99 || time[1] > 59)
                {
                    return false;
                }
                if (time[2] != 0 && time[2] != 500)
                {
                    return false;
                }
                item.BlankTime = tmpTime;    //this should be a decimal based string representation of the time 
            }
            catch (Exception)
            {
                // Covers too few cells, strings that are too short and parse failures.
                return false;
            }
            return true; // everything is fine and dandy..
        }

        /// <summary>
        /// Step data model with the corresponding step edit window. In case if the data has been 
        /// modified set the IsDirty flag so that the BGMPlayListEdit dialog box can conditionally 
        /// ask to save the changes while closing too.
        /// </summary>
        /// <param name="tuneIndex">The index(starts with 0) of the BGMPlayListCollection</param>
        public void SpawnStepEditWnd(int tuneIndex)
        {
            // The editor shows the step number starting at 1 and the step's current values. They
            // are copied back only when the editor closes with OK and reports changes; any error
            // is logged rather than shown.
            try
            {
                // The editor is created once and then reused, with its defaults reset in the
                // finally block after each use.
                if (_playListStepEditWnd == null)
                {
                    _playListStepEditWnd = new PlayListStepEdit(_refPlayListCreation);
                    _playListStepEditWnd.SetDefaultValues();
                    _playListStepEditWnd.Text = AppUtil.GetMessage("ID_BGMPL_STEPEDIT_TITLE");
                    _playListStepEditWnd.StepLabel = AppUtil.GetMessage("ID_BGMPL_STEPEDIT_LABEL");
                }

                _playListStepEditWnd.StepNo = tuneIndex + 1;
                PlayItem tune = (PlayItem)_tunes[tuneIndex];
                _playListStepEditWnd.FileNo = tune.PlayNo;
                _playListStepEditWnd.FileVol = tune.Volume;
                _playListStepEditWnd.BlankTimeStr = tune.BlankTime;

                // A step changed here is updated in place, so the grid shows it on the next
                // refresh without a resize.
                if (DialogResult.OK == _playListStepEditWnd.ShowDialog(this) && _playListStepEditWnd.IsDirty)
                {
                    tune.PlayNo = _playListStepEditWnd.FileNo;
                    tune.Volume = _playListStepEditWnd.FileVol;
                    tune.BlankTime = _playListStepEditWnd.BlankTimeStr;
                    _isDirty = true;

                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                // Giving the trailing blank step a file number makes it non-blank, so a new blank
                // step is appended and the grid resized.
                MayBeCreateBlankStep();
                RedimView();
                this.Refresh();
                UpdateMenuItemStatusOfStep(tuneIndex);
                // Clears the editor's fields so the next step opened starts from its defaults.
                _playListStepEditWnd.SetDefaultValues();
            }
        }

        #endregion
    }
}
