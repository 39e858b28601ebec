/*
 * Lists the view modes, numbered from MAIN at 0 to BACKGROUNDS at 6.
 */
namespace ZalriDor.VoiceMorph
{
    public enum ViewModeType
    {
        MAIN = 0, 
        EQ, 
        SOUNDFX, 
        POSTFX, 
        RECORD, 
        TWEAK,
		BACKGROUNDS
    } // ViewModeType ENDS
}
