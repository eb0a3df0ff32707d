/*
 * Checks the FileManager types against real files in a fresh temporary folder per test. It covers
 * ConfigFile defaults and saved settings, and PADA600Project creation from the Default template
 * folder beside the test binaries, with each file saved and the project reopened. It also covers
 * the exceptions for missing files and INIFile ordering and blank names. Values are read back
 * through a new instance, so both writing and parsing are exercised.
 */
using System;
using System.IO;
using System.Xml;
using FileManager;
using Xunit;

namespace TORNEVAN.Tests
{
	public class FileManagerTests : IDisposable
	{
		readonly string _dir = Path.Combine(Path.GetTempPath(), "fmtest" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The template files Create copies from; the missing-files test passes an empty folder
		/// instead.
		/// </summary>
		static readonly string Templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Default");

		public FileManagerTests() { Directory.CreateDirectory(_dir); }
		public void Dispose() { Directory.Delete(_dir, true); }

		[Fact]
		public void ConfigFileWithoutFileWritesDefaultsAndKeepsSavedValues()
		{
			string file = Path.Combine(_dir, "Config.xml");
			ConfigFile config = new ConfigFile();
			// Opening a path with no file still succeeds and creates the file with default values.
			Assert.True(config.Open(file));
			Assert.True(File.Exists(file));
			Assert.Equal(FileManagerUtil.DefaultDA600DeviceName, config.GetDA600DeviceName());

			config.GetFolderSettings().BGMLib = "/music";
			// Parity is set by its message text and read back as a number; the even text comes
			// back as 2.
			config.GetPortSettings().Parity = FileManagerUtil.GetMessage("ID_PARITY_EVEN");
			// RecentProject is a struct, which is why its fields can be set on a local that was
			// never assigned.
			RecentProject p; p.Name = "p1"; p.Path = "/x/p1.prj"; p.Date = DateTime.Today;
			config.GetRecentProjects().Add(p);
			Assert.True(config.Save());

			ConfigFile again = new ConfigFile();
			Assert.True(again.Open(file));
			Assert.Equal("/music", again.GetFolderSettings().BGMLib);
			Assert.Equal(2u, again.GetPortSettings().GetParity_uint());
			// After reload the count is the fixed RecentProjectCount, not the one project added.
			Assert.Equal(FileManagerUtil.RecentProjectCount, again.ProjectCount);
			Assert.Equal("p1", ((RecentProject)again.GetRecentProjects()[0]).Name);
		}

		[Fact]
		public void ProjectIsCreatedOpenedSavedAndClosed()
		{
			PADA600Project project = new PADA600Project();
			Assert.True(project.Create("demo", _dir, Templates));
			string prj = Path.Combine(_dir, "demo", "demo" + FileManagerUtil.ProjectExt);
			XmlDocument doc = new XmlDocument();
			doc.Load(prj);
			Assert.Equal("PA-DT600(B)", doc.SelectSingleNode("Project").Attributes["Model"].Value);
			Assert.Equal("demo", doc.SelectSingleNode("Project").Attributes["name"].Value);

			// The seven values come back in this order as strings, for example the CM constant as
			// "CM" and ContMode as "CONT".
			project.GetKeyFile().SetKeySettings("EXT1", FileManagerUtil.CM, "5", FileManagerUtil.ContMode, "3", "00:10", FileManagerUtil.ShuffleOn, FileManagerUtil.EmergencyOn);
			project.GetPatternFile().Patterns.AddCategory("PTN1");
			project.GetPatternFile().Patterns.AddValue("PTN1", "CM_PLAYNUM", "1");
			project.GetScheduleFile().Schedule.AddValue(FileManagerUtil.SchdRoot, FileManagerUtil.SchdMon, "PTN1");
			project.GetPlaylistFile().PlayList.AddCategory("501");
			project.GetPlaylistFile().PlayList.AddValue("501", FileManagerUtil.Volume, "4");
			project.GetYearFile().Year.ModifyValue(FileManagerUtil.YearCategory, FileManagerUtil.YearKey, "2031");
			Assert.True(project.GetKeyFile().Save());
			Assert.True(project.GetPatternFile().Save());
			Assert.True(project.GetScheduleFile().Save());
			Assert.True(project.GetPlaylistFile().Save());
			Assert.True(project.GetYearFile().Save());
			// Each file is saved on its own before Close; reopening from the .prj then reads them
			// all back.
			Assert.True(project.Close());

			PADA600Project reopened = new PADA600Project();
			Assert.True(reopened.Open(prj));
			string type = "", pl = "", mode = "", count = "", time = "", shuffle = "", emergency = "";
			reopened.GetKeyFile().ReadKeySettings("EXT1", ref type, ref pl, ref mode, ref count, ref time, ref shuffle, ref emergency);
			Assert.Equal(new[] { "CM", "5", "CONT", "3", "00:10", "ON", "ON" }, new[] { type, pl, mode, count, time, shuffle, emergency });
			Assert.Equal("1", reopened.GetPatternFile().Patterns.GetValue("PTN1", "CM_PLAYNUM"));
			Assert.Equal("PTN1", reopened.GetScheduleFile().Schedule.GetValue("ROOT", "MONDAY"));
			Assert.Equal("4", reopened.GetPlaylistFile().PlayList.GetValue("501", FileManagerUtil.Volume));
			Assert.Equal("2031", reopened.GetYearFile().Year.GetValue("YEAR", "YEAR"));
			// The template CM list holds 99 under the blank category and blank key.
			Assert.Equal("99", reopened.GetCMListFile().CMList.GetValue(" ", " "));
		}

		[Fact]
		public void ProjectCreationAndFileOpeningReportMissingFiles()
		{
			string empty = Path.Combine(_dir, "empty");
			Directory.CreateDirectory(empty);
			// A template folder without the setup file makes Create throw FileException with that
			// message text.
			FileException ex = Assert.Throws<FileException>(() => new PADA600Project().Create("p", _dir, empty));
			Assert.Equal(FileManagerUtil.GetMessage("ID_SETUP_FILE_NOT_FOUND"), ex.Message);
			ex = Assert.Throws<FileException>(() => new KeyFile().Open(Path.Combine(_dir, "none.key")));
			Assert.Equal("The key file could not be opened.", ex.Message);
			// A missing project file makes Open return false, while KeyFile.Open above throws.
			Assert.False(new PADA600Project().Open(Path.Combine(_dir, "none.prj")));
		}

		[Fact]
		public void IniFileKeepsOrderAndBlankNames()
		{
			INIFile ini = new INIFile();
			ini.AddCategory("B");
			ini.AddCategory(" ");
			ini.AddValue(" ", " ", "2");
			ini.AddValue(" ", "cm001", "a.jav");
			ini.AddValue("B", "z", "1");
			ini.AddValue("B", "a", "2");
			// A duplicate key within a category is refused with false.
			Assert.False(ini.AddValue("B", "a", "3"));
			Assert.True(ini.RenameCategory("B", "C"));
			Assert.True(ini.RenameKey("C", "z", "y"));
			string file = Path.Combine(_dir, "t.ini");
			Assert.True(INIFile.WriteIni(ini, file));

			INIFile read = INIFile.ReadIni(file);
			// Categories and keys come back in insertion order rather than sorted, and renamed
			// entries keep their places.
			Assert.Equal(new[] { "C", " " }, read.GetCategories());
			Assert.Equal(new[] { "y", "a" }, read.GetKeys("C"));
			Assert.Equal("2", read.GetValue(" ", " "));
			// Index access counts from zero: category 1 is the blank one and key 1 in it is cm001.
			Assert.Equal("a.jav", read.GetValue(1, 1));
			// Unknown category or key names give null rather than throwing.
			Assert.Null(read.GetKeys("missing"));
			Assert.Null(read.GetValue("C", "missing"));
		}
	}
}
