/*
 * Drives the main window from end to end through ProgramHost. Each test starts the program in a
 * fresh scratch folder and acts through menus and dialogs, whose modal windows ProgramHost.Answer
 * fills or answers. It then checks the message texts that were shown and the files on disk. Stop
 * runs in finally, so the form is disposed and the folder removed even when an assertion fails.
 * The two helpers fill the project-name dialog, and close the project to pick a row on the initial
 * page.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FileManager;
using Xunit;

namespace TORNEVAN.Tests
{
	public class MainWindowTests
	{
		/// <summary>
		/// Types the name and presses OK. If the dialog is still visible, OK was refused (as for
		/// "a:b"), so Cancel closes it and the job given to Answer can return instead of waiting on
		/// a modal window.
		/// </summary>
		static void FillProjectDialog(Form dlg, string name)
		{
			ProgramHost.Field<TextBox>(dlg, "txtName").Text = name;
			ProgramHost.Field<Button>(dlg, "btnOK").PerformClick();
			if (dlg.Visible)
			{
				ProgramHost.Field<Button>(dlg, "btnCancel").PerformClick();
			}
		}

		// Closes the project and selects the named project's row in the initial page's list.
		static InitialForm CloseAndSelect(MainForm form, string name, out SourceGrid2.Grid grid, out int row)
		{
			// No goes to any save prompt that closing shows, so the project closes without saving.
			ProgramHost.Answer(() => ProgramHost.Click(form, "mnuCloseProject"), DialogResult.No);
			InitialForm initial = ProgramHost.Find<InitialForm>(form);
			grid = ProgramHost.Field<SourceGrid2.Grid>(initial, "grdRecentProject");
			// Row 0 is the header, so the search starts at row 1. The loop has no upper bound and
			// relies on the name being listed.
			row = 1;
			while (grid[row, 0].ToString() != name) row++;
			// Clearing first leaves only the found row selected, which the later Open and Delete
			// menu clicks use.
			grid.Selection.Clear();
			grid.Rows[row].Select = true;
			return initial;
		}

		[Fact]
		public void StartWritesTheConfigurationAndNewProjectChecksTheName()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				// Start has already written the configuration file, so a default entry in it must
				// be present.
				Assert.Contains("DeviceName=\"DA600\"", File.ReadAllText(AppUtil.ConfigFilePath));
				Assert.NotNull(ProgramHost.Find<InitialForm>(form));

				// An invalid name yields exactly one message, and the dialog is then cancelled by
				// FillProjectDialog.
				Assert.Equal(new[] { AppUtil.GetMessage("MSG_INVALID_NAME") },
					ProgramHost.Answer(() => ProgramHost.Click(form, "mnuNewProject"), DialogResult.OK, d => FillProjectDialog(d, "a:b")));
				// A valid name shows no message, creates the project folder with its .prj, and
				// switches to the start page.
				Assert.Empty(ProgramHost.Answer(() => ProgramHost.Click(form, "mnuNewProject"), DialogResult.OK, d => FillProjectDialog(d, "p1")));
				Assert.True(File.Exists(Path.Combine(ProgramHost.WorkDir, "p1", "p1.prj")));
				Assert.NotNull(ProgramHost.Find<StartPage>(form));

				// Creating p1 a second time, with its folder already present, gives only the
				// create-failure message.
				Assert.Equal(new[] { AppUtil.GetMessage("ERR_NP_PROJECT_CREATE1") },
					ProgramHost.Answer(() => ProgramHost.Click(form, "mnuNewProject"), DialogResult.OK, d => FillProjectDialog(d, "p1")));
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}

		[Fact]
		public void SaveAsCloseRecentProjectsOpenAndDelete()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				// A first session: Config.xml was written with the defaults at this start.
				ProgramHost.NewProject(form, "p1");
				// Save As takes its new name through the same project dialog. The copy gets its
				// own folder with the default pattern file and becomes the active project.
				ProgramHost.Answer(() => ProgramHost.Click(form, "mnuSaveProjectAs"), DialogResult.OK, d => FillProjectDialog(d, "p2"));
				string p2 = Path.Combine(ProgramHost.WorkDir, "p2", "p2.prj");
				Assert.True(File.Exists(p2));
				Assert.True(File.Exists(Path.Combine(ProgramHost.WorkDir, "p2", FileManagerUtil.DefPatternFileName)));
				Assert.Equal("p2", form.GetActiveProject().GetProjectFile().ProjectName);

				// After closing, the first entry of the recent-projects menu names the last
				// project open, p2.
				ProgramHost.Answer(() => ProgramHost.Click(form, "mnuCloseProject"), DialogResult.No);
				Assert.NotNull(ProgramHost.Find<InitialForm>(form));
				MenuItem recent = ProgramHost.Field<MenuItem>(form, "mnuRecentProjects");
				Assert.Contains("p2.prj", recent.MenuItems[0].Text);

				ProgramHost.Answer(() => { recent.MenuItems[0].PerformClick(); Application.DoEvents(); });
				Assert.Equal("p2", form.GetActiveProject().GetProjectFile().ProjectName);

				// With a page changed, Cancel at the save prompt keeps the project open.
				ProgramHost.OpenPage(form, 1);
				// Typing a name marks the pattern page as changed, so loading another project asks
				// to save first.
				PatternScheduleTests.Type(ProgramHost.Field<SourceGrid2.Grid>(ProgramHost.Find<PatternCreation>(form), "grdPatterns"), 1, 1, "MORN");
				// Cancel at that prompt abandons the load, so p2 stays active.
				ProgramHost.Answer(() => form.LoadProject(Path.Combine(ProgramHost.WorkDir, "p1", "p1.prj"), true), DialogResult.Cancel);
				Assert.Equal("p2", form.GetActiveProject().GetProjectFile().ProjectName);

				// The initial page lists the projects of the working folder, newest first; the folder
				// read first is made the oldest, so the list's order is not the folder's.
				DirectoryInfo[] dirs = new DirectoryInfo(ProgramHost.WorkDir).GetDirectories();
				// If GetDirectories returns p1 first, p1 is now two days old and p2 one day old,
				// so p1 is listed below p2. CloseAndSelect searches by name, so the test holds for
				// either order.
				dirs[0].LastWriteTime = DateTime.Now.AddDays(-2);
				dirs[1].LastWriteTime = DateTime.Now.AddDays(-1);
				SourceGrid2.Grid grid;
				int row;
				InitialForm initial = CloseAndSelect(form, "p1", out grid, out row);
				// Open from the list's menu opens the row's project; the page left still takes a mouse move over a tip.
				ProgramHost.Answer(() => ProgramHost.Click(initial, "mnuOpen"), DialogResult.No);
				Assert.Equal("p1", form.GetActiveProject().GetProjectFile().ProjectName);
				// The point is 5 pixels right of column 0 and 5 pixels into the selected row. With
				// 20-pixel rows and row 2 it is y = 45; rows are taken to be as tall as row 0.
				ProgramHost.Call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, grid.Columns[0].Width + 5, grid.Rows[0].Height * row + 5, 0));

				// Delete removes p1's folder; a folder whose .prj is no project is not listed and stays.
				string other = Path.Combine(ProgramHost.WorkDir, "other");
				// A folder with a .prj that holds no project, to check the list skips it and
				// Delete leaves it.
				Directory.CreateDirectory(other);
				File.WriteAllText(Path.Combine(other, "other.prj"), "<other/>");
				initial = CloseAndSelect(form, "p1", out grid, out row);
				// Three rows: the header, p1 and p2; "other" is not listed.
				Assert.Equal(3, grid.RowsCount);
				// Yes confirms the delete prompt.
				ProgramHost.Answer(() => ProgramHost.Click(initial, "mnuDel"), DialogResult.Yes);
				Assert.False(Directory.Exists(Path.Combine(ProgramHost.WorkDir, "p1")));
				Assert.True(File.Exists(p2));
				Assert.True(Directory.Exists(other));
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}

		[Fact]
		public void OptionsSaveTheFoldersAndTheExtendedModeShowsTheSerialPort()
		{
			// True starts the main window in the extended mode, whose options dialog offers the
			// serial port settings such as cboParity.
			MainForm form = ProgramHost.Start(true);
			try
			{
				string bgm = Path.Combine(ProgramHost.Dir, "music");
				ComboBox parity = null;
				Assert.Empty(ProgramHost.Answer(() => ProgramHost.Click(form, "mnuOptions"), DialogResult.OK, d =>
				{
					// The third row of the file-type list holds the folder that is read back below
					// as BGMLib.
					ProgramHost.Field<ListView>(d, "listFileTypes").Items[2].SubItems[1].Text = bgm;
					parity = ProgramHost.Field<ComboBox>(d, "cboParity");
					// The parity is picked by its shown text; the assertion below expects it
					// stored as 2.
					parity.SelectedIndex = parity.FindStringExact("Even");
					ProgramHost.Field<Button>(d, "btnOK").PerformClick();
				}));
				// A fresh ConfigFile reads the file from disk, so the values must have been saved
				// and not only held in memory.
				ConfigFile saved = new ConfigFile();
				Assert.True(saved.Open(AppUtil.ConfigFilePath));
				Assert.Equal(bgm, saved.GetFolderSettings().BGMLib);
				Assert.Equal(2u, saved.GetPortSettings().GetParity_uint());
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}
	}
}
