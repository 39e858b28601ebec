/*
 * Edits three fields of one effect: bubble size, chosen from a three-item list, becomes
 * DistortionLevel 0.25, 0.5 or 0.75; speed, from a 1 to 9 slider, becomes DelayTime in tenths;
 * intensity, from a second slider, becomes Mix in tenths. The constructor keeps the live effect
 * plus a clone. Each handler writes the live object and passes it to
 * PostEffectsManager.Instance.MY. A Cancel close copies all three fields back from the clone. A
 * flag keeps the list handler from writing while the list is being filled.
 */
namespace EffectEditors
{
    using Loader;
    using A;
    using ZalriDor.Security.Client.Helpers;
    using ZalriDor.MorphGlue;
    using ZalriDor.VoiceMorph.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class UnderwaterEffectEditor : Form
    {
        /// <summary>
        /// The caller's effect, edited in place by every control.
        /// </summary>
        private PostEffect editedEffect;
        /// <summary>
        /// Snapshot used only to restore size, speed and intensity on Cancel.
        /// </summary>
        private PostEffect originalEffect;
        /// <summary>
        /// True only while FillBubbleSizes refills the list; the size handler then skips writing the
        /// effect.
        /// </summary>
        private bool fillingSizes;
        private IContainer components;
        private Label labelBubbleRate;
        private ToolTip toolTip;
        private ComboBox comboBubbleSize;
        private Label labelBubbleSize;
        private Button btnOK;
        private PictureBox pictureBox1;
        private TrackBar trackBubbleSpeed;
        private TrackBar trackIntensity;
        private Label labelBalance;
        private Button btnCancel;
        private Label labelIntensityHeavy;
        private Label labelIntensityLight;
        private Label labelBubbleFast;
        private GroupBox groupBox1;
        private Label labelBubbleSpeedSlow;

        public UnderwaterEffectEditor(PostEffect effect)
        {
            this.InitializeComponent();
            this.editedEffect = effect;
            this.originalEffect = effect.Clone();
            this.fillingSizes = false;
            // Must run before the size match below, since it adds the items and selects Medium
            // with the flag set. If the level matches none of the three values, Medium stays
            // selected and the effect is left unchanged.
            this.FillBubbleSizes();
            // Exact float comparison, so only the three values the list itself writes are
            // recognised. Here the flag is clear, so selecting Small or Large fires the handler
            // and re-sends the same level.
            if (this.editedEffect.DistortionLevel == 0.25f)
            {
                this.comboBubbleSize.SelectedIndex = 0;
            }
            else if (this.editedEffect.DistortionLevel == 0.5f)
            {
                this.comboBubbleSize.SelectedIndex = 1;
            }
            else if (this.editedEffect.DistortionLevel == 0.75f)
            {
                this.comboBubbleSize.SelectedIndex = 2;
            }
            // Adding 0.5 before the cast rounds to nearest: DelayTime 0.36 gives 4.1, then 4. The
            // result must fit the slider's 1 to 9 range.
            this.trackBubbleSpeed.Value = (int) ((this.editedEffect.DelayTime * 10f) + 0.5f);
            // Same rounding for Mix: 0.66 gives 7.1, then 7.
            this.trackIntensity.Value = (int) ((this.editedEffect.Mix * 10f) + 0.5f);
        }

        private void comboBubbleSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.fillingSizes)
            {
                if (this.comboBubbleSize.SelectedIndex == 0)
                {
                    this.editedEffect.DistortionLevel = 0.25f;
                }
                else if (this.comboBubbleSize.SelectedIndex == 1)
                {
                    this.editedEffect.DistortionLevel = 0.5f;
                }
                else
                {
                    this.editedEffect.DistortionLevel = 0.75f;
                }
                // Sent on every user change of selection, so the new size is heard without closing
                // the dialog.
                PostEffectsManager.Instance.MY(this.editedEffect);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UnderwaterEffectEditor));
            this.labelBubbleRate = new Label();
            this.comboBubbleSize = new ComboBox();
            this.labelBubbleSize = new Label();
            this.btnOK = new Button();
            this.pictureBox1 = new PictureBox();
            this.toolTip = new ToolTip(this.components);
            this.trackBubbleSpeed = new TrackBar();
            this.trackIntensity = new TrackBar();
            this.labelBalance = new Label();
            this.btnCancel = new Button();
            this.labelIntensityHeavy = new Label();
            this.labelIntensityLight = new Label();
            this.labelBubbleFast = new Label();
            this.groupBox1 = new GroupBox();
            this.labelBubbleSpeedSlow = new Label();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            ((ISupportInitialize) this.trackBubbleSpeed).BeginInit();
            ((ISupportInitialize) this.trackIntensity).BeginInit();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.labelBubbleRate.AccessibleDescription = null;
            this.labelBubbleRate.AccessibleName = null;
            resources.ApplyResources(this.labelBubbleRate, "labelBubbleRate");
            this.labelBubbleRate.Font = null;
            this.labelBubbleRate.Name = "labelBubbleRate";
            this.toolTip.SetToolTip(this.labelBubbleRate, resources.GetString("labelBubbleRate.ToolTip"));
            this.comboBubbleSize.AccessibleDescription = null;
            this.comboBubbleSize.AccessibleName = null;
            resources.ApplyResources(this.comboBubbleSize, "comboBubbleSize");
            this.comboBubbleSize.BackgroundImage = null;
            this.comboBubbleSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBubbleSize.Font = null;
            this.comboBubbleSize.Name = "comboBubbleSize";
            this.toolTip.SetToolTip(this.comboBubbleSize, resources.GetString("comboBubbleSize.ToolTip"));
            this.comboBubbleSize.SelectedIndexChanged += new EventHandler(this.comboBubbleSize_SelectedIndexChanged);
            this.labelBubbleSize.AccessibleDescription = null;
            this.labelBubbleSize.AccessibleName = null;
            resources.ApplyResources(this.labelBubbleSize, "labelBubbleSize");
            this.labelBubbleSize.Font = null;
            this.labelBubbleSize.Name = "labelBubbleSize";
            this.toolTip.SetToolTip(this.labelBubbleSize, resources.GetString("labelBubbleSize.ToolTip"));
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.toolTip.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTip.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            this.trackBubbleSpeed.AccessibleDescription = null;
            this.trackBubbleSpeed.AccessibleName = null;
            resources.ApplyResources(this.trackBubbleSpeed, "trackBubbleSpeed");
            this.trackBubbleSpeed.BackgroundImage = null;
            this.trackBubbleSpeed.Font = null;
            this.trackBubbleSpeed.LargeChange = 1;
            this.trackBubbleSpeed.Maximum = 9;
            this.trackBubbleSpeed.Minimum = 1;
            this.trackBubbleSpeed.Name = "trackBubbleSpeed";
            this.toolTip.SetToolTip(this.trackBubbleSpeed, resources.GetString("trackBubbleSpeed.ToolTip"));
            this.trackBubbleSpeed.Value = 5;
            this.trackBubbleSpeed.Scroll += new EventHandler(this.trackBubbleSpeed_Scroll);
            this.trackIntensity.AccessibleDescription = null;
            this.trackIntensity.AccessibleName = null;
            resources.ApplyResources(this.trackIntensity, "trackIntensity");
            this.trackIntensity.BackgroundImage = null;
            this.trackIntensity.Font = null;
            this.trackIntensity.LargeChange = 1;
            this.trackIntensity.Name = "trackIntensity";
            this.toolTip.SetToolTip(this.trackIntensity, resources.GetString("trackIntensity.ToolTip"));
            this.trackIntensity.Value = 5;
            this.trackIntensity.Scroll += new EventHandler(this.trackIntensity_Scroll);
            this.labelBalance.AccessibleDescription = null;
            this.labelBalance.AccessibleName = null;
            resources.ApplyResources(this.labelBalance, "labelBalance");
            this.labelBalance.Font = null;
            this.labelBalance.Name = "labelBalance";
            this.toolTip.SetToolTip(this.labelBalance, resources.GetString("labelBalance.ToolTip"));
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.toolTip.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.labelIntensityHeavy.AccessibleDescription = null;
            this.labelIntensityHeavy.AccessibleName = null;
            resources.ApplyResources(this.labelIntensityHeavy, "labelIntensityHeavy");
            this.labelIntensityHeavy.Name = "labelIntensityHeavy";
            this.toolTip.SetToolTip(this.labelIntensityHeavy, resources.GetString("labelIntensityHeavy.ToolTip"));
            this.labelIntensityLight.AccessibleDescription = null;
            this.labelIntensityLight.AccessibleName = null;
            resources.ApplyResources(this.labelIntensityLight, "labelIntensityLight");
            this.labelIntensityLight.Name = "labelIntensityLight";
            this.toolTip.SetToolTip(this.labelIntensityLight, resources.GetString("labelIntensityLight.ToolTip"));
            this.labelBubbleFast.AccessibleDescription = null;
            this.labelBubbleFast.AccessibleName = null;
            resources.ApplyResources(this.labelBubbleFast, "labelBubbleFast");
            this.labelBubbleFast.Name = "labelBubbleFast";
            this.toolTip.SetToolTip(this.labelBubbleFast, resources.GetString("labelBubbleFast.ToolTip"));
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.labelIntensityHeavy);
            this.groupBox1.Controls.Add(this.labelIntensityLight);
            this.groupBox1.Controls.Add(this.labelBubbleFast);
            this.groupBox1.Controls.Add(this.labelBubbleSpeedSlow);
            this.groupBox1.Controls.Add(this.trackIntensity);
            this.groupBox1.Controls.Add(this.labelBalance);
            this.groupBox1.Controls.Add(this.trackBubbleSpeed);
            this.groupBox1.Controls.Add(this.labelBubbleRate);
            this.groupBox1.Controls.Add(this.comboBubbleSize);
            this.groupBox1.Controls.Add(this.labelBubbleSize);
            this.groupBox1.FlatStyle = FlatStyle.System;
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.toolTip.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            this.labelBubbleSpeedSlow.AccessibleDescription = null;
            this.labelBubbleSpeedSlow.AccessibleName = null;
            resources.ApplyResources(this.labelBubbleSpeedSlow, "labelBubbleSpeedSlow");
            this.labelBubbleSpeedSlow.Name = "labelBubbleSpeedSlow";
            this.toolTip.SetToolTip(this.labelBubbleSpeedSlow, resources.GetString("labelBubbleSpeedSlow.ToolTip"));
            base.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            base.CancelButton = this.btnCancel;
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.groupBox1);
            this.Font = null;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.HelpButton = true;
            this.Icon = null;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "UnderwaterEffectEditor";
            base.ShowInTaskbar = false;
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            base.FormClosed += new FormClosedEventHandler(this.UnderwaterEffectEditor_FormClosed);
            base.HelpRequested += new HelpEventHandler(this.UnderwaterEffectEditor_HelpRequested);
            ((ISupportInitialize) this.pictureBox1).EndInit();
            ((ISupportInitialize) this.trackBubbleSpeed).EndInit();
            ((ISupportInitialize) this.trackIntensity).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
            ResourceLoader.load_resources(this);
        }

        private void FillBubbleSizes()
        {
            // Clear and the SelectedIndex assignment can both raise SelectedIndexChanged; the flag
            // stops those events from overwriting the effect's size.
            this.fillingSizes = true;
            this.comboBubbleSize.Items.Clear();
            this.comboBubbleSize.Items.Add("Small");
            this.comboBubbleSize.Items.Add("Medium");
            this.comboBubbleSize.Items.Add("Large");
            this.comboBubbleSize.SelectedIndex = 1;
            this.fillingSizes = false;
        }

        private void trackBubbleSpeed_Scroll(object sender, EventArgs e)
        {
            // Slider 1 to 9 maps to DelayTime 0.1 to 0.9; for example, 7 gives 0.7.
            this.editedEffect.DelayTime = this.trackBubbleSpeed.Value / 10f;
            PostEffectsManager.Instance.MY(this.editedEffect);
        }

        private void trackIntensity_Scroll(object sender, EventArgs e)
        {
            // Slider steps map to Mix in tenths; 4 gives 0.4.
            this.editedEffect.Mix = this.trackIntensity.Value / 10f;
            PostEffectsManager.Instance.MY(this.editedEffect);
        }

        private void UnderwaterEffectEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // All three edited fields are restored, not just the size. They are not re-sent to the
            // engine here.
            if (DialogResult.Cancel == base.DialogResult)
            {
                this.editedEffect.DistortionLevel = this.originalEffect.DistortionLevel;
                this.editedEffect.DelayTime = this.originalEffect.DelayTime;
                this.editedEffect.Mix = this.originalEffect.Mix;
                PostEffectsManager.Instance.MY(this.editedEffect);
            }
        }

        private void UnderwaterEffectEditor_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                int id;
                string adType;
                // The out values fill the query string. Any exception up to the browser launch
                // shows the offline message instead.
                GMY adInfo = NSY.YY(0x1004); id = adInfo.AdId; adType = adInfo.AdType.ToString();
                string url = string.Format("http://www.zalridor.com/support/MVPro40/VoiceEffects/UnderwaterEffect.aspx?ADTYPE={0}&ADID={1}", adType, id);
                ShellHelper.ShowMessage(this, url);
            }
            catch
            {
                MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
            }
            // Set in both branches so default help handling does not also run.
            e.Handled = true;
        }
    }
}
