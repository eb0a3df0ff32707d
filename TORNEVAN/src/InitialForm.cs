/*
 * Start page that lists the projects found in the working directory in a grid and lets the user
 * open, create or delete them. InitialForm_Load reads the recent-project list from the main form's
 * config, but LoadRecentProjects builds the grid rows from GetAllProjects, a fresh folder scan
 * ordered through the main form's GetSortedList. The config list only feeds the main form's
 * recent-project menu. Row 0 of the grid is a header, so data row i shows sorted entry i-1.
 * Opening goes through the main form's LoadProject, either from a name cell's click or from the
 * context menu.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using FileManager;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ErrorLogger;
using SourceGrid2.Selection;
using SourceGrid2.BehaviorModels;

namespace TORNEVAN
{
  /// <summary>
  /// Start page listing the projects of the working directory.
  /// </summary>
  public class InitialForm : System.Windows.Forms.Form
  {
    #region class
    /// <summary>
    /// Grid link cell that shows a project name and keeps the .prj path, so a click on the name
    /// loads that project.
    /// </summary>
    public class CellLinkSample : SourceGrid2.Cells.Real.Link
    {
      #region var

      private string _projectName;
      private string _projectPath;
      #endregion var
      #region ctor

      public CellLinkSample(string name, string path) : base(name)
      {       
        _projectName = name;
        _projectPath = path;        
      }
      #endregion ctor
      #region method

      public override void OnClick(SourceGrid2.PositionEventArgs e)
      {
        // The grid's own click handling runs first; a cell built with an empty path then loads
        // nothing.
        base.OnClick(e);

        if(_projectPath.Length> 0)
        {          
          AppUtil.GetMainForm().LoadProject(_projectPath, true);   
        }
      }
      #endregion method
    }
    #endregion class
    #region Declaration

    /// <summary>
    /// Arguments for the user32 calls in DisableMaximizeBox: the SC_ values are system-menu
    /// commands removed with DeleteMenu, GWL_STYLE selects the window style, and WS_MAXIMIZEBOX is
    /// the style bit that is cleared.
    /// </summary>
    private const int SC_MAXIMIZE = 0xF030;
    private const int SC_MOVE = 0xF010;
    private const int MF_BYCOMMAND = 0x00000000;
    private const int GWL_STYLE = (-16), WS_MAXIMIZEBOX = 0x10000;
    #endregion Declaration
    #region constructor and destructor

    /// <summary>
    /// Builds only the designer controls; the grid is filled later in InitialForm_Load.
    /// </summary>
    public InitialForm(Framework.Controls.Frame objFrame)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

    }
    #endregion


    #region "Win32 API Declaration"

    /// <summary>
    /// user32 entry points used by DisableMaximizeBox; menu handles are carried here as int.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    static extern int GetSystemMenu(IntPtr hWnd, int revert);

    [DllImport("user32.dll", SetLastError = true)]
    static extern int DeleteMenu(int menu, int ideItem, int enable);

    [DllImport("user32.dll", SetLastError = true)]
    static extern int GetWindowLong(IntPtr hWnd, int index);

    [DllImport("user32.dll", SetLastError = true)]
    static extern int SetWindowLong(IntPtr hWnd, int index, int newLong);

    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

#region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitialForm));
      this.lblPADA600 = new System.Windows.Forms.Label();
      this.lnkRegister = new System.Windows.Forms.LinkLabel();
      this.btnNewProject = new System.Windows.Forms.Button();
      this.btnOpenProject = new System.Windows.Forms.Button();
      this.lblExistingProject = new System.Windows.Forms.Label();
      this.picBarDesign = new System.Windows.Forms.PictureBox();
      this.grdRecentProject = new SourceGrid2.Grid();
      this.mnuRecent = new System.Windows.Forms.ContextMenu();
      this.mnuOpen = new System.Windows.Forms.MenuItem();
      this.mnuDel = new System.Windows.Forms.MenuItem();
      this.lblOpenCaption = new System.Windows.Forms.Label();
      this.lblNewProjectCaption = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.picBarDesign)).BeginInit();
      this.SuspendLayout();
      // 
      // lblPADA600
      // 
      resources.ApplyResources(this.lblPADA600, "lblPADA600");
      this.lblPADA600.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblPADA600.Name = "lblPADA600";
      // 
      // lnkRegister
      // 
      resources.ApplyResources(this.lnkRegister, "lnkRegister");
      this.lnkRegister.Cursor = System.Windows.Forms.Cursors.Hand;
      this.lnkRegister.Name = "lnkRegister";
      this.lnkRegister.TabStop = true;
      // 
      // btnNewProject
      // 
      resources.ApplyResources(this.btnNewProject, "btnNewProject");
      this.btnNewProject.BackColor = System.Drawing.Color.LightYellow;
      this.btnNewProject.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnNewProject.ForeColor = System.Drawing.Color.MediumBlue;
      this.btnNewProject.Name = "btnNewProject";
      this.btnNewProject.UseVisualStyleBackColor = false;
      this.btnNewProject.Click += new System.EventHandler(this.btnNewProject_Click);
      // 
      // btnOpenProject
      // 
      resources.ApplyResources(this.btnOpenProject, "btnOpenProject");
      this.btnOpenProject.BackColor = System.Drawing.Color.LightYellow;
      this.btnOpenProject.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnOpenProject.ForeColor = System.Drawing.Color.MediumBlue;
      this.btnOpenProject.Name = "btnOpenProject";
      this.btnOpenProject.UseVisualStyleBackColor = false;
      this.btnOpenProject.Click += new System.EventHandler(this.btnOpenProject_Click);
      // 
      // lblExistingProject
      // 
      resources.ApplyResources(this.lblExistingProject, "lblExistingProject");
      this.lblExistingProject.BackColor = System.Drawing.Color.CornflowerBlue;
      this.lblExistingProject.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblExistingProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.lblExistingProject.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.lblExistingProject.Name = "lblExistingProject";
      // 
      // picBarDesign
      // 
      resources.ApplyResources(this.picBarDesign, "picBarDesign");
      this.picBarDesign.Name = "picBarDesign";
      this.picBarDesign.TabStop = false;
      // 
      // grdRecentProject
      // 
      resources.ApplyResources(this.grdRecentProject, "grdRecentProject");
      this.grdRecentProject.AutoSizeMinHeight = 10;
      this.grdRecentProject.AutoSizeMinWidth = 10;
      this.grdRecentProject.AutoStretchColumnsToFitWidth = true;
      this.grdRecentProject.AutoStretchRowsToFitHeight = true;
      this.grdRecentProject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.grdRecentProject.ContextMenu = this.mnuRecent;
      this.grdRecentProject.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
      this.grdRecentProject.CustomSort = false;
      this.grdRecentProject.FocusStyle = SourceGrid2.FocusStyle.None;
      this.grdRecentProject.GridToolTipActive = true;
      this.grdRecentProject.Name = "grdRecentProject";
      this.grdRecentProject.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
      // 
      // mnuRecent
      // 
      this.mnuRecent.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuOpen,
            this.mnuDel});
      resources.ApplyResources(this.mnuRecent, "mnuRecent");
      // 
      // mnuOpen
      // 
      resources.ApplyResources(this.mnuOpen, "mnuOpen");
      this.mnuOpen.Index = 0;
      this.mnuOpen.Click += new System.EventHandler(this.menuOpen_Click);
      // 
      // mnuDel
      // 
      resources.ApplyResources(this.mnuDel, "mnuDel");
      this.mnuDel.Index = 1;
      this.mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
      // 
      // lblOpenCaption
      // 
      resources.ApplyResources(this.lblOpenCaption, "lblOpenCaption");
      this.lblOpenCaption.Name = "lblOpenCaption";
      // 
      // lblNewProjectCaption
      // 
      resources.ApplyResources(this.lblNewProjectCaption, "lblNewProjectCaption");
      this.lblNewProjectCaption.Name = "lblNewProjectCaption";
      // 
      // InitialForm
      // 
      resources.ApplyResources(this, "$this");
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.lblNewProjectCaption);
      this.Controls.Add(this.lblOpenCaption);
      this.Controls.Add(this.grdRecentProject);
      this.Controls.Add(this.picBarDesign);
      this.Controls.Add(this.btnOpenProject);
      this.Controls.Add(this.btnNewProject);
      this.Controls.Add(this.lnkRegister);
      this.Controls.Add(this.lblExistingProject);
      this.Controls.Add(this.lblPADA600);
      this.Cursor = System.Windows.Forms.Cursors.Default;
      this.Name = "InitialForm";
      this.Load += new System.EventHandler(this.InitialForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.picBarDesign)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

 	#endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblPADA600;
    private System.Windows.Forms.LinkLabel lnkRegister;
    private System.Windows.Forms.Button btnNewProject;
    private System.Windows.Forms.Button btnOpenProject;
    private System.Windows.Forms.Label lblExistingProject;
    private System.Windows.Forms.PictureBox picBarDesign;
    private System.Windows.Forms.ContextMenu mnuRecent;
    private System.Windows.Forms.MenuItem mnuDel;
    private System.Windows.Forms.MenuItem mnuOpen;
    private System.Windows.Forms.Label lblOpenCaption;
    private System.Windows.Forms.Label lblNewProjectCaption;
    /// <summary>
    /// Header row 0 has the columns name, path and modified date; each data row follows the order
    /// of the sorted folder scan.
    /// </summary>
    private SourceGrid2.Grid grdRecentProject;

    #region Eventhandler

    /// <summary>
    /// Sets the busy status text, styles the form and fills the grid. If anything throws, the error
    /// is logged to file and shown, and the ready text is never set.
    /// </summary>
    private void InitialForm_Load(object sender, System.EventArgs e)
    {
      try
      {
        AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_BUSY");

        AutoScroll = true;
        BackColor = Color.FromArgb(231, 237, 246);
        // This list comes from the config, not from the folder scan; LoadRecentProjects uses it
        // only for the main form's menu.
        ArrayList list = AppUtil.GetMainForm().GetConfig().GetRecentProjects();        
        LoadRecentProjects(list);      

        AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OCM_READY");
      }
      catch (Exception ex)
      {
        ErrorLog.Write(LogType.FILE, ex);
        ErrorLog.Show(LogType.FILE, ex);
        return;
      }
    }

    /// <summary>
    /// Rebuilds the whole grid on every call, including after a delete. The grid takes 75% of the
    /// form's width, and its columns take 15%, 75% and 10% of the grid's width.
    /// </summary>
    private void LoadRecentProjects (ArrayList list)
    {
      /* default size of grid columns */
      grdRecentProject.AutoStretchColumnsToFitWidth = false;
      grdRecentProject.AutoStretchRowsToFitHeight = false;
      grdRecentProject.Selection.SelectionMode = SourceGrid2.GridSelectionMode.Row;
      grdRecentProject.Selection.EnableMultiSelection = false;
      // Example: a form 1000 wide gives (1000 / 100f) * 75 = 750.
      grdRecentProject.Width = (int)(((Width) / 100f) * 75);      
      lblExistingProject.Width = 1020;
      grdRecentProject.Refresh();
      
      // The grid shows sortedlist in whatever order it holds after this call. menuOpen_Click maps
      // rows back to projects by repeating the scan and this call.
      ArrayList sortedlist = GetAllProjects();
      AppUtil.GetMainForm().GetSortedList(sortedlist);

      // One extra row for the header; an empty scan leaves only the header.
      grdRecentProject.RowsCount = sortedlist.Count + 1;
      grdRecentProject.ColumnsCount = 3;
      grdRecentProject.FixedRows = 1;

      grdRecentProject.BackColor = BackColor;

      SourceGrid2.VisualModels.Common linkStyle = (SourceGrid2.VisualModels.Common)SourceGrid2.VisualModels.Common.LinkStyle.Clone(false);
      linkStyle.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      SourceGrid2.VisualModels.Common headerStyle = new SourceGrid2.VisualModels.Common();
      headerStyle.BackColor = Color.SteelBlue;
      headerStyle.ForeColor = Color.White;
      headerStyle.Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8, FontStyle.Bold);
      headerStyle.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;

      SourceGrid2.BehaviorModels.Resize resize = new SourceGrid2.BehaviorModels.Resize(SourceGrid2.CellResizeMode.Height);
      SourceGrid2.BehaviorModels.Unselectable unselectable = new SourceGrid2.BehaviorModels.Unselectable();
    
      SourceGrid2.BehaviorModels.ColumnHeader headerContr = new SourceGrid2.BehaviorModels.ColumnHeader(false,
        null,
        null,
        resize,
        null,
        unselectable);

      // 20 is Vertical Scroll Bar width
      int vscrollbarwidth = 0;

      //fixed the width of the fixed columns
        grdRecentProject.Columns[0].Width = (int)(((grdRecentProject.Width - vscrollbarwidth) / 100f) * 15);
        // Example: a grid 750 wide with no scroll bar gives (int)112.5 = 112, (int)562.5 = 562 and
        // 75.
        grdRecentProject.Columns[1].Width = (int)(((grdRecentProject.Width - vscrollbarwidth) / 100f) * 75);
        grdRecentProject.Columns[2].Width = (int)(((grdRecentProject.Width - vscrollbarwidth) / 100f) * 10);

      //****************************************
      //Header
      //****************************************
      int i = 0;

      // Header cells share one resize behavior and one unselectable behavior, so header rows can
      // be resized in height but not selected.
      grdRecentProject[i, 0] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_MF_PROJECT_NAME"), null, (SourceGrid2.VisualModels.IVisualModel)headerStyle);
      grdRecentProject[i, 0].Behaviors.Add(resize);
      grdRecentProject[i, 0].Behaviors.Add(unselectable);

      grdRecentProject[i, 1] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_MF_PROJECT_PATH"), null, (SourceGrid2.VisualModels.IVisualModel)headerStyle);
      grdRecentProject[i, 1].Behaviors.Add(resize);
      grdRecentProject[i, 1].Behaviors.Add(unselectable);

      grdRecentProject[i, 2] = new SourceGrid2.Cells.Real.Cell(AppUtil.GetMessage("ID_MF_PROJECT_MODIFIED"), null, (SourceGrid2.VisualModels.IVisualModel)headerStyle);
      grdRecentProject[i, 2].Behaviors.Add(resize);
      grdRecentProject[i, 2].Behaviors.Add(unselectable);
      i++;
      for(int j = 0; j < sortedlist.Count; j++)
      {
        // The name cell carries the .prj path, which makes the name clickable to open the project.
        CellLinkSample cell = new CellLinkSample (((RecentProject)sortedlist[j]).Name, ((RecentProject)sortedlist[j]).Path);
        cell.VisualModel = linkStyle;
        
        grdRecentProject[i, 0] = cell;        

        SourceGrid2.Cells.Real.Cell cell3 = new SourceGrid2.Cells.Real.Cell(((RecentProject)sortedlist[j]).Path);
        cell3.ToolTipText = ((RecentProject)sortedlist[j]).Path;
        grdRecentProject[i, 1] = cell3;

 				grdRecentProject[i, 2] = new SourceGrid2.Cells.Real.Cell(((RecentProject)sortedlist[j]).Date.ToShortDateString());

        // Once the rows are taller than the grid, 20 pixels are kept for a vertical scroll bar and
        // the widths are computed again. Example: 750 gives 109, 547 and 73. The check repeats for
        // each later row but gives the same values.
        if(grdRecentProject.Height < grdRecentProject.Rows.Count * grdRecentProject.Rows[0].Height)
        {
          vscrollbarwidth = 20;
          //fixed the width of the fixed columns
          grdRecentProject.Columns[0].Width = (int)(((grdRecentProject.Width - vscrollbarwidth) / 100f) * 15);
          grdRecentProject.Columns[1].Width = (int)(((grdRecentProject.Width - vscrollbarwidth) / 100f) * 75);
          grdRecentProject.Columns[2].Width = (int)(((grdRecentProject.Width - vscrollbarwidth) / 100f) * 10);
        }

        i++;
      }

      // Fixes the height to 21 rows, room for the header plus 20 entries. This runs after the
      // loop, so the scroll-bar check above compared against the height the grid had before.
      grdRecentProject.Height = grdRecentProject.Rows[0].Height * 21;

      Size vscrollsize = new Size(grdRecentProject.Height, 20);
      grdRecentProject.AutoScrollMargin = vscrollsize;           

      // Selects the first data row. With no projects, both context-menu items (open and delete)
      // are disabled.
      if (grdRecentProject.RowsCount > 1)
        grdRecentProject.Rows[1].Select = true; //la primera es el header
      else
      {
       mnuRecent.MenuItems[0].Enabled = false;
        mnuRecent.MenuItems[1].Enabled = false;
      }

      // The recent menu is built from the config list, whatever the scan found.
      AppUtil.GetMainForm().LoadRecentProjectMenu(list);

      // With no recent entries, item 7 of the main menu's first menu is disabled.
      if(list.Count == 0)
        {
        AppUtil.GetMainForm().Menu.MenuItems[0].MenuItems[7].Enabled = false;
      }
    }

    /// <summary>
    /// Shows the new-project dialog modally; any exception is logged to file and shown.
    /// </summary>
    private void btnNewProject_Click(object sender, System.EventArgs e)
    {
      try
      {
        NewProject form = new NewProject();
        form.ShowDialog(this);
      }
      catch (Exception ex)
      {
        ErrorLog.Write(LogType.FILE, ex);
        ErrorLog.Show(LogType.FILE, ex);
        return;
      }
    }

    /// <summary>
    /// Starts in the working directory. RestoreDirectory puts the process's current directory back
    /// after the dialog closes. Cancelling loads nothing.
    /// </summary>
    private void btnOpenProject_Click(object sender, System.EventArgs e)
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.Title = AppUtil.GetMessage("ID_MF_OPEN_PROJECT_TITLE");
      openFileDialog.InitialDirectory = AppUtil.GetFolderSettings().DA600WorkingDir;
      openFileDialog.RestoreDirectory = true;
      openFileDialog.Filter = AppUtil.GetMessage("ID_MF_PROJECT_FILTER");
      
      if (openFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        AppUtil.GetMainForm().LoadProject(openFileDialog.FileName, true);        
      }
    }

    #endregion Eventhandler

    /// <summary>
    /// Expects each immediate subfolder to hold a file named after the folder plus ".prj". A folder
    /// is skipped when that file fails to open, either by returning false or by throwing
    /// FileException, which is logged. Any other exception, such as a missing working directory,
    /// reaches the caller. The date shown is the folder's last write time.
    /// </summary>
    private ArrayList GetAllProjects()
    {
      ArrayList list = new ArrayList();
      DirectoryInfo rootdir = new DirectoryInfo(AppUtil.GetFolderSettings().DA600WorkingDir);
      DirectoryInfo[] projectdirs = rootdir.GetDirectories();

      foreach(DirectoryInfo dir in projectdirs)
      {
        FileInfo fileinfo = new FileInfo(dir.FullName + "\\" + dir.Name + ".prj");

        ProjectFile pf = new PADA600ProjectFile();

        try
        {
          if(!pf.Open(fileinfo.FullName))
            continue;
        }
        catch (FileException fe)
        {
          ErrorLog.Write(LogType.FILE, fe);
          continue;
        }

        RecentProject project = new RecentProject();

        project.Name = pf.ProjectName;
        project.Path = fileinfo.FullName;
        project.Date = dir.LastWriteTime;

        if(!project.Equals(null))
          list.Add(project);
        
        pf = null;
      }

      return list;
    }

    /// <summary>
    /// Asks for confirmation using the selected row's path. It then deletes the folder named by the
    /// row's name cell under the working directory, removes the matching recent entry and takes the
    /// row out of the grid. With no row selected, SelectedRows[0] throws and the catch below shows
    /// and logs the error.
    /// </summary>
    private void mnuDel_Click(object sender, System.EventArgs e)
    {
      try
      {         
        DialogResult delRecentProject = MessageBox.Show(string.Format(AppUtil.GetMessage("MSG_CONFIRM_PRJ_DEL"), grdRecentProject[grdRecentProject.Selection.SelectedRows[0].Index, 1].DisplayText), AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (delRecentProject == System.Windows.Forms.DialogResult.No)
        {
          return;
        }

        int index = grdRecentProject.Selection.SelectedRows[0].Index;

        string path = AppUtil.GetFolderSettings().DA600WorkingDir;
        path +=  "\\" + grdRecentProject[index, 0];

        if(Directory.Exists(path))
        {
          ArrayList  projectList = AppUtil.GetConfig().GetRecentProjects();                    

          // Paths are compared in upper case, so a difference only in letter case still matches.
          // LoadRecentProjects rescans before the folder is deleted, so the rebuilt grid still
          // lists this project until the row removal further down.
          String targetPath = (path + "\\" + grdRecentProject[index, 0] + ".prj").ToUpper();
          for(int i=0; i < projectList.Count;i++)
          {
            String entryPath = ((RecentProject)projectList[i]).Path.ToUpper();
      
            if(targetPath.Equals(entryPath))
            {              
              projectList.RemoveAt(i);
              AppUtil.GetConfig().SetRecentProjects(projectList);
              LoadRecentProjects(projectList);
              break;
            }
          }

          try
          {
            // Deletes recursively. If this fails, a message is shown and the method returns before
            // the grid row is removed, although the recent entry has already been dropped.
            Directory.Delete(path, true);
          }
          catch
          {
            MessageBox.Show(AppUtil.GetMessage("MSG_PRJ_NO_DEL"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
          }
        }
        else
        {
          // A missing folder only gets a message; its row is still removed below.
          MessageBox.Show(AppUtil.GetMessage("MSG_NO_PRJ"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // Moves the selection to the row that took the deleted row's place, or to the new last
        // row. Example: header plus two rows, delete row 2 gives a count of 2, so index 1 is
        // selected. Deleting the only data row gives index 0, the header, so nothing is selected
        // and both menu items are disabled.
        grdRecentProject.Rows.Remove(index);
        grdRecentProject.Selection.Clear();

        if(index == grdRecentProject.RowsCount)
          index--;

        if(index != 0)
          grdRecentProject.Rows[index].Select = true;

        if(grdRecentProject.RowsCount < 2)
		    {
          mnuRecent.MenuItems[0].Enabled = false;
          mnuRecent.MenuItems[1].Enabled = false;
        }        
      }
      catch(Exception ex)
      {
        ErrorLog.Show(LogType.FILE, ex);
        ErrorLog.Write(LogType.FILE, ex);
      }
    }

    /// <summary>
    /// Opens the selected row's project. If folders changed since the grid was built, the new scan
    /// may be shorter, and a row past its end gets an error message instead.
    /// </summary>
    private void menuOpen_Click(object sender, System.EventArgs e)
    {
      try
      {
        int index = grdRecentProject.Selection.SelectedRows[0].Index;
        String path = string.Empty;

        // Grid row 0 is the header, so the selected row index minus one gives the position in the
        // project list, read again from the working folder and sorted as the grid shows it.
        ArrayList projects = AppUtil.GetMainForm().GetSortedList(GetAllProjects());
        if(index - 1 < projects.Count)
        {
          path = ((RecentProject)projects[index - 1]).Path;

          if(path.Length > 0)
          {          
            AppUtil.GetMainForm().LoadProject(path, true);   
          }
        }
        else
        {
          MessageBox.Show(AppUtil.GetMessage("ERR_MF_OPEN_PROJECT2"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
      catch(Exception ex)
      {
        ErrorLog.Show(LogType.FILE, ex);
        ErrorLog.Write(LogType.FILE, ex);
      }
    }
    /// <summary>
    /// Acts on the main form's window, not this form: it clears the maximize-box style bit and
    /// removes the Maximize and Move commands from the system menu.
    /// </summary>
    private void DisableMaximizeBox()
    {
      IntPtr hWnd = AppUtil.GetMainForm().Handle;
      int WindowStyle = GetWindowLong(hWnd, GWL_STYLE);
      WindowStyle &= ~WS_MAXIMIZEBOX;
      SetWindowLong(hWnd, GWL_STYLE, WindowStyle);
      int hMenu = GetSystemMenu(hWnd, 0);
      DeleteMenu(hMenu, SC_MAXIMIZE, 0);
      DeleteMenu(hMenu, SC_MOVE, 0);
    }
  }
}
