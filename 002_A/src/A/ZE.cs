/*
 * Declares label, plugin level and completion delegates plus SearchTarget; PluginLevelHandler
 * passes left and right by ref.
 */
using ZalriDor.VoiceMorph;

namespace A
{
public delegate string SenderLabelHandler(object sender);
public delegate void PluginLevelHandler(System.Guid uniqueVSTID, ref float left, ref float right);
public delegate void SenderCompleteHandler(object sender);
public enum SearchTarget
{
	Folder, 

	FileType,

	Parameter
}
}
