using System;

namespace ValleVik
{
	/// <summary>
	/// Base of the library's own exceptions.
	/// </summary>
	public class JALTETORException : Exception
	{
		public JALTETORException(string message) : base(message)
		{
		}
	}
}
