/*
 * Holds a picture together with a display name. Both are plain get/set properties with no checks,
 * so either can be null.
 */
#region References
using System.Drawing;
#endregion


namespace A
{
    public class NamedImageItem
    {
        private Image image;
        private string name;

        public NamedImageItem()
        {
        }


        public Image Image
        {
            get { return this.image; }
            set { this.image = value; }
        }


        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
    }
}
