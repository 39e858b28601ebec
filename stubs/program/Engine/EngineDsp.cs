// Stand-in for the voice engine's signal processing (outside code). The work is done for real on the
// audio the engine is handed: NAudio.Core reads, writes and resamples WAV audio and shifts the pitch;
// the equalizer curves, timbre, spectral envelopes and the voice effects are applied here.
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Dsp;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using ZalriDor.MorphGlue;

namespace A
{
	internal static class EngineDsp
	{
		/// <summary>Mono samples at the given rate from a WAV image, or from raw 16-bit mono PCM at that rate.</summary>
		public static float[] Decode(byte[] data, int rate)
		{
			if (data == null || data.Length < 2)
			{
				return new float[0];
			}
			if (data.Length > 12 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F')
			{
				using (WaveFileReader reader = new WaveFileReader(new MemoryStream(data, false)))
				{
					return ReadAll(reader, rate);
				}
			}
			float[] samples = new float[data.Length / 2];
			for (int i = 0; i < samples.Length; i++)
			{
				samples[i] = BitConverter.ToInt16(data, i * 2) / 32768f;
			}
			return samples;
		}

		public static float[] DecodeFile(string path, int rate)
		{
			using (WaveFileReader reader = new WaveFileReader(path))
			{
				return ReadAll(reader, rate);
			}
		}

		private static float[] ReadAll(WaveStream reader, int rate)
		{
			ISampleProvider source = reader.ToSampleProvider();
			if (source.WaveFormat.Channels == 2)
			{
				source = new StereoToMonoSampleProvider(source);
			}
			else if (source.WaveFormat.Channels > 2)
			{
				throw new InvalidDataException("more than two channels");
			}
			if (source.WaveFormat.SampleRate != rate)
			{
				source = new WdlResamplingSampleProvider(source, rate);
			}
			List<float> all = new List<float>();
			float[] buffer = new float[rate];
			int read;
			while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
			{
				for (int i = 0; i < read; i++)
				{
					all.Add(buffer[i]);
				}
			}
			return all.ToArray();
		}

		/// <summary>Interleaved PCM of the given width and channel count (mono copied to every channel).</summary>
		public static byte[] Encode(float[] samples, int count, int bits, int channels)
		{
			int width = bits == 8 ? 1 : bits == 32 ? 4 : bits == 24 ? 3 : 2;
			channels = Math.Max(1, channels);
			byte[] data = new byte[count * width * channels];
			int at = 0;
			for (int i = 0; i < count; i++)
			{
				float s = Math.Max(-1f, Math.Min(1f, samples[i]));
				for (int c = 0; c < channels; c++)
				{
					if (width == 1)
					{
						data[at++] = (byte)(128 + (int)(s * 127f));
					}
					else
					{
						int v = (int)(s * (width == 2 ? 32767f : width == 3 ? 8388607f : 2147483647f));
						for (int b = 0; b < width; b++)
						{
							data[at++] = (byte)(v >> (8 * b));
						}
					}
				}
			}
			return data;
		}

		public static float Peak(float[] block)
		{
			float peak = 0f;
			foreach (float s in block)
			{
				peak = Math.Max(peak, Math.Abs(s));
			}
			return peak;
		}

		private static int PowerOfTwo(int n)
		{
			int size = 64;
			while (size < n)
			{
				size <<= 1;
			}
			return size;
		}

		/// <summary>Magnitudes of the block's spectrum (Hann window), bins from 0 Hz to half the rate.</summary>
		public static float[] Magnitudes(float[] block, int bins)
		{
			int size = PowerOfTwo(Math.Max(bins * 2, block.Length));
			Complex[] fft = new Complex[size];
			int n = Math.Min(block.Length, size);
			for (int i = 0; i < n; i++)
			{
				fft[i].X = (float)(block[i] * FastFourierTransform.HannWindow(i, n));
			}
			FastFourierTransform.FFT(true, (int)Math.Log(size, 2), fft);
			float[] result = new float[bins];
			for (int b = 0; b < bins; b++)
			{
				int k = (int)((long)b * (size / 2) / bins);
				result[b] = (float)Math.Sqrt(fft[k].X * fft[k].X + fft[k].Y * fft[k].Y) * 2f;
			}
			return result;
		}

		/// <summary>
		/// Multiplies the block's spectrum by a gain curve that spans 0 Hz to half the rate (any length).
		/// The block is transformed whole, so the curve acts per block.
		/// </summary>
		public static void ApplyCurve(float[] block, float[] curve)
		{
			if (curve == null || curve.Length == 0 || block.Length == 0 || IsFlat(curve))
			{
				return;
			}
			int size = PowerOfTwo(block.Length);
			Complex[] fft = new Complex[size];
			for (int i = 0; i < block.Length; i++)
			{
				fft[i].X = block[i];
			}
			int m = (int)Math.Log(size, 2);
			FastFourierTransform.FFT(true, m, fft);
			for (int k = 0; k <= size / 2; k++)
			{
				float gain = curve[Math.Min(curve.Length - 1, (int)((long)k * curve.Length / (size / 2 + 1)))];
				fft[k].X *= gain;
				fft[k].Y *= gain;
				if (k > 0 && k < size / 2)
				{
					fft[size - k].X *= gain;
					fft[size - k].Y *= gain;
				}
			}
			FastFourierTransform.FFT(false, m, fft);
			for (int i = 0; i < block.Length; i++)
			{
				block[i] = fft[i].X;
			}
		}

		private static bool IsFlat(float[] curve)
		{
			foreach (float g in curve)
			{
				if (Math.Abs(g - 1f) > 1e-4f)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Gain per bin that turns the source envelope into the target one, scaled by strength.</summary>
		public static float[] EnvelopeCurve(float[] source, float[] target, int length, float strength)
		{
			if (source == null || target == null || length <= 0)
			{
				return null;
			}
			length = Math.Min(length, Math.Min(source.Length, target.Length));
			float[] curve = new float[length];
			for (int i = 0; i < length; i++)
			{
				float ratio = source[i] > 1e-6f ? target[i] / source[i] : 1f;
				ratio = Math.Max(0.0625f, Math.Min(16f, ratio));
				curve[i] = (float)Math.Pow(ratio, Math.Max(0f, Math.Min(1f, strength)));
			}
			return curve;
		}

		/// <summary>
		/// One effect of the chain on one block. Each family of effect types shares one kind of processing;
		/// Mix is the wet share.
		/// </summary>
		public static void ApplyEffect(PostEffect effect, float[] block, EffectState state, int rate)
		{
			float[] wet = (float[])block.Clone();
			switch (effect.EffectsType)
			{
				case EffectType.Echo:
				case EffectType.DELAY:
					state.Delay(wet, rate, Math.Max(0.02f, effect.DelayTime > 0 ? effect.DelayTime : 0.25f), Clamp01(effect.DecayTime > 0 ? effect.DecayTime : 0.4f));
					break;
				case EffectType.Reverb:
				case EffectType.REVERB_LATE:
				case EffectType.REVERB_EARLY:
					state.Reverb(wet, rate, Clamp01(effect.ReverbFactor > 0 ? effect.ReverbFactor : 0.5f));
					break;
				case EffectType.Chorus:
				case EffectType.FLANGE:
				case EffectType.Vibrato:
				case EffectType.Phaser:
				case EffectType.VOX_DOUBLER:
					// The sweep runs over the effect's delay: seconds, or, where its editor sets more than one (the
					// flange's, in steps of 1/32 s at 44.1 kHz), samples at 44.1 kHz.
					float delay = effect.DelayTime > 1f ? effect.DelayTime / 44100f : effect.DelayTime;
					state.Modulate(wet, rate, delay > 0 ? delay : 0.02f, effect.EffectsType == EffectType.Vibrato);
					break;
				case EffectType.Tremolo:
				case EffectType.Gapper:
				case EffectType.TRAIN:
					state.Tremolo(wet, rate, effect.EffectsType == EffectType.Gapper);
					break;
				case EffectType.Distortion:
				case EffectType.Gravel:
				case EffectType.Diode:
				case EffectType.METAL_CHIP:
				case EffectType.Munge:
				case EffectType.DistortionPlusCompressor:
				case EffectType.LO_FOLD:
					float drive = 1f + 20f * Clamp01(effect.DistortionLevel > 0 ? effect.DistortionLevel : 0.5f);
					for (int i = 0; i < wet.Length; i++)
					{
						wet[i] = (float)Math.Tanh(wet[i] * drive) / (float)Math.Tanh(drive);
					}
					break;
				case EffectType.LowPass:
				case EffectType.Underwater:
				case EffectType.DAMPENER:
					state.Filter(wet, BiQuadFilter.LowPassFilter(rate, effect.EffectsType == EffectType.Underwater ? 500f : 1500f, 0.7f));
					break;
				case EffectType.LowCut:
				case EffectType.Nasal:
				case EffectType.CHIP_OUT:
				case EffectType.CHIP_OUTRO:
					state.Filter(wet, BiQuadFilter.HighPassFilter(rate, effect.EffectsType == EffectType.LowCut ? 200f : 900f, 0.7f));
					break;
				case EffectType.Compressor:
				case EffectType.Limiter:
				case EffectType.Compander:
				case EffectType.VOX_LEVELER:
					float peak = Peak(wet);
					float limit = effect.EffectsType == EffectType.Limiter ? 0.5f : 0.25f;
					if (peak > limit)
					{
						float gain = (limit + (peak - limit) * 0.25f) / peak;
						for (int i = 0; i < wet.Length; i++)
						{
							wet[i] *= gain;
						}
					}
					break;
				case EffectType.Robot:
				case EffectType.ROBOTICS:
				case EffectType.VOX_ROBOTICS:
				case EffectType.Zany:
					state.RingModulate(wet, rate, 60f);
					break;
				case EffectType.Reverse:
				case EffectType.VOX_REVERSE:
					Array.Reverse(wet);
					break;
				case EffectType.Noise:
				case EffectType.Breathy:
					for (int i = 0; i < wet.Length; i++)
					{
						wet[i] += (float)(state.Random.NextDouble() * 2.0 - 1.0) * 0.02f;
					}
					break;
				case EffectType.VOX_CANCEL:
					Array.Clear(wet, 0, wet.Length);
					break;
			}
			float mix = Clamp01(effect.Mix);
			float dry = effect.DryLevel > 0 ? effect.DryLevel : 1f - mix;
			float wetGain = effect.WetLevel > 0 ? effect.WetLevel : mix;
			for (int i = 0; i < block.Length; i++)
			{
				block[i] = block[i] * dry + wet[i] * wetGain;
			}
		}

		private static float Clamp01(float value)
		{
			return Math.Max(0f, Math.Min(1f, value));
		}

		/// <summary>What an effect keeps from one block to the next (delay lines, filters, oscillator phase).</summary>
		internal class EffectState
		{
			public readonly Random Random = new Random(7);
			private float[] line = new float[1];
			private int at;
			private double phase;
			private BiQuadFilter filter;
			private float[] combs;
			private int combAt;

			private void EnsureLine(int length)
			{
				if (line.Length < length)
				{
					line = new float[length];
					at = 0;
				}
			}

			public void Delay(float[] block, int rate, float seconds, float decay)
			{
				int length = Math.Max(1, (int)(seconds * rate));
				EnsureLine(length);
				for (int i = 0; i < block.Length; i++)
				{
					int from = (at - length + line.Length) % line.Length;
					float echoed = block[i] + line[from] * decay;
					line[at] = echoed;
					at = (at + 1) % line.Length;
					block[i] = echoed;
				}
			}

			public void Reverb(float[] block, int rate, float factor)
			{
				int[] lengths = { rate * 29 / 1000, rate * 37 / 1000, rate * 41 / 1000, rate * 43 / 1000 };
				if (combs == null || combs.Length != lengths[3] * 4)
				{
					combs = new float[lengths[3] * 4];
					combAt = 0;
				}
				float feedback = 0.5f + 0.35f * factor;
				int span = lengths[3];
				for (int i = 0; i < block.Length; i++)
				{
					float sum = 0f;
					for (int c = 0; c < 4; c++)
					{
						int slot = c * span + (combAt % lengths[c]);
						float y = combs[slot];
						combs[slot] = block[i] + y * feedback;
						sum += y;
					}
					combAt = (combAt + 1) % (lengths[0] * lengths[1]);
					block[i] = sum * 0.25f;
				}
			}

			public void Modulate(float[] block, int rate, float depthSeconds, bool pitchOnly)
			{
				int depth = Math.Max(2, (int)(depthSeconds * rate));
				EnsureLine(depth * 2 + 2);
				for (int i = 0; i < block.Length; i++)
				{
					line[at] = block[i];
					double offset = depth * (1.0 + Math.Sin(phase)) / 2.0 + 1.0;
					phase += 2.0 * Math.PI * 0.8 / rate;
					int back = (int)offset;
					float delayed = line[(at - back + line.Length) % line.Length];
					at = (at + 1) % line.Length;
					block[i] = pitchOnly ? delayed : (block[i] + delayed) * 0.5f;
				}
			}

			public void Tremolo(float[] block, int rate, bool gate)
			{
				for (int i = 0; i < block.Length; i++)
				{
					double lfo = Math.Sin(phase);
					phase += 2.0 * Math.PI * 5.0 / rate;
					block[i] *= gate ? (lfo > 0 ? 1f : 0f) : (float)(0.5 + 0.5 * lfo);
				}
			}

			public void RingModulate(float[] block, int rate, float frequency)
			{
				for (int i = 0; i < block.Length; i++)
				{
					block[i] *= (float)Math.Sin(phase);
					phase += 2.0 * Math.PI * frequency / rate;
				}
			}

			public void Filter(float[] block, BiQuadFilter design)
			{
				if (filter == null)
				{
					filter = design;
				}
				for (int i = 0; i < block.Length; i++)
				{
					block[i] = filter.Transform(block[i]);
				}
			}
		}

		/// <summary>
		/// The morph of one stream of audio: pitch (NAudio's phase-vocoder shifter), timbre (shelving
		/// filters), equalizer curves, spectral envelopes, hum filter and gate. It keeps its state
		/// between blocks, so one is kept per stream (the live voice, a recording, a render).
		/// </summary>
		internal class Morpher
		{
			private readonly SmbPitchShifter shifter = new SmbPitchShifter();
			private BiQuadFilter high;
			private BiQuadFilter low;
			private float filterTimbre = float.NaN;
			private BiQuadFilter hum;
			private BiQuadFilter humHarmonic;
			private int humFrequency;

			public void Process(float[] block, int rate, MorphState s)
			{
				if (s.HumOn && s.HumFrequency > 0 && s.HumFrequency < rate / 4)
				{
					if (hum == null || humFrequency != s.HumFrequency)
					{
						humFrequency = s.HumFrequency;
						hum = BiQuadFilter.NotchFilter(rate, humFrequency, 4f);
						humHarmonic = BiQuadFilter.NotchFilter(rate, humFrequency * 2, 4f);
					}
					for (int i = 0; i < block.Length; i++)
					{
						block[i] = humHarmonic.Transform(hum.Transform(block[i]));
					}
				}
				float level = Peak(block) * 32767f;
				if (s.GateOn && level < s.GateThreshold)
				{
					Array.Clear(block, 0, block.Length);
					return;
				}
				ApplyCurve(block, s.InputCurve);
				if (level < s.MorphThreshold)
				{
					return;
				}
				float shift = Math.Max(0.25f, Math.Min(4f, s.Shift));
				if (Math.Abs(shift - 1f) > 1e-3f)
				{
					shifter.PitchShift(shift, block.Length, 1024, 4, rate, block);
				}
				float timbre = s.Timbre * s.Strength;
				if (Math.Abs(timbre) > 1e-3f)
				{
					if (timbre != filterTimbre)
					{
						filterTimbre = timbre;
						high = BiQuadFilter.HighShelf(rate, 1500f, 1f, timbre * 18f);
						low = BiQuadFilter.LowShelf(rate, 300f, 1f, -timbre * 9f);
					}
					for (int i = 0; i < block.Length; i++)
					{
						block[i] = low.Transform(high.Transform(block[i]));
					}
				}
				ApplyCurve(block, s.EnvelopeCurve);
				ApplyCurve(block, s.SpectralCurve);
				ApplyCurve(block, s.OutputCurve);
			}
		}

		/// <summary>The morph settings one Morpher reads.</summary>
		internal class MorphState
		{
			public float Shift = 1f;
			public float Timbre;
			public float Strength;
			public bool TimeDomain;
			public float[] InputCurve;
			public float[] OutputCurve;
			public float[] EnvelopeCurve;
			public float[] SpectralCurve;
			public int MorphThreshold;
			public bool GateOn;
			public int GateThreshold;
			public bool HumOn;
			public int HumFrequency;

			public static MorphState From(HS settings)
			{
				MorphState s = new MorphState();
				if (settings != null)
				{
					s.Shift = settings.Shift;
					s.Timbre = settings.Timbre;
					s.Strength = settings.Envelope;
					s.TimeDomain = settings.TimeDomain;
					s.InputCurve = settings.InputCurve;
					s.OutputCurve = settings.OutputCurve;
					s.EnvelopeCurve = EnvelopeCurve(settings.EnvelopeSource, settings.EnvelopeTarget,
						settings.EnvelopeLength > 0 ? settings.EnvelopeLength : settings.EnvelopeSource?.Length ?? 0, settings.Envelope);
					s.MorphThreshold = settings.MorphThreshold;
					s.GateOn = settings.NoiseReductionOn;
					s.GateThreshold = settings.NoiseReduction;
					s.HumOn = settings.HumOn;
					s.HumFrequency = (int)settings.HumFrequency;
				}
				return s;
			}
		}
	}
}
