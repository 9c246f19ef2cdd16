/*
 * Reads and writes regions drawn on an image as XML: rectangles, ellipses and polygons, each lying
 * on one slice of a transaxial, coronal or sagittal view, collected into a single VOI. ReadFile
 * lets CheckFormat accept the file first. It then tries the header layout, whose shapes sit under
 * ParameterSection/Use/Action/New and whose reslice settings (sampling mode, offsets, pixel size,
 * slice positions) are read before the shapes. Failing that, it reads the plain layout, with New
 * elements directly under the root, using default settings. Both readers turn stored coordinates
 * into pixels with ScaleToImage, which needs the image's dimensions and voxel sizes. These come
 * from SetImageInformation or, in the header layout only, from the image file the header names.
 * WriteFile writes the header layout and maps pixels back through ScaleFromImage, so the readers
 * turn the written values into the same pixel positions; the fields hold the settings for the
 * whole file and are shared by reading and writing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Security;
using System.Collections.Generic;

using ValleVik.Image;

namespace ValleVik.ROI {
    /// <summary>
    /// Holds one VOI, Data, to which each shape reader adds and over which WriteData walks;
    /// ReadFile publishes it as the only entry of VOIs.
    /// </summary>
    class VinciROIFile : ROIFile {
        /// <summary>
        /// Replaced by a new, empty VOI on each Init, so a second ReadFile does not keep the shapes
        /// of the first.
        /// </summary>
        VOI Data;
        /// <summary>
        /// Sampling resolution of the TruePixel mode, read from SetSamplingReslTP, 256 after Init;
        /// ScaleToImage divides it by the axis size, so 256 on a 128-pixel axis doubles every
        /// distance from the centre.
        /// </summary>
        int SamplingRes;
        /// <summary>
        /// Reslice offsets for the image X, Y and Z axes, read from Reslice/Offset; ScaleToImage
        /// applies each as a shift after scaling and ScaleFromImage removes it.
        /// </summary>
        double OffsetX, OffsetY, OffsetZ;
        /// <summary>
        /// Slice positions from Reslice/Pos: PosZ gives the slice of transaxial shapes, PosY of
        /// coronal and PosX of sagittal ones; the readers divide them by SmplPixelSize*256 before
        /// scaling, and SetSlicePos multiplies back.
        /// </summary>
        double PosX, PosY, PosZ;
        /// <summary>
        /// Read from Reslice/SmplPixelSize, 1 after Init; it sets the scale in trilinear mode and,
        /// in both modes, divides the slice positions.
        /// </summary>
        double SmplPixelSize;
        /// <summary>
        /// True after Init or when SetSamplingReslTP is present, choosing the TruePixel branch of
        /// the scaling; false selects trilinear scaling, and WriteData then leaves
        /// SetSamplingReslTP out so the file reads back in the same mode.
        /// </summary>
        bool TruePixel;
        /// <summary>
        /// Set once the image dimensions and voxel sizes are in Header, from SetImageInformation or
        /// from the image file; Init keeps those header values only while this is true, and
        /// ReadVinciXmlFile refuses to run without it.
        /// </summary>
        bool imageGiven;
        double minx = double.MaxValue, maxx = double.MinValue, miny = double.MaxValue, maxy = double.MinValue;

        /// <summary>
        /// Starts with zero X and Y resolution and no image information, so a read needs
        /// SetImageInformation or an image named in the header; without a filename, CheckFormat and
        /// WriteFile throw.
        /// </summary>
        public VinciROIFile() {
            imageGiven = false;
            this.Header.Resolution_X = 0;
            this.Header.Resolution_Y = 0;
            Init();
        }
        /// <summary>
        /// Image information may still be given later with SetImageInformation, since ReadFile runs
        /// Init again and Init keeps it.
        /// </summary>
        public VinciROIFile(string filename) {
            imageGiven = false;
            this.filename = filename;
            Init();
        }

        /// <summary>
        /// Copies all three dimensions and voxel sizes; because imageGiven becomes true, the Init
        /// inside ReadFile keeps them.
        /// </summary>
        public void SetImageInformation(ImageHeader image_header) {
            Header.Resolution_X = image_header.dimx;
            Header.Resolution_Y = image_header.dimy;
            Header.VoxelDimension_X = image_header.sizex;
            Header.VoxelDimension_Y = image_header.sizey;
            Header.Resolution_Z = image_header.dimz;
            Header.VoxelDimension_Z = image_header.sizez;
            imageGiven = true;
        }
        /// <summary>
        /// Sets only the in-plane sizes; Resolution_Z and VoxelDimension_Z keep their old values,
        /// yet every shape's slice and the vertical axis of coronal and sagittal shapes are scaled
        /// with them.
        /// </summary>
        public void SetImageInformation(int width, int height, double pixelXmm, double pixelYmm) {
            Header.Resolution_X = width;
            Header.Resolution_Y = height;
            Header.VoxelDimension_X = pixelXmm;
            Header.VoxelDimension_Y = pixelYmm;
            imageGiven = true;
        }
        /// <summary>
        /// Turns a stored coordinate on one axis into a pixel position on an axis of Reso pixels:
        /// the value is a fraction around the centre 0.5, stretched by the mode's scale, shifted by
        /// the offset, multiplied by Reso and mirrored when flip is set.
        /// </summary>
        double ScaleToImage(double value, int Reso, double VoxelDimension, double Offset, bool flip) {
            // Example: SamplingRes 256 and Reso 128 give scale 2; with no offset, 0.75 becomes
            // 0.25*2+0.5 = 1.0, then 128 pixels, or 0 if flipped. With Offset 0 the centre 0.5
            // maps to Reso/2 either way.
            if (TruePixel) {
                double scale = (double)SamplingRes / (double)Reso;
                value -= 0.5;
                value *= scale;
                value += 0.5;
                value += Offset / Reso * scale;
            } else {
                double scale2 = SmplPixelSize * 256d / (Reso * VoxelDimension);
                double val2 = scale2 * (value - 0.5);
                val2 += 0.5;
                // On flipped axes the offset fraction is subtracted, so that after the mirror
                // below it still moves the pixel position up by Offset/VoxelDimension, as on
                // unflipped axes.
                if (flip)
                    val2 -= Offset / (Reso * VoxelDimension);
                else
                    val2 += Offset / (Reso * VoxelDimension);
                value = val2;
            }
            // Both branches leave a fraction of the axis; this turns it into pixels, and the
            // mirror maps, for example, 96 of 128 to 32.
            value *= (double)Reso;
            if (flip) {
                value = (double)Reso - value;
            }
            return value;
        }
        /// <summary>
        /// The inverse of ScaleToImage: turns a pixel position on an axis of Reso pixels back into
        /// the stored coordinate that ScaleToImage, with the same settings, turns into that
        /// position. The steps of ScaleToImage are undone in reverse order.
        /// </summary>
        double ScaleFromImage(double value, int Reso, double VoxelDimension, double Offset, bool flip) {
            if (flip) {
                value = (double)Reso - value;
            }
            // With Reso 0 this double division gives infinity or NaN rather than throwing; a zero
            // VoxelDimension or SmplPixelSize below does the same.
            value /= (double)Reso;
            // Example, undoing the one in ScaleToImage: pixel 0 on a flipped 128-pixel axis
            // becomes 128, then 1.0, then (1.0-0.5)/2+0.5 = 0.75 with scale 2.
            if (TruePixel) {
                double scale = (double)SamplingRes / (double)Reso;
                value -= Offset / Reso * scale;
                value -= 0.5;
                value /= scale;
                value += 0.5;
            } else {
                double scale2 = SmplPixelSize * 256d / (Reso * VoxelDimension);
                if (flip)
                    value += Offset / (Reso * VoxelDimension);
                else
                    value -= Offset / (Reso * VoxelDimension);
                value = (value - 0.5) / scale2 + 0.5;
            }
            return value;
        }
        /// <summary>
        /// Scales a position on a slice of the given ortho part back the way the readers scale it:
        /// the horizontal axis unflipped on X (Y for ortho part 2), the vertical axis flipped on Y
        /// (Z for ortho parts 1 and 2).
        /// </summary>
        double ScaleFromSlice(double value, int orthoPart, bool vertical) {
            // The writers pass only ortho parts 0, 1 and 2, so the non-matching branches stand for
            // ortho part 1, and for ortho part 0 on the horizontal axis.
            if (vertical)
                return (orthoPart == 0) ? ScaleFromImage(value, Header.Resolution_Y, Header.VoxelDimension_Y, OffsetY, true)
                    : ScaleFromImage(value, Header.Resolution_Z, Header.VoxelDimension_Z, OffsetZ, true);
            return (orthoPart == 2) ? ScaleFromImage(value, Header.Resolution_Y, Header.VoxelDimension_Y, OffsetY, false)
                : ScaleFromImage(value, Header.Resolution_X, Header.VoxelDimension_X, OffsetX, false);
        }
        /// <summary>
        /// Puts slice z of a shape of the given ortho part in its Pos entry, at the middle of the
        /// slice so that the int cast in the readers gives z back. Pos holds one slice per ortho
        /// part for the whole file, so a later shape's slice replaces an earlier one's.
        /// </summary>
        void SetSlicePos(int orthoPart, int z) {
            // Example: z = 10 becomes 10.5, is scaled back to a stored fraction and multiplied by
            // SmplPixelSize*256 because the readers divide Pos by that; reading gives 10.5 again,
            // which the cast truncates to 10.
            if (orthoPart == 0)
                PosZ = ScaleFromImage(z + 0.5, Header.Resolution_Z, Header.VoxelDimension_Z, OffsetZ, true) * SmplPixelSize * 256.0d;
            if (orthoPart == 1)
                PosY = ScaleFromImage(z + 0.5, Header.Resolution_Y, Header.VoxelDimension_Y, OffsetY, false) * SmplPixelSize * 256.0d;
            if (orthoPart == 2)
                PosX = ScaleFromImage(z + 0.5, Header.Resolution_X, Header.VoxelDimension_X, OffsetX, false) * SmplPixelSize * 256.0d;
        }


        public void ToProjectFile(string filename) {
        }

        /// <summary>
        /// Writes the header layout from WriteData to filename; FileMode.Create replaces any
        /// existing file of that name.
        /// </summary>
        public override void WriteFile() {
            if (filename == null)
                throw new TPCROIFileException("You have not given filename");
            FileStream outputFile = new FileStream(filename, FileMode.Create, FileAccess.Write);
            // ASCIIEncoding writes any non-ASCII character of a name or path as '?'.
            StreamWriter writer = new StreamWriter(outputFile, new ASCIIEncoding());
            // Only the FileStream is closed below, not the writer, so AutoFlush makes each Write
            // reach the stream before that close.
            writer.AutoFlush = true;
            WriteData(ref writer);
            outputFile.Close();
        
        }
        /// <summary>
        /// Accepts a file that parses as XML and has a ProjectInfo/File element or a New element
        /// directly under the root. Anything thrown inside the try, such as a parse error, yields
        /// false; a null filename or a missing file throws instead.
        /// </summary>
        public override bool CheckFormat() {
            if (filename == null)
                throw new TPCROIFileException("You have not given filename");
            if (!File.Exists(filename))
                throw new TPCROIFileException("Cannot find ROI file: " + filename);
            bool returnvalue=false;
            try {
                FileStream input = new FileStream(filename, FileMode.Open, FileAccess.Read);
                XPathDocument document = LoadDocument(input);
                XPathNavigator navigator = document.CreateNavigator();
                navigator.MoveToRoot();
                XPathNodeIterator nodes = navigator.Select("/VinciXMLXchange/ProjectInfo/File");
                nodes.MoveNext();
                // The result of MoveNext is not used; Matches decides whether Current is a node of
                // that path.
                if (nodes.Current.Matches("/VinciXMLXchange/ProjectInfo/File"))
                    returnvalue=true;
                navigator.MoveToRoot();
                // The two tests are or-ed: the second can turn the result true but never back to
                // false.
                nodes = navigator.Select("/VinciXMLXchange/New");			
                nodes.MoveNext();
                if (nodes.Current.Matches("/VinciXMLXchange/New"))
                    returnvalue=true;
                input.Close();
            } catch (Exception) { returnvalue=false;}
            return returnvalue;
        }

        /// <summary>
        /// Anything thrown while reading, including the readers' own errors, is rethrown as
        /// TPCROIFileException carrying the original exception's text; a CheckFormat failure is
        /// thrown before that wrapping.
        /// </summary>
        public override void ReadFile() {
            if (!CheckFormat())
                throw new TPCROIFileException("Vinci file was not in correct format.");
            // Discards the settings and shapes of any earlier read; image information given before
            // survives because Init keeps it while imageGiven is set.
            Init();
            try {
                FileStream input = new FileStream(filename, FileMode.Open, FileAccess.Read);
                XPathDocument document = LoadDocument(input);
                XPathNavigator navigator = document.CreateNavigator();
                // The header layout is tried first; without its ParameterSection New it returns
                // false, and the plain layout is tried, which throws unless image information was
                // given.
                bool found = ReadVinciHeaderFile(navigator);
                if (!found)
                    found = ReadVinciXmlFile(navigator);
                if (!found)
                    throw new TPCROIFileException("Vinci file was not in correct format.");
                input.Close();
                Console.WriteLine("X-alue = ("+ minx+" - "+maxx+")  Välimatka = "+(maxx-minx));
                Console.WriteLine("Y-alue = ("+ miny+" - "+maxy+")  Välimatka = "+(maxy-miny));
            } catch (Exception e) {
                throw new TPCROIFileException("Cannot open file. File is not in correct format. "+e);
            }
            VOIs = new List<VOI>();
            VOIs.Add(Data);
        }


        public override string ToString() {
            return "e";
        }


        #region private functions
        /// <summary>
        /// Parses the stream into a read-only XPath document; a DOCTYPE is skipped without error
        /// and, with no resolver, nothing outside the stream is loaded.
        /// </summary>
        XPathDocument LoadDocument(Stream input)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            return new XPathDocument(XmlReader.Create(input, settings));
        }
        /// <summary>
        /// Resets everything a read depends on: a new empty Data, TruePixel mode with SamplingRes
        /// 256, zero offsets and slice positions, and SmplPixelSize 1. The header's dimensions and
        /// voxel sizes are saved first and put back after base.Init when imageGiven, so image
        /// information given earlier survives; otherwise whatever base.Init leaves is kept.
        /// </summary>
        void Init()
        {
            int w = Header.Resolution_X;
            int h = Header.Resolution_Y;
            double vw = Header.VoxelDimension_X;
            double vh = Header.VoxelDimension_Y;
            int d = Header.Resolution_Z;
            double vd = Header.VoxelDimension_Z;
            base.Init();
            if (imageGiven)
            {
                Header.Resolution_X = w;
                Header.Resolution_Y = h;
                Header.VoxelDimension_X = vw;
                Header.VoxelDimension_Y = vh;
                Header.Resolution_Z = d;
                Header.VoxelDimension_Z = vd;
            }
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
        /// <summary>
        /// Used by the header layout when no image information was given: opens the image named in
        /// ProjectInfo/File and copies its three dimensions and voxel sizes into Header. Returns
        /// false when there is no File element or the format is not Analyze 7.5, DICOM or ECAT;
        /// errors from reading the image reach ReadFile.
        /// </summary>
        bool TryToReadImageDimensions(XPathNavigator navigator)
        {
            Console.WriteLine("You have not given image dimension information. Trying to read those from image file...");
            navigator.MoveToRoot();
            XPathNodeIterator nodes = navigator.Select("/VinciXMLXchange/ProjectInfo/File");
            nodes.MoveNext();
            if (nodes.Current.Matches("/VinciXMLXchange/ProjectInfo/File"))
            {
                string imageFile = nodes.Current.Value;
                // The File value is taken relative to the ROI file's folder; for example a ROI
                // file data\a.xml with File img.v gives data\img.v.
                string imagepath = Path.GetDirectoryName(filename) + "\\" + imageFile;
                Console.WriteLine("Image file path in header file:" + imagepath);
                FileType ft = ImageFile.ResolveFileFormat(imagepath);
                ImageFile image;
                if (ft == FileType.Analyze75)
                    image = new Analyze75File(imagepath);
                else if (ft == FileType.DICOM)
                    image = new DicomFile(imagepath);
                else if (ft == FileType.ECAT)
                    image = new Ecat7File(imagepath);
                else
                    return false;
                Console.WriteLine("Image file recognized to " + ft);
                if (image == null)
                    return false;
                image.ReadFile();
                Header.Resolution_X = image.header.dimx;
                Header.Resolution_Y = image.header.dimy;
                Header.Resolution_Z = image.header.dimz;
                Header.VoxelDimension_X = image.header.sizex;
                Header.VoxelDimension_Y = image.header.sizey;
                Header.VoxelDimension_Z = image.header.sizez;
                // Later ReadFile calls keep these values through Init and do not open the image
                // again.
                imageGiven = true;
            }
            else
                return false;
            Console.WriteLine("Image width and height information retrieved succesfully.");
            return true;
        }
        // Reads file as Vinci Header file. This is normally XML file which is found in file system (r04 file)
        bool ReadVinciHeaderFile(XPathNavigator navigator)
        {
            // Returns false with no state changed when there is no New under
            // ParameterSection/Use/Action, so ReadFile can try the plain layout.
            navigator.MoveToRoot();
            XPathNodeIterator nodes = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New");
            nodes.MoveNext();
            if (nodes.Current.Matches("/VinciXMLXchange/ParameterSection/Use/Action/New"))
                nodes = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New");
            else
                return false;
            // Image information is needed before any shape is scaled; with none given, the image
            // named in the file is read, and if that fails the read stops.
            if (!imageGiven && !TryToReadImageDimensions(navigator))
                throw new TPCROIFileException("You have not given image information. Reading of Vinci ROIs need image info.");
            // Settings before shapes: ScaleToImage and the slice positions read the fields that
            // ReadImageInfo fills.
            ReadImageInfo(navigator);
            ReadGeometry(nodes);
            return true;
        }
        /// <summary>
        /// Takes the settings from the first matching ImageSettings under any Action New.
        /// SetSamplingReslTP selects TruePixel mode with its value; without it the mode is
        /// trilinear and SamplingRes keeps its Init value.
        /// </summary>
        void ReadImageInfo(XPathNavigator navigator)
        {
            //image info
            XPathNodeIterator nodes = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New/Create/ImageSettings/OtherSettings/SetSamplingReslTP");
            nodes.MoveNext();
            if (nodes.Current.Matches("/VinciXMLXchange/ParameterSection/Use/Action/New/Create/ImageSettings/OtherSettings/SetSamplingReslTP"))
            {
                Console.WriteLine("File is TruePixel file.");
                nodes = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New/Create/ImageSettings/OtherSettings/SetSamplingReslTP");
                nodes.MoveNext();
                // Convert.ToInt32 throws on a value that is not an integer, such as 256.0, which
                // ReadFile reports as a format error.
                SamplingRes = Convert.ToInt32(nodes.Current.Value);
                TruePixel = true;
            }
            else
            { // trilinear 
                Console.WriteLine("File is Trilinear file.");
                TruePixel = false;
            }
            
            nodes = navigator.Select("/VinciXMLXchange/ParameterSection/Use/Action/New/Create/ImageSettings/Reslice");
            nodes.MoveNext();
            // A missing Offset, SmplPixelSize or Pos element makes .Value throw on null, and fewer
            // than three numbers in Offset or Pos give an index error; ReadFile reports both as
            // TPCROIFileException.
            string temp = nodes.Current.SelectSingleNode("Offset").Value;
            string[] StrOffset = temp.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            OffsetX = HelpFunctions.StrToDouble(StrOffset[0]);
            OffsetY = HelpFunctions.StrToDouble(StrOffset[1]);
            OffsetZ = HelpFunctions.StrToDouble(StrOffset[2]);
            temp = nodes.Current.SelectSingleNode("SmplPixelSize").Value;
            StrOffset = temp.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Only the first number counts, so "2 2 2" gives 2.
            SmplPixelSize = HelpFunctions.StrToDouble(StrOffset[0]);
            temp = nodes.Current.SelectSingleNode("Pos").Value;
            StrOffset = temp.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            PosX = HelpFunctions.StrToDouble(StrOffset[0]);
            PosY = HelpFunctions.StrToDouble(StrOffset[1]);
            PosZ = HelpFunctions.StrToDouble(StrOffset[2]);
            Console.WriteLine("OffsetX=" + OffsetX);
            Console.WriteLine("OffsetY=" + OffsetY);
            Console.WriteLine("OffsetZ=" + OffsetZ);
            Console.WriteLine("PosX=" + PosX);
            Console.WriteLine("SmplPixelSize=" + SmplPixelSize);
        }
        /// <summary>
        /// Reads the plain layout, whose New elements sit directly under the root. The image check
        /// comes before the layout check, so without image information this throws even for a file
        /// that has no root New.
        /// </summary>
        bool ReadVinciXmlFile(XPathNavigator navigator)
        {
            if (!imageGiven)
                throw new TPCROIFileException("Cannot read vinci file. You have not given image dimension information.");
            navigator.MoveToRoot();
            XPathNodeIterator nodes = navigator.Select("/VinciXMLXchange/New");
            nodes.MoveNext();
            if (nodes.Current.Matches("/VinciXMLXchange/New"))
                nodes = navigator.Select("/VinciXMLXchange/New");
            else
                return false;
            // There are no reslice settings here, so Init leaves the defaults: TruePixel at 256,
            // zero offsets, and slice position 0 for every ortho part. Image information is kept
            // since imageGiven is true.
            Init();
            ReadGeometry(nodes);
            return true;
        }
        /// <summary>
        /// Dispatches each New to the reader for its Target/Type and stops at the first New without
        /// a Target, so everything after it is ignored. An unknown type or a missing Type element
        /// throws and ends the whole read through ReadFile.
        /// </summary>
        void ReadGeometry(XPathNodeIterator nodes)
        {
            foreach (XPathNavigator element in nodes)
            {
                XPathNavigator target = element.SelectSingleNode("Target");
                if (target == null)
                    break;
                string type = target.SelectSingleNode("Type").Value;
                Console.WriteLine(type);
                if (type.Equals("Roi2DRect"))
                    readRect(element);
                else if (type.Equals("Roi2DEllipse"))
                    readEllipse(element);
                else if (type.Equals("Roi2DPolygon"))
                    readPolygon(element);
                else
                    throw new Exception();
            }
        }
        /// <summary>
        /// Builds a RectangleROI in pixel coordinates from the first four numbers of
        /// SetRectGeometry. A New without Create is skipped, and SetPaintFilled is read but not
        /// used for the ROI.
        /// </summary>
        void readRect(XPathNavigator element) // read svidget Rect type of element from Jakkuo 
        {
            XPathNavigator create = element.SelectSingleNode("Create");
            if (create == null)
                return;
            string name = create.SelectSingleNode("SetRectName").Value;
            string ortho_part = create.SelectSingleNode("SetOrthoPart").Value;
            bool fill = create.SelectSingleNode("SetPaintFilled").Value.Equals("On");
            double angle = HelpFunctions.StrToDouble(create.SelectSingleNode("SetRotation").Value);

            string geometry = create.SelectSingleNode("SetRectGeometry").Value;
            string[] StrPoints = geometry.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // An odd count is rejected; a count of two passes this test and fails at StrPoints[3]
            // instead, which ReadFile reports in the same way.
            if (StrPoints.Length % 2 == 1) 	throw new TPCROIFileException("File was not in correct format.");
            // Defaults used when SetOrthoPart is none of 0, 1 or 2: one-pixel axes of unit size,
            // no offsets or flips, slice position 0 and the transaxial direction.
            int resX = 1;
            double voxX = 1;
            double offsetX = 0;
            bool flipX=false;
            int resY = 1;
            double voxY = 1;
            double offsetY = 0;
            bool flipY = false;
            int resZ = 1;
            double voxZ = 1;
            double offsetZ = 0;
            bool flipZ = false;
            double posZ = 0;
            Slice.Direction dir=Slice.Direction.Transaxial;
            // Each ortho part maps the shape's horizontal, vertical and slice axes onto image
            // axes: 0 (transaxial) uses X, Y and Z; 1 (coronal) uses X, Z and Y; 2 (sagittal) uses
            // Y, Z and X. The vertical axis is flipped in all three; the slice axis only for
            // transaxial.
            if (ortho_part.Equals("0"))
            {
                resX = Header.Resolution_X;
                voxX = Header.VoxelDimension_X;
                offsetX = this.OffsetX;
                flipX=false;
                resY = Header.Resolution_Y;
                voxY = Header.VoxelDimension_Y;
                offsetY = this.OffsetY;
                flipY = true;
                resZ = Header.Resolution_Z;
                voxZ = Header.VoxelDimension_Z;
                offsetZ = this.OffsetZ;
                flipZ = true;
                posZ = this.PosZ;
                dir = Slice.Direction.Transaxial;
            }
            if (ortho_part.Equals("1"))
            {
                resX = Header.Resolution_X;
                voxX = Header.VoxelDimension_X;
                offsetX = this.OffsetX;
                flipX=false;
                resY = Header.Resolution_Z;
                voxY = Header.VoxelDimension_Z;
                offsetY = this.OffsetZ;
                flipY = true;
                resZ = Header.Resolution_Y;
                voxZ = Header.VoxelDimension_Y;
                offsetZ = this.OffsetY;
                flipZ = false;
                posZ = this.PosY;
                dir = Slice.Direction.Coronal;
            }
            if (ortho_part.Equals("2"))
            {
                resX = Header.Resolution_Y;
                voxX = Header.VoxelDimension_Y;
                offsetX = this.OffsetY;
                flipX=false;
                resY = Header.Resolution_Z;
                voxY = Header.VoxelDimension_Z;
                offsetY = this.OffsetZ;
                flipY = true;
                resZ = Header.Resolution_X;
                voxZ = Header.VoxelDimension_X;
                offsetZ = this.OffsetX;
                flipZ = false;
                posZ = this.PosX;
                dir = Slice.Direction.Sagittal;
            }
            // Numbers 0 and 1 are the start corner and 2 and 3 the stop corner, each scaled on its
            // own axis.
            double StartX = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[0]), resX, voxX, offsetX, flipX);
            double StartY = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[1]), resY, voxY, offsetY, flipY);
            double StopX = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[2]), resX, voxX, offsetX, flipX);
            double StopY = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[3]), resY, voxY, offsetY, flipY);
            // The corners may come in either order, and the vertical flip reverses them, so the
            // smaller of each pair becomes the lower corner. Example: start (10, 40) and stop (30,
            // 20) in pixels give corner (10, 20), size 20 by 20 and centre (20, 30).
            double x1 = StartX; double y1 = StartY;
            if (StopX < StartX) x1 = StopX;
            if (StopY < StartY) y1 = StopY;
            double width = Math.Abs(StopX - StartX);
            double height = Math.Abs(StopY - StartY);
            RectangleROI roi = new RectangleROI(x1+width/2, y1+height/2, width, height);
            roi.CoordinateSystem = Coordinate_System.Pixel;
            roi.FillMethod = Fill_Method.Imadeus;
            roi.Header.ROIName = name;
            roi.Angle = angle;
            // Pos is stored in units of SmplPixelSize*256, so dividing gives the stored fraction
            // that ScaleToImage expects; the int cast truncates toward zero, so 10.9 gives slice
            // 10.
            roi.Z = (int)ScaleToImage(posZ/(SmplPixelSize*256.0d),resZ,voxZ,offsetZ,flipZ);
            roi.Header.Direction = dir;
            Data.Add(roi);
        }
        /// <summary>
        /// Same steps as readRect for SetEllipseGeometry, building an EllipseROI from the box the
        /// two corners span; the horizontal and vertical flips are passed directly, off and on,
        /// instead of being set per ortho part.
        /// </summary>
        void readEllipse(XPathNavigator element) // read svidget Ellipse type of element from Jakkuo 
        {
            XPathNavigator create = element.SelectSingleNode("Create");
            if (create == null)
                return;
            string name = create.SelectSingleNode("SetEllipseName").Value;
            bool fill = create.SelectSingleNode("SetPaintFilled").Value.Equals("On");
            double angle = HelpFunctions.StrToDouble(create.SelectSingleNode("SetRotation").Value);

            string geometry = create.SelectSingleNode("SetEllipseGeometry").Value;
            string ortho_part=create.SelectSingleNode("SetOrthoPart").Value;
            string[] StrPoints = geometry.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (StrPoints.Length % 2 == 1) 	throw new TPCROIFileException("File was not in correct format.");
            int resX = 1;
            double voxX = 1;
            double offsetX = 0;
            int resY = 1;
            double voxY = 1;
            double offsetY = 0;
            int resZ = 1;
            double voxZ = 1;
            double offsetZ = 0;
            bool flipZ = false;
            double posZ = 0;
            Slice.Direction dir=Slice.Direction.Transaxial;
            if (ortho_part.Equals("0"))
            {
                resX = Header.Resolution_X;
                voxX = Header.VoxelDimension_X;
                offsetX = this.OffsetX;
                resY = Header.Resolution_Y;
                voxY = Header.VoxelDimension_Y;
                offsetY = this.OffsetY;
                resZ = Header.Resolution_Z;
                voxZ = Header.VoxelDimension_Z;
                offsetZ = this.OffsetZ;
                flipZ = true;
                posZ = this.PosZ;
                dir = Slice.Direction.Transaxial;
            }
            if (ortho_part.Equals("1"))
            {
                resX = Header.Resolution_X;
                voxX = Header.VoxelDimension_X;
                offsetX = this.OffsetX;
                resY = Header.Resolution_Z;
                voxY = Header.VoxelDimension_Z;
                offsetY = this.OffsetZ;
                resZ = Header.Resolution_Y;
                voxZ = Header.VoxelDimension_Y;
                offsetZ = this.OffsetY;
                flipZ = false;
                posZ = this.PosY;
                dir = Slice.Direction.Coronal;
            }
            if (ortho_part.Equals("2"))
            {
                resX = Header.Resolution_Y;
                voxX = Header.VoxelDimension_Y;
                offsetX = this.OffsetY;
                resY = Header.Resolution_Z;
                voxY = Header.VoxelDimension_Z;
                offsetY = this.OffsetZ;
                resZ = Header.Resolution_X;
                voxZ = Header.VoxelDimension_X;
                offsetZ = this.OffsetX;
                flipZ = false;
                posZ = this.PosX;
                dir = Slice.Direction.Sagittal;
            }


            double StartX = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[0]), resX, voxX, offsetX, false);
            double StartY = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[1]), resY, voxY, offsetY, true);
            double StopX = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[2]), resX, voxX, offsetX, false);
            double StopY = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[3]), resY, voxY, offsetY, true);
            // As in readRect, the smaller coordinate of each pair becomes the corner, because the
            // flipped vertical axis reverses their order.
            double x1 = StartX; double y1 = StartY;
            if (StopX < StartX) x1 = StopX;
            if (StopY < StartY) y1 = StopY;
            double width = Math.Abs(StopX - StartX);
            double height = Math.Abs(StopY - StartY);
            EllipseROI roi = new EllipseROI(x1 + width / 2, y1 + height / 2, width, height);
            roi.CoordinateSystem = Coordinate_System.Pixel;
            roi.FillMethod = Fill_Method.Imadeus;
            roi.Header.ROIName = name;
            roi.Angle = angle;
            roi.Z = (int)ScaleToImage(posZ / (SmplPixelSize * 256.0d), resZ, voxZ, offsetZ,flipZ);
            roi.Header.Direction = dir;
            Data.Add(roi);
        }
        /// <summary>
        /// Builds a TraceROI from SetPolygonGeometry/Point elements with the same axis mapping as
        /// readRect. Vertices are stored relative to the centre of their bounding box, which
        /// becomes the ROI's X and Y.
        /// </summary>
        void readPolygon(XPathNavigator element) // read svidget polygon type of element from Jakkuo 
        {
            XPathNavigator create = element.SelectSingleNode("Create");
            if (create == null)
                return;
            string name = create.SelectSingleNode("SetPolygonName").Value;
            bool fill = create.SelectSingleNode("SetPaintFilled").Value.Equals("On");
            double angle = HelpFunctions.StrToDouble(create.SelectSingleNode("SetRotation").Value);
            string ortho_part=create.SelectSingleNode("SetOrthoPart").Value;
            TraceROI svi = new TraceROI();
            svi.CoordinateSystem = Coordinate_System.Pixel;
            svi.FillMethod = Fill_Method.Imadeus;
            svi.Header.ROIName = name;
            svi.Angle = angle;
            int resX = 1;
            double voxX = 1;
            double offsetX = 0;
            bool flipX = false;
            int resY = 1;
            double voxY = 1;
            double offsetY = 0;
            bool flipY = false;
            int resZ = 1;
            double voxZ = 1;
            double offsetZ = 0;
            bool flipZ = false;
            double posZ = 0;

            Slice.Direction dir=Slice.Direction.Transaxial;
            if (ortho_part.Equals("0"))
            {
                resX = Header.Resolution_X;
                voxX = Header.VoxelDimension_X;
                offsetX = this.OffsetX;
                flipX=false;
                resY = Header.Resolution_Y;
                voxY = Header.VoxelDimension_Y;
                offsetY = this.OffsetY;
                flipY = true;
                resZ = Header.Resolution_Z;
                voxZ = Header.VoxelDimension_Z;
                offsetZ = this.OffsetZ;
                flipZ = true;
                posZ = this.PosZ;
                dir = Slice.Direction.Transaxial;
            }
            if (ortho_part.Equals("1"))
            {
                resX = Header.Resolution_X;
                voxX = Header.VoxelDimension_X;
                offsetX = this.OffsetX;
                flipX=false;
                resY = Header.Resolution_Z;
                voxY = Header.VoxelDimension_Z;
                offsetY = this.OffsetZ;
                flipY = true;
                resZ = Header.Resolution_Y;
                voxZ = Header.VoxelDimension_Y;
                offsetZ = this.OffsetY;
                flipZ = false;
                posZ = this.PosY;
                dir = Slice.Direction.Coronal;
            }
            if (ortho_part.Equals("2"))
            {
                resX = Header.Resolution_Y;
                voxX = Header.VoxelDimension_Y;
                offsetX = this.OffsetY;
                flipX=false;
                resY = Header.Resolution_Z;
                voxY = Header.VoxelDimension_Z;
                offsetY = this.OffsetZ;
                flipY = true;
                resZ = Header.Resolution_X;
                voxZ = Header.VoxelDimension_X;
                offsetZ = this.OffsetX;
                flipZ = false;
                posZ = this.PosX;
                dir = Slice.Direction.Sagittal;
            }

            double midx = 0;
            double midy = 0;
            double minx = double.MaxValue;
            double miny = double.MaxValue;
            double maxx = double.MinValue;
            double maxy = double.MinValue;
            List<double> x = new List<double>();
            List<double> y = new List<double>();
            XPathNodeIterator nodes = create.Select("SetPolygonGeometry/Point");
            foreach (XPathNavigator point in nodes) {
                if (point == null)
                    break;
                string str = point.Value;
                string[] StrPoints = str.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // A Point with other than exactly two numbers throws a plain Exception, ending the
                // whole read.
                if (StrPoints.Length != 2)
                    throw new Exception();
                double cur_x = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[0]), resX, voxX, offsetX, flipX);
                double cur_y = ScaleToImage(HelpFunctions.StrToDouble(StrPoints[1]), resY, voxY, offsetY, flipY);
                x.Add(cur_x);
                y.Add(cur_y);
                if (cur_x > maxx)
                    maxx = cur_x;
                if (cur_y > maxy)
                    maxy = cur_y;
                if (cur_x < minx)
                    minx = cur_x;
                if (cur_y < miny)
                    miny = cur_y;
            }
            // Example: vertices (10, 10), (30, 10) and (20, 40) give the box 10..30 by 10..40,
            // centre (20, 25) and stored points (-10, -15), (10, -15) and (0, 15). With no Point
            // elements, MaxValue plus MinValue gives a centre of (0, 0) and an empty polygon.
            midx = (maxx + minx) / 2;
            midy = (maxy + miny) / 2;
            for (int i = 0; i < x.Count; i++) {
                svi.AddPoint((x[i] - midx), (y[i] - midy));
            }
            svi.X = midx;
            svi.Y = midy;
            svi.Z = (int)ScaleToImage(posZ / (SmplPixelSize * 256.0d), resZ, voxZ, offsetZ, flipZ);
            svi.Header.Direction = dir;
            Data.Add(svi);
        }

        /// <summary>
        /// Writes the header layout, the one whose reader takes the reslice settings and the slice
        /// positions: the root element, the ProjectInfo/File entry that CheckFormat looks for, one
        /// New element per shape and then the settings. The type checks are separate ifs, so a
        /// shape that matches more than one of these types is written once for each type it
        /// matches.
        /// </summary>
        void WriteData(ref StreamWriter writer)
        {
            // ProjectInfo/File lets CheckFormat accept the file. When the file is read back
            // without image information, TryToReadImageDimensions takes Header.ImageFile as a name
            // relative to the file's folder.
            writer.Write("<VinciXMLXchange><Version>0.10</Version>\r\n");
            writer.Write("<ProjectInfo><File>" + SecurityElement.Escape(Header.ImageFile) + "</File></ProjectInfo>\r\n");
            writer.Write("<ParameterSection><Use><Action>\r\n");
            // A ROI of none of the three types writes nothing.
            foreach (ROI roi in Data) {
                if (roi is TraceROI)
                    WritePolygon(ref writer, roi as TraceROI);
                if (roi is EllipseROI)
                    WriteEllipse(ref writer, roi as EllipseROI);
                if (roi is RectangleROI)
                    WriteRectangle(ref writer, roi as RectangleROI);
            }
            // The settings that the shapes were scaled with come after the shapes, because
            // ReadGeometry stops at the first New without a Target. Pos holds the slices that the
            // Write methods above set.
            writer.Write("<New><Create><ImageSettings>\r\n");
            if (TruePixel)
                writer.Write("\t<OtherSettings><SetSamplingReslTP>" + SamplingRes + "</SetSamplingReslTP></OtherSettings>\r\n");
            writer.Write("\t<Reslice><Offset>" + HelpFunctions.DoubleToStr(OffsetX) + " " + HelpFunctions.DoubleToStr(OffsetY) + " " + HelpFunctions.DoubleToStr(OffsetZ) + "</Offset>");
            writer.Write("<SmplPixelSize>" + HelpFunctions.DoubleToStr(SmplPixelSize) + "</SmplPixelSize>");
            // An ortho part with no shape keeps its Pos value from the last read, or 0 after Init.
            writer.Write("<Pos>" + HelpFunctions.DoubleToStr(PosX) + " " + HelpFunctions.DoubleToStr(PosY) + " " + HelpFunctions.DoubleToStr(PosZ) + "</Pos></Reslice>\r\n");
            writer.Write("</ImageSettings></Create></New>\r\n");
            writer.Write("</Action></Use></ParameterSection>\r\n");
            writer.WriteLine("</VinciXMLXchange>");
        }
        /// <summary>
        /// Writes one Roi2DEllipse New in the layout readEllipse takes; a transaxial direction, or
        /// any direction other than coronal and sagittal, gives ortho part 0. Colour, fill, border
        /// and display size are fixed values; only the name, rotation, ortho part and geometry come
        /// from the ROI.
        /// </summary>
        void WriteEllipse(ref StreamWriter writer, EllipseROI roi)
        {
            StringBuilder str = new StringBuilder();
            int orthoPart = 0;
            if (roi.Header.Direction == Slice.Direction.Transaxial)
                orthoPart = 0;
            if (roi.Header.Direction == Slice.Direction.Coronal)
                orthoPart = 1;
            if (roi.Header.Direction == Slice.Direction.Sagittal)
                orthoPart = 2;
            str.Append("<New>\r\n\t<Target>\r\n");
            str.Append("\t\t<Type>Roi2DEllipse</Type>\r\n");
            str.Append("\t\t<Name>Roi2DEllipse</Name>\r\n");
            str.Append("\t</Target>\r\n");
            str.Append("\t<Create>\r\n");
            // Escape turns <, >, &, quotes and apostrophes into entities, so a name such as A&B
            // stays well-formed and reads back as A&B.
            str.Append("\t\t<SetEllipseName>" + SecurityElement.Escape(roi.Header.ROIName) + "</SetEllipseName>\r\n");
            str.Append("\t\t<SetValidWithin>On</SetValidWithin>\r\n");
            str.Append("\t\t<SetPaintFilled>On</SetPaintFilled>\r\n");
            str.Append("\t\t<SetPaintBorder>On</SetPaintBorder>\r\n");
            str.Append("\t\t<SetEvaluate_On>On</SetEvaluate_On>\r\n");
            str.Append("\t\t<SetOrthoPart>" + orthoPart + "</SetOrthoPart>\r\n");
            str.Append("\t\t<SetColorIndex>5</SetColorIndex>\r\n");
            str.Append("\t\t<SetSelected>-1</SetSelected>\r\n");
            str.Append("\t\t<SetListType>ImageList</SetListType>\r\n");
            str.Append("\t\t<SetColorRef>0xff00ff</SetColorRef>\r\n");

            str.Append("\t\t<SetRotation>" + HelpFunctions.DoubleToStr(roi.Angle) + "</SetRotation>\r\n");
            str.Append("\t\t<DisplaySizeDuringLastMove>256 256</DisplaySizeDuringLastMove>\r\n");

            // Example: ortho part 0, a 128-pixel X axis, TruePixel at 256 and no offset; centre 64
            // and width 64 give left 32 and right 96, stored as 0.375 and 0.625.
            double width = roi.ShapeWidth;
            double height = roi.ShapeHeight;
            // The corners are the centre plus or minus half the size, written in the same order
            // that the reader takes as start and stop, scaled back, with the slice, the way the
            // readers scale them.
            string left = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.X - width / 2, orthoPart, false));
            string bootom = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.Y - height / 2, orthoPart, true));
            string right = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.X + width / 2, orthoPart, false));
            string top = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.Y + height / 2, orthoPart, true));
            // Called for its effect on PosX, PosY or PosZ, which WriteData writes after all
            // shapes.
            SetSlicePos(orthoPart, roi.Z);
            str.Append("");
            str.Append("\t\t<SetEllipseGeometry>" + left + " " + bootom + " " + right + " " + top);
            str.Append("</SetEllipseGeometry>\r\n");
            str.Append("\t</Create>\r\n");
            str.Append("</New>\r\n");
            writer.Write(str.ToString());
        }
        /// <summary>
        /// Writes one Roi2DRect New in the layout readRect takes, with the same fixed display
        /// values, ortho-part choice and corner order as WriteEllipse.
        /// </summary>
        void WriteRectangle(ref StreamWriter writer, RectangleROI roi)
        {
            StringBuilder str = new StringBuilder();
            int orthoPart = 0;
            if (roi.Header.Direction == Slice.Direction.Transaxial)
                orthoPart = 0;
            if (roi.Header.Direction == Slice.Direction.Coronal)
                orthoPart = 1;
            if (roi.Header.Direction == Slice.Direction.Sagittal)
                orthoPart = 2;
            str.Append("<New>\r\n\t<Target>\r\n");
            str.Append("\t\t<Type>Roi2DRect</Type>\r\n");
            str.Append("\t\t<Name>Roi2DRect</Name>\r\n");
            str.Append("\t</Target>\r\n");
            str.Append("\t<Create>\r\n");
            str.Append("\t\t<SetRectName>" + SecurityElement.Escape(roi.Header.ROIName) + "</SetRectName>\r\n");
            str.Append("\t\t<SetValidWithin>On</SetValidWithin>\r\n");
            str.Append("\t\t<SetPaintFilled>On</SetPaintFilled>\r\n");
            str.Append("\t\t<SetPaintBorder>On</SetPaintBorder>\r\n");
            str.Append("\t\t<SetEvaluate_On>On</SetEvaluate_On>\r\n");
            str.Append("\t\t<SetOrthoPart>" + orthoPart + "</SetOrthoPart>\r\n");
            str.Append("\t\t<SetColorIndex>5</SetColorIndex>\r\n");
            str.Append("\t\t<SetSelected>-1</SetSelected>\r\n");
            str.Append("\t\t<SetListType>ImageList</SetListType>\r\n");
            str.Append("\t\t<SetColorRef>0xff00ff</SetColorRef>\r\n");

            str.Append("\t\t<SetRotation>" + HelpFunctions.DoubleToStr(roi.Angle) + "</SetRotation>\r\n");
            str.Append("\t\t<DisplaySizeDuringLastMove>256 256</DisplaySizeDuringLastMove>\r\n");

            double width = roi.ShapeWidth;
            double height = roi.ShapeHeight;
            // Scaled back, with the slice, as in WriteEllipse.
            string left = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.X - width / 2, orthoPart, false));
            string bootom = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.Y - height / 2, orthoPart, true));
            string right = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.X + width / 2, orthoPart, false));
            string top = HelpFunctions.DoubleToStr(ScaleFromSlice(roi.Y + height / 2, orthoPart, true));
            SetSlicePos(orthoPart, roi.Z);
            str.Append("");
            str.Append("\t\t<SetRectGeometry>" + left + " " + bootom + " " + right + " " + top);
            str.Append("</SetRectGeometry>\r\n");
            str.Append("\t</Create>\r\n");
            str.Append("</New>\r\n");
            writer.Write(str.ToString());
        }
        /// <summary>
        /// Writes OriginalPoints, which are relative to the centre, plus X and Y as one Point
        /// element per vertex, scaled back the way readPolygon scales them, in the same element
        /// layout that readPolygon reads.
        /// </summary>
        void WritePolygon(ref StreamWriter writer, TraceROI roi)
        {
            StringBuilder str = new StringBuilder();
            int orthoPart = 0;
            if (roi.Header.Direction == Slice.Direction.Transaxial)
                orthoPart = 0;
            if (roi.Header.Direction == Slice.Direction.Coronal)
                orthoPart = 1;
            if (roi.Header.Direction == Slice.Direction.Sagittal)
                orthoPart = 2;
            str.Append("<New>\r\n\t<Target>\r\n");
            str.Append("\t\t<Type>Roi2DPolygon</Type>\r\n");
            str.Append("\t\t<Name>Roi2DPolygon</Name>\r\n");
            str.Append("\t</Target>\r\n");
            str.Append("\t<Create>\r\n");
            str.Append("\t\t<SetPolygonName>" + SecurityElement.Escape(roi.Header.ROIName) + "</SetPolygonName>\r\n");
            // SetAutoName and SetShowPointHandles appear only in polygon entries; readPolygon
            // reads neither.
            str.Append("\t\t<SetAutoName/>\r\n");
            str.Append("\t\t<SetValidWithin>On</SetValidWithin>\r\n");
            str.Append("\t\t<SetPaintFilled>On</SetPaintFilled>\r\n");
            str.Append("\t\t<SetPaintBorder>On</SetPaintBorder>\r\n");
            str.Append("\t\t<SetEvaluate_On>On</SetEvaluate_On>\r\n");
            str.Append("\t\t<SetOrthoPart>" + orthoPart + "</SetOrthoPart>\r\n");
            str.Append("\t\t<SetColorIndex>5</SetColorIndex>\r\n");
            str.Append("\t\t<SetShowPointHandles>On</SetShowPointHandles>\r\n");
            str.Append("\t\t<SetSelected>-1</SetSelected>\r\n");
            str.Append("\t\t<SetListType>ImageList</SetListType>\r\n");
            str.Append("\t\t<SetColorRef>0xff00ff</SetColorRef>\r\n");

            str.Append("\t\t<SetRotation>" + HelpFunctions.DoubleToStr(roi.Angle) + "</SetRotation>\r\n");
            str.Append("\t\t<DisplaySizeDuringLastMove>256 256</DisplaySizeDuringLastMove>\r\n");

            // Scaled back, with the slice, as in WriteEllipse.
            SetSlicePos(orthoPart, roi.Z);
            str.Append("\t\t<SetPolygonGeometry>\r\n");
            // Example: centre (20, 25) and original point (-10, -15) give pixel (10, 10) before
            // scaling back. The reader recomputes the centre from the bounding box, so the file
            // keeps the absolute vertices rather than X and Y.
            foreach (ROIPoint p in roi.OriginalPoints)
                str.Append("\t\t\t<Point>" + HelpFunctions.DoubleToStr(ScaleFromSlice(p.x + roi.X, orthoPart, false)) + " " + HelpFunctions.DoubleToStr(ScaleFromSlice(p.y + roi.Y, orthoPart, true)) + "</Point>\r\n");
            str.Append("\t\t</SetPolygonGeometry>\r\n");
            str.Append("\t</Create>\r\n");
            str.Append("</New>\r\n");
            writer.Write(str.ToString());
        }


        #endregion




    }
}
