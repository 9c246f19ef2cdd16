namespace ValleVik.Curve
{
	/// <summary>
	/// Raised for table cell errors, such as comparing cells of different kinds.
	/// </summary>
	public class JALTETORTableCellException : JALTETORException
	{
		public JALTETORTableCellException(string message) : base(message)
		{
		}
	}
}
