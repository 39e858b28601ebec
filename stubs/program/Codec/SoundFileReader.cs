// Stand-in for the native sound-file reader of the audio codec library (outside code, not in the repository).
// The program opens a file with a wanted format, reads the source format back, sets the format it wants, hands
// over a pinned buffer and a callback, and starts: the reader fills the buffer and calls back with the byte
// count of each block, then with 0 at the end. WAV is read by NAudio, Ogg Vorbis by NVorbis; channels, rate and
// sample size are converted by NAudio. The program's own 44-byte wave headers are read too (see PlainHeaderSource).
// A file that is none of these can't be opened.
using System;
using System.IO;
using System.Runtime.InteropServices;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace A
{
	/// <summary>Receives one block of decoded bytes from the reader's buffer; 0 marks the end.</summary>
	public delegate void SoundDataCallback(int length, IntPtr data);

	public class SoundFileReader
	{
		private string path;
		private int sourceBits, sourceChannels, sourceRate;
		private int bits, channels, rate;
		private long durationMs;
		private IntPtr buffer;
		private int bufferSize;
		private SoundDataCallback callback;
		private volatile bool stopped;

		public bool Open(string fileName, int bitsPerSample, int channelCount, double sampleRate)
		{
			Close();
			try
			{
				using (ISampleProviderSource source = OpenSource(fileName))
				{
					if (source == null) return false;
					sourceBits = source.Bits;
					sourceChannels = source.Format.Channels;
					sourceRate = source.Format.SampleRate;
					durationMs = (long)source.Duration.TotalMilliseconds;
				}
			}
			catch (Exception)
			{
				return false;
			}
			path = fileName;
			bits = sourceBits;
			channels = sourceChannels;
			rate = sourceRate;
			return true;
		}

		/// <summary>Sets the format the blocks are delivered in: 8 or 16 bits, one or two channels.</summary>
		public bool SetFormat(int bitsPerSample, int channelCount, int sampleRate)
		{
			if (path == null || (bitsPerSample != 8 && bitsPerSample != 16) || channelCount < 1 || channelCount > 2 || sampleRate <= 0)
				return false;
			bits = bitsPerSample;
			channels = channelCount;
			rate = sampleRate;
			return true;
		}

		public void GetFormat(out int bitsPerSample, out int channelCount, out int sampleRate)
		{
			bitsPerSample = bits;
			channelCount = channels;
			sampleRate = rate;
		}

		/// <summary>The gain put on the samples (1 leaves them as they are).</summary>
		public float Volume { get; set; } = 1f;

		public long DurationMs
		{
			get { return durationMs; }
		}

		public bool SetBuffer(IntPtr data, int size, SoundDataCallback dataCallback)
		{
			buffer = data;
			bufferSize = size;
			callback = dataCallback;
			return data == IntPtr.Zero || (size > 0 && dataCallback != null);
		}

		public bool Start()
		{
			return Start(0);
		}

		/// <summary>Decodes from startMs to the end (or until Stop), block by block, on the calling thread.</summary>
		public bool Start(long startMs)
		{
			if (path == null || callback == null || buffer == IntPtr.Zero) return false;
			stopped = false;
			using (ISampleProviderSource source = OpenSource(path))
			{
				IWaveProvider pcm = Convert(source, startMs);
				byte[] block = new byte[bufferSize - bufferSize % (channels * bits / 8)];
				int read;
				while (!stopped && (read = ReadFull(pcm, block)) > 0)
				{
					Marshal.Copy(block, 0, buffer, read);
					callback(read, buffer);
				}
			}
			callback(0, buffer);
			return true;
		}

		public void Stop()
		{
			stopped = true;
		}

		public void Close()
		{
			stopped = true;
			path = null;
		}

		private IWaveProvider Convert(ISampleProviderSource source, long startMs)
		{
			ISampleProvider samples = source.Samples;
			int skip = (int)(startMs * source.Format.SampleRate / 1000) * source.Format.Channels;
			if (skip > 0) samples = new OffsetSampleProvider(samples) { SkipOverSamples = skip };
			if (source.Format.Channels == 1 && channels == 2) samples = new MonoToStereoSampleProvider(samples);
			else if (source.Format.Channels == 2 && channels == 1) samples = new StereoToMonoSampleProvider(samples);
			else if (source.Format.Channels > 2) samples = new MultiplexingSampleProvider(new[] { samples }, channels);
			if (samples.WaveFormat.SampleRate != rate) samples = new WdlResamplingSampleProvider(samples, rate);
			if (Volume != 1f) samples = new VolumeSampleProvider(samples) { Volume = Volume };
			IWaveProvider pcm16 = new SampleToWaveProvider16(samples);
			return bits == 8 ? new Pcm16To8Provider(pcm16) : pcm16;
		}

		private static int ReadFull(IWaveProvider provider, byte[] block)
		{
			int total = 0, read;
			while (total < block.Length && (read = provider.Read(block, total, block.Length - total)) > 0)
				total += read;
			return total;
		}

		/// <summary>Opens a WAV or Ogg Vorbis file as float samples, or returns null for any other file.</summary>
		internal static ISampleProviderSource OpenSource(string fileName)
		{
			byte[] magic = new byte[4];
			using (FileStream probe = File.OpenRead(fileName))
			{
				if (probe.Read(magic, 0, 4) < 4) return null;
			}
			string tag = System.Text.Encoding.ASCII.GetString(magic);
			if (tag == "RIFF") return new WaveSource(new WaveFileReader(fileName));
			if (tag == "OggS") return new OggSource(new NVorbis.VorbisReader(fileName));
			return PlainHeaderSource(fileName);
		}

		/// <summary>
		/// A 44-byte PCM wave header whose four chunk names are not the usual ones: the program writes its headers
		/// with names from its hidden string table (SoundCache.CreateWaveHeader), which read here as placeholders.
		/// Such a file is taken by the layout of its format fields, which must agree with each other; any other
		/// file is no sound file (null).
		/// </summary>
		private static ISampleProviderSource PlainHeaderSource(string fileName)
		{
			byte[] header = new byte[44];
			long length;
			using (FileStream probe = File.OpenRead(fileName))
			{
				length = probe.Length;
				if (probe.Read(header, 0, 44) < 44) return null;
			}
			int formatSize = BitConverter.ToInt32(header, 16);
			int format = BitConverter.ToInt16(header, 20);
			int channels = BitConverter.ToInt16(header, 22);
			int rate = BitConverter.ToInt32(header, 24);
			int byteRate = BitConverter.ToInt32(header, 28);
			int blockAlign = BitConverter.ToInt16(header, 32);
			int bits = BitConverter.ToInt16(header, 34);
			int dataSize = BitConverter.ToInt32(header, 40);
			if (formatSize != 16 || format != 1 || channels < 1 || channels > 2 || (bits != 8 && bits != 16) || rate < 4000 || rate > 192000
				|| blockAlign != channels * bits / 8 || byteRate != rate * blockAlign || BitConverter.ToInt32(header, 4) != dataSize + 36)
			{
				return null;
			}
			Stream data = new OffsetStream(File.OpenRead(fileName), 44, Math.Min(dataSize, length - 44));
			return new WaveSource(new RawSourceWaveStream(data, new WaveFormat(rate, bits, channels)));
		}

		/// <summary>The part of a file from an offset, for a given length.</summary>
		private sealed class OffsetStream : Stream
		{
			private readonly Stream inner;
			private readonly long offset;
			private readonly long length;

			public OffsetStream(Stream inner, long offset, long length)
			{
				this.inner = inner;
				this.offset = offset;
				this.length = length;
				inner.Position = offset;
			}

			public override bool CanRead { get { return true; } }
			public override bool CanSeek { get { return true; } }
			public override bool CanWrite { get { return false; } }
			public override long Length { get { return length; } }
			public override long Position { get { return inner.Position - offset; } set { inner.Position = offset + value; } }
			public override void Flush() { }
			public override int Read(byte[] buffer, int index, int count)
			{
				return inner.Read(buffer, index, (int)Math.Max(0, Math.Min(count, length - Position)));
			}
			public override long Seek(long to, SeekOrigin origin)
			{
				Position = origin == SeekOrigin.Begin ? to : origin == SeekOrigin.Current ? Position + to : length + to;
				return Position;
			}
			public override void SetLength(long value) { throw new NotSupportedException(); }
			public override void Write(byte[] buffer, int index, int count) { throw new NotSupportedException(); }
			protected override void Dispose(bool disposing)
			{
				if (disposing) inner.Dispose();
				base.Dispose(disposing);
			}
		}

		internal interface ISampleProviderSource : IDisposable
		{
			ISampleProvider Samples { get; }
			WaveFormat Format { get; }
			int Bits { get; }
			TimeSpan Duration { get; }
		}

		private sealed class WaveSource : ISampleProviderSource
		{
			private readonly WaveStream reader;
			public WaveSource(WaveStream reader) { this.reader = reader; Samples = reader.ToSampleProvider(); }
			public ISampleProvider Samples { get; private set; }
			public WaveFormat Format { get { return reader.WaveFormat; } }
			public int Bits { get { return reader.WaveFormat.BitsPerSample; } }
			public TimeSpan Duration { get { return reader.TotalTime; } }
			public void Dispose() { reader.Dispose(); }
		}

		private sealed class OggSource : ISampleProviderSource, ISampleProvider
		{
			private readonly NVorbis.VorbisReader reader;
			public OggSource(NVorbis.VorbisReader reader)
			{
				this.reader = reader;
				WaveFormat = WaveFormat.CreateIeeeFloatWaveFormat(reader.SampleRate, reader.Channels);
			}
			public ISampleProvider Samples { get { return this; } }
			public WaveFormat Format { get { return WaveFormat; } }
			public WaveFormat WaveFormat { get; private set; }
			// The decoder hands out 16-bit samples.
			public int Bits { get { return 16; } }
			public TimeSpan Duration { get { return reader.TotalTime; } }
			public int Read(float[] data, int offset, int count) { return reader.ReadSamples(data, offset, count); }
			public void Dispose() { reader.Dispose(); }
		}

		private sealed class Pcm16To8Provider : IWaveProvider
		{
			private readonly IWaveProvider source;
			private byte[] wide = new byte[0];
			public Pcm16To8Provider(IWaveProvider source)
			{
				this.source = source;
				WaveFormat = new WaveFormat(source.WaveFormat.SampleRate, 8, source.WaveFormat.Channels);
			}
			public WaveFormat WaveFormat { get; private set; }
			public int Read(byte[] data, int offset, int count)
			{
				if (wide.Length < count * 2) wide = new byte[count * 2];
				int read = source.Read(wide, 0, count * 2) / 2;
				for (int i = 0; i < read; i++)
					data[offset + i] = (byte)((BitConverter.ToInt16(wide, i * 2) >> 8) + 128);
				return read;
			}
		}
	}
}
