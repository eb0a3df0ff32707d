// Stand-in for the device maker's player PA_D_FilePlayer.exe, which OriginalCM / OriginalBGM start with a ".jav" file.
// There is no sound device here: it decodes the file (RiffMgr, linked from TORNEVAN) and shows its length and format.
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TORNEVAN;

namespace PA_D_FilePlayer
{
	public class FilePlayer : Form
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new FilePlayer(string.Join(" ", args)));
		}

		public FilePlayer(string file)
		{
			Text = "PA_D_FilePlayer";
			ClientSize = new System.Drawing.Size(480, 140);
			Label info = new Label();
			info.Dock = DockStyle.Fill;
			info.Padding = new Padding(10);
			info.Text = Describe(file);
			Controls.Add(info);
		}

		private static string Describe(string file)
		{
			if (file.Length == 0)
			{
				return "No file.";
			}
			// The callers pass drive + "\CHIME\" or "\BGM\" + slot name unquoted, and Mono's process start drops those
			// backslashes as shell escapes ("/media/usb\CHIME\CH000050.jav" arrives as "/media/usbCHIMECH000050.jav").
			Match m = Regex.Match(file, @"^(.*)(CHIME|BGM)((?:CH|BG)\d{6}\.jav)$", RegexOptions.IgnoreCase);
			if (!File.Exists(file) && m.Success)
			{
				file = Path.Combine(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
			}
			RiffMgr.Wave w;
			int ret = RiffMgr.Read(file, true, out w);
			if (ret != 1)
			{
				return file + "\n" + (ret == -1 ? "File not found." : "Not a file this player decodes.");
			}
			int peak = 0;
			foreach (short s in w.Samples)
			{
				peak = Math.Max(peak, Math.Abs((int)s));
			}
			int ms = RiffMgr.GetWAVPlayTime(file);
			return string.Format("{0}\nFormat: {1}, {2} Hz, {3} channel(s), {4} bits\nLength: {5:00}:{6:00}.{7:000} ({8} frames decoded, peak {9})",
				file, w.Format == 7 ? "mu-law" : "PCM", w.Rate, w.Channels, w.Bits, ms / 60000, ms / 1000 % 60, ms % 1000,
				w.Samples.Length / w.Channels, peak);
		}
	}
}
