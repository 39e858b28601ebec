/*
 * Editor dialog for one effect. Two sliders scale the effect's DelayTime and DistortionLevel and
 * pass each change to PostEffectsManager.Instance.MY(pe), which rebuilds the chain and stores the
 * effect. The toggle button asks the manager to flip the stored effect, then reads the stored
 * state back. While open, the form listens to EventHub's CWEvent so a switch made elsewhere
 * updates the button, and it drops that subscription when disposed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ServiceModel;

using ZalriDor.MorphGlue;

namespace A {
    public partial class ClubXForm : Form {
        /// <summary>
        /// The effect being edited, given by the constructor. Every handler reads or writes it, so
        /// it is assigned before the hub subscription.
        /// </summary>
        private ZalriDor.MorphGlue.PostEffect pe = null;
        private System.Windows.Forms.PictureBox visualizer;
        private System.Windows.Forms.GroupBox groupbox;
        private System.Windows.Forms.TrackBar trackbarBeat;
        private System.Windows.Forms.TrackBar trackbarSpeed;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ImageList ImageList1;
        private System.Windows.Forms.CheckBox activeButton;
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClubXForm));
            this.visualizer = new System.Windows.Forms.PictureBox();
            this.groupbox = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.trackbarSpeed = new System.Windows.Forms.TrackBar();
            this.trackbarBeat = new System.Windows.Forms.TrackBar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.activeButton = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.visualizer)).BeginInit();
            this.groupbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarBeat)).BeginInit();
            this.SuspendLayout();
            // 
            // visualizer
            // 
            this.visualizer.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.visualizer, SJ.MY(3862));
            this.visualizer.Name = SJ.MY(3862);
            this.visualizer.TabStop = false;
            // 
            // groupbox
            // 
            resources.ApplyResources(this.groupbox, SJ.MY(4113));
            this.groupbox.Controls.Add(this.label7);
            this.groupbox.Controls.Add(this.label6);
            this.groupbox.Controls.Add(this.label5);
            this.groupbox.Controls.Add(this.label4);
            this.groupbox.Controls.Add(this.label3);
            this.groupbox.Controls.Add(this.label2);
            this.groupbox.Controls.Add(this.label1);
            this.groupbox.Controls.Add(this.trackbarBeat);
            this.groupbox.Controls.Add(this.trackbarSpeed);
            this.groupbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupbox.Name = SJ.MY(4113);
            this.groupbox.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, SJ.MY(27198));
            this.label7.Name = SJ.MY(27198);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, SJ.MY(193));
            this.label6.Name = SJ.MY(193);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, SJ.MY(40346));
            this.label5.Name = SJ.MY(40346);
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label4, SJ.MY(40369));
            this.label4.Name = SJ.MY(40369);
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label3, SJ.MY(40400));
            this.label3.Name = SJ.MY(40400);
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, SJ.MY(39181));
            this.label2.Name = SJ.MY(39181);
            this.toolTip.SetToolTip(this.label2, resources.GetString(SJ.MY(40429)));
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, SJ.MY(35297));
            this.label1.Name = SJ.MY(35297);
            this.toolTip.SetToolTip(this.label1, resources.GetString(SJ.MY(35618)));
            // 
            // trackbarSpeed
            // 
            resources.ApplyResources(this.trackbarSpeed, SJ.MY(35318));
            this.trackbarSpeed.Maximum = 101;
            this.trackbarSpeed.Minimum = 1;
            this.trackbarSpeed.Name = SJ.MY(35318);
            this.toolTip.SetToolTip(this.trackbarSpeed, resources.GetString(SJ.MY(35339)));
            this.trackbarSpeed.TickFrequency = 10;
            this.trackbarSpeed.Value = 51;
            this.trackbarSpeed.Scroll += new System.EventHandler(this.speedTrackbar_Scroll);
            // 
            // trackbarBeat
            // 
            resources.ApplyResources(this.trackbarBeat, SJ.MY(39111));
            this.trackbarBeat.LargeChange = 1;
            this.trackbarBeat.Name = SJ.MY(39111);
            this.toolTip.SetToolTip(this.trackbarBeat, resources.GetString(SJ.MY(39138)));
            this.trackbarBeat.Value = 10;
            this.trackbarBeat.Scroll += new System.EventHandler(this.beatTrackbar_Scroll);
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
            // DB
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
            this.Name = SJ.MY(40472);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.YoutubeForm_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClubXForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.visualizer)).EndInit();
            this.groupbox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackbarSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarBeat)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitializeComponent runs first because the sliders and button it creates are written
        /// right after.
        /// </summary>
        public ClubXForm(ZalriDor.MorphGlue.PostEffect pe)
        {
        	this.InitializeComponent();
        	this.pe = pe;
        	// The slider shows DelayTime times 10000, the inverse of speedTrackbar_Scroll. So
        	// 0.0051 shows as 51, and anything above 0.0101 is held at 101 by SetTrack.
        	PostEffectsManager.SetTrack(this.trackbarSpeed, pe.DelayTime * 10000f);
        	PostEffectsManager.SetTrack(this.trackbarBeat, pe.DistortionLevel * 10f);
        	this.updateTextForLanguage(pe.On);
        	EventHub.Instance.CWEvent += this.PostEffectsManager_onPostEffectChange;
        	// Without this the hub would keep the closed form alive and keep calling its handler.
        	this.Disposed += delegate { EventHub.Instance.CWEvent -= this.PostEffectsManager_onPostEffectChange; };
        }

        // The PostEffectsManager Changed
        private void PostEffectsManager_onPostEffectChange(ZalriDor.MorphGlue.EffectType ePostEffectType, bool bPremiumContentCleared) {
            if (pe.EffectsType == ePostEffectType) {
                this.updateTextForLanguage(bPremiumContentCleared);
            }
        }

        // Change the delay time
        private void speedTrackbar_Scroll(object sender, System.EventArgs e) {
            // Value 51 becomes 0.0051, and the slider minimum of 1 keeps DelayTime above zero.
            pe.DelayTime = trackbarSpeed.Value / 10000.0f;

            PostEffectsManager.Instance.MY(pe);
        }

        // Change the level
        private void beatTrackbar_Scroll(object sender, EventArgs e) {
            // Each slider step is 0.1, so value 7 stores 0.7.
            pe.DistortionLevel = trackbarBeat.Value / 10.0f;

            PostEffectsManager.Instance.MY(pe);
        }

        // Help
        private void YoutubeForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            try {
                ShellHelper.ShowVersionedMessage(this, SJ.MY(40509));
            } catch {
                DialogResult result = MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
            }

            // Handled stops the default help processing once either message has been shown.
            hlpevent.Handled = true;
        }

        // Change Active
        private void activeButton_CheckedChanged(object sender, EventArgs e) {
            // The checkbox's own Checked state is not used. The stored effect is flipped and then
            // read back, so pe and the button follow what was stored.
            PostEffectsManager.Instance.MY(pe.EffectsType);
            ZalriDor.MorphGlue.PostEffect current = AppPreferences.Instance.GetPostEffect(pe.EffectsType);
            pe.On = current.On;
            this.updateTextForLanguage(current.On);
        }

        // Change the activation image and text
        private void updateTextForLanguage(bool On) {
            // Only text, colour and image change, never Checked, so this does not raise
            // CheckedChanged again. Image 1 marks on and 0 marks off.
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
            // KeyPreview, set in InitializeComponent, lets Escape reach this handler even when a
            // slider has focus.
            if (e.KeyCode == Keys.Escape) {
                this.Close();
            }
        }
    }
}
