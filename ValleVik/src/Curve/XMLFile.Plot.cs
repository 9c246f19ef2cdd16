/*
 * Adds a private Int32 field named Plot to the partial XMLFile class.
 */
using System;


namespace ValleVik.Curve
{
    public partial class XMLFile : CurveFile
    {
        private Int32 Plot;
    }
}
