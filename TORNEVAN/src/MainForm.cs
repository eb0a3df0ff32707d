/*
 * Main MDI window of a Japanese-locale desktop application: it opens, creates and closes project
 * files and shows one page at a time in a frame beside a side bar. A project is created or loaded
 * into ActiveProject, and then PopulateControls builds a ten-item bar. Clicking an item asks Save
 * whether the current page may be left, then builds the matching page into the frame and stores it
 * in _activeForm. Menu and toolbar commands pass Cut, Copy, Paste, Save, Insert, Modify and CSV
 * export on to that page. Before a project is replaced or closed, or the program ends,
 * UpdateRecentProjectList runs the save prompt and records the project at the head of the recent
 * list kept in the config, and Windows device-change messages are relayed to the pages that work
 * with devices.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Diagnostics;
using ErrorLogger;
using Framework.Controls;
using Framework.Controls.OLBar;
using FileManager;

namespace TORNEVAN
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Device change notification to be passed to the active form
        /// </summary>
        private delegate void PassDeviceChangeNotification();
        
        /// <summary>
        /// Constant value to be matched to message the windows will pass
        /// Device change message
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        /// <summary>
        /// Constant value to be matched to message the windows will pass
        /// Device arrival code
        /// </summary>
        private const int DBT_DEVICEARRIVAL = 0x8000;
        /// <summary>
        /// Constant value to be matched to message the windows will pass
        /// Device removed code
        /// </summary>
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        /// <summary>
        /// Constant value to be matched to message the windows will pass
        /// Device hardware changed code
        /// </summary>
        private const int DBT_DEVNODES_CHANGED = 0x0007;
        /// <summary>
        /// Creates culture info for Japanese locale
        /// </summary>
        CultureInfo japCulture;

        /// <summary>
        /// Status bar shared by every handler: selecting a menu item writes a hint here, and most
        /// commands reset it to the ID_READY text in their finally blocks.
        /// </summary>
        private System.Windows.Forms.StatusBar stbProgramChime;
		private System.Windows.Forms.ToolBar tlbActions;
		/// <summary>
		/// Holds the side bar (Frame_BarControl) and the current page (Frame_Form); HideBar keeps
		/// the bar out of view while no project is open.
		/// </summary>
		private Framework.Controls.Frame fraProjectContainer;
		private System.Windows.Forms.MainMenu mainProgramChimeMenu;
		private Framework.Controls.MenuImage.MenuImage mnuImageControl;
		private System.Windows.Forms.ImageList ilstMenuIcons;
		private System.Windows.Forms.ToolBarButton tbtnNew;
		private System.Windows.Forms.ToolBarButton tbtnOpen;
		private System.Windows.Forms.ToolBarButton tbtnSave;
		private System.Windows.Forms.ToolBarButton tbtnSeperator;
		private System.Windows.Forms.ToolBarButton tbtnCut;
		private System.Windows.Forms.ToolBarButton tbtnCopy;
		private System.Windows.Forms.ToolBarButton tbtnPaste;

		#region Private instance variables
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList ilstOLBarIcons;
		private Framework.Controls.OLBar.OLBar _outlookBar;
		/// <summary>
		/// Set only after a project is created or opened successfully, and cleared when the project
		/// is closed; SetControls treats null as "no project" and disables the project commands.
		/// </summary>
		private FileManager.Project  _activeProject = null;
		/// <summary>
		/// Both stay empty while no project is open; UpdateRecentProjectList records a project only
		/// when both are non-empty, and menuItemDynamicMenu_Click compares _projectFile with the
		/// path of a clicked recent entry.
		/// </summary>
		private string _projectName = string.Empty;
		private string _projectFile = string.Empty;
		/// <summary>
		/// Makes the body of MainForm_Layout run once, so the splash timer is started on the first
		/// layout pass only.
		/// </summary>
		private bool _isLayoutCalled = false;
		private bool _isExit = true;
		/// <summary>
		/// Program that mnuWeb_Click starts, with the web site read from the config as its
		/// argument.
		/// </summary>
		private String _defaultBrowser = "iexplore.exe";
		#endregion Private instance variables

		#region Public instance variables

		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuNewProject;
		private System.Windows.Forms.MenuItem mnuOpenProject;
		private System.Windows.Forms.MenuItem mnuCloseProject;
		private System.Windows.Forms.MenuItem mnuSave;
		private System.Windows.Forms.MenuItem mnuSaveProjectAs;
		private System.Windows.Forms.MenuItem mnuRecentProjects;
		private System.Windows.Forms.MenuItem mnuExport;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuCut;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem mnuPaste; 
		private System.Windows.Forms.MenuItem mnuTools; 
		private System.Windows.Forms.MenuItem mnuOptions; 
		private System.Windows.Forms.MenuItem mnuHelp; 
		private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.MenuItem mnuWeb;
		private FileManager.ConfigFile _objConfig;
		/// <summary>
		/// Created in MainForm_Load; the exit and close paths call Finish on it, and the exit menu
		/// first disconnects it when it reports a connection.
		/// </summary>
		private Communication _objCommunication; 
		/// <summary>
		/// Page currently shown in the frame. OutlookBar_ItemClicked sets it, PopulateControls and
		/// project close clear it, and the edit, save, insert, modify and export commands are sent
		/// to it.
		/// </summary>
		private CommonForm _activeForm = null;
		private System.Windows.Forms.MenuItem mnuPattern;
		private System.Windows.Forms.MenuItem mnuModify;
		private System.Windows.Forms.ToolBarButton tbtnOptions;
		private System.Windows.Forms.MenuItem mnuSeperator1;
		private System.Windows.Forms.MenuItem mnuSeperator2;
		private System.Windows.Forms.MenuItem mnuSeperator3;
		private System.Windows.Forms.MenuItem mnuSeperator4;
		/// <summary>
		/// Started once from the first Layout event; tmrSplash_Tick stops it at its first 2000 ms
		/// tick, so it fires a single time.
		/// </summary>
		private System.Windows.Forms.Timer tmrSplash;
        private System.Windows.Forms.MenuItem mnuSeperator5;
        private System.Windows.Forms.MenuItem mnuTORNEVANHelp;
		private System.Windows.Forms.ImageList ilstRecentProjectIcons;
        private MenuItem mnuCSV;
		/// <summary>
		/// True after CreateProject and false after LoadProject; while it is true, closing the
		/// project saves the project file before the page save prompt.
		/// </summary>
		private bool _hasProjectChanged = false;
		/// <summary>
		/// Tells Save whether to close the page after the prompt. A bar click sets it true, because
		/// the page is about to be replaced. UpdateRecentProjectList sets it false, so the page
		/// stays open. It keeps its last value between calls.
		/// </summary>
		private bool _isSwitching = false;
		private ImageList ilstToolbarIcons;
		/// <summary>
		/// Newest-first list of RecentProject values loaded from the config in MainForm_Load.
		/// RecentProject is a value type (its fields are assigned on an unassigned local), so the
		/// list holds boxed copies, and changing a local copy does not change an entry.
		/// </summary>
		private ArrayList _recentProjectList;
        private MenuItem mnuInsert;
		#endregion

		/// <summary>
		/// Sets the culture, builds the controls and opens the config; any exception greys out the
		/// menus and toolbar buttons but the window still opens.
		/// </summary>
		public MainForm()
		{
			try
			{
				// Setting Japanese locale
                japCulture = new System.Globalization.CultureInfo("ja-JP");
                // Both cultures are set before InitializeComponent, so the
                // ComponentResourceManager used there applies the ja-JP resources, and number and
                // date formatting on this thread follow the same locale.
                Thread.CurrentThread.CurrentUICulture = japCulture;
                Thread.CurrentThread.CurrentCulture = japCulture;
  
                InitializeComponent();
				// Registered right after the controls exist, so other classes can reach this form
				// through AppUtil.
				AppUtil.MDIForm = this;
				AppUtil.ApplicationName = AppUtil.GetMessage("ID_MF_APPLICATION_NAME");
				_objConfig = new ConfigFile();
				// A config that fails to open is reported but not fatal; construction continues
				// with the same ConfigFile object.
				if(!_objConfig.Open(AppUtil.ConfigFilePath))
				{
					ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_MF_CONFIG"));
					MessageBox.Show(AppUtil.GetMessage("ERR_MF_CONFIG"),
						AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// No project is open yet, so the bar is hidden and a placeholder page fills the
				// frame; PopulateControls shows the bar once a project loads.
				this.fraProjectContainer.HideBar=true;
				this.fraProjectContainer.Frame_Form = new InitialForm(this.fraProjectContainer);
			}
			catch(Exception exception)
			{
				// Disable(MenuItem) greys only the top-level menu entry, while the ToolBar
				// overload chosen for tlbActions disables each button rather than the ToolBar
				// itself.
				Disable(mnuFile); 
				Disable(mnuEdit); 
				Disable(mnuTools); 
				Disable(mnuHelp);
				Disable(tlbActions);
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <extended>
        /// Set extended=true for Extended Experimental Mode
        /// </extended>
        public MainForm(bool extended)
            : this()
        {
            // Runs after the parameterless constructor, so isExtended is still false for all of
            // it; GetExtended and the Options dialogs read the value later.
            isExtended = extended;
        }


		/// <summary>
		/// Returns whichever bar is current; PopulateControls and project close each replace it
		/// with a new instance, so a reference held elsewhere can point to a bar no longer shown.
		/// </summary>
		public OLBar OutLookBar
        {
            get
            {
                return _outlookBar;
            }
        }

		public StatusBar StatusBar
		{
			get
			{
				return stbProgramChime;
			}
			set
			{
				stbProgramChime = value;
			}
		}

		/// <summary>
		/// Getter / Setter for _activeProject
		/// </summary>
		private FileManager.Project ActiveProject
		{
			get
			{
				return _activeProject;
			}
			set
			{
				_activeProject = value;
			}
		}

		/// <summary>
		/// Getter/Setter for HasProjectChanged - flag indicating that the project has changed
		/// </summary>
		public bool HasProjectChanged
		{
			get
			{
				return _hasProjectChanged;
			}
			set
			{
				_hasProjectChanged = value;
			}
		}

		/// <summary>
		/// Getter that will return the Master File Directory 
		/// from recent project list
		/// </summary>
		public string RecentPath
		{
			// Goes two levels up from the project file. A project file D:\Data\Shop\Shop plus its
			// extension gives D:\Data\Shop and then D:\Data, the folder that holds the project
			// folder in the layout CreateProject builds.
			get
			{
				string projectDir = Path.GetDirectoryName(_projectFile);
				return Path.GetDirectoryName(projectDir);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.stbProgramChime = new System.Windows.Forms.StatusBar();
			this.tlbActions = new System.Windows.Forms.ToolBar();
			this.tbtnNew = new System.Windows.Forms.ToolBarButton();
			this.tbtnOpen = new System.Windows.Forms.ToolBarButton();
			this.tbtnSave = new System.Windows.Forms.ToolBarButton();
			this.tbtnSeperator = new System.Windows.Forms.ToolBarButton();
			this.tbtnCut = new System.Windows.Forms.ToolBarButton();
			this.tbtnCopy = new System.Windows.Forms.ToolBarButton();
			this.tbtnPaste = new System.Windows.Forms.ToolBarButton();
			this.tbtnOptions = new System.Windows.Forms.ToolBarButton();
			this.ilstToolbarIcons = new System.Windows.Forms.ImageList(this.components);
			this.mainProgramChimeMenu = new System.Windows.Forms.MainMenu(this.components);
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuNewProject = new System.Windows.Forms.MenuItem();
			this.mnuOpenProject = new System.Windows.Forms.MenuItem();
			this.mnuCloseProject = new System.Windows.Forms.MenuItem();
			this.mnuSeperator1 = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.mnuSaveProjectAs = new System.Windows.Forms.MenuItem();
			this.mnuSeperator2 = new System.Windows.Forms.MenuItem();
			this.mnuRecentProjects = new System.Windows.Forms.MenuItem();
			this.mnuSeperator3 = new System.Windows.Forms.MenuItem();
			this.mnuExport = new System.Windows.Forms.MenuItem();
			this.mnuCSV = new System.Windows.Forms.MenuItem();
			this.mnuSeperator4 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.mnuPattern = new System.Windows.Forms.MenuItem();
            this.mnuInsert = new System.Windows.Forms.MenuItem();
			this.mnuModify = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.mnuTORNEVANHelp = new System.Windows.Forms.MenuItem();
			this.mnuSeperator5 = new System.Windows.Forms.MenuItem();
			this.mnuWeb = new System.Windows.Forms.MenuItem();
			this.ilstMenuIcons = new System.Windows.Forms.ImageList(this.components);
			this.ilstOLBarIcons = new System.Windows.Forms.ImageList(this.components);
			this.tmrSplash = new System.Windows.Forms.Timer(this.components);
			this.ilstRecentProjectIcons = new System.Windows.Forms.ImageList(this.components);
			this.fraProjectContainer = new Framework.Controls.Frame();
			this.mnuImageControl = new Framework.Controls.MenuImage.MenuImage(this.components);
			this.SuspendLayout();
			// 
			// stbProgramChime
			// 
			resources.ApplyResources(this.stbProgramChime, "stbProgramChime");
			this.stbProgramChime.Name = "stbProgramChime";
			// 
			// tlbActions
			// 
			resources.ApplyResources(this.tlbActions, "tlbActions");
			this.tlbActions.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						  this.tbtnNew,
																						  this.tbtnOpen,
																						  this.tbtnSave,
																						  this.tbtnSeperator,
																						  this.tbtnCut,
																						  this.tbtnCopy,
																						  this.tbtnPaste,
																						  this.tbtnOptions});
			this.tlbActions.ImageList = this.ilstToolbarIcons;
			this.tlbActions.Name = "tlbActions";
			this.tlbActions.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlbActions_ButtonClick);
			// 
			// tbtnNew
			// 
			resources.ApplyResources(this.tbtnNew, "tbtnNew");
			this.tbtnNew.Name = "tbtnNew";
			// 
			// tbtnOpen
			// 
			resources.ApplyResources(this.tbtnOpen, "tbtnOpen");
			this.tbtnOpen.Name = "tbtnOpen";
			// 
			// tbtnSave
			// 
			resources.ApplyResources(this.tbtnSave, "tbtnSave");
			this.tbtnSave.Name = "tbtnSave";
			// 
			// tbtnSeperator
			// 
			this.tbtnSeperator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			resources.ApplyResources(this.tbtnSeperator, "tbtnSeperator");
			this.tbtnSeperator.Name = "tbtnSeperator";
			// 
			// tbtnCut
			// 
			resources.ApplyResources(this.tbtnCut, "tbtnCut");
			this.tbtnCut.Name = "tbtnCut";
			// 
			// tbtnCopy
			// 
			resources.ApplyResources(this.tbtnCopy, "tbtnCopy");
			this.tbtnCopy.Name = "tbtnCopy";
			// 
			// tbtnPaste
			// 
			resources.ApplyResources(this.tbtnPaste, "tbtnPaste");
			this.tbtnPaste.Name = "tbtnPaste";
			// 
			// tbtnOptions
			// 
			resources.ApplyResources(this.tbtnOptions, "tbtnOptions");
			this.tbtnOptions.Name = "tbtnOptions";
			// 
			// ilstToolbarIcons
			// 
			this.ilstToolbarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstToolbarIcons.ImageStream")));
			this.ilstToolbarIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.ilstToolbarIcons.Images.SetKeyName(0, "");
			this.ilstToolbarIcons.Images.SetKeyName(1, "");
			this.ilstToolbarIcons.Images.SetKeyName(2, "");
			this.ilstToolbarIcons.Images.SetKeyName(3, "");
			this.ilstToolbarIcons.Images.SetKeyName(4, "");
			this.ilstToolbarIcons.Images.SetKeyName(5, "");
			this.ilstToolbarIcons.Images.SetKeyName(6, "");
			// 
			// mainProgramChimeMenu
			// 
			this.mainProgramChimeMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.mnuFile,
																								 this.mnuEdit,
																								 this.mnuPattern,
																								 this.mnuTools,
																								 this.mnuHelp});
			resources.ApplyResources(this.mainProgramChimeMenu, "mainProgramChimeMenu");
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuNewProject,
																					this.mnuOpenProject,
																					this.mnuCloseProject,
																					this.mnuSeperator1,
																					this.mnuSave,
																					this.mnuSaveProjectAs,
																					this.mnuSeperator2,
																					this.mnuRecentProjects,
																					this.mnuSeperator3,
																					this.mnuExport,
																					this.mnuSeperator4,
																					this.mnuExit});
			resources.ApplyResources(this.mnuFile, "mnuFile");
			this.mnuFile.Select += new System.EventHandler(this.mnuFile_Select);
			// 
			// mnuNewProject
			// 
			this.mnuNewProject.Index = 0;
			this.mnuImageControl.SetMenuImage(this.mnuNewProject, "0");
			resources.ApplyResources(this.mnuNewProject, "mnuNewProject");
			this.mnuNewProject.OwnerDraw = true;
			this.mnuNewProject.Click += new System.EventHandler(this.mnuNewProject_Click);
			this.mnuNewProject.Select += new System.EventHandler(this.mnuNewProject_Select);
			// 
			// mnuOpenProject
			// 
			this.mnuOpenProject.Index = 1;
			this.mnuImageControl.SetMenuImage(this.mnuOpenProject, "1");
			resources.ApplyResources(this.mnuOpenProject, "mnuOpenProject");
			this.mnuOpenProject.OwnerDraw = true;
			this.mnuOpenProject.Click += new System.EventHandler(this.mnuOpenProject_Click);
			this.mnuOpenProject.Select += new System.EventHandler(this.mnuOpenProject_Select);
			// 
			// mnuCloseProject
			// 
			this.mnuCloseProject.Index = 2;
			this.mnuImageControl.SetMenuImage(this.mnuCloseProject, null);
			resources.ApplyResources(this.mnuCloseProject, "mnuCloseProject");
			this.mnuCloseProject.OwnerDraw = true;
			this.mnuCloseProject.Click += new System.EventHandler(this.mnuCloseProject_Click);
			this.mnuCloseProject.Select += new System.EventHandler(this.mnuCloseProject_Select);
			// 
			// mnuSeperator1
			// 
			this.mnuSeperator1.Index = 3;
			this.mnuImageControl.SetMenuImage(this.mnuSeperator1, null);
			resources.ApplyResources(this.mnuSeperator1, "mnuSeperator1");
			this.mnuSeperator1.OwnerDraw = true;
			// 
			// mnuSave
			// 
			this.mnuSave.Index = 4;
			this.mnuImageControl.SetMenuImage(this.mnuSave, "2");
			resources.ApplyResources(this.mnuSave, "mnuSave");
			this.mnuSave.OwnerDraw = true;
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			this.mnuSave.Select += new System.EventHandler(this.mnuSave_Select);
			// 
			// mnuSaveProjectAs
			// 
			this.mnuSaveProjectAs.Index = 5;
			this.mnuImageControl.SetMenuImage(this.mnuSaveProjectAs, null);
			resources.ApplyResources(this.mnuSaveProjectAs, "mnuSaveProjectAs");
			this.mnuSaveProjectAs.OwnerDraw = true;
			this.mnuSaveProjectAs.Click += new System.EventHandler(this.mnuSaveProjectAs_Click);
			this.mnuSaveProjectAs.Select += new System.EventHandler(this.mnuSaveProjectAs_Select);
			// 
			// mnuSeperator2
			// 
			this.mnuSeperator2.Index = 6;
			this.mnuImageControl.SetMenuImage(this.mnuSeperator2, null);
			resources.ApplyResources(this.mnuSeperator2, "mnuSeperator2");
			this.mnuSeperator2.OwnerDraw = true;
			// 
			// mnuRecentProjects
			// 
			this.mnuRecentProjects.Index = 7;
			this.mnuImageControl.SetMenuImage(this.mnuRecentProjects, null);
			this.mnuRecentProjects.MergeOrder = 1;
			resources.ApplyResources(this.mnuRecentProjects, "mnuRecentProjects");
			this.mnuRecentProjects.OwnerDraw = true;
			this.mnuRecentProjects.Select += new System.EventHandler(this.mnuRecentProjects_Select);
			// 
			// mnuSeperator3
			// 
			this.mnuSeperator3.Index = 8;
			this.mnuImageControl.SetMenuImage(this.mnuSeperator3, null);
			resources.ApplyResources(this.mnuSeperator3, "mnuSeperator3");
			this.mnuSeperator3.OwnerDraw = true;
			// 
			// mnuExport
			// 
			this.mnuExport.Index = 9;
			this.mnuImageControl.SetMenuImage(this.mnuExport, null);
			this.mnuExport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuCSV});
			resources.ApplyResources(this.mnuExport, "mnuExport");
			this.mnuExport.OwnerDraw = true;
			// 
			// mnuCSV
			// 
			this.mnuCSV.Index = 0;
			this.mnuImageControl.SetMenuImage(this.mnuCSV, null);
			resources.ApplyResources(this.mnuCSV, "mnuCSV");
			this.mnuCSV.OwnerDraw = true;
            this.mnuCSV.Click += new System.EventHandler(this.mnuCSV_Click);
			// 
			// mnuSeperator4
			// 
			this.mnuSeperator4.Index = 10;
			this.mnuImageControl.SetMenuImage(this.mnuSeperator4, null);
			resources.ApplyResources(this.mnuSeperator4, "mnuSeperator4");
			this.mnuSeperator4.OwnerDraw = true;
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 11;
			this.mnuImageControl.SetMenuImage(this.mnuExit, null);
			resources.ApplyResources(this.mnuExit, "mnuExit");
			this.mnuExit.OwnerDraw = true;
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			this.mnuExit.Select += new System.EventHandler(this.mnuExit_Select);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuCut,
																					this.mnuCopy,
																					this.mnuPaste});
			resources.ApplyResources(this.mnuEdit, "mnuEdit");
			this.mnuEdit.Popup += new System.EventHandler(this.mnuEdit_Popup);
			this.mnuEdit.Select += new System.EventHandler(this.mnuEdit_Select);
			// 
			// mnuCut
			// 
			this.mnuCut.Index = 0;
			this.mnuImageControl.SetMenuImage(this.mnuCut, "3");
			resources.ApplyResources(this.mnuCut, "mnuCut");
			this.mnuCut.OwnerDraw = true;
			this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
			this.mnuCut.Select += new System.EventHandler(this.mnuCut_Select);
			// 
			// mnuCopy
			// 
			this.mnuCopy.Index = 1;
			this.mnuImageControl.SetMenuImage(this.mnuCopy, "4");
			resources.ApplyResources(this.mnuCopy, "mnuCopy");
			this.mnuCopy.OwnerDraw = true;
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			this.mnuCopy.Select += new System.EventHandler(this.mnuCopy_Select);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Index = 2;
			this.mnuImageControl.SetMenuImage(this.mnuPaste, "5");
			resources.ApplyResources(this.mnuPaste, "mnuPaste");
			this.mnuPaste.OwnerDraw = true;
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			this.mnuPaste.Select += new System.EventHandler(this.mnuPaste_Select);
			// 
			// mnuPattern
			// 
			this.mnuPattern.Index = 2;
            this.mnuPattern.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuInsert,
            this.mnuModify});
			resources.ApplyResources(this.mnuPattern, "mnuPattern");
			this.mnuPattern.Select += new System.EventHandler(this.mnuPattern_Select);
			// 
			// mnuInsert
			// 
			this.mnuInsert.Index = 0;
			this.mnuImageControl.SetMenuImage(this.mnuInsert, null);
			resources.ApplyResources(this.mnuInsert, "mnuInsert");
			this.mnuInsert.OwnerDraw = true;
			this.mnuInsert.Click += new System.EventHandler(this.mnuInsert_Click);
			this.mnuInsert.Select += new System.EventHandler(this.mnuInsert_Select);
			// 
			// mnuModify
			// 
			this.mnuModify.Index = 1;
			this.mnuImageControl.SetMenuImage(this.mnuModify, null);
			resources.ApplyResources(this.mnuModify, "mnuModify");
			this.mnuModify.OwnerDraw = true;
			this.mnuModify.Click += new System.EventHandler(this.mnuModify_Click);
			this.mnuModify.Select += new System.EventHandler(this.mnuModify_Select);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 3;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuOptions});
			resources.ApplyResources(this.mnuTools, "mnuTools");
			this.mnuTools.Select += new System.EventHandler(this.mnuTools_Select);
			// 
			// mnuOptions
			// 
			this.mnuOptions.Index = 0;
			this.mnuImageControl.SetMenuImage(this.mnuOptions, "7");
			resources.ApplyResources(this.mnuOptions, "mnuOptions");
			this.mnuOptions.OwnerDraw = true;
			this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
			this.mnuOptions.Select += new System.EventHandler(this.mnuOptions_Select);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 4;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuAbout,
																					this.mnuTORNEVANHelp,
																					this.mnuSeperator5,
																					this.mnuWeb});
			resources.ApplyResources(this.mnuHelp, "mnuHelp");
			this.mnuHelp.Select += new System.EventHandler(this.mnuHelp_Select);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Index = 0;
			this.mnuImageControl.SetMenuImage(this.mnuAbout, null);
			resources.ApplyResources(this.mnuAbout, "mnuAbout");
			this.mnuAbout.OwnerDraw = true;
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			this.mnuAbout.Select += new System.EventHandler(this.mnuAbout_Select);
			// 
			// mnuTORNEVANHelp
			// 
			this.mnuTORNEVANHelp.Index = 1;
			this.mnuImageControl.SetMenuImage(this.mnuTORNEVANHelp, null);
			resources.ApplyResources(this.mnuTORNEVANHelp, "mnuTORNEVANHelp");
			this.mnuTORNEVANHelp.OwnerDraw = true;
			this.mnuTORNEVANHelp.Click += new System.EventHandler(this.mnuTORNEVANHelp_Click);
			this.mnuTORNEVANHelp.Select += new System.EventHandler(this.mnuTORNEVANHelp_Select);
			// 
			// mnuSeperator5
			// 
			this.mnuSeperator5.Index = 2;
			this.mnuImageControl.SetMenuImage(this.mnuSeperator5, null);
			resources.ApplyResources(this.mnuSeperator5, "mnuSeperator5");
			this.mnuSeperator5.OwnerDraw = true;
			// 
			// mnuWeb
			// 
			this.mnuWeb.Index = 3;
			this.mnuImageControl.SetMenuImage(this.mnuWeb, null);
			resources.ApplyResources(this.mnuWeb, "mnuWeb");
			this.mnuWeb.OwnerDraw = true;
            this.mnuWeb.Click += new System.EventHandler(this.mnuWeb_Click);
			this.mnuWeb.Select += new System.EventHandler(this.mnuWeb_Select);
			// 
			// ilstMenuIcons
			// 
			this.ilstMenuIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstMenuIcons.ImageStream")));
			this.ilstMenuIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.ilstMenuIcons.Images.SetKeyName(0, "");
			this.ilstMenuIcons.Images.SetKeyName(1, "");
			this.ilstMenuIcons.Images.SetKeyName(2, "");
			this.ilstMenuIcons.Images.SetKeyName(3, "");
			this.ilstMenuIcons.Images.SetKeyName(4, "");
			this.ilstMenuIcons.Images.SetKeyName(5, "");
			this.ilstMenuIcons.Images.SetKeyName(6, "");
			this.ilstMenuIcons.Images.SetKeyName(7, "");
			// 
			// ilstOLBarIcons
			// 
			this.ilstOLBarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstOLBarIcons.ImageStream")));
			this.ilstOLBarIcons.TransparentColor = System.Drawing.Color.Fuchsia;
			this.ilstOLBarIcons.Images.SetKeyName(0, "Home.png");
			this.ilstOLBarIcons.Images.SetKeyName(1, "");
			this.ilstOLBarIcons.Images.SetKeyName(2, "");
			this.ilstOLBarIcons.Images.SetKeyName(3, "");
			this.ilstOLBarIcons.Images.SetKeyName(4, "");
			this.ilstOLBarIcons.Images.SetKeyName(5, "");
			this.ilstOLBarIcons.Images.SetKeyName(6, "");
			this.ilstOLBarIcons.Images.SetKeyName(7, "");
			this.ilstOLBarIcons.Images.SetKeyName(8, "");
			this.ilstOLBarIcons.Images.SetKeyName(9, "");
			this.ilstOLBarIcons.Images.SetKeyName(10, "");
			this.ilstOLBarIcons.Images.SetKeyName(11, "");
			// 
			// ilstRecentProjectIcons
			// 
			this.ilstRecentProjectIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstRecentProjectIcons.ImageStream")));
			this.ilstRecentProjectIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.ilstRecentProjectIcons.Images.SetKeyName(0, "");
			// 
			// tmrSplash
			// 
			this.tmrSplash.Interval = 2000;
			this.tmrSplash.Tick += new System.EventHandler(this.tmrSplash_Tick);
			// 
			// fraProjectContainer
			// 
			resources.ApplyResources(this.fraProjectContainer, "fraProjectContainer");
			this.fraProjectContainer.ControlPaneWitdh = 120;
			this.fraProjectContainer.Name = "fraProjectContainer";
			this.fraProjectContainer.SplitterColor = System.Drawing.SystemColors.Control;
			this.fraProjectContainer.SplitterMinExtra = 0;
			this.fraProjectContainer.SplitterMinSize = 0;
			this.fraProjectContainer.SplitterWidth = 2;
			this.fraProjectContainer.TopPaneBkColor = System.Drawing.SystemColors.Control;
			this.fraProjectContainer.TopPaneHeight = 25;
			// 
			// mnuImageControl
			// 
			this.mnuImageControl.ImageList = this.ilstMenuIcons;
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.fraProjectContainer);
			this.Controls.Add(this.tlbActions);
			this.Controls.Add(this.stbProgramChime);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.IsMdiContainer = true;
			this.Menu = this.mainProgramChimeMenu;
			this.Name = "MainForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.MainForm_Layout);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Events

		/// <summary>
		/// Finishes start-up after construction. It applies the logging flag from the config, reads
		/// the recent list and sets up communication, and it leaves the ready message in the status
		/// bar whatever happens.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			try
			{
                // By the order InitializeComponent adds them, entries 2 and 3 of Help are
                // mnuSeperator5 and mnuWeb, so the web link and its separator start hidden.
                this.mnuHelp.MenuItems[2].Visible = false;
				this.mnuHelp.MenuItems[3].Visible = false;
				// Setting error log configuration
				ErrorLog.ApplicationName = AppUtil.ApplicationName;
                ErrorLog.HasLog = this._objConfig.GetEnableLog();
				// Loaded here, but the Recent Projects submenu is filled only by
				// LoadRecentProjectMenu, which this class calls from UpdateRecentProjectList.
				this._recentProjectList = this.GetConfig().GetRecentProjects();
				this.SetControls();
				StatusBar.Text = AppUtil.GetMessage("ID_INIT_COM");
				string errMsg = string.Empty;
				this._objCommunication = new Communication();
				
				// Initialize fills errMsg; any return value other than 200 is reported with that
				// text below.
				long retVal = this._objCommunication.Initialize(this.GetConfig().GetEnableLog(), ref errMsg);

				// Bring the main form to the foreground
				this.Activate();

                if (retVal != 200)
                {
                    StatusBar.Text = errMsg;
                    MessageBox.Show(errMsg, AppUtil.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				// Runs even after an error, so the status text always ends as the ready message,
				// and errMsg stays visible only in the message box.
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		/// <summary>
		/// Maps the clicked item's index to a new page. Each case first calls IsSwitching, which
		/// runs Save with _isSwitching set, so a dirty page is prompted for and closed before its
		/// replacement is built. Returns false while the form is hidden, for an index outside 0 to
		/// 9, or after Cancel or a failed save; an exception is logged and leaves canSwitch as it
		/// was when thrown.
		/// </summary>
		private bool OutlookBar_ItemClicked(object sender, ItemClicked_EventArgs e)
		{
			bool canSwitch = false;
			try
			{
				// Clicks that arrive while the window is not visible are ignored and report false.
				if(this.Visible)
				{
					Cursor.Current = Cursors.WaitCursor;
					_isSwitching = true;
					// Indices follow the order PopulateControls adds the items, ID_MF_BAR1_ITEM1
					// at 0 through ID_MF_BAR1_ITEM10 at 9; reordering either side changes which
					// page opens.
					switch(e.Item.Index)
					{
						case 0:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new StartPage(fraProjectContainer);
								fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 1:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new PatternCreation(fraProjectContainer);
								fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 2:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new WeeklySchedule(fraProjectContainer);
								this.fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 3:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new YearlySchedule(fraProjectContainer);
								this.fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 4:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new BGMPlayListCreation(fraProjectContainer);
								this.fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 5:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new Settings(fraProjectContainer);
								this.fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 6:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new OriginalCM(fraProjectContainer);
								fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 7:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new OriginalBGM(fraProjectContainer);
								fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 8:
							canSwitch = IsSwitching();
							if(canSwitch)
							{
								_activeForm = new DeviceAccess(fraProjectContainer);
								fraProjectContainer.Frame_Form = _activeForm;
							}
							break;
						case 9:
                            canSwitch = IsSwitching();
                            if (canSwitch)
                            {
                                _activeForm = new ExternalControl(fraProjectContainer);
                                fraProjectContainer.Frame_Form = _activeForm;
                            }
							break;
					}
				}
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return canSwitch;
		}

		/// <summary>
		/// Depends on the caller having set _isSwitching to true first, so that Save closes the
		/// page it lets go.
		/// </summary>
		private bool IsSwitching()
		{
			return Save();
		}

		/// <summary>
		/// Create new project from the file menu items / project bar
		/// </summary>
		/// <param name="projectName">Project Name</param>
		/// <param name="type">Model type</param>
		/// <param name="path">File Path</param>
        /// <param name="reloadsOLBar">True - re-loads OLBar, initializes object</param>
        public void CreateProject(string projectName, string type, string path, bool reloadsOLBar)
		{
			try
			{
                Cursor.Current = Cursors.WaitCursor;
				StartPage.CaptionMenu = HeadFirstMenu.ShowCaption;
				StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_NEW");
				_projectName = projectName;
				// Example: projectName Shop and path D:\Data give D:\Data\Shop\Shop followed by
				// the ID_MF_PROJECT_EXTN text, the same layout IsExists checks.
				_projectFile = path + "\\" + projectName + "\\" + 
					projectName + AppUtil.GetMessage("ID_MF_PROJECT_EXTN");

				// Only the model string PA-DT600(B) is handled; any other type creates nothing and
				// shows no error, though the finally still clears the status text.
				switch (type)
				{
					case "PA-DT600(B)":
						FileManager.PADA600Project project = new FileManager.PADA600Project();
						bool retVal = false;

						// A path that is too long is passed on to the caller; any other failure
						// inside Create counts as an unsuccessful create and gets the error
						// message below.
						try
						{
							retVal = project.Create(projectName, path, this._objConfig.GetFolderSettings().DefaultDir);
						}
						catch(PathTooLongException ptle)
						{
							throw ptle;
						}
						catch(Exception)
						{
							retVal = false;
						}

						if(retVal)
						{
							ActiveProject = project;
							// With reloadsOLBar false, the bar and page already shown are kept.
							if(reloadsOLBar)
							{
								PopulateControls();
							}
							// A new project is marked changed, so closing it saves the project
							// file.
							HasProjectChanged = true;
							SetControls();
						}
						else
						{
							ErrorLog.Write(LogType.FILE,
								AppUtil.GetMessage("ERR_MF_CREATE_PROJECT"));
							MessageBox.Show(AppUtil.GetMessage("ERR_MF_CREATE_PROJECT"),
								AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						break;
				}

			}
			catch(PathTooLongException ptle)
			{
				// Rethrown past the general catch so that the caller, not this method, reports an
				// over-long path; the finally still resets the status text and the cursor.
				throw ptle;
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
                ClearStatusbar();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Opens a project either by double clicking on the project bar icon
		/// or from File->Open Dialog
		/// </summary>
		/// <param name="projectFileName">Full path of the cpp file</param>
		/// <param name="changesOLBar">True: Re-loads the outlook bar with new items</param>
		public void LoadProject(string projectFileName, bool changesOLBar)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				StartPage.CaptionMenu = HeadFirstMenu.ShowCaption;
				// The project being left is recorded before _projectFile and _projectName are
				// overwritten. If the user cancels the save prompt, loading is abandoned.
				if(!this.UpdateRecentProjectList())
				{
					return;
				}
				StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_OPEN");
				if(File.Exists(projectFileName))
				{
					// _projectFile is updated before the file is parsed, so it names the requested
					// file even when parsing or opening then fails.
					_projectFile = projectFileName;
					string model = String.Empty;
					XmlDocument xmlDoc = new XmlDocument();
					// With no resolver, external DTDs and entities referenced by the file are not
					// fetched.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(projectFileName);
					// Matches only a root element named Project; a file with any other root gets
					// the ERR_MF_OPEN_PROJECT1 message.
					XmlNode xmlNode = xmlDoc.SelectSingleNode("Project");
					if(xmlNode != null)
					{
						// A missing name or Model attribute makes the indexer return null and the
						// Value access throws; the outer catch logs it and shows PRJFILE_READ_ERR.
						_projectName = xmlNode.Attributes["name"].Value;
						model = xmlNode.Attributes["Model"].Value;
						switch (model)
						{
							case "PA-DT600(B)":
								FileManager.PADA600Project project = new FileManager.PADA600Project();
								if(project.Open(projectFileName))
								{
									ActiveProject = project;
									if(changesOLBar)
									{
										PopulateControls();
									}
									// A freshly opened project starts unchanged.
									HasProjectChanged = false;
								}
								else
								{
									ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_MF_OPEN_PROJECT"));
									MessageBox.Show(AppUtil.GetMessage("ERR_MF_OPEN_PROJECT"),
										AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
								break;
						}
						// Runs for any model value, refreshing the title from _projectName and the
						// control states from ActiveProject.
						SetControls();
					}
					else
					{
						ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_MF_OPEN_PROJECT1"));
						MessageBox.Show(AppUtil.GetMessage("ERR_MF_OPEN_PROJECT1"),
							AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_MF_OPEN_PROJECT2"));
					MessageBox.Show(AppUtil.GetMessage("ERR_MF_OPEN_PROJECT2"),
						AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				MessageBox.Show(AppUtil.GetMessage("PRJFILE_READ_ERR"), 
					AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Builds a new bar on every call and wires its clicks to OutlookBar_ItemClicked. It adds
		/// one group of ten small-icon items whose image index equals their position, shows the bar
		/// in the frame and selects item 0.
		/// </summary>
		public void PopulateControls()
		{
			this._outlookBar = new Framework.Controls.OLBar.OLBar();
			this._outlookBar.ImageList = ilstOLBarIcons;
			this._outlookBar.ItemClicked += new ItemClickedEventHandler(OutlookBar_ItemClicked);

			Bar b = null;
			b = this._outlookBar.Bars.Add(AppUtil.GetMessage("ID_MF_BAR1"));
			b.ItemsStyle = ItemsStyle.SmallIcon;
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM1"), 0);
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM2"), 1);
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM3"), 2);
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM4"), 3);
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM5"), 4);
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM6"), 5);
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM7"), 6);
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM8"), 7);
			b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM9"), 8);
            b.Items.Add(AppUtil.GetMessage("ID_MF_BAR1_ITEM10"), 9);

			this.fraProjectContainer.Frame_BarControl = this._outlookBar;
			this.fraProjectContainer.HideBar = false;            

			// Cleared before Select(0), so any later Save check sees no page left over from before
			// the reload.
			this._activeForm = null;
			this._outlookBar.Select(0);
		}

		/// <summary>
		/// To Enable/ Disable OutLook Bar
		/// </summary>
		/// <param name="Enable"></param>
		public void EnableOLBar(bool Enable)
		{
			// Does nothing until PopulateControls has created a bar.
			if(_outlookBar!=null)
			{
				this._outlookBar.Enabled=Enable;
			}
		}

		/// <summary>
		/// Set Controls - Either on start up / when project has been closed
		/// </summary>
		private void SetControls()
		{
			// The title becomes, for example, ApplicationName - Shop while a project named Shop is
			// open, and just the application name otherwise.
			if(_projectName.Length > 0)
			{
				this.Text = AppUtil.ApplicationName + " - " + _projectName;
			}
			else
			{
				this.Text = AppUtil.ApplicationName;
			}
			if(this.ActiveProject != null)
			{
				DisableControls(false);
				// Paste starts disabled even with a project open; EnablePasteMenu turns it back
				// on.
				Disable(tbtnPaste);
			}
			else
			{
				DisableControls(true);
			}
		}

		/// <summary>
		/// If <b>isDisable</b> is set to "True", disables 'Close Project', 'Save',
		/// 'Save Project As', the Edit menu items and the project related toolbar buttons.
		/// If <b>isDisable</b> is set to "False", enables the File and Edit menu items
		/// and the project related toolbar buttons, and disables the Export menu items.
		/// </summary>
		public void DisableControls(bool isDisable)
		{
			if(isDisable)
			{
				Disable(mnuCloseProject);
				Disable(mnuSave);
				Disable(mnuSaveProjectAs);

				// Greys Cut, Copy and Paste but leaves the top-level Edit menu itself enabled.
				DisableChildMenu(this.mnuEdit);
				
				Disable(tbtnSave);
				Disable(tbtnCut);
				Disable(tbtnCopy);
				Disable(tbtnPaste);
				Disable(tbtnSeperator);
			}
			else
			{
				// EnableChildMenu enables File and each direct child, Export included;
				// DisableChildMenu(mnuExport) then greys only CSV, so Export stays enabled with a
				// disabled entry until IsExportCSV(true).
				EnableChildMenu(mnuFile);
				DisableChildMenu(mnuExport);
				
				EnableChildMenu(mnuEdit);

				Enable(tbtnSave);
				Enable(tbtnCut);
				Enable(tbtnCopy);
				Enable(tbtnPaste);
				Enable(tbtnSeperator);
			} 
		}

		public ConfigFile GetConfig()
		{
			return _objConfig;
		}

		public Communication GetCommunication()
		{
			return _objCommunication;
		}

		public Project GetActiveProject()
		{
			return ActiveProject;
		}

        public bool GetExtended()
        {
            return isExtended;
        }

		private void MainForm_Layout(object sender, LayoutEventArgs e)
		{
			try
			{
				if(!_isLayoutCalled)
				{
					_isLayoutCalled = true;
					if(SplashScreen.SplashForm != null)
					{
						// Owning the splash form keeps it in front of this window while both are
						// open.
						SplashScreen.SplashForm.Owner = this;
					}
					this.Activate();
					// Starts the 2000 ms countdown to tmrSplash_Tick.
					tmrSplash.Start();
				}
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
		}

		// Closes the splash screen once the main window has been shown for a while.
		private void tmrSplash_Tick(object sender, System.EventArgs e)
		{
			tmrSplash.Stop();
			SplashScreen.CloseForm();
		}

		/// <summary>
		/// Cancel, or Yes followed by a failed page save, makes this return false; No and a
		/// successful Yes let the caller proceed. The page is
		/// closed only when _isSwitching is set, and after Yes only when its Save succeeded. With
		/// no active page, this always returns true.
		/// </summary>
		private bool Save()
		{
			bool retVal = true;
			if(_activeForm != null)
			{
				if(_activeForm.IsDirty())
				{
					DialogResult dResult = MessageBox.Show(AppUtil.GetMessage("ERR_MF_SAVE"),
						AppUtil.ApplicationName, MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Warning);
					// The wait cursor is set only after the user has answered the prompt.
					Cursor.Current = Cursors.WaitCursor;
					if(dResult == DialogResult.Yes)
					{
						bool saved = _activeForm.Save();
						if(saved && _isSwitching)
						{
							_activeForm.FormClose();
						}
						// A page Save that returns false stops the caller even after Yes, and the
						// page stays open.
						retVal = saved;
					}
					else if(dResult == DialogResult.No)
					{
						if(_isSwitching)
						{
							_activeForm.FormClose();
						}
					}
					else if(dResult == DialogResult.Cancel)
					{
						retVal = false;
					}
				}
				else
				{
					Cursor.Current = Cursors.WaitCursor;
					// A clean page is closed without a prompt, again only when switching.
					if(this._isSwitching)
					{
						_activeForm.FormClose();
					}
				}
				Cursor.Current = Cursors.Default;
			}
			return retVal;
		}

		private void tlbActions_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			try
			{
				// Buttons are compared by reference. New and Options behave like their menu
				// handlers, and Open passes straight to LoadProject, which runs the save prompt
				// and recent list update itself.
				if(e.Button == tbtnNew)
				{
					if(!UpdateRecentProjectList())
					{
						return;
					}
					NewProject newProject = new NewProject();
					newProject.ShowDialog(this);
				}
				if(e.Button == tbtnOpen)
				{
					OpenFileDialog ofd = new OpenFileDialog();
					// The dialog starts in the configured working folder; RestoreDirectory puts
					// the process's current directory back after the dialog closes.
					ofd.InitialDirectory = AppUtil.GetFolderSettings().DA600WorkingDir;
					ofd.RestoreDirectory = true;
					ofd.Filter = AppUtil.GetMessage("ID_MF_PROJECT_FILTER");
					ofd.Title = AppUtil.GetMessage("ID_MF_OPEN_PROJECT_TITLE");
					if(ofd.ShowDialog(this) == DialogResult.OK)
					{
						this.LoadProject(ofd.FileName, true);
					}
				}
				if(e.Button == tbtnSave)
				{
					if(this._activeForm != null)
					{
						// The return value of the page's Save is not used here.
						this._activeForm.Save();
					}
				}
				if(e.Button == tbtnCut)
				{
					this._activeForm.Cut();
				}
				if(e.Button == tbtnCopy)
				{
					this._activeForm.Copy();
				}
				if(e.Button == tbtnPaste)
				{
					this._activeForm.Paste();
				}
				if(e.Button == tbtnOptions)
				{
					Options options = new Options();
                    // Options receives the flag given to the extended constructor.
                    if (isExtended)
                    {
                        options.IsExtended = true;
                    }
                    else
                    {
                        options.IsExtended = false;
                    }
					options.ShowDialog(this);
				}
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuOptions_Click(object sender, System.EventArgs e)
		{
			try
			{
				Options options = new Options();
                if (isExtended)
                {
                    options.IsExtended = true;
                }
                else
                {
                    options.IsExtended = false;
                }
				options.ShowDialog(this);
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

        private void mnuCSV_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The page performs the export; this handler only logs failures and resets the
                // status text.
                this._activeForm.ExportToCSV();
            }
            catch (Exception exception)
            {
                ErrorLog.Write(LogType.FILE, exception);
                ErrorLog.Show(LogType.FILE, exception);
            }
            finally
            {
                StatusBar.Text = AppUtil.GetMessage("ID_READY");
            }
        }

		private void mnuModify_Click(object sender, System.EventArgs e)
		{
			try
			{
				this._activeForm.Modify();
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuInsert_Click(object sender, System.EventArgs e)
		{
			try
			{
				this._activeForm.Insert();
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				this._activeForm.Delete();
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				this._activeForm.Paste();
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				this._activeForm.Copy();
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuCut_Click(object sender, System.EventArgs e)
		{
			try
			{
				this._activeForm.Cut();
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuSaveProjectAs_Click(object sender, System.EventArgs e)
		{
			try
			{   
                StatusBar.Text = AppUtil.GetMessage("MSG_OCM_SAVING");
                // Save No. of BGM Sent / Tunes changed if any
				if((this._activeForm != null) && (!_activeForm.Save()))
				{
					// A page that cannot save stops Save As before the SaveProject dialog opens.
					return; 
				}
				StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_SAVE_AS");
				SaveProject saveProject = new SaveProject();
				saveProject.ShowDialog(this);
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this._activeForm != null)
				{
					this._activeForm.Save();
				}
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Cancel in the save prompt aborts the exit.
				if(!UpdateRecentProjectList())
				{
					return;
				}
                

				if(_objCommunication.IsConnected())
				{
					string errMsg = "";
					StatusBar.Text = AppUtil.GetMessage("ID_DISCONNECT_COM");
					if(_activeForm != null)
					{
						// The page is told before the link is dropped, while the connection still
						// exists.
						_activeForm.BeforeDisconnect();
					}
					// A result other than 200 shows errMsg in the status bar but does not stop the
					// exit.
					long retVal = _objCommunication.Disconnect(ref errMsg);
					if(200 != retVal)
					{
						StatusBar.Text = errMsg;
					}
				}
				if(_activeForm != null)
				{
					_activeForm.FormClose();
				}
				_objCommunication.Finish();

                // Ends the process at once with exit code 0.
                System.Environment.Exit(0);

				_isExit = true;
			}
			catch(Exception exception)
			{ 
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_READY");
			About about = new About();
			about.ShowDialog(this);
		}

		private void mnuTORNEVANHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// A help file that does not exist is ignored without a message.
				if(File.Exists(AppUtil.HelpFilePath))
				{
					// Mono opens a document only through the desktop's opener.
					if(Environment.OSVersion.Platform == PlatformID.Unix)
						Process.Start("xdg-open", "\"" + AppUtil.HelpFilePath + "\"");
					else
						Process.Start(AppUtil.HelpFilePath);
				}
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		/// <summary>
		/// Each time Edit opens, the current page decides the state of its items.
		/// </summary>
		private void mnuEdit_Popup(object sender, System.EventArgs e)
		{
			if(this._activeForm != null)
			{
				this._activeForm.EdiMenuPopup();
			}
		}

		public void EnablePasteMenu()
		{
			Enable(mnuPaste);
			Enable(tbtnPaste);
		}

		public void DisablePasteMenu()
		{
			Disable(mnuPaste);
			Disable(tbtnPaste);
		}

		/// <summary>
		/// Returns whether project is in "RecentProjectList"
		/// </summary>
		/// <returns></returns>
		private bool IsProjectExists()
		{
			// string.Equals compares ordinally, so paths that differ only in letter case count as
			// different projects.
			bool flag = false;
			foreach(RecentProject recentProject in _recentProjectList)
			{
				if(_projectFile.Equals(recentProject.Path))
				{
					flag = true;
					break;
				}
			}
			return flag;
		}

		/// <summary>
		/// Runs the save prompt without closing the page (_isSwitching false), then moves the open
		/// project to the head of the recent list, saves the config and rebuilds the menu. It
		/// returns false, changing nothing, only when Save does.
		/// </summary>
		private bool UpdateRecentProjectList()
		{
			RecentProject recentProject;         
			_isSwitching = false;
			if(!Save())
			{
				return false;
			}
			
			// With no project open, the list is left as it is, but the config is still saved and
			// the menu rebuilt.
			if(_projectName.Length > 0 && _projectFile.Length > 0)
			{
				if(this.IsProjectExists())
				{
					// Move to front: with the list [A, B, C] and current project B, the result is
					// [B with the current time, A, C].
					ArrayList arrayList = new ArrayList();
					recentProject.Name = _projectName;
					recentProject.Path = _projectFile;
					recentProject.Date = DateTime.Now;
					if(recentProject.Name.Length > 0 && recentProject.Path.Length > 0)
					{
						arrayList.Add(recentProject);
					}
					foreach(RecentProject p in _recentProjectList)
					{
						if(!_projectFile.Equals(p.Path))
						{
							arrayList.Add(p);
						}
					}
					_recentProjectList = arrayList;
					this.GetConfig().SetRecentProjects(_recentProjectList);
				}
				else
				{
					RecentProject currentProject;
					currentProject.Name = _projectName;
					currentProject.Path = _projectFile;
					currentProject.Date = DateTime.Now;

					// Room left: with ProjectCount 3, the list [A, B] and current project D
					// becomes [D, A, B] in place.
					if(_recentProjectList.Count < AppUtil.GetMainForm().GetConfig().ProjectCount)
					{
						if(currentProject.Name.Length > 0 && currentProject.Path.Length > 0)
						{
							_recentProjectList.Insert(0, currentProject);
						}
						this.GetConfig().SetRecentProjects(_recentProjectList);
					}
					else
					{
						// Full list: with ProjectCount 3, [A, B, C] and current D, count starts at
						// 1 for D, A and B are copied at counts 1 and 2, and the loop stops at 3,
						// giving [D, A, B].
						ArrayList arrayList = new ArrayList();
						arrayList.Add(currentProject);
						int count = 1;
						foreach(RecentProject p in _recentProjectList)
						{
							if(count >= AppUtil.GetMainForm().GetConfig().ProjectCount)
							{
								break;
							}
							arrayList.Add(p);
							count++;
						}
						_recentProjectList = arrayList;
						this.GetConfig().SetRecentProjects(_recentProjectList);
					}
				}
			}
			// The config is saved on every call, including when the list did not change.
			this.GetConfig().Save();
			this.LoadRecentProjectMenu(_recentProjectList);
			return true;
		}

		private void mnuCloseProject_Click(object sender, System.EventArgs e)
		{
			try
			{
				// When the project has changed, its file is saved without asking, before the page
				// prompt below.
				if (HasProjectChanged)
				{
					AppUtil.GetActiveProject().GetProjectFile().Save();
				}

				// The project is recorded in the recent list here, before _projectName and
				// _projectFile are cleared further down.
				if(this.UpdateRecentProjectList())
				{
					Cursor.Current = Cursors.WaitCursor;
					StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_CLOSE");
					this._activeForm.FormClose();
                    this.ActiveProject.Close();

					this._outlookBar = null;
					// A fresh bar with no items replaces the old one and is hidden.
					this._outlookBar = new OLBar();
					this._outlookBar.ItemClicked -= new ItemClickedEventHandler(this.OutlookBar_ItemClicked);
					this.fraProjectContainer.Frame_BarControl = this._outlookBar;
					this.fraProjectContainer.HideBar=true;

					this._projectName = string.Empty;
					this._projectFile = string.Empty;
					this._activeForm = null;
					this.ActiveProject = null;
					// With ActiveProject null, SetControls resets the title and disables the
					// project commands.
					this.SetControls();
					this.fraProjectContainer.Frame_Form = new InitialForm(this.fraProjectContainer);
				}
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
				Cursor.Current = Cursors.Default;
			}
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Cancel in the save prompt sets e.Cancel, which keeps the window open.
				if(!this.UpdateRecentProjectList())
				{
					e.Cancel = true;
					return;
				}
				if(_activeForm != null)
				{
					_activeForm.FormClose();
				}
                this._objCommunication.Finish();

				this._isExit = true;
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		
		private void mnuNewProject_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(!this.UpdateRecentProjectList())
				{
					return;
				}
				NewProject newProject = new NewProject();
				newProject.ShowDialog(this);
			}
			catch(Exception exception)
			{
				ErrorLog.Write(LogType.FILE, exception);
				ErrorLog.Show(LogType.FILE, exception);
			}
			finally
			{
				StatusBar.Text = AppUtil.GetMessage("ID_READY");
			}
		}

		private void mnuOpenProject_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.InitialDirectory = AppUtil.GetFolderSettings().DA600WorkingDir;
			ofd.RestoreDirectory = true;
			ofd.Filter = AppUtil.GetMessage("ID_MF_PROJECT_FILTER");
			ofd.Title = AppUtil.GetMessage("ID_MF_OPEN_PROJECT_TITLE");
			if(ofd.ShowDialog(this) == DialogResult.OK)
			{
				// LoadProject runs the save prompt and the recent list update itself before
				// reading the file.
				this.LoadProject(ofd.FileName, true);
			}
			StatusBar.Text = AppUtil.GetMessage("ID_READY");
		}
		
		private void mnuWeb_Click(object sender, System.EventArgs e)
		{
			// Starts _defaultBrowser through the shell, with the web site from the config as its
			// command line.
			String cmd = _defaultBrowser;
			String args = _objConfig.GetWebSite();
			Process p = new Process();
			p.StartInfo.FileName = cmd;
			p.StartInfo.Arguments = args;
			p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			p.StartInfo.UseShellExecute = true;
			p.Start();
			StatusBar.Text = AppUtil.GetMessage("ID_READY"); 
		}

		/// <summary>
		/// Opening a top-level menu clears the status bar; selecting one of its items then shows
		/// that item's hint.
		/// </summary>
		private void mnuHelp_Select(object sender, System.EventArgs e)
		{
			ClearStatusbar();
		}

		private void mnuTools_Select(object sender, System.EventArgs e)
		{
			ClearStatusbar();
		}

		private void mnuPattern_Select(object sender, System.EventArgs e)
		{
			ClearStatusbar();
		}

		private void mnuEdit_Select(object sender, System.EventArgs e)
		{
			ClearStatusbar();
		}

		private void mnuFile_Select(object sender, System.EventArgs e)
		{
			ClearStatusbar();
		}
		
		private void mnuWeb_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_HELP_WEB");
		}
		
		private void mnuTORNEVANHelp_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_HELP_F1");
		}

		private void mnuAbout_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_HELP_ABOUT");
		}

		private void mnuOptions_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_TOOLS_OPTION");
		}

		private void mnuModify_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_PATTERN_MODIFY");
		}

		private void mnuInsert_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_PATTERN_INSERT");
		}

		private void mnuPaste_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_EDIT_PASTE");
		}

		private void mnuCopy_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_EDIT_COPY");
		}

		private void mnuCut_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_EDIT_CUT");
		}

		private void mnuExit_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_EXIT");
		}
		
		private void mnuRecentProjects_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_RECENT_PROJECTS");
		}
				
		private void mnuSaveProjectAs_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_SAVE_AS");
		}

		private void mnuSave_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_SAVE");
		}
		
		private void mnuCloseProject_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_CLOSE");
		}
		
		private void mnuOpenProject_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_OPEN");
		}
		
		private void mnuNewProject_Select(object sender, System.EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_FILE_NEW");
		}
		
		private void ClearStatusbar()
		{
			StatusBar.Text = "";
		}
		#endregion

		/// <summary>
		/// Shows the reason and returns true when a project with this name cannot be created at
		/// path. That is when the project file already exists (ERR_NP_PROJECT_CREATE1), or when the
		/// project folder exists and holds any subfolder or file (ERR_NP_PROJECT_CREATE2). A
		/// missing or empty folder returns false.
		/// </summary>
		public bool IsExists(string project, string path)
		{
			bool retVal = false; 
			// Example: project Shop and path D:\Data give the folder D:\Data\Shop\ and the file
			// D:\Data\Shop\Shop plus the extension text, the same path CreateProject builds.
			string prjFolder = path + @"\" + project + @"\";
			string prjFile = prjFolder + project + AppUtil.GetMessage("ID_MF_PROJECT_EXTN");
			if(File.Exists(prjFile))
			{
				MessageBox.Show(AppUtil.GetMessage("ERR_NP_PROJECT_CREATE1"),
					AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				retVal = true;
			}
			else if(Directory.Exists(prjFolder))
			{
				DirectoryInfo directory = new DirectoryInfo(prjFolder);
				if(directory.GetDirectories().Length > 0)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_NP_PROJECT_CREATE2"),
						AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					retVal = true;
				}
				else if(directory.GetFiles("*.*").Length > 0)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_NP_PROJECT_CREATE2"),
						AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					retVal = true;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Rebuilds the submenu from scratch and skips entries past ProjectCount, so with
		/// ProjectCount 3 a list of five shows its first three; each item's text is the full
		/// project path.
		/// </summary>
		public void LoadRecentProjectMenu(ArrayList list)
		{
			this.mnuRecentProjects.MenuItems.Clear();
			int count = 0;
			foreach(RecentProject recentProject in list)
			{
				if(count < this.GetConfig().ProjectCount)
				{
					MenuItem menuItem = AddMenuItem(recentProject.Path);
					this.mnuRecentProjects.MenuItems.Add(menuItem);
				}
				count++;
			}
		}

		private MenuItem AddMenuItem(string title)
		{
			MenuItem menuItem = new MenuItem(title);
			menuItem.Click += new EventHandler(menuItemDynamicMenu_Click);
			menuItem.OwnerDraw = false;
			menuItem.DrawItem += new DrawItemEventHandler(menuItemDynamicMenu_DrawItem);
			menuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(menuItemDynamicMenu_MeasureItem);
			menuItem.Select+=new EventHandler(menu_Select);
			return menuItem;
		}
		private void menu_Select(object sender,EventArgs e)
		{
			StatusBar.Text = AppUtil.GetMessage("ID_MF_RECENT_FILE"); 
		}

		private void menuItemDynamicMenu_Click(object sender, EventArgs e)
		{
			MenuItem clickedMenu = (MenuItem) sender;
			// Choosing the project that is already open does nothing; the comparison is ordinal
			// and case-sensitive.
			if(!_projectFile.Equals(clickedMenu.Text))
			{
				this.LoadProject(clickedMenu.Text, true);
			}
		}

		/// <summary>
		/// Tests State against exact combinations. Selected, alone or with NoAccelerator, is
		/// highlighted; None or NoAccelerator alone is drawn plainly; any other combination draws
		/// nothing.
		/// </summary>
		private void menuItemDynamicMenu_DrawItem(object sender, DrawItemEventArgs e)
		{
			if(e.State.Equals(DrawItemState.NoAccelerator | DrawItemState.Selected))
			{
				HighlightMenuItem(e);
				return;
			}
			if(e.State.Equals(DrawItemState.Selected))
			{
				HighlightMenuItem(e); 
				return;
			}
			if(e.State.Equals(DrawItemState.NoAccelerator))
			{
				DisplayMenuItem(sender, e); 
				return;
			}
			if(e.State.Equals(DrawItemState.None))
			{
				DisplayMenuItem(sender, e); 
				return;
			}
		}

		/// <summary>
		/// Paints the item white, then a strip 18 pixels wide in a fixed colour at the left edge,
		/// then the text in black starting 20 pixels in.
		/// </summary>
		private void DisplayMenuItem(object sender, DrawItemEventArgs e)
		{
			Pen p = new Pen(Color.White, 1f); 
			e.Graphics.DrawRectangle(p, e.Bounds); 

			SolidBrush sb = new SolidBrush(Color.White);
			e.Graphics.FillRectangle(sb, e.Bounds); 

			MenuItem m = (MenuItem) sender; 
			Rectangle r = e.Bounds; 
			SolidBrush s = new SolidBrush(Color.Black); 
			RectangleF rf = new RectangleF(e.Bounds.Left + 20, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);

			SolidBrush sr = new SolidBrush(Color.FromArgb(236, 233, 216));
			e.Graphics.FillRectangle(sr, r.Left, r.Top, 18, r.Bottom); 

			e.Graphics.DrawString(m.Text, e.Font, s, rf); 
		}

		/// <summary>
		/// Draws a black border and a translucent fill (alpha 40 of 255) over the bounds; no text
		/// is drawn in this state.
		/// </summary>
		private void HighlightMenuItem(DrawItemEventArgs e)
		{
			Pen p = new Pen(Color.Black, 1f); 
			e.Graphics.DrawRectangle(p, e.Bounds); 

			SolidBrush sb = new SolidBrush(Color.FromArgb(40, 10, 10, 255)); 
			e.Graphics.FillRectangle(sb, e.Bounds); 
		}

		/// <summary>
		/// Uses a fixed height of 20 pixels and takes the width from the text measured in the
		/// form's font.
		/// </summary>
		private void menuItemDynamicMenu_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem m = (MenuItem) sender; 
			e.ItemHeight = 20; 
			SizeF sf; 
			sf = new SizeF();
			sf = e.Graphics.MeasureString(m.Text, this.Font); 
			e.ItemWidth = (int) sf.Width; 
		} 

		public enum SortOrder
		{
			Asc,
			Desc
		}

		/// <summary>
		/// Sorts the given list in place, newest Date first, and returns the same instance.
		/// </summary>
		public ArrayList GetSortedList(ArrayList list)
		{
			list.Sort(new MainForm.Sort(SortOrder.Desc));
			return list;
		}

		/// <summary>
		/// Compares entries by RecentProject.Date. Desc swaps the arguments so later dates sort
		/// first, and any other value behaves like Desc. An item that is not a RecentProject throws
		/// InvalidCastException.
		/// </summary>
		private class Sort : System.Collections.IComparer
		{
			MainForm.SortOrder _type;
			public Sort(MainForm.SortOrder type)
			{
				this._type = type;
			}

			public int Compare(object x, object y)
			{
				switch(_type)
				{
					case SortOrder.Asc:
						return ((RecentProject) x).Date.CompareTo(((RecentProject) y).Date);
					case SortOrder.Desc:
						return ((RecentProject) y).Date.CompareTo(((RecentProject) x).Date);
					default:
						return ((RecentProject) y).Date.CompareTo(((RecentProject) x).Date);
				}
			}

		}

        /// <summary>
        /// Override for the WndProc
        /// Checks for the WM_DEVICECHANGE, DBT_DEVICEARRIVAL, DBT_DEVICEREMOVECOMPLETE, DBT_DEVNODES_CHANGED messages
        /// Calls the forms Notify method and executes forms implementation of the Notify
        /// </summary>
        /// <param name="m">Current Message</param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {

            switch (m.Msg)
            {
                // Every device-change message returns here without reaching base.WndProc; only the
                // arrival, remove-complete and node-changed codes notify the page.
                case WM_DEVICECHANGE:
                    if ((int)m.WParam == DBT_DEVICEARRIVAL || (int)m.WParam == DBT_DEVICEREMOVECOMPLETE ||
                        (int)m.WParam == DBT_DEVNODES_CHANGED)
                        NotifyDeviceChange();
                    return;

                // block restore requests while maximized
                case 0x0112:
                    // WParam 61730 is always dropped, and 61728 is dropped unless the window is
                    // minimized; other values of this message go on to base.WndProc.
                    IntPtr sc = m.WParam;
                    if (sc.ToInt32() == 61730)
                    {
                        return;
                    }
                    else
                    {
                        if (WindowState != FormWindowState.Minimized)
                        {
                            if (m.WParam.ToInt32() == 61728)
                            {
                                return;
                            }
                        }
                    }
                    break;

            }
            base.WndProc(ref m);
        }
        
        
        /// <summary>
        /// Passes notification of Device change to the active forms Notify handler
        /// </summary>
        private void NotifyDeviceChange()
        {
            // Only DeviceAccess, OriginalCM and OriginalBGM pages receive the call; other pages,
            // or no page, ignore it.
            if (_activeForm == null) return;
            if (_activeForm is DeviceAccess || _activeForm is OriginalCM || _activeForm is OriginalBGM)
            {
                PassDeviceChangeNotification ntf = new PassDeviceChangeNotification(_activeForm.DeviceChanged);
                // WndProc runs on the UI thread, so Invoke calls DeviceChanged synchronously
                // before the message returns.
                this.Invoke(ntf);
            }
        }
        /// <summary>
        /// Function to set the current handle of the main application window window
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Read after base.OnHandleCreated, when the handle exists. This runs again if the
            // handle is recreated and writes the new value; a failed write is logged and shown but
            // does not stop the window.
            IntPtr h = this.Handle;
            try
            {
                lock (this)
                {
                    StartupObject.sharedMemory.WriteHandle(h);
                }
            }
            catch (Exception exception)
            {
                ErrorLog.Write(LogType.FILE, exception);
                ErrorLog.Show(LogType.FILE, exception);
            }
        }

        /// <summary>
        /// Shows or hides the Pattern menu together with Insert and Modify, through the recursive
        /// Show and Hide overloads.
        /// </summary>
        public void IsPatternShow(bool flag)
        {
            if (flag)
            {
                this.Show(this.mnuPattern);
            }
            else
            {
                this.Hide(this.mnuPattern);
            }
        }

        public void ModifyPatternMenuText(string newName)
        {
            // A null or empty name leaves the current caption unchanged.
            if (newName == null)
                return;
            if (newName.Length == 0)
                return;
            this.mnuPattern.Text = newName;
            return;
        }

        public void EnableInsertMenu(bool blEnable)
        {
            this.mnuInsert.Enabled = blEnable;
        }

        /// <summary>
        /// Disabling greys only the direct children and leaves File itself enabled. Enabling turns
        /// on File and its direct children, which re-enables Export but not the CSV entry under it.
        /// </summary>
        public void DisableFileMenu(bool flag)
        {
            if (flag)
            {
                DisableChildMenu(this.mnuFile);
            }
            else
            {
                EnableChildMenu(this.mnuFile);
            }
        }

        /// <summary>
        /// Also sets the Cut, Copy and Paste toolbar buttons to match, leaving Save as it is.
        /// </summary>
        public void DisableEditMenu(bool flag)
        {
            if (flag)
            {
                DisableChildMenu(this.mnuEdit);
                EnableEditToolbarButtons(false);
            }
            else
            {
                EnableChildMenu(this.mnuEdit);
                EnableEditToolbarButtons(true);
            }
        }

        public void DisableToolsMenu(bool flag)
        {
            if (flag)
            {
                DisableChildMenu(this.mnuTools);
            }
            else
            {
                EnableChildMenu(this.mnuTools);
            }
        }

        /// <summary>
        /// Acts on every button, so enabling also turns on Paste and Save whatever the page's
        /// state.
        /// </summary>
        public void DisableToolbar(bool flag)
        {
            if (flag)
            {
                Disable(this.tlbActions);
            }
            else
            {
                Enable(this.tlbActions);
            }
        }

        /// <summary>
        /// True enables Export and CSV; false greys only CSV and leaves Export itself enabled.
        /// </summary>
        public void IsExportCSV(bool flag)
        {
            if (flag)
            {
                EnableChildMenu(this.mnuExport);
            }
            else
            {
                DisableChildMenu(this.mnuExport);
            }
        }

        /// <summary>
        /// disables menu items
        /// </summary>
        /// <param name="menu"></param>
        private void DisableChildMenu(MenuItem menu)
        {
            // One level only: grandchildren keep their state, and the parent menu is not disabled.
            foreach (MenuItem childMenu in menu.MenuItems)
            {
                Disable(childMenu);
                childMenu.Enabled = false;
            }
        }

        private void Disable(MenuItem menu)
        {
            menu.Enabled = false;
        }

        /// <summary>
        /// enables menu items
        /// </summary>
        /// <param name="menu"></param>
        private void EnableChildMenu(MenuItem menu)
        {
            menu.Enabled = true;
            foreach (MenuItem childMenu in menu.MenuItems)
            {
                Enable(childMenu);
                childMenu.Enabled = true;
            }
        }

        private void Enable(MenuItem menu)
        {
            menu.Enabled = true;
        }

        private void Show(MenuItem menu)
        {
            menu.Visible = true;
            // Recurses through every level of submenus, so Show and Hide reach items at any depth.
            foreach (MenuItem childMenu in menu.MenuItems)
            {
                Show(childMenu);
                childMenu.Visible = true;
            }
        }

        private void Hide(MenuItem menu)
        {
            menu.Visible = false;
            foreach (MenuItem childMenu in menu.MenuItems)
            {
                Hide(childMenu);
                childMenu.Visible = false;
            }
        }

        private void Disable(ToolBar toolbar)
        {
            if (toolbar != null)
            {
                // Disables each button; the ToolBar control itself stays enabled.
                foreach (ToolBarButton toolbarbutton in toolbar.Buttons)
                {
                    toolbarbutton.Enabled = false;
                }
            }
        }

        private void Enable(ToolBar toolbar)
        {
            if (toolbar != null)
            {
                foreach (ToolBarButton toolbarbutton in toolbar.Buttons)
                {
                    toolbarbutton.Enabled = true;
                }
            }
        }

        private void Disable(ToolBarButton btn)
        {
            if (btn != null)
            {
                btn.Enabled = false;
            }
        }

        private void Enable(ToolBarButton btn)
        {
            if (btn != null)
            {
                btn.Enabled = true;
            }
        }

        private void Show(ToolBarButton btn)
        {
            if (btn != null)
            {
                btn.Visible = true;
            }
        }

        private void Hide(ToolBarButton btn)
        {
            if (btn != null)
            {
                btn.Visible = false;
            }
        }

        /// <summary>
        /// Recursively disables every descendant control, but not ctrl itself. Overload resolution
        /// picks the ToolBar and MenuItem versions for those types, so this one handles other
        /// controls.
        /// </summary>
        private void Disable(Control ctrl)
        {
            if (ctrl != null)
            {
                foreach (Control childControl in ctrl.Controls)
                {
                    Disable(childControl);
                    childControl.Enabled = false;
                }
            }
        }

        public void EnableEditToolbarButtons(bool enable)
        {
            if (enable)
            {
                Enable(this.tbtnCopy);
                Enable(this.tbtnCut);
                Enable(this.tbtnPaste);
            }
            else
            {
                Disable(this.tbtnCopy);
                Disable(this.tbtnCut);
                Disable(this.tbtnPaste);
            }
        }

        /// <summary>
        /// flag to indent the extended Experimental features
        /// </summary>
        private bool isExtended = false;
	}
}
