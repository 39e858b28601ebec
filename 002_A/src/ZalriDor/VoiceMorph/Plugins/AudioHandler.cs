/*
 * Converts incoming media files into 16-bit temp files with no header, at the configured rate and
 * channel count, and answers an app plugin's audio-splicing requests from those files. The
 * requests are waveform summaries, timed playlist playback through the shared Player, and offline
 * rendering through an EffectsGraph. A playlist sent as XML becomes a list of PlaylistHolder
 * entries, and playback and rendering both advance the same cursor over it (m_curPlaylistIndex and
 * m_curPlaylistPosition); each entry picks a voice preset or bypass. LoadInputFile blocks until
 * AudioRenderCB, which writes the chunks that arrive in m_ioBuffer, is handed a zero result.
 * Status and progress go to the plugin whose ID is in currentPluginID, and setters guarded by
 * m_playlistAliasID fill the VST context that rendering applies.
 */
namespace ZalriDor.VoiceMorph.Plugins
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using ZalriDor.MorphGlue;
    using ZalriDor.MorphVOX.PluginInterface;
    using ZalriDor.VoiceMorph.PostFX;

    internal class AudioHandler : MarshalByRefObject, IAppPlugVoiceSplicerHandler
    {
        /// <summary>
        /// ID of the app plugin that last called LoadFile or PlayPlaylist. SendStatus and
        /// AudioRenderCB deliver to it only when the ID is above zero and the plugin is still
        /// active.
        /// </summary>
        private int currentPluginID;
        /// <summary>
        /// Playlist cursor: the index the next search starts from. PlayPlaylistSegment leaves it
        /// one past the entry it started, and InitializePlaylist, PlayPlaylist and RenderToFile put
        /// it back to zero.
        /// </summary>
        private int m_curPlaylistIndex;
        /// <summary>
        /// Start position passed to PlayPlaylist; it is used only to seed m_curPlaylistPosition for
        /// that run.
        /// </summary>
        private TimeSpan currentPreferredStart;
        /// <summary>
        /// Start of the playlist range. InitializePlaylist rewinds the cursor here, a repeat
        /// restarts from it, and GetRenderProgress measures from it.
        /// </summary>
        private TimeSpan currentStart;
        /// <summary>
        /// Playlist time already handed out. An entry is used only if its EndTime is later than
        /// this, and after use this becomes that entry's EndTime without the timing offset.
        /// </summary>
        private TimeSpan m_curPlaylistPosition;
        /// <summary>
        /// End of the playlist range: entries starting at or after it are skipped, and segment ends
        /// are clamped to it.
        /// </summary>
        private TimeSpan currentEnd;
        private bool currentRepeat;
        /// <summary>
        /// Input formats for open dialogs; their order sets the order of the filter string and of
        /// GetOpenFilterExtensions.
        /// </summary>
        List<FormatHolder> m_audioFormats;
        /// <summary>
        /// Output formats. RenderToFile picks one by exact name, GetOutputPresets by name prefix.
        /// </summary>
        List<FormatHolder> m_saveFormats;
        /// <summary>
        /// When true, AudioRenderCB drops converted chunks instead of writing them. CancelLoadFile
        /// sets it and only LoadFile clears it.
        /// </summary>
        private bool m_bAliasOnly;
        private SourceGraph m_sourceGraph;
        /// <summary>
        /// Chunk buffer for conversion, pinned through m_ioPinnedHandle so its address can be given
        /// to the source graph.
        /// </summary>
        private byte[] m_ioBuffer;
        private GCHandle m_ioPinnedHandle;
        private SourceCallback m_spliceCallback;
        /// <summary>
        /// Set by AudioRenderCB on a zero result to release the wait in LoadInputFile.
        /// </summary>
        private AutoResetEvent m_spliceWait;
        private FileStream m_outputFileStream;
        /// <summary>
        /// Used by two paths. LoadInputFile stores an expected converted size for progress, and
        /// AddingFileSegmentToRender overwrites it with the length of the last queued file, which
        /// GetRenderProgress clamps against.
        /// </summary>
        private long m_outputFileSize;
        private long m_renderCompleteSize;
        /// <summary>
        /// Maps each source file path to the temp file holding its converted samples. An entry
        /// whose temp file has vanished is dropped and converted again on next use.
        /// </summary>
        private Dictionary<string, string> m_filesLoaded;
        /// <summary>
        /// Set false by RenderToFile and true by CancelRenderToFile. While true, AddSegmentToRender
        /// queues nothing more and UpdatePlaylist goes straight to MakeConnections.
        /// </summary>
        private bool m_moreFilesComing;
        private static AudioCallback m_playCallback;
        private static AudioCallback m_renderCallback;

        private EffectsGraph m_effectsGraph;
        /// <summary>
        /// Product ID to a cached boolean license result, filled by CheckAliasLicense.
        /// </summary>
        private Hashtable m_aliasTable;
        /// <summary>
        /// Waveform summary cache: one dictionary per channel, keyed by slice index. Indexes 0 and
        /// 1 are the ones FlushAudioGraphSegments clears.
        /// </summary>
        private Dictionary<int, SoundHolder>[] m_showStrings;
        /// <summary>
        /// Entries from the last SendPlaylist, in document order; null until the first one.
        /// </summary>
        private List<PlaylistHolder> m_playlist;
        /// <summary>
        /// Temp file currently open in the Player. An empty string forces the next segment to
        /// reopen its file.
        /// </summary>
        private string m_curPlaySong;
        /// <summary>
        /// Alias that the VST and live-morph setters must name for their change to be stored.
        /// </summary>
        private Guid m_playlistAliasID;
        private IPlugInterface m_vstPlugin;
        /// <summary>
        /// VST and live-morph settings gathered by the playlist setters and applied by ApplyEffects
        /// while Active is true.
        /// </summary>
        private VstContext m_vstContext;

        #region Public Methods
        /// <summary>
        /// Moves playback on to the next matching playlist entry. When none is left, it restarts
        /// the whole range if repeat is on, with currentStart as both preferred start and start.
        /// Otherwise it stops playback, bypasses the voice glue, rewinds the cursor and reports
        /// NOTSUPPORTED to the plugin.
        /// </summary>
        private void ShowErrorMessage()
        {
            if(!PlayPlaylistSegment())
            {
                if( currentRepeat == true )
                {
                    PlayPlaylist(
                        currentPluginID,
                        currentStart,
                        currentStart,
                        currentEnd,
                        currentRepeat);
                }
                else
                {
                    // The player is stopped and bypassed before InitializePlaylist clears
                    // m_curPlaySong, so a later play reopens its file from the start.
                    Player.Instance().StopPlayingPlaylist();
                    Player.Instance().SetGlueBypassed(true);
                    InitializePlaylist();

                    SendStatus( "NOTSUPPORTED" );
                }
            }
            return;
        }

        /// <summary>
        /// Wraps the status text as a STATUS child of a PLUGININFO root and passes that root to the
        /// current plugin's LoadXmlData.
        /// </summary>
        private void SendStatus(string strStatus)
        {
            XmlDocument xdStatus = new XmlDocument();

            xdStatus.LoadXml("<PLUGININFO OS=\"XP\"/>");

            XmlNode root = xdStatus.DocumentElement;

            XmlNode nodeStatus = xdStatus.CreateElement("STATUS");
            nodeStatus.InnerText = strStatus;

            XmlNode sNode = root.AppendChild( nodeStatus);

            // An ID of zero or below means no plugin is bound, and the built document is
            // discarded, as it is when the plugin is no longer active.
            if( currentPluginID > 0 )
            {
                IPlugInterface thePlugin = PluginManager.GetActiveAppPlugin( currentPluginID );

                if( thePlugin != null )
                {
                    thePlugin.LoadXmlData( root );
                }
            }
        }

        public void SetActive(bool active)
        {
            if(active == false)
            {
                // Disabling undoes the enable path in order: forced recording stops and output
                // halts before the voice is detached, then glue bypass and post-mix latency go
                // back to the user's monitor and latency settings.
                Player.Instance().SetForceRecording(false);
                Player.Instance().StopPlayingOutput();

                SFHost.SFManager.SetVoiceActive(this, false, -1);
                Player.Instance().SetGlueBypassed(!ConfigSettings.MonitorVoice);
                Player.Instance().SetPostMixLatency( ConfigSettings.OutputLatency );
            }
            else // Plugin has become enabled
            {
                // Connect
                SFHost.SFManager.SetVoiceActive(this, true, -1);

                // Enabling attaches the voice first and forces recording on after it.
                Player.Instance().SetForceRecording(true);
            }
        }

        /// <summary>
        /// Builds a Windows Forms filter string of description|pattern pairs. With formats A and B
        /// the result is ALL_KNOWN_MEDIA|extA;extB|nameA|extA|nameB|extB|ALL_FILES (*.*)|*.*.
        /// </summary>
        public string GetOpenFilterList()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(QS_APP_STRINGS_NEW.ALL_KNOWN_MEDIA);

            sb.Append("|");

            // The first pass joins every extension with semicolons into the all-media entry; the
            // second adds one name|extension pair per format.
            bool first = true;

            foreach(FormatHolder format in m_audioFormats)
            {
                if(first)
                    first = false;
                else
                    sb.Append(";");

                sb.Append( format.Extension );
            }

            foreach(FormatHolder format in m_audioFormats)
            {
                sb.Append( "|" );
                sb.Append( format.Name );
                sb.Append( "|" );
                sb.Append( format.Extension );
            }

            // An empty m_audioFormats still gives a well-formed string, with an empty all-media
            // pattern.
            sb.Append("|");
            sb.Append(QS_APP_STRINGS_NEW.ALL_FILES);
            sb.Append(" (*.*)|*.*");

            return sb.ToString();
        }

        /// <summary>
        /// Parallel to m_audioFormats: index i holds the extension of the i-th format listed after
        /// the all-media entry.
        /// </summary>
        public string[] GetOpenFilterExtensions()
        {
            string[] extList = new string[ m_audioFormats.Count ];

            int index = 0;
            foreach (FormatHolder format in m_audioFormats)
            {
                extList[index++] = format.Extension;
            }
            return extList;
        }


        /// <summary>
        /// Pipe-joined name|extension pairs for the save dialog, with no all-files entry.
        /// </summary>
        public string GetOutputSaveAsFilterList()
        {
            StringBuilder sb = new StringBuilder();

            bool bAllowChange = false;

            // VOX formats are offered only when a file exists at MorphVOXOutputLocation. Without
            // it they are left out of both this list and GetOutputFormats.
            if( System.IO.File.Exists( ConfigSettings.MorphVOXOutputLocation ) )
                bAllowChange = true;

            bool first = true;
            foreach(FormatHolder format in m_saveFormats)
            {
                if( format.FileType != FileType.VOX || bAllowChange )
                {
                    if(first)
                        first = false;
                    else
                        sb.Append("|");

                    sb.Append(format.Name + "|" + format.Extension);
                }
            }

            return sb.ToString();
        }
        public string[] GetOutputFormats()
        {
            List<string> aliasOutputFormats = new List<string>();

            bool bAllowChange = false;

            if( System.IO.File.Exists( ConfigSettings.MorphVOXOutputLocation ) )
                bAllowChange = true;

            foreach( FormatHolder format in m_saveFormats )
            {
                if( format.FileType != FileType.VOX || bAllowChange )
                {
                    aliasOutputFormats.Add(format.Name);
                }
            }
            return aliasOutputFormats.ToArray();
        }
        /// <summary>
        /// Includes every save format, VOX too, so positions follow m_saveFormats rather than the
        /// filtered list from GetOutputSaveAsFilterList.
        /// </summary>
        public string[] GetSaveAsFilterExtensions()
        {
            string[] extList = new string[ m_saveFormats.Count ];

            int index = 0;
            foreach (FormatHolder format in m_saveFormats)
            {
                extList[index++] = format.Extension;
            }
            return extList;
        }

        /// <summary>
        /// Asks SplicerControl for the preset names of the matching format at 16 bits and the
        /// configured rate and channels.
        /// </summary>
        public string[] GetOutputPresets(string outputFormat)
        {
            List<string> presets = new List<string>();

            foreach(FormatHolder holder in m_saveFormats)
            {
                // Prefix match: the first format whose name begins outputFormat wins, so its order
                // in m_saveFormats matters. A name that matches nothing returns an empty array.
                if (outputFormat.StartsWith(holder.Name))
                {
                    List<SpliceFileSettings> fileSettings = SplicerControl.GetFileSettings(holder.FileType,
                                                16,
                                                ConfigSettings.RequestRate,
                                                ConfigSettings.RequestChannels);

                    foreach (SpliceFileSettings temp in fileSettings)
                    {
                        presets.Add(temp.OutputPreset);
                    }
                    break;
                }
            }

            return presets.ToArray();
        }

        /// <summary>
        /// Converts a source file into a temp file unless a live cached copy exists. It also binds
        /// currentPluginID for progress and clears the cancel flag so chunks are written.
        /// </summary>
        public void LoadFile( int pluginID, string filename )
        {
            currentPluginID = pluginID;
            m_bAliasOnly = false;

            bool bLoaded = false;

            // A cached entry counts only while its temp file still exists. A stale entry is
            // removed so the Add below cannot hit a duplicate key.
            if( m_filesLoaded.ContainsKey( filename ) )
            {
                if( System.IO.File.Exists( m_filesLoaded[filename] ) )
                {
                    bLoaded = true;
                }
                else
                {
                    this.m_filesLoaded.Remove( filename );
                }
            }
            if( !bLoaded )
            {
                // GetTempFileName creates an empty file. If conversion fails, that file stays on
                // disk but is not recorded, and the next call converts again into a new temp file.
                string s = Path.GetTempFileName();

                // Conversion is fixed at 16 bits with the configured channels and rate, and the
                // byte arithmetic in every other method assumes that layout.
                if( this.LoadInputFile (filename, s, 16, ConfigSettings.RequestChannels, (int)ConfigSettings.RequestRate) )
                {
                    m_filesLoaded.Add( filename, s );
                }
            }
        }

        /// <summary>
        /// Sets the flag only. A conversion in progress keeps running, but AudioRenderCB stops
        /// writing its chunks, and the flag stays set until the next LoadFile.
        /// </summary>
        public void CancelLoadFile()
        {
            m_bAliasOnly = true;
        }

        /// <summary>
        /// Converts on demand as LoadFile does, without touching currentPluginID or the cancel
        /// flag, then derives the length in milliseconds from the temp file's size.
        /// </summary>
        public long GetAudioTime( string filename )
        {
            long lTime = 0;
            bool bLoaded = false;

            if( m_filesLoaded.ContainsKey( filename ) )
            {
                if( System.IO.File.Exists( m_filesLoaded[filename] ) )
                {
                    bLoaded = true;
                }
                else
                {
                    bool bDid = this.m_filesLoaded.Remove( filename );
                }
            }
            if( !bLoaded )
            {
                string s = Path.GetTempFileName();

                if( this.LoadInputFile (filename, s, 16, ConfigSettings.RequestChannels, (int)ConfigSettings.RequestRate) )
                {
                    m_filesLoaded.Add( filename, s );
                }
            }
            if( m_filesLoaded.ContainsKey( filename ) )
            {
                string strLocalFile = m_filesLoaded[filename];

                if( System.IO.File.Exists( strLocalFile ) )
                {
                    System.IO.FileInfo f = new System.IO.FileInfo(strLocalFile);

                    // Bytes to milliseconds for 16-bit samples with no header: length / 2 /
                    // channels / rate × 1000. Example: 1,764,000 bytes stereo at 44,100 Hz gives
                    // 1,764,000 / 2 / 2 / 44,100 × 1000 = 10,000 ms. A file that could not be
                    // converted gives 0.
                    lTime = (long)(f.Length / 2 / ConfigSettings.RequestChannels / ConfigSettings.RequestRate * 1000.0);
                }
            }

            return lTime;
        }

        /// <summary>
        /// Reports the same fixed format every temp file is converted to.
        /// </summary>
        public void GetAudioFormat(out int bitDepth, out int channels, out double sampleRate)
        {
            bitDepth   = 16;
            channels   = ConfigSettings.RequestChannels;
            sampleRate = ConfigSettings.RequestRate;
        }

        /// <summary>
        /// Call this whenever the file, or the slice count the cache was built for, changes,
        /// because cached slices are keyed only by slice index.
        /// </summary>
        public void FlushAudioGraphSegments()
        {
            m_showStrings[0].Clear();
            m_showStrings[1].Clear();
        }

        /// <summary>
        /// Converts the file on demand, fills missing waveform slices for one channel, and returns
        /// the channel's cached slices as PLUGININFO XML.
        /// </summary>
        public string GetAudioGraphSegment(string filename, int channelIndex, int sampleGraphSize, int startGraph, int endGraph )
        {
            bool bLoaded = false;
            if( m_filesLoaded.ContainsKey( filename ) )
            {
                if( System.IO.File.Exists( m_filesLoaded[filename] ) )
                {
                    bLoaded = true;
                }
                else
                {
                    bool bDid = this.m_filesLoaded.Remove( filename );
                }
            }
            if( !bLoaded )
            {
                string s = Path.GetTempFileName();

                if( this.LoadInputFile (filename, s, 16, ConfigSettings.RequestChannels, (int)ConfigSettings.RequestRate) )
                {
                    m_filesLoaded.Add( filename, s );
                }
            }
            if( m_filesLoaded.ContainsKey( filename ) )
            {
                string strLocalFile = m_filesLoaded[filename];

                if( System.IO.File.Exists( strLocalFile ) )
                {
                    // Fills m_showStrings[channelIndex] for slices from startGraph up to but not
                    // including endGraph.
                    this.DetermineWaveFormInternal(strLocalFile, channelIndex, sampleGraphSize, startGraph, endGraph );
                }
            }

            XmlDocument xdWaveData = new XmlDocument();

            xdWaveData.LoadXml("<PLUGININFO OS=\"XP\"/>");

            XmlNode root = xdWaveData.DocumentElement;

            // The reply holds every cached slice for the channel, not only the requested range,
            // each written by SoundHolder.BuildXml. If conversion failed, it holds whatever was
            // cached before.
            foreach(SoundHolder holder in m_showStrings[channelIndex].Values)
            {
                holder.BuildXml(xdWaveData, root);
            }
            return xdWaveData.OuterXml;
        }

        /// <summary>
        /// Lists loaded voice presets whose product passes the license check, with name, ID,
        /// picture and product, as PLUGININFO XML.
        /// </summary>
        public string GetAliasInfo()
        {
            string ret = string.Empty;

            List<AliasInfoHolder> holders = new List<AliasInfoHolder>();
            // The product lookup runs only for presets that are loaded and licensed.
            foreach (PresetItem item in LoadedVoiceCache.Instance.VoicePreset)
            {
                if (item.Loaded == true)
                {
                    if (CheckAliasLicense(item))
                    {
                        AliasInfoHolder holder = new AliasInfoHolder(
                            item.PresetName,
                            item.PresetID);
                        holder.Picture = LoadedVoiceCache.Instance.GetPicture(item);
                        ProductInfo pi = LoadedVoiceCache.Instance.GetProduct(item);
                        holder.Product = pi.Product;
                        holders.Add(holder);
                    }
                }
            }

            XmlDocument xdInfo = new XmlDocument();

            xdInfo.LoadXml("<PLUGININFO OS=\"XP\"/>");

            XmlNode root = xdInfo.DocumentElement;

            foreach (AliasInfoHolder holder in holders)
            {
                holder.ToXml(xdInfo, root);
            }

            ret = xdInfo.OuterXml.ToString();

            return ret;
        }

        /// <summary>
        /// Hands the preset ID to SFManager for asynchronous preview playback.
        /// </summary>
        public void PlayVoicePreview(Guid presetID)
        {
            SFHost.SFManager.StartPlaybackAsync(presetID);
        }

        #region Playlist Methods
        /// <summary>
        /// Replaces the playlist with one PlaylistHolder per SEQUENCE node under
        /// PLUGININFO/PLAYLIST/SEQUENCES. A missing SEQUENCES node gives an empty list. Malformed
        /// XML throws from LoadXml before m_playlist changes, and the cursor is not reset here.
        /// </summary>
        public void SendPlaylist(string playlistStr)
        {
            XmlDocument xdPlaylist = new XmlDocument();
            xdPlaylist.LoadXml(playlistStr);

            List<PlaylistHolder> pl_items = new List<PlaylistHolder>();

            XmlNode sequenceNode = xdPlaylist.SelectSingleNode("PLUGININFO/PLAYLIST/SEQUENCES");
            if( sequenceNode != null)
            {
                foreach(XmlNode sNode in sequenceNode.SelectNodes("SEQUENCE"))
                {
                    PlaylistHolder ph = new PlaylistHolder();
                    ph.FromXml (sNode);
                    pl_items.Add(ph);
                }

            }

            m_playlist = pl_items;

        }//end function SendPlaylist

        /// <summary>
        /// Stores the range and repeat flag, rewinds the cursor to preferredStart, stops output and
        /// starts the first matching segment.
        /// </summary>
        public void PlayPlaylist(int pluginID, TimeSpan preferredStart, TimeSpan start, TimeSpan end, bool repeat)
        {
            currentPluginID = pluginID;
            m_curPlaylistIndex = 0;

            currentPreferredStart = preferredStart;
            currentStart = start;
            m_curPlaylistPosition = currentPreferredStart;
            currentEnd = end;
            currentRepeat = repeat;

            // Output stops before the first segment is chosen. The segment result is not checked,
            // so an empty or unconverted playlist leaves the player stopped.
            Player.Instance().StopPlayingOutput();
            bool bResult = PlayPlaylistSegment();
            return;
        }

        /// <summary>
        /// Starts the next playlist entry that overlaps the cursor and currentEnd and whose file
        /// was converted. Returns true only when a segment was handed to the Player.
        /// </summary>
        private bool PlayPlaylistSegment()
        {
            bool bReturn = false;

            if( m_playlist != null)
            {
                int index = 0;

                for(index = m_curPlaylistIndex; index < m_playlist.Count; ++index)
                {
                    PlaylistHolder ph = m_playlist[index];

                    string curFile = ph.FileName;

                    // Skips entries that end at or before the cursor, start at or after
                    // currentEnd, or whose file is not in m_filesLoaded.
                    if( ph.EndTime > m_curPlaylistPosition )
                    {
                        if( ph.StartTime < currentEnd && m_filesLoaded.ContainsKey( curFile ) )
                        {
                            // A preset ID routes the voice through the glue, selecting that preset
                            // only when it differs from the current one. Guid.Empty plays the
                            // entry bypassed.
                            if( ph.PresetID != Guid.Empty )
                            {
                                Player.Instance().SetGlueBypassed(false);
                                if( ConfigSettings.CurrentPresetID != ph.PresetID )
                                {
                                    SFHost.SFManager.SelectPreset (this, ph.PresetID.ToString());
                                }
                            }
                            else
                            {
                                Player.Instance().SetGlueBypassed(true);
                            }

                            string strLocalFile = m_filesLoaded[curFile];

                            TimeSpan endTime = ph.EndTime;
                            // The segment starts from the cursor, not from the entry's StartTime,
                            // so a run begun partway into an entry resumes there.
                            TimeSpan startTime = m_curPlaylistPosition;

                            if( m_playlist.Count > 0)
                            {
                                // A 30 ms offset by list position: middle entries shift both ends,
                                // the first entry only its end, the last only its start; a lone
                                // entry takes the first-entry branch. Example: a middle entry
                                // ending at 5.000 s, with the cursor at 2.000 s, plays 2.030 s to
                                // 5.030 s before the clamp to currentEnd.
                                TimeSpan fudge = new TimeSpan(0, 0, 0, 0, 30);

                                if( index > 0 && index < m_playlist.Count - 1 )
                                {
                                    startTime += fudge;
                                    endTime += fudge;
                                }
                                else if( index == 0 )
                                {
                                    endTime += fudge;
                                }
                                else if( index == ( m_playlist.Count - 1 ) )
                                {
                                    startTime += fudge;
                                }
                            }

                            if( endTime > currentEnd )
                                endTime = currentEnd;

                            PlayFileSegment( strLocalFile, startTime, endTime );
                            // The cursor takes the EndTime without the offset, so the next entry
                            // is judged on the playlist's own timeline.
                            m_curPlaylistPosition = ph.EndTime;

                            bReturn = true;

                            break;
                        }
                    }
                }
                // After a break this is one past the played entry. When nothing matched, index
                // equals Count, so the cursor lands past the end and later calls find nothing
                // until it is reset.
                m_curPlaylistIndex = (int) index + 1;
            }
            return bReturn;
        }

        /// <summary>
        /// Turns a time range into byte offsets in a temp file and plays that range through the
        /// Player.
        /// </summary>
        private void PlayFileSegment( string filename, TimeSpan startTime, TimeSpan stopTime )
        {
            FileInfo f = new FileInfo(filename);
            long fileSize = f.Length;
            int nBlockAlign = 2 *  ConfigSettings.RequestChannels;

            double lStartingPosition = startTime.TotalSeconds;

            // Seconds to a byte offset, rounded up to a whole frame. Example, 44,100 Hz stereo
            // (4-byte frames) at 0.125 s: 176,400 × 0.125 = 22,050, which is not a multiple of 4
            // and so becomes 22,052.
            long ullStart = (long)(ConfigSettings.RequestRate * nBlockAlign * lStartingPosition);
            if( ullStart % nBlockAlign != 0)
                ullStart += nBlockAlign - ( ullStart % nBlockAlign);

            // A start at or beyond the end of the file plays nothing. A stop of TimeSpan.MaxValue
            // means the end of the file; any other stop is rounded up to a frame and clamped to
            // the file size.
            if( ullStart < fileSize )
            {
                long ullStop = fileSize;

                if( stopTime != TimeSpan.MaxValue )
                {
                    double lStopPosition = stopTime.TotalSeconds;

                    ullStop = (long)(ConfigSettings.RequestRate * nBlockAlign * lStopPosition);
                    if( ullStop % nBlockAlign != 0)
                        ullStop += nBlockAlign - ( ullStop % nBlockAlign);

                    if( ullStop > fileSize )
                        ullStop = fileSize;
                }

                // The Player reopens only when the temp file changes, so consecutive segments from
                // one file reuse the open file.
                if( m_curPlaySong != filename )
                {
                    Player.Instance().OpenFile(filename, (int) ConfigSettings.RequestRate, 16, ConfigSettings.RequestChannels, m_playCallback);
                    m_curPlaySong = filename;
                }

                // Volume goes back to full on every segment, replacing any value set through
                // SetVolume.
                Player.Instance().SetPlayVolume(1.0f);
                Player.Instance().PlayPlaylist(ullStart, ullStop);
                Player.Instance().StartPlayingOutput();
            }
            return;
        }

        /// <summary>
        /// Stops playback and rewinds the cursor to currentStart; the range and the repeat flag
        /// stay as they were.
        /// </summary>
        public void StopPlaylist()
        {
            Player.Instance().StopPlayingPlaylist();
            InitializePlaylist();
        }

        /// <summary>
        /// Clearing m_curPlaySong makes the next PlayFileSegment call OpenFile even for the same
        /// temp file.
        /// </summary>
        private void InitializePlaylist()
        {
            m_curPlaylistIndex = 0;
            m_curPlaylistPosition = currentStart;
            m_curPlaySong = "";
        }

        public void PausePlaylist()
        {
            Player.Instance().TogglePause();
        }

        /// <summary>
        /// Treats the Player's position as a byte offset and converts it to ticks as offset ×
        /// 10,000,000 / (rate × frame bytes). Example: 352,800 at 44,100 Hz stereo gives 352,800 ×
        /// 10,000,000 / 176,400 = 20,000,000 ticks, or 2 s.
        /// </summary>
        public TimeSpan GetPlaylistPosition()
        {
            long lPosition = Player.Instance().GetCurrentSample();

            int nBlockAlign = 2 * ConfigSettings.RequestChannels;

            return new TimeSpan((lPosition * 10000000) / ((long)ConfigSettings.RequestRate * nBlockAlign));
        }

        /// <summary>
        /// Read by ShowErrorMessage when no playlist entry is left.
        /// </summary>
        public void ToggleRepeat(bool repeat)
        {
            currentRepeat = repeat;
        }

        #endregion Playlist Methods

        public void GetPostVolumeLevels(ref float left, ref float right)
        {
            Player.Instance().GetLevels(ref left, ref right);
        }

        /// <summary>
        /// Applies until the next PlayFileSegment, which resets the volume to 1.0.
        /// </summary>
        public void SetVolume(float volume)
        {
            Player.Instance().SetPlayVolume(volume);
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Answers once per product and caches the result in m_aliasTable for later calls.
        /// Unencrypted products always pass; encrypted ones pass only with a key-in or trial
        /// license status.
        /// </summary>
        private bool CheckAliasLicense(PresetItem item)
        {
            if (m_aliasTable.ContainsKey(item.ProductID) == false)
            {
                ProductInfo productInfo = LoadedVoiceCache.Instance.GetProduct(item);

                if (productInfo.Encrypted)
                {
                    LicenseManager lm = LicenseRegistry.GetManager(item.ProductID);
                    if (LicenseMode.keyInLicense == lm.Status ||
                        LicenseMode.trial == lm.Status)
                    {
                        m_aliasTable[item.ProductID] = true;
                    }
                    else
                    {
                        m_aliasTable[item.ProductID] = false;
                    }
                }
                else
                {
                    m_aliasTable[item.ProductID] = true;
                }
            }
            return (bool)m_aliasTable[item.ProductID];
        }

        /// <summary>
        /// Builds peak summaries for the given slices of one channel by reading only the byte
        /// ranges of slices not yet cached. Each slice stores its highest and lowest normalized
        /// sample, and the file is opened only when at least one slice in the range is missing.
        /// </summary>
        unsafe private void DetermineWaveFormInternal(
            string filename,
            int channelIndex,
            int sampleGraphSize,
            int startGraph,
            int endGraph)
        {
            bool bNeedToLoad = false;

            // A single missing slice in the range is enough to open and read the file; a fully
            // cached range returns at once.
            for( int index = startGraph; index < endGraph; ++index )
            {
                if( !m_showStrings[channelIndex].ContainsKey( index ) )
                {
                    bNeedToLoad = true;

                    break;
                }
            }


            if( bNeedToLoad == true )
            {
                FileInfo f = new FileInfo(filename);
                long outputFileSize = f.Length;
                int nBitDepth = 16;
                int nChannels = ConfigSettings.RequestChannels;

                int bytesPerSample = nBitDepth / 8 * nChannels;

                // Sized at twice one slice's nominal length to allow for rounded slice ends, and
                // never under two frames, so a file with fewer frames than slices can be read.
                // Example, 1,764,000 bytes stereo with sampleGraphSize 1000: 441,000 frames / 1000
                // × 4 × 2 = 3,528 bytes, against a slice of about 1,764.
                byte[] buffer = new byte[ Math.Max( (int)(outputFileSize / bytesPerSample) / sampleGraphSize * bytesPerSample * 2, bytesPerSample * 2 ) ];

                FileStream outputFileStream = new System.IO.FileStream(filename,
                    System.IO.FileMode.Open, System.IO.FileAccess.Read);

                if( outputFileStream != null)
                {
                    try
                    {
                    // Stride and offset pick one channel out of interleaved samples. Mono reads
                    // every 16-bit value; stereo reads every other value starting at channelIndex,
                    // so 0 is the first channel and 1 the second.
                    int nMultiplyBySize = 1;
                    int nBytesPerSample = 2;

                    int nSubtract = 0;

                    if( nChannels == 2 )
                    {
                        nMultiplyBySize = 2;
                        nBytesPerSample = 4;

                        nSubtract = channelIndex;
                    }

                    // Slice l spans from fileSize × l / sampleGraphSize to fileSize × (l+1) /
                    // sampleGraphSize, clamped to the file length. The first start is rounded down
                    // and each end rounded up to a whole frame.
                    float nPositionPercent = (float)startGraph / (float)sampleGraphSize;
                    if( nPositionPercent > 1.0 )
                        nPositionPercent = 1.0f;

                    int nStartPositionValue = (int) (outputFileSize * nPositionPercent);

                    if( nStartPositionValue % bytesPerSample != 0 )
                        nStartPositionValue -= nStartPositionValue % bytesPerSample;

                    int nCurrentPositionOffset = nStartPositionValue;

                    // Example, a 1,764,000-byte stereo file with sampleGraphSize 1000: slice 5
                    // ends near 1,764,000 × 6 / 1000 = 10,584, a multiple of 4, so 1,764 bytes
                    // (441 frames) are read starting at 8,820.
                    for(long l = startGraph; l < endGraph; ++l)
                    {
                        nPositionPercent = (float)(l+1) / (float)sampleGraphSize;
                        if( nPositionPercent > 1.0 )
                            nPositionPercent = 1.0f;

                        nStartPositionValue = (int) (outputFileSize * nPositionPercent);

                        if( nStartPositionValue % bytesPerSample != 0 )
                            nStartPositionValue += bytesPerSample - ( nStartPositionValue % bytesPerSample );

                        if( !m_showStrings[channelIndex].ContainsKey( (int)l ) )
                        {
                            // Seek only when the stream is not already at the slice start; after a
                            // sequential read it usually is.
                            if( outputFileStream.Position != nCurrentPositionOffset)
                                outputFileStream.Position = nCurrentPositionOffset;

                            int blockSize = nStartPositionValue - nCurrentPositionOffset;

                            // Read can return fewer bytes than asked near the end of the file.
                            // Only the bytes actually read are scanned and added to the offset.
                            int nLengthRead = outputFileStream.Read(buffer, 0,blockSize);

                            nCurrentPositionOffset += nLengthRead;

                            // High and low start at zero, so a slice that never rises above zero
                            // sets no high peak, and one that never drops below zero sets no low.
                            float fltLow = 0;
                            float fltHigh = 0;
                            bool bSetHigh = false;
                            bool bSetLow = false;

                            fixed(byte * curBuffer = buffer)
                            {
                                if( nBitDepth == 16 )
                                {
                                    short * nInBuffer = (short *) curBuffer;

                                    nInBuffer += nSubtract;

                                    for ( int index = 0; index < ((int)nLengthRead / nBytesPerSample); ++index )
                                    {
                                        // Samples are scaled into -1.0 up to just under 1.0 by
                                        // dividing by 32,768.
                                        float nCurval = (float)*nInBuffer / 32768f;

                                        if ( nCurval > fltHigh )
                                        {
                                            fltHigh = nCurval;
                                            bSetHigh = true;
                                        }

                                        if( nCurval < fltLow )
                                        {
                                            fltLow = nCurval;
                                            bSetLow = true;
                                        }

                                        nInBuffer += nMultiplyBySize;
                                    }
                                }
                                else if( nBitDepth == 32 )
                                {
                                    float * nInBuffer = (float *) curBuffer;

                                    nInBuffer += nSubtract;

                                    for ( int index = 0; index < ((int)nLengthRead / nBytesPerSample); ++index )
                                    {
                                        float nCurval = (float)*nInBuffer;

                                        if ( nCurval > fltHigh )
                                        {
                                            fltHigh = nCurval;
                                            bSetHigh = true;
                                        }

                                        if( nCurval < fltLow )
                                        {
                                            fltLow = nCurval;
                                            bSetLow = true;
                                        }

                                        nInBuffer += nMultiplyBySize;
                                    }
                                }
                            }

                            SoundHolder holder = new SoundHolder();

                            // When only one side moved, both fields take that side's peak. When
                            // neither moved, as with pure silence, the holder keeps its defaults.
                            if( bSetHigh)
                                holder.High = fltHigh;
                            else if( bSetLow)
                                holder.High = fltLow;

                            if( bSetLow)
                                holder.Low = fltLow;
                            else if( bSetHigh)
                                holder.Low = fltHigh;

                            holder.Position = (int) l;
                            m_showStrings[channelIndex].Add( (int) l, holder );
                        }
                        else
                        {
                            // A cached slice is not read again; the offset jumps to its end so the
                            // next uncached slice starts at the right byte.
                            nCurrentPositionOffset = nStartPositionValue;
                        }
                    }
                    }
                    finally
                    {
                        outputFileStream.Close();
                    }
                }

            }
        }
        #endregion Private Methods

        #region Render Methods
        /// <summary>
        /// Converts a media file to 16-bit samples at the given format and writes them to
        /// outputFilename, blocking until the conversion reports completion. Returns true only if
        /// the source reached the target format, the conversion started, and the wait returned.
        /// </summary>
        private bool LoadInputFile(string filename, string outputFilename, int nBitDepth, int nChannels, int nSampleRate)
        {
            bool bReturn = false;

            // Each call replaces m_sourceGraph. CloseEffects runs whenever the input file was
            // accepted, whether conversion succeeded or not.
            m_sourceGraph = new SourceGraph();

            if( m_sourceGraph.LoadEffectInputFile(filename, nBitDepth, nChannels, (double)nSampleRate) == true )
            {
                try
                {
                    m_outputFileStream = new System.IO.FileStream(outputFilename,
                        System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    m_renderCompleteSize = 0;
                    int nSourceDepth = 0;
                    int nSourceChannels = 0;
                    int nSourceRate = 0;

                    m_sourceGraph.GetSourceInfo(out nSourceDepth, out nSourceChannels, out nSourceRate);

                    // If the source differs from the target format, SetSourceRate is asked to
                    // convert and the info is read again. Its own result is ignored; the second
                    // check below decides.
                    if((nSourceRate != nSampleRate) || (nSourceDepth != nBitDepth) || (nSourceChannels != nChannels))
                    {
                        bool bConverted = m_sourceGraph.SetSourceRate(nBitDepth, nChannels, nSampleRate);

                        m_sourceGraph.GetSourceInfo(out nSourceDepth, out nSourceChannels, out nSourceRate);
                    }

                    if((nSourceRate == nSampleRate) && (nSourceDepth == nBitDepth) && (nSourceChannels == nChannels))
                    {
                        // Two seconds of audio per chunk. Example: 44,100 Hz stereo 16-bit gives
                        // 44,100 × 2 × 2 × 2 = 352,800 bytes.
                        int nBufferSize = nSampleRate * nChannels * (nBitDepth / 8) * 2;

                        m_ioBuffer = new byte[nBufferSize];

                        // A pin left over from an earlier call is freed before the new buffer is
                        // pinned.
                        if( m_ioPinnedHandle.IsAllocated )
                            m_ioPinnedHandle.Free();

                        m_ioPinnedHandle = GCHandle.Alloc(m_ioBuffer, GCHandleType.Pinned);

                        if( this.m_sourceGraph.GetSource(m_ioPinnedHandle.AddrOfPinnedObject(), nBufferSize, m_spliceCallback) )
                        {
                            m_spliceWait = new AutoResetEvent(false);
                            // Expected converted size for progress: GetSourceSize scaled by bytes
                            // per second / 1000. Example: 10,000 × 176,400 / 1000 = 1,764,000
                            // bytes.
                            m_outputFileSize = this.m_sourceGraph.GetSourceSize() * ( nSampleRate * nChannels * (nBitDepth / 8) ) / 1000;

                            // WaitOne below has no timeout, so this thread stays blocked until
                            // AudioRenderCB receives a zero result.
                            if( m_sourceGraph.StartSpliceSource() )
                            {
                                // Wait for splice to complete
                                bool bResult = m_spliceWait.WaitOne();

                                // The graph is destroyed and the pin released only on this success
                                // path. On other paths the pin stays until the next LoadInputFile
                                // frees it.
                                this.m_sourceGraph.DestroyGraph();

                                m_ioPinnedHandle.Free();

                                bReturn = true;
                            }
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    // The output stream is flushed and closed on every path. An exception above is
                    // swallowed and leaves the result false.
                    if (m_outputFileStream != null)
                    {
                        m_outputFileStream.Flush();
                        m_outputFileStream.Close();
                    }
                }
                m_sourceGraph.CloseEffects();
            }
            return bReturn;
        }

        /// <summary>
        /// Handles conversion chunks: a positive result is the number of new bytes at the start of
        /// m_ioBuffer, and zero marks the end and releases LoadInputFile.
        /// </summary>
        void AudioRenderCB(int result, IntPtr context)
        {
            if( result == 0 )
            {
                // Notify Splice Source Complete
                m_spliceWait.Set();
            }
            else
            {
                // While the cancel flag is set, chunks are neither written nor counted, so the
                // temp file can end up short or empty.
                if (!m_bAliasOnly)
                {
                    // write to file.
                    m_outputFileStream.Write(m_ioBuffer, 0, result);

                    // increment total written.
                    m_renderCompleteSize += result;

                    // Whole-percent progress. Example: 882,000 written of 1,764,000 expected gives
                    // 50. It can pass 100 if more arrives than estimated, and nothing is sent when
                    // the estimate is zero.
                    if (m_outputFileSize > 0)
                    {
                        // calc progress
                        int progress = (int)((m_renderCompleteSize * 100) / m_outputFileSize);
                        if(this.currentPluginID > 0)
                        {
                            IPlugInterface thePlugin = PluginManager.GetActiveAppPlugin(
                                this.currentPluginID);
                            if (thePlugin != null)
                            {
                                thePlugin.UpdateStatus(0, progress);
                            }
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Returns render progress from 0 to 1 over the byte span of currentStart to currentEnd. It
        /// gives 0 before any render has created m_effectsGraph.
        /// </summary>
        public float GetRenderProgress()
        {
            float retVal = 0.0f;

            if(this.m_effectsGraph != null)
            {
                int nBlockAlign = 2 * ConfigSettings.RequestChannels;

                double seconds = currentStart.TotalSeconds;
                long startPos = (long)(ConfigSettings.RequestRate * nBlockAlign * seconds);
                if (startPos % nBlockAlign != 0)
                    startPos += nBlockAlign - (startPos % nBlockAlign);

                seconds = currentEnd.TotalSeconds;
                long endPos = (long)(ConfigSettings.RequestRate * nBlockAlign * seconds);
                if (endPos % nBlockAlign != 0)
                    endPos += nBlockAlign - (endPos % nBlockAlign);

                // The span end is clamped to the length of the last file queued for rendering.
                if (endPos > m_outputFileSize)
                    endPos = m_outputFileSize;

                long position = m_effectsGraph.GetSourcePosition();

                long lSize = endPos - startPos;

                if (lSize > 0)
                {
                    if(position < startPos)
                        position = startPos;

                    if (position > endPos)
                        position = endPos;

                    // The graph's source position is clamped into the span and divided by its
                    // length. Example: start 0, end 1,764,000, position 441,000 gives 0.25. An
                    // empty or inverted span gives 0.
                    retVal = (float)(position - startPos) / (float)lSize;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Rewinds the cursor to start, builds a new effects graph, queues the matching playlist
        /// entries as segments, then connects and starts the render.
        /// </summary>
        public void RenderToFile(string destinationFile, string fileTypeStr, string fileSettings, TimeSpan start, TimeSpan end, float volume)
        {
            m_curPlaylistIndex = 0;

            m_moreFilesComing = false;
            currentStart = start;
            m_curPlaylistPosition = start;
            currentEnd = end;

            FileType outputFileType = FileType.WAV;

            // Exact name match; an unknown name falls back to WAV.
            foreach ( FormatHolder format in m_saveFormats )
            {
                if( format.Name == fileTypeStr )
                {
                    outputFileType = format.FileType;
                    break;
                }
            }

            m_effectsGraph = new EffectsGraph();

            m_effectsGraph.CreateSpliceEffectsGraph();

            m_effectsGraph.SetVolume(volume);

            // Output is fixed at 16 bits with the configured rate and channels, the same layout as
            // the temp files.
            m_effectsGraph.BeginRender( destinationFile, ConfigSettings.MorphVOXOutputLocation,
                SplicerControl.ConvertFileType( outputFileType ),
                fileSettings, outputFileType,
                ConfigSettings.MasterGain,
                ConfigSettings.MasterTimbre,
                (int)ConfigSettings.RequestRate,
                16,
                ConfigSettings.RequestChannels);

            // m_playlist.Count is read directly, so SendPlaylist must have run first.
            if( m_playlist.Count > 0 )
            {
                AddSegmentToRender();
            }

            // Final connections and the render start come only after the segments are queued.
            MakeConnections();

        }

        /// <summary>
        /// Queues every entry from m_curPlaylistIndex that overlaps the cursor and currentEnd,
        /// stopping early once CancelRenderToFile sets m_moreFilesComing. An entry whose file was
        /// never converted is skipped, as playback skips it.
        /// </summary>
        private void AddSegmentToRender()
        {
            if( m_curPlaylistIndex < m_playlist.Count)
            {
                int index = 0;
                for(index = m_curPlaylistIndex; index < m_playlist.Count && !m_moreFilesComing; ++index )
                {
                    PlaylistHolder ph = m_playlist[index];

                    if( ph.EndTime > m_curPlaylistPosition )
                    {
                        if( ph.StartTime < currentEnd && m_filesLoaded.ContainsKey( ph.FileName ) )
                        {
                            bool applyEffects = true;

                            // A preset found in the cache gets its full settings; an unknown or
                            // empty ID gets the neutral parameters from ApplyMemoryEffects.
                            PresetItem pi = LoadedVoiceCache.Instance.GetPresetItemByID( ph.PresetID );

                            if( pi != null )
                            {
                                ApplyEffects( pi );
                            }
                            else
                            {
                                ApplyMemoryEffects();
                            }

                            // Delay-buffer latency grows with the channel count. Example: stereo
                            // gives 32,768 × 2 = 65,536.
                            int latency = 32768 * ConfigSettings.RequestChannels;
                            m_effectsGraph.UpdateDelayBufferLatency( latency );
                            string strLocalFile = m_filesLoaded[ph.FileName];

                            TimeSpan endTime = ph.EndTime;
                            TimeSpan startTime = m_curPlaylistPosition;

                            if( m_playlist.Count > 0)
                            {
                                // A 60 ms offset, chosen by position in the list the same way as
                                // the 30 ms one in PlayPlaylistSegment.
                                TimeSpan fudge = new TimeSpan(0, 0, 0, 0, 60);

                                if( index > 0 && index < m_playlist.Count - 1 )
                                {
                                    startTime += fudge;
                                    endTime += fudge;
                                }
                                else if( index == 0 )
                                {
                                    endTime += fudge;
                                }
                                else if( index == ( m_playlist.Count - 1 ) )
                                {
                                    startTime += fudge;
                                }
                            }

                            if( endTime > currentEnd )
                                endTime = currentEnd;

                            AddingFileSegmentToRender( strLocalFile, startTime, endTime, applyEffects );

                            // The cursor advances to the EndTime without the offset, as in
                            // playback.
                            m_curPlaylistPosition = ph.EndTime;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same frame-rounded byte math as PlayFileSegment, and records this file's length
        /// in m_outputFileSize for GetRenderProgress. A start at or beyond the end of the file
        /// queues nothing.
        /// </summary>
        private void AddingFileSegmentToRender( string filename, TimeSpan startTime, TimeSpan stopTime, bool bUpdateEffects )
        {
            FileInfo f = new FileInfo(filename);
            m_outputFileSize = f.Length;
            int nBlockAlign = 2 *  ConfigSettings.RequestChannels;

            double lStartingPosition = startTime.TotalSeconds;

            long ullStart = (long)(ConfigSettings.RequestRate * nBlockAlign * lStartingPosition);
            if( ullStart % nBlockAlign != 0)
                ullStart += nBlockAlign - ( ullStart % nBlockAlign);

            if( ullStart < m_outputFileSize )
            {
                long ullStop = m_outputFileSize;

                if( stopTime != TimeSpan.MaxValue )
                {
                    double lStopPosition = stopTime.TotalSeconds;

                    ullStop = (long)(ConfigSettings.RequestRate * nBlockAlign * lStopPosition);
                    if( ullStop % nBlockAlign != 0)
                        ullStop += nBlockAlign - ( ullStop % nBlockAlign);

                    if( ullStop > m_outputFileSize )
                        ullStop = m_outputFileSize;
                }

                m_effectsGraph.InitAudioOutput(filename, (int) ConfigSettings.RequestRate, 16, ConfigSettings.RequestChannels,
                    ullStart, ullStop, bUpdateEffects, m_renderCallback);
            }
        }

        /// <summary>
        /// Neutral vocoder settings for entries without a cached preset. Voice clones are cleared,
        /// both envelopes are flat 2048-point arrays of 1.0, the 1024 spectral points are zero,
        /// effect scale is 0, and VST effects are off.
        /// </summary>
        private void ApplyMemoryEffects()
        {
            m_effectsGraph.ClearVoiceClone();

            EffectParameters ep = new EffectParameters();

            ep.MasterGain = 1.0f;
            ep.MasterGain = ConfigSettings.MasterGain;
            ep.TimbreShiftScale = ConfigSettings.MasterTimbre;
            ep.EffectScale = 0.0f;
            ep.PreScale = 1.0f;
            // PreScale is half of MasterGain, which by now holds ConfigSettings.MasterGain.
            ep.PreScale = ep.MasterGain / 2;
            ep.Window = 10;
            ep.Advanced = true;
            ep.Overlap = 0;
            ep.VoiceDetect = false;
            ep.UseSampleClone = false;
            ep.StepSize = 60f;
            ep.PostScale = 0f;

            float[] sourceEnvelope = new float[2048];
            for (int index = 0; index < 2048; ++index)
            {
                sourceEnvelope[index] = 1.0f;
            }
            ep.SourceEnvelope = sourceEnvelope;

            float[] targetEnvelope = new float[2048];
            for (int index = 0; index < 2048; ++index)
            {
                targetEnvelope[index] = 1.0f;
            }
            ep.TargetEnvelope = targetEnvelope;
            ep.TDMode = true;

            float[] spectralPoints = new float[1024];
            for (int index = 0; index < 1024; ++index)
            {
                spectralPoints[index] = 0f;
            }
            ep.SpectralPointsList = spectralPoints;
            ep.SpectralPointsCount = 1024;

            m_effectsGraph.EnableVSTFX(false);
            m_effectsGraph.UpdateBuiltIn();
            m_effectsGraph.SetVocoderParam( ep );
        }

        /// <summary>
        /// Called once, after all segments have been queued, either from RenderToFile or from
        /// UpdatePlaylist.
        /// </summary>
        private void MakeConnections()
        {
            m_effectsGraph.MakeFinalConnections();
            m_effectsGraph.StartRender();
        }

        /// <summary>
        /// Applies one preset in this order: vocoder parameters, then post effects, then VST
        /// settings, then voice-clone clips for translation presets.
        /// </summary>
        private void ApplyEffects( PresetItem item )
        {
            EffectParameters ep = PresetParametersBuilder(item);

            m_effectsGraph.SetVocoderParam( ep );
            m_effectsGraph.UpdateBuiltIn();

            // Post effects are added to whatever the graph already holds; nothing here removes
            // those added for an earlier entry.
            List<PostEffect> effects = ApplyPostEffects( item );

            if( effects != null )
            {
                if( effects.Count > 0 )
                {
                    foreach( PostEffect curEffect in effects )
                    {
                        m_effectsGraph.AddPostEffect( curEffect );
                    }
                }
            }

            // VST settings apply only while m_vstContext is active. Each live-morph band is sent
            // with PFFFTUpdate called after it, then once more after the loop, and the per-band
            // return value is not used.
            if( m_vstContext != null && m_vstContext.Active )
            {
                m_effectsGraph.EnableVSTFX(true);

                // Preset VST data is loaded through SFManager only when m_vstPlugin is set.
                if( this.m_vstPlugin != null )
                {
                    SFHost.SFManager.LoadPresetVST( item );
                }

                m_effectsGraph.UseMusicVST( m_vstContext.AppInfo, m_vstContext.PlugName );
                m_effectsGraph.EnableVSTFX(true);
                m_effectsGraph.SetPlayVoice( m_vstContext.PlayVoice );
                m_effectsGraph.SetPitchLevel( m_vstContext.Pitch );
                m_effectsGraph.SetEffectLevel( m_vstContext.Effect );

                foreach(KeyValuePair<int, SpectralFreqHolder> kvp in m_vstContext.LiveMorphs)
                {
                    SpectralFreqHolder curEntry = kvp.Value;
                    int nFreq = curEntry.Freq;
                    bool bOn = m_effectsGraph.SetSpectralFrequency( curEntry.Start, curEntry.End, curEntry.Index, nFreq, curEntry.Voice, ref curEntry.Gates, ref curEntry.Durations );
                    m_effectsGraph.PFFFTUpdate();
                }
                m_effectsGraph.PFFFTUpdate();
            }

            // Translation presets load their clips, replace any existing voice clones with them,
            // and turn sample cloning on with the preset's clip settings.
            if( item.TranslationPreset )
            {
                ArrayList clipNameList = LoadClips(item);

                m_effectsGraph.ClearVoiceClone();

                foreach (byte[] local in clipNameList)
                {
                    m_effectsGraph.AddVoiceClone(local);
                }

                m_effectsGraph.SetUnitSelectionParameters(ConfigSettings.UnitSelectionParameters,
                    item.ClipInSilence,
                    item.ClipAllowVoice,
                    item.ClipReplacePercent,
                    item.ClipMixVoice,
                    item.ClipOneShot,
                    item.ClipTimeSpace,
                    item.ClipPostVoiceTime );

                m_effectsGraph.EnableSampleCloning(true);
            }
        }

        /// <summary>
        /// Queues more entries while some remain and no cancel was requested; otherwise it
        /// finalizes and starts the render.
        /// </summary>
        private void UpdatePlaylist()
        {
            if( m_curPlaylistIndex < m_playlist.Count )
            {
                if( this.m_moreFilesComing ==false )
                {
                    AddSegmentToRender();
                }
                else
                {
                    MakeConnections();
                }
            }
            else
            {
                MakeConnections();
            }
        }

        /// <summary>
        /// Takes effect at the next check in AddSegmentToRender or UpdatePlaylist; segments already
        /// queued stay queued.
        /// </summary>
        public void CancelRenderToFile()
        {
            m_moreFilesComing = true;
        }
        #endregion Render Methods

        /// <summary>
        /// Builds vocoder parameters from the master settings plus either the preset's own values
        /// or, when a learning item exists for it, the learned pitch, timbre, frequencies,
        /// envelopes and EQ.
        /// </summary>
        private EffectParameters PresetParametersBuilder( PresetItem item )
        {
            EffectParameters ep = new EffectParameters();

            ep.MasterGain =  ConfigSettings.MasterGain;
            ep.TimbreShiftScale =  ConfigSettings.MasterTimbre;
            ep.Window = ConfigSettings.StepSamples;
            ep.Overlap = ConfigSettings.Overlap;
            ep.EffectScale = ConfigSettings.MasterEffect;
            ep.PreScale =  ConfigSettings.MasterRobotize;
            ep.StepSize = (float)ConfigSettings.StepSize;

            LearningItem li = LearningCache.Instance.GetByAlias( item );

            // Without learned data, the parameter envelope is flat at 1.0 over 2048 points and
            // pitch and timbre come from the preset.
            if( li == null )
            {
                for (int index = 0; index < 2048; ++index)
                {
                    ep.ParamEnvelope[index] = 1.0f;
                }
                ep.ParamEnvelopeSize = ep.ParamEnvelope.Length;
                ep.PitchShift = item.PitchShift;
                ep.TimbreShift = item.Timbre;
                ep.TimbreStrength = item.TimbreStrength;

                ep.SourceSpectrum = new float[2048];
                ep.TargetSpectrum = new float[2048];
                ep.EnvelopeSize = 0;
                // On this path both fundamentals are the same 150 Hz and EnvelopeSize is 0.
                ep.SourceFreq = 150f;
                ep.TargetFreq = 150f;
                ep.TDMode = item.TDMode;

                // This path uses a local SpectralDrawItem. The learned path below uses
                // SpectralDrawItem.Shared instead, so each call resets and refills those shared
                // points.
                SpectralDrawItem si = new SpectralDrawItem();
                si.Reset();
                si.DrawMode = item.SpectralDrawMode;

                foreach(SpectralPoint curPoint in item.SpectralPoints )
                {
                    si.Points.Add( curPoint );
                }

                si.Fix();

                ep.SpectralPointsList = si.PointList;
                ep.SpectralPointsCount = si.PointList.Length;
            }
            else
            {
                ep.PitchShift = li.Pitch;
                ep.TimbreShift = li.TimbreShift;
                ep.TimbreStrength = li.TimbreStrength;
                ep.SourceFreq = li.SourceFrequency;
                ep.TargetFreq = li.TargetFrequency;
                ep.TDMode = item.TDMode;

                // A learned source envelope replaces the parameter envelope together with its own
                // length; otherwise the envelope is flat at 1.0.
                if( li.SourceEnvelope != null )
                {
                    float[] source = li.SourceEnvelope;

                    ep.ParamEnvelope = source;
                    ep.ParamEnvelopeSize = source.Length;
                }
                else
                {
                    for (int index = 0; index < 2048; ++index)
                    {
                        ep.ParamEnvelope[index] = 1.0f;
                    }
                    ep.ParamEnvelopeSize = ep.ParamEnvelope.Length;
                }

                // Ten EQ bands from 30 Hz to 16 kHz build the source envelope. The target envelope
                // uses the same frequencies with the EQPre gains.
                EqualizerItem sourceItem = new EqualizerItem();
                sourceItem.AddPoint( 30, li.EQ[0]);
                sourceItem.AddPoint( 60, li.EQ[1]);
                sourceItem.AddPoint( 125, li.EQ[2]);
                sourceItem.AddPoint( 250, li.EQ[3]);
                sourceItem.AddPoint( 500, li.EQ[4]);
                sourceItem.AddPoint( 1000, li.EQ[5]);
                sourceItem.AddPoint( 2000, li.EQ[6]);
                sourceItem.AddPoint( 4000, li.EQ[7]);
                sourceItem.AddPoint( 8000, li.EQ[8]);
                sourceItem.AddPoint( 16000, li.EQ[9]);

                ep.PreScale = ConfigSettings.MasterGain / 2;
                ep.SourceEnvelope = SpliceEngineWrapper.CreateEnvelope(sourceItem.GetFrequencies(), sourceItem.GetGains(), ConfigSettings.MasterGain, ConfigSettings.RequestRate);

                EqualizerItem targetItem = new EqualizerItem();
                targetItem.AddPoint( 30, li.EQPre[0]);
                targetItem.AddPoint( 60, li.EQPre[1]);
                targetItem.AddPoint( 125, li.EQPre[2]);
                targetItem.AddPoint( 250, li.EQPre[3]);
                targetItem.AddPoint( 500, li.EQPre[4]);
                targetItem.AddPoint( 1000, li.EQPre[5]);
                targetItem.AddPoint( 2000, li.EQPre[6]);
                targetItem.AddPoint( 4000, li.EQPre[7]);
                targetItem.AddPoint( 8000, li.EQPre[8]);
                targetItem.AddPoint( 16000, li.EQPre[9]);

                ep.PostScale = ConfigSettings.MasterGain / 2;
                ep.TargetEnvelope = SpliceEngineWrapper.CreateEnvelope(sourceItem.GetFrequencies(), targetItem.GetGains(), ConfigSettings.MasterGain, ConfigSettings.RequestRate);

                SpectralDrawItem.Shared.Reset();
                SpectralDrawItem.Shared.DrawMode = item.SpectralDrawMode;

                foreach(SpectralPoint curPoint in item.SpectralPoints )
                {
                    SpectralDrawItem.Shared.Points.Add( curPoint );
                }

                SpectralDrawItem.Shared.Fix();

                ep.SpectralPointsList = SpectralDrawItem.Shared.PointList;
                ep.SpectralPointsCount = SpectralDrawItem.Shared.PointList.Length;
            }

            return ep;
        }

        /// <summary>
        /// Returns null when there is no effect list. Every effect it returns has On set to true.
        /// </summary>
        private List<PostEffect> ApplyPostEffects( PresetItem item )
        {
            List<PostEffect> effects = null;

            LearningItem li = LearningCache.Instance.GetByAlias( item );

            // Post effects are turned on in place on the preset's own list, or on a list of the
            // copies that the learning item hands out, and that list is returned.
            if( li == null )
            {
                effects = item.Effects;

                if( effects != null )
                {
                    foreach( PostEffect curEffect in effects)
                    {
                        curEffect.On = true;
                    }
                }
            }
            else
            {
                if( li.PostEffects != null )
                {
                    effects = new List<PostEffect>( li.PostEffects );

                    foreach(PostEffect curEffect in effects)
                    {
                        curEffect.On = true;
                    }
                }
            }
            return effects;
        }

        /// <summary>
        /// Extracts each translation clip's bytes from the preset file, skipping null or empty
        /// results, while a FileLoadDiag shows progress.
        /// </summary>
        private ArrayList LoadClips( PresetItem item )
        {
            ArrayList clipNameList = new ArrayList();

            FileLoadDiag flDiag = new FileLoadDiag();
            flDiag.FullFileName = LoadedVoiceCache.Instance.GetPicture(item);
            bool bFile = ( item.TranslationPreset );

            if( bFile == true )
            {
                flDiag.Show();
                flDiag.Update();
            }

            if(item.TranslationPreset)
            {
                int index = 0;

                foreach( string currentFile in item.TranslationClips )
                {
                    if( bFile == true )
                    {
                        // The counter shows the number of clips finished before the current one,
                        // starting at 0.
                        flDiag.FullFileName = String.Format( QS_APP_STRINGS_NEW.LOADING_CLIPS, index, item.TranslationClips.Count );
                        flDiag.Update();
                    }
                    index++;
                    byte[] data = SpliceEngineWrapper.ExtractClipData(item.PresetFile, currentFile);
                    if( data != null  && data.Length > 0 )
                        clipNameList.Add( data );
                }
            }
            flDiag.Close();
            return clipNameList;
        }

        /// <summary>
        /// Sends VST parameters to m_vstPlugin: learned VSTInfo first, otherwise the preset's
        /// VSTInfo inner XML, wrapped in a PLUGININFO element. Empty or missing info sends null.
        /// </summary>
        private void BuildVST( PresetItem item )
        {
            if( this.m_vstPlugin != null)
            {
                string sInnerInfo = null;

                LearningItem li = LearningCache.Instance.GetByAlias( item );

                if( li != null )
                {
                    sInnerInfo = li.VSTInfo;
                }
                else if ( item.VSTInfo != null )
                {
                    sInnerInfo = item.VSTInfo.InnerXml;
                }

                if(!string.IsNullOrEmpty( sInnerInfo ) )
                {
                    XmlDocument xdParms = new XmlDocument();
                    xdParms.LoadXml("<PLUGININFO/>");

                    XmlNode innerRoot = xdParms.DocumentElement;

                    innerRoot.InnerXml = sInnerInfo;

                    PluginManager.SendParameterXml(m_vstPlugin, innerRoot);
                }
                else
                {
                    PluginManager.SendParameterXml(m_vstPlugin, null);
                }
            }

        }

        #region Playlist Methods

        /// <summary>
        /// Stores the plugin name and app info and marks the context active when gAlias matches. It
        /// returns false in every case.
        /// </summary>
        public bool SetPlaylistVST(Guid gAlias, IntPtr appInfo, string strPlugName)
        {
            bool bResult = false;
            if (this.m_playlistAliasID == gAlias)
            {
                this.m_vstContext.PlugName = strPlugName;
                this.m_vstContext.Active = true;
                this.m_vstContext.AppInfo = appInfo;
            }
            return bResult;
        }

        /// <summary>
        /// Ignores gAlias and always deactivates the context and clears its plugin name.
        /// </summary>
        public bool DisablePlaylistVST(Guid gAlias, string strPlugName)
        {
            bool bResult = false;
            this.m_vstContext.Active = false;
            this.m_vstContext.PlugName = string.Empty;
            return bResult;
        }

        /// <summary>
        /// Copies gates and durations into a new holder and stores it under nIndex when gAlias
        /// matches; the lists passed by ref are not changed here.
        /// </summary>
        public bool SetPlaylistFrequency(Guid gAlias, int nStart, int nEnd, int nIndex, int nFreq, bool bVoice, ref List<int> gates, ref List<int> durations)
        {
            bool bResult = false;
            if (this.m_playlistAliasID == gAlias)
            {
                SpectralFreqHolder fHolder = new SpectralFreqHolder();

                fHolder.Start = nStart;

                fHolder.End = nEnd;

                fHolder.Index = nIndex;
                fHolder.Freq = nFreq;


                fHolder.Voice = bVoice;

                fHolder.Gates.AddRange(gates);

                fHolder.Durations.AddRange(durations);

                // Entries are keyed by index. Dictionary.Add throws ArgumentException when
                // that index is already present, so clear with ClearPlaylistLiveMorphs first.
                this.m_vstContext.LiveMorphs.Add( nIndex, fHolder );
            }
            return bResult;
        }

        /// <summary>
        /// Removes all bands for the matching alias, so SetPlaylistFrequency can add the same
        /// indexes again.
        /// </summary>
        public void ClearPlaylistLiveMorphs(Guid gAlias)
        {
            if( this.m_playlistAliasID == gAlias )
            {
                this.m_vstContext.LiveMorphs.Clear();
            }
        }

        /// <summary>
        /// Changes only an existing index; unknown indexes are ignored, as in the source and target
        /// setters below.
        /// </summary>
        public void SetLiveMorph(Guid gAlias, int nIndex, bool bOn)
        {
            if( this.m_playlistAliasID == gAlias )
            {
                if( this.m_vstContext.LiveMorphs.ContainsKey( nIndex))
                {
                    this.m_vstContext.LiveMorphs[nIndex].Voice = bOn;
                }
            }
        }

        public void SetLiveMorphSource(Guid gAlias, int nIndex, float fSource)
        {
            if (this.m_playlistAliasID == gAlias)
            {
                if (this.m_vstContext.LiveMorphs.ContainsKey(nIndex))
                {
                    this.m_vstContext.LiveMorphs[nIndex].SourceStrength = fSource;
                }
            }
        }

        public void SetLiveMorphTarget(Guid gAlias, int nIndex, float fTarget)
        {
            if (this.m_playlistAliasID == gAlias)
            {
                if (this.m_vstContext.LiveMorphs.ContainsKey(nIndex))
                {
                    this.m_vstContext.LiveMorphs[nIndex].TargetStrength = fTarget;
                }
            }
        }

        /// <summary>
        /// These setters only store values in m_vstContext. The values reach the graph when
        /// ApplyEffects next runs for a render entry.
        /// </summary>
        public void SetPlaylistPlayVoice(Guid gAlias, bool bOn)
        {
            if (this.m_playlistAliasID == gAlias)
            {
                this.m_vstContext.PlayVoice = bOn;
            }
        }

        public void SetPlaylistPitch(Guid gAlias, float fPitch)
        {
            if (this.m_playlistAliasID == gAlias)
            {
                this.m_vstContext.Pitch = fPitch;
            }
        }

        public void SetPlaylistEffect(Guid gAlias, float fEffect)
        {
            if (this.m_playlistAliasID == gAlias)
            {
                this.m_vstContext.Effect = fEffect;
            }
        }

        #endregion Playlist Methods
    }
}
