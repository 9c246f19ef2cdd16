/*
 * Declares CorrelationCalculus as a public class that has no members.
 */
namespace ValleVik.Model
{
    public class CorrelationCalculus
    {
    }
}
