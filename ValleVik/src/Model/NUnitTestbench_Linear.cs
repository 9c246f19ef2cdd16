/*
 * Checks the linear algebra helpers against small cases worked out by hand, with the three solvers
 * run on one shared system so their answers can be compared directly.
 */
using System;
using NUnit.Framework;

namespace ValleVik.Model
{
    /// <summary>
    /// Fixture for Matrix, Vector and the solvers of Linear.
    /// </summary>
    [TestFixture]
    public class NUnitTestbench_Linear : NUnitTestbench
    {
        [Test]
        public void Test_InverseDotNorm()
        {
            // The determinant is 4*6 - 7*2 = 10, so the inverse is [[6,-7],[-2,4]] / 10.
            Matrix inverse = Matrix.Inverse(new double[,] { { 4, 7 }, { 2, 6 } });
            Assert.IsTrue(inverse.Equals(new double[,] { { 0.6, -0.7 }, { -0.2, 0.4 } }, 1e-12), inverse.ToString());
            // The dot product is 1*4 + 2*5 + 3*6 = 32, and the norm of (3,4) is sqrt(9+16) = 5.
            Assert.AreEqual(32, Vector.Dot(new Vector(1, 2, 3), new Vector(4, 5, 6)));
            Assert.AreEqual(5, Vector.Norm(new Vector(3, 4)));
            // These checks need == and != to accept a null operand without throwing.
            Vector none = null;
            Assert.IsTrue(none == null);
            Assert.IsTrue(new Vector(1) != none);
            // A vector becomes a single-column matrix and back.
            Assert.AreEqual(new double[] { 1, 2, 3 }, ((Vector)(Matrix)new Vector(1, 2, 3)).ToArray());
            // Each call gives new random points.
            Assert.AreNotEqual(Vector.RandomPoints(2, 3, 1, 0)[0].ToArray(), Vector.RandomPoints(2, 3, 1, 0)[0].ToArray());
        }

        [Test]
        public void Test_Solvers()
        {
            Matrix a = new double[,] { { 4, 2 }, { 2, 3 } };
            Vector b = new Vector(2, 1);
            // For [[4,2],[2,3]], L11 = sqrt 4 = 2, L21 = 2/2 = 1 and L22 = sqrt(3 - 1*1) = sqrt 2.
            Assert.IsTrue(Linear.Cholesky(a).Equals(new double[,] { { 2, 0 }, { 1, Math.Sqrt(2) } }, 1e-12));
            // x = (0.5, 0) solves the system, since 4*0.5 = 2 and 2*0.5 = 1.
            Vector[] solutions = { Linear.CholeskySolve(a, b), Linear.GaussJordan(new Matrix(a), b), Linear.QRSolve(a, b) };
            foreach (Vector x in solutions)
            {
                Assert.AreEqual(0.5, x[0], 1e-12);
                Assert.AreEqual(0, x[1], 1e-12);
            }
            // Back substitution gives x2 = 1, then x1 = (3 - 1)/2 = 1. Forward substitution gives
            // x1 = 2/2 = 1, then x2 = 2 - 1 = 1.
            Assert.AreEqual(new double[] { 1, 1 }, Linear.BackSub(new double[,] { { 2, 1 }, { 0, 1 } }, new Vector(3, 1)).ToArray());
            Assert.AreEqual(new double[] { 1, 1 }, Linear.ForwardSub(new double[,] { { 2, 0 }, { 1, 1 } }, new Vector(2, 2)).ToArray());
        }
    }
}
