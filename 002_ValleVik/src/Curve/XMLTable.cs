/*
 * Holds two CurveFile subclasses: XMLFile, which adds nothing beyond an empty constructor, and
 * IFCurveFile, whose ReadFile reads no data and only throws TPCIFFileException when checkFormat
 * rejects the stored filename.
 */
using System;
using System.IO;

namespace ValleVik.Curve
{
	/// <summary>
	/// Base class for xml dialects e.g. TPCml, tdf, curve.
	/// </summary>
	public class XMLFile : CurveFile
	{
        public XMLFile()
        {}
    }

    public class IFCurveFile : CurveFile
    {
        public override void ReadFile()
        {
            if (checkFormat(this.filename) == false)
                throw new TPCIFFileException("Fileformat not recognized.");
        }

        /// <summary>
        /// Returns true only for an ".if" extension in any letter case on a file that opens for
        /// reading. The stream closes at once, and any exception while opening it gives false.
        /// </summary>
        public static bool checkFormat(string filename)
        {
            System.IO.FileInfo file_info = new System.IO.FileInfo(filename);
            if (String.Compare(file_info.Extension, ".if", true) == 0)
            {
                try
                {
                    using (FileStream stream = File.OpenRead(filename))
                    {
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
