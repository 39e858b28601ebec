using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
    /// <summary>
    /// Represents a panel that has its corners rounded.
    /// </summary>
    public class CT : Panel
    {
        #region Declarations

        private int _ellipseVertical; // This is the vertical curve height of the ellipse.
        private int _ellipseHorizontal; // This is the horizontal curve width of the ellipse.
        private int _ellipseThickness; // This is the oval thickness.
        private Color _fillColor;
        private Color _borderColor; // This is the border color.
        private LinearGradientBrush _backgroundBrush;
        private Pen _borderPen;
        private int _borderThickness; // This is the border thickness.
        private System.ComponentModel.IContainer components = null; // Required designer variable.

        #endregion

        #region Constructors

        /// <summary>
        /// Public constructor.
        /// </summary>
        public CT()
        {
            //
            // Default panel style.
            //
            _ellipseThickness = 6;
            _fillColor = Color.Black;
            _borderColor = Color.Black;
            _borderThickness = 1;

            components = new System.ComponentModel.Container();

            //
            // Necessary for flicker free rendering.
            //
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            //
            // Initialize the background brush.
            //
            _backgroundBrush = CreateBackgroundBrush();
            // The pen is kept and rebuilt only when colour or thickness change, so painting does
            // not allocate one each time.
            _borderPen = new Pen(_borderColor, _borderThickness);
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the color of the panel.
        /// </summary>
        public Color FillColor
        {
            get { return _fillColor; }
            set
            {
                //
                // Set the background color.
                //
                _fillColor = value;

                //
                // Destroy the gradient.
                //
                if (null != _backgroundBrush)
                {
                    // The old brush holds a GDI+ handle and is disposed before it is replaced so
                    // handles do not pile up.
                    _backgroundBrush.Dispose();
                    _backgroundBrush = null;
                }

                //
                // Re-create the gradient.
                //
                _backgroundBrush = CreateBackgroundBrush();

                //
                // Redraw the panel.
                //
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

                //
                // Redraw the border.
                //
                UpdateBorderThickness();
            }
        }

        /// <summary>
        /// This is the border thickness.
        /// </summary>
        public int BorderThickness
        {
            get { return _borderThickness; }
            set
            {
                _borderThickness = value;

                //
                // Redraw the border.
                //
                UpdateBorderThickness();
            }
        }

        /// <summary>
        /// This is the ellipse vertical curve size.
        /// </summary>
        public int EllipseVertical
        {
            get { return _ellipseVertical; }
            set
            {
                _ellipseVertical = value;

                //
                // Update the panel.
                //
                Refresh();
            }
        }

        /// <summary>
        /// This is the ellipse horizontal curve size.
        /// </summary>
        public int EllipseHorizontal
        {
            get { return _ellipseHorizontal; }
            set
            {
                _ellipseHorizontal = value;

                //
                // Update the panel.
                //
                Refresh();
            }
        }

        /// <summary>
        /// This is the ellipse thickness.
        /// </summary>
        public int EllipseThickness
        {
            get { return _ellipseThickness; }
            set
            {
                _ellipseThickness = value;

                //
                // Update the panel.
                //
                Refresh();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method updates the border thickness.
        /// </summary>
        private void UpdateBorderThickness()
        {
            //
            // Destroy ther border pen.
            //
            if (null != _borderPen)
            {
                // The old pen is disposed before a new one is made so each setter change frees its
                // GDI+ handle.
                _borderPen.Dispose();
                _borderPen = null;
            }

            //
            // Re-create the border pen.
            //
            _borderPen = new Pen(_borderColor, _borderThickness);

            //
            // Redraw the control.
            //
            Refresh();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Override the OnPaint event.
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            //
            // Let the base draw it's stuff.
            //
            base.OnPaint(e);

            //
            // Use antialiasing.
            //
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle r1 = this.ClientRectangle;
            // Shrinking by one pixel keeps the right and bottom border strokes inside the client
            // area, where a full-size path would clip them.
            r1.Width = r1.Width - 1;
            r1.Height = r1.Height - 1;
            int flipWidth = r1.Width / 2;
            int flpHeight = r1.Height / 2;

            // A zero curve size means "use half the panel", so zero cannot be used to ask for no
            // notch at all.
            if (_ellipseVertical != 0)
                flipWidth = _ellipseVertical;
            if (_ellipseHorizontal != 0)
                flpHeight = _ellipseHorizontal;

            // The inner rectangle starts at the curve sizes and reaches to the right and bottom
            // edges, so its Top and Left mark where the side notch of the outline begins; with
            // both sizes zero it starts at the centre, e.g. a 201x101 client gives r1 200x100 and
            // a start of (100, 50).
            Rectangle nPt = new Rectangle(flipWidth, flpHeight, r1.Right - flipWidth, r1.Bottom - flpHeight);

            //
            // Draw the panel.
            //
            using (GraphicsPath gp = CreateRoundRect(r1, _ellipseThickness, nPt))
            {
                //
                // Fill the panel with the background color.
                //
                e.Graphics.FillPath(_backgroundBrush, gp);

                //
                // Draw the border around the panel.
                //
                e.Graphics.DrawPath(_borderPen, gp);
            }

            //
            // Turn off antialiasing.
            //
            e.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// Override the OnResize event so the gradient spans the new size.
        /// </summary>
        /// <param name="eventargs">eventargs</param>
        protected override void OnResize(EventArgs eventargs)
        {
            if (null != _backgroundBrush)
            {
                _backgroundBrush.Dispose();
            }
            _backgroundBrush = CreateBackgroundBrush();
            base.OnResize(eventargs);
        }

        #endregion

        //
        // Draws the frame with rounded corners.
        //
        static internal GraphicsPath CreateRoundRect(Rectangle rect, int radius, Rectangle rectPt)
        {
            // Each corner arc is drawn in a square twice the thickness wide, so a thickness of 6
            // gives 12x12 arc boxes; a thickness of zero still gives 1x1 boxes.
            int rtDim = Math.Max(1, 2 * radius);
            Rectangle RTRect = new Rectangle(rect.Location, new Size(rtDim, rtDim));

            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(RTRect, 180, 90);

            // top right arc  
            RTRect.X = rect.Right - rtDim;
            gp.AddArc(RTRect, 270, 90);

            // bottom right arc
            RTRect.Y = rectPt.Top - rtDim;
            gp.AddArc(RTRect, 0, 90);

            RTRect.X = rectPt.Left + rtDim;
            RTRect.Y = rectPt.Top;
            // A negative sweep draws this arc backwards, which turns the outline inward to form
            // the concave step.
            gp.AddArc(RTRect, 270, -90);

            RTRect.Y = rect.Bottom - rtDim;
            RTRect.X = rectPt.Left;
            gp.AddArc(RTRect, 0, 90);

            RTRect.X = rect.Left;
            gp.AddArc(RTRect, 90, 90);

            // Closing joins the last arc back to the first, so filling and stroking see one closed
            // shape.
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// This method creates the gradient background.
        /// </summary>
        /// <returns>A LinearGradientBrush.</returns>
        private LinearGradientBrush CreateBackgroundBrush()
        {
            //
            // Create a background gradient.
            //
            Rectangle bounds = this.ClientRectangle;
            bounds.Width = Math.Max(1, bounds.Width);
            bounds.Height = Math.Max(1, bounds.Height);
            LinearGradientBrush brush = new LinearGradientBrush(bounds, _fillColor, _fillColor, 90f);
            // Four colours and four positions must match in count, or assigning the blend throws.
            ColorBlend cb = new ColorBlend(4);
            Color[] pattern = new Color[4];
            // Each channel is raised by 90 and capped at 255 before the cast to byte, so a channel
            // of 200 becomes 255 instead of wrapping past the byte range.
            byte lr = (byte)Math.Min(255, _fillColor.R + 90);
            byte lg = (byte)Math.Min(255, _fillColor.G + 90);
            byte lb = (byte)Math.Min(255, _fillColor.B + 90);
            Color lighter = Color.FromArgb(lr, lg, lb);
            // Although named darker, this is still 40 above the fill colour on each channel, only
            // less light than the top colour.
            byte dr = (byte)Math.Min(255, _fillColor.R + 40);
            byte dg = (byte)Math.Min(255, _fillColor.G + 40);
            byte db = (byte)Math.Min(255, _fillColor.B + 40);
            Color darker = Color.FromArgb(dr, dg, db);

            pattern[0] = lighter;
            pattern[1] = _fillColor;
            pattern[2] = _fillColor;
            pattern[3] = darker;

            // The fill colour holds flat from 36% to 64% of the height, with the light band above
            // and the lesser band below.
            float[] interpolation = new float[] { 0f, 0.36f, 0.64f, 1.0f };
            cb.Colors = pattern;
            cb.Positions = interpolation;

            brush.InterpolationColors = cb;

            return brush;
        }

        protected override void Dispose(bool disposing)
        {
            // Brush and pen are released on both paths of Dispose, since they are unmanaged GDI+
            // resources owned only by this panel.
            if (null != _backgroundBrush)
            {
                _backgroundBrush.Dispose();
                _backgroundBrush = null;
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
    }
}
