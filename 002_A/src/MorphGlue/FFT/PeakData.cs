using System;

namespace MorphGlue.FFT
{
    /// <summary>
    /// A collection of 3 indicies in to the fft data 
    /// the actual index for the peak bin and the next one 
    /// either way
    /// 
    /// The data is explicit rather than relying on an index
    /// because tracking peaks from one analysis to the next
    /// would be otherwise impossible
    /// 
    /// Also includes a calculated, meta piece the magnitude
    /// of the peak, also processed out of the data bins as
    /// well as the frequency of the FFT data at the BinStart
    /// index
    /// 
    /// </summary>
    public class PeakData
    {

        // offset of where the peak is in the fftdata located at the bin start index
        private int _binStart;
        // PeakData gets processed with the extrapolated BinIncrement index along with BinStart index as it gets to full length
        private int _binEnd;

        // size of slice of fft data, in this case, all peak data is 3 wide (for Math.Log10 calcs)
        private readonly int _binMax;

        // extrapolated amplitude of the peak, processing is careful to keep the calculation 
        // confined the the same bin size either way
        private double _magnitude;

        // frequency of the fftdata document at the BinStart index
        private double _frequency;

        private double _ratio;

        // the lineageindex is the index in to the FftAnalysis lineage list
        private int _lineageIndex;

        /// <summary>
        /// PeakData constructor
        /// </summary>
        /// <param name="binMax"></param>
        public PeakData(int binMax)
        {
            // `BinStart` and `BinEnd` are set one bin either side of the peak. For `BinMax` 0 the
            // start is -1, so readers of these indices must check the range.
            this.BinStart = binMax - 1;
            this.BinEnd = binMax + 1;
            this._binMax = binMax;
            // The ratio defaults to 1, and a `LineageIndex` of -1 means the peak has not been
            // assigned to a lineage.
            this.Ratio = 1; // default value
            LineageIndex = -1; // not set
        }
        public int BinStart { get => _binStart; set => _binStart = value; } // left if the peakbinmax index in the fftdata 
        public int BinEnd { get => _binEnd; set => _binEnd = value; } // right side of BinMax index in the fftdata 
        public int BinMax { get => _binMax; } // original index in the fftdata document

        public double Magnitude { get => _magnitude; set => _magnitude = value; } // magnitude (height in the chart) 
        public double Frequency { get => _frequency; set => _frequency = value; } // the expanded, high fidelity frequency of this peak at the peak bin 

        public double Ratio { get => _ratio; set => _ratio = value; } // the ratio of the second peak in the data vs the first 

        public int LineageIndex { get => _lineageIndex; set => _lineageIndex = value; } // the index in to the _peakLineage

        public override string ToString()
        {
            // Produces text such as "123.46Hz:Mag=4.20:Ratio=1:I-1". Frequency and magnitude are
            // rounded to two decimals.
            return string.Format("{0:N2}Hz:Mag={1:N2}:Ratio={2}:I{3}", Frequency, Magnitude, Ratio, LineageIndex);
        }
    }

}
