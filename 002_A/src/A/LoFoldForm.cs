/*
 * Provides a fixed dialog for editing one post effect's distortion level and showing whether that
 * effect is on. The constructor keeps the given PostEffect, sets the trackbar from its
 * DistortionLevel, and subscribes to EventHub's CWEvent so that on/off changes made elsewhere for
 * the same EffectType restyle the checkbox. User edits write straight into the shared PostEffect
 * instance and then pass it to PostEffectsManager.Instance.MY.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A
{
    public class LoFoldForm : Form
    {
        private PostEffect postEffect;

        public LoFoldForm(ZalriDor.MorphGlue.PostEffect pe)
        {
        	this.InitializeComponent();
        	this.postEffect = pe;
        	// DistortionLevel is scaled by 100 into trackbar units, and the bar spans -50 to 50,
        	// so a level of 0.25 sets position 25.
        	PostEffectsManager.SetTrack(this.distortionTrackBar, pe.DistortionLevel * 100f);
        	this.UpdateActiveState(pe.On);
        	EventHub.Instance.CWEvent += this.OnEffectStateChanged;
        	// Unsubscribing on Disposed stops the hub from holding and calling a closed form.
        	this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectStateChanged; };
        }

        private void OnEffectStateChanged(EffectType effectType, bool isOn)
        {
            // The hub event fires for every effect type, so only events for this form's type
            // update it.
            if (this.postEffect.EffectsType == effectType)
            {
                this.UpdateActiveState(isOn);
            }
        }

        private void OnDistortionScroll(object sender, EventArgs e)
        {
            // Reverses the constructor's scaling, so position -30 becomes a level of -0.3.
            this.postEffect.DistortionLevel = this.distortionTrackBar.Value / 100f;
            PostEffectsManager.Instance.MY(this.postEffect);
        }

        private void OnResetClick(object sender, EventArgs e)
        {
            // Setting Value in code does not raise Scroll, so the level is written and pushed here
            // explicitly.
            this.distortionTrackBar.Value = 0;
            this.postEffect.DistortionLevel = 0;
            PostEffectsManager.Instance.MY(this.postEffect);
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                ShellHelper.ShowVersionedMessage(this, SJ.MY(42576));
            }
            catch
            {
                // This fallback message is shown only when the help call throws.
                MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
            }
            // Marking the event handled stops any default help processing.
            hlpevent.Handled = true;
        }

        private void OnActiveCheckedChanged(object sender, EventArgs e)
        {
            PostEffectsManager.Instance.MY(this.postEffect.EffectsType);
            // The on state is read back from AppPreferences after the call instead of being taken
            // from the checkbox's Checked value.
            PostEffect effect = AppPreferences.Instance.GetPostEffect(this.postEffect.EffectsType);
            this.postEffect.On = effect.On;
            this.UpdateActiveState(effect.On);
        }

        private void UpdateActiveState(bool isOn)
        {
            if (isOn)
            {
                this.activeCheckBox.Text = MorphVOXPro.MyResources.ACTIVE;
                this.activeCheckBox.ForeColor = Color.Green;
                // Index 1 is the active icon and index 0 the inactive one, in the key order set in
                // InitializeComponent.
                this.activeCheckBox.ImageIndex = 1;
            }
            else
            {
                this.activeCheckBox.Text = MorphVOXPro.MyResources.INACTIVE;
                this.activeCheckBox.ForeColor = SystemColors.ControlText;
                this.activeCheckBox.ImageIndex = 0;
            }
        }

        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Escape reaches this handler and closes the dialog even while a
            // child control has focus.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoFoldForm));
            this.label1 = new Label();
            this.label2 = new Label();
            this.pictureBox = new PictureBox();
            this.toolTip = new ToolTip(this.components);
            this.levelLabel = new Label();
            this.distortionTrackBar = new TrackBar();
            this.groupBox = new GroupBox();
            this.resetButton = new Button();
            this.stateImageList = new ImageList(this.components);
            this.activeCheckBox = new CheckBox();
            ((ISupportInitialize)this.pictureBox).BeginInit();
            ((ISupportInitialize)this.distortionTrackBar).BeginInit();
            this.groupBox.SuspendLayout();
            SuspendLayout();
            this.label1.FlatStyle = FlatStyle.System;
            resources.ApplyResources(this.label1, SJ.MY(42695));
            this.label1.Name = SJ.MY(42695);
            this.label2.FlatStyle = FlatStyle.System;
            resources.ApplyResources(this.label2, SJ.MY(42724));
            this.label2.Name = SJ.MY(42724);
            resources.ApplyResources(this.pictureBox, SJ.MY(3862));
            this.pictureBox.Name = SJ.MY(3862);
            this.pictureBox.TabStop = false;
            this.levelLabel.FlatStyle = FlatStyle.System;
            resources.ApplyResources(this.levelLabel, SJ.MY(42757));
            this.levelLabel.Name = SJ.MY(42757);
            this.toolTip.SetToolTip(this.levelLabel, resources.GetString(SJ.MY(42794)));
            resources.ApplyResources(this.distortionTrackBar, SJ.MY(42847));
            this.distortionTrackBar.Maximum = 50;
            this.distortionTrackBar.Minimum = -50;
            this.distortionTrackBar.Name = SJ.MY(42847);
            this.distortionTrackBar.TickFrequency = 5;
            this.toolTip.SetToolTip(this.distortionTrackBar, resources.GetString(SJ.MY(42882)));
            this.distortionTrackBar.Scroll += new EventHandler(OnDistortionScroll);
            this.groupBox.Controls.Add(this.resetButton);
            this.groupBox.Controls.Add(this.label1);
            this.groupBox.Controls.Add(this.label2);
            this.groupBox.Controls.Add(this.levelLabel);
            this.groupBox.Controls.Add(this.distortionTrackBar);
            this.groupBox.FlatStyle = FlatStyle.System;
            resources.ApplyResources(this.groupBox, SJ.MY(4113));
            this.groupBox.Name = SJ.MY(4113);
            this.groupBox.TabStop = false;
            resources.ApplyResources(this.resetButton, SJ.MY(42933));
            this.resetButton.Name = SJ.MY(42933);
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new EventHandler(this.OnResetClick);
            this.stateImageList.ImageStream = (ImageListStreamer)resources.GetObject(SJ.MY(35395));
            this.stateImageList.TransparentColor = Color.Transparent;
            this.stateImageList.Images.SetKeyName(0, SJ.MY(35438));
            this.stateImageList.Images.SetKeyName(1, SJ.MY(35465));
            resources.ApplyResources(this.activeCheckBox, SJ.MY(35376));
            this.activeCheckBox.ImageList = this.stateImageList;
            this.activeCheckBox.Name = SJ.MY(35376);
            this.activeCheckBox.UseVisualStyleBackColor = true;
            this.activeCheckBox.CheckedChanged += new EventHandler(this.OnActiveCheckedChanged);
            resources.ApplyResources(this, SJ.MY(353));
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.activeCheckBox);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.groupBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            Name = SJ.MY(42956);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.HelpRequested += new HelpEventHandler(OnHelpRequested);
            this.KeyDown += new KeyEventHandler(OnFormKeyDown);
            ((ISupportInitialize)this.pictureBox).EndInit();
            ((ISupportInitialize)this.distortionTrackBar).EndInit();
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            ResumeLayout(false);
        }

        private IContainer components;
        private Label label1;
        private Label label2;
        private PictureBox pictureBox;
        private ToolTip toolTip;
        private Label levelLabel;
        private TrackBar distortionTrackBar;
        private GroupBox groupBox;
        private Button resetButton;
        private ImageList stateImageList;
        private CheckBox activeCheckBox;
    }
}
