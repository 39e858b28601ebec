/*
 * Records a short clip from an input device, previews it with optional volume and noise cleanup,
 * lets the user pick an output file and format, then cleans and morphs the recording into that
 * file and offers playback, all as pages of a wizard. The record page fills recordedFile. The
 * cleanup page rebuilds a short preview whenever a setting changes. The output page sets
 * outputFormat and the format list. Entering the morph page runs PrepareMorph on prepareThread,
 * which marshals StartMorph to the UI thread, which in turn runs fileMorpher.Build on morphThread.
 * Cleanup fields written by the control handlers are read by both the preview path and the morph
 * path, and worker threads touch controls only through Invoke or BeginInvoke wrappers.
 */
namespace A
{
  using ZalriDor.VoiceMorph;
  using ZalriDor.VoiceMorph.Folders;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Threading;
  using System.Windows.Forms;
  public partial class RecordAndMorphForm : Form
  {
        /// <summary>
        /// Shared by device lookup, recording, level metering, listening, preview and result
        /// playback, so every audio action on the form goes through this one instance.
        /// </summary>
        private JY audioEngine;
        /// <summary>
        /// Handed to fileMorpher.Prepare. StartMorph does nothing further while this is null, and
        /// it sets the echo and noise reduction fields here only after Prepare returns true.
        /// </summary>
        private HS morphSettings;
        /// <summary>
        /// Passed to SetSoundEffects only when not null; otherwise no sound effects call is made.
        /// </summary>
        private WC extraSettings;
        /// <summary>
        /// Replaced by a new Path.GetTempFileName path on every recording start. Until the first
        /// start it is null, and File.Exists(null) returns false, so Listen and preview do nothing
        /// before a take exists.
        /// </summary>
        private string recordedFile;
        /// <summary>
        /// Picks between the name-based and the Guid-based record and listen calls. It is recopied
        /// from preferences by MY() whenever the device selection had to change.
        /// </summary>
        private bool useNamedDevices;
        private bool useDefaultDevice;
        private string inputDeviceName;
        private Guid inputDeviceId;
        /// <summary>
        /// Passed to recording and to both conversions, and it also scales the listen timer length.
        /// </summary>
        private int channelCount;
        private string outputDeviceName;
        private Guid outputDeviceId;
        /// <summary>
        /// Compared with recordElapsed, which grows by TimerInterval per tick, so the timer stops
        /// recording on its own after 15000000 / 250 = 60000 ticks.
        /// </summary>
        private const int MaxRecordTime = 15000000;
        /// <summary>
        /// Serves both as the record timer period and as the per-tick increment of recordElapsed,
        /// so recordElapsed counts milliseconds.
        /// </summary>
        private const int TimerInterval = 250;
        private int recordElapsed;
        /// <summary>
        /// Set by StopRecording. StopListening enables Next only once this is true, so a listen
        /// that ends before any take finished does not unlock the wizard.
        /// </summary>
        private bool recordingDone;
        private int noiseReductionStrength;
        private int volumeLevel;
        private bool volumeBeforeNoiseReduction;
        /// <summary>
        /// Guards NoiseUpDown_ValueChanged against nested calls while it is syncing the track bar
        /// and restarting the preview timer.
        /// </summary>
        private bool updatingNoiseReduction;
        /// <summary>
        /// Same guard as updatingNoiseReduction, but for the volume pair of controls.
        /// </summary>
        private bool updatingVolume;
        private bool bypassCleanup;
        /// <summary>
        /// Chosen from the save dialog filter in BrowseButton_Click. StartMorph forces two channels
        /// when this is MP3, and PlayButton_Click picks its duration method and playback call from
        /// it.
        /// </summary>
        private KS outputFormat;
        /// <summary>
        /// A fresh instance is built in PrepareMorph for every morph run, on the same morphHolder
        /// as noiseProcessor.
        /// </summary>
        private NoiseReducer volumeProcessor;
        private NoiseReducer noiseProcessor;
        private Thread analyzeThread;
        /// <summary>
        /// morphHolder is set on the UI thread in MorphPage_Enter, then read by PrepareMorph on
        /// prepareThread and by StartMorph.
        /// </summary>
        private AudioTrack previewHolder;
        private AudioTrack morphHolder;
        /// <summary>
        /// Copied from the checkbox on the UI thread before prepareThread starts, so PrepareMorph
        /// reads a field rather than the control from the worker thread.
        /// </summary>
        private bool applyCleanup;
        private Thread prepareThread;
        private Thread morphThread;
        private SpeechBuilder fileMorpher;
        /// <summary>
        /// prepareSteps and morphSteps are reset to zero on each entry to the morph page and count
        /// up as the prepare and morph stages advance.
        /// </summary>
        private int prepareSteps;
        private int morphSteps;
        /// <summary>
        /// Created lazily by the first PlayPreview and reused afterwards. Its Analyzed flag
        /// therefore makes the noise profile be computed only once across previews.
        /// </summary>
        private NoiseReducer previewProcessor;
        private bool isPlaying;
        private AY previewCleaner;
        /// <summary>
        /// The combo index cast to the enum. UN and CN run the NoiseReducer pass, NN and CN run the
        /// morph-settings noise reduction, so CN applies both.
        /// </summary>
        private NoiseReductionMode noiseReductionMode;
        private static NotifyHandler pendingCallback;
        private IContainer components;
        private Wizard wizard;
        private WizardPage resultsPage;
        private Label errorLabel;
        private CheckBox externalPlayerCheckBox;
        private Button playButton;
        private Label resultsTitleLabel;
        private PictureBox resultsPictureBox;
        private Panel resultsHeaderPanel;
        private Label resultsInfoLabel;
        private WizardPage morphPage;
        private Label statusLabel;
        private Label progressCaptionLabel;
        private Label percentLabel;
        private ProgressBar progressBar;
        private Label morphTitleLabel;
        private PictureBox morphPictureBox;
        private Panel morphHeaderPanel;
        private Label morphInfoLabel;
        private WizardPage outputPage;
        private GroupBox voiceGroupBox;
        private Label folderLabel;
        private Label voiceLabel;
        private Label voiceCaptionLabel;
        private Label folderCaptionLabel;
        private PictureBox voicePictureBox;
        private GroupBox outputGroupBox;
        private ComboBox formatComboBox;
        private TextBox outputFileTextBox;
        private Label outputFileLabel;
        private Button browseButton;
        private Label outputTitleLabel;
        private PictureBox outputPictureBox;
        private Panel outputHeaderPanel;
        private Label outputInfoLabel;
        private WizardPage cleanupPage;
        private GroupBox volumeGroupBox;
        private Label volumeLabel;
        private RadioButton volumeAfterRadioButton;
        private RadioButton volumeBeforeRadioButton;
        private NumericUpDown volumeUpDown;
        private TrackBar volumeTrackBar;
        private Label volumeCaptionLabel;
        private CheckBox bypassCheckBox;
        private CheckBox previewCheckBox;
        private CheckBox cleanupCheckBox;
        private GroupBox noiseGroupBox;
        private NumericUpDown noiseUpDown;
        private Label noiseLabel;
        private TrackBar noiseTrackBar;
        private Label cleanupTitleLabel;
        private PictureBox cleanupPictureBox;
        private Panel cleanupHeaderPanel;
        private Label cleanupInfoLabel;
        private WizardPage recordPage;
        private Label recordTitleLabel;
        private PictureBox recordPictureBox;
        private Panel recordHeaderPanel;
        private Label recordInfoLabel;
        private GroupBox recordGroupBox;
        private Button recordButton;
        private LevelMeterControl levelMeter;
        private Button optionsButton;
        private System.Windows.Forms.Timer recordTimer;
        private Button listenButton;
        private System.Windows.Forms.Timer listenTimer;
        private System.Windows.Forms.Timer previewTimer;
        private SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Timer playTimer;
        private ComboBox noiseModeComboBox;

        /// <summary>
        /// Raised by AnalyzePreview on analyzeThread with the converted track. Handlers must
        /// marshal to the UI thread themselves, as OnPreviewAnalyzed does.
        /// </summary>
        internal event PreviewAnalyzedHandler PreviewAnalyzed;

        /// <summary>
        /// Called off the UI thread, it queues itself with BeginInvoke and returns at once, so the
        /// device check always runs on the UI thread. The field updates happen only when MY(out,
        /// out) reports that the stored device had to change.
        /// </summary>
        public void MY()
        {
            if (this.InvokeRequired)
            {

                NotifyHandler callback;
                callback = new NotifyHandler(MY);
                this.BeginInvoke(callback);
                return;
            }
            Guid deviceId;
            bool changed;
            string deviceName = MY(out deviceId, out changed);
            if (changed)
            {

                // Ends the current take first, so it finishes under the old device settings before
                // the fields below switch to the new ones.
                StopRecording();
                useNamedDevices = AppPreferences.Instance.UseDirectShow;
                useDefaultDevice = AppPreferences.Instance.UseWAS;
                inputDeviceName = deviceName;
                inputDeviceId = AppPreferences.Instance.RecordDevice;
            }
        }

        /// <summary>
        /// Checks that the stored recording device is still usable and returns its name in
        /// UseDirectShow mode; in that mode deviceId stays Guid.Empty, and in Guid mode the name
        /// stays empty. changed is true only when the stored choice was replaced. Example: the
        /// stored Guid is missing from the enumerated devices, so deviceId becomes
        /// audioEngine.YY(), it is written back to RecordDevice, and changed is true.
        /// </summary>
        public string MY(
          out Guid deviceId,
          out bool changed)
        {
            changed = false;
            string result = string.Empty;
            deviceId = Guid.Empty;
            if (AppPreferences.Instance.UseDirectShow)
            {
                // An empty stored name switches UseWAS on before the lookup, and that preference
                // then stays set.
                if (AppPreferences.Instance.RecordDeviceDS.Length == 0)
                    AppPreferences.Instance.UseWAS = true;
                result = audioEngine.YY(AppPreferences.Instance.RecordDeviceDS, AppPreferences.Instance.UseWAS);
                // The lookup result becomes the new stored name, and any difference from the old
                // name counts as a change.
                changed = result != AppPreferences.Instance.RecordDeviceDS;
                AppPreferences.Instance.RecordDeviceDS = result;
            }
            else
            {
                bool found = false;
                deviceId = AppPreferences.Instance.RecordDevice;

                // A linear search for the stored Guid; found is set only when an exact match
                // exists.
                foreach (SS item in JY.MY(false, false, false))
                {
                    if (item.Id == deviceId)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    changed = true;
                    deviceId = audioEngine.YY();
                    AppPreferences.Instance.RecordDevice = deviceId;
                }
            }
            return result;
        }
        private void RecordPage_Enter(
          object sender,
          EventArgs e)
        {
            // Next stays off on this page until StopRecording or StopListening sees a usable
            // recording.
            wizard.NextEnabled = false;
        }

        private void RecordPageBack_Enter(
          object sender,
          EventArgs e)
        {
            wizard.NextEnabled = false;
            wizard.BackEnabled = true;
        }

        /// <summary>
        /// The state comes from recordTimer.Enabled, not from the button text: an idle timer starts
        /// a new take and a running one stops it.
        /// </summary>
        private void RecordButton_Click(
          object sender,
          EventArgs e)
        {
            if (!recordTimer.Enabled)
            {
                recordingDone = false;
                // The take uses Shift 1 with frame size, STFT, timbre, envelope and listen delay
                // at zero. Only the threshold, background noise and hum values come from
                // preferences.
                HS settings = new HS();
                settings.Shift = 1f;
                settings.FrameSize = 0;
                settings.Stft = 0;
                settings.Timbre = 0.0f;
                settings.Envelope = 0.0f;
                settings.ListenDelay = 0.0f;
                settings.MorphThreshold = AppPreferences.Instance.UnvoicedThreshold;
                settings.EchoCancel = true;
                settings.NoiseReduction = AppPreferences.Instance.BackgroundThresholdVolume;
                settings.NoiseReductionOn = AppPreferences.Instance.BackgroundCancellation;
                settings.HumOn = AppPreferences.Instance.Huminator;
                recordedFile = Path.GetTempFileName();
                // Named devices pass inputDeviceName with useDefaultDevice; otherwise
                // inputDeviceId identifies the device. The remaining arguments are the same in
                // both calls.
                if (
                  useNamedDevices)
                {
                    audioEngine.MY(recordedFile, inputDeviceName, settings, 15000, true, 44100f, 16, channelCount, useDefaultDevice);
                }
                else
                {
                    audioEngine.MY(recordedFile, inputDeviceId, settings, 15000, true, 44100f, 16, channelCount);
                }
                // The count resets before the timer starts, so each take gets the full limit.
                recordElapsed = 0;
                recordTimer.Interval = TimerInterval;
                recordTimer.Enabled = true;
                recordTimer.Start();
                recordButton.Text = MorphVOXPro.MyResources.STOP;
                // Listen stays disabled while recording, so playback cannot start on a file that
                // is still being written.
                listenButton.Enabled = false;
            }
            else
                this.StopRecording();
        }

        /// <summary>
        /// Each tick adds 250 ms. Past the limit the take ends; otherwise the level from
        /// audioEngine.MY() is scaled by 32000 for the meter. Example: 0.5 gives 16000 for both
        /// Level and Peak.
        /// </summary>
        private void RecordTimer_Tick(
          object sender,
          EventArgs e)
        {
            recordElapsed += TimerInterval;
            if (recordElapsed > MaxRecordTime)
            {
                recordTimer.Enabled = false;
                this.StopRecording();
            }
            else
            {
                float level = audioEngine.MY();
                levelMeter.Level = level * 32000f;
                levelMeter.Peak = level * 32000f;
            }
        }

        /// <summary>
        /// Reached from the Record button, the record timer and MY(). Next is only ever enabled
        /// here, never disabled, and recordingDone becomes true whether or not a file exists.
        /// </summary>
        private void StopRecording()
        {
            recordTimer.Stop();
            recordTimer.Enabled = false;
            audioEngine.StopRecording();
            levelMeter.Level = 0.0f;
            levelMeter.Peak = 0.0f;
            if (System.IO.File.Exists(recordedFile))
                wizard.NextEnabled = true;
            recordButton.Text = MorphVOXPro.MyResources.RECORD;
            listenButton.Enabled = true;
            recordingDone = true;
        }

        /// <summary>
        /// The button text doubles as the state: while it reads STOP a click stops listening,
        /// otherwise it starts playback of recordedFile when that file exists.
        /// </summary>
        private void ListenButton_Click(
          object sender,
          EventArgs e)
        {
            if (listenButton.Text == MorphVOXPro.MyResources.STOP)
            {
                this.StopListening();
            }
            else
            {
                if (System.IO.File.Exists(recordedFile))
                {
                    if (useNamedDevices)
                    {
                        // In named-device mode the preference sample rate, bit depth and channels
                        // are passed in a separate call first, then the file is played on
                        // outputDeviceName.
                        audioEngine.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
                        audioEngine.MY(recordedFile, outputDeviceName, 1.0, useDefaultDevice);

                    }
                    else
                    {
                        audioEngine.MY(recordedFile, this, outputDeviceId, 1.0);
                    }
                    listenButton.Text = MorphVOXPro.MyResources.STOP;
                    FileInfo fileInfo = new FileInfo(recordedFile);
                    // The Math.Max result is cast to int before the multiplications, so the timer
                    // runs in whole seconds times channelCount. Example: 441000 bytes gives 441000
                    // / 44100.0 = 10, and 10 * 1000 * 2 = 20000 ms for two channels. An empty file
                    // still gets at least 1000 * channelCount.
                    int duration = (int)Math.Max(1.0, fileInfo.Length / (44100.0)) * 1000 * channelCount;
                    listenTimer.Interval = duration;
                    listenTimer.Enabled = true;
                    listenTimer.Start();
                }
            }
        }

        /// <summary>
        /// Fires once the estimated playback length has passed and ends listening as if Stop had
        /// been clicked.
        /// </summary>
        private void ListenTimer_Tick(
          object sender,
          EventArgs e)
        {
            this.StopListening();
        }

        /// <summary>
        /// Resets the timer and button, then enables Next only when a take has finished and its
        /// file is not empty.
        /// </summary>
        private void StopListening()
        {
            listenTimer.Stop();
            listenTimer.Enabled = false;
            audioEngine.BY();
            listenButton.Text = MorphVOXPro.MyResources.LISTEN;
            if (recordingDone)
            {
                FileInfo fileLength = new FileInfo(recordedFile);
                if ((fileLength.Length > 0L))
                {
                    wizard.NextEnabled = true;
                }
            }
        }

        /// <summary>
        /// The checkbox text tracks its state, and each change starts or stops the preview.
        /// </summary>
        private void PreviewCheckBox_CheckedChanged(
          object sender,
          EventArgs e)
        {
            if (previewCheckBox.Checked)
            {
                previewCheckBox.Text = MorphVOXPro.MyResources.STOP_PREVIEW;
                this.StartPreview();
            }
            else
            {
                previewCheckBox.Text = MorphVOXPro.MyResources.PREVEW_AUDIO;
                this.StopPreview();
            }
        }

        /// <summary>
        /// Sets the wait cursor, which PlayPreview or StopPreview restores. A track the converter
        /// already holds plays at once; otherwise a new AudioTrack is converted on analyzeThread
        /// and plays later through PreviewAnalyzed.
        /// </summary>
        private void StartPreview()
        {
            applyCleanup = cleanupCheckBox.Checked;
            this.Cursor = Cursors.WaitCursor;
            if (File.Exists(recordedFile))
            {
                AudioTrack holder = AudioFileConverter.Instance.FindByPath(recordedFile);
                if (holder == null)
                {
                    holder = new AudioTrack(recordedFile);
                    ParameterizedThreadStart threadStart = new ParameterizedThreadStart(AnalyzePreview);
                    analyzeThread = new Thread(threadStart);
                    analyzeThread.Start(holder);
                }
                else
                {
                    this.PlayPreview(holder);
                }
            }
        }

        /// <summary>
        /// Converts on analyzeThread with 5.0 and channelCount and ignores the analyzed flag. Any
        /// exception ends the thread silently, so no preview plays.
        /// </summary>
        private void AnalyzePreview(object state)
        {
            try
            {
                AudioTrack holder = state as AudioTrack;
                bool analyzed = false;
                AudioFileConverter.Instance.Convert(holder, 5.0, out analyzed, channelCount);
                PreviewAnalyzed(holder);
            }
            catch { }
        }

        /// <summary>
        /// Queues itself with BeginInvoke when called from another thread, so PlayPreview always
        /// runs on the UI thread.
        /// </summary>
        private void OnPreviewAnalyzed(AudioTrack holder)
        {
            if (this.InvokeRequired)
            {
                PreviewAnalyzedHandler callback = new PreviewAnalyzedHandler(OnPreviewAnalyzed);
                this.BeginInvoke(callback, new object[] { holder });
            }
            else
            {
                this.PlayPreview(holder);
            }
        }

        /// <summary>
        /// Reads up to four seconds of the converted temp file into one buffer (BytesPerSecond * 4)
        /// and plays it. Example: with BytesPerSecond 88200 the buffer is 352800 bytes; a shorter
        /// file leaves the unread tail at zero.
        /// </summary>
        private void PlayPreview(AudioTrack holder)
        {
            int bufferSize = holder.BytesPerSecond * 4;
            byte[] buffer = new byte[bufferSize];
            string tempPath = Path.Combine(AppPreferences.Instance.TempFolder, holder.TempFile);
            previewHolder = holder;
            using (FileStream stream = new FileStream(tempPath, FileMode.Open, FileAccess.Read))
            {
                int bytesRead = stream.Read(buffer, 0, bufferSize);
                // With bypass on, the raw buffer plays unchanged, and no processor is created or
                // used.
                if (!bypassCleanup)
                {
                    if (previewProcessor == null)
                    {
                        previewProcessor = new NoiseReducer(holder);
                        previewProcessor.ProgressChanged += new ProgressMessageHandler(OnPreviewProgress);
                    }
                    if (cleanupCheckBox.Checked)
                    {
                        // Analyze and CalculateNoiseProfile run only while the processor is not
                        // yet analyzed, so later previews reuse the first profile.
                        if (!previewProcessor.Analyzed)
                        {
                            previewProcessor.Analyze(false, 5f);
                            previewProcessor.CalculateNoiseProfile();
                        }
                        // The order matches PrepareMorph: volume optionally first, then
                        // NoiseReducer for UN or CN, then the morph-settings cleaner for NN or CN,
                        // then volume if not applied first.
                        if (volumeBeforeNoiseReduction)
                        {
                            buffer = previewProcessor.ApplyVolume(volumeLevel, buffer);
                        }
                        if (noiseReductionMode == NoiseReductionMode.UN || noiseReductionMode == NoiseReductionMode.CN)
                        {
                            buffer = previewProcessor.ReduceNoise(noiseReductionStrength, buffer);
                        }
                        if (noiseReductionMode == NoiseReductionMode.NN || noiseReductionMode == NoiseReductionMode.CN)
                        {
                            // Builds neutral settings of 1, 0 and 0 with noise reduction on at the
                            // chosen strength. Only bytesRead bytes are passed, not the full
                            // buffer length.
                            HS settings = AudioTools.CreateMorphParameters(1f, 0.0f, 0.0f);
                            settings.NoiseReductionOn = true;
                            settings.NoiseReduction = noiseReductionStrength;
                            previewCleaner.Process(buffer, bytesRead, settings, (int)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
                            previewCleaner.Flush();
                            previewCleaner.Reset();
                        }
                        if (!volumeBeforeNoiseReduction)
                        {
                            buffer = previewProcessor.ApplyVolume(volumeLevel, buffer);
                        }
                        // Runs after every processed preview, whereas the earlier Analyze(false,
                        // 5f) runs only once.
                        previewProcessor.Analyze(true, 5f);
                    }
                }
                stream.Close();
            }
            // Guards against a processor handing back an empty array, so playback is skipped in
            // that case.
            if (buffer.Length != 0)
            {
                audioEngine.MY(AppPreferences.Instance.PlaybackDeviceDS, buffer, 1.0, AppPreferences.Instance.UseWAS);
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Restores the cursor and cancels any pending rebuild before calling BY on the engine.
        /// </summary>
        private void StopPreview()
        {
            this.Cursor = Cursors.Default;
            previewTimer.Stop();
            audioEngine.BY();
        }

        /// <summary>
        /// Receives previewProcessor progress and discards it; preview runs show no progress.
        /// </summary>
        private void OnPreviewProgress(
          int percent,
          string message)
        {
        }

        /// <summary>
        /// Stop, then Enabled false and true, restarts the countdown. Rapid changes therefore
        /// collapse into one rebuild when PreviewTimer_Tick fires.
        /// </summary>
        private void NoiseModeComboBox_SelectedIndexChanged(
          object sender,
          EventArgs e)
        {
            noiseReductionMode = (NoiseReductionMode)noiseModeComboBox.SelectedIndex;
            if (previewCheckBox.Checked)
            {
                previewTimer.Stop();
                previewTimer.Enabled = false;
                previewTimer.Enabled = true;
                previewTimer.Start();
            }
        }

        private void BypassCheckBox_CheckedChanged(
          object sender,
          EventArgs e)
        {
            bypassCleanup = bypassCheckBox.Checked;
            if (previewCheckBox.Checked)
            {
                previewTimer.Stop();
                previewTimer.Enabled = false;
                previewTimer.Enabled = true;
                previewTimer.Start();
            }
        }

        /// <summary>
        /// The track bar only feeds the up-down, and NumericUpDown_ValueChanged then applies the
        /// value to both controls and the field.
        /// </summary>
        private void NoiseTrackBar_Scroll(
          object sender,
          EventArgs e)
        {
            noiseUpDown.Value = noiseTrackBar.Value;
        }

        private void NoiseUpDown_ValueChanged(
          object sender,
          EventArgs e)
        {
            // The flag is set before the track bar is written and cleared at the end, so a nested
            // call does not repeat the sync or the timer restart.
            if (!updatingNoiseReduction)
            {


                updatingNoiseReduction = true;
                noiseTrackBar.Value = (int)noiseUpDown.Value;
                noiseReductionStrength = (int)noiseUpDown.Value;
                if (previewCheckBox.Checked)
                {
                    previewTimer.Stop();
                    previewTimer.Enabled = false;
                    previewTimer.Enabled = true;
                    previewTimer.Start();
                }
                updatingNoiseReduction = false;
            }
        }

        private void VolumeTrackBar_Scroll(
          object sender,
          EventArgs e)
        {
            // Same pattern as the noise pair: the up-down holds the value that is used, and the
            // track bar mirrors it.
            volumeUpDown.Value = volumeTrackBar.Value;
        }

        private void VolumeUpDown_ValueChanged(
          object sender,
          EventArgs e)
        {
            if (!updatingVolume)
            {
                updatingVolume = true;
                volumeTrackBar.Value = (int)volumeUpDown.Value;
                volumeLevel = (int)volumeUpDown.Value;
                if (previewCheckBox.Checked)
                {
                    previewTimer.Stop();
                    previewTimer.Enabled = false;
                    previewTimer.Enabled = true;
                    previewTimer.Start();
                }
                updatingVolume = false;
            }
        }

        /// <summary>
        /// Turning cleanup on or off enables or disables all three cleanup inputs together. A
        /// running preview restarts at once instead of waiting for previewTimer.
        /// </summary>
        private void CleanupCheckBox_CheckedChanged(
          object sender,
          EventArgs e)
        {
            noiseGroupBox.Enabled = cleanupCheckBox.Checked;
            volumeGroupBox.Enabled = cleanupCheckBox.Checked;
            noiseModeComboBox.Enabled = cleanupCheckBox.Checked;
            if (previewCheckBox.Checked)
            {
                this.StopPreview();
                this.StartPreview();
            }
        }

        private void VolumeOrder_CheckedChanged(
          object sender,
          EventArgs e)
        {
            // Both radio buttons can share this handler, since only
            // volumeBeforeRadioButton.Checked is read.
            volumeBeforeNoiseReduction = volumeBeforeRadioButton.Checked;
            if (previewCheckBox.Checked)
            {
                previewTimer.Stop();
                previewTimer.Enabled = false;
                previewTimer.Enabled = true;
                previewTimer.Start();
            }
        }

        /// <summary>
        /// Works as a one-shot: it stops itself first, then rebuilds the preview only if preview is
        /// still checked.
        /// </summary>
        private void PreviewTimer_Tick(
          object sender,
          EventArgs e)
        {
            previewTimer.Stop();
            previewTimer.Enabled = false;
            if (previewCheckBox.Checked)
            {
                this.StopPreview();
                this.StartPreview();
            }
        }

        /// <summary>
        /// Shows the name, folder and image of the last used preset. The folder label keeps its old
        /// text when the folder is not found. Next needs a non-empty output path.
        /// </summary>
        private void OutputPage_Enter(
          object sender,
          EventArgs e)
        {
            Guid voiceId = AppPreferences.Instance.LastPreset;
            PresetItem preset = PresetContainer.Instance.GetPreset(voiceId);
            if (preset != null)
            {
                voiceLabel.Text = preset.GetLocalizedName();
                Folder folder = FolderRepository.Instance.GetGroup(ZalriDor.VoiceMorph.Folders.FolderType.Voice).GetFolderByID(preset.ParentID);
                if (folder != null)
                {
                    folderLabel.Text = folder.Name;
                }
                voicePictureBox.Image = PresetContainer.Instance.GetPresetImage(preset);
            }
            wizard.NextEnabled = (outputFileTextBox.Text.Length > 0);
        }

        /// <summary>
        /// Restores the last folder and filter. After OK it stores them back, maps the 1-based
        /// FilterIndex to a format and lists that format's presets.
        /// </summary>
        private void BrowseButton_Click(
          object sender,
          EventArgs e)
        {
            saveFileDialog.InitialDirectory = AppPreferences.Instance.LastDstWaveFolder;
            saveFileDialog.FilterIndex = AppPreferences.Instance.LastDstRenderFilter;
            FileFormatHandler filters = new FileFormatHandler();
            saveFileDialog.Filter = filters.GetOutputSaveAsFilterList();
            saveFileDialog.FileName = SJ.MY(76923);
            saveFileDialog.ShowHelp = true;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.CreatePrompt = false;
            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                AppPreferences.Instance.LastDstWaveFolder = Path.GetDirectoryName(saveFileDialog.FileName);
                AppPreferences.Instance.LastDstRenderFilter = saveFileDialog.FilterIndex;
                outputFileTextBox.Text = saveFileDialog.FileName;
                wizard.NextEnabled = (outputFileTextBox.Text.Length > 0);
                // FilterIndex is 1-based. Example: the third filter gives Wma, while index 1 or
                // any value outside 2 to 4 gives Wave.
                switch (saveFileDialog.FilterIndex)
                {
                    default:
                        outputFormat = KS.Wave;
                        break;
                    case 2:
                        outputFormat = KS.Ogg;
                        break;
                    case 3:
                        outputFormat = KS.Wma;
                        break;
                    case 4:
                        outputFormat = KS.MP3;
                        break;
                }
                string lastFormat = AppPreferences.Instance.LastDstRenderPreset;
                int selectedIndex = 0;
                formatComboBox.Items.Clear();
                // The presets come from the chosen format and the preference bit depth, sample
                // rate and channels.
                foreach (WS format in ES.GetPresets(outputFormat, AppPreferences.Instance.BitDepth, AppPreferences.Instance.SampleRate, AppPreferences.Instance.Channels))
                {
                    int index = formatComboBox.Items.Add(format.Name);
                    // The name saved by StartMorph is reselected here. If names repeat the last
                    // match wins, and with no match index 0 is used.
                    if (lastFormat.CompareTo(format.Name) == 0)
                    {
                        selectedIndex = index;
                    }
                }
                formatComboBox.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Locks both wizard buttons for the whole run and hides the result controls. It captures
        /// the cleanup flag, reuses the converter's track for recordedFile or makes a new one, then
        /// starts PrepareMorph on prepareThread.
        /// </summary>
        private void MorphPage_Enter(
           object sender,
           EventArgs e)
        {
            wizard.BackEnabled = false;
            wizard.NextEnabled = false;
            prepareSteps = 0;
            morphSteps = 0;
            errorLabel.Visible = false;
            playButton.Visible = false;
            externalPlayerCheckBox.Visible = false;
            string fileName = recordedFile;
            applyCleanup = cleanupCheckBox.Checked;
            AudioTrack holder = AudioFileConverter.Instance.FindByPath(fileName);
            if (holder == null)
            {
                holder = new AudioTrack(fileName);
            }
            morphHolder = holder;
            prepareThread = new Thread(PrepareMorph);
            prepareThread.Start();
        }

        /// <summary>
        /// Runs on prepareThread. It removes the track from the converter and converts it again
        /// with -1.0, where the preview passes 5.0. It then applies cleanup to the track, recording
        /// the chosen values on morphHolder. Any exception ends the thread silently, leaving the
        /// morph page with both wizard buttons disabled.
        /// </summary>
        private void PrepareMorph()
        {
            try
            {
                ++morphSteps;
                if (morphHolder != null)
                {
                    AudioFileConverter.Instance.Remove(morphHolder);
                    volumeProcessor = new NoiseReducer(morphHolder);
                    volumeProcessor.ProgressChanged += new ProgressMessageHandler(OnVolumeProgress);
                    noiseProcessor = new NoiseReducer(morphHolder);
                    noiseProcessor.ProgressChanged += new ProgressMessageHandler(OnNoiseProgress);
                    bool analyzed = false;
                    AudioFileConverter.Instance.Convert(morphHolder, -1.0, out analyzed, channelCount);
                    ++prepareSteps;
                    if (applyCleanup)
                    {
                        if (volumeBeforeNoiseReduction)
                        {
                            morphHolder.AudioVolume = volumeLevel;
                            volumeProcessor.ApplyVolume(volumeLevel);
                        }
                        // Only the NoiseReducer part of UN or CN runs here; the NN part is applied
                        // later through morphSettings in StartMorph.
                        if (noiseReductionMode == NoiseReductionMode.UN || noiseReductionMode == NoiseReductionMode.CN)
                        {
                            morphHolder.NoiseReduction = true;
                            morphHolder.NoiseReductionStrength = noiseReductionStrength;
                            morphHolder.PreNRVolume = volumeBeforeNoiseReduction;
                            noiseProcessor.ReduceNoise(noiseReductionStrength);
                        }
                        if (!volumeBeforeNoiseReduction)
                        {
                            morphHolder.AudioVolume = volumeLevel;
                            new NoiseReducer(morphHolder);
                            volumeProcessor.ApplyVolume(volumeLevel);
                        }
                        ++prepareSteps;
                    }
                    // Runs whether or not cleanup was applied, using the preference channel count.
                    noiseProcessor.AddWaveHeader(AppPreferences.Instance.Channels);
                    StartMorph();
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so the reporting thread waits until the labels and
        /// bar are updated.
        /// </summary>
        private void OnVolumeProgress(
          int percent,
          string message)
        {
            if (this.InvokeRequired)
            {
                Delegate callback = new ProgressMessageHandler(OnNoiseProgress);
                this.Invoke(callback, new object[] { percent, message });
            }
            else
            {
                statusLabel.Text = message;
                progressBar.Value = percent;
                // percent goes straight into progressBar.Value, unlike OnMorphProgress, which
                // clamps it first.
                percentLabel.Text = string.Format(SJ.MY(76954), percent);
            }
        }

        private void OnNoiseProgress(
          int percent,
          string message)
        {
            // Marshals synchronously, like OnVolumeProgress, and then updates the same three
            // controls.
            if (this.InvokeRequired)
            {
                Delegate callback = new ProgressMessageHandler(OnNoiseProgress);
                this.Invoke(callback, new object[]
                {
          percent,
          message
                });
            }
            else
            {
                statusLabel.Text = message;
                progressBar.Value = percent;
                percentLabel.Text = string.Format(SJ.MY(76954), percent);
            }
        }

        /// <summary>
        /// Called through Invoke, so prepareThread blocks until this returns, including any clip
        /// loading. Only an unsupported temp file shows an error and advances the wizard. A missing
        /// preset, null morphSettings or a failed Prepare returns with nothing shown.
        /// </summary>
        private void StartMorph()
        {
            if (this.InvokeRequired)
            {
                StartMorphCallback callback = new StartMorphCallback(StartMorph);
                this.Invoke(callback);
            }
            else
            {
                string tempPath = System.IO.Path.Combine(AppPreferences.Instance.TempFolder, morphHolder.TempFile);
                if (AudioDecoder.IsSupported(tempPath))
                {
                    fileMorpher = new SpeechBuilder();
                    float sampleRate = (float)AppPreferences.Instance.SampleRate;
                    int bitsPerSample = AppPreferences.Instance.BitDepth;
                    // MP3 output always gets two channels. Example: mono preferences with MP3 pass
                    // 2.
                    int channels = (outputFormat == KS.MP3) ? 2 : AppPreferences.Instance.Channels;
                    Guid voiceId = AppPreferences.Instance.LastPreset;
                    PresetItem preset = PresetContainer.Instance.GetPreset(voiceId);
                    if (preset != null)
                    {
                        string selectedFormat = (string)formatComboBox.SelectedItem;
                        // Saving the selected name lets BrowseButton_Click reselect it next time.
                        AppPreferences.Instance.LastDstRenderPreset = selectedFormat;
                        if (morphSettings != null && fileMorpher.Prepare(tempPath, outputFileTextBox.Text, morphSettings, selectedFormat, outputFormat, sampleRate, bitsPerSample, channels))
                        {
                            morphSettings.EchoCancel = true;

                            // Example: CN at strength 30 runs both the earlier NoiseReducer pass
                            // and this one at 30. UN turns this stage off with strength 0, so it
                            // relies on the earlier pass alone.
                            if (noiseReductionMode == NoiseReductionMode.NN || noiseReductionMode == NoiseReductionMode.CN)
                            {
                                morphSettings.NoiseReductionOn = true;
                                morphSettings.NoiseReduction = noiseReductionStrength;
                            }
                            else
                            {
                                morphSettings.NoiseReductionOn = false;
                                morphSettings.NoiseReduction = 0;
                            }
                            List<ZalriDor.MorphGlue.PostEffect> list = new List<ZalriDor.MorphGlue.PostEffect>();
                            // Collects every enabled post effect, in the order Enum.GetValues
                            // returns the effect types; missing or switched-off effects are
                            // skipped.
                            foreach (object obj in Enum.GetValues(typeof(ZalriDor.MorphGlue.EffectType)))
                            {
                                ZalriDor.MorphGlue.EffectType effectType = (ZalriDor.MorphGlue.EffectType)obj;
                                ZalriDor.MorphGlue.PostEffect value = AppPreferences.Instance.GetPostEffect(effectType);
                                if (value != null && value.On)
                                {
                                    list.Add(value);
                                }
                            }
                            fileMorpher.SetPostEffects(list);
                            if (extraSettings != null)
                            {
                                fileMorpher.SetSoundEffects(extraSettings);
                            }
                            if (preset.TranslationPreset)
                            {
                                LoadTranslationClips(preset);
                            }
                            ++morphSteps;
                            // Build runs on its own thread, and this method returns right after
                            // starting it.
                            morphThread = new System.Threading.Thread(new System.Threading.ThreadStart(fileMorpher.Build));
                            morphThread.Start();
                            return;
                        }
                    }
                }
                else
                {
                    errorLabel.Text = MorphVOXPro.MyResources.FORMAT_ERROR_NR;
                    errorLabel.Visible = true;
                    wizard.Next();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread, so the explicit Update calls repaint the progress form while the
        /// loop blocks. Clips keep the TranslationClips order, but null or empty entries are
        /// skipped, which shifts every later clip forward.
        /// </summary>
        private void LoadTranslationClips(PresetItem preset)
        {
            System.Collections.ArrayList arrayList = new ArrayList();
            PresetDialogs.ClipLoadDlg progressForm = new PresetDialogs.ClipLoadDlg();
            progressForm.Owner = this;
            progressForm.Picture = PresetContainer.Instance.GetPresetImage(preset);
            // StartMorph calls this only for translation presets, so from there both checks are
            // true.
            bool showProgress = preset.TranslationPreset;
            if (showProgress)
            {
                progressForm.Show();
                progressForm.Update();
            }
            if (preset.TranslationPreset)
            {
                int num = 0;
                foreach (object obj in preset.TranslationClips
                                         )
                {
                    string text = (string)obj;
                    if (showProgress)
                    {
                        // num counts clips already read, so the first message shows 0 and the last
                        // shows Count - 1.
                        progressForm.ProgressText = string.Format(MorphVOXPro.MyResources.LOADING_CLIPS, num, preset.TranslationClips.Count);

                        progressForm.Update();
                    }
                    num++;
                    byte[] array = AudioTools.ReadArchiveEntry(preset.PresetFile, text);

                    if ((array != null) && (array.Length != 0))
                    {

                        arrayList.Add(array);
                    }
                }
            }

            progressForm.Close();
            fileMorpher.SetPreset(preset, arrayList);
        }

        /// <summary>
        /// Uses BeginInvoke, so the reporting thread does not wait for the UI. The bar is clamped
        /// to 0..100 while the label shows the raw value; for example 105 sets the bar to 100 and
        /// the label to 105.
        /// </summary>
        private void OnMorphProgress(object sender, int percent)
        {
            if (this.InvokeRequired)
            {
                PercentHandler callback = new PercentHandler(OnMorphProgress);
                BeginInvoke(callback, new object[2] { sender, percent });
            }
            else
            {
                progressBar.Value = Math.Min(100, Math.Max(0, percent));
                statusLabel.Text = MorphVOXPro.MyResources.MORPHING_FILE;
                percentLabel.Text = string.Format(MorphVOXPro.MyResources.PERCENT_COMPLETE, percent);
            }
        }

        /// <summary>
        /// Stops and releases the morph threads before updating the page, then shows either the
        /// error text or the playback controls. It advances only when the results page is not
        /// already showing, so a repeated completion does not move past it.
        /// </summary>
        private void OnMorphComplete(
          object sender,
          bool failed,
          string message)
        {
            if (InvokeRequired)
            {
                ErrorHandler callback = new ErrorHandler(OnMorphComplete);
                BeginInvoke(callback, new object[3] { sender, failed, message });
            }
            else
            {
                StopMorphThreads();
                if (failed)
                {
                    errorLabel.Text = message;
                    errorLabel.Visible = true;
                    playButton.Visible = false;
                    externalPlayerCheckBox.Visible = false;
                    statusLabel.Text = MorphVOXPro.MyResources.MORPHING_INCOMPLETE;
                }
                else
                {
                    errorLabel.Visible = false;
                    playButton.Visible = true;
                    externalPlayerCheckBox.Visible = true;
                    statusLabel.Text = MorphVOXPro.MyResources.MORPHING_COMPLETE;
                }
                wizard.NextEnabled = false;
                wizard.BackEnabled = false;
                
                if (wizard.Page != resultsPage)
                {
                    wizard.Next();
                }
            }
        }

        /// <summary>
        /// Cancels the morpher, waits at most 500 ms for each thread and clears the references
        /// whether or not the threads ended. The morpher's files are deleted and the morpher is
        /// released only when a morph thread existed.
        /// </summary>
        private void StopMorphThreads()
        {
            if (morphThread != null)
            {
                if (fileMorpher != null)
                {
                    fileMorpher.Cancel();
                }
                morphThread.Join(500);
                
                    morphThread = null;
                
                if (fileMorpher != null)
                {
                    fileMorpher.DeleteFiles();
                    fileMorpher = null;
                }
            }
            if (prepareThread != null)
            {
                prepareThread.Join(500);

                    prepareThread = null;
                
            }
        }

        // Accesses file length from WAV file, to establish time.
        private int GetWaveDuration(string path)
        {
            int result = 0;
            string fileName = Path.GetFileName(path);
            DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(path));
            FileInfo[] files = directoryInfo.GetFiles();
            // Finds the file by a case-insensitive name match in its directory listing; if there
            // is no match the result stays 0.
            foreach (FileInfo fileInfo in files)
            {
                if (string.Compare(fileInfo.Name, fileName, true) == 0)
                {
                    // Assumes a 44-byte header and 2 bytes per sample at 44.1 samples per
                    // millisecond. Example: 88244 bytes gives (88244 - 44) / 2 / 44.1 = 1000 ms.
                    result = (int)(((double)fileInfo.Length - 44L) / 2.0 / 44.1);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// While playing, a click stops playback. Otherwise an existing output file plays either
        /// internally with a stop timer or through the shell's associated application, depending on
        /// InternalPlayback.
        /// </summary>
        private void PlayButton_Click(
          object sender,
          EventArgs e)
        {
            if (isPlaying)
            {
                isPlaying = false;
                playTimer.Stop();
                playTimer.Enabled = false;
                audioEngine.BY();
                playButton.Text = MorphVOXPro.MyResources.PLAY;
            }
            else
            {
                if (outputFileTextBox.Text.Length <= 0)
                    return;
                if (File.Exists(outputFileTextBox.Text))
                {
                    if (AppPreferences.Instance.InternalPlayback)
                    {
                        int num;
                        // UNKNOWN format uses the header-based estimate; every other format uses
                        // the decoder's duration in seconds times 1000.
                        if (outputFormat == KS.UNKNOWN)
                        {
                            num = GetWaveDuration(outputFileTextBox.Text);
                        }
                        else
                        {
                            num = (int)(AudioDecoder.GetDuration(outputFileTextBox.Text) * 1000f);
                        }

                        // In UseDirectShow mode playback goes to the preference device name with
                        // two channels. Otherwise only Wave and UNKNOWN make a playback call, yet
                        // the timer and button change for any format.
                        if (AppPreferences.Instance.UseDirectShow)
                        {
                            audioEngine.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, 2);
                            audioEngine.YY(AppPreferences.Instance.PlaybackDeviceDS, outputFileTextBox.Text, 1.0, AppPreferences.Instance.UseWAS);
                        }
                        else if (KS.Wave == outputFormat)
                        {
                            audioEngine.MY(this, AppPreferences.Instance.PlaybackDevice, outputFileTextBox.Text, true, 1.0);
                        }
                        else if (outputFormat == KS.UNKNOWN)
                        {
                            audioEngine.MY(this, AppPreferences.Instance.PlaybackDevice, outputFileTextBox.Text, false, 1.0);
                        }
                        // 250 ms is added to the length. Example: a 3.2 s file gives 3200 + 250 =
                        // 3450 ms.
                        playTimer.Interval = num + 250;
                        playTimer.Enabled = true;
                        playTimer.Start();
                        isPlaying = true;
                        playButton.Text = MorphVOXPro.MyResources.STOP;
                    }
                    else
                        ShellHelper.LaunchApplication(this, outputFileTextBox.Text);
                }
            }
        }

        /// <summary>
        /// In UseDirectShow mode, while audioEngine.KY() returns true, the timer rechecks every
        /// second. Otherwise BY is called and playing ends, and the button is reset.
        /// </summary>
        private void PlayTimer_Tick(
          object sender,
          EventArgs e)
        {
            if (isPlaying)
            {
                if (AppPreferences.Instance.UseDirectShow && audioEngine.KY())
                {
                    playTimer.Interval = 1000;
                    playTimer.Start();
                }
                else
                {
                    audioEngine.BY();
                    isPlaying = false;
                }
            }
            if (isPlaying)
                return;
            playTimer.Stop();
            playTimer.Enabled = false;
            playButton.Text = MorphVOXPro.MyResources.PLAY;
        }

        private void ExternalPlayerCheckBox_CheckedChanged(
          object sender,
          EventArgs e)
        {
            // The checkbox is the inverse of the preference, so checking it sends later plays to
            // the external application.
            AppPreferences.Instance.InternalPlayback = !externalPlayerCheckBox.Checked;
        }

        private void ResultsPage_Enter(
          object sender,
          EventArgs e)
        {
            // The results page ends the wizard: Back stays off and Next is enabled.
            wizard.BackEnabled = false;
            wizard.NextEnabled = true;
        }

        internal delegate void PreviewAnalyzedHandler(AudioTrack holder);

        /// <summary>
        /// Lets StartMorph marshal itself to the UI thread when prepareThread calls it.
        /// </summary>
        private delegate void StartMorphCallback();
    }
}
