/*
 * Replaces the stock track bar drawing with custom painting: tick marks, a track from an image or
 * a gray bar, a dark overlay over the part right of the thumb, the thumb as an image or a
 * gradient-filled pointed shape, and a dotted border while focused. Mouse presses and left-button
 * drags map the x position onto Value and raise SliderValueChanged. On release,
 * SliderValueCommitted fires once if the mouse changed the value, and arrow keys step the value by
 * one. The drawn thumb's path, brushes and pen are cached by PrepareThumb and discarded by
 * ResetThumbResources on value change, resize and disposal, so the next paint rebuilds them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
    public class SkinnedTrackBar : System.Windows.Forms.TrackBar
    {
        /// <summary>
        /// Base color of the drawn thumb; PrepareThumb derives the lighter gradient colors from it
        /// per channel.
        /// </summary>
        Color thumbColor = Color.Blue;
        /// <summary>
        /// Both events pass the sender and the current Value. SliderValueChanged fires on each
        /// mouse-driven change and each arrow-key step; SliderValueCommitted fires only on mouse
        /// release after a mouse-driven change.
        /// </summary>
        public event PositionChangingHandler SliderValueChanged;
        public event PositionChangedHandler SliderValueCommitted;
        System.Drawing.Image preBackgroundImage = null;
        System.Drawing.Image backgroundImage = null;
        System.Drawing.Image thumbImage = null;
        System.Drawing.Image hoverThumbImage = null;
        Color tickColor = Color.White;

        public System.Drawing.Image PreBackgroundImage
        {
            get { return preBackgroundImage; }
            set { preBackgroundImage = value; }
        }
        public System.Drawing.Image BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; }
        }

        public System.Drawing.Image ThumbImage
        {
            get { return thumbImage; }
            set
            {
                thumbImage = value;

                // thumb_width holds half the thumb width and doubles as the margin left at each
                // end of the track; a 20 pixel wide image gives 10. Assigning null leaves the
                // previous margin in place.
                if (thumbImage != null) thumb_width = thumbImage.Width / 2;
            }
        }

        public System.Drawing.Image HoverThumbImage
        {
            get { return hoverThumbImage; }
            set { hoverThumbImage = value; }
        }

        public Color TickColor
        {
            get { return tickColor; }
            set { tickColor = value; }
        }

 

        /// <summary>
        /// Set on mouse down and cleared on mouse up; mouse moves change the value only while it is
        /// set.
        /// </summary>
        bool dragging = false;

        bool hovered = false;
        /// <summary>
        /// Records that a mouse action changed Value since the last release, so
        /// SliderValueCommitted fires at most once per press.
        /// </summary>
        bool f_changed = false;

        /// <summary>
        /// Cached thumb resources, valid for thumbRect and thumbIsTop; they stay null after
        /// ResetThumbResources until the next paint rebuilds them.
        /// </summary>
        System.Drawing.Drawing2D.GraphicsPath path;
        System.Drawing.Drawing2D.LinearGradientBrush thumbBrush;
        System.Drawing.Drawing2D.LinearGradientBrush hoverThumbBrush;
        System.Drawing.Pen pen;
        System.Drawing.Rectangle thumbRect;
        bool thumbIsTop;
        int thumb_width;

        public SkinnedTrackBar()
        {
            InitializeComponent();

            // These styles route all painting through OnPaint into a buffer, keep the control
            // focusable and allow the transparent BackColor set below.
            SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);
            SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);

            this.BackColor = Color.Transparent;

            preBackgroundImage = null;
            backgroundImage = null;
            thumbImage = null;
            hoverThumbImage = null;
            // Default half width used while no thumb image is set.
            thumb_width = 5;
            dragging = false;
            hovered = false;
            f_changed = false;
        }

        /// <summary>
        /// Custom drawing comes first, then base.OnPaint raises any Paint handlers over it, and the
        /// focus border is drawn last so it stays on top.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            DrawTicks(pe.Graphics);
            this.DrawTrack(pe.Graphics);
            base.OnPaint(pe);

            // Paint border if we have focus
            if (this.Focused)
            {
                using (Pen pen = new Pen(Color.FromArgb(120, 120, 120), 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    Rectangle rectangle = this.ClientRectangle;
                    // Shrinking by one keeps the right and bottom edges of the rectangle inside
                    // the client area.
                    rectangle.Inflate(-1, -1);
                    pe.Graphics.DrawRectangle(pen, rectangle);
                }
            }
        }
        /// <summary>
        /// Ticks run from Minimum to Maximum in steps of TickFrequency, over the same span as the
        /// thumb centre, so each tick lines up with the thumb at that value. Example: width 200,
        /// thumb_width 5, range 0 to 10 and frequency 5 give ticks at x = 5, 100 and 195. Only
        /// BottomRight and TopLeft draw anything.
        /// </summary>
        void DrawTicks(System.Drawing.Graphics e)
        {
            int length = 4;
            Color color = TickColor;
            if (!Enabled) color = Color.DimGray;

            using (Pen pen = new Pen(color))
            {
                for (int value = this.Minimum; value <= this.Maximum; value += this.TickFrequency)
                {
                    float percent = (value - this.Minimum) / (float)(this.Maximum - this.Minimum);
                    int hmm = ((int)((this.ClientRectangle.Width - thumb_width * 2) * percent)) + thumb_width;

                    if (TickStyle == System.Windows.Forms.TickStyle.BottomRight)
                    {
                        // Ticks below the track start three quarters down and extend 4 pixels
                        // downward; TopLeft ticks end a quarter down.
                        e.DrawLine(pen, hmm, this.ClientRectangle.Height * 3 / 4, hmm, this.ClientRectangle.Height * 3 / 4 + length);
                    }
                    else if (TickStyle == System.Windows.Forms.TickStyle.TopLeft)
                    {
                        e.DrawLine(pen, hmm, this.ClientRectangle.Height / 4 - length, hmm, this.ClientRectangle.Height / 4);
                    }
                }
            }
        }

        /// <summary>
        /// Everything is centred on the vertical middle v, and image_top and image_height record
        /// the track band so the overlay covers exactly the same strip.
        /// </summary>
        void DrawTrack(System.Drawing.Graphics e)
        {
            int v,
                image_top = 0,
                image_height = 0;

            //Draw Background
            v = this.ClientRectangle.Height / 2;

            if (preBackgroundImage != null)
            {
                image_top = v - PreBackgroundImage.Height / 2;
                image_height = PreBackgroundImage.Height;

                // The image is stretched to the full width at its natural height.
                e.DrawImage(PreBackgroundImage, 0, image_top, this.ClientRectangle.Width, image_height);
            }
            else
            {
                // Fallback track: a 5 pixel gray bar inset by thumb_width at each end, starting 2
                // pixels above the middle.
                Rectangle rectangle = new Rectangle(
                                        thumb_width,
                                        v - 2,
                                        this.ClientRectangle.Width - thumb_width * 2, 5);

                image_top = rectangle.Top;
                image_height = rectangle.Height;

                e.FillRectangle(System.Drawing.Brushes.Gray, rectangle);
                e.DrawRectangle(System.Drawing.Pens.Black, rectangle);
            }

            //Draw Progress Background
            float percent1 = (Value - Minimum) / (float)(Maximum - Minimum);
            // Thumb centre x for the current value, using the same mapping as the ticks. Example:
            // Value 5 of 0 to 10 on a 200 wide control with thumb_width 5 gives 100, so the
            // alpha-180 black overlay covers x 100 to 200.
            int hmm1 = (int)((this.ClientRectangle.Width - 2 * thumb_width) * percent1) + thumb_width;
            Rectangle rectangle1 = new Rectangle(hmm1, image_top, this.ClientRectangle.Width - hmm1, image_height);

            using (Brush brush1 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(180, System.Drawing.Color.Black)))
            {
                e.FillRectangle(brush1, rectangle1);
            }

            if (thumbImage != null)
            {
                System.Drawing.Image img = thumbImage;

                if (hovered && HoverThumbImage != null)
                {
                    img = HoverThumbImage;
                }

                // The image height is clamped to the client height while its width is kept, so a
                // tall image is squashed rather than clipped.
                int w = img.Height;

                if (w > this.ClientRectangle.Height) w = this.ClientRectangle.Height;

                int x = hmm1 - img.Width / 2;
                int y = v - w / 2;

                e.DrawImage(img, x, y, img.Width, w);
            }
            else
            {
                //Draw Thumb
                Rectangle rect1 = new Rectangle(0, 0, thumb_width * 2 - 2, this.ClientRectangle.Height / 2 + 4);

                int x = hmm1 - rect1.Width / 2;
                int y = v - rect1.Height / 2;

                rect1.Offset(x, y);

                // Ticks above the track make the thumb point up; every other tick style gives a
                // downward point.
                bool is_top = (TickStyle == System.Windows.Forms.TickStyle.TopLeft);

                this.PrepareThumb(e, is_top, rect1);


                System.Drawing.Brush brush2 = thumbBrush;

                if (hovered)
                {
                    brush2 = hoverThumbBrush;
                }

                // The disabled state overrides both the hover and normal brush, and the pen, with
                // dim gray.
                if (!Enabled) brush2 = System.Drawing.Brushes.DimGray;
                System.Drawing.Pen pen3 = pen;
                if (!Enabled) pen3 = System.Drawing.Pens.DimGray;

                e.FillPath(brush2, path);
                e.DrawPath(pen3, path);
            }
        }

        /// <summary>
        /// Builds the shape, brushes and pen while path is null or the thumb rectangle or
        /// direction differs from the one they were built for.
        /// </summary>
        void PrepareThumb(System.Drawing.Graphics g, bool isTop, System.Drawing.Rectangle rect)
        {
            if (path == null || rect != thumbRect || isTop != thumbIsTop)
            {
                thumbRect = rect;
                thumbIsTop = isTop;
                // Resources are built only when no thumb image is set; with an image, only
                // thumbRect and thumbIsTop are updated.
                if (thumbImage == null)
                {
                    if (path != null) path.Dispose();
                    path = CreateThumbPath(rect, isTop, 2);

                    if (thumbBrush != null)
                    {
                        thumbBrush.Dispose();
                        thumbBrush = null;
                    }
                    // At 90 degrees the gradient runs vertically over the thumb rectangle, so the
                    // blend below shades top to bottom.
                    thumbBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, thumbColor, thumbColor, 90.0F);

                    if (hoverThumbBrush != null)
                    {
                        hoverThumbBrush.Dispose();
                        hoverThumbBrush = null;
                    }
                    hoverThumbBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, thumbColor, thumbColor, 90.0F);
                    System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend(4);

                    System.Drawing.Color[] cols = new System.Drawing.Color[4];

                    // Lighter color adds 80 to each channel, capped at 255, and sits between 16
                    // and 24 percent down, giving a highlight band near the top. Example:
                    // Color.Blue (0, 0, 255) gives (80, 80, 255).
                    int threshold = 80;

                    byte bnd1 = (byte)Math.Min(255, thumbColor.R + threshold);
                    byte bnd2 = (byte)Math.Min(255, thumbColor.G + threshold);
                    byte bnd3 = (byte)Math.Min(255, thumbColor.B + threshold);

                    Color midCol = Color.FromArgb(bnd1, bnd2, bnd3);

                    cols[0] = thumbColor;
                    cols[1] = midCol;
                    cols[2] = midCol;
                    cols[3] = thumbColor;

                    float[] pos = new float[4];
                    pos[0] = 0.00F;
                    pos[1] = 0.16F;
                    pos[2] = 0.24F;
                    pos[3] = 1.0F;

                    cb.Colors = cols;
                    cb.Positions = pos;

                    thumbBrush.InterpolationColors = cb;

                    // Hover lightens a further 40 per channel, so blue becomes (120, 120, 255);
                    // the blend positions stay as set above.
                    bnd1 = (byte)Math.Min(255, bnd1 + 40);
                    bnd2 = (byte)Math.Min(255, bnd2 + 40);
                    bnd3 = (byte)Math.Min(255, bnd3 + 40);

                    Color midCol1 = Color.FromArgb(bnd1, bnd2, bnd3);
                    cols[0] = thumbColor;
                    cols[1] = midCol1;
                    cols[2] = midCol1;
                    cols[3] = thumbColor;
                    cb.Colors = cols;

                    hoverThumbBrush.InterpolationColors = cb;

                    if (pen != null)
                    {
                        pen.Dispose();
                        pen = null;
                    }

                    pen = new System.Drawing.Pen(thumbColor, 0.5F);
                }
            }
        }


        /// <summary>
        /// Shapes the thumb as a box with two corners rounded by radius arc on one side and a point
        /// on the other. When isTop is false the top corners are rounded and the sides meet 2
        /// pixels above the bottom centre; when true the shape is flipped vertically. The two
        /// branches test opposite conditions, so exactly one runs.
        /// </summary>
        System.Drawing.Drawing2D.GraphicsPath CreateThumbPath(System.Drawing.Rectangle bounds, bool isTop, int arc)
        {
            int diameter = 2 * arc;
            int centerY = bounds.Top + bounds.Height / 2;
            int centerX = bounds.Left + bounds.Width / 2;

            Rectangle rect = new Rectangle(bounds.Location,
                                           new System.Drawing.Size(diameter, diameter));

            GraphicsPath path = new GraphicsPath();

            if (!isTop)
            {
                // top left arc
                path.AddArc(rect, 180, 90);

                // top right arc
                rect.X = bounds.Right - diameter;

                path.AddArc(rect, 270, 90);

                // From the right side at mid height to the tip, then out to the left side;
                // CloseFigure joins that back to the first arc.
                path.AddLine(bounds.Right, centerY,
                             centerX, bounds.Bottom - 2);
                path.AddLine(centerX, bounds.Bottom - 2,
                             bounds.Left, centerY);
            }

            if (isTop)
            {
                // bottom right
                rect.X = bounds.Right - diameter;
                rect.Y = bounds.Bottom - diameter;

                path.AddArc(rect, 0, 90);

                // bottom left
                rect.X = bounds.Left;

                path.AddArc(rect, 90, 90);

                path.AddLine(bounds.Left, centerY, centerX, bounds.Top + 2);
                path.AddLine(centerX, bounds.Top + 2, bounds.Right, centerY);
            }

            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Each field is checked for null, so repeated calls only dispose what exists, and the null
        /// path makes PrepareThumb rebuild on the next paint.
        /// </summary>
        void ResetThumbResources()
        {
            if (path != null)
            {
                path.Dispose();
                path = null;
            }

            if (hoverThumbBrush != null)
            {
                hoverThumbBrush.Dispose();
                hoverThumbBrush = null;
            }

            if (thumbBrush != null)
            {
                thumbBrush.Dispose();
                thumbBrush = null;
            }

            if (pen != null)
            {
                pen.Dispose();
                pen = null;
            }
        }

        /// <summary>
        /// Converts a client x into a value and applies it only if it differs from Value. Example:
        /// width 200 and thumb_width 5 give w = 190; x = 100 then gives perc 0.5 and value 5 for
        /// range 0 to 10. Any x below 5 or above 195 clamps to Minimum or Maximum.
        /// </summary>
        void UpdateValueFromPosition(int x, int y)
        {
            int w = this.ClientRectangle.Width - thumb_width * 2;

            // The position is measured across the trackable area only, excluding
            // the half thumb width at each end of the control
            float perc = (x - thumb_width) / ((float)w);

            if (perc > 1.0F)
                perc = 1.0F;
            else if (perc < 0.0F)
                perc = 0.0F;

            // Math.Round rounds halves to the nearest even number, so a raw 2.5 becomes 2.
            int val = (int)Math.Round(((Maximum - Minimum) * perc) + Minimum);

            if (val != Value)
            {
                this.Value = val;
                f_changed = true;

                if (SliderValueChanged != null)
                {
                    SliderValueChanged(this, this.Value);
                }

                // Discarding the cached thumb before the repaint makes it redraw at the new
                // position.
                this.ResetThumbResources();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Takes focus so arrow keys reach this control, jumps the value to the click point, then
        /// starts a drag.
        /// </summary>
        private void trackbarcontrol_ap_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();

            UpdateValueFromPosition(e.X, e.Y);
            dragging = true;
        }
        void trackbarcontrol_ap_MouseEnter(object sender, System.EventArgs e)
        {
            hovered = true;
            this.Invalidate();
        }
        void trackbarcontrol_ap_MouseLeave(object sender, System.EventArgs e)
        {
            hovered = false;
            this.Invalidate();
        }
        void trackbarcontrol_ap_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                if (e.Button == MouseButtons.Left)
                {
                    UpdateValueFromPosition(e.X, e.Y);
                }
            }
        }
        /// <summary>
        /// Commits only if the press or drag changed the value; keyboard steps never set f_changed,
        /// so they never raise SliderValueCommitted.
        /// </summary>
        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            if (f_changed)
            {
                if (SliderValueCommitted != null)
                {
                    SliderValueCommitted(this, this.Value);
                }

                f_changed = false;
            }

            dragging = false;
        }
        /// <summary>
        /// Bare arrow keys step the value and are reported as handled so the base class does not
        /// act on them. keyData includes modifier bits, so combinations such as Shift+Left match no
        /// case and fall through to the base.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Handle arrow keys
            bool handlethis = false;
            // Only the two message ids tested here trigger a step; other messages for the same
            // keys pass through untouched.
            if (msg.Msg == 256 || msg.Msg == 260)
            {
                switch (keyData)
                {
                    case Keys.Left:
                    case Keys.Down:
                        {
                            DecreaseValue();
                            handlethis = true;
                            break;
                        }
                    case Keys.Right:
                    case Keys.Up:
                        {
                            IncreaseValue();
                            handlethis = true;
                            break;
                        }
                }
            }

            // Any key with Alt or Control held moves focus to the parent, whether or not it was
            // handled above; this needs a non-null Parent.
            if ((keyData & Keys.Alt) != 0 || (keyData & Keys.Control) != 0)
            {
                this.Parent.Focus();
            }

            if (handlethis) return true;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Steps down by one, clamped at Minimum; SliderValueChanged is raised even when the value
        /// is already at the limit and does not change.
        /// </summary>
        void DecreaseValue()
        {
            this.Value = Math.Max(this.Minimum, this.Value - 1);
            if (this.SliderValueChanged != null)
            {
                SliderValueChanged(this, this.Value);
            }
            this.Invalidate();
        }

        /// <summary>
        /// Mirror of DecreaseValue, clamped at Maximum.
        /// </summary>
        void IncreaseValue()
        {
            this.Value = Math.Min(this.Maximum, this.Value + 1);
            if (this.SliderValueChanged != null)
            {
                SliderValueChanged(this, this.Value);
            }
            this.Invalidate();
        }

        /// <summary>
        /// A new size changes the thumb rectangle, so cached resources are dropped before the
        /// repaint.
        /// </summary>
        void trackbarcontrol_ap_Resize(object sender, System.EventArgs e)
        {
            this.ResetThumbResources();
            this.Invalidate();
        }

        /// <summary>
        /// Covers value changes from any source, including code that sets Value directly.
        /// </summary>
        void trackbarcontrol_ap_ValueChanged(object sender, System.EventArgs e)
        {
            this.ResetThumbResources();
            this.Invalidate();
        }

        /// <summary>
        /// Passing true also invalidates child controls, so the dimmed colors show everywhere.
        /// </summary>
        void trackbarcontrol_ap_EnabledChanged(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        /// <summary>
        /// Repaints on focus entry and exit so OnPaint adds or removes the dotted focus border.
        /// </summary>
        void trackbarcontrol_ap_Enter(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        void trackbarcontrol_ap_Leave(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Explicit disposal also releases the cached thumb path, brushes and pen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                this.ResetThumbResources();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Wires every mouse, focus, size and value handler used above; without these subscriptions
        /// none of the interaction runs.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            this.ValueChanged += new System.EventHandler(this.trackbarcontrol_ap_ValueChanged);
            this.EnabledChanged += new System.EventHandler(this.trackbarcontrol_ap_EnabledChanged);
            this.Enter += new System.EventHandler(this.trackbarcontrol_ap_Enter);
            this.Leave += new System.EventHandler(this.trackbarcontrol_ap_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackbarcontrol_ap_MouseDown);
            this.MouseEnter += new System.EventHandler(this.trackbarcontrol_ap_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.trackbarcontrol_ap_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trackbarcontrol_ap_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Control_MouseUp);
            this.Resize += new System.EventHandler(this.trackbarcontrol_ap_Resize);

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
