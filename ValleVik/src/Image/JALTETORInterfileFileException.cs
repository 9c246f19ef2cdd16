using System;

namespace ValleVik.Image
{
	/// <summary>
	/// Exception for Interfile file errors, taking only a message.
	/// </summary>
	public class JALTETORInterfileFileException : JALTETORException
	{
		public JALTETORInterfileFileException(String m)
			: base(m)
		{
		}
	}
}
