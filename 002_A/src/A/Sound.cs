using System;
using System.IO;
using NAudio.Utils;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace A
{
	/// <summary>
	/// Sound data held in memory: recognises Ogg Vorbis and turns it into 16-bit WAV (NVorbis decodes).
	/// </summary>
	public static class Sound
	{
		/// <summary>
		/// True when the stream starts with the Ogg page signature; the position is left as it was.
		/// </summary>
		public static bool IsOgg(Stream stream)
		{
			long position = stream.Position;
			byte[] magic = new byte[4];
			stream.Seek(0, SeekOrigin.Begin);
			int read = stream.Read(magic, 0, 4);
			stream.Position = position;
			return read == 4 && magic[0] == 'O' && magic[1] == 'g' && magic[2] == 'g' && magic[3] == 'S';
		}

		/// <summary>
		/// Decodes the whole Ogg Vorbis stream into a WAV image (16 bits, the source's rate and channels), positioned
		/// at its start.
		/// </summary>
		public static MemoryStream OggToWav(Stream ogg)
		{
			ogg.Seek(0, SeekOrigin.Begin);
			MemoryStream wav = new MemoryStream();
			using (NVorbis.VorbisReader reader = new NVorbis.VorbisReader(ogg, false))
			{
				WaveFormat format = new WaveFormat(reader.SampleRate, 16, reader.Channels);
				using (WaveFileWriter writer = new WaveFileWriter(new IgnoreDisposeStream(wav), format))
				{
					float[] samples = new float[reader.SampleRate * reader.Channels];
					int count;
					while ((count = reader.ReadSamples(samples, 0, samples.Length)) > 0)
					{
						writer.WriteSamples(samples, 0, count);
					}
				}
			}
			wav.Seek(0, SeekOrigin.Begin);
			return wav;
		}

	}
}
