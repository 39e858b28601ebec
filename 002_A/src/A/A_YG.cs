/*
 * Analyzes recorded voice files block by block and displays the results. VoiceSample reads a file
 * in 2048-byte blocks on a worker thread and runs pitch tracking and an FFT over a sliding
 * four-block window for each block. It then groups runs of voiced blocks into PeakArea records and
 * derives a weighted fundamental frequency. NG keeps VoiceSample objects by case-insensitive name,
 * and VoiceAnalysisTask starts and cancels one analysis and passes its events on. SpectrogramForm
 * draws an FftAnalysis as red pixels of varying alpha over shaded peak areas, computing its
 * columns on a background thread. RunningStatistics keeps a streaming mean and variance, and
 * MagnitudeRangeAnalyzer finds the sample extremes inside a time window of a file.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MorphGlue.FFT;

namespace A
{	
	/// <summary>
	/// Shows a spectrogram for one FftAnalysis. Scaled columns are built on a worker thread, sized
	/// to the picture box. _busy blocks painting and a second worker while one runs, and _stale
	/// asks for one more pass with the newest data once that worker ends.
	/// </summary>
	public class SpectrogramForm : Form
	{
		private FftAnalysis _fftData;
		/// <summary>
		/// Peak magnitude captured with the columns; it is the divisor that turns each cell into an
		/// amplitude when painting.
		/// </summary>
		private double _maxMagnitude;
		/// <summary>
		/// Size handed to the worker, read from pbGraph on the UI thread before each computation
		/// starts.
		/// </summary>
		private int _graphWidth;
		private int _graphHeight;
		private PeakArea[] _peakAreas;
		private bool _busy;
		/// <summary>
		/// Set when new data arrives while a worker runs; ComputeFinished then refreshes once more.
		/// </summary>
		private bool _stale;
		private Thread _worker;
		/// <summary>
		/// Column j is drawn at pixel x = j, and entry k of a column is drawn k pixels up from the
		/// bottom.
		/// </summary>
		private List<double[]> _columns = new List<double[]>();
		private IContainer components;
		private PictureBox pbGraph;

		public SpectrogramForm(FftAnalysis fftData, PeakArea[] peakAreas)
		{
            this.InitializeComponent();
            // Double buffering with all painting done in WM_PAINT keeps the per-pixel redraw from
            // flickering; ResizeRedraw repaints on every size change.
            base.SetStyle(ControlStyles.DoubleBuffer, value: true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
            base.SetStyle(ControlStyles.UserPaint, value: true);
            base.SetStyle(ControlStyles.ResizeRedraw, value: true);
            this._fftData = fftData;
            this._peakAreas = peakAreas;
        }

        private void GraphForm_Load(object sender, EventArgs e)
        {
            // The picture box has its laid-out size only at load, so the first computation waits
            // until here.
            this._graphWidth = this.pbGraph.Width;
            this._graphHeight = this.pbGraph.Height;
            this.RefreshGraph();
        }

        /// <summary>
        /// Swaps in new data for an open form and samples the picture box size again, so the
        /// columns match its current size.
        /// </summary>
        public void SetData(FftAnalysis fftData, PeakArea[] peakAreas)
        {
            this._fftData = fftData;
            this._peakAreas = peakAreas;
            this._graphWidth = this.pbGraph.Width;
            this._graphHeight = this.pbGraph.Height;
            this.RefreshGraph();
        }

        /// <summary>
        /// Has three outcomes. While a worker runs, the request is only remembered. With data
        /// (MaxMagnitude above zero), a worker starts. Without data, the columns are dropped so the
        /// paint shows the no-data message.
        /// </summary>
        private void RefreshGraph()
        {
            // The title gains the data's name only when the name is non-empty; otherwise the
            // previous title stays.
            if (this._fftData.Name != string.Empty)
            {
                this.Text = MorphVOXPro.MyResources.SPECTROGRAM + ": " + this._fftData.Name;
            }
            if (this._busy)
            {
                // Only one worker writes _columns at a time; the running one is followed by this
                // data when it finishes.
                this._stale = true;
            }
            else if (this._fftData.MaxMagnitude > 0.0)
            {
                this._busy = true;
                this._worker = new Thread(ComputeColumns);
                this._worker.Start();
            }
            else
            {
                this._columns.Clear();
                this.Invalidate(invalidateChildren: true);
            }
        }

        /// <summary>
        /// Runs on the worker thread. MaxMagnitude is checked again so a zero maximum never becomes
        /// the painting divisor. The whole list is replaced rather than filled in place, and the
        /// paint handler skips it while _busy is set.
        /// </summary>
        private void ComputeColumns()
        {
            if (this._fftData.MaxMagnitude > 0.0)
            {
                this._columns = this._fftData.GetScaledData(this._graphWidth, this._graphHeight);
                this._maxMagnitude = this._fftData.MaxMagnitude;
            }
            this.ComputeFinished();
        }

        /// <summary>
        /// Called from the worker and re-entered through Invoke, so the flags and the repaint are
        /// handled on the UI thread. Invoke blocks the worker until that call returns.
        /// </summary>
        private void ComputeFinished()
        {
            if (base.InvokeRequired)
            {
                RefreshCallback method = ComputeFinished;
                Invoke(method, new object[0]);
            }
            else
            {
                this._busy = false;
                // A request that arrived while busy is served now. RefreshGraph sees _busy cleared
                // and starts a fresh worker, which sets _busy again, so the repaint below paints
                // nothing until that worker ends.
                if (this._stale)
                {
                    this._stale = false;
                    this.RefreshGraph();
                }
                this.pbGraph.Invalidate();
            }
        }

        /// <summary>
        /// Draws in layers decided by state. While a worker runs, nothing is drawn. Otherwise it
        /// draws the shaded peak areas, then either the spectrogram pixels or, with no columns, a
        /// centred no-data message.
        /// </summary>
        private void pbGraph_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            int width = this.pbGraph.Width;
            int height = this.pbGraph.Height;
            if (this._busy)
            {
                return;
            }
            if (this._peakAreas != null)
            {
                PeakArea[] array = this._peakAreas;
                foreach (PeakArea area in array)
                {
                    // Block indices map linearly onto the width. Example: IndexTotal 200, indices
                    // 50 to 70 and a 480-pixel box give a full-height band from x 120 to x 168.
                    float start = area.MaxAreaStartIndex / (float)area.IndexTotal * width;
                    float stop = area.MaxAreaStopIndex / (float)area.IndexTotal * width;
                    RectangleF rect = new RectangleF(start, 0f, stop - start, this.pbGraph.Height);
                    // Each band is translucent blue at alpha 100 of 255, so overlapping bands
                    // build up.
                    using (Brush brush = new SolidBrush(Color.FromArgb(100, 80, 80, 200)))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
            }
            if (this._columns != null && this._columns.Count > 0)
            {
                for (int j = 0; j < this._columns.Count; j++)
                {
                    int x = j;
                    double[] column = this._columns[j];
                    for (int k = 0; k < column.Length; k++)
                    {
                        // Row 0 lands at y = height, the bottom edge, so higher indices go upward.
                        int y = height - k;
                        double magnitude = column[k];
                        if (magnitude > 0.0)
                        {
                            // Amplitude is relative to the captured maximum, and doubling it
                            // before clamping saturates everything at or above half the maximum.
                            // Example: a cell at a quarter of the maximum gives alpha 128; a cell
                            // at half or more gives 255.
                            double amplitude = magnitude / this._maxMagnitude;
                            int alpha = (int)Math.Min(255.0, amplitude * 512.0);
                            // Cells below 1/512 of the maximum truncate to alpha 0 and are skipped
                            // rather than drawn invisibly.
                            if (alpha > 0)
                            {
                                using (Pen pen = new Pen(Color.FromArgb(alpha, Color.Red)))
                                {
                                    // A line one pixel long marks the cell.
                                    graphics.DrawLine(pen, x, y, x, y + 1);
                                }
                            }
                        }
                    }
                }
                // Once columns are drawn, the no-data message below is skipped.
                return;
            }
            using (Brush brush2 = new SolidBrush(Color.Red))
            {
                using (Font font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold))
                {
                    StringFormat stringFormat = new StringFormat();
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    graphics.DrawString(MorphVOXPro.MyResources.NO_DATA_FOUND, font, brush2, this.pbGraph.ClientRectangle, stringFormat);
                }
            }
        }

        private void GraphForm_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Recomputes once the user finishes dragging rather than on each Resize step, since each
        /// pass rebuilds all columns on a thread.
        /// </summary>
        private void GraphForm_ResizeEnd(object sender, EventArgs e)
        {
            this.Recompute();
            this.pbGraph.Invalidate(invalidateChildren: true);
        }

        protected override void WndProc(ref Message m)
        {
            // For this message and parameter pair, the columns are rebuilt for the current size
            // before the base handler runs.
            if (m.Msg == 274 && m.WParam == new IntPtr(61488))
            {
                this.Recompute();
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Unlike RefreshGraph, this neither retitles the form nor marks the graph stale. If a
        /// worker is already running or there is no data, only the new size is stored.
        /// </summary>
        private void Recompute()
        {
            this._graphWidth = this.pbGraph.Width;
            this._graphHeight = this.pbGraph.Height;
            if (!this._busy && this._fftData.MaxMagnitude > 0.0)
            {
                this._busy = true;
                this._worker = new Thread(ComputeColumns);
                this._worker.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pbGraph = new PictureBox();
            ((ISupportInitialize)this.pbGraph).BeginInit();
            base.SuspendLayout();
            this.pbGraph.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.pbGraph.BackColor = Color.Black;
            this.pbGraph.Location = new Point(12, 12);
            this.pbGraph.Name = "pbGraph";
            this.pbGraph.Size = new Size(480, 187);
            this.pbGraph.TabIndex = 1;
            this.pbGraph.TabStop = false;
            this.pbGraph.Paint += pbGraph_Paint;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(504, 211);
            base.Controls.Add(this.pbGraph);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.MinimumSize = new Size(500, 240);
            base.Name = "GraphForm";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.Manual;
            this.Text = "GraphForm";
            base.Load += GraphForm_Load;
            base.ResizeEnd += GraphForm_ResizeEnd;
            base.Resize += GraphForm_Resize;
            ((ISupportInitialize)this.pbGraph).EndInit();
            base.ResumeLayout(performLayout: false);
        }

        /// <summary>
        /// Its signature matches ComputeFinished, so Invoke can call that method on the UI thread.
        /// </summary>
        private delegate void RefreshCallback();
    }
    
    /// <summary>
    /// Keeps a streaming mean and sample variance with Welford's update, without storing the
    /// values. Example: adding 2, 4 and 6 gives means 2, 3 and 4 and sums of squared deviations 0,
    /// 2 and 8, so Variance is 8 / 2 = 4 and StandardDeviation is 2.
    /// </summary>
    public class RunningStatistics
    {
        private int _count;
        private double _oldMean;
        /// <summary>
        /// The _old fields hold the state before the latest Add and the _new fields hold it after.
        /// Add copies new into old at its end.
        /// </summary>
        private double _newMean;
        private double _oldS;
        private double _newS;

        public int Count => this._count;

        public double Mean
        {
            get
            {
                if (this._count <= 0)
                {
                    return 0.0;
                }
                return this._newMean;
            }
        }

        public double Variance
        {
            get
            {
                if (this._count <= 1)
                {
                    return 0.0;
                }
                // Divides by n - 1 (sample variance); with fewer than two values it reports 0
                // instead of dividing by zero.
                return this._newS / (this._count - 1);
            }
        }

        public double StandardDeviation => Math.Sqrt(this.Variance);

        public RunningStatistics()
        {
            this.Reset();
        }

        public void Reset()
        {
            this._count = 0;
            this._oldMean = 0.0;
            this._oldS = 0.0;
            this._newMean = 0.0;
            this._newS = 0.0;
        }
        
        public void Add(double value)
        {
            this._count++;
            // The first value seeds the mean directly, with no deviation.
            if (this._count == 1)
            {
                this._oldMean = (this._newMean = value);
                this._oldS = 0.0;
                return;
            }
            // Each value moves the mean by its distance from the old mean divided by the count. It
            // also adds (value - old mean) × (value - new mean) to the running sum of squared
            // deviations.
            this._newMean = this._oldMean + (value - this._oldMean) / this._count;
            this._newS = this._oldS + (value - this._oldMean) * (value - this._newMean);
            this._oldMean = this._newMean;
            this._oldS = this._newS;
        }
    }

    /// <summary>
    /// Finds the smallest and largest sample of a file inside a window given in seconds.
    /// </summary>
    public class MagnitudeRangeAnalyzer
    {
        private string _fileName;
        private MagnitudeRange _results;
        private double _start;
        private double _duration;
        private int _startIndex;
        private int _stopIndex;
        private double _maximum = double.MinValue;
        /// <summary>
        /// These start at the opposite extremes, so the first scanned sample replaces both. If no
        /// sample falls in the window they stay double.MinValue and double.MaxValue, giving a
        /// maximum below the minimum. They are not reset, so repeated Scan or Analyze calls keep
        /// the extremes of all passes.
        /// </summary>
        private double _minimum = double.MaxValue;

        public MagnitudeRange Results
        {
            get
            {
                return this._results;
            }
            set
            {
                this._results = value;
            }
        }

        public MagnitudeRangeAnalyzer(string fileName, int sampleRate, double start, double duration)
        {
            this._fileName = fileName;
            this._start = start;
            this._duration = duration;
            // Seconds become sample indices by truncation. Example: 44100 samples per second,
            // start 0.5 and duration 0.25 give indices 22050 to 33075, both inclusive in Scan.
            this._startIndex = (int)(sampleRate * start);
            this._stopIndex = (int)(sampleRate * (start + duration));
        }
        
        public void Analyze()
        {
            // A fresh result is made on each call; if the file is missing, it keeps its default
            // zero bounds.
            this.Results = new MagnitudeRange();
            if (File.Exists(this._fileName))
            {
                using (FileStream fileStream = new FileStream(this._fileName, FileMode.Open, FileAccess.Read))
                {
                    // The whole file is read into memory at once, then converted with the same
                    // second argument used for one-channel blocks elsewhere.
                    int length = (int)fileStream.Length;
                    byte[] array = new byte[length];
                    fileStream.Read(array, 0, length);
                    fileStream.Close();
                    double[] samples = AudioTools.BytesToDoubles(array, 1);
                    this.Scan(samples);
                    this.Results.MagnitudeMaximum = this._maximum;
                    this.Results.MagnitudeMinimum = this._minimum;
                }
            }
        }

        public void Scan(double[] samples)
        {
            // Stops at whichever comes first, the array end or the stop index, so a window running
            // past the data scans only what exists. A start index past the end scans nothing.
            for (int i = this._startIndex; i < samples.Length && i <= this._stopIndex; i++)
            {
                double value = samples[i];
                if (value > this._maximum)
                {
                    this._maximum = value;
                }
                if (value < this._minimum)
                {
                    this._minimum = value;
                }
            }
        }
    }

    public class MagnitudeRange
    {
        private double _magnitudeMinimum;
        private double _magnitudeMaximum;

        public double MagnitudeMinimum
        {
            get
            {
                return this._magnitudeMinimum;
            }
            set
            {
                this._magnitudeMinimum = value;
            }
        }

        public double MagnitudeMaximum
        {
            get
            {
                return this._magnitudeMaximum;
            }
            set
            {
                this._magnitudeMaximum = value;
            }
        }
    }

    /// <summary>
    /// Registry of VoiceSample objects keyed by name, compared case-insensitively through ToLower.
    /// </summary>
    public class NG
    {
        public const int BlockSize = 1024;

        private List<VoiceSample> _voices = new List<VoiceSample>();

        /// <summary>
        /// Returns null without touching the list when the file does not exist. If the name is
        /// already present in any letter case, the existing sample is kept, given the new file path
        /// and returned; otherwise a new sample is appended. No analysis runs here.
        /// </summary>
        public VoiceSample AddVoice(string name, string voiceFile)
        {
            VoiceSample wg = null;
            if (System.IO.File.Exists(voiceFile))
            {
                bool found = false;
                foreach (VoiceSample voice in this._voices)
                {
                    if (voice.Name.ToLower() == name.ToLower())
                    {
                        found = true;
                    }
                    if (found)
                    {
                        wg = voice;
                        wg.VoiceFile = voiceFile;
                        break;
                    }
                }
                if (!found)
                {
                    wg = new VoiceSample(name, voiceFile);
                    this._voices.Add(wg);
                }
            }
            return wg;
        }

        /// <summary>
        /// Returns the first sample whose name matches case-insensitively, or null when none does.
        /// </summary>
        public VoiceSample FindVoice(string name)
        {
            VoiceSample result = null;
            foreach (VoiceSample item in this._voices)
            {
                VoiceSample wg = item;
                if (wg.Name.ToLower() == name.ToLower())
                {
                    result = wg;
                    break;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Holds one voice recording and its analysis results. Analyze runs AnalyzeWorker on a new
    /// thread, which feeds the file block by block through ProcessBlock. Each block appends one
    /// entry to the frequency, magnitude and harmonic-load lists, so equal indices in the three
    /// lists refer to the same block. The events are raised on that worker thread.
    /// </summary>
    public class VoiceSample
    {
        private readonly Guid _id;
        private readonly string _name;
        private string _voiceFile = string.Empty;
        private Thread _worker;
        /// <summary>
        /// Set by Cancel and polled once per block, so the file loop ends after the current block.
        /// </summary>
        private bool _cancel;
        private double _fundamentalFrequency;
        private List<double> _frequencies = new List<double>();
        private List<int> _harmonicLoads = new List<int>();
        private double _maximumMagnitude;
        private int _maximumMagnitudeIndex;
        private List<double> _magnitudes = new List<double>();
        private List<PeakArea> _peakAreaList = new List<PeakArea>();
        private FftAnalysis _fft2DHolder;
        public Queue<double> SampleQueue = new Queue<double>();
        private FftTransform _fft;
        /// <summary>
        /// Sliding buffer of the last four blocks, oldest first, which is fed to the FFT.
        /// </summary>
        private double[] _window;
        private AutocorrelationPitchDetector _pitchDetector;
        private BitstreamAutocorrelator _autoCorrelator;
        private RunningStatistics _frequencyStats;
        private PitchTracker _pitchTracker;
        private List<double> _pitchHistory = new List<double>();
        private double _currentPitch;
        /// <summary>
        /// Byte offsets of the block being processed, with the end exclusive.
        /// </summary>
        private uint _blockStart;
        private uint _blockEnd;
        private int _maxAreaStartIndex;
        private int _maxAreaStopIndex;

        public static int SampleRate = 44100;
        public static int Channels = 1;
        public static int BitsPerSample = 16;
        public static int BlockSize = 1024;
        public static int FftSize = 2048;
        /// <summary>
        /// Computed once, at type initialisation, from SampleRate and FftSize: 44100 / 2048 / 2 ≈
        /// 10.77. It is the resolution passed to FftAnalysis and FindPeaks, and changing those
        /// fields later does not update it.
        /// </summary>
        public static double FrequencyResolution = SampleRate / (double)FftSize / 2.0;

        public event WorkItemHandler AnalysisFinished;

        public event WorkItemProgressHandler ProgressChanged;

        public event WorkItemErrorHandler AnalysisFailed;

        public Guid ID => this._id;
        public string Name => this._name;

        public string VoiceFile
        {
            get
            {
                return this._voiceFile;
            }
            set
            {
                this._voiceFile = value;
            }
        }

        public double FundamentalFrequency
        {
            get
            {
                return this._fundamentalFrequency;
            }
            set
            {
                this._fundamentalFrequency = value;
            }
        }
        
        /// <summary>
        /// Returns the live list; FrequencyValues returns a copy. After analysis, each entry is
        /// either a pitch from 50 to 500 or -1 for a block treated as unvoiced.
        /// </summary>
        public List<double> _frequencyArray
        {
            get
            {
                return this._frequencies;
            }
            set
            {
                this._frequencies = value;
            }
        }

        public double[] FrequencyValues => this._frequencyArray.ToArray();

        public List<int> _harmonicLoad
        {
            get
            {
                return this._harmonicLoads;
            }
            set
            {
                this._harmonicLoads = value;
            }
        }

        public int[] HarmonicLoadValues => this._harmonicLoad.ToArray();

        public double MaximumMagnitude
        {
            get
            {
                return this._maximumMagnitude;
            }
            set
            {
                this._maximumMagnitude = value;
            }
        }

        public int MaximumMagnitudeIndex
        {
            get
            {
                return this._maximumMagnitudeIndex;
            }
            set
            {
                this._maximumMagnitudeIndex = value;
            }
        }

        public List<double> _magnitudeArray
        {
            get
            {
                return this._magnitudes;
            }
            set
            {
                this._magnitudes = value;
            }
        }

        public double[] MagnitudeValues => this._magnitudeArray.ToArray();

        public int MaxAreaStartIndex => this._maxAreaStartIndex;

        public int MaxAreaStopIndex => this._maxAreaStopIndex;

        public List<PeakArea> PeakAreaList
        {
            get
            {
                return this._peakAreaList;
            }
            set
            {
                this._peakAreaList = value;
            }
        }

        /// <summary>
        /// Returns the area with the largest summed magnitude, or null when there are none.
        /// OrderByDescending is stable, so on a tie the earliest area wins.
        /// </summary>
        public PeakArea LargestPeakArea
        {
            get
            {
                PeakArea result = null;
                if (this.PeakAreaList.Count > 0)
                {
                    result = this.PeakAreaList.OrderByDescending(area => area.MaxMagnitude).ToArray()[0];
                }
                return result;
            }
        }

        public FftAnalysis FFT2DHolder
        {
            get
            {
                return this._fft2DHolder;
            }
            set
            {
                this._fft2DHolder = value;
            }
        }

        /// <summary>
        /// The pitch components here are built with a literal 44100 rather than SampleRate, so they
        /// keep that rate if SampleRate changes. A block is BlockSize samples × channels × bytes
        /// per sample = 1024 × 1 × 2 = 2048 bytes.
        /// </summary>
        public VoiceSample(string name, string voiceFile)
        {
            this._id = Guid.NewGuid();
            this._name = name;
            this.VoiceFile = voiceFile;
            this._fft = new FftTransform();
            // Four blocks (4096 samples), matching the transform size given to Initialize in
            // AnalyzeWorker.
            this._window = new double[VoiceSample.BlockSize * 4];
            Array.Clear(this._window, 0, this._window.Length);
            this._pitchDetector = new AutocorrelationPitchDetector(44100, 50.0, 1024);
            this._autoCorrelator = new BitstreamAutocorrelator(44100);
            int blockBytes = VoiceSample.BlockSize * VoiceSample.Channels * (VoiceSample.BitsPerSample / 8);
            this.FFT2DHolder = new FftAnalysis(44100, blockBytes, VoiceSample.FrequencyResolution);
            this._pitchTracker = new PitchTracker();
            this._pitchTracker.SampleRate = 44100.0;
            // The tracker reports pitches through this event, and ProcessBlock records whatever
            // _currentPitch holds after calling Process.
            this._pitchTracker.OnPitchRecorded += this.OnPitchDetected;
            this._frequencyStats = new RunningStatistics();
        }

        public override string ToString()
        {
            return this.Name;
        }

        public void Cancel()
        {
            this._cancel = true;
        }

        /// <summary>
        /// Waits for any earlier analysis thread to end before starting a new one, so a call made
        /// during an analysis blocks the caller until it finishes. Calling Cancel first shortens
        /// that wait.
        /// </summary>
        public void Analyze()
        {
            if (this._worker != null)
            {
                this._worker.Join();
                this._worker = null;
            }
            this._cancel = false;
            this._worker = new Thread(AnalyzeWorker);
            this._worker.Start();
        }

        /// <summary>
        /// The worker body clears every result, reads the file in blocks, filters the pitches,
        /// builds peak areas from runs of voiced blocks and derives FundamentalFrequency.
        /// AnalysisFinished fires last from the finally block in every case: after AnalysisFailed
        /// on an exception, and also when the file is missing.
        /// </summary>
        private void AnalyzeWorker()
        {
            try
            {
                this._cancel = false;
                this._frequencyArray.Clear();
                this._harmonicLoad.Clear();
                this._magnitudeArray.Clear();
                // Results are cleared before the file check, so a missing file leaves empty
                // results rather than the previous run's.
                this.FFT2DHolder.Clear();
                this._frequencyStats.Reset();
                this.PeakAreaList.Clear();
                this._pitchHistory.Clear();
                this.MaximumMagnitude = 0.0;
                this.FundamentalFrequency = 0.0;
                if (!File.Exists(this.VoiceFile))
                {
                    return;
                }
                // The transform is sized to _window. The window is zeroed, so the first three
                // blocks of a run see silence before the file start rather than the previous run's
                // tail.
                this._fft.Initialize(4096, 4, VoiceSample.BitsPerSample, VoiceSample.Channels, VoiceSample.SampleRate, FftWindow.Hann);
                Array.Clear(this._window, 0, this._window.Length);
                int blockBytes = VoiceSample.BlockSize * VoiceSample.Channels * (VoiceSample.BitsPerSample / 8);
                long fileLength = 0L;
                using (FileStream fileStream = new FileStream(this.VoiceFile, FileMode.Open, FileAccess.Read))
                {
                    fileLength = fileStream.Length;
                    uint position = 0u;
                    byte[] buffer = new byte[blockBytes];
                    uint bytesRead = (uint)fileStream.Read(buffer, 0, blockBytes);
                    while (bytesRead > 0 && !this._cancel)
                    {
                        this._blockStart = position;
                        position += bytesRead;
                        this._blockEnd = position;
                        // Progress is the share of file bytes consumed so far, capped at 100.
                        // Example: a 20480-byte file reports 10 after the first 2048-byte block.
                        float progress = position / (float)fileLength;
                        int percent = (int)Math.Min(100f, progress * 100f);
                        this.ProgressChanged?.Invoke(this, "Spectral data add  :  " + this.Name, percent);
                        double[] samples = AudioTools.BytesToDoubles(buffer, VoiceSample.Channels);
                        this.ProcessBlock(samples);
                        bytesRead = (uint)fileStream.Read(buffer, 0, blockBytes);
                    }
                }
                this._fft.Release();
                // Every entry outside 50 to 500, including 0, becomes -1, and the rest feed
                // _frequencyStats. From here on, a positive value means a voiced block.
                for (int i = 0; i < this._magnitudeArray.Count; i++)
                {
                    if (this._frequencyArray[i] > 500.0 || this._frequencyArray[i] < 50.0)
                    {
                        this._frequencyArray[i] = -1.0;
                    }
                    if (this._frequencyArray[i] != -1.0)
                    {
                        this._frequencyStats.Add(this._frequencyArray[i]);
                    }
                }
                // The best variables track the run with the largest magnitude sum; the area
                // variables track the run in progress.
                int bestStart = -1;
                int areaStart = -1;
                int bestLength = 0;
                int areaLength = 0;
                double areaSum = 0.0;
                double bestSum = 0.0;
                bool inArea = false;
                for (int j = 0; j < this._magnitudeArray.Count; j++)
                {
                    double frequency = this._frequencyArray[j];
                    double magnitude = this._magnitudeArray[j];
                    // A voiced block opens or extends a run; an unvoiced block closes any open run
                    // and records it.
                    if (frequency > 0.0)
                    {
                        if (!inArea)
                        {
                            areaLength = 0;
                            areaSum = 0.0;
                            areaStart = j;
                        }
                        areaSum += magnitude;
                        areaLength++;
                        inArea = true;
                        continue;
                    }
                    if (inArea)
                    {
                        // The comparison is strict, so of runs with equal sums the earliest stays
                        // best.
                        if (bestSum < areaSum)
                        {
                            bestSum = areaSum;
                            bestLength = areaLength;
                            bestStart = areaStart;
                        }
                        PeakArea area = new PeakArea();
                        // The recorded area is padded by one block on each side, clamped to the
                        // list bounds, while MaxMagnitude is the unpadded run's sum. Example: a
                        // run at blocks 5 to 9 gives indices 4 to 10 and file bytes 4 × 2048 =
                        // 8192 to 10 × 2048 + 2047 = 22527, inclusive and clamped to the last file
                        // byte.
                        area.MaxAreaStartIndex = Math.Max(0, areaStart - 1);
                        area.MaxAreaStopIndex = Math.Min(this._frequencyArray.Count - 1, areaStart + areaLength - 1 + 1);
                        // 2048 equals blockBytes here, so the index maps straight to the block's
                        // first byte.
                        area.MaxAreaFileStartIndex = area.MaxAreaStartIndex * 2048;
                        area.MaxAreaFileStopIndex = Math.Min(fileLength - 1, area.MaxAreaStopIndex * 2048 + blockBytes - 1);
                        area.MaxMagnitude = areaSum;
                        area.IndexTotal = this._frequencyArray.Count;
                        this.PeakAreaList.Add(area);
                    }
                    inArea = false;
                }
                // A run still open at the last block is closed here in the same way.
                if (inArea)
                {
                    if (bestSum < areaSum)
                    {
                        bestSum = areaSum;
                        bestLength = areaLength;
                        bestStart = areaStart;
                    }
                    PeakArea lastArea = new PeakArea();
                    lastArea.MaxAreaStartIndex = Math.Max(0, areaStart - 1);
                    lastArea.MaxAreaStopIndex = Math.Min(this._frequencyArray.Count - 1, areaStart + areaLength - 1 + 1);
                    lastArea.MaxAreaFileStartIndex = lastArea.MaxAreaStartIndex * 2048;
                    lastArea.MaxAreaFileStopIndex = Math.Min(fileLength - 1, lastArea.MaxAreaStopIndex * 2048 + blockBytes - 1);
                    lastArea.MaxMagnitude = areaSum;
                    lastArea.IndexTotal = this._frequencyArray.Count;
                    this.PeakAreaList.Add(lastArea);
                    inArea = false;
                }
                // These are the unpadded bounds of the best run; with no voiced block they end up
                // as -1 and -2.
                this._maxAreaStartIndex = bestStart;
                this._maxAreaStopIndex = bestStart + bestLength - 1;
                // FundamentalFrequency is each area's average pitch weighted by its magnitude sum
                // times its voiced-block count. Example: areas averaging 120 (sum 10, 4 voiced)
                // and 200 (sum 5, 2 voiced) give (120 × 40 + 200 × 10) / (40 + 10) = 136.
                double weightedSum = 0.0;
                double weightTotal = 0.0;
                foreach (PeakArea peakArea in this.PeakAreaList)
                {
                    int voicedCount = 0;
                    double frequencySum = 0.0;
                    // Padding blocks hold -1 and fail the test below, so only the run's own blocks
                    // count.
                    for (int k = peakArea.MaxAreaStartIndex; k <= peakArea.MaxAreaStopIndex; k++)
                    {
                        double frequency = this._frequencyArray[k];
                        if (frequency > 0.0)
                        {
                            frequencySum += frequency;
                            voicedCount++;
                        }
                    }
                    double averageFrequency = frequencySum / voicedCount;
                    weightedSum += averageFrequency * peakArea.MaxMagnitude * voicedCount;
                    weightTotal += peakArea.MaxMagnitude * voicedCount;
                }
                this.FundamentalFrequency = weightedSum / weightTotal;
            }
            catch (ThreadInterruptedException)
            {
                return;
            }
            catch (Exception ex)
            {
                this.AnalysisFailed?.Invoke(this, ex.Message);
                return;
            }
            finally
            {
                this.AnalysisFinished?.Invoke(this);
            }
        }

        /// <summary>
        /// For each block, this feeds the samples to the pitch components and slides them into
        /// _window. It then transforms the window, hands the spectrum to FFT2DHolder and appends
        /// one entry to each result list.
        /// </summary>
        private void ProcessBlock(double[] samples)
        {
            this._pitchDetector.MY(samples);
            this._autoCorrelator.MY();
            this._autoCorrelator.MY(samples);
            this._autoCorrelator.eek(-1);
            this._pitchTracker.Process(samples, 0);
            // Shifts the last three blocks down by one block, then writes the new block,
            // soft-clipped, into the top quarter. After four calls, the window spans exactly the
            // last 4096 samples.
            for (int i = 0; i < VoiceSample.BlockSize * 3; i++)
            {
                this._window[i] = this._window[i + VoiceSample.BlockSize];
            }
            for (int j = 0; j < VoiceSample.BlockSize; j++)
            {
                this._window[j + VoiceSample.BlockSize * 3] = AudioTools.SoftClip(samples[j]);
            }
            // Spectrum and phase get 2048 entries each, half the 4096-sample window.
            double[] spectrum = new double[VoiceSample.BlockSize * 2];
            double[] phase = new double[VoiceSample.BlockSize * 2];
            this._fft.Transform(this._window, spectrum, phase);
            this.FFT2DHolder.AddData(spectrum);
            double peakFrequency = 0.0;
            double peakMagnitude = 0.0;
            double divisor = 1.0;
            int harmonicLoad = 0;
            List<PeakData> list = AudioTools.FindPeaks(spectrum, VoiceSample.FrequencyResolution);
            // A block with no peak above 50 Hz records magnitude 0 and harmonic load 0.
            if (list.Any(peak => peak.Frequency > 50.0))
            {
                // The strongest peaks above 50 Hz come first. The loops below read indices 1 to 9,
                // or as many of them as there are such peaks.
                PeakData[] peaks = list.Where(peak => peak.Frequency > 50.0).ToArray()
                                 .OrderByDescending(peak => peak.Magnitude).ToArray();
                PeakData strongest = peaks[0];
                int harmonicCount = Math.Min(10, peaks.Length);
                peakFrequency = strongest.Frequency;
                peakMagnitude = strongest.Magnitude;
                // The harmonic check runs only when the strongest peak is below 230 Hz; otherwise
                // the harmonic load stays 0.
                if (peakFrequency < 230.0)
                {
                    int integerMatches = 0;
                    int halfMatches = 0;
                    // Counts the peaks that lie within 0.1 of a whole multiple of the strongest.
                    for (int k = 1; k < harmonicCount; k++)
                    {
                        double ratio = peaks[k].Frequency / strongest.Frequency;
                        if (Math.Abs(Math.Round(ratio) - ratio) < 0.1)
                        {
                            integerMatches++;
                        }
                    }
                    // A half-multiple match is a ratio within 0.03 of a multiple of 1/2 that is
                    // not also the ratio's nearest whole number. Example: with the strongest at
                    // 100 Hz, a 150 Hz peak gives ratio 1.5, which Math.Round turns into 2, so it
                    // counts; a 200 Hz peak gives 2 and 2, so it does not.
                    for (int l = 1; l < harmonicCount; l++)
                    {
                        double ratio = peaks[l].Frequency / strongest.Frequency;
                        double halfSteps = (int)Math.Round(ratio * 2.0);
                        peaks[l].Ratio = halfSteps / 2.0;
                        if (Math.Abs(ratio - peaks[l].Ratio) < 0.03 && Math.Round(ratio) != peaks[l].Ratio)
                        {
                            halfMatches++;
                        }
                    }
                    int thirdMatches = 0;
                    // The same test for thirds, overwriting each Ratio set above. Example: with
                    // the strongest at 100 Hz, a 133 Hz peak rounds to 4 / 3 ≈ 1.333, is off by
                    // 0.003, and counts.
                    for (int m = 1; m < harmonicCount; m++)
                    {
                        double ratio = peaks[m].Frequency / strongest.Frequency;
                        double thirdSteps = (int)Math.Round(ratio * 3.0);
                        peaks[m].Ratio = thirdSteps / 3.0;
                        if (Math.Abs(ratio - peaks[m].Ratio) < 0.03 && Math.Round(ratio) != peaks[m].Ratio)
                        {
                            thirdMatches++;
                        }
                    }
                    // Later tests override earlier ones. A tie between halves and thirds goes to
                    // halves, and whole multiples win only when strictly ahead of both. With no
                    // matches at all, the result is divisor 2 and load 0.
                    if (thirdMatches >= halfMatches)
                    {
                        divisor = 3.0;
                        harmonicLoad = thirdMatches;
                    }
                    if (halfMatches >= thirdMatches)
                    {
                        divisor = 2.0;
                        harmonicLoad = halfMatches;
                    }
                    if (integerMatches > halfMatches && integerMatches > thirdMatches)
                    {
                        divisor = 1.0;
                        harmonicLoad = integerMatches;
                    }
                }
            }
            // The recorded frequency is the pitch tracker's latest value, not the strongest peak,
            // so a block with no new pitch repeats the previous one. The recorded magnitude is
            // that of the strongest peak above 50 Hz.
            this._frequencyArray.Add(this._currentPitch);
            this._magnitudeArray.Add(peakMagnitude);
            // The comparison is strict, so the index of the first block reaching the maximum is
            // kept.
            if (this.MaximumMagnitude < peakMagnitude)
            {
                this.MaximumMagnitude = peakMagnitude;
                this.MaximumMagnitudeIndex = this._magnitudeArray.Count - 1;
            }
            this._harmonicLoad.Add(harmonicLoad);
        }

        /// <summary>
        /// Stores the latest pitch for ProcessBlock and logs each pitch in _pitchHistory, which
        /// AnalyzeWorker clears per run. _currentPitch is not cleared, so a new run starts from the
        /// last pitch of the previous one.
        /// </summary>
        private void OnPitchDetected(PitchTracker sender, PitchTracker.PitchRecord e)
        {
            this._currentPitch = e.Pitch;
            this._pitchHistory.Add(this._currentPitch);
        }

        /// <summary>
        /// Reads the inclusive byte range from start to stop, such as a PeakArea's file indices,
        /// clamping a stop past the end to the last byte. Example: 8192 to 22527 reads 14336 bytes.
        /// Returns null when the file does not exist.
        /// </summary>
        public byte[] ReadBytes(long start, long stop)
        {
            byte[] array = null;
            if (File.Exists(this.VoiceFile))
            {
                using (FileStream fileStream = File.OpenRead(this.VoiceFile))
                {
                    if (stop > fileStream.Length - 1)
                    {
                        stop = (int)fileStream.Length - 1;
                    }
                    int count = (int)(stop - start + 1);
                    array = new byte[count];
                    fileStream.Position = start;
                    fileStream.Read(array, 0, count);
                    fileStream.Close();
                }
            }
            return array;
        }
    }

    /// <summary>
    /// Overrides UN to start the sample's analysis and NN to cancel it. The sample's events are
    /// passed to Dlg.UN: the percent for progress, true at the finish and false on failure.
    /// </summary>
    public class VoiceAnalysisTask : LL
    {
        private VoiceSample _voice;

        public VoiceAnalysisTask(VoiceSample voice)
        {
            this._voice = voice;
            // These subscriptions are the ones OnFinished removes, so each task handles a single
            // analysis finish.
            voice.ProgressChanged += this.OnProgress;
            voice.AnalysisFinished += this.OnFinished;
            voice.AnalysisFailed += this.OnFailed;
        }

        private void OnProgress(VoiceSample sender, string message, int percent)
        {
            Dlg.UN(percent);
        }

        /// <summary>
        /// The finish comes last, after a failure too: the task lets go of the voice, which a later take reuses.
        /// </summary>
        private void OnFinished(VoiceSample sender)
        {
            sender.ProgressChanged -= this.OnProgress;
            sender.AnalysisFinished -= this.OnFinished;
            sender.AnalysisFailed -= this.OnFailed;
            Dlg.UN(true);
        }

        /// <summary>
        /// AnalysisFinished still follows a failure, so Dlg.UN gets false here and then true from
        /// OnFinished.
        /// </summary>
        private void OnFailed(VoiceSample sender, string message)
        {
            Dlg.UN(false);
        }

        public override void NN()
        {
            // Only sets the flag. The worker stops after its current block and still raises
            // AnalysisFinished.
            this._voice.Cancel();
        }

        public override void UN()
        {
            // Returns once the worker has started, after first waiting for any previous analysis
            // of this sample to end.
            this._voice.Analyze();
        }
    }
}
