// Stand-in for the voice engine's morph settings record (outside code, part of the engine's interface).
// The program fills one and hands it to the engine (JY) when it opens the devices, records or renders.
// Each field is named by what the program puts in it.
namespace A
{
	public class HS
	{
		/// <summary>Pitch ratio; 1 is no shift.</summary>
		public float Shift = 1f;
		/// <summary>Timbre shift, -1 to 0.5.</summary>
		public float Timbre;
		/// <summary>Timbre strength, 0 to 1.</summary>
		public float Envelope;
		public bool EchoCancel;
		public bool TimeDomain;
		public int FrameSize;
		public int Stft;
		public int MorphThreshold;
		public int NoiseReduction;
		public bool NoiseReductionOn;
		/// <summary>The hum filter and the mains frequency it takes out.</summary>
		public bool HumOn;
		public float HumFrequency;
		public bool UnvoicedParser;
		public bool TrueStereo;
		public float ListenDelay;
		/// <summary>Equalizer gain per bin over 0 Hz to half the sample rate, before the morph.</summary>
		public float[] InputCurve;
		public int InputCurveLength;
		/// <summary>Equalizer gain per bin after the morph.</summary>
		public float[] OutputCurve;
		public int OutputCurveLength;
		/// <summary>Learned spectral envelopes of the speaker and of the target voice.</summary>
		public float[] EnvelopeSource = new float[2048];
		public float[] EnvelopeTarget = new float[2048];
		public int EnvelopeLength;
		public int EnvelopeMode;
		public float[] CurveSource;
		public float[] CurveTarget;
		public float FrequencyShiftSource;
		public float FrequencyShiftTarget;
		public float[] Spectrum;
		public int SpectrumLength;

		/// <summary>The learning found spectral envelopes (EnvelopeSource, EnvelopeTarget).</summary>
		public bool HasEnvelope;

		/// <summary>A copy whose arrays are copied too, so that changing it leaves this one as it is.</summary>
		public HS MY()
		{
			HS copy = (HS)MemberwiseClone();
			copy.InputCurve = (float[])InputCurve?.Clone();
			copy.OutputCurve = (float[])OutputCurve?.Clone();
			copy.EnvelopeSource = (float[])EnvelopeSource?.Clone();
			copy.EnvelopeTarget = (float[])EnvelopeTarget?.Clone();
			copy.CurveSource = (float[])CurveSource?.Clone();
			copy.CurveTarget = (float[])CurveTarget?.Clone();
			copy.Spectrum = (float[])Spectrum?.Clone();
			return copy;
		}
	}
}
