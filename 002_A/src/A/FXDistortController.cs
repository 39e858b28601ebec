/*
 * Shows a dialog for one PostEffect with an amount slider that sets DistortionLevel and a pair of
 * radio buttons that set ReverbFactor. After each change it passes the edited effect to
 * PostEffectsManager.Instance.MY. The toggle checkbox and CWEvent keep the Active/Inactive display
 * in line with the stored On state, as in the other effect dialogs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A
{
	public class FXDistortController : Form
	{
		private PostEffect m_PostEffect;
		private IContainer components;
		private Label label2;
		private Label label3;
		private ToolTip ttHelp;
		private Label label1;
		private PictureBox pictureBox1;
		private TrackBar trackAmount;
		private GroupBox groupBox1;
		private Label label4;
		private RadioButton upReverbRadio;
		private RadioButton downReverbRadio;
		private ImageList imageList1;
		private CheckBox OnCheckbox;

		public FXDistortController(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.m_PostEffect = pe;
			// The slider runs from 0 to 100, so a DistortionLevel of 0.35 shows as 35, and
			// trackAmount_Scroll divides by 100 to store it back.
			PostEffectsManager.SetTrack(this.trackAmount, pe.DistortionLevel * 100f);
			this.OnEffectChange(pe.On);
			EventHub.Instance.CWEvent += this.OnEffectChange;
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectChange; };
		}

		private void OnEffectChange(EffectType newEffect, bool active)
		{
			if (m_PostEffect.EffectsType == newEffect)
			{
				this.OnEffectChange(active);
			}
		}

		/// <summary>
		/// The two radio buttons share a group, so unchecking downReverbRadio also raises this
		/// event, and this one handler sees switches in both directions.
		/// </summary>
		private void downReverbRadio_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateReverb();
		}

		private void upReverbRadio_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void UpdateReverb()
		{
			// With down checked the ReverbFactor is 0, and with up checked it is 1.
			if (downReverbRadio.Checked)
			{
				m_PostEffect.ReverbFactor = 0f;
			}
			else
			{
				m_PostEffect.ReverbFactor = 1f;
			}
			PostEffectsManager.Instance.MY(m_PostEffect);
		}

		private void trackAmount_Scroll(object sender, EventArgs e)
		{
			m_PostEffect.DistortionLevel = trackAmount.Value / 100f;
			PostEffectsManager.Instance.MY(m_PostEffect);
		}

		private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			try
			{
				ShellHelper.ShowVersionedMessage(this, SJ.MY(36312));
			}
			catch
			{
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			// Marking the request handled stops the help event from being processed further.
			hlpevent.Handled = true;
		}

		private void OnCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			PostEffectsManager.Instance.MY(m_PostEffect.EffectsType);
			// The new On state is read back from AppPreferences rather than taken from the
			// checkbox.
			PostEffect postEffect = AppPreferences.Instance.GetPostEffect(m_PostEffect.EffectsType);
			m_PostEffect.On = postEffect.On;
			this.OnEffectChange(postEffect.On);
		}

		private void OnEffectChange(bool active)
		{
			if (active)
			{
				OnCheckbox.Text = MorphVOXPro.MyResources.ACTIVE;
				OnCheckbox.ForeColor = Color.Green;
				OnCheckbox.ImageIndex = 1;
			}
			else
			{
				OnCheckbox.Text = MorphVOXPro.MyResources.INACTIVE;
				OnCheckbox.ForeColor = SystemColors.ControlText;
				OnCheckbox.ImageIndex = 0;
			}
		}

		private void FXDistortController_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FXDistortController));
			this.label2 = new Label();
			this.label3 = new Label();
			this.label1 = new Label();
			this.pictureBox1 = new PictureBox();
			this.trackAmount = new TrackBar();
			this.groupBox1 = new GroupBox();
			this.upReverbRadio = new RadioButton();
			this.downReverbRadio = new RadioButton();
			this.label4 = new Label();
			this.ttHelp = new ToolTip(this.components);
			this.imageList1 = new ImageList(this.components);
			this.OnCheckbox = new CheckBox();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			((ISupportInitialize)this.trackAmount).BeginInit();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.label2.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label3.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.ttHelp.SetToolTip(this.label3, componentResourceManager.GetString("label3.ToolTip"));
			this.label1.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			componentResourceManager.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			componentResourceManager.ApplyResources(this.trackAmount, SJ.MY(35161));
			this.trackAmount.LargeChange = 800;
			this.trackAmount.Maximum = 100;
			this.trackAmount.Name = SJ.MY(35161);
			this.trackAmount.TickFrequency = 10;
			this.ttHelp.SetToolTip(this.trackAmount, componentResourceManager.GetString(SJ.MY(35190)));
			this.trackAmount.Value = 100;
			this.trackAmount.Scroll += new EventHandler(this.trackAmount_Scroll);
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.upReverbRadio);
			this.groupBox1.Controls.Add(this.downReverbRadio);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.trackAmount);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.FlatStyle = FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			componentResourceManager.ApplyResources(this.upReverbRadio, "upReverbRadio");
			this.upReverbRadio.Name = "upReverbRadio";
			this.upReverbRadio.UseVisualStyleBackColor = true;
			this.upReverbRadio.CheckedChanged += new EventHandler(this.upReverbRadio_CheckedChanged);
			componentResourceManager.ApplyResources(this.downReverbRadio, "downReverbRadio");
			this.downReverbRadio.Checked = true;
			this.downReverbRadio.Name = "downReverbRadio";
			this.downReverbRadio.TabStop = true;
			this.downReverbRadio.UseVisualStyleBackColor = true;
			this.downReverbRadio.CheckedChanged += new EventHandler(this.downReverbRadio_CheckedChanged);
			componentResourceManager.ApplyResources(this.label4, SJ.MY(35297));
			this.label4.Name = SJ.MY(35297);
			this.ttHelp.SetToolTip(this.label4, componentResourceManager.GetString(SJ.MY(35618)));
			this.imageList1.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "InactiveToggle.png");
			this.imageList1.Images.SetKeyName(1, "ActiveToggle.png");
			componentResourceManager.ApplyResources(this.OnCheckbox, "OnCheckbox");
			this.OnCheckbox.ImageList = this.imageList1;
			this.OnCheckbox.Name = "OnCheckbox";
			this.OnCheckbox.UseVisualStyleBackColor = true;
			this.OnCheckbox.CheckedChanged += new EventHandler(this.OnCheckbox_CheckedChanged);
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.OnCheckbox);
			base.Controls.Add(this.pictureBox1);
			base.Controls.Add(this.groupBox1);
			base.HelpButton = true;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FXDistortController";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.HelpRequested += new HelpEventHandler(this.OnHelpRequested);
			base.KeyDown += new KeyEventHandler(this.FXDistortController_KeyDown);
			((ISupportInitialize)this.pictureBox1).EndInit();
			((ISupportInitialize)this.trackAmount).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
