/*
 * Keeps the folder groups for the Voice, Sound and Background folder types in one shared instance,
 * and stores them as XML in a per-user application data folder. The instance starts with one
 * default group per type. Load replaces those groups from the file. If reading fails, Load falls
 * back to the defaults and then to a copy kept under another extension. Save writes the groups
 * back. Callers reach a group by FolderType and set the minimized flag of folders, which are
 * matched by product ID or, when the ID is -1, by name.
 */
using A;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ZalriDor.VoiceMorph.Folders
{
    public class FolderRepository
    {
        /// <summary>
        /// GetGroup indexes this list by the FolderType value, so the order set by ResetDefaults or
        /// by the loaded file decides which group each type returns.
        /// </summary>
        private List<FolderGroup> folderGroups;
        private static FolderRepository instance;

        /// <summary>
        /// Creates the single instance once, before Instance is first read, so every caller shares
        /// the same group list.
        /// </summary>
        static FolderRepository()
        {
            instance = new FolderRepository();
        }

        private FolderRepository()
        {
            folderGroups = new List<FolderGroup>();
            // Seeding the defaults here means the instance holds three groups even if Load is
            // never called.
            ResetDefaults();
        }

        public static FolderRepository Instance
        {
            get
            {
                return instance;
            }
        }

        private void ResetDefaults()
        {
            folderGroups.Clear();
            folderGroups.Add(new FolderGroup(FolderType.Voice));
            folderGroups.Add(new FolderGroup(FolderType.Sound));
            folderGroups.Add(new FolderGroup(FolderType.Background));
        }

        public void Load()
        {
            Load(GetFolderFilePath());
        }

        public void Load(string path)
        {
            // Resetting first means a missing file leaves the default groups in place. The list is
            // cleared only once the file exists, and a parse failure restores the defaults in the
            // catch below.
            ResetDefaults();
            try
            {
                if (File.Exists(path))
                {
                    folderGroups.Clear();
                    XDocument xDocument = XDocument.Load(path);
                    // The groups are read from the first child of the root, which matches the
                    // wrapper element Save writes around the serialized array.
                    using (XmlReader reader = xDocument.Root.FirstNode.CreateReader())
                    {
                        Type[] types = new Type[]
                        {
                            typeof(Folder[]),
                            typeof(FolderItem[])
                        };
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(FolderGroup[]));
                        FolderGroup[] collection = (FolderGroup[])xmlSerializer.Deserialize(reader);
                        folderGroups.AddRange(collection);
                    }
                    // After a file whose extension differs from KD.UN(18560) is read, a copy is
                    // written beside it with extension KD.UN(18569), overwriting any earlier copy.
                    // Copy errors are ignored so they never undo the load.
                    if (Path.GetExtension(path) != KD.UN(18560))
                    {
                        try
                        {
                            File.Copy(path, Path.ChangeExtension(path, KD.UN(18569)), true);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                // Any read or parse error discards partly loaded groups and retries from the copy
                // with extension KD.UN(18569) when that copy exists. If the copy is absent or also
                // fails, the defaults remain.
                ResetDefaults();
                if (Path.GetExtension(path) != KD.UN(18560))
                {
                    string text = Path.ChangeExtension(path, KD.UN(18569));
                    if (File.Exists(text))
                    {
                        Load(text);
                    }
                }
            }
        }

        public void Save()
        {
            string text = GetFolderFilePath();
            try
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(text))
                {
                    xmlWriter.WriteStartDocument();
                    // The array is wrapped in one element named by KD.UN(66573). That element
                    // becomes the root whose first node Load reads back.
                    xmlWriter.WriteStartElement(KD.UN(66573));
                    Type[] types = new Type[]
                    {
                        typeof(Folder[]),
                        typeof(FolderItem[])
                    };
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(FolderGroup[]), types);
                    xmlSerializer.Serialize(xmlWriter, folderGroups.ToArray());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
            }
            catch (Exception exception)
            {
                // The error is not rethrown. The file path is formatted into the message, the
                // original exception becomes the inner exception, and a dialog without a close
                // button shows it.
                Exception exception2 = new Exception(string.Concat(string.Format(global::MorphVOXPro.MyResources.SAVE_PREF_PROBLEM, text), global::MorphVOXPro.MyResources.SAVE_PREF_LOCKED), exception);
                new ExceptionDialog(exception2)
                {
                    HideCloseButton = true
                }.ShowDialog();
            }
        }

        /// <summary>
        /// Only the main file is removed, and the in-memory groups stay as they are. Errors such as
        /// a locked file are swallowed.
        /// </summary>
        public void Delete()
        {
            string text = GetFolderFilePath();
            try
            {
                if (File.Exists(text))
                {
                    File.Delete(text);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds ApplicationData, then CompanyName, then ProductName, then the subfolder from
        /// KD.UN(66596), creating each missing level. As a result, every path lookup may create
        /// directories.
        /// </summary>
        private string GetFolderDirectory()
        {
            string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), System.Windows.Forms.Application.CompanyName);
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }
            string text2 = Path.Combine(text, System.Windows.Forms.Application.ProductName);
            if (!Directory.Exists(text2))
            {
                Directory.CreateDirectory(text2);
            }
            string text3 = Path.Combine(text2, KD.UN(66596));
            if (!Directory.Exists(text3))
            {
                Directory.CreateDirectory(text3);
            }
            return text3;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the type's value is not a valid index, for
        /// example when a loaded file held fewer groups.
        /// </summary>
        public FolderGroup GetGroup(FolderType type)
        {
            return folderGroups[(int)type];
        }

        private string GetFolderFilePath()
        {
            return Path.Combine(GetFolderDirectory(), KD.UN(66611));
        }

        /// <summary>
        /// Uses the same directory as the main file, with the file name from KD.UN(66640).
        /// </summary>
        private string GetSecondaryFilePath()
        {
            return Path.Combine(GetFolderDirectory(), KD.UN(66640));
        }

        /// <summary>
        /// Reads an ID and name from the three known item types. Any other item leaves num at -1
        /// and text empty, so the check below skips all changes.
        /// </summary>
        public void SetMinimized(object item, bool minimized)
        {
            int num = -1;
            string text = string.Empty;
            if (item is SoundEffectPack)
            {
                SoundEffectPack fT = item as SoundEffectPack;
                num = (item as SoundEffectPack).PackId;
                text = fT.Name;
            }
            else if (item is LicensingProduct)
            {
                LicensingProduct yJ = item as LicensingProduct;
                num = (item as LicensingProduct).ProductID;
                text = yJ.Name;
            }
            else if (item is BackgroundCategory)
            {
                BackgroundCategory mI = item as BackgroundCategory;
                num = (item as BackgroundCategory).ID;
                text = mI.Name;
            }
            if (-1 != num || 0 < text.Length)
            {
                // Only the first matching folder in each group is changed. For example, a
                // BackgroundCategory with ID 7 sets the first folder with ProductID 7 in every
                // group. An item whose ID is -1 instead needs a folder with ProductID -1 and the
                // same Name.
                foreach (FolderGroup folderGroup in folderGroups)
                {
                    foreach (Folder folder in folderGroup.FolderList)
                    {
                        if (folder.ProductID == num)
                        {
                            if (-1 == folder.ProductID)
                            {
                                if (!(folder.Name == text))
                                {
                                    continue;
                                }
                                folder.Minimized = minimized;
                                break;
                            }
                            else
                            {
                                folder.Minimized = minimized;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first group of the given type is updated. Folders with no entry in either list
        /// keep their current flag.
        /// </summary>
        private void ApplyMinimizedStates(FolderType type, List<KeyValuePair<int, bool>> productStates, List<KeyValuePair<string, bool>> nameStates)
        {
            // ToDictionary throws ArgumentException if a key repeats in either list.
            Dictionary<int, bool> productIDState = productStates.ToDictionary(x => x.Key, x => x.Value);
            Dictionary<string, bool> companionState = nameStates.ToDictionary(x => x.Key, x => x.Value);
            foreach (FolderGroup folderGroup in folderGroups)
            {
                if (folderGroup.Type == type)
                {
                    foreach (Folder folder in folderGroup.FolderList)
                    {
                        // Folders with ProductID -1 are looked up by name, and all others by ID.
                        if (-1 == folder.ProductID)
                        {
                            if (companionState.ContainsKey(folder.Name))
                            {
                                folder.Minimized = companionState[folder.Name];
                            }
                        }
                        else if (productIDState.ContainsKey(folder.ProductID))
                        {
                            folder.Minimized = productIDState[folder.ProductID];
                        }
                    }
                    break;
                }
            }
        }
    }
}
