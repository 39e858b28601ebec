/*
 * A settings window for an octaver post effect. UpdateOctaver multiplies a three-item level list
 * (0.5, 1.0, 2.0) by a three-position gate slider to get DistortionLevel. A mix slider splits 1.8
 * between wet and dry levels, each capped at 1.0. Each change is passed to
 * PostEffectsManager.Instance.MY. The active checkbox follows the stored On state and CWEvent
 * notices for the same effect type, Escape closes the window, and help falls back to an offline
 * message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A
{
	public class OctaverForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The effect being edited. UpdateOctaver and the mix handler write into it and then pass
		/// it on.
		/// </summary>
		private ZalriDor.MorphGlue.PostEffect mEffect;
		
		/// <summary>
		/// Pitch ratios for the twelve intervals from unison up to the major seventh, each relative
		/// to 1.0. For example, a fifth is 1.5 and a major third is 1.25.
		/// </summary>
		internal const float IntervalUnison = 1.0f;
		internal const float IntervalMinorSecond = 1.063f;
		internal const float IntervalMajorSecond = 1.125f;
		internal const float IntervalMinorThird = 1.19f;
		internal const float IntervalMajorThird = 1.25f;
		internal const float IntervalFourth = 1.333f;
		internal const float IntervalTritone = 1.4165f;
		internal const float IntervalFifth = 1.5f;
		internal const float IntervalMinorSixth = 1.583f;
		internal const float IntervalMajorSixth = 1.667f;
		internal const float IntervalMinorSeventh = 1.771f;
		internal const float IntervalMajorSeventh = 1.875f;

		private System.Windows.Forms.GroupBox grpOctaver;
		private System.Windows.Forms.Label lblLevel;
		private System.Windows.Forms.ComboBox cbxLevel;
		private System.Windows.Forms.Label lblNoiseGate;
		private System.Windows.Forms.TrackBar tbrNoiseGate;
		private System.Windows.Forms.Label lblMix;
		private System.Windows.Forms.TrackBar tbrMix;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label lblCaption1;
		private System.Windows.Forms.Label lblCaption2;
		private System.Windows.Forms.Label lblCaption3;
		private System.Windows.Forms.Label lblCaption4;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ImageList imlCheckBox;
		private System.Windows.Forms.CheckBox chkActive;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// components owns the tooltip and the image list, so disposing it releases both.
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
		/// Builds the controls from resources. tbrNoiseGate gets a range of -1..1 and no explicit
		/// Value, so it starts at 0, and tbrMix starts at 5. All handlers are wired here, before
		/// the constructor runs its own setup.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OctaverForm));
			this.grpOctaver = new System.Windows.Forms.GroupBox();
			this.cbxLevel = new System.Windows.Forms.ComboBox();
			this.lblCaption4 = new System.Windows.Forms.Label();
			this.lblCaption3 = new System.Windows.Forms.Label();
			this.lblCaption2 = new System.Windows.Forms.Label();
			this.lblCaption1 = new System.Windows.Forms.Label();
			this.tbrMix = new System.Windows.Forms.TrackBar();
			this.lblMix = new System.Windows.Forms.Label();
			this.tbrNoiseGate = new System.Windows.Forms.TrackBar();
			this.lblNoiseGate = new System.Windows.Forms.Label();
			this.lblLevel = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.imlCheckBox = new System.Windows.Forms.ImageList(this.components);
			this.chkActive = new System.Windows.Forms.CheckBox();
			this.grpOctaver.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbrMix)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbrNoiseGate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// grpOctaver
			// 
			this.grpOctaver.Controls.Add(this.cbxLevel);
			this.grpOctaver.Controls.Add(this.lblCaption4);
			this.grpOctaver.Controls.Add(this.lblCaption3);
			this.grpOctaver.Controls.Add(this.lblCaption2);
			this.grpOctaver.Controls.Add(this.lblCaption1);
			this.grpOctaver.Controls.Add(this.tbrMix);
			this.grpOctaver.Controls.Add(this.lblMix);
			this.grpOctaver.Controls.Add(this.tbrNoiseGate);
			this.grpOctaver.Controls.Add(this.lblNoiseGate);
			this.grpOctaver.Controls.Add(this.lblLevel);
			resources.ApplyResources(this.grpOctaver, "grpOctaver");
			this.grpOctaver.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpOctaver.Name = "grpOctaver";
			this.grpOctaver.TabStop = false;
			// 
			// cbxLevel
			// 
			resources.ApplyResources(this.cbxLevel, "cbxLevel");
			this.cbxLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxLevel.Name = "cbxLevel";
			this.cbxLevel.SelectedIndexChanged += new System.EventHandler(this.cbxLevel_SelectedIndexChanged);
			// 
			// lblCaption4
			// 
			resources.ApplyResources(this.lblCaption4, "ciTY");
			this.lblCaption4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCaption4.Name = "ciTY";
			// 
			// lblCaption3
			// 
			resources.ApplyResources(this.lblCaption3, "VARIATIONS");
			this.lblCaption3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCaption3.Name = "VARIATIONS";
			// 
			// lblCaption2
			// 
			resources.ApplyResources(this.lblCaption2, "TEXT");
			this.lblCaption2.Name = "TEXT";
			// 
			// lblCaption1
			// 
			resources.ApplyResources(this.lblCaption1, "SELECTOR");
			this.lblCaption1.Name = "SELECTOR";
			// 
			// tbrMix
			// 
			resources.ApplyResources(this.tbrMix, "tbrMix");
			this.tbrMix.LargeChange = 1;
			this.tbrMix.Name = "tbrMix";
			this.toolTip.SetToolTip(this.tbrMix, resources.GetString("tbrMix.ToolTip"));
			this.tbrMix.Value = 5;
			this.tbrMix.Scroll += new System.EventHandler(this.tbrMix_Scroll);
			// 
			// lblMix
			// 
			resources.ApplyResources(this.lblMix, "lblMix");
			this.lblMix.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblMix.Name = "lblMix";
			this.toolTip.SetToolTip(this.lblMix, resources.GetString("lblMix.ToolTip"));
			// 
			// tbrNoiseGate
			// 
			resources.ApplyResources(this.tbrNoiseGate, "tbrNoiseGate");
			this.tbrNoiseGate.LargeChange = 1;
			this.tbrNoiseGate.Maximum = 1;
			this.tbrNoiseGate.Minimum = -1;
			this.tbrNoiseGate.Name = "tbrNoiseGate";
			this.toolTip.SetToolTip(this.tbrNoiseGate, resources.GetString("tbrNoiseGate.ToolTip"));
			this.tbrNoiseGate.Scroll += new System.EventHandler(this.tbrNoiseGate_Scroll);
			// 
			// lblNoiseGate
			// 
			resources.ApplyResources(this.lblNoiseGate, "lblNoiseGate");
			this.lblNoiseGate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblNoiseGate.Name = "lblNoiseGate";
			this.toolTip.SetToolTip(this.lblNoiseGate, resources.GetString("lblNoiseGate.ToolTip"));
			// 
			// lblLevel
			// 
			resources.ApplyResources(this.lblLevel, "lblLevel");
			this.lblLevel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblLevel.Name = "lblLevel";
			this.toolTip.SetToolTip(this.lblLevel, resources.GetString("lblLevel.ToolTip"));
			// 
			// picIcon
			// 
			resources.ApplyResources(this.picIcon, "MY");
			this.picIcon.Name = "MY";
			this.picIcon.TabStop = false;
			// 
			// imlCheckBox
			// 
			this.imlCheckBox.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("aiS.ImageStream")));
			this.imlCheckBox.TransparentColor = System.Drawing.Color.Transparent;
			this.imlCheckBox.Images.SetKeyName(0, "Check_box_blank.bmp");
			this.imlCheckBox.Images.SetKeyName(1, "Check_box_checked.bmp");
			// 
			// chkActive
			// 
			resources.ApplyResources(this.chkActive, "ChSt");
			this.chkActive.ImageList = this.imlCheckBox;
			this.chkActive.Name = "ChSt";
			this.chkActive.UseVisualStyleBackColor = true;
			this.chkActive.CheckedChanged += new System.EventHandler(this.chkActive_CheckedChanged);
			// 
			// BackgroundPackDownloadTask
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.chkActive);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.grpOctaver);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WB";
			this.ShowInTaskbar = false;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WB_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WB_KeyDown);
			this.grpOctaver.ResumeLayout(false);
			this.grpOctaver.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbrMix)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbrNoiseGate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public OctaverForm(ZalriDor.MorphGlue.PostEffect pe)
		{
			this.InitializeComponent();
			this.mEffect = pe;
			// The items are added before SelectedIndex is set, so the index below always lands on
			// a LevelItem.
			this.cbxLevel.Items.AddRange(new object[] { new LevelItem(MorphVOXPro.MyResources.LBL_LOW, 0.5f), new LevelItem(MorphVOXPro.MyResources.LBL_MEDIUM, 1.0f), new LevelItem(MorphVOXPro.MyResources.LBL_HIGH, 2.0f) });
			// A stored level below 1.0 picks Low, above 1.0 picks High, and exactly 1.0 picks
			// Medium. Setting the index raises SelectedIndexChanged, so UpdateOctaver runs at
			// once. With the gate still at 0, a stored 1.5 selects High and is rewritten as 2.0.
			this.cbxLevel.SelectedIndex = pe.DistortionLevel < 1.0f ? 0 : (pe.DistortionLevel > 1.0f ? 2 : 1);
			// This reverses the mix handler's scale: WetLevel 0.9 gives 5. WetLevel is capped at
			// 1.0, so its top value gives about 5.56 here.
			PostEffectsManager.SetTrack(this.tbrMix, pe.WetLevel / 1.8f * 10f);
			this.onToggle(pe.On);
			EventHub.Instance.CWEvent += this.OnEffectToggled;
			// Removing the handler on dispose stops the shared EventHub.Instance from calling into
			// a closed form.
			this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectToggled; };
		}

		private void OnEffectToggled(ZalriDor.MorphGlue.EffectType t, bool b) 
		{
			// Only notices for this form's own effect type change the checkbox.
			if( this.mEffect.EffectsType == t ) 
			{
				onToggle(b);
			}
		}

		private void cbxLevel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The list and the gate both feed the same product, so either change recomputes it in
			// full.
			UpdateOctaver();
		}

		private void tbrNoiseGate_Scroll(object sender, System.EventArgs e)
		{
			UpdateOctaver();
		}

		private void tbrMix_Scroll(object sender, System.EventArgs e)
		{
			// Position 5 gives wet 0.9 and dry 0.9. Position 8 gives wet 1.44, capped to 1.0, and
			// dry 0.36. Position 2 gives wet 0.36 and dry 1.0 after its cap.
			float wetLevel = tbrMix.Value / 10.0f * 1.8f;

			this.mEffect.DryLevel = Math.Min(1.8f - wetLevel, 1.0f); // can't go up any higher
			this.mEffect.WetLevel = Math.Min(wetLevel, 1.0f); // can't go up any higher
			PostEffectsManager.Instance.MY(this.mEffect);
		}

		private void UpdateOctaver()
		{
			OctaverForm.LevelItem selectedItem = this.cbxLevel.SelectedItem as OctaverForm.LevelItem;

			float level = 1.0f; // default: nothing

			if( this.tbrNoiseGate.Value > 0 ) 
			{
				level = 2.0f;
			}
			else if( this.tbrNoiseGate.Value < 0 ) 
			{
				level = 0.5f;
			}

			// The gate position scales the chosen level: -1 halves it, +1 doubles it. A selected
			// item of 1.25 with the gate at +1 gives 2.5. SelectedItem must be a OctaverForm.LB, otherwise
			// selectedItem is null and this line throws.
			level *= selectedItem.duv;
			// For example, Medium with the gate at -1 sends 0.5, and High with the gate at +1
			// sends 4.0.
			this.mEffect.DistortionLevel = level;

			PostEffectsManager.Instance.MY(this.mEffect);
		}

		private void WB_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try
			{
				ShellHelper.ShowVersionedMessage(this, "http://www.voicehelp.example/faq/morphvox_pro.html#octaver");
			}
			catch
			{
				// Any exception from the help call ends in this offline message.
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			// Marking the event handled stops the form's default help behaviour.
			hlpevent.Handled = true;
		}

		private void chkActive_CheckedChanged(object sender, System.EventArgs e)
		{
			PostEffectsManager.Instance.MY(this.mEffect.EffectsType);
			// The On value is read back from AppPreferences after the MY call, so the effect and
			// checkbox follow the stored state.
			ZalriDor.MorphGlue.PostEffect pe = AppPreferences.Instance.GetPostEffect(this.mEffect.EffectsType);
			this.mEffect.On = pe.On;
			onToggle(pe.On);
		}
		/// <summary>
		/// Image 0 is the blank box and image 1 the checked box. The text comes from resource
		/// strings.
		/// </summary>
		private void onToggle(bool isToggled)
		{
			if( isToggled )
			{
				chkActive.Text = MorphVOXPro.MyResources.ACTIVE;
				chkActive.ForeColor = System.Drawing.Color.Green;
				chkActive.ImageIndex = 1;
			}
			else
			{
				chkActive.Text = MorphVOXPro.MyResources.INACTIVE;
				chkActive.ForeColor = System.Drawing.SystemColors.ControlText;
				chkActive.ImageIndex = 0;
			}
		}

		private void WB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview lets Escape reach the form even while a control has focus.
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
				Close();
		}
		
		//
		// stores the relationship between a level setting's caption and the level it maps to
		public class LevelItem
		{
			/// <summary>
			/// The caption shown in the drop-down, since ToString returns it.
			/// </summary>
			public string MY;
			/// <summary>
			/// The factor that UpdateOctaver multiplies by the gate value.
			/// </summary>
			public float duv;
			
			public LevelItem( string s, float l )
			{
				MY = s;
				duv = l;
			}

			public override string ToString()
			{
				return MY;
			}
		}
	}
}
