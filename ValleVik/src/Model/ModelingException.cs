using System.Runtime.InteropServices;

namespace ValleVik.Model
{
    /// <summary>
    /// An abstract exception that is to be thrown when there is some sort of
    /// problem with the modeling
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile)), ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class ModelingException : JALTETORException
    {
        
        /// <summary>
        /// Used as the message when no message is given.
        /// </summary>
        public ModelingException():base("No messsage"){}

        public ModelingException(string msg) : base(msg) {}
    }
    /// <summary>
    /// This exception is specific to linear modelling and can be caught separately from other
    /// ModelingException types.
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile)), ClassInterface(ClassInterfaceType.AutoDual)]
    public class LinearException : ModelingException
    {
        public LinearException():base("No messsage"){}

        public LinearException(string msg) : base(msg) {}
    }
 
}
