using ZalriDor.VoiceMorph;

namespace A
{
public delegate string IdTextHandler(object sender, string id);
public delegate void TimbreHandler(float timbre);
public delegate bool PluginCheckHandler(System.Guid uniqueVSTID);
public delegate void ItemNotifyHandler(object sender, object item);
public delegate bool ItemActivateHandler(object sender, TileNode item, bool keyEvent);
/// <summary>
/// Uses ZalriDor.MorphGlue.EffectType, not the PostEffectHack enum of the same name.
/// </summary>
public delegate void EffectSwitchHandler(ZalriDor.MorphGlue.EffectType type, bool on);
public delegate void NotifyHandler();
}
