using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ValleVik.Curve
{
	/// <summary>
	/// Header of one curve: the region name, its secondary name, the plane and the region size.
	/// "." marks an unused name part.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(Ifile))]
	public class CurveHeader
	{
		public string curveName;
		public string secondaryName;
		public string plane;
		public double size;

		/// <summary>
		/// Empty header: "." in every name part, size NaN.
		/// </summary>
		public CurveHeader() : this(".", ".", ".", Double.NaN)
		{
		}

		public CurveHeader(string curveName, string secondaryName, string plane, double size)
		{
			this.curveName = curveName;
			this.secondaryName = secondaryName;
			this.plane = plane;
			this.size = size;
		}

		/// <summary>
		/// Headers are equal when all names and the size are equal (NaN sizes equal each other).
		/// </summary>
		public override bool Equals(object obj)
		{
			CurveHeader other = obj as CurveHeader;
			if (other == null) return false;
			return curveName == other.curveName && secondaryName == other.secondaryName &&
				plane == other.plane && size.Equals(other.size);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Returns the names and the size on one line, ending in "\n".
		/// </summary>
		public override string ToString()
		{
			return curveName + " " + secondaryName + " " + plane + " " + size.ToString(CultureInfo.InvariantCulture) + "\n";
		}
	}
}
