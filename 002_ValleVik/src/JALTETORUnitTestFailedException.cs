/*
 * Exception that keeps the failing method's name and its arguments alongside the message.
 */
namespace ValleVik
{
	public class JALTETORUnitTestFailedException : JALTETORException
	{
		private string methodname;
		private string arguments;

		public JALTETORUnitTestFailedException(string m, string methodname, string arguments) 
			: base(m)
		{
			this.methodname = methodname;
			this.arguments = arguments;
		}
	}
}
