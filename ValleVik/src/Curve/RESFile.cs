/*
 * Reads and writes a fixed-column text format: a header block of labelled lines, then a table with
 * one row per region and one column per parameter. ReadFile loads the whole file and splits it at
 * the last line that begins with "Region". ReadHeader fills the Header struct by label lookups,
 * ReadData builds a ParameterTable with a small state machine, and the parameter units are then
 * taken from the collected '#' comment lines. WriteFile does the reverse through WriteHeader and
 * WriteData, padding every field with FixStr. Absent values are written as ".", a marker shared by
 * Init, getString, StrToDouble, DoubleToStr and WriteHeaderLine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace ValleVik.Curve
{
    /// <summary>
    /// This class is for reading and writing a PTC.RES and REG.RES files
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile))]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class RESFile : JALTETORFile
    {
        //states used when reading the RESFile
        private enum ReadState
        {
            /// <summary>
            /// Name parses a region's main row, Identify looks at the next line to decide whether
            /// it is an SD or CL row of the same region, the three row states fill the cells,
            /// RowFinished stores the region and END stops the loop.
            /// </summary>
            RowFinished,
            Name,
            StandardDeviation,
            CL_lower,
            CL_upper,
            Identify,
            END
        }

        //data header
        public struct RHeader
        {
            /// <summary>
            /// The first two words of the first non-empty, non-'#' line; "." marks any string field
            /// that was not found in the file.
            /// </summary>
            public String ProgramName;
            public String ProgramVersion;
            /// <summary>
            /// All remaining words of the first line joined with single spaces, so runs of spaces
            /// or tabs between them collapse to one.
            /// </summary>
            public String CopyrightInformation;
            /// <summary>
            /// Parsed with Convert.ToDateTime on read and written as yyyy-MM-dd HH:mm:ss; Init sets
            /// it to DateTime's default value.
            /// </summary>
            public DateTime Date;
            public String Study;
            public String DataFile;
            public String PlasmaFile;
            public String BloodFile;
            public String ROIFile;
            public String ReferenceFile;
            public String ReferenceRegion;
            public String TissueDensity;
            public String Beta;
            public String Vb;
            public String DataRange;
            /// <summary>
            /// NaN when absent; written back as an integer, so a fractional value such as 12.7
            /// becomes 12.
            /// </summary>
            public double DataNr;
            public String LumpedConstant;
            public String FitTime;
            public String FitMethod;
            /// <summary>
            /// True only when the header says "Data was weighted" or has "Weighting: Yes"; every
            /// other case reads as false.
            /// </summary>
            public bool Weighted;
            public String Concentration;
        }

        /// <summary>
        /// Lines starting with '#' met while reading, in file order; they are written verbatim
        /// after the table, and the units line is removed from this list once it has been parsed.
        /// </summary>
        public List<String> Comments;
        public RHeader Header;
        /// <summary>
        /// Null until ReadFile runs or Data is set; WriteFile and ToString dereference it.
        /// </summary>
        private ParameterTable table;

        /// <summary>
        /// Returns the parametertable building this file
        /// </summary>
        public ParameterTable Data
        {
            get { return table; }
            set { table = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RESFile()
        {
            Init();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filename">Filename to be read/written by this class</param>
        public RESFile(String filename)
        {
            Init();
            // filename is the base-class field used by the parameterless ReadFile and WriteFile;
            // the overloads that take a name do not store it.
            this.filename = filename;
        }

        /// <summary>
        /// Reads contents of file (as set in constructor or file property) into object. <see cref="JALTETORFile.filename">JALTETORFile.file</see>
        /// </summary>
        /// <exception cref="TPCRESFileException">Thrown if filename is not set or if data is corrupt or cannot be read from file/stream</exception>
        public override void ReadFile()
        {
            if (filename == null)
                throw new TPCRESFileException("You have not given a filename.");
            ReadFile(filename);
        }

        /// <summary>
        /// Same as ReadFile() but filename given as parameter.
        /// </summary>
        public void ReadFile(String filename)
        {
            // The whole file is decoded as ASCII, so any byte above 127 comes through as '?'; the
            // stream is closed before any parsing starts.
            FileStream resfile = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader readres = new StreamReader(resfile, new System.Text.ASCIIEncoding());
            string text = readres.ReadToEnd();
            resfile.Close();

            string headerText = "";
            string dataText = "";

            try
            {
                // The header is everything before the last newline followed by "Region"; the data
                // part keeps that leading newline, which readWordsFromLine skips as an empty line.
                // Without such a line LastIndexOf returns -1 and Substring throws, which the catch
                // turns into a format error.
                headerText = text.Substring(0, text.LastIndexOf("\nRegion"));
                dataText = text.Substring(text.LastIndexOf("\nRegion"));
            }
            catch (Exception)
            {
                throw new TPCRESFileException("ReadFile: The file " + filename + " was not in correct RES format.");
            }
            // Echoes the header part to the console. The check below is case-insensitive, and
            // "weight" matches both weighting styles that ReadHeader understands.
            Console.WriteLine(headerText);
            //check some essential words before continuing
            if (!headerText.ToLower().Contains("date:") || !headerText.ToLower().Contains("weight"))
            {
                throw new TPCRESFileException("ReadFile: The file " + filename + " was not in correct RES format.");
            }

            // Init resets Comments and the header before parsing; filename is kept.
            Init();
            // Header first, then data: both add '#' lines to Comments through readWordsFromLine,
            // so header comments come before table comments.
            ReadHeader(headerText);
            ReadData(dataText);

            string[] units = new string[0];
            // The last "# Units :" comment wins. Its first three words are "#", "Units" and ":",
            // so the units start at index 3; "# Units :  1/min  ml/ml" gives ["1/min", "ml/ml"].
            foreach (string s in Comments)
            {
                if (s.StartsWith("# Units :"))
                {
                    String trimmed = s.Trim();
                    units = trimmed.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }
            List<String> list = new List<String>();
            for (int i = 3; i < units.Length; i++)
            {
                list.Add(units[i]);
            }
            // Without a units line this is an empty array rather than null, so a later WriteFile
            // still emits a units row.
            Data.Parameter_Units = list.ToArray();
            // The units line is written from Parameter_Units, not again as a comment.
            Comments.RemoveAll(s => s.StartsWith("# Units :"));
        }

        /// <summary>
        /// Writes contents of object to file (as set in constructor or file property). <see cref="JALTETORFile.filename">JALTETORFile.file</see>
        /// </summary>
        /// <exception cref="TPCRESFileException">Thrown if filename is not set or if data is corrupt or cannot be written to file/stream</exception>
        public override void WriteFile()
        {
            if (filename == null)
                throw new TPCRESFileException("You have not given a filename.");
            WriteFile(filename);
        }

        /// <summary>
        /// Same as WriteFile but filename given as parameter.
        /// </summary>
        public void WriteFile(String filename)
        {
            // FileMode.Create replaces any existing file, and ASCII encoding writes characters
            // outside that range as '?'.
            FileStream resfile = new FileStream(filename, FileMode.Create, FileAccess.Write);
            StreamWriter writeres = new StreamWriter(resfile, new System.Text.ASCIIEncoding());
            // The FileStream, not the writer, is closed below, so AutoFlush is what gets the
            // buffered text into the file.
            writeres.AutoFlush = true;

            // The header ends with CRLF, so "Region" starts a new line and ReadFile can split at
            // it again.
            writeres.Write(WriteHeader() + WriteData());

            resfile.Close();
        }

        /// <summary>
        /// Returns contents of object as string.
        /// </summary>
        public override string ToString()
        {
            return table.ToString();
        }

        private void Init()
        {
            //init the fields
            Comments = new List<string>();
            // Every string field starts as ".", the marker for a value that is not present;
            // getString returns it and WriteHeaderLine skips it.
            Header.Beta = ".";
            Header.BloodFile = ".";
            Header.CopyrightInformation = ".";
            Header.DataFile = ".";
            Header.DataRange = ".";
            Header.Date = new DateTime();
            Header.FitTime = ".";
            Header.LumpedConstant = ".";
            Header.PlasmaFile = ".";
            Header.ProgramName = ".";
            Header.ProgramVersion = ".";
            Header.ReferenceFile = ".";
            Header.ReferenceRegion = ".";
            Header.ROIFile = ".";
            Header.Study = ".";
            Header.TissueDensity = ".";
            Header.Vb = ".";
            Header.DataNr = Double.NaN;
            Header.FitMethod = ".";
            Header.Weighted = false;
            Header.Concentration = ".";
        }

        private void ReadHeader(String text)
        {
            //the first two words and get the rest
            StringReader reader = new StringReader(text);
            // The first line must hold at least two words: program name and version.
            String[] words = readWordsFromLine(ref reader);
            Header.ProgramName = words[0];
            Header.ProgramVersion = words[1];
            if (words.Length >= 3)
            {
                Header.CopyrightInformation = words[2];
                for (int i = 3; i < words.Length; i++)
                {
                    Header.CopyrightInformation += " " + words[i];
                }
            }

            //read the header text from file
            String Strdate = getString("Date:", ref text);
            try
            {
                // Convert.ToDateTime uses the current culture; any parse failure becomes a
                // TPCRESFileException.
                Header.Date = System.Convert.ToDateTime(Strdate);
            }
            catch (Exception)
            {
                throw new TPCRESFileException("ReadFile(): Cannot convert datetime. Datetime was in invalid format.");
            }
            // Each label is searched anywhere in the header text, so header lines may come in any
            // order; a missing label leaves ".".
            Header.DataFile = getString("Data file:", ref text);
            Header.BloodFile = getString("Blood file:", ref text);
            Header.PlasmaFile = getString("Plasma file:", ref text);
            Header.ReferenceFile = getString("Reference file:", ref text);
            Header.ROIFile = getString("ROI file:", ref text);
            Header.ReferenceRegion = getString("Reference region:", ref text);
            Header.DataRange = getString("Data range:", ref text);
            Header.Study = getString("Study:", ref text);
            Header.TissueDensity = getString("Tissue density:", ref text);
            Header.Vb = getString("Vb:", ref text);
            Header.Beta = getString("Beta:", ref text);
            Header.FitTime = getString("Fit time:", ref text);
            Header.LumpedConstant = getString("Lumped constant:", ref text);
            Header.FitMethod = getString("Fit method:", ref text);
            Header.Concentration = getString("Concentration:", ref text);

            //translate
            String tmp = getString("Data nr:", ref text);
            if (tmp.Equals("."))
                Header.DataNr = Double.NaN;
            else
                Header.DataNr = StrToDouble(tmp);

            // One header style states weighting in a sentence; the other uses a "Weighting:"
            // label, which is checked only when neither sentence appears.
            if (text.Contains("Data was not weighted"))
            {
                Header.Weighted = false;
            }
            else if (text.Contains("Data was weighted"))
            {
                Header.Weighted = true;
            }
            else
            {
                //new file-type
                String we = getString("Weighting:", ref text);
                // Only the exact value "Yes" counts as weighted; "yes" or "Y" read as false.
                if (we.Equals("."))
                {
                    Header.Weighted = false;
                }
                else if (we.Equals("Yes"))
                {
                    Header.Weighted = true;
                }
                else
                {
                    Header.Weighted = false;
                }
            }
        }

        private void ReadData(String text)
        {
            // The data text starts with the "Region" row, whose words after the first are
            // parameter names; each later row is a region, optionally followed by SD and CL rows
            // that belong to it.
            StringReader reader = new StringReader(text);

            //read the first row of parameter-names
            String[] words = readWordsFromLine(ref reader);
            table = new ParameterTable();
            // words[0] is "Region" itself; each further word becomes a parameter column with no
            // cells yet.
            for (int i = 1; i < words.Length; i++)
            {
                table.Parameters.Add(words[i], new TableCell[] { });
            }

            //read the data for each region
            words = readWordsFromLine(ref reader);
            // A row needs the three name words plus at least one value; otherwise the table keeps
            // only its parameter names.
            if (words == null || words.Length <= 3)
            {
                //no region-data was found.
                return;
            }

            RegionCell curH = new RegionCell();
            // The value count of the first region row sets the cell count for every region,
            // because curP is re-created with this same length after each region.
            RESCell[] curP = new RESCell[words.Length - 3];
            ReadState state = ReadState.RowFinished;
            // Parsing starts at Name because the first region row has already been read above.
            state = ReadState.Name;
            bool calculatedSD = false;
            bool calculatedCLU = false;
            bool calculatedCLL = false;

            //the file-reader FSM
            do
            {
                switch (state)
                {
                    case ReadState.Name:
                        // Name, secondary name and plane are the first three words, so each must
                        // be a single word for the values to line up.
                        curH.Region.Name = words[0];
                        curH.Region.SecondaryName = words[1];
                        curH.Region.Plane = words[2];
                        for (int i = 3; i < words.Length; i++)
                        {
                            // Each value becomes a new RESCell; "." gives NaN.
                            curP[i - 3] = new RESCell(StrToDouble(words[i]));
                        }
                        state = ReadState.Identify;
                        // One line of lookahead: the next row is read here and Identify decides
                        // which region it belongs to.
                        words = readWordsFromLine(ref reader);
                        break;
                    case ReadState.Identify:
                        // SD, CL upper and CL lower are each accepted at most once per region. A
                        // line that matches none of them, or repeats one, ends the region and
                        // stays in words as the next region's main row. A CL row needs at least
                        // three words, since words[2] names the bound.
                        if (words == null)
                            state = ReadState.RowFinished;
                        else if (calculatedSD && calculatedCLU && calculatedCLL)
                            state = ReadState.RowFinished;
                        else if (words[0].Equals("SD") && !calculatedSD)
                            state = ReadState.StandardDeviation;
                        else if (words[0].Equals("CL") && words[2].ToLowerInvariant().Equals("upper") && !calculatedCLU)
                            state = ReadState.CL_upper;
                        else if (words[0].Equals("CL") && words[2].ToLowerInvariant().Equals("lower") && !calculatedCLL)
                            state = ReadState.CL_lower;
                        else
                            state = ReadState.RowFinished;
                        break;
                    case ReadState.StandardDeviation:
                        calculatedSD = true;
                        curH.SD = true;
                        for (int i = 3; i < words.Length; i++)
                        {
                            // Values start at index 3 because the SD row carries two "."
                            // placeholders, as WriteData writes it: "SD . . 0.1 0.2".
                            curP[i - 3].SD = StrToDouble(words[i]);
                        }
                        state = ReadState.Identify;
                        words = readWordsFromLine(ref reader);
                        break;
                    case ReadState.CL_lower:
                        calculatedCLL = true;
                        // words[1] is the level with its last character removed, so "95%" gives
                        // 95.
                        curH.CL_lower = StrToDouble(words[1].Substring(0, words[1].Length - 1));
                        for (int i = 3; i < words.Length; i++)
                        {
                            curP[i - 3].CL_lower = StrToDouble(words[i]);
                        }
                        state = ReadState.Identify;
                        words = readWordsFromLine(ref reader);
                        break;
                    case ReadState.CL_upper:
                        calculatedCLU = true;
                        curH.CL_upper = StrToDouble(words[1].Substring(0, words[1].Length - 1));
                        for (int i = 3; i < words.Length; i++)
                        {
                            curP[i - 3].CL_upper = StrToDouble(words[i]);
                        }
                        state = ReadState.Identify;
                        words = readWordsFromLine(ref reader);
                        break;
                    case ReadState.RowFinished:
                        //add the object to our ParameterTable and reset counters.
                        calculatedSD = false;
                        calculatedCLL = false;
                        calculatedCLU = false;
                        // The finished region and its cells are stored, and new objects are
                        // created so the stored ones are not changed by the next region.
                        table.Regions.Add(curH, curP);
                        curH = new RegionCell();
                        curP = new RESCell[curP.Length];
                        // words still holds the lookahead line, so Name parses it without reading
                        // another line.
                        if (words == null)
                            state = ReadState.END;
                        else
                            state = ReadState.Name;
                        break;
                }
            } while (state != ReadState.END);
        }

        /// <summary>
        /// Converts a string with period as decimal sign to a double. Also treats lonely periods,
        /// which are used instead of N/A in some programs, as NaN.
        /// </summary>
        /// <param name="str">The string to be converted.</param>
        /// <returns>Double (or Double.NAN).</returns>
        protected double StrToDouble(String str)
        {
            if (str.Equals("."))
            {
                return Double.NaN;
            }
            else
            {
                // en-GB uses a period as the decimal separator whatever the machine's culture, so
                // "0.25" gives 0.25.
                return System.Convert.ToDouble(str, new System.Globalization.CultureInfo("en-GB"));
            }

        }

        private String WriteHeader()
        {
            StringBuilder text = new StringBuilder();
            //write the header text
            text.Append(FixStr(Header.ProgramName + " " + Header.ProgramVersion, 18) + Header.CopyrightInformation + "\r\n");
            // Invariant culture keeps the date text independent of machine settings.
            text.Append(FixStr("Date:", 18) + Header.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\r\n");
            // Fields holding "." are omitted, so values absent on reading stay absent after a
            // write.
            WriteHeaderLine(ref text, "Data file:", Header.DataFile);
            WriteHeaderLine(ref text, "Blood file:", Header.BloodFile);
            WriteHeaderLine(ref text, "Plasma file:", Header.PlasmaFile);
            WriteHeaderLine(ref text, "Reference file:", Header.ReferenceFile);
            WriteHeaderLine(ref text, "ROI file:", Header.ROIFile);
            WriteHeaderLine(ref text, "Study:", Header.Study);
            WriteHeaderLine(ref text, "Vb:", Header.Vb);
            WriteHeaderLine(ref text, "Reference region:", Header.ReferenceRegion);
            WriteHeaderLine(ref text, "Fit time:", Header.FitTime);
            WriteHeaderLine(ref text, "Data range:", Header.DataRange);
            WriteHeaderLine(ref text, "Beta:", Header.Beta);
            if (!Double.IsNaN(Header.DataNr)) { text.Append(FixStr("Data nr:", 18) + ((int)Header.DataNr).ToString() + "\r\n"); }
            WriteHeaderLine(ref text, "Fit method:", Header.FitMethod);
            WriteHeaderLine(ref text, "Tissue density:", Header.TissueDensity);
            WriteHeaderLine(ref text, "Lumped constant:", Header.LumpedConstant);
            WriteHeaderLine(ref text, "Concentration:", Header.Concentration);
            // Both sentences contain "weight", which ReadFile requires; the unweighted one adds a
            // blank line before the table.
            if (Header.Weighted) { text.Append("Data was weighted.\r\n"); }
            else { text.Append("Data was not weighted.\r\n\r\n"); }
            return text.ToString();
        }

        private String WriteData()
        {
            StringBuilder text = new StringBuilder();

            //write the first row of parameter (table-headers) names
            text.Append(FixStr("Region", 22));
            // Name cells are 17 wide, the same as value cells, while the "Region" label takes 22.
            for (int i = 0; i < table.Parameters.Count; i++)
            {
                text.Append(FixStr(table.Parameters.GetName(i), 17));
            }
            text.Append("\r\n");

            //write the table-units
            if (table.Parameter_Units != null)
            {
                // ReadFile sees this row as a '#' comment and reads the units back from it.
                text.Append(FixStr("# Units :", 22));
                foreach (string s in table.Parameter_Units)
                {
                    text.Append(FixStr(s, 17));
                }
                text.Append("\r\n");
            }

            //write the data for each region
            for (int i = 0; i < table.Regions.Count; i++)
            {
                RegionCell curRegion = table.Regions.GetHeader(i);
                TableCell[] curStats = table.Regions.GetParameters(i);
                // Name, secondary name and plane are joined by spaces and padded or cut to 24
                // characters.
                text.Append(FixStr(curRegion.Region.Name + " " + curRegion.Region.SecondaryName + " " + curRegion.Region.Plane, 24));
                for (int j = 0; j < table.Parameters.Count; j++)
                {
                    // Cells are cast to RESCell, and there must be one per parameter in every
                    // region.
                    text.Append(FixStr(DoubleToStr(((RESCell)curStats[j]).Value), 17));
                }
                text.Append("\r\n");

                if (curRegion.SD == true)
                {
                    // The two "." placeholders give the SD row the layout of a region row, so on
                    // reading its values start at the fourth word.
                    text.Append(FixStr("  SD    .     .", 24));
                    for (int j = 0; j < table.Parameters.Count; j++)
                    {
                        text.Append(FixStr(DoubleToStr(((RESCell)curStats[j]).SD), 17));
                    }
                    text.Append("\r\n");
                }

                // A CL row is written only for a known level; NaN skips it.
                if (!Double.IsNaN(curRegion.CL_lower))
                {
                    // The level is followed by "%", which the reader strips again with Substring.
                    text.Append(FixStr("  CL    " + curRegion.CL_lower.ToString(CultureInfo.InvariantCulture) + "%   lower", 24));
                    for (int j = 0; j < table.Parameters.Count; j++)
                    {
                        text.Append(FixStr(DoubleToStr(((RESCell)curStats[j]).CL_lower), 17));
                    }
                    text.Append("\r\n");
                }

                if (!Double.IsNaN(curRegion.CL_upper))
                {
                    text.Append(FixStr("  CL    " + curRegion.CL_upper.ToString(CultureInfo.InvariantCulture) + "%   upper", 24));
                    for (int j = 0; j < table.Parameters.Count; j++)
                    {
                        text.Append(FixStr(DoubleToStr(((RESCell)curStats[j]).CL_upper), 17));
                    }
                    text.Append("\r\n");
                }
            }

            //write the extra comments
            foreach (string s in Comments)
            {
                // Comments go after the table; on the next read ReadData collects them again.
                text.Append(s + "\r\n");
            }

            return text.ToString();
        }

        private String DoubleToStr(double number)
        {
            // NaN becomes "."; otherwise the number gets eight decimals, e.g. 0.123456789 gives
            // "0.12345679".
            if (double.IsNaN(number)) { return "."; }
            String str = number.ToString("F8", new System.Globalization.CultureInfo("en-GB"));
            // The cap of 16 characters leaves at least one space in a 17-wide column, so values
            // stay separable; 12345678.5 gives "12345678.50000000", which is cut to
            // "12345678.5000000".
            if (str.Length > 16) { str = str.Remove(16); }
            return str;
        }

        private void WriteHeaderLine(ref StringBuilder str, String info, String value)
        {
            // The label is padded to 18 characters, e.g. "Vb:" plus 15 spaces, then the value
            // follows.
            if (!value.Equals(".")) { str.Append(FixStr(info, 18) + System.Convert.ToString(value) + "\r\n"); }
        }

        private String getString(String str, ref String text)
        {
            //attempt to read the value of the header parameter in the file
            if (text.Contains(str))
            {
                // The value runs from the end of the first occurrence of the label to the next
                // '\n'; surrounding spaces, tabs and CR are trimmed off.
                int start = text.IndexOf(str) + str.Length;
                int end = text.IndexOf("\n", start);
                String retStr = text.Substring(start, end - start);
                retStr = retStr.Trim(new char[] { ' ', '\t', '\r', '\n' });
                return retStr;
            }
            else
                return ".";
        }

        /// <summary>
        /// Reads next "row" from a StringReader, ignores empty lines and comments that being with '#'.
        /// When returning the row it splits the string at either tabs or spaces.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>Returns a array of strings with cells divided by tabs or spaces</returns>
        protected String[] readWordsFromLine(ref StringReader reader)
        {
            string row = "";
            bool valid = true;
            char[] divider = { ' ', '\t' };

            do
            {
                row = reader.ReadLine();
                if (row == null) { return null; }
                row = row.Trim();
                // Rows of zero or one character are skipped, so a line holding only "." counts as
                // empty.
                if (row.Length <= 1) { valid = false; }
                else if (row[0] == '#') { Comments.Add(row); valid = false; }
                else { valid = true; }
            } while (!valid);

            // Runs of spaces or tabs count as a single separator.
            return row.Split(divider, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Fixes a string to be of specified length by adding spaces until the desired length
        /// has been reached. 
        /// </summary>
        /// <param name="input">String to be fixed</param>
        /// <param name="length">Desired length of string</param>
        /// <returns>Returns a fixed string</returns>
        protected String FixStr(String input, int length)
        {
            // Null gives length spaces, and longer input is cut to length; FixStr("Date:", 18) is
            // "Date:" plus 13 spaces.
            if (input == null) { return new String(' ', length); }
            int spaces = length - input.Length;
            if (spaces < 0) { return input.Substring(0, length); }
            else if (spaces == 0) { return input; }
            else return input.PadRight(input.Length + spaces, ' ');
        }
    }
}
