/*
 * Declares callback, menu, preset-list action, resource and lofi delegates; LofiHandler's
 * channelOverride is -1 when omitted.
 */
namespace A
{
public delegate void CallbackHandler();
public delegate void MenuHandler(object sender, string menuName);
public delegate void PresetListActionHandler(object sender, PresetListAction action);
public delegate WC ResourceProvider();
public delegate void LofiHandler(object sender, bool lofi, int channelOverride = -1);
}
