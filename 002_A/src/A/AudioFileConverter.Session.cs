/*
 * Decodes audio tracks into raw 16-bit PCM temp files and keeps the bookkeeping for them on one
 * shared instance. Convert looks in the converted map and the temp folder before it calls
 * ConvertToFile. ConvertToFile opens the decoder, pins a buffer for it and blocks on an event
 * until OnDataAvailable receives the end-of-data chunk. That callback writes each chunk to the
 * output stream, remaps between mono and stereo, and stops writing once the byte limit or a stop
 * request is reached. ConvertAsync runs the same path on a background thread and raises
 * ConversionCompleted. The files, convertedFiles and sessionFiles lists track which tracks are
 * listed, which are finished and which went through a fresh conversion.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace A
{
	public partial class AudioFileConverter
	{
		/// <summary>
		/// Creates the shared instance once, before the type is first used, so Instance is never
		/// null.
		/// </summary>
		static AudioFileConverter()
		{
			AudioFileConverter.instance = new AudioFileConverter();
		}

		/// <summary>
		/// Public so that a caller can also decode or encode one file on an instance of its own (the
		/// methods of AudioFileConverter.cs); the session lists belong to Instance.
		/// </summary>
		public AudioFileConverter()
		{
			// Both channel counts start at stereo and the byte limit starts at the largest long,
			// so nothing is capped until ConvertToFile sets a limit; a lastProgress of -1 lets the
			// first computed percentage raise an event.
			this.lastProgress = -1;
			this.sourceChannels = 2;
			this.targetChannels = 2;
			this.byteLimit = SqlInt64.MaxValue.Value;
			this.files = new List<AudioTrack>();
			this.convertedFiles = new Dictionary<Guid, AudioTrack>();
			this.sessionFiles = new List<AudioTrack>();
			// The delegate is built once and held in a field, so the object handed to the decoder
			// stays reachable for as long as the converter is.
			this.dataCallback = new SoundDataCallback(this.OnDataAvailable);
		}

		public event ProgressMessageHandler ProgressChanged;

		public event InfoHandler ConversionCompleted;

		public AudioTrack SelectedFile
		{
			get
			{
				return this.selectedFile;
			}
		}

		public List<AudioTrack> Files
		{
			get
			{
				return this.files;
			}
		}

		public static AudioFileConverter Instance
		{
			get
			{
				return AudioFileConverter.instance;
			}
		}

		/// <summary>
		/// Creates the PcmConverter that ConvertToFile opens and closes, so Reset has to run before
		/// the first conversion; it forgets the session list without deleting its temp files.
		/// </summary>
		public void Reset()
		{
			this.sampleProcessor = new PcmConverter();
			this.sessionFiles.Clear();
			this.byteLimit = SqlInt64.MaxValue.Value;
		}

		/// <summary>
		/// Deletes the temp file of every track in sessionFiles from the temp folder. An exception
		/// ends the loop and is swallowed, which leaves later files on disk, and the list itself is
		/// not cleared.
		/// </summary>
		public void DeleteSessionFiles()
		{
			try
			{
				using (List<AudioTrack>.Enumerator enumerator = this.sessionFiles.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						AudioTrack file = enumerator.Current;
						string tempPath = Path.Combine(AppPreferences.Instance.TempFolder, file.TempFile);
						if (File.Exists(tempPath))
						{
							File.Delete(tempPath);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Decodes one track into raw 16-bit PCM at outputPath and blocks the calling thread until
		/// the callback reports the end. The out values start as 2 channels and 44100 Hz and are
		/// replaced only when the format is accepted. Success stays false when the file cannot be
		/// opened, when the format is not 8 or 16 bits with one or two channels, when buffer setup
		/// or start fails, when an exception is thrown, or when Stop was called.
		/// </summary>
		private ConversionResult ConvertToFile(AudioTrack file, double limitSeconds, string outputPath, out int channels, out int sampleRate, int outputChannels = 2)
		{
			ConversionResult result = new ConversionResult();
			string filePath = file.FilePath;
			this.lastProgress = -1;
			this.stopRequested = false;
			this.targetChannels = outputChannels;
			channels = 2;
			sampleRate = 44100;
			// A limit of zero or below, such as the -1.0 passed by ConvertAsync and Reconvert,
			// leaves the cap at the largest long.
			this.byteLimit = SqlInt64.MaxValue.Value;
			if (limitSeconds > 0.0)
			{
				// file.BytesPerSecond is multiplied by seconds to get a byte cap; e.g. 176400 per second times
				// 10 seconds caps output at 1764000 bytes.
				this.byteLimit = (long)(file.BytesPerSecond * limitSeconds);
			}
			this.decoder = new SoundFileReader();
			// The decoder is asked for 16-bit samples at targetChannels and 44100 Hz; GetFormat
			// then reports the format it uses, and sourceChannels taken from it decides the
			// remapping in the callback.
			if (this.decoder.Open(filePath, 16, this.targetChannels, sampleRate))
			{
				try
				{
					this.outputStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write);
					this.bytesWritten = 0L;
					int bitDepth;
					int channelCount;
					int rate;
					this.decoder.GetFormat(out bitDepth, out channelCount, out rate);
					if (bitDepth != 8 && bitDepth != 16)
					{
						result.Success = false;
						result.ErrorMessage = MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT;
					}
					else if (channelCount != 2 && channelCount != 1)
					{
						result.Success = false;
						result.ErrorMessage = MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT;
					}
					else
					{
						channels = this.targetChannels;
						this.sourceChannels = channelCount;
						sampleRate = rate;
						this.sampleProcessor.Open(bitDepth, channelCount, rate);
						// 8-bit sources are switched to 16-bit output, so every chunk the callback
						// handles holds 2-byte samples.
						if (bitDepth != 16)
						{
							this.decoder.SetFormat(16, channelCount, rate);
						}
						// Two seconds of 16-bit audio: 44100 Hz stereo gives 44100 * 2 * 2 * 2 =
						// 352800 bytes.
						int bufferSize = rate * channelCount * (16 / 8) * 2;
						this.buffer = new byte[bufferSize];
						// A handle left from an earlier conversion is released before the new
						// array is pinned; pinning keeps the array at the fixed address given to
						// SetBuffer.
						if (this.bufferHandle.IsAllocated)
						{
							this.bufferHandle.Free();
						}
						this.bufferHandle = GCHandle.Alloc(this.buffer, GCHandleType.Pinned);
						if (this.decoder.SetBuffer(this.bufferHandle.AddrOfPinnedObject(), bufferSize, this.dataCallback))
						{
							this.finishedEvent = new AutoResetEvent(false);
							// Expected decoded size, used for progress: a 10000 ms stereo track at
							// 44100 Hz gives 10000 * 176400 / 1000 = 1764000 bytes.
							this.totalBytes = this.decoder.DurationMs * (rate * channelCount * (16 / 8)) / 1000L;
							if (this.decoder.Start())
							{
								// Blocks until OnDataAvailable receives a zero-length chunk; the
								// pinned handle is freed only after the decoder has been stopped.
								this.finishedEvent.WaitOne();
								this.decoder.Stop();
								this.bufferHandle.Free();
								// A stopped conversion is incomplete; a limited one is not.
								result.Success = !this.stopRequested;
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					// The stream is closed even when decoding failed, so the temp file is not held
					// open when Convert deletes it after a failure.
					if (this.outputStream != null)
					{
						this.outputStream.Flush();
						this.outputStream.Close();
						this.outputStream = null;
					}
				}
				this.sampleProcessor.Close();
				this.decoder.Close();
			}
			return result;
		}

		/// <summary>
		/// Reads each chunk from the pinned buffer rather than through data; a byteCount of zero
		/// marks the end and releases the wait in ConvertToFile.
		/// </summary>
		private void OnDataAvailable(int byteCount, IntPtr data)
		{
			if (byteCount == 0)
			{
				this.finishedEvent.Set();
				return;
			}
			// Once the limit is reached or a stop is requested, every further chunk is dropped.
			if (this.bytesWritten >= this.byteLimit || this.stopRequested)
			{
				return;
			}
			if (this.sourceChannels == this.targetChannels)
			{
				this.outputStream.Write(this.buffer, 0, byteCount);
			}
			else if (this.sourceChannels == 2 && this.targetChannels == 1)
			{
				// Each 4-byte stereo frame keeps only its first 2-byte sample, so 8 input bytes
				// become 4 output bytes.
				int monoLength = byteCount / 2;
				byte[] monoBuffer = new byte[monoLength];
				int position = 0;
				for (int frame = 0; frame < monoLength / 2; frame++)
				{
					for (int byteIndex = 0; byteIndex < 2; byteIndex++)
					{
						int sourceIndex = frame * 4 + byteIndex;
						monoBuffer[position] = this.buffer[sourceIndex];
						position++;
					}
				}
				this.outputStream.Write(monoBuffer, 0, monoLength);
			}
			else if (this.sourceChannels == 1 && this.targetChannels == 2)
			{
				// Each 2-byte mono sample is written twice, so the bytes a, b become a, b, a, b
				// and the output doubles in size.
				int stereoLength = byteCount * 2;
				byte[] stereoBuffer = new byte[stereoLength];
				int sampleIndex = 0;
				for (int k = 0; k < byteCount / 2; k++)
				{
					stereoBuffer[sampleIndex * 2] = this.buffer[k * 2];
					stereoBuffer[sampleIndex * 2 + 1] = this.buffer[k * 2 + 1];
					sampleIndex++;
					stereoBuffer[sampleIndex * 2] = this.buffer[k * 2];
					stereoBuffer[sampleIndex * 2 + 1] = this.buffer[k * 2 + 1];
					sampleIndex++;
				}
				this.outputStream.Write(stereoBuffer, 0, stereoLength);
			}
			// bytesWritten counts decoded input bytes, not the bytes written after remapping, so
			// the limit and progress are measured in the source format. A chunk that starts below
			// the limit is written in full.
			this.bytesWritten += byteCount;
			if (this.totalBytes > 0L)
			{
				// Progress is a percentage of totalBytes and is raised only when it changes:
				// 882000 of 1764000 bytes gives 50.
				int progress = (int)(this.bytesWritten * 100L / this.totalBytes);
				if (this.lastProgress != progress)
				{
					this.lastProgress = progress;
					this.ProgressChanged?.Invoke(progress, string.Empty);
				}
			}
		}

		private AudioTrack GetSelectedFile()
		{
			return this.selectedFile;
		}

		/// <summary>
		/// Empties the listed and converted tracks and the selection, but deletes no temp files and
		/// leaves sessionFiles as it is.
		/// </summary>
		public void Clear()
		{
			this.files.Clear();
			this.convertedFiles.Clear();
			this.selectedFile = null;
			this.lastProgress = -1;
		}

		/// <summary>
		/// Unlists the track, deletes its temp file if present while ignoring delete failures, and
		/// drops it from the converted map; the selection is cleared whichever track was selected.
		/// </summary>
		public void Remove(AudioTrack file)
		{
			if (file != null)
			{
				this.files.Remove(file);
				string tempPath = Path.Combine(AppPreferences.Instance.TempFolder, file.TempFile);
				if (File.Exists(tempPath))
				{
					try
					{
						File.Delete(tempPath);
					}
					catch
					{
					}
				}
				this.convertedFiles.Remove(file.ID);
				this.selectedFile = null;
			}
		}

		/// <summary>
		/// Returns the first listed track whose path matches exactly by string comparison, or null.
		/// </summary>
		public AudioTrack FindByPath(string path)
		{
			AudioTrack result = null;
			using (List<AudioTrack>.Enumerator enumerator = this.files.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AudioTrack file = enumerator.Current;
					if (file.FilePath == path)
					{
						result = file;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Only sets the flag; the callback then drops every chunk, and the wait ends once the
		/// decoder delivers its end-of-data chunk.
		/// </summary>
		public void Stop()
		{
			this.stopRequested = true;
		}

		public bool IsConverted(AudioTrack file)
		{
			bool result = false;
			if (this.convertedFiles.ContainsKey(file.ID))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Any running conversion is asked to stop and waited for before a new thread
		/// starts.
		/// </summary>
		public void ConvertAsync(AudioTrack file)
		{
			// The thread check stops a call made on the conversion thread itself, such as from a
			// ConversionCompleted handler, from joining its own thread, which would never return.
			if (this.conversionThread != null)
			{
				if (this.conversionThread.IsAlive && this.conversionThread != Thread.CurrentThread)
				{
					this.stopRequested = true;
					this.conversionThread.Join();
				}
			}
			ParameterizedThreadStart threadStart = new ParameterizedThreadStart(this.ConversionThreadProc);
			// The flag is cleared after the join, so the new conversion starts unstopped.
			this.stopRequested = false;
			this.conversionThread = new Thread(threadStart);
			this.conversionThread.Start(file);
		}

		/// <summary>
		/// Converts with no byte limit and stereo output on the shared Instance; the completion
		/// event of this object is raised on the worker thread whatever the result.
		/// </summary>
		private void ConversionThreadProc(object state)
		{
			AudioTrack file = state as AudioTrack;
			bool fromCache = false;
			AudioFileConverter.Instance.Convert(file, -1.0, out fromCache, 2);
			this.ConversionCompleted?.Invoke(file);
		}

		/// <summary>
		/// Only a track in the converted map has its temp file deleted; the track stays in files
		/// and sessionFiles.
		/// </summary>
		public void DeleteConverted(AudioTrack file)
		{
			if (this.convertedFiles.ContainsKey(file.ID))
			{
				try
				{
					File.Delete(Path.Combine(AppPreferences.Instance.TempFolder, file.TempFile));
				}
				catch
				{
				}
				this.convertedFiles.Remove(file.ID);
			}
		}

		/// <summary>
		/// Drops any finished conversion so that Convert does not find the map entry, then converts
		/// again on the shared Instance with no limit.
		/// </summary>
		public void Reconvert(AudioTrack file)
		{
			if (this.convertedFiles.ContainsKey(file.ID))
			{
				try
				{
					File.Delete(Path.Combine(AppPreferences.Instance.TempFolder, file.TempFile));
				}
				catch
				{
				}
				this.convertedFiles.Remove(file.ID);
			}
			bool fromCache = false;
			AudioFileConverter.Instance.Convert(file, -1.0, out fromCache, 2);
		}

		/// <summary>
		/// Returns at once for a track already in the converted map, with fromCache left false. A
		/// temp file already on disk is registered as converted without decoding and sets
		/// fromCache. Otherwise the track is decoded. A failed result deletes the partial temp
		/// file, a track not yet listed by ID is added and analysed with a NoiseReducer, and every
		/// decoded track joins sessionFiles.
		/// </summary>
		public ConversionResult Convert(AudioTrack file, double limitSeconds, out bool fromCache, int outputChannels = 2)
		{
			ConversionResult result = new ConversionResult();
			result.Success = false;
			result.ErrorMessage = string.Empty;
			fromCache = false;
			if (this.convertedFiles.ContainsKey(file.ID))
			{
				result.Success = true;
			}
			else
			{
				string tempPath = Path.Combine(AppPreferences.Instance.TempFolder, file.TempFile);
				if (File.Exists(tempPath))
				{
					this.convertedFiles.Add(file.ID, file);
					this.files.Add(file);
					fromCache = true;
				}
				else
				{
					int channels = file.Channels;
					int sampleRate = file.SampleRate;
					result = this.ConvertToFile(file, limitSeconds, tempPath, out channels, out sampleRate, outputChannels);
					// The track takes the channel count and rate that ConvertToFile reports; these
					// fall back to 2 and 44100 when the format was not accepted.
					file.Channels = channels;
					file.SampleRate = sampleRate;
					if (result.Success)
					{
						this.convertedFiles.Add(file.ID, file);
					}
					else
					{
						try
						{
							File.Delete(tempPath);
						}
						catch
						{
						}
					}
					bool listed = false;
					using (List<AudioTrack>.Enumerator enumerator = this.files.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							if (enumerator.Current.ID == file.ID)
							{
								listed = true;
								break;
							}
						}
					}
					if (!listed)
					{
						this.files.Add(file);
						NoiseReducer details = new NoiseReducer(file);
						details.Analyze(true, -1f);
					}
					this.sessionFiles.Add(file);
				}
			}
			return result;
		}

		/// <summary>
		/// A null track clears the selection and returns true; a track not yet converted leaves the
		/// selection unchanged and returns false.
		/// </summary>
		public bool Select(AudioTrack file)
		{
			bool result = false;
			if (file == null)
			{
				this.selectedFile = null;
				result = true;
			}
			else if (this.convertedFiles.ContainsKey(file.ID))
			{
				this.selectedFile = file;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// The loop stops right after Remove, because moving the enumerator on after the list has
		/// changed would throw.
		/// </summary>
		public void RemoveFromSession(AudioTrack file)
		{
			using (List<AudioTrack>.Enumerator enumerator = this.sessionFiles.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AudioTrack sessionFile = enumerator.Current;
					if (sessionFile.ID == file.ID)
					{
						this.sessionFiles.Remove(sessionFile);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Duration is the temp file's size divided by the bytes per second of the converted entry:
		/// 1764000 bytes of 16-bit stereo at 44100 Hz is 1764000 / 2 / 2 / 44100 = 10 seconds. A
		/// track that is not converted, or whose file is missing, gives zero.
		/// </summary>
		public TimeSpan GetDuration(AudioTrack file)
		{
			TimeSpan duration = TimeSpan.Zero;
			if (this.convertedFiles.ContainsKey(file.ID))
			{
				AudioTrack converted = this.convertedFiles[file.ID];
				string path = Path.Combine(AppPreferences.Instance.TempFolder, converted.TempFile);
				if (File.Exists(path))
				{
					FileInfo fileInfo = new FileInfo(path);
					duration = TimeSpan.FromMilliseconds(fileInfo.Length / (double)(converted.BitDepth / 8) / converted.Channels / converted.SampleRate * 1000.0);
				}
			}
			return duration;
		}

		private PcmConverter sampleProcessor;

		private Thread conversionThread;

		private SoundFileReader decoder;

		private FileStream outputStream;

		private long bytesWritten;

		private SoundDataCallback dataCallback;

		private long totalBytes;

		/// <summary>
		/// Set by Stop and ConvertAsync and read by the callback; if it is true after the wait, the
		/// result is marked as failed.
		/// </summary>
		private bool stopRequested;

		private GCHandle bufferHandle;

		private int lastProgress;

		private int sourceChannels;

		private int targetChannels;

		/// <summary>
		/// Cap in decoded bytes; the largest long means no cap.
		/// </summary>
		private long byteLimit;

		/// <summary>
		/// Signalled by the end-of-data chunk in the callback to wake ConvertToFile.
		/// </summary>
		private AutoResetEvent finishedEvent;

		private byte[] buffer;

		private List<AudioTrack> files;

		/// <summary>
		/// Tracks whose conversion finished or whose temp file was found on disk, keyed by track
		/// ID.
		/// </summary>
		private Dictionary<Guid, AudioTrack> convertedFiles;

		private AudioTrack selectedFile;

		/// <summary>
		/// Tracks that went through a fresh conversion; DeleteSessionFiles removes their temp
		/// files.
		/// </summary>
		private List<AudioTrack> sessionFiles;

		private static AudioFileConverter instance;
	}
}
