/*
 * Shows a dialog for one reverb PostEffect with a mix slider and two drop-down lists for delay and
 * decay, each list offering three fixed values. The Load handler, not the constructor, fills the
 * lists and sets the controls from the effect. Any later change rebuilds Mix, DelayTime and
 * DecayTime together and passes the effect to PostEffectsManager.Instance.MY. The toggle display
 * follows the effect's On state, as in the other effect dialogs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A
{
	public class FXReverbController : Form
	{
		private PostEffect m_PostEffect;
		/// <summary>
		/// This is set only while the Load handler fills the controls, so the change handlers
		/// ignore events raised by that setup.
		/// </summary>
		private bool m_bLoading;
		private GroupBox groupBox1;
		private TrackBar trackMix;
		private Label label1;
		private ComboBox comboDelay;
		private Label label5;
		private Label label4;
		private ComboBox comboDecay;
		private Label label2;
		private Label label3;
		private PictureBox pictureBox1;
		private ToolTip ttHelp;
		private ImageList imageList1;
		private CheckBox OnCheckbox;

		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FXReverbController));
			this.groupBox1 = new GroupBox();
			this.label3 = new Label();
			this.label2 = new Label();
			this.comboDecay = new ComboBox();
			this.label4 = new Label();
			this.label5 = new Label();
			this.comboDelay = new ComboBox();
			this.trackMix = new TrackBar();
			this.label1 = new Label();
			this.pictureBox1 = new PictureBox();
			this.ttHelp = new ToolTip(this.components);
			this.imageList1 = new ImageList(this.components);
			this.OnCheckbox = new CheckBox();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)this.trackMix).BeginInit();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			base.SuspendLayout();
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.comboDecay);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.comboDelay);
			this.groupBox1.Controls.Add(this.trackMix);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.groupBox1, "MainGB");
			this.groupBox1.Name = "MainGB";
			this.groupBox1.TabStop = false;
			this.label3.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label3, SJ.MY(36507));
			this.label3.Name = SJ.MY(36507);
			this.label2.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label2, SJ.MY(36538));
			this.label2.Name = SJ.MY(36538);
			this.comboDecay.DropDownStyle = ComboBoxStyle.DropDownList;
			componentResourceManager.ApplyResources(this.comboDecay, "TimeCombo");
			this.comboDecay.Name = "TimeCombo";
			this.comboDecay.SelectedIndexChanged += new EventHandler(this.comboDecay_SelectedIndexChanged);
			this.label4.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label4, SJ.MY(36592));
			this.label4.Name = SJ.MY(36592);
			this.ttHelp.SetToolTip(this.label4, componentResourceManager.GetString(SJ.MY(36619)));
			this.label5.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label5, SJ.MY(35297));
			this.label5.Name = SJ.MY(35297);
			this.ttHelp.SetToolTip(this.label5, componentResourceManager.GetString(SJ.MY(35618)));
			this.comboDelay.DropDownStyle = ComboBoxStyle.DropDownList;
			componentResourceManager.ApplyResources(this.comboDelay, "DelayCombo");
			this.comboDelay.Name = "DelayCombo";
			this.comboDelay.SelectedIndexChanged += new EventHandler(this.comboDelay_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.trackMix, "trackAmount");
			this.trackMix.LargeChange = 1;
			this.trackMix.Name = "trackAmount";
			this.ttHelp.SetToolTip(this.trackMix, componentResourceManager.GetString("trackAmount.ToolTip"));
			this.trackMix.Value = 10;
			this.trackMix.Scroll += new EventHandler(this.trackMix_Scroll);
			this.label1.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label1, SJ.MY(36733));
			this.label1.Name = SJ.MY(36733);
			this.ttHelp.SetToolTip(this.label1, componentResourceManager.GetString(SJ.MY(36754)));
			componentResourceManager.ApplyResources(this.pictureBox1, SJ.MY(36791));
			this.pictureBox1.Name = SJ.MY(36791);
			this.pictureBox1.TabStop = false;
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
			base.Controls.Add(this.OnCheckbox);
			base.Controls.Add(this.pictureBox1);
			base.Controls.Add(this.groupBox1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.HelpButton = true;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FXReverbController";
			base.ShowInTaskbar = false;
			base.Load += new EventHandler(this.FXReverbController_Load);
			this.HelpRequested += new HelpEventHandler(this.OnHelpRequested);
			base.KeyDown += new KeyEventHandler(this.FXReverbController_KeyDown);
			this.groupBox1.ResumeLayout(false);
			((ISupportInitialize)this.trackMix).EndInit();
			((ISupportInitialize)this.pictureBox1).EndInit();
			base.ResumeLayout(false);
		}

		//
		// parameter methods
		//

		public FXReverbController(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.m_PostEffect = pe;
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
		/// The slider position is divided by 10, so the default position of 10 gives a Mix of 1.0.
		/// </summary>
		private float GetMix()
		{
			return this.trackMix.Value / 10.0f;
		}

		/// <summary>
		/// Index 0 gives 0.25 and index 1 gives 0.5; any other index, including -1 when nothing is
		/// selected, gives 1.
		/// </summary>
		private float GetDelay()
		{
			float result = 0f;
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

		/// <summary>
		/// This uses the same scheme: index 0 gives 1.5, index 1 gives 4, and any other index gives
		/// 10.
		/// </summary>
		private float GetDecay()
		{
			float result = 0f;
			if (this.comboDecay.SelectedIndex == 0)
			{
				result = 1.5f;
			}
			else if (this.comboDecay.SelectedIndex == 1)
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
			if (!this.m_bLoading)
			{
				this.UpdateConstraint();
			}
		}

		private void comboDecay_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.m_bLoading)
			{
				this.UpdateConstraint();
			}
		}

		private void trackMix_Scroll(object sender, EventArgs e)
		{
			if (!this.m_bLoading)
			{
				this.UpdateConstraint();
			}
		}

		/// <summary>
		/// All three values are rewritten from the controls on every change, so the three handlers
		/// share one path.
		/// </summary>
		private void UpdateConstraint()
		{
			this.m_PostEffect.Mix = this.GetMix();
			this.m_PostEffect.DelayTime = this.GetDelay();
			this.m_PostEffect.DecayTime = this.GetDecay();
			PostEffectsManager.Instance.MY(this.m_PostEffect);
		}

		private void FXReverbController_Load(object sender, EventArgs e)
		{
			// Without this flag, selecting the first delay entry would run UpdateConstraint while
			// comboDecay still has index -1. That would store a DecayTime of 10 before the saved
			// value is shown.
			this.m_bLoading = true;
			int item = this.comboDelay.Items.Add(SJ.MY(36843));
			int item2 = this.comboDelay.Items.Add(SJ.MY(36852));
			this.comboDelay.Items.Add(SJ.MY(36865));
			// Exact float comparison matches the values GetDelay writes, since 0.25 and 0.5 are
			// exact in binary; any other stored delay selects the third entry.
			if (this.m_PostEffect.DelayTime == 0.25f)
			{
				this.comboDelay.SelectedIndex = 0;
			}
			else if (this.m_PostEffect.DelayTime == 0.5f)
			{
				this.comboDelay.SelectedIndex = 1;
			}
			else
			{
				this.comboDelay.SelectedIndex = 2;
			}
			int item3 = this.comboDecay.Items.Add(SJ.MY(36874));
			this.comboDecay.Items.Add(SJ.MY(36885));
			this.comboDecay.Items.Add(SJ.MY(36900));
			if (this.m_PostEffect.DecayTime == 1.5f)
			{
				this.comboDecay.SelectedIndex = 0;
			}
			else if (this.m_PostEffect.DecayTime == 4f)
			{
				this.comboDecay.SelectedIndex = 1;
			}
			else
			{
				this.comboDecay.SelectedIndex = 2;
			}
			// The cast truncates toward zero, so a Mix that falls between slider steps loses its
			// fraction.
			this.trackMix.Value = (int)(this.m_PostEffect.Mix * 10f);
			this.m_bLoading = false;
		}

		//
		// help screen
		//

		private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			try
			{
				ShellHelper.ShowVersionedMessage(this, SJ.MY(36909));
			}
			catch
			{
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			hlpevent.Handled = true;
		}

		private void OnCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			PostEffectsManager.Instance.MY(this.m_PostEffect.EffectsType);
			PostEffect postEffect = AppPreferences.Instance.GetPostEffect(this.m_PostEffect.EffectsType);
			this.m_PostEffect.On = postEffect.On;
			this.OnEffectChange(postEffect.On);
		}

		private void OnEffectChange(bool active)
		{
			if (active)
			{
				this.OnCheckbox.Text = MorphVOXPro.MyResources.ACTIVE;
				this.OnCheckbox.ForeColor = Color.Green;
				this.OnCheckbox.ImageIndex = 1;
			}
			else
			{
				this.OnCheckbox.Text = MorphVOXPro.MyResources.INACTIVE;
				this.OnCheckbox.ForeColor = SystemColors.ControlText;
				this.OnCheckbox.ImageIndex = 0;
			}
		}

		private void FXReverbController_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}
	}
}
