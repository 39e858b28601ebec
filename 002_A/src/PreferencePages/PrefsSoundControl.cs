/*
 * Shows and edits the stored sound preferences held in AppSettings2.GClass74_0. The constructor
 * copies each stored value into a control, clamping or translating it to the control's range.
 * DoPersist later writes the controls back, applying the reverse of each translation. The
 * initializing flag stays true while values are loaded, so that the echo and hum check boxes only
 * raise their quality warning on user clicks. Help requests open a web page, and if that fails an
 * offline message is shown instead.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ZalriDor.VoiceMorph.Properties;

using ns8;
using Dialogs;
using ns12;
using PreferencePages;

namespace PreferencePages
{
    /// <summary>
    /// Implements IPrefUI for the sound settings page. The host assigns AudioEngine and calls
    /// DoPersist to save. Every stored value is read once in the constructor, and later user edits
    /// stay only in the controls until DoPersist runs.
    /// </summary>
    public class PrefsSoundControl : UserControl, ZalriDor.VoiceMorph.IPrefUI
    {
        /// <summary>
        /// Slider positions captured when the page opens, so that saving can tell whether the user
        /// changed them.
        /// </summary>
        private int initialQuality;
        private int initialMorphThreshold;
        private AudioEngine audioEngine;
        /// <summary>
        /// True only while the constructor fills the controls, because setting Checked from code
        /// also raises CheckedChanged.
        /// </summary>
        private bool initializing;
        private Label labelSounds;
        private GroupBox groupSounds;
        private Label labelQuality;
        private TrackBar trackBarQuality;
        private Label lblLow;
        private Label lblHigh;
        private ToolTip toolTip;
        private Label label1;
        private Label label2;
        private Label label3;
        private TrackBar trackBarMorphThreshold;
        private CheckBox chkEchoCancel;
        private Label label5;
        private Label label4;
        private Label label6;
        private TrackBar tbDuplexDelay;
        private TrackBar trackBarUnvoicedThresh;
        private Label labelUnvoiced;
        private Label label7;
        private Label label8;
        private CheckBox checkFullSpectrum;
        private GroupBox groupBox1;
        private CheckBox checkBoxBackgroundCancellation;
        private CheckBox checkBoxHuminator;
        private ComboBox comboHum;
        private IContainer components;

        public AudioEngine AudioEngine
        {
            set
            {
                this.audioEngine = value;
            }
        }

        public PrefsSoundControl()
        {
            // This is set before any Checked assignment below, because InitializeComponent wires
            // the CheckedChanged handlers and each programmatic assignment raises them.
            this.initializing = true;
            this.InitializeComponent();
            // frameSize and overlap together pick one of the four quality steps below.
            // fullSpectrum is read again directly when the check box is filled.
            int frameSize = AppSettings2.GClass74_0.Int32_0;
            int overlap = AppSettings2.GClass74_0.Int32_1;
            bool fullSpectrum = AppSettings2.GClass74_0.Boolean_24;
            // Each stored Int32_0/Int32_1 pair maps to one quality step from 1 to 4. A pair that
            // matches none of these leaves the designer value of 3, so saving would then write
            // 2048 and 8.
            if (1024 == frameSize && 4 == overlap)
            {
                this.trackBarQuality.Value = 1;
            }
            else if (2048 == frameSize && 4 == overlap)
            {
                this.trackBarQuality.Value = 2;
            }
            else if (2048 == frameSize && 8 == overlap)
            {
                trackBarQuality.Value = 3;
            }
            else if (2048 == frameSize && 16 == overlap)
            {
                trackBarQuality.Value = 4;
            }
            // This is captured after the mapping, so an unmatched pair is recorded as 3. Saving
            // without moving the slider then writes 2048 and 8, but PersistQuality sends no
            // notification because the step has not changed.
            this.initialQuality = this.trackBarQuality.Value;
            // Clamps the stored value into the slider's 0..100 range, because an out-of-range
            // Value assignment throws.
            this.trackBarMorphThreshold.Value = Math.Min(this.trackBarMorphThreshold.Maximum, Math.Max(this.trackBarMorphThreshold.Minimum, AppSettings2.GClass74_0.Int32_15));
            // This records the clamped position. A stored 150 shows and records as 100, so
            // DoPersist leaves the 150 in place unless the user moves the slider.
            this.initialMorphThreshold = this.trackBarMorphThreshold.Value;
            // The range has to be in place before Value is assigned below. SetRange also fixes
            // Minimum at 0, beside the designer's Maximum of 3.
            this.tbDuplexDelay.SetRange(0, 3);
            this.tbDuplexDelay.TickFrequency = 1;
            // The stored float is clamped to 0..3 and then truncated by the int cast, so a stored
            // 2.7 shows as 2.
            this.tbDuplexDelay.Value = Math.Min(this.tbDuplexDelay.Maximum, (int)Math.Max((double)this.tbDuplexDelay.Minimum, (double)AppSettings2.GClass74_0.Single_4));
            // Assigning Checked here and in the assignments below raises CheckedChanged. The
            // handlers return early while initializing is true, so no warning dialog appears
            // during load.
            this.chkEchoCancel.Checked = AppSettings2.GClass74_0.Boolean_18;
            // The slider is inverted against 80: a stored 3 shows as 77, and a stored -5 would
            // give 85, which is clamped to 80.
            this.trackBarUnvoicedThresh.Value = Math.Min(this.trackBarUnvoicedThresh.Maximum, Math.Max(this.trackBarUnvoicedThresh.Minimum, 80 - AppSettings2.GClass74_0.Int32_14));

            checkFullSpectrum.Checked = AppSettings2.GClass74_0.Boolean_24;
            checkBoxBackgroundCancellation.Checked = AppSettings2.GClass74_0.Boolean_25;
            checkBoxHuminator.Checked = AppSettings2.GClass74_0.Boolean_26;
            // The items are added in code, and their order fixes the index mapping that DoPersist
            // reads back. They must exist before SelectedIndex is set, because an index into an
            // empty list throws.
            comboHum.Items.Add("60 Гц");
            comboHum.Items.Add("50 Гц");
            
            // Only an exact 60 selects the first entry; any other stored value shows 50 Hz.
            if (AppSettings2.GClass74_0.Int32_16 == 60)
                comboHum.SelectedIndex = 0;
            else
                comboHum.SelectedIndex = 1;

            // From here on, checking the echo or hum box asks the user to confirm.
            this.initializing = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree and applies the values in the resource file. It wires the
        /// CheckedChanged, Load and HelpRequested handlers. The designer slider values of 3, 16 and
        /// 77 are only defaults, and the constructor overwrites them. The morph and unvoiced
        /// sliders keep the TrackBar default Minimum of 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PrefsSoundControl));
            this.labelSounds = new Label();
            this.groupSounds = new GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboHum = new System.Windows.Forms.ComboBox();
            this.checkBoxHuminator = new System.Windows.Forms.CheckBox();
            this.checkBoxBackgroundCancellation = new System.Windows.Forms.CheckBox();
            this.labelQuality = new Label();
            this.trackBarQuality = new TrackBar();
            this.lblLow = new Label();
            this.lblHigh = new Label();
            this.label1 = new Label();
            this.checkFullSpectrum = new System.Windows.Forms.CheckBox();
            this.trackBarMorphThreshold = new TrackBar();
            this.label3 = new Label();
            this.label2 = new Label();
            this.trackBarUnvoicedThresh = new TrackBar();
            this.label8 = new Label();
            this.labelUnvoiced = new Label();
            this.label7 = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.tbDuplexDelay = new TrackBar();
            this.label6 = new Label();
            this.chkEchoCancel = new CheckBox();
            this.toolTip = new ToolTip(this.components);
            this.groupSounds.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.trackBarQuality.BeginInit();
            this.trackBarMorphThreshold.BeginInit();
            this.trackBarUnvoicedThresh.BeginInit();
            this.tbDuplexDelay.BeginInit();
            base.SuspendLayout();
            this.labelSounds.AccessibleDescription = null;
            this.labelSounds.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelSounds, "labelSounds");
            this.labelSounds.BackColor = Color.Black;
            this.labelSounds.ForeColor = Color.White;
            this.labelSounds.Name = "labelSounds";
            this.toolTip.SetToolTip(this.labelSounds, componentResourceManager.GetString("labelSounds.ToolTip"));
            this.groupSounds.AccessibleDescription = null;
            this.groupSounds.AccessibleName = null;
            componentResourceManager.ApplyResources(this.groupSounds, "groupSounds");
            this.groupSounds.BackgroundImage = null;
            this.groupSounds.Controls.Add(this.groupBox1);
            this.groupSounds.Controls.Add(this.label5);
            this.groupSounds.Controls.Add(this.label4);
            this.groupSounds.Controls.Add(this.tbDuplexDelay);
            this.groupSounds.Controls.Add(this.label6);
            this.groupSounds.Controls.Add(this.chkEchoCancel);
            this.groupSounds.Controls.Add(this.labelSounds);
            this.groupSounds.FlatStyle = FlatStyle.System;
            this.groupSounds.Font = null;
            this.groupSounds.Name = "groupSounds";
            this.groupSounds.TabStop = false;
            this.toolTip.SetToolTip(this.groupSounds, componentResourceManager.GetString("groupSounds.ToolTip"));
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.comboHum);
            this.groupBox1.Controls.Add(this.checkBoxHuminator);
            this.groupBox1.Controls.Add(this.checkBoxBackgroundCancellation);
            this.groupBox1.Controls.Add(this.labelQuality);
            this.groupBox1.Controls.Add(this.trackBarQuality);
            this.groupBox1.Controls.Add(this.lblLow);
            this.groupBox1.Controls.Add(this.lblHigh);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkFullSpectrum);
            this.groupBox1.Controls.Add(this.trackBarMorphThreshold);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.trackBarUnvoicedThresh);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.labelUnvoiced);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.toolTip.SetToolTip(this.groupBox1, componentResourceManager.GetString("groupBox1.ToolTip"));
            this.comboHum.AccessibleDescription = null;
            this.comboHum.AccessibleName = null;
            componentResourceManager.ApplyResources(this.comboHum, "comboHum");
            this.comboHum.BackgroundImage = null;
            this.comboHum.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboHum.Font = null;
            this.comboHum.FormattingEnabled = true;
            this.comboHum.Name = "comboHum";
            this.toolTip.SetToolTip(this.comboHum, componentResourceManager.GetString("comboHum.ToolTip"));
            this.checkBoxHuminator.AccessibleDescription = null;
            this.checkBoxHuminator.AccessibleName = null;
            componentResourceManager.ApplyResources(this.checkBoxHuminator, "checkBoxHuminator");
            this.checkBoxHuminator.BackgroundImage = null;
            this.checkBoxHuminator.Font = null;
            this.checkBoxHuminator.Name = "checkBoxHuminator";
            this.toolTip.SetToolTip(this.checkBoxHuminator, componentResourceManager.GetString("checkBoxHuminator.ToolTip"));
            this.checkBoxHuminator.UseVisualStyleBackColor = true;
            this.checkBoxHuminator.CheckedChanged += new EventHandler(this.checkBoxHuminator_CheckedChanged);
            this.checkBoxBackgroundCancellation.AccessibleDescription = null;
            this.checkBoxBackgroundCancellation.AccessibleName = null;
            componentResourceManager.ApplyResources(this.checkBoxBackgroundCancellation, "checkBoxBackgroundCancellation");
            this.checkBoxBackgroundCancellation.BackgroundImage = null;
            this.checkBoxBackgroundCancellation.Font = null;
            this.checkBoxBackgroundCancellation.Name = "checkBoxBackgroundCancellation";
            this.toolTip.SetToolTip(this.checkBoxBackgroundCancellation, componentResourceManager.GetString("checkBoxBackgroundCancellation.ToolTip"));
            this.checkBoxBackgroundCancellation.UseVisualStyleBackColor = true;
            this.labelQuality.AccessibleDescription = null;
            this.labelQuality.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelQuality, "labelQuality");
            this.labelQuality.Font = null;
            this.labelQuality.Name = "labelQuality";
            this.toolTip.SetToolTip(this.labelQuality, componentResourceManager.GetString("labelQuality.ToolTip"));
            this.trackBarQuality.AccessibleDescription = null;
            this.trackBarQuality.AccessibleName = null;
            componentResourceManager.ApplyResources(this.trackBarQuality, "trackBarQuality");
            this.trackBarQuality.BackgroundImage = null;
            this.trackBarQuality.Font = null;
            this.trackBarQuality.LargeChange = 1;
            this.trackBarQuality.Maximum = 4;
            this.trackBarQuality.Minimum = 1;
            this.trackBarQuality.Name = "trackBarQuality";
            this.toolTip.SetToolTip(this.trackBarQuality, componentResourceManager.GetString("trackBarQuality.ToolTip"));
            this.trackBarQuality.Value = 3;
            this.lblLow.AccessibleDescription = null;
            this.lblLow.AccessibleName = null;
            componentResourceManager.ApplyResources(this.lblLow, "lblLow");
            this.lblLow.Font = null;
            this.lblLow.Name = "lblLow";
            this.toolTip.SetToolTip(this.lblLow, componentResourceManager.GetString("lblLow.ToolTip"));
            this.lblHigh.AccessibleDescription = null;
            this.lblHigh.AccessibleName = null;
            componentResourceManager.ApplyResources(this.lblHigh, "lblHigh");
            this.lblHigh.FlatStyle = FlatStyle.System;
            this.lblHigh.Font = null;
            this.lblHigh.Name = "lblHigh";
            this.toolTip.SetToolTip(this.lblHigh, componentResourceManager.GetString("lblHigh.ToolTip"));
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = FlatStyle.System;
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.toolTip.SetToolTip(this.label1, componentResourceManager.GetString("label1.ToolTip"));
            this.checkFullSpectrum.AccessibleDescription = null;
            this.checkFullSpectrum.AccessibleName = null;
            componentResourceManager.ApplyResources(this.checkFullSpectrum, "checkFullSpectrum");
            this.checkFullSpectrum.BackgroundImage = null;
            this.checkFullSpectrum.Font = null;
            this.checkFullSpectrum.Name = "checkFullSpectrum";
            this.toolTip.SetToolTip(this.checkFullSpectrum, componentResourceManager.GetString("checkFullSpectrum.ToolTip"));
            this.trackBarMorphThreshold.AccessibleDescription = null;
            this.trackBarMorphThreshold.AccessibleName = null;
            componentResourceManager.ApplyResources(this.trackBarMorphThreshold, "trackBarMorphThreshold");
            this.trackBarMorphThreshold.BackgroundImage = null;
            this.trackBarMorphThreshold.Font = null;
            this.trackBarMorphThreshold.LargeChange = 1;
            this.trackBarMorphThreshold.Maximum = 100;
            this.trackBarMorphThreshold.Name = "trackBarMorphThreshold";
            this.trackBarMorphThreshold.TickFrequency = 10;
            this.toolTip.SetToolTip(this.trackBarMorphThreshold, componentResourceManager.GetString("trackBarMorphThreshold.ToolTip"));
            this.trackBarMorphThreshold.Value = 16;
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            this.toolTip.SetToolTip(this.label3, componentResourceManager.GetString("label3.ToolTip"));
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label2, "label2");
            this.label2.FlatStyle = FlatStyle.System;
            this.label2.Font = null;
            this.label2.Name = "label2";
            this.toolTip.SetToolTip(this.label2, componentResourceManager.GetString("label2.ToolTip"));
            this.trackBarUnvoicedThresh.AccessibleDescription = null;
            this.trackBarUnvoicedThresh.AccessibleName = null;
            componentResourceManager.ApplyResources(this.trackBarUnvoicedThresh, "trackBarUnvoicedThresh");
            this.trackBarUnvoicedThresh.BackgroundImage = null;
            this.trackBarUnvoicedThresh.Font = null;
            this.trackBarUnvoicedThresh.LargeChange = 1;
            this.trackBarUnvoicedThresh.Maximum = 80;
            this.trackBarUnvoicedThresh.Name = "trackBarUnvoicedThresh";
            this.trackBarUnvoicedThresh.TickFrequency = 5;
            this.toolTip.SetToolTip(this.trackBarUnvoicedThresh, componentResourceManager.GetString("trackBarUnvoicedThresh.ToolTip"));
            this.trackBarUnvoicedThresh.Value = 77;
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label8, "label8");
            this.label8.FlatStyle = FlatStyle.System;
            this.label8.Font = null;
            this.label8.Name = "label8";
            this.toolTip.SetToolTip(this.label8, componentResourceManager.GetString("label8.ToolTip"));
            this.labelUnvoiced.AccessibleDescription = null;
            this.labelUnvoiced.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelUnvoiced, "labelUnvoiced");
            this.labelUnvoiced.Font = null;
            this.labelUnvoiced.Name = "labelUnvoiced";
            this.toolTip.SetToolTip(this.labelUnvoiced, componentResourceManager.GetString("labelUnvoiced.ToolTip"));
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            this.toolTip.SetToolTip(this.label7, componentResourceManager.GetString("label7.ToolTip"));
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label5, "label5");
            this.label5.FlatStyle = FlatStyle.System;
            this.label5.Font = null;
            this.label5.Name = "label5";
            this.toolTip.SetToolTip(this.label5, componentResourceManager.GetString("label5.ToolTip"));
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label4, "label4");
            this.label4.FlatStyle = FlatStyle.System;
            this.label4.Font = null;
            this.label4.Name = "label4";
            this.toolTip.SetToolTip(this.label4, componentResourceManager.GetString("label4.ToolTip"));
            this.tbDuplexDelay.AccessibleDescription = null;
            this.tbDuplexDelay.AccessibleName = null;
            componentResourceManager.ApplyResources(this.tbDuplexDelay, "tbDuplexDelay");
            this.tbDuplexDelay.BackgroundImage = null;
            this.tbDuplexDelay.Font = null;
            this.tbDuplexDelay.LargeChange = 1;
            this.tbDuplexDelay.Maximum = 3;
            this.tbDuplexDelay.Name = "tbDuplexDelay";
            this.toolTip.SetToolTip(this.tbDuplexDelay, componentResourceManager.GetString("tbDuplexDelay.ToolTip"));
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label6, "label6");
            this.label6.FlatStyle = FlatStyle.System;
            this.label6.Font = null;
            this.label6.Name = "label6";
            this.toolTip.SetToolTip(this.label6, componentResourceManager.GetString("label6.ToolTip"));
            this.chkEchoCancel.AccessibleDescription = null;
            this.chkEchoCancel.AccessibleName = null;
            componentResourceManager.ApplyResources(this.chkEchoCancel, "chkEchoCancel");
            this.chkEchoCancel.BackgroundImage = null;
            this.chkEchoCancel.Font = null;
            this.chkEchoCancel.Name = "chkEchoCancel";
            this.toolTip.SetToolTip(this.chkEchoCancel, componentResourceManager.GetString("chkEchoCancel.ToolTip"));
            this.chkEchoCancel.CheckedChanged += new EventHandler(this.chkEchoCancel_CheckedChanged);
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            componentResourceManager.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            base.Controls.Add(this.groupSounds);
            this.Font = null;
            base.Name = "PrefsSoundControl";
            this.toolTip.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
            base.Load += new EventHandler(this.PrefsSoundControl_Load);
            base.HelpRequested += new HelpEventHandler(this.PrefsSoundControl_HelpRequested);
            this.groupSounds.ResumeLayout(false);
            this.groupSounds.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.trackBarQuality.EndInit();
            this.trackBarMorphThreshold.EndInit();
            this.trackBarUnvoicedThresh.EndInit();
            this.tbDuplexDelay.EndInit();
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }

        /// <summary>
        /// Copies every control back into the settings and always returns true.
        /// </summary>
        public bool DoPersist()
        {
            // The four check boxes are written back every time, whether or not they changed.
            AppSettings2.GClass74_0.Boolean_18 = this.chkEchoCancel.Checked;
            AppSettings2.GClass74_0.Boolean_24 = this.checkFullSpectrum.Checked;
            AppSettings2.GClass74_0.Boolean_25 = this.checkBoxBackgroundCancellation.Checked;
            AppSettings2.GClass74_0.Boolean_26 = this.checkBoxHuminator.Checked;

            // This writes the quality pair, and it notifies only if the step changed since the
            // page opened.
            this.PersistQuality();
            // Saved only when changed, so an unedited slider keeps the original stored value even
            // if it was clamped on display.
            if (this.initialMorphThreshold != this.trackBarMorphThreshold.Value)
            {
                AppSettings2.GClass74_0.Int32_15 = this.trackBarMorphThreshold.Value;
            }
            // The slider holds only whole steps from 0 to 3, so the stored float is always 0, 1, 2
            // or 3 after a save.
            AppSettings2.GClass74_0.Single_4 = (float)this.tbDuplexDelay.Value;
            // Reverses the load-time inversion; for example, slider 77 is stored as 3.
            AppSettings2.GClass74_0.Int32_14 = (80 - this.trackBarUnvoicedThresh.Value);

            // Index 0 is 60 Hz because the constructor adds that item first.
            AppSettings2.GClass74_0.Int32_16 = comboHum.SelectedIndex == 0 ? 60 : 50;

            // No input is rejected here, so the caller always receives success.
            return true;
        }

        /// <summary>
        /// Writes the Int32_0/Int32_1 pair for the current quality step.
        /// </summary>
        private void PersistQuality()
        {
            // TrackBar keeps Value within Minimum and Maximum, which are 1 and 4. One of the four
            // cases therefore always matches.
            switch (this.trackBarQuality.Value)
            {
                case 1:
                    AppSettings2.GClass74_0.Int32_0 = 1024;
                    AppSettings2.GClass74_0.Int32_1 = 4;
                    break;
                case 2:
                    AppSettings2.GClass74_0.Int32_0 = 2048;
                    AppSettings2.GClass74_0.Int32_1 = 4;
                    break;
                case 3:
                    AppSettings2.GClass74_0.Int32_0 = 2048;
                    AppSettings2.GClass74_0.Int32_1 = 8;
                    break;
                case 4:
                    AppSettings2.GClass74_0.Int32_0 = 2048;
                    AppSettings2.GClass74_0.Int32_1 = 16;
                    break;
            }
            // The notification goes out only when the step differs from the one the page opened
            // with.
            if (this.initialQuality != this.trackBarQuality.Value)
            {
                // The call gets this page and false. Both come after the pair has been written, so
                // any receiver that reads the settings sees the new values.
                AppEvents.GClass82_0.ResetAudioEngineFFTNotify(this, false);
            }
        }
        /// <summary>
        /// Load runs after the constructor, the first time the control is shown. These strings
        /// therefore replace the ones set in InitializeComponent.
        /// </summary>
        private void PrefsSoundControl_Load(object sender, EventArgs e)
        {
            // Replaces the designer tooltips on these three sliders with strings from Resources.
            toolTip.SetToolTip(this.trackBarQuality, Resources.PREF_SNDQUALITY);
            toolTip.SetToolTip(this.tbDuplexDelay, Resources.PREF_PLAYDELAY);
            toolTip.SetToolTip(this.trackBarUnvoicedThresh, Resources.PREF_UNVOICE_THRESH);
        }

        private void PrefsSoundControl_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                int adId;
                string sAdType;
                // The values returned in adId and sAdType become query arguments of the help
                // address.
                AdInfoProvider.smethod_29(4100, out adId, out sAdType);
                string sUrl = String.Format("http://www.voicetools.example/support/MVPro40/MorphDocPrefs.aspx?ADTYPE={0}&ADID={1}#PrefSoundSettings", sAdType, adId);
                // An exception thrown while opening the page is caught below, and the user sees
                // the offline message.
                BrowserLauncher.smethod_0(this, sUrl);
                
            }
            catch (Exception)
            { 
                // Any failure while building or opening the help address ends up here.
                MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
            }
            // Marks the request as handled so that it does not travel on to parent controls.
            e.Handled = true;
        }

        private void checkBoxHuminator_CheckedChanged(object sender, EventArgs e)
        {
            // When the user declines the warning, the box is unchecked again. That raises this
            // handler once more, but with Checked false, so no second dialog appears.
            if (!initializing)
                if (checkBoxHuminator.Checked)
                    if (! QualityReductionCheck())
                        checkBoxHuminator.Checked = false;
        }

        private void chkEchoCancel_CheckedChanged(object sender, EventArgs e)
        {
            // Works the same way as the hum check box: turning the feature on needs confirmation,
            // and turning it off never asks.
            if (!initializing)
                if (this.chkEchoCancel.Checked)
                    if ( !QualityReductionCheck())
                        chkEchoCancel.Checked = false;
            
        }

        /// <summary>
        /// Returns true only when the user answers Yes to the warning dialog.
        /// </summary>
        private bool QualityReductionCheck()
        {
            // The dialog is shown without an owner window, unlike the offline message, which
            // passes this. It blocks until answered.
            if (DialogResult.Yes == MessageBox.Show(Resources.FEATURE_QUALITY_REDUCTION_MESSAGE,
                Resources.FEATURE_QUALITY_REDUCTION_CAPTION, MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning))
                return true;
            // Answering No gives false, and the calling handler then clears its check box.
            return false;
        }
    }
}
