namespace A
{
public delegate bool SenderCheckHandler(object sender);
public delegate void SenderHandler(object sender);
/// <summary>
/// Both take ZalriDor.VoiceMorph.PresetItem; the second also passes the raising sender.
/// </summary>
public delegate void PresetItemHandler  (ZalriDor.VoiceMorph.PresetItem presetItem);
public delegate void PresetItemEventHandler(object sender, 
     ZalriDor.VoiceMorph.PresetItem item);
}
