/*
 * Imports ValleVik.Curve and declares a public SimulationCalculus class without members.
 */
using ValleVik.Curve;

namespace ValleVik.Model
{
    public class SimulationCalculus
    {
    }
}
