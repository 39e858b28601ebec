/*
 * A dialog for a low-cut PostEffect that works like the other effect editors. The sliders edit the
 * caller's effect object directly and push it to PostEffectsManager.Instance.MY on every Scroll. A clone
 * made at construction lets FormClosed restore DistortionLevel and Mix when the result is Cancel.
 * Strength uses hundredths with rounding. If opening the help page fails, an offline message box
 * is shown instead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Properties;
using A;
using ZalriDor.Security.Client.Helpers;

namespace EffectEditors
{
	/// <summary>
	/// Lets a user tune a low-cut effect while hearing it. Each slider move writes into the effect
	/// object the caller passed in and sends that same object to PostEffectsManager.Instance.MY.
	/// The constructor must call InitializeComponent before it touches the sliders, and it clones
	/// the effect before any Scroll can fire. trackCutSize maps one-to-one onto DistortionLevel,
	/// while trackStrength spans 0 to 100 for Mix 0.0 to 1.0. OK leaves the edited object as it is,
	/// while Cancel or the close box makes FormClosed restore both values from the clone and send
	/// them again.
	/// </summary>
	public class LowCutEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Taken once, at construction. Only DistortionLevel and Mix are read back from it on
		/// Cancel.
		/// </summary>
		private ZalriDor.MorphGlue.PostEffect	m_EffectCopy;
		/// <summary>
		/// The caller's own object. Every slider change is written here directly, with no copy in
		/// between.
		/// </summary>
		private ZalriDor.MorphGlue.PostEffect	m_OriginalEffect;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox imageLowCut;
		private System.Windows.Forms.GroupBox gbEcho;
		private System.Windows.Forms.Label labelRangeTop;
		private System.Windows.Forms.Label labelRangeBottom;
		private System.Windows.Forms.TrackBar trackCutSize;
		private System.Windows.Forms.Label labelRange;
        private System.Windows.Forms.Label labelStrengthHigh;
        private System.Windows.Forms.Label labelStrengthLow;
		private System.Windows.Forms.TrackBar trackStrength;
		private System.Windows.Forms.Label labelStrength;
		private System.Windows.Forms.ToolTip toolTip1;

		public LowCutEditor( ZalriDor.MorphGlue.PostEffect effect )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_OriginalEffect = effect;
			// The clone holds the values restored on Cancel. All edits go to the caller's object,
			// which the caller sees after the dialog closes.
			m_EffectCopy = effect.Clone();

			// DistortionLevel is truncated to int, and a value outside the slider's range makes
			// TrackBar throw. Setting Value in code does not raise Scroll, so the engine is not
			// called here.
			trackCutSize.Value = (int)m_OriginalEffect.DistortionLevel;
			// Mix is shown in hundredths and rounded to the nearest step: Mix 0.257 gives 25.7 +
			// 0.5 = 26.2, stored as 26. A result above Maximum 100 makes TrackBar throw.
			trackStrength.Value = (int)(m_OriginalEffect.Mix * 100 + 0.5f);
		}

		private void trackCutSize_Scroll(object sender, System.EventArgs e)
		{
			// There is no scaling here, so slider 2 gives DistortionLevel 2.
			m_OriginalEffect.DistortionLevel = trackCutSize.Value;
			// Update the plug-in right away.
			PostEffectsManager.Instance.MY(m_OriginalEffect);
		}

		private void trackStrength_Scroll(object sender, System.EventArgs e)
		{
			// Slider 20 gives Mix 0.20. The engine receives the same object the caller owns.
			m_OriginalEffect.Mix = trackStrength.Value / 100.0f;
			// Update the plug-in right away.
			PostEffectsManager.Instance.MY(m_OriginalEffect);
		}

		private void LowCutEditor_HelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				int adid;
				string adtype;
				GMY adInfo = NSY.YY(4100); adid = adInfo.AdId; adtype = adInfo.AdType.ToString();

				string url = string.Format("http://www.zalridor.com/support/MVPro40/VoiceEffects/LowCutEffect.aspx?ADTYPE={0}&ADID={1}", adtype, adid);
				ShellHelper.ShowMessage(this, url);
			}
			catch
			{
				// Any exception while getting the values or launching the browser ends up here, so
				// the failure is not passed on to the caller.
				MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
			}

			// This is set on both paths so the default help handling never runs.
			e.Handled = true;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
		}

		private void LowCutEditor_FormClosed(object sender, FormClosedEventArgs e)
		{
			// FormClosed also fires when the close box dismisses the modal form, which yields
			// Cancel and so restores the values.
			if (DialogResult.Cancel == DialogResult) 
			{
				// Undo the changes
				m_OriginalEffect.DistortionLevel = m_EffectCopy.DistortionLevel;
				m_OriginalEffect.Mix = m_EffectCopy.Mix;
				// Sending the restored object again replaces the values the engine last received
				// from the sliders.
				PostEffectsManager.Instance.MY(m_OriginalEffect);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components holds the tooltip, so disposing it also releases toolTip1.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LowCutEditor));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.imageLowCut = new System.Windows.Forms.PictureBox();
            this.gbEcho = new System.Windows.Forms.GroupBox();
            this.labelStrengthHigh = new System.Windows.Forms.Label();
            this.labelStrengthLow = new System.Windows.Forms.Label();
            this.trackStrength = new System.Windows.Forms.TrackBar();
            this.labelStrength = new System.Windows.Forms.Label();
            this.labelRangeTop = new System.Windows.Forms.Label();
            this.labelRangeBottom = new System.Windows.Forms.Label();
            this.trackCutSize = new System.Windows.Forms.TrackBar();
            this.labelRange = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.imageLowCut)).BeginInit();
            this.gbEcho.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackStrength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackCutSize)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.toolTip1.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // imageLowCut
            // 
            this.imageLowCut.AccessibleDescription = null;
            this.imageLowCut.AccessibleName = null;
            resources.ApplyResources(this.imageLowCut, "imageLowCut");
            this.imageLowCut.BackgroundImage = null;
            this.imageLowCut.Font = null;
            this.imageLowCut.ImageLocation = null;
            this.imageLowCut.Name = "imageLowCut";
            this.imageLowCut.TabStop = false;
            this.toolTip1.SetToolTip(this.imageLowCut, resources.GetString("imageLowCut.ToolTip"));
            // 
            // gbEcho
            // 
            this.gbEcho.AccessibleDescription = null;
            this.gbEcho.AccessibleName = null;
            resources.ApplyResources(this.gbEcho, "gbEcho");
            this.gbEcho.BackgroundImage = null;
            this.gbEcho.Controls.Add(this.labelStrengthHigh);
            this.gbEcho.Controls.Add(this.labelStrengthLow);
            this.gbEcho.Controls.Add(this.trackStrength);
            this.gbEcho.Controls.Add(this.labelStrength);
            this.gbEcho.Controls.Add(this.labelRangeTop);
            this.gbEcho.Controls.Add(this.labelRangeBottom);
            this.gbEcho.Controls.Add(this.trackCutSize);
            this.gbEcho.Controls.Add(this.labelRange);
            this.gbEcho.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbEcho.Font = null;
            this.gbEcho.Name = "gbEcho";
            this.gbEcho.TabStop = false;
            this.toolTip1.SetToolTip(this.gbEcho, resources.GetString("gbEcho.ToolTip"));
            // 
            // labelStrengthHigh
            // 
            this.labelStrengthHigh.AccessibleDescription = null;
            this.labelStrengthHigh.AccessibleName = null;
            resources.ApplyResources(this.labelStrengthHigh, "labelStrengthHigh");
            this.labelStrengthHigh.Name = "labelStrengthHigh";
            this.toolTip1.SetToolTip(this.labelStrengthHigh, resources.GetString("labelStrengthHigh.ToolTip"));
            // 
            // labelStrengthLow
            // 
            this.labelStrengthLow.AccessibleDescription = null;
            this.labelStrengthLow.AccessibleName = null;
            resources.ApplyResources(this.labelStrengthLow, "labelStrengthLow");
            this.labelStrengthLow.Name = "labelStrengthLow";
            this.toolTip1.SetToolTip(this.labelStrengthLow, resources.GetString("labelStrengthLow.ToolTip"));
            // 
            // trackStrength
            // 
            this.trackStrength.AccessibleDescription = null;
            this.trackStrength.AccessibleName = null;
            resources.ApplyResources(this.trackStrength, "trackStrength");
            this.trackStrength.BackgroundImage = null;
            this.trackStrength.Font = null;
            this.trackStrength.Maximum = 100;
            this.trackStrength.Name = "trackStrength";
            this.trackStrength.TickFrequency = 10;
            this.toolTip1.SetToolTip(this.trackStrength, resources.GetString("trackStrength.ToolTip"));
            this.trackStrength.Value = 20;
            this.trackStrength.Scroll += new System.EventHandler(this.trackStrength_Scroll);
            // 
            // labelStrength
            // 
            this.labelStrength.AccessibleDescription = null;
            this.labelStrength.AccessibleName = null;
            resources.ApplyResources(this.labelStrength, "labelStrength");
            this.labelStrength.Name = "labelStrength";
            this.toolTip1.SetToolTip(this.labelStrength, resources.GetString("labelStrength.ToolTip"));
            // 
            // labelRangeTop
            // 
            this.labelRangeTop.AccessibleDescription = null;
            this.labelRangeTop.AccessibleName = null;
            resources.ApplyResources(this.labelRangeTop, "labelRangeTop");
            this.labelRangeTop.Name = "labelRangeTop";
            this.toolTip1.SetToolTip(this.labelRangeTop, resources.GetString("labelRangeTop.ToolTip"));
            // 
            // labelRangeBottom
            // 
            this.labelRangeBottom.AccessibleDescription = null;
            this.labelRangeBottom.AccessibleName = null;
            resources.ApplyResources(this.labelRangeBottom, "labelRangeBottom");
            this.labelRangeBottom.Name = "labelRangeBottom";
            this.toolTip1.SetToolTip(this.labelRangeBottom, resources.GetString("labelRangeBottom.ToolTip"));
            // 
            // trackCutSize
            // 
            this.trackCutSize.AccessibleDescription = null;
            this.trackCutSize.AccessibleName = null;
            resources.ApplyResources(this.trackCutSize, "trackCutSize");
            this.trackCutSize.BackgroundImage = null;
            this.trackCutSize.Font = null;
            this.trackCutSize.LargeChange = 1;
            this.trackCutSize.Name = "trackCutSize";
            this.toolTip1.SetToolTip(this.trackCutSize, resources.GetString("trackCutSize.ToolTip"));
            this.trackCutSize.Value = 2;
            this.trackCutSize.Scroll += new System.EventHandler(this.trackCutSize_Scroll);
            // 
            // labelRange
            // 
            this.labelRange.AccessibleDescription = null;
            this.labelRange.AccessibleName = null;
            resources.ApplyResources(this.labelRange, "labelRange");
            this.labelRange.Name = "labelRange";
            this.toolTip1.SetToolTip(this.labelRange, resources.GetString("labelRange.ToolTip"));
            // 
            // LowCutEditor
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.gbEcho);
            this.Controls.Add(this.imageLowCut);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LowCutEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LowCutEditor_FormClosed);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LowCutEditor_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.imageLowCut)).EndInit();
            this.gbEcho.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackStrength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackCutSize)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
