using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Data;
using System.Windows.Forms;

using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.DataModels;
using SourceGrid2.VisualModels;
using SourceGrid2.BehaviorModels;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.Cells.Real;

using FileManager;
using ErrorLogger;
using SourceLibrary;
using Framework.Controls.ControlListView;
using Framework.Controls;

namespace TORNEVAN
{
	/// <summary>
	/// This form implements the Original CM section, marked as (4) in UI Spec.
	/// </summary>
	public class OriginalCM : TORNEVAN.CommonForm
	{
		#region variables
		/// <summary>
		/// Constant declared to specify the device CM row count
		/// </summary>
		private const int _deviceCMRowCount				= 99;

		/// <summary>
		/// Constant declared to specify the device CM column count
		/// </summary>
		private const int _deviceCMColCount					= 5;

		/// <summary>
		/// Constant declared to specify the original BGM column count
		/// </summary>
		private const int _originalCMColCount				= 7;

		/// <summary>
		/// Constant declared to specify the format1
		/// </summary>
		private const int _format1							= 1;

		/// <summary>
		/// Constant declared to specify the format2
		/// </summary>
		private const int _format2							= 7;

		/// <summary>
		/// Constant declared to specify the grid tile gap
		/// </summary>
		private const int _gridTileGap						= 10;

		/// <summary>
		/// Constant declared to specify the export tile gap
		/// </summary>
		private const int _exportTileGap					= 10;

		/// <summary>
		/// Constant declared to specify the grid height percent
		/// </summary>
		private const int _gridHeightPercent				= 40;

		/// <summary>
		/// Constant declared to specify the list height percent
		/// </summary>
		private const int _listHeightPercent				= 22;

		/// <summary>
		/// Constant declared to specify the temp dir
		/// </summary>
		private const string _tempDir							= @"\TMP";

		/// <summary>
		/// Constant declared to specify the device CM directory
		/// </summary>
		private const string _deviceCmDir					= @"\CHIME";

		/// <summary>
		/// Constant declared to specify the CM list dir
		/// </summary>
		private const string _cmListDir						= @"\CHIME";

		/// <summary>
		/// Constant declared to specify the CM file name
		/// </summary>
		private const string _cmFileName						= @"\CM.LST";

		/// <summary>
		/// Constant declared to specify the CM file extension
		/// </summary>
		private const string _cmFileExt						= ".wav";

		/// <summary>
		/// Constant declared to specify the CM encoded file extension
		/// </summary>
		private const string _cmEncodedFileExt				= ".jav";

		/// <summary>
		/// Constant declared to specify the encoded file name
		/// </summary>
		private const string _encodedFileName					= "CH00{0:000}0.jav";

		/// <summary>
		/// Constant declared to specify the CM category
		/// </summary>
		private const string _cmCategory						= " ";

		/// <summary>
		/// Constant declared to specify the CM count key
		/// </summary>
		private const string _cmCountKey						= " ";

		/// <summary>
		/// Constant declared to specify the CM key
		/// </summary>
		private const string _cmKey							= @"cm{0:000}";

		/// <summary>
		/// Constant declared to specify the CM filter
		/// </summary>
		private const string _cmFilter						= "{0} (*.wav)|*.wav";

		/// <summary>
		/// Constant declared to specify the CM wild
		/// </summary>
		private const string _cmWild							= @"CH00???0.jav";

		/// <summary>
		/// Constant declared to specify the bit rate
		/// </summary>
		private const float _bitRate						= 16.0f;

		/// <summary>
		/// Constant declared to specify the ch num1
		/// </summary>
		private const int _chNum1							= 1;

		/// <summary>
		/// Constant declared to specify the ch num2
		/// </summary>
		private const int _chNum2							= 2;

		/// <summary>
		/// Timer used to enable the screen
		/// </summary>
		private System.Windows.Forms.Timer tmrEnableScreen = new System.Windows.Forms.Timer();

		/// <summary>
		/// Constant declared to specify the enable screen timer interval
		/// </summary>
		private const int _enableScreenTimerInterval		= 1;
		/// <summary>
		/// Both grids have one fixed header row, so grid row r holds slot or array index r - 1.
		/// </summary>
		private int _fixedRows			= 1;

		/// <summary>
		/// The grid array style enum
		/// </summary>
		public enum GridArrayStyle
		{
			None = 0,
			RowHeaderIndex = 1,
			ColumnHeaderIndex = 2,
			Default = 3
		}

		/// <summary>
		/// Constant declared to specify the sample freq unit suffix
		/// </summary>
		private const string _sampleFreqUnitSuffix			= " kHz";

		/// <summary>
		/// Constant declared to specify the sample freq1
		/// </summary>
		private const float _sampleFreq1						= 44.1f;

		/// <summary>
		/// Constant declared to specify the sample freq2
		/// </summary>
		private const float _sampleFreq2						= 22.05f;

		/// <summary>
		/// Constant declared to specify the hertz unit
		/// </summary>
		private const int _hertzUnit							= 1000;

		/// <summary>
		/// Constant declared to specify the duration unit
		/// </summary>
		private const int _durationUnit						= 1000;

		/// <summary>
		/// Constant declared to specify the sample freq unit
		/// </summary>
		private const int _sampleFreqUnit						= 1000;

		/// <summary>
		/// Represents the Grid control on the form 
		/// </summary>
		private SourceGrid2.Grid grdOriginalCM;

		/// <summary>
		/// Represents the ListBox control on the form
		/// </summary>
		private System.Windows.Forms.ListBox lstLog;

		/// <summary>
		/// Represents the Label control on the form
		/// </summary>
		private System.Windows.Forms.Label lblOriginalCm;

		/// <summary>
		/// Represents the Label control on the form
		/// </summary>
		private System.Windows.Forms.Label lblDeviceCm;

		/// <summary>
		/// Represents the Label control on the form
		/// </summary>
		private System.Windows.Forms.Label lblTitle;

		/// <summary>
		/// Represents the Button control on the form
		/// </summary>
		private System.Windows.Forms.Button btnSelect;

		/// <summary>
		/// Represents the Button control on the form
		/// </summary>
		private System.Windows.Forms.Button btnExport;

		/// <summary>
		/// Represents the Context Menu on the form
		/// </summary>
		private System.Windows.Forms.ContextMenu mnuOriginalCmCntxtMenu;

		/// <summary>
		/// Represents the Context Menu on the form
		/// </summary>
		private System.Windows.Forms.ContextMenu mnuDeviceCmCntxtMenu;

		/// <summary>
		/// Represents the Menu item on the form
		/// </summary>
		private System.Windows.Forms.MenuItem mnuBrowse;

		/// <summary>
		/// Represents the Menu item on the form
		/// </summary>
		private System.Windows.Forms.MenuItem mnuDelete;

		/// <summary>
		/// Represents the Menu item on the form
		/// </summary>
		private System.Windows.Forms.MenuItem mnuDeviceCmDelete;

		/// <summary>
		/// Represents the Context Menu on the form
		/// </summary>
		private System.Windows.Forms.ContextMenu mnuOutput;

		/// <summary>
		/// Represents the Menu item on the form
		/// </summary>
		private System.Windows.Forms.MenuItem mnuClearOutput;

		/// <summary>
		/// Represents the Label control on the form
		/// </summary>
		private System.Windows.Forms.Label lblLog;

		/// <summary>
		/// Header Model of First Column of Grid 
		/// </summary>
		private SourceGrid2.VisualModels.Header ColHeaderModel;

		/// <summary>
		/// Header Model of Second Column of Grid
		/// </summary>
		private SourceGrid2.VisualModels.Header ColHeaderModel1;

		/// <summary>
		/// Header Model of Third Column of Grid 
		/// </summary>
		private SourceGrid2.VisualModels.Header ColHeaderModel2;

		/// <summary>
		/// Row Header Model of Grid 
		/// </summary>
		private SourceGrid2.VisualModels.Header RowHeaderModel;

		/// <summary>
		/// Column Header Behavior of Grid 
		/// </summary>
		private SourceGrid2.BehaviorModels.ColumnHeader ColumnBehavior;

		/// <summary>
		/// Resize behavior on the First Column of Grid
		/// </summary>
		private SourceGrid2.BehaviorModels.Resize FixedWidthBehavior;

		/// <summary>
		/// Browse behaviour of Grid
		/// </summary>
		private OriginalCmCustomBehavior BrowseLinkBehaviour;

		private SourceGrid2.DataModels.IDataModel m_CellEditor_CmName;
		
		/// <summary>
		/// Plain style for odd data rows.
		/// </summary>
		private SourceGrid2.VisualModels.Common m_VisualProperties;

		/// <summary>
		/// Tinted style for even data rows.
		/// </summary>
		private SourceGrid2.VisualModels.Common m_VisualProperties1;

		/// <summary>
		/// Right-aligned style for the numeric columns on odd rows.
		/// </summary>
		private SourceGrid2.VisualModels.Common m_VisualProperties2;

		/// <summary>
		/// Right-aligned, tinted style for the numeric columns on even rows.
		/// </summary>
		private SourceGrid2.VisualModels.Common m_VisualProperties3;

		/// <summary>
		/// Column 2 style for odd rows. It is applied only where the name cell does not span column
		/// 2.
		/// </summary>
		private SourceGrid2.VisualModels.Common m_VisualProperties4;

		private SourceGrid2.VisualModels.Common m_VisualProperties5;

		private OriginalCM.CellColumnTemplate[] _deviceCMColHeader;

		private CellVirtual[] _deviceCMColData;

		/// <summary>
		/// Color of title area (Separation Line).
		/// </summary>
		private Color _titleBkColor							= Color.FromArgb(231, 237, 246);

		/// <summary>
		/// Represents the default Fixed columns of the grid 
		/// </summary>
		private int _fixedCols			= 0;

		/// <summary>
		/// Holds the 99 slot arrays shown by the virtual slot grid. FillCmList writes them to the
		/// list file.
		/// </summary>
		private DeviceCMData _deviceCMData;

		/// <summary>
		/// Represents the device CM grid on the form
		/// </summary>
		private SourceGrid2.GridVirtual grdDeviceCM;

		/// <summary>
		/// Represents the initial folder for the Original CM
		/// </summary>
		private string _cmDialogInitialDir					= string.Empty;

		public DeviceCMData DCMData
		{ 
			get
			{
				return _deviceCMData;
			}
		}

		public System.Drawing.Point OriginalCmMousePos
		{
			get
			{
				return grdOriginalCM.PointToClient(Control.MousePosition);
			}
		}

		public System.Drawing.Point DeviceCmMousePos
		{
			get
			{
				return grdDeviceCM.PointToClient(Control.MousePosition);
			}
		}

		public SourceGrid2.Grid OriginalCmGrid
		{ 
			get
			{ 
				return grdOriginalCM;
			}
		}

		public GridVirtual DeviceCmGrid
		{ 
			get
			{ 
				return grdDeviceCM;
			}
		}

		public ContextMenu OriginalCmContextMenu
		{
			get
			{
				return mnuOriginalCmCntxtMenu;
			}
		}

		public ContextMenu DeviceCmContextMenu
		{
			get
			{
				return mnuDeviceCmCntxtMenu;
			}
		}

		public MenuItem OriginalCmDeleteMenuItem
		{
			get
			{
				return mnuOCMDel;
			}
		}

		public MenuItem DeviceCmDeleteMenuItem
		{
			get
			{
				return mnuDCMDel;
			}
		}

		public SourceGrid2.VisualModels.Common VisualProperties4
		{
			get
			{
				return m_VisualProperties4;
			}
		}

		public SourceGrid2.VisualModels.Common VisualProperties5
		{
			get
			{
				return m_VisualProperties5;
			}
		}
		private System.Windows.Forms.MenuItem mnuDCMDel;
		private System.Windows.Forms.MenuItem mnuOCMBrowse;
		private System.Windows.Forms.MenuItem mnuOCMDel;
		private System.Windows.Forms.Label lblOCM;
		private System.Windows.Forms.Label lblDCM;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private ControlListView driveTiles;
		private System.Windows.Forms.Button btnPlayer;

		#endregion

		private System.ComponentModel.IContainer components;

		#region constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="wFrame">The frame on which the form gets parented to</param>
		public OriginalCM(Frame wFrame)
		{
			InitializeComponent();
			lblTitle.BackColor = _titleBkColor;
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OriginalCM));
			this.grdOriginalCM = new SourceGrid2.Grid();
			this.mnuOriginalCmCntxtMenu = new System.Windows.Forms.ContextMenu();
			this.mnuOCMBrowse = new System.Windows.Forms.MenuItem();
			this.mnuOCMDel = new System.Windows.Forms.MenuItem();
			this.mnuBrowse = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.mnuDeviceCmCntxtMenu = new System.Windows.Forms.ContextMenu();
			this.mnuDCMDel = new System.Windows.Forms.MenuItem();
			this.mnuDeviceCmDelete = new System.Windows.Forms.MenuItem();
			this.lstLog = new System.Windows.Forms.ListBox();
			this.lblOriginalCm = new System.Windows.Forms.Label();
			this.lblDeviceCm = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblLog = new System.Windows.Forms.Label();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.mnuOutput = new System.Windows.Forms.ContextMenu();
			this.mnuClearOutput = new System.Windows.Forms.MenuItem();
			this.grdDeviceCM = new SourceGrid2.GridVirtual();
			this.lblOCM = new System.Windows.Forms.Label();
			this.lblDCM = new System.Windows.Forms.Label();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.driveTiles = new Framework.Controls.ControlListView.ControlListView();
			this.btnPlayer = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// grdOriginalCM
			// 
			resources.ApplyResources(this.grdOriginalCM, "grdOriginalCM");
			this.grdOriginalCM.AutoSizeMinHeight = 10;
			this.grdOriginalCM.AutoSizeMinWidth = 10;
			this.grdOriginalCM.AutoStretchColumnsToFitWidth = false;
			this.grdOriginalCM.AutoStretchRowsToFitHeight = false;
			this.grdOriginalCM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdOriginalCM.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdOriginalCM.CustomSort = false;
			this.grdOriginalCM.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdOriginalCM.GridToolTipActive = true;
			this.grdOriginalCM.Name = "grdOriginalCM";
			this.grdOriginalCM.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			// 
			// mnuOriginalCmCntxtMenu
			// 
			this.mnuOriginalCmCntxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.mnuOCMBrowse,
																									this.mnuOCMDel});
			resources.ApplyResources(this.mnuOriginalCmCntxtMenu, "mnuOriginalCmCntxtMenu");
			// 
			// mnuOCMBrowse
			// 
			resources.ApplyResources(this.mnuOCMBrowse, "mnuOCMBrowse");
			this.mnuOCMBrowse.Index = 0;
			// 
			// mnuOCMDel
			// 
			resources.ApplyResources(this.mnuOCMDel, "mnuOCMDel");
			this.mnuOCMDel.Index = 1;
			// 
			// mnuBrowse
			// 
			resources.ApplyResources(this.mnuBrowse, "mnuBrowse");
			this.mnuBrowse.Index = -1;
			this.mnuBrowse.Click += new System.EventHandler(this.mnuBrowse_Click);
			// 
			// mnuDelete
			// 
			resources.ApplyResources(this.mnuDelete, "mnuDelete");
			this.mnuDelete.Index = -1;
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// mnuDeviceCmCntxtMenu
			// 
			this.mnuDeviceCmCntxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.mnuDCMDel});
			resources.ApplyResources(this.mnuDeviceCmCntxtMenu, "mnuDeviceCmCntxtMenu");
			// 
			// mnuDCMDel
			// 
			resources.ApplyResources(this.mnuDCMDel, "mnuDCMDel");
			this.mnuDCMDel.Index = 0;
			// 
			// mnuDeviceCmDelete
			// 
			resources.ApplyResources(this.mnuDeviceCmDelete, "mnuDeviceCmDelete");
			this.mnuDeviceCmDelete.Index = -1;
			// 
			// lstLog
			// 
			resources.ApplyResources(this.lstLog, "lstLog");
			this.lstLog.Name = "lstLog";
			// 
			// lblOriginalCm
			// 
			resources.ApplyResources(this.lblOriginalCm, "lblOriginalCm");
			this.lblOriginalCm.Name = "lblOriginalCm";
			// 
			// lblDeviceCm
			// 
			resources.ApplyResources(this.lblDeviceCm, "lblDeviceCm");
			this.lblDeviceCm.Name = "lblDeviceCm";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.BackColor = System.Drawing.SystemColors.GrayText;
			this.lblTitle.Name = "lblTitle";
			// 
			// lblLog
			// 
			resources.ApplyResources(this.lblLog, "lblLog");
			this.lblLog.Name = "lblLog";
			// 
			// btnSelect
			// 
			resources.ApplyResources(this.btnSelect, "btnSelect");
			this.btnSelect.BackColor = System.Drawing.Color.White;
			this.btnSelect.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.UseVisualStyleBackColor = false;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.BackColor = System.Drawing.Color.White;
			this.btnExport.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnExport.Name = "btnExport";
			this.btnExport.UseVisualStyleBackColor = false;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// mnuOutput
			// 
			this.mnuOutput.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuClearOutput});
			resources.ApplyResources(this.mnuOutput, "mnuOutput");
			// 
			// mnuClearOutput
			// 
			resources.ApplyResources(this.mnuClearOutput, "mnuClearOutput");
			this.mnuClearOutput.Index = 0;
			this.mnuClearOutput.Click += new System.EventHandler(this.mnuClearOutput_Click);
			// 
			// grdDeviceCM
			// 
			resources.ApplyResources(this.grdDeviceCM, "grdDeviceCM");
			this.grdDeviceCM.AutoSizeMinHeight = 10;
			this.grdDeviceCM.AutoSizeMinWidth = 10;
			this.grdDeviceCM.AutoStretchColumnsToFitWidth = false;
			this.grdDeviceCM.AutoStretchRowsToFitHeight = false;
			this.grdDeviceCM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdDeviceCM.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdDeviceCM.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdDeviceCM.GridToolTipActive = true;
			this.grdDeviceCM.Name = "grdDeviceCM";
			this.grdDeviceCM.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			// 
			// lblOCM
			// 
			resources.ApplyResources(this.lblOCM, "lblOCM");
			this.lblOCM.Name = "lblOCM";
			// 
			// lblDCM
			// 
			resources.ApplyResources(this.lblDCM, "lblDCM");
			this.lblDCM.Name = "lblDCM";
			// 
			// notifyIcon1
			// 
			resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
			// 
			// driveTiles
			// 
			resources.ApplyResources(this.driveTiles, "driveTiles");
			this.driveTiles.AutoAdjustHeight = false;
			this.driveTiles.AutoResize = false;
			this.driveTiles.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.driveTiles.HorizontalSpacing = 5;
			this.driveTiles.ItemHeight = 72;
			this.driveTiles.ItemHorverColor = System.Drawing.Color.Snow;
			this.driveTiles.ItemNormalColor = System.Drawing.Color.White;
			this.driveTiles.ItemSelectionColor = System.Drawing.Color.Blue;
			this.driveTiles.ItemWidth = 150;
			this.driveTiles.Name = "driveTiles";
			this.driveTiles.NormalColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.driveTiles.Selected = false;
			this.driveTiles.SelectedColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
			this.driveTiles.Title = "Control List View";
			this.driveTiles.VerticleSpacing = 5;
			// 
			// btnPlayer
			// 
			resources.ApplyResources(this.btnPlayer, "btnPlayer");
			this.btnPlayer.BackColor = System.Drawing.Color.White;
			this.btnPlayer.ForeColor = System.Drawing.Color.Black;
			this.btnPlayer.Name = "btnPlayer";
			this.btnPlayer.UseVisualStyleBackColor = false;
			this.btnPlayer.Click += new System.EventHandler(this.btnPlayer_Click);
			// 
			// OriginalCM
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnPlayer);
			this.Controls.Add(this.driveTiles);
			this.Controls.Add(this.lblDCM);
			this.Controls.Add(this.lblOCM);
			this.Controls.Add(this.grdOriginalCM);
			this.Controls.Add(this.grdDeviceCM);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.lblLog);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lstLog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OriginalCM";
			this.Load += new System.EventHandler(this.OriginalCM_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#region event handlers

		/// <summary>
		/// Called when the OriginalCM form is shown.This method invokes additional private methods to perform additional form initializations.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void OriginalCM_Load(object sender, EventArgs e)
		{
			try
			{
				this.Text = AppUtil.GetMessage("ID_OCM_ORIGINALCM");
				this.lblOCM.Text = AppUtil.GetMessage("ID_OCM_ORIGINALCM");
				this.lblDCM.Text = AppUtil.GetMessage("ID_OCM_DEVICECM");
				btnSelect.Text = AppUtil.GetMessage("ID_OCM_SEL");
				btnExport.Text = AppUtil.GetMessage("ID_OCM_EXPORT");
				lblLog.Text = AppUtil.GetMessage("ID_OCM_LOG");
				mnuDCMDel.Text = AppUtil.GetMessage("ID_OCM_DEL");
				mnuOCMDel.Text = AppUtil.GetMessage("ID_OCM_DEL");
				mnuOCMBrowse.Text = AppUtil.GetMessage("ID_OCM_BROWSE");
				mnuClearOutput.Text = AppUtil.GetMessage("ID_OCM_CLEAR");
				mnuDeviceCmCntxtMenu.Popup += new EventHandler(mnuDeviceCmCntxtMenu_Popup);
				mnuOriginalCmCntxtMenu.Popup += new EventHandler(mnuOriginalCmCntxtMenu_Popup);

				//Initialize the Timer event for Timer object
				tmrEnableScreen.Interval = _enableScreenTimerInterval;
				tmrEnableScreen.Tick += new EventHandler(this.tmrEnableScreen_Tick);

				this.Resize += new EventHandler(this.OriginalCm_Resize);
				// Controls stay disabled while the grids and tiles are built, and are re-enabled
				// below.
				EnableScreen(false);
				// The Clear item stays hidden until the first log line is written.
				mnuOutput.MenuItems.Remove(mnuClearOutput);

				//Additional Initializations
				InitializeOriginalCmGrid();
				InitializeDeviceCmGrid();
				InitializeDriveTiles();
				InitializeOutputList();

				//Initializing Button
				btnPlayer.Top = btnSelect.Top;

				EnableScreen(true);
				// The Edit menu is disabled while this form is open. OnClose enables it again.
				AppUtil.GetMainForm().DisableEditMenu(true);
				SetDirty(false);

				// The form height is set so that the log list ends just below the export button,
				// the label and the gap between them.
				this.Height = btnExport.Bottom + lstLog.Height + lblLog.Height + (lblLog.Top - btnExport.Bottom);
				AutoScroll = true;
				this.SelectGridRow(ref this.grdOriginalCM, 1);

			}
			catch(Exception ex)
			{	
				HandleException(ex);
			}
		}

		/// <summary>
		/// Called when "Browse" menu item is clicked.This method invokes BrowseCmFiles to perform Browse operation.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuOCMBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				BrowseCmFiles();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Called when "Delete" menu item is clicked.This method invokes DeleteCmFromLibrary to delete the selected rows from the original CM library .
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuOCMDel_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteCmFromLibrary(true);
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Called when "DeleteFromCmList" menu item is clicked.This method invokes DeleteFromCmList to delete from CM list.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuDCMDel_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteFromCmList();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Called when "DriveList" tile is changed.This method get info about all wave files in DriveList.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="eve">The selected tile item.</param>
		private void driveTiles_SelectedIndexChanged(object sender, TileListItem eve)
		{
			try 
			{
				if(eve == null)
				{
					return;
				}
				string[] deviceItems;
				string path = driveTiles.SelectedItem.Title + _deviceCmDir;
				if(!Directory.Exists(path))
				{
					deviceItems = new string[0];
					btnPlayer.Enabled = false;
				}
				else
				{
					DirectoryInfo iDir = new DirectoryInfo(path);
					string wildCard = _cmWild;
                    deviceItems = Directory.GetFiles(iDir.FullName, wildCard);
					if (deviceItems.Length >= 1)
					{
						btnPlayer.Enabled = true;
					}
					else
					{
						btnPlayer.Enabled = false;
					}
				}

				//The following code will disable all controls in form and displays the "Busy" message on status bar.
				EnableScreen(false);
				//Initialize DeviceCmData to empty strings
				for(int inx = 0; inx < grdDeviceCM.RowsCount - 1; inx++)
				{
					_deviceCMData.CM.SetValue(string.Empty, inx);
					_deviceCMData.NoChannel.SetValue(string.Empty, inx);
					_deviceCMData.SampFreq.SetValue(string.Empty, inx);
					_deviceCMData.CMFormat.SetValue(string.Empty, inx);
				}
				int totalFile = 0;
				for(int inx = 0; inx < deviceItems.Length; inx++)
				{
					//Get the File Information
					FileInfo fileInfo = new FileInfo(deviceItems[inx]);
					string fileName	= fileInfo.Name.Replace("CH", string.Empty);
					fileName		= fileName.Replace(fileInfo.Extension, string.Empty);
					int fileItem;
					try
					{
						// Drive files are named CH00nnn0.jav, with nnn the 1-based slot. Removing
						// "CH" and the extension leaves digits such as "000050", and 50 / 10 - 1 =
						// 4 is the array index of slot 5. A name that does not parse as a number
						// is skipped and not counted.
						fileItem	= int.Parse(fileName) / 10 - 1; // Convert to Index (array)
					}
					catch
					{
						continue;
					}
					// Only indices 0 to 98 map to a slot, because the grid has one header row and
					// 99 slot rows. A file whose number falls outside that range is ignored and
					// not counted as imported.
					if(fileItem >= 0 && fileItem < grdDeviceCM.RowsCount - 1)
					{
						_deviceCMData.CM.SetValue(fileInfo.Name.Substring(0, fileInfo.Name.IndexOf('.')), fileItem);
						totalFile ++;
						string fileFullPath = fileInfo.FullName;
						if(!fileInfo.Name.Equals(string.Empty))
						{
							uint time = 0, riff_size = 0, format = 0, sub_chunk1_size = 0;
							uint sample_per_sec = 0;
							uint data_chunk = 0, sub_chunk2_size = 0;
							uint num_ch = 0, format_type = 0;
							RiffMgr.GetRiffInfo(fileFullPath,
								ref riff_size, ref time, ref num_ch, ref data_chunk, ref sub_chunk1_size,
								ref sub_chunk2_size, ref format, ref format_type, ref sample_per_sec);
							_deviceCMData.NoChannel.SetValue(num_ch.ToString(), fileItem);
							float frequency = (float)sample_per_sec / _sampleFreqUnit;
							string freqStr = string.Format("{0}{1}", frequency, _sampleFreqUnitSuffix);
							_deviceCMData.SampFreq.SetValue(freqStr, fileItem);
							if(format == _format1)
								_deviceCMData.CMFormat.SetValue(AppUtil.GetMessage("ID_OCM_LPC"), fileItem);
							else if(format == _format2)
								_deviceCMData.CMFormat.SetValue(AppUtil.GetMessage("ID_OCM_ULAW"), fileItem);
							else
								_deviceCMData.CMFormat.SetValue(string.Empty, fileItem);
						}
						else // if file is empty 
						{
							_deviceCMData.NoChannel.SetValue(string.Empty, fileItem);
							_deviceCMData.SampFreq.SetValue(string.Empty, fileItem);
							_deviceCMData.CMFormat.SetValue(string.Empty, fileItem);
						}
					}
				}
				DisplayLog(string.Format(AppUtil.GetMessage("ID_OCM_IMPORTED"),totalFile));

				// Set Screen to Enabled
				EnableScreen(true);
				grdDeviceCM.Refresh();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}
		
		/// <summary>
		/// The context menu for the device CM is popped up. This method decides whether the CM's from the device CM can be deleted.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuDeviceCmCntxtMenu_Popup(object sender, EventArgs e)
		{
			bool enable = false;
			try
			{
				// The Delete item is rebuilt on every popup, so it appears only when at least one
				// selected slot holds a name. The row index is reduced by one because row 0 is the
				// header.
				if(mnuDeviceCmCntxtMenu.MenuItems.Contains(this.mnuDCMDel))
				{
					mnuDeviceCmCntxtMenu.MenuItems.Remove(this.mnuDCMDel);
				}
				for(int i = 0; i < grdDeviceCM.Selection.SelectedRows.Length; i++)
				{
					int selRowIndex = grdDeviceCM.Selection.SelectedRows[i].Index - 1;
					if((selRowIndex >= 0) &&
						(DCMData.CM.GetValue(selRowIndex).ToString() != string.Empty))
					{
						enable = true;
						break;
					}
				}
				if(enable)
				{
					mnuDeviceCmCntxtMenu.MenuItems.Add(this.mnuDCMDel);
				}
			}
			catch(Exception ex)
			{
				HandleException(ex);
				return;
			}
		}
		
		/// <summary>
		/// The context menu for the Original CM is popped up.This method decides whether the CM's from the Original CM can be deleted
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuOriginalCmCntxtMenu_Popup(object sender, EventArgs e)
		{
			bool enable = false;
			try
			{
				// The same rule applies to the library: a blank name marks the "*" placeholder,
				// which cannot be deleted.
				if(mnuOriginalCmCntxtMenu.MenuItems.Contains(this.mnuOCMDel))
				{
					mnuOriginalCmCntxtMenu.MenuItems.Remove(this.mnuOCMDel);
				}
				for(int i = 0; i < this.grdOriginalCM.Selection.SelectedRows.Length; i++)
				{
					int selRowIndex = this.grdOriginalCM.Selection.SelectedRows[i].Index;
					if(grdOriginalCM[selRowIndex, 1].Value.ToString() != string.Empty)
					{
						enable = true;
						break;
					}
				}
				if(enable)
				{
					mnuOriginalCmCntxtMenu.MenuItems.Add(this.mnuOCMDel);
				}
			}
			catch(Exception ex)
			{
				HandleException(ex);
				return;
			}
		}
		#endregion

		#region IProjectEditor Member Functions
		/// <summary>
		/// Returns the status of DirtyFrom specification.
		/// </summary>
		/// <returns>Returns the value of DirtyForm</returns>
		protected override bool OnIsDirty()
		{
			return DirtyForm;
		}

		/// <summary>
		/// Saves data in OriginalCM to relevant file.
		/// </summary>
		/// <returns>Returns True if succeed, False otherwise.</returns>
		protected override bool OnSave()
		{
			try
			{
				bool ret = true;
				CMListFile cmfile = GetCMFile();

				// Fill in the cm list from the device cm
				ret = FillCmList(ref cmfile);
				if (ret == false)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_OCM_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_OCM_FILE"));
					return ret;
				}

				// save cmlist to the file

				ret = cmfile.Save();
				if (ret == false)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_OCM_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_OCM_FILE"));
					return ret;
				}
				// The flag is cleared only after the file is saved. Failures return false with the
				// flag still set.
				SetDirty(false);	// after save the file , need to set to false...
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
			// After a handled exception the method still returns true, so callers cannot tell it
			// apart from a successful save.
			return true;
		}
		#endregion

		#region IView Member Functions
		/// <summary>
		/// Closes the OriginalCm form.
		/// </summary>
		protected override void OnClose()
		{
			try
			{
				AppUtil.GetMainForm().DisableEditMenu(false);
				Close();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		#endregion

		#region SubscribingView Member Functions
		/// <summary>
		/// The Original CM form responds to the forms communication event by enabling the screen.
		/// </summary>
		protected override void OnCommunication_Event()
		{
			try
			{
				EnableScreen(true);
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}
		#endregion

		#region IConfiguationEditor Member Functions
		/// <summary>
		/// Updates the Original Cm form whenever the connection is explicitly modified.
		/// </summary>
		protected override void OnDeviceChanged()
		{
			try
			{
				UpdateDriveList();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Provides functionality to update the drive list.Adds a new Tile List Item.
		/// </summary>
		private void UpdateDriveList()
		{
			ArrayList arr = AppUtil.GetDriveList();
			TileListItem newItem;
			// The first entry from GetDriveList is never shown, so the tile count is kept at the
			// list count minus one. Tiles are added or removed as needed and then relabelled in
			// order.
			if(driveTiles.Count < arr.Count - 1)
			{
				for(int i = driveTiles.Count; i < arr.Count - 1; i ++)
				{
					newItem			= new TileListItem();
					driveTiles.Add(newItem);
				}
			}
			if(driveTiles.Count > arr.Count - 1)
			{
				for(int i = (driveTiles.Count - 1); i >= arr.Count - 1; i --)
				{
					driveTiles.RemoveAt(i);
				}
			}
			int count	= 0;
			bool first	= true;
			foreach(DriveInfo item in arr)
			{
				if(first)
				{
					first	= false;
					continue;
				}
				driveTiles[count].Title			= item.Letter;
				driveTiles[count].Description	= item.Name;
				driveTiles[count].Footer		= string.Empty;
				count ++;
			}
			if(driveTiles[0] != null)
			{
				driveTiles[0].Selected		= true;
			}
			driveTiles.Select();
			driveTiles.Focus();
		}
		#endregion

		/// <summary>
		/// Called when "Browse" menu item is clicked.This method invokes BrowseCmFiles to perform Browse operation. 
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				BrowseCmFiles();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Called when "Select" button is clicked.This method Imports the CM files to the CM library and update the Grid .
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void btnSelect_Click(object sender, EventArgs e)
		{
			try
			{
				// Nothing happens when no library row is selected.
				if (grdOriginalCM.Selection.SelectedRows.Length == 0)
				{
					return;
				}

				// This assumes a row is selected in the slot grid. Its index counts the header
				// row, so slot currentRow - 1 is the first target.
				int currentRow = grdDeviceCM.Selection.SelectedRows[0].Index;
				int count = 0;

				// Selected library rows fill consecutive slots, and this check counts every
				// selected row, including the placeholder. For example, current row 98 with three
				// rows selected gives 101 > 100, so only the message is shown and no slot changes.
				if (currentRow + grdOriginalCM.Selection.SelectedRows.Length > grdDeviceCM.RowsCount)
				{
					int moveStep = grdOriginalCM.Selection.SelectedRows.Length;
					if(moveStep > (this.grdOriginalCM.RowsCount - 1))
					{
						moveStep = (this.grdOriginalCM.RowsCount - 1);
					}
					string cm = this.grdOriginalCM[moveStep, 1].DisplayText;
					if(cm.Equals(string.Empty))
					{
						moveStep--;
					}
					MessageBox.Show(AppUtil.GetMessage("MSG_OCM_CM_OVERFLOW"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				//The following code will disable all controls in form and displays the "Busy" message on status bar.
				EnableScreen(false);

				for (int i = 0; i < grdOriginalCM.Selection.SelectedRows.Length; i++)
				{
					bool selected=false;
					if((grdOriginalCM.Selection.SelectedRows[i].Index != 0) &&!(this.grdOriginalCM[grdOriginalCM.Selection.SelectedRows[i].Index,1].DisplayText=="")) 
					{

						//To check selected file name is existing in Device List...

						for(int j=0;j<grdDeviceCM.RowsCount-1;j++)
						{
						
							// A library row counts as already placed when its text equals a slot
							// name plus ".jav". That row is then skipped, with a message.
							if((this.grdOriginalCM[grdOriginalCM.Selection.SelectedRows[i].Index,1].DisplayText)==(this.DCMData.CM.GetValue(j).ToString()+_cmEncodedFileExt))
							{
								MessageBox.Show(string.Format(AppUtil.GetMessage("MSG_OCM_ALREADY_SELECTED"), this.DCMData.CM.GetValue(j).ToString()), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
								selected=true;
								break;
							}
						}
						if (!selected)
						{
							// check whether there are items in destination
							if((DCMData.CM.GetValue(currentRow-1).ToString()!=string.Empty))
							{	
								// Answering No skips this library row without advancing the target
								// slot, so the next selected row is offered the same slot.
								DialogResult dr= MessageBox.Show(String.Format(AppUtil.GetMessage("MSG_OCM_CM_REPLACE"), currentRow),
									AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if(dr==DialogResult.No)
								{
									continue;
								}
							}

							count++;
							SetDirty(true);

							// The name and the channel, rate and format texts are taken from
							// library columns 1, 4, 5 and 6.
							this.DCMData.CM.SetValue(this.grdOriginalCM[this.grdOriginalCM.Selection.SelectedRows[i].Index, 1].DisplayText, currentRow - 1);
							this.DCMData.NoChannel.SetValue(this.grdOriginalCM[this.grdOriginalCM.Selection.SelectedRows[i].Index, 4].DisplayText, currentRow - 1);
							this.DCMData.SampFreq.SetValue(this.grdOriginalCM[this.grdOriginalCM.Selection.SelectedRows[i].Index, 5].DisplayText, currentRow - 1);
							this.DCMData.CMFormat.SetValue(this.grdOriginalCM[this.grdOriginalCM.Selection.SelectedRows[i].Index, 6].DisplayText, currentRow - 1);

							// The selection moves down only while a slot exists below the current
							// one.
							if((currentRow + 1) != grdDeviceCM.RowsCount)
							{
								SelectGridRow(ref grdDeviceCM, currentRow + 1);
							}
							currentRow++;
						}
					}
				}
				DisplayLog(String.Format(AppUtil.GetMessage("MSG_OCM_CM_LIST_UPDATED"), count));
				DisplayLog(AppUtil.GetMessage("ID_OCM_READY"));
				btnSelect.Focus();
				EnableScreen(true);
				grdDeviceCM.Refresh();
			}
			catch (Exception ex)
			{
				HandleException(ex);
				EnableScreen(true);
				grdDeviceCM.Refresh();
			}

		}

		/// <summary>
		/// This method deletes the CM from Cm list based on selection.
		/// </summary>
		internal void DeleteFromCmList()
		{
			int selRowIndex = 0;
			int[] rowItems = new int[grdDeviceCM.Selection.SelectedRows.Length];
			if (rowItems.Length == 0)
			{
				return;
			}

			//The following code will disable all controls in form and displays the "Busy" message on status bar.
			EnableScreen(false);
			MessageBoxEx msgBox = new MessageBoxEx();
			msgBox.Title = AppUtil.ApplicationName;
        
			Boolean keepConfirm=false;
			int counter=0;
        
			// The selected row indexes are copied first because SelectGridRow clears the grid
			// selection inside the loop below. Reading SelectedRows there would see a changing
			// selection.
			for (int i = 0; i < rowItems.Length; i++)
			{
				rowItems[i] = grdDeviceCM.Selection.SelectedRows[i].Index;
			}
			string cm = String.Empty;
			for (int i = 0; i < rowItems.Length; i++)
			{
				selRowIndex = rowItems[i] - 1;
				if(selRowIndex >= 0)
				{
					if(selRowIndex < grdDeviceCM.RowsCount - 1)
					{
						SelectGridRow(ref grdDeviceCM, selRowIndex + 1);
					}
					cm = DCMData.CM.GetValue(selRowIndex).ToString();
					if(!(cm == string.Empty))
					{
						string path = driveTiles.SelectedItem.Title + _deviceCmDir + @"\" + cm + _cmEncodedFileExt ;
						// Dialog answers work as follows. Cancel stops the run, No skips this
						// slot, Yes clears this slot and asks again for the next one, and OK
						// clears this slot and every later selected slot without asking again.
						if(!keepConfirm)
						{
							msgBox.Message = string.Format(AppUtil.GetMessage("MSG_DEL_CNFRM_CM_LIST"), cm);
							DialogResult result = msgBox.ShowDialog();
							if(result == DialogResult.Cancel)
							{
								break;
							}
							else if(result == DialogResult.No)
							{
								continue;
							}
							else if(result == DialogResult.Yes)
							{
								keepConfirm=false;
								if (File.Exists(path))
								{
									File.Delete(path);
								}
							}
							else if (result == DialogResult.OK)
							{
								keepConfirm=true;
								if (File.Exists(path))
								{
									File.Delete(path);
								}
							}
						}
						else
						{
							if (File.Exists(path))
							{
								File.Delete(path);
							}
						}
						DCMData.CM.SetValue(string.Empty, selRowIndex);
						DCMData.NoChannel.SetValue(string.Empty, selRowIndex);
						DCMData.SampFreq.SetValue(string.Empty, selRowIndex);
						DCMData.CMFormat.SetValue(string.Empty, selRowIndex);
						if(selRowIndex + 2 < grdDeviceCM.RowsCount)
						{
							grdDeviceCM.Rows[selRowIndex + 2].Focus();
						}
						counter++;
						DisplayLog(string.Format(AppUtil.GetMessage("MSG_OCM_CM_LIST_FILE_DELETE"), cm));
						if (selRowIndex < grdDeviceCM.RowsCount - 1)
						{
							SelectGridRow(ref grdDeviceCM, selRowIndex + 1);
						}
					}
				}
			}
			DisplayLog(String.Format(AppUtil.GetMessage("MSG_OCM_CM_LIST_DELETE"), counter));
			DisplayLog(AppUtil.GetMessage("ID_OCM_READY"));
			// Focus ends on the last row the loop selected, because each SelectGridRow call
			// replaces the selection.
			SelectGridRow(ref grdDeviceCM, grdDeviceCM.Selection.SelectedRows[0].Index);
			EnableScreen(true);
			grdDeviceCM.Refresh();

		}

		/// <summary>
		/// Called when "Delete" menu item is clicked.This method invokes DeleteFromCmList to delete the CM files from ComdList .
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuDeviceCmDelete_Click(object sender, EventArgs e)
		{
			try
			{
				// start deleting...
				DeleteFromCmList();
			}
			catch (Exception ex)
			{
				HandleException(ex);

				// Set Screen to Enabled
				EnableScreen(true);
			}
		}

		/// <summary>
		/// Called when "Delete" menu item is clicked.This method invokes DeleteCmFromLibrary to delete the CM files from Cm Library .
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuDelete_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteCmFromLibrary(true);
				// Set Screen to Enabled
				EnableScreen(true);
			}
			catch (Exception ex)
			{
				HandleException(ex);
				// Set Screen to Enabled
				EnableScreen(true);
			}
		}

		/// <summary>
		/// This method deletes the CM files from the CM library based on the selection.
		/// </summary>
		/// <param name="deleteRow">
		/// if set to <c>true</c> [delete row].
		/// </param>
		internal bool DeleteCmFromLibrary(bool deleteRow)
		{
			int selRowIndex = 0;
			string cm=string.Empty;
			string prjPath = AppUtil.GetFolderSettings().CMLib;

			RowInfo[] rowItems;
			//For Deleting rows
			if (deleteRow)
			{
				rowItems = new RowInfo[this.grdOriginalCM.Selection.SelectedRows.Length];
			}
			//For updating the focused row only.
			else
			{
				rowItems = new RowInfo[1];
			}

			if (rowItems.Length == 0)
			{
				return true;
			}

			// The rows are captured before the loop for the same reason: SelectGridRow inside the
			// loop clears the selection these rows come from.
			for (int i = 0; i < rowItems.Length; i++)
			{
				if (deleteRow)
				{
					rowItems[i] = this.grdOriginalCM.Selection.SelectedRows[i];
				}
				else
				{
					rowItems[i] = this.grdOriginalCM.FocusRow;
				}
			}

			//The following code will disable all controls in form and displays the "Busy" message on status bar.
			if (deleteRow)
			{
				EnableScreen(false);
			}
			MessageBoxEx msgBox = new MessageBoxEx();
			msgBox.Title = AppUtil.ApplicationName;
        
			Boolean keepConfirm=false;
			int counter=0;

			for (int j = 0; j < rowItems.Length; j++)
			{
				selRowIndex = rowItems[j].Index;

				// Row 0 is the header row and is never deleted.
				if(selRowIndex != 0) // no need to delete the header
				{
					if (selRowIndex < this.grdOriginalCM.RowsCount)
					{
						SelectGridRow(ref this.grdOriginalCM, selRowIndex);
					}
					cm = this.grdOriginalCM[selRowIndex, 1].DisplayText;
					// A blank name marks the "*" placeholder row. Reaching it ends the whole run
					// and returns true, so later selected rows are not processed.
					if (cm == "")
					{
						EnableScreen(true);
						return true;
					}
					string oldPath = prjPath + "\\" + this.grdOriginalCM[selRowIndex, 1];

					// A missing library file also ends the run and returns true. Rows already
					// handled stay deleted.
					if (!File.Exists(oldPath))
					{
						this.DisplayLog(String.Format(AppUtil.GetMessage("ERR_OCM_FILE_NOT_FOUND"), oldPath));
						this.grdOriginalCM.Focus();
						EnableScreen(true);
						return true;
					}
			
					if(deleteRow)
					{
						// Dialog answers follow the same rules as the slot list: Cancel stops, No
						// skips this file, Yes deletes it and asks again, and OK deletes it and
						// all remaining files without asking. With deleteRow false, no dialog is
						// shown.
						if (!keepConfirm)
						{
							msgBox.Message = string.Format(AppUtil.GetMessage("MSG_DEL_CNFRM_CM_LIB"), cm);
							DialogResult result = msgBox.ShowDialog();
							if(result == DialogResult.Cancel)
							{
								break;
							}
							else if(result == DialogResult.No)
							{
								continue;
							}
							else if(result == DialogResult.Yes)
							{
								keepConfirm=false;
							}
							else if (result == DialogResult.OK)
							{
								keepConfirm=true;
							}
						}
					}

					FileAttributes fileAttrs = File.GetAttributes(oldPath);
					// File.Delete throws UnauthorizedAccessException on a read-only file, so the
					// read-only attribute is cleared before deleting.
					if ((fileAttrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						File.SetAttributes(oldPath, fileAttrs & ~FileAttributes.ReadOnly);
					}

					File.Delete(oldPath);

					if (deleteRow)
					{
						// Removing a row shifts the rows below it up by one. Each of them is
						// renumbered and restyled for its new parity, and the last row keeps its
						// "*" label.
						grdOriginalCM.Rows.Remove(selRowIndex);
						SelectGridRow(ref grdOriginalCM, selRowIndex);
						for (int i = selRowIndex; i < grdOriginalCM.RowsCount; i ++) 
						{
							if(grdOriginalCM.RowsCount - 1 == i)
							{
								grdOriginalCM[i, 0].Value = "*";
							} 
							else 
							{
								grdOriginalCM[i, 0].Value = i;
							}
							if (i % 2 == 1)
							{
								grdOriginalCM[i, 1].VisualModel = this.m_VisualProperties;
								// Column 2 gets its own style only where the name cell does not
								// span it.
								if(grdOriginalCM[i, 1].ColumnSpan == 1)
								{
									grdOriginalCM[i, 2].VisualModel = this.m_VisualProperties4;
								}
								grdOriginalCM[i, 3].VisualModel = this.m_VisualProperties2;
								grdOriginalCM[i, 4].VisualModel = this.m_VisualProperties2;
								grdOriginalCM[i, 5].VisualModel = this.m_VisualProperties2;
								grdOriginalCM[i, 6].VisualModel = this.m_VisualProperties;
							}
							else
							{
								grdOriginalCM[i, 1].VisualModel = this.m_VisualProperties1;
								if(grdOriginalCM[i, 1].ColumnSpan == 1)
								{
									grdOriginalCM[i, 2].VisualModel = this.m_VisualProperties5;
								}
								grdOriginalCM[i, 3].VisualModel = this.m_VisualProperties3;
								grdOriginalCM[i, 4].VisualModel = this.m_VisualProperties3;
								grdOriginalCM[i, 5].VisualModel = this.m_VisualProperties3;
								grdOriginalCM[i, 6].VisualModel = this.m_VisualProperties1;
							}
						}
						
					}
					counter++;
					DisplayLog(String.Format(AppUtil.GetMessage("MSG_OCM_CM_LIB_FILE_DELETE"), cm));
					grdOriginalCM.Focus();

				}
			}
			DisplayLog(string.Format(AppUtil.GetMessage("MSG_OCM_CM_LIB_DELETE"), counter));
			DisplayLog(AppUtil.GetMessage("ID_OCM_READY"));
			SelectGridRow(ref this.grdOriginalCM, this.grdOriginalCM.Selection.SelectedRows[0].Index);
			EnableScreen(true);
			return true;
		}

		/// <summary>
		/// Connects the PC to the device.
		/// </summary>
		/// <returns>This method returns True on success, False otherwise.</returns>
		private bool ConnectToDevice()
		{
			try
			{
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_CONNECTING");
				string err = "";
				PortSettings ps = AppUtil.GetConfig().GetPortSettings();
				long result = AppUtil.GetCommunication().Connect(ps.ComPort, (uint)ps.TransmissionRate, (uint)ps.DataBits,
					ps.GetStopBit_uint(), ps.GetParity_uint(), ps.GetFlowControl_uint(), 0, 0, ref err);
				// Any result other than 200 counts as a failed connection. The error text goes to
				// the status bar and the log.
				if (result != 200)
				{
					AppUtil.MDIForm.StatusBar.Text = err;
					DisplayLog(err);
					return false;
				}
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");				
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
			}
			return false;
		}

		/// <summary>
		/// This method send wave file to the device
		/// </summary>
		/// <param name="srcFile">WaveFile to be send</param>
		/// <param name="destFile">Waverefile</param>
		/// <param name="errMessage">error message</param>
		/// <returns>This method returns True on success, False otherwise.</returns>
		private bool SendFile(string srcFile, string destFile, ref string errMessage)
		{
			try
			{
				string err = "";
				Communication comm = AppUtil.GetCommunication();
				// 200 is the only result treated as success. Otherwise the reported text is passed
				// back for the log.
				if (200 != comm.SendFile(srcFile, ref err))
				{
					errMessage = err;
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
			}
			return false;
		}

		/// <summary>
		/// Called when "ExportButton" button is clicked.This method Export all CM's to the Device connected to pc.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void btnExport_Click(object sender, EventArgs e)
		{
			try
			{
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_EXPORT");
				// Unsaved slot changes must be saved before exporting. Answering No cancels the
				// export.
				if(DirtyForm)
				{
					DialogResult result= MessageBox.Show(AppUtil.GetMessage("ID_OCM_SAVE_EXPORT"),
						AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if(result == DialogResult.Yes)
						this.OnSave();
					else
					{
						MessageBox.Show(AppUtil.GetMessage("ID_OCM_EXPORT_CANCEL"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
						DisplayLog(AppUtil.GetMessage("ID_OCM_EXPORT_CANCEL"));
						btnExport.Focus();
						return;
					}
				}
				if(this.driveTiles.SelectedItem == null)
				{
					this.DisplayLog(AppUtil.GetMessage("MSG_OCM_NO_DEVICE"));
					btnExport.Focus();
					MessageBox.Show(AppUtil.GetMessage("MSG_OCM_SEL_DEVICE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				// A tile whose title equals the ID_OCM_DEVICE text stands for the serial
				// connection. Any other tile title is treated as a drive path.
				if(driveTiles.SelectedItem.Title != AppUtil.GetMessage("ID_OCM_DEVICE"))
				{
					if(!Directory.Exists(driveTiles.SelectedItem.Title + "\\"))
					{
						MessageBox.Show(AppUtil.GetMessage("MSG_OCM_NO_DRIVE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					string cmLibPath = AppUtil.GetFolderSettings().CMLib;
					string tempCM = AppUtil.GetActiveProject().GetProjectFile().ProjectPath + _tempDir;
					string driveCM = driveTiles.SelectedItem.Title + _deviceCmDir;
					// Export is refused when the library folder is the drive's CHIME folder,
					// because encoded files would be written into the folder the sources are read
					// from.
					if(cmLibPath.Equals(driveCM))
					{
						this.DisplayLog(AppUtil.GetMessage("MSG_OCM_DRIVE_SAME"));
						btnExport.Focus();
						MessageBox.Show(AppUtil.GetMessage("MSG_OCM_DRIVE_SAME"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					//Disable all controls in form and displays the "Busy" message on status bar.
					EnableScreen(false);
					DisplayLog(AppUtil.GetMessage("MSG_OCM_EXPORTING"));
					btnExport.Focus();
					string[] lstSrc = new string[grdDeviceCM.RowsCount];
					string[] lstDrive = new string[grdDeviceCM.RowsCount];
					string[] lstTemp = new string[grdDeviceCM.RowsCount];
					string fileNameHeader = string.Empty;
					int pos = 0;
					// pos advances with i on both branches, so lstSrc[i] always belongs to slot i
					// + 1 and empty slots stay null. The arrays hold one more entry than there are
					// slots, and that last entry is never filled.
					for(int i = 0; i < grdDeviceCM.RowsCount - 1; i ++)
					{
						if(this.DCMData.CM.GetValue(i).ToString() != string.Empty)
						{
							lstSrc[pos ++] = cmLibPath + "\\" + this.DCMData.CM.GetValue(i).ToString();
						}
						else
						{
							lstSrc[pos ++] = null;
							continue;
						}
						// The slot number is i + 1 written as three digits, so slot 5 becomes
						// CH000050.jav. The drive scan reverses this mapping when it reads the
						// files back.
						fileNameHeader = "\\" + string.Format(_encodedFileName, (i + 1));
						lstDrive[i] = driveCM + fileNameHeader;
						lstTemp[i] = tempCM + fileNameHeader;
					}
					// The TMP folder under the project path is created if it is missing.
					// Directory.CreateDirectory does not fail when the folder already exists.
					Directory.CreateDirectory(tempCM);
					if(!Directory.Exists(driveCM))
					{
						this.DisplayLog(AppUtil.GetMessage("MSG_OCM_NO_DRIVE"));
						btnExport.Focus();
						MessageBox.Show(AppUtil.GetMessage("MSG_OCM_NO_DRIVE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						EnableScreen(true);
						return;
					}
					int totalExported = 0;
					for(int i = 0; i < lstSrc.Length; i ++)
					{
						if(lstSrc[i] != null)
						{
							AppUtil.DoEvents();
							// On the drive branch a source missing from the library is skipped
							// without a log line. The serial branch logs it.
							if (!File.Exists(lstSrc[i]))
							{
								btnExport.Focus();
								continue;
							}
							DisplayLog(String.Format(AppUtil.GetMessage("MSG_OCM_EXPORTING_FILE"), lstSrc[i], lstDrive[i]));
							btnExport.Focus();
							// Each source is first encoded into the project TMP folder, and only
							// the encoded file goes to the target. A result of zero or less from
							// EncodeWAV marks the source as unusable, and it is skipped.
							if (RiffMgr.EncodeWAV(lstSrc[i], lstTemp[i]) <= 0)
							{
								DisplayLog(String.Format(AppUtil.GetMessage("ERR_OCM_CORRUPT_FILE"), lstSrc[i]));
								btnExport.Focus();
								continue;
							}
							try
							{
								// A file with the same slot name on the drive is overwritten. Any
								// copy failure is reported as a full device, and the temporary
								// file is removed on both paths.
								File.Copy(lstTemp[i], lstDrive[i], true);
							}
							catch
							{
								DisplayLog(String.Format(AppUtil.GetMessage("MSG_OCM_DEVICE_FULL"), lstSrc[i]));
								btnExport.Focus();
								File.Delete(lstTemp[i]);
								continue;
							}
							File.Delete(lstTemp[i]);
							totalExported ++;
						}
					}
					DisplayLog(String.Format(AppUtil.GetMessage("MSG_OCM_EXPORTED"), totalExported.ToString()));
					btnExport.Focus();
					// The screen is re-enabled by the timer tick once the message loop runs again.
					tmrEnableScreen.Start();
				}
				else
				{
					string cmLibPath = AppUtil.GetFolderSettings().CMLib;
					string tempCM = AppUtil.GetActiveProject().GetProjectFile().ProjectPath + _tempDir;
					string driveCM = driveTiles.SelectedItem.Title + _deviceCmDir;

					if(cmLibPath.Equals(driveCM))
					{
						this.DisplayLog(AppUtil.GetMessage("MSG_OCM_DRIVE_SAME"));
						btnExport.Focus();
						MessageBox.Show(AppUtil.GetMessage("MSG_OCM_DRIVE_SAME"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					//Disable all controls in form and displays the "Busy" message on status bar.
					EnableScreen(false);

					DisplayLog(AppUtil.GetMessage("MSG_OCM_EXPORTING"));
					btnExport.Focus();

					string[] lstSrc = new string[grdDeviceCM.RowsCount];
					string[] lstDrive = new string[grdDeviceCM.RowsCount];
					string[] lstTemp = new string[grdDeviceCM.RowsCount];
					string fileNameHeader = string.Empty;
					int pos = 0;
					for(int i = 0; i < grdDeviceCM.RowsCount - 1; i ++)
					{
						if(this.DCMData.CM.GetValue(i).ToString() != string.Empty)
						{
							// The serial branch appends ".wav" to the slot name when locating the
							// source. The drive branch uses the slot name as it stands.
							lstSrc[pos ++] = cmLibPath + "\\" + this.DCMData.CM.GetValue(i).ToString() + _cmFileExt;
						}
						else
						{
							lstSrc[pos ++] = null;
							continue;
						}
						fileNameHeader = "\\" + string.Format(_encodedFileName, (i + 1));
						lstDrive[i] = driveCM + fileNameHeader;
						lstTemp[i] = tempCM + fileNameHeader;
					}
					// The connection is opened after the file list is built. On failure the screen
					// is re-enabled and nothing is sent.
					if(!ConnectToDevice())
					{
						EnableScreen(true);
						return;
					}

					Directory.CreateDirectory(tempCM);
					int totalExported = 0;
					for(int i = 0; i < lstSrc.Length; i ++)
					{
						if(lstSrc[i] != null)
						{
							AppUtil.DoEvents();
							if(!File.Exists(lstSrc[i]))
							{
								this.DisplayLog(String.Format(AppUtil.GetMessage("ERR_OCM_FILE_NOT_FOUND"), lstSrc[i]));
								btnExport.Focus();
								continue;
							}
							DisplayLog(String.Format(AppUtil.GetMessage("MSG_OCM_EXPORTING_FILE"), lstSrc[i], ""));
							btnExport.Focus();
							//encode and send wav file
							if (RiffMgr.EncodeWAV(lstSrc[i], lstTemp[i]) <= 0)
							{
								DisplayLog(String.Format(AppUtil.GetMessage("ERR_OCM_CORRUPT_FILE"), lstSrc[i]));
								btnExport.Focus();
								continue;
							}
							string errMessage = string.Empty;
							if(!SendFile(lstTemp[i], "", ref errMessage))
							{
								DisplayLog(lstSrc[i] + " : " + errMessage);
								btnExport.Focus();
								File.Delete(lstTemp[i]);
							}
							else
							{
								File.Delete(lstTemp[i]);
								totalExported ++;
							}
						}
					}
					DisplayLog(String.Format(AppUtil.GetMessage("MSG_OCM_EXPORTED"), totalExported.ToString()));
					btnExport.Focus();
					tmrEnableScreen.Start();
				}
				// The selected drive is rescanned after export. This replaces the in-memory slot
				// list with what is now on that drive.
				driveTiles_SelectedIndexChanged(sender, driveTiles.SelectedItem);
			}
			catch(Exception ex)
			{
				EnableScreen(true);
				HandleException(ex);
			}
		}

		/// <summary>
		/// Called when "ClearOutput" menu item is clicked.This method Clears all lists in the outputbox.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void mnuClearOutput_Click(object sender, EventArgs e)
		{
			try
			{
				lstLog.Items.Clear();
				mnuOutput.MenuItems.Remove(this.mnuClearOutput);
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}
		#region Timer Functions

		/// <summary>
		/// Called when the counter reaches the interval.This method stops the timer and enables controls in OriginalCM form.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void tmrEnableScreen_Tick(object sender, EventArgs e)
		{
			EnableScreen(true);
			// The timer is stopped on its first tick, so each Start re-enables the screen exactly
			// once.
			tmrEnableScreen.Stop();
		}

		#endregion
		/// <summary>
		/// Called when Player button is clicked.This method invokes Player tool 
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void btnPlayer_Click(object sender, EventArgs e)
		{
			string driveName = driveTiles.SelectedItem.Title;
			// The grid row minus one is the slot index. Without a slot name, the player starts
			// with no argument.
			string fileName	= (string)DCMData.CM.GetValue(grdDeviceCM.Selection.SelectedRows[0].Index - 1);
			System.Diagnostics.ProcessStartInfo proc = new System.Diagnostics.ProcessStartInfo();
			System.Diagnostics.Process exe = new System.Diagnostics.Process();
			try
			{
				Cursor = Cursors.WaitCursor;
				// With UseShellExecute false, this relative path resolves against the current
				// working directory.
				proc.FileName = @".\PA_D_FilePlayer.exe";
				if(fileName != string.Empty)
				{
					proc.Arguments = driveName + _deviceCmDir + @"\" + fileName + _cmEncodedFileExt;
				}
				proc.CreateNoWindow = true;
				proc.UseShellExecute = false;
				exe = System.Diagnostics.Process.Start(proc);
			}
			catch(Exception ex)
			{
				// Failures here are written to the log file only and are not shown to the user.
				ErrorLog.Write(LogType.FILE, "MYDEBUG:" + ex.Message);
			}
			finally
			{
				Cursor = Cursors.Default;
				exe.Dispose();
			}
		}
		
		#region Local Functions

		/// <summary>
		/// Provides functionality to Initialize the OriginalCm grid.this method dimensions the grid, creates the columns and its respective default headers.
		/// </summary>
		private void InitializeOriginalCmGrid()
		{
			// Set the all the labels top based on the Title bar
			lblDCM.Top = lblTitle.Bottom + 5;
			lblOCM.Top = lblTitle.Bottom + 5;
         			
			// Initialize the grid properties
			grdOriginalCM.ContextMenuStyle = ContextMenuStyle.CellContextMenu;
			grdOriginalCM.ContextMenu = mnuOriginalCmCntxtMenu;
			mnuOCMBrowse.Click += new EventHandler(mnuOCMBrowse_Click);
			mnuOCMDel.Click += new EventHandler(mnuOCMDel_Click);
			if(mnuOriginalCmCntxtMenu.MenuItems.Contains(mnuOCMDel))
			{
				mnuOriginalCmCntxtMenu.MenuItems.Remove(mnuOCMDel);
			}
			// Initialize the grid Labels
			lblOriginalCm.Top = lblTitle.Bottom + 5;
			this.grdOriginalCM.Top = lblOriginalCm.Bottom;
			// The grid takes 40 percent of the current form height, for example 240 pixels on a
			// 600-pixel form. The resize handler recomputes it the same way.
			this.grdOriginalCM.Height = (int)(this.Height/100f*_gridHeightPercent);		//Forty Percent of form height
         			
			// Initializing the button
			int height = (this.grdOriginalCM.Top + this.grdOriginalCM.Height /2) - (this.btnSelect.Height /2);
			btnSelect.Top = height;

			// Setting the Rows and columns
			grdOriginalCM.AutoScroll = false;
			grdOriginalCM.RowsCount = 1;	
			grdOriginalCM.ColumnsCount = _originalCMColCount;
			grdOriginalCM.FixedRows = this._fixedRows;
			grdOriginalCM.FixedColumns = this._fixedCols;
         		
			// Initializing the grid : row and columns type
			grdOriginalCM.Selection.SelectionMode = GridSelectionMode.Row;
			grdOriginalCM.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			// Column 0 reuses the value 40, so the number column is 40 pixels wide. The column
			// resize code subtracts that same 40.
			grdOriginalCM.Columns[0].Width = _gridHeightPercent;
			grdOriginalCM.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalCM.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalCM.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalCM.Columns[4].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalCM.Columns[5].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalCM.Columns[6].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

			//Allow general multi selection in grid
			this.grdOriginalCM.Selection.EnableMultiSelection = true;
         		
			// Declare Visual Model for the cell for Data Cells
			this.m_VisualProperties = new SourceGrid2.VisualModels.Common(false);
			this.m_VisualProperties1 = new SourceGrid2.VisualModels.Common(false);
			this.m_VisualProperties1.BackColor = Color.FromArgb(237, 243, 254);
			this.m_VisualProperties2 = new SourceGrid2.VisualModels.Common(false);
			this.m_VisualProperties2.TextAlignment = ContentAlignment.MiddleRight;
			this.m_VisualProperties3 = new SourceGrid2.VisualModels.Common(false);
			this.m_VisualProperties3.BackColor = Color.FromArgb(237, 243, 254);
			this.m_VisualProperties3.TextAlignment = ContentAlignment.MiddleRight;
			this.m_VisualProperties4 = new SourceGrid2.VisualModels.Common(false);
			this.m_VisualProperties5 = new SourceGrid2.VisualModels.Common(false);
         				
			//Declare Visual Model for the cell for Column Header Cells
			this.ColHeaderModel	= new SourceGrid2.VisualModels.Header(false);
			this.ColHeaderModel.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			this.ColHeaderModel.TextAlignment = ContentAlignment.MiddleLeft;
			this.ColHeaderModel1	= new SourceGrid2.VisualModels.Header(false);
			this.ColHeaderModel1.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			this.ColHeaderModel1.TextAlignment = ContentAlignment.MiddleRight;
			this.ColHeaderModel2	= new SourceGrid2.VisualModels.Header(false);
			this.ColHeaderModel2.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			this.ColHeaderModel2.TextAlignment = ContentAlignment.MiddleCenter;
         					
			//Specify the Visual Model to Corner and Row Header Cells
			this.RowHeaderModel	= new SourceGrid2.VisualModels.Header(false);
			this.RowHeaderModel.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
			this.RowHeaderModel.TextAlignment = ContentAlignment.MiddleCenter;
         			
			//Set column size not allowed to change...
			this.FixedWidthBehavior = new SourceGrid2.BehaviorModels.Resize(CellResizeMode.None);
         			
			//Set Column as Default fixed settings 
			this.ColumnBehavior = new SourceGrid2.BehaviorModels.ColumnHeader(false, null, null, this.FixedWidthBehavior, null, null);
			// One behavior instance is shared by every library cell and holds a reference back to
			// this form.
			this.BrowseLinkBehaviour					= new OriginalCmCustomBehavior();
			this.BrowseLinkBehaviour.OriginalCmRef		= this;

			//set data type and mode for the edit cell
			this.m_CellEditor_CmName = SourceGrid2.Utility.CreateDataModel(typeof(string));
			this.m_CellEditor_CmName.EditableMode = EditableMode.Focus | EditableMode.F2Key | EditableMode.SingleClick;
			
			// Setting the cell with values
			grdOriginalCM[0, 0] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_NO"), ColHeaderModel2, ColumnBehavior);
			grdOriginalCM[0, 0].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			grdOriginalCM[0, 1] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_ORIGINALCM"), ColHeaderModel, ColumnBehavior);
			// The name header spans columns 1 and 2, matching the name cells below it.
			grdOriginalCM[0, 1].ColumnSpan = 2;
			grdOriginalCM[0, 1].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			grdOriginalCM[0, 3] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_TIME"), ColHeaderModel1, ColumnBehavior);
			grdOriginalCM[0, 3].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			grdOriginalCM[0, 4] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_CHNL"), ColHeaderModel1, ColumnBehavior);
			grdOriginalCM[0, 4].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			grdOriginalCM[0, 5] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_SAMPFREQ"), ColHeaderModel1, ColumnBehavior);
			grdOriginalCM[0, 5].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			grdOriginalCM[0, 6] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_FORMAT"), ColHeaderModel1, ColumnBehavior);
			grdOriginalCM[0, 6].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			
			// Set Delete not available for blank CM
			if(mnuOriginalCmCntxtMenu.MenuItems.Contains(mnuDelete))
				mnuOriginalCmCntxtMenu.MenuItems.Remove(mnuDelete);

			//Initialize the data
			string prjPath = AppUtil.GetFolderSettings().CMLib;
			DirectoryInfo dirInfo = new DirectoryInfo(prjPath);
			if(!dirInfo.Exists)
			{
				// Without a library folder, the grid keeps only its header row and no files are
				// listed.
				MessageBox.Show(AppUtil.GetMessage("ERR_OCM_NO_LIB"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				DisplayLog(AppUtil.GetMessage("ERR_OCM_NO_LIB"));
				if(mnuOriginalCmCntxtMenu.MenuItems.Contains(mnuBrowse))
					mnuOriginalCmCntxtMenu.MenuItems.Remove(mnuBrowse);
				return;
			}
			FileInfo[] files = dirInfo.GetFiles("**");
			string[] lstOrig = new string[files.Length];
			int cntr = 1;
			// The loop runs one step past the last file to build the trailing "*" placeholder row.
			// cntr is the grid row and steps back for every skipped file, so rows stay contiguous.
			// For example, files a.wav, b.txt and c.wav give row 1 a.wav, row 2 c.wav and row 3
			// "*".
			for(int i = 1; i < files.Length + 2; i ++, cntr ++)
			{
				if(i < files.Length + 1)
				{
					// The extension test is case-sensitive, so a file ending in ".WAV" is not
					// listed.
					if(!files[i - 1].Extension.Equals(_cmFileExt) && !files[i - 1].Extension.Equals(_cmEncodedFileExt))
					{
						cntr --;
						continue;
					}
					lstOrig[i - 1] = files[i - 1].Name;
					if(!WAVFileHeaderValidation(files[i - 1].FullName))
					{
						cntr --;
						continue;
					}

				}
				this.grdOriginalCM.RowsCount ++;
				if(i == files.Length + 1)
                    grdOriginalCM[cntr, 0] = new SourceGrid2.Cells.Real.Header("*", RowHeaderModel, FixedWidthBehavior);
				else
                    grdOriginalCM[cntr, 0] = new SourceGrid2.Cells.Real.Header(cntr, RowHeaderModel, FixedWidthBehavior);
                grdOriginalCM[cntr, 0].Behaviors.Add(BrowseLinkBehaviour);
				if(i == files.Length + 1)
					grdOriginalCM[cntr, 1] = new SourceGrid2.Cells.Real.Cell("");
				else
					grdOriginalCM[cntr, 1] = new SourceGrid2.Cells.Real.Cell(lstOrig[i - 1]);
				// Like the header, the name cell spans columns 1 and 2, so column 2 has no cell of
				// its own in these rows.
				grdOriginalCM[cntr, 1].ColumnSpan = 2;
				grdOriginalCM[cntr, 1].Behaviors.Add(BrowseLinkBehaviour);        

				//Get the file Information...
				if(i == files.Length + 1)
					grdOriginalCM[cntr, 3] = new SourceGrid2.Cells.Real.Cell("");
				else
				{
					int duration = RiffMgr.GetWAVPlayTime(files[i - 1].FullName);
					// The play time is in milliseconds and is rounded to the nearest second. For
					// example, 61499 ms gives 61 s, shown as 01 minutes 01 seconds, and 61500 ms
					// gives 62 s.
					int secs = (duration + (_durationUnit/2)) / _durationUnit;
					int mins = secs / 60;
					secs = secs % 60;
					string playTime = string.Format("{0:00}{1} {2:00}{3}", mins, AppUtil.GetMessage("ID_STG_MINS"), secs, AppUtil.GetMessage("ID_STG_SECS"));
					grdOriginalCM[cntr,3] = new SourceGrid2.Cells.Real.Cell(playTime);
				}
				grdOriginalCM[cntr, 3].Behaviors.Add(BrowseLinkBehaviour);
				uint time = 0, riff_size = 0, format = 0, sub_chunk1_size = 0;
				uint sample_per_sec = 0;
				uint data_chunk = 0, sub_chunk2_size = 0;
				uint num_ch = 0, format_type = 0;
				// The placeholder row has no file, so its header is not read.
				if(i != files.Length + 1)
					RiffMgr.GetRiffInfo(files[i - 1].FullName,
						ref riff_size, ref time, ref num_ch, ref data_chunk, ref sub_chunk1_size,
						ref sub_chunk2_size, ref format, ref format_type, ref sample_per_sec);
				if(i == files.Length + 1)
					grdOriginalCM[cntr, 4] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				else
					grdOriginalCM[cntr, 4] = new SourceGrid2.Cells.Real.Cell(num_ch);
				grdOriginalCM[cntr, 4].Behaviors.Add(BrowseLinkBehaviour);
				if(i == files.Length + 1)
					grdOriginalCM[cntr, 5] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				else
				{
					float frequency = (float)sample_per_sec / _sampleFreqUnit;
					string freqStr = string.Format("{0}{1}", frequency, _sampleFreqUnitSuffix);
					grdOriginalCM[cntr, 5] = new SourceGrid2.Cells.Real.Cell(freqStr);
				}
                grdOriginalCM[cntr, 5].Behaviors.Add(BrowseLinkBehaviour);
				if(i == files.Length + 1)
					grdOriginalCM[cntr, 6] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				else if(format == _format1)
					grdOriginalCM[cntr, 6] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_OCM_LPC"));
				else if(format == _format2)
					grdOriginalCM[cntr, 6] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_OCM_ULAW"));
				else
					grdOriginalCM[cntr, 6] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				grdOriginalCM[cntr, 6].Behaviors.Add(BrowseLinkBehaviour);
				// Odd rows use the plain styles and even rows the tinted ones. Row deletion and
				// AddEmptyLastRow use the same parity, so the stripes stay aligned after rows are
				// added or removed.
				if(cntr % 2 == 1)
				{
					grdOriginalCM[cntr, 1].VisualModel = this.m_VisualProperties;
					grdOriginalCM[cntr, 3].VisualModel = this.m_VisualProperties2;
					grdOriginalCM[cntr, 4].VisualModel = this.m_VisualProperties2;
					grdOriginalCM[cntr, 5].VisualModel = this.m_VisualProperties2;
					grdOriginalCM[cntr, 6].VisualModel = this.m_VisualProperties;
				}
				else
				{
					grdOriginalCM[cntr, 1].VisualModel = this.m_VisualProperties1;
					grdOriginalCM[cntr, 3].VisualModel = this.m_VisualProperties3;
					grdOriginalCM[cntr, 4].VisualModel = this.m_VisualProperties3;
					grdOriginalCM[cntr, 5].VisualModel = this.m_VisualProperties3;
					grdOriginalCM[cntr, 6].VisualModel = this.m_VisualProperties1;
				}
			}
			ResizeOCMColumns();
			SelectGridRow(ref grdOriginalCM, 1);
		}

		/// <summary>
		/// Initializes the device CMgrid.this method initializes the device grid properties and creates the columns with their respective header Properties
		/// </summary>
		private void InitializeDeviceCmGrid()
		{
			//Set the Context Menu For the Device CM
			grdDeviceCM.ContextMenuStyle = ContextMenuStyle.CellContextMenu;
			grdDeviceCM.ContextMenu = mnuDeviceCmCntxtMenu;
			mnuDCMDel.Click += new EventHandler(mnuDCMDel_Click);
			if(mnuDeviceCmCntxtMenu.MenuItems.Contains(mnuDCMDel))
			{
				mnuDeviceCmCntxtMenu.MenuItems.Remove(mnuDCMDel);
			}
			//Set the Grid Properties
			lblDeviceCm.Top				= lblTitle.Bottom + 5;
			grdDeviceCM.Top				= lblDeviceCm.Bottom;
			this.grdDeviceCM.Height = (int)(this.Height/100f*_gridHeightPercent);		//Forty Percent of form height	

			//Allow multi selection in grid
			grdDeviceCM.Selection.EnableMultiSelection = true;

			//Set the DeviceCmData
			_deviceCMData = new DeviceCMData(_deviceCMRowCount);
			grdDeviceCM.GettingCell += new PositionEventHandler(grdDeviceCM_GettingCell);
			grdDeviceCM.FixedRows = this._fixedRows;
			grdDeviceCM.FixedColumns = this._fixedCols;			
			// The grid is sized to one header row plus 99 slot rows, with five columns. The data
			// arrays are indexed by grid row minus one.
			grdDeviceCM.Redim(_deviceCMRowCount + this._fixedRows, _deviceCMColCount);
			grdDeviceCM.Selection.SelectionMode = GridSelectionMode.Row;
			this._deviceCMColHeader = new CellColumnTemplate[_deviceCMColCount];
			this._deviceCMColData = new CellVirtual[_deviceCMColCount];
			grdDeviceCM.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceCM.Columns[0].Width = _gridHeightPercent;
			grdDeviceCM.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceCM.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceCM.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceCM.Columns[4].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

			//Set Default Column Headers
			this._deviceCMColHeader[0] = new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_NO"));
			this._deviceCMColHeader[0].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			this._deviceCMColHeader[0].Behaviors.Add(this.ColumnBehavior);
			this._deviceCMColHeader[0].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceCMColHeader[0].TextAlignment = ContentAlignment.MiddleCenter;

			this._deviceCMColData[0] = new CellDataTemplate(this._deviceCMData.SNo, typeof(int));
			this._deviceCMColData[0].TextAlignment = ContentAlignment.MiddleCenter;
			this._deviceCMColData[0].VisualModel = SourceGrid2.VisualModels.Header.RowHeader;
			this._deviceCMColData[0].Behaviors.Add(new SourceGrid2.BehaviorModels.Button());
			this._deviceCMColData[0].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceCMColData[0].EnableEdit	= false;
			this._deviceCMColHeader[1] = new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_DEVICECM"));
			this._deviceCMColHeader[1].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			this._deviceCMColHeader[1].Behaviors.Add(this.ColumnBehavior);
			this._deviceCMColHeader[1].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceCMColHeader[1].TextAlignment = ContentAlignment.MiddleLeft;
			this._deviceCMColData[1] = new CellDataTemplate(this._deviceCMData.CM, typeof(string));
			this._deviceCMColData[1].TextAlignment = ContentAlignment.MiddleLeft;
			this._deviceCMColData[1].EnableEdit	= false;
			this._deviceCMColHeader[2] = new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_CHNL"));
			this._deviceCMColHeader[2].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			this._deviceCMColHeader[2].Behaviors.Add(this.ColumnBehavior);
			this._deviceCMColHeader[2].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceCMColHeader[2].TextAlignment = ContentAlignment.MiddleRight;
			this._deviceCMColData[2] = new CellDataTemplate(this._deviceCMData.NoChannel, typeof(string));
			this._deviceCMColData[2].TextAlignment = ContentAlignment.MiddleRight;
			this._deviceCMColData[2].EnableEdit	= false;
			this._deviceCMColHeader[3] = new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_SAMPFREQ"));
			this._deviceCMColHeader[3].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			this._deviceCMColHeader[3].TextAlignment = ContentAlignment.MiddleRight;
			this._deviceCMColHeader[3].Behaviors.Add(this.ColumnBehavior);
			this._deviceCMColHeader[3].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceCMColData[3] = new CellDataTemplate(this._deviceCMData.SampFreq, typeof(string));
			this._deviceCMColData[3].TextAlignment = ContentAlignment.MiddleRight;
			this._deviceCMColData[3].EnableEdit	= false;
			this._deviceCMColHeader[4] = new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_FORMAT"));
			this._deviceCMColHeader[4].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
			this._deviceCMColHeader[4].Behaviors.Add(this.ColumnBehavior);
			this._deviceCMColHeader[4].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceCMColHeader[4].TextAlignment = ContentAlignment.MiddleLeft;
			this._deviceCMColData[4] = new CellDataTemplate(this._deviceCMData.CMFormat, typeof(string));
			this._deviceCMColData[4].TextAlignment = ContentAlignment.MiddleLeft;
			this._deviceCMColData[4].EnableEdit	= false;

			for(int inx = 0; inx < _deviceCMColCount; inx ++)
			{
				// Each data template gets a reference back to this form, which its Delete-key
				// handling relies on.
				this._deviceCMColData[inx].BindToGrid(grdDeviceCM);
				((CellDataTemplate)this._deviceCMColData[inx]).OCMRef = this;
				this._deviceCMColHeader[inx].BindToGrid(grdDeviceCM);
			}

			//Load DevicCMData From the File
			CMListFile cmFile = AppUtil.GetActiveProject().GetCMListFile();
			cmFile.Refresh();
			string category = _cmCategory;
			string fileItem = String.Empty;
            string cmKey = _cmKey;
			int totCount = _deviceCMRowCount;
			try
			{
				// If the stored count is missing or does not parse, the count from FileManagerUtil
				// is used instead. The slot arrays hold 99 entries, so a count above 99 makes
				// SetValue throw at slot 100.
				totCount = int.Parse(cmFile.CMList.GetValue(category, _cmCountKey));
			}
			catch
			{
				totCount = FileManagerUtil.PlayListChimeCount;
			}
            for (int i = 1; i <= totCount; i++)
            {
                    if (i <= totCount)
                        fileItem = cmFile.CMList.GetValue(category, string.Format(cmKey, i));
                    else
                        fileItem = String.Empty;
                    _deviceCMData.SNo.SetValue(i, i - 1);
                    _deviceCMData.CM.SetValue(fileItem, i-1);
                    // Channel, rate and format are filled in only when the named file exists in
                    // the library folder. Otherwise the slot keeps its name and shows blank
                    // details.
                    string cmFilePath = AppUtil.GetFolderSettings().CMLib + "\\" + fileItem;
                    if (!fileItem.Equals(String.Empty) && File.Exists(cmFilePath))
                    {
                        uint time = 0, riff_size = 0, format = 0, sub_chunk1_size = 0;
                        uint sample_per_sec = 0;
                        uint data_chunk = 0, sub_chunk2_size = 0;
                        uint num_ch = 0, format_type = 0;
                        RiffMgr.GetRiffInfo(cmFilePath,
                            ref riff_size, ref time, ref num_ch, ref data_chunk, ref sub_chunk1_size,
                            ref sub_chunk2_size, ref format, ref format_type, ref sample_per_sec);

                        _deviceCMData.NoChannel.SetValue(num_ch.ToString(), i - 1);
                        float frequency = (float)sample_per_sec / _sampleFreqUnit;
                        string freqStr = string.Format("{0}{1}", frequency, _sampleFreqUnitSuffix);
                        _deviceCMData.SampFreq.SetValue(freqStr, i - 1);

                        if (format == _format1)
                            _deviceCMData.CMFormat.SetValue(AppUtil.GetMessage("ID_OCM_LPC"), i - 1);
                        else if (format == _format2)
                            _deviceCMData.CMFormat.SetValue(AppUtil.GetMessage("ID_OCM_ULAW"), i - 1);
                        else
                            _deviceCMData.CMFormat.SetValue(string.Empty, i - 1);
                    }
                    else
                    {
                        _deviceCMData.NoChannel.SetValue(string.Empty, i - 1);
                        _deviceCMData.SampFreq.SetValue(string.Empty, i - 1);
                        _deviceCMData.CMFormat.SetValue(string.Empty, i - 1);
                    }
            }
			
			// Initialize the grid default rows
			ResizeDCMColumns();
			SelectGridRow(ref grdDeviceCM, 1);
		}
		
		/// <summary>
		/// Initializes the Drive Tiles.this method initializes the drive tiles with the drive lists.
		/// </summary>
		private void InitializeDriveTiles()
		{
			driveTiles.Top = grdOriginalCM.Bottom + _gridTileGap;
			btnExport.Top = driveTiles.Bottom + _exportTileGap;
			driveTiles.Title = "";
			driveTiles.SelectedColor = Color.FromArgb(230, 230, 230);
			driveTiles.NormalColor = Color.FromArgb(230, 230, 230);
			driveTiles.ItemWidth = 150;
			driveTiles.ItemSelectionColor = Color.Cornsilk;
			driveTiles.ItemHorverColor = Color.White;
			ArrayList arr = AppUtil.GetDriveList();
			TileListItem newItem;
			bool first	= true;
			// The first drive entry is skipped here too, matching UpdateDriveList.
			foreach(DriveInfo item in arr)
			{
				if(first)
				{
					first	= false;
					continue;
				}
				newItem			= new TileListItem();
				newItem.Title = item.Letter;
				newItem.Description		= item.Name;
				newItem.Footer			= string.Empty;
				driveTiles.Add(newItem);
			}
			driveTiles.SelectedIndexChanged += new SelectedIndexChangedEventHandler(driveTiles_SelectedIndexChanged);
			if(driveTiles[0] != null)
			{
				driveTiles[0].Selected		= true;
			}
			driveTiles.Focus();
			driveTiles.Select();
			driveTiles.Refresh();
		}
		
		/// <summary>
		/// Initializes the Output List that displays the logs.
		/// </summary>
		private void InitializeOutputList()
		{
			lstLog.ContextMenu	= mnuOutput;
			lstLog.Height = (int)(this.Height/100f*_listHeightPercent);				//22 Percent of form height
		}

		/// <summary>
		/// This method checks whether selected WavFile is valid 
		/// </summary>
		/// <param name="selectedFilePath">selected WavFile</param>
		/// <returns>This method returns True on success, False otherwise.</returns>
		private bool WAVFileHeaderValidation(string selectedFilePath)
		{
			bool retVal = true;
			uint riff_size=0, time = 0, format = 0, sub_chunk1_size = 0;
			uint sample_per_sec = 0;
			uint data_chunk = 0, sub_chunk2_size = 0;
			uint num_ch = 0, format_type = 0;
			
			// A failed header read does not return early. It falls through to the format test, so
			// such a file logs two lines and returns false.
			if(RiffMgr.GetRiffInfo(selectedFilePath,
				ref riff_size,ref time,ref num_ch,ref data_chunk,ref sub_chunk1_size,
				ref sub_chunk2_size,ref format,ref format_type,ref sample_per_sec) <= 0)
			{
				DisplayLog(String.Format(AppUtil.GetMessage("ERR_FILE_INFO_READ_FAILED"), selectedFilePath));
				retVal = false;
			}
			// Accepted sources are 44.1 kHz mono, or 22.05 kHz mono or stereo, each with format
			// code 1 or 7. These are the two codes the grids label with ID_OCM_LPC and
			// ID_OCM_ULAW. Rates are compared in kHz: 44100 / 1000 gives exactly 44.1f, while
			// 48000 gives 48 and is rejected.
			if ( ((_sampleFreq1.Equals(((float)sample_per_sec / _sampleFreqUnit))) && ((int)num_ch == _chNum1) && ((int)format == _format1)) || 
				((_sampleFreq1.Equals(((float)sample_per_sec / _sampleFreqUnit))) && ((int)num_ch == _chNum1) && ((int)format == _format2)) || 
				((_sampleFreq2.Equals(((float)sample_per_sec / _sampleFreqUnit))) && ((int)num_ch == _chNum1) && ((int)format == _format1)) || 
				((_sampleFreq2.Equals(((float)sample_per_sec / _sampleFreqUnit))) && ((int)num_ch == _chNum1) && ((int)format == _format2)) || 
				((_sampleFreq2.Equals(((float)sample_per_sec / _sampleFreqUnit))) && ((int)num_ch == _chNum2) && ((int)format == _format1)) ||
				((_sampleFreq2.Equals(((float)sample_per_sec / _sampleFreqUnit))) && ((int)num_ch == _chNum2) && ((int)format == _format2)))
			{
			}
			else
			{
				DisplayLog(String.Format(AppUtil.GetMessage("ERR_OCM_CORRUPT_FILE"), selectedFilePath));
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// Gets the CM File.
		/// </summary>
		/// <returns>Returns the CMfile</returns>
		private CMListFile GetCMFile()
		{
			CMListFile cmFile = AppUtil.GetActiveProject().GetCMListFile();
			cmFile.Refresh();
			return cmFile;
		}

		/// <summary>
		/// Fills in the CMList from the device CM .
		/// </summary>
		/// <param name="cmFile">The CMFile contains the Device CM List</param>
		/// <returns>This method returns True on success, False otherwise.</returns>
		private bool FillCmList(ref CMListFile cmFile)
		{
			bool ret = true;

			int chimeCount = _deviceCMRowCount;
			int totalCount = 0;

			totalCount = 1;
			// Replace each value in the CM.LST with the device CM
			for(int row = totalCount; row < chimeCount + 1 && ret != false; row ++)
			{
				// Each key from cm001 to cm099 is deleted and added again, and non-empty names get
				// the ".jav" extension. The loop stops at the first failure and returns false.
				ret = cmFile.CMList.DeleteValue(_cmCategory, String.Format(_cmKey, row));
				string rowItem;
				if(this._deviceCMData.CM.GetValue(row - 1).ToString() != string.Empty)
				{
						rowItem = this._deviceCMData.CM.GetValue(row - 1).ToString() + _cmEncodedFileExt;
				}
				else
				{
					rowItem = string.Empty;
				}
				ret = cmFile.CMList.AddValue(_cmCategory, String.Format(_cmKey, row), rowItem);
				if (ret == false)
				{
					break;
				}
			}

			if (ret == false)
			{
				return ret;
			}

			// Edit CM Count
			ret = cmFile.CMList.ModifyValue(_cmCategory, _cmCountKey, chimeCount.ToString());

			if(ret == false)
			{
				return ret;
			}
			return ret;
		}

		/// <summary>
		/// Adds an Empty row to the Grid.
		/// </summary>
		private void AddEmptyLastRow()
		{
			this.grdOriginalCM.RowsCount ++;
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 0] = new SourceGrid2.Cells.Real.Header("*" , this.RowHeaderModel, this.FixedWidthBehavior);
				// After the grid grows, the former placeholder row takes its row number and the
				// new last row becomes the "*" placeholder.
				grdOriginalCM[this.grdOriginalCM.RowsCount - 2, 0].Value = this.grdOriginalCM.RowsCount - 2;
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 0].Behaviors.Add(this.BrowseLinkBehaviour);
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 1] = new SourceGrid2.Cells.Real.Cell("");
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 1].ColumnSpan = 2;
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 1].Behaviors.Add(this.BrowseLinkBehaviour);        
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 3] = new SourceGrid2.Cells.Real.Cell("");
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 3].Behaviors.Add(this.BrowseLinkBehaviour);
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 4] = new SourceGrid2.Cells.Real.Cell("");
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 4].Behaviors.Add(this.BrowseLinkBehaviour);
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 5] = new SourceGrid2.Cells.Real.Cell("");
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 5].Behaviors.Add(this.BrowseLinkBehaviour);
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 6] = new SourceGrid2.Cells.Real.Cell("");
				grdOriginalCM[this.grdOriginalCM.RowsCount - 1, 6].Behaviors.Add(this.BrowseLinkBehaviour);
				// An even row count means the new last row has an odd index. It therefore gets the
				// plain style that odd rows use elsewhere.
				if((this.grdOriginalCM.RowsCount % 2) == 0)
				{
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 1].VisualModel = this.m_VisualProperties;
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 3].VisualModel = this.m_VisualProperties2;
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 4].VisualModel = this.m_VisualProperties2;
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 5].VisualModel = this.m_VisualProperties2;
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 6].VisualModel = this.m_VisualProperties;
				}
				else
				{
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 1].VisualModel = this.m_VisualProperties1;
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 3].VisualModel = this.m_VisualProperties3;
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 4].VisualModel = this.m_VisualProperties3;
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 5].VisualModel = this.m_VisualProperties3;
					grdOriginalCM[grdOriginalCM.RowsCount - 1, 6].VisualModel = this.m_VisualProperties1;
				}
		}

		#region Internal Functions

		/// <summary>
		/// Enable or disable the screen.If the Following method disables the screen,it will display the "Busy" message on the status bar.
		/// </summary>
		/// <param name="screenStatus">ScreenStatus wether true or false.</param>
		private void EnableScreen(bool screenStatus)
		{
			if (screenStatus)
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_READY");
			}
			else
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_BUSY");
			}
			// While busy, every control except the log list is disabled, so log lines stay
			// readable. The main form's menus and toolbar follow the same state.
			for (int i = 0; i < this.Controls.Count; i ++ )
			{
				if(this.Controls[i] != lstLog)
				{
					this.Controls[i].Enabled = screenStatus;
				}
			}
			AppUtil.GetMainForm().DisableFileMenu(!screenStatus);
			AppUtil.GetMainForm().DisableToolsMenu(!screenStatus);
			AppUtil.GetMainForm().DisableToolbar(!screenStatus);
			AppUtil.GetMainForm().EnableOLBar(screenStatus);
			if(screenStatus)
			{
				driveTiles.Enabled = true;
				Refresh();
			}
		}

		/// <summary>
		/// Displays the logs onto the OutputList
		/// </summary>
		/// <param name="itemToBeLogged">itemToBeLogged</param>
		private void DisplayLog(object itemToBeLogged)
		{
			// The Clear item is present only while the log holds lines. It is removed at load and
			// again when the log is cleared.
			if (!mnuOutput.MenuItems.Contains(mnuClearOutput))
			{
				mnuOutput.MenuItems.Add(mnuClearOutput);
			}
			// visibleLines is the list height divided by the item height, for example 130 / 13 =
			// 10. Once more lines exist than fit, each new line scrolls the list by one, so the
			// newest line stays in view.
			int visibleLines = (lstLog.Height / this.lstLog.ItemHeight);
			lstLog.Items.Add(itemToBeLogged);
			if(lstLog.TopIndex < (lstLog.Items.Count - visibleLines))
			{
				lstLog.TopIndex += 1;
			}
		}

		/// <summary>
		/// Resizes the Original CM Column.This method resizes the original CM grid column on the form resize if is a new size
		/// </summary>
		private void ResizeOCMColumns()
		{
			// When all rows fit in the grid height there is no vertical scroll bar, so 20 fewer
			// pixels are reserved (40 + 13 instead of 40 + 33). 40 matches column 0's width. For
			// example, at width 600 with all rows fitting, the name column gets (600 - 53) * 45 /
			// 100 = 246.
			if(grdOriginalCM.Rows[1].Height * grdOriginalCM.RowsCount < grdOriginalCM.Height)
			{
				grdOriginalCM.Columns[1].Width = ((grdOriginalCM.Width) - (40 + 13)) * 45 / 100;
				grdOriginalCM.Columns[2].Width = ((grdOriginalCM.Width) - (40 + 13)) * 12 / 100;
				grdOriginalCM.Columns[3].Width = ((grdOriginalCM.Width) - (40 + 13)) * 20 / 100;
				grdOriginalCM.Columns[4].Width = ((grdOriginalCM.Width) - (40 + 13)) * 26 / 100;
				grdOriginalCM.Columns[5].Width = ((grdOriginalCM.Width) - (40 + 13)) * 32 / 100;
				grdOriginalCM.Columns[6].Width = ((grdOriginalCM.Width) - (40 + 13)) * 23 / 100;
			}
			else
			{
				grdOriginalCM.Columns[1].Width = ((grdOriginalCM.Width) - (40 + 33)) * 45 / 100;
				grdOriginalCM.Columns[2].Width = ((grdOriginalCM.Width) - (40 + 33)) * 12 / 100;
				grdOriginalCM.Columns[3].Width = ((grdOriginalCM.Width) - (40 + 33)) * 20 / 100;
				grdOriginalCM.Columns[4].Width = ((grdOriginalCM.Width) - (40 + 33)) * 26 / 100;
				grdOriginalCM.Columns[5].Width = ((grdOriginalCM.Width) - (40 + 33)) * 32 / 100;
				grdOriginalCM.Columns[6].Width = ((grdOriginalCM.Width) - (40 + 33)) * 23 / 100;
			}
		}

		/// <summary>
		/// Resizes the Device CM Column.This method resizes the Device CM column on the form resize if is a new size
		/// </summary>
		private void ResizeDCMColumns()
		{
			// The slot grid uses the same kind of split, with 69 pixels taken off before the
			// percentages are applied.
			grdDeviceCM.Columns[1].Width = ((grdDeviceCM.Width) - (60 + 9)) * 56 / 100;
			grdDeviceCM.Columns[2].Width = ((grdDeviceCM.Width) - (60 + 9)) * 25 / 100;
			grdDeviceCM.Columns[3].Width = ((grdDeviceCM.Width) - (60 + 9)) * 36 / 100;
			grdDeviceCM.Columns[4].Width = ((grdDeviceCM.Width) - (60 + 9)) * 23 / 100;
		}
		#endregion
		/// <summary>
		/// Gets called when the Original Cm form gets resized on the desktop.This method resizes all the controls that have been displayed on the form when the form gets resized
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void OriginalCm_Resize(object sender, System.EventArgs e)
		{
			try
			{
				lblOCM.Top					= lblTitle.Bottom + 5;
				grdOriginalCM.Top			= lblOCM.Bottom;
				grdOriginalCM.Height		= (int)(this.Height/100f*_gridHeightPercent);		//Forty Percent of form height
         				
				// Initializing the button
				int height = (grdOriginalCM.Top + grdOriginalCM.Height /2) - (btnSelect.Height /2);
				btnSelect.Top = height;

				grdOriginalCM.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdOriginalCM.Columns[0].Width = _gridHeightPercent;
				grdOriginalCM.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdOriginalCM.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdOriginalCM.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;		
				
				//Device CM grid
				lblDCM.Top					= lblTitle.Bottom + 5;
				grdDeviceCM.Top			    = lblDCM.Bottom;
				grdDeviceCM.Height			= (int)(this.Height/100f*_gridHeightPercent);		//Forty Percent of form height
				grdDeviceCM.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdDeviceCM.Columns[0].Width = _gridHeightPercent;
				// On resize, the name and channel columns each get half of the width beyond 60
				// pixels. The rate and format columns keep their earlier widths.
				grdDeviceCM.Columns[1].Width = ((grdDeviceCM.Width - 60) * 50 / 100);
				grdDeviceCM.Columns[2].Width = ((grdDeviceCM.Width - 60) * 50 / 100);
				grdDeviceCM.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdDeviceCM.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				
				btnPlayer.Top = btnSelect.Top;

				// DrivTilesGrid	gap 10
				driveTiles.Top = grdOriginalCM.Bottom + _gridTileGap;
				// Export Button  gap 10
				btnExport.Top	= driveTiles.Bottom + _exportTileGap;

				lstLog.Height		= (int)(this.Height/100f*_listHeightPercent);				//22 Percent of form height
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}
		#region General Functions
		/// <summary>
		/// Select grid row of Original CM or Device CM
		/// </summary>
		/// <param name="gridRef">grid reference</param>
		/// <param name="rowIndex">row of the grid</param>
		internal void SelectGridRow(ref GridVirtual gridRef, int rowIndex)
		{
			gridRef.Selection.Clear();
			if (gridRef.RowsCount > 1)
			{
				// rowIndex must be below RowsCount. A grid holding only its header row is left
				// with nothing selected.
				gridRef.Rows[rowIndex].Focus();
				gridRef.Rows[rowIndex].Select = true;
			}
		}

		/// <summary>
		/// Select grid row of Original CM or Device CM
		/// </summary>
		/// <param name="gridRef">grid reference</param>
		/// <param name="rowIndex">row of the grid</param>
		internal void SelectGridRow(ref Grid gridRef, int rowIndex)
		{
			gridRef.Selection.Clear();
			if (gridRef.RowsCount > 1)
			{
				gridRef.Rows[rowIndex].Focus();
				gridRef.Rows[rowIndex].Select = true;
			}
		}


		/// <summary>
		/// Sets the form to DirtyForm
		/// </summary>
		/// <param name="dirtyStatus">dirtyStatus wether True or False</param>
		internal void SetDirty(bool dirtyStatus)
		{
			DirtyForm = dirtyStatus;
           
			// This only ever sets HasProjectChanged to true. Clearing this form's flag leaves the
			// main form's flag unchanged.
			if(DirtyForm)
			{
				AppUtil.GetMainForm().HasProjectChanged = true;
			}
		}

		/// <summary>
		/// Gets the exception Handler for the Original CM section
		/// </summary>
		/// <param name="ex">The exception thrown</param>
		internal void HandleException(Exception ex)
		{
			ErrorLog.Write(LogType.FILE, ex);
			ErrorLog.Show(LogType.FILE, ex);
		}
		#endregion
        
		/// <summary>
		/// Opens the File Dialog and provides functionality to browse into the loaded wav files by user 
		/// </summary>
		internal void BrowseCmFiles()
		{
			OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = AppUtil.GetMessage("ID_OCM_CM_SELECT_TITLE");
			dlg.Filter = AppUtil.GetMessage("ID_AUDIOFILE_FILTER");
			dlg.RestoreDirectory = true;
            if (_cmDialogInitialDir != string.Empty)
            {
                dlg.InitialDirectory = _cmDialogInitialDir;
            }
            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                return;
            }
			string srcFile = dlg.FileName.Replace('/', '\\');	// Mono gives "/" paths; they are split at "\" below
			// The source folder is remembered so the next dialog opens there.
			_cmDialogInitialDir = srcFile.Substring(0, srcFile.LastIndexOf("\\"));
			string cmLibPath = AppUtil.GetFolderSettings().CMLib;
			string destFile = cmLibPath + srcFile.Substring(srcFile.LastIndexOf("\\"));

			if(!WAVFileHeaderValidation(srcFile))
			{
				return;
			}
			// An existing library file with the same name is never overwritten. The copy happens
			// before the file under the row is deleted, so a failed copy leaves the row untouched.
			if (File.Exists(destFile))
			{
				MessageBox.Show(AppUtil.GetMessage("MSG_OCM_FILE_EXISTS"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			try
			{
				File.Copy(srcFile, destFile);
			}
			catch
			{
				MessageBox.Show(String.Format(AppUtil.GetMessage("MSG_OCM_LIB_FULL"), srcFile), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				DisplayLog(AppUtil.GetMessage("MSG_OCM_LIB_FULL"));
				SelectGridRow(ref grdOriginalCM, grdOriginalCM.Selection.SelectedRows[0].Index);
				return;
			}
			//Delete the current selected File
			if (!(this.DeleteCmFromLibrary(false)))
			{
				return;
			}

			int currentRow = grdOriginalCM.Selection.SelectedRows[0].Index;
			int slashPos = srcFile.LastIndexOf("\\") + 1;
			string fileName = srcFile.Substring(slashPos);

			//Add to the grid 
			grdOriginalCM[currentRow, 1].Value = fileName;

			//Get the File Information
			int duration = RiffMgr.GetWAVPlayTime(srcFile);
			int secs = (duration + (_durationUnit/2)) / _durationUnit;
			int mins = secs / 60;
			secs = secs % 60;
			string playTime = string.Format("{0:00}{1} {2:00}{3}", mins, AppUtil.GetMessage("ID_STG_MINS"), secs, AppUtil.GetMessage("ID_STG_SECS"));
			grdOriginalCM[currentRow, 3].Value = playTime;

			uint time = 0, riff_size = 0, format = 0, sub_chunk1_size = 0;
			uint sample_per_sec = 0;
			uint data_chunk = 0, sub_chunk2_size = 0;
			uint num_ch = 0, format_type = 0;
			RiffMgr.GetRiffInfo(srcFile,
				ref riff_size, ref time, ref num_ch, ref data_chunk, ref sub_chunk1_size,
				ref sub_chunk2_size, ref format, ref format_type, ref sample_per_sec);
			grdOriginalCM[currentRow, 4].Value = num_ch;
			float frequency = (float)sample_per_sec / _sampleFreqUnit;
			string freqStr = string.Format("{0}{1}", frequency, _sampleFreqUnitSuffix);
			grdOriginalCM[currentRow, 5].Value = freqStr;
			if(format == _format1)
				grdOriginalCM[currentRow, 6].Value = AppUtil.GetMessage("ID_OCM_LPC");
			else if(format == _format2)
				grdOriginalCM[currentRow, 6].Value = AppUtil.GetMessage("ID_OCM_ULAW");
			else
				grdOriginalCM[currentRow, 6].Value = string.Empty;
			if (currentRow % 2 == 1)
			{
				grdOriginalCM[currentRow, 1].VisualModel = this.m_VisualProperties;
				grdOriginalCM[currentRow, 3].VisualModel = this.m_VisualProperties2;
				grdOriginalCM[currentRow, 4].VisualModel = this.m_VisualProperties2;
				grdOriginalCM[currentRow, 5].VisualModel = this.m_VisualProperties2;	
				grdOriginalCM[currentRow, 6].VisualModel = this.m_VisualProperties;
			}
			else
			{
				grdOriginalCM[currentRow, 1].VisualModel = this.m_VisualProperties1;
				grdOriginalCM[currentRow, 3].VisualModel = this.m_VisualProperties3;
				grdOriginalCM[currentRow, 4].VisualModel = this.m_VisualProperties3;
				grdOriginalCM[currentRow, 5].VisualModel = this.m_VisualProperties3;
				grdOriginalCM[currentRow, 6].VisualModel = this.m_VisualProperties1;
			}
			//Reselect the Row...
			SelectGridRow(ref grdOriginalCM, currentRow);
			
			//Add one more blank row if this is the last row..

			if(currentRow == grdOriginalCM.RowsCount - 1)
			{
				AddEmptyLastRow();

			}
		}
 
		/// <summary>
		/// Events that are raised when the grid requires a Cell.This method provides the required information to the grid.
		/// </summary>
		/// <param name="sender">Provides reference to the object raising the event.</param>
		/// <param name="e">An PositionEventArgs that contains the event data.</param>
		private void grdDeviceCM_GettingCell(object sender, PositionEventArgs e)
		{
			try
			{
				// Header
				if(e.Position.Row == 0)
				{
					// The virtual grid stores no cells. Every data row in a column shares one
					// template, which reads its value from the bound array by row.
					e.Cell = _deviceCMColHeader[e.Position.Column];
				}
				else
				{
					// Filling Template
					e.Cell = _deviceCMColData[e.Position.Column];
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		#endregion

		#region Local classes for the grid

		/// <summary>
		/// Defines the template used for column headers for the device CM  area grid
		/// </summary>
		private class CellColumnTemplate : SourceGrid2.Cells.Virtual.ColumnHeader
		{
			/// <summary>
			/// Represents the column head name
			/// </summary>
			private string m_Caption;

			/// <summary>
			/// Constructor for the Column Template, creates the ColumnTemplate in which the deviceCM column headers will be displayed
			/// </summary>
			/// <param name="p_Caption">The caption for the ColumnTemplate</param>
			public CellColumnTemplate(string p_Caption):base()
			{
				m_Caption	= p_Caption;
				Behaviors.Add(new SourceGrid2.BehaviorModels.Button());
				Behaviors.Add(new SourceGrid2.BehaviorModels.Resize(SourceGrid2.CellResizeMode.None));
				Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
				TextAlignment = ContentAlignment.MiddleCenter;
				Font	= new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
			}

			/// <summary>
			/// This method gets value of particular Cell Position
			/// </summary>
			/// <param name="p_Position">The current position of the data in the TemplatedDataArray</param>
			/// <returns>The value in the particular cell</returns>
			public override object GetValue(SourceGrid2.Position p_Position)
			{
				// Every header position returns the same caption, so one template serves a whole
				// column header.
				return m_Caption;
			}

			/// <summary>
			/// This method sets new  value at a particular cell of an internal Array
			/// </summary>
			/// <param name="p_Position">The current position of the data in the TemplatedDataArray</param>
			/// <param name="p_Value">The new value to be set</param>
			public override void SetValue(SourceGrid2.Position p_Position, object p_Value)
			{
				// Header captions are fixed, so any attempt to write one throws.
				throw new ApplicationException("Not Implemented");
			}
			
			/// <summary>
			/// Gets sortStatus. 
			/// </summary>
			/// <param name="p_Position">The current position of the data in the TemplatedDataArray</param>
			/// <returns>The SortStatus</returns>
			public override SourceGrid2.SortStatus GetSortStatus(SourceGrid2.Position p_Position)
			{
				return new SourceGrid2.SortStatus(SourceGrid2.GridSortMode.None, false);
			}
			
			/// <summary>
			/// Sets the SortMode. 
			/// </summary>
			/// <param name="p_Position">The current position of the data in the TemplatedDataArray</param>
			/// <param name="p_Mode">The current sort Mode of the Grid</param>
			public override void SetSortMode(SourceGrid2.Position p_Position, SourceGrid2.GridSortMode p_Mode)
			{
			}

		}

		/// <summary>
		/// Defines the default template used for templating an array. 
		/// </summary>
		private class CellDataTemplate : CellVirtual
		{
			private OriginalCM _OCMRef;
			
			/// <summary>
			/// Represents the reference to the Original CM
			/// </summary>
			public OriginalCM OCMRef
			{
				set
				{
					_OCMRef		= value;
				}
			}
			/// <summary>
			/// Represents the array 
			/// </summary>
			private System.Array m_Rows;
			
			/// <summary>
			/// Represents the data model of cell 
			/// </summary>
			private System.Type m_Type;
			
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="p_Rows">Represents the array</param>
			/// <param name="p_Type">data type of Object </param>
			public CellDataTemplate(System.Array p_Rows, System.Type p_Type)
			{
				m_Rows = p_Rows;
				DataModel = SourceGrid2.Utility.CreateDataModel(p_Type);
				m_Type = p_Type;
			}
			
			/// <summary>
			/// This method gets value of particular Cell Position
			/// </summary>
			/// <param name="p_Position">The current position of the data in the TemplatedArray</param>
			/// <returns>The value in the particular cell</returns>
			public override object GetValue(SourceGrid2.Position p_Position)
			{
				// Row 0 is the header, so grid row 5 reads array index 4. Values are stored as
				// strings and parsed back to the column's type with the invariant culture.
				string s = m_Rows.GetValue(p_Position.Row - this.Grid.FixedRows).ToString();
				if (m_Type == typeof(string))
				{
					return s;
				}
				else if(m_Type == typeof(double))
				{
					return double.Parse(s, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else if(m_Type == typeof(int)) 
				{
					return int.Parse(s, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else if(m_Type == typeof(System.DateTime))
				{
					return DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				throw new ApplicationException("Type not supported");
			}

			/// <summary>
			/// This method sets new  value at a particular cell of an internal Array
			/// </summary>
			/// <param name="p_Position">The current position of the data in the TemplatedArray</param>
			/// <param name="p_Value">The new value to be set</param>
			public override void SetValue(SourceGrid2.Position p_Position, object p_Value)
			{
				string r;
				if ( m_Type == typeof(string))
				{
					r =(string)p_Value;
				}
				else if(m_Type == typeof(double))
				{
					r = ((double)p_Value).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else if(m_Type == typeof(int)) 
				{
					r = ((int)p_Value).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else if(m_Type == typeof(System.DateTime))
				{
					r = ((DateTime)p_Value).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else
				{
					throw new ApplicationException("Type not supported");
				}
				// The value is written as an invariant-culture string so that GetValue can parse
				// it back the same way.
				m_Rows.SetValue(r, p_Position.Row - this.Grid.FixedRows);
				this.OnValueChanged(new SourceGrid2.PositionEventArgs(p_Position, this));
			}
			/// <summary>
			/// Called when device CM  cell is clicked. 
			/// </summary>
			/// <param name="e">An PositionEventArgs that contains the event data.</param>
			public override void OnClick(PositionEventArgs e)
			{
				base.OnClick (e);
			}
			/// <summary>
			/// Called when a key is pressed on the device CM cell.
			/// </summary>
			/// <param name="e">An PositionKeyEventArgs that contains the event data.</param>
			public override void OnKeyDown(PositionKeyEventArgs e)
			{
				base.OnKeyDown (e);
				try
				{
					// Ctrl+Home goes to row 1, the first slot, skipping the header. Ctrl+End goes
					// to the last slot.
					if(e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.Home)
					{
						base.Grid.Selection.Clear();
						base.Grid.Rows[1].Focus();
						base.Grid.Rows[1].Select = true;
					}
					else if(e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.End)
					{
						int index = base.Grid.RowsCount - 1;
						base.Grid.Selection.Clear();
						base.Grid.Rows[index].Focus();
						base.Grid.Rows[index].Select = true;
					}
					else if(e.KeyEventArgs.KeyCode == Keys.Delete)
					{
						int selRowIndex = 0;
						bool enable = false;
						// The Delete key repeats the context menu's test. The delete item is
						// restored, and deletion runs, only if a selected row holds a slot name.
						if(_OCMRef.DeviceCmContextMenu.MenuItems.Contains(_OCMRef.DeviceCmDeleteMenuItem))
						{
							_OCMRef.DeviceCmContextMenu.MenuItems.Remove(_OCMRef.DeviceCmDeleteMenuItem);
						}
						for(int i = 0; i < base.Grid.Selection.SelectedRows.Length; i++)
						{
							selRowIndex = base.Grid.Selection.SelectedRows[i].Index - 1;
							if((selRowIndex >= 0) &&
								(_OCMRef.DCMData.CM.GetValue(selRowIndex).ToString() != string.Empty))
							{
								enable = true;
								break;
							}
						}
						if(enable)
						{
							_OCMRef.DeviceCmContextMenu.MenuItems.Add(_OCMRef.DeviceCmDeleteMenuItem);
							_OCMRef.DeleteFromCmList();
						}
					}
				}
				catch(Exception ex)
				{
					_OCMRef.HandleException(ex);
					return;
				}
			}
		}
		#endregion
	}
}
