using System.Collections.Generic;

namespace ValleVik.Model
{
		public partial class DWTWaveletTransform
		{
				/// <summary>
				/// The scaling function phi and the wavelet psi of the filters h and g on a grid of
				/// step dx, by the cascade algorithm of WaveletTransform_Decimated.Cascade.
				/// </summary>
				protected static void Cascade (List<double[]> h, List<double[]> g, double[] dx,
						out double[] x1, out double[] phi, out double[] x2, out double[] psi)
				{
						WaveletTransform_Decimated.Cascade (h, g, dx, out x1, out phi, out x2, out psi);
				}
		}
}
