using System;

namespace FileManager
{
	/// <summary>
	/// Pattern Clock object
	/// </summary>
	public class PatternClock
	{
		/// <summary>Hour</summary>
		private int _hour;
		/// <summary>Minute</summary>
		private int _minute;
		/// <summary>Second</summary>
		private int _second;

		/// <summary>
		/// hour
		/// </summary>
		public int Hour
		{
			// No range is enforced; Hour may reach 24 or more so a run can pass midnight (see
			// BeyondOneDay and Add).
			get
			{
				return (this._hour);
			}
			set
			{
				_hour = value;
			}	
		}

		/// <summary>
		/// minute
		/// </summary>
		public int Minute
		{
			get
			{
				return (_minute);
			}
			set
			{
				_minute = value;
			}
	
		}

		/// <summary>
		/// second
		/// </summary>
		public int Second
		{
			get 
			{
				return _second;
			}
			set 
			{
				_second = value;
			}
		}

		/// <summary>
		/// Constructor
		/// Initialize member variables with default value.
		/// </summary>
		public PatternClock()
		{
			_hour		= 0;
			_minute		= 0;
			_second		= 0;
		}

		/// <summary>
		/// Constructor
		/// Initialize member variables with assigned value.
		/// </summary>
		/// <param name="hr">hours</param>
		/// <param name="mn">minutes</param>
		/// <param name="sec">seconds</param>
		public PatternClock(int hr, int mn, int sec)    
		{
			_hour		= hr;
			_minute		= mn;
			_second		= sec;
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="obj">PatternClock object</param>
		public PatternClock(PatternClock obj)         
		{
			// A null argument throws NullReferenceException.
			this._hour		= obj.Hour;
			this._minute	= obj.Minute;
			this._second	= obj.Second;
		}
		/// <summary>
		/// This method overloads ">" operator.
		/// </summary>
		/// <param name="first">first PatternClock object</param>
		/// <param name="second">second PatternClock object</param>
		/// <returns>Return true if first object is greater than second object</returns>
		public static bool operator >(PatternClock first, PatternClock second)
		{
			// Fields are compared in order hour, minute, second, so 01:00:00 is greater than
			// 00:59:59. A null operand throws.
			if (first.Hour > second.Hour )
			{
				return true;
			}
			if (first.Hour == second.Hour && first.Minute > second.Minute)
			{
				return true;
			}
			if (first.Hour == second.Hour && first.Minute == second.Minute && first.Second > second.Second)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// This method overloads "<" operator.
		/// </summary>
		/// <param name="first">first PatternClock object</param>
		/// <param name="second">second PatternClock object</param>
		/// <returns>Return true first object is less than second object</returns>
		public static bool operator < (PatternClock first,PatternClock second)
		{
			if (first.Hour < second.Hour )
			{
				return true;
			}
			if (first.Hour == second.Hour && first.Minute < second.Minute)
			{
				return true;
			}
			if (first.Hour == second.Hour && first.Minute == second.Minute && first.Second < second.Second)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// This method overloads ">=" operator.
		/// </summary>
		/// <param name="a">A PatternClock object</param>
		/// <param name="b">B PatternClock object</param>
		/// <returns>Return true if a object is greater than or equal to b object</returns>
		public static bool operator >=(PatternClock a, PatternClock b)
		{
			if (a > b)
			{
				return true;
			}
			// Equality is checked field by field, because == on PatternClock compares references,
			// not times.
			if ((a.Hour == b.Hour) && (a.Minute == b.Minute) && (a.Second == b.Second))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// This method overloads "<=" operator.
		/// </summary>
		/// <param name="a">A PatternClock object</param>
		/// <param name="b">B PatternClock object</param>
		/// <returns>Return true if a object is less than or equal to b object</returns>
		public static bool operator <=(PatternClock a , PatternClock b)
		{
			if (a < b)
			{
				return true;
			}
			if ((a.Hour == b.Hour) && (a.Minute == b.Minute) && (a.Second == b.Second))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Define member variables of PatternRunTime object.
		/// These member variables  indicate the amount of time not included in the first day.
		///  	ex) Playrun time = 25 hours
		///			The 1st day = 23 hours
		///						= 24 hours
		///						= PatternRunTime.BeyondOneDay()
		///							-1 hours
		/// </summary>
		/// <returns>PatternClock object</returns>
		public PatternClock BeyondOneDay()
		{
			PatternClock patClk = new PatternClock();
			// Example: 25:30:00 gives 01:30:00, the part that runs into the next day.
			if (this._hour >= 24)
			{
				patClk.Hour   = this._hour - 24;
				patClk.Minute = this._minute;
				patClk.Second = this._second;
			}
			else
			{
				// When the time is under 24 hours every field is set to -1 to mean no part falls
				// on the next day; callers test for that value.
				patClk.Hour   = -1;
				patClk.Minute = -1;
				patClk.Second = -1;
			}
			return patClk;
		}

		/// <summary>
		/// Convert strTime to PatternClock object.
		/// </summary>
		/// <param name="strTime">string timer hh:mm:ss type</param>
        /// <returns>PatternClock object</returns>
		public static PatternClock Convert(string strTime)
		{
			PatternClock patClk = new PatternClock();
			// Null and empty input both give 00:00:00.
			if (strTime == null)
			{
				return (patClk);
			}
			if (strTime.Length > 0)
			{
				// Exactly three colon-separated numbers are expected; fewer throws
				// IndexOutOfRangeException and non-numeric parts throw FormatException.
				string[] tokens = strTime.Split(':');  
				patClk.Hour   = int.Parse(tokens[0]);
				patClk.Minute = int.Parse(tokens[1]);
				patClk.Second = int.Parse(tokens[2]);
			}
			return (patClk);
		}

		/// <summary>
		/// Convert PatternClock object to string.
		/// </summary>
		/// <returns>time string hh:mm:ss type</returns>
		public string GetString()
		{
			// Values of 100 or more print in full, so 100 hours gives 100:00:00; negative values
			// keep their minus sign.
			return string.Format("{0:00}:{1:00}:{2:00}", _hour,_minute,_second);
		}

		/// <summary>
		/// Add time amount to object.
		/// </summary>
		/// <param name="seconds">time amount</param>
		public void Add(long seconds)
		{
			if (seconds == 0)
			{
				return;
			}
			// The time is changed to total seconds, the argument is added, and the result is split
			// again; hours are not wrapped at 24. Example: 23:59:30 plus 45 gives 24:00:15.
			seconds += this._hour * 3600 + this._minute * 60 + this._second;
			this._hour = (int)(seconds / 3600);
			long tmp = seconds - this._hour * 3600;
			this._minute = (int)(tmp / 60);
			// A negative total gives negative fields, because integer division truncates toward
			// zero.
			this._second = (int) (tmp - this._minute * 60);
		}

		/// <summary>
		/// Assigns a value to another PatternClock object.
		/// </summary>
		/// <param name="objSrc">PatternClock object</param>
		public void Assign(PatternClock objSrc)
		{
			this._hour		= objSrc.Hour;
			this._minute	= objSrc.Minute;
			this._second	= objSrc.Second;

		}

		/// <summary>
		/// Returns false for null instead of throwing.
		/// </summary>
		public bool EqualTo(PatternClock obj)
		{
			bool ret = false;
			if (obj != null)
			{
				if (this._hour == obj.Hour && this._minute == obj.Minute && this._second == obj.Second)
				{
					ret = true;
				}
			}
			return ret;
		}
	}
}
