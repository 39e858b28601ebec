/*
 * Draws a panel as a rounded shape: it fills it with a solid color and outlines it with a 1-pixel
 * pen, both cached in fields and rebuilt when their color changes. OnPaint takes its outline from
 * RoundedPathHelper.GetRoundedPath, using the client area and BorderRadius. Dispose releases the
 * cached brush and pen.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
    /// <summary>
    /// A custom panel that allows the corners to be rounded.
    /// </summary>
    public class RoundedPanel : Panel
    {
        #region Declarations

        /// <summary>
        /// Defaults to black, as does the border, so a new panel paints as a black shape with a
        /// black outline.
        /// </summary>
        private Color _fillColor;
        private Brush _fillBrush;
        private int _borderRadius;
        private Color _borderColor;
        private Pen _borderPen;
        private System.ComponentModel.IContainer components = null; // Required designer variable.

        #endregion

        #region Constructors

        /// <summary>
        /// Public constructor.
        /// </summary>
        public RoundedPanel()
        {
            _fillColor = Color.Black;
            // Six pixels by default; OnPaint hands this to the path helper.
            _borderRadius = 6;
            _borderColor = Color.Black;

            components = new System.ComponentModel.Container(); 

            //
            // Necessary for flicker free rendering.
            //
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            // ResizeRedraw repaints the whole control on every resize, so the outline follows the
            // new size.
            SetStyle(ControlStyles.ResizeRedraw, true);

            _fillBrush = new SolidBrush(_fillColor);
            _borderPen = new Pen(_borderColor, (float)1.0);
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the border radius.
        /// </summary>
        public int BorderRadius
        {
            get { return _borderRadius; }
            set
            {
                // Unlike the color setters, this does not repaint; the new radius shows at the
                // next paint.
                _borderRadius = value;
            }
        }

        /// <summary>
        /// This is the fill color.
        /// </summary>
        public Color FillColor
        {
            get { return _fillColor; }
            set
            {
                _fillColor = value;

                // The old brush is released before the replacement is made, so only one brush is
                // held at a time.
                if (null != _fillBrush)
                {
                    _fillBrush.Dispose();
                    _fillBrush = null;
                }

                _fillBrush = new SolidBrush(_fillColor);
                Refresh();
            }
        }
                        
        /// <summary>
        /// This is the border color of the panel.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;

                if (null != _borderPen)
                {
                    _borderPen.Dispose();
                    _borderPen = null;
                }

                // The border width stays at 1 pixel, since no setter changes it.
                _borderPen = new Pen(_borderColor, (float)1.0);
                Refresh();
            }
        }

        #endregion

        #region Overrides

        protected override void OnPaint(PaintEventArgs pe)
        {
            //
            // Let the base draw it's stuff.
            //
            base.OnPaint(pe);

            //
            // Use antialiasing.
            //
            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Rectangle r1 = this.ClientRectangle;
            // One pixel is taken off each size so the outline's right and bottom edges fall inside
            // the client area and are not clipped.
            r1.Width = r1.Width - 1;
            r1.Height = r1.Height - 1;

            using (GraphicsPath gp = RoundedPathHelper.GetRoundedPath(r1, _borderRadius))
            {
                pe.Graphics.FillPath(_fillBrush, gp);
                pe.Graphics.DrawPath(_borderPen, gp);
            }

            // Smoothing is set back to its default once this panel has drawn its shape.
            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
        }

        protected override void Dispose(bool disposing)
        {
            // Brush and pen are released whatever the value of disposing, and the fields are
            // nulled so a repeat call skips them.
            if (null != _fillBrush)
            {
                _fillBrush.Dispose();
                _fillBrush = null;
            }

            if (null != _borderPen)
            {
                _borderPen.Dispose();
                _borderPen = null;
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion        
    }
}
