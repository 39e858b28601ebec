/*
 * Runs a wizard that collects an alias, an optional picture and a recorded phrase for a new voice,
 * and lets the user record and replay a short test clip. Record and play clicks toggle. A first
 * click starts the engine and a timer. A second click, or the timer reaching its limit, calls
 * StopRecording or StopPlayback, which branch on the shared recording and playing flags to reset
 * the matching controls. Engine, MorphSettings and Effects must be set before any record or play
 * click, because those paths use them directly. Callers read Alias, ImageFile and RecordedFile
 * after the wizard ends, and the temporary recordings are deleted when the form is disposed.
 */
#region References
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Forms;
#endregion

namespace A
{
    public partial class NewVoiceWizard : Form
    {
        private JY engine;
        /// <summary>
        /// Path of the phrase recording. It is taken from the constructor's voice when one is
        /// given, is empty until a recording exists, and is deleted on dispose.
        /// </summary>
        private string phraseFile;
        /// <summary>
        /// Path of the scratch test recording. It is empty until the first test recording and is
        /// replaced by a fresh temporary file each time a test recording starts.
        /// </summary>
        private string testFile;
        /// <summary>
        /// Chosen picture path. It is null when none was chosen or when the chosen file could not
        /// be loaded.
        /// </summary>
        private string imageFile;
        /// <summary>
        /// Recording limits in seconds, passed to the engine. RecordTimerElapsed enforces the same
        /// limits as the literals 5000 and 10000 milliseconds, so those must change together with
        /// these.
        /// </summary>
        private const int TestSeconds = 5;
        private const int PhraseSeconds = 10;
        /// <summary>
        /// Record timer tick in milliseconds; each tick adds this amount to elapsed.
        /// </summary>
        private const int TimerInterval = 250;
        /// <summary>
        /// Only one of recordingPhrase and recordingTest can be set at a time, because each record
        /// click is ignored while the other kind of recording runs.
        /// </summary>
        private bool recordingPhrase;
        private bool recordingTest;
        private bool playingTest;
        private bool playingPhrase;
        private int savedSetting;
        /// <summary>
        /// Milliseconds since the current recording started, counted in TimerInterval steps by
        /// RecordTimerElapsed and reset to 0 when a recording starts.
        /// </summary>
        private int elapsed;
        private HS morphSettings;
        private WC effects;
        /// <summary>
        /// Tells RemoveEffects whether ApplyEffects was called for the recording being stopped.
        /// RecordTestClick sets it and StopRecording clears it.
        /// </summary>
        private bool effectsApplied;
        private Wizard wizard;
        private WizardPage introPage;
        private WizardPage aliasPage;
        private WizardPage phrasePage;
        private WizardPage finishPage;
        private PictureBox pictureBox1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private PictureBox pictureBox2;
        private Label label5;
        private Label label6;
        private PictureBox pictureBox3;
        private GroupBox groupBox1;
        private Label label7;
        private TextBox aliasTextBox;
        private GroupBox groupBox2;
        private Label label8;
        private Button browseButton;
        private OpenFileDialog imageFileDialog;
        private Label label9;
        private PictureBox pictureBox4;
        private Label label10;
        private Label label11;
        private Label phraseLabel;
        private Label label12;
        private Label label13;
        private Button playButton;
        private Button recordButton;
        private System.Timers.Timer recordTimer;
        private System.Timers.Timer playTimer;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label17;
        private LevelMeterControl levelMeter;
        private GroupBox groupBox3;
        private PictureBox aliasPicture;
        private IContainer components;

        /// <summary>
        /// A non-null voice preloads its recorded file and phrase, so Play works at once and Record
        /// offers to record again. Without one, no phrase exists until the user records.
        /// </summary>
        public NewVoiceWizard(ZalriDor.MorphVOXPro.RenderSettings voice = null)
        {
            this.InitializeComponent();
            this.testFile = "";
            if (voice != null)
            {
                this.phraseFile = voice.RecordedFile;
                this.phraseLabel.Text = voice.Phrase;
                this.recordButton.Text = MorphVOXPro.MyResources.RECORD_AGAIN;
                this.playButton.Enabled = true;
            }
            else
            {
                this.phraseFile = string.Empty;
            }
            this.recordingTest = false;
            this.recordingPhrase = false;
            this.playingPhrase = false;
            this.playingTest = false;
            this.savedSetting = AppPreferences.Instance.MorphThreshold;
            // The alias picture starts as the bundled default image, the same one LoadImage falls
            // back to.
            Stream manifestResourceStream = typeof(NewVoiceWizard).Assembly.GetManifestResourceStream(SJ.MY(61428));
            this.aliasPicture.Image = new Bitmap(manifestResourceStream);
        }


        protected override void Dispose(bool disposing)
        {
            // This also deletes the phrase recording, including one handed in through the
            // constructor's voice, so callers must copy RecordedFile before the form is disposed.
            this.DeleteTempFiles();
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        public string ImageFile
        {
            get { return this.imageFile; }
        }


        /// <summary>
        /// Returned exactly as typed; it is checked only by ValidateAlias during page changes.
        /// </summary>
        public string Alias
        {
            get { return this.aliasTextBox.Text; }
        }

        public string Comment
        {
            get { return ""; }
        }


        public string RecordedFile
        {
            get
            {
                // Reading this first calls StopRecording, which stops the record timer and the
                // engine and removes applied effects, even when nothing is recording.
                this.StopRecording();
                return this.phraseFile;
            }
        }

        public string PhraseFile
        {
            get { return this.RecordedFile; }
        }


        /// <summary>
        /// Write-only; must be set before the form is used for recording or playback.
        /// </summary>
        public JY Engine
        {
            set { this.engine = value; }
        }


        public HS MorphSettings
        {
            set { this.morphSettings = value; }
        }


        public WC Effects
        {
            set { this.effects = value; }
        }


        /// <summary>
        /// Any failure is swallowed. If deleting the phrase file throws, the test file is left in
        /// place. A null path throws on Length and ends the method the same way.
        /// </summary>
        public void DeleteTempFiles()
        {
            try
            {
                if (this.phraseFile.Length > 0)
                {
                    File.Delete(this.phraseFile);
                }
                if (this.testFile.Length > 0)
                {
                    File.Delete(this.testFile);
                }
            }
            catch
            {
            }
        }


        private void BrowseImageClick(object sender, EventArgs e)
        {

            // Starts in the last folder used, and remembers the new folder even if the image later
            // fails to load.
            this.imageFileDialog.InitialDirectory = AppPreferences.Instance.LastImageFindFolder;
            if (DialogResult.OK == this.imageFileDialog.ShowDialog(this))
            {
                AppPreferences.Instance.LastImageFindFolder = Path.GetDirectoryName(this.imageFileDialog.FileName);
                this.imageFile = this.imageFileDialog.FileName;
                this.LoadImage(this.imageFile);
            }
        }


        /// <summary>
        /// An unreadable or non-image file falls back to the bundled default picture instead of
        /// throwing, and is not kept as the voice's picture.
        /// </summary>
        private void LoadImage(string fileName)
        {
            try
            {
                // The copy keeps the picture box independent of the image loaded from the file,
                // which is then released.
                using (Image loaded = Image.FromFile(fileName))
                {
                    this.aliasPicture.Image = new Bitmap(loaded);
                }
            }
            catch
            {
                this.imageFile = null;
                Stream manifestResourceStream = typeof(NewVoiceWizard).Assembly.GetManifestResourceStream(SJ.MY(61428));
                this.aliasPicture.Image = new Bitmap(manifestResourceStream);
            }
        }

        /// <summary>
        /// Toggles a test recording of TestSeconds through the current morph settings and is
        /// ignored while a phrase recording runs. Unlike the phrase, the test clip uses the sample
        /// rate, bit depth and channel count from preferences.
        /// </summary>
        private void RecordTestClick(object sender, EventArgs e)
        {
            if (!this.recordingPhrase)
            {
                if (this.recordingTest)
                {
                    this.StopRecording();
                }
                else
                {
                    // Each run replaces the previous test file; Path.GetTempFileName creates a new
                    // empty file to record into.
                    if (this.testFile.Length > 0)
                    {
                        File.Delete(this.testFile);
                    }
                    this.testFile = Path.GetTempFileName();
                    // Turns echo cancelling on and sets no listen delay on the settings used for
                    // this recording, whatever the user's morph settings hold.
                    HS hsc = this.morphSettings.MY();
                    hsc.EchoCancel = true;
                    hsc.ListenDelay = 0f;
                    float sampleRate = (float)AppPreferences.Instance.SampleRate;
                    int bits = AppPreferences.Instance.BitDepth;
                    int audioChannels = AppPreferences.Instance.Channels;
                    this.elapsed = 0;
                    // The DirectShow path takes its own device and the UseWAS flag; both branches
                    // limit the engine to TestSeconds.
                    if (AppPreferences.Instance.UseDirectShow)
                    {
                        this.engine.MY(this.testFile, AppPreferences.Instance.RecordDeviceDS, hsc, TestSeconds, false, sampleRate, bits, audioChannels, AppPreferences.Instance.UseWAS);
                    }
                    else
                    {
                        this.engine.MY(this.testFile, AppPreferences.Instance.RecordDevice, hsc, TestSeconds, false, sampleRate, bits, audioChannels);
                    }
                    this.recordingTest = true;
                    // Effects are applied after the engine starts recording, and effectsApplied is
                    // set so StopRecording knows to remove them.
                    this.ApplyEffects();
                    this.effectsApplied = true;
                    // The timer ticks every 250 ms until RecordTimerElapsed or a second click
                    // stops it.
                    this.recordTimer.Interval = TimerInterval;
                    this.recordTimer.AutoReset = true;
                    this.recordTimer.Enabled = true;
                    this.recordTimer.Start();
                }
            }
        }


        /// <summary>
        /// Shared by both recording kinds and by RecordedFile. It always stops the timer, effects
        /// and engine, then resets only the state of whichever recording was running. A test
        /// recording just clears its flag; a phrase recording also restores the Record caption,
        /// re-enables Play and zeroes the level meter.
        /// </summary>
        private void StopRecording()
        {
            this.recordTimer.Stop();
            this.RemoveEffects();
            this.effectsApplied = false;
            this.engine.StopRecording();
            if (this.recordingTest)
            {
                this.recordingTest = false;
            }
            else
            {
                if (this.recordingPhrase)
                {
                    this.recordButton.Text = MorphVOXPro.MyResources.RECORD;
                    this.playButton.Enabled = true;
                    this.recordingPhrase = false;
                    this.levelMeter.Level = 0f;
                    this.levelMeter.Peak = 0f;
                }
            }
        }


        /// <summary>
        /// Playback counterpart of StopRecording. The timer and engine are stopped in every case,
        /// and only phrase playback restores the Play caption.
        /// </summary>
        private void StopPlayback()
        {
            this.playTimer.Stop();
            this.playTimer.Enabled = false;
            this.engine.BY();
            if (this.playingTest)
            {
                this.playingTest = false;
            }
            else
            {
                if (this.playingPhrase)
                {
                    this.playButton.Text = MorphVOXPro.MyResources.PLAY;
                    this.playingPhrase = false;
                }
            }
        }


        /// <summary>
        /// Runs only when effects.MY and the audio engine preference are both on. The global effect
        /// values are passed to the engine first. Each entry of effects.acl is then passed under
        /// its PY value, and engine.RS() is called last.
        /// </summary>
        private void ApplyEffects()
        {
            if (this.effects.MY && AppPreferences.Instance.AudioEngineOn)
            {
                this.engine.MY(this.effects.acm, this.effects.aci);
                this.engine.CY(true);
                this.engine.RY(this.effects.YY);
                this.engine.EY(this.effects.ack);
                this.engine.HY(this.effects.acj);
                foreach (KeyValuePair<int, TO> keyValuePair in this.effects.acl)
                {
                    var to = keyValuePair.Value;
                    int count = to.PY;
                    bool flag2 = this.engine.YY(to.MY, to.YY, to.SY, count, to.chx, ref to.chy, ref to.chz);
                    this.engine.YY(count, to.cib);
                    this.engine.MY(count, to.cia);
                }
                this.engine.RS();
            }
        }


        /// <summary>
        /// Undoes ApplyEffects only when effectsApplied is set and effects.MY is still true.
        /// </summary>
        private void RemoveEffects()
        {
            if (this.effectsApplied && this.effects.MY)
            {
                this.engine.CY(false);
                this.engine.LS();
            }
        }


        /// <summary>
        /// Toggles playback of the test clip and does nothing until a test recording exists.
        /// </summary>
        private void PlayTestClick(object sender, EventArgs e)
        {
            if (this.testFile.Length > 0)
            {
                if (this.playingTest)
                {
                    this.StopPlayback();
                }
                else
                {
                    // When engine.SY is true, the clip goes to the engine at FXVolume. The method
                    // then returns before playingTest or the play timer is set, so no timer stops
                    // that playback.
                    if (this.engine.SY)
                    {
                        this.engine.MY(this.testFile, 0L, AppPreferences.Instance.FXVolume);
                        return;
                    }
                    else
                    {
                        // DirectShow playback needs the format set first, from the same preference
                        // values the test clip was recorded with.
                        if (AppPreferences.Instance.UseDirectShow)
                        {
                            this.engine.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
                            this.engine.MY(this.testFile, AppPreferences.Instance.PlaybackDeviceDS, 1.0, AppPreferences.Instance.Channels, AppPreferences.Instance.UseWAS);
                        }
                        else
                        {
                            this.engine.MY(this.testFile, this, AppPreferences.Instance.PlaybackDevice, 1.0, AppPreferences.Instance.Channels);
                        }
                    }
                    this.playingTest = true;
                    // Playback is cut after 5000 ms, matching the TestSeconds length of the clip.
                    this.playTimer.Interval = 5000.0;
                    this.playTimer.Enabled = true;
                    this.playTimer.Start();
                }
            }
        }


        /// <summary>
        /// Toggles the phrase recording and is ignored while a test recording runs. Play stays
        /// disabled and Record shows Stop until StopRecording restores them.
        /// </summary>
        private void RecordPhraseClick(object sender, EventArgs e)
        {
            if (!this.recordingTest)
            {
                if (this.recordingPhrase)
                {
                    this.StopRecording();
                }
                else
                {
                    if (this.phraseFile.Length > 0)
                    {
                        File.Delete(this.phraseFile);
                    }
                    this.phraseFile = Path.GetTempFileName();
                    this.recordButton.Text = MorphVOXPro.MyResources.STOP;
                    this.playButton.Enabled = false;
                    HS hsc = this.morphSettings.MY();
                    hsc.ListenDelay = 0f;
                    hsc.EchoCancel = true;
                    this.elapsed = 0;
                    if (AppPreferences.Instance.UseDirectShow)
                    {
                        // The phrase is always recorded at 44100 Hz, 16 bits and one channel, for
                        // at most PhraseSeconds, whatever the preferences say.
                        this.engine.MY(this.phraseFile, AppPreferences.Instance.RecordDeviceDS, hsc, PhraseSeconds, false, 44100f, 16, 1, AppPreferences.Instance.UseWAS);
                    }
                    else
                    {
                        this.engine.MY(this.phraseFile, AppPreferences.Instance.RecordDevice, hsc, PhraseSeconds, false, 44100f, 16, 1);
                    }
                    this.recordingPhrase = true;
                    this.ApplyEffects();
                    this.recordTimer.Interval = TimerInterval;
                    this.recordTimer.AutoReset = true;
                    this.recordTimer.Enabled = true;
                    this.recordTimer.Start();
                }
            }
        }


        /// <summary>
        /// Ends a recording once its limit is passed. With 250 ms ticks, elapsed reaches 5250 on
        /// the 21st tick of a test and 10250 on the 41st tick of a phrase. Other ticks feed the
        /// level meter, for phrase recordings only.
        /// </summary>
        private void RecordTimerElapsed(object sender, ElapsedEventArgs e)
        {
            this.elapsed += TimerInterval;
            if ((this.recordingTest && this.elapsed > 5000) || (this.recordingPhrase && this.elapsed > 10000))
            {
                this.recordTimer.Stop();
                this.StopRecording();
            }
            else
            {
                float num = this.engine.MY();
                if (!this.recordingTest)
                {
                    // The engine's level is scaled by 32000 for the meter, so 0.5 shows as 16000;
                    // level and peak get the same value.
                    this.levelMeter.Level = num * 32000f;
                    this.levelMeter.Peak = num * 32000f;
                }
            }
        }


        private void PlayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // StopPlayback stops this timer, so one tick ends the playback the timer was started
            // for.
            this.StopPlayback();
        }


        /// <summary>
        /// Works like PlayTestClick but for the phrase, with a 10000 ms cutoff and the Play button
        /// reading Stop while it plays.
        /// </summary>
        private void PlayPhraseClick(object sender, EventArgs e)
        {
            if (this.phraseFile.Length > 0)
            {
                if (this.playingPhrase)
                {
                    this.StopPlayback();
                }
                else
                {
                    if (this.engine.SY)
                    {
                        this.engine.MY(this.phraseFile, 0L, AppPreferences.Instance.FXVolume);
                        return;
                    }
                    else
                    {
                        if (AppPreferences.Instance.UseDirectShow)
                        {
                            this.engine.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
                            this.engine.MY(this.phraseFile, AppPreferences.Instance.PlaybackDeviceDS, 1.0, AppPreferences.Instance.Channels, AppPreferences.Instance.UseWAS);
                        }
                        else
                        {
                            this.engine.MY(this.phraseFile, this, AppPreferences.Instance.PlaybackDevice, 1.0, AppPreferences.Instance.Channels);
                        }
                    }
                    this.playingPhrase = true;
                    this.playButton.Text = MorphVOXPro.MyResources.STOP;
                    this.playTimer.Interval = 10000.0;
                    this.playTimer.Enabled = true;
                    this.playTimer.Start();
                }
            }
        }


        /// <summary>
        /// Checks, in order, that the alias is not empty, that no preset already uses it, and that
        /// every character is a letter, digit, space or hyphen. The first failure decides the
        /// message and the result. For example, "My Voice-2" passes, while "Bob_1" fails at '_',
        /// and that character is shown in the message. Messages appear only when showMessages is
        /// true.
        /// </summary>
        private bool ValidateAlias(bool showMessages)
        {
            bool result = true;
            if (this.aliasTextBox.Text.Length > 0)
            {
                if (PresetContainer.Instance.HasPreset(this.aliasTextBox.Text))
                {
                    if (showMessages)
                    {
                        MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.BADALIAS_TITLE, Environment.NewLine + Environment.NewLine), MorphVOXPro.MyResources.BADALIAS_TITLE_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    result = false;
                }
                else
                {
                    string text = this.aliasTextBox.Text;
                    int length = text.Length;
                    for (int i = 0; i < length; i++)
                    {
                        char c = text[i];
                        if (!char.IsLetterOrDigit(c) && ' ' != c && '-' != c)
                        {
                            if (showMessages)
                            {
                                MessageBox.Show(this, string.Format(MorphVOXPro.MyResources.ALIAS_BAD_CHARS_TEXT, Environment.NewLine + Environment.NewLine, c), MorphVOXPro.MyResources.ALIAS_BAD_CHARS_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            result = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (showMessages)
                {
                    MessageBoxForm.UN(this, MorphVOXPro.MyResources.ALIAS_BLANK, MorphVOXPro.MyResources.ALIAS_BAD_CHARS_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                result = false;
            }
            return result;
        }


        private void AliasPageValidating(object sender, CancelEventArgs e)
        {
        }


        private void PhrasePageValidating(object sender, CancelEventArgs e)
        {
        }


        private void AliasPageShown(object sender, EventArgs e)
        {
            this.aliasTextBox.Focus();
        }


        private void AliasTextChanged(object sender, EventArgs e)
        {
            // Only emptiness gates Next here; the full checks run in AliasPageNext.
            if (this.aliasTextBox.Text.Length > 0)
            {
                this.wizard.NextEnabled = true;
                return;
            }
            this.wizard.NextEnabled = false;
        }


        private void AliasPageEnter(object sender, EventArgs e)
        {
            // Applies the same rule as AliasTextChanged when the page is entered, so returning to
            // the page restores the matching Next state.
            if (this.aliasTextBox.Text.Length > 0)
            {
                this.wizard.NextEnabled = true;
                return;
            }
            this.wizard.NextEnabled = false;
        }


        private void FinishPageShown(object sender, EventArgs e)
        {
        }


        private void AliasPageNext(object sender, PageEventArgs e)
        {
            // Runs the full check, with messages, when the user moves forward from the alias page.
            bool flag = this.ValidateAlias(true);
            if (!flag)
            {
                // No next page: the wizard stays on the alias page.
                e.Page = null;
            }
        }


        private void ConfirmPageShown(object sender, EventArgs e)
        {
            // Checks again silently when this page appears and sends the user back to the alias
            // page if the alias fails, for example because it is empty.
            if (!this.ValidateAlias(false))
            {
                this.wizard.BackTo(this.aliasPage);
            }
        }


        private void FormHelpRequested(object sender, HelpEventArgs e)
        {
            ShellHelper.ShowVersionedMessage(this, SJ.MY(61311));
            // Marking the event handled keeps the default help handling from also running.
            e.Handled = true;
        }


        private void PhrasePageLeave(object sender, EventArgs e)
        {
            // Leaving the phrase page without a recording shows a notice and returns the user to
            // that page.
            if (this.phraseFile.Length == 0)
            {
                MessageBoxForm.UN(this, MorphVOXPro.MyResources.PHRASE_REQ, MorphVOXPro.MyResources.PHRASE_REQ_TITLE);
                this.wizard.BackTo(this.phrasePage);
            }
        }

    }
}
