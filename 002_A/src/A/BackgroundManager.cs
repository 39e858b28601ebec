/*
 * Builds and serves the program's catalogue of backgrounds, and plays the chosen one through a
 * player object that the caller passes in. Reload rebuilds the shared groups list from pack files
 * in four folders, from loose custom files, and from an online catalog fetched through a
 * BasicHttpsBinding client, then sorts it; the find, listing and info methods only read that list.
 * A pack is read either from a manifest entry (LoadPackManifest) or from per-item XML entries, and
 * the second layout is the one SavePack writes. SetBackground records the chosen id and calls
 * LoadBackground, which hands long files to the player by path and otherwise decodes audio into
 * memory for LoadAudio; Play and Stop then toggle IsPlaying.
 */
namespace A
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Net;
  using System.Reflection;
  using System.ServiceModel;
  using System.ServiceModel.Channels;
  using System.Text;
  using System.Windows.Forms;
  using System.Xml;
  using ZalriDor.MorphGlue;

  /// <summary>
  /// A single shared instance. All state lives in the groups list and the isPlaying flag, so
  /// callers reach both through Instance.
  /// </summary>
  internal class BackgroundManager
  {
    public const int CustomGroupId = 0;
    public const int TopGroupId = -1;
    private const int BufferSize = 8192;
    private const string PackExtension = ".sbback";
    private const string SteamDlcIdKey = "SteamDLCID";
    private const string BackgroundsKey = "Backgrounds";
    /// <summary>
    /// Holds the result of the last Play or Stop call, or of a direct set; nothing here checks the
    /// player itself.
    /// </summary>
    private bool isPlaying;
    /// <summary>
    /// Every loaded group. Reload clears and rebuilds it, and ReloadCustom and the loaders append
    /// to it. The pack and catalog loaders skip any ID already present, so the source loaded
    /// earlier wins.
    /// </summary>
    private List<MI> groups = new System.Collections.Generic.List<MI>();
    private static BackgroundManager instance;

    /// <summary>
    /// Builds the one instance the first time the type is used; the private constructor below
    /// prevents any other instance.
    /// </summary>
    static BackgroundManager()
    {
      BackgroundManager.instance = new BackgroundManager();
    }

    private BackgroundManager()
    {
    }

    public bool IsPlaying
    {
      get => this.isPlaying;
      set => this.isPlaying = value;
    }

    public List<MI> Groups => this.groups;

    public static BackgroundManager Instance => BackgroundManager.instance;

    /// <summary>
    /// Does nothing on null. Unless force is set, it also returns when MJ.UN.LN already holds this
    /// background's id string, so selecting the same background again does not reload its audio.
    /// The id is stored before loading, so it is recorded even if LoadBackground finds no file.
    /// </summary>
    public void SetBackground(SN player, ME background, bool force)
    {
      if (background == null)
        return;
      if (!force && MJ.UN.LN == background.UN.ToString())
        return;
      MJ.UN.LN = background.UN.ToString();
      this.LoadBackground(player, background);
    }

    public PostEffect GetEffect(ME background) => MJ.UN.UN(EffectType.Background);

    /// <summary>
    /// Each location loads in its own try, so one unreadable folder does not stop the rest. Order
    /// matters: LoadPacks and ParseCatalog skip any group ID already present. Install packs
    /// therefore win over Common, then User, then ProgramFiles, and a catalog entry appears only
    /// for a pack that is not installed locally. Sorting last puts TopGroupId groups first.
    /// </summary>
    public void Reload()
    {
      lock (this)
      {
        this.groups.Clear();
        try
        {
          this.LoadPacks(PackLocation.Install);
        }
        catch
        {
        }
        try
        {
          this.LoadPacks(PackLocation.Common);
        }
        catch
        {
        }
        try
        {
          this.LoadPacks(PackLocation.User);
        }
        catch
        {
        }
        try
        {
          this.LoadPacks(PackLocation.ProgramFiles);
        }
        catch
        {
        }
        this.LoadCustomBackgrounds();
        this.LoadOnlineCatalog();
        this.groups.Sort((IComparer<MI>) new GroupComparer());
      }
    }

    /// <summary>
    /// Removes the first group with ID 0 (CustomGroupId), then rescans the custom files, which
    /// AddCustomBackground regroups. The break right after Remove is required: continuing a foreach
    /// over a list that was just changed throws InvalidOperationException.
    /// </summary>
    public void ReloadCustom()
    {
      foreach (MI group in this.groups)
      {
        int id = group.ID;
        if (0 == id)
        {
          this.groups.Remove(group);
          break;
        }
      }
      this.LoadCustomBackgrounds();
    }

    /// <summary>
    /// Builds a child node that takes the parent's Virtual flag and carries the background in Tag.
    /// When Loaded is false, the image is passed through WT.UN with factor 0.7 and the original
    /// bitmap is disposed, so the node owns only the bitmap that comes back.
    /// </summary>
    private void AddNode(YZ parent, ME background)
    {
      YZ node = new YZ(parent, background.XN(), false);
      node.Virtual = parent.Virtual;
      node.Tag = (object) background;
      Image image = this.GetImage(background);
      if (!background.Loaded)
      {
        Bitmap bitmap = WT.UN((Bitmap) image, 0.7f);
        image.Dispose();
        image = (Image) bitmap;
      }
      node.BoardImage = image;
      node.Loaded = background.Loaded;
      parent.Nodes.Add(node);
    }

    /// <summary>
    /// Returns null rather than throwing, because every exception is swallowed.
    /// </summary>
    public Image GetImage(ME background)
    {
      Image image = (Image) null;
      try
      {
        string imageFile = background.MN;
        string packFile = background.RN;
        if (imageFile != null)
        {
          // When background.UN is 0, the image file MN is read from the folder RN. Any other value
          // reads MN as an entry inside the pack file RN.
          if (background.UN == 0)
          {
            string path = Path.Combine(background.RN, imageFile);
            if (File.Exists(path))
            {
              // Copying into a second Bitmap and disposing the first releases the file or stream
              // that GDI+ holds for the life of a Bitmap built from it, so the source can later be
              // replaced.
              using (Bitmap bitmap = new Bitmap(path))
                image = (Image) new Bitmap((Image) bitmap);
            }
          }
          else if (File.Exists(packFile))
          {
            EE pack = new EE(packFile);
            using (MemoryStream stream = pack.UN(imageFile))
            {
              // A missing pack entry falls back to OL.UN, keyed by the item's id string.
              if (stream == null)
                image = OL.UN(KD.UN(4767), background.UN.ToString());
              else
                using (Bitmap bitmap = new Bitmap((Stream) stream))
                  image = (Image) new Bitmap((Image) bitmap);
            }
          }
        }
        else
          image = OL.UN(KD.UN(4767), background.UN.ToString());
        // Last resorts: the same OL.UN lookup, then an image embedded in the entry assembly's
        // manifest resources.
        if (image == null)
        {
          image = OL.UN(KD.UN(4767), background.UN.ToString());
          if (image == null)
            image = (Image) new Bitmap(Assembly.GetEntryAssembly().GetManifestResourceStream(KD.UN(114)));
        }
      }
      catch
      {
      }
      return image;
    }

    /// <summary>
    /// Tries the key as a GUID first. Only when no item matches, or the key is not a GUID, is it
    /// compared with each item's CN.
    /// </summary>
    public ME FindBackground(string key)
    {
      ME background = this.FindById(key);
      if (background == null)
        background = this.FindByFileName(key);
      return background;
    }

    /// <summary>
    /// The break leaves only the inner loop, so the scan goes on through later groups and a match
    /// there replaces an earlier one. With duplicates, the result is the first match in the last
    /// group that has one.
    /// </summary>
    private ME FindByFileName(string fileName)
    {
      ME found = (ME) null;
      foreach (MI group in this.groups)
      {
        foreach (ME background in group.Items)
        {
          string file = background.CN;
          if (fileName == file)
          {
            found = background;
            break;
          }
        }
      }
      return found;
    }

    /// <summary>
    /// A key that does not parse as a GUID returns null without any scan. As in FindByFileName, the
    /// inner break lets a match in a later group replace an earlier one.
    /// </summary>
    public ME FindById(string id)
    {
      ME found = (ME) null;
      Guid result;
      if (Guid.TryParse(id, out result))
      {
        foreach (MI group in this.groups)
        {
          foreach (ME background in group.Items)
          {
            Guid backgroundId = background.UN;
            if (result == backgroundId)
            {
              found = background;
              break;
            }
          }
        }
      }
      return found;
    }

    /// <summary>
    /// Flattens the groups in their current list order, which after Reload is the GroupComparer
    /// order.
    /// </summary>
    public List<ME> GetAllBackgrounds()
    {
      List<ME> backgrounds = new List<ME>();
      foreach (MI group in this.groups)
      {
        foreach (ME background in group.Items)
        {
          backgrounds.Add(background);
        }
      }
      return backgrounds;
    }

    public void LoadOnlineCatalog()
    {
      try
      {
        // With no cached catalog, it downloads one and caches it with the version reported by the
        // service. With a cached copy, the service's version is checked on about one call in four
        // (NextDouble() < 0.25). Any failure, including one inside ParseCatalog, is swallowed and
        // leaves groups as they were loaded so far.
        XmlDocument catalog = OL.NN(KD.UN(4767));
        if (catalog == null)
        {
          BasicHttpsBinding binding = new BasicHttpsBinding();
          JG client = new JG((System.ServiceModel.Channels.Binding) binding, EMN.UN(LJ.aje, KD.UN(4790)));
          string catalogUrl = client.ZN(LJ.aje);
          catalog = new XmlDocument();
          catalog.Load(catalogUrl);
          string catalogVersion = client.KN(LJ.aje);
          OL.UN(KD.UN(4767), catalogVersion, catalog);
        }
        else if (new Random().NextDouble() < 0.25)
        {
          BasicHttpsBinding binding = new BasicHttpsBinding();
          JG client = new JG((System.ServiceModel.Channels.Binding) binding, EMN.UN(LJ.aje, KD.UN(4790)));
          string catalogVersion = client.KN(LJ.aje);
          // A null version keeps the cached copy. A different version clears the cache entry
          // through OL.UN before downloading again.
          if (catalogVersion != null && OL.UN(catalog) != catalogVersion)
          {
            OL.UN(KD.UN(4767));
            string catalogUrl = client.ZN(LJ.aje);
            catalog = new XmlDocument();
            catalog.Load(catalogUrl);
            OL.UN(KD.UN(4767), catalogVersion, catalog);
          }
        }
        if (catalog == null)
          return;
        this.ParseCatalog(catalog);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Builds one NI per item across all groups, keyed by the group ID and the item's UN. A new
    /// list is built on each call.
    /// </summary>
    public List<NI> GetBackgroundInfos()
    {
      List<NI> infos = new List<NI>();
      foreach (MI group in this.groups)
      {
        foreach (ME background in group.Items)
        {
          NI info = new NI(group.ID, background.UN);
          info.Description = background.NN;
          info.Loaded = background.Loaded;
          info.Premium = background.MN;
          infos.Add(info);
        }
      }
      return infos;
    }

    /// <summary>
    /// The client and the QN URL lookup run outside the try, so their exceptions reach the caller;
    /// later failures just return false. A true result from ZL.egc triggers a full Reload, so the
    /// new pack shows up in groups.
    /// </summary>
    public bool DownloadPack(int packId)
    {
      bool downloaded = false;
      BasicHttpsBinding binding = new BasicHttpsBinding();
      JG client = new JG((System.ServiceModel.Channels.Binding) binding, EMN.UN(LJ.aje, KD.UN(4790)));
      string url = client.QN(packId);
      try
      {
        // Example: a URL ending in /abc.zip gives abc.zip, which GetUniquePackPath turns into a
        // free name with the pack extension.
        string fileName = Path.GetFileName(url);
        string target = this.GetUniquePackPath(fileName);
        if (ZL.egc(url, target))
        {
          this.Reload();
          downloaded = true;
        }
      }
      catch
      {
      }
      return downloaded;
    }

    /// <summary>
    /// Adds a group for each catalog pack whose ID is not loaded yet, so a local pack hides its
    /// catalog entry. A malformed number makes int.Parse throw out of the whole loop.
    /// LoadOnlineCatalog catches that, so packs after the bad one are not added.
    /// </summary>
    private void ParseCatalog(XmlDocument catalog)
    {
      XmlNode rootNode = catalog.SelectSingleNode(KD.UN(4821));
      if (rootNode == null)
        return;
      XmlNode listNode = rootNode.SelectSingleNode(KD.UN(4838));
      if (listNode == null)
        return;
      foreach (XmlNode packNode in listNode.SelectNodes(KD.UN(4855)))
      {
        int id = int.Parse(packNode.SelectSingleNode(KD.UN(4864)).InnerText);
        bool exists = false;
        foreach (MI group in this.groups)
        {
          if (group.ID == id)
          {
            exists = true;
            break;
          }
        }
        if (!exists)
        {
          string name = packNode.SelectSingleNode(KD.UN(4877)).InnerText;
          int version = int.Parse(packNode.SelectSingleNode(KD.UN(4886)).InnerText);
          string description = packNode.SelectSingleNode(KD.UN(4901)).InnerText;
          // RequiresPurchase is true only when the text is exactly 1. Catalog groups start with
          // Loaded and SteamInstalled set to false.
          bool requiresPurchase = int.Parse(packNode.SelectSingleNode(KD.UN(4924)).InnerText) == 1;
          string price = packNode.SelectSingleNode(KD.UN(4939)).InnerText;
          MI newGroup = new MI();
          newGroup.Name = name;
          newGroup.ID = id;
          newGroup.RequiresPurchase = requiresPurchase;
          newGroup.SteamInstalled = false;
          newGroup.Loaded = false;
          foreach (XmlNode nameNode in packNode.SelectNodes(KD.UN(4954)))
          {
            string language = nameNode.Attributes[KD.UN(4995)].Value;
            string text = nameNode.InnerText;
            newGroup.UN.Add(language, text);
          }
          foreach (XmlNode descriptionNode in packNode.SelectNodes(KD.UN(5004)))
          {
            string language = descriptionNode.Attributes[KD.UN(4995)].Value;
            string text = descriptionNode.InnerText;
            newGroup.NN.Add(language, text);
          }
          // LoadPackItems fills the items from the pack's own document. A pack that yields no
          // items is dropped instead of being listed empty.
          this.LoadPackItems(newGroup);
          if (newGroup.Items.Count > 0)
            this.groups.Add(newGroup);
        }
      }
    }

    /// <summary>
    /// Checks the cache first, then the service. If loading fails after the XmlDocument is created,
    /// that empty document is returned and LoadPackItems finds no root. If the client call fails
    /// first, null is returned.
    /// </summary>
    private XmlDocument GetPackDocument(int packId)
    {
      XmlDocument xmlDocument = OL.UN(KD.UN(4767), packId);
      if (xmlDocument == null)
      {
        try
        {
          BasicHttpsBinding binding = new BasicHttpsBinding();
          JG client = new JG((System.ServiceModel.Channels.Binding) binding, EMN.UN(LJ.aje, KD.UN(4790)));
          string page = client.KN(LJ.aje, packId);
          xmlDocument = new XmlDocument();
          xmlDocument.Load(page);
          OL.UN(KD.UN(4767), packId, xmlDocument);
        }
        catch
        {
        }
      }
      return xmlDocument;
    }

    /// <summary>
    /// Each item copies the group's ID, name, description, localized tables and purchase flag, and
    /// starts with Loaded false. Every item is built in its own try, so one bad GUID or missing
    /// child node skips only that item.
    /// </summary>
    private void LoadPackItems(MI group)
    {
      XmlNode rootNode = this.GetPackDocument(group.ID)?.SelectSingleNode(KD.UN(4821));
      if (rootNode == null)
        return;
      // An empty base URL turns off preview downloads for the whole pack.
      string imageBaseUrl = string.Empty;
      XmlNode urlNode = rootNode.SelectSingleNode(KD.UN(5059));
      if (urlNode != null)
        imageBaseUrl = urlNode.InnerText;
      XmlNode listNode = rootNode.SelectSingleNode(KD.UN(4838));
      if (listNode == null)
        return;
      foreach (XmlNode itemNode in listNode.SelectNodes(KD.UN(5076)))
      {
        string id = itemNode.SelectSingleNode(KD.UN(5085)).InnerText;
        string name = itemNode.SelectSingleNode(KD.UN(5090)).InnerText;
        string description = itemNode.SelectSingleNode(KD.UN(5099)).InnerText;
        try
        {
          ME background = new ME();
          background.UN = Guid.Parse(id);
          background.UN = name;
          background.NN = description;
          background.UN = group.ID;
          background.YN = group.Name;
          background.AN = group.Description;
          background.CN = group.UN;
          background.MN = group.NN;
          background.MN = group.RequiresPurchase;
          foreach (XmlNode nameNode in itemNode.SelectNodes(KD.UN(5122)))
          {
            // Localized entries without the language attribute are skipped.
            XmlAttribute attribute = nameNode.Attributes[KD.UN(4995)];
            if (attribute != null)
            {
              string language = attribute.Value;
              string text = nameNode.InnerText;
              background.UN.Add(language, text);
            }
          }
          foreach (XmlNode descriptionNode in itemNode.SelectNodes(KD.UN(5149)))
          {
            XmlAttribute attribute = descriptionNode.Attributes[KD.UN(4995)];
            if (attribute != null)
            {
              string language = attribute.Value;
              string text = descriptionNode.InnerText;
              background.NN.Add(language, text);
            }
          }
          background.Loaded = false;
          // A preview is fetched only when the pack gives a base URL and OL.egb reports nothing
          // for this id. The address is base + KD.UN(5190) + id + KD.UN(5193). A failed or empty
          // download is ignored, and the item is still added.
          if (imageBaseUrl.Length > 0 && !OL.egb(KD.UN(4767), id))
          {
            JF.UN.UN(string.Format(IP.DOWNLOADING_X, (object) name));
            string address = imageBaseUrl + KD.UN(5190) + id + KD.UN(5193);
            try
            {
              WebClient webClient = new WebClient();
              byte[] buffer = webClient.DownloadData(address);
              if (buffer.Length != 0)
              {
                Image image = Image.FromStream((Stream) new MemoryStream(buffer));
                if (image != null)
                  OL.UN(KD.UN(4767), id, image);
              }
            }
            catch
            {
            }
          }
          group.Items.Add(background);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Install resolves beside the executable and is never created. The other locations nest three
    /// subfolders under a special folder, and User takes the default branch, ApplicationData. Each
    /// level is created only when create is true; with false, the path is returned even if it is
    /// absent, which is why callers check Directory.Exists.
    /// </summary>
    public string GetFolder(PackLocation location, bool create)
    {
      string str;
      if (PackLocation.Install == location)
      {
        str = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), KD.UN(5202));
      }
      else
      {
        string root;
        switch (location)
        {
          case PackLocation.Common:
            root = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            break;
          case PackLocation.ProgramFiles:
            root = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            break;
          default:
            root = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            break;
        }
        string path = Path.Combine(root, KD.UN(5241));
        if (create && !Directory.Exists(path))
        {
          DirectoryInfo directoryInfo = Directory.CreateDirectory(path);
        }
        string subPath = Path.Combine(path, KD.UN(5268));
        if (create && !Directory.Exists(subPath))
        {
          DirectoryInfo directoryInfo = Directory.CreateDirectory(subPath);
        }
        str = Path.Combine(subPath, KD.UN(4767));
        if (create && !Directory.Exists(str))
          Directory.CreateDirectory(str);
      }
      return str;
    }

    /// <summary>
    /// True when RN ends with KD.UN(5285), the same extension GetUniquePackPath gives downloaded
    /// packs and LoadBackground checks before it reads from a pack.
    /// </summary>
    private bool IsPacked(ME background)
    {
      bool flag = false;
      if (background.RN.EndsWith(KD.UN(5285)))
        flag = true;
      return flag;
    }

    /// <summary>
    /// Returns the first group with the given ID, or null.
    /// </summary>
    public MI FindGroup(int id)
    {
      MI found = (MI) null;
      foreach (MI group in this.groups)
      {
        int groupId = group.ID;
        if (groupId == id)
        {
          found = group;
          break;
        }
      }
      return found;
    }

    /// <summary>
    /// A packed item passes its entry name CN and the pack's EE.UN. A loose item passes the full
    /// file path and a null SMN. MJ.UN.EN goes along as a double, and offset, -1 by default, as a
    /// float.
    /// </summary>
    public void Preview(ME background, int offset = -1)
    {
      if (background == null)
        return;
      if (this.IsPacked(background))
      {
        EE pack = new EE(background.RN);
        DM.UN.UN(background.UN, background.CN, pack.UN, (double) MJ.UN.EN, (float) offset);
      }
      else
      {
        string path = Path.Combine(background.RN, background.CN);
        DM.UN.UN(background.UN, path, (SMN) null, (double) MJ.UN.EN, (float) offset);
      }
    }

    /// <summary>
    /// For a loose file at RN/CN, RC probes it as 16-bit, 2-channel, 44100 Hz. If the probe
    /// succeeds and reports a length above 20000, the path goes to player.NN and nothing is decoded
    /// here. A short file or a failed probe is decoded whole by WV into memory for LoadAudio. When
    /// the loose file is absent, RN must be an existing pack file, and entry CN is extracted from
    /// it; a missing entry leaves the player as it was.
    /// </summary>
    public void LoadBackground(SN player, ME background)
    {
      int sampleRate = 44100;
      int bitsPerSample = 16;
      int channels = 2;
      string path = Path.Combine(background.RN, background.CN);
      if (File.Exists(path))
      {
        bool loadInMemory = true;
        RC reader = new RC();
        if (reader.UN(path, bitsPerSample, channels, (double) sampleRate))
        {
          long length = reader.UN();
          reader.UN();
          if (length > 20000L)
          {
            player.NN(path);
            loadInMemory = false;
          }
        }
        if (loadInMemory)
        {
          WV decoder = new WV();
          MemoryStream stream;
          if (decoder.UN((object) null, path, out stream))
          {
            this.LoadAudio(player, stream);
            stream.Close();
            return;
          }
        }
      }
      else
      {
        if (!File.Exists(background.RN) || !background.RN.EndsWith(KD.UN(5285)))
          return;
        EE pack = new EE(background.RN);
        MemoryStream stream = pack.UN.UN(background.CN);
        if (stream != null)
        {
          this.LoadAudio(player, stream);
          stream.Close();
        }
      }
    }

    /// <summary>
    /// When SD.UN accepts the data, it is rewound and converted by SD.NN with the default format.
    /// Otherwise the raw stream is used after a rewind. The whole stream is read into one buffer.
    /// DM.UN gets the 44100/16/2 defaults by reference and may replace them, and the samples it
    /// extracts go to player.UN with that format.
    /// </summary>
    private void LoadAudio(SN player, MemoryStream data)
    {
      Stream stream = (Stream) null;
      int sampleRate = 44100;
      int channels = 2;
      int bitsPerSample = 16;
      if (SD.UN(data))
      {
        long position = data.Seek(0L, SeekOrigin.Begin);
        stream = SD.NN((Stream) data, 1.0, bitsPerSample, channels, (double) sampleRate);
        long convertedPosition = stream.Seek(0L, SeekOrigin.Begin);
      }
      else
      {
        stream = (Stream) data;
        long position = stream.Seek(0L, SeekOrigin.Begin);
      }
      if (stream == null)
        return;
      byte[] buffer = new byte[stream.Length];
      int read = stream.Read(buffer, 0, (int) stream.Length);
      DM.UN(buffer, ref sampleRate, ref bitsPerSample, ref channels);
      byte[] samples = DM.UN(buffer);
      player.UN(samples, sampleRate, bitsPerSample, channels);
      stream.Close();
    }

    /// <summary>
    /// DM.UN.EN() runs before player.UC(). IsPlaying is set only after both return, so an exception
    /// leaves the flag unchanged.
    /// </summary>
    public void Play(SN player)
    {
      DM.UN.EN();
      player.UC();
      this.IsPlaying = true;
    }

    /// <summary>
    /// IsPlaying is cleared only after player.NC() returns.
    /// </summary>
    public void Stop(SN player)
    {
      player.NC();
      this.IsPlaying = false;
    }

    public void SetVolume(SN player, float volume) => player.CN(volume);

    /// <summary>
    /// Does not create the folder. PackFile is set before LoadPack because LoadPackManifest copies
    /// it into each item's RN, which later image and audio reads use to open the pack.
    /// </summary>
    private void LoadPacks(PackLocation location)
    {
      try
      {
        string str = this.GetFolder(location, false);
        if (Directory.Exists(str))
        {
          foreach (FileInfo file in new DirectoryInfo(str).GetFiles(KD.UN(5300)))
          {
            MI group = new MI();
            group.PackFile = file.FullName;
            this.LoadPack(group, file.FullName);
            // A pack with no items is skipped: unreadable, or a manifest whose ID is already
            // loaded.
            if (group.Items.Count > 0)
            {
              // The group's ID, name, flags and Steam data come from its first item.
              group.ID = group.Items[0].UN;
              group.Name = group.Items[0].YN;
              group.RequiresPurchase = group.Items[0].MN;
              group.SteamDLCID = group.Items[0].SteamDLCID;
              group.SteamInstalled = group.Items[0].SteamInstalled;
              // A pack without a positive ID gets 70001, 70002 or 70003 by its name, and every
              // item is renumbered to match. A name that matches none keeps its non-positive ID.
              if (group.ID <= 0)
              {
                if (group.Name == KD.UN(5317))
                  group.ID = 70001;
                else if (group.Name == KD.UN(5350))
                  group.ID = 70002;
                else if (group.Name.StartsWith(KD.UN(5387)))
                  group.ID = 70003;
                foreach (ME background in group.Items)
                  background.UN = group.ID;
              }
              // On a duplicate ID, the pack loaded first stays and this one is dropped.
              bool flag = false;
              foreach (MI existing in this.groups)
              {
                if (existing.ID == group.ID)
                {
                  flag = true;
                  break;
                }
              }
              if (!flag)
              {
                group.Loaded = true;
                this.groups.Add(group);
              }
            }
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Scans Common, then ProgramFiles, then User for files matching KD.UN(5422). User is read only
    /// when SN.JN() is true. Each folder has its own try, so a failure in one keeps the results of
    /// the others.
    /// </summary>
    private void LoadCustomBackgrounds()
    {
      try
      {
        string path = BackgroundManager.Instance.GetFolder(PackLocation.Common, false);
        if (Directory.Exists(path))
        {
          string[] files = Directory.GetFiles(path, KD.UN(5422));
          for (int index = 0; index < files.Length; ++index)
          {
            string fileName = files[index];
            ME background = new ME();
            // Only files that background.NN accepts are added.
            if (background.NN(fileName))
              this.AddCustomBackground(background);
          }
        }
      }
      catch
      {
      }
      try
      {
        string path = BackgroundManager.Instance.GetFolder(PackLocation.ProgramFiles, false);
        if (Directory.Exists(path))
        {
          string[] files = Directory.GetFiles(path, KD.UN(5422));
          for (int index = 0; index < files.Length; ++index)
          {
            string fileName = files[index];
            ME background = new ME();
            if (background.NN(fileName))
              this.AddCustomBackground(background);
          }
        }
      }
      catch
      {
      }
      try
      {
        if (!SN.JN())
          return;
        string path = BackgroundManager.Instance.GetFolder(PackLocation.User, false);
        if (!Directory.Exists(path))
          return;
        string[] files = Directory.GetFiles(path, KD.UN(5422));
        for (int index = 0; index < files.Length; ++index)
        {
          string fileName = files[index];
          ME background = new ME();
          if (background.NN(fileName))
            this.AddCustomBackground(background);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Ignores an item whose RN/CN file is missing. An item joins the first group with the same ID,
    /// replaces that group's PackFile with its own RN/EN path, and takes the group's name if its
    /// own YN is empty. Otherwise it starts a new group named IP.CUSTOM by default. Example: two
    /// custom files whose UN is 0 end up in one group with ID 0, the group that ReloadCustom
    /// removes.
    /// </summary>
    private void AddCustomBackground(ME background)
    {
      if (!File.Exists(Path.Combine(background.RN, background.CN)))
        return;
      background.Loaded = true;
      bool flag = false;
      foreach (MI group in this.groups)
      {
        int id = group.ID;
        if (id == background.UN)
        {
          group.PackFile = Path.Combine(background.RN, background.EN);
          if (background.YN.Length == 0)
            background.YN = group.Name;
          group.Items.Add(background);
          flag = true;
          break;
        }
      }
      if (flag)
        return;
      MI newGroup = new MI();
      newGroup.PackFile = Path.Combine(background.RN, background.EN);
      if (background.YN.Length == 0)
        background.YN = IP.CUSTOM;
      newGroup.Items.Add(background);
      newGroup.ID = background.UN;
      newGroup.Name = background.YN;
      newGroup.RequiresPurchase = background.MN;
      newGroup.SteamDLCID = background.SteamDLCID;
      newGroup.SteamInstalled = background.SteamInstalled;
      newGroup.Loaded = true;
      this.groups.Add(newGroup);
    }

    /// <summary>
    /// Items is replaced first, so a failed read leaves an empty list rather than old items. A pack
    /// that has entry KD.UN(5433) is read by LoadPackManifest. Otherwise each entry matched by
    /// KD.UN(5464) is loaded as one item's XML, the layout SavePack writes. An exception stops the
    /// loop but keeps the items added before it.
    /// </summary>
    public void LoadPack(MI group, string packFile)
    {
      group.Items = new System.Collections.Generic.List<ME>();
      try
      {
        EE pack = new EE(packFile);
        if (pack.dzk(KD.UN(5433)))
        {
          this.LoadPackManifest(group, pack);
        }
        else
        {
          List<string> entries = pack.dzj(KD.UN(5464));
          for (int index = 0; index < entries.Count; ++index)
          {
            string item = entries[index];
            MemoryStream memoryStream = pack.UN(item);
            if (memoryStream != null)
            {
              XmlDocument xmlDocument = new XmlDocument();
              xmlDocument.Load((Stream) memoryStream);
              ME background = new ME();
              background.UN(xmlDocument);
              background.RN = packFile;
              background.Loaded = true;
              group.Items.Add(background);
              memoryStream.Close();
            }
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// The name and description nodes are required: a missing one throws, and the outer catch
    /// leaves the group with no items. If another loaded group already has this ID, the method
    /// returns before it reads items, so LoadPacks drops the pack. Each item copies the group
    /// fields set above, so they must be filled before the item loop.
    /// </summary>
    private void LoadPackManifest(MI group, EE pack)
    {
      MemoryStream memoryStream = pack.UN(KD.UN(5433));
      if (memoryStream == null)
        return;
      try
      {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.Load((Stream) memoryStream);
        XmlNode rootNode = xmlDocument.SelectSingleNode(KD.UN(4767));
        if (rootNode != null)
        {
          XmlNode infoNode = rootNode.SelectSingleNode(KD.UN(5473));
          XmlNode nameNode = infoNode.SelectSingleNode(KD.UN(5482));
          XmlNode descriptionNode = infoNode.SelectSingleNode(KD.UN(5505));
          XmlNode versionNode = infoNode.SelectSingleNode(KD.UN(5542));
          XmlNode idNode = infoNode.SelectSingleNode(KD.UN(5557));
          XmlNode certificateNode = infoNode.SelectSingleNode(KD.UN(5576));
          XmlNode purchaseNode = infoNode.SelectSingleNode(KD.UN(5615));
          group.Name = nameNode.InnerText;
          group.Description = descriptionNode.InnerText;
          // When steamNode is present, the group is marked SteamInstalled and its DLC id parsed. A
          // non-numeric value aborts the whole manifest.
          XmlNode steamNode = infoNode.SelectSingleNode(KD.UN(5648));
          if (steamNode != null)
          {
            group.SteamInstalled = true;
            group.SteamDLCID = int.Parse(steamNode.InnerText);
          }
          foreach (XmlNode localNameNode in infoNode.SelectNodes(KD.UN(4954)))
          {
            string language = localNameNode.Attributes[KD.UN(4995)].Value;
            string text = localNameNode.InnerText;
            group.UN.Add(language, text);
          }
          foreach (XmlNode localDescriptionNode in infoNode.SelectNodes(KD.UN(5004)))
          {
            string language = localDescriptionNode.Attributes[KD.UN(4995)].Value;
            string text = localDescriptionNode.InnerText;
            group.NN.Add(language, text);
          }
          if (versionNode != null)
          {
            int result = 0;
            // A non-numeric version is ignored instead of failing the load.
            if (int.TryParse(versionNode.InnerText, out result))
              group.Version = result;
          }
          if (idNode != null)
            group.ID = int.Parse(idNode.InnerText);
          foreach (MI existing in this.groups)
          {
            if (existing.ID == group.ID)
              return;
          }
          if (certificateNode != null)
            group.RequiresCertificate = bool.Parse(certificateNode.InnerText);
          if (purchaseNode != null)
            group.RequiresPurchase = bool.Parse(purchaseNode.InnerText);
          // Each item is parsed in its own try, so a bad GUID or a missing child node drops only
          // that item.
          foreach (XmlNode itemNode in rootNode.SelectNodes(KD.UN(5669)))
          {
            try
            {
              XmlNode guidNode = itemNode.SelectSingleNode(KD.UN(5085));
              XmlNode itemNameNode = itemNode.SelectSingleNode(KD.UN(5090));
              XmlNode itemDescriptionNode = itemNode.SelectSingleNode(KD.UN(5099));
              XmlNode fileNode = itemNode.SelectSingleNode(KD.UN(5678));
              XmlNode imageNode = itemNode.SelectSingleNode(KD.UN(5697));
              ME background = new ME();
              background.UN = Guid.Parse(guidNode.InnerText);
              background.UN = group.ID;
              background.YN = group.Name;
              background.AN = group.Description;
              background.CN = group.UN;
              background.MN = group.NN;
              background.CN = group.RequiresCertificate;
              background.MN = group.RequiresPurchase;
              background.SteamDLCID = group.SteamDLCID;
              background.UN = itemNameNode.InnerText;
              background.CN = fileNode.InnerText;
              background.NN = itemDescriptionNode.InnerText;
              background.RN = group.PackFile;
              if (imageNode != null)
                background.MN = imageNode.InnerText;
              foreach (XmlNode localNameNode in itemNode.SelectNodes(KD.UN(5122)))
              {
                XmlAttribute attribute = localNameNode.Attributes[KD.UN(4995)];
                if (attribute != null)
                {
                  string language = attribute.Value;
                  string text = localNameNode.InnerText;
                  background.UN.Add(language, text);
                }
              }
              foreach (XmlNode localDescriptionNode in itemNode.SelectNodes(KD.UN(5149)))
              {
                XmlAttribute attribute = localDescriptionNode.Attributes[KD.UN(4995)];
                if (attribute != null)
                {
                  string language = attribute.Value;
                  string text = localDescriptionNode.InnerText;
                  background.NN.Add(language, text);
                }
              }
              background.Loaded = true;
              group.Items.Add(background);
            }
            catch
            {
            }
          }
          group.Loaded = true;
        }
      }
      catch
      {
      }
      memoryStream.Close();
    }

    /// <summary>
    /// With items, UEN builds a new archive, seeded from sourceFile when one is given. Each item
    /// adds its media file, or, when the file is missing, an entry named CN with UN set to true.
    /// Each item also adds its XML under CN + KD.UN(5464), which LoadPack's non-manifest path reads
    /// back. RN is cleared on the caller's objects before dzh() produces the XML. With no items,
    /// sourceFile is copied byte for byte to path, and nothing is written when sourceFile is empty.
    /// </summary>
    public void SavePack(string path, List<ME> backgrounds, string sourceFile)
    {
      if (backgrounds.Count > 0)
      {
        UEN writer = new UEN();
        if (!string.IsNullOrEmpty(sourceFile))
          writer.UN = new SMN(sourceFile);
        foreach (ME background in backgrounds)
        {
          DMN entry = (DMN) null;
          string filePath = Path.Combine(background.RN, background.CN);
          if (File.Exists(filePath))
          {
            entry = new DMN(filePath);
          }
          else
          {
            entry = new DMN(background.CN);
            entry.UN = true;
          }
          writer.UN(entry);
          background.RN = string.Empty;
          XmlDocument xmlDocument = background.dzh();
          byte[] bytes = new UTF8Encoding().GetBytes(xmlDocument.OuterXml);
          writer.UN(background.CN + KD.UN(5464), bytes);
        }
        MemoryStream memoryStream = writer.UN();
        WT.UN(path, memoryStream.ToArray());
      }
      else
      {
        if (string.IsNullOrEmpty(sourceFile))
          return;
        MemoryStream memoryStream = new MemoryStream();
        using (FileStream fileStream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read))
          fileStream.CopyTo((Stream) memoryStream);
        WT.UN(path, memoryStream.ToArray());
      }
    }

    /// <summary>
    /// Creates the User folder if needed and gives the name the pack extension. If that name is
    /// taken, it tries name + KD.UN(2838) + index for index 0 to 99. For abc.zip the candidates are
    /// abc&lt;sep&gt;0, abc&lt;sep&gt;1 and so on, each with the pack extension. After 100 taken
    /// candidates, the last one is returned even though it exists.
    /// </summary>
    public string GetUniquePackPath(string fileName)
    {
      string folder = this.GetFolder(PackLocation.User, true);
      string packName = Path.ChangeExtension(fileName, KD.UN(5285));
      string path = Path.Combine(folder, packName);
      int index = 0;
      while (index < 100 && File.Exists(path))
      {
        string str = Path.ChangeExtension(Path.GetFileNameWithoutExtension(fileName) + KD.UN(2838) + (object) index++ + Path.GetExtension(fileName), KD.UN(5285));
        path = Path.Combine(folder, str);
      }
      return path;
    }

    /// <summary>
    /// Declaration order is not load order: Reload reads Install, Common, User, then ProgramFiles.
    /// </summary>
    public enum PackLocation
    {
      Common,
      User,
      ProgramFiles,
      Install,
    }

    /// <summary>
    /// Groups with ID -1 (TopGroupId) sort before all others and tie with each other. The rest are
    /// ordered by Name, ignoring case under the current culture. Example: groups (-1, Zed), (5,
    /// apple) and (3, Bravo) sort as Zed, apple, Bravo.
    /// </summary>
    public class GroupComparer : IComparer<MI>
    {
      public int Compare(MI itemX, MI itemY)
      {
        if (-1 == itemX.ID)
          return -1 == itemY.ID ? 0 : -1;
        return -1 == itemY.ID ? 1 : new CaseInsensitiveComparer().Compare((object) itemX.Name, (object) itemY.Name);
      }
    }
  }
}
