namespace ValleVik.Curve
{
	/// <summary>
	/// Raised for RES result file errors.
	/// </summary>
	public class TPCRESFileException : JALTETORException
	{
		public TPCRESFileException(string message) : base(message)
		{
		}
	}
}
