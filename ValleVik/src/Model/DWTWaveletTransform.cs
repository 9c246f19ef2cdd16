using System;
using MathNet.SignalProcessing.Filter.FIR;
using System.Collections.Generic;
using System.IO;

namespace ValleVik.Model
{
		public partial class DWTWaveletTransform
		{
				public struct Wavelet
				{
						public WaveletScheme Seq;
						public double ScaleS;
						public double ScaleD;
						public String Family;
				}

				/// <summary>
				/// A lifting scheme: one row per step. Element [0] of a row holds the filter
				/// coefficients and element [1][0] holds the integer offset (delay) of that filter,
				/// stored as a double. All members, Length included, read and write only the
				/// private data list.
				/// </summary>
				public class WaveletScheme : List<List<double[]>>
				{
						List<List<double[]>> data;

						public int Length {
								get {	
										return data.Count;
								}
						}

						public WaveletScheme ()
						{
								data = new List<List<double[]>> ();
						}

						/// <summary>
						/// Rows are shared with w, not copied. Changing an inner array, as SeqDual
						/// does, shows up in both schemes.
						/// </summary>
						public WaveletScheme (WaveletScheme w)
						{
								data = new List<List<double[]>> ();
								data.AddRange (w.data);
						}

						public WaveletScheme (int rows, int columns)
						{
								data = new List<List<double[]>> ();
								for (int i = 0; i < rows; i++) {	
										data.Add (new List<double[]> ());
										for (int j = 0; j < columns; j ++) {
												data [data.Count - 1].Add (new double[0]);
										}
								}
						}
						
						public WaveletScheme (int rows, int columns, int depth)
						{
								data = new List<List<double[]>> ();
								for (int i = 0; i < rows; i++) {	
										data.Add (new List<double[]> ());
										for (int j = 0; j < columns; j ++) {
												data [data.Count - 1].Add (new double[depth]);
										}
								}
						}

						public void Add (double d1, double d2)
						{
								data.Add (new List<double[]> () { new double[] { d1 }, new double[] { d2 } });
						}

						public void Add (double[] d1, double d2)
						{
								data.Add (new List<double[]> () { d1, new double[] { d2 } });
						}

						public void Add (double d1, double[] d2)
						{
								data.Add (new List<double[]> () { new double[] { d1 }, d2 });
						}

						public void Add (double[] d1, double[] d2)
						{
								data.Add (new List<double[]> () { d1, d2 });
						}

						public void Insert (int i, double[] d1, double[] d2)
						{
								data.Insert (i, new List<double[]> () { d1, d2 });
						}

						public List<double[]> this [int x] {
								get {	
										return data [x];
								}
								set {
										data [x] = value;
								}
						}

						public double[] this [int x, int y] {
								get {	
										return data [x] [y];
								}
								set {
										data [x] [y] = value;
								}
						}

						public double this [int x, int y, int z] {
								get {	
										return data [x] [y] [z];
								}
								set {
										data [x] [y] [z] = value;
								}
						}

						public void RemoveAt (int index)
						{
								data.RemoveAt (index);
						}

						public void PrintAsString (TextWriter writer)
						{
								for (int i = 0; i < data.Count; i++) {
										for (int j = 0; j < data[i].Count; j++) {
												writer.Write ("[");
												for (int k = 0; k < data[i][j].Length; k++) {
														writer.Write (data[i][j][k]+" ");
												}
												writer.Write ("]\t");
										}
										writer.WriteLine ();
								}
						}
				}
			
				/// <summary>
				/// Turns a lifting sequence into its dual in place. For each step the offset
				/// becomes -(offset - length + 1), the coefficients are negated and their order
				/// reversed. Example: coefficients {a, b} with offset 1 become {-b, -a} with offset
				/// 0.
				/// </summary>
				protected static void SeqDual (ref WaveletScheme Seq, ref double ScaleS, ref double ScaleD)
				{
						int n = Seq.Length;
						for (int i = 0; i < n; i++) {
								for (int k = 0; k < Seq [i, 1].Length; k++) {
										Seq [i, 1, k] = -(Seq [i, 1, k] - Seq [i, 0].Length + 1);
								}
								for (int k = 0; k < Seq [i, 0].Length; k++) {
										Seq [i, 0, k] = Seq [i, 0] [k] * -1;
								}
								Array.Reverse (Seq [i, 0]);
						}
						// If the first step is all zeros it is dropped; otherwise a zero step is
						// put in front. Either way every step moves by one place, so steps that
						// updated one phase now update the other.
						for (n = 0; n < Seq [0, 0].Length; n++) {
								if (Seq [0, 0] [n] != 0) {
										break;
								}
						}
						if (n == Seq [0, 0].Length) {
								Seq.RemoveAt (0);
						} else {
								Seq.Insert (0, new double[]{0},new double[]{0});
						}
						// The dual scheme uses the reciprocal scale factors, so ScaleS * ScaleD
						// keeps its product inverted.
						ScaleS = 1 / ScaleS;
						ScaleD = 1 / ScaleD;
				}
				
				/// <summary>
				/// Full linear convolution of length f.Length + g.Length - 1. Example: {1,2} with
				/// {1,1} gives {1,3,2}.
				/// </summary>
				public static double[] Convolution (double[] f, double[] g)
				{
						double[] a = new double[f.Length + g.Length - 1];
						for (int i = 0; i < a.Length; i++) {
								for (int j = 0; j < f.Length; j++) {
										if (i - j < g.Length) {
												if (j > i) {
														break;
												}
												a [i] += f [j] * g [i - j];
										}
								}
						}
						return a;
				}

				/// <summary>
				/// Pairs f[j] with g[i+1-j], one sample ahead of Convolution. Terms whose index lands
				/// past the end of g are skipped, and the inner loop stops at the first j above i+1.
				/// </summary>
				public static double[] DeConvolution (double[] f, double[] g)
				{
						double[] a = new double[f.Length + g.Length - 1];
						for (int i = 0; i < a.Length; i++) {
								for (int j = 0; j < f.Length; j++) {
										if (i + 1 - j >= g.Length) {
												continue;
										}
										if (j > i + 1) {
												break;
										}
										a [i] += f [j] * g [i + 1 - j];
								}
						}
						return a;
				}
				
				/// <summary>
				/// One lifting step on a filter given as {coefficients, offset}. The coefficients
				/// of c are upsampled by two, with a zero between each pair, and convolved with b.
				/// The result is added to a, with both aligned on their offsets. Leading and
				/// trailing values below 1e-10 of the largest magnitude are trimmed away.
				/// </summary>
				protected static List<double[]> Lp_Lift (List<double[]> a, List<double[]> b, List<double[]> c)
				{
						double[] d = new double[c [0].Length * 2 - 1];
						for (int i = 0; i < c [0].Length; i++) {
								d [i * 2] = c [0] [i];
						}
						d = Convolution (b [0], d);
						// Offset of the new term: b's offset plus twice c's offset, because
						// upsampling doubles c's offset.
						double n = b [1] [0] + c [1] [0] * 2;
						// mn is the larger of the two offsets. It sets where index 0 of x sits, so
						// neither a nor the new term starts at a negative index.
						double mn = Math.Max (a [1] [0], n);
						// k is the extra room needed at the end when the new term runs past the
						// end of a. It is never negative.
						int k = (int)(a [1] [0] - a [0].Length - n + d.Length);
						if (k < 0) {
								k = 0;
						}
						double[] x = new double[(int)(mn - a [1] [0]) + a [0].Length + k];
						for (int i = 0; i < a [0].Length; i++) {
								x [(int)(mn - a [1] [0]) + i] = a [0] [i];
						}
						int[] v = new int[d.Length];
						for (int i = 0; i < d.Length; i++) {
								v [i] = (int)(mn - n + i);
						}
						for (int i = 0; i < v.Length; i++) {
								x [v [i]] += d [i];
						}
						double tol = double.MinValue;
						double tol2 = double.MinValue;
						for (int i = 0; i < x.Length; i++) {
								if (x [i] > tol2) {
										tol2 = x [i];
								}
								if (Math.Abs (x [i]) > tol) {
										tol = Math.Abs (x [i]);
								}
						}
						// When every value is below 1e-12 the result collapses to a single zero
						// coefficient with offset 0.
						if (tol < 1e-12) {
								a = new List<double[]> ();
								a.Add (new double[1]);
								a.Add (new double[1]);
						} else {
								int first = -1;
								int last = -1;
								for (int i = 0; i < x.Length; i++) {
										if (Math.Abs (x [i]) / tol > 1e-10) {
												if (first == -1) {
														first = i;
														if (last == -1) {
																last = i;
														}
												} else {
														last = i;
												}
										}
								}
								// The offset is moved by the number of trimmed leading entries.
								// Example: mn = 2 and first = 1 give offset 1.
								a = new List<double[]> () { new double[last - first + 1], new double[]{mn - (first + 1) + 1} };
								for (int i = first; i <= last; i++) {
										a [0] [i - first] = x [i];
								}
						}
						return a;
				}

				/// <summary>
				/// Builds the low-pass filter h and the high-pass filter g from a lifting scheme.
				/// Each is returned as {coefficients, offset}. With Dual set, the scheme is first
				/// made dual, and the resulting filters are time-reversed at the end.
				/// </summary>
				public static void Seq2hg (WaveletScheme Seq, double ScaleS, double ScaleD, bool Dual, ref List<double[]> h, ref List<double[]> g)
				{
						WaveletScheme r = null;
						if (Dual) {
								SeqDual (ref Seq, ref ScaleS, ref ScaleD);
						}
						r = new WaveletScheme (Seq);
						// Steps are used in pairs (one for h, one for g), so an odd count gets an
						// extra zero step.
						if (Seq.Length % 2 != 0) {
								r.Add (new double[]{0}, new double[]{0});
						}
						// The start is the lazy wavelet: h = [1] at offset 0 and g = [1] at offset
						// 1.
						h = new List<double[]> () { new double[] { 1 }, new double[] { 0 } };
						g = new List<double[]> () { new double[] { 1 }, new double[] { 1 } };
						for (int i = 0; i < r.Length; i += 2) {
								h = Lp_Lift (h, g, r [i]);
								g = Lp_Lift (g, h, r [i + 1]);
						}
						for (int i = 0; i < h [0].Length; i++) {
								h [0] [i] = h [0] [i] * ScaleS;
						}
						for (int i = 0; i < g [0].Length; i++) {
								g [0] [i] = g [0] [i] * ScaleD;
						}
						// Reverses each filter and mirrors its offset with the same rule SeqDual
						// uses: -(offset - length + 1).
						if (Dual) {
								for (int i = 0; i < h [1].Length; i++) {
										h [1] [i] = -(h [1] [i] - h [0].Length + 1);
								}
								Array.Reverse (h [0]);
								for (int i = 0; i < g [1].Length; i++) {
										g [1] [i] = -(g [1] [i] - g [0].Length + 1);
								}
								Array.Reverse (g [0]);
						}
				}

				/// <summary>
				/// Returns four filters: the primal pair (h, g) followed by the dual pair. Each is
				/// a {coefficients, offset} list.
				/// </summary>
				public static List<double[]>[] GetWaveletFilters (String WaveletName)
				{
						Wavelet WS = GetWavelet (WaveletName);
						List<double[]> hw = new List<double[]> () { new double[1], new double[1] };
						List<double[]> gw = new List<double[]> () { new double[1], new double[1] };
						List<double[]> hwInv = new List<double[]> () { new double[1], new double[1] };
						List<double[]> gwInv = new List<double[]> () { new double[1], new double[1] };
						Seq2hg (WS.Seq, WS.ScaleS, WS.ScaleD, false, ref hw, ref hwInv);
						Seq2hg (WS.Seq, WS.ScaleS, WS.ScaleD, true, ref gw, ref gwInv);
						return new List<double[]>[]{ hw, hwInv, gw, gwInv };
				}

				/// <summary>
				/// Looks up a lifting scheme by name. Unless a case overrides them, both scale
				/// factors are 1/sqrt(2) and the family is "Spline". An unknown name throws
				/// WaveletTransformException.
				/// </summary>
				public static Wavelet GetWavelet (String WaveletName)
				{
						// This replacement runs before lowercasing, so only a lowercase "bior" is
						// mapped to "spline".
						WaveletName = WaveletName.Replace ("bior", "spline");
						Wavelet WS = new Wavelet ();
						WS.Seq = new WaveletScheme ();
						WS.ScaleS = 1 / Math.Sqrt (2.0);
						WS.ScaleD = 1 / Math.Sqrt (2.0);
						WS.Family = "Spline";
						// Lowercased; "2d" and spaces are removed. So "Haar 2D" and "haar" pick
						// the same case.
						WaveletName = WaveletName.ToLowerInvariant ().Replace ("2d", "").Replace (" ", "");
						switch (WaveletName) {	
			case "haar":
			case "d1":
			case "db1":
			case "sym1":
			case "spline1.1":
			case "rspline1.1":
								WS.Seq.Add (1, 0);
								WS.Seq.Add (-0.5, 0);
								WS.ScaleD = -Math.Sqrt (2);
								WS.Family = "Haar";
								break;
						
			case "d2":
			case "db2":
			case "sym2":
								WS.Seq.Add (Math.Sqrt (3), 0);
								WS.Seq.Add (new double[]{ -Math.Sqrt (3) / 4, (2.0 - Math.Sqrt (3)) / 4  }, 0);
								WS.Seq.Add (-1, 1);
								WS.ScaleS = (Math.Sqrt (3) - 1) / (Math.Sqrt (2));
								WS.ScaleD = (Math.Sqrt (3) + 1) / (Math.Sqrt (2));
								WS.Family = "Daubechies";
								break;
						
			case "d3":
			case "db3":
			case "sym3":
								WS.Seq.Add (2.425497243912336, 0);
								WS.Seq.Add (new double[]{ -0.3523876576801823, 0.0793394561587384 }, 0);
								WS.Seq.Add (new double[]{ 0.5614149091879961, -2.895347454364897 }, 2);
								WS.Seq.Add (-0.0197505292372931, -2);
								WS.ScaleS = 0.4318799914853075;
								WS.ScaleD = 2.315458043242135;
								WS.Family = "Daubechies";
								break;
						
			case "d4":
			case "db4":
								WS.Seq.Add (0.3222758879971411, -1);
								WS.Seq.Add (new double[]{ 0.3001422587485443, 1.117123605160594 }, 1);
								WS.Seq.Add (new double[]{ -0.1176480867984784, 0.0188083527262439 }, -1);
								WS.Seq.Add (new double[]{ -0.6364282711906594, -2.13181671275522 }, 1);
								WS.Seq.Add (new double[]{ 0.024791238157195, -0.1400392377326117, 0.4690834789110281 }, 2);
								WS.ScaleS = 1.3621667200737697;
								WS.ScaleD = 0.7341245276832514;	
								WS.Family = "Daubechies";
								break;
						
			case "d5":
			case "db5":
								WS.Seq.Add (0.2651451428113514, -1);
								WS.Seq.Add (new double[]{ -0.2477292913288009, -0.9940591341382633 }, 1);
								WS.Seq.Add (new double[]{ -0.2132742982207803, 0.5341246460905558 }, 1);
								WS.Seq.Add (new double[]{ 0.7168557197126235, -0.2247352231444452 }, -1);
								WS.Seq.Add (new double[]{ -0.0121321866213973, 0.0775533344610336 }, 3);
								WS.Seq.Add (0.035764924629411, -3);
								WS.ScaleS = 1.3101844387211246;
								WS.ScaleD = 0.7632513182465389;
								WS.Family = "Daubechies";
								break;
						
			case "d6":
			case "db6":
								WS.Seq.Add (4.434468300039122, 0);
								WS.Seq.Add (new double[]{ -0.214593449940913, 0.0633131925095066 }, 0);
								WS.Seq.Add (new double[]{ 4.493113175364163, -9.970015617571832 }, 2);
								WS.Seq.Add (new double[]{ -0.0574139367993266, 0.0236634936395882 }, -2);
								WS.Seq.Add (new double[]{ 0.6787843541162683, -2.3564970162896977 }, 4);
								WS.Seq.Add (new double[]{ -0.0071835631074942, 0.0009911655293238 }, -4);
								WS.Seq.Add (-0.0941066741175849, 5);
								WS.ScaleS = 0.3203624223883869;
								WS.ScaleD = 3.121464722812166;
								WS.Family = "Daubechies";
								break;
						
			case "sym4":
								WS.Seq.Add (-0.3911469419700402, 0);
								WS.Seq.Add (new double[]{ 0.3392439918649451, 0.1243902829333865 }, 0);
								WS.Seq.Add (new double[]{ -0.1620314520393038, 1.419514852233473 }, 1);
								WS.Seq.Add (new double[]{ -0.1459830772565225, -0.4312834159749964 }, 1);
								WS.Seq.Add (1.049255198049293, -1);
								WS.ScaleS = 0.6366587855802818;
								WS.ScaleD = 1.5707000714496564;
								WS.Family = "Symlet";
								break;

						
			case "sym5":
								WS.Seq.Add (0.9259329171294208, 0);
								WS.Seq.Add (new double[]{ -0.1319230270282341, -0.4985231842281166 }, 1);
								WS.Seq.Add (new double[]{ 1.452118924420613, 0.4293261204657586 }, 0);
								WS.Seq.Add (new double[]{ -0.2804023843755281, 0.0948300395515551 }, 0);
								WS.Seq.Add (new double[]{ -0.7680659387165244, -1.9589167118877153 }, 1);
								WS.Seq.Add (0.1726400850543451, 0);
								WS.ScaleS = 0.4914339446751972;
								WS.ScaleD = 2.0348614718930915;
								WS.Family = "Symlet";
								break;
						
			case "sym6":
								WS.Seq.Add (-0.2266091476053614, 0);
								WS.Seq.Add (new double[]{ 0.2155407618197651, -1.2670686037583443 }, 0);
								WS.Seq.Add (new double[]{ -4.25515842260484, 0.5047757263881194 }, 2);
								WS.Seq.Add (new double[]{ 0.2331599353469357, 0.0447459687134724 }, -2);
								WS.Seq.Add (new double[]{ 6.6244572505007815, -18.38900085396937 }, 4);
								WS.Seq.Add (new double[]{ -0.0567684937266291, 0.1443950619899142 }, -4);
								WS.Seq.Add (new double[]{ -5.511934418065451 }, 5);
								WS.ScaleS = -0.598548374258121;
								WS.ScaleD = -1.670708739689526;
								WS.Family = "Symlet";
								break;
						
			case "coif1":
								WS.Seq.Add (-4.645751311048177, 0);
								WS.Seq.Add (new double[]{ 0.205718913884, 0.1171567416519999 }, 0);
								WS.Seq.Add (new double[]{ 0.6076252184992341, -7.468626966435207 }, 2);
								WS.Seq.Add (-0.0728756555332089, -2);
								WS.ScaleS = -0.5818609561112537;
								WS.ScaleD = -1.7186236496830642;
								WS.Family = "Coiflet";
								break;
				
			case "coif2":
								WS.Seq.Add (-2.5303036209828274, 0);
								WS.Seq.Add (new double[]{ 0.3418203790296641, -0.2401406244344829 }, 0);
								WS.Seq.Add (new double[]{ 15.268378737252995, 3.1631993897610227 }, 2);
								WS.Seq.Add (new double[]{ -0.0646171619180252, 0.005717132970962 }, -2);
								WS.Seq.Add (new double[]{ 13.59117256930759, -63.95104824798802 }, 4);
								WS.Seq.Add (new double[]{ -0.0018667030862775, 0.0005087264425263 }, -4);
								WS.Seq.Add (-3.7930423341992774, 5);
								WS.ScaleS = 0.107667310296557;
								WS.ScaleD = 9.28787017383101;
								WS.Family = "Coiflet";
								break;
						
			case "bcoif1":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.20000000000000000, -0.2000000000000000 }, 1);
								WS.Seq.Add (new double[]{ 0.35714285714285715, 0.35714285714285715 }, 0);
								WS.Seq.Add (new double[]{ -0.21000000000000000, -0.21000000000000000 }, 1);
								WS.ScaleS = Math.Sqrt (2) * 7.00000000000000000 / 10.00000000000000000;
								WS.ScaleD = Math.Sqrt (2) * 5.00000000000000000 / 7.00000000000000000;
								WS.Family = "Nearly orthonormal Coiflet-like";
								break;
						
			case "lazy":
			case "spline0.0":
			case "rspline0.0":
			case "d0":
								WS.Seq.Add (0, 0);
								WS.ScaleS = 1;
								WS.ScaleD = 1;
								WS.Family = "Lazy";
								break;
						
			case "spline0.1":
			case "rspline0.1":
								WS.Seq.Add (1, -1);
								WS.ScaleD = 1;
								break;
						
			case "spline0.2":
			case "rspline0.2":
								WS.Seq.Add (new double[]{ 0.5, 0.5 }, 0);
								WS.ScaleD = 1;
								break;
						
			case "spline0.3":
			case "rspline0.3":
								WS.Seq.Add (new double[]{ -0.125, 0.75, 0.375 }, 1);
								WS.ScaleD = 1;
								break;
						
			case "spline0.4":
			case "rspline0.4":
								WS.Seq.Add (new double[]{ -0.0625, 0.5625, 0.5625, -0.0625 }, 1);
								WS.ScaleD = 1;
								break;
						
			case "spline0.5":
			case "rspline0.5":
								WS.Seq.Add (new double[]{ 0.0234375, -0.15625, 0.703125, 
										0.46875, -0.0390625 }, 2);
								WS.ScaleD = 1;
								break;
						
			case "spline0.6":
			case "rspline0.6":
								WS.Seq.Add (new double[]{ 0.01171875, -0.09765625, 0.5859375, 
										0.5859375, -0.09765625, 0.01171875 }, 2);
								WS.ScaleD = 1;
								break;
						
			case "spline0.7":
			case "rspline0.7":
								WS.Seq.Add (new double[]{ -0.0048828125, 0.041015625, -0.1708984375, 0.68359375, 
										0.5126953125, -0.068359375, 0.0068359375 }, 3);
								WS.ScaleD = 1;
								break;
						
			case "spline0.8":
			case "rspline0.8":
								WS.Seq.Add (new double[]{ -0.00244140625, 0.02392578125, -0.11962890625, 0.59814453125, 
										0.59814453125, -0.11962890625, 0.02392578125, -0.00244140625 }, 3);
								WS.ScaleD = 1;
								break;
			case "spline1.0":
			case "rspline1.0":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (-1, 0);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1.0 / Math.Sqrt (2);
								break;
						
			case "spline1.3":
			case "rspline1.3":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (-1, 0);
								WS.Seq.Add (new double[]{ -0.0625, 0.5, 0.0625 }, 1);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1.0 / Math.Sqrt (2);
								break;
						
			case "spline1.5":
			case "rspline1.5":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (-1, 0);
								WS.Seq.Add (new double[]{ 0.01171875, -0.0859375, 0.5, 
										0.0859375, -0.01171875 }, 2);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1.0 / Math.Sqrt (2);
								break;
						
			case "spline1.7":
			case "rspline1.7":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (-1, 0);
								WS.Seq.Add (new double[]{ -0.00244140625, 0.021484375, -0.09814453125, 0.5, 
										0.09814453125, -0.021484375, 0.00244140625 }, 3);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1.0 / Math.Sqrt (2);
								break;
						
			case "spline2.0":
			case "rspline2.0":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.5, -0.5 }, 1);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = 1;
								break;
						
			case "spline2.1":
			case "rspline2.1":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.5, -0.5 }, 1);
								WS.Seq.Add (new double[]{ 0.5 }, 0);
								WS.ScaleS = Math.Sqrt (2);
								break;
						
			case "spline2.2":
			case "rspline2.2":
			case "cdf5/3":
			case "legall5/3":
			case "s+p(2,2)":
			case "lc5/3":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.5, -0.5 }, 1);
								WS.Seq.Add (new double[]{ 0.25, 0.25 }, 0);
								WS.ScaleS = Math.Sqrt (2);
								break;
						
			case "spline2.4":
			case "rspline2.4":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.5, -0.5 }, 1);
								WS.Seq.Add (new double[]{ -0.046875, 0.296875, 0.296875, -0.046875 }, 1);
								WS.ScaleS = Math.Sqrt (2);
								break;
						
			case "spline2.6":
			case "rspline2.6":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.5, -0.5 }, 1);
								WS.Seq.Add (new double[]{ 0.009765625, -0.076171875, 0.31640625, 0.31640625, -0.076171875, 
										0.009765625 }, 2);
								WS.ScaleS = Math.Sqrt (2);
								break;
						
			case "spline2.8":
			case "rspline2.8":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.5, -0.5 }, 1);
								WS.Seq.Add (new double[]{ -0.00213623046875, 0.02044677734375, -0.09539794921875, 0.32708740234375, 
										0.32708740234375, -0.09539794921875, 0.02044677734375, -0.00213623046875 }, 3);
								WS.ScaleS = Math.Sqrt (2);
								break;
						
			case "spline3.0":
			case "rspline3.0":
								WS.Seq.Add (-0.33333333333333333, -1.0000000);
								WS.Seq.Add (new double[]{ -0.375, -1.125 }, 1);
								WS.ScaleS = 3.0 / (Math.Sqrt (2));
								WS.ScaleD = 2.0 / 3.0;
								break;
						
			case "spline3.1":
			case "rspline3.1":
								WS.Seq.Add (-0.33333333333333333, -1);
								WS.Seq.Add (new double[] { -0.375, -1.125 }, 1);
								WS.Seq.Add (new double[] { 0.4444444444444444 }, 0);
								WS.ScaleS = 3.0 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 3;
								break;
						
			case "spline3.3":
			case "rspline3.3":
								WS.Seq.Add (-0.33333333333333333, -1);
								WS.Seq.Add (new double[] { -0.375, -1.125 }, 1);
								WS.Seq.Add (new double[] { -0.08333333333333333, 0.4444444444444444, 0.08333333333333333 }, 1);
								WS.ScaleS = 3.0 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 3;
								break;
						
			case "spline3.5":
			case "rspline3.5":
								WS.Seq.Add (-0.33333333333333333, -1);
								WS.Seq.Add (new double[] { -0.375, -1.125 }, 1);
								WS.Seq.Add (new double[]{ 0.017361111111111112, -0.11805555555555555, 
										0.4444444444444444, 0.11805555555555555, -0.017361111111111112 }, 2);
								WS.ScaleS = 3.0 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 3;
								break;
						
			case "spline3.7":
			case "rspline3.7":
								WS.Seq.Add (-0.33333333333333333, -1);
								WS.Seq.Add (new double[] { -0.375, -1.125 }, 1);
								WS.Seq.Add (new double[]{ -0.0037977430555555555, 0.032552083333333336, -0.13704427083333334, 
										0.4444444444444444, 0.13704427083333334, -0.032552083333333336, 0.0037977430555555555 }, 3);
								WS.ScaleS = 3.0 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 3;
								break;
						
			case "spline4.0":
			case "rspline4.0":
								WS.Seq.Add (new double[]{ -0.25, -0.25 }, 0);
								WS.Seq.Add (new double[]{ -1, -1 }, 1);
								WS.ScaleS = 4 / (Math.Sqrt (2));
								WS.ScaleD = 1 / (Math.Sqrt (2));
								break;
						
			case "spline4.1":
			case "rspline4.1":
								WS.Seq.Add (new double[]{ -0.25, -0.25 }, 0);
								WS.Seq.Add (new double[]{ -1, -1 }, 1);
								WS.Seq.Add (new double[] { 0.375 }, 0);
								WS.ScaleS = 4 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 4;
								break;
						
			case "spline4.2":
			case "rspline4.2":
								WS.Seq.Add (new double[]{ -0.25, -0.25 }, 0);
								WS.Seq.Add (new double[]{ -1, -1 }, 1);
								WS.Seq.Add (new double[]{ 0.1875, 0.1875 }, 0);
								WS.ScaleS = 4 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 4;
								break;
						
			case "spline4.4":
			case "rspline4.4":
								WS.Seq.Add (new double[]{ -0.25, -0.25 }, 0);
								WS.Seq.Add (new double[]{ -1, -1 }, 1);
								WS.Seq.Add (new double[]{ -0.0390625, 0.2265625, 0.2265625, -0.0390625 }, 1);
								WS.ScaleS = 4 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 4;
								break;
						
			case "spline4.6":
			case "rspline4.6":
								WS.Seq.Add (new double[]{ -0.25, -0.25 }, 0);
								WS.Seq.Add (new double[]{ -1, -1 }, 1);
								WS.Seq.Add (new double[]{ 0.008544921875, -0.064697265625, 0.24365234375, 
										0.24365234375, -0.064697265625, 0.008544921875 }, 2);
								WS.ScaleS = 4 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 4;
								break;
						
			case "spline4.8":
			case "rspline4.8":
								WS.Seq.Add (new double[]{ -0.25, -0.25 }, 0);
								WS.Seq.Add (new double[]{ -1, -1 }, 1);
								WS.Seq.Add (new double[]{ -0.001922607421875, 0.018157958984375, -0.082000732421875, 0.253265380859375, 
										0.253265380859375, -0.082000732421875, 0.018157958984375, -0.001922607421875 }, 3);
								WS.ScaleS = 4 / (Math.Sqrt (2));
								WS.ScaleD = Math.Sqrt (2) / 4;
								break;
						
			case "spline5.0":
			case "rspline5.0":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.2 }, 0);
								WS.Seq.Add (new double[]{ -0.20833333333333334, -0.625 }, 0);
								WS.Seq.Add (new double[] { -0.9, -1.5 }, 1);
								WS.ScaleS = 3 * Math.Sqrt (2);
								WS.ScaleD = Math.Sqrt (2) / 6;
								break;
						
			case "spline5.1":
			case "rspline5.1":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.2 }, 0);
								WS.Seq.Add (new double[]{ -0.20833333333333334, -0.625 }, 0);
								WS.Seq.Add (new double[] { -0.9, -1.5 }, 1);
								WS.Seq.Add (0.3333333333333333, 0);
								WS.ScaleS = 3 * Math.Sqrt (2);
								WS.ScaleD = Math.Sqrt (2) / 6;
								break;
						
			case "spline5.3":
			case "rspline5.3":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.2 }, 0);
								WS.Seq.Add (new double[]{ -0.20833333333333334, -0.625 }, 0);
								WS.Seq.Add (new double[] { -0.9, -1.5 }, 1);
								WS.Seq.Add (new double[]{ -0.06944444444444445, 0.3333333333333333, 0.06944444444444445 }, 1);
								WS.ScaleS = 3 * Math.Sqrt (2);
								WS.ScaleD = Math.Sqrt (2) / 6;
								break;
						
			case "spline5.5":
			case "rspline5.5":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.2 }, 0);
								WS.Seq.Add (new double[]{ -0.20833333333333334, -0.625 }, 0);
								WS.Seq.Add (new double[] { -0.9, -1.5 }, 1);
								WS.Seq.Add (new double[]{ 0.015190972222222222, -0.0998263888888889, 0.3333333333333333, 
										0.0998263888888889, -0.015190972222222222 }, 2);
								WS.ScaleS = 3 * Math.Sqrt (2);
								WS.ScaleD = Math.Sqrt (2) / 6;
								break;
						
			case "cdf9/7":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -1.58613434206936480, -1.58613434206936480 }, 1);
								WS.Seq.Add (new double[]{ -0.05298011857188560, -0.05298011857188560 }, 0);
								WS.Seq.Add (new double[]{ 0.88291107554118750, 0.88291107554118750 }, 1);
								WS.Seq.Add (new double[]{ 0.44350685205111420, 0.44350685205111420 }, 0);
								WS.ScaleS = 1.1496043988602418;
								WS.ScaleD = 1 / WS.ScaleS; 
								WS.Family = "Cohen-Daubechies-Feauveau";
								break;
						
			case "v9/3":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.50000000000000000, -0.50000000000000000 }, 1);
								WS.Seq.Add (new double[]{ 0.01250000000000000, 0.23750000000000000, 0.23750000000000000, 0.01250000000000000 }, 
										1);
								WS.ScaleS = Math.Sqrt (2);
								WS.Family = "HSV design";
								break;
						
			case "s+p(4,2)":
			case "lc9/7-m":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ 0.06250000000000000, -0.56250000000000000, -0.56250000000000000, 
										0.06250000000000000 }, 2);
								WS.Seq.Add (new double[]{ 0.25000000000000000, 0.25000000000000000 }, 0);
								WS.ScaleS = Math.Sqrt (2);
								WS.Family = "S+P";
								break;
						
			case "s+p(6,2)":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.01171875000000000, 0.09765625000000000, -0.58593750000000000, 
										-0.58593750000000000, 0.09765625000000000, -0.01171875000000000 }, 3);
								WS.Seq.Add (new double[]{ 0.25000000000000000, 0.25000000000000000 }, 0);
								WS.ScaleS = Math.Sqrt (2);
								WS.Family = "S+P";
								break;
						
			case "s+p(4,4)":
			case "lc13/7-t":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ 0.06250000000000000, -0.56250000000000000, -0.56250000000000000, 
										0.06250000000000000 }, 2);
								WS.Seq.Add (new double[]{ -0.03125000000000000, 0.28125000000000000, 0.28125000000000000, -0.03125000000000000 }, 
										1);
								WS.ScaleS = Math.Sqrt (2);
								WS.Family = "S+P";
								break;
						
			case "s+p(2+2,2)":
			case "lc5/11-c":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.50000000000000000, -0.50000000000000000 }, 1);
								WS.Seq.Add (new double[]{ 0.25000000000000000, 0.25000000000000000 }, 0);
								WS.Seq.Add (new double[]{ 0.06250000000000000, -0.06250000000000000, -0.06250000000000000, 
										0.06250000000000000 }, 2);
								WS.ScaleS = Math.Sqrt (2);
								WS.Family = "S+P";
								break;
						
			case "tt":
								WS.Seq.Add (1, 0);
								WS.Seq.Add (new double[]{ 0.01171875000000000, -0.08593750000000000, -0.50000000000000000, 
										0.08593750000000000, -0.01171875000000000 }, 2);
								WS.ScaleD = Math.Sqrt (2);
								WS.Family = "Le Gall-Tabatabai polynomial";
								break;
						
			case "lc2/6":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[] { -1 }, 0);
								WS.Seq.Add (new double[] { 0.5 }, 0);
								WS.Seq.Add (new double[]{ -0.25000000000000000, 0, 0.25000000000000000 }, 1);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1 / Math.Sqrt (2);
								WS.Family = "Reverse spline";
								break;
						
			case "lc2/10":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[] { -1 }, 0);
								WS.Seq.Add (new double[] { 0.5 }, 0);
								WS.Seq.Add (new double[]{ 0.04687500000000000, -0.34375000000000000, 0, 0.34375000000000000, -0.04687500000000000 }, 
										2);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1 / Math.Sqrt (2);
								WS.Family = "Reverse spline";
								break;
						
			case "lc5/11-a":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ -0.50000000000000000, -0.50000000000000000 }, 1);
								WS.Seq.Add (new double[]{ 0.25000000000000000, 0.25000000000000000 }, 0);
								WS.Seq.Add (new double[]{ 0.03125000000000000, -0.03125000000000000, -0.03125000000000000, 0.03125000000000000 }, 
										2);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1 / Math.Sqrt (2);
								WS.Family = "Low complexity";
								break;
						
			case "lc6/14":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[] { -1 }, 0);
								WS.Seq.Add (new double[]{ -0.06250000000000000, 0.5, 0.06250000000000000 }, 1);
								WS.Seq.Add (new double[]{ 0.06250000000000000, -0.37500000000000000, 0, 0.37500000000000000, -0.06250000000000000 }, 
										2);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1 / Math.Sqrt (2);
								WS.Family = "Low complexity";
								break;
						
			case "lc13/7-c":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ 0.06250000000000000, -0.56250000000000000, -0.56250000000000000, 
										0.06250000000000000 }, 2);
								WS.Seq.Add (new double[]{ -0.06250000000000000, 0.31250000000000000, 0.31250000000000000, -0.06250000000000000 }, 
										1);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1 / Math.Sqrt (2);
								WS.Family = "Low complexity";
								break;
						
			case "e-spline":
								WS.Seq.Add (0, 0);
								WS.Seq.Add (new double[]{ 0.06250000000000000, -0.56250000000000000, -0.56250000000000000, 
										0.06250000000000000 }, 2);
								WS.Seq.Add (new double[]{ -0.06250000000000000, 0.31250000000000000, 0.31250000000000000, -0.06250000000000000 }, 
										1);
								WS.ScaleS = Math.Sqrt (2);
								WS.ScaleD = -1 / Math.Sqrt (2);
								WS.Family = "Low complexity";
								break;
						
			default:
								throw new WaveletTransformException ("Unknown wavelet [" + WaveletName + "]");
						}
						return WS;
				}

				protected static void Cascade (List<double[]> h, List<double[]> g, double[] dx,
						out double[] x1, out double[] phi)
				{
						double[] x2, psi;
						Cascade (h, g, dx, out x1, out phi, out x2, out psi);
				}

				/// <summary>
				/// Uses the Seq, ScaleS and ScaleD passed in; WS from the name is not used to build
				/// the filters.
				/// </summary>
				public static List<double[]> WaveletInformation (String WaveletName, WaveletScheme Seq, double ScaleS, double ScaleD, String Level, double[] X)
				{
						bool Dim = (WaveletName.ToLowerInvariant ().Contains ("2d")) ? true : false;
						Wavelet WS = GetWavelet (WaveletName);
						List<double[]> v1 = new List<double[]> () { new double[1], new double[1] };
						List<double[]> v2 = new List<double[]> () { new double[1], new double[1] };
						List<double[]> v3 = new List<double[]> () { new double[1], new double[1] };
						List<double[]> v4 = new List<double[]> () { new double[1], new double[1] };
						double[] x1, phi, x2, psi;
						Seq2hg (Seq, ScaleS, ScaleD, false, ref v1, ref v3);
						Seq2hg (Seq, ScaleS, ScaleD, true, ref v2, ref v4);
						// X is overwritten in place with 2^-X. Example: 3 becomes 0.125.
						for (int i = 0; i < X.Length; i++) {
								X [i] = Math.Pow (2, -X [i]);
						}
						// "filters" returns eight arrays: coefficients and offset for h, g, dual
						// h, dual g, in that order.
						if (Level.ToLowerInvariant ().CompareTo ("filters") == 0) {
								return new List<double[]> () { v1 [0], v1 [1], v3 [0], v3 [1], v2 [0], v2 [1], v4 [0], v4 [1] };
						}
						switch (Level.ToLowerInvariant ()) {
			case "phi1":
			case "phi":
								Cascade (v1, v3, X, out x1, out phi);
								return new List<double[]> { x1, phi };
			
			case "psi1":
			case "psi":
								Cascade (v1, v3, X, out x1, out phi, out x2, out psi);
								return new List<double[]> { x2, psi };
			
			case "phi2":
								Cascade (v2, v4, X, out x1, out phi);
								return new List<double[]> { x1, phi };
			
			case "psi2":
								Cascade (v2, v4, X, out x1, out phi, out x2, out psi);
								return new List<double[]> { x2, psi };
			case "":
								Console.WriteLine ("\nwavelet \"{0}\" ", WaveletName);
								Console.WriteLine ("Filter lengths: {0}/{1}-tap\n", v1 [0].Length, v3 [0].Length);
								Cascade (v1, v3, X, out x1, out phi, out x2, out psi);
								return new List<double[]> { x1, phi, x2, psi };
			default:
								throw new Exception ("Invalid parameter");
						}
				}

				/// <summary>
				/// Filters X with the FIR taps B, using delay Z. When B is a single tap and Z = 0,
				/// the result is X scaled: zero, a copy, or X * B[0].
				/// </summary>
				protected static Matrix Xfir (double[] B, int Z, Matrix X, BoundaryHandling Ext)
				{
						List<double> P = new List<double> ();
						if ((B.Length == 1) && (Z == 0)) {
								if (B [0] == 0)
										return new Matrix (X.Rows, X.Columns);
								else if (B [0] == 1)
										return new Matrix (X);
								return X * B [0];
						}
						Matrix Z1 = new Matrix (X.Rows, X.Columns);
						// l1 rows are added before and l2 rows after, so the filter delay can be
						// cut off afterward.
						int l1 = Math.Max (B.Length - 1 - Z, 0);
						int l2 = Math.Max (Z, 0);
						OnlineFirFilter fz;
						switch (Ext) {
				// Antisymmetric extension: each added row is 2 * edge row - mirrored row, which
				// keeps the signal's slope across the boundary. w1 holds 1-based edge indices
				// (clamped) and w2 the 1-based mirror indices.
				case BoundaryHandling.asym:
								P.Clear ();
								for (int i = 0; i < l1; i++) {
										P.Add (1);
								}
								for (int i = 1; i <= X.Rows; i++) {
										P.Add (i);
								}
								for (int i = 0; i < l2; i++) {
										P.Add (X.Rows);
								}
								double[] w1 = P.ToArray ();
								double[] w2;
								if ((l1 < X.Rows) && (l2 < X.Rows)) {
										P.Clear ();
										for (int i = l1 + 1; i >= 2; i--) {
												P.Add (i);
										}
										for (int i = 1; i <= X.Rows; i++) {
												P.Add (i);
										}
										for (int i = X.Rows - 1; i >= X.Rows - l2; i--) {
												P.Add (i);
										}
										w2 = P.ToArray ();
								} else {
										P.Clear ();
										for (int i = 1; i <= X.Rows; i++) {
												P.Add (i);
										}
										for (int i = X.Rows - 1; i >= 2; i--) {
												P.Add (i);
										}
										w2 = P.ToArray ();
										int ao = 2 * X.Rows - 2 + ((X.Rows == 1) ? 1 : 0);
										List<int> P_ = new List<int> ();
										int r = 0;
										for (int i = l1 * (ao - 1); i <= l1 * ao - 1; i++) {
												int T1 = Math.DivRem (i, ao, out r);
												P_.Add (r + 1);
										}
										for (int i = 1; i <= X.Rows; i++) {
												P_.Add (i);
										}
										for (int i = X.Rows; i <= X.Rows + l2 - 1; i++) {
												int T1 = Math.DivRem (i, ao, out r);
												P_.Add (r + 1);
										}
										P.Clear ();
										for (int i = 0; i < P_.Count; i++) {
												P.Add (w2 [P_ [i] - 1]);
										}
										w2 = P.ToArray ();
								}
								Matrix tmp = new Matrix (w1.Length, X.Columns);
								for (int i = 0; i < w1.Length; i++) {
										tmp.SetRow (i, 2 * X.GetRow ((int)w1 [i] - 1) - X.GetRow ((int)w2 [i] - 1));
								}
								// Each column is filtered on its own, with a fresh filter, so no
								// state carries over between columns.
								for (int i = 0; i < X.Columns; i++) {
										fz = new OnlineFirFilter (B);
										tmp.SetColumn (i, (Vector)fz.ProcessSamples ((double[])tmp.GetColumn (i)));
								}
								// Rows Z + l1 onward are kept, which removes both the padding and
								// the filter delay.
								for (int i = Z + l1 + 1; i <= Z + l1 + X.Rows; i++) {
										Z1.SetRow (i - (Z + l1 + 1), tmp.GetRow (i - 1));
								}
								break;
				// Every other mode filters each column with no extension: zeros stand outside the
				// signal, and the delay is removed as in asym.
				default:
								Matrix zeroPad = new Matrix (l1 + X.Rows + l2, X.Columns);
								for (int i = 0; i < X.Rows; i++)
										zeroPad.SetRow (l1 + i, X.GetRow (i));
								for (int i = 0; i < X.Columns; i++) {
										fz = new OnlineFirFilter (B);
										zeroPad.SetColumn (i, (Vector)fz.ProcessSamples ((double[])zeroPad.GetColumn (i)));
								}
								for (int i = 0; i < X.Rows; i++)
										Z1.SetRow (i, zeroPad.GetRow (Z + l1 + i));
								break;
						}
						return Z1;
				}

				/// <summary>
				/// Only asym gets its own handling in Xfir; all other values take the default path.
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
				/// Level &gt; 0 runs that many analysis levels; Level &lt; 0 runs -Level synthesis
				/// levels. X is changed in place and also returned.
				/// </summary>
				public static double[] Wavelet1D (String WaveletName, int Level, double[] X, BoundaryHandling Ext, int Dim)
				{
						Wavelet WS = GetWavelet (WaveletName);
						int Lx = WS.Seq.Length;
						// Lz is 1 when the scheme has an even number of steps; the last step is
						// then applied on its own after the pairs.
						int Lz = ((Lx % 2 != 0)) ? 0 : 1;
						int Nx = X.Length;

						if (Level == 0) {
								throw new Exception ("Level must be non-zero for transform.");
						}
						// For a negative Level, 2^Level is below one, so any whole length passes
						// both checks.
						if ((Nx) % (Math.Pow (2, Level)) != 0) {
								throw new Exception ("Signal length " + Nx + " must be divisible by 2^" + Level + "=" + Math.Pow (2, Level) + " rem=" + Nx % Math.Pow (2, Level) + ".");
						}
						if (Nx < (Math.Pow (2, Level))) {
								throw new Exception ("Signal length too small for transform level.");
						}
						
						if (Level >= 0) {	//Analysis
								for (int k = 0; k < Level; k ++) {
										double[] t1 = new double[Nx / 2];
										double[] t2 = new double[Nx / 2];
										WS.Seq.PrintAsString (Console.Out);
										// Odd samples go into t1 (detail) and even samples into t2
										// (approximation). Both are half the current length.
										for (int n = 1; n < Nx; n += 2) {
												t1 [n / 2] = X [n];
										}
										double[] tmp = (double[])Xfir (WS.Seq [0, 0], (int)WS.Seq [0, 1, 0], (Matrix)t1, Ext);

										for (int n = 1; n < Nx; n += 2) {
												t2 [n / 2] = X [n - 1] + tmp [(int)Math.Floor ((double)(n / 2))];
										}
										
										for (int n = 3; n <= Lx; n += 2) {
												tmp = (double[])Xfir (WS.Seq [n - 2, 0], (int)WS.Seq [n - 2, 1, 0], (Matrix)t2, Ext);
												for (int i = 0; i < t1.Length; i++) {
														t1 [i] += tmp [i];
												}
												tmp = (double[])Xfir (WS.Seq [n - 1, 0], (int)WS.Seq [n - 1, 1, 0], (Matrix)t1, Ext);
												for (int i = 0; i < t2.Length; i++) {
														t2 [i] += tmp [i];
												}
										}
										if (Lz == 1) {
												tmp = (double[])Xfir (WS.Seq [Lx - 1, 0], (int)WS.Seq [Lx - 1, 1, 0], (Matrix)t2, Ext);
												for (int i = 0; i < t2.Length; i++) {
														t1 [i] += tmp [i];
												}
										}
										// Layout after each level: approximation times ScaleS in
										// the first half, detail times ScaleD in the second. The
										// next level works only on the leading Nx/2 values.
										for (int i = 0; i < t2.Length; i++) {
												X [i] = t2 [i] * (WS.ScaleS);
										}
										for (int i = 0; i < t1.Length; i++) {
												X [t2.Length + i] = t1 [i] * WS.ScaleD;
										}
										
										Nx = (int)(0.5 * Nx);
								}
								
						} else { //Synthesis
								// Starts from the coarsest approximation length. Example: length
								// 16 with Level -2 gives 4, then 8, then 16.
								Nx = (int)(Nx * Math.Pow (2, Level));
								for (int k = 1; k <= (-Level); k ++) {
										int n = (Nx) * 2;
										double[] t1 = new double[Nx];
										double[] t2 = new double[Nx];
										for (int i = 0; i < Nx; i++) {
												t2 [i] = X [i] / WS.ScaleS;
										}
										for (int i = Nx; i < n; i++) {
												t1 [i - (Nx)] = X [i] / WS.ScaleD;
										}
										
										// Synthesis undoes the analysis steps in reverse order
										// with subtraction, so the same step filters must be used.
										if (Lz == 1) {
												double[] tmp = (double[])Xfir (WS.Seq [Lx - 1, 0], (int)WS.Seq [Lx - 1, 1, 0], (Matrix)t2, Ext);
												for (int i = 0; i < t1.Length; i++) {
														t1 [i] -= tmp [i];
												}
										}
										for (int i = Lx - Lz; i >= 2; i -= 2) {
												double[] tmp = (double[])Xfir (WS.Seq [i - 1, 0], (int)WS.Seq [i - 1, 1, 0], (Matrix)t1, Ext);
												for (int j = 0; j < t2.Length; j++) {
														t2 [j] -= tmp [j];
												}
												tmp = (double[])Xfir (WS.Seq [i - 2, 0], (int)WS.Seq [i - 2, 1, 0], (Matrix)t2, Ext);
												for (int j = 0; j < t1.Length; j++) {
														t1 [j] -= tmp [j];
												}
										}
										for (int i = 0; i <= (n); i += 2) {
												double[] tmp = (double[])Xfir (WS.Seq [0, 0], (int)WS.Seq [0, 1, 0], (Matrix)t1, Ext);
												for (int j = 0; j < Nx; j ++) {
														// Interleaves again: approximation on even indices,
														// detail on odd ones.
														X [2 * j] = t2 [j] - tmp [j];
														X [2 * j + 1] = t1 [j];
												}
										}
										Nx = n;
								}
						}
						return X;
				}

				/// <summary>
				/// Runs a 1D lifting pass over rows, then one over columns, at each level. The LL
				/// quarter is left in the top-left for the next level.
				/// </summary>
				public static Matrix Wavelet2D (String WaveletName, int Level, Matrix X, BoundaryHandling Ext, int Dim)
				{
						Wavelet WS = GetWavelet (WaveletName);
						int Lx = WS.Seq.Length;
						int Lz = ((Lx % 2 != 0)) ? 0 : 1;
						int[] Nx = { X.Rows, X.Columns };
						Console.WriteLine ("N=[" + Nx [0] + "," + Nx [1] + "]");
						int[] Nz = new int[2];
						if (Level == 0) {
								throw new Exception ("Level must be non-zero for transform.");
						}
						if ((Nx [0]) % (Math.Pow (2, Level)) != 0) {
								throw new Exception ("Signal length " + Nx [0] + "xM must be divisible by 2^" + Level + "=" + Math.Pow (2, Level) + " rem=" + Nx [0] % Math.Pow (2, Level) + ".");
						}
						if ((Nx [1]) % (Math.Pow (2, Level)) != 0) {
								throw new Exception ("Signal length Nx" + Nx [1] + " must be divisible by 2^" + Level + "=" + Math.Pow (2, Level) + " rem=" + Nx [1] % Math.Pow (2, Level) + ".");
						}
						if (Nx [0] < (Math.Pow (2, Level))) {
								throw new Exception ("Signal length " + Nx [0] + "xM too small for transform level.");
						}
						if (Nx [1] < (Math.Pow (2, Level))) {
								throw new Exception ("Signal length Nx" + Nx [1] + " too small for transform level.");
						}
						
						if (Level >= 0) {	//Analysis
								WS.Seq.PrintAsString (Console.Out);
								for (int k = 0; k < Level; k ++) {
										// Rows are split by parity of the row index. Each buffer
										// has Nx[0]/2 rows by Nx[1] columns.
										double[,] t1 = new double[Nx [0] / 2, Nx [1]];
										double[,] t2 = new double[Nx [0] / 2, Nx [1]];
										for (int n = 0; n < Nx [0] / 2; n++) {
												for (int m = 0; m < Nx [1]; m ++) {
														t1 [n, m] = X [2 * n + 1, m];
												}
										}
										double[,] tmp = (double[,])Xfir (WS.Seq [0, 0], (int)WS.Seq [0, 1, 0], (Matrix)t1, Ext);
										for (int n = 0; n < Nx [0] / 2; n++) {
												for (int m = 0; m < Nx [1]; m ++) {
														t2 [n, m] = X [2 * n, m] + tmp [n, m];
												}
										}
										for (int n = 3; n <= Lx; n += 2) {
												tmp = (double[,])Xfir (WS.Seq [n - 2, 0], (int)WS.Seq [n - 2, 1, 0], (Matrix)t2, Ext);
												Console.Write ("Xfiltered=");
												((Matrix)tmp).PrintAsString (Console.Out);
												for (int i = 0; i < Nx [0] / 2; i++) {
														for (int j = 0; j < Nx [1]; j ++) {
																t1 [i, j] += tmp [i, j];
														}
												}
												tmp = (double[,])Xfir (WS.Seq [n - 1, 0], (int)WS.Seq [n - 1, 1, 0], (Matrix)t1, Ext);
												for (int i = 0; i < Nx [0] / 2; i++) {
														for (int j = 0; j < Nx [1]; j ++) {
																t2 [i, j] += tmp [i, j];
														}
												}
										}
										if (Lz == 1) {
												tmp = (double[,])Xfir (WS.Seq [Lx - 1, 0], (int)WS.Seq [Lx - 1, 1, 0], (Matrix)t2, Ext);
												for (int i = 0; i < Nx [0] / 2; i++) {
														for (int j = 0; j < Nx [1]; j ++) {
																t1 [i, j] += tmp [i, j];
														}
												}
										}
										for (int i = 0; i < Nx [0] / 2; i++) {
												for (int j = 0; j < Nx [1]; j ++) {
														X [i, j] = t2 [i, j] * (WS.ScaleS);
														X [Nx [0] / 2 + i, j] = t1 [i, j] * WS.ScaleD;
												}
										}
										//twodim
										
										t1 = new double[Nx [1] / 2, Nx [0]];
										t2 = new double[Nx [1] / 2, Nx [0]];
										for (int n = 0; n < Nx [1] / 2; n++) {
												for (int m = 0; m < Nx [0]; m ++) {
														t1 [n, m] = X [m, 2 * n + 1];
														t2 [n, m] = X [m, 2 * n];
												}
										}
										tmp = (double[,])Xfir (WS.Seq [0, 0], (int)WS.Seq [0, 1, 0], (Matrix)t1, Ext);
										for (int i = 0; i < Nx [1] / 2; i++) {
												for (int j = 0; j < Nx [0]; j ++) {
														t2 [i, j] += tmp [i, j];
												}
										}
										for (int n = 3; n <= Lx; n += 2) {
												tmp = (double[,])Xfir (WS.Seq [n - 2, 0], (int)WS.Seq [n - 2, 1, 0], (Matrix)t2, Ext);
												for (int i = 0; i < Nx [1] / 2; i++) {
														for (int j = 0; j < Nx [0]; j ++) {
																t1 [i, j] += tmp [i, j];
														}
												}
												tmp = (double[,])Xfir (WS.Seq [n - 1, 0], (int)WS.Seq [n - 1, 1, 0], (Matrix)t1, Ext);
												for (int i = 0; i < Nx [1] / 2; i++) {
														for (int j = 0; j < Nx [0]; j ++) {
																t2 [i, j] += tmp [i, j];
														}
												}
										}
										if (Lz == 1) {
												tmp = (double[,])Xfir (WS.Seq [Lx - 1, 0], (int)WS.Seq [Lx - 1, 1, 0], (Matrix)t2, Ext);
												for (int i = 0; i < Nx [1] / 2; i++) {
														for (int j = 0; j < Nx [0]; j ++) {
																t1 [i, j] += tmp [i, j];
														}
												}
										}
										for (int j = 0; j < Nx [0]; j ++) {
												for (int i = 0; i < Nx [1] / 2; i++) {
														X [j, i] = t2 [i, j] * (WS.ScaleS);
														X [j, Nx [1] / 2 + i] = t1 [i, j] * WS.ScaleD;
												}
										}
										
										// Both dimensions halve, so the next level works only on
										// the top-left quarter.
										Nx [0] /= 2;
										Nx [1] /= 2;
								}
								
						} else { //Synthesis
								// Starts from the coarsest quarter. Each level undoes the column
								// pass first, then the row pass, which is the reverse of analysis.
								Nx [0] = (int)(Math.Pow (2, Level) * Nx [0]);
								Nx [1] = (int)(Math.Pow (2, Level) * Nx [1]);
								for (int k = 1; k <= (-Level); k ++) {
										Console.WriteLine ("Level=" + k + " N=[" + Nx [0] + "," + Nx [1] + "]");
										Nz [0] = (Nx [0]) * 2;
										Nz [1] = (Nx [1]) * 2;
										double[,] t2 = new double[Nx [1], Nz [0]];
										double[,] t1 = new double[Nx [1], Nz [0]];
										for (int i = 0; i < Nx [1]; i++) {
												for (int j = 0; j < Nz [0]; j ++) {
														t1 [i, j] = X [j, i] / WS.ScaleS;
														t2 [i, j] = X [j, Nx [1] + i] / WS.ScaleD;
												}
										}
										if (Lz == 1) {
												double[,] tmp = (double[,])Xfir (WS.Seq [Lx - 1, 0], (int)WS.Seq [Lx - 1, 1, 0], (Matrix)t1, Ext);
												for (int i = 0; i < Nx [1]; i++) {
														for (int j = 0; j < Nz [0]; j ++) {
																t2 [i, j] -= tmp [i, j];
														}
												}
										}
										// The loop stops at 3 because step 0 is undone after it,
										// on its own.
										for (int i = Lx - Lz; i >= 3; i -= 2) {
												double[,] tmp = (double[,])Xfir (WS.Seq [i - 1, 0], (int)WS.Seq [i - 1, 1, 0], (Matrix)t2, Ext);
												for (int j = 0; j < Nx [1]; j ++) {
														for (int n = 0; n < Nz [0]; n++) {
																t1 [j, n] -= tmp [j, n];
														}
												}
												tmp = (double[,])Xfir (WS.Seq [i - 2, 0], (int)WS.Seq [i - 2, 1, 0], (Matrix)t1, Ext);
												for (int j = 0; j < Nx [1]; j ++) {
														for (int n = 0; n < Nz [0]; n++) {
																t2 [j, n] -= tmp [j, n];
														}
												}
										}
										double[,] tmp2 = (double[,])Xfir (WS.Seq [0, 0], (int)WS.Seq [0, 1, 0], (Matrix)t2, Ext);
										for (int j = 0; j < Nz [0]; j ++) {
												for (int i = 0; i < Nz [1] / 2; i++) {
														X [j, 2 * i] = t1 [i, j] - tmp2 [i, j];
														X [j, 2 * i + 1] = t2 [i, j];
												}
										}
										t1 = new double[Nx [0], Nz [1]];
										t2 = new double[Nx [0], Nz [1]];
										for (int i = 0; i < Nx [0]; i++) {
												for (int j = 0; j < Nz [1]; j ++) {
														t1 [i, j] = X [i, j] / WS.ScaleS;
														t2 [i, j] = X [Nx [0] + i, j] / WS.ScaleD;
												}
										}
										if (Lz == 1) {
												tmp2 = (double[,])Xfir (WS.Seq [Lx - 1, 0], (int)WS.Seq [Lx - 1, 1, 0], (Matrix)t1, Ext);
												for (int i = 0; i < Nx [0]; i++) {
														for (int j = 0; j < Nz [1]; j ++) {
																t2 [i, j] -= tmp2 [i, j];
														}
												}
										}
										for (int i = Lx - Lz; i >= 3; i -= 2) {
												double[,] tmp = (double[,])Xfir (WS.Seq [i - 1, 0], (int)WS.Seq [i - 1, 1, 0], (Matrix)t2, Ext);
												for (int j = 0; j < Nx [0]; j ++) {
														for (int n = 0; n < Nz [1]; n++) {
																t1 [j, n] -= tmp [j, n];
														}
												}
												tmp = (double[,])Xfir (WS.Seq [i - 2, 0], (int)WS.Seq [i - 2, 1, 0], (Matrix)t1, Ext);
												for (int j = 0; j < Nx [0]; j ++) {
														for (int n = 0; n < Nz [1]; n++) {
																t2 [j, n] -= tmp [j, n];
														}
												}
										}
										tmp2 = (double[,])Xfir (WS.Seq [0, 0], (int)WS.Seq [0, 1, 0], (Matrix)t2, Ext);
										// Rows are interleaved again: the approximation goes to
										// even rows and the detail to odd rows.
										for (int j = 0; j < (Nz [0]) / 2; j ++) {
												for (int i = 0; i < Nz [1]; i++) {
														X [2 * j, i] = t1 [j, i] - tmp2 [j, i];
														X [2 * j + 1, i] = t2 [j, i];
												}
										}
										
										Nx [0] = Nz [0];
										Nx [1] = Nz [1];
								}
						}
						
						return X;
				}
		}
}
