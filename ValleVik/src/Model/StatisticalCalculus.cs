/*
 * Declares StatisticalCalculus as an empty public sealed class that cannot be subclassed.
 */
namespace ValleVik.Model
{
    public sealed class StatisticalCalculus
    {
    }
}
