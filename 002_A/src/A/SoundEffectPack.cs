/*
 * Keeps sound effect packs in memory and moves them to and from archive files that carry an XML
 * manifest. SoundEffectPack holds a pack's names, description, flags and live list of effects, and
 * picks a name by the UI language. SoundEffectPackFile.Load opens an archive and finds the
 * manifest, and ParsePackXml builds a new SoundEffectPack that replaces Pack only when parsing
 * completes. Save does the reverse: it adds each effect's sound and icon entries to the archive
 * writer, builds the manifest, writes everything to a temporary path and then copies that over the
 * target. RemoveEffect uses both, loading the effect's pack and then either saving it without that
 * effect or deleting its file when no effects remain.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Security.AccessControl;

namespace A
{
    /// <summary>
    /// Plain data for one pack; PackId starts at -1 in both constructors and changes only when a
    /// caller sets it or a manifest gives a value that parses.
    /// </summary>
    public class SoundEffectPack
    {
        private string name;
        private string description;
        private int version;
        private int packId;
        private List<SoundEffect> effects;
        private string filePath;
        private bool isProtected;
        private bool isHidden;
        private bool steamInstalled;
        private int steamDLCID;
        private bool loaded;
        /// <summary>
        /// GetLocalizedName looks these up by lowercase two-letter language code, and the default
        /// comparer is case-sensitive, so a key stored as "DE" is never matched.
        /// </summary>
        private Dictionary<string, string> localizedNames;
        private Dictionary<string, string> localizedDescriptions;

        public SoundEffectPack()
        {
            this.name = string.Empty;
            this.description = string.Empty;
            this.localizedNames = new Dictionary<string, string>();
            this.localizedDescriptions = new Dictionary<string, string>();
            this.version = 0;
            this.packId = -1;
            this.effects = new List<SoundEffect>();
            this.filePath = string.Empty;
            this.isProtected = false;
            this.isHidden = false;
            this.steamInstalled = false;
            this.steamDLCID = 0;
            this.loaded = false;
        }

        /// <summary>
        /// ParsePackXml calls this with the path of the archive being loaded; that path is what
        /// GetFilePath later returns, and it is where RemoveEffect saves or deletes.
        /// </summary>
        public SoundEffectPack(string name, string description, string filePath)
        {
            this.name = name;
            this.description = description;
            this.localizedNames = new Dictionary<string, string>();
            this.localizedDescriptions = new Dictionary<string, string>();
            this.version = 0;
            this.packId = -1;
            this.effects = new List<SoundEffect>();
            this.filePath = filePath;
            this.isProtected = false;
            this.isHidden = false;
            this.steamInstalled = false;
            this.loaded = false;
        }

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

        /// <summary>
        /// Returns the field itself, not a copy: ParsePackXml fills it through this getter and Save
        /// reads it, so entries added by callers go into the next saved manifest.
        /// </summary>
        public Dictionary<string, string> LocalizedNames
        {
            get
            {
                return localizedNames;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public Dictionary<string, string> LocalizedDescriptions
        {
            get
            {
                return localizedDescriptions;
            }
        }

        public int Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        public int PackId
        {
            get
            {
                return packId;
            }
            set
            {
                packId = value;
            }
        }

        public bool IsProtected
        {
            get
            {
                return isProtected;
            }
            set
            {
                isProtected = value;
            }
        }

        public bool IsHidden
        {
            get
            {
                return isHidden;
            }
            set
            {
                isHidden = value;
            }
        }

        public bool SteamInstalled
        {
            get
            {
                return steamInstalled;
            }
            set
            {
                steamInstalled = value;
            }
        }

        public int SteamDLCID
        {
            get
            {
                return steamDLCID;
            }
            set
            {
                steamDLCID = value;
            }
        }

        public bool Loaded
        {
            get
            {
                return loaded;
            }
            set
            {
                loaded = value;
            }
        }

        /// <summary>
        /// Also the live list; ParsePackXml adds parsed effects through this getter.
        /// </summary>
        public List<SoundEffect> Effects
        {
            get
            {
                return effects;
            }
        }

        public int SortOrder { get; set; }

        public string Location { get; set; }

        public bool FavoritesAllowed { get; set; }

        public bool Enabled { get; set; }

        public string GetFilePath()
        {
            return filePath;
        }

        /// <summary>
        /// Matches by Id, not by reference, so a different SoundEffect object with the same Id
        /// removes the stored one; only the first match is removed.
        /// </summary>
        public void RemoveEffect(SoundEffect effect)
        {
            foreach (SoundEffect wr in effects)
            {
                if (wr.Id == effect.Id)
                {
                    // This changes the list under the running foreach; the break right after
                    // leaves the loop before the enumerator moves again, which would throw
                    // InvalidOperationException.
                    effects.Remove(wr);
                    break;
                }
            }
        }

        public override string ToString()
        {
            return GetLocalizedName();
        }

        /// <summary>
        /// Example: with UI culture fr-CA the key is "fr"; if LocalizedNames has "fr" its value is
        /// returned, otherwise the plain name. Regional cultures share one entry because only the
        /// language part is used.
        /// </summary>
        public string GetLocalizedName()
        {
            string result = name;
            string key = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            if (localizedNames.ContainsKey(key))
            {
                result = localizedNames[key];
            }
            return result;
        }

    }

    /// <summary>
    /// Reads and writes one pack archive. Pack is null until a Load succeeds and is replaced only
    /// by a fully parsed manifest; the version, packId, description and name fields are assigned
    /// only by Save, never by Load.
    /// </summary>
    public class SoundEffectPackFile
    {
        /// <summary>
        /// Empty means Save uses an archive opened on its own target path as the writer's source;
        /// Load sets it to the loaded path, so a later Save draws entries from that file.
        /// </summary>
        private string sourceArchivePath;
        /// <summary>
        /// Path from the most recent Load call, set even when the file is missing; ParsePackXml
        /// gives it to the new pack and to every parsed effect.
        /// </summary>
        private string loadedPath;
        private WPY archive;
        private SoundEffectPack pack;
        private int version;
        private string description;
        private string packId;
        private string name;

        public SoundEffectPackFile(WPY archive)
        {
            this.archive = archive;
            this.pack = null;
            this.version = 0;
            this.packId = string.Empty;
            this.description = string.Empty;
            this.name = string.Empty;
            this.sourceArchivePath = string.Empty;
        }

        public WPY Archive
        {
            get
            {
                return archive;
            }
            set
            {
                archive = value;
            }
        }

        public int Version
        {
            get
            {
                return version;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
        }

        public string PackId
        {
            get
            {
                return packId;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public SoundEffectPack Pack
        {
            get
            {
                return pack;
            }
        }

        public string SourceArchivePath
        {
            get
            {
                return sourceArchivePath;
            }
            set
            {
                sourceArchivePath = value;
            }
        }

        /// <summary>
        /// Reads the whole source file into memory and passes the bytes with destinationPath to
        /// WriteWavFile; FileMode.Open throws FileNotFoundException if sourcePath does not exist.
        /// </summary>
        public void ImportPack(string sourcePath, string destinationPath)
        {
            CPY writer = new CPY(destinationPath);
            MemoryStream memoryStream = new MemoryStream();
            using (FileStream fileStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read))
            {
                fileStream.CopyTo(memoryStream);
            }
            MorphTools.WriteWavFile(destinationPath, memoryStream.ToArray());
        }

        /// <summary>
        /// effects may differ from soundPack.Effects: RemoveEffect passes a filtered list. Archive
        /// entries and effect elements come from this parameter alone, while names, flags and
        /// localized texts come from soundPack.
        /// </summary>
        public void Save(SoundEffectPack soundPack, string path, ICollection effects, bool inMemory)
        {
            archive = new WPY(path);
            // These fields back the read-only properties and feed the manifest below; PackId is
            // stored as text, so the default -1 is written as "-1".
            version = soundPack.Version;
            packId = soundPack.PackId.ToString();
            description = soundPack.Description;
            name = soundPack.Name;
            // Everything is built at path plus a suffix; only at the end is the finished file
            // copied over path, so the file at path, which may be the writer's Source, stays
            // untouched while entries are read from it.
            string text = path + A.SJ.MY(21952);
            CPY writer = new CPY(text);
            // With no source path the source is an archive opened on the target path; after Load
            // it is the loaded file, which for RemoveEffect is the same file being rewritten.
            if (sourceArchivePath == string.Empty)
            {
                writer.Source = archive;
            }
            else
            {
                writer.Source = new WPY(sourceArchivePath);
            }
            {
                IEnumerator enumerator = effects.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    SoundEffect wr = (SoundEffect)enumerator.Current;
                    HPY hpy = new HPY(wr.FileName);
                    // A name that is not a path on disk, such as the bare file name a loaded
                    // manifest holds, is flagged FromSource instead.
                    if (!File.Exists(wr.FileName))
                    {
                        hpy.FromSource = true;
                    }
                    writer.Add(hpy);
                    // Icons are optional; a null Icon adds no entry here and no icon element in
                    // AppendEffectNode.
                    if (wr.Icon != null)
                    {
                        hpy = new HPY(wr.Icon);
                        if (!File.Exists(wr.Icon))
                        {
                            hpy.FromSource = true;
                        }
                        writer.Add(hpy);
                    }
                }
            }

            XmlDocument xmlDocument = new XmlDocument();
            XmlNode xmlNode = xmlDocument.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xmlDocument.AppendChild(xmlNode);
            // The root gets one child for pack-level data and, appended later, one element per
            // effect; ParsePackXml looks both up with the same keys.
            XmlNode xmlNode2 = xmlDocument.CreateElement(A.SJ.MY(8979));
            xmlDocument.AppendChild(xmlNode2);
            XmlNode xmlNode3 = xmlDocument.CreateElement(A.SJ.MY(5354));
            xmlNode2.AppendChild(xmlNode3);
            XmlNode xmlNode4 = xmlDocument.CreateElement(A.SJ.MY(29622));
            xmlNode4.InnerText = name;
            xmlNode3.AppendChild(xmlNode4);

            // One element per language with the code in an attribute; keys are unique here, but
            // ParsePackXml throws on a repeated language when reading a file that has one.
            foreach (KeyValuePair<string, string> keyValuePair in soundPack.LocalizedNames)
            {
                XmlNode xmlNode5 = xmlDocument.CreateElement(A.SJ.MY(29654));
                XmlAttribute xmlAttribute = xmlDocument.CreateAttribute(A.SJ.MY(4876));
                xmlAttribute.Value = keyValuePair.Key;
                xmlNode5.Attributes.Append(xmlAttribute);
                xmlNode5.InnerText = keyValuePair.Value;
                xmlNode3.AppendChild(xmlNode5);
            }

            XmlNode xmlNode6 = xmlDocument.CreateElement(A.SJ.MY(29639));
            xmlNode6.InnerText = soundPack.Description;
            xmlNode3.AppendChild(xmlNode6);

            foreach (KeyValuePair<string, string> keyValuePair2 in soundPack.LocalizedDescriptions)
            {
                XmlNode xmlNode7 = xmlDocument.CreateElement(A.SJ.MY(29689));
                XmlAttribute xmlAttribute2 = xmlDocument.CreateAttribute(A.SJ.MY(4876));
                xmlAttribute2.Value = keyValuePair2.Key;
                xmlNode7.Attributes.Append(xmlAttribute2);
                xmlNode7.InnerText = keyValuePair2.Value;
                xmlNode3.AppendChild(xmlNode7);
            }

            XmlNode xmlNode8 = xmlDocument.CreateElement(A.SJ.MY(5423));
            xmlNode8.InnerText = version.ToString();
            xmlNode3.AppendChild(xmlNode8);

            XmlNode xmlNode9 = xmlDocument.CreateElement(A.SJ.MY(5438));
            xmlNode9.InnerText = packId;
            xmlNode3.AppendChild(xmlNode9);

            // These flag elements are written only when true; on load a missing element leaves the
            // flag false, and bool.ToString gives "True", which bool.Parse accepts.
            if (soundPack.IsProtected)
            {
                XmlNode xmlNode10 = xmlDocument.CreateElement(A.SJ.MY(5457));
                xmlNode10.InnerText = soundPack.IsProtected.ToString();
                xmlNode3.AppendChild(xmlNode10);
            }

            if (soundPack.IsHidden)
            {
                XmlNode xmlNode11 = xmlDocument.CreateElement(A.SJ.MY(5496));
                xmlNode11.InnerText = soundPack.IsHidden.ToString();
                xmlNode3.AppendChild(xmlNode11);
            }

            {
                // Effect elements go under the root, beside the pack element rather than inside
                // it, which is where ParsePackXml reads them from.
                IEnumerator enumerator = effects.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    SoundEffect wr = (SoundEffect)enumerator.Current;
                    AppendEffectNode(xmlDocument, xmlNode2, wr);
                }
            }

            // The manifest is stored as the UTF-8 bytes of OuterXml.
            UTF8Encoding utf8Encoding = new UTF8Encoding();
            byte[] buffer = utf8Encoding.GetBytes(xmlDocument.OuterXml);
            writer.Add(A.SJ.MY(30156), buffer);

            // Either branch must leave the temporary file in place, because the copy that follows
            // reads it.
            if (inMemory)
            {
                MemoryStream memoryStream = writer.ToStream();
                MorphTools.WriteWavFile(text, memoryStream.ToArray());
            }
            else
            {
                writer.Save();
            }

            // Overwrite is allowed so an existing pack at path is replaced, then the temporary
            // file is removed. If any earlier step throws, path keeps its old content.
            File.Copy(text, path, true);
            File.Delete(text);
        }

        public void RemoveEffect(SoundEffect effect)
        {
            // Only effects whose SetId is -1 are handled, and the pack they name must load; for
            // anything else this method does nothing.
            if (-1 == effect.SetId && this.Load(effect.PackagePath))
            {
                // flag records whether the effect was found. Matching is by Id, so every stored
                // effect with that Id is dropped.
                bool flag = false;
                List<SoundEffect> list = new List<SoundEffect>();
                foreach (SoundEffect wr in this.pack.Effects)
                {
                    if (effect.Id != wr.Id)
                    {
                        list.Add(wr);
                    }
                    else
                    {
                        flag = true;
                    }
                }

                // Nothing is written if the Id was not in the pack. Example: removing one of three
                // effects saves the pack back to its own file with two, keeping its names and
                // flags; removing the only effect deletes the pack file instead.
                if (flag)
                {
                    if (list.Count > 0)
                    {
                        this.Save(this.pack, this.pack.GetFilePath(), list, false);
                        return;
                    }
                    File.Delete(this.pack.GetFilePath());
                }
            }
        }

        /// <summary>
        /// Writes Id, name, localized names, file, optional icon, description and localized
        /// descriptions in that order, and appends the effect element to parent last, so a throw
        /// midway leaves parent unchanged.
        /// </summary>
        private void AppendEffectNode(XmlDocument document, XmlNode parent, SoundEffect effect)
        {
            XmlNode xmlNode = document.CreateElement(A.SJ.MY(29562));
            XmlNode xmlNode2 = document.CreateElement(A.SJ.MY(4966));
            xmlNode2.InnerText = effect.Id.ToString();
            xmlNode.AppendChild(xmlNode2);
            XmlNode xmlNode3 = document.CreateElement(A.SJ.MY(4971));
            xmlNode3.InnerText = effect.Name;
            xmlNode.AppendChild(xmlNode3);

            foreach (KeyValuePair<string, string> keyValuePair in effect.LocalizedNames)
            {
                XmlNode xmlNode4 = document.CreateElement(A.SJ.MY(5003));
                XmlAttribute xmlAttribute = document.CreateAttribute(A.SJ.MY(4876));
                xmlAttribute.Value = keyValuePair.Key;
                xmlNode4.Attributes.Append(xmlAttribute);
                xmlNode4.InnerText = keyValuePair.Value;
                xmlNode.AppendChild(xmlNode4);
            }

            XmlNode xmlNode5 = document.CreateElement(A.SJ.MY(6840));
            // A path found on disk is cut to its file name, so C:\sfx\boom.wav becomes boom.wav; a
            // name not found is written unchanged.
            string text = effect.FileName;
            if (File.Exists(text))
            {
                text = new FileInfo(text).Name;
            }
            xmlNode5.InnerText = text;
            xmlNode.AppendChild(xmlNode5);

            if (effect.Icon != null)
            {
                xmlNode5 = document.CreateElement(A.SJ.MY(20040));
                text = effect.Icon;
                if (File.Exists(text))
                {
                    text = new FileInfo(text).Name;
                }
                xmlNode5.InnerText = text;
                xmlNode.AppendChild(xmlNode5);
            }

            XmlNode xmlNode6 = document.CreateElement(A.SJ.MY(4980));
            xmlNode6.InnerText = effect.Description;
            xmlNode.AppendChild(xmlNode6);

            foreach (KeyValuePair<string, string> keyValuePair2 in effect.LocalizedDescriptions)
            {
                XmlNode xmlNode7 = document.CreateElement(A.SJ.MY(5030));
                XmlAttribute xmlAttribute2 = document.CreateAttribute(A.SJ.MY(4876));
                xmlAttribute2.Value = keyValuePair2.Key;
                xmlNode7.Attributes.Append(xmlAttribute2);
                xmlNode7.InnerText = keyValuePair2.Value;
                xmlNode.AppendChild(xmlNode7);
            }

            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Returns false without touching archive or Pack when the file is missing; otherwise
        /// archive and sourceArchivePath are set before parsing, so both point at path even if
        /// parsing then fails.
        /// </summary>
        public bool Load(string path)
        {
            bool result = false;
            this.loadedPath = path;
            if (File.Exists(path))
            {
                this.archive = new WPY(path);
                this.sourceArchivePath = path;
                result = this.LoadFromArchive();
            }
            return result;
        }

        /// <summary>
        /// Only the first listed manifest entry that yields a stream is parsed; returns false if
        /// parsing then failed, and the failure is shown to the user inside ParsePackXml.
        /// </summary>
        private bool LoadFromArchive()
        {
            bool result = false;
            foreach (string text in archive.GetFileNames(SJ.MY(5345)))
            {
                MemoryStream mem = archive.GetStream(text);
                if (mem != null)
                {
                    SoundEffectPack previous = this.pack;
                    this.ParsePackXml(mem);
                    mem.Close();
                    // Comparing with the earlier pack is how failure is detected: ParsePackXml
                    // leaves pack unchanged on error or when the root is absent, while reloading
                    // the same file still yields a new object and counts as success.
                    result = this.pack != null && this.pack != previous;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Everything runs inside one try; pack is assigned only as the last step, so any
        /// exception, including malformed XML from xmlDocument.Load, keeps the previous Pack and
        /// shows a message.
        /// </summary>
        private void ParsePackXml(MemoryStream stream)
        {
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(stream);
                // With no root element nothing is built, no message appears and pack is unchanged.
                XmlNode xmlNode = xmlDocument.SelectSingleNode(A.SJ.MY(8979));
                if (xmlNode != null)
                {
                    XmlNode xmlNode2 = xmlNode.SelectSingleNode(A.SJ.MY(5354));
                    // The pack-level name and description elements are required: if either is
                    // missing, reading InnerText on null throws and the catch shows the message.
                    XmlNode xmlNode3 = xmlNode2.SelectSingleNode(A.SJ.MY(29622));
                    XmlNode xmlNode4 = xmlNode2.SelectSingleNode(A.SJ.MY(29639));
                    XmlNode xmlNode5 = xmlNode2.SelectSingleNode(A.SJ.MY(5423));
                    XmlNode xmlNode6 = xmlNode2.SelectSingleNode(A.SJ.MY(5438));
                    XmlNode xmlNode7 = xmlNode2.SelectSingleNode(A.SJ.MY(5457));
                    XmlNode xmlNode8 = xmlNode2.SelectSingleNode(A.SJ.MY(5496));
                    SoundEffectPack rr = new SoundEffectPack(xmlNode3.InnerText, xmlNode4.InnerText, loadedPath);
                    // A missing language attribute throws here, and a repeated language makes
                    // Dictionary.Add throw ArgumentException; either aborts the whole load.
                    foreach (XmlNode xmlNode9 in xmlNode2.SelectNodes(A.SJ.MY(29654)))
                    {
                        string key = xmlNode9.Attributes[A.SJ.MY(4876)].Value;
                        string value = xmlNode9.InnerText;
                        rr.LocalizedNames.Add(key, value);
                    }

                    foreach (XmlNode xmlNode10 in xmlNode2.SelectNodes(A.SJ.MY(29689)))
                    {
                        string key2 = xmlNode10.Attributes[A.SJ.MY(4876)].Value;
                        string value2 = xmlNode10.InnerText;
                        rr.LocalizedDescriptions.Add(key2, value2);
                    }

                    if (xmlNode5 != null)
                    {
                        rr.Version = this.Version;
                    }
                    // An empty, non-numeric or overflowing id is ignored and PackId stays -1; each
                    // optional field has its own try, so one bad value does not abort the load.
                    if (xmlNode6 != null && xmlNode6.InnerText.Length > 0)
                    {
                        try
                        {
                            rr.PackId = int.Parse(xmlNode6.InnerText);
                        }
                        catch
                        {
                        }
                    }
                    if (xmlNode7 != null)
                    {
                        try
                        {
                            rr.IsProtected = bool.Parse(xmlNode7.InnerText);
                        }
                        catch
                        {
                        }
                    }
                    if (xmlNode8 != null)
                    {
                        try
                        {
                            rr.IsHidden = bool.Parse(xmlNode8.InnerText);
                        }
                        catch
                        {
                        }
                    }

                    // Effects are read from the root, where Save appends them. Each Id must parse
                    // as a Guid, and the name, description and file elements must exist, or the
                    // whole load fails. Each effect receives the PackId parsed above, or -1.
                    foreach (XmlNode xmlNode11 in xmlNode.SelectNodes(A.SJ.MY(29562)))
                    {
                        XmlNode xmlNode12 = xmlNode11.SelectSingleNode(A.SJ.MY(4966));
                        XmlNode xmlNode13 = xmlNode11.SelectSingleNode(A.SJ.MY(4971));
                        XmlNode xmlNode14 = xmlNode11.SelectSingleNode(A.SJ.MY(4980));
                        XmlNode xmlNode15 = xmlNode11.SelectSingleNode(A.SJ.MY(6840));
                        SoundEffect wr = new SoundEffect(new System.Guid(xmlNode12.InnerText), rr.PackId, xmlNode13.InnerText, xmlNode15.InnerText, string.Empty, loadedPath) { Description = xmlNode14.InnerText };
                        // Unlike the pack-level loops, entries without the language attribute are
                        // skipped here; repeated languages still throw.
                        foreach (XmlNode xmlNode16 in xmlNode11.SelectNodes(A.SJ.MY(5003)))
                        {
                            XmlAttribute xmlAttribute = xmlNode16.Attributes[A.SJ.MY(4876)];
                            if (xmlAttribute != null)
                            {
                                string key3 = xmlAttribute.Value;
                                string value3 = xmlNode16.InnerText;
                                wr.LocalizedNames.Add(key3, value3);
                            }
                        }

                        foreach (XmlNode xmlNode17 in xmlNode11.SelectNodes(A.SJ.MY(5030)))
                        {
                            XmlAttribute xmlAttribute2 = xmlNode17.Attributes[A.SJ.MY(4876)];
                            if (xmlAttribute2 != null)
                            {
                                string key4 = xmlAttribute2.Value;
                                string value4 = xmlNode17.InnerText;
                                wr.LocalizedDescriptions.Add(key4, value4);
                            }
                        }
                        rr.Effects.Add(wr);
                    }
                    // Reached only after every effect has been parsed without an exception.
                    pack = rr;
                }
            }
            catch
            {
                MessageBox.Show(MorphVOXPro.MyResources.OUTOFDATE_SFX);
            }
        }
    }
}
