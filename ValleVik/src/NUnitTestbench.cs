using System.Diagnostics;

namespace ValleVik
{
	/// <summary>
	/// Base of the test fixtures.
	/// </summary>
	public abstract class NUnitTestbench
	{
		/// <summary>
		/// Runs a program and returns what it printed to the standard output.
		/// </summary>
		/// <param name="exe">path of the program</param>
		/// <param name="args">its command line</param>
		protected string getStdOut(string exe, string args)
		{
			ProcessStartInfo info = new ProcessStartInfo(exe, args);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			using (Process process = Process.Start(info))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}
	}
}
