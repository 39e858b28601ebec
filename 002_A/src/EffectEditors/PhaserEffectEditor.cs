/*
 * Lets the user tune a PostEffect's DelayTime and DistortionLevel with two sliders, handing the
 * changed effect to PostEffectsManager.Instance.MY on every scroll so the change is heard at once.
 * The caller's effect is edited in place. A clone taken in the constructor lets Cancel restore the
 * earlier values on close. The help handler opens a page in the browser and shows an offline
 * message if anything in that path throws.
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
    public class PhaserEffectEditor : Form
    {
        /// <summary>
        /// The caller's own PostEffect, not a copy, so the caller's object already holds each
        /// slider's value before the dialog closes.
        /// </summary>
        private PostEffect editedEffect;

        /// <summary>
        /// Read only by the Closed handler, and only for DelayTime and DistortionLevel.
        /// </summary>
        private PostEffect originalEffect;

        private Button btnOK;

        private Button btnCancel;

        private PictureBox pictureBox1;

        private GroupBox groupBox1;

        private Label label3;

        private Label label1;

        private Label lblSample2k;

        private Label lblHighStrength;

        private Label lblLowStrength;

        private Label labelStrength;

        private Label labelDelay;

        private TrackBar trackStrength;

        private TrackBar trackDelay;

        private ToolTip toolTip;

        private IContainer components;

        public PhaserEffectEditor(PostEffect effect)
        {
            // Must run first: it creates the track bars and gives them designer positions of 10
            // and 51, which the lines below overwrite. The handlers are wired to Scroll, which
            // fires only for mouse or keyboard moves, so these assignments do not call them.
            InitializeComponent();
            editedEffect = effect;
            // The clone is taken before any slider write, so it keeps the values the effect had on
            // entry. Setting Value outside a slider's range throws ArgumentOutOfRangeException, so
            // DelayTime must be under about 0.0102 and DistortionLevel from 0 to under 1.1.
            originalEffect = effect.Clone();
            // Delay slider positions are DelayTime times 10000, so 0.0051 maps to 51, and the
            // floor of 1 matches the slider minimum.
            trackDelay.Value = Math.Max((int)(editedEffect.DelayTime * 10000f), 1);
            // trackStrength keeps the TrackBar default range of 0 to 10, so a DistortionLevel of
            // 0.5 maps to position 5.
            trackStrength.Value = (int)(editedEffect.DistortionLevel * 10f);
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
        /// Sets trackDelay to 1 to 101 with ticks every 10, and gives trackStrength a LargeChange
        /// of 1. Layout and text come from resources keyed by each control's name.
        /// Loader.ResourceLoader.load_resources runs last, after ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PhaserEffectEditor));
            btnOK = new Button();
            btnCancel = new Button();
            pictureBox1 = new PictureBox();
            groupBox1 = new GroupBox();
            label3 = new Label();
            label1 = new Label();
            lblSample2k = new Label();
            lblHighStrength = new Label();
            lblLowStrength = new Label();
            labelStrength = new Label();
            labelDelay = new Label();
            trackStrength = new TrackBar();
            trackDelay = new TrackBar();
            toolTip = new ToolTip(components);
            ((ISupportInitialize)pictureBox1).BeginInit();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)trackStrength).BeginInit();
            ((ISupportInitialize)trackDelay).BeginInit();
            SuspendLayout();
            btnOK.AccessibleDescription = null;
            btnOK.AccessibleName = null;
            componentResourceManager.ApplyResources(btnOK, "btnOK");
            btnOK.BackgroundImage = null;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Font = null;
            btnOK.Name = "btnOK";
            toolTip.SetToolTip(btnOK, componentResourceManager.GetString("btnOK.ToolTip"));
            btnCancel.AccessibleDescription = null;
            btnCancel.AccessibleName = null;
            componentResourceManager.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackgroundImage = null;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = null;
            btnCancel.Name = "btnCancel";
            toolTip.SetToolTip(btnCancel, componentResourceManager.GetString("btnCancel.ToolTip"));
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
            groupBox1.AccessibleDescription = null;
            groupBox1.AccessibleName = null;
            componentResourceManager.ApplyResources(groupBox1, "groupBox1");
            groupBox1.BackgroundImage = null;
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(lblSample2k);
            groupBox1.Controls.Add(lblHighStrength);
            groupBox1.Controls.Add(lblLowStrength);
            groupBox1.Controls.Add(labelStrength);
            groupBox1.Controls.Add(labelDelay);
            groupBox1.Controls.Add(trackStrength);
            groupBox1.Controls.Add(trackDelay);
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
            label1.AccessibleDescription = null;
            label1.AccessibleName = null;
            componentResourceManager.ApplyResources(label1, "label1");
            label1.Name = "label1";
            toolTip.SetToolTip(label1, componentResourceManager.GetString("label1.ToolTip"));
            lblSample2k.AccessibleDescription = null;
            lblSample2k.AccessibleName = null;
            componentResourceManager.ApplyResources(lblSample2k, "lblSample2k");
            lblSample2k.Name = "lblSample2k";
            toolTip.SetToolTip(lblSample2k, componentResourceManager.GetString("lblSample2k.ToolTip"));
            lblHighStrength.AccessibleDescription = null;
            lblHighStrength.AccessibleName = null;
            componentResourceManager.ApplyResources(lblHighStrength, "lblHighStrength");
            lblHighStrength.Name = "lblHighStrength";
            toolTip.SetToolTip(lblHighStrength, componentResourceManager.GetString("lblHighStrength.ToolTip"));
            lblLowStrength.AccessibleDescription = null;
            lblLowStrength.AccessibleName = null;
            componentResourceManager.ApplyResources(lblLowStrength, "lblLowStrength");
            lblLowStrength.Name = "lblLowStrength";
            toolTip.SetToolTip(lblLowStrength, componentResourceManager.GetString("lblLowStrength.ToolTip"));
            labelStrength.AccessibleDescription = null;
            labelStrength.AccessibleName = null;
            componentResourceManager.ApplyResources(labelStrength, "labelStrength");
            labelStrength.Font = null;
            labelStrength.Name = "labelStrength";
            toolTip.SetToolTip(labelStrength, componentResourceManager.GetString("labelStrength.ToolTip"));
            labelDelay.AccessibleDescription = null;
            labelDelay.AccessibleName = null;
            componentResourceManager.ApplyResources(labelDelay, "labelDelay");
            labelDelay.Font = null;
            labelDelay.Name = "labelDelay";
            toolTip.SetToolTip(labelDelay, componentResourceManager.GetString("labelDelay.ToolTip"));
            trackStrength.AccessibleDescription = null;
            trackStrength.AccessibleName = null;
            componentResourceManager.ApplyResources(trackStrength, "trackStrength");
            trackStrength.BackgroundImage = null;
            trackStrength.Font = null;
            trackStrength.LargeChange = 1;
            trackStrength.Name = "trackStrength";
            toolTip.SetToolTip(trackStrength, componentResourceManager.GetString("trackStrength.ToolTip"));
            trackStrength.Value = 10;
            trackStrength.Scroll += trackStrength_Scroll;
            trackDelay.AccessibleDescription = null;
            trackDelay.AccessibleName = null;
            componentResourceManager.ApplyResources(trackDelay, "trackDelay");
            trackDelay.BackgroundImage = null;
            trackDelay.Font = null;
            trackDelay.Maximum = 101;
            trackDelay.Minimum = 1;
            trackDelay.Name = "trackDelay";
            trackDelay.TickFrequency = 10;
            toolTip.SetToolTip(trackDelay, componentResourceManager.GetString("trackDelay.ToolTip"));
            trackDelay.Value = 51;
            trackDelay.Scroll += trackDelay_Scroll;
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
            Name = "PhaserEffectEditor";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            toolTip.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
            Closed += PhaserEffectEditor_Closed;
            HelpRequested += PhaserEffectEditor_HelpRequested;
            ((ISupportInitialize)pictureBox1).EndInit();
            groupBox1.ResumeLayout(false);
            ((ISupportInitialize)trackStrength).EndInit();
            ((ISupportInitialize)trackDelay).EndInit();
            ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }

        private void trackDelay_Scroll(object sender, EventArgs e)
        {
            // Positions 1 to 101 give a DelayTime of 0.0001 to 0.0101.
            editedEffect.DelayTime = trackDelay.Value / 10000f;
            PostEffectsManager.Instance.MY(editedEffect);
        }

        private void trackStrength_Scroll(object sender, EventArgs e)
        {
            // A stored 0.75 opens at position 7 through the constructor's truncating cast. The
            // first scroll replaces it with a multiple of 0.1, such as 0.8 at position 8.
            editedEffect.DistortionLevel = trackStrength.Value / 10f;
            PostEffectsManager.Instance.MY(editedEffect);
        }

        private void PhaserEffectEditor_Closed(object sender, EventArgs e)
        {
            // OK leaves the live edits in place. On Cancel, only the two slider fields are copied
            // back, and the restored effect goes through MY again.
            if (DialogResult.Cancel == DialogResult)
            {
                editedEffect.DelayTime = originalEffect.DelayTime;
                editedEffect.DistortionLevel = originalEffect.DistortionLevel;
                PostEffectsManager.Instance.MY(editedEffect);
            }
        }

        private void PhaserEffectEditor_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                // Any exception from fetching these values, formatting the address or
                // ShellHelper.ShowMessage falls to the catch below.
                GMY adInfo = NSY.YY(4100); int adId = adInfo.AdId; string adType = adInfo.AdType.ToString();
                string text = string.Format("http://www.voicesupport.example/support/MVPro40/VoiceEffects/PhaserEffect.aspx?ADTYPE={0}&ADID={1}", adType, adId);
                ShellHelper.ShowMessage(this, text);
            }
            catch
            {
                MessageBox.Show(this, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TEXT, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TITLE);
            }
            // Marks the help request as handled, so it is not passed on after the page or the
            // message is shown.
            e.Handled = true;
        }
    }
}
