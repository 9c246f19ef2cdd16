namespace ValleVik.Model
{
	/// <summary>
	/// Event interface named by the COM attributes of the Model classes.
	/// </summary>
	public interface Ifile
	{
	}
}
