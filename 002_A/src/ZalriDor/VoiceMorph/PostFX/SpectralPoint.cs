using System;
using System.Drawing;
using System.Xml;
using A;
namespace ZalriDor.VoiceMorph.PostFX
{
	public class SpectralPoint : IComparable
	{
		float amplitude;
		float range;
		Rectangle hitRect;

		#region Construction/Destruction
		public SpectralPoint() : this(0.0f, 0.0f)
		{

        }

		public SpectralPoint(float range, float amp)
		{
			amplitude = amp;
			this.range = range;
			hitRect = Rectangle.Empty;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets and sets the amplitude of the point.
		/// </summary>
		public float Amplitude
		{
			get { return amplitude; }
			set { amplitude = value; }
		}

		/// <summary>
		/// Gets and sets the range(x coordinate) of the point.
		/// </summary>
		public float Range
		{
			get { return range; }
			set { range = value; }
		}

		/// <summary>
		/// Gets and sets the rectangle that represents the point. The rectangle is used
		/// for hit testing purposes.
		/// </summary>
		public Rectangle HitRect
		{
			get { return hitRect; }
			set { hitRect = value; }
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Retrieves the key used when sorting the SpectralPoints.
		/// </summary>
		public int GetKey()
		{
			// The sort key is 20 * 2^(6*Range + 2) truncated to int. Range 0 gives 80 and range 1
			// gives 5120, so points whose Range differs very little can share a key and compare
			// equal.
			return (int)(Math.Pow(2, Range * 6 + 2) * 20);
		}

		/// <summary>
		/// Implements IComparable interface. Used when sorting the node points.
		/// </summary>
		public int CompareTo(object obj)
		{
			// Passing a non-SpectralPoint or null makes compare null and throws.
			SpectralPoint compare = obj as SpectralPoint;

			int thisValue = GetKey();

			return thisValue.CompareTo(compare.GetKey());
		}

		/// <summary>
		/// Stores this instance.
		/// </summary>
		public void Save(XmlDocument xmlDoc, XmlNode parentNode)
		{
			// Floats are written and read with the same provider so Save and Load round-trip.
			IFormatProvider formatProvider = ZalriDor.MorphGlue.PostEffect.CultureCache.GetCulture();

			XmlNode spectralPointNode = xmlDoc.CreateElement("SpectralPoint");

			XmlNode rangeNode = xmlDoc.CreateElement("Range");
			rangeNode.InnerText = range.ToString(formatProvider);
			spectralPointNode.AppendChild(rangeNode);

			XmlNode amplitudeNode = xmlDoc.CreateElement("Amplitude");
			amplitudeNode.InnerText = amplitude.ToString(formatProvider);
			spectralPointNode.AppendChild(amplitudeNode);

			XmlNode hitRectXNode = xmlDoc.CreateElement("HitRectX");
			hitRectXNode.InnerText = hitRect.Left.ToString();
			spectralPointNode.AppendChild(hitRectXNode);

			XmlNode hitRectYNode = xmlDoc.CreateElement("HitRectY");
			hitRectYNode.InnerText = hitRect.Top.ToString();
			spectralPointNode.AppendChild(hitRectYNode);

			XmlNode hitRectWidthNode = xmlDoc.CreateElement("HitRectWidth");
			hitRectWidthNode.InnerText = hitRect.Width.ToString();
			spectralPointNode.AppendChild(hitRectWidthNode);

			XmlNode hitRectHeightNode = xmlDoc.CreateElement("HitRectHeight");
			hitRectHeightNode.InnerText = hitRect.Height.ToString();
			spectralPointNode.AppendChild(hitRectHeightNode);

			parentNode.AppendChild(spectralPointNode);
		}

		/// <summary>
		/// Loads this instance.
		/// </summary>
		public void Load(XmlNode spectralPointNode)
		{
			IFormatProvider formatProvider = ZalriDor.MorphGlue.PostEffect.CultureCache.GetCulture();

			XmlNode rangeNode = spectralPointNode.SelectSingleNode("Range");
			range = float.Parse(rangeNode.InnerText, formatProvider);

			XmlNode amplitudeNode = spectralPointNode.SelectSingleNode("Amplitude");
			amplitude = float.Parse(amplitudeNode.InnerText, formatProvider);

			// The hit-rect integers use the current culture, unlike range and amplitude.
			int hitRectX = int.Parse(spectralPointNode.SelectSingleNode("HitRectX").InnerText);
			int hitRectY = int.Parse(spectralPointNode.SelectSingleNode("HitRectY").InnerText);
			int hitRectWidth = int.Parse(spectralPointNode.SelectSingleNode("HitRectWidth").InnerText);
			int hitRectHeight = int.Parse(spectralPointNode.SelectSingleNode("HitRectHeight").InnerText);
			hitRect = new Rectangle(hitRectX, hitRectY, hitRectWidth, hitRectHeight);
		}
		/// <summary>
		/// Implements overridden method Equals(...) from Object.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool isEqual = true;
			SpectralPoint p = obj as SpectralPoint;

			#region null check
			if (p != null)
			{
				if (amplitude != p.Amplitude)
				{
					isEqual = false;
				}
				if (range != p.Range)
				{
					isEqual = false;
				}
				// The hit rectangle takes part in equality, so two points at the same spot with
				// different rectangles are not equal.
				if (!hitRect.Equals(p.HitRect))
				{
					isEqual = false;
				}
			}
			else
			{
				isEqual = false;
			}
			#endregion

			return isEqual;
		}
		/// <summary>
		/// Implements overridden method GetHashCode() from Object.
		/// </summary>
		public override int GetHashCode()
		{
			// Uses the reference hash, so equal points may hash differently; dictionary keys work
			// only by identity.
			return base.GetHashCode();
		}
		#endregion

	}
}
