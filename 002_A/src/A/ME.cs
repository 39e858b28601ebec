/*
 * Declares preference, threshold, buffer and form provider delegates; BufferHandler also carries a
 * SoundDoneHandler argument.
 */
using ZalriDor.VoiceMorph;

namespace A
{
public delegate void PrefsHandler(object sender, bool prefs);
public delegate void ThresholdHandler(int threshold);
public delegate void BufferHandler(byte[] buffer, bool dspOn, SoundDoneHandler callBack);
public delegate System.Windows.Forms.Form FormProvider();
}
