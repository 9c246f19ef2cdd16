/*
 * Reads and writes region-of-interest sets as a sectioned text file: a [Definition] header, one
 * [ROIn] section per VOI, an optional [Combinations] section and a [Creator] section. ReadFile
 * checks the format, splits the text at the first [ROI1] line, resets state with Init, then fills
 * Header, VOIs, Combinations and CreatorField in that order. ReadHeader must run before ReadData,
 * because ReadData takes its section count, resolutions and flip flags from what ReadHeader
 * stored. WriteFile and ToString build the same four sections from the current state, and each
 * coordinate transform used on writing mirrors the one used on reading, so a read followed by a
 * write gives back the stored numbers to the two decimals written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ValleVik.ROI
{
    /// <summary>
    /// Implements reading and writing files in Imadeus contour format.
    /// </summary>
    public class ImadeusROIFile : ROIFile
    {

        /// <summary>
        /// A named group of VOI names, one per CombN line of the [Combinations] section.
        /// </summary>
        public class ROICombination
        {
            public string Name;    // Name for combination
            public List<string> ROIs; // List of VOI names included in combination

            public ROICombination()
            {
                // "." is also the value that makes ReadCombinations stop reading.
                Name = ".";
                ROIs = new List<string>();
            }
        }

        /// <summary>
        /// Holds the three creator values; because CreatorField is a field and not a property, Init
        /// and ReadCreator can set its members in place.
        /// </summary>
        public struct Creator_Field
        {
            public string ProductName;
            public string Version;
            public string Copyright;

            public override string ToString()
            {
                return "[Creator]\r\nProductName=" + ProductName + "\r\nVersion=" + Version +
                       "\r\nProductName=" + ProductName + "\r\nCopyright=" + Copyright + "\r\n";
            }
        }

        public List<ROICombination> Combinations;
        public Creator_Field CreatorField;
        /// <summary>
        /// Section count taken from the header's Regions= key; ReadData expects exactly this many
        /// [ROIn] sections, and Init resets it to 0.
        /// </summary>
        private int Regions;
        /// <summary>
        /// en-GB uses '.' as the decimal separator, so voxel sizes and point coordinates are
        /// written and parsed the same way whatever the machine's current culture is.
        /// </summary>
        private static System.Globalization.CultureInfo doubleformat = new System.Globalization.CultureInfo("en-GB");

        public ImadeusROIFile() { Init(); }

        public ImadeusROIFile(string filename) 
            : base(filename) { Init(); }


        /// <summary>
        /// Checks if file has required keywords.
        /// </summary>
        /// <returns>True if file is in ImadeusROI format.</returns>
        public override bool CheckFormat()
        {
            // The null check sits outside the try, so a missing filename throws, while any failure
            // in opening or reading the file below yields false.
            if (filename == null)
                throw new TPCROIFileException("You have not given filename");

            try
            {
                // The whole file is read into memory as ASCII text before the keys are searched.
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs, new ASCIIEncoding());
                string str = sr.ReadToEnd();
                fs.Close();
                sr.Close();

                // Only three keys are tested; a file that has them but no [ROI1] line passes here
                // and is rejected later by ReadFile.
                if (!(str.Contains("[Definition]")))  return false;
                if (!(str.Contains("XVoxelDim=")))    return false;
                if (!(str.Contains("XOri=")))         return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// WriteFile saves ROI object to file with Imadeus format.
        /// </summary>
        public override void WriteFile()
        {
            if (filename == null)
                throw new TPCROIFileException("You have not given filename");

            // FileMode.Create truncates an existing file before writing.
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, new ASCIIEncoding());
            // Only fs is closed below, never sw, so AutoFlush is what pushes each Write through
            // the writer's buffer into fs before the close.
            sw.AutoFlush = true;
            sw.Write(WriteHeader());
            sw.Write(WriteData());
            sw.Write(WriteCombinations());
            sw.Write(WriteCreator());
            fs.Close();
        }

        /// <summary>
        /// Reads Imadeus ROI file to ROI object
        /// </summary>
        public override void ReadFile()
        {
            if (!CheckFormat())
                throw new TPCROIFileException("ReadFile: The file " + filename + " was not in correct Imadeus ROI format.");

            ROIFileFormat = ROIFormat.Imadeus;

            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, new ASCIIEncoding());
            string text = sr.ReadToEnd();
            fs.Close();

            string hd = "", data = "";

            try
            {
                // If "\n[ROI1]" is absent, IndexOf gives -1 and Substring throws, which the catch
                // turns into the format exception. The header part ends before that newline and
                // the data part starts with it, so the data's first line is empty.
                hd = text.Substring(0, text.IndexOf("\n[ROI1]"));
                data = text.Substring(text.IndexOf("\n[ROI1]"));
            }
            catch (Exception)
            {
                throw new TPCROIFileException("ReadFile: The file " + filename + " was not in correct Imadeus ROI format.");
            }

            // The format check, file read and split above all throw before Combinations,
            // CreatorField and Regions are cleared here.
            Init();

            ReadHeader(hd);
            ReadData(data);
            // Combinations and Creator are searched for in the whole file text, not only in the
            // data part.
            ReadCombinations(text);
            ReadCreator(text);
        }



        public override string ToString()
        {
            // Uses the same section order as WriteFile, so the string equals the text WriteFile
            // would put in the file.
            return WriteHeader() + WriteData() + WriteCombinations() + WriteCreator();
        }


        /// <summary>
        /// Init empty ROI file
        /// </summary>
        private void Init()
        {
            // Besides the base reset, clears combinations, creator values and the section count;
            // it runs from both constructors and again before every read.
            base.Init();
            Combinations = new List<ROICombination>();
            CreatorField.Copyright = "";
            CreatorField.ProductName = "";
            CreatorField.Version = "";
            Regions = 0;
        }

        private string WriteHeader()
        {
            StringBuilder text = new StringBuilder();
            text.Append("[Definition]\r\n");
            // The VOI count written here is what tells ReadData how many [ROIn] sections to parse
            // when the file is read back.
            text.Append("Regions=" + VOIs.Count + "\r\n");
            text.Append("Image=" + Header.ImageFile + "\r\n");
            text.Append("RawImage=" + Header.RawImage + "\r\n");
            text.Append("Name=" + Header.Name + "\r\n");
            text.Append("Orientation=" + Header.Orientation + "\r\n");
            text.Append("Orient=" + Header.Orient + "\r\n");
            text.Append("XResolution=" + Header.Resolution_X + "\r\n");
            text.Append("YResolution=" + Header.Resolution_Y + "\r\n");
            text.Append("ZResolution=" + Header.Resolution_Z + "\r\n");
            text.Append("XVoxelDim=" + Header.VoxelDimension_X.ToString(doubleformat) + "\r\n");
            text.Append("YVoxelDim=" + Header.VoxelDimension_Y.ToString(doubleformat) + "\r\n");
            text.Append("ZVoxelDim=" + Header.VoxelDimension_Z.ToString(doubleformat) + "\r\n");
            // Flips are written as 1 or 0, and ReadHeader treats only the exact text "1" as true.
            text.Append("XFlip=" + HelpFunctions.Print1_0(Header.Flip_X) + "\r\n");
            text.Append("YFlip=" + HelpFunctions.Print1_0(Header.Flip_Y) + "\r\n");
            text.Append("ZFlip=" + HelpFunctions.Print1_0(Header.Flip_Z) + "\r\n");
            text.Append("XOri=" + Header.Ori_X + "\r\n");
            text.Append("YOri=" + Header.Ori_Y + "\r\n");
            text.Append("ZOri=" + Header.Ori_Z + "\r\n");
            text.Append("Comment=" + Header.Comment + "\r\n\r\n");

            return text.ToString();
        }


        /// <summary>
        /// Reads header from Imadeus ROI file
        /// </summary>
        /// <param name="text"></param>
        private void ReadHeader(string text)
        {
            // Regions, the resolutions and the flip flags set here are all used by ReadData, so
            // this must run first.
            Regions = Convert.ToInt32(HelpFunctions.GetParameterFromText("Regions=", ref text));
            Header.ImageFile = HelpFunctions.GetParameterFromText("Image=", ref text);
            Header.RawImage = HelpFunctions.GetParameterFromText("RawImage=", ref text);
            Header.Name = HelpFunctions.GetParameterFromText("Name=", ref text);
            // This looks for "Orientation=", the same key that WriteHeader writes.
            Header.Orientation = HelpFunctions.GetParameterFromText("Orientation=", ref text);
            // The key "Orientation=" does not contain "Orient=", since 'a' follows "Orient" there,
            // so the two keys cannot be confused.
            Header.Orient = Convert.ToInt32(HelpFunctions.GetParameterFromText("Orient=", ref text));
            Header.Resolution_X = Convert.ToInt32(HelpFunctions.GetParameterFromText("XResolution=", ref text));
            Header.Resolution_Y = Convert.ToInt32(HelpFunctions.GetParameterFromText("YResolution=", ref text));
            Header.Resolution_Z = Convert.ToInt32(HelpFunctions.GetParameterFromText("ZResolution=", ref text));
            Header.VoxelDimension_X = Convert.ToDouble(HelpFunctions.GetParameterFromText("XVoxelDim=", ref text), doubleformat);
            Header.VoxelDimension_Y = Convert.ToDouble(HelpFunctions.GetParameterFromText("YVoxelDim=", ref text), doubleformat);
            Header.VoxelDimension_Z = Convert.ToDouble(HelpFunctions.GetParameterFromText("ZVoxelDim=", ref text), doubleformat);
            Header.Flip_X = Convert.ToBoolean(HelpFunctions.GetParameterFromText("XFlip=", ref text).Equals("1"));
            Header.Flip_Y = Convert.ToBoolean(HelpFunctions.GetParameterFromText("YFlip=", ref text).Equals("1"));
            Header.Flip_Z = Convert.ToBoolean(HelpFunctions.GetParameterFromText("ZFlip=", ref text).Equals("1"));
            Header.Ori_X = Convert.ToInt32(HelpFunctions.GetParameterFromText("XOri=", ref text));
            Header.Ori_Y = Convert.ToInt32(HelpFunctions.GetParameterFromText("YOri=", ref text));
            Header.Ori_Z = Convert.ToInt32(HelpFunctions.GetParameterFromText("ZOri=", ref text));
            Header.Comment = HelpFunctions.GetParameterFromText("Comment=", ref text);
        }


        /// <summary>
        /// Reads all contours to VOIs, which are added to ROIObject
        /// </summary>
        /// <param name="text"></param>
        private void ReadData(string text)
        {
            // With no regions the data part is not read at all and no VOI is added.
            if (Regions == 0) return;
            char[] Separator = { ' ', ',' };
            StringReader sr = new StringReader(text);

            for (int i = 0; i < Regions; i++)
            {
                // ReadWordsFromLine passes over the empty first line left by the split in ReadFile
                // and over blank lines between sections.
                string[] words = ReadWordsFromLine(ref sr);

                if ((words.Length > 0) && (!(words[0].Contains("[ROI" + (i + 1) + "]"))))
                    throw new TPCROIFileException("ReadData: File was not in correct format.");

                VOI newVOI = new VOI();
                // These four keys are read with plain ReadLine, so they must sit on the four lines
                // right after the [ROIn] line, in this order.
                newVOI.Name = HelpFunctions.GetParameterFromText("Name=", sr.ReadLine());
                int numROIs = Convert.ToInt32(HelpFunctions.GetParameterFromText("nRegion=", sr.ReadLine()));
                newVOI.Color = Convert.ToInt32(HelpFunctions.GetParameterFromText("Color=", sr.ReadLine()));
                newVOI.Col = Convert.ToInt32(HelpFunctions.GetParameterFromText("col=", sr.ReadLine()));
                newVOI.ZoomFactor = 1;

                for (int j = 1; j <= numROIs; j++)
                {
                    string ROI = HelpFunctions.ReadNextLine(ref sr);
                    ROI = ROI.Substring(ROI.IndexOf("=") + 1);
                    // A line such as "Region1=5,2,2, 10.00, 20.00, 11.00, 21.00" splits on spaces
                    // and commas into z=5, a fixed 2, the point count 2, then x,y pairs from index
                    // 3; point k uses words[2k+3] and words[2k+4].
                    words = ROI.Split(Separator, StringSplitOptions.RemoveEmptyEntries);
                    int numPoints = Convert.ToInt32(words[2]);

                    if (words.Length > 0)
                    {
                        int z = Convert.ToInt32(words[0]);
                        // With Z flipped the slice becomes Resolution_Z - z; VOIToString applies
                        // the same formula, and applying it twice gives back the original z.
                        if (Header.Flip_Z) z = Header.Resolution_Z - z;
                        TraceROI newROI = new TraceROI(0, 0, z);
                        newROI.Header.ROIName = "Region" + (j);
                        newROI.FillMethod = Fill_Method.Imadeus;
                        newROI.ZoomFactor = 1;

                        for (int k = 0; k < numPoints; k++)
                        {
                            double x, y;
                            // Without X flip the value is mirrored: with Resolution_X 128 a stored
                            // 10 becomes 117, and VOIToString writes 128 - 117 - 1 = 10 back.
                            if (Header.Flip_X) x = HelpFunctions.StrToDouble(words[k * 2 + 3]);
                            else x = Header.Resolution_X - HelpFunctions.StrToDouble(words[k * 2 + 3]) - 1;
                            // Unflipped, a stored 20 with Resolution_Y 128 becomes 108 and is
                            // written back as 128 - 108 = 20; flipped, 1 is subtracted here and
                            // VOIToString adds it again.
                            if (!Header.Flip_Y) y = Header.Resolution_Y - HelpFunctions.StrToDouble(words[k * 2 + 4]);
                            else y = HelpFunctions.StrToDouble(words[k * 2 + 4]) - 1;

                            newROI.AddPoint(x, y);
                        }

                        newVOI.Add(newROI);
                    }
                }

                VOIs.Add(newVOI);
            }
        }


        private string WriteData()
        {
            StringBuilder text = new StringBuilder();
            int i = 1;
            foreach (VOI voi in VOIs)
            {
                text.Append("[ROI" + i + "]\r\n"); // ROI counter starts at 1
                text.Append(VOIToString(voi));
                ++i;
            }

            return text.ToString();
        }


        private string VOIToString(VOI voi)
        {
            StringBuilder text = new StringBuilder();
            text.Append("Name=" + voi.Name + "\r\n");
            text.Append("nRegion=" + voi.Count + "\r\n");
            text.Append("Color=" + voi.Color + "\r\n");
            text.Append("col=" + voi.Col + "\r\n\r\n");
            int i = 1;
            foreach (ROI roi in voi)
            {
                // The line starts "RegionN=z,2,count, ", giving the token positions ReadData
                // expects: slice, a fixed 2, then the point count.
                text.Append("Region" + i + "=" +
                      (Header.Flip_Z ? Header.Resolution_Z - roi.Z : roi.Z) + ",2," + roi.Points.Count + ", ");

                foreach (ROIPoint p in roi.Points)
                {
                    double x, y;
                    if (Header.Flip_X)
                       x = p.x;
                    else
                       x = Header.Resolution_X - p.x - 1;
                    if (!Header.Flip_Y)
                        y = Header.Resolution_Y - p.y;
                    else
                        y = p.y + 1;
                    text.Append(x.ToString("f2", doubleformat) + ", " + 
                                y.ToString("f2", doubleformat) + ", ");
                }

                // Drops the trailing ", " after the last pair; with no points it drops the
                // separator after the count instead.
                text.Remove(text.Length - 2, 2);
                text.Append("\r\n\r\n");
                ++i;
            }

            return text.ToString();
        }


        private void ReadCombinations(string text)
        {
            if (text.Contains("[Combinations]"))
            {
                // Reading starts at the first [Combinations]; entries must be CombN lines whose N
                // counts up from 0 in order, since each lookup uses the current i.
                string combinations = text.Substring(text.IndexOf("[Combinations]"));

                StringReader sr = new StringReader(combinations);

                sr.ReadLine(); // Discard the first line; it is "[Combinations]"

                bool eof = false;
                int i = 0;
                while (!eof)
                {
                    string line = sr.ReadLine();

                    if (line == null)
                    {
                        eof = true;
                        break;
                    }

                    // A line of four or fewer characters, such as the blank line WriteCombinations
                    // writes after the last entry, ends the section.
                    if (line.Length <= 4)
                        return;

                    string data = HelpFunctions.GetParameterFromText("Comb"+ i + "=", line);
                    
                    if (data.Equals("."))
                        return;

                    ROICombination comb = new ROICombination();
                    string[] words = data.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // A line with fewer than three tokens is skipped without advancing i, so the
                    // next line is still looked up as the same CombN.
                    if (words.Length >= 3)
                    {
                        // Tokens follow WriteCombinations: name, a fixed 0, the count, then VOI
                        // names; the count token is not used, and the names are taken from every
                        // token after it.
                        comb.Name = words[0];

                        for (int j = 3; j < words.Length; j++)
                            comb.ROIs.Add(words[j]);

                        Combinations.Add(comb);
                        i++;
                    }
                }
            }
        }


        private void ReadCreator(string text)
        {
            if (text.Contains("[Creator]"))
            {
                string creator = text.Substring(text.IndexOf("[Creator]"));
                StringReader sr = new StringReader(creator);
                // Skips the [Creator] line; the reads below follow the fixed line order of
                // Creator_Field.ToString, with the skipped fourth line being the repeated
                // ProductName it writes.
                sr.ReadLine();
                CreatorField.ProductName = HelpFunctions.GetParameterFromText("ProductName=", sr.ReadLine());
                CreatorField.Version = HelpFunctions.GetParameterFromText("Version=", sr.ReadLine());
                sr.ReadLine();
                CreatorField.Copyright = HelpFunctions.GetParameterFromText("Copyright=", sr.ReadLine());
            }
        }


        private string WriteCombinations()
        {
            if (Combinations.Count > 0)
            {
                StringBuilder text = new StringBuilder();
                text.Append("[Combinations]\r\n");
                int i = 0;
                foreach (ROICombination comb in Combinations)
                {
                    // A combination "Lungs" holding "L" and "R" is written as "Comb0=Lungs 0 2 L R
                    // ".
                    text.Append("Comb" + i + "=" + comb.Name + " 0 " + comb.ROIs.Count + " ");
                    foreach (string s in comb.ROIs)
                        text.Append(s + " ");

                    text.Append("\r\n");
                    i++;
                }
                // This blank line is what ReadCombinations takes as the end of the section.
                text.Append("\r\n");
                return text.ToString();
            }
            return "";
        }


        private string WriteCreator()
        {
            return CreatorField.ToString() + "\r\n";
        }


        /// <summary>
        /// Reads words from the next non empty Line
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>An array of words in next non empty Line</returns>
        protected string[] ReadWordsFromLine(ref StringReader reader)
        {
            // Returns null when the text runs out before a non-empty line is found.
            string line = "";
            bool next = true;
            char[] Separators = { ' ', '\t' };

            do
            {
                line = reader.ReadLine();

                if (line == null)
                    return null;

                line = line.Trim();

                // Trimmed lines of zero or one character count as empty and are skipped.
                if (line.Length <= 1)
                    next = false;
                else
                    next = true;
            } while (!next);

            // Splits on spaces and tabs only, so commas stay inside the words.
            string[] words = line.Split(Separators, StringSplitOptions.RemoveEmptyEntries);

            return words;
        }


    }
}
