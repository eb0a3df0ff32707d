/*
 * Drives whole program pages through ProgramHost: the Original CM and BGM pages with their library
 * grid, slot grid and drive tiles, the DeviceAccess export and import buttons, and the
 * ExternalControl clock, keys and log. Helpers fill the platform file dialog, point
 * TORNEVAN_DEVICE at a folder, select grid rows and wait for page buttons to come back on. Each
 * test starts its own main form and stops it in a finally block, so a failed assertion still
 * closes the form.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FileManager;
using Framework.Controls.ControlListView;
using SourceGrid2;
using Xunit;

namespace TORNEVAN.Tests
{
	// Jobs 20-23: Original CM / BGM, device access and external control through the outlook bar, with the
	// device stand-in in a folder named as Config.xml's DeviceName (DA600) and drives as plain folders.
	public class DeviceJobsTests
	{
		/// <summary>
		/// Builds rate samples, for example 44100 for one.wav, of a sine stepping 1/8 radian per
		/// sample with peak 8000, and writes them through RiffMgrTests.WriteWav under
		/// ProgramHost.Dir, returning the file path.
		/// </summary>
		static string Wav(string name, int rate, short channels)
		{
			short[] samples = new short[rate];
			for (int i = 0; i < rate; i++) samples[i] = (short)(8000 * Math.Sin(i / 8.0));
			return RiffMgrTests.WriteWav(Path.Combine(ProgramHost.Dir, name), rate, channels, samples);
		}

		// Mono's file dialog: each text goes into the file name box and is accepted (with no folder selected in its
		// list); its open dialog goes into a folder so accepted, then takes the file.
		static void Pick(Form d, params string[] texts)
		{
			foreach (string text in texts)
			{
				// Clearing the list selection makes the accept button act on the typed text rather
				// than on a highlighted entry.
				d.Controls.OfType<ListView>().Single().SelectedItems.Clear();
				// The first editable (DropDown) combo box is taken as the file name box.
				d.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = text;
				((Button)d.AcceptButton).PerformClick();
			}
		}

		static string Device(string name)
		{
			string dir = Path.Combine(ProgramHost.Dir, name);
			// Later device calls in a test follow this variable, as the export test shows by
			// switching from a missing folder to DA600; the folder itself is not created here.
			Environment.SetEnvironmentVariable("TORNEVAN_DEVICE", dir);
			return dir;
		}

		static void Select(GridVirtual grid, params int[] rows)
		{
			// Clearing first keeps earlier picks out, and focusing the first listed row moves the
			// focus there before the rows are marked selected.
			grid.Selection.Clear();
			grid.Rows[rows[0]].Focus();
			foreach (int r in rows) grid.Rows[r].Select = true;
		}

		// A page disables its controls while busy and enables them again on a timer tick.
		static void Ready(Form page, string button)
		{
			// Polls up to 100 times at 10 ms, about one second, pumping messages so the page's
			// timer can fire; it returns either way, so a still-disabled button fails at the
			// click.
			for (int i = 0; i < 100 && !ProgramHost.Field<Button>(page, button).Enabled; i++) { Thread.Sleep(10); Application.DoEvents(); }
		}

		static void Press(Form page, string button)
		{
			Ready(page, button);
			ProgramHost.Click(page, button);
		}

		/// <summary>
		/// Runs once per kind: item is passed to NewProject to open the page, kind is the
		/// control-name suffix, folder the drive subfolder and prefix the start of exported file
		/// names.
		/// </summary>
		[Theory]
		[InlineData(6, "CM", "CHIME", "CH00")]
		[InlineData(7, "BGM", "BGM", "BG00")]
		public void WavsPickedIntoTheLibraryFillSlotsThatAreExportedToADriveAndDeletedThere(int item, string kind, string folder, string prefix)
		{
			MainForm form = ProgramHost.Start();
			try
			{
				string[] wavs = { Wav("one.wav", 44100, 1), Wav("two.wav", 22050, 2) };
				ProgramHost.NewProject(form, "p" + kind, item);
				Form page = ProgramHost.Find<CommonForm>(form);
				Grid lib = ProgramHost.Field<Grid>(page, "grdOriginal" + kind);
				foreach (string wav in wavs)
				{
					// The last library row is selected before each browse; the dialog first
					// receives the WAV's folder, then the file itself.
					Select(lib, lib.RowsCount - 1);
					ProgramHost.Answer(() => ProgramHost.Click(page, "mnuO" + kind + "Browse"), DialogResult.OK, d => Pick(d, Path.GetDirectoryName(wav), wav));
				}
				FolderSettings folders = AppUtil.GetFolderSettings();
				// Picking a WAV copies it into the library folder configured for that kind.
				Assert.True(File.Exists(Path.Combine(kind == "CM" ? folders.CMLib : folders.BGMLib, "two.wav")));

				// a drive is a tile titled with its root; one without the folder is reported
				string card = Path.Combine(ProgramHost.Dir, "card"), files = Path.Combine(card, folder);
				Directory.CreateDirectory(card);
				TileListItem tile = new TileListItem();
				tile.Title = card;
				ProgramHost.Field<ControlListView>(page, "driveTiles").Add(tile);
				tile.Selected = true;
				// With the drive folder lacking the kind's subfolder, Export shows just the
				// no-drive message; the array compared is the texts of the boxes Answer dismissed.
				Assert.Equal(new[] { AppUtil.GetMessage("MSG_OCM_NO_DRIVE") }, ProgramHost.Answer(() => ProgramHost.Click(page, "btnExport")));

				Directory.CreateDirectory(files);
				GridVirtual slots = ProgramHost.Field<GridVirtual>(page, "grdDevice" + kind);
				// Rows 1 and 2 hold the two picked WAVs; with slot row 1 selected, btnSelect
				// assigns them, which the export below turns into two files.
				Select(lib, 1, 2);
				Select(slots, 1);
				ProgramHost.Click(page, "btnSelect");
				Assert.Equal(new[] { AppUtil.GetMessage("ID_O" + kind + "_SAVE_EXPORT") }, ProgramHost.Answer(() => Press(page, "btnExport"), DialogResult.Yes));
				// Exported names are prefix plus four digits plus .jav, for example CH000010.jav
				// and CH000020.jav for CM.
				Assert.Equal(new[] { prefix + "0010.jav", prefix + "0020.jav" }, Directory.GetFiles(files).Select(Path.GetFileName).OrderBy(f => f));
				Assert.Equal(string.Format(AppUtil.GetMessage("ID_OCM_IMPORTED"), 2), ProgramHost.Field<ListBox>(page, "lstLog").Items.Cast<object>().Last());

				Select(slots, 2);
				// Deleting slot row 2 and confirming with btnYes removes only the 0020 file from
				// the drive.
				ProgramHost.Answer(() => ProgramHost.Click(page, "mnuD" + kind + "Del"), DialogResult.OK, d => ProgramHost.Click(d, "btnYes"));
				Assert.Equal(new[] { prefix + "0010.jav" }, Directory.GetFiles(files).Select(Path.GetFileName));
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}

		[Fact]
		public void ProjectWrittenToTheDeviceOrAFolderIsReadBackIntoANewProject()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				ProgramHost.NewProject(form, "e1", 8);
				DeviceAccess page = ProgramHost.Find<DeviceAccess>(form);
				Button[] export = ProgramHost.Field<Button[]>(page, "ExportButtons"), import = ProgramHost.Field<Button[]>(page, "ImportButtons");
				ListBox log = ProgramHost.Field<ListBox>(page, "lstLog");
				// A device folder that does not exist makes the first export log the no-device
				// message.
				Device("gone");
				ProgramHost.Answer(() => export[0].PerformClick());
				Assert.Contains(AppUtil.GetMessage("ID_NODEVICE"), log.Items.Cast<string>());

				Device("DA600");
				// Ready comes before each press because the page disables its buttons while a
				// transfer runs.
				Ready(page, "btnExport");
				ProgramHost.Answer(() => export[0].PerformClick());
				Assert.Equal(AppUtil.GetMessage("ID_EXP_SEND_OK"), log.Items.Cast<string>().Last());
				Ready(page, "btnImport");
				// Import asks for a new project name in a dialog, so i1 becomes a second project
				// read back from the device.
				ProgramHost.Answer(() => import[0].PerformClick(), DialogResult.OK, d =>
				{
					ProgramHost.Field<TextBox>(d, "txtName").Text = "i1";
					ProgramHost.Click(d, "btnOK");
				});
				Assert.Equal(AppUtil.GetMessage("ID_IMP_OK"), log.Items.Cast<string>().Last());

				// drives are addressed by letter, the button text's first two characters ("/m" on Linux)
				Ready(page, "btnExport");
				ProgramHost.Answer(() => export[1].PerformClick());
				Assert.Equal(string.Format(AppUtil.GetMessage("ID_INSERT_DISK"), export[1].Text.Substring(0, 2)), log.Items.Cast<string>().Last());

				// so the drive branch's parts run on a folder: convert, paths, copy there and back, convert back
				string card = Path.Combine(ProgramHost.Dir, "card") + "\\", err = "";
				Assert.True(AppUtil.GetActiveProject().Scr2Bin(ref err));
				Assert.True((bool)ProgramHost.Call(page, "CopyFiles", AppUtil.GetActiveProject().GetExportPath(card), err));
				ProgramHost.NewProject(form, "i2", 8);
				page = ProgramHost.Find<DeviceAccess>(form);
				Assert.True((bool)ProgramHost.Call(page, "CopyFiles", AppUtil.GetActiveProject().GetImportPath(card), err));
				Assert.True(AppUtil.GetActiveProject().Bin2Scr(ref err));

				// Every file of e1 except the .prj must be byte-equal in i1, which went through
				// the device, and in i2, which went through the folder.
				foreach (string file in Directory.GetFiles(Path.Combine(ProgramHost.WorkDir, "e1")).Where(f => !f.EndsWith(".prj")))
				{
					foreach (string other in new[] { "i1", "i2" })
					{
						Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(ProgramHost.WorkDir, other, Path.GetFileName(file))));
					}
				}
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}

		[Fact]
		public void ExternalControlShowsTheDeviceClockSendsKeysAndReadsClearsAndSavesTheLog()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				Directory.CreateDirectory(Device("DA600"));
				// A clock value of 3600 makes the shown device time about an hour ahead of now,
				// which is why the check allows 59 to 61 minutes.
				File.WriteAllText(Path.Combine(ProgramHost.Dir, "DA600", "clock"), "3600");
				ProgramHost.NewProject(form, "x1", 9);
				ExternalControl page = ProgramHost.Find<ExternalControl>(form);
				// Waits up to about a second for lblDate to be filled, which marks that the device
				// time has been read.
				for (int i = 0; i < 100 && ProgramHost.Field<Label>(page, "lblDate").Text == ""; i++) { Thread.Sleep(10); Application.DoEvents(); }
				DateTime shown = ProgramHost.Field<Framework.Controls.DigitalClockCtrl>(page, "timeDisp").CurrentTime;
				Assert.InRange((shown - DateTime.Now).TotalMinutes, 59, 61);

				foreach (string button in new[] { "btnF1", "btnF2", "btnF3", "btnF4", "btnExecute", "btnStop", "btnLogDisp" })
				{
					Press(page, button);
				}
				ListBox log = ProgramHost.Field<ListBox>(page, "lstLog");
				string[] lines = log.Items.Cast<string>().ToArray();
				// Six presses come before btnLogDisp and six lines are listed; only the first and
				// last texts are checked.
				Assert.Equal(6, lines.Length);
				Assert.EndsWith(AppUtil.GetMessage("EVT_LOG_320000"), lines[0]);
				Assert.EndsWith(AppUtil.GetMessage("EVT_LOG_110000"), lines[5]);

				// Mono's save dialog opens on the desktop folder, which has to exist, and takes a full path
				string saved = Path.Combine(ProgramHost.Dir, "log.txt");
				Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", ProgramHost.Dir);
				ProgramHost.Answer(() => Press(page, "btnSaveLog"), DialogResult.OK, d => Pick(d, saved));
				string[] text = File.ReadAllLines(saved);
				Assert.Equal(AppUtil.GetMessage("ID_EX_DATE_TIME"), text[0]);
				// The saved file starts with the date-time heading, then one line that is not
				// checked, then the log lines exactly as listed.
				Assert.Equal(lines, text.Skip(2));

				ProgramHost.Answer(() => Press(page, "btnClrLog"));
				// Showing the log again after the clear must leave the list empty.
				Press(page, "btnLogDisp");
				Assert.Empty(log.Items);
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}
	}
}
