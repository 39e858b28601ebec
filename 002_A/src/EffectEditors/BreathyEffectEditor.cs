/*
 * A dialog that edits a PostEffect in place while the user drags two sliders. Each Scroll handler
 * writes the slider value straight into the caller's effect and passes it to
 * PostEffectsManager.Instance.MY, so the sound changes at once. A clone taken in the constructor is the
 * only record of the starting values. When the form closes with DialogResult.Cancel, the Closed
 * handler copies DistortionLevel and Mix back from that clone.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using A;
using ZalriDor.Security.Client.Helpers;

namespace EffectEditors
{
	public class BreathyEffectEditor : System.Windows.Forms.Form
	{
		private Button btnCancel;
		private Button btnOK;
		private GroupBox groupBox1;
		private Label label1;
		private Label label2;
		private Label lblMix;
		private PictureBox pictureBox1;
		private TrackBar trackNoise;
		private Label labelGrowlLarge;
		private Label labelGrowlSmall;
		private Label labelDelay;
		private TrackBar trackLevel;

		private ZalriDor.MorphGlue.PostEffect	m_EffectCopy;
		private ZalriDor.MorphGlue.PostEffect	m_OriginalEffect;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ToolTip toolTip1;

		public BreathyEffectEditor(ZalriDor.MorphGlue.PostEffect effect)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_OriginalEffect = effect;
			// Snapshot for undo: it must be taken before any slider can change m_OriginalEffect.
			m_EffectCopy = effect.Clone();

			trackNoise.Value = (int)effect.DistortionLevel;
			// Mix is stored as a fraction but shown in tenths, truncated, so Mix 0.25 gives 2.
			// Setting Value in code does not raise Scroll, so nothing reaches the engine here.
			trackLevel.Value = (int)(effect.Mix * 10f);
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BreathyEffectEditor));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblMix = new System.Windows.Forms.Label();
			this.trackNoise = new System.Windows.Forms.TrackBar();
			this.labelGrowlLarge = new System.Windows.Forms.Label();
			this.labelGrowlSmall = new System.Windows.Forms.Label();
			this.labelDelay = new System.Windows.Forms.Label();
			this.trackLevel = new System.Windows.Forms.TrackBar();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackNoise)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackLevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.lblMix);
			this.groupBox1.Controls.Add(this.trackNoise);
			this.groupBox1.Controls.Add(this.labelGrowlLarge);
			this.groupBox1.Controls.Add(this.labelGrowlSmall);
			this.groupBox1.Controls.Add(this.labelDelay);
			this.groupBox1.Controls.Add(this.trackLevel);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lblMix
			// 
			resources.ApplyResources(this.lblMix, "lblMix");
			this.lblMix.Name = "lblMix";
			this.toolTip1.SetToolTip(this.lblMix, resources.GetString("lblMix.ToolTip"));
			// 
			// trackNoise
			// 
			this.trackNoise.LargeChange = 800;
			resources.ApplyResources(this.trackNoise, "trackNoise");
			this.trackNoise.Maximum = 32000;
			this.trackNoise.Name = "trackNoise";
			this.trackNoise.SmallChange = 800;
			this.trackNoise.TickFrequency = 4000;
			this.toolTip1.SetToolTip(this.trackNoise, resources.GetString("trackNoise.ToolTip"));
			this.trackNoise.Value = 8000;
			this.trackNoise.Scroll += new System.EventHandler(this.trackNoise_Scroll);
			// 
			// labelGrowlLarge
			// 
			resources.ApplyResources(this.labelGrowlLarge, "labelGrowlLarge");
			this.labelGrowlLarge.Name = "labelGrowlLarge";
			// 
			// labelGrowlSmall
			// 
			resources.ApplyResources(this.labelGrowlSmall, "labelGrowlSmall");
			this.labelGrowlSmall.Name = "labelGrowlSmall";
			// 
			// labelDelay
			// 
			resources.ApplyResources(this.labelDelay, "labelDelay");
			this.labelDelay.Name = "labelDelay";
			this.toolTip1.SetToolTip(this.labelDelay, resources.GetString("labelDelay.ToolTip"));
			// 
			// trackLevel
			// 
			this.trackLevel.LargeChange = 1;
			resources.ApplyResources(this.trackLevel, "trackLevel");
			this.trackLevel.Name = "trackLevel";
			this.toolTip1.SetToolTip(this.trackLevel, resources.GetString("trackLevel.ToolTip"));
			this.trackLevel.Value = 2;
			this.trackLevel.Scroll += new System.EventHandler(this.trackLevel_Scroll);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// BreathyEffectEditor
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BreathyEffectEditor";
			this.ShowInTaskbar = false;
			this.Closed += new System.EventHandler(this.BreathyEffectEditor_Closed);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BreathyEffectEditor_HelpRequested);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackNoise)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackLevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void trackLevel_Scroll(object sender, EventArgs e)
		{
			// This reverses the constructor's scaling: slider 2 gives Mix 0.2.
			m_OriginalEffect.Mix = trackLevel.Value / 10.0f;
			// Update the plug-in right away.
			PostEffectsManager.Instance.MY(m_OriginalEffect);
		}

		private void trackNoise_Scroll(object sender, EventArgs e)
		{
			m_OriginalEffect.DistortionLevel = trackNoise.Value;
			// Update the plug-in right away.
			PostEffectsManager.Instance.MY(m_OriginalEffect);
		}

		private void BreathyEffectEditor_Closed(object sender, EventArgs e)
		{
			// Closing a modal form with its close box also yields Cancel, so that path undoes the
			// edits too.
			if (DialogResult.Cancel == DialogResult) 
			{
				// Undo the changes
				m_OriginalEffect.DistortionLevel = m_EffectCopy.DistortionLevel;
				m_OriginalEffect.Mix = m_EffectCopy.Mix;
				PostEffectsManager.Instance.MY(m_OriginalEffect);
			}
		}

		private void BreathyEffectEditor_HelpRequested(object sender, HelpEventArgs e)
		{
			int adid;
			string adtype;
			// The values returned here fill the query string of the support page.
			GMY adInfo = NSY.YY(4100); adid = adInfo.AdId; adtype = adInfo.AdType.ToString();
			string text = string.Format("http://www.zalridor.com/support/MVPro40/VoiceEffects/BreathyEffect.aspx?ADTYPE={0}&ADID={1}", adtype, adid);
			ShellHelper.ShowMessage(this, text);
			// Marking the event handled stops the form's default help processing.
			e.Handled = true;
		}
	}
}
