/*
 * Groups vectors by k-means. MakeClusters picks k of the input points at random as starting means,
 * then repeats a round: it clears every cluster, sends each point to the cluster whose mean is
 * nearest under the given metric, and recomputes each mean. It stops after a round that leaves
 * every mean unchanged. Clusters are built only inside MakeClusters, because the constructor and
 * the Add, Clear and Recalculate steps are private. Callers read the public mean and points fields
 * of the returned array.
 */
using System;
using System.Collections.Generic;

namespace ValleVik.Model
{
    /// <summary>
    /// Cluster of vectors
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(ValleVik.Model.Ifile))]
    public class Cluster
    {
        #region Fileds and autoproperties
        /// <summary>
        /// Mean of alle the points
        /// </summary>
        public Vector mean;

        /// <summary>
        /// Points as Vectors
        /// </summary>
        public List<Vector> points;
        #endregion
        #region Configuration
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="m"></param>
        private Cluster(Vector m)
        {
            mean = m;
            points = new List<Vector>();
        }
        /// <summary>
        /// Add a point
        /// </summary>
        /// <param name="point"></param>
        private void Add(Vector point)
        {
            points.Add(point);
        }
        /// <summary>
        /// Clears all points
        /// </summary>
        private void Clear()
        {
            points.Clear();
        }

        /// <summary>
        /// Recalculates the mean
        /// </summary>
        /// <returns></returns>
        private bool Recalculate()
        {
            // Reports whether the mean moved, and MakeClusters uses this to decide on another
            // round. With no points the old mean stays and false is returned, so an empty cluster
            // never keeps the loop running.
            bool ret = false;
            if (points.Count > 0)
            {
                // The new mean is Vector.Sum of the assigned points divided by their count.
                Vector newMean = Vector.Sum(points.ToArray()) / points.Count;
                // The comparison uses Vector's != operator, and only a true result here marks the
                // round as changed.
                if (newMean != mean)
                {
                    ret = true;
                    mean = newMean;
                }
            }
            return ret;
        }
        #endregion

        #region Metrics
        /// <summary>
        /// Generate Clusters
        /// </summary>
        /// <param name="points"></param>
        /// <param name="k"></param>
        /// <param name="Metric"></param>
        /// <returns></returns>
        public static Cluster[] MakeClusters(Vector[] points, int k, RealFunction Metric)
        {
            {
                // Starting means are drawn with replacement, so two clusters may start at the same
                // point. NearestMean then sends every point near that mean to the lower index, and
                // the other cluster stays empty with its starting mean.
                if (points == null || Metric == null || k <= 0)
                    throw new ClusterException("Invalid argument");
                int n = points.Length;
                Cluster[] clusters = new Cluster[k];
                {
                    bool changed = true;
                    // No fixed seed is given, so the starting means are not reproducible between
                    // calls.
                    Random random = new Random();
                    for (int i = 0; i < clusters.Length; i++)
                    {
                        int point = random.Next(n);
                        clusters[i] = new Cluster(points[point]);
                    }
                    while (changed == true)
                    {
                        // Every cluster is emptied before reassignment, so after the assignment
                        // loop each point sits in exactly one cluster.
                        changed = false;
                        foreach (Cluster c in clusters)
                        {
                            c.Clear();
                        }
                        for (int i = 0; i < n; i++)
                        {
                            Vector point = points[i];
                            Cluster target = clusters[NearestMean(clusters, point, Metric)];
                            target.Add(point);
                        }
                        foreach (Cluster c in clusters)
                        {
                            // Recalculate runs before the flags are combined, so every cluster is
                            // recalculated even after another has reported a change. Example with
                            // absolute distance: points 0, 1 and 10 with starting means 0 and 10
                            // give clusters {0, 1} and {10}, so the means become 0.5 and 10 and
                            // the round counts as changed. The next round assigns the same way, no
                            // mean moves, and the loop stops.
                            bool ch = c.Recalculate();
                            changed = (changed || ch) ? true : false;
                        }

                    }

                    return clusters;
                }

            }
        }
        /// <summary>
        /// Generate Clusters with 2-Norm-Metric
        /// </summary>
        /// <param name="points"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static Cluster[] MakeClusters(Vector[] points, int k)
        {
            // Uses Vector.Norm of the difference between mean and point as the distance.
            return MakeClusters(points, k, Vector.Norm);
        }

        /// <summary>
        /// Helper function
        /// </summary>
        /// <param name="clusters"></param>
        /// <param name="v"></param>
        /// <param name="Metric"></param>
        /// <returns></returns>
        static private int NearestMean(Cluster[] clusters, Vector v, RealFunction Metric)
        {
            // The strict < keeps the first of equal distances, so ties go to the lower index.
            // Index 0 is returned when no distance is below double.MaxValue.
            double min = double.MaxValue;
            int minIndex = 0;
            for (int i = 0; i < clusters.Length; i++)
            {
                Vector mean = clusters[i].mean;
                // The metric is applied to mean − v, so it must accept a difference vector.
                double norm = Metric(mean - v);
                if (norm < min)
                {
                    min = norm;
                    minIndex = i;
                }
            }
            return minIndex;
        }
        #endregion
    }
}
