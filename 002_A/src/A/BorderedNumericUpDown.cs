/*
 * A NumericUpDown that hides its first child control and paints a one-pixel solid border, dark
 * gray by default, around its client rectangle. Setting UN stores the color and invalidates the
 * control, so the next OnPaint draws the border in that color.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace A
{
    public class BorderedNumericUpDown : System.Windows.Forms.NumericUpDown
    {
        private Color _borderColor;
        private IContainer components;

        public BorderedNumericUpDown()
        {
            _borderColor = Color.DarkGray;
            InitializeComponent();
            Controls[0].Visible = false;
        }

        [Category("My Properties"),
        Description("MyToolWindowControl properties")]
        public Color UN
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                // Invalidate queues a repaint, so the border switches color without waiting for
                // another redraw cause.
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Filling with BackColor first clears the previous frame before the base paint and the
            // border are drawn on top.
            pe.Graphics.Clear(this.BackColor);
            base.OnPaint(pe);

            // Set up rectangle for drawing the border

            Rectangle r = this.ClientRectangle;

            // Draw the border around the control

            ControlPaint.DrawBorder(pe.Graphics, r,

                _borderColor, 1, ButtonBorderStyle.Solid,
                _borderColor, 1, ButtonBorderStyle.Solid,
                _borderColor, 1, ButtonBorderStyle.Solid,
                _borderColor, 1, ButtonBorderStyle.Solid);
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
            this.components = new System.ComponentModel.Container();
        }
    }
}
