/*
 * A NumericUpDown that hides its spin buttons and paints a one-pixel solid border around its
 * client area in a settable color, dark gray by default. Setting MY stores the color and
 * invalidates the control, so OnPaint redraws the border in the new color.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
	public class BorderedNumberBox : NumericUpDown
	{
		// Members
		private System.ComponentModel.IContainer components = null;
		private Color m_borderColor;

		// Constructor
		public BorderedNumberBox() : base()
		{
			m_borderColor=Color.DarkGray;
			InitializeComponent();
			// In a NumericUpDown, Controls[0] is the up/down button pair, so hiding it leaves only
			// the text entry visible.
			this.Controls[0].Visible=false;
		}

		// MY
		[Category("My Properties"),
         Description("MyToolWindowControl properties")]
		public Color MY
		{
			set
			{
				m_borderColor=value;
				this.Invalidate();
			}
			get
			{
				return m_borderColor;
			}
		}

		// OnPaint
		protected override void OnPaint(PaintEventArgs pe)
		{
			pe.Graphics.Clear(BackColor);
			base.OnPaint(pe);
			var rc = ClientRectangle;
			ControlPaint.DrawBorder(pe.Graphics, rc, 
				m_borderColor, 1, ButtonBorderStyle.Solid, 
				m_borderColor, 1, ButtonBorderStyle.Solid,
				m_borderColor, 1, ButtonBorderStyle.Solid,
				m_borderColor, 1, ButtonBorderStyle.Solid);
		}

		// Dispose
		protected override void Dispose(bool disposing)
		{
			if(disposing)
				if(components != null) components.Dispose();
			base.Dispose(disposing);
		}

		// InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
