/*
 * Shows the progress of a voice-learning run. StartImage builds a LearningWorker from the profile,
 * the target presets and the audio preferences, then runs its DoWork on a separate thread. The
 * worker's progress reaches the control through the GNEvent of the shared EventHub. UpdateProgress
 * handles that event on the UI thread: it redraws a wave picture and updates the preset image, the
 * labels and two progress bars. VT_Load loads an optional wallpaper that is drawn behind the wave.
 * Profile, TargetItems, FreqBands and BackgroundNoise must be set before StartImage is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using System.IO;
using System.Threading;
using System.Resources;
using System.Collections;
using System.Reflection;

namespace A
{
    public class LearningControl : System.Windows.Forms.UserControl
    {
        #region Declarations

        /// <summary>
        /// Stays null until the first StartImage; Started and Stop both read it.
        /// </summary>
        private LearningWorker _learner = null;
        private LearningProfile _profile;
        private List<PresetItem> _targetItems;
        /// <summary>
        /// Runs _learner.DoWork; StopThread clears it.
        /// </summary>
        private Thread _learningThread;
        /// <summary>
        /// Preset images keyed by PresetID, filled on first use in UpdateProgress so each preset's
        /// image is fetched only once.
        /// </summary>
        private Hashtable _voiceImages;
        /// <summary>
        /// Stays null if the wallpaper resource is missing or cannot be read; UpdateProgress then
        /// skips drawing it.
        /// </summary>
        private Image _wallpaper;
        private System.Windows.Forms.PictureBox _pictureWave;
        private Label _labelStatus;
        private System.Windows.Forms.ProgressBar _progressVoice;
        private System.Windows.Forms.ProgressBar _progressTotal;
        private System.Windows.Forms.Label _labelInfo;
        private System.Windows.Forms.Label _labelCount;
        private GroupBox _groupProgress;
        private PictureBox _pictureVoice;
        private System.ComponentModel.Container components;

        #endregion

        #region Properties

        [System.ComponentModel.Browsable(false)]
        public LearningProfile Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        public List<PresetItem> TargetItems
        {
            get { return _targetItems; }
            set { _targetItems = value; }
        }

        /// <summary>
        /// This value and BackgroundNoise go to the LearningWorker constructor unchanged.
        /// </summary>
        public int[] FreqBands { get; set; }

        public JY BackgroundNoise { get; set; }

        /// <summary>
        /// If the image it started this will return true.
        /// </summary>
        public bool Started
        {
            // Reports true only when a learner exists and its OverallProgress is above zero, so a
            // run that has just started reads false until the worker reports its first progress.
            get
            {
                // Before learning has been started there is no learner.
                if (_learner == null || _learner.OverallProgress <= 0)
                    return false;

                return true;
            }
        }

        #endregion

        #region Constructors

        public LearningControl()
        {
            InitializeComponent();
            _voiceImages = new Hashtable();
            // The singleton hub holds this handler, so the subscription lasts until Dispose
            // removes it.
            EventHub.Instance.GNEvent += UpdateProgress;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without this the hub would keep calling UpdateProgress on a disposed control and
                // would keep the control reachable.
                EventHub.Instance.GNEvent -= UpdateProgress;
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method initialized the user control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(LearningControl));
            this._pictureWave = new System.Windows.Forms.PictureBox();
            this._labelStatus = new System.Windows.Forms.Label();
            this._progressVoice = new System.Windows.Forms.ProgressBar();
            this._progressTotal = new System.Windows.Forms.ProgressBar();
            this._labelInfo = new System.Windows.Forms.Label();
            this._labelCount = new System.Windows.Forms.Label();
            this._groupProgress = new System.Windows.Forms.GroupBox();
            this._pictureVoice = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._pictureWave)).BeginInit();
            this._groupProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureVoice)).BeginInit();
            this.SuspendLayout();
            // 
            // _pictureWave
            // 
            resources.ApplyResources(this._pictureWave, SJ.MY(32371));
            this._pictureWave.BackColor = System.Drawing.Color.Black;
            this._pictureWave.Name = SJ.MY(32371);
            this._pictureWave.TabStop = false;
            // 
            // _labelStatus
            // 
            resources.ApplyResources(this._labelStatus, SJ.MY(32400));
            this._labelStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelStatus.Name = SJ.MY(32400);
            // 
            // _progressVoice
            // 
            resources.ApplyResources(this._progressVoice, SJ.MY(32431));
            this._progressVoice.Name = SJ.MY(32431);
            this._progressVoice.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // _progressTotal
            // 
            resources.ApplyResources(this._progressTotal, SJ.MY(32456));
            this._progressTotal.Name = SJ.MY(32456);
            this._progressTotal.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // _labelInfo
            // 
            resources.ApplyResources(this._labelInfo, SJ.MY(32483));
            this._labelInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelInfo.Name = SJ.MY(32483);
            // 
            // _labelCount
            // 
            resources.ApplyResources(this._labelCount, SJ.MY(32522));
            this._labelCount.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelCount.Name = SJ.MY(32522);
            // 
            // _groupProgress
            // 
            resources.ApplyResources(this._groupProgress, SJ.MY(32541));
            this._groupProgress.Controls.Add(this._pictureVoice);
            this._groupProgress.Controls.Add(this._progressVoice);
            this._groupProgress.Controls.Add(this._labelStatus);
            this._groupProgress.Controls.Add(this._progressTotal);
            this._groupProgress.Controls.Add(this._labelCount);
            this._groupProgress.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupProgress.Name = SJ.MY(32541);
            this._groupProgress.TabStop = false;
            // 
            // _pictureVoice
            // 
            resources.ApplyResources(this._pictureVoice, SJ.MY(32556));
            this._pictureVoice.BackColor = System.Drawing.Color.Black;
            this._pictureVoice.Name = SJ.MY(32556);
            this._pictureVoice.TabStop = false;
            // 
            // LearningControl
            // 
            resources.ApplyResources(this, SJ.MY(353));
            this.Controls.Add(this._groupProgress);
            this.Controls.Add(this._labelInfo);
            this.Controls.Add(this._pictureWave);
            this.Name = SJ.MY(32579);
            this.Load += new System.EventHandler(this.VT_Load);
            ((System.ComponentModel.ISupportInitialize)(this._pictureWave)).EndInit();
            this._groupProgress.ResumeLayout(false);
            this._groupProgress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureVoice)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Stops the learning thread and waits briefly for it to end.
        /// </summary>
        private void StopThread()
        {
            // If no thread was ever started, this does nothing.
            if (null != _learningThread)
            {
                if (null != _learner)
                    _learner.AbortLearning();

                // Waits at most 500 ms, and the reference is dropped whether or not the thread has
                // ended.
                bool status = _learningThread.Join(500);
                _learningThread = null;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts the learning process.
        /// </summary>
        public void StartImage()
        {
            // _profile must be set before this call, because its Title fills the group caption.
            _groupProgress.Text = string.Format(MorphVOXPro.MyResources.LEARNING_PROCESS_VOICE, _profile.Title);

            // The previous run is stopped first so that only one worker is active per control.
            StopThread();

            // The new run starts from an empty list of learned items.
            _profile.LearnedItems.Clear();
            EventHub.Instance.RaiseAN(this, null);

            //
            // Determine the training file.
            //
            float consecutiveSeconds = (float)AppPreferences.Instance.SampleRate;
            int slices = AppPreferences.Instance.BitDepth;
            int rate = AppPreferences.Instance.Channels;
            // The three preference values are passed by position, in the order the worker
            // constructor takes them.
            _learner = new LearningWorker(_profile, _targetItems, FreqBands, BackgroundNoise, consecutiveSeconds, slices, rate);
            _learner.ShiftTime = AppPreferences.Instance.HumFreq;

            //
            // Configure and start the learning thread.
            //
            _learningThread = new Thread(new ThreadStart(_learner.DoWork));
            // The worker thread gets the same UI culture as the caller, so any localized text it
            // produces matches the interface language.
            _learningThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            // Returns at once; progress arrives later through UpdateProgress.
            _learningThread.Start();
        }

        /// <summary>
        /// This method will force the image to stop learning.
        /// </summary>
        public void Stop()
        {
            // Only asks the worker to abort and does not wait for it; StartImage must have run
            // first or _learner is null.
            _learner.AbortLearning();
        }
        #endregion

        #region Event Handlers

        private void VT_Load(object sender, EventArgs e)
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            string wallpaperImageName = SJ.MY(32610);

            try
            {
                // The resource name is a fixed prefix followed by the wallpaper name.
                Stream fs = assembly.GetManifestResourceStream(SJ.MY(6956) + wallpaperImageName);

                if (null != fs)
                {
                    Image streamImage = Image.FromStream(fs);
                    // Image.FromStream needs its stream to stay open for the image's lifetime, so
                    // the image is copied into a standalone Bitmap before the stream and the first
                    // image are released.
                    _wallpaper = new Bitmap(streamImage);
                    streamImage.Dispose();
                    fs.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This event is fired by the learning process in order to update the GUI.
        /// </summary>
        private void UpdateProgress(object sender, PresetItem item, int progress, int total, int percentage, string text)
        {
            // Events come from the learning thread; BeginInvoke re-posts the same call to the UI
            // thread without blocking the worker.
            if (InvokeRequired)
            {
                PresetProgressHandler handler = new PresetProgressHandler(UpdateProgress);
                BeginInvoke(handler, new object[] { sender, item, progress, total, percentage, text });
                return;
            }

            int width = _pictureWave.Width;
            int height = _pictureWave.Height;

            // A fresh bitmap the size of the wave picture box is drawn on every event.
            Bitmap bmp = new Bitmap(width, height);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                Rectangle r = new Rectangle(0, 0, width, height);

                //
                // First create a gradient background.
                //
                Color startColor = Color.FromArgb(10, 10, 10);
                Color endColor = Color.FromArgb(40, 40, 40);

                System.Drawing.Drawing2D.LinearGradientBrush lgBrush = new System.Drawing.Drawing2D.LinearGradientBrush(r, startColor, endColor, 90);
                g.FillRectangle(lgBrush, r);

                Random random = new Random();
                // A value from 0 to height-1 that bends the curve differently on each update.
                int random_height = random.Next(height); // Used for sine curve randomness.

                if (null != _wallpaper)
                {
                    g.DrawImage(_wallpaper, 0, 0, _wallpaper.Width, _wallpaper.Height);
                }

                //
                // For a sine wave around voice image.
                //
                Pen p = new Pen(Color.Green, 3.0f);
                // The curve starts and ends at mid-height, 20 px in from each side. With height
                // 100 and random_height 30, the control points sit at y 70 and y 30, which gives
                // an S-shaped wave.
                g.DrawBezier(p, new Point(20, height / 2), new Point(100, height - random_height), new Point(width - 100, random_height), new Point(width - 20, height / 2));

                // The previous bitmap is disposed before the new one is assigned, so only one wave
                // bitmap is held at a time.
                if (null != _pictureWave.Image)
                {
                    _pictureWave.Image.Dispose();
                    _pictureWave.Image = null;
                }

                _pictureWave.Image = bmp;

                if (false == _voiceImages.ContainsKey(item.PresetID))
                {
                    _voiceImages.Add(item.PresetID, PresetContainer.Instance.GetPresetImage(item));
                }

                _pictureVoice.Image = _voiceImages[item.PresetID] as Image;
                _labelCount.Text = progress.ToString() + SJ.MY(32645) + total;
                _labelStatus.Text = text;
                _progressVoice.Value = percentage;
                // Integer percentage of presets done; for example, progress 3 of total 8 gives 300
                // / 8 = 37. total must be above zero.
                _progressTotal.Value = (progress * 100) / total;

                lgBrush.Dispose();
                p.Dispose();
                g.Dispose();
            }
        }
        #endregion       
    }
}
