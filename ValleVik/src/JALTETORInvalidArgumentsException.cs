using System;

namespace ValleVik
{
	/// <summary>
	/// Exception for arguments outside their allowed range.
	/// </summary>
	public class JALTETORInvalidArgumentsException : JALTETORException
	{
		public JALTETORInvalidArgumentsException(string message) : base(message)
		{
		}
	}
}
