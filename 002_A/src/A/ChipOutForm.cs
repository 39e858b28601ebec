/*
 * Shows a fixed-size dialog for one post effect, with a single delay slider and an on/off
 * checkbox, both kept in step with the PostEffect passed to the constructor. The constructor
 * places the slider from the effect's DelayTime and shows its On state. It then subscribes to
 * EventHub.Instance.CWEvent so that state changes raised elsewhere repaint the checkbox, and it
 * removes that subscription when the form is disposed. Slider moves write DelayTime into the
 * effect and pass it to PostEffectsManager.Instance.MY. Checkbox clicks pass only the effect type,
 * then copy On back from AppPreferences.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A
{
	public class ChipOutForm : Form
	{
		/// <summary>
		/// The effect this dialog edits. The slider and checkbox handlers write into it, and its
		/// EffectsType filters the hub events.
		/// </summary>
		private PostEffect postEffect;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private PictureBox previewPictureBox;
        private GroupBox settingsGroupBox;
        private Label tickLabel1;
        private Label tickLabel2;
        private Label tickLabel3;
        private TrackBar delayTrackBar;
        private ImageList stateImageList;
        private CheckBox activeCheckBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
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
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChipOutForm));
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.settingsGroupBox = new System.Windows.Forms.GroupBox();
			this.tickLabel1 = new System.Windows.Forms.Label();
			this.tickLabel2 = new System.Windows.Forms.Label();
			this.tickLabel3 = new System.Windows.Forms.Label();
			this.delayTrackBar = new System.Windows.Forms.TrackBar();
			this.stateImageList = new System.Windows.Forms.ImageList(this.components);
			this.activeCheckBox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
			this.settingsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.delayTrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// previewPictureBox
			// 
			resources.ApplyResources(this.previewPictureBox, "bib");
			this.previewPictureBox.Name = "bib";
			this.previewPictureBox.TabStop = false;
			// 
			// settingsGroupBox
			// 
			resources.ApplyResources(this.settingsGroupBox, "bic");
			this.settingsGroupBox.Controls.Add(this.tickLabel1);
			this.settingsGroupBox.Controls.Add(this.tickLabel2);
			this.settingsGroupBox.Controls.Add(this.tickLabel3);
			this.settingsGroupBox.Controls.Add(this.delayTrackBar);
			this.settingsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.settingsGroupBox.Name = "bic";
			this.settingsGroupBox.TabStop = false;
			// 
			// tickLabel1
			// 
			this.tickLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.tickLabel1, "bid");
			this.tickLabel1.Name = "bid";
			// 
			// tickLabel2
			// 
			this.tickLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.tickLabel2, "bie");
			this.tickLabel2.Name = "bie";
			// 
			// tickLabel3
			// 
			this.tickLabel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.tickLabel3, "SY");
			this.tickLabel3.Name = "SY";
			// 
			// delayTrackBar
			// 
			resources.ApplyResources(this.delayTrackBar, "bif");
			this.delayTrackBar.LargeChange = 1;
			this.delayTrackBar.Maximum = 15;
			this.delayTrackBar.Minimum = 3;
			this.delayTrackBar.Name = "bif";
			this.delayTrackBar.Value = 9;
			this.delayTrackBar.Scroll += new System.EventHandler(this.delayTrackBar_Scroll);
			// 
			// stateImageList
			// 
			this.stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("big.ImageStream")));
			this.stateImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.stateImageList.Images.SetKeyName(0, "");
			this.stateImageList.Images.SetKeyName(1, "");
			// 
			// activeCheckBox
			// 
			resources.ApplyResources(this.activeCheckBox, "bih");
			this.activeCheckBox.ImageList = this.stateImageList;
			this.activeCheckBox.Name = "bih";
			this.activeCheckBox.UseVisualStyleBackColor = true;
			this.activeCheckBox.CheckedChanged += new System.EventHandler(this.activeCheckBox_CheckedChanged);
			// 
			// EFX3Form
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.activeCheckBox);
			this.Controls.Add(this.settingsGroupBox);
			this.Controls.Add(this.previewPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EFX3Form";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
			this.settingsGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.delayTrackBar)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		public ChipOutForm(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.postEffect = pe;
			// This is the inverse of the Scroll handler: a stored DelayTime of 0.9 gives 0.9 * 10
			// = 9, the slider's designer default.
			PostEffectsManager.SetTrack(this.delayTrackBar, pe.DelayTime * 10f);
			this.UpdateActiveState(pe.On);
			// Every subscribed dialog receives each hub event, and OnEffectStateChanged repaints
			// only when the effect type matches this form's.
			EventHub.Instance.CWEvent += this.OnEffectStateChanged;
			// Unsubscribing on Disposed stops the hub from calling into this form's controls after
			// they are gone, and drops the hub's reference to the form.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectStateChanged; };
		}

		private void OnEffectStateChanged(EffectType effectType, bool isOn)
		{
			if (postEffect.EffectsType == effectType) 
			{
				this.UpdateActiveState(isOn);
			}
		}
		private void delayTrackBar_Scroll(object sender, EventArgs e)
		{
			// The slider runs 3 to 15, so the delay runs from 0.3 to 1.5 in steps of 0.1; the
			// default 9 gives 0.9. This uses a different scale from the delay in FlangeEffectForm.
			this.postEffect.DelayTime = this.delayTrackBar.Value / 10F;
			PostEffectsManager.Instance.MY(this.postEffect);
		}
		private void Form_HelpRequested(object sender, HelpEventArgs e)
		{
			try 
			{
				ShellHelper.ShowVersionedMessage(this, "XT-Guide.html#D-EFX3");
			} 
			catch 
			{
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			// Marking the request handled keeps it from being passed on to a parent control.
			e.Handled = true;
		}
		private void activeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// The engine's state after the call to PostEffectsManager.MY.MY is read back from NC.MY.MY instead of
			// trusting the checkbox.
			PostEffectsManager.Instance.MY(this.postEffect.EffectsType);
			PostEffect me = AppPreferences.Instance.GetPostEffect(this.postEffect.EffectsType);
			// Keeping postEffect.On in step means the next slider move passes the current state
			// along with the new delay.
			this.postEffect.On = me.On;
			this.UpdateActiveState(me.On);
		}
		/// <summary>
		/// Only the text, colour and image index change; Checked is never set here, so refreshing
		/// the display does not raise CheckedChanged again. Image 1 of stateImageList marks active
		/// and image 0 marks inactive.
		/// </summary>
		private void UpdateActiveState(bool isActive)
		{
			if (isActive)
			{
				this.activeCheckBox.Text = MorphVOXPro.MyResources.ACTIVE;
				this.activeCheckBox.ForeColor = Color.Green;
				this.activeCheckBox.ImageIndex = 1;
			}
			else
			{
				this.activeCheckBox.Text = MorphVOXPro.MyResources.INACTIVE;
				this.activeCheckBox.ForeColor = SystemColors.ControlText;
				this.activeCheckBox.ImageIndex = 0;
			}
		}
		private void Form_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so Escape reaches this handler even while the slider or checkbox
			// has focus.
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}
	}
}
