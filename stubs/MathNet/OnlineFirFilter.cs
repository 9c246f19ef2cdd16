// Replacement for MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter (MathNet.Filtering), which no
// served NuGet package provides. Only the members the wavelet transforms call: the constructor from
// the coefficients and ProcessSamples.
namespace MathNet.SignalProcessing.Filter.FIR
{
	/// <summary>
	/// Causal FIR filter with zero initial state: y[n] = sum over k of B[k]·x[n−k].
	/// </summary>
	public class OnlineFirFilter
	{
		private readonly double[] coefficients;
		private readonly double[] buffer;
		private int offset;

		public OnlineFirFilter(double[] coefficients)
		{
			this.coefficients = (double[])coefficients.Clone();
			buffer = new double[this.coefficients.Length];
		}

		/// <summary>
		/// Filters the samples in order, continuing from the state left by earlier calls. The
		/// output is as long as the input.
		/// </summary>
		public double[] ProcessSamples(double[] samples)
		{
			double[] y = new double[samples.Length];
			int n = coefficients.Length;
			for (int i = 0; i < samples.Length; i++)
			{
				offset = (offset + n - 1) % n;
				buffer[offset] = samples[i];
				double sum = 0;
				for (int k = 0; k < n; k++)
					sum += coefficients[k] * buffer[(offset + k) % n];
				y[i] = sum;
			}
			return y;
		}
	}
}
