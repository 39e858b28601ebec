/*
 * Declares sender action, threshold, reset and file check delegates plus PresetListAction, whose
 * default value is None.
 */
using System.Windows.Forms;

namespace A
{
public delegate void SenderActionHandler(object sender);
public delegate void ThresholdChangedHandler(int threshold);
public delegate void ResetHandler();
public enum PresetListAction
{
	None,

	Highlight,

	Remove,

	BasicVoices,

	EffectVoices,

	TimbreStrengthVoices,

	PitchShiftVoices,

	TimbreShiftVoices
}
public delegate bool FileCheckHandler(string fileName);
}
