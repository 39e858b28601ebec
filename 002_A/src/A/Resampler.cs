/*
 * Changes the sample rate of 16-bit blocks, keeping state between calls so consecutive blocks join
 * without gaps. Process first averages groups of Factor input samples when Factor is above 1. It
 * then linearly interpolates with a 16.16 fixed-point phase when the remaining ratio isn't exactly
 * one. Initialize must run before Process.
 */
using System;
using System.Collections.Generic;

namespace A
{
  public class Resampler
  {
    private ResamplerState state;
    private const int FixedShift = 16;
    /// <summary>
    /// 1.0 in 16.16 fixed point.
    /// </summary>
    private uint fixedOne = 65536u;

    public Resampler()
    {
      state = new ResamplerState();
    }

    /// <summary>
    /// Derives input rate over output rate and splits it into an integer Factor and a fixed-point
    /// Step. 48000 to 16000 gives Factor 3 and Step 65536, with no interpolation. 44100 to 16000
    /// gives Factor 2 and Step 90316. 22050 to 44100 gives Factor 1 and Step 32768.
    /// </summary>
    public void Initialize(long inputRate, long outputRate)
    {
      double ratio = outputRate / (double)inputRate;
      ratio = 1.0 / ratio;
      state.Factor = (int)System.Math.Floor(ratio);
      if (0 == state.Factor) state.Factor = 1;
      state.Step = (uint)((ratio / state.Factor) * fixedOne);
      state.Phase = fixedOne;
      state.Previous = 0;
      state.Countdown = state.Factor;
      state.Sum = 0;
      state.Scale = (int)(fixedOne / state.Factor);
    }
    /// <summary>
    /// Each output mixes previous and current in proportion to phase, then advances phase by Step,
    /// taking a new input each time phase passes 1.0. The last input read and the phase are saved
    /// for the next block.
    /// </summary>
    private int Interpolate(short[] output, short[] input, int count)
    {
      uint phase = state.Phase;
      int previous = state.Previous;
      int current;
      int written;

      int read = 0;
      written = 0;
      if (count <= 0) return written;
      current = input[read++];

      while (read < count)
      {
        output[written++] = (short)((previous * (fixedOne - phase) + current * phase) >> FixedShift);
        phase += state.Step;
        while (phase >= fixedOne)
        {
          phase -= fixedOne;
          if (read >= count) break;
          previous = current;
          current = input[read++];
        }
      }

      state.Previous = current;
      state.Phase = phase;
      return written;
    }
    /// <summary>
    /// Sums Factor inputs and multiplies by Scale, a fixed-point 1/Factor, to average them. For
    /// example Factor 3 with 30, 60, 90 gives (180 * 21845) &gt;&gt; 16 = 59. A partial group is
    /// carried into the next block.
    /// </summary>
    private int Decimate(short[] output, short[] input, int count)
    {
      int written;
      int read = 0;
      written = 0;
      int countdown = state.Countdown;
      int sum = state.Sum;

      while (read < count)
      {
        sum += input[read++];
        if (0 == --countdown)
        {
          output[written++] = (short)((sum * state.Scale) >> FixedShift);
          countdown = state.Factor;
          sum = 0;
        }
        if (read >= count) break;
      }

      state.Sum = sum;
      state.Countdown = countdown;
      return written;
    }

    /// <summary>
    /// Returns the number of samples written; when upsampling, output must hold more samples than
    /// count.
    /// </summary>
    public int Process(short[] output, short[] input, int count)
    {
      short[] buffer = new short[count];
      short[] source;
      if (state.Factor > 1)
      {
        source = buffer;
        count = this.Decimate(source, input, count);
      }
      else
      {
        source = input;
      }
      if (state.Step != fixedOne)
      {
        count = this.Interpolate(output, source, count);
      }
      else
      {
        // Copies only the count samples produced, so output need only hold count samples.
        Array.Copy(source, output, count);
      }
      return count;
    }
  }

  /// <summary>
  /// State that Resampler carries from one block to the next.
  /// </summary>
  public class ResamplerState
  {
    /// <summary>
    /// Integer decimation factor, at least 1.
    /// </summary>
    public int Factor;
    /// <summary>
    /// Input advance per output sample in 16.16 fixed point.
    /// </summary>
    public uint Step;
    /// <summary>
    /// Fractional position between Previous and the next input.
    /// </summary>
    public uint Phase;
    /// <summary>
    /// Last input sample carried into the next block.
    /// </summary>
    public int Previous;
    /// <summary>
    /// Inputs still needed before the next decimated output.
    /// </summary>
    public int Countdown;
    /// <summary>
    /// Partial sum of the current decimation group.
    /// </summary>
    public int Sum;
    /// <summary>
    /// 65536 / Factor, used to turn a sum into an average.
    /// </summary>
    public int Scale;
  }
}
