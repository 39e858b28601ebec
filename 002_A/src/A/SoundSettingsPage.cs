/*
 * Shows the sound preferences held in AppPreferences.Instance as a page of controls. It tracks
 * whether the controls differ from the stored values and writes them back on Apply, or when the
 * page validates while dirty. LoadSettings copies preferences into the controls with isLoading
 * set, so the guarded change handlers do nothing during the load. After that, each handler calls
 * UpdateDirtyState, which enables Apply and Revert and sets restartNeeded for settings that affect
 * the audio path. ApplyChanges stops SoundCache, writes through eea and calls RestartAudio only
 * when restartNeeded is set. Some handlers also push a value live through EventHub, or write one
 * preference at once and restart, before any Apply.
 */
namespace A;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;

public partial class SoundSettingsPage : UserControl, IPage
{
	private IContainer components;

	/// <summary>
	/// Starts true, so control changes made before the first LoadSettings finishes are ignored by
	/// UpdateDirtyState and every handler that checks this flag.
	/// </summary>
	private bool isLoading = true;

	/// <summary>
	/// Driver choice shown on the page, which may differ from the stored one until eea writes it.
	/// </summary>
	private bool useWas;

	/// <summary>
	/// Also true whenever useWas is true, so devices are matched and stored by name under both WAS
	/// and DirectShow.
	/// </summary>
	private bool useDirectShow;

	private JY engine;

	private MainForm mainForm;

	/// <summary>
	/// True when at least one control differs from its stored preference; it drives the Apply and
	/// Revert buttons and OnValidating.
	/// </summary>
	private bool isDirty;

	/// <summary>
	/// Cleared when the page is hidden, so the next time the page is shown it reloads from
	/// preferences.
	/// </summary>
	private bool settingsLoaded;

	/// <summary>
	/// Only set by UpdateDirtyState and only cleared by RestartAudio, so it stays set across
	/// several edits until a restart happens.
	/// </summary>
	private bool restartNeeded;

	private Label driverLabel;

	private DropDownComboBox driverComboBox;

	private Label label2;

	private DropDownComboBox channelsComboBox;

	private Label channelsLabel;

	private CheckBox ownerOptionCheckBox;

	private FlatButton button1;

	private FlatButton button2;

	private DropDownComboBox recordDeviceComboBox;

	private DropDownComboBox playbackDeviceComboBox;

	private Label label3;

	private Label label4;

	private FlatButton applyButton;

	private FlatButton revertButton;

	private BorderedPanel panel1;

	private DropDownComboBox humFrequencyComboBox;

	private CheckBox huminatorCheckBox;

	private CheckBox backgroundCancellationCheckBox;

	private Label label5;

	private SkinnedTrackBar qualityTrackBar;

	private Label label6;

	private Label label7;

	private CheckBox echoCancelCheckBox;

	private SkinnedTrackBar backgroundThresholdTrackBar;

	private Label label8;

	private Label label9;

	private SkinnedTrackBar unvoicedThresholdTrackBar;

	private Label label10;

	private Label label11;

	private CheckBox reducedQualityCheckBox;

	private Label playDelayMinLabel;

	private Label playDelayMaxLabel;

	private SkinnedTrackBar playDelayTrackBar;

	private Label playDelayLabel;

	private ToolTip toolTip;

	private FlatButton button3;

	private CheckBox unvoicedParserCheckBox;

	private FlatButton calibrateButton;

	private BorderedPanel panel2;

	private BorderedPanel panel3;

	private CheckBox trueStereoCheckBox;

	private CheckBox wasOptionCheckBox;

	public SoundSettingsPage(MainForm mainForm, JY engine)
	{
		this.mainForm = mainForm;
		this.engine = engine;
		HY();
		channelsComboBox.Visible = true;
		channelsLabel.Visible = true;
		// LoadSettings sets settingsLoaded, so when the page first becomes visible
		// OnVisibleChanged does not load a second time.
		LoadSettings();
		toolTip.SetToolTip(qualityTrackBar, MorphVOXPro.MyResources.PREF_SNDQUALITY);
		toolTip.SetToolTip(playDelayTrackBar, MorphVOXPro.MyResources.PREF_PLAYDELAY);
		toolTip.SetToolTip(unvoicedThresholdTrackBar, MorphVOXPro.MyResources.PREF_UNVOICE_THRESH);
	}

	private void LoadSettings()
	{
		// Stays true until the end of this method, so the control assignments below do not mark
		// the page dirty or push live values.
		isLoading = true;
		isDirty = false;
		useWas = AppPreferences.Instance.UseWAS;
		// Stored WAS implies DirectShow-style handling even if the DirectShow preference is false.
		useDirectShow = AppPreferences.Instance.UseDirectShow || useWas;
		wasOptionCheckBox.Visible = useWas;
		playDelayLabel.Visible = !useWas;
		playDelayTrackBar.Visible = !useWas;
		playDelayMinLabel.Visible = !useWas;
		playDelayMaxLabel.Visible = !useWas;
		wasOptionCheckBox.Checked = AppPreferences.Instance.ExclusiveMode;
		// Based on the stored channel count; OnChannelsChanged later makes it follow the channel
		// list instead.
		trueStereoCheckBox.Visible = AppPreferences.Instance.Channels > 1;
		trueStereoCheckBox.Checked = AppPreferences.Instance.TrueStereo;
		ownerOptionCheckBox.Checked = AppPreferences.Instance.RemotingServer;
		FillDeviceLists();
		int frameSize = AppPreferences.Instance.FFTFrame;
		int stft = AppPreferences.Instance.STFT;
		// For example, FFTFrame 2048 with STFT 4 gives level 2, and an unknown pair such as 1024
		// with 8 gives level 3.
		qualityTrackBar.Value = GetQualityLevel(frameSize, stft);
		// Clamped into the track bar's range, so an out-of-range stored value shows as the nearest
		// end instead of throwing.
		backgroundThresholdTrackBar.Value = Math.Min(backgroundThresholdTrackBar.Maximum, Math.Max(backgroundThresholdTrackBar.Minimum, AppPreferences.Instance.BackgroundThresholdVolume));
		playDelayTrackBar.SetRange(0, 3);
		playDelayTrackBar.TickFrequency = 1;
		// The range is fixed at 0 to 3 before clamping, so a stored delay of 5 shows as 3.
		playDelayTrackBar.Value = Math.Min(playDelayTrackBar.Maximum, (int)Math.Max(playDelayTrackBar.Minimum, AppPreferences.Instance.FullDuplexDelay));
		reducedQualityCheckBox.Checked = AppPreferences.Instance.HQMode;
		// The slider is inverted: a stored threshold of 30 shows as 80 - 30 = 50, then is clamped
		// to the track bar range.
		unvoicedThresholdTrackBar.Value = Math.Min(unvoicedThresholdTrackBar.Maximum, Math.Max(unvoicedThresholdTrackBar.Minimum, 80 - AppPreferences.Instance.UnvoicedThreshold));
		echoCancelCheckBox.Checked = AppPreferences.Instance.EchoCancel;
		backgroundCancellationCheckBox.Checked = AppPreferences.Instance.BackgroundCancellation;
		huminatorCheckBox.Checked = AppPreferences.Instance.Huminator;
		humFrequencyComboBox.Items.Clear();
		humFrequencyComboBox.Items.Add(SJ.MY(70752));
		humFrequencyComboBox.Items.Add(SJ.MY(70763));
		// 60 selects index 0; any other stored value selects index 1, which eea and
		// UpdateDirtyState treat as 50.
		if (AppPreferences.Instance.HumFreq == 60)
		{
			humFrequencyComboBox.SelectedIndex = 0;
		}
		else
		{
			humFrequencyComboBox.SelectedIndex = 1;
		}
		humFrequencyComboBox.Invalidate();
		unvoicedParserCheckBox.Checked = AppPreferences.Instance.UnvoicedParser;
		wasOptionCheckBox.Checked = AppPreferences.Instance.ExclusiveMode;
		// Right after a load, every control equals its stored value, so there is nothing to apply
		// or revert.
		applyButton.Enabled = false;
		revertButton.Enabled = false;
		settingsLoaded = true;
		isLoading = false;
	}

	/// <summary>
	/// Fills the driver, channel and device lists for the chosen driver and selects the stored entries: devices
	/// by name for WAS and DirectShow, by id otherwise.
	/// </summary>
	private void FillDeviceLists()
	{
		if (driverComboBox.Items.Count == 0)
		{
			driverComboBox.Items.Add("Windows Audio Session");
			driverComboBox.Items.Add("DirectShow");
			driverComboBox.Items.Add("Windows Multimedia");
			channelsComboBox.Items.Add("Mono");
			channelsComboBox.Items.Add("Stereo");
		}
		// Index 0 is WAS, 1 is DirectShow and 2 is Windows Multimedia, matching the order in which
		// the items are added above.
		driverComboBox.SelectedIndex = useWas ? 0 : (useDirectShow ? 1 : 2);
		channelsComboBox.SelectedIndex = AppPreferences.Instance.Channels > 1 ? 1 : 0;
		// Stored device names are compared under WAS and DirectShow; stored Guid ids are compared
		// under Windows Multimedia.
		bool byName = useWas || useDirectShow;
		// eea and UpdateDirtyState store recordDeviceComboBox as the playback device and playbackDeviceComboBox as
		// the microphone, so each list holds those devices.
		FillDevices(recordDeviceComboBox, JY.MY(useDirectShow, useWas), byName, AppPreferences.Instance.PlaybackDeviceDS, AppPreferences.Instance.PlaybackDevice);
		FillDevices(playbackDeviceComboBox, JY.MY(useDirectShow, useWas, false), byName, AppPreferences.Instance.RecordDeviceDS, AppPreferences.Instance.RecordDevice);
	}

	/// <summary>
	/// Adds every device in order and selects the one that matches. If several match, the last one
	/// wins; if none matches, the first entry is chosen; an empty list keeps SelectedIndex at -1.
	/// </summary>
	private static void FillDevices(DropDownComboBox list, System.Collections.Generic.List<SS> devices, bool byName, string name, Guid id)
	{
		list.Items.Clear();
		foreach (SS device in devices)
		{
			int index = list.Items.Add(device);
			if (byName ? device.Name == name : device.Id == id)
			{
				list.SelectedIndex = index;
			}
		}
		if (list.SelectedIndex < 0 && list.Items.Count > 0)
		{
			list.SelectedIndex = 0;
		}
	}

	/// <summary>
	/// Maps a stored frame size and STFT pair to slider levels 1 to 4: 1024/4 gives 1, 2048/4 gives
	/// 2, 2048/8 gives 3 and 2048/16 gives 4. Any other pair stays at 3, which ApplyQualityLevel
	/// writes back as 2048/8.
	/// </summary>
	private int GetQualityLevel(int frameSize, int stft)
	{
		int level = 3;
		switch (frameSize)
		{
		case 1024:
			if (4 == stft)
			{
				level = 1;
			}
			break;
		case 2048:
			if (4 != stft)
			{
				if (8 == stft)
				{
					level = 3;
				}
				if (16 == stft)
				{
					level = 4;
				}
				break;
			}
			level = 2;
			break;
		}
		return level;
	}

	/// <summary>
	/// Writes every control back into AppPreferences and always returns true. Under WAS,
	/// UseDirectShow is stored as true as well, so both device lists are saved by name.
	/// </summary>
	public bool eea()
	{
		AppPreferences.Instance.UseDirectShow = useDirectShow || useWas;
		AppPreferences.Instance.UseWAS = useWas;
		AppPreferences.Instance.RemotingServer = ownerOptionCheckBox.Checked;
		AppPreferences.Instance.ExclusiveMode = wasOptionCheckBox.Checked;
		// With no selection, SelectedItem is null and reading Name or Id throws; the empty catch
		// then leaves the stored device unchanged.
		try
		{
			if (AppPreferences.Instance.UseDirectShow)
			{
				AppPreferences.Instance.PlaybackDeviceDS = ((SS)recordDeviceComboBox.SelectedItem).Name;
			}
			else
			{
				AppPreferences.Instance.PlaybackDevice = ((SS)recordDeviceComboBox.SelectedItem).Id;
			}
		}
		catch
		{
		}
		try
		{
			if (AppPreferences.Instance.UseDirectShow)
			{
				AppPreferences.Instance.RecordDeviceDS = ((SS)playbackDeviceComboBox.SelectedItem).Name;
			}
			else
			{
				AppPreferences.Instance.RecordDevice = ((SS)playbackDeviceComboBox.SelectedItem).Id;
			}
		}
		catch
		{
		}
		// Index 0 stores one channel; any other index, including -1 for no selection, stores two.
		if (channelsComboBox.SelectedIndex == 0)
		{
			AppPreferences.Instance.Channels = 1;
		}
		else
		{
			AppPreferences.Instance.Channels = 2;
		}
		AppPreferences.Instance.HQMode = reducedQualityCheckBox.Checked;
		AppPreferences.Instance.EchoCancel = echoCancelCheckBox.Checked;
		AppPreferences.Instance.BackgroundCancellation = backgroundCancellationCheckBox.Checked;
		AppPreferences.Instance.Huminator = huminatorCheckBox.Checked;
		ApplyQualityLevel();
		AppPreferences.Instance.BackgroundThresholdVolume = backgroundThresholdTrackBar.Value;
		AppPreferences.Instance.FullDuplexDelay = playDelayTrackBar.Value;
		// Undoes the slider inversion: a slider value of 50 stores 80 - 50 = 30.
		AppPreferences.Instance.UnvoicedThreshold = 80 - unvoicedThresholdTrackBar.Value;
		AppPreferences.Instance.HumFreq = ((humFrequencyComboBox.SelectedIndex == 0) ? 60 : 50);
		AppPreferences.Instance.UnvoicedParser = unvoicedParserCheckBox.Checked;
		return true;
	}

	/// <summary>
	/// Reverses GetQualityLevel. The default branch covers level 3 and any value outside 1 to 4,
	/// storing 2048/8.
	/// </summary>
	private void ApplyQualityLevel()
	{
		switch (qualityTrackBar.Value)
		{
		case 1:
			AppPreferences.Instance.FFTFrame = 1024;
			AppPreferences.Instance.STFT = 4;
			break;
		case 2:
			AppPreferences.Instance.FFTFrame = 2048;
			AppPreferences.Instance.STFT = 4;
			break;
		default:
			AppPreferences.Instance.FFTFrame = 2048;
			AppPreferences.Instance.STFT = 8;
			break;
		case 4:
			AppPreferences.Instance.FFTFrame = 2048;
			AppPreferences.Instance.STFT = 16;
			break;
		}
	}

	private void OnMixerClick(object sender, EventArgs e)
	{
		// On OS major versions above 5, a single launch through the shell is made; otherwise,
		// three launches below are tried in turn.
		if (Environment.OSVersion.Version.Major > 5)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo
			{
				FileName = SJ.MY(70774),
				UseShellExecute = true,
				RedirectStandardOutput = false,
				Arguments = SJ.MY(9643)
			};
			new Process
			{
				StartInfo = startInfo
			}.Start();
			return;
		}
		try
		{
			Process.Start(SJ.MY(27984), SJ.MY(28009));
		}
		catch
		{
			try
			{
				Process.Start(SJ.MY(28022), SJ.MY(28009));
			}
			catch
			{
				try
				{
					Process.Start(SJ.MY(70797), SJ.MY(70822));
				}
				catch
				{
					// Reached only when all three launches have thrown.
					MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.MISSING_SNDVOL32, Environment.NewLine + Environment.NewLine, Environment.NewLine), MorphVOXPro.MyResources.MISSING_SNDVOL32_TITLE);
				}
			}
		}
	}

	private void OnVolumeControlClick(object sender, EventArgs e)
	{
		try
		{
			// The second launch is tried only if the first throws, and the message appears only if
			// both throw.
			Process.Start(SJ.MY(27984));
		}
		catch
		{
			try
			{
				Process.Start(SJ.MY(28022));
			}
			catch
			{
				MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.MISSING_SNDVOL32, Environment.NewLine + Environment.NewLine, Environment.NewLine), MorphVOXPro.MyResources.MISSING_SNDVOL32_TITLE);
			}
		}
	}

	private void OnDriverChanged(object sender, EventArgs e)
	{
		useWas = driverComboBox.SelectedIndex == 0;
		// Index 0 sets both flags, index 1 sets only useDirectShow and index 2 clears both.
		useDirectShow = ((!useWas) ? (1 == driverComboBox.SelectedIndex) : true);
		wasOptionCheckBox.Visible = useWas;
		playDelayLabel.Visible = !useWas;
		playDelayTrackBar.Visible = !useWas;
		playDelayMinLabel.Visible = !useWas;
		playDelayMaxLabel.Visible = !useWas;
		// The lists are refilled because the available devices and the matching rule depend on the
		// driver. UpdateDirtyState then finds a driver change and sets restartNeeded.
		FillDeviceLists();
		UpdateDirtyState();
	}

	private void OnApplyClick(object sender, EventArgs e)
	{
		ApplyChanges();
	}

	private void ApplyChanges()
	{
		// Stopped before eea writes the new values.
		SoundCache.Instance.Stop();
		eea();
		// Checked after eea, so the restart runs with the values just written.
		if (restartNeeded)
		{
			RestartAudio();
		}
		isDirty = false;
		applyButton.Enabled = false;
		revertButton.Enabled = false;
	}

	private void RestartAudio()
	{
		// During LoadSettings this does nothing and leaves restartNeeded set. Otherwise it clears
		// the flag even when engine is null and nothing is raised.
		if (!isLoading)
		{
			if (engine != null)
			{
				// Raises XN with false, then with true.
				EventHub.Instance.RaiseXN(this, false, -1);
				EventHub.Instance.RaiseXN(this, true, -1);
			}
			restartNeeded = false;
		}
	}

	private void OnVisibleChanged(object sender, EventArgs e)
	{
		if (Visible)
		{
			if (!settingsLoaded)
			{
				LoadSettings();
			}
		}
		else
		{
			// Any control values that were not applied are replaced when the page is next shown,
			// because LoadSettings reads from preferences again.
			settingsLoaded = false;
		}
	}

	private void OnValueChanged(object sender, EventArgs e)
	{
		UpdateDirtyState();
	}

	private void OnSelectionChanged(object sender, EventArgs e)
	{
		UpdateDirtyState();
	}

	private void OnChannelsChanged(object sender, EventArgs e)
	{
		UpdateDirtyState();
		// Index 1 is Stereo, the only choice under which the true stereo option is offered.
		if (channelsComboBox.SelectedIndex == 1)
		{
			trueStereoCheckBox.Visible = true;
		}
		else
		{
			trueStereoCheckBox.Visible = false;
		}
	}

	/// <summary>
	/// Compares controls with stored preferences one at a time and stops at the first difference.
	/// Differences in the driver, devices, unvoiced parser, exclusive mode, owner option, channels,
	/// play delay, reduced quality or quality level set restartNeeded. Differences in the
	/// thresholds, background cancellation, echo cancel, huminator, hum frequency or true stereo
	/// only mark the page dirty.
	/// </summary>
	private void UpdateDirtyState()
	{
		if (isLoading)
		{
			return;
		}
		isDirty = useWas != AppPreferences.Instance.UseWAS;
		// The stored DirectShow flag is combined with UseWAS in the same way LoadSettings derives
		// useDirectShow, so WAS on both sides counts as no change.
		isDirty = isDirty || useDirectShow != (AppPreferences.Instance.UseDirectShow || AppPreferences.Instance.UseWAS);
		if (!isDirty)
		{
			bool deviceMode = useDirectShow || useWas;
			// Checked because an empty list has no selected item to compare.
			if (playbackDeviceComboBox.Items.Count > 0)
			{
				// Under WAS or DirectShow the name is compared; otherwise the Guid id is compared,
				// matching how FillDevices selected the entry.
				isDirty = ((!deviceMode) ? (AppPreferences.Instance.RecordDevice != ((SS)playbackDeviceComboBox.SelectedItem).Id) : (AppPreferences.Instance.RecordDeviceDS != ((SS)playbackDeviceComboBox.SelectedItem).Name));
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty && recordDeviceComboBox.Items.Count > 0)
			{
				isDirty = ((!deviceMode) ? (AppPreferences.Instance.PlaybackDevice != ((SS)recordDeviceComboBox.SelectedItem).Id) : (AppPreferences.Instance.PlaybackDeviceDS != ((SS)recordDeviceComboBox.SelectedItem).Name));
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty)
			{
				isDirty = unvoicedParserCheckBox.Checked != AppPreferences.Instance.UnvoicedParser;
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty)
			{
				isDirty = wasOptionCheckBox.Checked != AppPreferences.Instance.ExclusiveMode;
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty)
			{
				isDirty = AppPreferences.Instance.RemotingServer != ownerOptionCheckBox.Checked;
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty)
			{
				isDirty = AppPreferences.Instance.Channels != ((channelsComboBox.SelectedIndex == 0) ? 1 : 2);
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty)
			{
				isDirty = playDelayTrackBar.Value != AppPreferences.Instance.FullDuplexDelay;
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty)
			{
				isDirty = reducedQualityCheckBox.Checked != AppPreferences.Instance.HQMode;
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty)
			{
				// Goes through GetQualityLevel, so a stored pair it does not recognise compares as
				// level 3.
				isDirty = qualityTrackBar.Value != GetQualityLevel(AppPreferences.Instance.FFTFrame, AppPreferences.Instance.STFT);
				if (isDirty)
				{
					restartNeeded = true;
				}
			}
			if (!isDirty)
			{
				isDirty = backgroundThresholdTrackBar.Value != AppPreferences.Instance.BackgroundThresholdVolume;
			}
			if (!isDirty)
			{
				isDirty = unvoicedThresholdTrackBar.Value != 80 - AppPreferences.Instance.UnvoicedThreshold;
			}
			if (!isDirty)
			{
				isDirty = backgroundCancellationCheckBox.Checked != AppPreferences.Instance.BackgroundCancellation;
			}
			if (!isDirty)
			{
				isDirty = echoCancelCheckBox.Checked != AppPreferences.Instance.EchoCancel;
			}
			if (!isDirty)
			{
				isDirty = huminatorCheckBox.Checked != AppPreferences.Instance.Huminator;
			}
			if (!isDirty)
			{
				isDirty = ((humFrequencyComboBox.SelectedIndex != 0) ? 50 : 60) != AppPreferences.Instance.HumFreq;
			}
			if (!isDirty)
			{
				isDirty = trueStereoCheckBox.Checked != AppPreferences.Instance.TrueStereo;
			}
		}
		else
		{
			// A driver change always needs a restart.
			restartNeeded = true;
		}
		applyButton.Enabled = isDirty;
		revertButton.Enabled = isDirty;
	}

	private void OnValidating(object sender, CancelEventArgs e)
	{
		// The Visible check stops a hidden page from writing its values during validation.
		if (isDirty && Visible)
		{
			ApplyChanges();
		}
	}

	private void OnRevertClick(object sender, EventArgs e)
	{
		if (isDirty)
		{
			// Reloading discards all pending edits and clears isDirty through LoadSettings.
			LoadSettings();
			// Unlike RestartAudio, this also requires engine.SY before raising XN with false and
			// then true.
			if (engine != null && engine.SY)
			{
				EventHub.Instance.RaiseXN(this, false, -1);
				EventHub.Instance.RaiseXN(this, true, -1);
			}
			isDirty = false;
			applyButton.Enabled = false;
			revertButton.Enabled = false;
		}
	}

	private void OnHuminatorCheckedChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			// Declining the confirmation clears the box before the values are sent, so RaisePH
			// then receives false.
			if (huminatorCheckBox.Checked && !ConfirmQualityReduction())
			{
				huminatorCheckBox.Checked = false;
			}
			// Sent at once, so the change is live before Apply; index 0 sends 60 and index 1 sends
			// 50.
			EventHub.Instance.RaisePH(huminatorCheckBox.Checked, (humFrequencyComboBox.SelectedIndex != 0) ? 50 : 60);
			UpdateDirtyState();
		}
	}

	private bool ConfirmQualityReduction()
	{
		bool result = false;
		if (DialogResult.Yes == MessageBoxForm.UN(this, MorphVOXPro.MyResources.FEATURE_QUALITY_REDUCTION_MESSAGE, MorphVOXPro.MyResources.FEATURE_QUALITY_REDUCTION_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
		{
			result = true;
		}
		return result;
	}

	private void OnReducedQualityCheckedChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			if (reducedQualityCheckBox.Checked && !ConfirmQualityReduction())
			{
				reducedQualityCheckBox.Checked = false;
			}
			UpdateDirtyState();
		}
	}

	private void OnSettingToggled(object sender, EventArgs e)
	{
		UpdateDirtyState();
	}

	private void OnBackgroundThresholdChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			UpdateDirtyState();
			// The raw slider value is sent live, with no inversion.
			EventHub.Instance.RaiseMH(backgroundThresholdTrackBar.Value);
		}
	}

	private void OnQualityChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			UpdateDirtyState();
			// Keeps the stored pair, writes the slider's pair so RestartAudio runs with it, then
			// puts the old pair back. As a result, stored preferences still differ from the slider
			// until Apply.
			int frameSize = AppPreferences.Instance.FFTFrame;
			int stft = AppPreferences.Instance.STFT;
			ApplyQualityLevel();
			RestartAudio();
			AppPreferences.Instance.FFTFrame = frameSize;
			AppPreferences.Instance.STFT = stft;
		}
	}

	private void OnUnvoicedThresholdChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			UpdateDirtyState();
			// Sends the stored form of the threshold; for example, a slider value of 50 sends 30.
			EventHub.Instance.RaiseYH(80 - unvoicedThresholdTrackBar.Value);
		}
	}

	private void OnBackgroundCancellationCheckedChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			UpdateDirtyState();
			EventHub.Instance.RaiseKH(backgroundCancellationCheckBox.Checked);
		}
		// Set outside the isLoading check, so the threshold slider's enabled state also follows a
		// loaded value.
		backgroundThresholdTrackBar.Enabled = backgroundCancellationCheckBox.Checked;
	}

	private void OnHumFrequencyChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			EventHub.Instance.RaisePH(huminatorCheckBox.Checked, (humFrequencyComboBox.SelectedIndex != 0) ? 50 : 60);
			UpdateDirtyState();
		}
	}

	private void OnEchoCancelCheckedChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			EventHub.Instance.RaiseSH(echoCancelCheckBox.Checked);
			UpdateDirtyState();
		}
	}

	private void OnOwnerOptionCheckedChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			mainForm.SY(ownerOptionCheckBox.Checked);
			UpdateDirtyState();
		}
	}

	private void OnUnvoicedParserCheckedChanged(object sender, EventArgs e)
	{
		// Runs even while loading, so the calibrate button and the slider follow the loaded value.
		if (unvoicedParserCheckBox.Checked)
		{
			calibrateButton.Enabled = true;
			unvoicedThresholdTrackBar.Enabled = true;
		}
		else
		{
			calibrateButton.Enabled = false;
			unvoicedThresholdTrackBar.Enabled = false;
		}
		if (!isLoading)
		{
			// Must run before the preference is written; afterwards the box would equal the stored
			// value, and no change or restart would be recorded.
			UpdateDirtyState();
			AppPreferences.Instance.UnvoicedParser = unvoicedParserCheckBox.Checked;
			RestartAudio();
		}
	}

	private void OnRestoreDefaultsClick(object sender, EventArgs e)
	{
		if (DialogResult.Yes == MessageBoxForm.UN(this, MorphVOXPro.MyResources.DEFAULT_PREFS, MorphVOXPro.MyResources.DEFAULT_PREFS_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
		{
			// Each key is removed, and LoadSettings then shows whatever AppPreferences gives for
			// the missing keys. BitDepth is cleared even though this page has no control for it.
			AppPreferences.Instance.Remove(PrefKey.UseWAS);
			AppPreferences.Instance.Remove(PrefKey.UseDirectShow);
			AppPreferences.Instance.Remove(PrefKey.PlaybackDeviceDS);
			AppPreferences.Instance.Remove(PrefKey.PlaybackDevice);
			AppPreferences.Instance.Remove(PrefKey.RecordDeviceDS);
			AppPreferences.Instance.Remove(PrefKey.RecordDevice);
			AppPreferences.Instance.Remove(PrefKey.Channels);
			AppPreferences.Instance.Remove(PrefKey.BitDepth);
			AppPreferences.Instance.Remove(PrefKey.RemotingServer);
			AppPreferences.Instance.Remove(PrefKey.FFTFrame);
			AppPreferences.Instance.Remove(PrefKey.STFT);
			AppPreferences.Instance.Remove(PrefKey.HQMode);
			AppPreferences.Instance.Remove(PrefKey.BackgroundThresholdVolume);
			AppPreferences.Instance.Remove(PrefKey.FullDuplexDelay);
			AppPreferences.Instance.Remove(PrefKey.EchoCancel);
			AppPreferences.Instance.Remove(PrefKey.UnvoicedThreshold);
			AppPreferences.Instance.Remove(PrefKey.HQMode);
			AppPreferences.Instance.Remove(PrefKey.BackgroundCancellation);
			AppPreferences.Instance.Remove(PrefKey.Huminator);
			AppPreferences.Instance.Remove(PrefKey.HumFreq);
			AppPreferences.Instance.Remove(PrefKey.UnvoicedParser);
			AppPreferences.Instance.Remove(PrefKey.TrueStereo);
			LoadSettings();
		}
	}

	/// <summary>
	/// Public entry that reloads every control from the current preferences.
	/// </summary>
	public void MY()
	{
		LoadSettings();
	}

	private void OnCalibrateClick(object sender, EventArgs e)
	{
		// Read once before calibration, so XN is raised with true afterwards only if engine.SY was
		// set at the start.
		bool wasRunning = engine.SY;
		if (wasRunning)
		{
			EventHub.Instance.RaiseXN(this, false, -1);
		}
		CalibrationDialog calibrationDialog = new CalibrationDialog(engine, 44100);
		calibrationDialog.ShowDialog(this);
		MagnitudeRange results = calibrationDialog.Results;
		// Null results leave the stored magnitude range unchanged.
		if (results != null)
		{
			AppPreferences.Instance.UnvoicedMaxMagn = results.MagnitudeMaximum;
			AppPreferences.Instance.UnvoicedMinMagn = results.MagnitudeMinimum;
		}
		if (wasRunning)
		{
			EventHub.Instance.RaiseXN(this, true, -1);
		}
	}

	private void OnTrueStereoCheckedChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			// As in OnUnvoicedParserCheckedChanged, the dirty check runs before the preference is
			// written and the audio restarts.
			UpdateDirtyState();
			AppPreferences.Instance.TrueStereo = trueStereoCheckBox.Checked;
			RestartAudio();
		}
	}

	private void OnWasOptionCheckedChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			UpdateDirtyState();
			AppPreferences.Instance.ExclusiveMode = wasOptionCheckBox.Checked;
			RestartAudio();
		}
	}

	protected override void Dispose(bool disposing)
	{
		// Disposes the container only on an explicit dispose, not during finalisation.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
