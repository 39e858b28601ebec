// Stand-in for the voice engine's splice renderer (outside code): the add-on voice splicer (A.MO) renders a
// playlist through it into one file. It opens the output, gets each entry's voice (HS), effects, plug-in
// settings and clips, then the entry's span of decoded PCM, and at the end closes the file. Each span is morphed
// and its effects applied for real (EngineDsp) and written as WAV (NAudio); other file types are refused (no
// encoder here). Plug-in settings, clips and clip options leave the render as it is: no plug-in host or clip mixer
// runs here.
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;
using ZalriDor.MorphGlue;

namespace A
{
	public class LS
	{
		private WaveFileWriter writer;
		private int rate = 44100;
		private int bits = 16;
		private int channels = 1;
		private float volume = 1f;
		private int blockSize = 32768;
		private long position;
		private EngineDsp.MorphState voice = new EngineDsp.MorphState();
		private readonly EngineDsp.Morpher morpher = new EngineDsp.Morpher();
		private readonly EngineDsp.EffectState effectState = new EngineDsp.EffectState();
		private readonly List<PostEffect> effects = new List<PostEffect>();

		/// <summary>The byte position reached in the span being rendered.</summary>
		public long MY()
		{
			return position;
		}

		public void MY(float volume)
		{
			this.volume = volume;
		}

		/// <summary>Opens the output file; only Wave is written.</summary>
		public void MY(string file, string encoderPath, string extension, string fileSettings, KS fileType, int fftSize, int stft,
			int sampleRate, int bitDepth, int channelCount)
		{
			rate = sampleRate;
			bits = bitDepth;
			channels = channelCount;
			if (fileType != KS.Wave)
			{
				throw new NotSupportedException("No encoder for " + fileType + " here: only Wave files are written.");
			}
			writer = new WaveFileWriter(file, new WaveFormat(rate, 16, channels));
		}

		public void MY(int bufferSize)
		{
			blockSize = Math.Max(1024, bufferSize);
		}

		/// <summary>Renders the bytes [startByte, endByte) of a raw PCM file (the configured format) with the current voice.</summary>
		public void MY(string pcmFile, long startByte, long endByte, bool applyEffects, SoundDoneHandler done)
		{
			int frame = bits / 8 * channels;
			using (FileStream input = File.OpenRead(pcmFile))
			{
				input.Position = startByte;
				position = startByte;
				byte[] buffer = new byte[blockSize - blockSize % frame];
				while (position < endByte)
				{
					int read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, endByte - position));
					if (read <= 0)
					{
						break;
					}
					float[] block = ToMono(buffer, read - read % frame);
					if (applyEffects)
					{
						morpher.Process(block, rate, voice);
						foreach (PostEffect effect in effects)
						{
							if (effect.On) EngineDsp.ApplyEffect(effect, block, effectState, rate);
						}
					}
					for (int i = 0; i < block.Length; i++)
					{
						float value = Math.Max(-1f, Math.Min(1f, block[i] * volume));
						for (int c = 0; c < channels; c++) writer.WriteSample(value);
					}
					position += read;
				}
			}
			if (done != null) done();
		}

		private float[] ToMono(byte[] data, int count)
		{
			int bytes = bits / 8;
			float[] block = new float[count / bytes / channels];
			for (int i = 0; i < block.Length; i++)
			{
				float sum = 0f;
				for (int c = 0; c < channels; c++)
				{
					int at = (i * channels + c) * bytes;
					sum += bytes == 2 ? BitConverter.ToInt16(data, at) / 32768f : (data[at] - 128) / 128f;
				}
				block[i] = sum / channels;
			}
			return block;
		}

		/// <summary>The voice of the next spans.</summary>
		public void MY(HS settings)
		{
			voice = EngineDsp.MorphState.From(settings);
		}

		/// <summary>Clears the effects of the next spans.</summary>
		public void SY()
		{
			effects.Clear();
		}

		public void MY(PostEffect effect)
		{
			effects.Add(effect);
		}

		/// <summary>Clears the clips.</summary>
		public void PY()
		{
		}

		public void MY(byte[] clip)
		{
		}

		public void KY(int threshold, bool inSilence, bool allowVoice, int replacePercent, bool mixVoice, bool oneShot, int timeSpace, int postVoiceTime)
		{
		}

		public void MY(bool on)
		{
		}

		public void YY(bool on)
		{
		}

		public void MY(IntPtr window, string name)
		{
		}

		public void SY(bool bypass)
		{
		}

		public void YY(float gain)
		{
		}

		public void SY(float gain)
		{
		}

		public bool MY(int left, int top, int type, int index, bool active, ref List<int> keys, ref List<int> values)
		{
			return true;
		}

		public void EY()
		{
		}

		/// <summary>Closes the output file.</summary>
		public void HY()
		{
			if (writer != null)
			{
				writer.Dispose();
				writer = null;
			}
		}

		public void YY()
		{
			effects.Clear();
		}
	}
}
