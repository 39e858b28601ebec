/*
 * Holds the state of one node in a tree: its display text and images, its child list, its parent
 * link, and flags for selection, expansion, hover and drawing position. Children live in Nodes,
 * and each child can point back through Parent, but neither constructor links the two sides, so
 * whoever builds the tree sets both. The class has no logic beyond NodeCount; other code reads and
 * writes these values.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace A
{
	public class TreeListNode
	{
		/// <summary>
		/// Sets drawing defaults: an empty child list, an empty ItemRectangle until the node is
		/// laid out, expanded and not selected.
		/// </summary>
		public TreeListNode()
		{
			Nodes = new List<TreeListNode>();
			Tag = SJ.MY(6897);
			HighlightType = LV.MY;
			ItemRectangle = System.Drawing.Rectangle.Empty;
			Expanded = true;
			Selected = false;
			Custom = false;
		}

		/// <summary>
		/// Fills only the parent link, the name and the product flag. Expanded, Selected and the
		/// other flags keep their default of false, and the node is not added to parentNode.Nodes.
		/// </summary>
		public TreeListNode(TreeListNode parentNode, string nodeName, bool product)
		{
			Parent = parentNode;
			Name = nodeName;
			IsProduct = product;
			Custom = false;
		}

		// Properties

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		public string ToolTip
		{
			get { return toolTip; }
			set { toolTip = value; }
		}

		public Image ItemIcon
		{
			get { return itemIcon; }
			set { itemIcon = value; }
		}

		public Image ItemIconHighlight
		{
			get { return itemIconHighlight; }
			set { itemIconHighlight = value; }
		}

		public Image BoardImage
		{
			get { return boardImage; }
			set { boardImage = value; }
		}

		public List<TreeListNode> Nodes
		{
			get { return nodes; }
			set { nodes = value; }
		}

		/// <summary>
		/// Counts direct children only, not the whole subtree, and throws if Nodes has been set to
		/// null.
		/// </summary>
		public int NodeCount
		{
			get { return Nodes.Count; }
		}

		public TreeListNode Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		public Object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public bool Selected
		{
			get { return selected; }
			set { selected = value; }
		}

		public LV HighlightType
		{
			get { return highlightType; }
			set { highlightType = value; }
		}

		public bool Expanded
		{
			get { return expanded; }
			set { expanded = value; }
		}

		public Rectangle ItemRectangle
		{
			get { return itemRectangle; }
			set { itemRectangle = value; }
		}

		public bool Disabled
		{
			get { return disabled; }
			set { disabled = value; }
		}

		public bool Checked
		{
			get { return isChecked; }
			set { isChecked = value; }
		}

		public bool Loaded
		{
			get { return loaded; }
			set { loaded = value; }
		}

		public bool Custom
		{
			get { return custom; }
			set { custom = value; }
		}

		public bool Virtual
		{
			get { return isVirtual; }
			set { isVirtual = value; }
		}

		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		public bool Hovered
		{
			get { return hovered; }
			set { hovered = value; }
		}

		public bool IsProduct
		{
			get { return isProduct; }
			set { isProduct = value; }
		}

		public bool UpButtonHover
		{
			get { return upButtonHover; }
			set { upButtonHover = value; }
		}

		public bool DownButtonHover
		{
			get { return downButtonHover; }
			set { downButtonHover = value; }
		}

		private string name;
		private string displayName;
		private string toolTip;
		private Image itemIcon;
		private Image itemIconHighlight;
		private Image boardImage;
		/// <summary>
		/// Initialized here so that both constructors, including the one that never assigns Nodes,
		/// start with an empty, non-null child list.
		/// </summary>
		private List<TreeListNode> nodes = new List<TreeListNode>();
		private TreeListNode parent;
		private object tag;
		private bool selected;
		private LV highlightType;
		private bool expanded;
		private Rectangle itemRectangle;
		private bool disabled;
		private bool isChecked;
		private bool loaded;
		private bool custom;
		private bool isVirtual;
		private int index;
		private bool hovered;
		private bool isProduct;
		private bool upButtonHover;
		private bool downButtonHover;
	}
}
