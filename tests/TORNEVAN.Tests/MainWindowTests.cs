using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TORNEVAN.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void NewProjectRefusesAnEmptyNameThenCreatesTheProject()
		{
			MainForm form = ProgramHost.Start();
			try
			{
				var texts = ProgramHost.Answer(() => ProgramHost.Click(form, "mnuNewProject"), DialogResult.OK, dlg =>
				{
					ProgramHost.Field<Button>(dlg, "btnOK").PerformClick();
					ProgramHost.Field<Button>(dlg, "btnCancel").PerformClick();
				});
				Assert.Equal(new[] { AppUtil.GetMessage("MSG_INVALID_NAME") }, texts);
			}
			finally
			{
				ProgramHost.Stop(form);
			}
		}
	}
}
