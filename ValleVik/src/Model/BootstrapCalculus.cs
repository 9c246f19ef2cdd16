/*
 * Declares BootstrapCalculus, a sealed internal class that has no members.
 */
namespace ValleVik.Model
{
    sealed class BootstrapCalculus
    {
    }
}
