using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using ZalriDor.VoiceMorph.Properties;
using System.Globalization;
using System.Threading;
namespace ZalriDor.VoiceMorph
{
    /// <summary>
    /// Encapsulates a single background image and sound, including loading and saving
    /// of these two components, as well as their XML manifest file.
    /// </summary>
    public class BackgroundItem : IFavorites
    {
        #region Attributes
        private const string XMLTAG_ID = "ID";
        private const string XMLTAG_BACKGROUND = "MorphVOXBackground";
        private const string XMLTAG_SOUND = "SoundFile";
        private const string XMLTAG_IMAGE = "ImageFile";
        private const string XMLTAG_TITLE = "Title";
        private const string XMLTAG_LOCALIZEDTITLE = "LocalizedTitle";
        private const string XMLTAG_DESC = "Description";
        private const string XMLTAG_LOCALIZEDDESC = "LocalizedDescription";
        private const string XMLTAG_HIDDEN = "Hide";
        private const string XMLTAG_PRODUCTNAME = "ProductName";
        private const string XMLTAG_LOCALIZEDPRODUCTNAME = "LocalizedProductName";
        private const string XMLTAG_PRODUCTDESC = "ProductDescription";
        private const string XMLTAG_LOCALIZEDPRODUCTDESC = "LocalizedProductDescription";
        private const string XMLTAG_PRODUCTID = "ProductID";
        private const string XMLTAG_STEAMDLCID = "SteamDLCID";

        private string m_soundFile;
        private string m_title;
        private string m_description;
        private string m_imageFile;
        private string m_xmlFile;
        private string m_directory;
        private bool m_hidden;
        private bool m_on;
        private Guid m_ID;

        private Dictionary<string, string> m_localizedTitles = new Dictionary<string, string>();
        private Dictionary<string, string> m_localizedDescriptions = new Dictionary<string, string>();

        //Purchase
        private bool m_RequiresCertificate;
        private bool m_RequiresPurchase;
        private string m_ProductName;
        private Dictionary<string, string> m_localizedProductName = new Dictionary<string, string>();
        private string m_productDescription;
        private Dictionary<string, string> m_localizedProductDesc = new Dictionary<string, string>();
        private int m_ProductID;
        private bool m_SkipTrial;
        private bool m_bSteamInstalled;
        private int m_SteamDLCID;
        #endregion

        #region Properties

        //! Title. GetLocalizedName prefers the LocalizedTitles entry for the
        //! current user interface culture.
        public string Title
        {
            get { return m_title; }
            set { m_title = value; }
        }

        //! The localized titles.  Keys are two-letter ISO language tags.
        public Dictionary<string, string> LocalizedTitles
        {
            get { return m_localizedTitles; }
        }

        //! Description. GetLocalizedDescription prefers the LocalizedDescriptions entry
        //! for the current user interface culture.
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        //! The localized descriptions.  Keys are two-letter ISO language tags.
        public Dictionary<string, string> LocalizedDescriptions
        {
            get { return m_localizedDescriptions; }
        }

        public string SoundFile
        {
            get { return m_soundFile; }
            set { m_soundFile = value; }
        }

        public string ImageFile
        {
            get { return m_imageFile; }
            set { m_imageFile = value; }
        }

        public string XmlFileName
        {
            get { return m_xmlFile; }
            set { m_xmlFile = value; }
        }

        public string Directory
        {
            get { return m_directory; }
            set { m_directory = value; }
        }

        public bool Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }


        public bool On
        {
            get { return m_on; }
            set { m_on = value; }
        }

        //! Unique identifier.
        public Guid ID
        {
          get { return m_ID; }
          set { m_ID = value; }
        }


        //Purchase

        //! Whether this background requires an extra cert to be used.  Normally this
        //! option will be false.
        public bool RequiresCertificate
        {
            get { return m_RequiresCertificate; }
            set { m_RequiresCertificate = value; }
        }

        //! Whether this background requires an extra purchase to be used.  Normally this
        //! option will be false.
        public bool RequiresPurchase
        {
            get { return m_RequiresPurchase; }
            set { m_RequiresPurchase = value; }
        }

        //! The title of this product.
        public string ProductName
        {
            get { return m_ProductName; }
            set { m_ProductName = value; }
        }

        //! Localized versions of ProductName.  If per-language information is not
        //! supplied, default values are used.
        public Dictionary<string, string> LocalizedProductName
        {
            get { return m_localizedProductName; }
            set { m_localizedProductName = value; }
        }

        //! Description of this premium add-on.
        public string ProductDescription
        {
            get { return m_productDescription; }
            set { m_productDescription = value; }
        }

        //! Localized versions of ProductDescription.  If per-language information is not
        //! supplied, default values are used.
        public Dictionary<string, string> LocalizedProductDesc
        {
            get { return m_localizedProductDesc; }
            set { m_localizedProductDesc = value; }
        }

        //! The ID of this product.
        public int ProductID
        {
            get { return m_ProductID; }
            set { m_ProductID = value; }
        }

        public bool SkipTrial
        {
            get { return m_SkipTrial; }
            set { m_SkipTrial = value; }
        }

        //! Whether Steam is installed on computer.
        public bool SteamInstalled
        {
            get { return m_bSteamInstalled; }
            set { m_bSteamInstalled = value; }
        }

        //! The Steam DLC associated with this product (0 if none).
        public int SteamDLCID
        {
            get { return m_SteamDLCID; }
            set { m_SteamDLCID = value; }
        }

        //! Whether the sound is installed here; a catalog entry of the pack service is not.
        public bool Loaded { get; set; }

        //! Whether the licence check passed once for this background in this session.
        public bool Licensed { get; set; }

        //! The user folder that shows this background (0 when it is shown in its category only).
        public int ParentID { get; set; }

        /// <summary>
        /// A shallow copy: the copy shares the localization dictionaries with this background.
        /// </summary>
        public BackgroundItem Clone()
        {
            return (BackgroundItem)MemberwiseClone();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Initializes the background object
        /// </summary>
        public BackgroundItem()
        {
            m_soundFile = string.Empty;
            m_title = string.Empty;
            m_description = string.Empty;
            m_imageFile = string.Empty;
            m_directory = string.Empty;
            m_hidden = false;
            m_on = false;
            m_ID = Guid.NewGuid();

            //Purchase
            m_RequiresCertificate = false;
            m_RequiresPurchase = false;
            m_productDescription = string.Empty;
            m_ProductName = string.Empty;
            SteamInstalled = false;
        }

        /// <summary>
        /// Initializes the background from a sound file. The title and the name of the
        /// xml manifest are taken from the file name.
        /// </summary>
        /// <param name="sndFile">The full path plus the file name and extension</param>
        /// <returns>True if successfully loaded, false otherwise</returns>
        public bool LoadFromSoundFile(string sndFile)
        {
            bool isValid = false;

            // split the full sound file into its path and name.
            try
            {
                FileInfo fileInfo = new FileInfo(sndFile);
                m_soundFile = fileInfo.Name;
                m_title = m_soundFile;
                m_directory = fileInfo.DirectoryName;
                string ext = fileInfo.Extension;
                int trim = m_soundFile.IndexOf(ext);
                string tname = m_title.Substring(0, trim);
                m_xmlFile = tname + ".xml";
                isValid = true;
            }
            catch
            {
                MessageBox.Show(Resources.BADLOAD_SOUND);
            }
            return isValid;
        }

        /// <summary>
        /// Initializes a BackgroundItem object from an XmlDocument.
        /// </summary>
        /// <param name="xmlDoc">An Xml object to parse from</param>
        /// <returns>True</returns>
        public bool FromXML(XmlDocument xmlDoc)
        {
            XmlNode elem = xmlDoc.SelectSingleNode(XMLTAG_BACKGROUND);
            XmlNode tempElem = elem.SelectSingleNode(XMLTAG_ID);
            m_ID = new Guid(tempElem.InnerText);

            tempElem = elem.SelectSingleNode(XMLTAG_SOUND);
            m_soundFile = tempElem.InnerText;

            tempElem = elem.SelectSingleNode(XMLTAG_IMAGE);
            m_imageFile = tempElem.InnerText;

            tempElem = elem.SelectSingleNode(XMLTAG_TITLE);
            m_title = tempElem.InnerText;
            XmlNode prodIdElem = elem.SelectSingleNode(XMLTAG_STEAMDLCID);
            if (prodIdElem != null)
            {
                SteamDLCID = Int32.Parse(prodIdElem.InnerText);
            }

            XmlNodeList teltnl = elem.SelectNodes(XMLTAG_LOCALIZEDTITLE);
            foreach (XmlNode lang in teltnl)
            {
                XmlAttribute anattr = lang.Attributes["lang"];
                string nam = anattr.Value;
                string v = lang.InnerText;
                m_localizedTitles.Add(nam, v);
            }

            tempElem = elem.SelectSingleNode(XMLTAG_DESC);
            m_description = tempElem.InnerText;

            XmlNodeList telnl = elem.SelectNodes(XMLTAG_LOCALIZEDDESC);
            foreach (XmlNode lang in telnl)
            {
                XmlAttribute anattr = lang.Attributes["lang"];
                string nam = anattr.Value;
                string v = lang.InnerText;
                m_localizedDescriptions.Add(nam, v);
            }

            tempElem = elem.SelectSingleNode(XMLTAG_HIDDEN);
            m_hidden = bool.Parse(tempElem.InnerText);


            XmlNode tempCertElem;
            tempCertElem = elem.SelectSingleNode(Resources.XMLTAG_REQUIRESCERTIFICATE);
            if (tempCertElem != null)
                m_RequiresCertificate = bool.Parse(tempCertElem.InnerText);
            XmlNode tempPurchElem;
            tempPurchElem = elem.SelectSingleNode(Resources.XMLTAG_REQUIRESPURCHASE);
            if (tempPurchElem != null)
                m_RequiresPurchase = bool.Parse(tempPurchElem.InnerText);

            tempElem = elem.SelectSingleNode(XMLTAG_PRODUCTNAME);
            if (tempElem != null)
            {
                m_ProductName = tempElem.InnerText;
                XmlNodeList tpritnl = elem.SelectNodes(XMLTAG_LOCALIZEDPRODUCTNAME);
                foreach (XmlNode lang in tpritnl)
                {
                    XmlAttribute anattr = lang.Attributes["lang"];
                    string nam = anattr.Value;
                    string v = lang.InnerText;
                    m_localizedProductName.Add(nam, v);
                }
            }

            XmlNode tempvoiceprod;
            tempvoiceprod = elem.SelectSingleNode(XMLTAG_PRODUCTDESC);
            if (tempvoiceprod != null)
            {

                m_productDescription = tempvoiceprod.InnerText;
                XmlNodeList tnl = elem.SelectNodes(XMLTAG_LOCALIZEDPRODUCTDESC);
                foreach (XmlNode lang in tnl)
                {
                    XmlAttribute anattr = lang.Attributes["lang"];
                    string nam = anattr.Value;
                    string v = lang.InnerText;
                    m_localizedProductDesc.Add(nam, v);
                }
            }
            XmlNode tempprodID;
            tempprodID = elem.SelectSingleNode(XMLTAG_PRODUCTID);
            if (tempprodID != null)
            {
                m_ProductID = 0;
                Int32.TryParse(tempprodID.InnerText, out m_ProductID);
            }

            return true;
        }

        /// <summary>
        /// Initializes a BackgroundItem object from an XML file.
        /// </summary>
        /// <param name="fileName">Name of the xml file (full path)</param>
        /// <returns>True if successfully loaded, false otherwise</returns>
        public bool LoadFromXmlFile(string fileName)
        {
            bool isValid = false;
            try
            {
                FileInfo fileInfo = new FileInfo(fileName);
                m_directory = fileInfo.DirectoryName;
                m_xmlFile = fileInfo.Name;
                XmlDocument tempdoc = new XmlDocument();
                tempdoc.Load(fileName);
                isValid = FromXML(tempdoc);
            }
            catch
            {
            }
            return isValid;
        }

        /// <summary>
        /// Exports the contents of the object to an XmlDocument.
        /// </summary>
        /// <returns>An XmlDocument filled with the object's contents as XML</returns>
        public XmlDocument ToXml()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xmlDoc.AppendChild(node);

            XmlNode doc = xmlDoc.CreateElement(XMLTAG_BACKGROUND);

            XmlNode vox = xmlDoc.CreateElement(XMLTAG_ID);
            vox.InnerText = m_ID.ToString();
            doc.AppendChild(vox);

            vox = xmlDoc.CreateElement(XMLTAG_SOUND);
            vox.InnerText = m_soundFile;
            doc.AppendChild(vox);

            vox = xmlDoc.CreateElement(XMLTAG_IMAGE);
            vox.InnerText = m_imageFile;
            doc.AppendChild(vox);

            vox = xmlDoc.CreateElement(XMLTAG_TITLE);
            vox.InnerText = m_title;
            doc.AppendChild(vox);

            foreach (KeyValuePair<string, string> entry in m_localizedTitles)
            {
                vox = xmlDoc.CreateElement(XMLTAG_LOCALIZEDTITLE);
                XmlAttribute anattr = xmlDoc.CreateAttribute("lang");
                anattr.Value = entry.Key;
                vox.Attributes.Append(anattr);
                vox.InnerText = entry.Value;
                doc.AppendChild(vox);
            }

            vox = xmlDoc.CreateElement(XMLTAG_DESC);
            vox.InnerText = m_description;
            doc.AppendChild(vox);

            foreach (KeyValuePair<string, string> entry in m_localizedDescriptions)
            {
                vox = xmlDoc.CreateElement(XMLTAG_LOCALIZEDDESC);
                XmlAttribute anattr = xmlDoc.CreateAttribute("lang");
                anattr.Value = entry.Key;
                vox.Attributes.Append(anattr);
                vox.InnerText = entry.Value;
                doc.AppendChild(vox);
            }

            vox = xmlDoc.CreateElement(XMLTAG_HIDDEN);
            vox.InnerText = m_hidden.ToString();
            doc.AppendChild(vox);


            if (m_RequiresCertificate || m_RequiresPurchase)
            {
                XmlNode reqcert = xmlDoc.CreateElement(Resources.XMLTAG_REQUIRESCERTIFICATE);
                reqcert.InnerText = m_RequiresCertificate.ToString();
                doc.AppendChild(reqcert);

                XmlNode reqpurch = xmlDoc.CreateElement(Resources.XMLTAG_REQUIRESPURCHASE);
                reqpurch.InnerText = m_RequiresPurchase.ToString();
                doc.AppendChild(reqpurch);
            }

            if (m_ProductName.Length > 0)
            {
                XmlNode tempprod = xmlDoc.CreateElement(XMLTAG_PRODUCTNAME);
                tempprod.InnerText = m_ProductName;
                doc.AppendChild(tempprod);

                foreach (KeyValuePair<string, string> entry in m_localizedProductName)
                {
                    XmlNode teltnl = xmlDoc.CreateElement(XMLTAG_LOCALIZEDPRODUCTNAME);
                    XmlAttribute anattr = xmlDoc.CreateAttribute("lang");
                    anattr.Value = entry.Key;
                    teltnl.Attributes.Append(anattr);
                    teltnl.InnerText = entry.Value;
                    doc.AppendChild(teltnl);
                }
                XmlNode tempvoiceprod = xmlDoc.CreateElement(XMLTAG_PRODUCTDESC);
                tempvoiceprod.InnerText = m_productDescription;
                doc.AppendChild(tempvoiceprod);

                foreach (KeyValuePair<string, string> entry in m_localizedProductDesc)
                {
                    XmlNode tempelem = xmlDoc.CreateElement(XMLTAG_LOCALIZEDPRODUCTDESC);
                    XmlAttribute anattr = xmlDoc.CreateAttribute("lang");
                    anattr.Value = entry.Key;
                    tempelem.Attributes.Append(anattr);
                    tempelem.InnerText = entry.Value;
                    doc.AppendChild(tempelem);
                }
                XmlNode tempprodID = xmlDoc.CreateElement(XMLTAG_PRODUCTID);
                tempprodID.InnerText = m_ProductID.ToString();
                doc.AppendChild(tempprodID);
            }


            xmlDoc.AppendChild(doc);
            return xmlDoc;
        }

        /// <summary>
        /// Saves the background's XML manifest to its directory.
        /// </summary>
        public void SaveXml()
        {
            try
            {
                // Save background to file
                string pathName = Path.Combine(m_directory, m_xmlFile);
                XmlDocument save = ToXml();
                save.Save(pathName);
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Overriden ToString, used by the ListBox to display the background
        /// </summary>
        public override string ToString()
        {
            return GetLocalizedName();
        }



        /// <summary>
        /// Retrieves the title of the background, based on the current
        /// user interface culture.
        /// </summary>
        /// <returns>The background title.</returns>
        public string GetLocalizedName()
        {
            string langTitle = this.Title;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
            string twoLetterIso = currentCulture.TwoLetterISOLanguageName.ToLower();
            if (this.LocalizedTitles.ContainsKey(twoLetterIso))
            {
                langTitle = LocalizedTitles[twoLetterIso];

            }
            return langTitle;
        }

        /// <summary>
        /// Retrieves the description of the background effect, based on the current
        /// user interface culture.
        /// </summary>
        /// <returns>The background description.</returns>
        public string GetLocalizedDescription()
        {
            string langDescription = this.Description;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
            string twoLetterIso = currentCulture.TwoLetterISOLanguageName.ToLower();
            if (this.LocalizedDescriptions.ContainsKey(twoLetterIso))
            {
                langDescription = LocalizedDescriptions[twoLetterIso];

            }
            return langDescription;
        }


        /// <summary>
        /// Retrieves the product name based on the current
        /// user interface culture.
        /// </summary>
        /// <returns>The product name.</returns>
        public string GetLocalizedProductName()
        {
            string langProdname = this.ProductName;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
            string twoLetterIso = currentCulture.TwoLetterISOLanguageName.ToLower();
            if (this.LocalizedProductName.ContainsKey(twoLetterIso))
            {
                langProdname = LocalizedProductName[twoLetterIso];

            }
            return langProdname;
        }

        /// <summary>
        /// Retrieves the description of the product, based on the current
        /// user interface culture.
        /// </summary>
        /// <returns>The product description.</returns>
        public string GetLocalizedProductDescription()
        {
            string langdesc = this.ProductDescription;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
            string twoLetterIso = currentCulture.TwoLetterISOLanguageName.ToLower();
            if (this.LocalizedProductDesc.ContainsKey(twoLetterIso))
            {
                langdesc = LocalizedProductDesc[twoLetterIso];

            }
            return langdesc;
        }

        public System.Guid GetObjectID()
        {
          return this.ID;
        }
    }

}
