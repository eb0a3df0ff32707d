using System;

namespace FileManager
{
	/// <summary>
	/// Folder settings of the configuration file.
	/// </summary>
	public class FolderSettings
	{
		/// <summary>DA600 working folder (projects)</summary>
		public string DA600WorkingDir;
		/// <summary>Chime library folder</summary>
		public string ChimeLib;
		/// <summary>BGM library folder</summary>
		public string BGMLib;
		/// <summary>CM library folder</summary>
		public string CMLib;
		/// <summary>Folder of the template files of a new project</summary>
		public string DefaultDir;

		/// <summary>
		/// Constructor
		/// Initializes the folders with their default values.
		/// </summary>
		public FolderSettings()
		{
			PopulateDefaultValues();
		}

		/// <summary>
		/// Sets every folder to its default under the current directory, as ConfigFile falls back.
		/// </summary>
		public void PopulateDefaultValues()
		{
			string current = System.Environment.CurrentDirectory + "\\";
			DA600WorkingDir	= current + FileManagerUtil.GetMessage("ID_FOLDER_MYPROJECTS_DA600");
			ChimeLib		= current + FileManagerUtil.GetMessage("ID_FOLDER_CHIME");
			CMLib			= ChimeLib;
			BGMLib			= current + FileManagerUtil.GetMessage("ID_FOLDER_BGM");
			DefaultDir		= current + FileManagerUtil.GetMessage("ID_FOLDER_DEFAULT");
		}
	}
}
