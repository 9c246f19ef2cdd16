/*
 * Exception for parameter table errors that passes "No message" to the base when no message is
 * given.
 */
namespace ValleVik.Curve
{
	public class JALTETORParameterTableException : JALTETORException
	{
		#region Constructors

		public JALTETORParameterTableException() : base("No message")
		{
		}

		public JALTETORParameterTableException(string message) : base(message)
		{
		}

		#endregion
	}
}
