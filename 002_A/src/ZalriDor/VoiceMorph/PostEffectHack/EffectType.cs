#region Using directives


#endregion

namespace ZalriDor.VoiceMorph.PostEffectHack
{
    /// <summary>
    /// Effect type enumeration
    /// </summary>
    public enum EffectType
    {
        /// <summary>
        /// No effect
        /// </summary>
        No,

        /// <summary>
        /// Echo
        /// </summary>
        Echo,

        /// <summary>
        /// Reverb
        /// </summary>
        Reverb,

        /// <summary>
        /// Chorus
        /// </summary>
        Chorus,

        /// <summary>
        /// Noise
        /// </summary>
        Noise,

        /// <summary>
        /// Monotone
        /// </summary>
        Monotone,

        /// <summary>
        /// Hypertone
        /// </summary>
        Hypertone,

        /// <summary>
        /// Vibrato
        /// </summary>
        Vibrato,

        /// <summary>
        /// Gravel
        /// </summary>
        Gravel,

        /// <summary>
        /// Breathy
        /// </summary>
        Breathy,

        /// <summary>
        /// Harmony
        /// </summary>
        Harmony,

        /// <summary>
        /// Resample
        /// </summary>
        Resample,

        /// <summary>
        /// Nasal
        /// </summary>
        Nasal,

        /// <summary>
        /// Background
        /// </summary>
        Background,

        /// <summary>
        /// Phaser
        /// </summary>
        Phaser,

        /// <summary>
        /// Munge
        /// </summary>
        Munge,

        /// <summary>
        /// Gapper
        /// </summary>
        Gapper,

        /// <summary>
        /// Low pass effect
        /// </summary>
        LowPass,


        /// <summary>
        /// Zany effect
        /// </summary>
        Zany,

        /// <summary>
        /// Tremolo effect
        /// </summary>
        Tremolo,

        /// <summary>
        /// Shifter
        /// </summary>
        Shifter,

        /// <summary>
        /// Low cut
        /// </summary>
        LowCut,

        /// <summary>
        /// Underwater
        /// </summary>
        Underwater,

        /// <summary>
        /// zero phase effect
        /// </summary>
        ZeroPhase,

        /// <summary>
        /// Compressor
        /// </summary>
        Compressor,

        /// <summary>
        /// Spectral effect
        /// </summary>
        Spectral,

        /// <summary>
        /// Animal effect
        /// </summary>
        Animal,

        /// <summary>
        /// Reverse
        /// </summary>
        Reverse,

        /// <summary>
        /// Diode
        /// </summary>
        Diode
    }
}
