/*
 * Draws a pill-shaped on/off switch as a Windows Forms control, with an optional bold caption
 * above it and an ON or OFF word to its right. All drawing happens in OnPaint, which reads
 * Checked, the colors, Offset, Padding, Text and focus state on each repaint. The handlers wired
 * in InitializeComponent only request a repaint on click, enter and leave. Clicking does not flip
 * Checked here; only the Checked setter changes the state and repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A
{
    public class ToggleSwitch : Control
    {
        /// <summary>
        /// Locals
        /// </summary>
        private bool isChecked;

        private Color fillColor;
        private Color borderColor;
        private Color knobColor;
        private int offset;


        private IContainer components;

        /// <summary>
        /// Fixed track size in pixels; the height also serves as the diameter of each rounded end.
        /// </summary>
        private int switchWidth = 44;
        private int switchHeight = 18;

        private int borderWidth = 1;
        /// <summary>
        /// Difference between track height and knob diameter: the knob is 18 - 6 = 12 pixels
        /// across.
        /// </summary>
        private int knobInset = 6;

        /// <summary>
        /// Constructor
        /// </summary>
        public ToggleSwitch()
        {
            InitializeComponent();

            // Double buffering avoids flicker, and ResizeRedraw repaints on resize because the
            // layout depends on ClientRectangle.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Set through the properties so the Checked setter's Invalidate runs; Offset moves the
            // track 10 pixels right of the left padding.
            Checked = false;
            FillColor = Color.DarkBlue;
            BorderColor = Color.DarkGray;
            KnobColor = Color.White;
            Offset = 10;
        }

        [Description("Acts like regular checkbox")]
        [Category("Appearance")]
        [Browsable(true)]
        public bool Checked
        {
            get { return isChecked; }
            // Invalidate so the knob and the ON/OFF word redraw; the color and Offset setters do
            // not request a repaint.
            set { isChecked = value; Invalidate(); }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [Description("Color of fill")]
        public Color FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        [Description("Color of border")]
        [Browsable(true)]
        [Category("Appearance")]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// Color of knob
        /// </summary>
        [Browsable(true)]
        [Description("Color of knob")]
        [Category("Appearance")]
        public Color KnobColor
        {
            get { return knobColor; }
            set { knobColor = value; }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [Description("Offset of control")]
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// Overridden method
        /// </summary>
        /// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
        {
            // Calculate correct position and dimension based on properties
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle r = ClientRectangle;

            using (Font f = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold))
            using (Brush fore = new SolidBrush(ForeColor))
            {
                // Caption height plus a 5 pixel gap; it stays 0 when Text is empty, so the track
                // starts at the top padding.
                float TextHeight = 0;
                if (!string.IsNullOrEmpty(Text))
                {
                    TextHeight = pe.Graphics.MeasureString(Text, f).Height + 5;

                    pe.Graphics.DrawString(Text, f, fore, r.Left + Padding.Left, r.Top + Padding.Top);
                }

                // Example with zero padding, Offset 10 and no caption: x = 10, right = 54, top =
                // 0, bottom = 18, so arc1 spans 10..28 and arc2 spans 36..54.
                float x = (r.Left + Padding.Left) + Offset;
                float right = x + switchWidth;
                float top = (r.Top + Padding.Top) + TextHeight;
                float bottom = top + switchHeight;
                float lefttop = switchHeight;
                RectangleF arc1 = new RectangleF(x, top, lefttop, switchHeight);
                RectangleF arc2 = new RectangleF(right - lefttop, top, lefttop, switchHeight);
                GraphicsPath rr = new GraphicsPath();
                rr.StartFigure();
                // Left half-circle from the bottom point (90 degrees) to the top, then the top
                // edge, the right half-circle from 270 degrees, and the bottom edge back, closing
                // a pill outline.
                rr.AddArc(arc1, 90, 180);
                rr.AddLine(x + lefttop, top, right - lefttop, top);
                rr.AddArc(arc2, 270, 180);
                rr.AddLine(right - lefttop, bottom, x + lefttop, bottom);
                rr.CloseFigure();
                // The unchecked track is always dim gray; FillColor is used only when checked.
                Color pressedColor = Color.DimGray;
                if (Checked)
                    pressedColor = FillColor;
                using (Brush b = new SolidBrush(pressedColor))
                    pe.Graphics.FillPath(b, rr);
                Color bc = BorderColor;
                // When focused, each channel is raised by 10% and capped at 255, so DarkGray's 169
                // becomes 185; the green and blue locals are read and passed crosswise, which
                // cancels out.
                if (Focused)
                {
                    int red = bc.R;
                    int green = bc.B;
                    int blue = bc.G;
                    red = (int)Math.Min(255, red * 1.1);
                    green = (int)Math.Min(255, green * 1.1);
                    blue = (int)Math.Min(255, blue * 1.1);
                    bc = Color.FromArgb(red, blue, green);
                }
                using (Pen p = new Pen(bc))
                {
                    // Focus also doubles the outline width from 1 to 2 pixels.
                    if (Focused)
                    {
                        p.Width = borderWidth * 2.0f;
                    }
                    else
                    {
                        p.Width = borderWidth;
                    }
                    pe.Graphics.DrawPath(p, rr);
                }
                rr.Dispose();

                // The knob centre sits in the left end (19 in the example) when unchecked and the
                // right end (45) when checked; the unchecked knob uses a fixed dark gray instead
                // of KnobColor.
                float knobc = x + lefttop / 2;
                Color knobClr = Color.FromArgb(60, 60, 60);
                if (Checked)
                {
                    knobc = right - lefttop / 2;
                    knobClr = KnobColor;
                }
                float knobv = (bottom + top) / 2;
                // Radius (18 - 6) / 2 = 6, giving a 12 pixel circle centred vertically on the
                // track, at 9 in the example.
                float knobblurr = (lefttop - knobInset) / 2;
                RectangleF knob = new RectangleF(knobc - knobblurr, knobv - knobblurr, knobblurr * 2, knobblurr * 2);
                using (Brush b = new SolidBrush(knobClr))
                    pe.Graphics.FillEllipse(b, knob);

                using (Brush cr = new SolidBrush(BorderColor))
                {
                    // The label box starts 5 pixels right of the track and shares its top and
                    // height, so vertical centring aligns the word with the knob; it is drawn in
                    // BorderColor, not ForeColor.
                    RectangleF Rst = new RectangleF(arc2.Right + 5, arc2.Top, ClientRectangle.Right - arc2.Right, arc2.Height);
                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;

                    string myOnOffString = MorphVOXPro.MyResources.OFF;
                    if (Checked)
                        myOnOffString = MorphVOXPro.MyResources.ON;

                    pe.Graphics.DrawString(myOnOffString, this.Font, cr, Rst, sf);
                    sf.Dispose();
                }
            }

            base.OnPaint(pe);
        }

        /// <summary>
        /// Repaint after a click; Enter and Leave repaint so the brighter, wider focus border
        /// appears and disappears.
        /// </summary>
        private void OnClickInvalidate(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void OnEnterInvalidate(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void OnLeaveInvalidate(object sender, EventArgs e)
        {
            Invalidate();
        }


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

        /// <summary>
        /// Wires the three repaint handlers between SuspendLayout and ResumeLayout(false), which
        /// skips forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // ToggleSwitch
            // 
            this.SuspendLayout();
            this.Click += new System.EventHandler(this.OnClickInvalidate);
            this.Enter += new System.EventHandler(this.OnEnterInvalidate);
            this.Leave += new System.EventHandler(this.OnLeaveInvalidate);
            this.ResumeLayout(false);
        }
    }
}
