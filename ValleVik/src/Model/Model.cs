using System;

namespace ValleVik.Model
{
    /// <summary>
    /// Base of the models that simulate a curve at given sample times from a set of parameters.
    /// </summary>
    public abstract class Model
    {
        /// <summary>
        /// Sample times given to Create.
        /// </summary>
        protected Vector model_times;

        /// <summary>
        /// Name, description and parameters of the model.
        /// </summary>
        public ModelInfo Info;

        /// <summary>
        /// Number of samples that Simulate returns.
        /// </summary>
        public abstract int Samples { get; }

        /// <summary>
        /// Describes the model and its parameters.
        /// </summary>
        protected abstract ModelInfo GetInfo();

        /// <summary>
        /// Sets the sample times t and the input curves r.
        /// </summary>
        public abstract void Create(Vector t, params Vector[] r);

        /// <summary>
        /// Simulates the model curve with the given parameters.
        /// </summary>
        public abstract Vector Simulate(params double[] par);

        /// <summary>
        /// Half of the time between each sample and the one before it, the first measured from 0.
        /// For example, t = {1, 2, 4} gives {0.5, 0.5, 1}.
        /// </summary>
        protected static Vector HalfTimeDifs(Vector t)
        {
            Vector d = new Vector(t.Length);
            double prev = 0;
            for (int i = 0; i < t.Length; i++)
            {
                d[i] = 0.5 * (t[i] - prev);
                prev = t[i];
            }
            return d;
        }

        /// <summary>
        /// Trapezoidal integral of the curve r from time 0, where it is taken as 0, to each sample.
        /// halfdifs are the half time steps from HalfTimeDifs.
        /// </summary>
        protected static Vector CalcRefIntegral(Vector r, Vector halfdifs)
        {
            Vector integral = new Vector(r.Length);
            double sum = 0, prev = 0;
            for (int i = 0; i < r.Length; i++)
            {
                sum += halfdifs[i] * (prev + r[i]);
                integral[i] = sum;
                prev = r[i];
            }
            return integral;
        }
    }

    /// <summary>
    /// Description of a model: its name, description, inputs and parameters.
    /// </summary>
    public class ModelInfo
    {
        public string Name;
        public string Description;
        /// <summary>
        /// True when the model needs a reference input curve.
        /// </summary>
        public bool RequiresReference;
        /// <summary>
        /// Names of further inputs.
        /// </summary>
        public string[] InputNames;
        public ModelParameter[] Parameters;
        /// <summary>
        /// Type of the model class.
        /// </summary>
        public Type ClassType;

        public ModelInfo(string name, string description, bool requiresReference, string[] inputNames)
        {
            Name = name;
            Description = description;
            RequiresReference = requiresReference;
            InputNames = inputNames;
        }
    }

    /// <summary>
    /// A model parameter with its limits and default value.
    /// </summary>
    public class ModelParameter
    {
        public string Name;
        public double Min;
        public double Max;
        public double Default;

        public ModelParameter(string name, double min, double max, double defaultValue)
        {
            Name = name;
            Min = min;
            Max = max;
            Default = defaultValue;
        }
    }
}
