/*
 * Declares id change, float provider, plugin bypass, sender update and refresh, message and time
 * span delegates.
 */
namespace A
{
public delegate void IdChangedHandler(object sender, string id);
public delegate float FloatProvider();
public delegate void PluginBypassHandler(System.Guid uniqueVSTID,
                 int uniqueID,
                 bool bypass);
public delegate void SenderUpdateHandler(object sender);
public delegate void SenderRefreshHandler(object sender);
public delegate void MessageHandler(string msg);
public delegate void TimeSpanHandler(System.TimeSpan span);
}
