// Stand-in for the voice engine's offline processor (outside code, part of the engine's interface): the program hands
// it a buffer of PCM audio, or a WAV file whole, and the morph settings, and gets the buffer back processed in place
// (the file-morph wizard's noise filter preview, the voice-match page's probes and the voice it creates). The work is
// the engine's own morph (EngineDsp): noise gate, hum filter, pitch, timbre, equalizer and envelopes of the settings.
using System;
using System.IO;
using NAudio.FileFormats.Wav;
using NAudio.Wave;

namespace A
{
	public class AY
	{
		private EngineDsp.Morpher[] morphers;

		/// <summary>
		/// Processes the first length bytes of 8- or 16-bit PCM with one or two channels in place; a WAV file's
		/// bytes are processed as the file they are.
		/// </summary>
		public bool Process(byte[] data, int length, HS settings, int rate, int bits, int channels)
		{
			if (data == null || settings == null || (bits != 8 && bits != 16) || channels < 1 || channels > 2 || rate <= 0)
			{
				return false;
			}
			EngineDsp.MorphState state = EngineDsp.MorphState.From(settings);
			int offset = 0;
			length = Math.Min(length, data.Length);
			if (length > 12 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F')
			{
				// A WAV file handed whole: its audio is processed in its own format, its header stays as it is.
				WaveFileChunkReader header = new WaveFileChunkReader();
				header.ReadWaveHeader(new MemoryStream(data, 0, length, false));
				offset = (int)header.DataChunkPosition;
				length = offset + (int)Math.Min(header.DataChunkLength, length - offset);
				rate = header.WaveFormat.SampleRate;
				bits = header.WaveFormat.BitsPerSample;
				channels = header.WaveFormat.Channels;
				if (header.WaveFormat.Encoding != WaveFormatEncoding.Pcm || (bits != 8 && bits != 16) || channels > 2)
				{
					return false;
				}
			}
			if (morphers == null || morphers.Length != channels)
			{
				morphers = new EngineDsp.Morpher[channels];
				for (int c = 0; c < channels; c++) morphers[c] = new EngineDsp.Morpher();
			}
			int width = bits / 8;
			int frames = (length - offset) / (width * channels);
			float[] block = new float[frames];
			for (int c = 0; c < channels; c++)
			{
				for (int i = 0; i < frames; i++)
				{
					int at = offset + (i * channels + c) * width;
					block[i] = width == 1 ? (data[at] - 128) / 128f : BitConverter.ToInt16(data, at) / 32768f;
				}
				morphers[c].Process(block, rate, state);
				for (int i = 0; i < frames; i++)
				{
					int at = offset + (i * channels + c) * width;
					float s = Math.Max(-1f, Math.Min(1f, block[i]));
					if (width == 1)
					{
						data[at] = (byte)(128 + (int)(s * 127f));
					}
					else
					{
						short v = (short)(s * 32767f);
						data[at] = (byte)v;
						data[at + 1] = (byte)(v >> 8);
					}
				}
			}
			return true;
		}

		/// <summary>Ends a run of buffers; the morph works in place, so nothing is held back.</summary>
		public void Flush()
		{
		}

		/// <summary>Forgets the state carried from buffer to buffer.</summary>
		public void Reset()
		{
			morphers = null;
		}
	}
}
