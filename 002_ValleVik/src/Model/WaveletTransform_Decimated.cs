/*
 * Builds wavelet filters from lifting schemes and runs decimated lifting wavelet transforms on 1-D
 * arrays and 2-D matrices. A WaveletScheme holds a list of lifting steps, each a coefficient array
 * paired with a one-element offset array, and GetWavelet fills one for a named wavelet along with
 * two scale factors. Seq2hg turns a scheme into a filter pair by repeatedly convolving and adding
 * coefficient arrays in Lp_Lift, in plain or dual form, and GetWaveletFilters and
 * WaveletInformation expose those filters. Wavelet1D and Wavelet2D instead apply the steps
 * directly: they split the data into even and odd samples, alternately add a copy of one half
 * filtered by Xfir to the other half, and scale, while negative levels undo the steps in reverse.
 * The dual form rewrites the scheme in place, so the plain filters must be built first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MathNet.SignalProcessing.Filter.FIR;
using System.Windows.Forms;
using System.Linq;

namespace ValleVik.Model
{
    public partial class WaveletTransform_Decimated
    {
        #region Filter Helper classes/funcs
        /// <summary>
        /// Holds lifting steps as rows. By convention row[0] is the coefficient array and row[1] is
        /// a one-element array whose value is the step's offset; Xfir reads that offset as a shift
        /// and Lp_Lift reads it as a position. The members below read and write the private data
        /// list rather than the inherited list storage, so Length reports the number of steps.
        /// </summary>
        public class WaveletScheme: List<List<double[]>>
        {
            /// <summary>
            /// Row list behind Length, the indexers, Add, Insert and RemoveAt. Each row is expected
            /// to hold exactly two arrays, in the shape the Add overloads build.
            /// </summary>
            List<List<double[]>> data;
            
            public int Length
            {
                get
                {
                    return data.Count;
                }
            }

            public WaveletScheme()
            {
                data = new List<List<double[]>>();
            }
            /// <summary>
            /// Copies only the row references. The new scheme can gain or lose rows without
            /// touching w, but both schemes share the same row lists and arrays, so element edits
            /// such as those SeqDual makes show up in both.
            /// </summary>
            public WaveletScheme(WaveletScheme w)
            {
                this.data = new List<List<double[]>>();
                this.data.AddRange(w.data);
            }

            /// <summary>
            /// Builds rows × columns empty arrays. Reading an element through the three-index
            /// indexer fails until those arrays are replaced.
            /// </summary>
            public WaveletScheme(int rows, int columns)
            {
                this.data = new List<List<double[]>>();
                for (int i = 0; i < rows; i++)
                {
                    this.data.Add(new List<double[]>());
                    for (int j = 0; j < columns; j++)
                    {
                        this.data[this.data.Count - 1].Add(new double[0]);
                    }
                }
            }

            /// <summary>
            /// Same layout as the previous constructor, but each array holds depth zero-filled
            /// elements.
            /// </summary>
            public WaveletScheme(int rows, int columns, int depth)
            {
                this.data = new List<List<double[]>>();
                for (int i = 0; i < rows; i++)
                {
                    this.data.Add(new List<double[]>());
                    for (int j = 0; j < columns; j++)
                    {
                        this.data[this.data.Count - 1].Add(new double[depth]);
                    }
                }
            }

            /// <summary>
            /// Each Add overload appends one step and wraps any scalar into a one-element array, so
            /// every row keeps the same coefficient-array, offset-array shape. For example,
            /// Add(-0.5, 0) stores [[-0.5], [0]].
            /// </summary>
            public void Add(double d1, double d2)
            {
                this.data.Add(new List<double[]>(){new double[]{d1}, new double[]{d2}});
            }
            public void Add(double[] d1, double d2)
            {
                this.data.Add(new List<double[]>() { d1, new double[] { d2 } });
            }
            public void Add(double d1, double[] d2)
            {
                this.data.Add(new List<double[]>() { new double[] {d1}, d2 });
            }
            public void Add(double[] d1, double[] d2)
            {
                this.data.Add(new List<double[]>() { d1, d2 });
            }
            /// <summary>
            /// Inserts a step before index i, so every later step moves one index down. SeqDual
            /// uses this at index 0.
            /// </summary>
            public void Insert(int i, double[] d1, double[] d2)
            {
                this.data.Insert(i, new List<double[]>() { d1, d2 });
            }

            #region Indexers
            /// <summary>
            /// Returns the row list itself, so changes made through the returned list alter the
            /// scheme.
            /// </summary>
            public List<double[]> this[int x]
            {
                get
                {
                    return data[x];
                }
                set
                {
                    data[x] = value;
                }
            }
            /// <summary>
            /// Reads or replaces one array in a row. Seq[i, 0] is a step's coefficients and Seq[i,
            /// 1] is its offset array.
            /// </summary>
            public double[] this[int x, int y]
            {
                get
                {
                    return data[x][y];
                }
                set
                {
                    data[x][y] = value;
                }
            }
            /// <summary>
            /// Reaches one number. Seq[i, 1, 0] is the step's offset in the form the transforms
            /// cast to int.
            /// </summary>
            public double this[int x, int y, int z]
            {
                get
                {
                    return data[x][y][z];
                }
                set
                {
                    data[x][y][z] = value;
                }
            }
            #endregion
            #region ICollection<T> Members

            /// <summary>
            /// Removes a whole step, and the later rows move up one index.
            /// </summary>
            public void RemoveAt(int index)
            {
                data.RemoveAt(index);
            }

            #endregion

            /// <summary>
            /// Writes one line per step. Each array is printed in brackets, with a space after each
            /// number and a tab after each closing bracket; the step Add(1, 0) prints as "[1 ]\t[0
            /// ]\t".
            /// </summary>
            public void PrintAsString(TextWriter writer)
            {
                for(int i = 0; i < data.Count; i++){
                    for (int j = 0; j < data[i].Count; j++)
                    {
                        writer.Write("[");
                        for (int k = 0; k < data[i][j].Length; k++)
                        {
                            writer.Write(data[i][j][k] + " ");
                        }
                        writer.Write("]\t");
                    }
                    writer.WriteLine();
                }
            }

        }
        
        /// <summary>
        /// Rewrites a scheme into its dual form in place. Each step's coefficients are negated and
        /// reversed, its offset o becomes -(o - n + 1) for n coefficients, the list of steps is
        /// shifted by one position, and both scales are inverted. For example, the step ([0.25,
        /// 0.25], 0) becomes ([-0.25, -0.25], 1). Row arrays are shared with any WaveletScheme
        /// copied from Seq, so those copies change too.
        /// </summary>
        protected static void SeqDual(ref WaveletScheme Seq, ref double ScaleS, ref double ScaleD)
        {
            int L1 = Seq.Length;
            int i = 0;
            for (i = 0; i < L1; i++)
            {
                // Entry q of a coefficient array sits at position offset - q. Negating every
                // position maps the last entry to -(o - n + 1), which becomes the new offset;
                // offset 2 with four coefficients becomes -(2 - 4 + 1) = 1.
                for (int j = 0; j < Seq[i, 1].Length; j++) Seq[i, 1, j] = -(Seq[i, 1, j] - Seq[i, 0].Length + 1);
                for (int j = 0; j < Seq[i, 0].Length; j++) Seq[i, 0, j] = Seq[i, 0, j] * -1;
                // Reversing moves that last entry to the front, so entry 0 again sits at the
                // offset position.
                Array.Reverse(Seq[i, 0]);
            }
            // remove zeros (first only)
            for (i = 0; i < Seq[0, 0].Length; i++) if (Seq[0, 0][i] != 0) break;
            // i reaches the length only when every coefficient of the first step is zero. A zero
            // first step is dropped; otherwise a zero step ([0], [0]) is put in front. Either way
            // each remaining step moves to the other slot of Seq2hg's pairs, so it now lifts the
            // other filter. For spline2_2 the leading (0, 0) step is the one dropped.
            if (i == Seq[0, 0].Length)
                Seq.RemoveAt(0);
            else
                Seq.Insert(0, new double[] { 0 }, new double[] { 0 });
            // Both scales become reciprocals, so √2 becomes about 0.7071. Because Seq2hg passes
            // its own by-value copies here, a Wavelet struct's ScaleS and ScaleD are left as they
            // were.
            ScaleS = 1 / ScaleS;
            ScaleD = 1 / ScaleD;
        }
        /// <summary>
        /// Full linear convolution: ret[i] is the sum of f[j]·g[i - j] over the valid j, which
        /// gives f.Length + g.Length - 1 values. The continue skips any j whose g index is past the
        /// end of g, and the break stops once the g index would go negative. For example, f = [1,
        /// 2] and g = [1, 1] give [1, 3, 2].
        /// </summary>
        public static double[] Convolution(double[] f, double[] g)
        {
            double[] ret = new double[f.Length + g.Length - 1];
            for (int i = 0; i < ret.Length; i++)
            {
                for (int j = 0; j < f.Length; j++)
                {
                    if (i - j >= g.Length)
                        continue;
                    if (j > i)
                        break;
                    ret[i] += f[j] * g[i - j];
                }
            }
            return ret;
        }

        /// <summary>
        /// Like Convolution, but each term reads g one index further on, at g[i + 1 - j]. Terms
        /// where that index runs past the end of g are skipped.
        /// </summary>
        public static double[] DeConvolution(double[] f, double[] g)
        {
            // Worked example: f = [1, 2] and g = [1, 1] give [3, 2, 0]. The last entry is always
            // 0, because at i = f.Length + g.Length - 2 every g index i + 1 - j is at least
            // g.Length.
            double[] ret = new double[f.Length + g.Length - 1];
            for (int i = 0; i < ret.Length; i++)
            {
                for (int j = 0; j < f.Length; j++)
                {
                    if (i + 1 - j >= g.Length)
                        continue;
                    // Stops once the g index i + 1 - j would go negative, so g[0] is still used
                    // when j = i + 1.
                    if (j > i + 1)
                        break;
                    ret[i] += f[j] * g[i + 1 - j];
                }
            }
            return ret;
        }

        /// <summary>
        /// Performs one lifting update: the result is a + b convolved with c upsampled by 2, in the
        /// array-plus-offset form where entry q sits at position offset - q. The two terms are
        /// aligned by position and summed, small entries are trimmed from both ends, and the offset
        /// is recomputed. Seq2hg's first haar step, with a = ([1], 0), b = ([1], 1) and c = ([1],
        /// 0), yields ([1, 1], 1).
        /// </summary>
        protected static List<double[]> Lp_Lift(List<double[]> a, List<double[]> b, List<double[]> c)
        {
            int K1 = c[0].Length;
            // Upsamples the step by putting its entries in even slots with zeros between them, so
            // K1 coefficients need 2·K1 - 1 slots; [a, b] becomes [a, 0, b].
            double[] xh = new double[c[0].Length * 2 - 1];

            for (int q = 0; q < K1; q++) xh[q * 2] = c[0][q];
            xh = Convolution(b[0], xh);

            // Position of the product's first entry: convolution adds the offsets, and upsampling
            // doubles c's offset.
            double x1_high = b[1][0] + c[1][0] * 2;
            // x_max is the highest position of either term, and it becomes array index 0 of x2.
            double x_max = Math.Max(a[1][0], x1_high);
            // Extra length needed when the product ends after the last entry of a. A negative
            // value means a already covers the product, so it is clamped to zero.
            int overhang = (int)(a[1][0] - (double)a[0].Length - x1_high + (double)xh.Length);
            if (overhang < 0) overhang = 0;

            // a's first entry lands at index x_max minus a's offset. Worked example: with a =
            // ([1], 1) and a product ([-0.5, -0.5], 1), x_max = 1 and overhang = 1 - 1 - 1 + 2 =
            // 1, so x2 = [1, 0] before the product is added, giving [0.5, -0.5].
            double[] x2 = new double[(int)(x_max - a[1][0]) + a[0].Length + overhang];
            for (int q = 0; q < a[0].Length; q++) x2[(int)(x_max - a[1][0]) + q] = a[0][q];

            int[] idx = new int[xh.Length];
            for (int q = 0; q < xh.Length; q++) idx[q] = (int)(x_max - x1_high + q);
            for (int q = 0; q < idx.Length; q++) x2[idx[q]] += xh[q];

            // cc_max collects the largest magnitude, and the trimming below is judged relative to
            // it.
            double cc_max = Double.MinValue;
            double max_val = Double.MinValue;
            for (int q = 0; q < x2.Length; q++)
            {
                if (x2[q] > max_val) max_val = x2[q];
                if (Math.Abs(x2[q]) > cc_max) cc_max = Math.Abs(x2[q]);
            }
            // If every entry is below 1e-12 in magnitude, the sum collapses to the zero filter
            // ([0], 0) instead of an empty array.
            if (cc_max < 1e-12)
            {
                a = new List<double[]>() { new double[] { 0 } };
                a.Add(new double[] { 0 });
                return a;
            }
            // start and end mark the first and last entries above 1e-10 times the largest
            // magnitude. Small entries between them stay; only the two ends are cut.
            int start = -1;
            int end = -1;
            for (int q = 0; q < x2.Length; q++)
            {
                if (Math.Abs(x2[q]) / cc_max > 1e-10)
                {
                    if (start == -1)
                    {
                        start = q;
                        if (end == -1)
                            end = q;
                        continue;
                    }
                    
                    end = q;
                }
            }
            // The new offset is x_max - start, the position of the first kept entry; x_max -
            // (start + 1) + 1 is that same value.
            a = new List<double[]>() { new double[end - start + 1], new double[]{ x_max - (double)(start + 1) + 1 } };
            for (int q = start; q <= end; q++) 
                a[0][q - start] = x2[q];
            return a;
        }

        /// <summary>
        /// Converts a scheme into two filters. h starts as ([1], 0) and g as ([1], 1), step q then
        /// lifts h using g and step q + 1 lifts g using the new h, and finally the scales are
        /// applied. Whatever h and g held on entry is discarded. For haar this gives h = ([0.7071,
        /// 0.7071], 1) and g = ([-0.7071, 0.7071], 1). With Dual set, SeqDual first edits Seq in
        /// place, so any plain use of that scheme must come earlier.
        /// </summary>
        public static void Seq2hg(WaveletScheme Seq, double ScaleS, double ScaleD, bool Dual, ref List<double[]> h, ref List<double[]> g)
        {
            WaveletScheme Seq_ = null;
            if (Dual) SeqDual(ref Seq, ref ScaleS, ref ScaleD);
            // The copy gets its own row list, so the zero step added below never becomes a row of
            // Seq; the steps themselves stay shared.
            Seq_ = new WaveletScheme(Seq);
            // for odd number of coefficients
            if (Seq.Length % 2 != 0) Seq_.Add(new double[] { 0 }, new double[] { 0 });

            h = new List<double[]>() { new double[] { 1 }, new double[] { 0 } };
            g = new List<double[]>() { new double[] { 1 }, new double[] { 1 } };

            // Seq_ always has an even number of steps here, so the index q + 1 is always valid.
            for (int q = 0; q < Seq_.Length; q += 2)
            {
                h = Lp_Lift(h, g, Seq_[q]);
                g = Lp_Lift(g, h, Seq_[q + 1]);
            }
            for (int q = 0; q < h[0].Length; q++) h[0][q] *= ScaleS;
            for (int q = 0; q < g[0].Length; q++) g[0][q] *= ScaleD;

            // Undoes the position reflection that SeqDual applied to the steps. It uses the same
            // offset formula and reverses each filter's coefficients.
            if (Dual)
            {
                for (int q = 0; q < h[1].Length; q++) h[1][q] = -(h[1][q] - (double)h[0].Length + 1);
                Array.Reverse(h[0]);
                for (int q = 0; q < g[1].Length; q++) g[1][q] = -(g[1][q] - (double)g[0].Length + 1);
                Array.Reverse(g[0]);
            }
        }


        #region Wavelet names
        /// <summary>
        /// Names accepted by GetWavelet. Names grouped on adjacent lines share one case there and
        /// so give the same scheme. Unknown has no case, so passing it makes GetWavelet throw.
        /// </summary>
        public enum WaveletName
        {
            haar,
            d1,
            db1,
            sym1,
            spline1_1,
            rspline1_1,

            d2,
            db2,
            sym2,

            d3,
            db3,
            sym3,

            d4,
            db4,

            d5,
            db5,

            d6,
            db6,

            sym4,
            sym5,
            sym6,

            coif1,
            coif2,

            bcoif1,

            lazy,
            spline0_0,
            rspline0_0,
            d0,

            spline0_1,
            rspline0_1,
            spline0_2,
            rspline0_2,
            spline0_3,
            rspline0_3,
            spline0_4,
            rspline0_4,
            spline0_5,
            rspline0_5,
            spline0_6,
            rspline0_6,
            spline0_7,
            rspline0_7,
            spline0_8,
            rspline0_8,

            spline1_0,
            rspline1_0,
            spline1_3,
            rspline1_3,
            spline1_5,
            rspline1_5,
            spline1_7,
            rspline1_7,

            spline2_0,
            rspline2_0,
            spline2_1,
            rspline2_1,
            spline2_2,
            rspline2_2,
            cdf5per3,
            legall5per3,
            s_plus_p__2_2,
            lc5per3,
            spline2_4,
            rspline2_4,
            spline2_6,
            rspline2_6,
            spline2_8,
            rspline2_8,

            spline3_0,
            rspline3_0,
            spline3_1,
            rspline3_1,
            spline3_3,
            rspline3_3,
            spline3_5,
            rspline3_5,
            spline3_7,
            rspline3_7,

            spline4_0,
            rspline4_0,
            spline4_1,
            rspline4_1,
            spline4_2,
            rspline4_2,
            spline4_4,
            rspline4_4,
            spline4_6,
            rspline4_6,
            spline4_8,
            rspline4_8,

            spline5_0,
            rspline5_0,
            spline5_1,
            rspline5_1,
            spline5_3,
            rspline5_3,
            spline5_5,
            rspline5_5,


            cdf9per7,

            v9per3,
            s_plus_p__4_2,
            lc9per7_minus_m,
            s_plus_p__6_2,
            s_plus_p__4_4,
            lc13per7_minus_t,
            s_plus_p__2_plus_2_2,
            lc5per11_minus_c,
            tt,
            lc2per6,
            lc2per10,
            lc5per11_minus_a,
            lc6per14,
            lc13per7_minus_c,
            e_spline,

            Unknown
        }
        #endregion

        /// <summary>
        /// Result of GetWavelet: the lifting steps, the factor for the half built from even samples
        /// (ScaleS), the factor for the half built from odd samples (ScaleD), and a descriptive
        /// family label.
        /// </summary>
        public struct Wavelet
        {
            public WaveletScheme Seq;
            public double ScaleS;
            public double ScaleD;
            public string Family;
        }

        /// <summary>
        /// Parses the name exactly as given. Enum.Parse is case-sensitive here and this overload
        /// skips the "bior" and "2d" rewriting that GetWavelet(string) does, so "Haar" or "bior2_2"
        /// throw ArgumentException.
        /// </summary>
        public static List<double[]>[] GetWaveletFilters(string WaveletName)
        {
            return GetWaveletFilters((WaveletName)Enum.Parse(typeof(WaveletName), WaveletName));
        }
        /// <summary>
        /// Returns { plain h, plain g, dual h, dual g }; the locals g and gd receive the plain
        /// results and h and hd the dual ones. The plain call must come first because the dual call
        /// rewrites w.Seq in place. The initial list values are all replaced by Seq2hg.
        /// </summary>
        public static List<double[]>[] GetWaveletFilters(WaveletName WaveletName)
        {
            Wavelet w = GetWavelet(WaveletName);
            List<double[]> h = new List<double[]>() { new double[] { 1 }, new double[] { 1 } };
            List<double[]> g = new List<double[]>() { new double[] { 1 }, new double[] { 0 } };
            List<double[]> hd = new List<double[]>() { new double[] { 1 }, new double[] { 1 } };
            List<double[]> gd = new List<double[]>() { new double[] { 1 }, new double[] { 0 } };

            Seq2hg(w.Seq, w.ScaleS, w.ScaleD, false, ref g, ref gd);
            Seq2hg(w.Seq, w.ScaleS, w.ScaleD, true, ref h, ref hd);

            return new List<double[]>[] { g, gd, h, hd };
        }

        /// <summary>
        /// Normalises a name before parsing. "bior" becomes "spline" first, case-sensitively and
        /// before lowercasing; then the text is lowercased and every "2d" and space is removed. "
        /// Spline 2_2 2D" therefore becomes "spline2_2". Any result that matches no enum member
        /// throws ArgumentException.
        /// </summary>
        public static Wavelet GetWavelet(string WaveletName)
        {
            WaveletName = WaveletName.Replace("bior", "spline");
            WaveletName = WaveletName.ToLowerInvariant().Replace("2d", "").Replace(" ", "");
            return GetWavelet((WaveletName)Enum.Parse(typeof(WaveletName), WaveletName));
        }

        /// <summary>
        /// Fills a Wavelet for the name. Defaults are ScaleS = ScaleD = 1/√2 and family "Spline",
        /// and each case overrides these as needed. Each Seq.Add(coefficients, offset) appends one
        /// step, in the order the transforms apply them. Names with no case throw
        /// WaveletTransformException.
        /// </summary>
        public static Wavelet GetWavelet(WaveletName WaveletName)
        {
            Wavelet w;
            w.Seq = new WaveletScheme();
            w.ScaleS = 1 / Math.Sqrt(2);
            w.ScaleD = 1 / Math.Sqrt(2);
            w.Family = "Spline";
            switch (WaveletName)
            {
                case WaveletName.haar:
                case WaveletName.d1:
                case WaveletName.db1:
                case WaveletName.sym1:
                case WaveletName.spline1_1:
                case WaveletName.rspline1_1:
                    // Two single-tap steps, with a negative ScaleD that flips the sign of the
                    // odd-derived half. Worked example: Wavelet1D on [3, 1] gives [4/√2, 2/√2] ≈
                    // [2.828, 1.414].
                    w.Seq.Add(1, 0);
                    w.Seq.Add(-0.5, 0);
                    w.ScaleD = -Math.Sqrt(2);
                    w.Family = "Haar";
                    break;
                case WaveletName.d2:
                case WaveletName.db2:
                case WaveletName.sym2:
                    w.Seq.Add(Math.Sqrt(3), 0);
                    w.Seq.Add(new double[] { -Math.Sqrt(3) / 4, ((2 - Math.Sqrt(3)) / 4) }, 0);
                    w.Seq.Add(-1, 1);
                    // The two scales multiply to ((√3 - 1)(√3 + 1))/2 = 1.
                    w.ScaleS = (Math.Sqrt(3)-1) / Math.Sqrt(2);
                    w.ScaleD = (Math.Sqrt(3)+1) / Math.Sqrt(2);
                    w.Family = "Daubechies";
                    break;
                case WaveletName.d3:
                case WaveletName.db3:
                case WaveletName.sym3:
                    w.Seq.Add(2.425497243912336, 0);
                    w.Seq.Add(new double[] { -0.3523876576801823, 0.0793394561587384 }, 0);
                    w.Seq.Add(new double[] { 0.5614149091879961, -2.895347454364897 }, 2);
                    w.Seq.Add(-0.0197505292372931, -2);
                    w.ScaleS = 0.4318799914853075;
                    w.ScaleD = 2.315458043242135;
                    w.Family = "Daubechies";
                    break;

                case WaveletName.d4:
                case WaveletName.db4:
                    // Offsets may be negative. Xfir then reads samples earlier than the current
                    // index: offset -1 with one tap gives Y[i] = B[0]·X[i - 1].
                    w.Seq.Add(0.3222758879971411, -1);
                    w.Seq.Add(new double[] { 0.3001422587485443, 1.117123605160594 }, 1);
                    w.Seq.Add(new double[] { -0.1176480867984784, 0.0188083527262439 }, -1);
                    w.Seq.Add(new double[] { -0.6364282711906594, -2.131816712755220 }, 1);
                    w.Seq.Add(new double[] { 0.0247912381571950, -0.1400392377326117, 0.4690834789110281 }, 2);
                    w.ScaleS = 1.3621667200737697;
                    w.ScaleD = 0.7341245276832514;
                    w.Family = "Daubechies";
                    break;
                case WaveletName.d5:
                case WaveletName.db5:
                    w.Seq.Add(0.2651451428113514, -1);
                    w.Seq.Add(new double[] { -0.2477292913288009, -0.9940591341382633 }, 1);
                    w.Seq.Add(new double[] { -0.2132742982207803, 0.5341246460905558 }, 1);
                    w.Seq.Add(new double[] { 0.7168557197126235, -0.2247352231444452 }, -1);
                    w.Seq.Add(new double[] { -0.0121321866213973, 0.0775533344610336 }, 3);
                    w.Seq.Add(0.0357649246294110, -3);
                    w.ScaleS = 1.3101844387211246;
                    w.ScaleD = 0.7632513182465389;
                    w.Family = "Daubechies";
                    break;

                case WaveletName.d6:
                case WaveletName.db6:
                    w.Seq.Add(4.434468300039122, 0);
                    w.Seq.Add(new double[] { -0.214593449940913, 0.0633131925095066 }, 0);
                    w.Seq.Add(new double[] { 4.493113175364163, -9.970015617571832 }, 2);
                    w.Seq.Add(new double[] { -0.0574139367993266, 0.0236634936395882 }, -2);
                    w.Seq.Add(new double[] { 0.6787843541162683, -2.3564970162896977 }, 4);
                    w.Seq.Add(new double[] { -0.0071835631074942, 0.0009911655293238 }, -4);
                    w.Seq.Add(-0.0941066741175849, 5);
                    w.ScaleS = 0.3203624223883869;
                    w.ScaleD = 3.121464722812166;
                    w.Family = "Daubechies";
                    break;

                case WaveletName.sym4:
                    w.Seq.Add(-0.3911469419700402, 0);
                    w.Seq.Add(new double[] { 0.3392439918649451, 0.1243902829333865 }, 0);
                    w.Seq.Add(new double[] { -0.1620314520393038, 1.419514852233473 }, 1);
                    w.Seq.Add(new double[] { -0.1459830772565225, -0.4312834159749964 }, 1);
                    w.Seq.Add(1.049255198049293, -1);
                    w.ScaleS = 0.6366587855802818;
                    w.ScaleD = 1.5707000714496564;
                    w.Family = "Symlet";
                    break;
                case WaveletName.sym5:
                    w.Seq.Add(0.9259329171294208, 0);
                    w.Seq.Add(new double[] { -0.1319230270282341, -0.4985231842281166 }, 1);
                    w.Seq.Add(new double[] { 1.452118924420613, 0.4293261204657586 }, 0);
                    w.Seq.Add(new double[] { -0.2804023843755281, 0.0948300395515551 }, 0);
                    w.Seq.Add(new double[] { -0.7680659387165244, -1.9589167118877153 }, 1);
                    w.Seq.Add(0.1726400850543451, 0);
                    w.ScaleS = 0.4914339446751972;
                    w.ScaleD = 2.0348614718930915;
                    w.Family = "Symlet";
                    break;
                case WaveletName.sym6:
                    w.Seq.Add(-0.2266091476053614, 0);
                    w.Seq.Add(new double[] { 0.2155407618197651, -1.2670686037583443 }, 0);
                    w.Seq.Add(new double[] { -4.255158422604840, 0.5047757263881194 }, 2);
                    w.Seq.Add(new double[] { 0.2331599353469357, 0.0447459687134724 }, -2);
                    w.Seq.Add(new double[] { 6.6244572505007815, -18.38900085396937 }, 4);
                    w.Seq.Add(new double[] { -0.0567684937266291, 0.1443950619899142 }, -4);
                    w.Seq.Add(new double[] { -5.511934418065451 }, 5);
                    // Both scales may be negative, since they only multiply the two output halves.
                    w.ScaleS = -0.598548374258121;
                    w.ScaleD = -1.670708739689526;
                    w.Family = "Symlet";
                    break;
                    
                    
                case WaveletName.coif1:
                    w.Seq.Add(-4.645751311048177, 0);
                    w.Seq.Add(new double[] { 0.2057189138840000, 0.1171567416519999 }, 0);
                    w.Seq.Add(new double[] { 0.6076252184992341, -7.468626966435207 }, 2);
                    w.Seq.Add(-0.0728756555332089, -2);
                    w.ScaleS = -0.5818609561112537;
                    w.ScaleD = -1.7186236496830642;
                    w.Family = "Coiflet";
                    break;
                case WaveletName.coif2:
                    w.Seq.Add(-2.5303036209828274, 0);
                    w.Seq.Add(new double[] { 0.3418203790296641, -0.2401406244344829 }, 0);
                    w.Seq.Add(new double[] { 15.268378737252995, 3.1631993897610227 }, 2);
                    w.Seq.Add(new double[] { -0.0646171619180252, 0.005717132970962 }, -2);
                    w.Seq.Add(new double[] { 13.59117256930759, -63.95104824798802 }, 4);
                    w.Seq.Add(new double[] { -0.0018667030862775, 0.0005087264425263 }, -4);
                    w.Seq.Add(-3.7930423341992774, 5);
                    w.ScaleS = 0.107667310296557;
                    w.ScaleD = 9.287870173831010;
                    w.Family = "Coiflet";
                    break;
                case WaveletName.bcoif1:
                    // A zero single-tap step at offset 0 leaves the even half unchanged in
                    // Wavelet1D, because Xfir returns a zero matrix for B = [0] and Z = 0. Many
                    // schemes start this way, so their first real update acts on the odd half.
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.2, -0.2 }, 1);
                    w.Seq.Add(new double[] { 5d / 14, 5d / 14 }, 0);
                    w.Seq.Add(new double[] { -0.21, -0.21 }, 1);
                    w.ScaleS = Math.Sqrt(2) * 7 / 10;
                    w.ScaleD = Math.Sqrt(2) * 5 / 7;
                    w.Family = "Nearly orthonormal Coiflet-like";
                    break;
                case WaveletName.lazy:
                case WaveletName.spline0_0:
                case WaveletName.rspline0_0:
                case WaveletName.d0:
                    // With only the zero step and unit scales, Wavelet1D just moves even samples
                    // to the first half and odd samples to the second: [1, 2, 3, 4] at level 1
                    // becomes [1, 3, 2, 4].
                    w.Seq.Add(0, 0);
                    w.ScaleS = 1;
                    w.ScaleD = 1;
                    w.Family = "Lazy";
                    break;
                case WaveletName.spline0_1:
                case WaveletName.rspline0_1:
                    // A single step with offset -1, so the even half becomes X[2i] + X[2i - 1].
                    // Under asym borders the first value becomes X[0] + 2·X[1] - X[3], because the
                    // extension supplies 2·X[1] - X[3] before X[1].
                    w.Seq.Add(1, -1);
                    w.ScaleD = 1;
                    break;
                case WaveletName.spline0_2:
                case WaveletName.rspline0_2:
                    // Offset 0 with two taps: Xfir gives 0.5·X[i] + 0.5·X[i - 1] on the odd half.
                    w.Seq.Add(new double[] { 0.5, 0.5 }, 0);
                    w.ScaleD = 1;
                    break;
                case WaveletName.spline0_3:
                case WaveletName.rspline0_3:
                    w.Seq.Add(new double[] { -0.125, 0.75, 0.375 }, 1);
                    w.ScaleD = 1;
                    break;
                case WaveletName.spline0_4:
                case WaveletName.rspline0_4:
                    w.Seq.Add(new double[] { -0.0625, 0.5625, 0.5625, -0.0625 }, 1);
                    w.ScaleD = 1;
                    break;
                case WaveletName.spline0_5:
                case WaveletName.rspline0_5:
                    w.Seq.Add(new double[] { 0.0234375, -0.15625, 0.703125, 0.46875, -0.0390625 }, 2);
                    w.ScaleD = 1;
                    break;
                case WaveletName.spline0_6:
                case WaveletName.rspline0_6:
                    w.Seq.Add(new double[] { 0.01171875, -0.09765625, 0.5859375, 0.5859375, -0.09765625, 0.01171875 }, 2);
                    w.ScaleD = 1;
                    break;
                case WaveletName.spline0_7:
                case WaveletName.rspline0_7:
                    w.Seq.Add(new double[] { -0.0048828125, 0.041015625, -0.1708984375, 0.68359375, 0.5126953125, -0.068359375, 0.0068359375 }, 3);
                    w.ScaleD = 1;
                    break;
                case WaveletName.spline0_8:
                case WaveletName.rspline0_8:
                    w.Seq.Add(new double[] { -0.00244140625, 0.02392578125, -0.11962890625, 0.59814453125, 0.59814453125, -0.11962890625, 0.02392578125, -0.00244140625 }, 3);
                    w.ScaleD = 1;
                    break;

                case WaveletName.spline1_0:
                case WaveletName.rspline1_0:
                    // Two steps make the step count even, so Wavelet1D applies the second step
                    // through its final isOdd branch.
                    w.Seq.Add(0, 0);
                    w.Seq.Add(-1, 0);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    break;
                case WaveletName.spline1_3:
                case WaveletName.rspline1_3:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(-1, 0);
                    w.Seq.Add(new double[] { -0.0625, 0.5, 0.0625 }, 1);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    break;
                case WaveletName.spline1_5:
                case WaveletName.rspline1_5:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(-1, 0);
                    w.Seq.Add(new double[] { 0.01171875, -0.0859375, 0.5, 0.0859375, -0.01171875 }, 2);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    break;
                case WaveletName.spline1_7:
                case WaveletName.rspline1_7:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(-1, 0);
                    w.Seq.Add(new double[] { -0.00244140625, 0.021484375, -0.09814453125, 0.5, 0.09814453125, -0.021484375, 0.00244140625 }, 3);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    break;

                case WaveletName.spline2_0:
                case WaveletName.rspline2_0:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.5, -0.5 }, 1);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = 1;
                    break;
                case WaveletName.spline2_1:
                case WaveletName.rspline2_1:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.5, -0.5 }, 1);
                    w.Seq.Add(0.5, 0);
                    w.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline2_2:
                case WaveletName.rspline2_2:
                case WaveletName.cdf5per3:
                case WaveletName.legall5per3:
                case WaveletName.s_plus_p__2_2:
                case WaveletName.lc5per3:
                    // Worked example on [1, 2, 3, 4] at level 1 with asym borders. The odd half
                    // [2, 4] minus the mean of each even sample and the next one (3 is extended to
                    // 5) gives [0, 0]. The last step then adds nothing to the even half [1, 3], so
                    // the result is [1.414, 4.243, 0, 0].
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.5, -0.5 }, 1);
                    w.Seq.Add(new double[] { 0.25, 0.25 }, 0);
                    w.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline2_4:
                case WaveletName.rspline2_4:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.5, -0.5 }, 1);
                    w.Seq.Add(new double[] { -0.046875, 0.296875, 0.296875, -0.046875 }, 1);
                    w.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline2_6:
                case WaveletName.rspline2_6:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.5, -0.5 }, 1);
                    w.Seq.Add(new double[] { 9.765625e-003, -7.61718750000000e-002, 3.16406250000000e-001, 3.16406250000000e-001, -7.61718750000000e-002, 9.765625e-003 }, 2);
                    w.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline2_8:
                case WaveletName.rspline2_8:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.5, -0.5 }, 1);
                    w.Seq.Add(new double[] { -2.13623046875000e-003, 2.04467773437500e-002, -9.53979492187500e-002, 3.27087402343750e-001, 3.27087402343750e-001, -9.53979492187500e-002, 2.04467773437500e-002, -2.13623046875000e-003 }, 3);
                    w.ScaleS = Math.Sqrt(2);
                    break;

                case WaveletName.spline3_0:
                case WaveletName.rspline3_0:
                    w.Seq.Add(-1d / 3, -1);
                    w.Seq.Add(new double[] { -0.375, -1.125 }, 1);
                    w.ScaleS = 3 / Math.Sqrt(2);
                    w.ScaleD = 2d / 3;
                    break;
                case WaveletName.spline3_1:
                case WaveletName.rspline3_1:
                    w.Seq.Add(-1d / 3, -1);
                    w.Seq.Add(new double[] { -0.375, -1.125 }, 1);
                    w.Seq.Add(new double[] { 0.4444444444444444 }, 0);
                    w.ScaleS = 3 / Math.Sqrt(2);
                    // ScaleD is the reciprocal of ScaleS, so the two scales multiply to one.
                    w.ScaleD = Math.Sqrt(2) / 3;
                    break;
                case WaveletName.spline3_3:
                case WaveletName.rspline3_3:
                    w.Seq.Add(-1d / 3, -1);
                    w.Seq.Add(new double[] { -0.375, -1.125 }, 1);
                    w.Seq.Add(new double[] { -0.08333333333333333, 0.4444444444444444, 0.08333333333333333 }, 1);
                    w.ScaleS = 3 / Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 3;
                    break;
                case WaveletName.spline3_5:
                case WaveletName.rspline3_5:
                    w.Seq.Add(-1d / 3, -1);
                    w.Seq.Add(new double[] { -0.375, -1.125 }, 1);
                    w.Seq.Add(new double[] { 0.017361111111111112, -0.11805555555555555, 0.4444444444444444, 0.11805555555555555, -0.017361111111111112 }, 2);
                    w.ScaleS = 3 / Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 3;
                    break;
                case WaveletName.spline3_7:
                case WaveletName.rspline3_7:
                    w.Seq.Add(-1d / 3, -1);
                    w.Seq.Add(new double[] { -0.375, -1.125 }, 1);
                    w.Seq.Add(new double[] { -0.0037977430555555555, 0.032552083333333336, -0.13704427083333334, 0.4444444444444444, 0.13704427083333334, -0.032552083333333336, 0.0037977430555555555 }, 3);
                    w.ScaleS = 3 / Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 3;
                    break;

                case WaveletName.spline4_0:
                case WaveletName.rspline4_0:
                    w.Seq.Add(new double[]{-0.25, -0.25}, 0);
                    w.Seq.Add(new double[] { -1, -1 }, 1);
                    w.ScaleS = 4 / Math.Sqrt(2);
                    w.ScaleD = 1 / Math.Sqrt(2);
                    break;
                case WaveletName.spline4_1:
                case WaveletName.rspline4_1:
                    w.Seq.Add(new double[] { -0.25, -0.25 }, 0);
                    w.Seq.Add(new double[] { -1, -1 }, 1);
                    w.Seq.Add(new double[] {0.375}, 0);
                    w.ScaleS = 4 / Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 4;
                    break;
                case WaveletName.spline4_2:
                case WaveletName.rspline4_2:
                    w.Seq.Add(new double[] { -0.25, -0.25 }, 0);
                    w.Seq.Add(new double[] { -1, -1 }, 1);
                    w.Seq.Add(new double[] { 0.1875, 0.1875 }, 0);
                    w.ScaleS = 4 / Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 4;
                    break;
                case WaveletName.spline4_4:
                case WaveletName.rspline4_4:
                    w.Seq.Add(new double[] { -0.25, -0.25 }, 0);
                    w.Seq.Add(new double[] { -1, -1 }, 1);
                    w.Seq.Add(new double[] { -0.0390625, 0.2265625, 0.2265625, -0.0390625 }, 1);
                    w.ScaleS = 4 / Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 4;
                    break;
                case WaveletName.spline4_6:
                case WaveletName.rspline4_6:
                    w.Seq.Add(new double[] { -0.25, -0.25 }, 0);
                    w.Seq.Add(new double[] { -1, -1 }, 1);
                    w.Seq.Add(new double[] { 0.008544921875, -0.064697265625, 0.24365234375, 0.24365234375, -0.064697265625, 0.008544921875 }, 2);
                    w.ScaleS = 4 / Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 4;
                    break;
                case WaveletName.spline4_8:
                case WaveletName.rspline4_8:
                    w.Seq.Add(new double[] { -0.25, -0.25 }, 0);
                    w.Seq.Add(new double[] { -1, -1 }, 1);
                    w.Seq.Add(new double[] { -0.001922607421875, 0.018157958984375, -0.082000732421875, 0.253265380859375, 0.253265380859375, -0.082000732421875, 0.018157958984375, -0.001922607421875 }, 3);
                    w.ScaleS = 4 / Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 4;
                    break;

                case WaveletName.spline5_0:
                case WaveletName.rspline5_0:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[]{-0.2}, 0);
                    w.Seq.Add(new double[] { -0.20833333333333334, -0.625 }, 0);
                    w.Seq.Add(new double[] { -0.9, -1.5 }, 1);
                    w.ScaleS = 3 * Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 6;
                    break;
                case WaveletName.spline5_1:
                case WaveletName.rspline5_1:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.2 }, 0);
                    w.Seq.Add(new double[] { -0.20833333333333334, -0.625 }, 0);
                    w.Seq.Add(new double[] { -0.9, -1.5 }, 1);
                    w.Seq.Add(new double[]{0.3333333333333333}, 0);
                    w.ScaleS = 3 * Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 6;
                    break;
                case WaveletName.spline5_3:
                case WaveletName.rspline5_3:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.2 }, 0);
                    w.Seq.Add(new double[] { -0.20833333333333334, -0.625 }, 0);
                    w.Seq.Add(new double[] { -0.9, -1.5 }, 1);
                    w.Seq.Add(new double[] { -0.06944444444444445, 0.3333333333333333, 0.06944444444444445 }, 1);
                    w.ScaleS = 3 * Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 6;
                    break;
                case WaveletName.spline5_5:
                case WaveletName.rspline5_5:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.2 }, 0);
                    w.Seq.Add(new double[] { -0.20833333333333334, -0.625 }, 0);
                    w.Seq.Add(new double[] { -0.9, -1.5 }, 1);
                    w.Seq.Add(new double[] { 0.015190972222222222, -0.0998263888888889, 0.3333333333333333, 0.0998263888888889, -0.015190972222222222 }, 2);
                    w.ScaleS = 3 * Math.Sqrt(2);
                    w.ScaleD = Math.Sqrt(2) / 6;
                    break;

                case WaveletName.cdf9per7:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -1.5861343420693648, -1.5861343420693648 }, 1);
                    w.Seq.Add(new double[] { -0.0529801185718856, -0.0529801185718856 }, 0);
                    w.Seq.Add(new double[] { 0.8829110755411875, 0.8829110755411875 }, 1);
                    w.Seq.Add(new double[] { 0.4435068520511142, 0.4435068520511142 }, 0);
                    w.ScaleS = 1.1496043988602418;
                    // ScaleD is derived from the ScaleS just assigned, so the two multiply to one
                    // up to rounding.
                    w.ScaleD = 1 / w.ScaleS;
                    w.Family = "Cohen-Daubechies-Feauveau";
                    break;
                case WaveletName.v9per3:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.5, -0.5 }, 1);
                    w.Seq.Add(new double[] { 0.0125, 0.2375, 0.2375, 0.0125 }, 1);
                    w.ScaleS = Math.Sqrt(2);
                    w.Family = "HSV design";
                    break;
                case WaveletName.s_plus_p__4_2:
                case WaveletName.lc9per7_minus_m:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { 0.0625, -0.5625, -0.5625, 0.0625 }, 2);
                    w.Seq.Add(new double[] { 0.25, 0.25 }, 0);
                    w.ScaleS = Math.Sqrt(2);
                    w.Family = "S+P";
                    break;
                case WaveletName.s_plus_p__6_2:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -1.171875E-002, 9.765625E-002, -0.5859375, -0.5859375, 9.765625E-002, -1.171875E-002 }, 3);
                    w.Seq.Add(new double[] { 0.25, 0.25 }, 0);
                    w.ScaleS = Math.Sqrt(2);
                    w.Family = "S+P";
                    break;
                case WaveletName.s_plus_p__4_4:
                case WaveletName.lc13per7_minus_t:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { 0.0625, -0.5625, -0.5625, 0.0625 }, 2);
                    w.Seq.Add(new double[] { -3.125E-002, 0.28125, 0.28125, -3.125E-002 }, 1);
                    w.ScaleS = Math.Sqrt(2);
                    w.Family = "S+P";
                    break;
                case WaveletName.s_plus_p__2_plus_2_2:
                case WaveletName.lc5per11_minus_c:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -0.5, -0.5 }, 1);
                    w.Seq.Add(new double[] { 0.25, 0.25 }, 0);
                    w.Seq.Add(new double[] { 0.0625, -0.0625, -0.0625, 0.0625 }, 2);
                    w.ScaleS = Math.Sqrt(2);
                    w.Family = "S+P";
                    break;
                case WaveletName.tt:
                    w.Seq.Add(1, 0);
                    w.Seq.Add(new double[] { 1.171875E-002, -0.0859375, -0.5, 0.0859375, -1.171875E-002 }, 2);
                    // Only ScaleD changes here; ScaleS keeps the default 1/√2.
                    w.ScaleD = Math.Sqrt(2);
                    w.Family = "Le Gall-Tabatabai polynomial";
                    break;
                case WaveletName.lc2per6:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -1 }, 0);
                    w.Seq.Add(new double[] { 0.5 }, 0);
                    w.Seq.Add(new double[] { -0.25, 0, 0.25 }, 1);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    w.Family = "Reverse spline";
                    break;
                case WaveletName.lc2per10:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -1 }, 0);
                    w.Seq.Add(new double[] { 0.5 }, 0);
                    w.Seq.Add(new double[] { 0.4687500E-001, -0.34375, 0, 0.34375, -0.4687500E-001 }, 2);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    w.Family = "Reverse spline";
                    break;
                case WaveletName.lc5per11_minus_a:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -.5, -.5 }, 1);
                    w.Seq.Add(new double[] { 0.25, 0.25 }, 0);
                    w.Seq.Add(new double[] { 0.3125E-01, -0.3125E-01, -0.3125E-01, 0.3125E-01 }, 2);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    w.Family = "Low complexity";
                    break;
                case WaveletName.lc6per14:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { -1 }, 0);
                    w.Seq.Add(new double[] { -.625e-01, .5, .625e-01 }, 1);
                    w.Seq.Add(new double[] { 0.625e-01, -0.375, 0, 0.375, -0.625e-01 }, 2);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    w.Family = "Low complexity";
                    break;
                case WaveletName.lc13per7_minus_c:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { 0.625e-01, -0.5625, -0.5625, 0.625e-01 }, 2);
                    w.Seq.Add(new double[] { -0.625e-01, 0.3125, 0.3125, -0.625e-01 }, 1);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    w.Family = "Low complexity";
                    break;
                case WaveletName.e_spline:
                    w.Seq.Add(0, 0);
                    w.Seq.Add(new double[] { 0.0625, -0.5625, -0.5625, 0.0625 }, 2);
                    w.Seq.Add(new double[] { -0.0625, 0.3125, 0.3125, -0.0625 }, 1);
                    w.ScaleS = Math.Sqrt(2);
                    w.ScaleD = -1 / Math.Sqrt(2);
                    w.Family = "Low complexity";
                    break;
                default:
                    // Reached for Unknown and for any value without a case.
                    throw new WaveletTransformException("Unknown wavelet [" + WaveletName + "]");
            }
            
            return w;
        }

        /// <summary>
        /// Calls the longer Cascade overload and discards its x2 and psi outputs.
        /// </summary>
        protected static void Cascade(List<double[]> h, List<double[]> g, double[] dx, out double[]x1, out double[] phi)
        {
            double[] x2;
            double[] psi;
            Cascade(h, g, dx, out x1, out phi, out x2, out psi);
        }

        /// <summary>
        /// Returns filters or Cascade outputs for the scheme given by Seq, ScaleS and ScaleD.
        /// WaveletName only has to parse, since GetWavelet throws otherwise. Level is matched
        /// case-insensitively against "filters", "phi"/"phi1", "psi"/"psi1", "phi2", "psi2" or the
        /// empty string, and any other value throws. Seq is rewritten in place by the dual pass,
        /// and X is overwritten before use.
        /// </summary>
        public static System.Collections.Generic.List<double[]> WaveletInformation(string WaveletName, WaveletScheme Seq, double ScaleS, double ScaleD, string Level, double[] X)
        {
            bool RawCoeffs = WaveletName.ToLowerInvariant().Contains("2d");
            Wavelet w = GetWavelet(WaveletName);

            List<double[]> h1 = new List<double[]>() { new double[] { 1 }, new double[] { 1 } };
            List<double[]> g1 = new List<double[]>() { new double[] { 1 }, new double[] { 0 } };
            List<double[]> h2d = new List<double[]>() { new double[] { 1 }, new double[] { 1 } };
            List<double[]> g2d = new List<double[]>() { new double[] { 1 }, new double[] { 0 } };

            Seq2hg(Seq, ScaleS, ScaleD, false, ref h1, ref g1);
            Seq2hg(Seq, ScaleS, ScaleD, true, ref h2d, ref g2d);

            // Each X entry becomes 2 raised to its negative, so [0, 1, 3] becomes [1, 0.5, 0.125].
            // This happens to the caller's array even when Level is "filters".
            for (int i = 0; i < X.Length; i++) X[i] = Math.Pow(2, -X[i]);
            if (Level.ToLowerInvariant().CompareTo("filters") == 0)
            {
                // Eight arrays: the coefficients and then the offset array for plain h, plain g,
                // dual h and dual g.
                return new List<double[]>() { h1[0], h1[1], g1[0], g1[1], h2d[0], h2d[1], g2d[0], g2d[1] };
            }
            
            double[] xx1, phi, psi, xx2;
            switch (Level.ToLowerInvariant())
            {
                case "phi1":
                case "phi":
                    // Plain filters; returns the first pair of Cascade outputs.
                    Cascade(h1, g1, X, out xx1, out phi);
                    return new List<double[]>() { xx1, phi };
                case "psi1":
                case "psi":
                    // Same plain filters, but keeps the second pair of outputs.
                    Cascade(h1, g1, X, out xx1, out phi, out xx2, out psi);
                    return new List<double[]>() { xx2, psi };
                case "phi2":
                    // The "2" variants pass the dual filters to Cascade instead.
                    Cascade(h2d, g2d, X, out xx1, out phi);
                    return new List<double[]>() { xx1, phi };
                case "psi2":
                    Cascade(h2d, g2d, X, out xx1, out phi, out xx2, out psi);
                    return new List<double[]>() { xx2, psi };
                // Writes two lines to the console, then returns all four outputs of the plain
                // Cascade in the order x1, phi, x2, psi.
                case "":
                    {
                        Console.WriteLine("\nwavelet \"%s\" ", WaveletName);
                        Console.WriteLine("Filter lengths: %d/%d-tap\n", h1[0].Length, g1[0].Length);

                        Cascade(h1, g1, X, out xx1, out phi, out xx2, out psi);

                        return new List<double[]>(){ xx1, phi, xx2, psi };

                    }
                default:
                    throw new Exception("Invalid parameter");
            }
        }


        #endregion
        #region Wavelet transformations
        /// <summary>
        /// Border rules for Xfir. Only asym has its own path there; every other value, including
        /// sym and per, pads with zero rows.
        /// </summary>
        public enum BoundaryHandling
        {
            sym,		//symmetric, half-sample
	        asym,		//asymmetric, whole-sample
	        zpd,		//zero padding	 to 0 or mean
	        per,		//periodic
	        sp0,		//smooth padding of order 0
	        wsws,		//whole-sample symmetric projection
            hshs,		//half-sample symmetric projection
            wshs,		//symmetric on the whole-sample and half samples
            hsws		//half-sample symmetric projection
        }

        /// <summary>
        /// Filters each column of X down its rows with FIR taps B and offset Z, after extending the
        /// column past both ends, and returns a matrix of X's size. The result is Y[i] = Σk
        /// B[k]·X̃[i + Z - k], where X̃ is the extended column. For B = [a, b] and Z = 1 this is
        /// a·X[i + 1] + b·X[i]; for Z = 0 it is a·X[i] + b·X[i - 1].
        /// </summary>
        protected static Matrix Xfir(double[] B, int Z, Matrix X, BoundaryHandling Ext)
        {
            List<double> it = new List<double>();
            // A single tap with no offset needs no border handling. A zero tap gives a zero
            // matrix, any other tap scales X, and a unit tap returns new Matrix(X).
            if (B.Length == 1 && Z == 0)
            {
                if (B[0] == 0) return new Matrix(X.Rows, X.Columns);
                if (B[0] != 1) return X * B[0];
                return new Matrix(X);
            }
            Matrix Y = new Matrix(X.Rows, X.Columns);

            // The sum needs Nk = B.Length - 1 - Z rows before the first sample and Pk = Z rows
            // after the last, with negative values clamped to zero. For example, four taps with Z
            // = 2 give Nk = 1 and Pk = 2.
            int Nk = Math.Max(B.Length - 1 - Z, 0);	// tail of anti-causal part
            int Pk = Math.Max(Z, 0);		            // head of causal part
            switch (Ext)
            {
                // Extends by point symmetry about each end sample: each added row is 2·X[edge] -
                // X[mirror]. it_a holds the 1-based edge indices (Nk copies of 1, then the rows,
                // then Pk copies of Rows) and it_b the mirrored ones. Column [1, 2, 4, 7] with Nk
                // = 2 and Pk = 1 extends to [-2, 0, 1, 2, 4, 7, 10].
                case BoundaryHandling.asym:
                    it.Clear();
                    for (int i = 0; i < Nk; i++) it.Add(1);
                    for (int i = 1; i <= X.Rows; i++) it.Add(i);
                    for (int i = 0; i < Pk; i++) it.Add(X.Rows);
                    double[] it_a = it.ToArray();
                    double[] it_b;

                    // Mirror rows exist inside the signal only while both tails are shorter than
                    // the row count. Otherwise the else branch repeats the mirrored pattern.
                    if (Nk < X.Rows && Pk < X.Rows)
                    {
                        int X_rows = X.Rows;
                        it.Clear();
                        for (int i = Nk + 1; i >= 2; i--) it.Add(i);
                        for (int i = 1; i <= X_rows; i++) it.Add(i);
                        for (int i = X_rows - 1; i >= X_rows - Pk; i--) it.Add(i);
                        it_b = it.ToArray();
                    }
                    else
                    {
                        // it_b starts as one mirrored period 1..Rows, Rows-1..2, whose length is
                        // permod = 2·Rows - 2, or 1 when Rows is 1. p wraps indices into that
                        // period with DivRem, so tails of any length find a mirror row. Starting
                        // at Nk·(permod - 1), which is -Nk modulo permod, the first Nk values of p
                        // are the periodic positions just before row 1. With a single row every
                        // index maps to row 1, so each added row equals that row.
                        it.Clear();
                        for (int i = 1; i <= X.Rows; i++) it.Add(i);
                        for (int i = X.Rows - 1; i >= 2; i--) it.Add(i);
                        it_b = it.ToArray();
                        int permod = 2 * X.Rows - 2 + (X.Rows==1?1:0);
                        List<int> p = new List<int>();
                        int germod=0;
                        for (int i = Nk * (permod - 1); i <= Nk * permod - 1; i++)
                        {
                            Math.DivRem(i, permod, out germod);
                            p.Add(germod + 1);
                        }


                        for (int i = 1; i <= X.Rows; i++) p.Add(i);

                        for (int i = X.Rows; i <= X.Rows + Pk - 1; i++)
                        {
                            Math.DivRem(i, permod, out germod);
                            p.Add(germod + 1);
                        }

                        it.Clear();
                        for (int i = 0; i < p.Count; i++)
                            it.Add(it_b[p[i] - 1]);
                        it_b = it.ToArray();
                    }

                    // xsel has Nk + Rows + Pk rows. For the signal rows it_a and it_b are equal,
                    // so 2·x - x gives back the sample itself.
                    Matrix xsel = new Matrix(it_a.Length, X.Columns);
                    for (int i = 0; i < it_a.Length ; i++)
                        xsel.SetRow(i, 2 * X.GetRow((int)it_a[i]-1) - X.GetRow((int)it_b[i] - 1));

                    // A new filter for each column keeps one column's history out of the next.
                    // ProcessSamples runs the causal FIR y[n] = Σk B[k]·x[n - k] down the column.
                    for (int i = 0; i < X.Columns; i++)
                    {
                        MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter filt = new MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter(B);
                        xsel.SetColumn(i, (Vector)filt.ProcessSamples((double[])xsel.GetColumn(i)));
                    }

                    // Output row n uses extended rows n - B.Length + 1 through n, so skipping Z +
                    // Nk rows lines output row 0 up with Y[0]. The loop bounds here are 1-based.
                    for (int i = Z + Nk+1; i <= Z+Nk + (X.Rows); i++)
                        Y.SetRow(i-(Z+Nk+1), xsel.GetRow(i-1));
                    break;
                default:
                    // This path filters down each column with zero rows around the signal, then
                    // skips the Z + Nk rows of delay, as in the asym path.
                    Matrix xz = new Matrix(X.Rows + Nk + Pk, X.Columns);
                    // Signal rows start after the Nk leading zero rows, and the Pk rows at the end
                    // stay zero.
                    for (int i = 0; i < X.Rows; i++)
                        xz.SetRow(Nk + i, X.GetRow(i));
                    for (int i = 0; i < X.Columns; i++)
                    {
                        MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter filter = new MathNet.SignalProcessing.Filter.FIR.OnlineFirFilter(B);
                        xz.SetColumn(i, (Vector)filter.ProcessSamples((double[])xz.GetColumn(i)));
                    }
                    for (int i = 0; i < X.Rows; i++)
                        Y.SetRow(i, xz.GetRow(Z + Nk + i));
                    break;
            }
        
            return Y;
        }
        #endregion

        /// <summary>
        /// Forward transform with asym borders; a negative Level runs the inverse instead.
        /// </summary>
        public static double[] Wavelet1D(string WaveletName, int Level, double[] X)
        {
            return Wavelet1D(WaveletName, Level, X, BoundaryHandling.asym);
        }

        /// <summary>
        /// Runs |Level| levels of the lifting transform on X in place and returns the same array.
        /// For Level &gt; 0, each level splits the first xLength entries into even and odd samples,
        /// applies every step once while alternating between the two halves, scales, and stores the
        /// even-derived half first; the next level works only on that first half. Level &lt; 0
        /// undoes this, starting from the smallest block and doubling it. Level 0 throws.
        /// </summary>
        public static double[] Wavelet1D(string WaveletName, int Level, double[] X, BoundaryHandling Ext)
        {
            Wavelet w = GetWavelet(WaveletName);

            int NumSeq = w.Seq.Length;
            // isOdd is 1 when the step count is even. In that case the last step has no partner in
            // the paired loop and gets its own pass.
            int isOdd = NumSeq % 2 != 0 ? 0 : 1;

            int xLength = X.Length;

            if (Level == 0)
                throw new Exception("Level must be non-zero for transform.");
            // For a negative Level, 2^Level is below one, so both size checks pass for any length.
            // The inverse expects X.Length to be a multiple of 2^-Level; otherwise the int cast
            // truncates its starting block size.
            if (xLength % Math.Pow(2, Level) != 0)
                throw new Exception("Signal length " + xLength + " must be divisible by 2^" +
                    Level + "=" + Math.Pow(2, Level) + " rem=" + xLength % Math.Pow(2, Level) + ".");
            if (xLength < Math.Pow(2, Level))
                throw new Exception("Signal length too small for transform level.");

            if (Level >= 0)
            {
                for (int ii = 0; ii < Level; ii++)
                {
                    double[] X1 = new double[(int)(xLength / 2)];
                    double[] X2 = new double[(int)(xLength / 2)];
                    // X1 collects the odd-indexed samples, so [1, 2, 3, 4] gives [2, 4].
                    for (int i = 1; i < xLength; i += 2)
                        X1[i / 2] = X[i];
                    // Step 0 filters the odd half and adds the result to the even samples, which
                    // gives X2.
                    double[] X1_ = (double[])Xfir(w.Seq[0, 0],
                        (int)w.Seq[0, 1, 0], (Matrix)X1, Ext);

                    for (int i = 1; i < xLength; i += 2)
                        X2[i / 2] = X[i - 1] + X1_[(int)Math.Floor((double)i / 2)];

                    // Steps 1, 2, 3, … alternate: step i - 2 (odd index) lifts X1 from X2, then
                    // step i - 1 (even index) lifts X2 from the updated X1. This order matters
                    // because each update reads the other half's newest values. With three steps
                    // the loop runs once, with i = 3.
                    for (int i = 3; i <= NumSeq; i += 2)
                    {
                        X1_ = (double[])Xfir(w.Seq[i - 2, 0], (int)w.Seq[i - 2, 1, 0], (Matrix)X2, Ext);
                        for (int j = 0; j < X1.Length; j++) X1[j] += X1_[j];
                        X1_ = (double[])Xfir(w.Seq[i - 1, 0], (int)w.Seq[i - 1, 1, 0], (Matrix)X1, Ext);
                        for (int j = 0; j < X2.Length; j++) X2[j] += X1_[j];
                    }
                    // With an even step count, the last step has an odd index and is still
                    // pending; it updates X1 from X2.
                    if (isOdd == 1)
                    {
                        X1_ = (double[])Xfir(w.Seq[NumSeq - 1, 0],
                            (int)w.Seq[NumSeq - 1, 1, 0], (Matrix)X2, Ext);
                        for (int j = 0; j < X2.Length; j++) X1[j] += X1_[j];
                    }
                    // The scaled even-derived half goes to the front and the odd-derived half
                    // right after it, within the first xLength entries only. Entries written by
                    // earlier levels stay where they are.
                    for (int i = 0; i < X2.Length; i++)
                    {
                        X[i] = X2[i] * w.ScaleS;
                        X[X2.Length + i] = X1[i] * w.ScaleD;
                    }
                    // Halves the working length so the next level transforms only the first half;
                    // 8 samples at Level 3 are processed as 8, then 4, then 2.
                    xLength = (int)(0.5 * xLength);
                }
            }
            else
            {

                // Size of the smallest block: 8 samples at Level -2 start from xLength = 2 and
                // rebuild 4 entries, then 8.
                xLength = (int)(xLength * Math.Pow(2, Level));
                for (int ii = 1; ii <= -Level; ii++)
                {
                    int xtmp = 2 * xLength;
                    double[] X1 = new double[xLength];
                    double[] X2 = new double[xLength];
                    // Removes the scales first, the reverse of the forward order.
                    for (int i = 0; i < xLength; i++)
                        X2[i] = X[i] / w.ScaleS;
                    for (int i = xLength; i < xtmp; i++)
                        X1[i - xLength] = X[i] / w.ScaleD;

                    // Steps are undone in reverse order by subtracting the same filtered values:
                    // first the unpaired last step when the count is even, then the pairs from the
                    // end, and step 0 last. Each subtraction must see the other half exactly as it
                    // was when the forward step ran, which is why this order is required.
                    if (isOdd == 1)
                    {
                        double[] X1_ = (double[])Xfir(w.Seq[NumSeq - 1, 0], (int)w.Seq[NumSeq - 1, 1, 0],
                            (Matrix)X2, Ext);
                        for (int i = 0; i < X1.Length; i++) X1[i] -= X1_[i];
                    }
                    // i starts at NumSeq - isOdd, so only the paired steps are undone here. With
                    // three steps, i = 3 undoes step 2 and then step 1.
                    for (int i = NumSeq - isOdd; i >= 3; i -= 2)
                    {
                        double[] X1_ = (double[])Xfir(w.Seq[i - 1, 0], (int)w.Seq[i - 1, 1, 0],
                            (Matrix)X1, Ext);
                        for (int j = 0; j < X2.Length; j++) X2[j] -= X1_[j];
                        X1_ = (double[])Xfir(w.Seq[i - 2, 0], (int)w.Seq[i - 2, 1, 0],
                            (Matrix)X2, Ext);
                        for (int j = 0; j < X1.Length; j++) X1[j] -= X1_[j];
                    }

                    // Undoing step 0 recovers the even samples as X2 minus the filtered odd half;
                    // the odd samples are X1 itself.
                    double[] X_ = (double[])Xfir(w.Seq[0, 0], (int)w.Seq[0, 1, 0],
                        (Matrix)X1, Ext);
                    for (int i = 0; i <= xtmp; i += 2)
                    {
                        // Interleaves the halves: X2-derived values go to even indices and X1
                        // values to odd ones. For haar, [2.828, 1.414] at Level -1 comes back as
                        // [3, 1].
                        for (int j = 0; j < xLength; j++)
                        {
                            X[2 * j] = X2[j] - X_[j];
                            X[2 * j + 1] = X1[j];
                        }
                    }
                    // Doubles the block size for the next level.
                    xLength = xtmp;

                }
            }
            return X;
        }

        /// <summary>
        /// Two-dimensional form of Wavelet1D on a Matrix, transformed in place and returned, with
        /// diagnostic output on the console. A forward level first lifts along the row index,
        /// pairing rows 2i and 2i + 1 and stacking the results top then bottom, and then along the
        /// column index, left then right. The next level works on the top-left N[0]/2 × N[1]/2
        /// block. The inverse undoes the column pass before the row pass, and forward levels need
        /// both sizes divisible by 2^Level.
        /// </summary>
        public static Matrix Wavelet2D(string WaveletName, int Level, Matrix X,
            BoundaryHandling Ext, int Dim)
        {
            Wavelet w = GetWavelet(WaveletName);

            int NumSeq = w.Seq.Length;
            int isOdd = NumSeq % 2 != 0 ? 0 : 1;

            // N holds the current block size and is halved after each forward level.
            int[] N = new int[]{X.Rows, X.Columns};
            Console.WriteLine("N=[" + N[0] + "," + N[1] + "]");

            int[] m = new int[2];
            if (Level == 0)
                throw new Exception("Level must be non-zero for transform.");
            if (N[0] % Math.Pow(2, Level) != 0)
                throw new Exception("Signal length " + N[0] + "xM must be divisible by 2^" +
                    Level + "=" + Math.Pow(2, Level) + " rem=" + N[0] % Math.Pow(2, Level) + ".");
            if (N[1] % Math.Pow(2, Level) != 0)
                throw new Exception("Signal length Nx" + N[1] + " must be divisible by 2^" +
                    Level + "=" + Math.Pow(2, Level) + " rem=" + N[1] % Math.Pow(2, Level) + ".");
            if (N[0] < Math.Pow(2, Level))
                throw new Exception("Signal length " + N[0] + "xM too small for transform level.");
            if (N[1] < Math.Pow(2, Level))
                throw new Exception("Signal length Nx" + N[1] + " too small for transform level.");

            if (Level >= 0)
            {
                // Prints the steps to the console once, before the forward levels run.
                w.Seq.PrintAsString(Console.Out);
                for (int ii = 0; ii < Level; ii++)
                {
                    // i1 takes the odd rows of the block and i2 the even rows. Xfir filters down
                    // the first index, so this pass mixes values only along the row index.
                    double[,] i1 = new double[(int)(N[0] / 2), N[1]];
                    double[,] i2 = new double[(int)(N[0] / 2), N[1]];
                    for (int i = 0; i < N[0] / 2; i++)
                        for (int j = 0; j < N[1]; j++)
                            i1[i, j] = X[2 * i + 1,j];

                    // Same step order as Wavelet1D: step 0 lifts the even rows from the odd rows.
                    double[,] ff = (double[,])Xfir(w.Seq[0, 0], (int)w.Seq[0, 1, 0], (Matrix)i1, Ext);
                    for (int i = 0; i < N[0] / 2; i++)
                        for (int j = 0; j < N[1]; j++)
                            i2[i, j] = X[2 * i, j] + ff[i, j];
                    // The paired steps alternate between i1 and i2 as in Wavelet1D, each one
                    // reading the other half's newest values.
                    for (int i = 3; i <= NumSeq; i += 2)
                    {
                        ff = (double[,])Xfir(w.Seq[i - 2, 0], (int)w.Seq[i - 2, 1, 0], (Matrix)i2, Ext);
                        Console.Write("Xfiltered=");
                        ((Matrix)ff).PrintAsString(Console.Out);

                        for (int j = 0; j < N[0] / 2; j++)
                            for (int k = 0; k < N[1]; k++)
                                i1[j, k] += ff[j, k];

                        ff = (double[,])Xfir(w.Seq[i - 1, 0], (int)w.Seq[i - 1, 1, 0], (Matrix)i1, Ext);
                        for (int j = 0; j < N[0] / 2; j++)
                            for (int k = 0; k < N[1]; k++)
                                i2[j, k] += ff[j, k];
                    }
                    if (isOdd == 1)
                    {
                        ff = (double[,])Xfir(w.Seq[NumSeq - 1, 0], (int)w.Seq[NumSeq - 1, 1, 0], (Matrix)i2, Ext);
                        for (int j = 0; j < N[0] / 2; j++)
                            for (int k = 0; k < N[1]; k++)
                                i1[j, k] += ff[j, k];
                    }

                    // The top half gets the scaled even-row results and the bottom half the
                    // odd-row results.
                    for (int j = 0; j < N[0] / 2; j++)
                        for (int k = 0; k < N[1]; k++)
                        {
                            X[j, k] = i2[j, k] * w.ScaleS;
                            X[N[0] / 2 + j, k] = i1[j, k] * w.ScaleD;
                        }

                    // Second pass, transposed: row j of i1 holds column 2j + 1 of the block and
                    // row j of i2 holds column 2j, each over all N[0] rows. Filtering down the
                    // first index therefore runs along the original column index. Both arrays are
                    // read after the row pass has written X.
                    i1 = new double[N[1] / 2, N[0]];
                    i2 = new double[N[1] / 2, N[0]];
                    for (int j = 0; j < N[1] / 2; j++)
                        for (int k = 0; k < N[0]; k++)
                        {
                            i1[j, k] = X[k,2 * j + 1];
                            i2[j, k] = X[k, 2 * j];
                        }

                    // Step 0 lifts the even columns from the odd ones.
                    ff = (double[,])Xfir(w.Seq[0, 0], (int)w.Seq[0, 1, 0], (Matrix)i1,  Ext);
                    for (int j = 0; j < N[1] / 2; j++)
                        for (int k = 0; k < N[0]; k++)
                            i2[j, k] += ff[j, k];
                    for (int i = 3; i <= NumSeq; i += 2)
                    {
                        ff = (double[,])Xfir(w.Seq[i - 2, 0], (int)w.Seq[i - 2, 1, 0], (Matrix)i2, Ext);
                        for (int j = 0; j < N[1] / 2; j++)
                            for (int k = 0; k < N[0]; k++)
                                i1[j, k] += ff[j, k];

                        ff = (double[,])Xfir(w.Seq[i - 1, 0], (int)w.Seq[i - 1, 1, 0], (Matrix)i1, Ext);
                        for (int j = 0; j < N[1] / 2; j++)
                            for (int k = 0; k < N[0]; k++)
                                i2[j, k] += ff[j, k];
                    }

                    if (isOdd == 1)
                    {
                        ff = (double[,])Xfir(w.Seq[NumSeq - 1, 0], (int)w.Seq[NumSeq - 1, 1, 0], (Matrix)i2, Ext);
                        for (int j = 0; j < N[1] / 2; j++)
                            for (int k = 0; k < N[0]; k++)
                                i1[j, k] += ff[j, k];
                    }


                    // Transposes back: the left half gets the scaled even-column results and the
                    // right half the odd-column ones.
                    for (int j = 0; j < N[0]; j++)
                        for (int k = 0; k < N[1] / 2; k++)
                        {
                            X[j, k] = i2[k, j] * w.ScaleS;
                            X[j, N[1] / 2 + k] = i1[k, j] * w.ScaleD;
                        }

                    // The next level works on the top-left quarter.
                    N[0] /= 2;
                    N[1] /= 2;
                }
            }
            else
            {
                // Starting block size for the inverse: a 16 × 8 matrix at Level -2 starts from 4 ×
                // 2 and rebuilds 8 × 4, then 16 × 8.
                N[0] = (int)(Math.Pow(2, Level) * N[0]); // smaller N with negative Level
                N[1] = (int)(Math.Pow(2, Level) * N[1]);

                for (int ii = 1; ii <= -Level; ii++)
                {
                    Console.WriteLine("Level=" + ii + " N=[" + N[0] + "," + N[1] + "]");

                    // m is the block size this level rebuilds.
                    m[0] = 2 * N[0]; // twice as larger N with negative Level
                    m[1] = 2 * N[1];
                    // Columns are undone first, the reverse of the forward order. dx takes the
                    // left N[1] columns and dt the next N[1] columns, transposed so each row holds
                    // one column over all m[0] rows, and both are divided by their scales.
                    double[,] dt = new double[N[1], m[0]];
                    double[,] dx = new double[N[1], m[0]];

                    for (int i = 0; i < N[1]; i++)
                        for (int j = 0; j < m[0]; j++)
                        {
                            dx[i, j] = X[j, i] / w.ScaleS;
                            dt[i, j] = X[j, N[1] + i] / w.ScaleD;
                        }
                    // Steps are undone in reverse, as in Wavelet1D's inverse: the unpaired last
                    // step first, then the pairs from the end, then step 0.
                    if (isOdd == 1)
                    {
                        double[,] ff = (double[,])Xfir(w.Seq[NumSeq - 1, 0],
                            (int)w.Seq[NumSeq - 1, 1, 0], (Matrix)dx, Ext);
                        for (int i = 0; i < N[1]; i++)
                            for (int j = 0; j < m[0]; j++)
                                dt[i, j] -= ff[i, j];
                    }
                    for (int i = NumSeq - isOdd; i >= 3; i -= 2)
                    {
                        double[,] ff = (double[,])Xfir(w.Seq[i - 1, 0], (int)w.Seq[i - 1, 1, 0],
                            (Matrix)dt, Ext);
                        for (int j = 0; j < N[1]; j++)
                            for (int k = 0; k < m[0]; k++)
                                dx[j, k] -= ff[j, k];

                        ff = (double[,])Xfir(w.Seq[i - 2, 0], (int)w.Seq[i - 2, 1, 0],
                            (Matrix)dx, Ext);
                        for (int j = 0; j < N[1]; j++)
                            for (int k = 0; k < m[0]; k++)
                                dt[j, k] -= ff[j, k];
                    }

                    double[,] ff_ = (double[,])Xfir(w.Seq[0, 0], (int)w.Seq[0, 1, 0],
                        (Matrix)dt, Ext);
                    // Transposes back while interleaving: even columns get dx minus the filtered
                    // dt, and odd columns get dt.
                    for (int i = 0; i < m[0]; i++)
                        for (int j = 0; j < m[1] / 2; j++)
                        {
                            X[i, 2 * j] = dx[j, i] - ff_[j, i];
                            X[i, 2 * j + 1] = dt[j, i];
                        }

                    // Row pass: dx is the top N[0] rows and dt the next N[0] rows, each across the
                    // full m[1] width that the column pass just rebuilt.
                    dx = new double[N[0], m[1]];
                    dt = new double[N[0], m[1]];

                    for (int i = 0; i < N[0]; i++)
                        for (int j = 0; j < m[1]; j++)
                        {
                            dx[i, j] = X[i, j] / w.ScaleS;
                            dt[i, j] = X[N[0] + i, j] / w.ScaleD;
                        }
                    if (isOdd == 1)
                    {
                        double[,] ff = (double[,])Xfir(w.Seq[NumSeq - 1, 0],
                            (int)w.Seq[NumSeq - 1, 1, 0], (Matrix)dx, Ext);
                        for (int i = 0; i < N[0]; i++)
                            for (int j = 0; j < m[1]; j++)
                                dt[i, j] -= ff[i, j];
                    }

                    for (int i = NumSeq - isOdd; i >= 3; i -= 2)
                    {
                        double[,] ff = (double[,])Xfir(w.Seq[i - 1, 0],
                            (int)w.Seq[i - 1, 1, 0], (Matrix)dt, Ext);
                        for (int j = 0; j < N[0]; j++)
                            for (int k = 0; k < m[1]; k++)
                                dx[j, k] -= ff[j, k];

                        ff = (double[,])Xfir(w.Seq[i - 2, 0],
                            (int)w.Seq[i - 2, 1, 0], (Matrix)dx, Ext);
                        for (int j = 0; j < N[0]; j++)
                            for (int k = 0; k < m[1]; k++)
                                dt[j, k] -= ff[j, k];
                    }
                    double[,] ff2 = (double[,])Xfir(w.Seq[0, 0], (int)w.Seq[0, 1, 0],
                        (Matrix)dt, Ext);
                    // Interleaves rows: even rows get dx minus the filtered dt, and odd rows get
                    // dt.
                    for (int i = 0; i < m[0] / 2; i++)
                        for (int j = 0; j < m[1]; j++)
                        {
                            X[2 * i, j] = dx[i, j] - ff2[i, j];
                            X[2 * i + 1, j] = dt[i, j];
                        }

                    // The rebuilt block size becomes the input size for the next level.
                    N[0] = m[0];
                    N[1] = m[1];

                }
            }
            return X;
        }
    }
}
