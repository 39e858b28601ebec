/*
 * Collects the pitch values that fall on one pixel column of the graph. It keeps their running
 * maximum and minimum, the direction of the newest step and the loudest magnitude seen, which
 * Level scales against MaxMagnitude.
 */
using System;
using System.Collections.Generic;

namespace A
{
	public class PitchGraphColumn
	{
		public PitchGraphColumn(int index)
		{
			this.index = index;
		}

		public int Index
		{
			get
			{
				return this.index;
			}
		}

		public double MaxValue
		{
			get
			{
				return this.maxValue;
			}
			set
			{
				this.maxValue = value;
			}
		}

		public double MinValue
		{
			get
			{
				return this.minValue;
			}
			set
			{
				this.minValue = value;
			}
		}

		public PitchDirection Direction
		{
			get
			{
				return this.direction;
			}
			set
			{
				this.direction = value;
			}
		}

		public double MagnitudeTop
		{
			get
			{
				return this.magnitudeTop;
			}
			set
			{
				this.magnitudeTop = value;
			}
		}

		public double MaxMagnitude
		{
			get
			{
				return this.maxMagnitude;
			}
			set
			{
				this.maxMagnitude = value;
			}
		}

		public double Level
		{
			get
			{
				// Level is MagnitudeTop over MaxMagnitude, e.g. 0.5 / 2.0 = 0.25; MaxMagnitude
				// starts at 1.0, so a column whose maximum was never set divides by one.
				return this.MagnitudeTop / this.MaxMagnitude;
			}
		}

		/// <summary>
		/// Zero when the column holds no values; FirstValue behaves the same way.
		/// </summary>
		public double LastValue
		{
			get
			{
				double result = 0.0;
				if (this.Values.Count > 0)
				{
					result = this.Values[this.Values.Count - 1];
				}
				return result;
			}
		}

		public double FirstValue
		{
			get
			{
				double result = 0.0;
				if (this.Values.Count > 0)
				{
					result = this.Values[0];
				}
				return result;
			}
		}

		/// <summary>
		/// Direction compares the new value with the previous last value and stays Same after the
		/// first value. Values added straight to the public Values list skip the min, max and
		/// direction updates.
		/// </summary>
		public void AddValue(double value)
		{
			if (this.Values.Count > 0)
			{
				double lastValue = this.LastValue;
				if (value > lastValue)
				{
					this.Direction = PitchDirection.Up;
				}
				else if (value < lastValue)
				{
					this.Direction = PitchDirection.Down;
				}
				else
				{
					this.Direction = PitchDirection.Same;
				}
			}
			this.Values.Add(value);
			if (this.MaxValue < value)
			{
				this.MaxValue = value;
			}
			if (this.MinValue > value)
			{
				this.MinValue = value;
			}
		}

		private readonly int index;

		public List<double> Values = new List<double>();

		/// <summary>
		/// The extremes start at opposite ends of the double range, so the first AddValue sets
		/// both.
		/// </summary>
		private double maxValue = -1.7976931348623157E+308;

		private double minValue = 1.7976931348623157E+308;

		private PitchDirection direction;

		private double magnitudeTop;

		private double maxMagnitude = 1.0;
	}

	/// <summary>
	/// How a column's newest value moved against the one before it.
	/// </summary>
	public enum PitchDirection
	{
		Same,
		Up,
		Down
	}
}
