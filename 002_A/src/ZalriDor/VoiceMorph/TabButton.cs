/*
 * Draws a tab as a rounded panel with a centred title and, for every status but Saved, a small
 * save-changes button that straddles its lower edge. The status picks the body and text colours;
 * while it is Unsaved, a timer flips pulseOn on each tick so the button alternates between two
 * colours. The mouse handlers hit-test the same rectangle the painter uses and track hover and
 * press. They raise EventSaveChange when a press and its release both land on the button while the
 * status is Unsaved. The body brush and border pen are cached, rebuilt when their colours change
 * and freed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Strings = MorphVOXPro.MyResources;

namespace ZalriDor.VoiceMorph
{
    /// <summary>
    /// Only Saved and Unsaved change the body colour. Selected and NotSelected paint the Saved
    /// colour but still show the save button; only Unsaved flashes it, turns the title dark red and
    /// accepts clicks.
    /// </summary>
    public enum TabButtonStatus
    {
        Saved,
        Unsaved,
        Selected,
        NotSelected
    }

    public delegate void IconButtonEvent();
    public class TabButton : Panel
    {
        private Color status0_backColor = Color.Black;
        /// <summary>
        /// Brush for the tab body, rebuilt by CreateStatus0_BackBrush whenever the status changes
        /// or the colour for the current status changes.
        /// </summary>
        private Brush status0_backBrush;
        private int borderAngle = 3;
        private Color borderColor = Color.Black;
        private Pen borderPen;
        private TabButtonStatus eStatus = TabButtonStatus.Saved;
        /// <summary>
        /// Height of the save button; the tab body stops half this height above the control's
        /// bottom, so the button overlaps the body's lower edge.
        /// </summary>
        private int overlayHeight = 20;
        /// <summary>
        /// Width of the save button, which is centred horizontally in the control.
        /// </summary>
        private int defaultBtnWidth = 120;
        private bool mouseDown;
        private Color status1_backColor = Color.Gold;
        private Color status2_backColor = Color.Orange;
        private Color status3_txtColor = Color.DarkRed;
        private int highlightAngle = 4; //for save change overlay
        /// <summary>
        /// Flipped by the timer; when true, the button paints with status2_backColor instead of
        /// status1_backColor.
        /// </summary>
        private bool pulseOn = false;
        private int animationInterval = 1000;
        /// <summary>
        /// True while the pointer is over the save button; painting brightens the button then.
        /// </summary>
        private bool insideButton = false;
        private IconButtonEvent SaveChange_Event;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;

        public TabButton()
        {
            // The designer setup creates timer1, so the timer interval can only be set after this
            // call.
            this.InitializeComponent();

            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            this.CreateStatus0_BackBrush();
            this.CreateBorderPen();
            this.timer1.Interval = this.animationInterval;
            this.Cursor = Cursors.Default;

            // eStatus starts as Saved, so flashing normally begins only when Status is later set
            // to Unsaved.
            if (eStatus == TabButtonStatus.Unsaved)
            {
                this.timer1.Start();
            }
        }

        /// <summary>
        /// Adds handlers without a lock. Each pass combines the handler into the delegate it read,
        /// and CompareExchange stores the result only if the field still holds that delegate. If
        /// another thread changed it in between, the loop reads the new value and tries again, so
        /// no handler is lost.
        /// </summary>
        public event IconButtonEvent EventSaveChange
        {
            add
            {
                IconButtonEvent saveEvent = SaveChange_Event;
                IconButtonEvent statusSaveChangeEventDelegate;

                do
                {
                    statusSaveChangeEventDelegate = saveEvent;
                    IconButtonEvent combinedEventDelegate = (IconButtonEvent)Delegate.Combine(statusSaveChangeEventDelegate, value);
                    saveEvent = System.Threading.Interlocked.CompareExchange(ref SaveChange_Event, combinedEventDelegate, statusSaveChangeEventDelegate);
                }
                while (saveEvent != statusSaveChangeEventDelegate);
            }
            // Mirrors add with Delegate.Remove; removing a handler that was never added leaves the
            // delegate unchanged.
            remove
            {
                IconButtonEvent saveEvent = SaveChange_Event;
                IconButtonEvent statusSaveChangeEventDelegate;

                do
                {
                    statusSaveChangeEventDelegate = saveEvent;
                    IconButtonEvent combinedEventDelegate = (IconButtonEvent)Delegate.Remove(statusSaveChangeEventDelegate, value);
                    saveEvent = System.Threading.Interlocked.CompareExchange(ref SaveChange_Event, combinedEventDelegate, statusSaveChangeEventDelegate);
                }
                while (saveEvent != statusSaveChangeEventDelegate);
            }
        }

        public TabButtonStatus Status
        {
            get
            {
                return eStatus;
            }
            set
            {
                // The brush is rebuilt before the immediate Refresh so the repaint uses the new
                // status colour.
                eStatus = value;
                CreateStatus0_BackBrush();
                this.Refresh();
                // Leaving Unsaved stops the timer but does not reset pulseOn, so a Selected or
                // NotSelected button keeps whichever of the two colours it last showed.
                if (eStatus == TabButtonStatus.Unsaved)
                {
                    this.timer1.Start();
                }
                else
                {
                    this.timer1.Stop();
                }
            }
        }

        public string Title
        {
            get
            {
                return this.Text;
            }

            set
            {
                this.Text = value;
                this.Invalidate();
            }
        }

        public int BorderAngle
        {
            get
            {
                return this.borderAngle;
            }
            set
            {
                this.borderAngle = value;
            }
        }

        public Color Status0_BackColor
        {
            get
            {
                return this.status0_backColor;
            }
            set
            {
                this.status0_backColor = value;
                // The brush is rebuilt only when this colour is the one in use; otherwise the new
                // value is picked up at the next status change.
                if (this.Status == TabButtonStatus.Saved)
                {
                    CreateStatus0_BackBrush();
                    this.Refresh();
                }
            }
        }

        public Color Status1_BackColor
        {
            get
            {
                return this.status1_backColor;
            }
            set
            {
                this.status1_backColor = value;
                if (this.Status == TabButtonStatus.Unsaved)
                {
                    CreateStatus0_BackBrush();
                    this.Refresh();
                }
            }
        }

        public Color Status2_BackColor
        {
            get
            {
                return this.status2_backColor;
            }
            set
            {
                // No repaint here; the new colour shows at the next pulse tick.
                this.status2_backColor = value;
            }
        }

        public bool FlashingOn
        {
            get
            {
                return this.pulseOn;
            }
            set
            {
                // Setting this does not repaint, so the value takes effect at the next paint, and
                // the timer keeps toggling it while the status is Unsaved.
                this.pulseOn = value;
            }
        }

        public int AnimationInterval
        {
            get
            {
                return this.animationInterval;
            }
            set
            {
                this.animationInterval = value;
                // The value is pushed straight into the timer, so a running flash changes speed at
                // once.
                this.timer1.Interval = this.animationInterval;
            }
        }

        public Color Status0_BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;
                this.CreateBorderPen();
                this.Refresh();
            }
        }

        public int OverlayHeight
        {
            get
            {
                return this.overlayHeight;
            }
            set
            {
                // Like DefaultBtnWidth, HighlightAngle and BorderAngle, this setter does not
                // repaint. The button rectangle used for hit-testing changes at once, while the
                // drawing changes only at the next paint.
                this.overlayHeight = value;
            }
        }

        public int DefaultBtnWidth
        {
            get
            {
                return this.defaultBtnWidth;
            }
            set
            {
                this.defaultBtnWidth = value;
            }
        }

        public int HighlightAngle
        {
            get
            {
                return this.highlightAngle;
            }
            set
            {
                this.highlightAngle = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            Rectangle rect = this.ClientRectangle;
            // The rectangle is shrunk by one pixel so the one-pixel border on the right and bottom
            // edges falls inside the client area.
            rect.Width = rect.Width - 1;
            rect.Height = rect.Height - 1;

            // Example: a control 60 pixels high with the default overlayHeight of 20 gives
            // rect.Bottom 59 and bottomY 49. The save button then spans rows 41 to 58, so it
            // overlaps the lower 9 pixels of the body.
            int bottomY = rect.Bottom - this.overlayHeight / 2;
            using (GraphicsPath path = A.RoundedPathHelper.GetRoundedPath(new Rectangle(rect.Left, rect.Top, rect.Width, bottomY - rect.Top), this.borderAngle))
            {
                e.Graphics.FillPath(this.status0_backBrush, path);
                e.Graphics.DrawPath(borderPen, path);
            }

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // In the designer an empty title is replaced with a placeholder; because this assigns
            // Text, the placeholder stays after this paint.
            if (this.DesignMode)
            {
                if (String.IsNullOrEmpty(this.Text))
                {
                    this.Text = "Tab Text";
                }
            }
            if (!String.IsNullOrEmpty(this.Text))
            {
                SizeF textSize = e.Graphics.MeasureString(this.Text, this.Font);
                // The title's box ends 8 pixels above bottomY; in the example above it ends at row
                // 41, just where the save button begins.
                RectangleF txtRect = new RectangleF(rect.Left, bottomY - textSize.Height - 8.0f, rect.Width, textSize.Height);

                Color textColor = this.ForeColor;
                if (this.eStatus == TabButtonStatus.Unsaved)
                {
                    textColor = this.status3_txtColor;
                }
                using (Brush txtBrush = new SolidBrush(textColor))
                {
                    e.Graphics.DrawString(this.Text, this.Font, txtBrush, txtRect, format);
                }
            }
            
            if (this.eStatus != TabButtonStatus.Saved)
            {
                Rectangle saveRect = this.CreateSaveBottonRectangle();
                using (GraphicsPath path = A.RoundedPathHelper.GetRoundedPath(saveRect, this.highlightAngle))
                {
                    Color sc = this.Status1_BackColor;

                    if (this.pulseOn)
                    {
                        sc = this.Status2_BackColor;
                    }

                    // Brightens each channel by 30, capped at 255, and the swapped names of r and
                    // b cancel out in FromArgb. For example, Gold (255, 215, 0) becomes (255, 245,
                    // 30).
                    if (this.insideButton)
                    {
                        int r = Math.Min(255, sc.B + 30);
                        int g = Math.Min(255, sc.G + 30);
                        int b = Math.Min(255, sc.R + 30);
                        sc = Color.FromArgb(b, g, r);
                    }

                    using (Brush scBrush = new SolidBrush(sc))
                    {
                        e.Graphics.FillPath(scBrush, path);
                        e.Graphics.DrawPath(borderPen, path);

                        using (Brush txtBrush = new SolidBrush(this.status3_txtColor))
                        {
                            using (Font font = new Font(FontFamily.GenericSansSerif, 7.5f, FontStyle.Regular))
                            {
                                // The caption comes from the SAVE_CHANGES resource, upper-cased,
                                // in a fixed 7.5-point font whatever the control's Font is.
                                string t = Strings.SAVE_CHANGES.ToString().ToUpper();
                                e.Graphics.DrawString(t, font, txtBrush, saveRect, format);
                            }
                        }
                    }
                }
            }

            format.Dispose();
            // The smoothing mode is put back because the Graphics object belongs to the paint
            // event.
            e.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// Shared by painting and all three mouse handlers, so the clickable area matches the drawn
        /// button. A 200-pixel-wide control with defaults gives left (200 - 120) / 2 = 40, and
        /// after the one-pixel inset, x 41 and width 118. A control narrower than defaultBtnWidth
        /// gives a negative left.
        /// </summary>
        private Rectangle CreateSaveBottonRectangle()
        {
            Rectangle rect = Rectangle.Empty;

            Rectangle buttonRect = this.ClientRectangle;

            int top = buttonRect.Bottom - this.overlayHeight;
            int left = (buttonRect.Width - this.defaultBtnWidth) / 2;

            rect = new Rectangle(left, top, this.defaultBtnWidth, this.overlayHeight);

            rect.Inflate(-1, -1);

            return rect;
        }

        /// <summary>
        /// Unsaved uses status1_backColor, and every other status keeps status0_backColor. The old
        /// brush is disposed first, so repeated status changes do not pile up GDI objects.
        /// </summary>
        private void CreateStatus0_BackBrush()
        {
            if (this.status0_backBrush != null)
            {
                this.status0_backBrush.Dispose();
                this.status0_backBrush = null;
            }

            Color backColor = this.status0_backColor;
            switch (this.eStatus)
            {
                case TabButtonStatus.Saved:
                    backColor = this.status0_backColor;
                    break;
                case TabButtonStatus.Unsaved:
                    backColor = this.status1_backColor;
                    break;
            }

            this.status0_backBrush = new SolidBrush(backColor);
        }

        private void CreateBorderPen()
        {
            if (this.borderPen != null)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }

            this.borderPen = new Pen(this.borderColor, 1.0f);
        }

        private void OnMouse_Down(object sender, MouseEventArgs e)
        {
            // Only a press that starts on the save button arms a click.
            Rectangle saveRect = this.CreateSaveBottonRectangle();
            if (saveRect.Contains(e.X, e.Y))
            {
                this.mouseDown = true;
            }
        }

        private void OnMouse_Move(object sender, MouseEventArgs e)
        {
            Rectangle saveRect = this.CreateSaveBottonRectangle();
            if (saveRect.Contains(e.X, e.Y))
            {
                this.Cursor = Cursors.Hand;
                if (!this.insideButton)
                {
                    this.insideButton = true;
                    // Invalidates only when the hover state flips, not on every move.
                    this.Invalidate();
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
                if (this.insideButton)
                {
                    this.insideButton = false;
                    this.Invalidate();
                }
            }
        }

        private void OnMouse_Up(object sender, MouseEventArgs e)
        {
            if (this.mouseDown)
            {
                Rectangle saveRect = this.CreateSaveBottonRectangle();
                // A click counts only if the press began on the button, the release ends on it and
                // the status is Unsaved; dragging off before release cancels it.
                if (saveRect.Contains(e.X, e.Y) && this.eStatus == TabButtonStatus.Unsaved)
                {
                    if (this.SaveChange_Event != null)
                    {
                        this.SaveChange_Event();
                    }
                }
            }

            // Press and hover are cleared after every release, whether a click fired or not.
            this.insideButton = false;
            this.mouseDown = false;
        }

        private void OnTabButton_Timer(object sender, EventArgs e)
        {
            // Each tick swaps the button colour, so with the 1000 ms interval each colour shows
            // for one second.
            this.pulseOn = !this.pulseOn;
            this.Invalidate();
        }

        /// <summary>
        /// Handles both Leave (focus loss) and MouseLeave, so hover clears when the pointer exits
        /// the control, as well as on move or release.
        /// </summary>
        private void OnTabButton_Leave(object sender, EventArgs e)
        {
            this.insideButton = false;
            this.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The cached brush and pen are not in components, so they are freed here by hand,
                // while timer1 goes with components.
                if (this.status0_backBrush != null)
                {
                    this.status0_backBrush.Dispose();
                }
                if (this.borderPen != null)
                {
                    this.borderPen.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabButton));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.OnTabButton_Timer);
            // 
            // TabButton
            // 
            resources.ApplyResources(this, "$this");
            this.Leave += new System.EventHandler(this.OnTabButton_Leave);
            this.MouseLeave += new System.EventHandler(this.OnTabButton_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouse_Down);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouse_Move);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouse_Up);
            this.ResumeLayout(false);
        }
    }
}
