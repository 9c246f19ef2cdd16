/*
 * Declares a public class Cell that holds no fields or members.
 */
namespace ValleVik.Curve
{
    public class Cell
    {
    }
}
