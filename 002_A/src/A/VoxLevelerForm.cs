/*
 * Dialog that edits one shared PostEffect through two track bars and a status check box, sending
 * the edited object to PostEffectsManager.Instance.MY after every change. MConfig holds the
 * distortion level in tenths and ConfigParam holds the delay time in hundredths. The decay time is
 * recomputed from the delay whenever ConfigParam moves. An EventHub subscription keeps the status
 * display current and is dropped when the form is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZalriDor.MorphGlue;
using System.Resources;

namespace A {
	public class VoxLevelerForm : System.Windows.Forms.Form {
		private ZalriDor.MorphGlue.PostEffect EffectsIndex;
		private System.Windows.Forms.GroupBox CfgGrp;
		private System.Windows.Forms.Label Txt_11;
		private System.Windows.Forms.Label Txt_10;
		private System.Windows.Forms.Label Txt_1;
		private System.Windows.Forms.TrackBar MConfig;
		private System.Windows.Forms.Label Dummy7;
		private System.Windows.Forms.Label Dummy6;
		private System.Windows.Forms.Label Dummy5;
		private System.Windows.Forms.TrackBar ConfigParam;
		private System.Windows.Forms.PictureBox PB;
		private System.Windows.Forms.ToolTip ToolTips;
		private System.Windows.Forms.ImageList OptImgList;
		private System.Windows.Forms.CheckBox EffectOpt;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoxLevelerForm));
			this.CfgGrp = new System.Windows.Forms.GroupBox();
			this.Txt_11 = new System.Windows.Forms.Label();
			this.Txt_10 = new System.Windows.Forms.Label();
			this.Txt_1 = new System.Windows.Forms.Label();
			this.MConfig = new System.Windows.Forms.TrackBar();
			this.Dummy7 = new System.Windows.Forms.Label();
			this.Dummy6 = new System.Windows.Forms.Label();
			this.Dummy5 = new System.Windows.Forms.Label();
			this.ConfigParam = new System.Windows.Forms.TrackBar();
			this.PB = new System.Windows.Forms.PictureBox();
			this.ToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.OptImgList = new System.Windows.Forms.ImageList(this.components);
			this.EffectOpt = new System.Windows.Forms.CheckBox();
			this.CfgGrp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MConfig)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PB)).BeginInit();
			this.SuspendLayout();
			// 
			// CfgGrp
			// 
			resources.ApplyResources(this.CfgGrp, "CfgGrp");
			this.CfgGrp.Controls.Add(this.Txt_11);
			this.CfgGrp.Controls.Add(this.Txt_10);
			this.CfgGrp.Controls.Add(this.Txt_1);
			this.CfgGrp.Controls.Add(this.MConfig);
			this.CfgGrp.Controls.Add(this.Dummy7);
			this.CfgGrp.Controls.Add(this.Dummy6);
			this.CfgGrp.Controls.Add(this.Dummy5);
			this.CfgGrp.Controls.Add(this.ConfigParam);
			this.CfgGrp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CfgGrp.Name = "CfgGrp";
			this.CfgGrp.TabStop = false;
			// 
			// Txt_11
			// 
			resources.ApplyResources(this.Txt_11, "Txt_11");
			this.Txt_11.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Txt_11.Name = "Txt_11";
			// 
			// Txt_10
			// 
			resources.ApplyResources(this.Txt_10, "Txt_10");
			this.Txt_10.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Txt_10.Name = "Txt_10";
			// 
			// Txt_1
			// 
			resources.ApplyResources(this.Txt_1, "Txt_1");
			this.Txt_1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Txt_1.Name = "Txt_1";
			this.ToolTips.SetToolTip(this.Txt_1, resources.GetString("Txt_1.ToolTip"));
			// 
			// MConfig
			// 
			this.MConfig.LargeChange = 1;
			resources.ApplyResources(this.MConfig, "MConfig");
			this.MConfig.Name = "MConfig";
			this.ToolTips.SetToolTip(this.MConfig, resources.GetString("MConfig.ToolTip"));
			this.MConfig.Value = 5;
			this.MConfig.Scroll += new System.EventHandler(this.TrackBar1_Scroll);
			// 
			// Dummy7
			// 
			resources.ApplyResources(this.Dummy7, "Dummy7");
			this.Dummy7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Dummy7.Name = "Dummy7";
			// 
			// Dummy6
			// 
			resources.ApplyResources(this.Dummy6, "Dummy6");
			this.Dummy6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Dummy6.Name = "Dummy6";
			// 
			// Dummy5
			// 
			resources.ApplyResources(this.Dummy5, "Dummy5");
			this.Dummy5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Dummy5.Name = "Dummy5";
			this.ToolTips.SetToolTip(this.Dummy5, resources.GetString("Dummy5.ToolTip"));
			// 
			// ConfigParam
			// 
			this.ConfigParam.LargeChange = 1;
			resources.ApplyResources(this.ConfigParam, "ConfigParam");
			this.ConfigParam.Maximum = 20;
			this.ConfigParam.Minimum = 1;
			this.ConfigParam.Name = "ConfigParam";
			this.ToolTips.SetToolTip(this.ConfigParam, resources.GetString("ConfigParam.ToolTip"));
			this.ConfigParam.Value = 5;
			this.ConfigParam.Scroll += new System.EventHandler(this.ConfigParam_Scroll);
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
			// VoxLevelerForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.EffectOpt);
			this.Controls.Add(this.CfgGrp);
			this.Controls.Add(this.PB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MV";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FB_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MV_KeyDown);
			this.CfgGrp.ResumeLayout(false);
			this.CfgGrp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MConfig)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PB)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public VoxLevelerForm(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.EffectsIndex = pe;
			// Scales match the Scroll handlers: a DistortionLevel of 0.5 sets MConfig to 5, and a
			// DelayTime of 0.05 sets ConfigParam to 5. DecayTime is not read here.
			PostEffectsManager.SetTrack(this.MConfig, pe.DistortionLevel * 10f);
			PostEffectsManager.SetTrack(this.ConfigParam, pe.DelayTime * 100f);
			this.SetOptChecked(pe.On);
			EventHub.Instance.CWEvent += this.CheckEffectsListener;
			// Unsubscribing on dispose stops the hub from calling SetOptChecked on disposed
			// controls.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.CheckEffectsListener; };
		}

		private void CheckEffectsListener(EffectType eType, bool on) {
			if (EffectsIndex.EffectsType == eType) {
				this.SetOptChecked(on);
			}
		}
      
		private void TrackBar1_Scroll(object sender, System.EventArgs e) {

			EffectsIndex.DistortionLevel = MConfig.Value / 10f;

			PostEffectsManager.Instance.MY(EffectsIndex);
		}

		private void ConfigParam_Scroll(object sender, System.EventArgs e) {
			// ConfigParam spans 1 to 20, giving delays of 0.01 to 0.20.
			EffectsIndex.DelayTime = ConfigParam.Value / 100f;
			// Decay stays at 0.67 of the delay. For example, position 5 stores a delay of 0.05 and
			// a decay of 0.0335.
			EffectsIndex.DecayTime = EffectsIndex.DelayTime * 0.67f;
			PostEffectsManager.Instance.MY(EffectsIndex);
		}

		private void FB_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent) {
			try {
				ShellHelper.ShowVersionedMessage(this, MorphVOXPro.MyResources.URL_HELP_PLUGIN_FLANGER);
			}
			catch { 
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Shows the On state read back from AppPreferences after the manager call, rather than the
		/// check box's own Checked value.
		/// </summary>
		private void CheckOpt_Checked(object sender, System.EventArgs e) {
			PostEffectsManager.Instance.MY(EffectsIndex.EffectsType);
			PostEffect effect = AppPreferences.Instance.GetPostEffect(EffectsIndex.EffectsType);
            EffectsIndex.On = effect.On;
            SetOptChecked(effect.On);
		}

		/// <summary>
		/// Changes only the text, colour and image (0 for CbOff, 1 for CbOn), not Checked, so it
		/// raises no further CheckedChanged.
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

		/// <summary>
		/// KeyPreview lets the form see Escape even while a track bar has focus.
		/// </summary>
		private void MV_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape) {
				this.Close();
			}
		}
	}
}
