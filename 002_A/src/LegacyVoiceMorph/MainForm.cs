/*
 * Handles the main window's menu, button, keyboard and timer events, mostly by passing each one to
 * a helper in the same partial class. Preset commands look in g_PresetManager for the PresetItem
 * named MyPreset.CurrentPresetName, then save it or report on it; they do nothing when no preset
 * has that name. The test-clip submenus are rebuilt from MyLearnSupport.Profiles each time they
 * open. The count in uv drives the remaining-time label, and one-shot timers stop themselves
 * before showing a window. Key handlers treat Space and Enter as a click.
 */
using LegacyVoiceMorph.Properties;

using ZalriDor;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Timer = System.Windows.Threading.DispatcherTimer;

namespace LegacyVoiceMorph
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only shows the themed message; it does not touch the driver itself.
		/// </summary>
		private void UnInstallDriver()
		{
			WinFormsHelper.MessageBox( this, Strings.UNINSTALL_DRIVER );
		}

		private void cEditMorphPresetInfoMenu_Click( object sender, System.EventArgs e )
		{
			EditPresetInformation frm = new EditPresetInformation( tp );

			DialogResult res = frm.ShowDialog( this );
		}

		private void cPlayTestClipMenu_Click( object sender, System.EventArgs e )
		{
			Play( true, false, false );
		}

		private void cStopTestClipMenu_Click( object sender, System.EventArgs e )
		{
			StopPlaying();
		}

		private void cLoopTestClipMenu_Click( object sender, System.EventArgs e )
		{
			Play( false, true, true );
		}

		/// <summary>
		/// Rebuilds both submenus on every open, so the items always match the current profile list
		/// and current preset name.
		/// </summary>
		private void cTestClipMenu_DropDownOpening( object sender, System.EventArgs e )
		{
			// Handlers are detached before Clear so the discarded items stop referencing this
			// form; the same handler must be re-added for each new item.
			foreach( ToolStripMenuItem item in xw.DropDownItems )
			{
				item.Click -= new EventHandler( this.LearnFromHere );
			}

			xw.DropDownItems.Clear();

			if( MyLearnSupport.Profiles != null )
				foreach( LearningProfile lp in MyLearnSupport.Profiles ) {
					ToolStripMenuItem lpTool = new ToolStripMenuItem( lp.Title );
					lpTool.ForeColor = WinFormsHelper.g_ChromeColor;
					lpTool.Click += new EventHandler( this.LearnFromHere );
					// Only xw gets a check mark, on the profile whose title equals the current
					// preset name; the items added to xx carry no check state.
					if( lp.Title == MyPreset.CurrentPresetName )
						lpTool.Checked = true;
					int index = xw.DropDownItems.Add( (ToolStripItem)lpTool );
				}

			foreach( ToolStripMenuItem item in xx.DropDownItems )
			{
				item.Click -= new EventHandler( this.CorrectFromHere );
			}
			xx.DropDownItems.Clear();

			if( MyLearnSupport.Profiles != null )
				foreach( LearningProfile lp in MyLearnSupport.Profiles ) {
					ToolStripMenuItem lpTool = new ToolStripMenuItem( lp.Title );
					lpTool.ForeColor = WinFormsHelper.g_ChromeColor;
					lpTool.Click += new EventHandler( this.CorrectFromHere );
					xx.DropDownItems.Add( (ToolStripItem)lpTool );
				}
		}

		/// <summary>
		/// Saves only if the dialog reports Success and a preset with the current name exists; the
		/// dialog result itself is not consulted.
		/// </summary>
		private void cNewPresetMenu_Click( object sender, System.EventArgs e )
		{
			NewPresetForm frm = new NewPresetForm();
			DialogResult dres = frm.ShowDialog( this );

			if( frm.Success ) {
				PresetItem p = g_PresetManager.FindPresetByName( MyPreset.CurrentPresetName );
				if( p != null )
					MyPreset.SavePreset( p );
			}
		}

		private void cEditMorphMenu_Click( object sender, System.EventArgs e )
		{
			MorphSettings frm = new MorphSettings();
			frm.ShowDialog( this );
		}

		private void cSaveAsPresetMenu_Click( object sender, System.EventArgs e )
		{
			// A null template is passed to SavePresetAs; the returned id is not used here.
			Guid guidSaved = SavePresetAs( (PresetTemplate)null );
		}

		private void cRefreshPresetsMenu_Click( object sender, System.EventArgs e )
		{
			RefreshPresetList();
		}

		private void cSavePresetMenu_Click( object sender, System.EventArgs e )
		{
			PresetItem p = g_PresetManager.FindPresetByName( MyPreset.CurrentPresetName );
			if( p != null )
				MyPreset.SavePreset( p );
		}

		private void cImportPresetMenu_Click( object sender, System.EventArgs e )
		{
			ImportPreset();
		}

		/// <summary>
		/// Writes a text report of the current preset's learning profile to the file chosen in zu;
		/// cancelling the dialog or having no matching preset writes nothing.
		/// </summary>
		private void cSavePreviewPresetMenu_Click( object sender, System.EventArgs e )
		{
			if( DialogResult.OK == zu.ShowDialog( this ) )
			{
				PresetItem p = g_PresetManager.FindPresetByName( MyPreset.CurrentPresetName );
				if( p != null )
				{
					LearningItem li = MyLearnSupport.GetProfile( p );
					string sText = "";

					string sCRLF = Environment.NewLine;
					string sCRLFCRLF = sCRLF + sCRLF;

					sText += "Current Learnings Preset" + sCRLF;
					sText += "<pitch-info>" + sCRLFCRLF;
					sText += "Preset Name = ";
					sText += p.PresetName;
					sText += sCRLFCRLF;

					// Pitch is stored as a frequency ratio and shown as its base-2 log, e.g. ratio
					// 2.0 gives 1.0 and ratio 0.5 gives -1.0.
					float pitch = (float)Math.Log( li.Pitch, 2 );
					float finalTimbre = 0.0f;
					// Negative timbre shifts are shown as stored, while zero or positive ones are
					// doubled, e.g. 0.25 is shown as 0.5.
					if( li.TimbreShift < 0 )
					{
						finalTimbre = li.TimbreShift;
					}
					else
					{
						finalTimbre = li.TimbreShift * 2;
					}

					sText += "Semitones = ";
					// Positive values get an explicit "+" and zero gets a space; negative values
					// rely on the minus sign that the format produces.
					if( pitch > 0 )
						sText += "+";
					else if( pitch == 0 )
						sText += " ";
					sText += String.Format( " {0:f1}", pitch );
					sText += sCRLF;

					sText += "Timbral-Change = ";
					if( finalTimbre > 0 )
						sText += "+";
					else if( finalTimbre == 0 )
						sText += " ";
					sText += String.Format( " {0:f1}", finalTimbre );
					sText += sCRLF;

					// The strength is scaled to a percentage, e.g. 0.5 becomes "50%".
					sText += "Timbral-Strength= " + ( li.TimbreStrength * 100 ).ToString() + "%";
					sText += sCRLFCRLF;

					sText += "</pitch-info>" + sCRLF;
					sText += "Java-Settings-File support in preparation for Essentials Edition" + sCRLF;
					sText += "<eq-info>";
					sText += sCRLFCRLF;

					// eq is indexed by the positions in freqs, so it must hold at least as many
					// entries as GetFrequencies returns.
					int[] eq = li.EQ;
					int[] freqs = GetFrequencies();
					String ss = "12345";
					for( int i = 0; i < freqs.Length; i++ )
					{
						String s = freqs[ i ].ToString();
						// Frequencies of 1000 and above use integer division into kilohertz, so
						// 1500 prints as "1K".
						if( freqs[ i ] >= 1000 )
						{
							s = ( freqs[ i ] / 1000 ).ToString() + "K";
						}
						// Pads the label to five characters with leading characters of ss: "500"
						// gets "12" and "2K" gets "123". A label longer than five characters would
						// make Substring throw.
						sText += s + ss.Substring( 0, 5 - s.Length ) + " = ";
						if( eq[ i ] > 0 )
							sText += "+";
						else if( eq[ i ] == 0 )
							sText += " ";
						// The stored EQ integer is divided by 5 for display, e.g. 10 prints as 2.
						float val = eq[ i ] / 5.0f;
						sText += val.ToString();
						sText += sCRLF;
					}

					sText += sCRLFCRLF;
					sText += "</eq-info>" + sCRLF;
					sText += "<fx-info>" + sCRLFCRLF;

					// Each effect begins with "Effect  = ", and the newline after the switch ends
					// every entry; a type not listed prints just that prefix.
					foreach( PostEffect pe in li.PostEffects )
					{
						sText += "Effect  = ";
						switch( pe.EffectsType )
						{
							case EffectType.BASIC_LIGHT_DISTORT:

								sText += "Basic Light Distortion";
								sText += sCRLF;
								// Math.Round uses banker's rounding by default, so a scaled mix of
								// 2.5 prints as 2.
								sText += "Mix = " + Math.Round( pe.Mix * 10.0f ).ToString();
								sText += sCRLF;
								// The level is divided by 4000 before rounding, e.g. 8000 prints
								// as 2.
								sText += "Level = " + Math.Round( pe.DistortionLevel / 4000.0f ).ToString();
								sText += sCRLF;
								break;

							case EffectType.MEGA_DISTORT:

								sText += "Mega Distortion";
								sText += sCRLF;
								sText += "Mix = " + ( pe.Mix * 10.0f ).ToString();
								sText += sCRLF;
								sText += "Level = " + Math.Round( pe.DistortionLevel ).ToString();
								sText += sCRLF;
								break;

							case EffectType.BIG_LOW_BOOST:

								sText += "Big Low Boost";
								break;

							case EffectType.BIG_HIGH_BOOST:

								sText += "Big High Boost";
								break;

							case EffectType.NUCLEAR_BLAST:

								sText += "Nuclear Blast";
								break;

							case EffectType.MET_A_GONE:

								sText += "Metagone";
								break;
						}
						sText += sCRLF;

					}
					// The StreamWriter(string) constructor overwrites any existing file at that
					// path.
					StreamWriter sw = new StreamWriter( zu.FileName );
					sw.Write( sText );
					sw.Flush();
					sw.Close();
				}
			}
		}

		private void cExitMenu_Click( object sender, System.EventArgs e )
		{
			ExitApplication();
		}

		private void cResizeMenu_Click( object sender, System.EventArgs e )
		{
			ShrinkForm();
		}

		private void cExpandMenu_Click( object sender, System.EventArgs e )
		{
			ExpandForm();
		}

		private void cTSOptionMenu_Click( object sender, System.EventArgs e )
		{
			LearningTestUI();
		}

		private void cOptionsMenu_Click( object sender, System.EventArgs e )
		{
			ShowOptions();
		}

		private void OnLoadBlurbLostFocus( object sender, EventArgs e )
		{
		}

		private void OnLoadBlurbGotFocus( object sender, EventArgs e )
		{
		}

		private void OnTestSoundLabelLostFocus( object sender, EventArgs e )
		{
		}

		private void testSoundLabel_MouseEnter( object sender, System.EventArgs e )
		{
			HighlightTestSoundLink();
		}

		private void HighlightTestSoundLink()
		{
			// Clears other highlights first so that only the test-sound link appears highlighted.
			ResetHighlights();
			zx.BackColor = Color.FromArgb( 20, 20, 20 );
			zx.LinkColor = Color.FromArgb( 120, 200, 255 );
			SetStatusText( "Test sound" );
		}

		private void cRefreshStatusMenu_Click( object sender, System.EventArgs e )
		{
			UpdateTrialStatus();
		}

		private void showAboutDialogMenu_Click( object sender, System.EventArgs e )
		{
			if( UpdateChecker.CheckForLatest() == true )
			{
				yu.Visible = false;
			}
		}

		/// <summary>
		/// Marks the blurb as active with red, underlined text; HideBlurb reverses both changes.
		/// </summary>
		private void ShowBlurb( object sender, System.EventArgs e )
		{
			zz.ForeColor = Color.Red;
			// Font is immutable, so a new Font is built with the underline bit added to the
			// existing style.
			zz.Font = new System.Drawing.Font( zz.Font, zz.Font.Style | System.Drawing.FontStyle.Underline );
		}

		private void HideBlurb( object sender, System.EventArgs e )
		{
			zz.ForeColor = Color.IndianRed;
			zz.Font = new System.Drawing.Font( zz.Font, zz.Font.Style & ~System.Drawing.FontStyle.Underline );
		}

		/// <summary>
		/// Leaves the text alone while it is red (shown); otherwise it switches between IndianRed
		/// and Salmon on each hover.
		/// </summary>
		private void OnLoadBlurbMouseHover( object sender, System.EventArgs e )
		{
			if( zz.ForeColor != Color.Red )
			{
				if( zz.ForeColor == Color.IndianRed )
				{
					zz.ForeColor = Color.Salmon;
					return;
				}

				zz.ForeColor = Color.IndianRed;
			}
		}

		private void OnStatusTextClick( object sender, System.EventArgs e )
		{
			RefreshShutOffTimer();
		}

		/// <summary>
		/// Stops uw during the update and restarts it afterwards, so the next tick is counted from
		/// when the update finished.
		/// </summary>
		private void OnMinuteTimerTick( object sender, System.EventArgs e )
		{
			uw.Stop();
			UpdateTrialStatus();
			uw.Start();
		}

		/// <summary>
		/// uv holds the minutes left: -1 means not yet loaded, a positive value is decremented on
		/// each call, and zero swaps uw for a new timer.
		/// </summary>
		private void RefreshShutOffTimer()
		{
			int days;
			int hours;
			int min;
			if( -1 == uv )
			{
				// The first call reads the minute count from the license status for this product
				// code.
				LicenseStatus status = LicenseChecker.GetStatus( ProductInfo.ProductCode );
				uv = status.MinutesLeft;
			}
			else if( uv > 0 )
			{
				uv--;
			}
			else
			{
				uw.Stop();
				// Once the count reaches zero, uw is replaced by a fresh timer that ticks hourly
				// and calls OnMinuteTimerTick.
				uw = new Timer();
				uw.Tick += new EventHandler( this.OnMinuteTimerTick );
				uw.Interval = new TimeSpan( 1, 0, 0 );
				uw.Start();
			}
			// Splits minutes into days, hours and minutes, e.g. 1500 gives 1 day, 1 hour, 0
			// minutes, and 90 gives 0, 1, 30.
			days = (int)( uv / 60.0 / 24.0 );
			hours = (int)( ( uv - days * 24 * 60 ) / 60.0 );
			min = uv - days * 24 * 60 - hours * 60;
			aaa.Text = String.Format( Strings.MAIN_TRAIL_ELAPSED, days, hours, min );
		}

		private void minuteTimer_Tick( object sender, EventArgs e )
		{
			// Stopping and disabling aac makes this a one-shot tick.
			aac.Stop();
			aac.Enabled = false;
			About.Instance.VisitMorphVOXPro( this );
		}

		private void PossibleUpdateTimer_Tick( object sender, EventArgs e )
		{
			UpgradeNotice.Instance.EnablePossibleUpgrade();
		}

		private void ReminderTimer_Tick( object sender, EventArgs e )
		{
			// Like minuteTimer_Tick, this stops and disables aaf first, so the About window is
			// shown only once.
			aaf.Stop();
			aaf.Enabled = false;
			About.Instance.ShowAbout( this, true );
		}

		private PluginHost GetPluginInterface()
		{
			return tq;
		}

		private LegacyMorphPlugin GetLegacyPluginInterface()
		{
			return un;
		}

		/// <summary>
		/// Restores the defaults, marks aab as Default and hides aah before reloading the list, so
		/// the list reflects the restored presets.
		/// </summary>
		private void cRestoreDefaultPresetsMenu_Click( object sender, System.EventArgs e )
		{
			g_PresetManager.RestoreDefaults();
			aab.Status = PresetStatus.Default;
			aah.Visible = false;
			RefreshPresetList();
		}

		private void cDriverStatusMenu_Click( object sender, System.EventArgs e )
		{
			ShowDriverStatus();
		}

		/// <summary>
		/// Keeps a single StatusDisplay: it is created only when none exists or the last one was
		/// disposed, and is otherwise brought to the front.
		/// </summary>
		private void RegisterStatusDisplay_Click( object sender, System.EventArgs e )
		{
			if( ue == null || ue.IsDisposed )
			{
				ue = new StatusDisplay();

				ue.Show( this );
			}
			else
			{
				ue.BringToFront();
			}
		}

		private void cHowItWorks_Click( object sender, System.EventArgs e )
		{
			HowItWorks();
		}

		private void OpenLogDirectory_Click( object sender, System.EventArgs e )
		{
			GoToLogDirectory();
		}

		private void OpenLogSnapshot_Click( object sender, System.EventArgs e )
		{
			GoToLogSnapshot();
		}

		/// <summary>
		/// Negates the current freeze flag held in MyPreset and passes the result to
		/// ToggleMorphing.
		/// </summary>
		private void cSetFreeze( object sender, System.EventArgs e )
		{
			ToggleMorphing( !MyPreset.LockMorphSettings );
		}

		private void cQuitMenu_Click( object sender, System.EventArgs e )
		{
			// Setting DialogResult before Close gives any modal caller an OK result.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void OnLoadBlurbMouseClick( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			HowItWorks();
		}

		/// <summary>
		/// Syncs the three check marks from MyPreset each time the menu opens, so they follow
		/// changes made elsewhere.
		/// </summary>
		private void OnContextMenuStripOpening( object sender, CancelEventArgs e )
		{
			aaq.Checked = MyPreset.LockMorphSettings;
			aar.Checked = MyPreset.LoopTestPlay;
			aas.Checked = MyPreset.MatchRouteBeingFrozen;
		}

		private void OnPresetCBSelChanged( object sender, System.EventArgs e )
		{
			// Nothing happens while tr is set.
			if( ! tr )
			{
				// Looks up the combo box by its name among the strip's own items only, since
				// searchAllChildren is false.
				ToolStripItem[] items = aan.Items.Find( "MorphPresetDropDown", false );
				if( items != null )
				{
					PresetItem p = (PresetItem)( (ToolStripComboBox)items[ 0 ] ).SelectedItem;
					if( p != null )
					{
						SelectedPresetChanged( p );
					}
				}
			}
		}

		/// <summary>
		/// Space and Enter act like a click on the log-snapshot link; the other key handlers below
		/// follow the same rule.
		/// </summary>
		private void OnLogSnapshotKeyPress( object sender, KeyPressEventArgs e )
		{
			if( e.KeyChar == ' ' || e.KeyChar == '\r' )
			{
				bool opened = GoToLogSnapshot();
			}
		}

		private void OnLogDirectoryKeyPress( object sender, KeyPressEventArgs e )
		{
			if( e.KeyChar == ' ' || e.KeyChar == '\r' )
			{
				bool opened = GoToLogDirectory();
			}
		}

		private void OnMorphCheckKeyPress( object sender, KeyPressEventArgs e )
		{
			if( e.KeyChar == ' ' || e.KeyChar == '\r' )
			{
				ToggleMorphing( !wm.Checked );
			}
		}

		private void OnLearnButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivateLearnButton();
			}
		}

		private void OnCorrectButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivateCorrectButton();
			}
		}

		private void OnPlayButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivatePlayButton();
			}
		}

		private void OnStopButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivateStopButton();
			}
		}

		private void OnLoopButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivateLoopButton();
			}
		}

		private void OnRecordButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivateRecordButton();
			}
		}

		private void OnRandomButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivateRandomButton();
			}
		}

		/// <summary>
		/// On this link the keys only highlight it, matching the mouse-enter behavior.
		/// </summary>
		private void OnTestSoundLinkPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				HighlightTestSoundLink();
			}
		}

		private void OnSaveButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivateSaveButton();
			}
		}

		private void OnResetButtonPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				ActivateResetButton();
			}
		}

		private void OnUninstallDriverPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
			{
				UnInstallDriver();
			}
		}

		private void ReinstallDriver_Click( object sender, System.EventArgs e )
		{
			// Changes nothing unless the user answers Yes.
			if( DialogResult.Yes == ThemedMessageBox.Show( this, Strings.REINSTALL_DRIVER, Strings.REINSTALL_DRIVER_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation ) )
			{
				// Order matters: routes stop before audio restarts with the reinstall result, the
				// device list is refreshed after that, and aax is then shown only if tp still
				// reports the driver needs attention.
				bool reinstalled = ReinstallAudioDriver();
				StopAudioRoutes();
				RestartAudio( reinstalled, -1 );
				RefreshDeviceList();
				aax.Visible = tp.DriverNeedsAttention;
			}
		}

		protected override void Dispose( bool disposing )
		{
			// vp is disposed only on an explicit Dispose, not during finalization; the base form
			// then releases its own resources.
			if( disposing && vp != null )
			{
				vp.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
