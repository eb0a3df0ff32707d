/*
 * Manages a PAD-A600 project as a folder of data files: the setup, key, pattern, schedule, CM
 * list, playlist, BGM list, pattern comment and year files. Each is held by one object built in
 * the constructor and reused for the object's lifetime. File names and the project folder come
 * from _projectFile, so create, open, save-as, export and close walk the same set of files in
 * turn, and the getters hand out those same shared objects. The ScrBin conversions and the
 * export/import path lists use FileManagerUtil's default names joined to _projectFile.ProjectPath,
 * so they depend on that folder being set.
 */
using System.IO;
using System;
using System.Collections;

namespace FileManager
{
	public class PADA600Project : Project
	{
		/// <summary>
		/// One object per data file; each is assigned only in the constructor and then opened,
		/// saved and closed in place, so everything obtained through the getters shares its state.
		/// </summary>
		SetUpFile			_setupFile;
		KeyFile				_keyFile;
		ProjectFile			_projectFile;
		PlFile				_playListFile;
		CMListFile			_cmListFile;
		BGMListFile			_bgmListFile;
		PatternFile			_patternFile;
		ScheduleFile		_scheduleFile;
		YearFile			_yearFile;
		PatternCommentFile	_patternCommentFile;

		ArrayList			arr = new ArrayList();

		/// <summary>
		/// All file objects are created here and never replaced, so one project instance reuses
		/// them across create, open, save and close.
		/// </summary>
		public PADA600Project()
		{
			_setupFile = new SetUpFile();
			// _projectFile is a PADA600ProjectFile, so its overrides supply every file name and
			// the project folder used by the methods below.
			_projectFile = new PADA600ProjectFile();
			_keyFile = new KeyFile();
			_cmListFile = new CMListFile();
			_playListFile = new PlFile();
			_bgmListFile = new BGMListFile();

			_patternFile = new PatternFile();
			_scheduleFile = new ScheduleFile();

			_yearFile = new YearFile();
			_patternCommentFile = new PatternCommentFile();
		}

		// initialize
		protected override bool OnCreate(string newProjectName, string projectPath, string setupPath)
		{
			try
			{
			
				// A null or empty project name or parent path returns false before anything
				// touches the disk.
				if ( newProjectName == null || projectPath == null)							return false;
				if ( newProjectName.Length == 0 || projectPath.Length == 0)					return false;
			
				// All seven required templates are checked before any directory is made, so a
				// missing one throws a FileException naming it and leaves nothing behind; the
				// comment and year templates are optional and handled later.
				if (! Directory.Exists(setupPath))
					throw new FileException(setupPath + "\n" + FileManagerUtil.GetMessage("ID_DEFAULTDIR_NOTFOUND"));
			
				if (! File.Exists(setupPath+@"\"+_projectFile.GetSetupFilename()))
					throw new FileException(FileManagerUtil.GetMessage("ID_SETUP_FILE_NOT_FOUND"));

				if (! File.Exists(setupPath+@"\"+_projectFile.GetKeyFilename()))
					throw new FileException(FileManagerUtil.GetMessage("ID_KEY_FILE_NOT_FOUND"));

				if (! File.Exists(setupPath+@"\"+_projectFile.GetPatternFilename()))
					throw new FileException(FileManagerUtil.GetMessage("ID_PTN_FILE_NOT_FOUND"));

				if (! File.Exists(setupPath+@"\"+_projectFile.GetScheduleFilename()))
					throw new FileException(FileManagerUtil.GetMessage("ID_SCH_FILE_NOT_FOUND"));

				if (! File.Exists(setupPath+@"\"+_projectFile.GetCMListFilename()))
					throw new FileException(FileManagerUtil.GetMessage("ID_CM_FILE_NOT_FOUND"));

				if (! File.Exists(setupPath+@"\"+_projectFile.GetPlFilename()))
					throw new FileException(FileManagerUtil.GetMessage("ID_PL_FILE_NOT_FOUND"));

				if (! File.Exists(setupPath+@"\"+_projectFile.GetBGMListFilename()))
					throw new FileException(FileManagerUtil.GetMessage("ID_BGM_FILE_NOT_FOUND"));

				// CreateSubdirectory does not fail when the folder already exists, but the
				// two-argument File.Copy calls below don't overwrite, so an existing file of the
				// same name makes the copy throw, and that exception is wrapped as
				// PROJECT_CREATE_ERR.
				DirectoryInfo di=new DirectoryInfo(projectPath);
				di.CreateSubdirectory(newProjectName);

				// For example projectPath C:\Projects and name Shop give workPath
				// C:\Projects\Shop; each file path below is workPath, a backslash and the name
				// from _projectFile.
				string workPath=string.Format(@"{0}\{1}", projectPath, newProjectName);

				_projectFile.Create(newProjectName, workPath);
				string setuppath		= workPath+@"\"+_projectFile.GetSetupFilename();
				string keypath			= workPath+@"\"+_projectFile.GetKeyFilename();
				string cmpath			= workPath+@"\"+_projectFile.GetCMListFilename();
				string plpath			= workPath+@"\"+_projectFile.GetPlFilename();
				string bgmpath			= workPath+@"\"+_projectFile.GetBGMListFilename();
				string ptnpath			= workPath+@"\"+_projectFile.GetPatternFilename();
				string schpath			= workPath+@"\"+_projectFile.GetScheduleFilename();
				string commentFilePath	= workPath+@"\"+_projectFile.GetPatternCommentFilename();
				string yearFilePath		= workPath+@"\"+_projectFile.GetYearFilename();

				// Only the seven required templates are copied here; the comment and year files
				// are handled separately below because their templates may be absent.
				File.Copy(setupPath+@"\"+_projectFile.GetSetupFilename(), setuppath);
				File.Copy(setupPath+@"\"+_projectFile.GetPatternFilename(), ptnpath);
				File.Copy(setupPath+@"\"+_projectFile.GetScheduleFilename(), schpath);
				File.Copy(setupPath+@"\"+_projectFile.GetKeyFilename(), keypath);
				File.Copy(setupPath+@"\"+_projectFile.GetCMListFilename(), cmpath);
				File.Copy(setupPath+@"\"+_projectFile.GetPlFilename(), plpath);
				File.Copy(setupPath+@"\"+_projectFile.GetBGMListFilename(), bgmpath);

				// Each file is opened from the new project folder, not from setupPath, so later
				// edits and saves act on the project's own copies.
				_setupFile.Open(setuppath);
				_keyFile.Open(keypath);
				_cmListFile.Open(cmpath);
				_playListFile.Open(plpath);
				_bgmListFile.Open(bgmpath);
				_patternFile.Open(ptnpath);
				_scheduleFile.Open(schpath);

				// With no comment template in setupPath a fresh comment file is made through
				// _patternCommentFile.Create; otherwise the template is copied and opened like the
				// required files.
				if (! File.Exists(setupPath + @"\" + _projectFile.GetPatternCommentFilename()) )
				{
					_patternCommentFile.Create(commentFilePath);
				}
				else
				{
					File.Copy(setupPath+@"\"+_projectFile.GetPatternCommentFilename(), commentFilePath);
					_patternCommentFile.Open(commentFilePath);
				}

				// Same choice for the year file: create it when setupPath has no template, copy
				// and open it when it does.
				if (! File.Exists(setupPath + @"\" + _projectFile.GetYearFilename()) )
				{
					_yearFile.Create(yearFilePath);
				}
				else
				{
					File.Copy(setupPath+@"\"+_projectFile.GetYearFilename(), yearFilePath);
					_yearFile.Open(yearFilePath);
				}

				return true;
			}
			catch(System.IO.PathTooLongException ex) 
			{
				// A too-long path removes the new project folder, if it was made, before the
				// exception is rethrown.
				if (Directory.Exists(projectPath + @"\" + newProjectName) )
				{
					Directory.Delete(projectPath + @"\" + newProjectName);
				}
				throw ex;
			}
			catch (FileException ex)
			{
				// FileExceptions, such as the missing-template errors above, pass through
				// unchanged; any other exception is wrapped with the PROJECT_CREATE_ERR message
				// and kept as the inner exception.
				throw ex;
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_CREATE_ERR"), ex);
			}
		}

		// open PAD-A600 project file
		protected override bool OnOpen(string projectFileName)
		{
			try
			{
			
				// A missing project file or a failed _projectFile.Open returns false without
				// touching any data file.
				FileInfo inFile = new FileInfo(projectFileName);
				if (! inFile.Exists )return false;

				if (! _projectFile.Open(projectFileName) ) return false;


				// open files
				string	fileName = _projectFile.GetSetupFilename();
				string	filePath = "";

				// Each data file's name comes from the opened project file and is joined to its
				// ProjectPath; an empty name skips that file and leaves its object as it was.
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_setupFile.Open(filePath);
				}

				fileName = _projectFile.GetPatternFilename();
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_patternFile.Open(filePath);
				}

				fileName = _projectFile.GetScheduleFilename();
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_scheduleFile.Open(filePath);
				}

				fileName = _projectFile.GetKeyFilename();
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_keyFile.Open(filePath);
				}

				fileName = _projectFile.GetCMListFilename();
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_cmListFile.Open(filePath);
				}

				fileName = _projectFile.GetPlFilename();
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_playListFile.Open(filePath);
				}

				fileName = _projectFile.GetBGMListFilename();
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_bgmListFile.Open(filePath);
				}

				fileName = _projectFile.GetPatternCommentFilename();
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_patternCommentFile.Open(filePath);
				}

				fileName = _projectFile.GetYearFilename();
				if (fileName.Length > 0)
				{
					filePath = string.Format(@"{0}\{1}", _projectFile.ProjectPath, fileName);
					_yearFile.Open(filePath);
				}
				return true;
			}
			catch (FileException ex)
			{
				// FileExceptions from the data files pass through; other exceptions are wrapped
				// with PROJECT_OPEN_ERR.
				throw ex;
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_OPEN_ERR"), ex);
			}

		}

		// save projectFile, datafiles as new project name
		protected override bool OnSaveAs(string newProjectName, string newPath)
		{
			// newdir starts empty so that a failure before the subdirectory exists finds
			// Directory.Exists(string.Empty) false and deletes nothing.
			string newdir = string.Empty;

			// An empty name or path returns false before any folder is made.
			if (newProjectName.Length == 0 || newPath.Length == 0) return false;
			try 
			{

				DirectoryInfo di=new DirectoryInfo(newPath);

				// The parent folder is created if needed, then the project subfolder inside it;
				// FullName gives the absolute path, e.g. newPath D:\Backup and name Shop give
				// D:\Backup\Shop.
				if (! di.Exists)
					di.Create();

				DirectoryInfo target;
				target=di.CreateSubdirectory(newProjectName);
				if (target == null) return false;
				newdir = target.FullName;
				// The project file is written first, then SaveTo writes each data file into the
				// same folder, and its result is returned.
				_projectFile.SaveAs(newProjectName, newdir);
				return SaveTo(newdir);
			}
			catch(System.IO.PathTooLongException ex) 
			{
				// On a too-long path the new folder is removed only if it was made; other
				// exceptions pass through or are wrapped as in OnCreate, here with
				// PROJECT_SAVEAS_ERR.
				if (Directory.Exists(newdir) )
				{
					Directory.Delete(newdir);
				}
				throw ex;
			}
			catch (FileException ex)
			{
				throw ex;
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_SAVEAS_ERR"), ex);
			}
		}

		// project close
		protected override bool OnClose()
		{
			// The files are closed one after another; an exception from any Close stops the rest
			// and is wrapped with PROJECT_CLOSE_ERR.
			try
			{
				// file close
				_setupFile.Close();
				_keyFile.Close();
				_patternFile.Close();
				_scheduleFile.Close();
				_cmListFile.Close();
				_playListFile.Close();
				_bgmListFile.Close();
				_yearFile.Close();
				_patternCommentFile.Close();
				return true;
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_CLOSE_ERR"), ex);
			}
		}

		// Get each objects
		protected override SetUpFile OnGetSetUpFile()
		{
			// The getters return the objects built in the constructor, not new ones, so changes
			// made through them are what SaveTo and OnClose later act on.
			return _setupFile;
		}
		protected override KeyFile OnGetKeyFile()
		{
			return _keyFile;
		}
		protected override ProjectFile OnGetProjectFile()
		{
			return _projectFile;
		}
		protected override CMListFile	OnGetCMListFile()
		{
			return _cmListFile;
		}
		protected override BGMListFile OnGetBGMListFile()
		{
			return _bgmListFile;
		}
		protected override PlFile OnGetPlFile()
		{
			return _playListFile;
		}
		protected override PatternFile OnGetPatternFile()
		{
			return _patternFile;
		}
		protected override ScheduleFile OnGetScheduleFile()
		{
			return _scheduleFile;
		}
		protected override PatternCommentFile OnGetPatternCommentFile()
		{
			return _patternCommentFile;
		}
		protected override YearFile OnGetYearFile()
		{
			return _yearFile;
		}


		// Export	
		protected override bool OnExport(string exportToDir)
		{
			// A null target returns false; unlike OnSaveAs, every exception here, FileException
			// included, is wrapped with PROJECT_EXPORT_ERR.
			if (exportToDir == null) return false;

			try 
			{
				return SaveTo(exportToDir);
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_EXPORT_ERR"), ex);
			}
		}

		//  Import
		protected override bool OnImport(string importFrom)
		{
			return true;
		}

		/// <summary>
		/// Builds source and destination pairs for the five files moved to a device on export: the
		/// setup file and the schedule, key-config, CM and BGM binaries that OnScr2Bin writes.
		/// </summary>
		protected override ArrayList OnGetExportPath(string driveSelected)
		{
			byte	i=0;

			// The source and destination arrays are filled in step, so index i pairs each name
			// with its destination; the setup file goes under SETUPDir and the four binaries under
			// SCRDir.
			string[] arrSrc1 = new string[FileManagerUtil.ExpImpBinFileCount];
			arrSrc1[i++] = FileManagerUtil.DefSetupFileName;
			arrSrc1[i++] = FileManagerUtil.DefScheduleBinFileName;
			arrSrc1[i++] = FileManagerUtil.DefKeyConfBinFileName;
			arrSrc1[i++] = FileManagerUtil.DefCMBinFileName;
			arrSrc1[i++] = FileManagerUtil.DefBGMBinFileName;

			i = 0;
			string[] arrDst1 = new string[FileManagerUtil.ExpImpBinFileCount];
			arrDst1[i++] = FileManagerUtil.SETUPDir +"\\"+FileManagerUtil.DefSetupFileName;
			arrDst1[i++] = FileManagerUtil.SCRDir +"\\"+FileManagerUtil.DefScheduleBinFileName;
			arrDst1[i++] = FileManagerUtil.SCRDir +"\\"+FileManagerUtil.DefKeyConfBinFileName;
			arrDst1[i++] = FileManagerUtil.SCRDir +"\\"+FileManagerUtil.DefCMBinFileName;
			arrDst1[i++] = FileManagerUtil.SCRDir +"\\"+FileManagerUtil.DefBGMBinFileName;

			ArrayList  arrPath = new ArrayList();
			FPath path;
			// Sources always sit in the project folder. An empty driveSelected makes each
			// destination the bare file name; otherwise the drive string is prefixed with no
			// separator added, e.g. E: gives E:, then SCRDir, a backslash and the CM binary name.
			for (i=0; i<arrSrc1.Length; i++)
			{
				path = new FPath();
				path.sourcePath = _projectFile.ProjectPath+"\\"+arrSrc1[i];
				if (driveSelected == "")
				{
					path.destPath = arrSrc1[i];
				}
				else
				{
					path.destPath = driveSelected+arrDst1[i];
				}

				arrPath.Add(path);
			}
	
			return arrPath;
		}
	
		/// <summary>
		/// Mirror of OnGetExportPath: each destination is the file's default name in the project
		/// folder, and each source is either the bare name, when driveSelected is empty, or
		/// driveSelected, the matching arrSrc2 folder, a backslash and the name.
		/// </summary>
		protected override ArrayList OnGetImportPath(string driveSelected)
		{
			byte	i=0;

			string[] arrSrc1 = new string[FileManagerUtil.ExpImpBinFileCount];
			arrSrc1[i++] = FileManagerUtil.DefSetupFileName;
			arrSrc1[i++] = FileManagerUtil.DefScheduleBinFileName;
			arrSrc1[i++] = FileManagerUtil.DefKeyConfBinFileName;
			arrSrc1[i++] = FileManagerUtil.DefCMBinFileName;
			arrSrc1[i++] = FileManagerUtil.DefBGMBinFileName;

			// arrSrc2 gives the device folder per index: SETUPDir for the setup file at 0, SCRDir
			// for the four binaries at 1 to 4.
			string[] arrSrc2 = new string[FileManagerUtil.ExpImpBinFileCount];
			arrSrc2[0] = FileManagerUtil.SETUPDir;
			arrSrc2[1] = FileManagerUtil.SCRDir;
			arrSrc2[2] = FileManagerUtil.SCRDir;
			arrSrc2[3] = FileManagerUtil.SCRDir;
			arrSrc2[4] = FileManagerUtil.SCRDir;

			i = 0;
			string[] arrDst1 = new string[FileManagerUtil.ExpImpBinFileCount];
			arrDst1[0] = FileManagerUtil.DefSetupFileName;
			arrDst1[1] = FileManagerUtil.DefScheduleBinFileName;
			arrDst1[2] = FileManagerUtil.DefKeyConfBinFileName;
			arrDst1[3] = FileManagerUtil.DefCMBinFileName;
			arrDst1[4] = FileManagerUtil.DefBGMBinFileName;

			ArrayList  arrPath = new ArrayList();
			FPath path;
			for (i=0; i<arrSrc1.Length; i++)
			{
				path = new FPath();
				path.destPath = _projectFile.ProjectPath+"\\"+arrDst1[i];
				if (driveSelected == "")
				{
					path.sourcePath = arrSrc1[i];
				}
				else
				{
					path.sourcePath = driveSelected+arrSrc2[i]+"\\"+arrSrc1[i];
				}

				arrPath.Add(path);
			}
	
			return arrPath;

		}

		protected override string[] OnGetAllFileNames()
		{
			return _projectFile.GetAllFileNames();
		}

		/// <summary>
		/// Converts the project's script files into binaries: first the playlist into the CM and
		/// BGM binaries, then the schedule, pattern and key files into the schedule and key-config
		/// binaries. Paths use FileManagerUtil's default names in ProjectPath, not the names held
		/// by _projectFile.
		/// </summary>
		protected override bool OnScr2Bin(ref string szErrMsg)
		{
			try 
			{
				string			szPlaylistPath;
				string			szKeyPath;
				string			szSchFilePath;
				string			szPatFilePath;
				string			szKCFBinPath;
				string			szSchedBinPath;
				string			szCMBinPath;
				string			szBGMBinPath;

				szPlaylistPath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefPlayListFileName;
				szKeyPath			= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefKeyFileName;
				szSchFilePath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefScheduleFileName;
				szPatFilePath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefPatternFileName;
				szKCFBinPath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefKeyConfBinFileName;
				szSchedBinPath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefScheduleBinFileName;
				szCMBinPath			= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefCMBinFileName;
				szBGMBinPath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefBGMBinFileName;


				// A missing playlist stops before anything is converted; the message goes back
				// through szErrMsg and the method returns false.
				FileInfo	inFile = new FileInfo(szPlaylistPath);

				if(!inFile.Exists)
				{
					szErrMsg		= FileManagerUtil.GetMessage( "ID_PRJ_PLFILE_NOTFOUND");
					return false;
				}
				else
				{
					short		ret;

					// ScrBin returns -1, -2 or -3 for open, close and conversion errors, each
					// mapped to its own message; any other value is taken as success.
					ret	= ScrBin.scr2bin_plist_convert(szPlaylistPath, szCMBinPath, szBGMBinPath);
					if(ret == -1)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_BINCONV_FOPEN_ERR");
						return false;
					}
					else if(ret == -2)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_BINCONV_FCLOSE_ERR");
						return false;
					}
					else if(ret == -3)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_BINCONV_ERR");
						return false;
					}
				}

				// The key, schedule and pattern checks come after the playlist conversion, so when
				// one of them is missing that conversion has already run.
				FileInfo	keyFile = new FileInfo(szKeyPath);

				if(!keyFile.Exists)
				{
					szErrMsg		= FileManagerUtil.GetMessage( "ID_PRJ_KEYFILE_NOTFOUND");
					return false;
				}

				FileInfo	inFile2 = new FileInfo(szSchFilePath);

				if(!inFile2.Exists)
				{
					szErrMsg		= FileManagerUtil.GetMessage( "ID_PRJ_SCHFILE_NOTFOUND");
					return false;
				}

				FileInfo	inFile3 = new FileInfo(szPatFilePath);

				if(!inFile3.Exists)
				{
					szErrMsg		= FileManagerUtil.GetMessage( "ID_PRJ_PATFILE_NOTFOUND");
					return false;
				}
				else
				{
					short		ret;

					// Arguments: schedule, pattern and key scripts in, then the schedule binary
					// and key-config binary out; return codes map as for the playlist.
					ret	= ScrBin.scr2bin_sch_convert(szSchFilePath, szPatFilePath, szKeyPath, szSchedBinPath, szKCFBinPath);
					if(ret == -1)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_BINCONV_FOPEN_ERR");
						return false;
					}
					else if(ret == -2)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_BINCONV_FCLOSE_ERR");
						return false;
					}
					else if(ret == -3)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_BINCONV_ERR");
						return false;
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				// Only thrown exceptions reach the caller, as a FileException with
				// ID_BINCONV_EXCEPTION; conversion failures are reported by false and szErrMsg.
				throw new FileException(FileManagerUtil.GetMessage( "ID_BINCONV_EXCEPTION"), ex);
			}
		}

		/// <summary>
		/// Reverse of OnScr2Bin: rebuilds the playlist from the CM and BGM binaries, then the
		/// schedule, pattern and key scripts from the schedule and key-config binaries, all at the
		/// default paths in ProjectPath.
		/// </summary>
		protected override bool OnBin2Scr(ref string szErrMsg)
		{
			try 
			{
				string			szPlaylistPath;
				string			szKeyPath;
				string			szSchFilePath;
				string			szPatFilePath;
				string			szKCFBinPath;
				string			szSchedBinPath;
				string			szCMBinPath;
				string			szBGMBinPath;

				szPlaylistPath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefPlayListFileName;
				szKeyPath			= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefKeyFileName;
				szSchFilePath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefScheduleFileName;
				szPatFilePath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefPatternFileName;
				szKCFBinPath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefKeyConfBinFileName;
				szSchedBinPath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefScheduleBinFileName;
				szCMBinPath			= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefCMBinFileName;
				szBGMBinPath		= _projectFile.ProjectPath + "\\" + FileManagerUtil.DefBGMBinFileName;

				// Every missing input reports the same ID_PRJ_IMPORT_FILE_NOTFOUND message, so
				// szErrMsg does not say which file was absent.
				FileInfo	cmFile = new FileInfo(szCMBinPath);

				if(!cmFile.Exists)
				{
					szErrMsg		= FileManagerUtil.GetMessage( "ID_PRJ_IMPORT_FILE_NOTFOUND");
					return false;
				}

				FileInfo	bgmFile = new FileInfo(szBGMBinPath);

				if(!bgmFile.Exists)
				{
					szErrMsg		= FileManagerUtil.GetMessage( "ID_PRJ_IMPORT_FILE_NOTFOUND");
					return false;
				}
				else
				{
					short		ret;

					// Return codes -1, -2 and -3 map to the SCRCONV open, close and conversion
					// messages; any other value counts as success.
					ret	= ScrBin.bin2scr_plist_convert(szPlaylistPath, szCMBinPath, szBGMBinPath);
					if(ret == -1)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_SCRCONV_FOPEN_ERR");
						return false;
					}
					else if(ret == -2)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_SCRCONV_FCLOSE_ERR");
						return false;
					}
					else if(ret == -3)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_SCRCONV_ERR");
						return false;
					}
				}

				// The key-config and schedule binaries are checked only after the playlist
				// conversion has already run.
				FileInfo	keyFile = new FileInfo(szKCFBinPath);

				if(!keyFile.Exists)
				{
					szErrMsg		= FileManagerUtil.GetMessage( "ID_PRJ_IMPORT_FILE_NOTFOUND");
					return false;
				}

				FileInfo	schedFile = new FileInfo(szSchedBinPath);

				if(!schedFile.Exists)
				{
					szErrMsg		= FileManagerUtil.GetMessage( "ID_PRJ_IMPORT_FILE_NOTFOUND");
					return false;
				}
				else
				{
					short		ret;

					// Arguments: schedule and key-config binaries in, then schedule, pattern and
					// key scripts out.
					ret	= ScrBin.bin2scr_sch_convert(szSchedBinPath, szKCFBinPath, szSchFilePath, szPatFilePath, szKeyPath);
					if(ret == -1)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_SCRCONV_FOPEN_ERR");
						return false;
					}
					else if(ret == -2)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_SCRCONV_FCLOSE_ERR");
						return false;
					}
					else if(ret == -3)
					{
						szErrMsg	= FileManagerUtil.GetMessage( "ID_SCRCONV_ERR");
						return false;
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage( "ID_SCRCONV_EXCEPTION"), ex);
			}
		}


		// to save all contents on newDir
		private bool SaveTo(string newDir)
		{
			// Writes each data file into newDir under the name the project file gives it, skipping
			// empty names; the project file itself is not written here, which is why OnSaveAs
			// saves it first. Exceptions are not caught here and reach OnSaveAs or OnExport, which
			// wrap them; otherwise the result is true.
			string fileName = _projectFile.GetSetupFilename();
			string filePath = "";

			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_setupFile.SaveAs(filePath);
			}

			fileName = _projectFile.GetKeyFilename();
			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_keyFile.SaveAs(filePath);
			}

			fileName = _projectFile.GetPatternFilename();
			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_patternFile.SaveAs(filePath);
			}

			fileName = _projectFile.GetScheduleFilename();
			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_scheduleFile.SaveAs(filePath);
			}

			fileName = _projectFile.GetCMListFilename();
			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_cmListFile.SaveAs(filePath);
			}

			fileName = _projectFile.GetPlFilename();
			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_playListFile.SaveAs(filePath);
			}

			fileName = _projectFile.GetBGMListFilename();
			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_bgmListFile.SaveAs(filePath);
			}

			fileName = _projectFile.GetPatternCommentFilename();
			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_patternCommentFile.SaveAs(filePath);
			}

			fileName = _projectFile.GetYearFilename();
			if (fileName.Length > 0)
			{
				filePath = string.Format(@"{0}\{1}", newDir, fileName);
				_yearFile.SaveAs(filePath);
			}
			return true;
		}
	}
}
