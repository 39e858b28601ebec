/*
 * Decodes sound files through SoundFileReader into the sample format set in AppPreferences. It can
 * report whether a file can be delivered in that format, report its length in seconds, convert it
 * through PcmConverter into a target file, or decode it into a MemoryStream. For conversion and
 * decoding, the reader fills one pinned buffer and calls a callback for each block. The callback
 * writes the block out, counts bytes and signals finishedEvent on a zero-length block or a stop,
 * while the calling method blocks on that event. Every call shares the buffer, handle, reader,
 * event and counters held in fields, so an instance runs one conversion or decode at a time.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ZalriDor.MorphGlue;
using System.Threading;

namespace A
{
  class AudioDecoder
  {
    /// <summary>
    /// Filled by the reader before each callback and sized to two seconds of audio; bufferHandle
    /// keeps it pinned so its address can be handed to the reader.
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// Freed before a new buffer is pinned, because each Convert or Decode call replaces buffer.
    /// </summary>
    private GCHandle bufferHandle;
    /// <summary>
    /// Set by a callback on the zero-length end block or on a stop, and waited on by Convert and
    /// Decode.
    /// </summary>
    private AutoResetEvent finishedEvent;
    private SoundFileReader reader;
    private System.IO.FileStream outputFile;
    /// <summary>
    /// Bytes passed to the callbacks so far; used for the progress percentage and the byteLimit
    /// test.
    /// </summary>
    private int bytesProcessed;
    /// <summary>
    /// Expected output size from the file duration, for example 3000 ms at 176400 bytes per second
    /// gives 529200.
    /// </summary>
    private long totalBytes;
    private PcmConverter converter;
    private MemoryStream memoryOutput;
    /// <summary>
    /// Once set, the callbacks ignore every later block until the end block arrives.
    /// </summary>
    private bool stopped;
    /// <summary>
    /// Set only when Decode's owner is a SpeechBuilder, whose IsCancelled flag lets the callbacks
    /// stop early.
    /// </summary>
    private SpeechBuilder builder;
    /// <summary>
    /// -1 means no limit; Convert sets it from maxSeconds.
    /// </summary>
    private long byteLimit = -1;

    public AudioDecoder()
    {
    }

    /// <summary>
    /// Opens the file with the preferred format, asks the reader for that format and reads back the
    /// format it actually gives. The result is true only when bits, channels and rate all match,
    /// and any exception yields false.
    /// </summary>
    public static bool IsSupported(string path)
    {
      try
      {
        SoundFileReader fileReader = new SoundFileReader();
        if (fileReader.Open(path, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, AppPreferences.Instance.SampleRate))
        {
          int rate = (int)AppPreferences.Instance.SampleRate; int bits = AppPreferences.Instance.BitDepth; int channels = AppPreferences.Instance.Channels;
          fileReader.SetFormat(bits, channels, rate);
          int actualBits; int actualChannels; int actualRate;
          fileReader.GetFormat(out actualBits, out actualChannels, out actualRate);
          bool result = (actualBits == bits) && (actualRate == rate) && (actualChannels == channels);
          fileReader.Close();
          return result;
        }
        return false;

      }
      catch
      {
      }
      return false;
    }
    /// <summary>
    /// Returns the reader's DurationMs in seconds, for example 2500 ms gives 2.5f, or 0 when the
    /// file won't open or throws.
    /// </summary>
    static public float GetDuration(string path)
    {
      try
      {
        SoundFileReader fileReader = new SoundFileReader();
        if (fileReader.Open(path,
                AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, AppPreferences.Instance.SampleRate))
        {
          float duration = (float)(fileReader.DurationMs / 1000.0);
          fileReader.Close();
          return duration;
        }
      }
      catch
      {
      }
      return 0f;
    }

    /// <summary>
    /// Works like the other IsSupported but also returns the duration in seconds. The duration is
    /// set even when the format doesn't match, and stays 0 when Open fails or throws.
    /// </summary>
    public static bool IsSupported(string path, out double duration)
    {
      duration = 0;
      try
      {
        SoundFileReader fileReader = new SoundFileReader();
        if (fileReader.Open(path, 
                 AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, AppPreferences.Instance.SampleRate))
        {
          int rate = (int)AppPreferences.Instance.SampleRate; int bits = AppPreferences.Instance.BitDepth; int channels = AppPreferences.Instance.Channels;

          bool configured = fileReader.SetFormat(bits, channels, rate);
          int actualBits;
          int actualChannels;
          int actualRate;
          fileReader.GetFormat(out actualBits, out actualChannels, out actualRate);
          bool result = (actualBits == bits) && (actualRate == rate) && (actualChannels == channels);
          duration = fileReader.DurationMs / 1000.0;
          fileReader.Close();
          return result;
        }
        return false;
      }
      catch
      {
      }
      return false;
    }
    /// <summary>
    /// Callback that appends each block to outputFile and raises a progress percentage. For
    /// example, 88200 of 176400 bytes reports 50. A zero-length call is the end marker.
    /// </summary>
    private void OnFileData(int length, IntPtr context)
    {
      if (0==length)
      {
        finishedEvent.Set();
        return;
      }
      if (!stopped)
      {
        outputFile.Write(buffer, 0, length);
        bytesProcessed += length;
        EventHub.Instance.RaiseSE(this,(int)(bytesProcessed / (double)totalBytes * 100.0));
        if (null != builder && builder.IsCancelled)
        {
          stopped = true;
          finishedEvent.Set();
        }
      }
    }

    /// <summary>
    /// Decodes sourcePath at the preferred format and streams every block through a PcmConverter
    /// into targetPath, blocking until the end block or the byte limit is reached. It then flushes
    /// the converter and drains what it still holds. A maxSeconds of -1 converts the whole file,
    /// and an unreadable file or mismatched format throws.
    /// </summary>
    public void Convert(string sourcePath, string targetPath, float maxSeconds)
    {
      if (null != reader)
      {
        reader.Close();reader = null;
      }
      reader = new SoundFileReader();

      if (!reader.Open(
        sourcePath, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, (int)AppPreferences.Instance.SampleRate))
      {
        throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
      }
      int rate = (int)AppPreferences.Instance.SampleRate; int bits = AppPreferences.Instance.BitDepth; int channels = AppPreferences.Instance.Channels;
      reader.SetFormat(bits, channels, rate);
      int actualBits; int actualRate; int actualChannels;
      reader.GetFormat(out actualBits, out actualChannels, out actualRate);
      if (actualBits != bits || actualRate != rate || actualChannels != channels)
      {
        reader.Close();
        throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
      }
      // For example 44100 Hz, 2 channels, 16 bits gives 44100 * 2 * 2 = 176400 bytes per second
      // and a 352800-byte buffer.
      int bytesPerSecond = (rate * channels) * (bits / 8);
      int bufferSize = bytesPerSecond * 2;
      buffer = new byte[bufferSize];

      // Multiplies before dividing in long arithmetic so milliseconds aren't rounded away.
      totalBytes = (reader.DurationMs * bytesPerSecond) / 1000;
      if (bufferHandle.IsAllocated)
      {
        bufferHandle.Free();
      }
      bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);

      converter = new PcmConverter();
      if (!converter.Open(bits, channels, rate))
      {
        reader.Close();
        throw new Exception("bzzt - problem initializing audio converter");
      }
      byteLimit = -1;
      stopped = false;
      bytesProcessed = 0;
      if (-1 != maxSeconds)
      {
        // For example mono 16-bit 44100 Hz with 10 seconds gives 44100 * 2 * 1 * 10 = 882000
        // bytes.
        byteLimit = (long)(rate * (bits / 8) * channels * maxSeconds);
      }
      
      SoundDataCallback callback = new SoundDataCallback(OnConvertData);
      if(reader.SetBuffer(bufferHandle.AddrOfPinnedObject(), bufferSize, callback))
      {
        outputFile = File.Create(targetPath);
        if (null != outputFile)
        {
          finishedEvent = new AutoResetEvent(false);
          if (reader.Start())
          {
            // Blocks until OnConvertData sets the event at the end block or after passing
            // byteLimit.
            bool signaled = finishedEvent.WaitOne();

            // Detaches the buffer and callback from the reader before the pinned handle is freed
            // below.
            bool flushed = reader.SetBuffer(IntPtr.Zero, 0, null);
            reader.Stop();
            bufferHandle.Free();
          }
          // After the last input, Flush followed by repeated Read calls empties the converter's
          // remaining output into the file.
          converter.Flush();
          byte[] remaining = converter.Read();
          while (null != remaining && 0 != remaining.Length)
          {
            outputFile.Write(remaining, 0, remaining.Length);
            remaining = converter.Read();
          }
          converter.Close();
          outputFile.Close();
        }
        
      }
      reader.Close();
   
    }
    /// <summary>
    /// Hands the pinned buffer address to the converter and writes whatever converted bytes are
    /// ready. The limit is tested after the block is written, so output can run past byteLimit by
    /// up to one block.
    /// </summary>
    private void OnConvertData(int length, IntPtr context)
    {
      if (0 == length)
      {
        finishedEvent.Set();
        return;
      }
      if (!stopped)
      {
        converter.Write(bufferHandle.AddrOfPinnedObject(), length);
        byte[] converted = converter.Read();
        if (null != converted && 0 != converted.Length)
        {
          outputFile.Write(converted, 0, converted.Length);
        }
        bytesProcessed += length;
        if (-1 != byteLimit && bytesProcessed > byteLimit)
        {
          stopped = true;
          finishedEvent.Set();
        }
      }
    }
    /// <summary>
    /// Decodes the whole file into memoryOutput at the preferred format and blocks until the end
    /// block or a cancel. It returns true with pcm pointing at the rewound stream unless the
    /// SpeechBuilder owner was cancelled, in which case pcm stays null. pcm is the instance's own
    /// memoryOutput, which the next Decode call disposes.
    /// </summary>
    public bool Decode(object owner, string path, out MemoryStream pcm)
    {
      bool decoded = false;
      int rate = (int)AppPreferences.Instance.SampleRate;
      int bits = AppPreferences.Instance.BitDepth;
      int channels = AppPreferences.Instance.Channels;
      pcm = null;
      builder = null;
      stopped = false;
      bytesProcessed = 0;
      // Only a SpeechBuilder owner enables cancellation; any other owner decodes to the end.
      if (owner is SpeechBuilder)
      {
        builder = (SpeechBuilder)owner;
      }
      if (null != reader)
      {
        reader.Close();
        reader = null;
      }
      reader = new SoundFileReader();
      if (!reader.Open(
        path,
        bits, channels, rate))
      {
        throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
      }
      reader.SetFormat(bits, channels, rate);
      int actualBits; int actualRate; int actualChannels;
      reader.GetFormat(out actualBits, out actualChannels, out actualRate);
      if (actualBits != bits || actualRate != rate || actualChannels != channels)
      {
        reader.Close();
        throw new Exception(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT);
      }
      int bytesPerSecond = (rate * channels) * (bits / 8);
      int bufferSize = bytesPerSecond * 2;
      buffer = new byte[bufferSize];
      totalBytes = (reader.DurationMs * bytesPerSecond) / 1000;
      if (bufferHandle.IsAllocated)
      {
        bufferHandle.Free();
      }
      bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
      SoundDataCallback callback = new SoundDataCallback(OnDecodeData);
      if (reader.SetBuffer(bufferHandle.AddrOfPinnedObject(), bufferSize, callback))
      {
        // Reports 0 percent with owner as sender, while later progress from OnDecodeData uses this
        // instance as sender.
        EventHub.Instance.RaiseSE(owner,0);
        // Disposes the stream handed out by the previous Decode before creating a new one.
        if (null != memoryOutput)
        {
          memoryOutput.Dispose();
        }
        memoryOutput = new MemoryStream();
        if (null != memoryOutput)
        {
          finishedEvent = new AutoResetEvent(false);
          if (reader.Start())
          {
            bool signaled = finishedEvent.WaitOne();
            reader.Stop();
            bufferHandle.Free();
            if (null != builder)
            {
              // A cancel reported by the builder turns the result false even though some data was
              // decoded.
              decoded = !builder.IsCancelled;
            }
            else
            {
              decoded = true;
            }
            if (decoded)
            {
              // Rewinds so the caller reads from the first decoded byte.
              long position = memoryOutput.Seek(0, SeekOrigin.Begin);
              pcm = memoryOutput;
            }
          }
        }
      }
      reader.Close();
      return decoded;
    }
    /// <summary>
    /// Same flow as OnFileData, but appends each block to memoryOutput and stops when the
    /// SpeechBuilder owner is cancelled.
    /// </summary>
    private void OnDecodeData(int length, IntPtr context)
    {
      if (0 == length)
      {
        finishedEvent.Set();
        return;
      }
      if (!stopped)
      {
        memoryOutput.Write(buffer, 0, length);
        bytesProcessed += length;
        EventHub.Instance.RaiseSE(this, (int)(bytesProcessed / (double)totalBytes * 100.0));
        if (null != builder && builder.IsCancelled)
        {
          stopped = true;
          finishedEvent.Set();
        }
      }
    }
  }
}
