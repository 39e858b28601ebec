using System;
using ZalriDor.Security.Client.Helpers;

namespace A

{

    /// <summary>
    /// Background task that checks ownership of ProductID and reports the outcome to Dlg; NN
    /// reports false.
    /// </summary>
    public class PurchaseCheckTask: LL

    {

        private Int32 productId;

        public Int32 ProductID

        {

            get { return productId; }

            set { productId = value; }

        }

        public override void UN()

        {

            if (PSY.Activated == NSY.MY(ProductID).Status)

            {

                Dlg.UN(true);

            }

            else

            {

                Dlg.UN(false);

            }

        }

        public override void NN()

        {

            Dlg.UN(false);

        }

    }
    }
