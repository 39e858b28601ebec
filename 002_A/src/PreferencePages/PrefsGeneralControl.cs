/*
 * Copies nine general settings between a shared settings object and this page's controls. The Load
 * handler fills each control from its stored field, and DoPersist writes the same fields back, so
 * the two methods must stay paired field for field. Opacity is stored as a fraction but shown on a
 * 10–100 slider. A help request builds a help-page address and opens it, and shows an offline
 * message on failure.
 */
using System;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using Dialogs;
using System.ComponentModel;
using System.Drawing;
using ZalriDor.VoiceMorph.Properties;
using ns12;

namespace PreferencePages
{
	/// <summary>
	/// Implements IPrefUI. The PrefDialog reference is stored through the property, but nothing in
	/// this class reads it.
	/// </summary>
	public class PrefsGeneralControl : UserControl, IPrefUI
	{
		private PrefDialog prefDialog;

		private Label labelGeneral;

		private GroupBox groupGeneral;

		private GroupBox groupStartup;

		private GroupBox groupGraphics;

		private Label lblOpacity;

		/// <summary>
		/// InitializeComponent limits this slider to 10–100 with a tick every 10 and starts it at
		/// 100, so the page shows full opacity until Load overwrites it.
		/// </summary>
		private TrackBar sliderOpacity;

		private CheckBox chkShowTips;

		private GroupBox groupBox1;

		private CheckBox chk24Hour;

		private CheckBox checkVoiceDoctor;

		/// <summary>
		/// Owns the tooltip, so disposing this container in Dispose also releases the tooltip.
		/// </summary>
		private IContainer components;

		private ToolTip toolTip;

		private CheckBox checkShowAddOns;

		private CheckBox chkPresetChangeAudio;

		private CheckBox checkBoxStartMinimized;

		private CheckBox checkBoxTrayIcon;

		private CheckBox chkTopMost;

		public PrefDialog PrefDialog
		{
			get
			{
				return this.prefDialog;
			}
			set
			{
				this.prefDialog = value;
			}
		}

		public PrefsGeneralControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Releases the component container only when disposing is true. On a finalizer call only
		/// the base cleanup runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended on each group before children are added and resumed at the end, so
		/// controls are positioned once. The Load handler is attached here, so settings are read
		/// when the control first loads, not when it is constructed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PrefsGeneralControl));
			this.labelGeneral = new Label();
			this.groupGeneral = new GroupBox();
			this.groupBox1 = new GroupBox();
			this.chkPresetChangeAudio = new CheckBox();
			this.checkShowAddOns = new CheckBox();
			this.chk24Hour = new CheckBox();
			this.groupGraphics = new GroupBox();
			this.sliderOpacity = new TrackBar();
			this.lblOpacity = new Label();
			this.groupStartup = new GroupBox();
			this.chkTopMost = new CheckBox();
			this.checkBoxTrayIcon = new CheckBox();
			this.checkBoxStartMinimized = new CheckBox();
			this.checkVoiceDoctor = new CheckBox();
			this.chkShowTips = new CheckBox();
			this.toolTip = new ToolTip(this.components);
			this.groupGeneral.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupGraphics.SuspendLayout();
			this.sliderOpacity.BeginInit();
			this.groupStartup.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.labelGeneral, "labelGeneral");
			this.labelGeneral.BackColor = Color.Black;
			this.labelGeneral.ForeColor = Color.White;
			this.labelGeneral.Name = "labelGeneral";
			this.toolTip.SetToolTip(this.labelGeneral, componentResourceManager.GetString("labelGeneral.ToolTip"));
			componentResourceManager.ApplyResources(this.groupGeneral, "groupGeneral");
			this.groupGeneral.Controls.Add(this.groupBox1);
			this.groupGeneral.Controls.Add(this.groupGraphics);
			this.groupGeneral.Controls.Add(this.groupStartup);
			this.groupGeneral.Controls.Add(this.labelGeneral);
			this.groupGeneral.FlatStyle = FlatStyle.System;
			this.groupGeneral.Name = "groupGeneral";
			this.groupGeneral.TabStop = false;
			this.toolTip.SetToolTip(this.groupGeneral, componentResourceManager.GetString("groupGeneral.ToolTip"));
			this.groupGeneral.HelpRequested += new HelpEventHandler(this.groupGeneral_HelpRequested);
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.chkPresetChangeAudio);
			this.groupBox1.Controls.Add(this.checkShowAddOns);
			this.groupBox1.Controls.Add(this.chk24Hour);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.toolTip.SetToolTip(this.groupBox1, componentResourceManager.GetString("groupBox1.ToolTip"));
			componentResourceManager.ApplyResources(this.chkPresetChangeAudio, "chkPresetChangeAudio");
			this.chkPresetChangeAudio.Name = "chkPresetChangeAudio";
			this.toolTip.SetToolTip(this.chkPresetChangeAudio, componentResourceManager.GetString("chkPresetChangeAudio.ToolTip"));
			this.chkPresetChangeAudio.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.checkShowAddOns, "checkShowAddOns");
			this.checkShowAddOns.Name = "checkShowAddOns";
			this.toolTip.SetToolTip(this.checkShowAddOns, componentResourceManager.GetString("checkShowAddOns.ToolTip"));
			this.checkShowAddOns.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.chk24Hour, "chk24Hour");
			this.chk24Hour.Name = "chk24Hour";
			this.toolTip.SetToolTip(this.chk24Hour, componentResourceManager.GetString("chk24Hour.ToolTip"));
			componentResourceManager.ApplyResources(this.groupGraphics, "groupGraphics");
			this.groupGraphics.Controls.Add(this.sliderOpacity);
			this.groupGraphics.Controls.Add(this.lblOpacity);
			this.groupGraphics.Name = "groupGraphics";
			this.groupGraphics.TabStop = false;
			this.toolTip.SetToolTip(this.groupGraphics, componentResourceManager.GetString("groupGraphics.ToolTip"));
			componentResourceManager.ApplyResources(this.sliderOpacity, "sliderOpacity");
			this.sliderOpacity.Maximum = 100;
			this.sliderOpacity.Minimum = 10;
			this.sliderOpacity.Name = "sliderOpacity";
			this.sliderOpacity.TickFrequency = 10;
			this.toolTip.SetToolTip(this.sliderOpacity, componentResourceManager.GetString("sliderOpacity.ToolTip"));
			this.sliderOpacity.Value = 100;
			componentResourceManager.ApplyResources(this.lblOpacity, "lblOpacity");
			this.lblOpacity.FlatStyle = FlatStyle.System;
			this.lblOpacity.Name = "lblOpacity";
			this.toolTip.SetToolTip(this.lblOpacity, componentResourceManager.GetString("lblOpacity.ToolTip"));
			componentResourceManager.ApplyResources(this.groupStartup, "groupStartup");
			this.groupStartup.Controls.Add(this.chkTopMost);
			this.groupStartup.Controls.Add(this.checkBoxTrayIcon);
			this.groupStartup.Controls.Add(this.checkBoxStartMinimized);
			this.groupStartup.Controls.Add(this.checkVoiceDoctor);
			this.groupStartup.Controls.Add(this.chkShowTips);
			this.groupStartup.Name = "groupStartup";
			this.groupStartup.TabStop = false;
			this.toolTip.SetToolTip(this.groupStartup, componentResourceManager.GetString("groupStartup.ToolTip"));
			componentResourceManager.ApplyResources(this.chkTopMost, "chkTopMost");
			this.chkTopMost.Name = "chkTopMost";
			this.toolTip.SetToolTip(this.chkTopMost, componentResourceManager.GetString("chkTopMost.ToolTip"));
			this.chkTopMost.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.checkBoxTrayIcon, "checkBoxTrayIcon");
			this.checkBoxTrayIcon.Name = "checkBoxTrayIcon";
			this.toolTip.SetToolTip(this.checkBoxTrayIcon, componentResourceManager.GetString("checkBoxTrayIcon.ToolTip"));
			this.checkBoxTrayIcon.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.checkBoxStartMinimized, "checkBoxStartMinimized");
			this.checkBoxStartMinimized.Name = "checkBoxStartMinimized";
			this.toolTip.SetToolTip(this.checkBoxStartMinimized, componentResourceManager.GetString("checkBoxStartMinimized.ToolTip"));
			this.checkBoxStartMinimized.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.checkVoiceDoctor, "checkVoiceDoctor");
			this.checkVoiceDoctor.Name = "checkVoiceDoctor";
			this.toolTip.SetToolTip(this.checkVoiceDoctor, componentResourceManager.GetString("checkVoiceDoctor.ToolTip"));
			componentResourceManager.ApplyResources(this.chkShowTips, "chkShowTips");
			this.chkShowTips.Name = "chkShowTips";
			this.toolTip.SetToolTip(this.chkShowTips, componentResourceManager.GetString("chkShowTips.ToolTip"));
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.Add(this.groupGeneral);
			base.Name = "PrefsGeneralControl";
			this.toolTip.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
			base.Load += new EventHandler(this.PrefsGeneralControl_Load);
			this.groupGeneral.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupGraphics.ResumeLayout(false);
			this.sliderOpacity.EndInit();
			this.groupStartup.ResumeLayout(false);
			this.groupStartup.PerformLayout();
			base.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);
		}

		/// <summary>
		/// This runs on the first load of the control. Settings changed elsewhere afterwards are
		/// not shown until a new instance loads.
		/// </summary>
		private void PrefsGeneralControl_Load(object sender, EventArgs e)
		{
			// The stored fraction is scaled and truncated, so 0.755 becomes 75. A stored value
			// below 0.1 or above 1.0 falls outside the slider's range, and TrackBar throws.
			this.sliderOpacity.Value = (int)(AppSettings2.GClass74_0.Single_3 * 100f);
			this.chkShowTips.Checked = AppSettings2.GClass74_0.Boolean_19;
			this.chk24Hour.Checked = AppSettings2.GClass74_0.Boolean_20;
			this.checkVoiceDoctor.Checked = AppSettings2.GClass74_0.Boolean_23;
			this.checkShowAddOns.Checked = AppSettings2.GClass74_0.Boolean_27;
			this.chkPresetChangeAudio.Checked = AppSettings2.GClass74_0.Boolean_34;
			this.checkBoxStartMinimized.Checked = AppSettings2.GClass74_0.Boolean_35;
			this.checkBoxTrayIcon.Checked = AppSettings2.GClass74_0.Boolean_38;
			this.chkTopMost.Checked = AppSettings2.GClass74_0.Boolean_39;
		}

		/// <summary>
		/// Always returns true, because nothing here can refuse the save.
		/// </summary>
		public bool DoPersist()
		{
			// Dividing by 100f maps 10–100 back to 0.1–1.0. Truncation on load means 0.755 is
			// saved back as 0.75.
			AppSettings2.GClass74_0.Single_3 = this.sliderOpacity.Value / 100f;
			AppSettings2.GClass74_0.Boolean_19 = this.chkShowTips.Checked;
			AppSettings2.GClass74_0.Boolean_20 = this.chk24Hour.Checked;
			AppSettings2.GClass74_0.Boolean_23 = this.checkVoiceDoctor.Checked;
			AppSettings2.GClass74_0.Boolean_27 = this.checkShowAddOns.Checked;
			AppSettings2.GClass74_0.Boolean_34 = this.chkPresetChangeAudio.Checked;
			AppSettings2.GClass74_0.Boolean_35 = this.checkBoxStartMinimized.Checked;
			AppSettings2.GClass74_0.Boolean_38 = this.checkBoxTrayIcon.Checked;
			AppSettings2.GClass74_0.Boolean_39 = this.chkTopMost.Checked;
			return true;
		}

		/// <summary>
		/// Only groupGeneral has this handler attached. Its child controls have none of their own.
		/// </summary>
		private void groupGeneral_HelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
                int num;
                string aDTYPE;
                // The two outputs fill the ADTYPE and ADID query values below.
                AdInfoProvider.smethod_29(4100, out num, out aDTYPE);
				// The format places ADTYPE first, so aDTYPE fills {0} and num fills {1}. That is
				// the reverse of the order of the out arguments.
				string text = string.Format("http://www.zalridor.com/support/MVPro40/MorphDocPrefs.aspx?ADTYPE={0}&ADID={1}#PrefGeneral", aDTYPE, num);
				// Passes this control along with the address, so any failure from the launch falls
				// into the catch below.
				BrowserLauncher.smethod_0(this, text);
			}
			catch
			{
				// Any exception from building or opening the address ends here.
				MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
			}
			// Set on both paths, so the help request does not bubble to parent controls.
			e.Handled = true;
		}
	}
}
