/*
 * Edits a caller-owned chorus effect live with two sliders and restores it on Cancel. The delay
 * slider runs from 1 to 25 and maps to DelayTime in hundredths. The balance slider splits a total
 * of 1 between dry and wet levels. Each scroll passes the effect to PostEffectsManager.Instance.MY at once. The
 * clone taken in the constructor supplies the delay, dry and wet values that are put back when the
 * dialog closes with Cancel.
 */
using A;
using ZalriDor.Security.Client.Helpers;
using ZalriDor.MorphGlue;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EffectEditors
{
	public class ChorusEffectEditor : Form
	{
		private PostEffect editedEffect;

		private PostEffect originalEffect;

		private GroupBox groupBox1;

		private Button btnOK;

		private Button btnCancel;

		private TrackBar trackDelay;

		private Label labelDelay;

		private Label labelBalance;

		private TrackBar trackBalance;

		private PictureBox imageChorus;

		private Label labelShortDelay;

		private Label labelBalanceFirst;

		private Label labelLongDelay;

		private Label labelBalanceSecond;

		private ToolTip toolTip;

		private IContainer components;

		public ChorusEffectEditor(PostEffect effect)
		{
			this.InitializeComponent();
			this.editedEffect = effect;
			this.originalEffect = effect.Clone();
			// DelayTime is truncated to hundredths and kept at least 1, which matches the slider's
			// Minimum. For example, 0.057 gives 5.
			this.trackDelay.Value = Math.Max((int)(this.editedEffect.DelayTime * 100f), 1);
			// This is the dry share of the total level. For example, dry 0.3 and wet 0.7 give 0.3,
			// so the slider is set to 3.
			float num = this.editedEffect.DryLevel / (this.editedEffect.WetLevel + this.editedEffect.DryLevel);
			this.trackBalance.Value = (int)(10f * num);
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ChorusEffectEditor));
			this.groupBox1 = new GroupBox();
			this.labelBalanceSecond = new Label();
			this.labelLongDelay = new Label();
			this.labelBalanceFirst = new Label();
			this.labelShortDelay = new Label();
			this.trackBalance = new TrackBar();
			this.labelBalance = new Label();
			this.labelDelay = new Label();
			this.trackDelay = new TrackBar();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.imageChorus = new PictureBox();
			this.toolTip = new ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)this.trackBalance).BeginInit();
			((ISupportInitialize)this.trackDelay).BeginInit();
			((ISupportInitialize)this.imageChorus).BeginInit();
			base.SuspendLayout();
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Controls.Add(this.labelBalanceSecond);
			this.groupBox1.Controls.Add(this.labelLongDelay);
			this.groupBox1.Controls.Add(this.labelBalanceFirst);
			this.groupBox1.Controls.Add(this.labelShortDelay);
			this.groupBox1.Controls.Add(this.trackBalance);
			this.groupBox1.Controls.Add(this.labelBalance);
			this.groupBox1.Controls.Add(this.labelDelay);
			this.groupBox1.Controls.Add(this.trackDelay);
			this.groupBox1.FlatStyle = FlatStyle.System;
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.toolTip.SetToolTip(this.groupBox1, componentResourceManager.GetString("groupBox1.ToolTip"));
			this.labelBalanceSecond.AccessibleDescription = null;
			this.labelBalanceSecond.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelBalanceSecond, "labelBalanceSecond");
			this.labelBalanceSecond.Name = "labelBalanceSecond";
			this.toolTip.SetToolTip(this.labelBalanceSecond, componentResourceManager.GetString("labelBalanceSecond.ToolTip"));
			this.labelLongDelay.AccessibleDescription = null;
			this.labelLongDelay.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelLongDelay, "labelLongDelay");
			this.labelLongDelay.Name = "labelLongDelay";
			this.toolTip.SetToolTip(this.labelLongDelay, componentResourceManager.GetString("labelLongDelay.ToolTip"));
			this.labelBalanceFirst.AccessibleDescription = null;
			this.labelBalanceFirst.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelBalanceFirst, "labelBalanceFirst");
			this.labelBalanceFirst.Name = "labelBalanceFirst";
			this.toolTip.SetToolTip(this.labelBalanceFirst, componentResourceManager.GetString("labelBalanceFirst.ToolTip"));
			this.labelShortDelay.AccessibleDescription = null;
			this.labelShortDelay.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelShortDelay, "labelShortDelay");
			this.labelShortDelay.Name = "labelShortDelay";
			this.toolTip.SetToolTip(this.labelShortDelay, componentResourceManager.GetString("labelShortDelay.ToolTip"));
			this.trackBalance.AccessibleDescription = null;
			this.trackBalance.AccessibleName = null;
			componentResourceManager.ApplyResources(this.trackBalance, "trackBalance");
			this.trackBalance.BackgroundImage = null;
			this.trackBalance.Font = null;
			this.trackBalance.LargeChange = 1;
			this.trackBalance.Name = "trackBalance";
			this.toolTip.SetToolTip(this.trackBalance, componentResourceManager.GetString("trackBalance.ToolTip"));
			this.trackBalance.Value = 5;
			this.trackBalance.Scroll += new EventHandler(this.trackBalance_Scroll);
			this.labelBalance.AccessibleDescription = null;
			this.labelBalance.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelBalance, "labelBalance");
			this.labelBalance.Name = "labelBalance";
			this.toolTip.SetToolTip(this.labelBalance, componentResourceManager.GetString("labelBalance.ToolTip"));
			this.labelDelay.AccessibleDescription = null;
			this.labelDelay.AccessibleName = null;
			componentResourceManager.ApplyResources(this.labelDelay, "labelDelay");
			this.labelDelay.Name = "labelDelay";
			this.toolTip.SetToolTip(this.labelDelay, componentResourceManager.GetString("labelDelay.ToolTip"));
			this.trackDelay.AccessibleDescription = null;
			this.trackDelay.AccessibleName = null;
			componentResourceManager.ApplyResources(this.trackDelay, "trackDelay");
			this.trackDelay.BackgroundImage = null;
			this.trackDelay.Font = null;
			this.trackDelay.LargeChange = 1;
			this.trackDelay.Maximum = 25;
			this.trackDelay.Minimum = 1;
			this.trackDelay.Name = "trackDelay";
			this.toolTip.SetToolTip(this.trackDelay, componentResourceManager.GetString("trackDelay.ToolTip"));
			this.trackDelay.Value = 5;
			this.trackDelay.Scroll += new EventHandler(this.trackDelay_Scroll);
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
			this.imageChorus.AccessibleDescription = null;
			this.imageChorus.AccessibleName = null;
			componentResourceManager.ApplyResources(this.imageChorus, "imageChorus");
			this.imageChorus.BackgroundImage = null;
			this.imageChorus.Font = null;
			this.imageChorus.ImageLocation = null;
			this.imageChorus.Name = "imageChorus";
			this.imageChorus.TabStop = false;
			this.toolTip.SetToolTip(this.imageChorus, componentResourceManager.GetString("imageChorus.ToolTip"));
			base.AcceptButton = this.btnOK;
			base.AccessibleDescription = null;
			base.AccessibleName = null;
			componentResourceManager.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			base.CancelButton = this.btnCancel;
			base.Controls.Add(this.imageChorus);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.groupBox1);
			this.Font = null;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.HelpButton = true;
			base.Icon = null;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ChorusEffectEditor";
			base.ShowInTaskbar = false;
			this.toolTip.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
			base.Closed += new EventHandler(this.ChorusEffectEditor_Closed);
			base.HelpRequested += new HelpEventHandler(this.ChorusEffectEditor_HelpRequested);
			this.groupBox1.ResumeLayout(false);
			((ISupportInitialize)this.trackBalance).EndInit();
			((ISupportInitialize)this.trackDelay).EndInit();
			((ISupportInitialize)this.imageChorus).EndInit();
			base.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
		}

		private void trackDelay_Scroll(object sender, EventArgs e)
		{
			// The slider range 1 to 25 gives 0.01 to 0.25.
			this.editedEffect.DelayTime = this.trackDelay.Value / 100f;
			PostEffectsManager.Instance.MY(this.editedEffect);
		}

		private void trackBalance_Scroll(object sender, EventArgs e)
		{
			// Dry and wet always add up to 1. For example, slider value 3 gives dry 0.3 and wet
			// 0.7.
			this.editedEffect.DryLevel = this.trackBalance.Value / 10f;
			this.editedEffect.WetLevel = (10 - this.trackBalance.Value) / 10f;
			PostEffectsManager.Instance.MY(this.editedEffect);
		}

		private void ChorusEffectEditor_Closed(object sender, EventArgs e)
		{
			if (DialogResult.Cancel == base.DialogResult)
			{
				this.editedEffect.DelayTime = this.originalEffect.DelayTime;
				this.editedEffect.DryLevel = this.originalEffect.DryLevel;
				this.editedEffect.WetLevel = this.originalEffect.WetLevel;
				PostEffectsManager.Instance.MY(this.editedEffect);
			}
		}

		private void ChorusEffectEditor_HelpRequested(object sender, HelpEventArgs e)
		{
			int num;
			string advertisementFormatStr;
			// The two out values become the ADTYPE and ADID query values of the help address.
			GMY adInfo = NSY.YY(4100); num = adInfo.AdId; advertisementFormatStr = adInfo.AdType.ToString();
			string url = string.Format("http://www.voicehelp.example/support/MVPro40/VoiceEffects/ChorusEffect.aspx?ADTYPE={0}&ADID={1}", advertisementFormatStr, num);
			ShellHelper.ShowMessage(this, url);
			e.Handled = true;
		}
	}
}
