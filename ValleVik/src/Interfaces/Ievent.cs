namespace ValleVik.Interfaces.Matlab
{
	/// <summary>
	/// Event interface of the classes exposed to Matlab through COM; it declares no events.
	/// </summary>
	public interface Ievent
	{
	}
}
