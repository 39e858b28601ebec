/*
 * Finds the pitch of one window of samples by reducing each sample to a sign bit and packing the
 * bits into 32-bit words. For each lag it counts how many bits of the first half differ from the
 * stream shifted by that lag. Callers load samples with MY(double[]) and then call eek. eek picks
 * the lag with the fewest differing bits, moves to a sub-multiple of it when the distances at
 * every fraction of that lag are small, and refines the period with interpolated zero crossings
 * into Frequency.
 */
using System;
using System.Collections.Generic;

namespace A
{
    public class BitstreamAutocorrelator
    {

        /// <summary>
        /// Static, so they set the lag range for every instance constructed afterwards: maxLag =
        /// sampleRate / dat and minLag = sampleRate / dau, which at 44100 Hz gives 882 and 8.82.
        /// </summary>
        public static double dat = 50,dau = 5000;

        /// <summary>
        /// paddedLength is the loaded sample count rounded up to a power of two; wordCount is that
        /// length divided by 32.
        /// </summary>
        int paddedLength, wordCount;
        uint[] bits;
        private const int BitsPerWord = 32;

        double minLag, maxLag;

        int windowSize;

        int minDistance;
        int maxDistance;

        int[] distances;

        double frequency;
        int sampleRate = 44100;

        List<double> samples = new List<double>();

        public BitstreamAutocorrelator(int sampleRate)
        {
            this.sampleRate = sampleRate;
            this.maxLag = this.sampleRate / dat;
            this.minLag = this.sampleRate / dau;

            int lagCount = (int)Math.Ceiling(this.maxLag);

            // At 44100 Hz, 882 rounds up to 1024, so windowSize is 2048 and distances gets 1024
            // entries. eek writes distances up to paddedLength / 2 - 1, so the loaded count
            // rounded up must not exceed windowSize.
            this.windowSize = this.NextPowerOfTwo(lagCount) * 2;

            this.distances = new int[this.windowSize / 2];
        }

        public double Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }

        /// <summary>
        /// Example: a best distance of 50 and a worst of 500 give 0.9. Before eek runs, or when
        /// every distance is zero, 0 / 0.0 makes it NaN.
        /// </summary>
        public double Confidence { get { return 1 - (this.minDistance / (double)this.maxDistance); } }

        public int MY()
        {
            return this.windowSize;
        }

        /// <summary>
        /// Doubles power from 1 until it reaches value, giving the smallest power of two at or
        /// above it: 882 passes 512 and returns 1024. Values of 1 or less return 1.
        /// </summary>
        int NextPowerOfTwo(int value, int power = 1)
        {
            if (power >= value)
            {
                return power;
            }
            return this.NextPowerOfTwo(value, power << 1);
        }

        /// <summary>
        /// Counts set bits by summing adjacent 2-bit, then 4-bit, then 8-bit fields. The multiply
        /// then adds every byte count into the top byte, which the shift by 56 reads. It receives
        /// 32-bit XOR results widened to 64 bits.
        /// </summary>
        int PopCount(ulong value)
        {
            ulong count = value - ((value >> 1) & 0x5555555555555555);
            count = (count & 0x3333333333333333) + ((count >> 2) & 0x3333333333333333);
            return (int)(unchecked(((count + (count >> 4)) & 0xF0F0F0F0F0F0F0F) * 0x101010101010101) >> 56);
        }
        /// <summary>
        /// Only a sample above 0 gives true; samples below -0.1 and samples from -0.1 to 0 both
        /// give false.
        /// </summary>
        bool ToBit(double sample)
        {
            bool bit = false;
            if (sample < -0.1)
            {
                bit = false;
            }
            else if (sample > 0)
            {
                bit = true;
            }
            return bit;
        }

        void Clear()
        {
            this.samples.Clear();

            if (this.distances != null)
            {
                Array.Clear(this.distances, 0, this.distances.Length);
            }

            if (this.bits != null)
            {
                Array.Clear(this.bits, 0, this.bits.Length);
            }
        }

        void SetBit(int index, bool value)
        {
            // Branch-free write: -1 (all ones) for true or 0 for false, XORed with word and
            // masked, leaves the mask bit set only if the stored bit differs from value. The final
            // XOR then flips just that bit.
            uint mask = (uint)(1 << index % BitsPerWord);
            uint word = this.bits[index / BitsPerWord];
            word ^= (uint)(-Convert.ToInt32(value) ^ word) & mask;
            this.bits[index / BitsPerWord] = word;
        }

        bool GetBit(int index)
        {
            uint mask = (uint)(1 << (index % BitsPerWord));
            return (this.bits[index / BitsPerWord] & mask) > 0;
        }



        /// <summary>
        /// Each call starts fresh: Clear zeroes distances and the old bits, and padding bits past
        /// the last sample stay 0. More than 16 samples are needed, or wordCount is 0 and SetBit
        /// has no word to write.
        /// </summary>
        public void MY(double[] input)
        {
            int index = 0;

            this.Clear();
            this.samples.AddRange(input);
            this.paddedLength = this.NextPowerOfTwo(this.samples.Count, 1);
            this.wordCount = this.paddedLength / BitsPerWord;
            this.bits = new uint[this.wordCount];

            for (index = 0; index < this.samples.Count; index++)
            {
                this.SetBit(index, this.ToBit(this.samples[index]));
            }
        }

        public unsafe void eek(int startLag = -1)
        {
            if (-1 == startLag)
            {
                startLag = (int)this.minLag;
            }

            this.maxDistance = 0;
            this.minDistance = int.MaxValue;
            int bestLag = 0;
            // Half the words minus one, so the unaligned read of the following word stays inside
            // the array. With 64 words, 31 words (992 bits) are compared, and at lag 1023 the last
            // word read is index 62.
            int compareWords = this.wordCount / 2 - 1;
            int endLag = this.paddedLength / 2;
            int wordOffset = startLag / BitsPerWord;
            int bitOffset = startLag % BitsPerWord;


            // Copies the bits to stack memory so the loops can walk raw pointers without pinning
            // the managed array; 64 words take 256 bytes.
            uint* copy = stackalloc UInt32[bits.Length];
            for (int i = 0; i < bits.Length; i++)
            {
                copy[i] = bits[i];
            }

            // Lags advance one bit at a time, so bitOffset and wordOffset together always equal
            // lag split into whole words and remaining bits.
            for (int lag = startLag; lag != endLag; lag++)
            {

                uint* address1 = copy;
                uint* address2 = copy + wordOffset;
                int diff = 0;
                if (bitOffset == 0)
                {

                    for (int word = 0; word != compareWords; word++)
                    {
                        diff += PopCount(*address1++ ^ *address2++);

                    }

                }
                else
                {
                    // Builds the 32 bits starting at the lag from two words. For example, with
                    // bitOffset 5, the top 27 bits of one word are joined by the low 5 bits of the
                    // next.
                    int shiftBack = BitsPerWord - bitOffset;
                    for (int word = 0; word != compareWords; word++)
                    {
                        uint shifted = *address2++ >> bitOffset;
                        shifted |= (*address2 << shiftBack);

                        diff += PopCount(*address1++ ^ shifted);

                    }

                }

                bitOffset++;

                if (bitOffset == BitsPerWord)
                {
                    bitOffset = 0;
                    wordOffset++;
                }

                this.distances[lag] = diff;
                this.maxDistance = Math.Max(this.maxDistance, diff);

                // Strict comparison keeps the earliest lag among equal minimum distances.
                if (diff < this.minDistance)
                {
                    this.minDistance = diff;
                    bestLag = lag;
                }

            }



            // The largest divisor is tried first, and a divisor is accepted when every distance at
            // multiple / divisor of bestLag is within 15 % of the worst distance. Example: bestLag
            // 400 at 44100 Hz starts at divisor 45. If only divisor 2 passes, checking
            // distances[200], bestLag becomes 200. Divisor 1 has nothing to check and always
            // passes, and a bestLag below minLag gives divisor 0, so the loop does not run.
            double threshold = 0.15 * this.maxDistance;

            for (int divisor = (int)(bestLag / this.minLag); divisor != 0; divisor--)
            {
                bool allBelow = true;
                double factor = 1.0 / divisor;

                for (int multiple = 1; multiple != divisor; multiple++)
                {
                    int index = (int)(multiple * bestLag * factor);
                    if (distances[index] > threshold)
                    {
                        allBelow = false;
                        break;
                    }
                }
                if (allBelow)
                {
                    bestLag = (int)(bestLag * factor);
                    break;
                }
            }




            // The sign of the first sample picks the crossing direction: rising crossings when it
            // is zero or below, falling crossings when it is positive. Every path below sets
            // Frequency, to 0 when no full cycle is found.
            double previous = 0;
            int position = 0;
            int count = this.samples.Count;

            if (samples[position] <= 0)
            {
                while (position < count && samples[position] >= 0)
                {
                    position++;
                }

                // The start crossing must lie in the first half of the samples; otherwise
                // Frequency is 0.
                if (position < count / 2)
                {
                    while (position < count - 1 && samples[position] <= 0)
                    {
                        previous = samples[position];
                        position++;
                    }


                    double slope = samples[position] - previous;
                    double startFraction = -previous / slope;



                    // The end crossing is searched from one sample before start + bestLag, and
                    // must lie before the last sample for a result.
                    int end = position + bestLag - 1;
                    if (end < count - 1)
                    {


                        previous = samples[end - 1];
                        while (end < count - 1 && samples[end] <= 0)
                        {
                            previous = samples[end];
                            end++;
                        }


                        slope = samples[end] - previous;
                        double endFraction = -previous / slope;



                        // Example: crossings at 10.4 and 110.4 give 100 samples, so at 44100 Hz
                        // Frequency is 441.
                        double cycleLength = (end - position) + (endFraction - startFraction);

                        if (cycleLength > 0)
                        {
                            this.Frequency = this.sampleRate / cycleLength;
                        }
                        else
                        {
                            this.Frequency = 0;
                        }

                    }
                    else
                    {
                        this.Frequency = 0;
                    }

                }
                else
                {
                    this.Frequency = 0;
                }

            }
            else
            {
                // Mirror of the branch above for a positive first sample: it skips to the first
                // positive run and measures between falling crossings, where slope is negative and
                // the fraction still comes out positive.
                while (position < count && samples[position] <= 0)
                {
                    position++;
                }

                if (position < count / 2)
                {
                    while (position < count - 1 && samples[position] >= 0)
                    {
                        previous = samples[position];
                        position++;
                    }


                    double slope = samples[position] - previous;
                    double startFraction = -previous / slope;



                    int end = position + bestLag - 1;
                    if (end < count - 1)
                    {


                        previous = samples[end - 1];
                        while (end < count - 1 && samples[end] >= 0)
                        {
                            previous = samples[end];
                            end++;
                        }


                        slope = samples[end] - previous;
                        double endFraction = -previous / slope;



                        double cycleLength = (end - position) + (endFraction - startFraction);

                        if (cycleLength > 0)
                        {
                            this.Frequency = this.sampleRate / cycleLength;
                        }
                        else
                        {
                            this.Frequency = 0;
                        }

                    }
                    else
                    {
                        this.Frequency = 0;
                    }

                }
                else
                {
                    this.Frequency = 0;
                }

            }


        }


    }
}
