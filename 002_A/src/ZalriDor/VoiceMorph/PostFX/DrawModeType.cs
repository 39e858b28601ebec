/*
 * Two drawing modes, Linear at 0 and Spline at 1.
 */
namespace ZalriDor.VoiceMorph.PostFX
{ 
    public enum DrawModeType 
    {
        Linear,
        Spline
    } // DrawModeType ENDS
}
