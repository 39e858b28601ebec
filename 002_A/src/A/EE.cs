/*
 * Declares five delegate types: sender, VoiceSample item, update, plugin active switch and signal.
 */
namespace A
{
public delegate void SenderNotifyHandler(object sender);
public delegate void WorkItemHandler(VoiceSample item);
public delegate void UpdateHandler();
public delegate void PluginActiveHandler(System.Guid uniqueVSTID, bool active);
public delegate void SignalHandler();
}
