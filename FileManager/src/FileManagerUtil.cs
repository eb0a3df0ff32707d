/*
 * Central table of the XML element and attribute names, default setting values, work-file names
 * and INI section and key strings shared by the FileManager file classes, plus GetMessage, which
 * looks up display text in the assembly's embedded message resources. Everything except
 * RecentProjectCount and GetMessage is a const, so C# copies each value into every compiled
 * caller, and changing one means recompiling the assemblies that use it. The only state the class
 * holds is the static RecentProjectCount.
 */
using System;
using System.Resources;

namespace FileManager
{
	/// <summary>
	/// Names, default values and messages shared by the FileManager file classes.
	/// </summary>
	public class FileManagerUtil
	{
		#region Config.xml
		/// <summary>
		/// Element and attribute names of Config.xml. XML names are case-sensitive, so a change in
		/// spelling or case here stops matching files written with the old name.
		/// </summary>
		public const string RootElement				= "Configuration";
		public const string GenSettingsElement		= "GeneralSettings";
		public const string PortSettingsElement		= "PortSettings";
		public const string FolderSettingsElement	= "FolderSettings";
		public const string RecentProjectsElement	= "RecentProjects";
		public const string WebNode					= "WebSite";
		public const string WebAttrib				= "url";
		public const string LogStatus				= "LogStatus";
		public const string TimeSync				= "TimeSync";
		public const string CommTimeOut				= "CommTimeOut";
		public const string PADA600DeviceName		= "DeviceName";
		public const string PortName				= "PortName";
		public const string TransmissionRate		= "TransmissionRate";
		public const string DataBits				= "DataBits";
		public const string Parity					= "Parity";
		public const string StopBits				= "StopBits";
		public const string FlowControl				= "FlowControl";
		public const string DA600WorkingDir			= "DA600WorkingDir";
		public const string ChimeLib				= "ChimeLib";
		public const string BGMLib					= "BGMLib";
		public const string CMLib					= "CMLib";
		public const string DefaultDir				= "DefaultDir";
		/// <summary>Count attribute of the recent projects, written and read by ConfigFile</summary>
		public const string RecentProjectsCount		= "Num";
		/// <summary>Recent project entry and root of the project file</summary>
		public const string ProjectElement			= "Project";
		/// <summary>
		/// ProjectName and FilesNameAttrib are both "name" but are separate constants; changing one
		/// leaves the other as it was.
		/// </summary>
		public const string ProjectName				= "name";
		public const string ProjectPath				= "path";
		public const string ProjectDate				= "date";

		/// <summary>
		/// A static field rather than a const: it can be reassigned at run time, and callers read
		/// its current value instead of a compiled-in copy.
		/// </summary>
		public static int RecentProjectCount		= 5;
		/// <summary>
		/// The numeric defaults are ulong to match GeneralSettings fields such as TimeSync and
		/// CommunicationTimeOut; in the milliseconds those fields document, DefaultTimeSync is 1 s
		/// and DefaultCommTimeOut 10 s.
		/// </summary>
		public const ulong DefaultTxRate			= 9600;
		public const ulong DefaultDataBits			= 8;
		public const ulong DefaultStopBits			= 1;
		public const ulong DefaultTimeSync			= 1000;
		public const ulong DefaultCommTimeOut		= 10000;
		public const bool DefaultLogStatus			= false;
		public const string DefaultDA600DeviceName	= "DA600";
		public const string DefaultWebSite			= "http://localhost/";
		#endregion

		#region Project file and work files
		public const string AppModel					= "Model";
		public const string FilesElement				= "Files";
		public const string FilesNameAttrib				= "name";
		public const string SetupFileElement			= "Setup";
		public const string KeyFileElement				= "Key";
		public const string PatternFileElement			= "Pattern";
		public const string ScheduleFileElement			= "Schedule";
		public const string PlFileElement				= "PlayList";
		public const string CMFileElement				= "CMList";
		public const string BGMFileElement				= "BGMList";
		public const string PatternCommentFileElement	= "PatternComment";
		public const string YearFileElement				= "Year";
		/// <summary>
		/// ProjectExt carries its leading dot, so appending it straight to a name gives, for
		/// example, "Demo.prj".
		/// </summary>
		public const string ProjectExt					= ".prj";
		/// <summary>
		/// The count equals the nine file elements from SetupFileElement through YearFileElement
		/// and the nine default names from DefSetupFileName through DefYearFileName.
		/// </summary>
		public const int DA600NoOfWorkFiles				= 9;
		public const int ExpImpBinFileCount				= 5;
		/// <summary>Folders on the export target; the path is built as root + dir + "\" + name</summary>
		public const string SETUPDir					= "SETUP";
		public const string SCRDir						= "SCR";

		public const string DefSetupFileName			= "SETUP.INF";
		public const string DefKeyFileName				= "DEFAULT.KEY";
		public const string DefPlayListFileName			= "DEFAULT.PL";
		public const string DefCMListFileName			= "CM.LST";
		public const string DefBGMListFileName			= "BGM.LST";
		public const string DefPatternFileName			= "DEFAULT.PTN";
		public const string DefScheduleFileName			= "DEFAULT.SCH";
		public const string DefCommentFileName			= "COMMENT.LST";
		public const string DefYearFileName				= "year.ini";
		public const string DefScheduleBinFileName		= "SCHEDULE.BIN";
		public const string DefKeyConfBinFileName		= "KEYCONF.BIN";
		public const string DefCMBinFileName			= "CM.BIN";
		public const string DefBGMBinFileName			= "BGM.BIN";
		#endregion

		#region Setup file
		/// <summary>Relay name bytes: 8 characters and a terminating NUL</summary>
		public const int RelayNameLength	= 9;
		/// <summary>
		/// Eight relay defaults, RY1 to RY8, each three characters, within the eight characters
		/// that RelayNameLength leaves before the NUL.
		/// </summary>
		public const string Relay1Default	= "RY1";
		public const string Relay2Default	= "RY2";
		public const string Relay3Default	= "RY3";
		public const string Relay4Default	= "RY4";
		public const string Relay5Default	= "RY5";
		public const string Relay6Default	= "RY6";
		public const string Relay7Default	= "RY7";
		public const string Relay8Default	= "RY8";
		#endregion

		#region Year, schedule, pattern and playlist files
		/// <summary>
		/// Section and key names of the INI-style files; INIFile compares names exactly, so case
		/// matters here too.
		/// </summary>
		public const string YearCategory	= "YEAR";
		public const string YearKey			= "YEAR";
		public const string MonthKey		= "MONTH";
		public const string SchdRoot		= "ROOT";
		public const string SchdMon			= "MONDAY";
		public const string SchdTue			= "TUESDAY";
		public const string SchdWed			= "WEDNESDAY";
		public const string SchdThu			= "THURSDAY";
		public const string SchdFri			= "FRIDAY";
		public const string SchdSat			= "SATURDAY";
		public const string SchdSun			= "SUNDAY";
		public const string NoUseSection	= "NoUse";
		public const string NoUseNumKey		= "NUM";
		public const int MaxNoUse			= 99;
		/// <summary>Playlist volume key, the same as PlayList.PlVolumeKey</summary>
		public const string Volume			= "volume";
		public const int PlayListChimeCount	= 99;
		#endregion

		#region Key file
		public const string ControlInputSec			= "EXT";
		public const string FunctionKeySec			= "FUNCTION";
		public const int DirectCISecCount			= 2;
		public const int BinaryCISecCount			= 6;
		public const int ProofreadingControlIPRow	= 2;
		public const int SectionStartRow			= 1;
		public const string Types			= "TYPE";
		public const string None			= "NONE";
		public const string PlayList		= "PLAYLIST";
		public const string PatternType		= "PATTERN";
		public const string Mode			= "MODE";
		public const string Relay			= "RY";
		public const string TimeInterval	= "TIME";
		public const string PlayMode		= "PlayMode";
		public const string PlayCount		= "PlayCount";
		public const string Shuffle			= "Shuffle";
		public const string Emergency		= "Emergency";
		public const string CM				= "CM";
		public const string BGM				= "BGM";
		public const string Make			= "MAKE";
		public const string Recording		= "RECORDING";
		public const string Deletion		= "DELETION";
		public const string Fade			= "FADE";
		public const string CMStop			= "CMSTOP";
		public const string BGMStop			= "BGMSTOP";
		public const string RelayStop		= "RELAYSTOP";
		public const string PatternStop		= "PATTERNSTOP";
		public const string ProofReading	= "PROOFREADING";
		public const string ContMode		= "CONT";
		public const string DayMode			= "DAY";
		public const string TwoDaysMode		= "TWODAYS";
		/// <summary>
		/// ShuffleOn and EmergencyOn are the same string "ON", and the two OFF values likewise, so
		/// a value alone does not tell which key it came from.
		/// </summary>
		public const string ShuffleOn		= "ON";
		public const string ShuffleOff		= "OFF";
		public const string EmergencyOn		= "ON";
		public const string EmergencyOff	= "OFF";
		public const int EndlessCount			= 0;
		public const int IntTimeLessRepCount	= 1;
		/// <summary>
		/// The numbers 1 through 99 inclusive are 99 values, the same as PlayListChimeCount.
		/// </summary>
		public const int PlaylistCMStart		= 1;
		public const int PlaylistCMEnd			= 99;
		#endregion

		/// <summary>
		/// Returns the text of a message id from the FileManager message table; null when absent.
		/// </summary>
		/// <param name="messageId">message id</param>
		/// <returns>message text</returns>
		public static string GetMessage(string messageId)
		{
			// A new ResourceManager is built on every call. GetString looks the id up for the
			// current UI culture, falls back to the neutral resources and matches names
			// case-sensitively.
			ResourceManager r = new ResourceManager("FileManager.Messages", typeof(FileManagerUtil).Assembly);
			return r.GetString(messageId);
		}
	}
}
