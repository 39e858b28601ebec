/*
 * Declares listening, start, preset and completion delegates; CompletedHandler reports whether the
 * work was cancelled.
 */
using ZalriDor.VoiceMorph;
using System.Windows.Forms;

namespace A
{
public delegate void ListeningHandler(object sender, bool isListening);
public delegate void StartHandler();
public delegate void PresetHandler(PresetItem presetItem);
public delegate void CompletedHandler(object sender, bool cancelled);
}
