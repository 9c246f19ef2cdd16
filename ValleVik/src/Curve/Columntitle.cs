/*
 * Declares the Columntitle class, whose only member is a private integer Type.
 */
using System;
using ValleVik.Curve;

namespace ValleVik.Curve
{
    public class Columntitle
    {
        int Type;
    }
}
