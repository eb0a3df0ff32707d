/*
 * Builds small 16-bit PCM WAV files in a temporary folder and runs RiffMgr's static functions on
 * them: header reading, play time, encoding to ".jav" and decoding back, and the return codes for
 * bad input. xUnit makes a new instance for each test, so each test gets its own GUID-named
 * folder, which Dispose deletes. Info packs GetRiffInfo's nine ref outputs into an array in call
 * order.
 */
using System;
using System.IO;
using System.Text;
using TORNEVAN;
using Xunit;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// RiffMgr on WAV files made here: header, play time, the ".jav" encode read back, and the error codes.
	/// </summary>
	public class RiffMgrTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "riffmgr-" + Guid.NewGuid().ToString("N"));

		public RiffMgrTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		private string Wav(string name, int rate, int channels, params short[] samples)
		{
			return WriteWav(Path.Combine(_dir, name), rate, channels, samples);
		}

		// 16-bit PCM WAV of the given samples, channels interleaved
		internal static string WriteWav(string file, int rate, int channels, params short[] samples)
		{
			using (BinaryWriter o = new BinaryWriter(File.Create(file)))
			{
				o.Write(Encoding.ASCII.GetBytes("RIFF"));
				// The RIFF size counts everything after this field: 4 bytes of "WAVE", the 24-byte
				// fmt chunk and the 8-byte data header, plus the data. Eight samples give 36 + 16
				// = 52.
				o.Write(36 + samples.Length * 2);
				o.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				// fmt chunk of 16 bytes: format 1 (PCM), channels, rate, bytes per second (rate ×
				// channels × 2), block size (channels × 2) and 16 bits. For example, 22050 Hz
				// stereo gives 88200 and 4.
				o.Write(16);
				o.Write((short)1);
				o.Write((short)channels);
				o.Write(rate);
				o.Write(rate * channels * 2);
				o.Write((short)(channels * 2));
				o.Write((short)16);
				o.Write(Encoding.ASCII.GetBytes("data"));
				o.Write(samples.Length * 2);
				foreach (short s in samples)
				{
					o.Write(s);
				}
			}
			return file;
		}

		private static short[] Fill(int count, short value)
		{
			short[] s = new short[count];
			for (int i = 0; i < count; i++)
			{
				s[i] = value;
			}
			return s;
		}

		// the samples of a 16-bit PCM file that RiffMgr wrote (data after the 44-byte header)
		private static short[] Samples(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			// Assumes the 44-byte header; an odd trailing byte is dropped by the integer division.
			short[] s = new short[(b.Length - 44) / 2];
			Buffer.BlockCopy(b, 44, s, 0, s.Length * 2);
			return s;
		}

		private string Out(string name)
		{
			return Path.Combine(_dir, name);
		}

		private static uint[] Info(string file, out int ret)
		{
			uint[] v = new uint[9];
			ret = RiffMgr.GetRiffInfo(file, ref v[0], ref v[1], ref v[2], ref v[3], ref v[4], ref v[5], ref v[6], ref v[7], ref v[8]);
			return v;
		}

		[Fact]
		public void HeaderAndPlayTimeOfAWav()
		{
			// 66150 interleaved samples in stereo are 33075 frames, which at 22050 Hz is 1.5 s, so
			// 1500 ms. The bit rate is 88200 × 8 = 705600.
			string wav = Wav("st.wav", 22050, 2, Fill(22050 * 2 * 3 / 2, 100));
			int ret;
			uint[] v = Info(wav, out ret);
			Assert.Equal(1, ret);
			// blockSize, bitRate, channels, samplesPerBlock, bits < 16, bits >= 16, format, bytes per second, rate
			Assert.Equal(new uint[] { 4, 705600, 2, 1, 0, 16, 1, 88200, 22050 }, v);
			Assert.Equal(1500, RiffMgr.GetWAVPlayTime(wav));
		}

		[Fact]
		public void EncodeWAVWritesMuLawJavThatDecodesBack()
		{
			// Includes both 16-bit extremes and small values near zero.
			short[] pcm = { 0, 1000, -1000, 12000, -32768, 32767, 50, -7 };
			string jav = Out("CH000010.jav");
			Assert.Equal(1, RiffMgr.EncodeWAV(Wav("a.wav", 44100, 1, pcm), jav));
			int ret;
			uint[] v = Info(jav, out ret);
			Assert.Equal(1, ret);
			// channels, bits < 16, format (mu-law), rate
			Assert.Equal(new uint[] { 1, 8, 7, 44100 }, new uint[] { v[2], v[4], v[6], v[8] });
			Assert.Equal(1, RiffMgr.MicrolawFileDecode(jav, Out("back.wav")));
			short[] back = Samples(Out("back.wav"));
			Assert.Equal(pcm.Length, back.Length);
			for (int i = 0; i < pcm.Length; i++)
			{
				// Mu-law steps grow with magnitude, so the allowed error does too: 12000 allows
				// 750 + 8 = 758, and 50 allows 11.
				int tolerance = Math.Abs((int)pcm[i]) / 16 + 8;
				Assert.InRange(back[i] - pcm[i], -tolerance, tolerance);
			}
		}

		[Fact]
		public void MissingCorruptAndUnwritableFilesGiveTheirCodes()
		{
			int ret;
			// A missing file gives -1 both from GetRiffInfo and from EncodeWAV.
			Info(Out("none.wav"), out ret);
			Assert.Equal(-1, ret);
			Assert.Equal(-1, RiffMgr.EncodeWAV(Out("none.wav"), Out("x.jav")));
			File.WriteAllText(Out("junk.wav"), "not a RIFF file");
			Info(Out("junk.wav"), out ret);
			// A file without a RIFF header gives -3; the encoder is only required to fail with
			// zero or below.
			Assert.Equal(-3, ret);
			Assert.True(RiffMgr.EncodeWAV(Out("junk.wav"), Out("x.jav")) <= 0);
		}
	}
}
