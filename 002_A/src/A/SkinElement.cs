/*
 * Abstract base for a named skin piece with a size and a location, both empty by default.
 * Subclasses implement Draw, which gets a destination and a source rectangle; the name is fixed at
 * construction.
 */
using System.Drawing;

namespace A
{
	public abstract class SkinElement
	{
		protected Size size = Size.Empty;
		protected Point location = Point.Empty;
		protected string name;
		public SkinElement(string elementName)
		{
			name = elementName;
		}
		public abstract void Draw(Graphics graphics, Rectangle destRect, Rectangle srcRect);
		public Size Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}
		public Point Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
		}
	}
}
