/*
 * Turns a stream of double samples into one PitchRecord per hop. Process cuts the input into
 * chunks no longer than a frame, passes each chunk through two chained XG objects per band into
 * lowBandFrame and highBandFrame, hands those to the two ZG buffers, and then, for every frame the
 * low buffer yields at samplePosition, calls pitchEstimator.MY twice and keeps the mean only when
 * both results agree. AddRecord turns each value into a record, keeps it as CurrentRecord and
 * optionally in History, and raises PitchDetected. Initialize builds all of this from the sample
 * rate, so SampleRate must be set to 1 or more before Reset or Process.
 */
using A;
using SBS;
using System;
using System.Collections.Generic;
using System.Threading;

namespace A
{
    /// <summary>
    /// Pitch detection with frequency to midi note conversion
    /// </summary>
    public class PitchTracker
    {
        // instance data ====================================================
        private const int PitchStepsPerOctave = 96;
        private const int SubSteps = 4;
        // 0.01
        private float detectionThreshold = 0.01f;
        /// <summary>
        /// The values 50 and 1600 also appear as literals in MinFrequency, MaxFrequency and
        /// Initialize, so changing them means editing each of those places too.
        /// </summary>
        private const float MinFrequencyHz = 50f;
        private const float MaxFrequencyHz = 1600f;
        private const int WindowMilliseconds = 40;
        private const float OverlapSeconds = 0.005f;
        private const float ToleranceFactor = 10f;
        private const float OffsetSeconds = 0.005f;
        private const int MinDetectRate = 1;
        private const float BufferSeconds = 1f;
        private GG pitchEstimator;
        private ZG<double> lowBandBuffer;
        private ZG<double> highBandBuffer;
        /// <summary>
        /// Stays 0 until SampleRate is set; Initialize returns early below 1, so every object and
        /// frame used by Process and Reset is null until then.
        /// </summary>
        private double sampleRate;
        private int detectRate = 50;
        private double[] lowBandFrame;
        private double[] highBandFrame;
        private int windowSize;
        private int hopSize;
        private int recordIndex;
        /// <summary>
        /// Read position of the next frame; grows by hopSize per record, so with a hop of 882 the
        /// tenth record starts at 7938.
        /// </summary>
        private long samplePosition;
        private int offsetSize;
        private float agreementTolerance;
        private bool keepHistory;
        private int historyCapacity;
        private List<PitchRecord> history = new List<PitchRecord>();
        private PitchRecord currentRecord;
        private XG lowBandHighPass;
        private XG lowBandLowPass;
        private XG highBandHighPass;
        private XG highBandLowPass;
        private PitchRecordHandler pitchDetected;
        /// <summary>
        /// The accessors build the new delegate and swap it in with Interlocked.CompareExchange,
        /// retrying whenever another thread changed the field between the read and the swap, so
        /// concurrent subscribes and unsubscribes do not overwrite each other.
        /// </summary>
        public event PitchRecordHandler PitchDetected
        {
            add
            {
                PitchRecordHandler current = this.pitchDetected;
                PitchRecordHandler original;
                do
                {
                    original = current;
                    PitchRecordHandler combined = (PitchRecordHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange<PitchRecordHandler>(ref this.pitchDetected, combined, original);
                }
                while (current != original);
            }
            remove
            {
                PitchRecordHandler current = this.pitchDetected;
                PitchRecordHandler original;
                do
                {
                    original = current;
                    PitchRecordHandler reduced = (PitchRecordHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange<PitchRecordHandler>(ref this.pitchDetected, reduced, original);
                }
                while (current != original);
            }
        }
        /// <summary>
        /// A new rate calls Initialize, which creates fresh XG, ZG and estimator objects and
        /// frames, so samples buffered under the old rate are not carried over; the same rate does
        /// nothing.
        /// </summary>
        public double SampleRate
        {
            set
            {
                if (this.sampleRate == value)
                {
                    return;
                }
                this.sampleRate = value;
                this.Initialize();
            }
        }
        public float Threshold
        {
            set
            {
                // Clamped to 0.0001..1, so 5 becomes 1 and 0 becomes 0.0001; only a changed value
                // triggers Initialize.
                float clamped = Math.Max(0.0001f, Math.Min(1f, value));
                if (this.detectionThreshold == clamped)
                {
                    return;
                }
                this.detectionThreshold = clamped;
                this.Initialize();
            }
        }
        public int HopSize
        {
            get
            {
                return this.hopSize;
            }
        }
        public int DetectRate
        {
            get
            {
                return this.detectRate;
            }
            set
            {
                // Clamped to 1..100 and always rebuilds, even for the same value; 0 becomes 1,
                // which makes hopSize one full second of samples.
                this.detectRate = Math.Max(1, Math.Min(100, value));
                this.Initialize();
            }
        }
        public bool KeepHistory
        {
            get
            {
                return this.keepHistory;
            }
            set
            {
                if (this.keepHistory == value)
                {
                    return;
                }
                this.keepHistory = value;
                // Turning history off swaps in a new empty list, which drops the Capacity reserved
                // by HistoryCapacity, though AddRecord still applies the count limit.
                if (!this.keepHistory)
                {
                    this.history = new List<PitchRecord>();
                }
            }
        }
        public int HistoryCapacity
        {
            get
            {
                return this.historyCapacity;
            }
            set
            {
                this.historyCapacity = value;
                // List.Capacity throws if set below the current record count, so the oldest records
                // are dropped first. A value of 0 or less makes AddRecord keep every record.
                if (this.historyCapacity > 0)
                {
                    if (this.history.Count > this.historyCapacity)
                    {
                        this.history.RemoveRange(0, this.history.Count - this.historyCapacity);
                    }
                    this.history.Capacity = this.historyCapacity;
                }
            }
        }
        /// <summary>
        /// Wraps the list held at call time; since turning KeepHistory off replaces that list, a
        /// wrapper taken earlier keeps showing the old records.
        /// </summary>
        public IList<PitchRecord> History
        {
            get
            {
                return this.history.AsReadOnly();
            }
        }
        public PitchRecord CurrentRecord
        {
            get
            {
                return this.currentRecord;
            }
        }
        public long SamplePosition
        {
            get
            {
                return this.samplePosition;
            }
        }
        public static float MinFrequency
        {
            get
            {
                return 50f;
            }
        }
        public static float MaxFrequency
        {
            get
            {
                return 1600f;
            }
        }
        /// <summary>
        /// 2 to the power 1/96, about 1.00725, the frequency ratio of one step when an octave has
        /// 96 steps.
        /// </summary>
        public static double PitchStepRatio
        {
            get
            {
                return Math.Pow(2.0, 0.010416666666666666);
            }
        }
        /// <summary>
        /// Half a full frame in samples: at 44100 Hz that is (1779 + 220) / 2 = 999.
        /// </summary>
        public int Latency
        {
            get
            {
                return (this.windowSize + this.offsetSize) / 2;
            }
        }
        /// <summary>
        /// Zeroes recordIndex and samplePosition, clears history and calls the listed members on
        /// each XG, ZG and frame; currentRecord and subscribers are left as they are. Every object
        /// touched is created by Initialize, so a sample rate must be set first.
        /// </summary>
        public void Reset()
        {
            this.recordIndex = 0;
            this.samplePosition = 0L;
            this.history.Clear();
            this.lowBandHighPass.SY();
            this.lowBandLowPass.SY();
            this.highBandHighPass.SY();
            this.highBandLowPass.SY();
            this.lowBandBuffer.MY();
            this.lowBandBuffer.YY();
            this.highBandBuffer.MY();
            this.highBandBuffer.YY();
            UG.MY(this.lowBandFrame);
            UG.MY(this.highBandFrame);
            this.lowBandBuffer.MY = (long)(-(long)this.offsetSize);
            this.lowBandBuffer.MY = this.offsetSize;
            this.highBandBuffer.MY = (long)(-(long)this.offsetSize);
            this.highBandBuffer.MY = this.offsetSize;
        }
        /// <summary>
        /// A count of 0 means the whole array, a larger count is cut to samples.Length and a
        /// negative one processes nothing. One call may raise PitchDetected several times or not at
        /// all.
        /// </summary>
        public void Process(double[] samples, int count = 0)
        {
            if (samples == null)
            {
                throw new ArgumentNullException(SJ.MY(81687), SJ.MY(81704));
            }
            int offset = 0;
            int total = ((count == 0) ? samples.Length : Math.Min(count, samples.Length));
            int chunk;
            for (; offset < total; offset += chunk)
            {
                // Chunks are capped at the frame length because the XG calls below write chunk
                // samples into the frame arrays from index 0; 5000 samples at 44100 Hz go in
                // chunks of 1999, 1999 and 1002.
                chunk = Math.Min(total - offset, this.windowSize + this.offsetSize);
                this.lowBandHighPass.MY(samples, (long)offset, this.lowBandFrame, 0L, (long)chunk);
                this.lowBandLowPass.MY(this.lowBandFrame, 0L, this.lowBandFrame, 0L, (long)chunk);
                this.highBandHighPass.MY(samples, (long)offset, this.highBandFrame, 0L, (long)chunk);
                this.highBandLowPass.MY(this.highBandFrame, 0L, this.highBandFrame, 0L, (long)chunk);
                this.lowBandBuffer.MY(this.lowBandFrame, chunk);
                this.highBandBuffer.MY(this.highBandFrame, chunk);
                // Repeats while the low buffer returns true for a frame at samplePosition; each
                // pass makes exactly one record and moves on by hopSize.
                while (this.lowBandBuffer.MY(this.lowBandFrame, this.samplePosition, this.windowSize + this.offsetSize))
                {
                    bool highReady = this.highBandBuffer.MY(this.highBandFrame, this.samplePosition, this.windowSize + this.offsetSize);
                    double first = this.pitchEstimator.MY(this.lowBandFrame, this.highBandFrame, this.windowSize);
                    double second = 0.0;
                    double pitch = 0.0;

                    // Pitch stays 0 unless both calls return positive values that agree; a 0 is
                    // still recorded, so there is one record per hop.
                    if (first > 0.0)
                    {
                        UG.MY(this.lowBandFrame, this.lowBandFrame, 0 + this.offsetSize, 0, this.windowSize);
                        UG.MY(this.highBandFrame, this.highBandFrame, 0 + this.offsetSize, 0, this.windowSize);
                        second = this.pitchEstimator.MY(this.lowBandFrame, this.highBandFrame, this.windowSize);
                        if (second > 0.0)
                        {
                            // The relative gap must be under 0.05: 200 and 208 give 0.04 and a
                            // pitch of 204, while 200 and 212 give 0.06 and pitch stays 0.
                            if (Math.Max(first, second) / Math.Min(first, second) - 1.0 < (double)this.agreementTolerance)
                            {
                                pitch = (first + second) * 0.5;
                            }
                        }
                    }
                    this.AddRecord(pitch);
                    this.samplePosition += this.hopSize;
                    this.recordIndex++;
                }
            }
        }
        /// <summary>
        /// A rate below 1 returns before anything is built, leaving earlier objects, or nulls, in
        /// place.
        /// </summary>
        private void Initialize()
        {
            if (this.sampleRate < 1.0)
            {
                return;
            }
            this.pitchEstimator = new GG(this.sampleRate, 50f, 1600f, this.detectionThreshold);
            this.lowBandHighPass = new XG();
            this.lowBandHighPass.MY = XG.IG.YY;
            this.lowBandHighPass.MY = XG.OG.SY;
            this.lowBandHighPass.MY = 5;
            this.lowBandHighPass.YY = 45f;
            this.lowBandHighPass.MY = (float)this.sampleRate;
            this.lowBandLowPass = new XG();
            this.lowBandLowPass.MY = XG.IG.YY;
            this.lowBandLowPass.MY = XG.OG.YY;
            this.lowBandLowPass.MY = 5;
            this.lowBandLowPass.SY = 280f;
            this.lowBandLowPass.MY = (float)this.sampleRate;
            this.highBandHighPass = new XG();
            this.highBandHighPass.MY = XG.IG.YY;
            this.highBandHighPass.MY = XG.OG.SY;
            this.highBandHighPass.MY = 5;
            this.highBandHighPass.YY = 45f;
            this.highBandHighPass.MY = (float)this.sampleRate;
            this.highBandLowPass = new XG();
            this.highBandLowPass.MY = XG.IG.YY;
            this.highBandLowPass.MY = XG.OG.YY;
            this.highBandLowPass.MY = 5;
            this.highBandLowPass.SY = 1500f;
            this.highBandLowPass.MY = (float)this.sampleRate;
            // At 44100 Hz offsetSize is 220 and windowSize is 1763 + 16 = 1779, so each frame
            // array holds 1999 samples.
            this.offsetSize = (int)((double)0.005f * this.sampleRate);
            this.agreementTolerance = 0.049999997f;
            this.windowSize = (int)((double)0.04f * this.sampleRate) + 16;
            this.lowBandFrame = new double[this.windowSize + this.offsetSize];
            this.highBandFrame = new double[this.windowSize + this.offsetSize];
            // Samples between records: round(44100 / 50) = 882, or 441 at a DetectRate of 100.
            this.hopSize = (int)Math.Round(this.sampleRate / (double)this.detectRate);
            // Sized from one second of samples plus 10000, so 54100 at 44100 Hz.
            this.lowBandBuffer = new ZG<double>((int)(this.sampleRate * 1.0 + 0.5) + 10000);
            this.highBandBuffer = new ZG<double>((int)(this.sampleRate * 1.0 + 0.5) + 10000);
        }
        /// <summary>
        /// Builds the record for one hop from GG.MY's out values, makes it CurrentRecord, appends
        /// it to history when kept, then raises PitchDetected, so handlers already find it in
        /// History.
        /// </summary>
        private void AddRecord(double pitch)
        {
            int midiNote;
            int midiCents;
            bool found = GG.MY(pitch, out midiNote, out midiCents);
            PitchRecord record = default(PitchRecord);
            record.RecordIndex = this.recordIndex;
            record.Pitch = pitch;
            record.MidiNote = midiNote;
            record.MidiCents = midiCents;
            this.currentRecord = record;
            if (this.keepHistory)
            {
                // With a positive capacity the oldest record goes first, so a capacity of 3 holds
                // records 7, 8 and 9 after ten hops.
                if (this.historyCapacity > 0)
                {
                    if (this.history.Count >= this.historyCapacity)
                    {
                        this.history.RemoveAt(0);
                    }
                }
                this.history.Add(record);
            }
            // Copied to a local so an unsubscribe on another thread between the null check and the
            // call cannot leave a null delegate to invoke.
            PitchRecordHandler handler = this.pitchDetected;
            if (handler != null)
            {
                handler(this, record);
            }
        }
        public delegate void PitchRecordHandler(PitchTracker sender, PitchRecord pitchRecord);
        /// <summary>
        /// Plain value type; a Pitch of 0 marks a hop where no value passed the checks in Process.
        /// </summary>
        public struct PitchRecord
        {
            private int recordIndex;
            private double pitch;
            private int midiNote;
            private int midiCents;
            public int RecordIndex
            {
                get
                {
                    return this.recordIndex;
                }
                set
                {
                    this.recordIndex = value;
                }
            }
            public double Pitch
            {
                get
                {
                    return this.pitch;
                }
                set
                {
                    this.pitch = value;
                }
            }
            public int MidiNote
            {
                get
                {
                    return this.midiNote;
                }
                set
                {
                    this.midiNote = value;
                }
            }
            public int MidiCents
            {
                get
                {
                    return this.midiCents;
                }
                set
                {
                    this.midiCents = value;
                }
            }
        }
    }
}
