/*
 * Keeps one process-wide list of compare-preset packs and fills it from an archive embedded in the
 * entry assembly's resources. LoadDefaultPacks copies the resource into memory, opens it with WPY,
 * reads one entry as UTF-8 text, strips a leading byte-order mark and passes the text to
 * ParsePacks. ParsePacks builds at most one pack from the root element, with ParsePresets
 * validating each preset child. GetPackFile reopens the same resource to return the bytes of any
 * other entry by name. Failures come back as a message string or a null array instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using A;

namespace MorphVOXPro.app
{
    public class ComparePresetStore
    {
        #region zip file constants

        private const string DefaultPresetsZip = "DefaultComparePresets.zip";
        private const string PresetsXmlFile = "ComparePresets.xml";
        private const string RootNode = "ComparePresets";
        private const string NameNode = "Name";
        private const string LangAttribute = "lang";
        private const string NameLocalizedNode = "NameLocalized";
        private const string VersionNode = "Version";
        private const string ProductIdNode = "ProductID";
        private const string PresetNode = "ComparePreset";
        private const string IdNode = "ID";
        private const string TitleNode = "Title";
        private const string TitleLocalizedNode = "TitleLocalized";
        private const string PhraseNode = "Phrase";
        private const string PhraseLocalizedNode = "PhraseLocalized";
        private const string SoundClipNode = "SoundClip";
        private const string SoundClipLocalizedNode = "SoundClipLocalized";
        #endregion
        /// <summary>
        /// Created eagerly when the type initializes; the constructor is private, so Instance is
        /// the only way to reach the store.
        /// </summary>
        private static ComparePresetStore instance = new ComparePresetStore();
        /// <summary>
        /// The public setter lets callers replace the whole list; nothing here clears it, so each
        /// successful LoadDefaultPacks appends another pack.
        /// </summary>
        private List<ComparePresetPack> packs = new List<ComparePresetPack>();

        private ComparePresetStore()
        {
        }

        // members 
        public List<ComparePresetPack> Packs { get => packs; set => packs = value; }

        // properties 
        public static ComparePresetStore Instance => instance;

        public void Initialize()
        {
        }

        /// <summary>
        /// Returns an empty string on success, and also when the archive lacks the XML entry.
        /// Otherwise it returns the message of whatever was thrown. A missing resource makes
        /// GetManifestResourceStream return null, so CopyTo throws and that message comes back.
        /// </summary>
        public string LoadDefaultPacks()
        {
            string msg = string.Empty;
            try
            {
                using (Stream resStream = Assembly.GetEntryAssembly().GetManifestResourceStream(SJ.MY(76448)))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The resource is copied into a MemoryStream and WPY is built over that
                        // copy, not over the resource stream itself.
                        resStream.CopyTo(ms);
                        WPY zipLib = new WPY(ms);
                        if (zipLib.FileExists(SJ.MY(76567)))
                        {
                            using (MemoryStream xmlStream = zipLib.GetStream(SJ.MY(76567)))
                            {
                                string xml = Encoding.UTF8.GetString(xmlStream.ToArray());
                                // Decoding keeps a leading byte-order mark as a U+FEFF character,
                                // and LoadXml rejects that character before the root element. The
                                // check is ordinal because a culture-aware StartsWith treats
                                // U+FEFF as ignorable, matches any text and would remove a real
                                // first character.
                                string bom = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
                                if (xml.StartsWith(bom, StringComparison.Ordinal))
                                {
                                    xml = xml.Remove(0, bom.Length);
                                }
                                ParsePacks(xml);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from ParsePacks, including malformed XML, also land here; a pack
                // built before the failure is never added.
                msg = ex.Message;
            }
            return msg;
        }

        /// <summary>
        /// Returns the full bytes of the named archive entry, or null when the entry is absent or
        /// anything throws. The embedded resource is copied and reopened on every call.
        /// </summary>
        public byte[] GetPackFile(string fileName)
        {
            byte[] data = null;
            try
            {
                using (Stream resStream = Assembly.GetEntryAssembly().GetManifestResourceStream(SJ.MY(76448)))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        resStream.CopyTo(ms);
                        WPY zipLib = new WPY(ms);
                        if (zipLib.FileExists(fileName))
                        {
                            using (MemoryStream mp3Stream = zipLib.GetStream(fileName))
                            {
                                data = mp3Stream.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return data;
        }

        // helpers 
        private void ParsePacks(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNode root = doc.SelectSingleNode(SJ.MY(76604));
            if (root != null)
            {
                ComparePresetPack pack = new ComparePresetPack();
                // Name, version and an integer product ID are required. A missing element or a
                // product ID like "12a" marks the pack invalid, but parsing of the remaining
                // elements continues.
                bool valid = true;
                XmlNode nameNode = root.SelectSingleNode(SJ.MY(4971));
                if (nameNode != null)
                {
                    pack.Name = nameNode.InnerText;
                }
                else
                {
                    valid = false;
                }
                XmlNode versionNode = root.SelectSingleNode(SJ.MY(5423));
                if (versionNode != null)
                {
                    pack.Version = versionNode.InnerText;
                }
                else
                {
                    valid = false;
                }
                XmlNode productIdNode = root.SelectSingleNode(SJ.MY(5438));
                if (productIdNode != null)
                {
                    int productId = 0;
                    if (int.TryParse(productIdNode.InnerText, out productId))
                    {
                        pack.ProductID = productId;
                    }
                    else
                    {
                        valid = false;
                    }
                }
                else
                {
                    valid = false;
                }
                XmlNode localizedNamesNode = root.SelectSingleNode(SJ.MY(76633));
                if (localizedNamesNode != null)
                {
                    // Localized names are optional; entries without the language attribute are
                    // skipped.
                    foreach (XmlNode localizedName in localizedNamesNode.SelectNodes(SJ.MY(4971)))
                    {
                        XmlAttribute lang = localizedName.Attributes[SJ.MY(4876)];
                        if (lang != null)
                        {
                            pack.LocalizedNames.Add(lang.Value, localizedName.InnerText);
                        }
                    }
                }
                // An invalid pack, or one whose presets all fail validation, is dropped without
                // any message.
                if (valid)
                {
                    List<ComparePreset> presets = this.ParsePresets(root, pack.ProductID);
                    if (presets.Count > 0)
                    {
                        pack.Presets.AddRange(presets);
                        Packs.Add(pack);
                    }
                }
            }
        }

        /// <summary>
        /// Every preset inherits the pack's product ID. A preset is kept only with a parseable GUID
        /// ID, a title, a phrase and the localized sound-clip container; the plain sound clip is
        /// optional. Each invalid preset is skipped on its own without affecting the others.
        /// </summary>
        private List<ComparePreset> ParsePresets(XmlNode packNode, int productId)
        {
            List<ComparePreset> presets = new List<ComparePreset>();
            foreach (XmlNode presetNode in packNode.SelectNodes(SJ.MY(76660)))
            {
                ComparePreset preset = new ComparePreset();
                preset.ProductID = productId;
                bool valid = true;
                XmlNode idNode = presetNode.SelectSingleNode(SJ.MY(4966));
                if (idNode != null)
                {
                    Guid id;
                    // Guid.TryParse accepts the usual textual forms, with or without hyphens and
                    // braces, and anything else marks the preset invalid.
                    if (Guid.TryParse(idNode.InnerText, out id))
                    {
                        preset.ID = id;
                    }
                    else
                    {
                        valid = false;
                    }
                }
                else
                {
                    valid = false;
                }
                XmlNode titleNode = presetNode.SelectSingleNode(SJ.MY(5634));
                if (titleNode != null)
                {
                    preset.Title = titleNode.InnerText;
                }
                else
                {
                    valid = false;
                }
                XmlNode localizedTitlesNode = presetNode.SelectSingleNode(SJ.MY(76687));
                if (localizedTitlesNode != null)
                {
                    foreach (XmlNode localizedTitle in localizedTitlesNode.SelectNodes(SJ.MY(5634)))
                    {
                        XmlAttribute lang = localizedTitle.Attributes[SJ.MY(4876)];
                        if (lang != null)
                        {
                            preset.LocalizedTitleHolder.Add(lang.Value, localizedTitle.InnerText);
                        }
                    }
                }
                XmlNode phraseNode = presetNode.SelectSingleNode(SJ.MY(76716));
                if (phraseNode != null)
                {
                    preset.Phrase = phraseNode.InnerText;
                }
                else
                {
                    valid = false;
                }
                XmlNode localizedPhrasesNode = presetNode.SelectSingleNode(SJ.MY(76729));
                if (localizedPhrasesNode != null)
                {
                    foreach (XmlNode localizedPhrase in localizedPhrasesNode.SelectNodes(SJ.MY(76716)))
                    {
                        XmlAttribute lang = localizedPhrase.Attributes[SJ.MY(4876)];
                        if (lang != null)
                        {
                            preset.LocalizedPhraseHolder.Add(lang.Value, localizedPhrase.InnerText);
                        }
                    }
                }
                XmlNode soundClipNode = presetNode.SelectSingleNode(SJ.MY(76760));
                if (soundClipNode != null)
                {
                    preset.SoundClip = soundClipNode.InnerText;
                }
                XmlNode localizedSoundClipsNode = presetNode.SelectSingleNode(SJ.MY(76779));
                if (localizedSoundClipsNode != null)
                {
                    foreach (XmlNode localizedSoundClip in localizedSoundClipsNode.SelectNodes(SJ.MY(76760)))
                    {
                        XmlAttribute lang = localizedSoundClip.Attributes[SJ.MY(4876)];
                        if (lang != null)
                        {
                            preset.LocalizedSoundClipHolder.Add(lang.Value, localizedSoundClip.InnerText);
                        }
                    }
                }
                else
                {
                    valid = false;
                }
                if (valid)
                {
                    presets.Add(preset);
                }
            }
            return presets;
        }
    }
}
