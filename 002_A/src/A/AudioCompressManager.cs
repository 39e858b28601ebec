/*
 * Decodes audio files into raw sample files in the directory given by MJ.UN.EC, one file per
 * entry, converting between mono and stereo as required. StartCompress runs Compress on a new
 * thread. Compress skips entries already recorded or already on disk, and otherwise calls
 * DecodeToFile. DecodeToFile pins a buffer, registers OnAudioBuffer through bufferCallback, and
 * blocks until that callback receives a zero-length chunk. One set of decode fields (reader,
 * stream, buffer, counters) is shared by every decode, so only one decode runs at a time.
 * Initialize must be called before any decode, because only it creates the format converter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace A
{
    public class AudioCompressManager
    {
        private WN formatConverter;

        private System.Threading.Thread compressThread;

        private RC audioReader;

        /// <summary>
        /// Opened by DecodeToFile, written only by OnAudioBuffer, and closed in DecodeToFile's
        /// finally block.
        /// </summary>
        private System.IO.FileStream outputStream;

        /// <summary>
        /// Counts source bytes delivered to the callback, not bytes written after channel
        /// conversion, so the length limit and progress are both measured in source bytes.
        /// </summary>
        private long bytesWritten;

        /// <summary>
        /// Created once in the constructor and bound to OnAudioBuffer; it is passed with the pinned
        /// buffer address on every decode.
        /// </summary>
        private QN bufferCallback;

        /// <summary>
        /// Expected source byte count, computed as the reader's UN() result multiplied by bytes per
        /// second and divided by 1000. For example, 10000 at 44100 Hz, stereo and 16-bit gives
        /// 1,764,000 bytes.
        /// </summary>
        private long totalBytes;

        /// <summary>
        /// Set by Cancel or by StartCompress to stop a running decode, and cleared by StartCompress
        /// and when a decode ends.
        /// </summary>
        private bool stopRequested;

        /// <summary>
        /// Pins audioBuffer so its address stays fixed while it is handed out by address; any
        /// earlier pin is freed before a new buffer is pinned.
        /// </summary>
        private GCHandle bufferHandle;

        /// <summary>
        /// Starts at -1 so the first computed percentage, even 0, raises ProgressChanged.
        /// </summary>
        private int lastProgress;

        private int sourceChannels;

        private int outputChannels;

        /// <summary>
        /// long.MaxValue means the whole file is decoded.
        /// </summary>
        private long byteLimit;

        private AutoResetEvent completeEvent;

        private byte[] audioBuffer;

        private List<NV> audioFiles;

        /// <summary>
        /// Entries whose decode succeeded or whose output already existed, keyed by ID; Select and
        /// GetDuration accept only these.
        /// </summary>
        private Dictionary<Guid, NV> compressedFiles;

        private NV selectedFile;

        /// <summary>
        /// Entries whose decode was attempted, used by DeleteTempFiles to remove their outputs.
        /// </summary>
        private List<NV> tempFiles;

        private static AudioCompressManager instance;

        public NV SelectedFile => selectedFile;

        public List<NV> AudioFiles => audioFiles;

        public static AudioCompressManager Instance => instance;

        public event HI ProgressChanged;

        public event LI CompressComplete;

        public void Initialize()
        {
            formatConverter = new WN();
            // Clears only the list; files already on disk stay there.
            tempFiles.Clear();
            byteLimit = long.MaxValue;
        }

        public void DeleteTempFiles()
        {
            try
            {
                // The first exception ends the loop silently, so later files are left in place and
                // the list is kept.
                foreach (NV item in tempFiles)
                {
                    string path = Path.Combine(MJ.UN.EC, item.TempFile);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
            catch
            {
            }
        }

        private II DecodeToFile(NV file, double lengthFraction, string outputPath, out int channels, out int sampleRate, int targetChannels = 2)
        {
            II result = new II();
            string filename = file.FilePath;
            lastProgress = -1;
            outputChannels = targetChannels;
            // These defaults are what the caller receives when the first UN call fails and no
            // output is made.
            channels = 2;
            sampleRate = 44100;
            byteLimit = long.MaxValue;
            if (lengthFraction > 0.0)
            {
                // A positive fraction limits output to a share of file.UN, e.g. 1,000,000 × 0.25 =
                // 250,000 bytes; the callers shown pass -1, which means no limit.
                byteLimit = (long)(file.UN * lengthFraction);
            }
            audioReader = new RC();
            if (audioReader.UN(filename, 16, outputChannels, (double)sampleRate))
            {
                try
                {
                    outputStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write);
                    bytesWritten = 0L;
                    audioReader.UN(out var bitsPerSample, out var fileChannels, out var fileSampleRate);
                    // Only 8- or 16-bit sources with one or two channels are accepted.
                    if ((bitsPerSample != 8 && bitsPerSample != 16) || (fileChannels != 2 && fileChannels != 1))
                    {
                        result.Success = false;
                        result.ErrorMessage = IP.UNKNOWN_FILE_FORMAT;
                    }
                    else
                    {
                        channels = outputChannels;
                        sourceChannels = fileChannels;
                        sampleRate = fileSampleRate;
                        formatConverter.UN(bitsPerSample, fileChannels, fileSampleRate);
                        // 8-bit sources are switched to 16-bit before the buffer is sized, so the
                        // size calculation and mono/stereo conversion always work on 2-byte
                        // samples.
                        if (bitsPerSample != 16)
                        {
                            bitsPerSample = 16;
                            audioReader.UN(bitsPerSample, fileChannels, fileSampleRate);
                        }
                        // Two seconds of audio, e.g. 44100 × 2 channels × 2 bytes × 2 = 352,800
                        // bytes.
                        int bufferSize = fileSampleRate * fileChannels * (bitsPerSample / 8) * 2;
                        audioBuffer = new byte[bufferSize];
                        if (bufferHandle.IsAllocated)
                        {
                            bufferHandle.Free();
                        }
                        bufferHandle = GCHandle.Alloc(audioBuffer, GCHandleType.Pinned);
                        if (audioReader.UN(bufferHandle.AddrOfPinnedObject(), bufferSize, bufferCallback))
                        {
                            // Created before the call that starts delivery, so the final Set in
                            // OnAudioBuffer has a target; an AutoResetEvent also keeps a Set made
                            // before WaitOne.
                            completeEvent = new AutoResetEvent(initialState: false);
                            totalBytes = audioReader.UN() * (fileSampleRate * fileChannels * (bitsPerSample / 8)) / 1000;
                            if (audioReader.UN())
                            {
                                // Blocks the calling thread, which is the worker thread when the
                                // decode came through StartCompress, until the zero-length chunk
                                // arrives.
                                completeEvent.WaitOne();
                                audioReader.NN();
                                bufferHandle.Free();
                                result.Success = !stopRequested;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.ErrorMessage = ex.Message;
                }
                finally
                {
                    // Runs even after an exception, so the output file is always flushed and
                    // closed once it has been opened.
                    if (outputStream != null)
                    {
                        outputStream.Flush();
                        outputStream.Close();
                        outputStream = null;
                    }
                    stopRequested = false;
                }
                formatConverter.UN();
                audioReader.UN();
            }
            return result;
        }

        private void OnAudioBuffer(int byteCount, IntPtr data)
        {
            if (byteCount == 0)
            {
                completeEvent.Set();
                return;
            }
            // Once the limit is reached or a stop is requested, every further chunk is dropped.
            if (stopRequested || bytesWritten >= byteLimit)
            {
                return;
            }
            if (sourceChannels == outputChannels)
            {
                outputStream.Write(audioBuffer, 0, byteCount);
            }
            else if (sourceChannels == 2 && outputChannels == 1)
            {
                int monoByteCount = byteCount / 2;
                byte[] monoBuffer = new byte[monoByteCount];
                int monoIndex = 0;
                for (int frame = 0; frame < monoByteCount / 2; frame++)
                {
                    for (int b = 0; b < 2; b++)
                    {
                        int sourceIndex = frame * 4 + b;
                        monoBuffer[monoIndex] = audioBuffer[sourceIndex];
                        monoIndex++;
                    }
                }
                outputStream.Write(monoBuffer, 0, monoByteCount);
            }
            else if (sourceChannels == 1 && outputChannels == 2)
            {
                // Mono to stereo writes each 2-byte sample twice, e.g. samples s0 s1 become s0 s0
                // s1 s1.
                int stereoByteCount = byteCount * 2;
                byte[] stereoBuffer = new byte[stereoByteCount];
                int stereoSample = 0;
                for (int sample = 0; sample < byteCount / 2; sample++)
                {
                    stereoBuffer[stereoSample * 2] = audioBuffer[sample * 2];
                    stereoBuffer[stereoSample * 2 + 1] = audioBuffer[sample * 2 + 1];
                    stereoSample++;
                    stereoBuffer[stereoSample * 2] = audioBuffer[sample * 2];
                    stereoBuffer[stereoSample * 2 + 1] = audioBuffer[sample * 2 + 1];
                    stereoSample++;
                }
                outputStream.Write(stereoBuffer, 0, stereoByteCount);
            }
            bytesWritten += byteCount;
            if (totalBytes > 0)
            {
                // For example, 882,000 of 1,764,000 bytes gives 50. The event fires only when the
                // whole percentage changes, and it passes an empty message.
                int progress = (int)(bytesWritten * 100 / totalBytes);
                if (lastProgress != progress)
                {
                    lastProgress = progress;
                    ProgressChanged?.Invoke(progress, string.Empty);
                }
            }
        }

        private NV GetSelectedFile()
        {
            return selectedFile;
        }

        public void Clear()
        {
            audioFiles.Clear();
            compressedFiles.Clear();
            selectedFile = null;
            lastProgress = -1;
        }

        /// <summary>
        /// Removes the entry's output file as well; a failed delete is ignored, and the selection
        /// is cleared even when another entry was selected.
        /// </summary>
        public void Remove(NV file)
        {
            if (file != null)
            {
                audioFiles.Remove(file);
                string path = Path.Combine(MJ.UN.EC, file.TempFile);
                if (File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch
                    {
                    }
                }
                compressedFiles.Remove(file.ID);
                selectedFile = null;
            }
        }

        public NV FindFile(string filePath)
        {
            NV result = null;
            // Returns the first entry whose path matches exactly, compared by string equality, or
            // null.
            foreach (NV item in audioFiles)
            {
                if (item.FilePath == filePath)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        public void Cancel()
        {
            stopRequested = true;
        }

        public bool IsCompressed(NV file)
        {
            bool result = false;
            if (compressedFiles.ContainsKey(file.ID))
            {
                result = true;
            }
            return result;
        }

        public void StartCompress(NV file)
        {
            // A running decode is told to stop and waited on until it ends before the new thread
            // starts.
            if (compressThread != null && compressThread.IsAlive && compressThread != Thread.CurrentThread)
            {
                stopRequested = true;
                compressThread.Join();
            }
            ParameterizedThreadStart threadStart = new ParameterizedThreadStart(CompressThread);
            stopRequested = false;
            compressThread = new Thread(threadStart);
            compressThread.Start(file);
        }

        private void CompressThread(object state)
        {
            NV file = state as NV;
            // Passes -1, so the whole file is decoded; CompressComplete is raised on this worker
            // thread whether or not the decode succeeded.
            Instance.Compress(file, -1.0, out var _);
            CompressComplete?.Invoke(file);
        }

        /// <summary>
        /// Accepts null, which clears the selection, or a recorded entry; for anything else it
        /// returns false and leaves the selection unchanged.
        /// </summary>
        public bool Select(NV file)
        {
            bool result = false;
            if (file == null)
            {
                selectedFile = null;
                result = true;
            }
            else if (compressedFiles.ContainsKey(file.ID))
            {
                selectedFile = file;
                result = true;
            }
            return result;
        }

        public void ForgetTempFile(NV file)
        {
            foreach (NV item in tempFiles)
            {
                if (item.ID == file.ID)
                {
                    tempFiles.Remove(item);
                    // Breaking out right after Remove avoids continuing a foreach over a list that
                    // has just been modified, which would throw.
                    break;
                }
            }
        }

        public TimeSpan GetDuration(NV file)
        {
            TimeSpan result = TimeSpan.Zero;
            if (compressedFiles.ContainsKey(file.ID))
            {
                NV compressedFile = compressedFiles[file.ID];
                string path = Path.Combine(MJ.UN.EC, compressedFile.TempFile);
                if (File.Exists(path))
                {
                    FileInfo fileInfo = new FileInfo(path);
                    // Milliseconds = bytes ÷ bytes per sample ÷ channels ÷ rate × 1000, e.g.
                    // 1,764,000 bytes at 16-bit, stereo, 44100 Hz gives 10,000 ms.
                    result = TimeSpan.FromMilliseconds((double)fileInfo.Length / (double)(compressedFile.BitDepth / 8) / (double)compressedFile.Channels / (double)compressedFile.SampleRate * 1000.0);
                }
            }
            return result;
        }

        public void DeleteCompressed(NV file)
        {
            if (compressedFiles.ContainsKey(file.ID))
            {
                try
                {
                    File.Delete(Path.Combine(MJ.UN.EC, file.TempFile));
                }
                catch
                {
                }
                // The record is dropped even when the file could not be deleted.
                compressedFiles.Remove(file.ID);
            }
        }

        public void Recompress(NV file)
        {
            if (compressedFiles.ContainsKey(file.ID))
            {
                try
                {
                    File.Delete(Path.Combine(MJ.UN.EC, file.TempFile));
                }
                catch
                {
                }
                compressedFiles.Remove(file.ID);
            }
            // Runs synchronously on the caller's thread; if the earlier delete failed, Compress
            // finds the old file and records it again without decoding.
            Instance.Compress(file, -1.0, out var _);
        }

        /// <summary>
        /// An entry already recorded returns Success true. If its output file already exists, it is
        /// recorded with alreadyCompressed set while Success stays false. Otherwise it is decoded,
        /// with channels giving the channel count to write.
        /// </summary>
        public II Compress(NV file, double lengthFraction, out bool alreadyCompressed, int channels = 2)
        {
            II result = new II();
            result.Success = false;
            result.ErrorMessage = string.Empty;
            alreadyCompressed = false;
            if (!compressedFiles.ContainsKey(file.ID))
            {
                string tempPath = Path.Combine(MJ.UN.EC, file.TempFile);
                if (File.Exists(tempPath))
                {
                    compressedFiles.Add(file.ID, file);
                    if (!audioFiles.Exists(item => item.ID == file.ID))
                    {
                        audioFiles.Add(file);
                    }
                    alreadyCompressed = true;
                }
                else
                {
                    int fileChannels = file.Channels;
                    int sampleRate = file.SampleRate;
                    result = DecodeToFile(file, lengthFraction, tempPath, out fileChannels, out sampleRate, channels);
                    // Stores the channel count written to the file and the rate found in the
                    // source, which DecodeToFile leaves at 2 and 44100 if it could not start.
                    file.Channels = fileChannels;
                    file.SampleRate = sampleRate;
                    if (result.Success)
                    {
                        compressedFiles.Add(file.ID, file);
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
                    // Adds the entry to audioFiles only once, even after a failed decode.
                    bool listed = false;
                    foreach (NV item in audioFiles)
                    {
                        if (item.ID == file.ID)
                        {
                            listed = true;
                            break;
                        }
                    }
                    if (!listed)
                    {
                        audioFiles.Add(file);
                        UV fileEntry = new UV(file);
                        fileEntry.UN(true, -1f);
                    }
                    // Added whether or not the decode succeeded, so DeleteTempFiles also removes
                    // partial outputs.
                    tempFiles.Add(file);
                }
            }
            else
            {
                result.Success = true;
            }
            return result;
        }

        /// <summary>
        /// Private, so the static constructor's instance is the only one; the format converter is
        /// not created here but in Initialize.
        /// </summary>
        private AudioCompressManager()
        {
            lastProgress = -1;
            sourceChannels = 2;
            outputChannels = 2;
            byteLimit = long.MaxValue;
            audioFiles = new List<NV>();
            compressedFiles = new Dictionary<Guid, NV>();
            tempFiles = new List<NV>();
            bufferCallback = new QN(OnAudioBuffer);
        }

        static AudioCompressManager()
        {
            instance = new AudioCompressManager();
        }
    }
}
