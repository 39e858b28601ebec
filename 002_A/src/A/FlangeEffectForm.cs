/*
 * Shows a dialog with a delay slider, a distortion level slider and an on/off checkbox for the
 * PostEffect passed to the constructor. The constructor turns the stored DelayTime and
 * DistortionLevel into slider positions using the inverse of the formulas in the Scroll handlers,
 * so reopening the dialog shows the positions last set. The on/off display follows both checkbox
 * clicks and EventHub.Instance.CWEvent notifications for the matching effect type. The hub
 * subscription is removed when the form is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A
{
	/// <summary>
	/// Settings dialog for the delay/distortion effect. Each slider change writes into postEffect
	/// and passes the whole object to PostEffectsManager.MY.MY.
	/// </summary>
	public class FlangeEffectForm : Form
	{
		PostEffect postEffect;
		/// <summary>
		/// DelayTime is stored in multiples of this step. Slider position v maps to (v + 1) *
		/// 1378.125, so the slider's range of 1 to 9 gives delays from 2756.25 to 13781.25.
		/// </summary>
		const float delayStep = 1378.125F;
		private GroupBox settingsGroupBox;
		private PictureBox previewPictureBox;
		private TrackBar delayTrackBar;
		private TrackBar levelTrackBar;
		private Label captionLabel1;
		private Label captionLabel2;
		private Label captionLabel3;
		private Label tickLabel1;
		private Label tickLabel2;
		private Label tickLabel3;
		private Label tickLabel4;
		private Label tickLabel5;
		private Label tickLabel6;
		private Label tickLabel7;
		private Label tickLabel8;
		private Label tickLabel9;
		private Label tickLabel10;
		private Label tickLabel11;
		private Label tickLabel12;
		private ToolTip toolTip;
		private ImageList stateImageList;
		private CheckBox activeCheckBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null ) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlangeEffectForm));
			this.settingsGroupBox = new System.Windows.Forms.GroupBox();
			this.tickLabel12 = new System.Windows.Forms.Label();
			this.tickLabel11 = new System.Windows.Forms.Label();
			this.tickLabel10 = new System.Windows.Forms.Label();
			this.tickLabel9 = new System.Windows.Forms.Label();
			this.tickLabel8 = new System.Windows.Forms.Label();
			this.tickLabel7 = new System.Windows.Forms.Label();
			this.tickLabel6 = new System.Windows.Forms.Label();
			this.tickLabel5 = new System.Windows.Forms.Label();
			this.tickLabel4 = new System.Windows.Forms.Label();
			this.tickLabel3 = new System.Windows.Forms.Label();
			this.tickLabel2 = new System.Windows.Forms.Label();
			this.tickLabel1 = new System.Windows.Forms.Label();
			this.captionLabel3 = new System.Windows.Forms.Label();
			this.captionLabel2 = new System.Windows.Forms.Label();
			this.captionLabel1 = new System.Windows.Forms.Label();
			this.levelTrackBar = new System.Windows.Forms.TrackBar();
			this.delayTrackBar = new System.Windows.Forms.TrackBar();
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.stateImageList = new System.Windows.Forms.ImageList(this.components);
			this.activeCheckBox = new System.Windows.Forms.CheckBox();
			this.settingsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.levelTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.delayTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// settingsGroupBox
			// 
			resources.ApplyResources(this.settingsGroupBox, "bgx");
			this.settingsGroupBox.Controls.Add(this.tickLabel12);
			this.settingsGroupBox.Controls.Add(this.tickLabel11);
			this.settingsGroupBox.Controls.Add(this.tickLabel10);
			this.settingsGroupBox.Controls.Add(this.tickLabel9);
			this.settingsGroupBox.Controls.Add(this.tickLabel8);
			this.settingsGroupBox.Controls.Add(this.tickLabel7);
			this.settingsGroupBox.Controls.Add(this.tickLabel6);
			this.settingsGroupBox.Controls.Add(this.tickLabel5);
			this.settingsGroupBox.Controls.Add(this.tickLabel4);
			this.settingsGroupBox.Controls.Add(this.tickLabel3);
			this.settingsGroupBox.Controls.Add(this.tickLabel2);
			this.settingsGroupBox.Controls.Add(this.tickLabel1);
			this.settingsGroupBox.Controls.Add(this.captionLabel3);
			this.settingsGroupBox.Controls.Add(this.captionLabel2);
			this.settingsGroupBox.Controls.Add(this.captionLabel1);
			this.settingsGroupBox.Controls.Add(this.levelTrackBar);
			this.settingsGroupBox.Controls.Add(this.delayTrackBar);
			this.settingsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.settingsGroupBox.Name = "bgx";
			this.settingsGroupBox.TabStop = false;
			// 
			// tickLabel12
			// 
			resources.ApplyResources(this.tickLabel12, "VY");
			this.tickLabel12.Name = "VY";
			// 
			// tickLabel11
			// 
			resources.ApplyResources(this.tickLabel11, "BY");
			this.tickLabel11.Name = "BY";
			// 
			// tickLabel10
			// 
			resources.ApplyResources(this.tickLabel10, "TY");
			this.tickLabel10.Name = "TY";
			// 
			// tickLabel9
			// 
			resources.ApplyResources(this.tickLabel9, "RY");
			this.tickLabel9.Name = "RY";
			// 
			// tickLabel8
			// 
			resources.ApplyResources(this.tickLabel8, "CY");
			this.tickLabel8.Name = "CY";
			// 
			// tickLabel7
			// 
			resources.ApplyResources(this.tickLabel7, "WY");
			this.tickLabel7.Name = "WY";
			// 
			// tickLabel6
			// 
			resources.ApplyResources(this.tickLabel6, "LY");
			this.tickLabel6.Name = "LY";
			// 
			// tickLabel5
			// 
			resources.ApplyResources(this.tickLabel5, "HY");
			this.tickLabel5.Name = "HY";
			// 
			// tickLabel4
			// 
			resources.ApplyResources(this.tickLabel4, "EY");
			this.tickLabel4.Name = "EY";
			// 
			// tickLabel3
			// 
			resources.ApplyResources(this.tickLabel3, "NY");
			this.tickLabel3.Name = "NY";
			// 
			// tickLabel2
			// 
			resources.ApplyResources(this.tickLabel2, "KY");
			this.tickLabel2.Name = "KY";
			// 
			// tickLabel1
			// 
			resources.ApplyResources(this.tickLabel1, "PY");
			this.tickLabel1.Name = "PY";
			// 
			// captionLabel3
			// 
			resources.ApplyResources(this.captionLabel3, "bhd");
			this.captionLabel3.Name = "bhd";
			// 
			// captionLabel2
			// 
			this.captionLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.captionLabel2, "bhc");
			this.captionLabel2.Name = "bhc";
			this.toolTip.SetToolTip(this.captionLabel2, resources.GetString("bhc.ToolTip"));
			// 
			// captionLabel1
			// 
			this.captionLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.captionLabel1, "bhb");
			this.captionLabel1.Name = "bhb";
			this.toolTip.SetToolTip(this.captionLabel1, resources.GetString("bhb.ToolTip"));
			// 
			// levelTrackBar
			// 
			resources.ApplyResources(this.levelTrackBar, "bha");
			this.levelTrackBar.LargeChange = 1;
			this.levelTrackBar.Maximum = 8;
			this.levelTrackBar.Minimum = 1;
			this.levelTrackBar.Name = "bha";
			this.toolTip.SetToolTip(this.levelTrackBar, resources.GetString("bha.ToolTip"));
			this.levelTrackBar.Value = 4;
			this.levelTrackBar.Scroll += new System.EventHandler(this.levelTrackBar_Scroll);
			// 
			// delayTrackBar
			// 
			resources.ApplyResources(this.delayTrackBar, "bgz");
			this.delayTrackBar.LargeChange = 1;
			this.delayTrackBar.Maximum = 9;
			this.delayTrackBar.Minimum = 1;
			this.delayTrackBar.Name = "bgz";
			this.delayTrackBar.TickFrequency = 2;
			this.toolTip.SetToolTip(this.delayTrackBar, resources.GetString("bgz.ToolTip"));
			this.delayTrackBar.Value = 5;
			this.delayTrackBar.Scroll += new System.EventHandler(this.delayTrackBar_Scroll);
			// 
			// previewPictureBox
			// 
			this.previewPictureBox.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.previewPictureBox, "bgy");
			this.previewPictureBox.Name = "bgy";
			this.previewPictureBox.TabStop = false;
			// 
			// stateImageList
			// 
			this.stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("bhf.ImageStream")));
			this.stateImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.stateImageList.Images.SetKeyName(0, "");
			this.stateImageList.Images.SetKeyName(1, "");
			// 
			// activeCheckBox
			// 
			resources.ApplyResources(this.activeCheckBox, "bhg");
			this.activeCheckBox.ImageList = this.stateImageList;
			this.activeCheckBox.Name = "bhg";
			this.activeCheckBox.UseVisualStyleBackColor = true;
			this.activeCheckBox.CheckedChanged += new System.EventHandler(this.activeCheckBox_CheckedChanged);
			// 
			// RF
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.activeCheckBox);
			this.Controls.Add(this.previewPictureBox);
			this.Controls.Add(this.settingsGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RF";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
			this.settingsGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.levelTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.delayTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		public FlangeEffectForm(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.postEffect = pe;
			// This is the inverse of the delay mapping: a DelayTime of 8268.75 gives 8268.75 /
			// 1378.125 - 1 = 5, the designer default.
			PostEffectsManager.SetTrack(this.delayTrackBar, pe.DelayTime / delayStep - 1f);
			// A DistortionLevel of 8 gives 8 / 2 = 4, the level slider's default.
			PostEffectsManager.SetTrack(this.levelTrackBar, pe.DistortionLevel / 2f);
			this.UpdateActiveState(pe.On);
			EventHub.Instance.CWEvent += this.OnEffectStateChanged;
			// Unsubscribing on Disposed keeps the hub from calling UpdateActiveState on controls
			// that no longer exist.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectStateChanged; };
		}

		/// <summary>
		/// Events for other effect types are ignored, so only the dialog for the changed effect
		/// repaints.
		/// </summary>
		private void OnEffectStateChanged(EffectType effectType, bool isOn) 
		{
			if (postEffect.EffectsType == effectType) 
			{
				this.UpdateActiveState(isOn);
			}
		}
		private void delayTrackBar_Scroll(object sender, EventArgs e) 
		{
			// Because of the + 1, position 1 gives 2 * 1378.125 = 2756.25 rather than a single
			// step.
			this.postEffect.DelayTime = (delayTrackBar.Value + 1) * delayStep;
			PostEffectsManager.Instance.MY(this.postEffect);
		}
		private void levelTrackBar_Scroll(object sender, EventArgs e) 
		{
			// Positions 1 to 8 give distortion levels from 2 to 16 in steps of 2.
			this.postEffect.DistortionLevel = this.levelTrackBar.Value * 2F;
			PostEffectsManager.Instance.MY(this.postEffect);
		}
		private void Form_HelpRequested(object sender, HelpEventArgs e)
		{
			try 
			{
				ShellHelper.ShowVersionedMessage(this, "XT-Guide.html#D-Dist");
			} 
			catch 
			{
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			// Marking the request handled stops it from reaching a parent control after the help
			// or offline message.
			e.Handled = true;
		}
		/// <summary>
		/// The checkbox state is not read here. PostEffectsManager.MY.MY is passed the effect type, then the value
		/// of On comes back from NC.MY.MY and drives both the local copy and the display.
		/// </summary>
		private void activeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			PostEffectsManager.Instance.MY(this.postEffect.EffectsType);
			PostEffect me = AppPreferences.Instance.GetPostEffect(this.postEffect.EffectsType);
			this.postEffect.On = me.On;
			this.UpdateActiveState(me.On);
		}
		/// <summary>
		/// Only the text, colour and image index change. Checked is never set, so the display can
		/// be refreshed without raising CheckedChanged.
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
			// KeyPreview is on, so Escape closes the dialog even while a slider or the checkbox
			// has focus.
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}
	}
}
