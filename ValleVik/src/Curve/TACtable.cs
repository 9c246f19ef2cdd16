/*
 * Declares TACtable, a Table subclass holding a curve name, ROI size and type, a plane, a public
 * FrameOlio and a nested list of table cells.
 */
using System;
using System.Collections.Generic;

namespace ValleVik.Curve
{
    public class TACtable : Table
    {
        String CurveName;

        int ROIsize;
        int ROItype;
        String Plane;
        public int FrameOlio;

        List<List<TableCell>> DataTable;
    }
}
