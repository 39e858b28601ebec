/*
 * Decodes source audio files into temporary raw PCM files in the current AppPreferences bit depth,
 * channel count and sample rate, caches them by source path, and serves durations, waveform peaks,
 * format filters and alias lists from those files. An XML playlist is played one entry at a time
 * through JY.Instance, and OnPlaybackFinished chains each finished segment to the next. The same
 * playlist can instead be passed entry by entry to an LS renderer, with each entry's preset
 * settings applied first. Byte offsets are derived from the same AppPreferences format that
 * decoding used. Decoding blocks on an event that the decode callback sets, and the MY/YY
 * overloads at the end collect frame and region state that ApplyPreset later hands to the
 * renderer.
 */
using System;
using ZalriDor.Security.Client.Helpers;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;

namespace A
{
    /// <summary>
    /// Derives from MarshalByRefObject, so a caller in another application domain reaches it
    /// through a proxy rather than a copy.
    /// </summary>
    internal class MO : MarshalByRefObject, ZalriDor.MorphVOX.PluginInterface.IAppPlugVoiceSplicerHandler
    {
        /// <summary>
        /// Plugin that progress and finish messages go to; zero or below means no plugin is
        /// notified.
        /// </summary>
        private int pluginId;
        /// <summary>
        /// Index in playlist where the next playback search begins; PlayNextPlaylistEntry sets it
        /// one past the entry it started, or past the end when none was found.
        /// </summary>
        private int playlistIndex;
        /// <summary>
        /// Where the first entry of a PlayPlaylist call starts; playlistPosition is seeded from it.
        /// </summary>
        private TimeSpan playlistPreferredStart;
        /// <summary>
        /// Start of the playlist window; ResetPlaylist and a repeat restart return to it, and
        /// render progress measures from it.
        /// </summary>
        private TimeSpan playlistStart;
        /// <summary>
        /// Time the next entry starts from; after each entry it becomes that entry's unpadded
        /// EndTime.
        /// </summary>
        private TimeSpan playlistPosition;
        /// <summary>
        /// End of the window; segment ends are clipped to it and entries starting at or after it
        /// are skipped.
        /// </summary>
        private TimeSpan playlistEnd;
        private bool repeatPlaylist;
        private List<ZalriDor.VoiceMorph.Plugins.FormatHolder> openFormats;
        private List<ZalriDor.VoiceMorph.Plugins.FormatHolder> saveFormats;
        /// <summary>
        /// Set by CancelLoadFile, possibly while a decode is running; OnDecodeData then stops
        /// writing and DecodeToFile reports failure.
        /// </summary>
        private bool loadCancelled;
        private SoundFileReader decoder;
        private byte[] decodeBuffer;
        /// <summary>
        /// Pins decodeBuffer so its address stays fixed while the decoder fills it; DecodeToFile
        /// frees an old handle before pinning a new buffer.
        /// </summary>
        private GCHandle decodeBufferHandle;
        private SoundDataCallback decodeCallback;
        /// <summary>
        /// Signalled by OnDecodeData when the decoder reports zero bytes, which releases
        /// DecodeToFile's wait.
        /// </summary>
        private AutoResetEvent decodeFinished;
        private FileStream decodeStream;
        /// <summary>
        /// During decoding, the expected decoded length used for percentages; during rendering, the
        /// length of the file being rendered, which GetRenderProgress uses as its cap.
        /// </summary>
        private long totalBytes;
        private long bytesWritten;
        /// <summary>
        /// Maps each source path to the temp file holding its decoded PCM; entries whose temp file
        /// is gone are dropped and decoded again on next use.
        /// </summary>
        private Dictionary<string, string> decodedFiles;
        private bool renderCancelled;
        /// <summary>
        /// Static, so it holds the OnPlaybackFinished of the most recently constructed instance;
        /// PlayAudioFile passes it to LoadSplice.
        /// </summary>
        private static SoundDoneHandler playbackFormat;
        private static SoundDoneHandler renderFormat;
        private LS renderer;
        /// <summary>
        /// Caches, per ProductID, whether presets of that product may be listed; HasPresetAccess
        /// fills it on first use.
        /// </summary>
        private Hashtable presetAccess;
        /// <summary>
        /// One peak cache per channel index, 0 and 1, each keyed by graph segment number;
        /// FlushAudioGraphSegments empties both.
        /// </summary>
        private Dictionary<int, WavePeak>[] graphSegments;
        private List<ZalriDor.MorphVOX.PluginInterface.PlaylistHolder> playlist;
        /// <summary>
        /// Path last passed to LoadSplice, so a segment from the same file skips reloading;
        /// ResetPlaylist clears it to force a reload.
        /// </summary>
        private string loadedPlaybackFile;
        /// <summary>
        /// Id the MY/YY overloads compare against; calls carrying any other id are ignored, except
        /// by the frame-clearing MY(Guid, string).
        /// </summary>
        private Guid hostId;
        private ZalriDor.MorphVOX.PluginInterface.IPlugInterface vstPlugin;
        /// <summary>
        /// Frame, region and volume state gathered by the MY/YY overloads and replayed into the
        /// renderer by ApplyPreset.
        /// </summary>
        private WC vstState;

        /// <summary>
        /// The formats the splicer opens and saves are the ones the decoder reads and the renderer
        /// writes; decoded files, graph peaks and the playlist start empty.
        /// </summary>
        public MO()
        {
            openFormats = new List<ZalriDor.VoiceMorph.Plugins.FormatHolder>();
            openFormats.Add(new ZalriDor.VoiceMorph.Plugins.FormatHolder("Wave", "*.wav", KS.Wave));
            openFormats.Add(new ZalriDor.VoiceMorph.Plugins.FormatHolder("Ogg Vorbis", "*.ogg", KS.Ogg));
            openFormats.Add(new ZalriDor.VoiceMorph.Plugins.FormatHolder("MP3", "*.mp3", KS.MP3));
            saveFormats = new List<ZalriDor.VoiceMorph.Plugins.FormatHolder>();
            saveFormats.Add(new ZalriDor.VoiceMorph.Plugins.FormatHolder("Wave", "*.wav", KS.Wave));
            // Holding the delegate in a field keeps it reachable for as long as the decoder may
            // call it.
            decodeCallback = new SoundDataCallback(this.OnDecodeData);
            decodedFiles = new Dictionary<string, string>();
            // GetAudioGraphSegment indexes this array directly, so a channelIndex other than 0 or
            // 1 throws.
            graphSegments = new Dictionary<int, WavePeak>[] { new Dictionary<int, WavePeak>(), new Dictionary<int, WavePeak>() };
            presetAccess = new Hashtable();
            playlist = new List<ZalriDor.MorphVOX.PluginInterface.PlaylistHolder>();
            playbackFormat = new SoundDoneHandler(this.OnPlaybackFinished);
        }

        /// <summary>
        /// Runs when a spliced segment finishes. It starts the next eligible entry, and only when
        /// none remains does it restart or wind down. A repeat restarts with playlistStart as both
        /// the preferred and the actual start, so an earlier, later preferred start is not reused.
        /// </summary>
        private void OnPlaybackFinished()
        {
            if (!PlayNextPlaylistEntry())
            {
                if (repeatPlaylist)
                {
                    PlayPlaylist(pluginId, playlistStart, playlistStart, playlistEnd, repeatPlaylist);
                    return;
                }
                // Without repeat, splicing stops, bypass is set, playlist state returns to the
                // window start and the plugin is notified, in that order.
                JY.Instance.StopSplice();
                JY.Instance.SetBypass(true);
                ResetPlaylist();
                NotifyPlugin(SJ.MY(65523));
            }
        }

        /// <summary>
        /// Wraps message as the text of a new child element under the root of a template document
        /// and passes that root to the plugin's LoadXmlData. Nothing is sent when pluginId is zero
        /// or below, or when the manager returns no plugin for it.
        /// </summary>
        private void NotifyPlugin(string message)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(SJ.MY(65532));
            XmlNode root = document.DocumentElement;
            XmlNode messageNode = document.CreateElement(SJ.MY(65678));
            messageNode.InnerText = message;
            root.AppendChild(messageNode);
            if (pluginId > 0)
            {
                ZalriDor.MorphVOX.PluginInterface.IPlugInterface plugin = PluginManager.Instance.GetPlugin(pluginId);
                if (plugin != null)
                {
                    plugin.LoadXmlData(root);
                }
            }
        }

        /// <summary>
        /// Deactivation turns splice mode off, stops splicing and raises the event with false, then
        /// restores bypass from AudioEngineOn and passes DuplexOn to JY.Instance. Activation raises
        /// the event with true before turning splice mode on.
        /// </summary>
        public void SetActive(bool active)
        {
            if (!active)
            {
                JY.Instance.SetSpliceMode(false);
                JY.Instance.StopSplice();
                EventHub.Instance.RaiseFN(this, false, -1);
                JY.Instance.SetBypass(!AppPreferences.Instance.AudioEngineOn);
                JY.Instance.MY(AppPreferences.Instance.DuplexOn);
                return;
            }
            EventHub.Instance.RaiseFN(this, true, -1);
            JY.Instance.SetSpliceMode(true);
        }

        /// <summary>
        /// Builds the open-dialog filter in this order: the all-known-media label, every open
        /// extension joined into one entry, a name and extension pair per format, and finally an
        /// all-files entry. For the three constructor formats, the joined entry holds *.wav, *.ogg
        /// and *.mp3 with the SJ.MY(48433) separator between them.
        /// </summary>
        public string GetOpenFilterList()
        {
            StringBuilder filter = new StringBuilder();
            filter.Append(MorphVOXPro.MyResources.ALL_KNOWN_MEDIA);
            filter.Append(SJ.MY(64872));
            // The first flag places the separator only between extensions and never before the
            // first one.
            bool first = true;
            foreach (ZalriDor.VoiceMorph.Plugins.FormatHolder format in openFormats)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    filter.Append(SJ.MY(48433));
                }
                filter.Append(format.Extension);
            }
            foreach (ZalriDor.VoiceMorph.Plugins.FormatHolder format in openFormats)
            {
                filter.Append(SJ.MY(64872));
                filter.Append(format.Name);
                filter.Append(SJ.MY(64872));
                filter.Append(format.Extension);
            }
            filter.Append(SJ.MY(64872));
            filter.Append(MorphVOXPro.MyResources.ALL_FILES);
            filter.Append(SJ.MY(64875));
            filter.Append(SJ.MY(64872));
            filter.Append(SJ.MY(7875));
            return filter.ToString();
        }

        /// <summary>
        /// Returns the open extensions in openFormats order, so index i matches the i-th per-format
        /// entry of GetOpenFilterList.
        /// </summary>
        public string[] GetOpenFilterExtensions()
        {
            string[] extensions = new string[openFormats.Count];
            int index = 0;
            foreach (ZalriDor.VoiceMorph.Plugins.FormatHolder format in openFormats)
            {
                extensions[index++] = format.Extension;
            }
            return extensions;
        }

        /// <summary>
        /// Lists a name and extension pair for each save format, leaving out MP3 unless the encoder
        /// library file named by Mp3Dll exists on disk. The file check runs on every call, so
        /// adding or removing that file changes the result without a new instance.
        /// </summary>
        public string GetOutputSaveAsFilterList()
        {
            StringBuilder filter = new StringBuilder();
            bool encoderAvailable = false;
            if (File.Exists(AppPreferences.Instance.Mp3Dll))
            {
                encoderAvailable = true;
            }
            bool first = true;
            foreach (ZalriDor.VoiceMorph.Plugins.FormatHolder format in saveFormats)
            {
                // The non-short-circuit | evaluates both sides with the same result as ||: a
                // format passes when it is not MP3 or the encoder file exists.
                if (format.FileType != KS.MP3 | encoderAvailable)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        filter.Append(SJ.MY(64872));
                    }
                    filter.Append(string.Concat(format.Name, SJ.MY(64872), format.Extension));
                }
            }
            return filter.ToString();
        }

        /// <summary>
        /// Returns save format names under the same MP3 rule as GetOutputSaveAsFilterList, in
        /// saveFormats order.
        /// </summary>
        public string[] GetOutputFormats()
        {
            List<string> formats = new List<string>();
            bool encoderAvailable = false;
            if (File.Exists(AppPreferences.Instance.Mp3Dll))
            {
                encoderAvailable = true;
            }
            foreach (ZalriDor.VoiceMorph.Plugins.FormatHolder format in saveFormats)
            {
                if (format.FileType != KS.MP3 | encoderAvailable)
                {
                    formats.Add(format.Name);
                }
            }
            return formats.ToArray();
        }

        /// <summary>
        /// No encoder check is applied here, so the extension of every save format is returned.
        /// </summary>
        public string[] GetSaveAsFilterExtensions()
        {
            string[] extensions = new string[saveFormats.Count];
            int index = 0;
            foreach (ZalriDor.VoiceMorph.Plugins.FormatHolder format in saveFormats)
            {
                extensions[index++] = format.Extension;
            }
            return extensions;
        }

        /// <summary>
        /// Finds the first save format whose name outputFormat starts with, so a name followed by
        /// extra text still matches. It returns the names of the WS presets ES.GetPresets yields
        /// for that file type at the current bit depth, sample rate and channel count. With no
        /// match the array is empty, and a null outputFormat throws.
        /// </summary>
        public string[] GetOutputPresets(string outputFormat)
        {
            List<string> presets = new List<string>();
            foreach (ZalriDor.VoiceMorph.Plugins.FormatHolder format in saveFormats)
            {
                if (outputFormat.StartsWith(format.Name))
                {
                    foreach (WS preset in ES.GetPresets(format.FileType, AppPreferences.Instance.BitDepth, AppPreferences.Instance.SampleRate, AppPreferences.Instance.Channels))
                    {
                        presets.Add(preset.Name);
                    }
                    break;
                }
            }
            return presets.ToArray();
        }

        /// <summary>
        /// Makes sure filename has a decoded temp file, decoding it now if the cache has no entry
        /// or the entry's temp file has vanished. pluginId is stored first so OnDecodeData can send
        /// progress to that plugin. loadCancelled is cleared so an earlier cancel does not abort
        /// this load.
        /// </summary>
        public void LoadFile(int pluginID, string filename)
        {
            pluginId = pluginID;
            loadCancelled = false;
            bool decoded = false;
            // A cached temp file that has since been deleted is forgotten here, so it is decoded
            // again below.
            if (decodedFiles.ContainsKey(filename))
            {
                if (File.Exists(decodedFiles[filename]))
                {
                    decoded = true;
                }
                else
                {
                    decodedFiles.Remove(filename);
                }
            }
            if (!decoded)
            {
                // A failed or cancelled decode adds no cache entry, so the next call tries again.
                string tempFile = Path.GetTempFileName();
                if (DecodeToFile(filename, tempFile, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, (int)AppPreferences.Instance.SampleRate))
                {
                    decodedFiles.Add(filename, tempFile);
                }
            }
        }

        /// <summary>
        /// Only sets a flag. A running decode continues until the decoder reports its end, but its
        /// data is no longer written.
        /// </summary>
        public void CancelLoadFile()
        {
            loadCancelled = true;
        }

        /// <summary>
        /// Decodes the file if needed, as LoadFile does, then derives the duration from the decoded
        /// file's size. For 1,764,000 bytes at 16 bits, 2 channels and 44,100 Hz: 1,764,000 / 2 / 2
        /// = 441,000 frames, then / 44,100 = 10, then × 1000 = 10,000 ms. Returns 0 when decoding
        /// fails.
        /// </summary>
        public long GetAudioTime(string filename)
        {
            long milliseconds = 0L;
            bool decoded = false;
            if (decodedFiles.ContainsKey(filename))
            {
                if (File.Exists(decodedFiles[filename]))
                {
                    decoded = true;
                }
                else
                {
                    decodedFiles.Remove(filename);
                }
            }
            if (!decoded)
            {
                string tempFile = Path.GetTempFileName();
                if (DecodeToFile(filename, tempFile, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, (int)AppPreferences.Instance.SampleRate))
                {
                    decodedFiles.Add(filename, tempFile);
                }
            }
            // Looked up again because the decode above may have failed and added nothing; in that
            // case the result stays 0.
            if (decodedFiles.ContainsKey(filename))
            {
                string decodedFile = decodedFiles[filename];
                if (File.Exists(decodedFile))
                {
                    FileInfo info = new FileInfo(decodedFile);
                    // The first two divisions are whole-number divisions on the byte count, so a
                    // partial trailing frame is dropped before dividing by the rate.
                    milliseconds = (long)(info.Length / (AppPreferences.Instance.BitDepth / 8) / AppPreferences.Instance.Channels / AppPreferences.Instance.SampleRate * 1000d);
                }
            }
            return milliseconds;
        }

        public void GetAudioFormat(out int bitDepth, out int channels, out double sampleRate)
        {
            bitDepth = AppPreferences.Instance.BitDepth;
            channels = AppPreferences.Instance.Channels;
            sampleRate = AppPreferences.Instance.SampleRate;
        }

        /// <summary>
        /// Empties both peak caches, so later GetAudioGraphSegment calls recompute peaks from the
        /// file.
        /// </summary>
        public void FlushAudioGraphSegments()
        {
            graphSegments[0].Clear();
            graphSegments[1].Clear();
        }

        /// <summary>
        /// Decodes the file if needed, computes any missing peaks for segments startGraph up to but
        /// not including endGraph, and returns every cached peak for channelIndex as XML, not just
        /// the requested range. The cache key is only the segment number, so peaks computed for a
        /// different file stay until FlushAudioGraphSegments is called.
        /// </summary>
        public string GetAudioGraphSegment(string filename, int channelIndex, int sampleGraphSize, int startGraph, int endGraph)
        {
            bool decoded = false;
            if (decodedFiles.ContainsKey(filename))
            {
                if (File.Exists(decodedFiles[filename]))
                {
                    decoded = true;
                }
                else
                {
                    decodedFiles.Remove(filename);
                }
            }
            if (!decoded)
            {
                string tempFile = Path.GetTempFileName();
                if (DecodeToFile(filename, tempFile, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, (int)AppPreferences.Instance.SampleRate))
                {
                    decodedFiles.Add(filename, tempFile);
                }
            }
            if (decodedFiles.ContainsKey(filename))
            {
                string decodedFile = decodedFiles[filename];
                if (File.Exists(decodedFile))
                {
                    EnsureGraphData(decodedFile, channelIndex, sampleGraphSize, startGraph, endGraph);
                }
            }
            // The document is built even when decoding failed; it then holds whatever peaks are
            // already cached for that channel.
            XmlDocument document = new XmlDocument();
            document.LoadXml(SJ.MY(48436));
            XmlNode root = document.DocumentElement;
            foreach (KeyValuePair<int, WavePeak> segment in graphSegments[channelIndex])
            {
                segment.Value.WriteTo(document, root);
            }
            return document.OuterXml;
        }

        /// <summary>
        /// Lists loaded presets whose product passes HasPresetAccess. Each alias carries the
        /// preset's name, id, picture and product name, and all of them go as XML under a template
        /// root.
        /// </summary>
        public string GetAliasInfo()
        {
            List<ZalriDor.MorphVOX.PluginInterface.AliasInfoHolder> aliases = new List<ZalriDor.MorphVOX.PluginInterface.AliasInfoHolder>();
            foreach (ZalriDor.VoiceMorph.PresetItem preset in PresetContainer.Instance.Presets)
            {
                if (preset.Loaded)
                {
                    if (HasPresetAccess(preset))
                    {
                        ZalriDor.MorphVOX.PluginInterface.AliasInfoHolder alias = new ZalriDor.MorphVOX.PluginInterface.AliasInfoHolder(preset.PresetName, preset.PresetID);
                        alias.Picture = PresetContainer.Instance.GetPresetImage(preset);
                        LicensingProduct product = PresetContainer.Instance.GetLibrary(preset);
                        alias.Product = product.Name;
                        aliases.Add(alias);
                    }
                }
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(SJ.MY(65693));
            XmlNode root = document.DocumentElement;
            foreach (ZalriDor.MorphVOX.PluginInterface.AliasInfoHolder alias in aliases)
            {
                alias.ToXml(document, root);
            }
            return document.OuterXml;
        }

        /// <summary>
        /// Raises the preview event with the preset id; nothing else happens here.
        /// </summary>
        public void PlayVoicePreview(Guid presetID)
        {
            EventHub.Instance.RaiseGL(presetID);
        }

        /// <summary>
        /// Replaces the whole playlist with the entries found under the playlist node; if that node
        /// is missing, the playlist becomes empty. Malformed XML throws from LoadXml before the
        /// playlist is touched.
        /// </summary>
        public void SendPlaylist(string playlistStr)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities that the incoming
            // text refers to.
            document.XmlResolver = null;
            document.LoadXml(playlistStr);
            List<ZalriDor.MorphVOX.PluginInterface.PlaylistHolder> entries = new List<ZalriDor.MorphVOX.PluginInterface.PlaylistHolder>();
            XmlNode playlistNode = document.SelectSingleNode(SJ.MY(65835));
            if (playlistNode != null)
            {
                foreach (XmlNode entryNode in playlistNode.SelectNodes(SJ.MY(65872)))
                {
                    ZalriDor.MorphVOX.PluginInterface.PlaylistHolder entry = new ZalriDor.MorphVOX.PluginInterface.PlaylistHolder();
                    entry.FromXml(entryNode);
                    entries.Add(entry);
                }
            }
            playlist = entries;
        }

        /// <summary>
        /// Stores the window and the repeat flag, restarts at the first entry with the position at
        /// the preferred start, and stops any current splice. It then plays the first entry that
        /// qualifies; the boolean result is not used here.
        /// </summary>
        public void PlayPlaylist(int pluginID, TimeSpan preferredStart, TimeSpan start, TimeSpan end, bool repeat)
        {
            pluginId = pluginID;
            playlistIndex = 0;
            playlistPreferredStart = preferredStart;
            playlistStart = start;
            playlistPosition = playlistPreferredStart;
            playlistEnd = end;
            repeatPlaylist = repeat;
            JY.Instance.StopSplice();
            PlayNextPlaylistEntry();
        }

        /// <summary>
        /// Scans from playlistIndex for the first entry that ends after playlistPosition, starts
        /// before playlistEnd and has a decoded file. It plays that entry and returns true, or
        /// returns false when there is none. Either way playlistIndex ends one past where the scan
        /// stopped, so the next call continues after the played entry.
        /// </summary>
        private bool PlayNextPlaylistEntry()
        {
            bool started = false;
            if (playlist != null)
            {
                int index = playlistIndex;
                while (index < playlist.Count)
                {
                    ZalriDor.MorphVOX.PluginInterface.PlaylistHolder entry = playlist[index];
                    string fileName = entry.FileName;
                    if (entry.EndTime > playlistPosition)
                    {
                        if (entry.StartTime < playlistEnd && decodedFiles.ContainsKey(fileName))
                        {
                            // An entry with a preset turns bypass off and raises the preset change
                            // only when that preset differs from the last one used. An empty id
                            // plays the audio with bypass on.
                            if (entry.PresetID != Guid.Empty)
                            {
                                JY.Instance.SetBypass(false);
                                if (AppPreferences.Instance.LastPreset != entry.PresetID)
                                {
                                    EventHub.Instance.RaiseRE(this, entry.PresetID.ToString());
                                }
                            }
                            else
                            {
                                JY.Instance.SetBypass(true);
                            }
                            string decodedFile = decodedFiles[fileName];
                            TimeSpan segmentEnd = entry.EndTime;
                            // The segment starts at the running position, not at the entry's own
                            // StartTime: the preferred start for the first entry played, and the
                            // previous entry's EndTime after that.
                            TimeSpan segmentStart = playlistPosition;
                            // Entries are padded by 30 ms. A middle entry shifts both ends later,
                            // the first entry extends only its end, and the last entry delays only
                            // its start. A single entry takes the index 0 case. A middle entry
                            // from a position of 2 s to an end of 5 s plays 2.030 s to 5.030 s of
                            // its file.
                            if (playlist.Count > 0)
                            {
                                TimeSpan overlap = new TimeSpan(0, 0, 0, 0, 30);
                                if (index > 0 && index < playlist.Count - 1)
                                {
                                    segmentStart += overlap;
                                    segmentEnd += overlap;
                                }
                                else if (index == 0)
                                {
                                    segmentEnd += overlap;
                                }
                                else if (index == playlist.Count - 1)
                                {
                                    segmentStart += overlap;
                                }
                            }
                            // The padded end is clipped so it never passes the window end.
                            if (segmentEnd > playlistEnd)
                            {
                                segmentEnd = playlistEnd;
                            }
                            PlayAudioFile(decodedFile, segmentStart, segmentEnd);
                            // The next entry starts where this one ends without its padding.
                            playlistPosition = entry.EndTime;
                            started = true;
                            break;
                        }
                    }
                    index++;
                }
                playlistIndex = index + 1;
            }
            return started;
        }

        /// <summary>
        /// Converts the times to byte offsets in the decoded file and plays that span. An offset is
        /// rate × frame size × seconds, rounded up to a whole frame. At 22,050 Hz with 4-byte
        /// frames, 0.03 s gives about 2,646, which rounds to 2,648. A start at or past the end of
        /// the file plays nothing.
        /// </summary>
        private void PlayAudioFile(string fileName, TimeSpan start, TimeSpan end)
        {
            FileInfo info = new FileInfo(fileName);
            long fileLength = info.Length;
            int frameSize = AppPreferences.Instance.BitDepth / 8 * AppPreferences.Instance.Channels;
            double startSeconds = start.TotalSeconds;
            long startByte = (long)(AppPreferences.Instance.SampleRate * frameSize * startSeconds);
            if (startByte % frameSize != 0L)
            {
                startByte += frameSize - startByte % frameSize;
            }
            if (startByte < fileLength)
            {
                long endByte = fileLength;
                // TimeSpan.MaxValue means play to the end of the file. Any other end is rounded up
                // to a frame and capped at the file length.
                if (end != TimeSpan.MaxValue)
                {
                    double endSeconds = end.TotalSeconds;
                    endByte = (long)(AppPreferences.Instance.SampleRate * frameSize * endSeconds);
                    if (endByte % frameSize != 0L)
                    {
                        endByte += frameSize - endByte % frameSize;
                    }
                    if (endByte > fileLength)
                    {
                        endByte = fileLength;
                    }
                }
                // The file is loaded for splicing, with playbackFormat as the finish handler, only
                // when it differs from the last one, so consecutive entries from one file reuse
                // the load.
                if (loadedPlaybackFile != fileName)
                {
                    JY.Instance.LoadSplice(fileName, playbackFormat);
                    loadedPlaybackFile = fileName;
                }
                JY.Instance.KY(1f);
                JY.Instance.SetSpliceSpan(startByte, endByte);
                JY.Instance.SS();
            }
        }

        /// <summary>
        /// Stops splicing and resets to the window start without notifying the plugin, unlike the
        /// end of a playlist played without repeat.
        /// </summary>
        public void StopPlaylist()
        {
            JY.Instance.StopSplice();
            ResetPlaylist();
        }

        /// <summary>
        /// Clearing loadedPlaybackFile makes the next PlayAudioFile load the file again even when
        /// the path is unchanged.
        /// </summary>
        private void ResetPlaylist()
        {
            playlistIndex = 0;
            playlistPosition = playlistStart;
            loadedPlaybackFile = string.Empty;
        }

        /// <summary>
        /// Leaves playlistIndex and playlistPosition untouched.
        /// </summary>
        public void PausePlaylist()
        {
            JY.Instance.YS();
        }

        /// <summary>
        /// Converts the value from SplicePosition, treated as a byte offset, into ticks: bytes ×
        /// 10,000,000 / (rate × frame size). At 44,100 Hz with 4-byte frames, 176,400 bytes give
        /// 10,000,000 ticks, which is one second.
        /// </summary>
        public TimeSpan GetPlaylistPosition()
        {
            long position = JY.Instance.SplicePosition();
            int frameSize = AppPreferences.Instance.BitDepth / 8 * AppPreferences.Instance.Channels;
            return new TimeSpan(position * 10000000L / ((long)AppPreferences.Instance.SampleRate * frameSize));
        }

        /// <summary>
        /// repeatPlaylist is read only when the end of the playlist is reached, so changing it
        /// during playback affects the current run.
        /// </summary>
        public void ToggleRepeat(bool repeat)
        {
            repeatPlaylist = repeat;
        }

        /// <summary>
        /// The reference arguments go to KY in right, left order.
        /// </summary>
        public void GetPostVolumeLevels(ref float left, ref float right)
        {
            JY.Instance.KY(ref right, ref left);
        }

        public void SetVolume(float volume)
        {
            JY.Instance.KY(volume);
        }

        /// <summary>
        /// Decides once per ProductID and caches the answer in presetAccess; nothing in this class
        /// clears it. Products that need no purchase pass. Others pass when the status returned by
        /// NSY.MY is Licensed or Trial.
        /// </summary>
        private bool HasPresetAccess(ZalriDor.VoiceMorph.PresetItem preset)
        {
            if (!presetAccess.ContainsKey(preset.ProductID))
            {
                if (PresetContainer.Instance.GetLibrary(preset).RequiresPurchase)
                {
                    SSY license = NSY.MY(preset.ProductID);
                    if (PSY.Licensed == license.Status || PSY.Trial == license.Status)
                    {
                        presetAccess[preset.ProductID] = true;
                    }
                    else
                    {
                        presetAccess[preset.ProductID] = false;
                    }
                }
                else
                {
                    presetAccess[preset.ProductID] = true;
                }
            }
            return (bool)presetAccess[preset.ProductID];
        }

        /// <summary>
        /// Computes peaks for graph segments startGraph to endGraph - 1 of one channel. Segment s
        /// covers bytes from fileLength × s / sampleGraphSize to fileLength × (s + 1) /
        /// sampleGraphSize, with each fraction capped at 1. If every requested segment is already
        /// cached, the file is not opened.
        /// </summary>
        private unsafe void EnsureGraphData(string fileName, int channelIndex, int sampleGraphSize, int startGraph, int endGraph)
        {
            bool missing = false;
            for (int segment = startGraph; segment < endGraph; segment++)
            {
                if (!graphSegments[channelIndex].ContainsKey(segment))
                {
                    missing = true;
                    break;
                }
            }
            if (missing)
            {
                FileInfo info = new FileInfo(fileName);
                long fileLength = info.Length;
                int frameSize = AppPreferences.Instance.BitDepth / 8 * AppPreferences.Instance.Channels;
                // The buffer holds two segments' worth of bytes: file length in frames divided by
                // sampleGraphSize, times frameSize, times 2. For example, 1,764,000 bytes at 4
                // bytes per frame and 100 segments gives 441,000 / 100 * 4 * 2 = 17,640 bytes. A
                // zero sampleGraphSize throws DivideByZeroException. It is never under two frames, so
                // a file with fewer frames than segments can still be read.
                byte[] buffer = new byte[Math.Max((int)(fileLength / frameSize) / sampleGraphSize * frameSize * 2, frameSize * 2)];
                FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                try
                {
                // Samples are read as 16-bit values whatever BitDepth is. For stereo, every second
                // sample is taken starting at channelIndex, so index 0 reads the first interleaved
                // sample of each frame and index 1 the second. Mono reads every sample.
                int sampleStep = 1;
                int bytesPerFrame = 2;
                int sampleOffset = 0;
                if (AppPreferences.Instance.Channels == 2)
                {
                    sampleStep = 2;
                    bytesPerFrame = 4;
                    sampleOffset = channelIndex;
                }
                // The first segment's start is rounded down to a frame, while each end below is
                // rounded up. With 1,764,000 bytes, 4-byte frames and sampleGraphSize 8, segment 1
                // spans bytes 220,500 to 441,000.
                float fraction = startGraph / (float)sampleGraphSize;
                if (fraction > 1f)
                {
                    fraction = 1f;
                }
                int segmentEnd = (int)(fileLength * fraction);
                if (segmentEnd % frameSize != 0)
                {
                    segmentEnd -= segmentEnd % frameSize;
                }
                int segmentStart = segmentEnd;
                for (int segment = startGraph; segment < endGraph; segment++)
                {
                    fraction = (segment + 1) / (float)sampleGraphSize;
                    if (fraction > 1f)
                    {
                        fraction = 1f;
                    }
                    segmentEnd = (int)(fileLength * fraction);
                    if (segmentEnd % frameSize != 0)
                    {
                        segmentEnd += frameSize - segmentEnd % frameSize;
                    }
                    // A cached segment is not read again; its end becomes the next start so later
                    // segments stay aligned.
                    if (!graphSegments[channelIndex].ContainsKey(segment))
                    {
                        if (stream.Position != segmentStart)
                        {
                            stream.Position = segmentStart;
                        }
                        int bytesToRead = segmentEnd - segmentStart;
                        // The read position advances by the bytes actually read, so a short read
                        // at the end of the file shortens only this segment.
                        int bytesRead = stream.Read(buffer, 0, bytesToRead);
                        segmentStart += bytesRead;
                        // Minimum and maximum start at zero and count as found only when a sample
                        // goes past zero. So an all-positive segment gets Min equal to its Max, an
                        // all-negative segment gets Max equal to Min, and a silent or empty
                        // segment keeps WavePeak's own defaults. Scaling by 1/32768 maps -32768 to
                        // -1.
                        float minimum = 0f;
                        float maximum = 0f;
                        bool hasMaximum = false;
                        bool hasMinimum = false;
                        fixed (byte* bytes = buffer)
                        {
                            short* sample = (short*)bytes;
                            sample += sampleOffset;
                            for (int i = 0; i < bytesRead / bytesPerFrame; i++)
                            {
                                float value = *sample / 32768f;
                                if (value > maximum)
                                {
                                    maximum = value;
                                    hasMaximum = true;
                                }
                                if (value < minimum)
                                {
                                    minimum = value;
                                    hasMinimum = true;
                                }
                                sample += sampleStep;
                            }
                        }
                        WavePeak graphSegment = new WavePeak();
                        if (hasMaximum)
                        {
                            graphSegment.Max = maximum;
                        }
                        else if (hasMinimum)
                        {
                            graphSegment.Max = minimum;
                        }
                        if (hasMinimum)
                        {
                            graphSegment.Min = minimum;
                        }
                        else if (hasMaximum)
                        {
                            graphSegment.Min = maximum;
                        }
                        graphSegment.Index = segment;
                        graphSegments[channelIndex].Add(segment, graphSegment);
                    }
                    else
                    {
                        segmentStart = segmentEnd;
                    }
                }
                }
                finally
                {
                stream.Close();
            }
        }
        }

        /// <summary>
        /// Decodes sourceFile into raw PCM at the given format and writes it to destinationFile. It
        /// returns true only when the decoder's format matches exactly, the decoder started and no
        /// cancel was requested. It blocks the calling thread until OnDecodeData signals the end.
        /// Any exception is swallowed and reported as false, and the finally block flushes and
        /// closes the output stream.
        /// </summary>
        private bool DecodeToFile(string sourceFile, string destinationFile, int bitDepth, int channels, int sampleRate)
        {
            bool decoded = false;
            decoder = new SoundFileReader();
            // If the decoder cannot open the source, no output stream is opened and false is
            // returned.
            if (decoder.Open(sourceFile, bitDepth, channels, sampleRate))
            {
                try
                {
                    decodeStream = new FileStream(destinationFile, FileMode.Create, FileAccess.Write);
                    bytesWritten = 0L;
                    int currentBitDepth, currentChannels, currentSampleRate;
                    decoder.GetFormat(out currentBitDepth, out currentChannels, out currentSampleRate);
                    // When the decoder's native format differs, a conversion to the target depth,
                    // channels and rate is requested. The second query checks that the result
                    // matches exactly, and decoding happens only then.
                    if (bitDepth != currentBitDepth || channels != currentChannels || sampleRate != currentSampleRate)
                    {
                        decoder.SetFormat(bitDepth, channels, sampleRate);
                    }
                    decoder.GetFormat(out currentBitDepth, out currentChannels, out currentSampleRate);
                    if (bitDepth == currentBitDepth && channels == currentChannels && sampleRate == currentSampleRate)
                    {
                        // Room for two seconds of audio: at 44,100 Hz, 2 channels and 16 bits,
                        // 44,100 × 2 × 2 × 2 = 352,800 bytes.
                        int bufferSize = sampleRate * channels * (bitDepth / 8) * 2;
                        decodeBuffer = new byte[bufferSize];
                        // A handle still pinned from an earlier decode is released before the new
                        // buffer is pinned.
                        if (decodeBufferHandle.IsAllocated)
                        {
                            decodeBufferHandle.Free();
                        }
                        decodeBufferHandle = GCHandle.Alloc(decodeBuffer, GCHandleType.Pinned);
                        if (decoder.SetBuffer(decodeBufferHandle.AddrOfPinnedObject(), bufferSize, decodeCallback))
                        {
                            // The event is created before Start, so a callback that arrives at
                            // once finds it.
                            decodeFinished = new AutoResetEvent(false);
                            // Expected output size for progress: 10,000 ms at 176,400 bytes per
                            // second gives 1,764,000 bytes. A zero duration gives 0, and
                            // OnDecodeData then reports no progress.
                            totalBytes = decoder.DurationMs * (sampleRate * channels * (bitDepth / 8)) / 1000L;
                            if (decoder.Start())
                            {
                                // Waits with no timeout until the decoder reports its end.
                                decodeFinished.WaitOne();
                                decoder.Stop();
                                decodeBufferHandle.Free();
                                // A cancelled decode dropped data, so its file is not kept.
                                decoded = !loadCancelled;
                            }
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    if (decodeStream != null)
                    {
                        decodeStream.Flush();
                        decodeStream.Close();
                    }
                }
                decoder.Close();
            }
            return decoded;
        }

        /// <summary>
        /// Decoder callback. A zero byte count marks the end and wakes DecodeToFile. Any other
        /// count is written from decodeBuffer, the pinned array given to the decoder, while no
        /// cancel is pending, and a percentage goes to the plugin: 882,000 of 1,764,000 bytes
        /// reports 50.
        /// </summary>
        private void OnDecodeData(int byteCount, IntPtr data)
        {
            if (byteCount == 0)
            {
                decodeFinished.Set();
                return;
            }
            // After a cancel, chunks are dropped, but the end signal above still arrives, so the
            // waiting decode can finish.
            if (!loadCancelled)
            {
                decodeStream.Write(decodeBuffer, 0, byteCount);
                bytesWritten += byteCount;
                if (totalBytes > 0L)
                {
                    int percent = (int)(bytesWritten * 100L / totalBytes);
                    if (pluginId > 0)
                    {
                        ZalriDor.MorphVOX.PluginInterface.IPlugInterface plugin = PluginManager.Instance.GetPlugin(pluginId);
                        if (plugin != null)
                        {
                            plugin.UpdateStatus(0, percent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the renderer position from renderer.MY() to 0 to 1 across the window from
        /// playlistStart to playlistEnd, both turned into frame-aligned byte offsets. The end is
        /// capped at totalBytes, the length of the file being rendered. At 44,100 Hz with 4-byte
        /// frames, a 0 to 10 s window and position 441,000 give 0.25. Returns 0 before any render
        /// or for an empty window.
        /// </summary>
        public float GetRenderProgress()
        {
            float progress = 0f;
            if (renderer != null)
            {
                int frameSize = AppPreferences.Instance.BitDepth / 8 * AppPreferences.Instance.Channels;
                double startSeconds = playlistStart.TotalSeconds;
                long startByte = (long)(AppPreferences.Instance.SampleRate * frameSize * startSeconds);
                if (startByte % frameSize != 0L)
                {
                    startByte += frameSize - startByte % frameSize;
                }
                double endSeconds = playlistEnd.TotalSeconds;
                long endByte = (long)(AppPreferences.Instance.SampleRate * frameSize * endSeconds);
                if (endByte % frameSize != 0L)
                {
                    endByte += frameSize - endByte % frameSize;
                }
                if (endByte > totalBytes)
                {
                    endByte = totalBytes;
                }
                long position = renderer.MY();
                long length = endByte - startByte;
                if (length > 0L)
                {
                    if (position < startByte)
                    {
                        position = startByte;
                    }
                    if (position > endByte)
                    {
                        position = endByte;
                    }
                    progress = (position - startByte) / (float)length;
                }
            }
            return progress;
        }

        /// <summary>
        /// Picks the save format whose name equals fileTypeStr exactly, sets up a new renderer with
        /// the volume, destination and current format settings, and passes every eligible entry to
        /// it. CleanupAfterRender then runs, even when the playlist is empty. All of this happens
        /// before the method returns.
        /// </summary>
        public void RenderToFile(string destinationFile, string fileTypeStr, string fileSettings, TimeSpan start, TimeSpan end, float volume)
        {
            playlistIndex = 0;
            renderCancelled = false;
            playlistStart = start;
            playlistPosition = start;
            playlistEnd = end;
            // An unknown format name keeps Wave.
            KS fileType = KS.Wave;
            foreach (ZalriDor.VoiceMorph.Plugins.FormatHolder format in saveFormats)
            {
                if (format.Name == fileTypeStr)
                {
                    fileType = format.FileType;
                    break;
                }
            }
            renderer = new LS();
            renderer.MY();
            renderer.MY(volume);
            renderer.MY(destinationFile, AppPreferences.Instance.Mp3Dll, ES.FormatExtension(fileType), fileSettings, fileType, AppPreferences.Instance.FFTFrame, AppPreferences.Instance.STFT, (int)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
            if (playlist.Count > 0)
            {
                RenderNextPlaylistEntry();
            }
            CleanupAfterRender();
        }

        /// <summary>
        /// Walks the rest of the playlist in one call and stops early when CancelRenderToFile has
        /// set renderCancelled between entries. Eligibility matches playback: the entry ends after
        /// the running position, starts before the window end and has a decoded file. Each entry
        /// gets its preset's settings, or the fixed conversion when its id names no preset, before
        /// its span is passed on.
        /// </summary>
        private void RenderNextPlaylistEntry()
        {
            if (playlistIndex < playlist.Count)
            {
                int index = playlistIndex;
                while (index < playlist.Count && !renderCancelled)
                {
                    ZalriDor.MorphVOX.PluginInterface.PlaylistHolder entry = playlist[index];
                    if (entry.EndTime > playlistPosition && entry.StartTime < playlistEnd && decodedFiles.ContainsKey(entry.FileName))
                    {
                        ZalriDor.VoiceMorph.PresetItem preset = PresetContainer.Instance.GetPreset(entry.PresetID);
                        if (preset != null)
                        {
                            ApplyPreset(preset);
                        }
                        else
                        {
                            ApplyDefaultConversion();
                        }
                        // Buffer size scales with channel count: 65,536 for stereo.
                        int bufferSize = 32768 * AppPreferences.Instance.Channels;
                        renderer.MY(bufferSize);
                        // An entry whose file was never decoded is skipped above, as playback
                        // skips it.
                        string decodedFile = decodedFiles[entry.FileName];
                        TimeSpan segmentEnd = entry.EndTime;
                        TimeSpan segmentStart = playlistPosition;
                        // Same padding rule as playback, but 60 ms. In a three-entry playlist the
                        // first entry, ending at 4 s, is passed up to 4.060 s, and the middle
                        // entry is shifted 60 ms later at both ends.
                        if (playlist.Count > 0)
                        {
                            TimeSpan overlap = new TimeSpan(0, 0, 0, 0, 60);
                            if (index > 0 && index < playlist.Count - 1)
                            {
                                segmentStart += overlap;
                                segmentEnd += overlap;
                            }
                            else if (index == 0)
                            {
                                segmentEnd += overlap;
                            }
                            else if (index == playlist.Count - 1)
                            {
                                segmentStart += overlap;
                            }
                        }
                        if (segmentEnd > playlistEnd)
                        {
                            segmentEnd = playlistEnd;
                        }
                        RenderAudioFile(decodedFile, segmentStart, segmentEnd, true);
                        // The running position advances by the unpadded end, as in playback.
                        playlistPosition = entry.EndTime;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Frame-aligns start and end as PlayAudioFile does and passes the span, the effects flag
        /// and renderFormat to the renderer. It also stores the file's length in totalBytes, which
        /// GetRenderProgress then uses as its cap. A start at or past the end of the file passes
        /// nothing.
        /// </summary>
        private void RenderAudioFile(string fileName, TimeSpan start, TimeSpan end, bool applyEffects)
        {
            FileInfo info = new FileInfo(fileName);
            totalBytes = info.Length;
            int frameSize = AppPreferences.Instance.BitDepth / 8 * AppPreferences.Instance.Channels;
            double startSeconds = start.TotalSeconds;
            long startByte = (long)(AppPreferences.Instance.SampleRate * frameSize * startSeconds);
            if (startByte % frameSize != 0L)
            {
                startByte += frameSize - startByte % frameSize;
            }
            if (startByte < totalBytes)
            {
                long endByte = totalBytes;
                if (end != TimeSpan.MaxValue)
                {
                    double endSeconds = end.TotalSeconds;
                    endByte = (long)(AppPreferences.Instance.SampleRate * frameSize * endSeconds);
                    if (endByte % frameSize != 0L)
                    {
                        endByte += frameSize - endByte % frameSize;
                    }
                    if (endByte > totalBytes)
                    {
                        endByte = totalBytes;
                    }
                }
                renderer.MY(fileName, startByte, endByte, applyEffects, renderFormat);
            }
        }

        /// <summary>
        /// Sets fixed settings instead of a preset's: shift 1, timbre 0, envelope 1, flat curves of
        /// 2,048 ones, an all-zero 1,024-point spectrum, and noise reduction and hum removal off.
        /// The renderer calls run in the order PY, YY(false), SY, then the conversion.
        /// </summary>
        private void ApplyDefaultConversion()
        {
            renderer.PY();
            HS conversion = new HS();
            conversion.Shift = 1f;
            conversion.FrameSize = AppPreferences.Instance.FFTFrame;
            conversion.Stft = AppPreferences.Instance.STFT;
            conversion.Timbre = 0f;
            conversion.Envelope = 1f;
            conversion.InputCurveLength = conversion.FrameSize / 2;
            conversion.MorphThreshold = 10;
            conversion.EchoCancel = true;
            conversion.NoiseReduction = 0;
            conversion.NoiseReductionOn = false;
            conversion.HumOn = false;
            conversion.HumFrequency = 60f;
            conversion.ListenDelay = 0f;
            float[] sourceEnvelope = new float[2048];
            for (int i = 0; i < 2048; i++)
            {
                sourceEnvelope[i] = 1f;
            }
            conversion.InputCurve = sourceEnvelope;
            float[] targetEnvelope = new float[2048];
            for (int i = 0; i < 2048; i++)
            {
                targetEnvelope[i] = 1f;
            }
            conversion.OutputCurve = targetEnvelope;
            conversion.TimeDomain = true;
            float[] spectrum = new float[1024];
            for (int i = 0; i < 1024; i++)
            {
                spectrum[i] = 0f;
            }
            conversion.Spectrum = spectrum;
            conversion.SpectrumLength = 1024;
            renderer.YY(false);
            renderer.SY();
            renderer.MY(conversion);
        }

        /// <summary>
        /// Applies a preset in this order: its conversion settings, its post effects, any stored
        /// frame and region state, and then translation clips for translation presets. Region state
        /// from vstState is replayed only when vstState reports a frame. Each region is passed with
        /// its bounds, type, id, active flag and both index lists, and EY follows.
        /// </summary>
        private void ApplyPreset(ZalriDor.VoiceMorph.PresetItem preset)
        {
            HS conversion = CreateConversionInfo(preset);
            renderer.MY(conversion);
            renderer.SY();
            List<ZalriDor.MorphGlue.PostEffect> effects = GetPostEffects(preset);
            if (effects != null)
            {
                if (effects.Count > 0)
                {
                    foreach (ZalriDor.MorphGlue.PostEffect effect in effects)
                    {
                        renderer.MY(effect);
                    }
                }
            }
            if (vstState != null && vstState.MY)
            {
                renderer.YY(true);
                if (vstPlugin != null)
                {
                    // When vstPlugin is set, the preset event is raised before the frame is passed
                    // on.
                    EventHub.Instance.RaiseJL(preset);
                }
                renderer.MY(vstState.acm, vstState.aci);
                renderer.YY(true);
                renderer.SY(vstState.YY);
                renderer.YY(vstState.ack);
                renderer.SY(vstState.acj);
                foreach (KeyValuePair<int, TO> regionEntry in vstState.acl)
                {
                    TO region = regionEntry.Value;
                    int regionId = region.PY;
                    renderer.MY(region.MY, region.YY, region.SY, regionId, region.chx, ref region.chy, ref region.chz);
                    renderer.EY();
                }
                renderer.EY();
            }
            if (preset.TranslationPreset)
            {
                // Clips are read from the preset file each time this preset is applied, and only
                // non-empty ones are passed on.
                ArrayList clips = LoadClips(preset);
                renderer.PY();
                foreach (byte[] clip in clips)
                {
                    renderer.MY(clip);
                }
                renderer.KY(AppPreferences.Instance.MorphThreshold, preset.ClipInSilence, preset.ClipAllowVoice, preset.ClipReplacePercent, preset.ClipMixVoice, preset.ClipOneShot, preset.ClipTimeSpace, preset.ClipPostVoiceTime);
                renderer.MY(true);
            }
        }

        /// <summary>
        /// Continues with the remaining entries unless the list is exhausted or a cancel was
        /// requested; in those cases it cleans up instead.
        /// </summary>
        private void RenderNext()
        {
            if (playlistIndex < playlist.Count)
            {
                if (!renderCancelled)
                {
                    RenderNextPlaylistEntry();
                    return;
                }
            }
            CleanupAfterRender();
        }

        /// <summary>
        /// Checked between entries, so an entry already passed to the renderer is not interrupted
        /// here.
        /// </summary>
        public void CancelRenderToFile()
        {
            renderCancelled = true;
        }

        /// <summary>
        /// Calls HY and then YY on the renderer, so renderer must already be set.
        /// </summary>
        private void CleanupAfterRender()
        {
            renderer.HY();
            renderer.YY();
        }

        /// <summary>
        /// Builds conversion settings from the current preferences plus either the preset's own
        /// values or, when a learning item exists for the preset, its learned pitch, timbre,
        /// frequencies, envelope and two ten-band equalizer curves. Without a learning item the
        /// envelope is flat, the curves are new 2,048-entry arrays and the spectrum comes from a
        /// fresh SpectralEnvelope. With one, the shared SpectralEnvelope.Instance is reset and
        /// refilled.
        /// </summary>
        private HS CreateConversionInfo(ZalriDor.VoiceMorph.PresetItem preset)
        {
            HS conversion = new HS();
            conversion.FrameSize = AppPreferences.Instance.FFTFrame;
            conversion.Stft = AppPreferences.Instance.STFT;
            conversion.MorphThreshold = AppPreferences.Instance.UnvoicedThreshold;
            conversion.NoiseReduction = AppPreferences.Instance.BackgroundThresholdVolume;
            conversion.NoiseReductionOn = AppPreferences.Instance.BackgroundCancellation;
            conversion.HumOn = AppPreferences.Instance.Huminator;
            conversion.HumFrequency = AppPreferences.Instance.HumFreq;
            ZalriDor.VoiceMorph.LearningItem learning = LearningSettings.Instance.GetLearningItem(preset);
            if (learning == null)
            {
                // Writes into the EnvelopeSource array that a new HS already holds, so that array
                // needs at least 2,048 entries.
                for (int i = 0; i < 2048; i++)
                {
                    conversion.EnvelopeSource[i] = 1f;
                }
                conversion.EnvelopeLength = conversion.EnvelopeSource.Length;
                conversion.Shift = preset.PitchShift;
                conversion.Timbre = preset.Timbre;
                conversion.Envelope = preset.TimbreStrength;
                conversion.CurveSource = new float[2048];
                conversion.CurveTarget = new float[2048];
                conversion.EnvelopeMode = 0;
                conversion.FrequencyShiftSource = 150f;
                conversion.FrequencyShiftTarget = 150f;
                conversion.TimeDomain = preset.TDMode;
                SpectralEnvelope spectral = new SpectralEnvelope();
                spectral.Reset();
                spectral.DrawMode = preset.SpectralDrawMode;
                foreach (ZalriDor.VoiceMorph.PostFX.SpectralPoint point in preset.SpectralPoints)
                {
                    spectral.SpectralPoints.Add(point);
                }
                spectral.Update();
                conversion.Spectrum = spectral.Values;
                conversion.SpectrumLength = spectral.Values.Length;
            }
            else
            {
                conversion.Shift = learning.Pitch;
                conversion.Timbre = learning.TimbreShift;
                conversion.Envelope = learning.TimbreStrength;
                conversion.FrequencyShiftSource = learning.SourceFrequency;
                conversion.FrequencyShiftTarget = learning.TargetFrequency;
                conversion.TimeDomain = preset.TDMode;
                if (learning.SourceEnvelope != null)
                {
                    float[] envelope = learning.SourceEnvelope;
                    conversion.EnvelopeSource = envelope;
                    conversion.EnvelopeLength = envelope.Length;
                }
                else
                {
                    for (int i = 0; i < 2048; i++)
                    {
                        conversion.EnvelopeSource[i] = 1f;
                    }
                    conversion.EnvelopeLength = conversion.EnvelopeSource.Length;
                }
                // Bands run from 30 Hz to 16 kHz and take learning.EQ[0] to EQ[9] in order, so EQ
                // needs at least ten values.
                ZalriDor.VoiceMorph.EqualizerItem equalizer = new ZalriDor.VoiceMorph.EqualizerItem();
                equalizer.SetBand(30, learning.EQ[0]);
                equalizer.SetBand(60, learning.EQ[1]);
                equalizer.SetBand(125, learning.EQ[2]);
                equalizer.SetBand(250, learning.EQ[3]);
                equalizer.SetBand(500, learning.EQ[4]);
                equalizer.SetBand(1000, learning.EQ[5]);
                equalizer.SetBand(2000, learning.EQ[6]);
                equalizer.SetBand(4000, learning.EQ[7]);
                equalizer.SetBand(8000, learning.EQ[8]);
                equalizer.SetBand(16000, learning.EQ[9]);
                conversion.InputCurveLength = AppPreferences.Instance.FFTFrame / 2;
                conversion.InputCurve = AudioTools.BuildEqualizerCurve(equalizer.EQBands(), equalizer.EQValues(), AppPreferences.Instance.FFTFrame, AppPreferences.Instance.SampleRate);
                ZalriDor.VoiceMorph.EqualizerItem preEqualizer = new ZalriDor.VoiceMorph.EqualizerItem();
                preEqualizer.SetBand(30, learning.EQPre[0]);
                preEqualizer.SetBand(60, learning.EQPre[1]);
                preEqualizer.SetBand(125, learning.EQPre[2]);
                preEqualizer.SetBand(250, learning.EQPre[3]);
                preEqualizer.SetBand(500, learning.EQPre[4]);
                preEqualizer.SetBand(1000, learning.EQPre[5]);
                preEqualizer.SetBand(2000, learning.EQPre[6]);
                preEqualizer.SetBand(4000, learning.EQPre[7]);
                preEqualizer.SetBand(8000, learning.EQPre[8]);
                preEqualizer.SetBand(16000, learning.EQPre[9]);
                // The output curve uses the band frequencies of equalizer with the values of
                // preEqualizer; both were set on the same ten frequencies.
                conversion.OutputCurveLength = AppPreferences.Instance.FFTFrame / 2;
                conversion.OutputCurve = AudioTools.BuildEqualizerCurve(equalizer.EQBands(), preEqualizer.EQValues(), AppPreferences.Instance.FFTFrame, AppPreferences.Instance.SampleRate);
                // Resetting the shared instance first keeps points from an earlier preset out of
                // this spectrum.
                SpectralEnvelope.Instance.Reset();
                SpectralEnvelope.Instance.DrawMode = preset.SpectralDrawMode;
                foreach (ZalriDor.VoiceMorph.PostFX.SpectralPoint point in preset.SpectralPoints)
                {
                    SpectralEnvelope.Instance.SpectralPoints.Add(point);
                }
                SpectralEnvelope.Instance.Update();
                conversion.Spectrum = SpectralEnvelope.Instance.Values;
                conversion.SpectrumLength = SpectralEnvelope.Instance.Values.Length;
            }
            return conversion;
        }

        /// <summary>
        /// Returns the effects to apply and switches each one on first. Without a learning item,
        /// the result is the preset's own list, so the preset's effect objects are changed. With
        /// one, it is a new list holding the learned effect objects. Null means there are no
        /// effects.
        /// </summary>
        private List<ZalriDor.MorphGlue.PostEffect> GetPostEffects(ZalriDor.VoiceMorph.PresetItem preset)
        {
            List<ZalriDor.MorphGlue.PostEffect> effects = null;
            ZalriDor.VoiceMorph.LearningItem learning = LearningSettings.Instance.GetLearningItem(preset);
            if (learning == null)
            {
                effects = preset.Effects;
                if (effects != null)
                {
                    foreach (ZalriDor.MorphGlue.PostEffect effect in effects)
                    {
                        effect.On = true;
                    }
                }
            }
            else if (learning.PostEffects != null)
            {
                foreach (ZalriDor.MorphGlue.PostEffect effect in learning.PostEffects)
                {
                    effect.On = true;
                }
                effects = new List<ZalriDor.MorphGlue.PostEffect>(learning.PostEffects);
            }
            return effects;
        }

        /// <summary>
        /// Reads each named clip of a translation preset from the preset file and skips null or
        /// empty ones. The dialog text shows the count before the current clip, from 0 to n - 1 of
        /// n. The dialog is created for every preset, shown only for translation presets, and
        /// closed before returning.
        /// </summary>
        private ArrayList LoadClips(ZalriDor.VoiceMorph.PresetItem preset)
        {
            ArrayList clips = new ArrayList();
            PresetDialogs.ClipLoadDlg progress = new PresetDialogs.ClipLoadDlg();
            progress.Picture = PresetContainer.Instance.GetPresetImage(preset);
            bool showProgress = preset.TranslationPreset;
            if (showProgress)
            {
                progress.Show();
                progress.Update();
            }
            if (preset.TranslationPreset)
            {
                int clipIndex = 0;
                foreach (string clipName in preset.TranslationClips)
                {
                    if (showProgress)
                    {
                        progress.ProgressText = string.Format(MorphVOXPro.MyResources.LOADING_CLIPS, clipIndex, preset.TranslationClips.Count);
                        progress.Update();
                    }
                    clipIndex++;
                    byte[] clip = AudioTools.ReadArchiveEntry(preset.PresetFile, clipName);
                    if (clip != null && clip.Length != 0)
                    {
                        clips.Add(clip);
                    }
                }
            }
            progress.Close();
            return clips;
        }

        /// <summary>
        /// Loads stored configuration into vstPlugin when one is set. A learning item's VSTInfo
        /// takes precedence over the preset's, and its text becomes the inner XML of a template
        /// root. An empty or missing configuration passes null instead.
        /// </summary>
        private void LoadVstConfiguration(ZalriDor.VoiceMorph.PresetItem preset)
        {
            if (vstPlugin != null)
            {
                string vstInfo = null;
                ZalriDor.VoiceMorph.LearningItem learning = LearningSettings.Instance.GetLearningItem(preset);
                if (learning != null)
                {
                    vstInfo = learning.VSTInfo;
                }
                else if (preset.VSTInfo != null)
                {
                    vstInfo = preset.VSTInfo.InnerXml;
                }
                if (!string.IsNullOrEmpty(vstInfo))
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(SJ.MY(8550));
                    XmlNode root = document.DocumentElement;
                    root.InnerXml = vstInfo;
                    PluginManager.Instance.LoadPluginData(vstPlugin, root);
                    return;
                }
                PluginManager.Instance.LoadPluginData(vstPlugin, null);
            }
        }

        /// <summary>
        /// Records the frame and its name and marks the frame present when id matches hostId. This
        /// overload and the other bool overloads return false in every case.
        /// </summary>
        public bool MY(Guid id, IntPtr frame, string frameName)
        {
            bool result = false;
            if (hostId == id)
            {
                vstState.aci = frameName;
                vstState.MY = true;
                vstState.acm = frame;
            }
            return result;
        }

        /// <summary>
        /// Clears the frame flag and name for any id and leaves acm and the regions as they are.
        /// </summary>
        public bool MY(Guid id, string frameName)
        {
            bool result = false;
            vstState.MY = false;
            vstState.aci = string.Empty;
            return result;
        }

        /// <summary>
        /// Adds a region keyed by regionId and copies both index lists into the region's own lists.
        /// A regionId already present makes Dictionary.Add throw. The lists are passed by reference
        /// but not changed here.
        /// </summary>
        public bool MY(Guid id, int regionStart, int regionEnd, int regionType, int regionId, bool active, ref List<int> firstIndices, ref List<int> secondIndices)
        {
            bool result = false;
            if (hostId == id)
            {
                TO region = new TO();
                region.MY = regionStart;
                region.YY = regionEnd;
                region.SY = regionType;
                region.PY = regionId;
                region.chx = active;
                region.chy.AddRange(firstIndices);
                region.chz.AddRange(secondIndices);
                vstState.acl.Add(regionId, region);
            }
            return result;
        }

        /// <summary>
        /// Removes every stored region when the host id matches.
        /// </summary>
        public void MY(Guid id)
        {
            if (hostId == id)
            {
                vstState.acl.Clear();
            }
        }

        /// <summary>
        /// Updates the active flag of a stored region. Unknown region ids are ignored, as in the
        /// two setters below.
        /// </summary>
        public void MY(Guid id, int regionId, bool active)
        {
            if (hostId == id)
            {
                if (vstState.acl.ContainsKey(regionId))
                {
                    vstState.acl[regionId].chx = active;
                }
            }
        }

        public void MY(Guid id, int regionId, float wetToDry)
        {
            if (hostId == id)
            {
                if (vstState.acl.ContainsKey(regionId))
                {
                    vstState.acl[regionId].cia = wetToDry;
                }
            }
        }

        public void YY(Guid id, int regionId, float wetToInverse)
        {
            if (hostId == id)
            {
                if (vstState.acl.ContainsKey(regionId))
                {
                    vstState.acl[regionId].cib = wetToInverse;
                }
            }
        }

        /// <summary>
        /// The flag stored here is passed to renderer.SY by ApplyPreset.
        /// </summary>
        public void MY(Guid id, bool enabled)
        {
            if (hostId == id)
            {
                vstState.YY = enabled;
            }
        }

        /// <summary>
        /// Stored in ack, which ApplyPreset passes to renderer.YY.
        /// </summary>
        public void MY(Guid id, float volume)
        {
            if (hostId == id)
            {
                vstState.ack = volume;
            }
        }

        /// <summary>
        /// Stored in acj, which ApplyPreset passes to renderer.SY.
        /// </summary>
        public void YY(Guid id, float volume)
        {
            if (hostId == id)
            {
                vstState.acj = volume;
            }
        }
    }
}
