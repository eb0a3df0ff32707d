/*
 * Tests the pattern page, the pattern and step editors, and the weekly and yearly schedule pages
 * through their UI. They type into grid cells as a user does, fill dialogs in ProgramHost.Answer
 * callbacks, save with mnuSave, and compare the saved DEFAULT.PTN, COMMENT.LST and DEFAULT.SCH
 * text with carriage returns stripped. TwoPatterns writes two patterns straight into the pattern
 * file so the schedule pages have something to assign. Type is also used by MainWindowTests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FileManager;
using SourceGrid2;
using Xunit;

namespace TORNEVAN.Tests
{
	public class PatternScheduleTests
	{
		/// <summary>
		/// Instance members of any visibility, used to reach protected Control handlers such as
		/// OnKeyDown and OnMouseDown through reflection.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Opens a cell's editor with F2 as a user does, types the text and commits it.
		internal static void Type(Grid grid, int row, int col, string text)
		{
			grid.SetFocusCell(new Position(row, col));
			// OnKeyDown is protected, so F2 is delivered through reflection. The editor it opens
			// is a TextBox added to the grid's controls.
			typeof(Control).GetMethod("OnKeyDown", Any).Invoke(grid, new object[] { new KeyEventArgs(Keys.F2) });
			foreach (Control c in grid.Controls)
			{
				// Every TextBox child of the grid gets the text, and the open editor is among
				// them.
				if (c is TextBox) c.Text = text;
			}
			((SourceGrid2.Cells.Virtual.CellVirtual)grid[row, col]).EndEdit(false);
		}

		static void SelectRow(Grid grid, int row)
		{
			// Clearing first makes the menu command act on this row alone.
			grid.Selection.Clear();
			grid.Rows[row].Select = true;
		}

		// Fills PatternStepEdit: type, number, start, then end time or replay count; a refused step is cancelled.
		static void Step(Form d, string type, int no, string start, string end, int replay = 1)
		{
			// type is the field name of the step's kind button, such as rdoCM, rdoRelay or rdoBGM.
			ProgramHost.Field<RadioButton>(d, type).Checked = true;
			ProgramHost.Field<NumericUpDown>(d, "numNo").Value = no;
			ProgramHost.Field<TextBox>(d, "txtStart").Text = start;
			// A null end picks the replay mode and leaves the end-time box empty.
			ProgramHost.Field<RadioButton>(d, end == null ? "rdoReplay" : "rdoEndTime").Checked = true;
			ProgramHost.Field<TextBox>(d, "txtEnd").Text = end ?? "";
			ProgramHost.Field<NumericUpDown>(d, "numReplay").Value = replay;
			ProgramHost.Field<NumericUpDown>(d, "numRepMin").Value = 1;
			ProgramHost.Field<CheckBox>(d, "chkShuffle").Checked = true;
			ProgramHost.Click(d, "btnOk");
			if (d.Visible) ProgramHost.Click(d, "btnCancel");
		}

		// HOLI's relay runs past midnight into the relay MORN starts the next morning.
		static void TwoPatterns(MainForm form)
		{
			// Each pattern is one relay step. HOLI runs from 23:00:00 to 32:10:00, which is
			// 08:10:00 the next day, so it overlaps MORN's 08:00:30 start.
			PatternFile file = form.GetActiveProject().GetPatternFile();
			foreach (string[] p in new[] { new[] { "HOLI", "23:00:00", "32:10:00" }, new[] { "MORN", "08:00:30", "08:05:00" } })
			{
				file.Patterns.AddCategory(p[0]);
				string[] keys = { "CM_PLAYNUM", "0", "BGM_PLAYNUM", "0", "MAKE_PLAYNUM", "1", "MAKE001_START_TIME", p[1], "MAKE001_RY", "2", "MAKE001_END_TIME", p[2] };
				// keys holds name/value pairs, read two at a time.
				for (int i = 0; i < keys.Length; i += 2) file.Patterns.AddValue(p[0], keys[i], keys[i + 1]);
			}
			// Saving puts both patterns in the file before any schedule page is opened.
			file.Save();
		}

		static string Read(string project, string file)
		{
			// Carriage returns are removed so expected text can use \n alone.
			return File.ReadAllText(Path.Combine(ProgramHost.WorkDir, project, file)).Replace("\r", "");
		}

		[Fact]
		public void PatternsAreAddedCheckedRenamedDeletedCutCopiedPastedAndSaved()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				// Page 1 is the pattern creation page.
				ProgramHost.NewProject(form, "p1", 1);
				Grid grid = ProgramHost.Field<Grid>(ProgramHost.Find<PatternCreation>(form), "grdPatterns");
				var shown = ProgramHost.Answer(() =>
				{
					Type(grid, 1, 1, "MORN");
					Type(grid, 1, 2, "Morning chimes");
					Type(grid, 2, 1, "EVE");
					Type(grid, 3, 1, "HOLI");
					// EVENING12 has nine characters, one over the limit of 8 given in the first
					// message. E=V draws the second message and the 19-character comment the
					// third. Row 3 is then renamed HOLY, and emptying row 2 asks the delete
					// question, which is answered Yes, so EVE is removed.
					Type(grid, 2, 1, "EVENING12");
					Type(grid, 2, 1, "E=V");
					Type(grid, 3, 2, "Holidays and feasts");
					Type(grid, 3, 1, "HOLY");
					Type(grid, 2, 1, "");
				}, DialogResult.Yes);
				Assert.Equal(new[] { string.Format(AppUtil.GetMessage("ERR_PATTERN_NAME_TOO_LONG"), 8), AppUtil.GetMessage("ID_ONLY_ENG_HWK"),
					string.Format(AppUtil.GetMessage("ERR_PATTERN_COMMENT_TOO_LONG"), 16), AppUtil.GetMessage("MSG_PATTERN_DELETE_CONFIRM") }, shown);

				// cut HOLY and paste it into the emptied row, then paste a copy of MORN over it
				shown = ProgramHost.Answer(() =>
				{
					foreach (var m in new[] { Tuple.Create(3, "mnuCut"), Tuple.Create(2, "mnuPaste"), Tuple.Create(1, "mnuCopy"), Tuple.Create(2, "mnuPaste") })
					{
						SelectRow(grid, m.Item1);
						ProgramHost.Click(form, m.Item2);
					}
				}, DialogResult.Yes);
				// Only the last paste, over an occupied row, asks anything; the cut and the paste
				// into the emptied row show no message.
				Assert.Equal(new[] { AppUtil.GetMessage("MSG_PATTERN_OVERWRITE") }, shown);
				Assert.Equal("HOLY", grid[2, 1].DisplayText);
				ProgramHost.Click(form, "mnuSave");
				string ptn = Read("p1", "DEFAULT.PTN");
				Assert.Contains("[MORN]", ptn);
				Assert.Contains("[HOLY]", ptn);
				// EVE's row was deleted before the save, so its section is gone.
				Assert.DoesNotContain("[EVE]", ptn);
				// HOLY's comment is empty because the 19-character comment for row 3 was refused.
				Assert.Equal("[COMMENTS]\nMORN=Morning chimes\nHOLY=\n", Read("p1", "COMMENT.LST"));
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}

		[Fact]
		public void StepsBlinkOnOverlapKeepTheTotalAndSurviveTheCsvRoundTrip()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				// Page 1 is the pattern creation page.
				ProgramHost.NewProject(form, "p2", 1);
				PatternCreation page = ProgramHost.Find<PatternCreation>(form);
				Type(ProgramHost.Field<Grid>(page, "grdPatterns"), 1, 1, "MORN");
				// Leaves room for four more steps across all patterns, which is why the step grid
				// ends up with 5 rows (header plus four steps) and no blank row.
				PatternCreation.TotalPatternSteps = Pattern.MaxPatternSteps - 4;
				string csv = Path.Combine(ProgramHost.Dir, "morn.csv");
				// Each step dialog that opens takes the next filler in order, so the queue must
				// follow the ModifyStep rows below. Rows 1, 2, 3, 3, 4 use the fillers in turn:
				// the first row-3 attempt ends before it starts and is cancelled, and the second
				// fills row 3.
				var steps = new Queue<Action<Form>>(new Action<Form>[] {
					d => Step(d, "rdoCM", 1, "08:00:00", "08:10:00"),
					d => Step(d, "rdoCM", 2, "08:05:00", null, 2),           // overlaps step 1
					d => Step(d, "rdoRelay", 2, "08:30:00", "08:20:00"),     // ends before it starts
					d => Step(d, "rdoRelay", 2, "08:30:00", "08:40:00"),
					d => Step(d, "rdoBGM", 1, "09:00:00", "10:00:00") });
				bool[] blinks = null;
				int rows = 0;
				// The callback gets the pattern editor and also each step dialog it opens, since
				// both are modal windows.
				var shown = ProgramHost.Answer(() => page.ShowPatternEdit(1), DialogResult.Yes, d =>
				{
					if (d is PatternStepEdit)
					{
						steps.Dequeue()(d);
						return;
					}
					foreach (int row in new[] { 1, 2, 3, 3, 4 }) ((PatternEdit)d).ModifyStep(row);
					rows = ProgramHost.Field<Grid>(d, "grdSteps").RowsCount;
					// Step 1 runs from 08:00 to 08:10 and step 2 starts at 08:05, so both are
					// flagged. The relay step from 08:30 to 08:40 is not flagged.
					blinks = new[] { (bool)ProgramHost.Call(d, "AlreadyOverlap", 1), (bool)ProgramHost.Call(d, "AlreadyOverlap", 2), (bool)ProgramHost.Call(d, "AlreadyOverlap", 3) };
					ProgramHost.Call(d, "ExportData", csv);
					ProgramHost.Click(d, "btnOk");
				});
				// The first message comes from the refused step. The second is the overlap warning
				// at OK, answered Yes so the steps are kept.
				Assert.Equal(new[] { AppUtil.GetMessage("ERR_PATTERN_STARTTIME_GT_ENDTIME"), AppUtil.GetMessage("MSG_PATTERN_EDIT_SAVE_OVERLAP") }, shown);
				Assert.Equal(new[] { true, true, false }, blinks);
				// the total of all patterns is reached: no blank row is offered for a fifth step
				Assert.Equal(5, rows);
				ProgramHost.Click(form, "mnuSave");
				string entered = Read("p2", "DEFAULT.PTN");
				// The counts per kind match what was entered: two chime steps, one BGM step and
				// one relay step whose times were the valid ones.
				foreach (string key in new[] { "CM_PLAYNUM=2\nBGM_PLAYNUM=1\nMAKE_PLAYNUM=1\n", "CM001_END_TIME=08:10:00", "CM002_REPEAT_MODE=2",
					"BGM001_SHUFFLE=ON\nBGM001_REPEAT_INT=01:00", "MAKE001_START_TIME=08:30:00\nMAKE001_RY=2\nMAKE001_END_TIME=08:40:00" })
				{
					Assert.Contains(key, entered);
				}

				// the exported steps imported again are stored as they were entered
				PatternCreation.TotalPatternSteps = 4;
				string nameOnly = Path.Combine(ProgramHost.Dir, "name.csv");
				// A CSV with a pattern name and no steps.
				File.WriteAllText(nameOnly, "MORN,\r\n");
				shown = ProgramHost.Answer(() => page.ShowPatternEdit(1), DialogResult.Yes, d =>
				{
					// Each import first asks to overwrite. The name-only file then fails with the
					// populate error, and the full export asks again and loads.
					ProgramHost.Call(d, "ImportCSVData", nameOnly);
					ProgramHost.Call(d, "ImportCSVData", csv);
					ProgramHost.Click(d, "btnOk");
				});
				Assert.Equal(new[] { AppUtil.GetMessage("MSG_PATTERN_OVERWRITE"), AppUtil.GetMessage("ERR_PATTERN_POPULATE_CSV"), AppUtil.GetMessage("MSG_PATTERN_OVERWRITE") }, shown.GetRange(0, 3));
				ProgramHost.Click(form, "mnuSave");
				// The second save must match the first exactly, so exporting and importing changed
				// nothing.
				Assert.Equal(entered, Read("p2", "DEFAULT.PTN"));
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}

		[Fact]
		public void WeekdaysAreAssignedWarnedOnOverlapSavedAndRoundTripCsv()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				ProgramHost.NewProject(form, "p3");
				TwoPatterns(form);
				ProgramHost.OpenPage(form, 2);
				WeeklySchedule page = ProgramHost.Find<WeeklySchedule>(form);
				// Day 0 gets grid row 1 (HOLI) and day 1 gets row 2 (MORN), giving Monday=HOLI and
				// Tuesday=MORN.
				for (int day = 0; day < 2; day++)
				{
					page.TileItem[day].Selected = true;
					SelectRow(page.PatternGrid, day + 1);
					ProgramHost.Field<Button[]>(page, "btnAssign")[day].PerformClick();
				}
				// HOLI on Monday runs until 08:10 Tuesday, past MORN's 08:00:30 start, so saving
				// warns; Yes saves anyway.
				Assert.Equal(new[] { AppUtil.GetMessage("ID_PATTERNS_OVERLAP") }, ProgramHost.Answer(() => ProgramHost.Click(form, "mnuSave"), DialogResult.Yes));
				Assert.Equal("[ROOT]\nMONDAY=HOLI\nTUESDAY=MORN\n", Read("p3", "DEFAULT.SCH"));

				string csv = Path.Combine(ProgramHost.Dir, "week.csv");
				ProgramHost.Call(page, "ExportData", csv);
				// Clearing Tuesday's tile means only the import can bring MORN back.
				page.TileItem[1].Description = "";
				CSVFile file = new CSVFile();
				Assert.True(file.Open(csv));
				// The import takes the parsed CSV data, not a path.
				Assert.True((bool)ProgramHost.Call(page, "ImportFromCSVData", file.CsvData));
				Assert.Equal("MORN", page.TileItem[1].Description);
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}

		// Presses and releases the mouse on the day's cell of a month calendar.
		static void ClickDay(Pabo.Calendar.MonthCalendar cal, DateTime day)
		{
			// The calendar is scanned in 3-pixel steps for a point DayAt maps to the day, and the
			// first hit gets a press and a release. If no point matches, nothing is clicked.
			for (int y = 0; y < cal.Height; y += 3)
			{
				for (int x = 0; x < cal.Width; x += 3)
				{
					if (day.Equals(ProgramHost.Call(cal, "DayAt", new Point(x, y))))
					{
						foreach (string m in new[] { "OnMouseDown", "OnMouseUp" })
							typeof(Control).GetMethod(m, Any).Invoke(cal, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
						return;
					}
				}
			}
		}

		[Fact]
		public void DatesAreAssignedCheckedAgainstTheWeekDeletedSavedAndRoundTripCsv()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				ProgramHost.NewProject(form, "p4");
				TwoPatterns(form);
				// Tuesday=MORN is written straight into the weekly schedule, so the yearly page
				// can check dates against it.
				ScheduleFile week = form.GetActiveProject().GetScheduleFile();
				week.Schedule.AddValue("ROOT", "TUESDAY", "MORN");
				week.Save();
				ProgramHost.OpenPage(form, 3);
				YearlySchedule page = ProgramHost.Find<YearlySchedule>(form);
				Pabo.Calendar.MonthCalendar[] cal = page.HalfYearCalander.CalanderMonth;
				// The first Monday of the first month shown.
				DateTime monday = new DateTime(cal[0].ActiveMonth.Year, cal[0].ActiveMonth.Month, 1);
				while (monday.DayOfWeek != DayOfWeek.Monday) monday = monday.AddDays(1);
				// The 15th of the second month shown.
				DateTime other = new DateTime(cal[1].ActiveMonth.Year, cal[1].ActiveMonth.Month, 15);
				// The Monday gets grid row 1 (HOLI) and the 15th gets row 2 (MORN).
				foreach (var a in new[] { Tuple.Create(0, monday, 1), Tuple.Create(1, other, 2) })
				{
					ClickDay(cal[a.Item1], a.Item2);
					SelectRow(page.PatternGrid, a.Item3);
					page.BtnAssign.PerformClick();
				}
				// only the day selected now loses its pattern
				ClickDay(cal[1], other);
				ProgramHost.Click(page, "mnuDel");
				// HOLI on that Monday runs into Tuesday, when the weekly schedule plays MORN, so
				// saving warns of an overlap.
				Assert.Equal(new[] { AppUtil.GetMessage("ID_PATTERNS_OVERLAP") }, ProgramHost.Answer(() => ProgramHost.Click(form, "mnuSave"), DialogResult.Yes));
				string sch = Read("p4", "DEFAULT.SCH");
				// Date keys are month and day, as "MMdd"; for example, 3 March gives 0303.
				Assert.Contains(monday.ToString("MMdd") + "=HOLI", sch);
				Assert.DoesNotContain(other.ToString("MMdd") + "=", sch);

				string csv = Path.Combine(ProgramHost.Dir, "year.csv");
				ProgramHost.Call(page, "ExportData", csv);
				CSVFile file = new CSVFile();
				file.Open(csv);
				// The table is passed in an args array because Invoke writes the ref/out values
				// back into it. The table is indexed [month-1, day-1], so 3 March is [2, 2].
				object[] args = { file.CsvData, new string[12, 31] };
				Assert.True((bool)page.GetType().GetMethod("ImportFromCSVData", Any).Invoke(page, args));
				Assert.Equal("HOLI", ((string[,])args[1])[monday.Month - 1, monday.Day - 1]);
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}
	}
}
