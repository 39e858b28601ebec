/*
 * Provides a custom-drawn slider that the mouse or arrow keys move between Minimum and Maximum,
 * and raises ValueChanged as it moves. Every change goes through the Value2 setter, which clamps
 * the value and repaints. The track and thumb are drawn from images when they are set. Without a
 * thumb image, a gradient rounded button is drawn. Its path, brushes and pen are cached by
 * CreateButtonResources and dropped by ReleaseButtonResources whenever the size, value or
 * orientation changes. A nested accessible object reports the control as a slider with its current
 * value.
 */
namespace Dialogs {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using A;

    public class MorphSlider : Control {
        private Image trackImage;
        private Image thumbImage;
        private Image thumbHoverImage;
        private bool horizontal;
        private bool dragging;
        private int currentValue;
        private int maximum;
        private int minimum;
        /// <summary>
        /// Inset at each end of the track and half the thumb's extent along the axis.
        /// Position-to-value mapping and painting both use it.
        /// </summary>
        private int buttonHalfSize;
        private bool hovering;
        /// <summary>
        /// The button path, the two gradient brushes and the pen form one cache.
        /// CreateButtonResources builds it only while buttonPath is null, and
        /// ReleaseButtonResources disposes all four.
        /// </summary>
        private GraphicsPath buttonPath;
        private LinearGradientBrush buttonBrush;
        private LinearGradientBrush buttonHoverBrush;
        private Pen buttonPen;
        private bool hasFocus;
        private Container components;
        private Color buttonColor = Color.Blue;

        public event PositionChangedHandler ValueChanged;

        public MorphSlider() {
            this.InitializeComponent();
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.Selectable, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            this.minimum = 0;
            this.maximum = 100;
            this.currentValue = 0;
            this.trackImage = null;
            this.thumbImage = null;
            this.thumbHoverImage = null;
            this.horizontal = true;
            this.buttonHalfSize = 5;
            this.dragging = false;
            this.hovering = false;
        }

        protected override AccessibleObject CreateAccessibilityInstance() {
            return new MorphSliderAccessibleObject(this);
        }

        /// <summary>
        /// Button resources are released whatever the value of disposing, because the GDI+ objects
        /// belong to this control alone.
        /// </summary>
        protected override void Dispose(bool disposing) {
            this.ReleaseButtonResources();
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void MorphSlider_Enter(object sender, EventArgs e) {
            this.hasFocus = true;
            this.Refresh();
        }

        private void MorphSlider_Leave(object sender, EventArgs e) {
            this.hasFocus = false;
            this.Refresh();
        }

        private void MorphSlider_MouseDown(object sender, MouseEventArgs e) {
            // Taking focus lets the arrow keys act and shows the focus rectangle. The value then
            // jumps to the click point before dragging starts.
            this.Focus();
            this.UpdateValueFromPosition(e.X, e.Y);
            this.dragging = true;
        }

        private void MorphSlider_MouseEnter(object sender, EventArgs e) {
            this.hovering = true;
            this.Invalidate();
        }

        private void MorphSlider_MouseLeave(object sender, EventArgs e) {
            this.hovering = false;
            this.Invalidate();
        }

        private void MorphSlider_MouseMove(object sender, MouseEventArgs e) {
            // Dragging continues only while the left button is held; MouseUp clears the flag.
            if (this.dragging && (e.Button == MouseButtons.Left)) {
                this.UpdateValueFromPosition(e.X, e.Y);
            }
        }

        private void MorphSlider_MouseUp(object sender, MouseEventArgs e) {
            this.dragging = false;
        }

        private void MorphSlider_Resize(object sender, EventArgs e) {
            // The cached path and brushes hold the old bounds, so they are dropped and rebuilt on
            // the next paint.
            this.ReleaseButtonResources();
        }

        private void InitializeComponent() {
            base.SuspendLayout();
            base.MouseLeave += new EventHandler(this.MorphSlider_MouseLeave);
            base.MouseMove += new MouseEventHandler(this.MorphSlider_MouseMove);
            base.Leave += new EventHandler(this.MorphSlider_Leave);
            base.MouseDown += new MouseEventHandler(this.MorphSlider_MouseDown);
            base.Resize += new EventHandler(this.MorphSlider_Resize);
            base.Enter += new EventHandler(this.MorphSlider_Enter);
            base.MouseUp += new MouseEventHandler(this.MorphSlider_MouseUp);
            base.MouseEnter += new EventHandler(this.MorphSlider_MouseEnter);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Maps a pointer position to a value along the track, leaving buttonHalfSize unused at
        /// each end. Horizontal example: width 110 and half size 5 give 100 usable pixels. x = 55
        /// gives a fraction of 0.5, which is 50 on a 0..100 range. The event fires only when the
        /// mapped value differs from the current one.
        /// </summary>
        private void UpdateValueFromPosition(int x, int y) {
            int num5;
            if (this.horizontal) {
                Rectangle clientRectangle = base.ClientRectangle;
                int num = clientRectangle.Width - (this.buttonHalfSize * 2);
                int num2 = x - this.buttonHalfSize;
                // The fraction is clamped to 0..1, so clicks in the end margins or drags outside
                // the control pin the value to Minimum or Maximum.
                float num3 = num2 / ((float) num);
                if (num3 > 1f) {
                    num3 = 1f;
                } else if (num3 < 0f) {
                    num3 = 0f;
                }
                int num4 = ((int) ((this.maximum - this.minimum) * num3)) + this.minimum;
                if (num4 != this.Value2) {
                    this.Value2 = num4;
                    if (this.ValueChanged != null) {
                        this.ValueChanged(this, this.Value2);
                    }
                    this.ReleaseButtonResources();
                    base.Invalidate();
                }
            } else {
                Rectangle rectangle2 = base.ClientRectangle;
                int num6 = rectangle2.Height - (this.buttonHalfSize * 2);
                int num7 = y - this.buttonHalfSize;
                // The vertical fraction is inverted so the top end maps to Maximum. With height
                // 110 and half size 5, y = 30 gives 1 - 25/100 = 0.75, which is 75.
                float num8 = 1f - (num7 / ((float) num6));
                if (num8 > 1f) {
                    num8 = 1f;
                } else if (num8 < 0f) {
                    num8 = 0f;
                }
                num5 = ((int) ((this.maximum - this.minimum) * num8)) + this.minimum;
                if (num5 != this.Value2) {
                    this.Value2 = num5;
                    if (this.ValueChanged != null) {
                        this.ValueChanged(this, this.Value2);
                    }
                    this.ReleaseButtonResources();
                    base.Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs pe) {
            this.PaintSlider(pe.Graphics);
            base.OnPaint(pe);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            bool flag = false;
            // 0x100 and 260 (0x104) are the Win32 key-down and system-key-down messages. Returning
            // true marks an arrow key as handled, so it adjusts the slider instead of moving
            // focus.
            if (((msg.Msg == 260) || (msg.Msg == 0x100)) && ((((keyData == Keys.Left) || (keyData == Keys.Down)) || (keyData == Keys.Right)) || (keyData == Keys.Up))) {
                switch (keyData) {
                    case Keys.Up:
                    case Keys.Right:
                        this.Increment();
                        flag = true;
                        break;

                    case Keys.Down:
                    case Keys.Left:
                        this.Decrement();
                        flag = true;
                        break;
                }
            }
            return (flag || base.ProcessCmdKey(ref msg, keyData));
        }

        /// <summary>
        /// Draws the track, then the thumb, then a focus rectangle when focused. Without a track
        /// image, a 5-pixel gray bar is inset by buttonHalfSize. A track image is stretched along
        /// the axis and centred across it.
        /// </summary>
        private void PaintSlider(Graphics graphics) {
            if (this.horizontal) {
                Rectangle clientRectangle = base.ClientRectangle;
                int num2 = clientRectangle.Height / 2;
                if (this.trackImage == null) {
                    Rectangle rect = new Rectangle(this.buttonHalfSize, num2 - 2, base.ClientRectangle.Width - (this.buttonHalfSize * 2), 5);
                    graphics.FillRectangle(Brushes.Gray, rect);
                    graphics.DrawRectangle(Pens.Black, rect);
                } else {
                    int num = num2 - (this.trackImage.Height / 2);
                    Rectangle rectangle = base.ClientRectangle;
                    graphics.DrawImage(this.trackImage, 0, num, rectangle.Width, this.trackImage.Height);
                }
                float num3 = (this.Value2 - this.minimum) / ((float) (this.maximum - this.minimum));
                Rectangle rectangle3 = base.ClientRectangle;
                // The thumb centre uses the same inset as the mouse mapping. E.g. width 110, half
                // size 5 and value 25 of 0..100 give 0.25 * 100 + 5 = 30.
                int x = ((int) ((rectangle3.Width - (this.buttonHalfSize * 2)) * num3)) + this.buttonHalfSize;
                if (this.thumbImage != null) {
                    Rectangle rectangle4;
                    Image image = this.thumbImage;
                    if (this.hovering && (this.thumbHoverImage != null)) {
                        image = this.thumbHoverImage;
                    }
                    int height = image.Height;
                    // A thumb image taller than the control is squeezed to the client height. Its
                    // width is kept.
                    if (height > base.ClientRectangle.Height) {
                        rectangle4 = base.ClientRectangle;
                        height = rectangle4.Height;
                    }
                    int num7 = x - (image.Width / 2);
                    int num8 = num2 - (height / 2);
                    graphics.DrawImage(image, num7, num8, image.Width, height);
                } else {
                    // The fallback button is 2 * buttonHalfSize - 2 wide and 4 pixels shorter than
                    // the control, centred on the thumb position.
                    Rectangle rectangle5 = new Rectangle(0, 0, (this.buttonHalfSize * 2) - 2, base.ClientRectangle.Height - 4);
                    int num9 = x - (rectangle5.Width / 2);
                    int num10 = num2 - (rectangle5.Height / 2);
                    rectangle5.Offset(num9, num10);
                    this.CreateButtonResources(graphics, rectangle5);
                    Brush brush = this.buttonBrush;
                    if (this.hovering) {
                        brush = this.buttonHoverBrush;
                    }
                    graphics.FillPath(brush, this.buttonPath);
                    graphics.DrawPath(this.buttonPen, this.buttonPath);
                }
            } else {
                Rectangle rectangle6 = base.ClientRectangle;
                int num11 = rectangle6.Width / 2;
                Rectangle rectangle11;
                if (this.trackImage == null) {
                    rectangle6 = new Rectangle(num11 - 2, this.buttonHalfSize, this.buttonHalfSize, base.ClientRectangle.Height - (this.buttonHalfSize * 2));
                    graphics.FillRectangle(Brushes.Gray, rectangle6);
                    graphics.DrawRectangle(Pens.Black, rectangle6);
                } else {
                    int x = num11 - (this.trackImage.Width / 2);
                    Rectangle rectangle8 = base.ClientRectangle;
                    graphics.DrawImage(this.trackImage, x, 0, this.trackImage.Width, rectangle8.Height);
                }
                Rectangle rectangle9 = base.ClientRectangle;
                int num13 = rectangle9.Height - (this.buttonHalfSize * 2);
                float num14 = (this.Value2 - this.minimum) / ((float) (this.maximum - this.minimum));
                // Vertical positions are inverted to match the mouse mapping. Height 110, half
                // size 5 and value 25 give 100 - 25 + 5 = 80.
                int num15 = ((int) (num13 - (num13 * num14))) + this.buttonHalfSize;
                if (this.thumbImage != null) {
                    Rectangle rectangle10;
                    Image image2 = this.thumbImage;
                    if (this.hovering && (this.thumbHoverImage != null)) {
                        image2 = this.thumbHoverImage;
                    }
                    int width = image2.Width;
                    if (width > base.ClientRectangle.Width) {
                        rectangle10 = base.ClientRectangle;
                        width = rectangle10.Width;
                    }
                    int num17 = num11 - (width / 2);
                    int num18 = num15 - (image2.Height / 2);
                    graphics.DrawImage(image2, num17, num18, width, image2.Height);
                } else {
                    rectangle11 = new Rectangle(0, 0, base.ClientRectangle.Width - 4, (this.buttonHalfSize * 2) - 2);
                    int num19 = num11 - (rectangle11.Width / 2);
                    int num20 = (num15 - (rectangle11.Height / 2)) - 1;
                    rectangle11.Offset(num19, num20);
                    this.CreateButtonResources(graphics, rectangle11);
                    Brush brush2 = this.buttonBrush;
                    if (this.hovering) {
                        brush2 = this.buttonHoverBrush;
                    }
                    graphics.FillPath(brush2, this.buttonPath);
                    graphics.DrawPath(this.buttonPen, this.buttonPath);
                }
            }
            if (this.hasFocus) {
                Control parent = this.Parent;
                if (parent != null) {
                    Color lightBlue = Color.LightBlue;
                    Color color2 = parent.BackColor;
                    // The focus colour turns dark blue when any channel of the parent's back
                    // colour is above 200, and stays light blue otherwise.
                    if ((color2.R > 200) || ((color2.G > 200) || (color2.B > 200))) {
                        lightBlue = Color.DarkBlue;
                    }
                    Pen pen = new Pen(lightBlue, 1f);
                    pen.DashStyle = DashStyle.Dot;
                    Rectangle clientRectangle = base.ClientRectangle;
                    // DrawRectangle covers width + 1 by height + 1 pixels. Shrinking by one keeps
                    // the right and bottom edges inside the client area.
                    clientRectangle.Height--;
                    clientRectangle.Width--;
                    graphics.DrawRectangle(pen, clientRectangle);
                    pen.Dispose();
                }
            }
        }

        private void ReleaseButtonResources() {
            if (this.buttonPath != null) {
                this.buttonPath.Dispose();
                this.buttonPath = null;
            }
            if (this.buttonHoverBrush != null) {
                this.buttonHoverBrush.Dispose();
                this.buttonHoverBrush = null;
            }
            if (this.buttonBrush != null) {
                this.buttonBrush.Dispose();
                this.buttonBrush = null;
            }
            if (this.buttonPen != null) {
                this.buttonPen.Dispose();
                this.buttonPen = null;
            }
        }

        /// <summary>
        /// Builds the cache only when none exists and no thumb image is set. Later paints reuse it
        /// until something calls ReleaseButtonResources. The brushes are disposed before being
        /// replaced because ButtonColor clears only the path and leaves them in place.
        /// </summary>
        private void CreateButtonResources(Graphics graphics, Rectangle bounds) {
            if ((this.buttonPath == null) && (this.thumbImage == null)) {
                this.buttonPath = RoundedPathHelper.GetRoundedPath(bounds, 2);
                if (this.buttonBrush != null) {
                    this.buttonBrush.Dispose();
                    this.buttonBrush = null;
                }
                // A 90-degree gradient runs top to bottom. The blend below puts a light band
                // between 16% and 24% of the height and returns to the base colour at the bottom.
                this.buttonBrush = new LinearGradientBrush(bounds, this.buttonColor, this.buttonColor, 90f);
                if (this.buttonHoverBrush != null) {
                    this.buttonHoverBrush.Dispose();
                    this.buttonHoverBrush = null;
                }
                this.buttonHoverBrush = new LinearGradientBrush(bounds, this.buttonColor, this.buttonColor, 90f);
                ColorBlend blend = new ColorBlend(4);
                Color[] colorArray = new Color[4];
                // Each channel is raised by 80 and capped at 255. For Color.Blue (0,0,255) this
                // gives (80,80,255).
                byte num = (byte) Math.Min(0xff, this.buttonColor.R + 80);
                byte num2 = (byte) Math.Min(0xff, this.buttonColor.G + 80);
                byte num3 = (byte) Math.Min(0xff, this.buttonColor.B + 80);
                Color color = Color.FromArgb(num, num2, num3);
                colorArray[0] = this.buttonColor;
                colorArray[1] = color;
                colorArray[2] = color;
                colorArray[3] = this.buttonColor;
                float[] numArray = new float[] { 0f, 0.16f, 0.24f, 1f };
                blend.Colors = colorArray;
                blend.Positions = numArray;
                this.buttonBrush.InterpolationColors = blend;
                // The hover colour adds a further 40, giving (120,120,255) for blue. The same
                // blend object, with its positions already set, is reused for the hover brush.
                num = (byte) Math.Min(0xff, num + 40);
                num2 = (byte) Math.Min(0xff, num2 + 40);
                num3 = (byte) Math.Min(0xff, num3 + 40);
                Color color2 = Color.FromArgb(num, num2, num3);
                colorArray[0] = this.buttonColor;
                colorArray[1] = color2;
                colorArray[2] = color2;
                colorArray[3] = this.buttonColor;
                blend.Colors = colorArray;
                this.buttonHoverBrush.InterpolationColors = blend;
                if (this.buttonPen != null) {
                    this.buttonPen.Dispose();
                    this.buttonPen = null;
                }
                this.buttonPen = new Pen(this.buttonColor, 0.5f);
            }
        }

        /// <summary>
        /// The Value2 setter clamps the value, so at Minimum this leaves it unchanged. ValueChanged
        /// is still raised with the same value.
        /// </summary>
        private void Decrement() {
            this.Value2--;
            if (this.ValueChanged != null) {
                this.ValueChanged(this, this.Value2);
            }
            base.Invalidate();
        }

        private void Increment() {
            this.Value2++;
            if (this.ValueChanged != null) {
                this.ValueChanged(this, this.Value2);
            }
            base.Invalidate();
        }

        public Color ButtonColor {
            get {
                return this.buttonColor;
            }
            // Clearing only the path is enough to make CreateButtonResources rebuild the brushes
            // and pen in the new colour on the next paint.
            set {
                this.buttonColor = value;
                if (this.buttonPath != null) {
                    this.buttonPath.Dispose();
                    this.buttonPath = null;
                }
                base.Refresh();
            }
        }

        public int ButtonHalfSize {
            get {
                return this.buttonHalfSize;
            }
            set {
                // Refresh repaints at once, so the track inset and the thumb move to the new size.
                this.buttonHalfSize = value;
                base.Refresh();
            }
        }

        public Image TrackImage {
            get {
                return this.trackImage;
            }
            set {
                this.trackImage = value;
            }
        }

        public Image ThumbImage {
            get {
                return this.thumbImage;
            }
            set {
                // buttonHalfSize comes from the image's extent along the current axis: a
                // 20-pixel-wide image on a horizontal slider gives 10. Set Horizontal first for
                // this to match. A null image leaves the size unchanged.
                this.thumbImage = value;
                if (this.thumbImage != null) {
                    if (this.horizontal) {
                        this.buttonHalfSize = this.thumbImage.Width / 2;
                    } else {
                        this.buttonHalfSize = this.thumbImage.Height / 2;
                    }
                }
            }
        }

        public Image ThumbHoverImage {
            get {
                return this.thumbHoverImage;
            }
            set {
                this.thumbHoverImage = value;
            }
        }

        public bool Horizontal {
            get {
                return this.horizontal;
            }
            set {
                // The button geometry depends on the axis, so the cached resources are dropped
                // before the repaint.
                this.horizontal = value;
                this.ReleaseButtonResources();
                base.Refresh();
            }
        }

        public int Maximum {
            get {
                return this.maximum;
            }
            set {
                // Maximum and Minimum do not re-clamp the current value. Clamping happens on the
                // next Value2 assignment.
                this.maximum = value;
            }
        }

        public int Minimum {
            get {
                return this.minimum;
            }
            set {
                this.minimum = value;
            }
        }

        public int Value2 {
            get {
                return this.currentValue;
            }
            set {
                // The value is clamped to Minimum first and then to Maximum, so when Minimum >
                // Maximum it ends at Maximum. Accessibility clients are told of the change. The
                // cache is dropped so the button is rebuilt at its new place.
                this.currentValue = value;
                if (this.currentValue < this.minimum) {
                    this.currentValue = this.minimum;
                }
                if (this.currentValue > this.maximum) {
                    this.currentValue = this.maximum;
                }
                base.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                this.ReleaseButtonResources();
                base.Refresh();
            }
        }

        /// <summary>
        /// Exposes the slider to accessibility tools with the slider role and the current value as
        /// text.
        /// </summary>
        public class MorphSliderAccessibleObject : ControlAccessibleObject {
            private MorphSlider slider;

            public MorphSliderAccessibleObject(MorphSlider ctrl) : base(ctrl) {
                this.slider = ctrl;
            }

            public override AccessibleRole Role {
                get {
                    return AccessibleRole.Slider;
                }
            }

            public override string Value {
                get {
                    return this.slider.Value2.ToString();
                }
                set {
                    // Writes are handed to the base object and do not change the slider.
                    base.Value = value;
                }
            }
        }
    }
}
