// Stand-in for the voice engine's file renderer (outside code, part of the engine's interface): SpeechBuilder opens
// it with a source file, an output file, the morph settings and an output format, adds the voice's effects, starts
// it and polls Progress and IsDone. The render is done for real on a worker thread: the source (WAV or Ogg) is read,
// each block goes through the engine's morph (pitch, timbre, equalizer, envelopes) and the effects (EngineDsp), and
// the result is written as WAV (NAudio) or Ogg Vorbis (OggVorbisEncoder). MP3 and WMA encoders are not here: a render
// to those formats is refused. An add-on's capture and translation clips are left out: no plug-in host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using ZalriDor.MorphGlue;

namespace A
{
	/// <summary>The output file types the renderer knows (the save dialog's filter index 1 to 4 is Wave to MP3).</summary>
	public enum KS
	{
		UNKNOWN,
		Wave,
		Ogg,
		Wma,
		MP3
	}

	/// <summary>One choice of output settings for a file type, listed by name in the format box.</summary>
	public class WS
	{
		public string Name;
		public int Bits;
		public int Rate;
		public int Channels;
		/// <summary>Ogg Vorbis quality, 0 to 1.</summary>
		public float Quality;
	}

	public class ES
	{
		private const int BlockSize = 4096;
		private string source;
		private string output;
		private HS settings;
		private KS format;
		private WS preset;
		private readonly List<PostEffect> effects = new List<PostEffect>();
		private Thread worker;
		private volatile bool cancelled;
		private volatile bool done;
		private volatile int progress;

		public bool HasError { get; private set; }

		public string ErrorMessage { get; private set; }

		public int Progress
		{
			get { return progress; }
		}

		public bool IsDone
		{
			get { return done; }
		}

		/// <summary>The file extension of a type, handed back to Open with the type.</summary>
		public static string FormatExtension(KS type)
		{
			switch (type)
			{
				case KS.Ogg: return ".ogg";
				case KS.Wma: return ".wma";
				case KS.MP3: return ".mp3";
				default: return ".wav";
			}
		}

		/// <summary>The output choices of a type; the first one keeps the program's sample size and rate.</summary>
		public static IList GetPresets(KS type, int bits, double rate, int channels)
		{
			List<WS> list = new List<WS>();
			int[] rates = { (int)rate, 44100, 22050, 11025 };
			if (type == KS.Ogg)
			{
				foreach (float quality in new[] { 0.4f, 0.6f, 0.8f, 0.2f })
				{
					// The Vorbis encoder here is reliable for two channels only, so Ogg output is stereo.
					list.Add(new WS { Name = string.Format("Ogg Vorbis, {0} Hz, {1}, quality {2}", (int)rate, Mode(2), (int)(quality * 10)), Bits = 16, Rate = (int)rate, Channels = 2, Quality = quality });
				}
			}
			else
			{
				foreach (int r in rates)
				{
					foreach (int b in new[] { bits, 8 })
					{
						if (list.Exists(p => p.Rate == r && p.Bits == b)) continue;
						list.Add(new WS { Name = string.Format("PCM, {0} Hz, {1} bit, {2}", r, b, Mode(channels)), Bits = b, Rate = r, Channels = channels });
					}
				}
			}
			return list;
		}

		private static string Mode(int channels)
		{
			return channels == 1 ? "mono" : "stereo";
		}

		/// <summary>Checks the source and the output type and keeps the settings; false with ErrorMessage when either is unusable.</summary>
		public bool Open(string sourceFile, string outputFile, HS morphSettings, string encoderPath, string extension, string presetName,
			KS type, float rate, int bits, int channels)
		{
			HasError = false;
			ErrorMessage = string.Empty;
			source = sourceFile;
			output = outputFile;
			settings = morphSettings;
			format = type == KS.UNKNOWN ? KS.Wave : type;
			if ((format == KS.MP3 || format == KS.Wma))
			{
				return Fail("No encoder for " + extension + " files is installed.");
			}
			using (SoundFileReader.ISampleProviderSource probe = OpenSource(sourceFile))
			{
				if (probe == null)
				{
					return Fail("The source file is not a sound file that can be read.");
				}
			}
			preset = null;
			foreach (WS choice in GetPresets(format, bits, rate, channels))
			{
				if (choice.Name == presetName) preset = choice;
			}
			if (preset == null)
			{
				preset = new WS { Name = presetName, Bits = bits == 8 ? 8 : 16, Rate = (int)rate, Channels = channels < 1 ? 1 : Math.Min(channels, 2), Quality = 0.4f };
			}
			return true;
		}

		private static SoundFileReader.ISampleProviderSource OpenSource(string path)
		{
			try
			{
				return File.Exists(path) ? SoundFileReader.OpenSource(path) : null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private bool Fail(string message)
		{
			HasError = true;
			ErrorMessage = message;
			return false;
		}

		public void AddEffect(PostEffect effect)
		{
			if (effect != null) effects.Add(effect);
		}

		// An add-on's capture and its regions, the translation clips and the unvoiced-sound parser's range: no
		// plug-in host, clip player or parser runs in a render, so these leave the render as it is.
		public void SetPlugin(IntPtr window, string name)
		{
		}

		public void SetPluginOn(bool on)
		{
		}

		public void SetPluginBypass(bool bypass)
		{
		}

		public void SetPluginGains(float input, float output)
		{
		}

		public void AddPluginRegion(int left, int top, int right, int index, bool active, ref List<int> keys, ref List<int> values)
		{
		}

		public void SetRegionInverse(int index, float wetToInverse)
		{
		}

		public void SetRegionMix(int index, float wetToDry)
		{
		}

		public void ApplyPlugin()
		{
		}

		public void SetClipOptions(int morphThreshold, bool inSilence, bool allowVoice, int replacePercent, bool mixVoice, bool oneShot, int timeSpace, int postVoiceTime)
		{
		}

		public void ClearClips()
		{
		}

		public void AddClip(byte[] clip)
		{
		}

		public void SetClipsOn(bool on)
		{
		}

		public void SetUnvoicedRange(double maxMagnitude, double minMagnitude)
		{
		}

		/// <summary>Starts the render on a worker thread.</summary>
		public void Start()
		{
			cancelled = false;
			done = false;
			progress = 0;
			worker = new Thread(Render);
			worker.IsBackground = true;
			worker.Start();
		}

		public void Cancel()
		{
			cancelled = true;
		}

		/// <summary>Waits for the worker to end.</summary>
		public void Stop()
		{
			if (worker != null) worker.Join();
		}

		private void Render()
		{
			try
			{
				EngineDsp.MorphState state = EngineDsp.MorphState.From(settings);
				EngineDsp.Morpher morpher = new EngineDsp.Morpher();
				EngineDsp.EffectState effectState = new EngineDsp.EffectState();
				using (SoundFileReader.ISampleProviderSource input = OpenSource(source))
				{
					ISampleProvider samples = input.Samples;
					if (samples.WaveFormat.Channels == 2) samples = new StereoToMonoSampleProvider(samples);
					if (samples.WaveFormat.SampleRate != preset.Rate) samples = new WdlResamplingSampleProvider(samples, preset.Rate);
					long total = Math.Max(1, (long)(input.Duration.TotalSeconds * preset.Rate));
					long written = 0;
					using (IBlockWriter writer = format == KS.Ogg ? new OggWriter(output, preset) : new WaveWriter(output, preset))
					{
						float[] block = new float[BlockSize];
						int read;
						while (!cancelled && (read = ReadFull(samples, block)) > 0)
						{
							if (read < block.Length) Array.Clear(block, read, block.Length - read);
							morpher.Process(block, preset.Rate, state);
							foreach (PostEffect effect in effects)
							{
								if (effect.On) EngineDsp.ApplyEffect(effect, block, effectState, preset.Rate);
							}
							writer.Write(block, read);
							written += read;
							progress = (int)Math.Min(100, written * 100 / total);
						}
					}
				}
				if (cancelled)
				{
					File.Delete(output);
					Fail("The morph was cancelled.");
				}
				else
				{
					progress = 100;
				}
			}
			catch (Exception e)
			{
				Fail(e.Message);
			}
			done = true;
		}

		private static int ReadFull(ISampleProvider provider, float[] block)
		{
			int total = 0, read;
			while (total < block.Length && (read = provider.Read(block, total, block.Length - total)) > 0)
				total += read;
			return total;
		}

		private interface IBlockWriter : IDisposable
		{
			void Write(float[] block, int count);
		}

		private sealed class WaveWriter : IBlockWriter
		{
			private readonly WaveFileWriter writer;
			private readonly WS preset;

			public WaveWriter(string path, WS preset)
			{
				this.preset = preset;
				writer = new WaveFileWriter(path, new WaveFormat(preset.Rate, preset.Bits, preset.Channels));
			}

			public void Write(float[] block, int count)
			{
				byte[] data = EngineDsp.Encode(block, count, preset.Bits, preset.Channels);
				writer.Write(data, 0, data.Length);
			}

			public void Dispose()
			{
				writer.Dispose();
			}
		}

		private sealed class OggWriter : IBlockWriter
		{
			private readonly FileStream file;
			private readonly OggVorbisEncoder.OggStream stream;
			private readonly OggVorbisEncoder.ProcessingState state;
			private readonly int channels;

			public OggWriter(string path, WS preset)
			{
				channels = preset.Channels;
				file = File.Create(path);
				OggVorbisEncoder.VorbisInfo info = OggVorbisEncoder.VorbisInfo.InitVariableBitRate(channels, preset.Rate, preset.Quality);
				stream = new OggVorbisEncoder.OggStream(1);
				OggVorbisEncoder.Comments comments = new OggVorbisEncoder.Comments();
				stream.PacketIn(OggVorbisEncoder.HeaderPacketBuilder.BuildInfoPacket(info));
				stream.PacketIn(OggVorbisEncoder.HeaderPacketBuilder.BuildCommentsPacket(comments));
				stream.PacketIn(OggVorbisEncoder.HeaderPacketBuilder.BuildBooksPacket(info));
				OggVorbisEncoder.OggPage page;
				while (stream.PageOut(out page, true))
				{
					WritePage(page);
				}
				state = OggVorbisEncoder.ProcessingState.Create(info);
			}

			public void Write(float[] block, int count)
			{
				float[][] data = new float[channels][];
				for (int c = 0; c < channels; c++)
				{
					data[c] = new float[count];
					Array.Copy(block, data[c], count);
				}
				state.WriteData(data, count);
				Flush(false);
			}

			private void Flush(bool force)
			{
				OggVorbisEncoder.OggPacket packet;
				while (!stream.Finished && state.PacketOut(out packet))
				{
					stream.PacketIn(packet);
					OggVorbisEncoder.OggPage page;
					while (!stream.Finished && stream.PageOut(out page, force))
					{
						WritePage(page);
					}
				}
			}

			private void WritePage(OggVorbisEncoder.OggPage page)
			{
				file.Write(page.Header, 0, page.Header.Length);
				file.Write(page.Body, 0, page.Body.Length);
			}

			public void Dispose()
			{
				state.WriteEndOfStream();
				Flush(true);
				file.Dispose();
			}
		}
	}
}
