using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// This Class holds the detailed information for a Licensing Product or Product Suite.
	/// </summary>
	public class LicensingProduct
	{
		#region Constants

		const string RequiresCertificateElement = "RequiresCertificate";
		const string RequiresPurchaseElement = "RequiresPurchase";

		const string ProductElement = "Product";
		const string ProductIDElement = "ProductID";

		const string ProductVersionElement = "ProductVersion";
		const string ProductNameElement = "ProductName";
		const string LocalizedProductNameElement = "LocalizedProductName";
		const string SuiteIDElement = "SuiteID";
		const string SuiteNameElement = "SuiteName";

		const string VersionRequiredElement = "VersionRequired";

		const string SteamDLCIDElement = "SteamDLCID";


		#endregion // Constants

		private string productName;
        private string localizedProductName;
        private int productID;
        private string registration;
        private int versionMajor;

		private string versionMinor;
        private bool requiresCertificate;
        private bool requiresPurchase;
        private int versionRequired;

		private Dictionary<string, string> productNames = new Dictionary<string, string>();
        private Dictionary<string, string> localizedProductNames = new Dictionary<string, string>();

		private bool steamInstalled;
        private int steamDLCID;
        private string packFile; // File Name

		/// <summary>
		/// Default Construtor.
		/// </summary>
		public LicensingProduct()
		{
            versionMajor = 0;
            versionMinor = string.Empty;
            requiresCertificate = false;
            versionRequired = 0;

            registration = SJ.MY(20759);
            productName = string.Empty;
            productID = 0;

            SteamInstalled = false;
            SteamDLCID = 0;
		}

		/// <summary>
		/// Parameterized Constructor.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="productID"></param>
		public LicensingProduct(string name, int productID)
		{
            productName = name;
            this.productID = productID;
            versionMajor = 0;
            versionMinor = string.Empty;
            requiresCertificate = false;
            versionRequired = 0;
            registration = SJ.MY(20759);
			SteamInstalled = false;
			SteamDLCID = 0;

		}

		/// <summary>
		/// Product Name
		/// </summary>
		public string Name
		{
			get { return productName; }

            set { productName = value; }
		}
		
		/// <summary>
		/// Localized Product Name
		/// </summary>
		public string LocalizedName
        {
			get { return localizedProductName; }
			set 
            {
                localizedProductName = value; 
            }
		}

		/// <summary>
		/// Dictionary of Product Names.  Key = 2 letter language code.
		/// </summary>
		public Dictionary<string, string> Names
		{
			get { return productNames; }
		}

		/// <summary>
		/// Dictionary of Localized Product Names.  Key = 2 letter language code.
		/// </summary>
		public Dictionary<string, string> LocalizedNames
		{
			get { return localizedProductNames; }
		}

		/// <summary>
		/// The unique ProductID used in Licensing
		/// </summary>
		public int ProductID
		{
			get 
            {
                return productID; 
            }

            set 
            {
                productID = value; 
            }
		}

		/// <summary>
		/// Version Major Number
		/// </summary>
		public int VersionMajor
		{
			get { return versionMajor; }
			set { versionMajor = value; }
		}

		/// <summary>
		/// Version Minor Number
		/// </summary>
		public string VersionMinor
		{
			get { return versionMinor; }
			set { versionMinor = value; }
		}

		/// <summary>
		/// Does this Product require a Certificate
		/// </summary>
		public bool RequiresCertificate
		{
			get { return requiresCertificate; }
			set { requiresCertificate = value; }
		}

		/// <summary>
		/// Does this Product require a Purchase before the item is usable.  
		/// </summary>
		public bool RequiresPurchase
		{
			get { return requiresPurchase; }
			set { requiresPurchase = value; }
		}

		/// <summary>
		/// Version Required.
		/// </summary>
		public int VersionRequired
		{
			get { return versionRequired; }
			set { versionRequired = value; }
		}

		/// <summary>
		/// Does the product and any suites it belongs to require Registration
		/// </summary>
		public string Registration
		{
            get { return registration; }
			set { registration = value; }
		}

		/// <summary>
		/// Is Steam Installed on the PC
		/// </summary>
		public bool SteamInstalled
		{
			get { return steamInstalled; }
			set { steamInstalled = value; }
		}

		/// <summary>
		/// ID Needed for Steam
		/// </summary>
		public int SteamDLCID
		{
			get { return steamDLCID; }
			set { steamDLCID = value; }
		}

		/// <summary>
		/// File name 
		/// </summary>
		public string PackFile
		{
			get { return packFile; }
			set { packFile = value; }
		}


		/// <summary>
		/// Returns the name for the current UI language, or Name when Names has no entry for it.
		/// The lookup key is lowercased, so a Names key must be a lowercase two-letter code such as
		/// "de".
		/// </summary>
		public string GetName()
		{
			string name = productName;

			string twoLetterLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();

            //// Override if the localization dictionary has a value
            if (productNames.ContainsKey(twoLetterLanguage))
            {
                name = productNames[twoLetterLanguage];
            }

            return name;
		}

        /// <summary>
        /// Same fallback as GetName, but it reads LocalizedNames and falls back to LocalizedName,
        /// which may be null because no constructor sets it.
        /// </summary>
        public string GetLocalizedName()
        {
            string name = LocalizedName;

            string twoLetterLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();

            // Override if the localization dictionary has a value
            if (localizedProductNames.ContainsKey(twoLetterLanguage))
            {
                name = localizedProductNames[twoLetterLanguage];
            }

            return name;
        }

		/// <summary>
		/// Serialize Information
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="parentNode"></param>
		public void Save(XmlDocument xmlDoc, XmlNode parentNode)
		{
            XmlNode root = xmlDoc.CreateElement(SJ.MY(20650));

            XmlNode newChild = xmlDoc.CreateElement(SJ.MY(5438));
            newChild.InnerText = productID.ToString();
            root.AppendChild(newChild);

            newChild = xmlDoc.CreateElement(SJ.MY(5363));
            newChild.InnerText = productName.ToString();
            root.AppendChild(newChild);

			// Store Product Localizations
            foreach (KeyValuePair<string, string> entry in productNames)
			{
				XmlNode nameNode = xmlDoc.CreateElement(SJ.MY(4835));
				XmlAttribute languageAttribute = xmlDoc.CreateAttribute(SJ.MY(4876));
				languageAttribute.Value = entry.Key;
				nameNode.Attributes.Append(languageAttribute);
				nameNode.InnerText = entry.Value;

				root.AppendChild(nameNode);
			}

            newChild = xmlDoc.CreateElement(SJ.MY(20665));
            // Registration must be non-null here or ToString throws. Both constructors set it.
            newChild.InnerText = registration.ToString();
            root.AppendChild(newChild);

            newChild = xmlDoc.CreateElement(SJ.MY(20694));
            newChild.InnerText = versionMajor.ToString();
            root.AppendChild(newChild);

            newChild = xmlDoc.CreateElement(SJ.MY(20709));
            newChild.InnerText = versionMinor.ToString();
            root.AppendChild(newChild);

            newChild = xmlDoc.CreateElement(SJ.MY(5457));
            newChild.InnerText = requiresCertificate.ToString();
            root.AppendChild(newChild);

            newChild = xmlDoc.CreateElement(SJ.MY(5496));
            newChild.InnerText = requiresPurchase.ToString();
            root.AppendChild(newChild);

            newChild = xmlDoc.CreateElement(SJ.MY(20728));
            newChild.InnerText = VersionRequired.ToString();
            root.AppendChild(newChild);
    
            // The element is attached only after all its children are built, so a throw above
            // leaves parentNode unchanged.
            parentNode.AppendChild(root);
            parentNode.AppendChild(xmlDoc.CreateWhitespace(Environment.NewLine));
		}

		/// <summary>
		/// Create the object by reading in an XmlNode.
		/// </summary>
		/// <param name="sourceNode"></param>
		public void Load(XmlNode sourceNode)
		{
            XmlNode node = sourceNode.SelectSingleNode(SJ.MY(5438));
			string text = node.InnerText;
            productID = int.Parse(text);

            node = sourceNode.SelectSingleNode(SJ.MY(5363));
            productName = node.InnerText;

            node = sourceNode.SelectSingleNode(SJ.MY(5529));
			if (node != null)
			{
				SteamDLCID = int.Parse(node.InnerText);
			}

			// Loop through all localizations of the name
            foreach (XmlNode nameNode in sourceNode.SelectNodes(SJ.MY(4835)))
			{
            	XmlAttribute languageAttribute = nameNode.Attributes[SJ.MY(4876)];
				if (languageAttribute != null)
				{
					string language = languageAttribute.Value;
					string localizedText = nameNode.InnerText;
					productNames.Add(language, localizedText);
				}
			}


			node = sourceNode.SelectSingleNode(SJ.MY(20665));
			if (node != null)
			{
                registration = node.InnerText;

			}

			
			node = sourceNode.SelectSingleNode(SJ.MY(20694));
			text = node.InnerText;
            versionMajor = int.Parse(text);

            node = sourceNode.SelectSingleNode(SJ.MY(20709));
            versionMinor = node.InnerText;
            
            node = sourceNode.SelectSingleNode(SJ.MY(5457));
			if (node != null)
			{
                // bool.Parse accepts "True"/"False" in any case, which matches what Save writes
                // with bool.ToString.
                requiresCertificate = bool.Parse(node.InnerText);
			}

			node = sourceNode.SelectSingleNode(SJ.MY(5496));
			if (node != null)
			{
                requiresPurchase = bool.Parse(node.InnerText);
			}

			node = sourceNode.SelectSingleNode(SJ.MY(20728));
			if (node != null)
			{
				VersionRequired = int.Parse(node.InnerText);
			}
		}
	}
}
