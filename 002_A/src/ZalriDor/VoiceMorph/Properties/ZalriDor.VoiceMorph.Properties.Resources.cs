namespace ZalriDor.VoiceMorph.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources()
        {
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals(ZalriDor.VoiceMorph.Properties.Resources.resourceMan, null)))
                {
                    global::System.Resources.ResourceManager manager;
                    manager = new global::System.Resources.ResourceManager("ZalriDor.VoiceMorph.Properties.Resources", typeof(ZalriDor.VoiceMorph.Properties.Resources).Assembly);
                    ZalriDor.VoiceMorph.Properties.Resources.resourceMan = manager;
                }
                return ZalriDor.VoiceMorph.Properties.Resources.resourceMan;
            }
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.resourceCulture;
            }
            set
            {
                ZalriDor.VoiceMorph.Properties.Resources.resourceCulture = value;
                return;
            }
        }
        internal static string ABORT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ABORT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ABOUT_DAYSLEFT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString(string.Intern(ns9.StringDecoder.Decrypt("", 65643066)), ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ABOUT_EXPIRED
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString(string.Intern(ns9.StringDecoder.Decrypt("", 1505700656)), ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ABOUT_EXPIRED2
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString(string.Intern(ns9.StringDecoder.Decrypt("", 1699588946)), ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ABOUT_LIC_TO
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ABOUT_LIC_TO", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ABOUT_NEEDSACTIVATE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString(string.Intern(ns9.StringDecoder.Decrypt("", 1540037946)), ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ABOUT_NOTCONNECTED
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ABOUT_NOTCONNECTED", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ABOUT_TRIAL
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString(string.Intern(ns9.StringDecoder.Decrypt("", 154329869)), ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ABOUT_WAITACTIVATE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ABOUT_WAITACTIVATE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ACTIVATE_ADDON
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ACTIVATE_ADDON", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ACTIVATED
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ACTIVATED", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ADD_ITEM_TO_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ADD_ITEM_TO_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ADD_TO_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ADD_TO_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ADDONS_NOT_FOUND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ADDONS_NOT_FOUND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ADDONS_VISIT_SB
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ADDONS_VISIT_SB", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ADJ_PITCH
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ADJ_PITCH", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ADJ_TIMBRE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ADJ_TIMBRE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ADJ_TIMBRE_STRENGTH
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ADJ_TIMBRE_STRENGTH", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string AFTER_EFFECTS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("AFTER_EFFECTS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ALIAS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ALIAS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ALIAS_BAD_CHARS_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ALIAS_BAD_CHARS_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ALIAS_BAD_CHARS_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ALIAS_BAD_CHARS_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ALIAS_BLANK
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ALIAS_BLANK", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ALL_FILES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ALL_FILES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ALL_KNOWN_MEDIA
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ALL_KNOWN_MEDIA", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ANIMAL
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ANIMAL", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string APPSTART_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("APPSTART_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string APPSTART_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("APPSTART_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string AUDIO
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("AUDIO", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BACKGROUND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BACKGROUND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BACKGROUND_ADDON
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BACKGROUND_ADDON", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BACKUP_FILE_DATE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BACKUP_FILE_DATE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BACKUP_FIRST_CHOOSE_BACKUP_FILE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BACKUP_FIRST_CHOOSE_BACKUP_FILE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BADALIAS_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BADALIAS_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BADALIAS_TITLE_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BADALIAS_TITLE_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BADLOAD_SOUND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BADLOAD_SOUND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BADSRC_FILE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BADSRC_FILE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string BREATHY
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("BREATHY", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string CHORUS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("CHORUS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string CONTAINS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("CONTAINS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string CONVERT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("CONVERT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string CVT_FORMAT_FAIL
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("CVT_FORMAT_FAIL", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string CVTFILE_ADDDST
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("CVTFILE_ADDDST", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DE_TUNER
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DE_TUNER", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETE_ALIAS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETE_ALIAS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETE_EQ_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETE_EQ_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETE_EQ_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETE_EQ_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETE_PROFILE_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETE_PROFILE_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETE_PROFILE_TXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETE_PROFILE_TXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETE_SFX
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETE_SFX", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Delete24_24
        {
            get
            {
                object resource;
                resource = ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetObject("Delete24_24", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)resource;
            }
        }
        internal static string DELETEBACKGROUND_PROMPT_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETEBACKGROUND_PROMPT_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETEBACKGROUND_PROMPT_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETEBACKGROUND_PROMPT_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETELICENSE_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETELICENSE_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DELETELICENSE_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DELETELICENSE_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DESCRIPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DESCRIPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DIODE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DIODE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DISTORTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DISTORTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string DONE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("DONE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ECHO
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ECHO", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ECHO_CANCELLATION_CAPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ECHO_CANCELLATION_CAPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ECHO_CANCELLATION_MESSAGE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ECHO_CANCELLATION_MESSAGE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ECHO_VOLUME_CAPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ECHO_VOLUME_CAPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ECHO_VOLUME_MESSAGE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ECHO_VOLUME_MESSAGE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FEATURE_QUALITY_REDUCTION_CAPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FEATURE_QUALITY_REDUCTION_CAPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FEATURE_QUALITY_REDUCTION_MESSAGE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FEATURE_QUALITY_REDUCTION_MESSAGE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FILEOVERWRITE_PROMPT_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FILEOVERWRITE_PROMPT_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FILEOVERWRITE_PROMPT_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FILEOVERWRITE_PROMPT_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FILETYPE_ERROR_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FILETYPE_ERROR_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FILETYPE_ERROR_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FILETYPE_ERROR_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FINISHING_BACKUP
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FINISHING_BACKUP", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FINISHING_RESTORE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FINISHING_RESTORE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FREE_SOUNDFX_ADDON
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FREE_SOUNDFX_ADDON", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string FREE_VOICE_ADDON
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("FREE_VOICE_ADDON", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string GAPPER
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("GAPPER", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string GET_MORE_BACKGROUNDS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("GET_MORE_BACKGROUNDS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string GET_MORE_SOUNDS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("GET_MORE_SOUNDS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string GET_MORE_VOICES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("GET_MORE_VOICES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string GROWL
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("GROWL", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string HARMONIZE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("HARMONIZE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string HYPERTONE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("HYPERTONE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string KEYMAP_BTN_SET
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("KEYMAP_BTN_SET", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string LISTEN
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("LISTEN", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string LOADING_CLIPS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("LOADING_CLIPS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string LOW_CUT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("LOW_CUT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MAILCLIENT_LAUNCH_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MAILCLIENT_LAUNCH_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MAILCLIENT_LAUNCH_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MAILCLIENT_LAUNCH_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MAPPINGKEY_USED_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MAPPINGKEY_USED_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MAPPINGKEY_USED_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MAPPINGKEY_USED_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MICROPHONE_MUTE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MICROPHONE_MUTE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MISSING_SNDVOL32
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MISSING_SNDVOL32", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MISSING_SNDVOL32_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MISSING_SNDVOL32_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MODIFIED_ALIAS_CAPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MODIFIED_ALIAS_CAPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MODIFIED_ALIAS_MESSAGE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MODIFIED_ALIAS_MESSAGE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MODIFY
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MODIFY", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MONO
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MONO", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MONOTONE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MONOTONE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string MORPH
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("MORPH", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NAME
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NAME", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NAME_ADDED_ALREADY
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NAME_ADDED_ALREADY", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NASAL
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NASAL", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NEW_VOICE_PROFILE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NEW_VOICE_PROFILE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NO_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NO_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NO_LOAD
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NO_LOAD", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NODEFDEVICE_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NODEFDEVICE_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NODEFDEVICE_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NODEFDEVICE_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string NORECORDING
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("NORECORDING", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string OFF
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("OFF", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string OFFLINE_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("OFFLINE_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string OFFLINE_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("OFFLINE_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string ON
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("ON", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string OPTIMIZED_STOPPED
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("OPTIMIZED_STOPPED", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string OUTOFDATE_SFX
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("OUTOFDATE_SFX", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PACKFILE_EXISTS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PACKFILE_EXISTS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PACKFILE_NOTAVAILABLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PACKFILE_NOTAVAILABLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PACKFILE_OVERWRITE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PACKFILE_OVERWRITE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PHASER
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PHASER", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PHRASE_REQ
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PHRASE_REQ", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PHRASE_REQ_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PHRASE_REQ_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PITCH_SHIFT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PITCH_SHIFT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PLAY
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PLAY", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PLAY_BACKGROUND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PLAY_BACKGROUND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PLAY_EFFECT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PLAY_EFFECT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PLEASE_REMOVE_LICENSE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PLEASE_REMOVE_LICENSE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PREF_PLAYDELAY
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PREF_PLAYDELAY", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PREF_SNDQUALITY
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PREF_SNDQUALITY", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PREF_UNVOICE_THRESH
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PREF_UNVOICE_THRESH", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PREMIUM_BACKGROUND_ADDON
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PREMIUM_BACKGROUND_ADDON", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PREMIUM_SOUNDFX_ADDON
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PREMIUM_SOUNDFX_ADDON", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PREMIUM_VOICE_ADDON
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PREMIUM_VOICE_ADDON", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PROFILE_EXISTING
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PROFILE_EXISTING", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PROFILE_NEW
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PROFILE_NEW", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string PUSH_TO_TALK
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("PUSH_TO_TALK", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REC_FILEOPENERROR
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REC_FILEOPENERROR", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RECORD
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RECORD", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REINSTALL_DRIVER
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REINSTALL_DRIVER", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REINSTALL_DRIVER_DONE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REINSTALL_DRIVER_DONE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REINSTALL_DRIVER_DONE_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REINSTALL_DRIVER_DONE_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REINSTALL_DRIVER_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REINSTALL_DRIVER_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REMOVE_FROM_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REMOVE_FROM_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REMOVE_ITEM_FROM_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REMOVE_ITEM_FROM_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REMOVE_LICENSE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REMOVE_LICENSE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REMOVE_PROFILE_CAPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REMOVE_PROFILE_CAPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REMOVE_PROFILE_MESSAGE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REMOVE_PROFILE_MESSAGE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RERUN_VD
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RERUN_VD", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESAMPLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESAMPLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESETLEARNING_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESETLEARNING_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESETLEARNING_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESETLEARNING_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORE_CAUTION_OVERWRITE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORE_CAUTION_OVERWRITE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORE_FIRST_CHOOSE_BACKUP_FILE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORE_FIRST_CHOOSE_BACKUP_FILE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORE_UNABLE_TO_LOAD_BACKUP
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORE_UNABLE_TO_LOAD_BACKUP", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_ALARM_SETTINGS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_ALARM_SETTINGS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_CUSTOM_BACKGROUNDS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_CUSTOM_BACKGROUNDS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_CUSTOM_SOUND_EFFECTS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_CUSTOM_SOUND_EFFECTS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_CUSTOM_USER_VOICES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_CUSTOM_USER_VOICES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_KEYMAPPINGS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_KEYMAPPINGS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_PLUGIN_SETTINGS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_PLUGIN_SETTINGS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_PREFERENCES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_PREFERENCES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESTORING_VOICE_LEARNING
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESTORING_VOICE_LEARNING", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string RESUME
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("RESUME", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REVERB
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REVERB", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string REVERSE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("REVERSE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_ALARM_SETTINGS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_ALARM_SETTINGS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_CUSTOM_BACKGROUNDS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_CUSTOM_BACKGROUNDS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_CUSTOM_SOUND_EFFECTS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_CUSTOM_SOUND_EFFECTS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_CUSTOM_USER_VOICES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_CUSTOM_USER_VOICES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_KEYMAPPINGS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_KEYMAPPINGS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_PLUGIN_SETTINGS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_PLUGIN_SETTINGS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_PREFERENCES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_PREFERENCES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SAVING_VOICE_LEARNING
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SAVING_VOICE_LEARNING", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SFX
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SFX", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SFX_DUP_NAME
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SFX_DUP_NAME", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SFX_TOOLONG_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SFX_TOOLONG_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SFX_TOOLONG_TITLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SFX_TOOLONG_TITLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SFX_UNAVAILABLE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SFX_UNAVAILABLE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SHOW_ALL_BACKGROUNDS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SHOW_ALL_BACKGROUNDS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SHOW_ALL_SOUNDS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SHOW_ALL_SOUNDS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SHOW_ALL_VOICES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SHOW_ALL_VOICES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SHOW_BACKGROUND_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SHOW_BACKGROUND_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SHOW_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SHOW_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SHOW_SFX_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SHOW_SFX_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SHOW_VOICE_FAVORITES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SHOW_VOICE_FAVORITES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SKIN
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SKIN", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SOUND_EFFECTS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SOUND_EFFECTS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SPLASH_LOADCOMPLETE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SPLASH_LOADCOMPLETE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SPLASH_LOADINGBKGRND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SPLASH_LOADINGBKGRND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SPLASH_LOADINGPLUGINS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SPLASH_LOADINGPLUGINS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SPLASH_LOADINGSFX
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SPLASH_LOADINGSFX", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SPLASH_LOADINGSKINS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SPLASH_LOADINGSKINS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SPLASH_LOADINGVOICES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SPLASH_LOADINGVOICES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SPLASH_WAITMSG
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SPLASH_WAITMSG", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string START_PREVIEW
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("START_PREVIEW", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STARTING_BACKUP
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STARTING_BACKUP", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STARTING_RESTORE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STARTING_RESTORE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STEAM_DLC
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STEAM_DLC", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STEREO
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STEREO", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STOP
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STOP", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STOP_BACKGROUND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STOP_BACKGROUND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STOP_EFFECT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STOP_EFFECT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STOP_PREVIEW
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STOP_PREVIEW", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STUDIO_MODE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STUDIO_MODE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string STUDIO_MODE_DESCRIPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("STUDIO_MODE_DESCRIPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SYSINFO_AFFILIATE_INVALID_CAP
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SYSINFO_AFFILIATE_INVALID_CAP", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SYSINFO_AFFILIATE_NUMONLY
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SYSINFO_AFFILIATE_NUMONLY", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SYSINFO_AFFILIATE_TOOBIG
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SYSINFO_AFFILIATE_TOOBIG", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SYSINFO_COPYCLIP
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SYSINFO_COPYCLIP", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string SYSINFO_COPYCLIP_CAPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("SYSINFO_COPYCLIP_CAPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TIMBRE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TIMBRE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TO_BEGIN_BACKUP
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TO_BEGIN_BACKUP", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TO_BEGIN_RESTORE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TO_BEGIN_RESTORE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TOD_MOREINFO
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TOD_MOREINFO", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TOD_TOPICNUM
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TOD_TOPICNUM", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TOGGLE_VOICE_EFFECT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TOGGLE_VOICE_EFFECT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TOGGLE_VOICE_EFFECT_ITEM
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TOGGLE_VOICE_EFFECT_ITEM", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TREMOLO
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TREMOLO", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TT_COMPACTVIEW
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TT_COMPACTVIEW", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TT_FULLVIEW
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TT_FULLVIEW", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TT_PLAY_BACKGROUND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TT_PLAY_BACKGROUND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TT_PLAY_SFX
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TT_PLAY_SFX", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TT_STOP_BACKGROUND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TT_STOP_BACKGROUND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TT_STOP_SFX
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TT_STOP_SFX", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TWEAK_VOICE_EFFECT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TWEAK_VOICE_EFFECT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TWEAK_VOICE_EFFECT_ITEM
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TWEAK_VOICE_EFFECT_ITEM", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string TYPE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("TYPE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string UINSTALL_ADDON_CAPTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("UINSTALL_ADDON_CAPTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string UNDERWATER
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("UNDERWATER", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string UNINSTALL_ADDON_WARNING
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("UNINSTALL_ADDON_WARNING", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string UNKNOWN_FILE_FORMAT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("UNKNOWN_FILE_FORMAT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_BADLEVEL
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_BADLEVEL", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_GOODLEVEL
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_GOODLEVEL", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_HIGHER
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_HIGHER", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_HIGHVOL
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_HIGHVOL", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_HUMDETECT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_HUMDETECT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_LOWER
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_LOWER", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_MICHIGHDETECT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_MICHIGHDETECT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_NO_RECOMMEND
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_NO_RECOMMEND", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_PHRASE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_PHRASE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_READPHRASE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_READPHRASE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_SNDREDUCTION
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_SNDREDUCTION", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VD_TESTSTOP
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VD_TESTSTOP", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VERIFY_DELETE_TEXT
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VERIFY_DELETE_TEXT", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VIBRATO
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VIBRATO", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VOCAL_TRACT_EFFECTS
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VOCAL_TRACT_EFFECTS", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string VOICES
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("VOICES", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string XMLTAG_REQUIRESCERTIFICATE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("XMLTAG_REQUIRESCERTIFICATE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
        internal static string XMLTAG_REQUIRESPURCHASE
        {
            get
            {
                return ZalriDor.VoiceMorph.Properties.Resources.ResourceManager.GetString("XMLTAG_REQUIRESPURCHASE", ZalriDor.VoiceMorph.Properties.Resources.resourceCulture);
            }
        }
    }
}
