using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using ValleVik.ROI;

namespace ValleVik.ROI
{
  #region Imadeus ROIFile class
  /// <summary>
  /// Class for saving and loading ROIFiles to and from Imadeus ROI files.
  /// You can read Imadeus ROIFile to VOIs by function ReadFile() and
  /// get the VOIs from public field VOIs. If you want to write VOIs into
  /// Imadeus ROIFile you first have to set VOIs field and then call write
  /// WriteFile() function. If you want more information see ROIFile documentation.
  /// ImadeusROIFile is inheritated from ROIFile class.
  /// </summary>
  public class ImadeusROIFile : ROIFile
  {
    #region Fields
    /// <summary>
    /// ROICombination includes the information about Imadeus ROI combinations.
    /// </summary>
    public class ROICombination
    {
      /// <summary>
      /// The name of the registered ROI combination.
      /// </summary>
      public string Name;
      /// <summary>
      /// List of ROI names that are included in combination.
      /// </summary>
      public List<string> ROIs;

      /// <summary>
      /// Constructor that creates new empty list.
      /// </summary>
      public ROICombination()
      {
        // "." is the same marker ReadCombinations treats as the end of the combination list.
        Name = ".";
        ROIs = new List<string>();
      }
    }
    /// <summary>
    /// List of ROI combinations.
    /// </summary>
    public List<ROICombination> Combinations;

    /// <summary>
    /// Creator is the field in the end of ROI file that include the information
    /// about the producer of this file, version of the program and copyrights.
    /// This information is in separate record in structure.
    /// </summary>
    public struct Creator_Field
    {
      /// <summary>
      /// Name of product that has been used to create this ROI file.
      /// </summary>
      public string ProductName;
      /// <summary>
      /// Version of the program.
      /// </summary>
      public string Version;
      /// <summary>
      /// Copyright notation in ROI file.
      /// </summary>
      public string Copyright;

      /// <summary>
      /// Writes the information into correct Creator format as defined by Imadeus.
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
        // ProductName is written twice. ReadCreator skips the fourth line for this reason, so
        // changing this layout breaks reading.
        string text = "[Creator]\r\nProductName=" + ProductName + "\r\nVersion=" +
          Version + "\r\nProductName=" + ProductName + "\r\nCopyright=" +
          Copyright + "\r\n";
        return text;
      }
    }
    /// <summary>
    /// In this field is creator field that include data 
    /// have been created with product.
    /// </summary>
    public Creator_Field CreatorField;

    /// <summary>
    /// Number of regions. Must be on the header and in the end of the file or when writing must be corrected.
    /// </summary>
    private int Regions = 0;
    #endregion

    #region Constructors
    /// <summary>
    /// No file is open.
    /// </summary>
    public ImadeusROIFile()
    {
      Init();
    }

    /// <summary>
    /// FileName is specified.
    /// </summary>
    /// <param name="filename"></param>
    public ImadeusROIFile(string filename)
      : base(filename)
    {
      Init();
    } 
    #endregion

    #region Public methods
    /// <summary>
    /// Checks the format of the file. Return true if file is correct format.
    /// </summary>
    /// <returns></returns>
    public override bool CheckFormat()
    {
      // Missing filename is an error, but any I/O or read failure after this point counts as
      // "wrong format" and returns false.
      if (this.filename == null)
      {
        throw new TPCROIFileException("You have not given filename");
      }
      try
      {
        FileStream fileStream = new FileStream(this.filename, FileMode.Open, FileAccess.Read);
        StreamReader streamReader = new StreamReader(fileStream, new ASCIIEncoding());
        string text = streamReader.ReadToEnd();
        fileStream.Close();
        streamReader.Close();

        // A file is accepted as the Imadeus format when it has these three markers anywhere in its
        // text.
        if (!text.Contains("[Definition]")) return false;
        if (!text.Contains("XVoxelDim=")) return false;
        if (!text.Contains("XOri=")) return false;
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Writes the file. Depends on filename property.
    /// </summary>
    public override void WriteFile()
    {
      if (this.filename == null)
      {
        throw new TPCROIFileException("You have not given filename");
      }

      FileStream fileStream = new FileStream(this.filename, FileMode.Create, FileAccess.Write);
      StreamWriter streamWriter = new StreamWriter(fileStream, new ASCIIEncoding());
      // The FileStream is closed without disposing the writer, so AutoFlush makes sure every Write
      // has already reached the stream.
      streamWriter.AutoFlush = true;
      // Sections are written in the order that ReadFile expects: header, ROIs, combinations, then
      // creator.
      streamWriter.Write(WriteHeader());
      streamWriter.Write(WriteData());
      streamWriter.Write(WriteCombinations());
      streamWriter.Write(WriteCreator());
      fileStream.Close();
    }

    /// <summary>
    /// Reads files. Filename must be set before that.
    /// </summary>
    public override void ReadFile()
    {
      // CheckFormat also throws if the filename is null.
      if (!CheckFormat())
      {
        throw new TPCROIFileException("ReadFile: The file " + filename + " was not in correct Imadeus ROI format.");
      }

      this.ROIFileFormat = ROIFormat.Imadeus;
      FileStream fileStream = new FileStream(this.filename, FileMode.Open, FileAccess.Read);
      StreamReader streamReader = new StreamReader(fileStream, new ASCIIEncoding());
      string text = streamReader.ReadToEnd();
      fileStream.Close();

      string headertext = "";
      string datatext = "";
      try
      {
        // The header is everything before the first "[ROI1]" line. If that line is missing,
        // IndexOf returns -1 and Substring throws, which is reported as a format error.
        headertext = text.Substring(0, text.IndexOf("\n[ROI1]"));
        datatext = text.Substring(text.IndexOf("\n[ROI1]"));
      }
      catch (Exception)
      {
        throw new TPCROIFileException("ReadFile: The file " + filename + " was not in correct Imadeus ROI format.");
      }

      // Clears the previous VOIs, combinations and creator fields, so a second read does not add
      // onto the first.
      Init();
      ReadHeader(headertext);
      ReadData(datatext);
      // Combinations and creator are searched in the whole text, not only in the data part.
      ReadCombinations(text);
      ReadCreator(text);
    }

    /// <summary>
    /// The whole file in string format.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return WriteHeader() + WriteData() + WriteCombinations() + WriteCreator();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// en-GB uses "." as the decimal separator, so written coordinates do not depend on the
    /// machine's culture.
    /// </summary>
    static System.Globalization.CultureInfo doubleformat = new System.Globalization.CultureInfo("en-GB");

    /// <summary>
    /// Inits the class.
    /// </summary>
    private void Init()
    {
      base.Init();
      Combinations = new List<ROICombination>();
      CreatorField.Copyright = "";
      CreatorField.ProductName = "";
      CreatorField.Version = "";
      Regions = 0;
    }

    /// <summary>
    /// Writes header information into string.
    /// </summary>
    /// <returns></returns>
    private string WriteHeader()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append("[Definition]\r\n");
      // The region count written here comes from VOIs.Count. The Regions field only drives
      // reading.
      builder.Append("Regions=" + VOIs.Count + "\r\n");
      builder.Append("Image=" + Header.ImageFile + "\r\n");
      builder.Append("RawImage=" + Header.RawImage + "\r\n");
      builder.Append("Name=" + Header.Name + "\r\n");
      builder.Append("Orientation=" + Header.Orientation + "\r\n");
      builder.Append("Orient=" + Header.Orient + "\r\n");
      builder.Append("XResolution=" + Header.Resolution_X + "\r\n");
      builder.Append("YResolution=" + Header.Resolution_Y + "\r\n");
      builder.Append("ZResolution=" + Header.Resolution_Z + "\r\n");
      builder.Append("XVoxelDim=" + HelpFunctions.DoubleToStr(Header.VoxelDimension_X) + "\r\n");
      builder.Append("YVoxelDim=" + HelpFunctions.DoubleToStr(Header.VoxelDimension_Y) + "\r\n");
      builder.Append("ZVoxelDim=" + HelpFunctions.DoubleToStr(Header.VoxelDimension_Z) + "\r\n");
      builder.Append("XFlip=" + HelpFunctions.Print1_0(Header.Flip_X) + "\r\n");
      builder.Append("YFlip=" + HelpFunctions.Print1_0(Header.Flip_Y) + "\r\n");
      builder.Append("ZFlip=" + HelpFunctions.Print1_0(Header.Flip_Z) + "\r\n");
      builder.Append("XOri=" + Header.Ori_X + "\r\n");
      builder.Append("YOri=" + Header.Ori_Y + "\r\n");
      builder.Append("ZOri=" + Header.Ori_Z + "\r\n");
      builder.Append("Comment=" + Header.Comment + "\r\n\r\n");
      return builder.ToString();
    }

    /// <summary>
    /// Reads header fields from text.
    /// </summary>
    /// <param name="text"></param>
    private void ReadHeader(string text)
    {
      // The fields must appear in this order, because each lookup is passed text by ref.
      Regions = Convert.ToInt32(HelpFunctions.GetParameterFromText("Regions=", ref text));
      Header.ImageFile = HelpFunctions.GetParameterFromText("Image=", ref text);
      Header.RawImage = HelpFunctions.GetParameterFromText("RawImage=", ref text);
      Header.Name = HelpFunctions.GetParameterFromText("Name=", ref text);
      Header.Orientation = HelpFunctions.GetParameterFromText("Orientation=", ref text);
      Header.Orient = Convert.ToInt32(HelpFunctions.GetParameterFromText("Orient=", ref text));
      Header.Resolution_X = Convert.ToInt32(HelpFunctions.GetParameterFromText("XResolution=", ref text));
      Header.Resolution_Y = Convert.ToInt32(HelpFunctions.GetParameterFromText("YResolution=", ref text));
      Header.Resolution_Z = Convert.ToInt32(HelpFunctions.GetParameterFromText("ZResolution=", ref text));
      Header.VoxelDimension_X = HelpFunctions.StrToDouble(HelpFunctions.GetParameterFromText("XVoxelDim=", ref text));
      Header.VoxelDimension_Y = HelpFunctions.StrToDouble(HelpFunctions.GetParameterFromText("YVoxelDim=", ref text));
      Header.VoxelDimension_Z = HelpFunctions.StrToDouble(HelpFunctions.GetParameterFromText("ZVoxelDim=", ref text));
      // Only the exact value "1" counts as flipped. Anything else reads as false.
      Header.Flip_X = Convert.ToBoolean(HelpFunctions.GetParameterFromText("XFlip=", ref text).Equals("1"));
      Header.Flip_Y = Convert.ToBoolean(HelpFunctions.GetParameterFromText("YFlip=", ref text).Equals("1"));
      Header.Flip_Z = Convert.ToBoolean(HelpFunctions.GetParameterFromText("ZFlip=", ref text).Equals("1"));
      Header.Ori_X = Convert.ToInt32(HelpFunctions.GetParameterFromText("XOri=", ref text));
      Header.Ori_Y = Convert.ToInt32(HelpFunctions.GetParameterFromText("YOri=", ref text));
      Header.Ori_Z = Convert.ToInt32(HelpFunctions.GetParameterFromText("ZOri=", ref text));
      Header.Comment = HelpFunctions.GetParameterFromText("Comment=", ref text);
    }

    /// <summary>
    /// Reads data fields.
    /// </summary>
    /// <param name="text"></param>
    private void ReadData(string text)
    {
      if (Regions == 0)
      {
        return;
      }
      char[] cha = { ' ', ',' };

      StringReader reader = new StringReader(text);

      // Each block must start with "[ROI<n>]", numbered from 1 in file order. It is followed by
      // exactly four lines: Name, nRegion, Color and col.
      for (int i = 0; i < Regions; i++) // for structure type of ROI ... 
      {
        string[] words = this.ReadWordsFromLine(ref reader);
        if (words.Length > 0 && !words[0].Contains("[ROI" + (i + 1) + "]"))
        {
          throw new TPCROIFileException("ReadData: File was not in correct format.");
        }

        VOI voi = new VOI();
        voi.Name = HelpFunctions.GetParameterFromText("Name=", reader.ReadLine());
        int nRegions = Convert.ToInt32(HelpFunctions.GetParameterFromText("nRegion=", reader.ReadLine()));
        voi.Color = Convert.ToInt32(HelpFunctions.GetParameterFromText("Color=", reader.ReadLine()));
        voi.Col = Convert.ToInt32(HelpFunctions.GetParameterFromText("col=", reader.ReadLine()));
        voi.ZoomFactor = 1;

        for (int j = 1; j <= nRegions; j++)
        {
          string line = HelpFunctions.ReadNextLine(ref reader);
          // The line after "=" has the form "z,2,npoints, x1, y1, x2, y2, ...". The points start
          // at word 3.
          line = line.Substring(line.IndexOf("=") + 1);
          words = line.Split(cha, StringSplitOptions.RemoveEmptyEntries);

          // npoints is read from words[2] before the length check below, so a short line throws
          // here.
          int npoints = Convert.ToInt32(words[2]);
          if (words.Length > 0)
          {
            int temp_Z = Convert.ToInt32(words[0]);
            if (Header.Flip_Z)
            {
              // With the Z flip set, z becomes Resolution_Z - z. For example, 30 with a resolution
              // of 63 gives 33.
              temp_Z = Header.Resolution_Z - temp_Z;
            }

            TraceROI roi = new TraceROI(0, 0, temp_Z);
            roi.Header.ROIName = "Region" + j;
            roi.FillMethod = Fill_Method.Imadeus;
            roi.ZoomFactor = 1;
            for (int k = 0; k < npoints; k++)
            {
              double temp_x;
              if (Header.Flip_X)
              {
                temp_x = HelpFunctions.StrToDouble(words[(k * 2) + 3]);
              }
              else
              {
                // The x mirror is applied when no flip is set: x' = Resolution_X - x - 1.
                // WriteData uses the same formula, so the mapping is its own inverse.
                temp_x = Header.Resolution_X -
                  HelpFunctions.StrToDouble(words[(k * 2) + 3]) - 1;
              }
              double temp_y;
              if (!Header.Flip_Y)
              {
                // Resolution_Y - y when not flipped, and y - 1 when flipped. WriteData applies the
                // inverse of each.
                temp_y = Header.Resolution_Y -
                  HelpFunctions.StrToDouble(words[(k * 2) + 4]);
              }
              else
              {
                temp_y = HelpFunctions.StrToDouble(words[(k * 2) + 4]) - 1;
              }
              roi.AddPoint(temp_x, temp_y);
            }
            voi.Add(roi);
          }
        }
        VOIs.Add(voi);
      }
    }

    /// <summary>
    /// Writes data fields.
    /// </summary>
    /// <returns>Data as string.</returns>
    private string WriteData()
    {
      StringBuilder builder = new StringBuilder();
      int i = 1;
      foreach (VOI voi in VOIs)
      {
        builder.Append("[ROI" + i + "]\r\n");
        builder.Append(VOIToString(voi));
        i++;
      }
      return builder.ToString();
    }

    /// <summary>
    /// Changes voi into string.
    /// </summary>
    /// <param name="voi"></param>
    /// <returns></returns>
    private string VOIToString(VOI voi)
    {
      StringBuilder builder = new StringBuilder();
      builder.Append("Name=" + voi.Name + "\r\n");
      builder.Append("nRegion=" + voi.Count + "\r\n");
      builder.Append("Color=" + voi.Color + "\r\n");
      builder.Append("col=" + voi.Col + "\r\n\r\n");
      int i = 1;
      double temp_x;
      double temp_y;
      foreach (ROI roi in voi)
      {
        // The "2" fields are written as a constant, and ReadData ignores them.
        builder.Append("Region" + i + "=" + (Header.Flip_Z ? Header.Resolution_Z - roi.Z : roi.Z) + ",2," + roi.Points.Count + ", ");
        foreach (ROIPoint p in roi.Points)
        {
          if (Header.Flip_X)
          {
            temp_x = p.x;
          }
          else
          {
            temp_x = Header.Resolution_X - p.x - 1;
          }
          if (!Header.Flip_Y)
          {
            temp_y = Header.Resolution_Y - p.y;
          }
          else
          {
            temp_y = p.y + 1;
          }
          builder.Append(temp_x.ToString("f2", doubleformat) + ", " +
            temp_y.ToString("f2", doubleformat) + ", ");
        }
        // Removes the trailing ", ". A ROI with no points loses the ", " that follows its point
        // count instead.
        builder.Remove(builder.Length - 2, 2); // Remove last ", "
        builder.Append("\r\n\r\n");
        i++;
      }
      return builder.ToString();
    }

    /// <summary>
    /// Reads ROI Combinations from text.
    /// </summary>
    /// <param name="text">Text.</param>
    private void ReadCombinations(string text)
    {
      if (text.Contains("[Combinations]"))
      {
        string ctext = text.Substring(text.IndexOf("[Combinations]"));
        StringReader reader = new StringReader(ctext);
        // Skips the "[Combinations]" line itself.
        reader.ReadLine();
        bool goOn = false;
        int currentComb = 0;
        while (!goOn)
        {
          string line = reader.ReadLine();
          if (line == null)
          {
            break;
          }
          // A blank or very short line ends the section.
          if (line.Length <= 4)
          {
            return;
          }
          // Keys must run Comb0, Comb1, ... with no gaps. An entry with three words or fewer (no
          // ROIs) is skipped.
          string temp = HelpFunctions.GetParameterFromText("Comb" + currentComb + "=", line);
          if (temp.Equals("."))
          {
            return;
          }
          ROICombination roiComb = new ROICombination();
          string[] words = temp.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          // The layout is "Name 0 count roi1 roi2 ...". The ROI names start at word 3, and the
          // count field is not checked against them.
          if (words.Length > 3)
          {
            roiComb.Name = words[0];
            for (int i = 3; i < words.Length; i++)
            {
              roiComb.ROIs.Add(words[i]);
            }
            Combinations.Add(roiComb);
          }
          currentComb++;
        }
      }
    }

    /// <summary>
    /// Reads Creator field from text.
    /// </summary>
    /// <param name="text">Text.</param>
    private void ReadCreator(string text)
    {
      if (text.Contains("[Creator]"))
      {
        string ctext = text.Substring(text.IndexOf("[Creator]"));
        StringReader reader = new StringReader(ctext);
        reader.ReadLine();
        CreatorField.ProductName = HelpFunctions.GetParameterFromText("ProductName=", reader.ReadLine());
        CreatorField.Version = HelpFunctions.GetParameterFromText("Version=", reader.ReadLine());
        // Skips the duplicate ProductName line that Creator_Field.ToString writes.
        reader.ReadLine();
        CreatorField.Copyright = HelpFunctions.GetParameterFromText("Copyright=", reader.ReadLine());
      }
    }

    /// <summary>
    /// Writes the combinations.
    /// </summary>
    /// <returns>Combinations.</returns>
    private string WriteCombinations()
    {
      if (Combinations.Count > 0)
      {
        StringBuilder builder = new StringBuilder();
        builder.Append("[Combinations]\r\n");
        int count = 0;
        foreach (ROICombination roicomb in Combinations)
        {
          // Written in the layout ReadCombinations parses: name, 0, count, then the ROI names.
          builder.Append("Comb" + count + "=" + roicomb.Name + " 0 " + roicomb.ROIs.Count + " ");
          foreach (string element in roicomb.ROIs)
          {
            builder.Append(element + " ");
          }
          builder.Append("\r\n");
          count++;
        }
        builder.Append("\r\n");
        return builder.ToString();
      }
      return "";
    }

    /// <summary>
    /// Writes the Creator.
    /// </summary>
    /// <returns>Creator.</returns>
    private string WriteCreator()
    {
      return CreatorField.ToString() + "\r\n";
    }
    #endregion
    #region Protected methods

    /// <summary>
    /// Skips lines of length 0 or 1 and splits the next one on spaces and tabs. Returns null at end
    /// of text, and ReadData then fails on words.Length.
    /// </summary>
    protected string[] ReadWordsFromLine(ref StringReader reader)
    {
      string line = "";
      bool goon = true;
      char[] cha = { ' ', '\t' };
      do
      {
        line = reader.ReadLine();
        if (line == null) return null;
        line = line.Trim();
        if (line.Length <= 1)
        {
          goon = false;
        }
        else
        {
          goon = true;
        }
      } while (!goon);

      string[] words = line.Split(cha, StringSplitOptions.RemoveEmptyEntries);
      return words;
    }
    #endregion
  }
  #endregion
}
