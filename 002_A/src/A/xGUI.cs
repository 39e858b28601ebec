/*
 * Provides Windows Forms drawing pieces: a logarithmic level meter, several custom-painted panels
 * and a voice name display. Each control turns on user painting and double buffering in its
 * constructor and does all its drawing in OnPaint. Property setters store the new value, then call
 * Refresh or Invalidate to repaint. LevelMeter is a plain drawing object rather than a control: on
 * each paint, LevelMeterControl sets its Bounds from the client area and then calls Draw. Rounded
 * shapes come from RoundedPathHelper.GetRoundedPath. HeaderPanel caches its header path and brush,
 * rebuilding them on resize and when HeaderColor changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A
{
    /// <summary>
    /// Holds a level, a peak and a rectangle, and draws them onto a Graphics it is given. It keeps
    /// no drawing resources between calls: each Draw creates and disposes its own pen, brush and
    /// path. The bar length is the fraction (log10(value) - 2.75) / range. Only values above
    /// 10^2.75, about 562, show any bar.
    /// </summary>
    public class LevelMeter
    {
        private float level;
        /// <summary>
        /// Log span from the floor to full scale. With LevelMeterControl's default maximum of
        /// 32000, log10 gives about 4.505, so the range is about 1.755.
        /// </summary>
        private double range;
        private float peak;
        private Rectangle bounds;
        /// <summary>
        /// When non-null, a texture brush made from this image replaces the green-to-red gradient.
        /// </summary>
        private Image barImage;
        private MeterOrientation orientation;
        private Color borderColor;
        /// <summary>
        /// The log10 value that maps to an empty bar; any level whose log is at or below it draws
        /// nothing.
        /// </summary>
        private const double LogFloor = 2.75;

        public LevelMeter(double logMaximum, MeterOrientation orientation)
        {
            this.orientation = orientation;
            // The span between the 2.75 log floor and the caller's log maximum sets full scale. A
            // logMaximum of 2.75 makes the range zero, and the scale then divides by zero.
            this.range = logMaximum - LogFloor;
            this.level = 0f;
            this.peak = 0f;
            this.bounds = Rectangle.Empty;
            this.barImage = null;
            this.borderColor = Color.Gray;
        }

        public float Level
        {
            get
            {
                return this.level;
            }
            set
            {
                this.level = value;
            }
        }

        public float Peak
        {
            get
            {
                return this.peak;
            }
            set
            {
                this.peak = value;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                this.bounds = value;
            }
        }

        public Image BarImage
        {
            get
            {
                return this.barImage;
            }
            set
            {
                this.barImage = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;
            }
        }

        public MeterOrientation Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                this.orientation = value;
            }
        }

        /// <summary>
        /// Bounds must be set before this is called; while it is Rectangle.Empty nothing useful is
        /// drawn. The background fill covers Bounds, and the frame is drawn just outside it on
        /// every side, so the frame is not covered by the bar.
        /// </summary>
        public void Draw(Graphics graphics)
        {
            Brush brush = Brushes.Black;
            // Brushes.Black is a shared system brush, so only the pen created below is disposed
            // here.
            graphics.FillRectangle(brush, this.bounds);
            Pen pen = new Pen(this.borderColor);
            Rectangle rectangle = this.bounds;
            rectangle.Width += 1;
            rectangle.Height += 1;
            // A one-pixel pen drawing a rectangle Width+1 by Height+1, moved up and left by one,
            // traces the pixels just outside the filled area. For example, Bounds of (1,1,98,18)
            // gives a frame from (0,0) to (99,19).
            rectangle.Offset(-1, -1);
            graphics.DrawRectangle(pen, rectangle);
            // The bar is drawn after the frame, so it lies over the black fill.
            this.DrawBar(graphics);
            pen.Dispose();
        }

        private void DrawBar(Graphics graphics)
        {
            // Gradient rectangle for the brush. Left and top are held at zero or above, and width
            // and height at one or more, so the brush always gets a rectangle with some size.
            Rectangle rectangle = new Rectangle(Math.Max(0, this.bounds.Left), Math.Max(0, this.bounds.Top), Math.Max(1, this.bounds.Width + 1), Math.Max(1, this.bounds.Height + 1));
            rectangle.Offset(-1, 0);
            Brush brush = null;
            if (this.barImage != null)
            {
                // The image is tiled by the texture brush, so a small image repeats along the
                // bar's length.
                brush = new TextureBrush(this.barImage);
            }
            else
            {
                float angle = 0f;
                if (this.orientation == MeterOrientation.YY)
                {
                    // At 270 degrees the gradient runs upward, putting green at the bottom of a
                    // vertical bar; at 0 degrees it runs left to right.
                    angle = 270f;
                }
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.Black, Color.Black, angle);
                // The two Black colors given to the constructor are replaced by this blend: green
                // at the start, yellow at 75 percent of the length and red at the end.
                ColorBlend colorBlend = new ColorBlend(3);
                colorBlend.Positions = new float[3];
                colorBlend.Positions[0] = 0f;
                colorBlend.Positions[1] = 0.75f;
                colorBlend.Positions[2] = 1f;
                colorBlend.Colors = new Color[3];
                colorBlend.Colors[0] = Color.Green;
                colorBlend.Colors[1] = Color.Yellow;
                colorBlend.Colors[2] = Color.Red;
                linearGradientBrush.InterpolationColors = colorBlend;
                brush = linearGradientBrush;
            }
            // Level above the floor in log units; a level of zero or less, or one at or below
            // 10^2.75, stays at 0 and draws an empty bar.
            double num = 0.0;
            if (this.level > 0.0)
            {
                num = Math.Log10(this.level) - LogFloor;
                num = Math.Max(0.0, num);
            }
            // Fraction of full scale. Example with range 1.755: a level of 3200 gives log10 3.505,
            // minus 2.75 is 0.755, and 0.755 / 1.755 is about 0.43.
            double num2 = num / this.range;
            RectangleF rect;
            if (this.orientation == MeterOrientation.YY)
            {
                // The vertical bar grows up from Bounds.Bottom. With top 0, height 100 and
                // fraction 0.43, it is 43 pixels tall and starts at y = 57.
                double num3 = num2 * this.bounds.Height;
                double y = this.bounds.Bottom - num3;
                rect = new RectangleF(this.bounds.Left, (float)y, this.bounds.Width, (float)num3);
            }
            else
            {
                // The horizontal bar starts at Bounds.Left and its width is the fraction of
                // Bounds.Width; for example, 0.43 of 200 gives 86 pixels.
                double num4 = num2 * this.bounds.Width;
                double x = this.bounds.Left;
                rect = new RectangleF((float)x, this.bounds.Top, (float)num4, this.bounds.Height);
            }
            GraphicsPath graphicsPath = new GraphicsPath();
            // With a peak above the floor, the path holds the bar plus a one-pixel peak line. With
            // no peak, the path holds only the bar. A peak that is positive but at or below the
            // floor adds no peak line, so the path holds only the bar.
            if (this.peak > 0.0)
            {
                double num5 = Math.Log10(this.peak) - LogFloor;
                num5 = Math.Max(0.0, num5);
                if (num5 > 0.0)
                {
                    RectangleF rectangleF = rect;
                    RectangleF rect2;
                    // Peak position as a fraction of full scale, worked out the same way as the
                    // level's.
                    double num6 = num5 / this.range;
                    if (this.orientation == MeterOrientation.YY)
                    {
                        // The vertical peak line is placed from bounds.Top plus one pixel.
                        // Example: top 0, height 100 and a fraction of 0.6 put it at y = 41.
                        double num7 = this.bounds.Top + (1.0 - num6) * this.bounds.Height + 1.0;
                        rect2 = new RectangleF(rect.Left, (float)num7, rect.Width, 1f);
                    }
                    else
                    {
                        // The horizontal peak line is likewise placed from bounds.Left.
                        double num8 = this.bounds.Left + num6 * this.bounds.Width;
                        // Example: left 0, width 200 and a peak fraction of 0.6 put a
                        // one-pixel-wide line at x = 120, spanning the bar's height.
                        rect2 = new RectangleF((float)num8, rect.Top, 1f, rect.Height);
                    }
                    // Both rectangles go into one path and are filled by one FillPath call. The
                    // peak line therefore takes its color from the gradient or texture at its own
                    // position, for example red near full scale.
                    graphicsPath.AddRectangle(rectangleF);
                    graphicsPath.AddRectangle(rect2);
                }
                else
                {
                    graphicsPath.AddRectangle(rect);
                }
            }
            else
            {
                graphicsPath.AddRectangle(rect);
            }
            // The brush was created in this call for this fill alone, so it is disposed after the
            // path.
            graphics.FillPath(brush, graphicsPath);
            graphicsPath.Dispose();
            brush.Dispose();
        }
    }


    /// <summary>
    /// Draws a rounded outer frame whose top edge is lowered by half the header height. Across the
    /// top it draws a rounded gradient header bar, and optionally an inner rounded box inset by the
    /// InnerTop, InnerBottom, InnerLeft and InnerRight margins. Pens and brushes are cached in
    /// fields and recreated by the setters that change their colors. The header path and brush
    /// exist only after a resize or a HeaderColor set has run BuildHeader.
    /// </summary>
    public class HeaderPanel : Panel
    {
        private Color panelColor;
        /// <summary>
        /// Brush for the outer frame's fill, recreated by the PanelColor setter.
        /// </summary>
        private Brush panelBrush;
        private Color innerColor;
        private Brush innerBrush;
        /// <summary>
        /// Outline pen of the outer frame: black and 2 pixels wide from the constructor, until
        /// UpdateBorderPens replaces it with a color derived from the header color.
        /// </summary>
        private Pen borderPen;
        /// <summary>
        /// Lighter, half-width pen drawn over the border on the same path.
        /// </summary>
        private Pen highlightPen;
        private Pen shadowPen;
        private int borderWidth;
        private int gap;
        /// <summary>
        /// InnerTop, InnerBottom, InnerLeft and InnerRight are pixel margins of the inner box from
        /// the frame edges. The default top margin of 40 clears the 24-pixel header.
        /// </summary>
        private int innerTop;
        private int innerBottom;
        private int innerLeft;
        private int innerRight;
        private bool showInner;
        /// <summary>
        /// Height of the header bar. The outer frame starts at half of this, 12 pixels by default,
        /// so the frame's top edge runs through the header's middle.
        /// </summary>
        private int headerHeight;
        private int headerRadius;
        private Color headerColor;
        /// <summary>
        /// Cached header outline and gradient, both sized to the client width by BuildHeader.
        /// </summary>
        private GraphicsPath headerPath;
        private LinearGradientBrush headerBrush;
        private Pen headerPen;
        private IContainer components;

        /// <summary>
        /// Defaults are set before InitializeComponent hooks the Resize event. The styles make
        /// OnPaint draw the whole control through a back buffer, and ResizeRedraw repaints all of
        /// it when the size changes.
        /// </summary>
        public HeaderPanel()
        {
            this.panelColor = Color.FromArgb(90, 80, 80);
            this.innerColor = Color.FromArgb(34, 34, 34);
            this.borderWidth = 1;
            this.gap = 10;
            this.innerTop = 40;
            this.innerBottom = 16;
            this.innerLeft = 12;
            this.innerRight = 12;
            this.showInner = true;
            this.headerHeight = 24;
            this.headerRadius = 4;
            this.headerColor = Color.FromArgb(80, 80, 160);
            this.InitializeComponent();
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            this.panelBrush = new SolidBrush(this.panelColor);
            this.innerBrush = new SolidBrush(this.innerColor);
            this.shadowPen = new Pen(Color.Black, 12f);
            this.borderPen = new Pen(Color.Black, 2f);
            // highlightPen is not created here, so it stays null until HeaderColor or BorderWidth
            // is set. OnPaint skips it while it is null.
            this.headerPen = new Pen(this.headerColor, 0.5f);
        }

        public Color PanelColor
        {
            get
            {
                return this.panelColor;
            }
            set
            {
                // The old brush is disposed before it is replaced, so each color change releases
                // the previous GDI+ object; Refresh then repaints at once.
                this.panelColor = value;
                if (this.panelBrush != null)
                {
                    this.panelBrush.Dispose();
                    this.panelBrush = null;
                }
                this.panelBrush = new SolidBrush(this.panelColor);
                base.Refresh();
            }
        }

        public Color InnerColor
        {
            get
            {
                return this.innerColor;
            }
            set
            {
                this.innerColor = value;
                if (this.innerBrush != null)
                {
                    this.innerBrush.Dispose();
                    this.innerBrush = null;
                }
                this.innerBrush = new SolidBrush(this.innerColor);
                base.Refresh();
            }
        }

        /// <summary>
        /// The order matters: the header is rebuilt with the new color first, then the header pen
        /// is replaced, and last the border pens are derived from the new color. UpdateBorderPens
        /// also calls Refresh, so one set repaints twice.
        /// </summary>
        public Color HeaderColor
        {
            get
            {
                return this.headerColor;
            }
            set
            {
                this.headerColor = value;
                // CreateGraphics needs the control's window handle, so setting this property
                // creates the handle if it does not exist yet.
                using (Graphics graphics = base.CreateGraphics())
                {
                    this.BuildHeader(graphics);
                }
                if (this.headerPen != null)
                {
                    this.headerPen.Dispose();
                    this.headerPen = null;
                }
                this.headerPen = new Pen(this.headerColor, 0.5f);
                this.UpdateBorderPens();
                base.Refresh();
            }
        }

        public int BorderWidth
        {
            get
            {
                return this.borderWidth;
            }
            set
            {
                // The border pens are rebuilt from the current header color. With the default
                // (80,80,160), the border becomes (60,60,140) and the highlight becomes
                // (90,90,170).
                this.borderWidth = value;
                this.UpdateBorderPens();
            }
        }

        /// <summary>
        /// Derives both frame pens from the header color. The border pen is 20 darker per channel
        /// and BorderWidth wide; the highlight pen is 10 lighter and half as wide. Each channel is
        /// clamped to 0 through 255 before the byte cast, so a channel of 10 becomes 0 rather than
        /// wrapping.
        /// </summary>
        private void UpdateBorderPens()
        {
            if (this.borderPen != null)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }
            if (this.highlightPen != null)
            {
                this.highlightPen.Dispose();
                this.highlightPen = null;
            }
            byte red = (byte)Math.Max(0, this.headerColor.R - 20);
            byte green = (byte)Math.Max(0, this.headerColor.G - 20);
            byte blue = (byte)Math.Max(0, this.headerColor.B - 20);
            Color color = Color.FromArgb(red, green, blue);
            this.borderPen = new Pen(color, this.borderWidth);
            byte red2 = (byte)Math.Min(255, this.headerColor.R + 10);
            byte green2 = (byte)Math.Min(255, this.headerColor.G + 10);
            byte blue2 = (byte)Math.Min(255, this.headerColor.B + 10);
            Color color2 = Color.FromArgb(red2, green2, blue2);
            // Float division keeps odd widths exact; a width of 1 gives a 0.5-pixel highlight.
            this.highlightPen = new Pen(color2, this.borderWidth / 2f);
            base.Refresh();
        }

        public int Gap
        {
            get
            {
                return this.gap;
            }
            set
            {
                this.gap = value;
                base.Refresh();
            }
        }

        public int InnerTop
        {
            get
            {
                return this.innerTop;
            }
            set
            {
                this.innerTop = value;
                base.Refresh();
            }
        }

        public int InnerBottom
        {
            get
            {
                return this.innerBottom;
            }
            set
            {
                this.innerBottom = value;
                base.Refresh();
            }
        }

        public int InnerLeft
        {
            get
            {
                return this.innerLeft;
            }
            set
            {
                this.innerLeft = value;
                base.Refresh();
            }
        }

        public int InnerRight
        {
            get
            {
                return this.innerRight;
            }
            set
            {
                this.innerRight = value;
                base.Refresh();
            }
        }

        public bool ShowInner
        {
            get
            {
                return this.showInner;
            }
            set
            {
                this.showInner = value;
                base.Refresh();
            }
        }

        /// <summary>
        /// Paints in three layers: the outer frame, then the cached header, then the inner box.
        /// Each later layer covers the earlier ones where they overlap. Example: a 200 by 150
        /// client with border width 1 gives a frame of (0,12,199,137) and an inner box of
        /// (12,40,175,93).
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle clientRectangle = base.ClientRectangle;
            // Width and height are cut by one so that outlines on the right and bottom edges fall
            // inside the client area.
            clientRectangle.Width -= 1;
            clientRectangle.Height -= 1;
            // Integer division: a border width of 1 gives no inset, while 2 or 3 give one pixel,
            // so thick borders stay inside the control.
            clientRectangle.Inflate(-this.borderWidth / 2, -this.borderWidth / 2);
            Rectangle rectangle = clientRectangle;
            rectangle.Y += this.headerHeight / 2;
            rectangle.Height -= this.headerHeight / 2;
            using (GraphicsPath graphicsPath = RoundedPathHelper.GetRoundedPath(rectangle, 7))
            {
                pe.Graphics.FillPath(this.panelBrush, graphicsPath);
                // The border is drawn first and the narrower, lighter highlight over its center
                // line, so the darker border shows on both sides of the highlight.
                pe.Graphics.DrawPath(this.borderPen, graphicsPath);
                if (this.highlightPen != null)
                {
                    pe.Graphics.DrawPath(this.highlightPen, graphicsPath);
                }
            }
            // The header is drawn after the frame, so it covers the frame's top edge where that
            // edge crosses the header's middle.
            this.DrawHeader(pe.Graphics, new Point(clientRectangle.Left + this.innerLeft, clientRectangle.Top + this.headerHeight / 2), new Point(clientRectangle.Right - (this.innerRight + this.innerLeft), clientRectangle.Top + this.headerHeight / 2));
            if (this.showInner)
            {
                using (GraphicsPath graphicsPath2 = RoundedPathHelper.GetRoundedPath(new Rectangle(clientRectangle.Left + this.innerLeft, clientRectangle.Top + this.innerTop, clientRectangle.Width - (this.innerLeft + this.innerRight), clientRectangle.Height - (this.innerTop + this.innerBottom)), 4))
                {
                    pe.Graphics.FillPath(this.innerBrush, graphicsPath2);
                    // The inner outline is 20 darker per channel than the inner fill, clamped at
                    // zero; the default (34,34,34) gives (14,14,14).
                    byte red = (byte)Math.Max(0, this.innerColor.R - 20);
                    byte green = (byte)Math.Max(0, this.innerColor.G - 20);
                    byte blue = (byte)Math.Max(0, this.innerColor.B - 20);
                    using (Pen pen = new Pen(Color.FromArgb(red, green, blue)))
                    {
                        pe.Graphics.DrawPath(pen, graphicsPath2);
                    }
                }
            }
            pe.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// Draws only the cached header path, and nothing while that path is still null.
        /// </summary>
        private void DrawHeader(Graphics graphics, Point start, Point end)
        {
            if (this.headerPath != null)
            {
                graphics.FillPath(this.headerBrush, this.headerPath);
                graphics.DrawPath(this.headerPen, this.headerPath);
            }
        }

        /// <summary>
        /// Runs on each Resize, so the header's width follows the control's width.
        /// </summary>
        private void OnResized(object sender, EventArgs e)
        {
            using (Graphics graphics = base.CreateGraphics())
            {
                this.BuildHeader(graphics);
            }
        }

        /// <summary>
        /// Rebuilds the header outline and gradient for the current width and color, disposing the
        /// previous ones. The header spans from InnerLeft to InnerRight from the right edge: a
        /// 200-pixel-wide client gives x = 12 and width 176, ending at 188.
        /// </summary>
        private void BuildHeader(Graphics graphics)
        {
            int num = base.ClientRectangle.Left + this.innerLeft;
            int top = base.ClientRectangle.Top;
            int num2 = base.ClientRectangle.Right - this.innerRight - this.InnerLeft;
            int height = this.headerHeight;
            Rectangle rectangle = new Rectangle(num, top, num2, height);
            if (this.headerPath != null)
            {
                this.headerPath.Dispose();
                this.headerPath = null;
            }
            this.headerPath = RoundedPathHelper.GetRoundedPath(rectangle, this.headerRadius);
            if (this.headerBrush != null)
            {
                this.headerBrush.Dispose();
                this.headerBrush = null;
            }
            // At 90 degrees the gradient runs top to bottom across the header's height.
            this.headerBrush = new LinearGradientBrush(rectangle, this.headerColor, this.headerColor, 90f);
            // The blend is lighter at the top and bottom edges and plain header color in a band
            // from 46 to 54 percent, which shades the bar like a rounded surface. The default
            // (80,80,160) gives an edge color of (140,140,220), with each channel capped at 255.
            ColorBlend colorBlend = new ColorBlend(4);
            Color[] array = new Color[4];
            byte red = (byte)Math.Min(255, this.headerColor.R + 60);
            byte green = (byte)Math.Min(255, this.headerColor.G + 60);
            byte blue = (byte)Math.Min(255, this.headerColor.B + 60);
            Color color = Color.FromArgb(red, green, blue);
            array[0] = color;
            array[1] = this.headerColor;
            array[2] = this.headerColor;
            array[3] = color;
            float[] positions = new float[]
            {
                0f,
                0.46f,
                0.54f,
                1f
            };
            colorBlend.Colors = array;
            colorBlend.Positions = positions;
            this.headerBrush.InterpolationColors = colorBlend;
        }

        /// <summary>
        /// The cached GDI+ objects are released whatever the value of disposing, and each field is
        /// set to null so a second Dispose skips it. The components container is released only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.panelBrush != null)
            {
                this.panelBrush.Dispose();
                this.panelBrush = null;
            }
            if (this.innerBrush != null)
            {
                this.innerBrush.Dispose();
                this.innerBrush = null;
            }
            if (this.shadowPen != null)
            {
                this.shadowPen.Dispose();
                this.shadowPen = null;
            }
            if (this.borderPen != null)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }
            if (this.highlightPen != null)
            {
                this.highlightPen.Dispose();
                this.highlightPen = null;
            }
            if (this.headerPen != null)
            {
                this.headerPen.Dispose();
                this.headerPen = null;
            }
            if (this.headerPath != null)
            {
                this.headerPath.Dispose();
                this.headerPath = null;
            }
            if (this.headerBrush != null)
            {
                this.headerBrush.Dispose();
                this.headerBrush = null;
            }
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only hooks Resize to rebuild the header. The components field stays null here, so
        /// Dispose skips it.
        /// </summary>
        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.Resize += new EventHandler(this.OnResized);
            base.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Draws a rounded outline that starts 8 pixels below the top, with the title written at x =
    /// 10. A background-colored patch behind the title hides the part of the outline under the
    /// text. The title's size is measured when Title is set and when the font changes, and that
    /// cached size sets the patch size.
    /// </summary>
    public class TitledFramePanel : Panel
    {
        private Color borderColor;
        private string title;
        /// <summary>
        /// Size of the title in the current font. It stays Empty until Title is set or the font
        /// changes, and an empty size gives a patch with no height.
        /// </summary>
        private SizeF titleSize;
        private IContainer components;

        public TitledFramePanel()
        {
            this.borderColor = Color.White;
            this.title = string.Empty;
            this.titleSize = SizeF.Empty;
            this.InitializeComponent();
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;
                base.Refresh();
            }
        }

        [Localizable(true)]
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                // The new text is measured right away, and MeasureTitle also repaints.
                this.title = value;
                this.MeasureTitle();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle clientRectangle = base.ClientRectangle;
            clientRectangle.Width -= 1;
            clientRectangle.Height -= 1;
            // Moving the top down by 8 leaves room for the title, which is drawn from y = 0 and so
            // sits across the outline's top edge.
            clientRectangle.Height -= 8;
            clientRectangle.Y += 8;
            using (GraphicsPath graphicsPath = RoundedPathHelper.GetRoundedPath(clientRectangle, 4))
            {
                Pen pen = new Pen(this.borderColor);
                try
                {
                    pe.Graphics.DrawPath(pen, graphicsPath);
                }
                finally
                {
                    if (pen != null)
                    {
                        pen.Dispose();
                    }
                }
            }
            if (this.Title.Length > 0)
            {
                using (Brush brush = new SolidBrush(this.ForeColor))
                {
                    Brush brush2 = new SolidBrush(this.BackColor);
                    // Patch behind the title: it starts at (10,0) with the measured size, grows 2
                    // pixels on each side and then moves right 1. A 50-pixel-wide title covers x =
                    // 9 to 63.
                    RectangleF rect = new RectangleF(10f, 0f, this.titleSize.Width, this.titleSize.Height);
                    rect.Inflate(2f, 0f);
                    rect.Offset(1f, 0f);
                    pe.Graphics.FillRectangle(brush2, rect);
                    // Written in ForeColor with the same font that was measured, so the text fits
                    // the patch that was just filled.
                    pe.Graphics.DrawString(this.Title, this.Font, brush, new Point(10, 0));
                    brush2.Dispose();
                }
            }
            pe.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        private void OnFontChangedHandler(object sender, EventArgs e)
        {
            // A new font changes the title's size, so it is measured again to keep the patch
            // matching the text.
            this.MeasureTitle();
        }

        /// <summary>
        /// Measures the title with a Graphics for this control, then repaints at once so the new
        /// size shows.
        /// </summary>
        private void MeasureTitle()
        {
            using (Graphics graphics = base.CreateGraphics())
            {
                this.titleSize = graphics.MeasureString(this.title, this.Font);
            }
            base.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.FontChanged += new EventHandler(this.OnFontChangedHandler);
            base.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Draws a horizontal grid in a band inset 5 pixels from the top and bottom. Three 2-pixel
    /// lines mark the top, middle and bottom of the band. Between them, thinner, shorter lines sit
    /// at quarter steps on each side of the middle. GridColor does not repaint when set; a new
    /// color shows at the next paint.
    /// </summary>
    public class GridPanel : Panel
    {
        private Color gridColor = Color.LightGray;
        private IContainer components;

        public GridPanel()
        {
            this.InitializeComponent();
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color GridColor
        {
            get
            {
                return this.gridColor;
            }
            set
            {
                this.gridColor = value;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle clientRectangle = base.ClientRectangle;
            clientRectangle.Height -= 10;
            clientRectangle.Y += 5;
            // Middle line of the band. For a height of 110, the band runs from y = 5 to 105 and
            // the middle is at y = 55.
            int num = (clientRectangle.Top + clientRectangle.Bottom) / 2;
            int num2 = clientRectangle.Left;
            int right = clientRectangle.Right;
            Pen pen = new Pen(this.GridColor, 2f);
            try
            {
                pe.Graphics.DrawLine(pen, num2, clientRectangle.Top, right, clientRectangle.Top);
                pe.Graphics.DrawLine(pen, num2, num, right, num);
                pe.Graphics.DrawLine(pen, num2, clientRectangle.Bottom, right, clientRectangle.Bottom);
            }
            finally
            {
                if (pen != null)
                {
                    pen.Dispose();
                }
            }
            // Half the band's height, split into quarters on each side of the middle. With a
            // 100-pixel band, the offsets are 12, 25 and 37, giving lines at 43 and 67, 30 and 80,
            // and 18 and 92. The loop stops at 3 because the fourth quarter would land on the
            // thick edge lines.
            int num3 = clientRectangle.Height / 2;
            // The thin lines are indented 6 pixels at each end, so they are shorter than the thick
            // ones.
            int num4 = num2 + 6;
            int num5 = right - 6;
            for (int i = 1; i <= 3; i++)
            {
                int num6 = num3 * i / 4;
                int y = num - num6;
                int y2 = num + num6;
                using (Pen pen2 = new Pen(this.GridColor))
                {
                    pe.Graphics.DrawLine(pen2, num4, y, num5, y);
                    pe.Graphics.DrawLine(pen2, num4, y2, num5, y2);
                }
            }
            pe.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }

    /// <summary>
    /// Fills the client area with a vertical gradient from dark gray at the top to lighter gray at
    /// the bottom, then draws a one-pixel line in the system control color along the bottom row.
    /// </summary>
    public class GradientPanel : Panel
    {
        private IContainer components;

        public GradientPanel()
        {
            this.InitializeComponent();
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Rectangle clientRectangle = base.ClientRectangle;
            // The size check means the gradient brush is built only for a rectangle with some
            // area, for example never while the panel is minimized to zero height.
            if (clientRectangle.Width > 0 && clientRectangle.Height > 0)
            {
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clientRectangle, Color.FromArgb(30, 30, 30), Color.FromArgb(75, 75, 75), 90f);
                try
                {
                    pe.Graphics.FillRectangle(linearGradientBrush, clientRectangle);
                }
                finally
                {
                    if (linearGradientBrush != null)
                    {
                        linearGradientBrush.Dispose();
                    }
                }
                using (Pen pen = new Pen(SystemColors.Control, 1f))
                {
                    // Bottom is one past the last row, so the line is drawn at Bottom - 1.
                    pe.Graphics.DrawLine(pen, clientRectangle.Left, clientRectangle.Bottom - 1, clientRectangle.Right, clientRectangle.Bottom - 1);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }

    /// <summary>
    /// Draws one tick for each integer from Minimum to Maximum, spaced evenly between the side
    /// margins. Each tick is a pair of lines, one growing down from the top edge and one growing up
    /// from the bottom edge. Multiples of MajorInterval are longest, multiples of MinorInterval
    /// come next, and all other values are short 1-pixel ticks. In design mode a dashed center line
    /// is also drawn.
    /// </summary>
    public class TickScalePanel : Panel
    {
        private int maximum;
        private int minimum;
        private int majorInterval;
        private int minorInterval;
        private int tickInset;
        private int sideMargin;
        private Color tickColor;
        private IContainer components;

        public TickScalePanel()
        {
            this.maximum = 10;
            this.minimum = -10;
            this.majorInterval = 10;
            this.minorInterval = 5;
            this.tickInset = 6;
            this.sideMargin = 8;
            this.tickColor = Color.White;
            this.InitializeComponent();
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public int Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                this.maximum = value;
                base.Refresh();
            }
        }

        public int Minimum
        {
            get
            {
                return this.minimum;
            }
            set
            {
                this.minimum = value;
                base.Refresh();
            }
        }

        public int MajorInterval
        {
            get
            {
                return this.majorInterval;
            }
            set
            {
                this.majorInterval = value;
                base.Refresh();
            }
        }

        public int SideMargin
        {
            get
            {
                return this.sideMargin;
            }
            set
            {
                this.sideMargin = value;
                base.Refresh();
            }
        }

        public int MinorInterval
        {
            get
            {
                return this.minorInterval;
            }
            set
            {
                this.minorInterval = value;
                base.Refresh();
            }
        }

        public int TickInset
        {
            get
            {
                return this.tickInset;
            }
            set
            {
                this.tickInset = value;
                base.Refresh();
            }
        }

        public Color TickColor
        {
            get
            {
                return this.tickColor;
            }
            set
            {
                // Unlike the other setters, this one does not repaint; a new color shows at the
                // next paint.
                this.tickColor = value;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            int num = (base.ClientRectangle.Top + base.ClientRectangle.Bottom) / 2;
            if (base.DesignMode)
            {
                using (Pen pen = new Pen(Color.FromArgb(100, 255, 255, 255)))
                {
                    pen.DashStyle = DashStyle.Dash;
                    pe.Graphics.DrawLine(pen, base.ClientRectangle.Left + 5, num, base.ClientRectangle.Right - 5, num);
                }
            }
            // Width available for ticks, the value span and the full tick length. Example: width
            // 216 with margin 8 gives 200; the span -10 to 10 is 20, so ticks are 10 pixels apart,
            // with -10 at x = 8, 0 at x = 108 and 10 at x = 208.
            int num2 = base.ClientRectangle.Width - this.sideMargin * 2;
            int num3 = this.maximum - this.minimum;
            int num4 = 0;
            // Full tick length is half the height less TickInset. A height of 40 with inset 6
            // gives 14 for major ticks, 14 * 3 / 4 = 10 for minor ticks and 7 for the rest.
            int num5 = base.ClientRectangle.Height / 2 - this.tickInset;
            for (int i = this.minimum; i <= this.maximum; i++)
            {
                // num4 counts ticks from zero, so the position depends on the tick's index rather
                // than on its value; the integer product is formed before dividing to keep the
                // spacing precise.
                int num6 = num4 * num2 / num3 + this.sideMargin;
                int y = 0;
                int num7 = num5 / 2;
                int height = base.ClientRectangle.Height;
                int num8 = height - num5 / 2;
                Pen pen2;
                // C# remainders keep the sign of the dividend, and -10 % 10 is 0, so negative
                // multiples count as major too. The major test comes first, so with the defaults 0
                // and 10 are drawn as major even though they are also multiples of 5.
                if (i % this.majorInterval == 0)
                {
                    pen2 = new Pen(this.TickColor, 2f);
                    num7 = num5;
                    num8 = height - num5;
                }
                else if (i % this.minorInterval == 0)
                {
                    pen2 = new Pen(this.TickColor, 2f);
                    num7 = num5 * 3 / 4;
                    num8 = height - num5 * 3 / 4;
                }
                else
                {
                    pen2 = new Pen(this.TickColor, 1f);
                }
                // The top line runs down from y = 0 and the bottom line runs up from the full
                // height, so each tick is mirrored about the center.
                pe.Graphics.DrawLine(pen2, num6, y, num6, num7);
                pe.Graphics.DrawLine(pen2, num6, height, num6, num8);
                pen2.Dispose();
                num4++;
            }
            pe.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }

    /// <summary>
    /// Direction a LevelMeter bar grows: MY from the left, YY from the bottom.
    /// </summary>
    public enum MeterOrientation
    {
        MY,
        YY
    }

    /// <summary>
    /// The level meter control: it holds a LevelMeter and draws it over its whole client area.
    /// Level and Peak are in the same units as Maximum (for example 0 to 32000).
    /// </summary>
    public class LevelMeterControl : Control
    {
        /// <summary>
        /// Replaced by a new LevelMeter whenever Maximum changes, since the meter's range is fixed
        /// when it is built.
        /// </summary>
        private LevelMeter meter;
        private float maximum;

        public LevelMeterControl()
        {
            this.maximum = 32000f;
            // The meter is built on log10 of full scale; for 32000 that is about 4.505.
            this.meter = new LevelMeter(Math.Log10(this.maximum), MeterOrientation.MY);
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color BorderColor
        {
            get { return this.meter.BorderColor; }
            set { this.meter.BorderColor = value; this.Invalidate(); }
        }

        public float Level
        {
            get { return this.meter.Level; }
            // Invalidate only queues a repaint, so several Level or Peak updates made before the
            // next paint produce one redraw.
            set { this.meter.Level = value; this.Invalidate(); }
        }

        public float Peak
        {
            get { return this.meter.Peak; }
            set { this.meter.Peak = value; this.Invalidate(); }
        }

        public MeterOrientation Orientation
        {
            get { return this.meter.Orientation; }
            set { this.meter.Orientation = value; this.Invalidate(); }
        }

        /// <summary>
        /// Full scale. The meter is rebuilt on its logarithm, keeping the other settings.
        /// </summary>
        public float Maximum
        {
            get { return this.maximum; }
            set
            {
                LevelMeter old = this.meter;
                this.maximum = value;
                // Bounds is not copied to the new meter, because OnPaint sets it again before
                // every Draw.
                this.meter = new LevelMeter(Math.Log10(value), old.Orientation);
                this.meter.BorderColor = old.BorderColor;
                this.meter.BarImage = old.BarImage;
                this.meter.Level = old.Level;
                this.meter.Peak = old.Peak;
                this.Invalidate();
            }
        }

        public Image BarImage
        {
            get { return this.meter.BarImage; }
            set { this.meter.BarImage = value; this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // One pixel is left on the top and left for the frame that Draw puts outside Bounds.
            Rectangle bounds = base.ClientRectangle;
            // Example: a 100 by 20 client gives Bounds of (1,1,98,18), and Draw's frame then fills
            // the outer pixel ring of the client area.
            this.meter.Bounds = new Rectangle(bounds.Left + 1, bounds.Top + 1, Math.Max(1, bounds.Width - 2), Math.Max(1, bounds.Height - 2));
            this.meter.Draw(e.Graphics);
        }
    }

    /// <summary>
    /// Whether the voice shown in a DO is as stored or has unsaved changes.
    /// </summary>
    public enum PresetEditState
    {
        Normal,
        Modified
    }

    /// <summary>
    /// The voice name display: a rounded box with the name drawn after a left margin that leaves
    /// room for a child picture. A modified voice is drawn in ModifiedColor; while Blink is on the
    /// name alternates with BlinkColor every BlinkInterval milliseconds.
    /// </summary>
    public class VoiceNamePanel : Panel
    {
        private Color borderColor = Color.Gray;
        private Color fillColor = Color.Black;
        private Color blinkColor = Color.Orange;
        private Color modifiedColor = Color.Gold;
        private int cornerRadius = 3;
        /// <summary>
        /// textLeft, textPadding and textWidth together place the name's rectangle in OnPaint.
        /// </summary>
        private int textLeft;
        private int textPadding;
        private int textWidth;
        private string presetName = string.Empty;
        private PresetEditState state;
        private Timer blinkTimer;
        /// <summary>
        /// The blink phase, flipped on each timer tick; while it is true, the name is drawn in
        /// BlinkColor.
        /// </summary>
        private bool blinkOn;

        public VoiceNamePanel()
        {
            // A Windows Forms timer raises Tick on the UI thread, so OnBlink can invalidate the
            // control directly. It is created stopped with a one-second interval.
            this.blinkTimer = new Timer();
            this.blinkTimer.Interval = 1000;
            this.blinkTimer.Tick += new EventHandler(this.OnBlink);
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; this.Invalidate(); }
        }

        /// <summary>Space in pixels kept free inside the frame on each side.</summary>
        public int TextPadding
        {
            get { return this.textPadding; }
            set { this.textPadding = value; this.Invalidate(); }
        }

        /// <summary>Left margin of the name, past the child picture.</summary>
        public int TextLeft
        {
            get { return this.textLeft; }
            set { this.textLeft = value; this.Invalidate(); }
        }

        /// <summary>Smallest width given to the name.</summary>
        public int TextWidth
        {
            get { return this.textWidth; }
            set { this.textWidth = value; this.Invalidate(); }
        }

        public int CornerRadius
        {
            get { return this.cornerRadius; }
            set { this.cornerRadius = value; this.Invalidate(); }
        }

        public Color FillColor
        {
            get { return this.fillColor; }
            set { this.fillColor = value; this.Invalidate(); }
        }

        public bool Blink
        {
            get { return this.blinkTimer.Enabled; }
            set
            {
                // The phase is reset, so turning blinking off leaves the name in its normal color,
                // and turning it on starts from that color.
                this.blinkOn = false;
                this.blinkTimer.Enabled = value;
                this.Invalidate();
            }
        }

        public Color BlinkColor
        {
            get { return this.blinkColor; }
            set { this.blinkColor = value; this.Invalidate(); }
        }

        public int BlinkInterval
        {
            get { return this.blinkTimer.Interval; }
            // Changes only the timer and does not repaint; the Windows Forms timer rejects values
            // below 1.
            set { this.blinkTimer.Interval = value; }
        }

        public string PresetName
        {
            get { return this.presetName; }
            // A null name is stored as an empty string, so OnPaint always has a string to draw.
            set { this.presetName = value ?? string.Empty; this.Invalidate(); }
        }

        public PresetEditState State
        {
            get { return this.state; }
            set { this.state = value; this.Invalidate(); }
        }

        public Color ModifiedColor
        {
            get { return this.modifiedColor; }
            set { this.modifiedColor = value; this.Invalidate(); }
        }

        private void OnBlink(object sender, EventArgs e)
        {
            this.blinkOn = !this.blinkOn;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The rectangle is one pixel smaller than the client so the outline's right and bottom
            // edges are visible. A client of 1 pixel or less in either direction leaves nothing to
            // draw.
            Rectangle bounds = new Rectangle(0, 0, base.ClientSize.Width - 1, base.ClientSize.Height - 1);
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            // The whole surface is cleared to BackColor first, so the corners outside the rounded
            // path show the back color.
            e.Graphics.Clear(this.BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = RoundedPathHelper.GetRoundedPath(bounds, Math.Max(1, this.cornerRadius)))
            using (Brush fill = new SolidBrush(this.fillColor))
            using (Pen border = new Pen(this.borderColor))
            {
                e.Graphics.FillPath(fill, path);
                e.Graphics.DrawPath(border, path);
            }
            e.Graphics.SmoothingMode = SmoothingMode.Default;
            // Color precedence: the blink phase wins over the modified color, which wins over
            // ForeColor.
            Color color = this.state == PresetEditState.Modified ? this.modifiedColor : this.ForeColor;
            if (this.blinkOn)
            {
                color = this.blinkColor;
            }
            int left = this.textLeft + this.textPadding;
            // Example: a 200-pixel-wide client gives bounds width 199; with TextLeft 40 and
            // padding 3, the text starts at x = 43 with width 199 - 43 - 3 = 153. TextWidth
            // applies only when it is larger than that remaining space.
            Rectangle text = new Rectangle(left, this.textPadding, Math.Max(this.textWidth, bounds.Width - left - this.textPadding), bounds.Height - 2 * this.textPadding);
            // Drawn with TextRenderer; a name too long for the rectangle is cut short with an
            // ellipsis at its end.
            TextRenderer.DrawText(e.Graphics, this.presetName, this.Font, text, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is released only when disposing is true.
                this.blinkTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
