using System.Runtime.InteropServices;

namespace ValleVik
{
	/// <summary> JALTETORFile is an abstract filebase for classes handling file I/O. 
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(Ifile))]
	public abstract class JALTETORFile
	{
		#region public

		/// <summary> 
		/// Public constructors are hidden, so that 
		/// only subclasses can have this as their base.
		/// </summary>
		protected JALTETORFile(){}

		/// <summary>
		/// Path of the file used by ReadFile and WriteFile in subclasses.
		/// </summary>
		public string filename;

		/// <summary> 
		/// Abstract data reader for dynamic image formats 
		/// </summary> 
		public abstract void ReadFile();

		/// <summary>
		/// Abstract data writer for dynamic image formats
		/// </summary>
		public abstract void WriteFile();
		#endregion
	}
}
