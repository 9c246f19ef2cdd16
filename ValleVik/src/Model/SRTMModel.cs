/*
 * Simulates a tissue curve from a reference-region curve using the parameters r1, k2 and bp.
 * Create keeps the sample times and stores per-sample widths from HalfTimeDifs. It takes the first
 * extra vector as reference values and precomputes their integral with CalcRefIntegral. Create
 * must run before Samples or Simulate, because the parameterless constructor sets only Info.
 * Simulate then derives each sample from the previous one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices; // ClassInterface, ComSourceInterfaces

namespace ValleVik.Model {
    /// <summary>
    /// <para>The Simplified Reference Tissue Model for PET. Parameters are R1, k2 and BP</para>
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(Ifile))]
    public class SRTMModel : Model {

        #region *** Members ***

        /// <summary>
        /// Per-sample widths t read by Simulate; each integration step there spans 2t.
        /// </summary>
        private Vector times;
        private Vector refintegral;
        private Vector refvals;

        #endregion

        #region *** Public Properties ***

        public override int Samples { get { return times.Length; } }

        #endregion

        protected override ModelInfo GetInfo() {
            ModelInfo info = new ModelInfo("SRTMModel", "This is SRTMModel description...", true, new string[0]);

            List<ModelParameter> pars = new List<ModelParameter>();
            pars.Add(new ModelParameter("r1", 0, 10, 10));
            pars.Add(new ModelParameter("k2", 0, 10, 10));
            pars.Add(new ModelParameter("bp", 0.1, 3, 1));

            info.Parameters = pars.ToArray();
            info.ClassType = this.GetType();
            return info;
        }

        public override void Create(Vector t, params Vector[] r) {
            if(r[0].Length != t.Length) { throw new ModelException("Different number of sample times and values"); }
            this.model_times = t;
            this.Info = this.GetInfo();

            this.times = HalfTimeDifs(t);
            if(r.Length > 0) {
                refvals = r[0];
            }
            refintegral = CalcRefIntegral(refvals,times);
        }

        public SRTMModel() {
            this.Info = GetInfo();
        }

        public SRTMModel(Vector t, Vector r) {
            Create(t, r);
        }

        public override Vector Simulate(params double[] par) {
            if(par.Length != 3) { throw new ModelException("Wrong number of parameters"); }

            // Parameters are taken in the order r1, k2, bp.
            return Simulate(par[0], par[1], par[2]);
        }

        public Vector Simulate(double r1, double k2, double bp) {
            Vector result = new Vector(Samples);
            
            double c1 = k2 / (1+bp);
            double c2 = 0;          // integral of the simulated curve up to the previous point, starting from zero
            double c3 = 0;          // simulated value at the previous point

            for(int i = 0; i < Samples; i++) {
                double refval = refvals[i];
                double intval = refintegral[i];
                double t = times[i];
                // The simulated integral up to sample i is c2 + t*(c3 + result[i]), so result[i]
                // sits on both sides and is solved for, hence the division by 1 + t*c1. E.g.
                // k2=0.2, bp=1 gives c1=0.1; with r1=1, t=1, c2=c3=0, refval=2, intval=1:
                // (2+0.2)/1.1 = 2.
                result[i] = (r1 * refval + k2* intval - c1* (t * c3 + c2) ) / (1+t*c1);

                // Adds this trapezoid so c2 holds the integral through sample i for the next step.
                c2 = c2 + t * (c3 + result[i]);
                c3 = result[i];
            }

            return result;
        }
    }
}
