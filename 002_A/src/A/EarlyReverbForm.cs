/*
 * Editor dialog for an effect with one slider that sets DistortionLevel directly, without scaling.
 * Each change goes to PostEffectsManager.Instance.MY(pe), which rebuilds the chain and stores the
 * effect. The toggle button flips the stored effect through the manager and reads the result back.
 * A CWEvent subscription, held until disposal, keeps the button in step with switches made
 * elsewhere.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ServiceModel;

using ZalriDor.MorphGlue;

namespace A {
    public partial class EarlyReverbForm : Form {
        private ZalriDor.MorphGlue.PostEffect pe = null;
        private System.Windows.Forms.GroupBox groupbox;
        private System.Windows.Forms.PictureBox visualizer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar trackbarBeat;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ImageList ImageList1;
        private System.Windows.Forms.CheckBox activeButton;
        private System.ComponentModel.IContainer components;

        public EarlyReverbForm(ZalriDor.MorphGlue.PostEffect pe) {
            this.InitializeComponent();
            this.pe = pe;
            // With no scaling, SetTrack only rounds and clamps to 1..8. So 3.6 shows as 4, and 0.2
            // rounds to 0 and is raised to 1.
            PostEffectsManager.SetTrack(this.trackbarBeat, pe.DistortionLevel);
            this.updateTextForLanguage(pe.On);
            EventHub.Instance.CWEvent += this.PostEffectsManager_onPostEffectChange;
            // Removes the hub subscription so a disposed form is no longer called.
            this.Disposed += delegate { EventHub.Instance.CWEvent -= this.PostEffectsManager_onPostEffectChange; };
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EarlyReverbForm));
            this.groupbox = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.trackbarBeat = new System.Windows.Forms.TrackBar();
            this.visualizer = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.activeButton = new System.Windows.Forms.CheckBox();
            this.groupbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarBeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.visualizer)).BeginInit();
            this.SuspendLayout();
            // 
            // groupbox
            // 
            resources.ApplyResources(this.groupbox, SJ.MY(4113));
            this.groupbox.Controls.Add(this.label4);
            this.groupbox.Controls.Add(this.label2);
            this.groupbox.Controls.Add(this.label1);
            this.groupbox.Controls.Add(this.trackbarBeat);
            this.groupbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupbox.Name = SJ.MY(4113);
            this.groupbox.TabStop = false;
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label4, SJ.MY(38687));
            this.label4.Name = SJ.MY(38687);
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, SJ.MY(38714));
            this.label2.Name = SJ.MY(38714);
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, SJ.MY(38613));
            this.label1.Name = SJ.MY(38613);
            this.toolTip.SetToolTip(this.label1, resources.GetString(SJ.MY(38642)));
            // 
            // trackbarBeat
            // 
            resources.ApplyResources(this.trackbarBeat, SJ.MY(39632));
            this.trackbarBeat.LargeChange = 1;
            this.trackbarBeat.Maximum = 8;
            this.trackbarBeat.Minimum = 1;
            this.trackbarBeat.Name = SJ.MY(39632);
            this.toolTip.SetToolTip(this.trackbarBeat, resources.GetString(SJ.MY(39653)));
            this.trackbarBeat.Value = 5;
            this.trackbarBeat.Scroll += new System.EventHandler(this.trackbarSpin_Scroll);
            // 
            // visualizer
            // 
            resources.ApplyResources(this.visualizer, SJ.MY(3862));
            this.visualizer.BackColor = System.Drawing.Color.Black;
            this.visualizer.Name = SJ.MY(3862);
            this.visualizer.TabStop = false;
            // 
            // ImageList1
            // 
            this.ImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(SJ.MY(35395))));
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageList1.Images.SetKeyName(0, SJ.MY(35438));
            this.ImageList1.Images.SetKeyName(1, SJ.MY(35465));
            // 
            // activeButton
            // 
            resources.ApplyResources(this.activeButton, SJ.MY(35376));
            this.activeButton.ImageList = this.ImageList1;
            this.activeButton.Name = SJ.MY(35376);
            this.activeButton.UseVisualStyleBackColor = true;
            this.activeButton.CheckedChanged += new System.EventHandler(this.activeButton_CheckedChanged);
            // 
            // EarlyReverbForm
            // 
            resources.ApplyResources(this, SJ.MY(353));
            this.Controls.Add(this.activeButton);
            this.Controls.Add(this.visualizer);
            this.Controls.Add(this.groupbox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = SJ.MY(39690);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.YoutubeForm_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClubXForm_KeyDown);
            this.groupbox.ResumeLayout(false);
            this.groupbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarBeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.visualizer)).EndInit();
            this.ResumeLayout(false);

        }

        // The PostEffectsManager Changed
        private void PostEffectsManager_onPostEffectChange(ZalriDor.MorphGlue.EffectType ePostEffectType, bool bPremiumContentCleared) {
            // Only notifications for this form's own effect type change the button, and the bool
            // is taken as the new on state.
            if (pe.EffectsType == ePostEffectType) {
                this.updateTextForLanguage(bPremiumContentCleared);
            }
        }

        // Change the distortion level
        private void trackbarSpin_Scroll(object sender, EventArgs e) {
            // Whole slider steps 1 to 8 become the level as they are, so a level set from here is
            // always a whole number.
            pe.DistortionLevel = trackbarBeat.Value;

            PostEffectsManager.Instance.MY(pe);
        }

        // Help
        private void YoutubeForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            try {
                ShellHelper.ShowVersionedMessage(this, SJ.MY(39725));
            } catch {
                MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
            }

            hlpevent.Handled = true;
        }

        // Change Active
        private void activeButton_CheckedChanged(object sender, EventArgs e) {
            // Flip the stored effect first, then copy its stored state into pe so a later slider
            // change sends the right On value.
            PostEffectsManager.Instance.MY(pe.EffectsType);
            ZalriDor.MorphGlue.PostEffect current = AppPreferences.Instance.GetPostEffect(pe.EffectsType);
            pe.On = current.On;
            this.updateTextForLanguage(current.On);
        }

        // Change the activation image and text
        private void updateTextForLanguage(bool On) {
            if (On == true) {
                activeButton.Text = MorphVOXPro.MyResources.ACTIVE;
                activeButton.ForeColor = System.Drawing.Color.Green;
                activeButton.ImageIndex = 1;
            } else {
                activeButton.Text = MorphVOXPro.MyResources.INACTIVE;
                activeButton.ForeColor = System.Drawing.SystemColors.ControlText;
                activeButton.ImageIndex = 0;
            }
        }

        // KeyDown to close
        private void ClubXForm_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Escape) {
                this.Close();
            }
        }
    }
}
