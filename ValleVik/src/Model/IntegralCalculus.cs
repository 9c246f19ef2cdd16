/*
 * Declares IntegralCalculus, an internal class whose only member is an empty public constructor.
 */
namespace ValleVik.Model
{
    class IntegralCalculus
    {
        public IntegralCalculus()
        {
        }
    }
}
