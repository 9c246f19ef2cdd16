/*
 * Reads and writes region-of-interest files in a Vinci XML layout, turning each rectangle, ellipse
 * and polygon shape into a pixel-space ROI on one slice and back. ReadFile checks the format and
 * resets state with Init. It then tries the layout with a ParameterSection (reslice settings and
 * shapes under Use/Action/New) before the layout with top-level New shapes; either way each shape
 * goes into the single VOI in Data, which becomes the only entry in VOIs. Both readers need the
 * image resolution and voxel size, given beforehand through SetImageInformation or, for the first
 * layout only, read from the image file the XML names. The scaling fields are shared by
 * ReadImageInfo, the shape readers and the writers, and ScaleToImage and ScaleFromImage convert
 * between file coordinates and pixels with them, so WriteFile can scale Data back into the first
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security;
using ValleVik;
using System.Xml.XPath;
using ValleVik.Image;

namespace ValleVik.ROI
{
    /// <summary>
    /// Vinci ROI tiedoston lukemiseen tarkoitettu luokka.
    /// </summary>
    class VinciROIFile : ROIFile
    {
        /// <summary>
        /// The one VOI that every shape read is added to and that WriteData writes from; Init
        /// replaces it with an empty VOI, so each read starts with no shapes.
        /// </summary>
        private VOI Data;

        /// <summary>
        /// Sampling resolution of TruePixel mode, read from SetSamplingReslTP; ScaleToImage
        /// stretches stored coordinates by SamplingRes / Reso, so with the default 256 and an axis
        /// of 128 pixels the stretch around the middle 0.5 is 2.
        /// </summary>
        private int SamplingRes;
        /// <summary>
        /// Reslice offsets per axis from Reslice/Offset; ScaleToImage divides them by Reso
        /// (TruePixel) or by Reso * VoxelDimension (trilinear) to get a shift on the normalized
        /// scale where 1 spans the whole axis.
        /// </summary>
        private double OffsetX;
        private double OffsetY;
        private double OffsetZ;

        /// <summary>
        /// Slice positions per axis from Reslice/Pos; the readers divide them by SmplPixelSize *
        /// 256 to bring them to the scale of the shape coordinates, and SetSlicePos multiplies back
        /// when writing. Orthopart 0 uses PosZ, 1 uses PosY and 2 uses PosX.
        /// </summary>
        private double PosX;
        private double PosY;
        private double PosZ;

        /// <summary>
        /// Sample pixel size from Reslice/SmplPixelSize, default 1; in trilinear mode it sets the
        /// factor SmplPixelSize * 256 / (Reso * VoxelDimension), and in both modes it converts Pos
        /// values.
        /// </summary>
        private double SmplPixelSize;
        /// <summary>
        /// Chooses the scaling formula: true when SetSamplingReslTP is present (SamplingRes based),
        /// false for the trilinear form based on SmplPixelSize and voxel size. WriteData writes
        /// SetSamplingReslTP only when this is true, so a written file reads back in the same mode.
        /// </summary>
        private bool TruePixel;

        private bool imageGiven = false; // Tiedetäänkö imagen resoluutio ja voxelsize

        private double minx = double.MaxValue;
        private double maxx = double.MinValue;
        private double miny = double.MaxValue;
        private double maxy = double.MinValue;

        /**
         * Dimensioiden ja voxel size:n lukeminen tapahtuu vain jos kuvatiedoston path:in loytyy xmlstä tai jos headerin
         * vastaavat muuttujat on laitettu äsken lukaistusta kuvasta.
         */
        public VinciROIFile()
        {
            // Resolution X and Y are zeroed before Init, and because imageGiven is false Init does
            // not put them back after base.Init; the readers still need SetImageInformation or an
            // image named in the file.
            imageGiven = false;
            // Ollaan luomassa uutta vinci-tiedostoa. Kerrotaan mahdollisimman pienin luku, jotta kysytään kuvatietoja.
            Header.Resolution_X = 0;
            Header.Resolution_Y = 0;
            Init();
        }

        /// <summary>
        /// Only stores the name and resets state; nothing is read until ReadFile, which still needs
        /// image information as with the other constructor.
        /// </summary>
        public VinciROIFile(string filename)
        {
            imageGiven = false;
            this.filename = filename;
            Init();
        }

        /// <summary>
        /// Oletetaan, että ne Headerissa on jo lauatattu.
        /// </summary>
        /// <param name="image_header"></param>
        public void SetImageInformation(ImageHeader image_header)
        {
            // Copies all three axes, so every orthopart has its resolution and voxel size. Setting
            // imageGiven makes Init keep these values across the resets done by ReadFile and
            // ReadVinciXmlFile, and lets the readers skip looking for the image file; call this
            // before ReadFile.
            Header.Resolution_X = image_header.dimx;
            Header.Resolution_Y = image_header.dimy;
            Header.VoxelDimension_X = image_header.sizex; // In mm
            Header.VoxelDimension_Y = image_header.sizey; // In mm
            Header.Resolution_Z = image_header.dimz;
            Header.VoxelDimension_Z = image_header.sizez; // In mm
            imageGiven = true;
        }

        /// <summary>
        /// Ilmoittaa pikselin koon milimetreinä.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="pixelXmm"></param>
        /// <param name="pixelYmm"></param>
        public void SetImageInformation(int width, int height, double pixelXmm, double pixelYmm)
        {
            // Only X and Y are set: Resolution_Z and VoxelDimension_Z keep whatever Header holds,
            // yet the readers use them for the slice of orthopart 0 and for the vertical axis of
            // orthoparts 1 and 2. imageGiven is still set, so Init keeps all six header values.
            Header.Resolution_X = width;
            Header.Resolution_Y = height;
            Header.VoxelDimension_X = pixelXmm; // In mm
            Header.VoxelDimension_Y = pixelYmm; // In mm
            imageGiven = true;
        }

        /// <summary>
        /// Skaalaa annettua arvoa niin, että resoluutiolla Reso, offsetilla Offset ja voxelDimensionilla VoxelDimension
        /// relatiivinen koordinaatti pysyy muuttumattomana.
        /// </summary>
        private double ScaleToImage(double value, int Reso, double VoxelDimension, double Offset, bool flip)
        {
            // TruePixel mode stretches the coordinate around 0.5 by s = SamplingRes / Reso and
            // shifts it by Offset / Reso * s. Example with SamplingRes 256, Reso 128, Offset 0: s
            // = 2, a stored 0.25 becomes (0.25 - 0.5) * 2 + 0.5 = 0 and 0.75 becomes 1, so the
            // middle half of the stored range covers the whole axis.
            if (TruePixel)
            {
                // Reso is promoted to double here, so a Reso of 0 gives infinity or NaN rather
                // than an exception.
                double s = (double)SamplingRes / Reso;
                value -= 0.5;
                value *= s;
                value += 0.5;
                value += Offset / Reso * s;
            }
            else
            {
                // Trilinear mode compares 256 sample pixels of SmplPixelSize with the image's
                // extent Reso * VoxelDimension on this axis. Example: SmplPixelSize 1, Reso 128,
                // VoxelDimension 2 gives s = 1, so 0.25 stays 0.25. Here the offset's sign follows
                // flip, unlike in the TruePixel branch.
                double s = (SmplPixelSize * 256) / (Reso * VoxelDimension);
                double tmp = (s * (value - 0.5));
                tmp += 0.5;

                if (flip) tmp -= Offset / (Reso * VoxelDimension);
                else tmp += Offset / (Reso * VoxelDimension);

                value = tmp;
            }

            // The normalized value becomes pixels, and a flipped axis counts from the far end:
            // with Reso 128, 0.25 gives 32, or 96 when flipped.
            value *= Reso;
            if (flip) value = Reso - value;
            return value;
        }

        /// <summary>
        /// The inverse of ScaleToImage: turns a pixel position on an axis of Reso pixels back into
        /// the stored coordinate that ScaleToImage, with the same settings, turns into that
        /// position. The steps of ScaleToImage are undone in reverse order.
        /// </summary>
        private double ScaleFromImage(double value, int Reso, double VoxelDimension, double Offset, bool flip)
        {
            // Example, TruePixel with SamplingRes 256, Reso 128, Offset 0: pixel 0 gives 0 / 128 =
            // 0, then (0 - 0.5) / 2 + 0.5 = 0.25, which is the value that ScaleToImage maps to 0.
            if (flip) value = Reso - value;
            value /= Reso;
            if (TruePixel)
            {
                double s = (double)SamplingRes / Reso;
                value -= Offset / Reso * s;
                value -= 0.5;
                value /= s;
                value += 0.5;
            }
            else
            {
                double s = (SmplPixelSize * 256) / (Reso * VoxelDimension);
                // The offset sign follows flip just as in ScaleToImage, so the two stay inverse
                // for both flipped and unflipped axes.
                if (flip) value += Offset / (Reso * VoxelDimension);
                else value -= Offset / (Reso * VoxelDimension);
                value = (value - 0.5) / s + 0.5;
            }
            return value;
        }

        /// <summary>
        /// Scales a position on a slice of the given orthopart back the way the readers scale it:
        /// the horizontal axis unflipped on X (Y for orthopart 2), the vertical axis flipped on Y
        /// (Z for orthoparts 1 and 2).
        /// </summary>
        private double ScaleFromSlice(double value, int orthopart, bool vertical)
        {
            // Vertical coordinates map to Y for orthopart 0 and to Z for any other value, always
            // flipped. Horizontal ones map to Y for orthopart 2 and to X otherwise, never flipped.
            // This matches readEllipse for every orthopart, and readRect and readPolygon for
            // orthoparts 0 to 2.
            if (vertical) return (orthopart == 0) ? ScaleFromImage(value, Header.Resolution_Y, Header.VoxelDimension_Y, OffsetY, true)
                : ScaleFromImage(value, Header.Resolution_Z, Header.VoxelDimension_Z, OffsetZ, true);
            return (orthopart == 2) ? ScaleFromImage(value, Header.Resolution_Y, Header.VoxelDimension_Y, OffsetY, false)
                : ScaleFromImage(value, Header.Resolution_X, Header.VoxelDimension_X, OffsetX, false);
        }

        /// <summary>
        /// Puts slice z of a shape of the given orthopart in its Pos entry, at the middle of the
        /// slice so that the int cast in the readers gives z back. Pos holds one slice per
        /// orthopart for the whole file, so a later shape's slice replaces an earlier one's.
        /// </summary>
        private void SetSlicePos(int orthopart, int z)
        {
            // The readers turn the stored value back into z + 0.5, and their int cast then gives z
            // even after small rounding errors. Multiplying by SmplPixelSize * 256 undoes the
            // division the readers apply to Pos, and orthopart 0 is flipped as it is there. An
            // orthopart other than 0, 1 or 2 changes no Pos.
            if (orthopart == 0) PosZ = ScaleFromImage(z + 0.5, Header.Resolution_Z, Header.VoxelDimension_Z, OffsetZ, true) * SmplPixelSize * 256;
            if (orthopart == 1) PosY = ScaleFromImage(z + 0.5, Header.Resolution_Y, Header.VoxelDimension_Y, OffsetY, false) * SmplPixelSize * 256;
            if (orthopart == 2) PosX = ScaleFromImage(z + 0.5, Header.Resolution_X, Header.VoxelDimension_X, OffsetX, false) * SmplPixelSize * 256;
        }

        public void ToProjectFile(string filename)
        {
        }

        /// <summary>
        /// Kirjoitetaan XML-tiedostoon.
        /// </summary>
        public override void WriteFile()
        {
            // A missing filename throws before anything is created; FileMode.Create replaces an
            // existing file.
            if (filename == null) throw new TPCROIFileException("You have not given filename");
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            // AutoFlush passes each Write straight to the FileStream. The writer itself is never
            // flushed or closed, so without it buffered text would be lost when fs is closed.
            // ASCIIEncoding turns characters outside ASCII, for example in ROI names, into '?'.
            StreamWriter sw = new StreamWriter(fs, new ASCIIEncoding());
            sw.AutoFlush = true;
            WriteData(ref sw);
            fs.Close();
        }
        /// <summary>
        /// Tarkastetaan, onko tiedosto Vinci-tiedosto. Metodi ei toimi tarkalleen kaikkien saman tyyppisten tiedostojen kanssa.
        /// </summary>
        public override bool CheckFormat()
        {
            // A missing filename or file throws; anything else that goes wrong, including XML that
            // does not parse, makes the result false.
            if (filename == null) throw new TPCROIFileException("You have not given filename");
            if (!File.Exists(filename)) throw new TPCROIFileException("Cannot find ROI file: " + filename);
            FileStream fs;
            bool b = false;
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                XPathDocument doc = new XPathDocument(fs);
                XPathNavigator navigator = doc.CreateNavigator();

                // The first layout is recognized by its ProjectInfo/File element; the Matches test
                // on Current, not the result of MoveNext, decides whether the element is there.
                navigator.MoveToRoot();
                XPathNodeIterator nodeit = navigator.Select("/VinciXMLXchange/ProjectInfo/File");
                nodeit.MoveNext();
                if (nodeit.Current.Matches("/VinciXMLXchange/ProjectInfo/File"))
                {
                    b = true;
                }

                // The second layout is recognized by a top-level New, and either test alone is
                // enough. A file with a ParameterSection but no ProjectInfo/File is rejected here,
                // even though ReadVinciHeaderFile could read it.
                navigator.MoveToRoot();
                nodeit = navigator.Select("/VinciXMLXchange/New");
                nodeit.MoveNext();
                if (nodeit.Current.Matches("/VinciXMLXchange/New"))
                {
                    b = true;
                }

                fs.Close();
            }
            catch (Exception)
            {
                b = false;
            }
            return b;
        }
        /// <summary>
        /// Luetaan Vinci-tiedosto.
        /// </summary>
        public override void ReadFile()
        {
            // CheckFormat runs first, so a missing file or an unknown layout fails with its own
            // message before any state is reset.
            if (!CheckFormat()) throw new TPCROIFileException("Vinci file was not in correct format.");
            // Init empties Data and resets the scaling fields while keeping image information
            // given earlier, so reading twice does not mix shapes or settings.
            Init();
            try
            {
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                XPathDocument doc = new XPathDocument(fs);
                XPathNavigator navigator = doc.CreateNavigator();

                // ReadVinciHeaderFile returns false only when its New elements are absent, and
                // only then is the top-level New layout tried.
                bool headerFileRead = ReadVinciHeaderFile(navigator);
                if (!headerFileRead)
                {
                    headerFileRead = ReadVinciXmlFile(navigator);
                }

                // Reaching this means the file passed CheckFormat through its ProjectInfo/File but
                // has neither kind of New element.
                if (!headerFileRead)
                {
                    throw new TPCROIFileException("Vinci file was not in correct format.");
                }

                fs.Close();

                Console.WriteLine("X-alue = (" + minx + " - " + maxx + ")  Välimatka = " + (maxx - minx));
                Console.WriteLine("Y-alue = (" + miny + " - " + maxy + ")  Välimatka = " + (maxy - miny));

            }
            catch (Exception e)
            {
                // Every failure inside is rewrapped as TPCROIFileException with the inner
                // exception's text appended. This includes missing image information and the plain
                // Exception thrown for an unknown shape type.
                throw new TPCROIFileException("Cannot open file. File is not in correct format. " + e);
            }


            // VOIs is replaced by a new list holding only Data, so a read yields exactly one VOI
            // with all of the file's shapes.
            VOIs = new List<VOI>();
            VOIs.Add(Data);

        }

        public override string ToString()
        {
            return "e";
        }

        #region private_methods

        private void Init()
        {
            // Header's image values are copied before base.Init and put back only when imageGiven
            // is true. Image information given through SetImageInformation or read from the image
            // file therefore survives whatever base.Init does to Header.
            int xres = Header.Resolution_X;
            int yres = Header.Resolution_Y;
            double xVox = Header.VoxelDimension_X;
            double yVox = Header.VoxelDimension_Y;
            int zres = Header.Resolution_Z;
            double zVox = Header.VoxelDimension_Z;

            base.Init();

            if (imageGiven)
            {
                Header.Resolution_X = xres;
                Header.Resolution_Y = yres;
                Header.VoxelDimension_X = xVox;
                Header.VoxelDimension_Y = yVox;
                Header.Resolution_Z = zres;
                Header.VoxelDimension_Z = zVox;
            }



            // Defaults: TruePixel mode with SamplingRes 256, no offsets, Pos 0 and SmplPixelSize
            // 1. ReadImageInfo switches to trilinear mode when SetSamplingReslTP is absent; the
            // top-level New layout carries no settings and keeps these defaults.
            Data = new VOI();
            SamplingRes = 256;
            OffsetX = 0;
            OffsetY = 0;
            OffsetZ = 0;
            PosX = 0;
            PosY = 0;
            PosZ = 0;
            SmplPixelSize = 1;

            TruePixel = true;
        }

        private bool TryToReadImageDimensions(XPathNavigator navigator)
        {
            // Returns false when the XML names no image file or the image is not Analyze75, DICOM
            // or Ecat7; otherwise the image is read in full and its dimensions and voxel sizes
            // fill Header. Exceptions from reading the image reach ReadFile.
            Console.WriteLine("You have not given image dimension information. Trying to read those from image file...");

            navigator.MoveToRoot();
            XPathNodeIterator nodeit = navigator.Select("/VinciXMLXchange/ProjectInfo/File");

            nodeit.MoveNext();
            if (nodeit.Current.Matches("/VinciXMLXchange/ProjectInfo/File"))
            {
                string imageFilePath = nodeit.Current.Value;

                string currentFileDir = Path.GetDirectoryName(filename);
                // The path in the XML is taken relative to the ROI file's directory and joined
                // with a backslash.
                string imageFile = currentFileDir + "\\" + imageFilePath;
                Console.WriteLine("Image file path in header file:" + imageFile);

                FileType fileType = ImageFile.ResolveFileFormat(imageFile);
                ImageFile ecatFile;
                if (fileType == FileType.Analyze75)
                {
                    ecatFile = new Analyze75File(imageFile);
                }
                else if (fileType == FileType.DICOM)
                {
                    ecatFile = new DicomFile(imageFile);
                }
                else if (fileType == FileType.Ecat7)
                {
                    ecatFile = new Ecat7File(imageFile);
                }
                else
                {
                    return false;
                }
                Console.WriteLine("Image file recognized to " + fileType);

                if (ecatFile == null)
                {
                    return false;
                }
                else
                {
                    // The image must be read before its header values are copied.
                    ecatFile.ReadFile();
                    
                    // Aseta kuvan headerissa olevat tiedot.
                    Header.Resolution_X = ecatFile.header.dimx;
                    Header.Resolution_Y = ecatFile.header.dimy;
                    Header.Resolution_Z = ecatFile.header.dimz;

                    Header.VoxelDimension_X = ecatFile.header.sizex; // In mm
                    Header.VoxelDimension_Y = ecatFile.header.sizey; // In mm
                    Header.VoxelDimension_Z = ecatFile.header.sizez; // In mm

                    // imageGiven stays true for later reads with this instance, so Init keeps
                    // these values and the image file is not read again.
                    imageGiven = true;
                }
            }
            else
            {
                return false;
            }
            Console.WriteLine("Image width and height information retrieved succesfully.");

            return true;
        }

        private bool ReadVinciHeaderFile(XPathNavigator navigator)
        {
            // Returns false when no ParameterSection/Use/Action/New exists, which lets ReadFile
            // try the other layout.
            navigator.MoveToRoot();
            XPathNodeIterator nodeit = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New");
            nodeit.MoveNext();
            if (nodeit.Current.Matches("/VinciXMLXchange/ParameterSection/Use/Action/New"))
            {
                // Selecting again gives an iterator that has not moved yet, so the loop in
                // ReadGeometry starts at the first New; MoveNext had already advanced the first
                // iterator onto it.
                nodeit = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New");
            }
            else
            {
                return false;
            }

            // Image information is needed before any shape is scaled; when none was given it must
            // come from the image file, or reading fails.
            if (!imageGiven)
            {
                bool imageDimensionsRead;
                imageDimensionsRead = TryToReadImageDimensions(navigator);
                if (!imageDimensionsRead)
                {
                    throw new TPCROIFileException("You have not given image information. Reading of Vinci ROIs need image info.");
                }
            }

            // ReadImageInfo must run before ReadGeometry, because the shape readers scale with the
            // sampling, offset and Pos values it sets.
            ReadImageInfo(navigator);
            ReadGeometry(nodeit);

            return true;
        }

        private void ReadImageInfo(XPathNavigator navigator)
        {
            // The presence of SetSamplingReslTP, not its value, picks TruePixel mode; its text
            // must be an integer or Convert.ToInt32 throws. Without it SamplingRes keeps its
            // default, and the trilinear formula does not read it.
            XPathNodeIterator nodeit = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New/Create/ImageSettings/OtherSettings/SetSamplingReslTP");
            nodeit.MoveNext();
            if (nodeit.Current.Matches("/VinciXMLXchange/ParameterSection/Use/Action/New/Create/ImageSettings/OtherSettings/SetSamplingReslTP"))
            {
                Console.WriteLine("File is TruePixel file.");
                nodeit = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New/Create/ImageSettings/OtherSettings/SetSamplingReslTP");
                nodeit.MoveNext();
                SamplingRes = Convert.ToInt32(nodeit.Current.Value);
                TruePixel = true;
            }
            else
            {
                Console.WriteLine("File is Trilinear file.");
                TruePixel = false;
            }

            // Reslice needs Offset, SmplPixelSize and Pos children of space-separated numbers:
            // three each (X, Y, Z) for Offset and Pos, and at least one for SmplPixelSize, of
            // which only the first counts. A missing child or too few numbers make this throw, and
            // ReadFile rewraps the exception.
            nodeit = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New/Create/ImageSettings/Reslice");
            nodeit.MoveNext();

            string node = nodeit.Current.SelectSingleNode("Offset").Value;
            string[] parts = node.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            OffsetX = HelpFunctions.StrToDouble(parts[0]);
            OffsetY = HelpFunctions.StrToDouble(parts[1]);
            OffsetZ = HelpFunctions.StrToDouble(parts[2]);

            node = nodeit.Current.SelectSingleNode("SmplPixelSize").Value;
            parts = node.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            SmplPixelSize = HelpFunctions.StrToDouble(parts[0]);

            node = nodeit.Current.SelectSingleNode("Pos").Value;
            parts = node.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            PosX = HelpFunctions.StrToDouble(parts[0]);
            PosY = HelpFunctions.StrToDouble(parts[1]);
            PosZ = HelpFunctions.StrToDouble(parts[2]);

            Console.WriteLine("OffsetX=" + OffsetX);
            Console.WriteLine("OffsetY=" + OffsetY);
            Console.WriteLine("OffsetZ=" + OffsetZ);
            Console.WriteLine("PosX=" + PosX);
            Console.WriteLine("SmplPixelSize=" + SmplPixelSize);
        }

        private bool ReadVinciXmlFile(XPathNavigator navigator)
        {
            // This layout names no image file, so image information must have been given through
            // SetImageInformation or an earlier read; otherwise it throws.
            if (!imageGiven)
            {
                throw new TPCROIFileException("Cannot read vinci file. You have not given image dimension information.");
            }
            navigator.MoveToRoot();
            XPathNodeIterator nodeit = navigator.Select("/VinciXMLXchange/New");
            nodeit.MoveNext();
            if (nodeit.Current.Matches("/VinciXMLXchange/New"))
            {
                // Selected again for the same reason as in ReadVinciHeaderFile: the loop in
                // ReadGeometry must start at the first New.
                nodeit = navigator.Select("/VinciXMLXchange/New");
            }
            else
            {
                return false;
            }

            // Init resets Data and all scaling settings to their defaults, since this layout has
            // no reslice settings. Because imageGiven is true here, Header's image values are
            // kept.
            Init();
            ReadGeometry(nodeit);
            return true;
        }

        private void ReadGeometry(XPathNodeIterator nodes)
        {
            // Each New is dispatched on Target/Type, and the first New without a Target ends the
            // loop, so shapes after it are ignored. The ImageSettings New that WriteData writes
            // last relies on this. An unknown type throws a plain Exception, and a Target without
            // Type throws a NullReferenceException.
            foreach (XPathNavigator nav in nodes)
            {
                XPathNavigator n = nav.SelectSingleNode("Target");
                if (n == null) break;
                string type = n.SelectSingleNode("Type").Value;
                Console.WriteLine(type);
                if (type.Equals("Roi2DRect")) readRect(nav);
                else if (type.Equals("Roi2DEllipse")) readEllipse(nav);
                else if (type.Equals("Roi2DPolygon")) readPolygon(nav);
                else throw new Exception();

            }

        }

        /// <summary>
        /// Lukee suorakaiteen
        /// </summary>
        /// <param name="element"></param>
        private void readRect(XPathNavigator element)
        {
            // A New without Create is skipped and adds no shape. SetRectName, SetOrthoPart,
            // SetPaintFilled, SetRotation and SetRectGeometry must all exist, or reading throws.
            XPathNavigator n = element.SelectSingleNode("Create");
            if (n == null) return;

            string name = n.SelectSingleNode("SetRectName").Value;
            string orthopart = n.SelectSingleNode("SetOrthoPart").Value;
            string paintfilled = n.SelectSingleNode("SetPaintFilled").Value;
            double angle = HelpFunctions.StrToDouble(n.SelectSingleNode("SetRotation").Value);
            string NodeGeometry = n.SelectSingleNode("SetRectGeometry").Value;
            // The geometry is two corners, x1 y1 x2 y2, on the normalized scale. An odd count
            // throws, fewer than four numbers throw at the indexing below, and numbers after the
            // fourth are ignored.
            string[] xypair = NodeGeometry.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            if (xypair.Length % 2 == 1) throw new TPCROIFileException("File was not in correct format.");

            // These defaults (one pixel, no offset, no flip, Transaxial, slice position 0) stay in
            // effect when SetOrthoPart is not exactly "0", "1" or "2".
            int xres = 1; double xvoxsize = 1; double xoffset = 0; bool xflip = false;
            int yres = 1; double yvoxsize = 1; double yoffset = 0; bool yflip = false;
            int zres = 1; double zvoxsize = 1; double zoffset = 0; bool zflip = false;

            double pos = 0;
            Slice.Direction dir = Slice.Direction.Transaxial;
            // Orthopart 0 is transaxial: X across, Y down and flipped, and the slice from PosZ on
            // a flipped Z axis.
            if (orthopart.Equals("0"))
            {
                xres = Header.Resolution_X;
                xvoxsize = Header.VoxelDimension_X;
                xoffset = OffsetX;
                xflip = false;
                yres = Header.Resolution_Y;
                yvoxsize = Header.VoxelDimension_Y;
                yoffset = OffsetY;
                yflip = true;
                // Resolution_Z and VoxelDimension_Z come from SetImageInformation or from the
                // image file.
                zres = Header.Resolution_Z;
                zvoxsize = Header.VoxelDimension_Z;
                zoffset = OffsetZ;
                zflip = true;

                pos = PosZ;
                dir = Slice.Direction.Transaxial;
            }

            // Orthopart 1 is coronal: X across, Z down and flipped, and the slice from PosY on an
            // unflipped Y axis.
            if (orthopart.Equals("1"))
            {
                xres = Header.Resolution_X;
                xvoxsize = Header.VoxelDimension_X;
                xoffset = OffsetX;
                xflip = false;
                yres = Header.Resolution_Z;
                yvoxsize = Header.VoxelDimension_Z;
                yoffset = OffsetZ;
                yflip = true;
                zres = Header.Resolution_Y;
                zvoxsize = Header.VoxelDimension_Y;
                zoffset = OffsetY;
                zflip = false;

                pos = PosY;
                dir = Slice.Direction.Coronal;
            }

            // Orthopart 2 is sagittal: Y across, Z down and flipped, and the slice from PosX on an
            // unflipped X axis.
            if (orthopart.Equals("2"))
            {
                xres = Header.Resolution_Y;
                xvoxsize = Header.VoxelDimension_Y;
                xoffset = OffsetY;
                xflip = false;
                yres = Header.Resolution_Z;
                yvoxsize = Header.VoxelDimension_Z;
                yoffset = OffsetZ;
                yflip = true;
                zres = Header.Resolution_X;
                zvoxsize = Header.VoxelDimension_X;
                zoffset = OffsetX;
                zflip = false;

                pos = PosX;
                dir = Slice.Direction.Sagittal;
            }

            double x1 = ScaleToImage(HelpFunctions.StrToDouble(xypair[0]), xres, xvoxsize, xoffset, xflip);
            double y1 = ScaleToImage(HelpFunctions.StrToDouble(xypair[1]), yres, yvoxsize, yoffset, yflip);
            double x2 = ScaleToImage(HelpFunctions.StrToDouble(xypair[2]), xres, xvoxsize, xoffset, xflip);
            double y2 = ScaleToImage(HelpFunctions.StrToDouble(xypair[3]), yres, yvoxsize, yoffset, yflip);


            // The smaller coordinate on each axis becomes the top-left, so the rectangle is the
            // same whichever corner comes first, also after flipping reverses Y. Example: x1 40
            // and x2 20 give x 20, w 20 and centre 30.
            double x = x1;
            double y = y1;
            if (x2 < x1) x = x2;
            if (y2 < y1) y = y2;

            double w = Math.Abs(x2 - x1);
            double h = Math.Abs(y2 - y1);

            RectangleROI roi = new RectangleROI(x + w / 2, y + h / 2, w, h);
            roi.CoordinateSystem = Coordinate_System.Pixel;
            roi.FillMethod = Fill_Method.Imadeus;
            roi.Header.ROIName = name;
            roi.Angle = angle;

            // Pos is divided by SmplPixelSize * 256 to match the geometry scale, scaled on the
            // slice axis and truncated to a slice index. Example, TruePixel, SamplingRes 256,
            // orthopart 0, Resolution_Z 64, PosZ 140, SmplPixelSize 1, no offset: 0.546875
            // stretched by 4 around 0.5 gives 0.6875, which times 64 is 44 and flipped gives Z 20.
            // Pos is file-wide, so every shape of one orthopart gets the same slice.
            roi.Z = (int)ScaleToImage(pos / (SmplPixelSize * 256), zres, zvoxsize, zoffset, zflip); ;
            roi.Header.Direction = dir;
            Data.Add(roi);
        }

        private void readEllipse(XPathNavigator element)
        {
            // Reads an ellipse the way readRect reads a rectangle: the same required children, two
            // corners of the bounding box, the same axes per orthopart and the same defaults for
            // other orthopart values.
            XPathNavigator n = element.SelectSingleNode("Create");
            if (n == null) return;

            string name = n.SelectSingleNode("SetEllipseName").Value;
            string paintfilled = n.SelectSingleNode("SetPaintFilled").Value;
            double angle = HelpFunctions.StrToDouble(n.SelectSingleNode("SetRotation").Value);
            string NodeGeometry = n.SelectSingleNode("SetEllipseGeometry").Value;
            string orthopart = n.SelectSingleNode("SetOrthoPart").Value;
            string[] xypair = NodeGeometry.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            if (xypair.Length % 2 == 1) throw new TPCROIFileException("File was not in correct format.");

            int xres = 1; double xvoxsize = 1; double xoffset = 0;
            int yres = 1; double yvoxsize = 1; double yoffset = 0;
            int zres = 1; double zvoxsize = 1; double zoffset = 0; bool zflip = false;

            double pos = 0;
            Slice.Direction dir = Slice.Direction.Transaxial;
            if (orthopart.Equals("0"))
            {
                xres = Header.Resolution_X;
                xvoxsize = Header.VoxelDimension_X;
                xoffset = OffsetX;
                yres = Header.Resolution_Y;
                yvoxsize = Header.VoxelDimension_Y;
                yoffset = OffsetY;
                zres = Header.Resolution_Z;
                zvoxsize = Header.VoxelDimension_Z;
                zoffset = OffsetZ;
                zflip = true;

                pos = PosZ;
                dir = Slice.Direction.Transaxial;
            }

            if (orthopart.Equals("1"))
            {
                xres = Header.Resolution_X;
                xvoxsize = Header.VoxelDimension_X;
                xoffset = OffsetX;
                yres = Header.Resolution_Z;
                yvoxsize = Header.VoxelDimension_Z;
                yoffset = OffsetZ;
                zres = Header.Resolution_Y;
                zvoxsize = Header.VoxelDimension_Y;
                zoffset = OffsetY;
                zflip = false;

                pos = PosY;
                dir = Slice.Direction.Coronal;
            }

            if (orthopart.Equals("2"))
            {
                xres = Header.Resolution_Y;
                xvoxsize = Header.VoxelDimension_Y;
                xoffset = OffsetY;
                yres = Header.Resolution_Z;
                yvoxsize = Header.VoxelDimension_Z;
                yoffset = OffsetZ;
                zres = Header.Resolution_X;
                zvoxsize = Header.VoxelDimension_X;
                zoffset = OffsetX;
                zflip = false;

                pos = PosX;
                dir = Slice.Direction.Sagittal;
            }

            // The flips are fixed here instead of chosen per orthopart: X is never flipped and Y
            // always is, which equals readRect's choice for orthoparts 0 to 2.
            double x1 = ScaleToImage(HelpFunctions.StrToDouble(xypair[0]), xres, xvoxsize, xoffset, false);
            double y1 = ScaleToImage(HelpFunctions.StrToDouble(xypair[1]), yres, yvoxsize, yoffset, true);
            double x2 = ScaleToImage(HelpFunctions.StrToDouble(xypair[2]), xres, xvoxsize, xoffset, false);
            double y2 = ScaleToImage(HelpFunctions.StrToDouble(xypair[3]), yres, yvoxsize, yoffset, true);


            double x = x1;
            double y = y1;
            if (x2 < x1) x = x2;
            if (y2 < y1) y = y2;

            double w = Math.Abs(x2 - x1);
            double h = Math.Abs(y2 - y1);

            // The ellipse is given by its box's centre and size; example corners y1 90 and y2 50
            // give y 50, h 40 and centre 70.
            EllipseROI roi = new EllipseROI(x + w / 2, y + h / 2, w, h);
            roi.CoordinateSystem = Coordinate_System.Pixel;
            roi.FillMethod = Fill_Method.Imadeus;
            roi.Header.ROIName = name;
            roi.Angle = angle;

            // The slice is found as in readRect, from the file-wide Pos of this orthopart.
            roi.Z = (int)ScaleToImage(pos / (SmplPixelSize * 256), zres, zvoxsize, zoffset, zflip);
            roi.Header.Direction = dir;
            Data.Add(roi);
        }

        private void readPolygon(XPathNavigator element)
        {
            // SetPolygonName, SetPaintFilled, SetRotation and SetOrthoPart must exist. The
            // TraceROI is set up before its points are known, and its position is set once all
            // points are read.
            XPathNavigator n = element.SelectSingleNode("Create");
            if (n == null) return;

            string name = n.SelectSingleNode("SetPolygonName").Value;
            string paintfilled = n.SelectSingleNode("SetPaintFilled").Value;
            double angle = HelpFunctions.StrToDouble(n.SelectSingleNode("SetRotation").Value);
            string orthopart = n.SelectSingleNode("SetOrthoPart").Value;
            TraceROI roi = new TraceROI();
            roi.CoordinateSystem = Coordinate_System.Pixel;
            roi.FillMethod = Fill_Method.Imadeus;
            roi.Header.ROIName = name;
            roi.Angle = angle;

            int xres = 1; double xvoxsize = 1; double xoffset = 0; bool xflip = false;
            int yres = 1; double yvoxsize = 1; double yoffset = 0; bool yflip = false;
            int zres = 1; double zvoxsize = 1; double zoffset = 0; bool zflip = false;

            double pos = 0;
            Slice.Direction dir = Slice.Direction.Transaxial;
            if (orthopart.Equals("0"))
            {
                xres = Header.Resolution_X;
                xvoxsize = Header.VoxelDimension_X;
                xoffset = OffsetX;
                xflip = false;
                yres = Header.Resolution_Y;
                yvoxsize = Header.VoxelDimension_Y;
                yoffset = OffsetY;
                yflip = true;
                zres = Header.Resolution_Z;
                zvoxsize = Header.VoxelDimension_Z;
                zoffset = OffsetZ;
                zflip = true;

                pos = PosZ;
                dir = Slice.Direction.Transaxial;
            }

            if (orthopart.Equals("1"))
            {
                xres = Header.Resolution_X;
                xvoxsize = Header.VoxelDimension_X;
                xoffset = OffsetX;
                xflip = false;
                yres = Header.Resolution_Z;
                yvoxsize = Header.VoxelDimension_Z;
                yoffset = OffsetZ;
                yflip = true;
                zres = Header.Resolution_Y;
                zvoxsize = Header.VoxelDimension_Y;
                zoffset = OffsetY;
                zflip = false;

                pos = PosY;
                dir = Slice.Direction.Coronal;
            }

            if (orthopart.Equals("2"))
            {
                xres = Header.Resolution_Y;
                xvoxsize = Header.VoxelDimension_Y;
                xoffset = OffsetY;
                xflip = false;
                yres = Header.Resolution_Z;
                yvoxsize = Header.VoxelDimension_Z;
                yoffset = OffsetZ;
                yflip = true;
                zres = Header.Resolution_X;
                zvoxsize = Header.VoxelDimension_X;
                zoffset = OffsetX;
                zflip = false;

                pos = PosX;
                dir = Slice.Direction.Sagittal;
            }

            double minx = 0;
            double maxx = 0;
            double miny = Double.MaxValue;
            double maxy = Double.MaxValue;
            double tempminx = Double.MaxValue;
            double tempmaxx = Double.MinValue;
            double tempminy = Double.MaxValue;
            double tempmaxy = Double.MinValue;
            List<double> xPoints = new List<double>();
            List<double> yPoints = new List<double>();

            // Each Point must hold exactly one "x y" pair or a plain Exception is thrown. The
            // points are scaled like rectangle corners, and their bounding box is tracked.
            XPathNodeIterator nodeit = n.Select("SetPolygonGeometry/Point");
            foreach (XPathNavigator p in nodeit)
            {
                if (p == null) break;
                String point = p.Value;
                String[] xypair = point.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (xypair.Length != 2) throw new Exception();
                double x = ScaleToImage(HelpFunctions.StrToDouble(xypair[0]), xres, xvoxsize, xoffset, xflip);
                double y = ScaleToImage(HelpFunctions.StrToDouble(xypair[1]), yres, yvoxsize, yoffset, yflip);
                xPoints.Add(x);
                yPoints.Add(y);
                if (x > tempmaxx)
                    tempmaxx = x;
                if (y > tempmaxy)
                    tempmaxy = y;
                if (x < tempminx)
                    tempminx = x;
                if (y < tempminy)
                    tempminy = y;

            }
            // The polygon's position is the centre of the bounding box of its scaled points, and
            // each point is stored relative to it. Example: x values 10, 30 and 20 give centre 20
            // and relative x -10, 10 and 0. With no points the starting extremes MaxValue and
            // MinValue sum to 0, so X and Y become 0 and the polygon stays empty.
            minx = tempminx;
            maxx = tempmaxx;
            miny = tempminy;
            maxy = tempmaxy;
            minx = (maxx + minx) / 2;
            miny = (maxy + miny) / 2;

            for (int i = 0; i < xPoints.Count; i++)
            {
                roi.AddPoint(xPoints[i] - minx, yPoints[i] - miny);
            }
            roi.X = minx;
            roi.Y = miny;
            // The slice is found as in readRect, from the file-wide Pos of this orthopart.
            roi.Z = (int)ScaleToImage(pos / (SmplPixelSize * 256), zres, zvoxsize, zoffset, zflip);
            roi.Header.Direction = dir;
            Data.Add(roi);
        }

        private void WriteData(ref StreamWriter writer)
        {
            // Writing uses the header layout, the one whose reader takes the reslice settings and
            // the slice positions; CheckFormat accepts it by its ProjectInfo/File entry. The file
            // can be read back once image information has been given or that entry names the
            // image.
            writer.Write("<VinciXMLXchange><Version>0.10</Version>\r\n");
            // Escaping keeps characters such as < and & valid in XML; TryToReadImageDimensions
            // later reads this value as a path relative to the written file's directory.
            writer.Write("<ProjectInfo><File>" + SecurityElement.Escape(Header.ImageFile) + "</File></ProjectInfo>\r\n");
            writer.Write("<ParameterSection><Use><Action>\r\n");
            // Shapes are written in Data's order, and a ROI that is none of TraceROI, EllipseROI
            // or RectangleROI gives no output. Each Write method also updates Pos for its
            // orthopart, so the last shape of an orthopart sets the slice that all shapes of that
            // orthopart get when the file is read back.
            foreach (ROI roi in Data)
            {
                if (roi is TraceROI) WritePolygon(ref writer, roi as TraceROI);
                if (roi is EllipseROI) WriteEllipse(ref writer, roi as EllipseROI);
                if (roi is RectangleROI) WriteRectangle(ref writer, roi as RectangleROI);
            }
            // The settings that the shapes were scaled with come after the shapes, because
            // ReadGeometry stops at the first New without a Target. Pos holds the slices that the
            // Write methods above set.
            writer.Write("<New><Create><ImageSettings>\r\n");
            // On reading, the presence of this element alone selects TruePixel mode, so it is left
            // out in trilinear mode.
            if (TruePixel) writer.Write("\t<OtherSettings><SetSamplingReslTP>" + SamplingRes + "</SetSamplingReslTP></OtherSettings>\r\n");
            // Offset, SmplPixelSize and Pos are written space-separated in the X, Y, Z order that
            // ReadImageInfo splits them in.
            writer.Write("\t<Reslice><Offset>" + HelpFunctions.DoubleToStr(OffsetX) + " " + HelpFunctions.DoubleToStr(OffsetY) + " " + HelpFunctions.DoubleToStr(OffsetZ) + "</Offset>");
            writer.Write("<SmplPixelSize>" + HelpFunctions.DoubleToStr(SmplPixelSize) + "</SmplPixelSize>");
            writer.Write("<Pos>" + HelpFunctions.DoubleToStr(PosX) + " " + HelpFunctions.DoubleToStr(PosY) + " " + HelpFunctions.DoubleToStr(PosZ) + "</Pos></Reslice>\r\n");
            writer.Write("</ImageSettings></Create></New>\r\n");
            writer.Write("</Action></Use></ParameterSection>\r\n");
            writer.WriteLine("</VinciXMLXchange>");
        }

        private void WriteEllipse(ref StreamWriter writer, EllipseROI roi)
        {
            StringBuilder builder = new StringBuilder();
            int orthopart = 0;
            // Any direction other than Coronal or Sagittal is written as orthopart 0.
            if (roi.Header.Direction == Slice.Direction.Transaxial) orthopart = 0;
            if (roi.Header.Direction == Slice.Direction.Coronal) orthopart = 1;
            if (roi.Header.Direction == Slice.Direction.Sagittal) orthopart = 2;

            // ReadGeometry dispatches on the Target block. The fixed display settings after the
            // name are the same for every shape; of them, readEllipse needs SetPaintFilled to
            // exist and uses the name, orthopart, rotation and geometry.
            builder.Append("<New>\r\n\t<Target>\r\n");
            builder.Append("\t\t<Type>Roi2DEllipse</Type>\r\n");
            builder.Append("\t\t<Name>Roi2DEllipse</Name>\r\n");
            builder.Append("\t</Target>\r\n");
            builder.Append("\t<Create>\r\n");
            builder.Append("\t\t<SetEllipseName>" + SecurityElement.Escape(roi.Header.ROIName) + "</SetEllipseName>\r\n");
            builder.Append("\t\t<SetValidWithin>On</SetValidWithin>\r\n");
            builder.Append("\t\t<SetPaintFilled>On</SetPaintFilled>\r\n");
            builder.Append("\t\t<SetPaintBorder>On</SetPaintBorder>\r\n");
            builder.Append("\t\t<SetEvaluate_On>On</SetEvaluate_On>\r\n");

            builder.Append("\t\t<SetOrthoPart>" + orthopart + "</SetOrthoPart>\r\n");

            builder.Append("\t\t<SetColorIndex>5</SetColorIndex>\r\n");
            builder.Append("\t\t<SetSelected>-1</SetSelected>\r\n");
            builder.Append("\t\t<SetListType>ImageList</SetListType>\r\n");
            builder.Append("\t\t<SetColorRef>0xff00ff</SetColorRef>\r\n");
            // The rotation is written unchanged, just as the readers take it without scaling.
            builder.Append("\t\t<SetRotation>" + HelpFunctions.DoubleToStr(roi.Angle) + "</SetRotation>\r\n");
            builder.Append("\t\t<DisplaySizeDuringLastMove>256 256</DisplaySizeDuringLastMove>\r\n");

            // The corners and the slice are scaled back the way the readers scale them.
            double w = roi.ShapeWidth;
            double h = roi.ShapeHeight;
            // The corners are the centre minus and plus half the size, so centre X 30 with width
            // 20 gives pixel corners 20 and 40 before scaling. Because the vertical axis is
            // flipped, the top corner ends up with the larger stored Y; the readers take the
            // smaller value either way.
            string x = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.X - w / 2, orthopart, false));
            string y = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.Y - h / 2, orthopart, true));
            string r = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.X + w / 2, orthopart, false));
            string s = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.Y + h / 2, orthopart, true));
            // The slice goes into Pos rather than the shape's own XML, so it comes out in the
            // ImageSettings block written after all shapes.
            SetSlicePos(orthopart, roi.Z);

            builder.Append("");
            builder.Append("\t\t<SetEllipseGeometry>" + x + " " + y + " " + r + " " + s);

            builder.Append("</SetEllipseGeometry>\r\n");

            builder.Append("\t</Create>\r\n");
            builder.Append("</New>\r\n");
            writer.Write(builder.ToString());
        }

        private void WriteRectangle(ref StreamWriter writer, RectangleROI roi)
        {
            // Uses the same orthopart mapping, fixed settings and corner layout as WriteEllipse,
            // with the rectangle's tag names.
            StringBuilder builder = new StringBuilder();
            int orthopart = 0;
            if (roi.Header.Direction == Slice.Direction.Transaxial) orthopart = 0;
            if (roi.Header.Direction == Slice.Direction.Coronal) orthopart = 1;
            if (roi.Header.Direction == Slice.Direction.Sagittal) orthopart = 2;

            builder.Append("<New>\r\n\t<Target>\r\n");
            builder.Append("\t\t<Type>Roi2DRect</Type>\r\n");
            builder.Append("\t\t<Name>Roi2DRect</Name>\r\n");
            builder.Append("\t</Target>\r\n");
            builder.Append("\t<Create>\r\n");
            builder.Append("\t\t<SetRectName>" + SecurityElement.Escape(roi.Header.ROIName) + "</SetRectName>\r\n");
            builder.Append("\t\t<SetValidWithin>On</SetValidWithin>\r\n");
            builder.Append("\t\t<SetPaintFilled>On</SetPaintFilled>\r\n");
            builder.Append("\t\t<SetPaintBorder>On</SetPaintBorder>\r\n");
            builder.Append("\t\t<SetEvaluate_On>On</SetEvaluate_On>\r\n");

            builder.Append("\t\t<SetOrthoPart>" + orthopart + "</SetOrthoPart>\r\n");

            builder.Append("\t\t<SetColorIndex>5</SetColorIndex>\r\n");
            builder.Append("\t\t<SetSelected>-1</SetSelected>\r\n");
            builder.Append("\t\t<SetListType>ImageList</SetListType>\r\n");
            builder.Append("\t\t<SetColorRef>0xff00ff</SetColorRef>\r\n");
            builder.Append("\t\t<SetRotation>" + HelpFunctions.DoubleToStr(roi.Angle) + "</SetRotation>\r\n");
            builder.Append("\t\t<DisplaySizeDuringLastMove>256 256</DisplaySizeDuringLastMove>\r\n");

            // Scaled back, with the slice, as in WriteEllipse.
            double w = roi.ShapeWidth;
            double h = roi.ShapeHeight;
            // Reading back rebuilds the same centre and size from these corners, up to
            // floating-point rounding, as long as Header and the scaling settings do not change.
            string x = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.X - w / 2, orthopart, false));
            string y = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.Y - h / 2, orthopart, true));
            string r = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.X + w / 2, orthopart, false));
            string s = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.Y + h / 2, orthopart, true));
            SetSlicePos(orthopart, roi.Z);

            builder.Append("");
            builder.Append("\t\t<SetRectGeometry>" + x + " " + y + " " + r + " " + s);

            builder.Append("</SetRectGeometry>\r\n");

            builder.Append("\t</Create>\r\n");
            builder.Append("</New>\r\n");
            writer.Write(builder.ToString());
        }

        private void WritePolygon(ref StreamWriter writer, TraceROI roi)
        {
            // Written like WriteEllipse, except that the geometry is one Point element per
            // original point; the extra SetAutoName and SetShowPointHandles elements are not read
            // back.
            StringBuilder builder = new StringBuilder();
            int orthopart = 0;
            if (roi.Header.Direction == Slice.Direction.Transaxial) orthopart = 0;
            if (roi.Header.Direction == Slice.Direction.Coronal) orthopart = 1;
            if (roi.Header.Direction == Slice.Direction.Sagittal) orthopart = 2;

            builder.Append("<New>\r\n\t<Target>\r\n");
            builder.Append("\t\t<Type>Roi2DPolygon</Type>\r\n");
            builder.Append("\t\t<Name>Roi2DPolygon</Name>\r\n");
            builder.Append("\t</Target>\r\n");
            builder.Append("\t<Create>\r\n");
            builder.Append("\t\t<SetPolygonName>" + SecurityElement.Escape(roi.Header.ROIName) + "</SetPolygonName>\r\n");
            builder.Append("\t\t<SetAutoName/>\r\n");
            builder.Append("\t\t<SetValidWithin>On</SetValidWithin>\r\n");
            builder.Append("\t\t<SetPaintFilled>On</SetPaintFilled>\r\n");
            builder.Append("\t\t<SetPaintBorder>On</SetPaintBorder>\r\n");
            builder.Append("\t\t<SetEvaluate_On>On</SetEvaluate_On>\r\n");

            builder.Append("\t\t<SetOrthoPart>" + orthopart + "</SetOrthoPart>\r\n");

            builder.Append("\t\t<SetColorIndex>5</SetColorIndex>\r\n");
            builder.Append("\t\t<SetShowPointHandles>On</SetShowPointHandles>\r\n");
            builder.Append("\t\t<SetSelected>-1</SetSelected>\r\n");
            builder.Append("\t\t<SetListType>ImageList</SetListType>\r\n");
            builder.Append("\t\t<SetColorRef>0xff00ff</SetColorRef>\r\n");
            builder.Append("\t\t<SetRotation>" + HelpFunctions.DoubleToStr(roi.Angle) + "</SetRotation>\r\n");
            builder.Append("\t\t<DisplaySizeDuringLastMove>256 256</DisplaySizeDuringLastMove>\r\n");

            // Scaled back, with the slice, as in WriteEllipse.
            SetSlicePos(orthopart, roi.Z);
            builder.Append("\t\t<SetPolygonGeometry>\r\n");
            // The original points are relative to the polygon's own position, so X and Y are
            // added to them.
            foreach (ROIPoint p in roi.OriginalPoints)
            {
                // Each point goes back to absolute pixels, then to stored coordinates. On reading,
                // readPolygon takes the bounding-box centre as the position, so X and Y come back
                // as that centre, which need not equal roi.X and roi.Y, while the absolute points
                // stay where they were.
                builder.Append("\t\t\t<Point>" + HelpFunctions.DoubleToStr(ScaleFromSlice(p.x + roi.X, orthopart, false)) + " " + HelpFunctions.DoubleToStr(ScaleFromSlice(p.y + roi.Y, orthopart, true)) + "</Point>\r\n");
            }
            builder.Append("\t\t</SetPolygonGeometry>\r\n");

            builder.Append("\t</Create>\r\n");
            builder.Append("</New>\r\n");
            writer.Write(builder.ToString());
        }

        #endregion
    }
}
