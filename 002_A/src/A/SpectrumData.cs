/*
 * Holds one frame of spectrum data: the raw bins, the averaged bars, their extremes and the
 * volume, which the renderers read and the control refills on each timer tick. Clone gives an
 * independent copy with fresh arrays, so stored frames do not change when the source arrays are
 * refilled.
 */
using System;

namespace A
{
    public class SpectrumData
    {
        private int spectrumSize;
        private double[] spectrumArray;
        private double[] spectrumBars;
        private double maxSpectrumAmplitude;
        private double minSpectrumAmplitude;
        private double volume;

        /// <summary>
        /// The maximum starts at 0, which the bar and circle renderers treat as no data, and the
        /// minimum starts at Double.MaxValue, so any real value lowers it.
        /// </summary>
        public SpectrumData()
        {
            MaxSpectrumAmplitude = 0;
            MinSpectrumAmplitude = Double.MaxValue;
            SpectrumSize = 0;
            SpectrumArray = null;
            SpectrumBars = null;

        }
        /// <summary>
        /// The control sets this to the number of bins it requests; this class does not check it
        /// against the array length.
        /// </summary>
        public int SpectrumSize
        {
            get
            {
                return spectrumSize;
            }
            set
            {
                spectrumSize = value;
            }
        }
        public double[] SpectrumArray 
        {
            get
            {
                return spectrumArray;
            }
            set
            {
                spectrumArray = value;
            }
        }
        public double[] SpectrumBars
        {
            get
            {
                return spectrumBars;
            }
            set
            {
                spectrumBars = value;
            }
        }
        public double MaxSpectrumAmplitude
        {
            get
            {
                return maxSpectrumAmplitude;
            }
            set
            {
                maxSpectrumAmplitude = value;
            }
        }

        public double MinSpectrumAmplitude
        {
            get
            {
                return minSpectrumAmplitude;
            }
            set 
            {
                minSpectrumAmplitude = value;
            }
        }
        public double Volume
        {
            get
            {
                return volume;
            }
            set
            {
                volume = value;
            }
        }

        /// <summary>
        /// Both arrays must be non-null, because their lengths are read to size the copies; the
        /// scalar values are copied directly.
        /// </summary>
        public SpectrumData Clone()
        {
            SpectrumData copy = new SpectrumData();
            copy.SpectrumSize = this.SpectrumSize;
            copy.SpectrumArray = new double[SpectrumArray.Length];
            Array.Copy(SpectrumArray, copy.SpectrumArray, copy.SpectrumArray.Length);

            copy.SpectrumBars = new double[SpectrumBars.Length];
            Array.Copy(SpectrumBars, copy.SpectrumBars, copy.SpectrumBars.Length);

            copy.MaxSpectrumAmplitude = this.MaxSpectrumAmplitude;
            copy.MinSpectrumAmplitude = this.MinSpectrumAmplitude;
            copy.Volume = this.Volume;
            return copy;
        }
    }
}
