/*
 * Lays out, paints and drives a scrollable two-level list of TileNode objects inside a WinForms
 * control. Top-level header rows span the full width, and their child tiles are fixed-size boxes
 * that wrap into rows. RecalcMaxWidth and ExpandItem give every node an ItemRectangle in content
 * coordinates and set the embedded scroll bar's Maximum to the content height. Hit tests add
 * trackBar.Value to the client y, and painting subtracts it. Mouse moves store a HighlightType and
 * hover flags on nodes, which later clicks and painting read, so layout must run again after any
 * change to the items, their expansion or the size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace A
{
    public class TileView : Control
    {
        public event ItemKeyHandler ItemDoubleClick;
        public event ItemActivateHandler ItemKeyEnter;
        public event SenderUpdateHandler Hover;
        public event ItemNotifyHandler TrackBarHover;
        public event ItemHandler TrackBarMouseDown;
        public event ItemPointHandler ItemMenuClick;
        public event ItemEventHandler HideTracker;
        public event ItemMoveHandler DownDragPressed;

        /// <summary>
        /// Horizontal gap in pixels. It is taken off the usable width beside the scroll bar, and it
        /// spaces the two reorder buttons of each header. It is never used as a vertical size.
        /// </summary>
        private const int DragHandleHeight = 4;
        /// <summary>
        /// Base spacing unit. A header row is the font height plus this. Multiples of it set the
        /// text indent (x4 = 16), the tile title strip (x6 = 24) and the room kept free when names
        /// are truncated (x8 = 32).
        /// </summary>
        private const int ItemMargin = 4;

        /// <summary>
        /// Top-level nodes in display order. Children live in each node's Nodes list, and every
        /// recursive helper below walks this tree starting here.
        /// </summary>
        private List<TileNode> nativeItems;

        /// <summary>
        /// Current keyboard or click selection. SchrollUp and SchrollDown step it through the tree.
        /// While it is null, the wheel and arrow keys scroll the view in 24-pixel steps instead.
        /// </summary>
        private TileNode selectedItem = null;

        /// <summary>
        /// Despite the name, this holds a vertical extent. It is passed by ref as the running y to
        /// ExpandItem and then becomes trackBar.Maximum.
        /// </summary>
        private int maxWidth = 0;

        /// <summary>
        /// Cached measured text heights. The ProductFont and ItemFont setters refresh them through
        /// GetHeight. ExpandItem uses itemFontHeight as the height of header rows.
        /// </summary>
        private float productFontHeight;
        private float itemFontHeight;

        /// <summary>
        /// Embedded scroll bar docked on the right. Its Value is the vertical scroll offset in
        /// pixels, and every drawing and hit-testing step depends on it.
        /// </summary>
        private MorphScrollBar trackBar;

        /// <summary>
        /// Set while the mouse is over the control. OnItemClick and OnDoubleClick do nothing unless
        /// it is true, and OnAction also accepts it in place of focus.
        /// </summary>
        private bool isEnter = false;
        /// <summary>
        /// Set between Enter and Leave. Selection overlays are drawn with lower alpha while it is
        /// false.
        /// </summary>
        private bool isFocused = false;
        /// <summary>
        /// Edit mode. It switches the background to HighlightColor, narrows the layout by 40 pixels
        /// for the reorder buttons, and changes how the tile hotspot reacts.
        /// </summary>
        private bool isEdit = false;

        /// <summary>
        /// Enables the top-right hotspot on tiles (see OnMouseMove) and the down-button glyph
        /// painted there.
        /// </summary>
        private bool showItemButton = false;

        /// <summary>
        /// Tile size in pixels. ExpandItem uses it for every non-header node, so a change shows
        /// only after the next RecalcMaxWidth.
        /// </summary>
        private int itemWidth = 120;
        private int itemHeight = 100;

        private Font productFont;
        private Font itemFont;
        private Font itemFontBold;
        private Font backFont;

        /// <summary>
        /// Brush for left-aligned item text. The BackgroundColor and HighlightColor setters both
        /// replace it, so whichever of the two was set last decides the text colour.
        /// </summary>
        private Brush itemFontBrush;
        private Brush itemFontBrush2;

        /// <summary>
        /// Filled lazily from entry-assembly resources by InitializeImage on the first paint
        /// outside the designer.
        /// </summary>
        private Image upArrowImage;
        private Image downArrowImage;

        private System.ComponentModel.IContainer components;

        public List<TileNode> NativeItems
        {
            get { return nativeItems; }
        }

        [System.ComponentModel.Browsable(false)]
        public MorphScrollBar TrackBar
        {
            get { return trackBar; }
        }

        /// <summary>
        /// These three properties pass straight through to the scroll bar, so no colour is stored
        /// here. The DefaultValue attributes match what the constructor assigns to the scroll bar.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(SystemColors), "Control")]
        public System.Drawing.Color ScrollBarColor
        {
            get { return trackBar.UpButtonColor; }
            set { trackBar.UpButtonColor = value; }
        }

        [System.ComponentModel.DefaultValue(typeof(SystemColors), "ControlLight")]
        public System.Drawing.Color ScrollBarStepColor
        {
            get { return trackBar.TrackerColor; }
            set { trackBar.TrackerColor = value; }
        }

        [System.ComponentModel.DefaultValue(typeof(SystemColors), "WindowText")]
        public System.Drawing.Color ScrollBarControlColor
        {
            get { return trackBar.ArrowColor; }
            set { trackBar.ArrowColor = value; }
        }

        /// <summary>
        /// When true, the hand cursor appears over the top-left 20x20 corner of childless nodes,
        /// and PaintItem draws the front-block glyph there.
        /// </summary>
        public bool ShowCursorOverFrontBlock
        {
            get { return showCursorOverFrontBlock; }
            set { showCursorOverFrontBlock = value; }
        }

        bool showCursorOverFrontBlock = false;

        public bool ShowItemButton
        {
            get { return showItemButton; }
            set { this.showItemButton = value; }
        }

        public TileNode SelectedItem
        {
            get { return selectedItem; }
        }

        /// <summary>
        /// Painted centred behind all items in backFont, using BackColor as the brush. OnPaint
        /// skips it only when it equals string.Empty.
        /// </summary>
        public string BackText
        {
            get { return backText; }
            set { backText = value; }
        }
        string backText;

        /// <summary>
        /// Extra left indent for the text of childless nodes. RecalcMaxWidth(TileNode) also
        /// subtracts it from the width available to the name.
        /// </summary>
        public int ExpandedIndent
        {
            get { return expandedIndent; }
            set { expandedIndent = value; }
        }
        int expandedIndent = 0;

        /// <summary>
        /// Besides storing the colour, the setter rebuilds itemFontBrush, so this value becomes the
        /// text colour of left-aligned names.
        /// </summary>
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                itemFontBrush = new SolidBrush(backgroundColor);
            }
        }

        Color backgroundColor;

        /// <summary>
        /// Switching modes clears the Selected flag on every node at every depth. It then lays
        /// everything out again, because edit mode reserves 40 pixels on the right, and repaints.
        /// </summary>
        public bool IsEdit
        {
            get { return isEdit; }
            set
            {
                isEdit = value;
                this.DeselectItem(nativeItems.ToArray());
                RecalcMaxWidth();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Fills the whole background in edit mode and is the base colour the reorder buttons
        /// brighten from. The setter also replaces itemFontBrush.
        /// </summary>
        public Color HighlightColor
        {
            get
            { return highlightColor; }
            set
            {
                highlightColor = value;
                itemFontBrush = new SolidBrush(highlightColor);
            }
        }
        Color highlightColor;

        /// <summary>
        /// Header image for an expanded group. PaintItem right-aligns it in the header row, and
        /// ProductHideGraph is used when the group is collapsed.
        /// </summary>
        public Image ProductShowGraph
        {
            get { return productShowGraph; }
            set { productShowGraph = value; }
        }
        Image productShowGraph = null;

        public Image ProductHideGraph
        {
            get { return productHideGraph; }
            set { productHideGraph = value; }
        }
        Image productHideGraph = null;

        /// <summary>
        /// Fallback tile image for nodes without a BoardImage. EditImageHover replaces it while the
        /// node's HighlightType is anything other than UN.
        /// </summary>
        public Image EditImage
        {
            get { return editImage; }
            set { editImage = value; }
        }

        Image editImage = null;

        public Image EditImageHover
        {
            get { return editImageHover; }
            set { editImageHover = value; }
        }
        Image editImageHover = null;

        public Image UpButtonEnabled
        {
            get { return upButtonEnabled; }
            set { upButtonEnabled = value; }
        }
        Image upButtonEnabled;

        public Image UpButtonDisabled
        {
            get { return upButtonDisabled; }
            set { upButtonDisabled = value; }
        }
        Image upButtonDisabled = null;

        /// <summary>
        /// Glyph for the tile button drawn when ShowItemButton is on. Its size is also used when
        /// DownButtonHover is drawn in its place.
        /// </summary>
        public Image DownButtonEnabled
        {
            get { return downButtonEnabled; }
            set { downButtonEnabled = value; }
        }
        Image downButtonEnabled = null;

        public Image DownButtonHover
        {
            get { return downButtonHover; }
            set { downButtonHover = value; }
        }
        Image downButtonHover = null;

        /// <summary>
        /// Marker drawn at the top-right of Virtual nodes in edit mode. PaintItem reads its Width
        /// and Height there directly, so it must be set before such nodes are painted in edit mode.
        /// </summary>
        public Image ItemImage
        {
            get { return itemImage; }
            set { itemImage = value; }
        }
        Image itemImage = null;

        public Image PropetyImg
        {
            get { return propetyImg; }
            set { propetyImg = value; }
        }
        Image propetyImg = null;

        /// <summary>
        /// DownButtonDisabled and ArrowPanImage are the two front-block glyphs. ArrowPanImage is
        /// used for Checked nodes and DownButtonDisabled for the rest, and neither is drawn unless
        /// both are set.
        /// </summary>
        public Image DownButtonDisabled
        {
            get { return downButtonDisabled; }
            set { downButtonDisabled = value; }
        }
        Image downButtonDisabled = null;

        public Image ArrowPanImage
        {
            get { return arrowPanImage; }
            set { arrowPanImage = value; }
        }
        Image arrowPanImage = null;

        /// <summary>
        /// The setter keeps only the RGB part and derives two translucent colours: alpha 40 for the
        /// selection fill and alpha 100 for its border. For example, Color.Red becomes (40,255,0,0)
        /// and (100,255,0,0). The getter returns the alpha-40 fill colour.
        /// </summary>
        public Color ItemCheckColor
        {
            get { return itemCheckColor; }
            set
            {
                Color clr = value;
                itemCheckColor = Color.FromArgb(40, clr.R, clr.G, clr.B);
                itemHoverColor = Color.FromArgb(100, clr.R, clr.G, clr.B);
            }
        }
        Color itemCheckColor;
        Color itemHoverColor;

        /// <summary>
        /// The alpha is forced to 120 whatever is passed. The rebuilt brush paints the inflated
        /// rounded halo behind hovered tiles.
        /// </summary>
        public Color ItemHoverFillColor
        {
            get { return itemHoverFillColor; }
            set
            {
                Color clr = value;
                itemHoverFillColor  = Color.FromArgb(120, clr);
                itemHoverFillBrush = new SolidBrush(itemHoverFillColor);
            }
        }
        Color itemHoverFillColor;
        Brush itemHoverFillBrush;

        /// <summary>
        /// Fill of each tile's rounded box. The brush is rebuilt together with the colour so
        /// PaintItem can use it directly.
        /// </summary>
        public Color ItemBackgroundColor
        {
            get { return itemBackgroundColor; }
            set
            {
                itemBackgroundColor = value;
                itemBackgroundBrush = new SolidBrush(itemBackgroundColor);
            }
        }
        Color itemBackgroundColor;
        Brush itemBackgroundBrush;

        /// <summary>
        /// Outline pen for each tile's rounded box, rebuilt whenever the colour changes.
        /// </summary>
        public Color ItemBorderColor
        {
            get { return itemBorderColor; }
            set
            {
                itemBorderColor = value;
                itemBorderPen = new Pen(itemBorderColor);
            }
        }
        Color itemBorderColor;
        Pen itemBorderPen;

        /// <summary>
        /// Used for tile-level text and for measuring and truncating childless names. A non-null
        /// value also refreshes the cached height and derives a bold, underlined variant. Null
        /// stores the null but leaves the old height and variant in place.
        /// </summary>
        public Font ProductFont
        {
            get { return productFont; }
            set
            {
                productFont = value;
                if (productFont != null)
                {
                    productFontHeight = GetHeight(productFont);
                    itemFontBold = new Font(value, FontStyle.Bold | FontStyle.Underline);
                }
            }
        }

        /// <summary>
        /// Used for header text and header row height. GetHeight returns 0 for a null font, which
        /// would collapse header rows to the 4-pixel margin.
        /// </summary>
        public Font ItemFont
        {
            get { return itemFont; }
            set
            {
                itemFont = value;
                itemFontHeight = GetHeight(itemFont);
            }
        }

        public Font BackFont
        {
            get { return backFont; }
            set { backFont = value; }
        }

        public int ItemWidth
        {
            get { return itemWidth; }
            set { itemWidth = value; }
        }

        public int ItemHeight
        {
            get { return itemHeight; }
            set { itemHeight = value; }
        }

        /// <summary>
        /// Creates the default fonts, then configures the scroll bar inside a suspended layout
        /// before adding it as a child control. The LargeChange of 30 set here is only a starting
        /// value, because every layout pass replaces it with the client height.
        /// </summary>
        public TileView()
        {
            this.productFont = new Font(SystemFonts.DefaultFont.FontFamily, 9);
            this.itemFont = new Font(SystemFonts.DefaultFont.FontFamily, 15.25f);
            this.itemFontBold = new Font(SystemFonts.DefaultFont.FontFamily, 9, FontStyle.Underline);
            this.backFont = new Font(SystemFonts.DefaultFont.FontFamily, 30, FontStyle.Bold);

            this.trackBar = new MorphScrollBar();
            this.SuspendLayout();

            this.trackBar.ArrowColor = SystemColors.WindowText;
            this.trackBar.BackColor = Color.Transparent;
            this.trackBar.ImageDownButtonClick = null;
            this.trackBar.ImageThumbClick = null;
            this.trackBar.ImageUpButtonClick = null;
            this.trackBar.ImageDownButton = null;
            this.trackBar.ImageTrackerBottom = null;
            this.trackBar.ImageDownButtonOver = null;
            this.trackBar.Value = 0;
            this.trackBar.Dock = DockStyle.Right;
            this.trackBar.SmallChange = 16;
            this.trackBar.Location = new System.Drawing.Point(184, 0);
            this.trackBar.Maximum = 100;
            this.trackBar.Name = "trackBar";
            this.trackBar.LargeChange = 30;
            this.trackBar.UpButtonColor = SystemColors.Control;
            this.trackBar.Size = new System.Drawing.Size(16, 100);
            this.trackBar.TabIndex = 0;
            this.trackBar.TabStop = false;
            this.trackBar.ImageThumb = null;
            this.trackBar.ImageTracker = null;
            this.trackBar.ImageTrackerTop = null;
            this.trackBar.ImageThumbOver = null;
            this.trackBar.ImageUpButton = null;
            this.trackBar.ImageUpButtonOver = null;
            this.trackBar.TrackerColor = SystemColors.ControlLight;
            // Every scroll change repaints through OnChangedValue, since all drawing subtracts the
            // current Value.
            this.trackBar.ValueChanged += new ScrollValueChangedHandler(this.OnChangedValue);

            this.Controls.Add(this.trackBar);

            this.Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.TabStop = true;
            // Both Click and DoubleClick go to OnItemClick. InitializeComponent later adds
            // OnDoubleClick to DoubleClick as well, so a double click runs both handlers.
            this.Click += new EventHandler(this.OnItemClick);
            this.DragDrop += new DragEventHandler(this.OnDragDrop);
            this.DragEnter += new DragEventHandler(this.OnDragEnter);
            this.DoubleClick += new EventHandler(this.OnItemClick);
            this.Enter += new EventHandler(this.OnEnter);
            this.Leave += new EventHandler(this.OnLeave);
            this.MouseDown += new MouseEventHandler(this.OnMouseDown);
            this.MouseEnter += new EventHandler(this.OnMouseEnter);
            this.MouseLeave += new EventHandler(this.OnMouseLeave);
            this.MouseMove += new MouseEventHandler(this.OnMouseMove);
            this.Resize += new EventHandler(this.OnResize);

            this.ResumeLayout(false);
            this.InitializeComponent();

            // Double buffering with all painting done in OnPaint avoids flicker from the
            // background being erased separately. Selectable lets the control take focus, which
            // the key handling needs.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.nativeItems = new List<TileNode>();
            this.backgroundColor = Color.Black;
            this.itemFontBrush = new SolidBrush(backgroundColor);
            this.itemFontBrush2 = new SolidBrush(Color.LightGreen);
            // Defaults with partial alpha so selection and hover overlays blend over the tile
            // images beneath them.
            this.itemCheckColor = Color.FromArgb(60, 100, 200, 255);
            this.itemHoverColor = Color.FromArgb(120, 100, 200, 255);
            this.highlightColor = Color.FromArgb(40, 0, 0);
            this.itemHoverFillColor = Color.FromArgb(120, Color.Yellow);
            this.itemHoverFillBrush = new SolidBrush(itemHoverFillColor);
            this.itemBackgroundColor = Color.Black;
            this.itemBackgroundBrush = new SolidBrush(itemBackgroundColor);
            this.itemBorderColor = Color.FromArgb(40, 40, 40);
            this.itemBorderPen = new Pen(itemBorderColor);

            // The wheel moves the selection when there is one and otherwise scrolls (see
            // OnMouseWheel).
            this.MouseWheel += new MouseEventHandler(this.OnMouseWheel);

            this.isEnter = false;
        }

        public void SortItems()
        {
            IOrderedEnumerable<TileNode> sortedItems = nativeItems.Where(x => x.Nodes.Count > 0).OrderBy(x => x.DisplayName);
        }

        /// <summary>
        /// Reads the live cursor position instead of event arguments, because Click carries none.
        /// It relies on the HighlightType left by the last OnMouseMove.
        /// </summary>
        private void OnItemClick(object sender, EventArgs e)
        {
            if (this.isEnter == true)
            {
                Point p = System.Windows.Forms.Control.MousePosition;
                Point cp = this.PointToClient(p);
                TileNode item = GetItemByPosition(cp.X, cp.Y);
                // IsPlusDevice runs even when no node is hit. It takes focus, resets the
                // selection, raises hotspot and reorder events, and returns true only for the
                // edit-mode item button. Either that result or a CN highlight keeps OnAction from
                // running.
                bool plusDevice = IsPlusDevice(cp.X, cp.Y);
                if (item != null && item.HighlightType != NodeHighlightType.CN && plusDevice == false)
                {
                    // OnAction returns true by default, or whatever an ItemKeyEnter handler
                    // returns for a leaf. A false result leaves the highlight as IsPlusDevice set
                    // it.
                    if (OnAction(item, false))
                    {
                        HighlightSelected(item);
                    }
                }
            }
        }

        /// <summary>
        /// Drops are handed to the parent when it is a MainForm. Otherwise the drop is ignored
        /// here.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            MainForm c = this.Parent as MainForm;
            if (c != null)
                c.dzm(e);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // The drag effect is chosen from the boolean the parent's MY returns. When the parent
            // is not a MainForm, the effect is left as it arrived.
            MainForm c = this.Parent as MainForm;
            if (c != null)
            {
                if (c.MY(e))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        private void OnEnter(object sender, EventArgs e)
        {
            // The focused flag switches selection overlays to full strength. Refresh repaints at
            // once rather than queuing the repaint.
            this.isFocused = true;
            if (this.Hover != null)
                this.Hover(this);
            this.Refresh();
        }

        private void OnLeave(object sender, EventArgs e)
        {
            // Only the Selected flags are cleared. The selectedItem field still refers to the old
            // node, so the arrow keys continue from it when focus comes back.
            this.DeselectItem(nativeItems.ToArray());
            this.isFocused = false;
            this.Refresh();
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // The left button does nothing here because clicks arrive through the Click event. The
            // right button raises the item menu.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    break;
                case MouseButtons.Right:
                    this.OnItemMenuClick();
                    break;
            }
        }

        private void OnItemMenuClick()
        {
            // Converts the screen cursor position to client coordinates, and ItemMenuClick
            // receives that client point. Nothing is raised over empty space.
            Point p = System.Windows.Forms.Control.MousePosition;
            Point cp = this.PointToClient(p);

            TileNode item = GetItemByPosition(cp.X, cp.Y);
            if (item != null && ItemMenuClick != null)
            {
                ItemMenuClick(this, item, cp);
            }
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            this.isEnter = true;
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            // Resetting every HighlightType to UN keeps a later click from acting on a hotspot the
            // cursor has already left.
            this.isEnter = false;
            ClearVisibilityAll(nativeItems.ToArray());
            this.Invalidate();
        }

        public void Remove(TileNode item)
        {
            // A child is removed from its parent's Nodes and a top-level node from nativeItems.
            // Neither layout nor repaint happens here, so callers must call RecalcMaxWidth and
            // Invalidate.
            if (item.Parent != null)
            {
                item.Parent.Nodes.Remove(item);
            }
            else
            {
                this.nativeItems.Remove(item);
            }
        }

        public void Replace(TileNode SourceControl, TileNode DestControl)
        {
            // The target index is taken before the removal, so the result depends on order. With
            // [A,B,C], Replace(A,C) finds index 2, removing A leaves [B,C], and inserting gives
            // [B,C,A]. Replace(C,A) finds 0 and gives [C,A,B]. If no node has DestControl's name,
            // the index is -1 and Insert throws ArgumentOutOfRangeException.
            int index = this.nativeItems.FindIndex(x => x.Name == DestControl.Name);

            this.nativeItems.Remove(SourceControl);

            this.nativeItems.Insert(index, SourceControl);

            SourceControl.Selected = true;
        }

        public void MoveTo(TileNode moveItem, TileNode toItem)
        {
            // Acts only when both nodes are tiles. Headers are ignored on either side. The target
            // position is the first sibling in toItem's group with toItem's name. If none is
            // found, nothing moves.
            if (toItem.IsProduct == false)
            {
                if (moveItem.IsProduct == false)
                {
                    TileNode toProduct = toItem.Parent;
                    TileNode moveProduct = moveItem.Parent;

                    int index = toProduct.Nodes.FindIndex(x => x.Name == toItem.Name);

                    if (-1 != index)
                    {
                        // Removing before inserting uses an index found beforehand. Within one
                        // group, moving an earlier tile therefore lands it just after toItem, and
                        // moving a later tile lands it just before.
                        moveProduct.Nodes.Remove(moveItem);
                        toProduct.Nodes.Insert(index, moveItem);
                    }
                }
            }
        }

        public void Clone(TileNode SourceItem, TileNode DestItem, bool replace = false)
        {
            // Copies a tile into DestItem's group. The copy shares the source's child nodes, Tag
            // and BoardImage by reference and is always marked Virtual, so the Virtual value
            // copied a line earlier is overwritten. Headers on either side make this a no-op.
            if (DestItem.IsProduct == false)
            {
                if (SourceItem.IsProduct == false)
                {
                    TileNode UpdateItem = new TileNode(SourceItem.Parent, SourceItem.Name, false);
                    UpdateItem.Loaded = SourceItem.Loaded;
                    UpdateItem.Nodes.AddRange(SourceItem.Nodes);
                    UpdateItem.Tag = SourceItem.Tag;
                    UpdateItem.Virtual = SourceItem.Virtual;
                    UpdateItem.BoardImage = SourceItem.BoardImage;
                    UpdateItem.Virtual = true;

                    TileNode toProduct = DestItem.Parent;
                    int index = toProduct.Nodes.FindIndex(x => x.Name == DestItem.Name);
                    UpdateItem.Parent = toProduct;

                    // With group [X,Y,Z] and destination Y at index 1, replace=false gives
                    // [X,copy,Y,Z] and replace=true gives [X,Y,copy,Z]. When no name matches, the
                    // index is -1. Then replace=true inserts at the front, while replace=false
                    // throws from Insert.
                    if (replace == true)
                    {
                        if (toProduct.NodeCount > index)
                        {
                            toProduct.Nodes.Insert(index + 1, UpdateItem);
                        }
                        else
                        {
                            toProduct.Nodes.Add(UpdateItem);
                        }
                    }
                    else
                    {
                        toProduct.Nodes.Insert(index, UpdateItem);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pair of items around an insertion point under (x, y), for drop placement. An
        /// empty list means no item is nearby. A single product means the point is on a header row.
        /// Otherwise the list holds exactly two entries, left neighbour then right neighbour. A TileNode
        /// with no parent and an empty name stands in for "no neighbour" at a group edge, or when
        /// the adjacent sibling is a product or belongs to another group.
        /// </summary>
        public List<TileNode> AroundItem(int x, int y)
        {
            // x and y are client coordinates, and the public GetItemByPosition adds the scroll
            // offset. The probes 20 pixels to each side find the tiles around a gap, because tiles
            // are separated by 12-pixel gaps.
            List<TileNode> items = new List<TileNode>();

            TileNode item = GetItemByPosition(x, y);

            // The point lies in a gap. Probe left first, and use the right probe only when the
            // left one finds nothing.
            if (item == null)
            {
                TileNode before = GetItemByPosition(x - 20, y);

                if (before != null)
                {
                    items.Add(before);

                    TileNode after = GetItemByPosition(x + 20, y);
                    if (after != null)
                    {
                        items.Add(after);
                    }
                    else if (before.IsProduct == false)
                    {
                        // Only a left neighbour is on this row, so the next node in its group's
                        // list decides the right side. That node may have wrapped to the next row.
                        // A header, a node from another group or the end of the list all give the
                        // empty placeholder.
                        TileNode nextItem = this.FindNext(before.Parent.Nodes, before);
                        if (nextItem != null)
                        {
                            if (nextItem.IsProduct == false)
                            {
                                if (nextItem.Parent == before.Parent)
                                {
                                    items.Add(nextItem);
                                }
                                else
                                {
                                    items.Add(new TileNode(null, string.Empty, false));
                                }
                            }
                            else
                            {
                                items.Add(new TileNode(null, string.Empty, false));
                            }
                        }
                        else
                        {
                            items.Add(new TileNode(null, string.Empty, false));
                        }
                    }
                }
                else
                {
                    TileNode afterItem = GetItemByPosition(x + 20, y);
                    if (afterItem != null)
                    {
                        // Only a right neighbour was found, so the entry before it in its group's
                        // list becomes the left side, with the same placeholder rules. The right
                        // neighbour always comes second.
                        TileNode previousItem = this.FindPrevious(afterItem.Parent.Nodes, afterItem);
                        if (previousItem != null)
                        {
                            if (previousItem.IsProduct == false)
                            {
                                if (previousItem.Parent == afterItem.Parent)
                                {
                                    items.Add(previousItem);
                                }
                                else
                                {
                                    items.Add(new TileNode(null, string.Empty, false));
                                }
                            }
                            else
                            {
                                items.Add(new TileNode(null, string.Empty, false));
                            }
                        }
                        else
                        {
                            items.Add(new TileNode(null, string.Empty, false));
                        }
                        items.Add(afterItem);
                    }
                }
            }
            else
            {
                if (item.IsProduct == false)
                {
                    // A point on a tile is treated as an insertion before it when left of the
                    // tile's centre and after it otherwise. For Left 12 and Width 120 the centre
                    // is 72, so x = 50 pairs the previous sibling with the tile.
                    int center = (item.ItemRectangle.Left + item.ItemRectangle.Width / 2);
                    if (x < center)
                    {
                        TileNode previousItem = this.FindPrevious(item.Parent.Nodes, item);
                        if (previousItem != null)
                        {
                            if (previousItem.IsProduct == false)
                            {
                                if (previousItem.Parent == item.Parent)
                                {
                                    items.Add(previousItem);
                                }
                                else
                                {
                                    items.Add(new TileNode(null, string.Empty, false));
                                }
                            }
                            else
                            {
                                items.Add(new TileNode(null, string.Empty, false));
                            }
                        }
                        else
                        {
                            items.Add(new TileNode(null, string.Empty, false));
                        }
                        items.Add(item);
                    }
                    else
                    {
                        items.Add(item);
                        TileNode nextItem = this.FindNext(item.Parent.Nodes, item);
                        if (nextItem != null)
                        {
                            if (nextItem.IsProduct == false)
                            {
                                if (nextItem.Parent == item.Parent)
                                {
                                    items.Add(nextItem);
                                }
                                else
                                {
                                    items.Add(new TileNode(null, string.Empty, false));
                                }
                            }
                            else
                            {
                                items.Add(new TileNode(null, string.Empty, false));
                            }
                        }
                        else
                        {
                            items.Add(new TileNode(null, string.Empty, false));
                        }
                    }
                }
                else if (item != null)
                {
                    // Header rows give a single entry. The enclosing else already guarantees item
                    // is not null.
                    if (item.IsProduct == true)
                    {
                        items.Add(item);
                    }
                }
            }

            return items;
        }

        public TileNode GetItemByPosition(int x, int y)
        {
            // Converts the client y into content coordinates before searching the whole tree. The
            // x needs no change because nothing scrolls horizontally.
            return GetItemByPosition(x, y + trackBar.Value, nativeItems.ToArray());
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // The cursor, hover flags and highlights are reset on every move and then derived
            // again for the node under the cursor. Stale state would otherwise drive painting and
            // the next click.
            this.Cursor = Cursors.Default;

            ClearHoverAll(nativeItems.ToArray());
            ClearVisibilityAll(nativeItems.ToArray());

            TileNode item = GetItemByPosition(e.X, e.Y);
            if (item != null)
            {
                // Two hotspots are tested in client coordinates. The first is the top-right
                // 20-pixel strip, 30 pixels tall, used only with ShowItemButton. The second is the
                // top-left 20x20 corner of childless nodes. For a tile at Left 12, Top 200, Width
                // 120 with scroll 50, the first needs x > 112 and y < 180, and the second needs x
                // < 32 and y < 170.
                if (this.showItemButton == true
                    && e.X > (item.ItemRectangle.Width + item.ItemRectangle.Left) - 20
                    && e.Y < (item.ItemRectangle.Top - trackBar.Value + 30))
                {
                    this.Cursor = Cursors.Hand;
                    item.HighlightType = NodeHighlightType.NN;
                }
                else if (e.X < (item.ItemRectangle.Left + 20)
                    && e.Y < (item.ItemRectangle.Top - trackBar.Value + 20)
                    && item.Nodes.Count == 0)
                {
                    if (this.showCursorOverFrontBlock == true)
                    {
                        this.Cursor = Cursors.Hand;
                    }

                    item.HighlightType = NodeHighlightType.CN;
                }
                else if (this.isEdit == false)
                {
                    // Any other position over a node gets MN outside edit mode. In edit mode the
                    // highlight stays at UN.
                    item.HighlightType = NodeHighlightType.MN;
                }

                // Only tiles get the hover halo. Headers receive highlight types but never
                // Hovered.
                if (item.IsProduct == false)
                {
                    item.Hovered = true;
                }

                SetAccessibleDescription(item);
            }
            else
            {
                // Clears the description so screen readers do not keep announcing a node the
                // cursor has left.
                AccessibleDescription = "";
            }

            // Reorder-button hover is tracked only in edit mode, which is also the only mode in
            // which PaintItem draws those buttons.
            if (this.isEdit == true)
            {
                TileNode up = GetUpHoverItem(e.X, e.Y);
                if (up != null)
                {
                    up.UpButtonHover = true;
                }

                TileNode down = GetDownHoverItem(e.X, e.Y);
                if (down != null)
                {
                    down.DownButtonHover = true;
                }
            }

            this.Invalidate();
        }

        /// <summary>
        /// Clears every header's up-hover flag, then sets it on the header whose stored button
        /// rectangle contains the point. The rectangles are kept in content coordinates, so each is
        /// moved by the scroll offset before the test.
        /// </summary>
        private TileNode GetUpHoverItem(int x, int y)
        {
            TileNode item = null;
            foreach (var child in upButtonPositions)
            {
                TileNode KeyItem = child.Key;
                KeyItem.UpButtonHover = false;

                Rectangle rect = child.Value;
                rect.Offset(0, -trackBar.Value);
                if (rect.Contains(x, y))
                {
                    KeyItem.UpButtonHover = true;
                    item = KeyItem;
                }
            }

            return item;
        }

        /// <summary>
        /// Mirror of GetUpHoverItem for the down-button map and the DownButtonHover flag.
        /// </summary>
        private TileNode GetDownHoverItem(int x, int y)
        {
            TileNode item = null;
            foreach (var child in downButtonPositions)
            {
                TileNode KeyItem = child.Key;
                KeyItem.DownButtonHover = false;

                Rectangle rect = child.Value;
                rect.Offset(0, -trackBar.Value);
                if (rect.Contains(x, y))
                {
                    KeyItem.DownButtonHover = true;
                    item = KeyItem;
                }
            }

            return item;
        }

        /// <summary>
        /// Does nothing unless the mouse is inside or the control has focus, and a null node
        /// returns true. The branch depends on child count, not IsProduct. A node with children
        /// toggles expansion and lays out again. A childless node raises ItemKeyEnter, whose result
        /// is returned, while Enter tells handlers whether a key (true) or a click (false) started
        /// the action.
        /// </summary>
        private bool OnAction(TileNode SelectedItem, bool Enter)
        {
            bool flag = true;
            if (SelectedItem != null)
            {
                if (this.isEnter == true || this.isFocused == true)
                {
                    if (SelectedItem.Nodes.Count > 0)
                    {
                        SelectedItem.Expanded = !SelectedItem.Expanded;
                        RecalcMaxWidth();
                    }
                    else
                    {  
                        if (this.ItemKeyEnter != null)
                        {
                            flag = this.ItemKeyEnter(this, SelectedItem, Enter);
                        }
                    }

                    // Expanding can push the node's children below the view, so the view scrolls
                    // to keep the node and, for an expanded header, its block visible.
                    EnsureVisible(SelectedItem);

                    this.Invalidate();
                }
            }

            return flag;
        }

        private void OnResize(object sender, EventArgs e)
        {
            this.ResizeUpdate();
        }

        public void ResizeUpdate()
        {
            // An empty list skips everything, including the LargeChange update.
            if (nativeItems != null)
            {
                if (nativeItems.Count > 0)
                {
                    // Widths are stretched first, then RecalcMaxWidth rebuilds every rectangle it
                    // visits. Only nodes hidden under collapsed groups keep the stretched width.
                    ResizeUpdateParent(nativeItems.ToArray());
                    RecalcMaxWidth();

                    trackBar.LargeChange = ClientRectangle.Height;

                    // Keeps the last page full. For example, with Maximum 800, LargeChange 300 and
                    // Value 600, the value is pulled back to 500.
                    if (trackBar.Value > (trackBar.Maximum - trackBar.LargeChange))
                        trackBar.Value = (trackBar.Maximum - trackBar.LargeChange);
                }
            }
        }

        public void Clear()
        {
            // Drops the nodes and the selection but does not lay out or repaint. The scroll
            // Maximum stays as it was until RecalcMaxWidth runs.
            nativeItems.Clear();
            selectedItem = null;
        }

        private void ResizeUpdateParent(TileNode[] posItems)
        {
            foreach (TileNode child in posItems)
            {
                // Empty rectangles belong to nodes that have never been laid out and are left
                // alone. Each stretched node also gets its display name truncated to the new
                // width.
                Rectangle rectangle = child.ItemRectangle;
                if (!rectangle.IsEmpty)
                {
                    // Update item size to adapt client rectangle
                    rectangle.Width = ClientRectangle.Width - trackBar.Width - DragHandleHeight;
                    child.ItemRectangle = rectangle;
                    RecalcMaxWidth(child);
                }

                ResizeUpdateParent(child.Nodes.ToArray());
            }
        }

        /// <summary>
        /// Tests only top-level nodes. An expanded group counts as one block from its header's top
        /// to its last child's bottom, so a point on any of its tiles returns the header. A
        /// collapsed group, or an expanded one without children, uses the header row alone.
        /// </summary>
        public TileNode GetItemByArea(int x, int y)
        {
            TileNode item = null;
            foreach (TileNode child in nativeItems)
            {
                int top = y + trackBar.Value;
                Rectangle rect = child.ItemRectangle;
                if (child.Expanded == true)
                {
                    if (child.NodeCount > 0)
                    {
                        int _top = child.ItemRectangle.Top;
                        int _left = child.ItemRectangle.Left;
                        int _width = child.ItemRectangle.Width;
                        int _height = child.Nodes.Last().ItemRectangle.Bottom - _top;

                        rect = new Rectangle(_left, _top, _width, _height);
                    }
                }

                if (rect.Contains(x, top))
                {
                    item = child;
                    break;
                }
            }

            return item;
        }

        // Find an item based on (x,y) coordinates
        //
        // We convert the given coordinates by finding an equivalent point
        // related to the absolute position of the item
        private TileNode GetItemByPosition(int x, int y, TileNode[] items)
        {
            // Depth-first search in display order, first match wins. A parent's own rectangle is
            // tested before its children, and children are searched only when the parent is
            // expanded, so hidden nodes with old rectangles cannot match.
            TileNode item = null;
            foreach (TileNode child in items)
            {
                if (child.ItemRectangle.Contains(new Point(x, y)))
                {
                    item = child;
                    break;
                }

                if (child.Expanded == true)
                {
                    item = GetItemByPosition(x, y, child.Nodes.ToArray());
                    if (item != null)
                        break;
                }
            }

            return item;
        }

        public void FocusOnSelectedItem()
        {
            if (nativeItems.Count > 0)
            {
                // Selects the first top-level node, or that node's first child when it has
                // children. HighlightSelected then expands and scrolls as needed.
                TileNode item = nativeItems[0];
                if (item.Nodes.Count > 0)
                {
                    item = item.Nodes[0];
                }
                HighlightSelected(item);
            }
        }

        public void HighlightSelected(TileNode SelectedItem)
        {
            // Clears Selected across the whole tree, because several paths set the flag directly
            // and more than one node can carry it.
            DeselectItem(nativeItems.ToArray());

            if (SelectedItem != null)
            {
                // A null argument only clears the flags and leaves the selectedItem field
                // unchanged. Refresh paints straight away instead of waiting for the next paint
                // cycle.
                this.selectedItem = SelectedItem;
                SelectedItem.Selected = true;
                EnsureVisible(SelectedItem);
            }

            Refresh();
        }

        /// <summary>
        /// Recurses through collapsed groups too, so no hidden node keeps a stale Selected flag.
        /// </summary>
        private void DeselectItem(TileNode[] posItems)
        {
            foreach (TileNode child in posItems)
            {
                child.Selected = false;
                DeselectItem(child.Nodes.ToArray());
            }
        }

        private void ClearHoverAll(TileNode[] posItems)
        {
            foreach (TileNode child in posItems)
            {
                child.Hovered = false;
                ClearHoverAll(child.Nodes.ToArray());
            }
        }

        /// <summary>
        /// Resets every node's HighlightType to UN at all depths, so only the node under the cursor
        /// can hold a hotspot after the next mouse move.
        /// </summary>
        private bool ClearVisibilityAll(TileNode[] posItems)
        {
            bool IsVisibilityAny = false;
            foreach (TileNode child in posItems)
            {
                child.HighlightType = NodeHighlightType.UN;
                if (ClearVisibilityAll(child.Nodes.ToArray()) == true)
                {
                    IsVisibilityAny = true;
                }
            }

            return IsVisibilityAny;
        }

        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            // Only the sign of the wheel delta matters. Each notch moves the selection by one
            // node, or scrolls up to 24 pixels when nothing is selected.
            if (e.Delta > 0)
            {
                this.SchrollUp();
            }
            else
            {
                this.SchrollDown();
            }
        }

        /// <summary>
        /// Moves the selection one step down in display order. An expanded header with children
        /// goes to its first child, and a header otherwise goes to the next header. A child goes to
        /// its next sibling, or after the last sibling to the header following its parent. At the
        /// very end the selection stays put.
        /// </summary>
        private void SchrollDown()
        {
            if (selectedItem != null)
            {
                if (selectedItem.Parent == null)
                {
                    bool expanded = selectedItem.Expanded;
                    if (expanded == true)
                    {
                        List<TileNode> nodes = selectedItem.Nodes;
                        int numitems = nodes.Count;
                        if (numitems > 0)
                        {
                            selectedItem.Selected = false;
                            selectedItem = nodes[0];
                            selectedItem.Selected = true;
                            // The accessible name and description are updated before clients are
                            // notified, so assistive tools read the new node.
                            SetAccessibleDescription(selectedItem);
                            this.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);

                            EnsureVisible(selectedItem);

                            return;
                        }
                    }                    

                    TileNode nextItem = FindNext(nativeItems, selectedItem);
                    if (nextItem != null)
                    {
                        selectedItem.Selected = false;
                        selectedItem = nextItem;
                        selectedItem.Selected = true;
                        SetAccessibleDescription(selectedItem);
                        this.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);

                        EnsureVisible(selectedItem);

                        return;
                    }
                }
                else
                {
                    TileNode nextItem = FindNext(selectedItem.Parent.Nodes, selectedItem);
                    if (nextItem != null)
                    {
                        selectedItem.Selected = false;
                        selectedItem = nextItem;
                        selectedItem.Selected = true;
                        SetAccessibleDescription(selectedItem);
                        this.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);

                        EnsureVisible(selectedItem);

                        return;
                    }

                    // Leaving the last child of a group jumps to the next top-level node. The
                    // lookup uses the parent's position in nativeItems, so the parent must be a
                    // top-level node.
                    nextItem = FindNext(nativeItems, selectedItem.Parent);
                    if (nextItem != null)
                    {
                        selectedItem.Selected = false;
                        selectedItem = nextItem;
                        selectedItem.Selected = true;
                        SetAccessibleDescription(selectedItem);
                        this.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);

                        EnsureVisible(selectedItem);

                        return;
                    }
                }
            }
            else
            {
                // Scrolls without a selection. The step is at most 24 pixels and stops at Maximum,
                // not at Maximum minus LargeChange. With Maximum 500 and Value 490 the step is 10.
                int Maximum = trackBar.Maximum;
                int Value = trackBar.Value;
                if (Maximum > Value)
                {
                    int change = Math.Min(24, trackBar.Maximum - trackBar.Value);

                    trackBar.Value = trackBar.Value + change;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Scans forward comparing references and returns the element right after Target. It
        /// returns null when Target is last or not in the list.
        /// </summary>
        private TileNode FindNext(List<TileNode> items, TileNode Target)
        {
            TileNode NextItem = null;
            bool BNextItem = false;
            for (int i = 0; i < items.Count; i++)
            {
                TileNode itemP = items[i];
                if (BNextItem == true)
                {
                    NextItem = itemP;
                    break;
                }

                if (itemP == Target)
                {
                    BNextItem = true;
                }
            }
            return NextItem;
        }

        /// <summary>
        /// Moves the selection one step up in display order. A child goes to its previous sibling,
        /// and the first child goes to its parent header. A header goes to the last child of the
        /// previous header when that header is expanded with children, and to the previous header
        /// otherwise. The first header stays put.
        /// </summary>
        private void SchrollUp()
        {
            if (selectedItem != null)
            {
                if (selectedItem.Parent != null)
                {
                    TileNode preItem = FindPrevious(selectedItem.Parent.Nodes, selectedItem);
                    if (preItem != null)
                    {
                        selectedItem.Selected = false;
                        selectedItem = preItem;
                        selectedItem.Selected = true;
                        SetAccessibleDescription(selectedItem);
                        this.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                        EnsureVisible(selectedItem);

                        return;
                    }

                    selectedItem.Selected = false;
                    selectedItem = selectedItem.Parent;
                    selectedItem.Selected = true;
                    SetAccessibleDescription(selectedItem);
                    this.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                    EnsureVisible(selectedItem);

                    return;
                }

                TileNode previousItem = FindPrevious(nativeItems, selectedItem);
                if (previousItem != null)
                {
                    bool expanded = previousItem.Expanded;
                    if (expanded == true)
                    {
                        List<TileNode> nodes = previousItem.Nodes;
                        int numitems = nodes.Count;
                        if (numitems > 0)
                        {
                            selectedItem.Selected = false;
                            selectedItem = nodes[numitems - 1];
                            selectedItem.Selected = true;
                            SetAccessibleDescription(selectedItem);
                            this.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                            EnsureVisible(selectedItem);

                            return;
                        }
                    }

                    selectedItem.Selected = false;
                    selectedItem = previousItem;
                    selectedItem.Selected = true;
                    SetAccessibleDescription(selectedItem);
                    this.AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                    EnsureVisible(selectedItem);

                    return;
                }
            }
            else
            {
                // Scrolls without a selection, by at most 24 pixels and never below 0. With Value
                // 10 the step is 10.
                int Value = trackBar.Value;
                if (Value > 0)
                {
                    int change = Math.Min(24, Value);
                    trackBar.Value -= change;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Backward version of FindNext. It returns the element just before Target, or null when
        /// Target is first or not in the list.
        /// </summary>
        private TileNode FindPrevious(List<TileNode> items, TileNode Target)
        {
            TileNode PreviousItem = null;
            bool BPreviousItem = false;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                TileNode itemP = items[i];
                if (BPreviousItem == true)
                {
                    PreviousItem = itemP;
                    break;
                }

                if (itemP == Target)
                {
                    BPreviousItem = true;
                }
            }

            return PreviousItem;
        }

        public void EnsureVisible(TileNode NewItem)
        {
            if (NewItem != null)
            {
                // A node inside a collapsed group has an out-of-date rectangle, so the group is
                // expanded and laid out again before any position is read.
                if (NewItem.Parent != null)
                {
                    if (NewItem.Parent.Expanded == false)
                    {
                        NewItem.Parent.Expanded = true;
                        RecalcMaxWidth();
                    }
                }

                // Visible band in client coordinates, with 16 pixels of margin above and 4 below.
                // For Top 400, Height 100, scroll 0 and client bottom 300, top is 384 and Bottom
                // is 504, so the view scrolls down by 204.
                int top = NewItem.ItemRectangle.Top - trackBar.Value - 16;
                int Bottom = top + NewItem.ItemRectangle.Height + 20;

                // For headers the band covers the whole expanded block down to the last child plus
                // 20 pixels. A collapsed or empty header gets 16 more pixels below instead.
                if (NewItem.IsProduct == true)
                {
                    if (NewItem.Expanded == true && NewItem.NodeCount > 0)
                    {
                        Bottom = NewItem.Nodes.Last().ItemRectangle.Bottom - trackBar.Value + 20;
                    }
                    else
                    {
                        Bottom += 16;
                    }
                }

                int change = 0;
                // The top is checked first, so when the band is taller than the view, it is
                // scrolled to show the band's lower edge. The result is clamped to the range 0 to
                // Maximum.
                if (top < 0)
                {
                    change = top;
                }
                else if (Bottom > this.ClientRectangle.Bottom)
                {
                    change = Bottom - this.ClientRectangle.Bottom;
                }

                if (change != 0)
                {
                    int value = Math.Max(0, Math.Min(trackBar.Maximum, trackBar.Value + change));
                    trackBar.Value = value;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Public raisers used by IsPlusDevice. Each one forwards only when a handler is attached.
        /// </summary>
        public void OnTrackBarHover(object sender, object HoverState)
        {
            TrackBarHover?.Invoke(sender, HoverState);
        }

        public void OnTrackBarMouseDown(object sender, object HoverState)
        {
            TrackBarMouseDown?.Invoke(sender, HoverState);
        }

        public void OnHideTracker(object sender, TileNode ChangedItem)
        {
            HideTracker?.Invoke(sender, ChangedItem);
        }

        private void OnChangedValue(object sender, ScrollAction e)
        {
            // Scroll changes raised off the UI thread are queued back onto it with BeginInvoke,
            // because Invalidate must run on the thread that owns the control.
            if (this.InvokeRequired)
            {
                ScrollValueChangedHandler OnChangedValueDelegate = new ScrollValueChangedHandler(OnChangedValue);
                BeginInvoke(OnChangedValueDelegate, new object[] { sender, e });
                return;
            }

            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            pe.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // Loads the arrow resources on the first paint, since the designer skips them and they
            // are not needed before anything is drawn.
            InitializeImage();

            // Edit mode replaces the whole background with HighlightColor, so the mode is visible
            // even where there are no nodes.
            Color cl151 = this.BackColor;
            if (this.isEdit)
                cl151 = highlightColor;

            // Paint background
            pe.Graphics.Clear(cl151);

            if (BackText != string.Empty)
            {
                // Paint the background text.
                using (Brush br = new SolidBrush(BackColor))
                {
                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    pe.Graphics.DrawString(BackText, backFont, br, ClientRectangle, sf);
                }
            }

            // Items are drawn after the background text so they cover it, and before the edge
            // shading so the shading lies over them.
            if (nativeItems != null)
            {
                PaintItem(nativeItems.ToArray(), pe.Graphics);
            }

            // Darkens the top and bottom edges. Eighteen rows of dark grey fade from alpha 180
            // down to 10, then twelve rows of black from 120 down to 10, and each DrawLine is
            // issued twice. Row 0 therefore gets the heaviest shading and row 17 only a faint
            // line.
            int alphaDelta = 180;
            int clientWidth = ClientRectangle.Width;
            int clientHeight = ClientRectangle.Height;

            for (int i = 0; i < 18; i++)
            {
                Color clr7 = Color.FromArgb(30, 30, 30);
                using (Pen pn7 = new Pen(Color.FromArgb(alphaDelta, clr7)))
                {
                    pe.Graphics.DrawLine(pn7, 0, i, clientWidth, i);
                    pe.Graphics.DrawLine(pn7, 0, i, clientWidth, i);

                    int iL = clientHeight - i;
                    pe.Graphics.DrawLine(pn7, 0, iL, clientWidth, iL);
                    pe.Graphics.DrawLine(pn7, 0, iL, clientWidth, iL);
                }
                alphaDelta = alphaDelta - 10;
            }

            alphaDelta = 120;
            for (int i = 0; i < 12; i++)
            {
                Color clr7 = Color.Black;
                using (Pen pn7 = new Pen(Color.FromArgb(alphaDelta, clr7)))
                {
                    pe.Graphics.DrawLine(pn7, 0, i, clientWidth, i);
                    pe.Graphics.DrawLine(pn7, 0, i, clientWidth, i);

                    int iL = clientHeight - i;
                    pe.Graphics.DrawLine(pn7, 0, iL, clientWidth, iL);
                    pe.Graphics.DrawLine(pn7, 0, iL, clientWidth, iL);
                }

                alphaDelta = alphaDelta - 10;
            }

            base.OnPaint(pe);
        }

        /// <summary>
        /// Full layout pass. The vertical cursor starts at 12 pixels of top padding. The
        /// reorder-button maps are rebuilt from scratch so no header keeps an old rectangle.
        /// </summary>
        public void RecalcMaxWidth()
        {
            maxWidth = 12;
            upButtonPositions.Clear();
            downButtonPositions.Clear();

            try
            {
                using (Graphics g0 = this.CreateGraphics())
                {
                    // prvItem links successive placements in ExpandItem. Resetting it makes the
                    // first node start at the top instead of continuing from the previous pass.
                    prvItem = null;

                    // Assigns every visible rectangle and leaves maxWidth at the bottom of the
                    // content.
                    ExpandItem(nativeItems.ToArray(), g0, ref maxWidth);

                    if (nativeItems.Count > 0)
                    {
                        TileNode item = nativeItems.Last();
                        // When the last group is expanded, ItemWidth pixels are added below the
                        // content to leave room under its last row of tiles.
                        if (item.Expanded == true)
                        {
                            maxWidth = maxWidth + ItemWidth;
                        }
                    }

                    TileNode[] posItems = nativeItems.ToArray();
                    foreach (TileNode child in posItems)
                    {
                        if (child.IsProduct == true)
                        {
                            // Two 16-pixel button columns sit at the right of each header. With
                            // client width 400 and a 16-pixel scroll bar in edit mode, offsetWidth
                            // is 340, up spans x 344 to 360 and down spans x 364 to 380. Both fit
                            // in the 40 pixels kept free in edit mode.
                            int offsetWidth = (ClientRectangle.Width - trackBar.Width - DragHandleHeight - (IsEdit == true ? 40 : 0));

                            Rectangle rcUp = new Rectangle(offsetWidth + DragHandleHeight, child.ItemRectangle.Top, 16, child.ItemRectangle.Height);
                            if (!upButtonPositions.ContainsKey(child))
                            {
                                upButtonPositions.Add(child, rcUp);
                            }

                            Rectangle rcDown = new Rectangle(rcUp.Right + DragHandleHeight, child.ItemRectangle.Top, 16, child.ItemRectangle.Height);
                            if (!downButtonPositions.ContainsKey(child))
                            {
                                downButtonPositions.Add(child, rcDown);
                            }
                        }
                    }

                    g0.Dispose();
                }
            }
            catch
            {
                return;
            }

            trackBar.Maximum = maxWidth;

            // The Maximum never drops below 1, even when there are no nodes at all.
            if (trackBar.Maximum < 1)
                trackBar.Maximum = 1;

            // A page is the client height, which is what PageUp, PageDown and End move by.
            trackBar.LargeChange = ClientRectangle.Height;

            if (trackBar.Value > (trackBar.Maximum - trackBar.LargeChange))
                trackBar.Value = (trackBar.Maximum - trackBar.LargeChange);
        }

        /// <summary>
        /// Places each node in order, moving y (passed by ref) down the content. Headers take a
        /// full-width row. Tiles flow left to right with 12-pixel gaps and wrap when the next tile
        /// would not fit. The recursion visits only expanded nodes' children, and prvItem carries
        /// the last placed node across levels.
        /// </summary>
        private void ExpandItem(TileNode[] posItems, Graphics g0, ref int y)
        {
            foreach (TileNode item in posItems)
            {
                float ActualProductItemHeight = 0;
                bool isTile = false;
                int ItemWidth2 = this.ItemWidth;
                int ItemHeight2 = this.ItemHeight;
                // Usable row width is the client width minus the scroll bar and the 4-pixel gap,
                // and 40 pixels less in edit mode for the reorder buttons.
                int marginw = this.ClientRectangle.Width - this.trackBar.Width - DragHandleHeight;
                if (this.IsEdit == false)
                    marginw -= 0;
                else
                    marginw -= 40;

                if (item.IsProduct)
                {
                    ActualProductItemHeight = this.itemFontHeight;
                }
                else
                {
                    isTile = true;
                    ActualProductItemHeight = this.productFontHeight;
                }

                if (isTile == true)
                {
                    int left = 12;
                    int top = y;

                    if (prvItem != null)
                    {
                        // A tile wraps when the previous node's Right plus a tile and 24 pixels
                        // passes the margin. Tiles in a row share one top and do not advance y
                        // until a wrap. With a 384-pixel row and 120-pixel tiles, two fit (Left 12
                        // and 144), because 264 + 144 = 408 > 384 forces the third onto a new row.
                        if ((prvItem.ItemRectangle.Right + ItemWidth2 + 24) > marginw)
                        {
                            // A previous node with children is the group header, whose height y
                            // already includes, so only a 12-pixel gap is added. After a tile, the
                            // finished row's height plus 12 is added instead.
                            if (prvItem.Nodes.Count > 0)
                            {
                                y = y + 12;
                            }
                            else
                            {
                                y = y + prvItem.ItemRectangle.Height + 12;
                            }
                            left = 12;
                            top = y;
                        }
                        else
                        {
                            left = prvItem.ItemRectangle.Right + 12;
                            top = prvItem.ItemRectangle.Top;
                        }
                    }

                    item.ItemRectangle = new Rectangle(left, top, ItemWidth2, ItemHeight2);
                }
                else
                {
                    // Before a header that follows a tile, the height of the last tile row plus 12
                    // is added, because tiles do not advance y themselves.
                    if (item.IsProduct == true && prvItem != null)
                    {
                        if (prvItem.Nodes.Count == 0)
                        {
                            if (prvItem.Parent != null)
                                y += (prvItem.ItemRectangle.Height + 12);
                        }
                    }
                    item.ItemRectangle = new Rectangle(0, y, marginw, (int)ActualProductItemHeight + ItemMargin);
                    y += (int)(ActualProductItemHeight + ItemMargin);
                }

                prvItem = item;

                if (item.Expanded == true)
                {
                    // Children are laid out right after their parent, and the parent's name is
                    // truncated to its new width.
                    ExpandItem(item.Nodes.ToArray(), g0, ref y);
                    RecalcMaxWidth(item);
                }
            }
        }

        /// <summary>
        /// Despite the name, this computes the node's DisplayName and fits it to the width. Nodes
        /// with children are measured in itemFont. Childless ones use productFont and lose
        /// ExpandedIndent. Another 32 pixels are kept free either way.
        /// </summary>
        private void RecalcMaxWidth(TileNode item)
        {
            using (Graphics g0 = this.CreateGraphics())
            {
                Font ActualPropertyFont = null;
                int indent = 0;
                if (item.Nodes.Count > 0)
                {
                    ActualPropertyFont = itemFont;
                }
                else
                {
                    ActualPropertyFont = productFont;
                    indent = expandedIndent;
                }

                item.DisplayName = item.Name;

                SizeF sz = g0.MeasureString(item.DisplayName, ActualPropertyFont);

                // For a 120-pixel-wide node with no indent, 88 pixels are available. A longer name
                // loses one character at a time until the name plus "..." fits, and then "..." is
                // appended. If even "..." is too wide, the loop stops at an empty name and
                // DisplayName becomes just "...".
                int pointx0 = item.ItemRectangle.Width - indent - (ItemMargin * 8);
                if (sz.Width > pointx0)
                {
                    string measureName = item.DisplayName + "...";
                    sz = g0.MeasureString(measureName, ActualPropertyFont);
                    while (item.DisplayName.Length > 0)
                    {
                        if (sz.Width > pointx0)
                        {
                            item.DisplayName = item.DisplayName.Substring(0, item.DisplayName.Length - 1);
                            measureName = item.DisplayName + "...";
                            sz = g0.MeasureString(measureName, ActualPropertyFont);

                            continue;
                        }

                        break;
                    }

                    item.DisplayName += "...";
                }
                g0.Dispose();
            }
        }

        /// <summary>
        /// Measures a fixed sample string to get a line height for the font, which includes the
        /// extra space MeasureString adds. A null font gives 0.
        /// </summary>
        private float GetHeight(Font f)
        {
            float height = 0;
            if (f != null)
            {
                using (Graphics gr = this.CreateGraphics())
                {
                    height = gr.MeasureString("Fdzu3", f).Height;
                    gr.Dispose();
                }
            }

            return height;
        }

        /// <summary>
        /// Last node placed by ExpandItem in the current pass, at any depth. Tile flow and row
        /// breaks are computed relative to it.
        /// </summary>
        TileNode prvItem = null;

        private void InitializeImage()
        {
            // Skipped in the designer. The images are looked up as the namespace plus file name in
            // the entry assembly. The block runs only while upArrowImage is null, so a missing
            // first resource makes both loads repeat on every paint.
            if (!this.DesignMode)
            {
                if (upArrowImage == null)
                {
                    System.Reflection.Assembly ass = System.Reflection.Assembly.GetEntryAssembly();
                    string file10 = "uparrow.png";
                    System.IO.Stream stream10 = ass.GetManifestResourceStream(typeof(TileView).Namespace + "." + file10);
                    if (stream10 != null)
                    {
                        upArrowImage = Image.FromStream(stream10);
                        stream10.Close();
                    }

                    file10 = "DownArrowEnabled.png";
                    stream10 = ass.GetManifestResourceStream(typeof(TileView).Namespace + "." + file10);
                    if (stream10 != null)
                    {
                        downArrowImage = Image.FromStream(stream10);
                        stream10.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reorder-button rectangles keyed by header node, stored in content coordinates.
        /// RecalcMaxWidth builds them, and the hover tests, PaintItem and IsPlusDevice read them.
        /// </summary>
        Dictionary<TileNode, Rectangle> upButtonPositions = new Dictionary<TileNode, Rectangle>();
        Dictionary<TileNode, Rectangle> downButtonPositions = new Dictionary<TileNode, Rectangle>();

        /// <summary>
        /// Paints nodes recursively in display order, turning content coordinates into client ones
        /// by subtracting the scroll offset. Each node draws its image, tile box and glyphs, then
        /// its text, its children, its selection overlay and, for headers in edit mode, its reorder
        /// buttons, so a parent's overlay covers its children.
        /// </summary>
        private void PaintItem(TileNode[] posItems, Graphics g0)
        {
            g0.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            foreach (TileNode item in posItems)
            {
                Font ActualPropertyFont = null;
                int indent = 0;

                bool isProduct = item.IsProduct;
                bool isHighlight = (item.HighlightType != NodeHighlightType.UN);

                // Headers use the expanded or collapsed group image. Tiles use their own
                // BoardImage first, and otherwise the edit image or its hover variant depending on
                // the highlight.
                Image itemMedia = null;
                if (isProduct == true)
                {
                    ActualPropertyFont = itemFont;

                    if (item.Expanded == true)
                    {
                        itemMedia = productShowGraph;
                    }
                    else
                    {
                        itemMedia = productHideGraph;
                    }
                }
                else
                {
                    ActualPropertyFont = productFont;
                    indent = expandedIndent;

                    if (isHighlight == true)
                    {
                        if (item.BoardImage != null)
                        {
                            itemMedia = item.BoardImage;
                        }
                        else
                        {
                            itemMedia = editImageHover;
                        }
                    }
                    else
                    {
                        if (item.BoardImage != null)
                        {
                            itemMedia = item.BoardImage;
                        }
                        else
                        {
                            itemMedia = editImage;
                        }
                    }
                }

                bool isDrawTitle = false;
                if (itemMedia != null)
                {
                    // A tile image is a square with side equal to the tile height minus 34,
                    // centred horizontally and 10 pixels below the top. For a 120x100 tile at Left
                    // 12, the side is 66 and x is 60 - 33 + 12 = 39. A header image is a square as
                    // tall as the row, placed by its source width against the row's right end.
                    int ImageSize = 10;
                    int imageItemSize = 24;

                    int itemX = item.ItemRectangle.Left;
                    int itemY = (item.ItemRectangle.Height - ImageSize - imageItemSize);
                    if (isProduct == true)
                    {
                        itemY = item.ItemRectangle.Height;
                    }

                    int top = item.ItemRectangle.Top;
                    if (isProduct == true)
                    {
                        itemX = (item.ItemRectangle.Right - itemMedia.Width);
                    }

                    Rectangle srcImage = new Rectangle(0, 0, itemMedia.Width, itemMedia.Height);

                    int valueX2 = itemX;
                    int valueY2 = top - trackBar.Value;
                    if (!isProduct)
                    {
                        valueX2 = (item.ItemRectangle.Width / 2) - (itemY / 2) + itemX;
                        valueY2 = ImageSize - trackBar.Value + top;
                    }
                    Rectangle destImage = new Rectangle(valueX2, valueY2, itemY, itemY);

                    if (!isProduct)
                    {
                        Rectangle rectBack = item.ItemRectangle;

                        rectBack.Offset(0, -trackBar.Value);

                        // The hover halo is filled 2 pixels larger than the tile before the tile
                        // box is drawn over it, so only a rim shows.
                        if (item.Hovered == true)
                        {
                            Rectangle rectInflate = rectBack;
                            rectInflate.Inflate(2, 2);
                            GraphicsPath path5 = RoundedPathHelper.GetRoundedPath(rectInflate, 3);
                            g0.FillPath(itemHoverFillBrush, path5);
                        }

                        GraphicsPath path2 = RoundedPathHelper.GetRoundedPath(rectBack, 3);
                        g0.FillPath(itemBackgroundBrush, path2);
                        g0.DrawPath(itemBorderPen, path2);
                    }

                    g0.DrawImage(itemMedia, destImage, srcImage, GraphicsUnit.Pixel);

                    if (isEdit == true)
                    {
                        if (item.Virtual == true)
                        {
                            // In edit mode, Virtual nodes get the ItemImage marker in the
                            // top-right corner, 13 pixels down, or 4 pixels down for nodes with
                            // children.
                            int distanceY = 13;
                            if (item.NodeCount > 0)
                            {
                                distanceY = 4;
                            }
                            g0.DrawImage(
                                        this.itemImage,
                                        item.ItemRectangle.Width - 20 + item.ItemRectangle.Left,
                                        item.ItemRectangle.Top - trackBar.Value + distanceY,
                                        itemImage.Width,
                                        itemImage.Height);
                        }
                    }
                    else if (isProduct == false && showItemButton == true && this.downButtonEnabled != null)
                    {
                        // The down-button glyph occupies the 20-pixel strip that OnMouseMove
                        // treats as the item-button (NodeHighlightType.NN) hotspot.
                        if (item.HighlightType == NodeHighlightType.NN)
                        {
                            g0.DrawImage(this.downButtonHover,
                                    item.ItemRectangle.Width - 20 + item.ItemRectangle.Left,
                                    item.ItemRectangle.Top - trackBar.Value + 13,
                                    this.downButtonEnabled.Width,
                                    this.downButtonEnabled.Height);
                        }
                        else
                        {
                            g0.DrawImage(this.downButtonEnabled,
                                    item.ItemRectangle.Width - 20 + item.ItemRectangle.Left,
                                    item.ItemRectangle.Top - trackBar.Value + 13,
                                    this.downButtonEnabled.Width,
                                    this.downButtonEnabled.Height);
                        }
                    }

                    // The front-block glyph sits at the node's top-left, 5 pixels down, and only
                    // childless nodes get it.
                    if (showCursorOverFrontBlock == true)
                    {
                        if (item.Nodes.Count == 0)
                        {
                            if (this.downButtonDisabled != null)
                            {
                                if (this.arrowPanImage != null)
                                {
                                    if (item.Checked == true)
                                    {
                                        g0.DrawImage(
                                            this.arrowPanImage,
                                            item.ItemRectangle.Left,
                                            item.ItemRectangle.Top - trackBar.Value + 5,
                                            this.arrowPanImage.Width,
                                            this.arrowPanImage.Height);
                                    }
                                    else
                                    {
                                        g0.DrawImage(
                                            this.downButtonDisabled,
                                            item.ItemRectangle.Left,
                                            item.ItemRectangle.Top - trackBar.Value + 5,
                                            this.downButtonDisabled.Width,
                                            this.downButtonDisabled.Height);
                                    }
                                }
                            }
                        }
                    }

                    if (isProduct == false)
                    {
                        string propertyName = item.Name;

                        // With an image, a tile's name goes centred in white in the bottom 24
                        // pixels using the control Font. isDrawTitle then keeps it from being
                        // drawn a second time below.
                        Rectangle Range = new Rectangle(item.ItemRectangle.Left, item.ItemRectangle.Bottom - ItemMargin * 6, item.ItemRectangle.Width, ItemMargin * 6);
                        Range.Offset(0, -trackBar.Value);
                        StringFormat sff = new StringFormat();
                        sff.LineAlignment = StringAlignment.Center;
                        sff.Alignment = StringAlignment.Center;
                        g0.DrawString(propertyName, this.Font, Brushes.White, Range, sff);

                        isDrawTitle = true;
                    }
                }

                Brush brush = itemFontBrush;
                // Headers indent their text by 16 pixels plus ExpandedIndent. Other nodes also
                // skip the image width, although that path is reached only by tiles without an
                // image.
                int textIndent = indent + (itemMedia != null ? itemMedia.Width : 0) + (ItemMargin * 4);

                if (isProduct == true)
                {
                    textIndent = indent + (ItemMargin * 4);
                }

                if (!isDrawTitle)
                {
                    // Virtual nodes are drawn in LawnGreen instead of the configured text brush.
                    if (item.Virtual == true)
                    {
                        brush = Brushes.LawnGreen;
                    }
                    g0.DrawString(
                                    item.DisplayName,
                                    ActualPropertyFont,
                                    brush,
                                    textIndent,
                                    item.ItemRectangle.Top + 2 - trackBar.Value);
                }

                // Children are painted before this node's selection overlay, so the overlay is
                // drawn on top of them.
                if (item.Expanded)
                {
                    PaintItem(item.Nodes.ToArray(), g0);
                }

                // Selected item highlighting
                if (item.Selected)
                {
                    // The overlay is inset by 1 pixel. Without focus, its alphas are replaced by
                    // 20 and 50, which dims the selection.
                    Rectangle rect = item.ItemRectangle;
                    rect.Offset(0, -trackBar.Value);
                    rect.Inflate(-1, -1);

                    Color cl4 = itemCheckColor;
                    Color cl5 = itemHoverColor;

                    if (!isFocused)
                    {
                        cl4 = Color.FromArgb(20, this.itemCheckColor);
                        cl5 = Color.FromArgb(50, this.itemHoverColor);
                    }

                    GraphicsPath path4 = RoundedPathHelper.GetRoundedPath(rect, 3);
                    using (Brush fillBrush = new SolidBrush(cl4))
                    {
                        g0.FillPath(fillBrush, path4);
                    }

                    using (Pen borderpn = new Pen(cl5))
                    {
                        g0.DrawPath(borderpn, path4);
                    }
                }

                if (item.IsProduct == true)
                {
                    if (this.IsEdit == true)
                    {
                        // No up button for the first header and no down button for the last. This
                        // relies on Index matching the list position, which OnIndexChange keeps
                        // current.
                        if (item.Index != 0)
                        {
                            if (this.upButtonPositions.ContainsKey(item))
                            {
                                // Button colours brighten HighlightColor by 10 for the fill and 20
                                // for the border, plus 15 more on hover, capped at 255. The
                                // default (40,0,0) gives a fill of (50,10,10) and a border of
                                // (60,20,20), or (65,25,25) and (75,35,35) on hover.
                                int buttonShadowValue = 10;
                                int buttonBorderValue = 20;
                                if (item.UpButtonHover == true)
                                {
                                    buttonShadowValue = buttonShadowValue + 15;
                                    buttonBorderValue = buttonBorderValue + 15;
                                }

                                int valueR3 = Math.Min(255, this.HighlightColor.R + buttonShadowValue);
                                int valueG3 = Math.Min(255, this.HighlightColor.G + buttonShadowValue);
                                int valueB3 = Math.Min(255, this.HighlightColor.B + buttonShadowValue);

                                Color clr13 = Color.FromArgb(valueR3, valueG3, valueB3);

                                int valueR4 = Math.Min(255, this.HighlightColor.R + buttonBorderValue);
                                int valueG4 = Math.Min(255, this.HighlightColor.G + buttonBorderValue);
                                int valueB4 = Math.Min(255, this.HighlightColor.B + buttonBorderValue);

                                Color clr14 = Color.FromArgb(valueR4, valueG4, valueB4);

                                using (SolidBrush fill6 = new SolidBrush(clr13))
                                {
                                    using (Pen border6 = new Pen(clr14))
                                    {
                                        Rectangle up = upButtonPositions[item];
                                        up.Offset(0, -trackBar.Value);
                                        GraphicsPath path45 = RoundedPathHelper.GetRoundedPath(up, 4);
                                        g0.FillPath(fill6, path45);
                                        g0.DrawPath(border6, path45);
                                    }
                                }

                                Color cl30 = Color.Gray;
                                if (item.UpButtonHover)
                                {
                                    cl30 = Color.LightBlue;
                                }

                                int valueR = Math.Min(255, cl30.R + buttonShadowValue);
                                int valueG = Math.Min(255, cl30.G + buttonShadowValue);
                                int valueB = Math.Min(255, cl30.B + buttonShadowValue);

                                Color clr = Color.FromArgb(valueR, valueG, valueB);

                                int valueR2 = Math.Min(255, cl30.R + buttonBorderValue);
                                int valueG2 = Math.Min(255, cl30.G + buttonBorderValue);
                                int valueB2 = Math.Min(255, cl30.B + buttonBorderValue);

                                Color clr2 = Color.FromArgb(valueR2, valueG2, valueB2);

                                using (SolidBrush fill2 = new SolidBrush(clr))
                                {
                                    using (Pen border2 = new Pen(clr2))
                                    {
                                        Rectangle up = upButtonPositions[item];
                                        up.Offset(0, -trackBar.Value);

                                        // Seven-point arrow: the tip at the top centre, shoulders
                                        // at 40% of the height, a shaft between 40% and 60% of the
                                        // width, and the shaft ending a third of the height above
                                        // the bottom. The down arrow mirrors these points
                                        // vertically.
                                        PointF[] points = new PointF[7];
                                        points[0] = new PointF((up.Left + up.Right) / 2, up.Top + up.Height / 8);
                                        points[1] = new PointF(up.Right - up.Width / 8, (float)(up.Top + up.Height * 0.4));
                                        points[2] = new PointF((float)(up.Right - up.Width * 0.4), (float)points[1].Y);
                                        points[3] = new PointF(points[2].X, up.Bottom - up.Height / 3);
                                        points[4] = new PointF((float)(up.Left + up.Width * 0.4), (float)points[3].Y);
                                        points[5] = new PointF(points[4].X, (float)points[1].Y);
                                        points[6] = new PointF(up.Left + up.Width / 8, (float)points[5].Y);

                                        g0.FillPolygon(fill2, points);
                                        g0.DrawPolygon(border2, points);
                                    }
                                }
                            }
                        }

                        if (item.Index < (nativeItems.Count - 1))
                        {
                            if (this.downButtonPositions.ContainsKey(item))
                            {
                                int buttonShadowValue = 10;
                                int buttonBorderValue = 20;
                                if (item.DownButtonHover == true)
                                {
                                    buttonShadowValue = buttonShadowValue + 15;
                                    buttonBorderValue = buttonBorderValue + 15;
                                }

                                int valueR3 = Math.Min(255, this.HighlightColor.R + buttonShadowValue);
                                int valueG3 = Math.Min(255, this.HighlightColor.G + buttonShadowValue);
                                int valueB3 = Math.Min(255, this.HighlightColor.B + buttonShadowValue);

                                Color clr13 = Color.FromArgb(valueR3, valueG3, valueB3);

                                int valueR4 = Math.Min(255, this.HighlightColor.R + buttonBorderValue);
                                int valueG4 = Math.Min(255, this.HighlightColor.G + buttonBorderValue);
                                int valueB4 = Math.Min(255, this.HighlightColor.B + buttonBorderValue);

                                Color clr14 = Color.FromArgb(valueR4, valueG4, valueB4);

                                using (SolidBrush fill6 = new SolidBrush(clr13))
                                {
                                    using (Pen border6 = new Pen(clr14))
                                    {
                                        Rectangle down = downButtonPositions[item];
                                        down.Offset(0, -trackBar.Value);

                                        GraphicsPath path45 = RoundedPathHelper.GetRoundedPath(down, 4);
                                        g0.FillPath(fill6, path45);
                                        g0.DrawPath(border6, path45);
                                    }
                                }

                                Color cl30 = Color.Gray;
                                if (item.DownButtonHover)
                                {
                                    cl30 = Color.LightBlue;
                                }

                                int valueR = Math.Min(255, cl30.R + buttonShadowValue);
                                int valueG = Math.Min(255, cl30.G + buttonShadowValue);
                                int valueB = Math.Min(255, cl30.B + buttonShadowValue);

                                Color clr = Color.FromArgb(valueR, valueG, valueB);

                                int valueR2 = Math.Min(255, cl30.R + buttonBorderValue);
                                int valueG2 = Math.Min(255, cl30.G + buttonBorderValue);
                                int valueB2 = Math.Min(255, cl30.B + buttonBorderValue);

                                Color clr2 = Color.FromArgb(valueR2, valueG2, valueB2);

                                using (SolidBrush fill2 = new SolidBrush(clr))
                                {
                                    using (Pen border2 = new Pen(clr2))
                                    {
                                        Rectangle down = downButtonPositions[item];
                                        down.Offset(0, -trackBar.Value);

                                        PointF[] points = new PointF[7];
                                        points[0] = new PointF((down.Left + down.Right) / 2, down.Bottom - down.Height / 8);
                                        points[1] = new PointF(down.Left + down.Width / 8, (float)(down.Bottom - down.Height * 0.4));
                                        points[2] = new PointF((float)(down.Left + down.Width * 0.4), (float)points[1].Y);
                                        points[3] = new PointF(points[2].X, down.Top + down.Height / 3);
                                        points[4] = new PointF((float)(down.Right - down.Width * 0.4), (float)points[3].Y);
                                        points[5] = new PointF(points[4].X, (float)points[1].Y);
                                        points[6] = new PointF(down.Right - down.Width / 8, (float)points[5].Y);

                                        g0.FillPolygon(fill2, points);
                                        g0.DrawPolygon(border2, points);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
         
        private void OnDoubleClick(object sender, EventArgs e)
        {
            // Runs next to OnItemClick on the same double click. ItemDoubleClick gets false as its
            // keyboard flag, while Return passes true.
            if (this.isEnter)
            {
                Point p = System.Windows.Forms.Control.MousePosition;
                Point cp = this.PointToClient(p);
                TileNode item = GetItemByPosition(cp.X, cp.Y);
                if (item != null && this.ItemDoubleClick != null)
                {
                    this.ItemDoubleClick(this, item, false);
                }
            }
        }

        private void OnMouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Handles the click side of the hotspots. It takes focus, moves the selection to the node
        /// under the cursor and raises the event that matches the HighlightType from the last mouse
        /// move. It returns true only for the item-button hotspot in edit mode, which stops
        /// OnItemClick from also running OnAction.
        /// </summary>
        private bool IsPlusDevice(int MouseX, int MouseY)
        {
            bool IsPlus = false;

            Focus();
            selectedItem = null;

            TileNode si = GetItemByPosition(MouseX, MouseY);

            DeselectItem(nativeItems.ToArray());
            if (si != null)
            {
                si.Selected = true;
                selectedItem = si;

                if (si.HighlightType == NodeHighlightType.NN)
                {
                    if (this.IsEdit)
                    {
                        this.OnHideTracker(this, si);
                        IsPlus = true;
                    }
                    else
                    {
                        // Outside edit mode, the item button raises TrackBarHover for a Loaded
                        // node and TrackBarMouseDown otherwise, passing the node's Tag.
                        if (si.Loaded)
                            this.OnTrackBarHover(this, si.Tag);
                        else
                            this.OnTrackBarMouseDown(this, si.Tag);
                    }
                }
                else if (si.HighlightType == NodeHighlightType.CN)
                {
                    this.OnTrackBarMouseDown(this, si.Tag);
                }
            }

            // A click on a reorder button raises DownDragPressed with the header and its
            // neighbour, looked up in nativeItems by Index minus or plus one. Indexes out of range
            // raise nothing.
            TileNode UpItem = GetUpHoverItem(MouseX, MouseY);
            if (UpItem != null)
            {
                int index = UpItem.Index - 1;
                if (index >= 0)
                {
                    TileNode posItem2 = nativeItems[index];
                    if (this.DownDragPressed != null)
                        this.DownDragPressed(UpItem, posItem2);
                }
            }

            TileNode DownItem = GetDownHoverItem(MouseX, MouseY);
            if (DownItem != null)
            {
                int index = DownItem.Index + 1;
                if (index < nativeItems.Count)
                {
                    TileNode posItem2 = nativeItems[index];
                    if (this.DownDragPressed != null)
                        this.DownDragPressed(DownItem, posItem2);
                }
            }

            Invalidate();

            return IsPlus;
        }

        public void OnIndexChange()
        {
            // Renumbers Index by list position at every level, with children numbered within their
            // parent. Call it after reordering so the reorder buttons and IsPlusDevice find the
            // right neighbours.
            this.OnChangeIndex(nativeItems.ToArray());
        }

        private void OnChangeIndex(TileNode[] posItems)
        {
            for (int i = 0; i < posItems.Length; i++)
            {
                posItems[i].Index = i;
                this.OnChangeIndex(posItems[i].Nodes.ToArray());
            }
        }

        /// <summary>
        /// Return raises ItemDoubleClick for the selected item with the keyboard flag set, and Space
        /// runs the same action as a click. Page, Home and End keys move only the scroll position, not
        /// the selection.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // With no selection nothing is raised, and SetAccessibleDescription ignores a
                    // null node.
                    if (this.selectedItem != null && this.ItemDoubleClick != null)
                        this.ItemDoubleClick(this, this.selectedItem, true);
                    SetAccessibleDescription(this.selectedItem);
                    break;
                case Keys.Space:
                    this.OnAction(this.selectedItem, true);
                    SetAccessibleDescription(this.selectedItem);
                    break;
                case Keys.PageUp:
                    this.trackBar.Value -= this.trackBar.LargeChange;
                    this.Invalidate();
                    break;
                case Keys.PageDown:
                    this.trackBar.Value += this.trackBar.LargeChange;
                    this.Invalidate();
                    break;
                case Keys.End:
                    // Scrolls so the last page fills the view, using the same Maximum minus
                    // LargeChange limit as the layout clamp.
                    this.trackBar.Value = this.trackBar.Maximum - this.trackBar.LargeChange;
                    this.Invalidate();
                    break;
                case Keys.Home:
                    this.trackBar.Value = 0;
                    this.Invalidate();
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            bool flag = false;

            // Arrow keys are handled here, before normal key processing would use them to move
            // focus to another control. Left acts like Up and Right like Down, and returning true
            // marks the key as handled.
            if (msg.Msg == 0x100 || msg.Msg == 0x0104)
            {
                switch (keyData)
                {
                    case Keys.Up:
                    case Keys.Left:
                        this.SchrollUp();
                        flag = true;
                        break;
                    case Keys.Right:
                    case Keys.Down:
                        this.SchrollDown();
                        flag = true;
                        break;
                }
            }

            if (flag == true)
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void SetAccessibleDescription(TileNode SelectedItem)
        {
            if (SelectedItem != null)
            {
                // For a tile, the group name becomes the accessible name and the tile name the
                // description. Headers get an empty name so only their own name is announced.
                if (SelectedItem.IsProduct == false)
                {
                    if (SelectedItem.Parent != null)
                    {
                        this.AccessibleName = SelectedItem.Parent.Name;
                    }
                    else
                    {
                        this.AccessibleName = "";
                    }
                    this.AccessibleDescription = SelectedItem.Name;
                }
                else
                {
                    this.AccessibleName = "";
                    this.AccessibleDescription = SelectedItem.Name;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the second DoubleClick handler, OnDoubleClick, next to the OnItemClick one from the
        /// constructor. It also wires an empty MouseClick handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.MouseClick += new MouseEventHandler(this.OnMouseClick);

            this.ResumeLayout(false);
        }
    }
}
