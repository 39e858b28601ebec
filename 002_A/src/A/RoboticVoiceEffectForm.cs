/*
 * Dialog that edits one shared PostEffect object. The constructor copies the effect's distortion
 * level, delay time, mix and on state into a three-level combo box, two track bars and a status
 * check box. Each user change writes the scaled value back into that same object and passes it to
 * PostEffectsManager.Instance.MY. An EventHub subscription, removed when the form is disposed,
 * keeps the status display in step with changes made elsewhere.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZalriDor.MorphGlue;
using System.Resources;

namespace A {
	public class RoboticVoiceEffectForm : System.Windows.Forms.Form {
		private ZalriDor.MorphGlue.PostEffect EffectsIndex;
		/// <summary>
		/// True while code fills or selects the combo box, so that ComboBox1_SelectedIndexChanged
		/// ignores those changes and only user picks write a level back.
		/// </summary>
		private bool combos_loaded;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblConditioner;
		private System.Windows.Forms.ToolTip ToolTips;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label Label4;
		private System.Windows.Forms.PictureBox PB;
		private System.Windows.Forms.TrackBar ConfigParam1;
		private System.Windows.Forms.TrackBar ConfigParam2;
		private System.Windows.Forms.Label Label2;
		private System.Windows.Forms.Label Label3;
		private System.Windows.Forms.Label KLbl;
		private System.Windows.Forms.Label NLbl;
		private System.Windows.Forms.GroupBox CfgGrp;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.ImageList OptImgList;
		private System.Windows.Forms.CheckBox EffectOpt;

		public RoboticVoiceEffectForm(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.EffectsIndex = pe;
			this.SetupCombos();
			this.combos_loaded = true;
			// Maps the stored level to an index: below 0.5 gives 0, above 0.5 gives 2, and exactly
			// 0.5 gives 1. For example, 0.75 selects index 2. The flag around this line keeps the
			// selection from overwriting the stored value.
			this.comboBox1.SelectedIndex = pe.DistortionLevel < 0.5f ? 0 : (pe.DistortionLevel > 0.5f ? 2 : 1);
			this.combos_loaded = false;
			// Track positions are the stored values times ten, so a DelayTime of 0.5 becomes
			// position 5. ConfigParam1 spans 1 to 9, which is 0.1 to 0.9.
			PostEffectsManager.SetTrack(this.ConfigParam1, pe.DelayTime * 10f);
			PostEffectsManager.SetTrack(this.ConfigParam2, pe.Mix * 10f);
			this.SetOptChecked(pe.On);
			EventHub.Instance.CWEvent += this.CheckEffectsListener;
			// Unsubscribing here stops the hub from calling SetOptChecked on a form whose controls
			// are already disposed.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.CheckEffectsListener; };
		}

		private void CheckEffectsListener(EffectType eType, bool on) {
			if (EffectsIndex.EffectsType == eType) {
				this.SetOptChecked(on);
			}
		}

		private void SetupCombos() {
			combos_loaded = true;
			this.comboBox1.Items.Clear();
			this.comboBox1.Items.Add(MorphVOXPro.MyResources.LBL_LOW);
			this.comboBox1.Items.Add(MorphVOXPro.MyResources.LBL_MEDIUM);
			this.comboBox1.Items.Add(MorphVOXPro.MyResources.LBL_HIGH);
			this.comboBox1.SelectedIndex = 1;
			combos_loaded = false;
		}

		/// <summary>
		/// Indexes 0, 1 and 2 store 0.25, 0.5 and 0.75, which the constructor's mapping turns back
		/// into the same index.
		/// </summary>
		private void ComboBox1_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (!combos_loaded) {
				if (this.comboBox1.SelectedIndex == 0) {
					this.EffectsIndex.DistortionLevel = 0.25f;
				}
				else if (this.comboBox1.SelectedIndex == 1) {
					this.EffectsIndex.DistortionLevel = 0.5f;
				}
				else {
					this.EffectsIndex.DistortionLevel = 0.75f;
				}
				PostEffectsManager.Instance.MY(EffectsIndex);
			}
		}
      
		private void TrackBar1_Scroll(object sender, System.EventArgs e) {
			EffectsIndex.DelayTime = this.ConfigParam1.Value/10f;
			PostEffectsManager.Instance.MY(EffectsIndex);
		}

		private void ConfigParam_Scroll(object sender, System.EventArgs e) {
			EffectsIndex.Mix = this.ConfigParam2.Value/10f;
			PostEffectsManager.Instance.MY(EffectsIndex);
		}

		private void FB_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent) {
			try {
				ShellHelper.ShowVersionedMessage(this, MorphVOXPro.MyResources.URL_HELP_PLUGIN_CHORUS);
			}
			catch { 
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Does not use the check box's own Checked value. After handing the effect type to the
		/// manager, it reads On back from AppPreferences and displays that stored state.
		/// </summary>
		private void CheckOpt_Checked(object sender, System.EventArgs e) {
			PostEffectsManager.Instance.MY(EffectsIndex.EffectsType);
			PostEffect effect = AppPreferences.Instance.GetPostEffect(EffectsIndex.EffectsType);
            EffectsIndex.On = effect.On;
            SetOptChecked(effect.On);
		}

		/// <summary>
		/// Changes only the text, colour and image, not Checked, so it does not raise
		/// CheckedChanged again. Images 0 and 1 are CbOff and CbOn in OptImgList.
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
		/// KeyPreview is set in InitializeComponent, so Escape reaches the form even when a child
		/// control has focus.
		/// </summary>
		private void MV_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape) {
				this.Close();
			}
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoboticVoiceEffectForm));
			this.lblConditioner = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.Label4 = new System.Windows.Forms.Label();
			this.PB = new System.Windows.Forms.PictureBox();
			this.ToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.ConfigParam1 = new System.Windows.Forms.TrackBar();
			this.ConfigParam2 = new System.Windows.Forms.TrackBar();
			this.Label2 = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.KLbl = new System.Windows.Forms.Label();
			this.NLbl = new System.Windows.Forms.Label();
			this.CfgGrp = new System.Windows.Forms.GroupBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.OptImgList = new System.Windows.Forms.ImageList(this.components);
			this.EffectOpt = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.PB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam2)).BeginInit();
			this.CfgGrp.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblConditioner
			// 
			resources.ApplyResources(this.lblConditioner, "lblConditioner");
			this.lblConditioner.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblConditioner.Name = "lblConditioner";
			this.ToolTips.SetToolTip(this.lblConditioner, resources.GetString("lblConditioner.ToolTip"));
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBox1, "comboBox1");
			this.comboBox1.Name = "comboBox1";
			this.ToolTips.SetToolTip(this.comboBox1, resources.GetString("comboBox1.ToolTip"));
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.ComboBox1_SelectedIndexChanged);
			// 
			// Label4
			// 
			resources.ApplyResources(this.Label4, "Label4");
			this.Label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Label4.Name = "Label4";
			this.ToolTips.SetToolTip(this.Label4, resources.GetString("Label4.ToolTip"));
			// 
			// PB
			// 
			resources.ApplyResources(this.PB, "PB");
			this.PB.Name = "PB";
			this.PB.TabStop = false;
			// 
			// ConfigParam1
			// 
			this.ConfigParam1.LargeChange = 1;
			resources.ApplyResources(this.ConfigParam1, "ConfigParam1");
			this.ConfigParam1.Maximum = 9;
			this.ConfigParam1.Minimum = 1;
			this.ConfigParam1.Name = "ConfigParam1";
			this.ToolTips.SetToolTip(this.ConfigParam1, resources.GetString("ConfigParam1.ToolTip"));
			this.ConfigParam1.Value = 5;
			this.ConfigParam1.Scroll += new System.EventHandler(this.TrackBar1_Scroll);
			// 
			// ConfigParam2
			// 
			this.ConfigParam2.LargeChange = 1;
			resources.ApplyResources(this.ConfigParam2, "MConfig");
			this.ConfigParam2.Name = "MConfig";
			this.ToolTips.SetToolTip(this.ConfigParam2, resources.GetString("MConfig.ToolTip"));
			this.ConfigParam2.Value = 5;
			this.ConfigParam2.Scroll += new System.EventHandler(this.ConfigParam_Scroll);
			// 
			// Label2
			// 
			resources.ApplyResources(this.Label2, "Label2");
			this.Label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Label2.Name = "Label2";
			this.ToolTips.SetToolTip(this.Label2, resources.GetString("Label2.ToolTip"));
			// 
			// Label3
			// 
			resources.ApplyResources(this.Label3, "Label3");
			this.Label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Label3.Name = "Label3";
			// 
			// KLbl
			// 
			resources.ApplyResources(this.KLbl, "KLbl");
			this.KLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.KLbl.Name = "KLbl";
			// 
			// NLbl
			// 
			resources.ApplyResources(this.NLbl, "NLbl");
			this.NLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.NLbl.Name = "NLbl";
			// 
			// CfgGrp
			// 
			this.CfgGrp.Controls.Add(this.Label3);
			this.CfgGrp.Controls.Add(this.KLbl);
			this.CfgGrp.Controls.Add(this.NLbl);
			this.CfgGrp.Controls.Add(this.Label1);
			this.CfgGrp.Controls.Add(this.ConfigParam2);
			this.CfgGrp.Controls.Add(this.Label2);
			this.CfgGrp.Controls.Add(this.ConfigParam1);
			this.CfgGrp.Controls.Add(this.lblConditioner);
			this.CfgGrp.Controls.Add(this.comboBox1);
			this.CfgGrp.Controls.Add(this.Label4);
			this.CfgGrp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.CfgGrp, "CfgGrp");
			this.CfgGrp.Name = "CfgGrp";
			this.CfgGrp.TabStop = false;
			// 
			// Label1
			// 
			resources.ApplyResources(this.Label1, "Label1");
			this.Label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Label1.Name = "Label1";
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
			// RoboticVoiceEffectForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.EffectOpt);
			this.Controls.Add(this.PB);
			this.Controls.Add(this.CfgGrp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "YV";
			this.ShowInTaskbar = false;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FB_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MV_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.PB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ConfigParam2)).EndInit();
			this.CfgGrp.ResumeLayout(false);
			this.CfgGrp.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
