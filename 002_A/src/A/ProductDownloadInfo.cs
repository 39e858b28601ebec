/*
 * Holds a product id with a download URL and file name. All three are plain settable properties
 * with no validation, left at 0 or null until assigned.
 */
#region References
#endregion
namespace A
{
    public class ProductDownloadInfo
    {
        private int productId;
        private string downloadUrl;
        private string fileName;

        public ProductDownloadInfo()
        {
        }


        public int ProductID
        {
            get { return this.productId; }
            set { this.productId = value; }
        }


        public string DLURL
        {
            get { return this.downloadUrl; }
            set { this.downloadUrl = value; }
        }


        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }
    }
}
