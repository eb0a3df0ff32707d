using System;
using System.Runtime.InteropServices;

namespace FileManager
{
	/// <summary>
	/// Contains methods to convert .scr to .bin and vice versa.  
	/// </summary>
	public class ScrBin
	{
		/// <summary>
		/// This function is used to convert scr2bin
		/// </summary>
		/// <param name="input_plist_fileName"></param>
		/// <param name="output_cm_bin_fileName"></param>
		/// <param name="output_bgm_bin_fileName"></param>
		/// <returns>TRUE : success  FALSE : fail</returns>
		[DllImport("scrbin.dll", EntryPoint = "Exp_scr2bin_plist_convert")]
		public static extern System.Int16 scr2bin_plist_convert(System.String input_plist_fileName ,System.String output_cm_bin_fileName, System.String output_bgm_bin_fileName);
		/// <summary>
		/// This function is used to convert *.sch to *.bin file
		/// </summary>
		/// <param name="input_sch_fileName">*.sch file.</param>
		/// <param name="input_pat_fileName">Pattern selector name</param>
		/// <param name="input_key_fileName">Key assign name</param>
		/// <param name="output_sch_bin_fileName"></param>
		/// <param name="output_keyconf_bin_fileName"></param>
		/// <returns>conversion result code</returns>
		[DllImport("scrbin.dll", EntryPoint = "Exp_scr2bin_sch_convert")]
		public static extern System.Int16 scr2bin_sch_convert(System.String input_sch_fileName ,System.String input_pat_fileName,System.String input_key_fileName,System.String output_sch_bin_fileName,System.String output_keyconf_bin_fileName);

		/// <summary>
		/// This function will convert binary file to text file
		/// </summary>
		/// <param name="input_sch_bin_fileName"></param>
		/// <param name="input_keyconf_bin_fileName"></param>
		/// <param name="output_sch_fileName"></param>
		/// <param name="output_pat_fileName"></param>
		/// <param name="output_key_fileName"></param>
		/// <returns>TRUE if success.  FALSE upon failure</returns>
		[DllImport("scrbin.dll", EntryPoint = "Exp_bin2scr_sch_convert")]
		public static extern System.Int16 bin2scr_sch_convert(System.String input_sch_bin_fileName ,System.String input_keyconf_bin_fileName,System.String output_sch_fileName,System.String output_pat_fileName,System.String output_key_fileName);

		/// <summary>
		/// This function will convert binary file to text file.
		/// Either output_cm_fileName or output_bgm_fileName can be NULL
		/// </summary>
		/// <param name="output_plist_fileName"></param>
		/// <param name="input_cm_bin_fileName"></param>
		/// <param name="input_bgm_bin_fileName"></param>
		/// <returns>TRUE if success.  FALSE upon failure </returns>
		[DllImport("scrbin.dll", EntryPoint = "Exp_bin2scr_plist_convert")]
		public static extern System.Int16 bin2scr_plist_convert(System.String output_plist_fileName ,System.String input_cm_bin_fileName,System.String input_bgm_bin_fileName);

	}
}
