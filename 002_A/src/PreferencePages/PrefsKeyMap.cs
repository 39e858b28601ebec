/*
 * Loads four hotkey settings, each an on/off flag plus the key text, from AppSettings2.GClass74_0
 * into the controls when the page is built, and writes them back only when DoPersist is called.
 * Each checkbox enables or disables its own key box and set button. Each set button goes through
 * EditKeyMapping, which opens a key dialog and keeps the old text on cancel. AudioEngine and
 * MorphFormHost must be assigned before the buttons are used, because the handlers use them
 * directly.
 */
using System;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using ns8;
using Dialogs;
using ns12;

namespace PreferencePages
{
	public partial class PrefsKeyMap : UserControl, IPrefUI
	{
		AudioEngine audioEngine;

        public AudioEngine AudioEngine
        {
            set { audioEngine = value; }
        }

        VoiceMorphForm morphFormHost;

        public VoiceMorphForm MorphFormHost
        {
            set { morphFormHost = value; }
        }

		public PrefsKeyMap()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			this.InitializeComponent();

			this.chkKeyTalk.Checked = AppSettings2.GClass74_0.Boolean_7;
			this.textTalkKey.Text = AppSettings2.GClass74_0.String_6;
			// The key box and set button are usable only while the feature is checked. The
			// CheckedChanged handlers below keep the same rule.
			this.btnSet.Enabled = this.chkKeyTalk.Checked;
			this.textTalkKey.Enabled = this.chkKeyTalk.Checked;

			this.chkBypass.Checked = AppSettings2.GClass74_0.Boolean_8;
			this.txtBypass.Text = AppSettings2.GClass74_0.String_7;
			this.btnBypass.Enabled = this.chkBypass.Checked;
			this.txtBypass.Enabled = this.chkBypass.Checked;

			this.chkMute.Checked = AppSettings2.GClass74_0.Boolean_9;
			this.txtMute.Text = AppSettings2.GClass74_0.String_8;
			this.btnMute.Enabled = this.chkMute.Checked;
			this.txtMute.Enabled = this.chkMute.Checked;

			this.chkCurTime.Checked = AppSettings2.GClass74_0.Boolean_17;
			this.txtCurTime.Text = AppSettings2.GClass74_0.String_16;
			this.btnCurTime.Enabled = this.chkCurTime.Checked;
			this.txtCurTime.Enabled = this.chkCurTime.Checked;
		}

		/// <summary>
		/// Edits stay in the controls until this runs. Key text is saved even for features that are
		/// switched off, so a key picked earlier survives turning the feature off. It always
		/// returns true.
		/// </summary>
		public bool DoPersist()
		{
			AppSettings2.GClass74_0.Boolean_7 = this.chkKeyTalk.Checked;
			AppSettings2.GClass74_0.String_6 = this.textTalkKey.Text;

            AppSettings2.GClass74_0.Boolean_8 = this.chkBypass.Checked;
            AppSettings2.GClass74_0.String_7 = this.txtBypass.Text;

            AppSettings2.GClass74_0.Boolean_9 = this.chkMute.Checked;
            AppSettings2.GClass74_0.String_8 = this.txtMute.Text;

            AppSettings2.GClass74_0.Boolean_17 = this.chkCurTime.Checked;
            AppSettings2.GClass74_0.String_16 = this.txtCurTime.Text;

			return true;
		}

		private void PrefsKeyMap_Load(object sender, System.EventArgs e)
		{
		
		}

		private void chkKeyTalk_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnSet.Enabled = this.chkKeyTalk.Checked;
			this.textTalkKey.Enabled = this.chkKeyTalk.Checked;
		}

		private void btnSet_Click(object sender, System.EventArgs e)
		{
			this.textTalkKey.Text = this.EditKeyMapping(this.textTalkKey.Text);
		}

		private void PrefsKeyMap_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			try
			{
				int adid;
				string adtype;
				// Fills in the ad id and type for code 4100, which become the ADTYPE and ADID
				// query values of the help address.
				AdInfoProvider.smethod_29(
					4100, out adid, out adtype);
				string s = string.Format(
					"http://www.vendor.example/support/MVPro40/MorphDocPrefs.aspx?ADTYPE={0}&ADID={1}#PrefsKeyMappings",
					adtype, adid);
				BrowserLauncher.smethod_0(this, s);
			}
			catch
			{
				// Any exception from the lookup or from opening the browser ends up here, and the
				// user sees the offline message instead.
				MessageBox.Show(
					this, 
					ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TEXT,
					ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TITLE);
			}
			// Marks help as handled so the request does not also bubble up to the parent controls.
			e.Handled = true;
		}

		/// <summary>
		/// Returns currentKey unchanged unless the dialog closes with OK. For example, if the box
		/// holds "F5" and the user cancels, the caller writes "F5" back.
		/// </summary>
		string EditKeyMapping(string currentKey)
		{
			using (ToggleKeyDlg dlgKeyMapping = new ToggleKeyDlg())
			{
			dlgKeyMapping.Joystick = this.audioEngine;
			dlgKeyMapping.KeyText = currentKey;

			if(DialogResult.OK != dlgKeyMapping.ShowDialog(this))
			{
				return currentKey;
			}
            return dlgKeyMapping.KeyText;
			}

		}

		private void chkCurTime_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtCurTime.Enabled = this.chkCurTime.Checked;
			this.btnCurTime.Enabled = this.chkCurTime.Checked;
		}

		private void btnCurTime_Click(object sender, System.EventArgs e)
		{
			this.txtCurTime.Text = this.EditKeyMapping(this.txtCurTime.Text);		
		}

		private void btnFXMappings_Click(object sender, System.EventArgs e)
		{
			// The effect hotkey list is opened by the host form. This page only forwards the
			// click.
			this.morphFormHost.method_20();		
		}

		private void btnBypass_Click(object sender, System.EventArgs e)
		{
			this.txtBypass.Text = this.EditKeyMapping(this.txtBypass.Text);
		}
		private void btnMute_Click(object sender, System.EventArgs e)
		{
			this.txtMute.Text = this.EditKeyMapping(this.txtMute.Text);
		}

		private void chkBypass_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtBypass.Enabled = this.chkBypass.Checked;
			this.btnBypass.Enabled = this.chkBypass.Checked;			
		}

		private void chkMute_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtMute.Enabled = this.chkMute.Checked;
			this.btnMute.Enabled = this.chkMute.Checked;
		}

		private void btnVoiceMappings_Click(object sender, System.EventArgs e)
		{
			// The voice hotkey list is likewise opened by the host form.
			this.morphFormHost.method_21();
		}
	}
}
