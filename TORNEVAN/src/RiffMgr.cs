using System;
using System.IO;
using System.Text;

namespace TORNEVAN
{
	/// <summary>
	/// WAV files (RIFF WAVE; PCM 8 or 16 bits, or G.711 mu-law 8 bits): the header, the play time, the device's ".jav" form
	/// and the edits of VoiceFileEdit. The ".jav" form is a RIFF WAVE file in format 7 (mu-law, 8 bits) at the rate and
	/// channels of its source, so it reads like any WAV. Edits answer 1 done, 0 a format the edit does not take,
	/// -1 file or folder not found, -2 no silence found, -3 any other failure.
	/// </summary>
	public static class RiffMgr
	{
		private const int EditSuccess = 1;
		private const int NotInPA = 0;
		private const int FileNotFoundErr = -1;
		private const int UnSegmentableErr = -2;
		private const int UnknownErr = -3;
		private const int FormatPCM = 1;
		private const int FormatMuLaw = 7;

		/// <summary>
		/// A WAV file: its fmt chunk, its data length and (when read with data) its samples, channels interleaved.
		/// </summary>
		internal class Wave
		{
			public int Format, Channels, Rate, BytesPerSec, BlockAlign, Bits, SamplesPerBlock, DataLength;
			public short[] Samples;
		}

		// -------------------------------------------------------------------
		// name : GetRiffInfo
		// desc : reads the fmt chunk; returns 1, -1 (no file) or -3 (not a WAV file)
		// -------------------------------------------------------------------
		public static int GetRiffInfo(string file, ref uint blockSize, ref uint bitRate, ref uint channels,
			ref uint samplesPerBlock, ref uint bitsLT16, ref uint bitsGE16, ref uint formatID, ref uint bytesPerSec,
			ref uint sampleRate)
		{
			Wave w;
			int ret = Read(file, false, out w);
			if (ret == EditSuccess)
			{
				blockSize = (uint)w.BlockAlign;
				bitRate = (uint)w.BytesPerSec * 8;
				channels = (uint)w.Channels;
				samplesPerBlock = (uint)w.SamplesPerBlock;
				bitsLT16 = w.Bits < 16 ? (uint)w.Bits : 0;
				bitsGE16 = w.Bits >= 16 ? (uint)w.Bits : 0;
				formatID = (uint)w.Format;
				bytesPerSec = (uint)w.BytesPerSec;
				sampleRate = (uint)w.Rate;
			}
			return ret;
		}

		// -------------------------------------------------------------------
		// name : GetWAVPlayTime
		// desc : play time in milliseconds, or the (negative) code of GetRiffInfo
		// -------------------------------------------------------------------
		public static int GetWAVPlayTime(string file)
		{
			Wave w;
			int ret = Read(file, false, out w);
			if (ret != EditSuccess)
			{
				return ret;
			}
			return w.BytesPerSec > 0 ? (int)((long)w.DataLength * 1000 / w.BytesPerSec) : 0;
		}

		// -------------------------------------------------------------------
		// name : EncodeWAV
		// desc : writes src in the device's ".jav" form; <= 0 when src can't be read
		// -------------------------------------------------------------------
		public static int EncodeWAV(string src, string dst)
		{
			return Edit(src, dst, w => { w.Format = FormatMuLaw; w.Bits = 8; return EditSuccess; });
		}

		// -------------------------------------------------------------------
		// name : CutBlankPart
		// desc : cuts the silence (below level % of full scale) at the start and the end
		// -------------------------------------------------------------------
		public static int CutBlankPart(string inFile, string outFile, int level)
		{
			return Edit(inFile, outFile, w =>
			{
				int n = w.Samples.Length, first = -1, last = -1, limit = Threshold(level);
				for (int i = 0; i < n; i++)
				{
					if (Math.Abs((int)w.Samples[i]) >= limit)
					{
						first = first < 0 ? i : first;
						last = i;
					}
				}
				if (first < 0)
				{
					return UnSegmentableErr;
				}
				first -= first % w.Channels;
				last += w.Channels - 1 - last % w.Channels;
				if (first == 0 && last == n - 1)
				{
					return UnSegmentableErr;
				}
				short[] kept = new short[last - first + 1];
				Array.Copy(w.Samples, first, kept, 0, kept.Length);
				w.Samples = kept;
				return EditSuccess;
			});
		}

		// -------------------------------------------------------------------
		// name : SetAmplitude
		// desc : gain of level dB (clipped at full scale)
		// -------------------------------------------------------------------
		public static int SetAmplitude(string inFile, string outFile, int level)
		{
			double gain = Math.Pow(10, level / 20.0);
			return Edit(inFile, outFile, w => Map(w, s => s * gain));
		}

		// -------------------------------------------------------------------
		// name : SetNoiseGate
		// desc : silences each 10 ms block whose peak is below level % of full scale
		// -------------------------------------------------------------------
		public static int SetNoiseGate(string inFile, string outFile, int level)
		{
			return Edit(inFile, outFile, w =>
			{
				int block = Math.Max(1, w.Rate / 100) * w.Channels, limit = Threshold(level);
				for (int start = 0; start < w.Samples.Length; start += block)
				{
					int end = Math.Min(w.Samples.Length, start + block), peak = 0;
					for (int i = start; i < end; i++)
					{
						peak = Math.Max(peak, Math.Abs((int)w.Samples[i]));
					}
					if (peak < limit)
					{
						Array.Clear(w.Samples, start, end - start);
					}
				}
				return EditSuccess;
			});
		}

		// -------------------------------------------------------------------
		// name : SetDRange
		// desc : compresses what lies above a quarter of full scale by the ratio level : 1
		// -------------------------------------------------------------------
		public static int SetDRange(string inFile, string outFile, int level)
		{
			const double knee = 8192;
			return Edit(inFile, outFile, w => Map(w, s =>
				Math.Abs(s) <= knee ? s : Math.Sign(s) * (knee + (Math.Abs(s) - knee) / Math.Max(1, level))));
		}

		// -------------------------------------------------------------------
		// name : SetLowPassFilter
		// desc : first-order low-pass filter with its cut-off at hz
		// -------------------------------------------------------------------
		public static int SetLowPassFilter(string inFile, string outFile, int hz)
		{
			return Edit(inFile, outFile, w =>
			{
				double a = CutOff(hz, w.Rate);
				return hz <= 0 ? UnknownErr : Filter(w, 1 - a, a, 0);
			});
		}

		// -------------------------------------------------------------------
		// name : SetHighPassFilter
		// desc : first-order high-pass filter with its cut-off at hz
		// -------------------------------------------------------------------
		public static int SetHighPassFilter(string inFile, string outFile, int hz)
		{
			return Edit(inFile, outFile, w =>
			{
				double a = 1 - CutOff(hz, w.Rate);
				return hz <= 0 ? UnknownErr : Filter(w, a, a, -a);
			});
		}

		// -------------------------------------------------------------------
		// name : MicrolawFileEncode
		// desc : PCM to mu-law
		// -------------------------------------------------------------------
		public static int MicrolawFileEncode(string inFile, string outFile)
		{
			return Edit(inFile, outFile, w =>
			{
				if (w.Format != FormatPCM)
				{
					return NotInPA;
				}
				w.Format = FormatMuLaw;
				w.Bits = 8;
				return EditSuccess;
			});
		}

		// -------------------------------------------------------------------
		// name : MicrolawFileDecode
		// desc : mu-law to 16-bit PCM
		// -------------------------------------------------------------------
		public static int MicrolawFileDecode(string inFile, string outFile)
		{
			return Edit(inFile, outFile, w =>
			{
				if (w.Format != FormatMuLaw)
				{
					return NotInPA;
				}
				w.Format = FormatPCM;
				w.Bits = 16;
				return EditSuccess;
			});
		}

		// -------------------------------------------------------------------
		// name : UpSample
		// desc : 22.05 kHz to 44.1 kHz (linear interpolation)
		// -------------------------------------------------------------------
		public static int UpSample(string inFile, string outFile)
		{
			return Edit(inFile, outFile, w =>
			{
				if (w.Rate != 22050)
				{
					return NotInPA;
				}
				int ch = w.Channels, n = w.Samples.Length;
				short[] s = new short[n * 2];
				for (int i = 0; i < n; i++)
				{
					int next = i + ch < n ? w.Samples[i + ch] : w.Samples[i];
					s[i / ch * 2 * ch + i % ch] = w.Samples[i];
					s[i / ch * 2 * ch + ch + i % ch] = (short)((w.Samples[i] + next) / 2);
				}
				w.Samples = s;
				w.Rate = 44100;
				return EditSuccess;
			});
		}

		// -------------------------------------------------------------------
		// name : DownSample
		// desc : 44.1 kHz to 22.05 kHz (each pair of frames averaged)
		// -------------------------------------------------------------------
		public static int DownSample(string inFile, string outFile)
		{
			return Edit(inFile, outFile, w =>
			{
				if (w.Rate != 44100)
				{
					return NotInPA;
				}
				int ch = w.Channels, frames = (w.Samples.Length / ch + 1) / 2;
				short[] s = new short[frames * ch];
				for (int i = 0; i < s.Length; i++)
				{
					int a = i / ch * 2 * ch + i % ch, b = a + ch < w.Samples.Length ? a + ch : a;
					s[i] = (short)((w.Samples[a] + w.Samples[b]) / 2);
				}
				w.Samples = s;
				w.Rate = 22050;
				return EditSuccess;
			});
		}

		// -------------------------------------------------------------------
		// name : Stereo2Mono
		// desc : the mean of the two channels
		// -------------------------------------------------------------------
		public static int Stereo2Mono(string inFile, string outFile)
		{
			return Edit(inFile, outFile, w =>
			{
				if (w.Channels != 2)
				{
					return NotInPA;
				}
				short[] s = new short[w.Samples.Length / 2];
				for (int i = 0; i < s.Length; i++)
				{
					s[i] = (short)((w.Samples[2 * i] + w.Samples[2 * i + 1]) / 2);
				}
				w.Samples = s;
				w.Channels = 1;
				return EditSuccess;
			});
		}

		// -------------------------------------------------------------------
		// name : Read
		// desc : reads the header (and with data the samples); 0 when the samples are in a format not handled here
		// -------------------------------------------------------------------
		internal static int Read(string file, bool withData, out Wave w)
		{
			w = null;
			if (!File.Exists(file))
			{
				return FileNotFoundErr;
			}
			try
			{
				using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
				{
					string head = Encoding.ASCII.GetString(r.ReadBytes(12));
					if (head.Length < 12 || head.Substring(0, 4) + head.Substring(8) != "RIFFWAVE")
					{
						return UnknownErr;
					}
					Wave wave = new Wave();
					while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
					{
						string id = Tag(r);
						long size = r.ReadUInt32();
						long next = r.BaseStream.Position + size + (size & 1);
						if (id == "fmt ")
						{
							wave.Format = r.ReadUInt16();
							wave.Channels = r.ReadUInt16();
							wave.Rate = r.ReadInt32();
							wave.BytesPerSec = r.ReadInt32();
							wave.BlockAlign = r.ReadUInt16();
							wave.Bits = r.ReadUInt16();
							wave.SamplesPerBlock = size >= 20 && r.ReadUInt16() >= 2 ? r.ReadUInt16() : 1;
						}
						else if (id == "data" && wave.Channels > 0)
						{
							wave.DataLength = (int)Math.Min(size, r.BaseStream.Length - r.BaseStream.Position);
							w = wave;
							return withData ? Decode(wave, r.ReadBytes(wave.DataLength)) : EditSuccess;
						}
						r.BaseStream.Position = next;
					}
				}
			}
			catch (IOException)
			{
			}
			return UnknownErr;
		}

		private static string Tag(BinaryReader r)
		{
			return Encoding.ASCII.GetString(r.ReadBytes(4));
		}

		private static int Decode(Wave w, byte[] data)
		{
			int bytes = w.Bits / 8;
			if (!(w.Format == FormatPCM && (w.Bits == 8 || w.Bits == 16)) && !(w.Format == FormatMuLaw && w.Bits == 8))
			{
				return NotInPA;
			}
			w.Samples = new short[data.Length / bytes / w.Channels * w.Channels];
			for (int i = 0; i < w.Samples.Length; i++)
			{
				if (w.Format == FormatMuLaw)
				{
					w.Samples[i] = MuLawDecode(data[i]);
				}
				else
				{
					w.Samples[i] = bytes == 1 ? (short)((data[i] - 128) << 8) : (short)(data[2 * i] | data[2 * i + 1] << 8);
				}
			}
			return EditSuccess;
		}

		// -------------------------------------------------------------------
		// name : Write
		// desc : writes w as a WAV file; -1 when the folder is missing
		// -------------------------------------------------------------------
		private static int Write(string file, Wave w)
		{
			if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(file))))
			{
				return FileNotFoundErr;
			}
			int bytes = w.Bits / 8;
			byte[] data = new byte[w.Samples.Length * bytes];
			for (int i = 0; i < w.Samples.Length; i++)
			{
				if (w.Format == FormatMuLaw)
				{
					data[i] = MuLawEncode(w.Samples[i]);
				}
				else if (bytes == 1)
				{
					data[i] = (byte)((w.Samples[i] >> 8) + 128);
				}
				else
				{
					data[2 * i] = (byte)w.Samples[i];
					data[2 * i + 1] = (byte)(w.Samples[i] >> 8);
				}
			}
			int fmtSize = w.Format == FormatPCM ? 16 : 18;
			using (BinaryWriter o = new BinaryWriter(File.Create(file)))
			{
				o.Write(Encoding.ASCII.GetBytes("RIFF"));
				o.Write(20 + fmtSize + data.Length + (data.Length & 1));
				o.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				o.Write(fmtSize);
				o.Write((short)w.Format);
				o.Write((short)w.Channels);
				o.Write(w.Rate);
				o.Write(w.Rate * w.Channels * bytes);
				o.Write((short)(w.Channels * bytes));
				o.Write((short)w.Bits);
				if (fmtSize == 18)
				{
					o.Write((short)0);
				}
				o.Write(Encoding.ASCII.GetBytes("data"));
				o.Write(data.Length);
				o.Write(data);
				if ((data.Length & 1) == 1)
				{
					o.Write((byte)0);
				}
			}
			return EditSuccess;
		}

		// reads inFile, lets change edit it, writes the result to outFile
		private static int Edit(string inFile, string outFile, Func<Wave, int> change)
		{
			Wave w;
			int ret = Read(inFile, true, out w);
			if (ret == EditSuccess)
			{
				ret = change(w);
			}
			return ret == EditSuccess ? Write(outFile, w) : ret;
		}

		private static int Map(Wave w, Func<double, double> f)
		{
			for (int i = 0; i < w.Samples.Length; i++)
			{
				w.Samples[i] = Clip(f(w.Samples[i]));
			}
			return EditSuccess;
		}

		// first-order filter on each channel: y = a * y' + b * x + c * x'
		private static int Filter(Wave w, double a, double b, double c)
		{
			for (int ch = 0; ch < w.Channels; ch++)
			{
				double y = 0, xPrev = 0;
				for (int i = ch; i < w.Samples.Length; i += w.Channels)
				{
					y = a * y + b * w.Samples[i] + c * xPrev;
					xPrev = w.Samples[i];
					w.Samples[i] = Clip(y);
				}
			}
			return EditSuccess;
		}

		// smoothing factor dt / (RC + dt) of a first-order filter
		private static double CutOff(int hz, int rate)
		{
			double rc = 1 / (2 * Math.PI * hz), dt = 1.0 / rate;
			return dt / (rc + dt);
		}

		private static int Threshold(int level)
		{
			return level * 32768 / 100;
		}

		private static short Clip(double v)
		{
			return (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(v)));
		}

		// G.711 mu-law
		private static byte MuLawEncode(short sample)
		{
			int s = sample, sign = s < 0 ? 0x80 : 0, exp = 7;
			s = Math.Min(Math.Abs(s), 32635) + 0x84;
			for (int mask = 0x4000; (s & mask) == 0 && exp > 0; mask >>= 1)
			{
				exp--;
			}
			return (byte)~(sign | exp << 4 | (s >> (exp + 3) & 0x0F));
		}

		private static short MuLawDecode(byte code)
		{
			int u = ~code & 0xFF, exp = u >> 4 & 7;
			int s = (((u & 0x0F) << 3) + 0x84 << exp) - 0x84;
			return (short)((u & 0x80) != 0 ? -s : s);
		}
	}
}
