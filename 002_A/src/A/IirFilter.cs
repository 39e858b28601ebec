/*
 * Designs a Butterworth or Chebyshev low-pass, high-pass or band-pass recursive filter of order 1
 * to 16 and runs samples through it. Every property setter calls Design, which does nothing until
 * IsValid holds, so settings may be given in any order and coefficients appear once the last
 * required one is valid. Design places poles and zeros in ComputePoles and multiplies them out
 * into numerator and denominator coefficients. It then calls FrequencyResponse, which scales the
 * numerator so the peak gain is 0 dB. Process and ProcessSample evaluate the difference equation
 * against 32-entry circular histories that Design creates, so they need a successful Design first,
 * and each redesign clears the filter's state.
 */
using System;

namespace A
{
    class IirFilter
    {
        /// <summary>
        /// Indices wrap with &amp; HistoryMask, which needs HistorySize to be a power of two; 32
        /// slots cover the at most 16 past samples an order-16 filter reads. For example,
        /// historyIndex 2 and k 5 give -3 &amp; 31 = 29.
        /// </summary>
        const int HistoryMask = 31;
        const int HistorySize = 32;
        int order;
        FilterFamily family;
        PassBand band;
        float lowFrequency;
        float highFrequency;
        /// <summary>
        /// Half of sampleRate, set only by the SampleRate setter; every frequency ratio is taken
        /// against it.
        /// </summary>
        float nyquist;
        float rippleDb;
        float sampleRate = 0;
        /// <summary>
        /// Pole and zero arrays are used from index 1 to order; index 0 is left unused.
        /// </summary>
        double[] poleReal;
        double[] poleImag;
        double[] zeros;
        /// <summary>
        /// Coefficients for powers of z^-1, indexed 0 to order, with denominator[0] fixed at 1.
        /// </summary>
        double[] numerator;
        double[] denominator;
        double[] inputHistory;
        double[] outputHistory;
        /// <summary>
        /// Slot where the next input sample is stored; the mask keeps it within 0 to 31.
        /// </summary>
        int historyIndex = 0;
        /// <summary>
        /// Flips on each Process call, so the offset added there changes sign from call to call.
        /// </summary>
        bool ditherSign = false;
        public enum FilterFamily
        {
            None = 0,
            Butterworth,
            Chebyshev,
        } ;
        public enum PassBand
        {
            None = 0,
            LowPass,
            HighPass,
            BandPass
        } ;
        /// <summary>
        /// Band-pass needs an even order because each prototype pole becomes two poles. The Band
        /// setter does not adjust Order, so setting Band to BandPass after an odd Order leaves the
        /// filter invalid until Order is set again.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if(order < 1 || order > 16 || family == FilterFamily.None || band == PassBand.None)
                    return false;
                if(sampleRate <= 0 || nyquist <= 0)
                    return false;
                switch (band)
                {
                    case PassBand.LowPass:
                        if (highFrequency <= 0) return false;
                        break;
                    case PassBand.BandPass:
                        if (lowFrequency <= 0 || highFrequency <= 0 || lowFrequency >= highFrequency) return false;
                        break;
                    case PassBand.HighPass:
                        if (lowFrequency <= 0) return false;
                        break;
                }
                if (band == PassBand.BandPass && (order % 2) != 0)
                    return false;
                return true;
            }
        }
        public FilterFamily Family
        {
            get { return family; }
            set
            {
                family = value;
                Design();
            }
        }
        public PassBand Band
        {
            get { return band; }
            set
            {
                band = value;
                Design();
            }
        }
        public int Order
        {
            get { return order; }
            set
            {
                // Clamps the magnitude to 1 to 16; for band-pass an odd result is raised by one,
                // so -7 becomes 8 and 15 becomes 16.
                order = Math.Min(16, Math.Max(1, Math.Abs(value)));
                if (band == PassBand.BandPass)
                {
                    if (IsOdd(order))
                        order++;
                }
                Design();
            }
        }
        public float SampleRate
        {
            get { return sampleRate; }
            set
            {
                sampleRate = value;
                nyquist = 0.5f * sampleRate;
                Design();
            }
        }
        public float LowFrequency
        {
            get { return lowFrequency; }
            set
            {
                lowFrequency = value;
                Design();
            }
        }
        public float HighFrequency
        {
            get { return highFrequency; }
            set
            {
                highFrequency = value;
                Design();
            }
        }
        public float RippleDb
        {
            get { return rippleDb; }
            set
            {
                rippleDb = value;
                Design();
            }
        }
        bool IsOdd(int value) { return (value & 1) == 1; }
        float Square(float value) { return value * value; }
        double Square(double value) { return value * value; }
        /// <summary>
        /// Places poles and zeros in the z-plane from an analogue prototype of poleCount poles
        /// (order, or half of it for band-pass). For band-pass it then splits each prototype pole
        /// into two. The arrays are 1-based and sized order + 1.
        /// </summary>
        void ComputePoles()
        {
            poleReal = new double[order + 1];
            poleImag = new double[order + 1];
            zeros = new double[order + 1];
            double ln10 = Math.Log(10);
            int poleCount = order;
            if (band == PassBand.BandPass)
                poleCount /= 2;
            // first and last select pole angles in the left half-plane: for poleCount 4 they are 4
            // and 5, giving angles 9π/8 and 11π/8; for poleCount 5 they are 6 and 7, and the real
            // pole is added after the loop.
            int odd = poleCount % 2;
            int first = poleCount + odd;
            int last = ((3 * poleCount) + odd) / 2 - 1;
            double bandwidth;
            // High-pass designs a low-pass of width nyquist - lowFrequency and mirrors it further
            // down by negating the poles' real parts.
            switch (band)
            {
                case PassBand.LowPass:
                    bandwidth = highFrequency;
                    break;
                case PassBand.HighPass:
                    bandwidth = nyquist - lowFrequency;
                    break;
                case PassBand.BandPass:
                    bandwidth = highFrequency - lowFrequency;
                    break;
                default:
                    bandwidth = 0;
                    break;
            }
            // Prewarped edge tan(π·bandwidth/sampleRate); at 44100 Hz an 11025 Hz low-pass gives
            // tan(π/4) = 1.
            double warped = Math.Tan((Math.PI / 2) * bandwidth / nyquist);
            double warpedSquared = Square(warped);
            double sinhTerm = 1;
            if (family == FilterFamily.Chebyshev)
            {
                // rippleFactor is 1 - 10^(-rippleDb/20), so inverseEpsilon is
                // 1/sqrt(10^(rippleDb/10) - 1), and sinhTerm is
                // sinh(asinh(inverseEpsilon)/poleCount) written with exponents. This value serves
                // the odd real pole after the loop.
                double rippleFactor = 1 - Math.Exp(-0.05 * rippleDb * ln10);
                double inverseEpsilon = 1 / Math.Sqrt(1 / Square(1 - rippleFactor) - 1);
                double betaFactor = Math.Pow((Math.Sqrt(inverseEpsilon * inverseEpsilon + 1) + inverseEpsilon), (1.0 / poleCount));
                sinhTerm = 0.5 * (betaFactor - 1 / betaFactor);
            }
            double real = 1;
            double imag = 1;
            for (int k = first; k <= last; k++)
            {
                double angle = 0.5 * (2 * k + 1 - odd) * Math.PI / poleCount;
                switch (family)
                {
                    case FilterFamily.Butterworth:
                        {
                            // Maps the analogue pole s = w(cos + j·sin), with w = warped, through
                            // z = (1 + s)/(1 - s), giving real part (1 - w²)/d and imaginary part
                            // 2w·sin/d, where d = 1 - 2w·cos + w².
                            double divisor = 1 - 2 * warped * Math.Cos(angle) + warpedSquared;
                            real = (1 - warpedSquared) / divisor;
                            imag = 2 * warped * Math.Sin(angle) / divisor;
                            break;
                        }
                    case FilterFamily.Chebyshev:
                        {
                            double ripple = 1 - Math.Exp(-0.05 * rippleDb * ln10);
                            double epsilonInverse = 1 / Math.Sqrt(1 / Square(1 - ripple) - 1);
                            double beta = Math.Pow((Math.Sqrt(epsilonInverse * epsilonInverse + 1) + epsilonInverse), (1.0 / poleCount));
                            sinhTerm = 0.5 * (beta - 1 / beta);
                            double coshTerm = 0.5 * (beta + 1 / beta);
                            // The Chebyshev pole's real and imaginary parts are scaled by sinhTerm
                            // and coshTerm and by warped, then mapped through the same z = (1 +
                            // s)/(1 - s) as the Butterworth case.
                            double a = sinhTerm * warped * Math.Cos(angle);
                            double b = coshTerm * warped * Math.Sin(angle);
                            double divisor = Square(1 - a) + Square(b);
                            real = 2 * (1 - a) / divisor - 1;
                            imag = 2 * b / divisor;
                            break;
                        }
                }
                // Each pair fills two adjacent slots, with +|imag| first and then -|imag|,
                // starting from the top: for poleCount 4, k 4 fills slots 3 and 4 and k 5 fills 1
                // and 2. An odd count shifts everything up one, leaving slot 1 for the real pole.
                int index = 2 * (last - k) + 1;
                poleReal[index + odd] = real;
                poleImag[index + odd] = Math.Abs(imag);
                poleReal[index + odd + 1] = real;
                poleImag[index + odd + 1] = -Math.Abs(imag);
            }
            // The leftover pole of an odd count lies on the real axis; for Butterworth it is (1 -
            // w)/(1 + w), written as (1 - w²)/(1 + w)².
            if (IsOdd(poleCount))
            {
                if (family == FilterFamily.Butterworth)
                {
                    real = (1 - warpedSquared) / (1 + 2 * warped + warpedSquared);
                }
                if (family == FilterFamily.Chebyshev)
                    real = 2 / (1 + sinhTerm * warped) - 1;
                poleReal[1] = real;
                poleImag[1] = 0;
            }


            switch (band)
            {
                // Low-pass zeros all sit at z = -1, the Nyquist frequency.
                case PassBand.LowPass:
                    for (int i = 1; i <= poleCount; i++)
                        zeros[i] = -1;
                    break;
                case PassBand.HighPass:
                    for (int i = 1; i <= poleCount; i++)
                    {
                        // For a conjugate pair, negating the real part maps each pole z to -z,
                        // which turns the low-pass of width nyquist - lowFrequency into a
                        // high-pass above lowFrequency; the zeros go to z = 1, which is DC.
                        poleReal[i] = -poleReal[i];
                        zeros[i] = 1;
                    }
                    break;
                case PassBand.BandPass:
                    // Band-pass gets poleCount zeros at DC and poleCount at Nyquist, order zeros
                    // in total.
                    for (int i = 1; i <= poleCount; i++)
                    {
                        zeros[i] = 1;
                        zeros[i + poleCount] = -1;
                    }
                    double lowAngle = ((Math.PI / 2) * lowFrequency / nyquist);
                    double highAngle = ((Math.PI / 2) * highFrequency / nyquist);
                    // alpha is the constant of the low-pass to band-pass mapping: each prototype
                    // pole p becomes the two roots of z² - alpha(1 + p)z + p = 0, which the
                    // branches below solve as half ± sqrt(half² - p).
                    double alpha = Math.Cos(lowAngle + highAngle) / Math.Cos(highAngle - lowAngle);
                    double splitReal = 0;
                    double splitImag = 0;
                    // Runs over odd slots up to order - 1; every slot it writes is written again
                    // by the reordering loop below, which reads only slots 1 to poleCount.
                    for (int i = 0; i <= ((order - 1) / 2); i++)
                    {
                        int index = 1 + 2 * i;
                        double re = poleReal[index];
                        double im = poleImag[index];
                        double half;
                        double discriminant;
                        double real1, real2, imag1, imag2;
                        // A pole whose |imag| is under 0.0001 is treated as real; its roots are
                        // then two reals or a conjugate pair, depending on the sign of half² - re.
                        if (Math.Abs(im) < 0.0001)
                        {
                            half = 0.5 * alpha * (1 + re);
                            discriminant = Square(half) - re;
                            if (discriminant > 0)
                            {
                                real1 = half + Math.Sqrt(discriminant);
                                real2 = half - Math.Sqrt(discriminant);
                                imag1 = 0;
                                imag2 = 0;
                            }
                            else
                            {
                                real1 = half;
                                real2 = half;
                                imag1 = Math.Sqrt(Math.Abs(discriminant));
                                imag2 = -imag1;
                            }
                        }
                        else
                        {
                            double halfReal = alpha * 0.5 * (1 + re);
                            double halfImag = alpha * 0.5 * im;
                            double squareReal = Square(halfReal) - Square(halfImag) - re;
                            double squareImag = 2 * halfReal * halfImag - im;
                            // Principal complex square root of squareReal + j·squareImag: the real
                            // part is sqrt((|s| + Re)/2) and the imaginary part is Im/(2·real
                            // part).
                            double rootReal = Math.Sqrt(0.5 * Math.Abs(squareReal + Math.Sqrt(Square(squareReal) + Square(squareImag))));
                            double rootImag = squareImag / (2 * rootReal);
                            real1 = halfReal + rootReal;
                            imag1 = halfImag + rootImag;
                            real2 = halfReal - rootReal;
                            imag2 = halfImag - rootImag;
                        }
                        poleReal[index] = real1;
                        poleReal[index + 1] = real2;
                        poleImag[index] = imag1;
                        poleImag[index + 1] = imag2;
                        // With an odd prototype the real pole sits in slot 1, so its second root
                        // is saved before the reorder overwrites slot 2.
                        if (index == 1)
                        {
                            splitReal = real2;
                            splitImag = imag2;
                        }
                    }
                    // With an odd prototype, the real pole's two roots took slots 1 and 2, so the
                    // roots from slot 3 went to slots 3 and 4. Slot 2 is refilled from slot
                    // poleCount + 1 so the reorder finds that second root; for poleCount 3 this
                    // copies slot 4.
                    if (IsOdd(poleCount))
                    {
                        poleReal[2] = poleReal[poleCount + 1];
                        poleImag[2] = poleImag[poleCount + 1];
                    }
                    // Runs downward so each slot i is read before the writes to 2i - 1 and 2i,
                    // which only reach slots at or above i, can overwrite it; each stored root
                    // becomes a conjugate pair.
                    for (int i = poleCount; i >= 1; i--)
                    {
                        int index = 2 * i - 1;
                        poleReal[index] = poleReal[i];
                        poleReal[index + 1] = poleReal[i];
                        poleImag[index] = Math.Abs(poleImag[i]);
                        poleImag[index + 1] = -Math.Abs(poleImag[i]);
                    }
                    // The real prototype pole may give two distinct real poles, so slot 2 keeps its second root.
                    if (IsOdd(poleCount))
                    {
                        poleReal[2] = splitReal;
                        poleImag[2] = splitImag;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns without touching coefficients or history when IsValid is false, leaving any
        /// earlier design in place.
        /// </summary>
        public void Design()
        {
            if (!IsValid)
                return;
            numerator = new double[order + 1];
            denominator = new double[order + 1];
            // New history arrays mean that each successful redesign discards the filter's past
            // samples.
            inputHistory = new double[HistorySize];
            outputHistory = new double[HistorySize];
            double[] nextNumerator = new double[order + 1];
            double[] nextDenominator = new double[order + 1];

            ComputePoles();

            numerator[0] = 1;
            denominator[0] = 1;
            for (int i = 1; i <= order; i++)
            {
                numerator[i] = 0;
                denominator[i] = 0;
            }
            int offset = 0;
            int n = order;
            int pairs = n / 2;
            /* Is n odd? */
            if (IsOdd(order))
            {
                numerator[1] = -zeros[1];
                denominator[1] = -poleReal[1];
                offset = 1;
            }


            // Each pass multiplies in a second-order factor 1 + b1·z^-1 + b2·z^-2, with a1 and a2
            // for the poles. a2 is re² + im² for a conjugate pair and the plain product for two
            // real poles, whose imaginary parts are zero. A second-order Butterworth low-pass gets
            // numerator 1, 2, 1 before gain scaling.
            for (int pair = 1; pair <= pairs; pair++)
            {
                /* Combine the conjugate pair. */
                int index = (2 * pair - 1 + offset);
                double b1 = -(zeros[index] + zeros[index + 1]);
                double b2 = zeros[index] * zeros[index + 1];
                double a1 = -(poleReal[index] + poleReal[index + 1]);
                double a2 = poleReal[index] * poleReal[index + 1] - poleImag[index] * poleImag[index + 1];
                /* Add a conjugate couplet. */
                nextNumerator[1] = numerator[1] + b1 * numerator[0];
                nextDenominator[1] = denominator[1] + a1 * denominator[0];
                // New values go to the next arrays first because coefficient k needs the old
                // values at k - 1 and k - 2; updating in place would feed new values into them.
                for (int k = 2; k <= n; k++)
                {
                    nextNumerator[k] = numerator[k] + b1 * numerator[k - 1] + b2 * numerator[k - 2];
                    nextDenominator[k] = denominator[k] + a1 * denominator[k - 1] + a2 * denominator[k - 2];
                }
                for (int k = 1; k <= n; k++)
                {
                    numerator[k] = nextNumerator[k];
                    denominator[k] = nextDenominator[k];
                }
            }
            // Scales numerator so the peak response is 0 dB; the returned curve is discarded.
            FrequencyResponse(1000);
        }

        /// <summary>
        /// Both arrays are null before the first successful Design; in that case only historyIndex
        /// is reset.
        /// </summary>
        public void ClearHistory()
        {
            /* The filter has already been designed; only the history buffers
             * need to be cleared.
             */
            if (inputHistory != null)
            {
                ArrayExtensions.Clear(inputHistory);
            }
            if (outputHistory != null)
            {
                ArrayExtensions.Clear(outputHistory);
            }

            historyIndex = 0;
        }
        /// <summary>
        /// Fills the input history with value, as if the filter had long seen that constant.
        /// High-pass and band-pass have zeros at DC, so their steady output for a constant input is
        /// zero and their output history is cleared; for low-pass it takes value.
        /// </summary>
        public void ResetTo(double value)
        {
            /* A easy way to clear the filter to prepare for a resync. This just zeros out
             * the internal data. This one has the additional feature of clearing all samples
             * to dc.
             */
            this.historyIndex = 0;

            // historyIndex is reset even when no design exists yet.
            if (inputHistory == null || outputHistory == null)
                return;

            ArrayExtensions.Fill(inputHistory, value);

            if (inputHistory != null)
            {
                if (band == PassBand.LowPass)
                    ArrayExtensions.Fill(outputHistory, value);
                else
                    ArrayExtensions.Clear(outputHistory);
            }
        }
        public void Process(double[] input, long inputOffset, double[] output, long outputOffset, long length)
        {
            /* This is a general purpose slow filter, so don't use it for real time
             * useage especially.
             */

            double dither = (ditherSign) ? -1e-15 : 1e-15;
            // The tiny offset is added to every input sample of this call; its sign changes once
            // per call, not per sample.
            ditherSign = !ditherSign;

            for (int i = 0; i < length; i++)
            {
                double sum = 0;

                inputHistory[historyIndex] = input[inputOffset + i] + dither;

                /* First do the numerator. */
                for (int k = 0; k < numerator.Length; k++)
                {
                    // Direct form: the sum of b_k·x[n-k], minus the sum of a_k·y[n-k] for k from
                    // 1, with a0 taken as 1.
                    sum += numerator[k] * inputHistory[(historyIndex - k) & HistoryMask];
                }
                /* Now the denominator. */
                for (int k = 1; k < denominator.Length; k++)
                {
                    sum += -denominator[k] * outputHistory[(historyIndex - k) & HistoryMask];
                }

                /* And update our history. */
                outputHistory[historyIndex] = sum;
                historyIndex = (historyIndex + 1) & HistoryMask;
                output[outputOffset + i] = sum;
            }
        }
        /// <summary>
        /// Same difference equation for one sample, without the offset; it shares the histories
        /// with Process, so the two can be mixed on one stream.
        /// </summary>
        public float ProcessSample(float sample)
        {
            /* This is a general purpose slow filter, so don't use just this for real time
             * useage especially.
             */
            double sum = 0;

            inputHistory[historyIndex] = sample;

            /* First do the numerator. */
            for (int k = 0; k < numerator.Length; k++)
            {
                sum += numerator[k] * inputHistory[(historyIndex - k) & HistoryMask];
            }
            /* Now the denominator. */
            for (int k = 1; k < denominator.Length; k++)
            {
                sum += -denominator[k] * outputHistory[(historyIndex - k) & HistoryMask];
            }

            /* And update our history. */
            outputHistory[historyIndex] = sum;
            historyIndex = (historyIndex + 1) & HistoryMask;
            return (float)sum;
        }

        /* Plot out the frequency response of the filter in decibels, normalized
         * to a peak of 0 dB; the numerator is scaled to match.
         */
        public float[] FrequencyResponse(int points)
        {
            // Evaluates the transfer function at points frequencies spaced evenly from 0 to π
            // radians per sample, where π is the Nyquist frequency.
            float[] response = new float[points];

            double omega;
            double cosine;
            double sine;
            double numeratorReal;
            double numeratorImag;
            double denominatorReal;
            double denominatorImag;
            // peak starts at -100, so a response wholly below -100 dB is measured against -100
            // instead of its true peak.
            float peak = -100;
            // 10/ln 10 turns the natural log of a power ratio into decibels: scale·ln(P) =
            // 10·log10(P).
            float scale = (10 / (float)Math.Log(10));
            double step = Math.PI / (points - 1);

            for (int i = 0; i < points; i++)
            {
                // The end points are moved just inside 0 and π, where zeros at z = 1 or z = -1
                // would make the numerator zero and the log undefined.
                omega = i * step;

                /* Get around NaN */
                if (i == 0)
                    omega = 0.0003141592653589793;
                if (i == points - 1)
                    omega = 3.141278494324434;

                numeratorReal = 0;
                numeratorImag = 0;
                denominatorReal = 0;
                denominatorImag = 0;

                /* Grind through the numerators and denominators.. */
                for (int k = 0; k <= order; k++)
                {
                    // Sums b_k·e^(jkω) and a_k·e^(jkω); the sign of the imaginary part leaves the
                    // magnitude unchanged, and only the magnitude is used.
                    cosine = Math.Cos(k * omega);
                    sine = Math.Sin(k * omega);
                    numeratorReal += cosine * numerator[k];
                    numeratorImag += sine * numerator[k];
                    denominatorReal += cosine * denominator[k];
                    denominatorImag += sine * denominator[k];
                }
                /* Convert to power in decibels. */
                response[i] = scale * (float)Math.Log((Square(numeratorReal) + Square(numeratorImag)) / (Square(denominatorReal) + Square(denominatorImag)));

                peak = Math.Max(peak, response[i]);
            }

            /* Normalize the output. */
            for (int i = 0; i < points; i++)
                response[i] -= peak;

            // Amplitude factor that brings the peak to 0 dB; a peak of +6.02 dB gives about 0.5. A
            // later call finds the peak near 0 dB and leaves the numerator almost unchanged.
            double gain = Math.Pow(10, -0.05 * peak);
            for (int k = 0; k <= order; k++)
                numerator[k] *= (float)gain;

            return response;
        }
    }
}
