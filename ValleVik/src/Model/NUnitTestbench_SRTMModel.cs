/*
 * Simulates SRTMModel on three samples, then checks Fit's plain and weighted sums of squares and
 * its refusal of data whose length differs from the model's.
 */
using NUnit.Framework;

namespace ValleVik.Model
{
    /// <summary>
    /// Fixture for SRTMModel and Fit.
    /// </summary>
    [TestFixture]
    public class NUnitTestbench_SRTMModel : NUnitTestbench
    {
        [Test]
        public void Test_SimulateAndFit()
        {
            Vector t = new Vector(1, 2, 3);
            SRTMModel model = new SRTMModel(t, new Vector(1, 1, 1));
            Vector c = model.Simulate(1, 0.5, 1);
            Assert.AreEqual(1.1111, c[0], 1e-4);
            Assert.AreEqual(1.3086, c[1], 1e-4);
            Assert.AreEqual(1.4623, c[2], 1e-4);

            // With R1 = 1 and BP = 0 the tissue follows the reference.
            Vector reference = new Vector(0, 4, 2);
            SRTMModel model2 = new SRTMModel(t, reference);
            Vector same = model2.Simulate(1, 0.3, 0);
            for (int i = 0; i < 3; i++)
                Assert.AreEqual(reference[i], same[i], 1e-12);

            // Residuals (1, 0, -2) with weights (1, 1, 3).
            Vector data = reference + new Vector(-1, 0, 2);
            // The model gives back the reference, so model minus data is (1, 0, -2) and the plain
            // sum is 1 + 0 + 4 = 5.
            Assert.AreEqual(5, new Fit(model2, data).SumOfSq(new Vector(1, 0.3, 0)), 1e-12);
            // 37 = 1² + 0² + (3·2)², so each weight scales its residual before the squaring, not
            // the squared residual.
            Assert.AreEqual(37, new Fit(model2, data, new Vector(1, 1, 3)).WSumOfSq(new Vector(1, 0.3, 0)), 1e-12);
        }

        [Test]
        [ExpectedException(typeof(FitException))]
        public void Test_FitMismatch()
        {
            // Two data values against three samples.
            new Fit(new SRTMModel(new Vector(1, 2, 3), new Vector(1, 1, 1)), new Vector(1, 2));
        }
    }
}
