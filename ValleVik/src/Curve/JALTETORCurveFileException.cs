namespace ValleVik.Curve
{
	/// <summary>
	/// Raised for curve file errors.
	/// </summary>
	public class JALTETORCurveFileException : JALTETORException
	{
		public JALTETORCurveFileException(string message) : base(message)
		{
		}
	}
}
