using System;
using System.Globalization;
using System.IO;

namespace ValleVik.Curve
{
    /// <summary>
    /// 
    /// Holds information about / represents the fit file header.
    /// 
    /// 
    /// </summary>
    public class FITHeader
    {

        /// <summary>
        /// The name and vesion number of the program that produced the original
        /// data
        /// </summary>
        public String Program
        {
            get;
            set;
        }

        /// <summary>
        /// The version of the file format.
        /// </summary>
        public String Version
        {
            get;
            set;
        }

        /// <summary>
        /// Date and Time of fit file generation
        /// </summary>
        public DateTime DateTime
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// Data file contain information about the data from which the fit was
        /// generated, this could be a comment or a reference to a model file or a
        /// refence to a 4dpetcfor example. With any reference the full path to the
        /// file is preferred.
        ///
        /// </summary>
        public String DataFile
        {
            get;
            set;
        }

        /// <summary>
        /// Data unit.
        /// </summary>
        public Data_unit DataUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Time unit.
        /// </summary>
        public TimeUnit TimeUnit
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// Nr of VOIs
        ///
        /// </summary>
        public int NumberOfVOIs
        {
            get;
            set;
        }


        /// <summary>
        /// Parses the specified line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <exception cref="TPCFITfileException"></exception>
        public void Parse(String line)
        {

            StringReader input = new StringReader(line);
            String inLine = input.ReadLine();

            // The first line must be "FIT", then a one-character version at position 3 that must
            // be "1", then the program name from position 5.
            if (!inLine.StartsWith("FIT"))
                throw new TPCFITfileException("001 File doesn't start with FIT");

            string version = inLine.Substring(3, 1);
            if (version.CompareTo("1") != 0)
                throw new TPCFITfileException("Wrong versio[" + version + "]");

            String prg = inLine.Substring(5);
            prg = prg.TrimStart(' ');
            this.Program = prg;

            //Read datetime
            string datetime = ParseLine(input.ReadLine(), name[1]);

            char[] delimiters = { ' ' };
            string[] lengt = datetime.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            // One token means a date without time and two mean date and time; this flag picks how
            // HeaderToString writes the date back.
            if (lengt.Length == 2)
                noClockInDateTime = false;
            else if (lengt.Length == 1)
                noClockInDateTime = true;
            else
                throw new TPCFITfileException("DateTime is incorrect.");

            // Any failure in the remaining fields, including a negative VOI count, comes out as
            // one "Header Format Error".
            try
            {
                this.DateTime = DateTime.Parse(datetime);
                
                //Read data file
                this.DataFile = ParseLine(input.ReadLine(), name[2]);

                //Read Data unit
                this.DataUnit = UnitConverter.CreateDataUnit(ParseLine(input.ReadLine(), name[3]));

                string unit = ParseLine(input.ReadLine(), name[4]);
                this.TimeUnit = FitTimeUnitConverter.Convert(unit);

                //Read number of VOIs
                string str_nrVOIs = ParseLine(input.ReadLine(), name[5]);
                // Int16 parsing limits the count to 32767.
                this.NumberOfVOIs = Int16.Parse(str_nrVOIs);
                if (this.NumberOfVOIs < 0)
                    throw new Exception();

            }
            catch (Exception)
            {
                throw new TPCFITfileException("Header Format Error");
            }
            input.Close();
        }

        /// <summary>
        /// Field labels in file order; index 0 is unused since the first line has its own format.
        /// </summary>
        static string[] name = { "Program", "Date", "Data file", "Data unit", "Time unit", "Nr of VOIs" };


        /// <summary>
        /// Parses the line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="expectedName">Name of the expected.</param>
        /// <returns>The parsed string. If format Exception in the specified line.</returns>
        /// <exception cref="TPCFITfileException"></exception>
        private static String ParseLine(String line, String expectedName)
        {
            // Splits at the first colon only, so values such as times may contain more colons; the
            // label must match exactly with case.
            string[] parts = line.Split(new char[] { ':' }, 2);
            if (parts.Length != 2)
                throw new TPCFITfileException("File format Exception " + parts.Length);

            if (parts[0].CompareTo(expectedName) != 0)
                throw new TPCFITfileException("File format Exception [" + parts[0] + "]");

            return parts[1].TrimStart(' ');
        }


        /// <summary>
        /// Converts this instance to a String
        /// </summary>
        /// <returns>The string.</returns>
        public string HeaderToString()
        {
            FITHeader h = this;
            CultureInfo cult = CultureInfo.CreateSpecificCulture("en-us");
            // Fields are padded to 12 characters after the label, e.g. "Date:" followed by seven
            // spaces.
            string content = "FIT1 ".PadRight(12) + h.Program + "\r\n";
            content += (name[1] + ":").PadRight(12);

            if (noClockInDateTime)
                content += h.DateTime.ToString("yyyy-MM-dd", cult) + " \r\n";
            else
                content += h.DateTime.ToString("yyyy-MM-dd HH:mm:ss", cult) + "\r\n";

            content += (name[2] + ":").PadRight(12) + h.DataFile + "\r\n";
            content += (name[3] + ":").PadRight(12) + UnitConverter.ConvertToString(h.DataUnit) + "\r\n";
            content += (name[4] + ":").PadRight(12) + FitTimeUnitConverter.Convert(h.TimeUnit) + "\r\n";
            content += (name[5] + ":").PadRight(12) + h.NumberOfVOIs + "\r\n";

            return content;
        }

        /// <summary>
        /// Defaults to date-only until Parse has seen a time.
        /// </summary>
        bool noClockInDateTime = true;
    }
}
