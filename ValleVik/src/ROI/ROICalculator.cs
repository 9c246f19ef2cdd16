using System;

namespace ValleVik.ROI
{
	/// <summary>
	/// Gathers the curves of the pixels of a ROI and computes one statistic per frame.
	/// </summary>
	public class ROICalculator
	{
		/// <summary>
		/// Statistics.
		/// </summary>
		public enum func
		{
			/// <summary>
			/// Mean of the pixel values; NaN for no pixels.
			/// </summary>
			Mean
		}

		/// <summary>
		/// The statistic.
		/// </summary>
		private func function;
		/// <summary>
		/// Sum of the values of each frame.
		/// </summary>
		private double[] sums;
		/// <summary>
		/// Number of curves added.
		/// </summary>
		private int count;

		private ROICalculator(func function, int frames)
		{
			this.function = function;
			sums = new double[frames];
			count = 0;
		}

		/// <summary>
		/// Calculator of the given statistic for images of the given number of frames.
		/// </summary>
		public static ROICalculator Create(func function, int frames)
		{
			return new ROICalculator(function, frames);
		}

		/// <summary>
		/// Adds the curve of one pixel, one value per frame.
		/// </summary>
		public void AddValue(float[] curve)
		{
			for (int frame = 0; frame < sums.Length; frame++)
			{
				sums[frame] += curve[frame];
			}
			count++;
		}

		/// <summary>
		/// The statistic of each frame.
		/// </summary>
		public double[] GetResult()
		{
			double[] result = new double[sums.Length];
			for (int frame = 0; frame < sums.Length; frame++)
			{
				switch (function)
				{
					case func.Mean:
						result[frame] = sums[frame] / count;
						break;
				}
			}
			return result;
		}
	}
}
