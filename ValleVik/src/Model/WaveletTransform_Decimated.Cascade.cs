using System;
using System.Collections.Generic;

namespace ValleVik.Model
{
    public partial class WaveletTransform_Decimated
    {
        /// <summary>
        /// Cascade algorithm: samples the scaling function phi of the low-pass filter h and the
        /// wavelet psi of the high-pass filter g on a grid of step 2^-J, the largest not above the
        /// smallest step in dx (at least one halving). Each filter is {coefficients, [shift]}, the
        /// coefficient i sitting at the index i - shift. phi is the limit of
        /// phi(x) = sqrt(2)·sum h[n]·phi(2x - n) and psi(x) = sqrt(2)·sum g[n]·phi(2x - n); x1 and
        /// x2 hold the points of phi and psi.
        /// </summary>
        protected internal static void Cascade(List<double[]> h, List<double[]> g,
            double[] dx,
            out double[] x1, out double[] phi, out double[] x2, out double[] psi)
        {
            double step = double.MaxValue;
            foreach (double d in dx)
                step = Math.Min(step, d);
            int levels = Math.Max(1, (int)Math.Round(-Math.Log(step, 2)));
            double nh = -h[1][0], ng = -g[1][0];

            // Each level upsamples the samples so far by two and filters them with h, so the
            // filter of the first level ends up the most upsampled: psi starts from g, phi from h.
            phi = new[] { 1d };
            psi = CascadeLevel(new[] { 1d }, g[0]);
            for (int j = 0; j < levels; j++)
                phi = CascadeLevel(phi, h[0]);
            for (int j = 1; j < levels; j++)
                psi = CascadeLevel(psi, h[0]);

            // The first sample of a product of upsampled filters lies at the sum of their first
            // indices: nh·(2^J - 1) for phi and ng·2^(J-1) + nh·(2^(J-1) - 1) for psi, in steps
            // of 2^-J.
            double n = Math.Pow(2, levels);
            x1 = new double[phi.Length];
            for (int i = 0; i < x1.Length; i++)
                x1[i] = (nh * (n - 1) + i) / n;
            x2 = new double[psi.Length];
            for (int i = 0; i < x2.Length; i++)
                x2[i] = (ng * n / 2 + nh * (n / 2 - 1) + i) / n;
        }

        /// <summary>
        /// One cascade level: sqrt(2)·(c upsampled by two, convolved with the filter f).
        /// </summary>
        private static double[] CascadeLevel(double[] c, double[] f)
        {
            double[] up = new double[2 * c.Length - 1];
            for (int i = 0; i < c.Length; i++)
                up[2 * i] = c[i];
            double[] r = Convolution(up, f);
            for (int i = 0; i < r.Length; i++)
                r[i] *= Math.Sqrt(2);
            return r;
        }
    }
}
