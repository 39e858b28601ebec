/*
 * Runs a voice-matching panel. The user picks or opens a target recording, records their own
 * voice, and tunes pitch, timbre and strength against the target before saving the result as a
 * voice. Target files load on a background thread and come back to the UI thread through
 * BeginInvoke. Recordings stream into one shared byte buffer, and its chunks are queued and then
 * drained by a 250 ms timer. Each clip is analyzed behind a modal progress dialog and stored on
 * the selected JI preset, which is the state read by the slider handlers, playback and the
 * spectrum windows. Playback loops until loopPlayback is cleared, and a timer moves the waveform
 * cursor through a delayed, smoothed position history.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using B;
using E;
namespace A {
    public partial class TB : UserControl, ZB {
        /// <summary>
        /// Receives the finished voice in CreateVoiceButton_Click through its UN method, which
        /// returns a Guid.
        /// </summary>
        private WF voiceLibrary;
        /// <summary>
        /// Used for recording, level reading and device setup. ControlVisibleChanged also checks
        /// its CN flag before doing any work the first time.
        /// </summary>
        private SN audioEngine;
        /// <summary>
        /// Chooses which overload RecordButton_Click uses to start recording: by inputDeviceName
        /// when true, otherwise by inputDeviceId. Set from MJ.UN in ControlLoaded and in UN().
        /// </summary>
        private bool useNamedInputDevice;
        private bool inputDeviceOption;
        private string inputDeviceName;
        private Guid inputDeviceId;
        private string outputDeviceName;
        private Guid outputDeviceId;
        /// <summary>
        /// Stays false until ControlVisibleChanged first runs its body. Until then, that handler
        /// acts only when audioEngine.CN is true.
        /// </summary>
        private bool initialized;
        private Thread loadThread;
        private float sampleRate;
        private int bitsPerSample;
        private int channels;
        /// <summary>
        /// Holds MJ.UN.MN as captured when the control is shown, so the hide branch can hand the
        /// same value back to JF.UN.MN.
        /// </summary>
        private bool previousVoiceState;
        /// <summary>
        /// Path of the most recently started load. LoadFileWorker compares its own path with it to
        /// drop results from older threads, and OnFileLoaded reads it for the new preset's title.
        /// </summary>
        private string loadFilePath;
        /// <summary>
        /// Sound data of the current target. Its TempFile, combined with MJ.UN.EC, is the file that
        /// target playback reads.
        /// </summary>
        private NV soundData;
        private bool isPlayingTarget;
        /// <summary>
        /// Byte length of whichever file is playing. The target and source paths share it, both to
        /// place start and stop offsets and to turn positions into 0 to 1 progress in
        /// SmoothPosition.
        /// </summary>
        private long playbackFileLength;
        /// <summary>
        /// These delegates are created once in the constructor, so the same instances go to AC or
        /// the engine on every playback or recording start.
        /// </summary>
        private CN targetPlaybackDoneCallback;
        private CN sourcePlaybackDoneCallback;
        private MN recordBufferCallback;
        private const int MaxRecordMilliseconds = 30000;
        private const int RecordTimerInterval = 250;
        /// <summary>
        /// Milliseconds recorded so far. It is reset when recording starts and advanced by 250 on
        /// each RecordTimer_Tick.
        /// </summary>
        private int recordElapsed;
        /// <summary>
        /// Temp file the engine records into. Source playback, NN and the mix handler read it, and
        /// selecting a cached preset that has a source replaces it with that preset's VoiceFile.
        /// </summary>
        private string recordedFile;
        private bool isPlayingSource;
        private QV voiceAnalyzer;
        private UC offlineProcessor;
        /// <summary>
        /// True while the pending background load came from a preset's embedded data rather than
        /// the file dialog. OnFileLoaded then fills the selected preset instead of appending a new
        /// one.
        /// </summary>
        private bool isPresetLoad;
        /// <summary>
        /// While true, each playback-done callback restarts the same clip. It also marks that the
        /// progress timer and history are already running, so restarts skip resetting them. It is
        /// cleared wherever playback must really end.
        /// </summary>
        private bool loopPlayback;
        private DateTime playbackStartTime;
        /// <summary>
        /// Recent playback positions, one per timer tick. SmoothPosition shows the oldest and
        /// rewrites stalled entries, so the cursor trails the sampled position by a fixed number of
        /// ticks.
        /// </summary>
        private List<long> positionHistory;
        /// <summary>
        /// Last position sampled by a playback tick. SmoothPosition compares each new sample with
        /// it to detect a jump after repeated identical reads.
        /// </summary>
        private long lastPosition;
        private TV targetSpectrumWindow;
        private TV sourceSpectrumWindow;
        /// <summary>
        /// One shared buffer handed to the engine when recording starts. OnRecordBuffer copies each
        /// reported part out of it.
        /// </summary>
        private byte[] recordBuffer;
        /// <summary>
        /// Sample chunks waiting to be drawn. OnRecordBuffer fills it, and RecordTimer_Tick empties
        /// it on the UI thread.
        /// </summary>
        private Queue<double[]> recordedChunks;
        private System.ComponentModel.IContainer components;
        private Label headerLabel;
        private EK targetGroup;
        private QM openFileButton;
        private QM playTargetButton;
        private Label targetLabel;
        private Label descriptionLabel;
        private Label sourceLabel;
        private EK sourceGroup;
        private QM recordButton;
        private UK levelMeter;
        private QM playSourceButton;
        private Label pitchLabel;
        private Label timbreLabel;
        private Label strengthLabel;
        private IE pitchSlider;
        private IE strengthSlider;
        private IE timbreSlider;
        private QM createVoiceButton;
        private HM pitchUpDown;
        private HM timbreUpDown;
        private HM strengthUpDown;
        private OpenFileDialog openFileDialog;
        private System.Windows.Forms.Timer recordTimer;
        private AB presetList;
        private CP targetWaveform;
        private CP sourceWaveform;
        private FK targetDivider;
        private FK sourceDivider;
        private TableLayoutPanel layoutPanel;
        private System.Windows.Forms.Timer targetPlaybackTimer;
        private System.Windows.Forms.Timer sourcePlaybackTimer;
        private EK settingsGroup;
        private QM spectrumButton;
        private Panel settingsPanel;
        private System.Windows.Forms.Timer recordBlinkTimer;
        private QM autoMatchButton;
        private ToolTip toolTip;
        private QM analysisButton;
        private Button debugMixButton;
        private Button debugAnalysisButton;

        /// <summary>
        /// Fields that handlers read are set before InitializeComponent runs. The three up/down
        /// controls are tinted with one shared color, and the two debug buttons start hidden.
        /// </summary>
        public TB(WF library, SN engine) {
            loadFilePath = string.Empty;
            recordedFile = string.Empty;
            playbackStartTime = DateTime.MinValue;
            positionHistory = new List<long>();
            recordedChunks = new Queue<double[]>();
            // Required for Windows Form Designer support
            this.InitializeComponent();
            this.voiceLibrary = library;
            this.audioEngine = engine;
            this.voiceAnalyzer = new QV();
            Color color = Color.FromArgb(80, 120, 160);
            this.pitchUpDown.UN = color;
            this.timbreUpDown.UN = color;
            this.strengthUpDown.UN = color;
            this.targetPlaybackDoneCallback = new CN(this.OnTargetPlaybackDone);
            this.sourcePlaybackDoneCallback = new CN(this.OnSourcePlaybackDone);
            this.recordBufferCallback = new MN(this.OnRecordBuffer);
            this.debugAnalysisButton.Visible = false;
            this.debugMixButton.Visible = false;
            this.offlineProcessor = new UC();
            this.recordBuffer = new byte[88200];
        }

        /// <summary>
        /// Copies the device choice from MJ.UN and fixes the format at 44100 Hz, 16 bits, one
        /// channel. It then appends every preset of every pack in TI.UN.Packs, in pack order. Index
        /// 0 is selected only when the list is not empty, and an empty list leaves nothing
        /// selected.
        /// </summary>
        private void ControlLoaded(object sender, EventArgs e) {
            this.useNamedInputDevice = MJ.UN.AN;
            this.inputDeviceOption = MJ.UN.EN;
            this.inputDeviceName = MJ.UN.RN;
            this.inputDeviceId = MJ.UN.NN;
            this.outputDeviceName = MJ.UN.EN;
            this.outputDeviceId = MJ.UN.UN;
            this.sampleRate = 44100;
            this.bitsPerSample = 16;
            this.channels = 1;
            foreach (FI pack in TI.UN.Packs) {
                foreach (JI preset in pack.Presets) {
                    int index = this.presetList.NN.Add(preset);
                }
            }
            if (this.presetList.NN.Count > 0) {
                this.presetList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Public reset that reloads the same device settings and format as ControlLoaded and
        /// clears both playing flags. It stops no playback, timers or recording itself.
        /// </summary>
        public void UN() {
            this.useNamedInputDevice = MJ.UN.AN;
            this.inputDeviceOption = MJ.UN.EN;
            this.inputDeviceName = MJ.UN.RN;
            this.inputDeviceId = MJ.UN.NN;
            this.outputDeviceName = MJ.UN.EN;
            this.outputDeviceId = MJ.UN.UN;
            this.sampleRate = 44100;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.isPlayingTarget = false;
            this.isPlayingSource = false;
        }

        /// <summary>
        /// StopRecording attaches any running recording to whichever preset is selected when it
        /// runs. Only after that is playback stopped and the selected preset loaded.
        /// </summary>
        private void PresetList_SelectedIndexChanged(object sender, EventArgs e) {
            this.StopRecording();
            this.StopAllPlayback();
            this.LoadSelectedPreset();
        }

        /// <summary>
        /// Showing the control saves MJ.UN.MN, prepares the engine, loads the selected preset and
        /// enables the controls. Hiding it stops recording and both playbacks, clears looping,
        /// hands the saved value back to JF.UN.MN and closes both spectrum windows. Once any call
        /// has run, initialized keeps later calls running regardless of audioEngine.CN.
        /// </summary>
        private void ControlVisibleChanged(object sender, EventArgs e) {
            if (this.initialized || this.audioEngine.CN) {
                if (this.Visible) {
                    this.audioEngine.IN();
                    this.audioEngine.LN();
                    this.previousVoiceState = MJ.UN.MN;
                    JF.UN.MN(this, true);
                    JF.UN.NN(this, true, 1);
                    AC.UN.UN(true);
                    this.LoadSelectedPreset();
                    this.SetControlsEnabled(true);
                } else {
                    this.StopRecording();
                    this.audioEngine.ZN();
                    this.StopTargetPlayback();
                    this.StopSourcePlayback();
                    this.loopPlayback = false;
                    JF.UN.MN(this, this.previousVoiceState);
                    DM.UN.UN.MN();
                    AC.UN.UN(false);
                    JF.UN.NN(this, false, -1);
                    DM.UN.UN.CN(!MJ.UN.CN);
                    DM.UN.UN.UN(MJ.UN.MN);
                    JF.UN.CN(this, MJ.UN.CN.ToString());
                    this.SetControlsEnabled(true);
                    this.CloseTargetSpectrum();
                    this.CloseSourceSpectrum();
                    JF.UN.CN(this, MJ.UN.CN.ToString());
                }
                this.initialized = true;
            }
        }

        /// <summary>
        /// Leaves recordButton out, so while a recording has the rest of the panel disabled, the
        /// same button can still stop it.
        /// </summary>
        private void SetControlsEnabled(bool enabled) {
            this.presetList.Enabled = enabled;
            this.openFileButton.Enabled = enabled;
            this.createVoiceButton.Enabled = enabled;
            this.playTargetButton.Enabled = enabled;
            this.playSourceButton.Enabled = enabled;
            this.settingsPanel.Enabled = enabled;
        }

        /// <summary>
        /// Does nothing unless the selected item is a JI. The two paths depend on whether the
        /// preset already holds sound data. Both set slider values, button visibility and
        /// record-button blinking for the resulting state.
        /// </summary>
        private void LoadSelectedPreset() {
            JI preset = this.presetList.CN as JI;
            if (preset != null) {
                this.descriptionLabel.Text = preset.NN;
                if (preset.SoundDataCache == null) {
                    // With no cache yet, the preset's embedded bytes go to a new temp file and
                    // load on a background thread with isPresetLoad set, so OnFileLoaded fills
                    // this preset rather than appending one. Meanwhile the controls reset to pitch
                    // 0, timbre 0 and strength 100, with create and auto-match hidden.
                    byte[] data = TI.UN.UN(preset.CN);
                    string tempFile = System.IO.Path.GetTempFileName();
                    using (FileStream stream = new FileStream(tempFile, FileMode.Create, FileAccess.Write)) {
                        stream.Write(data, 0, data.Length);
                        stream.Flush();
                        stream.Close();
                    }
                    if (File.Exists(tempFile)) {
                        this.isPresetLoad = true;
                        this.StartLoadingFile(tempFile);
                    }
                    this.sourceWaveform.UN((LV) null, 16, 1, false);
                    this.sourceWaveform.UN = preset.Phrase;
                    this.recordBlinkTimer.Start();
                    this.pitchUpDown.Value = decimal.Zero;
                    this.timbreUpDown.Value = decimal.Zero;
                    this.strengthUpDown.Value = new decimal(100);
                    this.createVoiceButton.Visible = false;
                    this.autoMatchButton.Visible = false;
                } else {
                    // With a cache, the target is redrawn from the stored item. When a source
                    // exists, recordedFile points at its VoiceFile, so source playback and NN use
                    // that recording. The preset's PitchShift, TimbreShift and TimbreStrength are
                    // then written into the up/down controls in that order. The ValueChanged
                    // handlers set DirtyFlag only when a control or its slider has focus.
                    this.soundData = preset.SoundDataCache;
                    this.targetWaveform.UN(preset.TargetItem, 16, 1, false);
                    if (preset.SourceItem != null) {
                        this.sourceWaveform.UN = preset.Phrase;
                        this.recordedFile = preset.SourceItem.VoiceFile;
                        this.sourceWaveform.UN(preset.SourceItem, 16, 1, false);
                        this.pitchUpDown.Value = (decimal) preset.PitchShift;
                        this.timbreUpDown.Value = (decimal) preset.TimbreShift;
                        this.strengthUpDown.Value = (decimal) preset.TimbreStrength;
                        this.createVoiceButton.Visible = true;
                        this.autoMatchButton.Visible = true;
                        // DirtyFlag is set by focused manual edits and cleared by MatchVoice.
                        // Yellow shows an edit made since the last match.
                        if (preset.DirtyFlag) {
                            this.autoMatchButton.ForeColor = Color.LightGoldenrodYellow;
                        } else {
                            this.autoMatchButton.ForeColor = Color.Gray;
                        }
                        this.recordBlinkTimer.Stop();
                        this.recordButton.BackColor = Color.FromArgb(20, 20, 20);
                        this.recordButton.ForeColor = Color.Silver;
                    } else {
                        this.sourceWaveform.UN((LV) null, 16, 1, false);
                        this.sourceWaveform.UN = preset.Phrase;
                        this.recordBlinkTimer.Start();
                        this.pitchUpDown.Value = decimal.Zero;
                        this.timbreUpDown.Value = decimal.Zero;
                        this.strengthUpDown.Value = new decimal(100);
                        this.createVoiceButton.Visible = false;
                        this.autoMatchButton.Visible = false;
                    }
                    // Brings any open spectrum windows in line with the newly selected preset.
                    // Each call does nothing when its window is closed.
                    this.UpdateSourceSpectrum();
                    this.UpdateTargetSpectrum();
                }
            }
        }

        /// <summary>
        /// A result of 1 is DialogResult.OK. The file must pass three checks in order: size below
        /// 52920000 bytes, acceptance by WV.UN, and no existing preset target with the same file
        /// name. Each failure shows its own BL box. Only a file that passes all three starts a
        /// background load, and the controls stay disabled until OnFileLoaded or the worker's error
        /// path re-enables them.
        /// </summary>
        private void OpenFileButton_Click(object sender, EventArgs e) {
            this.StopAllPlayback();
            if (1 == (int) this.openFileDialog.ShowDialog(this)) {
                this.isPresetLoad = false;
                string fileName = this.openFileDialog.FileName;
                long maxLength = 52920000;
                FileInfo fileInfo = new FileInfo(fileName);
                if (fileInfo.Length < maxLength) {
                    if (WV.UN(fileName)) {
                        if (!this.IsNameTaken(fileName)) {
                            this.StartLoadingFile(fileName);
                            this.SetControlsEnabled(false);
                        } else {
                            BL nameTakenBox = new BL(IP.NAME_TAKEN_TITLE, string.Format(IP.NAME_ADDED_ALREADY, fileInfo.Name), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                            DialogResult nameTakenResult = nameTakenBox.ShowDialog(this);
                        }
                    } else {
                        BL fileTypeBox = new BL(IP.FILETYPE_ERROR_TITLE, IP.FILETYPE_ERROR_TEXT, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                        fileTypeBox.ShowDialog(this);
                    }
                } else {
                    BL tooLargeBox = new BL(IP.FILE_TOO_LARGE_TITLE, IP.FILE_TOO_LARGE_TEXT, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                    DialogResult tooLargeResult = tooLargeBox.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Compares only the file name, not the folder, case-insensitively through ToLower, against
        /// each preset's TargetItem.Name. Presets without a target are skipped. For example,
        /// a\Voice.WAV matches an existing voice.wav, and the scan stops at the first match.
        /// </summary>
        private bool IsNameTaken(string path) {
            bool taken = false;
            FileInfo fileInfo = new FileInfo(path);
            foreach (JI preset in this.presetList.NN) {
                if (preset.TargetItem != null) {
                    if (preset.TargetItem.Name.ToLower() == fileInfo.Name.ToLower()) {
                        taken = true;
                        break;
                    }
                }
            }
            return taken;
        }

        /// <summary>
        /// Each call starts a new thread and overwrites loadFilePath. Earlier threads keep running,
        /// but the path check in LoadFileWorker drops their results, so only the newest load
        /// updates the panel.
        /// </summary>
        private void StartLoadingFile(string path) {
            this.loadFilePath = path;
            this.loadThread = new Thread(new ParameterizedThreadStart(this.LoadFileWorker));
            this.loadThread.Start(this.loadFilePath);
        }

        /// <summary>
        /// Runs off the UI thread. It builds an NV from the path, passes it to BI.UN.UN, then
        /// queues the result onto the UI thread with BeginInvoke. soundData is assigned only inside
        /// that queued delegate.
        /// </summary>
        private void LoadFileWorker(object state) {
            try {
                string path = (string) state;
                NV data = new NV(path);
                bool cancelled = false;
                II result = BI.UN.UN(data, -1, out cancelled, 1);
                this.BeginInvoke(new MethodInvoker(delegate {
                    // Only the most recently started load is applied.
                    if (path == this.loadFilePath) {
                        this.soundData = data;
                        this.OnFileLoaded(result);
                    }
                }));
            }
            catch (Exception ex) {
                // Any exception is reported on the UI thread, using the message text captured here
                // first, and the controls disabled by OpenFileButton_Click are re-enabled.
                // BeginInvoke throws when the control has no window handle, for instance after
                // disposal, and the empty catch then lets the thread end without an unhandled
                // exception.
                string message = ex.Message;
                try {
                    this.BeginInvoke(new MethodInvoker(delegate {
                        BL errorBox = new BL(IP.FILE_LOAD_ERROR_TITLE, string.Format(IP.FILE_LOAD_ERROR_TEXT, message), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                        errorBox.ShowDialog(this);
                        this.SetControlsEnabled(true);
                    }));
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Signature used to re-post OnFileLoaded onto the UI thread.
        /// </summary>
        private delegate void FileLoadedCallback(II result);

        /// <summary>
        /// Re-posts itself through BeginInvoke when called off the UI thread, so everything in the
        /// else branch runs on the UI thread. Success ends with analysis, redraw and default
        /// settings for the new target, and failure shows result.ErrorMessage. Both paths re-enable
        /// the controls.
        /// </summary>
        private void OnFileLoaded(II result) {
            if (this.InvokeRequired) {
                Delegate callback = new FileLoadedCallback(this.OnFileLoaded);
                IAsyncResult asyncResult = this.BeginInvoke(callback, new object[] {
                    result
                });
            } else {
                if (result.Success) {
                    FileInfo fileInfo = new FileInfo(this.loadFilePath);
                    string tempPath = Path.Combine(MJ.UN.EC, this.soundData.TempFile);
                    // A file chosen from the dialog becomes a new JI titled with its file name and
                    // is selected as the last entry. A preset load skips this and fills the preset
                    // already selected.
                    if (!this.isPresetLoad) {
                        JI newPreset = new JI();
                        newPreset.Title = fileInfo.Name;
                        newPreset.SoundDataCache = this.soundData;
                        this.presetList.NN.Add(newPreset);
                        this.presetList.SelectedIndex = this.presetList.NN.Count - 1;
                        this.descriptionLabel.Text = string.Empty;
                    }
                    JI preset = this.presetList.CN as JI;
                    if (preset != null) {
                        preset.SoundDataCache = this.soundData;
                    }
                    // The target is analyzed from the sound data's temp file under the preset's
                    // name. The modal progress dialog runs BV on that item, and the waveform is
                    // drawn only after the dialog closes.
                    preset.TargetItem = this.voiceAnalyzer.UN(preset.ToString(), tempPath);
                    BV analysisTask = new BV(preset.TargetItem);
                    HL progressDialog = new HL(IP.PROCESSING_VOICE_AUDIO, IP.PROCESSING_AUDIO, false, analysisTask) {
                        StartPosition = FormStartPosition.CenterParent
                    };
                    DialogResult progressResult = progressDialog.ShowDialog(this);
                    this.targetWaveform.UN(preset.TargetItem, 16, 1, false);
                    // A NaN frequency, or one below 50 or above 500, sets targetWaveform.UN to the
                    // no-voice text. For example, 40 or 620 does and 180 does not. The waveform
                    // itself is still drawn.
                    if (double.IsNaN(preset.TargetItem.FundamentalFrequency) || (preset.TargetItem.FundamentalFrequency < 50 || preset.TargetItem.FundamentalFrequency > 500)) {
                        this.targetWaveform.UN = IP.NO_VOICE_INFORMATION_FOUND;
                    }
                    // Any earlier source recording is cleared from the waveform and the sliders
                    // return to 0, 0 and 100. The record button starts blinking again.
                    this.sourceWaveform.UN((LV) null, 16, 1, false);
                    if (!this.isPresetLoad) {
                        this.sourceWaveform.UN = string.Empty;
                        this.createVoiceButton.Visible = false;
                    }
                    this.UpdateTargetSpectrum();
                    this.UpdateSourceSpectrum();
                    this.recordBlinkTimer.Start();
                    this.pitchUpDown.Value = decimal.Zero;
                    this.timbreUpDown.Value = decimal.Zero;
                    this.strengthUpDown.Value = 100;
                } else {
                    BL errorBox = new BL(IP.FILE_LOAD_ERROR_TITLE, string.Format(IP.FILE_LOAD_ERROR_TEXT, result.ErrorMessage), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                    DialogResult errorResult = errorBox.ShowDialog(this);
                }
                this.SetControlsEnabled(true);
            }
        }

        private void AutoMatchButton_Click(object sender, EventArgs e) {
            this.MatchVoice();
        }

        /// <summary>
        /// Clears DirtyFlag, then sets pitch to the octave distance from source to target:
        /// log2(target / source), clamped to plus or minus 2. For example, target 220 Hz over
        /// source 110 Hz gives ratio 2, so 1 octave, while 880 over 110 gives 3, clamped to 2.
        /// Timbre comes from running MV inside a modal progress dialog and reading its TimbreResult
        /// afterwards.
        /// </summary>
        private void MatchVoice() {
            JI preset = this.presetList.CN as JI;
            preset.DirtyFlag = false;
            this.autoMatchButton.ForeColor = Color.Gray;
            double sourceFrequency = 0;
            if (preset.SourceItem != null) {
                sourceFrequency = preset.SourceItem.FundamentalFrequency;
            }
            double targetFrequency = 0;
            targetFrequency = preset.TargetItem.FundamentalFrequency;
            // A missing source leaves sourceFrequency at 0, and a NaN frequency fails the
            // greater-than-zero test. Either case sets sourceWaveform.UN to the no-voice text
            // instead of matching.
            if (targetFrequency > 0 && sourceFrequency > 0) {
                double ratio = targetFrequency / sourceFrequency;
                float octaves = (float) System.Math.Log(ratio, 2);
                this.pitchUpDown.Value = (decimal) System.Math.Max(-2, System.Math.Min(2, octaves));
                double similarity = System.Math.Max(0, System.Math.Min(1, 1 - System.Math.Abs(1 - ratio)));
                MV matcher = new MV(preset, (int) this.sampleRate, this.bitsPerSample, this.channels);
                EV matchTask = new EV(matcher);
                HL progressDialog = new HL(IP.PROCESSING_VOICE_AUDIO, IP.PROCESSING_AUDIO, false, matchTask) {
                    StartPosition = FormStartPosition.CenterParent
                };
                DialogResult progressResult = progressDialog.ShowDialog(this);
                this.timbreUpDown.Value = (decimal) matcher.TimbreResult;
                this.SetControlsEnabled(true);
                this.createVoiceButton.Visible = true;
            } else {
                this.sourceWaveform.UN = IP.NO_VOICE_INFORMATION_FOUND;
                this.SetControlsEnabled(true);
            }
        }

        /// <summary>
        /// Acts as a toggle. When the target is not playing and its temp file exists, any source
        /// playback ends first, since both paths drive AC and share playbackFileLength. Otherwise,
        /// when the target is playing or its file is gone, looping is cleared before
        /// OnTargetPlaybackDone, so that handler takes its stop branch instead of restarting.
        /// </summary>
        private void PlayTargetButton_Click(object sender, EventArgs e) {
            string path = Path.Combine(MJ.UN.EC, this.soundData.TempFile);
            if (!this.isPlayingTarget && System.IO.File.Exists(path)) {
                if (this.isPlayingSource) {
                    this.loopPlayback = false;
                    AC.UN.MN();
                    this.OnSourcePlaybackDone();
                }
                this.PlayTarget(path);
            } else {
                this.loopPlayback = false;
                AC.UN.MN();
                this.OnTargetPlaybackDone();
            }
        }

        /// <summary>
        /// Sets up AC with the target file and this control's format, then plays only the byte
        /// range given by targetWaveform.UN and NN scaled by the file length and rounded up to a
        /// block boundary. For example, a 100000-byte file with 0.25 and 0.5 gives 25000 to 50000
        /// before alignment. If both land on the same value, as when both are 0, the whole file
        /// plays. OnTargetPlaybackDone calls this again for each loop.
        /// </summary>
        private void PlayTarget(string path) {
            this.playTargetButton.NN();
            AC.UN.UN(true);
            DM.UN.UN.CN(true);
            DM.UN.UN.MN();
            if (MJ.UN.IC) {
                this.audioEngine.AN(MJ.UN.MN, MJ.UN.EN);
            }
            AC.UN.UN(path, (int) this.sampleRate, this.bitsPerSample, this.channels, this.targetPlaybackDoneCallback);
            AC.UN.UN(1f);
            FileInfo fileInfo = new FileInfo(path);
            this.playbackFileLength = fileInfo.Length;
            long start = this.AlignToBlock((long) (this.targetWaveform.UN * this.playbackFileLength));
            if (start < 0) {
                start = 0;
            }
            long stop = this.AlignToBlock((long) (this.targetWaveform.NN * this.playbackFileLength));
            if (stop > this.playbackFileLength) {
                stop = this.playbackFileLength;
            }
            if (start == stop) {
                start = 0;
                stop = this.playbackFileLength;
            }
            AC.UN.NN(start, stop);
            AC.UN.CN();
            this.isPlayingTarget = true;
            // Only the first start of a loop resets the position history, sets the start time,
            // zeroes the cursor and starts the progress timer. Repeat starts from
            // OnTargetPlaybackDone leave all of that running.
            if (!this.loopPlayback) {
                this.positionHistory = new List<long>();
                this.loopPlayback = true;
                this.playbackStartTime = DateTime.Now + new TimeSpan(0, 0, 0, 0, 300);
                this.targetWaveform.CN(0);
                this.targetPlaybackTimer.Start();
            }
        }

        /// <summary>
        /// Rounds a byte offset up to the next multiple of MJ.UN.YC / 8, and exact multiples are
        /// unchanged. For example, with a block of 4, 10 becomes 12 and 12 stays 12. Rounding up
        /// can pass the end of the file, which is why callers clamp stop afterwards.
        /// </summary>
        private long AlignToBlock(long position) {
            int blockSize = MJ.UN.YC / 8;
            if (position % blockSize != 0) {
                position += blockSize - position % blockSize;
            }
            return position;
        }

        /// <summary>
        /// Samples AC.UN.UN() each tick and draws the smoothed progress with a 20-tick delay.
        /// lastPosition is set after SmoothPosition, so the next tick compares against this sample.
        /// </summary>
        private void TargetPlaybackTimer_Tick(object sender, EventArgs e) {
            TimeSpan elapsed = DateTime.Now - this.playbackStartTime;
            double bytesPerSecond = this.sampleRate * (this.channels * this.bitsPerSample) / 8;
            double seconds = elapsed.TotalSeconds;
            long position = AC.UN.UN();
            double progress = this.SmoothPosition(position, 20);
            this.targetWaveform.CN(progress);
            this.lastPosition = position;
        }

        /// <summary>
        /// Adds the position to the history. Once more than delay entries are held, it removes and
        /// returns the oldest as a fraction of playbackFileLength. Before that it returns 0, so the
        /// cursor starts at the left and lags by delay ticks. The lag leaves time to repair stalled
        /// runs: when a new position jumps past lastPosition, the repeated copies of lastPosition
        /// just before it become an even ramp toward the new value.
        /// </summary>
        private double SmoothPosition(long position, int delay) {
            double progress = 0;
            this.positionHistory.Add(position);
            if (this.positionHistory.Count > delay) {
                if (position > this.lastPosition) {
                    long advance = position - this.lastPosition;
                    int index = this.positionHistory.Count - 2;
                    int repeats = 0;
                    // Example: the history ends 100, 200, 200, 200, 400 with lastPosition 200.
                    // Scanning back from the second-to-last entry counts 3 repeats and stops on
                    // the 100, so the step is 200 / 3. index += 2 skips the 100 and the first 200,
                    // which stays as the ramp's base. The next two entries become 267 and 333,
                    // giving 100, 200, 267, 333, 400.
                    long value = this.positionHistory[index];
                    while (value == this.lastPosition && index > 0) {
                        index--;
                        repeats++;
                        value = this.positionHistory[index];
                    }
                    // A single repeat leaves no entry between the held value and the new one, so
                    // nothing is rewritten.
                    if (repeats > 1) {
                        double step = (double) advance / repeats;
                        double interpolated = this.lastPosition + step;
                        index += 2;
                        int count = 1;
                        while (count < repeats && index < this.positionHistory.Count) {
                            this.positionHistory[index] = (long) System.Math.Round(interpolated);
                            interpolated += step;
                            index++;
                            count++;
                        }
                    }
                    this.lastPosition = position;
                }
                long oldest = this.positionHistory[0];
                this.positionHistory.RemoveAt(0);
                progress = (double) oldest / this.playbackFileLength;
            }
            return progress;
        }

        /// <summary>
        /// Reached when AC reports the end through targetPlaybackDoneCallback, or directly from a
        /// click or StopAllPlayback path. It marshals to the UI thread when needed. With
        /// loopPlayback still set it replays the target from the current selection; otherwise it
        /// resets the cursor, timer and button state.
        /// </summary>
        private void OnTargetPlaybackDone() {
            if (this.InvokeRequired) {
                Delegate callback = new CN(this.OnTargetPlaybackDone);
                this.BeginInvoke(callback, new object[0]);
            } else {
                if (this.loopPlayback) {
                    string path = Path.Combine(MJ.UN.EC, this.soundData.TempFile);
                    this.PlayTarget(path);
                } else {
                    this.StopTargetPlayback();
                }
            }
        }

        /// <summary>
        /// Sets the cursor to -1, stops the progress timer and clears isPlayingTarget. AC and
        /// loopPlayback are left to the callers.
        /// </summary>
        private void StopTargetPlayback() {
            this.targetWaveform.CN(-1);
            this.targetPlaybackTimer.Stop();
            this.isPlayingTarget = false;
            this.playTargetButton.UN();
        }

        /// <summary>
        /// Uses the current ForeColor as the blink state: Silver switches to the green pair, and
        /// anything else switches back to the dark pair with Silver.
        /// </summary>
        private void RecordBlinkTimer_Tick(object sender, EventArgs e) {
            if (this.recordButton.ForeColor == Color.Silver) {
                this.recordButton.BackColor = Color.Green;
                this.recordButton.ForeColor = Color.White;
            } else {
                this.recordButton.BackColor = Color.FromArgb(20, 20, 20);
                this.recordButton.ForeColor = Color.Silver;
            }
        }

        /// <summary>
        /// An enabled recordTimer means a recording is active, so the click stops it; otherwise it
        /// starts one. Starting disables the rest of the panel, stops playback, fills an FC from
        /// MJ.UN settings, prepares the engine, picks a new temp file, clears queued chunks and
        /// registers recordBuffer with OnRecordBuffer before starting capture.
        /// </summary>
        private void RecordButton_Click(object sender, EventArgs e) {
            if (!this.recordTimer.Enabled) {
                this.recordBlinkTimer.Stop();
                this.recordButton.BackColor = Color.FromArgb(20, 20, 20);
                this.recordButton.ForeColor = Color.Red;
                this.SetControlsEnabled(false);
                this.recordButton.NN();
                this.StopAllPlayback();
                JF.UN.UN(this, false, 1);
                FC settings = new FC();
                settings.UN = 1;
                settings.UN = 0;
                settings.NN = 0;
                settings.NN = 0;
                settings.CN = 0;
                settings.MN = 0;
                settings.AN = MJ.UN.UC;
                settings.UN = MJ.UN.CC;
                settings.XN = MJ.UN.NC;
                settings.NN = MJ.UN.MC;
                settings.CN = MJ.UN.EC;
                this.audioEngine.IN();
                this.audioEngine.LN();
                this.recordedFile = System.IO.Path.GetTempFileName();
                this.recordedChunks.Clear();
                this.sourceWaveform.NN();
                this.audioEngine.UN(this.recordBuffer, this.recordBuffer.Length, this.recordBufferCallback);
                // The named-device overload also takes inputDeviceOption, and the Guid overload
                // does not. Both receive the same temp file, settings, the value 30 and this
                // control's format.
                if (this.useNamedInputDevice) {
                    int recordResult = this.audioEngine.UN(this.recordedFile, this.inputDeviceName, settings, 30, false, this.sampleRate, this.bitsPerSample, this.channels, this.inputDeviceOption);
                } else {
                    int recordResult = this.audioEngine.UN(this.recordedFile, this.inputDeviceId, settings, 30, false, this.sampleRate, this.bitsPerSample, this.channels);
                }
                // recordElapsed restarts at 0 and the timer ticks every 250 ms, so
                // RecordTimer_Tick ends the recording on its 121st tick. After 120 ticks the total
                // is exactly 30000, which is not above the limit.
                this.recordElapsed = 0;
                this.recordTimer.Interval = 250;
                this.recordTimer.Enabled = true;
                this.recordTimer.Start();
                this.recordButton.Text = IP.STOP;
            } else {
                this.StopRecording();
            }
        }

        /// <summary>
        /// Copies the first length bytes of recordBuffer into a new array before conversion. Every
        /// call reads the same shared buffer, so the copy keeps each queued chunk separate from
        /// later fills. VV.UN turns the bytes into one-channel samples, which are queued for
        /// RecordTimer_Tick to draw.
        /// </summary>
        private void OnRecordBuffer(int length) {
            byte[] data = new byte[length];
            System.Array.Copy(this.recordBuffer, data, length);
            double[] samples = VV.UN(data, 1);
            this.recordedChunks.Enqueue(samples);
        }

        /// <summary>
        /// Either ends the recording once elapsed time passes 30000 ms, or sets both meter values
        /// to the engine level times 32000 and draws every queued chunk in arrival order.
        /// </summary>
        private void RecordTimer_Tick(object sender, EventArgs e) {
            this.recordElapsed += 250;
            if (this.recordElapsed > 30000) {
                this.StopRecording();
            } else {
                float level = this.audioEngine.UN();
                this.levelMeter.NN = level * 32000f;
                this.levelMeter.CN = level * 32000f;
                while (this.recordedChunks.Count > 0) {
                    double[] chunk = this.recordedChunks.Dequeue();
                    this.sourceWaveform.UN(chunk, chunk.Length);
                }
            }
        }

        /// <summary>
        /// Does nothing unless recordTimer is enabled, so preset changes and hiding can call it
        /// unconditionally. It stops capture, resets the meter and button, analyzes the recorded
        /// file into the selected preset's SourceItem behind a modal progress dialog, draws it and
        /// shows the auto-match button. It then runs MatchVoice, so each finished recording gets
        /// automatic pitch and timbre values.
        /// </summary>
        private void StopRecording() {
            if (this.recordTimer.Enabled) {
                this.sourceWaveform.CN();
                this.recordTimer.Enabled = false;
                this.audioEngine.WN();
                this.levelMeter.NN = 0;
                this.levelMeter.CN = 0;
                this.recordButton.Text = IP.RECORD;
                this.recordButton.UN();
                this.recordButton.ForeColor = Color.Silver;
                this.audioEngine.ZN();
                JF.UN.UN(this, true, 1);
                AC.UN.UN(true);
                JI preset = this.presetList.CN as JI;
                // The item name is KD.UN(66807) followed by the preset title. OnAnalysisComplete
                // and DebugMixButton_Click pass KD.UN(66807) alone to voiceAnalyzer.UN.
                LV sourceItem = this.voiceAnalyzer.UN(KD.UN(66807) + preset.Title, this.recordedFile);
                preset.SourceItem = sourceItem;
                BV analysisTask = new BV(sourceItem);
                HL progressDialog = new HL(IP.PROCESSING_VOICE_AUDIO, IP.PROCESSING_AUDIO, false, analysisTask) {
                    StartPosition = FormStartPosition.CenterParent
                };
                DialogResult progressResult = progressDialog.ShowDialog(this);
                this.sourceWaveform.UN(preset.SourceItem, 16, 1, true);
                this.sourceWaveform.UN = preset.Phrase;
                this.UpdateSourceSpectrum();
                this.autoMatchButton.Visible = true;
                this.MatchVoice();
            }
        }

        /// <summary>
        /// Acts only when a preset with a SourceItem is selected and recordedFile exists; otherwise
        /// the click does nothing. Like the target button it toggles: it ends target playback
        /// before starting, and clears looping before calling OnSourcePlaybackDone to stop.
        /// </summary>
        private void PlaySourceButton_Click(object sender, EventArgs e) {
            JI preset = this.presetList.CN as JI;
            if (preset != null) {
                if (preset.SourceItem != null) {
                    if (File.Exists(this.recordedFile)) {
                        if (!this.isPlayingSource) {
                            if (this.isPlayingTarget) {
                                this.loopPlayback = false;
                                AC.UN.MN();
                                this.OnTargetPlaybackDone();
                            }
                            this.PlaySource();
                        } else {
                            this.loopPlayback = false;
                            AC.UN.MN();
                            this.OnSourcePlaybackDone();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the current settings to JF.UN.UN before playback starts. Pitch is 2 raised to
        /// the up/down value, so 1 gives 2.0 and -1 gives 0.5. Timbre is halved when not negative,
        /// so 0.8 becomes 0.4 and -0.8 stays -0.8, and strength is divided by 100. The byte range
        /// then comes from the source waveform, the same way PlayTarget uses the target waveform.
        /// </summary>
        private void PlaySource() {
            this.playSourceButton.NN();
            DM.UN.UN.MN();
            if (MJ.UN.IC) {
                this.audioEngine.AN(MJ.UN.MN, MJ.UN.EN);
            }
            AC.UN.UN(true);
            DM.UN.UN.CN(false);
            this.audioEngine.LN();
            float pitchShift = (float) this.pitchUpDown.Value;
            float pitch = (float) System.Math.Pow(2, pitchShift);
            JF.UN.UN(this, pitch);
            float timbreShift = (float) this.timbreUpDown.Value;
            if (this.timbreUpDown.Value >= decimal.Zero) {
                timbreShift = (float) this.timbreUpDown.Value / 2f;
            }
            float timbreStrength = (float) this.strengthUpDown.Value / 100f;
            JF.UN.UN(this, timbreShift, timbreStrength);
            AC.UN.UN(this.recordedFile, (int) this.sampleRate, this.bitsPerSample, this.channels, this.sourcePlaybackDoneCallback);
            AC.UN.UN(1f);
            FileInfo fileInfo = new FileInfo(this.recordedFile);
            this.playbackFileLength = fileInfo.Length;
            long start = this.AlignToBlock((long) (this.sourceWaveform.UN * this.playbackFileLength));
            if (start < 0) {
                start = 0;
            }
            long stop = this.AlignToBlock((long) (this.sourceWaveform.NN * this.playbackFileLength));
            if (stop > this.playbackFileLength) {
                stop = this.playbackFileLength;
            }
            if (start == stop) {
                start = 0;
                stop = this.playbackFileLength;
            }
            AC.UN.NN(start, stop);
            AC.UN.CN();
            this.isPlayingSource = true;
            // As in PlayTarget, looping restarts keep the timer and history running. Here the
            // start time gets no 300 ms offset.
            if (!this.loopPlayback) {
                this.loopPlayback = true;
                this.positionHistory = new List<long>();
                this.sourceWaveform.CN(0);
                this.playbackStartTime = DateTime.Now;
                this.sourcePlaybackTimer.Start();
            }
        }

        /// <summary>
        /// Works like the target tick but with a 40-tick delay, so the source cursor trails by
        /// twice as many ticks.
        /// </summary>
        private void SourcePlaybackTimer_Tick(object sender, EventArgs e) {
            TimeSpan elapsed = DateTime.Now - this.playbackStartTime;
            double bytesPerSecond = this.sampleRate * (this.channels * this.bitsPerSample) / 8;
            double seconds = elapsed.TotalSeconds;
            long position = AC.UN.UN();
            double progress = this.SmoothPosition(position, 40);
            this.sourceWaveform.CN(progress);
            this.lastPosition = position;
        }

        /// <summary>
        /// Mirrors OnTargetPlaybackDone for the recording: it replays while loopPlayback is set and
        /// stops otherwise.
        /// </summary>
        private void OnSourcePlaybackDone() {
            if (this.InvokeRequired) {
                Delegate callback = new CN(this.OnSourcePlaybackDone);
                IAsyncResult asyncResult = this.BeginInvoke(callback, new object[0]);
            } else {
                if (this.loopPlayback) {
                    this.PlaySource();
                } else {
                    this.StopSourcePlayback();
                }
            }
        }

        /// <summary>
        /// Resets the source cursor, timer, flag and button. AC and loopPlayback are left to the
        /// callers.
        /// </summary>
        private void StopSourcePlayback() {
            this.sourceWaveform.CN(-1);
            this.sourcePlaybackTimer.Stop();
            this.isPlayingSource = false;
            this.playSourceButton.UN();
        }

        /// <summary>
        /// Slider units are hundredths of the up/down value, so 150 becomes 1.5. The focus test
        /// means only a user drag writes back, which keeps the slider update in
        /// PitchUpDown_ValueChanged from feeding back into the up/down.
        /// </summary>
        private void PitchSlider_ValueChanged(object sender, int value) {
            if (this.pitchSlider.Focused) {
                this.pitchUpDown.Value = (decimal) (value / 100f);
            }
        }

        /// <summary>
        /// Keeps the slider in step, so 0.5 becomes 50. It stores the value on a preset that has a
        /// source recording, sets DirtyFlag only when the up/down or slider has focus, and retunes
        /// JF while the source is playing.
        /// </summary>
        private void PitchUpDown_ValueChanged(object sender, EventArgs e) {
            this.pitchSlider.CN = (int) (this.pitchUpDown.Value * 100);
            float pitchShift = (float) this.pitchUpDown.Value;
            float pitch = (float) System.Math.Pow(2, pitchShift);
            JI preset = this.presetList.CN as JI;
            if (preset != null && preset.SourceItem != null) {
                preset.PitchShift = (float) this.pitchUpDown.Value;
            }
            if (this.pitchUpDown.Focused || this.pitchSlider.Focused) {
                preset.DirtyFlag = true;
                this.autoMatchButton.ForeColor = Color.LightGoldenrodYellow;
            }
            if (this.isPlayingSource) {
                JF.UN.UN(this, pitch);
            }
        }

        /// <summary>
        /// Same hundredths scaling and focus guard as the pitch slider.
        /// </summary>
        private void TimbreSlider_ValueChanged(object sender, int value) {
            if (this.timbreSlider.Focused) {
                this.timbreUpDown.Value = (decimal) (value / 100f);
            }
        }

        /// <summary>
        /// Stores both the timbre and the current strength on a preset with a recording. It
        /// converts timbre as PlaySource does and pushes both values to JF while the source is
        /// playing.
        /// </summary>
        private void TimbreUpDown_ValueChanged(object sender, EventArgs e) {
            this.timbreSlider.CN = (int) (this.timbreUpDown.Value * 100);
            float timbreShift = (float) this.timbreUpDown.Value;
            if (this.timbreUpDown.Value >= decimal.Zero) {
                timbreShift = (float) this.timbreUpDown.Value / 2f;
            }
            float timbreStrength = (float) this.strengthUpDown.Value / 100f;
            JI preset = this.presetList.CN as JI;
            if (preset != null) {
                if (preset.SourceItem != null) {
                    preset.TimbreShift = (float) this.timbreUpDown.Value;
                    preset.TimbreStrength = (float) this.strengthUpDown.Value;
                }
            }
            if (this.timbreUpDown.Focused || this.timbreSlider.Focused) {
                preset.DirtyFlag = true;
                this.autoMatchButton.ForeColor = Color.LightGoldenrodYellow;
            }
            if (this.isPlayingSource) {
                JF.UN.UN(this, timbreShift, timbreStrength);
            }
        }

        /// <summary>
        /// The strength slider and up/down share units, so the value passes across unscaled.
        /// </summary>
        private void StrengthSlider_ValueChanged(object sender, int value) {
            if (this.strengthSlider.Focused) {
                this.strengthUpDown.Value = value;
            }
        }

        /// <summary>
        /// Recomputes the timbre as well, because JF.UN.UN takes shift and strength together.
        /// </summary>
        private void StrengthUpDown_ValueChanged(object sender, EventArgs e) {
            float timbreShift = (float) this.timbreUpDown.Value;
            if (this.timbreUpDown.Value >= decimal.Zero) {
                timbreShift = (float) this.timbreUpDown.Value / 2f;
            }
            float timbreStrength = (float) this.strengthUpDown.Value / 100f;
            JI preset = this.presetList.CN as JI;
            if (preset != null) {
                if (preset.SourceItem != null) {
                    preset.TimbreShift = (float) this.timbreUpDown.Value;
                    preset.TimbreStrength = (float) this.strengthUpDown.Value;
                }
            }
            if (this.strengthUpDown.Focused || this.strengthSlider.Focused) {
                preset.DirtyFlag = true;
                this.autoMatchButton.ForeColor = Color.LightGoldenrodYellow;
            }
            if (this.isPlayingSource) {
                JF.UN.UN(this, timbreShift, timbreStrength);
            }
        }

        /// <summary>
        /// Only marshals the call onto the UI thread with a PV delegate; the UI-thread call takes
        /// no further action.
        /// </summary>
        private void OnAnalysisProgress(LV item, string status, int percent) {
            if (this.InvokeRequired) {
                Delegate callback = new PV(this.OnAnalysisProgress);
                IAsyncResult asyncResult = this.BeginInvoke(callback, new object[] {
                    item,
                    status,
                    percent
                });
            }
        }

        /// <summary>
        /// Marshals onto the UI thread with an HV delegate, the same way OnAnalysisProgress does.
        /// </summary>
        private void OnAnalysisStatus(LV item, string status) {
            if (this.InvokeRequired) {
                Delegate callback = new HV(this.OnAnalysisStatus);
                IAsyncResult asyncResult = this.BeginInvoke(callback, new object[] {
                    item,
                    status
                });
            }
        }

        /// <summary>
        /// On the UI thread, looks both items up through voiceAnalyzer.UN by their KD.UN strings.
        /// When both frequencies are positive, it sets pitch to log2(target / source) clamped to
        /// plus or minus 2, as MatchVoice does. A missing item leaves its frequency at 0 and skips
        /// the update.
        /// </summary>
        private void OnAnalysisComplete(LV item) {
            if (this.InvokeRequired) {
                Delegate callback = new GV(this.OnAnalysisComplete);
                IAsyncResult asyncResult = this.BeginInvoke(callback, new object[] {
                    item
                });
            } else {
                double sourceFrequency = 0;
                LV sourceItem = this.voiceAnalyzer.UN(KD.UN(66807));
                if (sourceItem != null) {
                    sourceFrequency = sourceItem.FundamentalFrequency;
                }
                double targetFrequency = 0;
                LV targetItem = this.voiceAnalyzer.UN(KD.UN(66826));
                if (targetItem != null) {
                    targetFrequency = targetItem.FundamentalFrequency;
                }
                if (targetFrequency > 0 && sourceFrequency > 0) {
                    float octaves = (float) System.Math.Log(targetFrequency / sourceFrequency, 2);
                    this.pitchUpDown.Value = (decimal) System.Math.Max(-2f, System.Math.Min(2f, octaves));
                }
            }
        }

        /// <summary>
        /// Opens a VI viewer for the selected preset's source item, passing its arrays and peak
        /// areas only when the magnitude array exists. With no source item, the viewer is created
        /// but never shown.
        /// </summary>
        private void SourceAnalysisButton_Click(object sender, EventArgs e) {
            VI viewer = new VI();
            LV item = (this.presetList.CN as JI).SourceItem;
            if (item != null) {
                double[] magnitudes = item.UN;
                double[] frequencies = item.NN;
                int[] peaks = item.UN;
                double maximumMagnitude = item.MaximumMagnitude;
                int firstCount = item.UN;
                int secondCount = item.NN;
                viewer.MaximumMagnitude = maximumMagnitude;
                if (magnitudes != null) {
                    viewer.UN(magnitudes, frequencies, peaks, item.PeakAreaList.ToArray());
                }
                viewer.Show(this);
                viewer.UN();
            }
        }

        /// <summary>
        /// Same as the source view, using the target item.
        /// </summary>
        private void TargetAnalysisButton_Click(object sender, EventArgs e) {
            VI viewer = new VI();
            LV item = (this.presetList.CN as JI).TargetItem;
            if (item != null) {
                double[] magnitudes = item.UN;
                double[] frequencies = item.NN;
                int[] peaks = item.UN;
                double maximumMagnitude = item.MaximumMagnitude;
                int firstCount = item.UN;
                int secondCount = item.NN;
                viewer.MaximumMagnitude = maximumMagnitude;
                if (magnitudes != null) {
                    viewer.UN(magnitudes, frequencies, peaks, item.PeakAreaList.ToArray());
                }
                viewer.Show(this);
                viewer.UN();
            }
        }

        /// <summary>
        /// Places the window just right of the source waveform. The waveform's location goes from
        /// its parent to screen coordinates, then to form-client coordinates, is shifted by its
        /// width and goes back to screen. A new TV window opens if none exists or the old one was
        /// closed; otherwise the open one is refreshed. Without a recording, an empty KI(0, 0, 0)
        /// is shown.
        /// </summary>
        private void SourceSpectrumButton_Click(object sender, EventArgs e) {
            JI preset = this.presetList.CN as JI;
            if (preset != null) {
                Form form = this.sourceWaveform.FindForm();
                Point clientPoint = form.PointToClient(this.sourceWaveform.Parent.PointToScreen(this.sourceWaveform.Location));
                clientPoint.Offset(this.sourceWaveform.Width, 0);
                Point screenPoint = form.PointToScreen(clientPoint);
                if (preset.SourceItem != null) {
                    LV item = preset.SourceItem;
                    KI spectrum = item.FFT2DHolder;
                    spectrum.Name = IP.YOUR_VOICE + KD.UN(11066) + preset.Title;
                    if (this.sourceSpectrumWindow == null || (this.sourceSpectrumWindow != null && this.sourceSpectrumWindow.IsDisposed)) {
                        this.sourceSpectrumWindow = new TV(spectrum, item.PeakAreaList.ToArray());
                        this.sourceSpectrumWindow.Location = screenPoint;
                        this.sourceSpectrumWindow.Show(this);
                    } else {
                        this.UpdateSourceSpectrum();
                    }
                } else {
                    KI spectrum = new KI(0, 0, 0);
                    spectrum.Name = IP.YOUR_VOICE + KD.UN(11066) + preset.Title;
                    if (this.sourceSpectrumWindow == null || this.sourceSpectrumWindow.IsDisposed) {
                        this.sourceSpectrumWindow = new TV(spectrum, null);
                        this.sourceSpectrumWindow.Location = screenPoint;
                        this.sourceSpectrumWindow.Show(this);
                    } else {
                        this.UpdateSourceSpectrum();
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes an open source window with the selected preset's spectrum and peak areas, or
        /// with an empty spectrum when there is no recording. Only the first case brings the window
        /// to the front.
        /// </summary>
        private void UpdateSourceSpectrum() {
            JI preset = this.presetList.CN as JI;
            if (preset != null && this.sourceSpectrumWindow != null) {
                if (!this.sourceSpectrumWindow.IsDisposed) {
                    if (preset.SourceItem != null) {
                        KI spectrum = preset.SourceItem.FFT2DHolder;
                        spectrum.Name = IP.YOUR_VOICE + KD.UN(11066) + preset.Title;
                        this.sourceSpectrumWindow.UN(spectrum, preset.SourceItem.PeakAreaList.ToArray());
                        this.sourceSpectrumWindow.BringToFront();
                    } else {
                        KI spectrum = new KI(0, 0, 0);
                        spectrum.Name = IP.YOUR_VOICE + KD.UN(11066) + preset.Title;
                        this.sourceSpectrumWindow.UN(spectrum, null);
                    }
                }
            }
        }

        /// <summary>
        /// Close disposes a modeless form, so the IsDisposed test in the button handler then opens
        /// a fresh window the next time.
        /// </summary>
        private void CloseSourceSpectrum() {
            if (this.sourceSpectrumWindow != null) {
                if (!this.sourceSpectrumWindow.IsDisposed) {
                    this.sourceSpectrumWindow.Close();
                }
            }
        }

        /// <summary>
        /// Does nothing without a target item. The new window sits right of the target waveform
        /// with its bottom 16 pixels below the waveform's bottom. The vertical offset is waveform
        /// height minus window height plus 16; for example, 100 - 300 + 16 = -184 lifts the window
        /// above the waveform's top.
        /// </summary>
        private void TargetSpectrumButton_Click(object sender, EventArgs e) {
            JI preset = this.presetList.CN as JI;
            if (preset != null) {
                if (preset.TargetItem != null) {
                    LV item = preset.TargetItem;
                    KI spectrum = item.FFT2DHolder;
                    spectrum.Name = IP.TARGET_VOICE + KD.UN(11066) + preset.Title;
                    if (this.targetSpectrumWindow == null || (this.targetSpectrumWindow != null && this.targetSpectrumWindow.IsDisposed)) {
                        this.targetSpectrumWindow = new TV(spectrum, item.PeakAreaList.ToArray());
                        Form form = this.targetWaveform.FindForm();
                        Point clientPoint = form.PointToClient(this.targetWaveform.Parent.PointToScreen(this.targetWaveform.Location));
                        clientPoint.Offset(this.targetWaveform.Width, this.targetWaveform.Height - this.targetSpectrumWindow.Height + 16);
                        Point screenPoint = form.PointToScreen(clientPoint);
                        this.targetSpectrumWindow.Location = screenPoint;
                        this.targetSpectrumWindow.Show(this);
                    } else {
                        this.UpdateTargetSpectrum();
                    }
                }
            }
        }

        /// <summary>
        /// Target counterpart of UpdateSourceSpectrum. It runs only while the target window is open
        /// and undisposed.
        /// </summary>
        private void UpdateTargetSpectrum() {
            JI preset = this.presetList.CN as JI;
            if (preset != null) {
                if (this.targetSpectrumWindow != null && !this.targetSpectrumWindow.IsDisposed) {
                    if (preset.TargetItem != null) {
                        KI spectrum = preset.TargetItem.FFT2DHolder;
                        spectrum.Name = IP.TARGET_VOICE + KD.UN(11066) + preset.Title;
                        this.targetSpectrumWindow.UN(spectrum, preset.TargetItem.PeakAreaList.ToArray());
                        this.targetSpectrumWindow.BringToFront();
                    } else {
                        KI spectrum = new KI(0, 0, 0);
                        spectrum.Name = IP.TARGET_VOICE + KD.UN(11066) + preset.Title;
                        this.targetSpectrumWindow.UN(spectrum, null);
                    }
                }
            }
        }

        /// <summary>
        /// Closing disposes the window, so the next TargetSpectrumButton_Click creates a new one.
        /// </summary>
        private void CloseTargetSpectrum() {
            if (this.targetSpectrumWindow != null) {
                if (!this.targetSpectrumWindow.IsDisposed) {
                    this.targetSpectrumWindow.Close();
                }
            }
        }

        private delegate void SpectrumCallback(KI fftHolder);

        /// <summary>
        /// Marshals to the UI thread when needed and opens a new TV window on each call. These
        /// windows are not stored, so CloseSourceSpectrum and CloseTargetSpectrum do not close
        /// them.
        /// </summary>
        private void ShowSpectrum(KI spectrum) {
            if (this.InvokeRequired) {
                Delegate callback = new SpectrumCallback(this.ShowSpectrum);
                IAsyncResult asyncResult = this.BeginInvoke(callback, new object[] {
                    spectrum
                });
            } else {
                TV window = new TV(spectrum, null);
                window.Show(this);
            }
        }

        /// <summary>
        /// Sums absolute differences of magnitudes over count frames from start, with each spectrum
        /// scaled by its own MaxMagnitude. For example, bins 2, 4 with maximum 4 and bins 1, 1 with
        /// maximum 2 become 0.5, 1 and 0.5, 0.5, giving 0.5. It returns 0 both for matching spectra
        /// and whenever a check fails: a maximum not above 0, an empty frame list, unequal frame
        /// counts or unequal first-frame lengths. Only the first frames' lengths are compared.
        /// </summary>
        private double CompareSpectra(KI first, KI second, int start, int count) {
            double difference = 0;
            double firstMaximum = first.MaxMagnitude;
            double secondMaximum = second.MaxMagnitude;
            if (firstMaximum > 0) {
                if (secondMaximum > 0) {
                    List<double[]> firstFrames = first.UN(start, count);
                    List<double[]> secondFrames = second.UN(start, count);
                    if (firstFrames.Count > 0) {
                        if (secondFrames.Count > 0) {
                            if (firstFrames.Count == secondFrames.Count) {
                                if (firstFrames[0].Length == secondFrames[0].Length) {
                                    for (int frame = 0; frame < firstFrames.Count; frame++) {
                                        double[] firstFrame = firstFrames[frame];
                                        double[] secondFrame = secondFrames[frame];
                                        for (int bin = 0; bin < firstFrame.Length; bin++) {
                                            double firstValue = firstFrame[bin] / firstMaximum;
                                            double secondValue = secondFrame[bin] / secondMaximum;
                                            double delta = System.Math.Abs(firstValue - secondValue);
                                            difference += delta;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return difference;
        }

        /// <summary>
        /// Processes the recording's peak areas and the gaps between them separately, then adds the
        /// results. Peaks get the full pitch and timbre settings, and gaps get pitch 1 and timbre 0
        /// with the same strength. First it measures the delay difference between the two settings,
        /// then shifts the peak result by that amount while mixing. Nothing after the measurement
        /// runs unless the analyzer's source item has peak areas.
        /// </summary>
        private void DebugMixButton_Click(object sender, EventArgs e) {
            float pitchShift = (float) this.pitchUpDown.Value;
            float pitch = (float) System.Math.Pow(2, pitchShift);
            float timbreShift = (float) this.timbreUpDown.Value;
            if (this.timbreUpDown.Value >= decimal.Zero) {
                timbreShift = (float) this.timbreUpDown.Value / 2f;
            }
            float timbreStrength = (float) this.strengthUpDown.Value / 100f;
            // Two identical probes: zeros with 64 in the first two bytes. One goes through the
            // full settings and the other through neutral pitch and timbre, and the first nonzero
            // byte found in each afterwards is taken as its delay.
            byte[] shiftedProbe = new byte[44100];
            shiftedProbe[0] = 64;
            shiftedProbe[1] = 64;
            byte[] plainProbe = new byte[44100];
            plainProbe[0] = 64;
            plainProbe[1] = 64;
            FC settings = VV.UN(pitch, timbreShift, timbreStrength);
            this.offlineProcessor.UN(shiftedProbe, shiftedProbe.Length, settings, this.sampleRate, this.bitsPerSample, this.channels);
            this.offlineProcessor.NN();
            this.offlineProcessor.UN();
            settings = VV.UN(1, 0, timbreStrength);
            bool plainProcessed = this.offlineProcessor.UN(plainProbe, plainProbe.Length, settings, this.sampleRate, this.bitsPerSample, this.channels);
            this.offlineProcessor.NN();
            this.offlineProcessor.UN();
            int shiftedDelay = 0;
            for (int i = 0; i < shiftedProbe.Length; i++) {
                if (shiftedProbe[i] != 0) {
                    shiftedDelay = i;
                    break;
                }
            }
            int plainDelay = 0;
            for (int i = 0; i < plainProbe.Length; i++) {
                if (plainProbe[i] != 0) {
                    plainDelay = i;
                    break;
                }
            }
            // Halving turns the byte difference into samples, at two bytes per 16-bit sample. For
            // example, first nonzero bytes at 600 and 200 give (600 - 200) / 2 = 200.
            int delayDifference = (shiftedDelay - plainDelay) / 2;
            byte[] recordedBytes = File.ReadAllBytes(this.recordedFile);
            int fadeLength = 2048;
            double[] samples = VV.UN(recordedBytes, 1);
            double[] peakSamples = new double[samples.Length];
            double[] gapSamples = new double[peakSamples.Length];
            LV sourceItem = this.voiceAnalyzer.UN(KD.UN(66807));
            if (sourceItem.PeakAreaList.Count > 0) {
                List<RV> gaps = new List<RV>();
                int previousStop = 0;
                // Each peak area becomes a copy of the recording. It runs from 1024 samples before
                // its file start, clamped to 0, to its file stop, with both offsets halved from
                // bytes to samples. It has a 2048-sample linear fade-in at the start and a
                // 2048-sample fade-out that begins at the stop. Any frames between the previous
                // peak's stop and this peak's start are recorded as a gap.
                foreach (RV peak in sourceItem.PeakAreaList) {
                    if (peak.MaxAreaStartIndex > previousStop) {
                        RV gap = new RV();
                        // Gap indexes count 2048-byte frames. For example, a gap over frames 0 to
                        // 4 covers bytes 0 to 4 * 2048 + 2048 = 10240, which is samples up to
                        // 5120.
                        gap.MaxAreaStartIndex = previousStop;
                        gap.MaxAreaStopIndex = peak.MaxAreaStartIndex - 1;
                        gap.MaxAreaFileStartIndex = gap.MaxAreaStartIndex * 2048;
                        gap.MaxAreaFileStopIndex = gap.MaxAreaStopIndex * 2048 + 2048;
                        gaps.Add(gap);
                    }
                    int start = (int) (peak.MaxAreaFileStartIndex / 2) - 1024;
                    if (start < 0) {
                        start = 0;
                    }
                    int stop = (int) (peak.MaxAreaFileStopIndex / 2);
                    for (int i = 0; i < fadeLength; i++) {
                        double fadeIn = (double) i / fadeLength;
                        int fadeInIndex = start + i;
                        if (fadeInIndex >= 0) {
                            peakSamples[fadeInIndex] = samples[fadeInIndex] * fadeIn;
                        }
                        double fadeOut = (double) (fadeLength - i) / fadeLength;
                        int fadeOutIndex = stop + i;
                        if (fadeOutIndex < peakSamples.Length) {
                            peakSamples[fadeOutIndex] = samples[fadeOutIndex] * fadeOut;
                        }
                    }
                    for (int i = start + fadeLength; i < stop && i < samples.Length; i++) {
                        peakSamples[i] = samples[i];
                    }
                    previousStop = peak.MaxAreaStopIndex;
                }
                // The final gap runs from the last peak's stop to int.MaxValue, so the
                // array-length checks in the loop below end it at the last sample.
                RV lastGap = new RV();
                lastGap.MaxAreaStartIndex = previousStop;
                lastGap.MaxAreaStopIndex = int.MaxValue;
                lastGap.MaxAreaFileStartIndex = lastGap.MaxAreaStartIndex * 2048;
                lastGap.MaxAreaFileStopIndex = int.MaxValue;
                gaps.Add(lastGap);
                // Gaps are filled like peaks, except the fade-out takes the last 2048 samples
                // before the stop rather than the 2048 after it.
                foreach (RV gap in gaps) {
                    int start = (int) (gap.MaxAreaFileStartIndex / 2) - 1024;
                    if (start < 0) {
                        start = 0;
                    }
                    int stop = (int) (gap.MaxAreaFileStopIndex / 2);
                    for (int i = 0; i < fadeLength; i++) {
                        double fadeIn = (double) i / fadeLength;
                        int fadeInIndex = start + i;
                        if (fadeInIndex >= 0 && fadeInIndex < gapSamples.Length) {
                            gapSamples[fadeInIndex] = samples[fadeInIndex] * fadeIn;
                        }
                        double fadeOut = (double) (fadeLength - i) / fadeLength;
                        int fadeOutIndex = stop - fadeLength + i;
                        if (fadeOutIndex < peakSamples.Length && fadeOutIndex >= 0 && fadeOutIndex < gapSamples.Length) {
                            gapSamples[fadeOutIndex] = samples[fadeOutIndex] * fadeOut;
                        }
                    }
                    for (int i = start + fadeLength; i < stop - fadeLength && i < peakSamples.Length; i++) {
                        gapSamples[i] = samples[i];
                    }
                }
                // Samples are packed into 16-bit mono bytes, two per sample. They are then
                // processed in the order every offlineProcessor use in this control follows: UN
                // with the data, then NN, then UN.
                byte[] peakBytes = new byte[peakSamples.Length * 2];
                byte[] gapBytes = new byte[gapSamples.Length * 2];
                double[] secondChannel = null;
                VV.UN(ref peakSamples, ref secondChannel, 1, ref peakBytes);
                VV.UN(ref gapSamples, ref secondChannel, 1, ref gapBytes);
                settings = VV.UN(pitch, timbreShift, timbreStrength);
                bool peaksProcessed = this.offlineProcessor.UN(peakBytes, peakBytes.Length, settings, this.sampleRate, this.bitsPerSample, this.channels);
                this.offlineProcessor.NN();
                this.offlineProcessor.UN();
                settings = VV.UN(1, 0, timbreStrength);
                bool gapsProcessed = this.offlineProcessor.UN(gapBytes, gapBytes.Length, settings, this.sampleRate, this.bitsPerSample, this.channels);
                this.offlineProcessor.NN();
                this.offlineProcessor.UN();
                double[] processedPeaks = VV.UN(peakBytes, 1);
                double[] processedGaps = VV.UN(gapBytes, 1);
                int mixLength = System.Math.Min(processedPeaks.Length, processedGaps.Length);
                double[] mixed = new double[mixLength];
                // Aligns the two results by delayDifference. When it is 200, mixed[i] adds peak
                // sample i + 200 to gap sample i, and the last 200 outputs stay 0 because their
                // shifted index reaches mixLength.
                for (int i = 0; i < mixLength; i++) {
                    if (delayDifference >= 0) {
                        int shifted = i + delayDifference;
                        if (shifted < mixLength) {
                            mixed[i] = processedPeaks[shifted] + processedGaps[i];
                        }
                    } else {
                        int shifted = i + delayDifference;
                        if (shifted < mixLength) {
                            mixed[i] = processedPeaks[i] + processedGaps[shifted];
                        }
                    }
                }
                byte[] mixedBytes = new byte[mixed.Length * 2];
                VV.UN(ref mixed, ref secondChannel, 1, ref mixedBytes);
                // The peak, gap and mixed results are each shown in their own spectrum window, and
                // the mix is then played on the configured output device.
                KI peakSpectrum = KI.UN(peakBytes, 0);
                peakSpectrum.Name = KD.UN(66849);
                this.ShowSpectrum(peakSpectrum);
                KI gapSpectrum = KI.UN(gapBytes, 0);
                gapSpectrum.Name = KD.UN(66862);
                this.ShowSpectrum(gapSpectrum);
                KI mixedSpectrum = KI.UN(mixedBytes, 0);
                mixedSpectrum.Name = KD.UN(66879);
                this.ShowSpectrum(mixedSpectrum);
                this.audioEngine.UN(this.outputDeviceName, mixedBytes, 1d, MJ.UN.EN);
            }
        }

        /// <summary>
        /// Needs a selected preset with a recording. It stops playback and packs the current
        /// settings into a UH with the same conversions as PlaySource, using IP.WHATEVER when the
        /// phrase is empty. SP runs behind a modal progress dialog, given this control and the
        /// voice. Afterwards the voice takes SP's TempFile as its recording and is added to
        /// voiceLibrary.
        /// </summary>
        private void CreateVoiceButton_Click(object sender, EventArgs e) {
            JI preset = this.presetList.CN as JI;
            if (preset != null) {
                if (preset.SourceItem != null) {
                    this.StopAllPlayback();
                    float pitchShift = (float) this.pitchUpDown.Value;
                    float pitch = (float) System.Math.Pow(2, pitchShift);
                    float timbreShift = (float) this.timbreUpDown.Value;
                    if (this.timbreUpDown.Value >= decimal.Zero) {
                        timbreShift = (float) this.timbreUpDown.Value / 2f;
                    }
                    float timbreStrength = (float) this.strengthUpDown.Value / 100f;
                    UH voice = new UH();
                    voice.Pitch = pitch;
                    voice.TimbreShift = timbreShift;
                    voice.TimbreStrength = timbreStrength;
                    voice.Phrase = preset.Phrase;
                    if (voice.Phrase == string.Empty) {
                        voice.Phrase = IP.WHATEVER;
                    }
                    SP renderTask = new SP(this, voice);
                    HL progressDialog = new HL(IP.PROCESSING_VOICE_AUDIO, IP.PROCESSING_AUDIO, false, renderTask) {
                        StartPosition = FormStartPosition.CenterParent
                    };
                    DialogResult progressResult = progressDialog.ShowDialog(this);
                    voice.RecordedFile = renderTask.TempFile;
                    Guid voiceId = this.voiceLibrary.UN(voice);
                }
            }
        }

        /// <summary>
        /// Reads recordedFile and runs its bytes through offlineProcessor.UN with settings built
        /// from the voice. It then writes that byte array to a new temp file and returns its path.
        /// VV.UN receives voice.Pitch unchanged; elsewhere in this control it gets the 2^x ratio,
        /// with 1 meaning no shift.
        /// </summary>
        public string NN(UH voice) {
            string outputFile = string.Empty;
            byte[] data = File.ReadAllBytes(this.recordedFile);
            FC settings = VV.UN(voice.Pitch, voice.TimbreShift, voice.TimbreStrength);
            bool processed = this.offlineProcessor.UN(data, data.Length, settings, this.sampleRate, this.bitsPerSample, this.channels);
            this.offlineProcessor.NN();
            this.offlineProcessor.UN();
            outputFile = Path.GetTempFileName();
            FileStream stream = new FileStream(outputFile, FileMode.Create, FileAccess.Write);
            stream.Write(data, 0, data.Length);
            stream.Flush();
            stream.Close();
            return outputFile;
        }

        /// <summary>
        /// Calls AC.UN.MN, resets both cursors, timers and buttons, then clears looping. A done
        /// callback that arrives afterwards finds loopPlayback false and takes the stop branch.
        /// </summary>
        private void StopAllPlayback() {
            AC.UN.MN();
            this.StopTargetPlayback();
            this.StopSourcePlayback();
            this.loopPlayback = false;
        }

        /// <summary>
        /// Designer components are disposed only on an explicit dispose; base cleanup runs in both
        /// cases.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
