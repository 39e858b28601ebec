/*
 * Dialog that edits one shared PostEffect through two track bars and a status check box, and
 * passes the edited object to PostEffectsManager.Instance.MY after each change. The constructor
 * converts the stored distortion level and delay time into track positions, and each Scroll
 * handler applies the inverse conversion. An EventHub subscription, removed on dispose, keeps the
 * status display in step with changes made elsewhere.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZalriDor.MorphGlue;
using System.Resources;

namespace A {
	public class VoiceReverseEffectDialog : System.Windows.Forms.Form {
		private ZalriDor.MorphGlue.PostEffect EffectsIndex;
		private System.Windows.Forms.GroupBox CfgGrp;
		private System.Windows.Forms.Label Txt_1;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.TrackBar ConfigParam1;
		private System.Windows.Forms.TrackBar ConfigParam2;
		private System.Windows.Forms.PictureBox PB;
		private System.Windows.Forms.Label Dummy4;
		private System.Windows.Forms.Label Dummy5;
		private System.Windows.Forms.Label Dummy6;
		private System.Windows.Forms.Label Dummy3;
		private System.Windows.Forms.ToolTip ToolTips;
		private System.Windows.Forms.ImageList OptImgList;
		private System.Windows.Forms.CheckBox EffectOpt;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Disposes the components container, which owns ToolTips and OptImgList.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceReverseEffectDialog));
			this.CfgGrp = new System.Windows.Forms.GroupBox();
			this.Dummy4 = new System.Windows.Forms.Label();
			this.Dummy3 = new System.Windows.Forms.Label();
			this.Dummy6 = new System.Windows.Forms.Label();
			this.Label1 = new System.Windows.Forms.Label();
			this.ConfigParam2 = new System.Windows.Forms.TrackBar();
			this.ConfigParam1 = new System.Windows.Forms.TrackBar();
			this.Dummy5 = new System.Windows.Forms.Label();
			this.Txt_1 = new System.Windows.Forms.Label();
			this.PB = new System.Windows.Forms.PictureBox();
			this.ToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.OptImgList = new System.Windows.Forms.ImageList(this.components);
			this.EffectOpt = new System.Windows.Forms.CheckBox();
			this.CfgGrp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PB)).BeginInit();
			this.SuspendLayout();
			// 
			// CfgGrp
			// 
			resources.ApplyResources(this.CfgGrp, "CfgGrp");
			this.CfgGrp.Controls.Add(this.Dummy4);
			this.CfgGrp.Controls.Add(this.Dummy3);
			this.CfgGrp.Controls.Add(this.Dummy6);
			this.CfgGrp.Controls.Add(this.Label1);
			this.CfgGrp.Controls.Add(this.ConfigParam2);
			this.CfgGrp.Controls.Add(this.ConfigParam1);
			this.CfgGrp.Controls.Add(this.Dummy5);
			this.CfgGrp.Controls.Add(this.Txt_1);
			this.CfgGrp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CfgGrp.Name = "CfgGrp";
			this.CfgGrp.TabStop = false;
			// 
			// Dummy4
			// 
			resources.ApplyResources(this.Dummy4, "Dummy4");
			this.Dummy4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Dummy4.Name = "Dummy4";
			// 
			// Dummy3
			// 
			resources.ApplyResources(this.Dummy3, "Dummy3");
			this.Dummy3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Dummy3.Name = "Dummy3";
			// 
			// Dummy6
			// 
			resources.ApplyResources(this.Dummy6, "Dummy6");
			this.Dummy6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Dummy6.Name = "Dummy6";
			// 
			// Label1
			// 
			resources.ApplyResources(this.Label1, "Label1");
			this.Label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Label1.Name = "Label1";
			// 
			// ConfigParam2
			// 
			this.ConfigParam2.LargeChange = 1;
			resources.ApplyResources(this.ConfigParam2, "ConfigParam");
			this.ConfigParam2.Maximum = 19;
			this.ConfigParam2.Name = "ConfigParam";
			this.ToolTips.SetToolTip(this.ConfigParam2, resources.GetString("ConfigParam.ToolTip"));
			this.ConfigParam2.Value = 11;
			this.ConfigParam2.Scroll += new System.EventHandler(this.TrackBar2_Scroll);
			// 
			// ConfigParam1
			// 
			this.ConfigParam1.LargeChange = 1;
			resources.ApplyResources(this.ConfigParam1, "ConfigParam1");
			this.ConfigParam1.Maximum = 20;
			this.ConfigParam1.Name = "ConfigParam1";
			this.ToolTips.SetToolTip(this.ConfigParam1, resources.GetString("ConfigParam1.ToolTip"));
			this.ConfigParam1.Value = 5;
			this.ConfigParam1.Scroll += new System.EventHandler(this.TrackBar1_Scroll);
			// 
			// Dummy5
			// 
			resources.ApplyResources(this.Dummy5, "Dummy5");
			this.Dummy5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Dummy5.Name = "Dummy5";
			this.ToolTips.SetToolTip(this.Dummy5, resources.GetString("Dummy5.ToolTip"));
			// 
			// Txt_1
			// 
			resources.ApplyResources(this.Txt_1, "Txt_1");
			this.Txt_1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Txt_1.Name = "Txt_1";
			this.ToolTips.SetToolTip(this.Txt_1, resources.GetString("Txt_1.ToolTip"));
			// 
			// PB
			// 
			resources.ApplyResources(this.PB, "PB");
			this.PB.Name = "PB";
			this.PB.TabStop = false;
			// 
			// OptImgList
			// 
			this.OptImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("OptImgList.ImageStream")));
			this.OptImgList.TransparentColor = System.Drawing.Color.Transparent;
			this.OptImgList.Images.SetKeyName(0, "CbOff.ico");
			this.OptImgList.Images.SetKeyName(1, "CbOn.ico");
			// 
			// EffectOpt
			// 
			resources.ApplyResources(this.EffectOpt, "EffectOpt");
			this.EffectOpt.ImageList = this.OptImgList;
			this.EffectOpt.Name = "EffectOpt";
			this.EffectOpt.UseVisualStyleBackColor = true;
			this.EffectOpt.CheckedChanged += new System.EventHandler(this.CheckOpt_Checked);
			// 
			// VoiceReverseEffectDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.EffectOpt);
			this.Controls.Add(this.PB);
			this.Controls.Add(this.CfgGrp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SV";
			this.ShowInTaskbar = false;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FB_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MV_KeyDown);
			this.CfgGrp.ResumeLayout(false);
			this.CfgGrp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PB)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public VoiceReverseEffectDialog(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.EffectsIndex = pe;
			// Positions are the inverse of the Scroll handlers. A DistortionLevel of 0.05 gives
			// position 5, and a DelayTime of 0.45 gives 20 - 9 = 11.
			PostEffectsManager.SetTrack(this.ConfigParam1, pe.DistortionLevel * 100f);
			PostEffectsManager.SetTrack(this.ConfigParam2, 20f - pe.DelayTime * 20f);
			this.SetOptChecked(pe.On);
			EventHub.Instance.CWEvent += this.CheckEffectsListener;
			// Unsubscribing on dispose stops the hub from updating controls that no longer exist.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.CheckEffectsListener; };
		}

		private void CheckEffectsListener(EffectType eType, bool on) {
			if (EffectsIndex.EffectsType == eType) {
				this.SetOptChecked(on);
			}
		}
      
		private void TrackBar1_Scroll(object sender, System.EventArgs e) {
			// ConfigParam1 has a Maximum of 20, so the stored level is at most 0.2. Position 5
			// stores 0.05.
			EffectsIndex.DistortionLevel = ConfigParam1.Value / 100f;
			PostEffectsManager.Instance.MY(EffectsIndex);
		}

		private void TrackBar2_Scroll(object sender, System.EventArgs e) {
			// The scale is reversed, so a higher position stores a shorter delay. Position 11
			// stores (20 - 11) / 20 = 0.45, and position 19 stores 0.05.
			EffectsIndex.DelayTime = (20 - ConfigParam2.Value) /20f;
			PostEffectsManager.Instance.MY(EffectsIndex);
		}

		private void FB_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent) {
			try {
				ShellHelper.ShowVersionedMessage(this, MorphVOXPro.MyResources.URL_HELP_PLUGIN_DISTORTION);
			}
			catch { 
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			
			// Marks the request handled whether the help page opened or the offline message was
			// shown.
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Ignores the check box's own Checked value. After the manager is given the effect type,
		/// the On state is reread from AppPreferences and that stored state is displayed.
		/// </summary>
		private void CheckOpt_Checked(object sender, System.EventArgs e) {
			PostEffectsManager.Instance.MY(EffectsIndex.EffectsType);
			PostEffect effect = AppPreferences.Instance.GetPostEffect(EffectsIndex.EffectsType);
            EffectsIndex.On = effect.On;
            SetOptChecked(effect.On);
		}

		/// <summary>
		/// Leaves Checked untouched, so updating the display does not fire CheckOpt_Checked again.
		/// </summary>
		private void SetOptChecked(bool chk) {
			if (chk) {
				EffectOpt.Text = MorphVOXPro.MyResources.ACTIVE;
				EffectOpt.ForeColor = Color.Green;
				EffectOpt.ImageIndex = 1;
			}
			else {
				EffectOpt.Text = MorphVOXPro.MyResources.INACTIVE;
				EffectOpt.ForeColor = System.Drawing.SystemColors.ControlText;
				EffectOpt.ImageIndex = 0;
			}
		}

		private void MV_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape) {
				this.Close();
			}
		}
	}
}
