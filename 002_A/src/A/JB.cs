/*
 * Takes a track's raw sample file in the temp folder and either removes background noise from it,
 * scales its volume or puts a wave header in front of it. The same code also works out a bounded
 * timbre value for a pair of voice samples. NoiseReducer works in stages. Analyze measures each
 * window's RMS power and turns it into log power factors and per-window gains.
 * CalculateNoiseProfile builds mean and standard deviation spectra from the windows with a
 * positive factor. ReduceWindow then subtracts that profile from each window, either over the
 * whole file or over a byte array. All intermediate results live in AudioTrack's lists and arrays,
 * so analysis and profiling must run before any reduction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MorphGlue.FFT;

namespace A
{
    /// <summary>
    /// Each pass works in windows of WindowSamples samples per channel. The FFT sees the four most
    /// recent windows of a channel at once.
    /// </summary>
    public class NoiseReducer
    {
        /// <summary>
        /// The FFT length of 2048 and the 1024 bins in ReduceWindow are fixed numbers that only
        /// match when this stays 512. Example: stereo 16-bit gives 512 * 2 * 2 = 2048 bytes per
        /// window.
        /// </summary>
        public static int WindowSamples = 512; //window size is WindowSamples*4

        /// <summary>
        /// Each channel has its own sliding sample buffer, index 0 for left and 1 for right. Each
        /// buffer holds the last four windows, oldest first. Passes clear both buffers before they
        /// start, so earlier audio can't leak into the first spectra.
        /// </summary>
        private double[][] windows = new double[2][];
        private AudioTrack track;
        /// <summary>
        /// There is one transform per channel. Every pass initializes the ones it uses and releases
        /// them at the end.
        /// </summary>
        private FftTransform[] transforms = new FftTransform[2];
        /// <summary>
        /// cancelled is checked at the top of every loop. analyzed is set only when Analyze
        /// finishes without being cancelled.
        /// </summary>
        private bool cancelled, analyzed;

        public NoiseReducer(AudioTrack track)
        {
            this.track = track;
            this.windows[0] = new double[WindowSamples * 4];
            this.windows[1] = new double[WindowSamples * 4];
            Array.Clear(this.windows[0], 0, this.windows[0].Length);
            Array.Clear(this.windows[1], 0, this.windows[1].Length);
            this.transforms[0] = new FftTransform();
            this.transforms[1] = new FftTransform();
            this.cancelled = false;
        }
        public event ProgressMessageHandler ProgressChanged;

        public bool Analyzed { get => this.analyzed; set => this.analyzed = value; }

        /// <summary>
        /// Assigning any value, even false, sets the flag. Nothing in this class clears it again,
        /// so after a cancel every later loop in this instance stops at once.
        /// </summary>
        public bool Cancel { set { this.cancelled = true; } }

        private void OnProgress(int progress, string message) { ProgressChanged?.Invoke(progress, message); }
        /// <summary>
        /// Reads the track file window by window and records each window's RMS in WindowPowers. It
        /// maps each power onto a log scale between the quietest non-silent window and the loudest
        /// one, giving PowerFactors. From those it derives a gain of 0.2 or 1 per window in
        /// WindowGains, which ReduceWindow uses to choose how hard to subtract noise.
        /// </summary>
        public void Analyze(bool firstPass, float seconds)
        {
            // When seconds is zero or negative, this large default means the whole file is read.
            // Otherwise the limit is seconds of audio. Example: 2 s at 176400 bytes per second
            // gives 352800 bytes.
            long maxBytes = 10000000000;
            if (seconds > 0)
            {
                maxBytes = (long)(this.track.BytesPerSecond * seconds);
            }
            long bytesRead = 0;
            // Now, we open the event file and read each window
            using (FileStream FStream = new FileStream(Path.Combine(AppPreferences.Instance.TempFolder, this.track.TempFile), FileMode.Open, FileAccess.Read))
            {
                int Channels = this.track.Channels;
                int BitDepth = this.track.BitDepth;
                int WindowSize = WindowSamples * Channels * (BitDepth / 8);
                byte[] eArray = new Byte[WindowSize];
                Array.Clear(eArray, 0, WindowSize);
                // Clearing first means that a second call replaces the earlier results instead of
                // adding to them.
                track.WindowPowers.Clear();
                track.PowerFactors.Clear();
                track.WindowGains.Clear();
                track.TotalPower = 0;
                int count;
                double MIN;
                double MAX;
                // read the first data packet here
                for (count = FStream.Read(eArray, 0, WindowSize); count > 0 && bytesRead < maxBytes; count = FStream.Read(eArray, 0, WindowSize))
                {
                    // The loop header reads one window per pass. It stops at end of file, or once
                    // bytesRead has reached maxBytes before the next window is used. The window
                    // that crosses the limit is still counted.
                    if (this.cancelled == true)
                    {
                        break;
                    }
                    bytesRead += count;
                    double[] Wave = AudioTools.BytesToDoubles(eArray, Channels);
                    // One RMS value per window is both stored and summed. The sum becomes the mean
                    // power after the loop.
                    double LocalSpectrum = AudioTools.Rms(Wave);
                    track.WindowPowers.Add(LocalSpectrum);
                    track.TotalPower += LocalSpectrum;
                    // Keep track of the consecutive windows
                    for (int i = 0; i < WindowSamples * 3; i++)
                    {
                        // Shifts windows[0] down by one window and appends the first WindowSamples
                        // values of Wave. The buffer then holds the latest four windows in order.
                        windows[0][i] = windows[0][i + WindowSamples];
                    }
                    for (int i = 0; i < WindowSamples; i++)
                    {
                        windows[0][i + WindowSamples * 3] = Wave[i];
                    }
                    // Clearing the byte buffer makes a short final read leave zeros, not bytes
                    // from the previous window, beyond count.
                    Array.Clear(eArray, 0, WindowSize);
                }
                // Turns the summed RMS into the average window power.
                track.TotalPower /= track.WindowPowers.Count;
                // These starting values let the first real amplitude replace them. A value over
                // 1000000 would never become MIN.
                MIN = 1000000;
                MAX = 0;
                track.AveragePowerFactor = 0;
                if (this.cancelled == false)
                {
                    foreach (double AMP in track.WindowPowers)
                    {
                        if (this.cancelled == true)
                        {
                            break;
                        }
                        // Silent windows (RMS 0) are kept out of MIN, so a silent stretch can't
                        // pin the floor at zero.
                        if (AMP != 0 && AMP < MIN)
                        {
                            MIN = AMP;
                        }
                        if (AMP > MAX)
                        {
                            MAX = AMP;
                        }
                    }
                    foreach (double AMP in track.WindowPowers)
                    {
                        if (this.cancelled == true)
                        {
                            break;
                        }
                        // Silent windows, windows equal to MIN, and a track where every window has
                        // the same power all get factor 0. This avoids taking the log of zero and
                        // dividing by zero.
                        if (AMP == 0 || (AMP - MIN) == 0 || (MAX - MIN) == 0)
                        {
                            track.PowerFactors.Add(0);
                        }
                        else
                        {
                            // Scales the power to 0..10000 and takes its log. The loudest window
                            // gets 4, and windows just above MIN can go negative. Example: MIN
                            // 0.01, MAX 0.5, AMP 0.255 gives 0.245 / 0.49 * 10000 = 5000, so FCT ≈
                            // 3.699.
                            double FCT = Math.Log10((AMP - MIN) / (MAX - MIN) * 10000);
                            track.PowerFactors.Add(FCT);
                            track.AveragePowerFactor += FCT;
                        }
                    }
                    if (this.cancelled == false)
                    {
                        // The count includes the zero entries even though they added nothing to
                        // the sum, so silent windows pull the average down.
                        track.AveragePowerFactor /= track.PowerFactors.Count;
                        // The threshold never drops below 3, so only windows above one thousandth
                        // of the power range can be marked as loud.
                        if (track.AveragePowerFactor < 3)
                        {
                            track.AveragePowerFactor = 3;
                        }
                        // Windows at or above the average factor get gain 0.2 and all others get
                        // 1. ReduceWindow treats a gain of exactly 1 as a quiet window and
                        // subtracts noise four times harder there.
                        float PWR = 0.2f;
                        foreach (double FCT in track.PowerFactors)
                        {
                            if (this.cancelled == true)
                            {
                                break;
                            }
                            if (FCT >= track.AveragePowerFactor)
                            {
                                track.WindowGains.Add(PWR);
                            }
                            else
                            {
                                float PS = 1;
                                track.WindowGains.Add(PS);
                            }
                        }
                    }
                }
                FStream.Close();
            }
            // Analyzed is true only for a run that was not cancelled.
            this.Analyzed = this.cancelled == false;
        }
        /// <summary>
        /// Runs noise reduction on a byte array in memory. It doesn't analyze or profile anything,
        /// so MeanSpectrum, StdDevSpectrum and WindowGains must already be filled for this track.
        /// The result has the same length as data.
        /// </summary>
        public byte[] ReduceNoise(int level, byte[] data)
        {
            // Example: level 50 gives 0.25 and level 100 gives 1; see GetReductionFactor.
            float reduction = GetReductionFactor(level);
            byte[] result = new byte[data.Length];
            this.transforms[0].Initialize(2048, 4, this.track.BitDepth, this.track.Channels, this.track.SampleRate, FftWindow.Hann);
            bool initialized = this.transforms[1].Initialize(2048, 4, this.track.BitDepth, this.track.Channels, this.track.SampleRate, FftWindow.Hann);
            int channels = this.track.Channels;
            int bitDepth = this.track.BitDepth;
            // The chunk size matches the window size used by Analyze, so chunk n here lines up
            // with entry n in WindowGains.
            int windowBytes = WindowSamples * channels * (bitDepth / 8);
            Array.Clear(this.windows[0], 0, this.windows[0].Length);
            Array.Clear(this.windows[1], 0, this.windows[1].Length);
            int windowIndex = 0;
            byte[] buffer = new byte[windowBytes];
            double[] InputBufferDL = new Double[(buffer.Length / 2)];
            double[] InputBufferDR = new Double[(buffer.Length / 2)];
            byte[] OutputBuffer = new byte[windowBytes];
            int remaining = data.Length;
            int offset = 0;
            while (remaining > 0 && this.cancelled == false)
            {
                // For a short final chunk, only length bytes are copied in and out. The rest of
                // buffer still holds bytes from the previous chunk, and those bytes go through the
                // transform with it.
                int length = Math.Min(windowBytes, remaining);
                Array.Copy(data, offset, buffer, 0, length);
                AudioTools.SplitChannels(buffer, this.track.Channels, ref InputBufferDL, ref InputBufferDR);
                // windowIndex starts at 0 on every call, so the first chunk of data is always
                // paired with WindowGains[0].
                double[] WaveL = this.ReduceWindow(InputBufferDL, 0, reduction, windowIndex);
                double[] WaveR = this.ReduceWindow(InputBufferDR, 1, reduction, windowIndex);
                AudioTools.JoinChannels(ref WaveL, ref WaveR, track.Channels, ref OutputBuffer);
                Array.Copy(OutputBuffer, 0, result, offset, length);
                remaining = remaining - length;
                offset = offset + length;
                windowIndex++;
            }
            this.transforms[1].Release();
            this.transforms[0].Release();
            return result;
        }

        /// <summary>
        /// Runs noise reduction on the whole track file in place. It reanalyzes the full file,
        /// rebuilds the noise profile, then streams every window through ReduceWindow into a temp
        /// file. That temp file replaces the track file only if the run was not cancelled.
        /// </summary>
        public void ReduceNoise(int level)
        {
            // Make sure that the reduction is up to date
            float reduction = GetReductionFactor(level);
            // A negative seconds value makes Analyze cover the whole file. WindowGains then has
            // one entry for every window read below.
            this.Analyze(false, -1);


            // This must come after Analyze, because it ranks windows by the PowerFactors that
            // Analyze just produced.
            this.CalculateNoiseProfile();


            // CalculateNoiseProfile released transforms[0] when it finished, so both transforms
            // are initialized again here before the streaming loop.
            bool initialized = this.transforms[0].Initialize(2048, 4, this.track.BitDepth, this.track.Channels, this.track.SampleRate, FftWindow.Hann);
            this.transforms[1].Initialize(2048, 4, this.track.BitDepth, this.track.Channels, this.track.SampleRate, FftWindow.Hann);
            int channels = this.track.Channels;
            int bitDepth = this.track.BitDepth;
            int windowBytes = WindowSamples * channels * (bitDepth / 8);

            Array.Clear(this.windows[0], 0, this.windows[0].Length);
            Array.Clear(this.windows[1], 0, this.windows[1].Length);
            int windowIndex = 0;
            string EventPath = Path.Combine(AppPreferences.Instance.TempFolder, this.track.TempFile);
            using (FileStream FStream = new FileStream(EventPath, FileMode.Open, FileAccess.Read))
            {
                long FLength = FStream.Length;
                long BytesRead = 0;
                // GetTempFileName creates a unique empty file. FileMode.Create then truncates and
                // reuses it for the output.
                string TempFilePath = Path.GetTempFileName();
                using (FileStream FStreamOut = new FileStream(TempFilePath, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new Byte[windowBytes];
                    double[] InputBufferDL = new Double[buffer.Length / 2];
                    double[] InputBufferDR = new Double[buffer.Length / 2];
                    byte[] OutputBuffer = new Byte[windowBytes];
                    int i = FStream.Read(buffer, 0, windowBytes);
                    while (i > 0 && this.cancelled == false)
                    {
                        BytesRead += i;
                        // Maps this pass onto progress 30 to 90. Example: halfway through a
                        // 1000000-byte file, 500000 * 60 / 1000000 + 30 = 60.
                        int Prog = (int)((BytesRead * 60) / FLength) + 30;
                        this.OnProgress(Prog, SJ.MY(78891));
                        AudioTools.SplitChannels(buffer, this.track.Channels, ref InputBufferDL, ref InputBufferDR);
                        double[] WaveL = this.ReduceWindow(InputBufferDL, 0, reduction, windowIndex);
                        double[] WaveR = this.ReduceWindow(InputBufferDR, 1, reduction, windowIndex);
                        AudioTools.JoinChannels(ref WaveL, ref WaveR, track.Channels, ref OutputBuffer);
                        // Only i bytes are written, so the output file ends up the same length as
                        // the input.
                        FStreamOut.Write(OutputBuffer, 0, i);
                        windowIndex++;
                        i = FStream.Read(buffer, 0, windowBytes);
                    }
                    FStreamOut.Flush();
                    FStreamOut.Close();
                }
                FStream.Close();
                try
                {
                    // When cancelled, the track file is left as it was and only the temp file is
                    // deleted. Any failure in copying or deleting is swallowed.
                    if (this.cancelled == false) File.Copy(TempFilePath, EventPath, true);
                    File.Delete(TempFilePath);
                }
                catch
                {
                }
            }

            this.transforms[1].Release();
            this.transforms[0].Release();
        }

        /// <summary>
        /// Adds one window of a channel to that channel's four-window buffer, transforms the
        /// buffer, and scales down bins that look like noise. It then transforms back into a new
        /// array of wave.Length values. If wave is null it returns null. If anything inside throws,
        /// for example an index past the end of WindowGains, the catch swallows it; when that
        /// happens before Inverse runs, the returned array is all zeros.
        /// </summary>
        private double[] ReduceWindow(double[] wave, int channel, float reduction, int windowIndex)
        {
            double[] output = null;
            try
            {
                if (wave != null)
                {
                    // The spectrum array is twice the buffer length. The loop below reads it as
                    // interleaved pairs, with the real part at 2*bin and the imaginary part at
                    // 2*bin+1.
                    double[] spectrum = new double[this.windows[channel].Length * 2];
                    output = new double[wave.Length];
                    for (int i = 0; i < WindowSamples * 3; i++)
                    {
                        windows[channel][i] = windows[channel][i + WindowSamples];
                    }
                    for (int i = 0; i < WindowSamples; i++)
                    {
                        // New samples pass through SoftClip before they enter the buffer, so the
                        // transform sees the clipped values.
                        windows[channel][i + WindowSamples * 3] = AudioTools.SoftClip(wave[i]);
                    }
                    this.transforms[channel].Forward(this.windows[channel], spectrum);
                    // Only the first 1024 bins, half of the 2048 points, are changed.
                    for (int bin = 0; bin < 1024; bin++)
                    {
                        double re = spectrum[2 * bin];
                        double im = spectrum[2 * bin + 1];
                        // The magnitude is doubled so it is on the scale that is compared with
                        // MeanSpectrum and StdDevSpectrum.
                        double magnitude = 2 * Math.Sqrt(re * re + im * im);
                        if (magnitude > 0)
                        {
                            float factor = reduction * 0.5f;
                            // Quiet windows (gain 1 from Analyze) subtract twice the mean spectrum
                            // times reduction. Loud windows subtract half of it, so noise is
                            // removed more strongly where there is less signal to hide it.
                            if (this.track.WindowGains[windowIndex] == 1)
                            {
                                factor = reduction * 2f;
                            }
                            // Example: mean 10, reduction 1, loud window so factor 0.5, magnitude
                            // 12. Then reduced = 12 - 5 = 7 and gain ≈ 0.583. If the subtraction
                            // goes negative, the bin is zeroed.
                            double reduced = magnitude - this.track.MeanSpectrum[bin] * factor;
                            if (reduced < 0)
                            {
                                reduced = 0;
                            }
                            double gain = reduced / magnitude;
                            // Only bins below mean plus one standard deviation are scaled. With
                            // mean 10 and std 4, a bin at 12 is reduced while a bin at 15 passes
                            // unchanged as likely signal.
                            if (magnitude < this.track.MeanSpectrum[bin] + this.track.StdDevSpectrum[bin])
                            {
                                spectrum[bin * 2] *= gain;
                                spectrum[bin * 2 + 1] *= gain;
                            }
                        }
                    }
                    this.transforms[channel].Inverse(spectrum, output);
                }
            }
            catch (Exception)
            {
            }
            // The caller joins this array straight into the output bytes.
            return output;
        }

        /// <summary>
        /// Builds the track's noise profile from the PowerFactors that Analyze produced. Every
        /// window with a positive factor is collected in order of rising factor. Those windows are
        /// then averaged into MeanSpectrum and measured for spread into StdDevSpectrum.
        /// transforms[0] is initialized here and released at the end.
        /// </summary>
        public void CalculateNoiseProfile()
        {
            this.transforms[0].Initialize(2048, 4, this.track.BitDepth, this.track.Channels, this.track.SampleRate, FftWindow.Hann);
            this.OnProgress(0, SJ.MY(78940));
            // Keys are power factors and values are window indexes, so iteration visits windows
            // from lowest to highest factor.
            SortedDictionary<double, int> sortedWindows = new SortedDictionary<double, int>();
            int Prog = 0;
            int index = 0;
            while (index < this.track.PowerFactors.Count && this.cancelled == false)
            {
                double key = this.track.PowerFactors[index];
                // Equal factors are made unique by adding small steps. Example: three windows at
                // 2.5 become keys 2.5, 2.500001 and 2.500002.
                while (sortedWindows.ContainsKey(key))
                {
                    key += 0.000001;
                }
                // Zero or negative factors are never added. Silent windows, the quietest window
                // and those just above it stay out of the profile.
                if (key > 0)
                {
                    sortedWindows.Add(key, index);
                }
                // This stage reports progress 0 to 9.
                Prog = (index * 10) / this.track.PowerFactors.Count;
                this.OnProgress(Prog, SJ.MY(78940));
                index++;
            }
            // The order matters: CalculateStdDevSpectrum measures deviation from the MeanSpectrum
            // that the first call leaves behind.
            this.CalculateMeanSpectrum(ref sortedWindows);
            this.CalculateStdDevSpectrum(ref sortedWindows);
            this.transforms[0].Release();
        }

        /// <summary>
        /// Scales the volume of a byte array in memory, one window at a time, and returns a new
        /// array of the same length. The input array is not changed.
        /// </summary>
        public byte[] ApplyVolume(int volume, byte[] data)
        {
            // Volume is a percentage. Example: 80 gives 0.8 and 150 gives 1.5. Scale does no
            // clamping of its own.
            float factor = volume / 100f;
            byte[] result = new Byte[data.Length];

            int channels = this.track.Channels;
            int bitDepth = this.track.BitDepth;
            int windowBytes = WindowSamples * channels * (bitDepth / 8);
            byte[] InputBuffer = new Byte[windowBytes];
            double[] InputBufferDL = new Double[InputBuffer.Length / 2];
            double[] InputBufferDR = new Double[InputBuffer.Length / 2];
            byte[] OutputBuffer = new Byte[windowBytes];
            int remaining = data.Length;
            int offset = 0;
            while (remaining > 0 && this.cancelled == false)
            {
                int length = Math.Min(windowBytes, remaining);
                Array.Copy(data, offset, InputBuffer, 0, length);
                AudioTools.SplitChannels(InputBuffer, this.track.Channels, ref InputBufferDL, ref InputBufferDR);
                double[] WaveL = this.Scale(InputBufferDL, factor);
                double[] WaveR = this.Scale(InputBufferDR, factor);
                AudioTools.JoinChannels(ref WaveL, ref WaveR, track.Channels, ref OutputBuffer);
                Array.Copy(OutputBuffer, 0, result, offset, length);
                remaining = remaining - length;
                offset = offset + length;
            }
            return result;
        }
        /// <summary>
        /// Scales the volume of the whole track file, using the same temp-file replacement as the
        /// file-based ReduceNoise. It reports progress 90 to 100.
        /// </summary>
        public void ApplyVolume(int volume)
        {
            float factor = volume / 100f;

            int channels = this.track.Channels;
            int bitDepth = this.track.BitDepth;
            int windowBytes = WindowSamples * channels * (bitDepth / 8);

            string EventPath = Path.Combine(AppPreferences.Instance.TempFolder, this.track.TempFile);

            int Prog = 90;
            this.OnProgress(Prog, SJ.MY(78997));

            using (FileStream FStream = new FileStream(EventPath, FileMode.Open, FileAccess.Read))
            {
                long FLength = FStream.Length;
                long BytesRead = 0;
                string TempFilePath = Path.GetTempFileName();
                using (FileStream FStreamOut = new FileStream(TempFilePath, FileMode.Create, FileAccess.Write))
                {

                    byte[] buffer = new Byte[windowBytes];
                    byte[] OutputBuffer = new Byte[windowBytes];
                    double[] InputBufferDL = new Double[buffer.Length / 2];
                    double[] InputBufferDR = new Double[buffer.Length / 2];
                    int i = FStream.Read(buffer, 0, windowBytes);
                    while (i > 0 && this.cancelled == false)
                    {
                        BytesRead += i;
                        // Example: a quarter of the way through gives 10 / 4 + 90 = 92 after
                        // integer division.
                        Prog = (int)((BytesRead * 10) / FLength) + 90;
                        this.OnProgress(Prog, SJ.MY(78997));
                        AudioTools.SplitChannels(buffer, this.track.Channels, ref InputBufferDL, ref InputBufferDR);
                        double[] WaveL = this.Scale(InputBufferDL, factor);
                        double[] WaveR = this.Scale(InputBufferDR, factor);
                        AudioTools.JoinChannels(ref WaveL, ref WaveR, track.Channels, ref OutputBuffer);
                        FStreamOut.Write(OutputBuffer, 0, i);
                        i = FStream.Read(buffer, 0, windowBytes);
                    }
                    Prog = 100;
                    this.OnProgress(Prog, SJ.MY(78997));
                    FStreamOut.Flush();
                    FStreamOut.Close();
                }
                FStream.Close();
                try
                {
                    if (this.cancelled == false) File.Copy(TempFilePath, EventPath, true);
                    File.Delete(TempFilePath);
                }
                catch
                {
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Put a wave header in front of the sound data
        /////////////////////////////////////////////////////////////////////////////////////////////////////////
        public void AddWaveHeader(int channelCount)
        {
            // A positive channelCount overrides the track's channel count for both the header and
            // the read size. Zero or a negative value keeps the track's own count.
            int channels = this.track.Channels;
            if (channelCount > 0)
            {
                channels = channelCount;
            }
            int bitDepth = this.track.BitDepth;
            int windowBytes = WindowSamples * channels * (bitDepth / 8);

            string EventPath = Path.Combine(AppPreferences.Instance.TempFolder, this.track.TempFile);

            int Prog = 90;
            this.OnProgress(Prog, SJ.MY(79054));

            using (FileStream FStream = new FileStream(EventPath, FileMode.Open, FileAccess.Read))
            {
                long FLength = FStream.Length;
                long BytesRead = 0;
                string TempFilePath = Path.GetTempFileName();
                using (FileStream FStreamOut = new FileStream(TempFilePath, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new Byte[windowBytes];


                    // The header is built from the file's length before the header is added, so it
                    // describes exactly the bytes copied after it. The length is cast to int.
                    byte[] header = SoundCache.Instance.CreateWaveHeader((int)FLength, this.track.SampleRate, (short)channels, (short)bitDepth);
                    FStreamOut.Write(header, 0, header.Length);


                    int i = FStream.Read(buffer, 0, windowBytes);

                    while (i > 0 && this.cancelled == false)
                    {
                        BytesRead += i;
                        Prog = (int)((BytesRead * 10) / FLength) + 90;
                        this.OnProgress(Prog, SJ.MY(79054));

                        // Data bytes are copied unchanged after the header, and the result
                        // replaces the track file unless the run was cancelled.
                        FStreamOut.Write(buffer, 0, i);
                        i = FStream.Read(buffer, 0, windowBytes);
                    }
                    Prog = 100;
                    this.OnProgress(Prog, SJ.MY(79054));
                    FStreamOut.Flush();
                    FStreamOut.Close();
                }
                FStream.Close();
                try
                {
                    if (this.cancelled == false) File.Copy(TempFilePath, EventPath, true);
                    File.Delete(TempFilePath);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Returns a new array, so the split-channel buffers the caller reuses are left untouched.
        /// </summary>
        private double[] Scale(double[] wave, float factor)
        {
            double[] result = new Double[wave.Length];
            for (int i = 0; i < wave.Length; i++)
            {
                result[i] = wave[i] * factor;
            }
            return result;
        }
        /// <summary>
        /// For each window in the profile set, it joins that window with the one before and the two
        /// after into a 2048-point frame. It transforms the frame and adds the OR output to
        /// MeanSpectrum, then divides by the number of windows.
        /// </summary>
        private void CalculateMeanSpectrum(ref SortedDictionary<double, int> sortedWindows)
        {

            int channels = this.track.Channels;
            int bitDepth = this.track.BitDepth;
            int windowBytes = WindowSamples * channels * (bitDepth / 8);
            String localFilename = Path.Combine(AppPreferences.Instance.TempFolder, this.track.TempFile);
            // Clearing MeanSpectrum first lets the accumulation below start from zero on every
            // rebuild.
            Array.Clear(this.track.MeanSpectrum, 0, this.track.MeanSpectrum.Length);
            using (FileStream FStream = new FileStream(localFilename, FileMode.Open, FileAccess.Read))
            {
                int Prog = 0;
                // Now, we open the event file and read each window

                int loopi = 0;
                int loopl = sortedWindows.Count;
                foreach (KeyValuePair<double, int> kvp in sortedWindows)
                {
                    if (this.cancelled == true)
                    {
                        break;
                    }
                    double Sum = kvp.Key;
                    int DiminishingArea = kvp.Value;
                    // The frame covers windows index-1 through index+2, four in all, which is the
                    // same span as the sliding buffer in ReduceWindow.
                    int SamplePos1 = DiminishingArea - 1, SamplePos2 = DiminishingArea + 2;

                    double[] W = new double[WindowSamples * 4];
                    byte[] readBuffer = new byte[windowBytes];
                    int ri = 0;
                    for (int i = SamplePos1; i <= SamplePos2; i++)
                    {
                        int SamplePos = i;
                        // Indexes outside the range wrap around to the other end. Example: with
                        // 100 windows, index 0 reads 99, 0, 1, 2, and index 99 reads 98, 99, 0, 1.
                        if (SamplePos < 0)
                        {
                            SamplePos = track.WindowPowers.Count + SamplePos;

                        }
                        if (SamplePos >= track.WindowPowers.Count)
                        {
                            SamplePos -= track.WindowPowers.Count;
                        }
                        int FindPosition = SamplePos * windowBytes;
                        long y = FStream.Seek(FindPosition, SeekOrigin.Begin);
                        int x = FStream.Read(readBuffer, 0, windowBytes);
                        double[] DWave = AudioTools.BytesToDoubles(readBuffer, channels);
                        for (int k = 0; k < DWave.Length; k++)
                        {
                            // Window number ri of the four goes into quarter ri of W.
                            W[k + WindowSamples * ri] = DWave[k];
                        }
                        ri++;
                    }

                    double[] OR = new Double[2048];
                    double[] OI = new Double[2048];

                    // Only the OR output is added up. OI is thrown away.
                    this.transforms[0].Transform(W, OR, OI);

                    for (int i = 0; i < OR.Length; i++)
                    {
                        this.track.MeanSpectrum[i] += OR[i];
                    }
                    loopi++;
                    Prog = ((loopi * 10) / loopl) + 10;
                    this.OnProgress(Prog, SJ.MY(79081));
                }
                for (int AMP = 0; AMP < this.track.MeanSpectrum.Length; AMP++)
                {
                    // Each bin ends up as the average over all the windows that were visited.
                    this.track.MeanSpectrum[AMP] /= sortedWindows.Count;
                }
                FStream.Close();
            }
        }
        /// <summary>
        /// Computes the population standard deviation of the OR output per bin, over the same
        /// four-window frames and wrap-around rule as CalculateMeanSpectrum. It depends on
        /// MeanSpectrum already being filled.
        /// </summary>
        void CalculateStdDevSpectrum(ref SortedDictionary<double, int> sortedWindows)
        {

            // Calculate the StdDevs across the windows
            int channels = this.track.Channels;
            int bitDepth = this.track.BitDepth;
            int windowBytes = WindowSamples * channels * (bitDepth / 8);
            String localFilename = Path.Combine(AppPreferences.Instance.TempFolder, this.track.TempFile);
            using (FileStream FStream = new FileStream(localFilename, FileMode.Open, FileAccess.Read))
            {
                double[] Sum2 = new Double[2048];
                int Prog = 0;

                int loopi = 0;
                int loopl = sortedWindows.Count;
                foreach (KeyValuePair<double, int> kvp in sortedWindows)
                {
                    if (this.cancelled == true)
                    {
                        break;
                    }
                    double Sum = kvp.Key;
                    int DiminishingArea = kvp.Value;
                    int SamplePos1 = DiminishingArea - 1, SamplePos2 = DiminishingArea + 2;

                    double[] W = new double[WindowSamples * 4];
                    byte[] readBuffer = new byte[windowBytes];
                    int ri = 0;
                    for (int i = SamplePos1; i <= SamplePos2; i++)
                    {
                        int SamplePos = i;
                        if (SamplePos < 0)
                        {
                            SamplePos = track.WindowPowers.Count + SamplePos;
                        }
                        if (SamplePos >= track.WindowPowers.Count)
                        {
                            SamplePos -= track.WindowPowers.Count;
                        }
                        int FindPosition = SamplePos * windowBytes;
                        FStream.Seek(FindPosition, SeekOrigin.Begin);
                        int x = FStream.Read(readBuffer, 0, windowBytes);
                        double[] DWave = AudioTools.BytesToDoubles(readBuffer, channels);
                        for (int k = 0; k < DWave.Length; k++)
                        {
                            W[k + WindowSamples * ri] = DWave[k];
                        }
                        ri++;
                    }

                    double[] OR = new Double[2048];
                    double[] OI = new Double[2048];

                    this.transforms[0].Transform(W, OR, OI);
                    double SqrtTemp;
                    for (int i = 0; i < OR.Length; i++)
                    {
                        // Each bin's deviation is measured from the mean computed just before and
                        // then squared.
                        SqrtTemp = OR[i] - this.track.MeanSpectrum[i];
                        Sum2[i] += SqrtTemp * SqrtTemp;
                    }
                    // loopi is used before it is incremented, so this stage reports 20 to 29.
                    Prog = ((loopi * 10) / loopl) + 20;
                    this.OnProgress(Prog, SJ.MY(79136));
                    loopi++;
                }
                for (int AMP = 0; AMP < Sum2.Length; AMP++)
                {
                    // Dividing by the count, not count minus one, gives the population standard
                    // deviation. Example: values 2 and 4 with mean 3 give sqrt(2 / 2) = 1.
                    this.track.StdDevSpectrum[AMP] = Math.Sqrt(Sum2[AMP] / sortedWindows.Count);
                }
                FStream.Close();
            }
        }

        /// <summary>
        /// Maps a strength level to a reduction factor in 0..1 as (level / 20)² / 25. Example:
        /// level 50 gives 6.25 / 25 = 0.25, level 100 gives 1, and level 120 (36 / 25) is clamped
        /// to 1. Because the level is squared, a negative level gives the same result as its
        /// positive value.
        /// </summary>
        float GetReductionFactor(int level)
        {
            float factor = 0;
            double powFact = Math.Pow((double)level / 20, 2.0);
            factor = (float)Math.Max(0, Math.Min(1, powFact / 25));
            return factor;
        }
    }
    /// <summary>
    /// Holds a track's file paths, its sample format and user settings, plus the analysis results
    /// that NoiseReducer writes.
    /// </summary>
    public class AudioTrack
    {
        private Guid id;
        private string name;
        private string filePath;
        private string filename;
        private string tempFile;
        private int channels;
        private int sampleRate;
        private int bitDepth;
        private bool noiseReduction;
        private int noiseReductionStrength;
        private int audioVolume;
        private bool preNRVolume;
        /// <summary>
        /// The lists and spectra below are created once per track and changed in place by
        /// NoiseReducer. Their getters hand out the live instances.
        /// </summary>
        private List<double> windowPowers = new List<double>();
        private double totalPower = 0;
        private List<double> powerFactors = new List<double>();
        private double averagePowerFactor = 0;
        private List<float> windowGains = new List<float>();
        /// <summary>
        /// 2048 values per spectrum matches the transform output that CalculateMeanSpectrum and
        /// CalculateStdDevSpectrum fill bin for bin.
        /// </summary>
        private double[] meanSpectrum = new double[2048];
        private double[] stdDevSpectrum = new Double[2048];
        public AudioTrack(string path)
        {
            this.ID = Guid.NewGuid();
            this.FilePath = path;
            // Each track gets its own temp file name. NoiseReducer combines it with the temp
            // folder to find the file it rewrites.
            this.TempFile = AppPreferences.Instance.NewTempFileName();

            FileInfo FI = new FileInfo(path);
            string EXT = FI.Extension;
            // Replace removes every copy of the extension text, not only the last one. Example:
            // "a.wav" gives "a", but "b.wav.wav" also gives "b".
            this.Name = FI.Name.Replace(EXT, string.Empty);
            this.Filename = FI.Name;

            // The format starts out as 16-bit stereo at 44100 Hz, with volume 100 and noise
            // reduction off.
            this.Channels = 2;
            this.SampleRate = 44100;
            this.BitDepth = 16;
            this.NoiseReduction = false;
            this.NoiseReductionStrength = 0;
            this.AudioVolume = 100;

        }
        public Guid ID
        {
            get => this.id;
            set => this.id = value;
        }

        public string Name
        {
            get => this.name;
            set => this.name = value;
        }

        public string FilePath
        {
            get => this.filePath;
            set => this.filePath = value;
        }

        public string Filename
        {
            get => this.filename;
            set => this.filename = value;
        }

        public string TempFile
        {
            get => this.tempFile;
            set => this.tempFile = value;
        }

        public int Channels
        {
            get => this.channels;
            set => this.channels = value;
        }

        public int SampleRate
        {
            get => this.sampleRate;
            set => this.sampleRate = value;
        }

        public int BitDepth
        {
            get => this.bitDepth;
            set => this.bitDepth = value;
        }
        /// <summary>
        /// Example: the defaults give 44100 * 2 * 2 = 176400 bytes per second. BitDepth / 8 is
        /// integer division.
        /// </summary>
        public int BytesPerSecond { get { return this.SampleRate * this.Channels * (this.BitDepth / 8); } }

        public bool NoiseReduction
        {
            get => this.noiseReduction;
            set => this.noiseReduction = value;
        }

        public int NoiseReductionStrength
        {
            get => this.noiseReductionStrength;
            set => this.noiseReductionStrength = value;
        }

        public int AudioVolume
        {
            get => this.audioVolume;
            set => this.audioVolume = value;
        }
        public bool PreNRVolume
        {
            get => this.preNRVolume;
            set => this.preNRVolume = value;
        }


        public List<double> WindowPowers { get { return this.windowPowers; } }
        public double TotalPower { get { return this.totalPower; } set { this.totalPower = value; } }
        public List<double> PowerFactors { get { return this.powerFactors; } }
        public double AveragePowerFactor { get { return this.averagePowerFactor; } set { this.averagePowerFactor = value; } }


        public List<float> WindowGains { get { return this.windowGains; } }


        public double[] MeanSpectrum { get { return this.meanSpectrum; } }
        public double[] StdDevSpectrum { get { return this.stdDevSpectrum; } }
        public override string ToString()
        {
            return this.Name;
        }
    }
    /// <summary>
    /// Computes TimbreResult from the target and source samples of a ComparePreset, using the ratio
    /// of their fundamental frequencies weighted by their spectra's weighted frequencies.
    /// </summary>
    public class TimbreCalculator
    {
        float timbreResult = 0;
        ComparePreset morph;
        AY processor;
        int bitDepth = 16;
        int channels = 1;
        int sampleRate = 44100;
        public TimbreCalculator(ComparePreset morph, int sampleRate, int bitDepth, int channels)
        {
            this.morph = morph;
            this.sampleRate = sampleRate;
            this.bitDepth = bitDepth;
            this.channels = channels;
            processor = new AY();
            this.TimbreResult = 0;
        }

        public float TimbreResult { get => this.timbreResult; set => this.timbreResult = value; }

        /// <summary>
        /// The result is reset to 0 first and only set when both samples exist and both fundamental
        /// frequencies are positive. Any exception leaves whatever value was set before it.
        /// </summary>
        public void Calculate()
        {
            this.TimbreResult = 0;
            try
            {
                VoiceSample GA = morph.TargetItem;
                VoiceSample GB = morph.SourceItem;

                if (GA != null)
                {
                    if (GB != null)
                    {
                        if (GA.FundamentalFrequency > 0)
                        {
                            if (GB.FundamentalFrequency > 0)
                            {
                                // A ratio above 1 means the target's fundamental frequency is
                                // higher than the source's.
                                float RTY = (float)(GA.FundamentalFrequency / GB.FundamentalFrequency);

                                byte[] theDataFromA = null;
                                // Only the largest peak area of each sample is read and analyzed.
                                if (GA.PeakAreaList.Count > 0)
                                {
                                    theDataFromA = GA.ReadBytes(GA.LargestPeakArea.MaxAreaFileStartIndex, GA.LargestPeakArea.MaxAreaFileStopIndex);
                                }
                                FftAnalysis spectrumA = FftAnalysis.FromAudio(theDataFromA, 0);
                                spectrumA.Name = SJ.MY(79193);
                                double spectrumA_magnitude = spectrumA.GetWeightedFrequency();

                                byte[] theDataFromB = null;
                                if (GB.PeakAreaList.Count > 0)
                                {
                                    theDataFromB = GB.ReadBytes(GB.LargestPeakArea.MaxAreaFileStartIndex, GB.LargestPeakArea.MaxAreaFileStopIndex);
                                }
                                FftAnalysis spectrumB = FftAnalysis.FromAudio(theDataFromB, 0);

                                spectrumB.Name = SJ.MY(79206);
                                double spectrumB_magnitude = spectrumB.GetWeightedFrequency();


                                Size A_size = spectrumA.GetDataSize();
                                Size B_size = spectrumB.GetDataSize();
                                int width = Math.Min(A_size.Width, B_size.Width), height = Math.Min(A_size.Height, B_size.Height);


                                // The source bytes are copied before processor.Process runs on
                                // them, so theDataFromB keeps the original bytes. If the source
                                // has no peak areas, theDataFromB is null, this line throws, and
                                // TimbreResult stays 0.
                                byte[] maxLineagesData = new byte[theDataFromB.Length];
                                float ChannelMixBias = 0;
                                Array.Copy(theDataFromB, maxLineagesData, maxLineagesData.Length);

                                HS AddDel = AudioTools.CreateMorphParameters(RTY, ChannelMixBias, 1);
                                bool ExagerateHarmonics = processor.Process(maxLineagesData, maxLineagesData.Length, AddDel, sampleRate, this.bitDepth, this.channels);

                                processor.Flush();
                                processor.Reset();

                                int WindowSize = VoiceSample.BlockSize * VoiceSample.Channels * (VoiceSample.BitsPerSample / 8);
                                FftAnalysis spectrumMixed = FftAnalysis.FromAudio(maxLineagesData, WindowSize);
                                spectrumMixed.Name = SJ.MY(79233);
                                double LowestMagnitudeDD = spectrumMixed.GetWeightedFrequency();

                                // Determine the TimbreResult based on the fundamental frequencies at peak magnitude
                                // Less/Greater than 1.0 indicate that the data portion should be lightened/darkened,
                                if (RTY < 1)
                                {
                                    // Below 1 the result is negative, at a quarter of the inverse
                                    // ratio's excess, with a floor of -0.6. Example: a ratio of
                                    // 0.8 gives rh = 0.25 and -0.0625. A ratio of 0.25 gives
                                    // -0.75, which becomes -0.6.
                                    float rh = (1 / RTY - 1);
                                    TimbreResult = (-rh / 4);
                                    TimbreResult = Math.Max(-.6f, TimbreResult);

                                    if (spectrumB_magnitude > 0 && spectrumA_magnitude > 0)
                                    {
                                        // Multiplying by the source-to-target weighted frequency
                                        // ratio can push the value past -0.6. The final clamp
                                        // below catches that.
                                        float magnitudeRatio = (float)(spectrumB_magnitude / spectrumA_magnitude);
                                        TimbreResult = TimbreResult * magnitudeRatio;
                                    }
                                }
                                else if (RTY > 1)
                                {
                                    // From 0.0 to 0.4
                                    TimbreResult = ((RTY - 1) / 8);
                                    // Above 1 the result is an eighth of the excess, capped at
                                    // 0.4. Example: a ratio of 2 gives 0.125, and a ratio of 5
                                    // gives 0.5, which becomes 0.4.
                                    TimbreResult = Math.Min(.4f, TimbreResult);

                                    if (spectrumB_magnitude > 0 && spectrumA_magnitude > 0)
                                    {
                                        float tr = (float)(spectrumB_magnitude / spectrumA_magnitude);
                                        TimbreResult *= tr;
                                    }
                                }
                                else
                                {
                                    TimbreResult = 0;
                                }

                                // Out of range?
                                if (this.TimbreResult < -1)
                                {
                                    // The final result is clamped to -1..0.5 after the magnitude
                                    // weighting. Example: -0.6 * 2 = -1.2 becomes -1.
                                    this.TimbreResult = -1;
                                }

                                if (this.TimbreResult > .5)
                                {
                                    this.TimbreResult = .5f;
                                }

                                // NAN
                                if (float.IsNaN(this.TimbreResult))
                                {
                                    // A NaN result, for instance from an infinite or undefined
                                    // ratio, is reported as 0.
                                    this.TimbreResult = 0;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
    /// <summary>
    /// NN passes false to Dlg.UN without computing anything. UN runs the timbre calculation first
    /// and then passes true.
    /// </summary>
    class TimbreWorker : LL
    {
        TimbreCalculator calculator;
        public TimbreWorker(TimbreCalculator calculator)
        {
            this.calculator = calculator;
        }
        public override void NN()
        {
            Dlg.UN(false);
        }
        public override void UN()
        {
            calculator.Calculate();
            Dlg.UN(true);
        }
    }
    /// <summary>
    /// Holds the span of one peak area twice: once as window indexes and once as file positions.
    /// TimbreCalculator uses the file positions to pick which bytes to read.
    /// </summary>
    public class PeakArea
    {
        public PeakArea()
        {
            // The constructor replaces the field's starting value of 0 with double.MinValue, so
            // any real magnitude compared against it is larger.
            MaxMagnitude = double.MinValue;
        }

        public int MaxAreaStartIndex { get => maxAreaStartIndex; set => maxAreaStartIndex = value; }
        public int MaxAreaStopIndex { get => maxAreaStopIndex; set => maxAreaStopIndex = value; }
        public int IndexTotal { get => indexTotal; set => indexTotal = value; }
        public long MaxAreaFileStartIndex { get => maxAreaFileStartIndex; set => maxAreaFileStartIndex = value; }
        public long MaxAreaFileStopIndex { get => maxAreaFileStopIndex; set => maxAreaFileStopIndex = value; }

        private int maxAreaStartIndex = 0;
        private int maxAreaStopIndex = 0;
        private int indexTotal = 0;
        private long maxAreaFileStartIndex = 0;
        private long maxAreaFileStopIndex = 0;
        private double maxMagnitude = 0;
        public double MaxMagnitude { get => maxMagnitude; set => maxMagnitude = value; }
    }
    /// <summary>
    /// Groups peaks into one lineage and keeps running statistics of their magnitudes and
    /// frequencies.
    /// </summary>
    public class Lineage
    {
        RunningStatistics magnitudes;
        RunningStatistics frequencies;
        public List<PeakData> Peaks = new List<PeakData>();
        int index = -1;
        public Lineage(int index)
        {
            magnitudes = new RunningStatistics();
            frequencies = new RunningStatistics();
            this.index = index;
        }
        /// <summary>
        /// The peak is stamped with the lineageIndex passed in, and its values are added to both
        /// statistics before it is stored.
        /// </summary>
        public void Add(PeakData peak, int lineageIndex)
        {
            this.magnitudes.Add(peak.Magnitude);
            this.frequencies.Add(peak.Frequency);
            peak.LineageIndex = lineageIndex;
            this.Peaks.Add(peak);
        }
        public override string ToString()
        {
            // Formats frequency mean and standard deviation, magnitude mean and peak count with
            // the format string that SJ.MY(79260) returns.
            return string.Format(SJ.MY(79260), frequencies.Mean, frequencies.StandardDeviation, this.magnitudes.Mean, this.Peaks.Count);
        }
    }
}
