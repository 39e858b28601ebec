// Learning half of the voice engine stand-in: it measures a recorded voice and a voice's target sample (pitch with
// the program's own PitchTracker, spectral envelope with the FFT stand-in) and gives the shift between them.
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;

namespace A
{
	public partial class JY
	{
		private VoiceMeasure learnSource;

		/// <summary>Measures the user's sample (WAV, or raw PCM in the given format), at most the first seconds of it.</summary>
		public void ScanSource(byte[] sample, float seconds, ref int upgrade, float sampleRate, int bitsPerSample, int channels)
		{
			learnSource = VoiceMeasure.Of(sample, seconds, sampleRate, bitsPerSample, channels);
			upgrade = learnSource.Envelope != null ? 1 : 0;
		}

		/// <summary>
		/// Shift from the scanned sample to the target: pitch ratio, formant shift in octaves as timbre, both
		/// envelopes and both fundamentals. Shift is -1 when either sample holds no voiced sound.
		/// </summary>
		public void Learn(ref HS shift, byte[] target, double sampleRate)
		{
			VoiceMeasure goal = VoiceMeasure.Of(target, 0, (float)sampleRate, 16, 1);
			if (learnSource == null || learnSource.Pitch <= 0 || goal.Pitch <= 0)
			{
				shift.Shift = -1;
				return;
			}
			shift.Shift = (float)(goal.Pitch / learnSource.Pitch);
			shift.Timbre = (float)Math.Max(-1.0, Math.Min(0.5, Math.Log(VoiceMeasure.FormantRatio(learnSource, goal), 2.0)));
			shift.HasEnvelope = true;
			shift.EnvelopeSource = learnSource.Envelope;
			shift.EnvelopeTarget = goal.Envelope;
			shift.FrequencyShiftSource = (float)learnSource.Pitch;
			shift.FrequencyShiftTarget = (float)goal.Pitch;
		}

		public void EndVMParms()
		{
			learnSource = null;
		}

		private class VoiceMeasure
		{
			private const int FftSize = 4096;
			public double Pitch;
			public float[] Envelope;
			private double binWidth;

			public static VoiceMeasure Of(byte[] data, float seconds, float sampleRate, int bitsPerSample, int channels)
			{
				List<double> samples = new List<double>();
				double rate = sampleRate;
				bool wave = data.Length > 12 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F';
				if (wave)
				{
					using (WaveFileReader reader = new WaveFileReader(new MemoryStream(data)))
					{
						ISampleProvider provider = reader.ToSampleProvider();
						int n = provider.WaveFormat.Channels;
						rate = provider.WaveFormat.SampleRate;
						float[] block = new float[4096 * n];
						int read;
						while ((read = provider.Read(block, 0, block.Length)) > 0)
							for (int i = 0; i + n <= read; i += n)
								samples.Add(block[i]);
					}
				}
				else
				{
					double[] all = AudioTools.BytesToDoubles(data, Math.Max(1, channels));
					samples.AddRange(all);
				}
				if (seconds > 0 && samples.Count > seconds * rate)
					samples.RemoveRange((int)(seconds * rate), samples.Count - (int)(seconds * rate));
				return new VoiceMeasure(samples.ToArray(), rate);
			}

			private VoiceMeasure(double[] samples, double rate)
			{
				binWidth = rate / FftSize;
				List<double> pitches = new List<double>();
				PitchTracker tracker = new PitchTracker();
				tracker.SampleRate = rate;
				tracker.OnPitchRecorded += delegate(PitchTracker sender, PitchTracker.PitchRecord record)
				{
					if (record.Pitch > 0)
						pitches.Add(record.Pitch);
				};
				tracker.Process(samples);
				if (pitches.Count == 0)
					return;
				pitches.Sort();
				Pitch = pitches[pitches.Count / 2];

				// Mean magnitude spectrum over frames a quarter apart, then smoothed over about 300 Hz so that the
				// harmonics of either voice leave only the envelope.
				FftTransform fft = new FftTransform();
				fft.Initialize(FftSize, 4, 16, 1, (int)rate, FftWindow.Hann);
				double[] sum = new double[FftSize / 2];
				double[] frame = new double[FftSize];
				double[] magnitudes = new double[FftSize / 2];
				int frames = 0;
				for (int start = 0; start + FftSize <= samples.Length; start += FftSize / 4)
				{
					Array.Copy(samples, start, frame, 0, FftSize);
					fft.Transform(frame, magnitudes, null);
					for (int i = 0; i < sum.Length; i++)
						sum[i] += magnitudes[i];
					frames++;
				}
				if (frames == 0)
					return;
				int half = Math.Max(1, (int)(150 / binWidth));
				Envelope = new float[sum.Length];
				for (int i = 0; i < sum.Length; i++)
				{
					double total = 0;
					int count = 0;
					for (int k = Math.Max(0, i - half); k <= Math.Min(sum.Length - 1, i + half); k++, count++)
						total += sum[k];
					Envelope[i] = (float)(total / count / frames);
				}
			}

			/// <summary>
			/// The stretch of the frequency axis that best lays the source envelope over the target one between
			/// 200 Hz and 5 kHz (log magnitudes), searched from half to twice in steps of 1/48 octave.
			/// </summary>
			public static double FormantRatio(VoiceMeasure source, VoiceMeasure target)
			{
				if (source.Envelope == null || target.Envelope == null)
					return 1.0;
				double best = 1.0;
				double bestDistance = double.MaxValue;
				double sourceLevel = source.Level();
				double targetLevel = target.Level();
				for (int step = -48; step <= 48; step++)
				{
					double ratio = Math.Pow(2.0, step / 48.0);
					double distance = 0;
					int count = 0;
					for (double f = 200; f <= 5000; f += target.binWidth)
					{
						double s = source.At(f / ratio);
						double t = target.At(f);
						if (s <= 0 || t <= 0)
							continue;
						double d = Math.Log(t / targetLevel) - Math.Log(s / sourceLevel);
						distance += d * d;
						count++;
					}
					if (count > 0 && distance / count < bestDistance)
					{
						bestDistance = distance / count;
						best = ratio;
					}
				}
				return best;
			}

			private double At(double frequency)
			{
				int i = (int)(frequency / binWidth);
				return i >= 0 && i < Envelope.Length ? Envelope[i] : 0;
			}

			private double Level()
			{
				double total = 0;
				foreach (float v in Envelope)
					total += v;
				return total / Envelope.Length;
			}
		}
	}
}
