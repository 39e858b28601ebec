namespace ZalriDor.VoiceMorph
{
    /// <summary>
    /// Names shared by TabPanel and the pages it holds: a page is named TAB_PREFIX plus its
    /// one-based index.
    /// </summary>
    internal static class PanelConstants
    {
        public const string TAB_PREFIX = "tab";
    }
}
