/*
 * Checks LinearInterpolation against hand-worked values. It covers pointwise interpolation with
 * its first and second integrals, the handling of x values outside the data under each
 * ExternalValueHandlingMethod, and the frame-based InterpolateToPETFrames and
 * InterpolateToFrameEndTimes. It also expects an exception when input lengths do not match. Print
 * writes arrays to the console for reading the test output and asserts nothing.
 */
using System;
using System.Collections.Generic;
using ValleVik.Model;
using NUnit.Framework;


namespace ValleVik.Model
{
    [TestFixture()]
    public class NUnitTestbench_Interpolation
    {
        private delegate void DoIt();

        private void Print(double[] s)
        {
            foreach (double i in s)
            {
                double h = (double)i;
                Console.Write(h + "  ");
            }
            Console.WriteLine();
        }

        [Test()]
        public void Test2_1_Interpolate()
        {
            LinearInterpolation tp = new LinearInterpolation();
            int n = 5;
            double[] x1 = new double[n];
            double[] y1 = new double[n];
            double[] xi = new double[n];
            double[] yi;
            for (int i = 0; i < n; i++)
            {
                x1[i] = i + 1;
                y1[i] = i + 1;
                // With x and y both 1..5 and new x values 1.5..5.5, the first four lie halfway
                // along y = x. The value 5.5 is past the last x, and the expected 5.0 is the last
                // y.
                xi[i] = i + 1.5;
            }
            double[] d2y1; ;
            double[] d2yi;
            LinearInterpolation.Interpolate(x1, y1, xi, out yi, out d2y1, out d2yi);
            Assert.AreEqual(1.5, yi[0]);
            Assert.AreEqual(2.5, yi[1]);
            Assert.AreEqual(3.5, yi[2]);
            Assert.AreEqual(4.5, yi[3]);
            Assert.AreEqual(5.0, yi[4]);
        }

        [Test()]
        public void Test2_2_Interpolate()
        {
            int n = 3;
            int m = 2;
            double[] x1 = new double[n];
            double[] y1 = new double[n];
            double[] xi = new double[m];
            double[] yi;
            // The loop runs to m, not n, so x1 and y1 are {3, 4, 0}, with the third entry left at
            // 0.
            for (int i = 0; i < m; i++)
            {
                x1[i] = i + 3;
                y1[i] = i + 3;
            }
            xi[0] = 1.5;
            xi[1] = 3.5;
            LinearInterpolation tp = new LinearInterpolation();
            double[] a, b;
            LinearInterpolation.Interpolate(x1, y1, xi, out yi, out a, out b);

            // The value 1.5 lies before the first x of 3 and is expected to give 0. The value 3.5
            // lies halfway between (3, 3) and (4, 4).
            Assert.AreEqual(0.0, yi[0]);
            Assert.AreEqual(3.5, yi[1]);
        }

        [Test()]
        public void Test2_3_InterpolateToPETFrames()
        {
            double[] x = new double[5] { 0, 1, 2, 3, 4 };
            double[] y = new double[5] { 0, 1, 2, 3, 4 };
            double[] y2 = new double[5] { 0, 1, 2, 3, 4 };
            double[] t = new double[5] { 0, 1, 2, 3, 4 };
            double[] t2 = new double[5] { 0, 1, 2, 3, 4 };
            double[] yi, y2i;
            double[] empty = new double[5];
            yi = empty;
            empty = new double[5];
            y2i = empty;
            // The third and fourth arrays are frame starts and ends (compare Test2_5). Here they
            // are equal, so every frame has zero length. The values given to yi and y2i earlier
            // are replaced through out.
            LinearInterpolation.InterpolateToPETFrames(x, y, y2, t, out t2, out yi, out y2i);
            Print(x);
            Print(y);
            Print(y2);
            Print(t);
            Print(t2);
            Print(yi);
            Print(y2i);
            // yi is the running trapezoid integral of y = x, which is t²/2: 0, 0.5, 2, 4.5 and 8.
            Assert.AreEqual(0, yi[0]);
            Assert.AreEqual(0.5, yi[1]);
            Assert.AreEqual(2.0, yi[2]);
            Assert.AreEqual(4.5, yi[3]);
            Assert.AreEqual(8.0, yi[4]);

            // y2i integrates yi the same way: 0.25 = (0 + 0.5)/2, 1.5 = 0.25 + (0.5 + 2)/2, 4.75 =
            // 1.5 + (2 + 4.5)/2, and 11 = 4.75 + (4.5 + 8)/2.
            Assert.AreEqual(0, y2i[0]);
            Assert.AreEqual(0.25, y2i[1]);
            Assert.AreEqual(1.5, y2i[2]);
            Assert.AreEqual(4.75, y2i[3]);
            Assert.AreEqual(11, y2i[4]);
        }

        [Test()]
        public void Test2_4_InterpolateToFrameEndTimes()
        {
            LinearInterpolation tp = new LinearInterpolation();

            double[] x = new double[5] { 0, 1, 2, 3, 4 };
            double[] xl = new double[5] { 1, 2, 3, 4, 5 };

            double[] y = new double[5] { 0, 1, 2, 3, 4 };
            double[] u = new double[5] { 0, 1, 2, 3, 4 };


            double[] t = new double[5] { 0, 1, 2, 3, 4 };
            double[] u2 = new double[5] { 0, 1, 2, 3, 4 };

            // t, u and u2 are overwritten in place with the values, first and second integrals
            // at the frame ends; the values lie on the line through the frame centres, so the
            // first is 0.5.
            tp.InterpolateToFrameEndTimes(x, xl, y, t, u, u2);
            Print(x);
            Print(xl);
            Print(y);
            Print(u);
            Print(t);
            Print(u2);
            // The expected first integrals add y times the unit frame length: 0, 1, 3, 6, 10. The
            // second integrals accumulate trapezoids of those, for example 2.5 = 0.5 + (1 + 3)/2
            // and 15 = 7 + (6 + 10)/2.
            double[] xe = { 0.5, 1.5, 2.5, 3.5, 4.5 };
            double[] ye = { 0, 1, 3, 6, 10 };
            double[] ze = { 0, 0.5, 2.5, 7, 15 };
            // NUnit compares the arrays element by element.
            Assert.AreEqual(t, xe);
            Assert.AreEqual(u, ye);
            Assert.AreEqual(u2, ze);
        }


        [Test]
        public void Test2_5_Interpolate()
        {
            double[] x = { 0, 1, 2 };
            double[] y = { 0, 2, 4 };
            double[] yi, i1, i2;
            LinearInterpolation.Interpolate(x, y, new double[] { 0.5, 1, 2, 3 }, out yi, out i1, out i2);
            // The values follow y = 2x up to x = 2 and are held at 4 past the last x.
            Assert.AreEqual(new double[] { 1, 2, 4, 4 }, yi);
            // The first integrals are 0.25 at 0.5, 1 at 1 and 4 at 2. At 3 the held value adds
            // 4·1, giving 8.
            Assert.AreEqual(new double[] { 0.25, 1, 4, 8 }, i1);
            // At the data points the second integral follows the trapezoid rule over the first:
            // 0.5 = (0 + 1)/2, 3 = 0.5 + (1 + 4)/2, and 9 = 3 + (4 + 8)/2. At 0.5 it is (0 +
            // 0.25)/2 · 0.5 = 0.0625.
            Assert.AreEqual(new double[] { 0.0625, 0.5, 3, 9 }, i2);

            // The x values 3 and 4 lie past the data, 3 not in the last place.
            LinearInterpolation tp = new LinearInterpolation();
            // Extrapolation continues the last segment's slope of 2, giving 6 and 8.
            Assert.AreEqual(new double[] { 1, 6, 8 }, tp.Interpolate(new double[] { 0.5, 3, 4 }, x, y, ExternalValueHandlingMethod.EXTRAPOLATION));
            // Outside 0..2 the value is 0, and inside, 1 and 3 lie on y = 2x.
            Assert.AreEqual(new double[] { 0, 1, 3, 0 }, tp.Interpolate(new double[] { -1, 0.5, 1.5, 3 }, x, y, ExternalValueHandlingMethod.ZERO_VALUES));

            // The mean of y = x over the frame [2, 4].
            double[] mean, f1, f2;
            LinearInterpolation.InterpolateToPETFrames(new double[] { 0, 10 }, new double[] { 0, 10 }, new double[] { 2 }, new double[] { 4 }, out mean, out f1, out f2);
            Assert.AreEqual(3, mean[0], 1e-12);
        }

        [Test]
        public void Test2_6_InterpolateEdges()
        {
            double[] x = { 0, 1, 2, 3 };
            double[] y = { 0, 1, 0, 1 };
            LinearInterpolation tp = new LinearInterpolation();
            // The last new x is looked up on its own segment.
            Assert.AreEqual(new double[] { 0.5, 0.5 }, tp.Interpolate(new double[] { 0.5, 2.5 }, x, y, ExternalValueHandlingMethod.EXTRAPOLATION));
            // The value 1.5 lies on the falling segment from (1, 1) to (2, 0), giving 0.5.
            Assert.AreEqual(new double[] { 0.5, 0.5 }, tp.Interpolate(new double[] { 0.5, 1.5 }, x, y, ExternalValueHandlingMethod.PATLAK));
            // The points −1, 4 and 5 lie outside 0..3 and give 0, and the inner points lie on
            // their segments as above.
            Assert.AreEqual(new double[] { 0, 0.5, 0.5, 0, 0 }, tp.Interpolate(new double[] { -1, 0.5, 1.5, 4, 5 }, x, y, ExternalValueHandlingMethod.ZERO_VALUES));
            Assert.AreEqual(new double[] { 0, 0 }, tp.Interpolate(new double[] { -2, -1 }, x, y, ExternalValueHandlingMethod.ZERO_VALUES));

            // The data start after the middle and the end of the first frame: from (0, 0).
            double[] mean, f1, f2;
            // With (0, 0) added, y rises as 2t on [0, 0.5] and stays at 1 afterwards. The means
            // are then 0.5 over [0, 0.5] and 1 over [0.5, 1.5]. The f1 values match the integral
            // at the frame middles: 0.0625 at 0.25, and 0.25 + 0.5 = 0.75 at 1.
            LinearInterpolation.InterpolateToPETFrames(new double[] { 0.5, 1.5 }, new double[] { 1, 1 }, new double[] { 0, 0.5 }, new double[] { 0.5, 1.5 }, out mean, out f1, out f2);
            Assert.AreEqual(new double[] { 0.5, 1 }, mean);
            Assert.AreEqual(new double[] { 0.0625, 0.75 }, f1);
        }

        [Test]
        public void Test3_1()
        {

            double[] x = { 0, 1, 2 };
            double[] x2 = { 0, 1, 2, 4 };
            LinearInterpolation tp = new LinearInterpolation();


            List<DoIt> exceptions = new List<DoIt>();
            double[] int1st, int2nd;
            // Each delegate in the list must throw JALTETORException, and any other exception
            // fails the test with its message.
            exceptions.Add(delegate
            {
                // The y array has 4 entries against 3 x values, and this mismatch is expected to
                // raise JALTETORException.
                LinearInterpolation.Interpolate(x, x2, x, out x, out int1st, out int2nd);
            }
                );
            foreach (DoIt t in exceptions)
            {
                try
                {
                    t.Invoke();
                    // Assert.Fail throws an NUnit exception, which the general catch below passes
                    // to Assert.Fail again, so a delegate that returns normally still fails the
                    // test.
                    Assert.Fail("No exception thrown!");
                }
                catch (JALTETORException e)
                {
                    Console.WriteLine(e.Message);
                }
                catch (Exception e)
                {
                    Assert.Fail(e.Message);
                }
            }

        }
    }
}
