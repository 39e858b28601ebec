namespace A
{
public delegate void FinishedHandler();
public delegate void WorkItemErrorHandler(VoiceSample item, string error);
public delegate void PitchHandler(float pitch);

/// <param name="uniqueVSTID">The effect id</param>
public delegate void PluginStateHandler(System.Guid uniqueVSTID);
/// <summary>
/// Same shape as ItemActivateHandler, but takes KN instead of TileNode.
/// </summary>
public delegate bool EntryActivateHandler(object sender, MorphTreeNode item, bool keyEvent);

public delegate void StageHandler(bool pre);
public delegate void InfoHandler(AudioTrack info);
}
