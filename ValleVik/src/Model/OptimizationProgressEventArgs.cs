using System;

namespace ValleVik.Model
{
    /// <summary>
    /// Provides information on the process of fitting to the
    /// <see cref="ValleVik.Model.JALTETORModel"/>.
    /// </summary>
    /// <seealso cref="ValleVik.Model.IOptimization"/>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(ValleVik.Model.Ifile))]
    public abstract class OptimizationProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptimizationProgressEventArgs"/> class.
        /// </summary>
        public OptimizationProgressEventArgs()
        {
        }

        #region Overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The text is a fixed literal and does not follow the class name, so renaming the
            // class leaves this output unchanged.
            return "FittingProgressEventArgs";
        }

        #endregion
    }
}
