// Stand-in for the audio codec library's PCM converter (outside code, not in the repository). The program opens
// it with the format of the samples it feeds, writes blocks by address, and copies out what Read hands back until
// Read gives nothing; Flush ends the input. This replacement turns the samples into a WAV file (NAudio writes the
// RIFF header), handed out whole by Read after Flush.
using System;
using System.IO;
using System.Runtime.InteropServices;
using NAudio.Utils;
using NAudio.Wave;

namespace A
{
	public class PcmConverter
	{
		private MemoryStream output;
		private WaveFileWriter writer;
		private byte[] pending;

		public bool Open(int bitsPerSample, int channels, double sampleRate)
		{
			Close();
			if ((bitsPerSample != 8 && bitsPerSample != 16) || channels < 1 || channels > 2 || sampleRate <= 0)
				return false;
			output = new MemoryStream();
			writer = new WaveFileWriter(new IgnoreDisposeStream(output), new WaveFormat((int)sampleRate, bitsPerSample, channels));
			return true;
		}

		public int Write(IntPtr data, int length)
		{
			if (writer == null) return 0;
			byte[] block = new byte[length];
			Marshal.Copy(data, block, 0, length);
			writer.Write(block, 0, length);
			return length;
		}

		/// <summary>Hands out the converted bytes once they are complete (after Flush); otherwise an empty array.</summary>
		public byte[] Read()
		{
			byte[] result = pending ?? new byte[0];
			pending = null;
			return result;
		}

		public void Flush()
		{
			if (writer == null) return;
			writer.Dispose();
			writer = null;
			pending = output.ToArray();
		}

		public void Close()
		{
			if (writer != null) writer.Dispose();
			writer = null;
			output = null;
		}
	}
}
