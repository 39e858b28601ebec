/*
 * Declares sender string, timbre strength, per-instance plugin gain, sender signal and task
 * delegates.
 */
namespace A
{
public delegate string SenderStringHandler(object sender);
public delegate void TimbreStrengthHandler(float timbreStrength);
public delegate void PluginInstanceGainHandler( System.Guid uniqueVSTID, int uniqueID, float gain );
public delegate void SenderSignalHandler(object sender);
public delegate void TaskHandler();
}
