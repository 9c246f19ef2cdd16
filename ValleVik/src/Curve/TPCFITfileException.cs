namespace ValleVik.Curve
{
	/// <summary>
	/// Raised for FIT file errors.
	/// </summary>
	public class TPCFITfileException : JALTETORException
	{
		public TPCFITfileException(string message) : base(message)
		{
		}
	}
}
