/*
 * Pairs a format's display name and file extension with its KS file type. The constructor fills
 * all three through the public setters, which accept any value, including null.
 */
#region References
using A;
#endregion
namespace ZalriDor.VoiceMorph.Plugins
{
    public class FormatHolder
    {
        private string name;
        private string extension;
        private KS fileType;
        public FormatHolder(string name, string ext, KS fileType)
        {
            Name = name;
            Extension = ext;
            FileType = fileType;
        }


        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }


        public string Extension
        {
            get { return this.extension; }
            set { this.extension = value; }
        }


        public KS FileType
        {
            get { return this.fileType; }
            set { this.fileType = value; }
        }
    }
}
