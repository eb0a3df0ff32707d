/*
 * Shows an editable grid of 499 BGM playlists that are read from and written to slots 501 to 999
 * of the active project's playlist INI file; grid row r shows _playList[r-1] because row 0 is the
 * header. On load the form either fills the list with blank entries or reads each slot's name,
 * volume and tunes, replacing out-of-range volumes with defaults, and then binds one shared cell
 * template per column to the virtual grid. Cut, copy, paste and delete work on whole rows through
 * a private clipboard of copied PlayList objects. They erase or overwrite entries in place and
 * never change the list length. A row's tunes are edited in a reused BGMPlayListEdit dialog, and
 * each change sets DirtyForm and the main form's HasProjectChanged so that OnSave rewrites the
 * file.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ErrorLogger;
using Framework.Controls;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels;
using SourceLibrary.ComponentModel.Validator;
using SourceGrid2.BehaviorModels;
using SourceGrid2.DataModels;
using FileManager;

namespace TORNEVAN
{
    /// <summary>
    /// Summary description for BGMPlayListCreation.
    /// </summary>
    public class BGMPlayListCreation : CommonForm
    {
        /// <summary>
        /// Virtual grid: it keeps no cells of its own and asks grdPlayList_GettingCell for the
        /// template at each position, so what it shows is read from _playList when it draws.
        /// </summary>
        public SourceGrid2.GridVirtual grdPlayList;
        private System.Windows.Forms.Label lblTitle;

        /// <summary>
        /// Playlist volume written when a playlist has none, and used on load when a stored volume
        /// lies outside MinPlVolume..MaxPlVolume.
        /// </summary>
        public static string DefaultPLVolume = "7";
        /// <summary>
        /// Tune volume used on load when a tune's volume key is missing, empty or outside
        /// MinPlStepVolume..MaxPlStepVolume.
        /// </summary>
        public static string DefaultStepVolume = "8";
        public static string DefaultInvalidVolume = "0";

        /// <summary>
        /// On load, tunes accept 0 to 10 and playlists accept 0 to 9, the same values the volume
        /// combo in column 3 offers.
        /// </summary>
        public static int MaxPlStepVolume = 10;
        public const int MaxPlVolume = 9;
        public static int MinPlStepVolume = 0;
        public const int MinPlVolume = 0;

        /// <summary>
        /// Grid columns are 0 ID, 1 edit link, 2 name and 3 volume; this count sizes both template
        /// arrays and every Redim.
        /// </summary>
        private const int PlayListColumnsCount = 4;

        public static string DefaultBlankTime = "0";
        public static string DefaultBlankTimeClk = "00:00:000";

        public static int MaxBGMFiles = 999;
        /// <summary>
        /// ファイルNo生成用書式
        /// </summary>
        public static string FileNumFmt = "BG00{0:000}0";

        /// <summary>
        /// Default name for a playlist whose name is empty, built from its one-based row; row 5
        /// becomes "P005".
        /// </summary>
        public const string PlNameFmt = "P{0:000}";

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// One PlayList per file slot 501..999, in slot order. After loading it keeps 499 entries
        /// because delete and cut erase entries rather than remove them, so index i always belongs
        /// to slot 501 + i.
        /// </summary>
        ArrayList _playList = null;
        /// <summary>
        /// Set by SavePlayList; the load and check methods fetch the project's playlist file again
        /// rather than reading this field.
        /// </summary>
        PlFile _playListFile = null;

        /// <summary>
        /// Created on the first edit and reused after that, so TunesList has to be refilled before
        /// each ShowDialog.
        /// </summary>
        BGMPlayListEdit _playListEditWnd = null;

        /// <summary>
        /// One header template and one data template per column; the virtual grid reuses the same
        /// instance for every row of that column.
        /// </summary>
        BGMPlayListColumnHeaderTemplate[] _columnsHeader = null;
        CellVirtual[] _columnsData = null;

        Common _altRowModel = null;
        Common _normalLinkModel = null;
        Common _altLinkModel = null;

        ContextMenu mnuPlayList = null;
        private System.Windows.Forms.MenuItem mnuCut;
        private System.Windows.Forms.MenuItem mnuCopy;
        private System.Windows.Forms.MenuItem mnuPaste;
        private System.Windows.Forms.MenuItem mnuDelete;
        private System.Windows.Forms.MenuItem mnuModify;

        /// <summary>
        /// Private clipboard holding copies of non-empty PlayList objects. Each copy or cut
        /// replaces its contents, and paste never clears it, so one copy can be pasted many times.
        /// </summary>
        ArrayList _clipBoard = null;
        #region "Public Functions"
        public BGMPlayListCreation(Framework.Controls.Frame wFrame)
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            // Capacity 499 matches slots 501..999; entries are added only by the load step in
            // BGMPlayListCreation_Load, not here.
            _playList = new ArrayList(499);

            _altRowModel = new Common(false);
            _normalLinkModel = new Common(false);
            _altLinkModel = new Common(false);
            _altRowModel.BackColor = Color.FromArgb(237, 243, 254);
            _normalLinkModel.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Underline);
            _normalLinkModel.ForeColor = Color.Blue;
            // Replaces the instance made above with a clone, so it takes the underlined blue font
            // set on _normalLinkModel before its background is changed to the alternate-row color.
            _altLinkModel = (Common)_normalLinkModel.Clone();
            _altLinkModel.BackColor = Color.FromArgb(237, 243, 254);

            _clipBoard = new ArrayList();

            _playListEditWnd = null;

            _playListFile = null;
        }
        #endregion

        #region "Form Windows Specific Functions"
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BGMPlayListCreation));
            this.grdPlayList = new SourceGrid2.GridVirtual();
            this.mnuPlayList = new System.Windows.Forms.ContextMenu();
            this.mnuCut = new System.Windows.Forms.MenuItem();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.mnuPaste = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.mnuModify = new System.Windows.Forms.MenuItem();
            this.lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // grdPlayList
            // 
            resources.ApplyResources(this.grdPlayList, "grdPlayList");
            this.grdPlayList.AutoSizeMinHeight = 10;
            this.grdPlayList.AutoSizeMinWidth = 10;
            this.grdPlayList.AutoStretchColumnsToFitWidth = false;
            this.grdPlayList.AutoStretchRowsToFitHeight = false;
            this.grdPlayList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.grdPlayList.ContextMenu = this.mnuPlayList;
            this.grdPlayList.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
            this.grdPlayList.FocusStyle = SourceGrid2.FocusStyle.None;
            this.grdPlayList.GridToolTipActive = true;
            this.grdPlayList.Name = "grdPlayList";
            this.grdPlayList.SpecialKeys = ((SourceGrid2.GridSpecialKeys)((((((((SourceGrid2.GridSpecialKeys.Arrows | SourceGrid2.GridSpecialKeys.Tab) 
            | SourceGrid2.GridSpecialKeys.PageDownUp) 
            | SourceGrid2.GridSpecialKeys.Enter) 
            | SourceGrid2.GridSpecialKeys.Escape) 
            | SourceGrid2.GridSpecialKeys.Space) 
            | SourceGrid2.GridSpecialKeys.Control) 
            | SourceGrid2.GridSpecialKeys.Shift)));
            this.grdPlayList.GettingCell += new SourceGrid2.PositionEventHandler(this.grdPlayList_GettingCell);
            // 
            // mnuPlayList
            // 
            this.mnuPlayList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCut,
            this.mnuCopy,
            this.mnuPaste,
            this.mnuDelete,
            this.mnuModify});
            this.mnuPlayList.Popup += new System.EventHandler(this.mnuPlayList_Popup);
            // 
            // mnuCut
            // 
            this.mnuCut.Index = 0;
            resources.ApplyResources(this.mnuCut, "mnuCut");
            this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Index = 1;
            resources.ApplyResources(this.mnuCopy, "mnuCopy");
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // mnuPaste
            // 
            this.mnuPaste.Index = 2;
            resources.ApplyResources(this.mnuPaste, "mnuPaste");
            this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 3;
            resources.ApplyResources(this.mnuDelete, "mnuDelete");
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // mnuModify
            // 
            this.mnuModify.Index = 4;
            resources.ApplyResources(this.mnuModify, "mnuModify");
            this.mnuModify.Click += new System.EventHandler(this.mnuModify_Click);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // BGMPlayListCreation
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.grdPlayList);
            this.Name = "BGMPlayListCreation";
            this.Load += new System.EventHandler(this.BGMPlayListCreation_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Any exception thrown here, including a non-numeric volume that makes Convert.ToInt32
        /// throw during loading, ends in the catch block with a load error. The finally block still
        /// resets the status bar and cursor, even after the early Close.
        /// </summary>
        private void BGMPlayListCreation_Load(object sender, System.EventArgs e)
        {
            try
            {
                // メインウィンドウのメニューを切り替え
                AppUtil.GetMainForm().ModifyPatternMenuText(AppUtil.GetMessage("ID_MNU_PLAYLIST"));

                // 挿入メニューを無効化する ※ POPMUSIC機能で利用不可                
                AppUtil.GetMainForm().EnableInsertMenu(false);

                mnuModify.Text = AppUtil.GetMessage("ID_MNU_EDIT");
                mnuCopy.Text = AppUtil.GetMessage("ID_MNU_COPY");
                mnuPaste.Text = AppUtil.GetMessage("ID_MNU_PASTE");
                mnuCut.Text = AppUtil.GetMessage("ID_MNU_CUT");
                mnuDelete.Text = AppUtil.GetMessage("ID_MNU_DELETE");

                           	// フォームの変更状態を初期化
			    DirtyForm = false;

                // Half-width katakana IME for typing names; InputLanguageChange sets it again
                // whenever the user switches back to Japanese.
                this.ImeMode = ImeMode.KatakanaHalf; 
                this.InputLanguageChanged += new InputLanguageChangedEventHandler(InputLanguageChange);

                // Register a handler for selection change event
                this.grdPlayList.Selection.SelectionChange += new SourceGrid2.SelectionChangeEventHandler(this.Selection_SelectionChange);
                
                Cursor.Current = Cursors.WaitCursor;

                // ステータスバーを設定
                SetStatusBarText("ID_OCM_BUSY");

                lblTitle.BackColor = Color.FromArgb(231, 237, 246);

                // Checked first because IsPLFileEmpty calls Refresh on the file object without
                // checking it for null.
                if (!IsPLFileAvailable())
                {
                    System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_FILENOTFOUND"),
                        AppUtil.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    // Close ends the form, but the return still goes through finally, which resets
                    // the status bar and cursor.
                    Close();
                    return;
                }

                // A file with no categories at all gives 499 blank entries. Otherwise each slot is
                // read and a missing slot also becomes a blank entry, so both paths give exactly
                // one entry per slot.
                if (IsPLFileEmpty())
                {
                    CreateBlankPlayLists();
                }
                else
                {
                    LoadPlayListInfo();
                }

                // Must come after the fill above, because the data templates receive the _playList
                // reference when they are built.
                SetupPlayListView();

                // メインウィンドウのメニューを切り替え
                AppUtil.GetMainForm().IsPatternShow(true);

                // 編集メニュー無効化
                AppUtil.GetMainForm().DisableEditMenu(true);

                // Paste不可
                AppUtil.GetMainForm().DisablePasteMenu();

            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogType.ERROR, ex.Message);
                System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_LOAD"),
                    AppUtil.ApplicationName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // ステータスバーを初期化 
                SetStatusBarText("ID_PL_DEFAULT_SBAR");                

                Cursor.Current = Cursors.Default;
                this.Refresh();
            }

        }

        /// <summary>
        /// Called by the virtual grid for each position it draws or edits. Row 0 gets the column's
        /// header template and every other row gets that column's single shared data template. A
        /// call before SetupPlayListView has filled the arrays throws, and the exception is shown
        /// in a message box.
        /// </summary>
        private void grdPlayList_GettingCell(object sender, SourceGrid2.PositionEventArgs e)
        {
            try
            {
                if (e.Position.Row == 0)
                {
                    e.Cell = _columnsHeader[e.Position.Column];
                }
                else
                {
                    e.Cell = _columnsData[e.Position.Column];
                }
            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message,
                    AppUtil.ApplicationName, 
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enables the edit commands when at least one selected row maps to a non-empty playlist;
        /// row 0 is the header and is skipped, and row r maps to _playList[r-1]. An empty range
        /// leaves the menu state as it was.
        /// </summary>
        private void Selection_SelectionChange(object sender, SourceGrid2.SelectionChangeEventArgs e)
        {
            bool IsEmpty = true;
            int currRow;

            SourceGrid2.Range range = e.Range;

            if (range.RowsCount == 0)
            {
                return;
            }
            
            for (currRow = e.Range.Start.Row; currRow <= e.Range.End.Row; currRow++)
            {
                if (currRow > 0)
                {
                    PlayList pl = ((PlayList)_playList[currRow-1]);
                    if (!IsEmptyPlayList(pl))
                    {
                        IsEmpty = false;
                        break;
                    }
                }
            }            

            if (IsEmpty)
            {
                EnableEditMenuItems(false);
            }
            else
            {
                EnableEditMenuItems(true);
            }
        }

        /// <summary>
        /// Uses the focused row's grid index, which SpawnPlayListEdit turns into a data index; a
        /// focused header row is ignored there.
        /// </summary>
        private void mnuModify_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (IsSelectedRows())
                {
                    SpawnPlayListEdit(grdPlayList.FocusRow.Index);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_MODIFY"),
                    AppUtil.ApplicationName, 
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                ErrorLog.Write(LogType.ERROR, ex.Message);
            }
        }

        /// <summary>
        /// Deletion asks for confirmation first. It is refused when a name or volume cell is still
        /// in edit mode or every selected playlist is already empty. The grid is redrawn in finally
        /// whatever the outcome.
        /// </summary>
        private void mnuDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");

                if (IsSelectedRows() && SelectedRowsContainsData() && !IsCellEditing())
                {
                    if (System.Windows.Forms.MessageBox.Show(this,
                         AppUtil.GetMessage("MSG_PL_DELETE_CONFIRM"),
                         AppUtil.ApplicationName,
                         MessageBoxButtons.YesNo,
                         MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        DeleteSelectedPlayLists();
                    }                
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_CLEAR"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLog.Write(LogType.ERROR, ex.Message);
            }
            finally
            {
                // ステータスバーを初期化 
                SetStatusBarText("ID_PL_DEFAULT_SBAR");                

                Cursor.Current = Cursors.Default;

                RefreshPlayListView();
            }
        }

        /// <summary>
        /// CutSelection does not repaint the grid, so this menu path refreshes it here.
        /// </summary>
        private void mnuCut_Click(object sender, System.EventArgs e)
        {
            CutSelection();
            RefreshPlayListView();
        }

        private void mnuCopy_Click(object sender, System.EventArgs e)
        {
            CopySelection();
        }

        /// <summary>
        /// Shares its path with OnPaste through UpdateSelectedPlayLists.
        /// </summary>
        private void mnuPaste_Click(object sender, System.EventArgs e)
        {
            UpdateSelectedPlayLists();
        }

        /// <summary>
        /// Recomputes the context menu each time it opens. Paste depends only on the clipboard
        /// holding something, while cut, copy and delete need a selected row that has data.
        /// </summary>
        protected void mnuPlayList_Popup(object sender, System.EventArgs e)
        {
            if (IsValidClipboardForPaste())
            {
                mnuPaste.Enabled = true;
            }
            else
            {
                mnuPaste.Enabled = false;
            }
            mnuCut.Enabled = false;
            mnuCopy.Enabled = false;
            mnuDelete.Enabled = false;

            if (IsSelectedRows() && SelectedRowsContainsData())
            {
                mnuCut.Enabled = true;
                mnuCopy.Enabled = true;
                mnuDelete.Enabled = true;
            }
        }

        /// <summary>
        /// Only a switch to a Japanese input language resets the IME mode; a switch to any other
        /// language leaves it as it is.
        /// </summary>
        private void InputLanguageChange(object sender, InputLanguageChangedEventArgs e)
        {
            if (e.InputLanguage.Culture.TwoLetterISOLanguageName.Equals("ja"))
            {
                this.ImeMode = ImeMode.KatakanaHalf;
            }
        }

        /// <summary>
        /// Ends any open cell edit first so the typed name or volume reaches _playList before it is
        /// written. Returns true both on success and after a failure, which the user sees only as
        /// the message box. DirtyForm stays set when saving throws, because the exception skips the
        /// line that clears it.
        /// </summary>
        protected override bool OnSave()
        {
            try
            {
                StopEditing();

                SetStatusBarText("ID_BUSY");
                Cursor.Current = Cursors.WaitCursor;

                SavePlayList();
                DirtyForm = false;

                RefreshPlayListView();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_SAVE"), 
                    AppUtil.ApplicationName, 
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                ErrorLog.Write(LogType.ERROR, ex.Message);
            }
            finally
            {
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                Cursor.Current = Cursors.Default;
            }

            return true;
        }

        /// <summary>
        /// Resets DirtyForm, clears the in-memory list and gives the main form back the paste menu
        /// that Load disabled, then closes without calling SavePlayList.
        /// </summary>
        protected override void OnClose()
        {
            DirtyForm = false;
            _playList.Clear();

            // 音楽設定画面を隠蔽
            AppUtil.GetMainForm().IsPatternShow(false);
            AppUtil.GetMainForm().EnablePasteMenu();

            Close();
        }

        protected override bool OnIsDirty()
        {
            return DirtyForm;
        }

        /// <summary>
        /// Same action as the context menu's Edit item, reached from the main form's tool button or
        /// menu.
        /// </summary>
        protected override void OnModify()
        {
            try
            {
                if (IsSelectedRows())
                {
                    SpawnPlayListEdit(grdPlayList.FocusRow.Index);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_MODIFY"),
                    AppUtil.ApplicationName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                ErrorLog.Write(LogType.ERROR, ex.Message);
            }
        }

        /// <summary>
        /// ツールボタン、メニューコピボタンイベント
        /// </summary>
        protected override void OnCopy()
        {
            CopySelection();
        }

        /// <summary>
        /// ツールボタン、GH管理メニューのカットボタンイベント
        /// </summary>
        protected override void OnCut()
        {
            CutSelection();
        }

        /// <summary>
        /// ツールボタン、GH管理メニューの貼り付けボタンイベント
        /// </summary>
        protected override void OnPaste()
        {
            UpdateSelectedPlayLists();
        }

        /// <summary>
        /// true ^ isEnable is the negation of isEnable, because DisableEditMenu takes a flag that
        /// means disable; the paste state is then recomputed from the clipboard alone.
        /// </summary>
        private void EnableEditMenuItems(bool isEnable)
        {
            EnableContextMenuItems(isEnable);
            AppUtil.GetMainForm().DisableEditMenu(true ^ isEnable);
            UpdatePasteStatus();
        }

        private void EnableContextMenuItems(bool isEnable)
        {
            this.mnuCut.Enabled = isEnable;
            this.mnuCopy.Enabled = isEnable;
            this.mnuDelete.Enabled = isEnable;
        }

        /// <summary>
        /// Columns 2 and 3 are the only editable cells (the name text box and the volume combo), so
        /// only those two are checked on the focused row; the header row is skipped.
        /// </summary>
        private void StopEditing()
        {
            Position pos = grdPlayList.FocusCellPosition;
            if (pos.Row > 0)
            {
                ICellVirtual cell = grdPlayList.GetCell(pos.Row, 2);
                if (cell.IsEditing(new Position(pos.Row, 2)))
                {
                    cell.EndEdit(false);
                }

                cell = grdPlayList.GetCell(pos.Row, 3);
                if (cell.IsEditing(new Position(pos.Row, 3)))
                {
                    cell.EndEdit(false);
                }
            }
        }

        /// <summary>
        /// Paste needs a non-empty clipboard, a selection and no cell in edit mode. The grid is
        /// redrawn in finally even when nothing was pasted.
        /// </summary>
        private void UpdateSelectedPlayLists()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");

                if (IsValidClipboardForPaste() && IsSelectedRows() && !IsCellEditing())
                {
                    PastePlayListsFromClipBoard();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_PASTE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLog.Write(LogType.ERROR, ex.Message);
            }
            finally
            {
                // ステータスバーを初期化 
                SetStatusBarText("ID_PL_DEFAULT_SBAR");                

                Cursor.Current = Cursors.Default;

                RefreshPlayListView();
            }
        }

        /// <summary>
        /// Copies the selected playlists and then erases them, under the same checks as copy and
        /// delete. The erased rows stay in the list as empty entries.
        /// </summary>
        private void CutSelection()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");
                
                if (IsSelectedRows() && SelectedRowsContainsData() && !IsCellEditing())
                {
                    CopySelectedPlayListsToClipBoard();
                    DeleteSelectedPlayLists();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_CUT"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLog.Write(LogType.ERROR, ex.Message);
            }
            finally
            {
                // ステータスバーを初期化 
                SetStatusBarText("ID_PL_DEFAULT_SBAR");                

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The finally block matches the main form's paste menu to the clipboard whatever happened,
        /// including when the checks skipped the copy and the clipboard kept its earlier contents.
        /// </summary>
        private void CopySelection()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");

                if (IsSelectedRows() && SelectedRowsContainsData() && !IsCellEditing())
                {
                    CopySelectedPlayListsToClipBoard();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_COPY"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLog.Write(LogType.ERROR, ex.Message);
            }
            finally
            {
                if (_clipBoard.Count == 0)
                {
                    AppUtil.GetMainForm().DisablePasteMenu();
                }
                else
                {
                    AppUtil.GetMainForm().EnablePasteMenu();
                }

                Cursor.Current = Cursors.Default;

                // ステータスバーを初期化 
                SetStatusBarText("ID_PL_DEFAULT_SBR");                
            }
        }

        /// <summary>
        /// Empties the entry in place rather than removing it, so later entries keep their index
        /// and therefore their file slot (index i is slot 501 + i).
        /// </summary>
        private void EraseDataFromPlayList(Int32 index)
        {
            PlayList pl = (PlayList)_playList[index];

            pl.Name = String.Empty;
            pl.Volume = String.Empty;
            pl.Tunes.Clear();
        }

        /// <summary>
        /// A playlist counts as empty when it is null, or when it has no name, no volume and no
        /// tunes; a volume on its own is enough to make it non-empty.
        /// </summary>
        private Boolean IsEmptyPlayList(PlayList checkPlayList)
        {
            Boolean retVal = true;

            if(checkPlayList != null)
            {
                if (checkPlayList.Name.Length > 0)
                {
                    retVal = false;
                }
                else if (checkPlayList.Volume.Length > 0)
                {
                    retVal = false;
                }
                else if (checkPlayList.Tunes.Count != 0)
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Replaces the clipboard with copies of the non-empty playlists in the selection, in row
        /// order. Empty rows are dropped, so copying three rows of which one is empty later fills
        /// two consecutive rows on paste.
        /// </summary>
        private void CopySelectedPlayListsToClipBoard()
        {
            _clipBoard.Clear();

            Range rng = grdPlayList.Selection.GetRange();

            for (int currRow = rng.Start.Row; currRow <= rng.End.Row; currRow++)
            {
                if (currRow > 0)
                {
                    PlayList pl = ((PlayList)_playList[currRow - 1]);
                    if (!IsEmptyPlayList(pl))
                    {
                        PlayList tData = new PlayList(pl);

                        _clipBoard.Add(tData);
                    }
                }                
            }
        }

        private Boolean IsSelectedRows()
        {
            if (grdPlayList.Selection.SelectedRows.Length == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Pastes clipboard entries into consecutive playlists starting at the first selected row,
        /// overwriting them in place. Grid row r is _playList[r-1].
        /// </summary>
        private void PastePlayListsFromClipBoard()
        {
            Int32 currRow = grdPlayList.Selection.GetRange().Start.Row-1;

            // A selection that starts at the header row gives -1, which is moved to the first
            // playlist.
            if (currRow < 0)
            {
                currRow = 0;
            }

            if (grdPlayList.Selection.SelectedRows.Length == 0)
            {
                return;
            }

            Boolean isOK = false;
            Int32 currData = 0;
            
            try
            {
                // Each pass uses up one clipboard entry and moves one row down, whether the entry
                // was pasted or skipped. For example, a selection at grid row 3 with two entries
                // writes _playList[2] and _playList[3] and leaves currRow at 4.
                while (currData < _clipBoard.Count)
                {
                    if (_clipBoard[currData] == null)
                    {
                        currData++;
                        continue;
                    }

                    PlayList srcPl = (PlayList)_clipBoard[currData];

                    // Entries that would go past the last slot are dropped without a message.
                    if (currRow >= _playList.Count)
                    {
                        break;
                    }

                    PlayList destPl = (PlayList)_playList[currRow];

                    grdPlayList.Rows[currRow + 1].Focus();
                    grdPlayList.Rows[currRow + 1].Select = true;

                    // Only a non-empty target prompts. OK replaces this row and, through isOK,
                    // every later non-empty row without asking again. No skips both this clipboard
                    // entry and this row. Cancel stops and keeps whatever was already pasted.
                    if (!IsEmptyPlayList(destPl) && !isOK)
                    {
                        // 貼り付け先にデータがすでに入っている
                        DialogResult dlgRes = MessageBoxEx.Show(this, 
                                                                string.Format(AppUtil.GetMessage("MSG_PL_PASTE_REPLACE"), currRow + 1), 
                                                                AppUtil.ApplicationName);
                        if (dlgRes == DialogResult.Cancel)
                        {
                            break;
                        } 
                        else if (dlgRes == DialogResult.No)
                        {
                            // 次のPlayListへ
                            currRow++; // インクリメントしないと無限ループになってしまう
                            currData++; // インクリメント
                            continue;
                        }
                        else if (dlgRes == DialogResult.OK)
                        {
                            // 元データを置き換える
                            isOK = true;
                        }
                    }
        
                    // Copies the name and volume and rebuilds the tune list from the source,
                    // leaving out tunes whose PlayNo is empty.
                    CopyPlayList(srcPl, destPl);

                    if (!DirtyForm)
                    {
                        DirtyForm = true;
                    }

                    // 次のPlayListへ
                    currRow++; // インクリメントしないと無限ループになってしまう
                    currData++; // インクリメント

                }

                // DirtyForm may already be true from earlier edits, in which case the project is
                // marked changed even if this call pasted nothing.
                if (DirtyForm)
                {
                    AppUtil.GetMainForm().HasProjectChanged = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // currRow - 1 is the last row the loop moved past, or the row above the start when
                // it stopped at once. At the first playlist that gives -1, which
                // UpdateMenuItemStatusOfPlayList ignores.
                UpdateMenuItemStatusOfPlayList(currRow - 1);
                UpdatePasteStatus();
            }            
        }

        /// <summary>
        /// Tunes go through CopySteps, which clears dest.Tunes first and adds new PlayItem objects,
        /// so the destination never holds the clipboard's own list.
        /// </summary>
        private void CopyPlayList(PlayList src, PlayList dest)
        {
            dest.Name = src.Name;
            dest.Volume = src.Volume;

            CopySteps(src.Tunes, dest.Tunes);
        }

        private Boolean IsValidClipboardForPaste()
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
        /// Erases every selected playlist in place and deselects its row, skipping the header row.
        /// Redraw is off during the loop and turned back on in finally, which also reselects the
        /// first row of the old range, or row 1 if the range began at the header.
        /// </summary>
        private void DeleteSelectedPlayLists()
        {
            Range rng = grdPlayList.Selection.GetRange();

            Int32 firstRowInRgn = rng.Start.Row;
            Int32 lastRowInRgn = rng.End.Row;
            Boolean isDeleted;

            try
            {
                grdPlayList.Redraw = false;
                isDeleted = false;

                for(int rowIndex = firstRowInRgn; rowIndex <= lastRowInRgn; rowIndex++)
                {
                    if (rowIndex > 0)
                    {
                        EraseDataFromPlayList(rowIndex - 1);
                        grdPlayList.Rows[rowIndex].Select = false;

                        if(!isDeleted)
                        {
                            isDeleted = true;
                        }
                    }
                }

                if (isDeleted)
                {
                    if (!DirtyForm)
                    {
                        DirtyForm = true;
                    }

                    if (!AppUtil.GetMainForm().HasProjectChanged)
                    {
                        AppUtil.GetMainForm().HasProjectChanged = true;
                    }

                    // The row count stays at the list length plus the header, because erasing
                    // never shrinks _playList.
                    grdPlayList.Redim(_playList.Count + grdPlayList.FixedRows, PlayListColumnsCount);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                grdPlayList.Redraw = true;
                grdPlayList.Refresh();

                if (firstRowInRgn <= 0)
                {
                    firstRowInRgn = 1;
                }

                grdPlayList.Rows[firstRowInRgn].Select = true;
                grdPlayList.Rows[firstRowInRgn].Focus();
            }
        }

        /// <summary>
        /// Data check used before cut, copy and delete and by the context menu; it stops at the
        /// first non-empty playlist in the selected range.
        /// </summary>
        private Boolean SelectedRowsContainsData()
        {
            Boolean RetVal = false;
            Range rng = grdPlayList.Selection.GetRange();

            for (int currRow = rng.Start.Row; currRow <= rng.End.Row; currRow++)
            {
                if (currRow > 0)
                {
                    if (!IsEmptyPlayList((PlayList)_playList[currRow-1]))
                    {
                        RetVal = true;
                        break;
                    }
                }
            }

            return RetVal;
        }

        /// <summary>
        /// Same column test as StopEditing; Position.Empty and the header row both count as not
        /// editing.
        /// </summary>
        private Boolean IsCellEditing()
        {
            Boolean isEditing = false;
            Position pos = grdPlayList.FocusCellPosition;

            if (pos == Position.Empty)
            {
                return false;
            }

            if (pos.Row == 0)
            {
                // ヘッダ行はスキップ
                return false;
            }

            ICellVirtual cell = grdPlayList.GetCell(pos.Row, 2);
            if (cell.IsEditing(new Position(pos.Row, 2)))
            {
                isEditing = true;
            }
            else
            {
                cell = grdPlayList.GetCell(pos.Row, 3);
                if (cell.IsEditing(new Position(pos.Row, 3)))
                {
                    isEditing = true;
                }
            }

            return isEditing;
        }

        /// <summary>
        /// Writes the whole list back. Each slot 501..999 is first deleted from the file, and then
        /// only non-empty playlists are added back, so an erased playlist disappears from the file.
        /// Index i is written as slot 501 + i; for example, _playList[4] becomes slot 505.
        /// </summary>
        private void SavePlayList()
        {
            // プレイリストファイルを取得
            _playListFile = AppUtil.GetActiveProject().GetPlaylistFile();

            //既存の BGM コマンドプレイリスト削除
            RemoveBGMPlayListsFromFile();

            int currPlNo = 0;

            // The break matters only when the list holds fewer entries than the 499 slots.
            for (int loopCnt = 501; loopCnt <= 999; loopCnt++)
            {
                if (currPlNo >= _playList.Count)
                {
                    break;
                }

                PlayList pl = (PlayList)_playList[currPlNo];

                // Same emptiness rule as IsEmptyPlayList, so a playlist that has only a volume is
                // still written.
                if (pl.Tunes.Count > 0 || (pl.Name.Length > 0 || pl.Volume.CompareTo(String.Empty) != 0))
                {
                    AddPlayListToPlFile(loopCnt, currPlNo);
                }

                currPlNo++;
            }

            // The file object is saved only after every slot category has been removed and the
            // non-empty ones added back.
            _playListFile.Save();
        }

        /// <summary>
        /// Skipped when the file has no categories at all; otherwise deletion is requested for each
        /// of the 499 slot categories.
        /// </summary>
        private void RemoveBGMPlayListsFromFile()
        {
            if (_playListFile.PlayList.GetCategories().Length <= 0)
            {
                return;
            }

            for (int loopCnt = 501; loopCnt <= 999; loopCnt++)
            {
                RemovePlayListFromPlFile(loopCnt);
            }
        }

        /// <summary>
        /// Deletes every category in the file, not just the BGM slots 501..999 that
        /// RemoveBGMPlayListsFromFile handles.
        /// </summary>
        private void ClearPlayListFile()
        {
            _playListFile.PlayList.DeleteAllCategories();
        }

        private void RemovePlayListFromPlFile(Int32 plSecNo)
        {
            _playListFile.PlayList.DeleteCategory(String.Format(PlayList.PlIdFmt, plSecNo));
        }

        /// <summary>
        /// Writes one playlist as the category for its slot: name, volume, then three keys per
        /// tune. The in-memory entry changes too: an empty name becomes the default "P" name, an
        /// empty volume becomes DefaultPLVolume, and empty tune volumes take the playlist volume.
        /// </summary>
        private void AddPlayListToPlFile(Int32 plSecNo, Int32 plIndex)
        {
            PlayList pl = (PlayList)_playList[plIndex];

            // 分類の追加
            string playList = String.Format(PlayList.PlIdFmt, plSecNo);
            _playListFile.PlayList.AddCategory(playList);
           
            // 枠名変更時の対処
            IsSetDefaultPlaylistNameIfEmpty(plIndex + 1);

            // プレイリスト名
            _playListFile.PlayList.AddValue(playList, PlayList.PlNameKey, pl.Name);

            // NULLチェック
            if (pl.Volume == null)
            {
                pl.Volume = DefaultPLVolume;
            }
            // Covers the empty string after the null case above; a null volume arrives at this
            // line already set to DefaultPLVolume.
            if (pl.Volume.Length == 0)
            {
                pl.Volume = DefaultPLVolume;
            }

            // プレイリスト再生音量
            _playListFile.PlayList.AddValue(playList, PlayList.PlVolumeKey, pl.Volume);

            if(pl.Tunes == null)
            {
                return;
            }

            // Key numbers are currStep + 1, so the first tune uses 1; a null entry leaves a gap in
            // the numbering because its step is still counted.
            for (int currStep = 0; currStep < pl.Tunes.Count; currStep++)
            {                
                PlayItem tPlSection = (PlayItem)pl.Tunes[currStep];
                // PlayNo follows FileNumFmt, so Substring(4, 3) takes the three digits after the
                // four-character prefix and Convert.ToInt32 drops the leading zeros; for example,
                // "BG000120" is written as "12".
                if (tPlSection != null)
                {
                    // 添え字
                    string keyIndex = String.Format(PlayList.PlTuneKeyFmt, currStep+1);

                    // 音量
                    string volIndex = String.Format(PlayList.PlTuneVolKeyFmt, currStep+1);

                    // 無音時間
                    string blkIndex = String.Format(PlayList.PlTuneBlankKeyFmt, currStep+1);

                    // 音楽番号の変換
                    string playNo = Convert.ToInt32(tPlSection.PlayNo.Substring(4, 3)).ToString();

                    // プレイリストに登録
                    _playListFile.PlayList.AddValue(playList, keyIndex,  playNo);                    
                    
                    // NULLチェック
                    if (tPlSection.Volume == null)
                    {
                        tPlSection.Volume = pl.Volume;
                    }
                    if (tPlSection.Volume.Length == 0)
                    {
                        tPlSection.Volume = pl.Volume;
                    }

                    _playListFile.PlayList.AddValue(playList, volIndex, tPlSection.Volume);

                    tPlSection.CalculateNumBlankTime();

                    // プレイリストに登録
                    _playListFile.PlayList.AddValue(playList, blkIndex, tPlSection.NumBlankTime);
                }
            }
        }

        private void SetStatusBarText(string msgId)
        {
            AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage(msgId);
        }

        /// <summary>
        /// Builds the four column templates, sizes the grid and then binds each template to it. The
        /// setup calls come before the loop because binding needs both arrays filled.
        /// </summary>
        private void SetupPlayListView()
        {
            this._columnsData = new CellVirtual[PlayListColumnsCount];
            this._columnsHeader = new BGMPlayListColumnHeaderTemplate[PlayListColumnsCount];

            grdPlayList.FixedRows = 1;
            grdPlayList.FixedColumns = 0;

            // The grid always gets 499 data rows plus the header, the same count the load step
            // produces; DeleteSelectedPlayLists later redims from _playList.Count instead.
            grdPlayList.Redim(499 + grdPlayList.FixedRows, this._columnsData.Length);
            SetupGridHeader();
            SetupGridDataCells();
            SetGridProperties();

            for (int currCol = 0; currCol < this._columnsData.Length; currCol++)
            {
                this._columnsData[currCol].BindToGrid(grdPlayList);
                this._columnsHeader[currCol].BindToGrid(grdPlayList);
            }

            grdPlayList.Refresh();
        }

        /// <summary>
        /// Column indices are fixed. Column 0 shows the ID as a read-only row-header button, 1
        /// holds the edit link, 2 the name (text box, opened by double-click or F2) and 3 the
        /// volume (combo of 0 to 9, empty allowed). StopEditing and IsCellEditing depend on 2 and 3
        /// being the editable columns.
        /// </summary>
        private void SetupGridDataCells()
        {
            // Bind the data cells to various columns
            _columnsData[0] = new BGMPlayListCellTemplate(this, PLFields.Id, grdPlayList, _playList, typeof(string));
            _columnsData[0].TextAlignment = ContentAlignment.MiddleCenter;
            _columnsData[0].EditableMode = EditableMode.None;
            _columnsData[0].VisualModel = SourceGrid2.VisualModels.Header.RowHeader;
            _columnsData[0].Behaviors.Add(new SourceGrid2.BehaviorModels.Button());

            _columnsData[2] = new BGMPlayListCellTemplate(this, PLFields.Name, grdPlayList, _playList, typeof(string));
            _columnsData[2].TextAlignment = ContentAlignment.MiddleLeft;
            EditorTextBox txtTuneName = new EditorTextBox(typeof(String));
            txtTuneName.EditableMode = EditableMode.DoubleClick | EditableMode.F2Key;
            _columnsData[2].DataModel = txtTuneName;

            _columnsData[3] = new BGMPlayListCellTemplate(this, PLFields.Volume, grdPlayList, _playList, typeof(string));
            _columnsData[3].TextAlignment = ContentAlignment.MiddleLeft;
            String[] volumeValues = {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};
            EditorComboBox volumeEditor = new EditorComboBox(typeof(string), volumeValues, true);
            volumeEditor.EditableMode = EditableMode.DoubleClick | EditableMode.F2Key;
            volumeEditor.AllowNull = true;
            _columnsData[3].DataModel = volumeEditor;

            // 編集リンク
            _columnsData[1] = new BGMPlayListCellLinkTemplate(this, PLFields.EditLnk);
            _columnsData[1].TextAlignment = ContentAlignment.MiddleLeft;
        }
        /// <summary>
        /// Column 1, the edit link, has a blank header.
        /// </summary>
        private void SetupGridHeader()
        {
            _columnsHeader[0] = new BGMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_ID"));
            _columnsHeader[2] = new BGMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_NAME"));
            _columnsHeader[3] = new BGMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_OPLEVEL"));
            _columnsHeader[1] = new BGMPlayListColumnHeaderTemplate(string.Empty);
        }

        private void SetGridProperties()
        {
            // 行単位で選択
            grdPlayList.Selection.SelectionMode = GridSelectionMode.Row;
            grdPlayList.Selection.EnableMultiSelection = false;

            // 分類名ボックス幅の設定
            grdPlayList.Columns[0].Width = 60;

            // PlayList名
            grdPlayList.Columns[2].Width = (grdPlayList.Width - 80) * 40 / 100;

            // オプチメ音量
            grdPlayList.Columns[3].Width = (grdPlayList.Width - 80) * 40 / 100;

            // 編集
            grdPlayList.Columns[1].Width = 60;

            // Name and volume each take 40% of the width left after 80 pixels; a 580-pixel grid
            // gives each 200 pixels beside the fixed 60-pixel ID and edit columns. AutoSizeMode
            // None keeps AutoSizeView below from changing these widths.
            grdPlayList.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdPlayList.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdPlayList.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdPlayList.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

            grdPlayList.AutoSizeView(true);
        }

        // プレイリストファイルが存在しているかチェック
        private bool IsPLFileAvailable()
        {
            // False only when the project returns no playlist file object; what the file contains
            // is not checked here.
            bool bRet = true;
            PlFile objFile = AppUtil.GetActiveProject().GetPlaylistFile();
            if (objFile == null)
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Empty means no categories of any kind; a file that holds only non-BGM categories is
        /// loaded slot by slot instead.
        /// </summary>
        private bool IsPLFileEmpty()
        {
            bool bRet = false;
            PlFile objFile = AppUtil.GetActiveProject().GetPlaylistFile();

            //キャッシュデータを捨ててファイルから再取得する
            objFile.Refresh();

            if (objFile.PlayList.GetCategories().Length == 0)
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Adds exactly one entry per slot 501..999, blank when the slot's category is missing, so
        /// slot s ends up at index s - 501; the _playList[plIndex - 501] lookup below depends on
        /// that. A missing name becomes empty and a missing volume stays empty. An out-of-range
        /// volume becomes DefaultPLVolume, so "12" becomes "7".
        /// </summary>
        private void LoadPlayListInfo()
        {
            INIFile tIniFile = AppUtil.GetActiveProject().GetPlaylistFile().PlayList;

            string plName = String.Empty;
            string plVolume = String.Empty;
            string tPlId = String.Empty;

            for (int plIndex = 501; plIndex <= 999; plIndex++)
            {
                tPlId = String.Format(PlayList.PlIdFmt, plIndex);
                if (!tIniFile.ContainsCategory(tPlId))
                {
                    CreateBlankPlayList();
                    continue;
                }

                // プレイリスト名
                plName = tIniFile.GetValue(tPlId, PlayList.PlNameKey);
                if (plName == null)
                {
                    plName = String.Empty;
                }

                // プレイリストオプチメ音量の取得
                plVolume = tIniFile.GetValue(tPlId, PlayList.PlVolumeKey);

                // オプチメ音量が登録されていない場合は値を代入しない
                if (plVolume == null)                
                {
                    plVolume = string.Empty;
                }
                else
                {
                    int checktmp = Convert.ToInt32(plVolume);

                    if((checktmp < MinPlVolume) || (checktmp > MaxPlVolume))
                    {
                        plVolume = DefaultPLVolume;
                    }
                }

                PlayList pl = new PlayList(plName, plVolume);

                _playList.Add(pl);

                // 分類に属する音楽の取得
                LoadStepsOfPlayList(((PlayList)_playList[plIndex - 501]).Tunes, plIndex);
            }
        }

        private void CreateBlankPlayList()
        {
            _playList.Add(new PlayList());
        }

        /// <summary>
        /// Fills all 499 slots with new PlayList objects; used when the file has no categories.
        /// </summary>
        private void CreateBlankPlayLists()
        {
            for (int loopCnt= 501; loopCnt <= 999; loopCnt++)
            {
                CreateBlankPlayList();
            }
        }
        
        /// <summary>
        /// Rebuilds one playlist's tunes from keys numbered 1 to PlayList.MaxTunesInOneBGMPlayList.
        /// Missing tune keys are skipped, so gaps in the file close up in memory. The stored number
        /// is turned back into a file number with FileNumFmt; for example, "12" becomes "BG000120".
        /// </summary>
        private void LoadStepsOfPlayList(ArrayList steps, int playListId)
        {
            string tPlId = String.Format(PlayList.PlIdFmt, playListId);
            INIFile tIniFile = AppUtil.GetActiveProject().GetPlaylistFile().PlayList;

            steps.Clear();

            for (int currStep = 1; currStep <= PlayList.MaxTunesInOneBGMPlayList; currStep++)
            {
                // 音楽番号
                string keyIndex = String.Format(PlayList.PlTuneKeyFmt, currStep);
                string value = tIniFile.GetValue(tPlId, keyIndex);

                if (value == null)
                {
                    continue;
                }

                PlayItem obj = new PlayItem();
                obj.PlayNo =  string.Format(FileNumFmt, int.Parse(value));

                // 音楽音量
                string volIndex = String.Format(PlayList.PlTuneVolKeyFmt, currStep);
                string volumeValue = tIniFile.GetValue(tPlId, volIndex);
                // A missing, empty or out-of-range tune volume (outside 0 to 10) becomes
                // DefaultStepVolume; for example, "11" becomes "8".
                if (volumeValue == null)
                {
                    volumeValue = DefaultStepVolume;
                }
                else if (volumeValue.Length == 0)
                {
                    volumeValue = DefaultStepVolume;
                }
                else
                {
                    int checktmp = Convert.ToInt32(volumeValue);

                    if((checktmp < MinPlStepVolume) || (checktmp > MaxPlStepVolume))
                    {
                        volumeValue = DefaultStepVolume;
                    }
                }

                obj.Volume = volumeValue;

                // 無音時間
                string blkIndex = String.Format(PlayList.PlTuneBlankKeyFmt, currStep);
                string blkValue = tIniFile.GetValue(tPlId, blkIndex);
                // A missing or empty blank time becomes "0" before ConvertNumToTimeformat is
                // called on the item.
                if (blkValue == null)
                {
                    blkValue = DefaultBlankTime;
                }
                if (blkValue.Length == 0)
                {
                    blkValue = DefaultBlankTime;
                }

                obj.NumBlankTime = blkValue;
                obj.ConvertNumToTimeformat();
                steps.Add(obj);
            }
        }

        private void AddStepToPlayList(Int32 playListIndex, PlayItem obj)
        {
            PlayList pl = (PlayList)_playList[playListIndex];
            pl.Tunes.Add(obj);
        }

        /// <summary>
        /// Invalidates every cell, so the virtual grid asks GettingCell again and redraws from
        /// _playList.
        /// </summary>
        private void RefreshPlayListView()
        {
            grdPlayList.InvalidateRange(grdPlayList.CompleteRange);
        }

        /// <summary>
        /// Copies the editor's tunes into the playlist and then clears TunesList, so the reused
        /// dialog starts empty; SpawnPlayListEdit refills it before each showing.
        /// </summary>
        private void AcceptStepsChanges(Int32 playListIndex)
        {
            CopySteps(_playListEditWnd.TunesList, ((PlayList)_playList[playListIndex]).Tunes);
            _playListEditWnd.TunesList.Clear();
        }

        /// <summary>
        /// Always clears dest, even when src is empty. Tunes with an empty PlayNo are dropped and
        /// the rest are added as new PlayItem objects built from the source items.
        /// </summary>
        private void CopySteps(ArrayList src, ArrayList dest)
        {
            dest.Clear();
            if (src.Count == 0)
            {
                return;
            }

            for (int currStep = 0; currStep < src.Count; currStep++)
            {
                PlayItem obj = (PlayItem)src[currStep];
                if (obj.PlayNo.Length == 0)
                {
                    continue;
                }
                dest.Add(new PlayItem(obj));
            }
        }

        /// <summary>
        /// plId is one-based (a grid row, or an index + 1). Fills a null or empty name from
        /// PlNameFmt and reports whether it did, so SpawnPlayListEdit can undo it on cancel; plId
        /// 12 gives "P012".
        /// </summary>
        private bool IsSetDefaultPlaylistNameIfEmpty(Int32 plId)
        {
            bool retFlg = false;
            PlayList playList = (PlayList)_playList[plId - 1];

            if (playList.Name == null)
            {
                playList.Name = String.Format(PlNameFmt, plId);
                retFlg = true;
            }
            else if (playList.Name == String.Empty)
            {
                playList.Name = String.Format(PlNameFmt, plId);
                retFlg = true;
            }

            return retFlg;
        }

        /// <summary>
        /// Takes a zero-based index, unlike the IsSetDefault methods, which take the one-based
        /// plId.
        /// </summary>
        private void SetEmptyPlaylistName(Int32 plIndex)
        {
            PlayList playList = (PlayList)_playList[plIndex];
            playList.Name = string.Empty;
        }

        /// <summary>
        /// Same pattern as the name check, filling DefaultPLVolume and reporting whether it did.
        /// </summary>
        private bool IsSetDefaultPlaylistVolumeIfEmpty(Int32 plId)
        {
            bool retFlg = false;
            PlayList playList = (PlayList)_playList[plId - 1];

            if (playList.Volume == null)
            {
                playList.Volume = DefaultPLVolume;
                retFlg = true;
            }
            else if (playList.Volume == String.Empty)
            {
                playList.Volume = DefaultPLVolume;
                retFlg = true;
            }

            return retFlg;
        }

        private void SetEmptyPlaylistVolume(Int32 plIndex)
        {
            PlayList playList = (PlayList)_playList[plIndex];
            playList.Volume = string.Empty;
        }

        /// <summary>
        /// plRow is a grid row, so row 0 (the header) is ignored and the data index is plRow - 1.
        /// An empty name and volume are filled with defaults before the dialog shows them, and
        /// Cancel undoes only those defaults. On OK, edits are copied back only when the dialog
        /// reports IsDirty. A default name alone still marks the form and project changed, while a
        /// default volume alone does not.
        /// </summary>
        public void SpawnPlayListEdit(int plRow)
        {
            try
            {
                if (plRow > 0)
                {
                    int realPlRow = plRow - 1;

                    if (_playListEditWnd == null)
                    {
                        _playListEditWnd = new BGMPlayListEdit();
                        _playListEditWnd.PlayListCreationWnd = this;
                    }

                    // Refills the reused dialog's tune list with copies, so edits in the dialog do
                    // not touch the playlist until AcceptStepsChanges runs.
                    CopySteps(((PlayList)_playList[realPlRow]).Tunes, _playListEditWnd.TunesList);

                    Boolean IsDefNameSet = IsSetDefaultPlaylistNameIfEmpty(plRow);
                    Boolean IsDefVolumeSet = IsSetDefaultPlaylistVolumeIfEmpty(plRow);

                    _playListEditWnd.PlayListName = ((PlayList)_playList[realPlRow]).Name;
                    _playListEditWnd.PlayListVolume = ((PlayList)_playList[realPlRow]).Volume;
                    _playListEditWnd.PlayListIndex = realPlRow;

                    if (_playListEditWnd.ShowDialog(this) != DialogResult.OK)
                    {
                        // Cancel

                        if (IsDefNameSet)
                        {
                            this.SetEmptyPlaylistName(realPlRow);
                        }

                        if (IsDefVolumeSet)
                        {
                            this.SetEmptyPlaylistVolume(realPlRow);
                        }

                        RefreshPlayListView();
                    }
                    else
                    {
                        // OK
                        #region 変更の反映
                        if (_playListEditWnd.IsDirty)
                        {
                            ((PlayList)_playList[realPlRow]).Name = _playListEditWnd.PlayListName;
                            // Puts the default name back if the user cleared the name in the
                            // dialog.
                            IsSetDefaultPlaylistNameIfEmpty(plRow);

                            ((PlayList)_playList[realPlRow]).Volume = _playListEditWnd.PlayListVolume;

                            AcceptStepsChanges(realPlRow);

                            DirtyForm = true;
                            if (!AppUtil.GetMainForm().HasProjectChanged)
                            {
                                AppUtil.GetMainForm().HasProjectChanged = true;
                            }
                        }

                        if (IsDefNameSet)
                        {
                            if (!DirtyForm)
                            {
                                DirtyForm = true;
                            }
                            if (!AppUtil.GetMainForm().HasProjectChanged)
                            {
                                AppUtil.GetMainForm().HasProjectChanged = true;
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged; no message is shown to the user.
                ErrorLog.Write(LogType.ERROR, ex.Message);
            }
            finally
            {
                RefreshPlayListView();
                // Updates the edit commands for the row just edited; plRow 0 gives -1, which is
                // ignored.
                UpdateMenuItemStatusOfPlayList(plRow - 1);

                UpdatePasteStatus();
            }
        }

        /// <summary>
        /// Public so that code outside this class can mark the form dirty.
        /// </summary>
        public void SetDirty()
        {
            DirtyForm = true;
        }

        /// <summary>
        /// Index is zero-based; returns the stored volume unchanged, which may be empty.
        /// </summary>
        public string GetPLVolume(Int32 playListIndex)
        {
            return ((PlayList)_playList[playListIndex]).Volume;
        }

        /// <summary>
        /// plIndex is zero-based and negative values are ignored. Unlike EnableEditMenuItems, it
        /// leaves the paste state alone.
        /// </summary>
        public void UpdateMenuItemStatusOfPlayList(Int32 plIndex)
        {
            if (plIndex < 0)
            {
                return;
            }

            PlayList pl = ((PlayList)_playList[plIndex]);
            if (IsEmptyPlayList(pl))
            {
                EnableContextMenuItems(false);
                AppUtil.GetMainForm().DisableEditMenu(true);
            }
            else
            {
                EnableContextMenuItems(true);
                AppUtil.GetMainForm().DisableEditMenu(false);
            }
        }

        /// <summary>
        /// Keeps the main form's paste command and the context menu's Paste item in step with the
        /// private clipboard.
        /// </summary>
        public void UpdatePasteStatus()
        {
            if (_clipBoard.Count == 0)
            {
                AppUtil.GetMainForm().DisablePasteMenu();
                mnuPaste.Enabled = false;
            }
            else
            {
                AppUtil.GetMainForm().EnablePasteMenu();
                mnuPaste.Enabled = true;
            }
        }
        #endregion "Public Functions"
    }
}
