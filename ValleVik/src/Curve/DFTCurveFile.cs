using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ValleVik.Curve
{
	/// <summary>
	/// DFT time-activity curve file: a text file of four header lines and one line per frame.
	/// <code>
	/// DFT1    putamen  cerebel      &lt;- format, then the curve names
	/// .       dx       .            &lt;- secondary names
	/// kBq/ml  1        .            &lt;- data unit, then the planes
	/// Times   0.5      .            &lt;- time type (Times, Time, Start, End), then the sizes
	/// 0  0.5  1.25     2.5          &lt;- frame times (two for Times), then one value per curve
	/// </code>
	/// Without curve headers the header lines hold only their first word. Values are written with
	/// '.' as the decimal point, "." stands for NaN, and '#' lines are comments.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(Ifile))]
	public class DFTCurveFile : CurveFile
	{
		/// <summary>
		/// Header words of the time types, in the order of FrameTimeCell.FrameTimetype.
		/// </summary>
		private static readonly string[] timewords = { "Times", "Time", "Start", "End", "Unknown" };

		public DFTCurveFile()
		{
			filetype = CurveFileType.DFT;
			Comments = new List<string>();
		}

		/// <summary>
		/// Tells if the file can be read as a DFT file.
		/// </summary>
		/// <param name="filename">with full path</param>
		public static bool CheckFormat(string filename)
		{
			try
			{
				ReadFile(filename);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads a DFT file: a DFTRegionalCurveFile holding a RegionalTACTable when the file has
		/// curve headers, else a DFTCurveFile holding a TACTable.
		/// </summary>
		/// <exception cref="JALTETORCurveFileException">If the file is not in DFT format.</exception>
		public static DFTCurveFile ReadFile(string filename)
		{
			DFTCurveFile file = new DFTCurveFile();
			file.filename = filename;
			file.ReadFile();
			if (!(file.curves is RegionalTACTable)) return file;
			DFTRegionalCurveFile regional = new DFTRegionalCurveFile();
			regional.filename = filename;
			regional.Comments = file.Comments;
			regional.curves = file.curves;
			return regional;
		}

		/// <summary>
		/// Reads the file named by filename into Curves and Comments.
		/// </summary>
		/// <exception cref="JALTETORCurveFileException">If the file is not in DFT format.</exception>
		public override void ReadFile()
		{
			if (filename == null) throw new JALTETORCurveFileException("You have not given a filename.");
			StringReader reader = new StringReader(File.ReadAllText(filename));
			Comments = new List<string>();
			// the four header lines, read as they are: their first words may be "."
			string[][] header = new string[4][];
			for (int i = 0; i < header.Length; i++)
			{
				string line = reader.ReadLine();
				if (line == null) throw new JALTETORCurveFileException("ReadFile: The file " + filename + " is not in DFT format.");
				header[i] = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (header[i].Length == 0 || header[i].Length != header[0].Length || !header[0][0].StartsWith("DFT"))
					throw new JALTETORCurveFileException("ReadFile: The file " + filename + " is not in DFT format.");
			}
			string[] names = header[0], secondary = header[1], planes = header[2], sizes = header[3];
			int typeindex = Array.IndexOf(timewords, sizes[0]);
			if (typeindex < 0)
				throw new JALTETORCurveFileException("ReadFile: Unknown time type " + sizes[0] + " in " + filename);
			FrameTimeCell.FrameTimetype type = (FrameTimeCell.FrameTimetype)typeindex;
			int nrTimes = (type == FrameTimeCell.FrameTimetype.START_END) ? 2 : 1;

			// frames, one line each
			List<FrameTimeCell> times = new List<FrameTimeCell>();
			List<string[]> lines = new List<string[]>();
			int nrCurves = names.Length - 1;
			string[] words;
			while ((words = readWordsFromLine(ref reader)) != null)
			{
				if (names.Length == 1 && lines.Count == 0) nrCurves = words.Length - nrTimes;
				if (words.Length != nrTimes + nrCurves)
					throw new JALTETORCurveFileException("ReadFile: Frame " + times.Count + " of " + filename + " has a wrong number of values.");
				FrameTimeCell time = new FrameTimeCell(type);
				switch (type)
				{
					case FrameTimeCell.FrameTimetype.START_END:
						time.start_time = StrToDouble(words[0]);
						time.end_time = StrToDouble(words[1]);
						break;
					case FrameTimeCell.FrameTimetype.START:
						time.start_time = StrToDouble(words[0]);
						break;
					case FrameTimeCell.FrameTimetype.END:
						time.end_time = StrToDouble(words[0]);
						break;
					default:
						time.mid_time = StrToDouble(words[0]);
						break;
				}
				times.Add(time);
				lines.Add(words);
			}

			TACTable table = (names.Length > 1) ? new RegionalTACTable(times.ToArray()) : new TACTable(times.ToArray());
			table.timetype = type;
			table.unit = UnitConverter.CreateDataUnit(planes[0]);
			for (int k = 0; k < nrCurves; k++)
			{
				TableCell[] cells = new TableCell[lines.Count];
				for (int j = 0; j < lines.Count; j++)
					cells[j] = new TableCell(StrToDouble(lines[j][nrTimes + k]));
				if (table is RegionalTACTable)
					(table as RegionalTACTable).AddColumn(new TAC(new CurveHeader(names[k + 1], secondary[k + 1], planes[k + 1], StrToDouble(sizes[k + 1])), cells));
				else
					table.AddColumn(cells);
			}
			curves = table;
		}

		/// <summary>
		/// Writes Curves and Comments into the file named by filename.
		/// </summary>
		public override void WriteFile()
		{
			if (filename == null) throw new JALTETORCurveFileException("You have not given a filename.");
			RegionalTACTable regional = curves as RegionalTACTable;
			StringBuilder[] header = new StringBuilder[] {
				new StringBuilder("DFT1"), new StringBuilder("."),
				new StringBuilder(UnitConverter.ConvertToString(curves.unit)),
				new StringBuilder(timewords[(int)curves.timetype]) };
			for (int k = 0; regional != null && k < regional.columns; k++)
			{
				CurveHeader h = regional.curveheader[k];
				header[0].Append("\t" + h.curveName);
				header[1].Append("\t" + h.secondaryName);
				header[2].Append("\t" + h.plane);
				header[3].Append("\t" + DoubleToStr(h.size));
			}
			StringBuilder text = new StringBuilder();
			foreach (StringBuilder line in header)
				text.Append(line.ToString() + "\r\n");

			for (int j = 0; j < curves.rows; j++)
			{
				FrameTimeCell time = curves.GetTimeCell(j);
				switch (curves.timetype)
				{
					case FrameTimeCell.FrameTimetype.START_END:
						text.Append(DoubleToStr(time.start_time) + "\t" + DoubleToStr(time.end_time));
						break;
					case FrameTimeCell.FrameTimetype.START:
						text.Append(DoubleToStr(time.start_time));
						break;
					case FrameTimeCell.FrameTimetype.END:
						text.Append(DoubleToStr(time.end_time));
						break;
					default:
						text.Append(DoubleToStr(time.mid_time));
						break;
				}
				for (int k = 0; k < curves.columns; k++)
					text.Append("\t" + DoubleToStr(curves[k, j].Value));
				text.Append("\r\n");
			}
			foreach (string comment in Comments)
				text.Append(comment + "\r\n");
			File.WriteAllText(filename, text.ToString());
		}

		/// <summary>
		/// Same as WriteFile() but filename given as parameter.
		/// </summary>
		public void WriteFile(string filename)
		{
			this.filename = filename;
			WriteFile();
		}

		/// <summary>
		/// Number with '.' as the decimal point, "." for NaN.
		/// </summary>
		private static string DoubleToStr(double number)
		{
			if (Double.IsNaN(number)) return ".";
			return number.ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a number with '.' or ',' as the decimal point, "." as NaN.
		/// </summary>
		private static double StrToDouble(string str)
		{
			if (str.Equals(".")) return Double.NaN;
			return Double.Parse(str.Replace(',', '.'), CultureInfo.InvariantCulture);
		}
	}
}
