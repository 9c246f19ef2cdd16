using System;
using System.Globalization;
using System.IO;

namespace ValleVik.ROI
{
	/// <summary>
	/// Text helpers of the ROI file readers and writers. Numbers are read and written with '.' as
	/// the decimal point, whatever the machine's culture.
	/// </summary>
	public static class HelpFunctions
	{
		/// <summary>
		/// "1" for true, "0" for false.
		/// </summary>
		public static string Print1_0(bool value)
		{
			return value ? "1" : "0";
		}

		/// <summary>
		/// Returns the rest of the line after the first occurrence of the key, trimmed, and moves
		/// the text to the start of the next line, so that keys are looked up in file order.
		/// </summary>
		/// <param name="key">key with its '=', for example "Name="</param>
		/// <param name="text">text to search; left holding the lines after the key's line</param>
		/// <exception cref="TPCROIFileException">if the key is not in the text</exception>
		public static string GetParameterFromText(string key, ref string text)
		{
			int start = (text == null) ? -1 : text.IndexOf(key);
			if (start < 0)
			{
				throw new TPCROIFileException("Key " + key + " was not found.");
			}
			start += key.Length;
			int end = text.IndexOf('\n', start);
			if (end < 0)
			{
				end = text.Length;
			}
			string value = text.Substring(start, end - start).Trim();
			text = (end < text.Length) ? text.Substring(end + 1) : "";
			return value;
		}

		/// <summary>
		/// Returns the rest of the line after the key, trimmed.
		/// </summary>
		/// <param name="key">key with its '=', for example "Name="</param>
		/// <param name="line">one line of text</param>
		/// <exception cref="TPCROIFileException">if the key is not in the line</exception>
		public static string GetParameterFromText(string key, string line)
		{
			return GetParameterFromText(key, ref line);
		}

		/// <summary>
		/// Reads the next line that is not empty or white space. Returns null at the end of the
		/// text.
		/// </summary>
		public static string ReadNextLine(ref StringReader reader)
		{
			string line;
			do
			{
				line = reader.ReadLine();
			} while (line != null && line.Trim().Length == 0);
			return line;
		}

		/// <summary>
		/// Reads a number with '.' as the decimal point.
		/// </summary>
		public static double StrToDouble(string text)
		{
			return Double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes a number with '.' as the decimal point, so that StrToDouble reads it back equal.
		/// </summary>
		public static string DoubleToStr(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}
	}
}
