/*
 * Manages two lists of background music. The library grid is filled from the valid .wav and .jav
 * files in the configured BGM library folder, and a virtual grid of 999 device slots is backed by
 * the DeviceBGMData arrays and loaded from the project's BGM list file. The user browses files
 * into the library, uses Select to copy chosen library rows into consecutive slots, deletes from
 * either list, and saves the slot names back to the list file. Export encodes each assigned slot
 * into a temporary folder, then copies it to the chosen drive's BGM folder or sends it over the
 * communication port. Choosing a drive tile reloads the slot grid from the encoded files on that
 * drive. Long operations run between EnableScreen(false) and EnableScreen(true), which lock and
 * unlock the form's controls and the main form's menus.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Globalization;

using Framework.Controls;
using Framework.Controls.ControlListView;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels;
using SourceGrid2.BehaviorModels;
using Framework;
using ErrorLogger;
using FileManager;

namespace TORNEVAN
{
	/// <summary>
	/// Summary description for OriginalBGM.
	/// </summary>
	public class OriginalBGM : CommonForm
	{
		#region CellTemplate
		/// <summary>
		/// Header cell for the device grid. grdDeviceBGM_GettingCell returns one instance per
		/// column for row 0. It always shows its fixed caption, throws if anything tries to write
		/// it, and reports no sort, so clicking a header never reorders the slot arrays that sit
		/// behind the rows.
		/// </summary>
		class CellColumnTemplate : SourceGrid2.Cells.Virtual.ColumnHeader
		{
			private string m_Caption;
			public CellColumnTemplate(string p_Caption) 
			{
				m_Caption = p_Caption;

				// Adds a button-style behavior, disables column resizing from the header, and
				// keeps header clicks out of the row selection. InitializeDeviceBgmGrid adds
				// further column and fixed-width behaviors on top of these.
				Behaviors.Add(new SourceGrid2.BehaviorModels.Button());
				Behaviors.Add(new Resize(CellResizeMode.None));
				Behaviors.Add(Unselectable.Default);
				TextAlignment = ContentAlignment.MiddleCenter;

				Font = new System.Drawing.Font("Microsoft Sans Serif", 8, FontStyle.Bold);
			}

			public override object GetValue(Position p_Position)
			{
				return m_Caption;
			}

			public override void SetValue(Position p_Position, object p_Value)
			{
				// Captions are read-only, so any edit attempt on a header raises
				// ApplicationException instead of silently changing the text.
				throw new ApplicationException("Not Implemented");
			}

			public override SortStatus GetSortStatus(Position p_Position)
			{
				// Reporting GridSortMode.None, together with the empty SetSortMode below, means
				// sort requests on the device grid are ignored. The slot order must stay fixed
				// because a row's position is its slot number.
				return new SortStatus(GridSortMode.None, false);
			}

			public override void SetSortMode(Position p_Position, GridSortMode p_Mode)
			{
			}
	
		}

		/// <summary>
		/// Virtual cell that serves an entire column of the device grid from one array. The grid
		/// row minus the fixed header rows gives the array index. Values are kept in the array as
		/// invariant-culture strings (or the raw value placed there by the form) and are converted
		/// to m_Type when read. The cell also handles the grid's keyboard shortcuts and keeps a
		/// reference to the form so the Delete key can reuse the form's slot-deletion logic.
		/// </summary>
		class CellDataTemplate : CellVirtual
		{
			/// <summary>
			/// Set by InitializeDeviceBgmGrid right after binding. It must be set before any key
			/// press reaches OnKeyDown, because the Delete branch dereferences it.
			/// </summary>
			OriginalBGM _OBGMRef;
			public OriginalBGM OBGMRef
			{
				set
				{
					_OBGMRef = value;
				}
			}

			Array m_Rows;
			Type m_Type;
			public CellDataTemplate(Array p_Rows, Type p_Type)
			{
				m_Rows = p_Rows;
				// The data model is created for the column's type, so the grid handles values of
				// that type. Every column turns editing off with EnableEdit = false.
				this.DataModel = SourceGrid2.Utility.CreateDataModel(p_Type);
				m_Type = p_Type ;
			}

			//Position.Row: the virtual object, store all the rows
			public override object GetValue(Position p_Position)
			{
				// With one fixed header row, grid row 1 reads array index 0 and grid row 999 reads
				// index 998. For the number column the array holds ints, so 5 becomes "5" and is
				// parsed back to 5 with the invariant culture.
				string Value = m_Rows.GetValue(p_Position.Row-(base.Grid.FixedRows)).ToString();
				if (m_Type == typeof(string))
					return Value;
				else if (m_Type == typeof(double))
					return Double.Parse(Value,CultureInfo.InvariantCulture.NumberFormat);
				else if (m_Type == typeof(int))
					return Int32.Parse(Value,CultureInfo.InvariantCulture.NumberFormat);
				else if (m_Type == typeof(DateTime))
					return DateTime.Parse(Value,CultureInfo.InvariantCulture.NumberFormat);
				else
					throw new ApplicationException("Type not supported");
			}

			public override void SetValue(Position p_Position, object p_Value)
			{
				string NewValue;

				// Turns the typed value into an invariant-culture string, writes it to the same
				// array slot that GetValue reads, and raises OnValueChanged so the grid can
				// repaint the cell.
				if (m_Type == typeof(string))
					NewValue = (string)p_Value;
				else if (m_Type == typeof(double))
					NewValue = ((double)p_Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
				else if (m_Type == typeof(int))
					NewValue = ((int)p_Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
				else if (m_Type == typeof(DateTime))
					NewValue = ((DateTime)p_Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
				else
					throw new ApplicationException("Type not supported");

				m_Rows.SetValue(NewValue, p_Position.Row-(base.Grid.FixedRows));
				OnValueChanged(new PositionEventArgs(p_Position, this));
			}

			public override void OnClick(PositionEventArgs e)
			{
				base.OnClick (e);
			}

			public override void OnKeyDown(PositionKeyEventArgs e)
			{
				base.OnKeyDown (e);
				try
				{
					// Ctrl+Home jumps to grid row 1, the first slot, because row 0 is the header.
					// Ctrl+End jumps to RowsCount - 1, the last slot.
					if (e.KeyEventArgs.Control&&e.KeyEventArgs.KeyCode==Keys.Home)
					{
						base.Grid.Selection.Clear();
						base.Grid.Rows[1].Focus();
						base.Grid.Rows[1].Select = true;
					}
					else if (e.KeyEventArgs.Control&&e.KeyEventArgs.KeyCode==Keys.End)
					{
						// RowsCount is 1000 here (999 slots plus the header), so the last
						// selectable row is 999.
						int rows= base.Grid.RowsCount - 1;
						base.Grid.Selection.Clear();
						base.Grid.Rows[rows].Focus();
						base.Grid.Rows[rows].Select = true;
					}
					else if (e.KeyEventArgs.KeyCode==Keys.Delete)
					{
						// Uses the same rule as the form's context-menu popup. The Delete menu
						// item is removed first, then added back and the deletion run only when at
						// least one selected row maps to a non-empty slot, so a Delete press on
						// empty slots does nothing.
						bool itemExists = false;
						if (_OBGMRef.DeviceBgmContextMenu.MenuItems.Contains(_OBGMRef.DeviceBgmDeleteMenuItem))
						{
							_OBGMRef.DeviceBgmContextMenu.MenuItems.Remove(_OBGMRef.DeviceBgmDeleteMenuItem);
						}
						for(int i=0; i<base.Grid.Selection.SelectedRows.Length; ++i)
						{
							int index = base.Grid.Selection.SelectedRows[i].Index;
							// Converts the grid row to a slot index. A selected header row becomes
							// -1, and the range check below skips it.
							index--;
							if((index>=0)&&( _OBGMRef.DBGMData.BGM.GetValue(index).ToString() != String.Empty))
							{
								itemExists = true;
								break;
							}
						}
						if (itemExists)
						{
							_OBGMRef.DeviceBgmContextMenu.MenuItems.Add(_OBGMRef.DeviceBgmDeleteMenuItem);
							_OBGMRef.DeleteFromBgmList();
						}
					}
				}catch (Exception ex)
				{
					// Any failure during the key handling is logged and shown through the form
					// rather than escaping into the grid's event code.
					_OBGMRef.HandleException(ex);
				}
			}
		}
		#endregion

		#region Enum Types
		/// <summary>
		/// Bit-flag values. Default combines the row-header and column-header bits into 3.
		/// </summary>
		public enum GridArrayStyle 
		{
			None = 0,
			RowHeaderIndex = 1,
			ColumnHeaderIndex = 2,
			Default = ColumnHeaderIndex|RowHeaderIndex,
		}
		#endregion Enum Types

		#region Constant
		/// <summary>
		/// Number of device slots. The device grid gets this many rows plus the header row, each
		/// DeviceBGMData array is created with this length, and FillBgmList writes this many keys
		/// and this count to the list file.
		/// </summary>
		private const int _deviceBGMRowCount = 999;

		/// <summary>
		/// Library grid columns: number, name spanning columns 1 and 2, play time, channels, sample
		/// frequency and format.
		/// </summary>
		private const int _originalBGMColCount = 7;

		/// <summary>
		/// Device grid columns: slot number, name, channels, sample frequency and format.
		/// </summary>
		private const int _deviceBGMColCount = 5;

		/// <summary>
		/// Pixel gaps between the grids, the drive tiles and the export button. The two percentages
		/// are shares of the form height given to each grid and to the log list. The grid
		/// percentage is also reused as the 40-pixel width of column 0 in both grids.
		/// </summary>
		private const int _gridTileGap = 10;
		private const int _exportTileGap = 10;
		private const int _gridHeightPercent = 40;
		private const int _listHeightPercent = 22;

		/// <summary>
		/// Path fragments that are appended. _tempDir goes after the project path to give the
		/// encoding scratch folder, and _deviceBgmDir goes after a drive tile's title to give that
		/// drive's BGM folder.
		/// </summary>
		private const string _tempDir = @"\TMP";
		private const string _deviceBgmDir = @"\BGM";
		private const string _bgmListDir = @"\BGM";
		private const string _bgmFileName = @"\BGM.LST";

		/// <summary>
		/// The library accepts only files whose extension equals one of these exactly.
		/// string.Equals is case-sensitive, so an upper-case extension is skipped.
		/// </summary>
		private const string _bgmFileExt = ".wav";
		private const string _bgmEncodedFileExt = ".jav";

		/// <summary>
		/// Name of the encoded file for a slot. For slot number 5, {0:000} gives "005", so the name
		/// is BG000050.jav. driveTiles_SelectIndexChanged reverses this to find the slot.
		/// </summary>
		private const string _encodedFileName = @"BG00{0:000}0.jav";
		private const string _bgmCategory = " ";
		private const string _bgmCountKey = " ";
		/// <summary>
		/// List-file key for a slot: slot 7 becomes "bgm007". The keys run from bgm001 to bgm999.
		/// </summary>
		private const string _bgmKey = "bgm{0:000}";
		private const string _bgmFilter = "{0} (*.wma)|*.jav";
		/// <summary>
		/// Wildcard that matches the names produced by _encodedFileName: three variable digits
		/// between fixed "BG00" and "0.jav".
		/// </summary>
		private const string _bgmWild = "BG00???0.jav";
		
		private const float _bitRate = 16;
		/// <summary>
		/// Channel counts and sample rates that WAVFileHeaderValidation accepts. A sample rate is
		/// divided by _sampleFreqUnit to get kHz before it is compared with the float constants.
		/// </summary>
		private const int _chNum1 = 1;
		private const int _chNum2 = 2;
		/// <summary>
		/// A 1 ms WinForms timer tick is delivered only after the current event handler returns.
		/// Export therefore re-enables the screen once its handler has finished.
		/// </summary>
		private const int _enableScreenTimerInterval = 1;

		private const string _sampleFreqUnitSuffix = " kHz";
		private const float _sampleFreq1 = 44.1f;
		private const float _sampleFreq2 = 22.05f;
		/// <summary>
		/// Divisors used to scale values. _durationUnit rounds play time in GetWAVPlayTime's units
		/// to whole seconds, and _sampleFreqUnit turns Hz into kHz.
		/// </summary>
		private const int _hertzUnit = 1000;
		private const int _durationUnit = 1000;
		private const int _sampleFreqUnit = 1000;

		private const string _bitRateUnitSuffix = " kbps";
		private const int _bitRateUnit = 1000;
		private const int _bitRate1 = 128;
		private const int _bitRate2 = 64;
		private const int _bitRate3 = 32;

		/// <summary>
		/// Format IDs read from the RIFF header. _format1 is labelled with the ID_OCM_LPC message
		/// and _format2 with ID_OCM_ULAW. Any other ID shows an empty format and fails validation.
		/// </summary>
		private const int _format1 = 1;
		private const int _format2 = 7;
		private const int _format3 = 2;
		#endregion Constanst

		#region Form Controls		
		private Framework.Controls.ControlListView.ControlListView driveTiles;
		ListBox lstLog;
		Label lblOriginalCm;
		Label lblDeviceCm;
		Label lblTitle;
		private Grid grdOriginalBGM;
		private GridVirtual grdDeviceBGM;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Button btnPlayer;
		private Label lblOBGM;
		private Label lblDBGM;
		private ContextMenu mnuOriginalBgmCntxtMenu;
		private MenuItem mnuOBGMBrowse;
		private MenuItem mnuOBGMDel;
		private ContextMenu mnuDeviceBgmCntxtMenu;
		private MenuItem mnuDBGMDel;
		private MenuItem mnuBrowse;
		private MenuItem mnuDelete;
		private MenuItem mnuDeviceCmDelete;
		private ContextMenu mnuOutput;
		private MenuItem mnuClearOutput;
		private System.ComponentModel.IContainer components;

		private SourceGrid2.VisualModels.Header ColHeaderModel;
		private SourceGrid2.VisualModels.Header ColHeaderModel1;
		private SourceGrid2.VisualModels.Header ColHeaderModel2;
		private SourceGrid2.VisualModels.Header RowHeaderModel;
		private SourceGrid2.BehaviorModels.ColumnHeader ColumnBehavior;
		private SourceGrid2.BehaviorModels.Resize FixedWidthBehavior;
		private Label lblLog;
		/// <summary>
		/// Behavior attached to every library data cell. It is given a reference to this form when
		/// InitializeOriginalBgmGrid creates it.
		/// </summary>
		private OriginalBgmCustomBehavior BrowseLinkBehaviour;
		/// <summary>
		/// String data model with focus and any-key editing, created in InitializeOriginalBgmGrid.
		/// </summary>
		private SourceGrid2.DataModels.IDataModel m_CellEditor_BgmName;
		#endregion Form Control

		#region Fields
		/// <summary>
		/// One header cell and one data cell per device column. grdDeviceBGM_GettingCell hands out
		/// the same instances for every row.
		/// </summary>
		private CellColumnTemplate[] _deviceBGMColHeader;
		private CellVirtual[] _deviceBGMColData;

		/// <summary>
		/// Row styles for the library grid. Odd rows use the plain models (0 for the name, 2
		/// right-aligned for numbers), and even rows use the tinted models (1 and 3). Models 4 and
		/// 5 style column 2 when the name cell does not span it.
		/// </summary>
		private SourceGrid2.VisualModels.Common m_VisualProperties;
		private SourceGrid2.VisualModels.Common m_VisualProperties1;
		private SourceGrid2.VisualModels.Common m_VisualProperties2;
		private SourceGrid2.VisualModels.Common m_VisualProperties3;
		private SourceGrid2.VisualModels.Common m_VisualProperties4;
		private SourceGrid2.VisualModels.Common m_VisualProperties5;

		private int _fixedCols = 0;
		/// <summary>
		/// One header row in both grids. Every conversion between grid row and slot index subtracts
		/// this, and data rows start at 1.
		/// </summary>
		private int _fixedRows = 1;

		/// <summary>
		/// Slot data shared with the CellDataTemplate instances, which read and write these same
		/// arrays. Setting a value here changes what the device grid shows on its next refresh.
		/// </summary>
		private DeviceBGMData _deviceBGMData;
		private System.Windows.Forms.NotifyIcon notifyIcon1;

		private System.Drawing.Color _titleBkColor = Color.FromArgb(231,237,246);

		/// <summary>
		/// Folder of the last browsed file. Later browse dialogs start there, and it stays empty
		/// until the first successful selection.
		/// </summary>
		private string _bgmDialogInitialDir = string.Empty;

		#endregion Fields

		#region Properties
		public DeviceBGMData DBGMData
		{
			get
			{
				return _deviceBGMData;
			}
		}

		public Point OriginalBgmMousePos
		{
			get
			{
				// Current cursor position translated into the library grid's client coordinates.
				return grdOriginalBGM.PointToClient(Control.MousePosition);
			}
		}
		public Point DeviceBgmMousePos
		{
			get
			{
				return grdDeviceBGM.PointToClient(Control.MousePosition);
			}
		}

		public Grid OriginalBgmGrid
		{
			get
			{
				return grdOriginalBGM;
			}
		}

		public GridVirtual DeviceBgmGrid
		{
			get
			{
				return grdDeviceBGM;
			}
		}

		public ContextMenu OriginalBgmContextMenu
		{
			get
			{
				return mnuOriginalBgmCntxtMenu;
			}
		}

		public ContextMenu DeviceBgmContextMenu 
		{
			get
			{
				return mnuDeviceBgmCntxtMenu;
			}
		}

		public MenuItem OriginalBgmDeleteMenuItem 
		{
			get
			{
				return mnuOBGMDel;
			}
		}

		public MenuItem DeviceBgmDeleteMenuItem 
		{
			get
			{
				return mnuDBGMDel;
			}
		}

		public Common VisualProperties4 
		{
			get
			{
				return m_VisualProperties4;
			}
		}

		public Common VisualProperties5
		{
			get
			{
				return m_VisualProperties5;
			}
		}
		#endregion Properties

		#region Constructor

		/// <summary>
		/// Started at the end of an export. Its single tick re-enables the form and stops the
		/// timer.
		/// </summary>
		Timer tmrEnableScreen = new Timer();

		/// <summary>
		/// Builds the designer controls and then replaces the title colour. The grids, drive tiles
		/// and texts are set up later in OriginalBGM_Load, once the form has its real size.
		/// </summary>
		public OriginalBGM(Framework.Controls.Frame wFrame)
		{
			InitializeComponent();
			lblTitle.BackColor = _titleBkColor;
		}
		#endregion Constructor

		#region Form Initializer

		protected override void Dispose( bool disposing )
		{
			// Releases the designer's component container, which owns the notify icon, before the
			// base form is disposed.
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
		/// Designer layout. Sizes, positions and texts come from the form's resources, and the Load
		/// handler later repositions and relabels most of these controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OriginalBGM));
			this.grdOriginalBGM = new SourceGrid2.Grid();
			this.mnuOriginalBgmCntxtMenu = new System.Windows.Forms.ContextMenu();
			this.mnuOBGMBrowse = new System.Windows.Forms.MenuItem();
			this.mnuOBGMDel = new System.Windows.Forms.MenuItem();
			this.mnuBrowse = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.mnuDeviceBgmCntxtMenu = new System.Windows.Forms.ContextMenu();
			this.mnuDBGMDel = new System.Windows.Forms.MenuItem();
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
			this.lblOBGM = new System.Windows.Forms.Label();
			this.lblDBGM = new System.Windows.Forms.Label();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.driveTiles = new Framework.Controls.ControlListView.ControlListView();
			this.grdDeviceBGM = new SourceGrid2.GridVirtual();
			this.btnPlayer = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// grdOriginalBGM
			// 
			resources.ApplyResources(this.grdOriginalBGM, "grdOriginalBGM");
			this.grdOriginalBGM.AutoSizeMinHeight = 10;
			this.grdOriginalBGM.AutoSizeMinWidth = 10;
			this.grdOriginalBGM.AutoStretchColumnsToFitWidth = false;
			this.grdOriginalBGM.AutoStretchRowsToFitHeight = false;
			this.grdOriginalBGM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdOriginalBGM.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdOriginalBGM.CustomSort = false;
			this.grdOriginalBGM.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdOriginalBGM.GridToolTipActive = true;
			this.grdOriginalBGM.Name = "grdOriginalBGM";
			this.grdOriginalBGM.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			// 
			// mnuOriginalBgmCntxtMenu
			// 
			this.mnuOriginalBgmCntxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.mnuOBGMBrowse,
																									this.mnuOBGMDel});
			resources.ApplyResources(this.mnuOriginalBgmCntxtMenu, "mnuOriginalBgmCntxtMenu");
			// 
			// mnuOBGMBrowse
			// 
			resources.ApplyResources(this.mnuOBGMBrowse, "mnuOBGMBrowse");
			this.mnuOBGMBrowse.Index = 0;
			// 
			// mnuOBGMDel
			// 
			resources.ApplyResources(this.mnuOBGMDel, "mnuOBGMDel");
			this.mnuOBGMDel.Index = 1;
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
			// mnuDeviceBgmCntxtMenu
			// 
			this.mnuDeviceBgmCntxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								   this.mnuDBGMDel});
			resources.ApplyResources(this.mnuDeviceBgmCntxtMenu, "mnuDeviceBgmCntxtMenu");
			// 
			// mnuDBGMDel
			// 
			resources.ApplyResources(this.mnuDBGMDel, "mnuDBGMDel");
			this.mnuDBGMDel.Index = 0;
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
			// lblOBGM
			// 
			resources.ApplyResources(this.lblOBGM, "lblOBGM");
			this.lblOBGM.Name = "lblOBGM";
			// 
			// lblDBGM
			// 
			resources.ApplyResources(this.lblDBGM, "lblDBGM");
			this.lblDBGM.Name = "lblDBGM";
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
			// grdDeviceBGM
			// 
			resources.ApplyResources(this.grdDeviceBGM, "grdDeviceBGM");
			this.grdDeviceBGM.AutoSizeMinHeight = 10;
			this.grdDeviceBGM.AutoSizeMinWidth = 10;
			this.grdDeviceBGM.AutoStretchColumnsToFitWidth = false;
			this.grdDeviceBGM.AutoStretchRowsToFitHeight = false;
			this.grdDeviceBGM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdDeviceBGM.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdDeviceBGM.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdDeviceBGM.GridToolTipActive = true;
			this.grdDeviceBGM.Name = "grdDeviceBGM";
			this.grdDeviceBGM.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			// 
			// btnPlayer
			// 
			resources.ApplyResources(this.btnPlayer, "btnPlayer");
			this.btnPlayer.BackColor = System.Drawing.Color.White;
			this.btnPlayer.Name = "btnPlayer";
			this.btnPlayer.UseVisualStyleBackColor = false;
			this.btnPlayer.Click += new System.EventHandler(this.btnPlayer_Click);
			// 
			// OriginalBGM
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnPlayer);
			this.Controls.Add(this.grdDeviceBGM);
			this.Controls.Add(this.driveTiles);
			this.Controls.Add(this.lblDBGM);
			this.Controls.Add(this.lblOBGM);
			this.Controls.Add(this.grdOriginalBGM);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.lblLog);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lstLog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OriginalBGM";
			this.Load += new System.EventHandler(this.OriginalBGM_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Labels the controls from the message table, wires the popup and timer handlers, and then
		/// builds the form in a fixed order. The library grid is set up first because the drive
		/// tiles are placed below it. The device grid must exist before the drive tiles, because
		/// selecting a tile writes into _deviceBGMData. The screen is locked for the whole setup
		/// and unlocked at the end.
		/// </summary>
		private void OriginalBGM_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.Text = AppUtil.GetMessage("ID_OBGM_ORIGINALBGM");
				lblTitle.Text = AppUtil.GetMessage("ID_OBGM_ORIGINALBGM");
				lblOBGM.Text = AppUtil.GetMessage("ID_OBGM_ORIGINALBGM");				
				lblDBGM.Text = AppUtil.GetMessage("ID_OBGM_DEVICEBGM");
				btnSelect.Text = AppUtil.GetMessage("ID_OCM_SEL");
				btnExport.Text = AppUtil.GetMessage("ID_OCM_EXPORT");
				lblLog.Text = AppUtil.GetMessage("ID_OCM_LOG");
				
				mnuDBGMDel.Text = AppUtil.GetMessage("ID_OCM_DEL");
				mnuOBGMDel.Text = AppUtil.GetMessage("ID_OCM_DEL");
				mnuOBGMBrowse.Text = AppUtil.GetMessage("ID_OCM_BROWSE");
				mnuClearOutput.Text = AppUtil.GetMessage("ID_OCM_CLEAR");
				lblOBGM.Text = AppUtil.GetMessage("ID_OBGM_ORIGINALBGM");
				lblDBGM.Text = AppUtil.GetMessage("ID_OBGM_DEVICEBGM");
				mnuDeviceBgmCntxtMenu.Popup += new EventHandler(mnuDeviceBgmCntxtMenu_Popup);
				mnuOriginalBgmCntxtMenu.Popup += new EventHandler(mnuOriginalBgmCntxtMenu_Popup);


				tmrEnableScreen.Interval = _enableScreenTimerInterval;
				tmrEnableScreen.Tick += new EventHandler(tmrEnableScreen_Tick);

				this.Resize += new EventHandler(OriginalBgm_Resize);
				EnableScreen(false);
				// The Clear item stays hidden until DisplayLog adds the first log line, so an
				// empty log offers nothing to clear.
				mnuOutput.MenuItems.Remove(mnuClearOutput);			
				InitializeOriginalBgmGrid();
				InitializeDeviceBgmGrid();
				InitializeDriveTiles();
				InitializeOutputList();
				btnPlayer.Top = btnSelect.Top;
				EnableScreen(true);
				AppUtil.GetMainForm().DisableEditMenu(true);
				this.SetDirty(false);	// set the Dirty property of the form to false.
				// Sizes the form to reach the bottom of the export button, then the gap down to
				// the log label, the label, and the log list.
				this.Height = btnExport.Bottom + lstLog.Height + lblLog.Height + (lblLog.Top - btnExport.Bottom); 
				this.AutoScroll = true;
				// Starts with the first library data row selected, below the header row.
				this.SelectGridRow(ref grdOriginalBGM, 1);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		private void mnuOBGMBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				BrowseBgmFiles();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		/// <summary>
		/// The screen is re-enabled on both the success path and the failure path, because
		/// DeleteBgmFromLibrary locks it in row-delete mode.
		/// </summary>
		private void mnuOBGMDel_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteBgmFromLibrary(true);
				EnableScreen(true);
			}
			catch (Exception ex)
			{
				HandleException(ex);
				EnableScreen(true);
			}
		}
		private void mnuDBGMDel_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteFromBgmList();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Reloads the slot grid from the chosen drive. The handler lists the encoded files in the
		/// drive's BGM folder, clears every slot's name, channel, frequency and format (slot
		/// numbers stay), and then puts each file whose name decodes to a valid slot into that slot
		/// along with its RIFF details. The player button is enabled only if at least one matching
		/// file exists. The count logged at the end is the number of files placed into slots.
		/// </summary>
		private void driveTiles_SelectIndexChanged(object sender, Framework.Controls.ControlListView.TileListItem t)
		{
			try
			{
				if (t == null)
				{
					return;
				}

				string[] bgmFiles;

				// select the encoded files from the BGM directory in the device.
				string path = driveTiles.SelectedItem.Title + _deviceBgmDir;
				// A drive without a BGM folder yields an empty file list, so the grid is simply
				// cleared.
				if(Directory.Exists(path) == false)
				{
					// no directory.
					bgmFiles = new string[0];
					btnPlayer.Enabled = false;
				}
				else
				{
					DirectoryInfo dir = new DirectoryInfo(path);
					string wild = _bgmWild; 
					bgmFiles = Directory.GetFiles(dir.FullName, wild);
					if(bgmFiles.Length >= 1)
					{
						btnPlayer.Enabled = true;
					}
					else
					{
						btnPlayer.Enabled = false;
					}
				}

				//Selecting new drive while DeviceBGMData contains earlier device, so 
				//clean the data from the grid..
				EnableScreen(false);
				// The loop runs RowsCount - 1 = 999 times and clears array indexes 0 to 998, one
				// per slot.
				for (int row=0; row < grdDeviceBGM.RowsCount - 1; row++)
				{
					_deviceBGMData.BGM.SetValue("", row);
					_deviceBGMData.NoChannel.SetValue("", row);
					_deviceBGMData.SampFreq.SetValue("", row);
					_deviceBGMData.BGMFormat.SetValue("", row);
				}

				// fill the grid with BGM files information.
				int validBgm = 0;
				for (int i=0; i<bgmFiles.Length; ++i)
				{
					FileInfo fileInfo = new FileInfo(bgmFiles[i]);
					string strBgmIndex = fileInfo.Name;
					// Decoding example: "BG000050.jav" loses "BG" to become "000050.jav", then
					// loses its extension to become "000050". That parses to 50, and 50 / 10 - 1 =
					// 4, which is the array index of slot 5 (the reverse of _encodedFileName).
					strBgmIndex = strBgmIndex.Replace("BG", string.Empty);					
					strBgmIndex = strBgmIndex.Replace(fileInfo.Extension, string.Empty);
					int bgmIndex;
					try
					{
						// A middle part that does not parse as an integer marks the file as
						// foreign, and it is skipped silently.
						bgmIndex = Int32.Parse(strBgmIndex)/10 - 1;
					}
					catch
					{
						// not a valid file.
						continue;
					}
					
					// Only indexes 0 to 998 are kept. For example, "BG000000.jav" decodes to -1
					// and is ignored.
					if(bgmIndex >= 0 && bgmIndex < grdDeviceBGM.RowsCount - 1)
					{						
						// The slot stores the file name without its extension, for example
						// "BG000050". Deletion and playback append _bgmEncodedFileExt to this name
						// to rebuild the path.
						this._deviceBGMData.BGM.SetValue(fileInfo.Name.Substring(0, fileInfo.Name.IndexOf('.')), bgmIndex);
						validBgm++;
						string bgmFullPath = fileInfo.FullName;
						uint bitRate = 0;
						uint blockSize = 0;
						uint channels = 0;
						uint formatID = 0;
						uint samplesPerBlock = 0;
						uint bitsPerSampleLessThan16bits = 0;
						uint bytesPerSec = 0;
						uint bitsPerSampleMoreThan16bits = 0;
						uint sampleRate = 0;
						if(fileInfo.Name.Equals(string.Empty) == false)
						{
							//to read the properties of the selected wave file
							RiffMgr.GetRiffInfo(bgmFullPath, ref blockSize, ref bitRate, ref channels, ref samplesPerBlock, ref bitsPerSampleLessThan16bits, ref bitsPerSampleMoreThan16bits, ref formatID, ref bytesPerSec, ref sampleRate);
							// set the ch.
							this._deviceBGMData.NoChannel.SetValue(channels.ToString(), bgmIndex);
							// set the freq.
							float sampFreq = (float)sampleRate/_sampleFreqUnit;
							string strSampFreq = string.Format("{0}{1}", sampFreq, _sampleFreqUnitSuffix);
							this._deviceBGMData.SampFreq.SetValue(strSampFreq, bgmIndex);
							// set the format.
							if (formatID == _format1)
							{											
								// Format IDs other than the two known ones leave the format column
								// empty.
								this._deviceBGMData.BGMFormat.SetValue(AppUtil.GetMessage("ID_OCM_LPC"), bgmIndex);
							}
							else if (formatID == _format2)
							{
								this._deviceBGMData.BGMFormat.SetValue(AppUtil.GetMessage("ID_OCM_ULAW"), bgmIndex);
							}
							else
							{
								this._deviceBGMData.BGMFormat.SetValue(string.Empty, bgmIndex);
							}
						}
						else
						{
							this._deviceBGMData.NoChannel.SetValue(string.Empty, bgmIndex);
							this._deviceBGMData.SampFreq.SetValue(string.Empty, bgmIndex);
							this._deviceBGMData.BGMFormat.SetValue(string.Empty, bgmIndex);
						}
					}
				}
				DisplayLog(string.Format(AppUtil.GetMessage("ID_OCM_IMPORTED"), validBgm));
				EnableScreen(true);
				grdDeviceBGM.Refresh();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		/// <summary>
		/// The Delete item is always removed first and added back only when some selected row maps
		/// to a slot with a name. The menu therefore never offers Delete for empty slots or the
		/// header row.
		/// </summary>
		private void mnuDeviceBgmCntxtMenu_Popup(object sender, EventArgs e)
		{
			bool itemExists = false;
			try
			{
				if (mnuDeviceBgmCntxtMenu.MenuItems.Contains(mnuDBGMDel))
				{
					mnuDeviceBgmCntxtMenu.MenuItems.Remove(mnuDBGMDel);
				}
				for (int i=0; i<grdDeviceBGM.Selection.SelectedRows.Length; ++i)
				{
					int index = grdDeviceBGM.Selection.SelectedRows[i].Index;
					// Converts the grid row to a slot index, so the header row becomes -1 and is
					// skipped.
					index--;
					if((index >= 0)&& (this._deviceBGMData.BGM.GetValue(index).ToString() != string.Empty))
					{
						itemExists = true;
						break;
					}
				}
				if (itemExists)
				{
					mnuDeviceBgmCntxtMenu.MenuItems.Add(mnuDBGMDel);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		/// <summary>
		/// Same rule for the library grid, except that the name is read directly from column 1 of
		/// the grid. The trailing "*" row has an empty name, so selecting only that row hides
		/// Delete.
		/// </summary>
		private void mnuOriginalBgmCntxtMenu_Popup(object sender, EventArgs e)
		{
			bool itemExists = false;
			try
			{
				if (mnuOriginalBgmCntxtMenu.MenuItems.Contains(mnuOBGMDel))
				{
					mnuOriginalBgmCntxtMenu.MenuItems.Remove(mnuOBGMDel);
				}

				for (int count=0; count<this.grdOriginalBGM.Selection.SelectedRows.Length; ++count)
				{
					int rowIndex = this.grdOriginalBGM.Selection.SelectedRows[count].Index;
					if (grdOriginalBGM[rowIndex,1].Value.ToString() != string.Empty)
					{
						itemExists = true;
						break;
					}
				}
				if (itemExists)
				{
					mnuOriginalBgmCntxtMenu.MenuItems.Add(mnuOBGMDel);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		protected override bool OnIsDirty()
		{
			//Is the form dirty (has it been changed but not yet saved)?
			//return the dirtyform property of the commonform.
			return DirtyForm;
		}
		/// <summary>
		/// Saves the slot assignments. It reloads the project's list file, rewrites all 999 slot
		/// keys and the count through FillBgmList, and then saves the file. A failure at either
		/// step shows and logs the same error and returns false without clearing the dirty flag.
		/// Success clears it.
		/// </summary>
		protected override bool OnSave()
		{
			try
			{
				bool isOperationSuccessful = true;
				BGMListFile bgmFile = GetBGMFile();
				isOperationSuccessful = FillBgmList(ref bgmFile);
				if(isOperationSuccessful == false)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_OBGM_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_OBGM_FILE"));
					return isOperationSuccessful;
				}
				isOperationSuccessful = bgmFile.Save();
				if(isOperationSuccessful == false)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_OBGM_FILE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_OBGM_FILE"));
					return isOperationSuccessful;
				}
				//dirty flag is reset to false after the form is saved.
				SetDirty(false);			
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
			return true;
		}
		/// <summary>
		/// Re-enables the main form's Edit menu, which OriginalBGM_Load disabled, before closing.
		/// </summary>
		protected override void OnClose()
		{
			try
			{
				AppUtil.GetMainForm().DisableEditMenu(false);
				this.Close();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		protected override void OnCommunication_Event()
		{
			try
			{
				EnableScreen(true);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}			
		}
		/// <summary>
		/// Triggered when a device is attached or removed, so the drive tiles follow the current
		/// drive list.
		/// </summary>
		protected override void OnDeviceChanged()
		{
			try
			{
				//If a device has been connected or removed, the drive list is updated accordingly
				UpdateDriveList();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}			
		}

		/// <summary>
		/// Brings the tile count to the drive count minus one, because the first entry of the drive
		/// list is never shown. It then rewrites each tile's title and name in order. Example: 5
		/// tiles and 4 drive entries means 3 tiles are needed, so tiles 4 and 3 are removed from
		/// the end before the titles are refilled.
		/// </summary>
		private void UpdateDriveList()
		{
			ArrayList driveInfo = AppUtil.GetDriveList();
			if (driveTiles.Count < driveInfo.Count - 1)
			{
				for (int i=driveTiles.Count; i<driveInfo.Count-1; i++)
				{
					TileListItem item = new TileListItem();
					driveTiles.Add(item);
				}
			}

			if (driveTiles.Count > driveInfo.Count - 1)
			{
				for (int i=driveTiles.Count-1; i>=driveInfo.Count-1; i--)
				{
					driveTiles.RemoveAt(i);
				}
			}
			// Skip the first element.
			int driveCounter = 0;
			bool First = true;
			foreach (DriveInfo di in driveInfo)
			{
				if (First)
					First = false;
				else
				{
					driveTiles[driveCounter].Title = di.Letter;
					driveTiles[driveCounter].Description = di.Name;
					driveTiles[driveCounter].Footer = string.Empty;
					driveCounter++;
				}
			}

			//highlight the first item.
			if (driveTiles[0] != null)
			{
				// Reselects the first tile so a drive is always chosen after the list changes.
				driveTiles[0].Selected = true;
			}
			
			driveTiles.Select();
			driveTiles.Focus();
		}
		private void mnuBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				BrowseBgmFiles();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		/// <summary>
		/// Copies the selected library rows into consecutive device slots, starting at the first
		/// selected device row. A file already present in any slot is rejected with a message, and
		/// the user must confirm replacing an occupied slot. The target advances only after a row
		/// has actually been written. Each successful copy marks the form dirty, and the number
		/// written is logged.
		/// </summary>
		private void btnSelect_Click(object sender, EventArgs e)
		{
			try
			{
				if (grdOriginalBGM.Selection.SelectedRows.Length == 0)
				{
					return;
				}
				// This is a grid row number, so the slot index is index - 1. It is read once, and
				// the loop then moves it forward by itself.
				int index = grdDeviceBGM.Selection.SelectedRows[0].Index;
				int updatedCount = 0;

				// current + selected - first row.
				if(index + grdOriginalBGM.Selection.SelectedRows.Length > grdDeviceBGM.RowsCount)
				{
					//means that the user will be going to select something that is not in the list.
					int len = grdOriginalBGM.Selection.SelectedRows.Length;
					if(len > (this.grdOriginalBGM.RowsCount - 1))
					{
						len = this.grdOriginalBGM.RowsCount - 1;
					}
					string bgmName = grdOriginalBGM[len, 1].DisplayText;
					if(bgmName.Equals(string.Empty))
					{
						len--;
					}
					//alert message
					MessageBox.Show(AppUtil.GetMessage("MSG_OBGM_BGM_OVERFLOW"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				this.EnableScreen(false);
				for (int x=0; x<grdOriginalBGM.Selection.SelectedRows.Length; ++x)
				{
					bool isAlreadySelected = false;
					// Skips the header row and the trailing "*" row, whose name is empty.
					if(grdOriginalBGM.Selection.SelectedRows[x].Index != 0 
						&& grdOriginalBGM[grdOriginalBGM.Selection.SelectedRows[x].Index, 1].DisplayText != "")
					{
						for (int row=0; row<grdDeviceBGM.RowsCount - 1; ++row)
						{
							// The slot name with ".jav" appended is compared against the full
							// library file name. For example, slot "x" blocks library file
							// "x.jav".
							if(grdOriginalBGM[grdOriginalBGM.Selection.SelectedRows[x].Index, 1].DisplayText == this.DBGMData.BGM.GetValue(row).ToString() + _bgmEncodedFileExt)
							{
								//Value cannot be added to the device BGM grid as it already exists.
								MessageBox.Show(string.Format(AppUtil.GetMessage("MSG_OBGM_ALREADY_SELECTED"), this.DBGMData.BGM.GetValue(row).ToString()), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								isAlreadySelected = true;
								break;
							}
						}
						if(isAlreadySelected == false)
						{					
							// Proceeds when the target slot is empty or the user does not answer
							// No. The prompt shows the grid row number, which equals the slot's
							// displayed number.
							if(!(this.DBGMData.BGM.GetValue(index-1).ToString()!=string.Empty) || MessageBox.Show(string.Format(AppUtil.GetMessage("MSG_OBGM_BGM_REPLACE"), index), AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
							{
								updatedCount++;
								SetDirty(true);
								//values changed on the 2nd column of the grid.
								this.DBGMData.BGM.SetValue(grdOriginalBGM[grdOriginalBGM.Selection.SelectedRows[x].Index , 1].DisplayText, index-1);
								//values changed on the 3rd column of the grid.
								this.DBGMData.NoChannel.SetValue(grdOriginalBGM[grdOriginalBGM.Selection.SelectedRows[x].Index , 4].DisplayText, index-1);
								//values changed on the 4th column of the grid.
								this.DBGMData.SampFreq.SetValue(grdOriginalBGM[grdOriginalBGM.Selection.SelectedRows[x].Index , 5].DisplayText, index-1);
								//values changed on the 5th column of the grid.
								this.DBGMData.BGMFormat.SetValue(grdOriginalBGM[grdOriginalBGM.Selection.SelectedRows[x].Index , 6].DisplayText, index-1);

								// Moves the visible selection to the next row unless the last slot
								// was just filled. The local index still advances, so the next
								// library row goes to the next slot.
								if (index + 1 != this.grdDeviceBGM.RowsCount)
								{
									SelectGridRow(ref grdDeviceBGM, index + 1);
								}
								index++;
							}
						}
					}
				}
				DisplayLog(string.Format(AppUtil.GetMessage("MSG_OBGM_BGM_LIST_UPDATED"),updatedCount));
				DisplayLog(AppUtil.GetMessage("ID_OCM_READY"));
				btnSelect.Focus();
				EnableScreen(true);
				grdDeviceBGM.Refresh();
			}
			catch (Exception ex)
			{
				HandleException(ex);
				EnableScreen(true);
				grdDeviceBGM.Refresh();
			}
		}
		/// <summary>
		/// Clears the selected device slots and deletes each slot's encoded file from the selected
		/// drive. The user confirms through a dialog with Yes, No, Cancel and a yes-to-all OK. Each
		/// slot is cleared whether or not its file existed on the drive. Rows whose slot is already
		/// empty are skipped, and the number cleared is logged.
		/// </summary>
		internal void DeleteFromBgmList()
		{
			int index = 0;
			int[] rowIndex = new Int32[grdDeviceBGM.Selection.SelectedRows.Length];
			if(rowIndex.Length == 0)
			{
				return;
			}
			
			this.EnableScreen(false);
			//for message box
			MessageBoxEx msgbox = new MessageBoxEx();
			msgbox.Title = AppUtil.ApplicationName;
			bool YesToAll = false;
			int updatedCount = 0;

			//taking the row index after IO operations.
			for (int i=0; i<rowIndex.Length; ++i)
			{
				// The row numbers are copied before the loop because SelectGridRow inside the loop
				// clears and replaces the grid's selection.
				rowIndex[i] = grdDeviceBGM.Selection.SelectedRows[i].Index;
			}
			string bgmFileName = string.Empty;
			for (int count=0; count<rowIndex.Length; ++count)
			{
				index = rowIndex[count] - 1;
				if(index >= 0)
				{
					if(index < grdDeviceBGM.RowsCount - 1)
					{
						SelectGridRow(ref grdDeviceBGM, index + 1);
					}
					bgmFileName = this.DBGMData.BGM.GetValue(index).ToString();
					if(bgmFileName == string.Empty)
					{
						//Not already exists
						continue;
					}

					// Path of the slot's file: drive title, the BGM folder, the stored name and
					// .jav. For example, slot name "BG000050" resolves to BGM\BG000050.jav on the
					// chosen drive.
					string selectedDevBgmFileName = driveTiles.SelectedItem.Title + _deviceBgmDir + @"\" + bgmFileName + _bgmEncodedFileExt;
					if (YesToAll == false)
					{
						msgbox.Message = string.Format(AppUtil.GetMessage("MSG_DEL_CNFRM_BGM_LIST"), bgmFileName);
						DialogResult result = msgbox.ShowDialog();
						switch (result)
						{							
							case DialogResult.Cancel:
								// Cancel sets the counter past the end, so the continue leaves the
								// loop and the remaining rows are untouched.
								count = rowIndex.Length;
								continue;
							case DialogResult.No:
								continue;
							case DialogResult.Yes:
								YesToAll = false;
								if (File.Exists(selectedDevBgmFileName))
								{
									File.Delete(selectedDevBgmFileName);
								}
								break;
							case DialogResult.OK:
								// OK stands for yes-to-all. Later rows skip the dialog and go
								// through the else branch below.
								YesToAll = true;
								if (File.Exists(selectedDevBgmFileName))
								{
									File.Delete(selectedDevBgmFileName);
								}
								break;
						}
					}
					else
					{
						if (File.Exists(selectedDevBgmFileName))
						{
							File.Delete(selectedDevBgmFileName);
						}
					}
					
					this.DBGMData.BGM.SetValue(string.Empty, index);
					this.DBGMData.NoChannel.SetValue(string.Empty, index);
					this.DBGMData.SampFreq.SetValue(string.Empty, index);
					this.DBGMData.BGMFormat.SetValue(string.Empty, index);
					// Moves focus two grid rows beyond the slot index, which is the row after the
					// one just cleared, when that row exists.
					if (index+2<grdDeviceBGM.RowsCount)
						grdDeviceBGM.Rows[index + 2].Focus();
					updatedCount++;
					DisplayLog(string.Format(AppUtil.GetMessage("MSG_OBGM_BGM_LIST_FILE_DELETE"), bgmFileName));

					//Select the current row in the grid
					if(index < grdDeviceBGM.RowsCount - 1)
					{
						SelectGridRow(ref grdDeviceBGM, index + 1);
					}
				}
			}
			DisplayLog(string.Format(AppUtil.GetMessage("MSG_OBGM_BGM_LIST_DELETE"), updatedCount));
			DisplayLog(AppUtil.GetMessage("ID_OCM_READY"));
			// Selects again the row the loop left selected, so that focus and selection agree.
			this.SelectGridRow(ref grdDeviceBGM, grdDeviceBGM.Selection.SelectedRows[0].Index);
			EnableScreen(true);
			grdDeviceBGM.Refresh();
		}
		private void mnuDeviceBgmDelete_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteFromBgmList();				
			}
			catch (Exception ex)
			{
				HandleException(ex);
				EnableScreen(true);
			}
		}
		private void mnuDelete_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteBgmFromLibrary(true);
				EnableScreen(true);
			}
			catch (Exception ex)
			{
				HandleException(ex);
				EnableScreen(true);
			}
		}

		/// <summary>
		/// Deletes library files in two modes. With deleteRow true it works on the selected rows:
		/// it asks for confirmation, removes each file and grid row, and renumbers and restyles the
		/// rows below. With deleteRow false (used by BrowseBgmFiles) it takes the focused row,
		/// deletes the file behind it without asking, and keeps the row so the caller can overwrite
		/// its cells. Every return shown here returns true.
		/// </summary>
		internal bool DeleteBgmFromLibrary(bool deleteRow)
		{
			string bgmLibPath = AppUtil.GetFolderSettings().BGMLib;
			int selectedIndex = 0;
			RowInfo[] rows;
			if(deleteRow == true)
			{
				rows = new RowInfo[this.grdOriginalBGM.Selection.SelectedRows.Length];
			}
			else
			{
				rows = new RowInfo[1];
			}
			if(rows.Length == 0)
			{
				return true;
			}

			
			if(deleteRow == true)
			{
				for(int count = 0; count < rows.Length; ++count)
				{
					rows[count] = this.grdOriginalBGM.Selection.SelectedRows[count];
				}
				this.EnableScreen(false);
			}
			else
			{
				rows[0] = this.grdOriginalBGM.FocusRow;
			}
			MessageBoxEx msgbox = new MessageBoxEx();
			msgbox.Title = AppUtil.ApplicationName;
			bool yesAll = false;
			int updatedCount = 0;
			string sFileName = string.Empty;
			for (int count=0; count<rows.Length; ++count)
			{
				// Row 0 is the header and is never deleted.
				selectedIndex = rows[count].Index;
				if((selectedIndex != 0))
				{
					if(selectedIndex < this.grdOriginalBGM.RowsCount)
					{
						
						this.SelectGridRow(ref grdOriginalBGM, selectedIndex);
					}
					sFileName = grdOriginalBGM[selectedIndex,1].DisplayText;
					// An empty name, which is the trailing "*" row, ends the whole operation, not
					// just this row.
					if(sFileName == "")
					{
							EnableScreen(true);
							return true;
					}
					string fileToBeDeleted = bgmLibPath + @"\" + grdOriginalBGM[selectedIndex,1];
						// A missing library file is logged and ends the operation, and no rows
						// after it are processed.
						if (File.Exists(fileToBeDeleted)==false)
						{
							DisplayLog(string.Format(AppUtil.GetMessage("ERR_OBGM_FILE_NOT_FOUND"), fileToBeDeleted));
							grdOriginalBGM.Focus();
							this.EnableScreen(true);
							return true;
						}
						DialogResult result;
						if (yesAll == false)
						{
							if(deleteRow == true)
							{
								msgbox.Message = string.Format(AppUtil.GetMessage("MSG_DEL_CNFRM_BGM_LIB"), sFileName);
								result = msgbox.ShowDialog();
								// In row mode Cancel stops, No skips the row, and OK turns on
								// yes-to-all. Yes falls through to the deletion below.
								switch (result)
								{							
									case DialogResult.Cancel:
										count = rows.Length;
										continue;
									case DialogResult.No:
										continue;
									case DialogResult.OK:
										yesAll = true;
										break;
								}
							}
						}
						
						//For ReadOnly file
						FileAttributes attr = File.GetAttributes(fileToBeDeleted);
						// Clears the read-only flag first, because File.Delete throws
						// UnauthorizedAccessException on a read-only file.
						if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						{
							File.SetAttributes(fileToBeDeleted, attr & ~FileAttributes.ReadOnly);
						}
						File.Delete(fileToBeDeleted);
						if(deleteRow == true)
						{
							// Removing the row moves the later rows up one place, so selectedIndex
							// now points at the row that followed the deleted one.
							this.grdOriginalBGM.Rows.Remove(selectedIndex);
							this.SelectGridRow(ref grdOriginalBGM, selectedIndex);
							// Renumbers and restyles every row from the deleted position down.
							// Example: with rows 1 to 4 and "*" at row 5, deleting row 2 leaves 5
							// rows in total. Rows 2 and 3 are renumbered 2 and 3, and row 4
							// becomes "*".
							for (int i=selectedIndex; i<this.grdOriginalBGM.RowsCount; ++i)
							{
								if (((this.grdOriginalBGM.RowsCount-1) == i))
								{
									grdOriginalBGM[i,0].Value = "*";
								}
								else
								{
									grdOriginalBGM[i,0].Value = i;
								}
								if((i%2)==1)
								{
									//1 is column that contains the file name
									((ICellVirtual)grdOriginalBGM[i,1]).VisualModel = this.m_VisualProperties;
									// In data rows column 2 is covered by the name cell's span of
									// 2, so it is styled separately only when the name cell does
									// not span it.
									if(grdOriginalBGM[i,1].ColumnSpan==1)
									{
										((ICellVirtual)grdOriginalBGM[i,2]).VisualModel = this.m_VisualProperties4;
									}
									((ICellVirtual)grdOriginalBGM[i,3]).VisualModel = this.m_VisualProperties2;
									((ICellVirtual)grdOriginalBGM[i,4]).VisualModel = this.m_VisualProperties2;
									((ICellVirtual)grdOriginalBGM[i,5]).VisualModel = this.m_VisualProperties2;
									((ICellVirtual)grdOriginalBGM[i,6]).VisualModel = this.m_VisualProperties2;
								}
								else
								{
									((ICellVirtual)grdOriginalBGM[i,1]).VisualModel = this.m_VisualProperties1;
									if(grdOriginalBGM[i,1].ColumnSpan==1)
									{
										((ICellVirtual)grdOriginalBGM[i,2]).VisualModel = this.m_VisualProperties5;
									}
									((ICellVirtual)grdOriginalBGM[i,3]).VisualModel = this.m_VisualProperties3;
									((ICellVirtual)grdOriginalBGM[i,4]).VisualModel = this.m_VisualProperties3;
									((ICellVirtual)grdOriginalBGM[i,5]).VisualModel = this.m_VisualProperties3;
									((ICellVirtual)grdOriginalBGM[i,6]).VisualModel = this.m_VisualProperties3; 
								}
							}
						}
						updatedCount++;
						DisplayLog(string.Format(AppUtil.GetMessage("MSG_OBGM_BGM_LIB_FILE_DELETE"), sFileName));
						grdOriginalBGM.Focus();
				}
			}
			DisplayLog(string.Format(AppUtil.GetMessage("MSG_OBGM_BGM_LIB_DELETE"), updatedCount));
			DisplayLog(AppUtil.GetMessage("ID_OCM_READY"));
			this.SelectGridRow(ref grdOriginalBGM, this.grdOriginalBGM.Selection.SelectedRows[0].Index);
			EnableScreen(true);
			return true;
		}

		/// <summary>
		/// Opens the communication port with the configured port settings. A return code of 200
		/// counts as success. Any other code puts the error text in the status bar and the log and
		/// returns false. An exception is logged and shown, and the method returns false.
		/// </summary>
		private bool ConnectToDevice()
		{
			try
			{
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_CONNECTING");
				string ermesg = "";
				FileManager.PortSettings settings = AppUtil.GetConfig().GetPortSettings();
				long ret = AppUtil.GetCommunication().Connect(settings.ComPort, (uint)settings.TransmissionRate, (uint)settings.DataBits, settings.GetStopBit_uint() , settings.GetParity_uint(), settings.GetFlowControl_uint(), 0, 0, ref ermesg);
				if (ret!= 200)
				{
					AppUtil.MDIForm.StatusBar.Text = ermesg;
					DisplayLog(ermesg);
					return false;
				}
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");
				return true;
			}
			catch (Exception err)
			{
				ErrorLog.Write(LogType.FILE,err);
				ErrorLog.Show(LogType.FILE,err);
			}    
			return false;
		}

		/// <summary>
		/// Sends srcFile through the shared communication object. A code of 200 counts as success,
		/// and any other code passes the error text back through errMessage and returns false.
		/// </summary>
		private bool SendFile(string srcFile, string destFile,ref string errMessage)
		{
			try
			{
				string errMsg = string.Empty;
				Communication comm = AppUtil.GetCommunication();
				if (comm.SendFile(srcFile, ref errMsg) != 200)
				{
					errMessage = errMsg;
					return false;
				}
				return true;
			}
			catch(Exception err)
			{
				ErrorLog.Write(LogType.FILE,err);
				ErrorLog.Show(LogType.FILE,err);
			}    
			return false;
		}
		/// <summary>
		/// Exports every named slot. Unsaved changes must be saved first, otherwise the export is
		/// cancelled. A drive tile must be selected and its root must exist. Each slot's library
		/// file is encoded into the project's TMP folder, and the result is copied to the drive's
		/// BGM folder or sent through the port when the device tile is chosen. The temporary file
		/// is removed either way. The count exported is logged, and the slot grid is then reloaded
		/// from the drive.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			try
			{
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_EXPORT");
				if (DirtyForm)
				{
					if (DialogResult.Yes == MessageBox.Show(AppUtil.GetMessage("ID_OBGM_SAVE_EXPORT"), AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						OnSave();
					}
					else
					{
						MessageBox.Show(AppUtil.GetMessage("ID_OCM_EXPORT_CANCEL"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						DisplayLog(AppUtil.GetMessage("ID_OCM_EXPORT_CANCEL"));
						btnExport.Focus();
						return;
					}
				}
				if (driveTiles.SelectedItem == null)
				{
					DisplayLog(AppUtil.GetMessage("MSG_OCM_NO_DEVICE"));
					//set the focus on to the export button
					btnExport.Focus();
					MessageBox.Show(AppUtil.GetMessage("MSG_OCM_SEL_DEVICE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}				

				// A tile whose title equals the ID_OCM_DEVICE message is the port-connected
				// device. Every other tile is a drive, and its root folder must exist.
				if (driveTiles.SelectedItem.Title != AppUtil.GetMessage("ID_OCM_DEVICE"))
				{
					if (!Directory.Exists(driveTiles.SelectedItem.Title + @"\"))
					{
						MessageBox.Show(AppUtil.GetMessage("MSG_OCM_NO_DRIVE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return ;
					}
				}
				if (driveTiles.SelectedItem.Title != AppUtil.GetMessage("ID_OCM_DEVICE"))
				{
					string bgmLibPath = AppUtil.GetFolderSettings().BGMLib;
					string bgmExportTxPath = AppUtil.GetActiveProject().GetProjectFile().ProjectPath + _tempDir;
					string deviceBgmDir = driveTiles.SelectedItem.Title + _deviceBgmDir;
					// Exporting into the library folder itself is refused.
					if (bgmLibPath.Equals(deviceBgmDir))
					{
						DisplayLog(AppUtil.GetMessage("MSG_OCM_DRIVE_SAME"));
						//set the focus on to the export button
						btnExport.Focus();
						MessageBox.Show(AppUtil.GetMessage("MSG_OCM_DRIVE_SAME"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;				
					}
					EnableScreen(false);
					DisplayLog(AppUtil.GetMessage("MSG_OCM_EXPORTING"));
					//set the focus on to the export button
					btnExport.Focus();
					#region Current Project
					// The arrays have RowsCount (1000) entries, and the loop fills entries 0 to
					// 998. destFilesCount increases on every pass, empty slots included, so it
					// always equals i and sourceFiles[i] lines up with destinationFiles[i] and
					// tempFile[i].
					string []sourceFiles = new string[grdDeviceBGM.RowsCount];
					string []tempFile = new string[grdDeviceBGM.RowsCount];
					string []destinationFiles = new string[grdDeviceBGM.RowsCount];
					string tempFileName = string.Empty;
					int destFilesCount = 0;
					for (int i=0; i<grdDeviceBGM.RowsCount-1; i++) 
					{
						if (this.DBGMData.BGM.GetValue(i).ToString() != string.Empty)
						{
							sourceFiles[destFilesCount++] = bgmLibPath + "\\" + this.DBGMData.BGM.GetValue(i).ToString();
						}
						else
						{
							sourceFiles[destFilesCount++] = null;
							continue;
						}
						// Example: a slot at index 4 holding "a.wav" reads library\a.wav, encodes
						// to the TMP folder as BG000050.jav, and copies to the drive's BGM folder
						// under the same name.
						tempFileName = @"\" + string.Format(_encodedFileName, i+1);
						destinationFiles[i] = deviceBgmDir + tempFileName;
						tempFile[i] = bgmExportTxPath + tempFileName;
					}
					// Creates the scratch folder, or does nothing if it already exists.
					Directory.CreateDirectory(bgmExportTxPath);					
					// The drive's BGM folder is not created here. If it is missing, the export
					// stops before any file is written.
					if (Directory.Exists(deviceBgmDir)==false)
					{
						DisplayLog(AppUtil.GetMessage("MSG_OCM_NO_DRIVE"));
						btnExport.Focus();
						MessageBox.Show(AppUtil.GetMessage("MSG_OCM_NO_DRIVE"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						EnableScreen(true);
						return;
					}
					int resultFilesCount = 0;
					for(int i=0; i<sourceFiles.Length; ++i) 
					{
						if(sourceFiles[i] != null)
						{
							// Pumps pending UI messages so the log and the window keep repainting
							// during a long export.
							AppUtil.DoEvents();
							if(File.Exists(sourceFiles[i]) == false)
							{
								btnExport.Focus();
								continue;
							}
							DisplayLog(string.Format(AppUtil.GetMessage("MSG_OCM_EXPORTING_FILE"), sourceFiles[i], destinationFiles[i]));
							//set the focus on to the export button
							btnExport.Focus();
							// Encoding results of zero or less count as failures. The slot is
							// logged as corrupt and skipped.
							if(RiffMgr.EncodeWAV(sourceFiles[i], tempFile[i]) <= 0)
							{
								DisplayLog(string.Format(AppUtil.GetMessage("ERR_OCM_CORRUPT_FILE"), sourceFiles[i]));
								//set the focus on to the export button
								btnExport.Focus();
							}
							else
							{
								try
								{
									// Copies with overwrite, so an existing encoded file for the
									// same slot is replaced. A failed copy is reported as a full
									// device, and its temporary file is removed.
									File.Copy(tempFile[i], destinationFiles[i], true);
								}
								catch
								{
									DisplayLog(string.Format(AppUtil.GetMessage("MSG_OCM_DEVICE_FULL"), sourceFiles[i]));
									btnExport.Focus();
									File.Delete(tempFile[i]);
									continue;
								}
								File.Delete(tempFile[i]);
								resultFilesCount++;
							}
						}
					}
					DisplayLog(string.Format(AppUtil.GetMessage("MSG_OCM_EXPORTED"), resultFilesCount.ToString()));
					//set the focus on to the export button
					btnExport.Focus();
					// The screen is unlocked by the timer's first tick, which runs after this
					// handler returns.
					tmrEnableScreen.Start();
					#endregion Current Project
				}
				else
				{
					string bgmLibPath = AppUtil.GetFolderSettings().BGMLib;
					string bgmExportTxPath = AppUtil.GetActiveProject().GetProjectFile().ProjectPath + _tempDir;
					string deviceBgmDir = driveTiles.SelectedItem.Title + _deviceBgmDir;
					if (bgmLibPath.Equals(deviceBgmDir))
					{
						DisplayLog(AppUtil.GetMessage("MSG_OCM_DRIVE_SAME"));
						//set the focus on to the export button
						btnExport.Focus();
						MessageBox.Show(AppUtil.GetMessage("MSG_OCM_DRIVE_SAME"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;				
					}
					EnableScreen(false);
					DisplayLog(AppUtil.GetMessage("MSG_OCM_EXPORTING"));
					//set the focus on to the export button
					btnExport.Focus();
					// For Device
					string []sourceFiles = new string[grdDeviceBGM.RowsCount];
					string []tempFile = new string[grdDeviceBGM.RowsCount];
					string []destinationFiles = new string[grdDeviceBGM.RowsCount];
					string tempFileName = string.Empty;
					int destFilesCount = 0;
					for (int i=0; i<grdDeviceBGM.RowsCount-1; i++) 
					{
						if (this.DBGMData.BGM.GetValue(i).ToString() != string.Empty)
						{
							// The stored name already includes its extension and locates the
							// source file directly.
							sourceFiles[destFilesCount++] = bgmLibPath + "\\" + this.DBGMData.BGM.GetValue(i).ToString();
						}
						else
						{
							sourceFiles[destFilesCount++] = null;
							continue;
						}
						tempFileName = @"\" + string.Format(_encodedFileName, i+1);
						destinationFiles[i] = deviceBgmDir + tempFileName;
						tempFile[i] = bgmExportTxPath + tempFileName;
					}

					// The port is opened only after the file lists are built. If the connection
					// fails, the screen is unlocked and nothing is encoded.
					if (!ConnectToDevice())
					{
						EnableScreen(true);
						return;
					}
					
					Directory.CreateDirectory(bgmExportTxPath);
					
					int resultFilesCount = 0;
					//convert the wav file to jav file format
					for (int i=0; i<sourceFiles.Length; i++) 
					{
						if (sourceFiles[i] != null)
						{
							AppUtil.DoEvents();
							if (File.Exists(sourceFiles[i])==false)
							{
								DisplayLog(string.Format(AppUtil.GetMessage("ERR_OBGM_FILE_NOT_FOUND"), sourceFiles[i]));
								btnExport.Focus();
								continue;
							}
            
							DisplayLog(string.Format(AppUtil.GetMessage("MSG_OCM_EXPORTING_FILE"), sourceFiles[i], ""));
							//set the focus on to the export button
							btnExport.Focus();

							//Reading each .wav file--> encoding to temp--> sending to device
							if(RiffMgr.EncodeWAV(sourceFiles[i], tempFile[i]) <= 0)
							{
								DisplayLog(string.Format(AppUtil.GetMessage("ERR_OCM_CORRUPT_FILE"), sourceFiles[i]));
								//set the focus on to the export button
								btnExport.Focus();
							}
							else
							{
								string errMessage = string.Empty;
								// The temporary file is deleted whether the send fails or
								// succeeds. Only successful sends are counted.
								if(!SendFile(tempFile[i], "", ref errMessage))
								{
									DisplayLog(sourceFiles[i] +" : "+ errMessage);
									btnExport.Focus();
									File.Delete(tempFile[i]);
								}
								else
								{
									File.Delete(tempFile[i]);
									resultFilesCount++;
								}
							}
						}
					}
					DisplayLog(string.Format(AppUtil.GetMessage("MSG_OCM_EXPORTED"), (resultFilesCount.ToString())));
					//set the focus on to the export button
					btnExport.Focus();

					tmrEnableScreen.Start();
				}
				// Reloads the slot grid from the selected tile, so it shows the names found on the
				// drive after the export.
				driveTiles_SelectIndexChanged(sender, driveTiles.SelectedItem);
			}
			catch (Exception ex)
			{
				EnableScreen(true);
				HandleException(ex);
			}
		}
		private void mnuClearOutput_Click(object sender, EventArgs e)
		{
			try
			{
				// Clearing the log also hides the Clear item until DisplayLog writes the next
				// line.
				lstLog.Items.Clear();
				mnuOutput.MenuItems.Remove(mnuClearOutput);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}			
		}
		/// <summary>
		/// One-shot timer: it unlocks the screen once and then stops.
		/// </summary>
		private void tmrEnableScreen_Tick(object sender, EventArgs e)
		{
			EnableScreen(true);
			tmrEnableScreen.Stop();
		}
		/// <summary>
		/// Starts an external player process in the working directory, passing the path of the
		/// first selected slot's encoded file on the chosen drive. The slot name is expected
		/// without an extension, as stored by the drive scan, and the arguments stay empty for an
		/// empty slot. A launch failure is written only to the error log, and the cursor is always
		/// restored in the finally block.
		/// </summary>
		private void btnPlayer_Click(object sender, EventArgs e)
		{
			string driveName = driveTiles.SelectedItem.Title;
			// The grid row minus 1 gives the slot index.
			string bgmFileName = (string)_deviceBGMData.BGM.GetValue(grdDeviceBGM.Selection.SelectedRows[0].Index - 1);
			System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
			System.Diagnostics.Process player = new System.Diagnostics.Process();
			try
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;
					startInfo.FileName = ".\\PA_D_FilePlayer.exe";
					if (bgmFileName != string.Empty)
					{
						startInfo.Arguments = driveName + _deviceBgmDir + @"\" + bgmFileName + _bgmEncodedFileExt;
					}
					startInfo.CreateNoWindow = true;
					startInfo.UseShellExecute = false;
					player = System.Diagnostics.Process.Start(startInfo);
				}
				catch (Exception ex)
				{
					ErrorLog.Write(LogType.FILE, "MYDEBUG:" + ex.Message);
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
				player.Dispose();
			}
		}

		#endregion Form Events

		#region Form Methods
		/// <summary>
		/// Lays out the library grid and the Select button, wires its context menu, builds the
		/// shared visual and behavior models and the header row, and then adds one row per valid
		/// library file plus a trailing "*" row for browsing in new files. If the library folder is
		/// missing, an error is reported and only the header is left.
		/// </summary>
		private void InitializeOriginalBgmGrid()
		{
			//tab title
			lblDBGM.Top = lblTitle.Bottom + _gridTileGap/2;
			lblOBGM.Top = lblTitle.Bottom + _gridTileGap/2;

			//***menu for the grid (flex model)
			grdOriginalBGM.ContextMenuStyle = ContextMenuStyle.CellContextMenu;
			grdOriginalBGM.ContextMenu = mnuOriginalBgmCntxtMenu;
			//event for browse
			mnuOBGMBrowse.Click += new EventHandler(mnuOBGMBrowse_Click);
			//event for delete
			mnuOBGMDel.Click += new EventHandler(mnuOBGMDel_Click);
			// Delete starts hidden. The popup handler adds it back when a selected row has a name.
			if (mnuOriginalBgmCntxtMenu.MenuItems.Contains(mnuOBGMDel))
			{
				mnuOriginalBgmCntxtMenu.MenuItems.Remove(mnuOBGMDel);
			}

			//align Original BGM grid.
			lblOBGM.Top = lblTitle.Bottom + _gridTileGap/2;
			this.grdOriginalBGM.Top = lblOBGM.Bottom;
			this.grdOriginalBGM.Height = (int)(this.Height/100f*_gridHeightPercent);
			// Centres the Select button vertically beside the library grid.
			int top = grdOriginalBGM.Top + grdOriginalBGM.Height/2 - btnSelect.Height/2;
			btnSelect.Top = top;

			//the grid needn't autoscroll
			grdOriginalBGM.AutoScroll = false;

			grdOriginalBGM.RowsCount = 1;
			grdOriginalBGM.ColumnsCount = _originalBGMColCount;
			grdOriginalBGM.FixedRows = _fixedRows;
			grdOriginalBGM.FixedColumns = _fixedCols;
			grdOriginalBGM.Selection.SelectionMode = GridSelectionMode.Row;

			//set the default width
			grdOriginalBGM.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			// Column 0 gets a fixed width of 40 pixels, reusing the grid percentage constant as a
			// width.
			grdOriginalBGM.Columns[0].Width = _gridHeightPercent;
			grdOriginalBGM.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalBGM.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalBGM.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalBGM.Columns[4].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalBGM.Columns[5].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalBGM.Columns[6].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalBGM.Selection.EnableMultiSelection = true;

			m_VisualProperties = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties1 = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties1.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);

			//Right Aligned
			m_VisualProperties2 = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties2.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			m_VisualProperties3=new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties3.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);
			m_VisualProperties3.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			m_VisualProperties4 = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties5 = new SourceGrid2.VisualModels.Common(false);

			ColHeaderModel = new SourceGrid2.VisualModels.Header(false);
			ColHeaderModel.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			ColHeaderModel.TextAlignment=System.Drawing.ContentAlignment.MiddleLeft;
			ColHeaderModel1 = new SourceGrid2.VisualModels.Header(false);
			ColHeaderModel1.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			ColHeaderModel1.TextAlignment=System.Drawing.ContentAlignment.MiddleRight;
			ColHeaderModel2 = new SourceGrid2.VisualModels.Header(false);
			ColHeaderModel2.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			ColHeaderModel2.TextAlignment=System.Drawing.ContentAlignment.MiddleCenter;
			RowHeaderModel = new SourceGrid2.VisualModels.Header(false);
			RowHeaderModel.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
			RowHeaderModel.TextAlignment=System.Drawing.ContentAlignment.MiddleCenter;

			FixedWidthBehavior = new SourceGrid2.BehaviorModels.Resize(SourceGrid2.CellResizeMode.None);
			ColumnBehavior = new SourceGrid2.BehaviorModels.ColumnHeader(false,null,null,FixedWidthBehavior,null,null);
            
			BrowseLinkBehaviour = new OriginalBgmCustomBehavior();
			BrowseLinkBehaviour.OriginalBgmRef = this;

			m_CellEditor_BgmName = SourceGrid2.Utility.CreateDataModel(typeof(string));
			m_CellEditor_BgmName.EditableMode = EditableMode.Focus | EditableMode.AnyKey;

			//name the columns:
			grdOriginalBGM[0,0] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_NO"),ColHeaderModel2,ColumnBehavior);
			grdOriginalBGM[0,0].Behaviors.Add(Unselectable.Default);
			grdOriginalBGM[0,1] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OBGM_ORIGINALBGM"),ColHeaderModel,ColumnBehavior);
			// The name header spans columns 1 and 2, matching the data rows below.
			grdOriginalBGM[0,1].ColumnSpan = 2;
			grdOriginalBGM[0,1].Behaviors.Add(Unselectable.Default);
			grdOriginalBGM[0,3] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_TIME"),ColHeaderModel1,ColumnBehavior);
			grdOriginalBGM[0,3].Behaviors.Add(Unselectable.Default);
			grdOriginalBGM[0,4] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_CHNL"),ColHeaderModel1,ColumnBehavior);
			grdOriginalBGM[0,4].Behaviors.Add(Unselectable.Default);
			grdOriginalBGM[0,5] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_SAMPFREQ"),ColHeaderModel1,ColumnBehavior);
			grdOriginalBGM[0,5].Behaviors.Add(Unselectable.Default);
			grdOriginalBGM[0,6] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OCM_FORMAT"),ColHeaderModel1,ColumnBehavior);
			grdOriginalBGM[0,6].Behaviors.Add(Unselectable.Default);

			if(this.mnuOriginalBgmCntxtMenu.MenuItems.Contains(this.mnuDelete))
				this.mnuOriginalBgmCntxtMenu.MenuItems.Remove(this.mnuDelete);

			//Initialize the Original BGM grid with BGM files from Library
			string bgmLibPath = AppUtil.GetFolderSettings().BGMLib;
			DirectoryInfo directoryInfo = new DirectoryInfo(bgmLibPath);
			if (!directoryInfo.Exists)
			{
				MessageBox.Show(AppUtil.GetMessage("ERR_OBGM_NO_LIB"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				DisplayLog(AppUtil.GetMessage("ERR_OBGM_NO_LIB"));
				if(this.mnuOriginalBgmCntxtMenu.MenuItems.Contains(this.mnuBrowse))
					this.mnuOriginalBgmCntxtMenu.MenuItems.Remove(this.mnuBrowse);
				return ;
			}
			FileInfo[] fileArray = directoryInfo.GetFiles("*.*");
			string[] selectedFileNames = new string[fileArray.Length];

			int row=1;
			// i walks the files with a 1-based index, and the extra pass i = Length + 1 builds the
			// "*" row. row is the grid row and is decreased for each skipped file, so kept files
			// stay contiguous. Example: [a.wav, b.txt, c.jav] puts a in row 1, skips b, puts c in
			// row 2 and "*" in row 3.
			for (int i=1; i<fileArray.Length+2; ++i, ++row)
			{
				if (i<fileArray.Length+1)
				{
					// Files with other extensions are skipped, and so are files whose header fails
					// WAVFileHeaderValidation.
					if(!fileArray[i-1].Extension.Equals(_bgmFileExt) && !fileArray[i-1].Extension.Equals(_bgmEncodedFileExt))
					{
						row--;
						continue;
					}
					selectedFileNames[i-1]= fileArray[i-1].Name;
					//Checking corruptness of the BGM file before adding it to the list.
					if(WAVFileHeaderValidation(fileArray[i-1].FullName) == false)
					{
						row--;
						continue ;
					}
				}
				grdOriginalBGM.RowsCount++;

				//Setting the row's serial number in the Original BGM grid.
				if (i==fileArray.Length+1)
				{
					grdOriginalBGM[row,0] = new SourceGrid2.Cells.Real.Header("*", RowHeaderModel, FixedWidthBehavior);
				}
				else
				{
					grdOriginalBGM[row,0] = new SourceGrid2.Cells.Real.Header(row, RowHeaderModel, FixedWidthBehavior);
				}
				grdOriginalBGM[row,0].Behaviors.Add(BrowseLinkBehaviour);
				//Setting editor, behavior and visual model for the BGM name cells.
				if (i==fileArray.Length+1)
				{
					grdOriginalBGM[row,1] = new SourceGrid2.Cells.Real.Cell("");
				}
				else
				{
					grdOriginalBGM[row,1] = new SourceGrid2.Cells.Real.Cell(selectedFileNames[i-1]);
				}
				grdOriginalBGM[row,1].ColumnSpan = 2;
				grdOriginalBGM[row,1].Behaviors.Add(BrowseLinkBehaviour);

				//Setting time cell in the BGM grid.
				if (i==fileArray.Length+1)
				{
					grdOriginalBGM[row,3] = new SourceGrid2.Cells.Real.Cell("");
				}
				else
				{
					int len2 = RiffMgr.GetWAVPlayTime(fileArray[i-1].FullName);
					// Adding half of _durationUnit before the integer division rounds to the
					// nearest unit. Example: 125600 gives 126, which is split into 2 minutes and 6
					// seconds and shown as "02" and "06" with the minute and second labels.
					int len = (len2 + _durationUnit/2)/_durationUnit;		//rounded to sec
					int minutes = len/60;
					len = len - minutes*60;
					string lenInMinSec = string.Format("{0:00}{1} {2:00}{3}",minutes,AppUtil.GetMessage("ID_STG_MINS"),len,AppUtil.GetMessage("ID_STG_SECS"));
					grdOriginalBGM[row,3] = new SourceGrid2.Cells.Real.Cell(lenInMinSec);
				}
				grdOriginalBGM[row,3].Behaviors.Add(BrowseLinkBehaviour);

				//Setting no. of channels, sample freq and format for the cells in the grid.
				uint bitRate = 0;
				uint blockSize = 0;
				uint channels = 0;
				uint formatID = 0;
				uint samplesPerBlock = 0;
				uint bitsPerSampleLessThan16bits = 0;
				uint bytesPerSec = 0;
				uint bitsPerSampleMoreThan16bits = 0;
				uint sampleRate = 0;
				// The trailing "*" row skips the header read, so its details stay empty.
				if(i != fileArray.Length+1)
				{
					RiffMgr.GetRiffInfo(fileArray[i-1].FullName, ref blockSize, ref bitRate, ref channels, ref samplesPerBlock, ref bitsPerSampleLessThan16bits, ref bitsPerSampleMoreThan16bits, ref formatID, ref bytesPerSec, ref sampleRate);
				}
				if(i == fileArray.Length+1)
				{
					grdOriginalBGM[row,4] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				}
				else
				{
					grdOriginalBGM[row,4] = new SourceGrid2.Cells.Real.Cell(channels);
				}
				grdOriginalBGM[row,4].Behaviors.Add(BrowseLinkBehaviour);
				if(i == fileArray.Length+1)
				{
					grdOriginalBGM[row,5] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				}
				else
				{
					float freq1 = (float)sampleRate/_sampleFreqUnit;
					string dataValue6 = string.Format("{0}{1}", freq1, _sampleFreqUnitSuffix);
					grdOriginalBGM[row,5] = new SourceGrid2.Cells.Real.Cell(dataValue6);
				}
				grdOriginalBGM[row,5].Behaviors.Add(BrowseLinkBehaviour);
				if(i == fileArray.Length+1)
				{
					grdOriginalBGM[row,6] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				}
				else if(formatID == _format1)
				{
					grdOriginalBGM[row,6] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_OCM_LPC"));
				}
				else if(formatID == _format2)
				{
					grdOriginalBGM[row,6] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_OCM_ULAW"));
				}
				else
				{
					grdOriginalBGM[row,6] = new SourceGrid2.Cells.Real.Cell(string.Empty);
				}
				grdOriginalBGM[row,6].Behaviors.Add(BrowseLinkBehaviour);
				//Setting visual model for cells in the grid.
				if (row%2==1)
				{
					//1 is column that contains the file name
					((ICellVirtual)grdOriginalBGM[row,1]).VisualModel = this.m_VisualProperties;					
					((ICellVirtual)grdOriginalBGM[row,3]).VisualModel = this.m_VisualProperties2;
					((ICellVirtual)grdOriginalBGM[row,4]).VisualModel = this.m_VisualProperties2;
					((ICellVirtual)grdOriginalBGM[row,5]).VisualModel = this.m_VisualProperties2;
					((ICellVirtual)grdOriginalBGM[row,6]).VisualModel = this.m_VisualProperties2;
				}
				else
				{
					((ICellVirtual)grdOriginalBGM[row,1]).VisualModel = this.m_VisualProperties1;
					((ICellVirtual)grdOriginalBGM[row,3]).VisualModel = this.m_VisualProperties3;
					((ICellVirtual)grdOriginalBGM[row,4]).VisualModel = this.m_VisualProperties3;
					((ICellVirtual)grdOriginalBGM[row,5]).VisualModel = this.m_VisualProperties3;
					((ICellVirtual)grdOriginalBGM[row,6]).VisualModel = this.m_VisualProperties3;
				}
			}
			
			// Column widths depend on the row count, so they are set after every row has been
			// added.
			this.ResizeOBGMColumns();
			SelectGridRow(ref this.grdOriginalBGM, 1);
		}

		/// <summary>
		/// Builds the virtual slot grid. It creates the 999-entry data arrays, sizes the grid to
		/// 1000 rows by 5 columns, and binds one header cell and one data cell per column that
		/// GettingCell hands out. It then fills the slots from the project's BGM list file, with
		/// slot numbers from 1 and channel, frequency and format read from the matching library
		/// file when it exists.
		/// </summary>
		private void InitializeDeviceBgmGrid()
		{
			//***menu for the grid (flex model)
			grdDeviceBGM.ContextMenuStyle = ContextMenuStyle.CellContextMenu;
			grdDeviceBGM.ContextMenu = mnuDeviceBgmCntxtMenu;
			//event for delete
			mnuDBGMDel.Click += new EventHandler(mnuDBGMDel_Click);
			if (mnuDeviceBgmCntxtMenu.MenuItems.Contains(mnuDBGMDel))
			{
				// Delete starts hidden, and mnuDeviceBgmCntxtMenu_Popup decides whether to show
				// it.
				mnuDeviceBgmCntxtMenu.MenuItems.Remove(mnuDBGMDel);
			}

			//align Device BGM grid.
			lblDBGM.Top = lblTitle.Bottom + _gridTileGap/2;
			this.grdDeviceBGM.Top = lblDBGM.Bottom;
			this.grdDeviceBGM.Height = (int)(this.Height/100f*_gridHeightPercent);
			this.grdDeviceBGM.Selection.EnableMultiSelection = true;
			this._deviceBGMData = new DeviceBGMData(_deviceBGMRowCount);

			this.grdDeviceBGM.GettingCell += new PositionEventHandler(this.grdDeviceBGM_GettingCell);
			this.grdDeviceBGM.FixedRows = _fixedRows;
			this.grdDeviceBGM.FixedColumns = _fixedCols;
			// 999 slot rows plus the fixed header row gives 1000 rows by 5 columns.
			this.grdDeviceBGM.Redim(_deviceBGMRowCount+_fixedRows, _deviceBGMColCount);
			this.grdDeviceBGM.Selection.SelectionMode = GridSelectionMode.Row;
			this._deviceBGMColHeader= new CellColumnTemplate[_deviceBGMColCount];
			this._deviceBGMColData= new CellVirtual[_deviceBGMColCount];

			//set the default width
			grdDeviceBGM.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceBGM.Columns[0].Width = _gridHeightPercent;
			grdDeviceBGM.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceBGM.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceBGM.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceBGM.Columns[4].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

			this._deviceBGMColHeader[0]= new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_NO"));
			this._deviceBGMColHeader[0].Behaviors.Add(Unselectable.Default);
			this._deviceBGMColHeader[0].Behaviors.Add(this.ColumnBehavior);
			this._deviceBGMColHeader[0].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceBGMColHeader[0].TextAlignment=System.Drawing.ContentAlignment.MiddleCenter;

			this._deviceBGMColData[0]= new CellDataTemplate(this._deviceBGMData.SNo, typeof(int));
			this._deviceBGMColData[0].TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this._deviceBGMColData[0].VisualModel = SourceGrid2.VisualModels.Header.RowHeader;
			this._deviceBGMColData[0].Behaviors.Add(new SourceGrid2.BehaviorModels.Button());
			this._deviceBGMColData[0].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceBGMColData[0].EnableEdit = false;

			this._deviceBGMColHeader[1]= new CellColumnTemplate(AppUtil.GetMessage("ID_OBGM_DEVICEBGM"));
			this._deviceBGMColHeader[1].Behaviors.Add(Unselectable.Default);
			this._deviceBGMColHeader[1].Behaviors.Add(this.ColumnBehavior);
			this._deviceBGMColHeader[1].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceBGMColHeader[1].TextAlignment=System.Drawing.ContentAlignment.MiddleLeft;
			this._deviceBGMColData[1]= new CellDataTemplate(this._deviceBGMData.BGM, typeof(string));
			this._deviceBGMColData[1].TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this._deviceBGMColData[1].EnableEdit = false;			
			
			this._deviceBGMColHeader[2]= new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_CHNL"));
			this._deviceBGMColHeader[2].Behaviors.Add(Unselectable.Default);
			this._deviceBGMColHeader[2].Behaviors.Add(this.ColumnBehavior);
			this._deviceBGMColHeader[2].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceBGMColHeader[2].TextAlignment=System.Drawing.ContentAlignment.MiddleRight;
			this._deviceBGMColData[2]= new CellDataTemplate(this._deviceBGMData.NoChannel, typeof(string));
			this._deviceBGMColData[2].TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this._deviceBGMColData[2].EnableEdit = false;
			
			this._deviceBGMColHeader[3]= new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_SAMPFREQ"));
			this._deviceBGMColHeader[3].Behaviors.Add(Unselectable.Default);
			this._deviceBGMColHeader[3].TextAlignment=System.Drawing.ContentAlignment.MiddleRight;
			this._deviceBGMColHeader[3].Behaviors.Add(this.ColumnBehavior);
			this._deviceBGMColHeader[3].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceBGMColData[3]= new CellDataTemplate(this._deviceBGMData.SampFreq, typeof(string));
			this._deviceBGMColData[3].TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this._deviceBGMColData[3].EnableEdit = false;
			
			this._deviceBGMColHeader[4]= new CellColumnTemplate(AppUtil.GetMessage("ID_OCM_FORMAT"));
			this._deviceBGMColHeader[4].Behaviors.Add(Unselectable.Default);
			this._deviceBGMColHeader[4].Behaviors.Add(this.ColumnBehavior);
			this._deviceBGMColHeader[4].Behaviors.Add(this.FixedWidthBehavior);
			this._deviceBGMColHeader[4].TextAlignment=System.Drawing.ContentAlignment.MiddleLeft;
			this._deviceBGMColData[4]= new CellDataTemplate(this._deviceBGMData.BGMFormat, typeof(string));
			this._deviceBGMColData[4].TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this._deviceBGMColData[4].EnableEdit = false;			
			
			// bind with grid
			for (int i=0; i<_deviceBGMColCount; ++i) 
			{
				this._deviceBGMColData[i].BindToGrid(this.grdDeviceBGM);
				((CellDataTemplate)_deviceBGMColData[i]).OBGMRef = this;
				this._deviceBGMColHeader[i].BindToGrid(this.grdDeviceBGM);
			}

			//Fill the Device grid with BGM files from the project's BGM list file
			FileManager.BGMListFile bgmList = AppUtil.GetActiveProject().GetBGMListFile();
			// Reloads the list file so the grid reflects its current contents.
			bgmList.Refresh();
			string bgmCategory = _bgmCategory;
			string bgmFileName = string.Empty;
			string bgmKey = _bgmKey; 
			int maxBgm = _deviceBGMRowCount;
			try
			{
				// A missing or non-numeric count falls back to 999. A stored count smaller than
				// 999 leaves the slots above it unwritten by the loop below.
				maxBgm = Int32.Parse(bgmList.BGMList.GetValue(bgmCategory, _bgmCountKey));
			}
			catch
			{
				//Error in initializing
				maxBgm = _deviceBGMRowCount;
			}
			
			for (int index=1; index<=maxBgm; ++index)
			{
				if (index<=maxBgm)
				{
					bgmFileName = bgmList.BGMList.GetValue(bgmCategory, string.Format(bgmKey, index));					
				}
				else
				{
					bgmFileName = string.Empty;
				}

				// The number column shows the 1-based slot number, while the arrays are indexed
				// from 0.
				this._deviceBGMData.SNo.SetValue(index, index-1);
				this._deviceBGMData.BGM.SetValue(bgmFileName, index-1);
				string selectedBgmFile = AppUtil.GetFolderSettings().BGMLib + "\\" + bgmFileName;
				// Details are read only when the slot has a name and the file exists in the
				// library. Otherwise they are blanked, but the name stays.
				if(!bgmFileName.Equals(string.Empty) && File.Exists(selectedBgmFile))
				{
					uint bitRate = 0;
					uint blockSize = 0;
					uint channels = 0;
					uint formatID = 0;
					uint samplesPerBlock = 0;
					uint bitsPerSampleLessThan16bits = 0;
					uint bytesPerSec = 0;
					uint bitsPerSampleMoreThan16bits = 0;
					uint sampleRate = 0;
					RiffMgr.GetRiffInfo(selectedBgmFile, ref blockSize, ref bitRate, ref channels, ref samplesPerBlock, ref bitsPerSampleLessThan16bits, ref bitsPerSampleMoreThan16bits, ref formatID, ref bytesPerSec, ref sampleRate);
					this._deviceBGMData.NoChannel.SetValue(channels.ToString(), index-1);
					float sampFreq = (float)sampleRate/_sampleFreqUnit;
					string strSampFreq = string.Format("{0}{1}", sampFreq, _sampleFreqUnitSuffix);
					this._deviceBGMData.SampFreq.SetValue(strSampFreq, index-1);
					if (formatID == _format1)
					{											
						this._deviceBGMData.BGMFormat.SetValue(AppUtil.GetMessage("ID_OCM_LPC"), index-1);
					}
					else if (formatID == _format2)
					{
						this._deviceBGMData.BGMFormat.SetValue(AppUtil.GetMessage("ID_OCM_ULAW"), index-1);
					}
					else
					{
						this._deviceBGMData.BGMFormat.SetValue(string.Empty, index-1);
					}

				}
				else
				{
					this._deviceBGMData.NoChannel.SetValue(string.Empty, index-1);
					this._deviceBGMData.SampFreq.SetValue(string.Empty, index-1);
					this._deviceBGMData.BGMFormat.SetValue(string.Empty, index-1);					
				}				
			}
			ResizeDBGMColumns();
			SelectGridRow(ref this.grdDeviceBGM, 1);
		}
		/// <summary>
		/// Places the drive tiles below the library grid and the export button below them, then
		/// adds one tile per drive list entry, skipping the first entry as UpdateDriveList does.
		/// The selection handler is wired before the first tile is highlighted.
		/// </summary>
		private void InitializeDriveTiles()
		{
			// drive tiles
			driveTiles.Top = grdOriginalBGM.Bottom + _gridTileGap;
			btnExport.Top = driveTiles.Bottom + _exportTileGap;

			driveTiles.Title = "";
			driveTiles.SelectedColor = System.Drawing.Color.FromArgb(230, 230, 230);
			driveTiles.NormalColor = System.Drawing.Color.FromArgb(230, 230, 230);
			driveTiles.ItemWidth = 150;
			driveTiles.ItemSelectionColor = System.Drawing.Color.Cornsilk;
			driveTiles.ItemHorverColor = System.Drawing.Color.White;

			ArrayList driveInfo = AppUtil.GetDriveList();
			TileListItem item;
			bool First = true;
			foreach (DriveInfo di in driveInfo)
			{
				if (First)
					First = false;
				else
				{
					item = new TileListItem();
					item.Title = di.Letter;
					item.Description = di.Name;
					item.Footer = string.Empty;
					driveTiles.Add(item);
				}
			}
			driveTiles.SelectedIndexChanged += new SelectedIndexChangedEventHandler(driveTiles_SelectIndexChanged);
			//highlight the first item.
			if (driveTiles[0] != null)
			{
				driveTiles[0].Selected = true;
			}
			driveTiles.Focus();
			driveTiles.Select();
			driveTiles.Refresh();
		}
		private void InitializeOutputList()
		{
			lstLog.ContextMenu = mnuOutput;
			// The log gets 22 percent of the form height, and Resize recomputes this.
			lstLog.Height = (int)(this.Height/100f*_listHeightPercent);
		}

		/// <summary>
		/// Reads the file's RIFF header and accepts only the listed frequency, channel and format
		/// combinations. Example: 22050 Hz gives 22050 / 1000 = 22.05, which equals _sampleFreq2. A
		/// 48000 Hz file gives 48 and matches none. A header that cannot be read is logged, and its
		/// zeroed values then match no combination, so the file is also logged as corrupt and false
		/// is returned.
		/// </summary>
		private bool WAVFileHeaderValidation(string selectedFilePath)
		{
			//Checking the sampling frequency, number of channels and format of 
			//the BGM wave file to check for corruptness.
			//The acceptable combinations for the above mentioned properties are as follows:
			//1. 44.1 kHz, 1 channel (mono), format 1 or 7
			//2. 22.050 kHz, 1 channel (mono), format 1 or 7
			//3. 22.050 kHz, 2 channels (stereo), format 1 or 7
			bool isValidFile = true;
			uint bitRate = 0;
			uint blockSize = 0;
			uint channels = 0;
			uint formatID = 0;
			uint samplesPerBlock = 0;
			uint bitsPerSampleLessThan16bits = 0;
			uint bytesPerSec = 0;
			uint bitsPerSampleMoreThan16bits = 0;
			uint sampleRate = 0;
			if(RiffMgr.GetRiffInfo(selectedFilePath, ref blockSize, ref bitRate, ref channels, ref samplesPerBlock, ref bitsPerSampleLessThan16bits, ref bitsPerSampleMoreThan16bits, ref formatID, ref bytesPerSec, ref sampleRate) <= 0)
			{
				DisplayLog(string.Format(AppUtil.GetMessage("ERR_FILE_INFO_READ_FAILED"), selectedFilePath));
				isValidFile = false;			
			}
			// The sample rate is cast to float before the division, so the division is done in
			// float and matches the float constants exactly for 44100 and 22050.
			if(_sampleFreq1.Equals((float)sampleRate/_sampleFreqUnit) && (int)channels == _chNum1 && (int)formatID == _format1)
			{
			}
			else if(_sampleFreq1.Equals((float)sampleRate/_sampleFreqUnit) && (int)channels == _chNum1 && (int)formatID == _format2)
			{
			}
			else if(_sampleFreq2.Equals((float)sampleRate/_sampleFreqUnit) && (int)channels == _chNum1 && (int)formatID == _format1)
			{
			}
			else if(_sampleFreq2.Equals((float)sampleRate/_sampleFreqUnit) && (int)channels == _chNum1 && (int)formatID == _format2)
			{
			}
			else if(_sampleFreq2.Equals((float)sampleRate/_sampleFreqUnit) && (int)channels == _chNum2 && (int)formatID == _format1)
			{
			}
			else if(_sampleFreq2.Equals((float)sampleRate/_sampleFreqUnit) && (int)channels == _chNum2 && (int)formatID == _format2)
			{
			}
			else
			{
				DisplayLog(string.Format(AppUtil.GetMessage("ERR_OCM_CORRUPT_FILE"), selectedFilePath));
				isValidFile = false;
			}
			return isValidFile;
		}

		/// <summary>
		/// Returns the project's list file after reloading it, so a save starts from the file's
		/// current contents.
		/// </summary>
		private FileManager.BGMListFile GetBGMFile()
		{
			FileManager.BGMListFile bgmFile = AppUtil.GetActiveProject().GetBGMListFile();
			bgmFile.Refresh();
			return bgmFile;
		}

		/// <summary>
		/// Removes and re-adds the keys bgm001 to bgm999 with each slot's name, empty slots
		/// included, and then writes 999 as the count. DeleteValue's result is overwritten by
		/// AddValue's, so only a failed AddValue stops the loop. A failed count write is returned
		/// as false as well.
		/// </summary>
		private bool FillBgmList(ref FileManager.BGMListFile bgmFile)
		{
			bool isOperationSuccessful = true;
			int count = _deviceBGMRowCount;
			//update the entries in the BGM list file one by one
			for (int i=1; i<count+1 && isOperationSuccessful!=false; ++i)
			{
				isOperationSuccessful = bgmFile.BGMList.DeleteValue(_bgmCategory, string.Format(_bgmKey, i));
				isOperationSuccessful = bgmFile.BGMList.AddValue(_bgmCategory, string.Format(_bgmKey, i), this._deviceBGMData.BGM.GetValue(i-1).ToString());
				if(isOperationSuccessful == false)
				{
					break;
				}
			}
			if(isOperationSuccessful == false)
			{
				return isOperationSuccessful;
			}
			isOperationSuccessful = bgmFile.BGMList.ModifyValue(_bgmCategory, _bgmCountKey, count.ToString());
			if(isOperationSuccessful == false)
			{
				return isOperationSuccessful;
			}
			return isOperationSuccessful;
		}
		#endregion Form Methods

		#region Screen, Count and Link Handling and Book keeping
		/// <summary>
		/// Appends a new "*" row and gives the previous last row its number. Example: RowsCount 5
		/// becomes 6, the new row 5 shows "*", and row 4 shows 4. An even RowsCount means the new
		/// last row has an odd index, so it gets the plain models used for odd rows elsewhere.
		/// </summary>
		private void AddEmptyLastRow()
		{
			this.grdOriginalBGM.RowsCount++;

			//Setting that the last row is empty
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,0] = new SourceGrid2.Cells.Real.Header("*", RowHeaderModel, FixedWidthBehavior);
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-2, 0].Value = this.grdOriginalBGM.RowsCount-2;
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,0].Behaviors.Add(BrowseLinkBehaviour);

			//Setting editor, behavior and visual model for the cells in the row.
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1, 1] = new SourceGrid2.Cells.Real.Cell("");
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,1].ColumnSpan = 2;
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,1].Behaviors.Add(BrowseLinkBehaviour);
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1, 3] = new SourceGrid2.Cells.Real.Cell("");
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,3].Behaviors.Add(BrowseLinkBehaviour);
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1, 4] = new SourceGrid2.Cells.Real.Cell("");
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,4].Behaviors.Add(BrowseLinkBehaviour);
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1, 5] = new SourceGrid2.Cells.Real.Cell("");
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,5].Behaviors.Add(BrowseLinkBehaviour);
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1, 6] = new SourceGrid2.Cells.Real.Cell("");
			grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,6].Behaviors.Add(BrowseLinkBehaviour);

			if (this.grdOriginalBGM.RowsCount%2==0)
			{
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,1]).VisualModel = this.m_VisualProperties;
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,3]).VisualModel = this.m_VisualProperties2;
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,4]).VisualModel = this.m_VisualProperties2;
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,5]).VisualModel = this.m_VisualProperties2;
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,6]).VisualModel = this.m_VisualProperties;
			}
			else
			{
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,1]).VisualModel = this.m_VisualProperties1;
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,3]).VisualModel = this.m_VisualProperties3;
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,4]).VisualModel = this.m_VisualProperties3;
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,5]).VisualModel = this.m_VisualProperties3;
				((ICellVirtual)grdOriginalBGM[this.grdOriginalBGM.RowsCount-1,6]).VisualModel = this.m_VisualProperties1;
			}
		}

		/// <summary>
		/// Locks or unlocks the form. It sets the wait cursor and the busy or ready status, enables
		/// or disables every child control except the log list, and toggles the main form's File
		/// and Tools menus, toolbar and outlook bar. On unlock the drive tiles are explicitly
		/// enabled and the form repaints.
		/// </summary>
		internal void EnableScreen(bool screenStatus)
		{
			if(screenStatus)
			{
				Cursor.Current = Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_READY");
			}
			else
			{
				Cursor.Current = Cursors.WaitCursor;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_BUSY");
			}
			for(int inc = 0; inc < this.Controls.Count; ++inc)
			{
				//To disable all the controls in the control list except the log list.
				if(this.Controls[inc] != lstLog)
				{
					this.Controls[inc].Enabled = screenStatus;
				}
			}
			AppUtil.GetMainForm().DisableFileMenu(!screenStatus);
			AppUtil.GetMainForm().DisableToolsMenu(!screenStatus);
			AppUtil.GetMainForm().DisableToolbar(!screenStatus);
			AppUtil.GetMainForm().EnableOLBar(screenStatus);
			//To disable the drives list since, there is no need to switch between the drives when the 
			//download is happening.
			if(screenStatus == true)
			{
				driveTiles.Enabled = true;
				//refresh the screen
				this.Refresh();
			}
		}

		/// <summary>
		/// Appends a line to the log and brings back the Clear item if it is hidden. When the list
		/// has more items than fit, TopIndex moves down by one. Example: a height of 130 with an
		/// item height of 13 shows 10 lines, so the 11th item moves TopIndex from 0 to 1.
		/// </summary>
		private void DisplayLog(object itemToBeLogged)
		{
			if(!mnuOutput.MenuItems.Contains(mnuClearOutput))
			{
				mnuOutput.MenuItems.Add(mnuClearOutput);
			}
			int totalLogLinesToBeDisplayed = lstLog.Height/lstLog.ItemHeight;
			lstLog.Items.Add(itemToBeLogged);
			if (lstLog.TopIndex < lstLog.Items.Count - totalLogLinesToBeDisplayed)
			{
				lstLog.TopIndex+=1;
			}
		}

		/// <summary>
		/// Splits the library grid's width, minus a fixed margin, among columns 1 to 6 by
		/// percentage. When the rows fill the grid's height, 20 more pixels are held back. Example:
		/// a width of 553 with few rows gives column 1 (553 - 53) * 45 / 100 = 225 pixels.
		/// </summary>
		private void ResizeOBGMColumns()
		{
			if(grdOriginalBGM.Rows[1].Height * grdOriginalBGM.RowsCount < grdOriginalBGM.Height)
			{
				grdOriginalBGM.Columns[1].Width = (this.grdOriginalBGM.Width - 53) * 45 / 100;
				grdOriginalBGM.Columns[2].Width = (this.grdOriginalBGM.Width - 53) * 12 / 100;
				grdOriginalBGM.Columns[3].Width = (this.grdOriginalBGM.Width - 53) * 20 / 100;
				grdOriginalBGM.Columns[4].Width = (this.grdOriginalBGM.Width - 53) * 26 / 100;
				grdOriginalBGM.Columns[5].Width = (this.grdOriginalBGM.Width - 53) * _bitRate3 / 100;
				grdOriginalBGM.Columns[6].Width = (this.grdOriginalBGM.Width - 53) * 23 / 100;
			}
			else
			{
				grdOriginalBGM.Columns[1].Width = (this.grdOriginalBGM.Width - 73) * 45 / 100;
				grdOriginalBGM.Columns[2].Width = (this.grdOriginalBGM.Width - 73) * 12 / 100;
				grdOriginalBGM.Columns[3].Width = (this.grdOriginalBGM.Width - 73) * 20 / 100;
				grdOriginalBGM.Columns[4].Width = (this.grdOriginalBGM.Width - 73) * 26 / 100;
				grdOriginalBGM.Columns[5].Width = (this.grdOriginalBGM.Width - 73) * _bitRate3 / 100;
				grdOriginalBGM.Columns[6].Width = (this.grdOriginalBGM.Width - 73) * 23 / 100;
			}
		}
		/// <summary>
		/// Same idea for the slot grid with a 69-pixel margin. Example: a width of 469 gives the
		/// name column (469 - 69) * 56 / 100 = 224 pixels.
		/// </summary>
		private void ResizeDBGMColumns()
		{
			grdDeviceBGM.Columns[1].Width = (this.grdDeviceBGM.Width - 69) * 56 / 100;
			grdDeviceBGM.Columns[2].Width = (this.grdDeviceBGM.Width - 69) * 25 / 100;
			grdDeviceBGM.Columns[3].Width = (this.grdDeviceBGM.Width - 69) * 36 / 100;
			grdDeviceBGM.Columns[4].Width = (this.grdDeviceBGM.Width - 69) * 23 / 100;
		}
		/// <summary>
		/// Repeats the layout from initialization for the new form height: label and grid tops,
		/// grid heights at 40 percent, the centred Select and player buttons, the drive tiles and
		/// export button below the library grid, and the log height.
		/// </summary>
		private void OriginalBgm_Resize(object sender, EventArgs e)
		{
			try
			{
				//align grids.
				this.lblOBGM.Top = lblTitle.Bottom + _gridTileGap/2;
				grdOriginalBGM.Top = lblOBGM.Bottom;
				grdOriginalBGM.Height = (int)(this.Height/100f*_gridHeightPercent);
				int top = grdOriginalBGM.Top + grdOriginalBGM.Height/2 - btnSelect.Height/2;
				btnSelect.Top = top;
				grdOriginalBGM.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdOriginalBGM.Columns[0].Width = _gridHeightPercent;
				grdOriginalBGM.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdOriginalBGM.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdOriginalBGM.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

				lblDBGM.Top = lblTitle.Bottom + _gridTileGap/2;
				grdDeviceBGM.Top = lblDBGM.Bottom;
				grdDeviceBGM.Height = (int)(this.Height/100f*_gridHeightPercent);
				grdDeviceBGM.Columns[0].AutoSizeMode= SourceGrid2.AutoSizeMode.None;
				grdDeviceBGM.Columns[0].Width = _gridHeightPercent;
				grdDeviceBGM.Columns[1].Width = (this.grdDeviceBGM.Width - 60) * 50 / 100;
				grdDeviceBGM.Columns[2].Width = (this.grdDeviceBGM.Width - 60) * 50 / 100;
				grdDeviceBGM.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				grdDeviceBGM.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				btnPlayer.Top = btnSelect.Top;
				driveTiles.Top = grdOriginalBGM.Bottom + _gridTileGap;
				btnExport.Top = driveTiles.Bottom + _exportTileGap;
					
				lstLog.Height = (int)(this.Height/100f*_listHeightPercent);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Clears the selection and then focuses and selects the given row, but only when the grid
		/// has a row besides the header. rowIndex must be below RowsCount. The Grid overload below
		/// does the same for the library grid.
		/// </summary>
		internal void SelectGridRow(ref GridVirtual gridRef, int rowIndex)
		{
			gridRef.Selection.Clear();
			if(gridRef.RowsCount > 1)
			{
				//Set the (edit) focus on the grid in the stated (current) row
				gridRef.Rows[rowIndex].Focus();
				gridRef.Rows[rowIndex].Select = true;
			}
		}
		internal void SelectGridRow(ref Grid gridRef, int rowIndex)
		{
			gridRef.Selection.Clear();
			if(gridRef.RowsCount > 1)
			{
				//Set the (edit) focus on the grid in the stated (current) row
				gridRef.Rows[rowIndex].Focus();
				gridRef.Rows[rowIndex].Select = true;
			}
		}
		/// <summary>
		/// Setting the flag also marks the main form's project as changed. Clearing it leaves the
		/// main form's flag as it is.
		/// </summary>
		internal void SetDirty(bool dirtyStatus)
		{
			DirtyForm = dirtyStatus;
			if(DirtyForm)
			{
				AppUtil.GetMainForm().HasProjectChanged = true;
			}
		}
		/// <summary>
		/// Writes the exception to the file log and then shows it to the user.
		/// </summary>
		internal void HandleException(Exception ex)
		{
			ErrorLog.Write(LogType.FILE, ex);
			ErrorLog.Show(LogType.FILE, ex);
		}

		/// <summary>
		/// Adds a file to the library through the row focused in the library grid. The file's
		/// header is validated, a file whose name already exists in the library is refused, and the
		/// file is copied into the library. DeleteBgmFromLibrary(false) then removes the library
		/// file the focused row pointed to, and the row's cells are rewritten with the new file's
		/// name, play time, channels, frequency and format. Browsing into the "*" row appends a new
		/// "*" row.
		/// </summary>
		internal void BrowseBgmFiles()
		{
			OpenFileDialog dialog= new OpenFileDialog() ;

			dialog.Title = AppUtil.GetMessage("ID_OBGM_BGM_SELECT_TITLE");
			dialog.Filter = AppUtil.GetMessage("ID_AUDIOFILE_FILTER");
			dialog.RestoreDirectory = true ;
			if(_bgmDialogInitialDir != string.Empty)
			{
				dialog.InitialDirectory = _bgmDialogInitialDir;
			}
			if(DialogResult.Cancel == dialog.ShowDialog())
			{
				return ;
			}
			string selectedFilePath = dialog.FileName.Replace('/', '\\');	// Mono gives "/" paths; they are split at "\" below

			// Remembers the folder part of the path, everything before the last backslash, for the
			// next dialog.
			_bgmDialogInitialDir = selectedFilePath.Substring(0, selectedFilePath.LastIndexOf("\\"));

			string bgmLibPath = AppUtil.GetFolderSettings().BGMLib;
			// Destination in the library: the library path followed by the "\name" part of the
			// chosen path.
			string selectedFileBgmPath = bgmLibPath + selectedFilePath.Substring(selectedFilePath.LastIndexOf("\\"));

			//Checking corruptness of the BGM file before adding it to the list.
			if(WAVFileHeaderValidation(selectedFilePath) == false)
			{
				return ;
			}

			//checking whether file exists already.
			if(File.Exists(selectedFileBgmPath))
			{
				MessageBox.Show(AppUtil.GetMessage("MSG_OBGM_FILE_EXISTS"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			//copy it to the source bgm folder.
			try
			{
				File.Copy(selectedFilePath, selectedFileBgmPath);
			}
			catch
			{
				MessageBox.Show(string.Format(AppUtil.GetMessage("MSG_OBGM_LIB_FULL"), selectedFilePath), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				DisplayLog(AppUtil.GetMessage("MSG_OBGM_LIB_FULL"));
				this.SelectGridRow(ref this.grdOriginalBGM, this.grdOriginalBGM.Selection.SelectedRows[0].Index);
				return;
			}
			// In focused-row mode this removes the library file the focused row pointed to, so the
			// browsed file takes its place. An empty "*" row returns early with nothing deleted.
			if(DeleteBgmFromLibrary(false) == false)
			{
				EnableScreen(true);
				return;
			}
			this.EnableScreen(true);

			//adding a row the grdOriginalBGM
			int dataRow = this.grdOriginalBGM.Selection.SelectedRows[0].Index;
			int index = selectedFilePath.LastIndexOf("\\") + 1;
			string fileName = selectedFilePath.Substring(index);
			grdOriginalBGM[dataRow, 1].Value = fileName;
			//Getting the play time of the browsed BGM file.
			int len2 = RiffMgr.GetWAVPlayTime(selectedFilePath);
			// Same rounding as in InitializeOriginalBgmGrid: adding half a unit before the
			// division rounds to the nearest second.
			int len = (len2 + _durationUnit/2)/_durationUnit;		//rounded to sec;
			int minutes = len/60;
			len = len - minutes*60;
			string lenInMinSec = string.Format("{0:00}{1} {2:00}{3}",minutes,AppUtil.GetMessage("ID_STG_MINS"),len,AppUtil.GetMessage("ID_STG_SECS"));
			grdOriginalBGM[dataRow,3].Value = lenInMinSec;

			//Setting no. of channels, freq and format in the 4th, 5th and 6th column of the current row.
			uint bitRate = 0;
			uint blockSize = 0;
			uint channels = 0;
			uint formatID = 0;
			uint samplesPerBlock = 0;
			uint bitsPerSampleLessThan16bits = 0;
			uint bytesPerSec = 0;
			uint bitsPerSampleMoreThan16bits = 0;
			uint sampleRate = 0;
			RiffMgr.GetRiffInfo(selectedFilePath, ref blockSize, ref bitRate, ref channels, ref samplesPerBlock, ref bitsPerSampleLessThan16bits, ref bitsPerSampleMoreThan16bits, ref formatID, ref bytesPerSec, ref sampleRate);
			grdOriginalBGM[dataRow, 4].Value = channels;
			float freq1 = (float)sampleRate/_sampleFreqUnit;
			string dataValue6 = string.Format("{0}{1}", freq1, _sampleFreqUnitSuffix);
			grdOriginalBGM[dataRow, 5].Value = dataValue6;
			if(formatID == _format1)
			{
				// The format cell is replaced by a new cell rather than given a new value.
				grdOriginalBGM[dataRow,6] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_OCM_LPC"));
			}
			else if(formatID == _format2)
			{
				grdOriginalBGM[dataRow,6] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_OCM_ULAW"));	
			}
			else
			{
				grdOriginalBGM[dataRow,6] = new SourceGrid2.Cells.Real.Cell(string.Empty);
			}

			if (dataRow%2==1)
			{
				((ICellVirtual)grdOriginalBGM[dataRow,1]).VisualModel = this.m_VisualProperties;

				((ICellVirtual)grdOriginalBGM[dataRow,3]).VisualModel = this.m_VisualProperties2;
				((ICellVirtual)grdOriginalBGM[dataRow,4]).VisualModel = this.m_VisualProperties2;
				((ICellVirtual)grdOriginalBGM[dataRow,5]).VisualModel = this.m_VisualProperties2;
				((ICellVirtual)grdOriginalBGM[dataRow,6]).VisualModel = this.m_VisualProperties2;
			}
			else
			{
				((ICellVirtual)grdOriginalBGM[dataRow,1]).VisualModel = this.m_VisualProperties1;

				((ICellVirtual)grdOriginalBGM[dataRow,3]).VisualModel = this.m_VisualProperties3;
				((ICellVirtual)grdOriginalBGM[dataRow,4]).VisualModel = this.m_VisualProperties3;
				((ICellVirtual)grdOriginalBGM[dataRow,5]).VisualModel = this.m_VisualProperties3;
				((ICellVirtual)grdOriginalBGM[dataRow,6]).VisualModel = this.m_VisualProperties3;	
			}
			
			this.SelectGridRow(ref this.grdOriginalBGM, dataRow);

			// Keeps an empty "*" row at the end after the last row has been filled.
			if (dataRow==this.grdOriginalBGM.RowsCount-1)
			{
				this.AddEmptyLastRow();
			}
		}
		/// <summary>
		/// The virtual grid asks for a cell at each position it draws. Row 0 gets that column's
		/// header template, and every other row gets the column's shared data template, which turns
		/// the row into an array index itself.
		/// </summary>
		private void grdDeviceBGM_GettingCell(object sender, PositionEventArgs e)
		{
			try
			{
				if (e.Position.Row == 0)
					e.Cell = this._deviceBGMColHeader[e.Position.Column];
				else
					e.Cell = this._deviceBGMColData[e.Position.Column];
			}
			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(err.Message);
			}
		}
		#endregion Screen, Count and Link Handling Bookeeping
	}
}
