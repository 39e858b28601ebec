/*
 * Background task that reports through Dlg.CompleteSuccess whether the product with ProductID is
 * owned: true when Utilities.Products.HasProductID finds it, false when it does not, and also
 * false whenever Error runs.
 */
namespace MorphVOXPro
{
    public class VoicePackGUC : GoToBase
    {
        int _productID;
        public VoicePackGUC()
        {
        }

        public int ProductID
        {
            get { return _productID; }
            set { _productID = value; }
        }

        public override void Execute()
        {
            if (Utilities.Products.HasProductID(this.ProductID))
            {
                Dlg.CompleteSuccess(true);
                return;
            }
            else
            {
                Dlg.CompleteSuccess(false);
            }
        }

        public override void Error()
        {
            Dlg.CompleteSuccess(false);
        }
    }
}
