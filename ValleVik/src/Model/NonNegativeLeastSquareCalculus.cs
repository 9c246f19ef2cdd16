/*
 * Declares NonNegativeLeastSquareCalculus as an empty internal class with no members.
 */
namespace ValleVik.Model
{
    class NonNegativeLeastSquareCalculus
    {
    }
}
