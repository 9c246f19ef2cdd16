/*
 * Builds lifting-scheme wavelets and runs them as decimated 1D and 2D transforms. GetWavelet turns
 * a name into a Wavelet: an ordered WaveletScheme of lifting steps, each a filter array plus a
 * one-element shift array, and two output scales. ParseWaveletName first normalizes string
 * spellings of the name. Wavelet1D and Wavelet2D split the samples into an even half (x1 or L) and
 * an odd half (x2 or U) and pass every step through Xfir. Even-positioned steps add filtered odds
 * to the evens, odd-positioned steps add filtered evens to the odds, and then both halves are
 * scaled; the inverse replays the steps backwards with subtraction. Seq2hg and Lp_Lift fold the
 * same steps into an equivalent filter pair h and g, with SeqDual converting a scheme for the dual
 * pair; the transforms overwrite the caller's array or Matrix in place, and the dual path rewrites
 * the WaveletScheme object it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using MathNet.SignalProcessing;
using MathNet.SignalProcessing.Filter.FIR;

namespace ValleVik.Model
{
    public partial class WaveletTransform_Decimated
    {
        /// <summary>
        /// Several members are aliases that GetWavelet sends to the same case, for example haar,
        /// d1, db1, sym1, spline1_1 and rspline1_1. ParseWaveletName maps strings onto these member
        /// names with Enum.TryParse, so renaming a member changes which strings are accepted.
        /// Unknown is what the parser returns for an unmatched string; GetWavelet has no case for
        /// it and throws.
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
        };

        /// <summary>
        /// Chooses how Xfir treats samples beyond the signal ends. Only asym has its own branch
        /// there, which extends the signal by point reflection about each end sample; every other
        /// member takes Xfir's default branch, which pads with zeros.
        /// </summary>
        public enum BoundaryHandling
        {
            sym,
            asym,
            zpd,
            per,
            sp0,
            wsws,
            hshs,
            wshs,
            hsws
        }

        /// <summary>
        /// Result of GetWavelet. Seq holds the lifting steps in order, ScaleS multiplies the even
        /// (low) half and ScaleD the odd (high) half after the last step, and the inverse
        /// transforms divide by them first. Because WaveletScheme is a class, copying a Wavelet
        /// copies only the reference, so both copies see in-place changes such as those SeqDual
        /// makes.
        /// </summary>
        public struct Wavelet
        {
            public WaveletScheme Seq;
            public double ScaleS;
            public double ScaleD;
            public string Family;
        }

        /// <summary>
        /// Table of lifting steps. Each row is a list of arrays, and every scheme built in
        /// GetWavelet uses two per row: the filter coefficients at [row, 0] and a one-element shift
        /// at [row, 1]. Rows live in the private data list, which the Add, Insert, indexer,
        /// RemoveAt and Length members here all use; the indexer and RemoveAt hide the inherited
        /// ones with new, so the inherited List storage and its Count are not touched by them. Use
        /// Length for the number of steps.
        /// </summary>
        public class WaveletScheme : List<List<double[]>>
        {
            private List<List<double[]>> data;

            public int Length
            {
                get { return data.Count; }
            }

            public WaveletScheme()
            {
                data = new List<List<double[]>>();
            }

            /// <summary>
            /// Copies only the outer list: the row lists and their arrays stay shared with w, so
            /// changing a coefficient or shift through either scheme shows in both, while adding or
            /// removing rows affects only one. Seq2hg uses this to append a padding row to its copy
            /// without growing the caller's scheme.
            /// </summary>
            public WaveletScheme(WaveletScheme w)
            {
                data = new List<List<double[]>>();
                data.AddRange(w.data);
            }

            /// <summary>
            /// Builds rows × columns zero-length arrays; each must be replaced with a real array
            /// before an element can be set through the three-index indexer.
            /// </summary>
            public WaveletScheme(int rows, int columns)
            {
                data = new List<List<double[]>>();
                for (int r = 0; r < rows; r++)
                {
                    data.Add(new List<double[]>());
                    for (int c = 0; c < columns; c++)
                        data[data.Count - 1].Add(new double[0]);
                }
            }

            /// <summary>
            /// Same shape, but each array holds depth zeros, so elements can be written at once
            /// with this[x, y, z].
            /// </summary>
            public WaveletScheme(int rows, int columns, int depth)
            {
                data = new List<List<double[]>>();
                for (int r = 0; r < rows; r++)
                {
                    data.Add(new List<double[]>());
                    for (int c = 0; c < columns; c++)
                        data[data.Count - 1].Add(new double[depth]);
                }
            }

            /// <summary>
            /// Each overload appends one step as the pair {d1, d2}, wrapping a scalar argument in a
            /// one-element array; in GetWavelet d1 is the filter and d2 the shift. Array arguments
            /// are stored by reference, so later changes to them reach the scheme.
            /// </summary>
            public void Add(double d1, double d2)
            {
                data.Add(new List<double[]> { new[] { d1 }, new[] { d2 } });
            }

            public void Add(double[] d1, double d2)
            {
                data.Add(new List<double[]> { d1, new[] { d2 } });
            }

            public void Add(double d1, double[] d2)
            {
                data.Add(new List<double[]> { new[] { d1 }, d2 });
            }

            public void Add(double[] d1, double[] d2)
            {
                data.Add(new List<double[]> { d1, d2 });
            }

            /// <summary>
            /// Puts a step before index i and moves later steps up by one; SeqDual calls it with i
            /// = 0 to prepend an all-zero step.
            /// </summary>
            public void Insert(int i, double[] d1, double[] d2)
            {
                data.Insert(i, new List<double[]> { d1, d2 });
            }

            /// <summary>
            /// Row access by step index. With the two- and three-index forms below, [s, 0] is the
            /// filter of step s, [s, 1, 0] its shift and [s, 0, k] one coefficient. Out-of-range
            /// indices throw from the underlying List or array.
            /// </summary>
            public new List<double[]> this[int x]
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

            /// <summary>
            /// Removes a step from data; SeqDual removes step 0 this way when its filter is all
            /// zeros.
            /// </summary>
            public new void RemoveAt(int index)
            {
                data.RemoveAt(index);
            }

            /// <summary>
            /// Writes one text line per step, each array as "[v1 v2 ]" followed by a tab; for the
            /// spline2_2 scheme the second line reads "[-0.5 -0.5 ]" then "[1 ]". Numbers use the
            /// default double-to-string formatting of the current culture.
            /// </summary>
            public void PrintAsString(TextWriter writer)
            {
                for (int r = 0; r < data.Count; r++)
                {
                    for (int c = 0; c < data[r].Count; c++)
                    {
                        writer.Write("[");
                        for (int k = 0; k < data[r][c].Length; k++)
                            writer.Write(data[r][c][k] + " ");
                        writer.Write("]\t");
                    }
                    writer.WriteLine();
                }
            }
        }

        protected static void SeqDual(ref WaveletScheme Seq, ref double ScaleS,
            ref double ScaleD)
        {
            int Len = Seq.Length;
            // Arrays are rewritten in place, so every holder of these step arrays sees the new
            // values.
            for (int stage = 0; stage < Len; stage += 1)
            {
                // shift of each step
                for (int i = 0; i < Seq[stage, 1].Length; i += 1)
                    Seq[stage, 1, i] = -(Seq[stage, 1, i] - Seq[stage, 0].Length + 1d);

                // negate and reverse the filter
                for (int i = 0; i < Seq[stage, 0].Length; i += 1)
                    Seq[stage, 0, i] = (Seq[stage, 0, i])*(-1d);
                // Negating and reversing together with the new shift mirrors each step around the
                // current sample. A step [a b] at shift 1 reads x[i+1] and x[i]; after conversion
                // it is [-b -a] at shift 0, which reads x[i] and x[i-1].
                Array.Reverse(Seq[stage, 0]);
            }

            // check if the first filter is null
            int first;
            // first reaches the filter length only when every coefficient of step 0 is zero; a
            // -0.0 left by the negation compares equal to 0. Seq2hg and the transforms apply
            // even-positioned steps to one half and odd-positioned steps to the other, and the
            // conversion swaps those roles. Removing a leading zero step or inserting one shifts
            // every step's position by one, so each step lands on the other half.
            for (first = 0; first < Seq[0,0].Length; first += 1)
            {
                if (Seq[0, 0][first] != 0d)
                    break;
            }
            // if it's null remove it, otherwise add a null step in front
            if (first == Seq[0, 0].Length)
                Seq.RemoveAt(0);
            else
                Seq.Insert(0, new[] { 0d }, new[] { 0d });

            // reciprocate scaling parameters (after converting from dual)
            ScaleS = 1d/ScaleS;
            ScaleD = 1d/ScaleD;
        }

        /// <summary>
        /// Full linear convolution: h[n] is the sum of f[k]*g[n-k] over the k where both indices
        /// are valid, which gives f.Length + g.Length - 1 values; f = [1, 2] with g = [1, 1] gives
        /// [1, 3, 2]. The inner loop stops once k passes n, because every later k would index g
        /// below zero. An empty f or g yields zeros one shorter than the other input, and two empty
        /// inputs make the array size -1, which throws.
        /// </summary>
        public static double[] Convolution(double[] f, double[] g)
        {
            double[] h = new double[f.Length + g.Length - 1];
    
            for (int n = 0; n < h.Length; n++)
            {
                for (int k = 0; k < f.Length; k++)
                {
                    if (n - k < g.Length)
                    {
                        if (k > n)
                            break;
                        h[n] += f[k]*g[n - k];
                    }
                }
            }
            return h;
        }

        /// <summary>
        /// Sums f[k]*g[n+1-k], that is, the convolution advanced by one sample. The result has the
        /// same length as Convolution. Terms whose g index leaves the array are skipped, and the
        /// loop stops at the first k that exceeds n+1.
        /// </summary>
        public static double[] DeConvolution(double[] f, double[] g)
        {
            // For f = [1, 2] and g = [1, 1] this yields [3, 2, 0]: Convolution's [1, 3, 2] moved
            // one place toward index 0, with a zero entering at the end.
            double[] h = new double[f.Length + g.Length - 1];

            for (int n = 0; n < h.Length; n++)
            {
                for (int k = 0; k < f.Length; k++)
                {
                    if (n + 1 - k >= g.Length)
                        continue;
                    if (k > n + 1)
                        break;
                    h[n] += f[k] * g[n + 1 - k];
                }
            }
            return h;
        }

        /// <summary>
        /// One lifting step on filters: returns h plus s convolved with the step filter sd
        /// upsampled by two. Each argument is a list of two arrays, {coefficients, [shift]}. The
        /// shift is the position of the first coefficient counted downward, so in a common buffer a
        /// filter with a larger shift starts earlier. Near-zero coefficients are trimmed from both
        /// ends of the result, and if every coefficient is below 1e-12 in size the result becomes
        /// {[0], [0]}. Seq2hg alternates this call between its h and g.
        /// </summary>
        protected static List<double[]> Lp_Lift(List<double[]> h, List<double[]> s,
            List<double[]> sd)
        {
            // up-sample, such that
            // sd={[a b],[n]} => sdtemp=[a 0 b], n-(a-1)
            double[] newS = new double[2 * sd[0].Length - 1];
            int i;
            for (i = 0; i < sd[0].Length; ++i)
                newS[i * 2] = sd[0][i];

            // convolve upscaled s_d with h_t
            newS = Convolution(s[0], newS);

            // FIND THE RESULTING ARRAY SIZE AND SHIFT:
            // s_dual's shift
            double newSShift = s[1][0] + sd[1][0] * 2d;
            // new array full size
            double newSize = Math.Max(h[1][0], newSShift);
            // (old) array start - d end > shift d-s
            int destPad = (int)(h[1][0] - h[0].Length - newSShift + newS.Length);
            // destPad is how far newS reaches past the end of h. h ends at slot newSize - h[1][0]
            // + h[0].Length - 1 and newS at newSize - newSShift + newS.Length - 1. A negative
            // value means h already reaches further, so no extra room is added.
            if (destPad < 0)
                destPad = 0;

            // Common buffer in which slot p stands for position newSize - p, with the larger of
            // the two shifts at slot 0. Haar trace from Seq2hg's first step: h = {[1],[0]}, s =
            // {[1],[1]} and sd = {[1],[0]} give newS = [1], newSShift = 1, newSize = 1 and destPad
            // 0. hTemp is then [0, 1], and newS adds 1 at slot 0, making [1, 1].
            double[] hTemp = new double[(int)(newSize - h[1][0]) + h[0].Length + destPad];
            // pad with zeros in front
            for (i = 0; i < h[0].Length; i++)
                hTemp[(int)(newSize - h[1][0]) + i] = h[0][i];

            // create a second padded matrix: positions of the new convolution
            int[] newPos = new int[newS.Length];
            // newS starts at slot newSize - newSShift, which is 0 when newS has the larger shift.
            for (i = 0; i < newS.Length; ++i)
                newPos[i] = (int)(newSize - newSShift + i);

            // add newS elements to hTemp
            for (i = 0; i < newPos.Length; ++i)
                hTemp[newPos[i]] += newS[i];

            // maximum and maximum absolute value
            double hTemp_min = double.MinValue;
            double hTemp_max = double.MinValue;
            // After this loop hTemp_min holds the largest absolute coefficient, which both zero
            // tests below use as their reference.
            for (i = 0; i < hTemp.Length; ++i)
            {
                if (hTemp[i] > hTemp_max)
                    hTemp_max = hTemp[i];
                if (Math.Abs(hTemp[i]) > hTemp_min)
                    hTemp_min = Math.Abs(hTemp[i]);
            }

            List<double[]> hOut;
            // If the largest magnitude is under 1e-12, the result collapses to the single
            // coefficient 0 at shift 0. A step that cancels everything therefore yields a zero
            // filter rather than an empty array.
            if (hTemp_min < 1e-12)
            {
                hOut = new List<double[]>();
                hOut.Add(new[] { 0d });
                hOut.Add(new[] { 0d });

                h = hOut;
            } else
            {
                // trim near-zero coefficients from both ends
                int hStart = -1, hEnd = -1;
                // Finds the first and last coefficients larger than 1e-10 times the largest
                // magnitude. Small values between them stay, so only the ends are trimmed. The
                // largest entry has a ratio of 1, so at least one entry passes and hStart and hEnd
                // always end up set.
                for (i = 0; i < hTemp.Length; ++i)
                {
                    if (Math.Abs(hTemp[i]) / hTemp_min > 1e-10)
                    {
                        if (hStart == -1)
                        {
                            hStart = i;
                            if (hEnd == -1)
                                hEnd = i;
                        } else
                            hEnd = i;
                    }
                }

                // The new shift equals newSize - hStart, because dropping leading slots lowers the
                // position of the first kept coefficient. In the Haar trace nothing is trimmed and
                // the shift is 1.
                hOut = new List<double[]> { new double[hEnd - hStart + 1], 
                    new[] { newSize - (hStart + 1) + 1 }};

                for (i = hStart; i <= hEnd; i++)
                {
                    hOut[0][i - hStart] = hTemp[i];
                }

                h = hOut;
            }

            return h;
        }

        /// <summary>
        /// Folds a lifting scheme into its equivalent filter pair, returned through the ref
        /// arguments as {coefficients, [shift]}. The even-positioned steps build h and the
        /// odd-positioned steps build g, each using the other, and then h and g are multiplied by
        /// ScaleS and ScaleD. With Dual set, the scheme first goes through SeqDual, which rewrites
        /// the caller's Seq object, and the final filters are mirrored back. For haar the result is
        /// h = [1/√2, 1/√2] and g = [-1/√2, 1/√2], both at shift 1.
        /// </summary>
        public static void Seq2hg(WaveletScheme Seq, double ScaleS, double ScaleD, bool Dual,
            ref List<double[]> h, ref List<double[]> g)
        {
            WaveletScheme fSeq = null;

            if (Dual)
                SeqDual(ref Seq, ref ScaleS, ref ScaleD);

            // A shallow copy, so the padding row below does not grow Seq. The loop takes the steps
            // two at a time and needs an even count; a trailing zero step supplies it and adds
            // only zeros to g.
            fSeq = new WaveletScheme(Seq);

            if (Seq.Length % 2 != 0)
                fSeq.Add(new[] { 0d }, new[] { 0d });

            // initial
            h = new List<double[]> { new[] { 1d }, new[] { 0d } };
            // Starting filters: h is 1 at shift 0 and g is 1 at shift 1, one position apart; each
            // step then lifts one of them by the other.
            g = new List<double[]> { new[] { 1d }, new[] { 1d } };

            // lifting
            for (int i = 0; i < fSeq.Length; i += 2)
            {
                // Order matters: g's update uses the h just produced, just as each step of the
                // transform works on the output of the one before.
                h = Lp_Lift(h, g, fSeq[i]);
                g = Lp_Lift(g, h, fSeq[i + 1]);
            }

            // normalize
            for (int i = 0; i < h[0].Length; i++)
                h[0][i] *= ScaleS;
            for (int i = 0; i < g[0].Length; i++)
                g[0][i] *= ScaleD;

            // Undoes SeqDual's mirroring on the finished filters: shift s becomes len - 1 - s and
            // the coefficients are reversed, this time without negation.
            if (Dual)
            {
                for (int i = 0; i < h[1].Length; i++)
                    h[1][i] = -(h[1][i] - h[0].Length + 1);
                Array.Reverse(h[0]);

                for (int i = 0; i < g[1].Length; i++)
                    g[1][i] = -(g[1][i] - g[0].Length + 1);
                Array.Reverse(g[0]);
            }
        }

        /// <summary>
        /// Takes the names that GetWavelet(string) takes.
        /// </summary>
        public static List<double[]>[] GetWaveletFilters(string WaveletName)
        {
            return GetWaveletFilters(ParseWaveletName(WaveletName));
        }

        /// <summary>
        /// Returns [h, g, hDual, gDual], each {coefficients, [shift]} from Seq2hg. The plain pair
        /// must be computed first: the dual call runs SeqDual on wave.Seq and rewrites it, so
        /// swapping the two calls would change the plain result. The starting values of the four
        /// lists are replaced through ref. Unknown names throw from GetWavelet.
        /// </summary>
        public static List<double[]>[] GetWaveletFilters(
            WaveletTransform_Decimated.WaveletName WaveletName)
        {
            Wavelet wave = GetWavelet(WaveletName);
            List<double[]> h = new List<double[]> { new[] { 1d }, new[] { 1d } };
            List<double[]> g = new List<double[]> { new[] { 1d }, new[] { 1d } };
            List<double[]> hDual = new List<double[]> { new[] { 1d }, new[] { 1d } };
            List<double[]> gDual = new List<double[]> { new[] { 1d }, new[] { 1d } };

            Seq2hg(wave.Seq, wave.ScaleS, wave.ScaleD, false, ref h, ref g);
            Seq2hg(wave.Seq, wave.ScaleS, wave.ScaleD, true, ref hDual, ref gDual);

            return new[] { h, g, hDual, gDual };
        }

        /// <summary>
        /// Accepts aliases: "bior" becomes "spline" before lowercasing, so only lowercase "bior" is
        /// rewritten. Then "2d" and spaces are removed. For example, "cdf9per7 2D" resolves to
        /// cdf9per7 and "bior2_2" to spline2_2. Unknown names throw WaveletTransformException.
        /// </summary>
        public static Wavelet GetWavelet(string WaveletName)
        {
            return GetWavelet(ParseWaveletName(WaveletName));
        }

        /// <summary>
        /// The WaveletName of a name as GetWavelet(string) takes it, also in the written form of
        /// DWTWaveletTransform: "S+P (2,2)" gives s_plus_p__2_2, "CDF 9/7" cdf9per7, "LC 9/7-M"
        /// lc9per7_minus_m, "spline2.2" spline2_2 and "E-spline" e_spline. Unknown names give WaveletName.Unknown.
        /// </summary>
        private static WaveletName ParseWaveletName(string WaveletName)
        {
            // A null name throws NullReferenceException here, at the first Replace.
            WaveletName = WaveletName.Replace("bior", "spline");
            WaveletName = WaveletName.ToLowerInvariant().Replace("2d", "").Replace(" ", "");
            WaveletName = WaveletName.Replace("+", "_plus_").Replace("/", "per").Replace("(", "__")
                .Replace(",", "_").Replace(".", "_").Replace(")", "").Replace("-", "_minus_").Replace("e_minus_spline", "e_spline");
            WaveletTransform_Decimated.WaveletName name;
            // Enum.TryParse without ignoreCase compares member names exactly, which is why the
            // name is lowercased first. It also accepts a string of digits and returns the member
            // with that number, so "0" gives haar. A number outside the enum also succeeds, and
            // GetWavelet then rejects the value in its default case.
            if (!Enum.TryParse(WaveletName, out name))
                name = WaveletTransform_Decimated.WaveletName.Unknown;
            return name;
        }

        public static Wavelet GetWavelet(WaveletName WaveletName)
        {
            // Defaults that a case keeps unless it overrides them: both scales 1/√2 and Family
            // "Spline". Each call builds a new scheme with new arrays, so a caller that rewrites
            // its result, for example through SeqDual, does not affect later calls.
            Wavelet wave = new Wavelet 
            { 
                Seq = new WaveletScheme(),
                ScaleS = (1.0d/Math.Sqrt(2.0d)),
                ScaleD = (1.0d/Math.Sqrt(2.0d))
            };
            wave.Family = "Spline";

            // Each Add appends one step as (filter, [shift]), and Xfir applies it as out[i] = sum
            // over k of filter[k]*x[i + shift - k]. Steps at even positions (0, 2, ...) add a
            // filtered odd half to the even half; steps at odd positions add a filtered even half
            // to the odd half. Many cases start with the all-zero step {0}@0, so that their first
            // real step lands on an odd position.
            switch (WaveletName)
            {
                case WaveletName.haar:
                case WaveletName.d1:
                case WaveletName.db1:
                case WaveletName.sym1:
                case WaveletName.spline1_1:
                case WaveletName.rspline1_1:
                    // Haar on X = [3, 1]: step 0 gives x1 = 3 + 1 = 4 and step 1 gives x2 = 1 -
                    // 0.5*4 = -1. The scales then give 4/√2 ≈ 2.83 and -1*(-√2) ≈ 1.41, that is (a
                    // + b)/√2 and (a - b)/√2.
                    wave.Seq.Add(new[] { 1d }, new[] { 0d });
                    wave.Seq.Add(new[] { -0.5 }, new[] { 0d });
                    wave.ScaleD = -Math.Sqrt(2);
                    wave.Family = "Haar";
                    break;

                case WaveletName.d2:
                case WaveletName.db2:
                case WaveletName.sym2:
                    wave.Seq.Add(new[] { Math.Sqrt(3) }, new[] { 0d });
                    wave.Seq.Add(new[] { -Math.Sqrt(3)/4, (2-Math.Sqrt(3))/4 }, new[] { 0d });
                    // A one-tap filter at shift 1 reads the next even sample, so this step adds
                    // -x1[i+1] to x2[i].
                    wave.Seq.Add(new[] { -1d }, new[] { 1d });
                    wave.ScaleS = (Math.Sqrt(3) - 1) / Math.Sqrt(2);
                    wave.ScaleD = (Math.Sqrt(3) + 1) / Math.Sqrt(2);
                    wave.Family = "Daubechies";
                    break;
                case WaveletName.d3:
                case WaveletName.db3:
                case WaveletName.sym3:
                    wave.Seq.Add(new[] { 2.425497243912336 }, new[] { 0d });
                    wave.Seq.Add(new[] { -0.3523876576801823, 0.0793394561587384 }, 
                        new[] { 0d }); //%=0.07934;
                    wave.Seq.Add(new[] { 0.5614149091879961, -2.895347454364897 }, new[] { 2d });
                    wave.Seq.Add(new[] { -0.0197505292372931 }, new[] { -2d });
                    wave.ScaleS = 0.4318799914853075;
                    wave.ScaleD = 2.315458043242135;
                    wave.Family = "Daubechies";
                    break;
                case WaveletName.d4:
                case WaveletName.db4:
                    // A negative shift reaches back: this step adds 0.3222758879971411 times
                    // x2[i-1] to x1[i], and the value for i = 0 comes from Xfir's boundary
                    // extension.
                    wave.Seq.Add(new[] { 0.3222758879971411 }, new[] { -1d });
                    wave.Seq.Add(new[] { 0.3001422587485443, 1.117123605160594 }, new[] { 1d });
                    wave.Seq.Add(new[] { -0.1176480867984784, 0.0188083527262439 }, new[] { -1d });
                    wave.Seq.Add(new[] { -0.6364282711906594, -2.13181671275522 }, new[] { 1d });
                    wave.Seq.Add(new[] { 0.024791238157195, -0.1400392377326117, 0.4690834789110281 },
                        new[] { 2d });
                    wave.ScaleS = 1.3621667200737697;
                    wave.ScaleD = 0.7341245276832514;
                    wave.Family = "Daubechies";
                    break;
                case WaveletName.d5:
                case WaveletName.db5:
                    wave.Seq.Add(new[] { 0.2651451428113514 }, new[] { -1d });
                    wave.Seq.Add(new[] { -0.2477292913288009, -0.9940591341382633 }, new[] { 1d });
                    wave.Seq.Add(new[] { -0.2132742982207803, 0.5341246460905558 }, new[] { 1d });
                    wave.Seq.Add(new[] { 0.7168557197126235, -0.2247352231444452 }, new[] { -1d });
                    wave.Seq.Add(new[] { -0.0121321866213973, 0.0775533344610336 }, new[] { 3d });
                    wave.Seq.Add(new[] { 0.035764924629411 }, new[] { -3d });
                    wave.ScaleS = 1.3101844387211246;
                    wave.ScaleD = 0.7632513182465389;
                    wave.Family = "Daubechies";
                    break;
                case WaveletName.d6:
                case WaveletName.db6:
                    wave.Seq.Add(new[] { 4.434468300039122 }, new[] { 0d });
                    wave.Seq.Add(new[] { -0.214593449940913, 0.0633131925095066 },
                        new[] { 0d }); //short=6.331e-02
                    wave.Seq.Add(new[] { 4.493113175364163, -9.970015617571832 }, new[] { 2d });
                    wave.Seq.Add(new[] { -0.0574139367993266, 0.0236634936395882 },
                        new[] { -2d }); //short=2.366e-02
                    wave.Seq.Add(new[] { 0.6787843541162683, -2.3564970162896977 }, new[] { 4d });
                    wave.Seq.Add(new[] { -0.0071835631074942, 0.0009911655293238 }, new[] { -4d });
                    wave.Seq.Add(new[] { -0.0941066741175849 }, new[] { 5d });
                    wave.ScaleS = 0.3203624223883869;
                    wave.ScaleD = 3.121464722812166;
                    wave.Family = "Daubechies";
                    break;
                case WaveletName.sym4:
                    wave.Seq.Add(new[] { -0.3911469419700402 }, new[] { 0d });
                    wave.Seq.Add(new[] { 0.3392439918649451, 0.1243902829333865 }, new[] { 0d });
                    wave.Seq.Add(new[] { -0.1620314520393038, 1.419514852233473 }, new[] { 1d });
                    wave.Seq.Add(new[] { -0.1459830772565225, -0.4312834159749964 }, new[] { 1d });
                    wave.Seq.Add(new[] { 1.049255198049293 }, new[] { -1d });
                    wave.ScaleS = 0.6366587855802818;
                    wave.ScaleD = 1.5707000714496564;
                    wave.Family = "Symlet";
                    break;
                case WaveletName.sym5:
                    wave.Seq.Add(new[] { 0.9259329171294208 }, new[] { 0d });
                    wave.Seq.Add(new[] { -0.1319230270282341, -0.4985231842281166 }, new[] { 1d });
                    wave.Seq.Add(new[] { 1.452118924420613, 0.4293261204657586 }, new[] { 0d });
                    wave.Seq.Add(new[] { -0.2804023843755281, 0.0948300395515551 }, new[] { 0d });
                    wave.Seq.Add(new[] { -0.7680659387165244, -1.9589167118877153 }, new[] { 1d });
                    wave.Seq.Add(new[] { 0.1726400850543451 }, new[] { 0d });
                    wave.ScaleS = 0.4914339446751972;
                    wave.ScaleD = 2.0348614718930915;
                    wave.Family = "Symlet";
                    break;
                case WaveletName.sym6:
                    wave.Seq.Add(new[] { -0.2266091476053614 }, new[] { 0d });
                    wave.Seq.Add(new[] { 0.2155407618197651, -1.2670686037583443 },
                        new[] { 0d });
                    wave.Seq.Add(new[] { -4.25515842260484, 0.5047757263881194 }, new[] { 2d });
                    wave.Seq.Add(new[] { 0.2331599353469357, 0.0447459687134724 }, new[] { -2d });
                    wave.Seq.Add(new[] { 6.6244572505007815, -18.38900085396937 },
                        new[] { 4d });
                    wave.Seq.Add(new[] { -0.0567684937266291, 0.1443950619899142 }, new[] { -4d });
                    wave.Seq.Add(new[] { -5.511934418065451 }, new[] { 5d });
                    wave.ScaleS = -0.598548374258121;
                    wave.ScaleD = -1.670708739689526;
                    wave.Family = "Symlet";
                    break;
                case WaveletName.coif1:
                    wave.Seq.Add(new[] { -4.645751311048177 }, new[] { 0d });
                    wave.Seq.Add(new[] { 0.205718913884, 0.1171567416519999 },
                        new[] { 0d });
                    wave.Seq.Add(new[] { 0.6076252184992341, -7.468626966435207 },
                        new[] { 2d });
                    wave.Seq.Add(new[] { -0.0728756555332089 }, new[] { -2d });
                    wave.ScaleS = -0.5818609561112537;
                    wave.ScaleD = -1.7186236496830642;
                    wave.Family = "Coiflet";
                    break;
                case WaveletName.coif2:
                    wave.Seq.Add(new[] { -2.5303036209828274 }, new[] { 0d });
                    wave.Seq.Add(new[] { 0.3418203790296641, -0.2401406244344829 },
                        new[] { 0d });
                    wave.Seq.Add(new[] { 15.268378737252995, 3.1631993897610227 }, new[] { 2d });
                    wave.Seq.Add(new[] { -0.0646171619180252, 0.005717132970962 }, new[] { -2d });
                    wave.Seq.Add(new[] { 13.59117256930759, -63.95104824798802 },
                        new[] { 4d });
                    wave.Seq.Add(new[] { -0.0018667030862775, 0.0005087264425263 }, new[] { -4d });
                    wave.Seq.Add(new[] { -3.7930423341992774 }, new[] { 5d });
                    wave.ScaleS = 0.107667310296557;
                    wave.ScaleD = 9.28787017383101;
                    wave.Family = "Coiflet";
                    break;
                case WaveletName.bcoif1:
                    wave.Seq.Add(new[] { 0d }, new[] { 0d }); //short=.00000e0,.00000e0
                    wave.Seq.Add(new[] { -0.2, -0.2 }, new[] { 1d });
                    wave.Seq.Add(new[] { 0.35714285714285715, 0.35714285714285715 },
                        new[] { 0d }); //short=.35714e0,.35714e0
                    wave.Seq.Add(new[] { -0.21, -0.21 }, new[] { 1d });
                    wave.ScaleS = Math.Sqrt(2) * 7 / 10;
                    wave.ScaleD = Math.Sqrt(2) * 5 / 7;
                    wave.Family = "Nearly orthonormal Coiflet-like";
                    break;

                case WaveletName.lazy:
                case WaveletName.spline0_0:
                case WaveletName.rspline0_0:
                case WaveletName.d0:
                    // Only a zero step, which Xfir turns into a zero matrix. The transform just
                    // splits even and odd samples, and with both scales 1 the outputs are the raw
                    // samples, evens first.
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.ScaleS = 1d;
                    wave.ScaleD = 1d;
                    wave.Family = "Lazy";
                    break;
                case WaveletName.spline0_1:
                case WaveletName.rspline0_1:
                    // A single step at an even position, so it updates the even half from the odd
                    // half: x1[i] gains x2[i-1]. ScaleS keeps its 1/√2 default.
                    wave.Seq.Add(new[] {1d}, new[] {-1d});
                    wave.ScaleD = 1d;
                    break;
                case WaveletName.spline0_2:
                case WaveletName.rspline0_2:
                    wave.Seq.Add(new[] {0.5, 0.5}, new[] {0d});
                    wave.ScaleD = 1d;
                    break;
                case WaveletName.spline0_3:
                case WaveletName.rspline0_3:
                    wave.Seq.Add(new[] {-0.125, 0.75, 0.375}, new[] {1d});
                    wave.ScaleD = 1d;
                    break;
                case WaveletName.spline0_4:
                case WaveletName.rspline0_4:
                    wave.Seq.Add(new[] {-0.0625, 0.5625, 0.5625, -0.0625}, new[] {1d});
                    wave.ScaleD = 1d;
                    break;
                case WaveletName.spline0_5:
                case WaveletName.rspline0_5:
                    wave.Seq.Add(new[]
                    {
                        0.0234375, -0.15625, 0.703125,
                        0.46875, -0.0390625
                    }, new[] {2d});
                    wave.ScaleD = 1d;
                    break;
                case WaveletName.spline0_6:
                case WaveletName.rspline0_6:
                    wave.Seq.Add(new[]
                    {
                        0.01171875, -0.09765625, 0.5859375,
                        0.5859375, -0.09765625, 0.01171875
                    }, new[] {2d});
                    wave.ScaleD = 1d;
                    break;
                case WaveletName.spline0_7:
                case WaveletName.rspline0_7:
                    wave.Seq.Add(new[]
                    {
                        -0.0048828125, 0.041015625, -0.1708984375, 0.68359375,
                        0.5126953125, -0.068359375, 0.0068359375
                    }, new[] {3d});
                    wave.ScaleD = 1d;
                    break;
                case WaveletName.spline0_8:
                case WaveletName.rspline0_8:
                    wave.Seq.Add(new[]
                    {
                        -0.00244140625, 0.02392578125, -0.11962890625, 0.59814453125,
                        0.59814453125, -0.11962890625, 0.02392578125, -0.00244140625
                    }, new[] {3d});
                    wave.ScaleD = 1d;
                    break;
                case WaveletName.spline1_0:
                case WaveletName.rspline1_0:
                    // The leading zero step moves [-1] to an odd position, where it subtracts each
                    // even sample from the odd sample after it: x2[i] -= x1[i].
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-1d}, new[] {0d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    break;
                case WaveletName.spline1_3:
                case WaveletName.rspline1_3:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-1d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.0625, 0.5, 0.0625}, new[] {1d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    break;
                case WaveletName.spline1_5:
                case WaveletName.rspline1_5:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-1d}, new[] {0d});
                    wave.Seq.Add(new[]
                    {
                        0.01171875, -0.0859375, 0.5,
                        0.0859375, -0.01171875
                    }, new[] {2d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    break;
                case WaveletName.spline1_7:
                case WaveletName.rspline1_7:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-1d}, new[] {0d});
                    wave.Seq.Add(new[]
                    {
                        -0.00244140625, 0.021484375, -0.09814453125, 0.5,
                        0.09814453125, -0.021484375, 0.00244140625
                    }, new[] {3d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    break;
                case WaveletName.spline2_0:
                case WaveletName.rspline2_0:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = 1;
                    break;
                case WaveletName.spline2_1:
                case WaveletName.rspline2_1:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.Seq.Add(new[] {0.5}, new[] {0d});
                    wave.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline2_2:
                case WaveletName.rspline2_2:
                case WaveletName.cdf5per3:
                case WaveletName.legall5per3:
                case WaveletName.s_plus_p__2_2:
                case WaveletName.lc5per3:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    // At shift 1 this step gives x2[i] += -0.5*x1[i+1] - 0.5*x1[i], each odd
                    // sample minus the mean of its two even neighbors; the next step adds
                    // 0.25*(x2[i] + x2[i-1]) to x1[i]. For X = [2, 4, 6, 8] under asym, x1 = [2,
                    // 6] is extended to [2, 6, 10], so x2 = [4 - 4, 8 - 8] = [0, 0]: a straight
                    // line leaves no detail.
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.Seq.Add(new[] {0.25, 0.25}, new[] {0d});
                    wave.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline2_4:
                case WaveletName.rspline2_4:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.Seq.Add(new[] {-0.046875, 0.296875, 0.296875, -0.046875},
                        new[] {1d});
                    wave.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline2_6:
                case WaveletName.rspline2_6:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.Seq.Add(new[]
                    {
                        0.009765625, -0.076171875, 0.31640625, 0.31640625, -0.076171875,
                        0.009765625
                    }, new[] {2d});
                    wave.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline2_8:
                case WaveletName.rspline2_8:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.Seq.Add(new[]
                    {
                        -0.00213623046875, 0.02044677734375, -0.09539794921875, 0.32708740234375,
                        0.32708740234375, -0.09539794921875, 0.02044677734375, -0.00213623046875
                    },
                        new[] {3d});
                    wave.ScaleS = Math.Sqrt(2);
                    break;
                case WaveletName.spline3_0:
                case WaveletName.rspline3_0:
                    wave.Seq.Add(new[] {-1/3d}, new[] {-1d});
                    wave.Seq.Add(new[] {-0.375, -1.125}, new[] {1d});
                    wave.ScaleS = 3/Math.Sqrt(2);
                    wave.ScaleD = 0.6666666666666666;
                    break;
                case WaveletName.spline3_1:
                case WaveletName.rspline3_1:
                    wave.Seq.Add(new[] {-1/3d}, new[] {-1d});
                    wave.Seq.Add(new[] {-0.375, -1.125}, new[] {1d});
                    wave.Seq.Add(new[] {0.4444444444444444}, new[] {0d});
                    wave.ScaleS = 3/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/3;
                    break;
                case WaveletName.spline3_3:
                case WaveletName.rspline3_3:
                    wave.Seq.Add(new[] {-1/3d}, new[] {-1d});
                    wave.Seq.Add(new[] {-0.375, -1.125}, new[] {1d});
                    wave.Seq.Add(new[] {-0.08333333333333333, 0.4444444444444444, 0.08333333333333333},
                        new[] {1d});
                    wave.ScaleS = 3/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/3;
                    break;
                case WaveletName.spline3_5:
                case WaveletName.rspline3_5:
                    wave.Seq.Add(new[] {-1/3d}, new[] {-1d});
                    wave.Seq.Add(new[] {-0.375, -1.125}, new[] {1d});
                    wave.Seq.Add(new[]
                    {
                        0.017361111111111112, -0.11805555555555555, 0.4444444444444444,
                        0.11805555555555555, -0.017361111111111112
                    }, new[] {2d});
                    wave.ScaleS = 3/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/3;
                    break;
                case WaveletName.spline3_7:
                case WaveletName.rspline3_7:
                    wave.Seq.Add(new[] {-1/3d}, new[] {-1d});
                    wave.Seq.Add(new[] {-0.375, -1.125}, new[] {1d});
                    wave.Seq.Add(new[]
                    {
                        -0.0037977430555555555, 0.032552083333333336, -0.13704427083333334, 0.4444444444444444,
                        0.13704427083333334, -0.032552083333333336, 0.0037977430555555555
                    }, new[] {3d});
                    wave.ScaleS = 3/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/3;
                    break;
                case WaveletName.spline4_0:
                case WaveletName.rspline4_0:
                    wave.Seq.Add(new[] {-0.25, -0.25}, new[] {0d});
                    wave.Seq.Add(new[] {-1d, -1d}, new[] {1d});
                    wave.ScaleS = 4/Math.Sqrt(2);
                    wave.ScaleD = 1/Math.Sqrt(2);
                    break;
                case WaveletName.spline4_1:
                case WaveletName.rspline4_1:
                    wave.Seq.Add(new[] {-0.25, -0.25}, new[] {0d});
                    wave.Seq.Add(new[] {-1d, -1d}, new[] {1d});
                    wave.Seq.Add(new[] {0.375}, new[] {0d});
                    wave.ScaleS = 4/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/4;
                    break;
                case WaveletName.spline4_2:
                case WaveletName.rspline4_2:
                    wave.Seq.Add(new[] {-0.25, -0.25}, new[] {0d});
                    wave.Seq.Add(new[] {-1d, -1d}, new[] {1d});
                    wave.Seq.Add(new[] {0.1875, 0.1875}, new[] {0d});
                    wave.ScaleS = 4/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/4;
                    break;
                case WaveletName.spline4_4:
                case WaveletName.rspline4_4:
                    wave.Seq.Add(new[] {-0.25, -0.25}, new[] {0d});
                    wave.Seq.Add(new[] {-1d, -1d}, new[] {1d});
                    wave.Seq.Add(new[] {-0.0390625, 0.2265625, 0.2265625, -0.0390625}, new[] {1d});
                    wave.ScaleS = 4/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/4;
                    break;
                case WaveletName.spline4_6:
                case WaveletName.rspline4_6:
                    wave.Seq.Add(new[] {-0.25, -0.25}, new[] {0d});
                    wave.Seq.Add(new[] {-1d, -1d}, new[] {1d});
                    wave.Seq.Add(new[]
                    {
                        0.008544921875, -0.064697265625, 0.24365234375,
                        0.24365234375, -0.064697265625, 0.008544921875
                    }, new[] {2d});
                    wave.ScaleS = 4/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/4;
                    break;
                case WaveletName.spline4_8:
                case WaveletName.rspline4_8:
                    wave.Seq.Add(new[] {-0.25, -0.25}, new[] {0d});
                    wave.Seq.Add(new[] {-1d, -1d}, new[] {1d});
                    wave.Seq.Add(new[]
                    {
                        -0.001922607421875, 0.018157958984375, -0.082000732421875, 0.253265380859375,
                        0.253265380859375, -0.082000732421875, 0.018157958984375, -0.001922607421875
                    }, new[] {3d});
                    wave.ScaleS = 4/Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/4;
                    break;
                case WaveletName.spline5_0:
                case WaveletName.rspline5_0:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.2}, new[] {0d});
                    wave.Seq.Add(new[] {-0.20833333333333334, -0.625}, new[] {0d});
                    wave.Seq.Add(new[] {-0.9, -1.5}, new[] {1d});
                    wave.ScaleS = 3*Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/6;
                    break;
                case WaveletName.spline5_1:
                case WaveletName.rspline5_1:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.2}, new[] {0d});
                    wave.Seq.Add(new[] {-0.20833333333333334, -0.625}, new[] {0d});
                    wave.Seq.Add(new[] {-0.9, -1.5}, new[] {1d});
                    wave.Seq.Add(new[] {0.3333333333333333}, new[] {0d});
                    wave.ScaleS = 3*Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/6;
                    break;
                case WaveletName.spline5_3:
                case WaveletName.rspline5_3:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.2}, new[] {0d});
                    wave.Seq.Add(new[] {-0.20833333333333334, -0.625}, new[] {0d});
                    wave.Seq.Add(new[] {-0.9, -1.5}, new[] {1d});
                    wave.Seq.Add(new[] {-0.06944444444444445, 0.3333333333333333, 0.06944444444444445}, new[] {1d});
                    wave.ScaleS = 3*Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/6;
                    break;
                case WaveletName.spline5_5:
                case WaveletName.rspline5_5:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.2}, new[] {0d});
                    wave.Seq.Add(new[] {-0.20833333333333334, -0.625}, new[] {0d});
                    wave.Seq.Add(new[] {-0.9, -1.5}, new[] {1d});
                    wave.Seq.Add(new[]
                    {
                        0.015190972222222222, -0.0998263888888889, 0.3333333333333333,
                        0.0998263888888889, -0.015190972222222222
                    }, new[] {2d});
                    wave.ScaleS = 3*Math.Sqrt(2);
                    wave.ScaleD = Math.Sqrt(2)/6;
                    break;

                case WaveletName.cdf9per7:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    // Five steps in all with the zero step, so is_odd is 0 in the transforms and
                    // their paired loop covers steps 1 to 4.
                    wave.Seq.Add(new[] {-1.5861343420693648, -1.5861343420693648}, new[] {1d});
                    wave.Seq.Add(new[] {-0.0529801185718856, -0.0529801185718856}, new[] {0d});
                    wave.Seq.Add(new[] {0.8829110755411875, 0.8829110755411875}, new[] {1d});
                    wave.Seq.Add(new[] {0.4435068520511142, 0.4435068520511142}, new[] {0d});
                    wave.ScaleS = 1.1496043988602418;
                    wave.ScaleD = 1d/wave.ScaleS;
                    wave.Family = "Cohen-Daubechies-Feauveau";
                    break;
                case WaveletName.v9per3:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.Seq.Add(new[] {0.0125, 0.2375, 0.2375, 0.0125}, new[] {1d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.Family = "HSV design";
                    break;
                case WaveletName.s_plus_p__4_2:
                case WaveletName.lc9per7_minus_m:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    // At shift 2 this four-tap step reads x1[i+2], x1[i+1], x1[i] and x1[i-1]: the
                    // four even samples 2i - 2 to 2i + 4 around odd sample 2i + 1.
                    wave.Seq.Add(new[] {0.0625, -0.5625, -0.5625, 0.0625}, new[] {2d});
                    wave.Seq.Add(new[] {0.25, 0.25}, new[] {0d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.Family = "S+P";
                    break;
                case WaveletName.s_plus_p__6_2:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[]
                    {
                        -0.01171875, 0.09765625, -0.5859375, -0.5859375, 0.09765625,
                        -0.01171875
                    }, new[] {3d});
                    wave.Seq.Add(new[] {0.25, 0.25}, new[] {0d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.Family = "S+P";
                    break;
                case WaveletName.s_plus_p__4_4:
                case WaveletName.lc13per7_minus_t:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {0.0625, -0.5625, -0.5625, 0.0625}, new[] {2d});
                    wave.Seq.Add(new[] {-0.03125, 0.28125, 0.28125, -0.03125}, new[] {1d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.Family = "S+P";
                    break;
                case WaveletName.s_plus_p__2_plus_2_2:
                case WaveletName.lc5per11_minus_c:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.Seq.Add(new[] {0.25, 0.25}, new[] {0d});
                    wave.Seq.Add(new[] {0.0625, -0.0625, -0.0625, 0.0625}, new[] {2d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.Family = "S+P";
                    break;
                case WaveletName.tt:
                    wave.Seq.Add(new[] {1d}, new[] {0d});
                    wave.Seq.Add(new[] {0.01171875, -0.0859375, -0.5, 0.0859375, -0.01171875},
                        new[] {2d});
                    wave.ScaleD = Math.Sqrt(2);
                    wave.Family = "Le Gall-Tabatabai polynomial";
                    break;
                case WaveletName.lc2per6:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-1d}, new[] {0d});
                    wave.Seq.Add(new[] {0.5}, new[] {0d});
                    wave.Seq.Add(new[] {-0.25, 0, 0.25}, new[] {1d});

                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    wave.Family = "Reverse spline";
                    break;
                case WaveletName.lc2per10:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-1d}, new[] {0d});
                    wave.Seq.Add(new[] {0.5}, new[] {0d});
                    wave.Seq.Add(new[] {0.046875, -0.34375, 0d, 0.34375, -0.046875}, new[] {2d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    wave.Family = "Reverse spline";
                    break;
                case WaveletName.lc5per11_minus_a:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.5, -0.5}, new[] {1d});
                    wave.Seq.Add(new[] {0.25, 0.25}, new[] {0d});
                    wave.Seq.Add(new[] {0.03125, -0.03125, -0.03125, 0.03125}, new[] {2d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    wave.Family = "Low complexity";
                    break;
                case WaveletName.lc6per14:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {-1d}, new[] {0d});
                    wave.Seq.Add(new[] {-0.0625, 0.5, 0.0625}, new[] {1d});
                    wave.Seq.Add(new[] {0.0625, -0.375, 0, 0.375, -0.0625}, new[] {2d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    wave.Family = "Low complexity";
                    break;
                case WaveletName.lc13per7_minus_c:
                    wave.Seq.Add(new[] {0d}, new[] {0d});
                    wave.Seq.Add(new[] {0.0625, -0.5625, -0.5625, 0.0625}, new[] {2d});
                    wave.Seq.Add(new[] {-0.0625, 0.3125, 0.3125, -0.0625}, new[] {1d});
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1/Math.Sqrt(2);
                    wave.Family = "Low complexity";
                    break;
                case WaveletName.e_spline:
                    wave.Seq.Add(new[] { 0d }, new[] { 0d });
                    wave.Seq.Add(new[] { 0.0625, -0.5625, -0.5625, 0.0625 }, new[] { 2d });
                    wave.Seq.Add(new[] { -0.0625, 0.3125, 0.3125, -0.0625 }, new[] { 1d });
                    wave.ScaleS = Math.Sqrt(2);
                    wave.ScaleD = -1 / Math.Sqrt(2);
                    wave.Family = "Low complexity";
                    break;

                default:
                    // Reached for WaveletName.Unknown and for any other value not listed above,
                    // such as a number accepted by ParseWaveletName.
                    throw new WaveletTransformException("Unknown wavelet [" + WaveletName + "]");
            } // switch

            return wave;
        }

        /// <summary>
        /// Shorthand for the overload with two more outputs: it hands back that overload's x1 and
        /// phi and discards x2 and psi.
        /// </summary>
        protected static void Cascade(List<double[]> h, List<double[]> g,
            double[] dx,
            out double[] x1, out double[] phi)
        {
            double[] x2; double[] psi;
            Cascade(h, g, dx, out x1, out phi, out x2, out psi);
        }

        /// <summary>
        /// Returns filters or cascade results for a given scheme. The filters come from the Seq,
        /// ScaleS and ScaleD arguments; WaveletName is still looked up, so an unknown name throws,
        /// and it is printed in the "" case. The dual pass of Seq2hg rewrites Seq in place, and
        /// each X[i] is replaced by 2^-X[i] (3 becomes 0.125), so both arguments come back changed.
        /// Level is matched after ToLowerInvariant, a null Level throws there, and any text not
        /// listed throws "Invalid parameter".
        /// </summary>
        public static List<double[]> WaveletInformation(string WaveletName,
            WaveletScheme Seq,
            double ScaleS, double ScaleD,
            string Level,
            double[] X)
        {
            Wavelet wave = GetWavelet(WaveletName);
            List<double[]> h = new List<double[]> { new[] { 1d }, new[] { 1d } };
            List<double[]> g = new List<double[]> { new[] { 1d }, new[] { 1d } };
            List<double[]> hDual = new List<double[]> { new[] { 1d }, new[] { 1d } };
            List<double[]> gDual = new List<double[]> { new[] { 1d }, new[] { 1d } };

            // Plain pair first, since the dual call rewrites Seq.
            Seq2hg(Seq, ScaleS, ScaleD, false, ref h, ref g);
            Seq2hg(Seq, ScaleS, ScaleD, true, ref hDual, ref gDual);

            double[] phi1; double[] psi1;
            double[] phi2; double[] psi2;
            // array of relative sampling steps
            for (int i = 0; i < X.Length; i++)
                X[i] = Math.Pow(2d, -X[i]);

            // check level
            switch (Level.ToLowerInvariant())
            {
                case "filters":
                    return new List<double[]>
                        {
                            h[0], h[1],
                            g[0], g[1],
                            hDual[0], hDual[1],
                            gDual[0], gDual[1]
                        };
                case "phi1":
                case "phi":
                    // The two-output Cascade fills its x1 and phi outputs into phi1 and phi2, and
                    // this returns those two arrays in that order.
                    Cascade(h, g, X, out phi1, out phi2);
                    return new List<double[]> { phi1, phi2 };
                case "psi1":
                case "psi":
                    // With seven arguments the outputs bind in the order x1, phi, x2, psi, so psi1
                    // and psi2 receive x2 and psi, and only those two are returned.
                    Cascade(h, g, X, out phi1, out phi2, out psi1, out psi2);
                    return new List<double[]> { psi1, psi2 };
                case "phi2":
                    // Same as "phi", but cascading the dual pair from SeqDual.
                    Cascade(hDual, gDual, X, out phi1, out phi2);
                    return new List<double[]> { phi1, phi2 };
                case "psi2":
                    Cascade(hDual, gDual, X, out phi1, out phi2, out psi1, out psi2);
                    return new List<double[]> { psi1, psi2 };
                // An empty Level prints the name and the plain filter lengths, then returns all
                // four cascade outputs.
                case "":
                    // just print filter information
                    Console.WriteLine("\nwavelet \"{0}\" ", WaveletName);
                    Console.WriteLine("Filter lengths: {0}/{1}-tap\n", h[0].Length, g[0].Length);
                    Cascade(h, g, X, out phi1, out phi2, out psi1, out psi2);
                    return new List<double[]> { phi1, phi2, psi1, psi2 };
                default:
                    throw new Exception("Invalid parameter");
            }
        }

        /// <summary>
        /// Filters each column of X with FIR taps B and shift Z, so that output row i is the sum
        /// over k of B[k]*x[i + Z - k], where x is X extended past its ends; the result has X's
        /// size. The extension puts L = max(B.Length - 1 - Z, 0) rows before the signal and R =
        /// max(Z, 0) rows after it. Each padded column runs through a fresh OnlineFirFilter, and
        /// reading from row Z + L onward removes the filter's delay. For example, B = [0.5, 0.5]
        /// with Z = 1 gives 0.5*x[i+1] + 0.5*x[i].
        /// </summary>
        protected static Matrix Xfir(double[] B, int Z, Matrix X, BoundaryHandling Ext)
        {
            var Ypad = new List<double>();

            // A single tap at shift 0 is plain scaling, so no filter or extension is needed: 0
            // gives a zero matrix (the {0}@0 steps), another value gives X times that value, and 1
            // gives a copy.
            if (B.Length == 1 && Z == 0)
            {
                if (B[0] == 0.0d)
                    return new Matrix(X.Rows, X.Columns);
                if (B[0] != 1.0d)
                    return X * B[0];
                return new Matrix(X);
            }

            // signal extension-dependent boundary handling
            OnlineFirFilter filter;
            Matrix out_vector = new Matrix(X.Rows, X.Columns);
            // For a four-tap B at Z = 2, as in the S+P steps, L = 1 and R = 2.
            int L = Math.Max(B.Length - 1 - Z, 0);
            int R = Math.Max(Z, 0);
            switch (Ext)
            {
                case BoundaryHandling.asym:
                    // iLX holds 1-based row indices: the first sample repeated L times, then the
                    // whole signal, then the last sample repeated R times.
                    Ypad.Clear();
                    for (int i = 0; i < L; ++i)
                        Ypad.Add(1);
                    for (int i = 1; i <= X.Rows; ++i)
                        Ypad.Add(i);
                    for (int i = 0; i < R; ++i)
                        Ypad.Add(X.Rows);

                    // indices clamped to the signal borders
                    double[] iLX = Ypad.ToArray();
                    double[] iRX;

                    // padding pattern is ([L:-1:1 | 1:end | (end-1):(end-R)])
                    if (L < X.Rows && R < X.Rows)
                    {
                        Ypad.Clear();
                        for (int i = (L + 1); i >= 2; i--)
                            Ypad.Add(i);
                        for (int i = 1; i <= X.Rows; i++)
                            Ypad.Add(i);
                        for (int i = (X.Rows - 1); i >= (X.Rows - R); i--)
                            Ypad.Add(i);

                        iRX = Ypad.ToArray(); // mirrored indices
                    }
                    else // atleast one border element will have to be indexed more than once  
                    {
                        // Taken when an extension is at least as long as the signal. Mirrored
                        // indices then repeat with period p = 2N - 2, or 1 when N = 1. For N = 2
                        // and L = 3, positions 2, 1, 2 are chosen, so the front becomes 2x1 - x2,
                        // x1, 2x1 - x2.
                        Ypad.Clear();
                        for (int i = 1; i <= X.Rows; i++)
                            Ypad.Add(i);
                        for (int i = (X.Rows - 1); i >= 2; i--)
                            Ypad.Add(i);
                        iRX = Ypad.ToArray(); // mirrored indices
                        // make it periodic and select appropriate positions for oversampled indices
                        int p = (2*X.Rows) - 2 + (X.Rows == 1 ? 1 : 0); // period
                        var pos = new List<int>();
                        int rem = 0;
                        // i takes L values congruent to -L, ..., -1 modulo p, so these are the
                        // front positions counted backward from the signal start, wrapped into one
                        // period; rem + 1 makes them 1-based.
                        for (int i = L*(p-1); i <= ((L*p)-1); i++)
                        {
                            Math.DivRem(i, p, out rem);
                            pos.Add(rem+1);
                        }
                        for (int i = 1; i <= X.Rows; i++)
                            pos.Add(i);
                        // Back positions N to N + R - 1, 0-based, wrapped into the period in the
                        // same way.
                        for (int i = X.Rows; i <= (X.Rows+R-1); i++)
                        {
                            Math.DivRem(i, p, out rem);
                            pos.Add(rem + 1);
                        }

                        // permute index vector accordingly
                        Ypad.Clear();
                        for (int i = 0; i < pos.Count; i++)
                            Ypad.Add(iRX[pos[i]-1]);
                        iRX = Ypad.ToArray();
                    }

                    // 1st operation: generate signal and indexed signal terms
                    var tmp_out = new Matrix(iLX.Length, X.Columns);
                    // Each extended value is 2*x[edge] - x[mirror], a point reflection about the
                    // end sample: for a column [a, b, c] with L = 2 the front becomes 2a - c, 2a -
                    // b, so a straight line continues straight. Inside the signal iLX and iRX name
                    // the same row, so 2x - x leaves x unchanged.
                    for (int i = 0; i < iLX.Length; ++i)
                        tmp_out.SetRow(i, 2.0d * X.GetRow((int)iLX[i] - 1) - X.GetRow((int)iRX[i] - 1));

                    // 2nd operation: FIR filter the signal terms
                    for (int i = 0; i < X.Columns; i++)
                    {
                        // A new filter for each column, so no filter history carries over from the
                        // previous column.
                        filter = new OnlineFirFilter(B);
                        tmp_out.SetColumn(i,(Vector) filter.ProcessSamples((double[]) tmp_out.GetColumn(i)));
                    }

                    // Last operation: trim the signal and interpolated terms
                    // & write out the filtered values
                    for (int i = (Z+L+1); i <= (Z+L+X.Rows); i++)
                    {
                        // Rows Z + L to Z + L + N - 1 (0-based) of the filtered buffer are the
                        // outputs for signal rows 0 to N - 1. The buffer has L + N + R rows, and R
                        // = max(Z, 0) keeps the last row read in range.
                        out_vector.SetRow(i - (Z + L + 1), tmp_out.GetRow(i - 1));
                    }

                    break;
                default:
                    // FIR filter each column without boundary extension: zeros stand outside the
                    // signal, and the shift Z is trimmed off as in asym
                    var zero_pad = new Matrix(L + X.Rows + R, X.Columns);
                    // The signal fills rows L to L + N - 1; the first L and last R rows stay zero.
                    for (int i = 0; i < X.Rows; i++)
                        zero_pad.SetRow(L + i, X.GetRow(i));
                    for (int i = 0; i < X.Columns; i++)
                    {
                        filter = new OnlineFirFilter(B);
                        zero_pad.SetColumn(i, (Vector)filter.ProcessSamples((double[])zero_pad.GetColumn(i)));
                    }
                    for (int i = 0; i < X.Rows; i++)
                        out_vector.SetRow(i, zero_pad.GetRow(Z + L + i));
                    break;
            }

            return out_vector;
        }

        /// <summary>
        /// Uses asym boundary handling.
        /// </summary>
        public static double[] Wavelet1D(string WaveletName,
            int Level, double[] X)
        {
            return Wavelet1D(WaveletName, Level, X, BoundaryHandling.asym);
        }

        /// <summary>
        /// Positive Level runs that many forward levels and negative Level that many inverse
        /// levels, on X in place; X is also returned. Each forward level splits the first n values
        /// into even x1 and odd x2, lifts, scales, and stores x1 then x2 back before halving n.
        /// Level k therefore works on the low half of level k - 1, and X ends as [coarsest lows |
        /// details, coarse to fine]. The inverse expects that layout and doubles n at each level.
        /// </summary>
        public static double[] Wavelet1D(string WaveletName,
            int Level, double[] X, BoundaryHandling Ext)
        {
            Wavelet wave = GetWavelet(WaveletName);
            int mlen = wave.Seq.Length;
            // is_odd is 1 when mlen is even. The loops take the steps in pairs starting at index
            // 1, so an even step count leaves one odd-positioned step over, which is handled on
            // its own.
            int is_odd = ((mlen%2 != 0) ? 0 : 1);
            int n = X.Length;

            // checks
            if (Level == 0)
                throw new Exception("Level must be non-zero for transform.");
            // For negative Level, 2^Level is a fraction: n % 2^Level is 0 and n exceeds it for any
            // integer length, so these checks pass.
            if (n % Math.Pow(2, Level) != 0)
                throw new Exception("Signal length " + n + " must be divisible by 2^" + Level + 
                    "=" + Math.Pow(2, Level) + " rem=" + n % Math.Pow(2, Level) + ".");
            if (n < Math.Pow(2, Level))
                throw new Exception("Signal length too small for transform level.");

            int n2;
            if (Level >= 0) // DWT
            {
                for (int k = 0; k < Level; k++)
                {
                    double[] x2 = new double[n / 2];
                    double[] x1 = new double[n / 2];

                    // de-interleave x
                    // x2=X(2:2:end) odds
                    for (int i = 1; i < n; i += 2)
                        x2[i / 2] = X[i];
                    
                    // liftstream
                    var xfir = new double[x1.Length];
                    // Step 0 adds filtered odds to the evens while x1 is formed; for the {0}@0
                    // steps Xfir returns zeros and x1 is a plain copy.
                    xfir = (double[])Xfir(wave.Seq[0, 0], (int)wave.Seq[0, 1, 0], (Matrix)x2, Ext);
                    for (int i = 1; i < n; i += 2)
                        x1[i / 2] = X[i - 1] + xfir[(int)Math.Floor(i / 2d)];

                    // i = 3, 5, ... up to mlen. Each pass applies step i - 2 (odd position,
                    // updates x2 from x1) and then step i - 1 (even position, updates x1 from the
                    // new x2). For mlen = 5 that is steps 1 and 2, then steps 3 and 4.
                    for (int i = 3; i <= mlen; i += 2)
                    {
                        xfir = (double[])Xfir(wave.Seq[i - 2, 0],
                            (int)wave.Seq[i - 2, 1, 0], (Matrix)x1, Ext);
                        for (int j = 0; j < x2.Length; j++)
                            x2[j] += xfir[j];
            
                        xfir = (double[])Xfir(wave.Seq[i - 1, 0],
                            (int)wave.Seq[i - 1, 1, 0], (Matrix)x2, Ext);
                        for (int j = 0; j < x1.Length; j++)
                            x1[j] += xfir[j];
                    }
            
                    // Leftover step at odd position mlen - 1, such as haar's -0.5 step.
                    if (is_odd == 1)
                    {
                        xfir = (double[])Xfir(wave.Seq[mlen - 1, 0],
                            (int)wave.Seq[mlen - 1, 1, 0], (Matrix)x1, Ext);
                        for (int i = 0; i < x1.Length; i++)
                            x2[i] += xfir[i];
                    }

                    // reinterleave
                    for (int i = 0; i < x1.Length; i++)
                        X[i] = x1[i] * wave.ScaleS;
                    // Details, scaled by ScaleD, follow the lows in X[n/2 .. n); values past n
                    // keep the details from earlier levels.
                    for (int i = 0; i < x2.Length; i++)
                        X[x1.Length + i] = x2[i] * wave.ScaleD;
                    // Halving n makes the next level work on the lows only.
                    n = (int)(0.5 * n);
                }
            } else // IDWT
            {
                // Level is negative, so n becomes the size of the coarsest band: 8 samples with
                // Level = -2 start at n = 2, and the two passes rebuild 4 and then 8 values.
                n = (int)(n * Math.Pow(2, Level));
                for (int k = 1; k <= -Level; k++)
                {
                    n2 = 2 * n;
                    double[] x2 = new double[n];
                    double[] x1 = new double[n];

                    // apply scale corrections
                    for (int i = 0; i < n; i++)
                        x1[i] = X[i] / wave.ScaleS;
                    // Scaling is undone first because the forward pass scaled last.
                    for (int i = n; i < n2; i++)
                        x2[i - n] = X[i] / wave.ScaleD;

                    double[] xfir;
                    // The leftover odd-position step is undone before the paired ones, in reverse
                    // of the forward order.
                    if (is_odd == 1)
                    {
                        xfir = (double[])Xfir(wave.Seq[mlen - 1, 0],
                            (int)wave.Seq[mlen - 1, 1, 0], (Matrix)x1, Ext);
                        for (int i = 0; i < x2.Length; i++)
                            x2[i] -= xfir[i];
                    }

                    // The start index mlen - is_odd is always odd, so for five steps i takes the
                    // values 5 and 3. Each pass subtracts step i - 1 from x1 and then step i - 2
                    // from x2, the reverse of the forward pairing. Each step reads only the half
                    // it does not change, so subtracting the same filtered values restores the
                    // half, up to rounding.
                    for (int i = (mlen - is_odd); i >= 2; i -= 2)
                    {
                        xfir = (double[])Xfir(wave.Seq[i - 1, 0],
                            (int)wave.Seq[i - 1, 1, 0], (Matrix)x2, Ext);
                        for (int j = 0; j < x1.Length; j++)
                            x1[j] -= xfir[j];

                        xfir = (double[])Xfir(wave.Seq[i - 2, 0],
                            (int)wave.Seq[i - 2, 1, 0], (Matrix)x1, Ext);
                        for (int j = 0; j < x2.Length; j++)
                            x2[j] -= xfir[j];
                    }

                    // reinterleave
                    for (int i = 0; i <= n2; i += 2)
                    {
                        // Step 0 is undone while reinterleaving: evens become x1 minus filtered x2
                        // and odds become x2, written into X[0 .. 2n).
                        xfir = (double[])Xfir(wave.Seq[0, 0], (int)wave.Seq[0, 1, 0], (Matrix)x2, Ext);
                        for (int j = 0; j < n; j++)
                        {
                            X[2 * j] = x1[j] - xfir[j];
                            X[2 * j + 1] = x2[j];
                        }
                    }

                    // The next level rebuilds the doubled band, which now holds these lows
                    // followed by the stored details.
                    n = n2;
                }
            }
            return X;
        }

        /// <summary>
        /// Separable form of Wavelet1D on the top-left n[0] × n[1] block of X. A forward level
        /// lifts along rows first, putting lows in the top half, then along columns, putting lows
        /// in the left half, and then halves both sizes; the inverse undoes the column pass first
        /// and the row pass second. Column passes work on transposed arrays because Xfir filters
        /// along the first index. Sizes, the scheme and intermediate filtered matrices are written
        /// to the console.
        /// </summary>
        public static Matrix Wavelet2D(string WaveletName, int Level,
            Matrix X, BoundaryHandling Ext, int Dim)
        {
            /*
*    performs a 2D discrete wavelet transform (DWT)
*    with a lifting wavelet analysis/synthesis filterbank.
*
*    where: wname is an available lifting filterbank name,
*    	level is the DWT level of the transform
*    	if level > 0 then we have DWT (forward transform)
*    	if level < 0 then we have IDWT (backward transform)
*
*       X is a 2D array of signal data to be transformed
*
*    Ext='sym/zpd/per/asym/sp0/hswshs...'
*            asym is extended at the borders before filtering,
*            other types are filtered without extension
		*/
            Wavelet wave = GetWavelet(WaveletName);
            int mlen = wave.Seq.Length;
            int is_odd = ((mlen % 2 != 0) ? 0 : 1);
            
            int[] n = new[] { X.Rows, X.Columns };
            Console.WriteLine("N=[" + n[0] + "," + n[1] + "]");
            var n2 = new int[2];

            // checks
            if (Level == 0)
                throw new Exception("Level must be non-zero for transform.");
            if (n[0] % Math.Pow(2, Level) != 0)
                throw new Exception("Signal length " + n[0] + "xM must be divisible by 2^" + Level +
                    "=" + Math.Pow(2, Level) + " rem=" + n[0] % Math.Pow(2, Level) + ".");
            if (n[1] % Math.Pow(2, Level) != 0)
                throw new Exception("Signal length Nx" + n[1] + " must be divisible by 2^" + Level +
                    "=" + Math.Pow(2, Level) + " rem=" + n[1] % Math.Pow(2, Level) + ".");
            if (n[0] < Math.Pow(2, Level))
                throw new Exception("Signal length " + n[0] + "xM too small for transform level.");
            if (n[1] < Math.Pow(2, Level))
                throw new Exception("Signal length Nx" + n[1] + " too small for transform level.");

            if (Level >= 0) // DWT
            {
                wave.Seq.PrintAsString(Console.Out);
                for (int k = 0; k < Level; k++)
                {
                    // U takes the odd rows and L the even rows, each n[0]/2 × n[1].
                    var U = new double[n[0] / 2, n[1]];
                    var L = new double[n[0] / 2, n[1]];

                    // de-interleave X
                    // U=1x2(y).X(2:2:end,:) of X: 1x2(x) => ODD ROWS
                    for (int i = 0; i < n[0] / 2; ++i)
                        for (int j = 0; j < n[1]; ++j)
                            U[i, j] = X[(2 * i + 1), j];

                    var xfir = new double[U.GetLength(0), U.GetLength(1)];
                    // F=filter(g0/h0,1, U); % this is an N x L-matrix BUT not stored
                    xfir = (double[,])Xfir(wave.Seq[0, 0], (int)wave.Seq[0, 1, 0], (Matrix)U, Ext);

                    // L=X(1:2:end,:)+F, of X: 1x2(x) => EVEN ROWS
                    for (int i = 0; i < n[0] / 2; ++i)
                        for (int j = 0; j < n[1]; ++j)
                            L[i, j] = X[2 * i, j] + xfir[i, j];

                    // LIFT CASCADE FILTERING
                    for (int i = 3; (i <= mlen); i = i + 2)
                    {
                        // U=U+filter(g_i/h_i, 1, L);
                        xfir = (double[,])Xfir(wave.Seq[i - 2, 0],
                                (int)wave.Seq[i - 2, 1, 0], (Matrix)L, Ext);
                        Console.Write("Xfiltered=");
                        ((Matrix)xfir).PrintAsString(Console.Out);
                        for (int j = 0; j < n[0] / 2; ++j)
                            for (int q = 0; q < n[1]; ++q)
                                U[j, q] += xfir[j, q];

                        // L=L+filter(h_i/g_i, 1, U);
                        xfir = (double[,])Xfir(wave.Seq[i - 1, 0],
                            (int)wave.Seq[i - 1, 1, 0], (Matrix)U, Ext);
                        for (int j = 0; j < n[0] / 2; ++j)
                            for (int q = 0; q < n[1]; ++q)
                                L[j, q] += xfir[j, q];
                    }

                    // LAST LIFT
                    if (is_odd == 1)
                    {
                        // U=U+filter(g_n/h_n, 1, L);
                        xfir = (double[,])Xfir(wave.Seq[mlen - 1, 0],
                            (int)wave.Seq[mlen - 1, 1, 0], (Matrix)L, Ext);
                        for (int j = 0; j < n[0] / 2; ++j)
                            for (int q = 0; q < n[1]; ++q)
                                U[j, q] += xfir[j, q];
                    }

                    // REINTERLEAVE AND APPLY SCALE CORRECTIONS
                    // X=[L/cS;U/cD];
                    for (int i = 0; i < n[0] / 2; ++i)
                        for (int j = 0; j < n[1]; ++j)
                        {
                            // Lows go to the top half of the block and details to the bottom half;
                            // rows past n[0] keep results from earlier levels.
                            X[i, j] = L[i, j] * wave.ScaleS;
                            X[(n[0] / 2) + i, j] = U[i, j] * wave.ScaleD;
                        }

                    // REPEAT FOR COLUMNS
                    // U=1xy(2).X(:,2:2:end) of X: 2xy(2) => ODD COLS
                    U = new double[n[1] / 2, n[0]];
                    // For the column pass, row i of U and L is column 2i + 1 or 2i of X, so Xfir
                    // filters across X's columns. L starts as the even columns and gains the
                    // step-0 output below.
                    L = new double[n[1] / 2, n[0]];
                    for (int i = 0; i < n[1] / 2; ++i)
                        for (int j = 0; j < n[0]; ++j)
                        {
                            U[i, j] = X[j, (2 * i + 1)];
                            L[i, j] = X[j, 2 * i];
                        }

                    // F=filter(g0/h0,1, U); % this is an N x L-matrix BUT not stored
                    xfir = (double[,])Xfir(wave.Seq[0, 0], (int)wave.Seq[0, 1, 0], (Matrix)U, Ext);

                    // L=X(:,1:2:end)+F, of X: 2xy(2) => EVEN COLS
                    for (int i = 0; i < n[1] / 2; ++i)
                        for (int j = 0; j < n[0]; ++j)
                            L[i, j] += xfir[i, j];

                    // LIFT CASCADE FILTERING
                    for (int i = 3; (i <= mlen); i = i + 2)
                    {
                        // U=U+filter(g_i/h_i, 1, L);
                        xfir = (double[,])Xfir(wave.Seq[i - 2, 0],
                                (int)wave.Seq[i - 2, 1, 0], (Matrix)L, Ext);
                        for (int j = 0; j < n[1] / 2; ++j)
                            for (int q = 0; q < n[0]; ++q)
                                U[j, q] += xfir[j, q];

                        // L=L+filter(h_i/g_i, 1, U);
                        xfir = (double[,])Xfir(wave.Seq[i - 1, 0],
                            (int)wave.Seq[i - 1, 1, 0], (Matrix)U, Ext);
                        for (int j = 0; j < n[1] / 2; ++j)
                            for (int q = 0; q < n[0]; ++q)
                                L[j, q] += xfir[j, q];
                    }

                    // LAST LIFT
                    if (is_odd == 1)
                    {
                        // U=U+filter(g_n/h_n, 1, L);
                        xfir = (double[,])Xfir(wave.Seq[mlen - 1, 0],
                            (int)wave.Seq[mlen - 1, 1, 0], (Matrix)L, Ext);
                        for (int j = 0; j < n[1] / 2; ++j)
                            for (int q = 0; q < n[0]; ++q)
                                U[j, q] += xfir[j, q];
                    }

                    // REINTERLEAVE COLUMNS
                    for (int i = 0; i < n[0]; ++i)
                        for (int j = 0; j < n[1] / 2; ++j)
                        {
                            // Transposes back: lows to the left n[1]/2 columns and details to the
                            // right n[1]/2 columns.
                            X[i, j] = L[j, i] * wave.ScaleS;
                            X[i, (n[1] / 2) + j] = U[j, i] * wave.ScaleD;
                        }

                    // Both sizes halve, so the next level transforms the top-left low-low block.
                    n[0] /= 2;
                    n[1] /= 2;
                }
            } else
            {   // IDWT
                // n shrinks to the coarsest block; an 8 × 8 input with Level = -3 starts at 1 × 1.
                n[0] = (int)(Math.Pow(2, Level) * n[0]); // M
                n[1] = (int)(Math.Pow(2, Level) * n[1]); // Nx
                for (int k = 1; k <= -Level; k++)
                {
                    Console.WriteLine("Level=" + k + " N=[" + n[0] + "," + n[1] + "]");
                    // SPECIAL CASE FOR COLUMNS
                    n2[0] = 2 * n[0];
                    n2[1] = 2 * n[1];
                    // The column pass is undone first. L and U are transposed: row i is column i
                    // of the left or right half of the 2n[0] × 2n[1] block.
                    var U = new double[n[1], n2[0]];
                    var L = new double[n[1], n2[0]];
                    // U/cD and L/cS (apply scale corrections)
                    for (int i = 0; i < n[1]; i++)
                        for (int j = 0; j < n2[0]; ++j)
                        {
                            L[i, j] = X[j, i] / wave.ScaleS;
                            U[i, j] = X[j, (n[1] + i)] / wave.ScaleD;
                        }

                    var xfir = new double[U.GetLength(0), U.GetLength(1)];
                    if (is_odd == 1)
                    {
                        xfir = (double[,])Xfir(wave.Seq[mlen - 1, 0],
                                (int)wave.Seq[mlen - 1, 1, 0], (Matrix)L, Ext);
                        // U=U-filter(g_n/h_n, 1, L);
                        for (int i = 0; i < n[1]; ++i)
                            for (int j = 0; j < n2[0]; ++j)
                                U[i, j] -= xfir[i, j];
                    }

                    // INVERSE LIFT CASCADE RECONSTRUCTION
                    for (int i = (mlen - is_odd); i >= 3; i = i - 2)
                    {
                        // L=L-filter(h_i/g_i, 1, U);
                        xfir = (double[,])Xfir(wave.Seq[i - 1, 0],
                            (int)wave.Seq[i - 1, 1, 0], (Matrix)U, Ext);
                        for (int j = 0; j < n[1]; ++j)
                            for (int q = 0; q < n2[0]; ++q)
                                L[j, q] -= xfir[j, q];

                        // U=U-filter(g_i/h_i, 1, L);
                        xfir = (double[,])Xfir(wave.Seq[i - 2, 0],
                            (int)wave.Seq[i - 2, 1, 0], (Matrix)L, Ext);
                        for (int j = 0; j < n[1]; ++j)
                            for (int q = 0; q < n2[0]; ++q)
                                U[j, q] -= xfir[j, q];
                    }

                    // reinterleave columns: L-filter(g0/h0,1,U) to even, U to odd columns
                    xfir = (double[,])Xfir(wave.Seq[0, 0], (int)wave.Seq[0, 1, 0], (Matrix)U, Ext);
                    for (int i = 0; i < n2[0]; ++i)
                        for (int j = 0; j < n2[1] / 2; ++j)
                        {
                            // Even columns get L minus the filtered U and odd columns get U, which
                            // undoes step 0 of the column pass.
                            X[i, 2 * j] = L[j, i] - xfir[j, i];
                            X[i, 2 * j + 1] = U[j, i];
                        }
                    
                    // APPLY SCALE CORRECTIONS AND U AND L
                    L = new double[n[0], n2[1]];
                    // Row pass: L is the top n[0] rows and U the next n[0] rows, both 2n[1] wide,
                    // read from the block just rebuilt.
                    U = new double[n[0], n2[1]];
                    for (int i = 0; i < n[0]; i++)
                    {
                        for (int j = 0; j < n2[1]; ++j)
                        {
                            L[i, j] = X[ i, j] / wave.ScaleS;
                            U[i, j] = X[n[0] + i, j] / wave.ScaleD;
                        }
                    }

                    xfir = new double[U.GetLength(0), U.GetLength(1)];
                    if (is_odd == 1)
                    {
                        xfir = (double[,])Xfir(wave.Seq[mlen - 1, 0],
                            (int)wave.Seq[mlen - 1, 1, 0], (Matrix)L, Ext);
                        for (int j = 0; j < n[0]; ++j)
                            for (int q = 0; q < n2[1]; ++q)
                                U[j, q] -= xfir[j, q];
                    }

                    // INVERSE LIFT CASCADE RECONSTRUCTION
                    for (int i = (mlen - is_odd); i >= 3; i = i - 2)
                    {
                        xfir = (double[,])Xfir(wave.Seq[i - 1, 0],
                            (int)wave.Seq[i - 1, 1, 0], (Matrix)U, Ext);
                        for (int j = 0; j < n[0]; ++j)
                            for (int q = 0; q < n2[1]; ++q)
                                L[j, q] -= xfir[j, q];

                        xfir = (double[,])Xfir(wave.Seq[i - 2, 0],
                            (int)wave.Seq[i - 2, 1, 0], (Matrix)L, Ext);
                        for (int j = 0; j < n[0]; ++j)
                            for (int q = 0; q < n2[1]; ++q)
                                U[j, q] -= xfir[j, q];
                    }

                    // X(2:2:2xM,:)=1x2(y).(L-filter(g0/h0,1,U)); of X(2:2:2xM,:)
                    xfir = (double[,])Xfir(wave.Seq[0, 0], (int)wave.Seq[0, 1, 0], (Matrix)U, Ext);
                    for (int i = 0; i < n2[0]/2; ++i)
                        for (int j = 0; j < n2[1]; ++j)
                        {
                            // Interleaves the rows the same way, which completes one inverse
                            // level.
                            X[2 * i, j] = L[i, j] - xfir[i, j];
                            X[2 * i + 1, j] = U[i, j];
                        }
                    
                    // The doubled block becomes the input of the next level.
                    n[0] = n2[0];
                    n[1] = n2[1];
                }
            }
            return X;
        }
    }
}
