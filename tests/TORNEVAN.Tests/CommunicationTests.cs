/*
 * Exercises the Communication object that ProgramHost.Start sets up, talking to a device folder
 * named through the TORNEVAN_DEVICE environment variable. The constructor gives each test a fresh
 * temporary folder, main form and open connection. Dispose undoes them in reverse order: Finish on
 * the connection, then stopping the form, then deleting the folder. Each call returns 200 on
 * success. Otherwise it fills the ref error string with a message text that the tests compare
 * against AppUtil.GetMessage.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace TORNEVAN.Tests
{
	// Communication as MainForm_Load creates it, talking to the device stand-in (stubs/Device).
	public class CommunicationTests : IDisposable
	{
		/// <summary>
		/// A unique folder per test instance, so runs never share device files; format N gives the
		/// Guid as 32 hex digits with no dashes.
		/// </summary>
		readonly string _dir = Path.Combine(Path.GetTempPath(), "commtest" + Guid.NewGuid().ToString("N"));
		readonly string _device;
		readonly MainForm _form;
		readonly Communication _comm;
		string _err = "";

		public CommunicationTests()
		{
			_device = Path.Combine(_dir, "device");
			// Set before Start and Connect, so the program uses this test's device path rather
			// than one left by another test.
			Environment.SetEnvironmentVariable("TORNEVAN_DEVICE", _device);
			_form = ProgramHost.Start();
			_comm = AppUtil.GetCommunication();
			// If the first connection does not answer 200, the test fails here, so every test body
			// starts connected.
			Assert.Equal(200, _comm.Connect(_device, 9600, 8, 1, 0, 0, 0, 0, ref _err));
		}

		public void Dispose()
		{
			_comm.Finish();
			ProgramHost.Stop(_form);
			Directory.Delete(_dir, true);
		}

		[Fact]
		public void FileSentToTheDeviceIsReceivedBack()
		{
			string sent = Path.Combine(_dir, "setup.bin"), back = Path.Combine(_dir, "back.bin");
			File.WriteAllBytes(sent, new byte[] { 1, 2, 3, 250 });
			Assert.Equal(200, _comm.SendFile(sent, ref _err));
			Assert.Equal(200, _comm.ReceiveFile(@"A:\SETUP\setup.bin", back, ref _err));
			Assert.Equal(File.ReadAllBytes(sent), File.ReadAllBytes(back));
		}

		[Fact]
		public void ConnectingTwiceAnswers200()
		{
			Assert.Equal(200, _comm.Connect(_device, 9600, 8, 1, 0, 0, 0, 0, ref _err));
			Assert.True(_comm.IsConnected());
		}

		[Fact]
		public void ResultOtherThan200GivesItsMessageText()
		{
			Assert.Equal(200, _comm.Disconnect(ref _err));
			// After the disconnect, connecting to a different path must fail, leave the line error
			// text in _err and report no connection.
			Assert.NotEqual(200, _comm.Connect(Path.Combine(_dir, "other"), 9600, 8, 1, 0, 0, 0, 0, ref _err));
			Assert.Equal(AppUtil.GetMessage("JCCP_LINE_ERROR"), _err);
			Assert.False(_comm.IsConnected());
		}

		[Fact]
		public void LogCountFollowsFunctionKeysAndClearLog()
		{
			// Seeded with 99 so the later equality proves GetLogCount actually wrote the count.
			uint count = 99;
			string line = "";
			Assert.Equal(200, _comm.FunctionKey(1, ref _err));
			Assert.Equal(200, _comm.FunctionKey(3, ref _err));
			Assert.Equal(200, _comm.GetLogCount(1, ref count, ref _err));
			// The two function keys each add one log entry, so the count is 2 before ClearLog and
			// 0 after.
			Assert.Equal(2u, count);
			Assert.Equal(200, _comm.GetLogInformation(1, 1, ref line, ref _err));
			Assert.EndsWith(AppUtil.GetMessage("EVT_LOG_130000"), line);
			Assert.Equal(200, _comm.ClearLog(ref _err));
			Assert.Equal(200, _comm.GetLogCount(1, ref count, ref _err));
			Assert.Equal(0u, count);
		}

		[Fact]
		public void NoAnswerWithinTheTimeOutGivesAppTimeout()
		{
			// the driver keeps waiting to read a FIFO that nobody writes to
			string fifo = Path.Combine(_dir, "fifo.bin");
			Process.Start("mkfifo", fifo).WaitForExit();
			Assert.Equal(-1, _comm.SendFile(fifo, ref _err));
			Assert.Equal(AppUtil.GetMessage("ID_APP_TIMEOUT"), _err);

			// its late answer is passed over
			new FileStream(fifo, FileMode.Open, FileAccess.Write).Close();
			// Seeded with 99 again: reading 0 shows this reply came from a fresh log query.
			uint count = 99;
			Assert.Equal(200, _comm.GetLogCount(1, ref count, ref _err));
			Assert.Equal(0u, count);
		}
	}
}
