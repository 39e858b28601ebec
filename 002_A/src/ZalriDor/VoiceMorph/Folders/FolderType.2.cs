namespace ZalriDor.VoiceMorph.Folders
{
    /// <summary>
    /// Voice is 0, the value of an unset FolderType.
    /// </summary>
    public enum FolderType
    {
        // Morphed voice
        Voice,

        // Sound effect
        Sound,

        // Background
        Background,
    }
}
