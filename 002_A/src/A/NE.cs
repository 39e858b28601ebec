/*
 * Declares version, idle, plugin file and play position delegates plus MuteMode, whose four
 * members take values 0 to 3 in order.
 */
using ZalriDor.VoiceMorph;

namespace A
{
public delegate void NewVersionHandler(object sender, string newVersion, string graphicUrl, string clickUrl);
public delegate void IdleHandler();
public delegate bool PluginFileHandler(System.Guid uniqueVSTID, string filename);
public enum MuteMode
{
	None,

	Immediate,

	Fade,

	NotApplicable
}

public delegate void PlayPositionHandler(long msPos);
}
