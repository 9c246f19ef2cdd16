using System.Runtime.InteropServices;

namespace ValleVik.Model
{
    /// <summary>
    /// Thrown by the wavelet transforms, for example for an unknown wavelet name.
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile)), ClassInterface(ClassInterfaceType.AutoDual)]
    public class WaveletTransformException : ModelingException
    {
        public WaveletTransformException(string msg) : base(msg) {}
    }
    /// <summary>
    /// Thrown by the compartment models, for example for mismatching inputs or parameters.
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile)), ClassInterface(ClassInterfaceType.AutoDual)]
    public class ModelException : ModelingException
    {
        public ModelException(string msg) : base(msg) {}
    }
    /// <summary>
    /// Thrown by Fit when the data, the weights and the model do not match.
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile)), ClassInterface(ClassInterfaceType.AutoDual)]
    public class FitException : ModelingException
    {
        public FitException(string msg) : base(msg) {}
    }
    /// <summary>
    /// Thrown by Cluster for invalid arguments.
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile)), ClassInterface(ClassInterfaceType.AutoDual)]
    public class ClusterException : ModelingException
    {
        public ClusterException(string msg) : base(msg) {}
    }
}
