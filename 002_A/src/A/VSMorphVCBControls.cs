/*
 * Implements three Windows Forms classes: a hot-key preferences page, a name prompt dialog and a
 * voice pack list page. HotKeyPage copies values from the AppPreferences singleton into its
 * controls in LoadSettings. After each edit, UpdateModified compares the controls with those
 * stored values to enable Apply and Reset, and ApplySettings writes the controls back through YY.
 * NamePromptDialog exposes the typed text through MY and closes with OK only when that text is
 * non-empty. VoicePacksPage builds one tile per entry of an embedded XML resource, enables tiles
 * whose product ID matches a loaded plugin, and downloads, opens or uninstalls a pack from a click
 * or its context menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Xml;
using ZalriDor.VoiceMorph ;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;

namespace A
{
	/// <summary>
	/// Preferences control.
	/// </summary>
	public partial class HotKeyPage : System.Windows.Forms.UserControl, IPage
	{
		/// <summary>
		/// Passed to the key capture dialog as its KeyboardHook; its SY flag decides whether
		/// applying or resetting raises the EventHub notification.
		/// </summary>
		JY owner ;
		/// <summary>
		/// Receives HY from the OK button and EY from the Close button.
		/// </summary>
		MainForm host ;
		/// <summary>
		/// True while any control differs from the stored preference; Reset and the Validating
		/// auto-apply act only when it is set.
		/// </summary>
		bool modified = false ;
		/// <summary>
		/// Cleared when the page is hidden, so the next time it is shown LoadSettings runs again
		/// and picks up preferences changed elsewhere.
		/// </summary>
		bool loaded = false ;

		/// <summary>
		/// Starts true so that change events raised before LoadSettings completes never reach the
		/// comparison in UpdateModified.
		/// </summary>
		private bool updating = true ; // do not fire events when set

	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label titleLabel;
		private FlatButton talkKeyButton;
		private System.Windows.Forms.TextBox talkKeyTextBox;
		private System.Windows.Forms.CheckBox talkKeyCheckBox;
		private System.Windows.Forms.CheckBox pttSoundCheckBox;
		private System.Windows.Forms.ComboBox pttSoundComboBox;
		private FlatButton defaultsButton;
		private FlatButton resetButton;
		private FlatButton applyButton;
		private System.Windows.Forms.CheckBox pttSoundOptionCheckBox;
		private System.Windows.Forms.Label pttSoundOptionLabel;
		private System.Windows.Forms.Label pttSoundLabel;
		private System.Windows.Forms.Panel mainPanel;
		private FlatButton okButton;
		private FlatButton closeButton;
		private System.Windows.Forms.Label headerLabel;
		private FlatButton listenKeyButton;
		private System.Windows.Forms.TextBox listenKeyTextBox;
		private System.Windows.Forms.CheckBox listenKeyCheckBox;
		private System.Windows.Forms.CheckBox directInputCheckBox;
		private FlatButton muteKeyButton;
		private System.Windows.Forms.TextBox muteKeyTextBox;
		private System.Windows.Forms.CheckBox muteKeyCheckBox;
		private FlatButton bypassKeyButton;
		private System.Windows.Forms.TextBox bypassKeyTextBox;
		private System.Windows.Forms.CheckBox bypassKeyCheckBox;
		private FlatButton timeKeyButton;
		private System.Windows.Forms.TextBox timeKeyTextBox;
		private System.Windows.Forms.CheckBox timeKeyCheckBox;
		private System.Windows.Forms.CheckBox use24HourCheckBox;
		private System.Windows.Forms.CheckBox presetSwitchAudioCheckBox;
		private System.Windows.Forms.Label use24HourLabel;

		/// <summary>
		/// LoadSettings runs last, so the controls show the current preferences and loaded is
		/// already true before the first VisibleChanged event.
		/// </summary>
		public HotKeyPage(JY ownerForm, MainForm hostDialog)
		{
			//
			// Required for designer support
			//
			this.KY() ;

			owner = ownerForm ;
			host = hostDialog ;
			LoadSettings() ;
		} 

	
		/// <summary>
		/// Writes every control to the preferences and always returns true. Each key's On flag is
		/// stored true only when its box is checked and its text is non-empty: a checked talk key
		/// with empty text stores TalkKeyOn false and TalkKeyValue as an empty string.
		/// </summary>
		public bool YY()
		{
			AppPreferences prefs = AppPreferences.Instance ;
		
			prefs.TalkKeyOn = (talkKeyCheckBox.Checked && (talkKeyTextBox.Text.Length > 0)) ;
			prefs.TalkKeyValue = talkKeyTextBox.Text ;

			prefs.BypassKeyOn = (bypassKeyCheckBox.Checked && (bypassKeyTextBox.Text.Length > 0)) ;
			prefs.BypassKeyValue = bypassKeyTextBox.Text ;

			prefs.MuteKeyOn = (muteKeyCheckBox.Checked && (muteKeyTextBox.Text.Length > 0)) ;
			prefs.MuteKeyValue = muteKeyTextBox.Text ;

			prefs.KMCCurTimeOn = (timeKeyCheckBox.Checked && (timeKeyTextBox.Text.Length > 0)) ;
			prefs.KMCCurTimeValue = timeKeyTextBox.Text ;
			prefs.Use24HourClock = use24HourCheckBox.Checked ;
	
			prefs.KMListenOn = (listenKeyCheckBox.Checked && (listenKeyTextBox.Text.Length > 0)) ;
			prefs.KMListenValue = listenKeyTextBox.Text ;

			// The checkbox is the inverse of the stored flag: checked means NoDirectInput is
			// false.
			prefs.NoDirectInput = !directInputCheckBox.Checked ;

			prefs.PTTSoundOn = pttSoundCheckBox.Checked ;
			// With no loaded sounds in the list, the stored sound ID is left unchanged.
			if (pttSoundComboBox.Items.Count > 0)
			{
				prefs.PTTSoundID = ((SoundEffect) pttSoundComboBox.SelectedItem).Id ;
			}
			prefs.PTTSoundEcho = pttSoundOptionCheckBox.Checked ;
			prefs.PresetSwitchAudio = presetSwitchAudioCheckBox.Checked ; 
			return true ;
		}


		/// <summary>
		/// Setting updating first means the CheckedChanged handlers fired by the assignments below
		/// still adjust Enabled and colours, but UpdateModified ignores them.
		/// </summary>
		private void LoadSettings()
		{
			updating = true ;
			modified = false ;

         talkKeyCheckBox.Checked = AppPreferences.Instance.TalkKeyOn;
         talkKeyTextBox.Text = AppPreferences.Instance.TalkKeyValue;
			talkKeyButton.Enabled = talkKeyCheckBox.Checked ;
			talkKeyTextBox.Enabled = talkKeyCheckBox.Checked ;
	
			bypassKeyCheckBox.Checked = AppPreferences.Instance.BypassKeyOn;
			bypassKeyTextBox.Text = AppPreferences.Instance.BypassKeyValue ;
			bypassKeyButton.Enabled = bypassKeyCheckBox.Checked ;
			bypassKeyTextBox.Enabled = bypassKeyCheckBox.Checked ;

			muteKeyCheckBox.Checked = AppPreferences.Instance.MuteKeyOn;
			muteKeyTextBox.Text = AppPreferences.Instance.MuteKeyValue ;
			muteKeyButton.Enabled = muteKeyCheckBox.Checked ;
			muteKeyTextBox.Enabled = muteKeyCheckBox.Checked ;

			timeKeyCheckBox.Checked = AppPreferences.Instance.KMCCurTimeOn;
			timeKeyTextBox.Text = AppPreferences.Instance.KMCCurTimeValue ;
			timeKeyButton.Enabled = timeKeyCheckBox.Checked ;
			timeKeyTextBox.Enabled = timeKeyCheckBox.Checked ;
			use24HourCheckBox.Checked = AppPreferences.Instance.Use24HourClock;
			use24HourCheckBox.Enabled = timeKeyCheckBox.Checked ;
			// Labels are white when their control is enabled and gray when it is disabled; the
			// same rule is used for every label on this page.
			use24HourLabel.ForeColor = use24HourCheckBox.Enabled ? Color.White : Color.Gray ;

			listenKeyCheckBox.Checked = AppPreferences.Instance.KMListenOn;
			listenKeyTextBox.Text = AppPreferences.Instance.KMListenValue ;
			listenKeyButton.Enabled = listenKeyCheckBox.Checked ;
			listenKeyTextBox.Enabled = listenKeyCheckBox.Checked ;

			directInputCheckBox.Checked = !AppPreferences.Instance.NoDirectInput ;

         // The list must be filled before the stored sound ID is matched against its items further
         // down.
         this.FillSoundList(pttSoundComboBox);
			
			pttSoundCheckBox.Checked = AppPreferences.Instance.PTTSoundOn;


			pttSoundOptionCheckBox.Checked = AppPreferences.Instance.PTTSoundEcho;
			pttSoundComboBox.Enabled = pttSoundCheckBox.Checked ;
			pttSoundCheckBox.Enabled = talkKeyCheckBox.Checked ;
			pttSoundLabel.ForeColor = pttSoundCheckBox.Enabled ? Color.White : Color.Gray ;
			// This later assignment replaces the one made from the sound checkbox, so after
			// loading, the combo's enabled state follows the talk key checkbox.
			pttSoundComboBox.Enabled = talkKeyCheckBox.Checked ;

			// The echo option needs both the talk key and the sound turned on.
			pttSoundOptionCheckBox.Enabled = (talkKeyCheckBox.Checked && pttSoundCheckBox.Checked) ;
			pttSoundOptionLabel.ForeColor = pttSoundOptionCheckBox.Enabled ? Color.White : Color.Gray ;

			// Index 0 is the fallback; the loop moves the selection to the item whose Id equals
			// the stored ID. For example, a stored ID absent from the list leaves the first sound
			// selected.
			if (pttSoundComboBox.Items.Count > 0)
			{
				pttSoundComboBox.SelectedIndex = 0 ;
				for (int i = 0; i < pttSoundComboBox.Items.Count; i++)
				{
					if (((SoundEffect) pttSoundComboBox.Items[i]).Id == AppPreferences.Instance.PTTSoundID)
					{
						pttSoundComboBox.SelectedIndex = i ;
						break ;
					}
				} 
			}

			presetSwitchAudioCheckBox.Checked = AppPreferences.Instance.PresetSwitchAudio ;

         // The controls now equal the stored values, so nothing is pending.
         applyButton.Enabled = false;
         resetButton.Enabled = false;
			// The flags are set only at the end, so edits made after this point are tracked.
			loaded = true ;
			updating = false ;
        
		}


		/// <summary>
		/// Fills the sound list with the loaded sounds.
		/// </summary>
		private void FillSoundList(System.Windows.Forms.ComboBox list)
		{
			// Clears the list first so repeated loads never duplicate entries; only effects whose
			// Loaded flag is set are offered.
			pttSoundComboBox.Items.Clear() ;
			foreach (SoundEffect sound in SfxManager.Instance.GetBasicEffects())
			{
				if (sound.Loaded)
				{
					pttSoundComboBox.Items.Add(sound) ;
				}
			}
		}




	
		/// <summary>
		/// Validates the setting, updates the Apply button state.
		/// </summary>
		private void UpdateModified()
		{
			// ORs one comparison per setting, so any single difference enables Apply and Reset,
			// and undoing every edit by hand disables them again. Nothing happens while updating
			// is set.
			if (!updating)
			{
	
				modified = !(AppPreferences.Instance.TalkKeyOn == talkKeyCheckBox.Checked);
            modified = modified || AppPreferences.Instance.TalkKeyValue != talkKeyTextBox.Text;
	
				modified = modified || (AppPreferences.Instance.BypassKeyOn != bypassKeyCheckBox.Checked);
				modified = modified || AppPreferences.Instance.BypassKeyValue != bypassKeyTextBox.Text ;
	
				modified = modified || (AppPreferences.Instance.MuteKeyOn != muteKeyCheckBox.Checked);
				modified = modified || AppPreferences.Instance.MuteKeyValue != muteKeyTextBox.Text ;
	
				modified = modified || (AppPreferences.Instance.KMCCurTimeOn != timeKeyCheckBox.Checked);
				modified = modified || AppPreferences.Instance.KMCCurTimeValue != timeKeyTextBox.Text ;
				modified = modified || AppPreferences.Instance.Use24HourClock != use24HourCheckBox.Checked;
	
				modified = modified || (AppPreferences.Instance.KMListenOn != listenKeyCheckBox.Checked);
				modified = modified || AppPreferences.Instance.KMListenValue != listenKeyTextBox.Text ;

				// The stored flag is the inverse of the checkbox, so the checkbox value is negated
				// before comparing.
				modified = modified || AppPreferences.Instance.NoDirectInput != !directInputCheckBox.Checked ;

				modified = modified || AppPreferences.Instance.PTTSoundOn != pttSoundCheckBox.Checked ;

				// The sound ID is compared only when the list has items, matching how YY writes
				// it.
				if (pttSoundComboBox.Items.Count > 0)
				{
					modified = modified || AppPreferences.Instance.PTTSoundID != ((SoundEffect) pttSoundComboBox.SelectedItem).Id ;
				}
				modified = modified || AppPreferences.Instance.PTTSoundEcho != pttSoundOptionCheckBox.Checked ;
				modified = modified || AppPreferences.Instance.PresetSwitchAudio != presetSwitchAudioCheckBox.Checked ;

				applyButton.Enabled = modified ;
				resetButton.Enabled = modified ;
			}	
		}


		/// <summary>
		/// Writes the controls through YY, notifies through EventHub when an owner is present and
		/// its SY flag is set, then marks the page clean.
		/// </summary>
		private void ApplySettings()
		{
         YY() ;
         if ((owner != null) && owner.SY)
         {
            EventHub.Instance.RaiseIL();
         }

			modified = false ; 
			applyButton.Enabled = false ;
			resetButton.Enabled = false ;
		}



		#region Event Handlers


		/// <summary>
		/// The push-to-talk sound controls depend on the talk key, so turning it off disables and
		/// grays them together with the key's own text box and button.
		/// </summary>
		private void talkKeyCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			talkKeyTextBox.Enabled = talkKeyCheckBox.Checked ;
			talkKeyButton.Enabled = talkKeyCheckBox.Checked ;
			pttSoundCheckBox.Enabled = talkKeyCheckBox.Checked ;
			pttSoundLabel.ForeColor = pttSoundCheckBox.Enabled ? Color.White : Color.Gray ;
			pttSoundComboBox.Enabled = talkKeyCheckBox.Checked ;

			pttSoundOptionCheckBox.Enabled = (talkKeyCheckBox.Checked && pttSoundCheckBox.Checked) ;
			pttSoundOptionLabel.ForeColor = pttSoundOptionCheckBox.Enabled ? Color.White : Color.Gray ;

			this.UpdateModified() ;
		}


		private void bypassKeyCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			bypassKeyTextBox.Enabled = bypassKeyCheckBox.Checked ;
			bypassKeyButton.Enabled = bypassKeyCheckBox.Checked ;
			this.UpdateModified() ;
		}


		private void muteKeyCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			muteKeyTextBox.Enabled = muteKeyCheckBox.Checked ;
			muteKeyButton.Enabled = muteKeyCheckBox.Checked ;
			this.UpdateModified() ;
		}


		/// <summary>
		/// The 24-hour option belongs to the time key and is enabled and grayed with it.
		/// </summary>
		private void timeKeyCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			timeKeyTextBox.Enabled = timeKeyCheckBox.Checked ;
			timeKeyButton.Enabled = timeKeyCheckBox.Checked ;
			use24HourCheckBox.Enabled = timeKeyCheckBox.Checked ;
			use24HourLabel.ForeColor = timeKeyCheckBox.Checked ? Color.White : Color.Gray ;
			this.UpdateModified() ;
		}


		/// <summary>
		/// Only affects the pending state; no other control depends on the echo option.
		/// </summary>
		private void pttSoundOptionCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateModified() ;
		}


		private void talkKeyButton_Click(object sender, System.EventArgs e)
		{
			// EditHotKey returns the old text when the dialog is cancelled, in which case
			// UpdateModified finds no new difference.
			talkKeyTextBox.Text = EditHotKey(talkKeyTextBox.Text) ;
			this.UpdateModified() ;
		}

		private void bypassKeyButton_Click(object sender, System.EventArgs e)
		{
			bypassKeyTextBox.Text = EditHotKey(bypassKeyTextBox.Text) ;
			this.UpdateModified() ;
		}


		private void muteKeyButton_Click(object sender, System.EventArgs e)
		{
			muteKeyTextBox.Text = EditHotKey(muteKeyTextBox.Text) ;
			this.UpdateModified() ;
		}


		private void timeKeyButton_Click(object sender, System.EventArgs e)
		{
			timeKeyTextBox.Text = EditHotKey(timeKeyTextBox.Text) ;
			this.UpdateModified() ;
		}


		/// <summary>
		/// Opens the key capture dialog with the current text as its starting key and the unsaved
		/// DirectInput checkbox state. Returns the captured key only on OK, otherwise the key
		/// passed in, and disposes the dialog in both cases.
		/// </summary>
		private string EditHotKey(string key)
		{
			MorphVOXPro.KeyCaptureDialog jt = new MorphVOXPro.KeyCaptureDialog() ;
         jt.NoDirectInput = !directInputCheckBox.Checked;
			jt.KeyboardHook = owner ;
			jt.MappedKey = key ;
			if (jt.ShowDialog(this) == DialogResult.OK)
			{
				key = jt.MappedKey ;
			}
			jt.Dispose() ;
			return key ;
		}


		private void okButton_Click(object sender, System.EventArgs e)
		{
			host.HY() ;
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			host.EY() ;
		}


		/// <summary>
		/// UpdateModified reads only Checked and Text, so calling it before enabling the controls
		/// gives the same result as calling it after.
		/// </summary>
		private void listenKeyCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateModified() ;
			listenKeyTextBox.Enabled = listenKeyCheckBox.Checked ;
			listenKeyButton.Enabled = listenKeyCheckBox.Checked ;
		}


		private void listenKeyButton_Click(object sender, System.EventArgs e)
		{
			listenKeyTextBox.Text = EditHotKey(listenKeyTextBox.Text) ;
			this.UpdateModified() ;
		}


		/// <summary>
		/// The sound combo follows the sound checkbox here, and the echo option again needs both
		/// the sound and the talk key.
		/// </summary>
		private void pttSoundCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateModified() ;
			pttSoundComboBox.Enabled = pttSoundCheckBox.Checked ;

			pttSoundOptionCheckBox.Enabled = (talkKeyCheckBox.Checked && pttSoundCheckBox.Checked) ;
			pttSoundOptionLabel.ForeColor = pttSoundOptionCheckBox.Enabled ? Color.White : Color.Gray ;
		}


		private void pttSoundComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.UpdateModified() ;
		}


		/// <summary>
		/// After a Yes answer, removes each listed preference entry and reloads, so the controls
		/// show whatever AppPreferences returns for the removed keys. The removals go straight to
		/// the stored preferences, so Apply and Reset stay disabled afterwards.
		/// </summary>
		private void defaultsButton_Click(object sender, System.EventArgs e)
		{
			if (DialogResult.Yes == MessageBoxForm.UN(this,
				MorphVOXPro.MyResources.DEFAULT_PREFS, MorphVOXPro.MyResources.DEFAULT_PREFS_TITLE, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
			{
				AppPreferences.Instance.Remove(PrefKey.TalkKeyOn) ;
				AppPreferences.Instance.Remove(PrefKey.TalkKeyValue) ;
				AppPreferences.Instance.Remove(PrefKey.BypassKeyOn) ;
				AppPreferences.Instance.Remove(PrefKey.BypassKeyValue) ;
				AppPreferences.Instance.Remove(PrefKey.MuteKeyOn) ;
				AppPreferences.Instance.Remove(PrefKey.MuteKeyValue) ;
				AppPreferences.Instance.Remove(PrefKey.KMCCurTimeOn) ;
				AppPreferences.Instance.Remove(PrefKey.KMCCurTimeValue) ;
				AppPreferences.Instance.Remove(PrefKey.KMListenOn) ;
				AppPreferences.Instance.Remove(PrefKey.KMListenValue) ;
				AppPreferences.Instance.Remove(PrefKey.NoDirectInput) ;
				AppPreferences.Instance.Remove(PrefKey.PTTSoundOn) ;
				AppPreferences.Instance.Remove(PrefKey.PTTSoundID) ;
				AppPreferences.Instance.Remove(PrefKey.Use24HourClock) ;
				AppPreferences.Instance.Remove(PrefKey.PresetSwitchAudio) ;
				LoadSettings() ;
			}
		}


		/// <summary>
		/// Discards unsaved edits by reloading the stored values, then raises the same notification
		/// as applying does so listeners see the restored state.
		/// </summary>
		private void resetButton_Click(object sender, System.EventArgs e)
		{
			if (modified)
			{
				LoadSettings() ;
				if ((owner != null)&& owner.SY)
				{
					EventHub.Instance.RaiseIL() ;
				}

				modified = false ; 
				applyButton.Enabled = false ;
				resetButton.Enabled = false ;
			}
		}


		private void applyButton_Click (object sender, System.EventArgs e)
		{
			ApplySettings() ;
		}


		/// <summary>
		/// Reloads when the page becomes visible only if it was hidden since the last load; the
		/// first display after construction skips this because the constructor already loaded.
		/// </summary>
		private void PrefsControl_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible)
			{
				if (!loaded)
				{
					LoadSettings() ;
				}
			}
			else
			{
				loaded = false ;
			}
		}


		/// <summary>
		/// Pending edits are applied automatically when the page loses focus while it is visible,
		/// without pressing Apply.
		/// </summary>
		private void PrefsControl_Validating(object sender, CancelEventArgs e)
		{
			if (modified)
			{
				if (this.Visible)
				{
					ApplySettings() ;
				}
			}
		}

		/// <summary>
		/// Empty; calling it has no effect on this page.
		/// </summary>
		public void MY()
		{
		}


		private void use24HourCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateModified() ;
		}


		private void directInputCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateModified() ;
		}


		private void presetSwitchAudioCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateModified() ;
		}
		#endregion
	
		#region Component Designer generated code

		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container's components only when disposing from code, then
			// lets the base class finish.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#endregion
	}

	/// <summary>
	/// This dialog asks the user for a name.
	/// </summary>
	public partial class NamePromptDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label promptLabel;
		private RoundedPanel namePanel;
		private FlatButton cancelButton;
		private FlatButton okButton;
		private RoundedPanel framePanel;

		public NamePromptDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent() ;

			// Clips the form to the region returned by CreateRoundRectRgn, sized one pixel past the form's width
			// and height.
			IntPtr roundRegion = CreateRoundRectRgn(0, 0, 
				Width + 1, Height + 1,
				framePanel.BorderRadius + 5, framePanel.BorderRadius + 5) ;
			// The form's outline follows the rounded rectangle, sized from the frame panel's
			// corner radius plus five.
			this.Region = System.Drawing.Region.FromHrgn(roundRegion) ;
			this.Region.ReleaseHrgn(roundRegion) ;

			// Gray marks OK as unavailable until the text becomes non-empty. This is colour only:
			// the button stays clickable, and okButton_Click enforces the rule.
			ShowOkDisabled() ;
			// Transparency is enabled so the area outside the rounded frame does not paint a solid
			// background.
			this.AllowTransparency = true;
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;

		}

		/// <summary>
		/// The text typed by the user; callers read it after ShowDialog returns OK, which happens
		/// only for non-empty text.
		/// </summary>
		public string MY
		{
			get { return nameTextBox.Text ; }
		}


		/// <summary>
		/// Keeps the OK colour in step with whether the box is empty.
		/// </summary>
		private void nameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			if (nameTextBox.Text != String.Empty)
			{
				ShowOkEnabled() ;				
			}
			else
			{
				ShowOkDisabled() ;
			}
		}


		private void ShowOkEnabled()
		{
			okButton.ForeColor = Color.Green ;
		}


		private void ShowOkDisabled()
		{
			okButton.ForeColor = Color.Gray ;
		}


		/// <summary>
		/// An empty name leaves the dialog open. Enter also reaches this handler, because okButton
		/// is the form's AcceptButton.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (nameTextBox.Text != string.Empty)
			{
				this.DialogResult = DialogResult.OK ;
				this.Close() ;
			}
		}


		/// <summary>
		/// cancelButton's DialogResult is Cancel, so closing here returns Cancel to the caller.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close() ;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container's components only when disposing from code, then
			// lets the base class finish.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NamePromptDialog));
			this.cancelButton = new FlatButton();
			this.okButton = new FlatButton();
			this.namePanel = new RoundedPanel();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.promptLabel = new System.Windows.Forms.Label();
			this.framePanel = new RoundedPanel();
			this.namePanel.SuspendLayout();
			this.framePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.cancelButton.BorderRoundSize = 3;
			this.cancelButton.BorderThickness = 2;
			this.cancelButton.CheckBoxMode = false;
			this.cancelButton.Checked = false;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.ForeColor = System.Drawing.Color.Silver;
			this.cancelButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.PrimaryImage = null;
			this.cancelButton.SecondaryImage = null;
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.okButton.BorderRoundSize = 3;
			this.okButton.BorderThickness = 2;
			this.okButton.CheckBoxMode = false;
			this.okButton.Checked = false;
			this.okButton.ForeColor = System.Drawing.Color.Silver;
			this.okButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.okButton.Name = "okButton";
			this.okButton.PrimaryImage = null;
			this.okButton.SecondaryImage = null;
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.namePanel, "panel1");
			this.namePanel.FillColor = System.Drawing.Color.FromArgb(((byte)(40)), ((byte)(40)), ((byte)(40)));
			this.namePanel.Controls.Add(this.nameTextBox);
			this.namePanel.BorderRadius = 4;
			this.namePanel.BorderColor = System.Drawing.Color.FromArgb(((byte)(60)), ((byte)(60)), ((byte)(60)));
			this.namePanel.Name = "panel1";
			// 
			// NameTextBox
			// 
			resources.ApplyResources(this.nameTextBox, "NameTextBox");
			this.nameTextBox.BackColor = System.Drawing.Color.FromArgb(((byte)(40)), ((byte)(40)), ((byte)(40)));
			this.nameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.nameTextBox.ForeColor = System.Drawing.Color.Silver;
			this.nameTextBox.Name = "NameTextBox";
			this.nameTextBox.TextChanged += new System.EventHandler(this.nameTextBox_TextChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.promptLabel, "label1");
			this.promptLabel.ForeColor = System.Drawing.Color.FromArgb(((byte)(224)), ((byte)(224)), ((byte)(224)));
			this.promptLabel.Name = "label1";
			// 
			// panel2
			// 
			resources.ApplyResources(this.framePanel, "panel2");
			this.framePanel.FillColor = System.Drawing.Color.Black;
			this.framePanel.Controls.Add(this.cancelButton);
			this.framePanel.Controls.Add(this.okButton);
			this.framePanel.Controls.Add(this.promptLabel);
			this.framePanel.Controls.Add(this.namePanel);
			this.framePanel.BorderRadius = 6;
			this.framePanel.BorderColor = System.Drawing.Color.FromArgb(((byte)(64)), ((byte)(64)), ((byte)(64)));
			this.framePanel.Name = "panel2";
			// 
			// NameDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((byte)(30)), ((byte)(30)), ((byte)(30)));
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.framePanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "NameDialog";
			this.ShowInTaskbar = false;
			this.namePanel.ResumeLayout(false);
			this.namePanel.PerformLayout();
			this.framePanel.ResumeLayout(false);
			this.framePanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Lists the voice packs and lets the user download, select or delete them.
	/// </summary>
	public partial class VoicePacksPage : System.Windows.Forms.UserControl, IPage
	{
		JY owner;
		/// <summary>
		/// Tile last right-clicked; the context menu handlers act on it.
		/// </summary>
		TileNode selectedItem ;

		private System.ComponentModel.IContainer components ;
		private System.Windows.Forms.Label titleLabel ;
		private TileView packList;
		private System.Windows.Forms.ContextMenuStrip itemMenu;
		private System.Windows.Forms.ToolStripMenuItem selectMenuItem;
		private System.Windows.Forms.ToolStripSeparator menuSeparator;
		private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
		private System.Windows.Forms.Label infoLabel;

		public VoicePacksPage(JY ownerForm)
		{
			//
			// Required for Windows Form Designer support
			//
			this.SY() ;

			owner = ownerForm ;
		}

		/// <summary>
		/// Builds the list when the page loads, then lets the tile view adjust to its size.
		/// </summary>
		private void PackView_Load(object sender, System.EventArgs e)
		{
			MY() ;
			packList.ResizeUpdate() ;
		}

		/// <summary>
		/// Rebuilds the tiles, then recalculates the view width and repaints. Called on load and
		/// after a download or delete, so the tiles reflect the current plugin set.
		/// </summary>
		public void MY()
		{
			LoadPacks() ;
			
			packList.RecalcMaxWidth() ;
			packList.Refresh() ;
		}


		/// <summary>
		/// Replaces all tiles with one per entry in the embedded XML, walking two fixed levels of
		/// nodes before the entries. The three numeric fields go through int.Parse and throw on
		/// missing or non-numeric text; a missing required child node throws too, while the board
		/// node is optional.
		/// </summary>
		private void LoadPacks()
		{
			packList.NativeItems.Clear() ;
			string names = ReadResource(SJ.MY(72514)) ;
			// A missing or empty resource leaves the list empty.
			if (!String.IsNullOrEmpty(names))
			{
				XmlDocument doc = new XmlDocument() ;
				doc.LoadXml(names) ;
		
				// Process the parsed document.
				XmlNode Node ;
				Node = doc.SelectSingleNode(SJ.MY(4702)) ;
				if (Node != null)
				{
					Node = Node.SelectSingleNode(SJ.MY(4719)) ;
					if (Node != null)
					{
						foreach (XmlNode nd in Node.SelectNodes(SJ.MY(4736)))
						{
							int ID = int.Parse(nd.SelectSingleNode(SJ.MY(4745)).InnerText) ;							
							string mn = nd.SelectSingleNode(SJ.MY(4758)).InnerText ;
							int ne = int.Parse(nd.SelectSingleNode(SJ.MY(4767)).InnerText) ;
							string pn = nd.SelectSingleNode(SJ.MY(4782)).InnerText ;
							int tu = int.Parse(nd.SelectSingleNode(SJ.MY(4805)).InnerText) ;
							string cr = nd.SelectSingleNode(SJ.MY(4820)).InnerText ;
							string dm = nd.SelectSingleNode(SJ.MY(72545)).InnerText ;
							string brd = string.Empty ;
							XmlNode boardNode = nd.SelectSingleNode(SJ.MY(72556));
							if (boardNode != null) brd = boardNode.InnerText ;

							// Picks the localized name from the first child whose language
							// attribute shares its first two characters with the current culture,
							// for example an attribute of "de-AT" with a culture of "de-DE". An
							// attribute shorter than two characters throws.
							foreach (XmlNode s in nd.SelectNodes(SJ.MY(4835)))
							{
								string lg = s.Attributes[SJ.MY(4876)].Value ;
								string pn_s = s.InnerText ;
								if (lg.Substring(0, 2) == AppPreferences.Instance.CultureName.Substring(0, 2))
								{
									mn = pn_s ;
									break ;
								}
							}
							foreach (XmlNode s in nd.SelectNodes(SJ.MY(4885)))
							{
								string lg = s.Attributes[SJ.MY(4876)].Value ;
								string cr_s = s.InnerText ;
								if (lg.Substring(0, 2) == AppPreferences.Instance.CultureName.Substring(0, 2))
								{
									break ;
								}
							}

							// The tag carries the product ID and download location that SelectPack
							// and the delete command read later.
							ProductDownloadInfo extra = new ProductDownloadInfo() ;
							extra.ProductID = ID ;
							extra.DLURL = dm ;

							TileNode item = new TileNode() ;
							item.Loaded = true ;
							item.Name = mn ;
							item.Expanded = true;
							item.DisplayName = mn ;
							item.Tag = extra ;
							// Every tile starts disabled. The loop below enables it when a loaded
							// plugin reports the same product ID, puts the plugin's menu name into
							// Name (DisplayName keeps the localized name) and records the plugin's
							// file path.
							item.Disabled = true ;
							item.BoardImage = LoadBoardImage(brd) ;
							foreach (PluginDescriptor au in PluginManager.Instance.Plugins)
							{
								if (au.Plugin.GetProductID() == ID)
								{
									item.Name = au.Plugin.GetMenuName() ;
									item.Disabled = false ;
									extra.FileName = au.FilePath ;
								}
							}
							packList.NativeItems.Add(item) ;
						}
					}
				}
			}
		}


		/// <summary>
		/// Locations starting with one fixed prefix are downloaded with WebClient; anything else is
		/// read from an embedded resource under another fixed prefix. Any exception, or a missing
		/// resource, yields null, and the tile then has no image.
		/// </summary>
		private Image LoadBoardImage(string location)
		{
			Image img = null ;

			try
			{
				if (location.StartsWith(SJ.MY(72565)))
				{
					WebClient client = new WebClient() ;
					img = Image.FromStream(new MemoryStream(client.DownloadData(location))) ;
				}
				else
				{
					Stream res_stream = Assembly.GetEntryAssembly().GetManifestResourceStream(
						SJ.MY(72574) + location) ;
					if (res_stream != null)
					{
						img = Image.FromStream(res_stream) ;
						res_stream.Close() ;
					}
				}
			}
			catch
			{}

			return img ;
		}


		/// <summary>
		/// Returns an empty string when no embedded resource has that name.
		/// </summary>
		private string ReadResource(string name)
		{
			string text = string.Empty ;

			Stream res_names = Assembly.GetEntryAssembly().GetManifestResourceStream(
				SJ.MY(72574) + name) ;
			if (res_names != null)
			{
				StreamReader reader = new StreamReader(res_names) ;
				text = reader.ReadToEnd() ;
				res_names.Close() ;
			}

			return text ;
		}


		/// <summary>
		/// Activating a tile does the same as the Select menu command and always reports the
		/// activation as handled.
		/// </summary>
		private bool packList_ItemActivated(object sender, TileNode item, bool state)
		{
			SelectPack(item) ;
			return true ;
		}


		/// <summary>
		/// A disabled tile is a pack with no matching plugin. After the user confirms, it is
		/// downloaded with a progress dialog, and on success the plugins are reloaded, the list is
		/// rebuilt, the event is raised and the plugin UI is opened. An enabled tile opens its
		/// plugin UI directly by Name.
		/// </summary>
		private void SelectPack(TileNode item)
		{
			if (item.Disabled)
			{
				VoicePackDownloadDialog dialog = new VoicePackDownloadDialog() ;
				dialog.Item = item;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					ProductDownloadInfo xtra = item.Tag as ProductDownloadInfo;
					VoicePackDownloadTask dwn = new VoicePackDownloadTask() ;
					dwn.ProductID = xtra.ProductID ;
					dwn.DLLURL = xtra.DLURL ;

					// The watcher flag is set for the whole download and cleared afterwards
					// whether or not the progress dialog ends with OK.
					PluginManager.Instance.IgnoreWatcher = true ;
					ProgressDialog progress = new ProgressDialog(MorphVOXPro.MyResources.DOWNLOAD_PACK_PROGRESS_TITLE,
						MorphVOXPro.MyResources.DOWNLOADING_PACK, true, dwn) ;
					progress.StartPosition = FormStartPosition.CenterParent ;
					if (DialogResult.OK == progress.ShowDialog(this))
					{
						PluginManager.Instance.ReloadPlugins() ;
						MY() ;
                  EventHub.Instance.RaiseFH(this, item.Name);
                  PluginManager.Instance.ShowPluginUI(this.ParentForm, item.Name);
					}
					PluginManager.Instance.IgnoreWatcher = false ;
					return ;
				}				
			}
			else
			{
				// selection made
				PluginManager.Instance.ShowPluginUI(this.ParentForm, item.Name);
			}
		}


		/// <summary>
		/// Every tile may be selected.
		/// </summary>
		private bool packList_ItemSelecting(object sender, TileNode item, bool state)
		{
			return true ;
		}


		private void packList_ItemRightClick(object sender, TileNode item, Point location)
		{
			selectedItem = item ;
			// Only pack items carry a ProductDownloadInfo tag. Right-clicks on other items show no menu.
			if (item.Tag is ProductDownloadInfo)
			{
				// The menu entries at positions 1 and 2 are shown only for enabled tiles, whose
				// plugin is loaded.
				itemMenu.Items[1].Visible = (!item.Disabled);
				itemMenu.Items[2].Visible = (!item.Disabled) ;

				itemMenu.Show( packList, location) ;
			}
		}


		private void selectMenuItem_Click(object sender, System.EventArgs e)
		{
			SelectPack(selectedItem) ;
		}


		/// <summary>
		/// Asks for confirmation using the tile's display name, uninstalls with the stored product
		/// ID and file path, then reloads the plugins and rebuilds the list so the tile goes back
		/// to disabled.
		/// </summary>
		private void deleteMenuItem_Click(object sender, System.EventArgs e)
		{
			if (selectedItem.Tag is ProductDownloadInfo)
			{
				string pn = string.Format(MorphVOXPro.MyResources.DELETE_PLUGIN, selectedItem.DisplayName) ;
				if (DialogResult.Yes == MessageBoxForm.UN(this, 
					pn, MorphVOXPro.MyResources.DELETE_PLUGIN_TITLE, 
					MessageBoxButtons.YesNo))
				{
					ProductDownloadInfo extra = selectedItem.Tag as ProductDownloadInfo;

					ProductInstaller.UN(UninstallKind.UN, extra.ProductID, selectedItem.DisplayName, extra.FileName) ;
					PluginManager.Instance.ReloadPlugins() ;
					MY() ;
               EventHub.Instance.RaiseAH(null);
				}
			}

		}



		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container's components only when disposing from code, then
			// lets the base class finish.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
	}
}
