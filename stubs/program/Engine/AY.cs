// Stand-in for the voice engine's offline processor (outside code, part of the engine's interface): the program hands
// it a buffer of PCM audio and the morph settings, and gets the buffer back processed in place (the file-morph
// wizard's noise filter preview, the voice-match page's probes). The work is the engine's own morph (EngineDsp): the
// noise gate of the settings, and pitch, timbre, equalizer and envelopes when the morph is on.
using System;

namespace A
{
	public class AY
	{
		private EngineDsp.Morpher[] morphers;

		/// <summary>Processes the first length bytes of 8- or 16-bit PCM with one or two channels in place.</summary>
		public bool Process(byte[] data, int length, HS settings, int rate, int bits, int channels)
		{
			if (data == null || settings == null || (bits != 8 && bits != 16) || channels < 1 || channels > 2 || rate <= 0)
			{
				return false;
			}
			EngineDsp.MorphState state = EngineDsp.MorphState.From(settings);
			if (!settings.MorphOn)
			{
				state.GateOn = settings.NoiseReductionOn;
				state.GateThreshold = settings.NoiseReduction;
			}
			if (morphers == null || morphers.Length != channels)
			{
				morphers = new EngineDsp.Morpher[channels];
				for (int c = 0; c < channels; c++) morphers[c] = new EngineDsp.Morpher();
			}
			int width = bits / 8;
			int frames = Math.Min(length, data.Length) / (width * channels);
			float[] block = new float[frames];
			for (int c = 0; c < channels; c++)
			{
				for (int i = 0; i < frames; i++)
				{
					int at = (i * channels + c) * width;
					block[i] = width == 1 ? (data[at] - 128) / 128f : BitConverter.ToInt16(data, at) / 32768f;
				}
				morphers[c].Process(block, rate, state);
				for (int i = 0; i < frames; i++)
				{
					int at = (i * channels + c) * width;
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
