/*
 * Static helpers for 16-bit PCM audio held as bytes, shorts or doubles scaled by 32767.
 * TrimSilence and PeakLevel slide a 22050-sample moving average of sample magnitudes to find the
 * loud span of a recording. ConvertFile streams a raw or RIFF file through a PcmConverter.
 * BandLevels and BuildEqualizerCurve map between band frequencies and spectrum bins in decibels.
 * FindPeaks locates spectral peaks and refines each one through InterpolatePeak, FitParabola and
 * Invert3x3. CreateMorphParameters fills an HS from AppPreferences with flat equalizer curves.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZalriDor.MorphGlue;
using System.Runtime.InteropServices;
using MorphGlue.FFT;

namespace A
{
  public partial class AudioTools
  {
    /// <summary>
    /// Length in samples of the moving-average window used by TrimSilence and PeakLevel.
    /// </summary>
    private const int LevelWindowSize = 22050;
    private const int FileBlockSize = 16384;
    private const int ConvertBufferSize = 16368;
    /// <summary>
    /// Header length skipped when a file starts with the letters RIFF.
    /// </summary>
    private const int WaveHeaderSize = 44;
    /// <summary>
    /// Length of every curve returned by BuildEqualizerCurve, whatever the fftSize, so half of
    /// fftSize must fit inside it.
    /// </summary>
    private const int CurveLength = 2048;
    private const int BandCount = 10;
    /// <summary>
    /// Full scale used to map 16-bit samples to and from doubles near -1 to 1.
    /// </summary>
    private const double SampleScale = 32767.0;

    public AudioTools()
    {
    }

    /// <summary>
    /// Keeps the stretch from the first point where the 22050-sample average magnitude rises above
    /// the threshold to the next point where it falls back. The result is empty when the average
    /// never rises, when the input is shorter than one window, or on any exception.
    /// </summary>
    public static short[] TrimSilence(short[] samples, int threshold)
    {
      short[] result = new short[0];
      try
      {
        // The threshold is raised to at least half the loudest window average, for example a peak
        // of 4000 with threshold 1000 gives 2000.
        threshold = System.Math.Max(PeakLevel(samples) / 2, threshold);
        short[] window = new short[LevelWindowSize];
        int index = 0;
        int start = -1;
        int end = samples.Length;
        int slot = 0;
        long sum = 0;
        foreach (short sample in samples)
        {
          short level = Magnitude(sample);
          sum += level;
          short oldest = window[slot];
          window[slot] = level;
          // Ring-buffer slot wraps at the window length, so window[slot] always holds the level
          // that leaves the sum next.
          if (LevelWindowSize == ++slot) slot = 0;
          // From index 22050 on, the subtraction keeps exactly the last 22050 levels in sum;
          // before that nothing is tested.
          if (index >= LevelWindowSize)
          {
            sum -= oldest;

            if ((int)(sum / LevelWindowSize) > threshold)
            {
              if (-1 == start) start = index;
            }
            else
            {
              if (-1 != start)
              {
                end = index;
                break;
              }
            }
          }
          index++;
        }
        if (start >= 0)
        {
          // If the level never drops again, end stays at samples.Length and the tail is kept.
          result = new short[end - start];
          int target = 0;
          for (int source = start; source < end; source++)
          {
            result[target] = samples[source];
            target++;
          }
        }
      }
      catch { }
      return result;
    }
    /// <summary>
    /// Absolute value as a short; short.MinValue maps to short.MaxValue because Math.Abs throws
    /// OverflowException for it.
    /// </summary>
    static short Magnitude(short sample)
    {
      short result;
      if (sample < 0)
      {
        if (short.MinValue == sample)
        {
          result = short.MaxValue;
        }
        else
        {
          result = System.Math.Abs(sample);
        }
      }
      else
      {
        result = sample;
      }
      return result;
    }
    /// <summary>
    /// Returns the largest 22050-sample average magnitude, evaluated from index 22051 on, or 0 for
    /// shorter input.
    /// </summary>
    static int PeakLevel(short[] samples)
    {
      short[] window = new short[LevelWindowSize];
      int slot = 0;
      long sum = 0;
      int index = 0;
      int peak = 0;

      foreach (short sample in samples)
      {
        short level = Magnitude(sample);
        sum += level;
        short oldest = window[slot];
        window[slot] = level;
        if (LevelWindowSize == ++slot) slot = 0;
        if (index > LevelWindowSize)
        {
          sum -= oldest;
          int average = (int)(sum / LevelWindowSize);
          if (average > peak)
          {
            peak = average;
          }
        }
        index++;
      }

      return peak;
    }

    /// <summary>
    /// Reads the whole file as 16-bit samples, trims silence and rewrites the same path in
    /// 16384-byte blocks, returning the number of samples kept.
    /// </summary>
    public static int TrimSilenceInFile(string path, int threshold)
    {
      System.IO.FileStream input = System.IO.File.OpenRead(path);
      byte[] data = new byte[input.Length];

      input.Read(data, 0, (int)input.Length);

      short[] samples = TrimSilence(BytesToSamples(data, data.Length), threshold);
      data = SamplesToBytes(samples);
      input.Close();
      
      // File.Create truncates the file, which is why the input stream is closed first.
      System.IO.FileStream output = System.IO.File.Create(path, FileBlockSize);
      int offset = 0;
      while (offset < data.Length)
      {
        int length = System.Math.Min(FileBlockSize, data.Length - offset);
        output.Write(data, offset, length);
        offset += length;
      }
      output.Flush();
      output.Close();

      return samples.Length;
    }

    public static byte[] SamplesToBytes(short[] samples)
    {
      return SamplesToBytes(samples, samples.Length);
    }
    /// <summary>
    /// Writes count samples as two bytes each in the machine's byte order, so count may be smaller
    /// than samples.Length.
    /// </summary>
    public static byte[] SamplesToBytes(short[] samples, int count)
    {
      byte[] result = new byte[count * 2];
      int offset = 0;
      for (int index = 0; index < count; index++)
      {
        byte[] bytes = System.BitConverter.GetBytes(samples[index]);
        result[offset] = bytes[0]; offset++;
        result[offset] = bytes[1]; offset++;
      }
      return result;
    }

    /// <summary>
    /// Streams sourcePath through a PcmConverter opened with the given format into targetPath,
    /// skipping the 44-byte header when the file starts with RIFF and otherwise reading from byte
    /// 0.
    /// </summary>
    public static void ConvertFile(string sourcePath, string targetPath, int bitsPerSample, int channels, double sampleRate)
    {
      System.IO.FileStream input = System.IO.File.Open(sourcePath, System.IO.FileMode.Open);
      byte[] header = new byte[4];
      int read = input.Read(header, 0, header.Length);
      if (('R' == header[0] && 'I' == header[1] && 'F' == header[2])
          && 'F' == header[3])
      {
        input.Seek(WaveHeaderSize, System.IO.SeekOrigin.Begin);
      }
      else
      {
        input.Seek(0, System.IO.SeekOrigin.Begin);
      }
      PcmConverter converter = new PcmConverter();
      bool opened = converter.Open(bitsPerSample, channels, sampleRate);
      System.IO.FileStream output = System.IO.File.Create(targetPath);
      byte[] converted;
      byte[] buffer = new byte[ConvertBufferSize];
      // Pinned so the converter can read each block through its address.
      GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
      read = input.Read(buffer, 0, buffer.Length);
      while (read > 0)
      {
        int written = converter.Write(handle.AddrOfPinnedObject(), read);
        converted = converter.Read();
        if (null != converted && 0 != converted.Length)
        {
          output.Write(converted, 0, converted.Length);
        }
        read = input.Read(buffer, 0, buffer.Length);
      }

      // Flush after the last block, then Read until empty, drains what the converter still holds.
      converter.Flush();
      input.Close();
      handle.Free();

      converted = converter.Read();
      while (null != converted && 0 != converted.Length)
      {
        output.Write(converted, 0, converted.Length);
        converted = converter.Read();
      }

      converter.Close();
      output.Flush();
      output.Close();
    }

    /// <summary>
    /// Returns null when the archive has no stream for entryName; otherwise reads the whole stream
    /// from position 0 and returns what SoundCache.ExtractWaveData gives for those bytes.
    /// </summary>
    public static byte[] ReadArchiveEntry(string archivePath, string entryName)
    {
      byte[] data = null;
      System.IO.MemoryStream stream = null;
      EU archive = new EU(archivePath);
      stream = archive.GetStream(entryName);
      if (null != stream)
      {
        if (LJ.MY(stream)) stream = LJ.MY((System.IO.Stream)stream);
        stream.Seek(0, System.IO.SeekOrigin.Begin);
        data = new byte[stream.Length];
        int read = stream.Read(data, 0, (int)stream.Length);
        data = SoundCache.ExtractWaveData(data);
        stream.Close();
      }
      return data;
    }

    /// <summary>
    /// Treats spectrum as evenly covering 0 to half the sample rate. Each band but the last
    /// averages the bins up to its frequency, and the last band averages every remaining bin. At
    /// 44100 Hz with 1024 bins, binWidth is about 21.5 Hz, so the 30 Hz band takes bins 0 and 1. A
    /// band with no bins stays 0.
    /// </summary>
    public static int[] BandLevels(float[] spectrum, int[] bandFrequencies, int fftSize, double sampleRate)
    {
      int[] levels = new int[bandFrequencies.Length];
      double binWidth = sampleRate / 2.0 / spectrum.Length;
      double sum;
      int count;
      int bin = 0;
      double frequency = 0;
      for (int band = 0; band < levels.Length - 1; band++)
      {
        sum = 0; count = 0;
        while (bin < spectrum.Length && frequency <= bandFrequencies[band])
        {
          sum += spectrum[bin++];
          count++;
          frequency += binWidth;
        }
        if (0 < count) levels[band] = GainToDecibels(sum / count);
      }
      sum = 0; count = 0;
      while (bin < spectrum.Length)
      {
        sum += spectrum[bin++];
        count++;
      }
      // If no bins are left, the last band stays at 0 dB too.
      if (0 < count) levels[levels.Length - 1] = GainToDecibels(sum / count);
      return levels;
    }

    /// <summary>
    /// Rounds each band frequency to a bin index, for example 1000 Hz at 44100 Hz and fftSize 2048
    /// gives bin 46. Gains are held flat below the first band and above the last, and are linear
    /// between neighbouring bands. Entries from half - 1 up to 2047 stay 0.
    /// </summary>
    public static float[] BuildEqualizerCurve(int[] bandFrequencies, int[] bandGains, int fftSize, double sampleRate)
    {
      float[] curve = new float[CurveLength];
      int bands = bandFrequencies.Length;
      int half = fftSize / 2;
      int[] bins = new int[bands];
      float binWidth = (float)(sampleRate / fftSize);
      float gain;

      for (int band = 0; band < bands; band++)
      {
        bins[band] = (int)(bandFrequencies[band] / binWidth + 0.5f);
      }

      gain = DecibelsToGain(bandGains[0]);
      for (int index = bins[0]; index >= 0; index--)
      {
        curve[index] = gain;
      }

      gain = DecibelsToGain(bandGains[bands - 1]);
      for (int index = bins[bands - 1]; index < half - 1; index++)
      {
        curve[index] = gain;
      }


      for (int band = 0; band < bands - 1; band++)
      {
        float startGain = DecibelsToGain(bandGains[band]);
        float endGain = DecibelsToGain(bandGains[band + 1]);
        int startBin = bins[band];
        int endBin = bins[band + 1];
        // Two bands that round to the same bin are skipped to avoid dividing by zero.
        if (startBin != endBin)
        {
          float step = (endGain - startGain) / (endBin - startBin);
         
          gain = startGain;
          for (int index = startBin; index <= endBin; index++)
          {
            curve[index] = gain;
            gain += step;
          }
        }
      }
      return curve;
    }

    /// <summary>
    /// Decibels to linear amplitude: 0 dB gives 1, 20 dB gives 10, -6 dB about 0.5.
    /// </summary>
    static float DecibelsToGain(float decibels)
    {
      return (float)System.Math.Pow(10.0, decibels / 20.0);
    }
    /// <summary>
    /// Linear amplitude to whole decibels, truncated toward zero, for example 0.5 gives -6. A gain
    /// of exactly 0 returns -20 instead of negative infinity.
    /// </summary>
    static int GainToDecibels(double gain)
    {
      int result;
      if (0.0 == gain)
      {
        result = -20;
      }
      else
      {
        result = (int)(System.Math.Log10(gain) * 20.0);
      }
      return result;
    }

    /// <summary>
    /// Produces length / 2 samples in machine byte order; a trailing odd byte is ignored.
    /// </summary>
    public static short[] BytesToSamples(byte[] data, int length)
    {
      short[] samples = new short[length / 2];
      int index = 0;
      int offset = 0;
      while (offset + 1 < length)
      {
        samples[index] = System.BitConverter.ToInt16(data, offset);
        offset += 2; index++;
      }
      return samples;
    }

    /// <summary>
    /// One channel is read as mono; any other count is read as interleaved stereo.
    /// </summary>
    public static double[] BytesToDoubles(byte[] data, int channels)
    {
      double[] result = null;
      if (1 == channels)
      {
        result = MonoBytesToDoubles(data);
      }
      else
      {
        result = StereoBytesToDoubles(data);
      }
      return result;
    }
    /// <summary>
    /// Dividing by 32767 maps -32768 slightly below -1.
    /// </summary>
    public static unsafe double[] MonoBytesToDoubles(byte[] data)
    {
      double[] result = null;
      int count = data.Length / 2;
      result = new double[count];
      fixed (byte* bytes = data)
      {
        short* sample = (short *)bytes;
        for (int index = 0; index < count; index++)
        {
          result[index] = *sample / SampleScale;
          sample++;
        }
      }
      return result;
    }
    /// <summary>
    /// Averages each left-right pair, for example 1000 and 3000 give 2000 / 32767.
    /// </summary>
    public static unsafe double[] StereoBytesToDoubles(byte[] data)
    {
      double[] result = null;
      int count = data.Length / 4;
      result = new double[count];
      fixed (byte* bytes = data)
      {
        short* sample = (short *)bytes;
        for (int index = 0; index < count; index++)
        {
          double left = *sample; sample++;
          double right = *sample; sample++;
          result[index] = (left + right) / 2.0 / SampleScale;  // divide by 2;
        }
      }
      return result;
    }

    /// <summary>
    /// The caller allocates left and, for stereo, right with at least data.Length / 2 / channels
    /// entries; right is untouched for mono.
    /// </summary>
    public static unsafe void SplitChannels(byte[] data, int channels, ref double[] left, ref double[] right)
    {
      int count = data.Length / 2 / channels;
      fixed (byte* bytes = data)
      {
        short* sample = (short*)bytes;
        for (int index = 0; index < count; index++)
        {
          double leftValue = *sample; sample++;
          left[index] = leftValue / SampleScale;
          if (2 == channels)
          {
            double rightValue = *sample; sample++;
            right[index] = rightValue / SampleScale;
          }
        }
      }
    }

    /// <summary>
    /// Scales doubles back by 32767 and writes shorts into output. Mono writes left.Length samples,
    /// and the other branch writes left.Length / 2 interleaved pairs, so output must have room for
    /// that many bytes.
    /// </summary>
    public static unsafe void JoinChannels(ref double[] left, ref double[] right, int channels, ref byte[] output)
    {
      if (1 == channels)
      {
        int count = left.Length;
        fixed (byte* bytes = output)
        {
          short* sample = (short*)bytes;
          for (int index=0;index<count;index++)
          {
            *sample = (short)(left[index] * SampleScale); sample++;
          }
        }
      }
      else
      {
        int count = left.Length / 2;
        fixed (byte* bytes = output)
        {
          short* sample = (short*)bytes;
          for (int index=0;index<count;index++)
          {
            *sample = (short)(left[index] * SampleScale); sample++;
            *sample = (short)(right[index] * SampleScale); sample++;
          }
        }
      }
    }
    /// <summary>
    /// Square root of the mean square, for example [3, 4] gives sqrt(12.5), about 3.54; an empty
    /// array gives NaN.
    /// </summary>
    public static double Rms(double[] values)
    {
      int count = values.Length;

      double sum = 0;
      for (int index = 0; index < count; index++)
      {
        double value = values[index];
        double square = value * value;
        sum += square;
      }

      return System.Math.Sqrt(sum / count);
    }
    /// <summary>
    /// Passes magnitudes up to 0.7 unchanged, compresses 0.7 to 1 along a curve that reaches 0.85
    /// at 1, and fixes anything above 1 at 0.85, keeping the sign. For example 0.85 gives 0.7 +
    /// 0.15 / 1.25 = 0.82.
    /// </summary>
    public static double SoftClip(double value)
    {
      double knee = 0.7;
      double result = value;
      bool negative = false;
      if (value < 0)
      {
        value = -value;
        negative = true;
      }
      if (value < knee)
      {
        result = value;
      }
      if (value > knee)
      {
        result = knee + ((value - knee) / (1 + ((value - knee) / (1 - knee) * ((value - knee) / (1 - knee)))));
      }
      if (value > 1)
      {
        result = (knee + 1) / 2;
      }
      if (negative)
      {
        result = -result;
      }
      return result;
    }
    /// <summary>
    /// Matrix entries sit at row + 3 * column, as FitParabola fills them. The inverse is the
    /// adjugate divided by the determinant, and false is returned only when the determinant is
    /// exactly 0.
    /// </summary>
    public static bool Invert3x3(double[] matrix, double[] inverse)
    {
      double determinant = matrix[0] * (matrix[4] * matrix[8] - matrix[7] * matrix[5]) + matrix[3] * (matrix[7] * matrix[2] - matrix[1] * matrix[8]) + matrix[6] * (matrix[1] * matrix[5] - matrix[4] * matrix[2]);
      if (0 == determinant)
      {
        return false;
      }
      inverse[0] = (matrix[4] * matrix[8] - matrix[7] * matrix[5]) / determinant;
      inverse[3] = -(matrix[3] * matrix[8] - matrix[6] * matrix[5]) / determinant;
      inverse[6] = (matrix[3] * matrix[7] - matrix[6] * matrix[4]) / determinant;
      inverse[1] = -(matrix[1] * matrix[8] - matrix[7] * matrix[2]) / determinant;
      inverse[4] = (matrix[0] * matrix[8] - matrix[6] * matrix[2]) / determinant;
      inverse[7] = -(matrix[0] * matrix[7] - matrix[6] * matrix[1]) / determinant;
      inverse[2] = (matrix[1] * matrix[5] - matrix[4] * matrix[2]) / determinant;
      inverse[5] = -(matrix[0] * matrix[5] - matrix[3] * matrix[2]) / determinant;
      inverse[8] = (matrix[0] * matrix[4] - matrix[3] * matrix[1]) / determinant;
      return true;
    }

    /// <summary>
    /// Fits y = quadratic*x² + linear*x + constant through three points and returns the vertex. It
    /// returns 0 when fitted, 1 for a repeated x, 2 when the points lie on a line, and 3 when all y
    /// are equal (vertex at the first point) or the matrix is singular. For example (-1,1), (0,0),
    /// (1,1) gives quadratic 1 and vertex (0,0).
    /// </summary>
    public static int FitParabola(double x1, double y1, double x2, double y2, double x3, double y3, out double vertexX, out double vertexY, out double quadratic, out double linear, out double constant)
    {
      double[] matrix = new double[9];
      double[] inverse = new double[9];
      quadratic = 0; linear = 0; constant = 0;
      vertexX = 0; vertexY = 0;
      if (x1 == x2 || x2 == x3 || x3 == x1) return 1;
      if (y1 == y2 && y2 == y3 && y3 == y1)
      {
        vertexX = x1; vertexY = y1;
        return 3;
      }
      matrix[0] = 1; matrix[3] = x1; matrix[6] = x1 * x1;
      matrix[1] = 1; matrix[4] = x2; matrix[7] = x2 * x2;
      matrix[2] = 1; matrix[5] = x3; matrix[8] = x3 * x3;
      if (Invert3x3(matrix, inverse))
      {
        // Coefficients are the inverse matrix times the y vector.
        constant = inverse[0] * y1 + inverse[3] * y2 + inverse[6] * y3;
        linear = inverse[1] * y1 + inverse[4] * y2 + inverse[7] * y3;
        quadratic = inverse[2] * y1 + inverse[5] * y2 + inverse[8] * y3;
        if (quadratic == 0) return 2;
        vertexX = -linear / (2 * quadratic);
        vertexY = quadratic * vertexX * vertexX + linear * vertexX + constant;
        return 0;
      }
      return 3;
    }

    /// <summary>
    /// A peak is a bin strictly higher than the two bins on each side, so the first two and last
    /// two bins never qualify. Each peak's BinStart and BinEnd are then widened outward while
    /// magnitudes keep falling.
    /// </summary>
    public static List<PeakData> FindPeaks(double[] magnitudes, double binWidth)
    {
      List<PeakData> peaks = new List<PeakData>();
      for (int bin = 2; bin < magnitudes.Length - 2; bin++)
      {
        if (magnitudes[bin] > magnitudes[bin - 1] && magnitudes[bin] > magnitudes[bin + 1]
          && magnitudes[bin] > magnitudes[bin - 2] && magnitudes[bin] > magnitudes[bin + 2])
        {
          PeakData peak = new PeakData(bin);
          double magnitude = 0;
          peak.Frequency = InterpolatePeak(magnitudes, bin, binWidth, out magnitude);
          peak.Magnitude = magnitude;
          peaks.Add(peak);
        }
      }
      foreach (PeakData peak in peaks)
      {
        bool done = false;
        while (!done && peak.BinStart > 0)
        {
          int previous = peak.BinStart - 1;
          double current = magnitudes[peak.BinStart];
          double neighbour = magnitudes[previous];
          if (current > neighbour)
          {
            peak.BinStart = previous;
          }
          else
          {
            done = true;
          }
        }
        done = false;
        while (!done && peak.BinEnd < magnitudes.Length - 1)
        {
          int next = peak.BinEnd + 1;
          double current = magnitudes[peak.BinEnd];
          double neighbour = magnitudes[next];
          if (current > neighbour)
          {
            peak.BinEnd = next;
          }
          else
          {
            done = true;
          }
        }
      }
      return peaks;
    }
    /// <summary>
    /// Expresses both neighbours in decibels relative to the centre bin (centre 0 dB) and fits a
    /// parabola over their frequencies. The vertex gives the refined frequency and a magnitude
    /// scaled from the centre value. Both stay 0 when the fit doesn't return 0.
    /// </summary>
    private static double InterpolatePeak(double[] magnitudes, int bin, double binWidth, out double magnitude)
    {
      double frequency = 0;
      magnitude = 0;
      int lower = bin - 1;
      int upper = bin + 1;
      double peak = magnitudes[bin];
      double centerLevel = 0;
      double lowerLevel = System.Math.Log10(magnitudes[lower] / magnitudes[bin]) * 20.0;
      double upperLevel = System.Math.Log10(magnitudes[upper] / magnitudes[bin]) * 20.0;
      double centerFrequency = bin * binWidth;
      double lowerFrequency = lower * binWidth;
      double upperFrequency = upper * binWidth;
      double vertexFrequency;
      double vertexLevel;
      double quadratic;
      double linear;
      double constant;

      if (0 == FitParabola(lowerFrequency, lowerLevel, centerFrequency, centerLevel, upperFrequency, upperLevel, out vertexFrequency, out vertexLevel, out quadratic, out linear, out constant))
      {
        magnitude = System.Math.Pow(10.0, vertexLevel / 20.0) * peak;
        frequency = vertexFrequency;
      }
      return frequency;
    }

    /// <summary>
    /// Copies the morph settings from AppPreferences into a new HS and attaches input and output
    /// curves built from ten fixed band frequencies.
    /// </summary>
    public static HS CreateMorphParameters(float pitchShift, float timbreShift, float timbreStrength)
    {
      HS parameters = new HS();
      parameters.Shift = pitchShift;
      parameters.FrameSize = AppPreferences.Instance.FFTFrame;
      parameters.Stft = AppPreferences.Instance.STFT;
      parameters.Timbre = timbreShift;
      parameters.Envelope = timbreStrength;
      parameters.MorphThreshold = AppPreferences.Instance.UnvoicedThreshold;
      parameters.EchoCancel = AppPreferences.Instance.EchoCancel;
      parameters.NoiseReduction = AppPreferences.Instance.BackgroundThresholdVolume;
      parameters.NoiseReductionOn = AppPreferences.Instance.BackgroundCancellation;
      parameters.HumOn = AppPreferences.Instance.Huminator;
      parameters.HumFrequency = AppPreferences.Instance.HumFreq;
      parameters.ListenDelay = 0f;
      parameters.TimeDomain = true;
  
      int[] bandFrequencies = new int[BandCount];
      bandFrequencies[0] = 30;
      bandFrequencies[1] = 60;
      bandFrequencies[2] = 125;
      bandFrequencies[3] = 250;
      bandFrequencies[4] = 500;
      bandFrequencies[5] = 1000;
      bandFrequencies[6] = 2000;
      bandFrequencies[7] = 4000;
      bandFrequencies[8] = 8000;
      bandFrequencies[9] = 16000;

      // All gains are 0 dB, so both curves are flat at gain 1 across the bins they cover.
      int[] bandGains = new int[BandCount];

      parameters.InputCurveLength = AppPreferences.Instance.FFTFrame / 2;
      float[] inputCurve = BuildEqualizerCurve(
        bandFrequencies, bandGains, AppPreferences.Instance.FFTFrame, AppPreferences.Instance.SampleRate);
  
      parameters.InputCurve = inputCurve;
      parameters.OutputCurveLength = AppPreferences.Instance.FFTFrame / 2;
      float[] outputCurve = BuildEqualizerCurve(
        bandFrequencies, bandGains, AppPreferences.Instance.FFTFrame, AppPreferences.Instance.SampleRate);
      parameters.OutputCurve = outputCurve;
      return parameters;
    }
  }
}
