/*
 * Lays out, paints and drives a scrollable tree of nodes held in _nodes. Nodes with IsProduct set
 * become full-width header rows, and the others become fixed-size cards packed left to right into
 * wrapping rows beneath their parent. GenerateNodePositions computes every ItemRectangle in
 * content coordinates, along with the move-button rectangles and the scroll range, and it must run
 * again after nodes, sizes, expansion or the lock state change. DrawItems subtracts the scroll
 * value to paint, and FindNode adds it back to hit-test client points. Mouse movement records
 * Hovered and HighlightType on nodes, and the following click reads them to choose between
 * selecting, expanding and raising events. Keyboard, wheel and arrow navigation move _nodeSelected
 * through the same tree and scroll it into view with BringIntoView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace A
{
    /// <summary>
    /// Keeps selection, focus, layout and scroll state in its fields, while the per-node flags it
    /// reads (Selected, Hovered, HighlightType, UpButtonHover, DownButtonHover) live on the nodes
    /// and are reset across the whole tree before being set again.
    /// </summary>
    public class BoardView : Control
    {
        #region Private Fields
        /// <summary>
        /// Scroll bar docked on the right. Its Value is the offset between the content coordinates
        /// stored in every ItemRectangle and client coordinates, and its Width is subtracted from
        /// every row width.
        /// </summary>
        private MorphScrollBar _ViewScroll = new MorphScrollBar();
        /// <summary>
        /// True between MouseEnter and MouseLeave. The click handlers ignore clicks while it is
        /// false, and ExpandNode needs either this or _hasFocus.
        /// </summary>
        private bool _hasMouseFocus;
        /// <summary>
        /// Follows Enter and Leave. It picks the stronger selection colors in DrawItems and lets
        /// Space expand nodes without the pointer being inside the control.
        /// </summary>
        private bool _hasFocus;
        private string _backText;
        private List<TileNode> _nodes;
        private TileNode _nodeSelected;
        private int _backTextMargin;
        /// <summary>
        /// Both heights stay 0 until the TextFont or SmallTextFont setter runs. Product rows are
        /// _smallTextHeight + 4 high, so with no SmallTextFont assigned each product row is only 4
        /// pixels tall.
        /// </summary>
        private float _textHeight;
        private float _smallTextHeight;
        /// <summary>
        /// Total content height built up by GenerateNodeRectangle, starting at 12, which becomes
        /// the scroll bar Maximum.
        /// </summary>
        private int _cachedHeight;
        private Font _textFont = new Font(SystemFonts.DefaultFont.FontFamily, 9f);
        private Font _smallTextFont = new Font(SystemFonts.DefaultFont.FontFamily, 15.25f);
        private Font _textFontUnderline = new Font(SystemFonts.DefaultFont.FontFamily, 9f, FontStyle.Underline);
        private Font _backTextFont = new Font(SystemFonts.DefaultFont.FontFamily, 30f, FontStyle.Bold);
        private Image _boardImageExpand;
        private Image _boardImageClose;
        private Image _boardImage;
        private Image _boardHoverImage;
        private Image _boardHighlightImage;
        private Image _boardDuoImage;
        private Image _leafCloseImage;
        private Image _leafCloseHoverImage;
        private Image _uncheckedImage;
        private Image _checkedImage;
        private Image _leafExpandHoverImage;
        private Image _leafExpandImage;
        private Color _productColor;
        private Color _overProductColor;
        private Color _backOverProductColor;
        private Brush _backOverProductColorBrush;
        private Color _textColor;
        private Brush _textBrush;
        private Color _backOverBrushColor;
        private Brush _backOverBrush;
        private Color _outlineColor;
        private Pen _outlinePen;
        /// <summary>
        /// While locked, rows narrow by 40 pixels for the move buttons, the background becomes
        /// _listLockColor, hovering sets no body (NodeHighlightType.MN) highlight, and a click in the mute zone
        /// raises NodeClicked instead of CreateDuo or RemoveDuo.
        /// </summary>
        private bool _listLocked;
        private Color _listLockColor;
        private Image _scrollUpImage;
        private Image _scrollDownImage;
        private bool _CanMute;
        /// <summary>
        /// Layout cursor holding the last node placed by GenerateNodeRectangle; its rectangle
        /// decides whether the next card joins the same row or starts a new one, and
        /// GenerateNodePositions resets it to null before each pass.
        /// </summary>
        private TileNode _previousChannel;
        /// <summary>
        /// Card size in pixels for every non-product node; a change takes effect on the next
        /// GenerateNodePositions.
        /// </summary>
        private int _itemWidth = 120;
        private int _itemHeight = 100;
        /// <summary>
        /// Move-button rectangles of product nodes, keyed by node and stored in content
        /// coordinates; GenerateNodePositions clears and refills both, and hit tests and painting
        /// shift them by the scroll value.
        /// </summary>
        private Dictionary<TileNode, Rectangle> _upButtons = new Dictionary<TileNode, Rectangle>();
        private Dictionary<TileNode, Rectangle> _downButtons = new Dictionary<TileNode, Rectangle>();
        private IContainer components;

        /// <summary>
        /// Suffix appended by ResizeNode to names that had to be cut short.
        /// </summary>
        private readonly string _textDots = KD.UN(6979);
        /// <summary>
        /// Sample text whose measured height GetCharHeight returns as the line height of a font.
        /// </summary>
        private readonly string _textHeightItems = KD.UN(7179);
        private readonly string _scrollUpImageMame = KD.UN(7048);
        private readonly string _scrollDownImageName = KD.UN(7144);
        /// <summary>
        /// Resource prefix joined with the two image names above when LoadScrollBarImages reads the
        /// manifest resources.
        /// </summary>
        private readonly string _scrollGlyphImageFolder = KD.UN(7075);
        #endregion

        /// <summary>
        /// Configures the scroll bar and wires the event handlers, then turns on user painting with
        /// double buffering so the full clear-and-redraw in OnPaint does not flicker, and finally
        /// creates the default colors and brushes.
        /// </summary>
        public BoardView()
        {
            SuspendLayout();
            _ViewScroll.ArrowColor = SystemColors.WindowText;
            _ViewScroll.BackColor = Color.Transparent;
            _ViewScroll.ImageUpButton = null;
            _ViewScroll.ImageDownButton = null;
            _ViewScroll.ImageTrackerTop = null;
            _ViewScroll.ImageThumb = null;
            _ViewScroll.ImageTrackerBottom = null;
            _ViewScroll.ImageTracker = null;
            _ViewScroll.Value = 0;
            _ViewScroll.Dock = DockStyle.Right;
            // Starting values only; ResizeNodes and GenerateNodePositions set LargeChange to the
            // client height, so a page is one screen.
            _ViewScroll.SmallChange = 16;
            _ViewScroll.Location = new Point(184, 0);
            _ViewScroll.Maximum = 100;
            _ViewScroll.Name = KD.UN(7027);
            _ViewScroll.LargeChange = 30;
            _ViewScroll.UpButtonColor = SystemColors.Control;
            _ViewScroll.Size = new Size(16, 100);
            _ViewScroll.TabIndex = 0;
            _ViewScroll.TabStop = false;
            _ViewScroll.ImageThumbClick = null;
            _ViewScroll.ImageUpButtonOver = null;
            _ViewScroll.ImageDownButtonOver = null;
            _ViewScroll.ImageUpButtonClick = null;
            _ViewScroll.ImageThumbOver = null;
            _ViewScroll.ImageDownButtonClick = null;
            _ViewScroll.TrackerColor = SystemColors.ControlLight;
            // A move of the bar repaints through RecalculateAndRedraw; the keys and BringIntoView
            // set Value and invalidate by themselves.
            _ViewScroll.ValueChanged += new ScrollValueChangedHandler(RecalculateAndRedraw);
            Controls.Add(_ViewScroll);
            // The control Font is used only for the card names drawn under each image; other text
            // uses TextFont or SmallTextFont.
            Font = new Font(KD.UN(6112), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            TabStop = true;
            // Click and DoubleClick share Control_Click, and InitializeComponent also hooks
            // MonitoringTreeView_DoubleClick, so a double click runs the select-or-expand path and
            // raises AfterExpandNode.
            Click += Control_Click;
            DragDrop += Control_DragDrop;
            DragEnter += Control_DragEnter;
            DoubleClick += Control_Click;
            Enter += Control_Enter;
            Leave += Control_Leave;
            MouseDown += RightMouseButtonclicked;
            MouseEnter += Control_MouseEnter;
            MouseLeave += Control_MouseLeave;
            MouseMove += Control_MouseMove;
            Resize += Control_Resize;
            ResumeLayout(false);

            InitializeComponent();

            // DoubleBuffer with AllPaintingInWmPaint makes OnPaint draw into an off-screen buffer,
            // ResizeRedraw repaints on every size change, and Selectable lets the control take
            // focus so the key handlers run.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);

            // The list and brushes must exist before any property setter, layout or paint touches
            // them.
            _nodes = new List<TileNode>();
            _textColor = Color.Black;
            _textBrush = new SolidBrush(_textColor);
            _productColor = Color.FromArgb(60, 100, 200, 255);
            _overProductColor = Color.FromArgb(120, 100, 200, 255);
            _listLockColor = Color.FromArgb(40, 0, 0);
            _backOverProductColor = Color.FromArgb(120, Color.Yellow);
            _backOverProductColorBrush = new SolidBrush(_backOverProductColor);
            _backOverBrushColor = Color.Black;
            _backOverBrush = new SolidBrush(_backOverBrushColor);
            _outlineColor = Color.FromArgb(40, 40, 40);
            _outlinePen = new Pen(_outlineColor);

            // The wheel moves the selection rather than the scroll bar; see Control_MouseWheel.
            MouseWheel += Control_MouseWheel;
            _hasMouseFocus = false;
        }

        #region Events
        /// <summary>
        /// Occurs when a node is double clicked or the Return key is pressed
        /// </summary>
        public event ItemActivateHandler AfterExpandNode;
        /// <summary>
        /// Occurs when a node without child nodes is activated
        /// </summary>
        public event ItemKeyHandler AfterSelectNode;
        /// <summary>
        /// Occurs when the control gets the focus
        /// </summary>
        public event SenderHandler Load;
        /// <summary>
        /// Occurs when the button of a loaded node is clicked
        /// </summary>
        public event NodeButtonHandler CreateDuo;
        /// <summary>
        /// Occurs when the button of a node that is not loaded is clicked
        /// </summary>
        public event ObjectItemHandler RemoveDuo;
        /// <summary>
        /// Occurs when right mouse button is clicked over a node
        /// </summary>
        public event ItemPointHandler ShowContextMenu;
        /// <summary>
        /// Occurs when the button of a node is clicked while the list is locked
        /// </summary>
        public event ItemEventHandler NodeClicked;
        /// <summary>
        /// Occurs when a move button of a node is clicked
        /// </summary>
        public event ItemMoveHandler NodeMoved;
        #endregion

        #region Public Fields
        /// <summary>
        /// Gets the list of nodes
        /// </summary>        
        public List<TileNode> Nodes { get { return _nodes; } }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the ViewScroll component
        /// </summary>
        [Browsable(false)]
        public MorphScrollBar ViewScroll { get { return _ViewScroll; } }
        /// <summary>
        /// Gets or Sets the default color of the scroll bar
        /// </summary>
        [DefaultValueAttribute(typeof(System.Drawing.SystemColors), "Control")]
        public Color BarColor
        {
            // BarColor, ThumbColor and ArrowColor only forward to the scroll bar and store nothing
            // here.
            get { return _ViewScroll.UpButtonColor; }
            set { _ViewScroll.UpButtonColor = value; }
        }
        /// <summary>
        /// Gets or Sets the thumb color of the scroll bar
        /// </summary>
        [DefaultValueAttribute(typeof(System.Drawing.SystemColors), "ControlLight")]
        public Color ThumbColor
        {
            get { return _ViewScroll.TrackerColor; }
            set { _ViewScroll.TrackerColor = value; }
        }
        /// <summary>
        /// Gets or Sets the arrow color of the scroll bar
        /// </summary>
        [DefaultValueAttribute(typeof(System.Drawing.SystemColors), "WindowText")]
        public Color ArrowColor
        {
            get { return _ViewScroll.ArrowColor; }
            set { _ViewScroll.ArrowColor = value; }
        }
        /// <summary>
        /// Gets or Sets whether the hand cursor and the check images are shown in front of nodes without child nodes
        /// </summary>
        public bool ShowCursorOverFrontBlock { get; set; }
        /// <summary>
        /// Gets or Sets whether the mute icon is shown on channel nodes
        /// </summary>
        public bool CanMute { get { return _CanMute; } set { _CanMute = value; } }
        /// <summary>
        /// Gets the currently selected node
        /// </summary>
        public TileNode SelectedNode { get { return _nodeSelected; } }
        /// <summary>
        /// Gets or Sets the background text
        /// </summary>
        public string BackText { get { return _backText; } set { _backText = value; } }
        /// <summary>
        /// Gets or Sets the margin before the text of a node
        /// </summary>
        public Int32 BackTextMargin { get { return _backTextMargin; } set { _backTextMargin = value; } }
        /// <summary>
        /// Gets or Sets the default text color
        /// </summary>
        public Color TextColor { get { return _textColor; } set { _textColor = value; _textBrush = new SolidBrush(_textColor); } }
        /// <summary>
        /// Gets or Sets whether the list should be locked for duo/device changed
        /// </summary>
        public Boolean ListLocked
        {
            get { return _listLocked; }
            // Clears every Selected flag, then rebuilds the layout, since rows change width by 40
            // pixels and the move buttons move with the lock state.
            set { _listLocked = value; SetSelected(_nodes.ToArray()); GenerateNodePositions(); Invalidate();  }
        }
        /// <summary>
        /// Gets or Sets the back color used while the list is locked
        /// </summary>
        public Color ListLockColor
        {
            get { return _listLockColor; }
            // Besides storing the lock color, this replaces _textBrush, so node names drawn by
            // DrawItems take the lock color until TextColor is set again.
            set { _listLockColor = value; _textBrush = new SolidBrush(_listLockColor); }
        }
        /// <summary>
        /// Gets or Sets the default duo 'Expand' image
        /// </summary>
        public Image BoardImageExpand { get { return _boardImageExpand; } set { _boardImageExpand = value; } }
        /// <summary>
        /// Gets or Sets the default duo 'Hide' image
        /// </summary>
        public Image BoardImageClose { get { return _boardImageClose; } set { _boardImageClose = value; } }
        /// <summary>
        /// Gets or Sets the default channel image
        /// </summary>
        public Image BoardImage { get { return _boardImage; } set { _boardImage = value; } }
        /// <summary>
        /// Gets or Sets the default channel hover image
        /// </summary>
        public Image BoardHoverImage { get { return _boardHoverImage; } set { _boardHoverImage = value; } }
        /// <summary>
        /// Gets or Sets the default channel highlight image
        /// </summary>
        public Image BoardHighlightImage { get { return _boardHighlightImage; } set { _boardHighlightImage = value; } }
        /// <summary>
        /// Gets or Sets the default duo image
        /// </summary>
        public Image BoardDuoImage { get { return _boardDuoImage; } set { _boardDuoImage = value; } }
        /// <summary>
        /// Gets or Sets the mute image of a channel
        /// </summary>
        public Image LeafCloseImage { get { return _leafCloseImage; } set { _leafCloseImage = value; } }
        /// <summary>
        /// Gets or Sets the mute image of a channel when the mouse is over it
        /// </summary>
        public Image LeafCloseHoverImage { get { return _leafCloseHoverImage; } set { _leafCloseHoverImage = value; } }
        /// <summary>
        /// Gets or Sets the image shown on virtual nodes while the list is locked
        /// </summary>
        public Image LeafExpandHoverImage { get { return _leafExpandHoverImage; } set { _leafExpandHoverImage = value; } }
        /// <summary>
        /// Gets or Sets the leaf expand image
        /// </summary>
        public Image LeafExpandImage { get { return _leafExpandImage; } set { _leafExpandImage = value; } }
        /// <summary>
        /// Gets or Sets the image of an unchecked node
        /// </summary>
        public Image UncheckedImage { get { return _uncheckedImage; } set { _uncheckedImage = value; } }
        /// <summary>
        /// Gets or Sets the image of a checked node
        /// </summary>
        public Image CheckedImage { get { return _checkedImage; } set { _checkedImage = value; } }
        /// <summary>
        /// Gets or Sets the selection color
        /// </summary>
        public Color ProductColor
        {
            get { return _productColor; }
            set
            {
                Color productColor = value;
                // The alpha of the passed color is replaced: the fill keeps alpha 40 and the
                // outline alpha 100, so Color.Red becomes (40,255,0,0) and (100,255,0,0), and the
                // getter returns the alpha-40 fill.
                _productColor = Color.FromArgb(40, productColor.R, productColor.G, productColor.B);
                _overProductColor = Color.FromArgb(100, productColor.R, productColor.G, productColor.B);
            }
        }
        /// <summary>
        /// Gets or Sets the hover color of a channel
        /// </summary>
        public Color OverProductColor
        {
            get { return _backOverProductColor; }
            set
            {
                Color overProductColor = value;
                // FromArgb(120, color) keeps the RGB and sets alpha 120; the brush fills the halo
                // drawn 2 pixels around a hovered card.
                _backOverProductColor = Color.FromArgb(120, overProductColor);
                _backOverProductColorBrush = new SolidBrush(_backOverProductColor);
            }
        }
        /// <summary>
        /// Gets or Sets the default channel back color
        /// </summary>
        public Color OverBackColor
        {
            get { return _backOverBrushColor; }
            set { _backOverBrushColor = value; _backOverBrush = new SolidBrush(_backOverBrushColor); }
        }
        /// <summary>
        /// Gets or Sets the default channel outline color
        /// </summary>
        public Color OutlineColor { get { return _outlineColor; } set { _outlineColor = value; _outlinePen = new Pen(_outlineColor); } }
        /// <summary>
        /// Gets or Sets the default channel text font
        /// </summary>
        public Font TextFont
        {
            get { return _textFont; }
            set
            {
                _textFont = value;
                if (_textFont != null)
                {
                    // Re-measures the line height; the underline variant is always bold and
                    // underlined, whatever style the assigned font has.
                    _textHeight = GetCharHeight(_textFont);
                    _textFontUnderline = new Font(value, FontStyle.Bold | FontStyle.Underline);
                }
            }
        }
        /// <summary>
        /// Gets or Sets the default duo text font
        /// </summary>
        public Font SmallTextFont
        {
            get { return _smallTextFont; }
            set
            {
                _smallTextFont = value;
                // Product row height derives from this value, and a null font leaves it 0 because
                // GetCharHeight returns 0 for null.
                _smallTextHeight = GetCharHeight(_smallTextFont);
            }
        }
        /// <summary>
        /// Gets or Sets the default background text font
        /// </summary>
        public Font BackTextFont { get { return _backTextFont; } set { _backTextFont = value; } }
        /// <summary>
        /// Gets or Sets the width of a channel
        /// </summary>
        public int ItemWidth { get { return _itemWidth; } set { _itemWidth = value; } }
        /// <summary>
        /// Gets or Sets the height of a channel
        /// </summary>
        public int ItemHeight { get { return _itemHeight; } set { _itemHeight = value; } }
        #endregion

        #region Public Method
        public void SortNodes()
        {
            var sortedNodes = from g in _nodes
                              where g.Nodes.Count > 0
                              orderby g.DisplayName
                              select g;
        }

        /// <summary>
        /// Selects and expands the clicked node
        /// </summary>
        private void Control_Click(object sender, EventArgs e)
        {
            // Click carries no coordinates, so the pointer position is read from
            // Control.MousePosition; nothing happens while the pointer is outside the control.
            if (_hasMouseFocus)
            {
                Point mousePosition = Control.MousePosition;
                Point clientMousePosition = PointToClient(mousePosition);

                // HighlightType on the found node was set by the last Control_MouseMove.
                // Control_MouseDown selects the node, acts on its buttons and returns true only
                // when a locked list handled a mute-zone click.
                TileNode findNode = FindNode(clientMousePosition.X, clientMousePosition.Y);
                bool handled = Control_MouseDown(clientMousePosition.X, clientMousePosition.Y);

                if (findNode != null)
                {
                    // Clicks on the front block and handled clicks stop here. Otherwise ExpandNode
                    // toggles a parent or raises AfterSelectNode, and the node is selected and
                    // scrolled into view only when that returns true.
                    if (findNode.HighlightType != NodeHighlightType.CN && !handled && ExpandNode(findNode, false))
                    {
                        Edit_Control_Selected(findNode);
                    }
                }
            }
        }

        /// <summary>
        /// Dropped data is forwarded only when the parent is the main window; with any other parent
        /// nothing happens.
        /// </summary>
        private void Control_DragDrop(object sender, DragEventArgs e)
        {
            MainForm mf = this.Parent as MainForm;
            if (mf != null)
            {
                mf.dzm(e);
            }
        }

        /// <summary>
        /// Copy is allowed only when the main window accepts the data; with a different parent the
        /// Effect is left as it came in.
        /// </summary>
        private void Control_DragEnter(object sender, DragEventArgs e)
        {
            MainForm mf = this.Parent as MainForm;

            if (mf != null)
            {
                if (mf.MY(e))
                {
                    e.Effect = DragDropEffects.Copy; // OK to drop 
                }
                else
                {

                    e.Effect = DragDropEffects.None; // Drop disabled.
                }
            }


        }

        /// <summary>
        /// The control got the focus
        /// </summary>
        protected void Control_Enter(object sender, EventArgs e)
        {
            // _hasFocus is set before Load is raised and before the repaint, so handlers and
            // DrawItems already see the focused state.
            _hasFocus = true;

            if (Load != null)
                Load(this);

            Refresh();
        }

        /// <summary>
        /// The control lost the focus, so the hover state is cleared
        /// </summary>
        protected void Control_Leave(object sender, EventArgs e)
        {
            // Hover halos are cleared across the whole tree when focus is lost; the selection
            // stays but is drawn lighter once _hasFocus is false.
            SetBackHover(_nodes.ToArray());
            _hasFocus = false;

            Refresh();
        }

        /// <summary>
        /// Shows the context menu when the right mouse button is pressed
        /// </summary>
        private void RightMouseButtonclicked(object sender, MouseEventArgs e)
        {
            // Only the right button opens a context menu; left clicks go through the Click event.
            if (e.Button == MouseButtons.Right)
            {
                RightMouseButtonProcess();// Show ContextMenu for selected nodes
            }
        }

        /// <summary>
        /// We need to know when the mouse enters our control
        /// </summary>
        private void Control_MouseEnter(object sender, EventArgs e)
        {
            _hasMouseFocus = true;
        }

        /// <summary>
        /// When the mouse pointer leaves the control the highlights are cleared
        /// </summary>
        private void Control_MouseLeave(object sender, EventArgs args)
        {
            // With _hasMouseFocus false, later Click and DoubleClick events are ignored until the
            // pointer returns, and resetting HighlightType removes every button highlight.
            _hasMouseFocus = false;

            HighlightNodes(_nodes.ToArray());
           
            Invalidate();
        }

        /// <summary>
        /// A child is removed from its parent's list and a root from _nodes. The layout is not
        /// rebuilt here, so GenerateNodePositions and SortNodeIndex must follow for rectangles and
        /// move buttons to match.
        /// </summary>
        public void RemoveNode(TileNode node)
        {
            if (node.Parent != null)
            {
                node.Parent.Nodes.Remove(node);
                return;
            }

            _nodes.Remove(node);
        }

        /// <summary>
        /// The target index is read before node is removed, so a node moving down lands after the
        /// target: in [A,B,C], moving A onto C gives index 2, then [B,C], then [B,C,A]; moving C
        /// onto A gives [C,A,B]. Matching is by Name, so the first node with the target's name
        /// wins, and a name not in _nodes gives -1, which List.Insert rejects with
        /// ArgumentOutOfRangeException. The moved node is marked Selected without clearing other
        /// selections.
        /// </summary>
        public void MoveNode(TileNode node, TileNode target)
        {
            int index = _nodes.FindIndex(n => n.Name == target.Name);
            _nodes.Remove(node);
            _nodes.Insert(index, node);
            node.Selected = true;
        }

        /// <summary>
        /// Moves only when both nodes are non-products, and both must have a Parent. As in MoveNode
        /// the index is taken before removal, so within one parent [A,B,C] moving A onto C yields
        /// [B,C,A]. If the target's name is not found in its parent's list, nothing moves.
        /// </summary>
        public void MoveChannel(TileNode node, TileNode target)
        {
            if (!target.IsProduct)
            {
                if (!node.IsProduct)
                {
                    TileNode targetParent = target.Parent;
                    TileNode nodeParent = node.Parent;
                    int index = targetParent.Nodes.FindIndex(n => n.Name == target.Name);
                    if (index != -1)
                    {
                        nodeParent.Nodes.Remove(node);
                        targetParent.Nodes.Insert(index, node);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a node with the same name and parent, shares the source's child nodes, Tag and
        /// image, and always marks the copy Virtual, which gives it the locked-state icon in
        /// DrawItems. With after false the copy goes before the target, otherwise after it: in
        /// [A,B,C] with target B, after gives [A,B,copy,C].
        /// </summary>
        public void CopyChannel(TileNode node, TileNode target, bool after = false)
        {
            if (!target.IsProduct)
            {
                if (!node.IsProduct)
                {
                    TileNode copy = new TileNode(node.Parent, node.Name, false);
                    copy.Loaded = node.Loaded;
                    copy.Nodes.AddRange(node.Nodes);
                    copy.Tag = node.Tag;
                    copy.Virtual = node.Virtual;
                    copy.BoardImage = node.BoardImage;
                    copy.Virtual = true;

                    TileNode parent = target.Parent;
                    int index = parent.Nodes.FindIndex(n => n.Name == target.Name);
                    copy.Parent = parent;

                    if (after)
                    {
                        if (parent.Nodes.Count > index)
                        {
                            parent.Nodes.Insert(index + 1, copy);
                            return;
                        }

                        parent.Nodes.Add(copy);
                        return;
                    }

                    parent.Nodes.Insert(index, copy);
                }
            }
        }

        /// <summary>
        /// Gets the pair of nodes around the given position
        /// </summary>
        public List<TileNode> GetNodesAround(int X, int Y)
        {
            // Returns the two channel cards around an insertion point at client position (X, Y),
            // or a single product node. A missing neighbour is filled with a placeholder that has
            // an empty name and no parent, so a channel result is always a pair. The 20-pixel
            // probes span the 12-pixel gap between cards: with cards at 12–132 and 144–264, X =
            // 138 hits nothing, X − 20 = 118 hits the left card and X + 20 = 158 the right one,
            // giving [left, right].
            List<TileNode> result = new List<TileNode>();
            TileNode findNode = FindNode(X, Y);

            if (findNode == null)
            {
                TileNode leftNode = FindNode(X - 20, Y);
                if (leftNode != null)
                {
                    result.Add(leftNode);

                    TileNode rightNode = FindNode(X + 20, Y);
                    if (rightNode != null)
                    {
                        result.Add(rightNode);
                    }
                    else if (!leftNode.IsProduct)
                    {
                        // No card directly to the right, so the pair is completed from the
                        // following sibling in the list, which may sit on the next row; if it is
                        // absent, a product or from another parent, a placeholder ends the pair.
                        TileNode next = GetNextNode(leftNode.Parent.Nodes, leftNode);
                        if (next != null && !next.IsProduct && next.Parent == leftNode.Parent)
                            result.Add(next);
                        else
                            result.Add(new TileNode(null, string.Empty, false));
                    }
                }
                else
                {
                    TileNode rightNode = FindNode(X + 20, Y);
                    if (rightNode != null)
                    {
                        // Nothing directly to the left, so the previous sibling, or a placeholder
                        // when it does not qualify, becomes the first element of the pair.
                        TileNode previous = GetPreviousNode(rightNode.Parent.Nodes, rightNode);
                        if (previous != null && !previous.IsProduct && previous.Parent == rightNode.Parent)
                            result.Add(previous);
                        else
                            result.Add(new TileNode(null, string.Empty, false));

                        result.Add(rightNode);
                    }
                }
            }
            else if (!findNode.IsProduct)
            {
                // Over a card, its horizontal centre splits the pair: with Left 12 and Width 120
                // the centre is 72, so X = 50 pairs the previous sibling with the card and X = 100
                // pairs the card with the next one.
                int center = findNode.ItemRectangle.Left + findNode.ItemRectangle.Width / 2;

                if (X < center)
                {
                    TileNode previous = GetPreviousNode(findNode.Parent.Nodes, findNode);
                    if (previous != null && !previous.IsProduct && previous.Parent == findNode.Parent)
                        result.Add(previous);
                    else
                        result.Add(new TileNode(null, string.Empty, false));

                    result.Add(findNode);
                }
                else
                {
                    result.Add(findNode);

                    TileNode next = GetNextNode(findNode.Parent.Nodes, findNode);
                    if (next != null && !next.IsProduct && next.Parent == findNode.Parent)
                        result.Add(next);
                    else
                        result.Add(new TileNode(null, string.Empty, false));
                }
            }
            else
            {
                // Over a product row only that row is returned.
                result.Add(findNode);
            }

            return result;
        }

        /// <summary>
        /// Public hit test in client coordinates; the scroll value is added so the point is
        /// compared in the content coordinates of ItemRectangle.
        /// </summary>
        public TileNode FindNode(int X, int Y)
        {
            return FindNode(X, Y + _ViewScroll.Value, _nodes.ToArray());
        }

        /// <summary>
        /// Highlights the node under the mouse pointer
        /// </summary>
        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            // Every move starts from a clean state: the default cursor and no Hovered flag or
            // HighlightType anywhere in the tree, so only the node under the pointer ends up
            // marked.
            Cursor = Cursors.Default;

            SetBackHover(_nodes.ToArray());
            HighlightNodes(_nodes.ToArray());

            TileNode findNode = FindNode(e.X, e.Y); // Get the node that is being hovered

            if (findNode != null)
            {
                // Zones are tried in order (mute button, front block, body), and buttonHit stops a
                // later zone from overwriting an earlier one. The mute zone is the rightmost 20
                // pixels of the top 30 and needs CanMute: for a card with Left 12 and Width 120 it
                // starts at X > 112.
                bool buttonHit = false;

                // The mouse pointer is over the mute button
                if (e.X > (findNode.ItemRectangle.Width + findNode.ItemRectangle.Left) - 20)
                {
                    if (e.Y < findNode.ItemRectangle.Top - _ViewScroll.Value + 30 && _CanMute)
                    {
                        Cursor = Cursors.Hand;
                        findNode.HighlightType = NodeHighlightType.NN;
                        buttonHit = true;
                    }
                }

                // The mouse pointer is over the front block
                if (!buttonHit && e.X < (findNode.ItemRectangle.Left + 20))
                {
                    // The front block is the top-left 20 by 20 pixels of a node with no children.
                    // It is marked NodeHighlightType.CN even when ShowCursorOverFrontBlock is off,
                    // since that flag controls only the hand cursor.
                    if (e.Y < findNode.ItemRectangle.Top - _ViewScroll.Value + 20)
                    {
                        if (findNode.Nodes.Count == 0)
                        {
                            if (ShowCursorOverFrontBlock)
                                Cursor = Cursors.Hand;
                            findNode.HighlightType = NodeHighlightType.CN;
                            buttonHit = true;
                        }
                    }
                }

                // The mouse pointer is over the status panel
                if (!buttonHit && !_listLocked)
                    findNode.HighlightType = NodeHighlightType.MN;

                // Only cards get the hover halo; product rows never set Hovered.
                if (!findNode.IsProduct)
                {
                    findNode.Hovered = true;
                }

                // Accessible name and description follow the hovered node; moving off all nodes
                // clears only the description.
                UpdateAccessibleText(findNode);
            }
            else
            {
                
                //We are not over a node, so clear the text
                this.AccessibleDescription = "";
            }

            // If move buttons are shown then find them and highlight
            if (_listLocked)
            {
                // Each lookup resets the hover flags of all its buttons and sets the one under the
                // pointer. GetDownHighlightButton works on _upButtons and sets UpButtonHover,
                // while GetUpHighlightButton works on _downButtons and sets DownButtonHover.
                TileNode upButton = GetDownHighlightButton(e.X, e.Y);
                if (upButton != null)
                    upButton.UpButtonHover = true;
                
                TileNode downButton = GetUpHighlightButton(e.X, e.Y);
                if (downButton != null)
                    downButton.DownButtonHover = true;
            }

            Invalidate();
        }

       
        /// <summary>
        /// Returns the node whose up-move rectangle holds client point (X, Y), clearing
        /// UpButtonHover on all others. Rectangles are shifted up by the scroll value because they
        /// are stored in content coordinates, and if several match, the last one in dictionary
        /// order wins.
        /// </summary>
        private TileNode GetDownHighlightButton(int X, int Y)
        {
            TileNode findNode = null;

            foreach (var kvp in _upButtons)
            {
                TileNode node = kvp.Key;
                node.UpButtonHover = false;
                Rectangle r = kvp.Value;
                r.Offset(0, -_ViewScroll.Value);

                if (r.Contains(X, Y))
                {
                    node.UpButtonHover = true;
                    findNode = node;
                }
            }
            
            return findNode;
        }

        /// <summary>
        /// Same test over _downButtons, clearing and setting DownButtonHover.
        /// </summary>
        private TileNode GetUpHighlightButton(int X, int Y)
        {
            TileNode findNode = null;

            foreach (KeyValuePair<TileNode, Rectangle> kvp in _downButtons)
            {
                TileNode node = kvp.Key;
                node.DownButtonHover = false;
                Rectangle r = kvp.Value;
                r.Offset(0, -_ViewScroll.Value);

                if (r.Contains(X, Y))
                {
                    node.DownButtonHover = true;
                    findNode = node;
                }
            }
           
            return findNode;
        }

        /// <summary>
        /// Expands or collapses a node with child nodes, otherwise raises AfterSelectNode
        /// </summary>
        private bool ExpandNode(TileNode node, bool keyboard)
        {
            // Returns true unless an AfterSelectNode handler returns false; a null node, or a
            // control with neither mouse nor keyboard focus, does nothing and returns true. A node
            // with children toggles Expanded and rebuilds the layout, and for products FolderRepository.SetMinimized
            // receives the Tag and the new collapsed state; a childless node raises
            // AfterSelectNode with the keyboard flag.
            bool result = true;

            if (node != null)
            {
                if (_hasMouseFocus || _hasFocus)
                {
                    if (node.Nodes.Count > 0)
                    {
                        node.Expanded = !node.Expanded;
                        if (node.IsProduct)
                        {
                            ZalriDor.VoiceMorph.Folders.FolderRepository.Instance.SetMinimized(node.Tag, !node.Expanded);
                        }
                        GenerateNodePositions();
                    }
                    else if (AfterSelectNode != null)
                    {
                        result = AfterSelectNode(this, node, keyboard);
                    }

                    // Runs after collapsing as well, keeping the toggled row on screen.
                    BringIntoView(node);
                    Invalidate();
                }
            }

            return result;
        }

        private void Control_Resize(object sender, EventArgs e)
        {
            // Rows span the client width, so any resize must rebuild all rectangles and the scroll
            // range.
            ResizeNodes();
        }

        /// <summary>
        /// With no nodes it returns at once and leaves the scroll range untouched.
        /// </summary>
        public void ResizeNodes()
        {
            if (_nodes != null)
            {
                if (_nodes.Count > 0)
                {
                    ResizeNodeWidths(_nodes.ToArray());
                    GenerateNodePositions();

                    // A page is one client height, and the value is pulled back so the view does
                    // not start past the last page: with Maximum 800 and height 300, any Value
                    // above 500 becomes 500.
                    _ViewScroll.LargeChange = ClientRectangle.Height;
                    if (_ViewScroll.Value > _ViewScroll.Maximum - _ViewScroll.LargeChange)
                        _ViewScroll.Value = _ViewScroll.Maximum - _ViewScroll.LargeChange;
                }
            }
        }

        public void ClearNodes()
        {
            // Drops only the nodes and the selection; rectangles, move-button entries and the
            // scroll range keep their values until GenerateNodePositions runs.
            _nodes.Clear();
            _nodeSelected = null;
        }

        /// <summary>
        /// Recursively stretches every laid-out rectangle to the row width (client width minus the
        /// scroll bar minus 4) and re-truncates its name. Nodes with empty rectangles are skipped,
        /// but their children are still visited.
        /// </summary>
        private void ResizeNodeWidths(TileNode[] nodes)
        {
            foreach (TileNode node in nodes)
            {
                Rectangle rect = node.ItemRectangle;
                if (!rect.IsEmpty)
                {
                    rect.Width = ClientRectangle.Width - _ViewScroll.Width - 4;
                    node.ItemRectangle = rect;
                    ResizeNode(node);
                }

                ResizeNodeWidths(node.Nodes.ToArray());
            }
        }

        /// <summary>
        /// Gets the top level node whose area, including its child nodes, holds the position
        /// </summary>
        public TileNode FindProductNode(int X, int Y)
        {
            // Unlike FindNode, an expanded product claims the whole band from its own top to the
            // bottom of its last child, so any card or gap in that band returns the product. Only
            // the last child is measured, which relies on GenerateNodeRectangle placing it lowest.
            TileNode findNode = null;

            foreach (TileNode node in _nodes)
            {
                // Client Y becomes content Y; X is used unchanged because nothing scrolls
                // horizontally.
                int scrolledY = Y + _ViewScroll.Value;
                Rectangle area = node.ItemRectangle;

                if (node.Expanded)
                {
                    if (node.Nodes.Count > 0)
                    {
                        int top = node.ItemRectangle.Top;
                        int left = node.ItemRectangle.Left;
                        int width = node.ItemRectangle.Width;
                        int height = node.Nodes.Last().ItemRectangle.Bottom - top;
                        area = new Rectangle(left, top, width, height);
                    }
                }

                if (area.Contains(X, scrolledY))
                {
                    findNode = node;
                    break;
                }
            }

            return findNode;
        }

        /// <summary>
        /// Selects the node in the clicked position and handles its buttons
        /// </summary>
        private bool Control_MouseDown(int X, int Y)
        {
            // Focus is taken first so keyboard and accessibility handling follow the click. Every
            // Selected flag is then cleared and _nodeSelected reset, so a click on empty space
            // leaves nothing selected.
            bool r = false;

            // We are brining it into focus for accessibility requests
            bool focused = Focus();
            _nodeSelected = null;

            TileNode findNode = FindNode(X, Y);

            SetSelected(_nodes.ToArray());

            // If we are over a node
            if (findNode != null)
            {
                findNode.Selected = true;

                _nodeSelected = findNode;

                // NodeHighlightType.NN marks the mute zone found by Control_MouseMove. When
                // locked, it raises NodeClicked and reports the click handled, so Control_Click
                // goes no further; when unlocked, it raises CreateDuo for Loaded nodes and
                // RemoveDuo otherwise, passing the node's Tag.
                if (findNode.HighlightType == NodeHighlightType.NN)
                {
                    if (_listLocked)
                    {
                        OnObjectMove(this, findNode);

                        r = true;
                    }
                    else 
                    if (findNode.Loaded)
                    {
                        OnCreateDuo(this, findNode.Tag);
                    }
                    else
                    {
                        OnRemoveDuo(this, findNode.Tag);
                        
                    }
                }
                else if (findNode.HighlightType == NodeHighlightType.CN)
                {
                    // A click on the front block raises RemoveDuo with the node's Tag.
                    OnRemoveDuo(this, findNode.Tag);
                }
            }
            
            // Find the node above the one that was clicked
            TileNode nodeAbove = GetDownHighlightButton(X, Y);
            // The neighbour is looked up in _nodes by Index, so Index must equal the position in
            // _nodes, which SortNodeIndex ensures. Clicking the up button of the node at index 3
            // raises NodeMoved(node, _nodes[2]), and the first node has no neighbour above.
            if (nodeAbove != null)
            {
                int indexOfNodeAbove = nodeAbove.Index - 1;
                if (indexOfNodeAbove >= 0)
                {
                    TileNode node = _nodes[indexOfNodeAbove];
                    NodeMoved?.Invoke(nodeAbove, node);
                }
            }

            // Find the node below the one that was clicked
            TileNode nodeBelow = GetUpHighlightButton(X, Y);
            if (nodeBelow != null)
            {
                // The down button pairs the node with _nodes[Index + 1]; for the last node nothing
                // is raised.
                int indexOfNodeBelow = nodeBelow.Index + 1;
                if (indexOfNodeBelow < _nodes.Count)
                {
                    TileNode node = _nodes[indexOfNodeBelow];
                    NodeMoved?.Invoke(nodeBelow, node);
                }
            }
            
            Invalidate();

            // True only for a mute-zone click on a locked list.
            return r;
        }

        /// <summary>
        /// Renumbers Index by position within each sibling list, recursively, so roots and each
        /// child list count from 0. Run it after any reorder, because the move buttons and
        /// NodeMoved read Index.
        /// </summary>
        public void SortNodeIndex()
        {
            SortNodeIndex(_nodes.ToArray());
        }

        private void SortNodeIndex(TileNode[] nodes)
        {
            for (int pos = 0; pos < nodes.Length; pos++)
            {
                nodes[pos].Index = pos;
                SortNodeIndex(nodes[pos].Nodes.ToArray());
            }
        }

        /// <summary>
        /// We need to know what is the key that was pressed
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return raises AfterExpandNode for the selected node with the keyboard flag, and
            // Space goes through ExpandNode like a click. PageUp and PageDown move by LargeChange,
            // which is one client height, and End jumps to Maximum − LargeChange, the start of the
            // last page.
            Keys keyPressed = e.KeyCode;

            switch (keyPressed)
            {
                case Keys.Return:
                    if (_nodeSelected != null && AfterExpandNode != null)
                        AfterExpandNode(this, _nodeSelected, true);
                    UpdateAccessibleText(_nodeSelected);

                    break;
                case Keys.Space:
                    ExpandNode(_nodeSelected, true);
                    UpdateAccessibleText(_nodeSelected);

                    break;
                case Keys.PageUp:
                    _ViewScroll.Value -= _ViewScroll.LargeChange;
                    Invalidate();

                    break;
                case Keys.PageDown:
                    _ViewScroll.Value += _ViewScroll.LargeChange;
                    Invalidate();

                    break;
                case Keys.End:
                    _ViewScroll.Value = _ViewScroll.Maximum - _ViewScroll.LargeChange;
                    Invalidate();

                    break;
                case Keys.Home:
                    _ViewScroll.Value = 0;
                    Invalidate();

                    break;
            }
            base.OnKeyDown(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool processed = false;

            // 0x100 and 0x104 are WM_KEYDOWN and WM_SYSKEYDOWN. Arrows are taken here because
            // Windows Forms would otherwise use them for focus navigation before OnKeyDown sees
            // them; Left and Up go back, Right and Down go forward, and a handled arrow returns
            // true so nothing else processes it.
            if (msg.Msg == 0x100 || msg.Msg == 0x104)
            {
                switch (keyData)
                {
                    case Keys.Left:
                    case Keys.Up:
                        NavigateToPrevious();
                        processed = true;
                        break;
                    case Keys.Right:
                    case Keys.Down:
                        NavigateToNext();
                        processed = true;
                        break;
                }
            }

            if (processed) return processed;

            // Let the default Windows Forms handling take over
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Updates the accessible name and description for the node
        /// </summary>
        private void UpdateAccessibleText(TileNode findNode)
        {
            // Null does nothing. For a card, the name is DisplayName and the description is its
            // parent's Name, or its own DisplayName when it has no parent; for a product, the
            // description is its Name. DisplayName may end with the truncation suffix added by
            // ResizeNode.
            if (findNode != null)
            {
                if (!findNode.IsProduct)
                {
                    if (findNode.Parent != null)
                    {
                        this.AccessibleDescription = findNode.Parent.Name;
                    }
                    else
                    {
                        this.AccessibleDescription = findNode.DisplayName;
                    }

                    this.AccessibleName = findNode.DisplayName;
                }
                else
                {
                    this.AccessibleName = findNode.DisplayName;
                    this.AccessibleDescription = findNode.Name;
                }
            }
        }

        /// <summary>
        /// Clean used resource
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only when called through Dispose(), then lets
            // Control release its handle.
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Adds the double-click and mouse-click handlers on top of those wired in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.DoubleClick += MonitoringTreeView_DoubleClick;
            this.MouseClick += Control_MouseClick;
            
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Raises AfterExpandNode, with keyboard false, for the node under the pointer; empty
        /// space, or a pointer outside the control, raises nothing.
        /// </summary>
        protected void MonitoringTreeView_DoubleClick(object sender, System.EventArgs e)
        {
            if (_hasMouseFocus)
            {
                Point mousePosition = Control.MousePosition;
                Point clientMousePosition = this.PointToClient(mousePosition);

                TileNode findNode = FindNode(clientMousePosition.X, clientMousePosition.Y);
                if (findNode != null && AfterExpandNode != null)
                {
                    AfterExpandNode(this, findNode, false);
                }
            }
        }

        private void Control_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Selects the first root, or its first child when it has any, even if the root is
        /// collapsed, because BringIntoView inside Edit_Control_Selected expands the parent.
        /// </summary>
        public void SelectFirst()
        {
            if (_nodes.Count > 0)
            {
                TileNode node = _nodes[0];
                if (node.Nodes.Count > 0)
                {
                    node = node.Nodes[0];
                }

                Edit_Control_Selected(node);
            }
        }

        /// <summary>
        /// Clears every selection first, so a null node leaves nothing selected; Refresh repaints
        /// at once instead of queueing a paint like Invalidate.
        /// </summary>
        public void Edit_Control_Selected(TileNode node)
        {
            SetSelected(_nodes.ToArray());
            if (node != null)
            {
                _nodeSelected = node;
                node.Selected = true;
                
                BringIntoView(node);
            }
            
            Refresh();
        }

        /// <summary>
        /// Clears Selected on the given nodes and all their descendants; callers pass the roots to
        /// reset the whole tree.
        /// </summary>
        private void SetSelected(TileNode[] nodes)
        {
            foreach (TileNode node in nodes)
            {
                node.Selected = false;
                SetSelected(node.Nodes.ToArray());
            }
        }
        
        /// <summary>
        /// Clears Hovered on the given nodes and all their descendants.
        /// </summary>
        private void SetBackHover(TileNode[] nodes)
        {
            foreach (TileNode node in nodes)
            {
                node.Hovered = false;
                SetBackHover(node.Nodes.ToArray());
            }
        }

        /// <summary>
        /// Resets HighlightType to None on the given nodes and all their descendants.
        /// </summary>
        private bool HighlightNodes(TileNode[] nodes)
        {
            bool r = false;

            foreach (TileNode node in nodes)
            {
                node.HighlightType = NodeHighlightType.UN;

                if (HighlightNodes(node.Nodes.ToArray()))
                    r = true;
            }

            return r;
        }



        /// <summary>
        /// The mouse wheel moves the selection up or down
        /// </summary>
        private void Control_MouseWheel(object sender, MouseEventArgs e)
        {
            // If up
            if (e.Delta > 0)
            {
                // One step per wheel event whatever the size of Delta; with nothing selected, each
                // step scrolls by up to 24 pixels instead.
                NavigateToPrevious();
            }
            else
            {
                NavigateToNext();
            }
        }

        /// <summary>
        /// Forward order follows the drawing order. An expanded root with children steps into its
        /// first child, and otherwise to the next root; a child steps to its next sibling, and
        /// after the last sibling to the root after its parent. At the very end nothing changes.
        /// Each move clears the old Selected flag, updates the accessible text, notifies
        /// accessibility clients of a value change and scrolls the node into view.
        /// </summary>
        private void NavigateToNext()
        {
            if (_nodeSelected != null)
            {
                TileNode parent = _nodeSelected.Parent;

                // top level node
                if (parent == null)
                {
                    bool isExpanded = _nodeSelected.Expanded;

                    if (isExpanded)
                    {
                        List<TileNode> nodes = _nodeSelected.Nodes;
                        int count = nodes.Count;
                        
                        if (count > 0)
                        {
                            _nodeSelected.Selected = false;
                            _nodeSelected = _nodeSelected.Nodes[0];
                            _nodeSelected.Selected = true;
                            UpdateAccessibleText(_nodeSelected);
                            AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                            BringIntoView(_nodeSelected);
                            return;
                        }
                    }

                    TileNode n = GetNextNode(_nodes, _nodeSelected);

                    if (n != null)
                    {
                        _nodeSelected.Selected = false;
                        _nodeSelected = n;
                        _nodeSelected.Selected = true;
                        UpdateAccessibleText(_nodeSelected);
                        AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                        BringIntoView(_nodeSelected);
                        return;
                    }
                }
                else
                {
                    // get the next node in the list
                    TileNode n = GetNextNode(parent.Nodes, _nodeSelected);

                    if (n != null)
                    {
                        _nodeSelected.Selected = false;
                        _nodeSelected = n;
                        _nodeSelected.Selected = true;
                        UpdateAccessibleText(_nodeSelected);
                        AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                        BringIntoView(_nodeSelected);
                        return;
                    }

                    // We are at the end of the node list, get the next node from the parent list
                    n = GetNextNode(_nodes, _nodeSelected.Parent);

                    if (n != null)
                    {
                        _nodeSelected.Selected = false;
                        _nodeSelected = n;
                        _nodeSelected.Selected = true;
                        UpdateAccessibleText(_nodeSelected);
                        AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                        BringIntoView(_nodeSelected);
                        return;
                    }
                }
            }
            else
            {
                // With no selection, scrolls down by at most 24 pixels without passing Maximum:
                // Maximum 500 and Value 490 give a step of 10.
                int mx = _ViewScroll.Maximum;
                int v = _ViewScroll.Value;

                if (mx > v)
                {
                    int unit = 8 * 3;
                    int pix = _ViewScroll.Maximum - _ViewScroll.Value;
                    int offset = Math.Min(unit, pix);

                    _ViewScroll.Value += offset;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Linear scan by reference that returns the element after parentNode, or null when
        /// parentNode is last or not in the list.
        /// </summary>
        private TileNode GetNextNode(List<TileNode> nodes, TileNode parentNode)
        {
            TileNode foundNode = null;
            bool foundCurrentNode = false;
            int i = 0;

            while (i < nodes.Count)
            {
                TileNode n = nodes[i];

                // The node has previously been selected and is now the next one in the node list
                if (foundCurrentNode)
                {
                    foundNode = n;
                    break;
                }
                // this is the currently selected node, the next node will be the one we need
                else if (n == parentNode)
                {
                    foundCurrentNode = true;
                }

                i++;
            }
            
            return foundNode;
        }

        /// <summary>
        /// A child steps to its previous sibling, and from the first sibling up to its parent. A
        /// root steps to the previous root, or into that root's last child when it is expanded and
        /// has children; from the first root nothing changes.
        /// </summary>
        private void NavigateToPrevious()
        {
            if (_nodeSelected != null)
            {
                TileNode parent = _nodeSelected.Parent;

                // Child node
                if (parent != null)
                {
                    TileNode n = GetPreviousNode(parent.Nodes, _nodeSelected);
                    // If there is a node in the list
                    if (n != null)
                    {
                        _nodeSelected.Selected = false;
                        _nodeSelected = n;
                        _nodeSelected.Selected = true;
                        UpdateAccessibleText(_nodeSelected);
                        AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                        BringIntoView(_nodeSelected);
                        return;
                    }
                    else
                    {
                        _nodeSelected.Selected = false;
                        _nodeSelected = _nodeSelected.Parent;
                        _nodeSelected.Selected = true;
                        UpdateAccessibleText(_nodeSelected);
                        AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                        BringIntoView(_nodeSelected);
                        return;
                    }
                }
                else
                {
                    // Top level node
                    TileNode n = GetPreviousNode(_nodes, _nodeSelected);

                    if (n != null)
                    {
                        if (n.Expanded)
                        {
                            List<TileNode> nodes = n.Nodes;
                            int count = nodes.Count;
                            
                            if (count > 0)
                            {
                                _nodeSelected.Selected = false;
                                _nodeSelected = n.Nodes[n.Nodes.Count - 1];
                                _nodeSelected.Selected = true;
                                UpdateAccessibleText(_nodeSelected);
                                AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                                BringIntoView(_nodeSelected);
                                return;
                            }
                        }

                        _nodeSelected.Selected = false;
                        _nodeSelected = n;
                        _nodeSelected.Selected = true;
                        UpdateAccessibleText(_nodeSelected);
                        AccessibilityNotifyClients(AccessibleEvents.ValueChange, 0);
                        BringIntoView(_nodeSelected);
                        return;
                    }
                }
            }
            else
            {
                // Move to the top of the screen
                if (_ViewScroll.Value > 0)
                {
                    // Scrolls up by at most 24 pixels and stops at 0: Value 10 gives a step of 10.
                    int unit = 8 * 3;
                    int pix = _ViewScroll.Value;
                    int offset = Math.Min(unit, pix);
                    _ViewScroll.Value -= offset;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Scans from the end and returns the element just before nodeSelected, or null when
        /// nodeSelected is first or not in the list.
        /// </summary>
        private TileNode GetPreviousNode(List<TileNode> nodes, TileNode nodeSelected)
        {
            TileNode foundNode = null;
            bool foundCurrentNode = false;

            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                TileNode node = nodes[i];

                // The node has previously been selected and is now the previous one in the node list
                if (foundCurrentNode)
                {
                    foundNode = node;
                    break;
                }
                // this is the currently selected node, the next node will be the one we need
                else if (node == nodeSelected)
                {
                    foundCurrentNode = true;
                }
            }

            return foundNode;
        }

        /// <summary>
        /// A collapsed parent is expanded and the layout rebuilt first, since the node's rectangle
        /// is only current while it is laid out. The span kept visible is the row with a 16-pixel
        /// margin above and 20 below; an expanded product with children extends to its last child
        /// so the whole group shows, and a collapsed product adds 16 more.
        /// </summary>
        public void BringIntoView(TileNode item)
        {
            if (item != null)
            {
                if (item.Parent != null)
                {
                    if (!item.Parent.Expanded)
                    {
                        item.Parent.Expanded = true;
                        GenerateNodePositions();
                    }
                }

                int topVisible = item.ItemRectangle.Top - _ViewScroll.Value - 16;
                int bottomVisible = topVisible + item.ItemRectangle.Height + 20;

                if (item.IsProduct)
                {
                    if (item.Expanded && item.Nodes.Count > 0)
                    {
                        bottomVisible = item.Nodes.Last().ItemRectangle.Bottom - _ViewScroll.Value + 20; 
                    }
                    else
                    {
                        bottomVisible += 16;
                    }
                }

                int offsetPosition = 0;

                // Top overflow wins over bottom overflow, so a group taller than the view is
                // aligned by its top. Example: Top 300, Height 100, Value 0 and client bottom 250
                // give topVisible 284 and bottomVisible 404, so Value moves by 154 to 154, clamped
                // to the range 0 to Maximum.
                if (topVisible < 0) 
                {
                    offsetPosition = topVisible;
                }
                else if (bottomVisible > this.ClientRectangle.Bottom) 
                {
                    offsetPosition = bottomVisible - this.ClientRectangle.Bottom;
                }

                if (offsetPosition != 0)
                {
                    int offset = Math.Max(0, Math.Min(_ViewScroll.Maximum, _ViewScroll.Value + offsetPosition));

                    _ViewScroll.Value = offset;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// CreateDuo, RemoveDuo and NodeClicked are raised only when a handler is attached.
        /// </summary>
        public void OnCreateDuo(object sender, object arg)
        {
            CreateDuo?.Invoke(sender, arg);
        }

        public void OnRemoveDuo(object sender, object arg)
        {
            RemoveDuo?.Invoke(sender, arg);
        }

        public void OnObjectMove(object sender, TileNode node)
        {
            NodeClicked?.Invoke(sender, node);
        }

        /// <summary>
        /// A scroll change can arrive on another thread. BeginInvoke queues the same call on the
        /// control's thread and returns without waiting, and the call on the control's thread just
        /// invalidates.
        /// </summary>
        private void RecalculateAndRedraw(object sender, ScrollAction e)
        {
            if (this.InvokeRequired)
            {
                ScrollValueChangedHandler d = new ScrollValueChangedHandler(RecalculateAndRedraw);
                IAsyncResult ar = this.BeginInvoke(d, new object[] { sender, e } );
                return;
            }

            Invalidate();
        }

        /// <summary>
        /// Paints the background, the nodes and the shading at the top and bottom
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Clears with the back color, or with the lock color while locked, draws BackText
            // centred, draws the node tree, then shades the top and bottom edges.
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // Runs on every paint but reads resources only while _scrollUpImage is null.
            LoadScrollBarImages();

            // We are painting on the back color
            Color c = this.BackColor;

            if (_listLocked)
            {
                c = _listLockColor;
            }

            pe.Graphics.Clear(c);

            // BackText is drawn in BackColor, the same color as the cleared background unless the
            // list is locked, so it stands out only on the lock color.
            if (BackText != string.Empty)
            {
                using (var brush = new SolidBrush(this.BackColor))
                {
                    StringFormat gs = new StringFormat();
                    gs.Alignment = StringAlignment.Center;
                    gs.LineAlignment = StringAlignment.Center;
                    pe.Graphics.DrawString(BackText, _backTextFont, brush, this.ClientRectangle, gs);
                }
            }

            // paint the items
            if (_nodes != null)
            {
                DrawItems(_nodes.ToArray(), pe.Graphics);
            }
            
            // Each of the top and bottom 18 pixel rows is drawn in dark grey with alpha falling
            // from 180 by 10 per row to 10, and every line is drawn twice to deepen it. A second
            // black pass over 12 rows, alpha 120 down to 10, darkens the edges further, so the
            // list fades out at both ends.
            int i = 180;
            int x = this.ClientRectangle.Width;
            int y = this.ClientRectangle.Height;

            for (int h = 0; h < 18; h++)
            {
                using (var pen = new Pen(Color.FromArgb(i, Color.FromArgb(30, 30, 30))))
                {
                    pe.Graphics.DrawLine(pen, 0, h, x, h);
                    pe.Graphics.DrawLine(pen, 0, h, x, h);
                    int hh = y - h;
                    pe.Graphics.DrawLine(pen, 0, hh, x, hh);
                    pe.Graphics.DrawLine(pen, 0, hh, x, hh);
                }
                i -= 10;
            }
            
            i = 120;

            for (int h = 0; h < 12; h++)
            {
                using (var pen = new Pen( Color.FromArgb(i, Color.Black)))
                {
                    pe.Graphics.DrawLine(pen, 0, h, x, h);
                    pe.Graphics.DrawLine(pen, 0, h, x, h);
                    int hh = y - h;
                    pe.Graphics.DrawLine(pen, 0, hh, x, hh);
                    pe.Graphics.DrawLine(pen, 0, hh, x, hh);
                }
                i -= 10;
            }

            base.OnPaint(pe);
        }

        /// <summary>
        /// Rebuilds all layout: starts the content height at 12, lays out the tree, adds room below
        /// an expanded last root, builds the move-button rectangles and sets the scroll range. Any
        /// exception during layout returns before the scroll range changes, keeping whatever
        /// rectangles were already set.
        /// </summary>
        public void GenerateNodePositions()
        {
            _cachedHeight = 12;
            
            _upButtons.Clear();
            _downButtons.Clear();

            try
            {
                using (var graphics = this.CreateGraphics())
                {
                    _previousChannel = null;
                    
                    GenerateNodeRectangle(_nodes.ToArray(), graphics, ref _cachedHeight);

                    if (_nodes.Count > 0)
                    {
                        // After the last card, cachedHeight still stands at the top of that card's
                        // row, because a row's height is added only when a later node starts a new
                        // row; adding ItemWidth (120 by default, more than the 100-pixel
                        // ItemHeight) gives the scroll range room to reach it.
                        if (_nodes.Last().Expanded)
                            _cachedHeight += this.ItemWidth;
                    }

                    foreach (TileNode node in _nodes.ToArray())
                    {
                        // Move buttons of a top level node
                        if (node.IsProduct)
                        {
                            // While locked, the buttons sit in the 40-pixel strip freed at the
                            // right of each product row: with a 400-pixel client and a 16-pixel
                            // bar, left is 340, the up button spans 344–360 and the down button
                            // 364–380, both as tall as the row. DrawItems paints them only while
                            // locked.
                            int left = ClientRectangle.Width - _ViewScroll.Width - 4 - (_listLocked ? 40 : 0);

                            Rectangle up = new Rectangle(left + 4, node.ItemRectangle.Top, 16, node.ItemRectangle.Height);

                            if (!_upButtons.ContainsKey(node))
                            {
                                _upButtons.Add(node, up);
                            }

                            Rectangle down = new Rectangle(up.Right + 4, node.ItemRectangle.Top, 16, node.ItemRectangle.Height);
                            if (!_downButtons.ContainsKey(node))
                                _downButtons.Add(node, down);
                        }
                    }

                    graphics.Dispose();
                }
            }
            catch
            {
                return;
            }

            // Set scroll bar range
            _ViewScroll.Maximum = _cachedHeight;
            // Maximum never drops below 1.
            if (_ViewScroll.Maximum < 1)
                _ViewScroll.Maximum = 1;

            _ViewScroll.LargeChange = ClientRectangle.Height;
            if (_ViewScroll.Value > _ViewScroll.Maximum - _ViewScroll.LargeChange)
                _ViewScroll.Value = _ViewScroll.Maximum - _ViewScroll.LargeChange;
        }

        /// <summary>
        /// Walks nodes in order and moves cachedHeight down as rows are placed. A product gets a
        /// full-width row of its text height plus 4 at x = 0, and a card gets ItemWidth by
        /// ItemHeight, placed 12 pixels right of the previous card or wrapped to a new row.
        /// Children are laid out right after their expanded parent.
        /// </summary>
        private void GenerateNodeRectangle(TileNode[] nodes, Graphics graphics, ref int cachedHeight)
        {
            foreach (TileNode node in nodes)
            {
                float heightOfItem = 0.0f;
                bool isChannel = false;
                
                // The size in pixels of a channel
                int maxNameLenght = ItemWidth;
                int maxItemHeight = ItemHeight;

                // Row width is the client width minus the scroll bar and 4 pixels, minus 40 more
                // while locked: 400 − 16 − 4 = 380, or 340 when locked.
                int itemWidth = ClientRectangle.Width - _ViewScroll.Width - 4 - ((_listLocked) ? 40 : 0);

                // Duo
                if (node.IsProduct)
                {
                    heightOfItem = _smallTextHeight;

                    // Channel
                }
                else
                {
                    isChannel = true;

                    heightOfItem = _textHeight;
                }

                if (isChannel)
                {
                    int left = 12;
                    int top = cachedHeight;

                    // there is more item in the same row
                    if (_previousChannel != null)
                    {
                        // If the next item does not fit in the row then start a new row
                        if (_previousChannel.ItemRectangle.Right + maxNameLenght + 24 > itemWidth)
                        {
                            // A card fits only if it leaves at least 12 pixels before the row end.
                            // Two cards fit a 380-pixel row, with lefts 12 and 144 and rights 132
                            // and 264; a third needs 264 + 120 + 24 = 408 > 380, so it wraps to
                            // left 12, one card height plus 12 lower (112 by default). The first
                            // card after a product header always wraps, since the header spans the
                            // row, and only 12 is added because the header's height is already
                            // counted.
                            if (_previousChannel.Nodes.Count > 0)
                                cachedHeight += 12;
                            else
                                cachedHeight += _previousChannel.ItemRectangle.Height + 12;
 
                            left = 12;
                            top = cachedHeight;
                        }
                        else
                        {
                            // Same row, 12 pixels right of the previous card and at the same top.
                            left = _previousChannel.ItemRectangle.Right + 12;
                            top = _previousChannel.ItemRectangle.Top ;
                        }
                    }

                    node.ItemRectangle = new Rectangle(left, top, maxNameLenght, maxItemHeight);
                }
                else
                {
                    // Before a new product, the card row above it is closed by adding that card's
                    // height plus 12; a product that directly follows another product adds
                    // nothing.
                    if (node.IsProduct)
                        if (_previousChannel != null)
                        {
                            if (_previousChannel.Nodes.Count == 0)
                            {
                                if (_previousChannel.Parent != null)
                                    cachedHeight += _previousChannel.ItemRectangle.Height + 12;
                            }
                        }

                    node.ItemRectangle = new Rectangle(0, cachedHeight, itemWidth, (int)heightOfItem + 4);
                    
                    // Size needed to display everything
                    cachedHeight += (int)(heightOfItem + 4);
                }
                
                // Recorded before recursing, so a product's first child sees the product as the
                // previous node and wraps below the header.
                _previousChannel = node;

                // Collapsed nodes' children are not laid out and keep their old rectangles;
                // FindNode and DrawItems descend only into expanded nodes.
                if (node.Expanded)
                {
                    GenerateNodeRectangle(node.Nodes.ToArray(), graphics, ref cachedHeight);
                    ResizeNode(node);
                }
            }
        }

        /// <summary>
        /// Sets DisplayName to Name cut to fit: the limit is the rectangle width minus the margin
        /// (BackTextMargin for childless nodes) minus 32, e.g. 120 − 0 − 32 = 88 pixels. When the
        /// name is wider, characters are dropped from the end one at a time until name plus suffix
        /// fits, then the suffix is added; if nothing fits, only the suffix remains.
        /// </summary>
        private void ResizeNode(TileNode item)
        {
            using (var graphics = CreateGraphics())
            {
                Font font = null;
                int productTypeWidth = 0;

                if (item.Nodes.Count > 0)
                {
                    font = _smallTextFont;
                }
                else
                {
                    font = _textFont;
                    productTypeWidth = _backTextMargin;
                }

                item.DisplayName = item.Name;
                // Calculate the text width for the node text
                SizeF nameSize = graphics.MeasureString(item.DisplayName, font);
                int maximumWidthOfChanname = (item.ItemRectangle.Width - productTypeWidth) - 32;
                if (maximumWidthOfChanname < nameSize.Width)
                {
                    string shortenedName = item.DisplayName + _textDots;
                    nameSize = graphics.MeasureString(shortenedName, font);

                    while (item.DisplayName.Length > 0 && nameSize.Width > maximumWidthOfChanname)
                    {
                        // Resize the string  
                        item.DisplayName = item.DisplayName.Substring(0, item.DisplayName.Length - 1);
                        shortenedName = item.DisplayName + _textDots;
                        nameSize = graphics.MeasureString(shortenedName, font);
                    }

                    item.DisplayName += _textDots;
                }

                graphics.Dispose();
            }
        }

        /// <summary>
        /// Line height of the sample text in the given font, measured through a temporary Graphics;
        /// 0 for a null font.
        /// </summary>
        private float GetCharHeight(Font font)
        {
            float height = 0.0f;

            if (font != null)
            {
                using (var graphics = CreateGraphics())
                {
                    height = graphics.MeasureString(_textHeightItems, font).Height;
                    graphics.Dispose();
                }
            }

            return height;
        }

        /// <summary>
        /// Loads both images from the entry assembly's manifest resources, skipped in the designer;
        /// a missing resource leaves that image null.
        /// </summary>
        private void LoadScrollBarImages()
        {
            if (!this.DesignMode)
            {
                if (_scrollUpImage == null)
                {
                    Assembly executAssembly = Assembly.GetEntryAssembly();
                    string resouceImageName = _scrollUpImageMame;
                    Stream STSimgUP = executAssembly.GetManifestResourceStream(_scrollGlyphImageFolder + resouceImageName);
                    if (STSimgUP != null)
                    {
                        _scrollUpImage = Image.FromStream(STSimgUP);
                        STSimgUP.Close();
                    }

                    resouceImageName = _scrollDownImageName;
                    Stream STSimDOWN = executAssembly.GetManifestResourceStream(_scrollGlyphImageFolder + resouceImageName);
                    if (STSimDOWN != null)
                    {
                        _scrollDownImage = Image.FromStream(STSimDOWN);
                        STSimDOWN.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Paints nodes recursively in list order: image and card body, state icons, name, the
        /// children of expanded nodes, then the selection overlay and, for locked products, the
        /// move buttons. Every position is ItemRectangle minus the scroll value.
        /// </summary>
        private void DrawItems(TileNode[] drawNodes, Graphics graphics)
        {
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
           
            foreach (TileNode node in drawNodes)
            {
                Font font = null;
                int productTypeWidth = 0;
                bool isProduct = node.IsProduct;
                bool hover = node.HighlightType != NodeHighlightType.UN;
                Image imageToDraw = null;

                // Duo font and image
                if (isProduct)
                {
                    // Products use the expand or close image according to Expanded; cards use
                    // their own BoardImage when set, else the default hover or normal image.
                    font = _smallTextFont;

                    if (node.Expanded)
                        imageToDraw = _boardImageExpand;
                    else
                        imageToDraw = _boardImageClose;
                    // Channel font and image
                }
                else
                {
                    font = _textFont;
                    productTypeWidth = _backTextMargin;

                    if (hover)
                    {
                        if (node.BoardImage != null)
                            imageToDraw = node.BoardImage;
                        else
                            imageToDraw = _boardHoverImage;
                    }
                    else
                    {
                        if (node.BoardImage != null)
                            imageToDraw = node.BoardImage;
                        else
                            imageToDraw = _boardImage;
                    }
                }

                bool heightNameDrawed = false;

                if (imageToDraw != null)
                {
                    // A card image is a square of the card height minus 34 (10 above, 24 for the
                    // name strip), centred horizontally: a 120 by 100 card gets a 66-pixel image
                    // at Left + 27, 10 pixels below its top. A product image is a square as tall
                    // as its row, starting at the row's right edge minus the image width.
                    int topMargin = 10;
                    int bottomMargin = 24;
                    int imageLeft = node.ItemRectangle.Left;
                    int imageSize = node.ItemRectangle.Height - topMargin - bottomMargin;
                    if (isProduct)
                    {
                        imageSize = node.ItemRectangle.Height;
                    }

                    int imageTop = node.ItemRectangle.Top;
                    if (isProduct)
                    {
                        imageLeft = node.ItemRectangle.Right - imageToDraw.Width;
                    }

                    Rectangle sourceRect = new Rectangle(0, 0, imageToDraw.Width, imageToDraw.Height);
                    int destLeft = imageLeft;
                    int destTop = imageTop - _ViewScroll.Value;
                    if (!isProduct)
                    {
                        destLeft = node.ItemRectangle.Width / 2 - imageSize / 2 + imageLeft;
                        destTop = topMargin - _ViewScroll.Value + imageTop;
                    }

                    Rectangle destRect = new Rectangle(destLeft, destTop, imageSize, imageSize);

                    // channel background
                    if (!isProduct)
                    {
                        Rectangle itemRect = node.ItemRectangle;
                        itemRect.Offset(0, -_ViewScroll.Value);

                        // The halo is filled 2 pixels larger before the card body, so only a rim
                        // of it stays visible around the card.
                        if (node.Hovered)
                        {
                            Rectangle hoverRect = itemRect;
                            hoverRect.Inflate(2, 2);
                            GraphicsPath hoverPath = RoundedPathHelper.GetRoundedPath(hoverRect, 3);
                            graphics.FillPath(_backOverProductColorBrush, hoverPath);
                        }

                        GraphicsPath itemPath = RoundedPathHelper.GetRoundedPath(itemRect, 3);
                        graphics.FillPath(_backOverBrush, itemPath);
                        graphics.DrawPath(_outlinePen, itemPath);
                    }

                    graphics.DrawImage(imageToDraw, destRect, sourceRect, GraphicsUnit.Pixel);

                    // While locked, Virtual nodes get the _leafExpandHoverImage icon 20 pixels
                    // from the right edge, 13 pixels down on cards and 4 on nodes with children.
                    if (_listLocked)
                    {
                        if (node.Virtual)
                        {
                            int iconTop = 13;
                            if (node.Nodes.Count > 0)
                            {
                                iconTop = 4;
                            }

                            graphics.DrawImage(_leafExpandHoverImage, node.ItemRectangle.Width - 20 + node.ItemRectangle.Left, node.ItemRectangle.Top - _ViewScroll.Value + iconTop, _leafExpandHoverImage.Width, _leafExpandHoverImage.Height);
                        }
                    }

                    // mute icon
                    if (!_listLocked && !isProduct && _CanMute && _leafCloseImage != null)
                    {
                        // The mute icon appears only when unlocked, on cards, with CanMute and a
                        // mute image set; in the hovered mute zone the hover image is drawn at the
                        // size of the normal image.
                        if (node.HighlightType == NodeHighlightType.NN)
                        {
                            graphics.DrawImage(_leafCloseHoverImage, node.ItemRectangle.Width - 20 + node.ItemRectangle.Left, node.ItemRectangle.Top - _ViewScroll.Value + 13, _leafCloseImage.Width, _leafCloseImage.Height);
                        }
                        else
                        {
                            graphics.DrawImage(_leafCloseImage, node.ItemRectangle.Width - 20 + node.ItemRectangle.Left, node.ItemRectangle.Top - _ViewScroll.Value + 13, _leafCloseImage.Width, _leafCloseImage.Height);
                        }
                    }

                    // check images
                    if (ShowCursorOverFrontBlock)
                    {
                        // Check images appear only when both are set, at the top-left corner 5
                        // pixels down, on childless nodes.
                        if (node.Nodes.Count == 0)
                        {
                            if (UncheckedImage != null && CheckedImage != null)
                            {
                                if (node.Checked)
                                {
                                    graphics.DrawImage(CheckedImage, node.ItemRectangle.Left, node.ItemRectangle.Top - _ViewScroll.Value + 5, CheckedImage.Width, CheckedImage.Height);
                                }
                                else
                                {
                                    graphics.DrawImage(UncheckedImage, node.ItemRectangle.Left, node.ItemRectangle.Top - _ViewScroll.Value + 5, UncheckedImage.Width, UncheckedImage.Height);
                                }
                            }
                        }
                    }

                    // channel name below the image
                    if (!isProduct)
                    {
                        // Cards show the full Name, not the truncated DisplayName, centred in the
                        // bottom 24 pixels in white with the control Font, and mark the name as
                        // drawn so the text line below is skipped.
                        string name = node.Name;
                        Rectangle nameRect = new Rectangle(node.ItemRectangle.Left, node.ItemRectangle.Bottom - 24, node.ItemRectangle.Width, 24);
                        nameRect.Offset(0, -_ViewScroll.Value);
                        StringFormat format = new StringFormat();
                        format.LineAlignment = StringAlignment.Center;
                        format.Alignment = StringAlignment.Center;
                        graphics.DrawString(name, Font, Brushes.White, nameRect, format);
                        heightNameDrawed = true;
                    }
                }

                Brush brush = _textBrush;
                // X position for nodes whose name was not drawn under an image: margin plus image
                // width plus 16, or margin plus 16 for products. A card without any image also
                // ends up here, and Virtual nodes switch to a green brush.
                int heightName = productTypeWidth + (imageToDraw != null ? imageToDraw.Width : 0) + 16;

                if (isProduct)
                {
                    heightName = productTypeWidth + 16;
                }

                // draw name
                if (!heightNameDrawed)
                {
                    if (node.Virtual)
                    {
                        brush = Brushes.LawnGreen;
                    }

                    graphics.DrawString(node.DisplayName, font, brush, heightName, node.ItemRectangle.Top + 2 - _ViewScroll.Value);
                }

                // Children are drawn after their parent's row and before the parent's selection
                // overlay.
                if (node.Expanded)
                {
                    DrawItems(node.Nodes.ToArray(), graphics);
                }

                // draw selection rectangle
                if (node.Selected)
                {
                    // The overlay is the row shrunk by 1 pixel, filled and outlined with the
                    // translucent selection colors; without focus, they drop to alpha 20 and 50.
                    Rectangle rc = node.ItemRectangle;
                    rc.Offset(0, -_ViewScroll.Value);
                    rc.Inflate(-1, -1);

                    Color fill = _productColor;
                    Color outLine = _overProductColor;

                    if (!_hasFocus) // Lighter selection without focus.
                    {
                        fill = Color.FromArgb(20, _productColor);
                        outLine = Color.FromArgb(50, _overProductColor);
                    }

                    GraphicsPath bgpath = RoundedPathHelper.GetRoundedPath(rc, 3);
                    using (var fillBrush = new SolidBrush(fill))
                    {
                        graphics.FillPath(fillBrush, bgpath);
                    }
                    using (var outlinePen = new Pen(outLine))
                    {
                        graphics.DrawPath(outlinePen, bgpath);
                    }
                }

                // Move buttons are only shown while the list is locked
                if (node.IsProduct)
                {
                    // Move buttons appear only on locked products that have rectangles. The up
                    // button is skipped for Index 0 and the down button for the last index,
                    // matching the neighbours Control_MouseDown can reach.
                    if (_listLocked)
                    {
                        // Don't show up move button for the first node
                        if (node.Index != 0 && _upButtons.ContainsKey(node))
                        {
                            // Button colors brighten the lock color, with the fill +10 and the
                            // outline +20 per channel, capped at 255, or +25 and +35 when hovered.
                            // With the default lock color (40,0,0), the fill is (50,10,10) and the
                            // outline (60,20,20).
                            int downBrightness = 10;
                            int upBrightness = 20;

                            if (node.UpButtonHover)
                            {
                                downBrightness = 10 + 15;
                                upBrightness = 20 + 15;
                            }

                            int downR = Math.Min(255, this._listLockColor.R + downBrightness);
                            int downG = Math.Min(255, this._listLockColor.G + downBrightness);
                            int downB = Math.Min(255, this._listLockColor.B + downBrightness);
                            Color downFillColor = Color.FromArgb(downR, downG, downB);
                            int upR = Math.Min(255, this._listLockColor.R + upBrightness);
                            int upG = Math.Min(255, this._listLockColor.G + upBrightness);
                            int upB = Math.Min(255, this._listLockColor.B + upBrightness);
                            Color downLineColor = Color.FromArgb(upR, upG, upB);

                            using (Brush fillBrush = new SolidBrush(downFillColor))
                            {
                                using (Pen linePen = new Pen(downLineColor))
                                {
                                    Rectangle rc = _upButtons[node];
                                    rc.Offset(0, -_ViewScroll.Value);
                                    GraphicsPath path = RoundedPathHelper.GetRoundedPath(rc, 4);
                                    graphics.FillPath(fillBrush, path);
                                    graphics.DrawPath(linePen, path);
                                }
                            }
                            
                            // Draw arrow button
                            Color c = Color.Gray;
                            // The arrow starts from gray, or light blue when hovered, brightened
                            // by the same amounts; gray (128,128,128) gives a fill of
                            // (138,138,138).
                            if (node.UpButtonHover)
                            {
                                c = Color.LightBlue;
                            }

                            int upDownR = Math.Min(255, c.R + downBrightness);
                            int upDownG = Math.Min(255, c.G + downBrightness);
                            int upDownB = Math.Min(255, c.B + downBrightness);
                            Color upDownFillColor = Color.FromArgb(upDownR, upDownG, upDownB);

                            int upUpR = Math.Min(255, c.R + upBrightness);
                            int upUpG = Math.Min(255, c.G + upBrightness);
                            int upUpB = Math.Min(255, c.B + upBrightness);
                            Color upDowneLineColor = Color.FromArgb(upUpR, upUpG, upUpB);

                            using (Brush fillBrush = new SolidBrush(upDownFillColor))
                            {
                                using (Pen linePen = new Pen(upDowneLineColor))
                                {
                                    Rectangle rc = _upButtons[node];
                                    rc.Offset(0, -_ViewScroll.Value);
                                    PointF[] p = new PointF[7];
                                    // Seven-point up arrow: the tip is at the top centre an eighth
                                    // down, the wings at 40% height an eighth in from each side,
                                    // and the shaft lies between 40% of the width from each side,
                                    // running down to a third above the bottom.
                                    p[0] = new PointF((rc.Left + rc.Right) / 2, rc.Top + rc.Height / 8);
                                    p[1] = new PointF(rc.Right - rc.Width / 8, rc.Top + rc.Height * 0.4f);
                                    p[2] = new PointF(rc.Right - rc.Width * 0.4f, p[1].Y);
                                    p[3] = new PointF(p[2].X, rc.Bottom - rc.Height / 3);
                                    p[4] = new PointF(rc.Left + rc.Width * 0.4f, p[3].Y);
                                    p[5] = new PointF(p[4].X, p[1].Y);
                                    p[6] = new PointF(rc.Left + rc.Width / 8, p[5].Y);

                                    graphics.FillPolygon(fillBrush, p);
                                    graphics.DrawPolygon(linePen, p);
                                }
                            }
                        }

                        // Don't show down move button for the last node
                        if (node.Index < _nodes.Count - 1)
                        {
                            if (_downButtons.ContainsKey(node))
                            {
                                int downBrightness = 10;
                                int upBrightness = 20;

                                if (node.DownButtonHover)
                                {
                                    downBrightness = 10 + 15;
                                    upBrightness = 20 + 15;
                                }

                                int downR = Math.Min(255, this._listLockColor.R + downBrightness);
                                int downG = Math.Min(255, this._listLockColor.G + downBrightness);
                                int downB = Math.Min(255, this._listLockColor.B + downBrightness);
                                Color downFillColor = Color.FromArgb(downR, downG, downB);
                                int upR = Math.Min(255, this._listLockColor.R + upBrightness);
                                int upG = Math.Min(255, this._listLockColor.G + upBrightness);
                                int upB = Math.Min(255, this._listLockColor.B + upBrightness);
                                Color downLineColor = Color.FromArgb(upR, upG, upB);

                                using (Brush fillBrush = new SolidBrush(downFillColor))
                                {
                                    using (Pen linePen = new Pen(downLineColor))
                                    {
                                        Rectangle rc = _downButtons[node];
                                        rc.Offset(0, -_ViewScroll.Value);
                                        GraphicsPath path = RoundedPathHelper.GetRoundedPath(rc, 4);
                                        graphics.FillPath(fillBrush, path);
                                        graphics.DrawPath(linePen, path);
                                    }
                                }
                                
                                // Draw arrow button
                                Color c = Color.Gray;
                                if (node.DownButtonHover)
                                {
                                    c = Color.LightBlue;
                                }

                                int upDownR = Math.Min(255, c.R + downBrightness);
                                int upDownG = Math.Min(255, c.G + downBrightness);
                                int upDownB = Math.Min(255, c.B + downBrightness);
                                Color upDownFillColor = Color.FromArgb(upDownR, upDownG, upDownB);

                                int upUpR = Math.Min(255, c.R + upBrightness);
                                int upUpG = Math.Min(255, c.G + upBrightness);
                                int upUpB = Math.Min(255, c.B + upBrightness);
                                Color upDowneLineColor = Color.FromArgb(upUpR, upUpG, upUpB);

                                using (Brush fillBrush = new SolidBrush(upDownFillColor))
                                {
                                    using (Pen linePen = new Pen(upDowneLineColor))
                                    {
                                        Rectangle rc = _downButtons[node];
                                        rc.Offset(0, -_ViewScroll.Value);
                                        PointF[] p = new PointF[7];
                                        // Mirror of the up arrow, with the tip near the bottom and
                                        // the shaft reaching up to a third below the top.
                                        p[0] = new PointF((rc.Left + rc.Right) / 2, rc.Bottom - rc.Height / 8);
                                        p[1] = new PointF(rc.Left + rc.Width / 8, rc.Bottom - rc.Height * 0.4f);
                                        p[2] = new PointF(rc.Left + rc.Width * 0.4f, p[1].Y);
                                        p[3] = new PointF(p[2].X, rc.Top + rc.Height / 3);
                                        p[4] = new PointF(rc.Right - rc.Width * 0.4f, p[3].Y);
                                        p[5] = new PointF(p[4].X, p[1].Y);
                                        p[6] = new PointF(rc.Right - rc.Width / 8, p[5].Y);

                                        graphics.FillPolygon(fillBrush, p);
                                        graphics.DrawPolygon(linePen, p);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Mouse Over Button
        /// <summary>
        /// Raises ShowContextMenu with the node under the pointer and the client point, without
        /// selecting it first; empty space raises nothing.
        /// </summary>
        protected void RightMouseButtonProcess()
        {
            Point mousePosition = Control.MousePosition;

            // Get the mouse pointer position
            Point clientMousePosition = PointToClient(mousePosition);

            // Get the node that is at the mouse pointer
            TileNode findNode = FindNode(clientMousePosition.X, clientMousePosition.Y);

            // If there is a node under the mouse pointer
            if (findNode != null)
            {
                this.ShowContextMenu?.Invoke(this, findNode, clientMousePosition);
            }
        }

        /// <summary>
        /// Depth-first hit test in content coordinates. A node's own rectangle is tested before its
        /// children, only expanded nodes are descended into, and the first match wins.
        /// </summary>
        private TileNode FindNode(int x, int y, TileNode[] nodes)
        {
            TileNode findNode = null;

            foreach (TileNode node in nodes)
            {
                if (node.ItemRectangle.Contains(new Point(x, y)))
                {
                    findNode = node;
                    break;
                }

                if (node.Expanded)
                {
                    findNode = FindNode(x, y, node.Nodes.ToArray());

                    if (findNode != null)
                        break;
                }
            }
            return findNode;
        }
        #endregion
        #endregion
    }
}
