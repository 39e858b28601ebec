/*
 * Declares string list, float, plugin notify, object item, equalizer item, item key and int
 * provider delegates.
 */
using System.Collections.Generic;

namespace A
{
public delegate List<string> StringListProvider(object sender);
public delegate float FloatRequestHandler();
public delegate void PluginNotifyHandler(System.Guid uniqueVSTID);

public delegate void ObjectItemHandler(object sender, object item);

/// <param name="eqItem">EQ preset item</param>
/// <param name="pre">Was pre VST processing</param>
public delegate void EqualizerItemHandler(
     ZalriDor.VoiceMorph.EqualizerItem eqItem,
   bool pre);
/// <summary>
/// Returns a bool and takes the same parameters as ItemActivateHandler.
/// </summary>
public delegate bool ItemKeyHandler(object sender, TileNode item, bool keyEvent);

public delegate int IntProvider();
}
