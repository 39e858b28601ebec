// Stand-in for the outside FFT routine of the sound engine (CS in callers, window kinds XY). The transform itself
// is NAudio.Core's FastFourierTransform.
using System;
using NAudio.Dsp;

namespace A
{
	public enum FftWindow
	{
		Hann
	}

	/// <summary>
	/// Windowed FFT of one frame of samples: magnitudes and phases, or the interleaved complex spectrum and its
	/// inverse, which overlap-adds frames that advance by size / overlap samples.
	/// </summary>
	public class FftTransform
	{
		private int size;
		private int order;
		private int hop;
		private double[] window;
		private double[] pending;

		public bool Initialize(int size, int overlap, int bitsPerSample, int channels, int sampleRate, FftWindow kind)
		{
			order = (int)Math.Round(Math.Log(size, 2));
			if (size < 2 || (1 << order) != size || overlap < 1)
				return false;
			this.size = size;
			hop = size / overlap;
			window = new double[size];
			for (int i = 0; i < size; i++)
				window[i] = 0.5 - 0.5 * Math.Cos(2 * Math.PI * i / size);
			pending = new double[size];
			return true;
		}

		public void Release()
		{
			window = null;
			pending = null;
		}

		private Complex[] Spectrum(double[] input)
		{
			Complex[] data = new Complex[size];
			for (int i = 0; i < size && i < input.Length; i++)
				data[i].X = (float)(input[i] * window[i]);
			FastFourierTransform.FFT(true, order, data);
			return data;
		}

		/// <summary>Magnitude and phase of the bins below half the frame size.</summary>
		public void Transform(double[] input, double[] magnitudes, double[] phases)
		{
			Complex[] data = Spectrum(input);
			for (int i = 0; i < size / 2; i++)
			{
				if (i < magnitudes.Length)
					magnitudes[i] = Math.Sqrt(data[i].X * data[i].X + data[i].Y * data[i].Y);
				if (phases != null && i < phases.Length)
					phases[i] = Math.Atan2(data[i].Y, data[i].X);
			}
		}

		/// <summary>The spectrum as real and imaginary values, two per bin.</summary>
		public void Forward(double[] input, double[] spectrum)
		{
			Complex[] data = Spectrum(input);
			for (int i = 0; i < size && 2 * i + 1 < spectrum.Length; i++)
			{
				spectrum[2 * i] = data[i].X;
				spectrum[2 * i + 1] = data[i].Y;
			}
		}

		/// <summary>
		/// Back to samples from the bins up to half the frame size (the upper half mirrors them), windowed again and
		/// added to the frames before; output gets the oldest hop, which no later frame changes.
		/// </summary>
		public void Inverse(double[] spectrum, double[] output)
		{
			Complex[] data = new Complex[size];
			for (int i = 0; i <= size / 2; i++)
			{
				data[i].X = (float)spectrum[2 * i];
				data[i].Y = (float)spectrum[2 * i + 1];
				if (i > 0 && i < size / 2)
				{
					data[size - i].X = data[i].X;
					data[size - i].Y = -data[i].Y;
				}
			}
			FastFourierTransform.FFT(false, order, data);
			// Frames hop apart overlap size / hop times; the Hann window applied twice averages 3/8.
			double gain = hop / (0.375 * size);
			for (int i = 0; i < size; i++)
				pending[i] += data[i].X * window[i] * gain;
			for (int i = 0; i < output.Length && i < hop; i++)
				output[i] = pending[i];
			Array.Copy(pending, hop, pending, 0, size - hop);
			Array.Clear(pending, size - hop, hop);
		}
	}
}
