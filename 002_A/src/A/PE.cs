/*
 * Declares error, frequency, position, volume and bool provider delegates, the one-method
 * IExecutable interface, and the PanelArea, ProviderType and FXCategory enums.
 */
namespace A
{
public delegate void ErrorHandler(object sender, bool hasError, string errMsg);
public delegate void FrequencyHandler(bool on, int freq);
public interface IExecutable { void Execute(); }
public delegate bool BoolProvider();
public enum PanelArea
{
	FileList,

	Characters,

	Animals,

	Chorus
}
public enum ProviderType
{
	VoiceProfile,

	UIProvider
}

/// <param name="sender">sender of the event</param>
/// <param name="pos">new position</param>
public delegate void PositionChangingHandler(object sender, int pos);
public delegate void VolumeHandler(double volume);
/// <summary>
/// Members take values 0 to 4 in declaration order, so PostProcess is the default value.
/// </summary>
public enum FXCategory
{
	PostProcess,

	Equalizer,

	SoundFX,

	Background,

	Misc
}
}
