/*
 * Declares TableHeader, an empty class with no fields or methods.
 */
namespace ValleVik.Curve
{
    public class TableHeader
    {
    }
}
