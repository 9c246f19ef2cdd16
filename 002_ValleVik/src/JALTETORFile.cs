namespace ValleVik
{
	/// <summary>
	/// Base class for all file formats.
	/// </summary>
	public abstract class JALTETORFile
	{
		/// <summary>
		/// Name of the file.
		/// </summary>
		public string filename;
		
		/// <summary>
		/// Reads the file.
		/// </summary>
		public abstract void ReadFile();
		
		/// <summary>
		/// Writes the file.
		/// </summary>
		public abstract void WriteFile();
	}
}
