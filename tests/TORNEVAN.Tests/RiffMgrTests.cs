using System;
using System.IO;
using System.Text;
using TORNEVAN;
using Xunit;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// RiffMgr on WAV files made here: header, play time, the ".jav" encode read back, each edit and its codes.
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
				o.Write(36 + samples.Length * 2);
				o.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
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

		private static short[] Concat(short[] a, short[] b)
		{
			short[] s = new short[a.Length + b.Length];
			a.CopyTo(s, 0);
			b.CopyTo(s, a.Length);
			return s;
		}

		// the samples of a 16-bit PCM file that RiffMgr wrote (data after the 44-byte header)
		private static short[] Samples(string file)
		{
			byte[] b = File.ReadAllBytes(file);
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
				int tolerance = Math.Abs((int)pcm[i]) / 16 + 8;
				Assert.InRange(back[i] - pcm[i], -tolerance, tolerance);
			}
		}

		[Fact]
		public void MissingCorruptAndUnwritableFilesGiveTheirCodes()
		{
			int ret;
			Info(Out("none.wav"), out ret);
			Assert.Equal(-1, ret);
			Assert.Equal(-1, RiffMgr.EncodeWAV(Out("none.wav"), Out("x.jav")));
			File.WriteAllText(Out("junk.wav"), "not a RIFF file");
			Info(Out("junk.wav"), out ret);
			Assert.Equal(-3, ret);
			Assert.True(RiffMgr.EncodeWAV(Out("junk.wav"), Out("x.jav")) <= 0);
			Assert.Equal(-1, RiffMgr.SetAmplitude(Wav("a.wav", 22050, 1, 1, 2), Path.Combine(_dir, "no", "x.wav"), 2));
		}

		[Fact]
		public void CutBlankPartCutsSilenceAtBothEnds()
		{
			Assert.Equal(1, RiffMgr.CutBlankPart(Wav("a.wav", 22050, 1, 0, 10, 5000, -6000, 400, 0), Out("b.wav"), 1));
			Assert.Equal(new short[] { 5000, -6000, 400 }, Samples(Out("b.wav")));
			Assert.Equal(-2, RiffMgr.CutBlankPart(Wav("c.wav", 22050, 1, 5000, 0, 6000), Out("d.wav"), 1));
			Assert.Equal(-2, RiffMgr.CutBlankPart(Wav("e.wav", 22050, 1, 0, 10, 0), Out("f.wav"), 1));
		}

		[Fact]
		public void LevelEditsChangeTheSamples()
		{
			string wav = Wav("a.wav", 22050, 1, 10000, -4000, 20000);
			Assert.Equal(1, RiffMgr.SetAmplitude(wav, Out("gain.wav"), 6));
			Assert.Equal(new short[] { 19953, -7981, 32767 }, Samples(Out("gain.wav")));
			Assert.Equal(1, RiffMgr.SetDRange(wav, Out("drc.wav"), 2));
			Assert.Equal(new short[] { 9096, -4000, 14096 }, Samples(Out("drc.wav")));
			// one quiet and one loud 10 ms block
			Assert.Equal(1, RiffMgr.SetNoiseGate(Wav("n.wav", 22050, 1, Concat(Fill(220, 200), Fill(220, 9000))), Out("gate.wav"), 1));
			Assert.Equal(Concat(Fill(220, 0), Fill(220, 9000)), Samples(Out("gate.wav")));
		}

		[Fact]
		public void FiltersPassAndStopWhatTheyShould()
		{
			short[] tone = new short[400];
			for (int i = 0; i < tone.Length; i++)
			{
				tone[i] = (short)(i % 2 == 0 ? 10000 : -10000);
			}
			Assert.Equal(1, RiffMgr.SetLowPassFilter(Wav("hi.wav", 22050, 1, tone), Out("lp.wav"), 1000));
			Assert.InRange(Math.Abs((int)Samples(Out("lp.wav"))[399]), 0, 2000);
			Assert.Equal(1, RiffMgr.SetHighPassFilter(Wav("dc.wav", 22050, 1, Fill(400, 10000)), Out("hp.wav"), 1000));
			Assert.InRange(Math.Abs((int)Samples(Out("hp.wav"))[399]), 0, 100);
			Assert.Equal(-3, RiffMgr.SetLowPassFilter(Out("hi.wav"), Out("lp0.wav"), 0));
		}

		[Fact]
		public void ConversionsChangeFormatRateAndChannels()
		{
			int ret;
			Assert.Equal(1, RiffMgr.Stereo2Mono(Wav("st.wav", 22050, 2, 1000, 3000, -200, 0), Out("mono.wav")));
			Assert.Equal(new short[] { 2000, -100 }, Samples(Out("mono.wav")));
			Assert.Equal(1, RiffMgr.UpSample(Wav("22.wav", 22050, 1, 0, 1000, 3000), Out("44.wav")));
			Assert.Equal(new short[] { 0, 500, 1000, 2000, 3000, 3000 }, Samples(Out("44.wav")));
			Assert.Equal(44100u, Info(Out("44.wav"), out ret)[8]);
			Assert.Equal(1, RiffMgr.DownSample(Out("44.wav"), Out("back22.wav")));
			Assert.Equal(new short[] { 250, 1500, 3000 }, Samples(Out("back22.wav")));
			Assert.Equal(1, RiffMgr.MicrolawFileEncode(Out("22.wav"), Out("22.mew")));
			Assert.Equal(7u, Info(Out("22.mew"), out ret)[6]);
		}

		[Fact]
		public void EditsAnswerZeroForFormatsTheyDoNotTake()
		{
			string mono22 = Wav("22.wav", 22050, 1, 1, 2, 3, 4);
			Assert.Equal(0, RiffMgr.Stereo2Mono(mono22, Out("x.wav")));
			Assert.Equal(0, RiffMgr.DownSample(mono22, Out("x.wav")));
			Assert.Equal(0, RiffMgr.UpSample(Wav("44.wav", 44100, 1, 1, 2), Out("x.wav")));
			Assert.Equal(0, RiffMgr.MicrolawFileDecode(mono22, Out("x.wav")));
			RiffMgr.MicrolawFileEncode(mono22, Out("22.mew"));
			Assert.Equal(0, RiffMgr.MicrolawFileEncode(Out("22.mew"), Out("x.mew")));
			Assert.False(File.Exists(Out("x.wav")));
		}
	}
}
