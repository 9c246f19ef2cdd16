namespace ValleVik.Model
{
    /// <summary>
    /// A real valued function of a vector, for example a target function to minimise or a metric
    /// such as Vector.Norm.
    /// </summary>
    public delegate double RealFunction(Vector x);
}
