/*
 * Fills the microphone and playback drop-downs from the audio engine's device lists, preselects
 * the entries that match the saved settings, and writes the user's choices back to the shared
 * AppSettings2.GClass74_0 object when DoPersist is called. The Boolean_5 setting decides whether
 * devices are matched by String_0 or by Guid_0, and DoPersist uses the same flag to pick which
 * field it stores. The device lists stay empty until the AudioEngine setter supplies an engine, so
 * that setter must run before the panel is shown or saved. The remaining handlers open the system
 * volume tools or a help page in a browser.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ns8;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Properties;
using ns12;
using Dialogs;
using Loader;

namespace PreferencePages
{
	public class PrefsDeviceControl : UserControl, IPrefUI
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboMic;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelDevice;
		private System.Windows.Forms.GroupBox groupSounds;
		private System.Windows.Forms.Button btnRecordVolume;
		private System.Windows.Forms.ComboBox comboPlay;
		private System.Windows.Forms.Button btnPlaybackVolume;
		private System.Windows.Forms.CheckBox checkBoxRemoting;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label labelBitDepth;
		private System.Windows.Forms.Label labelAudioChannels;
		private System.Windows.Forms.ComboBox comboBoxBitDepth;
		private System.Windows.Forms.ComboBox comboBoxChannels;
		private IContainer components;
		/// <summary>
		/// Stays null until AudioEngine is set, and while it is null FillDeviceLists leaves every
		/// combo box empty or unselected.
		/// </summary>
		private AudioEngine audioEngine;

		public PrefsDeviceControl()
		{
			this.InitializeComponent();
			// The remoting box is loaded here, not in FillDeviceLists, so it shows Boolean_30 even
			// if no engine is ever assigned.
			this.checkBoxRemoting.Checked = AppSettings2.GClass74_0.Boolean_30;
			this.comboBoxChannels.Visible = true;
			this.labelAudioChannels.Visible = true;
		}

		/// <summary>
		/// Assigning an engine refills both lists at once and reads the current Boolean_5 to choose
		/// between name and Guid matching.
		/// </summary>
		public AudioEngine AudioEngine
		{ set { this.audioEngine = value; this.FillDeviceLists(AppSettings2.GClass74_0.Boolean_5); } }

		private void FillDeviceLists(bool useDeviceNames)
		{
			// Clearing first keeps repeated engine assignments from adding duplicate entries.
			this.comboMic.Items.Clear();
			this.comboPlay.Items.Clear();
			if (this.audioEngine != null)
			{
				// The lists come from static AudioEngine methods, so the instance field only acts
				// as a gate that shows an engine exists.
				ArrayList inputDevices = AudioEngine.smethod_0(useDeviceNames);
				foreach (AudioDevice device in inputDevices)
				{
					this.comboMic.Items.Add(device);
				}
				ArrayList outputDevices = AudioEngine.smethod_2(useDeviceNames);
				foreach (AudioDevice device2 in outputDevices)
				{
					this.comboPlay.Items.Add(device2);
				}
				if (this.comboPlay.Items.Count > 0)
				{
					// Index 0 is the fallback, so if no saved Guid or name matches, for example
					// because the saved device was unplugged, the first device stays selected.
					this.comboPlay.SelectedIndex = 0;
					if (!useDeviceNames)
					{
						Guid playGuid = AppSettings2.GClass74_0.Guid_0;
						foreach (AudioDevice device3 in this.comboPlay.Items)
						{
							if (device3.Guid_0 == playGuid)
							{
								this.comboPlay.SelectedItem = device3;
								break;
							}
						}
					}
					else
					{
						string str = AppSettings2.GClass74_0.String_4;
						foreach (AudioDevice device4 in this.comboPlay.Items)
						{
							if (device4.String_0 == str)
							{
								this.comboPlay.SelectedItem = device4;
								break;
							}
						}
					}
				}
				// The microphone list follows the same rules, using Guid_1 and String_5.
				if (this.comboMic.Items.Count > 0)
				{
					this.comboMic.SelectedIndex = 0;
					if (!useDeviceNames)
					{
						Guid guid = AppSettings2.GClass74_0.Guid_1;
						foreach (AudioDevice device5 in this.comboMic.Items)
						{
							if (device5.Guid_0 == guid)
							{
								this.comboMic.SelectedItem = device5;
								break;
							}
						}
					}
					else
					{
						string str2 = AppSettings2.GClass74_0.String_5;
						foreach (AudioDevice device6 in this.comboMic.Items)
						{
							if (device6.String_0 == str2)
							{
								this.comboMic.SelectedItem = device6;
								break;
							}
						}
					}
				}
				// Any stored Int32_21 other than 1, such as 0 or 2, selects index 1, and DoPersist
				// maps index 1 back to 2.
				if (AppSettings2.GClass74_0.Int32_21 == 1)
					this.comboBoxChannels.SelectedIndex = 0;
				else
					this.comboBoxChannels.SelectedIndex = 1;
				// Only the exact value 24 selects index 1, so a stored 20 shows index 0 and is
				// saved back as 16.
				this.comboBoxBitDepth.SelectedIndex = 0;
				if (AppSettings2.GClass74_0.Int32_20 == 24)
					this.comboBoxBitDepth.SelectedIndex = 1;
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && this.components != null)
				this.components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrefsDeviceControl));
            this.labelDevice = new System.Windows.Forms.Label();
            this.groupSounds = new System.Windows.Forms.GroupBox();
            this.comboBoxBitDepth = new System.Windows.Forms.ComboBox();
            this.labelBitDepth = new System.Windows.Forms.Label();
            this.comboBoxChannels = new System.Windows.Forms.ComboBox();
            this.labelAudioChannels = new System.Windows.Forms.Label();
            this.checkBoxRemoting = new System.Windows.Forms.CheckBox();
            this.btnPlaybackVolume = new System.Windows.Forms.Button();
            this.btnRecordVolume = new System.Windows.Forms.Button();
            this.comboPlay = new System.Windows.Forms.ComboBox();
            this.comboMic = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupSounds.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDevice
            // 
            resources.ApplyResources(this.labelDevice, "labelDevice");
            this.labelDevice.BackColor = System.Drawing.Color.Black;
            this.labelDevice.ForeColor = System.Drawing.Color.White;
            this.labelDevice.Name = "labelDevice";
            // 
            // groupSounds
            // 
            resources.ApplyResources(this.groupSounds, "groupSounds");
            this.groupSounds.Controls.Add(this.comboBoxBitDepth);
            this.groupSounds.Controls.Add(this.labelBitDepth);
            this.groupSounds.Controls.Add(this.comboBoxChannels);
            this.groupSounds.Controls.Add(this.labelAudioChannels);
            this.groupSounds.Controls.Add(this.checkBoxRemoting);
            this.groupSounds.Controls.Add(this.btnPlaybackVolume);
            this.groupSounds.Controls.Add(this.btnRecordVolume);
            this.groupSounds.Controls.Add(this.comboPlay);
            this.groupSounds.Controls.Add(this.comboMic);
            this.groupSounds.Controls.Add(this.label2);
            this.groupSounds.Controls.Add(this.label1);
            this.groupSounds.Controls.Add(this.labelDevice);
            this.groupSounds.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupSounds.Name = "groupSounds";
            this.groupSounds.TabStop = false;
            this.groupSounds.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.groupSounds_HelpRequested);
            // 
            // comboBoxBitDepth
            // 
            this.comboBoxBitDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBitDepth.FormattingEnabled = true;
            this.comboBoxBitDepth.Items.AddRange(new object[] {
            resources.GetString("comboBoxBitDepth.Items"),
            resources.GetString("comboBoxBitDepth.Items1")});
            resources.ApplyResources(this.comboBoxBitDepth, "comboBoxBitDepth");
            this.comboBoxBitDepth.Name = "comboBoxBitDepth";
            // 
            // labelBitDepth
            // 
            resources.ApplyResources(this.labelBitDepth, "labelBitDepth");
            this.labelBitDepth.Name = "labelBitDepth";
            // 
            // comboBoxChannels
            // 
            this.comboBoxChannels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChannels.FormattingEnabled = true;
            this.comboBoxChannels.Items.AddRange(new object[] {
            resources.GetString("comboBoxChannels.Items"),
            resources.GetString("comboBoxChannels.Items1")});
            resources.ApplyResources(this.comboBoxChannels, "comboBoxChannels");
            this.comboBoxChannels.Name = "comboBoxChannels";
            // 
            // labelAudioChannels
            // 
            resources.ApplyResources(this.labelAudioChannels, "labelAudioChannels");
            this.labelAudioChannels.Name = "labelAudioChannels";
            // 
            // checkBoxRemoting
            // 
            resources.ApplyResources(this.checkBoxRemoting, "checkBoxRemoting");
            this.checkBoxRemoting.Name = "checkBoxRemoting";
            this.toolTip.SetToolTip(this.checkBoxRemoting, resources.GetString("checkBoxRemoting.ToolTip"));
            this.checkBoxRemoting.UseVisualStyleBackColor = true;
            // 
            // btnPlaybackVolume
            // 
            resources.ApplyResources(this.btnPlaybackVolume, "btnPlaybackVolume");
            this.btnPlaybackVolume.Name = "btnPlaybackVolume";
            this.btnPlaybackVolume.Click += new System.EventHandler(this.btnPlaybackVolume_Click);
            // 
            // btnRecordVolume
            // 
            resources.ApplyResources(this.btnRecordVolume, "btnRecordVolume");
            this.btnRecordVolume.Name = "btnRecordVolume";
            this.btnRecordVolume.Click += new System.EventHandler(this.btnRecordVolume_Click);
            // 
            // comboPlay
            // 
            this.comboPlay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboPlay, "comboPlay");
            this.comboPlay.Name = "comboPlay";
            // 
            // comboMic
            // 
            this.comboMic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboMic, "comboMic");
            this.comboMic.Name = "comboMic";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // PrefsDeviceControl
            // 
            this.Controls.Add(this.groupSounds);
            this.Name = "PrefsDeviceControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.PrefsDeviceControl_Load);
            this.groupSounds.ResumeLayout(false);
            this.groupSounds.PerformLayout();
            this.ResumeLayout(false);
            ResourceLoader.load_resources(this);

		}
		#endregion

		#region IPrefUI Members

		public bool DoPersist()
		{
			// Boolean_5 is set to true before the checks below, so they always take the String_0
			// branch, the Guid settings keep their old values, and the next fill matches by name.
			AppSettings2.GClass74_0.Boolean_5 = true;

			AppSettings2.GClass74_0.Boolean_30 = this.checkBoxRemoting.Checked;
			// With no selection, SelectedItem is null and reading String_0 throws, so the empty
			// catch keeps the previously stored value.
			try
			{
				if (AppSettings2.GClass74_0.Boolean_5)
				{
					AppSettings2.GClass74_0.String_4 = ((AudioDevice) this.comboPlay.SelectedItem).String_0;
				}
				else
				{
					AppSettings2.GClass74_0.Guid_0 = ((AudioDevice) this.comboPlay.SelectedItem).Guid_0;
				}
			}
			catch
			{
			}
			try
			{
				if (AppSettings2.GClass74_0.Boolean_5)
				{
					AppSettings2.GClass74_0.String_5 = ((AudioDevice) this.comboMic.SelectedItem).String_0;
				}
				else
				{
					AppSettings2.GClass74_0.Guid_1 = ((AudioDevice) this.comboMic.SelectedItem).Guid_0;
				}
			}
			catch
			{
			}

			// If no engine was ever set, both combo boxes stay at index -1, and this method then
			// writes 2 and 24.
			if (this.comboBoxChannels.SelectedIndex == 0)
				AppSettings2.GClass74_0.Int32_21 = 1;
			else
				AppSettings2.GClass74_0.Int32_21 = 2;

			if (this.comboBoxBitDepth.SelectedIndex == 0)
				AppSettings2.GClass74_0.Int32_20 = 16;
			else
				AppSettings2.GClass74_0.Int32_20 = 24;

			// Always reports success, because errors in the device reads above are absorbed.
			return true;
		}

		#endregion

		#region Event handlers

		private void PrefsDeviceControl_Load(object sender, System.EventArgs e)
		{
		}

		private void groupSounds_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			try
			{
				const int k = 4100;
				string s;
				int n;
				// The constant and the two values returned here are used only as query values in
				// the help address.
				AdInfoProvider.smethod_29(k, out n, out s);
				string uri = "http://www.zalridor.com/support/MVPro40/MorphDocPrefs.aspx?ADTYPE=" + s + "&ADID=" + n+"#PrefDeviceSettings";
				BrowserLauncher.smethod_0(this, uri);
			}
			catch
			{
				// Any exception from the lookup or from the browser launch shows the offline
				// message instead.
				MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
			}
			// Marking the request handled stops it from passing on to parent controls.
			e.Handled = true;

		}

		private void btnRecordVolume_Click(object sender, System.EventArgs e)
		{
			// Open the sound control panel's recording page on Vista and later
			if (System.Environment.OSVersion.Version.Major > 5)
			{
				// Runs control.exe through the shell with the mmsys.cpl argument and returns
				// without trying the fallbacks below.
				Process proc = new Process();
				proc.StartInfo.FileName = "control.exe";
				proc.StartInfo.UseShellExecute = true;
				proc.StartInfo.RedirectStandardOutput = false;
				proc.StartInfo.Arguments = "mmsys.cpl,,1";
				proc.Start();
				proc.Dispose();
				return;
			}

			// Try sndvol32, SndVol, and then the control panel applet
			try
			{
				// Each fallback runs only when the previous Process.Start throws, for example when
				// the executable is not found, and the message box appears only after all three
				// fail.
				Process.Start("sndvol32.exe", "-r -d0");
			}
			catch
			{
				try
				{
					Process.Start("SndVol.exe", "-r -d0");
				}
				catch
				{
					try
					{
						Process.Start("rundll32.exe", "shell32.dll,Control_RunDLL mmsys.cpl,,1");
					}
					catch
					{
						// The format arguments supply a double line break as {0} and a single line
						// break as {1}.
						MessageBox.Show(String.Format(Resources.MISSING_SNDVOL32, Environment.NewLine + Environment.NewLine, Environment.NewLine), Resources.MISSING_SNDVOL32_TITLE);
					}
				}
			}
		}

		private void btnPlaybackVolume_Click(object sender, System.EventArgs e)
		{
			// Unlike the recording button, this has no OS version branch and no control panel
			// fallback: it tries both mixers with no arguments, then shows the same message.
			try
			{
				Process.Start("sndvol32.exe");
			}
			catch
			{
				try
				{
					Process.Start("SndVol.exe");
				}
				catch
				{
					MessageBox.Show(String.Format(Resources.MISSING_SNDVOL32, Environment.NewLine + Environment.NewLine, Environment.NewLine), Resources.MISSING_SNDVOL32_TITLE);
				}
			}
		}

		#endregion
	}
}
