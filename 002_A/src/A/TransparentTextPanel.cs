/*
 * Draws a single line of text with a soft drop shadow on a panel whose background may be
 * transparent. The Text property stores the string and repaints, and OnPaint draws a faint black
 * copy offset by one pixel before the text itself in ForeColor.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace A
{
    /// <summary>
    /// A transparent text panel.
    /// </summary>
    public class TransparentTextPanel : Panel
    {
        #region Declarations

        /// <summary>
        /// Starts as an empty string, so a new panel paints no text.
        /// </summary>
        private string _text;
        private System.ComponentModel.IContainer components = null; // Required designer variable.

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TransparentTextPanel()
        {
            _text = string.Empty;

            components = new System.ComponentModel.Container(); 

            //
            // Necessary for flicker free rendering.
            //
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Lets BackColor carry an alpha value, so what lies behind the panel can show through.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the text for the label.
        /// </summary>
        public string Text
        {
            // This property hides Control.Text rather than overriding it, so code holding the
            // panel as a Control reads and writes the base property, not this field.
            get { return _text; }
            set
            {
                _text = value;
                Refresh();
            }
        }
        #endregion

        #region Overrides

        protected override void OnPaint(PaintEventArgs pe)
        {
            //
            // Let the base draw it's stuff.
            //
            base.OnPaint(pe);

            // The hint applies to this paint only and is set back to SystemDefault at the end.
            pe.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            // Text is left-aligned and centered vertically within the client area.
            sf.LineAlignment = StringAlignment.Center;

            RectangleF r = this.ClientRectangle;
            RectangleF rect2 = r;
            // The shadow is shifted one pixel right and down and drawn in black at alpha 100, so
            // it shows as a faint offset under the main text.
            rect2.Offset(1, 1);
            using (Brush b = new SolidBrush(Color.FromArgb(100, 0, 0, 0)))
            {
                //
                // Draw the shadow of the text.
                //
                pe.Graphics.DrawString(_text, this.Font, b, rect2, sf);

                //
                // Draw the panels text.
                //
                using (Brush b2 = new SolidBrush(this.ForeColor))
                {
                    // Drawn after the shadow so the text in ForeColor sits on top of it.
                    pe.Graphics.DrawString(_text, this.Font, b2, r, sf);
                }
            }

            sf.Dispose();

            pe.Graphics.TextRenderingHint = TextRenderingHint.SystemDefault;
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
        #endregion        
    }
}
