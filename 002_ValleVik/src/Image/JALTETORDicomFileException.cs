/*
 * Exception subclass of JALTETORException whose single constructor passes its message string to
 * the base.
 */
using System;

namespace ValleVik.Image
{
    public class JALTETORDicomFileException : JALTETORException
    {
        public JALTETORDicomFileException(String m)
            : base(m)
        {
        }
    }
}
