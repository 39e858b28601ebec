/*
 * Handles the main window's responses to hot keys, dropped files, folder-watcher events and menu
 * commands, and saves the current voice settings into learning profiles. Hot-key, watcher and
 * update callbacks can arrive on other threads, so each one posts itself back to the UI thread
 * with BeginInvoke or Invoke before it does any work. The watcher handlers also take lock(this)
 * and drop events while their Ignore flags are set. A dropped file is first accepted by
 * MY(DragEventArgs), then passed through dzm to EY, which picks an import routine by extension;
 * each routine copies the file into a managed folder after asking before it overwrites. Shared
 * state lives in the AppPreferences, PresetContainer, LearningSettings, SfxManager and
 * BackgroundManager singletons, and many calls take the tk field as their target.
 */
using System;
using ZalriDor.Security.Client.Helpers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.PostFX;
using ZalriDor.VoiceMorph.QuickFX;

namespace A
{
	public partial class MainForm : Form
	{
		private void US()
		{
			// The state is read once, before any sound is chosen, so the icon and the sound always
			// agree: when dyq is true, Stop.png goes with sl, otherwise Record.png goes with sn.
			bool isRecording = dyq();
			if (AppPreferences.Instance.PresetSwitchAudio)
			{
				string iconPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
				iconPath = System.IO.Path.Combine(iconPath, isRecording ? "Resources/Stop.png" : "Resources/Record.png");
				if (isRecording)
				{
					SoundCache.Instance.PlaySound(sl, iconPath, null);
					return;
				}
				SoundCache.Instance.PlaySound(sn, iconPath, null);
			}
		}

		private void OS()
		{
			// MuteMicrophone is read again after this call, so whatever value the YY call leaves
			// there picks both the icon and the sound that follow.
			YY(!AppPreferences.Instance.MuteMicrophone);
			if (AppPreferences.Instance.PresetSwitchAudio)
			{
				string iconPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
				iconPath = System.IO.Path.Combine(iconPath, AppPreferences.Instance.MuteMicrophone ? "Resources/noise_gate_off.png" : "Resources/noise_gate.png");
				if (AppPreferences.Instance.MuteMicrophone)
				{
					SoundCache.Instance.PlaySound(sp, iconPath, null);
					return;
				}
				SoundCache.Instance.PlaySound(sr, iconPath, null);
			}
		}

		private void IS()
		{
			dyt();
		}

		private void XS(int key, int state)
		{
			// Hot keys can fire off the UI thread, so the call is re-posted with the same key and
			// state and this pass returns at once; the posted call then runs with InvokeRequired
			// false.
			if (InvokeRequired)
			{
				HotKeyHandler callback = new HotKeyHandler(XS);
				var asyncResult = BeginInvoke(callback, new object[] { key, state });
				return;
			}
			// Only state 1 acts; other states are ignored. Slots in th start at key 13, so key 15
			// reads th[2]; the key must be at least 13 and inside the array.
			if (state == 1 && th != null)
			{
				QuickKeyInfo keyInfo = th[key - 13];
				if (keyInfo.Active)
				{
					PY(keyInfo.Name);
				}
			}
		}

		private void GS(int key, int state)
		{
			if (InvokeRequired)
			{
				HotKeyHandler callback = new HotKeyHandler(GS);
				var asyncResult = BeginInvoke(callback, new object[] { key, state });
				return;
			}
			if (state == 1)
			{
				if (ti != null)
				{
					// Slots in ti start at key 200, so key 203 reads ti[3]; any other key range
					// falls outside the array.
					QuickKeyInfo keyInfo = ti[key - 200];
					if (keyInfo.Active)
					{
						KY(keyInfo.Name);
					}
				}
			}
		}

		private void JS(int key, int state)
		{
			if (InvokeRequired)
			{
				HotKeyHandler callback = new HotKeyHandler(JS);
				var asyncResult = BeginInvoke(callback, new object[] { key, state });
				return;
			}
			// This handler ignores key and state; every call just passes the current DuplexOn
			// value to YY.
			YY(AppPreferences.Instance.DuplexOn);
		}

		/// <summary>
		/// Finds the first basic effect with a matching Id and stops searching there, whether or
		/// not it plays; an unknown Id does nothing.
		/// </summary>
		public void YY(Guid soundId)
		{
			foreach (SoundEffect sound in SfxManager.Instance.GetBasicEffects())
			{
				if (sound.Id == soundId)
				{
					if (MY(sound))
					{
						if (tk.SY)
						{
							SoundCache.Instance.LoadSoundInto(tk, sound, AppPreferences.Instance.FXVolume, null);
						}
						// The local echo is skipped only when DuplexOn and tk.SY are both true;
						// with PTTSoundEcho off there is never a local echo.
						if (AppPreferences.Instance.PTTSoundEcho && !(AppPreferences.Instance.DuplexOn && tk.SY))
						{
							SfxManager.Instance.Play(sound, AppPreferences.Instance.FXVolume);
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Matches on the localized name with culture-aware CompareTo, so the name must be the one
		/// shown in the current UI language.
		/// </summary>
		public void PY(string soundName)
		{
			foreach (SoundEffect sound in SfxManager.Instance.GetBasicEffects())
			{
				if (sound.GetLocalizedName().CompareTo(soundName) == 0)
				{
					if (MY(sound))
					{
						// Unlike YY(Guid), this path needs the effect to be loaded and does not
						// check PTTSoundEcho before the local play.
						if (sound.Loaded)
						{
							if (tk.SY)
							{
								SoundCache.Instance.LoadSoundInto(tk, sound, AppPreferences.Instance.FXVolume, null);
							}
							if (AppPreferences.Instance.DuplexOn)
							{
								if (tk.SY)
								{
									// This break leaves the loop before the local Play, so with
									// duplex on and tk.SY true the sound only goes into tk.
									break;
								}
							}
							SfxManager.Instance.Play(sound, AppPreferences.Instance.FXVolume);
						}
					}
					break;
				}
			}
		}

		private void AS()
		{
		}

		private void FS()
		{
		}

		private void MP()
		{
		}

		private void YP()
		{
		}

		private void SP()
		{
			PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
			if (preset != null)
			{
				string folder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
				PresetContainer.Instance.PlaySample(sf, System.IO.Path.Combine(folder, "Resources/ studentexplain219Delete.png"), preset, 1d);
			}
		}

		private void PP()
		{
		}

		private void KP()
		{
		}

		/// <summary>
		/// Breaks on the first preset whose localized name matches, even when that preset is not
		/// loaded or dzd rejects it, so later presets with the same name are never tried.
		/// </summary>
		private void KY(string presetName)
		{
			foreach (PresetItem preset in PresetContainer.Instance.Presets)
			{
				if (presetName.CompareTo(preset.GetLocalizedName()) == 0)
				{
					if (preset.Loaded)
					{
						// The sample plays only after dzd accepts the preset and only when
						// PresetSwitchAudio is on.
						if (dzd(preset))
						{
							if (AppPreferences.Instance.PresetSwitchAudio)
							{
								string folder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
								PresetContainer.Instance.PlaySample(sf, System.IO.Path.Combine(folder, "Resources/ studentexplain219Delete.png"), preset);
							}
						}
					}
					break;
				}
			}
		}

		public void NY(string presetName)
		{
			PresetItem preset = PresetContainer.Instance.FindPresetByName(presetName);
			if (preset != null)
			{
				PresetContainer.Instance.PlaySample(preset);
			}
		}

		/// <summary>
		/// The slider value is a percentage: 75 gives 0.75. tk is updated only when the stored
		/// FXVolume actually changes, so repeating the same value does no work.
		/// </summary>
		public void MY(object sender, int value)
		{
			double pitch = value / 100.0;
			if (AppPreferences.Instance.FXVolume != pitch)
			{
				AppPreferences.Instance.FXVolume = pitch;
				tk.MY(pitch);
			}
		}

		private void VY(object sender, EventArgs e)
		{
			// Toggles between TWEAK and MAIN; any other view goes to TWEAK. On entry the current
			// pitch and timbre values are pushed again so the controls start from the stored
			// settings.
			SS();
			if (AppPreferences.Instance.ViewMode == ViewModeType.TWEAK)
			{
				AppPreferences.Instance.ViewMode = ViewModeType.MAIN;
			}
			else
			{
				AppPreferences.Instance.ViewMode = ViewModeType.TWEAK;
				MY(this, AppPreferences.Instance.PitchShift);
				SY(this, AppPreferences.Instance.TimbreShift, AppPreferences.Instance.TimbreStrength);
			}
			// Invalidate asks for a repaint so the new view mode is drawn.
			Invalidate();
		}

		private void PY(float value)
		{
			IPage control = dzc(SJ.MY(8115));
			if (control != null)
			{
				(control as TweakVoicePage).SetPitchShift(value);
			}
		}

		private void KY(float value)
		{
			IPage control = dzc(SJ.MY(8115));
			if (control != null)
			{
				(control as TweakVoicePage).SetTimbre(value);
			}
		}

		/// <summary>
		/// Names longer than 24 characters are cut to 21 characters plus "...", which keeps the
		/// result at 24: a 30-character name shows its first 21 characters followed by the dots.
		/// </summary>
		public void SY(PresetItem preset)
		{
			// The name is cleared before the new text is set, so zn gets two writes per call.
			zn.PresetName = string.Empty;
			string text = preset.GetLocalizedName();
			if (text.Length > 24)
			{
				text = text.Substring(0, 21) + "...";
			}
			zn.PresetName = text;
			Text = Application.ProductName + " - " + text;
			if (AppPreferences.Instance.ShowTrayIcon)
			{
				zy.Text = Application.ProductName + " - " + text;
				// Find with false searches only the top level of zz's items. FindString returns
				// the first entry that begins with the text, or -1, and on -1 the current
				// selection is left as it is.
				var array = zz.Items.Find(SJ.MY(8215), false);
				if (array != null)
				{
					ToolStripComboBox toolStripComboBox = (ToolStripComboBox)array[0];
					int num = toolStripComboBox.FindString(text);
					if (num >= 0)
					{
						toolStripComboBox.SelectedIndex = num;
					}
				}
			}
		}

		private void DY(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Posts itself to the UI thread with no arguments when called from another thread; EP only
		/// ever runs on the UI thread.
		/// </summary>
		private void NP()
		{
			if (InvokeRequired)
			{
				FinishedHandler callback = new FinishedHandler(NP);
				BeginInvoke(callback, new object[0]);
			}
			else
			{
				EP();
			}
		}

		/// <summary>
		/// Copies the live settings (pitch, timbre, both EQ sets, enabled post effects, spectral
		/// envelope and plugin data) into the learning item of the last-used preset, registers the
		/// item in a profile, saves, and resets the edit state. It does nothing when that preset or
		/// its learning item is not found.
		/// </summary>
		private void EP()
		{
			PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
			if (preset != null)
			{
				LearningItem learningItem = LearningSettings.Instance.GetLearningItem(preset);
				if (learningItem != null)
				{
					learningItem.Pitch = AppPreferences.Instance.PitchShift;
					learningItem.TimbreShift = AppPreferences.Instance.TimbreShift;
					learningItem.TimbreStrength = AppPreferences.Instance.TimbreStrength;
					learningItem.EQ = dys();
					learningItem.EQPre = dyv();
					learningItem.UserModified = true;
					// Effects are cleared first and then only the enabled ones are added, in
					// EffectType declaration order, so the item holds exactly the effects that are
					// on now.
					learningItem.ClearEffects();
					EffectType[] array = (EffectType[])Enum.GetValues(typeof(EffectType));
					foreach (EffectType effectType in array)
					{
						PostEffect effect = AppPreferences.Instance.GetPostEffect(effectType);
						if (effect != null && effect.On)
						{
							learningItem.AddEffect(effect);
						}
					}
					// Clearing first stops repeated saves from appending the same points again.
					learningItem.SpectralPoints.Clear();
					foreach (SpectralPoint point in SpectralEnvelope.Instance.SpectralPoints)
					{
						learningItem.SpectralPoints.Add(point);
					}
					learningItem.SpectralDrawMode = SpectralEnvelope.Instance.DrawMode;
					// Plugin data is written under a temporary <VST/> root and only InnerXml is
					// kept, so the stored text holds the plugin elements without that wrapper.
					var xmlDocument = new System.Xml.XmlDocument();
					xmlDocument.LoadXml("<VST/>");
					var documentElement = xmlDocument.DocumentElement;
					PluginManager.Instance.SavePluginData(xmlDocument, documentElement);
					learningItem.VSTInfo = documentElement.InnerXml;
					// A default profile is created when there are no profiles, or when the first
					// profile holds no items; the item then becomes its only entry and the
					// default-mode item. It goes ahead of the existing profiles, which are kept.
					if (LearningSettings.Instance.Profiles.Length == 0 || (LearningSettings.Instance.Profiles != null && LearningSettings.Instance.Profiles.Length != 0 && LearningSettings.Instance.Profiles[0].Items.Length == 0))
					{
						string title = MorphVOXPro.MyResources.DEFAULT_PROFILE;
						LearningProfile profile = new LearningProfile();
						// Each new profile gets a file name built from a fresh GUID under the
						// app-data folder, such as LearnedProfile<guid>.xml, so two default
						// profiles never share a file.
						profile.FilePath = System.IO.Path.Combine(LearningSettings.Instance.GetAppDataFolder(), string.Format("LearnedProfile{0}.xml", Guid.NewGuid().ToString()));
						profile.Title = title;
						profile.Description = "<No Description>";
						profile.UniqueID = Guid.NewGuid().ToString();
						learningItem.PresetID = preset.PresetID;
						learningItem.PresetName = preset.PresetName;
						learningItem.DefaultMode = true;
						profile.LearnedItems.Add(learningItem);
						List<LearningProfile> profiles = new List<LearningProfile>(LearningSettings.Instance.Profiles);
						profiles.Insert(0, profile);
						LearningSettings.Instance.Profiles = profiles.ToArray();
						AppPreferences.Instance.VoiceProfile = title;
					}
					else if (learningItem.PresetID == Guid.Empty)
					{
						learningItem.PresetID = preset.PresetID;
						learningItem.PresetName = preset.PresetName;
						LearningProfile currentProfile = LearningSettings.Instance.GetProfile(AppPreferences.Instance.VoiceProfile);
						if (currentProfile != null)
						{
							currentProfile.LearnedItems.Add(learningItem);
						}
					}
					// The active profile is looked up again after either branch, so a profile
					// created just above also gets a UniqueID when it lacks one.
					LearningProfile activeProfile = LearningSettings.Instance.GetProfile(AppPreferences.Instance.VoiceProfile);
					if (activeProfile != null && string.IsNullOrEmpty(activeProfile.UniqueID))
					{
						activeProfile.UniqueID = Guid.NewGuid().ToString();
					}
					// Saving comes before the changed flag is cleared, so the edit state resets
					// only after Save has returned.
					LearningSettings.Instance.Save();
					PresetContainer.Instance.ClearChanged();
					zn.State = PresetEditState.Normal;
					zt.Visible = false;
					vo.Refresh();
				}
			}
		}

		private void QY(object sender, EventArgs e)
		{
			SS();
			AppPreferences.Instance.ViewMode = ViewModeType.MAIN;
		}

		private void ZY(object sender, EventArgs e)
		{
			UY();
		}

		private void UY(object sender, EventArgs e)
		{
			MY(false, false, false);
		}

		/// <summary>
		/// Drag handler: offers Copy when at least one dragged file passes MY(DragEventArgs),
		/// otherwise None, which refuses the drop.
		/// </summary>
		private void MY(object sender, DragEventArgs e)
		{
			if (MY(e))
			{
				e.Effect = DragDropEffects.Copy;
				return;
			}
			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Returns true as soon as one dropped path has an accepted extension; any other files in
		/// the same drop are not checked. The comparison here is case-sensitive, while EY
		/// lowercases the extension before it dispatches.
		/// </summary>
		public bool MY(DragEventArgs e)
		{
			bool result = false;
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				foreach (string fileName in (e.Data.GetData(DataFormats.FileDrop) as Array))
				{
					FileInfo file = new FileInfo(fileName);
					if (file.Extension == ".pack" || (file.Extension == ".sfx" || (file.Extension == ".pch" || (file.Extension == ".szz" || file.Extension == ".bck"))))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		private void YY(object sender, DragEventArgs e)
		{
			dzm(e);
		}

		/// <summary>
		/// Each dropped path goes to EY in drop order, and each import asks its own overwrite
		/// question.
		/// </summary>
		public void dzm(DragEventArgs e)
		{
			foreach (string fileName in (e.Data.GetData(DataFormats.FileDrop) as Array))
			{
				EY(fileName);
			}
		}

		/// <summary>
		/// Dispatches on the lowercased extension: .pack becomes a preset pack, .sfx a sound
		/// effect, .pch is inspected first, and .bck becomes a background; no other extension has a
		/// branch here.
		/// </summary>
		private void EY(string fileName)
		{
			FileInfo file = new FileInfo(fileName);
			string s = file.Extension.ToLower();
			if (".pack" == s)
			{
				YY(file);
			}
			else if (".sfx" == s)
			{
				SY(file);
			}
			else if (".pch" == s)
			{
				MY(file);
			}
			else if (".bck" == s)
			{
				PY(file);
			}
		}

		/// <summary>
		/// Opens the file as a WPY archive and reads only the first entry returned for "index". A
		/// learning-item document is installed as a pack, a Preset document as a sound effect, and
		/// anything else ends in the NO_LOAD message.
		/// </summary>
		private void MY(FileInfo file)
		{
			bool flag = false;
			try
			{
				WPY archive = new WPY(file.FullName);
				if (archive != null)
				{
					string[] array = archive.GetFileNames("index");
					if (array.Length > 0)
					{
						string text = array[0];
						System.IO.MemoryStream stream = archive.GetStream(text);
						if (stream != null)
						{
							var xmlDocument = new System.Xml.XmlDocument();
							// With XmlResolver set to null, Load does not fetch external resources
							// named in the entry's XML.
							xmlDocument.XmlResolver = null;
							xmlDocument.Load(stream);
							stream.Close();
							if (!flag)
							{
								var xmlNode = xmlDocument.SelectSingleNode("VoiceMorphLearningItem");
								if (xmlNode != null)
								{
									YY(file);
									flag = true;
								}
							}
							if (!flag)
							{
								var xmlNode2 = xmlDocument.SelectSingleNode("Preset");
								if (xmlNode2 != null)
								{
									SY(file);
									flag = true;
								}
							}
						}
					}
				}
			}
			catch
			{
				EU legacyArchive = new EU(file.FullName);
				string[] array2 = legacyArchive.GetFileNames("index");
				string[] array3 = array2;
				int j = 0;
				// The loop never passes its first entry: every path ends in break. Only a first
				// entry whose root is VoiceMorphLearningItem is accepted, and an empty list leaves
				// flag false.
				while (j < array3.Length)
				{
					string entryName = array3[j];
					System.IO.MemoryStream stream2 = legacyArchive.GetStream(entryName);
					if (stream2 == null || stream2 == null)
					{
						break;
					}
					System.Xml.XmlDocument xmlDocument2 = new System.Xml.XmlDocument();
					xmlDocument2.XmlResolver = null;
					xmlDocument2.Load(stream2);
					stream2.Close();
					var xmlNode3 = xmlDocument2.SelectSingleNode("VoiceMorphLearningItem");
					if (xmlNode3 == null)
					{
						break;
					}
					flag = true;
					YY(file);
					break;
				}
			}
			// flag is false when no recognized root was found on either path, so the user is told
			// the file was not loaded, with the product name and file name in the message.
			if (!flag)
			{
				MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.NO_LOAD, Application.ProductName, file.Name));
			}
		}

		private void YY(FileInfo file)
		{
			// Both FileInfo objects below wrap the same target path; the target folder is created
			// when missing.
			string text = PresetContainer.Instance.GetNewPresetPath(file.Name);
			FileInfo fileInfo = new FileInfo(text);
			FileInfo fileInfo2 = new FileInfo(text);
			if (!System.IO.Directory.Exists(fileInfo.DirectoryName))
			{
				System.IO.Directory.CreateDirectory(fileInfo.DirectoryName);
			}
			bool flag = true;
			// The question is asked only when the target exists, and any answer other than Yes
			// skips the copy. Copy runs with overwrite true, since a Yes has already been given.
			if (System.IO.File.Exists(text) && MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.PACKFILE_OVERWRITE, fileInfo2.Name, MorphVOXPro.MyResources.ALIAS), string.Format(MorphVOXPro.MyResources.PACKFILE_EXISTS, MorphVOXPro.MyResources.ALIAS), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
			{
				flag = false;
			}
			if (flag)
			{
				System.IO.File.Copy(file.FullName, text, true);
			}
		}

		/// <summary>
		/// Copies into the common application-data sound-effect folder and creates that folder on
		/// first use.
		/// </summary>
		private void SY(FileInfo file)
		{
			string text = SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.CommonApplicationData, true);
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			// The copy gets the extension the sound-effect manager reads (.sbfx), so an imported .pch
			// file is stored as a sound effect under its own base name.
			string fileName = System.IO.Path.ChangeExtension(file.Name, ".sbfx");
			string text2 = System.IO.Path.Combine(text, fileName);
			bool flag = true;
			if (System.IO.File.Exists(text2) && MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.PACKFILE_OVERWRITE, fileName, MorphVOXPro.MyResources.SFX), string.Format(MorphVOXPro.MyResources.PACKFILE_EXISTS, MorphVOXPro.MyResources.SFX), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
			{
				flag = false;
			}
			if (flag)
			{
				System.IO.File.Copy(file.FullName, text2, true);
			}
		}

		private void PY(FileInfo file)
		{
			// Copies into the shared background folder and creates it when missing.
			// ChangeExtension to .bck leaves a .bck name as it is: rain.bck stays rain.bck.
			string text = BackgroundManager.Instance.GetPath(BackgroundManager.Location.SharedData, true);
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			string fileName = System.IO.Path.ChangeExtension(file.Name, ".bck");
			string text2 = System.IO.Path.Combine(text, fileName);
			bool flag = true;
			if (System.IO.File.Exists(text2) && MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.PACKFILE_OVERWRITE, fileName, MorphVOXPro.MyResources.BACKGROUND), string.Format(MorphVOXPro.MyResources.PACKFILE_EXISTS, MorphVOXPro.MyResources.BACKGROUND), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
			{
				flag = false;
			}
			if (flag)
			{
				System.IO.File.Copy(file.FullName, text2, true);
			}
		}

		/// <summary>
		/// Preset-folder watcher. Events are dropped while IgnorePresetMonitor is set, and the flag
		/// is checked again when the posted call runs on the UI thread.
		/// </summary>
		private void MY(object sender, FolderChangeEventArgs e)
		{
			if (!IgnorePresetMonitor)
			{
				if (InvokeRequired)
				{
					FolderWatcher.UpdateRequestHandler callback = new FolderWatcher.UpdateRequestHandler(this.MY);
					BeginInvoke(callback, new object[] { sender, e });
					return;
				}
				// lock(this) keeps two watcher handlers from reloading at the same time. Created
				// reloads and then runs RP so new presets can be learned; Deleted only reloads;
				// other statuses do nothing.
				lock (this)
				{
					switch (e.Status)
					{
					case FolderWatcher.WatcherEventType.Created:
						CP();
						RP();
						return;
					case FolderWatcher.WatcherEventType.Deleted:
						CP();
						return;
					}
				}
			}
		}

		private void WP()
		{
			CP();
		}

		/// <summary>
		/// Reloads presets from disk, then refreshes the preset page when dzc finds it, then calls
		/// MY().
		/// </summary>
		private void CP()
		{
			PresetContainer.Instance.Load();
			IPage control = dzc(SJ.MY(8002));
			if (control != null)
			{
				control.MY();
			}
			MY();
		}

		public void RP()
		{
			// Without a current profile nothing is learned, but MY() at the end still runs.
			if (LearningSettings.Instance.HasCurrentProfile())
			{
				// DetectionSalvage stays true only while the candidate list is built and the
				// dialog is shown, and is set back to false afterwards.
				LearningSettings.Instance.DetectionSalvage = true;
				List<PresetItem> list = new List<PresetItem>();
				foreach (PresetItem item in PresetContainer.Instance.Presets)
				{
					PresetItem preset = item;
					LearningItem learningItem = LearningSettings.Instance.GetLearningItem(preset);
					// Candidates are presets whose learning item is still a default-mode item that
					// the user has not edited.
					if (learningItem.DefaultMode && !learningItem.UserModified)
					{
						list.Add(preset);
					}
				}
				if (list.Count > 0)
				{
					LearningDialog dialog = new LearningDialog(list, tk, dyk());
					if (dialog.ShowDialog(this) == DialogResult.OK)
					{
						LearningProfile profile = LearningSettings.Instance.GetProfile(AppPreferences.Instance.VoiceProfile);
						if (profile != null)
						{
							// UniqueID is a string, so += 1 appends the text "1": "abc" becomes
							// "abc1". That change to the ID comes before Save.
							profile.UniqueID += 1;
						}
						LearningSettings.Instance.Save();
					}
				}
				LearningSettings.Instance.DetectionSalvage = false;
			}
			MY();
		}

		/// <summary>
		/// Sound-effect folder watcher: created and deleted files both lead to a full reload; other
		/// statuses and events seen while IgnoreSFXMonitor is set are ignored.
		/// </summary>
		private void YY(object sender, FolderChangeEventArgs e)
		{
			if (!IgnoreSFXMonitor)
			{
				if (InvokeRequired)
				{
					FolderWatcher.UpdateRequestHandler callback = new FolderWatcher.UpdateRequestHandler(this.YY);
					BeginInvoke(callback, new object[] { sender, e });
					return;
				}
				lock (this)
				{
					switch (e.Status)
					{
					case FolderWatcher.WatcherEventType.Created:
						VP();
						return;
					case FolderWatcher.WatcherEventType.Deleted:
						VP();
						return;
					}
				}
			}
		}

		private void TP()
		{
			VP();
		}

		private void VP()
		{
			SfxManager.Instance.Reload();
			IPage control = dzc(SJ.MY(8021));
			if (control != null)
			{
				control.MY();
			}
		}

		/// <summary>
		/// Background folder watcher, following the same rules as the sound-effect watcher but
		/// gated by IgnoreBackgroundMonitor.
		/// </summary>
		private void SY(object sender, FolderChangeEventArgs e)
		{
			if (!IgnoreBackgroundMonitor)
			{
				if (InvokeRequired)
				{
					FolderWatcher.UpdateRequestHandler callback = new FolderWatcher.UpdateRequestHandler(this.SY);
					BeginInvoke(callback, new object[] { sender, e });
					return;
				}
				lock (this)
				{
					switch (e.Status)
					{
					case FolderWatcher.WatcherEventType.Created:
						QP();
						return;
					case FolderWatcher.WatcherEventType.Deleted:
						QP();
						return;
					}
				}
			}
		}

		private void DP()
		{
			QP();
		}

		private void QP()
		{
			BackgroundManager.Instance.Refresh();
			IPage control = dzc(SJ.MY(8040));
			if (control != null)
			{
				control.MY();
			}
		}

		private void OY(object sender, EventArgs e)
		{
			OY();
		}

		private void IY(object sender, EventArgs e)
		{
			ZP();
		}

		public void ZP()
		{
			// Flips TalkKeyOn and then calls VY().
			AppPreferences.Instance.TalkKeyOn = !AppPreferences.Instance.TalkKeyOn;
			bool flag = AppPreferences.Instance.TalkKeyValue != string.Empty;
			VY();
		}

		/// <summary>
		/// Nothing changes on Cancel. On OK the alarm list is replaced and saved, then zp is
		/// started when alarms remain and stopped when the list is empty.
		/// </summary>
		public void UP()
		{
			AlarmsDialog dialog = new AlarmsDialog();
			dialog.PlaybackStream = this.tk;
			dialog.Alarms = AlarmScheduler.Instance.Alarms;
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				AlarmScheduler.Instance.Alarms = dialog.Alarms;
				AlarmScheduler.Instance.Save();
				if (AlarmScheduler.Instance.Alarms.Count > 0)
				{
					// The Enabled check keeps a running zp from being started a second time.
					if (!zp.Enabled)
					{
						zp.Enabled = true;
						zp.Start();
					}
				}
				else
				{
					zp.Enabled = false;
					zp.Stop();
				}
			}
		}

		/// <summary>
		/// Toggles between BACKGROUNDS and MAIN in the same way VY does for TWEAK; entering
		/// BACKGROUNDS also calls PostEffectsManager.Instance.MY().
		/// </summary>
		private void XY(object sender, EventArgs e)
		{
			SS();
			if (AppPreferences.Instance.ViewMode == ViewModeType.BACKGROUNDS)
			{
				AppPreferences.Instance.ViewMode = ViewModeType.MAIN;
			}
			else
			{
				AppPreferences.Instance.ViewMode = ViewModeType.BACKGROUNDS;
				PostEffectsManager.Instance.MY();
			}
			Invalidate();
		}

		/// <summary>
		/// Starts the selected background when nothing is playing and stops playback otherwise.
		/// LastBackgroundSet is recorded on both paths once MY(background) allows it.
		/// </summary>
		public void GY(object sender, EventArgs e)
		{
			BackgroundItem background = BackgroundManager.Instance.GetItem(AppPreferences.Instance.BackgroundFile);
			if (background != null)
			{
				if (MY(background))
				{
					AppPreferences.Instance.LastBackgroundSet = background.SoundFile;
					if (!BackgroundManager.Instance.IsPlaying)
					{
						// The volume and the background are set before Play so playback starts at
						// the stored volume.
						float volumePercent = AppPreferences.Instance.BackgroundSoundVolume;
						BackgroundManager.Instance.SetVolume(tk, volumePercent);
						BackgroundManager.Instance.SetBackground(tk, background, true);
						BackgroundManager.Instance.Play(tk);
					}
					else
					{
						BackgroundManager.Instance.Stop(tk);
					}
				}
			}
		}

		private bool MY(BackgroundItem background)
		{
			bool result = true;
			// Backgrounds that need a certificate or a purchase must pass the NSY check once;
			// SkipTrial records that so later plays skip it.
			if ((background.RequiresCertificate || background.RequiresPurchase) && !background.SkipTrial)
			{
				if (!NSY.YY(background.ProductID, string.Empty, background.GetLocalizedProductName(), false, true))
				{
					result = false;
				}
				else
				{
					background.SkipTrial = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true only when NSY.MY reports PSY.Purchased for the item's product; any other
		/// status gives false.
		/// </summary>
		private bool YY(BackgroundItem background)
		{
			bool result = true;
			SSY status = NSY.MY(background.ProductID);
			if (status.Status != PSY.Purchased)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// The slider value is a percentage: 40 gives 0.4f. Nothing is stored when no background
		/// item is selected, and SoundCache is stopped after each change.
		/// </summary>
		public void YY(object sender, int value)
		{
			BackgroundItem background = BackgroundManager.Instance.GetItem(AppPreferences.Instance.BackgroundFile);
			if (background != null)
			{
				float num = value / 100f;
				AppPreferences.Instance.BackgroundSoundVolume = num;
				if (background != null)
				{
					BackgroundManager.Instance.SetVolume(tk, num);
				}
				SoundCache.Instance.Stop();
			}
		}

		private void OP()
		{
			IPage control = dzc(SJ.MY(8040));
			if (control != null)
			{
				(control as BackgroundsPage).SY();
			}
		}

		private void SY(object sender, string first, string second, string third)
		{
			// Called with three strings that are passed to MY unchanged after the call is posted
			// to the UI thread.
			if (InvokeRequired)
			{
				NewVersionHandler callback = new NewVersionHandler(this.SY);
				var asyncResult = BeginInvoke(callback, new object[] { sender, first, second, third });
				return;
			}
			// EventHub.Instance.PY is only reached when NS is set, the check call returns false and GY is set.
			if (AppPreferences.Instance.PromptNewUpdateDlg && !MY(false, true, true, first, second, third) && AppPreferences.Instance.TipOfDay)
			{
				EventHub.Instance.RaiseYE(this);
			}
		}

		/// <summary>
		/// True only when the SwitchPlayback value under the current-user key is the string
		/// "beforeEffects". A missing key or value, a non-string value that makes the cast throw,
		/// or any other exception all give false.
		/// </summary>
		private bool dyz()
		{
			bool result = false;
			try
			{
				Microsoft.Win32.RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
				if (currentUser != null)
				{
					Microsoft.Win32.RegistryKey registryKey = currentUser.OpenSubKey("Software\\ZalriDor\\Voice Morph Pro\\5.0\\ZalriDor.VoiceMorphPro.Program", true);
					if (registryKey != null)
					{
						object value = registryKey.GetValue("SwitchPlayback");
						if (value != null)
						{
							result = ((string)value == "beforeEffects");
						}
					}
				}
			}
			catch
			{
			}
			return result;
		}

		private void HY(object state)
		{
			tk.SetSpectralPoints(SpectralEnvelope.Instance.SpectralPoints);
		}

		private void JY(object sender, EventArgs e)
		{
			XP();
		}

		/// <summary>
		/// The add-on dialog is modal, so every IPage in zi is refreshed only after it closes, and
		/// each one then reflects any add-ons activated there.
		/// </summary>
		public void XP()
		{
			AddOnActivation.ActivateAddOns dialog = new AddOnActivation.ActivateAddOns();
			dialog.Owner = this;
			dialog.ShowDialog(this);
			foreach (Control control in zi.Controls)
			{
				IPage panel = control as IPage;
				if (panel != null)
				{
					panel.MY();
				}
			}
		}

		private void MY(Image image)
		{
			vo.Image = image;
		}

		private void GP()
		{
			bool state = AppPreferences.Instance.StandardUIFlag;
		}

		/// <summary>
		/// Does the same steps as CP: reload the presets, refresh the preset page, then call MY().
		/// </summary>
		private void JP()
		{
			PresetContainer.Instance.Load();
			IPage control = dzc(SJ.MY(8002));
			if (control != null)
			{
				control.MY();
			}
			MY();
		}

		private void AP(float first, float second)
		{
			vp.Level = first;
			vp.Peak = second;
		}

		private void NY(float value)
		{
			IPage control = dzc(SJ.MY(8115));
			if (control != null)
			{
				(control as TweakVoicePage).SetTimbreStrength(value);
			}
		}

		private void AY(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem != null)
			{
				HY(toolStripMenuItem.Text);
			}
		}

		/// <summary>
		/// Does nothing when the title is already active or no profile has that title. Otherwise it
		/// switches the profile, reapplies the last preset under it and refreshes the voice list.
		/// </summary>
		public void HY(string profileTitle)
		{
			if (AppPreferences.Instance.VoiceProfile != profileTitle)
			{
				LearningProfile profile = LearningSettings.Instance.GetProfile(profileTitle);
				if (profile != null)
				{
					AppPreferences.Instance.VoiceProfile = profileTitle;
					PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
					if (preset != null)
					{
						SY(preset, true);
					}
					IPage control = dzc(SJ.MY(8002));
					if (control != null)
					{
						(control as VoiceListPage).WY();
					}
				}
			}
		}

		/// <summary>
		/// Removes every profile whose title equals the menu text, not only the first one, after
		/// the user answers Yes. The profile file that GetProfile finds is deleted from disk when
		/// it exists.
		/// </summary>
		private void FY(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem != null)
			{
				string text = toolStripMenuItem.Text;
				DialogResult dialogResult = MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.REMOVE_PROFILE_MESSAGE, text), MorphVOXPro.MyResources.REMOVE_PROFILE_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
				if (dialogResult == DialogResult.Yes)
				{
					LearningProfile profile = LearningSettings.Instance.GetProfile(text);
					if (profile != null)
					{
						string filePath = profile.FilePath;
						if (System.IO.File.Exists(filePath))
						{
							System.IO.File.Delete(filePath);
						}
					}
					List<LearningProfile> list = new List<LearningProfile>();
					if (LearningSettings.Instance.Profiles != null)
					{
						foreach (LearningProfile item in LearningSettings.Instance.Profiles)
						{
							if (item.Title != text)
							{
								list.Add(item);
							}
						}
					}
					LearningSettings.Instance.Profiles = list.ToArray();
					LearningSettings.Instance.Save();
					// When the removed profile was the active one, the first remaining profile
					// takes its place, or the empty string when none remain.
					if (AppPreferences.Instance.VoiceProfile == text)
					{
						AppPreferences.Instance.VoiceProfile = string.Empty;
						if (LearningSettings.Instance.Profiles.Length != 0)
						{
							AppPreferences.Instance.VoiceProfile = LearningSettings.Instance.Profiles[0].Title;
						}
					}
					VoiceListPage presetList = dzc(SJ.MY(8002)) as VoiceListPage;
					if (presetList != null)
					{
						// The list is rebuilt and the last-used preset selected again, because the
						// removed profile's items no longer apply.
						presetList.MY();
						presetList.YY(PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset));
					}
					MY();
				}
			}
		}

		/// <summary>
		/// Uses Invoke, so the calling thread waits until the item exists. An item is added only
		/// when a plugin descriptor is found for the title; FP adds every item and sets the icon
		/// only when a descriptor exists.
		/// </summary>
		private void PY(object sender, string title)
		{
			if (InvokeRequired)
			{
				MenuHandler callback = new MenuHandler(PY);
				Invoke(callback, new object[] { sender, title });
				return;
			}
			EventHandler handler = HY;
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(title, null, handler);
			PluginDescriptor icon = PluginManager.Instance.GetPluginDescriptor(title);
			if (icon != null)
			{
				toolStripMenuItem.Image = icon.SmallIcon.ToBitmap();
				toolStripMenuItem.ForeColor = A.DarkMenuColorTable.SY;
				int index = xb.DropDownItems.Add(toolStripMenuItem);
			}
		}

		/// <summary>
		/// Detaches HY from each old item before clearing, then rebuilds one item per name from
		/// GetMenuNames, in the order given.
		/// </summary>
		private void FP()
		{
			foreach (ToolStripItem item in xb.DropDownItems)
			{
				item.Click -= HY;
			}
			xb.DropDownItems.Clear();
			List<string> list = PluginManager.Instance.GetMenuNames();
			if (list.Count > 0)
			{
				EventHandler handler = HY;
				using (List<string>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string text = enumerator.Current;
						ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(text, null, handler);
						toolStripMenuItem.ForeColor = A.DarkMenuColorTable.SY;
						xb.DropDownItems.Add(toolStripMenuItem);
						PluginDescriptor icon = PluginManager.Instance.GetPluginDescriptor(text);
						if (icon != null)
						{
							toolStripMenuItem.Image = icon.SmallIcon.ToBitmap();
						}
					}
				}
			}
		}

		/// <summary>
		/// Invoke blocks the calling thread until FP has rebuilt the menu on the UI thread.
		/// </summary>
		private void LY(object state)
		{
			if (InvokeRequired)
			{
				SenderHandler callback = new SenderHandler(LY);
				Invoke(callback, new object[] { state });
				return;
			}
			FP();
		}

		public void MK()
		{
			tk.BY();
		}

		/// <summary>
		/// Passes the data to tk at the current FXVolume, and does nothing while tk is null.
		/// </summary>
		public void MY(byte[] data, bool flag, SoundDoneHandler context)
		{
			if (tk != null)
			{
				tk.MY(data, flag, AppPreferences.Instance.FXVolume, context);
			}
		}

		public void YK()
		{
			MK();
		}
	}
}
