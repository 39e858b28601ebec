using System.Collections.Generic;

namespace A
{
public delegate void IdHandler(object sender, string id);
public delegate List<string> StringListStateHandler(object sender, bool was);
/// <summary>
/// Gain keyed by effect Guid only; PluginInstanceGainHandler also takes a uniqueID.
/// </summary>
public delegate void PluginGainHandler( System.Guid uniqueVSTID, float gain );

/// <summary>
/// Pitch event
/// </summary>
/// <param name="sender">Sender instance</param>
/// <param name="pitch">Pitch value</param>
public delegate void PitchEventHandler(object sender, float pitch);

public delegate void ItemEventHandler(object sender, TileNode item);
}
