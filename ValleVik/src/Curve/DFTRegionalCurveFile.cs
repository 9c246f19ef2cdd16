using System.Runtime.InteropServices;

namespace ValleVik.Curve
{
	/// <summary>
	/// DFT file whose curves have headers; DFTCurveFile.ReadFile returns one for such files.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(Ifile))]
	public class DFTRegionalCurveFile : DFTCurveFile
	{
		/// <summary>
		/// The curves with their headers.
		/// </summary>
		public new RegionalTACTable Curves
		{
			get { return curves as RegionalTACTable; }
			set { curves = value; }
		}
	}
}
