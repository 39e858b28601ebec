/*
 * Keeps sound clips keyed by Guid and plays them through the shared JY set in SoundInterface.
 * LoadSound fills the cache once per id, either with bytes in memory or, for large packaged clips,
 * with a temp file. PlaySound and PlayCombinedSound call it first and then check IsCached, so a
 * failed load plays nothing without any error. Each add is followed by TrimCache, which caps the
 * table at ten entries, and the playback format always comes from AppPreferences. SoundInterface,
 * and OwningControl for the non-DirectShow path, must be set before any play or control call.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace A
{
	public class SoundCache
	{
		private Control owningControl = null;
		private JY si = null;
		private Hashtable soundCache = new Hashtable();
		/// <summary>
		/// Packaged clips longer than this many bytes go to a temp file instead of staying in
		/// memory.
		/// </summary>
		private const long maxNumBytesForEntryInMemory = 100000L;
		private static SoundCache instance;

		/// <summary>
		/// The single instance is created once before first use, and the private constructor keeps
		/// other instances from being made.
		/// </summary>
		static SoundCache()
		{
			instance = new SoundCache();
		}

		private SoundCache()
		{
		}

		public static SoundCache Instance
		{
			get { return instance; }
		}

		public Control OwningControl
		{
			set { owningControl = value; }
		}

		public JY SoundInterface
		{
			set { si = value; }
			get { return si; }
		}

		/// <summary>
		/// Scales 16-bit samples in place, two bytes at a time in machine byte order. A factor of
		/// 1.0 returns at once, and zero samples are left alone. Results past the range are
		/// clamped: 20000 * 2.0 = 40000 becomes 32766, and -20000 * 2.0 becomes -32767.
		/// </summary>
		private void ScaleVolume(byte[] samples, double factor)
		{
			if (1.0 != factor)
			{
				for (int i = 0; i < samples.Length; i += 2)
				{
					short smpl = BitConverter.ToInt16(samples, i);
					if (smpl != 0)
					{
						double scaled = smpl * factor;
						if (smpl > 0 && scaled > Int16.MaxValue)
						{
							smpl = Int16.MaxValue - 1;
						}
						else if (smpl < 0 && scaled < Int16.MinValue)
						{
							smpl = -Int16.MaxValue;
						}
						else
						{
							smpl = (short)scaled;
						}

						byte[] ba = BitConverter.GetBytes(smpl);
						samples[i] = ba[0];
						samples[i + 1] = ba[1];
					}
				}
			}
		}

		/// <summary>
		/// Does nothing for an id that is already cached. With a source, a stream over the size
		/// limit goes to LJ.MY with a temp path and the preferred format, and a true result makes
		/// the temp file a file entry. Otherwise the clip is fetched from the source again, because
		/// the first stream was closed, and it is read into memory. Without a source, fileName is
		/// read from disk through LJ or, if that check fails, through AudioDecoder. Any exception
		/// is swallowed, so the outcome shows only through IsCached.
		/// </summary>
		public void LoadSound(Guid id, string fileName, WPY source)
		{
			if (!this.IsCached(id))
			{
				bool coreAudioReadSucceeded = false;
				Stream tmp = null;
				long bytesLoaded = 0;

				try
				{
					if (source != null)
					{
						Stream stream = source.GetStream(fileName);
						if (stream != null)
						{
							bytesLoaded = stream.Length;
							if (bytesLoaded > maxNumBytesForEntryInMemory)
							{
								string tempFile = Path.GetTempFileName();
								if (LJ.MY(tempFile, stream, 1.0, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, AppPreferences.Instance.SampleRate))
								{
									SoundCacheEntry sci = new SoundCacheEntry(id, tempFile);
									soundCache.Add(id, sci);
									this.TrimCache();
									coreAudioReadSucceeded = true;
								}
								else
								{
									try
									{
										// A failed conversion leaves no temp file behind, and a
										// failed delete is ignored.
										File.Delete(tempFile);
									}
									catch (Exception)
									{
									}
								}
							}
							stream.Close();
						}

						if (!coreAudioReadSucceeded)
						{
							MemoryStream ms = source.GetStream(fileName);
							if (ms != null)
							{
								if (LJ.MY(ms))
								{
									tmp = LJ.YY(ms, 1.0, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, AppPreferences.Instance.SampleRate);
									if (tmp != null)
									{
										long pos = tmp.Seek(0, SeekOrigin.Begin);
										byte[] data = new byte[tmp.Length];
										int read = tmp.Read(data, 0, (int)tmp.Length);
										SoundCacheEntry sci = new SoundCacheEntry(id, fileName, data, (int)tmp.Length);
										soundCache.Add(id, sci);
										tmp.Close();
										tmp = null;
										this.TrimCache();
									}
								}
								else
                                {
									// Streams that LJ.MY rejects are kept as they are and go
									// through the header stripping below.
									tmp = ms;
                                }
							}
						}
					}
					else if (LJ.MY(fileName))
					{
						tmp = LJ.MY(fileName, 1.0, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, AppPreferences.Instance.SampleRate);
						if (tmp != null)
						{
							long pos = tmp.Seek(0, SeekOrigin.Begin);
							byte[] data = new byte[tmp.Length];
							int read = tmp.Read(data, 0, (int)tmp.Length);
							SoundCacheEntry sci = new SoundCacheEntry(id, fileName, data, (int)tmp.Length);
							soundCache.Add(id, sci);
							tmp.Close();
							tmp = null;
							this.TrimCache();
						}
					}
					else
					{
						AudioDecoder fs = new AudioDecoder();
						if (fs.Decode(null, fileName, out MemoryStream ms))
						{
							tmp = ms;
							long pos = tmp.Seek(0, SeekOrigin.Begin);
						}
					}

					// Only bytes from the raw source stream or from AudioDecoder reach here.
					// ExtractWaveData drops a RIFF header, but Size keeps the full length read, so
					// it can exceed Data.Length by the header bytes.
					if (tmp != null)
					{
						byte[] data = new byte[tmp.Length];
						int length = (int)tmp.Length;
						int read = tmp.Read(data, 0, length);
						tmp.Close();
						data = SoundCache.ExtractWaveData(data);
						SoundCacheEntry sci = new SoundCacheEntry(id, fileName, data, length);
						soundCache.Add(id, sci);
						this.TrimCache();
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Runs after every add, so the table never stays above ten entries. With eleven entries it
		/// removes the one with the smallest Size, keeping the first found in Hashtable order when
		/// sizes tie.
		/// </summary>
		private void TrimCache()
		{
			if (soundCache.Count > 10)
			{
				SoundCacheEntry oldest = null;
				IDictionaryEnumerator enumerator = soundCache.GetEnumerator();
				while (enumerator.MoveNext())
				{
					SoundCacheEntry tmp = enumerator.Value as SoundCacheEntry;
					if (oldest == null)
					{
						oldest = tmp;
					}
					else
					{
						if (tmp.Size < oldest.Size)
						{
							oldest = tmp;
						}
					}
				}

				if (oldest != null)
				{
					soundCache.Remove(oldest.Id);
				}
			}
		}

		private bool IsCached(Guid id)
		{
			return soundCache.ContainsKey(id);
		}

		public void Clear()
		{
			soundCache.Clear();
		}

		public void PlaySound(Guid id, string fileName, WPY source)
		{
			this.PlaySound(id, fileName, source, 1.0);
		}
		
		public void PlaySound(Guid id, string fileName, WPY source, double volume)
		{
			this.PlaySound(id, fileName, source, volume, -1.0f);
		}
		
		/// <summary>
		/// Plays the whole clip when lengthLimit is zero or negative. Otherwise it copies
		/// lengthLimit * 44100 bytes, capped at Data.Length, so a limit of 0.5 gives 22050 bytes.
		/// File entries have null Data, so with no limit they fall through to the temp-file branch.
		/// </summary>
		public void PlaySound(Guid id, string fileName, WPY source, double volume, float lengthLimit)
		{
			this.LoadSound(id, fileName, source);

			if (this.IsCached(id))
			{
				SoundCacheEntry sci = soundCache[id] as SoundCacheEntry;
				
				byte[] src = null;
				
				if (lengthLimit > 0.0f)
				{
					long count = (long)Math.Min(lengthLimit * 44100f, sci.Data.Length);
					src = new byte[count];
					Array.Copy(sci.Data, src, count);
				}
				else
				{
					src = sci.Data;
				}

				if (src != null)
				{
					if (AppPreferences.Instance.UseDirectShow == true)
					{
						si.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
						si.MY(AppPreferences.Instance.PlaybackDeviceDS, src, volume, AppPreferences.Instance.UseWAS);
					}
					else
					{
						si.MY(owningControl, AppPreferences.Instance.PlaybackDevice, src, volume);
					}
				}
                else if (sci.IsFile)
                {
					if (AppPreferences.Instance.UseDirectShow == true)
					{
						si.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
						si.YY(sci.TempFile, AppPreferences.Instance.PlaybackDeviceDS, false, volume, AppPreferences.Instance.UseWAS);
					}
					else
					{
						si.MY(owningControl, AppPreferences.Instance.PlaybackDevice, sci.TempFile, false, volume);
					}
				}
			}
		}
		
		/// <summary>
		/// Plays an intro followed by the main clip, and a file-backed main clip is played alone
		/// from its temp file. Otherwise the intro is loaded from disk with no source. If the intro
		/// became a file entry, the main bytes play alone; if not, both are joined, so 1000 intro
		/// bytes plus 5000 main bytes give 6000, with the main clip starting at offset 1000. If the
		/// intro fails to load, nothing plays.
		/// </summary>
		public void PlayCombinedSound(Guid id, string fileName, WPY source, Guid introId, string introFileName, double volume)
		{
			this.LoadSound(id, fileName, source);
			
			if (this.IsCached(id))
			{
				SoundCacheEntry sci1 = soundCache[id] as SoundCacheEntry;
				
				if (sci1.IsFile)
				{
					if (AppPreferences.Instance.UseDirectShow == true)
					{
						si.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
						si.MY(sci1.TempFile, AppPreferences.Instance.PlaybackDeviceDS, volume, AppPreferences.Instance.UseWAS);
					}
					else
					{
						si.MY(sci1.TempFile, owningControl, AppPreferences.Instance.PlaybackDevice, volume);
					}
				}
				else
				{
					this.LoadSound(introId, introFileName, null);

					if (this.IsCached(introId))
					{
						SoundCacheEntry sci2 = soundCache[introId] as SoundCacheEntry;
						
						if (sci2.IsFile)
						{
							if (AppPreferences.Instance.UseDirectShow == true)
							{
								si.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
								si.MY(AppPreferences.Instance.PlaybackDeviceDS, sci1.Data, volume, AppPreferences.Instance.UseWAS);
							}
							else
							{
								si.MY(owningControl, AppPreferences.Instance.PlaybackDevice, sci1.Data, volume);
							}
						}
						else
						{
							byte[] tmp = new byte[sci2.Data.Length + sci1.Data.Length];
							sci2.Data.CopyTo(tmp, 0);
							sci1.Data.CopyTo(tmp, sci2.Data.Length);

							if (AppPreferences.Instance.UseDirectShow == true)
							{
								si.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
								si.MY(AppPreferences.Instance.PlaybackDeviceDS, tmp, volume, AppPreferences.Instance.UseWAS);
							}
							else
							{
								si.MY(owningControl, AppPreferences.Instance.PlaybackDevice, tmp, volume);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Hands a sound effect to the given player rather than to the shared interface. An
		/// uncached effect is first loaded from its package through MorphTools.OpenZip. File
		/// entries are passed by temp path and memory entries by their bytes, both with
		/// AppPreferences' FXVolume. A null entry only runs the first call.
		/// </summary>
		public void LoadSoundInto(JY player, SoundEffect entry, double volume, SoundDoneHandler settings)
		{
			player.BY();

			if (entry != null)
			{
				if (!this.IsCached(entry.Id))
				{
					WPY stream = MorphTools.OpenZip(entry.PackagePath);
					this.LoadSound(entry.Id, entry.FileName, stream);
				}
				
				if (this.IsCached(entry.Id))
				{
					SoundCacheEntry sci = soundCache[entry.Id] as SoundCacheEntry;

					if (sci.IsFile)
					{
						player.MY(sci.TempFile, AppPreferences.Instance.FXVolume, 0L, settings);
					}
                    else
                    {
						player.RY();
						player.MY(sci.Data, false, AppPreferences.Instance.FXVolume, settings);
					}
				}
			}
		}

		/// <summary>
		/// Without DirectShow, the device argument comes from si.YY(false).
		/// </summary>
		public void PlayFile(string fileName)
		{
			if (AppPreferences.Instance.UseDirectShow == true)
			{
				si.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
				si.YY(AppPreferences.Instance.PlaybackDeviceDS, fileName, AppPreferences.Instance.FXVolume, AppPreferences.Instance.UseWAS);
			}
			else
			{
				si.YY(si.YY(false), fileName, AppPreferences.Instance.FXVolume, false);
			}
		}

		public void PlayFile(string fileName, double volume, SoundDoneHandler settings, float rate, int offset, int count)
		{
			si.MY(fileName, volume, settings, rate, offset, count);
		}

		public void SetVolume(double volume)
		{
			si.MY(volume);
		}

		public void Reset()
		{
			si.RY();
		}

		public void Pause()
		{
			si.TY();
		}

		public void Stop()
		{
			si.BY();
		}

		/// <summary>
		/// Returns the input unchanged when it does not start with the RIFF tag. Otherwise it scans
		/// byte by byte for the tag "data", reads the four bytes after it as a little-endian length
		/// and returns that many of the bytes that follow; for example, length bytes 10 00 00 00
		/// give 16. The scan stops only on a match, so the input must hold that tag, and the stated
		/// length must fit in the array.
		/// </summary>
		public static byte[] ExtractWaveData(byte[] wave)
		{
			byte[] res;
			if (wave[0] == 'R' && wave[1] == 'I' && wave[2] == 'F' && wave[3] == 'F')
			{
				int i = 0;
				ArrayList lst = new ArrayList();
				lst.AddRange(wave);
				bool found = false;
				while (!found)
				{
					if ((byte)lst[i] == 'd')
					{
						byte d01 = (byte)lst[i + 1];
						byte d02 = (byte)lst[i + 2];
						byte d03 = (byte)lst[i + 3];
						if (d01 == 'a' && d02 == 't' && d03 == 'a')
						{
							found = true;
							break;
						}
					}
					++i;
				}
				i += 4;
				byte b1, b2, b3, b4;
				b1 = (byte)lst[i++];
				b2 = (byte)lst[i++];
				b3 = (byte)lst[i++];
				b4 = (byte)lst[i++];
				uint us1, us2, us3, us4;
				us1 = b1;
				us2 = b2;
				us3 = b3;
				us4 = b4;
				uint size = (us4 << 24) + (us3 << 16) + (us2 << 8) + us1;
				res = (byte[])lst.GetRange(i, (int)size).ToArray(typeof(byte));
			}
			else
			{
				res = wave;
			}
			return res;
		}

		/// <summary>
		/// Builds a 44-byte PCM header from four 4-byte ASCII values taken from StringTable and the
		/// given format. The first size field is dataSize + 36, which counts the header bytes after
		/// that field plus the data. For 44100 Hz, 2 channels and 16 bits, the byte rate is 44100 *
		/// 2 * 2 = 176400 and the block align is 4.
		/// </summary>
		public byte[] CreateWaveHeader(int dataSize, int sampleRate, short numChannels, short bitsPerSample)
		{
			int subchunk2Size = dataSize + 36;
			bool fIsFloat = false;

			MemoryStream ms = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(ms);
				
			writer.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.Get(2925)), 0, 4);
			writer.Write(subchunk2Size);
			writer.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.Get(2934)), 0, 4);
			writer.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.Get(2943)), 0, 4);
			writer.Write(BitConverter.GetBytes(16), 0, 4); // SubChunk 1 - PCM
			writer.Write(BitConverter.GetBytes((ushort)(fIsFloat ? 3 : 1)), 0, 2); // PCM audio format
			writer.Write(BitConverter.GetBytes(numChannels), 0, 2); // 2 - Stereo; 1 - Mono
			writer.Write(BitConverter.GetBytes(sampleRate), 0, 4); // Sample Rate [8000, 32000, 48000, etc]
			writer.Write(BitConverter.GetBytes(sampleRate * numChannels * (bitsPerSample / 8)), 0, 4); // Byte Rate = Sample Rate * channels * bits per sample / 8
			// The product here is an int, so only its first two bytes are written.
			writer.Write(BitConverter.GetBytes((ushort)numChannels * (bitsPerSample / 8)), 0, 2); // Block Align = channels * bits per sample / 8
			writer.Write(BitConverter.GetBytes(bitsPerSample), 0, 2); // Bits per single sample (32 for 32 bit float)
			writer.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.Get(2952)), 0, 4);
			writer.Write(BitConverter.GetBytes(dataSize), 0, 4);
			writer.Flush();
			ms.Flush();

			byte[] wavHeader = new byte[ms.Length];
			ms.Seek(0, SeekOrigin.Begin);
			int read = ms.Read(wavHeader, 0, wavHeader.Length);
			writer.Close();
			ms.Close();
			return wavHeader;
		}
	}

	/// <summary>
	/// One cached clip: its samples in memory, or a temp file that is streamed.
	/// </summary>
	public class SoundCacheEntry
	{
		/// <summary>
		/// The file must already exist, because Size is read from its length.
		/// </summary>
		public SoundCacheEntry(Guid id, string tempFile)
		{
			this.Id = id;
			this.TempFile = tempFile;
			this.IsFile = true;
			this.Size = new FileInfo(tempFile).Length;
		}

		/// <summary>
		/// Makes an in-memory entry: IsFile stays false, and the source name is kept in TempFile.
		/// </summary>
		public SoundCacheEntry(Guid id, string fileName, byte[] data, int length)
		{
			this.Id = id;
			this.TempFile = fileName;
			this.Data = data;
			this.Size = length;
		}

		public Guid Id { get; }

		public string TempFile { get; }

		public byte[] Data { get; }

		public bool IsFile { get; }

		public long Size { get; }
	}
}
