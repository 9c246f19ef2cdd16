/*
 * Declares File, an empty abstract base class that FITfile derives from.
 */
namespace ValleVik
{
    public abstract class File
    {
    }
}
