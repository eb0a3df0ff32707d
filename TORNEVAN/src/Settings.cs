/*
 * A settings screen that loads relay names, three device settings and the control-input and
 * function-key assignments from the active project's setup, key and playlist files, shows them in
 * four grids, and writes them back on save. Settings_Load fetches the file objects and fills the
 * shared SettingsScreenData with display texts through the Get...FromFile methods. Only then does
 * it build each grid, because the cells take their values from that data when created or, in the
 * two virtual grids, read straight from its arrays. Row edits go through a StartNumberEdit dialog
 * and a private row clipboard. OnSave turns display texts back into file codes, saves the files
 * and rebuilds the pattern file's NoUse section.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using ErrorLogger;

using Framework.Controls;

using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Real;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.BehaviorModels;
using SourceGrid2.VisualModels;

using FileManager;

using Cells = SourceGrid2.Cells;
using Button = SourceGrid2.BehaviorModels.Button;
using RowHeader = SourceGrid2.BehaviorModels.RowHeader;
using Header = SourceGrid2.VisualModels.Header;
using Common = SourceGrid2.VisualModels.Common;
using ColumnHeader = SourceGrid2.Cells.Virtual.ColumnHeader;
using AutoSizeMode = SourceGrid2.AutoSizeMode;

namespace TORNEVAN
{
	public class Settings : global::TORNEVAN.CommonForm
	{

		//Data
		public struct RelayData
		{
			/// <summary>
			/// Relay1 to Relay8 hold the names shown in rows 1 to 8 of the relay grid.
			/// GetRelayDataFromFile fills them, using FileManagerUtil defaults where the file has
			/// no name.
			/// </summary>
			public string Relay1;
			public string Relay2;
			public string Relay3;
			public string Relay4;
			public string Relay5;
			public string Relay6;
			public string Relay7;
			public string Relay8;
		}

		/// <summary>
		/// Display texts, not file codes, for the setup-file device values. GetDeviceDataFromFile
		/// fills every field, but only LCDBkLight, AutoStartSetting and RepWtTime are placed in the
		/// device grid. Sync times are kept as separate minute and second numbers.
		/// </summary>
		public struct DeviceData
		{
			public string LCDBkLight;
			public string AutoStartSetting;
			public string RepWtTime;
			public string BGMSyncOPMode;
			/// <summary>
			/// Minutes and seconds split from a stored count of seconds; for example, 125 stored
			/// seconds become 2 and 5.
			/// </summary>
			public int BGMSyncOPTimeMin;
			public int BGMSyncOPTimeSec;
			public string CMSyncOPMode;
			public int CMSyncOPTimeMin;
			public int CMSyncOPTimeSec;
			public string BGMBlankInt;
			public string CMBlankInt;
			public string RepPriorityLevel;
			public string ExtIPLevel;
			public string FadeIn;
			public string FadeOut;
			public string MixingLevel;
		}

		

		/// <summary>
		/// Column-wise storage for one key grid: each array has one slot per key row, and the same
		/// index across all nine arrays is one row. The virtual grid cells hold references to these
		/// arrays, so the screen changes by writing a slot and then refreshing the grid.
		/// </summary>
		public struct KeyFileData
		{
			public Array SNo;
			public Array PRType;
			public Array PRName;
			public Array Volume;
			public Array ORMode;
			public Array RepFreq;
			public Array IntTime;
			public Array Shuffle;
			public Array Emergency;

			/// <summary>
			/// SNo holds ints and the other arrays hold strings. The string slots start as null
			/// until GetControlInputDataFromFile or GetFunctionKeyDataFromFile blanks and fills
			/// them, so a ToString call on a slot before that point would throw.
			/// </summary>
			public KeyFileData(int arraySize)
			{
				this.SNo = Array.CreateInstance(typeof (int), arraySize);
				this.PRType = Array.CreateInstance(typeof (string), arraySize );
				this.PRName = Array.CreateInstance(typeof (string), arraySize);
				this.Volume = Array.CreateInstance(typeof (string), arraySize);
				this.ORMode = Array.CreateInstance(typeof (string), arraySize);
				this.RepFreq = Array.CreateInstance(typeof (string), arraySize);
				this.IntTime = Array.CreateInstance(typeof (string), arraySize);
				this.Shuffle = Array.CreateInstance(typeof (string), arraySize);
				this.Emergency = Array.CreateInstance(typeof (string), arraySize);
			}
		}

		/// <summary>
		/// A class, so the form, the grids and the edit methods all share one instance. Its
		/// KeyFileData members are structs, but their arrays are references, so a copy such as
		/// gridData = _settingsData.ControlInput still writes into the data the screen shows.
		/// </summary>
		public class SettingsScreenData
		{
			public RelayData Relays;
			public DeviceData Device;
			public KeyFileData FunctionKey;
			public KeyFileData ControlInput;

			/// <summary>
			/// Both arrays are sized from the row-count constants: 2 control-input rows and 4
			/// function-key rows.
			/// </summary>
			public SettingsScreenData( int controlInputSize)
			{
				ControlInput = new KeyFileData(_controlInputRowCount);
				FunctionKey = new KeyFileData(_functionKeyRowCount);
			}
		

		}		

		/// <summary>
		/// Rows taken by a copy or cut. DataCopied has one slot per row in the selected span. Only
		/// the first CopyCount slots are filled, packed from slot 0 in row order, because empty or
		/// unselected rows in the span are skipped.
		/// </summary>
		public struct ClipboardRows
		{
			public int CopyCount;
			public Array DataCopied;

			/// <summary>
			/// Sizes the slot array and also sets CopyCount to that size. CopyToClipboard resets
			/// the count to 0 before it fills any slots.
			/// </summary>
			public ClipboardRows(int copyCount)
			{
				DataCopied = Array.CreateInstance(typeof(ClipboardData), copyCount );
				CopyCount = copyCount;
			}
		}

		/// <summary>
		/// One copied key row without its serial number, so a paste keeps the target row's number.
		/// Every field starts as an empty string rather than null, so Equals calls on the fields do
		/// not meet null.
		/// </summary>
		public class ClipboardData
		{
			public string PRType;
			public string PRName;
			public string Volume;
			public string ORMode;
			public string RepFreq;
			public string IntTime;
			public string Shuffle;
			public string Emergency;

			public ClipboardData()
			{
				this.PRType = string.Empty;
				this.PRName = string.Empty;
				this.Volume = string.Empty;
				this.ORMode = string.Empty;
				this.RepFreq = string.Empty;
				this.IntTime = string.Empty;
				this.Shuffle = string.Empty;
				this.Emergency = string.Empty;
			}
		}

		/// <summary>
		/// The device grid has no header row or header column; its labels sit in column 0 as
		/// ordinary header cells.
		/// </summary>
		private const int _setupFixedRows = 0;
		private const int _setupFixedCols = 0;

		/// <summary>
		/// Relay grid: one header row plus eight relay rows, and a label column plus a name column.
		/// </summary>
		private const int _relayFixedRows = 1;
		private const int _relayFixedCols = 1;
		private const int _relayRowCount = 9; //with header
		private const int _relayColCount = 2; //with header

		/// <summary>
		/// Used by both key grids. Row 0 is the column header, so data row n is grid row n + 1,
		/// which is why the handlers subtract 1 from grid row numbers.
		/// </summary>
		private const int _keyFixedRows = 1;
		private const int _keyFixedCols = 0;

		/// <summary>
		/// The device grid has three rows and five columns; each value combo box spans columns 1 to
		/// 4.
		/// </summary>
		private const int _deviceRowCount = 3;
		private const int _deviceColCount = 5;
		/// <summary>
		/// Grid row of the repeat wait time combo box. StopEditing also ends editing in column 2 of
		/// this row.
		/// </summary>
		private const int _repWtTimeRow = 2;

		private const int _reproductionRowCount = 5;
		private const int _reproductionColCount = 2;

		/// <summary>
		/// Nine displayed columns: number, edit link, type, name, volume, mode, repeat frequency,
		/// interval time and shuffle. The Emergency array has no column.
		/// </summary>
		private const int _controlInputColCount = 9;
		/// <summary>
		/// Number of control-input rows. It is also the size of every ControlInput array and of the
		/// edit-link label array.
		/// </summary>
		private const int _controlInputRowCount = 2;
		private const int _delControlIPRow = 13;
		private const int _recControlIPRow = 12;
		private const int _stop1ControlIPRow = 15;
		private const int _stop2ControlIPRow = 14;
		private const int _fadeControlIPRow = 11;
		private const string _playlistPrefix = @"";

		/// <summary>
		/// Four function-key rows, with the same nine columns as the control-input grid.
		/// </summary>
		private const int _functionKeyColCount = 9;
		private const int _functionKeyRowCount = 4;

		/// <summary>
		/// Repeat wait time range in seconds. Stored values outside 0 to 99 are shown as the
		/// 5-second default, and the combo box lists every whole second in the range.
		/// </summary>
		private const int _repWtTimeMin = 0;
		private const int _repWtTimeMax = 99;
		private const int _repWtTimeStep = 1;
		private const int _repWtTimeDef = 5;

		/// <summary>
		/// Sync output time limits. _syncOPTimeMinMax (60) also serves as the seconds-per-minute
		/// divisor and multiplier in every minutes-and-seconds conversion in this class.
		/// </summary>
		private const int _syncOPTimeMinMin = 0;
		private const int _syncOPTimeSecMin = 0;
		private const int _syncOPTimeMinMax = 60;
		private const int _syncOPTimeSecMax = 59;
		private const int _syncOPTimeMinStep = 1;
		private const int _syncOPTimeSecStep = 1;

		private const int _repPriorityLevelCount = 6;
		/// <summary>
		/// Joins the three source labels of a priority order into one display string.
		/// </summary>
		private const string _repPriorityLevelSeparator = ">";

		/// <summary>
		/// Fade in and fade out curves are accepted from 0 to 10 and shown with the seconds label;
		/// any other stored value is shown as the default 0.
		/// </summary>
		private const int _fadeInMin = 0;
		private const int _fadeInMax = 10;
		private const int _fadeInStep = 1;
		private const int _fadeInDef = 0;

		private const int _fadeOutMin = 0;
		private const int _fadeOutMax = 10;
		private const int _fadeOutStep = 1;
		private const int _fadeOutDef = 0;

		/// <summary>
		/// External input level is accepted from 0 to 9 and shown as a bare number; any other
		/// stored value is shown as 9.
		/// </summary>
		private const int _extIPLevelMin = 0;
		private const int _extIPLevelMax = 9;
		private const int _extIPLevelStep = 1;
		private const int _extIPLevelDef = 9;

		private const int _prioritySoundSourceMin = 2;
		private const int _prioritySoundSourceMax = 7;
		private const int _prioritySoundSourceDef = 5;

		private const int _fadeInOutMin = 0;
		private const int _fadeInOutMax = 10;
		private const int _fadeInOutStep = 1;

		/// <summary>
		/// Mixing level: the stored value is multiplied by the step and shown with "%", so a stored
		/// 4 appears as 40%. A value outside the 0 to 100 check appears as the default 40%.
		/// </summary>
		private const int _mixingLevelMin = 0;
		private const int _mixingLevelMax = 100;
		private const int _mixingLevelStep = 10;
		private const int _mixingLevelDef = 40;
		private const string _percentage = @"%";

		private const string _playlistFormat = "{0:000}";
		/// <summary>
		/// Builds interval text from minutes, the minutes label, seconds and the seconds label,
		/// with each number padded to two digits. GetMinsAndSecs parses this exact layout back, so
		/// the single space between the parts matters.
		/// </summary>
		private const string _timeFormat = "{0:00}{1} {2:00}{3}";
		/// <summary>
		/// Marks "no interval time" in the TimeIntMin and TimeIntSec values passed to and from the
		/// StartNumberEdit dialog.
		/// </summary>
		private const int _minNullVal = -1;

		/// <summary>
		/// BGM playlist ids in the playlist and key files are this offset plus the shown number
		/// (BGM001 is 501); chime ids 1 to 99 carry no offset.
		/// </summary>
		private const int _playlistBGMStart = 500;

		/// <summary>
		/// Setup file codes, numbered in the order of the display texts they map to.
		/// </summary>
		private const byte _lightingSetting = 0;
		private const byte _extinctionSetting = 1;
		private const byte _keyInputSyncSetting = 2;

		/// <summary>
		/// Auto start codes. Unknown codes read from the file are shown as the continue text, and
		/// unrecognised display text is saved as code 0.
		/// </summary>
		private const byte _continueAutoStartSetting = 0;
		private const byte _executionAutoStartSetting = 1;
		private const byte _stopAutoStartSetting = 2;

		/// <summary>
		/// BGM sync output mode codes; only the read path uses them in this class.
		/// </summary>
		private const byte _bgmSyncOutputMode = 0;
		private const byte _bgmControlOutputMode = 1;

		/// <summary>
		/// CM sync output mode codes, used only when reading the file.
		/// </summary>
		private const byte _cmSyncOutputMode = 0;
		private const byte _cmEmergencySyncOutputMode = 1;
		private const byte _cmBusySyncOutputMode = 2;
		private const byte _cmControlOutputMode = 3;

		/// <summary>
		/// Blank interval codes; any stored value other than 1 is shown as off.
		/// </summary>
		private const byte _bgmBlankOffSetting = 0;
		private const byte _bgmBlankOnSetting = 1;
		private const byte _cmBlankOffSetting = 0;
		private const byte _cmBlankOnSetting = 1;

		/// <summary>
		/// Priority order codes 0 to 5. GetDeviceDataFromFile turns each code into a "&gt; "-joined
		/// list of the three source labels, and uses the order for code 0 when the code is unknown.
		/// </summary>
		private const byte _AX_BGM_CM = 0;
		private const byte _AX_CM_BGM = 1;
		private const byte _CM_AX_BGM = 2;
		private const byte _CM_BGM_AX = 3;
		private const byte _BGM_AX_CM = 4;
		private const byte _BGM_CM_AX = 5;

	
		#region Helper Variables
		/// <summary>
		/// Virtual grids hold no cells of their own. They ask GettingCell for one template cell per
		/// column, and that cell reads the row's value from the KeyFileData arrays.
		/// </summary>
		private SourceGrid2.GridVirtual grdControlInput;
		private SourceGrid2.GridVirtual grdFunctionKey;

		private System.Windows.Forms.GroupBox grpControlInput;
		private System.Windows.Forms.GroupBox grpFunctionKey;

		private System.Windows.Forms.Label lblTitle;

		private System.Windows.Forms.ContextMenu mnuControlIP;
		private System.Windows.Forms.MenuItem mnuCIPEdit;
		private System.Windows.Forms.MenuItem mnuCIPCopy;
		private System.Windows.Forms.MenuItem mnuCIPPaste;
		private System.Windows.Forms.MenuItem mnuFKEdit;
		private System.Windows.Forms.MenuItem mnuFKCopy;
		private System.Windows.Forms.MenuItem mnuFKPaste;
		private System.Windows.Forms.MenuItem mnuCIPCut;
		private System.Windows.Forms.ContextMenu mnuFunKey;
		private System.Windows.Forms.MenuItem mnuFKCut;
		
		/// <summary>
		/// Visual models built in Settings_Load and used by every real header cell in the relay and
		/// device grids.
		/// </summary>
		private RowHeader _realRowHeaderModel;
		private Header  _realHeaderModel;
		private Common  _realCellModel;
		
		private Header _virtualRowHeaderModel;
		private Common _virtualCellModel;
		
		private Resize FixedWidthBehavior;

		#endregion


		#region Helper Functions
		/// <summary>
		/// Per-column header and data templates handed out by grdFunctionKey_GettingCell; the array
		/// index is the column number.
		/// </summary>
		private CellColumnTemplate[] _functionKeyColHeader;
		private CellVirtual[] _functionKeyColData;

		/// <summary>
		/// Per-column header and data templates handed out by grdControlInput_GettingCell; the
		/// array index is the column number.
		/// </summary>
		private CellColumnTemplate[] _controlInputColHeader;
		private CellVirtual[] _controlInputColData;

		/// <summary>
		/// Each behaviour object is built with this form, and one instance of each is attached to
		/// all the cells of its grid.
		/// </summary>
		private RelayBehaviour _relayBehaviour;
		private DeviceBehaviour _deviceBehaviour;
		private ControlInputBehaviour _controlInputBehaviour;
		private FunctionKeyBehaviour _functionKeyBehaviour;
		private CtrlInputEditLinkBehavior _ctrlInputEditLinkBehavior;
		private FuncKeyEditLinkBehavior _funcKeyEditLinkBehavior;

		private Common _disabledAppearence;

		#endregion


		#region Report Objects

		/// <summary>
		/// File objects of the active project. The setup and key files are refreshed on load, and
		/// all three files are saved in OnSave after the grids have been read back.
		/// </summary>
		private FileManager.SetUpFile _setupFile;
		private FileManager.KeyFile _keyFile;
		private FileManager.PlFile _plFile;

		#endregion

		private System.Windows.Forms.MenuItem mnuCIPDel;
		private System.Windows.Forms.MenuItem mnuFKDel;
		private System.Windows.Forms.GroupBox grpRelay;
		private SourceGrid2.Grid grdRelay;
		private System.Windows.Forms.GroupBox grpDevice;
		private SourceGrid2.Grid grdDevice;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Display text for an unassigned key type. Paste validation writes it in place of types a
		/// grid does not accept, and both save paths map it to FileManagerUtil.None.
		/// </summary>
		private string _noneDisplay = string.Empty;

		/// <summary>
		/// Fixed header rows and fixed columns of the two key grids, exposed as read-only values.
		/// </summary>
		public int FixedRows
		{
			get{ return _keyFixedRows;}
		}

		public int FixedCols
		{
			get { return _keyFixedCols;}
		}

		/// <summary>
		/// Maximum sync minutes, returned as text.
		/// </summary>
		public string SyncOPTimeMinMax
		{
			get { return _syncOPTimeMinMax.ToString();}
		}

		public int SyncOPTimeMinMin
		{
			get { return _syncOPTimeMinMin; }
		}

		public int SyncOPTimeSecMin
		{
			get {return _syncOPTimeSecMin;}
		}

		/// <summary>
		/// _settingsData is created in Settings_Load and shared by reference with the grid cells.
		/// _clipboardData holds the rows from the last copy or cut and is kept unchanged by
		/// deletes.
		/// </summary>
		private SettingsScreenData _settingsData;
		private ClipboardRows _clipboardData;

		/// <summary>
		/// One edit-link caption per key row, bound to column 1 of each key grid through a
		/// CellDataTemplate.
		/// </summary>
		private Array _ctrlInputEditLabel;
		private Array _funcKeyEditLabel;

		/// <summary>
		/// COPY keeps the source rows. CUT blanks them after storing them. DEL blanks them and
		/// leaves the clipboard as it was.
		/// </summary>
		private enum GRIDUPDATEMODE
		{
			UPDATEMODE_COPY = 0,
			UPDATEMODE_CUT = 1,
			UPDATEMODE_DEL = 2
		}

		public enum GridArrayStyle
		{
			None = 0,
			RowHeaderIndex = 1,
			ColumnHeaderIndex = 2,
			Default = 3
		}

		public Grid RelayGrid
		{
			get{return grdRelay;}
		}

		public Grid DeviceGrid
		{
			get{return grdDevice;}
		}

		/// <summary>
		/// Returns the same instance the grids edit, so after any edits it holds the edited values
		/// rather than the values first loaded.
		/// </summary>
		public SettingsScreenData InitialSettings
		{
			get{return _settingsData;}
		}

		#region Constructor & Dispose
		/// <summary>
		/// Builds only the designer controls; data loading and grid setup wait for the Load event,
		/// which Settings_Load handles.
		/// </summary>
		public Settings(Frame objFrame)
			: base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
			this.grdControlInput = new SourceGrid2.GridVirtual();
			this.grdFunctionKey = new SourceGrid2.GridVirtual();
			this.grdRelay = new Grid();
			this.grdDevice = new Grid();
			this.lblTitle = new System.Windows.Forms.Label();
			this.grpRelay = new System.Windows.Forms.GroupBox();
			this.grpControlInput = new System.Windows.Forms.GroupBox();
			this.grpDevice = new System.Windows.Forms.GroupBox();
			this.grpFunctionKey = new System.Windows.Forms.GroupBox();
			this.mnuControlIP = new System.Windows.Forms.ContextMenu();
			this.mnuCIPCut = new System.Windows.Forms.MenuItem();
			this.mnuCIPCopy = new System.Windows.Forms.MenuItem();
			this.mnuCIPPaste = new System.Windows.Forms.MenuItem();
			this.mnuCIPDel = new System.Windows.Forms.MenuItem();
			this.mnuCIPEdit = new System.Windows.Forms.MenuItem();
			this.mnuFunKey = new System.Windows.Forms.ContextMenu();
			this.mnuFKCut = new System.Windows.Forms.MenuItem();
			this.mnuFKCopy = new System.Windows.Forms.MenuItem();
			this.mnuFKPaste = new System.Windows.Forms.MenuItem();
			this.mnuFKDel = new System.Windows.Forms.MenuItem();
			this.mnuFKEdit = new System.Windows.Forms.MenuItem();
			this.grpRelay.SuspendLayout();
			this.grpControlInput.SuspendLayout();
			this.grpDevice.SuspendLayout();
			this.grpFunctionKey.SuspendLayout();
			this.SuspendLayout();
			// 
			// grdControlInput
			// 
			resources.ApplyResources(this.grdControlInput, "grdControlInput");
			this.grdControlInput.AutoSizeMinHeight = 10;
			this.grdControlInput.AutoSizeMinWidth = 10;
			this.grdControlInput.AutoStretchColumnsToFitWidth = false;
			this.grdControlInput.AutoStretchRowsToFitHeight = false;
			this.grdControlInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdControlInput.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdControlInput.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdControlInput.GridToolTipActive = true;
			this.grdControlInput.Name = "grdControlInput";
			this.grdControlInput.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			// 
			// grdFunctionKey
			// 
			resources.ApplyResources(this.grdFunctionKey, "grdFunctionKey");
			this.grdFunctionKey.AutoSizeMinHeight = 10;
			this.grdFunctionKey.AutoSizeMinWidth = 10;
			this.grdFunctionKey.AutoStretchColumnsToFitWidth = false;
			this.grdFunctionKey.AutoStretchRowsToFitHeight = false;
			this.grdFunctionKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdFunctionKey.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdFunctionKey.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdFunctionKey.GridToolTipActive = true;
			this.grdFunctionKey.Name = "grdFunctionKey";
			this.grdFunctionKey.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			// 
			// grdRelay
			// 
			resources.ApplyResources(this.grdRelay, "grdRelay");
			this.grdRelay.AutoSizeMinHeight = 10;
			this.grdRelay.AutoSizeMinWidth = 10;
			this.grdRelay.AutoStretchColumnsToFitWidth = false;
			this.grdRelay.AutoStretchRowsToFitHeight = false;
			this.grdRelay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdRelay.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdRelay.CustomSort = false;
			this.grdRelay.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdRelay.GridToolTipActive = true;
			this.grdRelay.Name = "grdRelay";
			this.grdRelay.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			// 
			// grdDevice
			// 
			resources.ApplyResources(this.grdDevice, "grdDevice");
			this.grdDevice.AutoSizeMinHeight = 10;
			this.grdDevice.AutoSizeMinWidth = 10;
			this.grdDevice.AutoStretchColumnsToFitWidth = false;
			this.grdDevice.AutoStretchRowsToFitHeight = false;
			this.grdDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdDevice.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdDevice.CustomSort = false;
			this.grdDevice.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdDevice.GridToolTipActive = true;
			this.grdDevice.Name = "grdDevice";
			this.grdDevice.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// grpRelay
			// 
			resources.ApplyResources(this.grpRelay, "grpRelay");
			this.grpRelay.Controls.Add(this.grdRelay);
			this.grpRelay.Name = "grpRelay";
			this.grpRelay.TabStop = false;
			// 
			// grpControlInput
			// 
			resources.ApplyResources(this.grpControlInput, "grpControlInput");
			this.grpControlInput.Controls.Add(this.grdControlInput);
			this.grpControlInput.Name = "grpControlInput";
			this.grpControlInput.TabStop = false;
			// 
			// grpDevice
			// 
			resources.ApplyResources(this.grpDevice, "grpDevice");
			this.grpDevice.Controls.Add(this.grdDevice);
			this.grpDevice.Name = "grpDevice";
			this.grpDevice.TabStop = false;
			// 
			// grpFunctionKey
			// 
			resources.ApplyResources(this.grpFunctionKey, "grpFunctionKey");
			this.grpFunctionKey.Controls.Add(this.grdFunctionKey);
			this.grpFunctionKey.Name = "grpFunctionKey";
			this.grpFunctionKey.TabStop = false;
			// 
			// mnuControlIP
			// 
			this.mnuControlIP.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuCIPCut,
																						 this.mnuCIPCopy,
																						 this.mnuCIPPaste,
																						 this.mnuCIPDel,
																						 this.mnuCIPEdit});
			resources.ApplyResources(this.mnuControlIP, "mnuControlIP");
			// 
			// mnuCIPCut
			// 
			resources.ApplyResources(this.mnuCIPCut, "mnuCIPCut");
			this.mnuCIPCut.Index = 0;
			// 
			// mnuCIPCopy
			// 
			resources.ApplyResources(this.mnuCIPCopy, "mnuCIPCopy");
			this.mnuCIPCopy.Index = 1;
			// 
			// mnuCIPPaste
			// 
			resources.ApplyResources(this.mnuCIPPaste, "mnuCIPPaste");
			this.mnuCIPPaste.Index = 2;
			// 
			// mnuCIPDel
			// 
			resources.ApplyResources(this.mnuCIPDel, "mnuCIPDel");
			this.mnuCIPDel.Index = 3;
			// 
			// mnuCIPEdit
			// 
			resources.ApplyResources(this.mnuCIPEdit, "mnuCIPEdit");
			this.mnuCIPEdit.Index = 4;
			// 
			// mnuFunKey
			// 
			this.mnuFunKey.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuFKCut,
																					   this.mnuFKCopy,
																					   this.mnuFKPaste,
																					   this.mnuFKDel,
																					   this.mnuFKEdit});
			resources.ApplyResources(this.mnuFunKey, "mnuFunKey");
			// 
			// mnuFKCut
			// 
			resources.ApplyResources(this.mnuFKCut, "mnuFKCut");
			this.mnuFKCut.Index = 0;
			// 
			// mnuFKCopy
			// 
			resources.ApplyResources(this.mnuFKCopy, "mnuFKCopy");
			this.mnuFKCopy.Index = 1;
			// 
			// mnuFKPaste
			// 
			resources.ApplyResources(this.mnuFKPaste, "mnuFKPaste");
			this.mnuFKPaste.Index = 2;
			// 
			// mnuFKDel
			// 
			resources.ApplyResources(this.mnuFKDel, "mnuFKDel");
			this.mnuFKDel.Index = 3;
			// 
			// mnuFKEdit
			// 
			resources.ApplyResources(this.mnuFKEdit, "mnuFKEdit");
			this.mnuFKEdit.Index = 4;
			// 
			// Settings
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.grpFunctionKey);
			this.Controls.Add(this.grpDevice);
			this.Controls.Add(this.grpControlInput);
			this.Controls.Add(this.grpRelay);
			this.Controls.Add(this.lblTitle);
			this.Name = "Settings";
			this.Load += new System.EventHandler(this.Settings_Load);
			this.grpRelay.ResumeLayout(false);
			this.grpControlInput.ResumeLayout(false);
			this.grpDevice.ResumeLayout(false);
			this.grpFunctionKey.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Form Load & Handling
		/// <summary>
		/// Order matters here: message texts and menu state first, then visual models and
		/// behaviours, then file objects and screen data. Each section's read-from-file call then
		/// runs before its grid initializer, because InitializeRelay and InitializeDevice build
		/// cells from loaded values and the key grids bind to the arrays. The screen is disabled
		/// during loading. If anything throws, the screen is re-enabled and the error is logged and
		/// shown.
		/// </summary>
		private void Settings_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Sets Japanese half-width katakana input by default. InputLanguageChange restores
				// this mode whenever the input language switches back to Japanese.
				this.ImeMode = ImeMode.KatakanaHalf;
				this.InputLanguageChanged+=new InputLanguageChangedEventHandler(InputLanguageChange);

				lblTitle.Text = AppUtil.GetMessage("ID_STG_TITLE");
				grpRelay.Text = AppUtil.GetMessage("ID_STG_RELAY_NAME_STG");
				grpDevice.Text = AppUtil.GetMessage("ID_STG_DEVICE_STG");
				grpControlInput.Text = AppUtil.GetMessage("ID_STG_CTRL_IP");
				grpFunctionKey.Text = AppUtil.GetMessage("ID_STG_FUN_KEY");

				mnuCIPEdit.Text = AppUtil.GetMessage("ID_MNU_EDIT");
				mnuCIPCut.Text = AppUtil.GetMessage("ID_MNU_CUT");
				mnuCIPDel.Text = AppUtil.GetMessage("ID_MNU_DELETE");
				mnuCIPCopy.Text =AppUtil.GetMessage("ID_MNU_COPY");
				mnuCIPPaste.Text = AppUtil.GetMessage("ID_MNU_PASTE");

				mnuFKEdit.Text = AppUtil.GetMessage("ID_MNU_EDIT");
				mnuFKCut.Text = AppUtil.GetMessage("ID_MNU_CUT");
				mnuFKDel.Text = AppUtil.GetMessage("ID_MNU_DELETE");
				mnuFKCopy.Text =AppUtil.GetMessage("ID_MNU_COPY");
				mnuFKPaste.Text = AppUtil.GetMessage("ID_MNU_PASTE");

				// Both edit items share the Ctrl+M shortcut.
				mnuCIPEdit.Shortcut = Shortcut.CtrlM;
				mnuFKEdit.Shortcut = Shortcut.CtrlM;

				_noneDisplay = string.Empty;

				// The playlist file supplies volumes on load and receives them on save.
				_plFile = AppUtil.GetActiveProject().GetPlaylistFile();

				//Bind Event Handlers
				this.grdControlInput.ContextMenu=this.mnuControlIP;
				this.mnuCIPEdit.Click+=new EventHandler(this.mnuCIPEdit_Click);
				this.mnuCIPCopy.Click+=new EventHandler(this.mnuCIPCopy_Click);
				this.mnuCIPCut.Click+=new EventHandler(this.mnuCIPCut_Click);
				this.mnuCIPDel.Click+=new EventHandler(this.mnuCIPDel_Click);
				this.mnuCIPPaste.Click+=new EventHandler(this.mnuCIPPaste_Click);

				this.grdControlInput.Selection.SelectionChange +=new SelectionChangeEventHandler(CIP_Selection_SelectionChange);

				this.grdFunctionKey.Selection.SelectionChange +=new SelectionChangeEventHandler(FK_Selection_SelectionChange);

				// All row commands start disabled. The selection-change handlers enable them once
				// a row with content is selected, or an empty row is selected while the clipboard
				// holds rows.
				mnuCIPCut.Enabled = false;
				mnuCIPDel.Enabled = false;
				mnuFKCut.Enabled = false;
				mnuFKDel.Enabled = false;
				mnuCIPCopy.Enabled = false;
				mnuFKCopy.Enabled = false;
				mnuCIPPaste.Enabled = false;
				mnuFKPaste.Enabled = false;

				this._realHeaderModel = new Header(false);
				this._realRowHeaderModel = new RowHeader(FixedWidthBehavior, null, Unselectable.Default);
				this._realHeaderModel.Font =	new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
				this._realHeaderModel.TextAlignment = ContentAlignment.MiddleLeft;

				this._virtualCellModel = new Common(false);

				this._realCellModel = new Common(false);
				this._realCellModel.Font =	new Font("Microsoft Sans Serif", 8, FontStyle.Regular);

				// The behaviours must exist before InitializeControlInput attaches them to the
				// column templates.
				_controlInputBehaviour = new ControlInputBehaviour(this);
				_ctrlInputEditLinkBehavior = new CtrlInputEditLinkBehavior(this);
				// Supplies the template cell for each position the virtual grid requests.
				grdControlInput.GettingCell +=new PositionEventHandler(grdControlInput_GettingCell);

				// Every row shows the same edit-link caption. The array still needs one slot per
				// row, because CellDataTemplate reads its value by row index.
				_ctrlInputEditLabel = Array.CreateInstance(typeof (string), _controlInputRowCount);
				for (int i = 0; i<_controlInputRowCount; i++)
				{
					_ctrlInputEditLabel.SetValue(AppUtil.GetMessage("ID_PL_EDIT_LINK"), i);
				}

				_funcKeyEditLabel = Array.CreateInstance(typeof (string), _functionKeyRowCount);
				for (int i = 0; i<_functionKeyRowCount; i++)
				{
					_funcKeyEditLabel.SetValue(AppUtil.GetMessage("ID_PL_EDIT_LINK"), i);
				}

				lblTitle.BackColor = Color.FromArgb(231, 237, 246);

				// Both file objects are refreshed before the Get...FromFile calls below read from
				// them.
				_setupFile = AppUtil.GetActiveProject().GetSetUPFile();
				_setupFile.Refresh();
				_keyFile = AppUtil.GetActiveProject().GetKeyFile();
				_keyFile.Refresh();

		
				// Must be created before the Get...FromFile calls, which write into its arrays and
				// relay fields.
				_settingsData = new SettingsScreenData( FileManagerUtil.BinaryCISecCount );
				// An empty clipboard: a CopyCount of 0 keeps paste disabled until something is
				// copied or cut.
				_clipboardData = new ClipboardRows(0);

				// Values read from the files are not edits, so the form starts clean.
				SetDirty(false);
				EnableScreen(false);
				GetRelayDataFromFile();
				InitializeRelay();
				GetDeviceDataFromFile();
				InitializeDevice();
				GetControlInputDataFromFile();
				InitializeControlInput();
				GetFunctionKeyDataFromFile();
				InitializeFunctionKey();
				EnableScreen(true);

				// The main form's paste and edit menus start disabled; the selection handlers
				// enable them as rows are selected.
				AppUtil.GetMainForm().DisablePasteMenu();
				AppUtil.GetMainForm().DisableEditMenu(true);
			}
			catch (Exception ex)
			{
				EnableScreen(true);
				HandleException(ex);
			}
		}

		/// <summary>
		/// Runs on every input language change. A switch to any Japanese culture resets the IME
		/// mode; other languages leave the mode as it is.
		/// </summary>
		private void InputLanguageChange(object sender, InputLanguageChangedEventArgs e)
		{
			if(e.InputLanguage.Culture.TwoLetterISOLanguageName.Equals("ja"))
			{
				this.ImeMode=ImeMode.KatakanaHalf;
			}
		}
		#endregion

		#region ControlInput GridPlugins

		/// <summary>
		/// Opens the edit dialog for the first selected row. Grid row 0 is the header, so its data
		/// index of -1 is ignored.
		/// </summary>
		private void mnuCIPEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(grdControlInput.Selection.SelectedRows.Length == 0)
				{
					return ;
				}
				int index = grdControlInput.Selection.SelectedRows[0].Index - 1;
				if(index >= 0)
				{
					SpawnCtrlIPStartNoEdit(index);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Like every menu handler here, it logs and shows errors rather than letting them leave
		/// the menu event.
		/// </summary>
		private void mnuCIPCut_Click(object sender, System.EventArgs e)
		{
			try
			{
				CopyToClipboard(ref grdControlInput, GRIDUPDATEMODE.UPDATEMODE_CUT);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Blanks the selected control-input rows without changing the clipboard.
		/// </summary>
		private void mnuCIPDel_Click(object sender, System.EventArgs e)
		{
			try
			{
				CopyToClipboard(ref grdControlInput, GRIDUPDATEMODE.UPDATEMODE_DEL);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		private void mnuCIPCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				CopyToClipboard(ref grdControlInput, GRIDUPDATEMODE.UPDATEMODE_COPY);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Works on the rectangle of the grid selection. For each grid row in it, the matching data
		/// row (grid row - 1) is taken only if that row is actually selected and has a type. Copy
		/// and cut start a fresh clipboard sized to the span and pack the taken rows from slot 0;
		/// cut and delete then blank all eight fields of each taken row. Example: a span of grid
		/// rows 1 to 2, with row 1 empty and row 2 filled, gives one clipboard row from data index
		/// 1 and a CopyCount of 1.
		/// </summary>
		private void CopyToClipboard(ref GridVirtual gridSrc, GRIDUPDATEMODE rowUpdationCmd)
		{			
			Range range = gridSrc.Selection.GetRange();
			int selectedCount = gridSrc.Selection.Count;

			int startRow = range.Start.Row;
			int endRow = range.End.Row;
			int selectRows = endRow - startRow + 1;

			KeyFileData gridData;

			int dataIndex;
			int index;
			ClipboardData clipDataRow;

			// Any grid other than grdControlInput is treated as the function-key grid.
			if(gridSrc.Equals(this.grdControlInput))
			{
				gridData = _settingsData.ControlInput;
			}
			else
			{
				gridData = _settingsData.FunctionKey;
			}

			//Nothing was selected
			if(selectedCount == 0)
			{
				// An empty selection returns before the clipboard is replaced, so the previous
				// clipboard contents are kept.
				return;
			}

			// From here on the count is the row span of the selection, not the number of selected
			// cells, because each row adds at most one clipboard entry.
			selectedCount = selectRows;
			// Delete keeps the existing clipboard, so a later paste still has the rows that were
			// last copied or cut.
			if(!Equals(rowUpdationCmd,GRIDUPDATEMODE.UPDATEMODE_DEL))
			{
				//start counting afresh
				_clipboardData = new ClipboardRows(selectedCount);
				_clipboardData.CopyCount = 0;
			}

			dataIndex = 0;
			index=-1;
			clipDataRow = null ;

			// ndx walks the span, and dataIndex = ndx + startRow - 1, so a span that starts at
			// grid row 1 begins at data index 0.
			for(int ndx=0; ndx<selectedCount; ndx++)
			{
				clipDataRow = new ClipboardData();
				dataIndex = ndx + (startRow - 1);
				
				// The Rows[dataIndex + 1].Select test skips rows inside the selection rectangle
				// that are not part of the selection. Rows with an empty type are never copied or
				// blanked.
				if((dataIndex>=0) && gridSrc.Rows[dataIndex+1].Select && !gridData.PRType.GetValue(dataIndex).ToString().Equals(string.Empty))
				{
					// index counts only the rows taken, so the filled clipboard slots stay
					// contiguous.
					index++;
					clipDataRow.PRType = gridData.PRType.GetValue(dataIndex).ToString();
					clipDataRow.PRName = gridData.PRName.GetValue(dataIndex).ToString();
					clipDataRow.Volume = gridData.Volume.GetValue(dataIndex).ToString();
					clipDataRow.ORMode = gridData.ORMode.GetValue(dataIndex).ToString();
					clipDataRow.RepFreq = gridData.RepFreq.GetValue(dataIndex).ToString();
					clipDataRow.IntTime = gridData.IntTime.GetValue(dataIndex).ToString();
					clipDataRow.Shuffle = gridData.Shuffle.GetValue(dataIndex).ToString();
					clipDataRow.Emergency = gridData.Emergency.GetValue(dataIndex).ToString();

					// Cut and delete blank every field of the row except SNo, mark the form dirty
					// and repaint the grid.
					if(!Equals(rowUpdationCmd,GRIDUPDATEMODE.UPDATEMODE_COPY))
					{
						gridData.PRType.SetValue(string.Empty, dataIndex);
						gridData.PRName.SetValue(string.Empty, dataIndex);
						gridData.Volume.SetValue(string.Empty, dataIndex);
						gridData.ORMode.SetValue(string.Empty, dataIndex);
						gridData.RepFreq.SetValue(string.Empty, dataIndex);
						gridData.IntTime.SetValue(string.Empty, dataIndex);
						gridData.Shuffle.SetValue(string.Empty, dataIndex);
						gridData.Emergency.SetValue(string.Empty, dataIndex);

						SetDirty(true);
						gridSrc.Refresh();
					}
					
					// Copy and cut store the row; delete discards it.
					if(!Equals(rowUpdationCmd,GRIDUPDATEMODE.UPDATEMODE_DEL))
					{
						_clipboardData.DataCopied.SetValue(clipDataRow, index);
						_clipboardData.CopyCount++;
					}
				}
			}

			// Runs both handlers so that the cut, copy, delete and paste items match the rows' new
			// contents.
			FK_Selection_SelectionChange(null,null);
			CIP_Selection_SelectionChange(null,null);

		}

		/// <summary>
		/// Pastes clipboard rows one at a time into consecutive data rows, starting at the top of
		/// the selection and skipping unselected rows inside the selection range. Each row visited
		/// uses one clipboard row. The paste stops at the first target row that already has a type,
		/// when the clipboard rows run out, or after the grid's last data row. Example: two
		/// clipboard rows and a selection starting at grid row 1 fill data rows 0 and 1.
		/// </summary>
		private void PasteFromClipboard(ref GridVirtual gridSrc)
		{
			int iCopied = _clipboardData.CopyCount;
			Range range = gridSrc.Selection.GetRange();
			int startRow;
			int endRow;
			int selectRows;
			int ndx;
			KeyFileData gridData;
			int copyIndex;
			int rowOffset;
			string prType;

			startRow = range.Start.Row;
			endRow = range.End.Row;
			selectRows = endRow - startRow + 1;

			ndx=0;
			
			if(gridSrc.Equals(this.grdControlInput))
			{
				gridData = _settingsData.ControlInput;
			}
			else
			{
				gridData = _settingsData.FunctionKey;
			}

			// Nothing happens when the clipboard is empty.
			if(iCopied == 0 || selectRows == 0)
			{
				return;
			}

			copyIndex=-1;
			rowOffset=0;
			while(true)
			{
				// copyIndex is the last clipboard slot used and starts at -1; the loop ends once
				// slot CopyCount - 1 has been handled.
				if(copyIndex>=iCopied-1)
					break;

				// rowOffset++ advances after it is read, so the first pass looks at data row
				// startRow - 1.
				ndx = (startRow - 1) + rowOffset++;

				if(ndx >=0)
				{
					// RowsCount includes the header row, so RowsCount - 1 is the number of data
					// rows; the control-input grid, with 3 rows, accepts data indexes 0 and 1.
					if(ndx >= gridSrc.RowsCount - 1)
					{
						break;
					}

					// ndx is a data index and End.Row a grid row, so this skips unselected rows
					// within the range. Rows below the range are filled whether they are selected
					// or not.
					if(gridSrc.Rows[ndx + 1].Select== false && ndx < range.End.Row)
						continue;

					copyIndex++;

					// Occupied rows are never overwritten; the first occupied row reached ends the
					// paste.
					if(!gridData.PRType.GetValue(ndx).ToString().Equals(string.Empty))
						break;

					prType =((ClipboardData)_clipboardData.DataCopied.GetValue(copyIndex)).PRType;

					//Validating Pasting - Proofreading 
					if(prType.Equals(AppUtil.GetMessage("ID_STG_PROOFREADING")))
					{
						// Proofreading is kept only on the control-input row that
						// FileManagerUtil.ProofreadingControlIPRow designates. On any other row,
						// and anywhere in the function-key grid, it becomes the none text.
						if(ndx!=FileManagerUtil.ProofreadingControlIPRow - 1 || gridSrc == grdFunctionKey )
							prType = _noneDisplay;
					}

					// Recording, deletion, the four stop types and fade are allowed only in the
					// control-input grid, so pasting any of them into a function key stores the
					// none text instead.
					if(prType.Equals(AppUtil.GetMessage("ID_STG_REC")))
					{
						if(gridSrc == grdFunctionKey )
							prType = _noneDisplay;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_DEL")))
					{
						if(gridSrc == grdFunctionKey )
							prType = _noneDisplay;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_STP1")))
					{
						if(gridSrc == grdFunctionKey )
							prType = _noneDisplay;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_STP2")))
					{
						if(gridSrc == grdFunctionKey )
							prType = _noneDisplay;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_STP3")))
					{
						if(gridSrc == grdFunctionKey )
							prType = _noneDisplay;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_STP4")))
					{
						if(gridSrc == grdFunctionKey )
							prType = _noneDisplay;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_FADE")))
					{
						if(gridSrc == grdFunctionKey )
							prType = _noneDisplay;
					}

					// The type is written first. For a none type, the remaining fields keep
					// whatever the empty target row already held.
					gridData.PRType.SetValue(prType, ndx);
					
					//Checking for None
					if(!prType.Equals(_noneDisplay))
					{
						gridData.PRName.SetValue(((ClipboardData)_clipboardData.DataCopied.GetValue(copyIndex)).PRName, ndx);
						gridData.Volume.SetValue(((ClipboardData)_clipboardData.DataCopied.GetValue(copyIndex)).Volume, ndx);
						gridData.ORMode.SetValue(((ClipboardData)_clipboardData.DataCopied.GetValue(copyIndex)).ORMode, ndx);
						gridData.RepFreq.SetValue(((ClipboardData)_clipboardData.DataCopied.GetValue(copyIndex)).RepFreq, ndx);
						gridData.IntTime.SetValue(((ClipboardData)_clipboardData.DataCopied.GetValue(copyIndex)).IntTime, ndx);
						gridData.Shuffle.SetValue(((ClipboardData)_clipboardData.DataCopied.GetValue(copyIndex)).Shuffle, ndx);
						gridData.Emergency.SetValue(((ClipboardData)_clipboardData.DataCopied.GetValue(copyIndex)).Emergency, ndx);
					}
				}
			}

			// Repaints the grid and refits the columns to the pasted text, then runs the handlers
			// to update the menus for the new contents.
			SetDirty(true);
			gridSrc.Refresh();
			gridSrc.AutoSizeView(true);
			gridSrc.StretchColumnsToFitWidth();

			CIP_Selection_SelectionChange(null,null);
			FK_Selection_SelectionChange(null,null);
		}

		private void mnuCIPPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				PasteFromClipboard(ref grdControlInput);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		#endregion

		#region FunctionKey GridPlugins

		/// <summary>
		/// Function-key counterpart of mnuCIPEdit_Click: it converts the first selected grid row to
		/// a data index and skips the header row.
		/// </summary>
		private void mnuFKEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(grdFunctionKey.Selection.SelectedRows.Length == 0)
				{
					return ;
				}
				int index = grdFunctionKey.Selection.SelectedRows[0].Index - 1;
				if(index >= 0)
				{
					SpawnFunKeyStartNoEdit(index);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		private void mnuFKCut_Click(object sender, System.EventArgs e)
		{
			try
			{
				CopyToClipboard(ref grdFunctionKey, GRIDUPDATEMODE.UPDATEMODE_CUT);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Blanks the selected function-key rows without changing the clipboard.
		/// </summary>
		private void mnuFKDel_Click(object sender, System.EventArgs e)
		{
			try
			{
				CopyToClipboard(ref grdFunctionKey, GRIDUPDATEMODE.UPDATEMODE_DEL);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		private void mnuFKCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				CopyToClipboard(ref grdFunctionKey, GRIDUPDATEMODE.UPDATEMODE_COPY);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		private void mnuFKPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				PasteFromClipboard(ref grdFunctionKey);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		#endregion


		#region Helper Functions


		#region Selection Change Event Handlers
		/// <summary>
		/// Recomputes the menu state for the control-input grid; it is also called directly with
		/// null arguments after data changes. Paste is enabled when the top selected row is empty
		/// and the clipboard has rows, and disabled when that row has a type. Cut, copy and delete
		/// need at least one selected row with a type. Errors are only logged.
		/// </summary>
		private void CIP_Selection_SelectionChange(object sender, SourceGrid2.SelectionChangeEventArgs e)
		{
			try
			{
				int startRow = this.grdControlInput.Selection.GetRange().Start.Row - 1;
				int endRow = this.grdControlInput.Selection.GetRange().End.Row- 1;

				bool disableEdit = true ;
				
					// The main form's edit menu is disabled first, and is re-enabled only in the
					// branch that finds content.
					AppUtil.GetMainForm().DisableEditMenu(true);
					
					// startRow is -1 when the selection starts on the header row, so no paste
					// decision is made in that case.
					if(startRow >= 0)
					{
						if(_settingsData.ControlInput.PRType.GetValue(startRow).ToString().Equals(string.Empty))
						{
							if(_clipboardData.CopyCount> 0)
							{
								mnuCIPPaste.Enabled = true;
								AppUtil.GetMainForm().EnablePasteMenu();
							}
						}
						else
						{
							mnuCIPPaste.Enabled = false;
						}
					}

					// Scans only the rows inside the selection rectangle that are actually
					// selected; one filled row is enough to enable the row commands.
					for(int i = startRow; i <= endRow; i++)
					{
						if(i >= 0)
						{
							if(this.grdControlInput.Rows[i + 1].Select == true)
							{
								if(! _settingsData.ControlInput.PRType.GetValue(i).ToString().Equals(string.Empty))
								{
									disableEdit = false;
								}
							}
						}
					}
					
					if(disableEdit == true)
					{
						mnuCIPCut.Enabled = false;				
						mnuCIPDel.Enabled = false;				
						mnuCIPCopy.Enabled = false;
					}
					else
					{
						mnuCIPCut.Enabled = true;				
						mnuCIPDel.Enabled = true;			
						mnuCIPCopy.Enabled = true;			
						AppUtil.GetMainForm().DisableEditMenu(false);						

						// With content selected, the main form's paste menu stays off if the top
						// row is filled or the selection starts on the header row.
						if(startRow >= 0)
						{
							if(! _settingsData.ControlInput.PRType.GetValue(startRow).ToString().Equals(string.Empty))
							{
								AppUtil.GetMainForm().DisablePasteMenu();
							}
						}
						else
						{
							AppUtil.GetMainForm().DisablePasteMenu();
						}
					}		
				
			
			}
			catch(Exception ex)
			{
				ErrorLog.Write(ErrorLogger.LogType.AppError, ex);
			}
		}

		/// <summary>
		/// Function-key counterpart of CIP_Selection_SelectionChange, applying the same rules to
		/// its own menu items and data.
		/// </summary>
		private void FK_Selection_SelectionChange(object sender, SourceGrid2.SelectionChangeEventArgs e)
		{
			try
			{
				int startRow = this.grdFunctionKey.Selection.GetRange().Start.Row - 1;
				int endRow = this.grdFunctionKey.Selection.GetRange().End.Row - 1;

				bool disableEdit = true ;

				AppUtil.GetMainForm().DisableEditMenu(true);
			
				if(startRow >= 0)
				{
					if(_settingsData.FunctionKey.PRType.GetValue(startRow).ToString().Equals(string.Empty))
					{
						if(_clipboardData.CopyCount> 0)
						{
							mnuFKPaste.Enabled = true;
							AppUtil.GetMainForm().EnablePasteMenu();
						}
					}
					else
					{
						mnuFKPaste.Enabled = false;
					}
				}

				for(int i = startRow; i <= endRow; i++)
				{
					if(i >= 0)
					{
						if(this.grdFunctionKey.Rows[i + 1].Select == true)
						{
							if(! _settingsData.FunctionKey.PRType.GetValue(i).ToString().Equals(string.Empty))
							{
								disableEdit = false;
							}
						}
					}
				}
					
				if(disableEdit == true)
				{
					mnuFKCut.Enabled = false;				
					mnuFKDel.Enabled = false;				
					mnuFKCopy.Enabled = false;
				}
				else
				{
					mnuFKCut.Enabled = true;				
					mnuFKDel.Enabled = true;			
					mnuFKCopy.Enabled = true;			
					AppUtil.GetMainForm().DisableEditMenu(false);						

					if(startRow >= 0)
					{
						if(! _settingsData.FunctionKey.PRType.GetValue(startRow).ToString().Equals(string.Empty))
						{
							AppUtil.GetMainForm().DisablePasteMenu();
						}
					}
					else
					{
						AppUtil.GetMainForm().DisablePasteMenu();
					}
				}		
			}
			catch(Exception ex)
			{
				ErrorLog.Write(ErrorLogger.LogType.AppError, ex);
			}
		}
		#endregion
		/// <summary>
		/// Routes the main form's copy command to whichever key grid holds focus, provided the
		/// focused row is a data row (index above 0). The relay and device grids are not handled.
		/// </summary>
		protected override void OnCopy()
		{
			try
			{
				if(this.grdControlInput.ContainsFocus && this.grdControlInput.FocusRow.Index > 0)
				{
					mnuCIPCopy_Click(null, null);
				}
				else if(this.grdFunctionKey.ContainsFocus && this.grdFunctionKey.FocusRow.Index > 0)
				{
					mnuFKCopy_Click(null, null);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Routes cut in the same way as OnCopy: only a focused data row of a key grid triggers it.
		/// </summary>
		protected override void OnCut()
		{
			try
			{
				if(this.grdControlInput.ContainsFocus && this.grdControlInput.FocusRow.Index > 0)
				{
					mnuCIPCut_Click(null, null);
				}
				else if(this.grdFunctionKey.ContainsFocus && this.grdFunctionKey.FocusRow.Index > 0)
				{
					mnuFKCut_Click(null, null);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Routes paste in the same way as OnCopy: only a focused data row of a key grid triggers
		/// it.
		/// </summary>
		protected override void OnPaste()
		{
			try
			{
				if(this.grdControlInput.ContainsFocus && this.grdControlInput.FocusRow.Index > 0)
				{
					mnuCIPPaste_Click(null, null);
				}
				else if(this.grdFunctionKey.ContainsFocus && this.grdFunctionKey.FocusRow.Index > 0)
				{
					mnuFKPaste_Click(null, null);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Reports the flag that SetDirty maintains.
		/// </summary>
		protected override bool OnIsDirty()
		{			
			return DirtyForm;
		}

		/// <summary>
		/// Reads all four sections back into the file objects and saves the setup, key and playlist
		/// files. It then rebuilds the NoUse section from the saved key data and saves the pattern
		/// file. Returns true even when an error was caught and shown; the dirty flag is cleared
		/// only when every step succeeds.
		/// </summary>
		protected override bool OnSave()
		{
			try
			{
				grdControlInput.Focus();

				GetRelayDataFromScreen();			
				GetDeviceDataFromScreen();
				GetControlInputDataFromScreen();
				GetFunctionKeyDataFromScreen();
				
				_setupFile.Save();
				_keyFile.Save();
				// The key-row readers above write volume changes into _plFile, so the playlist
				// file has to be saved after they run.
				_plFile.Save();

				UpdateNoUseSection();

				AppUtil.GetActiveProject().GetPatternFile().Save();
				SetDirty(false);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}

			return true;
		}

		protected override void OnClose()
		{
			try
			{
				this.Close();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		#endregion

		#region Relay Section

		/// <summary>
		/// Copies column 1 of grid rows 1 to 8 into the setup file's RY1Name to RY8Name exactly as
		/// displayed.
		/// </summary>
		private void GetRelayDataFromScreen()
		{		   
			_setupFile.RY1Name = grdRelay[1, 1].DisplayText;
			_setupFile.RY2Name = grdRelay[2, 1].DisplayText;
			_setupFile.RY3Name = grdRelay[3, 1].DisplayText;
			_setupFile.RY4Name = grdRelay[4, 1].DisplayText;
			_setupFile.RY5Name = grdRelay[5, 1].DisplayText;
			_setupFile.RY6Name = grdRelay[6, 1].DisplayText;
			_setupFile.RY7Name = grdRelay[7, 1].DisplayText;
			_setupFile.RY8Name = grdRelay[8, 1].DisplayText;
		}

		/// <summary>
		/// For each relay, a null or empty stored name is replaced with FileManagerUtil's default
		/// for that relay, so the grid never starts with a blank name. Any other stored name is
		/// used as it is.
		/// </summary>
		private void GetRelayDataFromFile()
		{
			if(_setupFile.RY1Name == null )
			{
				_settingsData.Relays.Relay1 = FileManagerUtil.Relay1Default;
			}
			else if(_setupFile.RY1Name.Equals(string.Empty))
			{
				_settingsData.Relays.Relay1 = FileManagerUtil.Relay1Default;
			}
			else
			{
				_settingsData.Relays.Relay1 = _setupFile.RY1Name;
			}

			if(_setupFile.RY2Name == null )
			{
				_settingsData.Relays.Relay2 = FileManagerUtil.Relay2Default;
			}
			else if(_setupFile.RY2Name.Equals(string.Empty))
			{
				_settingsData.Relays.Relay2 = FileManagerUtil.Relay2Default;
			}
			else
			{
				_settingsData.Relays.Relay2 = _setupFile.RY2Name;
			}

			if(_setupFile.RY3Name == null )
			{
				_settingsData.Relays.Relay3 = FileManagerUtil.Relay3Default;
			}
			else if(_setupFile.RY3Name.Equals(string.Empty))
			{
				_settingsData.Relays.Relay3 = FileManagerUtil.Relay3Default;
			}
			else
			{
				_settingsData.Relays.Relay3 = _setupFile.RY3Name;
			}

			if(_setupFile.RY4Name == null )
			{
				_settingsData.Relays.Relay4 = FileManagerUtil.Relay4Default;
			}
			else if(_setupFile.RY4Name.Equals(string.Empty))
			{
				_settingsData.Relays.Relay4 = FileManagerUtil.Relay4Default;
			}
			else
			{
				_settingsData.Relays.Relay4 = _setupFile.RY4Name;
			}

			if(_setupFile.RY5Name == null )
			{
				_settingsData.Relays.Relay5 = FileManagerUtil.Relay5Default;
			}
			else if(_setupFile.RY5Name.Equals(string.Empty))
			{
				_settingsData.Relays.Relay5 = FileManagerUtil.Relay5Default;
			}
			else
			{
				_settingsData.Relays.Relay5 = _setupFile.RY5Name;
			}

			if(_setupFile.RY6Name == null )
			{
				_settingsData.Relays.Relay6 = FileManagerUtil.Relay6Default;
			}
			else if(_setupFile.RY6Name.Equals(string.Empty))
			{
				_settingsData.Relays.Relay6 = FileManagerUtil.Relay6Default;
			}
			else
			{
				_settingsData.Relays.Relay6 = _setupFile.RY6Name;
			}

			if(_setupFile.RY7Name == null )
			{
				_settingsData.Relays.Relay7 = FileManagerUtil.Relay7Default;
			}
			else if(_setupFile.RY7Name.Equals(string.Empty))
			{
				_settingsData.Relays.Relay7 = FileManagerUtil.Relay7Default;
			}
			else
			{
				_settingsData.Relays.Relay7 = _setupFile.RY7Name;
			}

			if(_setupFile.RY8Name == null )
			{
				_settingsData.Relays.Relay8 = FileManagerUtil.Relay8Default;
			}
			else if(_setupFile.RY8Name.Equals(string.Empty))
			{
				_settingsData.Relays.Relay8 = FileManagerUtil.Relay8Default;
			}
			else
			{
				_settingsData.Relays.Relay8 = _setupFile.RY8Name;
			}

		}
		#endregion


		#region Device Section

		/// <summary>
		/// Turns the three device combo box texts back into setup codes; text that matches no known
		/// option falls back to code 0. Only these three values are written; the other setup values
		/// keep whatever the file object holds.
		/// </summary>
		private void GetDeviceDataFromScreen()
		{
			string data;
			
			data = this.grdDevice[0, 1].DisplayText;
			if(data.Equals(AppUtil.GetMessage("ID_STG_LIGHT")))
				_setupFile.LCDBackLightSetting = _lightingSetting;
			else if(data.Equals(AppUtil.GetMessage("ID_STG_TURN_OFF")))
				_setupFile.LCDBackLightSetting = _extinctionSetting;
			else if(data.Equals(AppUtil.GetMessage("ID_STG_KEY_SYNC")))
				_setupFile.LCDBackLightSetting = _keyInputSyncSetting;
			else
				_setupFile.LCDBackLightSetting = _lightingSetting;//sets Default


			data = this.grdDevice[1, 1].DisplayText;
			if(data.Equals(AppUtil.GetMessage("ID_STG_CONTINUE")))
				_setupFile.AutoStartSetting = _continueAutoStartSetting;
			else if(data.Equals(AppUtil.GetMessage("ID_STG_EXECUTION")))
				_setupFile.AutoStartSetting = _executionAutoStartSetting;
			else if(data.Equals(AppUtil.GetMessage("ID_STG_STOP")))
				_setupFile.AutoStartSetting = _stopAutoStartSetting;
			else
				_setupFile.AutoStartSetting = _continueAutoStartSetting;//Set Default


			// The wait time text is a number followed by the seconds label, so removing the label
			// leaves, for example, "5", which parses as byte 5. Text that is not a number makes
			// byte.Parse throw, and OnSave catches and reports that.
			data = this.grdDevice[2, 1].DisplayText.Replace( AppUtil.GetMessage("ID_STG_SECS"), string.Empty  );
			_setupFile.AmpSyncTime = byte.Parse(data);
		}

		/// <summary>
		/// Turns the setup file's codes into display texts in _settingsData.Device. Every unknown
		/// code or out-of-range number falls back to a default, so the screen always starts with
		/// one of the listed choices.
		/// </summary>
		private void GetDeviceDataFromFile()
		{
			int value;
			switch(_setupFile.LCDBackLightSetting)
			{
				case _lightingSetting:
					_settingsData.Device.LCDBkLight = AppUtil.GetMessage("ID_STG_LIGHT");
					break;
				case _extinctionSetting:
					_settingsData.Device.LCDBkLight = AppUtil.GetMessage("ID_STG_TURN_OFF");
					break;
				case _keyInputSyncSetting:
					_settingsData.Device.LCDBkLight = AppUtil.GetMessage("ID_STG_KEY_SYNC");
					break;
				default :
					_settingsData.Device.LCDBkLight = AppUtil.GetMessage("ID_STG_LIGHT");
					break;
			}

			switch(_setupFile.AutoStartSetting)
			{
				case _continueAutoStartSetting:
					_settingsData.Device.AutoStartSetting = AppUtil.GetMessage("ID_STG_CONTINUE");
					break;
				case _executionAutoStartSetting:
					_settingsData.Device.AutoStartSetting = AppUtil.GetMessage("ID_STG_EXECUTION");
					break;
				case _stopAutoStartSetting:
					_settingsData.Device.AutoStartSetting = AppUtil.GetMessage("ID_STG_STOP");
					break;
				default :
					_settingsData.Device.AutoStartSetting = AppUtil.GetMessage("ID_STG_CONTINUE");
					break;
			}
			
			// For example, a stored 12 shows as "12" plus the seconds label, while a value above
			// 99 shows as 5 seconds.
			if(_setupFile.AmpSyncTime >= _repWtTimeMin && _setupFile.AmpSyncTime <= _repWtTimeMax)
				_settingsData.Device.RepWtTime = _setupFile.AmpSyncTime.ToString() + AppUtil.GetMessage("ID_STG_SECS");
			else
				_settingsData.Device.RepWtTime = _repWtTimeDef.ToString() + AppUtil.GetMessage("ID_STG_SECS");



			switch(_setupFile.BGMSyncOutputMode)
			{
				case _bgmSyncOutputMode:
					_settingsData.Device.BGMSyncOPMode = AppUtil.GetMessage("ID_STG_SYNC");
					break;
				case _bgmControlOutputMode:
					_settingsData.Device.BGMSyncOPMode = AppUtil.GetMessage("ID_STG_CTRL_OP_MODE");
					break;
				default :
					_settingsData.Device.BGMSyncOPMode = AppUtil.GetMessage("ID_STG_SYNC");
					break;
			}

			// Splits the stored seconds into minutes and seconds with 60 as the divisor: 125 gives
			// 2 minutes 5 seconds. A negative quotient shows 0:00, and a quotient of 60 or more is
			// clamped to 60 minutes 0 seconds.
			value = _setupFile.BGMSyncOutputTime / _syncOPTimeMinMax;
			if(value < _syncOPTimeMinMin)
			{
				_settingsData.Device.BGMSyncOPTimeMin = _syncOPTimeMinMin;
				_settingsData.Device.BGMSyncOPTimeSec = _syncOPTimeSecMin;
			}
			else if(value >= _syncOPTimeMinMax) 
			{
				_settingsData.Device.BGMSyncOPTimeMin = _syncOPTimeMinMax;
				_settingsData.Device.BGMSyncOPTimeSec = _syncOPTimeSecMin;
			}
			else
			{
				_settingsData.Device.BGMSyncOPTimeMin = value;
				value = _setupFile.BGMSyncOutputTime % _syncOPTimeMinMax;

				if( value < _syncOPTimeSecMin)
					_settingsData.Device.BGMSyncOPTimeSec = _syncOPTimeSecMin;
				else if(value > _syncOPTimeSecMax)
					_settingsData.Device.BGMSyncOPTimeSec = _syncOPTimeSecMax;
				else
					_settingsData.Device.BGMSyncOPTimeSec = value;
			}


			switch(_setupFile.CMSyncOutputMode)
			{
				case _cmSyncOutputMode:
					_settingsData.Device.CMSyncOPMode = AppUtil.GetMessage("ID_STG_SYNC");
					break;
				case _cmEmergencySyncOutputMode:
					_settingsData.Device.CMSyncOPMode = AppUtil.GetMessage("ID_STG_EMERGENCY");
					break;
				case _cmBusySyncOutputMode:
					_settingsData.Device.CMSyncOPMode = AppUtil.GetMessage("ID_STG_BUSY");
					break;
				case _cmControlOutputMode:
					_settingsData.Device.CMSyncOPMode = AppUtil.GetMessage("ID_STG_CTRL_OP_MODE");
					break;
				default :
					_settingsData.Device.CMSyncOPMode = AppUtil.GetMessage("ID_STG_SYNC");
					break;
			}

			// The CM sync time uses the same split and clamps as the BGM time above.
			value = _setupFile.CMSyncOutputTime / _syncOPTimeMinMax;
			if(value < _syncOPTimeMinMin)
			{
				_settingsData.Device.CMSyncOPTimeMin = _syncOPTimeMinMin;
				_settingsData.Device.CMSyncOPTimeSec = _syncOPTimeSecMin;
			}
			else if(value >= _syncOPTimeMinMax) 
			{
				_settingsData.Device.CMSyncOPTimeMin = _syncOPTimeMinMax;
				_settingsData.Device.CMSyncOPTimeSec = _syncOPTimeSecMin;
			}
			else
			{
				_settingsData.Device.CMSyncOPTimeMin = value;
				value = _setupFile.CMSyncOutputTime % _syncOPTimeMinMax;

				if( value < _syncOPTimeSecMin)
					_settingsData.Device.CMSyncOPTimeSec = _syncOPTimeSecMin;
				else if(value > _syncOPTimeSecMax)
					_settingsData.Device.CMSyncOPTimeSec = _syncOPTimeSecMax;
				else
					_settingsData.Device.CMSyncOPTimeSec = value;
			}

			switch(_setupFile.BGMBlankInterval)
			{
				case _bgmBlankOffSetting:
					_settingsData.Device.BGMBlankInt = AppUtil.GetMessage("ID_STG_OFF");
					break;
				case _bgmBlankOnSetting:
					_settingsData.Device.BGMBlankInt = AppUtil.GetMessage("ID_STG_ON");
					break;
				default :
					_settingsData.Device.BGMBlankInt = AppUtil.GetMessage("ID_STG_OFF");
					break;
			}


			switch(_setupFile.CMBlankInterval)
			{
				case _cmBlankOffSetting:
					_settingsData.Device.CMBlankInt = AppUtil.GetMessage("ID_STG_OFF");
					break;
				case _cmBlankOnSetting:
					_settingsData.Device.CMBlankInt = AppUtil.GetMessage("ID_STG_ON");
					break;
				default :
					_settingsData.Device.CMBlankInt = AppUtil.GetMessage("ID_STG_OFF");
					break;
			}

			// Each of the six codes gives one ordering of the AUX, CM and BGM labels joined by the
			// separator; an unknown code uses the code-0 ordering.
			switch(_setupFile.PrioritySoundSource)
			{
				case _AX_BGM_CM:
					_settingsData.Device.RepPriorityLevel = AppUtil.GetMessage("ID_STG_AUX") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_CM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_BGM");
					break;
				case _AX_CM_BGM:
					_settingsData.Device.RepPriorityLevel = AppUtil.GetMessage("ID_STG_AUX") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_BGM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_CM");
					break;
				case _CM_AX_BGM:
					_settingsData.Device.RepPriorityLevel = AppUtil.GetMessage("ID_STG_CM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_AUX") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_BGM");
					break;
				case _CM_BGM_AX:
					_settingsData.Device.RepPriorityLevel = AppUtil.GetMessage("ID_STG_CM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_BGM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_AUX");
					break;
				case _BGM_AX_CM:
					_settingsData.Device.RepPriorityLevel = AppUtil.GetMessage("ID_STG_BGM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_AUX") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_CM");
					break;
				case _BGM_CM_AX:
					_settingsData.Device.RepPriorityLevel = AppUtil.GetMessage("ID_STG_BGM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_CM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_AUX");
					break;
				default :
					_settingsData.Device.RepPriorityLevel = AppUtil.GetMessage("ID_STG_AUX") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_CM") + _repPriorityLevelSeparator + AppUtil.GetMessage("ID_STG_BGM");
					break;
			}

			if(_setupFile.ExternalInputLevel>= _extIPLevelMin && _setupFile.ExternalInputLevel <= _extIPLevelMax)
				_settingsData.Device.ExtIPLevel = _setupFile.ExternalInputLevel.ToString();
			else
				_settingsData.Device.ExtIPLevel = _extIPLevelDef.ToString();



			if(_setupFile.FadeInCurve >= _fadeInMin && _setupFile.FadeInCurve <= _fadeInMax)
				_settingsData.Device.FadeIn = _setupFile.FadeInCurve.ToString() + AppUtil.GetMessage("ID_STG_SECS");
			else
				_settingsData.Device.FadeIn = _fadeInDef.ToString() + AppUtil.GetMessage("ID_STG_SECS");

			if(_setupFile.FadeOutCurve >= _fadeOutMin && _setupFile.FadeOutCurve <= _fadeOutMax)
				_settingsData.Device.FadeOut = _setupFile.FadeOutCurve.ToString() + AppUtil.GetMessage("ID_STG_SECS");
			else
				_settingsData.Device.FadeOut = _fadeOutDef.ToString() + AppUtil.GetMessage("ID_STG_SECS");

			if(_setupFile.MixingLevel >= _mixingLevelMin && _setupFile.MixingLevel <= _mixingLevelMax)
				_settingsData.Device.MixingLevel = (_setupFile.MixingLevel * _mixingLevelStep).ToString() + _percentage;
			else
				_settingsData.Device.MixingLevel = _mixingLevelDef.ToString() + _percentage;
			

		}
		#endregion


		#region ControlInput Key Setting
		/// <summary>
		/// Writes each control-input row to the key file section named
		/// FileManagerUtil.ControlInputSec plus the 1-based row number, turning display texts back
		/// into file codes. Empty or none types, the stop types, fade and proofreading map straight
		/// to a type code. Relay, pattern, recording and deletion rows also carry the name, and
		/// playlist and chime rows also store their volume in the playlist file.
		/// </summary>
		private void GetControlInputDataFromScreen()
		{
			string prType = string.Empty, prName = string.Empty, instOrFreq = string.Empty, timeInt = string.Empty;
			string shuffle = string.Empty, emergency = string.Empty, repMode = string.Empty;

			for(int index = 0; index < _controlInputRowCount; index++)
			{
				prType = _settingsData.ControlInput.PRType.GetValue(index).ToString();
				if(prType.Equals(_noneDisplay) || prType.Equals(string.Empty))
				{
					prType = FileManagerUtil.None;
				}
				else if(prType.Equals(AppUtil.GetMessage("ID_STG_FADE_OUT")))
				{
					prType = FileManagerUtil.Fade;
				}
				else if(prType.Equals(AppUtil.GetMessage("ID_STG_STP1")))
				{
					prType = FileManagerUtil.CMStop;
				}
				else if(prType.Equals(AppUtil.GetMessage("ID_STG_STP2")))
				{
					prType = FileManagerUtil.BGMStop;
				}
				else if(prType.Equals(AppUtil.GetMessage("ID_STG_STP3")))
				{
					prType = FileManagerUtil.RelayStop;
				}
				else if(prType.Equals(AppUtil.GetMessage("ID_STG_STP4")))
				{
					prType = FileManagerUtil.PatternStop;
				}
				else if(prType.Equals(AppUtil.GetMessage("ID_STG_PROOFREADING")))
				{
					prType = FileManagerUtil.ProofReading;
				}
				else
				{
					// Only types that carry a name read the PRName column.
					prName = _settingsData.ControlInput.PRName.GetValue(index).ToString();

					if(prType.Equals(AppUtil.GetMessage("ID_STG_RELAY")))
					{
						prType = FileManagerUtil.Make;
					}
					else if(prType.Equals((AppUtil.GetMessage("ID_STG_PTN"))))
					{
						prType = FileManagerUtil.PatternType;
						// Pattern mode: the continue and two-days texts map to their codes, and
						// any other text, including empty text, is saved as day mode.
						if(_settingsData.ControlInput.ORMode.GetValue(index).ToString().Equals(AppUtil.GetMessage("ID_STG_CONTINUE")))
						{
							repMode = FileManagerUtil.ContMode;
						}
						else if(_settingsData.ControlInput.ORMode.GetValue(index).ToString().Equals(AppUtil.GetMessage("ID_STG_TWODAYS")))
						{
							repMode = FileManagerUtil.TwoDaysMode;
						}
						else
						{
							repMode = FileManagerUtil.DayMode;
						}
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_DEL")))
					{
						prType = FileManagerUtil.Deletion;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_REC")))
					{
						prType = FileManagerUtil.Recording;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_PL_REP")))
					{
						prType = FileManagerUtil.BGM;

						// A display name is the BGM prefix plus a number. For example, the prefix
						// followed by "003" gives 3, and adding the offset gives id 503, which is
						// then formatted with PlIdToStrFmt.
						int bgmIndex =  int.Parse(prName.Substring(Pattern.ActivationBGM.Length));
						bgmIndex += _playlistBGMStart;
						prName = bgmIndex.ToString(PlayList.PlIdToStrFmt);
						repMode = FileManagerUtil.ContMode;
						// Volume is stored per playlist id, not per key row. Rows that name the
						// same playlist all write to the same entry, and UpdateVolumeOfAllGrids
						// keeps their values equal.
						_plFile.PlayList.ModifyValue(prName, PlayList.PlVolumeKey, _settingsData.ControlInput.Volume.GetValue(index).ToString());

						int mins = 0;
						int secs = 0;
						string timeMinsAndSecs = _settingsData.ControlInput.IntTime.GetValue(index).ToString();
						if(!timeMinsAndSecs.Equals(string.Empty))
						{
							GetMinsAndSecs(timeMinsAndSecs, ref mins, ref secs);
						}
						else
						{
							mins = 0;
							secs = 0;
						}
						// Converts interval text back to seconds: 2 minutes 5 seconds is saved as
						// 125, and an empty interval is saved as 0.
						int timeInSecs = (mins * _syncOPTimeMinMax) + secs;
						timeInt = timeInSecs.ToString();
						
						string endlessData = _settingsData.ControlInput.RepFreq.GetValue(index).ToString();
						// The endless text is saved as FileManagerUtil.EndlessCount; any other
						// text is saved as typed.
						if(endlessData.Equals(AppUtil.GetMessage("ID_STG_ENDLESS")))
						{
							instOrFreq = FileManagerUtil.EndlessCount.ToString();
						}
						else
						{
							instOrFreq = endlessData;
						}
						
						if(_settingsData.ControlInput.Shuffle.GetValue(index).ToString().Equals(AppUtil.GetMessage("ID_STG_ON")))
						{
							shuffle = FileManagerUtil.ShuffleOn;
						}
						else
						{
							shuffle = FileManagerUtil.ShuffleOff;
						}
						
						if(_settingsData.ControlInput.Emergency.GetValue(index).ToString().Equals(AppUtil.GetMessage("ID_STG_EMERGENCY")))
						{
							emergency = FileManagerUtil.EmergencyOn;
						}
						else
						{
							emergency = FileManagerUtil.EmergencyOff;
						}
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_CHIME")))
					{
						prType = FileManagerUtil.CM;

						// Chime ids carry no offset: the number after the CM prefix is formatted
						// directly. Chimes always save one repeat, no interval, and shuffle and
						// emergency off.
						int cmIndex =  int.Parse(prName.Substring(Pattern.ActivationCM.Length));
						prName = cmIndex.ToString(PlayList.PlIdToStrFmt);
						_plFile.PlayList.ModifyValue(prName, PlayList.PlVolumeKey, _settingsData.ControlInput.Volume.GetValue(index).ToString());
						
						repMode = FileManagerUtil.ContMode;

						instOrFreq = "1";
						timeInt = "0";
						shuffle = FileManagerUtil.ShuffleOff;
						emergency = FileManagerUtil.EmergencyOff;
					}
					else
					{
						prType = FileManagerUtil.None;
					}
				}

				// The section name is the control-input prefix plus the 1-based row, so index 0
				// writes to the prefix plus "1".
				_keyFile.SetKeySettings( FileManagerUtil.ControlInputSec + (index + 1).ToString(), prType, prName, repMode, instOrFreq, timeInt, shuffle, emergency);
			}
		}
		#endregion


		#region FunctionKey Key Setting
		/// <summary>
		/// Function-key version of GetControlInputDataFromScreen, writing
		/// FileManagerUtil.FunctionKeySec sections. It recognises only the relay, playlist, pattern
		/// and chime types; any other text is saved as None.
		/// </summary>
		private void GetFunctionKeyDataFromScreen()
		{
			string prType = string.Empty,prName = string.Empty,instOrFreq = string.Empty,timeInt = string.Empty;
			string shuffle = string.Empty, emergency = string.Empty, repMode = string.Empty;
			for(int index = 0; index < _functionKeyRowCount; index++)
			{
				prType = _settingsData.FunctionKey.PRType.GetValue(index).ToString();
				if(prType.Equals(_noneDisplay) || prType.Equals(string.Empty))
				{
					prType = FileManagerUtil.None;
				}
				else
				{
					prName = _settingsData.FunctionKey.PRName.GetValue(index).ToString();

					if(prType.Equals(AppUtil.GetMessage("ID_STG_RELAY")))
					{
						prType = FileManagerUtil.Make;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_PL_REP")))
					{
						prType = FileManagerUtil.BGM;

						int bgmIndex =  int.Parse(prName.Substring(Pattern.ActivationBGM.Length));
						bgmIndex += _playlistBGMStart;
						prName = bgmIndex.ToString(PlayList.PlIdToStrFmt);
						repMode = FileManagerUtil.ContMode;
						_plFile.PlayList.ModifyValue(prName, PlayList.PlVolumeKey, _settingsData.FunctionKey.Volume.GetValue(index).ToString());
						int mins = 0;
						int secs = 0;
						string timeMinsAndSecs = _settingsData.FunctionKey.IntTime.GetValue(index).ToString();
						if(!timeMinsAndSecs.Equals(string.Empty))
						{
							GetMinsAndSecs(timeMinsAndSecs, ref mins, ref secs);
						}
						else
						{
							mins = 0;
							secs = 0;
						}
						int timeInSecs = (mins * _syncOPTimeMinMax) + secs;
						timeInt = timeInSecs.ToString();
						
						string endlessData = _settingsData.FunctionKey.RepFreq.GetValue(index).ToString();
						if(endlessData.Equals(AppUtil.GetMessage("ID_STG_ENDLESS")))
						{
							instOrFreq = FileManagerUtil.EndlessCount.ToString();
						}
						else
						{
							instOrFreq = endlessData;
						}
						
						if(_settingsData.FunctionKey.Shuffle.GetValue(index).ToString().Equals(AppUtil.GetMessage("ID_STG_ON")))
						{
							shuffle = FileManagerUtil.ShuffleOn;
						}
						else
						{
							shuffle = FileManagerUtil.ShuffleOff;
						}
						
						if(_settingsData.FunctionKey.Emergency.GetValue(index).ToString().Equals(AppUtil.GetMessage("ID_STG_EMERGENCY")))
						{
							emergency = FileManagerUtil.EmergencyOn;
						}
						else
						{
							emergency = FileManagerUtil.EmergencyOff;
						}
					}
					else if(prType.Equals((AppUtil.GetMessage("ID_STG_PTN"))))
					{
						prType = FileManagerUtil.PatternType;
						if(_settingsData.FunctionKey.ORMode.GetValue(index).ToString().Equals(AppUtil.GetMessage("ID_STG_CONTINUE")))
						{
							repMode = FileManagerUtil.ContMode;
						}
						else if(_settingsData.FunctionKey.ORMode.GetValue(index).ToString().Equals(AppUtil.GetMessage("ID_STG_TWODAYS")))
						{
							repMode = FileManagerUtil.TwoDaysMode;
						}
						else
						{
							repMode = FileManagerUtil.DayMode;
						}
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_RELAY")))
					{
						prType = FileManagerUtil.Make;
					}
					else if(prType.Equals(AppUtil.GetMessage("ID_STG_CHIME")))
					{
						prType = FileManagerUtil.CM;

						int cmIndex =  int.Parse(prName.Substring(Pattern.ActivationCM.Length));
						prName = cmIndex.ToString(PlayList.PlIdToStrFmt);
						_plFile.PlayList.ModifyValue(prName, PlayList.PlVolumeKey, _settingsData.FunctionKey.Volume.GetValue(index).ToString());
						
						repMode = FileManagerUtil.ContMode;

						instOrFreq = "1";
						timeInt = "0";
						shuffle = FileManagerUtil.ShuffleOff;
						emergency = FileManagerUtil.EmergencyOff;
					}
					else
					{
						prType = FileManagerUtil.None;
					}
				}

				_keyFile.SetKeySettings( FileManagerUtil.FunctionKeySec + (index + 1).ToString(), prType, prName, repMode, instOrFreq, timeInt, shuffle, emergency);
			}
		}
		#endregion



		#region Read Data from Binary Settings

		/// <summary>
		/// Copies the dialog's result into one control-input row. Type, name and volume are always
		/// taken and the other fields are blanked. The mode is then set for every type outside the
		/// excluded list, and only playlist rows also receive frequency, interval, shuffle and
		/// emergency. Refresh and the selection handler then bring the grid and the menus up to
		/// date.
		/// </summary>
		private void GetStartNoEditDataToCtrlIP(StartNumberEdit startNumberEdit, int rowIndex)
		{
			string type = startNumberEdit.Type;
			string prName = startNumberEdit.PRName;
			_settingsData.ControlInput.PRType.SetValue(type, rowIndex);
			_settingsData.ControlInput.PRName.SetValue(prName, rowIndex);
			_settingsData.ControlInput.Volume.SetValue(startNumberEdit.Volume, rowIndex);
			_settingsData.ControlInput.ORMode.SetValue(string.Empty, rowIndex);
			_settingsData.ControlInput.RepFreq.SetValue(string.Empty, rowIndex);
			_settingsData.ControlInput.IntTime.SetValue(string.Empty, rowIndex);
			_settingsData.ControlInput.Shuffle.SetValue(string.Empty, rowIndex);
			_settingsData.ControlInput.Emergency.SetValue(string.Empty, rowIndex);
			if(!type.Equals(_noneDisplay) 
				&& !type.Equals(AppUtil.GetMessage("ID_STG_FADE_OUT"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP1"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP2"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP3"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP4"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_RELAY"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_REC"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_DEL"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_PROOFREADING")))
			{
				_settingsData.ControlInput.ORMode.SetValue(startNumberEdit.ORMode, rowIndex);
				if(type.Equals(AppUtil.GetMessage("ID_STG_PL_REP")))
				{
					_settingsData.ControlInput.RepFreq.SetValue(startNumberEdit.RepFreq, rowIndex);
					// A TimeIntMin of -1 means the dialog gave no interval, and the column stays
					// blank. Otherwise, 2 and 5 become "02", the minutes label, a space, "05" and
					// the seconds label.
					if(!startNumberEdit.TimeIntMin.Equals(_minNullVal))
					{
						string timeInts = string.Format(_timeFormat, startNumberEdit.TimeIntMin, AppUtil.GetMessage("ID_STG_MINS"), startNumberEdit.TimeIntSec, AppUtil.GetMessage("ID_STG_SECS"));
						_settingsData.ControlInput.IntTime.SetValue(timeInts, rowIndex);
					}
					_settingsData.ControlInput.Shuffle.SetValue(startNumberEdit.Shuffle, rowIndex);
					_settingsData.ControlInput.Emergency.SetValue(startNumberEdit.Emergency, rowIndex);
				}
			}
			grdControlInput.Refresh();
			CIP_Selection_SelectionChange(null,null);
		}

		/// <summary>
		/// Function-key counterpart of GetStartNoEditDataToCtrlIP, with the same field rules.
		/// </summary>
		private void GetStartNoEditDataToFunKey(StartNumberEdit startNumberEdit, int rowIndex)
		{
			string type = startNumberEdit.Type;
			string prName = startNumberEdit.PRName;
			_settingsData.FunctionKey.PRType.SetValue(type, rowIndex);
			_settingsData.FunctionKey.PRName.SetValue(prName, rowIndex);
			_settingsData.FunctionKey.Volume.SetValue(startNumberEdit.Volume, rowIndex);
			_settingsData.FunctionKey.ORMode.SetValue(string.Empty, rowIndex);
			_settingsData.FunctionKey.RepFreq.SetValue(string.Empty, rowIndex);
			_settingsData.FunctionKey.IntTime.SetValue(string.Empty, rowIndex);
			_settingsData.FunctionKey.Shuffle.SetValue(string.Empty, rowIndex);
			_settingsData.FunctionKey.Emergency.SetValue(string.Empty, rowIndex);
			if(!type.Equals(_noneDisplay)
				&& !type.Equals(AppUtil.GetMessage("ID_STG_FADE_OUT"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP1"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP2"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP3"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP4"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_RELAY"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_REC"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_DEL"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_PROOFREADING")))
			{
				_settingsData.FunctionKey.ORMode.SetValue(startNumberEdit.ORMode, rowIndex);
				if(type.Equals(AppUtil.GetMessage("ID_STG_PL_REP")))
				{
					_settingsData.FunctionKey.RepFreq.SetValue(startNumberEdit.RepFreq, rowIndex);
					if(!startNumberEdit.TimeIntMin.Equals(_minNullVal))
					{
						string timeInts = string.Format(_timeFormat, startNumberEdit.TimeIntMin, AppUtil.GetMessage("ID_STG_MINS"), startNumberEdit.TimeIntSec, AppUtil.GetMessage("ID_STG_SECS"));
						_settingsData.FunctionKey.IntTime.SetValue(timeInts, rowIndex);
					}
					_settingsData.FunctionKey.Shuffle.SetValue(startNumberEdit.Shuffle, rowIndex);
					_settingsData.FunctionKey.Emergency.SetValue(startNumberEdit.Emergency, rowIndex);
				}
			}
			grdFunctionKey.Refresh();
			FK_Selection_SelectionChange(null,null);
		}


		/// <summary>
		/// Loads each control-input row from its key file section. Every row is first blanked and
		/// numbered (SNo = index + 1). Once a section read fails, no later section is read and
		/// those rows stay blank. File codes become display texts, BGM and CM ids become prefixed
		/// names, and volumes come from the playlist file.
		/// </summary>
		private void GetControlInputDataFromFile()
		{
			string prType = string.Empty;
			string prName = string.Empty;
			string repMode = string.Empty;
			string instOrFreq = string.Empty;
			string timeInt = string.Empty;
			string shuffle = string.Empty;
			string emergency = string.Empty;
			int prNameIndex = 0;
			
			bool endLessFlag = false;
			
			for(int index = 0; index < _controlInputRowCount; index++)
			{
				if(!endLessFlag)
				{
					// A false return from ReadKeySettings sets the flag, which both stops further
					// reads and skips filling this row.
					endLessFlag = !_keyFile.ReadKeySettings( FileManagerUtil.ControlInputSec + (index + 1).ToString(), ref prType, ref prName, ref repMode, ref instOrFreq, ref timeInt, ref shuffle, ref emergency);
				}

				_settingsData.ControlInput.SNo.SetValue(index + 1,index);
				_settingsData.ControlInput.PRType.SetValue(string.Empty,index);
				_settingsData.ControlInput.PRName.SetValue(string.Empty,index);
				_settingsData.ControlInput.Volume.SetValue(string.Empty,index);
				_settingsData.ControlInput.ORMode.SetValue(string.Empty,index);
				_settingsData.ControlInput.RepFreq.SetValue(string.Empty,index);
				_settingsData.ControlInput.IntTime.SetValue(string.Empty,index);
				_settingsData.ControlInput.Shuffle.SetValue(string.Empty,index);
				_settingsData.ControlInput.Emergency.SetValue(string.Empty,index);
				if(!endLessFlag)
				{

					if(prType.Equals(FileManagerUtil.BGM))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_PL_REP"),index);
						if(_plFile.PlayList.ContainsCategory(prName))
						{
							// The volume comes from the playlist entry with the same id; if there
							// is no such entry, the volume is left blank.
							_settingsData.ControlInput.Volume.SetValue(_plFile.PlayList.GetValue(prName, PlayList.PlVolumeKey),index);
						}
						else
						{
							_settingsData.ControlInput.Volume.SetValue(string.Empty,index);
						}

						// Id 503 minus the offset shows as the BGM prefix plus "003". int.Parse
						// throws on an id that is not a number, and Settings_Load catches that.
						prNameIndex = int.Parse(prName) - _playlistBGMStart;
						_settingsData.ControlInput.PRName.SetValue(string.Format("{0}{1:000}",Pattern.ActivationBGM,prNameIndex),index);
						// temp decides whether the interval is shown. Endless keeps EndlessCount,
						// a numeric count uses that number, and text that is not a number counts
						// as FileManagerUtil.IntTimeLessRepCount, which hides the interval.
						int temp = FileManagerUtil.EndlessCount;
						if(instOrFreq.Equals(FileManagerUtil.EndlessCount.ToString()))
						{
							_settingsData.ControlInput.RepFreq.SetValue(AppUtil.GetMessage("ID_STG_ENDLESS"),index);
						}
						else
						{
							_settingsData.ControlInput.RepFreq.SetValue(instOrFreq,index);
							try
							{
								temp = int.Parse(instOrFreq);
							}
							catch
							{
								temp = FileManagerUtil.IntTimeLessRepCount;
							}
						}

						// Stored seconds are split by 60, so 125 shows as 2 minutes 5 seconds in
						// _timeFormat.
						if(temp != FileManagerUtil.IntTimeLessRepCount && (!timeInt.Equals(string.Empty)))
						{
							int min = int.Parse(timeInt) / _syncOPTimeMinMax;
							int sec = int.Parse(timeInt) % _syncOPTimeMinMax;
							string timeInts = string.Format(_timeFormat, min, AppUtil.GetMessage("ID_STG_MINS"), sec, AppUtil.GetMessage("ID_STG_SECS"));
							_settingsData.ControlInput.IntTime.SetValue(timeInts,index);
						}
						// Shuffle and emergency codes map to on/off and to the emergency/usual
						// texts; unrecognised codes leave the cell empty.
						if(shuffle.Equals(FileManagerUtil.ShuffleOn))
						{
							_settingsData.ControlInput.Shuffle.SetValue(AppUtil.GetMessage("ID_STG_ON"),index);
						}
						else if(shuffle.Equals(FileManagerUtil.ShuffleOff))
						{
							_settingsData.ControlInput.Shuffle.SetValue(AppUtil.GetMessage("ID_STG_OFF"),index);
						}
						else
						{
							_settingsData.ControlInput.Shuffle.SetValue(string.Empty,index);
						}
						if(emergency.Equals(FileManagerUtil.EmergencyOn))
						{
							_settingsData.ControlInput.Emergency.SetValue(AppUtil.GetMessage("ID_STG_EMERGENCY"),index);
						}
						else if (emergency.Equals(FileManagerUtil.EmergencyOff))
						{
							_settingsData.ControlInput.Emergency.SetValue(AppUtil.GetMessage("ID_STG_USUALLY"),index);
						}
						else
						{
							_settingsData.ControlInput.Emergency.SetValue(string.Empty,index);
						}
					}
					else if(prType.Equals(FileManagerUtil.CM))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_CHIME"),index);
						prNameIndex = int.Parse(prName);
						// Chime ids have no offset and are shown with two digits, so id 7 shows as
						// the CM prefix plus "07". If there is no playlist entry, the volume shows
						// as 0 rather than blank.
						_settingsData.ControlInput.PRName.SetValue(string.Format("{0}{1:00}",Pattern.ActivationCM,prNameIndex),index);
						if(_plFile.PlayList.ContainsCategory(prName))
						{
							_settingsData.ControlInput.Volume.SetValue(_plFile.PlayList.GetValue(prName, PlayList.PlVolumeKey),index);
						}
						else
						{
							_settingsData.ControlInput.Volume.SetValue("0",index);
						}
					}
					else if(prType.Equals(FileManagerUtil.PatternType))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_PTN"),index);
						if(prName == null)
						{
							_settingsData.ControlInput.PRName.SetValue(string.Empty,index);
						}
						else
						{
							_settingsData.ControlInput.PRName.SetValue(prName,index);
						}
						// Unknown repeat modes are shown as day mode.
						if(repMode.Equals(FileManagerUtil.ContMode))
						{
							_settingsData.ControlInput.ORMode.SetValue(AppUtil.GetMessage("ID_STG_CONTINUE"),index);
						}
						else if(repMode.Equals(FileManagerUtil.DayMode))
						{
							_settingsData.ControlInput.ORMode.SetValue(AppUtil.GetMessage("ID_STG_DAY"),index);
						}
						else if(repMode.Equals(FileManagerUtil.TwoDaysMode))
						{
							_settingsData.ControlInput.ORMode.SetValue(AppUtil.GetMessage("ID_STG_TWODAYS"),index);
						}
						else
						{
							_settingsData.ControlInput.ORMode.SetValue(AppUtil.GetMessage("ID_STG_DAY"),index);
						}
					}
					else if(prType.Equals(FileManagerUtil.Make))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_RELAY"),index);
						if(prName == null)
						{
							_settingsData.ControlInput.PRName.SetValue(string.Empty,index);
						}
						else
						{
							_settingsData.ControlInput.PRName.SetValue(prName,index);
						}
					}
					else if(prType.Equals(FileManagerUtil.None))
					{
						_settingsData.ControlInput.PRType.SetValue(_noneDisplay,index);
						_settingsData.ControlInput.PRName.SetValue(_noneDisplay,index);
					}
					else if(prType.Equals(FileManagerUtil.ProofReading) && index == FileManagerUtil.ProofreadingControlIPRow - 1)
					{
						// Proofreading is accepted only on the designated row; on any other row it
						// falls through to the final branch and shows as none.
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_PROOFREADING"),index);
					}
					else if(prType.Equals(FileManagerUtil.BGMStop))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_STP2"),index);
					}
					else if(prType.Equals(FileManagerUtil.CMStop))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_STP1"),index);
					}
					else if(prType.Equals(FileManagerUtil.RelayStop))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_STP3"),index);
					}
					else if(prType.Equals(FileManagerUtil.PatternStop))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_STP4"),index);
					}
					else if(prType.Equals(FileManagerUtil.Fade))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_FADE_OUT"),index);
					}
					else if(prType.Equals(FileManagerUtil.Recording))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_REC"),index);
						if(prName == null)
						{
							_settingsData.ControlInput.PRName.SetValue(string.Empty,index);
						}
						else
						{
							_settingsData.ControlInput.PRName.SetValue(prName,index);
						}
					}
					else if(prType.Equals(FileManagerUtil.Deletion))
					{
						_settingsData.ControlInput.PRType.SetValue(AppUtil.GetMessage("ID_STG_DEL"),index);
						if(prName == null)
						{
							_settingsData.ControlInput.PRName.SetValue(string.Empty,index);
						}
						else
						{
							_settingsData.ControlInput.PRName.SetValue(prName,index);
						}
					}
					else
					{
						// Unrecognised type codes show the none text.
						_settingsData.ControlInput.PRType.SetValue(_noneDisplay,index);
					}
				}
			}
		}


		/// <summary>
		/// Function-key counterpart of GetControlInputDataFromFile. It shows the interval whenever
		/// one is stored, whatever the repeat count. It does not recognise the stop, fade,
		/// recording or deletion types, which show as none. It shows emergency only for playlist
		/// numbers within FileManagerUtil's CM range.
		/// </summary>
		private void GetFunctionKeyDataFromFile()
		{
			string prType = string.Empty;
			string prName = string.Empty;
			string instOrFreq = string.Empty;
			string timeInt = string.Empty;
			string shuffle = string.Empty;
			string emergency = string.Empty;
			string repMode = string.Empty;
			int prNameIndex = 0;
			
			bool endLessFlag = false;
			
			for(int index = 0; index < _functionKeyRowCount; index++)
			{
				if(!endLessFlag)
				{
					endLessFlag = !_keyFile.ReadKeySettings( FileManagerUtil.FunctionKeySec + (index + 1).ToString(), ref prType, ref prName, ref repMode, ref instOrFreq, ref timeInt, ref shuffle, ref emergency);
				}
				_settingsData.FunctionKey.SNo.SetValue(index + 1,index);
				_settingsData.FunctionKey.PRType.SetValue(string.Empty,index);
				_settingsData.FunctionKey.PRName.SetValue(string.Empty,index);
				_settingsData.FunctionKey.Volume.SetValue(string.Empty,index);
				_settingsData.FunctionKey.ORMode.SetValue(string.Empty,index);
				_settingsData.FunctionKey.RepFreq.SetValue(string.Empty,index);
				_settingsData.FunctionKey.IntTime.SetValue(string.Empty,index);
				_settingsData.FunctionKey.Shuffle.SetValue(string.Empty,index);
				_settingsData.FunctionKey.Emergency.SetValue(string.Empty,index);
				if(!endLessFlag)
				{
					if(prType.Equals(FileManagerUtil.BGM))
					{
						_settingsData.FunctionKey.PRType.SetValue(AppUtil.GetMessage("ID_STG_PL_REP"),index);
						
						if(_plFile.PlayList.ContainsCategory(prName))
						{
							_settingsData.FunctionKey.Volume.SetValue(_plFile.PlayList.GetValue(prName, PlayList.PlVolumeKey),index);
						}
						else
						{
							_settingsData.FunctionKey.Volume.SetValue(string.Empty,index);
						}
						prNameIndex = int.Parse(prName) - _playlistBGMStart;
						_settingsData.FunctionKey.PRName.SetValue(string.Format("{0}{1:000}",Pattern.ActivationBGM,prNameIndex),index);
						if(instOrFreq.Equals(FileManagerUtil.EndlessCount.ToString()))
						{
							_settingsData.FunctionKey.RepFreq.SetValue(AppUtil.GetMessage("ID_STG_ENDLESS"),index);
						}
						else
						{
							_settingsData.FunctionKey.RepFreq.SetValue(instOrFreq,index);
						}

						if(!timeInt.Equals(string.Empty))
						{
							int min = int.Parse(timeInt) / _syncOPTimeMinMax;
							int sec = int.Parse(timeInt) % _syncOPTimeMinMax;
							string timeInts = string.Format(_timeFormat, min, AppUtil.GetMessage("ID_STG_MINS"), sec, AppUtil.GetMessage("ID_STG_SECS"));
							_settingsData.FunctionKey.IntTime.SetValue(timeInts,index);
						}

						if(shuffle.Equals(FileManagerUtil.ShuffleOn))
						{
							_settingsData.FunctionKey.Shuffle.SetValue(AppUtil.GetMessage("ID_STG_ON"),index);
						}
						else if(shuffle.Equals(FileManagerUtil.ShuffleOff))
						{
							_settingsData.FunctionKey.Shuffle.SetValue(AppUtil.GetMessage("ID_STG_OFF"),index);
						}
						else
						{
							_settingsData.FunctionKey.Shuffle.SetValue(string.Empty,index);
						}

						int plNo = prNameIndex;
						// prNameIndex here is already the shown number (id minus the offset) and
						// is compared against PlaylistCMStart to PlaylistCMEnd; outside that
						// range, emergency stays blank.
						if( plNo >= FileManagerUtil.PlaylistCMStart && plNo <= FileManagerUtil.PlaylistCMEnd)
						{
							if(emergency.Equals(FileManagerUtil.EmergencyOn))
							{
								_settingsData.FunctionKey.Emergency.SetValue(AppUtil.GetMessage("ID_STG_EMERGENCY"),index);
							}
							else if (emergency.Equals(FileManagerUtil.EmergencyOff))
							{
								_settingsData.FunctionKey.Emergency.SetValue(AppUtil.GetMessage("ID_STG_USUALLY"),index);
							}
							else
							{
								_settingsData.FunctionKey.Emergency.SetValue(string.Empty,index);
							}
						}
						else
						{
							_settingsData.FunctionKey.Emergency.SetValue(string.Empty,index);
						}
					}
					else if(prType.Equals(FileManagerUtil.CM))
					{
						_settingsData.FunctionKey.PRType.SetValue(AppUtil.GetMessage("ID_STG_CHIME"),index);
						prNameIndex = int.Parse(prName);
						_settingsData.FunctionKey.PRName.SetValue(string.Format("{0}{1:00}",Pattern.ActivationCM,prNameIndex),index);
						if(_plFile.PlayList.ContainsCategory(prName))
						{
							_settingsData.FunctionKey.Volume.SetValue(_plFile.PlayList.GetValue(prName, PlayList.PlVolumeKey),index);
						}
						else
						{
							_settingsData.FunctionKey.Volume.SetValue("0",index);
						}
					}
					else if(prType.Equals(FileManagerUtil.PatternType))
					{
						_settingsData.FunctionKey.PRType.SetValue(AppUtil.GetMessage("ID_STG_PTN"),index);
						if(prName == null)
						{
							_settingsData.FunctionKey.PRName.SetValue(string.Empty,index);
						}
						else
						{
							_settingsData.FunctionKey.PRName.SetValue(prName,index);
						}
						if(repMode.Equals(FileManagerUtil.ContMode))
						{
							_settingsData.FunctionKey.ORMode.SetValue(AppUtil.GetMessage("ID_STG_CONTINUE"),index);
						}
						else if(repMode.Equals(FileManagerUtil.DayMode))
						{
							_settingsData.FunctionKey.ORMode.SetValue(AppUtil.GetMessage("ID_STG_DAY"),index);
						}
						else if(repMode.Equals(FileManagerUtil.TwoDaysMode))
						{
							_settingsData.FunctionKey.ORMode.SetValue(AppUtil.GetMessage("ID_STG_TWODAYS"),index);
						}
						else
						{
							_settingsData.FunctionKey.ORMode.SetValue(AppUtil.GetMessage("ID_STG_DAY"),index);
						}
					}
					else if(prType.Equals(FileManagerUtil.Make))
					{
						_settingsData.FunctionKey.PRType.SetValue(AppUtil.GetMessage("ID_STG_RELAY"),index);
						if(prName == null)
						{
							_settingsData.FunctionKey.PRName.SetValue(string.Empty,index);
						}
						else
						{
							_settingsData.FunctionKey.PRName.SetValue(prName,index);
						}
					}
					else if(prType.Equals(FileManagerUtil.None))
					{
						_settingsData.FunctionKey.PRType.SetValue(_noneDisplay,index);
						_settingsData.FunctionKey.PRName.SetValue(_noneDisplay,index);
					}
					else
					{
						_settingsData.FunctionKey.PRType.SetValue(_noneDisplay,index);
					}
				}
			}
		}
		#endregion


		#region Initialize Scrreens

		/// <summary>
		/// Builds the 9 by 2 relay grid. Row 0 and column 0 are header cells that cannot be
		/// selected. Each row label is the relay text plus its number, with the BGM power text
		/// added on the last row. Column 1 holds editable text cells created from the loaded names,
		/// and GetRelayDataFromScreen reads the names back from their display text.
		/// </summary>
		private void InitializeRelay()
		{
			this.grdRelay.AutoScroll = false;
			this.grdRelay.RowsCount = _relayRowCount;
			this.grdRelay.ColumnsCount = _relayColCount;
			this.grdRelay.FixedRows = _relayFixedRows;
			this.grdRelay.FixedColumns = _relayFixedCols;
			this.grdRelay.Selection.EnableMultiSelection = false;
			this.grdRelay.Selection.SelectionMode = GridSelectionMode.Cell;
			_relayBehaviour = new RelayBehaviour(this);
			this.grdRelay[0,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY"), this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[0,0].Behaviors.Add(Unselectable.Default);
			this.grdRelay[0,1] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY_NAME"), this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[0,1].Behaviors.Add(Unselectable.Default);
			this.grdRelay[1,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY") + 1, this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[1,0].Behaviors.Add(Unselectable.Default);
			this.grdRelay[2,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY") + 2, this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[2,0].Behaviors.Add(Unselectable.Default);
			this.grdRelay[3,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY") + 3, this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[3,0].Behaviors.Add(Unselectable.Default);
			this.grdRelay[4,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY") + 4, this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[4,0].Behaviors.Add(Unselectable.Default);
			this.grdRelay[5,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY") + 5, this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[5,0].Behaviors.Add(Unselectable.Default);
			this.grdRelay[6,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY") + 6, this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[6,0].Behaviors.Add(Unselectable.Default);
			this.grdRelay[7,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY") + 7, this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[7,0].Behaviors.Add(Unselectable.Default);			
			this.grdRelay[8,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_RELAY") + 8 + AppUtil.GetMessage("ID_STG_BGM_POWER"), this._realHeaderModel, _realRowHeaderModel);
			this.grdRelay[8,0].Behaviors.Add(Unselectable.Default);

			
			int gridWidth = this.grdRelay.Width;
			// The label column takes 5/20 of the grid width: a 400-pixel grid gives a colWidth of
			// 20 and a 100-pixel column.
			int colWidth = gridWidth / 20;
			this.grdRelay.Columns[0].Width = (colWidth * 5);
						
			this.grdRelay[1,1] = new Cells.Real.Cell(_settingsData.Relays.Relay1, typeof (string));
			this.grdRelay[1,1].Behaviors.Add(this._relayBehaviour);
			// Editing starts when the cell gets focus or when any key is pressed.
			this.grdRelay[1,1].DataModel.EditableMode = 
				EditableMode.Focus | EditableMode.AnyKey;

			this.grdRelay[2,1] = new Cells.Real.Cell(_settingsData.Relays.Relay2, typeof (string));
			this.grdRelay[2,1].Behaviors.Add(this._relayBehaviour);
			this.grdRelay[2,1].DataModel.EditableMode = 
				EditableMode.Focus | EditableMode.AnyKey;

			this.grdRelay[3,1] = new Cells.Real.Cell(_settingsData.Relays.Relay3, typeof (string));
			this.grdRelay[3,1].Behaviors.Add(this._relayBehaviour);
			this.grdRelay[3,1].DataModel.EditableMode = 
				EditableMode.Focus | EditableMode.AnyKey;

			this.grdRelay[4,1] = new Cells.Real.Cell(_settingsData.Relays.Relay4, typeof (string));
			this.grdRelay[4,1].Behaviors.Add(this._relayBehaviour);
			this.grdRelay[4,1].DataModel.EditableMode = 
				EditableMode.Focus | EditableMode.AnyKey;

			this.grdRelay[5,1] = new Cells.Real.Cell(_settingsData.Relays.Relay5, typeof (string));
			this.grdRelay[5,1].Behaviors.Add(this._relayBehaviour);
			this.grdRelay[5,1].DataModel.EditableMode = 
				EditableMode.Focus | EditableMode.AnyKey;

			this.grdRelay[6,1] = new Cells.Real.Cell(_settingsData.Relays.Relay6, typeof (string));
			this.grdRelay[6,1].Behaviors.Add(this._relayBehaviour);
			this.grdRelay[6,1].DataModel.EditableMode = 
				EditableMode.Focus | EditableMode.AnyKey;

			this.grdRelay[7,1] = new Cells.Real.Cell(_settingsData.Relays.Relay7, typeof (string));
			this.grdRelay[7,1].Behaviors.Add(this._relayBehaviour);
			this.grdRelay[7,1].DataModel.EditableMode = 
				EditableMode.Focus | EditableMode.AnyKey;

			this.grdRelay[8,1] = new Cells.Real.Cell(_settingsData.Relays.Relay8, typeof (string));
			this.grdRelay[8,1].Behaviors.Add(this._relayBehaviour);
			this.grdRelay[8,1].DataModel.EditableMode = 
				EditableMode.Focus | EditableMode.AnyKey;

			this.grdRelay.StretchColumnsToFitWidth();
		}

		/// <summary>
		/// Builds the 3 by 5 device grid, with labels in column 0 and one combo box per row
		/// spanning columns 1 to 4. Each combo box starts at the loaded display text, and its list
		/// holds the texts that GetDeviceDataFromScreen maps back to codes.
		/// </summary>
		private void InitializeDevice()
		{
			this.grdDevice.AutoScroll = false;
			this.grdDevice.RowsCount = _deviceRowCount;
			this.grdDevice.ColumnsCount = _deviceColCount;
			this.grdDevice.FixedRows = _setupFixedRows;
			this.grdDevice.FixedColumns = _setupFixedCols;
			this.grdDevice.Selection.EnableMultiSelection = false;
			this.grdDevice.Selection.SelectionMode = GridSelectionMode.Cell;
			_deviceBehaviour = new DeviceBehaviour(this);

			this.grdDevice[0,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_LCD_BKLIGHT"), this._realHeaderModel, _realRowHeaderModel);
			this.grdDevice[0,0].Behaviors.Add(Unselectable.Default);

			this.grdDevice[1,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_AUTO_SRT_STG"), this._realHeaderModel, _realRowHeaderModel);
			this.grdDevice[1,0].Behaviors.Add(Unselectable.Default);

			this.grdDevice[2,0] = new Cells.Real.Header(AppUtil.GetMessage("ID_STG_REP_WT_TIME"), this._realHeaderModel, _realRowHeaderModel);
			this.grdDevice[2,0].Behaviors.Add(Unselectable.Default);

			

			this.grdDevice.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			// The label column copies the relay label column's width, so InitializeRelay must run
			// first for the two groups to line up.
			this.grdDevice.Columns[0].Width = grdRelay.Columns[0].Width;	
			
			// Splits column 1's current width into twentieths and gives columns 1 to 4 shares of
			// 8, 2, 8 and 2; a 200-pixel width gives 80, 20, 80 and 20.
			int gridWidth = this.grdDevice.Columns[1].Width;
			int colWidth = gridWidth / 20;
			this.grdDevice.Columns[1].Width = colWidth * 8;
			this.grdDevice.Columns[2].Width = colWidth * 2;
			this.grdDevice.Columns[3].Width = colWidth * 8;
			this.grdDevice.Columns[4].Width = colWidth * 2;



			string[] values ={ AppUtil.GetMessage("ID_STG_LIGHT"), AppUtil.GetMessage("ID_STG_TURN_OFF"), AppUtil.GetMessage("ID_STG_KEY_SYNC") };
			this.grdDevice[0,1] = new Cells.Real.ComboBox(_settingsData.Device.LCDBkLight , typeof(string), values, true) ;
			this.grdDevice[0,1].ColumnSpan = 4;
			this.grdDevice[0,1].Behaviors.Add(this._deviceBehaviour) ;
			this.grdDevice[0,1].DataModel.EditableMode = EditableMode.Focus | EditableMode.AnyKey;


			string[] values1 = { AppUtil.GetMessage("ID_STG_CONTINUE"), AppUtil.GetMessage("ID_STG_EXECUTION"), AppUtil.GetMessage("ID_STG_STOP") };
			this.grdDevice[1,1] = new Cells.Real.ComboBox(_settingsData.Device.AutoStartSetting, typeof(string), values1, true);
			this.grdDevice[1,1].ColumnSpan = 4;
			this.grdDevice[1,1].Behaviors.Add(this._deviceBehaviour);
			this.grdDevice[1,1].DataModel.EditableMode = EditableMode.Focus | EditableMode.AnyKey;


			// One entry per whole second from 0 to 99. Because the minimum is 0, each array index
			// equals its value.
			string[] values2 = new string[_repWtTimeMax+1];
			for(int i = _repWtTimeMin; i <= _repWtTimeMax; i++ )
			{
				values2[i] = i.ToString() + AppUtil.GetMessage("ID_STG_SECS");
			}
			this.grdDevice[2,1] = new Cells.Real.ComboBox(_settingsData.Device.RepWtTime , typeof(string), values2, true) ;
			this.grdDevice[2,1].ColumnSpan = 4;
			this.grdDevice[2,1].Behaviors.Add(this._deviceBehaviour);
			this.grdDevice[2,1].DataModel.EditableMode = EditableMode.Focus | EditableMode.AnyKey;
			

			this.grdDevice.StretchColumnsToFitWidth();
		}

		/// <summary>
		/// Sets the control-input virtual grid to one header row plus one row per key and nine
		/// columns, then builds and binds a header template and a data template for each column.
		/// The data templates hold the live ControlInput arrays, so no values are placed in the
		/// grid itself. No cell can be edited in place; edits go through the edit link or the menu.
		/// </summary>
		internal void InitializeControlInput()
		{
			this.grdControlInput.FixedRows = _keyFixedRows;
			this.grdControlInput.FixedColumns = _keyFixedCols;
			this.grdControlInput.Redim(_controlInputRowCount + 1, _controlInputColCount);
			this.grdControlInput.Selection.SelectionMode = GridSelectionMode.Cell;

			_controlInputColHeader = new CellColumnTemplate[_controlInputColCount];
			_controlInputColData = new CellVirtual[_controlInputColCount];
			
			_controlInputColHeader[0] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_NO"));
			_controlInputColHeader[0].Behaviors.Add(Unselectable.Default);
			_controlInputColHeader[0].TextAlignment = ContentAlignment.MiddleCenter;
			// Column 0 shows the 1-based row number, styled as a row-header button.
			_controlInputColData[0] = new CellDataTemplate(_settingsData.ControlInput.SNo, typeof(int));
			_controlInputColData[0].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[0].EnableEdit = false;
			_controlInputColData[0].VisualModel = Header.RowHeader;
			_controlInputColData[0].Behaviors.Add(new Button());
			_controlInputColData[0].Behaviors.Add(_controlInputBehaviour);

			_controlInputColHeader[1] = new CellColumnTemplate(string.Empty);
			_controlInputColHeader[1].TextAlignment = ContentAlignment.MiddleCenter;
			// Column 1 shows the edit-link caption in blue underlined text and carries
			// _ctrlInputEditLinkBehavior.
			_controlInputColData[1] = new CellDataTemplate(_ctrlInputEditLabel, typeof(string));
			_controlInputColData[1].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[1].EnableEdit = false;
			_controlInputColData[1].Behaviors.Add(_ctrlInputEditLinkBehavior);
			_controlInputColData[1].Font = new Font("Microsoft Sans Serif", 8, FontStyle.Underline);
			_controlInputColData[1].ForeColor = Color.Blue;

			_controlInputColHeader[2] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_TYPE"));
			_controlInputColHeader[2].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[2] = new CellDataTemplate(_settingsData.ControlInput.PRType, typeof(string));
			_controlInputColData[2].TextAlignment = ContentAlignment.MiddleLeft;
			_controlInputColData[2].EnableEdit = false;
			_controlInputColData[2].Behaviors.Add(_controlInputBehaviour);

			_controlInputColHeader[3] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_NAME"));
			_controlInputColHeader[3].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[3] = new CellDataTemplate(_settingsData.ControlInput.PRName, typeof(string));
			_controlInputColData[3].TextAlignment = ContentAlignment.MiddleLeft;
			_controlInputColData[3].EnableEdit = false;
			_controlInputColData[3].Behaviors.Add(_controlInputBehaviour);

			_controlInputColHeader[4] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_VOLUME"));
			_controlInputColHeader[4].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[4] = new CellDataTemplate(_settingsData.ControlInput.Volume, typeof(string));
			_controlInputColData[4].TextAlignment = ContentAlignment.MiddleLeft;
			_controlInputColData[4].EnableEdit = false;
			_controlInputColData[4].Behaviors.Add(_controlInputBehaviour);

			_controlInputColHeader[5] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_MODE"));
			_controlInputColHeader[5].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[5] = new CellDataTemplate(_settingsData.ControlInput.ORMode, typeof(string));
			_controlInputColData[5].TextAlignment = ContentAlignment.MiddleLeft;
			_controlInputColData[5].EnableEdit = false;
			_controlInputColData[5].Behaviors.Add(_controlInputBehaviour);
			
			_controlInputColHeader[6] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_REPFREQ"));
			_controlInputColHeader[6].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[6] = new CellDataTemplate(_settingsData.ControlInput.RepFreq, typeof(string));
			_controlInputColData[6].TextAlignment = ContentAlignment.MiddleLeft;
			_controlInputColData[6].EnableEdit = false;
			_controlInputColData[6].Behaviors.Add(_controlInputBehaviour);
			
			_controlInputColHeader[7] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_INTTIME"));
			_controlInputColHeader[7].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[7] = new CellDataTemplate(_settingsData.ControlInput.IntTime, typeof(string));
			_controlInputColData[7].TextAlignment = ContentAlignment.MiddleLeft;
			_controlInputColData[7].EnableEdit = false;
			_controlInputColData[7].Behaviors.Add(_controlInputBehaviour);

			_controlInputColHeader[8] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_SHUFFLE"));
			_controlInputColHeader[8].TextAlignment = ContentAlignment.MiddleCenter;
			_controlInputColData[8] = new CellDataTemplate(_settingsData.ControlInput.Shuffle, typeof(string));
			_controlInputColData[8].TextAlignment = ContentAlignment.MiddleLeft;
			_controlInputColData[8].EnableEdit = false;
			_controlInputColData[8].Behaviors.Add(_controlInputBehaviour);

		
			// Binds both template arrays to the grid; GettingCell then hands them out by position.
			for (int i = 0; i < _controlInputColCount; i++)
			{
				_controlInputColData[i].BindToGrid(grdControlInput);
				_controlInputColHeader[i].BindToGrid(grdControlInput);
			}

			this.grdControlInput.AutoSizeView(true);
			this.grdControlInput.StretchColumnsToFitWidth();
		}

				
		/// <summary>
		/// Same layout as InitializeControlInput for the four function-key rows. It also attaches
		/// the GettingCell handler and the function-key context menu handlers, which Settings_Load
		/// attaches itself for the control-input grid. Each call adds those handlers again, so this
		/// method runs once per form.
		/// </summary>
		private void InitializeFunctionKey()
		{
			this.grdFunctionKey.GettingCell+=new PositionEventHandler(grdFunctionKey_GettingCell);
			_functionKeyBehaviour = new FunctionKeyBehaviour(this);
			_funcKeyEditLinkBehavior = new FuncKeyEditLinkBehavior(this);

			this.grdFunctionKey.FixedRows = _keyFixedRows;
			this.grdFunctionKey.FixedColumns = _keyFixedCols;
			this.grdFunctionKey.Redim(_functionKeyRowCount + 1, _functionKeyColCount);
			this.grdFunctionKey.Selection.SelectionMode = GridSelectionMode.Cell;
			this.grdFunctionKey.ContextMenu=this.mnuFunKey;
			this.mnuFKEdit.Click+=new EventHandler(this.mnuFKEdit_Click);
			this.mnuFKCopy.Click+=new EventHandler(this.mnuFKCopy_Click);
			this.mnuFKCut.Click+=new EventHandler(this.mnuFKCut_Click);
			this.mnuFKDel.Click+=new EventHandler(this.mnuFKDel_Click);
			this.mnuFKPaste.Click+=new EventHandler(this.mnuFKPaste_Click);

			_functionKeyColHeader = new CellColumnTemplate[_functionKeyColCount];
			_functionKeyColData = new CellVirtual[_functionKeyColCount];

			_functionKeyColHeader[0] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_NO")); 
			_functionKeyColHeader[0].Behaviors.Add(Unselectable.Default);
			_functionKeyColHeader[0].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[0] = new CellDataTemplate(_settingsData.FunctionKey.SNo, typeof(int));
			_functionKeyColData[0].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[0].EnableEdit = false;
			_functionKeyColData[0].Behaviors.Add(_functionKeyBehaviour);
			_functionKeyColData[0].VisualModel = Header.RowHeader;
			_functionKeyColData[0].Behaviors.Add(new Button());

			_functionKeyColHeader[1] = new CellColumnTemplate(string.Empty); 
			_functionKeyColHeader[1].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[1] = new CellDataTemplate(_funcKeyEditLabel, typeof(string));
			_functionKeyColData[1].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[1].EnableEdit = false;
			_functionKeyColData[1].Behaviors.Add(_funcKeyEditLinkBehavior);
			_functionKeyColData[1].Font = new Font("Microsoft Sans Serif", 8, FontStyle.Underline);
			_functionKeyColData[1].ForeColor = Color.Blue;

			_functionKeyColHeader[2] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_TYPE"));
			_functionKeyColHeader[2].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[2] = new CellDataTemplate(_settingsData.FunctionKey.PRType, typeof(string));
			_functionKeyColData[2].TextAlignment = ContentAlignment.MiddleLeft;
			_functionKeyColData[2].EnableEdit = false;
			_functionKeyColData[2].Behaviors.Add(_functionKeyBehaviour);

			_functionKeyColHeader[3] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_NAME"));
			_functionKeyColHeader[3].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[3] = new CellDataTemplate(_settingsData.FunctionKey.PRName, typeof(string));
			_functionKeyColData[3].TextAlignment = ContentAlignment.MiddleLeft;
			_functionKeyColData[3].EnableEdit = false;
			_functionKeyColData[3].Behaviors.Add(_functionKeyBehaviour);

			_functionKeyColHeader[4] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_VOLUME"));
			_functionKeyColHeader[4].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[4] = new CellDataTemplate(_settingsData.FunctionKey.Volume, typeof(string));
			_functionKeyColData[4].TextAlignment = ContentAlignment.MiddleLeft;
			_functionKeyColData[4].EnableEdit = false;
			_functionKeyColData[4].Behaviors.Add(_functionKeyBehaviour);

			_functionKeyColHeader[5] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_MODE"));
			_functionKeyColHeader[5].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[5] = new CellDataTemplate(_settingsData.FunctionKey.ORMode, typeof(string));
			_functionKeyColData[5].TextAlignment = ContentAlignment.MiddleLeft;
			_functionKeyColData[5].EnableEdit = false;
			_functionKeyColData[5].Behaviors.Add(_functionKeyBehaviour);

			_functionKeyColHeader[6] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_REPFREQ"));
			_functionKeyColHeader[6].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[6] = new CellDataTemplate(_settingsData.FunctionKey.RepFreq, typeof(string));
			_functionKeyColData[6].TextAlignment = ContentAlignment.MiddleLeft;
			_functionKeyColData[6].EnableEdit = false;
			_functionKeyColData[6].Behaviors.Add(_functionKeyBehaviour);

			_functionKeyColHeader[7] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_INTTIME")); 
			_functionKeyColHeader[7].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[7] = new CellDataTemplate(_settingsData.FunctionKey.IntTime, typeof(string));
			_functionKeyColData[7].TextAlignment = ContentAlignment.MiddleLeft;
			_functionKeyColData[7].EnableEdit = false;
			_functionKeyColData[7].Behaviors.Add(_functionKeyBehaviour);

			_functionKeyColHeader[8] = new CellColumnTemplate(AppUtil.GetMessage("ID_STG_SHUFFLE"));
			_functionKeyColHeader[8].TextAlignment = ContentAlignment.MiddleCenter;
			_functionKeyColData[8] = new CellDataTemplate(_settingsData.FunctionKey.Shuffle, typeof(string));
			_functionKeyColData[8].TextAlignment = ContentAlignment.MiddleLeft;
			_functionKeyColData[8].EnableEdit = false;
			_functionKeyColData[8].Behaviors.Add(_functionKeyBehaviour);
			
			for (int i = 0; i < _functionKeyColCount ; i++)
			{
				_functionKeyColData[i].BindToGrid(grdFunctionKey);
				_functionKeyColHeader[i].BindToGrid(grdFunctionKey);
			}

			this.grdFunctionKey.AutoSizeView(true);
			this.grdFunctionKey.StretchColumnsToFitWidth();
		}
		#endregion

		#region Grid Columns
		/// <summary>
		/// A column header cell for the virtual grids. It shows a fixed caption whatever the
		/// position, throws on SetValue, reports no sort mode and ignores requests to set one. It
		/// is built as a bold, centred button of fixed size.
		/// </summary>
		private class CellColumnTemplate : ColumnHeader
		{
			private string m_Caption;
			public CellColumnTemplate(string p_Caption)
			{
				m_Caption = p_Caption;

				this.Behaviors.Add(new Button());
				this.Behaviors.Add(new Resize(CellResizeMode.Fixed));
				this.TextAlignment = ContentAlignment.MiddleCenter;
				this.Font =	new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
			}

			public override object GetValue(Position p_Position)
			{
				return m_Caption;
			}

			public override void SetValue(Position p_Position, object p_Value)
			{
				throw new ApplicationException("Not Implemented");
			}

			public override SortStatus GetSortStatus(Position p_Position)
			{
				return new SortStatus(GridSortMode.None, false);
			}

			public override void SetSortMode(Position p_Position, GridSortMode p_Mode)
			{
			}
		}

		/// <summary>
		/// A virtual data cell for one column. The value for grid row r comes from slot r -
		/// FixedRows of its array, so grid row 1 in a grid with one fixed row reads slot 0. The
		/// DataModel is created for the declared type so that the grid treats values as that type.
		/// </summary>
		private class CellDataTemplate : CellVirtual
		{

			private Array m_Rows;
			private Type m_Type;

			public CellDataTemplate(Array p_Rows, Type p_Type)
			{
				m_Rows = p_Rows;

				this.DataModel = Utility.CreateDataModel(p_Type);
				m_Type = p_Type;
			}
			/// <summary>
			/// Return the value to display
			/// </summary>
			/// <param name="p_Position"></param>
			/// <returns></returns>
			public override object GetValue(Position p_Position)
			{
				// The slot's text is parsed with invariant culture into the declared type, so the
				// int-typed SNo column passes its ints through text and back.
				string value1 = m_Rows.GetValue(p_Position.Row - base.Grid.FixedRows).ToString();
				if (m_Type == typeof(string))
					return value1;
				else if (m_Type == typeof(double))
					return double.Parse(value1, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				else if (m_Type == typeof(int))
					return int.Parse(value1, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				else if (m_Type == typeof(DateTime))
					return DateTime.Parse(value1, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				else 
					throw new ApplicationException("Type not supported");
			}

			/// <summary>
			/// Set the value to my manager
			/// </summary>
			/// <param name="p_Position"></param>
			/// <param name="p_Value"></param>
			public override void SetValue(Position p_Position, object p_Value)
			{
				// Converts the value to invariant-culture text before storing it in the row's
				// slot, then raises the value-changed event for that position.
				string value1;
				if (m_Type == typeof(string))
					value1 = (string)p_Value;
				else if (m_Type == typeof(double))
					value1 = ((double)p_Value).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				else if (m_Type == typeof(int))
					value1 = ((int)p_Value).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				else if (m_Type == typeof(DateTime))
					value1 = ((DateTime)p_Value).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				else 
					throw new ApplicationException("Type not supported");
					
				m_Rows.SetValue(value1, p_Position.Row - base.Grid.FixedRows);

				OnValueChanged(new PositionEventArgs(p_Position, this));
			}

			/// <summary>
			/// After the base handling, Ctrl+Home focuses and selects row
			/// FileManagerUtil.SectionStartRow, and Ctrl+End the last grid row, each after clearing
			/// the previous selection. Errors are logged and shown.
			/// </summary>
			public override void OnKeyDown(SourceGrid2.PositionKeyEventArgs e)
			{
				base.OnKeyDown (e);
				try
				{
					if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.Home)
					{
						base.Grid.Selection.Clear();
						base.Grid.Rows[FileManagerUtil.SectionStartRow].Focus();
						base.Grid.Rows[FileManagerUtil.SectionStartRow].Select = true;
						return;
					}
					else if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.End)
					{
						int last = base.Grid.RowsCount -1;
						base.Grid.Selection.Clear();
						base.Grid.Rows[last].Focus();
						base.Grid.Rows[last].Select = true;
					}
				}
				catch (Exception ex)
				{
					ErrorLog.Write(ErrorLogger.LogType.AppError, ex);
					ErrorLog.Show(ErrorLogger.LogType.AppError, ex);
				}
			}
		}
		#endregion

		#region Stop and Enable Grid

		/// <summary>
		/// Ends any edit in progress in column 1 of the focused row of each grid, and also in
		/// column 2 on the repeat wait time row of the device grid. A FocusCellPosition row below 0
		/// means the grid has no focused cell.
		/// </summary>
		private void StopEditing()
		{
			Position pos = grdRelay.FocusCellPosition;
			Cells.ICellVirtual editCell;
			if(pos.Row >= 0)
			{
				editCell = grdRelay.GetCell(pos.Row, 1);
				if( editCell.IsEditing( new Position(pos.Row,1)))
				{
					editCell.EndEdit(true);
				}
			}
				
			pos = grdDevice.FocusCellPosition;
			if(pos.Row >= 0)
			{
				editCell = grdDevice.GetCell(pos.Row, 1);
				if( editCell.IsEditing( new Position(pos.Row,1)))
				{
					editCell.EndEdit(true);
				}
				if(pos.Row == _repWtTimeRow)
				{
					editCell = grdDevice.GetCell(pos.Row, 2);
					if( editCell.IsEditing( new Position(pos.Row,2)))
					{
						editCell.EndEdit(true);
					}
				}
			}

			pos = grdDevice.FocusCellPosition;
			if(pos.Row >= 0)
			{
				editCell = grdDevice.GetCell(pos.Row, 1);
				if( editCell.IsEditing( new Position(pos.Row,1)))
				{
					editCell.EndEdit(true);
				}
			}

			pos = grdControlInput.FocusCellPosition;
			if(pos.Row >= 0)
			{
				editCell = grdControlInput.GetCell(pos.Row, 1);
				if( editCell.IsEditing( new Position(pos.Row,1)))
				{
					editCell.EndEdit(true);
				}
			}

			pos = grdFunctionKey.FocusCellPosition;
			if(pos.Row >= 0)
			{
				editCell = grdFunctionKey.GetCell(pos.Row, 1);
				if( editCell.IsEditing( new Position(pos.Row,1)))
				{
					editCell.EndEdit(true);
				}
			}
		}

		/// <summary>
		/// Switches the form between busy and ready. It sets the wait or default cursor and the
		/// busy or ready status text, enables or disables every top-level control of the form, and
		/// disables the main form's file menu, tools menu and toolbar while busy. The bar is
		/// toggled through EnableOLBar.
		/// </summary>
		private void EnableScreen(bool screenStatus)
		{
			if(screenStatus == true)
			{
				Cursor.Current = Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_READY");
			}
			else
			{
				Cursor.Current = Cursors.WaitCursor;	
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_BUSY");
			}

			for(int i =0 ; i < this.Controls.Count; i++)
			{
				this.Controls[i].Enabled = screenStatus;
			}
				
			AppUtil.GetMainForm().DisableFileMenu(!screenStatus);
			AppUtil.GetMainForm().DisableToolsMenu(!screenStatus);
			AppUtil.GetMainForm().DisableToolbar(!screenStatus);
			AppUtil.GetMainForm().EnableOLBar(screenStatus);
		}

		#endregion


		#region Grid Events
		/// <summary>
		/// Virtual grid lookup: row 0 gets the column's header template and any other row gets its
		/// data template. If the template arrays do not exist yet, or the column index is past
		/// their end, the exception is swallowed and e.Cell is left unset.
		/// </summary>
		private void grdFunctionKey_GettingCell(object sender, PositionEventArgs e)
		{
			try
			{
				Position position = e.Position;
				if (position.Row == 0)
					e.Cell = _functionKeyColHeader[e.Position.Column];
				else
					e.Cell = _functionKeyColData[e.Position.Column];
			}
			catch(Exception  )
			{
			}

		}

		/// <summary>
		/// Same lookup for the control-input grid. This handler is attached in Settings_Load before
		/// InitializeControlInput creates the template arrays.
		/// </summary>
		private void grdControlInput_GettingCell(object sender, PositionEventArgs e)
		{
			try
			{
				Position position = e.Position;
				if (position.Row == 0)
					e.Cell = _controlInputColHeader[e.Position.Column];
				else
					e.Cell = _controlInputColData[e.Position.Column];
			}
			catch(Exception ) 
			{
			}
		}
		#endregion


		#region Control Input Processing
		internal void NonDualControlInputSetting()
		{
			if(_settingsData.ControlInput.PRName.GetValue(_delControlIPRow).ToString().Equals(AppUtil.GetMessage("ID_STG_STP2")))
			{
				_settingsData.ControlInput.PRName.SetValue(_noneDisplay, _delControlIPRow);
				grdControlInput.Refresh();
			}
		}
		#endregion

		/// <summary>
		/// Setting the form dirty also flags the main form's project as changed. Clearing it leaves
		/// that flag alone, so saving this screen does not mark the whole project as unchanged.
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
		/// Writes the error to the application log, then shows it to the user.
		/// </summary>
		internal void HandleException(Exception ex)
		{
			ErrorLog.Write(ErrorLogger.LogType.AppError, ex);
			ErrorLog.Show(ErrorLogger.LogType.AppError, ex);
		}

		/// <summary>
		/// Opens the StartNumberEdit dialog for one control-input row, filled in from the row.
		/// ORMode is sent for types outside the listed exclusions, and frequency, interval, shuffle
		/// and emergency only for playlist rows. If the dialog reports changed key data, the row is
		/// replaced and the form marked dirty. A changed volume is copied to every row with the
		/// same name in both grids, and the columns are refitted.
		/// </summary>
		internal void SpawnCtrlIPStartNoEdit(int rowIndex)
		{
			StartNumberEdit startNumberEdit = new StartNumberEdit();			
			startNumberEdit.ControlIPEdit = true;
			startNumberEdit.StartNumber = int.Parse(_settingsData.ControlInput.SNo.GetValue(rowIndex).ToString());
			string type = _settingsData.ControlInput.PRType.GetValue(rowIndex).ToString();
			startNumberEdit.Type = type;
			string prName = _settingsData.ControlInput.PRName.GetValue(rowIndex).ToString();
			startNumberEdit.PRName = prName;
			// Minutes and seconds of -1 tell the dialog there is no interval. Playlist rows
			// overwrite them below, with 0 and 0 for an empty interval.
			startNumberEdit.TimeIntMin = _minNullVal;
			startNumberEdit.TimeIntSec = _minNullVal;
			// Only playlist and chime rows send a volume; other types send empty text.
			if(type.Equals(AppUtil.GetMessage("ID_STG_PL_REP")) 
				|| type.Equals(AppUtil.GetMessage("ID_STG_CHIME")))
			{
				startNumberEdit.Volume = _settingsData.ControlInput.Volume.GetValue(rowIndex).ToString();
			}
			else
			{
				startNumberEdit.Volume = string.Empty;
			}
			// Kept so the code can tell afterwards whether the dialog changed the volume.
			string volume = startNumberEdit.Volume;
			if(!type.Equals(_noneDisplay)
				&& !type.Equals(AppUtil.GetMessage("ID_STG_DEL"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_REC"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP1"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP2"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP3"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP4"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_RELAY"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_FADE_OUT")))
			{
				startNumberEdit.ORMode = _settingsData.ControlInput.ORMode.GetValue(rowIndex).ToString();
				if(type.Equals(AppUtil.GetMessage("ID_STG_PL_REP")))
				{
					startNumberEdit.RepFreq = _settingsData.ControlInput.RepFreq.GetValue(rowIndex).ToString();

					int mins = 0;
					int secs = 0;
					string timeInts = _settingsData.ControlInput.IntTime.GetValue(rowIndex).ToString();
					if(!timeInts.Equals(string.Empty))
					{
						GetMinsAndSecs(timeInts, ref mins, ref secs);
					}
					else
					{
						mins = 0;
						secs = 0;
					}
					startNumberEdit.TimeIntMin = mins;
					startNumberEdit.TimeIntSec = secs;
					startNumberEdit.Shuffle = _settingsData.ControlInput.Shuffle.GetValue(rowIndex).ToString();
					startNumberEdit.Emergency = _settingsData.ControlInput.Emergency.GetValue(rowIndex).ToString();
				}
			}

			// The dialog is modal: the row is updated only after it closes, and only if it reports
			// changed key data.
			startNumberEdit.ShowDialog();
			if(startNumberEdit.DirtyKeyData)
			{
				SetDirty(true);
				GetStartNoEditDataToCtrlIP(startNumberEdit, rowIndex);
				// A changed volume is pushed to all rows that name the same playlist, because on
				// save every such row writes its volume into the one playlist entry.
				if(startNumberEdit.Volume != volume)
				{
					UpdateVolumeOfAllGrids(startNumberEdit.PRName, startNumberEdit.Volume);
				}
				
				this.grdControlInput.AutoSizeView(true);
				this.grdControlInput.StretchColumnsToFitWidth();
			}
		}
		/// <summary>
		/// Parses text built with _timeFormat. pivot is the last minute digit. The seconds begin
		/// two characters after the minutes label, past the label and the space, and end just
		/// before the seconds label. Suppose the labels are "m" and "s": "03m 05s" gives pivot 1,
		/// minutes "03" = 3, and seconds "05" from index 4 to 5 = 5. Either part that fails to
		/// parse becomes 0.
		/// </summary>
		private void GetMinsAndSecs(string timeInMinsAndSecs, ref int timeInMins, ref int timeInSecs)
		{
			int pivot = timeInMinsAndSecs.IndexOf(AppUtil.GetMessage("ID_STG_MINS")) - 1;
			int startSecs = pivot + AppUtil.GetMessage("ID_STG_MINS").Length + 2;
			int endSecs = timeInMinsAndSecs.IndexOf(AppUtil.GetMessage("ID_STG_SECS")) - 1;
			try
			{
				timeInMins = int.Parse(timeInMinsAndSecs.Substring(0, pivot + 1));
			}
			catch
			{
				timeInMins = 0;
			}
			string nonConvertedSecs = timeInMinsAndSecs.Substring(startSecs, endSecs - startSecs + 1);
			try
			{
				timeInSecs = int.Parse(nonConvertedSecs);
			}
			catch
			{
				timeInSecs = 0;
			}
		}

		/// <summary>
		/// Function-key counterpart of SpawnCtrlIPStartNoEdit. It sets ControlIPEdit to false, and
		/// GetStartNoEditDataToFunKey copies the result back.
		/// </summary>
		internal void SpawnFunKeyStartNoEdit(int rowIndex)
		{
			StartNumberEdit startNumberEdit = new StartNumberEdit();			
			startNumberEdit.ControlIPEdit = false;
			startNumberEdit.StartNumber = int.Parse(_settingsData.FunctionKey.SNo.GetValue(rowIndex).ToString());
			string type = _settingsData.FunctionKey.PRType.GetValue(rowIndex).ToString();
			startNumberEdit.Type = type;
			string prName = _settingsData.FunctionKey.PRName.GetValue(rowIndex).ToString();
			startNumberEdit.PRName = prName;
			startNumberEdit.TimeIntMin = _minNullVal;
			startNumberEdit.TimeIntSec = _minNullVal;

			if(type.Equals(AppUtil.GetMessage("ID_STG_PL_REP")) 
				|| type.Equals(AppUtil.GetMessage("ID_STG_CHIME")))
			{
				startNumberEdit.Volume = _settingsData.FunctionKey.Volume.GetValue(rowIndex).ToString();
			}
			else
			{
				startNumberEdit.Volume = string.Empty;
			}

			string volume = startNumberEdit.Volume;
			if(!type.Equals(_noneDisplay)
				&& !type.Equals(AppUtil.GetMessage("ID_STG_DEL"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_REC"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP1"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP2"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP3"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_STP4"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_RELAY"))
				&& !type.Equals(AppUtil.GetMessage("ID_STG_FADE_OUT")))
			{
				startNumberEdit.ORMode = _settingsData.FunctionKey.ORMode.GetValue(rowIndex).ToString();
				if(type.Equals(AppUtil.GetMessage("ID_STG_PL_REP")))
				{
					startNumberEdit.RepFreq = _settingsData.FunctionKey.RepFreq.GetValue(rowIndex).ToString();

					int mins = 0;
					int secs = 0;
					string timeInts = _settingsData.FunctionKey.IntTime.GetValue(rowIndex).ToString();
					if(!timeInts.Equals(string.Empty))
					{
						GetMinsAndSecs(timeInts, ref mins, ref secs);
					}
					else
					{
						mins = 0;
						secs = 0;
					}
					startNumberEdit.TimeIntMin = mins;
					startNumberEdit.TimeIntSec = secs;
					startNumberEdit.Shuffle = _settingsData.FunctionKey.Shuffle.GetValue(rowIndex).ToString();
					startNumberEdit.Emergency = _settingsData.FunctionKey.Emergency.GetValue(rowIndex).ToString();
				}
			}

			startNumberEdit.ShowDialog();
			if(startNumberEdit.DirtyKeyData)
			{
				SetDirty(true);
				GetStartNoEditDataToFunKey(startNumberEdit, rowIndex);
				if(startNumberEdit.Volume != volume)
				{
					UpdateVolumeOfAllGrids(startNumberEdit.PRName, startNumberEdit.Volume);
				}
				this.grdFunctionKey.AutoSizeView(true);
				this.grdFunctionKey.StretchColumnsToFitWidth(); 
			}
		}
		/// <summary>
		/// Sets the volume on every row in both key grids whose name text exactly equals
		/// activation, then repaints both grids. Rows of other types match only if their name text
		/// is identical.
		/// </summary>
		private void UpdateVolumeOfAllGrids(string activation, string volume)
		{
			for(int i = 0; i < _controlInputRowCount; i++)
			{
				if(_settingsData.ControlInput.PRName.GetValue(i).ToString() == activation)
				{
					_settingsData.ControlInput.Volume.SetValue(volume, i);
				}
			}
			grdControlInput.Refresh();

			for(int i = 0; i < _functionKeyRowCount; i++)
			{
				if(_settingsData.FunctionKey.PRName.GetValue(i).ToString() == activation)
				{
					_settingsData.FunctionKey.Volume.SetValue(volume, i);
				}
			}
			grdFunctionKey.Refresh();
		}

		/// <summary>
		/// Rebuilds the pattern file's NoUse section. It lists the patterns that no schedule entry
		/// names and that none of the ten listed key sections assigns as a pattern type, up to
		/// FileManagerUtil.MaxNoUse, under keys 1, 2 and so on, with their count under NoUseNumKey.
		/// With an empty list of pattern names, the section is only deleted; a null list leaves it
		/// untouched.
		/// </summary>
		private void UpdateNoUseSection()
		{
			// must have all control inputs information already saved before calling this function
			FileManager.ScheduleFile scheduleObj = AppUtil.GetActiveProject().GetScheduleFile();
			string [] schdEntries = scheduleObj.Schedule.GetKeys(FileManagerUtil.SchdRoot);

			// don't continue if there are no pattern names
			FileManager.PatternFile patternsObj = AppUtil.GetActiveProject().GetPatternFile();
			System.Collections.ArrayList allPtrnNames = patternsObj.GetPatternNames();
			if ( null == allPtrnNames )
				return;

			// if no pattern exists, just delete the NoUse section, nothing more to it
			if (allPtrnNames.Count == 0)
			{				
				patternsObj.Patterns.DeleteCategory( FileManagerUtil.NoUseSection );
				return;
			}

			// collecting and sorting all the assigned patterns through the schedule
			System.Collections.ArrayList unusedPtrns = new System.Collections.ArrayList();
			System.Collections.ArrayList assigndPtrns = new System.Collections.ArrayList();
			string tempName;
			// Reads column 0 of each schedule entry as a pattern name and ignores empty values.
			for(int i=0;schdEntries!=null && i<schdEntries.Length; i++)
			{
				tempName = "";
				tempName = scheduleObj.Schedule.GetValue(0, i);
				if (null!=tempName && tempName.Length>0)
					assigndPtrns.Add(tempName);
			}

			int unUsedCnt;
			// With no schedule assignments, every pattern starts out as unused.
			if ( assigndPtrns.Count > 0 )
			{
				// collect all the unused pattens
				assigndPtrns.Sort();
				for(int i=0;i<allPtrnNames.Count;i++)
				{
					if(!assigndPtrns.Contains(allPtrnNames[i]))
						unusedPtrns.Add(allPtrnNames[i]);
				}
			}
			else
			{
				// all the pattens are unused, none assigned
				for(int i=0;i<allPtrnNames.Count;i++)
				{
					unusedPtrns.Add(allPtrnNames[i]);
				}
			}

			unUsedCnt = unusedPtrns.Count;
			if ( unusedPtrns.Count > 0 )
			{
				// 1st check if any of them are already assigned to keys
				// remove them from unused list if they are assigned to keys
				FileManager.KeyFile keyFileObj = AppUtil.GetActiveProject().GetKeyFile();
				string [] allKeySecs = new string[]{
													   "FUNCTION1", "FUNCTION2", 
													   "FUNCTION3", "FUNCTION4",
													   "EXT1", "EXT2", 
													   "EXT3", "EXT4", 
													   "EXT5", "EXT6"
												   };
				int i = 0;
				// i advances only past patterns that are kept; a removal shifts the next name into
				// slot i. Example: with [P1, P2, P3] and P2 on a key, P1 is kept (i = 1), P2 is
				// removed leaving [P1, P3], and P3 is kept (i = 2), so the count is 2. Counting
				// stops at MaxNoUse.
				for (; i<unusedPtrns.Count;)
				{
					bool isRemoved = false;
					
					for (int j=0;j<allKeySecs.Length; j++)
					{
						string keyEntry=string.Empty, prName=string.Empty, mode=string.Empty, freq=string.Empty;
						string time=string.Empty, shuffle=string.Empty, emergency=string.Empty;

						// A key counts only when its section reads successfully, its type is the
						// pattern code, and its name compares equal to the pattern name.
						if( true==keyFileObj.ReadKeySettings( allKeySecs[j], ref keyEntry, 
							ref prName, ref mode, ref freq, ref time, ref shuffle, 
							ref emergency) && keyEntry==FileManagerUtil.PatternType && 0==prName.CompareTo((string)unusedPtrns[i]) )
						{
							unusedPtrns.RemoveAt(i);
							isRemoved=true;
							break;
						}
					}
					if(!isRemoved)
					{
						i++;
						if( i>=FileManagerUtil.MaxNoUse)
							break;
					}
				}

				// The saved count is the number of patterns kept, so names beyond the cap are not
				// counted.
				unUsedCnt = i;
			}

			// updating NoUse section
			if ( true==patternsObj.Patterns.ContainsCategory( FileManagerUtil.NoUseSection) )
				patternsObj.Patterns.DeleteCategory( FileManagerUtil.NoUseSection );

			// The section is deleted and recreated, so no entries from an earlier, longer list
			// remain.
			patternsObj.Patterns.AddCategory(FileManagerUtil.NoUseSection);
			patternsObj.Patterns.AddValue( FileManagerUtil.NoUseSection, FileManagerUtil.NoUseNumKey, unUsedCnt.ToString() );

			// Entries are numbered from 1, and the MaxNoUse check applies the cap again.
			for (int i=1; i<=unUsedCnt;i++)
			{
				if(i>FileManagerUtil.MaxNoUse)
					break;
				
				patternsObj.Patterns.AddValue( FileManagerUtil.NoUseSection, i.ToString(), (string)unusedPtrns[i-1]);
			}
			assigndPtrns.Clear();
			allPtrnNames.Clear();
		}
	}
}
