/*
 * Reads audio files through SoundFileReader at a fixed sample format and sends the decoded PCM
 * bytes to a file, a memory stream or a PcmConverter. Each public conversion method opens a fresh
 * reader and checks that it reports back the requested format. It then pins a two-second byte
 * buffer, registers one of the callbacks below and blocks on finishedEvent until a callback
 * signals the end. The callbacks share bytesProcessed, stopped, buffer and totalBytes with the
 * method that set them up, so running two conversions at once on one instance would mix that
 * state. The static checks open their own reader and return false or zero instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

namespace A
{
    partial class AudioFileConverter
    {

        /// <summary>
        /// Destination of the converted output in EncodeFile; OnEncodeData writes to it from the
        /// reader's callback.
        /// </summary>
        FileStream fileStream;
        /// <summary>
        /// Running count of decoded bytes delivered by callbacks; each conversion resets it to zero
        /// before starting, and it drives both progress reports and the byte limit.
        /// </summary>
        int bytesProcessed = 0;

        /// <summary>
        /// EncodeFile opens this converter, OnEncodeData feeds it, and EncodeFile drains and closes
        /// it once the reader has finished.
        /// </summary>
        PcmConverter encoder;

        /// <summary>
        /// Target of DecodeToMemory, kept in the field so OnMemoryData can write to it; it is set
        /// to null once handed to the caller.
        /// </summary>
        MemoryStream memoryStream;

        /// <summary>
        /// Set by a callback when cancellation or the byte limit ends a run; after that, callbacks
        /// ignore data until the zero-length call that ends the stream.
        /// </summary>
        bool stopped = false;

        /// <summary>
        /// Polled after each delivered chunk; null means the run cannot be cancelled.
        /// </summary>
        SpeechBuilder cancelSource;


        /// <summary>
        /// Returns true only if the reader opens the file and, after SetFormat, reports back
        /// exactly 16 bits, 2 channels and 44100 Hz; any exception yields false.
        /// </summary>
        public static bool IsSupported(string path)
        {
            bool supported = false;
            try
            {
                SoundFileReader reader = new SoundFileReader();
                if (reader.Open(path, 16, 2, 44100))
                {
                    int sampleRate = 44100;
                    int bitsPerSample = 16;
                    int channels = 2;
                    reader.SetFormat(bitsPerSample, channels, sampleRate);
                    reader.GetFormat(out int actualBits, out int actualChannels, out int actualRate);
                    supported = (actualBits == bitsPerSample && actualRate == sampleRate && actualChannels == channels);
                    reader.Close();
                }
            }
            catch { }
            return supported;
        }
        /// <summary>
        /// Duration comes from DurationMs, so a file of 90500 ms gives 90.5; a file that fails to
        /// open, or an exception, gives 0.
        /// </summary>
        public static float GetDurationSeconds(string path)
        {
            float seconds = 0;
            try
            {
                SoundFileReader reader = new SoundFileReader();
                if (reader.Open(path, 16, 2, 44100))
                {
                    seconds = (float)((double)reader.DurationMs / 1000);
                    reader.Close();
                }
            }
            catch { }
            return seconds;
        }
        /// <summary>
        /// Same test as the one-argument overload, but durationSeconds is set once the format has
        /// been read back, whether or not it matches; it stays 0 when opening fails or throws.
        /// </summary>
        public static bool IsSupported(string path, out double durationSeconds)
        {
            durationSeconds = 0;
            bool supported = false;
            try
            {
                SoundFileReader reader = new SoundFileReader();
                if (reader.Open(path, 16, 2, 44100))
                {
                    int sampleRate = 44100;
                    int bitsPerSample = 16;
                    int channels = 2;
                    reader.SetFormat(bitsPerSample, channels, sampleRate);
                    reader.GetFormat(out int actualBits, out int actualChannels, out int actualRate);
                    supported = (actualBits == bitsPerSample && actualRate == sampleRate && actualChannels == channels);
                    durationSeconds = (double)reader.DurationMs / 1000;
                    reader.Close();
                }
            }
            catch { }
            return supported;
        }
        /// <summary>
        /// Writes the bytes the reader placed in the pinned buffer, not the data pointer, to
        /// fileStream. A zero byteCount marks the end of the stream and wakes the waiting method.
        /// </summary>
        void OnRawFileData(int byteCount, IntPtr data)
        {
            if (byteCount == 0)
            {
                finishedEvent.Set();
                return;
            }
            if (!stopped)
            {
                fileStream.Write(buffer, 0, byteCount);
                bytesProcessed += byteCount;
                // Progress percentage: with totalBytes 1,764,000 (10 s at 176,400 bytes per
                // second) and 441,000 bytes processed, this passes 25.
                EventHub.Instance.RaiseSE(this, (int)((bytesProcessed / (double)totalBytes) * 100));
                if (cancelSource != null)
                {
                    if (cancelSource.IsCancelled)
                    {
                        stopped = true;
                        finishedEvent.Set();
                    }
                }
            }
        }
        /// <summary>
        /// Decodes sourcePath to 16-bit stereo 44100 Hz PCM, passes it through PcmConverter and
        /// writes the result to destinationPath, blocking until done. A maxSeconds of -1 means no
        /// limit. Throws when the file cannot be opened, reports another format, or the converter
        /// fails to open.
        /// </summary>
        public void EncodeFile(string sourcePath, string destinationPath, float maxSeconds)
        {
            // A reader left from an earlier call is closed before a new one is created.
            if (decoder != null)
            {
                decoder.Close();
                decoder = null;
            }
            decoder = new SoundFileReader();
            if (!decoder.Open(sourcePath, 16, 2, 44100))
            {
                throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
            }
            int sampleRate = 44100;
            int bitsPerSample = 16;
            int channels = 2;
            decoder.SetFormat(bitsPerSample, channels, sampleRate);
            decoder.GetFormat(out int actualBits, out int actualChannels, out int actualRate);
            if (actualBits != bitsPerSample || actualRate != sampleRate || actualChannels != channels)
            {
                decoder.Close();
                throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
            }
            // 44100 × 2 × 2 = 176,400 bytes per second, so the buffer holds two seconds, 352,800
            // bytes.
            int bytesPerSecond = sampleRate * channels * (bitsPerSample / 8);
            int bufferSize = bytesPerSecond * 2;
            buffer = new byte[bufferSize];
            // Expected total in bytes, used only for progress; 10,000 ms gives 1,764,000.
            totalBytes = (decoder.DurationMs * bytesPerSecond) / 1000;
            // The pin is freed only after a successful Start, so a pin left over from an earlier
            // call is released here before the new buffer is pinned.
            if (bufferHandle.IsAllocated)
            {
                bufferHandle.Free();
            }
            // Pinned because the reader is given the buffer's raw address and fills it there; it
            // must stay pinned until the reader has stopped.
            bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            encoder = new PcmConverter();
            if (!encoder.Open(bitsPerSample, channels, sampleRate))
            {
                decoder.Close();
                throw new Exception(KD.UN(81984));
            }
            byteLimit = -1;
            stopped = false;
            bytesProcessed = 0;
            if (maxSeconds != -1)
            {
                // For maxSeconds 10 this is 44100 × 2 × 2 × 10 = 1,764,000 bytes.
                byteLimit = (long)(sampleRate * (bitsPerSample / 8) * channels * maxSeconds);
            }
            SoundDataCallback callback = new SoundDataCallback(OnEncodeData);
            if (decoder.SetBuffer(bufferHandle.AddrOfPinnedObject(), bufferSize, callback))
            {
                fileStream = File.Create(destinationPath);
                if (fileStream != null)
                {
                    // Created before Start so that a callback arriving at once finds an event to
                    // set.
                    finishedEvent = new AutoResetEvent(false);
                    if (decoder.Start())
                    {
                        finishedEvent.WaitOne();
                        // The buffer and callback are detached and the reader is stopped before
                        // the pin is released, so the reader no longer holds the address when it
                        // is freed.
                        decoder.SetBuffer(IntPtr.Zero, 0, null);
                        decoder.Stop();
                        bufferHandle.Free();
                    }
                    // Flushing, then reading until the converter returns null or an empty array,
                    // moves output still held inside the converter after the last chunk into the
                    // file.
                    encoder.Flush();
                    byte[] encoded = encoder.Read();
                    while (encoded != null && encoded.Length > 0)
                    {
                        fileStream.Write(encoded, 0, encoded.Length);
                        encoded = encoder.Read();
                    }
                    encoder.Close();
                    fileStream.Close();
                }
            }
            decoder.Close();
        }
        /// <summary>
        /// Feeds each decoded chunk to the converter straight from the pinned address and writes
        /// whatever converted output is ready.
        /// </summary>
        void OnEncodeData(int byteCount, IntPtr data)
        {
            if (byteCount == 0)
            {
                finishedEvent.Set();
                return;
            }
            if (!stopped)
            {
                encoder.Write(bufferHandle.AddrOfPinnedObject(), byteCount);
                byte[] encoded = encoder.Read();
                if (encoded != null)
                {
                    if (encoded.Length > 0)
                    {
                        fileStream.Write(encoded, 0, encoded.Length);
                    }
                }
                bytesProcessed += byteCount;
                // The check runs after the chunk is written, so the chunk that crosses the limit
                // is kept: with 352,800-byte chunks and a 1,764,000-byte limit, the sixth chunk
                // brings the total to 2,116,800, and only then does the run stop.
                if (byteLimit != -1)
                {
                    if (bytesProcessed > byteLimit)
                    {
                        stopped = true;
                        finishedEvent.Set();
                    }
                }
            }
        }
        /// <summary>
        /// Decodes path to 16-bit stereo 44100 Hz PCM in memory. Returns true with stream
        /// positioned at 0 when the run ends uncancelled; otherwise returns false and stream is
        /// null. owner receives the first progress event and, if it is a SpeechBuilder, is polled
        /// for cancellation.
        /// </summary>
        public bool DecodeToMemory(object owner, string path, out MemoryStream stream)
        {
            bool success = false;
            int sampleRate = 44100;
            int bitsPerSample = 16;
            int channels = 2;
            stream = null;
            cancelSource = null;
            stopped = false;
            bytesProcessed = 0;
            // Only a SpeechBuilder owner becomes the cancellation source.
            if (owner is SpeechBuilder)
            {
                cancelSource = (SpeechBuilder)owner;
            }
            if (decoder != null)
            {
                decoder.Close();
                decoder = null;
            }
            decoder = new SoundFileReader();
            if (!decoder.Open(path, bitsPerSample, channels, sampleRate))
            {
                throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
            }
            decoder.SetFormat(bitsPerSample, channels, sampleRate);
            decoder.GetFormat(out int actualBits, out int actualChannels, out int actualRate);
            if (actualBits != bitsPerSample || actualRate != sampleRate || actualChannels != channels)
            {
                decoder.Close();
                throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
            }
            int bytesPerSecond = sampleRate * channels * (bitsPerSample / 8);
            int bufferSize = bytesPerSecond * 2;
            buffer = new byte[bufferSize];
            totalBytes = (decoder.DurationMs * bytesPerSecond) / 1000;
            if (bufferHandle.IsAllocated)
            {
                bufferHandle.Free();
            }
            bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            SoundDataCallback callback = new SoundDataCallback(OnMemoryData);
            if (decoder.SetBuffer(bufferHandle.AddrOfPinnedObject(), bufferSize, callback))
            {
                EventHub.Instance.RaiseSE(owner, 0);
                if (memoryStream != null)
                {
                    // A stream left by a cancelled or failed run is disposed here; a stream
                    // already given to a caller is not, because the field was set to null.
                    memoryStream.Dispose();
                }
                memoryStream = new MemoryStream();
                if (memoryStream != null)
                {
                    finishedEvent = new AutoResetEvent(false);
                    if (decoder.Start())
                    {
                        finishedEvent.WaitOne();
                        decoder.Stop();
                        bufferHandle.Free();
                        if (cancelSource != null)
                        {
                            // Any cancellation seen by this point makes the result false, even if
                            // every byte was decoded.
                            success = !cancelSource.IsCancelled;
                        }
                        else
                        {
                            success = true;
                        }
                        if (success)
                        {
                            // Rewound so the caller reads from the first byte.
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            stream = memoryStream;
                            // The stream is the caller's now, so a later decode does not dispose it.
                            memoryStream = null;
                        }
                    }
                }
            }
            decoder.Close();
            return success;
        }
        /// <summary>
        /// Appends each chunk to memoryStream, reports progress and polls cancelSource after each
        /// chunk.
        /// </summary>
        void OnMemoryData(int byteCount, IntPtr data)
        {
            if (byteCount == 0)
            {
                finishedEvent.Set();
                return;
            }
            if (!stopped)
            {
                memoryStream.Write(buffer, 0, byteCount);
                bytesProcessed += byteCount;
                EventHub.Instance.RaiseSE(this, (int)((bytesProcessed / (double)totalBytes) * 100));
                if (cancelSource != null)
                {
                    if (cancelSource.IsCancelled)
                    {
                        stopped = true;
                        finishedEvent.Set();
                    }
                }
            }
        }
        /// <summary>
        /// Decodes sourcePath into destinationPath as raw bytes in the given format, starting
        /// startSeconds into the source. Returns false when the reader fails to start or the run is
        /// cancelled. Throws when the file cannot be opened or reports a different format.
        /// </summary>
        public bool DecodeToFile(object owner, string sourcePath, string destinationPath, double reserved, int bitsPerSample, int channels, double sampleRate, float startSeconds)
        {
            bool success = false;
            cancelSource = null;
            stopped = false;
            bytesProcessed = 0;
            if (owner is SpeechBuilder)
            {
                cancelSource = (SpeechBuilder)owner;
            }

            if (decoder != null)
            {
                decoder.Close();
                decoder = null;
            }
            decoder = new SoundFileReader();
            if (!decoder.Open(sourcePath, bitsPerSample, channels, sampleRate))
            {
                throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
            }
            // SetFormat takes the rate as an int, while the check below compares against the
            // double, so only whole-number rates can pass.
            decoder.SetFormat(bitsPerSample, channels, (int)sampleRate);
            decoder.GetFormat(out int actualBits, out int actualChannels, out int actualRate);
            if (actualBits != bitsPerSample || actualRate != sampleRate || actualChannels != channels)
            {
                decoder.Close();
                throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
            }
            // bitsPerSample / 8 is integer division; 48000 Hz, 1 channel and 16 bits give 96,000
            // bytes per second and a 192,000-byte buffer.
            int bytesPerSecond = (int)(sampleRate * channels * (bitsPerSample / 8));
            int bufferSize = bytesPerSecond * 2;
            buffer = new byte[bufferSize];
            totalBytes = ((decoder.DurationMs * bytesPerSecond) / 1000);
            if (bufferHandle.IsAllocated)
            {
                bufferHandle.Free();
            }
            bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            SoundDataCallback callback = new SoundDataCallback(OnOutputFileData);
            if (decoder.SetBuffer(bufferHandle.AddrOfPinnedObject(), bufferSize, callback))
            {
                EventHub.Instance.RaiseSE(owner, 0);
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
                if (outputStream != null)
                {
                    outputStream.Close();
                }
                // The using block closes the file when it ends, on cancel or failure as well;
                // outputStream refers to the same stream so that OnOutputFileData can write to it.
                using (FileStream created = outputStream = File.Create(destinationPath))
                {
                    finishedEvent = new AutoResetEvent(false);
                    // The start offset is passed in milliseconds, so 2.5 seconds becomes 2500.
                    if (decoder.Start((long)(startSeconds * 1000)))
                    {
                        finishedEvent.WaitOne();
                        decoder.Stop();
                        bufferHandle.Free();
                        if (cancelSource != null)
                        {
                            success = !cancelSource.IsCancelled;
                        }
                        else
                        {
                            success = true;
                        }
                        if (success)
                        {
                            outputStream.Close();
                        }
                    }
                }
            }
            decoder.Close();
            return success;
        }
        /// <summary>
        /// Same steps as OnMemoryData, but the chunks are written to outputStream.
        /// </summary>
        void OnOutputFileData(int byteCount, IntPtr data)
        {
            if (byteCount == 0)
            {
                finishedEvent.Set();
                return;
            }
            if (!stopped)
            {
                outputStream.Write(buffer, 0, byteCount);
                bytesProcessed += byteCount;
                EventHub.Instance.RaiseSE(this, (int)((bytesProcessed / (double)totalBytes) * 100));
                if (cancelSource != null)
                {
                    if (cancelSource.IsCancelled)
                    {
                        stopped = true;
                        finishedEvent.Set();
                    }
                }
            }
        }
    }
}
