/*
 * Shows a dialog that lists add-on presets, sound effect packs, backgrounds and plugins, and lets
 * the user activate the selected one, remove its licence or uninstall it. LoadProducts rebuilds
 * the shared productHolderList from up to four sources chosen by the filter combo box, binds it to
 * the grid and then fills the unbound type and activation cells row by row. Each source builds one
 * nested ProductHolder per product ID and reads install state from an XML file under common
 * application data or from the registry. Licence state comes from comparing NSY.MY(...).Status
 * with PSY.Activated. Every action that changes licence or install state ends by calling
 * LoadProducts again, so the grid always reflects a fresh rebuild.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;

using ZalriDor.VoiceMorph;
using VoiceMorph = ZalriDor.VoiceMorph;
using A;
using ZalriDor.Security.Client.Helpers;

namespace AddOnActivation
{
  public class ActivateAddOns : Form
  {
    /// <summary>
    /// Set only while the Load handler assigns the first filter index, so that
    /// comboBoxFilter_SelectedIndexChanged returns early and the list is not built twice during
    /// start-up.
    /// </summary>
    private bool dropDownFromCode = false;

    /// <summary>
    /// Row model for the grid: one instance per product ID, carrying display text, install and
    /// licence flags, the code used for uninstalling, and the names of the items the product
    /// contains.
    /// </summary>
    public class ProductHolder
    {
      private int productId;
      internal int ProductId
      {
        get { return productId; }
        set { productId = value; }
      }
      private string productName;
      /// <summary>
      /// ProductName is the only public property, so it is the only one the grid's data binding can
      /// reach; the type and activation cells are filled by hand in LoadProducts instead.
      /// </summary>
      public string ProductName
      {
        get { return productName; }
      }
      private string version;
      internal string Version
      {
        get { return version; }
      }
      /// <summary>
      /// Set only when an install record is found, from the Name node in the XML file or from the
      /// matching registry DisplayName.
      /// </summary>
      private string installedName = string.Empty;
      internal string InstalledName
      {
        get { return installedName; }
        set { installedName = value; }
      }
      private string productCode = string.Empty;
      /// <summary>
      /// Holds whatever uninstall identifier was found: the PCode text from the XML file, the text
      /// after "/I" in a registry UninstallString, or the KeyFile of a plugin.
      /// </summary>
      internal string ProductCode
      {
        get { return productCode; }
        set { productCode = value; }
      }
      private bool activated;
      internal bool IsActivated
      {
        get { return activated; }
        set { activated = value; }
      }
      private bool installed;
      internal bool IsInstalled
      {
        get { return installed; }
        set { installed = value; }
      }
      private string description = string.Empty;
      internal string Description
      {
        get { return description; }
        set { description = value; }
      }
      private string statusText = string.Empty;
      internal string StatusText
      {
        get { return statusText; }
        set { statusText = value; }
      }
      /// <summary>
      /// Filled with preset names, sound effect names or background titles; when empty, the
      /// selection handler shows Description instead.
      /// </summary>
      List <string> voices = new List<string>();
      internal List<string> Voices
      {
        get { return voices; }
      }
      private bool requiresPurchase = false;
      internal bool RequiresPurchase
      {
        get { return requiresPurchase; }
        set { requiresPurchase = value; }
      }
      private bool installedFromSteam = false;
      internal bool IsSteamInstalled
      {
        get { return installedFromSteam; }
        set { installedFromSteam = value; }
      }
      private int steamDlcId = 0;
      internal int SteamDlcId
      {
        get { return steamDlcId; }
        set { steamDlcId = value; }
      }
      /// <summary>
      /// Every new holder starts not activated and not installed, with empty status and
      /// description; the Products* methods set the real state afterwards.
      /// </summary>
      public ProductHolder(int productId, string productName, string version)
      {
        this.productId = productId;
        this.productName = productName;
        this.version = version;
        this.activated = false;
        this.installed = false;
        this.statusText = string.Empty;
        this.description = string.Empty;
        this.IsSteamInstalled = false;
      }
      public void AddVoice(string voice)
      {
        voices.Add(voice);
      }
    }

    /// <summary>
    /// The single list bound to the grid; it is cleared and refilled on every LoadProducts call,
    /// and GetItemInGridView searches it for duplicates while it is being filled.
    /// </summary>
    List <ProductHolder> productHolderList = new List<ProductHolder>();

    /// <summary>
    /// Column names used both when creating the columns and when looking cells up by name in the
    /// row loop, so both uses must stay in step.
    /// </summary>
    private const string columnName = "ColumnName";
    private const string columnInstalled = "ColumnInstalled";
    private const string columnActivated = "ColumnActivated";

    public ActivateAddOns()
    {
      InitializeComponent();
    }

    /// <summary>
    /// DesignMode is checked so the designer host does not touch the product managers or the
    /// registry when the form is opened for editing.
    /// </summary>
    private void ActivateAddOns_Load(object sender, EventArgs e)
    {
      if( !this.DesignMode )
      {
        // Selecting index 0 ("all", per the checks in LoadProducts) raises SelectedIndexChanged;
        // the flag suppresses that handler so LoadProducts runs exactly once, on the next line.
        dropDownFromCode = true;
        comboBoxFilter.SelectedIndex = 0;
        dropDownFromCode = false;
        LoadProducts();
      }
    }

    /// <summary>
    /// Rebuilds the grid from scratch: the DataSource is unbound and every column, including the
    /// designer's, is removed and recreated, so the column setup here is the one that actually
    /// shows.
    /// </summary>
    private void LoadProducts()
    {
      dataGridView1.DataSource = null;
      dataGridView1.Columns.Clear();

      DataGridViewTextBoxColumn columnNamed = new DataGridViewTextBoxColumn();
      columnNamed.Name = columnName;
      columnNamed.HeaderText = VoiceMorph.Properties.Resources.NAME;
      columnNamed.DataPropertyName = "ProductName";
      columnNamed.Width = 300;
      columnNamed.FillWeight = 149.0F;
      columnNamed.DisplayIndex = 0;
      dataGridView1.Columns.Add(columnNamed);

      DataGridViewTextBoxColumn columnInstd = new DataGridViewTextBoxColumn();
      columnInstd.Name = columnInstalled;
      columnInstd.HeaderText = VoiceMorph.Properties.Resources.TYPE;
      columnInstd.Width = 145;
      columnInstd.FillWeight = 90.0F;
      columnInstd.DisplayIndex = 1;
      dataGridView1.Columns.Add(columnInstd);

      DataGridViewImageColumn columnActivate = new DataGridViewImageColumn();
      columnActivate.Name = columnActivated;
      columnActivate.HeaderText = VoiceMorph.Properties.Resources.ACTIVATED;
      columnActivate.Width = 76;
      columnActivate.FillWeight = 52.0F;
      columnActivate.DisplayIndex = 2;
      dataGridView1.Columns.Add(columnActivate);

      // Cleared before any source runs because GetItemInGridView and the IsSteamInstalled
      // duplicate checks look only at what earlier sources added in this same pass.
      productHolderList.Clear();

      // Filter index 0 includes every source; indexes 1 to 4 each select one source. The order
      // matters: a product ID or non-zero SteamDlcId already added by an earlier source makes
      // later sources skip that product.
      if( comboBoxFilter.SelectedIndex == 0 ||
          comboBoxFilter.SelectedIndex == 1 )
      {
        ProductsFromVoicePacks(ref productHolderList);
      }
      if( comboBoxFilter.SelectedIndex == 0 ||
          comboBoxFilter.SelectedIndex == 2 )
      {
        ProductsFromSoundEffectPacks(ref productHolderList);
      }
      if( comboBoxFilter.SelectedIndex == 0 ||
          comboBoxFilter.SelectedIndex == 3 )
      {
        ProductsFromBackgrounds(ref productHolderList);
      }
      if( comboBoxFilter.SelectedIndex == 0 ||
          comboBoxFilter.SelectedIndex == 4 )
      {
        ProductsFromPlugins(ref productHolderList);
      }

      // Binding happens after the list is complete; the row loop below depends on every row having
      // a ProductHolder as its DataBoundItem.
      dataGridView1.DataSource = productHolderList;

      foreach( DataGridViewRow row in dataGridView1.Rows )
      {
        DataGridViewCell cellActivate = row.Cells[columnActivated];
        ProductHolder ph = row.DataBoundItem as ProductHolder;
        // Image index 1 is the checkmark and index 0 the red X, following the key order set in
        // InitializeComponent.
        if( ph.IsActivated == true )
          cellActivate.Value = imageList1.Images[1];
        else 
          cellActivate.Value = imageList1.Images[0];

        DataGridViewCell cellType = row.Cells[columnInstalled];
        cellType.Value = ph.StatusText;
      }

      // With nothing listed, the labels show a not-found message and both action buttons are
      // hidden; this method never shows them again, which only the selection handler does.
      if( productHolderList.Count == 0 )
      {
        labelProduct.Text      = VoiceMorph.Properties.Resources.ADDONS_NOT_FOUND;
        labelContainsVoices.Text = VoiceMorph.Properties.Resources.ADDONS_VISIT_SB;
        buttonActivate.Visible   = false;
        buttonUninstall.Visible  = false;
      }
    }

    /// <summary>
    /// Several presets can share one ProductID: the first creates the holder and each later one
    /// only appends its localized name. For example, two presets with ProductID 5 give one row
    /// whose Voices hold both names. IDs of 1 or less, or presets without a library, get no row.
    /// </summary>
    private void ProductsFromVoicePacks( ref List <ProductHolder> dataGridItemCollection )
    {
      foreach( PresetItem item in PresetContainer.Instance.Presets )
      {
        ProductHolder phForThis = GetItemInGridView(item.ProductID);
        if( phForThis == null )
        {
          // The library is fetched only when no row for this ID exists yet, so its data is read
          // once per product ID.
          LicensingProduct preset = PresetContainer.Instance.GetLibrary( item );
          if( preset != null && preset.ProductID > 1 )
          {
            bool forceddIsNotInGridView = true;
            // A product flagged SteamInstalled is skipped when a row with the same non-zero
            // SteamDlcId is already in the list; phForThis then stays null and the preset name is
            // not added anywhere.
            if( preset.SteamInstalled )
            {
              foreach( ProductHolder steamChecker in dataGridItemCollection )
              {
                if( steamChecker.IsSteamInstalled )
                {
                  if( ( steamChecker.SteamDlcId != 0 ) && ( steamChecker.SteamDlcId == preset.SteamDLCID ) )
                  {
                    forceddIsNotInGridView = false;
                    break;
                  }
                }
              }
            }
            if( forceddIsNotInGridView )
            {
              phForThis = new ProductHolder( item.ProductID, preset.GetName(), preset.VersionMajor + "." + preset.VersionMinor );
              phForThis.IsActivated = true;
              phForThis.IsSteamInstalled = preset.SteamInstalled;
              phForThis.SteamDlcId = preset.SteamDLCID;
              // Only products not flagged SteamInstalled get an install lookup: the XML file
              // first, then the uninstall keys only when the file had no match.
              if( phForThis.IsSteamInstalled == false )
              {
                phForThis.StatusText = VoiceMorph.Properties.Resources.FREE_VOICE_ADDON;
                if( !FoundInAddOnsFile( phForThis ) )
                  phForThis.IsInstalled = FoundInUninstallKeys(phForThis);
              }
              else
              {
                phForThis.StatusText = VoiceMorph.Properties.Resources.STEAM_DLC;
              }

              // A paid product is always marked installed and shows the premium status text unless
              // flagged SteamInstalled; its activation is reset and then set again only by the
              // licence check in PurchaseRequired.
              if( preset.RequiresPurchase )
              {
                phForThis.RequiresPurchase = true;
                phForThis.IsActivated = false;
                phForThis.IsInstalled = true;
                if( phForThis.IsSteamInstalled == false )
                  phForThis.StatusText = VoiceMorph.Properties.Resources.PREMIUM_VOICE_ADDON;
                PurchaseRequired( phForThis );
              }

              dataGridItemCollection.Add(phForThis);
            }
          }
        }
        // Runs both for a holder found by GetItemInGridView and for one created above.
        if( (phForThis != null) )
          phForThis.AddVoice( item.GetLocalizedName() );
      }
    }

    /// <summary>
    /// Follows the same steps as ProductsFromVoicePacks with three differences: IsProtected marks a
    /// paid pack, the pack's effect names fill Voices, and a pack whose ID is already listed is
    /// skipped without adding anything.
    /// </summary>
    private void ProductsFromSoundEffectPacks( ref List <ProductHolder> dataGridItemCollection )
    {
      foreach( SoundEffectPack sp in SfxManager.Instance.Sets )
      {
        if( sp.PackId > 1 )
        {
          ProductHolder phForThis = GetItemInGridView(sp.PackId);
          if( phForThis == null )
          {
            bool forceddIsNotInGridView = true;
            if( sp.SteamInstalled )
            {
              foreach (ProductHolder steamChecker in dataGridItemCollection)
              {
                if (steamChecker.IsSteamInstalled)
                {
                  if ((steamChecker.SteamDlcId != 0) && (steamChecker.SteamDlcId == sp.SteamDLCID))
                  {
                    forceddIsNotInGridView = false;
                    break;
                  }
                }
              }
            }
            if( forceddIsNotInGridView )
            {
              phForThis = new ProductHolder( sp.PackId, sp.GetLocalizedName(), sp.Version.ToString() );
              phForThis.IsActivated = true;
              phForThis.IsSteamInstalled = sp.SteamInstalled;
              phForThis.SteamDlcId = sp.SteamDLCID;

              foreach( SoundEffect soundEffectItem in sp.Effects )
                phForThis.Voices.Add(soundEffectItem.GetLocalizedName());

              if( phForThis.IsSteamInstalled == false )
              {
                phForThis.StatusText = VoiceMorph.Properties.Resources.FREE_SOUNDFX_ADDON;
                if( !FoundInAddOnsFile(phForThis) )
                  phForThis.IsInstalled = FoundInUninstallKeys(phForThis);
              }
              else
              {
                phForThis.StatusText = VoiceMorph.Properties.Resources.STEAM_DLC;
              }

              if( sp.IsProtected )
              {
                phForThis.RequiresPurchase = true;
                phForThis.IsActivated = false;
                phForThis.IsInstalled = true;
                if( phForThis.IsSteamInstalled == false )
                  phForThis.StatusText = VoiceMorph.Properties.Resources.PREMIUM_SOUNDFX_ADDON;
                PurchaseRequired(phForThis);
              }

              dataGridItemCollection.Add( phForThis );
            }
          }
        }
      }
    }

    /// <summary>
    /// Background items are grouped by product: the first item with a given ProductID creates the
    /// row and every item, including the first, appends its Title.
    /// </summary>
    private void ProductsFromBackgrounds( ref List<ProductHolder> dataGridItemCollection)
    {
      List <BackgroundItem> backgroundItemList = BackgroundManager.Instance.GetAllBackgrounds();

      foreach( BackgroundItem bgItem in backgroundItemList )
      {
        // Three product names are mapped to fixed IDs before the lookup, so all items with one of
        // these names fall into a single row.
        if( bgItem.ProductName == "City Backgrounds" ) bgItem.ProductID = 70001;
        else if( bgItem.ProductName == "Nature Backgrounds" ) bgItem.ProductID = 70002;
        else if( bgItem.ProductName.StartsWith("People and Places") ) bgItem.ProductID = 70003;

        ProductHolder phForThis = GetItemInGridView(bgItem.ProductID);

        // Items whose product name starts with "Default" never create a row, but they still add
        // their title to an existing row with the same ID.
        if( phForThis == null && !bgItem.ProductName.StartsWith("Default"))
        {
          bool forceddIsNotInGridView = true;
          if( bgItem.SteamInstalled )
          {
            foreach( ProductHolder steamChecker in dataGridItemCollection )
            {
              if( steamChecker.IsSteamInstalled )
              {
                if( (steamChecker.SteamDlcId != 0) && ( steamChecker.SteamDlcId == bgItem.SteamDLCID ) )
                {
                  forceddIsNotInGridView = false;
                  break;
                }
              }
            }
          }
          if( forceddIsNotInGridView )
          {
            phForThis = new ProductHolder( bgItem.ProductID, bgItem.GetLocalizedProductName(), string.Empty);
            phForThis.IsActivated = true;
            phForThis.IsSteamInstalled = bgItem.SteamInstalled;
            phForThis.SteamDlcId = bgItem.SteamDLCID;

            if( phForThis.IsSteamInstalled == false )
            {
              phForThis.StatusText = VoiceMorph.Properties.Resources.BACKGROUND_ADDON;
              if( !FoundInAddOnsFile(phForThis) )
                phForThis.IsInstalled = FoundInUninstallKeys(phForThis);
            }
            else
            {
              phForThis.StatusText = VoiceMorph.Properties.Resources.STEAM_DLC;
            }

            if( bgItem.RequiresPurchase )
            {
              phForThis.RequiresPurchase = true;
              phForThis.IsActivated = false;
              phForThis.IsInstalled = true;
              if( phForThis.IsSteamInstalled == false )
                phForThis.StatusText = VoiceMorph.Properties.Resources.PREMIUM_BACKGROUND_ADDON;
              PurchaseRequired(phForThis);
            }

            // Adds to the field rather than the parameter; LoadProducts passes the field itself,
            // so both names refer to the same list.
            productHolderList.Add( phForThis );
          }
        }
        if( phForThis != null )
          phForThis.AddVoice( bgItem.Title );
      }
    }

    /// <summary>
    /// Every plugin gets a row, with no duplicate check; plugins are always treated as installed
    /// paid products with version "1.0", and activation is taken from the licence check.
    /// </summary>
    private void ProductsFromPlugins(ref List <ProductHolder> dataGridItemCollection)
    {
      //Add Plug-ins.
      foreach( PluginDescriptor plugin in PluginManager.Instance.Plugins )
      {
        ProductHolder phForThis = new ProductHolder( plugin.Plugin.GetProductID(),
                                                     plugin.Plugin.GetMenuName(),
                                                     "1.0" );
        phForThis.StatusText = "MorphVOX Pro Plugin";
        phForThis.IsActivated = false;
        phForThis.IsInstalled = true;
        phForThis.RequiresPurchase = true;
        phForThis.IsSteamInstalled = plugin.SteamInstalled;
        phForThis.SteamDlcId = plugin.SteamDLCID;
        phForThis.Description = plugin.Plugin.GetProductDescription();
        // The key file is stored as the product code; GetUninstallGuidForItem falls back to it and
        // UninstallAddOn passes it to RemovePluginByKeyFile.
        phForThis.ProductCode = plugin.KeyFile;
        PurchaseRequired(phForThis);
        dataGridItemCollection.Add(phForThis);
      }
    }

    /// <summary>
    /// Sets IsActivated to true only when the status returned by NSY.MY for the product ID equals
    /// PSY.Activated, and to false for any other status.
    /// </summary>
    private void PurchaseRequired(ProductHolder ph)
    {
      string installedPath = string.Empty;
      int versionInstalled = 0;
      if( PSY.Activated == NSY.MY( ph.ProductId ).Status )
        ph.IsActivated = true;
      else
        ph.IsActivated = false;
    }

    /// <summary>
    /// Linear search of productHolderList returning the first row with this ID, or null when none
    /// matches.
    /// </summary>
    private ProductHolder GetItemInGridView(int productId)
    {
      ProductHolder returnValue = null;
      foreach( ProductHolder it in productHolderList )
      {
        if( it.ProductId == productId )
        {
          returnValue = it;
          break;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Runs on every selection change, including the changes that rebinding causes; only the first
    /// selected row is used, since MultiSelect is off.
    /// </summary>
    private void dataGridView1_SelectionChanged(object sender, EventArgs e)
    {
      if( dataGridView1.SelectedRows.Count > 0 )
      {
        DataGridViewRow row = dataGridView1.SelectedRows[0];
        ProductHolder ph = row.DataBoundItem as ProductHolder;
        
        labelProduct.Text = ph.ProductName;
        string clipText = string.Empty;

        // Names are joined after the CONTAINS prefix, e.g. Voices ["A", "B"] gives "<CONTAINS>: A,
        // B"; items with no names, such as plugins, show their Description.
        if( ph.Voices.Count > 0)
        {
          clipText = VoiceMorph.Properties.Resources.CONTAINS + ": ";
          bool first = true;
          foreach( string s in ph.Voices )
          {
            if( !first )
              clipText += ", ";
            clipText += s;
            first = false;
          }
        }
        else
        {
          clipText = ph.Description;
        }

        labelContainsVoices.Text = clipText;

        // The activate button is shown only for paid products; its caption then switches between
        // activating and removing the licence according to IsActivated.
        if( ph.RequiresPurchase )
        {
          if( !ph.IsActivated || !ph.IsSteamInstalled )
          {
            buttonActivate.Visible = true;
            SetButtonActivateText(ph.IsActivated);
          }
        }
        else
        {
          buttonActivate.Visible = false;
        }

        // Uninstall is offered only for products not flagged SteamInstalled that were found
        // installed.
        buttonUninstall.Visible = ( ph.IsSteamInstalled ? false : ph.IsInstalled );
      }
    }

    /// <summary>
    /// Scans the subkeys of the key opened below for one whose Publisher starts with the fixed
    /// prefix and whose DisplayName equals the name mapped to this product ID. Any exception is
    /// swallowed and leaves the result false.
    /// </summary>
    private bool FoundInUninstallKeys(ProductHolder ph )
    {
      bool returnValue = false;
      try
      {
        string displayName = GetDisplayNameForProductId(ph.ProductId);
        RegistryKey key = Registry.LocalMachine;
        key = key.OpenSubKey(  "", false );

        string [] subKeyNames = key.GetSubKeyNames();
        foreach( string subKeyName in subKeyNames )
        {
          RegistryKey subKey = key.OpenSubKey(subKeyName);
          object publisher = subKey.GetValue( "Publisher" );
          if( publisher != null )
          {
            string strPublisher = (string) publisher;
            if( strPublisher.StartsWith("ZalriDor") )
            {
              object name = subKey.GetValue( "DisplayName" );
              if( name != null )
              {
                string strName = (string) name;
                if( strName == displayName )
                {
                  ph.InstalledName = displayName;
                  object uninstallValue = subKey.GetValue( "UninstallString" );
                  string strUninstallValue = (string)uninstallValue;
                  // The product code is the text after "/I" in the uninstall string, e.g.
                  // "MsiExec.exe /I{ABC}" gives "{ABC}", which later becomes the argument to
                  // msiexec /x.
                  int guidIndex = strUninstallValue.IndexOf("/I");
                  if( guidIndex < strUninstallValue.Length - 4 )
                  {
                    string guidValue = strUninstallValue.Substring( guidIndex + 2 );
                    ph.ProductCode = guidValue;
                    returnValue = true;
                    break;
                  }
                }
              }
            }
          }
        }
      }
      catch{ }

      return returnValue;
    }

    /// <summary>
    /// Looks the product up in VoicePack.xml under common application data, falling back to the
    /// roaming application data folder if the first call throws. The two fixed subfolders are
    /// created if missing even when only reading. On a match it sets ProductCode, InstalledName and
    /// IsInstalled.
    /// </summary>
    private bool FoundInAddOnsFile( ProductHolder ph )
    {
      bool returnValue = false;
      
      string goofyUGH = string.Empty;
      try
      {
        string temp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        goofyUGH += temp;
      }
      catch
      {
        try
        {
          string temp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
          goofyUGH += temp;
        }
        catch{ }
      }
      try
      {
        if( goofyUGH != string.Empty )
        {
          if( !Directory.Exists(goofyUGH) )
            Directory.CreateDirectory(goofyUGH);

          string appData = Path.Combine( goofyUGH, "ZalriDor" );
          if( !Directory.Exists(appData) )
            Directory.CreateDirectory(appData);

          string appDataMV = Path.Combine(appData, "MorphVOX");
          if( !Directory.Exists(appDataMV) )
            Directory.CreateDirectory(appDataMV);


          string voicePackFile = Path.Combine(appDataMV, "VoicePack.xml");
          if( File.Exists(voicePackFile) )
          {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the loader from fetching external DTDs or entities referenced
            // by the file.
            doc.XmlResolver = null;
            doc.Load(voicePackFile);

            XmlNode voicePacksNode = doc.SelectSingleNode("VoicePacks");
            if( voicePacksNode != null )
            {
              XmlNodeList voicePackNodes = voicePacksNode.SelectNodes( "VoicePack" );
              foreach( XmlNode voicePackNode in voicePackNodes )
              {
                XmlNode nameNode      = voicePackNode.SelectSingleNode("Name");
                XmlNode productIdNode = voicePackNode.SelectSingleNode("ProductID");
                XmlNode nodePCode     = voicePackNode.SelectSingleNode("PCode");
                // Exact text comparison: ID 42 matches only "42", not " 42". A VoicePack element
                // without ProductID, Name or PCode throws, and the catch below turns that into
                // false.
                if( productIdNode.InnerText == ph.ProductId.ToString() )
                {
                  ph.ProductCode   = nodePCode.InnerText;
                  ph.InstalledName = nameNode.InnerText;
                  ph.IsInstalled = true;
                  returnValue = true;
                  break;
                }
              }
            }
          }
        }
      }
      catch{}
      
      return returnValue;
    }

    /// <summary>
    /// Reads the embedded resource as ASCII lines of the form "id,name", e.g. "42,Some Pack" maps
    /// 42 to "Some Pack". Lines without exactly one comma are skipped, and the result is empty when
    /// the resource or the ID is missing.
    /// </summary>
    private string GetDisplayNameForProductId(int productId)
    {
      string returnValue = string.Empty;
      Assembly a = Assembly.GetEntryAssembly();
      Stream s = a.GetManifestResourceStream("ZalriDor.VoiceMorph.Resources.AddOnInstallMap.txt");
      if( s != null )
      {
        int streamLength = (int)s.Length;
        byte[] array = new byte[streamLength];
        s.Read(array, 0, streamLength);
        string contents = System.Text.Encoding.ASCII.GetString(array);
        s.Close();
        // Carriage returns are removed so both CRLF and LF files split into lines without a
        // trailing "\r" on the name.
        contents = contents.Replace("\r", "");
        string[] lines = contents.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        foreach( string line in lines )
        {
          string[] pair = line.Split( new char[] {','} ) ;
          if( pair.Length != 2 )
            continue;
          if( pair[0] == productId.ToString() )
          {
            returnValue = pair[1];
            break;
          }
        }
      }
      return returnValue;
    }

    /// <summary>
    /// An activated product shows the remove-licence caption in dark red; otherwise the activate
    /// caption is shown in green.
    /// </summary>
    private void SetButtonActivateText( bool activated )
    {
      if( activated )
      {
        this.buttonActivate.Text = VoiceMorph.Properties.Resources.REMOVE_LICENSE;
        this.buttonActivate.ForeColor = Color.DarkRed;
      }
      else
      {
        this.buttonActivate.Text = VoiceMorph.Properties.Resources.ACTIVATE_ADDON;
        this.buttonActivate.ForeColor = Color.ForestGreen;
      }
    }

    /// <summary>
    /// Toggles the selected product: it activates an unlicensed one, or removes the licence after
    /// confirmation. Both paths may call LoadProducts, but ph is the holder read before the rebind,
    /// and its IsActivated sets the caption.
    /// </summary>
    private void buttonActivate_Click(object sender, EventArgs e)
    {
      if( dataGridView1.SelectedRows.Count > 0 )
      {
        DataGridViewRow row = dataGridView1.SelectedRows[0];
        ProductHolder ph = row.DataBoundItem as ProductHolder;
        int productId = ph.ProductId;
        if( !ph.IsActivated )
          ActivateAddon(ph, productId);
        else
          DeleteTypeLicense(ph, productId);
        SetButtonActivateText(ph.IsActivated);
      }
    }

    /// <summary>
    /// If the status already equals PSY.Activated, nothing else is called; otherwise NSY.MY is
    /// called with this form, the name, the ID and "1.0", and the status is checked again. The grid
    /// is rebuilt only on success.
    /// </summary>
    private void ActivateAddon(ProductHolder ph, int productId)
    {
      bool actAddOn = false;
      string keyValue;
      int version;
      if( PSY.Activated == NSY.MY( productId ).Status )
      {
        actAddOn = true;
      }
      else
      {
        System.Drawing.Icon productIcon = null;
        PluginDescriptor plugin = PluginManager.Instance.GetPluginDescriptor(productId);
        if( plugin != null )
        {
          productIcon = plugin.Icon;
        }
        NSY.MY( this, ph.ProductName, productId, "1.0" );
        if( PSY.Activated == NSY.MY( productId ).Status )
        {
          actAddOn = true;
        }
      }

      if( actAddOn )
      {
        ph.IsActivated = true;
        LoadProducts();
      }
    }

    /// <summary>
    /// The licence is deleted only after a Yes answer; No leaves the licence and the grid
    /// unchanged.
    /// </summary>
    private void DeleteTypeLicense( ProductHolder ph, int productId )
    {
      if( DialogResult.Yes == MessageBox.Show(this, 
          VoiceMorph.Properties.Resources.DELETELICENSE_TEXT,
          VoiceMorph.Properties.Resources.DELETELICENSE_TITLE,
          MessageBoxButtons.YesNo) )
      {     
        NSY.DeleteLicence( productId );
        ph.IsActivated = false;
        LoadProducts();
      }
    }

    /// <summary>
    /// Unlike the button, a double click only ever activates and never offers to remove a licence.
    /// </summary>
    private void dataGridView1_DoubleClick(object sender, EventArgs e)
    {
      if( dataGridView1.SelectedRows.Count > 0 )
      {
        DataGridViewRow row = dataGridView1.SelectedRows[0];
        ProductHolder ph = row.DataBoundItem as ProductHolder;
        int productId = ph.ProductId;
        if( !ph.IsActivated )
          ActivateAddon(ph, productId);
        SetButtonActivateText( ph.IsActivated );
      }
    }

    private void buttonUninstall_Click(object sender, EventArgs e)
    {
      if( dataGridView1.SelectedRows.Count > 0 )
      {
        DataGridViewRow row = dataGridView1.SelectedRows[0];
        ProductHolder ph = row.DataBoundItem as ProductHolder;
        DialogResult dialogResult = MessageBox.Show( 
          string.Format(VoiceMorph.Properties.Resources.UNINSTALL_ADDON_WARNING, ph.ProductName),
          VoiceMorph.Properties.Resources.UINSTALL_ADDON_CAPTION,
          MessageBoxButtons.YesNo );
        if( DialogResult.Yes == dialogResult )
        {
          // A loaded plugin with this product ID is removed before the installer runs.
          if( PluginManager.Instance.GetPlugin( ph.ProductId ) != null ) 
          {
            PluginManager.Instance.RemovePlugin( ph.ProductId );
          }
          
          string keyValue = GetUninstallGuidForItem(ph);
          
          UninstallAddOn(keyValue);
        }
      }
    }

    /// <summary>
    /// Starts from the ProductCode already on the holder and replaces it with the PCode of the
    /// first AddOn element in AddOns.xml whose ProductID text matches. Any error, including a
    /// missing child node, leaves the earlier value.
    /// </summary>
    private string GetUninstallGuidForItem(ProductHolder productHolder)
    {
      int productId = productHolder.ProductId;
      string keyValue = productHolder.ProductCode;

      string goofyUGH = string.Empty;
      try
      {
        string temp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        goofyUGH += temp;
      }
      catch
      {
        try
        {
          string temp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
          goofyUGH += temp;
        }
        catch{ }
      }
      try
      {
        if( goofyUGH != string.Empty )
        {
          if( !Directory.Exists(goofyUGH) )
            Directory.CreateDirectory(goofyUGH);

          string appData = Path.Combine( goofyUGH, "ZalriDor" );
          if( !Directory.Exists(appData) )
            Directory.CreateDirectory(appData);

          string appDataMV = Path.Combine(appData, "MorphVOX");
          if( !Directory.Exists(appDataMV) )
            Directory.CreateDirectory(appDataMV);


          string AddOns = Path.Combine(appDataMV, "AddOns.xml");

          if( File.Exists(AddOns) )
          {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(AddOns);

            XmlNode addOnsNode = doc.SelectSingleNode("AddOns");
            if( addOnsNode != null )
            {
              XmlNodeList addOnNodes = addOnsNode.SelectNodes( "AddOn" );
              foreach( XmlNode addOnNode in addOnNodes )
              {
                XmlNode productIdNode = addOnNode.SelectSingleNode("ProductID");
                XmlNode nodePCode     = addOnNode.SelectSingleNode("PCode");
                if( productIdNode.InnerText == productId.ToString() )
                {
                  keyValue = nodePCode.InnerText;
                  break;
                }
              }
            }
          }
        }
      }
      catch{}

      return keyValue;
    }

    /// <summary>
    /// Plugin watchers stay paused from before the plugin is removed until the presets, sound sets
    /// and grid have been reloaded.
    /// </summary>
    private void UninstallAddOn(string keyValue)
    {
      PluginManager.Instance.SetWatchersPaused(true);
      PluginManager.Instance.RemovePluginByKeyFile(keyValue);
      // Quotes are stripped and spaces trimmed before the code is re-quoted, e.g. "\"{ABC}\" "
      // becomes {ABC}; a null key becomes an empty string.
      string productCode = (keyValue ?? string.Empty).Replace("\"", string.Empty).Trim();
      System.Diagnostics.Process process = System.Diagnostics.Process.Start("msiexec.exe", "/x \"" + productCode + "\" /passive");
      // Waits at most 30000 ms (30 s), then the reloads run whether or not the installer has
      // finished.
      process.WaitForExit(30000);
      PresetContainer.Instance.Load();
      SfxManager.Instance.Reload();
      LoadProducts();
      PluginManager.Instance.SetWatchersPaused(false);
    }

    /// <summary>
    /// Rebuilds the list for the newly chosen filter, except when the Load handler sets the index
    /// itself.
    /// </summary>
    private void comboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
    {
      if( dropDownFromCode == true )
        return;
      LoadProducts();
    }

    /// <summary>
    /// Designer layout: the three grid columns created here are removed by LoadProducts. The five
    /// combo box items line up with filter indexes 0 to 4, and btnOK's DialogResult closes the form
    /// when it is shown modally.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivateAddOns));
      this.ColumnPackName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnInstalled = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnActivated = new System.Windows.Forms.DataGridViewImageColumn();
      this.buttonUninstall = new System.Windows.Forms.Button();
      this.panelTop = new System.Windows.Forms.Panel();
      this.labelContainsVoices = new System.Windows.Forms.Label();
      this.buttonActivate = new System.Windows.Forms.Button();
      this.labelProduct = new System.Windows.Forms.Label();
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.btnOK = new System.Windows.Forms.Button();
      this.labelFilter = new System.Windows.Forms.Label();
      this.comboBoxFilter = new System.Windows.Forms.ComboBox();
      this.panelTop.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.SuspendLayout();
      // 
      // ColumnPackName
      // 
      this.ColumnPackName.DataPropertyName = "ProductName";
      this.ColumnPackName.FillWeight = 149.2386F;
      resources.ApplyResources(this.ColumnPackName, "ColumnPackName");
      this.ColumnPackName.Name = "ColumnPackName";
      this.ColumnPackName.ReadOnly = true;
      // 
      // ColumnInstalled
      // 
      resources.ApplyResources(this.ColumnInstalled, "ColumnInstalled");
      this.ColumnInstalled.Name = "ColumnInstalled";
      this.ColumnInstalled.ReadOnly = true;
      // 
      // ColumnActivated
      // 
      this.ColumnActivated.FillWeight = 32.76142F;
      resources.ApplyResources(this.ColumnActivated, "ColumnActivated");
      this.ColumnActivated.Name = "ColumnActivated";
      this.ColumnActivated.ReadOnly = true;
      this.ColumnActivated.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.ColumnActivated.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      // 
      // buttonUninstall
      // 
      this.buttonUninstall.AccessibleDescription = null;
      this.buttonUninstall.AccessibleName = null;
      resources.ApplyResources(this.buttonUninstall, "buttonUninstall");
      this.buttonUninstall.BackgroundImage = null;
      this.buttonUninstall.Font = null;
      this.buttonUninstall.Name = "buttonUninstall";
      this.buttonUninstall.UseVisualStyleBackColor = true;
      this.buttonUninstall.Click += new System.EventHandler(this.buttonUninstall_Click);
      // 
      // panelTop
      // 
      this.panelTop.AccessibleDescription = null;
      this.panelTop.AccessibleName = null;
      resources.ApplyResources(this.panelTop, "panelTop");
      this.panelTop.BackColor = System.Drawing.Color.FromArgb(((byte)(64)), ((byte)(64)), ((byte)(64)));
      this.panelTop.BackgroundImage = null;
      this.panelTop.Controls.Add(this.buttonUninstall);
      this.panelTop.Controls.Add(this.labelContainsVoices);
      this.panelTop.Controls.Add(this.buttonActivate);
      this.panelTop.Controls.Add(this.labelProduct);
      this.panelTop.Font = null;
      this.panelTop.Name = "panelTop";
      // 
      // labelContainsVoices
      // 
      this.labelContainsVoices.AccessibleDescription = null;
      this.labelContainsVoices.AccessibleName = null;
      resources.ApplyResources(this.labelContainsVoices, "labelContainsVoices");
      this.labelContainsVoices.AutoEllipsis = true;
      this.labelContainsVoices.Font = null;
      this.labelContainsVoices.ForeColor = System.Drawing.Color.White;
      this.labelContainsVoices.Name = "labelContainsVoices";
      // 
      // buttonActivate
      // 
      this.buttonActivate.AccessibleDescription = null;
      this.buttonActivate.AccessibleName = null;
      resources.ApplyResources(this.buttonActivate, "buttonActivate");
      this.buttonActivate.BackgroundImage = null;
      this.buttonActivate.ForeColor = System.Drawing.Color.ForestGreen;
      this.buttonActivate.Name = "buttonActivate";
      this.buttonActivate.UseVisualStyleBackColor = true;
      this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
      // 
      // labelProduct
      // 
      this.labelProduct.AccessibleDescription = null;
      this.labelProduct.AccessibleName = null;
      resources.ApplyResources(this.labelProduct, "labelProduct");
      this.labelProduct.ForeColor = System.Drawing.Color.PaleGoldenrod;
      this.labelProduct.Name = "labelProduct";
      // 
      // dataGridView1
      // 
      this.dataGridView1.AccessibleDescription = null;
      this.dataGridView1.AccessibleName = null;
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeColumns = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      resources.ApplyResources(this.dataGridView1, "dataGridView1");
      this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridView1.BackgroundImage = null;
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnPackName,
            this.ColumnInstalled,
            this.ColumnActivated});
      this.dataGridView1.Font = null;
      this.dataGridView1.MultiSelect = false;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView1.DoubleClick += new System.EventHandler(this.dataGridView1_DoubleClick);
      this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListActivated.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "RedX.png");
      this.imageList1.Images.SetKeyName(1, "CheckmarkGreen.png");
      // 
      // btnOK
      // 
      this.btnOK.AccessibleDescription = null;
      this.btnOK.AccessibleName = null;
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.BackgroundImage = null;
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Font = null;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // labelFilter
      // 
      this.labelFilter.AccessibleDescription = null;
      this.labelFilter.AccessibleName = null;
      resources.ApplyResources(this.labelFilter, "labelFilter");
      this.labelFilter.Font = null;
      this.labelFilter.Name = "labelFilter";
      // 
      // comboBoxFilter
      // 
      this.comboBoxFilter.AccessibleDescription = null;
      this.comboBoxFilter.AccessibleName = null;
      resources.ApplyResources(this.comboBoxFilter, "comboBoxFilter");
      this.comboBoxFilter.BackgroundImage = null;
      this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxFilter.Font = null;
      this.comboBoxFilter.FormattingEnabled = true;
      this.comboBoxFilter.Items.AddRange(new object[] {
            resources.GetString("comboBoxFilter.Items"),
            resources.GetString("comboBoxFilter.Items1"),
            resources.GetString("comboBoxFilter.Items2"),
            resources.GetString("comboBoxFilter.Items3"),
            resources.GetString("comboBoxFilter.Items4")});
      this.comboBoxFilter.Name = "comboBoxFilter";
      this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilter_SelectedIndexChanged);
      // 
      // ActivateAddOns
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add(this.comboBoxFilter);
      this.Controls.Add(this.labelFilter);
      this.Controls.Add(this.panelTop);
      this.Controls.Add(this.dataGridView1);
      this.Controls.Add(this.btnOK);
      this.Font = null;
      this.Icon = null;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ActivateAddOns";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Load += new System.EventHandler(this.ActivateAddOns_Load);
      this.panelTop.ResumeLayout(false);
      this.panelTop.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Disposes the designer's component container, which owns imageList1, before the base form
    /// releases its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;
    private Button buttonUninstall;
    private Panel panelTop;
    private Label labelContainsVoices;
    private Button buttonActivate;
    private Label labelProduct;
    private DataGridView dataGridView1;
    /// <summary>
    /// Image 0 is the red X and image 1 the checkmark; LoadProducts depends on this order.
    /// </summary>
    private ImageList imageList1;
    private Button btnOK;
    private Label labelFilter;
    private ComboBox comboBoxFilter;
    /// <summary>
    /// These designer columns exist only until the first LoadProducts call clears the grid's
    /// columns.
    /// </summary>
    private DataGridViewTextBoxColumn ColumnPackName;
    private DataGridViewTextBoxColumn ColumnInstalled;
    private DataGridViewImageColumn ColumnActivated;
  }
}
