// Engine stand-in (JY, see JY.cs): the members that only the add-on voice splicer (A.MO) calls. The splicer
// plays a playlist span by span on the add-on file stream: raw 16-bit PCM it decoded itself (or a WAV image),
// mixed after the morph, with its done callback at the end of each span.
using System;
using System.IO;

namespace A
{
	public partial class JY
	{
		private bool spliceMode;
		private long spanStart;

		/// <summary>The splicer takes the engine's output (the live voice is not heard while it has it; what is
		/// recorded stays the microphone) or gives it back.</summary>
		public void SetSpliceMode(bool on)
		{
			lock (sync)
			{
				spliceMode = on;
			}
		}

		/// <summary>Loads a decoded file on the file stream, paused; done runs at the end of the span played.</summary>
		public void LoadSplice(string pcmFile, SoundDoneHandler done)
		{
			float[] samples = EngineDsp.Decode(File.ReadAllBytes(pcmFile), rate);
			lock (sync)
			{
				stream = new Sound { Samples = samples, Paused = true, Done = done };
				spanStart = 0;
			}
		}

		/// <summary>Keeps only the bytes [startByte, endByte) of the loaded file (16-bit mono) to be played next.</summary>
		public void SetSpliceSpan(long startByte, long endByte)
		{
			lock (sync)
			{
				if (stream == null)
				{
					return;
				}
				long start = Math.Max(0, Math.Min(stream.Samples.Length, startByte / 2));
				long end = Math.Max(start, Math.Min(stream.Samples.Length, endByte / 2));
				float[] span = new float[end - start];
				Array.Copy(stream.Samples, start, span, 0, span.Length);
				stream.Samples = span;
				stream.Position = 0;
				spanStart = start;
			}
		}

		/// <summary>The byte position reached in the loaded file.</summary>
		public long SplicePosition()
		{
			lock (sync)
			{
				return stream == null ? 0 : (spanStart + stream.Position) * 2;
			}
		}

		/// <summary>Stops and unloads the file stream.</summary>
		public void StopSplice()
		{
			lock (sync)
			{
				stream = null;
			}
		}
	}
}
