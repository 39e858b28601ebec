/*
 * Draws a button by hand, with a rounded antialiased border, an optional image and centered text,
 * and can act as a toggle. InitializeComponent wires the mouse, focus, click and enabled events to
 * handlers. Those handlers set the hover, pressed and focus flags and call Invalidate, so OnPaint
 * picks its colors from the flags on the next paint. In checkbox mode a click flips Checked.
 * PrimaryImage and SecondaryImage are kept apart from Image and are copied into it by
 * ShowPrimaryImage or ShowSecondaryImage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A
{
	public class FlatButton : Button
	{
		private bool checkBoxMode;

		private bool isChecked;

		private bool isHovered;

		private bool isPressed;

		private bool isFocused;

		private Image primaryImage;

		private Image secondaryImage;

		private IContainer components = null;

		private Color borderColor = Color.FromArgb(80, 80, 80);

		private Color highlightColor = Color.FromArgb(50, 75, 100);

		/// <summary>
		/// Pen width in pixels for the outer border only; the dotted focus outline uses a default
		/// one-pixel pen.
		/// </summary>
		private int borderThickness = 2;

		/// <summary>
		/// Corner size passed to RoundedPathHelper.GetRoundedPath; the focus outline uses one less.
		/// </summary>
		private int borderRoundSize = 3;

		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				borderColor = value;
			}
		}

		public Color HighlightColor
		{
			get
			{
				return highlightColor;
			}
			set
			{
				highlightColor = value;
			}
		}

		public int BorderThickness
		{
			get
			{
				return borderThickness;
			}
			set
			{
				borderThickness = value;
			}
		}

		public int BorderRoundSize
		{
			get
			{
				return borderRoundSize;
			}
			set
			{
				borderRoundSize = value;
			}
		}

		public bool CheckBoxMode
		{
			get
			{
				return checkBoxMode;
			}
			set
			{
				checkBoxMode = value;
			}
		}

		public bool Checked
		{
			get
			{
				return isChecked;
			}
			set
			{
				// Ignored unless CheckBoxMode is on, and assigning the current value raises no
				// event, so handlers see only real changes.
				if (CheckBoxMode && value != isChecked)
				{
					isChecked = value;
					if (CheckedChanged != null)
					{
						CheckedChanged(this, new EventArgs());
					}
				}
			}
		}

		public Image PrimaryImage
		{
			get
			{
				return primaryImage;
			}
			set
			{
				primaryImage = value;
			}
		}

		public Image SecondaryImage
		{
			get
			{
				return secondaryImage;
			}
			set
			{
				secondaryImage = value;
			}
		}

		public event EventHandler CheckedChanged;

		public FlatButton()
		{
			InitializeComponent();
			// OnPaint never calls the base painting, so the whole face comes from the override
			// below.
			FlatStyle = FlatStyle.Flat;
			ForeColor = Color.Silver;
			base.Height = 26;
			base.Width = 80;
		}

		public void ShowPrimaryImage()
		{
			// A null PrimaryImage leaves the current Image in place rather than clearing it.
			if (PrimaryImage != null)
			{
				base.Image = PrimaryImage;
				Invalidate(invalidateChildren: true);
			}
		}

		public void ShowSecondaryImage()
		{
			if (SecondaryImage != null)
			{
				base.Image = SecondaryImage;
				Invalidate(invalidateChildren: true);
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics graphics = pe.Graphics;
			Rectangle clientRectangle = ClientRectangle;
			// Keeps the border path one pixel inside the control edges.
			clientRectangle.Inflate(-1, -1);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.Clear(Color.Transparent);
			GraphicsPath graphicsPath = RoundedPathHelper.GetRoundedPath(clientRectangle, BorderRoundSize);
			Color color = base.BackColor;
			// Pressing without hover, as after dragging the pointer off while holding the button,
			// keeps BackColor.
			if (isHovered)
			{
				color = HighlightColor;
				if (isPressed)
				{
					// Pressed while hovered brightens the highlight by 20%, clamped at 255: a
					// channel of 100 becomes 120, and 220 becomes 255.
					float factor = 1.2f;
					int red0 = (int)Math.Min(255f, color.R * factor);
					int green0 = (int)Math.Min(255f, color.G * factor);
					int blue0 = (int)Math.Min(255f, color.B * factor);
					color = Color.FromArgb(red0, green0, blue0);
				}
			}
			using (Brush brush = new SolidBrush(color))
			{
				graphics.FillPath(brush, graphicsPath);
			}
			Color color2 = BorderColor;
			if (isHovered)
			{
				// The border lightens by 30 per channel on hover and by another 20 when also
				// pressed: the default 80 goes to 110, then 130.
				int red = Math.Min(255, BorderColor.R + 30);
				int green = Math.Min(255, BorderColor.G + 30);
				int blue = Math.Min(255, BorderColor.B + 30);
				color2 = Color.FromArgb(red, green, blue);
				if (isPressed)
				{
					red = Math.Min(255, color2.R + 20);
					green = Math.Min(255, color2.G + 20);
					blue = Math.Min(255, color2.B + 20);
					color2 = Color.FromArgb(red, green, blue);
				}
			}
			// A disabled button gets DimGray, overriding both hover steps.
			if (!base.Enabled)
			{
				color2 = Color.DimGray;
			}
			using (Pen pen = new Pen(color2))
			{
				pen.Width = BorderThickness;
				graphics.DrawPath(pen, graphicsPath);
			}
			graphicsPath.Dispose();
			if (isFocused)
			{
				// The focus outline sits 2 pixels inside the border path.
				Rectangle rect = clientRectangle;
				rect.Inflate(-2, -2);
				GraphicsPath graphicsPath2 = RoundedPathHelper.GetRoundedPath(rect, BorderRoundSize - 1);
				using (Pen pen = new Pen(Color.FromArgb(120, 120, 255)))
				{
					pen.DashStyle = DashStyle.Dot;
					graphics.DrawPath(pen, graphicsPath2);
				}
				graphicsPath2.Dispose();
			}
			int imageSpace = 0;
			if (base.Image != null)
			{
				int padding = 5;
				// Keeps the image's aspect ratio while capping its height at the client height: a
				// 64×32 image in the default 24-high area draws 48×24.
				float aspectRatio = Image.Width / (float)base.Image.Height;
				int imageHeight = Math.Min(clientRectangle.Height, base.Image.Height);
				int imageWidth = (int)(imageHeight * aspectRatio);
				// Reserves the image width plus padding so the text layout below can avoid it.
				imageSpace = imageWidth + padding;
				// Centers the image vertically in the inset rectangle, plus one pixel: a 16-high
				// image in 24 gets (24 - 16) / 2 + 1 = 5.
				int imageTop = (clientRectangle.Height - imageHeight) / 2 + 1;
				// Only MiddleLeft and MiddleRight are honored; every other alignment centers the
				// image horizontally.
				if (base.ImageAlign == ContentAlignment.MiddleLeft)
				{
					Rectangle destRect = new Rectangle(padding, imageTop, imageWidth, imageHeight);
					graphics.DrawImage(base.Image, destRect);
				}
				else if (base.ImageAlign == ContentAlignment.MiddleRight)
				{
					Rectangle destRect2 = new Rectangle(clientRectangle.Width - imageWidth - padding, imageTop, imageWidth, imageHeight);
					graphics.DrawImage(base.Image, destRect2);
				}
				else
				{
					Rectangle destRect3 = new Rectangle((clientRectangle.Width - imageWidth) / 2 + 1, imageTop, imageWidth, imageHeight);
					graphics.DrawImage(base.Image, destRect3);
				}
			}
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			Rectangle layoutRectangle = clientRectangle;
			if (imageSpace != 0)
			{
				if (base.ImageAlign == ContentAlignment.MiddleLeft)
				{
					// For a left image the text starts after it. For right and centered images the
					// text starts at 0 and loses imageSpace on the right.
					layoutRectangle = new Rectangle(imageSpace, clientRectangle.Top, clientRectangle.Width - imageSpace, clientRectangle.Height);
				}
				else if (base.ImageAlign == ContentAlignment.MiddleRight)
				{
					layoutRectangle = new Rectangle(0, clientRectangle.Top, clientRectangle.Width - imageSpace, clientRectangle.Height);
				}
				else
				{
					layoutRectangle = new Rectangle(0, clientRectangle.Top, clientRectangle.Width - imageSpace, clientRectangle.Height);
				}
			}
			else
			{
				// With no image, the text rectangle grows 3 pixels downward, which moves centered
				// text down about 1.5 pixels.
				layoutRectangle.Height += 3;
			}
			Color color3 = ForeColor;
			if (isHovered)
			{
				// Hover lightens the text by 50 per channel: Silver at 192 becomes 242.
				int red2 = Math.Min(255, ForeColor.R + 50);
				int green2 = Math.Min(255, ForeColor.G + 50);
				int blue2 = Math.Min(255, ForeColor.B + 50);
				color3 = Color.FromArgb(red2, green2, blue2);
			}
			if (!base.Enabled)
			{
				color3 = Color.DimGray;
			}
			using (Brush brush = new SolidBrush(color3))
			{
				graphics.DrawString(Text, base.Font, brush, layoutRectangle, stringFormat);
			}
			stringFormat.Dispose();
		}

		private void HandleMouseEnter(object sender, EventArgs e)
		{
			isHovered = true;
			Invalidate();
		}

		private void HandleMouseLeave(object sender, EventArgs e)
		{
			isHovered = false;
			Invalidate();
		}

		/// <summary>
		/// Set by any mouse button and cleared on mouse up even if the pointer has left, so the
		/// pressed look returns when the pointer re-enters.
		/// </summary>
		private void HandleMouseDown(object sender, MouseEventArgs e)
		{
			isPressed = true;
			Invalidate();
		}

		private void HandleMouseUp(object sender, MouseEventArgs e)
		{
			isPressed = false;
			Invalidate();
		}

		private void HandleClick(object sender, EventArgs e)
		{
			if (CheckBoxMode)
			{
				// Goes through the setter, so CheckedChanged fires on each toggle.
				this.Checked = !this.Checked;
			}
		}

		private void HandleEnter(object sender, EventArgs e)
		{
			isFocused = true;
			Invalidate();
		}

		private void HandleLeave(object sender, EventArgs e)
		{
			isFocused = false;
			Invalidate();
		}

		private void HandleEnabledChanged(object sender, EventArgs e)
		{
			Invalidate(invalidateChildren: true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs from the constructor; calling it again would attach every handler a second time.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			base.EnabledChanged += HandleEnabledChanged;
			base.Click += HandleClick;
			base.Enter += HandleEnter;
			base.Leave += HandleLeave;
			base.MouseDown += HandleMouseDown;
			base.MouseEnter += HandleMouseEnter;
			base.MouseLeave += HandleMouseLeave;
			base.MouseUp += HandleMouseUp;
			ResumeLayout(performLayout: false);
		}
	}
}
