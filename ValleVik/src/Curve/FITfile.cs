/*
 * Declares FITfile, a File subclass whose one private field holds another FITfile.
 */
namespace ValleVik.Curve
{
    public class FITfile:File
    {
        FITfile Datatable;
    }
}
