/*
 * Keeps one shared, process-wide list of folder groups that starts with three defaults, can be
 * replaced from an XML preferences file under the user's application-data folder, and can be
 * written back there or deleted. Initialize reads the file, keeps a copy beside it under
 * Constants.EXT_ENCRYPTED, and falls back to that copy when the main file cannot be parsed.
 * GetFolderGroup indexes the list by FolderType value, so it depends on the groups sitting in enum
 * order. Save writes the same layout Initialize reads: one root element wrapping the serialized
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Windows.Forms;
using SBUtility;
using System.IO;
using ZalriDor.VoiceMorph.Folders;
using MRG;
namespace VoiceOSLib
{
    public class AutoUpdaterReader
    {
        /// <summary>
        /// Ordered list of groups; GetFolderGroup looks entries up by position, so list order must
        /// match the FolderType values.
        /// </summary>
        private List<FolderGroup> m_folders;
        private static AutoUpdaterReader m_instance;

        /// <summary>
        /// The single instance is built here, so its defaults exist before any caller touches
        /// Instance; loading from disk waits for an explicit Initialize call.
        /// </summary>
        static AutoUpdaterReader()
        {
            m_instance = new AutoUpdaterReader();
        }

        private AutoUpdaterReader()
        {
            m_folders = new List<FolderGroup>();
            Create();
        }

		public static AutoUpdaterReader Instance
		{
			get { return m_instance; }
		}

        /// <summary>
        /// Restores the three default groups in the order Voice, Sound, Background, which is the
        /// order GetFolderGroup assumes.
        /// </summary>
        private void Create()
        { 
            m_folders.Clear();
            m_folders.Add(new FolderGroup(FolderType.Voice));
            m_folders.Add(new FolderGroup(FolderType.Sound));
            m_folders.Add(new FolderGroup(FolderType.Background));
        }

        public void Initialize()
        {
            Initialize(GetLocation());
        }

        public void Initialize(string filename)
        {
            // Resetting to defaults first means a missing file leaves the default groups in place.
            Create();

            try
            {
                if (true == File.Exists(filename))
                {
                    m_folders.Clear();
                    // The groups are read from the root element's first child, which is the
                    // element Save writes inside its own root.
                    using (XmlReader xr = XDocument.Load(filename).Root.FirstNode.CreateReader())
                    {
                        Type[] arrayTypes = new Type[] { typeof(Folder[]), typeof(FolderItem[]) };
                        XmlSerializer ser = new XmlSerializer(typeof(FolderGroup[]));
                        FolderGroup[] folders = (FolderGroup[])ser.Deserialize(xr);

                        m_folders.AddRange(folders);
                    }

                    // After a good load, a copy of the file is kept under the
                    // Constants.EXT_ENCRYPTED extension for the fallback below; a failed copy is
                    // ignored and does not undo the load.
                    if (Path.GetExtension(filename) != Constants.EXT_ENCRYPTED)
                    {
                        try
                        {
                            File.Copy(filename, Path.ChangeExtension(filename, Constants.EXT_ENCRYPTED), true);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                // Any read or parse failure lands here, and the defaults are restored because the
                // list may already have been cleared. The retry with the copy happens only when
                // the failed file was not the copy itself, so it recurses at most once.
                Create();
                if (Path.GetExtension(filename) != Constants.EXT_ENCRYPTED)
                {
                    string source = Path.ChangeExtension(filename, Constants.EXT_ENCRYPTED);
                    if (File.Exists(source))
                    {
                        Initialize(source);
                    }
                }
            }
        }

        public void Save()
        {
			string filename = GetLocation();
            try
            {
                using (XmlWriter xw = XmlWriter.Create(filename))
                {
                    xw.WriteStartDocument();
                    xw.WriteStartElement(MRG.Constants.MORPH_XML);
                    Type[] arrayTypes = new Type[] { typeof(Folder[]), typeof(FolderItem[]) };
                    XmlSerializer ser = new XmlSerializer(typeof(FolderGroup[]), arrayTypes);
                    ser.Serialize(xw, m_folders.ToArray());
                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                }
            }
            catch(Exception ex)
            {
                // A failed write, for instance to a locked file, is reported in an error dialog
                // marked fatal rather than thrown to the caller.
                ErrorDialog ed = new ErrorDialog(new Exception(string.Format(ZalriDor.VoiceMorph.Language.Strings.SAVE_PREF_PROBLEM, filename) + ZalriDor.VoiceMorph.Language.Strings.SAVE_PREF_LOCKED, ex)) { WasFatal = true };
                ed.ShowDialog();
            }
        }

        /// <summary>
        /// Removes the preferences file and swallows any error; the groups in memory are left
        /// unchanged.
        /// </summary>
        public void Delete()
        {
            string filename = GetLocation();
            try
            {
                if (true == File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
            catch
            {             
            }
        }

        /// <summary>
        /// Builds ApplicationData\CompanyName\ProductName\PREFERENCES_SUBDIR and creates each
        /// missing level, so Save can create its file without checking folders.
        /// </summary>
        private string GetAppDataLocation()
        {
            String tempFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.CompanyName);

            if (false == Directory.Exists(tempFilePath))
            {
                Directory.CreateDirectory(tempFilePath);
            }

            String tempFilePath4 = Path.Combine(tempFilePath, Application.ProductName);

            if (false == Directory.Exists(tempFilePath4))
            {
                DirectoryInfo tempDirectoryInfo = Directory.CreateDirectory(tempFilePath4);
            }


            String tempFilePath2 = Path.Combine(tempFilePath4, Constants.PREFERENCES_SUBDIR);

            if (false == Directory.Exists(tempFilePath2))
            {
                Directory.CreateDirectory(tempFilePath2);
            }

            return tempFilePath2;
        }

        /// <summary>
        /// Casts the enum value to a list index and returns whichever group sits there; a loaded
        /// file with fewer groups than that value throws ArgumentOutOfRangeException.
        /// </summary>
        public FolderGroup GetFolderGroup(FolderType type)
        {
            return m_folders[(int)type];
        }

        private string GetLocation()
        {
            return Path.Combine(this.GetAppDataLocation(), Constants.FOLDER_PREF);
        }
    }
}
