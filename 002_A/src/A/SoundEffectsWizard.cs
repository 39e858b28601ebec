/*
 * Runs a multi-page wizard that builds a new custom sound effect pack or changes the sounds of an
 * existing one. Its event handlers move the wizard between pages with NextTo and BackTo, based on
 * the radio buttons, editMode and hasCustomPacks, and they enable Next only when the page has what
 * it needs. soundListBox is the working list of SoundEffect items that are added, edited, removed
 * and played. On the last step CreatePack converts the sounds on disk into temp files, writes the
 * pack to packFile through packWriter, and publishes the result in Pack and Changed.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace A
{
    /// <summary>
    /// Summary description for SoundEffectsWizard.
    /// </summary>
    public partial class SoundEffectsWizard : Form
    {
        /// <summary>
        /// Set by CheckCustomPacks when any pack in SfxManager.Instance.Sets has PackId -1; while
        /// it is false, SetNextPage and SetPreviousPage redirect to choosePage and introPage.
        /// </summary>
        bool hasCustomPacks = false;

        /// <summary>
        /// Created with a null argument in the constructor; only CreatePack uses it, to write the
        /// finished pack.
        /// </summary>
        SoundEffectPackFile packWriter;

        /// <summary>
        /// Full path of the pack file. For a new pack, BuildPackFileName builds it from the typed
        /// name; for an existing pack, it comes from editPack.GetFilePath(). It is cleared when
        /// CheckPackName rejects a duplicate name.
        /// </summary>
        string packFile;

        /// <summary>
        /// Keeps LoadPackSounds and CheckPackName from reloading the pack's effects over sounds the
        /// user has already added or removed; packComboBox_SelectedIndexChanged resets it.
        /// </summary>
        bool soundsLoaded;

        /// <summary>
        /// The pack passed to the editing constructor, or the pack currently selected in
        /// packComboBox.
        /// </summary>
        SoundEffectPack editPack;

        /// <summary>
        /// True only when the constructor that takes a pack was used; it locks the Back button and
        /// makes CheckPackName, not LoadPackSounds, load the sounds.
        /// </summary>
        bool editMode;

        /// <summary>
        /// Set through SoundCue by the form's owner; StopSound and playTimer_Tick skip it when it
        /// is null.
        /// </summary>
        JY soundCue;

        /// <summary>
        /// Tells listenButton_Click whether to stop or start, and tells playTimer_Tick whether to
        /// poll.
        /// </summary>
        bool playing;

        Wizard wizard;

        WizardPage introPage;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.PictureBox pictureBox1;

        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.Label label3;

        WizardPage soundsPage;

        WizardPage namePage;

        WizardPage summaryPage;

        WizardPage progressPage;

        private System.Windows.Forms.Label label4;

        private System.Windows.Forms.GroupBox groupBox1;

        private System.Windows.Forms.Label label5;

        private System.Windows.Forms.RadioButton newPackRadioButton;

        private System.Windows.Forms.RadioButton existingPackRadioButton;

        WizardPage choosePage;

        WizardPage selectPackPage;

        private System.Windows.Forms.Label label6;

        private System.Windows.Forms.Label label7;

        private System.Windows.Forms.Label label8;

        private System.Windows.Forms.Label label9;

        private System.Windows.Forms.TextBox nameTextBox;

        private System.Windows.Forms.Label label10;

        private System.Windows.Forms.Label label11;

        private System.Windows.Forms.ComboBox packComboBox;

        private System.Windows.Forms.Label label12;

        private System.Windows.Forms.Label label13;

        private System.Windows.Forms.ListBox soundListBox;

        private System.Windows.Forms.Button listenButton;

        private System.Windows.Forms.Button addButton;

        private System.Windows.Forms.Button removeButton;

        private System.Windows.Forms.Label label14;

        private System.Windows.Forms.Label label15;

        private System.Windows.Forms.GroupBox groupBox2;

        private System.Windows.Forms.TextBox summaryNameTextBox;

        private System.Windows.Forms.Label label16;

        private System.Windows.Forms.Label label17;

        private System.Windows.Forms.Label label18;

        private System.Windows.Forms.PictureBox pictureBox2;

        private System.Windows.Forms.Label label19;

        private System.Windows.Forms.Label label20;

        private System.Windows.Forms.Label label21;

        private System.Windows.Forms.TextBox summarySoundsTextBox;

        private System.Windows.Forms.ErrorProvider errorProvider;

        private System.Windows.Forms.ProgressBar progressBar;

        private System.Windows.Forms.Timer playTimer;

        private System.Windows.Forms.Button editButton;

        private System.Windows.Forms.Button browseButton;

        private System.Windows.Forms.OpenFileDialog openFileDialog;

        IContainer components;

        /// <summary>
        /// Becomes true only after CreatePack has saved a pack, so the owner can tell that
        /// something was written.
        /// </summary>
        bool changed = false;

        /// <summary>
        /// The pack built by CreatePack; it stays null until then, including in edit mode.
        /// </summary>
        SoundEffectPack pack;

        /// <summary>
        /// Initializes an instance of the <see cref="SoundEffectsWizard"/> class.
        /// </summary>
        /// <param name="pack">The pack.</param>
        public SoundEffectsWizard(SoundEffectPack pack) : this()
        {
            // The parameterless constructor has already run and reset these fields, so the edit
            // settings must be assigned here, after it.
            this.editPack = pack;
            this.editMode = true;
            this.Pack = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoundEffectsWizard"/> class.
        /// </summary>
        public SoundEffectsWizard()
        {
            this.InitializeComponent();

            this.editPack = null;
            this.editMode = false;
            this.hasCustomPacks = false;
            // One writer is made per wizard and reused by CreatePack.
            this.packWriter = new SoundEffectPackFile(null);
            this.soundsLoaded = false;

            // The list starts empty so that LoadPackChoices, which fills it only when it has no
            // items, does so on the first visit.
            this.packComboBox.Items.Clear();
            this.Changed = false;              

            this.Pack = null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [changed].
        /// </summary>
        /// <value><c>true</c> if [changed]; otherwise, <c>false</c>.</value>
        public bool Changed
        {
            get
            {
                return this.changed;
            }
            set
            {
                this.changed = value;
            }
        }

        /// <summary>
        /// Gets or sets the pack.
        /// </summary>
        /// <value>The pack.</value>
        public SoundEffectPack Pack
        {
            get
            {
                return this.pack;
            }
            set
            {
                this.pack = value;
            }
        }

        /// <summary>
        /// Sets the sound cue.
        /// </summary>
        /// <value>The sound cue.</value>
        public JY SoundCue
        {
            // Write-only. If it is left null, playing a file on disk fails inside PlaySound's try
            // block and the error is ignored, so nothing plays.
            set
            {
                this.soundCue = value;
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Checks whether custom packs exist, or moves on when a pack is being edited.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void CheckCustomPacks(object sender, System.EventArgs e)
        {
            // Only packs with PackId -1 count as custom, the same marker CreatePack gives new
            // packs. When a pack is being edited, the search is skipped and the wizard goes
            // straight to namePage.
            if (this.editPack == null) 
            {
                bool f = false;
                foreach (SoundEffectPack p in SfxManager.Instance.Sets) 
                {
                    if (p.PackId == -1) 
                    {
                        f = true;
                        break;
                    }
                }
                this.hasCustomPacks = f;
            } 
            else 
            {
                // Checking the existing-pack option first makes later handlers, such as
                // ShowSummary and CheckPackName, take their existing-pack branches.
                this.existingPackRadioButton.Checked = true;
                this.wizard.NextTo(this.namePage);
            }
        }


        /// <summary>
        /// Handles the TextChanged event of the name text box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void nameTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // Removes every character that is not a letter, digit or whitespace. Replace removes
            // all copies of a bad character at once, and setting Text raises this event again, so
            // the nested call cleans the rest of the new text; the loop rereads Length on each
            // pass. Typing a dash after Drum in DrumKit leaves DrumKit, with the caret moved back
            // one place to where the dash was typed.
            if (this.nameTextBox.Text.Length > 0) 
            {
                int i = 0;
                while (i < this.nameTextBox.Text.Length)
                {
                    char c = this.nameTextBox.Text[i];
                    if (!(Char.IsLetter(c) || Char.IsNumber(c))) 
                    {
                        if (!Char.IsWhiteSpace(c)) 
                        {
                            string s = c.ToString();

                            int pos = this.nameTextBox.SelectionStart;
                            this.nameTextBox.Text = this.nameTextBox.Text.Replace(s, "");
                            this.nameTextBox.SelectionStart = Math.Max(0, pos - 1);
                        }
                    }                    
                    i++;
                }
                
            }

            // Next is enabled only for a non-empty name; otherwise the error provider shows its
            // message. A name made only of removed characters ends up empty and so disables Next.
            if (this.nameTextBox.Text.Length > 0) 
            {
                this.errorProvider.SetError(this.nameTextBox, "");
                this.wizard.NextEnabled = true;
            }
            else 
            {
                this.errorProvider.SetError(this.nameTextBox, SJ.MY(31360));
                this.wizard.NextEnabled = false;
            }
        }


        /// <summary>
        /// When no custom pack exists, the wizard is sent to choosePage; otherwise its navigation
        /// is left alone.
        /// </summary>
        private void SetNextPage(object sender, System.EventArgs e)
        {
            if (!this.hasCustomPacks) 
            {
                this.wizard.NextTo(this.choosePage);
            }
        }


        /// <summary>
        /// This is the matching step back: without custom packs, Back leads to introPage.
        /// </summary>
        private void SetPreviousPage(object sender, System.EventArgs e)
        {
            if (!this.hasCustomPacks) 
            {
                this.wizard.BackTo(this.introPage);
            }
        }


        /// <summary>
        /// Choosing a new pack goes to namePage. Otherwise the combo box is filled with the custom
        /// packs (PackId -1) once, because the Count check keeps later visits from adding
        /// duplicates. Selecting index 0 raises packComboBox_SelectedIndexChanged, which sets
        /// editPack. With no custom pack, Next stays disabled.
        /// </summary>
        private void LoadPackChoices(object sender, System.EventArgs e)
        {
            if (this.newPackRadioButton.Checked)
            {
                this.wizard.NextTo(this.namePage);
            }
            else 
            {
                
                if (this.packComboBox.Items.Count == 0) 
                {
                    foreach (SoundEffectPack p in SfxManager.Instance.Sets) 
                    {
                        if (p.PackId == -1) 
                        {
                            this.packComboBox.Items.Add(p);
                        }
                    }                   

                    if (this.packComboBox.Items.Count > 0) 
                    {
                        this.packComboBox.SelectedIndex = 0;
                        this.wizard.NextEnabled = true;
                    }
                    else
                    {
                        this.wizard.NextEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the previous page when a new pack is being created.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void SetChoosePagePrevious(object sender, System.EventArgs e)
        {
            if (this.newPackRadioButton.Checked) 
            {
                this.wizard.BackTo(this.choosePage);
            }
        }


        /// <summary>
        /// Handles the Validating event of the name text box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void nameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // Repeats the TextChanged check when focus leaves the box; it never sets e.Cancel, so
            // focus can still move on with an empty name.
            if (this.nameTextBox.Text.Length > 0) 
            {
                this.errorProvider.SetError(this.nameTextBox, "");
                this.wizard.NextEnabled = true;
            }
            else 
            {
                this.errorProvider.SetError(this.nameTextBox, SJ.MY(31360));
                this.wizard.NextEnabled = false;
            }                
        }

        /// <summary>
        /// Sets the next page according to the chosen pack type.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void UpdatePackTypeNext(object sender, System.EventArgs e)
        {
            // An existing pack skips the name step and goes to selectPackPage. For a new pack with
            // no name yet, Next stays off until nameTextBox_TextChanged sees some text.
            if (this.existingPackRadioButton.Checked) 
            {
                this.wizard.NextTo(this.selectPackPage);
            }
            else 
            {
                if (this.nameTextBox.Text.Length == 0)
                {
                    this.wizard.NextEnabled = false;
                }
            }
        }

        /// <summary>
        /// Adds a sound chosen in the sound dialog.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void addSoundButton_Click(object sender, System.EventArgs e)
        {
            // One dialog adds one sound, so the error list holds at most one entry; the list form
            // matches browseButton_Click, where several files can fail.
            SoundDialog dialog = new SoundDialog();
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                List<string> errors = new List<string>();

                string error = this.AddSound(dialog.SoundFile, dialog.IconFile, dialog.SoundName, dialog.Description);
                if (string.Empty != error) 
                {
                    errors.Add(error);
                }

                if (errors.Count > 0) 
                {
                    string text = string.Empty;
                    foreach (string item in errors) 
                    {
                        // Each message is followed by the same separator string, and the joined
                        // text is put into one formatted message.
                        text += item + SJ.MY(408);
                    }
                    string msg = string.Format(MorphVOXPro.MyResources.UNABLE_TO_ADD, text);
                    MessageBoxForm.UN(this, msg, MorphVOXPro.MyResources.ERROR_ADDING_FILES);
                }
            }
        }

        /// <summary>
        /// Adds the specified sound file.
        /// </summary>
        /// <param name="soundFile">The sound file.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="soundName">Name of the sound.</param>
        /// <param name="description">The description.</param>
        /// <returns>string</returns>
        private string AddSound(string soundFile, string icon, string soundName, string description)
        {
            // Returns an empty string on success, or a message that explains the failure. The
            // format is checked before duplicates, so an unsupported file that is already listed
            // reports the format problem.
            string error = string.Empty;
            FileInfo fi = new FileInfo(soundFile);
            if (AudioDecoder.IsSupported(soundFile)) 
            {
                if (!this.ContainsSound(soundFile)) 
                {
                    // Each new item gets a fresh Guid and the packFile that is current at the time
                    // of adding.
                    SoundEffect wav = new SoundEffect(Guid.NewGuid(), -1, soundName, soundFile, "", this.packFile);
                    wav.Icon = icon;
                    wav.Name = soundName;
                    wav.Description = description;
                    this.soundListBox.Items.Add(wav);
                    // When nothing was selected, the new sound becomes the selection, which
                    // enables Listen, Remove and Edit through soundListBox_SelectedIndexChanged.
                    if (this.soundListBox.SelectedItems.Count == 0) 
                    {
                        this.soundListBox.SelectedItem = wav;
                    }
                }
                else 
                {
                    error = string.Format(MorphVOXPro.MyResources.NAME_ADDED_ALREADY, soundName);
                }
            }
            else 
            {
                string msg = MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT + SJ.MY(10722) + soundName;
                error = msg;
            }
            return error;
        }

        /// <summary>
        /// Compares paths with ordinal, case-sensitive string equality, so C:\a.wav and c:\a.wav
        /// are treated as different sounds.
        /// </summary>
        private bool ContainsSound(string soundFile)
        {
            bool res = false;
            foreach (SoundEffect wav in this.soundListBox.Items) 
            {
                if (wav.FileName == soundFile) 
                {
                    res = true;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Clears the error of the name text box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ClearNameError(object sender, PageEventArgs e)
        {
            this.errorProvider.SetError(this.nameTextBox, "");
        }

        /// <summary>
        /// Builds the file name of the pack from the entered name.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void BuildPackFileName(object sender, PageEventArgs e)
        {
            // The path is the user's sound effects folder, then a string from SJ.MY, the trimmed
            // name, then another string from SJ.MY; a name of " Drums " contributes "Drums".
            // CheckPackName then tests whether a file already exists at this path.
            this.errorProvider.SetError(this.nameTextBox, "");
            string name = SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.UserApplicationData, true) + SJ.MY(7358) + this.nameTextBox.Text.Trim() + SJ.MY(8938);
            this.packFile = name;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the sound list box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void soundListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The three buttons that need a selected sound follow whether anything is selected.
            if (this.soundListBox.SelectedItems.Count > 0)
            {
                this.listenButton.Enabled = true;
                this.removeButton.Enabled = true;
                this.editButton.Enabled = true;
            }
            else 
            {
                this.listenButton.Enabled = false;
                this.removeButton.Enabled = false;
                this.editButton.Enabled = false;
            }
        }

        /// <summary>
        /// Starts or stops playing the selected sound.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void listenButton_Click(object sender, System.EventArgs e)
        {
            // One button both starts and stops playback, depending on playing.
            if (this.playing)
            {
                this.StopSound();
            }
            else 
            {
                this.PlaySound();
            }
        }

        /// <summary>
        /// Plays the selected sound.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void soundListBox_DoubleClick(object sender, System.EventArgs e)
        {
            this.PlaySound();
        }

        /// <summary>
        /// Plays the selected sound.
        /// </summary>
        private void PlaySound()
        {
            // Does nothing when there is no selection or when the selected item is not a
            // SoundEffect.
            if (this.soundListBox.SelectedItems.Count > 0)
            {
                SoundEffect wav = this.soundListBox.SelectedItem as SoundEffect;
                if (wav != null)
                {
                    try
                    {
                        
                        // Files on disk are played through soundCue; a sound with no file on disk
                        // is passed to SfxManager's Play along with the wav item instead.
                        if (File.Exists(wav.FileName)) 
                        {
                            // When DirectShow is used, soundCue is configured with the format settings
                            // before playback starts.
                            if (AppPreferences.Instance.UseDirectShow)
                            {
                                // The preferred sample rate, bit depth and channel count are
                                // handed to soundCue before the file is started.
                                this.soundCue.MY((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
                                this.soundCue.YY(AppPreferences.Instance.PlaybackDeviceDS, wav.FileName, 1d, AppPreferences.Instance.UseWAS);
                            }
                            else 
                            {
                                this.soundCue.YY(this.soundCue.YY(AppPreferences.Instance.UseWAS), wav.FileName, 1d, AppPreferences.Instance.UseWAS);
                            }
                        }
                        else 
                        {
                            // A SoundEffect whose file is not on disk is handed to SfxManager,
                            // with the effects volume from the preferences.
                            SfxManager.Instance.Play(wav, AppPreferences.Instance.FXVolume);
                        }
                        
                        
                        // These lines run only when starting playback threw nothing; any exception
                        // is swallowed and leaves the button and timer as they were.
                        this.playing = true;
                        this.listenButton.Text = MorphVOXPro.MyResources.STOP;

                        // The timer lets playTimer_Tick poll soundCue while the sound is playing.
                        this.playTimer.Enabled = true;
                        this.playTimer.Start();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Stops the playing sound.
        /// </summary>
        private void StopSound()
        {
            // The flag, button text and timer are reset before the stop calls, so they are reset
            // even when a stop call throws. Both soundCue and SfxManager are stopped because
            // PlaySound may have used either one.
            this.playing = false;
            this.listenButton.Text = MorphVOXPro.MyResources.LISTEN;

            this.playTimer.Stop();
            try
            {
                if (this.soundCue != null) 
                {
                    this.soundCue.BY();
                }
                SfxManager.Instance.Stop();
            }
            catch { }
        }

        /// <summary>
        /// Removes the selected sound.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void removeButton_Click(object sender, System.EventArgs e)
        {
            // After a removal, the first remaining sound is selected rather than the neighbour of
            // the removed one; an emptied list is left with no selection.
            if (this.soundListBox.SelectedItems.Count > 0) 
            {
                SoundEffect wav = this.soundListBox.SelectedItem as SoundEffect;
                this.soundListBox.Items.Remove(wav);
                if (this.soundListBox.Items.Count != 0) 
                {
                    this.soundListBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Edits the selected sound.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void editButton_Click(object sender, System.EventArgs e)
        {
            // An empty name in the dialog keeps the old name, while the description and icon are
            // replaced with the dialog's values every time.
            if (this.soundListBox.SelectedItems.Count > 0) 
            {
                SoundEffect wav = soundListBox.SelectedItem as SoundEffect;
                SoundDialog g = new SoundDialog(wav);
                if (g.ShowDialog(this) == DialogResult.OK)
                {
                    if (g.SoundName.Length > 0)
                    {
                        wav.Name = g.SoundName;
                    }
                    wav.Description = g.Description;
                    wav.Icon = g.IconFile;

                    // Removing and re-adding every item makes the list box read each item's
                    // display text again, so an edited name shows; the edited sound is then
                    // selected again.
                    List<SoundEffect> definitions = new List<SoundEffect>();            
                    foreach (SoundEffect wr in soundListBox.Items) 
                    {
                        definitions.Add(wr);
                    }
                    soundListBox.Items.Clear();
                    foreach (SoundEffect item in definitions) 
                    {
                        soundListBox.Items.Add(item);
                    }
                    soundListBox.SelectedItem = wav;
                }
            }
        }


        /// <summary>
        /// For a new pack the summary shows the typed name; otherwise it shows the name of
        /// editPack. CreatePack takes the pack name from this summary box.
        /// </summary>
        private void ShowSummary(object sender, System.EventArgs e)
        {
            if (this.newPackRadioButton.Checked) 
            {
                this.summaryNameTextBox.Text = this.nameTextBox.Text;
            }
            else
            {
                this.summaryNameTextBox.Text = this.editPack.Name;
            }

            this.summarySoundsTextBox.Text = string.Empty;
            foreach (SoundEffect wav in this.soundListBox.Items) 
            {
                // Each sound is listed on its own line, each line ending with a newline.
                this.summarySoundsTextBox.Text += wav.Name + System.Environment.NewLine;
            }
            // The bar is reset so that a return to this page after a run starts from zero.
            this.progressBar.Value = 0;      
        }

        /// <summary>
        /// Converts the sounds and writes the pack.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void CreatePack(object sender, PageEventArgs e)
        {
            // Converts each listed sound that is on disk into a temp file, writes the pack to
            // packFile, and sets Pack and Changed only on success. The cursor is restored and the
            // temp files are removed whatever happens.
            this.Cursor = Cursors.WaitCursor;
            int ctr = 0;
            int n = this.soundListBox.Items.Count;
            float p;
            ArrayList ol = new ArrayList();
            try
            {
            foreach (SoundEffect wav in this.soundListBox.Items) 
            {
                ctr++;
                // The bar shows the share done after each item: with 4 sounds it shows 25, 50, 75
                // and 100. With no sounds the loop body never runs and the bar stays at 0.
                p = (ctr / (float)n)*100.0F;
                string sf = wav.FileName;
                if (File.Exists(sf)) 
                {
                    // GetTempFileName creates an empty temp file; its path goes into ol before the
                    // conversion, so the finally block deletes it even if Convert throws.
                    string tmp = Path.GetTempFileName();
                    ol.Add(tmp);
                    AudioDecoder converter = new AudioDecoder();
                    converter.Convert(sf, tmp, -1f);
                    // The item now points at the converted temp file, which the writer reads, and
                    // it keeps this path after the file is deleted below. Items with no file on
                    // disk keep their FileName and reach the writer unchanged.
                    wav.FileName = tmp;
                }

                this.progressBar.Value = (int)p;
                this.progressBar.Invalidate();
            }

            // A new pack object is built in both modes and named from the summary box. Pack and
            // Changed are set only if Save returns without throwing; an exception still leaves
            // this method after the cleanup below.
            SoundEffectPack pack = new SoundEffectPack();
            pack.Name = this.summaryNameTextBox.Text;
            // Setting PackId to -1 marks the new pack as custom, so CheckCustomPacks and
            // LoadPackChoices will find it.
            pack.PackId = -1;
            this.packWriter.Save(pack, this.packFile, this.soundListBox.Items, false);
            this.Changed = true;
            this.Pack = pack;
            }
            finally
            {
            // The temp files are removed only after the writer has finished with them, or has
            // failed.
            foreach (string df in ol) 
            {
                if (File.Exists(df)) 
                {
                    File.Delete(df);
                }
            }
            this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets the next page when an existing pack is chosen.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void SetSoundsPageNext(object sender, System.EventArgs e)
        {
            // Sends an existing pack on to soundsPage.
            if (this.existingPackRadioButton.Checked)
            {
                this.wizard.NextTo(this.soundsPage);
            }
        }

        /// <summary>
        /// Loads the sounds of the chosen pack.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void LoadPackSounds(object sender, PageEventArgs e)
        {
            // Runs only outside edit mode, where CheckPackName loads the sounds instead. The pack
            // is the one chosen in packComboBox. Its effects replace the list only when its file
            // exists and soundsLoaded is false, so returning to the page keeps the user's changes.
            if (!this.editMode) 
            {
                if (this.existingPackRadioButton.Checked) 
                {
                    SoundEffectPack pack = this.editPack;

                    this.packFile = pack.GetFilePath();

                    if (File.Exists(this.packFile))
                    {
                        if (!this.soundsLoaded)
                        {
                            this.soundListBox.Items.Clear();
                            foreach (SoundEffect wav in pack.Effects)
                            {
                                this.soundListBox.Items.Add(wav);
                            }
                            this.soundsLoaded = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the edited pack, or rejects a name that is already in use.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void CheckPackName(object sender, System.EventArgs e)
        {

            // In edit mode, Back is locked and the edited pack's sounds are loaded once, as in
            // LoadPackSounds. For a new pack, a file already at packFile means the name is taken:
            // the user is told, the name and packFile are cleared, and the wizard goes back to
            // choosePage.
            if (this.editMode) 
            {
                this.wizard.BackEnabled = false;
                SoundEffectPack pack = this.editPack;

                this.packFile = pack.GetFilePath();

                if (this.existingPackRadioButton.Checked) 
                {
                    if (File.Exists(this.packFile))
                    {
                        if (!this.soundsLoaded)
                        {
                            this.soundListBox.Items.Clear();
                            foreach (SoundEffect wav in pack.Effects)
                            {
                                this.soundListBox.Items.Add(wav);
                            }
                            this.soundsLoaded = true;
                        }
                    }
                }
            }
            else 
            {
                if (this.newPackRadioButton.Checked) 
                {
                    if (File.Exists(this.packFile)) 
                    {
                        MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.SFX_DUP_NAME, this.nameTextBox.Text));
                        // Clearing the name raises nameTextBox_TextChanged, which shows the
                        // missing-name error and disables Next.
                        this.nameTextBox.Text = string.Empty;
                        this.packFile = string.Empty;
                        this.wizard.NextEnabled = false;
                        this.wizard.BackTo(this.choosePage);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the pack combo box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void packComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A new choice clears soundsLoaded so that the chosen pack's sounds replace whatever
            // the list holds.
            this.soundsLoaded = false;
            this.editPack = this.packComboBox.SelectedItem as SoundEffectPack;
        }

        private void DisableBack(object sender, System.EventArgs e)
        {
            // Locks Back in every mode, unlike DisableBackWhenEditing.
            this.wizard.BackEnabled = false;
        }

        /// <summary>
        /// Stops playback when the page is left.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void StopOnPageClose(object sender, PageEventArgs e)
        {
            this.StopSound();
        }

        /// <summary>
        /// Stops playback when the page is left.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void StopOnPageCancel(object sender, PageEventArgs e)
        {
            this.StopSound();
        }

        /// <summary>
        /// Stops playback when the form closes.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void BR_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.StopSound();
        }

        /// <summary>
        /// Leaves e.Cancel unchanged, so this validation never blocks.
        /// </summary>
        private void NoValidation(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void DisableBackWhenEditing(object sender, System.EventArgs e)
        {
            if (this.editMode)
            {
                this.wizard.BackEnabled = false;
            }
        }

        /// <summary>
        /// Shows the help for this form.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void BR_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
        {
            // Any exception from showing help falls back to the offline message.
            try
            {
                ShellHelper.ShowVersionedMessage(this, SJ.MY(31387));
            }
            catch 
            {
                MessageBoxForm.UN(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
            }
            // Marking the event handled stops the help request from going on to parent controls.
            e.Handled = true;
        }

        /// <summary>
        /// Handles the Tick event of the play timer.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void playTimer_Tick(object sender, System.EventArgs e)
        {
            // Polls only while a sound is playing and a soundCue is set; the stop goes through
            // StopSound, which also resets the button and stops this timer.
            if (this.playing) 
            {
                if (this.soundCue != null) 
                {
                    // check for termination
                    if (!this.soundCue.KY()) 
                    {
                        this.StopSound();
                    }
                }
            }
        }

        /// <summary>
        /// Adds sound files chosen in the open file dialog.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void browseButton_Click(object sender, System.EventArgs e)
        {
            // Starts in the folder used last, and saves the folder of the first chosen file for
            // next time.
            this.openFileDialog.InitialDirectory = AppPreferences.Instance.LastAudioFindFolder;

            FileFormatHandler xs = new FileFormatHandler();
            this.openFileDialog.Filter = xs.GetOpenFilterList();
            if (this.openFileDialog.ShowDialog(this) == DialogResult.OK) 
            {
                AppPreferences.Instance.LastAudioFindFolder = Path.GetDirectoryName(this.openFileDialog.FileName);

                List<string> errors = new List<string>();
                // Each chosen file is added under its file name with no icon or description; a
                // failure is collected and the loop goes on, so one bad file does not block the
                // others.
                foreach (string sf in this.openFileDialog.FileNames) 
                {
                    string error = this.AddSound(sf, null, Path.GetFileName(sf), null);
                    if (string.Empty != error) 
                    {
                        errors.Add(error);
                    }
                }

                if (errors.Count > 0) 
                {
                    string text = string.Empty;
                    foreach (string item in errors) 
                    {
                        text += item + SJ.MY(408);
                    }
                    string msg = string.Format(MorphVOXPro.MyResources.UNABLE_TO_ADD, text);
                    MessageBoxForm.UN(this, msg, MorphVOXPro.MyResources.ERROR_ADDING_FILES);
                }

            }
        }
    }
}
