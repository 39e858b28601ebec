/*
 * Pairs a System.Drawing.Image with a name as a plain mutable holder; both properties start null
 * and can be set freely without checks.
 */
namespace MorphVOXPro
{
  #region "classes"
  public class NamedImage
  {
    public NamedImage()
    {
    }

    #region Properties

    private System.Drawing.Image imageValue;
    public System.Drawing.Image Image { get { return imageValue; } set { imageValue = value; } }

    private string nameValue;
    public string Name { get { return nameValue; } set { nameValue = value; } }

    #endregion
  }

  #endregion "classes"
}
