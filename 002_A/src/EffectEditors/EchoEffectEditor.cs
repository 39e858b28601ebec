/*
 * Edits an echo PostEffect in place and lets the user hear each change at once. The constructor
 * keeps a clone of the effect. Every change to the level slider or the delay or duration list
 * writes all three values onto the effect and passes it to PostEffectsManager.Instance.MY. Closing
 * with Cancel copies the clone's values back. The loading flag keeps the change handlers silent
 * while Load fills the controls from the effect. F1 or the help button opens an online help page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using A;
using ZalriDor.Security.Client.Helpers;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph.Properties;

namespace EffectEditors
{
	public class EchoEffectEditor : Form
	{
		private PostEffect effect;

		/// <summary>
		/// Snapshot taken at construction. Only its Mix, DelayTime and DecayTime are copied back on
		/// Cancel.
		/// </summary>
		private PostEffect originalEffect;

		/// <summary>
		/// True while Load fills the controls, so the change handlers do not send half-set values
		/// to the engine.
		/// </summary>
		private bool loading;

		private GroupBox gbEcho;

		private TrackBar trackMix;

		private Label labelLevel;

		private ComboBox comboDelay;

		private Label labelDelay;

		private Label labelDuration;

		private ComboBox comboDuration;

		private Button btnOK;

		private Button btnCancel;

		private Label labelWeakEcho;

		private Label labelStrongEcho;

		private PictureBox imageEcho;

		private ToolTip toolTip;

		private IContainer components;

		public EchoEffectEditor(PostEffect effect)
		{
			this.InitializeComponent();
			this.effect = effect;
			this.originalEffect = effect.Clone();
			this.loading = false;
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(EchoEffectEditor));
			this.gbEcho = new GroupBox();
			this.labelStrongEcho = new Label();
			this.labelWeakEcho = new Label();
			this.comboDuration = new ComboBox();
			this.labelDuration = new Label();
			this.labelDelay = new Label();
			this.comboDelay = new ComboBox();
			this.trackMix = new TrackBar();
			this.labelLevel = new Label();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.imageEcho = new PictureBox();
			this.toolTip = new ToolTip(this.components);
			this.gbEcho.SuspendLayout();
			((ISupportInitialize)this.trackMix).BeginInit();
			((ISupportInitialize)this.imageEcho).BeginInit();
			base.SuspendLayout();
			this.gbEcho.AccessibleDescription = null;
			this.gbEcho.AccessibleName = null;
			componentResourceManager.ApplyResources(this.gbEcho, "gbEcho");
			this.gbEcho.BackgroundImage = null;
			this.gbEcho.Controls.Add(this.labelStrongEcho);
			this.gbEcho.Controls.Add(this.labelWeakEcho);
			this.gbEcho.Controls.Add(this.comboDuration);
			this.gbEcho.Controls.Add(this.labelDuration);
			this.gbEcho.Controls.Add(this.labelDelay);
			this.gbEcho.Controls.Add(this.comboDelay);
			this.gbEcho.Controls.Add(this.trackMix);
			this.gbEcho.Controls.Add(this.labelLevel);
			this.gbEcho.FlatStyle = FlatStyle.System;
			this.gbEcho.Font = null;
			this.gbEcho.Name = "gbEcho";
			this.gbEcho.TabStop = false;
			this.toolTip.SetToolTip(this.gbEcho, componentResourceManager.GetString("gbEcho.ToolTip"));
			this.labelStrongEcho.AccessibleDescription = null;
			this.labelStrongEcho.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelStrongEcho, "labelStrongEcho");
			this.labelStrongEcho.Name = "labelStrongEcho";
			this.toolTip.SetToolTip(this.labelStrongEcho, componentResourceManager.GetString("labelStrongEcho.ToolTip"));
			this.labelWeakEcho.AccessibleDescription = null;
			this.labelWeakEcho.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelWeakEcho, "labelWeakEcho");
			this.labelWeakEcho.Name = "labelWeakEcho";
			this.toolTip.SetToolTip(this.labelWeakEcho, componentResourceManager.GetString("labelWeakEcho.ToolTip"));
			this.comboDuration.AccessibleDescription = null;
			this.comboDuration.AccessibleName = null;
			componentResourceManager.ApplyResources(this.comboDuration, "comboDuration");
			this.comboDuration.BackgroundImage = null;
			this.comboDuration.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboDuration.Font = null;
			this.comboDuration.Name = "comboDuration";
			this.toolTip.SetToolTip(this.comboDuration, componentResourceManager.GetString("comboDuration.ToolTip"));
			this.comboDuration.SelectedIndexChanged += new EventHandler(this.comboDuration_SelectedIndexChanged);
			this.labelDuration.AccessibleDescription = null;
			this.labelDuration.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelDuration, "labelDuration");
			this.labelDuration.Name = "labelDuration";
			this.toolTip.SetToolTip(this.labelDuration, componentResourceManager.GetString("labelDuration.ToolTip"));
			this.labelDelay.AccessibleDescription = null;
			this.labelDelay.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelDelay, "labelDelay");
			this.labelDelay.Name = "labelDelay";
			this.toolTip.SetToolTip(this.labelDelay, componentResourceManager.GetString("labelDelay.ToolTip"));
			this.comboDelay.AccessibleDescription = null;
			this.comboDelay.AccessibleName = null;
			componentResourceManager.ApplyResources(this.comboDelay, "comboDelay");
			this.comboDelay.BackgroundImage = null;
			this.comboDelay.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboDelay.Font = null;
			this.comboDelay.Name = "comboDelay";
			this.toolTip.SetToolTip(this.comboDelay, componentResourceManager.GetString("comboDelay.ToolTip"));
			this.comboDelay.SelectedIndexChanged += new EventHandler(this.comboDelay_SelectedIndexChanged);
			this.trackMix.AccessibleDescription = null;
			this.trackMix.AccessibleName = null;
			componentResourceManager.ApplyResources(this.trackMix, "trackMix");
			this.trackMix.BackgroundImage = null;
			this.trackMix.Font = null;
			this.trackMix.LargeChange = 1;
			this.trackMix.Name = "trackMix";
			this.toolTip.SetToolTip(this.trackMix, componentResourceManager.GetString("trackMix.ToolTip"));
			this.trackMix.Value = 10;
			this.trackMix.Scroll += new EventHandler(this.trackMix_Scroll);
			this.labelLevel.AccessibleDescription = null;
			this.labelLevel.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelLevel, "labelLevel");
			this.labelLevel.Name = "labelLevel";
			this.toolTip.SetToolTip(this.labelLevel, componentResourceManager.GetString("labelLevel.ToolTip"));
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			componentResourceManager.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			this.toolTip.SetToolTip(this.btnOK, componentResourceManager.GetString("btnOK.ToolTip"));
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			componentResourceManager.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.toolTip.SetToolTip(this.btnCancel, componentResourceManager.GetString("btnCancel.ToolTip"));
			this.imageEcho.AccessibleDescription = null;
			this.imageEcho.AccessibleName = null;
			componentResourceManager.ApplyResources(this.imageEcho, "imageEcho");
			this.imageEcho.BackgroundImage = null;
			this.imageEcho.Font = null;
			this.imageEcho.ImageLocation = null;
			this.imageEcho.Name = "imageEcho";
			this.imageEcho.TabStop = false;
			this.toolTip.SetToolTip(this.imageEcho, componentResourceManager.GetString("imageEcho.ToolTip"));
			this.AcceptButton = this.btnOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			componentResourceManager.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			base.Controls.Add(this.imageEcho);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.gbEcho);
			this.Font = null;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = null;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "EchoEffectEditor";
			base.ShowInTaskbar = false;
			this.toolTip.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
			base.Load += new EventHandler(this.EchoEffectEditor_Load);
			base.Closed += new EventHandler(this.EchoEffectEditor_Closed);
			base.HelpRequested += new HelpEventHandler(this.EchoEffectEditor_HelpRequested);
			this.gbEcho.ResumeLayout(false);
			((ISupportInitialize)this.trackMix).EndInit();
			((ISupportInitialize)this.imageEcho).EndInit();
			base.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
		}

		private float GetMix()
		{
			// The track value is in tenths, e.g. 7 gives a mix of 0.7. Load applies the reverse
			// mapping.
			return this.trackMix.Value / 10f;
		}

		private float GetDelayTime()
		{
			float result = 0f;
			// Index 0 gives 0.25 and 1 gives 0.5. Any other index, including -1 for no selection,
			// gives 1.
			if (this.comboDelay.SelectedIndex == 0)
			{
				result = 0.25f;
			}
			else if (this.comboDelay.SelectedIndex == 1)
			{
				result = 0.5f;
			}
			else
			{
				result = 1f;
			}
			return result;
		}

		private float GetDecayTime()
		{
			float result = 0f;
			// Same pattern as GetDelayTime: 1.5, 4, or 10 for any other index.
			if (this.comboDuration.SelectedIndex == 0)
			{
				result = 1.5f;
			}
			else if (this.comboDuration.SelectedIndex == 1)
			{
				result = 4f;
			}
			else
			{
				result = 10f;
			}
			return result;
		}

		private void comboDelay_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.loading)
			{
				this.ApplyEffect();
			}
		}

		private void comboDuration_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.loading)
			{
				this.ApplyEffect();
			}
		}

		private void trackMix_Scroll(object sender, EventArgs e)
		{
			if (!this.loading)
			{
				this.ApplyEffect();
			}
		}

		private void ApplyEffect()
		{
			this.effect.Mix = this.GetMix();
			this.effect.DelayTime = this.GetDelayTime();
			this.effect.DecayTime = this.GetDecayTime();
			// All three values are rewritten together, so a change to any one control resends the
			// whole effect.
			PostEffectsManager.Instance.MY(this.effect);
		}

		private void EchoEffectEditor_Closed(object sender, EventArgs e)
		{
			// Cancel covers the Cancel button and Escape through CancelButton. OK keeps the live
			// edits as they are.
			if (DialogResult.Cancel == base.DialogResult)
			{
				this.effect.Mix = this.originalEffect.Mix;
				this.effect.DelayTime = this.originalEffect.DelayTime;
				this.effect.DecayTime = this.originalEffect.DecayTime;
				PostEffectsManager.Instance.MY(this.effect);
			}
		}

		private void EchoEffectEditor_Load(object sender, EventArgs e)
		{
			this.loading = true;
			this.comboDelay.Items.Add("Fast");
			this.comboDelay.Items.Add("Medium");
			this.comboDelay.Items.Add("Slow");
			// Only an exact float match picks an entry. Any other stored delay shows as Slow and
			// becomes 1 on the next change; DecayTime below follows the same rule.
			if (this.effect.DelayTime == 0.25f)
			{
				this.comboDelay.SelectedIndex = 0;
			}
			else if (this.effect.DelayTime == 0.5f)
			{
				this.comboDelay.SelectedIndex = 1;
			}
			else
			{
				this.comboDelay.SelectedIndex = 2;
			}
			this.comboDuration.Items.Add("Short");
			this.comboDuration.Items.Add("Average");
			this.comboDuration.Items.Add("Long");
			if (this.effect.DecayTime == 1.5f)
			{
				this.comboDuration.SelectedIndex = 0;
			}
			else if (this.effect.DecayTime == 4f)
			{
				this.comboDuration.SelectedIndex = 1;
			}
			else
			{
				this.comboDuration.SelectedIndex = 2;
			}
			this.trackMix.Value = (int)(this.effect.Mix * 10f);
			this.loading = false;
		}

		private void EchoEffectEditor_HelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				int sectionID;
				string adType;
				// Fills the section and ad-type values that go into the help link, using a fixed
				// ID.
				GMY adInfo = NSY.YY(4100); sectionID = adInfo.AdId; adType = adInfo.AdType.ToString();
				string text = string.Format("http://www.voicetools.example/support/MVPro40/VoiceEffects/EchoEffect.aspx?ADTYPE={0}&ADID={1}", adType, sectionID);
				ShellHelper.ShowMessage(this, text);
			}
			catch
			{
				// Any failure, in the lookup or the launch, shows the offline message instead.
				MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
			}
			// Marked handled in both cases, so the request does not pass on to parent controls.
			e.Handled = true;
		}
	}
}
