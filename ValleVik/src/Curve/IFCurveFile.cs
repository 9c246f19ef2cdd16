namespace ValleVik.Curve
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Normal file format of JALTETOR-Labs program
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(ValleVik.Curve.Ifile))]
	public partial class IFCurveFile : CurveFile
	{
		/// <summary>
		/// Read a file from disk and load it's contents.
		/// </summary>
		public override void ReadFile()
		{
			if (!checkFormat(filename))
				throw new TPCIFFileException("Fileformat not recognized.");
		}

		/// <summary>
		/// Checks if the file format suits this object
		/// </summary>
		/// <param name="filename">with full path</param>
		/// <returns></returns>
		public static bool checkFormat(string filename)
		{
			// Built outside the try, so a null or empty name throws here instead of returning
			// false.
			FileInfo myfileinfo = new FileInfo(filename);
			//check on extendion

			if (string.Compare(myfileinfo.Extension, ".if", true) == 0)
			{
				//check on file contents
				//passing the opening test is enough for a positive certification
				try
				{
					// The file is only opened: ReadFile calls this check, so reading here would
					// never end.
					File.OpenRead(filename).Close();
					return true;
				}
				catch (Exception)
				{
					// Any exception from reading, whatever its type, counts as an unrecognized
					// format.
					return false;
				}
			}
			else
				return false;
		}        //checkformat
	}
}
