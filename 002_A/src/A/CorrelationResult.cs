/*
 * Immutable pair of a lag and its correlation sum; AutocorrelationPitchDetector creates one per
 * lag, and ToString shows only the sum.
 */
using System;

namespace A
{
    public class CorrelationResult
    {

        readonly int index;
        readonly double diff;

        public CorrelationResult(int index, double diff)
        {
            this.index = index;
            this.diff = diff;
        }

        public int Index { get { return this.index; } }

        public double Diff { get { return this.diff; } }

        public override string ToString()
        {
            return this.Diff.ToString();

        }
    }
}
