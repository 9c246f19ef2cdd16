using System;
using System.Collections.Generic;

namespace ValleVik.Model
{
    /// <summary>
    /// Base of the minimisation methods. A method minimises TargetFunction starting from
    /// InitialParams; each Step gives a new estimate of the minimum.
    /// </summary>
    public abstract class Optimization
    {
        /// <summary>
        /// The latest estimate of the minimum, null before the first step.
        /// </summary>
        private Vector minimum;

        /// <summary>
        /// Lower and upper limits of the parameters, null when unlimited.
        /// </summary>
        protected Vector rangeFloor, rangeCeiling;

        /// <summary>
        /// The function to minimise.
        /// </summary>
        public RealFunction TargetFunction { get; private set; }

        /// <summary>
        /// Starting point of the minimisation.
        /// </summary>
        public Vector InitialParams { get; set; }

        public void SetTargetFunction(RealFunction function)
        {
            TargetFunction = function;
        }

        /// <summary>
        /// Limits the parameters to floor &lt;= p &lt;= ceiling.
        /// </summary>
        public void SetRange(Vector floor, Vector ceiling)
        {
            rangeFloor = floor;
            rangeCeiling = ceiling;
        }

        /// <summary>
        /// Sets up the method to minimise function in floor &lt;= p &lt;= ceiling from initial, with
        /// the parameters of info, as the method's GetInfo() gives them.
        /// </summary>
        public void Init(RealFunction function, OptimizationInfo info, Vector ceiling, Vector floor, Vector initial)
        {
            InitMethod(function, info, ceiling, floor, initial);
        }

        /// <summary>
        /// Sets up the method from its information and range.
        /// </summary>
        protected abstract void InitMethod(RealFunction function, OptimizationInfo info, Vector c, Vector f, Vector initial);

        /// <summary>
        /// Runs one iteration and returns the new estimate of the minimum.
        /// </summary>
        protected abstract Vector Step();

        /// <summary>
        /// Runs n iterations.
        /// </summary>
        public void Iterate(int n)
        {
            for (int i = 0; i < n; i++)
                minimum = Step();
        }

        /// <summary>
        /// The estimate of the minimum, or InitialParams before any iteration.
        /// </summary>
        public Vector GetMinimum()
        {
            return ((object)minimum != null) ? minimum : InitialParams;
        }

        /// <summary>
        /// Value of the target function at GetMinimum().
        /// </summary>
        public double AtMinimum()
        {
            return TargetFunction(GetMinimum());
        }

        /// <summary>
        /// Name and default parameters of the method; each method hides this with its own.
        /// </summary>
        public static OptimizationInfo GetInfo()
        {
            OptimizationInfo optinfo = new OptimizationInfo();
            optinfo.MethodName = "Optimization";
            optinfo.ParameterName = new List<string>();
            optinfo.ParameterValue = new List<double>();
            return optinfo;
        }
    }

    /// <summary>
    /// Name of an optimization method and the names and values of its parameters.
    /// </summary>
    public class OptimizationInfo
    {
        public string MethodName;
        public List<string> ParameterName;
        public List<double> ParameterValue;
    }
}
