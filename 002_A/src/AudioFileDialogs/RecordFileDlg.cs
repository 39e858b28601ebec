/*
 * Runs one recording session for a preset. The caller first hands over the engine, encoder
 * settings, an optional background track and plug-in information through the write-only
 * properties; the user then picks a destination, and the record button starts the engine. For WAV
 * the engine writes straight to the destination; for Ogg it writes to a temporary file that is
 * converted into the destination when recording stops. While recording, a UI-thread timer feeds
 * the engine's level into the meter, and pausing adds the elapsed time to a running total so that
 * paused time is not counted. After stopping, the play button either plays the result through the
 * engine, with a second timer deciding when playback has ended, or passes the file to
 * BrowserLauncher.smethod_4. Closing the dialog stops any recording or playback and deletes the
 * temporary file.
 */
namespace AudioFileDialogs
{
    using Loader;
    using Dialogs;
    using ns12;
    using ns28;
    using PresetDialogs;
    using ns8;
    using ZalriDor.VoiceMorph;
    using ZalriDor.VoiceMorph.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Timers;
    using System.Windows.Forms;

    /// <summary>
    /// btnOK_Click and the timer handlers use audioEngine and encoderSettings without null checks,
    /// so both must be set before the user presses record.
    /// </summary>
    public class RecordFileDlg : Form
    {
        private Button btnCancel;
        private Button btnDstBrowse;
        private Button btnOK;
        private Button btnPause;
        private Button btnPlay;
        /// <summary>
        /// The same value is passed as a literal to both engine start calls in btnOK_Click, so
        /// changing only this constant has no effect.
        /// </summary>
        private const int RecordBufferSize = 0x34bc0;
        /// <summary>
        /// btnOK_Click sets vuTimer.Interval with the literal 150.0, so this constant is not what
        /// the timer actually uses.
        /// </summary>
        private const int VuInterval = 150;
        /// <summary>
        /// isRecording runs from a successful engine start until StopRecording; isPaused is only
        /// set by TogglePause and reset when recording starts, and it matters only while
        /// isRecording is true.
        /// </summary>
        private bool isPlaying;
        private bool isRecording;
        private bool isPaused;
        private bool saveAsOgg;
        private PresetItem presetItem;
        private AudioEncoderSettings encoderSettings;
        private ns8.AudioEngine audioEngine;
        /// <summary>
        /// For WAV this holds the destination path and StopRecording clears it, so the deletes in
        /// btnOK_Click and FormClosing never remove the user's file. For Ogg it holds a temporary
        /// file that stays after stopping for in-app playback.
        /// </summary>
        private string recordFile;
        /// <summary>
        /// Set by StopRecording and later used to time in-app playback.
        /// </summary>
        private int recordedMilliseconds;
        /// <summary>
        /// Both values are in DateTime ticks of 100 ns; startTicks marks the start of the current
        /// unpaused stretch and accumulatedTicks sums the finished stretches.
        /// </summary>
        private long startTicks;
        private long accumulatedTicks;
        private BackgroundItem backgroundTrack;
        private VstHostInfo vstInfo;
        private CheckBox chkLaunchPlayer;
        private IContainer components;
        private Label label3;
        private Label label4;
        private Label lblDst;
        private Label lblStatus;
        private PictureBox pictureBox1;
        private SaveFileDialog saveFileDialogDst;
        private System.Timers.Timer vuTimer;
        private System.Windows.Forms.Timer playTimer;
        private DualPlotControl vuRecord;

        public RecordFileDlg(PresetItem presetItem)
        {
            this.InitializeComponent();
            this.presetItem = presetItem;
            this.isRecording = false;
            this.isPlaying = false;
            this.saveAsOgg = false;
            this.recordFile = string.Empty;
            this.recordedMilliseconds = 0;
            this.Text = this.Text + " - " + presetItem.GetLocalizedName();
            // The checkbox shows the inverse of Boolean_6: a true setting means in-app playback
            // through the engine, so the box is unchecked. chkLaunchPlayer_CheckedChanged writes
            // the inverse back.
            this.chkLaunchPlayer.Checked = !AppSettings2.GClass74_0.Boolean_6;
        }

        private void RecordFileDlg_Load(object sender, EventArgs e)
        {
        }

        private void btnDstBrowse_Click(object sender, EventArgs e)
        {
            // Reopens the last folder stored in String_21 and falls back to the user's documents
            // folder when none has been stored yet.
            if (AppSettings2.GClass74_0.String_21.Length > 0)
            {
                this.saveFileDialogDst.InitialDirectory = AppSettings2.GClass74_0.String_21;
            }
            else
            {
                this.saveFileDialogDst.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            this.saveFileDialogDst.FileName = "RecordMorphOutput";
            this.saveFileDialogDst.Filter = "Wave Files (*.wav)|*.wav|Ogg Vorbis (*.ogg)|*.ogg";
            if (DialogResult.OK == this.saveFileDialogDst.ShowDialog(this))
            {
                // The folder is remembered only when the user confirms the dialog.
                AppSettings2.GClass74_0.String_21 = Path.GetDirectoryName(this.saveFileDialogDst.FileName);
                this.lblDst.Text = this.saveFileDialogDst.FileName;
                this.btnOK.Enabled = this.lblDst.Text.Length > 0;
                // A new destination has no recording yet, so the play controls stay hidden until
                // StopRecording finds the file on disk.
                this.btnPlay.Visible = false;
                this.chkLaunchPlayer.Visible = false;
                this.lblStatus.Text = string.Empty;
                // FilterIndex counts from 1, so 2 is the Ogg entry. Any other choice records WAV,
                // whatever extension was typed.
                this.saveAsOgg = this.saveFileDialogDst.FilterIndex == 2;
            }
        }

        /// <summary>
        /// Returns null when the reader has no stream for clipName. Otherwise the stream is
        /// replaced by smethod_2's result if smethod_0 accepts it, read whole into an array and
        /// passed through AudioDataFilter.smethod_0. LoadTranslationClips skips null or empty
        /// results.
        /// </summary>
        private byte[] ReadClip(string presetFile, string clipName)
        {
            byte[] buffer = null;
            MemoryStream stream = null;
            PresetDialogs.ClipReader reader = new PresetDialogs.ClipReader(presetFile);
            stream = reader.method_0(clipName);
            if (stream != null)
            {
                if (CompressedStreamHelper.smethod_0(stream))
                {
                    stream = CompressedStreamHelper.smethod_2(stream);
                }
                // The stream may not be positioned at its start; without the rewind, Read would
                // copy from the current position and leave the rest of the buffer zeroed.
                stream.Seek(0L, SeekOrigin.Begin);
                buffer = new byte[stream.Length];
                stream.Read(buffer, 0, (int)stream.Length);
                buffer = AudioDataFilter.smethod_0(buffer);
                stream.Close();
            }
            return buffer;
        }

        /// <summary>
        /// Does nothing unless Boolean_5 is set, the same flag that shows btnPause and selects
        /// method_71 when recording starts. Pausing stops the plug-ins before the engine call;
        /// resuming makes the engine call first and then restarts the plug-ins.
        /// </summary>
        private void TogglePause()
        {
            if (AppSettings2.GClass74_0.Boolean_5)
            {
                if (this.isPaused)
                {
                    this.audioEngine.method_73();
                    this.StartVst();
                    // A fresh start mark keeps the paused interval out of the total.
                    this.startTicks = DateTime.Now.Ticks;
                    this.isPaused = false;
                    this.btnPause.Visible = AppSettings2.GClass74_0.Boolean_5;
                    this.btnOK.Text = Resources.STOP;
                }
                else
                {
                    // Example: 30,000,000 ticks since the last start mark add 3 s. Nothing accrues
                    // while paused, and 2 s more after resuming give a total of 5 s at stop.
                    this.accumulatedTicks += DateTime.Now.Ticks - this.startTicks;
                    this.StopVst();
                    this.audioEngine.method_73();
                    this.isPaused = true;
                    this.btnPause.Visible = false;
                    // While paused, btnOK acts as the resume button; btnOK_Click sends it to
                    // TogglePause when isPaused is true.
                    this.btnOK.Text = Resources.RESUME;
                }
            }
        }

        /// <summary>
        /// Called when the user stops, when the engine fails to start and when the dialog closes.
        /// </summary>
        private void StopRecording()
        {
            this.btnPause.Visible = false;
            this.isRecording = false;
            // Example: accumulatedTicks of 30,000,000 plus 15,000,000 since the last resume give
            // 45,000,000 ticks, which is 4500 ms. Adding 0.5 rounds to the nearest millisecond
            // before the int cast truncates.
            TimeSpan span = new TimeSpan(DateTime.Now.Ticks - this.startTicks + this.accumulatedTicks);
            this.recordedMilliseconds = (int)(span.TotalMilliseconds + 0.5);
            this.StopVst();
            this.vuTimer.Stop();
            this.audioEngine.method_72();
            // Clearing recordFile for WAV keeps later deletes away from the destination.
            if (!this.saveAsOgg)
            {
                this.recordFile = string.Empty;
            }
            else
            {
                try
                {
                    // Converts the temporary file into the destination, using the same Int32_20,
                    // Int32_21 and Double_1 values given to the engine at start. A failure only
                    // sets the status text, and the temporary file stays in recordFile.
                    OggConverter.ConvertToOgg(this.recordFile, this.lblDst.Text, AppSettings2.GClass74_0.Int32_20, AppSettings2.GClass74_0.Int32_21, AppSettings2.GClass74_0.Double_1);
                }
                catch
                {
                    this.lblStatus.Text = Resources.REC_FILEOPENERROR;
                }
            }
            this.vuRecord.FirstTraceValue = 0f;
            this.vuRecord.SecondTraceValue = 0f;
            this.btnOK.Text = Resources.RECORD;
            // The play controls appear only when the destination exists, so a failed conversion
            // leaves them hidden unless a file already existed at that path.
            if (File.Exists(this.lblDst.Text))
            {
                this.btnPlay.Visible = true;
                this.chkLaunchPlayer.Visible = true;
            }
            this.btnDstBrowse.Enabled = true;
        }

        /// <summary>
        /// Has three roles: it resumes while paused, stops while recording and otherwise starts a
        /// new recording.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.isRecording)
            {
                if (this.isPaused)
                {
                    this.TogglePause();
                    this.btnPause.Visible = true;
                }
                else
                {
                    this.StopRecording();
                }
            }
            else
            {
                // The settings come from method_0 and are then adjusted for recording:
                // PitchFrameSize is 0 when Boolean_2 is off, HQ mode is on and the minimum delay
                // is 0.
                AudioEncoderSettings settings = this.encoderSettings.method_0();
                if (!AppSettings2.GClass74_0.Boolean_2)
                {
                    settings.PitchFrameSize = 0;
                }
                settings.HQMode = true;
                settings.MinDelay = 0f;
                // Removes the temporary file left by an earlier Ogg recording. After a WAV
                // recording recordFile is already empty.
                if (this.recordFile.Length > 0)
                {
                    File.Delete(this.recordFile);
                    this.recordFile = string.Empty;
                }
                if (!this.saveAsOgg)
                {
                    this.recordFile = this.lblDst.Text;
                }
                else
                {
                    // Path.GetTempFileName creates an empty file on disk and returns its path.
                    this.recordFile = Path.GetTempFileName();
                }
                // Clips are handed to the engine before it starts recording.
                if (this.presetItem.TranslationPreset)
                {
                    this.LoadTranslationClips(this.presetItem);
                }
                this.accumulatedTicks = 0L;
                this.isPaused = false;
                float quality = (float)AppSettings2.GClass74_0.Double_1;
                int num2 = AppSettings2.GClass74_0.Int32_20;
                int num3 = AppSettings2.GClass74_0.Int32_21;
                int num = 0;
                // Boolean_5 picks the engine entry point: method_71 with String_5 and pausing
                // allowed, or method_70 with Guid_1 and no pause. Both receive the buffer size,
                // !saveAsOgg and the Ogg encoder values.
                if (AppSettings2.GClass74_0.Boolean_5)
                {
                    this.btnPause.Visible = true;
                    num = this.audioEngine.method_71(this.recordFile, AppSettings2.GClass74_0.String_5, settings, 0x34bc0, !this.saveAsOgg, quality, num2, num3);
                }
                else
                {
                    this.btnPause.Visible = false;
                    num = this.audioEngine.method_70(this.recordFile, AppSettings2.GClass74_0.Guid_1, settings, 0x34bc0, !this.saveAsOgg, quality, num2, num3);
                }
                // A nonzero result is a failure. StopRecording resets the UI, and the error text
                // is written afterwards so it is what stays on screen.
                if (num != 0)
                {
                    this.StopRecording();
                    this.lblStatus.Text = Resources.REC_FILEOPENERROR;
                }
                else
                {
                    // The background track starts only after a successful engine start, with three
                    // calls in this order and Single_5 passed to method_14.
                    if (this.backgroundTrack != null)
                    {
                        BackgroundLibrary.Class18_0.method_10(this.audioEngine, this.backgroundTrack);
                        BackgroundLibrary.Class18_0.method_14(this.audioEngine, AppSettings2.GClass74_0.Single_5);
                        BackgroundLibrary.Class18_0.method_12(this.audioEngine);
                    }
                    this.StartVst();
                    this.isRecording = true;
                    this.recordedMilliseconds = 0;
                    // The start mark is taken after StartVst, so plug-in setup time is not
                    // counted.
                    this.startTicks = DateTime.Now.Ticks;
                    this.lblStatus.Text = string.Empty;
                    this.btnPlay.Visible = false;
                    this.chkLaunchPlayer.Visible = false;
                    this.btnOK.Text = Resources.STOP;
                    this.btnDstBrowse.Enabled = false;
                    // The designer leaves AutoReset false; setting it true here makes the meter
                    // update every 150 ms until StopRecording stops the timer.
                    this.vuTimer.Interval = 150.0;
                    this.vuTimer.AutoReset = true;
                    this.vuTimer.Enabled = true;
                    this.vuTimer.Start();
                }
            }
        }

        /// <summary>
        /// Needs vstInfo, its bool_0 and the Boolean_2 setting. It loads the plug-in from intptr_0
        /// and string_0, applies bool_1, float_1 and float_0, then registers each parameter and
        /// finishes with method_114.
        /// </summary>
        private void StartVst()
        {
            if (((this.vstInfo != null) && this.vstInfo.bool_0) && AppSettings2.GClass74_0.Boolean_2)
            {
                this.audioEngine.method_109(this.vstInfo.intptr_0, this.vstInfo.string_0);
                this.audioEngine.method_111(true);
                this.audioEngine.method_118(this.vstInfo.bool_1);
                this.audioEngine.method_119(this.vstInfo.float_1);
                this.audioEngine.method_120(this.vstInfo.float_0);
                foreach (VstParameterInfo parameter in this.vstInfo.dictionary_0.Values)
                {
                    int index = parameter.int_3;
                    // The lists are passed by ref, so the engine may replace them on the parameter
                    // object. int_3 is the index used by the next two calls.
                    this.audioEngine.method_112(parameter.int_0, parameter.int_1, parameter.int_2, index, parameter.bool_0, ref parameter.list_0, ref parameter.list_1);
                    this.audioEngine.method_117(index, parameter.float_1);
                    this.audioEngine.method_116(index, parameter.float_0);
                }
                this.audioEngine.method_114();
            }
        }

        private void StopVst()
        {
            // Checks only vstInfo and bool_0, so it makes the stop calls even when Boolean_2 kept
            // StartVst from running.
            if ((this.vstInfo != null) && this.vstInfo.bool_0)
            {
                this.audioEngine.method_111(false);
                this.audioEngine.method_110();
            }
        }

        /// <summary>
        /// Its only caller passes a translation preset, so the progress dialog is always shown
        /// then. method_59 runs before any clip is added.
        /// </summary>
        private void LoadTranslationClips(PresetItem preset)
        {
            bool showProgress;
            ClipLoadDlg dlg = new ClipLoadDlg {
                Owner = this,
                Picture = PresetDialogs.AudioEngine.GClass120_0.method_18(preset)
            };
            if (showProgress = preset.TranslationPreset)
            {
                dlg.Show();
                dlg.Update();
            }
            this.audioEngine.method_59();
            if (preset.TranslationPreset)
            {
                int num = 0;
                foreach (string str in preset.TranslationClips)
                {
                    if (showProgress)
                    {
                        // The count shown is the number of clips already handled, so three clips
                        // show 0, 1 and 2 of 3.
                        dlg.ProgressText = string.Format(Resources.LOADING_CLIPS, num, preset.TranslationClips.Count);
                        dlg.Update();
                    }
                    num++;
                    byte[] array = this.ReadClip(preset.PresetFile, str);
                    // Null or empty clips are skipped but still counted in the progress text.
                    if ((array != null) && (array.Length > 0))
                    {
                        this.audioEngine.method_62(array);
                    }
                }
                // Clip behaviour is set only after every clip has gone through method_62, and
                // method_60(true) comes last.
                this.audioEngine.method_61(AppSettings2.GClass74_0.Int32_12, preset.ClipInSilence, preset.ClipAllowVoice, preset.ClipReplacePercent, preset.ClipMixVoice, preset.ClipOneShot, preset.ClipTimeSpace, preset.ClipPostVoiceTime);
                this.audioEngine.method_60(true);
            }
            // Closes the dialog on the normal path whether or not it was shown.
            dlg.Close();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            this.TogglePause();
        }

        /// <summary>
        /// Works as a toggle: a second press stops engine playback. Playback only starts when the
        /// destination exists.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            if (this.isPlaying)
            {
                this.playTimer.Stop();
                this.playTimer.Enabled = false;
                this.audioEngine.method_42();
                this.isPlaying = false;
                this.btnPlay.Text = Resources.PLAY;
            }
            else if ((this.lblDst.Text.Length > 0) && File.Exists(this.lblDst.Text))
            {
                // Boolean_6 false passes the destination to BrowserLauncher.smethod_4 and leaves
                // isPlaying false, so the button text stays the same.
                if (AppSettings2.GClass74_0.Boolean_6)
                {
                    if (AppSettings2.GClass74_0.Boolean_5)
                    {
                        // For Ogg the engine plays the WAV temporary file with false; for WAV it
                        // plays the destination with true.
                        if (this.saveAsOgg)
                        {
                            this.audioEngine.method_39(this.recordFile, AppSettings2.GClass74_0.String_4, false, 1.0);
                        }
                        else
                        {
                            this.audioEngine.method_39(this.lblDst.Text, AppSettings2.GClass74_0.String_4, true, 1.0);
                        }
                    }
                    else if (this.saveAsOgg)
                    {
                        this.audioEngine.method_40(this, AppSettings2.GClass74_0.Guid_0, this.recordFile, false, 1.0);
                    }
                    else
                    {
                        this.audioEngine.method_40(this, AppSettings2.GClass74_0.Guid_0, this.lblDst.Text, true, 1.0);
                    }
                    // The first tick comes a little after the recorded length, for example 4500 ms
                    // plus 250 gives 4750 ms.
                    this.playTimer.Interval = this.recordedMilliseconds + 250;
                    this.playTimer.Enabled = true;
                    this.playTimer.Start();
                    this.isPlaying = true;
                    this.btnPlay.Text = Resources.STOP;
                }
                else
                {
                    BrowserLauncher.smethod_4(this, this.lblDst.Text);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread because the designer sets SynchronizingObject to this form. The
        /// meter's ceiling is 32000, so a level of 1.0 fills it and 0.25 gives 8000, a quarter.
        /// </summary>
        private void vuTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.isRecording)
            {
                float level = this.audioEngine.method_74();
                this.vuRecord.FirstTraceValue = level * 32000f;
                this.vuRecord.SecondTraceValue = level * 32000f;
            }
        }

        private void RecordFileDlg_HelpRequested(object sender, HelpEventArgs e)
        {
            int adId;
            string adType;
            // The help page query is built from the two values smethod_29 returns for 4100.
            // Handled stops the event from reaching the parent.
            AdInfoProvider.smethod_29(4100, out adId, out adType);
            string url = string.Format("http://www.voicehelp.example/support/MVPro40/MorphDocRecordFile.aspx?ADTYPE={0}&ADID={1}", adType, adId);
            BrowserLauncher.smethod_0(this, url);
            e.Handled = true;
        }

        /// <summary>
        /// Stops recording first so any Ogg conversion finishes, then ends playback, then deletes
        /// the temporary file. For WAV, recordFile is empty by then.
        /// </summary>
        private void RecordFileDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.isRecording)
            {
                this.StopRecording();
                this.isRecording = false;
            }
            if (this.isPlaying)
            {
                this.audioEngine.method_42();
                this.isPlaying = false;
            }
            if (this.recordFile.Length > 0)
            {
                File.Delete(this.recordFile);
                this.recordFile = string.Empty;
            }
        }

        /// <summary>
        /// With Boolean_5 set, while method_43 reports true the tick repeats every 1000 ms.
        /// Otherwise engine playback is stopped.
        /// </summary>
        private void playTimer_Tick(object sender, EventArgs e)
        {
            if (this.isPlaying)
            {
                if (AppSettings2.GClass74_0.Boolean_5 && this.audioEngine.method_43())
                {
                    this.playTimer.Interval = 1000;
                    this.playTimer.Start();
                }
                else
                {
                    this.audioEngine.method_42();
                    this.isPlaying = false;
                }
            }
            // The only place where a tick resets the play button and stops the timer.
            if (!this.isPlaying)
            {
                this.playTimer.Stop();
                this.playTimer.Enabled = false;
                this.btnPlay.Text = Resources.PLAY;
            }
        }

        private void chkLaunchPlayer_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the inverse of the checkbox, matching the constructor.
            AppSettings2.GClass74_0.Boolean_6 = !this.chkLaunchPlayer.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires the events. vuTimer stays single-shot and tied to this
        /// form until recording starts; playTimer is owned by components so Dispose releases it.
        /// The meter's ceiling matches the 32000 scaling in vuTimer_Elapsed, and
        /// ResourceLoader.load_resources runs after layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RecordFileDlg));
            this.btnPlay = new Button();
            this.lblStatus = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnDstBrowse = new Button();
            this.saveFileDialogDst = new SaveFileDialog();
            this.vuTimer = new System.Timers.Timer();
            this.pictureBox1 = new PictureBox();
            this.playTimer = new System.Windows.Forms.Timer(this.components);
            this.chkLaunchPlayer = new CheckBox();
            this.btnPause = new Button();
            this.vuRecord = new DualPlotControl();
            this.lblDst = new Label();
            this.vuTimer.BeginInit();
            this.pictureBox1.BeginInit();
            base.SuspendLayout();
            this.btnPlay.AccessibleDescription = null;
            this.btnPlay.AccessibleName = null;
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.BackgroundImage = null;
            this.btnPlay.Font = null;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new EventHandler(this.btnPlay_Click);
            this.lblStatus.AccessibleDescription = null;
            this.lblStatus.AccessibleName = null;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnDstBrowse.AccessibleDescription = null;
            this.btnDstBrowse.AccessibleName = null;
            resources.ApplyResources(this.btnDstBrowse, "btnDstBrowse");
            this.btnDstBrowse.BackgroundImage = null;
            this.btnDstBrowse.Font = null;
            this.btnDstBrowse.Name = "btnDstBrowse";
            this.btnDstBrowse.Click += new EventHandler(this.btnDstBrowse_Click);
            resources.ApplyResources(this.saveFileDialogDst, "saveFileDialogDst");
            this.vuTimer.AutoReset = false;
            this.vuTimer.SynchronizingObject = this;
            this.vuTimer.Elapsed += new ElapsedEventHandler(this.vuTimer_Elapsed);
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.playTimer.Tick += new EventHandler(this.playTimer_Tick);
            resources.ApplyResources(this.chkLaunchPlayer, "chkLaunchPlayer");
            this.chkLaunchPlayer.BackgroundImage = null;
            this.chkLaunchPlayer.Font = null;
            this.chkLaunchPlayer.Name = "chkLaunchPlayer";
            this.chkLaunchPlayer.UseVisualStyleBackColor = true;
            this.chkLaunchPlayer.CheckedChanged += new EventHandler(this.chkLaunchPlayer_CheckedChanged);
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.BackgroundImage = null;
            this.btnPause.Font = null;
            this.btnPause.Name = "btnPause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new EventHandler(this.btnPause_Click);
            this.vuRecord.AccessibleDescription = null;
            this.vuRecord.AccessibleName = null;
            resources.ApplyResources(this.vuRecord, "vuRecord");
            this.vuRecord.BackColor = Color.Transparent;
            this.vuRecord.BackgroundImage = null;
            this.vuRecord.TraceColor = Color.Gray;
            this.vuRecord.Font = null;
            this.vuRecord.FirstTraceValue = 0f;
            this.vuRecord.Name = "vuRecord";
            this.vuRecord.Mode = PlotMode.const_0;
            this.vuRecord.SecondTraceValue = 0f;
            this.vuRecord.Ceiling = 32000f;
            this.vuRecord.Background = null;
            this.lblDst.AccessibleDescription = null;
            this.lblDst.AccessibleName = null;
            resources.ApplyResources(this.lblDst, "lblDst");
            this.lblDst.Font = null;
            this.lblDst.Name = "lblDst";
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            base.Controls.Add(this.lblDst);
            base.Controls.Add(this.btnPause);
            base.Controls.Add(this.chkLaunchPlayer);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.vuRecord);
            base.Controls.Add(this.btnPlay);
            base.Controls.Add(this.lblStatus);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnDstBrowse);
            this.Font = null;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.HelpButton = true;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "RecordFileDlg";
            base.ShowInTaskbar = false;
            base.Load += new EventHandler(this.RecordFileDlg_Load);
            base.FormClosing += new FormClosingEventHandler(this.RecordFileDlg_FormClosing);
            base.HelpRequested += new HelpEventHandler(this.RecordFileDlg_HelpRequested);
            this.vuTimer.EndInit();
            this.pictureBox1.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
            ResourceLoader.load_resources(this);
        }

        /// <summary>
        /// A null track skips background mixing when recording starts.
        /// </summary>
        public BackgroundItem BackgroundTrack
        {
            set
            {
                this.backgroundTrack = value;
            }
        }

        /// <summary>
        /// Required before recording or in-app playback; every engine call uses it unchecked.
        /// </summary>
        public ns8.AudioEngine Engine
        {
            set
            {
                this.audioEngine = value;
            }
        }

        public AudioEncoderSettings EncoderSettings
        {
            set
            {
                this.encoderSettings = value;
            }
        }

        /// <summary>
        /// A null value or a false bool_0 skips all plug-in calls.
        /// </summary>
        public VstHostInfo VSTInformation
        {
            set
            {
                this.vstInfo = value;
            }
        }
    }

}
