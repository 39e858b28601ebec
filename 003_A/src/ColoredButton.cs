/*
 * Draws a standard button with a filled, black-outlined rectangle inset inside it, in a color the
 * caller can change at any time. The FillColor setter rebuilds the single cached brush that
 * OnPaint uses, and Dispose releases it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
	public class ColoredButton : System.Windows.Forms.Button
	{
		private Color fillColor;
		private Brush fillBrush;
		//! Required designer variable.
		private System.ComponentModel.IContainer components;

		//! This class provides a colored button, a button with a colored inner area.
		public ColoredButton ()
		{
			InitializeComponent ();
			FillColor = Color.Yellow;
		}

		public Color FillColor {
			get { return fillColor; }
			set {
				fillColor = value;
				// The old brush is disposed before it is replaced, and Refresh repaints at once
				// with the new color.
				if (fillBrush != null) fillBrush.Dispose ();
				fillBrush = new SolidBrush (fillColor);
				Refresh ();
			}
		}

		//! Paint the button
		protected override void OnPaint (PaintEventArgs pe)
		{
			base.OnPaint (pe);
			Rectangle r = ClientRectangle;
			// This leaves a 5-pixel margin, and the extra 1-pixel shrink keeps the outline inside
			// it: a 75×23 client area gives a 64×12 rectangle at (5,5).
			r.Inflate (-5, -5);
			r.Width = r.Width -1;
			r.Height = r.Height - 1;
			if (fillBrush == null)
				fillBrush = new SolidBrush (Color.Yellow);
			pe.Graphics.FillRectangle (fillBrush, r);
			pe.Graphics.DrawRectangle (Pens.Black, r);
		}

		protected override void Dispose (bool disposing)
		{
			if (fillBrush != null) {
				fillBrush.Dispose ();
				fillBrush = null;
			}

			if (disposing && components != null)
				components.Dispose ();
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			components = new System.ComponentModel.Container ();
		}
	}
}
