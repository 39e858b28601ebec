/*
 * Declares just enough of the SAPI COM types to call Speak on a voice object. The type identifiers
 * give both types equivalence with the SpeechLib type library's own.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
	[TypeIdentifier("c866ca3a-32f7-11d2-9602-00c04f8ee628", "SpeechLib.SpeechVoiceSpeakFlags")]
    public enum SpeechVoiceSpeakFlags : int
    {
        SVSFDefault          = 0x0,
        SVSFlagsAsync        = 0x1,
        SVSFPurgeBeforeSpeak = 0x2,
        SVSFIsFilename       = 0x4,
        SVSFIsXML            = 0x8,
        SVSFIsNotXML         = 0x10,
        SVSFPersistXML       = 0x20,
        SVSFNLPSpeakPunc     = 0x40,
        SVSFNLPMask          = SVSFNLPSpeakPunc,
        /// <summary>
        /// The flags are bits combined with OR. SVSFVoiceMask covers all seven defined bits, and
        /// SVSFUnusedFlags is its complement, written unchecked because 0xFFFFFF80 exceeds int's
        /// positive range.
        /// </summary>
        SVSFVoiceMask        = 0x7f,
        SVSFUnusedFlags      = unchecked((int)0xFFFFFF80)
    }
	
	[ComImport, Guid("269316D8-57BD-11D2-9EEE-00C04F797396"), TypeIdentifier]
	public interface ISpeechVoice
	{
		[DispId(0xc), MethodImpl(MethodImplOptions.InternalCall)]
		Int32 Speak( [In, MarshalAs(UnmanagedType.BStr)] String Text, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault );
	}
}
