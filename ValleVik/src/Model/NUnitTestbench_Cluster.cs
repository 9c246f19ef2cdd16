using System;
using NUnit.Framework;

namespace ValleVik.Model
{
    /// <summary>
    /// Fixture for the k-means clustering of Cluster.
    /// </summary>
    [TestFixture]
    public class NUnitTestbench_Cluster : NUnitTestbench
    {
        [Test]
        public void Test_MakeClusters()
        {
            Vector[] points = { new Vector(0, 0), new Vector(0, 1), new Vector(10, 10), new Vector(10, 11) };
            // The starting means are random points; when both clusters start on the same point
            // the second stays empty, so the run is repeated until both have points.
            Cluster[] clusters;
            int runs = 0;
            do
            {
                clusters = Cluster.MakeClusters(points, 2);
                runs++;
            } while ((clusters[0].points.Count == 0 || clusters[1].points.Count == 0) && runs < 100);
            Vector low = (clusters[0].mean[0] < clusters[1].mean[0]) ? clusters[0].mean : clusters[1].mean;
            Vector high = (clusters[0].mean[0] < clusters[1].mean[0]) ? clusters[1].mean : clusters[0].mean;
            Assert.AreEqual(new double[] { 0, 0.5 }, low.ToArray());
            Assert.AreEqual(new double[] { 10, 10.5 }, high.ToArray());
        }

        [Test]
        [ExpectedException(typeof(ClusterException))]
        public void Test_NoClusters()
        {
            Cluster.MakeClusters(new Vector[] { new Vector(0, 0) }, 0);
        }
    }
}
