namespace ValleVik
{
	/// <summary>
	/// Event interface named by the COM attributes of the file classes.
	/// </summary>
	public interface Ifile
	{
	}
}
