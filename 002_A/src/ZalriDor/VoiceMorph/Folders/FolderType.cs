/*
 * Separates folders into three kinds: voice, sound and background.
 */
namespace ZalriDor.VoiceMorph.Folders
{
    public enum FolderType
    {
        Voice,
        Sound,
        Background
    }
}
