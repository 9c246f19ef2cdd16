using System;
namespace ValleVik.Model
{
	/// <summary>
	/// This class implements the forward and inverse discrete wavelet transforms (DWT) of a single channel signal, based on the Sweldens' lifting scheme. 
	/// </summary>
	public partial class DWTWaveletTransform
	{
		/// <summary>
		/// Convert a wavelet scheme from primal to dual form.
		/// </summary>
		/// <remarks>
		/// After the conversion, if, for example, the input parameter Seq is in primal wavelet form, the output will be a dual wavelet form of scheme.
		/// </remarks>
		/// <param name="Seq">A wavelet scheme represented by a sequence of Laurent polynomials.</param>
		/// <param name="ScaleS">Scaling factor of the low-pass of the primal wavelet transform.</param>
		/// <param name="ScaleD">Scaling factor of the high-pass of the primal wavelet transform.</param>
		protected static void SeqDual(ref WaveletScheme Seq, ref double ScaleS, ref double ScaleD)
		{
			// Each entry of Seq is a pair: index 0 holds the polynomial coefficients and index 1
			// holds a single offset, the power of the first coefficient.
			int nSeq = Seq.Length;
			// - z[N-1-n]
			for (int m = 0; m < nSeq; m++)
			{
				// Mirrors each polynomial, z^k becoming z^-(k+len-1); for coefficients {a,b} at
				// offset 0 the new offset is -(0-2+1) = 1.
				for (int k = 0; k < Seq[m, 1].Length; k++)
					Seq[m, 1, k] = -(Seq[m, 1, k] - Seq[m, 0].Length + 1);
				// Negating and reversing the coefficients together gives -p(1/z), the dual of each
				// lifting step.
				for (int k = 0; k < Seq[m, 0].Length; k++)
					Seq[m, 0, k] *= -1;
				Array.Reverse(Seq[m, 0]);
			}
			int j;
			// An all-zero first step is dropped and otherwise a zero step is prepended, which
			// swaps which steps count as predict and which as update.
			for (j = 0; j < Seq[0, 0].Length; j++)
				if (Seq[0, 0][j] != 0) break;
			if (j == Seq[0, 0].Length)
				Seq.RemoveAt(0); // remove first element pair
			else
				Seq.Insert(0, new double[] { 0 }, new double[] { 0 });
			// The dual scales are reciprocals, so a zero ScaleS or ScaleD yields infinity here.
			ScaleS = 1 / ScaleS;
			ScaleD = 1 / ScaleD;
		}
		/// <summary>
		/// This function implements discrete linear convolution of two vectors.
		/// </summary>
		/// <remarks>
		///  It sets the size of the output result to be the sum of the lengths of the inputs minus one.
		/// </remarks>
		/// <param name="f">Input signal vector.</param>
		/// <param name="g">Input signal vector.</param>
		/// <returns>A vector which its length is n=length(f)+length(g)-1 of the result of the convolution of x s.t. y=(f*g)(n)=sum{k=-inf,inf}(f[k] g[n-k]</returns>
		public static double[] Convolution(double[] f, double[] g)
		{
			// The output length is f.Length + g.Length - 1, so two empty inputs give length -1 and
			// the allocation throws.
			double[] x = new double[f.Length + g.Length - 1];
			for (int n = 0; n < x.Length; n++)
			{
				for (int k = 0; k < f.Length; k++)
					if ((n - k) < g.Length)
					{
						// Once n-k is negative every larger k is negative too, so the loop can
						// stop early.
						if ((n - k) < 0) break;
						x[n] += f[k] * g[n - k];
					}
			}
			return x;
		}
		/// <summary>
		/// In deconvolution you know x and x*y and you want to recover y.
		/// </summary>
		public static double[] DeConvolution(double[] f, double[] g)
		{
			double[] x = new double[f.Length + g.Length - 1];
			for (int n = 0; n < x.Length; n++)
			{
				for (int k = 0; k < f.Length; k++)
				{
					// The index is shifted by one against Convolution; terms past the end of g are
					// skipped, and the loop stops at the first k below its start.
					if ((n + 1 - k) >= g.Length) continue;
					if ((n + 1 - k) < 0) break;
					x[n] += f[k] * g[n + 1 - k];
				}
			}
			return x;
		}
		/// <summary>
		/// This function is only called by Seq2hg.
		/// </summary>
		protected static System.Collections.Generic.List<double[]> Lp_Lift(System.Collections.Generic.List<double[]> a, System.Collections.Generic.List<double[]> b, System.Collections.Generic.List<double[]> c)
		{
			// Upsamples c by two, putting zeros between coefficients, because lifting acts on
			// polyphase parts; {1,2} becomes {1,0,2}.
			double[] cl = new double[(int)(c[0].Length * 2 - 1)];
			for (int i = 0; i < c[0].Length; i++)
				cl[i * 2] = c[0][i];
			// (1) multiply c by b
			cl = Convolution(b[0], cl);
			// The offset of b*c(z^2) is b's offset plus twice c's offset.
			double cloff = b[1][0] + c[1][0] * 2;
			// The result starts at the lower of the two offsets shifted into a common frame; both
			// offsets are stored as doubles and cast to int for indexing.
			double loff = Math.Max(a[1][0], cloff);
			int clend = (int)(a[1][0] - a[0].Length - cloff + cl.Length);
			if (clend < 0) clend = 0;
			// (2) l = l + (b * c)
			double[] l = new double[(int)(loff - a[1][0]) + a[0].Length + clend];
			for (int i = 0; i < a[0].Length; i++)
				l[(int)(loff - a[1][0]) + i] = a[0][i];
			System.Collections.Generic.List<int> locs = new System.Collections.Generic.List<int>();
			for (int i = 0; i < cl.Length; i++)
				locs.Add((int)(loff - cloff + i));
			for (int i = 0; i < locs.Count; i++)
				l[locs[i]] += cl[i];
			// (3) trim just zeros off ends (only if they are really small) 
			double lmax = double.MinValue;
			double labsmax = double.MinValue;
			for (int i = 0; i < l.Length; i++)
			{
				if (l[i] > labsmax) labsmax = l[i];
				if (Math.Abs(l[i]) > lmax) lmax = Math.Abs(l[i]);
			}
			// A result that is all near zero collapses to the single zero polynomial at offset
			// zero.
			if (lmax < 0.000000000001)
			{
				a = new System.Collections.Generic.List<double[]>() { new double[] { 0 }, new double[] { 0 } };
			}
			else
			{
				int ls = -1, lf = -1;
				for (int i = 0; i < l.Length; i++)
				{
					// Only coefficients above 1e-10 relative to the largest are kept, so tiny end
					// terms from rounding are trimmed while inner small terms stay.
					if (Math.Abs(l[i]) / lmax > 0.0000000001)
					{
						if (ls == -1)
							ls = i;
						if (lf == -1)
							lf = i;
						lf = i;
					}
				}
				// The new offset equals loff - ls, shifting it by the number of leading entries
				// trimmed.
				a = new System.Collections.Generic.List<double[]>() { new double[lf - ls + 1], new double[] { loff - (ls + 1) + 1 } };
				for (int i = ls; i <= lf; i++)
					a[0][i - ls] = l[i];
			}
			return a;
		}
		/// <summary>
		/// This function converts a wavelet scheme to its respective low-pass and high-pass filter coefficients, i.e h and g filters.
		/// </summary>
		/// <param name="Seq">A wavelet scheme represented by a sequence of Laurent polynomials.</param>
		/// <param name="ScaleS">Scaling factor of the low-pass of the primal wavelet transform.</param>
		/// <param name="ScaleD">Scaling factor of the high-pass of the primal wavelet transform.</param>
		/// <param name="Dual">A boolean indicating whether to compute the dual or primal filter coefficients.</param>
		/// <param name="h">A set of intermediate low-pass filters generated in comuting the filter coefficients.</param>
		/// <param name="g">A set of intermediate high-pass filters generated in comuting the filter coefficients.</param>
		public static void Seq2hg(WaveletScheme Seq, double ScaleS, double ScaleD, bool Dual, ref System.Collections.Generic.List<double[]> h, ref System.Collections.Generic.List<double[]> g)
		{
			WaveletScheme l = null;
			if (Dual)
				SeqDual(ref Seq, ref ScaleS, ref ScaleD);
			// The scheme is copied before padding, but the copy still shares the step arrays that
			// SeqDual already mirrored in place when Dual is true.
			l = new WaveletScheme(Seq);

			// ensure the last pair has a zero (since we execute the loop in pairs)
			if ((Seq.Length % 2) != 0)
				l.Add(new double[] { 0 }, new double[] { 0 });
			// start values
			h = new System.Collections.Generic.List<double[]>();
			// Lifting starts from h = 1 at offset 0 and g = 1 at offset 1, the lazy wavelet
			// polyphase split.
			h.Add(new double[] { 1.0 });
			h.Add(new double[] { 0 });
			g = new System.Collections.Generic.List<double[]>() { new double[] { 1.0 }, new double[] { 1.0 }};
			for (int k = 0; k < l.Length; k += 2)
			{
				// h is lifted first and the new h feeds the lifting of g, so the order of these
				// two calls matters.
				h = Lp_Lift(h, g, l[k + 0]);
				g = Lp_Lift(g, h, l[k + 1]);
			}

			// Scaling comes after all lifting steps, matching the forward transform that scales at
			// the end.
			for (int i = 0; i < h[0].Length; i++)
				h[0][i] *= ScaleS;
			for (int i = 0; i < g[0].Length; i++)
				g[0][i] *= ScaleD;

			// take mirror sequence to get non-positive powered terms
			if (Dual)
			{
				// The dual filters are mirrored back with the same offset rule as SeqDual.
				for (int i = 0; i < h[1].Length; i++)
					h[1][i] = -(h[1][i] - h[0].Length + 1);
				Array.Reverse(h[0]);
				for (int i = 0; i < g[1].Length; i++)
					g[1][i] = -(g[1][i] - g[0].Length + 1);
				Array.Reverse(g[0]);
			}
		}
		/// <summary>
		/// This function computes the filter coefficients of both primal and dual wavelets for a given biorthogonal wavelet name. 
		/// </summary>
		/// <param name="WaveletName">Acceptable wavelet names are given in "OrthonormalWavelets_Daubechies.pdf".</param>
		/// <returns>A set of primal and dual filter coefficients of a given wavelet.</returns>
		public static System.Collections.Generic.List<double[]>[] GetWaveletFilters(string WaveletName)
		{
			Wavelet st = GetWavelet(WaveletName);
			System.Collections.Generic.List<double[]> h_prm = new System.Collections.Generic.List<double[]>();
			h_prm.Add(new double[] { 0 });
			h_prm.Add(new double[] { 0 });
			System.Collections.Generic.List<double[]> g_prm = new System.Collections.Generic.List<double[]>();
			g_prm.Add(new double[] { 0 });
			g_prm.Add(new double[] { 0 });
			System.Collections.Generic.List<double[]> h_dul = new System.Collections.Generic.List<double[]>();
			h_dul.Add(new double[] { 0 });
			h_dul.Add(new double[] { 0 });
			System.Collections.Generic.List<double[]> g_dul = new System.Collections.Generic.List<double[]>();
			g_dul.Add(new double[] { 0 });
			g_dul.Add(new double[] { 0 });
			// Both calls receive the same st.Seq; the primal call runs first because the dual call
			// mirrors the step arrays in place.
			Seq2hg(st.Seq, st.ScaleS, st.ScaleD, false, ref h_prm, ref g_prm);
			Seq2hg(st.Seq, st.ScaleS, st.ScaleD, true, ref h_dul, ref g_dul);
			return new System.Collections.Generic.List<double[]>[] { h_prm, g_prm, h_dul, g_dul };
		}
		/// <summary>
		/// This function is the main wavelet database.
		/// </summary>
		/// <param name="WaveletName">Acceptable wavelet names are given in "OrthonormalWavelets_Daubechies.pdf".</param>
		/// <returns>A wavelet is a match between a structure name and lifting scheme parameters.</returns>
		public static Wavelet GetWavelet(string WaveletName)
		{
			// "bior" names share the spline table, so "bior2.2" finds the "spline2.2" entry.
			WaveletName = WaveletName.Replace("bior", "spline");
			Wavelet wv;
			wv.Seq = new WaveletScheme();
			// These defaults apply to every case that does not set its own scale or family, which
			// is why many spline cases set only ScaleS.
			wv.ScaleS = 1 / Math.Sqrt(2);
			wv.ScaleD = 1 / Math.Sqrt(2);
			wv.Family = "Spline";
			// Names are matched without case, spaces or "2d", so "Haar 2D" and "haar" give the
			// same wavelet.
			WaveletName = WaveletName.ToLowerInvariant().Replace("2d", "").Replace(" ", "");
			switch (WaveletName)
			{
				case "haar":
				case "d1":
				case "db1":
				case "sym1":
				case "spline1.1":
				case "rspline1.1":
					// Each Add gives one lifting step as coefficients and the offset of the first
					// coefficient.
					wv.Seq.Add(1, 0);
					wv.Seq.Add(-0.5, 0);
					wv.ScaleD = -Math.Sqrt(2);
					wv.Family = "Haar";
					break;
				case "d2":
				case "db2":
				case "sym2":
					wv.Seq.Add(Math.Sqrt(3), 0);
					wv.Seq.Add(new double[] { -(Math.Sqrt(3)) / 4, (2 - Math.Sqrt(3)) / 4 }, 0);
					wv.Seq.Add(-1, 1);
					wv.ScaleS = (Math.Sqrt(3) - 1) / Math.Sqrt(2);
					wv.ScaleD = (Math.Sqrt(3) + 1) / Math.Sqrt(2);
					wv.Family = "Daubechies";
					break;
				case "d3":
				case "db3":
				case "sym3":
					wv.Seq.Add(2.425497243912336, 0);
					wv.Seq.Add(new double[] { -0.3523876576801823, 0.0793394561587384 }, 0);
					wv.Seq.Add(new double[] { 0.5614149091879961, -2.895347454364897 }, 2);
					wv.Seq.Add(-0.0197505292372931, -2);
					wv.ScaleS = 0.4318799914853075;
					wv.ScaleD = 2.315458043242135;
					wv.Family = "Daubechies";
					break;
				case "d4":
				case "db4":
					wv.Seq.Add(0.3222758879971411, -1);
					wv.Seq.Add(new double[] { 0.3001422587485443, 1.117123605160594 }, 1);
					wv.Seq.Add(new double[] { -0.1176480867984784, 0.0188083527262439 }, -1);
					wv.Seq.Add(new double[] { -0.6364282711906594, -2.13181671275522 }, 1);
					wv.Seq.Add(new double[] { 0.0247912381571950, -0.1400392377326117, 0.4690834789110281 }, 2);
					wv.ScaleS = 1.3621667200737697;
					wv.ScaleD = 0.7341245276832514;
					wv.Family = "Daubechies";
					break;
				case "d5":
				case "db5":
					wv.Seq.Add(0.2651451428113514, -1);
					wv.Seq.Add(new double[] { -0.2477292913288009, -0.9940591341382633 }, 1);
					wv.Seq.Add(new double[] { -0.2132742982207803, 0.5341246460905558 }, 1);
					wv.Seq.Add(new double[] { 0.7168557197126235, -0.2247352231444452 }, -1);
					wv.Seq.Add(new double[] { -0.0121321866213973, 0.0775533344610336 }, 3);
					wv.Seq.Add(0.0357649246294110, -3);
					wv.ScaleS = 1.3101844387211246;
					wv.ScaleD = 0.7632513182465389;
					wv.Family = "Daubechies";
					break;
				case "d6":
				case "db6":
					wv.Seq.Add(4.434468300039122, 0);
					wv.Seq.Add(new double[] { -0.2145934499409130, 0.0633131925095066 }, 0);
					wv.Seq.Add(new double[] { 4.493113175364163, -9.970015617571832 }, 2);
					wv.Seq.Add(new double[] { -0.0574139367993266, 0.0236634936395882 }, -2);
					wv.Seq.Add(new double[] { 0.6787843541162683, -2.3564970162896977 }, 4);
					wv.Seq.Add(new double[] { -0.0071835631074942, 0.0009911655293238 }, -4);
					wv.Seq.Add(-0.0941066741175849, 5);
					wv.ScaleS = 0.3203624223883869;
					wv.ScaleD = 3.1214647228121660;
					wv.Family = "Daubechies";
					break;
				case "sym4":
					wv.Seq.Add(-0.3911469419700402, 0);
					wv.Seq.Add(new double[] { 0.3392439918649451, 0.1243902829333865 }, 0);
					wv.Seq.Add(new double[] { -0.1620314520393038, 1.419514852233473 }, 1);
					wv.Seq.Add(new double[] { -0.1459830772565225, -0.4312834159749964 }, 1);
					wv.Seq.Add(1.049255198049293, -1);
					wv.ScaleS = 0.6366587855802818;
					wv.ScaleD = 1.5707000714496564;
					wv.Family = "Symlet";
					break;
				case "sym5":
					wv.Seq.Add(0.9259329171294208, 0);
					wv.Seq.Add(new double[] { -0.1319230270282341, -0.4985231842281166 }, 1);
					wv.Seq.Add(new double[] { 1.452118924420613, 0.4293261204657586 }, 0);
					wv.Seq.Add(new double[] { -0.2804023843755281, 0.0948300395515551 }, 0);
					wv.Seq.Add(new double[] { -0.7680659387165244, -1.9589167118877153 }, 1);
					wv.Seq.Add(0.1726400850543451, 0);
					wv.ScaleS = 0.4914339446751972;
					wv.ScaleD = 2.0348614718930915;
					wv.Family = "Symlet";
					break;
				case "sym6":
					wv.Seq.Add(-0.2266091476053614, 0);
					wv.Seq.Add(new double[] { 0.2155407618197651, -1.2670686037583443 }, 0);
					wv.Seq.Add(new double[] { -4.25515842260484, 0.5047757263881194 }, 2);
					wv.Seq.Add(new double[] { 0.2331599353469357, 0.0447459687134724 }, -2);
					wv.Seq.Add(new double[] { 6.6244572505007815, -18.38900085396937 }, 4);
					wv.Seq.Add(new double[] { -0.0567684937266291, 0.1443950619899142 }, -4);
					wv.Seq.Add(new double[] { -5.511934418065451 }, 5);
					wv.ScaleS = -0.598548374258121;
					wv.ScaleD = -1.670708739689526;
					wv.Family = "Symlet";
					break;
				case "coif1":
					wv.Seq.Add(-4.645751311048177, 0);
					wv.Seq.Add(new double[] { 0.2057189138840000, 0.1171567416519999 }, 0);
					wv.Seq.Add(new double[] { 0.6076252184992341, -7.468626966435207 }, 2);
					wv.Seq.Add(-0.0728756555332089, -2);
					wv.ScaleS = -0.5818609561112537;
					wv.ScaleD = -1.7186236496830642;
					wv.Family = "Coiflet";
					break;
				case "coif2":
					wv.Seq.Add(-2.5303036209828274, 0);
					wv.Seq.Add(new double[] { 0.3418203790296641, -0.2401406244344829 }, 0);
					wv.Seq.Add(new double[] { 15.268378737252995, 3.1631993897610227 }, 2);
					wv.Seq.Add(new double[] { -0.0646171619180252, 0.005717132970962 }, -2);
					wv.Seq.Add(new double[] { 13.59117256930759, -63.95104824798802 }, 4);
					wv.Seq.Add(new double[] { -0.0018667030862775, 0.0005087264425263 }, -4);
					wv.Seq.Add(-3.7930423341992774, 5);
					wv.ScaleS = 0.107667310296557;
					wv.ScaleD = 9.28787017383101;
					wv.Family = "Coiflet";
					break;
				case "bcoif1":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.2, -0.2 }, 1);
					wv.Seq.Add(new double[] { 0.35714285714285715, 0.35714285714285715 }, 0);
					wv.Seq.Add(new double[] { -0.21, -0.21 }, 1);
					wv.ScaleS = Math.Sqrt(2) * 7.0 / 10.0;
					wv.ScaleD = Math.Sqrt(2) * 5.0 / 7.0;
					wv.Family = "Nearly orthonormal Coiflet-like";
					break;
				case "lazy":
				case "spline0.0":
				case "rspline0.0":
				case "d0":
					wv.Seq.Add(0, 0);
					wv.ScaleS = 1;
					wv.ScaleD = 1;
					wv.Family = "Lazy";
					break;
				case "spline0.1":
				case "rspline0.1":
					wv.Seq.Add(1, -1);
					wv.ScaleD = 1;
					break;
				case "spline0.2":
				case "rspline0.2":
					wv.Seq.Add(new double[] { 0.5, 0.5 }, 0);
					wv.ScaleD = 1;
					break;
				case "spline0.3":
				case "rspline0.3":
					wv.Seq.Add(new double[] { -0.125, 0.75, 0.375 }, 1);
					wv.ScaleD = 1;
					break;
				case "spline0.4":
				case "rspline0.4":
					wv.Seq.Add(new double[] { -0.0625, 0.5625, 0.5625, -0.0625 }, 1);
					wv.ScaleD = 1;
					break;
				case "spline0.5":
				case "rspline0.5":
					wv.Seq.Add(new double[] { 0.0234375, -0.15625, 0.703125, 0.46875, -0.0390625 }, 2);
					wv.ScaleD = 1;
					break;
				case "spline0.6":
				case "rspline0.6":
					wv.Seq.Add(new double[] { 0.01171875, -0.09765625, 0.5859375, 0.5859375, -0.09765625, 0.01171875 }, 2);
					wv.ScaleD = 1;
					break;
				case "spline0.7":
				case "rspline0.7":
					wv.Seq.Add(new double[] { -0.0048828125, 0.041015625, -0.1708984375, 0.68359375, 0.5126953125, -0.068359375, 0.0068359375 }, 3);
					wv.ScaleD = 1;
					break;
				case "spline0.8":
				case "rspline0.8":
					wv.Seq.Add(new double[] { -0.00244140625, 0.02392578125, -0.11962890625, 0.59814453125, 0.59814453125, -0.11962890625, 0.02392578125, -0.00244140625 }, 3);
					wv.ScaleD = 1;
					break;
				case "spline1.0":
				case "rspline1.0":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(-1, 0);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					break;
				case "spline1.3":
				case "rspline1.3":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(-1, 0);
					wv.Seq.Add(new double[] { -0.0625, 0.5, 0.0625 }, 1);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					break;
				case "spline1.5":
				case "rspline1.5":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(-1, 0);
					wv.Seq.Add(new double[] { 0.01171875, -0.0859375, 0.5, 0.0859375, -0.01171875 }, 2);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					break;
				case "spline1.7":
				case "rspline1.7":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(-1, 0);
					wv.Seq.Add(new double[] { -0.00244140625, 0.021484375, -0.09814453125, 0.5, 0.09814453125, -0.021484375, 0.00244140625 }, 3);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					break;
				case "spline2.0":
				case "rspline2.0":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = 1;
					break;
				case "spline2.1":
				case "rspline2.1":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.Seq.Add(new double[] { 0.5 }, 0);
					wv.ScaleS = Math.Sqrt(2);
					break;
				case "spline2.2":
				case "rspline2.2":
				case "cdf5/3":
				case "legall5/3":
				case "s+p(2,2)":
				case "lc5/3":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.Seq.Add(new double[] { 0.25, 0.25 }, 0);
					wv.ScaleS = Math.Sqrt(2);
					break;
				case "spline2.4":
				case "rspline2.4":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.Seq.Add(new double[] { -0.046875, 0.296875, 0.296875, -0.046875 }, 1);
					wv.ScaleS = Math.Sqrt(2);
					break;
				case "spline2.6":
				case "rspline2.6":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.Seq.Add(new double[] { 0.009765625, -0.076171875, 0.31640625, 0.31640625, -0.076171875, 0.009765625 }, 2);
					wv.ScaleS = Math.Sqrt(2);
					break;
				case "spline2.8":
				case "rspline2.8":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.Seq.Add(new double[] { -0.00213623046875, 0.02044677734375, -0.09539794921875, 0.32708740234375, 0.32708740234375, -0.09539794921875, 0.02044677734375, -0.00213623046875 }, 3);
					wv.ScaleS = Math.Sqrt(2);
					break;
				case "spline3.0":
				case "rspline3.0":
					wv.Seq.Add(-1.0 / 3, -1);
					wv.Seq.Add(new double[] { -0.375, -1.125 }, 1);
					wv.ScaleS = 3 / Math.Sqrt(2);
					wv.ScaleD = 2 / 3.0;
					break;
				case "spline3.1":
				case "rspline3.1":
					wv.Seq.Add(-1.0 / 3, -1);
					wv.Seq.Add(new double[] { -0.375, -1.125 }, 1);
					wv.Seq.Add(new double[] { 0.4444444444444444 }, 0);
					wv.ScaleS = 3 / Math.Sqrt(2);
					// ScaleD is the reciprocal of ScaleS, so the two scales multiply to one.
					wv.ScaleD = Math.Sqrt(2) / 3;
					break;
				case "spline3.3":
				case "rspline3.3":
					wv.Seq.Add(-1.0 / 3, -1);
					wv.Seq.Add(new double[] { -0.375, -1.125 }, 1);
					wv.Seq.Add(new double[] { -0.08333333333333333, 0.4444444444444444, 0.08333333333333333 }, 1);
					wv.ScaleS = 3 / Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 3;
					break;
				case "spline3.5":
				case "rspline3.5":
					wv.Seq.Add(-1.0 / 3, -1);
					wv.Seq.Add(new double[] { -0.375, -1.125 }, 1);
					wv.Seq.Add(new double[] { 0.017361111111111112, -0.11805555555555555, 0.4444444444444444, 0.11805555555555555, -0.017361111111111112 }, 2);
					wv.ScaleS = 3 / Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 3;
					break;
				case "spline3.7":
				case "rspline3.7":
					wv.Seq.Add(-1.0 / 3, -1);
					wv.Seq.Add(new double[] { -0.375, -1.125 }, 1);
					wv.Seq.Add(new double[] { -0.0037977430555555555, 0.032552083333333336, -0.13704427083333334, 0.4444444444444444, 0.13704427083333334, -0.032552083333333336, 0.0037977430555555555 }, 3);
					wv.ScaleS = 3 / Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 3;
					break;
				case "spline4.0":
				case "rspline4.0":
					wv.Seq.Add(new double[] { -0.25, -0.25 }, 0);
					wv.Seq.Add(new double[] { -1, -1 }, 1);
					wv.ScaleS = 4 / Math.Sqrt(2);
					wv.ScaleD = 1 / Math.Sqrt(2);
					break;
				case "spline4.1":
				case "rspline4.1":
					wv.Seq.Add(new double[] { -0.25, -0.25 }, 0);
					wv.Seq.Add(new double[] { -1, -1 }, 1);
					wv.Seq.Add(new double[] { 0.375 }, 0);
					wv.ScaleS = 4 / Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 4;
					break;
				case "spline4.2":
				case "rspline4.2":
					wv.Seq.Add(new double[] { -0.25, -0.25 }, 0);
					wv.Seq.Add(new double[] { -1, -1 }, 1);
					wv.Seq.Add(new double[] { 0.1875, 0.1875 }, 0);
					wv.ScaleS = 4 / Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 4;
					break;
				case "spline4.4":
				case "rspline4.4":
					wv.Seq.Add(new double[] { -0.25, -0.25 }, 0);
					wv.Seq.Add(new double[] { -1, -1 }, 1);
					wv.Seq.Add(new double[] { -0.0390625, 0.2265625, 0.2265625, -0.0390625 }, 1);
					wv.ScaleS = 4 / Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 4;
					break;
				case "spline4.6":
				case "rspline4.6":
					wv.Seq.Add(new double[] { -0.25, -0.25 }, 0);
					wv.Seq.Add(new double[] { -1, -1 }, 1);
					wv.Seq.Add(new double[] { 0.008544921875, -0.064697265625, 0.24365234375, 0.24365234375, -0.064697265625, 0.008544921875 }, 2);
					wv.ScaleS = 4 / Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 4;
					break;
				case "spline4.8":
				case "rspline4.8":
					wv.Seq.Add(new double[] { -0.25, -0.25 }, 0);
					wv.Seq.Add(new double[] { -1, -1 }, 1);
					wv.Seq.Add(new double[] { -0.001922607421875, 0.018157958984375, -0.082000732421875, 0.253265380859375, 0.253265380859375, -0.082000732421875, 0.018157958984375, -0.001922607421875 }, 3);
					wv.ScaleS = 4 / Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 4;
					break;
				case "spline5.0":
				case "rspline5.0":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.2 }, 0);
					wv.Seq.Add(new double[] { -0.20833333333333334, -0.625 }, 0);
					wv.Seq.Add(new double[] { -0.9, -1.5 }, 1);
					wv.ScaleS = 3 * Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 6;
					break;
				case "spline5.1":
				case "rspline5.1":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.2 }, 0);
					wv.Seq.Add(new double[] { -0.20833333333333334, -0.625 }, 0);
					wv.Seq.Add(new double[] { -0.9, -1.5 }, 1);
					wv.Seq.Add(0.3333333333333333, 0);
					wv.ScaleS = 3 * Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 6;
					break;
				case "spline5.3":
				case "rspline5.3":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.2 }, 0);
					wv.Seq.Add(new double[] { -0.20833333333333334, -0.625 }, 0);
					wv.Seq.Add(new double[] { -0.9, -1.5 }, 1);
					wv.Seq.Add(new double[] { -0.06944444444444445, 0.3333333333333333, 0.06944444444444445 }, 1);
					wv.ScaleS = 3 * Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 6;
					break;
				case "spline5.5":
				case "rspline5.5":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.2 }, 0);
					wv.Seq.Add(new double[] { -0.20833333333333334, -0.625 }, 0);
					wv.Seq.Add(new double[] { -0.9, -1.5 }, 1);
					wv.Seq.Add(new double[] { 0.015190972222222222, -0.0998263888888889, 0.3333333333333333, 0.0998263888888889, -0.015190972222222222 }, 2);
					wv.ScaleS = 3 * Math.Sqrt(2);
					wv.ScaleD = Math.Sqrt(2) / 6;
					break;
				case "cdf9/7":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -1.5861343420693648, -1.5861343420693648 }, 1);
					wv.Seq.Add(new double[] { -0.0529801185718856, -0.0529801185718856 }, 0);
					wv.Seq.Add(new double[] { 0.8829110755411875, 0.8829110755411875 }, 1);
					wv.Seq.Add(new double[] { 0.4435068520511142, 0.4435068520511142 }, 0);
					wv.ScaleS = 1.1496043988602418;
					// ScaleD is set as the reciprocal of ScaleS so the two bands keep a unit
					// product.
					wv.ScaleD = 1 / wv.ScaleS;
					wv.Family = "Cohen-Daubechies-Feauveau";
					break;
				case "v9/3":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.Seq.Add(new double[] { 0.0125, 0.2375, 0.2375, 0.0125 }, 1);
					wv.ScaleS = Math.Sqrt(2);
					wv.Family = "HSV design";
					break;
				case "s+p(4,2)":
				case "lc9/7-m":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { 0.0625, -0.5625, -0.5625, 0.0625 }, 2);
					wv.Seq.Add(new double[] { 0.25, 0.25 }, 0);
					wv.ScaleS = Math.Sqrt(2);
					wv.Family = "S+P";
					break;
				case "s+p(6,2)":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.01171875, 0.09765625, -0.5859375, -0.5859375, 0.09765625, -0.01171875 }, 3);
					wv.Seq.Add(new double[] { 0.25, 0.25 }, 0);
					wv.ScaleS = Math.Sqrt(2);
					wv.Family = "S+P";
					break;
				case "s+p(4,4)":
				case "lc13/7-t":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { 0.0625, -0.5625, -0.5625, 0.0625 }, 2);
					wv.Seq.Add(new double[] { -0.03125, 0.28125, 0.28125, -0.03125 }, 1);
					wv.ScaleS = Math.Sqrt(2);
					wv.Family = "S+P";
					break;
				case "s+p(2+2,2)":
				case "lc5/11-c":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.Seq.Add(new double[] { 0.25, 0.25 }, 0);
					wv.Seq.Add(new double[] { 0.0625, -0.0625, -0.0625, 0.0625 }, 2);
					wv.ScaleS = Math.Sqrt(2);
					wv.Family = "S+P";
					break;
				case "tt":
					wv.Seq.Add(1, 0);
					wv.Seq.Add(new double[] { 0.01171875, -0.0859375, -0.5, 0.0859375, -0.01171875 }, 2);
					wv.ScaleD = Math.Sqrt(2);
					wv.Family = "Le Gall-Tabatabai polynomial";
					break;
				case "lc2/6":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -1 }, 0);
					wv.Seq.Add(new double[] { 0.5 }, 0);
					wv.Seq.Add(new double[] { -0.25, 0, 0.25 }, 1);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					wv.Family = "Reverse spline";
					break;
				case "lc2/10":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -1 }, 0);
					wv.Seq.Add(new double[] { 0.5 }, 0);
					wv.Seq.Add(new double[] { 0.046875, -0.34375, 0, 0.34375, -0.046875 }, 2);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					wv.Family = "Reverse spline";
					break;
				case "lc5/11-a":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -0.5, -0.5 }, 1);
					wv.Seq.Add(new double[] { 0.25, 0.25 }, 0);
					wv.Seq.Add(new double[] { 0.03125, -0.03125, -0.03125, 0.03125 }, 2);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					wv.Family = "Low complexity";
					break;
				case "lc6/14":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { -1 }, 0);
					wv.Seq.Add(new double[] { -0.0625, 0.5, 0.0625 }, 1);
					wv.Seq.Add(new double[] { 0.0625, -0.375, 0, 0.375, -0.0625 }, 2);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					wv.Family = "Low complexity";
					break;
				case "lc13/7-c":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { 0.0625, -0.5625, -0.5625, 0.0625 }, 2);
					wv.Seq.Add(new double[] { -0.0625, 0.3125, 0.3125, -0.0625 }, 1);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					wv.Family = "Low complexity";
					break;
				case "e-spline":
					wv.Seq.Add(0, 0);
					wv.Seq.Add(new double[] { 0.0625, -0.5625, -0.5625, 0.0625 }, 2);
					wv.Seq.Add(new double[] { -0.0625, 0.3125, 0.3125, -0.0625 }, 1);
					wv.ScaleS = Math.Sqrt(2);
					wv.ScaleD = -1 / Math.Sqrt(2);
					wv.Family = "Low complexity";
					break;
				default:
					// Names outside the table throw, so callers never get a default wavelet.
					throw new WaveletTransformException("Unknown wavelet [" + WaveletName + "]");
			}
			return wv;
		}

		/// <summary>
		/// This function computes the cascade algorithm of wavelet and scaling functions at a very fine level.
		/// </summary>
		/// <param name="h">setial number for the low-pass filter</param>
		/// <param name="g">setial number for the high-pass filter</param>
		/// <param name="dx">fine level step-size</param>
		/// <param name="phi">vec[x1] of low pass filter</param>
		/// <param name="x1">The dyadic rational x1</param>
		protected static void Cascade(System.Collections.Generic.List<double[]> h, System.Collections.Generic.List<double[]> g, double[] dx, out double[] x1, out double[] phi)
		{
			double[] x2, psi;
			Cascade(h, g, dx, out x1, out phi, out x2, out psi);
		}

		/// <summary>
		/// This function computes the fast wavelet transformation scheme including norm-1 normalization and low-pass and high-pass filter coefficients for the csdt wavelet transform.
		/// </summary>
		/// <param name="WaveletName">Acceptable wavelet names are given in "OrthonormalWavelets_Daubechies.pdf".</param>
		/// <param name="Seq">A wavelet scheme represented by a sequence of Laurent polynomials.</param>
		/// <param name="ScaleS">Scaling factor of the low-pass of the primal wavelet transform.</param>
		/// <param name="ScaleD">Scaling factor of the high-pass of the primal wavelet transform.</param>
		/// <param name="Level">Acceptable Levels are "filters", "phi", "psi", "phi2", "psi2", "phi1", "psi1". where "phi" and "psi" denote the primal scaling function and wavelet function of the fast lifting transform, respectively; "phi2" and "psi2" denote dual scaling function and wavelet function; and "phi1" and "psi1" brings back the same value ("filters", "phi", and "psi") respectively.</param>
		/// <param name="X">X contains values the normalized scaling and wavelet function of the csdt transform from the fast lifting scheme on `fine' and `ungridded' [0,1].</param>
		public static System.Collections.Generic.List<double[]> WaveletInformation(string WaveletName, WaveletScheme Seq, double ScaleS, double ScaleD, string Level, double[] X)
		{
			// Ungridded is set from the name but not used in what follows.
			bool Ungridded = WaveletName.ToLowerInvariant().Contains("2d");
			Wavelet st = GetWavelet(WaveletName);
			// A structure of the primal and dual scaling and filter coefficients
			System.Collections.Generic.List<double[]> h_prm = new System.Collections.Generic.List<double[]>();
			h_prm.Add(new double[] { 0 });
			h_prm.Add(new double[] { 0 });
			System.Collections.Generic.List<double[]> g_prm = new System.Collections.Generic.List<double[]>();
			g_prm.Add(new double[] { 0 });
			g_prm.Add(new double[] { 0 });
			System.Collections.Generic.List<double[]> h_dul = new System.Collections.Generic.List<double[]>();
			h_dul.Add(new double[] { 0 });
			h_dul.Add(new double[] { 0 });
			System.Collections.Generic.List<double[]> g_dul = new System.Collections.Generic.List<double[]>();
			g_dul.Add(new double[] { 0 });
			g_dul.Add(new double[] { 0 });
			Seq2hg(Seq, ScaleS, ScaleD, false, ref h_prm, ref g_prm);
			Seq2hg(CopyScheme(Seq), ScaleS, ScaleD, true, ref h_dul, ref g_dul);
			// Adjust the X parameter
			X = (double[])X.Clone();
			for (int i = 0; i < X.Length; i++)
				X[i] = Math.Pow(2, -X[i]);
			// "filters" returns eight arrays: the coefficients then the offset of primal h, primal
			// g, dual h and dual g, in that order.
			if (Level.ToLowerInvariant().CompareTo("filters") == 0)
				return new System.Collections.Generic.List<double[]>() { h_prm[0], h_prm[1], g_prm[0], g_prm[1], h_dul[0], h_dul[1], g_dul[0], g_dul[1] };
			else
			{
				double[] x1,phi,x2,psi;
				switch (Level.ToLowerInvariant())
				{
				case "phi1":
				case "phi":
					Cascade(h_prm, g_prm, X, out x1, out phi);
					return new System.Collections.Generic.List<double[]>() { x1, phi };

				case "psi1":
				case "psi":
					Cascade(h_prm, g_prm, X, out x1, out phi, out x2, out psi);
					return new System.Collections.Generic.List<double[]>() { x2, psi };
					
				case "phi2":
					Cascade(h_dul, g_dul, X, out x1, out phi);
					return new System.Collections.Generic.List<double[]>() { x1, phi };
					
				case "psi2":
					Cascade(h_dul, g_dul, X, out x1, out phi, out x2, out psi);
					return new System.Collections.Generic.List<double[]>() { x2, psi };

				// An empty Level prints the filter lengths to the console and returns the primal
				// scaling and wavelet functions together.
				case "":
					System.Console.WriteLine("\nwavelet \"{0}\" ", WaveletName);
					System.Console.WriteLine("Filter lengths: {0}/{1}-tap\n", h_prm[0].Length, g_prm[0].Length);
					Cascade(h_prm, g_prm, X, out x1, out phi, out x2, out psi);
					return new System.Collections.Generic.List<double[]>() { x1, phi, x2, psi };

				default:
					throw new System.Exception("Invalid parameter");
				}
			}
		}

		/// <summary>
		/// Returns a copy of a wavelet scheme whose coefficient and offset arrays are not shared with the source.
		/// </summary>
		private static WaveletScheme CopyScheme(WaveletScheme s)
		{
			WaveletScheme c = new WaveletScheme();
			for (int i = 0; i < s.Length; i++)
				c.Add((double[])s[i, 0].Clone(), (double[])s[i, 1].Clone());
			return c;
		}

		/// <summary>
		/// This function performs Finite Impulse response (FIR), i.e. all-zero, filter transformation of a single channel signal. It is a convolution with reduction based on the input arguments Z and B, and the length of the data array X.
		/// </summary>
		/// <param name="B">Filter coefficients array.</param>
		/// <param name="Z">Indicator of the reduction of the convolution.</param>
		/// <param name="X">Input/Output single column data array.</param>
		/// <param name="Ext">Boundary Handling.</param>
		protected static Matrix Xfir(double[] B, int Z, Matrix X,BoundaryHandling Ext)
		{
			System.Collections.Generic.List<double> B_tmp = new System.Collections.Generic.List<double>();
			// A single coefficient at offset zero needs no filtering: zero gives a zero matrix,
			// one gives a copy and any other value a scaled copy.
			if (B.Length == 1 && Z == 0)
			{
				if (B[0] == 0) return new Matrix(X.Rows,X.Columns);
				if (B[0] != 1) return X * B[0];
				return new Matrix(X);
			}
			Matrix result= new Matrix( X.Rows,X.Columns);
			// B1 and B2 are the number of samples to extend before and after the data, taken from
			// the filter length and the offset Z, never negative.
			int B1 = Math.Max(B.Length - 1 - Z, 0), B2 = Math.Max(Z, 0);
			if (Ext == BoundaryHandling.asym) {
				// Forward direction
				B_tmp.Clear();
				// loop1 repeats the first row B1 times and the last row B2 times around the
				// one-based row indices.
				for (int c = 0; c < B1; c++)
					B_tmp.Add(1);
				for (int c = 1; c <= X.Rows; c++)
					B_tmp.Add(c);
				for (int c = 0; c < B2; c++)
					B_tmp.Add(X.Rows);
				double[] loop1 = B_tmp.ToArray();
				// Backward direction
				double[] loop2;
				// When the padding is shorter than the signal, loop2 mirrors rows about the ends,
				// so for 4 rows and B1 = 2 it starts 3,2.
				if (B1 < X.Rows && B2 < X.Rows) {
					B_tmp.Clear();
					for (int c = B1 + 1; c >= 2; c--)
						B_tmp.Add(c);
					for (int c = 1; c <= X.Rows; c++)
						B_tmp.Add(c);
					for (int c = X.Rows - 1; c >= (X.Rows - B2); c--)
						B_tmp.Add(c);
					loop2 = B_tmp.ToArray();
				} else {
					B_tmp.Clear();
					for (int c= 1; c <= X.Rows; c++)
						B_tmp.Add(c);
					for (int c = X.Rows - 1; c >= 2; c--)
						B_tmp.Add(c);
					loop2 = B_tmp.ToArray();
					// Longer padding wraps the mirror sequence with period 2N-2, with 1 used for a
					// single row so the period is never zero.
					int period = 2 * X.Rows - 2 + (X.Rows == 1 ? 1 : 0);
					System.Collections.Generic.List<int> newInds = new System.Collections.Generic.List<int>();
					int r;
					// These indices take the last B1 positions of the wrapped mirror sequence,
					// keeping it aligned with loop1.
					for (int c = B1 * (period - 1); c <= (B1 * period - 1); c++) {
						Math.DivRem(c, period, out r);
						newInds.Add(r + 1);
					}
					for (int c = 1; c <= X.Rows; c++)
						newInds.Add(c);
					for (int c = X.Rows; c <= (X.Rows + B2 - 1); c++) {
						Math.DivRem(c, period, out r);
						newInds.Add(r + 1);
					}
					B_tmp.Clear();
					for (int c = 0; c < newInds.Count; c++)
						B_tmp.Add(loop2[newInds[c] - 1]);
					loop2 = B_tmp.ToArray();
				}
				// perform the circularization
				Matrix xTmp = new Matrix(loop1.Length,X.Columns);
				// 2*end - mirror is the antisymmetric extension, keeping the signal's slope across
				// the boundary.
				for (int i = 0; i < loop1.Length; i++)
					xTmp.SetRow(i, 2 * X.GetRow((int)loop1[i] - 1) - X.GetRow((int)loop2[i] - 1));
				//now perform the fir transformation
				for (int i = 0; i < X.Columns; i++){
					MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter fir = new MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter(B);
					xTmp.SetColumn(i ,(Vector)fir.ProcessSamples((double[])xTmp.GetColumn(i)));
				}
				//now extraxt the wanted range
				for (int i = Z + B1 + 1; i <= (Z + B1 + X.Rows); i++) {
					result.SetRow(i - (Z + B1 + 1), xTmp.GetRow(i - 1));
				}
			} else {
				//Do the fir transformation on each column, with zeros outside the signal, and
				//extract the wanted range as in asym
				Matrix xZero = new Matrix(B1 + X.Rows + B2,X.Columns);
				for (int i = 0; i < X.Rows; i++)
					xZero.SetRow(B1 + i, X.GetRow(i));
				for (int i = 0; i < X.Columns; i++) {
					MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter fir = new MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter(B);
					xZero.SetColumn(i, (Vector)fir.ProcessSamples((double[])xZero.GetColumn(i)));
				}
				for (int i = 0; i < X.Rows; i++)
					result.SetRow(i, xZero.GetRow(Z + B1 + i));
			}
			return result;
		}

		/// <summary>
		/// One-dimensional wavelet transform, i.e the wvd and iwvd transform using the lifting scheme.
		/// </summary>
		/// <param name="WaveletName">Acceptable wavelet names are given in "OrthonormalWavelets_Daubechies.pdf".</param>
		/// <param name="Level">The levels `L' must be a non-zero integer, and 2^L also divides 2^L*"Height". The absolute value of `L' is the level of the transform. For positive values of `L' the one-dimensional wvd is used and negative values of `L' use the iwvd.</param>
		/// <param name="X">Input data which could be a signal, an image,  a block, or a frame in 2D or 3D forms.</param>
		/// <param name="Ext">Acceptable boundary handling are 'sym', 'asym', 'zpd', 'per', and 'sp0'.</param>
		/// <param name="Dim">Wavelet transformation along the scan dimension of the chosen multi-dimensional input 'X'.</param>
		public static double[] Wavelet1D(string WaveletName, int Level, double[] X, BoundaryHandling Ext, int Dim)
		{
			Wavelet st = GetWavelet(WaveletName);
			int XLength = st.Seq.Length;
			int isOdd;
			// isOdd is 1 when the number of steps is even, which leaves one step after the paired
			// loop below.
			if ((XLength % 2) != 0) isOdd = 0; else isOdd = 1;
			int NL=X.Length;
			// determine level of 1D DWT
			if (Level == 0) throw new Exception("Level must be non-zero for transform.");
			// Each level halves the length, so the length must be a multiple of 2^Level; 12 with
			// Level 2 passes, 12 with Level 3 fails.
			if ((NL % Math.Pow(2, Level)) != 0) throw new Exception("Signal length " + NL + " must be divisible by 2^" + Level + "=" + Math.Pow(2, Level) + " rem=" + (NL % Math.Pow(2, Level)) + ".");
			if (NL < Math.Pow(2, Level)) throw new Exception("Signal length too small for transform level.");
			//Apply Forward/Inverse DWT
			if (Level >= 0) {
				for (int i = 0; i < Level; i++) {
					//sequence splitting
					double[] odd = new double[NL / 2];
					double[] even = new double[NL / 2];
					st.Seq.PrintAsString(Console.Out);
					// Odd-indexed samples go to odd and even-indexed ones are built next; the
					// first step adds the filtered odd part to the even samples.
					for(int j = 1;j <NL;j+=2)
						odd [j / 2] = X [j];
					//updating
					double[] loop2 = (double[])Xfir (st.Seq[0,0], (int)st.Seq[0,1,0], (Matrix)odd, Ext);
					for (int j = 1; j < NL; j += 2)
						even [j / 2] = X [j - 1] + loop2 [(int)Math.Floor (j / 2.0)];
					// Steps are taken in pairs: first odds are lifted from evens, then evens from
					// the new odds.
					for (int j = 3; j <= XLength; j += 2) {
						// update odds
						loop2 = (double[])Xfir (st.Seq[j-2,0], (int)st.Seq[j-2,1,0], (Matrix)even, Ext);
						for (int k = 0; k < odd.Length; k++)
							odd [k] += loop2 [k];
						// update evens
						loop2 = (double[])Xfir (st.Seq[j-1,0], (int)st.Seq[j-1,1,0], (Matrix)odd, Ext);
						for (int k = 0; k < even.Length; k++)
							even [k] += loop2 [k];
					}
					//normalize
					if (isOdd == 1) {
						loop2 = (double[])Xfir (st.Seq[XLength-1,0], (int)st.Seq[XLength-1,1,0], (Matrix)even, Ext);
						for (int k = 0; k < even.Length; k++)
							odd [k] += loop2 [k];
					}
					// The results are written back in place as the scaled low band followed by the
					// scaled high band, and the next level works on the low half only.
					for (int j = 0; j < even.Length; j++)
						X [j] = even [j] * st.ScaleS;
					for (int j = 0; j < odd.Length; j++)
						X [even.Length + j] = odd [j] * st.ScaleD;
					NL = (int)(0.5*NL);
				}
			} else {
				// For a negative Level this gives NL / 2^|Level|, the coarsest low band to start
				// rebuilding from.
				NL = (int)(NL * Math.Pow(2, Level));
				for (int i = 1; i <= -Level; i++) {
					int NLQ = 2 * NL;
					//reverse of defining X and data ranges
					double[] high = new double[NL];
					double[] low = new double[NL];
					for(int j=0;j < NL;j++)
						low [j] = X [j] / st.ScaleS;
					for(int j= NL; j < NLQ;j++)
						high[j-NL] = X [j] / st.ScaleD;
					if (isOdd == 1) {
						double[] loop2 = (double[])Xfir (st.Seq[XLength-1,0],(int)st.Seq[XLength-1,1,0], (Matrix)low, Ext);
						for (int j = 0; j < high.Length; j++) {
							high [j] -= loop2 [j];
						}
					}
					// Steps are undone in reverse order with the signs flipped, so each
					// subtraction cancels one forward lift.
					for (int j = XLength - isOdd; j >= 2; j -= 2) {
						//reverse of updating even and odd
						double[] loop2 = (double[])Xfir (st.Seq[j-1,0],(int)st.Seq[j-1,1,0], (Matrix)high, Ext);
						for (int k = 0; k < low.Length; k++)
							low [k] -= loop2 [k];
						loop2 = (double[])Xfir (st.Seq[j-2,0],(int)st.Seq[j-2,1,0], (Matrix)low, Ext);
						for (int k = 0; k < high.Length; k++)
							high [k] -= loop2 [k];
					}
					//reverse of sequence splitting
					for (int j = 0; j <= NLQ; j+=2) {
						double[] loop2 = (double[])Xfir (st.Seq[0,0],(int)st.Seq[0,1,0], (Matrix)high, Ext);
						for (int k = 0; k < NL; k++) {
							X [2 * k] = low [k]- loop2[k];
							X [2 * k + 1] = high [k];
						}
					}
					NL = NLQ;
				}
			}
			return X;
		}
		/// <summary>
		/// Two-dimensional wavelet transform, i.e the wvd and iwvd transform using the lifting scheme.
		/// </summary>
		/// <param name="WaveletName">Acceptable wavelet names are given in "OrthonormalWavelets_Daubechies.pdf".</param>
		/// <param name="Level">The levels `L' must be a non-zero integer, and 2^L also divides 2^L*"Height". The absolute value of `L' is the level of the transform. For positive values of `L' the one-dimensional wvd is used and negative values of `L' use the iwvd.</param>
		/// <param name="X">Input data which could be a signal, an image,  a block, or a frame in 2D or 3D forms.</param>
		/// <param name="Ext">Acceptable boundary handling are 'sym', 'asym', 'zpd', 'per', and 'sp0'.</param>
		/// <param name="Dim">Wavelet transformation along the scan dimension of the chosen multi-dimensional input 'X'.</param>
		public static Matrix Wavelet2D(string WaveletName, int Level, Matrix X, BoundaryHandling Ext, int Dim)
		{
			// Extract parameters
			Wavelet st = GetWavelet(WaveletName);
			int XLength = st.Seq.Length;
			int isOdd;
			if ((XLength % 2) != 0) isOdd = 0; else isOdd = 1;

			int[] N = new int[] { X.Rows, X.Columns};
			Console.WriteLine("N=[" + N[0] + "," + N[1] + "]" );
			int[] NQ = new int[2];

			// determine level of 1D DWT
			if (Level == 0) throw new Exception("Level must be non-zero for transform.");
			if ((N[0] % Math.Pow(2, Level)) != 0) throw new Exception("Signal length " + N[0] + "xM must be divisible by 2^" + Level + "=" + Math.Pow(2, Level) + " rem=" + (N[0] % Math.Pow(2, Level)) + ".");
			if ((N[1] % Math.Pow(2, Level)) != 0) throw new Exception("Signal length Nx" + N[1] + " must be divisible by 2^" + Level + "=" + Math.Pow(2, Level) + " rem=" + (N[1] % Math.Pow(2, Level)) + ".");
			if (N[0] < Math.Pow(2, Level)) throw new Exception("Signal length " + N[0] + "xM too small for transform level.");
			if (N[1] < Math.Pow(2, Level)) throw new Exception("Signal length Nx" + N[1] + " too small for transform level.");
			//Apply Forward/Inverse DWT
			if (Level >= 0) {
				st.Seq.PrintAsString(Console.Out);
				for (int h = 0; h < Level; h++) {
					// x form
					double[,] odd = new double[N[0] / 2, N[1]];
					double[,] even = new double[N[0] / 2, N[1]];
					for (int i = 0; i < N[0] / 2; i++)
						for (int j = 0; j < N[1]; j++)
							odd[i, j] = X[2 * i + 1, j];
					double[,] loop3 = (double[,])Xfir (st.Seq[0,0], (int)st.Seq[0,1,0], (Matrix)odd, Ext);
					for (int i = 0; i < N[0] / 2; i++)
						for (int j = 0; j < N[1]; j++)
							even [i,j] = X [2 * i, j] + loop3 [i,j];
					for (int k = 3; k <= XLength; k += 2) {
						// update odds
						loop3 = (double[,])Xfir (st.Seq[k-2,0], (int)st.Seq[k-2,1,0], (Matrix)even, Ext);
						Console.Write ("Xfiltered=");
						((Matrix)loop3).PrintAsString (Console.Out);
						for(int i = 0;i < N[0] / 2;i++)
							for (int j = 0; j < N[1]; j++)
								odd [i,j] += loop3 [i,j];
						// update evens
						loop3 = (double[,])Xfir (st.Seq[k-1,0], (int)st.Seq[k-1,1,0], (Matrix)odd, Ext);
						for(int i = 0;i < N[0] / 2;i++)
							for (int j = 0; j < N[1]; j++)
								even [i,j] += loop3 [i,j];
					}
					if (isOdd == 1) {
						//normalize
						loop3 = (double[,])Xfir (st.Seq[XLength-1,0], (int)st.Seq[XLength-1,1,0], (Matrix)even, Ext);
						for(int i = 0;i < N[0] / 2;i++)
							for (int j = 0; j < N[1]; j++)
								odd [i,j] += loop3 [i,j];
					}
					for (int i = 0; i < N[0] / 2; i++)
						for (int j = 0; j < N[1];j ++) {
							X [i, j] = even [i,j] * st.ScaleS;
							X [N [0] / 2 + i, j] = odd [i,j] * st.ScaleD;
						}
					//y form
					odd = new double[N[1] / 2, N[0]];
					even = new double[N[1] / 2, N[0]];
					for (int i = 0; i < N[1] / 2; i++)
						for(int j = 0;j < N[0];j++){
						odd [i,j] = X [j, 2 * i + 1];
						even [i,j] = X [j, 2 * i];
					}
					loop3 = (double[,])Xfir (st.Seq[0,0], (int)st.Seq[0,1,0], (Matrix)odd, Ext);
					for (int i = 0; i < N[1] / 2; i++)
						for (int j = 0; j < N[0]; j++)
							even [i,j] += loop3 [i,j];
					for (int k = 3; k <= XLength; k += 2) {
						//update odds
						loop3 = (double[,])Xfir (st.Seq[k-2,0], (int)st.Seq[k-2,1,0], (Matrix)even, Ext);
						for(int i = 0;i < N[1] / 2;i++)
							for (int j = 0; j < N[0]; j++)
								odd [i,j] += loop3 [i,j];
						//update evens
						loop3 = (double[,])Xfir (st.Seq[k-1,0], (int)st.Seq[k-1,1,0], (Matrix)odd, Ext);
						for(int i = 0;i < N[1] / 2;i++)
							for (int j = 0; j < N[0]; j++)
								even [i,j] += loop3 [i,j];
					}
					if (isOdd == 1) {
						loop3 = (double[,])Xfir (st.Seq[XLength-1,0], (int)st.Seq[XLength-1,1,0], (Matrix)even, Ext);
						for(int i = 0;i < N[1] / 2;i++)
							for (int j = 0; j < N[0]; j++)
								odd [i,j] += loop3 [i,j];
					}
					// Low columns go to the left half and high columns to the right, giving the
					// four subbands of one level.
					for (int i = 0; i < N[0]; i++)
						for (int j = 0; j < N[1] / 2; j++) {
							X [i, j] = even [j,i] * st.ScaleS;
							X [i, N [1] / 2 + j] = odd [j,i] * st.ScaleD;
						}
					// Only the top-left low band is transformed at the next level.
					N[0] /= 2;
					N[1] /= 2;
				}
			} else {
				//inverse:
				N[0] = (int)(Math.Pow(2, Level) *N [0]);
				N[1] = (int)(Math.Pow(2, Level) *N [1]);
				for(int i = 1;i <= -Level;i++) {
					Console.WriteLine("Level="+i+" N=["+N[0]+","+N[1]+"]");
					NQ [0] = 2 * N [0];
					NQ [1] = 2 * N [1];
					double[,] loop3;
					//reverse of defining even, odd
					double[,] even = new double[N[1],NQ[0]];
					double[,] odd = new double[N[1],NQ[0]];
					for(int j = 0;j < N[1];j++)
						for (int k = 0; k < NQ [0]; k++) {
							odd [j, k] = X [k, j] / st.ScaleS;
							even [j, k] = X [k, N[1] + j] / st.ScaleD;
						}
					if (isOdd == 1) {
						//normalize
						loop3 = (double[,])Xfir (st.Seq[XLength-1,0], (int)st.Seq[XLength-1,1,0], (Matrix)odd, Ext);
						for(int j = 0;j < N[1];j++)
							for (int k = 0; k < NQ [0]; k++)
								even [j, k] -= loop3 [j, k];
					}
					for(int k = XLength -isOdd;k >= 3;k -= 2) {
						//reverse of updating even and odd
						loop3 = (double[,])Xfir (st.Seq[k-1,0], (int)st.Seq[k-1,1,0], (Matrix)even, Ext);
						for(int j = 0;j < N[1];j++)
							for (int l = 0; l < NQ [0]; l++)
								odd [j, l] -= loop3 [j, l];
						loop3 = (double[,])Xfir (st.Seq[k-2,0], (int)st.Seq[k-2,1,0], (Matrix)odd, Ext);
						for(int j = 0;j < N[1];j++)
							for (int l = 0; l < NQ [0]; l++)
								even [j, l] -= loop3 [j, l];
					}
					double[,] loop4 = (double[,])Xfir (st.Seq[0,0], (int)st.Seq[0,1,0], (Matrix)even, Ext);
					for(int l = 0;l < NQ [0];l++)
					for (int k = 0; k < NQ [1] / 2; k++) {
						X [l, 2 * k] = odd [k, l] - loop4 [k, l];
						X [l, 2 * k + 1] = even [k, l];
					}
					//reverse of defining even, odd
					odd = new double[N[0],NQ[1]];
					even = new double[N[0],NQ[1]];
					for(int j = 0;j < N[0];j++)
						for (int l = 0; l < NQ [1]; l++) {
							odd [j, l] = X [j, l] / st.ScaleS;
							even [j, l] = X [N[0] + j, l] / st.ScaleD;
						}
					if (isOdd == 1) {
						//normalize
						loop3 = (double[,])Xfir (st.Seq[XLength-1,0], (int)st.Seq[XLength-1,1,0], (Matrix)odd, Ext); 
						for(int j = 0;j < N[0];j++)
							for (int l = 0; l < NQ [1]; l++)
								even [j, l] -= loop3 [j, l];
					}
					for(int k = XLength -isOdd;k >= 3;k -= 2) {
						//reverse of updating even and odd
						loop3 = (double[,])Xfir (st.Seq[k-1,0], (int)st.Seq[k-1,1,0], (Matrix)even, Ext);
						for(int j = 0;j < N[0];j++)
							for (int l = 0; l < NQ [1]; l++)
								odd [j, l] -= loop3 [j, l];
						loop3 = (double[,])Xfir (st.Seq[k-2,0], (int)st.Seq[k-2,1,0], (Matrix)odd, Ext);
						for(int j = 0;j < N[0];j++)
							for (int l = 0; l < NQ [1]; l++)
								even [j, l] -= loop3 [j, l];
					}
					loop3 = (double[,])Xfir (st.Seq[0,0], (int)st.Seq[0,1,0], (Matrix)even, Ext);
					for(int l = 0;l < NQ [1];l++)
					for (int k = 0; k < NQ [0] / 2; k++) {
						X [2 * k, l] = odd [k, l] - loop3 [k, l];
						X [2 * k + 1, l] = even [k, l];
					}
					N[0] = NQ [0];
					N[1] = NQ [1];
				}
			}
			return X;
		}

		/// <summary>
		/// A wavelet scheme represented by a sequence of Laurent polynomials, each stored as a pair of coefficients and offsets.
		/// </summary>
		public class WaveletScheme : System.Collections.Generic.List<System.Collections.Generic.List<double[]>>
		{
			private System.Collections.Generic.List<System.Collections.Generic.List<double[]>> data;

			public int Length
			{
				get { return data.Count; }
			}

			public WaveletScheme()
			{
				data = new System.Collections.Generic.List<System.Collections.Generic.List<double[]>>();
			}

			public WaveletScheme(WaveletScheme w)
			{
				data = new System.Collections.Generic.List<System.Collections.Generic.List<double[]>>();
				// The copy shares the inner pair lists and their arrays with the source, so
				// in-place edits such as those in SeqDual also change the scheme it was copied
				// from.
				data.AddRange(w.data);
			}

			public WaveletScheme(int rows, int columns)
			{
				data = new System.Collections.Generic.List<System.Collections.Generic.List<double[]>>();
				for (int i = 0; i < rows; i++)
				{
					data.Add(new System.Collections.Generic.List<double[]>());
					for (int j = 0; j < columns; j++)
						data[data.Count - 1].Add(new double[0]);
				}
			}

			public WaveletScheme(int rows, int columns, int depth)
			{
				data = new System.Collections.Generic.List<System.Collections.Generic.List<double[]>>();
				for (int i = 0; i < rows; i++)
				{
					data.Add(new System.Collections.Generic.List<double[]>());
					for (int j = 0; j < columns; j++)
						data[data.Count - 1].Add(new double[depth]);
				}
			}

			public void Add(double d1, double d2)
			{
				data.Add(new System.Collections.Generic.List<double[]>() { new double[] { d1 }, new double[] { d2 } });
			}

			public void Add(double[] d1, double d2)
			{
				data.Add(new System.Collections.Generic.List<double[]>() { d1, new double[] { d2 } });
			}

			public void Add(double d1, double[] d2)
			{
				data.Add(new System.Collections.Generic.List<double[]>() { new double[] { d1 }, d2 });
			}

			public void Add(double[] d1, double[] d2)
			{
				data.Add(new System.Collections.Generic.List<double[]>() { d1, d2 });
			}

			public void Insert(int i, double[] d1, double[] d2)
			{
				data.Insert(i, new System.Collections.Generic.List<double[]>() { d1, d2 });
			}

			/// <summary>
			/// The indexers and RemoveAt hide the base list members and work on the private data
			/// list, so the inherited List&lt;T&gt; count and contents stay empty.
			/// </summary>
			public new System.Collections.Generic.List<double[]> this[int x]
			{
				get { return data[x]; }
				set { data[x] = value; }
			}

			public double[] this[int x, int y]
			{
				get { return data[x][y]; }
				set { data[x][y] = value; }
			}

			public double this[int x, int y, int z]
			{
				get { return data[x][y][z]; }
				set { data[x][y][z] = value; }
			}

			public new void RemoveAt(int index)
			{
				data.RemoveAt(index);
			}

			public void PrintAsString(System.IO.TextWriter writer)
			{
				for (int i = 0; i < data.Count; i++)
				{
					for (int j = 0; j < data[i].Count; j++)
					{
						writer.Write("[");
						for (int k = 0; k < data[i][j].Length; k++)
							writer.Write(data[i][j][k] + " ");
						writer.Write("]\t");
					}
					writer.WriteLine();
				}
			}
		}

		/// <summary>
		/// Boundary handling methods of the transform.
		/// </summary>
		public enum BoundaryHandling : int
		{
			sym = 0,
			asym = 1,
			zpd = 2,
			per = 3,
			sp0 = 4,
			wsws = 5,
			hshs = 6,
			wshs = 7,
			hsws = 8,
		}

		/// <summary>
		/// A wavelet given by its lifting scheme, scaling factors and family name.
		/// </summary>
		public struct Wavelet
		{
			public WaveletScheme Seq;
			public double ScaleS;
			public double ScaleD;
			public string Family;
		}
	}
}
