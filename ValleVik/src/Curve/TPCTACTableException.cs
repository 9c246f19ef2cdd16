namespace ValleVik.Curve
{
	/// <summary>
	/// Raised for TAC table errors, such as an index out of bounds or a null argument.
	/// </summary>
	public class TPCTACTableException : JALTETORException
	{
		public TPCTACTableException(string message) : base(message)
		{
		}
	}
}
