/*
 * Extends TableCell with three private doubles: a standard deviation and low and high
 * confidence-interval bounds.
 */
using ValleVik.Curve;

namespace ValleVik.Curve
{
    public class REStableCell:TableCell
    {
        double StandardDeviation;
        double ConfidenceIntervalLow;
        double ConfidenceIntervalHigh;
    }
}
