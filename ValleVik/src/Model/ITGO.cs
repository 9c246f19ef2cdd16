/*
 * Searches for a global minimum of a target function inside a box. Each Step takes the previous
 * step's minima plus random points as samples and keeps the samples whose nearest neighbours all
 * have values no lower. It refines each kept sample with PowellBrent iterations inside the box and
 * returns the best refined point. The refined points become the minima that seed the next Step's
 * samples. Settings come either from the constructor or from InitMethod, which reads them from an
 * OptimizationInfo in the order GetInfo lists them.
 */
using System;
using System.Collections.Generic;

namespace ValleVik.Model
{
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(ValleVik.Model.Ifile))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class ITGO:Optimization
    {
        private class DistanceMatrix
        {
            /// <summary>
            /// Only the lower triangle is stored. Row i holds the squared distances to samples 0 to
            /// i−1, so row 0 is empty.
            /// </summary>
            double[][] distances;
            public DistanceMatrix(Vector[] samples)
            {
                int n = samples.Length;
                distances = new double[n][];
                for (int i = 0; i < n; i++)
                {
                    distances[i] = new double[i];
                    for (int j = 0; j < i; j++)
                    {
                        distances[i][j] = Vector.SqNorm(samples[i] - samples[j]);
                    }
                }
            }
            public double this[int n, int m]
            {
                get
                {
                    // A sample's distance to itself reads as double.MaxValue, so it sorts last
                    // among its own neighbours. Other pairs are symmetric and are read from the
                    // row of the larger index.
                    if (m == n)
                        return double.MaxValue;
                    else if (n < m)
                        return distances[m][n];
                    else
                        return distances[n][m];
                }
                set
                {
                    // Writes to the diagonal are ignored, because it has no storage.
                    if (m != n)
                    {
                        if (n > m)
                            distances[n][m] = value;
                        else
                            distances[m][n] = value;
                    }

                }

            }

        }
        /// <summary>
        /// Number of the loacl optimization-iterations
        /// </summary>
        const int LOCAL_ITERATIONS = 1;
        /// <summary>
        /// Minima from previous iteration
        /// </summary>
        List<Vector> minima;
        /// <summary>
        /// Source of seeds for random sample points
        /// </summary>
        Random seeds = new Random();
        /// <summary>
        /// Cluster-size
        /// </summary>
        int clustersize;
        /// <summary>
        /// Number of of sample size
        /// </summary>
        int samplecount; 
        /// <summary>
        /// Floor of space
        /// </summary>
        Vector floor;
        /// <summary>
        /// Ceiling of space
        /// </summary>
        Vector ceiling;

        #region Configuration
        public ITGO(RealFunction tf, int csize, int smp, Vector c, Vector f)
        {
            SetTargetFunction(tf);
            floor = f;
            ceiling = c;
            InitialParams=floor;

            // The cluster size is capped at samples − 1, so a sample's own entry, which sorts
            // last, is never among the neighbours checked. For example, csize 5 with 3 samples
            // gives 2.
            clustersize = (csize < smp)?csize:(smp-1);
            samplecount = smp;

            minima = new List<Vector>();
        }
        public ITGO()
        { }
        #endregion
        public static new OptimizationInfo GetInfo()
        {
            OptimizationInfo optinfo = new OptimizationInfo();
            optinfo.MethodName = "ITGO";
            optinfo.ParameterName = new List<string>();
            optinfo.ParameterValue = new List<double>();
            optinfo.ParameterName.Add("ITGOSamples");
            optinfo.ParameterName.Add("SampleSize");
            // The defaults are 20 samples and cluster size 1. InitMethod reads index 0 as the
            // sample count and index 1 as the cluster size, so this order must match.
            optinfo.ParameterValue.Add(20);
            optinfo.ParameterValue.Add(1);
            return optinfo;
        }
        protected override void InitMethod(RealFunction function, OptimizationInfo info, Vector c, Vector f, Vector initial)
        {
            int n = c.Length;
            SetTargetFunction(function);
            floor = f;
            ceiling = c;
            InitialParams = initial;
            int samples = (int)info.ParameterValue[0];
            int csize = (int)info.ParameterValue[1];
            // Same cap as in the constructor.
            clustersize = (csize < samples) ? csize : (samples - 1);
            samplecount = samples;

            minima = new List<Vector>();	
        }

        protected override Vector Step()
        {
            Vector[] samples = MakeSamples();
            minima = GetMinima(samples);
            double min=double.MaxValue;
            // This stays empty only if no local search reports a value below double.MaxValue.
            Vector minimum = new Vector(new double[0]);
            for (int i = 0; i < minima.Count; i++)
            {
                Optimization newton = new PowellBrent(TargetFunction, minima[i]);
                newton.SetRange(floor, ceiling);
                newton.Iterate(LOCAL_ITERATIONS);
                // The refined point replaces the candidate, so the next MakeSamples starts from
                // it.
                minima[i] = newton.GetMinimum();
                double tmpAt=newton.AtMinimum();
                if(tmpAt<min)
                {
                    minimum = newton.GetMinimum();
                    min = tmpAt;
                }
            }
            return minimum;



        }
        private List<Vector> GetMinima(Vector[] samples)
        {
            List<Vector> res = new List<Vector>();
            DistanceMatrix dist = new DistanceMatrix(samples);
            double[] fx = new double[samples.Length];
            double[] sqsx = new double[samples.Length];
            int[] group = new int[samples.Length];
            for (int i = 0; i < samples.Length; i++)
            {
                // Each sample is evaluated once, and the values are reused for every neighbour
                // comparison below.
                fx[i] = TargetFunction.Invoke(samples[i]);
            }
            for (int i = 0; i < samples.Length; i++)
            {
                int j;
                for (j = 0; j < samples.Length; j++)
                {
                    // Both arrays are fully rewritten for each i, so reusing them across samples
                    // is sound.
                    sqsx[j] = dist[i, j];
                    group[j] = j;
                }

                // Sorts the distances and carries the index array along with them, so group[j]
                // becomes the index of the j-th nearest sample.
                Array.Sort(sqsx, group);
                bool minimum = true;


                // A sample is kept when none of its clustersize nearest neighbours has a strictly
                // lower value, so ties keep it and a sample with the lowest value passes. Example
                // with 1-D samples at 0, 1 and 3 with values 3, 1 and 2 and cluster size 1: sample
                // 1's nearest is sample 0 (squared distance 1 against 4), and value 3 is not
                // lower, so sample 1 is kept. Sample 2's nearest is sample 1, and value 1 < 2, so
                // sample 2 is dropped.
                for (j = 0; j < clustersize; j++)
                {
                    if (fx[group[j]] < fx[i])
                    {
                        minimum = false;
                        break;
                    }
                }
                if (minimum)
                    res.Add(samples[i]);

            }
            return res;
        }

        private Vector[] MakeSamples()
        {

            Vector[] samples = new Vector[samplecount];
            // The minima hold at most one entry per earlier sample, so their count never exceeds
            // samplecount and they fit at the front of the array.
            minima.CopyTo(samples);
            for (int i = minima.Count; i < samplecount; i++)
            {
                // The seed is drawn from a shared generator, so a given slot gets a new point
                // on every step.
                samples[i] = Vector.RandomPoint(ceiling, floor, seeds.Next());
            }
            return samples;
        }
    }

}
