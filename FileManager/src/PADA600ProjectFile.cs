using System;
using System.IO;
using System.Xml;

namespace FileManager
{
	/// <summary>
	/// PADComp0005xProject Objects
	/// </summary>
	public class PADA600ProjectFile : ProjectFile
	{
		/// <summary>SETUP file name</summary>
		private string _setupName;
		/// <summary>KEYCONFIG file name</summary>
		private string _keyName;
		/// <summary>PL file name</summary> 
		private string _plName;
		/// <summary>CM LIST file name</summary>
		private string _cmName;
		/// <summary>BGM LIST file name</summary>
		private string _bgmName;
		/// <summary>PATTERN file name</summary>
		private string _patternName;
		/// <summary>SCHEDULE file name</summary>
		private string _scheduleName;
		/// <summary>PATTERN COMMENT LIST file name</summary>
		private string _commentName;
		/// <summary>YEAR FILE file name</summary>
		private string _yearName;
		/// <summary>
		/// SETUP file name
		/// </summary>
		public string SetupInf
		{
			get { return _setupName; }
		}

		/// <summary>
		/// KEYCONFIG file name
		/// </summary>
		public string DefaultKey
		{
			get { return _keyName; }
		}
	
		/// <summary>
		/// CM LIST file name
		/// </summary>
		public string CMLst
		{
			get { return _cmName; }
		}

		/// <summary>
		///PL file name
		/// </summary>
		public string DefaultPl
		{
			get { return _plName; }
		}

		/// <summary>
		/// BGM LIST file name
		/// </summary>
		public string BGMLst
		{
			get { return _bgmName; }
		}

		/// <summary>
		///PATTERN file name
		/// </summary>
		public string DefaultPtn
		{
			get { return _patternName; }
		}

		/// <summary>
		/// SCHEDULE file name
		/// </summary>
		public string DefaultSch
		{
			get { return _scheduleName; }
		}

		/// <summary>
		/// PATTERN COMMENT LIST file name
		/// </summary>
		public string PatternCommentName
		{
			get { return _commentName; }
		}

		/// <summary>
		/// YEAR FILE file name
		/// </summary>
		public string YearName
		{
			get { return _yearName; }
		}

		/// <summary>
		/// Constructor
		///	Initializes parameters with default values
		/// </summary>
		public PADA600ProjectFile()
		{
			// Project name and directory stay empty until OnCreate or OnOpen sets them; OnSave
			// refuses to write while either is empty.
			this._projectName	= "";
			this._filePath		= "";
			// The model string is written into every saved project and OnOpen rejects any file
			// whose model differs from it.
			this._appModel		= FileManagerUtil.GetMessage("ID_PADA600_MODEL");
			// Each work file name starts at its library default so a new project lists a full set
			// of files before anything is opened.
			this._setupName		= FileManagerUtil.DefSetupFileName;
			this._plName		= FileManagerUtil.DefPlayListFileName;
			this._keyName		= FileManagerUtil.DefKeyFileName;
			this._cmName		= FileManagerUtil.DefCMListFileName;
			this._bgmName		= FileManagerUtil.DefBGMListFileName;
			this._scheduleName	= FileManagerUtil.DefScheduleFileName;
			this._patternName	= FileManagerUtil.DefPatternFileName;
			this._commentName	= FileManagerUtil.DefCommentFileName;
			this._yearName		= FileManagerUtil.DefYearFileName;
		}

		/// <summary>
		/// Creates a new project.
		/// Call this in PADComp0005xMain.
		/// </summary>
		/// <param name="prjName">project file name</param>
		/// <param name="workFilePath">work file directory name</param>
		/// <returns>TRUE: succeeded, FALSE: failed</returns>
		protected override bool OnCreate(string prjName, string workFilePath)
		{
			// Create project file
			if (this.CreateProjectXml(prjName, workFilePath))
			{
				// Name and directory are stored only when the XML was written, but the method
				// still returns true either way.
				this._filePath		= workFilePath;
				this._projectName	= prjName;
			} 
			return true;
		}
		/// <summary>
		/// Opens an original project file(.prj).
		/// Call this in PADComp0005xMain.
		/// </summary>
		/// <param name="fileName">project file path</param>
		/// <returns>TRUE: succeeded FALSE: failed</returns>
		protected override bool OnOpen(string fileName)
		{
			// Read project's work file names
			bool ret = this.OpenProjectXml(fileName);
			if (ret)
			{
				// The project name is taken from the file name, replacing the name attribute read
				// from inside the XML.
				this._projectName = Path.GetFileNameWithoutExtension(fileName);
			}
			return ret;
		}
		/// <summary>
		/// Overwrites the current project.
		/// Call this in PADComp0005xMain.
		/// </summary>
		/// <returns>TRUE:succeeded,FALSE:failed</returns>
		protected override bool OnSave()
		{
			// Passing null for both arguments makes CreateProjectXml reuse the stored name and
			// directory.
			return this.CreateProjectXml(null, null);
		}
		/// <summary>
		/// Saves the current project as a new or existing project. 
		///	Call this in PADComp0005xMain.
		/// </summary>
		/// <param name="newProjectName">new project name</param>
		/// <param name="newFilePath">new project's file path name (directory path)</param>
		/// <returns>TRUE:succeeded,FALSE:failed</returns>
		protected override bool OnSaveAs(string newProjectName, string newFilePath)
		{
			// The stored project name and directory are not changed here, so a later OnSave still
			// writes to the old location.
			return this.CreateProjectXml(newProjectName, newFilePath);
		}
		/// <summary>
		/// Closes the current project file.
		/// Call this in PADComp0005xMain whenever a project is closed.
		/// </summary>
		/// <returns>always TRUE</returns>
		protected override bool OnClose()
		{
			return true;
		}

		/// <summary>
		///	Returns the Setup file name   Call this before launching PADCOMP0005x.
		/// </summary>
		/// <returns>Setup file name </returns>
		protected override string OnGetSetupFilename()
		{
			return this._setupName;
		}

		/// <summary>
		/// Returns the Pattern file name   Call this before launching PADCOMP0005x.
		/// </summary>
		/// <returns>Pattern file name </returns>
		protected override string OnGetPatternFilename()
		{
			return this._patternName;
		}
		/// <summary>
		/// Returns the Schedule file name   Call this before launching PADCOMP0005x.
		/// </summary>
		/// <returns>Schedule file name </returns>
		protected override string OnGetScheduleFilename()
		{
			return this._scheduleName;
		}

		/// <summary>
		///	Returns the Key file name   Call this before launching PADCOMP0005x.
		/// </summary>
		/// <returns>Key file name</returns>
		protected override string OnGetKeyFilename()
		{
			return this._keyName;
		}
		/// <summary>
		/// Returns the Play list file name.  Call this before launching PADCOMP0005x.
		/// </summary>
		/// <returns>Play list file name</returns>
		protected override string OnGetPlFilename()
		{
			return this._plName;
		}
		/// <summary>
		///	Returns the CM list file name  Call this before launching PADCOMP0005x.
		/// </summary>
		/// <returns>CM list file name</returns>
		protected override string OnGetCMListFilename()
		{
			return this._cmName;
		}
		/// <summary>
		///	Returns the BGM list file name  Call this before launching PADCOMP0005x.
		/// </summary>
		/// <returns>BGM list file name</returns>
		protected override string OnGetBGMListFilename()
		{
			return this._bgmName;
		}

		/// <summary>
		/// Returns the Pattern Comment file name   Call this before launching PADCOMP0005x.
		/// </summary> 
		/// <returns>Pattern Comment file name</returns>
		protected override string OnGetCommentFilename()
		{
			return this._commentName;
		}
		/// <summary>
		///	Returns the Year FIle file name  Call this before launching PADCOMP0005x.  
		/// </summary>
		/// <returns>Year FILE file name</returns>
		protected override string OnGetYearFilename()
		{
			return this._yearName;
		}

		/// <summary>
		///	Returns all non-empty work file names   Call this before launching PADCOMP0005x.
		/// </summary>
		/// <returns>work file names</returns>
		protected override string[] OnGetAllFileNames()
		{
			// The array is sized for every work file, so when some names are empty the trailing
			// slots stay null; callers must stop at the first null.
			string[]	ret = new string[FileManagerUtil.DA600NoOfWorkFiles];
			int			index = 0;
			// The order here (setup, schedule, pattern, key, playlist, CM, BGM, comment, year)
			// fixes the position of each name in the result.
			if (_setupName.Length > 0)
			{
				ret[index] = this._setupName;
				index++;
			}
			if (_scheduleName.Length > 0)
			{
				ret[index] = this._scheduleName;
				index++;
			}
			if (_patternName.Length > 0)
			{
				ret[index] = this._patternName;
				index++;
			}
			if (_keyName.Length > 0)
			{
				ret[index] = this._keyName;
				index++;
			}
			if (_plName.Length > 0)
			{
				ret[index] = this._plName;
				index++;
			}
			if (_cmName.Length > 0)
			{
				ret[index] = this._cmName;
				index++;
			}
			if (_bgmName.Length > 0)
			{
				ret[index] = this._bgmName;
				index++;
			}
			if (_commentName.Length > 0)
			{
				ret[index] = this._commentName;
				index++;
			}
			if (_yearName.Length > 0)
			{
				ret[index] = this._yearName;
				index++;
			}
			
			return (ret);
		}

		/// <summary>
		/// Creates a project XML DOM and saves as XML.
		/// </summary>
		/// <param name="prjName">project file name</param>
		///	<param name="filePath">project path name</param>
		/// <returns>true succeeded false faild</returns>
		private bool CreateProjectXml(string prjName, string filePath)
		{
			XmlTextWriter xmlObj = null;
			try
			{
				// Set project Name, if null
				if (prjName == null)
				{
					// A null argument with no stored value cannot form a path, so nothing is
					// written and false is returned.
					if (this._projectName.Length == 0)
					{
						return false;
					}
					prjName = this._projectName;
				}
				// Set project path, if null
				if (filePath == null)
				{
					if(this._filePath.Length == 0)
					{
						return false;
					}
					filePath	= this._filePath;
				}
				// Create project file path
				string projectFilePath = string.Format("{0}\\{1}{2}",
					filePath, prjName, FileManagerUtil.ProjectExt);

				// A null encoding lets XmlTextWriter write UTF-8.
				xmlObj = new XmlTextWriter(projectFilePath, null);
				xmlObj.Formatting = Formatting.Indented;
				// Passing true writes standalone="yes" in the XML declaration.
				xmlObj.WriteStartDocument(true);
				xmlObj.WriteStartElement(FileManagerUtil.ProjectElement);
			
				xmlObj.WriteAttributeString(FileManagerUtil.ProjectName,
					prjName);
				// Set project path as empty.
				// It can be modified without updating project file when project directory is moved
				xmlObj.WriteAttributeString(FileManagerUtil.ProjectPath,
					"");
				// OpenProjectXml compares this attribute exactly, so changing the model string
				// makes older project files fail to open.
				xmlObj.WriteAttributeString(FileManagerUtil.AppModel,
					this._appModel);

				// file names
				xmlObj.WriteStartElement(FileManagerUtil.FilesElement);
				// setup file 
				xmlObj.WriteStartElement(FileManagerUtil.SetupFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._setupName);
				xmlObj.WriteEndElement();
				// key config file 
				xmlObj.WriteStartElement(FileManagerUtil.KeyFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._keyName);
				xmlObj.WriteEndElement();

				// pattern file 
				xmlObj.WriteStartElement(FileManagerUtil.PatternFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._patternName);
				xmlObj.WriteEndElement();

				// schedule file
				xmlObj.WriteStartElement(FileManagerUtil.ScheduleFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._scheduleName);
				xmlObj.WriteEndElement();

				// PL file 
				xmlObj.WriteStartElement(FileManagerUtil.PlFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._plName);
				xmlObj.WriteEndElement();

				// CM list file 
				xmlObj.WriteStartElement(FileManagerUtil.CMFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._cmName);
				xmlObj.WriteEndElement();

				// BGM list file
				xmlObj.WriteStartElement(FileManagerUtil.BGMFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._bgmName);
				xmlObj.WriteEndElement();

				// Pattern Comment file
				xmlObj.WriteStartElement(FileManagerUtil.PatternCommentFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._commentName);
				xmlObj.WriteEndElement();
				// Year file
				xmlObj.WriteStartElement(FileManagerUtil.YearFileElement);
				xmlObj.WriteAttributeString(FileManagerUtil.FilesNameAttrib,
					this._yearName);
				xmlObj.WriteEndElement();

				// files element end
				xmlObj.WriteEndElement();

				xmlObj.WriteEndElement();
				xmlObj.WriteEndDocument();
				xmlObj.Flush();
			}
			catch
			{
				// Write errors go to the caller unchanged, while the finally block still closes
				// the writer so the file is not left locked.
				throw;
			}
			finally
			{
				if (xmlObj != null)
				{
					xmlObj.Close();
				}
			}
			// True here means the file was written; the only false results are the missing-name
			// and missing-path cases above.
			return true;
		}
	
		/// <summary>
		/// Reads a project XML DOM.
		/// </summary>
		/// <param name="fileName">project file path</param>
		/// <returns>true succeed false failed</returns>
		private bool OpenProjectXml(string fileName)
		{
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(fileName);
				// Without a namespace manager this selects the root element by its plain name
				// only.
				XmlNode prjNode = xmlDoc.SelectSingleNode(FileManagerUtil.ProjectElement);
				if (prjNode == null)
				{
					return false;
				}

				// A root element without the name or model attribute causes a
				// NullReferenceException, which the catch below wraps as a read error.
				string projectName	= prjNode.Attributes[FileManagerUtil.ProjectName].Value;

				string appModel		= prjNode.Attributes[FileManagerUtil.AppModel].Value;
				// The comparison is ordinal and case-sensitive; a project saved for another model
				// is refused with false, not an exception.
				if (!appModel.Equals(this._appModel))
				{
					return false;
				}
				this._projectName	= projectName;

				// The directory comes from the path being opened, not from the file, because the
				// saved path attribute is always empty.
				string	filePath	= String.Empty;
				char[]	seps		= { '\\', '/' };
				string[] stArr		= fileName.Split(seps);
				// Both separators are accepted and every part except the last is joined with
				// backslashes. Example: C:/Work/Shop1.prj gives C:\Work.
				for (int i = 0; i < stArr.Length - 1; i++)
				{
					filePath = filePath + stArr[i] + "\\";
				}
				// A bare file name leaves filePath empty, so the trailing-separator trim is
				// skipped.
				if (filePath.Length > 0)
				{
					filePath		= filePath.Substring(0, filePath.Length - 1);
				}
				_filePath			= filePath;

				// file path and name
				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.SetupFileElement));
				// A missing element keeps the name the object already had (the constructor default
				// on a fresh object), so older project files still load.
				if (prjNode != null)
				{
					this._setupName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.PatternFileElement));
				if (prjNode != null)
				{
					this._patternName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.ScheduleFileElement));
				if (prjNode != null)
				{
					this._scheduleName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.KeyFileElement));
				if (prjNode != null)
				{
					this._keyName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.PlFileElement));
				if (prjNode != null)
				{
					this._plName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.CMFileElement));
				if (prjNode != null)
				{
					this._cmName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.BGMFileElement));
				if (prjNode != null)
				{
					this._bgmName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.PatternCommentFileElement));
				if (prjNode != null)
				{
					this._commentName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}
				prjNode	= xmlDoc.SelectSingleNode(
					string.Format("{0}/{1}/{2}",
					FileManagerUtil.ProjectElement, 
					FileManagerUtil.FilesElement,
					FileManagerUtil.YearFileElement));
				if (prjNode != null)
				{
					this._yearName = prjNode.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				return true;
			}
			catch (Exception e)
			{
				// Every load or parse failure, including a malformed file or a missing attribute,
				// is wrapped in one FileException with the read-error message.
				throw new FileException(FileManagerUtil.GetMessage("PRJFILE_READ_ERR"), e);
			}
		}
	}
}
