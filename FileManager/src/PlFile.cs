using System;
using System.IO;


namespace FileManager
{
	/// <summary>
	/// PlFile class is used to handle Play List file
	/// </summary>
	public class PlFile
	{
		/* Internal Variable */
		/// <summary>
		/// Play List file name
		/// </summary>
		private string _fileName;
		/// <summary>
		/// Play List
		/// </summary>
		public INIFile PlayList;

		/// <summary>
		/// Constructor
		///　Initializes the variables with default value.
		/// </summary>
		public PlFile()
		{
			this._fileName		= "";
			PlayList			= new INIFile();
		}

		/// <summary>
		/// Constructor
		/// Initializes the variables with specified file name.
		/// </summary>
		/// <param name="fileName">absolute file name or only file  name</param>
		public PlFile(string fileName)
		{
			this._fileName		= fileName;
			PlayList			= new INIFile();
		}

		/// <summary>
		/// Changes the current object's file name to specified.
		/// Opens the specified play list file.
		/// </summary>
		/// <param name="fileName">file path name</param>
		/// <returns>True if succed, false if failed</returns>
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
				// The old list is kept when reading throws, because the assignment only runs after
				// ReadIni returns.
				this.PlayList = INIFile.ReadIni(fileNm);
				this._fileName = fileNm;
				return true;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("PL_OPEN_ERR"), e);
			}
		}
		/// <summary>
		/// Saves the current play list file.
		/// It overwrites the play list file.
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
				return INIFile.WriteIni(this.PlayList, this._fileName);
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("PL_SAVE_ERR"), e);
			}
		}
		/// <summary>
		///  Saves the play list file as specified name. 
		/// It doesn't change current obejct's file name.
		/// </summary>
		/// <param name="fileName">file path name</param>
		/// <returns>tru if succeeded, false if failed</returns>
		public bool SaveAs(string fileName)
		{
			if (fileName == null || fileName.Length == 0)
			{
				return false;
			}
			try
			{
				// The playlist is saved over the current file and then copied to the target; the
				// stored name stays the same.
				if (!INIFile.WriteIni(this.PlayList, this._fileName))
				{
					return false;
				}
				FileInfo fi = new FileInfo(this._fileName);
				fi.CopyTo(fileName, true);
				return true;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("PL_SAVEAS_ERR"), e);
			}
		}

		/// <summary>
		/// This function will set the Play Volume according to the PrePlayVolume setting in the PlayList
		/// </summary>
		/// <param name="pList">PL item name ex, [PlayList000]</param>
		/// <param name="volume">Volume ex, 0x00707000</param>
		public void SetPLVolumeSettings(string pList, string volume)
		{
			if (pList == null)
			{
				return;
			}
			if (volume == null)
			{
				return;
			}
			// Get volume digit
			string vol = volume.Substring(2, 1);
			// Convert the play list number to an integer string
			// Converting drops leading zeros, so section names match the unpadded numbers.
			string convStr = System.Convert.ToInt32(pList.Substring(9, pList.Length - 10)).ToString();

			// Delete OLD entry
			this.PlayList.DeleteValue(convStr, FileManagerUtil.Volume);
			// Add new entry
			this.PlayList.AddValue(convStr, FileManagerUtil.Volume, vol);
		}

		/// <summary>
		/// Closes the current object. 
		/// Object can't access any play list file after this.
		/// </summary>
		/// <remarks>
		/// Empties file name
		/// </remarks>
		public void Close()
		{
			this._fileName = "";
		}
		/// <summary>
		/// Refreshes the current play list file.
		/// </summary>
		/// <returns>true if succeeded, false if failed</returns>
		public bool Refresh()
		{
			return this.Open(null);
		}
	}
}
