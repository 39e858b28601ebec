/*
 * Reads an XML entry out of an archive stored as a manifest resource of the entry assembly, and
 * turns it into one pack object that is appended to a shared singleton list. LoadDefaultPacks
 * drives the flow. It copies the resource stream into memory and builds an SMN over it. It checks
 * that the entry exists, strips a leading byte-order mark from the entry's text and passes that
 * text to LoadPack. LoadPack validates the pack header and calls ParsePresets for the child
 * presets. GetResourceFile repeats the resource and SMN steps to return any entry's raw bytes by
 * name, turning failures into null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;namespace A { 


    /// <summary>
    /// Only one instance can exist: the constructor is private and the static constructor creates
    /// the single instance that Instance returns.
    /// </summary>
    public class ComparePresetLibrary
    {
        private const string DefaultZipName = "DefaultComparePresets.zip";
        private const string PresetsFileName = "ComparePresets.xml";
        private const string RootNodeName = "ComparePresets";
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
        private static ComparePresetLibrary instance;
        /// <summary>
        /// Runs once before the type is first used, so Instance is never null when read.
        /// </summary>
        static ComparePresetLibrary()
        {
            instance = new ComparePresetLibrary();
        }
        /// <summary>
        /// Grows only through LoadPack, which appends each accepted pack, so it stays empty until a
        /// load succeeds.
        /// </summary>
        private List<FI> packs = new List<FI>();
        private ComparePresetLibrary()
        {
        }

        public List<FI> Packs
        {
            get
            {
                return packs;
            }
            // Replaces the whole list, and later loads append to whatever list was assigned here.
            set
            {
                packs = value;
            }
        }

        public static ComparePresetLibrary Instance
        {
            get
            {
                return instance;
            }
        }
        public void Initialize()
        {

        }
        /// <summary>
        /// Returns an empty string on success or the caught exception's message otherwise. If the
        /// resource is missing, GetManifestResourceStream returns null, and the resulting failure
        /// in CopyTo comes back here as a message.
        /// </summary>
        public string LoadDefaultPacks()
        {
            string error = string.Empty;
            try
            {
                string array = KD.UN(78955);
                using (Stream stream = Assembly.GetEntryAssembly().GetManifestResourceStream(array))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        stream.CopyTo(memoryStream);
                        SMN sMN = new SMN(memoryStream);
                        string array2 = KD.UN(79074);
                        // The bool overload of UN serves as an existence check before the stream
                        // overload is opened. When it returns false, nothing is added to Packs and
                        // the method still returns an empty string.
                        if (sMN.UN(array2))
                        {
                            using (MemoryStream memoryStream2 = sMN.UN(array2))
                            {
                                string text = Encoding.UTF8.GetString(memoryStream2.ToArray());
                                // Decoding the UTF-8 preamble yields the single character U+FEFF.
                                // GetString keeps a leading mark as that character, so it is
                                // removed here so that parsing starts at the first real XML
                                // character.
                                string value = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
                                if (text.StartsWith(value, StringComparison.Ordinal))
                                {
                                    text = text.Remove(0, value.Length);
                                }
                                // Parse errors thrown by LoadPack, such as malformed XML, are not
                                // handled there and end up in the catch below as the returned
                                // message.
                                LoadPack(text);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return error;
        }
        /// <summary>
        /// Yields the entry's bytes, or null when the resource or entry is missing or anything
        /// throws, so callers must check for null. Each call copies the whole resource again
        /// because nothing is cached between calls.
        /// </summary>
        public byte[] GetResourceFile(string fileName)
        {
            byte[] result = null;
            try
            {
                string array = KD.UN(78955);
                using (Stream stream = Assembly.GetEntryAssembly().GetManifestResourceStream(array))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        stream.CopyTo(memoryStream);
                        SMN sMN = new SMN(memoryStream);
                        if (sMN.UN(fileName))
                        {
                            using (MemoryStream memoryStream2 = sMN.UN(fileName))
                            {
                                result = memoryStream2.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        /// <summary>
        /// A pack is kept only if its name, its version and an integer product id are all present
        /// and at least one preset is valid. If the root node is absent, the method returns without
        /// adding anything.
        /// </summary>
        private void LoadPack(string xml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            XmlNode xmlNode = xmlDocument.SelectSingleNode(KD.UN(79111));
            if (xmlNode != null)
            {
                FI fI = new FI();
                bool flag = true;
                XmlNode xmlNode2 = xmlNode.SelectSingleNode(KD.UN(5090));
                if (xmlNode2 != null)
                {
                    fI.Name = xmlNode2.InnerText;
                }
                else
                {
                    flag = false;
                }
                XmlNode xmlNode3 = xmlNode.SelectSingleNode(KD.UN(5542));
                if (xmlNode3 != null)
                {
                    fI.Version = xmlNode3.InnerText;
                }
                else
                {
                    flag = false;
                }
                XmlNode xmlNode4 = xmlNode.SelectSingleNode(KD.UN(5557));
                if (xmlNode4 != null)
                {
                    // For example, "42" parses to 42, while "4a" or a value beyond the int range
                    // fails TryParse and rejects the whole pack.
                    int result = 0;
                    if (int.TryParse(xmlNode4.InnerText, out result))
                    {
                        fI.ProductID = result;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    flag = false;
                }
                XmlNode xmlNode5 = xmlNode.SelectSingleNode(KD.UN(79140));
                if (xmlNode5 != null)
                {
                    // Localized names are optional. A missing container is skipped, and entries
                    // without the language attribute are ignored rather than rejecting the pack.
                    foreach (XmlNode item in xmlNode5.SelectNodes(KD.UN(5090)))
                    {
                        XmlAttribute xmlAttribute = item.Attributes[KD.UN(4995)];
                        if (xmlAttribute != null)
                        {
                            fI.LocalizedNames.Add(xmlAttribute.Value, item.InnerText);
                        }
                    }
                }
                if (flag)
                {
                    // The pack's product id is passed down so that every preset is stamped with
                    // the same id as the pack that holds it.
                    List<JI> list = this.ParsePresets(xmlNode, fI.ProductID);
                    // A pack with a valid header but no valid presets is dropped, so Packs never
                    // holds an empty pack.
                    if (list.Count > 0)
                    {
                        fI.Presets.AddRange(list);
                        Packs.Add(fI);
                    }
                }
            }
        }
        /// <summary>
        /// Each preset node is checked on its own: an invalid one is skipped and parsing continues
        /// with the next. The method returns an empty list if no node passes.
        /// </summary>
        private List<JI> ParsePresets(XmlNode rootNode, int productId)
        {
            List<JI> list = new List<JI>();
            foreach (XmlNode item2 in rootNode.SelectNodes(KD.UN(79167)))
            {
                JI item = new JI
                {
                    ProductID = productId
                };
                bool flag = true;
                XmlNode xmlNode = item2.SelectSingleNode(KD.UN(5085));
                Guid result;
                if (xmlNode != null)
                {
                    // The id must parse as a Guid. For example, "not-a-guid" clears the flag and
                    // drops that preset, while the other presets are unaffected.
                    if (Guid.TryParse(xmlNode.InnerText, out result))
                    {
                        item.ID = result;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    flag = false;
                }
                XmlNode xmlNode2 = item2.SelectSingleNode(KD.UN(5753));
                if (xmlNode2 != null)
                {
                    item.Title = xmlNode2.InnerText;
                }
                else
                {
                    flag = false;
                }
                XmlNode xmlNode3 = item2.SelectSingleNode(KD.UN(79194));
                if (xmlNode3 != null)
                {
                    foreach (XmlNode item3 in xmlNode3.SelectNodes(KD.UN(5753)))
                    {
                        XmlAttribute xmlAttribute = item3.Attributes[KD.UN(4995)];
                        if (xmlAttribute != null)
                        {
                            item.LocalizedTitleHolder.Add(xmlAttribute.Value, item3.InnerText);
                        }
                    }
                }
                XmlNode xmlNode4 = item2.SelectSingleNode(KD.UN(79223));
                if (xmlNode4 != null)
                {
                    item.Phrase = xmlNode4.InnerText;
                }
                else
                {
                    flag = false;
                }
                XmlNode xmlNode5 = item2.SelectSingleNode(KD.UN(79236));
                if (xmlNode5 != null)
                {
                    foreach (XmlNode item4 in xmlNode5.SelectNodes(KD.UN(79223)))
                    {
                        XmlAttribute xmlAttribute = item4.Attributes[KD.UN(4995)];
                        if (xmlAttribute != null)
                        {
                            item.LocalizedPhraseHolder.Add(xmlAttribute.Value, item4.InnerText);
                        }
                    }
                }
                // The plain sound clip is optional and leaves SoundClip unset when absent.
                // However, the localized sound clip container below is required, and its absence
                // rejects the preset.
                XmlNode xmlNode6 = item2.SelectSingleNode(KD.UN(79267));
                if (xmlNode6 != null)
                {
                    item.SoundClip = xmlNode6.InnerText;
                }
                XmlNode xmlNode7 = item2.SelectSingleNode(KD.UN(79286));
                if (xmlNode7 != null)
                {
                    // Only entries carrying the language attribute are stored. An empty container
                    // is still accepted, because only the container's presence is checked.
                    foreach (XmlNode item5 in xmlNode7.SelectNodes(KD.UN(79267)))
                    {
                        XmlAttribute xmlAttribute = item5.Attributes[KD.UN(4995)];
                        if (xmlAttribute != null)
                        {
                            item.LocalizedSoundClipHolder.Add(xmlAttribute.Value, item5.InnerText);
                        }
                    }
                }
                else
                {
                    flag = false;
                }
                // The preset is added only if every required element parsed. It was already
                // stamped with the product id when it was created.
                if (flag)
                {
                    list.Add(item);
                }
            }
            return list;
        }
    }
}
