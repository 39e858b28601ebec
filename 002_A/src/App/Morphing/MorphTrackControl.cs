/*
 * A custom-drawn horizontal slider whose value runs from Minimum to Maximum. A background bar, a
 * darkening overlay right of the thumb and a thumb (image or plain rectangle) are painted from the
 * current value. Mouse presses and drags map the x position to a value and raise ValueChanged on
 * each change; releasing the mouse raises SeekRequested once if that press changed the value.
 * While a drag is in progress the public Value setter ignores writes, so an owner that keeps
 * updating Value from a timer cannot move the thumb under the user. Arrow keys step the value by
 * one and raise only ValueChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace App.Morphing
{
    public delegate void ValueChangedHandler(object sender, int value);
    public delegate void SeekRequestedHandler(object sender, int value);

    public class MorphTrackControl : Control
    {
        Image m_imageBack;
        Image m_imageProgress;
        Image m_imageThumb;
        Image m_imageThumbHighlight;

        /// <summary>
        /// True from mouse down to mouse up; while set, the Value setter ignores writes.
        /// </summary>
        bool m_bDragging;

        int m_iValue;
        int m_iMin;
        int m_iMax;

        /// <summary>
        /// Half the thumb's width in pixels; it insets the track on both sides so the thumb's
        /// centre stays inside the control. Defaults to 5 until ThumbImage is set.
        /// </summary>
        int m_iThumbHalfWidth;
        bool m_bMouseOver;
        /// <summary>
        /// Set when a mouse press or drag changes the value; cleared on mouse up after
        /// SeekRequested.
        /// </summary>
        bool m_bValueChanged;

        public event ValueChangedHandler ValueChanged;

        /// <summary>
        /// Raised on mouse up with the final value, only when the value changed during that press.
        /// </summary>
        public event SeekRequestedHandler SeekRequested;

        public int Maximum
        {
            get
            {
                return this.m_iMax;
            }
            set
            {
                this.m_iMax = value;
            }
        }

        public int Minimum
        {
            get
            {
                return this.m_iMin;
            }
            set
            {
                this.m_iMin = value;
            }
        }

        public Image BackImage
        {
            get
            {
                return this.m_imageBack;
            }
            set
            {
                this.m_imageBack = value;
            }
        }

        public Image ProgressImage
        {
            get
            {
                return this.m_imageProgress;
            }
            set
            {
                this.m_imageProgress = value;
            }
        }

        public Image ThumbImage
        {
            get
            {
                return this.m_imageThumb;
            }
            set
            {
                this.m_imageThumb = value;
                // Assigning null keeps the previous half width.
                if (this.m_imageThumb != null)
                {
                    this.m_iThumbHalfWidth = this.m_imageThumb.Width / 2;
                }
            }
        }

        public Image ThumbHighlightImage
        {
            get
            {
                return this.m_imageThumbHighlight;
            }
            set
            {
                this.m_imageThumbHighlight = value;
            }
        }

        public int Value
        {
            get
            {
                return this.m_iValue;
            }
            set
            {
                // Writes made during a drag are dropped, not queued; other writes are clamped into
                // Minimum..Maximum, e.g. 120 with 0..100 becomes 100.
                if (!this.m_bDragging)
                {
                    this.m_iValue = value;
                    if (this.m_iValue < this.m_iMin)
                    {
                        this.m_iValue = this.m_iMin;
                    }
                    if (this.m_iValue > this.m_iMax)
                    {
                        this.m_iValue = this.m_iMax;
                    }
                    this.Invalidate();
                }
            }
        }

        private System.ComponentModel.IContainer components;
        public MorphTrackControl()
        {
            this.InitializeComponent();

            // Double buffering with user painting lets DrawControl draw everything in one pass,
            // ResizeRedraw repaints on every size change because all geometry depends on
            // ClientRectangle, and Selectable lets the control take focus for arrow keys.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;

            m_iMin = 0;
            m_iMax = 100;
            m_iValue = 0;
            m_imageBack = null;
            m_imageProgress = null;
            m_imageThumb = null;
            m_imageThumbHighlight = null;
            m_iThumbHalfWidth = 5;
            m_bDragging = false;
            m_bMouseOver = false;
            m_bValueChanged = false;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            this.DrawControl(pe.Graphics);
            base.OnPaint(pe);
        }

        private void DrawControl(Graphics graphics)
        {
            // Vertical centre of the control; the bar and the thumb are centred on it.
            int height = this.ClientRectangle.Height / 2;
            int num = 0;
            int num2 = 0;
            if (this.m_imageBack == null)
            {
                // Without a back image the track is a 5-pixel gray strip, inset by the thumb half
                // width at each end.
                Rectangle rect = new Rectangle(this.m_iThumbHalfWidth, height - 2, this.ClientRectangle.Width - this.m_iThumbHalfWidth * 2, 5);
                num = rect.Top;
                num2 = rect.Height;
                graphics.FillRectangle(Brushes.Gray, rect);
                graphics.DrawRectangle(Pens.Black, rect);
            }
            else
            {
                num = height - this.m_imageBack.Height / 2;
                num2 = this.m_imageBack.Height;
                graphics.DrawImage(this.m_imageBack, 0, num, this.ClientRectangle.Width, num2);
            }
            // Fraction of the range covered by the value, e.g. value 50 in 0..100 gives 0.5. On a
            // 200-pixel-wide control with half width 5, num4 = 190 * 0.5 + 5 = 100, the thumb
            // centre.
            float num3 = (this.m_iValue - this.m_iMin) / (float)(this.m_iMax - this.m_iMin);
            int num4 = (int)((this.ClientRectangle.Width - this.m_iThumbHalfWidth * 2) * num3) + this.m_iThumbHalfWidth;
            Brush brush = new SolidBrush(Color.FromArgb(180, Color.Black));
            // Darkens the part of the bar right of the thumb with black at alpha 180, leaving the
            // left part undimmed.
            graphics.FillRectangle(brush, new Rectangle(num4, num, this.ClientRectangle.Width - num4, num2));
            brush.Dispose();
            if (this.m_imageThumb == null)
            {
                // Fallback thumb: a blue rectangle two pixels narrower than twice the half width
                // and four pixels shorter than the control, then centred on num4 and the middle
                // line.
                Rectangle rect2 = new Rectangle(0, 0, this.m_iThumbHalfWidth * 2 - 2, this.ClientRectangle.Height - 4);
                rect2.Offset(num4 - rect2.Width / 2, height - rect2.Height / 2);
                graphics.FillRectangle(Brushes.Blue, rect2);
                graphics.DrawRectangle(Pens.Black, rect2);
            }
            else
            {
                Image image = this.m_imageThumb;
                // The highlight image is used only while the mouse is over the control and one has
                // been set.
                if (this.m_bMouseOver && this.m_imageThumbHighlight != null)
                {
                    image = this.m_imageThumbHighlight;
                }
                // The thumb image's height is capped at the client height, while its width is
                // kept.
                int num5 = image.Height;
                if (num5 > this.ClientRectangle.Height)
                {
                    num5 = this.ClientRectangle.Height;
                }
                graphics.DrawImage(image, num4 - image.Width / 2, height - num5 / 2, image.Width, num5);
            }
        }

        /// <summary>
        /// Inverse of the drawing mapping: x = 100 on a 200-pixel control with half width 5 gives
        /// 95 / 190 = 0.5, hence value 50 in 0..100. The fraction is clamped to 0..1, so presses
        /// beyond either end give Minimum or Maximum.
        /// </summary>
        private void SetValueFromPosition(int x, int y)
        {
            int num = this.ClientRectangle.Width - this.m_iThumbHalfWidth * 2;
            int num2 = x - this.m_iThumbHalfWidth;
            float num3 = num2 / (float)num;
            if (num3 > 1f)
            {
                num3 = 1f;
            }
            else
            {
                if (num3 < 0f)
                {
                    num3 = 0f;
                }
            }
            int num4 = (int)((this.m_iMax - this.m_iMin) * num3) + this.m_iMin;
            // An unchanged value returns early, so ValueChanged fires and m_bValueChanged is set
            // only on real changes.
            if (num4 == this.m_iValue)
            {
                return;
            }
            this.m_iValue = num4;
            this.m_bValueChanged = true;
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, this.m_iValue);
            }
            this.Invalidate();
            return;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool flag = false;
            // Arrow keys are handled only for the two message codes tested here; other messages go
            // to the base class.
            if (msg.Msg == 260 || msg.Msg == 256)
            {
                switch (keyData)
                {
                    case Keys.Up:
                    case Keys.Right:
                        this.Increment();
                        flag = true;
                        break;
                    case Keys.Left:
                    case Keys.Down:
                        this.Decrement();
                        flag = true;
                        break;
                }
            }
            // Any key data carrying the Alt or Control bits, or the Tab key, sends focus to the parent.
            if ((keyData & Keys.Alt) != Keys.None || (keyData & Keys.Control) != Keys.None || (keyData & Keys.KeyCode) == Keys.Tab)
            {
                this.Parent.Focus();
            }
            // Handled arrow keys return true so they are not processed further.
            if (flag)
            {
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Steps down by one and raises ValueChanged; it leaves m_bValueChanged alone, so no
        /// SeekRequested follows.
        /// </summary>
        private void Decrement()
        {
            if (this.m_iValue <= this.m_iMin)
            {
                return;
            }
            this.m_iValue--;
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, this.m_iValue);
            }
            this.Invalidate();
        }

        private void Increment()
        {
            if (this.m_iValue >= this.m_iMax)
            {
                return;
            }
            this.m_iValue++;
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, this.m_iValue);
            }
            this.Invalidate();
        }

        private void MorphTrackControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Taking focus lets arrow keys reach ProcessCmdKey. The value is set before
            // m_bDragging, and SetValueFromPosition writes the field directly, so the Value
            // setter's dragging check does not apply here.
            this.Focus();
            this.SetValueFromPosition(e.X, e.Y);
            this.m_bDragging = true;
        }

        private void MorphTrackControl_MouseEnter(object sender, System.EventArgs e)
        {
            // Hovering switches the thumb to the highlight image on the next repaint.
            this.m_bMouseOver = true;
            this.Invalidate();
        }

        private void MorphTrackControl_MouseLeave(object sender, System.EventArgs e)
        {
            this.m_bMouseOver = false;
            this.Invalidate();
        }

        private void MorphTrackControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only left-button movement after a press on this control updates the value.
            if (this.m_bDragging && e.Button == MouseButtons.Left)
            {
                this.SetValueFromPosition(e.X, e.Y);
            }
        }

        private void MorphTrackControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A press that changed nothing raises no seek, but dragging ends either way.
            if (this.m_bValueChanged)
            {
                if (this.SeekRequested != null)
                {
                    this.SeekRequested(this, this.m_iValue);
                }
                this.m_bValueChanged = false;
            }
            this.m_bDragging = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.MouseLeave += new System.EventHandler(this.MorphTrackControl_MouseLeave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MorphTrackControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MorphTrackControl_MouseMove);
            this.MouseEnter += new System.EventHandler(this.MorphTrackControl_MouseEnter);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MorphTrackControl_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
