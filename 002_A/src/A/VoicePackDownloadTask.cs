/*
 * Installs a plug-in file for one product through PluginManager and reports the outcome as a true
 * or false passed to Dlg.UN.
 */
#region References
using System.Windows.Forms;
#endregion
namespace A
{
    public class VoicePackDownloadTask : LL
    {
        private int productId;
        private string dllUrl;

        public VoicePackDownloadTask()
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
        /// Reports to Dlg.UN whether InstallPluginFile succeeded for this product and DLL URL.
        /// </summary>
        public override void UN()
        {
            if (PluginManager.Instance.InstallPluginFile(this.ProductID, this.DLLURL))
            {
                Dlg.UN(true);
                return;
            }
            Dlg.UN(false);
        }


        public override void NN()
        {
            // Reports failure to Dlg.UN without attempting any install.
            Dlg.UN(false);
        }
    }
}
