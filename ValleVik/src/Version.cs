using System.Reflection;

namespace ValleVik
{
	/// <summary>
	/// Version of the library assembly.
	/// </summary>
	public static class Version
	{
		/// <summary>
		/// Returns the version of the library assembly, for example "1.0.0.0".
		/// </summary>
		public static string GetVersionInformation()
		{
			return typeof(Version).Assembly.GetName().Version.ToString();
		}
	}
}
