/*
 * Bridges a plugin host to voice morphing of audio files: it lists the input and output formats as
 * open and save-as filter strings, lists the voices that pass a license check, and runs a morph on
 * a background thread. MorphFile resolves a voice alias to a loaded preset and a format name to an
 * output type. It then builds a morpher and a post-effect list from the preset, or from the
 * preset's learned item when one exists, and gives them to a new formatter together with the
 * plugin settings held in translatorArgs. The plugin methods only change translatorArgs, so their
 * values take effect at the next MorphFile call. CancelMorph and the two progress handlers act on
 * the formatter and caller id left by the latest MorphFile call.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Xml;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.PostFX;
using ZalriDor.MorphVOX.PluginInterface;
using ZalriDor.MorphGlue;

namespace ZalriDor.MorphVOX.FileTranslator
{
	public partial class AudioFileHandler : MarshalByRefObject, ZalriDor.MorphVOX.PluginInterface.IAppPlugFileFormatHandler, IDisposable
	{
		/// <summary>
		/// Pairs a display name and an extension pattern with the audio type that the formatter is
		/// given when that name is chosen.
		/// </summary>
		private class FormatItem
		{
			private string name;

			private string extension;

			private AudioFileType fileType;

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			public string Extension
			{
				get
				{
					return extension;
				}
				set
				{
					extension = value;
				}
			}

			public AudioFileType FileType
			{
				get
				{
					return fileType;
				}
				set
				{
					fileType = value;
				}
			}

			public FormatItem(string name, string extension, AudioFileType fileType)
			{
				Name = name;
				Extension = extension;
				FileType = fileType;
			}
		}

		/// <summary>
		/// Built from the chosen preset by ToMorpher on each successful voice lookup in MorphFile,
		/// and handed to the formatter.
		/// </summary>
		private VoiceMorpher morpher;

		/// <summary>
		/// Set only when MorphFile finds a loaded preset whose alias matches and which passes
		/// IsVoiceAvailable; a failed lookup leaves the previous preset here.
		/// </summary>
		private ZalriDor.VoiceMorph.PresetItem currentPreset;

		private List<ZalriDor.MorphGlue.PostEffect> postEffects;

		private AudioFileType outputFileType;

		private VoiceFileFormatter fileFormatter;

		/// <summary>
		/// Runs the formatter's YY method; it is replaced, not joined, when MorphFile starts
		/// another morph.
		/// </summary>
		private Thread morphThread;

		/// <summary>
		/// Host caller that receives status updates; the handlers send nothing when it is zero or
		/// negative.
		/// </summary>
		private int callerId;

		private List<FormatItem> outputFormats;

		private List<FormatItem> inputFormats;

		/// <summary>
		/// Maps a preset ProductID to a bool result from IsVoiceAvailable; only GetVoiceAlias
		/// empties it, so MorphFile reuses whatever that call cached.
		/// </summary>
		private Hashtable licenseCache;

		/// <summary>
		/// Every plugin method except DeactivatePlugin ignores calls whose Guid differs from this
		/// one.
		/// </summary>
		private Guid pluginId;

		private IPlugInterface plugInterface;

		/// <summary>
		/// Plugin state collected by the methods at the end of the class and passed to the
		/// formatter when a morph starts.
		/// </summary>
		private FileTranslatorArgs translatorArgs;

		public string[] GetOutputFormats()
		{
			List<string> list = new List<string>();
			bool flag = false;
			// MP3 is offered only when the file at this settings path exists; the same check
			// appears in GetOutputSaveAsFilterList so both lists keep the same entries.
			if (File.Exists(UserSettings.MY.AY))
			{
				flag = true;
			}
			foreach (FormatItem item in outputFormats)
			{
				if (AudioFileType.MP3 != item.FileType || flag)
				{
					list.Add(item.Name);
				}
			}
			return list.ToArray();
		}

		public string GetOutputSaveAsFilterList()
		{
			StringBuilder stringBuilder = new StringBuilder();
			bool flag = false;
			if (File.Exists(UserSettings.MY.AY))
			{
				flag = true;
			}
			bool flag2 = true;
			foreach (FormatItem item in outputFormats)
			{
				if (AudioFileType.MP3 != item.FileType || flag)
				{
					// Each entry is name, separator, extension, and a separator goes before every
					// entry except the first; with no formats the result is an empty string.
					stringBuilder.Append((!flag2) ? StringTable.MY(64872) : string.Empty).Append(item.Name + StringTable.MY(64872) + item.Extension);
					flag2 = false;
				}
			}
			return stringBuilder.ToString();
		}

		public string[] GetSaveAsFilterExtensions()
		{
			// Lists every output format, including MP3, with no file check.
			string[] array = new string[outputFormats.Count];
			int num = 0;
			foreach (FormatItem item in outputFormats)
			{
				array[num++] = item.Extension;
			}
			return array;
		}

		public string GetOpenFilterList()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// A combined entry comes first, and its pattern joins all input extensions with a
			// second string-table separator. One entry per input format follows, then the
			// all-files entry. With no input formats, the combined pattern is empty.
			stringBuilder.Append(TextResources.ALL_KNOWN_MEDIA);
			stringBuilder.Append(StringTable.MY(64872));
			bool flag = true;
			foreach (FormatItem item in inputFormats)
			{
				if (flag)
				{
					flag = false;
				}
				else
				{
					stringBuilder.Append(StringTable.MY(48433));
				}
				stringBuilder.Append(item.Extension);
			}
			foreach (FormatItem item2 in inputFormats)
			{
				stringBuilder.Append(StringTable.MY(64872)).Append(item2.Name).Append(StringTable.MY(64872))
					.Append(item2.Extension);
			}
			stringBuilder.Append(StringTable.MY(64872));
			stringBuilder.Append(TextResources.ALL_FILES);
			stringBuilder.Append(StringTable.MY(64875));
			stringBuilder.Append(StringTable.MY(64872));
			stringBuilder.Append(StringTable.MY(7875));
			return stringBuilder.ToString();
		}

		public string[] GetOpenFilterExtensions()
		{
			string[] array = new string[inputFormats.Count];
			int num = 0;
			foreach (FormatItem item in inputFormats)
			{
				array[num++] = item.Extension;
			}
			return array;
		}

		public string[] GetOutputPresets(string outputFormat)
		{
			List<string> list = new List<string>();
			foreach (FormatItem item in outputFormats)
			{
				// Prefix match, so a name that carries extra text after a format name still finds
				// that format; only the first match is used, and an unknown name gives an empty
				// array.
				if (!outputFormat.StartsWith(item.Name))
				{
					continue;
				}
				List<ToneItem> tones = ToneCatalog.MY(item.FileType, UserSettings.MY.KS, UserSettings.MY.SY, UserSettings.MY.NS);
				foreach (ToneItem item2 in tones)
				{
					list.Add(item2.MY);
				}
				break;
			}
			return list.ToArray();
		}

		public string[] GetVoiceAlias()
		{
			List<string> list = new List<string>();
			// Emptying the cache here makes each alias listing re-run the license checks.
			licenseCache.Clear();
			foreach (PresetItem item in VoiceMorphManager.MY.MY)
			{
				if (item.Loaded && IsVoiceAvailable(item))
				{
					list.Add(item.eaf());
				}
			}
			return list.ToArray();
		}

		private bool IsVoiceAvailable(PresetItem preset)
		{
			// Results are computed once per ProductID. When ecw(preset).YY is false, no license
			// check runs and the voice counts as available. Otherwise a valid or demo status
			// allows the voice and any other status blocks it.
			if (!licenseCache.ContainsKey(preset.ProductID))
			{
				if (VoiceMorphManager.MY.ecw(preset).YY)
				{
					LicenseCheckResult licenseCheckResult = NativeSSDProgram.MY(preset.ProductID);
					if (SecurityStatus.ValidLicense == licenseCheckResult.Status || SecurityStatus.DemoVersion == licenseCheckResult.Status)
					{
						licenseCache[preset.ProductID] = true;
					}
					else
					{
						licenseCache[preset.ProductID] = false;
					}
				}
				else
				{
					licenseCache[preset.ProductID] = true;
				}
			}
			return (bool)licenseCache[preset.ProductID];
		}

		public bool MorphFile(string voiceAlias, string srcFile, string dstFile, string fileType, string fileSettings, int callerID)
		{
			bool flag = false;
			bool flag2 = false;
			foreach (PresetItem item in VoiceMorphManager.MY.MY)
			{
				// The first loaded preset whose alias matches decides the result; if it fails the
				// license check, the search stops and later presets with the same alias are not
				// tried.
				if (item.Loaded && item.eaf() == voiceAlias)
				{
					if (!IsVoiceAvailable(item))
					{
						break;
					}
					currentPreset = item;
					flag2 = true;
					break;
				}
			}
			if (flag2)
			{
				flag2 = false;
				foreach (FormatItem item2 in outputFormats)
				{
					// Unlike GetOutputPresets, the format name must match exactly.
					if (item2.Name == fileType)
					{
						outputFileType = item2.FileType;
						flag2 = true;
						break;
					}
				}
			}
			if (flag2)
			{
				callerId = callerID;
				morpher = ToMorpher(currentPreset);
				postEffects = ToEffects(currentPreset);
				if (null != plugInterface)
				{
					SetVSTInfo(currentPreset);
				}
				float formatQuality = (float)UserSettings.MY.SY;
				int formatRate = UserSettings.MY.KS;
				int id = UserSettings.MY.NS;
				fileFormatter = new VoiceFileFormatter();
				// Returns false when the formatter rejects its setup; in that case no thread
				// starts, but fileFormatter, morpher and postEffects already hold the new objects.
				if (fileFormatter.MY(srcFile, dstFile, morpher, fileSettings, outputFileType, formatQuality, formatRate, id))
				{
					morpher.MY = true;
					// Effects, plugin settings and any translation clips reach the formatter
					// before the thread starts, so none of them has to change while the morph
					// runs.
					fileFormatter.MY(postEffects);
					fileFormatter.MY(translatorArgs);
					if (currentPreset.TranslationPreset)
					{
						// Clips are loaded synchronously here, so MorphFile does not return until
						// they are all read.
						ActivateTranslation(currentPreset);
					}
					morphThread = new Thread(fileFormatter.YY);
					morphThread.Start();
					flag = true;
				}
			}
			return flag;
		}

		public void CancelMorph()
		{
			fileFormatter.PY();
		}

		/// <summary>
		/// Settings from UserSettings are applied first, and the preset or learned item then
		/// overrides part of them. With no learned item, the preset's pitch, timbre and spectral
		/// points are used, 2048 envelope entries are set to 1, and both frequencies are 150. With
		/// a learned item, its values replace these, and it also gets two equalizers.
		/// </summary>
		private VoiceMorpher ToMorpher(PresetItem preset)
		{
			VoiceMorpher voiceMorpher = new VoiceMorpher();
			voiceMorpher.MY = UserSettings.MY.MY;
			voiceMorpher.YY = UserSettings.MY.YY;
			voiceMorpher.HY = UserSettings.MY.AY;
			voiceMorpher.LY = UserSettings.MY.FY;
			voiceMorpher.YY = UserSettings.MY.SS;
			voiceMorpher.SY = UserSettings.MY.PS;
			voiceMorpher.EY = (float)UserSettings.MY.MS;
			IEnumerator enumerator;
			LearningItem learningItem = LearningItemManager.MY.MY(preset);
			if (learningItem == null)
			{
				// Writes 2048 entries, so the array read here must hold at least that many.
				for (int i = 0; i < 2048; i++)
				{
					voiceMorpher.SY[i] = 1f;
				}
				voiceMorpher.KY = voiceMorpher.SY.Length;
				voiceMorpher.MY = preset.PitchShift;
				voiceMorpher.YY = preset.Timbre;
				voiceMorpher.SY = preset.TimbreStrength;
				voiceMorpher.KY = new float[2048];
				voiceMorpher.NY = new float[2048];
				voiceMorpher.EY = 0;
				voiceMorpher.KY = 150f;
				voiceMorpher.NY = 150f;
				voiceMorpher.PY = preset.TDMode;
				SpectralDataOutput spectralDataOutput = new SpectralDataOutput();
				// MY() is called before points are added and YY() after, and only then are the
				// result array and its length copied into the morpher.
				spectralDataOutput.MY();
				spectralDataOutput.MY = preset.SpectralDrawMode;
				enumerator = preset.SpectralPoints.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SpectralPoint spectralPoint = (SpectralPoint)enumerator.Current;
						spectralDataOutput.MY.Add(spectralPoint);
					}
				}
				finally
				{
					if (enumerator is IDisposable disposable)
					{
						disposable.Dispose();
					}
				}
				spectralDataOutput.YY();
				voiceMorpher.EY = spectralDataOutput.MY;
				voiceMorpher.NY = spectralDataOutput.MY.Length;
			}
			else
			{
				voiceMorpher.MY = learningItem.Pitch;
				voiceMorpher.YY = learningItem.TimbreShift;
				voiceMorpher.SY = learningItem.TimbreStrength;
				voiceMorpher.KY = learningItem.SourceFrequency;
				voiceMorpher.NY = learningItem.TargetFrequency;
				voiceMorpher.PY = preset.TDMode;
				if (learningItem.SourceEnvelope != null)
				{
					float[] sourceEnvelope = learningItem.SourceEnvelope;
					voiceMorpher.SY = sourceEnvelope;
					voiceMorpher.KY = sourceEnvelope.Length;
				}
				else
				{
					for (int j = 0; j < 2048; j++)
					{
						voiceMorpher.SY[j] = 1f;
					}
					voiceMorpher.KY = voiceMorpher.SY.Length;
				}
				EqualizerItem equalizerItem = new EqualizerItem();
				// The ten bands at 30 Hz to 16000 Hz take EQ[0] to EQ[9] in order, so EQ needs at
				// least ten entries; EQPre below is used the same way.
				equalizerItem.MY(30, learningItem.EQ[0]);
				equalizerItem.MY(60, learningItem.EQ[1]);
				equalizerItem.MY(125, learningItem.EQ[2]);
				equalizerItem.MY(250, learningItem.EQ[3]);
				equalizerItem.MY(500, learningItem.EQ[4]);
				equalizerItem.MY(1000, learningItem.EQ[5]);
				equalizerItem.MY(2000, learningItem.EQ[6]);
				equalizerItem.MY(4000, learningItem.EQ[7]);
				equalizerItem.MY(8000, learningItem.EQ[8]);
				equalizerItem.MY(16000, learningItem.EQ[9]);
				voiceMorpher.SY = UserSettings.MY.MY / 2;
				voiceMorpher.MY = AudioHelper.YY(equalizerItem.dyc(), equalizerItem.dyb(), UserSettings.MY.MY, UserSettings.MY.SY);
				EqualizerItem equalizerItem2 = new EqualizerItem();
				equalizerItem2.MY(30, learningItem.EQPre[0]);
				equalizerItem2.MY(60, learningItem.EQPre[1]);
				equalizerItem2.MY(125, learningItem.EQPre[2]);
				equalizerItem2.MY(250, learningItem.EQPre[3]);
				equalizerItem2.MY(500, learningItem.EQPre[4]);
				equalizerItem2.MY(1000, learningItem.EQPre[5]);
				equalizerItem2.MY(2000, learningItem.EQPre[6]);
				equalizerItem2.MY(4000, learningItem.EQPre[7]);
				equalizerItem2.MY(8000, learningItem.EQPre[8]);
				equalizerItem2.MY(16000, learningItem.EQPre[9]);
				voiceMorpher.PY = UserSettings.MY.MY / 2;
				voiceMorpher.YY = AudioHelper.YY(equalizerItem2.dyc(), equalizerItem2.dyb(), UserSettings.MY.MY, UserSettings.MY.SY);
				SpectralDataOutput spectralDataOutput2 = new SpectralDataOutput();
				spectralDataOutput2.MY();
				// The learned item's spectral points and draw mode win only when it has at least
				// one point; otherwise the preset's points and draw mode are used.
				if (learningItem.SpectralPoints.Count > 0)
				{
					spectralDataOutput2.MY = learningItem.SpectralDrawMode;
					foreach (SpectralPoint spectralPoint2 in learningItem.SpectralPoints)
					{
						spectralDataOutput2.MY.Add(spectralPoint2);
					}
				}
				else
				{
					spectralDataOutput2.MY = preset.SpectralDrawMode;
					enumerator = preset.SpectralPoints.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							SpectralPoint spectralPoint3 = (SpectralPoint)enumerator.Current;
							spectralDataOutput2.MY.Add(spectralPoint3);
						}
					}
					finally
					{
						if (enumerator is IDisposable disposable2)
						{
							disposable2.Dispose();
						}
					}
				}
				spectralDataOutput2.YY();
				voiceMorpher.EY = spectralDataOutput2.MY;
				voiceMorpher.NY = spectralDataOutput2.MY.Length;
			}
			return voiceMorpher;
		}

		private List<ZalriDor.MorphGlue.PostEffect> ToEffects(PresetItem preset)
		{
			List<ZalriDor.MorphGlue.PostEffect> list = null;
			LearningItem learningItem = LearningItemManager.MY.MY(preset);
			if (learningItem == null)
			{
				// Without a learned item, the preset's own list is returned and On is set on each
				// of its entries; it may be null.
				list = preset.Effects;
				if (list != null)
				{
					foreach (ZalriDor.MorphGlue.PostEffect item in list)
					{
						item.On = true;
					}
				}
			}
			else if (learningItem.PostEffects != null)
			{
				list = new List<ZalriDor.MorphGlue.PostEffect>();
				foreach (ZalriDor.MorphGlue.PostEffect postEffect in learningItem.PostEffects)
				{
					ZalriDor.MorphGlue.PostEffect item2 = postEffect;
					item2.On = true;
					list.Add(item2);
				}
			}
			return list;
		}

		private void SetVSTInfo(PresetItem preset)
		{
			if (null != plugInterface)
			{
				string text = null;
				LearningItem learningItem = LearningItemManager.MY.MY(preset);
				// A learned item takes priority even if its VSTInfo is null or empty, in which
				// case null is sent and the preset's VSTInfo is not consulted.
				if (learningItem != null)
				{
					text = learningItem.VSTInfo;
				}
				else if (currentPreset.VSTInfo != null)
				{
					text = currentPreset.VSTInfo.InnerXml;
				}
				if (!string.IsNullOrEmpty(text))
				{
					XmlDocument xmlDocument = new XmlDocument();
					// The stored text is placed inside the root element of a template document
					// from the string table, so the receiver gets one element node.
					xmlDocument.LoadXml(StringTable.MY(8550));
					XmlNode documentElement = xmlDocument.DocumentElement;
					documentElement.InnerXml = text;
					Utility.MY.MY(plugInterface, documentElement);
				}
				else
				{
					Utility.MY.MY(plugInterface, (XmlNode)null);
				}
			}
		}

		private void ActivateTranslation(PresetItem preset)
		{
			ArrayList arrayList = new ArrayList();
			TranslationProgress translationProgress = new TranslationProgress();
			translationProgress.MY = VoiceMorphManager.MY.ecx(preset);
			bool visible = preset.TranslationPreset;
			if (preset.TranslationPreset)
			{
				translationProgress.Show();
				translationProgress.Update();
			}
			if (preset.TranslationPreset)
			{
				int num = 0;
				foreach (string translationClip in preset.TranslationClips)
				{
					// visible equals TranslationPreset, which is true on every call from
					// MorphFile, so progress is shown; the count shown is the number already read,
					// e.g. 0 of 3 for the first of three clips.
					if (visible)
					{
						translationProgress.MY = string.Format(TextResources.LOADING_CLIPS, num, preset.TranslationClips.Count);
						translationProgress.Update();
					}
					num++;
					byte[] array = AudioHelper.MY(preset.PresetFile, translationClip);
					// Null or empty clips are skipped, so the formatter may receive fewer clips
					// than the preset lists.
					if (array != null && 0 != array.Length)
					{
						arrayList.Add(array);
					}
				}
			}
			translationProgress.Close();
			fileFormatter.MY(preset, arrayList);
		}

		private void OnMorphProgress(object sender, int progress)
		{
			// The host is looked up again on each update; status code 0 carries the progress
			// value, and code 1 carries the finish message, with success not sent.
			if (callerId > 0)
			{
				IPlugInterface iPlugInterface = Utility.MY.YY(callerId);
				if (null != iPlugInterface)
				{
					iPlugInterface.UpdateStatus(0, progress);
				}
			}
		}

		private void OnMorphFinished(object sender, bool success, string message)
		{
			if (callerId > 0)
			{
				IPlugInterface iPlugInterface = Utility.MY.YY(callerId);
				if (null != iPlugInterface)
				{
					iPlugInterface.UpdateStatus(1, message);
				}
			}
		}

		public bool ActivatePlugin(Guid id, IntPtr handle, string pluginName)
		{
			// Always returns false; a matching id only stores the name, the handle and the on
			// flag.
			bool result = false;
			if (pluginId == id)
			{
				translatorArgs.aci = pluginName;
				translatorArgs.MY = true;
				translatorArgs.acm = handle;
			}
			return result;
		}

		public bool DeactivatePlugin(Guid id, string pluginName)
		{
			// Clears the flag and name whatever id is given, and returns false.
			bool result = false;
			translatorArgs.MY = false;
			translatorArgs.aci = string.Empty;
			return result;
		}

		public bool AddPluginChannel(Guid id, int firstValue, int secondValue, int thirdValue, int channelId, bool enabled, ref List<int> inputs, ref List<int> outputs)
		{
			bool result = false;
			if (pluginId == id)
			{
				FileTranslatorArgs_ML fileTranslatorArgs_ML = new FileTranslatorArgs_ML();
				fileTranslatorArgs_ML.MY = firstValue;
				fileTranslatorArgs_ML.YY = secondValue;
				fileTranslatorArgs_ML.SY = thirdValue;
				fileTranslatorArgs_ML.PY = channelId;
				fileTranslatorArgs_ML.chx = enabled;
				// Copies the contents of inputs and outputs into the channel, so later changes to
				// the caller's lists do not reach it.
				fileTranslatorArgs_ML.chy.AddRange(inputs);
				fileTranslatorArgs_ML.chz.AddRange(outputs);
				// The channel id is the key that the channel setters below look up; this method
				// returns false.
				translatorArgs.acl.Add(channelId, fileTranslatorArgs_ML);
			}
			return result;
		}

		public void ClearPluginChannels(Guid id)
		{
			if (pluginId == id)
			{
				translatorArgs.acl.Clear();
			}
		}

		public void SetPluginChannelEnabled(Guid id, int channelId, bool enabled)
		{
			// Unknown channel ids and other plugin ids are ignored without error.
			if (pluginId == id && translatorArgs.acl.ContainsKey(channelId))
			{
				translatorArgs.acl[channelId].chx = enabled;
			}
		}

		public void SetPluginChannelFirstLevel(Guid id, int channelId, float level)
		{
			if (pluginId == id && translatorArgs.acl.ContainsKey(channelId))
			{
				translatorArgs.acl[channelId].cia = level;
			}
		}

		public void SetPluginChannelSecondLevel(Guid id, int channelId, float level)
		{
			if (pluginId == id && translatorArgs.acl.ContainsKey(channelId))
			{
				translatorArgs.acl[channelId].cib = level;
			}
		}

		public void SetPluginOption(Guid id, bool value)
		{
			if (pluginId == id)
			{
				translatorArgs.YY = value;
			}
		}

		public void SetPluginFirstLevel(Guid id, float level)
		{
			if (pluginId == id)
			{
				translatorArgs.ack = level;
			}
		}

		public void SetPluginSecondLevel(Guid id, float level)
		{
			if (pluginId == id)
			{
				translatorArgs.acj = level;
			}
		}
	}
}
