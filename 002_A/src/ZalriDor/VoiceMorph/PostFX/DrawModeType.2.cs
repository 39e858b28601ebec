namespace ZalriDor.VoiceMorph.PostFX
{
    /// <summary>
    /// Draw mode
    /// </summary>
    public enum DrawModeType
    {
        /// <summary>
        /// Linear type drawing curve
        /// </summary>
        Linear,

        /// <summary>
        /// Spline type drawing curve
        /// </summary>
        Spline
    }
}
