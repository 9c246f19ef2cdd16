namespace ValleVik.Curve
{
	/// <summary>
	/// Event interface named by the COM attributes of the curve classes.
	/// </summary>
	public interface Ifile
	{
	}
}
