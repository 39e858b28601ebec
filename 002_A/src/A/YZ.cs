/*
 * Holds one node of a tree of tiles: names, tooltip, icon images, a child list and a parent link,
 * plus display state such as selection, hover, expansion, the button hover flags and the rectangle
 * the item occupies. It has no behavior of its own. Code that builds the tree must keep Parent and
 * Nodes consistent, since neither constructor adds a node to its parent's list. NodeCount reads
 * Nodes.Count, so assigning null to Nodes makes NodeCount throw a NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace A
{
    public class TileNode
    {
        string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        string displayName;

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        string toolTip;

        public string ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; }
        }
        System.Drawing.Image itemIcon;

        public System.Drawing.Image ItemIcon
        {
            get { return itemIcon; }
            set { itemIcon = value; }
        }
        System.Drawing.Image itemIconHighlight;

        public System.Drawing.Image ItemIconHighlight
        {
            get { return itemIconHighlight; }
            set { itemIconHighlight = value; }
        }
        System.Drawing.Image boardImage;

        public System.Drawing.Image BoardImage
        {
            get { return boardImage; }
            set { boardImage = value; }
        }


        /// <summary>
        /// Starts as an empty list on both construction paths, so NodeCount is 0 until children are
        /// added.
        /// </summary>
        List<TileNode> nodes = new List<TileNode>();

        public List<TileNode> Nodes
        {
            get { return nodes; }
            set { nodes = value; }
        }

        public int NodeCount
        {
            get { return this.Nodes.Count; }
        }
        TileNode parent;

        public TileNode Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        object tag;

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        bool selected;

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        NodeHighlightType highlightType;

        public NodeHighlightType HighlightType
        {
            get { return highlightType; }
            set { highlightType = value; }
        }

        bool expanded;

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        /// <summary>
        /// Stays Empty until assigned: the parameterless constructor sets Empty explicitly, and the
        /// other leaves the default, which is also Empty.
        /// </summary>
        System.Drawing.Rectangle itemRectangle;

        public System.Drawing.Rectangle ItemRectangle
        {
            get { return itemRectangle; }
            set { itemRectangle = value; }
        }
        bool disabled;

        public bool Disabled
        {
            get { return disabled; }
            set { disabled = value; }
        }

        bool isChecked;

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; }
        }

        bool loaded;

        public bool Loaded
        {
            get { return loaded; }
            set { loaded = value; }
        }
        bool custom;

        public bool Custom
        {
            get { return custom; }
            set { custom = value; }
        }
        bool isVirtual;

        public bool Virtual
        {
            get { return isVirtual; }
            set { isVirtual = value; }
        }
        int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        bool hovered;

        public bool Hovered
        {
            get { return hovered; }
            set { hovered = value; }
        }
        bool isProduct;

        public bool IsProduct
        {
            get { return isProduct; }
            set { isProduct = value; }
        }
        bool upButtonHover;

        public bool UpButtonHover
        {
            get { return upButtonHover; }
            set { upButtonHover = value; }
        }
        bool downButtonHover;

        public bool DownButtonHover
        {
            get { return downButtonHover; }
            set { downButtonHover = value; }
        }
        /// <summary>
        /// Starts expanded, unselected and not custom, with Tag set from KD.UN(7016) and
        /// HighlightType set to NodeHighlightType.UN instead of their defaults.
        /// </summary>
        public TileNode()
        {
            this.Nodes = new List<TileNode>();
            this.Tag = KD.UN(7016);
            this.HighlightType = NodeHighlightType.UN;
            this.ItemRectangle = System.Drawing.Rectangle.Empty;
            this.Expanded = true;
            this.Selected = false;
            this.Custom = false;
        }
        /// <summary>
        /// Sets only the parent link, name, product flag and Custom. Unlike the parameterless
        /// constructor, it leaves Expanded false, Tag null and HighlightType at its default enum
        /// value.
        /// </summary>
        public TileNode(TileNode parent, string name, bool product)
        {
            this.Parent = parent;
            this.Name = name;
            this.IsProduct = product;
            this.Custom = false;
        }
    }
}
