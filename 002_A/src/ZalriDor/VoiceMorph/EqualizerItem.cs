/*
 * Defines a serializable equalizer preset: a name, a description, optional per-language versions
 * of both, and ten integer band values at fixed frequencies from 30 to 16000. EqualizerHolder
 * wraps a list of presets for XmlSerializer. Band values enter through SetBand, which ReadXml
 * feeds from XML child nodes and ReadFromSettings feeds from AppPreferences. They leave through
 * the properties, BandTable, the index-paired EQBands and EQValues arrays, or WriteXml.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Threading;

namespace ZalriDor.VoiceMorph
{
  [Serializable]
  public class EqualizerHolder
  {
    /// <summary>
    /// The public field is what XmlSerializer writes and reads. Items is an XmlIgnore alias for the
    /// same list, so edits made through Items are what get saved.
    /// </summary>
    public ArrayList EQItems = new ArrayList();

    public EqualizerHolder()
    {
    }

    [XmlIgnore]
    public ArrayList Items
    {
      get { return EQItems; }
    }
  }

  [Serializable]
  public class LocalizedPair
  {
    /// <summary>
    /// The parameterless constructor lets XmlSerializer create instances. Name holds the localized
    /// text and is used for both names and descriptions.
    /// </summary>
    public LocalizedPair()
      : this(string.Empty, string.Empty)
    {
      return;
    }

    public LocalizedPair(string language, string text)
    {
      Lang = language;
      Name = text;
      return;
    }

    public string Lang { get; set; }
    public string Name { get; set; }
  }

  [Serializable]
  public class EqualizerItem
  {
    /// <summary>
    /// Fallback name and description, used when no localized entry matches the UI language.
    /// </summary>
    private string _eqName;
    private string _eqDetails;

    /// <summary>
    /// Must match the ten band fields and the ten-entry arrays and table below; Bands returns it.
    /// </summary>
    private const int EQ_BANDS = 10;
    private int _eqBand30;
    private int _eqBand60;
    private int _eqBand125;
    private int _eqBand250;
    private int _eqBand500;
    private int _eqBand1000;
    private int _eqBand2000;
    private int _eqBand4000;
    private int _eqBand8000;
    private int _eqBand16000;

    /// <summary>
    /// Parameterless form for XmlSerializer. The chained constructor zeroes every band and creates
    /// both localized lists, so the getters start with empty lists rather than null.
    /// </summary>
    public EqualizerItem()
      : this(string.Empty)
    {
      return;
    }

    public EqualizerItem(string name)
    {
      _eqName = name;
      LocalizedNames = new List<LocalizedPair>();
      _eqDetails = string.Empty;
      LocalizedDetails = new List<LocalizedPair>();
      _eqBand30 = 0;
      _eqBand60 = 0;
      _eqBand125 = 0;
      _eqBand250 = 0;
      _eqBand500 = 0;
      _eqBand1000 = 0;
      _eqBand2000 = 0;
      _eqBand4000 = 0;
      _eqBand8000 = 0;
      _eqBand16000 = 0;
    }

    public string EQName
    {
      get
      {
        // A UI culture of de-AT gives "de", which is compared case-sensitively with each Lang, so
        // entries must store lowercase codes. The first match wins; otherwise the plain name is
        // returned. Because XmlSerializer saves through this getter, saving under a matching
        // culture writes the localized text as EQName.
        if (LocalizedNames.Count > 0)
        {
          string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
          foreach (LocalizedPair item in LocalizedNames)
          {
            if (language == item.Lang)
              return item.Name;
          }
        }
        return _eqName;
      }
      set
      {
        _eqName = value;
      }
    }

    public List<LocalizedPair> LocalizedNames { get; set; }

    public string EQDetails
    {
      get
      {
        // Same lookup as EQName, but over LocalizedDetails.
        if (LocalizedDetails.Count > 0)
        {
          string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
          foreach (LocalizedPair item in LocalizedDetails)
          {
            if (language == item.Lang)
              return item.Name;
          }
        }
        return _eqDetails;
      }
      set
      {
        _eqDetails = value;
      }
    }

    public List<LocalizedPair> LocalizedDetails { get; set; }

    /// <summary>
    /// Band values are stored exactly as given, with no range check.
    /// </summary>
    public int EQBand30 
    {
      get { return _eqBand30; }
      set { _eqBand30 = value; }
    }

    public int EQBand60
    {
      get { return _eqBand60; }
      set { _eqBand60 = value; }
    }

    public int EQBand125
    {
      get { return _eqBand125; }
      set { _eqBand125 = value; }
    }

    public int EQBand250
    {
      get { return _eqBand250; }
      set { _eqBand250 = value; }
    }

    public int EQBand500
    {
      get { return _eqBand500; }
      set { _eqBand500 = value; }
    }

    public int EQBand1000
    {
      get { return _eqBand1000; }
      set { _eqBand1000 = value; }
    }

    public int EQBand2000
    {
      get { return _eqBand2000; }
      set { _eqBand2000 = value; }
    }

    public int EQBand4000
    {
      get { return _eqBand4000; }
      set { _eqBand4000 = value; }
    }

    public int EQBand8000
    {
      get { return _eqBand8000; }
      set { _eqBand8000 = value; }
    }

    public int EQBand16000
    {
      get { return _eqBand16000; }
      set { _eqBand16000 = value; }
    }

    /// <summary>
    /// Adds one element per band, lowest frequency first. Each carries the band value as inner text
    /// and an attribute that ReadXml parses as the frequency. The finished element is appended to
    /// parent only after all ten children are built.
    /// </summary>
    public void WriteXml(XmlDocument document, XmlNode parent)
    {
      XmlNode node = document.CreateElement(A.SJ.MY(7404)); 
      XmlNode lNode;
      XmlAttribute attribute;

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7427); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand30.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7432); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand60.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7437); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand125.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7444); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand250.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7451); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand500.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7458); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand1000.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7467); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand2000.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7476); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand4000.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7485); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand8000.ToString();
      node.AppendChild(lNode);

      lNode = document.CreateElement(A.SJ.MY(7409));
      attribute = document.CreateAttribute(A.SJ.MY(7418));
      attribute.Value = A.SJ.MY(7494); 
      lNode.Attributes.Append(attribute);
      lNode.InnerText = _eqBand16000.ToString();
      node.AppendChild(lNode);

      parent.AppendChild(node);
    }

    /// <summary>
    /// Frequencies other than the ten listed are ignored without error, e.g. SetBand(100, 5)
    /// changes nothing.
    /// </summary>
    public void SetBand(int HzBand, int value)
    {
      switch (HzBand)
      {
        case 30:
          EQBand30 = value;
          break;
        case 60:
          EQBand60 = value;
          break;
        case 125:
          EQBand125 = value;
          break;
        case 250:
          EQBand250 = value;
          break;
        case 500:
          EQBand500 = value;
          break;
        case 1000:
          EQBand1000 = value;
          break;
        case 2000:
          EQBand2000 = value;
          break;
        case 4000:
          EQBand4000 = value;
          break;
        case 8000:
          EQBand8000 = value;
          break;
        case 16000:
          EQBand16000 = value;
          break;
      }

    }

    public void ReadXml(XmlNode parent)
    {
      try
      {
        // Only direct children with the band element name are read, and a child without the
        // frequency attribute is skipped.
        IEnumerator eqIter = parent.SelectNodes(A.SJ.MY(7409)).GetEnumerator();
        while (eqIter.MoveNext() == true)
        {
          XmlNode node = (XmlNode)eqIter.Current;
          XmlAttribute attribute = node.Attributes[A.SJ.MY(7418)];
          if (attribute != null)
          {
            // Any parse failure ends the loop through the empty catch. With values "3", "x", "2",
            // the first band is set, the second throws, and the third keeps its old value.
            int hz = Int32.Parse(attribute.Value);
            int value = Int32.Parse(node.InnerText);
            this.SetBand(hz, value);
          }
        }
      } 
      catch (Exception)
      {
      }
    }

    public void ReadFromSettings()
    {
      // Copies the current application preferences into this item, one SetBand call per frequency.
      this.SetBand(30, A.AppPreferences.Instance.EQBand30);
      this.SetBand(60, A.AppPreferences.Instance.EQBand60);
      this.SetBand(125, A.AppPreferences.Instance.EQBand125);
      this.SetBand(250, A.AppPreferences.Instance.EQBand250);
      this.SetBand(500, A.AppPreferences.Instance.EQBand500);
      this.SetBand(1000, A.AppPreferences.Instance.EQBand1000);
      this.SetBand(2000, A.AppPreferences.Instance.EQBand2000);
      this.SetBand(4000, A.AppPreferences.Instance.EQBand4000);
      this.SetBand(8000, A.AppPreferences.Instance.EQBand8000);
      this.SetBand(16000, A.AppPreferences.Instance.EQBand16000);
    }

		public Hashtable BandTable() 
		{
			// Keys are boxed ints, so look up with an int such as table[1000]; a long 1000L key
			// finds nothing.
			return new Hashtable { 
				{ 	30, EQBand30 }, 
				{ 	60, EQBand60 }, 
				{ 	125, EQBand125 }, 
				{ 	250, EQBand250 }, 
				{ 	500, EQBand500 }, 
				{ 	1000, EQBand1000 }, 
				{ 	2000, EQBand2000 }, 
				{ 	4000, EQBand4000 }, 
				{ 	8000, EQBand8000 }, 
				{ 	16000, EQBand16000 }
			};
		}

    public int Bands
    {
			get { return EQ_BANDS; }
    }

    /// <summary>
    /// Each call returns a new array. Index i here pairs with index i of EQValues, e.g. index 5 is
    /// 1000 Hz and EQBand1000.
    /// </summary>
    public int[] EQBands()
    {
			return new int[] { 
			30, 	60, 	125, 	250, 	500, 	1000, 	2000, 	4000, 	8000, 	16000				
			};
		}
    public int[] EQValues()
    {
      return new int[] { EQBand30, EQBand60, EQBand125, EQBand250, EQBand500, EQBand1000, EQBand2000, EQBand4000, EQBand8000, EQBand16000 };
    }

    /// <summary>
    /// Returns the stored name rather than the localized EQName, so list boxes show the unlocalized
    /// name.
    /// </summary>
    public override string ToString()
    {
      return _eqName;
    }
  }
}
