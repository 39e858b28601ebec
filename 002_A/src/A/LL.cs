/*
 * Abstract base that stores one ProgressDialog reference, exposed through Dlg, and requires every
 * subclass to implement UN and NN.
 */
namespace A
{
    public abstract class LL
    {
        private ProgressDialog dialog;
        public ProgressDialog Dlg
        {
            get
            {
                return this.dialog;
            }
            set
            {
                this.dialog = value;
            }
        }
        public abstract void UN();
        public abstract void NN();
        protected LL()
        {
        }
    }
}
