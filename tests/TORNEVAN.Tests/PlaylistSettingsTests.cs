/*
 * Tests the playlist page with its playlist and step editors, and the settings page with its
 * relay, device and key grids, through their UI. Csv writes a playlist CSV with one tune row.
 * Edit, Assign and CopyRow drive the settings grids, their dialogs and their Edit menus. The tests
 * check the message texts and the saved DEFAULT.PL, DEFAULT.KEY and DEFAULT.PTN text, and the
 * values shown again after reopening the project.
 */
using System.IO;
using System.Windows.Forms;
using SourceGrid2;
using Xunit;

namespace TORNEVAN.Tests
{
	public class PlaylistSettingsTests
	{
		/// <summary>
		/// The file name doubles as the playlist name; tune is one row of file number, volume and
		/// blank time.
		/// </summary>
		static string Csv(string name, string tune)
		{
			string path = Path.Combine(ProgramHost.Dir, name + ".csv");
			File.WriteAllText(path, "Playlist name," + name + "\r\nOutput level,3\r\nFile No.,Volume,Blank time\r\n" + tune + "\r\n");
			return path;
		}

		// Focuses a cell of a settings grid (its editor opens on focus), types text and commits it.
		static void Edit(Grid grid, int row, string text)
		{
			grid.SetFocusCell(new Position(row, 1));
			foreach (Control c in grid.Controls)
			{
				// A row's editor is either a TextBox or a ComboBox, so both kinds take the text.
				if (c is TextBox || c is ComboBox) c.Text = text;
			}
			((SourceGrid2.Cells.Virtual.CellVirtual)grid[row, 1]).EndEdit(false);
		}

		// Opens the start-number dialog of a key row through the page's Edit menu and picks the types in turn.
		static void Assign(Settings page, string grid, int row, params string[] typeIds)
		{
			// The key rows' values are in column 2. Any grid other than grdControlInput uses the
			// function-key menus.
			ProgramHost.Field<GridVirtual>(page, grid).SetFocusCell(new Position(row, 2));
			ProgramHost.Answer(() => ProgramHost.Click(page, grid == "grdControlInput" ? "mnuCIPEdit" : "mnuFKEdit"), DialogResult.OK, d =>
			{
				ComboBox type = ProgramHost.Field<ComboBox>(d, "cboType");
				foreach (string typeId in typeIds)
				{
					// The types are selected in the given order, and the last one is what OK
					// keeps.
					type.SelectedIndex = type.FindStringExact(AppUtil.GetMessage(typeId));
				}
				ProgramHost.Click(d, "btnOK");
			});
		}

		/// <summary>
		/// menu is the grid's copy or cut item; the paste item is chosen from the grid's name.
		/// </summary>
		static void CopyRow(Settings page, string grid, string menu, int from, int to)
		{
			GridVirtual g = ProgramHost.Field<GridVirtual>(page, grid);
			g.SetFocusCell(new Position(from, 2));
			ProgramHost.Click(page, menu);
			g.SetFocusCell(new Position(to, 2));
			ProgramHost.Click(page, grid == "grdControlInput" ? "mnuCIPPaste" : "mnuFKPaste");
		}

		[Fact]
		public void PlaylistsAreEditedWithTunesAndCsvThenCopiedCutDeletedAndSaved()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				// Page 4 is the playlist creation page.
				ProgramHost.NewProject(form, "b1", 4);
				BGMPlayListCreation page = ProgramHost.Find<BGMPlayListCreation>(form);
				// The two files differ only in the tune's volume, 11 against 4, and only the first
				// is refused.
				string bad = Csv("bad", "BG000050,11,'00:10:000"), good = Csv("good", "BG000050,4,'00:10:000");
				string export = Path.Combine(ProgramHost.Dir, "out.csv"), nameOnly = Path.Combine(ProgramHost.Dir, "name.csv");
				File.WriteAllText(nameOnly, "Playlist name,name\r\n");
				var shown = ProgramHost.Answer(() => page.SpawnPlayListEdit(1), DialogResult.Yes, d =>
				{
					if (d is PlayListStepEdit)
					{
						// File entry 1, volume entry 10 and 5 s 500 ms, exported below as
						// BG000020,10,'00:05:500.
						ProgramHost.Field<ComboBox>(d, "cboFileNo").SelectedIndex = 1;
						ProgramHost.Field<ComboBox>(d, "cboFileVol").SelectedIndex = 10;
						ProgramHost.Field<NumericUpDown>(d, "numMSec").Value = 500;
						ProgramHost.Field<NumericUpDown>(d, "numSec").Value = 5;
						ProgramHost.Click(d, "btnOk");
						return;
					}
					// The seven messages come in this order: overwrite and populate error for the
					// name-only file, the same for the bad file, overwrite for the good one,
					// overwrite for re-importing the export, and the name error for the
					// nine-character "morning12".
					ProgramHost.Call(d, "ImportFromCSVData", nameOnly);
					ProgramHost.Call(d, "ImportFromCSVData", bad);
					ProgramHost.Call(d, "ImportFromCSVData", good);
					((BGMPlayListEdit)d).SpawnStepEditWnd(1);
					ProgramHost.Call(d, "ExportData", export);
					ProgramHost.Call(d, "ImportFromCSVData", export);
					ProgramHost.Field<TextBox>(d, "txtPlayListName").Text = "morning12";
					ProgramHost.Click(d, "btnOK");
					ProgramHost.Field<TextBox>(d, "txtPlayListName").Text = "morning";
					ProgramHost.Field<GridVirtual>(d, "grdTunes").Rows[3].Select = true;
					ProgramHost.Click(d, "btnOK");
				});
				Assert.Equal(new[] { AppUtil.GetMessage("MSG_PL_OVERWRITE"), AppUtil.GetMessage("ERR_PL_POPULATE_CSV"), AppUtil.GetMessage("MSG_PL_OVERWRITE"), AppUtil.GetMessage("ERR_PL_POPULATE_CSV"),
					AppUtil.GetMessage("MSG_PL_OVERWRITE"), AppUtil.GetMessage("MSG_PL_OVERWRITE"), string.Format(AppUtil.GetMessage("ERR_PL_NAME_TOO_LONG"), 8) }, shown);
				// The export holds the imported tune followed by the step that was entered.
				Assert.EndsWith("BG000050,4,'00:10:000\nBG000020,10,'00:05:500\n", File.ReadAllText(export).Replace("\r", ""));
				// The editor window is reused: an empty playlist opens after the longer one, its blank row selected.
				Assert.Empty(ProgramHost.Answer(() => page.SpawnPlayListEdit(2), DialogResult.OK, d => ProgramHost.Click(d, "btnCancel")));

				// copy row 1 to 2, cut row 2 to 3, delete row 1: only row 3 holds the playlist
				GridVirtual grid = page.grdPlayList;
				foreach (var step in new[] { new { Row = 1, Menu = "mnuCopy" }, new { Row = 2, Menu = "mnuPaste" }, new { Row = 2, Menu = "mnuCut" },
					new { Row = 3, Menu = "mnuPaste" }, new { Row = 1, Menu = "mnuDelete" } })
				{
					grid.Selection.Clear();
					grid.Rows[step.Row].Select = true;
					// Yes answers any confirmation that a paste, cut or delete asks.
					ProgramHost.Answer(() => ProgramHost.Click(page, step.Menu), DialogResult.Yes);
				}
				ProgramHost.Click(form, "mnuSave");
				string pl = File.ReadAllText(Path.Combine(ProgramHost.WorkDir, "b1", "DEFAULT.PL")).Replace("\r", "");
				// The playlist now sits in row 3, and its section is 503. The blank times
				// '00:10:000 and '00:05:500 are stored as 20 and 11, in half-seconds.
				Assert.Equal("[503]\nname=morning\nvolume=3\nPLAY_001=5\nVOLUME_001=4\nBLANK_001=20\nPLAY_002=2\nVOLUME_002=10\nBLANK_002=11\n", pl);
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}

		[Fact]
		public void SettingsHoldRelaysDeviceAndKeysAcrossSaveAndReopen()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				ProgramHost.NewProject(form, "s1", 4);
				// Playlist 2 is saved with its defaults, which the test expects as P002 at volume
				// 7.
				ProgramHost.Answer(() => ProgramHost.Find<BGMPlayListCreation>(form).SpawnPlayListEdit(2), DialogResult.OK, d => ProgramHost.Click(d, "btnOK"));
				FileManager.PatternFile patterns = form.GetActiveProject().GetPatternFile();
				patterns.Patterns.AddCategory("ptna");
				patterns.Save();
				// Page 5 is the settings page; Yes answers the save prompt of the page left.
				ProgramHost.OpenPage(form, 5, DialogResult.Yes);
				Settings page = ProgramHost.Find<Settings>(form);

				var shown = ProgramHost.Answer(() =>
				{
					// Empty and nine-character names each draw one message and keep their
					// defaults, RY1 and RY2. "bell" and the six half-width characters are
					// accepted.
					Edit(page.RelayGrid, 1, "");
					Edit(page.RelayGrid, 2, "toolong12");
					Edit(page.RelayGrid, 3, "bell");
					Edit(page.RelayGrid, 4, "ｱｲｳｴｵｶ");
				});
				Assert.Equal(new[] { AppUtil.GetMessage("ID_ENTER_RELAYNAME"), AppUtil.GetMessage("ID_RELAY_8CHAR") }, shown);
				Edit(page.DeviceGrid, 1, AppUtil.GetMessage("ID_STG_STOP"));
				// Control input 1 plays a playlist. Function key 1 ends on the relay type, and
				// function key 2 plays the pattern ptna.
				Assign(page, "grdControlInput", 1, "ID_STG_PL_REP");
				Assign(page, "grdFunctionKey", 1, "ID_STG_CHIME", "ID_STG_RELAY");
				Assign(page, "grdFunctionKey", 2, "ID_STG_PTN");
				// Copying input 1 to 2 and key 1 to 3 duplicates their sections. Cutting key 2 to
				// 4 leaves key 2 with TYPE=NONE and moves the pattern to key 4.
				CopyRow(page, "grdControlInput", "mnuCIPCopy", 1, 2);
				CopyRow(page, "grdFunctionKey", "mnuFKCopy", 1, 3);
				CopyRow(page, "grdFunctionKey", "mnuFKCut", 2, 4);
				ProgramHost.Click(form, "mnuSave");

				string dir = Path.Combine(ProgramHost.WorkDir, "s1");
				string key = File.ReadAllText(Path.Combine(dir, "DEFAULT.KEY")).Replace("\r", "");
				foreach (string part in new[] { "[EXT1]\nTYPE=BGM\nPLAYLIST=502\n", "[EXT2]\nTYPE=BGM\nPLAYLIST=502\n", "[FUNCTION1]\nTYPE=MAKE\nRY=1\n",
					"[FUNCTION2]\nTYPE=NONE\n", "[FUNCTION3]\nTYPE=MAKE\nRY=1\n", "[FUNCTION4]\nTYPE=PATTERN\nPATTERN=ptna\n" })
				{
					Assert.Contains(part, key);
				}
				Assert.Contains("[502]\nname=P002\nvolume=7", File.ReadAllText(Path.Combine(dir, "DEFAULT.PL")).Replace("\r", ""));
				// the pattern a key plays is not listed as unused
				Assert.Contains("[NoUse]\nNUM=0", File.ReadAllText(Path.Combine(dir, "DEFAULT.PTN")).Replace("\r", ""));

				// The project is closed without saving and loaded again, so the pages show only
				// what the files hold.
				ProgramHost.Answer(() => ProgramHost.Click(form, "mnuCloseProject"), DialogResult.No);
				ProgramHost.Answer(() => form.LoadProject(Path.Combine(dir, "s1.prj"), true));
				ProgramHost.OpenPage(form, 5);
				page = ProgramHost.Find<Settings>(form);
				// RY1 and RY2 are the defaults kept for the two refused names.
				Assert.Equal("RY1 RY2 bell " + AppUtil.GetMessage("ID_STG_STOP"), string.Join(" ", page.RelayGrid[1, 1].DisplayText,
					page.RelayGrid[2, 1].DisplayText, page.RelayGrid[3, 1].DisplayText, page.DeviceGrid[1, 1].DisplayText));
				// a name is cut to the bytes its field holds: under Mono three bytes a half-width character
				Assert.Equal("ｱｲｳ", page.RelayGrid[4, 1].DisplayText);
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}
	}
}
