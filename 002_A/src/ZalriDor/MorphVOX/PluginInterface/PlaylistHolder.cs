/*
 * One entry of the playlist that an add-on sends to the voice splicer (A.MO.SendPlaylist): a
 * media file, the span it plays in, and the voice it plays with (Guid.Empty: no voice change).
 * FromXml reads the child elements FileName, StartTime, EndTime (TimeSpan text, e.g. 00:00:05)
 * and PresetID, and keeps the current value where an element is missing.
 */
using System;
using System.Globalization;
using System.Xml;

namespace ZalriDor.MorphVOX.PluginInterface
{
	[Serializable()]
	public class PlaylistHolder
	{
		public PlaylistHolder () { }

		public string FileName
		{
			get { return mFileName; }
			set { mFileName = value; }
		}

		public TimeSpan StartTime
		{
			get { return mStartTime; }
			set { mStartTime = value; }
		}

		public TimeSpan EndTime
		{
			get { return mEndTime; }
			set { mEndTime = value; }
		}

		public Guid PresetID
		{
			get { return mPresetId; }
			set { mPresetId = value; }
		}

		public void FromXml(XmlNode entryNode)
		{
			XmlNode node = entryNode.SelectSingleNode("FileName");
			if (node != null)
			{
				mFileName = node.InnerText;
			}

			node = entryNode.SelectSingleNode("StartTime");
			if (node != null)
			{
				mStartTime = TimeSpan.Parse(node.InnerText, CultureInfo.InvariantCulture);
			}

			node = entryNode.SelectSingleNode("EndTime");
			if (node != null)
			{
				mEndTime = TimeSpan.Parse(node.InnerText, CultureInfo.InvariantCulture);
			}

			node = entryNode.SelectSingleNode("PresetID");
			if (node != null)
			{
				mPresetId = new Guid(node.InnerText);
			}
		}

		private string mFileName = string.Empty;
		private TimeSpan mStartTime;
		private TimeSpan mEndTime;
		private Guid mPresetId;
	}
}
