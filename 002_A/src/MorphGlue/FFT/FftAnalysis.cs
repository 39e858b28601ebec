/*
 * Turns raw audio bytes into a sequence of FFT magnitude frames and groups spectral peaks across
 * frames into lineages. FromAudio slides a four-block window forward one block at a time,
 * transforms it and feeds each magnitude array to AddData. AddData stores the first quarter of
 * that array, tracks the largest value, and keeps up to twenty of the strongest peaks. Each kept
 * peak is attached to the nearest existing lineage or starts a new one. GetWeightedFrequency
 * reduces the lineages to one magnitude-weighted frequency, GetDataSize and GetScaledData expose
 * the stored frames resampled to a target size, and Clear resets all of this state so the instance
 * can be reused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using A;

namespace MorphGlue.FFT
{
    public class FftAnalysis
    {
        private int _sampleRate;
        private int _chunkSize;
        private double _interval;
        private string _name;

        /// <summary>
        /// One entry per AddData call; GetDataSize and GetScaledData take the width from the entry
        /// count and the height from the first entry's length, so all entries are expected to have
        /// equal length.
        /// </summary>
        private List<double[]> _dataPoints = new List<double[]>();
        /// <summary>
        /// Advanced only when FindPeaks returned at least one peak, so lineage frame numbers skip
        /// calls that found nothing rather than matching positions in the stored frame list.
        /// </summary>
        private int _frameIndex;
        public List<Lineage> Lineages = new List<Lineage>();
        private bool _logMode;
        /// <summary>
        /// Starts at zero, so inputs that are all negative never raise it.
        /// </summary>
        private double _maxMagnitude;
        public FftAnalysis(int sampleRate, int chunkSize, double interval)
        {
            this._sampleRate = sampleRate;
            this._chunkSize = chunkSize;
            this._interval = interval;
            MaxMagnitude = 0;
            this._frameIndex = 0;
        }

        // object properties
        public string Name { get => _name; set => _name = value; }

        // linear or logrithmic scale for magnitudes, default is linear
        private bool LogMode { get => _logMode; set => _logMode = value; }

        // maximum magnitude in the data
        public double MaxMagnitude { get => _maxMagnitude; set => _maxMagnitude = value; }

        // FUNCTIONS
        public void Clear()
        {
            _dataPoints.Clear();
            Lineages.Clear();
            _frameIndex = 0;
            MaxMagnitude = 0;
        }

        public void AddData(double[] data)
        {
            // Only the first quarter of the input is kept; for example 4096 input values give 1024
            // stored magnitudes.
            double[] magnitudes = new double[data.Length / 4];
            for (int i = 0; i < magnitudes.Length; i++)
            {
                double value = data[i];
                // In log mode only the value compared against MaxMagnitude is the logarithm; the
                // value stored below is the raw input.
                if (LogMode)
                {
                    value = Math.Log(value);
                }
                if (value > MaxMagnitude)
                {
                    MaxMagnitude = value;
                }
                magnitudes[i] = data[i];
            }
            // For example a 44100 Hz rate with 2048 input values gives 44100 / 2048 / 2, about
            // 10.77 Hz per value.
            double binSize = (double)_sampleRate / data.Length / 2;
            // binSize -> frequency size(Hz) of one data point 

            List<PeakData> peaks = AudioTools.FindPeaks(data, binSize);
            if (peaks.Count > 0)
            {
                // Removal stops at the first peak of 60 Hz or more, so only low peaks at the front
                // of the list are dropped.
                while (peaks.Count > 0 && peaks[0].Frequency < 60) { peaks.RemoveAt(0); }
                if (peaks.Count > 0)
                {
                    // Stronger peaks are visited first in the matching loops below, so they claim
                    // the nearest lineages before weaker ones.
                    PeakData[] strongest = peaks.OrderByDescending(p => p.Magnitude).Take(20).ToArray();
                    PeakData[] byFrequency = strongest.OrderBy(p => p.Frequency).ToArray();

                    // The smallest gap between frequency-neighbouring strong peaks becomes the
                    // matching tolerance; peaks at 100, 180 and 250 Hz give gaps of 80 and 70, so
                    // the tolerance is 70. With a single peak it stays double.MaxValue and any
                    // lineage is close enough.
                    double minDistance = double.MaxValue;
                    double lastFrequency = double.MinValue;
                    foreach (PeakData peak in byFrequency)
                    {
                        if (lastFrequency != double.MinValue)
                        {
                            double distance = (peak.Frequency - lastFrequency);
                            if (distance < minDistance) { minDistance = distance; }
                        }
                        lastFrequency = peak.Frequency;
                    }

                    // Each peak with magnitude above 1 joins the lineage whose latest peak is
                    // nearest in frequency, if that gap is strictly below the tolerance. A lineage
                    // ending at 200 Hz takes a 205 Hz peak when the tolerance is 70. Because the
                    // comparison uses the latest peak, a peak appended earlier in this loop
                    // becomes the reference for later peaks of the same frame.
                    if (Lineages.Count > 0)
                    {
                        foreach (PeakData peak in strongest)
                        {
                            if (peak.Magnitude > 1)
                            {
                                bool added = false;
                                double closestDistance = double.MaxValue;
                                Lineage closest = null;
                                foreach (Lineage lineage in Lineages)
                                {
                                    double distance = Math.Abs(lineage.Peaks.Last().Frequency - peak.Frequency);
                                    if (distance < closestDistance)
                                    {
                                        closestDistance = distance;
                                        closest = lineage;
                                    }
                                }
                                if (closest != null)
                                {
                                    if (closestDistance < minDistance)
                                    {
                                        closest.Add(peak, _frameIndex);
                                        added = true;
                                    }
                                }

                                // A peak too far from every lineage starts its own lineage,
                                // stamped with the current frame.
                                if (!added)
                                {
                                    Lineage newLineage = new Lineage(_frameIndex);
                                    newLineage.Add(peak, _frameIndex);
                                    Lineages.Add(newLineage);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The first frame with peaks has nothing to match against, so every peak
                        // above magnitude 1 seeds a lineage.
                        foreach (PeakData peak in strongest)
                        {
                            if (peak.Magnitude > 1)
                            {
                                Lineage newLineage = new Lineage(_frameIndex);
                                newLineage.Add(peak, _frameIndex);
                                Lineages.Add(newLineage);
                            }
                        }
                    }
                }
                _frameIndex++;
            }
            // The frame is stored even when no peaks were found, so stored frames and lineage
            // frame numbers can diverge.
            _dataPoints.Add(magnitudes);
        }
        /// <summary>
        /// Only lineages whose latest peak is below 500 Hz contribute, but every peak of such a
        /// lineage counts. Peaks of 100 Hz at magnitude 2 and 200 Hz at magnitude 1 give (200 +
        /// 200) / 3, about 133.3 Hz. With no qualifying lineage the result is 0 / 0, which is NaN.
        /// </summary>
        public double GetWeightedFrequency()
        {
            // get weighted average
            double weightedSum = 0;
            double totalMagnitude = 0;
            foreach (Lineage lineage in Lineages)
            {
                // only care about values below 500Hz
                if (lineage.Peaks.Last().Frequency < 500)
                {
                    foreach (PeakData peak in lineage.Peaks)
                    {
                        double weighted = peak.Frequency * peak.Magnitude;
                        totalMagnitude += peak.Magnitude;
                        weightedSum += weighted;
                    }
                }
            }
            return weightedSum / totalMagnitude;
        }
        /// <summary>
        /// Width is the number of stored frames and height the values per frame; with no data it
        /// stays Size.Empty (0 by 0).
        /// </summary>
        public Size GetDataSize()
        {
            Size size = Size.Empty;
            if (_dataPoints.Count > 0)
            {
                size.Width = _dataPoints.Count;
                size.Height = _dataPoints[0].Length;
            }
            return size;
        }

        /// <summary>
        /// Resamples the stored frames to width columns first and then resamples each column's bins
        /// to height values. Shrinking keeps the maximum of the merged values and stretching
        /// repeats values. An empty store returns an empty list.
        /// </summary>
        public List<double[]> GetScaledData(int width, int height)
        {
            List<double[]> result = new List<double[]>();
            int frameCount = _dataPoints.Count;
            int binCount = 0;
            if (_dataPoints.Count > 0)
            {
                binCount = _dataPoints[0].Length;

                // compress vertical
                List<double[]> frames = new List<double[]>();

                // A width of zero gives a ratio of 0, which takes the shrink branch and merges all
                // frames into one column.
                double frameRatio = width / (double)frameCount;
                switch (frameRatio)
                {
                    // Frame i lands in column floor(i × ratio); 10 frames at width 4 give a ratio
                    // of 0.4 and columns 0,0,0,1,1,2,2,2,3,3. Since the ratio is below 1, the
                    // column index never jumps by more than one, so the count check below appends
                    // each new column exactly when it is first reached.
                    case double shrinkFrames when shrinkFrames < 1:
                        {
                            for (int i = 0; i < frameCount; i++)
                            {
                                double[] source = _dataPoints[i];
                                int target = (int)Math.Floor(i * frameRatio);
                                double[] frame = null;
                                if (frames.Count < target + 1)
                                {
                                    frame = new double[binCount];
                                    frames.Add(frame);
                                }
                                else
                                {
                                    frame = frames[target];
                                }
                                for (int bin = 0; bin < binCount; bin++)
                                {
                                    // New columns start at zero, so merged values below zero stay
                                    // at zero.
                                    if (source[bin] > frame[bin])
                                    {
                                        frame[bin] = source[bin];
                                    }
                                }
                            }
                            break;
                        }
                    // Output column i copies frame floor(i / ratio); 4 frames at width 10 give a
                    // ratio of 2.5, so frame 0 fills columns 0 to 2 and frame 1 fills columns 3
                    // and 4.
                    case double stretchFrames when stretchFrames > 1:
                        {
                            for (int i = 0; i < width; i++)
                            {
                                int sourceIndex = (int)Math.Floor(i / frameRatio);
                                if (sourceIndex < _dataPoints.Count)
                                {
                                    double[] frame = new double[binCount];
                                    for (int bin = 0; bin < binCount; bin++)
                                    {
                                        frame[bin] = _dataPoints[sourceIndex][bin];
                                    }
                                    frames.Add(frame);
                                }
                            }
                            break;
                        }
                    // Reached when the width equals the frame count, so each frame is copied one
                    // to one.
                    default:
                        {
                            for (int i = 0; i < frameCount; i++)
                            {
                                double[] source = _dataPoints[i];
                                double[] frame = new double[binCount];

                                for (int bin = 0; bin < binCount; bin++)
                                {
                                    frame[bin] = source[bin];
                                }
                                frames.Add(frame);
                            }
                            break;
                        }
                }


                // compress horizontal
                for (int i = 0; i < frames.Count; i++)
                {
                    double[] frame = frames[i];
                    // The ratio is the same for every column and only the branch logic depends on
                    // it.
                    double binRatio = height / (double)binCount;
                    switch (binRatio)
                    {
                        // Bin b lands in floor(b × ratio) and the largest value wins; 8 bins into
                        // a height of 3 give a ratio of 0.375 and targets 0,0,0,1,1,1,2,2.
                        case double shrinkBins when shrinkBins < 1:
                            {
                                double[] scaled = new double[height];
                                for (int bin = 0; bin < binCount; bin++)
                                {
                                    int target = (int)Math.Floor(bin * binRatio);
                                    if (target < height &&
                                        scaled[target] < frame[bin])
                                    {
                                        scaled[target] = frame[bin];
                                    }
                                }
                                result.Add(scaled);
                                break;
                            }
                        // Each output value repeats source bin floor(b / ratio), which is the same
                        // nearest-lower scheme used for frames.
                        case double stretchBins when stretchBins > 1:
                            {
                                // make magnitudes fit
                                double[] scaled = new double[height];
                                for (int bin = 0; bin < height; bin++)
                                {
                                    int sourceBin = (int)Math.Floor(bin / binRatio);
                                    if (sourceBin < frame.Length)
                                    {
                                        scaled[bin] = frame[sourceBin];
                                    }
                                }
                                result.Add(scaled);
                                break;
                            }
                        // Reached when the height equals the bin count, so values are copied
                        // directly.
                        default:
                            {
                                double[] scaled = new double[height];
                                for (int bin = 0; bin < height; bin++)
                                {
                                    scaled[bin] = frame[bin];
                                }
                                result.Add(scaled);
                                break;
                            }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads interleaved audio bytes from offset to the end and returns one analysis frame for
        /// every chunk of bytes read.
        /// </summary>
        static public FftAnalysis FromAudio(byte[] data, int offset = 0)
        {
            // A chunk is one block of samples in bytes: block size × channels × bytes per sample.
            int chunkSize = VoiceSample.BlockSize * VoiceSample.Channels * (VoiceSample.BitsPerSample / 8);

            FftAnalysis analysis = new FftAnalysis(VoiceSample.SampleRate, chunkSize, VoiceSample.FrequencyResolution);

            // DFFT instance
            FftTransform fft = new FftTransform();
            // The window holds four blocks. Each step shifts out the oldest block and appends the
            // newest, so successive transforms overlap by three quarters. The first three
            // transforms still contain zeros where no history exists yet.
            int windowSize = VoiceSample.BlockSize * 4;
            fft.Initialize(windowSize, 4, VoiceSample.BitsPerSample, VoiceSample.Channels, VoiceSample.SampleRate, FftWindow.Hann);
            byte[] chunk = new byte[VoiceSample.BlockSize * 2];
            double[] window = new double[windowSize];
            double[] magnitudes = new double[VoiceSample.BlockSize * 2];
            double[] phases = new double[VoiceSample.BlockSize * 2];

            // peakfft loop
            int position = offset;
            while (position < data.Length)
            {
                int count = Math.Min(chunkSize, data.Length - position);
                // Zeroing first pads the last, partial chunk with silence instead of leaving bytes
                // from the previous chunk.
                Array.Clear(chunk, 0, chunk.Length);
                Array.Copy(data, position, chunk, 0, count);
                double[] samples = AudioTools.BytesToDoubles(chunk, VoiceSample.Channels);
                // move back in the source array
                for (int i = 0; i < VoiceSample.BlockSize * 3; i++)
                {
                    window[i] = window[i + VoiceSample.BlockSize];

                }
                // put in the fresh data
                for (int i = 0; i < VoiceSample.BlockSize; i++)
                {
                    window[i + VoiceSample.BlockSize * 3] = AudioTools.SoftClip(samples[i]);
                }
                fft.Transform(window, magnitudes, phases);
                // The magnitude and phase buffers are reused on every step; AddData copies values
                // into a new array, so earlier stored frames are not overwritten.
                analysis.AddData(magnitudes);
                // move along
                position += chunkSize;
            }
            // Release comes only after the last transform, once every chunk has been processed.
            fft.Release();
            return analysis;

        }
    }
}
