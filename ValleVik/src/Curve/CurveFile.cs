using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace ValleVik.Curve
{
	/// <summary> 
	/// Abstract base class for handling Time Activity Curve-file I/O in different formats.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(Ifile))]
	public abstract class CurveFile: JALTETORFile
	{
		public CurveFileType filetype;
		protected TACTable curves;
		/// <summary>
		/// Must be set before readWordsFromLine runs, since comment lines are added to it.
		/// </summary>
		public List<string> Comments;

		//-----------------------------------------------

		/// <summary> Attempts to find out the file format.</summary>
		/// <param name="filename"> Path and name of file to be tested.</param>
		/// <returns> Format type.</returns>
		/// <exception cref="JALTETORException">If the file format is not recognized.</exception>
		public static CurveFileType resolveFileFormat(string filename)
		{
			// DFT is tried first, so a file that passes both checks is reported as DFT.
			if(DFTCurveFile.CheckFormat(filename)) return CurveFileType.DFT;
			else if(IFCurveFile.checkFormat(filename)) return CurveFileType.IF;
			else throw new JALTETORException("Failed to recognize file format.");

		}

		public virtual TACTable Curves
		{
			get{ return curves; }
			set{ curves = value; }
		}

		//----------------------------------------------
		/// <summary>
		/// Reads one file line, ignoring empty lines and comment lines,
		/// which are stored in Comments, and splits the line.
		/// 
		/// kind of static method for all file formats, but static can't be abstract
		/// and virtual is useless because it cannot be overwritten because they are static
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>null if end of file</returns>
		protected string[] readWordsFromLine(ref StringReader reader)
		{
			string line="";
			bool readAgain = true;
			char[] separators = new char[]{' ','\t'};
			do{
				line = reader.ReadLine();
				if(line==null) return null;
				line = line.Trim();
				// Lines of one character or less after trimming are skipped.
				if(line.Length<=1) readAgain = false;//to avoid severe situation in calling code
				else if(line[0]=='#') 
				{
					// Lines starting with '#' are kept in Comments and skipped as data.
					Comments.Add(line);
					readAgain = false;
				}
				else readAgain = true;
			}while(!readAgain);//comments are not taken into account, try to read another line
			// Runs of spaces and tabs count as one separator, so no empty fields are returned.
			return line.Split(separators,StringSplitOptions.RemoveEmptyEntries);
		}

	}
}
