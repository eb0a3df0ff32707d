/*
 * Lets the user edit one playlist as a list of steps (PlayItem objects in _tunes), shown in a
 * virtual grid where row 0 is the column header and grid row r shows step r - 1. The context menu
 * actions for insert, modify, cut, copy, paste and delete change _tunes directly through the grid
 * selection. After each change, MayBeCreateBlankStep keeps one blank step at the end while there
 * is room under PlayList.MaxTunesInOneCMPlayList, and RedimView resizes the grid to match. The
 * playlist name and volume live in fields that are compared with the text box and combo box to
 * detect edits, and are written back only on OK or on Yes at close. Callers set TunesList,
 * PlayListName, PlayListVolume and PlayListCreationWnd before the form loads, because Load reads
 * all of them. Separately, the steps can be exported to a CSV file.
 */
namespace TORNEVAN
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using SourceGrid2;
	using SourceGrid2.VisualModels;
	using SourceGrid2.Cells.Virtual;	
	using SourceGrid2.Cells;
	using FileManager;
	using ErrorLogger;
	using Framework;

    //***************************************************************
    //clsName : CMPlayListEdit
    //funcOutline:Contains CM PlayList Edit window  
    //Date : 12-10-2007
    //***************************************************************    
	public class CMPlayListEdit : System.Windows.Forms.Form
    {
        //CONSTANTS
        private const int PlayListEditColumnsCount = 4;
        /// <summary>
        /// Width of the step table in the CSV export: file number, file volume and blank time. The
        /// same array also carries the table's header row.
        /// </summary>
        private const int CsvCols = 3;

        //WINDOW CONTROLS
        private System.Windows.Forms.Label lblPlayListName;
        private System.Windows.Forms.Label lblVolume;
        private System.Windows.Forms.TextBox txtPlayListName;
        /// <summary>
        /// A DropDownList combo, so the user can only pick one of the ten items loaded from
        /// resources; it is not a free text field.
        /// </summary>
        private System.Windows.Forms.ComboBox cboVolume;
        private System.Windows.Forms.Button btnExportToCSV;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// The virtual grid stores no cells itself. grdTunes_GettingCell hands it a shared template
        /// for each position, and RedimView sets its row count from _tunes.
        /// </summary>
        private SourceGrid2.GridVirtual grdTunes;
        private System.Windows.Forms.ContextMenu mnuPlayListEdit;
        private System.Windows.Forms.MenuItem mnuCopy;
        private System.Windows.Forms.MenuItem mnuPaste;
        private System.Windows.Forms.MenuItem mnuCut;
        private System.Windows.Forms.MenuItem mnuDelete;
        private System.Windows.Forms.MenuItem mnuInsert;
        private System.Windows.Forms.MenuItem mnuModify;
        private System.Windows.Forms.GroupBox grpSteps;
        private System.ComponentModel.Container components = null;

        //MEMBERS
        CMPlayListColumnHeaderTemplate[] _columnsHeader;
        /// <summary>
        /// One template per grid column, shared by every data row of that column. Each is built
        /// with the _tunes list that exists when SetupGridDataCells runs.
        /// </summary>
        CellVirtual[] _columnsData;
        /// <summary>
        /// Only its BackColor is set, in SetupTunesView.
        /// </summary>
        SourceGrid2.VisualModels.Common _altRowModel;
        /// <summary>
        /// Must be set before the form loads, because the finally block of CMPlayListEdit_Load
        /// calls Refresh on it. It is also passed to the step edit window when that window is first
        /// created.
        /// </summary>
        CMPlayListCreation _refPlayListCreation;
        string _playListName;
        string _playListVolume;
        ArrayList _tunes;           //sequence of <PlayItem>
        int _playListIndex;     //index of this window in PlayListEditPool
        /// <summary>
        /// Holds new PlayItem objects built from the copied steps rather than the steps themselves.
        /// Later edits to _tunes therefore leave the clipboard as it was, and each paste builds
        /// fresh items again.
        /// </summary>
        ArrayList _clipBoard;       //sequence of <PlayItem> for clipboard
        /// <summary>
        /// Created on first use in SpawnStepEditWnd and reused for every later step edit.
        /// </summary>
        PlayListStepEdit _playListStepEditWnd;
        /// <summary>
        /// Tracks step changes. Name and volume changes are found separately by IsDirtyPlInfo, but
        /// OK and Yes-on-close also set this flag once they save a changed name or volume.
        /// </summary>
        bool _isDirty;            //is data modified
        /// <summary>
        /// Set by btnOK_Click just before Close, so that PlayListEdit_Closing returns at once
        /// without asking to save.
        /// </summary>
        bool _isOk;
        
        //PROPERTIES
        public ArrayList TunesList
        {
            // Returns the live list, so callers see step edits as soon as they are made. The list
            // must be assigned before Load, because the cell templates and the lock in
            // grdTunes_GettingCell take the list object that is current at setup time.
            get { return _tunes; }
            set { _tunes = value; }
        }

        /// <summary>
        /// Write-only. Must be assigned before the form is shown (see _refPlayListCreation).
        /// </summary>
        public CMPlayListCreation PlayListCreationWnd
        {
            set { _refPlayListCreation = value; }
        }

        /// <summary>
        /// Load copies this value into the text box. It changes only when OK, or Yes at close,
        /// passes IsValidPlName.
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
        /// Load copies this value into the combo box. btnOK_Click and a Yes at close copy it back
        /// unchecked.
        /// </summary>
        public string PlayListVolume
        {
            get
            {
                return _playListVolume;
            }
            set
            {
                _playListVolume = value;
            }
        }

        /// <summary>
        /// Write-only. The stored index is not read anywhere else in this class.
        /// </summary>
        public int PlayListIndex
        {
            set
            {
                _playListIndex = value;
            }
        }

        /// <summary>
        /// True after any step change, or after a changed name or volume was accepted through OK or
        /// Yes. Choosing No at close leaves it as it was.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
        }
               
        //****************************************************************
        //funcName:CMPlayListEdit
        //args:
        //ret:CMPlayListEdit -
        //funcOutline:create instance of Edit PlayList window form
        //***************************************************************
		public CMPlayListEdit()
		{
			// Controls must exist before the fields below are set, because Load and the handlers
			// use both together.
			InitializeComponent();

            _columnsHeader = null;
            _columnsData = null;
            _refPlayListCreation = null;
            // The capacity is only a sizing hint. The hard cap on steps is enforced by
            // CanInsertRow and the paste checks.
            _tunes = new ArrayList(PlayList.MaxTunesInOneCMPlayList);
            _isDirty = false;
            _playListName = string.Empty;
            _playListVolume = string.Empty;
            _playListStepEditWnd = null;

            _altRowModel = new Common(false);
            // Each window owns its own clipboard, so steps cannot be copied from one edit window
            // into another.
            _clipBoard = new ArrayList();
		}

        //****************************************************************
        //funcName:Dispose
        //args:bool
        //ret:void
        //funcOutline:dispose the CMPlayListEdit window
        //***************************************************************
		protected override void Dispose( bool disposing )
		{
			// Standard disposal pattern: designer components are released only on an explicit
			// Dispose, never from a finalizer.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );

            // These resets run after base.Dispose. _clipBoard is never null here, because the
            // constructor creates it.
            this._columnsHeader = null;
            this._columnsData = null;
            this._refPlayListCreation = null;
            // Only this window's reference is dropped. A caller that holds the list through
            // TunesList keeps it.
            this._tunes = null;
            this._isDirty = false;
            this._playListName = string.Empty;
            this._playListVolume = string.Empty;
            this._clipBoard.Clear();
		}
		
		/// <summary>
		/// Designer-generated setup: most control properties are read from the form's resources. It
		/// wires the context menu Popup and Click events, GettingCell, Closing and Load. btnCancel
		/// has DialogResult.Cancel and is the form's CancelButton, so Esc closes through
		/// PlayListEdit_Closing, while btnOK is the AcceptButton.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMPlayListEdit));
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
			this.mnuPlayListEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mnuPlayListEdit.RightToLeft")));
			this.mnuPlayListEdit.Popup += new System.EventHandler(this.mnuPlayListEdit_Popup);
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
			// mnuInsert
			// 
			this.mnuInsert.Enabled = ((bool)(resources.GetObject("mnuInsert.Enabled")));
			this.mnuInsert.Index = 4;
			this.mnuInsert.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuInsert.Shortcut")));
			this.mnuInsert.ShowShortcut = ((bool)(resources.GetObject("mnuInsert.ShowShortcut")));
			this.mnuInsert.Text = resources.GetString("mnuInsert.Text");
			this.mnuInsert.Visible = ((bool)(resources.GetObject("mnuInsert.Visible")));
			this.mnuInsert.Click += new System.EventHandler(this.mnuInsert_Click);
			// 
			// mnuModify
			// 
			this.mnuModify.Enabled = ((bool)(resources.GetObject("mnuModify.Enabled")));
			this.mnuModify.Index = 5;
			this.mnuModify.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuModify.Shortcut")));
			this.mnuModify.ShowShortcut = ((bool)(resources.GetObject("mnuModify.ShowShortcut")));
			this.mnuModify.Text = resources.GetString("mnuModify.Text");
			this.mnuModify.Visible = ((bool)(resources.GetObject("mnuModify.Visible")));
			this.mnuModify.Click += new System.EventHandler(this.mnuModify_Click);
			// 
			// lblPlayListName
			// 
			this.lblPlayListName.AccessibleDescription = resources.GetString("lblPlayListName.AccessibleDescription");
			this.lblPlayListName.AccessibleName = resources.GetString("lblPlayListName.AccessibleName");
			this.lblPlayListName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblPlayListName.Anchor")));
			this.lblPlayListName.AutoSize = ((bool)(resources.GetObject("lblPlayListName.AutoSize")));
			this.lblPlayListName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblPlayListName.Dock")));
			this.lblPlayListName.Enabled = ((bool)(resources.GetObject("lblPlayListName.Enabled")));
			this.lblPlayListName.Font = ((System.Drawing.Font)(resources.GetObject("lblPlayListName.Font")));
			this.lblPlayListName.Image = ((System.Drawing.Image)(resources.GetObject("lblPlayListName.Image")));
			this.lblPlayListName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPlayListName.ImageAlign")));
			this.lblPlayListName.ImageIndex = ((int)(resources.GetObject("lblPlayListName.ImageIndex")));
			this.lblPlayListName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblPlayListName.ImeMode")));
			this.lblPlayListName.Location = ((System.Drawing.Point)(resources.GetObject("lblPlayListName.Location")));
			this.lblPlayListName.Name = "lblPlayListName";
			this.lblPlayListName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblPlayListName.RightToLeft")));
			this.lblPlayListName.Size = ((System.Drawing.Size)(resources.GetObject("lblPlayListName.Size")));
			this.lblPlayListName.TabIndex = ((int)(resources.GetObject("lblPlayListName.TabIndex")));
			this.lblPlayListName.Text = resources.GetString("lblPlayListName.Text");
			this.lblPlayListName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPlayListName.TextAlign")));
			this.lblPlayListName.Visible = ((bool)(resources.GetObject("lblPlayListName.Visible")));
			// 
			// lblVolume
			// 
			this.lblVolume.AccessibleDescription = resources.GetString("lblVolume.AccessibleDescription");
			this.lblVolume.AccessibleName = resources.GetString("lblVolume.AccessibleName");
			this.lblVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblVolume.Anchor")));
			this.lblVolume.AutoSize = ((bool)(resources.GetObject("lblVolume.AutoSize")));
			this.lblVolume.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblVolume.Dock")));
			this.lblVolume.Enabled = ((bool)(resources.GetObject("lblVolume.Enabled")));
			this.lblVolume.Font = ((System.Drawing.Font)(resources.GetObject("lblVolume.Font")));
			this.lblVolume.Image = ((System.Drawing.Image)(resources.GetObject("lblVolume.Image")));
			this.lblVolume.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVolume.ImageAlign")));
			this.lblVolume.ImageIndex = ((int)(resources.GetObject("lblVolume.ImageIndex")));
			this.lblVolume.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblVolume.ImeMode")));
			this.lblVolume.Location = ((System.Drawing.Point)(resources.GetObject("lblVolume.Location")));
			this.lblVolume.Name = "lblVolume";
			this.lblVolume.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblVolume.RightToLeft")));
			this.lblVolume.Size = ((System.Drawing.Size)(resources.GetObject("lblVolume.Size")));
			this.lblVolume.TabIndex = ((int)(resources.GetObject("lblVolume.TabIndex")));
			this.lblVolume.Text = resources.GetString("lblVolume.Text");
			this.lblVolume.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVolume.TextAlign")));
			this.lblVolume.Visible = ((bool)(resources.GetObject("lblVolume.Visible")));
			// 
			// txtPlayListName
			// 
			this.txtPlayListName.AccessibleDescription = resources.GetString("txtPlayListName.AccessibleDescription");
			this.txtPlayListName.AccessibleName = resources.GetString("txtPlayListName.AccessibleName");
			this.txtPlayListName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtPlayListName.Anchor")));
			this.txtPlayListName.AutoSize = ((bool)(resources.GetObject("txtPlayListName.AutoSize")));
			this.txtPlayListName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtPlayListName.BackgroundImage")));
			this.txtPlayListName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtPlayListName.Dock")));
			this.txtPlayListName.Enabled = ((bool)(resources.GetObject("txtPlayListName.Enabled")));
			this.txtPlayListName.Font = ((System.Drawing.Font)(resources.GetObject("txtPlayListName.Font")));
			this.txtPlayListName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtPlayListName.ImeMode")));
			this.txtPlayListName.Location = ((System.Drawing.Point)(resources.GetObject("txtPlayListName.Location")));
			this.txtPlayListName.MaxLength = ((int)(resources.GetObject("txtPlayListName.MaxLength")));
			this.txtPlayListName.Multiline = ((bool)(resources.GetObject("txtPlayListName.Multiline")));
			this.txtPlayListName.Name = "txtPlayListName";
			this.txtPlayListName.PasswordChar = ((char)(resources.GetObject("txtPlayListName.PasswordChar")));
			this.txtPlayListName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtPlayListName.RightToLeft")));
			this.txtPlayListName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtPlayListName.ScrollBars")));
			this.txtPlayListName.Size = ((System.Drawing.Size)(resources.GetObject("txtPlayListName.Size")));
			this.txtPlayListName.TabIndex = ((int)(resources.GetObject("txtPlayListName.TabIndex")));
			this.txtPlayListName.Text = resources.GetString("txtPlayListName.Text");
			this.txtPlayListName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtPlayListName.TextAlign")));
			this.txtPlayListName.Visible = ((bool)(resources.GetObject("txtPlayListName.Visible")));
			this.txtPlayListName.WordWrap = ((bool)(resources.GetObject("txtPlayListName.WordWrap")));
			// 
			// cboVolume
			// 
			this.cboVolume.AccessibleDescription = resources.GetString("cboVolume.AccessibleDescription");
			this.cboVolume.AccessibleName = resources.GetString("cboVolume.AccessibleName");
			this.cboVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboVolume.Anchor")));
			this.cboVolume.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboVolume.BackgroundImage")));
			this.cboVolume.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboVolume.Dock")));
			this.cboVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboVolume.Enabled = ((bool)(resources.GetObject("cboVolume.Enabled")));
			this.cboVolume.Font = ((System.Drawing.Font)(resources.GetObject("cboVolume.Font")));
			this.cboVolume.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboVolume.ImeMode")));
			this.cboVolume.IntegralHeight = ((bool)(resources.GetObject("cboVolume.IntegralHeight")));
			this.cboVolume.ItemHeight = ((int)(resources.GetObject("cboVolume.ItemHeight")));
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
			this.cboVolume.Location = ((System.Drawing.Point)(resources.GetObject("cboVolume.Location")));
			this.cboVolume.MaxDropDownItems = ((int)(resources.GetObject("cboVolume.MaxDropDownItems")));
			this.cboVolume.MaxLength = ((int)(resources.GetObject("cboVolume.MaxLength")));
			this.cboVolume.Name = "cboVolume";
			this.cboVolume.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboVolume.RightToLeft")));
			this.cboVolume.Size = ((System.Drawing.Size)(resources.GetObject("cboVolume.Size")));
			this.cboVolume.TabIndex = ((int)(resources.GetObject("cboVolume.TabIndex")));
			this.cboVolume.Text = resources.GetString("cboVolume.Text");
			this.cboVolume.Visible = ((bool)(resources.GetObject("cboVolume.Visible")));
			// 
			// btnExportToCSV
			// 
			this.btnExportToCSV.AccessibleDescription = resources.GetString("btnExportToCSV.AccessibleDescription");
			this.btnExportToCSV.AccessibleName = resources.GetString("btnExportToCSV.AccessibleName");
			this.btnExportToCSV.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnExportToCSV.Anchor")));
			this.btnExportToCSV.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExportToCSV.BackgroundImage")));
			this.btnExportToCSV.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnExportToCSV.Dock")));
			this.btnExportToCSV.Enabled = ((bool)(resources.GetObject("btnExportToCSV.Enabled")));
			this.btnExportToCSV.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnExportToCSV.FlatStyle")));
			this.btnExportToCSV.Font = ((System.Drawing.Font)(resources.GetObject("btnExportToCSV.Font")));
			this.btnExportToCSV.Image = ((System.Drawing.Image)(resources.GetObject("btnExportToCSV.Image")));
			this.btnExportToCSV.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnExportToCSV.ImageAlign")));
			this.btnExportToCSV.ImageIndex = ((int)(resources.GetObject("btnExportToCSV.ImageIndex")));
			this.btnExportToCSV.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnExportToCSV.ImeMode")));
			this.btnExportToCSV.Location = ((System.Drawing.Point)(resources.GetObject("btnExportToCSV.Location")));
			this.btnExportToCSV.Name = "btnExportToCSV";
			this.btnExportToCSV.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnExportToCSV.RightToLeft")));
			this.btnExportToCSV.Size = ((System.Drawing.Size)(resources.GetObject("btnExportToCSV.Size")));
			this.btnExportToCSV.TabIndex = ((int)(resources.GetObject("btnExportToCSV.TabIndex")));
			this.btnExportToCSV.Text = resources.GetString("btnExportToCSV.Text");
			this.btnExportToCSV.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnExportToCSV.TextAlign")));
			this.btnExportToCSV.Visible = ((bool)(resources.GetObject("btnExportToCSV.Visible")));
			this.btnExportToCSV.Click += new System.EventHandler(this.btnExportToCSV_Click);
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = resources.GetString("btnOK.AccessibleDescription");
			this.btnOK.AccessibleName = resources.GetString("btnOK.AccessibleName");
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOK.Anchor")));
			this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
			this.btnOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOK.Dock")));
			this.btnOK.Enabled = ((bool)(resources.GetObject("btnOK.Enabled")));
			this.btnOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOK.FlatStyle")));
			this.btnOK.Font = ((System.Drawing.Font)(resources.GetObject("btnOK.Font")));
			this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
			this.btnOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOK.ImageAlign")));
			this.btnOK.ImageIndex = ((int)(resources.GetObject("btnOK.ImageIndex")));
			this.btnOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOK.ImeMode")));
			this.btnOK.Location = ((System.Drawing.Point)(resources.GetObject("btnOK.Location")));
			this.btnOK.Name = "btnOK";
			this.btnOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOK.RightToLeft")));
			this.btnOK.Size = ((System.Drawing.Size)(resources.GetObject("btnOK.Size")));
			this.btnOK.TabIndex = ((int)(resources.GetObject("btnOK.TabIndex")));
			this.btnOK.Text = resources.GetString("btnOK.Text");
			this.btnOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOK.TextAlign")));
			this.btnOK.Visible = ((bool)(resources.GetObject("btnOK.Visible")));
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
			this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
			this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
			this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
			this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
			this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
			this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
			this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
			this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
			this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
			this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
			this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
			// 
			// grpSteps
			// 
			this.grpSteps.AccessibleDescription = resources.GetString("grpSteps.AccessibleDescription");
			this.grpSteps.AccessibleName = resources.GetString("grpSteps.AccessibleName");
			this.grpSteps.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpSteps.Anchor")));
			this.grpSteps.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpSteps.BackgroundImage")));
			this.grpSteps.Controls.Add(this.grdTunes);
			this.grpSteps.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpSteps.Dock")));
			this.grpSteps.Enabled = ((bool)(resources.GetObject("grpSteps.Enabled")));
			this.grpSteps.Font = ((System.Drawing.Font)(resources.GetObject("grpSteps.Font")));
			this.grpSteps.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpSteps.ImeMode")));
			this.grpSteps.Location = ((System.Drawing.Point)(resources.GetObject("grpSteps.Location")));
			this.grpSteps.Name = "grpSteps";
			this.grpSteps.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpSteps.RightToLeft")));
			this.grpSteps.Size = ((System.Drawing.Size)(resources.GetObject("grpSteps.Size")));
			this.grpSteps.TabIndex = ((int)(resources.GetObject("grpSteps.TabIndex")));
			this.grpSteps.TabStop = false;
			this.grpSteps.Text = resources.GetString("grpSteps.Text");
			this.grpSteps.Visible = ((bool)(resources.GetObject("grpSteps.Visible")));
			// 
			// grdTunes
			// 
			this.grdTunes.AccessibleDescription = resources.GetString("grdTunes.AccessibleDescription");
			this.grdTunes.AccessibleName = resources.GetString("grdTunes.AccessibleName");
			this.grdTunes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grdTunes.Anchor")));
			this.grdTunes.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("grdTunes.AutoScrollMargin")));
			this.grdTunes.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("grdTunes.AutoScrollMinSize")));
			this.grdTunes.AutoSizeMinHeight = 10;
			this.grdTunes.AutoSizeMinWidth = 10;
			this.grdTunes.AutoStretchColumnsToFitWidth = false;
			this.grdTunes.AutoStretchRowsToFitHeight = false;
			this.grdTunes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grdTunes.BackgroundImage")));
			this.grdTunes.ContextMenu = this.mnuPlayListEdit;
			this.grdTunes.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdTunes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grdTunes.Dock")));
			this.grdTunes.Enabled = ((bool)(resources.GetObject("grdTunes.Enabled")));
			this.grdTunes.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdTunes.Font = ((System.Drawing.Font)(resources.GetObject("grdTunes.Font")));
			this.grdTunes.GridToolTipActive = true;
			this.grdTunes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grdTunes.ImeMode")));
			this.grdTunes.Location = ((System.Drawing.Point)(resources.GetObject("grdTunes.Location")));
			this.grdTunes.Name = "grdTunes";
			this.grdTunes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grdTunes.RightToLeft")));
			this.grdTunes.Size = ((System.Drawing.Size)(resources.GetObject("grdTunes.Size")));
			this.grdTunes.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grdTunes.TabIndex = ((int)(resources.GetObject("grdTunes.TabIndex")));
			this.grdTunes.Text = resources.GetString("grdTunes.Text");
			this.grdTunes.Visible = ((bool)(resources.GetObject("grdTunes.Visible")));
			this.grdTunes.GettingCell += new SourceGrid2.PositionEventHandler(this.grdTunes_GettingCell);
			// 
			// CMPlayListEdit
			// 
			this.AcceptButton = this.btnOK;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btnCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.grpSteps);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnExportToCSV);
			this.Controls.Add(this.cboVolume);
			this.Controls.Add(this.txtPlayListName);
			this.Controls.Add(this.lblVolume);
			this.Controls.Add(this.lblPlayListName);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "CMPlayListEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PlayListEdit_Closing);
			this.Load += new System.EventHandler(this.CMPlayListEdit_Load);
			this.grpSteps.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        //****************************************************************
        //funcName:CMPlayListEdit_Load
        //args:object(class that triggers the load event), EventArgs
        //ret:void
        //funcOutline:draw the various components of the CMPlayListEdit window 
        //                  when it is loaded
        //***************************************************************
        private void CMPlayListEdit_Load(object sender, System.EventArgs e)
        {
            // Any failure is logged and reported, but the finally block still restores the cursor
            // and status bar and refreshes both windows.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Puts a busy message in the main form's status bar; the finally block restores
                // the default text.
                SetStatusBarText("ID_OCM_BUSY"); 
                        
                //hook events
                this.grdTunes.Selection.SelectionChange += new SelectionChangeEventHandler(this.Selection_SelectionChange);
                                
                //localization
                this.mnuModify.Text = AppUtil.GetMessage("ID_MNU_EDIT");
                // Menu captions come from the message table at run time, replacing the resource
                // texts that InitializeComponent set.
                this.mnuCopy.Text = AppUtil.GetMessage("ID_MNU_COPY");
                this.mnuPaste.Text = AppUtil.GetMessage("ID_MNU_PASTE");
                this.mnuCut.Text = AppUtil.GetMessage("ID_MNU_CUT");
                this.mnuDelete.Text = AppUtil.GetMessage("ID_MNU_DELETE");
                this.mnuInsert.Text = AppUtil.GetMessage("ID_MNU_INSERT");
                
                // Starts each showing with an empty clipboard and clean flags, in case the same
                // form instance is shown again.
                _clipBoard.Clear();
                _isDirty = false;
                _isOk = false;
                _isDirty = false;
                
                // Must run before the grid is painted or queried, because it creates the templates
                // and sizes the grid from _tunes.
                SetupTunesView();

                // Filling the controls from the stored values makes IsDirtyPlInfo start out false,
                // as long as the controls accept the values as given.
                txtPlayListName.Text = _playListName;
                cboVolume.Text = _playListVolume;
            }
            catch (Exception ex)
            {
                //log
                ErrorLog.Write(LogType.FILE, ex.Message);

                //inform user
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_LOAD"),
                                AppUtil.ApplicationName,
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);                    
            }
            finally
            {
                // Runs even when setup failed, so the menu is usable. The popup handler recomputes
                // these items on every opening anyway.
                EnableContextMenuItems(true);
                Cursor.Current = Cursors.Default;
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                AppUtil.GetMainForm().Update();
                              
                // Throws if PlayListCreationWnd was never set.
                _refPlayListCreation.Refresh();
                this.Refresh();

                //setting default for selecting the first cell
                if (this.grdTunes.RowsCount >= 2)
                {
                    // Row 1 is the first step. RowsCount >= 2 means the header plus at least one
                    // step row exist.
                    this.grdTunes.Rows[1].Focus();
                }
            }
            
        }//CMPlayListEdit_Load
            
        //****************************************************************
        //funcName:Selection_SelectionChange
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: set the behaviour of the various context menu items 
        //                  in the context menu when they are selected
        //***************************************************************
        private void Selection_SelectionChange(object sender, SelectionChangeEventArgs e)
        {
            // An empty range (for example, when the selection is cleared) leaves the menu items as
            // they are.
            if (e.Range.RowsCount == 0)
            {
                return;
            }

            // The flag stays true only if every selected step row is blank. The header row is
            // skipped. Example: rows 1..2 where step 0 is blank and step 1 holds a file number
            // gives false, so the items stay enabled.
            bool isBlankStepSelected = true;
            for (int i = e.Range.Start.Row; i <= e.Range.End.Row; i++ )
            {
                if(i <= 0)
                {
                    continue;
                }
                // Assumes every selected row maps to an existing step. This holds while the grid
                // has exactly _tunes.Count rows below the header.
                if(IsBlankStep(i - 1))
                {
                    continue;
                }
                isBlankStepSelected = false;
                break;
            }//for

            if (isBlankStepSelected == true )
            {
                // Cut, copy and delete are disabled when only blank steps are selected, since
                // there is nothing to move.
                EnableContextMenuItems(false);
            }
            else
            {
                EnableContextMenuItems(true);
            }
        }//Selection_SelectionChange

        //****************************************************************
        //funcName:grdTunes_GettingCell
        //args:object(class that triggers the event), PositionEventArgs
        //ret:void
        //funcOutline: get the CellVirtual contents in the display grid from
        //                   the synchronized ArrayList "_tunes"
        //***************************************************************
        private void grdTunes_GettingCell(object sender, PositionEventArgs e)
        {
            // Called for each cell the grid needs. It locks _tunes, which is the same lock object
            // used by cut and delete, so a cell is never taken while those are changing the list.
            try
            {
                //lock access to common resource;
                System.Threading.Monitor.Enter(_tunes);

                // Row 0 is the fixed header row and gets the header template for its column.
                if(e.Position.Row == 0)
                {
                    e.Cell = _columnsHeader[e.Position.Column];
                    return;
                }
                
                // Grid rows with no matching step get no template. The return still passes through
                // finally, so the lock is released.
                if( IsStepOutOfRange(e.Position.Row - 1) )
                {
                    return;
                }

                // The same template serves every data row of this column; only the row in the
                // event position differs.
                e.Cell = this._columnsData[e.Position.Column];
            }
            catch(Exception ex)
            {
                //log 
                ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                //unlock
                System.Threading.Monitor.Exit(_tunes);
            }

        }//grdTunes_GettingCell

        //****************************************************************
        //funcName:btnExportToCSV_Click
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: export the contents of the various grid cells into a CSV file
        //***************************************************************
        private void btnExportToCSV_Click(object sender, System.EventArgs e)
        {
            // Errors from the file dialog or from writing the file end in the message box below
            // and are logged.
            try 
            {
                //set status bar
                SetStatusBarText("ID_PL_EXPORT_SBAR");
                Cursor.Current = Cursors.WaitCursor;

                //spawn dialog
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                saveFileDlg.Title = AppUtil.GetMessage("ID_PL_EXPORT_TO");
                saveFileDlg.RestoreDirectory = true;
                // The filter text is fixed rather than localized, unlike the dialog title.
                saveFileDlg.Filter = "CSV Files (*.csv)|*.csv|All Files(*.*)|*.*";
                
                DialogResult res = saveFileDlg.ShowDialog(this);
                // Cancelling the dialog skips the export. The status bar is still reset in
                // finally.
                if (res == DialogResult.OK) 
                {
                    //export to CSV 
                    ExportData(saveFileDlg.FileName);
                }
            }
            catch(Exception ex)
            {
                // Reports the failure to the user first, then logs the exception text.
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EXPORT_TO_CSV"), 
                                AppUtil.ApplicationName,
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);

                //log
                ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally 
            {
                // Restores the status bar and cursor on success, cancel and failure alike.
                SetStatusBarText("ID_PL_DEFAULT_SBAR");                
                Cursor.Current = Cursors.Default;      
            }

        }//btnExportToCSV_Click

        //****************************************************************
        //funcName:btnOK_Click
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: trigger the necessary actions required when the OK 
        //                  button is clicked
        //***************************************************************
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The name is validated only when the name or volume differs from the stored values.
            // Unchanged info closes at once, even if the stored name would fail the checks.
            if( true == IsDirtyPlInfo() )
            {
                if( true == IsValidPlName() )
                {
                    // Writes the accepted text back to the fields. The following lines raise
                    // _isDirty, so the caller's IsDirty check sees a name-only or volume-only
                    // change too.
                    ModifyPlInfo();
                    if(!_isDirty)
                    {
                        _isDirty = true;
                    }
                }
                else
                {
                    // An invalid name keeps the form open with focus on the name. IsValidPlName
                    // has already shown the reason.
                    txtPlayListName.Focus();
                    return;
                }                
            }
            
            // _isOk is set before Close, because Close raises PlayListEdit_Closing right away and
            // that handler must skip the save prompt.
            DialogResult = DialogResult.OK;
            _isOk = true;
            this.Close();
                
        }//btnOk_OnClick

        //****************************************************************
        //funcName:PlayListEdit_Closing
        //args:Object, CancelEventArgs
        //ret:void
        //funcOutline: check if there is anything left to be saved in the
        //                   CMPlayListEdit window before closing it
        //***************************************************************
        private void PlayListEdit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // OK has already saved everything, so no prompt is needed.
            if(_isOk)
            {
                return;
            }

            // Asks only when there is something to lose: a changed name or volume, or any step
            // change.
            if( IsDirtyPlInfo() || _isDirty )
            {
                DialogResult res = DialogResult.OK;
                res = MessageBox.Show( AppUtil.GetMessage("MSG_PL_EDIT_SAVECHANGES"), 
                                       AppUtil.ApplicationName,
                                       MessageBoxButtons.YesNoCancel, 
                                       MessageBoxIcon.Exclamation);
                
                // Cancel aborts the close and keeps all edits in the window.
                if( res == DialogResult.Cancel )
                {
                    e.Cancel = true;
                    return;
                }
                
                // Yes saves the name and volume the same way OK does, and closes with
                // DialogResult.OK.
                if( res == DialogResult.Yes )
                {
                    if( true == IsValidPlName() )
                    {
                        ModifyPlInfo();
                        if(!_isDirty)
                        {
                            _isDirty = true;
                        }

                        DialogResult = DialogResult.OK;
                        return;
                    }
                    
                    //didn't save the changes
                    txtPlayListName.Focus();
                    // An invalid name blocks the close, so the user can fix it instead of losing
                    // it.
                    e.Cancel = true;
                    return;
                }

                // No reports Cancel. Step edits were already made in place on _tunes, and this
                // does not undo them.
                DialogResult = DialogResult.Cancel;
                return;
            }
               
       }//PlayListEdit_Closing

        //****************************************************************
        //funcName:mnuInsert_Click
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: trigger the necessary actions required after inserting
        //                  a blank step after the currently selected row
        //***************************************************************
        private void mnuInsert_Click(object sender, System.EventArgs e)
        {
            // Inserts a blank step above the focused row. A failure shows a message and is not
            // logged.
            try
            {
                // Works on the focused row, not on the selection range. The header row, or no
                // focus, does nothing.
                RowInfo row = grdTunes.FocusRow;
                
                //no valid focus row
                if(row == null || row.Index <= 0)
                {
                    return;
                }

                // Grid row to step index. Example: focus on row 3 gives insertPos 2; the new blank
                // becomes step 2, and the step that was there moves to row 4.
                int insertPos = row.Index - 1;
                // At the cap, room is made by dropping the trailing blank, but only when the
                // insert is not at that blank itself. Example: with N the cap, a full list whose
                // last step is blank and focus on row N gives insertPos N - 1, so the limit
                // message is shown.
                if(!CanInsertRow())
                {
                    if( IsBlankStep(_tunes.Count - 1) && insertPos != (_tunes.Count - 1) )
                    {
                        _tunes.RemoveAt(_tunes.Count - 1);
                    }
                    else
                    {
                        //inform user
                        MessageBox.Show( 
                                    string.Format(AppUtil.GetMessage("ERR_PL_STEPS_LIMIT_EXCEEDED"), 
                                    PlayList.MaxTunesInOneCMPlayList), 
                                    AppUtil.ApplicationName,
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Information);
                        return;
                    }
                }
                InsertBlankStep(insertPos);
                // The grid must be resized after the list grows, or the new last row is not shown.
                RedimView();    
                
                Refresh();

                // The new row is blank, so cut, copy and delete become disabled for it.
                UpdateMenuItemStatusOfStep(insertPos);
            }
            catch(Exception)
            {
                //inform user
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_INSERT"), 
                                AppUtil.ApplicationName,
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
            }
        
        }//mnuInsert_Click

        //****************************************************************
        //funcName:mnuModify_Click
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: trigger the necessary actions required when modifying the
        //                  CMPlayListEdit window
        //***************************************************************
        private void mnuModify_Click(object sender, System.EventArgs e)
        {
            // Opens the step edit dialog for the focused row. Failures are reported and logged.
            try
            {            
                RowInfo row = grdTunes.FocusRow;
                
                //no valid focus row
                if(row == null || row.Index <= 0)
                {
                    return;
                }
            
                // The grid row is converted to a step index. SpawnStepEditWnd turns it back into a
                // 1-based step number for display.
                SpawnStepEditWnd(row.Index - 1);
            }
            catch (Exception ex)
            {
                //inform user
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_MODIFY"), 
                                AppUtil.ApplicationName,
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);

                //log
                ErrorLog.Write(LogType.FILE, ex.Message);
            }

        }//mnuModify_Click

        //****************************************************************
        //funcName:mnuDelete_Click
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: trigger the necessary actions required when deleting
        //                  a particular step in the CMPlayListEdit window
        //***************************************************************
        private void mnuDelete_Click(object sender, System.EventArgs e)
        {
            // Deletes the selected steps. The return below still runs finally, which resets the
            // status bar.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");

                // Without a selection there is nothing to delete, and DeleteSelectedRows is not
                // called.
                if( false == IsSelectedRows() )
                {
                    return;
                }
                 
                DeleteSelectedRows();
            }
            catch (Exception ex)
            {
                //inform user
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_CLEAR"), 
                    AppUtil.ApplicationName,
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                
                //log
                ErrorLog.Write(LogType.FILE, ex.Message);                                        
            }
            finally
            {    
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                Cursor.Current = Cursors.Default;        
            }
        
        }//mnuDelete_Click

        //****************************************************************
        //funcName:mnuCut_Click
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: trigger the necessary actions required when the cut
        //                  operation is selected in the CMPlayListEdit window
        //***************************************************************
        private void mnuCut_Click(object sender, System.EventArgs e)
        {
            // Holds the _tunes lock across copy and delete. DeleteSelectedRows enters the same
            // lock again, which Monitor allows on the same thread.
            try
            {
                //lock
                System.Threading.Monitor.Enter(_tunes);
                
                Cursor.Current = Cursors.WaitCursor; 
                SetStatusBarText("ID_BUSY");

                if( false == IsSelectedRows() )
                {
                    return;
                }
                
                // Copies before deleting, so the clipboard gets the rows while they still exist.
                CopySelectedRows();
                DeleteSelectedRows();
            }

            catch(Exception ex)
            {
                //inform user
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_CUT"), 
                    AppUtil.ApplicationName,
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                
                //log
                ErrorLog.Write(LogType.FILE, ex.Message);              
            }
            finally
            {
                //unlock
                System.Threading.Monitor.Exit(_tunes);
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                Cursor.Current = Cursors.Default;              
                // Re-enables the items after the menu action; the next popup or selection change
                // narrows them again.
                EnableContextMenuItems(true);
            }
        
        }//mnuCut_Click

        //****************************************************************
        //funcName:mnuCopy_Click
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: trigger the necessary actions required when the copy
        //                  option is selected in the CMPlayListEdit window
        //***************************************************************
        private void mnuCopy_Click(object sender, System.EventArgs e)
        {
           // Copy only fills the clipboard and leaves _tunes and _isDirty unchanged.
           try
           {
                Cursor.Current = Cursors.WaitCursor; 
                SetStatusBarText("ID_BUSY");

                if( false == IsSelectedRows() )
                {
                    return;
                }

                // Replaces the clipboard contents. UpdatePasteStatus inside enables Paste when
                // anything was copied.
                CopySelectedRows();
            }
            catch(Exception)
            {
                //inform user
                MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_COPY"), 
                    AppUtil.ApplicationName,
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand);
            }
            finally
            {
                Cursor.Current = Cursors.Default; 
                // Passes message id ID_PL_DEFAULT_SBR, whereas the other handlers here pass
                // ID_PL_DEFAULT_SBAR.
                SetStatusBarText("ID_PL_DEFAULT_SBR");         
                EnableContextMenuItems(true);
            }
        
        }//mnuCopy_Click

        //****************************************************************
        //funcName:mnuPaste_Click
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: trigger the necessary actions required when the paste
        //                  operation is selected in the CMPlayListEdit window
        //***************************************************************
        private void mnuPaste_Click(object sender, System.EventArgs e)
        {
            // Paste needs a selection, to know where to start, and a non-empty clipboard. Either
            // missing makes it a no-op.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBarText("ID_BUSY");
                
                if(false == IsSelectedRows())
                {
                    return;
                }

                if( false == IsValidClipboardForPaste())
                {    
                    return;
                }
                
                // Capacity problems are reported inside PasteStepsFromClipBoard. This catch
                // handles only unexpected exceptions.
                PasteStepsFromClipBoard();
            }
            catch(Exception ex)
            {
               //inform user
               MessageBox.Show(AppUtil.GetMessage("ERR_PL_EDIT_PASTE"), 
                                AppUtil.ApplicationName,
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
               //log
               ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                SetStatusBarText("ID_PL_DEFAULT_SBAR");
                Cursor.Current = Cursors.Default;
                EnableContextMenuItems(true);
            }

        }//mnuPaste_Click

        //****************************************************************
        //funcName:mnuPlayListEdit_Popup
        //args:object(class that triggers the event), EventArgs
        //ret:void
        //funcOutline: make necessary updations when the context menu loads
        //***************************************************************
        protected void mnuPlayListEdit_Popup(object sender, System.EventArgs e)
        {
            // Recomputed on every opening, so the menu matches the current selection and clipboard
            // even if no SelectionChange was raised.
            UpdatePasteStatus();
            if( true == IsSelectedRowsContainData() )
            {
                EnableContextMenuItems(true);
            }
            else
            {
                EnableContextMenuItems(false);
            }

        }//mnuPlayListEdit_Popup
        
        //****************************************************************
        //funcName:EnableContextMenuItems
        //args:bool
        //ret:void
        //funcOutline: enable/disable the context menu options based on the
        //                  argument passed
        //***************************************************************
        public void EnableContextMenuItems(bool isEnable)
        {
            // Only these three depend on the selection. Paste is handled by UpdatePasteStatus, and
            // Insert and Modify keep their designer state.
            mnuCut.Enabled = isEnable;
            mnuCopy.Enabled = isEnable;
            mnuDelete.Enabled = isEnable;
        }

        //****************************************************************
        //funcName:UpdatePasteStatus
        //args:
        //ret:void
        //funcOutline: enable/diable the paste option in the context menu
        //***************************************************************
        public void UpdatePasteStatus()
        {
            // Paste is enabled exactly when the clipboard holds at least one step.
            if( _clipBoard.Count == 0)
            {
                mnuPaste.Enabled = false;
                return;
            }

            mnuPaste.Enabled = true;
        }

        //****************************************************************
        //funcName:UpdateMenuItemStatusOfStep
        //args:int
        //ret:void
        //funcOutline: update the menu item status based on the selection
        //***************************************************************
        public void UpdateMenuItemStatusOfStep(int stepIndex)
        {
            // stepIndex must name an existing step, because IsBlankStep indexes _tunes directly.
            if(IsBlankStep(stepIndex))
            {
                EnableContextMenuItems(false);
            }
            else
            {
                EnableContextMenuItems(true);
            }
        }

        //****************************************************************
        //funcName:IsValidClipboardForPaste
        //args:
        //ret:bool
        //funcOutline: checks if the clipboard holds anything to paste
        //***************************************************************
        private bool IsValidClipboardForPaste()
        {
            // Same test as UpdatePasteStatus, repeated at paste time as a guard.
            if(_clipBoard.Count <= 0)
            {
                return false;
            }
            return true;
        }

        //****************************************************************
        //funcName:PasteStepsFromClipBoard
        //args:
        //ret:void
        //funcOutline: paste the copy/cut contents from the clipboard after 
        //                  the currently selected row
        //***************************************************************
        private void PasteStepsFromClipBoard()
        {
            // Pasting starts at the first selected row. Selecting the header row is treated as
            // selecting the first step.
            int pasteRow = grdTunes.Selection.GetRange().Start.Row;
            
            if(pasteRow <= 0)
            {
                pasteRow = 1;   
            }

            //( pasteRow - 1) = index of step inside list
            int index = pasteRow - 1;
            
            bool isError = false;
            // Each clipboard item goes to the current index, which moves down one per pasted item.
            // Null entries are skipped without moving the index.
            for(int i = 0; i < _clipBoard.Count; i++)
            {
                PlayItem pasteItem = (PlayItem)_clipBoard[i];
                if(pasteItem == null)
                {
                    continue;
                }  

                // Stops once the target index would be past the last allowed slot. Example with a
                // cap of 10: pasting 3 items starting at index 9 places the first one, then index
                // 10 > 9 stops the loop and sets isError.
                if( _tunes.Count > PlayList.MaxTunesInOneCMPlayList || 
                    index > PlayList.MaxTunesInOneCMPlayList - 1)        
                {
                    isError = true;
                    break;
                }

                // With a full list, pasting over a non-blank step would insert and exceed the cap.
                // The trailing blank is dropped to make room if there is one; otherwise pasting
                // stops.
                if( _tunes.Count == PlayList.MaxTunesInOneCMPlayList && 
                    IsBlankStep(index) == false )
                {
                    if( IsBlankStep(_tunes.Count - 1) )
                    {
                        _tunes.RemoveAt(_tunes.Count - 1);
                    }
                    else
                    {
                        isError = true;
                        break;
                    }
                }        

                // index equal to _tunes.Count means just past the end, and Insert there appends.
                if( IsStepOutOfRange(index) )
                {
                    _tunes.Insert(index, new PlayItem(pasteItem) );
                }
                else if( IsBlankStep(index) )
                {
                    UpdateStep(index, pasteItem);
                }
                else
                {
                    // A non-blank target is pushed down. Example: steps [A, B, blank] with [X, Y]
                    // pasted at row 2 give [A, X, B, blank] and then [A, X, Y, B, blank].
                    _tunes.Insert(index, new PlayItem(pasteItem) );
                }
                
                if(!_isDirty)
                {
                    _isDirty = true;
                }
                // Moves the index on, so the next item lands after the one just pasted.
                ++index;
            }//for

            //create a new blank step if necessary
            MayBeCreateBlankStep();
                
            //redim display to reflect changes
            RedimView();
                         
            grdTunes.Refresh();

            //select the pasted row
            grdTunes.Rows[pasteRow].Select = true;
            // Selects the row where pasting began, which now holds the first pasted step.
            grdTunes.Rows[pasteRow].Focus();
                        
            // Sets cut, copy and delete from whether that first target step is blank.
            UpdateMenuItemStatusOfStep(pasteRow - 1);

            //inform user if error occurred
            if (isError == true)
            {
                //Error
                MessageBox.Show(  
                    String.Format( 
                    AppUtil.GetMessage("ERR_PL_STEPS_LIMIT_EXCEEDED"), 
                    PlayList.MaxTunesInOneCMPlayList), 
                    AppUtil.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }//PasteStepsFromClipBoard

        //****************************************************************
        //funcName:UpdateStep
        //args:int, PlayItem
        //ret:void
        //funcOutline: updates the file no, file vol, blank time, num blank time
        //                    of a particular step
        //***************************************************************
        private void UpdateStep(int stepIndex, PlayItem newData)
        {
            // Copies four fields into the existing PlayItem and keeps the object itself, so
            // references held elsewhere still point to the list's step. A null item leaves the
            // step untouched.
            if(newData == null)
            {
                return;
            }         

            ((PlayItem)_tunes[stepIndex]).PlayNo = newData.PlayNo;
            ((PlayItem)_tunes[stepIndex]).Volume = newData.Volume;
            ((PlayItem)_tunes[stepIndex]).BlankTime = newData.BlankTime;
            ((PlayItem)_tunes[stepIndex]).NumBlankTime = newData.NumBlankTime;

        }//UpdateStep

        //****************************************************************
        //funcName:IsSelectedRows
        //args:
        //ret:bool
        //funcOutline: checks if the currently selected rows are valid
        //***************************************************************
        private bool IsSelectedRows()
        {
            // True only when the grid reports a non-empty range with at least one row.
            Range selectedRange = grdTunes.Selection.GetRange();
            if(selectedRange == Range.Empty)
            {
                return false;
            }
            if(selectedRange.RowsCount == 0)
            {
                return false;
            }

            return true;

        }//IsSelectedRows

        //****************************************************************
        //funcName:IsSelectedRowsContainData
        //args:
        //ret:bool
        //funcOutline: check whether the selected rows contain a non-blank step
        //***************************************************************
        public bool IsSelectedRowsContainData()
        {
            // Used by the popup handler to decide whether cut, copy and delete apply to the
            // current selection.
            bool hasData = false;
            Range selectedRange = grdTunes.Selection.GetRange();
            
            // hasData becomes true as soon as one selected row holds a step with a file number,
            // so the method returns true exactly when the selection contains data. The header row
            // and rows past the end are skipped.
            for (int i = selectedRange.Start.Row; i <= selectedRange.End.Row; i++ )
            {
                if(i <= 0 || IsStepOutOfRange(i - 1))
                {
                    continue;
                }
                
                if(IsBlankStep(i - 1))
                {
                    continue;
                }
                hasData = true;
                break;
            }//for

            return hasData;        
        }
        
        //****************************************************************
        //funcName:IsBlankStep
        //args:int
        //ret:bool
        //funcOutline: checks if a particular row is a blank row
        //***************************************************************
        private bool IsBlankStep(int stepIndex)
        {       
            // stepIndex must be within _tunes. A null or empty PlayNo marks a blank step, whatever
            // the other fields hold.
            PlayItem item = (PlayItem)_tunes[stepIndex];
            if(item.PlayNo == null)
            {
                return true;
            }
            if(item.PlayNo.Length == 0)
            {
                return true;
            }
            return false;
        }

        //****************************************************************
        //funcName:IsStepOutOfRange
        //args:int
        //ret:bool
        //funcOutline: check if a given row is in the list or not
        //***************************************************************
        private bool IsStepOutOfRange(int stepIndex)
        {
            // True for negative indexes and for indexes at or past _tunes.Count. Used to map grid
            // rows, including the header row (-1), to steps.
            if (stepIndex < 0)
            {
                return true;
            }

            if(stepIndex >= _tunes.Count)
            {
                return true;
            }

            return false;
        }        
        
        //****************************************************************
        //funcName:CopySelectedRows
        //args:
        //ret:void
        //funcOutline: copy the selected rows into the clipboard
        //***************************************************************
        private void CopySelectedRows()
        {
            // Replaces the whole clipboard. Rows are copied top to bottom, and the header row and
            // blank steps are skipped. Example: rows 1..3 with step 1 blank copy steps 0 and 2.
            Range selectedRange = grdTunes.Selection.GetRange();
            //clear old data
            _clipBoard.Clear();
            for ( int rowIndex = selectedRange.Start.Row; rowIndex <= selectedRange.End.Row; rowIndex++ )
            {
                if(rowIndex <= 0)
                {
                    continue;
                }
                
                if(IsBlankStep(rowIndex - 1))
                {   
                    continue;
                }

                _clipBoard.Add(new PlayItem((PlayItem)_tunes[rowIndex - 1]));
            }//for

            // Paste stays disabled if every selected step was blank, since the clipboard is then
            // empty.
            UpdatePasteStatus();

        }//CopySelectedRows

        //****************************************************************
        //funcName:DeleteSelectedRows
        //args:
        //ret:void
        //funcOutline: delete the selected rows from the edit window
        //***************************************************************
        private void DeleteSelectedRows()
        {
            // Defaults to row 1, so the finally block has a valid row to select when the method
            // returns early.
            int selectedRow = 1;
            try
            {
                //lock
                System.Threading.Monitor.Enter(_tunes);

                // An empty list still reaches finally, where MayBeCreateBlankStep adds one blank
                // step.
                if(_tunes.Count == 0)
                {
                    return;
                }
                //don't delete the last step, set it to blank step
                if(_tunes.Count == 1)
                {
                    //reset step
                    SetDefaultStepValues(0);

                    // A single step is reset, not removed, so the list always keeps one row. The
                    // reset counts as a change even if the step was already blank.
                    if(!_isDirty)
                    {
                        _isDirty = true;
                    }
                    return;
                }
               
                //delete selected rows
                Range selectedRange = grdTunes.Selection.GetRange();
                if(selectedRange == Range.Empty)
                {
                    return;
                }
                
                // Every removal happens at the same index, because the rows below move up each
                // time. Example: with six steps, selecting rows 2..4 removes index 1 three times,
                // which deletes the original steps 1, 2 and 3.
                selectedRow = selectedRange.Start.Row;
                int deletionCount = 1;              
                // Tracks the bottom-most row still selected; one row is deselected from the bottom
                // each pass as the list shrinks.
                int lastRow = selectedRange.End.Row;
                
                while(deletionCount <= selectedRange.RowsCount)
                {
                    // A selected row with no step (past the end) is skipped. Both counters advance
                    // so the loop still ends after RowsCount passes.
                    if( IsStepOutOfRange(selectedRow - 1) )
                    {
                        ++deletionCount; ++selectedRow;
                        continue;
                    }

                    // Only deleting a step with data marks the list as changed. Removing blank
                    // steps alone does not.
                    if( false == IsBlankStep(selectedRow - 1) && false == _isDirty )
                    {
                        _isDirty = true;
                    }

                    grdTunes.Rows[lastRow].Select = false;
                    // Removing at selectedRow - 1 again on the next pass takes what used to be the
                    // following step.
                    _tunes.RemoveAt(selectedRow - 1);                        
                    ++deletionCount;
                    --lastRow;
                                       
                }//while
            }
            catch(Exception ex)
            {
                //re throw to next outer level
                throw ex;
            }
            finally
            {
                //create a new blank step if needed
                MayBeCreateBlankStep();
                
                //unlock
                System.Threading.Monitor.Exit(_tunes);

                //redim display to reflect changes
                RedimView();
            
                // If the list shrank below the start row, selection moves to the first step
                // instead of a row that no longer exists.
                if( IsStepOutOfRange(selectedRow - 1) )
                {
                    selectedRow = 1;
                }
                // The whole grid is invalidated, because every row below the deletion now shows a
                // different step.
                grdTunes.InvalidateRange(grdTunes.CompleteRange);
                grdTunes.Refresh();

                //select a valid row
                grdTunes.Rows[selectedRow].Select = true;
                grdTunes.Rows[selectedRow].Focus(); 
            }
        
        }//DeleteSelectedRows

        //****************************************************************
        //funcName:InsertBlankStep
        //args:int
        //ret:void
        //funcOutline: insert a blank row 
        //***************************************************************
        private void InsertBlankStep(int insertPos)
        {
            // insertPos may equal _tunes.Count to append. The new step counts as blank for
            // IsBlankStep only if its default PlayNo is null or empty.
            _tunes.Insert(insertPos, new PlayItem() );                       
        }

        //****************************************************************
        //funcName:RedimView
        //args:
        //ret:void
        //funcOutline: redim the view to the current number of steps
        //***************************************************************
        private void RedimView()
        {
            // Row count is the header row(s) plus one row per step. It must be called after every
            // change to the list length, or the grid shows the old number of rows.
            grdTunes.Redim(grdTunes.FixedRows + _tunes.Count, PlayListEditColumnsCount);
        }

        //****************************************************************
        //funcName:CanInsertRow
        //args:
        //ret:bool
        //funcOutline: check if we are allowed to insert a blank row
        //***************************************************************
        private bool CanInsertRow()
        {
            // The cap is inclusive: a list holding exactly MaxTunesInOneCMPlayList steps cannot
            // grow.
            if( _tunes.Count >= PlayList.MaxTunesInOneCMPlayList)
            {
                return false;
            }
            return true;
        }

        //****************************************************************
        //funcName:SetDefaultStepValues
        //args:
        //ret:void
        //funcOutline: set the default values of a given row to blank
        //***************************************************************
        private void SetDefaultStepValues(int atIndex)
        {
            // Clears PlayNo, Volume and BlankTime. The empty PlayNo is what makes IsBlankStep
            // report the step as blank afterwards.
            if(atIndex < 0)
            {
                return;
            }
            PlayItem item = (PlayItem)_tunes[atIndex];
            item.PlayNo = string.Empty;
            item.Volume = string.Empty;
            item.BlankTime = string.Empty;

        }

        //****************************************************************
        //funcName:IsDirtyPlInfo
        //args:
        //ret:bool
        //funcOutline: check if the playlist info is dirty or not
        //***************************************************************
        private bool IsDirtyPlInfo()
        {
            // Both stored strings must be non-null. They start as string.Empty, and the property
            // setters must not be given null.
            if( _playListName.CompareTo(txtPlayListName.Text) != 0 || 
                _playListVolume.CompareTo(cboVolume.Text) != 0 )
            {
                return true;
            }
            return false;

        }//IsDirtyPlInfo

        //****************************************************************
        //funcName:IsValidPlName
        //args:
        //ret:bool
        //funcOutline: checks whether the given playlist name is a valid name or not
        //***************************************************************
        private bool IsValidPlName()
        {
            bool isValidPlName = false;
            
            // An unchanged name is accepted without the length and character checks. New names
            // must be at most PlayList.PlayListNameLen characters and pass
            // AppUtil.ASCIIHWKatakana. Failures show a message here and return false.
            if(txtPlayListName.Text.CompareTo(_playListName) == 0)
            {               
                //no modification required
                isValidPlName = true;
            }
            else if(txtPlayListName.Text.Length > PlayList.PlayListNameLen)
            {
                //too long
               MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PL_NAME_TOO_LONG"),
                               PlayList.PlayListNameLen),
                               AppUtil.ApplicationName,
                               MessageBoxButtons.OK, 
                               MessageBoxIcon.Error);
            }                        
			else if(false == AppUtil.ASCIIHWKatakana(txtPlayListName.Text))
			{
				MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"),
        						AppUtil.ApplicationName,
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
			}
            else
            {           
                isValidPlName = true;
            }
            return isValidPlName;

        }//IsValidPlName

        //****************************************************************
        //funcName:ModifyPlInfo
        //args:
        //ret:void
        //funcOutline: modify the playlist info
        //***************************************************************
        private void ModifyPlInfo()
        {           
            // Called only after IsValidPlName has returned true. The volume is stored as shown in
            // the combo box, with no further check.
            _playListVolume = cboVolume.Text;
            _playListName = txtPlayListName.Text;
        }

        //****************************************************************
        //funcName:ExportData
        //args:string
        //ret:void
        //funcOutline: export the grid data into a .csv file
        //***************************************************************
        private void ExportData(string fileName)
        {
            // The file layout is a name row, a volume row, a column header row, then one row per
            // non-blank step. Any exception goes back to btnExportToCSV_Click.
            CSVFile csvFile = new CSVFile();
            csvFile.Create(fileName);

            //playlist name
            string[] row = new string[]{string.Empty, string.Empty};//1 row
            row[0] = AppUtil.GetMessage("ID_PL_CSV_PLAYLISTNAME");
            // An empty name box falls back to the stored name, so the file still names the
            // playlist.
            if( txtPlayListName.Text.Length == 0)
            {
                row[1] = _playListName;
            }
            else
            {
                row[1] = txtPlayListName.Text;
            }
            csvFile.Add(row);

            //playlist volume
            row[0] = string.Empty;
            row[1] = string.Empty;
            // The same two-cell array is refilled with the volume label and value.
            row[0] = AppUtil.GetMessage("ID_PL_CSV_OPLEVEL");
            // An empty volume is written as CMPlayListCreation.DefaultPLVolume rather than left
            // blank.
            if( cboVolume.Text.Length == 0 )
            {
                row[1] = CMPlayListCreation.DefaultPLVolume;
            }
            else
            {
                row[1] = cboVolume.Text;
            }
            csvFile.Add(row);

            //column names of the playlist table
            string[] columnNames = new string[CsvCols];
            columnNames[0] = AppUtil.GetMessage("ID_PL_CSV_FILENO");
            columnNames[1] = AppUtil.GetMessage("ID_PL_CSV_FILEVOL");
            columnNames[2] = AppUtil.GetMessage("ID_PL_CSV_BLANKTIME");
            // columnNames is reused below as the buffer for each step row.
            csvFile.Add(columnNames);
            
            //steps
            for( int i = 0; i < _tunes.Count; i++)
            {
                PlayItem pi = (PlayItem) _tunes[i];
                // Blank steps, such as the trailing blank, are left out of the file.
                if( pi.PlayNo.Length != 0)
                {
                    columnNames[0] = pi.PlayNo;

                    //defaulted to file vol if step file vol is blank
                    string volume = string.Empty;
                    // A null or empty step volume is written as
                    // CMPlayListCreation.DefaultStepVolume.
                    if( pi.Volume == null )
                    {
                        volume = CMPlayListCreation.DefaultStepVolume;
                    }
                    else if( pi.Volume.Length == 0) 
                    {
                        volume = CMPlayListCreation.DefaultStepVolume;
                    }
                    else 
                    {
                        volume = pi.Volume;
                    }
                    columnNames[1] = volume;
                    // The blank time is written after the text of message ID_CSV_QUOTE.
                    columnNames[2] = string.Format("{0}{1}", AppUtil.GetMessage("ID_CSV_QUOTE"), pi.BlankTime);
                    csvFile.Add(columnNames);
                }
            }
            
            // Not reached if an Add above throws.
            csvFile.Close();

        }//ExportData

        //****************************************************************
        //funcName:SetStatusBarText
        //args:string
        //ret:void
        //funcOutline: set the status bar text based on the argument passed
        //***************************************************************
        private void SetStatusBarText(string msgId)
        {       
            // Takes a message id, not literal text, and writes the looked-up message into the main
            // form's status bar.
            AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage(msgId);
        }

        //****************************************************************
        //funcName:SetupTunesView
        //args:
        //ret:void
        //funcOutline: set up the header, data cells and layout of the steps grid
        //***************************************************************
        private void SetupTunesView()
        {
            // The order matters. The templates must exist before binding, the trailing blank must
            // be added before RedimView so it gets a row, and FixedRows must be 1 before RedimView
            // so the header is counted.
            _altRowModel.BackColor = Color.FromArgb(237, 243, 254);
            SetupGridHeader();
            SetupGridDataCells();
            
            //create a blank step if necessary before redimming
            MayBeCreateBlankStep();

            //redim. no fixed cols.
            grdTunes.FixedRows = 1;
            RedimView();
            
            // Run after RedimView, because it sets widths on grid columns that Redim creates.
            SetGridProperties();

            // Binds each column's data and header template to this grid; both arrays have
            // PlayListEditColumnsCount entries.
            for(int i = 0; i < _columnsData.Length; i++)
            {
                _columnsData[i].BindToGrid(grdTunes);
                _columnsHeader[i].BindToGrid(grdTunes);
            }
        
        }//SetupTunesView

        //****************************************************************
        //funcName:SetupGridDataCells
        //args:
        //ret:void
        //funcOutline: setup the various cells in the grid
        //***************************************************************
        private void SetupGridDataCells()
        {
            // Column 0 shows the step number. It is styled as a row header, cannot be edited and
            // has button behaviour. Columns 1 to 3 show the file number, volume and blank time
            // fields of each step.
            _columnsData = new CellVirtual[PlayListEditColumnsCount];

            this._columnsData[0] = new CMPlayListEditCellTemplate(this, CMPLEditFields.Id, _tunes);
            
            this._columnsData[0].TextAlignment = ContentAlignment.MiddleCenter;
            this._columnsData[0].EditableMode = EditableMode.None;
            this._columnsData[0].VisualModel = SourceGrid2.VisualModels.Header.RowHeader;
            this._columnsData[0].Behaviors.Add(SourceGrid2.BehaviorModels.Button.Default);

            _columnsData[1] = new CMPlayListEditCellTemplate(this, CMPLEditFields.FileNo, _tunes);
            _columnsData[1].TextAlignment = ContentAlignment.MiddleLeft;
            _columnsData[2] = new CMPlayListEditCellTemplate(this, CMPLEditFields.Volume, _tunes);
            _columnsData[2].TextAlignment = ContentAlignment.MiddleLeft;
            _columnsData[3] = new CMPlayListEditCellTemplate(this, CMPLEditFields.Blank, _tunes);         
            _columnsData[3].TextAlignment = ContentAlignment.MiddleLeft;

        }//SetupGridDataCells

        //****************************************************************
        //funcName:SetupGridHeader
        //args:
        //ret:void
        //funcOutline: setup the grid header
        //***************************************************************
        private void SetupGridHeader()
        {
            // The header captions come from the message table, in the same column order as the
            // data templates.
            _columnsHeader = new CMPlayListColumnHeaderTemplate[PlayListEditColumnsCount];

            _columnsHeader[0] = new CMPlayListColumnHeaderTemplate( AppUtil.GetMessage("ID_PL_EDIT_SLNO"));
            _columnsHeader[1] = new CMPlayListColumnHeaderTemplate( AppUtil.GetMessage("ID_PL_EDIT_FILENO"));
            _columnsHeader[2] = new CMPlayListColumnHeaderTemplate( AppUtil.GetMessage("ID_PL_EDIT_FILEVOL"));
            _columnsHeader[3] = new CMPlayListColumnHeaderTemplate( AppUtil.GetMessage("ID_PL_BLANKTIME"));

        }//SetupGridHeader

        //****************************************************************
        //funcName:SetGridProperties
        //args:
        //ret:void
        //funcOutline: Set the various grid properties required
        //***************************************************************
        private void SetGridProperties()
        {
            // Whole rows are selected and only one at a time, so a selection range always covers
            // full rows.
            grdTunes.Selection.SelectionMode = GridSelectionMode.Row;
            grdTunes.Selection.EnableMultiSelection = false;
           	
            //set the widths of each grid        
            this.grdTunes.Columns[0].Width = 40;               
            // Column 0 is fixed at 40 pixels, and the grid width minus 60 is split 35/30/35.
            // Integer arithmetic multiplies before dividing. Example: a grid width of 460 gives
            // 140, 120 and 140, so the columns total 440.
            this.grdTunes.Columns[1].Width = (this.grdTunes.Width - 60) * 35/100 ;
            this.grdTunes.Columns[2].Width = (this.grdTunes.Width - 60) * 30/100 ;
            this.grdTunes.Columns[3].Width = (this.grdTunes.Width - 60) * 35/100 ;
            
            //set auto-size mode to none
            this.grdTunes.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            // Auto-sizing is turned off, so these widths stay as set.
            this.grdTunes.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdTunes.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            this.grdTunes.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;           

        }//SetGridProperties

        //****************************************************************
        //funcName:MayBeCreateBlankStep
        //args:
        //ret:void
        //funcOutline: create a blank row if required
        //***************************************************************
        private void MayBeCreateBlankStep()
        {
            // Keeps a blank step at the end while there is room under the cap, as a slot for
            // adding a new step. At the cap nothing is added, so a full list may have no blank
            // step.
            if( _tunes == null )
            {
                return;
            }

            if( false == CanInsertRow() )
            {
                return;
            }
            // An empty list gets a single blank step, so the grid always has at least one data
            // row.
            if( _tunes.Count == 0 )
            {
                InsertBlankStep(0);
                return;
            }
            
            PlayItem item = (PlayItem) _tunes[_tunes.Count - 1];
            // A blank step is appended only when the last step holds data, so repeated calls never
            // stack blanks.
            if( item.PlayNo.Length != 0 )
            {
                InsertBlankStep(_tunes.Count);
            }

        }//MayBeCreateBlankStep
        
        //****************************************************************
        //funcName:SpawnStepEditWnd
        //args:int
        //ret:void
        //funcOutline: spawn a modal dialog to edit the step
        //***************************************************************
        public void SpawnStepEditWnd( int tuneIndex )
        {
            // Shows a modal editor for one step. Only OK with a change in the editor writes back
            // into the same PlayItem object in _tunes. Failures are logged only.
            try
            {
                //lazily create a window
                if( _playListStepEditWnd == null )
                {
                    // Created once, with the creation window reference, and reused for every later
                    // edit.
                    _playListStepEditWnd = new PlayListStepEdit( _refPlayListCreation );
                    _playListStepEditWnd.SetDefaultValues();
                }
            
                // The step number shown to the user is 1-based.
                _playListStepEditWnd.StepNo = tuneIndex + 1;
                PlayItem item = (PlayItem) _tunes[tuneIndex];
                    
                _playListStepEditWnd.FileNo = item.PlayNo;
                _playListStepEditWnd.FileVol = item.Volume;
                _playListStepEditWnd.BlankTimeStr = item.BlankTime;

                DialogResult ret = _playListStepEditWnd.ShowDialog(this);
            
                // Cancel, or OK with nothing changed, leaves the step and _isDirty untouched.
                if( ret != DialogResult.OK || _playListStepEditWnd.IsDirty == false )
                {
                    return;
                }

                item.PlayNo = _playListStepEditWnd.FileNo;
                item.Volume = _playListStepEditWnd.FileVol;
                item.BlankTime = _playListStepEditWnd.BlankTimeStr;
                // The step object is changed in place, so the grid and any holder of TunesList see
                // it at once.
                _isDirty = true;
            }
            catch(Exception ex)
            {
                ErrorLog.Write(LogType.FILE, ex.Message);
            }
            finally
            {
                // Runs whether or not the edit was applied. Filling the trailing blank appends a
                // new blank, and the grid is resized to show it.
                MayBeCreateBlankStep();
                RedimView();
                Refresh();
                // Sets cut, copy and delete from whether the edited step is now blank.
                UpdateMenuItemStatusOfStep(tuneIndex);
                //restore the step edit wnd fields
                _playListStepEditWnd.SetDefaultValues();
            }
        }//SpawnStepEditWnd

    }//class CMPlayListEdit
}//namespace
