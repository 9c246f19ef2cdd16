namespace ValleVik.Model
{
    /// <summary>
    /// How values outside the range of the data are handled in interpolation.
    /// </summary>
    public enum ExternalValueHandlingMethod
    {
        /// <summary>The first and last segments are extended.</summary>
        EXTRAPOLATION,
        /// <summary>Values outside the data are zero.</summary>
        ZERO_VALUES,
        /// <summary>Values before the data are zero when the data starts late, otherwise the
        /// first segment is extended; after the data the last segment is extended.</summary>
        PATLAK
    }

    /// <summary>
    /// Base of the interpolation methods.
    /// </summary>
    public abstract class InterpolationMethod
    {
        /// <summary>
        /// Interpolates the data (data_x, data_y) to the ascending points x.
        /// </summary>
        public abstract double[] Interpolate(double[] x, double[] data_x, double[] data_y, ExternalValueHandlingMethod m);
    }
}
