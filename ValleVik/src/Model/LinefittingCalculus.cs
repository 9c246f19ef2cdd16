/*
 * Declares LinefittingCalculus as an internal class that has no members.
 */
namespace ValleVik.Model
{
    class LinefittingCalculus
    {
    }
}
