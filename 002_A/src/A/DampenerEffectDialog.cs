/*
 * A settings window for one post effect that works in two steps: the constructor loads two track
 * bars from the PostEffect it is given, and each scroll writes a level or a mix back into that
 * effect and passes it to PostEffectsManager.Instance.MY. The active checkbox shows the effect's
 * On state. It is refreshed when the user clicks it and when EventHub raises CWEvent for the same
 * effect type. Escape closes the window, and help falls back to an offline message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A
{
	public class DampenerEffectDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// The effect being edited. Each slider handler writes into it before passing it on, and
		/// the checkbox handlers compare its EffectsType.
		/// </summary>
		private ZalriDor.MorphGlue.PostEffect mEffect;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox icon;
		private System.Windows.Forms.GroupBox grpSettings;
		private System.Windows.Forms.Label lblCaption4;
		private System.Windows.Forms.Label lblCaption6;
		private System.Windows.Forms.Label lblCaption1;
		private System.Windows.Forms.TrackBar tbrMix;
		private System.Windows.Forms.Label lblCaption3;
		private System.Windows.Forms.Label lblCaption2;
		private System.Windows.Forms.Label lblCaption5;
		private System.Windows.Forms.TrackBar tbrLevel;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ImageList imlCheckBox;
		private System.Windows.Forms.CheckBox chkActive;

		public DampenerEffectDialog(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.mEffect = pe;
			PostEffectsManager.SetTrack(this.tbrLevel, pe.DistortionLevel);
			// Mix is kept as a fraction while the bar counts in hundredths, so a Mix of 0.2 places
			// the slider at 20.
			PostEffectsManager.SetTrack(this.tbrMix, pe.Mix * 100f);
			this.onToggle(pe.On);
			EventHub.Instance.CWEvent += this.OnEffectToggled;
			// Removing the handler on dispose stops the shared EventHub.Instance from calling into
			// a closed form.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectToggled; };
		}

		private void OnEffectToggled(ZalriDor.MorphGlue.EffectType t, bool b) 
		{
			// CWEvent reports every effect type, so only notices for this dialog's own effect
			// change the checkbox.
			if( this.mEffect.EffectsType == t ) 
			{
				onToggle(b);
			}
		}

		private void tbrLevel_Scroll(object sender, System.EventArgs e)
		{
			// The slider position becomes the level unscaled: position 2 gives DistortionLevel 2.
			this.mEffect.DistortionLevel = this.tbrLevel.Value;
			PostEffectsManager.Instance.MY(this.mEffect);
		}

		private void tbrMix_Scroll(object sender, System.EventArgs e)
		{
			// Dividing by 100.0f keeps the fraction. For example, position 35 gives Mix 0.35,
			// where integer division would give 0.
			this.mEffect.Mix = this.tbrMix.Value / 100.0f;
			PostEffectsManager.Instance.MY(this.mEffect);
		}
		

		private void RB_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try
			{
				ShellHelper.ShowVersionedMessage(this, "http://www.voicehelp.example/faq/morphvox_pro.html#reverb");
			}
			catch
			{
				// Any exception from the help call, whatever its cause, ends in this offline
				// message.
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			// Marking the event handled stops the form from running its default help behaviour
			// afterwards.
			hlpevent.Handled = true;
		}

		private void chkActive_CheckedChanged(object sender, System.EventArgs e)
		{
			PostEffectsManager.Instance.MY(this.mEffect.EffectsType);
			// The On value is read back from AppPreferences after the MY call. The effect and the
			// checkbox then follow the stored state, not the checkbox's own Checked value.
			ZalriDor.MorphGlue.PostEffect pe = AppPreferences.Instance.GetPostEffect(this.mEffect.EffectsType);
			this.mEffect.On = pe.On;
			onToggle(pe.On);
		}
		/// <summary>
		/// Image 0 is the blank box and image 1 the checked box, as keyed in InitializeComponent.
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

		private void RB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set, so Escape reaches the form even while a slider has focus.
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
				Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				// components owns the tooltip and the image list, so disposing it releases both.
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the controls from the form's resources: tbrMix runs 0..100 and starts at 20. It
		/// also wires every event handler, so the constructor must call it before it sets any
		/// control.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DampenerEffectDialog));
			this.icon = new System.Windows.Forms.PictureBox();
			this.grpSettings = new System.Windows.Forms.GroupBox();
			this.lblCaption1 = new System.Windows.Forms.Label();
			this.lblCaption2 = new System.Windows.Forms.Label();
			this.tbrMix = new System.Windows.Forms.TrackBar();
			this.lblCaption3 = new System.Windows.Forms.Label();
			this.lblCaption4 = new System.Windows.Forms.Label();
			this.tbrLevel = new System.Windows.Forms.TrackBar();
			this.lblCaption5 = new System.Windows.Forms.Label();
			this.lblCaption6 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.imlCheckBox = new System.Windows.Forms.ImageList(this.components);
			this.chkActive = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.icon)).BeginInit();
			this.grpSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbrMix)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbrLevel)).BeginInit();
			this.SuspendLayout();
			// 
			// icon
			// 
			resources.ApplyResources(this.icon, "icon");
			this.icon.Name = "icon";
			this.icon.TabStop = false;
			// 
			// grpSettings
			// 
			this.grpSettings.Controls.Add(this.lblCaption1);
			this.grpSettings.Controls.Add(this.lblCaption2);
			this.grpSettings.Controls.Add(this.tbrMix);
			this.grpSettings.Controls.Add(this.lblCaption3);
			this.grpSettings.Controls.Add(this.lblCaption4);
			this.grpSettings.Controls.Add(this.lblCaption5);
			this.grpSettings.Controls.Add(this.tbrLevel);
			this.grpSettings.Controls.Add(this.lblCaption6);
			this.grpSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grpSettings, "SCOPE");
			this.grpSettings.Name = "SCOPE";
			this.grpSettings.TabStop = false;
			// 
			// lblCaption1
			// 
			this.lblCaption1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblCaption1, "formQuery");
			this.lblCaption1.Name = "formQuery";
			// 
			// lblCaption2
			// 
			this.lblCaption2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblCaption2, "cOUT");
			this.lblCaption2.Name = "cOUT";
			// 
			// tbrMix
			// 
			resources.ApplyResources(this.tbrMix, "requestInput");
			this.tbrMix.Maximum = 100;
			this.tbrMix.Name = "requestInput";
			this.tbrMix.TickFrequency = 10;
			this.toolTip.SetToolTip(this.tbrMix, resources.GetString("requestInput.ToolTip"));
			this.tbrMix.Value = 20;
			this.tbrMix.Scroll += new System.EventHandler(this.tbrMix_Scroll);
			// 
			// lblCaption3
			// 
			this.lblCaption3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblCaption3, "REQUEST");
			this.lblCaption3.Name = "REQUEST";
			// 
			// lblCaption4
			// 
			this.lblCaption4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblCaption4, "FIELD");
			this.lblCaption4.Name = "FIELD";
			// 
			// tbrLevel
			// 
			resources.ApplyResources(this.tbrLevel, "STATEMENT");
			this.tbrLevel.LargeChange = 1;
			this.tbrLevel.Name = "STATEMENT";
			this.toolTip.SetToolTip(this.tbrLevel, resources.GetString("STATEMENT.ToolTip"));
			this.tbrLevel.Value = 2;
			this.tbrLevel.Scroll += new System.EventHandler(this.tbrLevel_Scroll);
			// 
			// lblCaption5
			// 
			this.lblCaption5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblCaption5, "CODE");
			this.lblCaption5.Name = "CODE";
			// 
			// lblCaption6
			// 
			this.lblCaption6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblCaption6, "PROJECT");
			this.lblCaption6.Name = "PROJECT";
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
			// DampenerEffectDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkActive);
			this.Controls.Add(this.grpSettings);
			this.Controls.Add(this.icon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RB";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.RB_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RB_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.icon)).EndInit();
			this.grpSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbrMix)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbrLevel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
