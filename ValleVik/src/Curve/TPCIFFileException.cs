namespace ValleVik.Curve
{
	/// <summary>
	/// Raised for IF curve file errors.
	/// </summary>
	public class TPCIFFileException : JALTETORException
	{
		public TPCIFFileException(string message) : base(message)
		{
		}
	}
}
