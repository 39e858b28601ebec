/*
 * A settings window for a post effect with one level slider limited to 10..30. Dividing the
 * position by 10 gives a DistortionLevel from 1.0 to 3.0, which is passed to
 * PostEffectsManager.Instance.MY on each scroll. The constructor loads the slider and the active
 * checkbox from the effect and follows CWEvent notices for its type until the form is disposed.
 * Escape closes the window, and help shows an offline message if the help call throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A
{
	public class VoiceIsolatorForm : System.Windows.Forms.Form
	{
		private ZalriDor.MorphGlue.PostEffect mEffect;
		private System.Windows.Forms.TrackBar tbrLevel;
		private System.Windows.Forms.Label lblLevel;
		private System.Windows.Forms.GroupBox grpSettings;
		private System.Windows.Forms.PictureBox icon;
		private System.Windows.Forms.Label lblCaption1;
		private System.Windows.Forms.Label lblCaption2;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ImageList imlCheckBox;

		private System.Windows.Forms.CheckBox chkActive;
		private System.ComponentModel.IContainer components;

		public VoiceIsolatorForm(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.mEffect = pe;
			// DistortionLevel 2.5 places the slider at 25. The bar only holds 10..30, which covers
			// levels 1.0 to 3.0.
			PostEffectsManager.SetTrack(this.tbrLevel, pe.DistortionLevel * 10f);
			this.onToggle(pe.On);
			EventHub.Instance.CWEvent += this.OnEffectToggled;
			// Removing the handler on dispose stops the shared EventHub.Instance from calling into
			// a closed form.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectToggled; };
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				// components owns the tooltip and the image list.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the controls from resources. tbrLevel gets the range 10..30, starts at 20 and
		/// moves one step per large change. All handlers are wired here.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceIsolatorForm));
			this.tbrLevel = new System.Windows.Forms.TrackBar();
			this.lblLevel = new System.Windows.Forms.Label();
			this.grpSettings = new System.Windows.Forms.GroupBox();
			this.lblCaption1 = new System.Windows.Forms.Label();
			this.lblCaption2 = new System.Windows.Forms.Label();
			this.icon = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.imlCheckBox = new System.Windows.Forms.ImageList(this.components);
			this.chkActive = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.tbrLevel)).BeginInit();
			this.grpSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.icon)).BeginInit();
			this.SuspendLayout();
			// 
			// tbrLevel
			// 
			this.tbrLevel.LargeChange = 1;
			resources.ApplyResources(this.tbrLevel, "PROJECT");
			this.tbrLevel.Maximum = 30;
			this.tbrLevel.Minimum = 10;
			this.tbrLevel.Name = "PROJECT";
			this.toolTip.SetToolTip(this.tbrLevel, resources.GetString("PROJECT.ToolTip"));
			this.tbrLevel.Value = 20;
			this.tbrLevel.Scroll += new System.EventHandler(this.tbrLevel_Scroll);
			// 
			// lblLevel
			// 
			resources.ApplyResources(this.lblLevel, "projectQuery");
			this.lblLevel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblLevel.Name = "projectQuery";
			this.toolTip.SetToolTip(this.lblLevel, resources.GetString("projectQuery.ToolTip"));
			// 
			// grpSettings
			// 
			this.grpSettings.Controls.Add(this.lblCaption1);
			this.grpSettings.Controls.Add(this.lblCaption2);
			this.grpSettings.Controls.Add(this.lblLevel);
			this.grpSettings.Controls.Add(this.tbrLevel);
			this.grpSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grpSettings, "SCOPE");
			this.grpSettings.Name = "SCOPE";
			this.grpSettings.TabStop = false;
			// 
			// lblCaption1
			// 
			this.lblCaption1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblCaption1, "CODE");
			this.lblCaption1.Name = "CODE";
			// 
			// lblCaption2
			// 
			this.lblCaption2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblCaption2, "STATEMENT");
			this.lblCaption2.Name = "STATEMENT";
			// 
			// icon
			// 
			resources.ApplyResources(this.icon, "icon");
			this.icon.Name = "icon";
			this.icon.TabStop = false;
			// 
			// imlCheckBox
			// 
			this.imlCheckBox.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("aiS.ImageStream")));
			this.imlCheckBox.TransparentColor = System.Drawing.Color.Transparent;
			this.imlCheckBox.Images.SetKeyName(0, "Check_box_blank.bmp");
			this.imlCheckBox.Images.SetKeyName(1, "Check_box_checked.bmp");
			// 
			// chkActive
			// 
			resources.ApplyResources(this.chkActive, "ChSt");
			this.chkActive.ImageList = this.imlCheckBox;
			this.chkActive.Name = "ChSt";
			this.chkActive.UseVisualStyleBackColor = true;
			this.chkActive.CheckedChanged += new System.EventHandler(this.chkActive_CheckedChanged);
			// 
			// VoiceIsolatorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.chkActive);
			this.Controls.Add(this.icon);
			this.Controls.Add(this.grpSettings);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CB";
			this.ShowInTaskbar = false;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CB_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CB_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.tbrLevel)).EndInit();
			this.grpSettings.ResumeLayout(false);
			this.grpSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.icon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void OnEffectToggled(ZalriDor.MorphGlue.EffectType t, bool b) 
		{
			// Only notices for this form's own effect type change the checkbox.
			if( this.mEffect.EffectsType == t ) 
			{
				onToggle(b);
			}
		}

		
		private void tbrLevel_Scroll(object sender, System.EventArgs e)
		{
			// Position 10 gives 1.0, the default 20 gives 2.0 and 30 gives 3.0, so this slider
			// never sends less than 1.0.
			this.mEffect.DistortionLevel = this.tbrLevel.Value / 10.0f;
			PostEffectsManager.Instance.MY(this.mEffect);
		}

		private void CB_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try
			{
				ShellHelper.ShowVersionedMessage(this, "http://www.voicehelp.example/faq/morphvox_pro.html#flanger");
			}
			catch
			{
				// Any exception from the help call ends in this offline message.
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			// Marking the event handled stops the default help behaviour.
			hlpevent.Handled = true;
		}

		private void chkActive_CheckedChanged(object sender, System.EventArgs e)
		{
			// The effect state comes from the stored settings after the call, and the checkbox look follows
			// that state rather than its own Checked value.
			PostEffectsManager.Instance.MY(this.mEffect.EffectsType);
			ZalriDor.MorphGlue.PostEffect pe = AppPreferences.Instance.GetPostEffect(this.mEffect.EffectsType);
			this.mEffect.On = pe.On;
			onToggle(pe.On);
		}
		/// <summary>
		/// Image 0 is the blank box and image 1 the checked box. The text comes from resource
		/// strings.
		/// </summary>
		private void onToggle(bool isToggled)
		{
			if( isToggled )
			{
				chkActive.Text = MorphVOXPro.MyResources.ACTIVE;
				chkActive.ForeColor = System.Drawing.Color.Green;
				chkActive.ImageIndex = 1;
			}
			else
			{
				chkActive.Text = MorphVOXPro.MyResources.INACTIVE;
				chkActive.ForeColor = System.Drawing.SystemColors.ControlText;
				chkActive.ImageIndex = 0;
			}
		}

		private void CB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview lets Escape reach the form before the focused slider.
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
				Close();
		}
	}
}
