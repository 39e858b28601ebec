/*
 * Lets the user adjust two settings of a PostEffect with sliders and hands the changed effect to
 * PostEffectsManager.Instance.MY on every scroll, so each change is heard at once. The constructor
 * keeps the caller's effect as editedEffect, which the sliders change in place. It keeps a clone
 * as originalEffect and maps the effect's DelayTime and DistortionLevel onto slider positions.
 * When the dialog closes with Cancel, the two values are copied back from the clone, while OK
 * keeps the live edits. The help handler builds a page address and opens it, and shows an offline
 * message if that fails.
 */
using A;
using ZalriDor.Security.Client.Helpers;
using ZalriDor.MorphGlue;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace EffectEditors
{
    public class ResampleEffectEditor : Form
    {
        /// <summary>
        /// Scale between the sample-rate slider and DelayTime: slider position p maps to (p + 1) *
        /// 1378.125, so positions 1 to 9 give 2756.25 to 13781.25.
        /// </summary>
        private const float SampleRateStep = 1378.125f;

        /// <summary>
        /// The caller's effect, written in place by both scroll handlers, so the caller sees every
        /// change before OK or Cancel.
        /// </summary>
        private PostEffect editedEffect;

        private PostEffect originalEffect;

        private Button btnOK;

        private Button btnCancel;

        private GroupBox groupBox1;

        private PictureBox pictureBox1;

        private TrackBar trackSampleRate;

        private TrackBar trackBitDepth;

        private Label labelSampleRate;

        private Label labelBitDepth;

        private Label lblBit2;

        private Label lblBit16;

        private Label lblBit4;

        private Label lblBit6;

        private Label lblBit8;

        private Label lblBit10;

        private Label lblBit12;

        private Label lblBit14;

        private Label lblSample2k;

        private Label lblSample5k;

        private Label label1;

        private Label label2;

        private Label label3;

        private ToolTip toolTip;

        private IContainer components;

        public ResampleEffectEditor(PostEffect effect)
        {
            InitializeComponent();
            editedEffect = effect;
            // Cloned before any write, so the Closed handler can put back the values the effect
            // had on entry.
            originalEffect = effect.Clone();
            // Inverts the scroll mapping: a DelayTime of 8268.75 gives 6 - 1 = 5, and Math.Max
            // keeps the result at least the slider minimum of 1.
            trackSampleRate.Value = Math.Max((int)(editedEffect.DelayTime / SampleRateStep) - 1, 1);
            // Halving truncates: a DistortionLevel of 16 gives 8, 9 gives 4, and 1 gives 0, which
            // is raised to 1. Positions past Maximum make the Value setter throw
            // ArgumentOutOfRangeException, so DistortionLevel must stay below 18 and DelayTime
            // below 11 * 1378.125 = 15159.375.
            trackBitDepth.Value = Math.Max((int)(editedEffect.DistortionLevel / 2f), 1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets trackSampleRate to 1 to 9 with ticks every 2 and trackBitDepth to 1 to 8, both with
        /// a LargeChange of 1. The constructor overwrites the designer positions of 5 and 4. Both
        /// sliders are wired to Scroll, which the constructor's Value assignments do not raise.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ResampleEffectEditor));
            btnCancel = new Button();
            btnOK = new Button();
            groupBox1 = new GroupBox();
            label3 = new Label();
            label2 = new Label();
            label1 = new Label();
            lblSample5k = new Label();
            lblSample2k = new Label();
            lblBit14 = new Label();
            lblBit12 = new Label();
            lblBit10 = new Label();
            lblBit8 = new Label();
            lblBit6 = new Label();
            lblBit4 = new Label();
            lblBit16 = new Label();
            lblBit2 = new Label();
            labelBitDepth = new Label();
            labelSampleRate = new Label();
            trackBitDepth = new TrackBar();
            trackSampleRate = new TrackBar();
            pictureBox1 = new PictureBox();
            toolTip = new ToolTip(components);
            groupBox1.SuspendLayout();
            ((ISupportInitialize)trackBitDepth).BeginInit();
            ((ISupportInitialize)trackSampleRate).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            btnCancel.AccessibleDescription = null;
            btnCancel.AccessibleName = null;
            componentResourceManager.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackgroundImage = null;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = null;
            btnCancel.Name = "btnCancel";
            toolTip.SetToolTip(btnCancel, componentResourceManager.GetString("btnCancel.ToolTip"));
            btnOK.AccessibleDescription = null;
            btnOK.AccessibleName = null;
            componentResourceManager.ApplyResources(btnOK, "btnOK");
            btnOK.BackgroundImage = null;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Font = null;
            btnOK.Name = "btnOK";
            toolTip.SetToolTip(btnOK, componentResourceManager.GetString("btnOK.ToolTip"));
            groupBox1.AccessibleDescription = null;
            groupBox1.AccessibleName = null;
            componentResourceManager.ApplyResources(groupBox1, "groupBox1");
            groupBox1.BackgroundImage = null;
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(lblSample5k);
            groupBox1.Controls.Add(lblSample2k);
            groupBox1.Controls.Add(lblBit14);
            groupBox1.Controls.Add(lblBit12);
            groupBox1.Controls.Add(lblBit10);
            groupBox1.Controls.Add(lblBit8);
            groupBox1.Controls.Add(lblBit6);
            groupBox1.Controls.Add(lblBit4);
            groupBox1.Controls.Add(lblBit16);
            groupBox1.Controls.Add(lblBit2);
            groupBox1.Controls.Add(labelBitDepth);
            groupBox1.Controls.Add(labelSampleRate);
            groupBox1.Controls.Add(trackBitDepth);
            groupBox1.Controls.Add(trackSampleRate);
            groupBox1.FlatStyle = FlatStyle.System;
            groupBox1.Font = null;
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            toolTip.SetToolTip(groupBox1, componentResourceManager.GetString("groupBox1.ToolTip"));
            label3.AccessibleDescription = null;
            label3.AccessibleName = null;
            componentResourceManager.ApplyResources(label3, "label3");
            label3.Name = "label3";
            toolTip.SetToolTip(label3, componentResourceManager.GetString("label3.ToolTip"));
            label2.AccessibleDescription = null;
            label2.AccessibleName = null;
            componentResourceManager.ApplyResources(label2, "label2");
            label2.Name = "label2";
            toolTip.SetToolTip(label2, componentResourceManager.GetString("label2.ToolTip"));
            label1.AccessibleDescription = null;
            label1.AccessibleName = null;
            componentResourceManager.ApplyResources(label1, "label1");
            label1.Name = "label1";
            toolTip.SetToolTip(label1, componentResourceManager.GetString("label1.ToolTip"));
            lblSample5k.AccessibleDescription = null;
            lblSample5k.AccessibleName = null;
            componentResourceManager.ApplyResources(lblSample5k, "lblSample5k");
            lblSample5k.Name = "lblSample5k";
            toolTip.SetToolTip(lblSample5k, componentResourceManager.GetString("lblSample5k.ToolTip"));
            lblSample2k.AccessibleDescription = null;
            lblSample2k.AccessibleName = null;
            componentResourceManager.ApplyResources(lblSample2k, "lblSample2k");
            lblSample2k.Name = "lblSample2k";
            toolTip.SetToolTip(lblSample2k, componentResourceManager.GetString("lblSample2k.ToolTip"));
            lblBit14.AccessibleDescription = null;
            lblBit14.AccessibleName = null;
            componentResourceManager.ApplyResources(lblBit14, "lblBit14");
            lblBit14.Name = "lblBit14";
            toolTip.SetToolTip(lblBit14, componentResourceManager.GetString("lblBit14.ToolTip"));
            lblBit12.AccessibleDescription = null;
            lblBit12.AccessibleName = null;
            componentResourceManager.ApplyResources(lblBit12, "lblBit12");
            lblBit12.Name = "lblBit12";
            toolTip.SetToolTip(lblBit12, componentResourceManager.GetString("lblBit12.ToolTip"));
            lblBit10.AccessibleDescription = null;
            lblBit10.AccessibleName = null;
            componentResourceManager.ApplyResources(lblBit10, "lblBit10");
            lblBit10.Name = "lblBit10";
            toolTip.SetToolTip(lblBit10, componentResourceManager.GetString("lblBit10.ToolTip"));
            lblBit8.AccessibleDescription = null;
            lblBit8.AccessibleName = null;
            componentResourceManager.ApplyResources(lblBit8, "lblBit8");
            lblBit8.Name = "lblBit8";
            toolTip.SetToolTip(lblBit8, componentResourceManager.GetString("lblBit8.ToolTip"));
            lblBit6.AccessibleDescription = null;
            lblBit6.AccessibleName = null;
            componentResourceManager.ApplyResources(lblBit6, "lblBit6");
            lblBit6.Name = "lblBit6";
            toolTip.SetToolTip(lblBit6, componentResourceManager.GetString("lblBit6.ToolTip"));
            lblBit4.AccessibleDescription = null;
            lblBit4.AccessibleName = null;
            componentResourceManager.ApplyResources(lblBit4, "lblBit4");
            lblBit4.Name = "lblBit4";
            toolTip.SetToolTip(lblBit4, componentResourceManager.GetString("lblBit4.ToolTip"));
            lblBit16.AccessibleDescription = null;
            lblBit16.AccessibleName = null;
            componentResourceManager.ApplyResources(lblBit16, "lblBit16");
            lblBit16.Name = "lblBit16";
            toolTip.SetToolTip(lblBit16, componentResourceManager.GetString("lblBit16.ToolTip"));
            lblBit2.AccessibleDescription = null;
            lblBit2.AccessibleName = null;
            componentResourceManager.ApplyResources(lblBit2, "lblBit2");
            lblBit2.Name = "lblBit2";
            toolTip.SetToolTip(lblBit2, componentResourceManager.GetString("lblBit2.ToolTip"));
            labelBitDepth.AccessibleDescription = null;
            labelBitDepth.AccessibleName = null;
            componentResourceManager.ApplyResources(labelBitDepth, "labelBitDepth");
            labelBitDepth.FlatStyle = FlatStyle.System;
            labelBitDepth.Font = null;
            labelBitDepth.Name = "labelBitDepth";
            toolTip.SetToolTip(labelBitDepth, componentResourceManager.GetString("labelBitDepth.ToolTip"));
            labelSampleRate.AccessibleDescription = null;
            labelSampleRate.AccessibleName = null;
            componentResourceManager.ApplyResources(labelSampleRate, "labelSampleRate");
            labelSampleRate.FlatStyle = FlatStyle.System;
            labelSampleRate.Font = null;
            labelSampleRate.Name = "labelSampleRate";
            toolTip.SetToolTip(labelSampleRate, componentResourceManager.GetString("labelSampleRate.ToolTip"));
            trackBitDepth.AccessibleDescription = null;
            trackBitDepth.AccessibleName = null;
            componentResourceManager.ApplyResources(trackBitDepth, "trackBitDepth");
            trackBitDepth.BackgroundImage = null;
            trackBitDepth.Font = null;
            trackBitDepth.LargeChange = 1;
            trackBitDepth.Maximum = 8;
            trackBitDepth.Minimum = 1;
            trackBitDepth.Name = "trackBitDepth";
            toolTip.SetToolTip(trackBitDepth, componentResourceManager.GetString("trackBitDepth.ToolTip"));
            trackBitDepth.Value = 4;
            trackBitDepth.Scroll += trackBitDepth_Scroll;
            trackSampleRate.AccessibleDescription = null;
            trackSampleRate.AccessibleName = null;
            componentResourceManager.ApplyResources(trackSampleRate, "trackSampleRate");
            trackSampleRate.BackgroundImage = null;
            trackSampleRate.Font = null;
            trackSampleRate.LargeChange = 1;
            trackSampleRate.Maximum = 9;
            trackSampleRate.Minimum = 1;
            trackSampleRate.Name = "trackSampleRate";
            trackSampleRate.TickFrequency = 2;
            toolTip.SetToolTip(trackSampleRate, componentResourceManager.GetString("trackSampleRate.ToolTip"));
            trackSampleRate.Value = 5;
            trackSampleRate.Scroll += trackSampleRate_Scroll;
            pictureBox1.AccessibleDescription = null;
            pictureBox1.AccessibleName = null;
            componentResourceManager.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.BackColor = Color.Black;
            pictureBox1.BackgroundImage = null;
            pictureBox1.Font = null;
            pictureBox1.ImageLocation = null;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            toolTip.SetToolTip(pictureBox1, componentResourceManager.GetString("pictureBox1.ToolTip"));
            AcceptButton = btnOK;
            AccessibleDescription = null;
            AccessibleName = null;
            componentResourceManager.ApplyResources(this, "$this");
            BackgroundImage = null;
            CancelButton = btnCancel;
            Controls.Add(pictureBox1);
            Controls.Add(groupBox1);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Font = null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            Icon = null;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ResampleEffectEditor";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            toolTip.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
            Closed += ResampleEffectEditor_Closed;
            HelpRequested += ResampleEffectEditor_HelpRequested;
            groupBox1.ResumeLayout(false);
            ((ISupportInitialize)trackBitDepth).EndInit();
            ((ISupportInitialize)trackSampleRate).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }

        private void trackSampleRate_Scroll(object sender, EventArgs e)
        {
            // Position 9 gives 10 * 1378.125 = 13781.25. The step is exact in float, so the
            // constructor maps any value written here back to the same position.
            editedEffect.DelayTime = (trackSampleRate.Value + 1) * SampleRateStep;
            PostEffectsManager.Instance.MY(editedEffect);
        }

        private void trackBitDepth_Scroll(object sender, EventArgs e)
        {
            // Slider positions 1 to 8 give DistortionLevel 2 to 16 in steps of 2, which the
            // constructor halves back into a position.
            editedEffect.DistortionLevel = trackBitDepth.Value * 2;
            PostEffectsManager.Instance.MY(editedEffect);
        }

        private void ResampleEffectEditor_Closed(object sender, EventArgs e)
        {
            // Cancel is the result from the Cancel button, from Escape through CancelButton, and
            // from closing the dialog from its frame.
            if (DialogResult.Cancel == DialogResult)
            {
                // Only these two fields are restored. OK skips this block and keeps the live
                // values.
                editedEffect.DelayTime = originalEffect.DelayTime;
                editedEffect.DistortionLevel = originalEffect.DistortionLevel;
                PostEffectsManager.Instance.MY(editedEffect);
            }
        }

        private void ResampleEffectEditor_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                // A failure in any of these steps, including ShellHelper.ShowMessage, lands in the
                // bare catch, which shows the offline strings from the VoiceMorph resources
                // instead.
                GMY adInfo = NSY.YY(4100); int adId = adInfo.AdId; string adType = adInfo.AdType.ToString();
                string text = string.Format("http://www.voicesupport.example/support/MVPro40/VoiceEffects/ResampleEffect.aspx?ADTYPE={0}&ADID={1}", adType, adId);
                ShellHelper.ShowMessage(this, text);
            }
            catch
            {
                MessageBox.Show(this, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TEXT, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TITLE);
            }
            // Set whether or not the catch ran.
            e.Handled = true;
        }
    }
}
