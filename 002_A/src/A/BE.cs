/*
 * Declares delegate shapes for sender string lists, float values, plugin mix changes and sender
 * items, plus the RepeatMode and DownloadState enums.
 */
using System.Collections.Generic;

namespace A
{
public delegate List<string> StringListHandler(object sender);
public delegate float FloatValueHandler();
public enum RepeatMode
{
	None,

	Silent,

	Loop,

	Recue,

	RepeatOnKeyDown
}
public delegate void PluginMixHandler(System.Guid uniqueVSTID, int uniqueID, float mix);
public delegate void ItemHandler(object sender, object item);
public enum DownloadState
{
	NotDownloaded,

	ActionRequired,

	Ready
}
}
