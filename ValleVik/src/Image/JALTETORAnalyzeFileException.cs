using System;

namespace ValleVik.Image
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(Ifile))]
    public class JALTETORAnalyzeFileException : Exception
    {
        public JALTETORAnalyzeFileException()
        {
        }

        public JALTETORAnalyzeFileException(String msg) : base(msg)
        {
        }
    }
}
