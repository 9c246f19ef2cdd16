/*
 * Reads a fitting-results text file into a header struct, a ParameterTable and a list of '#'
 * comment lines, and writes them back in a fixed-width column layout. ReadFile loads the whole
 * file as ASCII and splits it at the last line starting with "Region". ReadHeader then finds each
 * labelled header value by searching for its label text, and ReadData walks the rows with a small
 * state machine that attaches optional SD and CL rows to each region. WriteFile builds the header
 * text and the data text and writes them together. Absent text fields are held as "." and absent
 * numbers as NaN, and the writer leaves out or writes "." for them. Init must run before parsing,
 * since both readers append to the shared Comments list.
 */
namespace ValleVik.Curve
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads and writes RES result files containing fitted model parameters of regions.
    /// </summary>
    public class RESFile : JALTETORFile
    {
        /// <summary>Holds the header of RES file</summary>
        public struct RHeader{
                /// <summary>
                /// Taken from the first word of the first header line.
                /// </summary>
                public string ProgramName;
                public string ProgramVersion;
                public string CopyrightInformation;
                /// <summary>
                /// Parsed from the "Date:" line with the current culture.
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
                /// NaN when the "Data nr:" label is absent, and WriteHeader then skips that line.
                /// </summary>
                public double DataNr;
                public String LumpedConstant;
                public String FitTime;
                public String FitMethod;
                /// <summary>
                /// Set from the "Data was (not) weighted" sentence or a "Weighting:" label.
                /// </summary>
                public bool Weighted;
            }

        /// <summary>Holds the parameters for the comments in a RES-file.</summary>
        public List<string> Comments;

        /// <summary>Holds all the parameters found in a RES-file.</summary>
        public RHeader Header;

        /// <summary>
        /// Set by ReadData or through Data, and read by WriteData and ToString.
        /// </summary>
        private ParameterTable table;
        /// <summary>Contains all model regions and their respective parameters and values.</summary>
        public ParameterTable Data
        {
            get { return table; }
            set { table = value; }
        }

        /// <summary>
        /// Initializes the new object.
        /// </summary>
        public RESFile()
        {
            // Sets every header text field to ".", DataNr to NaN and Comments to an empty list, so
            // a fresh object's header skips every optional labelled line.
            Init();
        }

        /// <summary>
        /// Initializes the new object. Sets the parent filename to the given filename.
        /// </summary>
        public RESFile(string filename)
        {
            // Init clears the filename, so the filename has to be assigned after Init.
            Init();
            base.filename = filename;
        }

        /// <summary>
        /// Reads the Curve Fitting File with the filename given in the constructor.
        /// </summary>
        public override void ReadFile()
        {
            if (filename == null)
                throw new TPCRESFileException("You have not given a filename.");
            ReadFile(filename);
        }

        /// <summary>
        /// Reads the Curve Fitting File with the given filename.
        /// </summary>
        public void ReadFile(string filename)
        {
            // The whole file is decoded as ASCII in one read, and any byte above 127 becomes '?'.
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, new ASCIIEncoding());
            string text = sr.ReadToEnd();
            fs.Close();
            string headerText = "";
            string dataText = "";
            try
            {
                // The split at the last "\nRegion" puts the column-title line and every row into
                // dataText, which starts with that newline; ReadData skips it as a short line. If
                // no such line exists, LastIndexOf gives -1 and Substring(0, -1) throws, and the
                // catch reports that as a format error.
                headerText = text.Substring(0, text.LastIndexOf("\nRegion"));
                dataText = text.Substring(text.LastIndexOf("\nRegion"));
            }
            catch (Exception)
            {
                throw new TPCRESFileException("ReadFile: The file " + filename + " was not in correct RES format.");
            }
            Console.WriteLine(headerText);
            // "weight" matches both the "Data was weighted." and "Data was not weighted."
            // sentences and a "Weighting:" label, compared in lower case.
            if (headerText.ToLower().Contains("date:") &&
                headerText.ToLower().Contains("weight"))
            {
                // Init runs again before parsing so a reused object keeps no header fields or
                // comments from an earlier read; the stored filename is kept across it.
                string storedFilename = base.filename;
                Init();
                base.filename = storedFilename;
                // The header is parsed first, so any comment lines it meets come before the data
                // comments in Comments.
                ReadHeader(headerText);
                ReadData(dataText);
            }
            else
            { throw new TPCRESFileException("ReadFile: The file " + filename + " was not in correct RES format."); }
        }

        /// <summary>
        /// Writes the Curve Fitting File with the filename given in the constructor.
        /// </summary>
        public override void WriteFile()
        {
            if (filename == null)
                throw new TPCRESFileException("You have not given a filename.");
            WriteFile(filename);
        }

        /// <summary>
        /// Writes the Curve Fitting File with the given filename.
        /// </summary>
        public void WriteFile(string filename)
        {
            // FileMode.Create truncates an existing file. AutoFlush passes every write on to the
            // stream; only the FileStream is closed, so without it buffered text would not reach
            // the file.
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, new ASCIIEncoding()) { AutoFlush = true };
            // The header always ends with "\r\n", so the "Region" title that WriteData starts with
            // follows a newline and is the line that ReadFile splits at.
            sw.Write(WriteHeader() + WriteData());
            fs.Close();
        }

        /// <summary>
        /// Converts the RESfile to string
        /// </summary>
        public override string ToString()
        {
            string str = "RESfile contains:\n";
            str += this.table.Regions.Count.ToString() + " regions and ";
            str += this.table.Parameters.Count.ToString() + " parameters.\n";
            return this.table.ToString();
        }

        /// <summary>
        /// Name parses a region's value row, Identify sorts the next line, the SD and CL states
        /// parse the extra rows, RowFinished stores the region, and END stops the ReadData loop.
        /// </summary>
        private enum ReadState { RowFinished, Name, StandardDeviation, CL_lower, CL_upper, Identify, END };

        /// <summary>
        /// Initializes the RES object.
        /// </summary>
        private void Init()
        {
            Comments = new List<string>();
            filename = null;
            Header.Beta = ".";
            Header.BloodFile = ".";
            Header.CopyrightInformation = ".";
            Header.DataFile = ".";
            Header.DataRange = ".";
            // new DateTime() is DateTime.MinValue; ReadHeader either replaces it or throws.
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
        }

        /// <summary>
        /// Reads data from RES string to the res Object.
        /// </summary>
        private void ReadHeader(string text)
        {
            StringReader reader = new StringReader(text);
            string[] values = readWordsFromLine(ref reader);

            Header.ProgramName = values[0];
            Header.ProgramVersion = values[1];
            if (values.Length >= 3)
            {
                Header.CopyrightInformation = values[2];
                for (int i = 3; i < values.Length; i++)
                {
                    Header.CopyrightInformation += " " + values[i];
                }
            }
            // Each value is found by its label anywhere in the header text, not by line position,
            // so header lines may come in any order and an absent label yields ".".
            string DateTxt = getString("Date:", ref text);
            try
            {
                Header.Date = Convert.ToDateTime(DateTxt);
            }
            catch (Exception)
            {
                throw new TPCRESFileException("ReadFile(): Cannot convert datetime. Datetime was in invalid format.");
            }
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
            // The count is kept as a double so that NaN can stand for an absent label; StrToDouble
            // throws FormatException on other non-numeric text.
            String dataNr = getString("Data nr:", ref text);
            if (dataNr.Equals("."))
                Header.DataNr = Double.NaN;
            else
                Header.DataNr = StrToDouble(dataNr);

            // The sentence forms written by WriteHeader are checked first. Only when neither
            // appears is a "Weighting:" label read, and there just "Yes" counts as weighted while
            // anything else, including absence, counts as not weighted.
            if (text.Contains("Data was not weighted"))
                Header.Weighted = false;
            else if (text.Contains("Data was weighted"))
                Header.Weighted = true;
            else
            {
                String str = getString("Weighting:", ref text);
                if (str.Equals("."))
                    Header.Weighted = false;
                else if (str.Equals("Yes"))
                    Header.Weighted = true;
                else
                    Header.Weighted = false;
            }
        }

        /// <summary>
        /// Builds a new ParameterTable from the title line and the region rows, where each region
        /// row may be followed by one SD row and one CL row of each kind.
        /// </summary>
        private void ReadData(string text)
        {
            StringReader reader = new StringReader(text);

            string[] values = readWordsFromLine(ref reader);
            table = new ParameterTable();
            // values[0] is the "Region" title word, so parameter names start at index 1, and each
            // is added with an empty cell array.
            for (int i = 1; i < values.Length; i++) table.Parameters.Add(values[i], new TableCell[0]);

            values = readWordsFromLine(ref reader);
            // A file with a title line but no region row, or whose first row has three or fewer
            // words, leaves Regions empty.
            if (values == null || values.Length <= 3) return;

            RegionCell rcell = new RegionCell();
            // The first region row fixes the number of value columns, its word count minus the
            // three label words, and every later region gets an array of that length.
            RESCell[] rescells = new RESCell[values.Length - 3];

            ReadState state = ReadState.RowFinished;
            // The loop begins by parsing the row already read above.
            state = ReadState.Name;
            bool SD_found = false;
            bool CLU_found = false;
            bool CLL_found = false;
            do
            {
                switch (state)
                {
                    case ReadState.Name:
                        // Name, secondary name and plane are single whitespace-separated words,
                        // and a "." placeholder is kept as text.
                        rcell.Region.Name = values[0];
                        rcell.Region.SecondaryName = values[1];
                        rcell.Region.Plane = values[2];
                        for (int i = 3; i < values.Length; i++)
                        {
                            rescells[i - 3] = new RESCell(StrToDouble(values[i]));
                        }
                        state = ReadState.Identify;
                        values = readWordsFromLine(ref reader);
                        break;

                    case ReadState.Identify:
                        // Each extra row kind is taken at most once per region. End of input, a
                        // repeat, or any other line closes the region, and the line in hand is
                        // then parsed as the next region's row without a new read. For example,
                        // with the rows "R1 …", "CL 95% upper …" and "R2 …", the line "R2" matches
                        // no extra kind and becomes the next Name row.
                        if (values == null)
                            state = ReadState.RowFinished;
                        else if (SD_found && CLU_found && CLL_found)
                            state = ReadState.RowFinished;
                        else if (values[0].Equals("SD") && !SD_found)
                            state = ReadState.StandardDeviation;
                        else if (values[0].Equals("CL") && values[2].ToLowerInvariant().Equals("upper") && !CLU_found)
                            state = ReadState.CL_upper;
                        else if (values[0].Equals("CL") && values[2].ToLowerInvariant().Equals("lower") && !CLL_found)
                            state = ReadState.CL_lower;
                        else
                            state = ReadState.RowFinished;
                        break;

                    case ReadState.StandardDeviation:
                        SD_found = true;
                        // rcell.SD only marks that SD values exist, so that WriteData emits an SD
                        // row for the region.
                        rcell.SD = true;
                        for (int i = 3; i < values.Length; i++)
                        {
                            // Values start at index 3, after the "SD . ." placeholder words.
                            rescells[i - 3].SD = StrToDouble(values[i]);
                        }
                        state = ReadState.Identify;
                        values = readWordsFromLine(ref reader);
                        break;

                    case ReadState.CL_lower:
                        CLL_found = true;
                        // The level is the second word without its last character, so "95%" gives
                        // 95; WriteData appends "%" again.
                        rcell.CL_lower = StrToDouble(values[1].Substring(0, values[1].Length - 1));
                        for (int i = 3; i < values.Length; i++)
                        {
                            rescells[i - 3].CL_lower = StrToDouble(values[i]);
                        }
                        state = ReadState.Identify;
                        values = readWordsFromLine(ref reader);
                        break;

                    case ReadState.CL_upper:
                        CLU_found = true;
                        rcell.CL_upper = StrToDouble(values[1].Substring(0, values[1].Length - 1));
                        for (int i = 3; i < values.Length; i++)
                        {
                            rescells[i - 3].CL_upper = StrToDouble(values[i]);
                        }
                        state = ReadState.Identify;
                        values = readWordsFromLine(ref reader);
                        break;

                    case ReadState.RowFinished:
                        SD_found = false;
                        CLL_found = false;
                        CLU_found = false;
                        // The filled objects are stored and fresh ones are made, so the next row
                        // cannot alter a stored region.
                        table.Regions.Add(rcell, rescells);
                        rcell = new RegionCell();
                        rescells = new RESCell[rescells.Length];
                        // values holds the line that ended this region, or null at end of input.
                        if (values == null)
                            state = ReadState.END;
                        else
                            state = ReadState.Name;
                        break;
                }
            }
            while (state != ReadState.END);
        }

        /// <summary>
        /// A lone "." stands for a missing value and gives NaN. Other text is parsed with the en-GB
        /// culture, so "." is the decimal separator on any machine; for example, "0.0125" gives
        /// 0.0125.
        /// </summary>
        protected double StrToDouble(string str)
        {
            if (str.Equals("."))
                return Double.NaN;
            else
                return Convert.ToDouble(str, new System.Globalization.CultureInfo("en-GB"));
        }

        private string WriteHeader()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(FixStr(Header.ProgramName + " " + Header.ProgramVersion, 18) + Header.CopyrightInformation + "\r\n");

            // Values sit after an 18-wide label column; ReadHeader trims the padding away.
            builder.Append(FixStr("Date:", 18) + Header.Date.ToString() + "\r\n");
            WriteHeaderLine(ref builder, "Data file:", Header.DataFile);
            WriteHeaderLine(ref builder, "Blood file:", Header.BloodFile);
            WriteHeaderLine(ref builder, "Plasma file:", Header.PlasmaFile);
            WriteHeaderLine(ref builder, "Reference file:", Header.ReferenceFile);
            WriteHeaderLine(ref builder, "ROI file:", Header.ROIFile);
            WriteHeaderLine(ref builder, "Study:", Header.Study);
            WriteHeaderLine(ref builder, "Tissue density:", Header.TissueDensity);
            WriteHeaderLine(ref builder, "Vb:", Header.Vb);
            WriteHeaderLine(ref builder, "Reference region:", Header.ReferenceRegion);
            WriteHeaderLine(ref builder, "Lumped constant:", Header.LumpedConstant);
            WriteHeaderLine(ref builder, "Fit method:", Header.FitMethod);
            WriteHeaderLine(ref builder, "Fit time:", Header.FitTime);
            WriteHeaderLine(ref builder, "Data range:", Header.DataRange);
            WriteHeaderLine(ref builder, "Beta:", Header.Beta);
            if (!double.IsNaN(Header.DataNr))
                builder.Append(FixStr("Data nr:", 18) + ((int)Header.DataNr).ToString() + "\r\n");
            if (Header.Weighted)
                builder.Append("Data was weighted.\r\n");
            else
                builder.Append("Data was not weighted.\r\n\r\n");

            return builder.ToString();
        }

        /// <summary>
        /// Writes the title line, an optional units line, one value row per region with its
        /// optional SD and CL rows, and then the remaining comment lines.
        /// </summary>
        private string WriteData()
        {
            StringBuilder str = new StringBuilder();

            //Parameters
            str.Append(FixStr("Region", 22));
            for (int i = 0; i < table.Parameters.Count; i++)
            {
                // Names are cut to 17 characters, and because ReadData splits on whitespace, a
                // name that contains a space would read back as two parameters.
                str.Append(FixStr(table.Parameters.GetName(i), 17));
            }
            str.Append("\r\n");

            //Units
            int unit_index = -1;
            // ReadData stored the units line in Comments because it starts with '#', and the first
            // comment containing "# Units" is taken.
            for (int i = 0; i < Comments.Count; i++)
            {
                if (Comments[i].Contains("# Units"))
                {
                    unit_index = i;
                    break;
                }
            }
            if (unit_index >= 0)
            {
                // The units are taken from column 22 on, which is where they begin in a line
                // written below with the 22-wide "# Units :" label.
                string units = Comments[unit_index].Substring(22);
                string[] u = units.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                str.Append(FixStr("# Units :", 22));
                foreach (string s in u)
                    str.Append(FixStr(s, 17));
                str.Append("\r\n");

                // Removed so the comment dump at the end doesn't repeat it; the removal stays on
                // the object after the write.
                Comments.RemoveAt(unit_index);
            }

            //Results
            for (int i = 0; i < table.Regions.Count; i++)
            {
                RegionCell rcell = table.Regions.GetHeader(i);
                TableCell[] values = table.Regions.GetParameters(i);
                // The three label words share a 24-wide column and are read back by whitespace
                // splitting, so each must be a single word.
                str.Append(FixStr(rcell.Region.Name + " " + rcell.Region.SecondaryName + " " + rcell.Region.Plane, 24));
                for (int j = 0; j < table.Parameters.Count; j++)
                {
                    // Each cell is cast to RESCell, and NaN values come out as ".".
                    str.Append(FixStr(DoubleToStr(((RESCell)values[j]).Value), 17));
                }
                str.Append("\r\n");
                if (rcell.SD)
                {
                    // The "." words fill the second and third positions so that ReadData finds the
                    // SD values from index 3.
                    str.Append(FixStr("  SD    .     .", 24));
                    for (int j = 0; j < table.Parameters.Count; j++)
                    {
                        str.Append(FixStr(DoubleToStr(((RESCell)values[j]).SD), 17));
                    }
                    str.Append("\r\n");
                }
                // A CL row is written only when its level is a number, and the level plus "%"
                // reproduces text such as "95%", whose last character ReadData strips.
                if (!double.IsNaN(rcell.CL_lower))
                {
                    str.Append(FixStr("  CL    " + rcell.CL_lower + "%   lower", 24));
                    for (int j = 0; j < table.Parameters.Count; j++)
                    {
                        str.Append(FixStr(DoubleToStr(((RESCell)values[j]).CL_lower), 17));
                    }
                    str.Append("\r\n");
                }
                if (!double.IsNaN(rcell.CL_upper))
                {
                    str.Append(FixStr("  CL    " + rcell.CL_upper + "%   upper", 24));
                    for (int j = 0; j < table.Parameters.Count; j++)
                    {
                        str.Append(FixStr(DoubleToStr(((RESCell)values[j]).CL_upper), 17));
                    }
                    str.Append("\r\n");
                }
            }
            // Every gathered '#' line except a removed units line is written after the rows,
            // wherever it stood in the file that was read.
            foreach (String c in Comments)
                str.Append(c + "\r\n");

            return str.ToString();
        }

        /// <summary>
        /// Formats with eight decimals in en-GB style and cuts the text to 16 characters, so the
        /// 17-wide column keeps at least one separating space. For example, 12345678.5 gives
        /// "12345678.50000000", 17 characters, which is cut to "12345678.5000000" by dropping
        /// digits without rounding.
        /// </summary>
        private string DoubleToStr(double number)
        {
            if (double.IsNaN(number))
                return ".";
            else
            {
                String tmp = number.ToString("F8", new System.Globalization.CultureInfo("en-GB"));
                if (tmp.Length > 16)
                    tmp = tmp.Remove(16);
                return tmp;
            }
        }

        private void WriteHeaderLine(ref StringBuilder str, string info, string value)
        {
            // Values of "." are skipped, matching getString's "." for an absent label, so an unset
            // field stays absent across a write and a read.
            if (!value.Equals("."))
                str.Append(FixStr(info, 18) + value.ToString() + "\r\n");
        }

        private string getString(string str, ref string text)
        {
            // Takes the text after the first occurrence of the label up to the next "\n" and trims
            // spaces, tabs and line breaks, so "Vb:   0.05\r\n" gives "0.05".
            if (text.Contains(str))
            {
                int indx = text.IndexOf(str) + str.Length;
                int end = text.IndexOf("\n", indx);
                string asd = text.Substring(indx, end - indx);
                asd = asd.Trim(new char[] { ' ', '\t', '\r', '\n' });
                return asd;
            }
            else
                return ".";
        }

        // Returns the words in 'str', or 'null' if EOF is met
        protected string[] readWordsFromLine(ref StringReader reader)
        {
            // Lines of at most one character are skipped, and lines beginning with '#' are skipped
            // and appended to Comments in the order they are met.
            string str = "";
            bool read = true;
            char[] delimiters = { ' ', '\t' };
            do
            {
                str = reader.ReadLine();
                if (str == null) return null;
                str.Trim();
                if (str.Length <= 1)
                    read = false;
                else if (str[0] == '#')
                {
                    Comments.Add(str);
                    read = false;
                }
                else
                    read = true;
            } while (!read);
            // A run of spaces or tabs counts as one separator, so the column padding produces no
            // empty words.
            return str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);  // Split the words
        }

        /// <summary>
        /// Returns a string, which length is always the value.
        /// Cuts input if it is too long, and adds spaces if too short.
        /// </summary>
        protected string FixStr(string input, int length)
        {
            // A null input gives only spaces. For example, FixStr("Date:", 18) adds 13 spaces, and
            // a 20-character input to 17 keeps its first 17 characters.
            if (input == null) return new string(' ', length);
            int space = length - input.Length;
            if (space < 0) return input.Substring(0, length);
            else if (space == 0) return input;
            return input.PadRight(input.Length + space, ' ');
        }
    }
}
