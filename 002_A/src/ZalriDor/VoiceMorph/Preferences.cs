/*
 * Holds shared preference definitions: IPrefUI, whose DoPersist returns a bool, the ViewModeType
 * enum with explicit values 0 to 6, and PrefKey, a flat list of keys. ViewModeType numbers are
 * written out, so reordering its members keeps their values, while PrefKey numbers follow
 * declaration order.
 */
#region Using directives


#endregion

namespace ZalriDor.VoiceMorph
{
    public interface IPrefUI
    {
        bool DoPersist();
    }

    public enum ViewModeType
    {
        MAIN = 0,
        EQ = 1,
        SOUNDFX = 2,
        POSTFX = 3,
        RECORD = 4,
        TWEAK = 5,
        BACKGROUNDS = 6,
    };

    /// <summary>
    /// Values are implicit, starting at 0 for AppLocation and rising by one per member, so
    /// inserting, removing or reordering a key changes the number of every key after it; keys
    /// stored by number would then read as different keys.
    /// </summary>
    public enum PrefKey
    {
        AppLocation,
        AppSize,
        AppMinSize,

        AppWindowState,

        /// <summary>
        /// PitchShift is 4, the first key after the four window keys.
        /// </summary>
        PitchShift,
        FFTFrame,
        STFT,

        TimbreShift,
        TimbreStrength,

        ViewMode,

        IsCompactMode,
        PreCompactSize,
        PreCompactMinSize,

        SkinName,
        /// <summary>
        /// Ten band keys, each named by the number in its name, from 30 to 16000, each roughly
        /// double the last; PreEQBand30 to PreEQBand16000 repeat the same ten.
        /// </summary>
        EQBand30,
        EQBand60,
        EQBand125,
        EQBand250,
        EQBand500,
        EQBand1000,
        EQBand2000,
        EQBand4000,
        EQBand8000,
        EQBand16000,

        TempDir,

        MuteMicrophone,
        AudioEngineOn,
        DuplexOn,
        LoadOnStartup,

        UseDirectShow,
        PlaybackDevice,
        RecordDevice,
        PlaybackDeviceDS,
        RecordDeviceDS,

        FullDuplexDelay,

        /// <summary>
        /// Each On key here, and KMSF, KMA, KMCCurTime and KMListen below, is followed by the
        /// matching Value key.
        /// </summary>
        TalkKeyOn,
        TalkKeyValue,

        BypassKeyOn,
        BypassKeyValue,

        MuteKeyOn,
        MuteKeyValue,

        LastPreset,
        MorphThreshold,

        EchoCancel,

        TipOfDay,

        TipOfDayIndex,

        KMSFListenOn,
        KMSFListenValue,
        KMSFPlayOn,
        KMSFPlayValue,

        KMSFNextOn,
        KMSFNextValue,
        KMSFPrevOn,
        KMSFPrevValue,

        KMAListenOn,					
        KMAListenValue,
        KMANextOn,
        KMANextValue,
        KMAPrevOn,
        KMAPrevValue,

        KMCCurTimeOn,
        KMCCurTimeValue,

        EchoEffect,
        ReverbEffect,

        ChorusEffect,
        NoiseEffect,

        MonotoneEffect,
        HypertoneEffect,

        VibratoEffect,
        GravelEffect,

        BreathyEffect,
        HarmonyEffect,

        Use24HourClock,
        BackgroundEffect,

        ResampleEffect,

        PhaserEffect,
        NasalEffect,

        MungeEffect,
        GapperEffect,

        LowPassEffect,
        ZanyEffect,

        TremoloEffect,
        AutoDetectVolume,

        UnvoicedThreshold,

        TTSVoiceDoctor,
        VoiceDoctorStartup,

        HQMode,

        BackgroundFile,

        FXVolume,
        FileStreamingVolume,

        ShifterEffect,

        LowCutEffect,
        ZeroPhaseEffect,

        BackgroundThresholdVolume,
        BackgroundCancellation,
        BackgroundSoundVolume,

        ShowAddOnUI,

        CheckForUpdateLastVersion,

        Huminator,

        LastBackgroundSet,

        CompressorEffect,

        HumFreq,

        StandardUI,

        DiodeEffect,

        AnimalEffect,

        InternalPlayback,

        LastSrcWaveFolder,
        LastSrcRenderFilter,
        LastDstWaveFolder,				
        LastDstRenderFilter,			
        LastDstRenderPreset,

        RemotingServer,

        ShowPresetFavorites,
        ShowSFXFavorites,
        ShowBackgroundFavorites,

        PresetSwitchAudio,

        MP3DLL,

        StandardUISize, 	
        StandardUILocation,
        SchemeColor,
        CustomSchemeColor,

        SelectedSchemeIndex,

        VoiceProfile,
        StartMinimized,

        FirstModifiedVoiceFlag,

        ReverseEffect,

        StandardUIFlag,

        StandardUIPost4Init,

        ShowTrayIcon,

        SampleRate,
        BitDepth,
        Channels,

        AlwaysOnTop,

        SuppressScreechTest,

        RemotingPort,

        NoDirectInput,

        CultureInfo,

        UseWAS,

        KMListenOn,            
        KMListenValue,

        PTTSoundOn,
        PTTSoundID,

        PreEQBand30,
        PreEQBand60,
        PreEQBand125,
        PreEQBand250,
        PreEQBand500,
        PreEQBand1000,
        PreEQBand2000,
        PreEQBand4000,
        PreEQBand8000,
        PreEQBand16000,

        PTTSoundEcho,

        TempFolder,

        LegacyLearning,

        LastImageFindFolder,
        LastAudioFindFolder,

        UnvoicedParser,

        UnvoicedMaxMagn,

        UnvoicedMinMagn,

        TrueStereo,

        /// <summary>
        /// Distinct keys with their own values, not aliases of AppLocation, AppSize and AppMinSize.
        /// </summary>
        AppLocation5,
        AppSize5,			
        AppMinSize5,

        ExclusiveMode,

        /// <summary>
        /// Last member, so appending after it leaves all earlier values unchanged.
        /// </summary>
        PromptNewUpdateDlg,
    }
}
