namespace A
{
  public partial class AudioTools
  {
    /// <summary>
    /// Pre-equalizer gains, in dB per band, for a learned timbre shift. A shift of the formants by timbre octaves
    /// moves a voice's falling envelope (about 6 dB per octave above 300 Hz), so the bands from 300 Hz up, easing
    /// in over that first octave, get 6 dB per octave of shift; the curve over half of fftSize bins is read back
    /// per band with BandLevels.
    /// </summary>
    public static int[] EQBandsWithSource(float timbre, int[] bandFrequencies, int fftSize, double sampleRate)
    {
      float[] curve = new float[fftSize / 2];
      double binWidth = sampleRate / 2.0 / curve.Length;
      for (int bin = 0; bin < curve.Length; bin++)
      {
        double frequency = (bin + 0.5) * binWidth;
        double reach = System.Math.Max(0.0, System.Math.Min(1.0, System.Math.Log(frequency / 300.0, 2.0)));
        curve[bin] = DecibelsToGain((float)(6.0 * timbre * reach));
      }
      return BandLevels(curve, bandFrequencies, fftSize, sampleRate);
    }
  }
}
