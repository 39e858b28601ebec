/*
 * Shows a dialog for an environment effect whose ReverbFactor is picked from a four-entry list,
 * along with a mix slider and an on/off checkbox, all editing the PostEffect passed to the
 * constructor. Picking an entry sets ReverbFactor to a value from 1 to 4 and passes the effect to
 * PostEffectsManager.Instance.MY. It also swaps the preview picture for an image embedded in the
 * entry assembly. The mix slider does the same for Mix. Checkbox clicks and
 * EventHub.Instance.CWEvent notifications for the matching type update the on/off display, and the
 * hub subscription is dropped when the form is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A
{
	public class EnvironmentEffectForm : Form
	{
		PostEffect postEffect;
		/// <summary>
		/// A clone taken at construction, used only as the fallback ReverbFactor when the list has
		/// no valid selection.
		/// </summary>
		PostEffect savedEffect;
		/// <summary>
		/// These four constants are also the items shown in environmentComboBox, so entry n
		/// (counting from 0) shows and applies the factor n + 1.
		/// </summary>
		internal const float ReverbFactor1 = 1F;
		internal const float ReverbFactor2 = 2F;
		internal const float ReverbFactor3 = 3F;
		internal const float ReverbFactor4 = 4F;
		private GroupBox settingsGroupBox;
		private PictureBox previewPictureBox;
		private Label environmentLabel;
		private ComboBox environmentComboBox;
		private Label mixLabel;
		private TrackBar mixTrackBar;
		private Label tickLabel1;
		private Label tickLabel2;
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
			if( disposing && components != null) 
			{
				components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvironmentEffectForm));
			this.settingsGroupBox = new System.Windows.Forms.GroupBox();
			this.tickLabel2 = new System.Windows.Forms.Label();
			this.tickLabel1 = new System.Windows.Forms.Label();
			this.mixTrackBar = new System.Windows.Forms.TrackBar();
			this.mixLabel = new System.Windows.Forms.Label();
			this.environmentComboBox = new System.Windows.Forms.ComboBox();
			this.environmentLabel = new System.Windows.Forms.Label();
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.stateImageList = new System.Windows.Forms.ImageList(this.components);
			this.activeCheckBox = new System.Windows.Forms.CheckBox();
			this.settingsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mixTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// settingsGroupBox
			// 
			resources.ApplyResources(this.settingsGroupBox, "bhn");
			this.settingsGroupBox.Controls.Add(this.tickLabel2);
			this.settingsGroupBox.Controls.Add(this.tickLabel1);
			this.settingsGroupBox.Controls.Add(this.mixTrackBar);
			this.settingsGroupBox.Controls.Add(this.mixLabel);
			this.settingsGroupBox.Controls.Add(this.environmentComboBox);
			this.settingsGroupBox.Controls.Add(this.environmentLabel);
			this.settingsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.settingsGroupBox.Name = "bhn";
			this.settingsGroupBox.TabStop = false;
			// 
			// tickLabel2
			// 
			resources.ApplyResources(this.tickLabel2, "bhu");
			this.tickLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.tickLabel2.Name = "bhu";
			// 
			// tickLabel1
			// 
			resources.ApplyResources(this.tickLabel1, "bht");
			this.tickLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.tickLabel1.Name = "bht";
			// 
			// mixTrackBar
			// 
			resources.ApplyResources(this.mixTrackBar, "bhs");
			this.mixTrackBar.LargeChange = 1;
			this.mixTrackBar.Name = "bhs";
			this.toolTip.SetToolTip(this.mixTrackBar, resources.GetString("bhs.ToolTip"));
			this.mixTrackBar.Value = 5;
			this.mixTrackBar.Scroll += new System.EventHandler(this.mixTrackBar_Scroll);
			// 
			// mixLabel
			// 
			resources.ApplyResources(this.mixLabel, "bhr");
			this.mixLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mixLabel.Name = "bhr";
			this.toolTip.SetToolTip(this.mixLabel, resources.GetString("bhr.ToolTip"));
			// 
			// environmentComboBox
			// 
			this.environmentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.environmentComboBox, "bhq");
			this.environmentComboBox.Name = "bhq";
			this.toolTip.SetToolTip(this.environmentComboBox, resources.GetString("bhq.ToolTip"));
			this.environmentComboBox.SelectedIndexChanged += new System.EventHandler(this.environmentComboBox_SelectedIndexChanged);
			// 
			// environmentLabel
			// 
			resources.ApplyResources(this.environmentLabel, "bhp");
			this.environmentLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.environmentLabel.Name = "bhp";
			this.toolTip.SetToolTip(this.environmentLabel, resources.GetString("bhp.ToolTip"));
			// 
			// previewPictureBox
			// 
			resources.ApplyResources(this.previewPictureBox, "bho");
			this.previewPictureBox.BackColor = System.Drawing.Color.Black;
			this.previewPictureBox.Name = "bho";
			this.previewPictureBox.TabStop = false;
			// 
			// stateImageList
			// 
			this.stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("bhw.ImageStream")));
			this.stateImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.stateImageList.Images.SetKeyName(0, "");
			this.stateImageList.Images.SetKeyName(1, "");
			// 
			// activeCheckBox
			// 
			resources.ApplyResources(this.activeCheckBox, "bhx");
			this.activeCheckBox.ImageList = this.stateImageList;
			this.activeCheckBox.Name = "bhx";
			this.activeCheckBox.UseVisualStyleBackColor = true;
			this.activeCheckBox.CheckedChanged += new System.EventHandler(this.activeCheckBox_CheckedChanged);
			// 
			// EFX2Form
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
			this.Name = "EFX2Form";
			this.ShowInTaskbar = false;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
			this.settingsGroupBox.ResumeLayout(false);
			this.settingsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mixTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		public EnvironmentEffectForm(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.postEffect = pe;
			this.savedEffect = pe.Clone();
			// Adding items leaves SelectedIndex at -1 and raises no SelectedIndexChanged, so the
			// preview stays blank and this form does not set ReverbFactor until an entry is
			// picked.
			this.environmentComboBox.Items.AddRange(new object[] { EnvironmentEffectForm.ReverbFactor1, EnvironmentEffectForm.ReverbFactor2, EnvironmentEffectForm.ReverbFactor3, EnvironmentEffectForm.ReverbFactor4 });
			// Mix is stored as the slider value divided by 20, so a Mix of 0.25 puts the slider at
			// 5, the designer default.
			PostEffectsManager.SetTrack(this.mixTrackBar, pe.Mix * 20f);
			this.UpdateActiveState(pe.On);
			// The handler filters by effect type, so notifications for other effects leave this
			// dialog's display unchanged.
			EventHub.Instance.CWEvent += this.OnEffectStateChanged;
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectStateChanged; };
		}

		private void OnEffectStateChanged(EffectType effectType, bool isOn)
		{
			if (postEffect.EffectsType == effectType) 
			{
				this.UpdateActiveState(isOn);
			}
		}
		private void environmentComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			Assembly assembly = Assembly.GetEntryAssembly();
			// This is the fallback for an index outside 0 to 3, such as -1. In that case imageName
			// stays empty and the current picture is left in place.
			float reverbFactor = this.savedEffect.ReverbFactor;
			string imageName = string.Empty;
			// Index 2, for example, selects d3.jpg and a ReverbFactor of 3.
			switch (environmentComboBox.SelectedIndex)
			{
				case 0:
					imageName = "d1.jpg";
					reverbFactor = EnvironmentEffectForm.ReverbFactor1;
					break;
				case 1:
					imageName = "d2.jpg";
					reverbFactor = EnvironmentEffectForm.ReverbFactor2;
					break;
				case 2:
					imageName = "d3.jpg";
					reverbFactor = EnvironmentEffectForm.ReverbFactor3;
					break;
				case 3:
					imageName = "d4.jpg";
					reverbFactor = EnvironmentEffectForm.ReverbFactor4;
					break;
			}
			// The factor is sent even on the fallback path, so a missing selection reapplies the
			// value saved at construction.
			this.postEffect.ReverbFactor = reverbFactor;
			PostEffectsManager.Instance.MY(this.postEffect);
			if (imageName != string.Empty)
			{
				System.IO.Stream stream = assembly.GetManifestResourceStream("SBCPM.PlugIns.EnFILWET." + imageName);
				// The old image is disposed before it is replaced, so repeated selections do not
				// leave earlier bitmaps undisposed.
				if (this.previewPictureBox.Image != null)
				{
					this.previewPictureBox.Image.Dispose();
					this.previewPictureBox.Image = null;
				}
				// The image is copied into a bitmap of its own, so the stream can be closed right
				// after loading.
				using (Image loaded = Image.FromStream(stream))
				{
					this.previewPictureBox.Image = new Bitmap(loaded);
				}
				stream.Close();
			}
		}
		private void mixTrackBar_Scroll(object sender, EventArgs e)
		{
			// A slider value of 5 gives a Mix of 0.25; the constructor multiplies by 20 to go
			// back.
			this.postEffect.Mix = this.mixTrackBar.Value / 20F;
			PostEffectsManager.Instance.MY(this.postEffect);
		}
		private void Form_HelpRequested(object sender, HelpEventArgs e)
		{
			try 
			{
				ShellHelper.ShowVersionedMessage(this, "XT-Guide.html#D-EFX2");
			} 
			catch 
			{
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			e.Handled = true;
		}
		/// <summary>
		/// Only the effect type is passed on; On is then read from AppPreferences and drives both
		/// postEffect and the display.
		/// </summary>
		private void activeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			PostEffectsManager.Instance.MY(this.postEffect.EffectsType);
			PostEffect me = AppPreferences.Instance.GetPostEffect(this.postEffect.EffectsType);
			this.postEffect.On = me.On;
			this.UpdateActiveState(me.On);
		}
		/// <summary>
		/// Only the text, colour and image change, never Checked, so this cannot trigger
		/// activeCheckBox_CheckedChanged again.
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
			// With KeyPreview on, Escape closes the dialog even while the list or a slider has
			// focus.
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}
	}
}
