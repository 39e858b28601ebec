/*
 * Estimates the pitch of a stream of sample blocks. Each block is appended to a sliding
 * 2048-sample history, and the history is autocorrelated over lags up to sampleRate /
 * minFrequency. The first strong local peak in that correlation gives a period, which is then
 * refined by interpolating two rising zero crossings one period apart. Frequency keeps the last
 * estimate: holdCount keeps it through one block without a peak and clears it to 0 on the second
 * such block in a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    public class AutocorrelationPitchDetector
    {


        int blockSize;

        /// <summary>
        /// maxLag is both the number of lags tried and the number of products summed per lag, so
        /// the correlation reads up to buffer index 2 * maxLag - 2. It must therefore stay at or
        /// below 1024 to fit the 2048-sample buffer.
        /// </summary>
        int maxLag;
        /// <summary>
        /// writePosition counts the valid samples at the start of buffer, and the next block is
        /// written there.
        /// </summary>
        int writePosition, bufferLength;

        double[] buffer;

        int holdCount;
        int lastPeriod = -1;
        double frequency;

        int sampleRate = 44100;
        double minFrequency = 50;

        public AutocorrelationPitchDetector(int sampleRate, double minFrequency, int blockSize)
        {
            this.sampleRate = sampleRate;
            this.minFrequency = minFrequency;
            this.blockSize = blockSize;

            // Rounds up so the lowest wanted frequency still gets a full period: 44100 / 50 gives
            // 882 lags, and 44100 / 60 gives 735.
            this.maxLag = (int)Math.Ceiling(this.sampleRate / this.minFrequency);

            this.bufferLength = 2048;
            this.writePosition = 0;

            this.buffer = new double[this.bufferLength];
            this.lastPeriod = -1;

            this.Frequency = 0;

        }

        public double Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }

        /// <summary>
        /// samples.Length must not exceed 2048, or the shift below drives writePosition negative.
        /// </summary>
        public void MY(double[] samples)
        {
            // When the next block would not fit, the buffer contents shift left by the overflow,
            // dropping the oldest samples, so the next block is written at the end.
            if (this.writePosition + samples.Length > this.bufferLength)
            {
                // Example: writePosition 2000 and a 256-sample block give shift 208, so samples
                // 208..1999 move to 0..1791 and the block fills 1792..2047.
                int shift = this.writePosition + samples.Length - this.bufferLength;
                this.writePosition -= shift;
                System.Array.Copy(this.buffer, shift, this.buffer, 0, this.writePosition);
            }

            System.Array.Copy(samples, 0, this.buffer, this.writePosition, samples.Length);
            this.writePosition += samples.Length;

            // Analysis runs after every block, so until 2048 samples have arrived part of the
            // correlated range is still zeros.
            this.Analyze(0);
        }

        /// <summary>
        /// Correlates the first maxLag samples with the buffer shifted by each lag from 0 to maxLag
        /// - 1, keeping the sums in lag order so each CorrelationResult index equals its lag.
        /// </summary>
        void Analyze(int offset)
        {

            int lag = 0, lagCount = this.maxLag;

            List<CorrelationResult> correlations = new List<CorrelationResult>();
            // minCorrelation only takes sums above zero, so the 0.6 threshold below is measured
            // from the smallest positive sum.
            double maxCorrelation = double.MinValue, minCorrelation = double.MaxValue;
            while (lag < lagCount)
            {

                double sum = 0;
                int index = offset + lag;
                for (int i = 0; i < this.maxLag; i++)
                {
                    sum += this.buffer[i] * this.buffer[index++];

                }

                if (maxCorrelation < sum)
                {
                    maxCorrelation = sum;
                }

                if (sum > 0 && minCorrelation > sum)
                {
                    minCorrelation = sum;
                }

                CorrelationResult entry = new CorrelationResult(correlations.Count, sum);
                correlations.Add(entry);
                lag++;
            }



            List<CorrelationResult> peaks = new List<CorrelationResult>();
            int neighbours = 3;

            double range = maxCorrelation - minCorrelation;
            // Only positions with three neighbours on each side are tested, from 3 to Count - 5
            // (3..877 for 882 lags). This also keeps lag 0, whose sum is the signal energy, out of
            // the peaks.
            for (int position = neighbours; position < correlations.Count - neighbours - 1; position++)
            {
                double cur = correlations[position].Diff;


                // Example: with min 10 and max 110, a sum must exceed 70 to be a candidate.
                if ((cur - minCorrelation) / range > 0.6)
                {

                    bool match = true;

                    // A peak must be strictly greater than all six neighbours; an equal neighbour
                    // rejects it.
                    for (int i = 1; i <= neighbours && match; i++)
                    {
                        if (correlations[position + i].Diff >= cur || correlations[position - i].Diff >= cur)
                        {
                            match = false;
                        }
                    }

                    if (match)
                    {
                        peaks.Add(correlations[position]);
                    }

                }

            }

            if (peaks.Count > 0)
            {
                CorrelationResult maxDiff = null;

                // Set to 2 because the decrement at the end of this call leaves 1, which carries
                // Frequency through exactly one following block without peaks.
                this.holdCount = 2;

                // peaks are in lag order, so peaks[0] is the shortest qualifying lag and becomes
                // the period.
                maxDiff = peaks[0];
                if (maxDiff != null)
                {
                    int period = maxDiff.Index;
                    this.lastPeriod = period;

                    double lastNegative = 0;



                    // Skips non-negative samples and then walks the negative run, so start lands
                    // on the first positive sample of a rising crossing and lastNegative holds the
                    // sample just before it.
                    int start = offset;
                    while (start < this.bufferLength - 1 && buffer[start] >= 0)
                    {
                        start++;
                    }

                    while (start < this.bufferLength - 1 && buffer[start] <= 0)
                    {
                        lastNegative = buffer[start];
                        start++;
                    }

                    double startSlope = 0;
                    double startNegative = lastNegative;

                    if (start < this.bufferLength - 1)
                    {
                        startSlope = buffer[start] - lastNegative;
                    }


                    // The search for the next rising crossing starts one sample before start +
                    // period. If that sample is already positive, the loop does not run and
                    // lastNegative still holds the value from the start crossing.
                    int end = start + period - 1;

                    while (end < this.bufferLength - 1 && buffer[end] <= 0)
                    {
                        lastNegative = buffer[end];
                        end++;
                    }


                    double endSlope = 0;
                    if (end < this.bufferLength - 1)
                    {
                        endSlope = buffer[end] - lastNegative;
                    }




                    if (startSlope > 0 && endSlope > 0)
                    {


                        // Linear interpolation: the zero lies endFraction of a sample after end -
                        // 1. For example, -0.1 followed by 0.3 gives slope 0.4 and fraction 0.25.
                        double endFraction = -lastNegative / endSlope;



                        double startFraction = -startNegative / startSlope;


                        // Difference of the two interpolated crossings. Example: start 100 with
                        // fraction 0.25 and end 300 with fraction 0.25 give 200 samples, so at
                        // 44100 Hz Frequency becomes 220.5.
                        double cycleLength = (end - start) + (endFraction - startFraction);



                        // When either slope is not positive, or the length is not positive,
                        // Frequency keeps its previous value.
                        if (cycleLength > 0)
                        {
                            this.Frequency = sampleRate / cycleLength;
                        }


                    }


                }
            }

            else
            {
                this.lastPeriod = -1;
            }

            // With no peak, a holdCount of 1 becomes 0 and Frequency is kept. A second block
            // without a peak finds 0 and clears Frequency.
            if (this.holdCount > 0)
            {
                this.holdCount--;
            }
            else
            {
                this.Frequency = 0;
            }

        }
    }
}
