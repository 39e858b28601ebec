/*
 * Edits a caller-owned reverb effect live and undoes the edits on Cancel. The constructor keeps
 * the caller's effect, takes a clone as a snapshot, and sets the preset list and strength slider
 * from the effect's current values. Every preset change or slider scroll writes into that same
 * effect and passes it to PostEffectsManager.Instance.MY at once. Preset changes also load a matching picture from
 * the entry assembly's embedded resources. When the dialog closes with Cancel, the factor and mix
 * are copied back from the snapshot and passed to PostEffectsManager.Instance.MY, while OK keeps them.
 */
using A;
using ZalriDor.Security.Client.Helpers;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace EffectEditors
{
	public class ReverbEffectEditor : Form
	{
		internal const float SmallRoomFactor = 1f;

		internal const float LargeRoomFactor = 2f;

		internal const float AuditoriumFactor = 3f;

		internal const float CathedralFactor = 4f;

		/// <summary>
		/// The effect handed in by the caller, changed in place, so the caller sees every edit.
		/// </summary>
		private PostEffect editedEffect;

		/// <summary>
		/// A copy taken before any edit. It is read only when the dialog closes with Cancel.
		/// </summary>
		private PostEffect originalEffect;

		private GroupBox groupBox1;

		private Button btnCancel;

		private Button btnOK;

		private PictureBox pictureReverb;

		private Label lblPreset;

		private ComboBox comboPreset;

		private Label labelStrength;

		private TrackBar trackLevel;

		private Label labelWeakReverb;

		private Label labelMajorReverb;

		private ToolTip toolTip;

		private IContainer components;

		public ReverbEffectEditor(PostEffect effect)
		{
			this.InitializeComponent();
			this.editedEffect = effect;
			// The clone has to come before the SelectedIndex assignments below, because those fire
			// the change handler, which overwrites ReverbFactor.
			this.originalEffect = effect.Clone();
			this.comboPreset.Items.Add("Small Room");
			this.comboPreset.Items.Add("Large Room");
			this.comboPreset.Items.Add("Auditorium");
			this.comboPreset.Items.Add("Cathedral");
			// A factor other than 1 to 4 falls to index 0. Through the change handler, that
			// rewrites the factor to 1 and applies it.
			if (this.editedEffect.ReverbFactor != SmallRoomFactor)
			{
				if (this.editedEffect.ReverbFactor != LargeRoomFactor)
				{
					if (this.editedEffect.ReverbFactor == AuditoriumFactor)
					{
						this.comboPreset.SelectedIndex = 2;
					}
					else if (this.editedEffect.ReverbFactor != CathedralFactor)
					{
						this.comboPreset.SelectedIndex = 0;
					}
					else
					{
						this.comboPreset.SelectedIndex = 3;
					}
				}
				else
				{
					this.comboPreset.SelectedIndex = 1;
				}
			}
			else
			{
				this.comboPreset.SelectedIndex = 0;
			}
			// Mix is rounded half up to twentieths and capped at 10. For example, 0.25 gives 5.5,
			// which truncates to 5, and 0.6 gives 12, which becomes 10.
			int num = (int)(this.editedEffect.Mix * 20f + 0.5);
			this.trackLevel.Value = Math.Min(num, 10);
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ReverbEffectEditor));
			this.groupBox1 = new GroupBox();
			this.labelMajorReverb = new Label();
			this.labelWeakReverb = new Label();
			this.trackLevel = new TrackBar();
			this.labelStrength = new Label();
			this.comboPreset = new ComboBox();
			this.lblPreset = new Label();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.pictureReverb = new PictureBox();
			this.toolTip = new ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)this.trackLevel).BeginInit();
			((ISupportInitialize)this.pictureReverb).BeginInit();
			base.SuspendLayout();
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Controls.Add(this.labelMajorReverb);
			this.groupBox1.Controls.Add(this.labelWeakReverb);
			this.groupBox1.Controls.Add(this.trackLevel);
			this.groupBox1.Controls.Add(this.labelStrength);
			this.groupBox1.Controls.Add(this.comboPreset);
			this.groupBox1.Controls.Add(this.lblPreset);
			this.groupBox1.FlatStyle = FlatStyle.System;
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.toolTip.SetToolTip(this.groupBox1, componentResourceManager.GetString("groupBox1.ToolTip"));
			this.labelMajorReverb.AccessibleDescription = null;
			this.labelMajorReverb.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelMajorReverb, "labelMajorReverb");
			this.labelMajorReverb.Name = "labelMajorReverb";
			this.toolTip.SetToolTip(this.labelMajorReverb, componentResourceManager.GetString("labelMajorReverb.ToolTip"));
			this.labelWeakReverb.AccessibleDescription = null;
			this.labelWeakReverb.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelWeakReverb, "labelWeakReverb");
			this.labelWeakReverb.Name = "labelWeakReverb";
			this.toolTip.SetToolTip(this.labelWeakReverb, componentResourceManager.GetString("labelWeakReverb.ToolTip"));
			this.trackLevel.AccessibleDescription = null;
			this.trackLevel.AccessibleName = null;
			componentResourceManager.ApplyResources(this.trackLevel, "trackLevel");
			this.trackLevel.BackgroundImage = null;
			this.trackLevel.Font = null;
			this.trackLevel.LargeChange = 1;
			this.trackLevel.Name = "trackLevel";
			this.toolTip.SetToolTip(this.trackLevel, componentResourceManager.GetString("trackLevel.ToolTip"));
			this.trackLevel.Value = 5;
			this.trackLevel.Scroll += new EventHandler(this.trackLevel_Scroll);
			this.labelStrength.AccessibleDescription = null;
			this.labelStrength.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelStrength, "labelStrength");
			this.labelStrength.Name = "labelStrength";
			this.toolTip.SetToolTip(this.labelStrength, componentResourceManager.GetString("labelStrength.ToolTip"));
			this.comboPreset.AccessibleDescription = null;
			this.comboPreset.AccessibleName = null;
			componentResourceManager.ApplyResources(this.comboPreset, "comboPreset");
			this.comboPreset.BackgroundImage = null;
			this.comboPreset.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboPreset.Font = null;
			this.comboPreset.Name = "comboPreset";
			this.toolTip.SetToolTip(this.comboPreset, componentResourceManager.GetString("comboPreset.ToolTip"));
			this.comboPreset.SelectedIndexChanged += new EventHandler(this.comboPreset_SelectedIndexChanged);
			this.lblPreset.AccessibleDescription = null;
			this.lblPreset.AccessibleName = null;
			componentResourceManager.ApplyResources(this.lblPreset, "lblPreset");
			this.lblPreset.Name = "lblPreset";
			this.toolTip.SetToolTip(this.lblPreset, componentResourceManager.GetString("lblPreset.ToolTip"));
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			componentResourceManager.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.toolTip.SetToolTip(this.btnCancel, componentResourceManager.GetString("btnCancel.ToolTip"));
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			componentResourceManager.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			this.toolTip.SetToolTip(this.btnOK, componentResourceManager.GetString("btnOK.ToolTip"));
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.pictureReverb.AccessibleDescription = null;
			this.pictureReverb.AccessibleName = null;
			componentResourceManager.ApplyResources(this.pictureReverb, "pictureReverb");
			this.pictureReverb.BackColor = Color.Black;
			this.pictureReverb.BackgroundImage = null;
			this.pictureReverb.Font = null;
			this.pictureReverb.ImageLocation = null;
			this.pictureReverb.Name = "pictureReverb";
			this.pictureReverb.TabStop = false;
			this.toolTip.SetToolTip(this.pictureReverb, componentResourceManager.GetString("pictureReverb.ToolTip"));
			base.AcceptButton = this.btnOK;
			base.AccessibleDescription = null;
			base.AccessibleName = null;
			componentResourceManager.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			base.CancelButton = this.btnCancel;
			base.Controls.Add(this.pictureReverb);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.groupBox1);
			this.Font = null;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.HelpButton = true;
			base.Icon = null;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ReverbEffectEditor";
			base.ShowInTaskbar = false;
			this.toolTip.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
			base.Closed += new EventHandler(this.ReverbEffectEditor_Closed);
			base.HelpRequested += new HelpEventHandler(this.ReverbEffectEditor_HelpRequested);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)this.trackLevel).EndInit();
			((ISupportInitialize)this.pictureReverb).EndInit();
			base.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);
		}

		private void comboPreset_SelectedIndexChanged(object sender, EventArgs e)
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			// Starts from the snapshot's factor, so an index outside 0 to 3 writes that factor
			// back and leaves the picture as it is.
			float reverbFactor = this.originalEffect.ReverbFactor;
			string text = string.Empty;
			switch (this.comboPreset.SelectedIndex)
			{
			case 0:
				text = "SmallRoom.png";
				reverbFactor = SmallRoomFactor;
				break;
			case 1:
				text = "LargeRoom.png";
				reverbFactor = LargeRoomFactor;
				break;
			case 2:
				text = "Auditorium.png";
				reverbFactor = AuditoriumFactor;
				break;
			case 3:
				text = "Cathedral.png";
				reverbFactor = CathedralFactor;
				break;
			}
			this.editedEffect.ReverbFactor = reverbFactor;
			PostEffectsManager.Instance.MY(this.editedEffect);
			if (text != string.Empty)
			{
				using (Stream manifestResourceStream = entryAssembly.GetManifestResourceStream("ZalriDor.VoiceMorph.Resources." + text))
				{
				// The old image is disposed before it is replaced, so each preset change releases
				// the previous bitmap.
				if (this.pictureReverb.Image != null)
				{
					this.pictureReverb.Image.Dispose();
					this.pictureReverb.Image = null;
				}
				using (Image image = Image.FromStream(manifestResourceStream))
				{
					this.pictureReverb.Image = new Bitmap(image);
				}
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
		}

		private void trackLevel_Scroll(object sender, EventArgs e)
		{
			// This is the inverse of the constructor's mapping. For example, slider value 5 gives
			// a Mix of 0.25.
			this.editedEffect.Mix = this.trackLevel.Value / 20f;
			PostEffectsManager.Instance.MY(this.editedEffect);
		}

		private void ReverbEffectEditor_Closed(object sender, EventArgs e)
		{
			// Closing by the Cancel button, Escape or the close box all give Cancel here.
			if (DialogResult.Cancel == base.DialogResult)
			{
				this.editedEffect.ReverbFactor = this.originalEffect.ReverbFactor;
				this.editedEffect.Mix = this.originalEffect.Mix;
				PostEffectsManager.Instance.MY(this.editedEffect);
			}
		}

		private void ReverbEffectEditor_HelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				int num;
				string advertisementFormatStr;
				// The two out values become the ADTYPE and ADID query values of the help address.
				GMY adInfo = NSY.YY(4100); num = adInfo.AdId; advertisementFormatStr = adInfo.AdType.ToString();
				string url = string.Format("http://www.voicehelp.example/support/MVPro40/VoiceEffects/ReverbEffect.aspx?ADTYPE={0}&ADID={1}", advertisementFormatStr, num);
				ShellHelper.ShowMessage(this, url);
			}
			catch
			{
				MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
			}
			// Marking the event handled keeps it from reaching parent controls.
			e.Handled = true;
		}
	}
}
