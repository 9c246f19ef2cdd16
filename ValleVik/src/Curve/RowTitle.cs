/*
 * Declares RowTitle with two private lists: TableCell Frames and string Titles.
 */
using System;
using System.Collections.Generic;

namespace ValleVik.Curve
{
    public class RowTitle
    {
        private List<TableCell> Frames;
        private List<String> Titles;
    }
}
