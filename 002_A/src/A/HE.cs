/*
 * Declares delegates for sender events, VoiceSample progress, an HS provider, plugin connections,
 * processing and progress messages, plus the SearchMode enum.
 */
using System.Collections.Generic;

namespace A
{
public delegate void SenderEventHandler(object sender);
public delegate void WorkItemProgressHandler(VoiceSample item, string text, int progress);
public delegate HS InfoProvider();
/// <summary>
/// Both connection lists pass by ref, so a handler may replace either list and the caller then sees
/// the new one.
/// </summary>
public delegate bool PluginConnectionsHandler(System.Guid uniqueVSTID,
                 int index,
                 int srcPins,
                 int dstPins,
                 int uniqueID,
                 bool bypass,
                 ref List<int> inputConnections,
                 ref List<int> outputConnections);

public delegate void ProcessHandler();
public delegate void ProgressMessageHandler(int percent, string message);

public enum SearchMode
{
	Recursive,

	FolderOnly,

	FileTypes
}
}
