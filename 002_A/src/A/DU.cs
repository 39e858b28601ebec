#region References
using System.Windows.Forms;
#endregion
namespace A
{
    public class DU : LO
    {
        private int productId;
        private string dllUrl;

        public DU()
        {
        }


        public int ProductID
        {
            get { return this.productId; }
            set { this.productId = value; }
        }


        public string DLLURL
        {
            get { return this.dllUrl; }
            set { this.dllUrl = value; }
        }


        /// <summary>
        /// Reports to Dlg.MY whether JU.MY.MY succeeded for this product and DLL URL.
        /// </summary>
        public override void MY()
        {
            if (JU.MY.MY(this.ProductID, this.DLLURL))
            {
                Dlg.MY(true);
                return;
            }
            Dlg.MY(false);
        }


        /// <summary>
        /// This path always reports failure.
        /// </summary>
        public override void YY()
        {
            Dlg.MY(false);
        }
    }
}
