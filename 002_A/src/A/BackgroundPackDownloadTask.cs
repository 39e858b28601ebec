/*
 * A task deriving from LL that passes ProductID to BackgroundManager.MakePurchase and reports the
 * outcome as a bool through Dlg.UN. ProductID must be set before UN runs, or the call uses the
 * default 0.
 */
namespace A
{
    public class BackgroundPackDownloadTask : LL
    {
        private int m_ProductID;
        public int ProductID
        {
            get
            {
                return m_ProductID;
            } 

            set
            {
                m_ProductID = value;
            }
        }

        public BackgroundPackDownloadTask()
        {
        }

        /// <summary>
        /// Reports true only when BackgroundManager downloads the pack ProductID; NN always reports false.
        /// </summary>
        public override void UN()
        {
            if (BackgroundManager.Instance.MakePurchase(ProductID))
            {
                Dlg.UN(true);
                return;
            }

            Dlg.UN(false);
        }

        public override void NN()
        {
            Dlg.UN(false);
        }
    }
}
