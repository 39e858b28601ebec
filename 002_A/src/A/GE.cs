/*
 * Declares sender predicate, trigger, preset id and preset progress delegates; progress carries
 * task, taskTotal, progress and message together.
 */
namespace A
{
public delegate bool SenderPredicate(object sender);
public delegate void TriggerHandler();
public delegate void PresetIdHandler(System.Guid presetID);
public delegate void PresetProgressHandler(object sender,
     ZalriDor.VoiceMorph.PresetItem item,
     int task, int taskTotal, int progress, string message);
}
