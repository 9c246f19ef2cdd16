namespace ValleVik.Curve
{
    /// <summary>
    /// Declares no members, so all behaviour comes from CurveFile.
    /// </summary>
    public class IfCurveFile : CurveFile
    {
    }
}
