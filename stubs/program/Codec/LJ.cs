// Stand-in for the audio codec library's sound converter (outside code, not in the repository): it tells Ogg Vorbis
// data from other data, and turns a clip (Ogg Vorbis, WAV or the program's own wave headers) into the program's
// sample format (bits, channels, rate) at a volume. SoundFileReader decodes and converts (NVorbis and NAudio); a
// clip held in memory goes through a temp file.
using System;
using System.IO;
using System.Runtime.InteropServices;
using NAudio.Wave;

namespace A
{
	public static class LJ
	{
		/// <summary>True when the data is Ogg Vorbis.</summary>
		public static bool MY(MemoryStream data)
		{
			return Sound.IsOgg(data);
		}

		/// <summary>True when the file holds Ogg Vorbis.</summary>
		public static bool MY(string fileName)
		{
			using (FileStream file = File.OpenRead(fileName))
			{
				return Sound.IsOgg(file);
			}
		}

		/// <summary>Ogg Vorbis data decoded into a WAV image (the work of Sound.OggToWav).</summary>
		public static MemoryStream MY(Stream clip)
		{
			return Sound.OggToWav(clip);
		}

		/// <summary>Writes the clip as a WAV file in the given format; false when the clip can't be read.</summary>
		public static bool MY(string outputFile, Stream clip, double volume, int bits, int channels, double rate)
		{
			MemoryStream samples = YY(clip, volume, bits, channels, rate);
			if (samples == null) return false;
			using (WaveFileWriter writer = new WaveFileWriter(outputFile, new WaveFormat((int)rate, bits, channels)))
			{
				samples.WriteTo(writer);
			}
			return true;
		}

		/// <summary>The clip's samples (no header) in the given format; null when the clip can't be read.</summary>
		public static MemoryStream YY(Stream clip, double volume, int bits, int channels, double rate)
		{
			string file = Path.GetTempFileName();
			try
			{
				using (FileStream copy = File.Create(file))
				{
					clip.Seek(0, SeekOrigin.Begin);
					clip.CopyTo(copy);
				}
				return MY(file, volume, bits, channels, rate);
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>The file's samples (no header) in the given format; null when the file can't be read.</summary>
		public static MemoryStream MY(string fileName, double volume, int bits, int channels, double rate)
		{
			SoundFileReader reader = new SoundFileReader();
			if (!reader.Open(fileName, bits, channels, rate) || !reader.SetFormat(bits, channels, (int)rate))
				return null;
			reader.Volume = (float)volume;
			MemoryStream samples = new MemoryStream();
			byte[] block = new byte[65536];
			IntPtr buffer = Marshal.AllocHGlobal(block.Length);
			try
			{
				reader.SetBuffer(buffer, block.Length, delegate(int length, IntPtr data)
				{
					Marshal.Copy(data, block, 0, length);
					samples.Write(block, 0, length);
				});
				reader.Start();
			}
			finally
			{
				reader.Close();
				Marshal.FreeHGlobal(buffer);
			}
			samples.Seek(0, SeekOrigin.Begin);
			return samples;
		}
	}
}
