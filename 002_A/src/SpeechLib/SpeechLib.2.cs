/*
 * Declares a COM-imported speech voice interface that exposes only Speak, plus the bit flags that
 * combine to control how Speak handles its text; Flags defaults to SVSFDefault (0).
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
  [TypeIdentifier("c866ca3a-32f7-11d2-9602-00c04f8ee628", "SpeechLib.SpeechVoiceSpeakFlags")]
  public enum SpeechVoiceSpeakFlags
  {
    SVSFDefault = 0,
    SVSFlagsAsync = 1,
    SVSFPurgeBeforeSpeak = 2,
    SVSFIsFilename = 4,
    SVSFIsXML = 8,
    SVSFIsNotXML = 16, // 0x00000010
    SVSFPersistXML = 32, // 0x00000020
    SVSFNLPSpeakPunc = 64, // 0x00000040
    /// <summary>
    /// Shares 64 with SVSFNLPSpeakPunc, so a flags value cannot tell the two apart.
    /// </summary>
    SVSFParseSapi = 64, // 0x00000040
    /// <summary>
    /// 127 covers every flag bit from 1 through 64.
    /// </summary>
    SVSFVoiceMask = 127, // 0x0000007F
    /// <summary>
    /// -128 is the bitwise complement of 127, covering every bit above the mask.
    /// </summary>
    SVSFUnusedFlags = -128, // 0xFFFFFFFFFFFFFF80
  }

  [ComImport]
  [TypeIdentifier]
  [Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
  public interface ISpeechVoice
  {
    [DispId(12)]
    int Speak([MarshalAs(UnmanagedType.BStr), In] string Text, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);
  }
}
