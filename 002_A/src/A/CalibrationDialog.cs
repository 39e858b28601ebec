/*
 * Dialog that records up to about three seconds of input into a temporary file through the engine
 * passed to the constructor, showing a live level meter meanwhile. It then analyses the file on a
 * worker thread into a MagnitudeRange exposed as Results. The timer serves as both the recording
 * flag and the clock: the record button starts or stops it, and each tick adds 250 ms and updates
 * the meter. StopRecording rejects captures under one second. The worker reports through
 * ShowResults, which also reveals the close button, and only the most recently started worker
 * reports, none after closing.
 */
using System;
using A;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace A
{
    public class CalibrationDialog : System.Windows.Forms.Form
    {


        JY
            engine;

        /// <summary>
        /// useDeviceName chooses the device identifier: deviceName when true, deviceId otherwise.
        /// deviceFlag is passed only together with the name.
        /// </summary>
        bool
            useDeviceName, deviceFlag;

        System.String
            deviceName;
        System.Guid
            deviceId;

        string
            recordingPath = string.Empty;

        int
            channels = 1;

        int
            sampleRate = 44100;

        const int MaxRecordingMs = 3000;
        const int TimerIntervalMs = 250;

        /// <summary>
        /// Counts timer ticks times 250, not measured time, so the one-second and three-second
        /// limits depend on ticks arriving on schedule.
        /// </summary>
        int elapsedMs;

        public CalibrationDialog(JY engine, int sampleRate)
        {
            this.InitializeComponent();

            this.engine = engine;
            this.sampleRate = sampleRate;
        }

        MagnitudeRangeAnalyzer analyzer;
        System.Threading.Thread
            analysisThread;

        MagnitudeRange results;

        public MagnitudeRange Results
        {
            get
            {
                return this.results;
            }
            set
            {
                this.results = value;
            }
        }

        private void HandleLoad(object sender, System.EventArgs e)
        {
            // Which input device to use is read once when the form loads; later changes to AppPreferences
            // have no effect on this dialog.
            this.useDeviceName = AppPreferences.Instance.UseDirectShow;
            this.deviceFlag = AppPreferences.Instance.UseWAS;
            this.deviceName = AppPreferences.Instance.RecordDeviceDS;
            this.deviceId = AppPreferences.Instance.RecordDevice;

            closeButton.Visible = false;
        }

        private void HandleFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // A running analysis then counts as replaced and reports nothing to the closed dialog.
            this.analysisThread = null;
        }

        private void HandleRecordClick(object sender, System.EventArgs e)
        {


            // An enabled timer means a recording is running, so the same button starts or stops
            // it.
            if (!this.timer.Enabled)
            {


                HS settings =
                        new HS();

                settings.Shift = 1.0f;
                settings.FrameSize = 0;
                settings.Stft = 0;
                settings.Timbre = 0f;
                settings.Envelope = 0f;
                settings.ListenDelay = 0.0f;
                settings.MorphThreshold = AppPreferences.Instance.UnvoicedThreshold;
                settings.EchoCancel = true;
                settings.NoiseReduction = AppPreferences.Instance.BackgroundThresholdVolume;
                settings.NoiseReductionOn = AppPreferences.Instance.BackgroundCancellation;
                settings.HumOn = AppPreferences.Instance.Huminator;

                // Each recording goes to a new temporary file, deleted once it is analysed or
                // rejected.
                this.recordingPath = Path.GetTempFileName();


                // The name-based call also receives deviceFlag; the Guid-based call has no such
                // argument.
                if (this.useDeviceName)
                {
                    this.engine.MY(this.recordingPath, this.deviceName, settings,
                               3, true, this.sampleRate, 16, this.channels, this.deviceFlag);
                }
                else
                {
                    this.engine.MY(this.recordingPath, this.deviceId, settings,
                               3, true, this.sampleRate, 16, this.channels);
                }



                this.statusLabel.Text = MorphVOXPro.MyResources.RECORDING;


                this.elapsedMs = 0;

                this.timer.Interval = TimerIntervalMs;

                this.timer.Enabled = true;
                this.timer.Start();

                this.recordButton.Text = MorphVOXPro.MyResources.STOP;


            }
            else
            {
                this.StopRecording();
            }


        }

        private void HandleTimerTick(object sender, System.EventArgs e)
        {

            this.elapsedMs += TimerIntervalMs;

            // Ticks 1 to 12 reach 3000 ms, so the 13th tick, at 3250 ms, ends the recording.
            if (this.elapsedMs > MaxRecordingMs)
            {
                this.timer.Enabled = false;
                this.StopRecording();
            }
            else
            {


                float level =
                this.engine.MY();


                // Scales so that a level of 0.1 or more fills the meter, whose Maximum is 32000; a
                // level of 0.05 shows 16000, half the bar.
                float meterValue =
                Math.Min(32000.0f, level * 320000.0f);

                this.levelMeter.Level = meterValue;
                this.levelMeter.Peak = meterValue;
            }




        }

        private void StopRecording()
        {


            this.timer.Enabled = false;

            this.engine.StopRecording();

            this.levelMeter.Level = 0;
            this.levelMeter.Peak = 0;

            this.recordButton.Text = MorphVOXPro.MyResources.RECORD;

            // Under 1000 means fewer than four ticks; stopping after exactly four ticks is
            // accepted.
            if (this.elapsedMs < 1000)
            {
                this.statusLabel.Text = MorphVOXPro.MyResources.CAPTURE_TOO_SHORT;
                DeleteRecording(this.recordingPath);
            }
            else
            {

                this.statusLabel.Text = MorphVOXPro.MyResources.ANALYZE_BACKGROUND;

                // Waits at most a quarter second for an earlier analysis. Dropping the reference
                // then makes that worker fail its identity check in finally, so it no longer
                // reports.
                if (this.analysisThread != null)
                {
                    this.analysisThread.Join(TimeSpan.FromSeconds(0.25));

                    this.analysisThread = null;
                }

                this.analysisThread
                    = new System.Threading.Thread(
                    new System.Threading.ThreadStart(AnalyzeRecording));

                this.analysisThread.Start();

            }


        }

        private delegate void ResultsCallback(MagnitudeRange results, string message);

        /// <summary>
        /// Runs on the worker thread. Unless a newer analysis or the closing of the dialog has
        /// replaced it, the finally block reports back, so the close button appears even after an
        /// error; an interrupt gives null results and an empty message.
        /// </summary>
        private void AnalyzeRecording()
        {
            System.String
            message = System.String.Empty;

            MagnitudeRange results = null;
            // The path is copied before work starts, so a newer recording replacing recordingPath
            // cannot change which file this worker analyses and deletes.
            string path = this.recordingPath;

            try
            {
                MagnitudeRangeAnalyzer current = new MagnitudeRangeAnalyzer(path, this.sampleRate, 1.0, 1.0);
                this.analyzer = current;


                current.Analyze();

                results = current.Results;
                message = MorphVOXPro.MyResources.ANALYSIS_COMPLETE;


            }
            catch (System.Threading.ThreadInterruptedException)
            {

            }
            catch (System.Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                DeleteRecording(path);

                // An analysis that a newer one or the closing of the dialog has replaced reports
                // nothing.
                if (System.Threading.Thread.CurrentThread == this.analysisThread)
                {
                    ShowResults(results, message);
                }
            }
        }

        /// <summary>
        /// File.Delete does nothing for a missing file. I/O and access errors are swallowed, so a
        /// locked temporary file cannot stop the report in AnalyzeRecording's finally block.
        /// </summary>
        private static void DeleteRecording(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private void ShowResults(MagnitudeRange results, string message)
        {
            // Invoke is synchronous, so the worker waits here until the UI thread has shown the
            // results.
            if (this.InvokeRequired)
            {
                Delegate
                callback = new CalibrationDialog.ResultsCallback(this.ShowResults);

                this.Invoke(callback,
                   new object[] { results, message });
            }
            else
            {

                this.Results = results;

                this.statusLabel.Text = message;

                this.closeButton.Visible = true;



            }
        }

        private void HandleCloseClick(object sender, System.EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions and texts come from the form's resource file, while colours, borders and
        /// handlers are set in code. The meter's Maximum of 32000 matches the cap applied in
        /// HandleTimerTick. The timer is created inside components, so Dispose releases it with
        /// them.
        /// </summary>
        private void InitializeComponent()
        {


            this.components = new System.ComponentModel.Container();



            System.ComponentModel.ComponentResourceManager
                resources =
           new System.ComponentModel.ComponentResourceManager(
               typeof(CalibrationDialog));



            instructionLabel = new System.Windows.Forms.Label();
            levelLabel = new System.Windows.Forms.Label();
            statusLabel = new System.Windows.Forms.Label();

            timer = new System.Windows.Forms.Timer(components);
            levelMeter = new LevelMeterControl();
            recordButton = new FlatButton();
            closeButton = new FlatButton();

            this.SuspendLayout();

            resources.ApplyResources(instructionLabel, SJ.MY(76308));
            this.instructionLabel.ForeColor = Color.FromArgb(224, 224, 224);
            instructionLabel.Name = SJ.MY(76308);
            resources.ApplyResources(levelLabel, SJ.MY(76339));
            this.levelLabel.ForeColor = Color.FromArgb(224, 224, 224);
            levelLabel.Name = SJ.MY(76339);
            resources.ApplyResources(statusLabel, SJ.MY(76358));
            this.statusLabel.ForeColor = Color.FromArgb(224, 224, 224);
            statusLabel.Name = SJ.MY(76358);

            this.timer.Tick += new System.EventHandler(this.HandleTimerTick);

            resources.ApplyResources(levelMeter, SJ.MY(76377));
            this.levelMeter.BackColor = System.Drawing.Color.Transparent;
            this.levelMeter.BorderColor = System.Drawing.Color.Gray;
            this.levelMeter.Level = 0f;
            levelMeter.Name = SJ.MY(76377);
            this.levelMeter.Orientation = MeterOrientation.MY;
            this.levelMeter.Peak = 0f;
            this.levelMeter.Maximum = 32000f;
            this.levelMeter.BarImage = null;

            resources.ApplyResources(recordButton, SJ.MY(76392));
            this.recordButton.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.recordButton.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.recordButton.BorderRoundSize = 3;
            this.recordButton.BorderThickness = 2;
            this.recordButton.CheckBoxMode = false;
            this.recordButton.Checked = false;
            this.recordButton.ForeColor = System.Drawing.Color.Silver;
            this.recordButton.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
            recordButton.Name = SJ.MY(76392);
            this.recordButton.PrimaryImage = null;
            this.recordButton.SecondaryImage = null;
            this.recordButton.UseVisualStyleBackColor = true;
            this.recordButton.Click += new System.EventHandler(this.HandleRecordClick);


            resources.ApplyResources(closeButton, SJ.MY(7599));
            this.closeButton.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.closeButton.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.closeButton.BorderRoundSize = 3;
            this.closeButton.BorderThickness = 2;
            this.closeButton.CheckBoxMode = false;
            this.closeButton.Checked = false;
            this.closeButton.ForeColor = System.Drawing.Color.Silver;
            this.closeButton.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
            closeButton.Name = SJ.MY(7599);
            this.closeButton.PrimaryImage = null;
            this.closeButton.SecondaryImage = null;
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.HandleCloseClick);



            resources.ApplyResources(this, SJ.MY(353));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.levelLabel);
            this.Controls.Add(this.levelMeter);
            this.Controls.Add(this.instructionLabel);
            this.Controls.Add(this.recordButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = SJ.MY(76413);
            this.ShowInTaskbar = false;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            Load += new System.EventHandler(this.HandleLoad);

            this.ResumeLayout(false);
            this.PerformLayout();


        }

        private System.ComponentModel.IContainer
           components;

        private FlatButton
        recordButton;

        private System.Windows.Forms.Label
            instructionLabel;

        private LevelMeterControl
            levelMeter;

        private System.Windows.Forms.Label
            levelLabel;

        private System.Windows.Forms.Label
            statusLabel;

        private System.Windows.Forms.Timer
            timer;

        private FlatButton
            closeButton;






    }
}
