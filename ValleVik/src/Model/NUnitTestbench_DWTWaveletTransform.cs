#region Namespaces

using System;
using NUnit.Framework;
using System.Collections.Generic;
using ValleVik.Forms;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace ValleVik.Model
{
    /// <summary>
    /// Fixture for the decimated wavelet transform. Test_Filters compares every wavelet's filters
    /// with the reference table below, and the two transform tests check that a forward pass
    /// followed by an inverse pass returns the input.
    /// </summary>
    [TestFixture]
    public class NUnitTestbench_DWTWaveletTransform
    {
        /// <summary>
        /// Wavelet names passed to the filter and transform calls, in the order of the reference
        /// sets of Test_Filters.
        /// </summary>
        private string[] names = {
"E-spline",
"Haar",
"D1",
"D2",
"D3",
"D4",
"D5",
"D6",
"Sym1",
"Sym2",
"Sym3",
"Sym4",
"Sym5",
"Sym6",
"Coif1",
"Coif2",
"BCoif1",
"S+P (2,2)",
"S+P (4,2)",
"S+P (6,2)",
"S+P (4,4)",
"S+P (2+2,2)",
"TT",
"LC 5/3",
"LC 2/6",
"LC 9/7-M",
"LC 2/10",
"LC 5/11-C",
"LC 5/11-A",
"LC 6/14",
"LC 13/7-T",
"LC 13/7-C",
"Le Gall 5/3",
"CDF 9/7",
"V9/3",
"Lazy"
};

        #region NUnit tests

        [Test]
        public void Test_Filters()
        {
            #region Existing filters

            double tolerance = 0.00001;

            // Each reference set is an array of four lists: g1, h1, g2, h2. Each list holds the
            // coefficients as entry 0 and a one-element array as entry 1. The comparison loops
            // walk both entries, so that single number is checked with the same tolerance as the
            // taps.
            List<List<double[]>[]> filters = new List<List<double[]>[]>();
            List<double[]> coef71_0, coef71_1, coef71_2, coef71_3;
            #region Filter set 1
            List<double[]> curve1 = new List<double[]>();
            // Thirteen taps, symmetric around index 6, which is also the value stored beside them.
            curve1.Add(new double[]{ -0.005524272, 0, 0.0773398, -0.08838835, -0.1712524, 0.4419417, 0.9059806, 0.4419417, -0.1712524, -0.08838835, 0.0773398, 0, -0.005524272 });
            // Compared like a coefficient, so it must match the library's value within tolerance.
            curve1.Add(new double[] { 6 });
            coef71_0 = curve1;
            List<double[]> curve2 = new List<double[]>();
            curve2.Add(new double[] { -0.04419417, 0, 0.3977476, -0.7071068, 0.3977476, 0, -0.04419417 });
            curve2.Add(new double[] { 4 });
            coef71_1 = curve2;
            List<double[]> curve3 = new List<double[]>();
            curve3.Add(new double[] { -0.04419417, 0, 0.3977476, 0.7071068, 0.3977476, 0, -0.04419417 });
            curve3.Add(new double[] { 3 });
            coef71_2 = curve3;
            List<double[]> curve4 = new List<double[]>();
            curve4.Add(new double[] { 0.005524272, 0, -0.0773398, -0.08838835, 0.1712524, 0.4419417, -0.9059806, 0.4419417, 0.1712524, -0.08838835, -0.0773398, 0, 0.005524272 });
            curve4.Add(new double[] { 5 });
            coef71_3 = curve4;
            filters.Add(new List<double[]>[] { coef71_0, coef71_1, coef71_2, coef71_3 });
            #endregion
            #region Filter set 2
            List<double[]> coef78_0, coef78_1, coef78_2, coef78_3;
            List<double[]> curve5 = new List<double[]>();
            // Two-tap set. Each tap is 1/sqrt(2), so the squares of the taps sum to 1.
            curve5.Add(new double[] { 0.7071068, 0.7071068 });
            curve5.Add(new double[] { 1 });
            coef78_0 = curve5;
            List<double[]> curve6 = new List<double[]>();
            curve6.Add(new double[] { -0.7071068, 0.7071068 });
            curve6.Add(new double[] { 1 });
            coef78_1 = curve6;
            List<double[]> curve7 = new List<double[]>();
            curve7.Add(new double[] { 0.7071068, 0.7071068 });
            curve7.Add(new double[] { 0 });
            coef78_2 = curve7;
            List<double[]> curve8 = new List<double[]>();
            curve8.Add(new double[] { 0.7071068, -0.7071068 });
            curve8.Add(new double[] { 0 });
            coef78_3 = curve8;
            filters.Add(new List<double[]>[] { coef78_0, coef78_1, coef78_2, coef78_3 });
            #endregion
            #region Filter set 3
            // Identical to the previous set. It is kept as a separate entry because the match is
            // by position, not by content.
            List<double[]> coef80_0, coef80_1, coef80_2, coef80_3;
            List<double[]> curve9 = new List<double[]>();
            curve9.Add(new double[] { 0.7071068, 0.7071068 });
            curve9.Add(new double[] { 1 });
            coef80_0 = curve9;
            List<double[]> curve10 = new List<double[]>();
            curve10.Add(new double[] { -0.7071068, 0.7071068 });
            curve10.Add(new double[] { 1 });
            coef80_1 = curve10;
            List<double[]> curve11 = new List<double[]>();
            curve11.Add(new double[] { 0.7071068, 0.7071068 });
            curve11.Add(new double[] { 0 });
            coef80_2 = curve11;
            List<double[]> curve12 = new List<double[]>();
            curve12.Add(new double[] { 0.7071068, -0.7071068 });
            curve12.Add(new double[] { 0 });
            coef80_3 = curve12;
            filters.Add(new List<double[]>[] { coef80_0, coef80_1, coef80_2, coef80_3 });
            #endregion
            #region Filter set 4
            List<double[]> coef81_0, coef81_1, coef81_2, coef81_3;
            List<double[]> curve13 = new List<double[]>();
            // The decomposition filter lists the taps in reverse order of the synthesis filter at
            // line 141. The highpass entries reverse them and alternate the signs.
            curve13.Add(new double[] { -0.1294095, 0.2241439, 0.8365163, 0.4829629 });
            curve13.Add(new double[] { 3 });
            coef81_0 = curve13;
            List<double[]> curve14 = new List<double[]>();
            curve14.Add(new double[] { 0.4829629, -0.8365163, 0.2241439, 0.1294095 });
            curve14.Add(new double[] { 1 });
            coef81_1 = curve14;
            List<double[]> curve15 = new List<double[]>();
            curve15.Add(new double[] { 0.4829629, 0.8365163, 0.2241439, -0.1294095 });
            curve15.Add(new double[] { 0 });
            coef81_2 = curve15;
            List<double[]> curve16 = new List<double[]>();
            curve16.Add(new double[] { 0.1294095, 0.2241439, -0.8365163, 0.4829629 });
            curve16.Add(new double[] { 2 });
            coef81_3 = curve16;
            filters.Add(new List<double[]>[] { coef81_0, coef81_1, coef81_2, coef81_3 });
            #endregion
            #region Filter set 5
            List<double[]> coef82_0, coef82_1, coef82_2, coef82_3;
            List<double[]> curve17 = new List<double[]>();
            curve17.Add(new double[] { 0.03522629, -0.08544127, -0.135011, 0.4598775, 0.8068915, 0.3326706 });
            curve17.Add(new double[] { 5 });
            coef82_0 = curve17;
            List<double[]> curve18 = new List<double[]>();
            curve18.Add(new double[] { 0.3326706, -0.8068915, 0.4598775, 0.135011, -0.08544127, -0.03522629 });
            curve18.Add(new double[] { 1 });
            coef82_1 = curve18;
            List<double[]> curve19 = new List<double[]>();
            curve19.Add(new double[] { 0.3326706, 0.8068915, 0.4598775, -0.135011, -0.08544127, 0.03522629 });
            curve19.Add(new double[] { 0 });
            coef82_2 = curve19;
            List<double[]> curve20 = new List<double[]>();
            curve20.Add(new double[] { -0.03522629, -0.08544127, 0.135011, 0.4598775, -0.8068915, 0.3326706 });
            curve20.Add(new double[] { 4 });
            coef82_3 = curve20;
            filters.Add(new List<double[]>[] { coef82_0, coef82_1, coef82_2, coef82_3 });
            #endregion
            #region Filter set 6
            List<double[]> coef83_0, coef83_1, coef83_2, coef83_3;
            List<double[]> curve21 = new List<double[]>();
            curve21.Add(new double[] { -0.0105974, 0.03288301, 0.03084138, -0.1870348, -0.02798377, 0.6308808, 0.7148466, 0.2303778 });
            curve21.Add(new double[] { 6 });
            coef83_0 = curve21;
            List<double[]> curve22 = new List<double[]>();
            curve22.Add(new double[] { -0.2303778, 0.7148466, -0.6308808, -0.02798377, 0.1870348, 0.03084138, -0.03288301, -0.0105974 });
            curve22.Add(new double[] { 2 });
            coef83_1 = curve22;
            List<double[]> curve23 = new List<double[]>();
            curve23.Add(new double[] { 0.2303778, 0.7148466, 0.6308808, -0.02798377, -0.1870348, 0.03084138, 0.03288301, -0.0105974 });
            curve23.Add(new double[] { 1 });
            coef83_2 = curve23;
            List<double[]> curve24 = new List<double[]>();
            curve24.Add(new double[] { -0.0105974, -0.03288301, 0.03084138, 0.1870348, -0.02798377, -0.6308808, 0.7148466, -0.2303778 });
            curve24.Add(new double[] { 5 });
            coef83_3 = curve24;
            filters.Add(new List<double[]>[] { coef83_0, coef83_1, coef83_2, coef83_3 });
            #endregion
            #region Filter set 7
            List<double[]> coef85_0, coef85_1, coef85_2, coef85_3;
            List<double[]> curve25 = new List<double[]>();
            curve25.Add(new double[] { 0.003335725, -0.01258075, -0.00624149, 0.07757149, -0.03224487, -0.2422949, 0.1384281, 0.7243085, 0.6038293, 0.1601024 });
            curve25.Add(new double[] { 8 });
            coef85_0 = curve25;
            List<double[]> curve26 = new List<double[]>();
            curve26.Add(new double[] { -0.1601024, 0.6038293, -0.7243085, 0.1384281, 0.2422949, -0.03224487, -0.07757149, -0.00624149, 0.01258075, 0.003335725 });
            curve26.Add(new double[] { 2 });
            coef85_1 = curve26;
            List<double[]> curve27 = new List<double[]>();
            curve27.Add(new double[] { 0.1601024, 0.6038293, 0.7243085, 0.1384281, -0.2422949, -0.03224487, 0.07757149, -0.00624149, -0.01258075, 0.003335725 });
            curve27.Add(new double[] { 1 });
            coef85_2 = curve27;
            List<double[]> curve28 = new List<double[]>();
            curve28.Add(new double[] { 0.003335725, 0.01258075, -0.00624149, -0.07757149, -0.03224487, 0.2422949, 0.1384281, -0.7243085, 0.6038293, -0.1601024 });
            curve28.Add(new double[] { 7 });
            coef85_3 = curve28;
            filters.Add(new List<double[]>[] { coef85_0, coef85_1, coef85_2, coef85_3 });
            #endregion
            #region Filter set 8
            List<double[]> coef86_0, coef86_1, coef86_2, coef86_3;
            List<double[]> curve29 = new List<double[]>();
            curve29.Add(new double[] { -0.001077301, 0.004777258, 0.0005538423, -0.03158204, 0.02752287, 0.0975016, -0.1297669, -0.2262647, 0.3152504, 0.7511339, 0.4946239, 0.1115407 });
            curve29.Add(new double[] { 11 });
            coef86_0 = curve29;
            List<double[]> curve30 = new List<double[]>();
            curve30.Add(new double[] { 0.1115407, -0.4946239, 0.7511339, -0.3152504, -0.2262647, 0.1297669, 0.09750161, -0.02752287, -0.03158204, -0.0005538422, 0.004777258, 0.001077301 });
            curve30.Add(new double[] { 1 });
            coef86_1 = curve30;
            List<double[]> curve31 = new List<double[]>();
            curve31.Add(new double[] { 0.1115407, 0.4946239, 0.7511339, 0.3152504, -0.2262647, -0.1297669, 0.09750161, 0.02752287, -0.03158204, 0.0005538422, 0.004777258, -0.001077301 });
            curve31.Add(new double[] { 0 });
            coef86_2 = curve31;
            List<double[]> curve32 = new List<double[]>();
            curve32.Add(new double[] { 0.001077301, 0.004777258, -0.0005538423, -0.03158204, -0.02752287, 0.0975016, 0.1297669, -0.2262647, -0.3152504, 0.7511339, -0.4946239, 0.1115407 });
            curve32.Add(new double[] { 10 });
            coef86_3 = curve32;
            filters.Add(new List<double[]>[] { coef86_0, coef86_1, coef86_2, coef86_3 });
            #endregion
            #region Filter set 9
            // Repeats the two-tap set again at its own position in the name list.
            List<double[]> coef88_0, coef88_1, coef88_2, coef88_3;
            List<double[]> curve33 = new List<double[]>();
            curve33.Add(new double[] { 0.7071068, 0.7071068 });
            curve33.Add(new double[] { 1 });
            coef88_0 = curve33;
            List<double[]> curve34 = new List<double[]>();
            curve34.Add(new double[] { -0.7071068, 0.7071068 });
            curve34.Add(new double[] { 1 });
            coef88_1 = curve34;
            List<double[]> curve35 = new List<double[]>();
            curve35.Add(new double[] { 0.7071068, 0.7071068 });
            curve35.Add(new double[] { 0 });
            coef88_2 = curve35;
            List<double[]> curve36 = new List<double[]>();
            curve36.Add(new double[] { 0.7071068, -0.7071068 });
            curve36.Add(new double[] { 0 });
            coef88_3 = curve36;
            filters.Add(new List<double[]>[] { coef88_0, coef88_1, coef88_2, coef88_3 });
            #endregion
            #region Filter set 10
            // Repeats filter set 4 at its own position.
            List<double[]> coef89_0, coef89_1, coef89_2, coef89_3;
            List<double[]> curve37 = new List<double[]>();
            curve37.Add(new double[] { -0.1294095, 0.2241439, 0.8365163, 0.4829629 });
            curve37.Add(new double[] { 3 });
            coef89_0 = curve37;
            List<double[]> curve38 = new List<double[]>();
            curve38.Add(new double[] { 0.4829629, -0.8365163, 0.2241439, 0.1294095 });
            curve38.Add(new double[] { 1 });
            coef89_1 = curve38;
            List<double[]> curve39 = new List<double[]>();
            curve39.Add(new double[] { 0.4829629, 0.8365163, 0.2241439, -0.1294095 });
            curve39.Add(new double[] { 0 });
            coef89_2 = curve39;
            List<double[]> curve40 = new List<double[]>();
            curve40.Add(new double[] { 0.1294095, 0.2241439, -0.8365163, 0.4829629 });
            curve40.Add(new double[] { 2 });
            coef89_3 = curve40;
            filters.Add(new List<double[]>[] { coef89_0, coef89_1, coef89_2, coef89_3 });
            #endregion
            #region Filter set 11
            // Repeats filter set 5 at its own position.
            List<double[]> coef90_0, coef90_1, coef90_2, coef90_3;
            List<double[]> curve41 = new List<double[]>();
            curve41.Add(new double[] { 0.03522629, -0.08544127, -0.135011, 0.4598775, 0.8068915, 0.3326706 });
            curve41.Add(new double[] { 5 });
            coef90_0 = curve41;
            List<double[]> curve42 = new List<double[]>();
            curve42.Add(new double[] { 0.3326706, -0.8068915, 0.4598775, 0.135011, -0.08544127, -0.03522629 });
            curve42.Add(new double[] { 1 });
            coef90_1 = curve42;
            List<double[]> curve43 = new List<double[]>();
            curve43.Add(new double[] { 0.3326706, 0.8068915, 0.4598775, -0.135011, -0.08544127, 0.03522629 });
            curve43.Add(new double[] { 0 });
            coef90_2 = curve43;
            List<double[]> curve44 = new List<double[]>();
            curve44.Add(new double[] { -0.03522629, -0.08544127, 0.135011, 0.4598775, -0.8068915, 0.3326706 });
            curve44.Add(new double[] { 4 });
            coef90_3 = curve44;
            filters.Add(new List<double[]>[] { coef90_0, coef90_1, coef90_2, coef90_3 });
            #endregion
            #region Filter set 12
            List<double[]> coef91_0, coef91_1, coef91_2, coef91_3;
            List<double[]> curve45 = new List<double[]>();
            curve45.Add(new double[] { -0.07576571, -0.02963553, 0.4976187, 0.8037388, 0.2978578, -0.09921954, -0.01260397, 0.0322231 });
            curve45.Add(new double[] { 3 });
            coef91_0 = curve45;
            List<double[]> curve46 = new List<double[]>();
            curve46.Add(new double[] { 0.0322231, 0.01260397, -0.09921954, -0.2978578, 0.8037388, -0.4976187, -0.02963553, 0.07576571 });
            curve46.Add(new double[] { 5 });
            coef91_1 = curve46;
            List<double[]> curve47 = new List<double[]>();
            curve47.Add(new double[] { 0.0322231, -0.01260397, -0.09921954, 0.2978578, 0.8037388, 0.4976187, -0.02963553, -0.07576571 });
            curve47.Add(new double[] { 4 });
            coef91_2 = curve47;
            List<double[]> curve48 = new List<double[]>();
            curve48.Add(new double[] { 0.07576571, -0.02963553, -0.4976187, 0.8037388, -0.2978578, -0.09921954, 0.01260397, 0.0322231 });
            curve48.Add(new double[] { 2 });
            coef91_3 = curve48;
            filters.Add(new List<double[]>[] { coef91_0, coef91_1, coef91_2, coef91_3 });
            #endregion
            #region Filter set 13
            List<double[]> coef92_0, coef92_1, coef92_2, coef92_3;
            List<double[]> curve49 = new List<double[]>();
            curve49.Add(new double[] { 0.02733307, 0.02951949, -0.03913425, 0.1993975, 0.7234077, 0.633979, 0.01660211, -0.1753281, -0.02110183, 0.01953888 });
            curve49.Add(new double[] { 5 });
            coef92_0 = curve49;
            List<double[]> curve50 = new List<double[]>();
            curve50.Add(new double[] { 0.01953888, 0.02110183, -0.1753281, -0.01660211, 0.633979, -0.7234077, 0.1993975, 0.03913425, 0.02951949, -0.02733307 });
            curve50.Add(new double[] { 5 });
            coef92_1 = curve50;
            List<double[]> curve51 = new List<double[]>();
            curve51.Add(new double[] { 0.01953888, -0.02110183, -0.1753281, 0.01660211, 0.633979, 0.7234077, 0.1993975, -0.03913425, 0.02951949, 0.02733307 });
            curve51.Add(new double[] { 4 });
            coef92_2 = curve51;
            List<double[]> curve52 = new List<double[]>();
            curve52.Add(new double[] { -0.02733307, 0.02951949, 0.03913425, 0.1993975, -0.7234077, 0.633979, -0.01660211, -0.1753281, 0.02110183, 0.01953888 });
            curve52.Add(new double[] { 4 });
            coef92_3 = curve52;
            filters.Add(new List<double[]>[] { coef92_0, coef92_1, coef92_2, coef92_3 });
            #endregion
            #region Filter set 14
            List<double[]> coef96_0, coef96_1, coef96_2, coef96_3;
            List<double[]> curve53 = new List<double[]>();
            curve53.Add(new double[] { 0.01540411, 0.003490712, -0.1179901, -0.04831174, 0.4910559, 0.7876411, 0.3379294, -0.07263752, -0.02106029, 0.0447249, 0.001767712, -0.007800708 });
            curve53.Add(new double[] { 11 });
            coef96_0 = curve53;
            List<double[]> curve54 = new List<double[]>();
            curve54.Add(new double[] { -0.007800708, -0.001767712, 0.0447249, 0.02106029, -0.07263752, -0.3379294, 0.7876411, -0.4910559, -0.04831174, 0.1179901, 0.003490712, -0.01540411 });
            curve54.Add(new double[] { 1 });
            coef96_1 = curve54;
            List<double[]> curve55 = new List<double[]>();
            curve55.Add(new double[] { -0.007800708, 0.001767712, 0.0447249, -0.02106029, -0.07263752, 0.3379294, 0.7876411, 0.4910559, -0.04831174, -0.1179901, 0.003490712, 0.01540411 });
            curve55.Add(new double[] { 0 });
            coef96_2 = curve55;
            List<double[]> curve56 = new List<double[]>();
            curve56.Add(new double[] { -0.01540411, 0.003490712, 0.1179901, -0.04831174, -0.4910559, 0.7876411, -0.3379294, -0.07263752, 0.02106029, 0.0447249, -0.001767712, -0.007800708 });
            curve56.Add(new double[] { 10 });
            coef96_3 = curve56;
            filters.Add(new List<double[]>[] { coef96_0, coef96_1, coef96_2, coef96_3 });
            #endregion
            #region Filter set 15
            List<double[]> coef100_0, coef100_1, coef100_2, coef100_3;
            List<double[]> curve57 = new List<double[]>();
            curve57.Add(new double[] { -0.01565573, -0.07273262, 0.3848648, 0.852572, 0.3378977, -0.07273262 });
            curve57.Add(new double[] { 5 });
            coef100_0 = curve57;
            List<double[]> curve58 = new List<double[]>();
            curve58.Add(new double[] { -0.07273262, -0.3378977, 0.852572, -0.3848648, -0.07273262, 0.01565573 });
            curve58.Add(new double[] { 1 });
            coef100_1 = curve58;
            List<double[]> curve59 = new List<double[]>();
            curve59.Add(new double[] { -0.07273262, 0.3378977, 0.852572, 0.3848648, -0.07273262, -0.01565573 });
            curve59.Add(new double[] { 0 });
            coef100_2 = curve59;
            List<double[]> curve60 = new List<double[]>();
            curve60.Add(new double[] { 0.01565573, -0.07273262, -0.3848648, 0.852572, -0.3378977, -0.07273262 });
            curve60.Add(new double[] { 4 });
            coef100_3 = curve60;
            filters.Add(new List<double[]>[] { coef100_0, coef100_1, coef100_2, coef100_3 });
            #endregion
            #region Filter set 16
            List<double[]> coef102_0, coef102_1, coef102_2, coef102_3;
            List<double[]> curve61 = new List<double[]>();
            curve61.Add(new double[] { -0.0007205494, -0.001823209, 0.005611435, 0.02368017, -0.05943442, -0.0764886, 0.4170052, 0.8127236, 0.3861101, -0.06737255, -0.04146494, 0.01638734 });
            curve61.Add(new double[] { 11 });
            coef102_0 = curve61;
            List<double[]> curve62 = new List<double[]>();
            curve62.Add(new double[] { 0.01638734, 0.04146494, -0.06737255, -0.3861101, 0.8127236, -0.4170052, -0.0764886, 0.05943442, 0.02368017, -0.005611435, -0.001823209, 0.0007205494 });
            curve62.Add(new double[] { 1 });
            coef102_1 = curve62;
            List<double[]> curve63 = new List<double[]>();
            curve63.Add(new double[] { 0.01638734, -0.04146494, -0.06737255, 0.3861101, 0.8127236, 0.4170052, -0.0764886, -0.05943442, 0.02368017, 0.005611435, -0.001823209, -0.0007205494 });
            curve63.Add(new double[] { 0 });
            coef102_2 = curve63;
            List<double[]> curve64 = new List<double[]>();
            curve64.Add(new double[] { 0.0007205494, -0.001823209, -0.005611435, 0.02368017, 0.05943442, -0.0764886, -0.4170052, 0.8127236, -0.3861101, -0.06737255, 0.04146494, 0.01638734 });
            curve64.Add(new double[] { 10 });
            coef102_3 = curve64;
            filters.Add(new List<double[]>[] { coef102_0, coef102_1, coef102_2, coef102_3 });
            #endregion
            #region Filter set 17
            List<double[]> coef105_0, coef105_1, coef105_2, coef105_3;
            List<double[]> curve65 = new List<double[]>();
            curve65.Add(new double[] { -0.07071068, 0.3535534, 0.8485281, 0.3535534, -0.07071068 });
            curve65.Add(new double[] { 2 });
            coef105_0 = curve65;
            List<double[]> curve66 = new List<double[]>();
            curve66.Add(new double[] { 0.01515229, -0.07576144, -0.3687057, 0.8586297, -0.3687057, -0.07576144, 0.01515229 });
            curve66.Add(new double[] { 4 });
            coef105_1 = curve66;
            List<double[]> curve67 = new List<double[]>();
            curve67.Add(new double[] { -0.01515229, -0.07576144, 0.3687057, 0.8586297, 0.3687057, -0.07576144, -0.01515229 });
            curve67.Add(new double[] { 3 });
            coef105_2 = curve67;
            List<double[]> curve68 = new List<double[]>();
            curve68.Add(new double[] { -0.07071068, -0.3535534, 0.8485281, -0.3535534, -0.07071068 });
            curve68.Add(new double[] { 1 });
            coef105_3 = curve68;
            filters.Add(new List<double[]>[] { coef105_0, coef105_1, coef105_2, coef105_3 });
            #endregion
            #region Filter set 18
            List<double[]> coef106_0, coef106_1, coef106_2, coef106_3;
            List<double[]> curve69 = new List<double[]>();
            curve69.Add(new double[] { -0.1767767, 0.3535534, 1.06066, 0.3535534, -0.1767767 });
            curve69.Add(new double[] { 2 });
            coef106_0 = curve69;
            List<double[]> curve70 = new List<double[]>();
            curve70.Add(new double[] { -0.3535534, 0.7071068, -0.3535534 });
            curve70.Add(new double[] { 2 });
            coef106_1 = curve70;
            List<double[]> curve71 = new List<double[]>();
            curve71.Add(new double[] { 0.3535534, 0.7071068, 0.3535534 });
            curve71.Add(new double[] { 1 });
            coef106_2 = curve71;
            List<double[]> curve72 = new List<double[]>();
            curve72.Add(new double[] { -0.1767767, -0.3535534, 1.06066, -0.3535534, -0.1767767 });
            curve72.Add(new double[] { 1 });
            coef106_3 = curve72;
            filters.Add(new List<double[]>[] { coef106_0, coef106_1, coef106_2, coef106_3 });
            #endregion
            #region Filter set 19
            List<double[]> coef121_0, coef121_1, coef121_2, coef121_3;
            List<double[]> curve73 = new List<double[]>();
            curve73.Add(new double[] { 0.02209709, 0, -0.1767767, 0.3535534, 1.016466, 0.3535534, -0.1767767, 0, 0.02209709 });
            curve73.Add(new double[] { 4 });
            coef121_0 = curve73;
            List<double[]> curve74 = new List<double[]>();
            curve74.Add(new double[] { 0.04419417, 0, -0.3977476, 0.7071068, -0.3977476, 0, 0.04419417 });
            curve74.Add(new double[] { 4 });
            coef121_1 = curve74;
            List<double[]> curve75 = new List<double[]>();
            curve75.Add(new double[] { -0.04419417, 0, 0.3977476, 0.7071068, 0.3977476, 0, -0.04419417 });
            curve75.Add(new double[] { 3 });
            coef121_2 = curve75;
            List<double[]> curve76 = new List<double[]>();
            curve76.Add(new double[] { 0.02209709, 0, -0.1767767, -0.3535534, 1.016466, -0.3535534, -0.1767767, 0, 0.02209709 });
            curve76.Add(new double[] { 3 });
            coef121_3 = curve76;
            filters.Add(new List<double[]>[] { coef121_0, coef121_1, coef121_2, coef121_3 });
            #endregion
            #region Filter set 20
            List<double[]> coef122_0, coef122_1, coef122_2, coef122_3;
            List<double[]> curve77 = new List<double[]>();
            curve77.Add(new double[] { -0.004143204, 0, 0.03038349, 0, -0.1726335, 0.3535534, 0.9998932, 0.3535534, -0.1726335, 0, 0.03038349, 0, -0.004143204 });
            curve77.Add(new double[] { 6 });
            coef122_0 = curve77;
            List<double[]> curve78 = new List<double[]>();
            curve78.Add(new double[] { -0.008286408, 0, 0.0690534, 0, -0.4143204, 0.7071068, -0.4143204, 0, 0.0690534, 0, -0.008286408 });
            curve78.Add(new double[] { 6 });
            coef122_1 = curve78;
            List<double[]> curve79 = new List<double[]>();
            curve79.Add(new double[] { 0.008286408, 0, -0.0690534, 0, 0.4143204, 0.7071068, 0.4143204, 0, -0.0690534, 0, 0.008286408 });
            curve79.Add(new double[] { 5 });
            coef122_2 = curve79;
            List<double[]> curve80 = new List<double[]>();
            curve80.Add(new double[] { -0.004143204, 0, 0.03038349, 0, -0.1726335, -0.3535534, 0.9998932, -0.3535534, -0.1726335, 0, 0.03038349, 0, -0.004143204 });
            curve80.Add(new double[] { 5 });
            coef122_3 = curve80;
            filters.Add(new List<double[]>[] { coef122_0, coef122_1, coef122_2, coef122_3 });
            #endregion
            #region Filter set 21
            List<double[]> coef123_0, coef123_1, coef123_2, coef123_3;
            List<double[]> curve81 = new List<double[]>();
            curve81.Add(new double[] { -0.002762136, 0, 0.04971845, -0.04419417, -0.1740146, 0.3977476, 0.9612233, 0.3977476, -0.1740146, -0.04419417, 0.04971845, 0, -0.002762136 });
            curve81.Add(new double[] { 6 });
            coef123_0 = curve81;
            List<double[]> curve82 = new List<double[]>();
            curve82.Add(new double[] { 0.04419417, 0, -0.3977476, 0.7071068, -0.3977476, 0, 0.04419417 });
            curve82.Add(new double[] { 4 });
            coef123_1 = curve82;
            List<double[]> curve83 = new List<double[]>();
            curve83.Add(new double[] { -0.04419417, 0, 0.3977476, 0.7071068, 0.3977476, 0, -0.04419417 });
            curve83.Add(new double[] { 3 });
            coef123_2 = curve83;
            List<double[]> curve84 = new List<double[]>();
            curve84.Add(new double[] { -0.002762136, 0, 0.04971845, 0.04419417, -0.1740146, -0.3977476, 0.9612233, -0.3977476, -0.1740146, 0.04419417, 0.04971845, 0, -0.002762136 });
            curve84.Add(new double[] { 5 });
            coef123_3 = curve84;
            filters.Add(new List<double[]>[] { coef123_0, coef123_1, coef123_2, coef123_3 });
            #endregion
            #region Filter set 22
            List<double[]> coef124_0, coef124_1, coef124_2, coef124_3;
            List<double[]> curve85 = new List<double[]>();
            curve85.Add(new double[] { -0.1767767, 0.3535534, 1.06066, 0.3535534, -0.1767767 });
            curve85.Add(new double[] { 2 });
            coef124_0 = curve85;
            List<double[]> curve86 = new List<double[]>();
            curve86.Add(new double[] { -0.005524272, 0.01104854, 0.0386699, 0, -0.386699, 0.6850097, -0.386699, 0, 0.0386699, 0.01104854, -0.005524272 });
            curve86.Add(new double[] { 6 });
            coef124_1 = curve86;
            List<double[]> curve87 = new List<double[]>();
            curve87.Add(new double[] { 0.005524272, 0.01104854, -0.0386699, 0, 0.386699, 0.6850097, 0.386699, 0, -0.0386699, 0.01104854, 0.005524272 });
            curve87.Add(new double[] { 5 });
            coef124_2 = curve87;
            List<double[]> curve88 = new List<double[]>();
            curve88.Add(new double[] { -0.1767767, -0.3535534, 1.06066, -0.3535534, -0.1767767 });
            curve88.Add(new double[] { 1 });
            coef124_3 = curve88;
            filters.Add(new List<double[]>[] { coef124_0, coef124_1, coef124_2, coef124_3 });
            #endregion
            #region Filter set 23
            // Sets of this kind pair a two-tap filter with a longer filter. The loops accept any
            // tap count per filter, because lengths come from the returned lists.
            List<double[]> coef136_0, coef136_1, coef136_2, coef136_3;
            List<double[]> curve133 = new List<double[]>();
            curve133.Add(new double[] { 0.7071068, 0.7071068 });
            curve133.Add(new double[] { 1 });
            coef136_0 = curve133;
            List<double[]> curve134 = new List<double[]>();
            curve134.Add(new double[] { 0.01657282, 0.01657282, -0.121534, -0.121534, 0.7071068, -0.7071068, 0.121534, 0.121534, -0.01657282, -0.01657282 });
            curve134.Add(new double[] { 5 });
            coef136_1 = curve134;
            List<double[]> curve135 = new List<double[]>();
            curve135.Add(new double[] { 0.01657282, -0.01657282, -0.121534, 0.121534, 0.7071068, 0.7071068, 0.121534, -0.121534, -0.01657282, 0.01657282 });
            curve135.Add(new double[] { 4 });
            coef136_2 = curve135;
            List<double[]> curve136 = new List<double[]>();
            curve136.Add(new double[] { -0.7071068, 0.7071068 });
            curve136.Add(new double[] { 0 });
            coef136_3 = curve136;
            filters.Add(new List<double[]>[] { coef136_0, coef136_1, coef136_2, coef136_3 });
            #endregion
            #region Filter set 24
            List<double[]> coef125_0, coef125_1, coef125_2, coef125_3;
            List<double[]> curve89 = new List<double[]>();
            curve89.Add(new double[] { -0.1767767, 0.3535534, 1.06066, 0.3535534, -0.1767767 });
            curve89.Add(new double[] { 2 });
            coef125_0 = curve89;
            List<double[]> curve90 = new List<double[]>();
            curve90.Add(new double[] { -0.3535534, 0.7071068, -0.3535534 });
            curve90.Add(new double[] { 2 });
            coef125_1 = curve90;
            List<double[]> curve91 = new List<double[]>();
            curve91.Add(new double[] { 0.3535534, 0.7071068, 0.3535534 });
            curve91.Add(new double[] { 1 });
            coef125_2 = curve91;
            List<double[]> curve92 = new List<double[]>();
            curve92.Add(new double[] { -0.1767767, -0.3535534, 1.06066, -0.3535534, -0.1767767 });
            curve92.Add(new double[] { 1 });
            coef125_3 = curve92;
            filters.Add(new List<double[]>[] { coef125_0, coef125_1, coef125_2, coef125_3 });
            #endregion
            #region Filter set 25
            List<double[]> coef137_0, coef137_1, coef137_2, coef137_3;
            List<double[]> curve137 = new List<double[]>();
            curve137.Add(new double[] { 0.7071068, 0.7071068 });
            curve137.Add(new double[] { 1 });
            coef137_0 = curve137;
            List<double[]> curve138 = new List<double[]>();
            curve138.Add(new double[] { 0.08838835, 0.08838835, -0.7071068, 0.7071068, -0.08838835, -0.08838835 });
            curve138.Add(new double[] { 3 });
            coef137_1 = curve138;
            List<double[]> curve139 = new List<double[]>();
            curve139.Add(new double[] { -0.08838835, 0.08838835, 0.7071068, 0.7071068, 0.08838835, -0.08838835 });
            curve139.Add(new double[] { 2 });
            coef137_2 = curve139;
            List<double[]> curve140 = new List<double[]>();
            curve140.Add(new double[] { 0.7071068, -0.7071068 });
            curve140.Add(new double[] { 0 });
            coef137_3 = curve140;
            filters.Add(new List<double[]>[] { coef137_0, coef137_1, coef137_2, coef137_3 });
            #endregion
            #region Filter set 26
            List<double[]> coef138_0, coef138_1, coef138_2, coef138_3;
            List<double[]> curve141 = new List<double[]>();
            curve141.Add(new double[] { 0.02209709, 0, -0.1767767, 0.3535534, 1.016466, 0.3535534, -0.1767767, 0, 0.02209709 });
            curve141.Add(new double[] { 4 });
            coef138_0 = curve141;
            List<double[]> curve142 = new List<double[]>();
            curve142.Add(new double[] { 0.04419417, 0, -0.3977476, 0.7071068, -0.3977476, 0, 0.04419417 });
            curve142.Add(new double[] { 4 });
            coef138_1 = curve142;
            List<double[]> curve143 = new List<double[]>();
            curve143.Add(new double[] { -0.04419417, 0, 0.3977476, 0.7071068, 0.3977476, 0, -0.04419417 });
            curve143.Add(new double[] { 3 });
            coef138_2 = curve143;
            List<double[]> curve144 = new List<double[]>();
            curve144.Add(new double[] { 0.02209709, 0, -0.1767767, -0.3535534, 1.016466, -0.3535534, -0.1767767, 0, 0.02209709 });
            curve144.Add(new double[] { 3 });
            coef138_3 = curve144;
            filters.Add(new List<double[]>[] { coef138_0, coef138_1, coef138_2, coef138_3 });
            #endregion
            #region Filter set 27
            List<double[]> coef139_0, coef139_1, coef139_2, coef139_3;
            List<double[]> curve145 = new List<double[]>();
            curve145.Add(new double[] { 0.7071068, 0.7071068 });
            curve145.Add(new double[] { 1 });
            coef139_0 = curve145;
            List<double[]> curve146 = new List<double[]>();
            curve146.Add(new double[] { -0.01657282, -0.01657282, 0.121534, 0.121534, -0.7071068, 0.7071068, -0.121534, -0.121534, 0.01657282, 0.01657282 });
            curve146.Add(new double[] { 5 });
            coef139_1 = curve146;
            List<double[]> curve147 = new List<double[]>();
            curve147.Add(new double[] { 0.01657282, -0.01657282, -0.121534, 0.121534, 0.7071068, 0.7071068, 0.121534, -0.121534, -0.01657282, 0.01657282 });
            curve147.Add(new double[] { 4 });
            coef139_2 = curve147;
            List<double[]> curve148 = new List<double[]>();
            curve148.Add(new double[] { 0.7071068, -0.7071068 });
            curve148.Add(new double[] { 0 });
            coef139_3 = curve148;
            filters.Add(new List<double[]>[] { coef139_0, coef139_1, coef139_2, coef139_3 });
            #endregion
            #region Filter set 28
            List<double[]> coef140_0, coef140_1, coef140_2, coef140_3;
            List<double[]> curve149 = new List<double[]>();
            curve149.Add(new double[] { -0.1767767, 0.3535534, 1.06066, 0.3535534, -0.1767767 });
            curve149.Add(new double[] { 2 });
            coef140_0 = curve149;
            List<double[]> curve150 = new List<double[]>();
            curve150.Add(new double[] { -0.005524272, 0.01104854, 0.0386699, 0, -0.386699, 0.6850097, -0.386699, 0, 0.0386699, 0.01104854, -0.005524272 });
            curve150.Add(new double[] { 6 });
            coef140_1 = curve150;
            List<double[]> curve151 = new List<double[]>();
            curve151.Add(new double[] { 0.005524272, 0.01104854, -0.0386699, 0, 0.386699, 0.6850097, 0.386699, 0, -0.0386699, 0.01104854, 0.005524272 });
            curve151.Add(new double[] { 5 });
            coef140_2 = curve151;
            List<double[]> curve152 = new List<double[]>();
            curve152.Add(new double[] { -0.1767767, -0.3535534, 1.06066, -0.3535534, -0.1767767 });
            curve152.Add(new double[] { 1 });
            coef140_3 = curve152;
            filters.Add(new List<double[]>[] { coef140_0, coef140_1, coef140_2, coef140_3 });
            #endregion
            #region Filter set 29
            List<double[]> coef126_0, coef126_1, coef126_2, coef126_3;
            List<double[]> curve93 = new List<double[]>();
            curve93.Add(new double[] { -0.1767767, 0.3535534, 1.06066, 0.3535534, -0.1767767 });
            curve93.Add(new double[] { 2 });
            coef126_0 = curve93;
            List<double[]> curve94 = new List<double[]>();
            curve94.Add(new double[] { 0.002762136, -0.005524272, -0.01933495, 0, 0.3701262, -0.6960582, 0.3701262, 0, -0.01933495, -0.005524272, 0.002762136 });
            curve94.Add(new double[] { 6 });
            coef126_1 = curve94;
            List<double[]> curve95 = new List<double[]>();
            curve95.Add(new double[] { 0.002762136, 0.005524272, -0.01933495, 0, 0.3701262, 0.6960582, 0.3701262, 0, -0.01933495, 0.005524272, 0.002762136 });
            curve95.Add(new double[] { 5 });
            coef126_2 = curve95;
            List<double[]> curve96 = new List<double[]>();
            curve96.Add(new double[] { 0.1767767, 0.3535534, -1.06066, 0.3535534, 0.1767767 });
            curve96.Add(new double[] { 1 });
            coef126_3 = curve96;
            filters.Add(new List<double[]>[] { coef126_0, coef126_1, coef126_2, coef126_3 });
            #endregion
            #region Filter set 30
            List<double[]> coef127_0, coef127_1, coef127_2, coef127_3;
            List<double[]> curve97 = new List<double[]>();
            curve97.Add(new double[] { -0.08838835, 0.08838835, 0.7071068, 0.7071068, 0.08838835, -0.08838835 });
            curve97.Add(new double[] { 3 });
            coef127_0 = curve97;
            List<double[]> curve98 = new List<double[]>();
            curve98.Add(new double[] { 0.002762136, -0.002762136, -0.0386699, -0.005524272, 0.1298204, 0.1353447, -0.6739612, 0.6739612, -0.1353447, -0.1298204, 0.005524272, 0.0386699, 0.002762136, -0.002762136 });
            curve98.Add(new double[] { 7 });
            coef127_1 = curve98;
            List<double[]> curve99 = new List<double[]>();
            curve99.Add(new double[] { -0.002762136, -0.002762136, 0.0386699, -0.005524272, -0.1298204, 0.1353447, 0.6739612, 0.6739612, 0.1353447, -0.1298204, -0.005524272, 0.0386699, -0.002762136, -0.002762136 });
            curve99.Add(new double[] { 6 });
            coef127_2 = curve99;
            List<double[]> curve100 = new List<double[]>();
            curve100.Add(new double[] { -0.08838835, -0.08838835, 0.7071068, -0.7071068, 0.08838835, 0.08838835 });
            curve100.Add(new double[] { 2 });
            coef127_3 = curve100;
            filters.Add(new List<double[]>[] { coef127_0, coef127_1, coef127_2, coef127_3 });
            #endregion
            #region Filter set 31
            List<double[]> coef128_0, coef128_1, coef128_2, coef128_3;
            List<double[]> curve101 = new List<double[]>();
            curve101.Add(new double[] { -0.002762136, 0, 0.04971845, -0.04419417, -0.1740146, 0.3977476, 0.9612233, 0.3977476, -0.1740146, -0.04419417, 0.04971845, 0, -0.002762136 });
            curve101.Add(new double[] { 6 });
            coef128_0 = curve101;
            List<double[]> curve102 = new List<double[]>();
            curve102.Add(new double[] { 0.04419417, 0, -0.3977476, 0.7071068, -0.3977476, 0, 0.04419417 });
            curve102.Add(new double[] { 4 });
            coef128_1 = curve102;
            List<double[]> curve103 = new List<double[]>();
            curve103.Add(new double[] { -0.04419417, 0, 0.3977476, 0.7071068, 0.3977476, 0, -0.04419417 });
            curve103.Add(new double[] { 3 });
            coef128_2 = curve103;
            List<double[]> curve104 = new List<double[]>();
            curve104.Add(new double[] { -0.002762136, 0, 0.04971845, 0.04419417, -0.1740146, -0.3977476, 0.9612233, -0.3977476, -0.1740146, 0.04419417, 0.04971845, 0, -0.002762136 });
            curve104.Add(new double[] { 5 });
            coef128_3 = curve104;
            filters.Add(new List<double[]>[] { coef128_0, coef128_1, coef128_2, coef128_3 });
            #endregion
            #region Filter set 32
            List<double[]> coef129_0, coef129_1, coef129_2, coef129_3;
            List<double[]> curve105 = new List<double[]>();
            curve105.Add(new double[] { -0.005524272, 0, 0.0773398, -0.08838835, -0.1712524, 0.4419417, 0.9059806, 0.4419417, -0.1712524, -0.08838835, 0.0773398, 0, -0.005524272 });
            curve105.Add(new double[] { 6 });
            coef129_0 = curve105;
            List<double[]> curve106 = new List<double[]>();
            curve106.Add(new double[] { -0.04419417, 0, 0.3977476, -0.7071068, 0.3977476, 0, -0.04419417 });
            curve106.Add(new double[] { 4 });
            coef129_1 = curve106;
            List<double[]> curve107 = new List<double[]>();
            curve107.Add(new double[] { -0.04419417, 0, 0.3977476, 0.7071068, 0.3977476, 0, -0.04419417 });
            curve107.Add(new double[] { 3 });
            coef129_2 = curve107;
            List<double[]> curve108 = new List<double[]>();
            curve108.Add(new double[] { 0.005524272, 0, -0.0773398, -0.08838835, 0.1712524, 0.4419417, -0.9059806, 0.4419417, 0.1712524, -0.08838835, -0.0773398, 0, 0.005524272 });
            curve108.Add(new double[] { 5 });
            coef129_3 = curve108;
            filters.Add(new List<double[]>[] { coef129_0, coef129_1, coef129_2, coef129_3 });
            #endregion
            #region Filter set 33
            List<double[]> coef130_0, coef130_1, coef130_2, coef130_3;
            List<double[]> curve109 = new List<double[]>();
            curve109.Add(new double[] { -0.1767767, 0.3535534, 1.06066, 0.3535534, -0.1767767 });
            curve109.Add(new double[] { 2 });
            coef130_0 = curve109;
            List<double[]> curve110 = new List<double[]>();
            curve110.Add(new double[] { -0.3535534, 0.7071068, -0.3535534 });
            curve110.Add(new double[] { 2 });
            coef130_1 = curve110;
            List<double[]> curve111 = new List<double[]>();
            curve111.Add(new double[] { 0.3535534, 0.7071068, 0.3535534 });
            curve111.Add(new double[] { 1 });
            coef130_2 = curve111;
            List<double[]> curve112 = new List<double[]>();
            curve112.Add(new double[] { -0.1767767, -0.3535534, 1.06066, -0.3535534, -0.1767767 });
            curve112.Add(new double[] { 1 });
            coef130_3 = curve112;
            filters.Add(new List<double[]>[] { coef130_0, coef130_1, coef130_2, coef130_3 });
            #endregion
            #region Filter set 34
            List<double[]> coef131_0, coef131_1, coef131_2, coef131_3;
            List<double[]> curve113 = new List<double[]>();
            curve113.Add(new double[] { 0.03782846, -0.02384947, -0.1106244, 0.3774029, 0.8526987, 0.3774029, -0.1106244, -0.02384947, 0.03782846 });
            curve113.Add(new double[] { 4 });
            coef131_0 = curve113;
            List<double[]> curve114 = new List<double[]>();
            curve114.Add(new double[] { 0.06453888, -0.04068942, -0.4180923, 0.7884856, -0.4180923, -0.04068942, 0.06453888 });
            curve114.Add(new double[] { 4 });
            coef131_1 = curve114;
            List<double[]> curve115 = new List<double[]>();
            curve115.Add(new double[] { -0.06453888, -0.04068942, 0.4180923, 0.7884856, 0.4180923, -0.04068942, -0.06453888 });
            curve115.Add(new double[] { 3 });
            coef131_2 = curve115;
            List<double[]> curve116 = new List<double[]>();
            curve116.Add(new double[] { 0.03782846, 0.02384947, -0.1106244, -0.3774029, 0.8526987, -0.3774029, -0.1106244, 0.02384947, 0.03782846 });
            curve116.Add(new double[] { 3 });
            coef131_3 = curve116;
            filters.Add(new List<double[]>[] { coef131_0, coef131_1, coef131_2, coef131_3 });
            #endregion
            #region Filter set 35
            List<double[]> coef132_0, coef132_1, coef132_2, coef132_3;
            List<double[]> curve117 = new List<double[]>();
            curve117.Add(new double[] { -0.008838835, 0.01767767, -0.1767767, 0.3358757, 1.078338, 0.3358757, -0.1767767, 0.01767767, -0.008838835 });
            curve117.Add(new double[] { 4 });
            coef132_0 = curve117;
            List<double[]> curve118 = new List<double[]>();
            curve118.Add(new double[] { -0.3535534, 0.7071068, -0.3535534 });
            curve118.Add(new double[] { 2 });
            coef132_1 = curve118;
            List<double[]> curve119 = new List<double[]>();
            curve119.Add(new double[] { 0.3535534, 0.7071068, 0.3535534 });
            curve119.Add(new double[] { 1 });
            coef132_2 = curve119;
            List<double[]> curve120 = new List<double[]>();
            curve120.Add(new double[] { -0.008838835, -0.01767767, -0.1767767, -0.3358757, 1.078338, -0.3358757, -0.1767767, -0.01767767, -0.008838835 });
            curve120.Add(new double[] { 3 });
            coef132_3 = curve120;
            filters.Add(new List<double[]>[] { coef132_0, coef132_1, coef132_2, coef132_3 });
            #endregion
            #region Filter set 36
            List<double[]> coef133_0, coef133_1, coef133_2, coef133_3;
            List<double[]> curve121 = new List<double[]>();
            // The single-tap entries make this set the identity, and it passes only if the library
            // returns one-element filters here too.
            curve121.Add(new double[] { 1 });
            curve121.Add(new double[] { 0 });
            coef133_0 = curve121;
            List<double[]> curve122 = new List<double[]>();
            curve122.Add(new double[] { 1 });
            curve122.Add(new double[] { 1 });
            coef133_1 = curve122;
            List<double[]> curve123 = new List<double[]>();
            curve123.Add(new double[] { 1 });
            curve123.Add(new double[] { 0 });
            coef133_2 = curve123;
            List<double[]> curve124 = new List<double[]>();
            curve124.Add(new double[] { 1 });
            // A negative value is allowed in the second entry. It is compared numerically like any
            // other number.
            curve124.Add(new double[] { -1 });
            coef133_3 = curve124;
            filters.Add(new List<double[]>[] { coef133_0, coef133_1, coef133_2, coef133_3 });
            #endregion
            #endregion

            // The reference sets above are matched to wavelets by position only. Set i must belong
            // to names[i], so reordering the names or inserting a wavelet misaligns every later
            // set.
            for (int i = 0; i < names.Length; i++) {
                Console.WriteLine("Wavelet[" + names[i] + "]");
                // curves holds four entries in the order g1, h1, g2, h2, matching the four lists
                // added per reference set.
                List<double[]>[] curves = WaveletTransform_Decimated.GetWaveletFilters(names[i]);
                //g1
                for (int j_g1 = 0; j_g1 < curves[0].Count; j_g1++) {
                    Console.Write("g1[" + j_g1 + "] ");
                    for (int k_g1 = 0; k_g1 < curves[0][j_g1].Length; k_g1++) {
                        Console.Write(curves[0][j_g1][k_g1] + " ");
                        // The tolerance covers the seven significant digits stored in the table.
                        // For example, 0.7071068 against 1/sqrt(2) = 0.70710678... differs by
                        // about 2e-8.
                        Assert.AreEqual(filters[i][0][j_g1][k_g1], curves[0][j_g1][k_g1], tolerance, "[" + names[i] + "]");
                    }
                }
                Console.WriteLine();
                //h1
                for (int j_h1 = 0; j_h1 < curves[1].Count; j_h1++) {
                    Console.Write("h1[" + j_h1 + "] ");
                    for (int k_h1 = 0; k_h1 < curves[1][j_h1].Length; k_h1++) {
                        Console.Write(curves[1][j_h1][k_h1] + " ");
                        Assert.AreEqual(filters[i][1][j_h1][k_h1], curves[1][j_h1][k_h1], tolerance, "[" + names[i] + "]");
                    }
                }
                Console.WriteLine(); 
                //g2
                for (int j_g2 = 0; j_g2 < curves[2].Count; j_g2++) {
                    Console.Write("g2[" + j_g2 + "] ");
                    for (int k_g2 = 0; k_g2 < curves[2][j_g2].Length; k_g2++) {
                        Console.Write(curves[2][j_g2][k_g2] + " ");
                        Assert.AreEqual(filters[i][2][j_g2][k_g2], curves[2][j_g2][k_g2], tolerance, "[" + names[i] + "]");
                    }
                }
                Console.WriteLine();
                //h2
                for (int j_h2 = 0; j_h2 < curves[3].Count; j_h2++) {
                    Console.Write("h2[" + j_h2 + "] ");
                    for (int k_h2 = 0; k_h2 < curves[3][j_h2].Length; k_h2++) {
                        Console.Write(curves[3][j_h2][k_h2] + " ");
                        Assert.AreEqual(filters[i][3][j_h2][k_h2], curves[3][j_h2][k_h2], tolerance, "[" + names[i] + "]");
                    }
                }
                Console.WriteLine();
            }
        }

        [Test]
        public void Test_1DTransform()
        {
            // Forward and inverse results are floating point, so exact equality is not required.
            double tolerance = 0.00001;
            List<double> _data = new List<double>();
            // The length must divide evenly through every stage. With 32 samples and 3 stages, the
            // halves are 16, 8 and 4 coefficients.
            int size = 32;
            // A fixed seed gives the same input on every run, so a failure can be reproduced.
            Random r = new Random(0);
            for (int i = 0; i < size; i++)
                _data.Add(r.NextDouble());
            double[]data0 = _data.ToArray(), data1, data2;
            // Gives data2 a value before the loop. It is overwritten on every iteration.
            data2 = data0;
            // Starts at index 7, so the wavelets ahead of it in the current name list are not
            // round-tripped here.
            for (int i = 7; i < names.Length; i++) {
                // Runs once with stage 3. Widening the range tests other depths, but every depth
                // must still divide the length.
                for (int stage = 3; stage <= 3; stage++) {
                    Console.WriteLine("---FORW TRANSFORM---[" + names[i] + "] stage=" + stage);
                    // A positive stage requests the forward transform. The output is expected to
                    // keep the input length, with coefficients laid out in place.
                    data1 = WaveletTransform_Decimated.Wavelet1D(names[i], stage, data0, WaveletTransform_Decimated.BoundaryHandling.asym);

                    Assert.AreEqual(data0.Length, data1.Length, "Transformed length is not equal to original length");

                    Console.WriteLine("---BACK TRANSFORM---[" + names[i] + "] stage=" + stage);
                    // A negative stage with the same magnitude requests the inverse. The boundary
                    // mode must match the forward call, or the edge samples will not reconstruct.
                    data2 = WaveletTransform_Decimated.Wavelet1D(names[i], -stage, data1, WaveletTransform_Decimated.BoundaryHandling.asym);

                    Assert.AreEqual(data2.Length, data1.Length, "Transformed length is not equal to original length");
                    // Prints original, transformed and reconstructed values side by side for
                    // inspection when an assertion fails.
                    for (int j = 0; j < data0.Length; j++)
                        Console.WriteLine("[" + data0[j] + "]\t[" + data1[j] + "]\t[" + data2[j] + "]");
                    // Element-wise check, with tolerance, that reconstruction reproduces the
                    // input.
                    for (int j = 0; j < data0.Length; j++)
                        Assert.AreEqual(data0[j], data2[j], tolerance, "Forward-backward transformed data was not the same as original");
                }
            }
        }

        [Test]
        public void Test_2DTransform() {
            double tolerance = 0.00001;
            // An 8 by 8 input with 3 stages reduces the coarsest band to 1 by 1. A larger stage
            // count would need a larger size.
            int size = 8;
            Random r = new Random(0);

            double[,] data0 = new double[size, size];
            double[,] data1 = new double[size, size];
            double[,] data2 = new double[size, size];

            // The fill writes column by column, with the indices swapped. Only the fixed seed
            // matters for reproducibility, not the fill order.
            for (int i = 0; i < size; i++)
                for (int j = 0; j < size; j++)
                    data0[j, i] = r.NextDouble();

            // Unlike the 1D test, this loop covers every name from index 0.
            for (int i = 0; i < names.Length; i++) {
                for (int stage = 3; stage <= 3; stage++) {
                    Console.WriteLine("ORIGINAL");
                    ((Matrix)data0).PrintAsString(Console.Out);
                    Console.WriteLine("---FORW TRANSFORM---[" + names[i] + "] stage=" + stage);
                    // Matrix is built from the 2D array by the cast, and the result is cast back.
                    // The trailing 1 is passed to forward and inverse alike and must stay the same
                    // in both calls.
                    data1 = (double[,])WaveletTransform_Decimated.Wavelet2D(names[i], stage, (Matrix)data0, WaveletTransform_Decimated.BoundaryHandling.asym, 1);

                    // Length on a 2D array is the total element count, 64 here, so this checks the
                    // size but not the shape.
                    Assert.AreEqual(data0.Length, data1.Length, "Transformed length is not equal to original length");
                    
                    Console.WriteLine("TRANSFORMED");
                    ((Matrix)data1).PrintAsString(Console.Out);

                    Console.WriteLine("---BACK TRANSFORM---[" + names[i] + "] stage=" + stage);
                    // The inverse uses a negative stage, the same boundary mode and the same last
                    // argument as the forward call.
                    data2 = (double[,])WaveletTransform_Decimated.Wavelet2D(names[i], -stage, (Matrix)data1, WaveletTransform_Decimated.BoundaryHandling.asym, 1);

                    Assert.AreEqual(data2.Length, data1.Length, "Transformed length is not equal to original length");
                    Console.WriteLine("BACK TRANSFORMED");
                    ((Matrix)data2).PrintAsString(Console.Out);

                    // The comparison covers every cell, and the message names the first failing
                    // position.
                    for(int j = 0; j < size; j++)
                        for (int k = 0; k < size; k++)
                            Assert.AreEqual(data0[j,k], data2[j,k], tolerance, "Forward-backward transformed data was not the same as original at [" + j + "," + k + "]");
                }
            }
        }
        [Test]
        public void Test_HaarAndSpline()
        {
            double r = 1 / Math.Sqrt(2);
            List<double[]>[] f = WaveletTransform_Decimated.GetWaveletFilters(WaveletTransform_Decimated.WaveletName.haar);
            List<double[]>[] f2 = DWTWaveletTransform.GetWaveletFilters("haar");
            double[][] expected = { new[] { r, r }, new[] { -r, r }, new[] { r, r }, new[] { r, -r } };
            for (int i = 0; i < 4; i++) {
                AssertClose(expected[i], f[i][0]);
                AssertClose(expected[i], f2[i][0]);
            }

            double[] x = WaveletTransform_Decimated.Wavelet1D("haar", 1, new double[] { 1, 2, 3, 4 });
            double[] x2 = DWTWaveletTransform.Wavelet1D("haar", 1, new double[] { 1, 2, 3, 4 }, DWTWaveletTransform.BoundaryHandling.asym, 1);
            AssertClose(new[] { 3 * r, 7 * r, -r, -r }, x);
            AssertClose(x, x2);
            AssertClose(new double[] { 1, 2, 3, 4 }, WaveletTransform_Decimated.Wavelet1D("haar", -1, x));

            Matrix m = WaveletTransform_Decimated.Wavelet2D("haar", 1, new double[,] { { 1, 2 }, { 3, 4 } }, WaveletTransform_Decimated.BoundaryHandling.asym, 1);
            Matrix m2 = DWTWaveletTransform.Wavelet2D("haar", 1, new double[,] { { 1, 2 }, { 3, 4 } }, DWTWaveletTransform.BoundaryHandling.asym, 1);
            Assert.IsTrue(m.Equals(new double[,] { { 5, -1 }, { -2, 0 } }, 1e-12), m.ToString());
            Assert.IsTrue(m2.Equals(m, 1e-12), m2.ToString());
            Assert.IsTrue(WaveletTransform_Decimated.Wavelet2D("haar", -1, m, WaveletTransform_Decimated.BoundaryHandling.asym, 1).Equals(new double[,] { { 1, 2 }, { 3, 4 } }, 1e-12));

            // A ramp is predicted exactly by the linear spline, so its details are zero.
            double[] ramp = WaveletTransform_Decimated.Wavelet1D("bior2.2", 1, new double[] { 0, 1, 2, 3, 4, 5, 6, 7 });
            double[] ramp2 = DWTWaveletTransform.Wavelet1D("S+P (2,2)", 1, new double[] { 0, 1, 2, 3, 4, 5, 6, 7 }, DWTWaveletTransform.BoundaryHandling.asym, 1);
            for (int i = 4; i < 8; i++) {
                Assert.AreEqual(0, ramp[i], 1e-12);
                Assert.AreEqual(0, ramp2[i], 1e-12);
            }
        }

        [Test]
        public void Test_PeriodicImpulse()
        {
            // A signal is a column: each of its samples goes through every tap of the filter.
            double[] x = new double[16], x2 = new double[16];
            x[8] = x2[8] = 1;
            double[] a = WaveletTransform_Decimated.Wavelet1D("db2", 1, x, WaveletTransform_Decimated.BoundaryHandling.per);
            double[] a2 = DWTWaveletTransform.Wavelet1D("D2", 1, x2, DWTWaveletTransform.BoundaryHandling.per, 1);
            Assert.AreEqual(0.22414, a[3], 1e-5);
            Assert.AreEqual(0.48296, a[4], 1e-5);
            AssertClose(a, a2);
        }

        [Test]
        public void Test_SplineTables()
        {
            // Lifting inverts itself for any coefficients, so the bands are checked too. For
            // splineN.M, away from the edges a polynomial of degree N-1 has no detail, and one of
            // degree M-1 with alternating sign has no approximation (the signal is zero for 0).
            double[] x = { 3, 1, 4, 1, 5, 9, 2, 6, 5, 3, 5, 8, 9, 7, 9, 3 };
            foreach (string name in new[] { "spline3.3", "spline4.4", "spline4.0", "spline2.0", "spline1.3", "spline5.5", "spline0.4" }) {
                int n = name[6] - '0', m = name[8] - '0';
                double[] a = WaveletTransform_Decimated.Wavelet1D(name, 1, (double[])x.Clone());
                double[] a2 = DWTWaveletTransform.Wavelet1D(name, 1, (double[])x.Clone(), DWTWaveletTransform.BoundaryHandling.asym, 1);
                Assert.Greater(Math.Abs(a[12]), 1e-3, name);
                AssertClose(x, WaveletTransform_Decimated.Wavelet1D(name, -1, a));
                AssertClose(x, DWTWaveletTransform.Wavelet1D(name, -1, a2, DWTWaveletTransform.BoundaryHandling.asym, 1));
                double[] p = new double[32], q = new double[32];
                for (int i = 0; i < 32; i++) {
                    p[i] = n > 0 ? Math.Pow(i / 8.0, n - 1) : 0;
                    q[i] = m > 0 ? (i % 2 == 0 ? 1 : -1) * Math.Pow(i / 8.0, m - 1) : 0;
                }
                double[] d = WaveletTransform_Decimated.Wavelet1D(name, 1, (double[])p.Clone());
                double[] d2 = DWTWaveletTransform.Wavelet1D(name, 1, p, DWTWaveletTransform.BoundaryHandling.asym, 1);
                double[] s = WaveletTransform_Decimated.Wavelet1D(name, 1, (double[])q.Clone());
                double[] s2 = DWTWaveletTransform.Wavelet1D(name, 1, q, DWTWaveletTransform.BoundaryHandling.asym, 1);
                for (int i = 6; i <= 9; i++) {
                    Assert.AreEqual(0, d[16 + i], 1e-9, name);
                    Assert.AreEqual(0, d2[16 + i], 1e-9, name);
                    Assert.AreEqual(0, s[i], 1e-9, name);
                    Assert.AreEqual(0, s2[i], 1e-9, name);
                }
            }
        }

        private static void AssertClose(double[] expected, double[] actual)
        {
            Assert.AreEqual(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.AreEqual(expected[i], actual[i], 1e-12, "at " + i);
        }

        [Test]
        [ExpectedException(typeof(WaveletTransformException))]
        public void Test_UnknownWavelet()
        {
            WaveletTransform_Decimated.Wavelet1D("no such wavelet", 1, new double[] { 1, 2 });
        }

        /// <summary>
        /// Paints the plot of a filter into a bitmap; it needs a display (test.sh runs it under
        /// Xvfb).
        /// </summary>
        [Test]
        public void Test_CurvePanel()
        {
            Plot2D panel = CreateCurvePanel("", WaveletTransform_Decimated.GetWaveletFilters("D2")[0][0], 0, 0, 400, 400);
            Bitmap bitmap = new Bitmap(400, 400);
            using (Form form = new Form()) {
                form.Controls.Add(panel);
                form.Show();
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 400, 400));
            }
            // The plot area spans x 40..390 and y 10..360: the y axis on its left edge, the x axis
            // at its bottom, their labels outside it, the curve inside.
            Assert.AreEqual(Color.Black.ToArgb(), bitmap.GetPixel(40, 200).ToArgb());
            Assert.AreEqual(Color.Black.ToArgb(), bitmap.GetPixel(200, 360).ToArgb());
            Assert.Greater(CountPixels(bitmap, new Rectangle(0, 0, 36, 400), Color.Black), 0);
            Assert.Greater(CountPixels(bitmap, new Rectangle(0, 366, 400, 34), Color.Black), 0);
            Assert.Greater(CountPixels(bitmap, new Rectangle(41, 10, 350, 350), Color.Blue), 50);
        }

        /// <summary>
        /// Number of the pixels in the rectangle r closer to the colour c than to white.
        /// </summary>
        private static int CountPixels(Bitmap bitmap, Rectangle r, Color c)
        {
            int n = 0;
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++) {
                    Color p = bitmap.GetPixel(x, y);
                    if (Math.Abs(p.R - c.R) + Math.Abs(p.G - c.G) + Math.Abs(p.B - c.B) < (255 - p.R) + (255 - p.G) + (255 - p.B))
                        n++;
                }
            return n;
        }

        /// <summary>
        /// Opens a modal window with one plot per filter, in two columns. Each plot shows only
        /// entry 0 of a filter list, the coefficients. The call blocks until the window is closed.
        /// </summary>
        private void PaintCurve(string name, List<double[]>[] filters) {
            int width = 400;
            Form form = new Form();
            form.Width = width * 2;
            // One row per pair of filters, rounded up. Four filters give 2 rows, so the height is
            // 800; five would give 3 rows, so 1200.
            form.Height = width * (int)(Math.Ceiling((double)filters.Length / 2.0));
            form.Dock = DockStyle.Fill;
            form.Controls.Clear();
            form.Text = name;
            int x = 0;
            // Starts one row above the top because the first even index adds width before use,
            // which places row 0 at y = 0.
            int y = -width;
            string cur_type = "";
            // Titles in the same g1, h1, g2, h2 order used by the filter sets.
            string[] типы = { "g1", "h1", "g2", "h2" };
            for (int i = 0; i < filters.Length; i++) {
                // Even indices start a new row in the left column, and odd indices go in the right
                // column of the same row.
                if (i % 2 == 0)
                {
                    x = 0;
                    y = y + width;
                }
                else { x = width; }

                // Only the first four plots get a title. Any extra filters are shown untitled.
                if (i < 4) { cur_type = типы[i]; }
                else { cur_type = ""; }

                form.Controls.Add(CreateCurvePanel(cur_type, filters[i][0], x, y, width, width));
            }
            // Manual positioning is needed for Location to take effect. Otherwise the form's
            // default start position overrides it.
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(0, 0);
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
            form.ShowDialog();
        }
       
        /// <summary>
        /// Opens a modal window showing a single curve, with the name used as both window title and
        /// curve title.
        /// </summary>
        private void PaintCurve(string name, double[] curve) {
            int width = 400;
            Form form = new Form();
            form.Width = width * 2;
            form.Height = width;
            form.Dock = DockStyle.Fill;
            form.Controls.Clear();
            form.Text = name;
            int x = 0;
            int y = -width;

            form.Controls.Add(CreateCurvePanel(name, curve, x, y, width, width));

            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(0, 0);
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
            form.ShowDialog();
 
        }
        /// <summary>
        /// Builds one plot panel for a coefficient array, placed at the given offset inside its
        /// parent.
        /// </summary>
        private Plot2D CreateCurvePanel(string title, double[] ys, int x, int y, int width, int height) {
            FloatAxis axisX = new FloatAxis();
            FloatAxis axisY = new FloatAxis();
            axisX.min = 0;
            axisX.max = 10;
            axisY.min = 0;
            axisY.max = 10;
                      
            axisX.style.Color = Color.Black;
            axisY.style.Color = Color.Black;
                        
            // The Y range is fitted to the data, so the fixed 0..10 Y limits set above only serve
            // as defaults.
            axisY.Scale = ScaleType.Fit_To_Screen;
           
            Plot2D panel = new Plot2D(axisX, axisY);     
            // X positions are the tap indices 0 to n-1. Under the 0..10 X axis, filters longer
            // than 11 taps extend past the set maximum.
            double[] xs = new double[ys.Length];
            for (int i = 0; i < xs.Length; i++)
                xs[i] = i;

            Forms.Curve curve = new Forms.Curve(title, xs, ys, new LineStyle(false, true, false, 1f, Color.Blue));
          
            panel.AddCurve(curve);
           
            panel.Size = new Size(width, height);
            // Capping the maximum size at the chosen size keeps the docked form from stretching
            // the panel.
            panel.MaximumSize = panel.Size;
            panel.SetBounds(x, y, width, height);

            // Recomputes the scales after the curve is added, so the fitted Y range reflects this
            // curve.
            panel.UpdateScales();

            panel.BackColor = Color.White;
           
            return panel;
        }

        #endregion

    }
}
