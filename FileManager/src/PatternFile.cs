using System;
using System.IO;
using System.Collections;
namespace FileManager
{
	/// <summary>
	/// PatternFile Object
	/// </summary>
	public class PatternFile
	{
		/* Internal Variable */
		/// <summary>File name</summary>
		private string _fileName;
		
		/// <summary>Patterns setting in this INI file</summary>
		public INIFile Patterns;

		/// <summary>
		/// Constructor
		///	Initializes the variables with default value.
		/// </summary>
		public PatternFile()			
		{
			this._fileName		= "";
			Patterns			= new INIFile();
		}

		/// <summary>
		/// Constructor
		///	Initializes the variables with specified file name.
		/// </summary>
		/// <param name="fileName">file path name or only name ( only name case , add current path)</param>
		public PatternFile(string fileName)
		{
			this._fileName		= fileName;
			Patterns			= new INIFile();
		}

		/// <summary>
		/// Creates a new Pattern file.
		/// Call this method in PADCOMP0005x whenever creating a new Pattern file
		/// </summary>
		/// <param name="fileName">
		///	file path name or only name ( only name case , add current path)
		///</param>
		/// <returns>true if succeeded, false it faild</returns>
		public bool Create(string fileName)
		{
			string fileNm;
			if (fileName == null || fileName.Length == 0)
			{
				// currently exists project file
				if (this._fileName.Length == 0)
				{
					return false;
				}
				fileNm = this._fileName;
			}
			else	// when parameter file name exists
			{
				fileNm = fileName;
			}
			try
			{
				// Create new file
				if (INIFile.WriteIni(this.Patterns, fileNm))
				{
					this._fileName = fileNm;
					return true;
				}
				else 
				{
					return false;
				}
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("PATTERN_CREATE_ERR"), e);
			}
		}

		/// <summary>
		/// Changes the current object's file name to  the specified one and
		/// Opens the specified pattern file.
		/// Call this method in PADCOMP0005x whenever reading a pattern  file.
		///	</summary>
		/// <param name="fileName">
		///	file path name or only name ( only name case , add current path)
		///</param>
		/// <returns>true if succeeded, false if failed</returns>
		public bool Open(string fileName)
		{
			string fileNm = "";
			if (fileName == null)
			{
				if (this._fileName.Length == 0)
				{
					return false;
				}
				fileNm = this._fileName;
			}
			else if (fileName.Length == 0)
			{
				if (this._fileName.Length == 0)
				{
					return false;
				}
				fileNm = this._fileName;
			}
			else
			{
				fileNm = fileName;
			}
			try
			{
				this.Patterns = INIFile.ReadIni(fileNm);
				this._fileName = fileNm;
				return true;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("PATTERN_OPEN_ERR"), e);
			}
		}
		/// <summary>
		/// Saves the current pattern file.
		/// It overwrites the pattern file.
		///</summary>
		/// <returns>true if succeeded, false if failed</returns>
		public bool Save()
		{
			if (this._fileName.Length == 0)
			{
				return false;
			}
			try
			{
				return INIFile.WriteIni(this.Patterns, this._fileName);
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("PATTERN_SAVE_ERR"), e);
			}
		}
		/// <summary>
		///  Saves the pattern file as the specified name. It doesn't change current object's file name.
		/// </summary>
		/// <param name="fileName">file path name (when only path name, add current file name)</param>
		/// <returns>true if succeeded, false if failed</returns>
		public bool SaveAs(string fileName)
		{
			if (fileName == null || fileName.Length == 0)
			{
				return false;
			}
			try
			{
				// The current file is overwritten first and then copied to the target, so
				// _fileName must already hold a path.
				if (!INIFile.WriteIni(this.Patterns, this._fileName))
				{
					return false;
				}
				FileInfo fi = new FileInfo(this._fileName);
				fi.CopyTo(fileName, true);
				return true;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("PATTERN_SAVEAS_ERR"), e);
			}
		}

		/// <summary>
		/// Closes the current object. 
		/// Object can't access any pattern file after this.
		/// </summary>
		/// <remarks>
		/// Empties file name
		/// </remarks>
		public void Close()
		{
			this._fileName = "";
		}
		/// <summary>
		///　Refreshes the current pattern file.
		/// </summary>
		/// <returns>true if succeeded, false it failed</returns>
		public bool Refresh()
		{
			// Unsaved pattern edits are discarded because the stored file is reread.
			return this.Open(null);
		}

		/// <summary>
		/// Returns a list of pattern names.
		/// </summary>
		/// <returns>Pattern names</returns>
		public System.Collections.ArrayList GetPatternNames()
		{
			// Every section except the unused-marker section counts as a pattern name, in file
			// order.
			string[]		patNames	= this.Patterns.GetCategories();
			ArrayList		ret			= new ArrayList();
			if (patNames == null)
			{
				return ret;
			}
			if (patNames.Length == 0)
			{
				return ret;
			}
			int				num			= 0;
			for(int i = 0; i < patNames.Length; i++)
			{
				// CompareTo uses the current culture, so the skip depends on culture rules, not an
				// ordinal match.
				if (patNames[i].CompareTo(FileManagerUtil.NoUseSection) != 0)
				{
					ret.Add(patNames[i]);
					num++;
				}
			}
			return ret;
		}
	}
}
