/*
 * Drives a page that compares a target voice with the user's own recording and derives pitch and
 * timbre settings that move one toward the other. A target is either a sound pulled from a preset
 * pack or an audio file the user picks; it is decoded on a worker thread, analysed under a modal
 * progress dialog and shown in targetWaveform. The user then records a phrase, which StopRecording
 * analyses and hands to MatchVoice to fill the pitch and timbre boxes. The selected ComparePreset
 * keeps these values, so switching presets restores them. Both clips loop through the shared
 * splice player and share keepPlaying, positionHistory and playbackLength, so starting one always
 * ends the other first. The chosen settings can finally be rendered to a temp file and passed to
 * the host form.
 */
using A;
using System;
using System.Threading;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using MorphGlue.FFT;
using MorphVOXPro.app;

namespace A
{
    public partial class VoiceMatchPage : UserControl, IPage
    {

        /// <summary>
        /// Owning form; HandleCreateVoiceClick passes it the finished render settings.
        /// </summary>
        private MainForm host;
        /// <summary>
        /// Engine passed in by the host; splice playback goes through JY.Instance instead.
        /// </summary>
        private JY audioEngine;
        /// <summary>
        /// Chooses which capture call HandleRecordClick makes: by device name when true, by device
        /// Guid otherwise.
        /// </summary>
        private bool useNamedInputDevice;
        /// <summary>
        /// Read from the UseWAS preference and passed only to the name-based capture call.
        /// </summary>
        private bool inputDeviceOption;
        private string inputDeviceName;
        private Guid inputDeviceId;
        private string outputDeviceName;
        private Guid outputDeviceId;
        private bool wasShown;
        private Thread loadThread;
        /// <summary>
        /// Copied from preferences in HandleLoad and MY, and cast to int for the voice processor
        /// and the timbre calculator.
        /// </summary>
        private float sampleRate;
        private int bitsPerSample;
        /// <summary>
        /// Set to 1 in both HandleLoad and MY, so recording, analysis and processing here are mono.
        /// </summary>
        private int channels;
        /// <summary>
        /// Path of the newest requested load. LoadSoundData applies a finished load only if its
        /// file still equals this, and HandleLoadComplete takes the new preset's title from it.
        /// </summary>
        private string loadingFile;
        /// <summary>
        /// Decoded target track. Its TempFile, under the preferences temp folder, is the file
        /// played and analysed as the target.
        /// </summary>
        private AudioTrack soundData;
        private bool isPlayingTarget;
        /// <summary>
        /// Byte length of the file now playing. The start/stop span and the cursor fractions are
        /// both computed against it.
        /// </summary>
        private long playbackLength;
        /// <summary>
        /// These delegates are built once in the constructor and handed to the engine on each
        /// LoadSplice or capture start.
        /// </summary>
        private SoundDoneHandler targetPlaybackEnded;
        private SoundDoneHandler sourcePlaybackEnded;
        private RecordBufferReadyHandler recordBufferReady;
        /// <summary>
        /// Recording stops once recordElapsed exceeds this. With ticks of 250 ms that happens on
        /// the 121st tick, at 30250 ms, because 30000 itself is not greater.
        /// </summary>
        private const int MaxRecordMilliseconds = 30000;
        private const int RecordTimerInterval = 250;
        private int recordElapsed;
        /// <summary>
        /// Temp file of the current recording, or the stored recording of the selected preset.
        /// PlaySource plays it, and YY and HandleTestClick read it.
        /// </summary>
        private string recordedFile;
        private bool isPlayingSource;
        private NG voiceAnalyzer;
        private AY voiceProcessor;
        /// <summary>
        /// True while a preset's packed sound is loading. HandleLoadComplete then reuses the
        /// selected preset instead of adding a new one, and keeps the source phrase text.
        /// </summary>
        private bool isLoadingPreset;
        /// <summary>
        /// Loop flag shared by both players: when a clip ends while this is still true, the end
        /// handler starts it again. Every stop path clears it next to its StopSplice call.
        /// </summary>
        private bool keepPlaying;
        private DateTime playbackStart;
        /// <summary>
        /// Recent splice positions for GetSmoothedPosition; replaced by a new list whenever
        /// playback starts fresh rather than looping.
        /// </summary>
        private List<long> positionHistory;
        /// <summary>
        /// Splice position seen at the previous tick. Both tick handlers write it, and so does
        /// GetSmoothedPosition itself.
        /// </summary>
        private long lastPosition;
        private SpectrogramForm targetSpectrumWindow;
        private SpectrogramForm sourceSpectrumWindow;
        /// <summary>
        /// Fixed-size capture array handed to the engine; HandleRecordBuffer copies each filled
        /// block out of it.
        /// </summary>
        private byte[] recordBuffer;
        /// <summary>
        /// Sample blocks waiting for HandleRecordTick to draw; cleared when a recording starts.
        /// </summary>
        private Queue<double[]> pendingWaveforms;
        private IContainer components;
        private Label headerLabel;
        private BorderedPanel headerLine;
        private FlatButton loadFileButton;
        private FlatButton playTargetButton;
        private Label targetLabel;
        private Label descriptionLabel;
        private Label sourceLabel;
        private BorderedPanel separatorLine;
        private FlatButton recordButton;
        private LevelMeterControl levelMeter;
        private FlatButton playSourceButton;
        private Label pitchLabel;
        private Label timbreLabel;
        private Label strengthLabel;
        private SkinnedSlider pitchSlider;
        private SkinnedSlider strengthSlider;
        private SkinnedSlider timbreSlider;
        private FlatButton createVoiceButton;
        private BorderedNumberBox pitchInput;
        private BorderedNumberBox timbreInput;
        private BorderedNumberBox strengthInput;
        private OpenFileDialog openFileDialog;
        private System.Windows.Forms.Timer recordTimer;
        private DropDownComboBox presetList;
        private TrackView targetWaveform;
        private TrackView sourceWaveform;
        private RoundedPanel targetFrame;
        private RoundedPanel sourceFrame;
        private TableLayoutPanel layoutTable;
        private System.Windows.Forms.Timer targetPlaybackTimer;
        private System.Windows.Forms.Timer sourcePlaybackTimer;
        private BorderedPanel bottomLine;
        private FlatButton infoButton;
        private Panel adjustPanel;
        private System.Windows.Forms.Timer recordBlinkTimer;
        private FlatButton matchButton;
        private ToolTip toolTip;
        private FlatButton detailsButton;
        private Button debugButton;
        private Button testButton;

        /// <summary>
        /// Sets strings, collections and the start time before anything else. The handler
        /// delegates, the voice processor and the capture buffer are created here once and reused
        /// for every playback and recording.
        /// </summary>
        public VoiceMatchPage(MainForm host, JY audioEngine)
        {
            loadingFile = string.Empty;
            recordedFile = string.Empty;
            playbackStart = DateTime.MinValue;
            positionHistory = new List<long>();
            pendingWaveforms = new Queue<double[]>();
            // The controls are used only after VY has run, so the lines below must stay after it.
            VY();
            this.host = host;
            this.audioEngine = audioEngine;
            voiceAnalyzer = new NG();
            Color inputColor = Color.FromArgb(80, 120, 160);
            pitchInput.MY = inputColor;
            timbreInput.MY = inputColor;
            strengthInput.MY = inputColor;
            targetPlaybackEnded = new SoundDoneHandler(HandleTargetPlaybackEnded);
            sourcePlaybackEnded = new SoundDoneHandler(HandleSourcePlaybackEnded);
            recordBufferReady = new RecordBufferReadyHandler(HandleRecordBuffer);
            // Both extra buttons are hidden during normal use.
            testButton.Visible = false;
            debugButton.Visible = false;
            voiceProcessor = new AY();
            recordBuffer = new byte[88200];
        }

        /// <summary>
        /// Reads the device and format preferences and fills the preset list from every pack,
        /// keeping pack and preset order. The first preset is selected when any exist; with an
        /// empty list nothing is selected, and ShowSelectedPreset then finds no preset.
        /// </summary>
        private void HandleLoad(object sender, EventArgs e)
        {
            useNamedInputDevice = AppPreferences.Instance.UseDirectShow;
            inputDeviceOption = AppPreferences.Instance.UseWAS;
            inputDeviceName = AppPreferences.Instance.RecordDeviceDS;
            inputDeviceId = AppPreferences.Instance.RecordDevice;
            outputDeviceName = AppPreferences.Instance.PlaybackDeviceDS;
            outputDeviceId = AppPreferences.Instance.PlaybackDevice;
            sampleRate = Convert.ToSingle(AppPreferences.Instance.SampleRate);
            bitsPerSample = AppPreferences.Instance.BitDepth;
            channels = 1;
            foreach (ComparePresetPack pack in ComparePresetStore.Instance.Packs)
            {
                foreach (ComparePreset preset in pack.Presets)
                {
                    presetList.YY.Add(preset);
                }
            }
            if (presetList.YY.Count > 0)
            {
                presetList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Public refresh of the same preferences HandleLoad reads, plus clearing both playing
        /// flags. It does not touch the preset list or stop the player, and any change to the
        /// preference reads has to be made in both places.
        /// </summary>
        public void MY()
        {
            useNamedInputDevice = AppPreferences.Instance.UseDirectShow;
            inputDeviceOption = AppPreferences.Instance.UseWAS;
            inputDeviceName = AppPreferences.Instance.RecordDeviceDS;
            inputDeviceId = AppPreferences.Instance.RecordDevice;
            outputDeviceName = AppPreferences.Instance.PlaybackDeviceDS;
            outputDeviceId = AppPreferences.Instance.PlaybackDevice;
            sampleRate = Convert.ToSingle(AppPreferences.Instance.SampleRate);
            bitsPerSample = AppPreferences.Instance.BitDepth;
            channels = Convert.ToInt32(1);
            isPlayingTarget = false;
            isPlayingSource = false;
        }

        /// <summary>
        /// Any running recording or playback is ended before the new preset's target and source are
        /// shown, so nothing keeps playing against the wrong clips.
        /// </summary>
        private void HandlePresetChanged(object sender, EventArgs e)
        {
            StopRecording();
            StopPlayback();
            ShowSelectedPreset();
        }

        /// <summary>
        /// Sets up or tears down the page's engine state when the page appears or disappears. The
        /// first change is skipped unless SY is true; once any change has been handled, wasShown
        /// makes every later change count.
        /// </summary>
        private void HandleVisibleChanged(object sender, EventArgs e)
        {
            if (wasShown || audioEngine.SY)
            {
                if (Visible)
                {
                    // Shown: the engine is cleared and splice mode is turned on before the
                    // selected preset is displayed.
                    audioEngine.ClearEffects();
                    audioEngine.UY();
                    EventHub.Instance.RaiseFN(this, true, 1);
                    JY.Instance.SetSpliceMode(true);
                    ShowSelectedPreset();
                    SetControlsEnabled(true);
                }
                else
                {
                    // Hidden: recording and both players are stopped and keepPlaying is cleared.
                    // Bypass, duplex and the last preset are then restored from preferences so the
                    // rest of the app gets its normal settings back.
                    StopRecording();
                    audioEngine.BY();
                    StopTargetPlayback();
                    StopSourcePlayback();
                    keepPlaying = false;
                    JY.Instance.StopSplice();
                    JY.Instance.SetSpliceMode(false);
                    EventHub.Instance.RaiseFN(this, false, -1);
                    // Bypass is the inverse of the AudioEngineOn preference: engine on means
                    // bypass off.
                    JY.Instance.SetBypass(!AppPreferences.Instance.AudioEngineOn);
                    JY.Instance.MY(AppPreferences.Instance.DuplexOn);
                    EventHub.Instance.RaiseRE(this, AppPreferences.Instance.LastPreset.ToString());
                    SetControlsEnabled(true);
                    // The spectrum windows belong to this page and are closed along with it.
                    CloseTargetSpectrumWindow();
                    CloseSourceSpectrumWindow();
                    EventHub.Instance.RaiseRE(this, AppPreferences.Instance.LastPreset.ToString());
                }
                wasShown = true;
            }
        }

        /// <summary>
        /// Switches the controls that must not be used during a load or a recording. recordButton
        /// is not in the set, so it stays usable for stopping a recording.
        /// </summary>
        private void SetControlsEnabled(bool enabled)
        {
            presetList.Enabled = enabled;
            loadFileButton.Enabled = enabled;
            createVoiceButton.Enabled = enabled;
            playTargetButton.Enabled = enabled;
            playSourceButton.Enabled = enabled;
            adjustPanel.Enabled = enabled;
        }

        /// <summary>
        /// Displays the selected ComparePreset. A preset with no cached sound is first pulled from
        /// its pack and loaded asynchronously. Otherwise the cached target is shown, and the source
        /// side shows either the stored recording with its saved pitch, timbre and strength, or an
        /// empty track that asks for a recording.
        /// </summary>
        private void ShowSelectedPreset()
        {
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                descriptionLabel.Text = preset.YY;
                // No cached track yet: the pack bytes are written to a new temp file, which is
                // decoded on a worker thread. The early return leaves the target display and the
                // spectrum refresh to HandleLoadComplete.
                if (preset.SoundDataCache == null)
                {
                    byte[] soundBytes = ComparePresetStore.Instance.GetPackFile(preset.SY);
                    string tempFile = Path.GetTempFileName();
                    using (FileStream stream = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
                    {
                        stream.Write(soundBytes, 0, soundBytes.Length);
                        stream.Flush();
                        stream.Close();
                    }
                    if (File.Exists(tempFile))
                    {
                        // Marks the load as belonging to this preset, so HandleLoadComplete
                        // attaches the result to it instead of creating a new entry.
                        isLoadingPreset = true;
                        StartLoading(tempFile);
                    }
                    sourceWaveform.LoadTrack(null, false);
                    sourceWaveform.EmptyTrackText = preset.Phrase;
                    // The blinking record button invites a recording. The defaults are no pitch
                    // shift, no timbre shift and 100 percent strength.
                    recordBlinkTimer.Start();
                    pitchInput.Value = decimal.Zero;
                    timbreInput.Value = decimal.Zero;
                    strengthInput.Value = new decimal(100);
                    createVoiceButton.Visible = false;
                    matchButton.Visible = false;
                    return;
                }
                // Cached path: soundData switches to this preset's track, so target playback uses
                // its file.
                soundData = preset.SoundDataCache;
                targetWaveform.LoadTrack(preset.TargetItem, false);
                if (preset.SourceItem != null)
                {
                    sourceWaveform.EmptyTrackText = preset.Phrase;
                    // recordedFile follows the preset, so play, render and test all use this
                    // preset's recording.
                    recordedFile = preset.SourceItem.VoiceFile;
                    sourceWaveform.LoadTrack(preset.SourceItem, false);
                    pitchInput.Value = Convert.ToDecimal(preset.PitchShift);
                    timbreInput.Value = Convert.ToDecimal(preset.TimbreShift);
                    strengthInput.Value = Convert.ToDecimal(preset.TimbreStrength);
                    createVoiceButton.Visible = true;
                    matchButton.Visible = true;
                    // Gold text marks settings changed by hand since the last MatchVoice run; gray
                    // means they still hold its result.
                    if (preset.DirtyFlag)
                    {
                        matchButton.ForeColor = Color.LightGoldenrodYellow;
                    }
                    else
                    {
                        matchButton.ForeColor = Color.Gray;
                    }
                    // The blinking stops and the button returns to its idle colors because a
                    // recording already exists.
                    recordBlinkTimer.Stop();
                    recordButton.BackColor = Color.FromArgb(20, 20, 20);
                    recordButton.ForeColor = Color.Silver;
                }
                else
                {
                    sourceWaveform.LoadTrack(null, false);
                    sourceWaveform.EmptyTrackText = preset.Phrase;
                    recordBlinkTimer.Start();
                    pitchInput.Value = decimal.Zero;
                    timbreInput.Value = decimal.Zero;
                    strengthInput.Value = new decimal(100);
                    createVoiceButton.Visible = false;
                    matchButton.Visible = false;
                }
                // Open spectrum windows are refreshed so they follow the newly selected preset.
                UpdateSourceSpectrumWindow();
                UpdateTargetSpectrumWindow();
            }
        }

        /// <summary>
        /// Lets the user pick an audio file as a new target. The checks run in order: size under
        /// 52920000 bytes, a format the decoder supports, then a file name no preset's target
        /// already uses. Each failure shows its own message and loads nothing.
        /// </summary>
        private void HandleLoadFileClick(object sender, EventArgs e)
        {
            StopPlayback();
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                isLoadingPreset = false;
                string fileName = openFileDialog.FileName;
                long maxFileSize = 52920000;
                FileInfo fileInfo = new FileInfo(fileName);
                if (fileInfo.Length < maxFileSize)
                {
                    if (AudioDecoder.IsSupported(fileName))
                    {
                        if (!IsTargetNameTaken(fileName))
                        {
                            StartLoading(fileName);
                            // The controls stay disabled until HandleLoadComplete, or the error
                            // path in LoadSoundData, enables them again.
                            SetControlsEnabled(false);
                        }
                        else
                        {
                            MessageBoxForm nameTakenMessage = new MessageBoxForm(MorphVOXPro.MyResources.NAME_TAKEN_TITLE, string.Format(MorphVOXPro.MyResources.NAME_ADDED_ALREADY, fileInfo.Name), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                            nameTakenMessage.ShowDialog(this);
                        }
                    }
                    else
                    {
                        MessageBoxForm fileTypeMessage = new MessageBoxForm(MorphVOXPro.MyResources.FILETYPE_ERROR_TITLE, MorphVOXPro.MyResources.FILETYPE_ERROR_TEXT, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                        fileTypeMessage.ShowDialog(this);
                    }
                }
                else
                {
                    MessageBoxForm tooLargeMessage = new MessageBoxForm(MorphVOXPro.MyResources.FILE_TOO_LARGE_TITLE, MorphVOXPro.MyResources.FILE_TOO_LARGE_TEXT, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                    tooLargeMessage.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Compares the file name without its directory against each preset's TargetItem name,
        /// case-insensitively through ToLower, so Voice.WAV and a target named voice.wav count as
        /// taken. Presets without a target are skipped.
        /// </summary>
        private bool IsTargetNameTaken(string fileName)
        {
            bool taken = false;
            FileInfo fileInfo = new FileInfo(fileName);
            foreach (ComparePreset preset in presetList.YY)
            {
                if (preset.TargetItem != null)
                {
                    if (preset.TargetItem.Name.ToLower() == fileInfo.Name.ToLower())
                    {
                        taken = true;
                        break;
                    }
                }
            }
            return taken;
        }

        /// <summary>
        /// Records the file as the current load and decodes it on a new thread. A later call
        /// replaces loadingFile, so an earlier thread's result is dropped when that thread
        /// finishes.
        /// </summary>
        private void StartLoading(string fileName)
        {
            loadingFile = fileName;
            loadThread = new Thread(LoadSoundData);
            loadThread.Start(loadingFile);
        }

        /// <summary>
        /// Only the most recently started load is applied. An exception while loading is shown to
        /// the user and the controls are enabled again.
        /// </summary>
        private void LoadSoundData(object state)
        {
            // Runs on the worker thread: builds the track, converts it, then hands the result to
            // the UI thread.
            try
            {
                string fileName = (string)state;
                AudioTrack track = new AudioTrack(fileName);
                bool stopped = false;
                // The conversion blocks this thread, and its result, success or failure, is passed
                // on to HandleLoadComplete.
                ConversionResult result = AudioFileConverter.Instance.Convert(track, -1.0, out stopped, 1);
                // Invoke waits for the UI thread, and the comparison below runs there, where
                // StartLoading writes loadingFile. The check and the assignments therefore cannot
                // interleave with a new load.
                Invoke(new MethodInvoker(delegate
                {
                    if (fileName == loadingFile)
                    {
                        soundData = track;
                        HandleLoadComplete(result);
                    }
                }));
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                try
                {
                    // BeginInvoke throws if the control has no window handle, for example after it
                    // is disposed. That exception is swallowed, so the worker thread ends without
                    // an unhandled error.
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        MessageBoxForm errorMessage = new MessageBoxForm(MorphVOXPro.MyResources.FILE_LOAD_ERROR_TITLE, string.Format(MorphVOXPro.MyResources.FILE_LOAD_ERROR_TEXT, message), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                        errorMessage.ShowDialog(this);
                        SetControlsEnabled(true);
                    }));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finishes a target load on the UI thread. On success it creates or reuses a preset,
        /// analyses the decoded temp file under a modal progress dialog, loads the target waveform,
        /// clears the source side and resets the adjustments. On failure it shows the converter's
        /// message. The controls are enabled again in both cases.
        /// </summary>
        private void HandleLoadComplete(ConversionResult result)
        {
            // Re-enters itself through Invoke when called off the UI thread.
            if (InvokeRequired)
            {
                Delegate callback = new LoadCompleteHandler(HandleLoadComplete);
                Invoke(callback, new object[] { result });
                return;
            }
            if (result.Success)
            {
                FileInfo fileInfo = new FileInfo(loadingFile);
                // The analysed file is the track's decoded temp file in the preferences temp
                // folder, not the file the user picked.
                string tempFile = Path.Combine(AppPreferences.Instance.TempFolder, soundData.TempFile);
                // A user-chosen file becomes a new preset, which is appended and selected. A
                // preset load already has its entry selected.
                if (!isLoadingPreset)
                {
                    ComparePreset newPreset = new ComparePreset();
                    newPreset.Title = fileInfo.Name;
                    newPreset.SoundDataCache = soundData;
                    presetList.YY.Add(newPreset);
                    presetList.SelectedIndex = presetList.YY.Count - 1;
                    descriptionLabel.Text = string.Empty;
                }
                ComparePreset preset = presetList.SY as ComparePreset;
                if (preset != null)
                {
                    preset.SoundDataCache = soundData;
                }
                // AddVoice registers the temp file under the preset's display text, and the
                // analysis task fills in the sample it returns.
                preset.TargetItem = voiceAnalyzer.AddVoice(preset.ToString(), tempFile);
                VoiceAnalysisTask analysis = new VoiceAnalysisTask(preset.TargetItem);
                ProgressDialog progressDialog = new ProgressDialog(MorphVOXPro.MyResources.PROCESSING_VOICE_AUDIO, MorphVOXPro.MyResources.PROCESSING_AUDIO, false, analysis)
                {
                    StartPosition = FormStartPosition.CenterParent
                };
                // ShowDialog is modal, so the waveform load and the frequency check below see the
                // finished analysis.
                progressDialog.ShowDialog(this);
                targetWaveform.LoadTrack(preset.TargetItem, false);
                // A fundamental frequency that is NaN or outside 50 to 500 counts as no usable
                // voice. For example, 30 and 620 both bring up the not-found text.
                if (double.IsNaN(preset.TargetItem.FundamentalFrequency) || (preset.TargetItem.FundamentalFrequency < 50.0 || preset.TargetItem.FundamentalFrequency > 500.0))
                {
                    targetWaveform.EmptyTrackText = MorphVOXPro.MyResources.NO_VOICE_INFORMATION_FOUND;
                }
                sourceWaveform.LoadTrack(null, false);
                // A user file has no phrase to prompt with, so the source text is cleared and
                // rendering stays hidden until a recording is matched.
                if (!isLoadingPreset)
                {
                    sourceWaveform.EmptyTrackText = string.Empty;
                    createVoiceButton.Visible = false;
                }
                UpdateTargetSpectrumWindow();
                UpdateSourceSpectrumWindow();
                recordBlinkTimer.Start();
                pitchInput.Value = decimal.Zero;
                timbreInput.Value = decimal.Zero;
                strengthInput.Value = new decimal(100);
            }
            else
            {
                MessageBoxForm errorMessage = new MessageBoxForm(MorphVOXPro.MyResources.FILE_LOAD_ERROR_TITLE, string.Format(MorphVOXPro.MyResources.FILE_LOAD_ERROR_TEXT, result.ErrorMessage), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                errorMessage.ShowDialog(this);
            }
            SetControlsEnabled(true);
        }

        private void HandleMatchClick(object sender, EventArgs e)
        {
            MatchVoice();
        }

        /// <summary>
        /// Derives the pitch and timbre that bring the recording toward the target. Pitch is the
        /// octave distance log2(target/source) of the two fundamental frequencies, clamped to
        /// -2..2: 220 over 110 gives 1.0, 150 over 100 about 0.585, and 880 over 110 gives 3, which
        /// is clamped to 2. Timbre comes from TimbreCalculator, run under a modal progress dialog.
        /// The preset's dirty mark is cleared first.
        /// </summary>
        private void MatchVoice()
        {
            ComparePreset preset = presetList.SY as ComparePreset;
            preset.DirtyFlag = false;
            matchButton.ForeColor = Color.Gray;
            double sourceFrequency = 0;
            if (preset.SourceItem != null)
            {
                sourceFrequency = preset.SourceItem.FundamentalFrequency;
            }
            double targetFrequency = 0;
            if (preset.TargetItem != null)
            {
                targetFrequency = preset.TargetItem.FundamentalFrequency;
            }
            // A missing sample or a frequency that is not positive (NaN included) leaves pitch and
            // timbre unchanged and shows the not-found text on the source track.
            if (targetFrequency > 0 && sourceFrequency > 0)
            {
                double ratio = targetFrequency / sourceFrequency;
                float octaves = Convert.ToSingle(Math.Log(ratio, 2.0));
                pitchInput.Value = (decimal)(Math.Max(-2.0f, Math.Min(2.0f, octaves)));
                // TimbreCalculator receives the preset itself along with the current rate, bit
                // depth and channel count.
                TimbreCalculator timbreMatch = new TimbreCalculator(preset, (int)(sampleRate), bitsPerSample, channels);
                TimbreWorker matchTask = new TimbreWorker(timbreMatch);
                ProgressDialog progressDialog = new ProgressDialog(MorphVOXPro.MyResources.PROCESSING_VOICE_AUDIO, MorphVOXPro.MyResources.PROCESSING_AUDIO, false, matchTask)
                {
                    StartPosition = FormStartPosition.CenterParent
                };
                progressDialog.ShowDialog(this);
                timbreInput.Value = Convert.ToDecimal(timbreMatch.TimbreResult);
                // Create-voice is offered only after a successful match.
                SetControlsEnabled(true);
                createVoiceButton.Visible = true;
                return;
            }
            sourceWaveform.EmptyTrackText = MorphVOXPro.MyResources.NO_VOICE_INFORMATION_FOUND;
            SetControlsEnabled(true);
        }

        /// <summary>
        /// Toggles target playback. If the target is idle and its file exists, any source playback
        /// is ended first so only one clip plays. Otherwise, when it is already playing or the file
        /// is missing, keepPlaying is cleared, the splice stopped and the stop path run.
        /// </summary>
        private void HandlePlayTargetClick(object sender, EventArgs e)
        {
            string targetFile = Path.Combine(AppPreferences.Instance.TempFolder, soundData.TempFile);
            if (!isPlayingTarget)
            {
                if (File.Exists(targetFile))
                {
                    if (isPlayingSource)
                    {
                        keepPlaying = false;
                        JY.Instance.StopSplice();
                        HandleSourcePlaybackEnded();
                    }
                    PlayTarget(targetFile);
                    return;
                }
            }
            keepPlaying = false;
            JY.Instance.StopSplice();
            HandleTargetPlaybackEnded();
        }

        /// <summary>
        /// Starts or restarts target playback over the span selected in targetWaveform.
        /// HandleTargetPlaybackEnded also calls it to loop; keepPlaying is then already true, and
        /// the cursor, history and timer keep running.
        /// </summary>
        private void PlayTarget(string fileName)
        {
            playTargetButton.ShowSecondaryImage();
            JY.Instance.SetSpliceMode(true);
            // The target plays with bypass on. The recording in PlaySource plays with bypass off
            // and with the current pitch and timbre sent.
            JY.Instance.SetBypass(true);
            JY.Instance.StopSplice();
            if (AppPreferences.Instance.UnvoicedParser)
            {
                audioEngine.HY(AppPreferences.Instance.DuplexOn, AppPreferences.Instance.PlaybackDeviceDS);
            }
            JY.Instance.LoadSplice(fileName, targetPlaybackEnded);
            JY.Instance.KY(1f);
            // Selection ratios become byte offsets into this file, rounded up to a sample boundary
            // and clamped to the file length. Example with 16-bit samples and a 100000-byte file:
            // a start ratio of 0.33333 gives 33333, which rounds up to 33334.
            FileInfo fileInfo = new FileInfo(fileName);
            playbackLength = fileInfo.Length;
            long start = AlignToBlock((long)(targetWaveform.StartRatio * playbackLength));
            if (start < 0L)
            {
                start = 0L;
            }
            long stop = AlignToBlock((long)(targetWaveform.EndRatio * playbackLength));
            if (stop > playbackLength)
            {
                stop = playbackLength;
            }
            // An empty selection, where both ends land on the same offset, plays the whole file
            // instead.
            if (start == stop)
            {
                start = 0L;
                stop = playbackLength;
            }
            JY.Instance.SetSpliceSpan(start, stop);
            JY.Instance.SS();
            isPlayingTarget = true;
            // Only a fresh start resets the position history, cursor and timer. A loop restart
            // keeps them, so the cursor carries on.
            if (!keepPlaying)
            {
                positionHistory = new List<long>();
                keepPlaying = true;
                playbackStart = DateTime.Now + new TimeSpan(0, 0, 0, 0, 300);
                targetWaveform.SetCursorPosition(0.0);
                targetPlaybackTimer.Start();
            }
        }

        /// <summary>
        /// Rounds a byte offset up to the next multiple of the sample size taken from the BitDepth
        /// preference. With 16 bits the size is 2, so 1001 becomes 1002 and 1000 stays; with 8 bits
        /// the size is 1 and every offset is already aligned.
        /// </summary>
        private long AlignToBlock(long position)
        {
            int blockSize = AppPreferences.Instance.BitDepth / 8;
            if (position % blockSize != 0L)
            {
                position += blockSize - position % blockSize;
            }
            return position;
        }

        /// <summary>
        /// Moves the target cursor using a reading delayed by 20 ticks.
        /// </summary>
        private void HandleTargetPlaybackTick(object sender, EventArgs e)
        {
            long position = JY.Instance.SplicePosition();
            double progress = GetSmoothedPosition(position, 20);
            targetWaveform.SetCursorPosition(progress);
            // Stored after GetSmoothedPosition, so the next call compares against this tick's
            // reading.
            lastPosition = position;
        }

        /// <summary>
        /// Turns raw splice positions into a cursor fraction that lags by delay readings and hides
        /// stalls. Each reading is appended, and the method returns 0 until more than delay
        /// readings exist. When a reading rises above lastPosition after a run of equal readings,
        /// the run is rewritten as evenly spaced values, so the cursor glides instead of stopping
        /// and jumping. The oldest entry is then removed and divided by playbackLength.
        /// </summary>
        private double GetSmoothedPosition(long position, int delay)
        {
            double progress = 0.0;
            positionHistory.Add(position);
            if (positionHistory.Count > delay)
            {
                // Example: readings 700, 1000, 1000, 1000, then 1600, with lastPosition 1000. The
                // walk back counts the three 1000s (repeats 3), the step is 600/3 = 200, and the
                // last two 1000s become 1200 and 1400, giving 1000, 1200, 1400, 1600.
                if (position > lastPosition)
                {
                    long advance = position - lastPosition;
                    int index = positionHistory.Count - 2;
                    int repeats = 0;
                    long previous = positionHistory[index];
                    // The index > 0 test keeps the walk inside the list.
                    while (previous == lastPosition && index > 0)
                    {
                        index--;
                        repeats++;
                        previous = positionHistory[index];
                    }
                    // A single repeated reading is left alone; only runs of two or more are spread
                    // out.
                    if (repeats > 1)
                    {
                        double step = Convert.ToDouble(advance) / repeats;
                        double estimate = lastPosition + step;
                        index += 2;
                        int count = 1;
                        while (count < repeats && index < positionHistory.Count)
                        {
                            positionHistory[index] = Convert.ToInt64(Math.Round(estimate));
                            estimate += step;
                            index++;
                            count++;
                        }
                    }
                    lastPosition = position;
                }
                // The returned value is the reading taken delay ticks earlier, as a fraction of
                // the file length. With a 200000-byte file, a reading of 50000 shows as 0.25.
                long delayedPosition = positionHistory[0];
                positionHistory.RemoveAt(0);
                progress = Convert.ToDouble(delayedPosition) / playbackLength;
            }
            return progress;
        }

        /// <summary>
        /// The engine calls this when the target splice ends, and the UI calls it directly. Off the
        /// UI thread it re-enters through Invoke. On the UI thread, keepPlaying set restarts the
        /// target file, which loops it, and keepPlaying cleared stops the target display.
        /// </summary>
        private void HandleTargetPlaybackEnded()
        {
            if (InvokeRequired)
            {
                Delegate callback = new SoundDoneHandler(HandleTargetPlaybackEnded);
                Invoke(callback, new object[0]);
            }
            else
            {
                if (keepPlaying)
                {
                    string targetFile = Path.Combine(AppPreferences.Instance.TempFolder, soundData.TempFile);
                    PlayTarget(targetFile);
                }
                else
                {
                    StopTargetPlayback();
                }
            }
        }

        /// <summary>
        /// Resets the target's UI state: the cursor goes to -1, outside the 0..1 range used while
        /// playing, the timer stops and the button image is restored. The splice itself keeps
        /// running; callers stop it separately.
        /// </summary>
        private void StopTargetPlayback()
        {
            targetWaveform.SetCursorPosition(-1.0);
            targetPlaybackTimer.Stop();
            isPlayingTarget = false;
            playTargetButton.ShowPrimaryImage();
        }

        /// <summary>
        /// Alternates between green with white text and the idle dark and silver look, keyed on the
        /// current ForeColor. Any ForeColor other than silver switches to silver.
        /// </summary>
        private void HandleRecordBlinkTick(object sender, EventArgs e)
        {
            if (recordButton.ForeColor == Color.Silver)
            {
                recordButton.BackColor = Color.Green;
                recordButton.ForeColor = Color.White;
            }
            else
            {
                recordButton.BackColor = Color.FromArgb(20, 20, 20);
                recordButton.ForeColor = Color.Silver;
            }
        }

        /// <summary>
        /// Starts a recording when recordTimer is off and stops one otherwise. Starting stops the
        /// blinking and any playback, disables the other controls, clears queued samples, starts
        /// the live waveform and begins capture into a new temp file. The device used depends on
        /// useNamedInputDevice.
        /// </summary>
        private void HandleRecordClick(object sender, EventArgs e)
        {
            if (!recordTimer.Enabled)
            {
                recordBlinkTimer.Stop();
                recordButton.BackColor = Color.FromArgb(20, 20, 20);
                recordButton.ForeColor = Color.Red;
                SetControlsEnabled(false);
                recordButton.ShowSecondaryImage();
                StopPlayback();
                EventHub.Instance.RaiseXN(this, false, 1);
                // Capture settings: shift 1 with zero timbre, envelope and listen delay, and the
                // threshold, echo cancel, noise reduction and hum options taken from preferences.
                HS effect = new HS();
                effect.Shift = 1f;
                effect.FrameSize = 0;
                effect.Stft = 0;
                effect.Timbre = 0f;
                effect.Envelope = 0f;
                effect.ListenDelay = 0f;
                effect.MorphThreshold = AppPreferences.Instance.UnvoicedThreshold;
                effect.EchoCancel = true;
                effect.NoiseReduction = AppPreferences.Instance.BackgroundThresholdVolume;
                effect.NoiseReductionOn = AppPreferences.Instance.BackgroundCancellation;
                effect.HumOn = AppPreferences.Instance.Huminator;
                audioEngine.ClearEffects();
                audioEngine.UY();
                // Each recording gets a new temp file, and the previous recordedFile path is
                // replaced.
                recordedFile = Path.GetTempFileName();
                pendingWaveforms.Clear();
                sourceWaveform.StartLive();
                // recordBuffer and its handler go to the engine; HandleRecordBuffer later copies
                // out of this same array.
                audioEngine.MY(recordBuffer, recordBuffer.Length, recordBufferReady);
                if (useNamedInputDevice)
                {
                    audioEngine.MY(recordedFile, inputDeviceName, effect, 30, false, sampleRate, bitsPerSample, 1, inputDeviceOption);
                }
                else
                {
                    audioEngine.MY(recordedFile, inputDeviceId, effect, 30, false, sampleRate, bitsPerSample, 1);
                }
                // The counter restarts at 0. recordTimer both drives the cutoff and, through
                // Enabled, marks that a recording is running.
                recordElapsed = 0;
                recordTimer.Interval = RecordTimerInterval;
                recordTimer.Enabled = true;
                recordTimer.Start();
                recordButton.Text = MorphVOXPro.MyResources.STOP;
                return;
            }
            StopRecording();
        }

        /// <summary>
        /// Copies the first length bytes out of recordBuffer into a new array, so queued samples do
        /// not share the array the engine writes into. It then converts them to mono samples and
        /// queues them for the record timer to draw.
        /// </summary>
        private void HandleRecordBuffer(int length)
        {
            byte[] data = new byte[length];
            Array.Copy(recordBuffer, data, length);
            double[] samples = AudioTools.BytesToDoubles(data, 1);
            pendingWaveforms.Enqueue(samples);
        }

        /// <summary>
        /// On each tick, stops the recording once the limit is passed. Otherwise it updates the
        /// level meter and draws every queued sample block. The level is scaled by 32000 for the
        /// meter, so 0.5 shows as 16000.
        /// </summary>
        private void HandleRecordTick(object sender, EventArgs e)
        {
            recordElapsed += RecordTimerInterval;
            if (recordElapsed > MaxRecordMilliseconds)
            {
                StopRecording();
                return;
            }
            float level = audioEngine.MY();
            levelMeter.Level = level * 32000f;
            levelMeter.Peak = level * 32000f;
            while (pendingWaveforms.Count > 0)
            {
                double[] samples = pendingWaveforms.Dequeue();
                sourceWaveform.AddLiveSamples(samples, samples.Length);
            }
        }

        /// <summary>
        /// Ends a recording and analyses it, but only when recordTimer is enabled; this lets preset
        /// changes and hiding call it unconditionally. Once capture stops, the file is registered
        /// under a fixed key plus the preset title and stored as the preset's SourceItem. It is
        /// then analysed under a modal dialog, shown, and matched at once through MatchVoice.
        /// </summary>
        private void StopRecording()
        {
            if (recordTimer.Enabled)
            {
                sourceWaveform.StopLive();
                recordTimer.Enabled = false;
                audioEngine.StopRecording();
                levelMeter.Level = 0f;
                levelMeter.Peak = 0f;
                recordButton.Text = MorphVOXPro.MyResources.RECORD;
                recordButton.ShowPrimaryImage();
                recordButton.ForeColor = Color.Silver;
                audioEngine.BY();
                EventHub.Instance.RaiseXN(this, true, 1);
                JY.Instance.SetSpliceMode(true);
                ComparePreset preset = presetList.SY as ComparePreset;
                VoiceSample recording = voiceAnalyzer.AddVoice(SJ.MY(66670) + preset.Title, recordedFile);
                preset.SourceItem = recording;
                VoiceAnalysisTask analysis = new VoiceAnalysisTask(recording);
                new ProgressDialog(MorphVOXPro.MyResources.PROCESSING_VOICE_AUDIO, MorphVOXPro.MyResources.PROCESSING_AUDIO, false, analysis)
                {
                    StartPosition = FormStartPosition.CenterParent
                }.ShowDialog(this);
                sourceWaveform.LoadTrack(preset.SourceItem, true);
                sourceWaveform.EmptyTrackText = preset.Phrase;
                UpdateSourceSpectrumWindow();
                matchButton.Visible = true;
                MatchVoice();
            }
        }

        /// <summary>
        /// Toggles playback of the recording. It needs a selected preset with a SourceItem and an
        /// existing recordedFile. Starting ends a playing target first; a click while the recording
        /// plays clears keepPlaying and runs the stop path.
        /// </summary>
        private void HandlePlaySourceClick(object sender, EventArgs e)
        {
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                if (preset.SourceItem != null)
                {
                    if (File.Exists(recordedFile))
                    {
                        if (!isPlayingSource)
                        {
                            if (isPlayingTarget)
                            {
                                keepPlaying = false;
                                JY.Instance.StopSplice();
                                HandleTargetPlaybackEnded();
                            }
                            PlaySource();
                        }
                        else
                        {
                            keepPlaying = false;
                            JY.Instance.StopSplice();
                            HandleSourcePlaybackEnded();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts or restarts playback of the recording with the current settings applied. Pitch
        /// goes out as the factor 2^octaves, so 0.5 octave gives about 1.414 and -1 gives 0.5.
        /// Timbre shift is halved when non-negative and sent unchanged when negative, and the
        /// strength percent becomes a fraction, 100 giving 1.0. The span, clamping, empty-selection
        /// and loop rules match PlayTarget.
        /// </summary>
        private void PlaySource()
        {
            playSourceButton.ShowSecondaryImage();
            JY.Instance.StopSplice();
            if (AppPreferences.Instance.UnvoicedParser)
            {
                audioEngine.HY(AppPreferences.Instance.DuplexOn, AppPreferences.Instance.PlaybackDeviceDS);
            }
            JY.Instance.SetSpliceMode(true);
            JY.Instance.SetBypass(false);
            audioEngine.UY();
            float pitchOctaves = (float)pitchInput.Value;
            float pitchFactor = Convert.ToSingle(Math.Pow(2.0, pitchOctaves));
            EventHub.Instance.RaiseDN(this, pitchFactor);
            float timbreShift = (float)timbreInput.Value;
            if (timbreInput.Value >= decimal.Zero)
            {
                timbreShift = (float)timbreInput.Value / 2f;
            }
            float timbreStrength = (float)strengthInput.Value / 100f;
            EventHub.Instance.RaiseQN(this, timbreShift, timbreStrength);
            JY.Instance.LoadSplice(recordedFile, sourcePlaybackEnded);
            JY.Instance.KY(1f);
            FileInfo fileInfo = new FileInfo(recordedFile);
            playbackLength = fileInfo.Length;
            long start = AlignToBlock((long)(sourceWaveform.StartRatio * playbackLength));
            if (start < 0L)
            {
                start = 0L;
            }
            long stop = AlignToBlock((long)(sourceWaveform.EndRatio * playbackLength));
            if (stop > playbackLength)
            {
                stop = playbackLength;
            }
            if (start == stop)
            {
                start = 0L;
                stop = playbackLength;
            }
            JY.Instance.SetSpliceSpan(start, stop);
            JY.Instance.SS();
            isPlayingSource = true;
            if (!keepPlaying)
            {
                keepPlaying = true;
                positionHistory = new List<long>();
                sourceWaveform.SetCursorPosition(0.0);
                playbackStart = DateTime.Now;
                sourcePlaybackTimer.Start();
            }
        }

        /// <summary>
        /// Same as the target tick, but with a 40-reading delay.
        /// </summary>
        private void HandleSourcePlaybackTick(object sender, EventArgs e)
        {
            long position = JY.Instance.SplicePosition();
            double progress = GetSmoothedPosition(position, 40);
            sourceWaveform.SetCursorPosition(progress);
            lastPosition = position;
        }

        /// <summary>
        /// Source counterpart of HandleTargetPlaybackEnded: loops through PlaySource while
        /// keepPlaying is set, and otherwise stops the source display.
        /// </summary>
        private void HandleSourcePlaybackEnded()
        {
            if (InvokeRequired)
            {
                Delegate callback = new SoundDoneHandler(HandleSourcePlaybackEnded);
                Invoke(callback, new object[0]);
            }
            else
            {
                if (keepPlaying)
                {
                    PlaySource();
                }
                else
                {
                    StopSourcePlayback();
                }
            }
        }

        /// <summary>
        /// Source counterpart of StopTargetPlayback; it likewise leaves the splice running.
        /// </summary>
        private void StopSourcePlayback()
        {
            sourceWaveform.SetCursorPosition(-1.0);
            sourcePlaybackTimer.Stop();
            isPlayingSource = false;
            playSourceButton.ShowPrimaryImage();
        }

        /// <summary>
        /// Slider units are hundredths of an octave, so 150 becomes 1.50. Only a focused slider
        /// writes back, so the slider update made by HandlePitchValueChanged does not loop back
        /// into the box.
        /// </summary>
        private void HandlePitchSliderChanged(object sender, int value)
        {
            if (pitchSlider.Focused)
            {
                pitchInput.Value = (decimal)value / 100;
            }
        }

        /// <summary>
        /// Keeps the slider, the preset and live playback in step with the pitch box. The preset
        /// stores the value only once it has a recording. Only a change made through a focused box
        /// or slider marks it dirty, so values set by MatchVoice or ShowSelectedPreset leave the
        /// match button gray. While the recording plays, the new factor is sent at once.
        /// </summary>
        private void HandlePitchValueChanged(object sender, EventArgs e)
        {
            pitchSlider.Value = (int)(pitchInput.Value * 100);
            float pitchOctaves = (float)pitchInput.Value;
            float pitchFactor = Convert.ToSingle(Math.Pow(2.0, pitchOctaves));
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                if (preset.SourceItem != null)
                {
                    preset.PitchShift = Convert.ToSingle(pitchInput.Value);
                }
            }
            if (pitchInput.Focused || pitchSlider.Focused)
            {
                preset.DirtyFlag = true;
                matchButton.ForeColor = Color.LightGoldenrodYellow;
            }
            if (isPlayingSource)
            {
                EventHub.Instance.RaiseDN(this, pitchFactor);
            }
        }

        /// <summary>
        /// The timbre slider also counts hundredths, so -35 becomes -0.35.
        /// </summary>
        private void HandleTimbreSliderChanged(object sender, int value)
        {
            if (timbreSlider.Focused)
            {
                timbreInput.Value = (decimal)value / 100;
            }
        }

        /// <summary>
        /// Works like the pitch handler, but stores timbre shift and strength together. The shift
        /// sent to playback follows the same halving rule as PlaySource: 0.6 is sent as 0.3, and
        /// -0.6 as -0.6.
        /// </summary>
        private void HandleTimbreValueChanged(object sender, EventArgs e)
        {
            timbreSlider.Value = (int)(timbreInput.Value * 100);
            float timbreShift = (float)timbreInput.Value;
            if (timbreInput.Value >= decimal.Zero)
            {
                timbreShift = (float)timbreInput.Value / 2f;
            }
            float timbreStrength = (float)strengthInput.Value / 100f;
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                if (preset.SourceItem != null)
                {
                    preset.TimbreShift = Convert.ToSingle(timbreInput.Value);
                    preset.TimbreStrength = Convert.ToSingle(strengthInput.Value);
                }
            }
            if (timbreInput.Focused || timbreSlider.Focused)
            {
                preset.DirtyFlag = true;
                matchButton.ForeColor = Color.LightGoldenrodYellow;
            }
            if (isPlayingSource)
            {
                EventHub.Instance.RaiseQN(this, timbreShift, timbreStrength);
            }
        }

        /// <summary>
        /// The strength slider maps one to one onto the percent value.
        /// </summary>
        private void HandleStrengthSliderChanged(object sender, int value)
        {
            if (strengthSlider.Focused)
            {
                strengthInput.Value = value;
            }
        }

        /// <summary>
        /// Follows the same storage, dirty and live-update rules as the timbre handler, driven by
        /// the strength box.
        /// </summary>
        private void HandleStrengthValueChanged(object sender, EventArgs e)
        {
            float timbreShift = (float)timbreInput.Value;
            if (timbreInput.Value >= decimal.Zero)
            {
                timbreShift = (float)timbreInput.Value / 2f;
            }
            float timbreStrength = (float)strengthInput.Value / 100f;
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null && preset.SourceItem != null)
            {
                preset.TimbreShift = Convert.ToSingle(timbreInput.Value);
                preset.TimbreStrength = Convert.ToSingle(strengthInput.Value);
            }
            if (strengthInput.Focused || strengthSlider.Focused)
            {
                preset.DirtyFlag = true;
                matchButton.ForeColor = Color.LightGoldenrodYellow;
            }
            if (isPlayingSource)
            {
                EventHub.Instance.RaiseQN(this, timbreShift, timbreStrength);
            }
        }

        /// <summary>
        /// Only marshals the call to the UI thread; once there, it does nothing with the progress.
        /// </summary>
        private void HandleAnalysisProgress(VoiceSample item, string status, int progress)
        {
            if (InvokeRequired)
            {
                Delegate callback = new WorkItemProgressHandler(HandleAnalysisProgress);
                Invoke(callback, new object[] { item, status, progress });
            }
        }

        /// <summary>
        /// Same pattern as HandleAnalysisProgress, for status messages.
        /// </summary>
        private void HandleAnalysisStatus(VoiceSample item, string status)
        {
            if (InvokeRequired)
            {
                Delegate callback = new WorkItemErrorHandler(HandleAnalysisStatus);
                Invoke(callback, new object[] { item, status });
            }
        }

        /// <summary>
        /// On the UI thread, looks up two samples by fixed keys. When both fundamental frequencies
        /// are positive, it sets the pitch box to the clamped octave distance, as MatchVoice does.
        /// </summary>
        private void HandleAnalysisComplete(VoiceSample item)
        {
            if (InvokeRequired)
            {
                Delegate callback = new WorkItemHandler(HandleAnalysisComplete);
                Invoke(callback, new object[] { item });
                return;
            }
            double sourceFrequency = 0.0;
            VoiceSample source = voiceAnalyzer.FindVoice(SJ.MY(66670));
            if (source != null)
            {
                sourceFrequency = source.FundamentalFrequency;
            }
            double targetFrequency = 0.0;
            VoiceSample target = voiceAnalyzer.FindVoice(SJ.MY(66689));
            if (target != null)
            {
                targetFrequency = target.FundamentalFrequency;
            }
            if (targetFrequency > 0.0 && sourceFrequency > 0.0)
            {
                float octaves = Convert.ToSingle(Math.Log(targetFrequency / sourceFrequency, 2.0));
                pitchInput.Value = (decimal)(Math.Max(-2.0f, Math.Min(2.0f, octaves)));
            }
        }

        /// <summary>
        /// Opens a pitch graph for the recording's analysis. FrequencyValues, MagnitudeValues,
        /// HarmonicLoadValues and the peak areas are passed in that order. Data is added only when
        /// FrequencyValues is non-null, and without a recording nothing is shown.
        /// </summary>
        private void HandleShowSourceDetailsClick(object sender, EventArgs e)
        {
            PitchGraphForm detailsWindow = new PitchGraphForm();
            VoiceSample source = (presetList.SY as ComparePreset).SourceItem;
            if (source != null)
            {
                double[] magnitudes = source.FrequencyValues;
                double[] frequencies = source.MagnitudeValues;
                int[] peaks = source.HarmonicLoadValues;
                double maximumMagnitude = source.MaximumMagnitude;
                detailsWindow.MaximumMagnitude = maximumMagnitude;
                if (magnitudes != null)
                {
                    detailsWindow.AddValues(magnitudes, frequencies, peaks, source.PeakAreaList.ToArray());
                }
                detailsWindow.Show(this);
                detailsWindow.RefreshGraph();
            }
        }

        /// <summary>
        /// Target counterpart of HandleShowSourceDetailsClick.
        /// </summary>
        private void HandleShowTargetDetailsClick(object sender, EventArgs e)
        {
            PitchGraphForm detailsWindow = new PitchGraphForm();
            VoiceSample target = (presetList.SY as ComparePreset).TargetItem;
            if (target != null)
            {
                double[] magnitudes = target.FrequencyValues;
                double[] frequencies = target.MagnitudeValues;
                int[] peaks = target.HarmonicLoadValues;
                double maximumMagnitude = target.MaximumMagnitude;
                detailsWindow.MaximumMagnitude = maximumMagnitude;
                if (magnitudes != null)
                {
                    detailsWindow.AddValues(magnitudes, frequencies, peaks, target.PeakAreaList.ToArray());
                }
                detailsWindow.Show(this);
                detailsWindow.RefreshGraph();
            }
        }

        /// <summary>
        /// Opens or refreshes the spectrogram of the recording. A new window goes at the right edge
        /// of sourceWaveform, level with its top, through the form's client and screen coordinates;
        /// an existing window that is not disposed is refreshed instead. Without a recording, an
        /// empty FftAnalysis(0, 0, 0.0) is shown under the same title.
        /// </summary>
        private void HandleShowSourceSpectrumClick(object sender, EventArgs e)
        {
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                Form parentForm = sourceWaveform.FindForm();
                Point clientLocation = parentForm.PointToClient(sourceWaveform.Parent.PointToScreen(sourceWaveform.Location));
                clientLocation.Offset(sourceWaveform.Width, 0);
                Point screenLocation = parentForm.PointToScreen(clientLocation);
                if (preset.SourceItem != null)
                {
                    VoiceSample source = preset.SourceItem;
                    FftAnalysis spectrum = source.FFT2DHolder;
                    spectrum.Name = MorphVOXPro.MyResources.YOUR_VOICE + SJ.MY(10722) + preset.Title;
                    if (sourceSpectrumWindow == null || (sourceSpectrumWindow != null && sourceSpectrumWindow.IsDisposed))
                    {
                        sourceSpectrumWindow = new SpectrogramForm(spectrum, source.PeakAreaList.ToArray());
                        sourceSpectrumWindow.Location = screenLocation;
                        sourceSpectrumWindow.Show(this);
                        return;
                    }
                    UpdateSourceSpectrumWindow();
                    return;
                }
                else
                {
                    FftAnalysis emptySpectrum = new FftAnalysis(0, 0, 0.0);
                    emptySpectrum.Name = MorphVOXPro.MyResources.YOUR_VOICE + SJ.MY(10722) + preset.Title;
                    if (sourceSpectrumWindow == null || sourceSpectrumWindow.IsDisposed)
                    {
                        sourceSpectrumWindow = new SpectrogramForm(emptySpectrum, null);
                        sourceSpectrumWindow.Location = screenLocation;
                        sourceSpectrumWindow.Show(this);
                        return;
                    }
                    UpdateSourceSpectrumWindow();
                }
            }
        }

        /// <summary>
        /// Refreshes an open source spectrogram for the selected preset, and brings it to the front
        /// when there is a recording. It does nothing when the window was never opened or has been
        /// closed, since closing a shown form disposes it.
        /// </summary>
        private void UpdateSourceSpectrumWindow()
        {
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                if (sourceSpectrumWindow != null)
                {
                    if (!sourceSpectrumWindow.IsDisposed)
                    {
                        if (preset.SourceItem != null)
                        {
                            FftAnalysis spectrum = preset.SourceItem.FFT2DHolder;
                            spectrum.Name = MorphVOXPro.MyResources.YOUR_VOICE + SJ.MY(10722) + preset.Title;
                            sourceSpectrumWindow.SetData(spectrum, preset.SourceItem.PeakAreaList.ToArray());
                            sourceSpectrumWindow.BringToFront();
                            return;
                        }
                        FftAnalysis emptySpectrum = new FftAnalysis(0, 0, 0.0);
                        emptySpectrum.Name = MorphVOXPro.MyResources.YOUR_VOICE + SJ.MY(10722) + preset.Title;
                        sourceSpectrumWindow.SetData(emptySpectrum, null);
                    }
                }
            }
        }

        /// <summary>
        /// Windows that are already disposed are not closed again.
        /// </summary>
        private void CloseSourceSpectrumWindow()
        {
            if (sourceSpectrumWindow != null)
            {
                if (!sourceSpectrumWindow.IsDisposed)
                {
                    sourceSpectrumWindow.Close();
                }
            }
        }

        /// <summary>
        /// Target counterpart of the source spectrogram click. The new window sits at the
        /// waveform's right edge with its bottom 16 pixels below the waveform's bottom, and nothing
        /// opens when there is no target.
        /// </summary>
        private void HandleShowTargetSpectrumClick(object sender, EventArgs e)
        {
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                if (preset.TargetItem != null)
                {
                    VoiceSample target = preset.TargetItem;
                    FftAnalysis spectrum = target.FFT2DHolder;
                    spectrum.Name = MorphVOXPro.MyResources.TARGET_VOICE + SJ.MY(10722) + preset.Title;
                    if (targetSpectrumWindow == null || (targetSpectrumWindow != null && targetSpectrumWindow.IsDisposed))
                    {
                        targetSpectrumWindow = new SpectrogramForm(spectrum, target.PeakAreaList.ToArray());
                        Form parentForm = targetWaveform.FindForm();
                        Point clientLocation = parentForm.PointToClient(targetWaveform.Parent.PointToScreen(targetWaveform.Location));
                        clientLocation.Offset(targetWaveform.Width, targetWaveform.Height - targetSpectrumWindow.Height + 16);
                        Point screenLocation = parentForm.PointToScreen(clientLocation);
                        targetSpectrumWindow.Location = screenLocation;
                        targetSpectrumWindow.Show(this);
                        return;
                    }
                    UpdateTargetSpectrumWindow();
                }
            }
        }

        /// <summary>
        /// Same as UpdateSourceSpectrumWindow, for the target window.
        /// </summary>
        private void UpdateTargetSpectrumWindow()
        {
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                if (targetSpectrumWindow != null)
                {
                    if (!targetSpectrumWindow.IsDisposed)
                    {
                        if (preset.TargetItem != null)
                        {
                            FftAnalysis spectrum = preset.TargetItem.FFT2DHolder;
                            spectrum.Name = MorphVOXPro.MyResources.TARGET_VOICE + SJ.MY(10722) + preset.Title;
                            targetSpectrumWindow.SetData(spectrum, preset.TargetItem.PeakAreaList.ToArray());
                            targetSpectrumWindow.BringToFront();
                            return;
                        }
                        FftAnalysis emptySpectrum = new FftAnalysis(0, 0, 0.0);
                        emptySpectrum.Name = MorphVOXPro.MyResources.TARGET_VOICE + SJ.MY(10722) + preset.Title;
                        targetSpectrumWindow.SetData(emptySpectrum, null);
                    }
                }
            }
        }

        private void CloseTargetSpectrumWindow()
        {
            if (targetSpectrumWindow != null)
            {
                if (!targetSpectrumWindow.IsDisposed)
                {
                    targetSpectrumWindow.Close();
                }
            }
        }

        /// <summary>
        /// Opens a new spectrogram window, with no position set, on each call, marshalling to the
        /// UI thread first.
        /// </summary>
        private void ShowSpectrum(FftAnalysis spectrum)
        {
            if (InvokeRequired)
            {
                Delegate callback = new ShowSpectrumHandler(ShowSpectrum);
                Invoke(callback, new object[] { spectrum });
            }
            else
            {
                SpectrogramForm spectrumWindow = new SpectrogramForm(spectrum, null);
                spectrumWindow.Show(this);
            }
        }

        /// <summary>
        /// Scores how far apart two spectra are over a range of frames: each bin is divided by its
        /// own spectrum's maximum, and the absolute differences are summed. Example: bins 2 and 4
        /// against 1 and 2, with maxima 4 and 2, both normalise to 0.5 and 1, so the sum is 0. The
        /// result is also 0 when either maximum is not positive, either range is empty, or the
        /// frame counts or first-frame bin counts differ.
        /// </summary>
        private double CompareSpectra(FftAnalysis first, FftAnalysis second, int start, int count)
        {
            double difference = 0.0;
            double firstMaximum = first.MaxMagnitude;
            double secondMaximum = second.MaxMagnitude;
            if (firstMaximum > 0.0 && secondMaximum > 0.0)
            {
                List<double[]> firstFrames = first.GetScaledData(start, count);
                List<double[]> secondFrames = second.GetScaledData(start, count);
                if (firstFrames.Count > 0)
                {
                    if (secondFrames.Count > 0)
                    {
                        if (firstFrames.Count == secondFrames.Count)
                        {
                            if (firstFrames[0].Length == secondFrames[0].Length)
                            {
                                for (int frame = 0; frame < firstFrames.Count; frame++)
                                {
                                    double[] firstFrame = firstFrames[frame];
                                    double[] secondFrame = secondFrames[frame];
                                    for (int bin = 0; bin < firstFrame.Length; bin++)
                                    {
                                        double firstValue = firstFrame[bin] / firstMaximum;
                                        double secondValue = secondFrame[bin] / secondMaximum;
                                        double binDifference = Math.Abs(firstValue - secondValue);
                                        difference += binDifference;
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
        /// Plays a preview of the recording with only its voiced parts shifted. Two probes first
        /// measure how much later shifted processing places sound than unshifted processing. The
        /// recording is then split by its analysed peak areas into voiced and unvoiced copies with
        /// 2048-sample fades, processed separately, realigned by that delay and summed. The three
        /// results appear as spectrograms, and the mix is sent to the output device.
        /// </summary>
        private void HandleTestClick(object sender, EventArgs e)
        {
            float pitchOctaves = (float)pitchInput.Value;
            float pitchFactor = Convert.ToSingle(Math.Pow(2.0, pitchOctaves));
            float timbreShift = (float)timbreInput.Value;
            if (timbreInput.Value >= decimal.Zero)
            {
                timbreShift = (float)timbreInput.Value / 2f;
            }
            float timbreStrength = (float)strengthInput.Value / 100f;
            // Each probe is zero except for its first two bytes, which are 64; after processing,
            // the results are read back from the same arrays.
            byte[] shiftedProbe = new byte[44100];
            shiftedProbe[0] = 64;
            shiftedProbe[1] = 64;
            byte[] plainProbe = new byte[44100];
            plainProbe[0] = 64;
            plainProbe[1] = 64;
            HS effect = AudioTools.CreateMorphParameters(pitchFactor, timbreShift, timbreStrength);
            voiceProcessor.Process(shiftedProbe, shiftedProbe.Length, effect, (int)sampleRate, bitsPerSample, channels);
            voiceProcessor.Flush();
            voiceProcessor.Reset();
            effect = AudioTools.CreateMorphParameters(1f, 0f, timbreStrength);
            voiceProcessor.Process(plainProbe, plainProbe.Length, effect, (int)sampleRate, bitsPerSample, channels);
            voiceProcessor.Flush();
            voiceProcessor.Reset();
            // The first non-zero byte of each processed probe marks where its output begins.
            int shiftedStart = 0;
            for (int i = 0; i < shiftedProbe.Length; i++)
            {
                if (shiftedProbe[i] != 0)
                {
                    shiftedStart = i;
                    break;
                }
            }
            int plainStart = 0;
            for (int i = 0; i < plainProbe.Length; i++)
            {
                if (plainProbe[i] != 0)
                {
                    plainStart = i;
                    break;
                }
            }
            // Halves the byte distance to get samples, since the code counts two bytes per sample.
            // A first non-zero byte at 5000 in the shifted probe and at 1000 in the plain one
            // gives 2000.
            int offset = (shiftedStart - plainStart) / 2;
            byte[] recording = File.ReadAllBytes(recordedFile);
            int fadeLength = 2048;
            double[] samples = AudioTools.BytesToDoubles(recording, 1);
            double[] voicedSamples = new double[samples.Length];
            double[] unvoicedSamples = new double[voicedSamples.Length];
            // The recording's analysis is looked up by a fixed key; its peak areas mark the voiced
            // regions.
            VoiceSample source = voiceAnalyzer.FindVoice(SJ.MY(66670));
            if (source.PeakAreaList.Count > 0)
            {
                List<PeakArea> gaps = new List<PeakArea>();
                int lastStop = 0;
                // For each peak area, the gap since the previous area is saved as an unvoiced area
                // in frame units of 2048. The peak's byte range, halved to samples and started
                // 1024 samples early, is copied into voicedSamples with a fade-in at the start and
                // a fade-out after the stop.
                foreach (PeakArea peak in source.PeakAreaList)
                {
                    if (peak.MaxAreaStartIndex > lastStop)
                    {
                        PeakArea gap = new PeakArea();
                        gap.MaxAreaStartIndex = lastStop;
                        gap.MaxAreaStopIndex = peak.MaxAreaStartIndex - 1;
                        gap.MaxAreaFileStartIndex = gap.MaxAreaStartIndex * 2048;
                        gap.MaxAreaFileStopIndex = gap.MaxAreaStopIndex * 2048 + 2048;
                        gaps.Add(gap);
                    }
                    // Example: a peak with a file start of 8192 and a file stop of 16384 covers
                    // samples 3072 (4096 minus 1024) to 8192.
                    int start = (int)(peak.MaxAreaFileStartIndex / 2L) - 1024;
                    if (start < 0)
                    {
                        start = 0;
                    }
                    int stop = (int)(peak.MaxAreaFileStopIndex / 2L);
                    for (int i = 0; i < fadeLength; i++)
                    {
                        double fadeIn = i / (double)fadeLength;
                        int fadeInIndex = start + i;
                        if (fadeInIndex >= 0)
                        {
                            voicedSamples[fadeInIndex] = samples[fadeInIndex] * fadeIn;
                        }
                        double fadeOut = (fadeLength - i) / (double)fadeLength;
                        int fadeOutIndex = stop + i;
                        if (fadeOutIndex < voicedSamples.Length)
                        {
                            voicedSamples[fadeOutIndex] = samples[fadeOutIndex] * fadeOut;
                        }
                    }
                    for (int i = start + fadeLength; i < stop && i < samples.Length; i++)
                    {
                        voicedSamples[i] = samples[i];
                    }
                    lastStop = peak.MaxAreaStopIndex;
                }
                // A final open-ended gap runs from the last peak to the end. Its stop is
                // int.MaxValue, so the length checks below end it at the array length.
                PeakArea lastGap = new PeakArea();
                lastGap.MaxAreaStartIndex = lastStop;
                lastGap.MaxAreaStopIndex = int.MaxValue;
                lastGap.MaxAreaFileStartIndex = lastGap.MaxAreaStartIndex * 2048;
                lastGap.MaxAreaFileStopIndex = 2147483647L;
                gaps.Add(lastGap);
                // Gaps are copied into unvoicedSamples the same way, except that the fade-out ends
                // at the stop instead of starting there.
                foreach (PeakArea area in gaps)
                {
                    int start = (int)(area.MaxAreaFileStartIndex / 2L) - 1024;
                    if (start < 0)
                    {
                        start = 0;
                    }
                    int stop = (int)(area.MaxAreaFileStopIndex / 2L);
                    for (int i = 0; i < fadeLength; i++)
                    {
                        double fadeIn = i / (double)fadeLength;
                        int fadeInIndex = start + i;
                        if (fadeInIndex >= 0 && fadeInIndex < unvoicedSamples.Length)
                        {
                            unvoicedSamples[fadeInIndex] = samples[fadeInIndex] * fadeIn;
                        }
                        double fadeOut = (fadeLength - i) / (double)fadeLength;
                        int fadeOutIndex = stop - fadeLength + i;
                        if (fadeOutIndex < voicedSamples.Length && fadeOutIndex >= 0 && fadeOutIndex < unvoicedSamples.Length)
                        {
                            unvoicedSamples[fadeOutIndex] = samples[fadeOutIndex] * fadeOut;
                        }
                    }
                    for (int i = start + fadeLength; i < stop - fadeLength && i < voicedSamples.Length; i++)
                    {
                        unvoicedSamples[i] = samples[i];
                    }
                }
                // Converted back to bytes at two per sample before processing. Voiced parts get
                // pitch and timbre; unvoiced parts get only the strength, with no shift.
                byte[] voicedBytes = new byte[voicedSamples.Length * 2];
                byte[] unvoicedBytes = new byte[unvoicedSamples.Length * 2];
                double[] secondChannel = null;
                AudioTools.JoinChannels(ref voicedSamples, ref secondChannel, 1, ref voicedBytes);
                AudioTools.JoinChannels(ref unvoicedSamples, ref secondChannel, 1, ref unvoicedBytes);
                effect = AudioTools.CreateMorphParameters(pitchFactor, timbreShift, timbreStrength);
                voiceProcessor.Process(voicedBytes, voicedBytes.Length, effect, (int)sampleRate, bitsPerSample, channels);
                voiceProcessor.Flush();
                voiceProcessor.Reset();
                effect = AudioTools.CreateMorphParameters(1f, 0f, timbreStrength);
                voiceProcessor.Process(unvoicedBytes, unvoicedBytes.Length, effect, (int)sampleRate, bitsPerSample, channels);
                voiceProcessor.Flush();
                voiceProcessor.Reset();
                double[] processedVoiced = AudioTools.BytesToDoubles(voicedBytes, 1);
                double[] processedUnvoiced = AudioTools.BytesToDoubles(unvoicedBytes, 1);
                // For a non-negative offset, the voiced stream is read offset samples ahead so
                // both streams line up, and the last offset slots stay zero.
                int mixedLength = Math.Min(processedVoiced.Length, processedUnvoiced.Length);
                double[] mixed = new double[mixedLength];
                for (int i = 0; i < mixedLength; i++)
                {
                    if (offset >= 0)
                    {
                        int shiftedIndex = i + offset;
                        if (shiftedIndex < mixedLength)
                        {
                            mixed[i] = processedVoiced[shiftedIndex] + processedUnvoiced[i];
                        }
                    }
                    else
                    {
                        int plainIndex = i + offset;
                        if (plainIndex < mixedLength)
                        {
                            mixed[i] = processedVoiced[i] + processedUnvoiced[plainIndex];
                        }
                    }
                }
                byte[] mixedBytes = new byte[mixed.Length * 2];
                AudioTools.JoinChannels(ref mixed, ref secondChannel, 1, ref mixedBytes);
                // Three spectrograms, named from fixed keys, open through ShowSpectrum before the
                // mix is played.
                FftAnalysis voicedSpectrum = FftAnalysis.FromAudio(voicedBytes, 0);
                voicedSpectrum.Name = SJ.MY(66712);
                ShowSpectrum(voicedSpectrum);
                FftAnalysis unvoicedSpectrum = FftAnalysis.FromAudio(unvoicedBytes, 0);
                unvoicedSpectrum.Name = SJ.MY(66725);
                ShowSpectrum(unvoicedSpectrum);
                FftAnalysis mixedSpectrum = FftAnalysis.FromAudio(mixedBytes, 0);
                mixedSpectrum.Name = SJ.MY(66742);
                ShowSpectrum(mixedSpectrum);
                audioEngine.MY(outputDeviceName, mixedBytes, 1.0, AppPreferences.Instance.UseWAS);
            }
        }

        /// <summary>
        /// Renders the recording with the current settings and hands the result to the host. Pitch,
        /// timbre and strength use the same conversions as PlaySource, and an empty phrase is
        /// replaced by a stock resource text. The render runs under a modal progress dialog, and
        /// its TempFile is stored in the settings before they are passed to host.MY.
        /// </summary>
        private void HandleCreateVoiceClick(object sender, EventArgs e)
        {
            ComparePreset preset = presetList.SY as ComparePreset;
            if (preset != null)
            {
                if (preset.SourceItem != null)
                {
                    StopPlayback();
                    float pitchOctaves = (float)pitchInput.Value;
                    float pitchFactor = Convert.ToSingle(Math.Pow(2.0, pitchOctaves));
                    float timbreShift = (float)timbreInput.Value;
                    if (timbreInput.Value >= decimal.Zero)
                    {
                        timbreShift = (float)timbreInput.Value / 2f;
                    }
                    float timbreStrength = (float)strengthInput.Value / 100f;
                    ZalriDor.MorphVOXPro.RenderSettings voiceSettings = new ZalriDor.MorphVOXPro.RenderSettings();
                    voiceSettings.Pitch = pitchFactor;
                    voiceSettings.TimbreShift = timbreShift;
                    voiceSettings.TimbreStrength = timbreStrength;
                    voiceSettings.Phrase = preset.Phrase;
                    if (voiceSettings.Phrase == string.Empty)
                    {
                        voiceSettings.Phrase = MorphVOXPro.MyResources.WHATEVER;
                    }
                    ZalriDor.MorphVOXPro.RenderProcess renderTask = new ZalriDor.MorphVOXPro.RenderProcess(this, voiceSettings);
                    new ProgressDialog(MorphVOXPro.MyResources.PROCESSING_VOICE_AUDIO, MorphVOXPro.MyResources.PROCESSING_AUDIO, false, renderTask)
                    {
                        StartPosition = FormStartPosition.CenterParent
                    }.ShowDialog(this);
                    voiceSettings.RecordedFile = renderTask.TempFile;
                    host.MY(voiceSettings);
                }
            }
        }

        /// <summary>
        /// Applies the given pitch factor, timbre shift and strength to the whole of recordedFile
        /// and writes the result to a new temp file, returning its path. The file is read whole,
        /// processed, and the same array is written out. It uses the page's shared voiceProcessor,
        /// which is flushed and reset after the call, as at every other call site.
        /// </summary>
        public string YY(ZalriDor.MorphVOXPro.RenderSettings settings)
        {
            string outputFile = string.Empty;
            byte[] audio = File.ReadAllBytes(recordedFile);
            HS effect = AudioTools.CreateMorphParameters(settings.Pitch, settings.TimbreShift, settings.TimbreStrength);
            voiceProcessor.Process(audio, audio.Length, effect, (int)sampleRate, bitsPerSample, channels);
            voiceProcessor.Flush();
            voiceProcessor.Reset();
            outputFile = Path.GetTempFileName();
            using (FileStream stream = new FileStream(outputFile, FileMode.Create, FileAccess.Write))
            {
                stream.Write(audio, 0, audio.Length);
                stream.Flush();
                stream.Close();
            }
            return outputFile;
        }

        /// <summary>
        /// Stops the splice and resets both players' UI state and the loop flag. It runs before
        /// loading a file, recording, rendering and changing presets.
        /// </summary>
        private void StopPlayback()
        {
            JY.Instance.StopSplice();
            StopTargetPlayback();
            StopSourcePlayback();
            keepPlaying = false;
        }

        /// <summary>
        /// Disposes the designer components only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Used to marshal HandleLoadComplete through Invoke.
        /// </summary>
        private delegate void LoadCompleteHandler(ConversionResult result);


        /// <summary>
        /// Used to marshal ShowSpectrum through Invoke.
        /// </summary>
        private delegate void ShowSpectrumHandler(FftAnalysis fftHolder);
    }
}
