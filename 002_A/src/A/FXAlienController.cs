/*
 * Shows a fixed dialog for one PostEffect whose two sliders write DelayTime and DistortionLevel
 * into the shared effect object and then pass it to PostEffectsManager.Instance.MY. The toggle's
 * Active/Inactive look follows the effect's On state. It updates both when the checkbox is clicked
 * and when EventHub raises CWEvent for the same effect type.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A
{
	public class FXAlienController : System.Windows.Forms.Form
	{
		private ZalriDor.MorphGlue.PostEffect m_PostEffect;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TrackBar trackDelay;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar trackFrequency;
		private System.Windows.Forms.ToolTip ttHelp;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.CheckBox OnCheckbox;
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FXAlienController));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.trackFrequency = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.trackDelay = new System.Windows.Forms.TrackBar();
			this.ttHelp = new System.Windows.Forms.ToolTip(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.OnCheckbox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackFrequency)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackDelay)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.trackFrequency);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.trackDelay);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.ttHelp.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
			// 
			// trackFrequency
			// 
			this.trackFrequency.LargeChange = 1;
			resources.ApplyResources(this.trackFrequency, SJ.MY(35161));
			this.trackFrequency.Name = SJ.MY(35161);
			this.ttHelp.SetToolTip(this.trackFrequency, resources.GetString(SJ.MY(35190)));
			this.trackFrequency.Value = 5;
			this.trackFrequency.Scroll += new System.EventHandler(this.trackDelay_Scroll);
			// 
			// label5
			// 
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label5, SJ.MY(35235));
			this.label5.Name = SJ.MY(35235);
			// 
			// label6
			// 
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label6, SJ.MY(35266));
			this.label6.Name = SJ.MY(35266);
			// 
			// label4
			// 
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label4, SJ.MY(35297));
			this.label4.Name = SJ.MY(35297);
			this.ttHelp.SetToolTip(this.label4, resources.GetString(SJ.MY(35618)));
			// 
			// trackDelay
			// 
			this.trackDelay.LargeChange = 1;
			resources.ApplyResources(this.trackDelay, "trackFreq");
			this.trackDelay.Maximum = 20;
			this.trackDelay.Minimum = 1;
			this.trackDelay.Name = "trackFreq";
			this.ttHelp.SetToolTip(this.trackDelay, resources.GetString("trackFreq.ToolTip"));
			this.trackDelay.Value = 5;
			this.trackDelay.Scroll += new System.EventHandler(this.trackMix_Scroll);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "InactiveToggle.png");
			this.imageList1.Images.SetKeyName(1, "ActiveToggle.png");
			// 
			// OnCheckbox
			// 
			resources.ApplyResources(this.OnCheckbox, "OnCheckbox");
			this.OnCheckbox.ImageList = this.imageList1;
			this.OnCheckbox.Name = "OnCheckbox";
			this.OnCheckbox.UseVisualStyleBackColor = true;
			this.OnCheckbox.CheckedChanged += new System.EventHandler(this.OnCheckbox_CheckedChanged);
			// 
			// FXAlienController
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.OnCheckbox);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FXAlienController";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FXAlienController_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackFrequency)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackDelay)).EndInit();
			this.ResumeLayout(false);

		}

		public FXAlienController(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.m_PostEffect = pe;
			// The sliders hold the stored values scaled up: a DelayTime of 0.05 shows as 5 and a
			// DistortionLevel of 0.5 also shows as 5. The scroll handlers divide by the same
			// factors.
			PostEffectsManager.SetTrack(this.trackDelay, pe.DelayTime * 100f);
			PostEffectsManager.SetTrack(this.trackFrequency, pe.DistortionLevel * 10f);
			this.OnEffectChange(pe.On);
			EventHub.Instance.CWEvent += this.OnEffectChange;
			// Unsubscribing on dispose stops the singleton hub from keeping this form alive and
			// calling into disposed controls.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectChange; };
		}

		#region Set Controls From Effects List
		private void OnEffectChange( EffectType newEffect, bool Go)
		{
			// CWEvent carries any effect type, so only changes to this form's own effect update
			// the toggle.
			if (m_PostEffect.EffectsType == newEffect)
				OnEffectChange( Go);
		}
		#endregion

		/// <summary>
		/// Despite its name, this handles trackDelay, whose range of 1 to 20 gives DelayTime values
		/// from 0.01 to 0.20.
		/// </summary>
		private void trackMix_Scroll(object sender, System.EventArgs e)
		{
			m_PostEffect.DelayTime = trackDelay.Value / 100.0f;
			PostEffectsManager.Instance.MY( m_PostEffect );
		}

		/// <summary>
		/// This handles trackFrequency, so position 5 stores a DistortionLevel of 0.5.
		/// </summary>
		private void trackDelay_Scroll(object sender, System.EventArgs e)
		{
			m_PostEffect.DistortionLevel = trackFrequency.Value / 10.0f;
			PostEffectsManager.Instance.MY( m_PostEffect );
		}

		private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try
			{
				ShellHelper.ShowVersionedMessage(this, SJ.MY(37059));
			}
			catch
			{
				MessageBox.Show(this,MorphVOXPro.MyResources.OFFLINE_TEXT,MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			hlpevent.Handled = true;
		}

		private void OnCheckbox_CheckedChanged(object sender, System.EventArgs e)
		{
			PostEffectsManager.Instance.MY(m_PostEffect.EffectsType);
			// The shown state is read back from AppPreferences rather than taken from the
			// checkbox's Checked value.
			PostEffect p = AppPreferences.Instance.GetPostEffect(m_PostEffect.EffectsType);
			m_PostEffect.On = p.On;
			this.OnEffectChange(p.On);
		}

		private void OnEffectChange(bool active)
		{
			if (active)
			{
				OnCheckbox.Text = MorphVOXPro.MyResources.ACTIVE;
				OnCheckbox.ForeColor = Color.Green;
				// Index 1 is the image keyed ActiveToggle.png and index 0 is InactiveToggle.png.
				OnCheckbox.ImageIndex = 1;
			}
			else
			{
				OnCheckbox.Text = MorphVOXPro.MyResources.INACTIVE;
				OnCheckbox.ForeColor = SystemColors.ControlText;
				OnCheckbox.ImageIndex = 0;
			}
		}

		private void FXAlienController_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set, so Escape reaches this handler even when a child control has
			// focus.
			if (e.KeyCode == Keys.Escape)
				this.Close();
		}
	}
}
