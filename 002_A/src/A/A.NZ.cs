/*
 * Holds one waveform column's minimum, maximum and column index, and converts it to and from XML.
 * WriteTo appends an element with three text children; ReadFrom reads the same child names back,
 * leaving a field unchanged when its child is missing. Numbers are written and parsed with the
 * current culture, so they round-trip only under the same culture.
 */
using ZalriDor.VoiceMorph.TrackView;
using System;
using System.Drawing.Drawing2D;
using System.Xml;

namespace A
{
	public class WavePeak
	{
		private float min;
		private float max;
		private int index;

		public WavePeak()
		{
		}

		public float Min
		{
			get { return this.min; }
			set { this.min = value; }
		}
		public float Max
		{
			get { return this.max; }
			set { this.max = value; }
		}
		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}

		public void WriteTo(XmlDocument doc, XmlNode parent)
		{
			XmlNode nodeImage = doc.CreateElement(SJ.MY(48363));
			XmlNode nodeMin = doc.CreateElement(SJ.MY(48396));
			nodeMin.InnerText = this.min.ToString();
			XmlNode nodeMax = doc.CreateElement(SJ.MY(48409));
			nodeMax.InnerText = this.max.ToString();
			XmlNode nodeBegin = doc.CreateElement(SJ.MY(48422));
			nodeBegin.InnerText = this.index.ToString();
			nodeImage.AppendChild(nodeMin);
			nodeImage.AppendChild(nodeMax);
			nodeImage.AppendChild(nodeBegin);
			parent.AppendChild(nodeImage);
		}

		public void ReadFrom(XmlNode node)
		{
			XmlNode nodeMin = node.SelectSingleNode(SJ.MY(48396));
			// float.Parse throws when the text is not a number.
			if (nodeMin != null) { this.min = float.Parse(nodeMin.InnerText); }
			XmlNode nodeMax = node.SelectSingleNode(SJ.MY(48409));
			if (nodeMax != null) { this.max = float.Parse(nodeMax.InnerText); }
			XmlNode nodeBegin = node.SelectSingleNode(SJ.MY(48422));
			if (nodeBegin != null) { this.index = int.Parse(nodeBegin.InnerText); }
		}
	}
}
