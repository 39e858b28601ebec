using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Splits incoming audio into a low and a high band and buffers both. Every _hop samples it
    /// detects pitch twice, _lag samples apart. The record carries the mean of the two when they
    /// agree within _delta, and 0 otherwise. A record is emitted for every hop, silent ones
    /// included. Nothing is built until SampleRate is set to 1 or more.
    /// </summary>
    public class PitchTracker
    {
        #region private constants

        private const int StepsPerOctave = 96;
        private const int MinBufferSize = 4;
        private const float DefaultLowestFreq = 50f;
        private const float DefaultHighestFreq = 1600f;
        private const int FrameMs = 40;
        private const float DefaultMinRms = 0.005f;
        private const float HopMs = 10f;
        private const float MinPitchChange = 0.005f;
        private const int NotesToTrigger = 1;
        private const float SecondsToTrigger = 1f;

        #endregion // private constants

        #region events

        /// <summary>
        /// Lets clients know that a pitch has been recorded
        /// </summary>
        public event PitchRecordedHandler OnPitchRecorded;

        #endregion // events

        #region fields

        // Contains misc methods used for pitch detection
        private PitchDetector _pitch;

        // Circular buffer of the low band audio data
        private RingBuffer<double> _buffer;

        // Circular buffer of the high band audio data
        private RingBuffer<double> _buffer2;

        // Sample rate of the data to be processed
        private double _freq;

        // Sample block to work with
        private double[] _window;
        private double[] _window2;

        // Length of sample block to work with
        private int _len;

        // Number of samples between successive pitch records
        private int _hop;

        // Number of pitch records so far
        private int _records;

        // Sample position of the next pitch record
        private long _recording;

        // Shift, in samples, between the two detections of a record
        private int _lag;

        // Allowable pitch variation between the two detections of a record
        private float _delta;

        // Whether recorded pitches are kept in a list
        private bool _keep;

        // Number of pitch records to keep; zero means unlimited
        private int _record;

        // Contains most recent pitch record
        private PitchRecord _current;

        // Filters that split the input into a low and a high band
        private IirFilter _inputFilter;
        private IirFilter _lowBandFilter;
        private IirFilter _inputFilter2;
        private IirFilter _highBandFilter;

        // Settable attribute that determines threshhold of silence vs. pitch, and therefore filters out background noise
        private float _sen = 0.01f;

        // Number of pitch records per second
        private int _mov = 50;

        // All pitches recorded are stored in this list
        private List<PitchRecord> _last = new List<PitchRecord>();

        #endregion // fields

        #region properties

        /// <summary>
        /// Sample rate of the audio to process, in Hz
        /// </summary>
        public double SampleRate
        {
            set
            {
                // Only a change of rate rebuilds. Initialize does nothing for rates below 1, so
                // the previous objects stay in use.
                if (_freq == value)
                {
                    return;
                }

                _freq = value;
                Initialize();
            }
        }

        /// <summary>
        /// Settable property that determines threshhold of silence vs. pitch, and therefore filters out background noise
        /// </summary>
        public float Sensitivity
        {
            set
            {
                // Clamped to 0.0001–1 and passed to the detector as its silence threshold. Any
                // change rebuilds the filters and buffers, which drops buffered audio.
                float sen = Math.Max(0.0001f, Math.Min(1.0f, value));

                if (_sen == sen)
                {
                    return;
                }

                _sen = sen;
                Initialize();
            }
        }

        /// <summary>
        /// Number of samples between successive pitch records
        /// </summary>
        public int HopSize => _hop;

        /// <summary>
        /// Number of pitch records per second, 1 to 100
        /// </summary>
        public int RecordsPerSecond
        {
            get => this._mov;
            set
            {
                // Clamped to 1–100, and unlike the other setters it rebuilds even when the value
                // is unchanged. _hop becomes round(rate / value), which is 882 samples at 44100 Hz
                // and 50 per second.
                this._mov = Math.Max(1, Math.Min(100, value));
                Initialize();
            }
        }

        /// <summary>
        /// Whether recorded pitches are kept in the list
        /// </summary>
        public bool KeepHistory
        {
            get
            {
                return _keep;
            }
            set
            {
                if (_keep == value)
                {
                    return;
                }

                _keep = value;
                // A new list replaces the old one, so views taken earlier from All keep the old
                // records. The Capacity set by HistoryLimit is not carried over.
                if (!_keep)
                {
                    _last = new List<PitchRecord>();
                }
            }
        }

        /// <summary>
        /// Number of pitch records to maintain in our internal list of pitches
        /// </summary>
        /// <remarks>Zero means unlimited</remarks>
        public int HistoryLimit
        {
            get
            {
                return _record;
            }
            set
            {
                _record = value;
                if (_record > 0 && _last.Count > _record)
                {
                    _last.RemoveRange(0, _last.Count - _record);
                }
                // List.Capacity throws for a negative value or for one below the current Count.
                if (_record != 0)
                {
                    _last.Capacity = _record;
                }
            }
        }

        /// <summary>
        /// Read-only list of all pitches so far; empty unless history is kept
        /// </summary>
        public IList<PitchRecord> All => _last.AsReadOnly();

        /// <summary>
        /// Most recently recorded pitch record
        /// </summary>
        public PitchRecord Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// Sample position of the next pitch record
        /// </summary>
        public long Position
        {
            get
            {
                return _recording;
            }
        }

        /// <summary>
        /// Default lower bound frequency for signals
        /// </summary>
        public static float LowestFrequency
        {
            get
            {
                return DefaultLowestFreq;
            }
        }

        /// <summary>
        /// Default upper bound frequency for signals
        /// </summary>
        public static float HighestFrequency
        {
            get
            {
                return DefaultHighestFreq;
            }
        }

        /// <summary>
        /// Exponential factor between neighboring pitch steps
        /// </summary>
        public static double StepFactor
        {
            get
            {
                return Math.Pow(2, 1.0 / StepsPerOctave);
            }
        }

        /// <summary>
        /// Half the number of samples a pitch record covers
        /// </summary>
        public int Latency
        {
            get
            {
                // At 44100 Hz this is (1779 + 220) / 2 = 999 samples.
                return (_len + _lag) / 2;
            }
        }

        #endregion // properties

        #region methods

        /// <summary>
        /// HIGH LEVEL function to clear all state
        /// </summary>
        public void Reset()
        {
            // The filters, buffers and windows come from Initialize, so a sample rate must be set
            // before Reset.
            _records = 0;
            _recording = 0;

            _last.Clear();

            _inputFilter.ClearHistory();
            _lowBandFilter.ClearHistory();
            _inputFilter2.ClearHistory();
            _highBandFilter.ClearHistory();

            this._buffer.Reset();
            this._buffer.Clear();
            this._buffer2.Reset();
            this._buffer2.Clear();
            ArrayExtensions.Clear(this._window);
            ArrayExtensions.Clear(this._window2);

            this._buffer.StartPosition = -_lag;
            this._buffer.Count = _lag;

            this._buffer2.StartPosition = -_lag;
            this._buffer2.Count = _lag;
        }

        /// <summary>
        /// HIGH LEVEL function to ingest audio samples to produce a list of pitch records. 
        /// </summary>
        /// <remarks>
        /// Triggers the OnPitchRecorded event for each pitch record produced.
        /// 
        /// A 'pitch record' contains the MIDI note number, as well as information about how many cents the pitch is off
        /// from that note.
        /// </remarks>
        /// <param name="samples">Monoral audio PCM data</param>
        /// <param name="count">Number of samples to process; zero means all</param>
        public void Process(double[] samples, int count = 0)
        {
            if (samples == null)
            {
                throw new ArgumentNullException(KD.UN(84194), KD.UN(84211));
            }

            // Process audio in small blocks, trigger event when pitch is recorded
            int img = 0;
            // A count of zero, or one past the end, processes the whole array.
            int lmt = count == 0 ? samples.Length : Math.Min(count, samples.Length);
            while (img < lmt)
            {
                // Filter the block into both bands
                int len = Math.Min(lmt - img, _len + _lag);
                _inputFilter.Process(samples, img, _window, 0L, len);
                _lowBandFilter.Process(_window, 0L, _window, 0L, len);
                _inputFilter2.Process(samples, img, this._window2, 0L, len);
                _highBandFilter.Process(this._window2, 0L, this._window2, 0L, len);

                // Feed buffers
                _buffer.Write(_window, len);
                _buffer2.Write(_window2, len);

                // Each pass advances _recording by _hop, so one block can produce several records
                // or none.
                while (_buffer.Read(_window, _recording, _len + _lag))
                {
                    double pitch = 0;

                    _buffer2.Read(_window2, _recording, _len + _lag);
                    double pitch1 = _pitch.DetectPitch(_window, _window2, _len);

                    if (pitch1 > 0)
                    {
                        // Check the pitch again a little later before accepting it
                        ArrayExtensions.CopyTo(_window, _window, _lag, 0, _len);
                        ArrayExtensions.CopyTo(_window2, _window2, _lag, 0, _len);

                        double pitch2 = _pitch.DetectPitch(_window, _window2, _len);
                        // The two detections must differ by less than about 5%. 200 and 209 Hz
                        // differ by 0.045 and average to 204.5. 200 and 211 differ by 0.055, so
                        // the record gets 0.
                        if (pitch2 > 0 && Math.Max(pitch1, pitch2) / Math.Min(pitch1, pitch2) - 1 < _delta)
                        {
                            pitch = (pitch1 + pitch2) * 0.5;
                        }
                    }

                    // Fire event
                    this.Record(pitch);

                    // Advance to next record
                    _recording += _hop;
                    // RecordIndex in the emitted record is the count before this increment, so the
                    // first record is 0.
                    _records++;
                }

                img += len;
            }
        }

        /// <summary>
        /// Get this all up and running
        /// </summary>
        private void Initialize()
        {
            // Every setter calls this. It replaces the detector, all four filters, the windows and
            // both buffers, so filter state and buffered audio are lost. The detector always uses
            // the default 50–1600 Hz range.
            if (_freq < 1)
            {
                return;
            }

            // For pitch calculation
            _pitch = new PitchDetector(_freq, DefaultLowestFreq, DefaultHighestFreq, _sen);

            // Filters for the low band
            _inputFilter = new IirFilter();
            _inputFilter.Family = IirFilter.FilterFamily.Butterworth;
            _inputFilter.Band = IirFilter.PassBand.HighPass;
            _inputFilter.Order = 5;
            _inputFilter.LowFrequency = 45f;
            _inputFilter.SampleRate = (float)_freq;

            _lowBandFilter = new IirFilter();
            _lowBandFilter.Family = IirFilter.FilterFamily.Butterworth;
            _lowBandFilter.Band = IirFilter.PassBand.LowPass;
            _lowBandFilter.Order = 5;
            // The low and high chains are set up alike except for this value: 280 for the low band
            // and 1500 for the high band.
            _lowBandFilter.HighFrequency = 280f;
            _lowBandFilter.SampleRate = (float)_freq;

            // Filters for the high band
            _inputFilter2 = new IirFilter();
            _inputFilter2.Family = IirFilter.FilterFamily.Butterworth;
            _inputFilter2.Band = IirFilter.PassBand.HighPass;
            _inputFilter2.Order = 5;
            _inputFilter2.LowFrequency = 45f;
            _inputFilter2.SampleRate = (float)_freq;

            _highBandFilter = new IirFilter();
            _highBandFilter.Family = IirFilter.FilterFamily.Butterworth;
            _highBandFilter.Band = IirFilter.PassBand.LowPass;
            _highBandFilter.Order = 5;
            _highBandFilter.HighFrequency = 1500f;
            _highBandFilter.SampleRate = (float)_freq;

            // Init ginormous variables
            _lag = (int)(0.004999999888241291 * this._freq);
            // _lag is 5 ms, which is 220 at 44100 Hz, and _delta is about 5%. _len is 40 ms plus
            // 16, which is 1779 at 44100 Hz because the literal just under 0.04 truncates 1764 to
            // 1763. The windows of _len + _lag (1999) cover the detector's longest period plus the
            // samples it compares. Each buffer holds one second plus 10000 samples.
            this._delta = 0.049999997f;
            this._len = (int)(0.03999999910593033 * _freq) + 16;
            this._window = new double[this._len + _lag];
            this._window2 = new double[this._len + _lag];
            _hop = (int)Math.Round(this._freq / _mov);
            this._buffer = new RingBuffer<double>((int)(1 * _freq + 0.5) + 10000);
            this._buffer2 = new RingBuffer<double>((int)(1 * _freq + 0.5) + 10000);
        }

        /// <summary>
        /// Inform the user of a new most recent pitch and the index of the record
        /// </summary>
        /// <param name="pitch">Most recent pitch in Hz</param>
        private void Record(double pitch)
        {
            int intM = 0;
            int intC = 0;

            // A pitch of 0 is below the 20 Hz floor, so a silent record gets note 0 and cents 0.
            PitchDetector.MidiNoteFromFrequency(pitch, out intM, out intC);

            PitchRecord pitchRecord;
            pitchRecord = default(PitchRecord);
            pitchRecord.RecordIndex = _records;
            pitchRecord.Pitch = pitch;
            pitchRecord.MidiNote = intM;
            pitchRecord.MidiCents = intC;
            this._current = pitchRecord;

            // Keep the record if requested
            if (_keep)
            {
                // With a positive limit only the newest _record entries stay; zero keeps
                // everything.
                if (_record > 0)
                {
                    if (_last.Count >= _record)
                    {
                        _last.RemoveAt(0);
                    }
                }
                _last.Add(pitchRecord);
            }

            // Handlers run synchronously on the thread calling Process.
            PitchRecordedHandler handler = OnPitchRecorded;
            if (handler != null)
            {
                handler(this, pitchRecord);
            }
        }

        #endregion // methods
        #region structs

        /// <summary>
        /// This struct is passed when a pitch is recorded
        /// </summary>
        public struct PitchRecord
        {
            // Which pitch record just got created
            private int _intRecordIndex;

            // Most recently calculated pitch in Hz
            private double _dblPitch;

            // Corresponding midi note number
            private int _intMidiNote;

            // More midi note data
            private int _intMidiCents;

            /// <summary>
            /// Zero-based position of the record since the last Reset.
            /// </summary>
            public int RecordIndex
            {
                get
                {
                    return _intRecordIndex;
                }
                set
                {
                    _intRecordIndex = value;
                }
            }

            /// <summary>
            /// In Hz, or 0 when no pitch passed both detections.
            /// </summary>
            public double Pitch
            {
                get
                {
                    return _dblPitch;
                }
                set
                {
                    _dblPitch = value;
                }
            }

            public int MidiNote
            {
                get
                {
                    return _intMidiNote;
                }
                set
                {
                    _intMidiNote = value;
                }
            }

            /// <summary>
            /// Note minus exact pitch, in hundredths, truncated; it is negative when sharp.
            /// </summary>
            public int MidiCents
            {
                get
                {
                    return _intMidiCents;
                }
                set
                {
                    _intMidiCents = value;
                }
            }
        }

        #endregion // structs

        #region delegates

        /// <summary>
        /// Receives the tracker and a copy of the record, since PitchRecord is a struct.
        /// </summary>
        public delegate void PitchRecordedHandler(PitchTracker sender, PitchRecord pitchRecord);

        #endregion // delegates
    }
}
