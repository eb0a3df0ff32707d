/*
 * Lets the user edit a fixed set of 99 CM playlists in a virtual grid, then writes them back to
 * the active project's playlist file. The Load handler checks that the file exists and fills
 * _playList with exactly 99 PlayList objects, either blank or read from sections 1 to 99. It then
 * builds one header template and one data template per column, and GettingCell hands these out for
 * every row, so grid row r always shows _playList[r-1]. Cut, copy, paste and delete work on the
 * selected rows through a private ArrayList clipboard of PlayList copies, and each command resyncs
 * this form's context menu with the main form's edit and paste menus. Saving rewrites sections 1
 * to 99 and carries sections 501 to 999 over through a temporary PlFile.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms; 

using ErrorLogger; 
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels; 
using FileManager;
using Framework.Controls;

namespace TORNEVAN
{
	/// <summary>
	/// Summary description for CMPlayListCreation.
	/// </summary>
	public class CMPlayListCreation : CommonForm
	{
      #region Declarations

      /// <summary>
      /// Playlist volume used when a loaded volume is outside MinPlVolume..MaxPlVolume, when an
      /// empty volume is saved, and when the editor is opened for a playlist with no volume.
      /// </summary>
      public static string DefaultPLVolume = "9";
      /// <summary>
      /// Step volume used when a step's volume entry is missing, empty, or outside
      /// MinPlStepVolume..MaxPlStepVolume on load.
      /// </summary>
      public static string DefaultStepVolume = "8";
      /// <summary>
      /// Step volumes may range from 0 to 10 inclusive, one wider than the playlist range of 0 to
      /// 9.
      /// </summary>
      public static int MaxPlStepVolume = 10;
      public static int MinPlStepVolume = 0;
      /// <summary>
      /// Blank-time value stored on a step whose blank-time entry is missing or empty in the file.
      /// </summary>
      public static string DefaultBlankTime = "0";
      public static string DefaultBlankTimeClk = "00:00:000";
      public static int MaxCMFiles = 999;
      /// <summary>
      /// Turns the bare number stored in the file into a play number. For example, 7 formats as
      /// "CM00" + "007" + "0" = "CM000070", and AddPlayListToPlFile reverses this by taking
      /// Substring(4, 3).
      /// </summary>
      public static string FileNumFmt = "CM00{0:000}0";
      /// <summary>
      /// These bounds are used to validate loaded volumes, and they also supply the first ("0") and
      /// last ("9") entries of the volume combo box.
      /// </summary>
      public const int MaxPlVolume = 9; // 0-9
      public const int MinPlVolume = 0; // 0-9
      
      // Number of PlayList Pattern for TORNEVAN SRS
      private const int PlayListColumnsCount = 4;
      /// <summary>
      /// Default name given to a playlist whose name is empty when it is saved or opened in the
      /// editor. For example, id 5 gives "P005".
      /// </summary>
      public const string PlNameFmt = "P{0:000}";
      #endregion Declarations

      #region Controls
      /// <summary>
      /// The virtual grid stores no cells of its own; grdPlayList_GettingCell supplies the cell for
      /// each position on request.
      /// </summary>
      public SourceGrid2.GridVirtual grdPlayList;
      private System.Windows.Forms.Label lblTitle;
      private System.Windows.Forms.ContextMenu mnuPlayList;
      private System.Windows.Forms.MenuItem mnuCut;
      private System.Windows.Forms.MenuItem mnuDelete;
      #endregion Controls
      private System.ComponentModel.Container components = null;
      
      #region Internal and Private Class Members
      /// <summary>
      /// After load this holds exactly 99 entries. Index i is shown on grid row i+1 and saved as
      /// file section i+1.
      /// </summary>
      private ArrayList _playList;
      /// <summary>
      /// Assigned only at the start of SavePlayList. RemoveCMPlayListsFromFile, BackUpBGMPlayLists,
      /// RestoreBGMPlayLists and AddPlayListToPlFile all read it, so they must run after that
      /// assignment.
      /// </summary>
      private FileManager.PlFile _playListFile = null;
      // Editing window for playList detail
      private CMPlayListEdit _playListEditWnd = null;
      // Container for header cells
      private CMPlayListColumnHeaderTemplate[] _columnsHeader;
      // Container for cell objects based from its structure
      private CellVirtual[] _columnsData;
      private Common _altRowModel;
      private Common _normalLinkModel;
      private Common _altLinkModel;
      private System.Windows.Forms.MenuItem mnuCopy;
      private System.Windows.Forms.MenuItem mnuPaste;
      private System.Windows.Forms.MenuItem mnuModify;
      // clipboard container
      private ArrayList _clipBoard = null;
      #endregion Internal and Private Class Members

      #region CMPlayListCreation
      /// <summary>
      /// Only prepares visual models and empty containers here. Playlist data and grid layout are
      /// set up later, in the Load handler.
      /// </summary>
      public CMPlayListCreation(Frame wFrame)
      {
         InitializeComponent();
		
         // 99 is only the initial capacity; the list stays empty until CreateBlankPlayLists or
         // LoadPlayListInfo fills it.
         _playList = new ArrayList(99);
         _altRowModel = new Common(false);
         _normalLinkModel = new Common(false);
         _altLinkModel = new Common(false);
         _altRowModel.BackColor = Color.FromArgb(237, 243, 254);
         _normalLinkModel.Font = new Font( FontFamily.GenericSansSerif, 8, FontStyle.Underline);  
         _normalLinkModel.ForeColor = Color.Blue;
         // Cloning the normal link model gives the alternate one the same underlined font and blue
         // text before its light-blue back colour is set. This replaces the model created a few
         // lines above.
         _altLinkModel = (Common)_normalLinkModel.Clone();
         _altLinkModel.BackColor = Color.FromArgb(237, 243, 254);
         _clipBoard = new ArrayList();
         _playListEditWnd = null;

         _playListFile = null;
		}
      #endregion
      #region Dispose
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // Releases designer components only on an explicit dispose, then lets the base form
         // release its own resources.
         if( disposing )
         {
            if(components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }
      #endregion Dispose

      #region ID_INITDIALOG
      /// <summary>
      /// Order matters here. Menu captions and handlers are set first. The playlist file is then
      /// checked, _playList is filled, and only then is the grid built, because the cell templates
      /// are given _playList.
      /// </summary>
      private void CMPlayListCreation_Load(object sender, System.EventArgs e)
      {
         try
         {         
            AppUtil.GetMainForm().ModifyPatternMenuText(AppUtil.GetMessage("ID_MNU_PLAYLIST"));
            AppUtil.GetMainForm().EnableInsertMenu(false);
            mnuModify.Text = AppUtil.GetMessage("ID_MNU_EDIT");
            mnuCopy.Text = AppUtil.GetMessage("ID_MNU_COPY");
            mnuPaste.Text = AppUtil.GetMessage("ID_MNU_PASTE");
            mnuCut.Text = AppUtil.GetMessage("ID_MNU_CUT");
            mnuDelete.Text = AppUtil.GetMessage("ID_MNU_DELETE");
            // Cleared so that building the view does not count as an unsaved edit.
            DirtyForm = false;
            ImeMode = ImeMode.KatakanaHalf; 
            InputLanguageChanged += new InputLanguageChangedEventHandler(InputLanguageChange);
            grdPlayList.Selection.SelectionChange += new SelectionChangeEventHandler(Selection_SelectionChange);
            Cursor.Current = Cursors.WaitCursor;
            SetStatusBarText("ID_OCM_BUSY");
            lblTitle.BackColor = Color.FromArgb(231, 237, 246);
            // Without a playlist file the form closes at once. The finally block still runs and
            // resets the status bar and cursor.
            if(!IsPLFileAvailable())
            {
               MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_FILENOTFOUND"), 
                  AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
               Close();
               return;
            }
            // A file with no sections at all gets 99 blank playlists. Otherwise LoadPlayListInfo
            // reads sections 1 to 99, adding a blank entry for each missing section, so _playList
            // ends with 99 entries either way.
            if(IsPLFileEmpty())
               CreateBlankPlayLists();
            else
               LoadPlayListInfo();
            // Must follow the population step, because the templates and the 99-row Redim assume
            // _playList is already complete.
            SetupPlayListView();
            AppUtil.GetMainForm().IsPatternShow(true);
            AppUtil.GetMainForm().DisableEditMenu(true);
            AppUtil.GetMainForm().DisablePasteMenu();
         }
         
         catch(Exception ex)
         {
            // Any load failure, such as a non-numeric volume in the file, is logged and reported,
            // but the form stays open.
            ErrorLog.Write(LogType.FILE, ex.Message);
            MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_LOAD"), 
               AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         finally
         {
            SetStatusBarText("ID_PL_DEFAULT_SBAR");
            Cursor.Current = Cursors.Default;
            Refresh();
         }
      }
      #endregion ID_INITDIALOG

      #region grdPlayList_GettingCell
      /// <summary>
      /// Row 0 is the fixed header row, and every other row gets the shared data template for its
      /// column. If this runs before SetupPlayListView has created the arrays, the null access is
      /// caught and shown in a message box.
      /// </summary>
      private void grdPlayList_GettingCell(object sender, PositionEventArgs e)
      {
         try
         {
            if(e.Position.Row == 0)
               e.Cell = _columnsHeader[e.Position.Column];
            else 
               e.Cell = _columnsData[e.Position.Column];
         }
         catch(Exception ex)  
         {
            MessageBox.Show(this, ex.Message, AppUtil.ApplicationName, 
               MessageBoxButtons.OK, MessageBoxIcon.Error);          
         }
      }
      #endregion 
      #region Selection_SelectionChange
      /// <summary>
      /// Enables the edit commands when at least one selected row holds a non-empty playlist. For
      /// example, selecting rows 3 to 5 checks _playList[2] to _playList[4].
      /// </summary>
      private void Selection_SelectionChange(object sender, SelectionChangeEventArgs e)
      {
         bool       allPlsEmpty = true;
         int        i;
         PlayList   plObj;
         Range      selectedRange = e.Range;
         
         // An empty selection leaves the menu state as it was.
         if(selectedRange.RowsCount == 0) 
            return;

         //
         // Disable edit menu if all rows selected are empty
         //
         for(i = e.Range.Start.Row; i <= e.Range.End.Row; i++)  
         {
            // Skips the header row, which has no playlist behind it.
            if(i > 0)
            {
               plObj = (PlayList)_playList[i-1];
               if(!IsEmptyPlayList(plObj)) 
               {
                  allPlsEmpty = false;
                  break;
               }               
            }
         }
         if(allPlsEmpty) 
         {     
            EnableEditMenuItems(false);
         }
         else 
         {
            EnableEditMenuItems(true); 
         }
      }
      #endregion Selection_SelectionChange

      #region mnuModify_Click
      /// <summary>
      /// FocusRow.Index is the 1-based grid row, which is passed to SpawnPlayListEdit as the
      /// playlist id. Row 4 therefore edits _playList[3].
      /// </summary>
      private void mnuModify_Click(object sender, System.EventArgs e)
      {
         try
         {
            if(IsSelectedRows())  
               SpawnPlayListEdit(grdPlayList.FocusRow.Index);
         }
         catch(Exception ex)  
         {
            MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_MODIFY"), AppUtil.ApplicationName, 
               MessageBoxButtons.OK, MessageBoxIcon.Error);
            ErrorLog.Write(LogType.FILE, ex.Message);
         }
      }
      #endregion mnuModify_Click
      
      #region mnuDelete_Click
      private void mnuDelete_Click(object sender, System.EventArgs e)
      {
         try
         {
            Cursor.Current = Cursors.WaitCursor;
            SetStatusBarText("ID_BUSY");
            // The conditions short-circuit, so the confirmation box appears only when a selected
            // row has data and no volume or link cell of the focused row is being edited.
            if(IsSelectedRows() &&
               SelectedRowsContainsData() && !IsCellEditing() &&
               MessageBox.Show(this, AppUtil.GetMessage("MSG_PL_DELETE_CONFIRM"), 
                  AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
               == DialogResult.Yes)
            {
               DeleteSelectedPlayLists();
            }
         }
         catch(Exception ex)  
         {
            MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_CLEAR"), AppUtil.ApplicationName, 
               MessageBoxButtons.OK, MessageBoxIcon.Error);
            ErrorLog.Write(LogType.FILE, ex.Message);
         }
         finally
         {
            SetStatusBarText("ID_PL_DEFAULT_SBAR");
            Cursor.Current = Cursors.Default;
            // Repaints the whole grid even when the user answers No or an error occurs.
            RefreshPlayListView();
         }
      }
      #endregion mnuDelete_Click

      #region mnuCut_Click
      private void mnuCut_Click(object sender, System.EventArgs e)
      {
         CutSelection();
         RefreshPlayListView();
      }
      #endregion mnuCut_Click

      #region mnuCopy_Click
      private void mnuCopy_Click(object sender, System.EventArgs e)
      {
         CopySelection();
      }
      #endregion mnuCopy_Click

      #region mnuPaste_Click
      private void mnuPaste_Click(object sender, System.EventArgs e)
      {
         UpdateSelectedPlayLists();
      }
      #endregion mnuPaste_Click

      #region mnuPlayList_Popup
      /// <summary>
      /// Recomputes the menu state each time the context menu opens. Paste depends only on the
      /// clipboard, and cut, copy and delete need a selected row that holds data. The Modify item
      /// is not changed here.
      /// </summary>
      protected void mnuPlayList_Popup(object sender, System.EventArgs e)
      {
         if (IsValidClipboardForPaste())
            mnuPaste.Enabled = true;
         else
            mnuPaste.Enabled = false;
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
      #endregion mnuPlayList_Popup
   
      #region InputLanguageChange
      /// <summary>
      /// Switching the input language back to Japanese restores half-width katakana input mode.
      /// </summary>
      private void InputLanguageChange(object sender, InputLanguageChangedEventArgs e)
      {
         if(e.InputLanguage.Culture.TwoLetterISOLanguageName.Equals("ja"))
            ImeMode = ImeMode.KatakanaHalf; 
      }
      #endregion

      #region OnSave
      //
      // Save PlayList info to plFile
      //
      protected override bool OnSave()
      {
         try
         {
            // Ends any edit in progress in the focused row first, so the value being typed is
            // committed or dropped before the list is written.
            StopEditing();
            SetStatusBarText("ID_BUSY");
            Cursor.Current = Cursors.WaitCursor;
            // On failure DirtyForm stays set and the error is shown. The method still returns true
            // in both cases.
            SavePlayList();
            DirtyForm = false;
            RefreshPlayListView();
         }
         catch(Exception ex)  
         {
            MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_SAVE"), AppUtil.ApplicationName, 
               MessageBoxButtons.OK, MessageBoxIcon.Error);
            ErrorLog.Write(LogType.FILE, ex.Message);
         }
         finally
         {
            SetStatusBarText("ID_PL_DEFAULT_SBAR");
            Cursor.Current = Cursors.Default;
         }
         return true;
      }
      #endregion OnSave

      #region OnClose
      protected override void OnClose()
      {
         // Clears the dirty flag and the list, then restores the main form's pattern view and
         // paste menu state before the form closes.
         DirtyForm = false;
         _playList.Clear();
         AppUtil.GetMainForm().IsPatternShow(false);
         AppUtil.GetMainForm().EnablePasteMenu();
         Close();
      }
      #endregion OnClose

      #region OnIsDirty
      protected override bool OnIsDirty()
      {
         return DirtyForm;
      }
      #endregion OnIsDirty

      #region OnModify
      /// <summary>
      /// Same path as the context-menu Modify command: the focused grid row is passed as the
      /// 1-based playlist id.
      /// </summary>
      protected override void OnModify()
      {
         try
         {
            if(IsSelectedRows())  
               SpawnPlayListEdit(grdPlayList.FocusRow.Index);
         }
         catch(Exception ex)  
         {
            MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_MODIFY"), AppUtil.ApplicationName, 
               MessageBoxButtons.OK, MessageBoxIcon.Error);
            ErrorLog.Write(LogType.FILE, ex.Message);
         }
      }
      #endregion OnModify

      #region OnCopy
      protected override void OnCopy()
      {
         CopySelection();
      }
      #endregion OnCopy

      #region OnCut
      protected override void OnCut()
      {
         CutSelection();
      }
      #endregion OnCut

      #region OnPaste
      protected override void OnPaste()
      {
         UpdateSelectedPlayLists();
      }
      #endregion OnPaste

      #region EnableEditMenuItems
      /// <summary>
      /// Keeps this form's context menu and the main form's edit menu in step. Paste is then set
      /// separately from the clipboard, because it does not depend on the selection.
      /// </summary>
      private void EnableEditMenuItems(bool isEnable)
      {
         EnableContextMenuItems(isEnable);
         AppUtil.GetMainForm().DisableEditMenu(!isEnable);
         UpdatePasteStatus();
      }
      #endregion EnableEditMenuItems

      #region EnableContextMenuItems
      private void EnableContextMenuItems(bool isEnable)
      {
         mnuCut.Enabled = isEnable;
         mnuCopy.Enabled = isEnable;
         mnuDelete.Enabled = isEnable;
      }
      #endregion EnableContextMenuItems
      #region StopEditing
      /// <summary>
      /// Only columns 2 and 3 of the focused row are checked. Row 0 is skipped because header cells
      /// have no edit state.
      /// </summary>
      private void StopEditing()
      {
         Position pos = grdPlayList.FocusCellPosition;
         if(pos.Row > 0)
         {
            ICellVirtual editObj = grdPlayList.GetCell(pos.Row, 2);
            if(editObj.IsEditing(new Position(pos.Row, 2)))
            {
               editObj.EndEdit(false);
            }
            editObj = grdPlayList.GetCell(pos.Row, 3);
            if(editObj.IsEditing(new Position(pos.Row, 3)))
            {
               editObj.EndEdit(false);
            }
         }
      }
      #endregion StopEditing

      #region UpdateSelectedPlayLists
      /// <summary>
      /// Paste runs only when the clipboard has entries, a row is selected and no cell is being
      /// edited. Errors that PastePlayListsFromClipBoard rethrows are reported here.
      /// </summary>
      private void UpdateSelectedPlayLists()
      {
         try
         {
            Cursor.Current = Cursors.WaitCursor;
            SetStatusBarText("ID_BUSY");
            if(IsValidClipboardForPaste() && IsSelectedRows() && !IsCellEditing())
               PastePlayListsFromClipBoard();
         }
         catch(Exception ex)  
         {
            MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_PASTE"), AppUtil.ApplicationName, 
               MessageBoxButtons.OK, MessageBoxIcon.Error);
            ErrorLog.Write(LogType.FILE, ex.Message);
         }
         finally
         {
            SetStatusBarText("ID_PL_DEFAULT_SBAR");
            Cursor.Current = Cursors.Default;
            RefreshPlayListView();
         }
      }
      #endregion PasteSelection

      #region CutSelection
      /// <summary>
      /// The copy must come before the delete, because DeleteSelectedPlayLists blanks the playlists
      /// in place and copying afterwards would capture empty entries.
      /// </summary>
      private void CutSelection()
      {
         try
         {
            Cursor.Current = Cursors.WaitCursor;
            SetStatusBarText("ID_BUSY");
            if(IsSelectedRows() && SelectedRowsContainsData() && !IsCellEditing()) 
            {  
               CopySelectedPlayListsToClipBoard();	
               DeleteSelectedPlayLists();
            }
         }
         catch(Exception ex)  
         {
            MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_CUT"), AppUtil.ApplicationName, 
               MessageBoxButtons.OK, MessageBoxIcon.Error);
            ErrorLog.Write(LogType.FILE, ex.Message);
         }
         finally
         {
            SetStatusBarText("ID_PL_DEFAULT_SBAR");
            Cursor.Current = Cursors.Default;
         }
      }
      #endregion CutSelection

      #region CopySelection
      private void CopySelection()
      {
         try
         {
            Cursor.Current = Cursors.WaitCursor;
            SetStatusBarText("ID_BUSY");
            if(IsSelectedRows() && SelectedRowsContainsData() && !IsCellEditing()) 
            {
               CopySelectedPlayListsToClipBoard();
            }
         }
         catch(Exception)  
         {
            MessageBox.Show(this, AppUtil.GetMessage("ERR_PL_COPY"), AppUtil.ApplicationName, 
               MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         finally
         {
            // Runs even after a failure. Because the clipboard is cleared before copying, it may
            // then hold only part of the selection, and the main paste menu follows whatever count
            // remains.
            if (_clipBoard.Count == 0)
               AppUtil.GetMainForm().DisablePasteMenu();
            else
               AppUtil.GetMainForm().EnablePasteMenu();
            Cursor.Current = Cursors.Default;
            SetStatusBarText("ID_PL_DEFAULT_SBR");
         }
      }
      #endregion CopySelection

      #region EraseDataFromPlayList
      /// <summary>
      /// The PlayList object itself stays in the list with its fields blanked, so the row count
      /// stays at 99 and the grid row still maps to the same index.
      /// </summary>
      private void EraseDataFromPlayList(int index)
      {
         PlayList  obj = (PlayList)_playList[index];
         obj.Name = string.Empty;
         obj.Volume = string.Empty;
         obj.Tunes.Clear();
      }
      #endregion EraseDataFromPlayList

      #region IsEmptyPlayList
      /// <summary>
      /// A null playlist counts as empty. Otherwise a playlist is empty only when its name and
      /// volume are zero-length and it has no tunes; any one of the three makes it non-empty.
      /// </summary>
      private bool IsEmptyPlayList(PlayList checkPlayList)
      {
         bool result = true;
      
         if(checkPlayList == null)
            return result;       
         // if Name is not an empty string
         if(checkPlayList.Name.Length > 0)
            return false;       
         // if volume n not an empty string
         else if(checkPlayList.Volume.Length > 0) 
            return false;
         // If Tunes contains something
         else if(checkPlayList.Tunes.Count != 0) 
            return false;        
         return result;
      }
      #endregion IsEmptyPlayList 

      #region CopySelectedPlayListsToClipBoard
      /// <summary>
      /// Replaces the clipboard contents rather than appending to them. The header row and empty
      /// playlists are skipped, so the copies are compacted: selecting rows 2 to 4 with row 3 empty
      /// leaves two entries.
      /// </summary>
      private void CopySelectedPlayListsToClipBoard()
      {
         Range plrange = grdPlayList.Selection.GetRange();
         int idx;
         PlayList srcpl;
         PlayList dupPl; 
         _clipBoard.Clear();
         for(idx = plrange.Start.Row; idx <= plrange.End.Row; idx++)
         {
            if(idx > 0)
            {
               srcpl = (PlayList)_playList[idx-1];
               if(!IsEmptyPlayList(srcpl))
               {
                  dupPl = new PlayList(srcpl); 
                  _clipBoard.Add(dupPl);
               }
            }
         }
      }
      #endregion

      #region IsSelectedRows
      /// <summary>
      /// True when the grid reports at least one selected row.
      /// </summary>
      private bool IsSelectedRows()
      {
         if(grdPlayList.Selection.SelectedRows.Length == 0)
            return false; 
         return true;
      }
      #endregion IsSelectedRows

      #region PastePlayListsFromClipBoard
      /// <summary>
      /// Pastes clipboard entries into consecutive playlists, starting at the first selected row.
      /// The grid row minus one gives the list index, clamped to 0 when the header row is the
      /// start.
      /// </summary>
      private void PastePlayListsFromClipBoard()
      {
         Range plrange = grdPlayList.Selection.GetRange();
         int printpos = plrange.Start.Row - 1;
         if(printpos < 0) printpos = 0;

         // Nothing is pasted without a selection, although printpos has already been computed for
         // the finally block.
         if(grdPlayList.Selection.SelectedRows.Length == 0)
            return;
         bool overwriteAll = false;  // overwrites all non-empty PlayLists
         int i = 0;
         PlayList srcPlList; 
         PlayList destPlList;
         DialogResult dr;
         try
         {
            // Clipboard and list are walked in step. Stopping at the end of the list drops any
            // leftover entries: with three entries and row 98 selected, indexes 97 and 98 are
            // filled and the third entry is not pasted.
            while(i < _clipBoard.Count)
            {
               if(_clipBoard[i] == null)
               {
                  i++;
                  continue;
               }
               srcPlList = (PlayList)_clipBoard[i];      
               if(printpos >= _playList.Count)
                  break; // no more space to insert
               destPlList = (PlayList)_playList[printpos];
                  // Moves focus and selection to the destination row, so the row named in the
                  // replace prompt is the one highlighted.
                  grdPlayList.Rows[printpos+1].Focus();
                  grdPlayList.Rows[printpos+1].Select = true;
               // A non-empty destination asks before overwriting, unless an earlier answer chose
               // to overwrite all. The prompt shows printpos+1, which is the playlist number.
               if((!IsEmptyPlayList(destPlList)) && (!overwriteAll))
               {
                  dr = MessageBoxEx.Show(this,
                     string.Format(AppUtil.GetMessage("MSG_PL_PASTE_REPLACE"), printpos+1), 
                     AppUtil.ApplicationName);
                  if(dr == DialogResult.Cancel)
                     break;
                  // Skipping advances both the destination and the clipboard entry, so the skipped
                  // entry is not tried on the next row.
                  if(dr == DialogResult.No)
                  {
                     // skip paste on current row and advance
                     printpos ++;
                     i++;
                     continue;
                  }
                  // OK also overwrites the current row and stops further prompts. Any other result
                  // that is not Cancel or No overwrites only this row.
                  if(dr == DialogResult.OK)
                     overwriteAll = true;
               } 
               CopyPlayList(srcPlList, destPlList);
               if(!DirtyForm)
                  DirtyForm = true;
               printpos ++;
               i++;
            }
            // DirtyForm may already be true from earlier edits. In that case the project is
            // flagged as changed even if this paste wrote nothing.
            if(DirtyForm)
               AppUtil.GetMainForm().HasProjectChanged = true;
         }
         catch(Exception ex)
         {
            throw(ex);
         }
         finally
         {
              // printpos-1 is the last index written or skipped. When nothing was processed from
              // index 0 the argument is -1, which UpdateMenuItemStatusOfPlayList ignores.
              UpdateMenuItemStatusOfPlayList(printpos-1);
              UpdatePasteStatus();
         }
      }
      #endregion PastePlayListsFromClipBoard

      #region CopyPlayList
      /// <summary>
      /// Overwrites the name and volume and replaces the tunes. CopySteps drops steps with an empty
      /// play number, so the destination can end up with fewer steps than the source.
      /// </summary>
      private void CopyPlayList(PlayList src, PlayList dest)
      {
         dest.Name = src.Name;
         dest.Volume = src.Volume;
         CopySteps(src.Tunes, dest.Tunes);
      }   
      #endregion CopyPlList

      #region IsValidClipboardForPaste
      /// <summary>
      /// Only the entry count is checked; the entries are not examined.
      /// </summary>
      private bool IsValidClipboardForPaste()
      {
         // Determine whether Clipbord contains valid PlayList object?
         if(_clipBoard.Count > 0)
            return true;
         return false;
      }
      #endregion IsValidClipboardForPaste

      #region DeleteSelectedPlayLists
      /// <summary>
      /// Blanks each selected playlist in place. Every non-header row counts as deleted data, even
      /// one that was already empty.
      /// </summary>
      private void DeleteSelectedPlayLists()
      {
         Range selectedRange = grdPlayList.Selection.GetRange();
         int startRow = selectedRange.Start.Row;
         int endRow = selectedRange.End.Row;
         int i;
         bool isDataDeleted; // if a non-blank record is deleted

         try
         {
            // Drawing is suspended while rows are blanked and deselected, and is restored in the
            // finally block even if an error occurs.
            grdPlayList.Redraw = false;
            isDataDeleted = false;
            for(i = startRow; i <= endRow; i ++)
            {
               if(i > 0)
               {
                  EraseDataFromPlayList(i-1);
                  grdPlayList.Rows[i].Select = false;
                  if(!isDataDeleted)
                     isDataDeleted = true;
               }
            }
            if(isDataDeleted) 
            {
               if(!DirtyForm)
                  DirtyForm = true;
               if (AppUtil.GetMainForm().HasProjectChanged == false)
                  AppUtil.GetMainForm().HasProjectChanged = true;
               // to reinitialize it immediately because of a bug of sourcegrid.
               grdPlayList.Redim(_playList.Count + grdPlayList.FixedRows, PlayListColumnsCount);
            }
         }
         catch(Exception ex)
         {
            throw(ex);
         }
         finally
         {
            grdPlayList.Redraw = true;
            grdPlayList.Refresh();
            // Clamping to row 1 keeps selection and focus off the header row after the delete.
            if(startRow < 1) 
               startRow = 1;
            grdPlayList.Rows[startRow].Select = true;
            grdPlayList.Rows[startRow].Focus();
         }
      }
      #endregion DeleteSelectedPlayLists

      #region SelectedRowsContainsData
      /// <summary>
      /// Returns true on the first selected non-header row whose playlist is not empty.
      /// </summary>
      private bool SelectedRowsContainsData()
      {
         bool containsData = false;
         int  i;

         Range selectedRange = grdPlayList.Selection.GetRange();
         for(i = selectedRange.Start.Row; i <= selectedRange.End.Row; i++)
         {
            if(i > 0)
            {
               if(!IsEmptyPlayList((PlayList)_playList[i-1]))
               {
                 containsData = true;
                 break;
               }
            }
         }
         return containsData;
      }
      #endregion SelectedRowsContainsData

      #region IsCellEditing
      private bool IsCellEditing()
      {
         bool isCellEditing = false;
         Position pos = grdPlayList.FocusCellPosition;
         // The Position.Empty check avoids asking for a cell when nothing has focus, and row 0 is
         // excluded because it is the header.
         if((pos != Position.Empty) && (pos.Row != 0))
         {
            ICellVirtual editObj = grdPlayList.GetCell(pos.Row, 2);
            if(editObj.IsEditing(new Position(pos.Row, 2)))
            {
               isCellEditing = true;
            }
            else
            {
               editObj = grdPlayList.GetCell(pos.Row, 3);
               if(editObj.IsEditing(new Position(pos.Row, 3)))
               {
                  isCellEditing = true;
               }
            }                
         }
         return isCellEditing;
      }
      #endregion IsCellEditing

      #region SavePlayList
      /// <summary>
      /// The order is required. Sections 1 to 99 are removed, sections 501 to 999 are copied to a
      /// temporary PlFile, all categories are cleared, non-empty playlists are written back as
      /// sections 1 to 99, and the copied sections are restored before saving. Only 501 to 999
      /// survive, because only they are backed up.
      /// </summary>
      private void SavePlayList()
      {
         _playListFile = AppUtil.GetActiveProject().GetPlaylistFile();
         RemoveCMPlayListsFromFile();
         FileManager.PlFile bkupPlFile = new PlFile();
         BackUpBGMPlayLists(ref bkupPlFile);
         _playListFile.PlayList.DeleteAllCategories();
         
         // Relies on _playList holding 99 entries. Index i is written as section i+1, and empty
         // playlists produce no section.
         for(int i = 0; i < 99; i++)
         {
            PlayList plObj = (PlayList)_playList[i];
            if(plObj.Tunes.Count > 0 || plObj.Name.Length > 0 || 
               plObj.Volume.CompareTo(string.Empty) != 0)
               AddPlayListToPlFile(i+1, plObj);
         }
         RestoreBGMPlayLists(ref bkupPlFile);
         // The temporary file is only emptied; it is never saved.
         bkupPlFile.PlayList.DeleteAllCategories();
         _playListFile.Save();
      }
      #endregion SavePlayList

      #region RemoveCMPlayListsFromFile
      private void RemoveCMPlayListsFromFile()
      {
         // A file with no sections has nothing to remove.
         if(_playListFile.PlayList.GetCategories().Length <= 0)
         {
            return;
         }
         for (int i = 1; i <= 99; i++  )
            RemovePlayListFromPlFile(i);         
      }
      #endregion RemoveCMPlayListsFromFile

      #region BackUpBGMPlayLists
      /// <summary>
      /// The PlFile is filled in place, not replaced. Each existing section from 501 to 999 is
      /// copied key by key, and every value is stored as a string.
      /// </summary>
      private void BackUpBGMPlayLists(ref PlFile bkupPlFile)
      {
         if(_playListFile.PlayList.GetCategories().Length == 0)
         {
            bkupPlFile.PlayList.DeleteAllCategories();
            return;
         }
         for (int i = 501; i <= 999; i++  )
         {
            string category = string.Format(PlayList.PlIdFmt, i);
            if(_playListFile.PlayList.ContainsCategory(category))
            {
               bkupPlFile.PlayList.AddCategory(category);
               string [] keys = _playListFile.PlayList.GetKeys(category);
               if(keys != null && keys.Length > 0)
               {
                  for(int k = 0; k < keys.Length; k++)
                  {
                     bkupPlFile.PlayList.AddValue(category, 
                        keys[k], _playListFile.PlayList.GetValue(category, keys[k]).ToString());
                  }
               }
            }
         }
      }
      #endregion BackUpBGMPlayLists

      #region RestoreBGMPlayLists
      /// <summary>
      /// Re-adds every backed-up section in its stored order, with all of its keys, into
      /// _playListFile after the CM sections have been written.
      /// </summary>
      private void RestoreBGMPlayLists(ref PlFile bkupPlFile)
      {
         int length = bkupPlFile.PlayList.GetCategories().Length;
         if(length == 0)
         {
            return;
         }
         for (int i = 0; i < length; i++)
         {            
            string category = bkupPlFile.PlayList.GetCategoryName(i);
            _playListFile.PlayList.AddCategory(category);
            string [] keys = bkupPlFile.PlayList.GetKeys(category);
            if(keys != null)
            {
               if(keys.Length > 0)
               {
                  for(int k = 0; k < keys.Length; k++)
                  {
                     _playListFile.PlayList.AddValue(category, keys[k], 
                        bkupPlFile.PlayList.GetValue(category, keys[k]));
                  }
               }
            }
         }
      }
      #endregion RestoreBGMPlayLists

      #region RemovePlayListFromPlFile
      private void RemovePlayListFromPlFile(int plSecNo)
      {
         _playListFile.PlayList.DeleteCategory(string.Format(PlayList.PlIdFmt, plSecNo));
      }
      #endregion RemovePlayListFromPlFile

      #region AddPlayListToPlFile
      /// <summary>
      /// Writes one playlist section with its name, volume and numbered step entries. Entry numbers
      /// start at 1 for the first step.
      /// </summary>
      private void AddPlayListToPlFile(int plSecNo, PlayList obj)
      {
         string plListSecName = string.Format(PlayList.PlIdFmt, plSecNo);

         _playListFile.PlayList.AddCategory(plListSecName);
         // Gives an empty name its default before the name is written, so a saved section never
         // has an empty name. This also changes the in-memory playlist, so a list saved with only
         // tunes or a volume shows "P###" afterwards.
         IsSetDefaultPlaylistNameIfEmpty(plSecNo);
         _playListFile.PlayList.AddValue(plListSecName, PlayList.PlNameKey, obj.Name); 
         // An empty volume is saved as "9" and written back into the playlist object as well.
         if(obj.Volume == null)
            obj.Volume = DefaultPLVolume;  
         if(obj.Volume.Length == 0)
            obj.Volume = DefaultPLVolume; 
         _playListFile.PlayList.AddValue(plListSecName, PlayList.PlVolumeKey, obj.Volume);

         if(obj.Tunes == null)
            return;

         for (int i = 0; i < obj.Tunes.Count; )
         {
            PlayItem playItem = (PlayItem)obj.Tunes[i];
            if(playItem != null)
            {  
               string tuneEntry = string.Format(PlayList.PlTuneKeyFmt, i + 1);
               string tuneVolEntry = string.Format(PlayList.PlTuneVolKeyFmt, i + 1);
               string tuneBlankEntry = string.Format(PlayList.PlTuneBlankKeyFmt, i + 1);
               // playNo has a format "CM00XXX0"
               // In the plFile, this should be just "XXX" only 
               string playNo = (Convert.ToInt32(playItem.PlayNo.Substring(4, 3)).ToString());
               _playListFile.PlayList.AddValue(plListSecName, tuneEntry, playNo);
               // A step with no volume inherits the playlist volume, which is also stored back
               // into the step.
               if(playItem.Volume == null)
                  playItem.Volume = obj.Volume;
               if(playItem.Volume.Length == 0)
                  playItem.Volume = obj.Volume;
               _playListFile.PlayList.AddValue(plListSecName, tuneVolEntry, playItem.Volume);         
               // NumBlankTime is recomputed before writing, so the saved value matches the step's
               // current blank-time setting.
               playItem.CalculateNumBlankTime();
               _playListFile.PlayList.AddValue(plListSecName, tuneBlankEntry, playItem.NumBlankTime);
               i++;
            }
         }
      }
      #endregion AddPlayListToPlFile

      #region SetStatusBarText
      /// <summary>
      /// msgId is a message key, resolved through AppUtil.GetMessage before it is shown.
      /// </summary>
      private void SetStatusBarText(string msgId)
      {
         AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage(msgId);
      }
      #endregion StatusBarText

      #region SetupPlayListView
      /// <summary>
      /// Sizes the grid to 99 data rows plus one fixed header row and 4 columns. Both template
      /// arrays must be filled before they are bound to the grid.
      /// </summary>
      private void SetupPlayListView()
      {
         _columnsData = new SourceGrid2.Cells.Virtual.CellVirtual[PlayListColumnsCount];
         _columnsHeader = new CMPlayListColumnHeaderTemplate[PlayListColumnsCount];
         
         grdPlayList.FixedRows      = 1;
         grdPlayList.FixedColumns   = 0;		
         grdPlayList.Redim(99 + grdPlayList.FixedRows, _columnsData.Length);
         SetupGridHeader();
         SetupGridDataCells();
         SetGridProperties();
      
         for(int i = 0; i < _columnsData.Length; i ++ )
         {
            _columnsData[i].BindToGrid(grdPlayList);
            _columnsHeader[i].BindToGrid(grdPlayList);
         }
         grdPlayList.Refresh();
      }
      #endregion SetupPlayListView

      #region SetupGridDataCells
      private void SetupGridDataCells()
      {
         // PlayList Sequence #
         _columnsData[0] = new CMPlayListCellTemplate(this, PLFields.Id, _playList, typeof(string));
         _columnsData[0].TextAlignment = ContentAlignment.MiddleCenter;
         _columnsData[0].EditableMode = EditableMode.None;
         _columnsData[0].VisualModel = SourceGrid2.VisualModels.Header.RowHeader;
         _columnsData[0].Behaviors.Add(new SourceGrid2.BehaviorModels.Button());
          
         // PlayList Name
         _columnsData[1] = new CMPlayListCellTemplate(this, PLFields.Name, _playList, typeof(string));
         _columnsData[1].TextAlignment = ContentAlignment.MiddleLeft;
         // Names are edited in a text box opened by double-click or F2.
         SourceGrid2.DataModels.EditorTextBox txt = new SourceGrid2.DataModels.EditorTextBox(typeof(string));
         txt.EditableMode = EditableMode.DoubleClick | EditableMode.F2Key;
         _columnsData[1].DataModel = txt;
         
         // PlayList Output Volume
         _columnsData[2] = new CMPlayListCellTemplate(this, PLFields.Volume, _playList, typeof(string));
         _columnsData[2].TextAlignment = ContentAlignment.MiddleLeft;
         // Prepare dropdown items
         string []volumes = {
                           MinPlVolume.ToString("D"), 
                           "1", "2", "3", "4", "5", "6", "7","8",
                           MaxPlVolume.ToString("D")
                        };
      
         // Instantiate the DataModel
         SourceGrid2.DataModels.EditorComboBox volumeEditor = new SourceGrid2.DataModels.EditorComboBox(
                                       typeof(string),
                                       volumes,
                                       true);
         // Eanble editing
         volumeEditor.EditableMode = EditableMode.DoubleClick | EditableMode.F2Key;
         // Allow null values
         volumeEditor.AllowNull = true;
         // AllowNull lets the user clear a volume, leaving the playlist with no volume until a
         // default is applied.
         _columnsData[2].DataModel = volumeEditor;
         // PlayList Edit
         _columnsData[3] = new CMPlayListCellLinkTemplate(this, PLFields.EditLnk);
         _columnsData[3].TextAlignment = ContentAlignment.MiddleLeft;
      }
      #endregion SetupGridDataCells

      #region SetupGridHeader
      private void SetupGridHeader()
      {
         _columnsHeader[0] = new CMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_ID"));
         _columnsHeader[1] = new CMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_NAME"));
         _columnsHeader[2] = new CMPlayListColumnHeaderTemplate(AppUtil.GetMessage("ID_PL_OPLEVEL"));
         // The link column has a blank header.
         _columnsHeader[3] = new CMPlayListColumnHeaderTemplate(string.Empty);         
      }
      #endregion SetupGridHeader

      #region SetGridProperties
      private void SetGridProperties()
      {
         // Selection works on whole rows, so ranges are row ranges and one row is selected at a
         // time.
         grdPlayList.Selection.SelectionMode = GridSelectionMode.Row;
         grdPlayList.Selection.EnableMultiSelection = false;
         // Adjust main grid parameters
         int sizeOfColumn1 = 60;
         int sizeOfColumn2 = 40;
         int sizeOfColumn3 = 40;
         int sizeOfColumn4 = 20;
         

         // Column 0 is a fixed 60 pixels. The others split the grid width minus 80 as 40, 40 and
         // 20 percent: a width of 580 gives 500, so 200, 200 and 100.
         grdPlayList.Columns[0].Width = sizeOfColumn1;
         grdPlayList.Columns[1].Width = (grdPlayList.Width - 80) * sizeOfColumn2 / 100;   
         grdPlayList.Columns[2].Width = (grdPlayList.Width - 80) * sizeOfColumn3 / 100;   
         grdPlayList.Columns[3].Width = (grdPlayList.Width - 80) * sizeOfColumn4 / 100;   

         grdPlayList.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
         grdPlayList.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None; 
         grdPlayList.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;   
         grdPlayList.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;                 

         grdPlayList.AutoSizeView(true);
      }
      #endregion SetGridProperties

      #region IsPLFileAvailable
      /// <summary>
      /// False when the active project returns no playlist file.
      /// </summary>
      private bool IsPLFileAvailable()
      {
         bool result = true;
         FileManager.PlFile plFile =  AppUtil.GetActiveProject().GetPlaylistFile();
         if(plFile == null)
            result = false;
         return result;
      }
      #endregion IsPLFileAvailable
   
      #region IsPLFileEmpty
      /// <summary>
      /// Calls Refresh on the project's playlist file before counting sections. Refresh is not
      /// called again before LoadPlayListInfo reads the file, so this check must run first.
      /// </summary>
      private bool IsPLFileEmpty()
      {
         bool result = false;
         // Determines if the plFile is empty.
         FileManager.PlFile plFile =  AppUtil.GetActiveProject().GetPlaylistFile();
         // prepare the plFile information
         plFile.Refresh();
         // If there is no section defined then it is empty
         if(plFile.PlayList.GetCategories().Length == 0)
            result = true;
      
         return result;
      }
      #endregion IsPLFileEmpty

      #region LoadPlayListInfo
      /// <summary>
      /// Reads sections 1 to 99 in order and adds exactly one entry per section, blank when the
      /// section is missing.
      /// </summary>
      private void LoadPlayListInfo()
      {
         FileManager.INIFile plFile = AppUtil.GetActiveProject().GetPlaylistFile().PlayList;
         
         string name = string.Empty;
         string volume = string.Empty;
         string plSectionKey = string.Empty;
         //
         // Always 99 PlayList
         //
         for(int i = 1; i <= 99; i++)
         {
            plSectionKey = string.Format(PlayList.PlIdFmt, i);
            if(!plFile.ContainsCategory(plSectionKey))
            {
               CreateBlankPlayList();
            }
            else
            {
               name = plFile.GetValue(plSectionKey, PlayList.PlNameKey);
               // A missing name or volume key becomes an empty string, which makes the playlist
               // look unset.
               if(name == null) 
                  name = string.Empty;

               volume = plFile.GetValue(plSectionKey, PlayList.PlVolumeKey);
               if(volume == null) 
                  volume = string.Empty;
               else 
               {
                  // A volume outside 0 to 9 becomes "9". A non-numeric value makes Convert.ToInt32
                  // throw, and the Load handler catches and reports it.
                  int iVol = Convert.ToInt32(volume);
                  if(iVol < MinPlVolume || iVol > MaxPlVolume)
                     volume = DefaultPLVolume;
               }
               _playList.Add(new PlayList(name, volume));
               // _playList[i-1] is the entry just added, because each pass of the loop adds
               // exactly one item.
               LoadStepsOfPlayList(((PlayList)_playList[i-1]).Tunes, i);
            }
         }
      }
      #endregion LoadPlayListInfo

      #region CreateBlankPlayList
      private void CreateBlankPlayList()
      {
         _playList.Add(new PlayList());
      }
      #endregion CreateBlankPlayList

      #region CreateBlankPlayLists
      private void CreateBlankPlayLists()
      {
         // Exactly 99 blanks, to match the fixed grid size and the section range.
         for(int i = 0; i < 99; i++)
         {
            CreateBlankPlayList();
         } 
      }
      #endregion CreateBlankPlayLists

      #region LoadStepsOfPlayList
      /// <summary>
      /// Rebuilds the step list of playlist playListId from entries 1 to MaxTunesInOneCMPlayList.
      /// Missing entries are skipped rather than ending the scan, so gaps close up: entries 1 and 3
      /// yield two steps.
      /// </summary>
      private void LoadStepsOfPlayList(ArrayList steps, int playListId)
      {
         string stepVol;
         string stepBlank;
         string playListKey = string.Format(PlayList.PlIdFmt, playListId);
         FileManager.INIFile plFile = AppUtil.GetActiveProject().GetPlaylistFile().PlayList;
         
         steps.Clear();
         for(int i = 1; i <= PlayList.MaxTunesInOneCMPlayList; i++)
         {
            string tuneEntry = string.Format(PlayList.PlTuneKeyFmt, i);
            
			// get tune no
            string tuneNo = plFile.GetValue(playListKey, tuneEntry);
            if(tuneNo != null)
            {
               PlayItem playItem = new PlayItem();
               // The stored number is expanded to the full play number. For example, "7" becomes
               // "CM000070".
               playItem.PlayNo = string.Format(FileNumFmt, int.Parse(tuneNo));
	        
			   // get tune volume
               string tuneVolEntry = string.Format (PlayList.PlTuneVolKeyFmt, i);
               stepVol = plFile.GetValue(playListKey, tuneVolEntry);
               if(stepVol == null)
                  stepVol = DefaultStepVolume;
               else if(stepVol.Length == 0)
                  stepVol = DefaultStepVolume;
               else 
               {
                  // A volume outside 0 to 10 falls back to "8". A non-numeric value throws, and
                  // the Load handler catches it.
                  int iVol = Convert.ToInt32(stepVol);
                  if(iVol < MinPlStepVolume || iVol > MaxPlStepVolume)
                     stepVol = DefaultStepVolume;
               }
               playItem.Volume = stepVol;

			   // get tune playout time
               string tuneBlankTimeEntry = string.Format(PlayList.PlTuneBlankKeyFmt, i);
               stepBlank = plFile.GetValue(playListKey, tuneBlankTimeEntry);
               if(stepBlank == null)
				   stepBlank = DefaultBlankTime;
               if(stepBlank.Length == 0)
				   stepBlank = DefaultBlankTime;
               playItem.NumBlankTime = stepBlank;
               // Turns the numeric blank time read from the file into the step's time format.
               playItem.ConvertNumToTimeformat();
			   
               steps.Add(playItem);
            }
         }			
      }
      #endregion LoadStepsOfPlayList

      #region AddStepToPlayList
      private void AddStepToPlayList(int playListIndex, PlayItem obj)
      { 
         ((PlayList)_playList[playListIndex]).Tunes.Add(obj);
      }
      #endregion AddStepToPlayList

      #region RefreshPlayListView
      private void RefreshPlayListView()
      {
         // Invalidates the whole grid, so every visible cell is redrawn from _playList.
         grdPlayList.InvalidateRange(grdPlayList.CompleteRange);      
      }
      #endregion RefreshPlayListView

      #region AcceptStepsChanges
      /// <summary>
      /// Moves the editor's steps into the playlist, then empties the editor's list for its next
      /// use.
      /// </summary>
      private void AcceptStepsChanges(int playListIndex)
      {
         CopySteps(_playListEditWnd.TunesList, ((PlayList)_playList[playListIndex]).Tunes);
         _playListEditWnd.TunesList.Clear();
      }
      #endregion AcceptStepsChanges

      #region CopySteps
      /// <summary>
      /// Replaces dest with copies of the src items that have a non-empty play number. dest is
      /// cleared first, even when src is empty, so src and dest must be different lists or both end
      /// up empty.
      /// </summary>
      private void CopySteps(ArrayList src, ArrayList dest)
      {
         dest.Clear();
         if(src.Count == 0)
            return;
         for(int i=0; i < src.Count; i++)
         {
            PlayItem srcObj = (PlayItem)src[i];
            if(srcObj.PlayNo.Length != 0)
               dest.Add(new PlayItem(srcObj));
         }
      }
      #endregion CopySteps

      #region IsSetDefaultPlaylistNameIfEmpty
      /// <summary>
      /// plId is 1-based. Returns true only when it filled in the "P###" default, so that
      /// SpawnPlayListEdit can undo the change if the edit is cancelled.
      /// </summary>
      private bool IsSetDefaultPlaylistNameIfEmpty(int plId)
      {
         bool result = false;
         PlayList obj =  (PlayList)_playList[plId-1];
         if(obj.Name == null)
         {
            obj.Name = string.Format(PlNameFmt, plId);
            result = true;
         }
         else if(obj.Name == string.Empty) 
         {
            obj.Name = string.Format(PlNameFmt, plId);
            result = true;
         }
         return result;
      }
      #endregion IsSetDefaultPlaylistNameIfEmpty

      #region SetEmptyPlaylistName
      /// <summary>
      /// Takes a 1-based id, unlike SetEmptyPlaylistVolume, which takes a 0-based index.
      /// </summary>
      private void SetEmptyPlaylistName(int plId)
      {
         PlayList obj =  (PlayList)_playList[plId-1];
         obj.Name = string.Empty;
      }
      #endregion SetEmptyPlaylistName

      #region IsSetDefaultPlaylistVolumeIfEmpty
      /// <summary>
      /// plId is 1-based. Returns true only when it filled in the default volume "9".
      /// </summary>
      private bool IsSetDefaultPlaylistVolumeIfEmpty(int plId)
      {
         bool result = false;
         PlayList obj =  (PlayList)_playList[plId-1];
         if(obj.Volume == null)
         {
            obj.Volume = DefaultPLVolume;
            result = true;
         }
         else if(obj.Volume == string.Empty) 
         {
            obj.Volume = DefaultPLVolume;
            result = true;
         }
         return result;
      }
      #endregion IsSetDefaultPlaylistVolumeIfEmpty     

      #region SetEmptyPlaylistVolume
      /// <summary>
      /// Takes a 0-based list index.
      /// </summary>
      private void SetEmptyPlaylistVolume(int plIndex)
      {
         PlayList obj =  (PlayList)_playList[plIndex];
         obj.Volume = string.Empty;
      }
      #endregion SetEmptyPlaylistVolume     

      #region SpawnPlayListEdit
      /// <summary>
      /// plId is the 1-based grid row, and idx = plId - 1 indexes _playList. Tunes, name and volume
      /// are copied into the modal editor, with defaults filled in for an empty name or volume.
      /// </summary>
      public void SpawnPlayListEdit(int plId)
      {
         try
         {
            int idx = plId-1;
            if(_playListEditWnd == null)
            {
               _playListEditWnd = new CMPlayListEdit();
               _playListEditWnd.PlayListCreationWnd = this;
            }
            // Copy the PlayList Tunes to PlayList Edit for modification
            CopySteps(((PlayList)_playList[idx]).Tunes, _playListEditWnd.TunesList);
            bool bDefaultNameSet = IsSetDefaultPlaylistNameIfEmpty(plId);
            bool bDefaultVolSet = IsSetDefaultPlaylistVolumeIfEmpty(plId);
            _playListEditWnd.PlayListName = ((PlayList)_playList[idx]).Name;
            _playListEditWnd.PlayListVolume = ((PlayList)_playList[idx]).Volume;
            _playListEditWnd.PlayListIndex = idx;

            // When the editor is not confirmed, any defaults added above are removed again, so a
            // cancelled edit leaves the playlist as it was. The finally block still runs after the
            // return.
            if(_playListEditWnd.ShowDialog(this) != DialogResult.OK)
            {
               if(bDefaultNameSet)
               {
                    SetEmptyPlaylistName(plId);
               }
               if(bDefaultVolSet)
               {
                    SetEmptyPlaylistVolume(idx);
               }
               RefreshPlayListView();
               return;
            }
            // Only an edited dialog copies back its name, volume and steps. A name cleared in the
            // editor is given the default again.
            if(_playListEditWnd.IsDirty)
            {
               ((PlayList)_playList[idx]).Name = _playListEditWnd.PlayListName;
               IsSetDefaultPlaylistNameIfEmpty(plId);
               ((PlayList)_playList[idx]).Volume = _playListEditWnd.PlayListVolume;
               AcceptStepsChanges(idx);
               DirtyForm = true;
               if (AppUtil.GetMainForm().HasProjectChanged == false)
                  AppUtil.GetMainForm().HasProjectChanged = true;
            }
            // A confirmed dialog that filled in a default name also marks the form dirty, because
            // the stored name changed from empty to "P###" even if nothing else was edited.
            if(bDefaultNameSet)
            {
               if(!DirtyForm)
                  DirtyForm = true;
               if (AppUtil.GetMainForm().HasProjectChanged == false)
                  AppUtil.GetMainForm().HasProjectChanged = true;
            }
         }
         
         catch(Exception ex)
         {
            // Errors are only logged; no message is shown for failures here.
            ErrorLog.Write(LogType.FILE, ex.Message);
         }
         finally
         {
            RefreshPlayListView();
            UpdateMenuItemStatusOfPlayList(plId-1);
            UpdatePasteStatus();
         }
      }
      #endregion SpawnPlayListEdit

      #region SetDirty
      public void SetDirty()
      {
         DirtyForm = true;
      }
      #endregion SetDirty

      #region GetPLVolume
      /// <summary>
      /// playListIndex is 0-based.
      /// </summary>
      public string GetPLVolume(int playListIndex)
      {
         return ((PlayList)_playList[playListIndex]).Volume;
      }
      #endregion GetPLVolume

      #region UpdateMenuItemStatusOfPlayList
      /// <summary>
      /// plIndex is 0-based, and a negative value leaves the menus unchanged. An empty playlist
      /// disables cut, copy and delete here and in the main edit menu.
      /// </summary>
      public void UpdateMenuItemStatusOfPlayList(int plIndex)
      {
         if(plIndex < 0) return;
         PlayList obj =  (PlayList)_playList[plIndex];     
         if(IsEmptyPlayList(obj)) 
         {
            EnableContextMenuItems(false);
            AppUtil.GetMainForm().DisableEditMenu(true);
            return;
         }
         EnableContextMenuItems(true);
         AppUtil.GetMainForm().DisableEditMenu(false);
      }
      #endregion UpdateMenuItemStatusOfPlayList

      #region UpdatePasteStatus
      /// <summary>
      /// Paste is enabled in both menus whenever the private clipboard holds at least one entry.
      /// </summary>
      public void UpdatePasteStatus()
      {
         if(_clipBoard.Count == 0)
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
      #endregion UpdatePasteStatus

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMPlayListCreation));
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
         this.grdPlayList.AccessibleDescription = resources.GetString("grdPlayList.AccessibleDescription");
         this.grdPlayList.AccessibleName = resources.GetString("grdPlayList.AccessibleName");
         this.grdPlayList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grdPlayList.Anchor")));
         this.grdPlayList.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("grdPlayList.AutoScrollMargin")));
         this.grdPlayList.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("grdPlayList.AutoScrollMinSize")));
         this.grdPlayList.AutoSizeMinHeight = 10;
         this.grdPlayList.AutoSizeMinWidth = 10;
         this.grdPlayList.AutoStretchColumnsToFitWidth = false;
         this.grdPlayList.AutoStretchRowsToFitHeight = false;
         this.grdPlayList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grdPlayList.BackgroundImage")));
         this.grdPlayList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.grdPlayList.ContextMenu = this.mnuPlayList;
         this.grdPlayList.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
         this.grdPlayList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grdPlayList.Dock")));
         this.grdPlayList.Enabled = ((bool)(resources.GetObject("grdPlayList.Enabled")));
         this.grdPlayList.FocusStyle = SourceGrid2.FocusStyle.None;
         this.grdPlayList.Font = ((System.Drawing.Font)(resources.GetObject("grdPlayList.Font")));
         this.grdPlayList.GridToolTipActive = true;
         this.grdPlayList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grdPlayList.ImeMode")));
         this.grdPlayList.Location = ((System.Drawing.Point)(resources.GetObject("grdPlayList.Location")));
         this.grdPlayList.Name = "grdPlayList";
         this.grdPlayList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grdPlayList.RightToLeft")));
         this.grdPlayList.Size = ((System.Drawing.Size)(resources.GetObject("grdPlayList.Size")));
         this.grdPlayList.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
         this.grdPlayList.TabIndex = ((int)(resources.GetObject("grdPlayList.TabIndex")));
         this.grdPlayList.Text = resources.GetString("grdPlayList.Text");
         this.grdPlayList.Visible = ((bool)(resources.GetObject("grdPlayList.Visible")));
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
         this.mnuPlayList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mnuPlayList.RightToLeft")));
         this.mnuPlayList.Popup += new System.EventHandler(this.mnuPlayList_Popup);
         // 
         // mnuCut
         // 
         this.mnuCut.Enabled = ((bool)(resources.GetObject("mnuCut.Enabled")));
         this.mnuCut.Index = 0;
         this.mnuCut.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuCut.Shortcut")));
         this.mnuCut.ShowShortcut = ((bool)(resources.GetObject("mnuCut.ShowShortcut")));
         this.mnuCut.Text = resources.GetString("mnuCut.Text");
         this.mnuCut.Visible = ((bool)(resources.GetObject("mnuCut.Visible")));
         this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
         // 
         // mnuCopy
         // 
         this.mnuCopy.Enabled = ((bool)(resources.GetObject("mnuCopy.Enabled")));
         this.mnuCopy.Index = 1;
         this.mnuCopy.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuCopy.Shortcut")));
         this.mnuCopy.ShowShortcut = ((bool)(resources.GetObject("mnuCopy.ShowShortcut")));
         this.mnuCopy.Text = resources.GetString("mnuCopy.Text");
         this.mnuCopy.Visible = ((bool)(resources.GetObject("mnuCopy.Visible")));
         this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
         // 
         // mnuPaste
         // 
         this.mnuPaste.Enabled = ((bool)(resources.GetObject("mnuPaste.Enabled")));
         this.mnuPaste.Index = 2;
         this.mnuPaste.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuPaste.Shortcut")));
         this.mnuPaste.ShowShortcut = ((bool)(resources.GetObject("mnuPaste.ShowShortcut")));
         this.mnuPaste.Text = resources.GetString("mnuPaste.Text");
         this.mnuPaste.Visible = ((bool)(resources.GetObject("mnuPaste.Visible")));
         this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
         // 
         // mnuDelete
         // 
         this.mnuDelete.Enabled = ((bool)(resources.GetObject("mnuDelete.Enabled")));
         this.mnuDelete.Index = 3;
         this.mnuDelete.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuDelete.Shortcut")));
         this.mnuDelete.ShowShortcut = ((bool)(resources.GetObject("mnuDelete.ShowShortcut")));
         this.mnuDelete.Text = resources.GetString("mnuDelete.Text");
         this.mnuDelete.Visible = ((bool)(resources.GetObject("mnuDelete.Visible")));
         this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
         // 
         // mnuModify
         // 
         this.mnuModify.Enabled = ((bool)(resources.GetObject("mnuModify.Enabled")));
         this.mnuModify.Index = 4;
         this.mnuModify.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuModify.Shortcut")));
         this.mnuModify.ShowShortcut = ((bool)(resources.GetObject("mnuModify.ShowShortcut")));
         this.mnuModify.Text = resources.GetString("mnuModify.Text");
         this.mnuModify.Visible = ((bool)(resources.GetObject("mnuModify.Visible")));
         this.mnuModify.Click += new System.EventHandler(this.mnuModify_Click);
         // 
         // lblTitle
         // 
         this.lblTitle.AccessibleDescription = resources.GetString("lblTitle.AccessibleDescription");
         this.lblTitle.AccessibleName = resources.GetString("lblTitle.AccessibleName");
         this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTitle.Anchor")));
         this.lblTitle.AutoSize = ((bool)(resources.GetObject("lblTitle.AutoSize")));
         this.lblTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTitle.Dock")));
         this.lblTitle.Enabled = ((bool)(resources.GetObject("lblTitle.Enabled")));
         this.lblTitle.Font = ((System.Drawing.Font)(resources.GetObject("lblTitle.Font")));
         this.lblTitle.Image = ((System.Drawing.Image)(resources.GetObject("lblTitle.Image")));
         this.lblTitle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTitle.ImageAlign")));
         this.lblTitle.ImageIndex = ((int)(resources.GetObject("lblTitle.ImageIndex")));
         this.lblTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTitle.ImeMode")));
         this.lblTitle.Location = ((System.Drawing.Point)(resources.GetObject("lblTitle.Location")));
         this.lblTitle.Name = "lblTitle";
         this.lblTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTitle.RightToLeft")));
         this.lblTitle.Size = ((System.Drawing.Size)(resources.GetObject("lblTitle.Size")));
         this.lblTitle.TabIndex = ((int)(resources.GetObject("lblTitle.TabIndex")));
         this.lblTitle.Text = resources.GetString("lblTitle.Text");
         this.lblTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTitle.TextAlign")));
         this.lblTitle.Visible = ((bool)(resources.GetObject("lblTitle.Visible")));
         // 
         // CMPlayListCreation
         // 
         this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
         this.AccessibleName = resources.GetString("$this.AccessibleName");
         this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
         this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
         this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
         this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
         this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
         this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
         this.Controls.Add(this.lblTitle);
         this.Controls.Add(this.grdPlayList);
         this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
         this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
         this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
         this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
         this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
         this.Name = "CMPlayListCreation";
         this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
         this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
         this.Text = resources.GetString("$this.Text");
         this.Load += new System.EventHandler(this.CMPlayListCreation_Load);
         this.ResumeLayout(false);

      }
		#endregion Component Designer generated code   
	}
}
