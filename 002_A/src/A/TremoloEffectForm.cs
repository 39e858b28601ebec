/*
 * Editor dialog for an effect with two sliders. Depth maps to DistortionLevel in twentieths and
 * rate maps to Mix in tenths, with each change going to PostEffectsManager.Instance.MY(pe) to
 * rebuild the chain and store the effect. The toggle button flips the stored effect through the
 * manager and reads the result back. A CWEvent subscription, removed on disposal, keeps the button
 * in step with switches made elsewhere.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ServiceModel;

using ZalriDor.MorphGlue;

namespace A {
    public partial class TremoloEffectForm : Form {
        private ZalriDor.MorphGlue.PostEffect pe = null;
        private System.Windows.Forms.GroupBox groupbox;
        private System.Windows.Forms.TrackBar trackBarDepth;
        private System.Windows.Forms.TrackBar trackbarRate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox visualizer;
        private System.Windows.Forms.Label MixLL;
        private System.Windows.Forms.Label DepthLL;
        private System.Windows.Forms.Label RateLL;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ImageList ImageList1;
        private System.Windows.Forms.CheckBox activeButton;
        /// <summary>
        /// Owns the tooltip and image list, so disposing it releases both.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TremoloEffectForm));
            this.groupbox = new System.Windows.Forms.GroupBox();
            this.RateLL = new System.Windows.Forms.Label();
            this.DepthLL = new System.Windows.Forms.Label();
            this.MixLL = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.trackbarRate = new System.Windows.Forms.TrackBar();
            this.trackBarDepth = new System.Windows.Forms.TrackBar();
            this.visualizer = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.activeButton = new System.Windows.Forms.CheckBox();
            this.groupbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.visualizer)).BeginInit();
            this.SuspendLayout();
            // 
            // groupbox
            // 
            resources.ApplyResources(this.groupbox, SJ.MY(4113));
            this.groupbox.Controls.Add(this.RateLL);
            this.groupbox.Controls.Add(this.DepthLL);
            this.groupbox.Controls.Add(this.MixLL);
            this.groupbox.Controls.Add(this.label5);
            this.groupbox.Controls.Add(this.label2);
            this.groupbox.Controls.Add(this.label1);
            this.groupbox.Controls.Add(this.trackbarRate);
            this.groupbox.Controls.Add(this.trackBarDepth);
            this.groupbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupbox.Name = SJ.MY(4113);
            this.groupbox.TabStop = false;
            // 
            // RateLL
            // 
            this.RateLL.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.RateLL, SJ.MY(39840));
            this.RateLL.Name = SJ.MY(39840);
            // 
            // DepthLL
            // 
            this.DepthLL.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.DepthLL, SJ.MY(39877));
            this.DepthLL.Name = SJ.MY(39877);
            // 
            // MixLL
            // 
            this.MixLL.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.MixLL, SJ.MY(39918));
            this.MixLL.Name = SJ.MY(39918);
            // 
            // label5
            // 
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label5, SJ.MY(39953));
            this.label5.Name = SJ.MY(39953);
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, SJ.MY(38613));
            this.label2.Name = SJ.MY(38613);
            this.toolTip.SetToolTip(this.label2, resources.GetString(SJ.MY(38642)));
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, SJ.MY(39990));
            this.label1.Name = SJ.MY(39990);
            this.toolTip.SetToolTip(this.label1, resources.GetString(SJ.MY(40031)));
            // 
            // trackbarRate
            // 
            resources.ApplyResources(this.trackbarRate, SJ.MY(36683));
            this.trackbarRate.LargeChange = 1;
            this.trackbarRate.Name = SJ.MY(36683);
            this.toolTip.SetToolTip(this.trackbarRate, resources.GetString(SJ.MY(36700)));
            this.trackbarRate.Value = 10;
            this.trackbarRate.Scroll += new System.EventHandler(this.rateTrackbar_Scroll);
            // 
            // trackBarDepth
            // 
            resources.ApplyResources(this.trackBarDepth, SJ.MY(40088));
            this.trackBarDepth.LargeChange = 1;
            this.trackBarDepth.Maximum = 19;
            this.trackBarDepth.Minimum = 5;
            this.trackBarDepth.Name = SJ.MY(40088);
            this.toolTip.SetToolTip(this.trackBarDepth, resources.GetString(SJ.MY(40129)));
            this.trackBarDepth.Value = 14;
            this.trackBarDepth.Scroll += new System.EventHandler(this.depthTrackbar_Scroll);
            // 
            // visualizer
            // 
            resources.ApplyResources(this.visualizer, SJ.MY(3862));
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
            // TremoloEffectForm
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
            this.Name = SJ.MY(40186);
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.YoutubeForm_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClubXForm_KeyDown);
            this.groupbox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackbarRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.visualizer)).EndInit();
            this.ResumeLayout(false);

        }

        public TremoloEffectForm(ZalriDor.MorphGlue.PostEffect pe)
        {
        	this.InitializeComponent();
        	this.pe = pe;
        	// The depth slider shows DistortionLevel times 20, within 5..19. So 0.5 shows as 10,
        	// and 1.0 would be 20 and is held at 19.
        	PostEffectsManager.SetTrack(this.trackBarDepth, pe.DistortionLevel * 20f);
        	// The rate slider shows Mix times 10, the inverse of rateTrackbar_Scroll.
        	PostEffectsManager.SetTrack(this.trackbarRate, pe.Mix * 10f);
        	this.updateTextForLanguage(pe.On);
        	EventHub.Instance.CWEvent += this.PostEffectsManager_onPostEffectChange;
        	// Removes the hub subscription so a disposed form is no longer called.
        	this.Disposed += delegate { EventHub.Instance.CWEvent -= this.PostEffectsManager_onPostEffectChange; };
        }

        // The PostEffectsManager Changed
        private void PostEffectsManager_onPostEffectChange(ZalriDor.MorphGlue.EffectType ePostEffectType, bool bPremiumContentCleared) {
            // Only this form's own effect type is acted on, and the bool is used as the new on
            // state.
            if (pe.EffectsType == ePostEffectType) {
                this.updateTextForLanguage(bPremiumContentCleared);
            }
        }

        // Change the depth
        private void depthTrackbar_Scroll(object sender, EventArgs e) {
            // Depth 5..19 stores 0.25..0.95 in steps of 0.05; for example, 14 stores 0.7.
            pe.DistortionLevel = trackBarDepth.Value / 20.0f;

            PostEffectsManager.Instance.MY(pe);
        }

        // Change the mix
        private void rateTrackbar_Scroll(object sender, EventArgs e) {
            // Each rate step is 0.1 of Mix, so value 10 stores 1.0.
            pe.Mix = trackbarRate.Value / 10.0f;

            PostEffectsManager.Instance.MY(pe);
        }

        // Help
        private void YoutubeForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            try {
                ShellHelper.ShowVersionedMessage(this, SJ.MY(40221));
            } catch {
                MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
            }

            hlpevent.Handled = true;
        }

        // Change Active
        private void activeButton_CheckedChanged(object sender, EventArgs e) {
            // Flip the stored effect, then copy the stored state into pe so later slider changes
            // carry the right On value.
            PostEffectsManager.Instance.MY(pe.EffectsType);
            ZalriDor.MorphGlue.PostEffect current = AppPreferences.Instance.GetPostEffect(pe.EffectsType);
            pe.On = current.On;
            this.updateTextForLanguage(current.On);
        }

        // Change the activation image and text
        private void updateTextForLanguage(bool On) {
            // Only text, colour and image change, never Checked, so CheckedChanged is not raised
            // again. Image 1 means on.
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
