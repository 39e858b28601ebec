using System;
using System.Drawing;
using System.Collections;

namespace A
{
	/// <summary>
	/// Hover state of a node: none, over the item, over its clone button, over its icon
	/// </summary>
	public enum NodeHoverState
	{
		MY,
		YY,
		SY,
		PY
	}

	/// <summary>
	/// A generic tree node for morph
	/// </summary>
	public class MorphTreeNode
	{
		private string text;
		private string imageKeyText;
		private string referenceID;
		private object userObject;
		private Image selectedImage;
		private Image image;
		private Rectangle bounds;
		private bool isExpanded;
		private NodeHoverState visualState;
		private bool isVisible;

		private MorphNodeCollection nodes;
		private MorphTreeNode parent;

		/// <summary>
		/// Create a new KN under the specified parent
		/// </summary>
		public MorphTreeNode( MorphTreeNode parentNode ) : this( parentNode, string.Empty )
		{
		}

		/// <summary>
		/// Creates a node with the given parent and text
		/// </summary>
		public MorphTreeNode( MorphTreeNode parentNode, string text )
		{
			this.parent = parentNode;
			this.text = text;
			// The image key starts out equal to the text, and setting Text later does not update
			// it.
			this.imageKeyText = this.text;
			this.selectedImage = null;
			this.image = null;
			this.InitializeComponent();
		}

		public string Text
		{
			get{ return this.text;}
			set{this.text = value;}
		}

		public string ImageKeyText
		{
			get{ return this.imageKeyText;}
			set{this.imageKeyText = value;}
		}

		public string ReferenceID
		{
			get{ return this.referenceID;}
			set{ this.referenceID = value;}
		}

		public Image SelectedImage
		{
			get{ return this.selectedImage;}
			set{this.selectedImage = value;}
		}

		public Image Image
		{
			get{return this.image;}
			set{this.image = value;}
		}

		public MorphNodeCollection NodeCollection
		{
			get {return this.nodes; }
		}

		public MorphTreeNode Parent
		{
			get {return this.parent; }
			set {this.parent = value; }
		}

		/// <summary>
		/// Custom data object.. just like a tag object
		/// </summary>
		public object UserObject
		{
			get {return this.userObject; }
			set {this.userObject = value; }
		}

		public bool IsExpanded
		{
			get {return this.isExpanded;}
			set {this.isExpanded = value; }
		}

		public NodeHoverState VisualState
		{
			get {return this.visualState;}
			set {this.visualState = value;}
		}

		public bool IsVisible
		{
			get {return this.isVisible; }
			set {this.isVisible = value; }
		}

		internal Rectangle Bounds
		{
			get{return this.bounds;}
			set{this.bounds = value;}
		}

		private void InitializeComponent()
		{
			this.nodes = new MorphNodeCollection();
			this.userObject = SJ.MY( 6897 );
			this.visualState = NodeHoverState.MY;
			this.bounds = Rectangle.Empty;
			this.isVisible = true;
			this.isExpanded = false;
		}
	}

	/// <summary>
	/// Typed wrapper over CollectionBase. Indexing outside the range throws
	/// ArgumentOutOfRangeException, and Remove of an absent node has no effect.
	/// </summary>
	public class MorphNodeCollection : System.Collections.CollectionBase
	{
		public MorphNodeCollection()
		{
		}

		public int Add( MorphTreeNode node )
		{
			return List.Add( node );
		}

		public void Insert( int index, MorphTreeNode node )
		{
			List.Insert( index, node );
		}

		public void Remove( MorphTreeNode node )
		{
			List.Remove( node );
		}

		public bool Contains( MorphTreeNode node )
		{
			return List.Contains( node );
		}

		public int IndexOf( MorphTreeNode node )
		{
			return List.IndexOf( node );
		}

		public void CopyTo( MorphTreeNode[] nodes, int nodeArrayIndex )
		{
			List.CopyTo( nodes, nodeArrayIndex );
		}

		public MorphTreeNode this[ int index ]
		{
			get 
			{
				return (MorphTreeNode) List[ index ];
			}
			set
			{
				List[ index ] = value;
			}
		}
	}

	/// <summary>
	/// The MorphTreeNode, a node with inverse relationships.
	/// </summary>
	public class TaggedTreeNode : MorphTreeNode
	{
		/// <summary>
		/// Read-only and fixed at construction. It may be null if null is passed.
		/// </summary>
		private string referenceTag; //Reference this node in custom skin objects

		public TaggedTreeNode( MorphTreeNode parentNode, string text, string refTag ) : base( parentNode, text )
		{
			this.referenceTag = refTag;
		}

		public string ReferenceTag
		{
			get{ return this.referenceTag; }
		}
	}
}
