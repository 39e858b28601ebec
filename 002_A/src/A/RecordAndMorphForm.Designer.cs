using System;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
    public partial class RecordAndMorphForm
    {
        /// <summary>
        /// Record a phrase, clean it up, choose the output file and morph it through the current
        /// voice and effects.
        /// </summary>
        public RecordAndMorphForm(JY engine, HS morphSettings, WC extraSettings)
        {
            this.audioEngine = engine;
            this.morphSettings = morphSettings;
            this.extraSettings = extraSettings;
            this.previewCleaner = new AY();
            InitializeComponent();
            useNamedDevices = AppPreferences.Instance.UseDirectShow;
            useDefaultDevice = AppPreferences.Instance.UseWAS;
            channelCount = AppPreferences.Instance.Channels;
            outputDeviceName = AppPreferences.Instance.PlaybackDeviceDS;
            outputDeviceId = AppPreferences.Instance.PlaybackDevice;
            bool changed;
            inputDeviceName = MY(out inputDeviceId, out changed);
            noiseReductionStrength = (int)noiseUpDown.Value;
            volumeLevel = (int)volumeUpDown.Value;
            noiseModeComboBox.SelectedIndex = 0;
            PreviewAnalyzed += OnPreviewAnalyzed;
            EventHub.Instance.SEEvent += OnMorphProgress;
            EventHub.Instance.PEEvent += OnMorphComplete;
            FormClosing += delegate
            {
                if (recordTimer.Enabled)
                    StopRecording();
                StopPreview();
                StopMorphThreads();
                EventHub.Instance.SEEvent -= OnMorphProgress;
                EventHub.Instance.PEEvent -= OnMorphComplete;
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static Label NewLabel(Control parent, string text, int x, int y, int width, int height)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(x, y);
            label.Size = new Size(width, height);
            parent.Controls.Add(label);
            return label;
        }

        private static Panel NewHeader(WizardPage page, out Label titleLabel, out PictureBox picture, string title)
        {
            Panel header = new Panel();
            header.Dock = DockStyle.Top;
            header.Height = 56;
            header.BackColor = Color.White;
            titleLabel = NewLabel(header, title, 12, 18, 400, 22);
            titleLabel.Font = new Font(titleLabel.Font, FontStyle.Bold);
            picture = new PictureBox();
            picture.Location = new Point(440, 4);
            picture.Size = new Size(48, 48);
            header.Controls.Add(picture);
            page.Controls.Add(header);
            return header;
        }

        private static Button NewButton(Control parent, string text, int x, int y, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(x, y);
            button.Size = new Size(90, 24);
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            wizard = new Wizard();
            recordPage = new WizardPage();
            cleanupPage = new WizardPage();
            outputPage = new WizardPage();
            morphPage = new WizardPage();
            resultsPage = new WizardPage();

            // Record
            recordHeaderPanel = NewHeader(recordPage, out recordTitleLabel, out recordPictureBox, "Record");
            recordInfoLabel = NewLabel(recordPage, "Record what you want to morph (up to 15 seconds).", 20, 66, 460, 20);
            recordGroupBox = new GroupBox();
            recordGroupBox.Location = new Point(20, 92);
            recordGroupBox.Size = new Size(460, 100);
            recordButton = NewButton(recordGroupBox, MorphVOXPro.MyResources.RECORD, 12, 24, RecordButton_Click);
            listenButton = NewButton(recordGroupBox, MorphVOXPro.MyResources.LISTEN, 110, 24, ListenButton_Click);
            optionsButton = NewButton(recordGroupBox, "Options...", 358, 24, null);
            optionsButton.Visible = false;
            levelMeter = new LevelMeterControl();
            levelMeter.Location = new Point(12, 64);
            levelMeter.Size = new Size(436, 16);
            levelMeter.Maximum = 32000f;
            recordGroupBox.Controls.Add(levelMeter);
            recordPage.Controls.Add(recordGroupBox);

            // Clean up
            cleanupHeaderPanel = NewHeader(cleanupPage, out cleanupTitleLabel, out cleanupPictureBox, "Clean up");
            cleanupInfoLabel = NewLabel(cleanupPage, "Reduce noise and set the volume before morphing.", 20, 60, 460, 18);
            cleanupCheckBox = new CheckBox();
            cleanupCheckBox.Text = "Clean up the recording";
            cleanupCheckBox.Location = new Point(20, 80);
            cleanupCheckBox.Size = new Size(180, 20);
            cleanupCheckBox.CheckedChanged += CleanupCheckBox_CheckedChanged;
            noiseModeComboBox = new ComboBox();
            noiseModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            noiseModeComboBox.Items.AddRange(new object[] { "Noise reduction", "Noise filter", "Both" });
            noiseModeComboBox.Location = new Point(210, 80);
            noiseModeComboBox.Size = new Size(150, 21);
            noiseModeComboBox.Enabled = false;
            noiseModeComboBox.SelectedIndexChanged += NoiseModeComboBox_SelectedIndexChanged;
            noiseGroupBox = new GroupBox();
            noiseGroupBox.Text = "Noise reduction";
            noiseGroupBox.Location = new Point(20, 104);
            noiseGroupBox.Size = new Size(460, 56);
            noiseGroupBox.Enabled = false;
            noiseLabel = NewLabel(noiseGroupBox, "Level", 10, 24, 50, 18);
            noiseTrackBar = new TrackBar();
            noiseTrackBar.Maximum = 100;
            noiseTrackBar.TickFrequency = 10;
            noiseTrackBar.Location = new Point(60, 16);
            noiseTrackBar.Size = new Size(300, 40);
            noiseTrackBar.Scroll += NoiseTrackBar_Scroll;
            noiseUpDown = new NumericUpDown();
            noiseUpDown.Maximum = 100;
            noiseUpDown.Value = 50;
            noiseUpDown.Location = new Point(370, 22);
            noiseUpDown.Size = new Size(60, 20);
            noiseUpDown.ValueChanged += NoiseUpDown_ValueChanged;
            noiseTrackBar.Value = 50;
            noiseGroupBox.Controls.Add(noiseTrackBar);
            noiseGroupBox.Controls.Add(noiseUpDown);
            volumeGroupBox = new GroupBox();
            volumeGroupBox.Text = "Volume";
            volumeGroupBox.Location = new Point(20, 164);
            volumeGroupBox.Size = new Size(460, 80);
            volumeGroupBox.Enabled = false;
            volumeCaptionLabel = NewLabel(volumeGroupBox, "Level", 10, 24, 50, 18);
            volumeTrackBar = new TrackBar();
            volumeTrackBar.Maximum = 200;
            volumeTrackBar.TickFrequency = 20;
            volumeTrackBar.Location = new Point(60, 16);
            volumeTrackBar.Size = new Size(300, 40);
            volumeTrackBar.Scroll += VolumeTrackBar_Scroll;
            volumeUpDown = new NumericUpDown();
            volumeUpDown.Maximum = 200;
            volumeUpDown.Value = 100;
            volumeUpDown.Location = new Point(370, 22);
            volumeUpDown.Size = new Size(60, 20);
            volumeUpDown.ValueChanged += VolumeUpDown_ValueChanged;
            volumeTrackBar.Value = 100;
            volumeLabel = NewLabel(volumeGroupBox, "%", 434, 24, 20, 18);
            volumeBeforeRadioButton = new RadioButton();
            volumeBeforeRadioButton.Text = "Before noise reduction";
            volumeBeforeRadioButton.Location = new Point(60, 54);
            volumeBeforeRadioButton.Size = new Size(170, 20);
            volumeBeforeRadioButton.CheckedChanged += VolumeOrder_CheckedChanged;
            volumeAfterRadioButton = new RadioButton();
            volumeAfterRadioButton.Text = "After noise reduction";
            volumeAfterRadioButton.Location = new Point(240, 54);
            volumeAfterRadioButton.Size = new Size(170, 20);
            volumeAfterRadioButton.Checked = true;
            volumeAfterRadioButton.CheckedChanged += VolumeOrder_CheckedChanged;
            volumeGroupBox.Controls.AddRange(new Control[] { volumeTrackBar, volumeUpDown, volumeBeforeRadioButton, volumeAfterRadioButton });
            previewCheckBox = new CheckBox();
            previewCheckBox.Appearance = Appearance.Button;
            previewCheckBox.Text = MorphVOXPro.MyResources.PREVEW_AUDIO;
            previewCheckBox.Location = new Point(20, 250);
            previewCheckBox.Size = new Size(120, 24);
            previewCheckBox.CheckedChanged += PreviewCheckBox_CheckedChanged;
            bypassCheckBox = new CheckBox();
            bypassCheckBox.Text = "Preview without clean-up";
            bypassCheckBox.Location = new Point(150, 252);
            bypassCheckBox.Size = new Size(200, 20);
            bypassCheckBox.CheckedChanged += BypassCheckBox_CheckedChanged;
            cleanupPage.Controls.AddRange(new Control[] { cleanupCheckBox, noiseModeComboBox, noiseGroupBox, volumeGroupBox, previewCheckBox, bypassCheckBox });

            // Output file
            outputHeaderPanel = NewHeader(outputPage, out outputTitleLabel, out outputPictureBox, "Output file");
            outputInfoLabel = NewLabel(outputPage, "Choose where to save the morphed sound.", 20, 62, 460, 18);
            voiceGroupBox = new GroupBox();
            voiceGroupBox.Text = "Voice";
            voiceGroupBox.Location = new Point(20, 84);
            voiceGroupBox.Size = new Size(460, 80);
            voicePictureBox = new PictureBox();
            voicePictureBox.Location = new Point(10, 18);
            voicePictureBox.Size = new Size(70, 53);
            voicePictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            voiceCaptionLabel = NewLabel(voiceGroupBox, "Voice:", 90, 22, 60, 18);
            voiceLabel = NewLabel(voiceGroupBox, string.Empty, 150, 22, 300, 18);
            folderCaptionLabel = NewLabel(voiceGroupBox, "Folder:", 90, 46, 60, 18);
            folderLabel = NewLabel(voiceGroupBox, string.Empty, 150, 46, 300, 18);
            voiceGroupBox.Controls.Add(voicePictureBox);
            outputGroupBox = new GroupBox();
            outputGroupBox.Text = "File";
            outputGroupBox.Location = new Point(20, 170);
            outputGroupBox.Size = new Size(460, 90);
            outputFileLabel = NewLabel(outputGroupBox, "Save as:", 10, 26, 60, 18);
            outputFileTextBox = new TextBox();
            outputFileTextBox.ReadOnly = true;
            outputFileTextBox.Location = new Point(72, 22);
            outputFileTextBox.Size = new Size(280, 20);
            outputGroupBox.Controls.Add(outputFileTextBox);
            browseButton = NewButton(outputGroupBox, "Browse...", 360, 20, BrowseButton_Click);
            formatComboBox = new ComboBox();
            formatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            formatComboBox.Location = new Point(72, 54);
            formatComboBox.Size = new Size(280, 21);
            outputGroupBox.Controls.Add(formatComboBox);
            outputPage.Controls.AddRange(new Control[] { voiceGroupBox, outputGroupBox });

            // Morph
            morphHeaderPanel = NewHeader(morphPage, out morphTitleLabel, out morphPictureBox, "Morphing");
            morphInfoLabel = NewLabel(morphPage, "The recording is being morphed.", 20, 66, 460, 18);
            statusLabel = NewLabel(morphPage, string.Empty, 20, 96, 460, 18);
            progressBar = new ProgressBar();
            progressBar.Location = new Point(20, 120);
            progressBar.Size = new Size(400, 20);
            morphPage.Controls.Add(progressBar);
            percentLabel = NewLabel(morphPage, string.Empty, 430, 122, 60, 18);
            progressCaptionLabel = NewLabel(morphPage, string.Empty, 20, 146, 400, 18);

            // Results
            resultsHeaderPanel = NewHeader(resultsPage, out resultsTitleLabel, out resultsPictureBox, "Done");
            resultsInfoLabel = NewLabel(resultsPage, string.Empty, 20, 66, 460, 18);
            errorLabel = NewLabel(resultsPage, string.Empty, 20, 92, 460, 40);
            errorLabel.ForeColor = Color.Red;
            errorLabel.Visible = false;
            playButton = NewButton(resultsPage, MorphVOXPro.MyResources.PLAY, 20, 140, PlayButton_Click);
            playButton.Visible = false;
            externalPlayerCheckBox = new CheckBox();
            externalPlayerCheckBox.Text = "Play in the system's player";
            externalPlayerCheckBox.Location = new Point(130, 142);
            externalPlayerCheckBox.Size = new Size(250, 20);
            externalPlayerCheckBox.Checked = !AppPreferences.Instance.InternalPlayback;
            externalPlayerCheckBox.Visible = false;
            externalPlayerCheckBox.CheckedChanged += ExternalPlayerCheckBox_CheckedChanged;
            resultsPage.Controls.Add(externalPlayerCheckBox);
            resultsPage.IsFinishPage = true;

            // Pages
            recordPage.ShowFromNext += RecordPage_Enter;
            recordPage.ShowFromBack += RecordPageBack_Enter;
            outputPage.ShowFromNext += OutputPage_Enter;
            outputPage.ShowFromBack += OutputPage_Enter;
            morphPage.ShowFromNext += MorphPage_Enter;
            resultsPage.ShowFromNext += ResultsPage_Enter;
            wizard.Pages.AddRange(new WizardPage[] { recordPage, cleanupPage, outputPage, morphPage, resultsPage });
            wizard.Dock = DockStyle.Fill;

            // Timers
            recordTimer = new System.Windows.Forms.Timer(components);
            recordTimer.Tick += RecordTimer_Tick;
            listenTimer = new System.Windows.Forms.Timer(components);
            listenTimer.Tick += ListenTimer_Tick;
            previewTimer = new System.Windows.Forms.Timer(components);
            previewTimer.Interval = 500;
            previewTimer.Tick += PreviewTimer_Tick;
            playTimer = new System.Windows.Forms.Timer(components);
            playTimer.Tick += PlayTimer_Tick;
            saveFileDialog = new SaveFileDialog();

            ClientSize = new Size(500, 340);
            Controls.Add(wizard);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Record and morph";
        }
    }
}
