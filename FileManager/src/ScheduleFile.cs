using System;
using System.IO;

namespace FileManager
{
	/// <summary>
	/// ScheduleFile Object
	/// </summary>
	public class ScheduleFile
	{

		/* Internal Variable */
		
		/// <summary>File name</summary>
		private string _fileName;
		/// <summary>Schedule settings in this INI file</summary>
		public INIFile Schedule;
		
		/// <summary>
		/// Constructor
		///. Initializes the variables with default value.
		/// </summary>
		public ScheduleFile()			
		{
			this._fileName	= "";
			Schedule		= new INIFile();
		}

		/// <summary>
		/// Constructor
		///Initializes the variables with specified file name.
		/// </summary>
		/// <param name="fileName">file path name or only name (the only name case add current path )</param>
		public ScheduleFile(string fileName)
		{
			this._fileName = fileName;
			Schedule = new INIFile();
		}

		/// <summary>
		/// Creates a new Schedule file.  If any schedule file exists with the same name,
		/// it will be overwritten.
		/// Call this function in PADCOMP0005x when creating a new schedule.
		/// </summary>
		/// <param name="fileName">file path name or only name (the only name case add current path )  </param>
		/// <returns>TRUE if succeeded, FALSE it failed</returns>
		public bool Create(string fileName)
		{
			string  fileNm;
			// Null or empty falls back to the stored name; false only when both are empty.
			if (fileName == null || fileName.Length == 0)
			{
				// currently exists project file
				if (this._fileName.Length == 0)
				{
					return false;
				}
				fileNm = this._fileName;
			}
			else	// when paramerter file name exists
			{
				fileNm = fileName;
			}
			try
			{
				// Create new file
				this.CreateDefultSchedule();
				// The stored name changes only after a successful write; a false from WriteIni
				// leaves it unchanged.
				if (INIFile.WriteIni(Schedule, fileNm))
				{
					this._fileName = fileNm;
					return true;
				}
				return false;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("SCHEDULE_CREATE_ERR"), e);
			}
		}

		/// <summary>
		///Changes the current object's file name to  the specified one and
		///Opens the specified schedule file.
		///Call this method in PADCOMP0005x whenever reading a schedule file.
		///	</summary>
		/// <param name="fileName">file path name or only name (the only name case add current path) </param>
		/// <returns>TRUE if succeeded, FALSE it failed</returns>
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
				this.Schedule = INIFile.ReadIni(fileNm);
				this._fileName = fileNm;
				return true;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("SCHEDULE_OPEN_ERR"), e);
			}
		}
		/// <summary>
		/// Saves the current schedule file.
		/// It overwrites the schedule file.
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
				return INIFile.WriteIni(this.Schedule, this._fileName);
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("SCHEDULE_SAVE_ERR"), e);
			}
		}
		/// <summary>
		///  Saves the schedule  file as specified name. 
		/// It doesn't change current obejct's file name.
		/// </summary>
		/// <param name="fileName">file path name or only name (the only name case add current path) </param>
		/// <returns>TRUE if succedded, FALSE if failed</returns>
		public bool SaveAs(string fileName)
		{
			if (fileName == null || fileName.Length == 0)
			{
				return false;
			}
			try
			{
				// Saving under a new name first overwrites the current file and then copies it, so
				// _fileName must point to a writable path.
				if (!INIFile.WriteIni(this.Schedule, this._fileName))
				{
					return false;
				}
				FileInfo fi = new FileInfo(this._fileName);
				fi.CopyTo(fileName, true);
				return true;
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("SCHEDULE_SAVEAS_ERR"), e);
			}
		}

		/// <summary>
		/// Closes the current object. 
		/// Object can't access any schedule file after this.
		/// </summary>
		/// <remarks>
		/// Empties file name
		/// </remarks>
		public void Close()
		{
			this._fileName = "";
		}
		/// <summary>
		/// Refreshes the current schedule file.
		/// </summary>
		/// <returns>true if succeeded, false if failed</returns>
		public bool Refresh()
		{
			// Rereads the stored file, discarding unsaved schedule changes; false if no file name
			// is set.
			return this.Open(null);
		}

		/// <summary>
		///Creating Default Schedule.
		/// </summary>
		private void CreateDefultSchedule()
		{
			// Each weekday from Monday to Sunday gets an empty entry under the root section so
			// every day key is present.
			this.Schedule.AddCategory(FileManagerUtil.SchdRoot);
			// MON
			this.Schedule.AddValue(FileManagerUtil.SchdRoot,FileManagerUtil.SchdMon,"");

			// TUE
			this.Schedule.AddValue(FileManagerUtil.SchdRoot,FileManagerUtil.SchdTue,"");
				
			// WED			
			this.Schedule.AddValue(FileManagerUtil.SchdRoot,FileManagerUtil.SchdWed,"");

			// THU			
			this.Schedule.AddValue(FileManagerUtil.SchdRoot,FileManagerUtil.SchdThu,"");

			// FRI			
			this.Schedule.AddValue(FileManagerUtil.SchdRoot,FileManagerUtil.SchdFri,"");

	
			// SAT
			this.Schedule.AddValue(FileManagerUtil.SchdRoot,FileManagerUtil.SchdSat,"");

			// SUN			
			this.Schedule.AddValue(FileManagerUtil.SchdRoot,FileManagerUtil.SchdSun,"");
					
		}
	}

}
