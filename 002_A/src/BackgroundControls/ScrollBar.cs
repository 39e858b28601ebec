/*
 * Draws and drives a vertical scroll bar whose position is an integer value kept between 0 and
 * Maximum minus LargeChange, and LargeChange also sets the thumb's share of the track. OnPaint
 * uses skin images when the track with its caps, thumb and both arrow images are set, and
 * gradient drawing otherwise. The mouse handlers hit-test the arrows, thumb and track. They change value through
 * the small and large step methods or MoveThumbTo, and each of these raises Scroll with the kind
 * of move. While a button is held, a self-repeating timer replays the step recorded in scrollType,
 * and mouse-up clears that state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace BackgroundControls
{
    public class ScrollBar : Control
    {
        /// <summary>
        /// Backing delegate for Scroll; handlers receive this control and the ScrollEventType of
        /// the move.
        /// </summary>
        private ScrollEventHandler scroll;

        /// <summary>
        /// Top position in scroll units. The step methods and setters keep it within 0 to maximum
        /// minus largeChange, and the thumb is drawn at value/maximum of the track height below the
        /// top arrow.
        /// </summary>
        private int value;

        /// <summary>
        /// Total scroll range. Its setter stores any number unchecked, so LargeChange and Value
        /// only clamp against the maximum in effect when they are set, and every geometry formula
        /// divides by it.
        /// </summary>
        private int maximum;

        /// <summary>
        /// Units visible at once: it sets the thumb length as largeChange/maximum of the track and
        /// is the size of one track-click step; defaults to 30 of 100.
        /// </summary>
        private int largeChange;

        /// <summary>
        /// Height in pixels of each arrow area at top and bottom; the track between them is the
        /// client height minus twice this, e.g. 200 - 2*16 = 168.
        /// </summary>
        private int arrowSize;

        /// <summary>
        /// Base colour for the gradient thumb and arrow buttons; DrawButton lightens it for
        /// highlights and darkens it by 20 per channel for outlines.
        /// </summary>
        private Color scrollColor = SystemColors.Control;

        /// <summary>
        /// Base colour for the gradient trough, shaded to 20 lighter across its width.
        /// </summary>
        private Color troughColor = SystemColors.ControlLight;

        /// <summary>
        /// Fill for the drawn arrow triangles, lightened by 40 per channel while that arrow is
        /// hovered.
        /// </summary>
        private Color arrowColor = SystemColors.WindowText;

        /// <summary>
        /// MouseMove sets the hover flags for at most one part at a time, and leaving the control
        /// clears them; they select the hover image or the lighter arrow colour.
        /// </summary>
        private bool topArrowHover;

        private bool bottomArrowHover;

        private bool thumbHover;

        /// <summary>
        /// MouseDown sets the pressed flags, and mouse-up or leave clears them; in image mode a
        /// pressed part's image takes priority over its hover image.
        /// </summary>
        private bool topArrowPressed;

        private bool bottomArrowPressed;

        private bool thumbPressed;

        /// <summary>
        /// The plain track, track cap, thumb, top arrow and bottom arrow images must all be
        /// non-null for OnPaint to use image drawing.
        /// </summary>
        private Image topArrowImage;

        private Image topArrowHoverImage;

        private Image topArrowPressedImage;

        private Image bottomArrowImage;

        private Image bottomArrowHoverImage;

        private Image bottomArrowPressedImage;

        /// <summary>
        /// Middle strip of the track, stretched vertically between trackTopImage and
        /// trackBottomImage; its width also sets the horizontal offset of the whole track.
        /// </summary>
        private Image trackImage;

        private Image trackTopImage;

        private Image trackBottomImage;

        /// <summary>
        /// Thumb images are cut into top, middle and bottom slices, so only the middle rows stretch
        /// with the thumb length.
        /// </summary>
        private Image thumbImage;

        private Image thumbHoverImage;

        private Image thumbPressedImage;

        /// <summary>
        /// Current repeat action. Each step method sets it, a thumb press sets it to ThumbTrack,
        /// the timer tick and MouseMove read it, and mouse-up resets it to None2.
        /// </summary>
        private ScrollEventType scrollType;

        /// <summary>
        /// Drives auto-repeat while an arrow or the track is held; its Elapsed handler runs on this
        /// control's thread through SynchronizingObject.
        /// </summary>
        private System.Timers.Timer repeatTimer;

        private Container components;

        /// <summary>
        /// Subscribes and unsubscribes without a lock. Each pass builds a new combined delegate
        /// from a snapshot and swaps it in only if the field still holds that snapshot, retrying
        /// when another thread changed it in between.
        /// </summary>
        public event ScrollEventHandler Scroll
        {
            add
            {
                ScrollEventHandler a = scroll;
                ScrollEventHandler b;
                do
                {
                    b = a;
                    ScrollEventHandler c = (ScrollEventHandler)Delegate.Combine(b, value);
                    a = Interlocked.CompareExchange(ref scroll, c, b);
                }
                while (a != b);
            }
            remove
            {
                ScrollEventHandler a = scroll;
                ScrollEventHandler b;
                do
                {
                    b = a;
                    ScrollEventHandler c = (ScrollEventHandler)Delegate.Remove(b, value);
                    a = Interlocked.CompareExchange(ref scroll, c, b);
                }
                while (a != b);
            }
        }

        /// <summary>
        /// Setting Value clamps and repaints but does not raise Scroll, unlike the mouse-driven
        /// step methods.
        /// </summary>
        public int Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // The lower bound is applied first and the upper bound second; e.g. with maximum
                // 100 and largeChange 30, 90 becomes 70 and -5 becomes 0.
                this.value = value;
                if (this.value < 0)
                {
                    this.value = 0;
                }
                if (this.value > this.maximum - this.largeChange)
                {
                    this.value = this.maximum - this.largeChange;
                }
                base.Invalidate();
            }
        }

        public int Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                // Stored unchecked; value and largeChange are not re-clamped here, so set Maximum
                // before LargeChange and Value.
                this.maximum = value;
            }
        }

        public int LargeChange
        {
            get
            {
                return this.largeChange;
            }
            set
            {
                // Capped at the current maximum, which keeps maximum - largeChange, the top of
                // Value's range, at zero or more; e.g. 150 with maximum 100 becomes 100.
                this.largeChange = value;
                if (this.largeChange > this.maximum)
                {
                    this.largeChange = this.maximum;
                }
                base.Invalidate();
            }
        }

        public int ArrowSize
        {
            get
            {
                return this.arrowSize;
            }
            set
            {
                // Stored without a repaint; the new size shows on the next paint.
                this.arrowSize = value;
            }
        }

        /// <summary>
        /// The image setters only store the reference; nothing repaints until the control is next
        /// invalidated, for instance by a mouse move over it.
        /// </summary>
        public Image TopArrowImage
        {
            get
            {
                return this.topArrowImage;
            }
            set
            {
                this.topArrowImage = value;
            }
        }

        public Image TopArrowHoverImage
        {
            get
            {
                return this.topArrowHoverImage;
            }
            set
            {
                this.topArrowHoverImage = value;
            }
        }

        public Image TopArrowPressedImage
        {
            get
            {
                return this.topArrowPressedImage;
            }
            set
            {
                this.topArrowPressedImage = value;
            }
        }

        public Image BottomArrowImage
        {
            get
            {
                return this.bottomArrowImage;
            }
            set
            {
                this.bottomArrowImage = value;
            }
        }

        public Image BottomArrowHoverImage
        {
            get
            {
                return this.bottomArrowHoverImage;
            }
            set
            {
                this.bottomArrowHoverImage = value;
            }
        }

        public Image BottomArrowPressedImage
        {
            get
            {
                return this.bottomArrowPressedImage;
            }
            set
            {
                this.bottomArrowPressedImage = value;
            }
        }

        public Image TrackImage
        {
            get
            {
                return this.trackImage;
            }
            set
            {
                this.trackImage = value;
            }
        }

        public Image TrackTopImage
        {
            get
            {
                return this.trackTopImage;
            }
            set
            {
                this.trackTopImage = value;
            }
        }

        public Image TrackBottomImage
        {
            get
            {
                return this.trackBottomImage;
            }
            set
            {
                this.trackBottomImage = value;
            }
        }

        public Image ThumbImage
        {
            get
            {
                return this.thumbImage;
            }
            set
            {
                this.thumbImage = value;
            }
        }

        public Image ThumbHoverImage
        {
            get
            {
                return this.thumbHoverImage;
            }
            set
            {
                this.thumbHoverImage = value;
            }
        }

        public Image ThumbPressedImage
        {
            get
            {
                return this.thumbPressedImage;
            }
            set
            {
                this.thumbPressedImage = value;
            }
        }

        public Color ScrollColor
        {
            get
            {
                return this.scrollColor;
            }
            set
            {
                this.scrollColor = value;
                // Refresh repaints at once rather than waiting for the next paint message.
                base.Refresh();
            }
        }

        public Color TroughColor
        {
            get
            {
                return this.troughColor;
            }
            set
            {
                this.troughColor = value;
                base.Refresh();
            }
        }

        public Color ArrowColor
        {
            get
            {
                return this.arrowColor;
            }
            set
            {
                this.arrowColor = value;
                base.Refresh();
            }
        }

        public ScrollBar()
        {
            this.InitializeComponent();
            // User painting into a double buffer, all within WM_PAINT, avoids flicker, and
            // ResizeRedraw repaints the whole bar on resize because every part scales with the
            // height.
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.Selectable, true);
            // SupportsTransparentBackColor must be enabled before BackColor is set to Transparent,
            // or Windows Forms rejects the colour.
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            this.scroll = null;
            this.value = 0;
            // These defaults give a thumb covering 30% of the track and values from 0 to 70.
            this.maximum = 100;
            this.largeChange = 30;
            this.arrowSize = 16;
            this.topArrowImage = null;
            this.topArrowHoverImage = null;
            this.topArrowPressedImage = null;
            this.bottomArrowImage = null;
            this.bottomArrowHoverImage = null;
            this.bottomArrowPressedImage = null;
            this.trackImage = null;
            this.trackTopImage = null;
            this.trackBottomImage = null;
            this.thumbImage = null;
            this.thumbHoverImage = null;
            this.thumbPressedImage = null;
            // None2 means no scroll is in progress, so timer ticks do nothing until a press
            // records an action.
            this.scrollType = ScrollEventType.None2;
            this.topArrowHover = false;
            this.bottomArrowHover = false;
            this.thumbHover = false;
            this.topArrowPressed = false;
            this.bottomArrowPressed = false;
            this.thumbPressed = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.repeatTimer != null)
            {
                this.repeatTimer.Stop();
                this.repeatTimer.Dispose();
            }
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the repeat timer and wires the four mouse handlers; it runs once from the
        /// constructor, before the styles and defaults are set. The timer is marshalled to this
        /// control through SynchronizingObject and does not repeat until MouseDown turns AutoReset
        /// on. Nothing sets Interval, so the Timer default of 100 ms paces the repeats, and TabStop
        /// is off so Tab skips the bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.repeatTimer = new System.Timers.Timer();
            this.repeatTimer.BeginInit();
            this.repeatTimer.AutoReset = false;
            this.repeatTimer.SynchronizingObject = this;
            this.repeatTimer.Elapsed += this.RepeatTimer_Elapsed;
            this.TabStop = false;
            base.MouseUp += this.ScrollBar_MouseUp;
            base.MouseMove += this.ScrollBar_MouseMove;
            base.MouseLeave += this.ScrollBar_MouseLeave;
            base.MouseDown += this.ScrollBar_MouseDown;
            this.repeatTimer.EndInit();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Hover and pressed images are optional: DrawImages keeps the plain image for a state
            // whose image is not set.
            if (this.trackImage != null && this.trackTopImage != null && this.trackBottomImage != null && this.thumbImage != null && this.topArrowImage != null && this.bottomArrowImage != null)
            {
                this.DrawImages(pe.Graphics);
            }
            else
            {
                this.DrawDefault(pe.Graphics);
            }
            // Base OnPaint runs last, so Paint handlers draw over the bar.
            base.OnPaint(pe);
        }

        /// <summary>
        /// Gradient rendering: the trough first, then the thumb, then both arrow buttons with
        /// triangles on top, all in anti-aliased mode that is reset at the end.
        /// </summary>
        private void DrawDefault(Graphics graphics)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle bounds = base.ClientRectangle;
            // Shrinks by one pixel so the outlines drawn along the right and bottom edges stay
            // inside the client area.
            bounds.Width -= 1;
            bounds.Height -= 1;
            this.DrawTrough(graphics, bounds);
            Rectangle clientRectangle = base.ClientRectangle;
            int trackHeight = clientRectangle.Height - this.arrowSize * 2;
            // The thumb top is value/maximum of the track plus the top arrow. E.g. height 200 and
            // arrowSize 16 give track 168; value 35 of 100 gives top (int)(0.35*168+16) = 74, and
            // largeChange 30 gives height (int)50.4 = 50.
            int thumbTop = (int)((float)this.value / (float)this.maximum * (float)trackHeight + (float)this.arrowSize);
            int thumbHeight = (int)((float)this.largeChange / (float)this.maximum * (float)trackHeight);
            // At least 6 px, so a tiny largeChange/maximum ratio still draws a visible thumb.
            thumbHeight = Math.Max(thumbHeight, 6);
            // No thumb is drawn when it would fill the whole track, e.g. when largeChange equals
            // maximum.
            if (thumbHeight < trackHeight)
            {
                Rectangle thumbRect = new Rectangle(0, thumbTop, bounds.Width, thumbHeight);
                this.DrawButton(graphics, thumbRect, 0f, false, 0.3f);
            }
            Rectangle topRect = new Rectangle(0, 0, bounds.Width, this.arrowSize - 1);
            // Arrow buttons use a 90 degree gradient, so their shading runs top to bottom, while
            // the thumb's 0 degree gradient runs left to right.
            this.DrawButton(graphics, topRect, 90f, false, 0.12f);
            Color color = this.arrowColor;
            if (this.topArrowHover)
            {
                // Hover lightens each channel by 40, capped at 255 so the byte cast cannot wrap.
                byte red = (byte)Math.Min(255, (int)(this.arrowColor.R + 40));
                byte green = (byte)Math.Min(255, (int)(this.arrowColor.G + 40));
                byte blue = (byte)Math.Min(255, (int)(this.arrowColor.B + 40));
                color = Color.FromArgb((int)red, (int)green, (int)blue);
            }
            SolidBrush solidBrush = new SolidBrush(color);
            topRect.Inflate(-1, -1);
            PointF[] array = new PointF[3];
            // Triangle inside the button shrunk by a pixel. For width 17 and arrowSize 16 the rect
            // is (1,1,14,13), giving points (3,9), (8,5) and (13,9), an upward arrow; the tip x
            // uses half the width plus one rather than Left.
            array[0] = new PointF((float)(topRect.Left + 2), (float)(topRect.Bottom - 5));
            array[1] = new PointF((float)topRect.Width / 2f + 1f, (float)(topRect.Top + 4));
            array[2] = new PointF((float)(topRect.Right - 2), (float)(topRect.Bottom - 5));
            graphics.FillPolygon(solidBrush, array);
            // The bottom button sits arrowSize above the shrunk bottom edge, and its triangle
            // mirrors the top one with the tip near the bottom.
            Rectangle bottomRect = new Rectangle(0, bounds.Height - this.arrowSize, bounds.Width, this.arrowSize - 1);
            this.DrawButton(graphics, bottomRect, 90f, false, 0.12f);
            Color color2 = this.arrowColor;
            if (this.bottomArrowHover)
            {
                byte red = (byte)Math.Min(255, (int)(this.arrowColor.R + 40));
                byte green = (byte)Math.Min(255, (int)(this.arrowColor.G + 40));
                byte blue = (byte)Math.Min(255, (int)(this.arrowColor.B + 40));
                color2 = Color.FromArgb((int)red, (int)green, (int)blue);
            }
            SolidBrush solidBrush2 = new SolidBrush(color2);
            PointF[] array2 = new PointF[3];
            bottomRect.Inflate(-1, -1);
            array2[0] = new PointF((float)(bottomRect.Left + 2), (float)(bottomRect.Top + 5));
            array2[1] = new PointF((float)bottomRect.Width / 2f + 1f, (float)(bottomRect.Bottom - 4));
            array2[2] = new PointF((float)(bottomRect.Right - 2), (float)(bottomRect.Top + 5));
            graphics.FillPolygon(solidBrush2, array2);
            // Each paint creates new brushes, so they are disposed here.
            solidBrush.Dispose();
            solidBrush2.Dispose();
            graphics.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// Fills the path PathHelper.smethod_1 returns for rect with a four-stop gradient, then
        /// outlines it. A lighter colour sits at both ends with the base colour in a centred band
        /// bandWidth wide; pressed reverses this and lightens by 30 instead of 80.
        /// </summary>
        private void DrawButton(Graphics graphics, Rectangle rect, float angle, bool pressed, float bandWidth)
        {
            GraphicsPath graphicsPath = PathHelper.smethod_1(rect, 3);
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, this.scrollColor, this.scrollColor, angle);
            ColorBlend colorBlend = new ColorBlend(4);
            Color[] array = new Color[4];
            int lighten = 80;
            if (pressed)
            {
                lighten = 30;
            }
            byte red = (byte)Math.Min(255, (int)(this.scrollColor.R + lighten));
            byte green = (byte)Math.Min(255, (int)(this.scrollColor.G + lighten));
            byte blue = (byte)Math.Min(255, (int)(this.scrollColor.B + lighten));
            Color lightColor = Color.FromArgb((int)red, (int)green, (int)blue);
            if (!pressed)
            {
                array[0] = lightColor;
                array[1] = this.scrollColor;
                array[2] = this.scrollColor;
                array[3] = lightColor;
            }
            else
            {
                array[0] = this.scrollColor;
                array[1] = lightColor;
                array[2] = lightColor;
                array[3] = this.scrollColor;
            }
            // Band example: bandWidth 0.3 gives stops at 0, 0.35, 0.65 and 1, and 0.12 gives 0,
            // 0.44, 0.56 and 1.
            float bandStart = 0.5f - bandWidth / 2f;
            float bandEnd = 0.5f + bandWidth / 2f;
            float[] array2 = new float[4];
            if (pressed)
            {
                array2[0] = 0f;
                array2[1] = bandStart;
                array2[2] = bandEnd;
                array2[3] = 1f;
            }
            else
            {
                array2[0] = 0f;
                array2[1] = bandStart;
                array2[2] = bandEnd;
                array2[3] = 1f;
            }
            colorBlend.Colors = array;
            colorBlend.Positions = array2;
            linearGradientBrush.InterpolationColors = colorBlend;
            // The outline is 20 darker per channel, floored at 0.
            byte red2 = (byte)Math.Max(0, (int)(this.scrollColor.R - 20));
            byte green2 = (byte)Math.Max(0, (int)(this.scrollColor.G - 20));
            byte blue2 = (byte)Math.Max(0, (int)(this.scrollColor.B - 20));
            Pen pen = new Pen(Color.FromArgb((int)red2, (int)green2, (int)blue2), 0.5f);
            graphics.FillPath(linearGradientBrush, graphicsPath);
            graphics.DrawPath(pen, graphicsPath);
            linearGradientBrush.Dispose();
            pen.Dispose();
            graphicsPath.Dispose();
        }

        /// <summary>
        /// Fills the part of rect between the two arrow areas with a left-to-right gradient from
        /// troughColor to 20 lighter, then outlines it 20 darker.
        /// </summary>
        private void DrawTrough(Graphics graphics, Rectangle rect)
        {
            // A negative vertical inflate moves the top down by arrowSize and cuts the height by
            // twice that; e.g. a 199-pixel rect at 0 becomes 167 high at 16.
            rect.Inflate(0, -this.arrowSize);
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, this.troughColor, this.troughColor, 0f);
            ColorBlend colorBlend = new ColorBlend(2);
            Color[] array = new Color[2];
            byte red = (byte)Math.Min(255, (int)(this.troughColor.R + 20));
            byte green = (byte)Math.Min(255, (int)(this.troughColor.G + 20));
            byte blue = (byte)Math.Min(255, (int)(this.troughColor.B + 20));
            Color lightColor = Color.FromArgb((int)red, (int)green, (int)blue);
            array[0] = this.troughColor;
            array[1] = lightColor;
            float[] array2 = new float[2];
            array2[0] = 0f;
            array2[1] = 1f;
            colorBlend.Colors = array;
            colorBlend.Positions = array2;
            linearGradientBrush.InterpolationColors = colorBlend;
            byte red2 = (byte)Math.Max(0, (int)(this.troughColor.R - 20));
            byte green2 = (byte)Math.Max(0, (int)(this.troughColor.G - 20));
            byte blue2 = (byte)Math.Max(0, (int)(this.troughColor.B - 20));
            Pen pen = new Pen(Color.FromArgb((int)red2, (int)green2, (int)blue2), 0.5f);
            graphics.FillRectangle(linearGradientBrush, rect);
            graphics.DrawRectangle(pen, rect);
            linearGradientBrush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Skin rendering: the track caps and stretched middle, then the arrow images chosen by
        /// state, then the thumb in three slices, each part centred horizontally on its own width.
        /// </summary>
        private void DrawImages(Graphics graphics)
        {
            Rectangle clientRectangle = base.ClientRectangle;
            int left = (clientRectangle.Width - this.trackImage.Width) / 2;
            graphics.DrawImage(this.trackTopImage, left, 0, this.trackTopImage.Width, this.trackTopImage.Height);
            graphics.DrawImage(this.trackBottomImage, left, base.ClientRectangle.Height - this.trackBottomImage.Height, this.trackBottomImage.Width, this.trackBottomImage.Height);
            // The middle strip runs from under the top cap to one pixel past the start of the
            // bottom cap, so it overlaps that cap and leaves no gap.
            graphics.DrawImage(this.trackImage, left, this.trackTopImage.Height, this.trackImage.Width, base.ClientRectangle.Height - this.trackTopImage.Height - this.trackBottomImage.Height + 1);
            // Pressed beats hover, which beats the plain image; the same priority applies to the
            // bottom arrow and the thumb.
            Image topArrow = this.topArrowImage;
            if (!this.topArrowPressed)
            {
                if (this.topArrowHover && this.topArrowHoverImage != null)
                {
                    topArrow = this.topArrowHoverImage;
                }
            }
            else if (this.topArrowPressedImage != null)
            {
                topArrow = this.topArrowPressedImage;
            }
            Rectangle clientRectangle2 = base.ClientRectangle;
            left = (clientRectangle2.Width - topArrow.Width) / 2;
            graphics.DrawImage(topArrow, left, 0, topArrow.Width, topArrow.Height);
            Image bottomArrow = this.bottomArrowImage;
            if (!this.bottomArrowPressed)
            {
                if (this.bottomArrowHover && this.bottomArrowHoverImage != null)
                {
                    bottomArrow = this.bottomArrowHoverImage;
                }
            }
            else if (this.bottomArrowPressedImage != null)
            {
                bottomArrow = this.bottomArrowPressedImage;
            }
            Rectangle clientRectangle3 = base.ClientRectangle;
            left = (clientRectangle3.Width - bottomArrow.Width) / 2;
            graphics.DrawImage(bottomArrow, left, base.ClientRectangle.Height - bottomArrow.Height, bottomArrow.Width, bottomArrow.Height);
            Image thumb = this.thumbImage;
            if (!this.thumbPressed)
            {
                if (this.thumbHover && this.thumbHoverImage != null)
                {
                    thumb = this.thumbHoverImage;
                }
            }
            else if (this.thumbPressedImage != null)
            {
                thumb = this.thumbPressedImage;
            }
            Rectangle clientRectangle4 = base.ClientRectangle;
            int trackHeight = clientRectangle4.Height - this.arrowSize * 2;
            int thumbTop = (int)((float)this.value / (float)this.maximum * (float)trackHeight + (float)this.arrowSize);
            // Same placement as the gradient thumb but two pixels longer; below 10 px it is forced
            // to 10 and raised 3 px. E.g. on track 168, largeChange 5 of 100 gives (int)8.4+2 = 10
            // and stays, while 4 gives 8, which becomes 10.
            int thumbHeight = (int)((float)this.largeChange / (float)this.maximum * (float)trackHeight) + 2;
            if (thumbHeight < 10)
            {
                thumbTop -= 3;
                thumbHeight = 10;
            }
            Rectangle thumbBounds = new Rectangle(0, thumbTop, base.ClientRectangle.Width, thumbHeight);
            Rectangle clientRectangle5 = base.ClientRectangle;
            int thumbLeft = (clientRectangle5.Width - thumb.Width) / 2;
            // Top slice: image rows 0-7 squeezed into 6 pixels at the thumb top.
            Rectangle sourceRect = new Rectangle(0, 0, thumb.Width, 8);
            Rectangle destRect = new Rectangle(thumbLeft, thumbBounds.Top, thumb.Width, 6);
            graphics.DrawImage(thumb, destRect, sourceRect, GraphicsUnit.Pixel);
            // Bottom slice: the last 6 rows, unscaled, ending at the thumb bottom.
            sourceRect = new Rectangle(0, thumb.Height - 6, thumb.Width, 6);
            destRect = new Rectangle(thumbLeft, thumbBounds.Height - sourceRect.Height + thumbBounds.Top, thumb.Width, 6);
            graphics.DrawImage(thumb, destRect, sourceRect, GraphicsUnit.Pixel);
            // Middle slice: rows 6 to height-6 stretched over the thumb length minus 12; e.g. a 20
            // px image on a 50 px thumb stretches 8 rows to 38 px.
            sourceRect = new Rectangle(0, 6, thumb.Width, thumb.Height - 12);
            if (sourceRect != Rectangle.Empty)
            {
                Rectangle destRect2 = new Rectangle(thumbLeft, thumbBounds.Top + 6, thumb.Width, thumbBounds.Height - 12);
                graphics.DrawImage(thumb, destRect2, sourceRect, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Clears earlier pressed flags and rebuilds the hit rectangles from the current value. It
        /// then acts on the first match in the order top arrow, bottom arrow, thumb, track. Arrow
        /// and track hits step at once and start the repeating timer, while a thumb hit only arms
        /// dragging.
        /// </summary>
        private void ScrollBar_MouseDown(object sender, MouseEventArgs e)
        {
            this.topArrowPressed = false;
            this.bottomArrowPressed = false;
            this.thumbPressed = false;
            Rectangle clientRectangle = base.ClientRectangle;
            int trackHeight = clientRectangle.Height - this.arrowSize * 2;
            int thumbTop = (int)((float)this.value / (float)this.maximum * (float)trackHeight + (float)this.arrowSize);
            // The hit box uses the +1 length and the same 10 px minimum and 3 px lift as the image
            // thumb.
            int thumbHeight = (int)((float)this.largeChange / (float)this.maximum * (float)trackHeight) + 1;
            if (thumbHeight < 10)
            {
                thumbTop -= 3;
                thumbHeight = 10;
            }
            // Arrow hit areas span the full width and arrowSize pixels at top and bottom, whatever
            // size the arrow images are.
            Rectangle topArrowRect = new Rectangle(0, 0, base.ClientRectangle.Width, this.arrowSize);
            Rectangle clientRectangle2 = base.ClientRectangle;
            Rectangle bottomArrowRect = new Rectangle(0, clientRectangle2.Height - this.arrowSize, base.ClientRectangle.Width, this.arrowSize);
            Rectangle thumbRect = new Rectangle(0, thumbTop, base.ClientRectangle.Width, thumbHeight);
            if (topArrowRect.Contains(new Point(e.X, e.Y)))
            {
                this.topArrowPressed = true;
                this.ScrollSmallDecrement();
                // The step method has already recorded scrollType, so each tick repeats this same
                // small step, and AutoReset keeps ticking until mouse-up.
                this.repeatTimer.Enabled = true;
                this.repeatTimer.AutoReset = true;
                this.repeatTimer.Start();
                return;
            }
            if (bottomArrowRect.Contains(new Point(e.X, e.Y)))
            {
                this.bottomArrowPressed = true;
                this.ScrollSmallIncrement();
                this.repeatTimer.Enabled = true;
                this.repeatTimer.AutoReset = true;
                this.repeatTimer.Start();
                return;
            }
            if (thumbRect.Contains(new Point(e.X, e.Y)))
            {
                this.thumbPressed = true;
                // Marks a drag: MouseMove then follows the cursor while the left button stays
                // down, and value changes only on movement.
                this.scrollType = ScrollEventType.ThumbTrack;
                return;
            }
            // Anywhere else counts as track: above the thumb pages up, everything else pages down.
            if (e.Y < thumbRect.Top)
            {
                this.ScrollLargeDecrement();
                this.repeatTimer.Enabled = true;
                this.repeatTimer.AutoReset = true;
                this.repeatTimer.Start();
                return;
            }
            this.ScrollLargeIncrement();
            this.repeatTimer.Enabled = true;
            this.repeatTimer.AutoReset = true;
            this.repeatTimer.Start();
        }

        /// <summary>
        /// Moves 5 units toward the top regardless of maximum and floors at 0. It records the
        /// action for the repeat timer and raises Scroll even when value is already 0.
        /// </summary>
        private void ScrollSmallDecrement()
        {
            this.scrollType = ScrollEventType.SmallDecrement;
            this.value -= 5;
            if (this.value < 0)
            {
                this.value = 0;
            }
            if (this.scroll != null)
            {
                this.scroll(this, this.scrollType);
            }
            base.Invalidate();
        }

        /// <summary>
        /// Moves 5 units down, capped at maximum minus largeChange; Scroll is raised even when the
        /// cap leaves value unchanged.
        /// </summary>
        private void ScrollSmallIncrement()
        {
            this.scrollType = ScrollEventType.SmallIncrement;
            this.value += 5;
            if (this.value > this.maximum - this.largeChange)
            {
                this.value = this.maximum - this.largeChange;
            }
            if (this.scroll != null)
            {
                this.scroll(this, this.scrollType);
            }
            base.Invalidate();
        }

        /// <summary>
        /// Centres the thumb on pixel row y, converts its top back into scroll units with integer
        /// division and clamps the result to the valid range. E.g. track 168, arrowSize 16 and
        /// largeChange 30 of 100 give thumb height 51; y 100 gives top 75 and value (75-16)*100/168
        /// = 35.
        /// </summary>
        private void MoveThumbTo(int y)
        {
            Rectangle clientRectangle = base.ClientRectangle;
            int trackHeight = clientRectangle.Height - this.arrowSize * 2;
            int thumbHeight = (int)((float)this.largeChange / (float)this.maximum * (float)trackHeight) + 1;
            thumbHeight = Math.Max(thumbHeight, 6);
            int thumbTop = y - thumbHeight / 2;
            int newValue = (thumbTop - this.arrowSize) * this.maximum / trackHeight;
            if (newValue < 0)
            {
                newValue = 0;
            }
            if (newValue > this.maximum - this.largeChange)
            {
                newValue = this.maximum - this.largeChange;
            }
            this.value = newValue;
            // Every call raises Scroll, even when the clamped value equals the old one.
            if (this.scroll != null)
            {
                this.scroll(this, ScrollEventType.ThumbTrack);
            }
            base.Invalidate();
        }

        /// <summary>
        /// Pages up by largeChange, then checks the live cursor position, since timer ticks carry
        /// no mouse coordinates. Once the new value passes above the cursor's value, the repeat
        /// stops and the thumb is centred on the cursor instead, so paging ends under the mouse.
        /// </summary>
        private void ScrollLargeDecrement()
        {
            this.value -= this.largeChange;
            Point position = Control.MousePosition;
            Point point = base.PointToClient(position);
            Rectangle clientRectangle = base.ClientRectangle;
            int trackHeight = clientRectangle.Height - this.arrowSize * 2;
            // Cursor row in scroll units. E.g. value 70, largeChange 30, track 168 and cursor y
            // 100 give 84*100/168 = 50; that is above the new value 40, so paging stops and
            // MoveThumbTo(100) sets 35.
            int mouseValue = (point.Y - this.arrowSize) * this.maximum / trackHeight;
            if (mouseValue > this.value)
            {
                this.repeatTimer.Stop();
                this.repeatTimer.Enabled = false;
                this.MoveThumbTo(point.Y);
                return;
            }
            // The floor is applied after the comparison, and only on the path that keeps paging.
            if (this.value < 0)
            {
                this.value = 0;
            }
            // Recorded after the step, so the next tick repeats the page-up.
            this.scrollType = ScrollEventType.LargeDecrement;
            if (this.scroll != null)
            {
                this.scroll(this, this.scrollType);
            }
            base.Invalidate();
        }

        /// <summary>
        /// Pages down by largeChange while the cursor's value is at or below the new thumb bottom;
        /// otherwise it stops repeating and centres the thumb on the cursor.
        /// </summary>
        private void ScrollLargeIncrement()
        {
            this.value += this.largeChange;
            Point position = Control.MousePosition;
            Point point = base.PointToClient(position);
            Rectangle clientRectangle = base.ClientRectangle;
            int trackHeight = clientRectangle.Height - this.arrowSize * 2;
            int mouseValue = (point.Y - this.arrowSize) * this.maximum / trackHeight;
            // E.g. track 168, arrowSize 16 and cursor y 150 give 134*100/168 = 79. From 0 the
            // first page gives 30, and 60 <= 79 keeps going. The next gives 60, and 90 > 79, so
            // MoveThumbTo(150) sets (125-16)*100/168 = 64.
            if (mouseValue >= this.value + this.largeChange)
            {
                if (this.value > this.maximum - this.largeChange)
                {
                    this.value = this.maximum - this.largeChange;
                }
                this.scrollType = ScrollEventType.LargeIncrement;
                if (this.scroll != null)
                {
                    this.scroll(this, this.scrollType);
                }
                base.Invalidate();
                return;
            }
            this.repeatTimer.Stop();
            this.repeatTimer.Enabled = false;
            this.MoveThumbTo(point.Y);
        }

        /// <summary>
        /// Runs on the UI thread through SynchronizingObject and replays the step named by
        /// scrollType; ThumbTrack and None2 match no case, so ticks during a drag or while idle do
        /// nothing.
        /// </summary>
        private void RepeatTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            switch (this.scrollType)
            {
                case ScrollEventType.SmallDecrement:
                    this.ScrollSmallDecrement();
                    break;
                case ScrollEventType.SmallIncrement:
                    this.ScrollSmallIncrement();
                    break;
                case ScrollEventType.LargeDecrement:
                    this.ScrollLargeDecrement();
                    break;
                case ScrollEventType.LargeIncrement:
                    this.ScrollLargeIncrement();
                    break;
            }
        }

        /// <summary>
        /// Ends every press: clears the pressed looks, stops the repeat and sets None2, which also
        /// ends a thumb drag because MouseMove requires ThumbTrack.
        /// </summary>
        private void ScrollBar_MouseUp(object sender, MouseEventArgs e)
        {
            this.topArrowPressed = false;
            this.bottomArrowPressed = false;
            this.thumbPressed = false;
            base.Invalidate();
            this.repeatTimer.Stop();
            this.repeatTimer.Enabled = false;
            this.scrollType = ScrollEventType.None2;
        }

        /// <summary>
        /// Either continues a thumb drag or recomputes the hover flags. The flags are cleared
        /// first, so at most one part is lit, and the bar repaints on every move so hover images
        /// follow the cursor.
        /// </summary>
        private void ScrollBar_MouseMove(object sender, MouseEventArgs e)
        {
            this.topArrowHover = false;
            this.bottomArrowHover = false;
            this.thumbHover = false;
            // The live button state must be exactly Left, so a drag pauses while another button is
            // also held.
            if (Control.MouseButtons == MouseButtons.Left && this.scrollType == ScrollEventType.ThumbTrack)
            {
                this.MoveThumbTo(e.Y);
                return;
            }
            Rectangle clientRectangle = base.ClientRectangle;
            int trackHeight = clientRectangle.Height - this.arrowSize * 2;
            int thumbTop = (int)((float)this.value / (float)this.maximum * (float)trackHeight + (float)this.arrowSize);
            // Hover hit box: +1 length with a 6 px minimum and no 3 px lift, unlike the press hit
            // box.
            int thumbHeight = (int)((float)this.largeChange / (float)this.maximum * (float)trackHeight) + 1;
            thumbHeight = Math.Max(thumbHeight, 6);
            Rectangle topArrowRect = new Rectangle(0, 0, base.ClientRectangle.Width, this.arrowSize);
            Rectangle clientRectangle2 = base.ClientRectangle;
            Rectangle bottomArrowRect = new Rectangle(0, clientRectangle2.Height - this.arrowSize, base.ClientRectangle.Width, this.arrowSize);
            Rectangle thumbRect = new Rectangle(0, thumbTop, base.ClientRectangle.Width, thumbHeight);
            if (topArrowRect.Contains(new Point(e.X, e.Y)))
            {
                this.topArrowHover = true;
            }
            else
            {
                if (bottomArrowRect.Contains(new Point(e.X, e.Y)))
                {
                    this.bottomArrowHover = true;
                }
                else
                {
                    if (thumbRect.Contains(new Point(e.X, e.Y)))
                    {
                        this.thumbHover = true;
                    }
                }
            }
            base.Invalidate();
        }

        /// <summary>
        /// Leaving clears only the hover and pressed looks; stopping the timer and resetting
        /// scrollType are left to mouse-up.
        /// </summary>
        private void ScrollBar_MouseLeave(object sender, EventArgs e)
        {
            this.topArrowHover = false;
            this.bottomArrowHover = false;
            this.thumbHover = false;
            this.topArrowPressed = false;
            this.bottomArrowPressed = false;
            this.thumbPressed = false;
            base.Invalidate();
        }
    }
}
