using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace ValleVik.Curve
{
	/// <summary>
	/// Summary description for XMLFile.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(ValleVik.Curve.Ifile))]
	public abstract partial class XMLFile : CurveFile
	{
	}
}
