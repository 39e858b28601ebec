using System;

namespace A
{
    /// <summary>
    /// Does pitch detection from discrete wave samples
    /// </summary>
    public class PitchDetector
    {
        #region private constants

        /// <summary>
        /// Number of pitch steps encompassing one octave
        /// </summary>
        private const int StepsPerOctave = 96;

        /// <summary>
        /// Number of fine steps used to refine a detected pitch
        /// </summary>
        private const int NrHops = 31;

        /// <summary>
        /// The exponential factor between neighboring fine steps
        /// </summary>
        private const float Semitone = 1.005f;

        /// <summary>
        /// MIDI note of lowest piano key
        /// </summary>
        private const int LowestNote = 21;

        /// <summary>
        /// MIDI note of highest piano key
        /// </summary>
        private const int HighestNote = 108;

        #endregion // private constants

        #region fields

        /// <summary>
        /// Used for MIDI note calculations. All music is tuned in twelfth root of 2.
        /// </summary>
        public static readonly double MidiFactor = 1.0 / Math.Log10(2.0);

        /// <summary>
        /// Bounds of the pitch range the detector searches, in Hz.
        /// </summary>
        private   float      _lowestFreqHz;             // lowest expected pitch, HZ
        private   float      _highestFreqHz;            // highest expected pitch, HZ
        private   int        _lowestMidi;               // lowest MIDI note in range
        private   int        _highestMidi;              // highest MIDI note in range
        private   int        _quarterPeriod;            // quarter of the longest period
        private   int        _halfPeriod;               // half of the longest period
        private   int        _threeQuarterPeriod;       // three quarters of the longest period
        private   int        _maxPeriod;                // longest period, in samples
        private   double     _sampleRate;               // sample rate, Hz
        private   float      _minRms;                   // silence threshhold
        private   int        _steps;                    // number of pitch steps
        private   double[]   _periods;                  // cache period of each pitch step, in samples
        private   double[]   _frequencies;              // cache pitch frequencies
        private   int        _lastIndex;                // pitch step of the last detected pitch
        private   double[]   _correlations;             // cache correlation of each pitch step
        private   double[]   _fineFactors = new double[NrHops];       // factors of the fine steps
        private   double[]   _fineCorrelations = new double[NrHops];  // values of the fine steps

        #endregion // fields

        /// <summary>
        /// Minimalist constructor
        /// </summary>
        /// <param name="sampleRate">Sample rate of the wave data to be analyzed, in Hz.</param>
        /// <param name="lowestFreqHz">The lowest frequency we expect to see, in Hz.</param>
        /// <param name="highestFreqHz">The highest frequency we might expect to see, in Hz.</param>
        /// <param name="minimumRms">The minimum level we need to calculate pitch; below this we assume silence.</param>
        public PitchDetector(double sampleRate, float lowestFreqHz, float highestFreqHz, float minimumRms)
        {
            _sampleRate    = sampleRate;
            _lowestFreqHz  = lowestFreqHz;
            _highestFreqHz = highestFreqHz;
            _minRms        = minimumRms;

            // The MIDI range is the rounded note of each frequency limit, pulled two notes inward.
            // With 50 and 1600 Hz, 31.35 rounds to 31 and adding 2 gives 33. For the top, 91.35
            // rounds to 91 and subtracting 2 gives 89.
            _lowestMidi  = (int)(FreqToMidi(_lowestFreqHz) + 0.5f) + 2;
            _highestMidi = (int)(FreqToMidi(_highestFreqHz) + 0.5f) - 2;

            // The longest period, in whole samples, comes from the lowest frequency. At 44100 Hz
            // and 50 Hz it is 882, so the quarter, half and three-quarter values are 220, 441 and
            // 661, because integer division truncates.
            _maxPeriod          = (int)(_sampleRate / _lowestFreqHz + 0.5);
            _threeQuarterPeriod = _maxPeriod * 3 / 4;
            _halfPeriod         = _maxPeriod / 2;
            _quarterPeriod      = _maxPeriod / 4;

            // There is one step per 1/96 octave across the range, plus 3 spare. 1600 / 50 is 5
            // octaves, 5 * 96 = 480, so 483 steps. Only the first _steps entries of _periods and
            // _frequencies are filled. _correlations is sized exactly, so any index into it must
            // stay below _steps.
            _steps        = (int)(Math.Log(_highestFreqHz / (double)_lowestFreqHz) / Math.Log(2.0) * StepsPerOctave + 0.5) + 3;
            _periods      = new double[_steps + 10000];
            _frequencies  = new double[_steps + 10000];
            _correlations = new double[_steps];

            // Steps descend by 2^(-1/96), starting one step above the highest frequency. Index 0
            // is the highest pitch and shortest period, and higher indices mean lower pitch. With
            // 1600 Hz and 483 steps, index 482 is about 49.6 Hz, just under 50.
            double step = 1.0 / Math.Pow(2.0, 1.0 / StepsPerOctave);
            double pitch = _highestFreqHz / step;
            for (int i = 0; i < _steps; i++)
            {
                // Both values pass through float, so they keep only single precision.
                _frequencies[i] = (float)pitch;
                _periods[i] = (float)(_sampleRate / pitch);
                pitch *= step;
            }

            // The factor for fine index i is 1.005^(15 - i). It is about 1.078 at 0, exactly 1 at
            // the middle index 15, and about 0.928 at 30. Each fine step is about 8.6 cents, finer
            // than the 12.5-cent coarse step.
            for (int i = 0; i < NrHops; i++)
            {
                _fineFactors[i] = (float)Math.Pow(Semitone, NrHops / 2 - i);
            }
        }

        #region properties

        /// <summary>
        /// The highest frequency we might expect to see, in Hz
        /// </summary>
        public float HighestFrequency
        {
            get
            {
                return _highestFreqHz;
            }
        }

        /// <summary>
        /// The lowest frequency we expect to see, in Hz
        /// </summary>
        public float LowestFrequency
        {
            get
            {
                return _lowestFreqHz;
            }
        }

        /// <summary>
        /// Highest MIDI note in range
        /// </summary>
        public int HighestMidiNote
        {
            get
            {
                return _highestMidi;
            }
        }

        /// <summary>
        /// Lowest MIDI note in range
        /// </summary>
        public int LowestMidiNote
        {
            get
            {
                return _lowestMidi;
            }
        }

        #endregion // properties

        /// <summary>
        /// Detect the pitch of a frame, given a low band and a high band version of it
        /// </summary>
        /// <param name="lowBand">Samples filtered for low pitches</param>
        /// <param name="highBand">Samples filtered for high pitches</param>
        /// <param name="length">Number of samples to check for silence</param>
        /// <returns>Pitch in Hz, or 0 if none was found</returns>
        public double DetectPitch(double[] lowBand, double[] highBand, int length)
        {
            // The frame counts as silence only when both bands stay below the threshold.
            if (!IsInSignal(lowBand, length, _minRms) && !IsInSignal(highBand, length, _minRms))
            {
                return 0.0;
            }
            return FindPitch(lowBand, highBand);
        }

        /// <summary>
        /// Scans the coarse steps from the highest pitch downward and returns the first peak that
        /// passes every test. A valid higher candidate therefore wins over a stronger lower one.
        /// Returns 0 and forgets the last index when nothing passes.
        /// </summary>
        private double FindPitch(double[] lowBand, double[] highBand)
        {
            Array.Clear(_correlations, 0, _correlations.Length);
            float coarseThreshold = 200f;
            float peakThreshold = 600f;
            bool lowBandCleared = false;

            // Every 8th step is one semitone, since 96 / 8 = 12 per octave.
            for (int i = 0; i < _steps; i += 8)
            {
                // Compares two periods' worth of samples, but never more than the longest period.
                int len = Math.Min(_maxPeriod, (int)_periods[i] * 2);
                double[] data;
                // Steps from 258 on read the low band, and earlier ones read the high band. With a
                // 1600 Hz top, step 258 is about 250 Hz.
                if (i >= 258)
                {
                    if (!lowBandCleared)
                    {
                        // Runs once per call, at the first low-band step. 247 to 269 is 258 ± 11,
                        // the fine-search window around the band switch.
                        ArrayExtensions.ClearRange(_correlations, 247, 269);
                        lowBandCleared = true;
                    }
                    data = lowBand;
                }
                else
                {
                    data = highBand;
                }

                // The coarse test uses about ten evenly spaced samples, and the stride is at
                // least 1. At 44100 Hz the shortest len is 2 * 27 =
                // 54, giving stride 5.
                int coarseStep = Math.Max(1, len / 10);
                // The fine stride grows with the period. Since i < _steps, i * 5 / _steps is at
                // most 4, so the stride runs 1 to 4.
                int fineStep = Math.Max(1, Math.Min(5, i * 5 / _steps));
                // Coarse values are not cached, so they never mix with the fine values stored per
                // step.
                if (Correlation(data, i, len, coarseStep, false) > coarseThreshold)
                {
                    int best = -1;
                    double bestValue = 0.0;
                    double prevValue = 0.0;
                    // Hill climb from the coarse step, first toward lower pitches, kept within 11
                    // steps on either side.
                    int hop = 4;
                    int idx = i;
                    int lo = Math.Max(i - 11, 0);
                    int hi = Math.Min(i + 11, _steps - 1);
                    while (idx >= lo && idx < hi)
                    {
                        double value = Correlation(data, idx, len, fineStep, true);
                        if (bestValue < value)
                        {
                            bestValue = value;
                            best = idx;
                        }
                        if (prevValue > value)
                        {
                            // Passed a peak: turn around with half the step
                            hop = -hop >> 1;
                            // The arithmetic shift gives hops 4, -2, 1, -1, 0, because -1 >> 1
                            // stays -1. The peak is therefore judged only at the fourth drop.
                            if (hop == 0)
                            {
                                // Rejects weak peaks and peaks within 6 steps of either end, so
                                // best ± 5 stays inside _correlations. The negated comparisons
                                // also reject NaN.
                                if (!(bestValue > peakThreshold) || best < 6 || best > _steps - 7)
                                {
                                    // A break ends only this window; the coarse scan continues at
                                    // the next semitone.
                                    break;
                                }
                                double below = Correlation(data, best - 5, len, fineStep, true);
                                double above = Correlation(data, best + 5, len, fineStep, true);
                                // Compares the peak with the mean of the two values 5 steps away.
                                // For example, 900 with neighbors of 600 and 600 gives 1.5. That
                                // fails the strict test but passes near the last pitch.
                                double ratio = bestValue / (below + above) * 2.0;

                                // Be less strict near the last detected pitch
                                float minRatio = (_lastIndex > 0 && Math.Abs(_lastIndex - best) < 10) ? 1.2f : 1.5f;
                                if (!(ratio > minRatio))
                                {
                                    break;
                                }
                                double pitch = Refine(data, best);
                                // Refine returns 0 when its search leaves the fine range, and that
                                // result is rejected here.
                                if (!(pitch > 1.0))
                                {
                                    break;
                                }
                                _lastIndex = best;
                                return pitch;
                            }
                        }
                        prevValue = value;
                        idx += hop;
                    }
                }
            }
            // Clearing the last index turns off the lenient ratio for the next frame.
            _lastIndex = 0;
            return 0.0;
        }

        /// <summary>
        /// Searches 31 fine period factors around the step, comparing _maxPeriod samples with cubic
        /// interpolation. Each value is cached in _fineCorrelations, where 0 means not yet
        /// computed. Coherence is positive whenever at least one sample is compared, so 0 works as
        /// the marker.
        /// </summary>
        private double Refine(double[] data, int index)
        {
            int best = -1;
            double prevValue = 0.0;
            // The hops follow the same 4, -2, 1, -1, 0 pattern as the coarse search, and i starts
            // at the middle factor.
            int hop = 4;
            int i = NrHops / 2;
            Array.Clear(_fineCorrelations, 0, _fineCorrelations.Length);
            double period = _periods[index];
            while (i >= 0 && i < NrHops)
            {
                if (_fineCorrelations[i] == 0.0)
                {
                    _fineCorrelations[i] = Coherence(data, period * _fineFactors[i], _maxPeriod, 1);
                }
                if (best < 0 || _fineCorrelations[best] < _fineCorrelations[i])
                {
                    best = i;
                }
                if (prevValue > _fineCorrelations[i])
                {
                    hop = -hop >> 1;
                    if (hop == 0)
                    {
                        // Fit a parabola through the peak and its neighbors
                        double floor = Math.Min(_fineCorrelations[best - 1], _fineCorrelations[best + 1]);
                        // Lowering the floor by 1/32 of the smaller neighbor keeps every logarithm
                        // argument positive. The smaller neighbor's argument becomes exactly
                        // 3.125% of itself.
                        floor -= floor * 0.03125;
                        float left = (float)Math.Log10(_fineCorrelations[best - 1] - floor);
                        float mid = (float)Math.Log10(_fineCorrelations[best] - floor);
                        float right = (float)Math.Log10(_fineCorrelations[best + 1] - floor);
                        // This is the vertex of the parabola through the three log values. It lies
                        // within half a step of best when the middle value is the highest.
                        float peak = best + (right - left) / (2f * (2f * mid - left - right));
                        // Fine index i scales the period by 1.005^(15 - i), so it scales the
                        // frequency by 1.005^(i - 15). For example, a 220 Hz step with a peak at
                        // 17.0 gives 220 * 1.005^2, about 222.2 Hz.
                        return Math.Pow(Semitone, peak - NrHops / 2) * _frequencies[index];
                    }
                }
                prevValue = _fineCorrelations[i];
                i += hop;
            }
            return 0.0;
        }

        /// <summary>
        /// Fill a buffer with a sine wave
        /// </summary>
        /// <returns>Phase to continue with</returns>
        public static double GenerateSine(float[] buffer, int count, float sampleRate, float frequency, float amplitude, double phase)
        {
            // This is the phase advance in radians per sample. 441 Hz at 44100 Hz gives about
            // 0.0628, or 100 samples per cycle. The phase stays in (-π, π] and is returned, so the
            // next buffer continues without a jump. count must not exceed buffer.Length.
            double step = frequency / sampleRate * Math.PI * 2.0;
            double pos = phase;
            for (int i = 0; i < count; i++)
            {
                buffer[i] = (float)Math.Sin(pos) * amplitude;
                pos += step;
                while (pos > Math.PI)
                {
                    pos -= Math.PI * 2.0;
                }
            }
            return pos;
        }

        /// <summary>
        /// Return true if there are any values greater than threshhold
        /// </summary>
        /// <param name="samples"></param>
        /// <param name="count"></param>
        /// <param name="threshhold"></param>
        /// <returns></returns>
        public bool IsInSignal(double[] samples, int count, float threshhold)
        { 
            if (samples == null || samples.Length == 0)
            {
                return false;
            }

            // count is clamped to the array length. Each sample's magnitude is compared directly
            // with no averaging, so one sample at or above the threshold counts as signal.
            int len = Math.Min(samples.Length, count);
            for (int i = 0; i < len; i++)
            {
                if (Math.Abs(samples[i]) >= threshhold)
                {
                    return true;
                }
            }
            return false;
        }

        public static void Arraycopy<C>(C[] src, int inIdx, C[] dst, int inIdxEnd, int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException(KD.UN(83943));
            }
            if ((src == null) || (src.Length < inIdx + length))
            {
                throw new Exception(KD.UN(83956));
            }
            if ((dst == null) || (dst.Length < inIdxEnd + length))
            {
                throw new Exception(KD.UN(84039));
            }

            // Copies element by element from the front; a length of 0 copies nothing once the
            // checks pass.
            int srcIdx = inIdx;
            int dstIdx = inIdxEnd;
            for (int i = 0; i < length; i++)
            {
                dst[dstIdx++] = src[srcIdx++];
            }
        }

        /// <summary>
        /// Catmull-Rom interpolation between v1 and v2. frac 0 gives v1 and frac 1 gives v2, while
        /// v0 and v3 only shape the curve.
        /// </summary>
        private double Cubic(double v0, double v1, double v2, double v3, double frac)
        {
            double d = (v2 - v0) * 0.5;
            double d1 = (v1 - v2) * 1.5 + (v3 - v0) * 0.5;
            double d2 = (v0 - v1) + d - d1;
            return ((d1 * frac + d2) * frac + d) * frac + v1;
        }

        /// <summary>
        /// Linear interpolation: frac 0 gives d and frac 1 gives d1.
        /// </summary>
        private double Hops(double d, double d1, double frac)
        {
            return d * (1.0 - frac) + d1 * frac;
        }

        /// <summary>
        /// Returns the sum of magnitudes divided by the summed difference between x and x shifted
        /// by the step's period, times 100. A closer match gives a larger value. diff starts at
        /// 0.01 so that identical or silent data cannot divide by zero. x must hold at least period
        /// + len + 1 samples. A cached value is reused only when it is positive.
        /// </summary>
        private double Correlation(double[] x, int idx, int len, int step, bool cache)
        {
            if (cache && _correlations[idx] > 0.0)
            {
                return _correlations[idx];
            }

            int lag = (int)_periods[idx];
            double frac = _periods[idx] - lag;
            double sum = 0.0;
            double diff = 0.01;
            int i = 0;
            while (i < len)
            {
                double cur = x[i];
                double shifted = Hops(x[lag + i], x[lag + i + 1], frac);
                diff += Math.Abs(cur - shifted);
                sum += Math.Abs(cur) + Math.Abs(shifted);
                i += step;
            }
            double rval = sum / diff * 100.0;
            if (cache)
            {
                _correlations[idx] = rval;
            }
            return rval;
        }

        /// <summary>
        /// Returns the number of compared samples divided by 0.001 plus the total absolute
        /// difference. The difference is between x and x delayed by the fractional period lo,
        /// interpolated with Cubic, and len2 is the stride. x must hold at least (int)lo + len + 2
        /// samples.
        /// </summary>
        private double Coherence(double[] x, double lo, int len, int len2)
        {
            int lo2 = (int)lo;
            double frac = lo - lo2;
            double speed = 0.001;
            int count = 0;
            int idx = 0;
            while (idx < len)
            {
                int lo3 = (lo2 + idx);
                speed += Math.Abs(x[idx] - Cubic(x[(lo3 - 1)], x[lo3], x[(lo3 + 1)], x[(lo3 + 2)], frac));
                idx += len2;
                count++;
            }
            return count / speed;
        }

        public static bool MidiNoteFromFrequency(double freq, out int note, out int cents)
        {
            // Sanity
            if (freq < 20)
            {
                // Below 20 Hz, including 0 for no pitch, returns false with note and cents set to
                // 0.
                note  = 0;
                cents = 0;
                return false;
            }

            // The formula is 12 * log2(f / 55) + 33, so 55 Hz is note 33 and 440 Hz is 69. Cents
            // is note minus ideal, truncated toward zero, so a sharp pitch gives negative cents.
            // For example, 445 Hz is 69.196, which gives note 69 and cents -19.
            double ideal = (float)(12.0 * Math.Log10(freq / 55) * MidiFactor) + 33;

            note  = (int)(ideal + 0.5);
            cents = (int)((note - ideal) * 100);

            return true;
        }

        public static float FreqToMidi(float sngFreqHz)
        {
            // Sanity
            if (sngFreqHz < 20)
            {
                return 0;
            }
             
            // Same formula as MidiNoteFromFrequency, without rounding.
            return (float)(12.0 * Math.Log10(sngFreqHz / 55.0) * MidiFactor) + 33f;
        }

        /// <summary>
        /// Convert MIDI note to frequency, in Hz
        /// </summary>
        /// <param name="sngNote">MIDI note to convert</param>
        /// <returns>Frequency of MIDI note, in Hz</returns>
        public float MidiToFreq(float sngNote)
        {
            // Sanity
            if (sngNote < 33.0f)
            {
                return 0.0f;
            }

            // Inverse of FreqToMidi: note 69 gives 440 Hz. Results above the highest expected
            // frequency, or NaN, return 0.
            float freq = (float)Math.Pow(10.0, ((sngNote - 33.0f) / MidiFactor / 12)) * 55.0f;

            if (!(freq <= _highestFreqHz))
            {
                return 0.0f;
            }

            return freq;
        }

        /// <summary>
        /// Given the name of a MIDI note number, convert it from numeric to printable string
        /// </summary>
        /// <param name="intMidi">Midi number 21-108, inclusive</param>
        /// <param name="booFlat">Output Bb instead of A#</param>
        /// <param name="booOctave">Append octave number</param>
        /// <returns></returns>
        public static string MidiNoteName(int intMidi, bool booFlat, bool booOctave)
        {
            if (intMidi < LowestNote || intMidi > HighestNote)
            {
                return null;
            }

            // Index 0 is note 21. The octave number steps up at note 24, where (3 + 9) / 12 = 1.
            // Note 60 gives index 39, octave 4 and case 3.
            intMidi -= LowestNote;
            int intOctIdx = (intMidi + 9) / 12;
            intMidi %= 12;

            string strName = null;

            switch (intMidi)
            {
                case 0:
                    strName = KD.UN(18447);
                    break;
                case 1:
                    // Only the five cases with a second spelling look at booFlat.
                    strName = booFlat ? KD.UN(84137) : KD.UN(84132);
                    break;
                case 2:
                    strName = KD.UN(18456);
                    break;
                case 3:
                    strName = KD.UN(84142);
                    break;
                case 4:
                    strName = booFlat ? KD.UN(84150) : KD.UN(84145);
                    break;
                case 5:
                    strName = KD.UN(84155);
                    break;
                case 6:
                    strName = booFlat ? KD.UN(84163) : KD.UN(84158);
                    break;
                case 7:
                    strName = KD.UN(84168);
                    break;
                case 8:
                    strName = KD.UN(84171);
                    break;
                case 9:
                    strName = booFlat ? KD.UN(84179) : KD.UN(84174);
                    break;
                case 10:
                    strName = KD.UN(18453);
                    break;
                case 11:
                    strName = booFlat ? KD.UN(84189) : KD.UN(84184);
                    break;
            }
            if (booOctave)
            {
                strName += KD.UN(885) + intOctIdx;
            }
            return strName;
        }
    }
}
