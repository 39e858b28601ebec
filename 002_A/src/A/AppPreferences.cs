/*
 * Keeps the application's settings in one process-wide table of PrefsItem entries keyed by string,
 * exposes each setting as a typed property, and persists the table as an XML array of PrefsItem.
 * Typed getters and the SetValue overloads all pass through GetItem and SetItem, and points,
 * sizes, colors and post effects are split into several scalar entries under derived keys. Getters
 * built on GetInt, GetBool, GetDouble or GetString write their default back when an entry is
 * missing, so reading a setting also adds it to what Save writes. Load clears the table before
 * reading. If a file fails to deserialize, Load deletes it and falls back to a backup copy made on
 * an earlier successful load.
 */
namespace A
{
	using System;
	using System.Collections;
	using System.Configuration;
	using System.Drawing;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.Serialization;
	using ZalriDor.MorphGlue;
	using ZalriDor.VoiceMorph;

	public partial class AppPreferences
	{
		/// <summary>
		/// The single shared instance, created by the static constructor before first use; the
		/// private constructor keeps callers from making another table, so every caller sees the
		/// same settings through Instance.
		/// </summary>
		private static AppPreferences instance;

		static AppPreferences()
		{
			instance = new AppPreferences();
		}

		/// <summary>
		/// Maps a key string to its PrefsItem. A key is either a PrefKey name or a name derived by
		/// appending an SJ.MY(...) result to one, as for the two halves of a point.
		/// </summary>
		private Hashtable items = new Hashtable();

		private AppPreferences()
		{
		}

		public static AppPreferences Instance
		{
			get { return instance; }
		}

		public void Clear()
		{
			// Load calls this first, so reading a file replaces the settings rather than merging
			// with them.
			items.Clear();
		}

		public void Remove(PrefKey key)
		{
			// Removes only the entry whose key is exactly the enum name. Points, sizes, colors and
			// effects live under derived keys, so their parts stay in the table.
			items.Remove(key.ToString());
		}

		private PrefsItem GetItem(string key)
		{
			// Returns null both when the key is absent and when the stored object is not a
			// PrefsItem. It never inserts, which lets DuplexOn and the device getters test
			// presence without creating an entry.
			return items[key] as PrefsItem;
		}

		private PrefsItem GetItem(PrefKey key)
		{
			return GetItem(key.ToString());
		}

		private void SetItem(PrefsItem item)
		{
			// A new key is added. An existing key is replaced only when the new item's ValueType
			// equals the stored one, so a write of a different type is silently dropped. Any
			// exception, such as the ArgumentNullException from a null key, is swallowed and
			// leaves the table unchanged.
			try
			{
				if (!items.ContainsKey(item.Key))
				{
					items.Add(item.Key, item);
				}
				else if ((items[item.Key] as PrefsItem).ValueType == item.ValueType)
				{
					items[item.Key] = item;
				}
			}
			catch
			{
			}
		}

		public string PrefsFilePath
		{
			// The settings file inside PrefsFolder, named by SJ.MY(19333).
			get { return Path.Combine(PrefsFolder, SJ.MY(19333)); }
		}

		public string PrefsFolder
		{
			get
			{
				// Built by plain concatenation, not Path.Combine: the roaming application-data
				// folder, then the company and product names from the assembly, joined by
				// SJ.MY(7358) strings and ended with SJ.MY(19354).
				return string.Concat(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SJ.MY(7358), Application.CompanyName, SJ.MY(7358), Application.ProductName, SJ.MY(19354) });
			}
		}

		public Point AppLocation
		{
			// Stored as two int entries through the Point overloads. A missing entry reads back as
			// 0, so an unsaved location is (0,0).
			get { return GetPoint(PrefKey.AppLocation5); }
			set { SetValue(PrefKey.AppLocation5, value); }
		}

		public Size AppSize
		{
			// Width and height are kept as two int entries. Unset parts read and are stored as 0,
			// giving Size.Empty.
			get { return GetSize(PrefKey.AppSize5); }
			set { SetValue(PrefKey.AppSize5, value); }
		}

		public Size AppMinSize
		{
			get { return GetSize(PrefKey.AppMinSize5); }
			set { SetValue(PrefKey.AppMinSize5, value); }
		}

		public FormWindowState AppWindowState
		{
			get
			{
				FormWindowState state = FormWindowState.Normal;
				string text = GetString(PrefKey.AppWindowState);
				// An empty string means unset and yields Normal. The value is kept as the enum
				// name and parsed ignoring case.
				if (text != string.Empty)
				{
					state = (FormWindowState)Enum.Parse(typeof(FormWindowState), text, true);
				}
				return state;
			}
			set { SetValue(PrefKey.AppWindowState, value.ToString()); }
		}

		public float PitchShift
		{
			get
			{
				float shift = (float)GetDouble(PrefKey.PitchShift);
				// Zero is treated as unset. A missing entry reads as 0 through GetDouble, is
				// turned into 1 and written back, so a fresh table returns 1 and a stored 0 is
				// never returned.
				if (shift == 0f)
				{
					shift = 1f;
					SetValue(PrefKey.PitchShift, (double)shift);
				}
				return shift;
			}
			set { SetValue(PrefKey.PitchShift, (double)value); }
		}

		public int FFTFrame
		{
			// The first read of a missing entry stores the default, 2048 here and 8 for STFT, so
			// the defaults end up in the saved file.
			get { return GetInt(PrefKey.FFTFrame, 2048); }
			set { SetValue(PrefKey.FFTFrame, value); }
		}

		public int STFT
		{
			get { return GetInt(PrefKey.STFT, 8); }
			set { SetValue(PrefKey.STFT, value); }
		}

		public float TimbreShift
		{
			// Floats go through the double SetValue overload and are cast back on read. A missing
			// entry gives 0.
			get { return (float)GetDouble(PrefKey.TimbreShift); }
			set { SetValue(PrefKey.TimbreShift, (double)value); }
		}

		public float TimbreStrength
		{
			get { return (float)GetDouble(PrefKey.TimbreStrength); }
			set { SetValue(PrefKey.TimbreStrength, (double)value); }
		}

		public ViewModeType ViewMode
		{
			get
			{
				ViewModeType mode = ViewModeType.SOUNDFX;
				// Unlike AppWindowState, parse failures are caught here, so an unknown stored name
				// falls back to SOUNDFX.
				try
				{
					string text = GetString(PrefKey.ViewMode);
					if (text != string.Empty)
					{
						mode = (ViewModeType)Enum.Parse(typeof(ViewModeType), text, true);
					}
				}
				catch
				{
				}
				return mode;
			}
			set { SetValue(PrefKey.ViewMode, value.ToString()); }
		}

		public bool IsCompactMode
		{
			// Defaults to false, which GetBool stores on the first read.
			get { return GetBool(PrefKey.IsCompactMode); }
			set { SetValue(PrefKey.IsCompactMode, value); }
		}

		public Size PreCompactSize
		{
			get { return GetSize(PrefKey.PreCompactSize); }
			set { SetValue(PrefKey.PreCompactSize, value); }
		}

		public Size PreCompactMinSize
		{
			get { return GetSize(PrefKey.PreCompactMinSize); }
			set { SetValue(PrefKey.PreCompactMinSize, value); }
		}

		public string SkinName
		{
			// An unset skin reads as an empty string, and that empty entry is stored.
			get { return GetString(PrefKey.SkinName); }
			set { SetValue(PrefKey.SkinName, value); }
		}

		public int EQBand30
		{
			// The ten EQ band getters each read an int with default 0; a missing band is stored as
			// 0 on its first read.
			get { return GetInt(PrefKey.EQBand30); }
			set { SetValue(PrefKey.EQBand30, value); }
		}

		public int EQBand60
		{
			get { return GetInt(PrefKey.EQBand60); }
			set { SetValue(PrefKey.EQBand60, value); }
		}

		public int EQBand125
		{
			get { return GetInt(PrefKey.EQBand125); }
			set { SetValue(PrefKey.EQBand125, value); }
		}

		public int EQBand250
		{
			get { return GetInt(PrefKey.EQBand250); }
			set { SetValue(PrefKey.EQBand250, value); }
		}

		public int EQBand500
		{
			get { return GetInt(PrefKey.EQBand500); }
			set { SetValue(PrefKey.EQBand500, value); }
		}

		public int EQBand1000
		{
			get { return GetInt(PrefKey.EQBand1000); }
			set { SetValue(PrefKey.EQBand1000, value); }
		}

		public int EQBand2000
		{
			get { return GetInt(PrefKey.EQBand2000); }
			set { SetValue(PrefKey.EQBand2000, value); }
		}

		public int EQBand4000
		{
			get { return GetInt(PrefKey.EQBand4000); }
			set { SetValue(PrefKey.EQBand4000, value); }
		}

		public int EQBand8000
		{
			get { return GetInt(PrefKey.EQBand8000); }
			set { SetValue(PrefKey.EQBand8000, value); }
		}

		public int EQBand16000
		{
			get { return GetInt(PrefKey.EQBand16000); }
			set { SetValue(PrefKey.EQBand16000, value); }
		}

		public int PreEQBand30
		{
			// A second set of ten band values that follows the same key-and-default pattern as the
			// EQ bands above.
			get { return GetInt(PrefKey.PreEQBand30); }
			set { SetValue(PrefKey.PreEQBand30, value); }
		}

		public int PreEQBand60
		{
			get { return GetInt(PrefKey.PreEQBand60); }
			set { SetValue(PrefKey.PreEQBand60, value); }
		}

		public int PreEQBand125
		{
			get { return GetInt(PrefKey.PreEQBand125); }
			set { SetValue(PrefKey.PreEQBand125, value); }
		}

		public int PreEQBand250
		{
			get { return GetInt(PrefKey.PreEQBand250); }
			set { SetValue(PrefKey.PreEQBand250, value); }
		}

		public int PreEQBand500
		{
			get { return GetInt(PrefKey.PreEQBand500); }
			set { SetValue(PrefKey.PreEQBand500, value); }
		}

		public int PreEQBand1000
		{
			get { return GetInt(PrefKey.PreEQBand1000); }
			set { SetValue(PrefKey.PreEQBand1000, value); }
		}

		public int PreEQBand2000
		{
			get { return GetInt(PrefKey.PreEQBand2000); }
			set { SetValue(PrefKey.PreEQBand2000, value); }
		}

		public int PreEQBand4000
		{
			get { return GetInt(PrefKey.PreEQBand4000); }
			set { SetValue(PrefKey.PreEQBand4000, value); }
		}

		public int PreEQBand8000
		{
			get { return GetInt(PrefKey.PreEQBand8000); }
			set { SetValue(PrefKey.PreEQBand8000, value); }
		}

		public int PreEQBand16000
		{
			get { return GetInt(PrefKey.PreEQBand16000); }
			set { SetValue(PrefKey.PreEQBand16000, value); }
		}

		public string TempDir
		{
			get
			{
				string dir = GetString(PrefKey.TempDir);
				// An empty entry is replaced by the system temp path and written back, so later
				// reads return that stored path even if the system temp path changes.
				if (dir == string.Empty)
				{
					dir = Path.GetTempPath();
					SetValue(PrefKey.TempDir, dir);
				}
				return dir;
			}
			set { SetValue(PrefKey.TempDir, value); }
		}

		public bool MuteMicrophone
		{
			get { return GetBool(PrefKey.MuteMicrophone, false); }
			set { SetValue(PrefKey.MuteMicrophone, value); }
		}

		public bool AudioEngineOn
		{
			// Defaults to true, unlike most flags here; the true is stored on the first read.
			get { return GetBool(PrefKey.AudioEngineOn, true); }
			set { SetValue(PrefKey.AudioEngineOn, value); }
		}

		public bool DuplexOn
		{
			get
			{
				PrefsItem item = GetItem(PrefKey.DuplexOn);
				// Presence is tested with GetItem, which does not insert, so an absent entry gives
				// true without being stored.
				if (item != null)
				{
					return GetBool(PrefKey.DuplexOn);
				}
				return true;
			}
			set { SetValue(PrefKey.DuplexOn, value); }
		}

		public bool UseWAS
		{
			get
			{
				// A stored value wins. Otherwise the answer is derived and stored. If
				// UseDirectShow also has no entry, both flags become true when no PlaybackDevice
				// entry exists and false when one does. If UseDirectShow already has an entry,
				// UseWAS becomes false. Example: an empty table gives true for both, while a table
				// holding only a PlaybackDevice gives false for both.
				PrefsItem item = GetItem(PrefKey.UseWAS);
				if (item != null)
				{
					return item.BoolValue;
				}
				item = GetItem(PrefKey.UseDirectShow);
				bool useWas = item == null;
				if (useWas)
				{
					item = GetItem(PrefKey.PlaybackDevice);
					useWas = item == null;
					SetValue(PrefKey.UseDirectShow, useWas);
				}
				SetValue(PrefKey.UseWAS, useWas);
				return useWas;
			}
			set { SetValue(PrefKey.UseWAS, value); }
		}

		public bool ExclusiveMode
		{
			get
			{
				// Unlike DuplexOn, a missing entry is stored as false before returning.
				PrefsItem item = GetItem(PrefKey.ExclusiveMode);
				if (item != null)
				{
					return item.BoolValue;
				}
				SetValue(PrefKey.ExclusiveMode, false);
				return false;
			}
			set { SetValue(PrefKey.ExclusiveMode, value); }
		}

		public bool LoadOnStartup
		{
			get
			{
				// The getter ignores the stored entry and reports whether the shortcut file named
				// by SJ.MY(19363) exists in the user's Startup folder, so removing that file by
				// hand turns the setting off.
				return File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), SJ.MY(19363)));
			}
			set
			{
				string shortcutPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
				shortcutPath = Path.Combine(shortcutPath, SJ.MY(19363));
				// The shortcut is created only when missing and deleted only when present, so
				// repeating a set does not rewrite or fail on the file; the value is then also
				// recorded in the table.
				if (value)
				{
					if (!File.Exists(shortcutPath))
					{
						string exePath = Assembly.GetExecutingAssembly().Location;
						// The shell object is created late-bound from the COM class id in
						// SJ.MY(19388). The shortcut targets this assembly's location, its icon
						// location appends SJ.MY(19461) to that path, and Save writes it to disk.
						IWshRuntimeLibrary.WshShell shell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid(SJ.MY(19388))));
						IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutPath);
						shortcut.TargetPath = exePath;
						shortcut.IconLocation = string.Concat(exePath, SJ.MY(19461));
						shortcut.Save();
					}
				}
				else if (File.Exists(shortcutPath))
				{
					File.Delete(shortcutPath);
				}
				SetValue(PrefKey.LoadOnStartup, value);
			}
		}

		public bool UseDirectShow
		{
			get
			{
				// A stored value wins. Otherwise UseWAS and UseDirectShow are both set to whether
				// no PlaybackDevice entry exists, matching the first branch of UseWAS.
				PrefsItem item = GetItem(PrefKey.UseDirectShow);
				if (item != null)
				{
					return item.BoolValue;
				}
				item = GetItem(PrefKey.PlaybackDevice);
				bool useWas = item == null;
				SetValue(PrefKey.UseWAS, useWas);
				SetValue(PrefKey.UseDirectShow, useWas);
				return useWas;
			}
			set { SetValue(PrefKey.UseDirectShow, value); }
		}

		public Guid PlaybackDevice
		{
			get
			{
				// Kept as the GUID's string form. Absence yields Guid.Empty without adding an
				// entry, and that absence is what UseWAS and UseDirectShow test.
				PrefsItem item = GetItem(PrefKey.PlaybackDevice);
				if (item != null)
				{
					return new Guid(GetString(PrefKey.PlaybackDevice));
				}
				return Guid.Empty;
			}
			set { SetValue(PrefKey.PlaybackDevice, value.ToString()); }
		}

		public Guid RecordDevice
		{
			get
			{
				PrefsItem item = GetItem(PrefKey.RecordDevice);
				if (item != null)
				{
					return new Guid(GetString(PrefKey.RecordDevice));
				}
				return Guid.Empty;
			}
			set { SetValue(PrefKey.RecordDevice, value.ToString()); }
		}

		public string PlaybackDeviceDS
		{
			get
			{
				// The string device ids read as empty when absent and, like the GUID devices, are
				// not inserted by the presence check.
				PrefsItem item = GetItem(PrefKey.PlaybackDeviceDS);
				if (item != null)
				{
					return GetString(PrefKey.PlaybackDeviceDS);
				}
				return string.Empty;
			}
			set { SetValue(PrefKey.PlaybackDeviceDS, value.ToString()); }
		}

		public string RecordDeviceDS
		{
			get
			{
				PrefsItem item = GetItem(PrefKey.RecordDeviceDS);
				if (item != null)
				{
					return GetString(PrefKey.RecordDeviceDS);
				}
				return string.Empty;
			}
			set { SetValue(PrefKey.RecordDeviceDS, value.ToString()); }
		}

		public float FullDuplexDelay
		{
			get { return (float)GetDouble(PrefKey.FullDuplexDelay, 0d); }
			set { SetValue(PrefKey.FullDuplexDelay, (double)value); }
		}

		public bool InternalPlayback
		{
			get
			{
				// The default is true only when both other playback paths are off. Reading them
				// may seed UseDirectShow and UseWAS. Because && short-circuits, UseWAS is not read
				// when UseDirectShow is true.
				bool defaultValue = !UseDirectShow && !UseWAS;
				return GetBool(PrefKey.InternalPlayback, defaultValue);
			}
			set { SetValue(PrefKey.InternalPlayback, value); }
		}

		public string TalkKeyValue
		{
			// Key values are plain strings that are empty when unset. Their matching On flags
			// default to false.
			get { return GetString(PrefKey.TalkKeyValue); }
			set { SetValue(PrefKey.TalkKeyValue, value); }
		}

		public bool TalkKeyOn
		{
			get { return GetBool(PrefKey.TalkKeyOn, false); }
			set { SetValue(PrefKey.TalkKeyOn, value); }
		}

		public string BypassKeyValue
		{
			get { return GetString(PrefKey.BypassKeyValue); }
			set { SetValue(PrefKey.BypassKeyValue, value); }
		}

		public bool BypassKeyOn
		{
			get { return GetBool(PrefKey.BypassKeyOn, false); }
			set { SetValue(PrefKey.BypassKeyOn, value); }
		}

		public string MuteKeyValue
		{
			get { return GetString(PrefKey.MuteKeyValue); }
			set { SetValue(PrefKey.MuteKeyValue, value); }
		}

		public bool MuteKeyOn
		{
			get { return GetBool(PrefKey.MuteKeyOn, false); }
			set { SetValue(PrefKey.MuteKeyOn, value); }
		}

		public bool KMSFListenOn
		{
			get { return GetBool(PrefKey.KMSFListenOn); }
			set { SetValue(PrefKey.KMSFListenOn, value); }
		}

		public string KMSFListenValue
		{
			get { return GetString(PrefKey.KMSFListenValue); }
			set { SetValue(PrefKey.KMSFListenValue, value); }
		}

		public bool KMSFPlayOn
		{
			get { return GetBool(PrefKey.KMSFPlayOn); }
			set { SetValue(PrefKey.KMSFPlayOn, value); }
		}

		public string KMSFPlayValue
		{
			get { return GetString(PrefKey.KMSFPlayValue); }
			set { SetValue(PrefKey.KMSFPlayValue, value); }
		}

		public bool KMSFNextOn
		{
			// The getter always returns false whatever was stored, while the setter still records
			// the value. Load also writes false here after reading a file. The other three Next
			// and Prev flags below behave the same way.
			get { return false; }
			set { SetValue(PrefKey.KMSFNextOn, value); }
		}

		public string KMSFNextValue
		{
			get { return GetString(PrefKey.KMSFNextValue); }
			set { SetValue(PrefKey.KMSFNextValue, value); }
		}

		public bool KMSFPrevOn
		{
			get { return false; }
			set { SetValue(PrefKey.KMSFPrevOn, value); }
		}

		public string KMSFPrevValue
		{
			get { return GetString(PrefKey.KMSFPrevValue); }
			set { SetValue(PrefKey.KMSFPrevValue, value); }
		}

		public bool KMAListenOn
		{
			get { return GetBool(PrefKey.KMAListenOn); }
			set { SetValue(PrefKey.KMAListenOn, value); }
		}

		public string KMAListenValue
		{
			get { return GetString(PrefKey.KMAListenValue); }
			set { SetValue(PrefKey.KMAListenValue, value); }
		}

		public bool KMANextOn
		{
			get { return false; }
			set { SetValue(PrefKey.KMANextOn, value); }
		}

		public string KMANextValue
		{
			get { return GetString(PrefKey.KMANextValue); }
			set { SetValue(PrefKey.KMANextValue, value); }
		}

		public bool KMAPrevOn
		{
			get { return false; }
			set { SetValue(PrefKey.KMAPrevOn, value); }
		}

		public string KMAPrevValue
		{
			get { return GetString(PrefKey.KMAPrevValue); }
			set { SetValue(PrefKey.KMAPrevValue, value); }
		}

		public bool KMCCurTimeOn
		{
			get { return GetBool(PrefKey.KMCCurTimeOn); }
			set { SetValue(PrefKey.KMCCurTimeOn, value); }
		}

		public string KMCCurTimeValue
		{
			get { return GetString(PrefKey.KMCCurTimeValue); }
			set { SetValue(PrefKey.KMCCurTimeValue, value); }
		}

		public bool KMListenOn
		{
			get { return GetBool(PrefKey.KMListenOn); }
			set { SetValue(PrefKey.KMListenOn, value); }
		}

		public string KMListenValue
		{
			get { return GetString(PrefKey.KMListenValue); }
			set { SetValue(PrefKey.KMListenValue, value); }
		}

		public Guid LastPreset
		{
			get
			{
				string text = GetString(PrefKey.LastPreset);
				// An empty string, which is also what a first read stores, means no preset and
				// gives Guid.Empty. Any other text is parsed with the Guid constructor.
				if (text != string.Empty)
				{
					return new Guid(text);
				}
				return Guid.Empty;
			}
			set
			{
				Guid preset = value;
				SetValue(PrefKey.LastPreset, preset.ToString());
			}
		}

		public int MorphThreshold
		{
			get { return GetInt(PrefKey.MorphThreshold, 0); }
			set { SetValue(PrefKey.MorphThreshold, value); }
		}

		public bool EchoCancel
		{
			get { return GetBool(PrefKey.EchoCancel, false); }
			set { SetValue(PrefKey.EchoCancel, value); }
		}

		public bool TipOfDay
		{
			get { return GetBool(PrefKey.TipOfDay, true); }
			set { SetValue(PrefKey.TipOfDay, value); }
		}

		public int TipOfDayIndex
		{
			get { return GetInt(PrefKey.TipOfDayIndex, 0); }
			set { SetValue(PrefKey.TipOfDayIndex, value); }
		}

		public bool Use24HourClock
		{
			get { return GetBool(PrefKey.Use24HourClock, false); }
			set { SetValue(PrefKey.Use24HourClock, value); }
		}

		public PostEffect GetPostEffect(EffectType type)
		{
			// The key is the enum name followed by the SJ.MY(19466) string. GetPostEffect(string)
			// splits on that same string to recover the type.
			string key = string.Concat(type.ToString(), SJ.MY(19466));
			return GetPostEffect(key);
		}

		public void SetPostEffect(PostEffect effect)
		{
			// Builds the same key from the effect's own EffectsType, so a later GetPostEffect with
			// that type reads it back.
			string key = string.Concat(effect.EffectsType.ToString(), SJ.MY(19466));
			SetValue(key, effect);
		}

		public bool AutoDetectVolume
		{
			get { return GetBool(PrefKey.AutoDetectVolume, false); }
			set { SetValue(PrefKey.AutoDetectVolume, value); }
		}

		public int UnvoicedThreshold
		{
			// A missing threshold reads as 10 and is stored.
			get { return GetInt(PrefKey.UnvoicedThreshold, 10); }
			set { SetValue(PrefKey.UnvoicedThreshold, value); }
		}

		public bool TTSVoiceDoctor
		{
			get { return GetBool(PrefKey.TTSVoiceDoctor, false); }
			set { SetValue(PrefKey.TTSVoiceDoctor, value); }
		}

		public bool VoiceDoctorStartup
		{
			get { return GetBool(PrefKey.VoiceDoctorStartup, true); }
			set { SetValue(PrefKey.VoiceDoctorStartup, value); }
		}

		public bool HQMode
		{
			get { return GetBool(PrefKey.HQMode, true); }
			set { SetValue(PrefKey.HQMode, value); }
		}

		public string BackgroundFile
		{
			get { return GetString(PrefKey.BackgroundFile); }
			set { SetValue(PrefKey.BackgroundFile, value); }
		}

		public double FXVolume
		{
			// Volumes default to 0.5 on the first read. BackgroundSoundVolume below uses the same
			// default but is exposed as a float.
			get { return GetDouble(PrefKey.FXVolume, 0.5); }
			set { SetValue(PrefKey.FXVolume, value); }
		}

		public double FileStreamingVolume
		{
			get { return GetDouble(PrefKey.FileStreamingVolume, 0.5); }
			set { SetValue(PrefKey.FileStreamingVolume, value); }
		}

		public int BackgroundThresholdVolume
		{
			// A missing threshold reads as 16 and is stored.
			get { return GetInt(PrefKey.BackgroundThresholdVolume, 16); }
			set { SetValue(PrefKey.BackgroundThresholdVolume, value); }
		}

		public bool BackgroundCancellation
		{
			get { return GetBool(PrefKey.BackgroundCancellation, true); }
			set { SetValue(PrefKey.BackgroundCancellation, value); }
		}

		public bool Huminator
		{
			get { return GetBool(PrefKey.Huminator, false); }
			set { SetValue(PrefKey.Huminator, value); }
		}

		public float BackgroundSoundVolume
		{
			get { return (float)GetDouble(PrefKey.BackgroundSoundVolume, 0.5); }
			set { SetValue(PrefKey.BackgroundSoundVolume, (double)value); }
		}

		public bool ShowAddOnUI
		{
			get { return GetBool(PrefKey.ShowAddOnUI, true); }
			set { SetValue(PrefKey.ShowAddOnUI, value); }
		}

		public string CheckForUpdateLastVersion
		{
			get { return GetString(PrefKey.CheckForUpdateLastVersion); }
			set { SetValue(PrefKey.CheckForUpdateLastVersion, value); }
		}

		public bool PromptNewUpdateDlg
		{
			get { return GetBool(PrefKey.PromptNewUpdateDlg, true); }
			set { SetValue(PrefKey.PromptNewUpdateDlg, value); }
		}

		public string LastBackgroundSet
		{
			get { return GetString(PrefKey.LastBackgroundSet); }
			set { SetValue(PrefKey.LastBackgroundSet, value); }
		}

		public int HumFreq
		{
			get
			{
				int defaultFreq = 60;
				// The default is 60, or 50 when the lower-cased two-letter UI language equals
				// SJ.MY(8468). The default is stored on the first read, so a later change of UI
				// language does not change a value already in the table.
				if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == SJ.MY(8468))
				{
					defaultFreq = 50;
				}
				return GetInt(PrefKey.HumFreq, defaultFreq);
			}
			set { SetValue(PrefKey.HumFreq, value); }
		}

		public bool StandardUI
		{
			get { return GetBool(PrefKey.StandardUI, true); }
			set { SetValue(PrefKey.StandardUI, value); }
		}

		public bool StandardUIFlag
		{
			get { return GetBool(PrefKey.StandardUIFlag, true); }
			set { SetValue(PrefKey.StandardUIFlag, value); }
		}

		public string LastSrcWaveFolder
		{
			get
			{
				string folder = GetString(PrefKey.LastSrcWaveFolder);
				// An empty entry falls back to the user's Personal folder without storing it, so
				// the fallback is worked out again on each read until a folder is set.
				if (folder.Length == 0)
				{
					folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				return folder;
			}
			set { SetValue(PrefKey.LastSrcWaveFolder, value); }
		}

		public int LastSrcRenderFilter
		{
			get { return GetInt(PrefKey.LastSrcRenderFilter); }
			set { SetValue(PrefKey.LastSrcRenderFilter, value); }
		}

		public string LastDstWaveFolder
		{
			get
			{
				string folder = GetString(PrefKey.LastDstWaveFolder);
				if (folder.Length == 0)
				{
					folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				return folder;
			}
			set { SetValue(PrefKey.LastDstWaveFolder, value); }
		}

		public int LastDstRenderFilter
		{
			get { return GetInt(PrefKey.LastDstRenderFilter); }
			set { SetValue(PrefKey.LastDstRenderFilter, value); }
		}

		public string LastDstRenderPreset
		{
			get { return GetString(PrefKey.LastDstRenderPreset); }
			set { SetValue(PrefKey.LastDstRenderPreset, value); }
		}

		public bool RemotingServer
		{
			get { return GetBool(PrefKey.RemotingServer, false); }
			set { SetValue(PrefKey.RemotingServer, value); }
		}

		public bool ShowPresetFavorites
		{
			get { return GetBool(PrefKey.ShowPresetFavorites, false); }
			set { SetValue(PrefKey.ShowPresetFavorites, value); }
		}

		public bool ShowSFXFavorites
		{
			get { return GetBool(PrefKey.ShowSFXFavorites, false); }
			set { SetValue(PrefKey.ShowSFXFavorites, value); }
		}

		public bool ShowBackgroundFavorites
		{
			get { return GetBool(PrefKey.ShowBackgroundFavorites, false); }
			set { SetValue(PrefKey.ShowBackgroundFavorites, value); }
		}

		public bool PresetSwitchAudio
		{
			get { return GetBool(PrefKey.PresetSwitchAudio, true); }
			set { SetValue(PrefKey.PresetSwitchAudio, value); }
		}

		public string Mp3Dll
		{
			get
			{
				// There are two paths. With no entry, FindMp3Dll runs and its result is stored
				// only if non-empty. With an entry that is empty or names a missing file, the
				// search runs again and its result is stored even when empty. Example: if the file
				// is absent beside the executable, the first read adds nothing and returns empty,
				// while a stale stored path is overwritten with empty.
				PrefsItem item = GetItem(PrefKey.MP3DLL);
				if (item == null)
				{
					string found = FindMp3Dll();
					if (found.Length > 0)
					{
						SetValue(PrefKey.MP3DLL, found);
					}
					return found;
				}
				string path = GetString(PrefKey.MP3DLL);
				if (path.Length == 0 || !File.Exists(path))
				{
					path = FindMp3Dll();
					SetValue(PrefKey.MP3DLL, path);
				}
				return path;
			}
			set { SetValue(PrefKey.MP3DLL, value); }
		}

		private string FindMp3Dll()
		{
			string result = string.Empty;
			// Checks one candidate only, the file named by SJ.MY(19479) in the executable's
			// folder. An empty result means it was not found.
			string candidate = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), SJ.MY(19479));
			if (File.Exists(candidate))
			{
				result = candidate;
			}
			return result;
		}

		public Size StandardUISize
		{
			get
			{
				Size size = GetSize(PrefKey.StandardUISize);
				// Size.IsEmpty holds when both parts are 0, which is what a missing entry reads
				// as. In that case 900 by 640 is returned but not stored, while GetSize has
				// already written the two zero parts.
				if (size.IsEmpty)
				{
					size = new Size(900, 640);
				}
				return size;
			}
			set { SetValue(PrefKey.StandardUISize, value); }
		}

		public Point StandardUILocation
		{
			get { return GetPoint(PrefKey.StandardUILocation); }
			set { SetValue(PrefKey.StandardUILocation, value); }
		}

		public Color SchemeColor
		{
			// Each ARGB component defaults to that of DarkSlateBlue and is written back on the
			// first read by GetColor.
			get { return GetColor(PrefKey.SchemeColor, Color.DarkSlateBlue); }
			set { SetValue(PrefKey.SchemeColor, value); }
		}

		public Color CustomSchemeColor
		{
			get { return GetColor(PrefKey.CustomSchemeColor, Color.DarkSlateGray); }
			set { SetValue(PrefKey.CustomSchemeColor, value); }
		}

		public int SelectedSchemeIndex
		{
			get { return GetInt(PrefKey.SelectedSchemeIndex, 0); }
			set { SetValue(PrefKey.SelectedSchemeIndex, value); }
		}

		public string VoiceProfile
		{
			get { return GetString(PrefKey.VoiceProfile); }
			set { SetValue(PrefKey.VoiceProfile, value); }
		}

		public bool StartMinimized
		{
			get { return GetBool(PrefKey.StartMinimized, false); }
			set { SetValue(PrefKey.StartMinimized, value); }
		}

		public bool FirstModifiedVoiceFlag
		{
			get { return GetBool(PrefKey.FirstModifiedVoiceFlag, false); }
			set { SetValue(PrefKey.FirstModifiedVoiceFlag, value); }
		}

		public bool StandardUIPost4Init
		{
			get { return GetBool(PrefKey.StandardUIPost4Init, false); }
			set { SetValue(PrefKey.StandardUIPost4Init, value); }
		}

		public bool ShowTrayIcon
		{
			get { return GetBool(PrefKey.ShowTrayIcon, false); }
			set { SetValue(PrefKey.ShowTrayIcon, value); }
		}

		public double SampleRate
		{
			// Audio format defaults, stored on the first read: 44100 for the sample rate, 16 for
			// bit depth, and 1 channel.
			get { return GetDouble(PrefKey.SampleRate, 44100d); }
			set { SetValue(PrefKey.SampleRate, value); }
		}

		public int BitDepth
		{
			get { return GetInt(PrefKey.BitDepth, 16); }
			set { SetValue(PrefKey.BitDepth, value); }
		}

		public int Channels
		{
			get { return GetInt(PrefKey.Channels, 1); }
			set { SetValue(PrefKey.Channels, value); }
		}

		public bool AlwaysOnTop
		{
			get { return GetBool(PrefKey.AlwaysOnTop, false); }
			set { SetValue(PrefKey.AlwaysOnTop, value); }
		}

		public bool SuppressScreechTest
		{
			get { return GetBool(PrefKey.SuppressScreechTest, false); }
			set { SetValue(PrefKey.SuppressScreechTest, value); }
		}

		public int RemotingPort
		{
			// A missing port reads as 9001 and is stored.
			get { return GetInt(PrefKey.RemotingPort, 9001); }
			set { SetValue(PrefKey.RemotingPort, value); }
		}

		public string NewTempFileName()
		{
			// Returns a new GUID's text followed by the SJ.MY(19504) string. No folder is
			// prepended here.
			return string.Concat(Guid.NewGuid(), SJ.MY(19504));
		}

		public void ClearTempFiles()
		{
			// Listing the folder happens outside the try, so a missing TempFolder throws to the
			// caller.
			DirectoryInfo directory = new DirectoryInfo(TempFolder);
			// Only files matching the SJ.MY(19521) pattern are deleted. A file that cannot be
			// deleted, for example one still in use, is skipped and the rest are still tried.
			foreach (FileInfo file in directory.GetFiles(SJ.MY(19521)))
			{
				try
				{
					File.Delete(file.FullName);
				}
				catch
				{
				}
			}
		}

		public string TempFolder
		{
			get
			{
				string folder = GetString(PrefKey.TempFolder);
				// An empty or null value falls back to GetDefaultTempFolder without storing it,
				// unlike TempDir, which writes its fallback back.
				if (string.IsNullOrEmpty(folder))
				{
					folder = GetDefaultTempFolder();
				}
				return folder;
			}
			set { SetValue(PrefKey.TempFolder, value); }
		}

		public bool LegacyLearning
		{
			get { return GetBool(PrefKey.LegacyLearning, false); }
			set { SetValue(PrefKey.LegacyLearning, value); }
		}

		public string LastImageFindFolder
		{
			get
			{
				string folder = GetString(PrefKey.LastImageFindFolder);
				// An empty value falls back to the process's current directory each time, without
				// storing it.
				if (string.IsNullOrEmpty(folder))
				{
					folder = Directory.GetCurrentDirectory();
				}
				return folder;
			}
			set { SetValue(PrefKey.LastImageFindFolder, value); }
		}

		public string LastAudioFindFolder
		{
			get
			{
				string folder = GetString(PrefKey.LastAudioFindFolder);
				if (string.IsNullOrEmpty(folder))
				{
					folder = Directory.GetCurrentDirectory();
				}
				return folder;
			}
			set { SetValue(PrefKey.LastAudioFindFolder, value); }
		}

		public bool UnvoicedParser
		{
			get { return GetBool(PrefKey.UnvoicedParser, false); }
			set { SetValue(PrefKey.UnvoicedParser, value); }
		}

		public double UnvoicedMaxMagn
		{
			get { return GetDouble(PrefKey.UnvoicedMaxMagn, 0d); }
			set { SetValue(PrefKey.UnvoicedMaxMagn, value); }
		}

		public double UnvoicedMinMagn
		{
			get { return GetDouble(PrefKey.UnvoicedMinMagn, 0d); }
			set { SetValue(PrefKey.UnvoicedMinMagn, value); }
		}

		public bool TrueStereo
		{
			get { return GetBool(PrefKey.TrueStereo, false); }
			set { SetValue(PrefKey.TrueStereo, value); }
		}

		private void SetValue(PrefKey key, Point value)
		{
			SetValue(key.ToString(), value);
		}

		private void SetValue(string key, Point value)
		{
			// X and Y become two int entries whose keys append SJ.MY(19540) and SJ.MY(19543).
			// GetPoint builds the same keys.
			SetValue(string.Concat(key, SJ.MY(19540)), value.X);
			SetValue(string.Concat(key, SJ.MY(19543)), value.Y);
		}

		private Point GetPoint(PrefKey key)
		{
			return GetPoint(key.ToString());
		}

		private Point GetPoint(string key)
		{
			// Each missing half reads as 0 and is stored as 0 by GetInt.
			Point point = Point.Empty;
			point.X = GetInt(key + SJ.MY(19540));
			point.Y = GetInt(key + SJ.MY(19543));
			return point;
		}

		private void SetValue(PrefKey key, Size value)
		{
			SetValue(key.ToString(), value);
		}

		private void SetValue(string key, Size value)
		{
			// Width and height use keys ending in SJ.MY(19546) and SJ.MY(19549), the same suffixes
			// GetSize reads.
			SetValue(string.Concat(key, SJ.MY(19546)), value.Width);
			SetValue(string.Concat(key, SJ.MY(19549)), value.Height);
		}

		private Size GetSize(PrefKey key)
		{
			return GetSize(key.ToString());
		}

		private Size GetSize(string key)
		{
			Size size = Size.Empty;
			size.Width = GetInt(key + SJ.MY(19546));
			size.Height = GetInt(key + SJ.MY(19549));
			return size;
		}

		private void SetValue(PrefKey key, int value)
		{
			SetValue(key.ToString(), value);
		}

		private void SetValue(string key, int value)
		{
			// Every scalar setter creates a new PrefsItem and hands it to SetItem, so the
			// ValueType check there applies to every write.
			PrefsItem item = new PrefsItem(key, value);
			SetItem(item);
		}

		private int GetInt(PrefKey key)
		{
			return GetInt(key.ToString(), 0);
		}

		private int GetInt(PrefKey key, int defaultValue)
		{
			return GetInt(key.ToString(), defaultValue);
		}

		private int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		private int GetInt(string key, int defaultValue)
		{
			// Reads IntValue when an entry exists. Otherwise it stores a new entry holding the
			// default and returns that default. Example: BitDepth on an empty table returns 16 and
			// leaves a BitDepth entry of 16 for Save to write.
			int result = defaultValue;
			PrefsItem item = GetItem(key);
			if (item != null)
			{
				result = item.IntValue;
			}
			else
			{
				item = new PrefsItem(key, result);
				SetItem(item);
			}
			return result;
		}

		private void SetValue(PrefKey key, bool value)
		{
			SetValue(key.ToString(), value);
		}

		private void SetValue(string key, bool value)
		{
			PrefsItem item = new PrefsItem(key, value);
			SetItem(item);
		}

		private bool GetBool(PrefKey key)
		{
			return GetBool(key.ToString(), false);
		}

		private bool GetBool(PrefKey key, bool defaultValue)
		{
			return GetBool(key.ToString(), defaultValue);
		}

		private bool GetBool(string key, bool defaultValue)
		{
			// Uses the same read-or-seed pattern as GetInt, reading BoolValue. GetBool(PrefKey)
			// uses false as its default.
			bool result = defaultValue;
			PrefsItem item = GetItem(key);
			if (item != null)
			{
				result = item.BoolValue;
			}
			else
			{
				item = new PrefsItem(key, result);
				SetItem(item);
			}
			return result;
		}

		private void SetValue(PrefKey key, double value)
		{
			SetValue(key.ToString(), value);
		}

		private void SetValue(string key, double value)
		{
			PrefsItem item = new PrefsItem(key, value);
			SetItem(item);
		}

		private double GetDouble(PrefKey key)
		{
			return GetDouble(key.ToString(), 0d);
		}

		private double GetDouble(PrefKey key, double defaultValue)
		{
			return GetDouble(key.ToString(), defaultValue);
		}

		private double GetDouble(string key)
		{
			return GetDouble(key, 0d);
		}

		private double GetDouble(string key, double defaultValue)
		{
			// Uses the same read-or-seed pattern, reading DoubleValue. Float properties cast the
			// result.
			double result = defaultValue;
			PrefsItem item = GetItem(key);
			if (item != null)
			{
				result = item.DoubleValue;
			}
			else
			{
				item = new PrefsItem(key, result);
				SetItem(item);
			}
			return result;
		}

		private void SetValue(PrefKey key, string value)
		{
			SetValue(key.ToString(), value);
		}

		private void SetValue(string key, string value)
		{
			PrefsItem item = new PrefsItem(key, value);
			SetItem(item);
		}

		private string GetString(PrefKey key)
		{
			return GetString(key.ToString());
		}

		private string GetString(PrefKey key, string defaultValue)
		{
			// Treats an empty stored string like a missing one and returns defaultValue. The inner
			// call has already stored an empty entry if none existed.
			string result = GetString(key.ToString());
			if (result.Length == 0)
			{
				result = defaultValue;
			}
			return result;
		}

		private string GetString(string key)
		{
			// Returns item.Value as stored. A missing key gets an empty-string entry, which is why
			// the string getters compare against string.Empty to detect an unset value.
			string result = string.Empty;
			PrefsItem item = GetItem(key);
			if (item != null)
			{
				result = item.Value;
			}
			else
			{
				item = new PrefsItem(key, result);
				SetItem(item);
			}
			return result;
		}

		private void SetValue(PrefKey key, PostEffect effect)
		{
			SetValue(key.ToString(), effect);
		}

		private void SetValue(string key, PostEffect effect)
		{
			// The key itself holds a true flag that marks the effect as saved. Each field goes to
			// its own sub-key: floats are widened to double, and On and PlayBackground are stored
			// as bools. GetPostEffect reads exactly these sub-keys.
			SetValue(key, true);
			SetValue(string.Concat(key, SJ.MY(19552)), (double)effect.DecayTime);
			SetValue(string.Concat(key, SJ.MY(19571)), (double)effect.DelayTime);
			SetValue(string.Concat(key, SJ.MY(19590)), (double)effect.DistortionLevel);
			SetValue(string.Concat(key, SJ.MY(19621)), (double)effect.DryLevel);
			SetValue(string.Concat(key, SJ.MY(19638)), (double)effect.Mix);
			SetValue(string.Concat(key, SJ.MY(19645)), (double)effect.ReverbFactor);
			SetValue(string.Concat(key, SJ.MY(19670)), (double)effect.WetLevel);
			SetValue(string.Concat(key, SJ.MY(1981)), effect.On);
			SetValue(string.Concat(key, SJ.MY(19687)), effect.PlayBackground);
		}

		private PostEffect GetPostEffect(PrefKey key)
		{
			return GetPostEffect(key.ToString());
		}

		private PostEffect GetPostEffect(string key)
		{
			PostEffect effect = null;
			// Returns null when the key lacks the SJ.MY(19466) separator or when the presence flag
			// is false. Reading the flag through GetBool stores false for an effect that was never
			// saved.
			int index = key.IndexOf(SJ.MY(19466));
			if (index != -1)
			{
				string typeName = key.Substring(0, index);
				if (GetBool(key, false))
				{
					// The text before the separator is parsed, ignoring case, into the EffectType
					// of the new PostEffect. Its fields are then filled from the sub-keys written
					// by SetValue.
					effect = new PostEffect((EffectType)Enum.Parse(typeof(EffectType), typeName, true));
					effect.DecayTime = (float)GetDouble(string.Concat(key, SJ.MY(19552)));
					effect.DelayTime = (float)GetDouble(string.Concat(key, SJ.MY(19571)));
					effect.DistortionLevel = (float)GetDouble(string.Concat(key, SJ.MY(19590)));
					effect.DryLevel = (float)GetDouble(string.Concat(key, SJ.MY(19621)));
					effect.Mix = (float)GetDouble(string.Concat(key, SJ.MY(19638)));
					effect.ReverbFactor = (float)GetDouble(string.Concat(key, SJ.MY(19645)));
					effect.WetLevel = (float)GetDouble(string.Concat(key, SJ.MY(19670)));
					effect.On = GetBool(string.Concat(key, SJ.MY(1981)), false);
					effect.PlayBackground = GetBool(string.Concat(key, SJ.MY(19687)), false);
				}
			}
			return effect;
		}

		private void SetValue(PrefKey key, Color value)
		{
			SetValue(key.ToString(), value);
		}

		private void SetValue(string key, Color value)
		{
			// Kept as four ints under keys ending in SJ.MY(19716), SJ.MY(19719), SJ.MY(19722) and
			// SJ.MY(19725) for alpha, red, green and blue. The byte components widen to int
			// through the int overload.
			SetValue(string.Concat(key, SJ.MY(19716)), value.A);
			SetValue(string.Concat(key, SJ.MY(19719)), value.R);
			SetValue(string.Concat(key, SJ.MY(19722)), value.G);
			SetValue(string.Concat(key, SJ.MY(19725)), value.B);
		}

		private Color GetColor(PrefKey key, Color defaultValue)
		{
			return GetColor(key.ToString(), defaultValue);
		}

		private Color GetColor(string key, Color defaultValue)
		{
			// Each component falls back to the matching component of defaultValue and is seeded on
			// its own, so a partly stored color mixes stored and default parts.
			return Color.FromArgb(GetInt(string.Concat(key, SJ.MY(19716)), defaultValue.A), GetInt(string.Concat(key, SJ.MY(19719)), defaultValue.R), GetInt(string.Concat(key, SJ.MY(19722)), defaultValue.G), GetInt(string.Concat(key, SJ.MY(19725)), defaultValue.B));
		}

		public bool NoDirectInput
		{
			get { return GetBool(PrefKey.NoDirectInput, true); }
			set { SetValue(PrefKey.NoDirectInput, value); }
		}

		public bool PTTSoundOn
		{
			get { return GetBool(PrefKey.PTTSoundOn, false); }
			set { SetValue(PrefKey.PTTSoundOn, value); }
		}

		public Guid PTTSoundID
		{
			get
			{
				string id = string.Empty;
				try
				{
					id = GetString(PrefKey.PTTSoundID);
					// An empty stored id, or any exception while reading it, falls back to the
					// SJ.MY(19728) text. Text that TryParse rejects yields Guid.Empty instead of
					// throwing.
					if (id.Length == 0)
					{
						id = SJ.MY(19728);
					}
				}
				catch
				{
					id = SJ.MY(19728);
				}
				Guid guid;
				return Guid.TryParse(id, out guid) ? guid : Guid.Empty;
			}
			// Uses the string-key overload with the enum's name, which is the same key
			// GetString(PrefKey) reads.
			set { SetValue(PrefKey.PTTSoundID.ToString(), value.ToString()); }
		}

		public bool PTTSoundEcho
		{
			get { return GetBool(PrefKey.PTTSoundEcho, true); }
			set { SetValue(PrefKey.PTTSoundEcho, value); }
		}

		public string CultureName
		{
			get
			{
				// Values are tried in order: the stored value, then a non-empty app setting named
				// by SJ.MY(19801) in the configuration file, then DetectCultureName. The result is
				// stored only when non-empty, so later reads skip the configuration lookup and the
				// folder scan.
				string culture = GetString(PrefKey.CultureInfo);
				if (culture.Length == 0)
				{
					if (ConfigurationManager.AppSettings.Get(SJ.MY(19801)) != null)
					{
						string configured = ConfigurationManager.AppSettings.Get(SJ.MY(19801));
						if (configured.Length > 0)
						{
							culture = configured;
						}
					}
					if (culture.Length == 0)
					{
						culture = DetectCultureName();
					}
					if (culture.Length != 0)
					{
						SetValue(PrefKey.CultureInfo, culture);
					}
				}
				return culture;
			}
			set { SetValue(PrefKey.CultureInfo, value); }
		}

		private string DetectCultureName()
		{
			// Starts from the SJ.MY(9410) fallback and scans the subfolders of the executable's
			// folder. The first folder whose last two characters, lower-cased, equal the UI
			// language's two-letter code decides the result. That match maps through the chain of
			// SJ.MY comparisons to a culture name. A match that fits no branch keeps the fallback,
			// and the loop still stops.
			string culture = SJ.MY(9410);
			string appFolder = Path.GetDirectoryName(Application.ExecutablePath);
			string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
			foreach (string folder in Directory.EnumerateDirectories(appFolder))
			{
				// EnumerateDirectories returns full paths, so only the last two characters of the
				// folder's own name count here.
				string suffix = folder.Substring(folder.Length - 2, 2).ToLower();
				if (suffix.Equals(language))
				{
					if (suffix == SJ.MY(8463))
					{
						culture = SJ.MY(9421);
					}
					else if (suffix == SJ.MY(8468))
					{
						culture = SJ.MY(9443);
					}
					else if (suffix == SJ.MY(8473))
					{
						culture = SJ.MY(9432);
					}
					else if (suffix == SJ.MY(19824))
					{
						culture = SJ.MY(9454);
					}
					else if (suffix == SJ.MY(8478))
					{
						culture = SJ.MY(9465);
					}
					else if (suffix == SJ.MY(8483))
					{
						culture = SJ.MY(9476);
					}
					break;
				}
			}
			return culture;
		}

		public void Load()
		{
			// Reads from the default settings path.
			Load(PrefsFilePath);
		}

		public void Load(string path)
		{
			// Clears first, so after any failure the table is either empty or holds whatever the
			// backup load produced.
			Clear();
			FileStream stream = null;
			XmlReader reader = null;
			try
			{
				if (File.Exists(path))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(PrefsItem[]));
					stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
					// With XmlResolver set to null, external resources named in the file are not
					// resolved while reading.
					reader = new XmlTextReader(stream) { XmlResolver = null };
					// Items go through SetItem. For a repeated key, the first entry's type is kept
					// and a later entry of the same type replaces it.
					foreach (PrefsItem item in (PrefsItem[])serializer.Deserialize(reader))
					{
						SetItem(item);
					}
					// After a successful read of a file whose extension differs from SJ.MY(19829),
					// the file is copied over the path with extension SJ.MY(19838). Copy failures
					// are ignored.
					if (Path.GetExtension(path) != SJ.MY(19829))
					{
						try
						{
							File.Copy(path, Path.ChangeExtension(path, SJ.MY(19838)), true);
						}
						catch
						{
						}
					}
				}
			}
			catch (FileNotFoundException)
			{
			}
			catch (DirectoryNotFoundException)
			{
			}
			catch (Exception)
			{
				// A missing file or folder is caught above and leaves the table empty. Any other
				// failure, such as malformed XML, lands here. The reader and stream are closed
				// first and nulled so finally does not close them twice. Closing first is needed
				// because the file was opened with FileShare.Read, which blocks deleting it. The
				// unreadable file is then deleted and, where the extension check allows, an
				// existing backup is loaded, which clears the table again.
				try
				{
					if (reader != null)
					{
						reader.Close();
						reader = null;
					}
					if (stream != null)
					{
						stream.Close();
						stream = null;
					}
					try
					{
						File.Delete(path);
					}
					catch
					{
					}
					if (Path.GetExtension(path) != SJ.MY(19829))
					{
						string backupPath = Path.ChangeExtension(path, SJ.MY(19838));
						if (File.Exists(backupPath))
						{
							Load(backupPath);
						}
					}
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				// Closes whatever is still open after a successful read. Both are null on paths
				// that never opened them or that closed them above.
				if (reader != null)
				{
					reader.Close();
				}
				if (stream != null)
				{
					stream.Close();
				}
			}
			// After every load, including a failed one, these four flags are written as false in
			// the table.
			KMSFNextOn = false;
			KMSFPrevOn = false;
			KMANextOn = false;
			KMAPrevOn = false;
		}

		public void Save()
		{
			// Creates the folder if needed, copies every table value into an array and serializes
			// it to PrefsFilePath, replacing the file. The array order follows Hashtable
			// enumeration, and Load does not depend on it because keys are unique.
			try
			{
				if (!Directory.Exists(PrefsFolder))
				{
					Directory.CreateDirectory(PrefsFolder);
				}
				PrefsItem[] array = new PrefsItem[items.Count];
				int index = 0;
				IDictionaryEnumerator enumerator = items.GetEnumerator();
				TextWriter writer;
				while (enumerator.MoveNext())
				{
					PrefsItem item = enumerator.Value as PrefsItem;
					array[index] = item;
					index++;
				}
				XmlSerializer serializer = new XmlSerializer(typeof(PrefsItem[]));
				// StreamWriter truncates any existing file. The inner finally closes it even when
				// serializing throws.
				writer = new StreamWriter(PrefsFilePath);
				try
				{
					serializer.Serialize(writer, array);
					writer.Flush();
				}
				finally
				{
					writer.Close();
				}
			}
			catch (Exception ex)
			{
				// Any failure, including creating the folder, is shown in a modal ExceptionDialog.
				// Its message includes the path and its close button is hidden. Nothing is
				// rethrown, so callers carry on as if the save finished.
				new ExceptionDialog(new Exception(string.Concat(string.Format(MorphVOXPro.MyResources.SAVE_PREF_PROBLEM, PrefsFilePath), MorphVOXPro.MyResources.SAVE_PREF_LOCKED), ex)) { HideCloseButton = true }.ShowDialog();
			}
		}

		public string GetDefaultTempFolder()
		{
			// The system temp path, used by TempFolder as its fallback.
			return Path.GetTempPath();
		}
	}
}
