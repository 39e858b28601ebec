/*
 * Supplies the host with the file formats, dialog filter strings and voice aliases it may use,
 * then morphs one file in the background on request. MorphFile finds a licensed preset by alias
 * and a save format by name. It then builds the morph settings, post effects and plug-in chain
 * from the preset or its learning item, hands them to a MorphFileGlue and starts StartMorph on a
 * new thread. The license results cached in m_productAllowedHT, and the m_presetItem,
 * m_MorphFileGlue and m_callerID values set by MorphFile, are shared by the later steps and by
 * CancelMorph. The filter-chain methods change m_plugInParameters only when the caller's GUID
 * equals m_uniqueID, and MorphFile passes that object on to the glue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using ZalriDor.MorphGlue;
using ZalriDor.MorphVOX.PluginInterface;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.PostFX;

namespace MorphVOXPro
{
    /////////////////////////////////////////////////////////////////////////////////////
    /// IAppPlugFileFormatHandler interface implementation
    /////////////////////////////////////////////////////////////////////////////////////
    public partial class CFileFormatHandler : MarshalByRefObject, IAppPlugFileFormatHandler, IDisposable
    {
        /// <summary>
        /// Holds the display name, dialog extension pattern and FileType for one entry in the
        /// supported format lists.
        /// </summary>
        private class FileFormatData
        {
            string m_name;
            string m_extension;
            FileType m_fileType;

            public FileFormatData(string name, string extension, FileType fileType)
            {
                this.Name = name;
                this.Extension = extension;
                this.FileType = fileType;
            }

            public string Name
            {
                get { return m_name; }
                set { m_name = value; }
            }

            public string Extension
            {
                get { return m_extension; }
                set { m_extension = value; }
            }

            public FileType FileType
            {
                get { return m_fileType; }
                set { m_fileType = value; }
            }
        }

        /// <summary>
        /// Morph settings built by createMorphVOXMorphing for the current MorphFile call and handed
        /// to the glue in Setup.
        /// </summary>
        MorphVOXMorphing m_MorphVOXMorphing;
        /// <summary>
        /// Preset chosen by the most recent MorphFile call. It is set once the alias and license
        /// checks pass, even if the format lookup then fails.
        /// </summary>
        PresetItem m_presetItem = null;
        /// <summary>
        /// Post effects for the current morph. This can be null when neither the preset nor its
        /// learning item has any.
        /// </summary>
        List<PostEffect> m_postEffects;
        FileType m_fileType;
        /// <summary>
        /// Runs the offline morph. It is created in MorphFile and needed by CancelMorph and
        /// InitTranslationPreset, so neither may run before MorphFile has created it.
        /// </summary>
        MorphFileGlue m_MorphFileGlue;
        /// <summary>
        /// Background thread that runs m_MorphFileGlue.StartMorph.
        /// </summary>
        Thread m_thread = null;

        // match plugin callerID with us
        int m_callerID;

        /// <summary>
        /// Formats offered for output and Save As. Entries of FileType.Movie are hidden in the
        /// output lists unless the file at GlobalPrefsVX.m_MCDLLPath exists.
        /// </summary>
        private List<FileFormatData> m_supportedFileFormats;
        /// <summary>
        /// Formats offered in the Open dialog, joined into the "all known media" filter and also
        /// listed one by one.
        /// </summary>
        private List<FileFormatData> m_supportedOpenFileFormats;
        /// <summary>
        /// Caches ProductID to bool license results from IsProductAllowed. Only GetVoiceAlias
        /// clears it, so a result holds for later MorphFile calls until the next GetVoiceAlias.
        /// </summary>
        private Hashtable m_productAllowedHT;

        /// <summary>
        /// Identifier that every filter-chain call must match; calls with any other GUID are
        /// ignored.
        /// </summary>
        private Guid m_uniqueID;
        private IPlugInterface m_plugInterface;
        /// <summary>
        /// Plug-in chain state (module path, filters, master settings) built up by the filter
        /// methods and passed to the glue in MorphFile.
        /// </summary>
        private PlugInParameters m_plugInParameters;

        /// <summary>
        /// Returns format names in list order and omits movie formats when the file at m_MCDLLPath
        /// is missing, so the choices match GetOutputSaveAsFilterList.
        /// </summary>
        public string[] GetOutputFormats()
        {
            var outputsFormats = new List<string>();
            var hasMCPath = false;
            if (System.IO.File.Exists(GlobalPrefsVX.m_MCDLLPath))
            {
                hasMCPath = true;
            }

            foreach (FileFormatData entry in m_supportedFileFormats)
            {
                if (FileType.Movie == entry.FileType && !hasMCPath)
                {
                    continue;
                }
                outputsFormats.Add(entry.Name);
            }

            return outputsFormats.ToArray();
        }

        /// <summary>
        /// Builds a Name|Extension filter string. For example, two entries "Wave"/"*.wav" and
        /// "Ogg"/"*.ogg" give "Wave|*.wav|Ogg|*.ogg". The first flag keeps a separator from going
        /// before the first pair.
        /// </summary>
        public string GetOutputSaveAsFilterList()
        {
            var filters = new StringBuilder();

            bool first = true;
            var hasMCPath = false;
            if (System.IO.File.Exists(GlobalPrefsVX.m_MCDLLPath))
            {
                hasMCPath = true;
            }

            foreach (FileFormatData entry in m_supportedFileFormats)
            {
                if (FileType.Movie == entry.FileType && !hasMCPath)
                {
                    continue;
                }

                if (first)
                {
                    first = false;
                }
                else
                {
                    filters.Append("|");
                }
                filters.Append(entry.Name + "|" + entry.Extension);
            }

            return filters.ToString();
        }

        /// <summary>
        /// Returns the extension of every entry in m_supportedFileFormats, movie entries included,
        /// so the positions follow the full list rather than the filtered Save As list.
        /// </summary>
        public string[] GetSaveAsFilterExtensions()
        {
            var extensions = new string[m_supportedFileFormats.Count];

            int i = 0;
            foreach (FileFormatData entry in m_supportedFileFormats)
            {
               extensions[i++] = entry.Extension;
            }

            return extensions;
        }

        /// <summary>
        /// The string starts with one combined entry whose pattern joins all open extensions with
        /// ';', then lists each format, then all files and the playlist. With entries "*.wav" and
        /// "*.mp3" it becomes
        /// ALL_KNOWN_MEDIA|*.wav;*.mp3|Wave|*.wav|MP3|*.mp3|ALL_FILES|*.*|PLAYLIST_FILE|*.vmlist
        /// (names shown here are examples).
        /// </summary>
        public string GetOpenFilterList()
        {
            var filters = new StringBuilder();

            filters.Append(StringLibrary.ALL_KNOWN_MEDIA);
            filters.Append("|");
            bool first = true;
            foreach (FileFormatData entry in m_supportedOpenFileFormats)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    filters.Append(";");
                }
                filters.Append(entry.Extension);
            }

            foreach (FileFormatData entry in m_supportedOpenFileFormats)
            {
                filters.Append("|" + entry.Name);
                filters.Append("|" + entry.Extension);
            }
            filters.Append("|" + StringLibrary.ALL_FILES + "|*.*");
            filters.Append("|" + StringLibrary.PLAYLIST_FILE);
            filters.Append("|*.vmlist");
            return filters.ToString();
        }

        /// <summary>
        /// Returns the open extensions in list order. Unlike the filter string, it has no combined,
        /// all-files or playlist entries.
        /// </summary>
        public string[] GetOpenFilterExtensions()
        {
            var extensions = new string[m_supportedOpenFileFormats.Count];

            int i = 0;
            foreach (FileFormatData entry in m_supportedOpenFileFormats)
            {
               extensions[i++] = entry.Extension;
            }

            return extensions;
        }

        /// <summary>
        /// Matches by prefix, so an outputFormat such as "Wave (stereo)" selects an entry named
        /// "Wave". The first match in list order wins, and no match gives an empty array.
        /// </summary>
        public string[] GetOutputPresets(string outputFormat)
        {
            List<string> fileTypes = new List<string>();

            foreach (FileFormatData entry in m_supportedFileFormats)
            {
                if (outputFormat.StartsWith(entry.Name))
                {
                    // Option names come from the current sample rate, channel and bit indices in
                    // Moptions, so they change when those settings change.
                    var options = OutputOptionsGlue.GetAudioFileOptions(entry.FileType, Moptions.m_sampleRateIndex, Moptions.m_channelsIndex, Moptions.m_bitsIndex);

                    foreach (AudioFileOption audioFileOption in options)
                    {
                        fileTypes.Add(audioFileOption.Name);
                    }

                    break;
                }
            }

            return fileTypes.ToArray();
        }

        /// <summary>
        /// Resets the license cache before listing, so each call reads the license status again.
        /// Presets that are not loaded, or whose product is not allowed, are left out.
        /// </summary>
        public string[] GetVoiceAlias()
        {
            List<string> aliasList = new List<string>();
            m_productAllowedHT.Clear();

            foreach (PresetItem item in VoiceMorphControlVX.PresetItems)
            {
                if (item.Loaded)
                {
                    if (IsProductAllowed(item))
                    {
                        aliasList.Add(item.GetAlias());
                    }
                }
            }

            return aliasList.ToArray();
        }

        /// <summary>
        /// Works out each ProductID once and reads it from the cache after that. A product is
        /// allowed when no license is needed or when its license status is Verified or OnHold; any
        /// other status blocks it.
        /// </summary>
        private bool IsProductAllowed(PresetItem item)
        {
            if (!m_productAllowedHT.ContainsKey(item.ProductID))
            {
                if (VoiceMorphControlVX.GetPresetActivationRestriction(item).IsLicenseRequired)
                {
                    GLicenseInfo linfo = LicenseManagerCN.GetProductLicense(item.ProductID);

                    if ((linfo.Status == LicenseStatusCN.Verified) || (linfo.Status == LicenseStatusCN.OnHold))
                    {
                        m_productAllowedHT[item.ProductID] = true;
                    }
                    else
                    {
                        m_productAllowedHT[item.ProductID] = false;
                    }
                }
                else
                {
                    m_productAllowedHT[item.ProductID] = true;
                }
            }

            // The Hashtable stores values as object, so the cached entry is unboxed back to bool.
            return (bool)m_productAllowedHT[item.ProductID];
        }

        /// <summary>
        /// Returns true only when the morph thread has been started; it does not wait for the
        /// result. A false return can mean no loaded allowed preset with that alias, no exact
        /// format name match, or a failed Setup.
        /// </summary>
        public bool MorphFile(string voiceAlias, string srcFile, string dstFile, string fileType, string fileSettings, int callerID)
        {
            bool start = false;
            bool found = false;

            foreach (PresetItem item in VoiceMorphControlVX.PresetItems)
            {
                if (item.Loaded)
                {
                    if (item.GetAlias() == voiceAlias)
                    {
                        // The first loaded preset with a matching alias decides the result: if its
                        // product is blocked, the search stops and no later preset with the same
                        // alias is tried.
                        if (!IsProductAllowed(item))
                        {
                            break;
                        }
                        m_presetItem = item;
                        found = true;
                        break;
                    }
                }
            }

            if (found)
            {
                found = false;
                foreach (FileFormatData entry in m_supportedFileFormats)
                {
                    // Format names must match exactly here, while GetOutputPresets matches by
                    // prefix.
                    if (entry.Name == fileType)
                    {
                        m_fileType = entry.FileType;
                        found = true;
                        break;
                    }
                }
            }

            if (found)
            {
                // save callerID for use to status updates
                m_callerID = callerID;

                // Both builders look up the preset's learning item themselves, so settings from
                // the learning item take precedence over the preset's own values.
                m_MorphVOXMorphing = createMorphVOXMorphing(m_presetItem);
                m_postEffects = createPostEffects(m_presetItem);

                // check if plugin
                if (m_plugInterface != null)
                {
                    createVSTEffects(m_presetItem);
                }

                // The output sample rate, channels and bits come from the global Moptions, not
                // from the preset.
                uint sampleRate = Moptions.m_sampleRate;
                int channels = Moptions.m_channels;
                int bits = Moptions.m_bits;

                m_MorphFileGlue = new MorphFileGlue();
                if (m_MorphFileGlue.Setup(srcFile, dstFile, m_MorphVOXMorphing, fileSettings, m_fileType, sampleRate, channels, bits))
                {
                    // RealTimeOnly is cleared only after Setup succeeds, and before the effects
                    // and plug-in chain are attached.
                    m_MorphVOXMorphing.RealTimeOnly = false;
                    m_MorphFileGlue.SetPostEffects(m_postEffects);
                    m_MorphFileGlue.SetPostAudioProcess(m_plugInParameters);

                    // Translation clips are loaded on the calling thread and passed to the glue
                    // through SetParameters before the morph thread starts, so StartMorph already
                    // has them.
                    if (m_presetItem.TranslationPreset)
                    {
                        this.InitTranslationPreset(m_presetItem);
                    }

                    m_thread = new Thread(m_MorphFileGlue.StartMorph);
                    m_thread.Start();
                    start = true;
                }
            }

            return start;
        }

        /// <summary>
        /// Needs a prior MorphFile call that reached the creation of m_MorphFileGlue; before that
        /// the field is null.
        /// </summary>
        public void CancelMorph()
        {
            m_MorphFileGlue.Cancel();
        }

        /// <summary>
        /// Sets the global slider values first. Pitch, formants and strength are then replaced by
        /// the preset's values or the learning item's, while FFT size, window, overlap and gain
        /// stay global.
        /// </summary>
        private MorphVOXMorphing createMorphVOXMorphing(PresetItem item)
        {
            MorphVOXMorphing mg = new MorphVOXMorphing();

            mg.PitchShift = GlobalPrefsVX.m_PitchSlider;
            mg.Formants = GlobalPrefsVX.m_FormantSlider;
            mg.FormantStrength = GlobalPrefsVX.m_StrengthSlider;
            mg.FFTSize = Moptions.m_FFTSize;
            mg.Win = Moptions.m_win;
            mg.Overlap = VoiceMorphAnalysis.OverlapRatio;
            mg.GainSlider = (float)GlobalPrefsVX.m_GainSlider;

            LearningItem learningItem = VoiceMorphLibrary.GetLearningItem(item);

            // create the morph with the values from learning item
            if (learningItem == null)
            {
                // Without a learning item, the first 2048 MorphFilter entries are set to 1.0 (a
                // flat filter) and the length is taken from the whole array. This assumes the
                // array holds at least 2048 entries.
                for (int i = 0; i < 2048; i++)
                {
                    mg.MorphFilter[i] = 1.0f;
                }
                mg.MorphFilterLength = mg.MorphFilter.Length;

                mg.PitchShift = item.PitchShift;
                mg.Formants = item.Timbre;
                mg.FormantStrength = item.TimbreStrength;
                // Empty 2048-entry pitch banks with a count of 0 and equal source and target
                // frequencies of 150 mean there is no learned pitch data.
                mg.SourcePitchSampleBank = new float[2048];
                mg.TargetPitchSampleBank = new float[2048];
                mg.PitchBankCount = 0;
                mg.SourceFrequency = (float)150.0;
                mg.TargetFrequency = (float)150.0;
                mg.TDMode = item.TDMode;

                // lets create the pitch if there are not bank estimates
                PitchCreator pitchCreator = new PitchCreator();
                pitchCreator.BuildPitchCreator();
                pitchCreator.SpectralMode = item.SpectralDrawMode;
                foreach (SpectralPoint p in item.SpectralPoints)
                {
                    pitchCreator.SpectralPoints.Add(p);
                }
                pitchCreator.RefreshSpectral();
                mg.PitchCreatorOutput = pitchCreator.PitchCreatorOutput;
                mg.PitchCreatorOutputLength = pitchCreator.PitchCreatorOutput.Length;
            }
            else
            {
                mg.PitchShift = learningItem.Pitch;
                mg.Formants = learningItem.TimbreShift;
                mg.FormantStrength = learningItem.TimbreStrength;
                mg.SourceFrequency = learningItem.SourceFrequency;
                mg.TargetFrequency = learningItem.TargetFrequency;
                mg.TDMode = item.TDMode;

                // The learned envelope array is assigned as it is, not copied, so its length
                // becomes MorphFilterLength.
                if (learningItem.SourceEnvelope != null)
                {
                    float[] sourceEnvelope = learningItem.SourceEnvelope;
                    mg.MorphFilter = sourceEnvelope;
                    mg.MorphFilterLength = sourceEnvelope.Length;
                }
                else
                {
                    for (int i = 0; i < 2048; i++)
                    {
                        mg.MorphFilter[i] = 1.0f;
                    }
                    mg.MorphFilterLength = mg.MorphFilter.Length;
                }

                // EQ[0] to EQ[9] map to ten bands from 30 Hz to 16000 Hz, each band doubling
                // except 60 to 125.
                EqualizerItem eqSource = new EqualizerItem();
                eqSource.SetValue(30, learningItem.EQ[0]);
                eqSource.SetValue(60, learningItem.EQ[1]);
                eqSource.SetValue(125, learningItem.EQ[2]);
                eqSource.SetValue(250, learningItem.EQ[3]);
                eqSource.SetValue(500, learningItem.EQ[4]);
                eqSource.SetValue(1000, learningItem.EQ[5]);
                eqSource.SetValue(2000, learningItem.EQ[6]);
                eqSource.SetValue(4000, learningItem.EQ[7]);
                eqSource.SetValue(8000, learningItem.EQ[8]);
                eqSource.SetValue(16000, learningItem.EQ[9]);

                // The filter length is half the window. For example, m_win = 1024 gives 512 taps
                // for the filter built from the same window and the global sample rate.
                mg.FilterLength = (Moptions.m_win / 2);
                mg.PreFilter = NoiseReductionSingleton.CreateFilter(eqSource.GetFilterFrequency(), eqSource.GetFilterAmp(), Moptions.m_win, Moptions.m_sampleRate);

                // Built like the filter above, but from EQPre, and stored as the target filter.
                EqualizerItem eqTarget = new EqualizerItem();
                eqTarget.SetValue(30, learningItem.EQPre[0]);
                eqTarget.SetValue(60, learningItem.EQPre[1]);
                eqTarget.SetValue(125, learningItem.EQPre[2]);
                eqTarget.SetValue(250, learningItem.EQPre[3]);
                eqTarget.SetValue(500, learningItem.EQPre[4]);
                eqTarget.SetValue(1000, learningItem.EQPre[5]);
                eqTarget.SetValue(2000, learningItem.EQPre[6]);
                eqTarget.SetValue(4000, learningItem.EQPre[7]);
                eqTarget.SetValue(8000, learningItem.EQPre[8]);
                eqTarget.SetValue(16000, learningItem.EQPre[9]);

                mg.FilterLengthTarget = (Moptions.m_win / 2);
                mg.PreFilterTarget = NoiseReductionSingleton.CreateFilter(eqTarget.GetFilterFrequency(), eqTarget.GetFilterAmp(), Moptions.m_win, Moptions.m_sampleRate);

                PitchCreator pc = new PitchCreator();
                pc.BuildPitchCreator();

                // Uses the learning item's spectral points when it has any; otherwise it uses the
                // preset's points and draw mode.
                if (learningItem.SpectralPoints.Count > 0)
                {
                    pc.SpectralMode = learningItem.SpectralDrawMode;
                    foreach (SpectralPoint p in learningItem.SpectralPoints)
                    {
                        pc.SpectralPoints.Add(p);
                    }
                }
                else
                {
                    pc.SpectralMode = item.SpectralDrawMode;
                    foreach (SpectralPoint p in item.SpectralPoints)
                    {
                        pc.SpectralPoints.Add(p);
                    }
                }

                pc.RefreshSpectral();
                mg.PitchCreatorOutput = pc.PitchCreatorOutput;
                mg.PitchCreatorOutputLength = pc.PitchCreatorOutput.Length;
            }

            return mg;
        }

        /// <summary>
        /// May return null. Without a learning item it returns the preset's own Effects list; with
        /// one it returns a new list of the learning item's effect objects. Either way, the effect
        /// objects themselves are switched on, not copies.
        /// </summary>
        private List<PostEffect> createPostEffects(PresetItem item)
        {
            List<PostEffect> pl = null;
            LearningItem learningItem = VoiceMorphLibrary.GetLearningItem(item);

            if (learningItem == null)
            {
                pl = item.Effects;
                if (pl != null)
                {
                    foreach (PostEffect pe in pl)
                    {
                        pe.On = true;
                    }
                }
            }
            else
            {
                if (learningItem.PostEffects != null)
                {
                    pl = new List<PostEffect>();
                    foreach (PostEffect pe in learningItem.PostEffects)
                    {
                        pe.On = true;
                        pl.Add(pe);
                    }
                }
            }

            return pl;
        }

        /// <summary>
        /// With a learning item, its VSTInfo is used even when empty, and the preset's VSTInfo is
        /// not tried. The fallback reads m_presetItem, which MorphFile has set to the same preset.
        /// </summary>
        private void createVSTEffects(PresetItem item)
        {
            if (m_plugInterface != null)
            {
                string vstXMLString = null;
                LearningItem learningItem = VoiceMorphLibrary.GetLearningItem(item);

                if (learningItem != null)
                {
                    vstXMLString = learningItem.VSTInfo;
                }
                else if (m_presetItem.VSTInfo != null)
                {
                    vstXMLString = m_presetItem.VSTInfo.InnerXml;
                }

                if (!String.IsNullOrEmpty(vstXMLString))
                {
                    // The stored XML has no root of its own, so it is placed inside a new <VST />
                    // element before being passed on.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml("<VST />");
                    XmlNode vstElement = doc.DocumentElement;
                    vstElement.InnerXml = vstXMLString;
                    DynamicPlugInterface.setVSTFromXML(m_plugInterface, vstElement);
                }
                else
                {
                    // Passing null applies the case where there is no plug-in configuration for
                    // this preset.
                    DynamicPlugInterface.setVSTFromXML(m_plugInterface, null);
                }
            }
        }

        /// <summary>
        /// Shows a progress dialog, decrypts each translation clip from the preset file and passes
        /// the non-empty results, in clip order, to the glue together with the preset.
        /// </summary>
        private void InitTranslationPreset(PresetItem item)
        {
            ArrayList wavFiles = new ArrayList();

            // add the load files dialog
            TranslationClipLoaderDialog dialog = new TranslationClipLoaderDialog();
            dialog.ProgressText = VoiceMorphControlVX.GetFromAudioBank(item);

            // if have clips, show the dialog
            if (item.TranslationPreset)
            {
                dialog.Show();
                dialog.Update();
            }

            int i = 0;
            if (item.TranslationPreset)
            {
                foreach (String s in item.TranslationClips)
                {
                    if (item.TranslationPreset)
                    {
                        // The count is shown before it is increased, so with 5 clips the text goes
                        // from 0 of 5 to 4 of 5.
                        dialog.ProgressText = string.Format(StringLibrary.LOADING_CLIPS, i, item.TranslationClips.Count);
                        dialog.Update();
                    }
                    i++;

                    byte[] newfile = NoiseReductionSingleton.DecryptFileFromMemoryConfig(item.PresetFile, s);
                    // Clips that fail to decrypt, or that decrypt to zero bytes, are skipped, so
                    // wavFiles can hold fewer entries than TranslationClips.
                    if ((newfile != null) && (newfile.Length > 0))
                    {
                        wavFiles.Add(newfile);
                    }
                }
            }

            dialog.Close();
            m_MorphFileGlue.SetParameters(item, wavFiles);
        }

        /// <summary>
        /// Looks up the plug-in interface by caller ID on every update and sends the percentage
        /// under MorphFileUpdateStatus. It sends nothing if the ID is not positive or no interface
        /// is found.
        /// </summary>
        private void UpdateMorphStatus(object sender, int percentage)
        {
            if (m_callerID > 0)
            {
                IPlugInterface pi = DynamicPlugInterface.GetPlugInterface(m_callerID);
                if (pi != null)
                {
                    pi.UpdateStatus((int)PlugInCallType.MorphFileUpdateStatus, percentage);
                }
            }
        }

        /// <summary>
        /// Sends the message text under MorphFileEnded to the caller's plug-in interface, under the
        /// same caller ID checks as status updates.
        /// </summary>
        private void MorphCompleted(object sender, bool status, String message)
        {
            if (m_callerID > 0)
            {
                IPlugInterface pi = DynamicPlugInterface.GetPlugInterface(m_callerID);
                if (pi != null)
                {
                    pi.UpdateStatus((int)PlugInCallType.MorphFileEnded, message);
                }
            }
        }

        /// <summary>
        /// Stores the module path and host window handle and marks the chain as loaded, so later
        /// morphs get them through m_plugInParameters.
        /// </summary>
        public bool LoadFilterModule(Guid uniqueVSTID, IntPtr hostHandle, String filename)
        {
            bool success = false;
            if (m_uniqueID == uniqueVSTID)
            {
                m_plugInParameters.FilePath = filename;
                m_plugInParameters.Loaded = true;
                m_plugInParameters.hostHandle = hostHandle;
            }
            return success;
        }

        /// <summary>
        /// Clears the stored path and the loaded flag, but only when the ID matches this handler.
        /// </summary>
        public bool UnloadFilterModule(Guid uniqueVSTID, String filename)
        {
            bool success = false;
            if (m_uniqueID == uniqueVSTID)
            {
                m_plugInParameters.Loaded = false;
                m_plugInParameters.FilePath = string.Empty;
            }
            return success;
        }

        /// <summary>
        /// AddRange copies the connection entries into the filter's own lists, so later changes to
        /// the caller's lists do not reach the stored filter. The filter is stored under uniqueID.
        /// </summary>
        public bool AddFilter(Guid uniqueVSTID, int index, int srcPins, int dstPins, int uniqueID, bool bypass, ref List<int> inputConnections, ref List<int> outputConnections)
        {
            bool success = false;
            if (m_uniqueID == uniqueVSTID)
            {
                PlugInFilterData filter = new PlugInFilterData();
                filter.Index = index;
                filter.SrcPins = srcPins;
                filter.DstPins = dstPins;
                filter.UniqueID = uniqueID;
                filter.Bypass = bypass;
                filter.InputConnections.AddRange(inputConnections);
                filter.OutputConnections.AddRange(outputConnections);
                m_plugInParameters.Filters.Add(uniqueID, filter);
            }

            return success;
        }

        /// <summary>
        /// Clears every filter but leaves the module path and master settings as they are.
        /// </summary>
        public void RemoveAllFilters(Guid uniqueVSTID)
        {
            if (m_uniqueID == uniqueVSTID)
            {
                m_plugInParameters.Filters.Clear();
            }
        }

        /// <summary>
        /// Calls with an unknown uniqueID are ignored, and so are those in SetVSTGain and
        /// SetVSTMix.
        /// </summary>
        public void ToggleVSTBypass(Guid uniqueVSTID, int uniqueID, bool bypass)
        {
            if (m_uniqueID == uniqueVSTID)
            {
                if (m_plugInParameters.Filters.ContainsKey(uniqueID))
                {
                    m_plugInParameters.Filters[uniqueID].Bypass = bypass;
                }
            }
        }

        public void SetVSTGain(Guid uniqueVSTID, int uniqueID, float gain)
        {
            if (m_uniqueID == uniqueVSTID)
            {
                if (m_plugInParameters.Filters.ContainsKey(uniqueID))
                {
                    m_plugInParameters.Filters[uniqueID].Gain = gain;
                }
            }
        }

        public void SetVSTMix(Guid uniqueVSTID, int uniqueID, float mix)
        {
            if (m_uniqueID == uniqueVSTID)
            {
                if (m_plugInParameters.Filters.ContainsKey(uniqueID))
                {
                    m_plugInParameters.Filters[uniqueID].Mix = mix;
                }
            }
        }

        /// <summary>
        /// The master settings apply to the chain as a whole and are kept apart from each filter's
        /// own bypass, gain and mix.
        /// </summary>
        public void SetVSTMasterBypass(Guid uniqueVSTID, bool bypass)
        {
            if (m_uniqueID == uniqueVSTID)
            {
                m_plugInParameters.MasterBypass = bypass;
            }
        }

        public void SetVSTMasterGain(Guid uniqueVSTID, float gain)
        {
            if (m_uniqueID == uniqueVSTID)
            {
                m_plugInParameters.MasterGain = gain;
            }
        }

        public void SetVSTMasterMix(Guid uniqueVSTID, float mix)
        {
            if (m_uniqueID == uniqueVSTID)
            {
                m_plugInParameters.MasterMix = mix;
            }
        }
    }
}
