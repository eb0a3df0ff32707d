/*
 * Base type for a project's index file: public methods forward to protected virtual hooks, so a
 * subclass decides how the file is created, opened and saved and which data file names and folder
 * it reports. The defaults do no work, returning true for actions and null for names.
 */
namespace FileManager
{
	/// <summary>
	/// Base Class 
	/// </summary>
	public class ProjectFile
	{
		/// <summary>
		/// Exposed read-only through ProjectName, ProjectPath and AppModel; the base class doesn't
		/// assign them, so a subclass must, and ProjectPath is the folder that PADA600Project joins
		/// every file name to.
		/// </summary>
		protected	string			_projectName;
		protected	string			_filePath;
		protected	string			_appModel;

		public string ProjectName
		{
			get
			{
				return _projectName;
			}
		}
		public string ProjectPath
		{
			get
			{
				return _filePath;
			}
		}
		public string AppModel
		{
			get
			{
				return _appModel;
			}
		}

		public bool Create(string prjName, string workFilePath)
		{
			return OnCreate(prjName, workFilePath);
		}

		public bool Open(string fileName)
		{
			return OnOpen(fileName);
		}

		public bool Save()
		{
			return OnSave();
		}

		public bool SaveAs(string newProjectName, string newFilePath)
		{
			return OnSaveAs(newProjectName, newFilePath);
		}

		public bool Close()
		{
			return OnClose();
		}

		public string GetSetupFilename()
		{
			return OnGetSetupFilename();
		}
		public string GetKeyFilename()
		{
			return OnGetKeyFilename();
		}
		public string GetPlFilename()
		{
			return OnGetPlFilename();
		}

		public string GetCMListFilename()
		{
			return OnGetCMListFilename();
		}

		public string GetBGMListFilename()
		{
			return OnGetBGMListFilename();
		}

		public string GetPatternFilename()
		{
			return OnGetPatternFilename();
		}

		public string GetScheduleFilename()
		{
			return OnGetScheduleFilename();
		}

		/// <summary>
		/// Forwards to OnGetCommentFilename, whose name differs from this method's.
		/// </summary>
		public string GetPatternCommentFilename()
		{
			return OnGetCommentFilename();
		}

		public string GetYearFilename()
		{
			return OnGetYearFilename();
		}

		public string[] GetAllFileNames()
		{
			return OnGetAllFileNames();
		}

		/// <summary>
		/// Action hooks return true by default without touching any file; subclasses override the
		/// ones they need.
		/// </summary>
		protected virtual bool OnCreate(string prjFileName, string workFilePath)
		{
			return true;
		}

		protected virtual bool OnOpen(string fileName)
		{
			return true;
		}

		protected virtual bool OnSave()
		{
			return true;
		}

		protected virtual bool OnSaveAs(string newProjectName, string newFilePath)
		{
			return true;
		}

		protected virtual bool OnClose()
		{
			return true;
		}

		/// <summary>
		/// Name hooks return null by default; PADA600Project reads Length on these results, so a
		/// subclass used there must override each one and return a string, empty to skip a file.
		/// </summary>
		protected virtual string OnGetSetupFilename()
		{
			return null;
		}
		protected virtual string OnGetKeyFilename()
		{
			return null;
		}
		protected virtual string OnGetPlFilename()
		{
			return null;
		}
		protected virtual string OnGetCMListFilename()
		{
			return null;
		}
		protected virtual string OnGetBGMListFilename()
		{
			return null;
		}

		protected virtual string[] OnGetAllFileNames()
		{
			return null;
		}
		protected virtual string OnGetPatternFilename()
		{
			return null;
		}
		protected virtual string OnGetScheduleFilename()
		{
			return null;
		}
		protected virtual string OnGetCommentFilename()
		{
			return null;
		}

		protected virtual string OnGetYearFilename()
		{
			return null;
		}
	}
}
