using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORNEVAN;

// The program's windows share one thread's message queue and GDI+, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TORNEVAN.Tests
{
	/// <summary>
	/// Starts the program's main window as StartupObject does, in a scratch folder, and answers the
	/// modal windows (message boxes and dialogs) that a job opens.
	/// </summary>
	public static class ProgramHost
	{
		public static string Dir;

		public static string WorkDir { get { return Path.Combine(Dir, "MyProjects"); } }

		public static MainForm Start(bool extended = false)
		{
			Dir = Path.Combine(Path.GetTempPath(), "tvtest" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(Dir, "Config"));
			Directory.CreateDirectory(WorkDir);
			AppUtil.ConfigFilePath = Path.Combine(Dir, "Config", "Config.xml");
			MainForm form = null;
			Answer(() => form = extended ? new MainForm(true) : new MainForm());
			FileManager.FolderSettings folders = form.GetConfig().GetFolderSettings();
			folders.DA600WorkingDir = WorkDir;
			folders.DefaultDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Default");
			folders.CMLib = Path.Combine(Dir, "Chime");
			folders.BGMLib = Path.Combine(Dir, "BGM");
			Directory.CreateDirectory(folders.CMLib);
			Directory.CreateDirectory(folders.BGMLib);
			form.GetConfig().Save();
			Answer(() => { form.Show(); Application.DoEvents(); });
			return form;
		}

		/// <summary>
		/// Creates a project through the main window as the NewProject dialog does, then opens a page.
		/// </summary>
		public static void NewProject(MainForm form, string name, int page = 0)
		{
			Answer(() => form.CreateProject(name, "PA-DT600(B)", WorkDir, true));
			OpenPage(form, page);
		}

		/// <summary>
		/// Clicks an outlook-bar item; the answer is given to the save prompt of the page left.
		/// </summary>
		public static List<string> OpenPage(MainForm form, int index, DialogResult answer = DialogResult.No)
		{
			return Answer(() => { form.OutLookBar.Select(index); Application.DoEvents(); }, answer);
		}

		public static void Stop(MainForm form)
		{
			AppUtil.GetCommunication().Finish();		// as closing the window does; the driver stand-in outlives the form
			Answer(() => form.Dispose());
			try { Directory.Delete(Dir, true); } catch (IOException) { }
		}

		/// <summary>
		/// Runs a job; every message box it shows is answered with `answer`, every other modal window
		/// is handed to `dialog` (which fills it and closes it) or cancelled. Returns the texts shown.
		/// </summary>
		public static List<string> Answer(Action job, DialogResult answer = DialogResult.OK, Action<Form> dialog = null)
		{
			List<string> texts = new List<string>();
			HashSet<Form> seen = new HashSet<Form>();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (!f.Modal || !f.Visible || seen.Contains(f))
					{
						continue;
					}
					seen.Add(f);
					if (f.GetType().Name == "MessageBoxForm")
					{
						texts.Add(MessageText(f));
						f.DialogResult = answer;
					}
					else if (dialog != null)
					{
						// Posted, so that a message box the dialog opens runs outside this tick.
						Form d = f;
						f.BeginInvoke((MethodInvoker)delegate { dialog(d); });
					}
					else
					{
						f.DialogResult = DialogResult.Cancel;
					}
				}
			};
			timer.Start();
			try
			{
				job();
				Application.DoEvents();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			return texts;
		}

		public static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
		}

		public static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
				{
					return (T)f.GetValue(o);
				}
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		/// <summary>
		/// The first control of type T in the window's tree (the page the frame shows).
		/// </summary>
		public static T Find<T>(Control root) where T : Control
		{
			foreach (Control c in root.Controls)
			{
				T found = c as T ?? Find<T>(c);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public static void Click(object o, string menuOrButton)
		{
			object item = Field<object>(o, menuOrButton);
			if (item is MenuItem)
			{
				((MenuItem)item).PerformClick();
			}
			else
			{
				((Button)item).PerformClick();
			}
			Application.DoEvents();
		}

		// Mono's message box keeps its text in a private field.
		static string MessageText(Form box)
		{
			FieldInfo f = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			return f != null ? (string)f.GetValue(box) : box.Text;
		}
	}
}
