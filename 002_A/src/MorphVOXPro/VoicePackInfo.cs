/*
 * Describes one voice pack as a mutable record keyed by an integer pack ID, with its name,
 * version, description, premium flag and product URL.
 */
namespace MorphVOXPro
{
  #region "classes"
  public class VoicePackInfo
  {
    /// <summary>
    /// Only the ID and name are set here; Version stays 0, Premium false, and Description and
    /// ProductURL null until assigned.
    /// </summary>
    public VoicePackInfo(int packID, string name)
    {
      PackID = packID;
      Name = name;
    }

    #region Properties

    private int packIDValue;
    public int PackID { get { return packIDValue; } set { packIDValue = value; } }

    private int versionValue;
    public int Version { get { return versionValue; } set { versionValue = value; } }

    private string nameValue;
    public string Name { get { return nameValue; } set { nameValue = value; } }

    private string descriptionValue;
    public string Description { get { return descriptionValue; } set { descriptionValue = value; } }

    private bool premiumValue;
    public bool Premium { get { return premiumValue; } set { premiumValue = value; } }

    private string productURLValue;
    public string ProductURL { get { return productURLValue; } set { productURLValue = value; } }

    #endregion


    /// <summary>
    /// Formatting the object as text yields just its name.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }
  }

  #endregion "classes"
}
