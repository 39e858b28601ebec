/*
 * Holds four independent integer offsets, left, top, right and bottom, behind plain get and set
 * properties with no checks, so negative values, or values larger than any panel, are kept as
 * given. Nothing here lays out a control; whatever reads the values decides how they are applied.
 */
using System.Windows.Forms;

namespace ZalriDor.VoiceMorph
{
    public class ZIndentPanel
    {
        #region Private Members
        private int fLeft;
        private int fTop;
        private int fRight;
        private int fBottom;
        #endregion

        public ZIndentPanel()
        {
        }

        #region Public Members
        public int Left
        {
            get
            {
                return fLeft;
            }
            set
            {
                fLeft = value;
            }
        }

        public int Top
        {
            get
            {
                return fTop;
            }
            set
            {
                fTop = value;
            }
        }

        public int Right
        {
            get
            {
                return fRight;
            }
            set
            {
                fRight = value;
            }
        }

        public int Bottom
        {
            get
            {
                return fBottom;
            }
            set
            {
                fBottom = value;
            }
        }
        #endregion
    }
}
