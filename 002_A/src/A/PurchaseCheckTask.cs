using System;

namespace A

{

    /// <summary>
    /// Background task that checks ownership of ProductID and reports the outcome to Dlg; YY
    /// reports false.
    /// </summary>
    public class PurchaseCheckTask: LO

    {

        private Int32 productId;

        public Int32 ProductID

        {

            get { return productId; }

            set { productId = value; }

        }

        public override void MY()

        {

            if (LR.MY.YY(ProductID))

            {

                Dlg.MY(true);

            }

            else

            {

                Dlg.MY(false);

            }

        }

        public override void YY()

        {

            Dlg.MY(false);

        }

    }
    }
