using System;

namespace ValleVik.Image
{
	/// <summary>
	/// Exception for MicroPET file errors, taking only a message.
	/// </summary>
	public class JALTETORMicroPETFileException : JALTETORException
	{
		public JALTETORMicroPETFileException(String m)
			: base(m)
		{
		}
	}
}
