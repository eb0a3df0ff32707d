using System;
using System.IO;

namespace FileManager
{
	/// <summary>
	/// PatternCommentFile Object
	/// </summary>
	public class PatternCommentFile
	{
		private const string CommentCategory = "COMMENTS";
		/// <summary>File Name</summary>
		private string _fileName;
		/// <summary>Pattern Comment List set in this INI file</summary>
		public INIFile CommentLst;

		/// <summary>
		/// Constructor
		///		nitializes the variables with default value.
		/// </summary>
		public PatternCommentFile()
		{
			this._fileName	= "";
			CommentLst		= new INIFile();
		}

		/// <summary>
		/// Constructor
		///	Initializes the variables with specified file name.
		/// </summary>
		/// <param name="fileName">file path name</param>
		public PatternCommentFile(string fileName)
		{
			this._fileName  = fileName;
			CommentLst		= new INIFile();
		}

		/// <summary>
		/// Creating Default Comments.
		/// </summary>
		private void CreateDefaultComments()
		{
			// The new file gets only an empty COMMENTS section.
			CommentLst.AddCategory(CommentCategory);
		}

		/// <summary>
		///	Creates a new Pattern Comment file.  If any Pattern Comment file exists with the same name,
		/// it will be overwritten.
		/// Call this function in PADCOMP0005x when creating a new pattern comment.
		/// </summary>
		/// <param name="fileName">file path name or only name (only name case, add current path)</param>
		/// <returns>TRUE if succeeded, FALSE it failed</returns>
		public bool Create(string fileName)
		{
			// A null or empty argument falls back to the stored file name; false is returned only
			// when that is also empty.
			string  fileNm;
			if (fileName == null || fileName.Length == 0)
			{
				// current object setting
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
				// Creates new file
				this.CreateDefaultComments();
				if (INIFile.WriteIni(CommentLst, fileNm))
				{
					this._fileName = fileNm;
				}
				else
				{
					return false;
				}
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("COMMENT_SAVE_ERR"), e);
			}
			// False is returned when WriteIni returns false; in that case the stored file name
			// is not changed.
			return true;
		}

		/// <summary>
		/// Changes the current object's file name to specified one and
		///	opens the specified Pattern Comment file.
		/// Call this method in PADCOMP0005x whenever reading a Pattern Comment List file.
		///	</summary>
		/// <param name="fileName">
		///	file path name or only name (only name case , add current path)
		///</param>
		/// <returns>TRUE if succeeded, FALSE it failed</returns>
		public bool Open(string fileName)
		{
			string fileNm;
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
				// The list is replaced, and the file name stored, only after a read with no error,
				// so a failed open keeps the old contents.
				this.CommentLst = INIFile.ReadIni(fileNm);
				this._fileName = fileNm;
				return true;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("COMMENT_OPEN_ERR"), e);
			}
		}
		/// <summary>
		/// Saves the current pattern comment file. It overwrites the current pattern comment file.
		/// </summary>
		/// <returns>true if succeeded, false it failed</returns>
		public bool Save()
		{
			// Unlike the other file classes this also checks for null, because the file-name
			// constructor can store null.
			if (this._fileName == null || this._fileName.Length == 0)
			{
				return false;
			}
			try
			{
				return INIFile.WriteIni(CommentLst, this._fileName);
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("COMMENT_SAVE_ERR"), e);
			}
		}
		/// <summary>
		/// Saves the pattern comment file as the specified file name. It doesn't change the current object's file name.
		/// </summary>
		/// <param name="fileName">file path name or only name (only name cas add current path )</param>
		/// <returns>true if succeeded, false it failed</returns>
		public bool SaveAs(string fileName)
		{
			if (fileName == null || fileName.Length == 0)
			{
				return false;
			}
			try
			{
				// The data is first saved to the current file and then that file is copied to the
				// target, so the current file is overwritten too and the stored name is unchanged.
				if (!INIFile.WriteIni(this.CommentLst, this._fileName))
				{
					return false;
				}
				FileInfo fi = new FileInfo(this._fileName);
				fi.CopyTo(fileName, true);
				return true;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("COMMENT_SAVEAS_ERR"), e);
			}
		}

		/// <summary>
		/// Closes the current object. 
		/// The object can't access any pattern comment file once this method was called.
		/// </summary>
		/// <remarks>
		/// Empties file name
		/// </remarks>
		public void Close()
		{
			// After this, Save, Refresh and Create/Open with no name return false until a name is
			// given again.
			this._fileName = "";
		}

		/// <summary>
		/// Refreshes the current pattern comment fiel.
		/// </summary>
		/// <returns>true if succeeded, false it failed</returns>
		public bool Refresh()
		{
			// A null argument makes Open reread the stored file, replacing any unsaved changes.
			return this.Open(null);
		}
	}
}
