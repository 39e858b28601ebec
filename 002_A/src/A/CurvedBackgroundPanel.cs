/*
 * Paints a flat background with two curved, shaded regions, one in the upper left and one in the
 * lower right, plus an optional translucent rounded highlight. The curves are sized from an
 * ancestor container's client area rather than from this panel. OnPaint finds that container by
 * walking up the parent chain and caches the direct parent in parentControl. Only then does it
 * call CreateTopPath and CreateBottomPath, which read the cached parent's location, so both path
 * builders depend on being called from OnPaint after the cache is set.
 */
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
    public class CurvedBackgroundPanel : System.Windows.Forms.Control
    {
        Color baseColor;

        public Color BaseColor
        {
            get { return baseColor; }
            set { baseColor = value; }
        }
        Color topColor;

        public Color TopColor
        {
            get { return topColor; }
            set { topColor = value; }
        }
        Color bottomColor;

        public Color BottomColor
        {
            get { return bottomColor; }
            set { bottomColor = value; }
        }

        /// <summary>
        /// When true, OnPaint also draws the translucent rounded highlight; otherwise only the
        /// background and the two curves are painted.
        /// </summary>
        bool isControl;

        public bool IsControl
        {
            get { return isControl; }
            set { isControl = value; }
        }

        public CurvedBackgroundPanel()
        {
           baseColor = Color.White;
           topColor = Color.Gainsboro;
           bottomColor = Color.Gray;

           InitializeComponent();

           // With these styles all drawing happens in OnPaint into an off-screen buffer, and
           // ResizeRedraw repaints the whole control on every size change so the size-dependent
           // shapes are recomputed.
           SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
           SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
           SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
           SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
        }
        /// <summary>
        /// Set on each paint and read by CreateTopPath and CreateBottomPath, which throw a null
        /// reference if they run before a paint with a parent has set it.
        /// </summary>
        System.Windows.Forms.Control parentControl;
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // Without a parent nothing is drawn beyond what base.OnPaint does.
            if (this.Parent != null)
            {
                parentControl = Parent;
                Control container = null;
                Control current = this.Parent;

                // Container becomes the nearest ancestor whose Name equals the string from
                // KD.UN(11645). If the direct parent does not match, the first iteration already
                // sets container to the grandparent, and later iterations replace it only on a
                // match. If the parent does not match and has no parent of its own, container
                // stays null and nothing is painted.
                while (current != null)
                {
                    if (current.Name == KD.UN(11645))
                    {
                        container = current;
                        break;
                    }
                    else
                    {
                        current = current.Parent;
                    }
                    if (container == null)
                    {
                        container = current;
                    }
                }

                if (container != null)
                {
                    // rc is in the container's own coordinates, so its Left and Top are normally
                    // zero and the curves scale with the container, not with this panel.
                    Rectangle rc = container.ClientRectangle;
                    pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    // Fixed colors are assigned on every paint, so any value set earlier through
                    // BaseColor, TopColor or BottomColor is replaced before it is used.
                    this.BaseColor = System.Drawing.Color.FromArgb(242, 242, 239);
                    this.TopColor = System.Drawing.Color.FromArgb(247, 247, 244);
                    this.BottomColor = System.Drawing.Color.FromArgb(237, 237, 234);
                    pe.Graphics.Clear(this.BaseColor);
                    // The bottom 48 pixels of the panel are left out of the area the highlight is
                    // based on.
                    System.Drawing.Rectangle contentRect = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Width, this.ClientRectangle.Height - 48);
                    System.Drawing.Drawing2D.GraphicsPath topPath = CreateTopPath(rc);
                    {
                        using (System.Drawing.Brush topBrush = new SolidBrush(this.topColor))
                        {
                            pe.Graphics.FillPath(topBrush, topPath);
                        }
                    }
                    System.Drawing.Drawing2D.GraphicsPath bottomPath = CreateBottomPath(rc);
                    {
                        using (Brush bottomBrush = new SolidBrush(this.bottomColor))
                        {
                            pe.Graphics.FillPath(bottomBrush, bottomPath);
                        }
                    }
                    Rectangle highlightRect = contentRect;
                    // Example: a 200 by 150 panel gives a contentRect of 200 by 102, and a
                    // highlightRect at (12, 12) sized 176 by 78 before the horizontal shift.
                    highlightRect.Inflate(-12, -12);
                    // A parent at the left edge of its own parent moves the highlight 3 pixels
                    // right; any other parent moves it 3 pixels left.
                    if (parentControl.Left == 0)
                    {
                        highlightRect.Offset(3, 0);
                    }
                    else
                    {
                        highlightRect.Offset(-3, 0);
                    }
                    if (this.isControl == true)
                    {
                        System.Drawing.Drawing2D.GraphicsPath highlightPath = RoundedPathHelper.GetRoundedPath(highlightRect, 1);

                        using (Brush highlightBrush = new SolidBrush(Color.FromArgb(30, 20, 80, 100)))
                        {
                            pe.Graphics.FillPath(highlightBrush, highlightPath);
                            using (Pen pen2 = new Pen(Color.FromArgb(60, 20, 80, 100)))
                            {
                                pe.Graphics.DrawPath(pen2, highlightPath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Region bounded by the left edge, an S-shaped Bezier and the top edge, spanning three
        /// quarters of the width and two thirds of the height. Example: a 400 by 300 container with
        /// the parent at (100, 0) gives x1 = -100. That yields a line from (-100, 0) down to (-100,
        /// 200), a curve through controls (50, 200) and (50, 0) to (200, 0), and closure back to
        /// the start.
        /// </summary>
        System.Drawing.Drawing2D.GraphicsPath CreateTopPath(System.Drawing.Rectangle bounds)
        {
            GraphicsPath topPath = new GraphicsPath();
            int width = bounds.Width * 3 / 4;
            int height = bounds.Height * 2 / 3;

            // Subtracting the parent's location shifts the shape, so a parent placed further right
            // or down sees a correspondingly shifted part of it.
            int x1 = bounds.Left - parentControl.Location.X;
            int y1 = bounds.Top - parentControl.Location.Y;

            topPath.AddLine(x1, y1, x1, y1 + height);
            int g1 = width / 2 + x1;
            int f1 = width / 2 + x1;
            int e1 = y1 + height;
            int d1 = y1;

            topPath.AddBezier(new Point(x1, y1 + height), new Point(g1, e1), new Point(f1, d1), new Point(width + x1, y1));
            topPath.CloseFigure();
            return topPath;
        }

        /// <summary>
        /// Lower-right counterpart: a curve from the shape's lower left up to its upper right, then
        /// a line down the right side. Example: a 400 by 300 container with the parent at (0, 0)
        /// gives xx = 100 and yy = 100. The curve runs from (100, 300) through controls (250, 300)
        /// and (250, 100) to (400, 100), followed by a line down to (400, 300).
        /// </summary>
        System.Drawing.Drawing2D.GraphicsPath CreateBottomPath(System.Drawing.Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            int width = bounds.Width * 3 / 4;
            int height = bounds.Height * 2 / 3;
            int x1 = bounds.Left - parentControl.Location.X;
            int y1 = bounds.Top - parentControl.Location.Y;
            int xx = bounds.Width - width;
            int yy = bounds.Height - height;
            int xg = xx + width / 2 + x1;
            int f1 = xx + width / 2 + x1;
            int y2 = xx + y1 + height;
            int xf = xx + y1;
            path.AddBezier(new Point(xx + x1, yy + y1 + height), new Point(xg, y2), new Point(f1, xf), new Point(xx + width + x1, yy + y1));
            path.AddLine(xx + width + x1, yy + y1, xx + width + x1, yy + y1 + height);
            path.CloseFigure();
            return path;
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The component container created in InitializeComponent is released only on explicit
        /// disposal, before deferring to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
