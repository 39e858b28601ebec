/*
 * A modal Windows Forms dialog that gathers settings for a pack: presets checked in a list, or a
 * source file, plus numeric and text fields, an output file and a format choice. The caller fills
 * it through the Presets setter and PackInfo, shows it, then reads Presets, PackInfo and the
 * Use/Is/FileName properties. OnOkClick copies the fields into the shared LC object. Whenever the
 * voice-info format is selected, the gender and age combo boxes edit the selected preset in place;
 * a flag stops that write-back while the form is moving the combo boxes itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace A
{
    public class RU : Form
    {
        /// <summary>
        /// LC object that receives the entered values when OK is pressed. It is also read by
        /// Presets for each product ID and passed to the YU dialog, so all three see the same
        /// instance.
        /// </summary>
        private LC packInfo;
        /// <summary>
        /// True while code fills or repositions the gender and age combo boxes, so their
        /// SelectedIndexChanged handlers do not write into a preset.
        /// </summary>
        private bool updatingVoiceLists;
        private CheckedListBox presetList;
        private Button okButton;
        private Label numberLabel;
        private Label nameLabel;
        private Label codeLabel;
        private Label detailLabel;
        private TextBox numberTextBox;
        private CheckBox optionCheckBox;
        private TextBox nameTextBox;
        private TextBox codeTextBox;
        private TextBox detailTextBox;
        private TextBox outputFileTextBox;
        private Button browseOutputButton;
        private Label outputFileLabel;
        private SaveFileDialog saveFileDialog;
        private Button browseSourceButton;
        private RadioButton presetsRadio;
        private RadioButton fileRadio;
        private TextBox sourceFileTextBox;
        private OpenFileDialog openFileDialog;
        private CheckBox subOptionCheckBox;
        private CheckBox limitCheckBox;
        private NumericUpDown limitUpDown;
        private GroupBox formatGroupBox;
        private RadioButton voiceInfoFormatRadio;
        private RadioButton configuredFormatRadio;
        private RadioButton standardFormatRadio;
        private GroupBox voiceGroupBox;
        private Label ageLabel;
        private Label genderLabel;
        private ComboBox ageComboBox;
        private ComboBox genderComboBox;
        private Label additionalLabel;
        private TextBox additionalTextBox;
        private RadioButton extraFormatRadio;
        private Button editPresetButton;
        private Button detailsButton;
        private System.ComponentModel.Container components;

        public RU()
        {
            // The controls must exist before FillVoiceLists and the format radio are touched, so
            // InitializeComponent runs first.
            this.InitializeComponent();
            this.packInfo = new LC();
            this.FillVoiceLists();
            // When the app setting is present, non-empty and not equal to the compared value, the
            // otherwise hidden configured-format radio is shown. A missing key returns null and
            // leaves it hidden.
            string setting = System.Configuration.ConfigurationManager.AppSettings.Get(SJ.MY(64196));
            if (setting != null && setting.Length > 0 && setting != SJ.MY(46877))
                this.configuredFormatRadio.Visible = true;
        }

        /// <summary>
        /// Fills both combo boxes with the enum member names and selects the first. Setting
        /// SelectedIndex to 0 throws if an enum has no members. The flag keeps the resulting
        /// selection events from reaching the selected preset.
        /// </summary>
        private void FillVoiceLists()
        {
            this.updatingVoiceLists = true;
            this.genderComboBox.Items.Clear();
            foreach (string name in Enum.GetNames(typeof(ZalriDor.VoiceMorph.PresetItem.Gender)))
                this.genderComboBox.Items.Add((object) name);
            this.genderComboBox.SelectedIndex = 0;
            this.ageComboBox.Items.Clear();
            foreach (string name in Enum.GetNames(typeof(ZalriDor.VoiceMorph.PresetItem.Age)))
                this.ageComboBox.Items.Add((object) name);
            this.ageComboBox.SelectedIndex = 0;
            this.updatingVoiceLists = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The setter replaces the instance created in the constructor, so later OK and details
        /// clicks write into the caller's object.
        /// </summary>
        public LC PackInfo
        {
            set => this.packInfo = value;
            get => this.packInfo;
        }

        /// <summary>
        /// Only checked items are returned, in list order; an empty check set gives an empty list.
        /// </summary>
        public List<ZalriDor.VoiceMorph.PresetItem> Presets
        {
            get
            {
                List<ZalriDor.VoiceMorph.PresetItem> presets = new List<ZalriDor.VoiceMorph.PresetItem>();
                foreach (ZalriDor.VoiceMorph.PresetItem checkedItem in this.presetList.CheckedItems)
                {
                    ZalriDor.VoiceMorph.PresetItem presetItem = checkedItem.MY();
                    // Each returned item gets its ProductID from packInfo.MY as it is when the
                    // property is read, so read this after OK has run.
                    presetItem.ProductID = this.packInfo.MY;
                    presets.Add(presetItem);
                }

                return presets;
            }
            // Adds each preset unchecked after any existing items; it does not clear the list
            // first.
            set
            {
                foreach (ZalriDor.VoiceMorph.PresetItem preset in value)
                {
                    this.presetList.Items.Add((object) preset, false);
                }
            }
        }

        public bool UseSourceFile => this.fileRadio.Checked;

        public string SourceFileName => this.sourceFileTextBox.Text;

        public string OutputFileName => this.outputFileTextBox.Text;

        public bool IsConfiguredFormat => this.configuredFormatRadio.Checked;

        public bool IsExtraFormat => this.extraFormatRadio.Checked;

        public bool IsVoiceInfoFormat => this.voiceInfoFormatRadio.Checked;

        /// <summary>
        /// Starting state: the presets radio is checked, and the file radio, source box and source
        /// browse button are disabled. The voice group and three of the format radios are hidden,
        /// the code box takes at most 6 characters, and the limit spinner has a minimum of 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.presetList = new CheckedListBox();
            this.okButton = new Button();
            this.numberTextBox = new TextBox();
            this.numberLabel = new Label();
            this.optionCheckBox = new CheckBox();
            this.nameLabel = new Label();
            this.codeLabel = new Label();
            this.nameTextBox = new TextBox();
            this.codeTextBox = new TextBox();
            this.detailLabel = new Label();
            this.detailTextBox = new TextBox();
            this.outputFileTextBox = new TextBox();
            this.browseOutputButton = new Button();
            this.outputFileLabel = new Label();
            this.saveFileDialog = new SaveFileDialog();
            this.sourceFileTextBox = new TextBox();
            this.browseSourceButton = new Button();
            this.presetsRadio = new RadioButton();
            this.fileRadio = new RadioButton();
            this.openFileDialog = new OpenFileDialog();
            this.subOptionCheckBox = new CheckBox();
            this.limitCheckBox = new CheckBox();
            this.limitUpDown = new NumericUpDown();
            this.formatGroupBox = new GroupBox();
            this.extraFormatRadio = new RadioButton();
            this.voiceInfoFormatRadio = new RadioButton();
            this.configuredFormatRadio = new RadioButton();
            this.standardFormatRadio = new RadioButton();
            this.voiceGroupBox = new GroupBox();
            this.ageComboBox = new ComboBox();
            this.genderComboBox = new ComboBox();
            this.ageLabel = new Label();
            this.genderLabel = new Label();
            this.additionalLabel = new Label();
            this.additionalTextBox = new TextBox();
            this.editPresetButton = new Button();
            this.detailsButton = new Button();
            this.limitUpDown.BeginInit();
            this.formatGroupBox.SuspendLayout();
            this.voiceGroupBox.SuspendLayout();
            this.SuspendLayout();
            this.presetList.Location = new System.Drawing.Point(16, 48);
            this.presetList.Name = SJ.MY(62721);
            this.presetList.Size = new System.Drawing.Size(256, 109);
            this.presetList.TabIndex = 2;
            this.presetList.SelectedIndexChanged += new EventHandler(this.OnPresetSelectionChanged);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(484, 354);
            this.okButton.Name = SJ.MY(62742);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 17;
            this.okButton.Text = SJ.MY(62761);
            this.okButton.Click += new EventHandler(this.OnOkClick);
            this.numberTextBox.Location = new System.Drawing.Point(144, 165);
            this.numberTextBox.Name = SJ.MY(62774);
            this.numberTextBox.Size = new System.Drawing.Size(56, 20);
            this.numberTextBox.TabIndex = 6;
            this.numberLabel.Location = new System.Drawing.Point(16, 168);
            this.numberLabel.Name = SJ.MY(27454);
            this.numberLabel.Size = new System.Drawing.Size(100, 23);
            this.numberLabel.TabIndex = 5;
            this.numberLabel.Text = SJ.MY(28776);
            this.optionCheckBox.Location = new System.Drawing.Point(296, 88);
            this.optionCheckBox.Name = SJ.MY(62793);
            this.optionCheckBox.Size = new System.Drawing.Size(144, 24);
            this.optionCheckBox.TabIndex = 13;
            this.optionCheckBox.Text = SJ.MY(62822);
            this.optionCheckBox.CheckedChanged += new EventHandler(this.OnOptionCheckedChanged);
            this.nameLabel.Location = new System.Drawing.Point(16, 192);
            this.nameLabel.Name = SJ.MY(27198);
            this.nameLabel.Size = new System.Drawing.Size(79, 23);
            this.nameLabel.TabIndex = 7;
            this.nameLabel.Text = SJ.MY(61103);
            this.codeLabel.Location = new System.Drawing.Point(296, 168);
            this.codeLabel.Name = SJ.MY(22311);
            this.codeLabel.Size = new System.Drawing.Size(100, 23);
            this.codeLabel.TabIndex = 9;
            this.codeLabel.Text = SJ.MY(62863);
            this.nameTextBox.Location = new System.Drawing.Point(144, 189);
            this.nameTextBox.Name = SJ.MY(62882);
            this.nameTextBox.Size = new System.Drawing.Size(128, 20);
            this.nameTextBox.TabIndex = 8;
            this.codeTextBox.Location = new System.Drawing.Point(424, 165);
            this.codeTextBox.MaxLength = 6;
            this.codeTextBox.Name = SJ.MY(62905);
            this.codeTextBox.Size = new System.Drawing.Size(56, 20);
            this.codeTextBox.TabIndex = 10;
            this.detailLabel.Location = new System.Drawing.Point(296, 192);
            this.detailLabel.Name = SJ.MY(26052);
            this.detailLabel.Size = new System.Drawing.Size(100, 23);
            this.detailLabel.TabIndex = 11;
            this.detailLabel.Text = SJ.MY(62926);
            this.detailTextBox.Location = new System.Drawing.Point(424, 189);
            this.detailTextBox.Name = SJ.MY(62949);
            this.detailTextBox.Size = new System.Drawing.Size(128, 20);
            this.detailTextBox.TabIndex = 12;
            this.outputFileTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.outputFileTextBox.Location = new System.Drawing.Point(16, 353);
            this.outputFileTextBox.Name = SJ.MY(62974);
            this.outputFileTextBox.Size = new System.Drawing.Size(184, 20);
            this.outputFileTextBox.TabIndex = 15;
            this.browseOutputButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.browseOutputButton.Location = new System.Drawing.Point(208, 353);
            this.browseOutputButton.Name = SJ.MY(45544);
            this.browseOutputButton.Size = new System.Drawing.Size(75, 23);
            this.browseOutputButton.TabIndex = 16;
            this.browseOutputButton.Text = SJ.MY(63001);
            this.browseOutputButton.Click += new EventHandler(this.OnBrowseOutputClick);
            this.outputFileLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.outputFileLabel.Location = new System.Drawing.Point(16, 338);
            this.outputFileLabel.Name = SJ.MY(24348);
            this.outputFileLabel.Size = new System.Drawing.Size(100, 13);
            this.outputFileLabel.TabIndex = 14;
            this.outputFileLabel.Text = SJ.MY(63014);
            this.sourceFileTextBox.Enabled = false;
            this.sourceFileTextBox.Location = new System.Drawing.Point(296, 48);
            this.sourceFileTextBox.Name = SJ.MY(63039);
            this.sourceFileTextBox.Size = new System.Drawing.Size(176, 20);
            this.sourceFileTextBox.TabIndex = 3;
            this.browseSourceButton.Enabled = false;
            this.browseSourceButton.Location = new System.Drawing.Point(480, 48);
            this.browseSourceButton.Name = SJ.MY(63060);
            this.browseSourceButton.Size = new System.Drawing.Size(75, 23);
            this.browseSourceButton.TabIndex = 4;
            this.browseSourceButton.Text = SJ.MY(63001);
            this.browseSourceButton.Click += new EventHandler(this.OnBrowseSourceClick);
            this.presetsRadio.Checked = true;
            this.presetsRadio.Location = new System.Drawing.Point(16, 16);
            this.presetsRadio.Name = SJ.MY(63085);
            this.presetsRadio.Size = new System.Drawing.Size(104, 24);
            this.presetsRadio.TabIndex = 0;
            this.presetsRadio.TabStop = true;
            this.presetsRadio.Text = SJ.MY(63104);
            this.presetsRadio.CheckedChanged += new EventHandler(this.OnPresetsRadioCheckedChanged);
            this.fileRadio.Enabled = false;
            this.fileRadio.Location = new System.Drawing.Point(296, 16);
            this.fileRadio.Name = SJ.MY(63129);
            this.fileRadio.Size = new System.Drawing.Size(104, 24);
            this.fileRadio.TabIndex = 1;
            this.fileRadio.Text = SJ.MY(63146);
            this.fileRadio.CheckedChanged += new EventHandler(this.OnFileRadioCheckedChanged);
            this.subOptionCheckBox.Enabled = false;
            this.subOptionCheckBox.Location = new System.Drawing.Point(296, 120);
            this.subOptionCheckBox.Name = SJ.MY(63163);
            this.subOptionCheckBox.Size = new System.Drawing.Size(136, 24);
            this.subOptionCheckBox.TabIndex = 18;
            this.subOptionCheckBox.Text = SJ.MY(63186);
            this.limitCheckBox.AutoSize = true;
            this.limitCheckBox.Location = new System.Drawing.Point(424, 92);
            this.limitCheckBox.Name = SJ.MY(63221);
            this.limitCheckBox.Size = new System.Drawing.Size(107, 17);
            this.limitCheckBox.TabIndex = 19;
            this.limitCheckBox.Text = SJ.MY(63268);
            this.limitCheckBox.UseVisualStyleBackColor = true;
            this.limitCheckBox.CheckedChanged += new EventHandler(this.OnLimitCheckedChanged);
            this.limitUpDown.Enabled = false;
            this.limitUpDown.Location = new System.Drawing.Point(424, 120);
            this.limitUpDown.Minimum = new Decimal(new int[4]{ 2, 0, 0, 0 });
            this.limitUpDown.Name = SJ.MY(3154);
            this.limitUpDown.Size = new System.Drawing.Size(48, 20);
            this.limitUpDown.TabIndex = 20;
            this.limitUpDown.Value = new Decimal(new int[4]{ 2, 0, 0, 0 });
            this.formatGroupBox.Controls.Add((Control) this.extraFormatRadio);
            this.formatGroupBox.Controls.Add((Control) this.voiceInfoFormatRadio);
            this.formatGroupBox.Controls.Add((Control) this.configuredFormatRadio);
            this.formatGroupBox.Controls.Add((Control) this.standardFormatRadio);
            this.formatGroupBox.Location = new System.Drawing.Point(289, 245);
            this.formatGroupBox.Name = SJ.MY(63301);
            this.formatGroupBox.Size = new System.Drawing.Size(266, 98);
            this.formatGroupBox.TabIndex = 23;
            this.formatGroupBox.TabStop = false;
            this.formatGroupBox.Text = SJ.MY(63330);
            this.extraFormatRadio.AutoSize = true;
            this.extraFormatRadio.Location = new System.Drawing.Point(135, 25);
            this.extraFormatRadio.Name = SJ.MY(63353);
            this.extraFormatRadio.Size = new System.Drawing.Size(93, 17);
            this.extraFormatRadio.TabIndex = 3;
            this.extraFormatRadio.TabStop = true;
            this.extraFormatRadio.Text = SJ.MY(63398);
            this.extraFormatRadio.UseVisualStyleBackColor = true;
            this.extraFormatRadio.Visible = false;
            this.voiceInfoFormatRadio.AutoSize = true;
            this.voiceInfoFormatRadio.Location = new System.Drawing.Point(16, 70);
            this.voiceInfoFormatRadio.Name = SJ.MY(63421);
            this.voiceInfoFormatRadio.Size = new System.Drawing.Size(74, 17);
            this.voiceInfoFormatRadio.TabIndex = 2;
            this.voiceInfoFormatRadio.Text = SJ.MY(63462);
            this.voiceInfoFormatRadio.UseVisualStyleBackColor = true;
            this.voiceInfoFormatRadio.Visible = false;
            this.voiceInfoFormatRadio.CheckedChanged += new EventHandler(this.OnVoiceInfoRadioCheckedChanged);
            this.configuredFormatRadio.AutoSize = true;
            this.configuredFormatRadio.Location = new System.Drawing.Point(16, 47);
            this.configuredFormatRadio.Name = SJ.MY(63481);
            this.configuredFormatRadio.Size = new System.Drawing.Size(66, 17);
            this.configuredFormatRadio.TabIndex = 1;
            this.configuredFormatRadio.Text = SJ.MY(63520);
            this.configuredFormatRadio.UseVisualStyleBackColor = true;
            this.configuredFormatRadio.Visible = false;
            this.standardFormatRadio.AutoSize = true;
            this.standardFormatRadio.Checked = true;
            this.standardFormatRadio.Location = new System.Drawing.Point(16, 24);
            this.standardFormatRadio.Name = SJ.MY(63537);
            this.standardFormatRadio.Size = new System.Drawing.Size(113, 17);
            this.standardFormatRadio.TabIndex = 0;
            this.standardFormatRadio.TabStop = true;
            this.standardFormatRadio.Text = SJ.MY(63588);
            this.standardFormatRadio.UseVisualStyleBackColor = true;
            this.voiceGroupBox.Controls.Add((Control) this.ageComboBox);
            this.voiceGroupBox.Controls.Add((Control) this.genderComboBox);
            this.voiceGroupBox.Controls.Add((Control) this.ageLabel);
            this.voiceGroupBox.Controls.Add((Control) this.genderLabel);
            this.voiceGroupBox.Enabled = false;
            this.voiceGroupBox.Location = new System.Drawing.Point(12, 245);
            this.voiceGroupBox.Name = SJ.MY(63619);
            this.voiceGroupBox.Size = new System.Drawing.Size(260, 87);
            this.voiceGroupBox.TabIndex = 24;
            this.voiceGroupBox.TabStop = false;
            this.voiceGroupBox.Text = SJ.MY(63666);
            this.voiceGroupBox.Visible = false;
            this.ageComboBox.FormattingEnabled = true;
            this.ageComboBox.Location = new System.Drawing.Point(132, 48);
            this.ageComboBox.Name = SJ.MY(63707);
            this.ageComboBox.Size = new System.Drawing.Size(121, 21);
            this.ageComboBox.TabIndex = 3;
            this.ageComboBox.SelectedIndexChanged += new EventHandler(this.OnAgeSelectionChanged);
            this.genderComboBox.FormattingEnabled = true;
            this.genderComboBox.Location = new System.Drawing.Point(132, 21);
            this.genderComboBox.Name = SJ.MY(63724);
            this.genderComboBox.Size = new System.Drawing.Size(121, 21);
            this.genderComboBox.TabIndex = 2;
            this.genderComboBox.SelectedIndexChanged += new EventHandler(this.OnGenderSelectionChanged);
            this.ageLabel.AutoSize = true;
            this.ageLabel.Location = new System.Drawing.Point(6, 51);
            this.ageLabel.Name = SJ.MY(63747);
            this.ageLabel.Size = new System.Drawing.Size(29, 13);
            this.ageLabel.TabIndex = 1;
            this.ageLabel.Text = SJ.MY(63764);
            this.genderLabel.AutoSize = true;
            this.genderLabel.Location = new System.Drawing.Point(6, 24);
            this.genderLabel.Name = SJ.MY(63773);
            this.genderLabel.Size = new System.Drawing.Size(45, 13);
            this.genderLabel.TabIndex = 0;
            this.genderLabel.Text = SJ.MY(63796);
            this.additionalLabel.Location = new System.Drawing.Point(16, 215);
            this.additionalLabel.Name = SJ.MY(193);
            this.additionalLabel.Size = new System.Drawing.Size(100, 23);
            this.additionalLabel.TabIndex = 25;
            this.additionalLabel.Text = SJ.MY(63811);
            this.additionalTextBox.Location = new System.Drawing.Point(144, 212);
            this.additionalTextBox.Name = SJ.MY(63842);
            this.additionalTextBox.Size = new System.Drawing.Size(128, 20);
            this.additionalTextBox.TabIndex = 26;
            this.additionalTextBox.Text = SJ.MY(20759);
            this.editPresetButton.Location = new System.Drawing.Point(144, 17);
            this.editPresetButton.Name = SJ.MY(63871);
            this.editPresetButton.Size = new System.Drawing.Size(128, 23);
            this.editPresetButton.TabIndex = 27;
            this.editPresetButton.Text = SJ.MY(63902);
            this.editPresetButton.UseVisualStyleBackColor = true;
            this.editPresetButton.Click += new EventHandler(this.OnEditPresetClick);
            this.detailsButton.Location = new System.Drawing.Point(101, 187);
            this.detailsButton.Name = SJ.MY(63943);
            this.detailsButton.Size = new System.Drawing.Size(37, 23);
            this.detailsButton.TabIndex = 28;
            this.detailsButton.Text = SJ.MY(4876);
            this.detailsButton.UseVisualStyleBackColor = true;
            this.detailsButton.Click += new EventHandler(this.OnDetailsClick);
            this.AcceptButton = (IButtonControl) this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 389);
            this.Controls.Add((Control) this.detailsButton);
            this.Controls.Add((Control) this.editPresetButton);
            this.Controls.Add((Control) this.additionalTextBox);
            this.Controls.Add((Control) this.additionalLabel);
            this.Controls.Add((Control) this.voiceGroupBox);
            this.Controls.Add((Control) this.formatGroupBox);
            this.Controls.Add((Control) this.limitUpDown);
            this.Controls.Add((Control) this.limitCheckBox);
            this.Controls.Add((Control) this.subOptionCheckBox);
            this.Controls.Add((Control) this.fileRadio);
            this.Controls.Add((Control) this.presetsRadio);
            this.Controls.Add((Control) this.browseSourceButton);
            this.Controls.Add((Control) this.sourceFileTextBox);
            this.Controls.Add((Control) this.outputFileLabel);
            this.Controls.Add((Control) this.browseOutputButton);
            this.Controls.Add((Control) this.outputFileTextBox);
            this.Controls.Add((Control) this.detailTextBox);
            this.Controls.Add((Control) this.detailLabel);
            this.Controls.Add((Control) this.codeTextBox);
            this.Controls.Add((Control) this.nameTextBox);
            this.Controls.Add((Control) this.codeLabel);
            this.Controls.Add((Control) this.nameLabel);
            this.Controls.Add((Control) this.optionCheckBox);
            this.Controls.Add((Control) this.numberLabel);
            this.Controls.Add((Control) this.numberTextBox);
            this.Controls.Add((Control) this.okButton);
            this.Controls.Add((Control) this.presetList);
            this.Name = SJ.MY(63986);
            this.Text = SJ.MY(64019);
            this.limitUpDown.EndInit();
            this.formatGroupBox.ResumeLayout(false);
            this.formatGroupBox.PerformLayout();
            this.voiceGroupBox.ResumeLayout(false);
            this.voiceGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // With the file source chosen, nothing is copied into packInfo, but the button's
            // DialogResult still closes the form with OK.
            if (this.fileRadio.Checked)
                return;
            this.packInfo.MY = this.nameTextBox.Text;
            // int.Parse throws on empty or non-numeric text, so both number fields need digits.
            this.packInfo.MY = int.Parse(this.numberTextBox.Text);
            this.packInfo.YY = int.Parse(this.codeTextBox.Text);
            this.packInfo.SY = this.detailTextBox.Text;
            this.packInfo.MY = this.optionCheckBox.Checked;
            // The sub-option only counts when the main option is also checked: sub checked but
            // option unchecked gives false.
            this.packInfo.YY = this.subOptionCheckBox.Checked && this.optionCheckBox.Checked;
            // Reset to 0 first, so an unchecked limit always leaves 0. With the limit checked and
            // the spinner at 5, it becomes 5.
            this.packInfo.SY = 0;
            if (this.additionalTextBox.Text.Length > 0)
                this.packInfo.PY = this.additionalTextBox.Text;
            if (!this.limitCheckBox.Checked || this.limitUpDown.Value <= Decimal.Zero)
                return;
            this.packInfo.SY = (int) this.limitUpDown.Value;
        }

        /// <summary>
        /// The chosen path is stored only on OK; cancelling keeps the previous text.
        /// </summary>
        private void OnBrowseOutputClick(object sender, EventArgs e)
        {
            this.saveFileDialog.Filter = SJ.MY(64062);
            if (this.saveFileDialog.ShowDialog((IWin32Window) this) != DialogResult.OK)
                return;
            this.outputFileTextBox.Text = this.saveFileDialog.FileName;
        }

        /// <summary>
        /// This handler and the next both fire when the pair of radios toggles, and they set the
        /// same three controls to the same states.
        /// </summary>
        private void OnFileRadioCheckedChanged(object sender, EventArgs e)
        {
            this.presetList.Enabled = !this.fileRadio.Checked;
            this.sourceFileTextBox.Enabled = this.fileRadio.Checked;
            this.browseSourceButton.Enabled = this.fileRadio.Checked;
        }

        private void OnPresetsRadioCheckedChanged(object sender, EventArgs e)
        {
            this.presetList.Enabled = this.presetsRadio.Checked;
            this.sourceFileTextBox.Enabled = !this.presetsRadio.Checked;
            this.browseSourceButton.Enabled = !this.presetsRadio.Checked;
        }

        private void OnBrowseSourceClick(object sender, EventArgs e)
        {
            this.openFileDialog.Filter = SJ.MY(64135);
            if (this.openFileDialog.ShowDialog((IWin32Window) this) != DialogResult.OK)
                return;
            this.sourceFileTextBox.Text = this.openFileDialog.FileName;
        }

        /// <summary>
        /// Disabling the sub-option box does not uncheck it; OnOkClick masks it with the option
        /// instead.
        /// </summary>
        private void OnOptionCheckedChanged(object sender, EventArgs e) => this.subOptionCheckBox.Enabled = this.optionCheckBox.Checked;

        private void OnLimitCheckedChanged(object sender, EventArgs e) => this.limitUpDown.Enabled = this.limitCheckBox.Checked;

        private void OnVoiceInfoRadioCheckedChanged(object sender, EventArgs e) => this.voiceGroupBox.Enabled = this.voiceInfoFormatRadio.Checked;

        /// <summary>
        /// Shows the first selected preset's gender and age in the combo boxes by enum name. It
        /// does this only in voice-info mode, and raises the flag so the change handlers do not
        /// write the same values back.
        /// </summary>
        private void OnPresetSelectionChanged(object sender, EventArgs e)
        {
            if (!this.voiceInfoFormatRadio.Checked || this.presetList.SelectedItems.Count <= 0)
                return;
            ZalriDor.VoiceMorph.PresetItem selectedItem = this.presetList.SelectedItems[0] as ZalriDor.VoiceMorph.PresetItem;
            this.updatingVoiceLists = true;
            this.genderComboBox.SelectedItem = (object) selectedItem.VoiceGender.ToString();
            this.ageComboBox.SelectedItem = (object) selectedItem.VoiceAge.ToString();
            this.updatingVoiceLists = false;
        }

        /// <summary>
        /// Parses the chosen name back to the enum and stores it on the selected preset object
        /// itself, so the list item changes at once, without waiting for OK.
        /// </summary>
        private void OnGenderSelectionChanged(object sender, EventArgs e)
        {
            if (this.updatingVoiceLists || !this.voiceInfoFormatRadio.Checked || this.presetList.SelectedItems.Count <= 0)
                return;
            ZalriDor.VoiceMorph.PresetItem selectedItem = this.presetList.SelectedItems[0] as ZalriDor.VoiceMorph.PresetItem;
            string selectedGender = this.genderComboBox.SelectedItem as string;
            ZalriDor.VoiceMorph.PresetItem.Gender gender = (ZalriDor.VoiceMorph.PresetItem.Gender) Enum.Parse(typeof (ZalriDor.VoiceMorph.PresetItem.Gender), selectedGender);
            selectedItem.VoiceGender = gender;
        }

        /// <summary>
        /// Same write-back as the gender handler, for the age value.
        /// </summary>
        private void OnAgeSelectionChanged(object sender, EventArgs e)
        {
            if (this.updatingVoiceLists || !this.voiceInfoFormatRadio.Checked || this.presetList.SelectedItems.Count <= 0)
                return;
            ZalriDor.VoiceMorph.PresetItem selectedItem = this.presetList.SelectedItems[0] as ZalriDor.VoiceMorph.PresetItem;
            string selectedAge = this.ageComboBox.SelectedItem as string;
            ZalriDor.VoiceMorph.PresetItem.Age age = (ZalriDor.VoiceMorph.PresetItem.Age) Enum.Parse(typeof (ZalriDor.VoiceMorph.PresetItem.Age), selectedAge);
            selectedItem.VoiceAge = age;
        }

        /// <summary>
        /// Does nothing when no row is selected; otherwise the selected preset object is handed to
        /// a CU dialog shown modally.
        /// </summary>
        private void OnEditPresetClick(object sender, EventArgs e)
        {
            if (this.presetList.SelectedIndex == -1)
                return;
            new CU(this.presetList.SelectedItem as ZalriDor.VoiceMorph.PresetItem).ShowDialog((IWin32Window) this);
        }

        private void OnDetailsClick(object sender, EventArgs e)
        {
            // The name is copied before YU opens, so it sees the current text even before OK is
            // pressed.
            this.packInfo.MY = this.nameTextBox.Text;
            new YU(this.packInfo).ShowDialog((IWin32Window) this);
        }
    }
}
