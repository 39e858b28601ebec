namespace A
{
    /// <summary>
    /// Element names of a backup archive's index: written by the backup dialog BackupDialog, read by the
    /// restore dialog RestoreDialog.
    /// </summary>
    public static class BackupXmlNames
    {
        public const string METADATA_FIELD = "Metadata";
        public const string METADATA_VERSION_FIELD = "Version";
        public const string METADATA_TITLE_FIELD = "Title";
        public const string METADATA_NOTES_FIELD = "Notes";
        public const string METADATA_DATE_FIELD = "Date";
        public const string METADATA_AUTHOR_FIELD = "Author";
        public const string BACKUP_VOICE_DATA_XML_NODE = "Voices";
        public const string BACKUP_SPEECH_TRAINING_XML_NODE = "Learning";
        public const string BACKUP_PREFERENCES_XML_NODE = "Preferences";
        public const string BACKUP_KEYMAPPINGS_XML_NODE = "KeyMappings";
        public const string BACKUP_QUICKKEY_XML_NODE = "QuickKeys";
        public const string BACKUP_SFX_XML_NODE = "SoundEffects";
        public const string BACKUP_BACKGROUND_XML_NODE = "Backgrounds";
        public const string BACKUP_ALARM_XML_NODE = "Alarms";
        public const string BACKUP_FAVORITES_XML_NODE = "Favorites";
        public const string BACKUP_PLUGINS_XML_NODE = "Plugins";
        public const string FILE_NAME_HASH_FIELD = "File";
    }
}
