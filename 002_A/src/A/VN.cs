/*
 * Draws and drives a scrollable, owner-painted tree list inside a Panel. A recursive layout pass
 * gives each visible item a vertical strip and fitted display text, OnPaint draws those strips
 * shifted up by scrollBar.Value, and the mouse and keyboard handlers hit-test the same strips to
 * select, expand, collapse or activate items. RecalculateLayout must run after items change,
 * because painting and hit testing read item.Bounds and DisplayText as last computed. The
 * selection lives both in selectedItem and in each item's IsSelected flag, and every selection
 * change updates both. Events pass activation, clone and icon clicks, space presses and focus gain
 * to the host, and drag operations go to a parent of type MC.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace A
{
	public class VN : System.Windows.Forms.Panel
	{
		// Raised when an item without children is activated.
		public event LN ItemActivate;

		// Raised when the clone button of an item is clicked.
		public event WN ItemCloneClick;

		// Raised when the icon of an item is clicked.
		public event CN ItemIconClick;

		// Raised when the space key is pressed.
		public event RN SpaceKeyDown;

		/// <summary>
		/// Raised with this control when it is entered, and also on demand through
		/// RaiseGainFocusEx.
		/// </summary>
		public event TN GainFocusEx;

		// Font to use for normal items.
		Font normalFont;
		// Font to use for group items.
		Font groupFont;
		// Font to use for highlighted special items.
		Font underlineFont;

		// Color of the item text.
		Color textColor;
		/// <summary>
		/// Brush for ordinary item text; TextColor rebuilds it and Dispose releases it.
		/// </summary>
		Brush textBrush;
		// Brush used for the text of favorite items.
		Brush favoriteBrush;

		/// <summary>
		/// Line heights in pixels, measured from normalFont and groupFont; LayoutItems adds
		/// ItemSpacing to each to get the strip height.
		/// </summary>
		float normalItemHeight;
		float groupItemHeight;

		// Image to show next to an expanded group item.
		Image expandedNativeGroupImage;
		// Image to show next to a collapsed group item.
		Image nativeGroupImage;
		// Image to show next to a native item.
		Image nativeItemImage;
		// Image to show next to an adopted item.
		Image adoptedItemImage;
		Image dragItemImage;
		Image dragNativeGroupImage;
		// Clone button image.
		Image dragGroupImage;
		// Clone button image while the mouse is over it.
		Image selectedDragGroupImage;
		// Images loaded from the resources for the two special item kinds.
		Image firstSpecialItemImage;
		Image secondSpecialItemImage;

		// Space to the left of each item for its icon and indent.
		int itemIndent;
		/// <summary>
		/// Fill and outline colors of the selection highlight; OuterShadowColor replaces both from
		/// one RGB value.
		/// </summary>
		Color shadowColor;
		Color shadowBorderColor;

		// Item list.
		EN items;
		/// <summary>
		/// Docked on the right; its Value is the pixel offset subtracted from item.Bounds when
		/// drawing and added to the mouse Y when hit testing.
		/// </summary>
		MN scrollBar;
		// Virtual height of all visible items.
		int totalHeight;
		// Selected item.
		KN selectedItem;
		VK style;
		/// <summary>
		/// Set by MouseEnter and MouseLeave; mouse-down and click handling do nothing while it is
		/// false.
		/// </summary>
		bool isMouseOver;
		/// <summary>
		/// Only controls whether the cursor becomes a hand over an item's icon.
		/// </summary>
		bool isNativeItemEditable;
		/// <summary>
		/// Enables the clone button, which is drawn on leaves and hit-tested in the rightmost 16
		/// pixels of a leaf's strip.
		/// </summary>
		bool isAdoptedItemClonable;
		/// <summary>
		/// Tracks keyboard focus; dims the selection highlight when false and, together with
		/// isMouseOver, gates ActivateItem.
		/// </summary>
		bool hasFocus;

		/// <summary>
		/// Extra pixels added below each item strip, so a 16 px line gives a 20 px strip.
		/// </summary>
		const int ItemSpacing = 4;
		/// <summary>
		/// Gap kept between item strips and the scrollbar, taken off each item's width.
		/// </summary>
		const int ScrollBarMargin = 4;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Order matters here: InitializeComponent creates scrollBar, which later code relies on,
		/// and the fonts must exist before MeasureItemHeight derives the line heights from them.
		/// </summary>
		public VN() : base()
		{
			style = VK.KY;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Double buffering, painting only in WM_PAINT and user painting suit the full redraw
			// done in OnPaint; ResizeRedraw repaints on every resize; Selectable lets the control
			// take focus so arrow keys reach ProcessCmdKey.
			SetStyle(ControlStyles.DoubleBuffer,
				true);

			SetStyle(ControlStyles.AllPaintingInWmPaint,
				true);

			SetStyle(ControlStyles.UserPaint,
				true);

			SetStyle(ControlStyles.ResizeRedraw,
				true);

			SetStyle(ControlStyles.Selectable,
				true);

			items = new EN();

			normalFont = new Font(SystemFonts.DefaultFont.FontFamily, 9);

			groupFont = new Font(SystemFonts.DefaultFont.FontFamily, 9.25F);

			underlineFont = new
				Font(SystemFonts.DefaultFont.FontFamily,
				9,
				FontStyle.Underline);

			itemIndent = 15;
			selectedItem = null;

			normalItemHeight = MeasureItemHeight(normalFont);
			groupItemHeight = MeasureItemHeight(groupFont);
			textColor = Color.Black;
			textBrush = new SolidBrush(textColor);
			favoriteBrush = new SolidBrush(Color.LightGreen);

			// Translucent selection colors: alpha 60 for the fill and 120 for the border, both on
			// the same RGB.
			shadowColor =
				Color.FromArgb(60, 100, 200, 255);
			shadowBorderColor =
				Color.FromArgb(120, 100, 200, 255);

			isNativeItemEditable = false;
			isAdoptedItemClonable = false;
			isMouseOver = false;

			//    Let this control process the mouse wheel rather
			//    than the container control. 
			this.MouseWheel +=
				new MouseEventHandler(VN_MouseWheel);
		}

		public EN Items
		{
			get
			{
				return items;
			}
		}

		public Font NormalFont
		{
			get
			{
				return normalFont;
			}
			// Re-measures the line height and rebuilds the underlined hover font from the new
			// font; existing items keep their old Bounds until RecalculateLayout runs.
			set
			{
				normalFont = value;
				normalItemHeight = MeasureItemHeight(normalFont);
				underlineFont = new Font(value, FontStyle.Bold | FontStyle.Underline);
			}
		}

		public Font GroupFont
		{
			get
			{
				return groupFont;
			}
			// Re-measures the group line height; existing items move only after RecalculateLayout.
			set
			{
				groupFont = value;
				groupItemHeight = MeasureItemHeight(groupFont);
			}
		}

		public int ItemIndent
		{
			get
			{
				return itemIndent;
			}
			set
			{
				itemIndent = value;
			}
		}

		public Color TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				// The old brush is disposed before the new one replaces it, so repeated color
				// changes release each brush.
				textColor = value;
				if (textBrush != null)
				{
					textBrush.Dispose();
				}
				textBrush = new SolidBrush(textColor);
			}
		}

		public Image ExpandedNativeGroupImage
		{
			get
			{
				return expandedNativeGroupImage;
			}
			set
			{
				expandedNativeGroupImage = value;
			}
		}

		public Image NativeGroupImage
		{
			get
			{
				return nativeGroupImage;
			}
			set
			{
				nativeGroupImage = value;
			}
		}

		public Image NativeItemImage
		{
			get
			{
				return nativeItemImage;
			}
			set
			{
				nativeItemImage = value;
			}
		}

		public Image AdoptedItemImage
		{
			get
			{
				return adoptedItemImage;
			}
			set
			{
				adoptedItemImage = value;
			}
		}

		public Image DragItemImage
		{
			get
			{
				return dragItemImage;
			}
			set
			{
				dragItemImage = value;
			}
		}

		public Image DragNativeGroupImage
		{
			get
			{
				return dragNativeGroupImage;
			}
			set
			{
				dragNativeGroupImage = value;
			}
		}

		public Image DragGroupImage
		{
			get
			{
				return dragGroupImage;
			}
			set
			{
				dragGroupImage = value;
			}
		}

		public Image SelectedDragGroupImage
		{
			get
			{
				return selectedDragGroupImage;
			}
			set
			{
				selectedDragGroupImage = value;
			}
		}

		public Color OuterShadowColor
		{
			get
			{
				return shadowColor;
			}
			// The alpha of the value is discarded: the fill gets alpha 40 and the border alpha
			// 100, so the getter returns the fill color with alpha 40 rather than the value set.
			set
			{
				Color color = value;
				shadowColor = Color.FromArgb(40, color.R, color.G, color.B);
				shadowBorderColor = Color.FromArgb(100, color.R, color.G, color.B);
			}
		}

		[Browsable(false)]
		public MN ScrollBar
		{
			get
			{
				return scrollBar;
			}
		}

		/// <summary>
		/// These three color properties read and write scrollBar directly, so they need
		/// InitializeComponent to have run.
		/// </summary>
		[DefaultValue(typeof(SystemColors), "Control")]
		public Color ControlBackColor
		{
			get
			{
				return scrollBar.BarBackColor;
			}
			set
			{
				scrollBar.BarBackColor = value;
			}
		}

		[DefaultValue(typeof(SystemColors), "ControlLight")]
		public Color ControlForeColor
		{
			get
			{
				return scrollBar.BarForeColor;
			}
			set
			{
				scrollBar.BarForeColor = value;
			}
		}

		[DefaultValue(typeof(SystemColors), "WindowText")]
		public Color ControlOutlineColor
		{
			get
			{
				return scrollBar.BarOutlineColor;
			}
			set
			{
				scrollBar.BarOutlineColor = value;
			}
		}

		/// <summary>
		/// Read-only; selection changes go through SelectItem or the input handlers so the
		/// IsSelected flags stay in step.
		/// </summary>
		public KN SelectedItem
		{
			get
			{
				return selectedItem;
			}
		}

		public bool IsNativeItemEditable
		{
			get
			{
				return isNativeItemEditable;
			}
			set
			{
				isNativeItemEditable = value;
			}
		}

		public bool IsAdoptedItemClonable
		{
			get
			{
				return isAdoptedItemClonable;
			}
			set
			{
				isAdoptedItemClonable = value;
			}
		}

		public VK Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			// Both brushes are released on either dispose path and nulled, so a repeated call
			// skips them.
			if (favoriteBrush != null)
			{
				favoriteBrush.Dispose();
				favoriteBrush = null;
			}

			if (textBrush != null)
			{
				textBrush.Dispose();
				textBrush = null;
			}

			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and docks the scrollbar, adds it as a child control and wires every input
		/// handler; Click and DoubleClick both go to VN_Click.
		/// </summary>
		void InitializeComponent()
		{
			scrollBar = new MN();

			SuspendLayout();

			scrollBar.BarOutlineColor =
				SystemColors.WindowText;
			scrollBar.BackColor =
				Color.Transparent;
			scrollBar.UpArrowImage = null;
			scrollBar.UpArrowHoverImage = null;
			scrollBar.UpArrowPressedImage = null;
			scrollBar.DownArrowImage = null;
			scrollBar.DownArrowHoverImage = null;
			scrollBar.DownArrowPressedImage = null;
			scrollBar.Value = 0;
			scrollBar.Dock = DockStyle.Right;
			scrollBar.SmallChange = 16;
			scrollBar.Location = new Point(184, 0);
			scrollBar.Maximum = 100;
			scrollBar.Name = SJ.MY(6908);
			scrollBar.LargeChange = 30;
			scrollBar.BarBackColor =
				SystemColors.Control;
			scrollBar.Size = new Size(16, 100);
			scrollBar.TabIndex = 0;
			scrollBar.TabStop = false;
			scrollBar.ThumbImage = null;
			scrollBar.ThumbHoverImage = null;
			scrollBar.ThumbPressedImage = null;
			scrollBar.TrackImage = null;
			scrollBar.TrackHoverImage = null;
			scrollBar.TrackPressedImage = null;
			scrollBar.BarForeColor =
				SystemColors.ControlLight;
			scrollBar.ValueChanged += new FK(this.scrollBar_ValueChanged);

			Controls.Add(scrollBar);

			Font =
				new Font(SJ.MY(5993),
				9,
				FontStyle.Regular,
				GraphicsUnit.Point,
				(byte)0);

			TabStop = true;
			Click += new EventHandler(this.VN_Click);
			DragDrop += new DragEventHandler(this.VN_DragDrop);
			DragEnter += new DragEventHandler(this.VN_DragEnter);
			DoubleClick += new EventHandler(this.VN_Click);
			Enter += new EventHandler(this.VN_Enter);
			Leave += new EventHandler(this.VN_Leave);
			MouseDown += new MouseEventHandler(this.VN_MouseDown);
			MouseEnter += new EventHandler(this.VN_MouseEnter);
			MouseLeave += new EventHandler(this.VN_MouseLeave);
			MouseMove += new MouseEventHandler(this.VN_MouseMove);
			Resize += new EventHandler(this.VN_Resize);

			ResumeLayout(false);
		}

		/// <summary>
		/// Loads the two special-item bitmaps from the entry assembly's manifest resources on first
		/// paint; a missing resource leaves that image null and the item is drawn without an icon.
		/// Each image is copied into a new Bitmap so the stream can be closed.
		/// </summary>
		private void LoadSpecialItemImages()
		{
			// Load the images on first paint, but not in the designer.
			if (!DesignMode && firstSpecialItemImage == null)
			{
				Assembly currentAssembly = Assembly.GetEntryAssembly();
				String strImageName;
				Stream myStream;

				strImageName = SJ.MY(6929);
				myStream =
					currentAssembly.
					GetManifestResourceStream(
					SJ.MY(6956) +
					strImageName);
				if (myStream != null)
				{
					using (Image loaded = Image.FromStream(myStream))
					{
						firstSpecialItemImage = new Bitmap(loaded);
					}
					myStream.Close();
				}

				strImageName = SJ.MY(7025);
				myStream =
					currentAssembly.
					GetManifestResourceStream(
					SJ.MY(6956) +
					strImageName);
				if (myStream != null)
				{
					using (Image loaded = Image.FromStream(myStream))
					{
						secondSpecialItemImage = new Bitmap(loaded);
					}
					myStream.Close();
				}
			}
		}

		/// <summary>
		/// Item images are not disposed here; DisposeItemImages does that and has to run before
		/// Clear while the items are still reachable. Layout is not recalculated.
		/// </summary>
		public void Clear()
		{
			// Clear the items.
			items.Clear();

			// Clear the currently selected item.
			selectedItem = null;
		}

		public void DisposeItemImages()
		{
			DisposeItemImages(items);
		}

		/// <summary>
		/// Walks the whole tree, collapsed branches included, children before their parent,
		/// disposing and nulling each item's AdoptedImage and Image.
		/// </summary>
		private void DisposeItemImages(EN list)
		{
			foreach (KN item in list)
			{
				if (item.Children.Count > 0)
				{
					// Recurse for child items.
					DisposeItemImages(item.Children);
				}

				if (item.AdoptedImage != null)
				{
					item.AdoptedImage.Dispose();
					item.AdoptedImage = null;
				}

				if (item.Image != null)
				{
					item.Image.Dispose();
					item.Image = null;
				}
			}
		}

		/// <summary>
		/// Clears IsSelected across the tree before marking the new item, so at most one item
		/// carries the flag; null just deselects. Refresh repaints at once, unlike the Invalidate
		/// used elsewhere.
		/// </summary>
		public void SelectItem(KN item)
		{
			ClearSelection(items);
			selectedItem = null;
			if (item != null)
			{
				selectedItem = item;
				item.IsSelected = true;

				EnsureVisible(item);
			}
			Refresh();
		}

		/// <summary>
		/// Painting only reads the stored Bounds and DisplayText; nothing is laid out here.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			LoadSpecialItemImages();

			DrawItems(items, pe.Graphics);

			base.OnPaint(pe);
		}

		/// <summary>
		/// Lays the tree out from y = 0, leaving totalHeight as the content height, then fits the
		/// scrollbar: Maximum is that height but at least 1, LargeChange is the client height, and
		/// Value is pulled back to Maximum minus LargeChange when beyond it. Example: 10 strips of
		/// 20 px in a 120 px client give Maximum 200 and LargeChange 120, so Value 150 becomes 80.
		/// If no Graphics can be created the scrollbar is left untouched.
		/// </summary>
		public void RecalculateLayout()
		{
			totalHeight = 0;
			try
			{
				using (Graphics g = CreateGraphics())
				{
					LayoutItems(items,
						g,
						ref totalHeight);
					g.Dispose();
				}
			}
			catch
			{
				return;
			}

			// Vertical scrollbar maximum is just the total height of all the children.
			scrollBar.Maximum = totalHeight;
			if (scrollBar.Maximum < 1) scrollBar.Maximum = 1;

			// The visible page is the height of the client area.
			scrollBar.LargeChange = ClientRectangle.Height;

			// Maximum physical shift is the total virtual height minus height of visible client area.
			if (scrollBar.Value >
				scrollBar.Maximum - scrollBar.LargeChange)
			{
				scrollBar.Value =
					scrollBar.Maximum - scrollBar.LargeChange;
			}
		}

		/// <summary>
		/// Recursive method for repositioning the rectangles and determining
		/// the total height of the items and their visible children.
		/// </summary>
		private void LayoutItems(EN list, Graphics g, ref int y)
		{
			// Items are stacked in list order with an expanded item's children placed right after
			// it, so Bounds.Top follows display order; children of collapsed items keep whatever
			// Bounds they had.
			foreach (KN item in list)
			{
				float height = 0f;
				bool isFirstSpecial = false;
				bool isSecondSpecial = false;

				if (item is HN) isFirstSpecial = true;
				else if (item is PN) isSecondSpecial = true;

				if (item.Children.Count > 0)
				{
					// A group item.
					height = groupItemHeight;
				}
				else if (isFirstSpecial | isSecondSpecial)
				{
					// A special item.
					height = normalItemHeight;
				}
				else
				{
					// A standard item.
					height = normalItemHeight;
				}

				// Allows for spacing between items.
				item.Bounds =
					new Rectangle(0,
						y,
						ClientRectangle.Width -
						scrollBar.Width -
						ScrollBarMargin,
						(int)height + ItemSpacing);

				// Scoot down for the height of the previous item.
				y += (int)(height + ItemSpacing);

				// Display text is rebuilt for every item once its bounds are set.
				UpdateDisplayText(item);

				// If expanded...
				if (item.IsExpanded)
				{
					// y is passed by reference, so the children continue the same running offset
					// and the items after them start below the last child.
					LayoutItems(item.Children,
						g,
						ref y);
				}
			}
		}

		/// <summary>
		/// Fits the text into the strip width minus the indent and 32 px. If it is too wide,
		/// characters are dropped from the end until the text plus the suffix from SJ.MY(6860)
		/// fits, then that suffix is appended; if nothing fits, only the suffix remains. Example: a
		/// leaf strip 200 px wide with indent 15 leaves 153 px. Bounds must be set first, which is
		/// why LayoutItems and ResizeItems call this right after assigning them.
		/// </summary>
		private void UpdateDisplayText(KN item)
		{
			using (Graphics g = CreateGraphics())
			{
				Font font = null;
				int indent = 0;
				if (item.Children.Count > 0)
				{
					font = groupFont;
				}
				else
				{
					font = normalFont;
					indent = itemIndent;
				}

				item.DisplayText = item.Text;
				SizeF sz = g.MeasureString(item.DisplayText, font);
				int available = item.Bounds.Width - indent - 32;
				if (available < sz.Width)
				{
					string truncated = item.DisplayText + SJ.MY(6860);
					sz = g.MeasureString(truncated, font);
					while (item.DisplayText.Length > 0 &&
						sz.Width > available)
					{
						item.DisplayText =
							item.DisplayText.Substring(0,
							item.DisplayText.Length - 1);
						truncated =
							item.DisplayText +
							SJ.MY(6860);
						sz =
							g.MeasureString(
							truncated,
							font);
					}
					// Indicate that text has been truncated.
					item.DisplayText += SJ.MY(6860);
				}
				g.Dispose();
			}
		}

		/// <summary>
		/// Returns the rendered height of a fixed sample string in the given font, used as the line
		/// height for that font.
		/// </summary>
		float MeasureItemHeight(Font font)
		{
			// Create the graphics device, which we will use just once to get the text size.
			float fnt = 0;
			using (Graphics g = CreateGraphics())
			{
				// Get the text size.
				fnt = g.MeasureString(
					SJ.MY(7060),
					font).Height;
				g.Dispose();
			}

			return fnt;
		}

		/// <summary>
		/// Draws in the same order LayoutItems stacks items, recursing only into expanded children,
		/// and subtracts scrollBar.Value from each strip's Top to turn layout coordinates into
		/// client coordinates.
		/// </summary>
		private void DrawItems(EN list, Graphics g)
		{
			// For enhanced readability of the text.
			g.TextRenderingHint =
				System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			foreach (KN item in list)
			{
				Font font = null;
				int indent = 0;
				bool isFirstSpecial = false;
				bool isSecondSpecial = false;
				// An Origin whose numeric value is not zero marks the item as adopted.
				bool isAdopted = (int)item.Origin != 0;
				Image image = null;

				if (item is HN) isFirstSpecial = true;
				else if (item is PN) isSecondSpecial = true;

				// Find the correct image and font for the item.
				if (!isFirstSpecial && !isSecondSpecial)
				{
					if (item.Children.Count > 0)
					{
						font = groupFont;
						if (item.IsExpanded)
						{
							image = expandedNativeGroupImage;
						}
						else
						{
							image = nativeGroupImage;
						}
					}
					else
					{
						font = normalFont;
						indent = itemIndent;
						// Adopted leaves prefer their own AdoptedImage and native leaves their own
						// Image; each falls back to the shared default image.
						if (isAdopted)
						{
							if (item.AdoptedImage != null)
								image = item.AdoptedImage;
							else
								image = adoptedItemImage;
						}
						else if (item.Image != null)
						{
							image = item.Image;
						}
						else
						{
							image = nativeItemImage;
						}
					}
				}
				else if (isFirstSpecial)
				{
					if (item.HoverState == NN.YY)
						font = underlineFont;
					else
						font = normalFont;

					image = firstSpecialItemImage;
				}
				else if (isSecondSpecial)
				{
					if (item.HoverState == NN.YY)
						font = underlineFont;
					else
						font = normalFont;

					image = secondSpecialItemImage;
				}

				if (image != null)
				{
					// Icons are right-aligned at x = indent + 12 and centred in the strip, one
					// pixel up. Example: a 10x10 icon on a 20 px leaf strip with indent 15 lands
					// at x 17 and y Top + 6 - Value.
					int left = 12 - image.Width;
					int top = (item.Bounds.Height - image.Height) / 2 - 1;
					g.DrawImage(
						image,
						indent + left,
						item.Bounds.Top + 2 - scrollBar.Value + top,
						image.Width,
						image.Height);
				}

				Brush brush = textBrush;
				bool isFavorite = false;
				// When Data implements IFavorites, its object ID goes to AP.MY.MY, and a true
				// result draws the text with the light green favorite brush.
				ZalriDor.VoiceMorph.IFavorites favorite = item.Data as ZalriDor.VoiceMorph.IFavorites;
				if (favorite != null)
				{
					isFavorite = AP.MY.MY(favorite.GetObjectID());
				}
				if (isFavorite)
				{
					brush = favoriteBrush;
				}

				// Draw the item title.
				g.DrawString(
					item.DisplayText,
					font,
					brush,
					indent + 16,
					(float)(item.Bounds.Top + 2 - scrollBar.Value));

				// Draw the clone button.
				if (indent > 0 && !isFirstSpecial && isAdoptedItemClonable && dragGroupImage != null)
				{
					// The condition above holds for indented items, which with a positive
					// ItemIndent means leaves, minus HN items. The button sits 16 px from the
					// right edge and uses the hover image while HoverState is NN.SY, which
					// VN_MouseMove sets over that same 16 px.
					if (item.HoverState == NN.SY && selectedDragGroupImage != null)
					{
						g.DrawImage(selectedDragGroupImage, item.Bounds.Width - 16, item.Bounds.Top - scrollBar.Value + 1, dragGroupImage.Width, dragGroupImage.Height);
					}
					else
					{
						g.DrawImage(dragGroupImage, item.Bounds.Width - 16, item.Bounds.Top - scrollBar.Value + 1, dragGroupImage.Width, dragGroupImage.Height);
					}
				}

				// If the item is expanded...
				if (item.IsExpanded)
				{
					// Recurse for child items.
					DrawItems(item.Children, g);
				}

				// Outline the selected item.
				if (item.IsSelected)
				{
					// The highlight is painted after the item's children, one pixel inside its
					// strip, translucently over the text. Without focus the alphas drop to 20 and
					// 50, giving a fainter outline.
					Rectangle r = item.Bounds;
					r.Offset(0,
						-scrollBar.Value);
					r.Inflate(-1,
						-1);

					Color fillColor = shadowColor;
					Color borderColor = shadowBorderColor;
					if (!hasFocus)
					{
						fillColor = Color.FromArgb(20, shadowColor);
						borderColor = Color.FromArgb(50, shadowBorderColor);
					}

					using (Brush b = new SolidBrush(fillColor))
					{
						g.FillRectangle(b, r);
					}
					using (Pen pen = new Pen(borderColor))
					{
						g.DrawRectangle(pen, r);
					}
				}
			}
		}

		/// <summary>
		/// Hit tests in layout coordinates by adding scrollBar.Value to Y. Selection is cleared
		/// first, so a click on empty space leaves nothing selected. The hover state from the last
		/// MouseMove decides whether the click also raises ItemCloneClick or ItemIconClick with the
		/// item's Data.
		/// </summary>
		private void VN_MouseDown(object sender,
			MouseEventArgs e)
		{
			if (isMouseOver)
			{
				// Give the control the keyboard focus.
				Focus();

				// By default no item is selected.
				selectedItem = null;

				KN hit =
					HitTest(e.X,
						e.Y +
						scrollBar.Value,
						items);
				ClearSelection(items);

				if (hit != null)
				{
					hit.IsSelected = true;
					selectedItem = hit;
					if (hit.HoverState == NN.SY)
					{
						RaiseItemCloneClick(this,
							hit.Data);
					}
					else if (hit.HoverState ==
						NN.PY)
					{
						RaiseItemIconClick(this,
							hit.Data);
					}
				}

				// Redraw the list.
				Invalidate();
			}
		}

		/// <summary>
		/// Depth-first search in display order that returns the first item whose strip contains the
		/// point; children are searched only when expanded, matching what is drawn. Points in the
		/// scrollbar margin fall outside every strip, and a miss or an empty list returns null.
		/// </summary>
		private KN HitTest(int x, int y, EN list)
		{
			KN result = null;

			foreach (KN item in list)
			{
				if (item.Bounds.Contains(
					new Point(x,
					y)))
				{
					result = item;
					break;
				}

				if (item.IsExpanded)
				{
					result = HitTest(x,
						y,
						item.Children);
					if (result != null)
					{
						break;
					}
				}
			}

			return result;
		}

		private void ClearSelection(EN list)
		{
			foreach (KN item in list)
			{
				item.IsSelected = false;
				ClearSelection(item.Children);
			}
		}

		/// <summary>
		/// Resets the HoverState of every item in the tree to NN.MY, collapsed branches included.
		/// </summary>
		private bool ClearHoverState(EN list)
		{
			bool result = false;

			foreach (KN item in list)
			{
				item.HoverState = NN.MY;
				if (ClearHoverState(item.Children))
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Expands the direct parent if needed and re-lays out so Bounds are current, then scrolls
		/// by the smallest amount that brings the strip into the client area. Example: with Value
		/// 100, an item at Top 80 gives top -20 and Value becomes 80; a strip ending 30 px below
		/// the client bottom scrolls down by 30. Only one parent level is expanded.
		/// </summary>
		public void EnsureVisible(KN item)
		{
			if (item.ParentItem != null)
			{
				KN parent = item.ParentItem;

				if (!parent.IsExpanded)
				{
					parent.IsExpanded = true;
					RecalculateLayout();
				}
			}

			int top = item.Bounds.Top - scrollBar.Value;
			int bottom = top + item.Bounds.Height;
			int shift = 0;
			if (top < 0)
			{
				shift = top;
			}
			else if (bottom > ClientRectangle.Bottom)
			{
				shift = bottom - ClientRectangle.Bottom;
			}

			if (shift != 0)
			{
				scrollBar.Value = scrollBar.Value + shift;
			}
			Invalidate();
		}

		/// <summary>
		/// Changes the width of existing strips without re-stacking them, then resets the page size
		/// and pulls Value back as RecalculateLayout does.
		/// </summary>
		private void VN_Resize(object sender,
			EventArgs e)
		{
			ResizeItems(items);

			scrollBar.LargeChange = ClientRectangle.Height;
			if (scrollBar.Value > scrollBar.Maximum - scrollBar.LargeChange)
			{
				scrollBar.Value = scrollBar.Maximum - scrollBar.LargeChange;
			}
		}

		/// <summary>
		/// Items with empty Bounds have never been laid out and are skipped, but their children are
		/// still visited.
		/// </summary>
		private void ResizeItems(EN list)
		{
			foreach (KN item in list)
			{
				// Resize to fit the new window size.
				Rectangle bounds = item.Bounds;
				if (!bounds.IsEmpty)
				{
					bounds.Width = ClientRectangle.Width - scrollBar.Width - ScrollBarMargin;
					item.Bounds = bounds;
					UpdateDisplayText(item);
				}

				ResizeItems(item.Children);
			}
		}

		/// <summary>
		/// Reads the cursor position because EventArgs carry none. The item is selected only if it
		/// is not HN or PN and ActivateItem returns true, so an ItemActivate handler that returns
		/// false keeps the old selection.
		/// </summary>
		private void VN_Click(object sender, EventArgs e)
		{
			if (isMouseOver)
			{
				Point screenPoint = Control.MousePosition;
				Point clientPoint = this.PointToClient(screenPoint);
				KN item =
					HitTest(clientPoint.X,
						clientPoint.Y +
						scrollBar.Value,
						items);
				if (item != null && ActivateItem(item, false) && !(item is HN) && !(item is PN))
				{
					SelectItem(item);
				}
			}
		}

		/// <summary>
		/// Groups toggle their expansion and re-lay out; leaves raise ItemActivate and its return
		/// value becomes the result. With a null item, no handler, or neither mouse nor focus
		/// present, the result stays true. HN and PN items are never scrolled into view.
		/// </summary>
		private bool ActivateItem(KN item, bool fromKeyboard)
		{
			bool result = true;

			if (item != null)
			{
				if (isMouseOver || hasFocus)
				{
					if (item.Children.Count > 0)
					{
						item.IsExpanded = !item.IsExpanded;
						RecalculateLayout();
					}
					else if (ItemActivate != null)
					{
						result = ItemActivate(this,
							item,
							fromKeyboard);
					}

					if (!(item is HN) && !(item is PN))
					{
						EnsureVisible(item);
					}

					Invalidate();
				}
			}

			return result;
		}

		private void RaiseSpaceKeyDown(object sender)
		{
			if (SpaceKeyDown != null)
			{
				SpaceKeyDown(sender);
			}
		}

		/// <summary>
		/// Enter activates the current selection as a keyboard action; Page Up and Page Down move
		/// Value by one page and Home and End jump to the top or the last page, all without
		/// changing the selection.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Return:
					ActivateItem(selectedItem, true);
					break;
				case Keys.Space:
					RaiseSpaceKeyDown(this);
					break;
				case Keys.PageUp:
					scrollBar.Value =
						scrollBar.Value - scrollBar.LargeChange;
					Invalidate();
					break;
				case Keys.PageDown:
					scrollBar.Value =
						scrollBar.Value + scrollBar.LargeChange;
					Invalidate();
					break;
				case Keys.End:
					scrollBar.Value =
						scrollBar.Maximum - scrollBar.LargeChange;
					Invalidate();
					break;
				case Keys.Home:
					scrollBar.Value = 0;
					Invalidate();
					break;
				default:
					break;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Up and Down are handled here, before normal key processing, so they move the selection;
		/// only key-down messages count, and keys pressed with a modifier do not match and fall
		/// through to the base class.
		/// </summary>
		protected override bool ProcessCmdKey(
			ref Message msg,
			Keys keyData)
		{
			bool result = false;

			// WM_KEYDOWN or WM_SYSKEYDOWN.
			if (msg.Msg == 0x0100 ||
				msg.Msg == 0x0104)
			{
				if (keyData == Keys.Up)
				{
					SelectPrevious();
					result = true;
				}
				else if (keyData ==
					Keys.Down)
				{
					SelectNext();
					result = true;
				}
			}
			if (result)
			{
				return true;
			}

			return base.ProcessCmdKey(ref msg,
				keyData);
		}

		/// <summary>
		/// Moves one step in display order through at most two levels: an expanded top-level item
		/// goes to its first child, otherwise to the next top-level item; a child goes to its next
		/// sibling, and after the last child to the item following its parent. With no selection,
		/// or at the end, nothing changes. Each change notifies accessibility clients so the value
		/// reported by BN is re-read.
		/// </summary>
		private void SelectNext()
		{
			if (selectedItem != null)
			{
				if (selectedItem.ParentItem == null)
				{
					// Switch to the first child item.
					if (selectedItem.IsExpanded)
					{
						if (selectedItem.Children.Count > 0)
						{
							selectedItem.IsSelected = false;
							selectedItem =
								selectedItem.Children[0];
							selectedItem.IsSelected = true;
							AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
							EnsureVisible(selectedItem);
							return;
						}
					}

					// Switch to the next top level item.
					KN next = FindNext(items,
						selectedItem);
					if (next != null)
					{
						selectedItem.IsSelected = false;
						selectedItem = next;
						selectedItem.IsSelected = true;
						AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
						EnsureVisible(selectedItem);
						return;
					}
				}
				else
				{
					// Switch to the next sibling item.
					KN next = FindNext(selectedItem.ParentItem.Children,
						selectedItem);
					if (next != null)
					{
						selectedItem.IsSelected = false;
						selectedItem = next;
						selectedItem.IsSelected = true;
						AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
						EnsureVisible(selectedItem);
						return;
					}

					// Switch to the item after the parent.
					next = FindNext(items,
						selectedItem.ParentItem);
					if (next != null)
					{
						selectedItem.IsSelected = false;
						selectedItem = next;
						selectedItem.IsSelected = true;
						AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
						EnsureVisible(selectedItem);
					}
				}
			}
		}

		/// <summary>
		/// Returns the element after item in list, or null when item is last or not in the list;
		/// elements are compared with ==.
		/// </summary>
		private KN FindNext(EN list, KN item)
		{
			KN result = null;
			bool found = false;
			int i = 0;
			while (i < list.Count)
			{
				KN current = list[i];
				if (found)
				{
					result = current;
					break;
				}

				if (current == item)
				{
					found = true;
				}
				i++;
			}

			return result;
		}

		/// <summary>
		/// Mirror of SelectNext: a child goes to its previous sibling, or from the first child to
		/// its parent; a top-level item goes to the previous top-level item, or to that item's last
		/// child when it is expanded.
		/// </summary>
		private void SelectPrevious()
		{
			if (selectedItem != null)
			{
				if (selectedItem.ParentItem != null)
				{
					// Switch to the previous sibling item.
					KN previous = FindPrevious(selectedItem.ParentItem.Children,
						selectedItem);
					if (previous != null)
					{
						selectedItem.IsSelected = false;
						selectedItem = previous;
						selectedItem.IsSelected = true;
						AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
						EnsureVisible(selectedItem);
						return;
					}

					// Switch to the parent item.
					selectedItem.IsSelected = false;
					selectedItem = selectedItem.ParentItem;
					selectedItem.IsSelected = true;
					AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
					EnsureVisible(selectedItem);
					return;
				}

				// Switch to the previous top level item.
				KN prev = FindPrevious(items,
					selectedItem);
				if (prev != null)
				{
					if (prev.IsExpanded)
					{
						if (prev.Children.Count > 0)
						{
							selectedItem.IsSelected = false;
							selectedItem =
								prev.Children[prev.Children.Count - 1];
							selectedItem.IsSelected = true;
							AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
							EnsureVisible(selectedItem);
							return;
						}
					}
					selectedItem.IsSelected = false;
					selectedItem = prev;
					selectedItem.IsSelected = true;
					AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
					EnsureVisible(selectedItem);
				}
			}
		}

		/// <summary>
		/// Returns the element before item in list, or null when item is first or not in the list.
		/// </summary>
		private KN FindPrevious(EN list,
			KN item)
		{
			KN result = null;
			bool found = false;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				KN current = list[i];
				if (found)
				{
					result = current;
					break;
				}

				if (current == item)
				{
					found = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Re-posts itself to the UI thread with BeginInvoke when raised from another thread, then
		/// repaints, since the offset moves every drawn item.
		/// </summary>
		private void scrollBar_ValueChanged(object sender,
			YN e)
		{
			if (InvokeRequired)
			{
				FK d = new FK(scrollBar_ValueChanged);
				IAsyncResult r = BeginInvoke(d,
					new object[] { sender, e });
				return;
			}

			Invalidate();
		}

		/// <summary>
		/// Recomputes hover for the item under the cursor on every move, checking regions in order:
		/// HN and PN get NN.YY; with cloning on, a leaf's rightmost 16 px get NN.SY; the icon zone
		/// gets NN.PY; anything else gets NN.YY. The icon zone is x from itemIndent to itemIndent +
		/// 11 for leaves and x below itemIndent for groups, so with ItemIndent 15 a leaf's zone is
		/// x 15 to 26.
		/// </summary>
		private void VN_MouseMove(object sender,
			MouseEventArgs e)
		{
			Cursor = Cursors.Default;

			bool changed = ClearHoverState(items);

			KN hit =
				HitTest(e.X,
					e.Y +
					scrollBar.Value,
					items);
			if (hit != null)
			{
				if (hit is HN)
				{
					hit.HoverState = NN.YY;
				}
				else if (hit is PN)
				{
					hit.HoverState = NN.YY;
				}
				else if (e.X > hit.Bounds.Width - 16 &&
					hit.Children.Count == 0 &&
					IsAdoptedItemClonable)
				{
					// Over the clone button.
					Cursor = Cursors.Hand;
					hit.HoverState = NN.SY;
				}
				else if
					(e.X <
					itemIndent +
					(hit.Children.Count == 0 ? 12 : 0) &&
					e.X >=
					(hit.Children.Count == 0 ?
					itemIndent : 0))
				{
					// Over the icon.
					if (IsNativeItemEditable)
					{
						Cursor = Cursors.Hand;
					}
					hit.HoverState = NN.PY;
				}
				else
				{
					hit.HoverState = NN.YY;
				}

				changed = true;
			}
			else
			{
				Invalidate();
			}

			if (changed)
			{
				Invalidate();
			}
		}

		private void VN_MouseLeave(object sender, EventArgs e)
		{
			isMouseOver = false;
			ClearHoverState(items);
			Invalidate();
		}

		private void VN_MouseEnter(object sender, EventArgs e)
		{
			isMouseOver = true;
		}

		/// <summary>
		/// The wheel moves the selection rather than only the view: up selects the previous item,
		/// down the next, one step per event whatever the size of Delta.
		/// </summary>
		private void VN_MouseWheel(object sender,
			MouseEventArgs e)
		{
			if (e.Delta > 0)
			{
				SelectPrevious();
				return;
			}

			SelectNext();
		}

		public void RaiseItemCloneClick(object sender, object item)
		{
			if (ItemCloneClick != null)
			{
				ItemCloneClick(sender, item);
			}
		}

		public void RaiseItemIconClick(object sender, object item)
		{
			if (ItemIconClick != null)
			{
				ItemIconClick(sender, item);
			}
		}

		/// <summary>
		/// Drops are handed to a parent of type MC; with any other parent they are ignored, and
		/// DragEnter leaves the effect as it was.
		/// </summary>
		private void VN_DragDrop(object sender,
			DragEventArgs e)
		{
			MC parent = Parent as MC;
			if (parent != null)
			{
				parent.dzm(e);
			}
		}

		private void VN_DragEnter(object sender,
			DragEventArgs e)
		{
			MC parent = Parent as MC;
			if (parent != null)
			{
				if (parent.MY(e))
				{
					e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
		}

		/// <summary>
		/// Enter and GotFocus both set hasFocus and repaint so the highlight returns to full
		/// strength; only Enter raises GainFocusEx.
		/// </summary>
		private void VN_Enter(object sender,
			EventArgs e)
		{
			hasFocus = true;
			if (GainFocusEx != null) GainFocusEx(this);
			Refresh();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			hasFocus = true;
			Refresh();
			base.OnGotFocus(e);
		}

		public void RaiseGainFocusEx()
		{
			if (GainFocusEx != null) GainFocusEx(this);
		}

		/// <summary>
		/// Leave and LostFocus both clear hasFocus and repaint so the highlight dims.
		/// </summary>
		private void VN_Leave(object sender, EventArgs e)
		{
			hasFocus = false;
			Refresh();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			hasFocus = false;
			Refresh();
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Supplies BN so accessibility clients see the list as a combo box whose value is the
		/// selected item.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new
				BN(this);
		}

		/// <summary>
		/// Reports the selected item's DisplayText as its Value, appending the string from
		/// SJ.MY(81759) for items with children, or an empty string when nothing is selected;
		/// setting Value passes the value to the base object.
		/// </summary>
		public class BN :
			System.Windows.Forms.Control.ControlAccessibleObject
		{
			VN owner;

			public
				BN
				(
				VN owner
				) :
				base
				(
				owner
				)
			{
				this.owner = owner;
			}

			public override AccessibleRole Role
			{
				get
				{
					return AccessibleRole.ComboBox;
				}
			}

			public override string Value
			{
				get
				{
					string result =
						String.Empty;
					if (owner.SelectedItem !=
						null)
					{
						result =
							owner.SelectedItem.DisplayText;
						if (owner.SelectedItem.Children.Count >
							0)
						{
							result =
								result +
								SJ.MY(81759);
						}
					}

					return result;
				}
				set
				{
					base.Value = value;
				}
			}
		}
	}
}
