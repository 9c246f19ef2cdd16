using System;
using System.Runtime.InteropServices;

namespace ValleVik.Curve

{
    /// <summary>
    /// TableHeader represent a header in a .jaltetor file
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile))]
	[ClassInterface(ClassInterfaceType.AutoDual)]
    [Serializable]
    public class TableHeader
    {
    }
}
