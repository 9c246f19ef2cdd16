using System;


namespace ValleVik.Curve
{
    public class XMLfile : CurveFile
    {
        private Int32 Plot;
    }
}
