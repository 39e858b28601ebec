// Stand-in for the VST plug-in host library (ZalriDor.Audio.VST) that the voice presets save their VST chain with.
// No VST host runs here, so no plug-in is ever loaded: the chain written into a preset is empty.
using System.Xml;

namespace ZalriDor.Audio
{
	public static class VST
	{
		public static class VSTFXoperations
		{
			/// <summary>Writes one VST element per loaded plug-in under parent; with no host there are none.</summary>
			public static void WriteXML(XmlDocument doc, XmlNode parent)
			{
			}
		}
	}
}
