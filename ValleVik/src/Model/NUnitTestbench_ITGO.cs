/*
 * Checks that ITGO finds the only minimum of a shifted paraboloid in the box from (-5, -5) to (5,
 * 5), once through its own constructor and once through Init of Optimization.
 */
using NUnit.Framework;

namespace ValleVik.Model
{
    /// <summary>
    /// Fixture for the global minimiser ITGO, with PowellBrent refining its samples.
    /// </summary>
    [TestFixture]
    public class NUnitTestbench_ITGO : NUnitTestbench
    {
        [Test]
        public void Test_Minimum()
        {
            // The function is zero only at (1, -2) and positive elsewhere, so both the point and
            // the value there can be asserted.
            RealFunction f = delegate(Vector p) { return (p[0] - 1) * (p[0] - 1) + (p[1] + 2) * (p[1] + 2); };
            ITGO itgo = new ITGO(f, 3, 20, new Vector(5, 5), new Vector(-5, -5));
            itgo.Iterate(2);
            Vector min = itgo.GetMinimum();
            Assert.AreEqual(1, min[0], 1e-6);
            Assert.AreEqual(-2, min[1], 1e-6);
            Assert.AreEqual(0, itgo.AtMinimum(), 1e-10);
        }

        [Test]
        public void Test_Init()
        {
            RealFunction f = delegate(Vector p) { return (p[0] - 1) * (p[0] - 1) + (p[1] + 2) * (p[1] + 2); };
            Optimization itgo = new ITGO();
            // Init takes the ceiling before the floor; (0, 0) is the starting point.
            itgo.Init(f, ITGO.GetInfo(), new Vector(5, 5), new Vector(-5, -5), new Vector(0, 0));
            itgo.Iterate(1);
            Assert.AreEqual(1, itgo.GetMinimum()[0], 1e-6);
            Assert.AreEqual(-2, itgo.GetMinimum()[1], 1e-6);
        }
    }
}
