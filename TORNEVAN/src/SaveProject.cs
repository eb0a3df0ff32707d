using System;
using System.Windows.Forms;
using FileManager;

namespace TORNEVAN
{
	/// <summary>
	/// Save Project As: the NewProject dialog (name, folder, the same checks) that saves the
	/// active project under the new name and folder and then opens the copy.
	/// </summary>
	public class SaveProject : NewProject
	{
		// -------------------------------------------------------------------
		// name : SaveProject
		// desc : constructor of SaveProject
		// -------------------------------------------------------------------
		public SaveProject()
		{
			this.Name = "SaveProject";
			this.Text = "Save Project As";
		}

		// -------------------------------------------------------------------
		// name : Apply
		// desc : writes path\name\name.prj with all data files, then loads it
		// -------------------------------------------------------------------
		protected override DialogResult Apply(string name, string path)
		{
			if(!AppUtil.GetActiveProject().SaveAs(name, path))
			{
				MessageBox.Show(FileManagerUtil.GetMessage("PROJECT_SAVEAS_ERR"), AppUtil.ApplicationName,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return DialogResult.None;
			}
			AppUtil.GetMainForm().LoadProject(path + "\\" + name + "\\" + name + AppUtil.GetMessage("ID_MF_PROJECT_EXTN"), true);
			return DialogResult.OK;
		}
	}
}
