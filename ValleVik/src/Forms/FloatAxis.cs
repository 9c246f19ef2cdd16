using System;

namespace ValleVik.Forms
{
	/// <summary>
	/// A numeric axis, labelled at round steps of 1, 2 or 5 times a power of ten, about ten labels
	/// over the range.
	/// </summary>
	public class FloatAxis : PlotAxis
	{
		/// <summary>
		/// Colour and width of the axis line.
		/// </summary>
		public LineStyle style = new LineStyle();
		public ScaleType Scale = ScaleType.Fixed;

		private double step, current;

		public override double ResetInterval()
		{
			double raw = (max - min) / 10;
			if (!(raw > 0))
				raw = 1;
			double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double m = raw / power;
			step = ((m <= 1) ? 1 : (m <= 2) ? 2 : (m <= 5) ? 5 : 10) * power;
			current = Math.Ceiling(min / step) * step;
			return current;
		}

		public override double NextInterval()
		{
			current += step;
			return current;
		}

		public override string GetTextOfCurrentInterval()
		{
			return current.ToString("G4");
		}

		public override double GetPlace(double x)
		{
			return (x - min) / (max - min);
		}
	}
}
