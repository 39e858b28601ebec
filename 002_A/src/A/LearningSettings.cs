/*
 * Keeps the program's learning profiles in one process-wide instance, created by the static
 * constructor, as an in-memory array persisted as a serialized LearningProfile[] XML file under
 * the per-user app data folder. Load replaces the array from that file and may set the current
 * voice profile, while Save writes the whole array back; the Profiles setter alone changes nothing
 * on disk. Lookups match profiles by Title, mostly the current AppPreferences.VoiceProfile, and
 * learned items by PresetID. ImportProfile and ExportProfile move one profile and its data file
 * through a zip archive, and MigrateOldProfiles copies older files from a common folder. Load,
 * Save and migration swallow their exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ZalriDor.VoiceMorph;

namespace A
{
    /// <summary>
    /// Singleton class to read and write the user's learning settings.
    /// </summary>
    public class LearningSettings
    {
        /// <summary>
        /// Starts as an empty array; the Profiles setter can replace it with any array, including
        /// null, which GetProfile and GetLearningItem check for.
        /// </summary>
        private LearningProfile [] _learningProfiles;
        private MainForm _eng;
        private bool _bDetectionSalvage = false;
        private bool isProfileImportBusy = false;
        private static LearningSettings _instance;
        /// <summary>
        /// The static constructor runs once, before the first access to the type, so Instance is
        /// never null.
        /// </summary>
        static LearningSettings()
        {
            _instance = new LearningSettings();
        }

        private LearningSettings()
        {
            _learningProfiles = new LearningProfile[0];
            _bDetectionSalvage = false;
        }

        /// <summary>
        /// Setting replaces the array reference without saving; callers such as the learning dialog
        /// call Save afterwards.
        /// </summary>
        public LearningProfile[] Profiles
        {
            get
            {
                return _learningProfiles;
            }
            set
            {
                _learningProfiles = value;
            }
        }

        public MainForm Engine
        {
            get
            {
                return _eng;
            }
            set
            {
                _eng = value;
            }
        }

        public bool DetectionSalvage
        {
            get
            {
                return _bDetectionSalvage;
            }
            set
            {
                _bDetectionSalvage = value;
            }
        }

        public bool IsProfileImportBusy
        {
            get
            {
                return isProfileImportBusy;
            }
            set
            {
                isProfileImportBusy = value;
            }
        }

        public static LearningSettings Instance { get { return _instance; } }

        /// <summary>
        /// Linear scan with case-sensitive string equality and no early exit, so when several
        /// profiles share a title the last one in the array is returned; no match or a null array
        /// gives null.
        /// </summary>
        public LearningProfile GetProfile(string title)
        {
            LearningProfile lp = null;
            if(_learningProfiles != null)
            {
                foreach(LearningProfile _lp in _learningProfiles)
                {
                    if(_lp.Title == title)
                    {
                        lp = _lp;
                    }
                }
            }
            return lp;
        }

        /// <summary>
        /// False when no profile has the title; otherwise true at the first learned item whose
        /// PresetID equals id.
        /// </summary>
        public bool HasLearnedPreset(string title, Guid id)
        {
            bool result = false;
            LearningProfile _lp = GetProfile(title);
            if (_lp != null)
            {
                foreach (LearningItem _li in _lp.LearnedItems)
                {
                    if (id == _li.PresetID)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Builds the path by string concatenation of the user's roaming ApplicationData folder,
        /// the application's company and product names and fixed pieces. It creates the directory
        /// when it is missing, so every caller, including GetSettingsFilePath, gets a folder that
        /// exists.
        /// </summary>
        public string GetAppDataFolder()
        {
            // App data user application is VERY useful!
            string strCompanyDir = String.Concat(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SJ.MY(7358), Application.CompanyName, SJ.MY(7358), Application.ProductName);
            string path = String.Concat(strCompanyDir, SJ.MY(21854));
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public string GetCommonDataFolder()
        {
            // Unlike GetAppDataFolder, this nests three fixed names under the common program files
            // folder with Path.Combine and creates nothing.
            return System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), SJ.MY(5122)), SJ.MY(5149)), SJ.MY(6643));
        }

        public string GetSettingsFilePath()
        {
            // The file name is appended by plain concatenation rather than Path.Combine, and the
            // folder is created as a side effect of GetAppDataFolder.
            return GetAppDataFolder() + SJ.MY(21873);
        }

        public bool HasCurrentProfile()
        {
            bool result = false;
            LearningProfile _lp = this.GetProfile(AppPreferences.Instance.VoiceProfile);
            if (_lp != null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns the stored item for this preset in the current voice profile, marking the stored
        /// object itself as non-default. When there is none, it builds a detached item from the
        /// preset's own settings; that item keeps DefaultMode true from the LearningItem
        /// constructor and is added to no profile.
        /// </summary>
        public LearningItem GetLearningItem(PresetItem preset)
        {
            LearningItem learningItem = null;
            if (_learningProfiles != null)
            {
                if (_learningProfiles.Length > 0)
                {
                    LearningProfile _lp = this.GetProfile(AppPreferences.Instance.VoiceProfile);
                    if (_lp != null)
                    {
                        foreach (LearningItem _li in _lp.LearnedItems)
                        {
                            if (_li.PresetID == preset.PresetID)
                            {
                                learningItem = _li;
                                learningItem.DefaultMode = false;
                                break;
                            }
                        }
                    }
                }
            }
            if (learningItem == null)
            {
                // create a new LearningItem and assign settings in the preset
                // to the learning settings
                learningItem = new LearningItem();
                learningItem.Pitch = preset.PitchShift;
                learningItem.TimbreShift = preset.Timbre;
                learningItem.TimbreStrength = preset.TimbreStrength;
                // EQ bands map in order of frequency, 30 Hz to index 0 through 16 kHz to index 9,
                // filling all ten entries; EQPre follows the same order.
                learningItem.EQ[0] = preset.EQ.EQBand30;
                learningItem.EQ[1] = preset.EQ.EQBand60;
                learningItem.EQ[2] = preset.EQ.EQBand125;
                learningItem.EQ[3] = preset.EQ.EQBand250;
                learningItem.EQ[4] = preset.EQ.EQBand500;
                learningItem.EQ[5] = preset.EQ.EQBand1000;
                learningItem.EQ[6] = preset.EQ.EQBand2000;
                learningItem.EQ[7] = preset.EQ.EQBand4000;
                learningItem.EQ[8] = preset.EQ.EQBand8000;
                learningItem.EQ[9] = preset.EQ.EQBand16000;
                learningItem.EQPre[0] = preset.EQPre.EQBand30;
                learningItem.EQPre[1] = preset.EQPre.EQBand60;
                learningItem.EQPre[2] = preset.EQPre.EQBand125;
                learningItem.EQPre[3] = preset.EQPre.EQBand250;
                learningItem.EQPre[4] = preset.EQPre.EQBand500;
                learningItem.EQPre[5] = preset.EQPre.EQBand1000;
                learningItem.EQPre[6] = preset.EQPre.EQBand2000;
                learningItem.EQPre[7] = preset.EQPre.EQBand4000;
                learningItem.EQPre[8] = preset.EQPre.EQBand8000;
                learningItem.EQPre[9] = preset.EQPre.EQBand16000;
                // Each preset effect is copied through AddEffect into the item's own effect list;
                // a null effect list leaves it empty.
                learningItem.ClearEffects();
                if(preset.Effects != null)
                    foreach (ZalriDor.MorphGlue.PostEffect _pe in preset.Effects)
                    {
                        learningItem.AddEffect(_pe);
                    }
                learningItem.SpectralPoints.Clear();
                foreach(ZalriDor.VoiceMorph.PostFX.SpectralPoint _sp in preset.SpectralPoints)
                {
                    learningItem.SpectralPoints.Add(_sp);
                }
                learningItem.SpectralDrawMode = preset.SpectralDrawMode;
                // The VST state is kept as the node's inner XML string; without VST data the field
                // stays null.
                if (preset.VSTInfo != null)
                    learningItem.VSTInfo = preset.VSTInfo.InnerXml;
            }
            return learningItem;
        }


        /// <summary>
        /// Reads the settings file into the profile array. A missing file or folder, or any other
        /// exception, is swallowed; if deserialization itself fails, the array keeps its earlier
        /// contents, which are empty before the first successful load.
        /// </summary>
        public void Load()
        {
            System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(LearningProfile[]));
            FileStream fs = null;
            XmlReader reader = null;
            try
            {
                fs = new FileStream(this.GetSettingsFilePath(), FileMode.Open);
                // DTD processing is prohibited, so a settings file carrying a DTD throws and is
                // treated like any failed load.
                reader = new XmlTextReader(fs) { DtdProcessing = DtdProcessing.Prohibit };
                _learningProfiles = (LearningProfile[])deserializer.Deserialize(reader);
                reader.Close();
                fs.Close();
                // For each profile, one specific title is renamed and made the current voice
                // profile, and an empty current voice profile takes that profile's title. For
                // example, with "" and profiles [X, Y] it becomes X, since Y then finds it
                // non-empty.
                foreach (LearningProfile _lp in _learningProfiles)
                {
                    if(_lp.Title == SJ.MY(21900))
                    {
                        _lp.Title = SJ.MY(21923);
                        AppPreferences.Instance.VoiceProfile = _lp.Title;
                    }
                    if (AppPreferences.Instance.VoiceProfile == string.Empty)
                    {
                        AppPreferences.Instance.VoiceProfile = _lp.Title;
                    }
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (System.IO.DirectoryNotFoundException)
            {
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception )
            {
            }
            finally
            {
                if (reader != null) { reader.Close(); reader = null; }
                if (fs != null) { fs.Close(); fs = null; }
            }
        }

        /// <summary>
        /// Overwrites the settings file with the whole in-memory array; StreamWriter creates or
        /// truncates it. Any exception, such as a locked file, is swallowed, so a failed save is
        /// silent.
        /// </summary>
        public void Save()
        {
            string path = this.GetSettingsFilePath();
            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LearningProfile[]));
                TextWriter w = new StreamWriter(path);
                serializer.Serialize(w, _learningProfiles);
                w.Flush();
                w.Close();
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Reads the first profile XML entry from the archive. A UniqueID not yet stored appends
        /// the profile, and a stored UniqueID whose profile is not Equal to the imported one is
        /// replaced by it. An equal profile, no entry or a failed parse returns null and changes
        /// nothing; only a returned profile then gets its data file extracted.
        /// </summary>
        public LearningProfile ImportProfile(string file)
        {
            LearningProfile tmpProfile = null;            
            WPY unzip = MorphTools.OpenZip(file);
            string[] files = unzip.GetFileNames(SJ.MY(21938));
            if (files.Length > 0) 
            {
                string path = files[0];
                MemoryStream data = unzip.GetStream(path);
                if (data != null)
                {
                    System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(LearningProfile));
                    XmlReader reader = null;
                    try
                    {                        
                        reader = new XmlTextReader(data) { DtdProcessing = DtdProcessing.Prohibit };
                        LearningProfile _tmpProfile = null;
                        _tmpProfile = (LearningProfile)deserializer.Deserialize(reader);
                        reader.Close(); reader = null;
                        data.Close(); data = null;
                        bool bFound = false;
                        LearningProfile _lp = null;
                        // Check to see if we're importing a profile we already have
                        foreach (LearningProfile lp in _learningProfiles)
                        {
                            // Profiles are matched by UniqueID, ignoring case. A null ID throws and
                            // is swallowed, giving null.
                            if (lp.UniqueID.ToLower() == _tmpProfile.UniqueID.ToLower())
                            {
                                _lp = lp;
                                bFound = true;
                                break;
                            }
                        }
                        // Not found: the imported profile is appended at the end and saved at
                        // once, before its data file is extracted.
                        if (!bFound)
                        {
                            List<LearningProfile> tmpProfileList = new List<LearningProfile>();
                            foreach (LearningProfile lp in _learningProfiles)
                            {
                                tmpProfileList.Add(lp);
                            }
                            tmpProfileList.Add(_tmpProfile);
                            _learningProfiles = tmpProfileList.ToArray();
                            Save();
                            tmpProfile = _tmpProfile;
                        }
                        else if (_lp != null)
                        {
                            if (!_tmpProfile.Equals(_lp))
                            {
                                // Every stored profile whose UniqueID exactly equals the matched
                                // one's is dropped and the imported profile goes to the end, so
                                // its position in the array changes.
                                List<LearningProfile> tmpProfileList = new List<LearningProfile>();
                                foreach (LearningProfile lp in _learningProfiles)
                                {
                                    if (lp.UniqueID != _lp.UniqueID)
                                        tmpProfileList.Add(lp);
                                }
                                tmpProfileList.Add(_tmpProfile);
                                _learningProfiles = tmpProfileList.ToArray();
                                Save();
                                tmpProfile = _tmpProfile;
                            }
                        }
                    }
                    catch (FileNotFoundException)
                    {
                    }
                    catch (System.IO.DirectoryNotFoundException)
                    {
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                    }
                    catch (System.Exception )
                    {
                    }
                    finally
                    {
                        if (reader != null) { reader.Close(); reader = null; }
                        if (data != null) { data.Close(); data = null; }
                    }
                }
            }
            // Runs only for a newly added or replacing profile; the second entry pattern selects
            // the data file, and only the first match is used.
            if (tmpProfile != null)
            {
                // now do the file!
                string [] files2 = unzip.GetFileNames(SJ.MY(21945));
                if (files2.Length != 0)
                {
                    string path = files2[0];
                    MemoryStream data = unzip.GetStream(path);
                    // Written into the app data folder under the entry's own file name,
                    // overwriting any existing file with that name; the profile points at it.
                    tmpProfile.FilePath = Path.Combine(this.GetAppDataFolder(), Path.GetFileName(path));
                    FileStream fs = new FileStream(tmpProfile.FilePath, FileMode.Create, FileAccess.Write);
                    byte [] buf = new byte[data.Length];
                    data.Read(buf, 0, (int)data.Length);
                    fs.Write(buf, 0, buf.Length);
                    fs.Close();
                    data.Close();
                    // Saved a second time because FilePath changed after the earlier Save.
                    Save();
                }
            }
            return tmpProfile;
        }

        /// <summary>
        /// Serializes the profile to a temporary file, then builds an archive at the target name
        /// plus a suffix holding that XML and the file at profile.FilePath, and writes it. It then
        /// deletes the temporary file, copies the archive over the target, replacing any existing
        /// file, and deletes the intermediate. Both entries are added whatever includeFile is; the
        /// flag only chooses between writing the archive's bytes through MorphTools.WriteWavFile
        /// and zip.Save.
        /// </summary>
        public void ExportProfile(string file, LearningProfile profile, bool includeFile)
        {
            string tempFile = Path.GetTempFileName();
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LearningProfile));
            TextWriter w = new StreamWriter(tempFile);
            serializer.Serialize(w, profile);
            w.Flush();
            w.Close();
            
            string filePath = profile.FilePath;

            string sbzPath = file + SJ.MY(21952);
            CPY zip = new CPY(sbzPath);
            HPY itemProfile = new HPY(tempFile);
            zip.Add(itemProfile);
            HPY itemFile = new HPY(filePath);
            zip.Add(itemFile);


            if(includeFile)
            {
                MemoryStream ms = zip.ToStream();
                MorphTools.WriteWavFile(sbzPath, ms.ToArray());
            }
            else
            {
                zip.Save();
            }
            // Failure to delete the temporary file is ignored; the export still completes.
            try
            {
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
            catch { }
            File.Copy(sbzPath, file, true);
            File.Delete(sbzPath);
        }


        /// <summary>
        /// Clears memory and removes the settings file; profile data files referenced by FilePath
        /// are left on disk.
        /// </summary>
        public void DeleteSettings()
        {
            _learningProfiles = new LearningProfile[0];
            string path = this.GetSettingsFilePath();            
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Moves the profile files from the old common data folder
        /// to the user's application data folder.
        /// </summary>
        public void MigrateOldProfiles()
        {
            // Migration happens only when neither new file exists in the app data folder and at
            // least one old file exists in the common folder.
            bool bMoveFiles = false;
            string sCommonDataFolder = this.GetCommonDataFolder();
            string sOldUserProfilePath = System.IO.Path.Combine(sCommonDataFolder, SJ.MY(21961));
            string sOldParticularProfilePath = System.IO.Path.Combine(sCommonDataFolder, SJ.MY(21992));
            
            string sAppDataFolder = this.GetAppDataFolder();
            string sNewUserProfilePath = System.IO.Path.Combine(sAppDataFolder, SJ.MY(22017));
            string sNewParticularProfilePath = System.IO.Path.Combine(sAppDataFolder, SJ.MY(21992));
            try
            {
                if (!System.IO.File.Exists(sNewUserProfilePath))
                {
                    if (!System.IO.File.Exists(sNewParticularProfilePath))
                    {
                        if (System.IO.File.Exists(sOldUserProfilePath) || System.IO.File.Exists(sOldParticularProfilePath))
                        {
                            bMoveFiles = true;
                        }
                    }
                }
                if (bMoveFiles)
                {
                    string sMovedUserProfilePath = System.IO.Path.Combine(sAppDataFolder, SJ.MY(22017));
                    // The old audio file is converted into the new folder with the current bit
                    // depth and sample rate. Any later failure, such as the old XML missing while
                    // the audio exists, is swallowed after the steps already done.
                    AudioTools.ConvertFile(sOldUserProfilePath, sMovedUserProfilePath,
                    AppPreferences.Instance.BitDepth, 1, AppPreferences.Instance.SampleRate);

                    System.Xml.XmlDocument xmldoc2 = new XmlDocument();
                    xmldoc2.Load(sOldParticularProfilePath);
                    // The node selected by SJ.MY(22048) is pointed at the moved audio file; if it
                    // is absent, the XML is saved unchanged under the new name.
                    System.Xml.XmlNode xmltxtnode = xmldoc2.SelectSingleNode(SJ.MY(22048));
                    if (xmltxtnode != null)
                    {
                        xmltxtnode.InnerText = sMovedUserProfilePath;
                    }

                    xmldoc2.Save(sNewParticularProfilePath);
                }
            }
            catch { }
        }
    }
}
