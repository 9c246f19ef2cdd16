/*
 * NUnit fixture that exercises the Analyze 7.5 reader and writer against a fixed set of sample
 * image pairs (a .hdr header beside a .img voxel file). Most tests build an Analyze75File from a
 * base name, then call ReadHeader or ReadFile and compare header fields, derived sizes or voxel
 * means with known values. Round-trip tests change the object's filename, call WriteFile and
 * byte-compare the output with the source. Other tests cover format detection, files that are
 * missing or corrupt, and the range of accepted frame indices. The tests share only the static
 * data root and the name table, and the files written by the 3_x tests are cleaned up by Test7_0.
 */
using System;
using NUnit.Framework;
using System.IO;

namespace ValleVik.Image
{
    /// <summary>
    /// Test for <u>Analyze7.5 File reader and writer</u>.<para/>
    /// <br><b>Test file groups:</b><para/>
    /// <code>
    /// DYN_HEART_PET_16bit
    /// DYN_HEART_PET_32bit
    /// SINGLE_FRAME_HEART_PET_16bit
    /// SINGLE_FRAME_HEART_PET_32bit
    /// </code>
    /// </summary>
    [TestFixture]
    public class NUnitTestbench_Analyze75 : NUnitTestbench
    {
        /// <summary>
        /// Root folder of the sample data. Every test joins a base name from fnames to it, with no
        /// extension.
        /// </summary>
        static string path = "P:\\data\\Analyze75\\";
        /// <summary>
        /// Sample base names. Tests pick them by position, so the order matters: 0 and 1 are
        /// dynamic 16 and 32 bit, 2 and 3 are single-frame 16 and 32 bit, 4 is the CT volume, 5 is
        /// the big-endian copy and 6 holds negative 16-bit values. Test1_2, Test1_3 and Test7_0
        /// loop over all of them.
        /// </summary>
        string[] fnames = new string[]{
                  "DYN_HEART_PET_16bit"
                , "DYN_HEART_PET_32bit"
                , "SINGLE_FRAME_HEART_PET_16bit"
                , "SINGLE_FRAME_HEART_PET_32bit"
                , "HEART_CT_32bit"
                , "SINGLE_FRAME_HEART_PET_16bit_bigendian"
                , "_2D_Norm_429_1d58_se8_rsl16"
        };

        [Test]
        /// <summary>
        /// test header reader
        /// </summary>
        public void Test1_0_ReadHeader() 
        {
            // Uses the 32-bit dynamic sample. Its header holds 22 frames of a 128x128x47 volume.
            string fname = path + fnames[1];
            // Stops with a clear message when the sample data is not reachable, instead of failing
            // later inside the reader.
            Assert.IsTrue(File.Exists(fname + ".hdr"), "File [" + fname + ".hdr] did not exist. Cannot continue testing.");
            Analyze75File file = new Analyze75File(fname);

            // Only the header is read here. The checks below reach the raw Analyze structure
            // through analyzeHeader and the generic values through file.header.
            file.ReadHeader();
            Analyze75Header h = file.analyzeHeader;
            
            Assert.AreEqual(10, h.key.data_type.Length);
            for (int i = 0; i < h.key.data_type.Length; i++)
                Assert.AreEqual(0, (int)h.key.db_name[i]);

            Assert.AreEqual(h.key.db_name.Length, path.Length);
            for (int i = 0; i < h.key.db_name.Length; i++)
                Assert.AreEqual(0, (int)h.key.db_name[i]);

            Assert.AreEqual(10, h.key.data_type.Length);
            for (int i = 0; i < 10; i++)
                Assert.AreEqual(0, (int)h.key.data_type[i]);

            // ReadHeader also fills the generic header, so dimx, dimy and dimz are checked against
            // the same file. The frame count comes from the raw dim array at position 4.
            Assert.AreEqual(32, (int)h.dime.bitpix);
            Assert.AreEqual(128, file.header.dimx);
            Assert.AreEqual(128, file.header.dimy);
            Assert.AreEqual(47, file.header.dimz);
            Assert.AreEqual(22, (int)h.dime.dim[4]);    //frame count
            // Voxel sizes are stored as 32-bit floats, so they are compared within 1e-6 and not
            // exactly.
            Assert.LessOrEqual(Math.Abs(2.73438000679016 - file.header.sizex), 0.000001);
            Assert.LessOrEqual(Math.Abs(2.73438000679016 - file.header.sizey), 0.000001);
            Assert.LessOrEqual(Math.Abs(3.26999998092651 - file.header.sizez), 0.000001);
            Assert.AreEqual(641279, h.dime.glmax);
            Assert.AreEqual(0, h.dime.glmin);
            Assert.AreEqual((object)1d, (object)h.ScaleFactor);
            Assert.AreEqual(0, h.dime.funused[1]);
            Assert.AreEqual(0, h.dime.funused[2]);
            Assert.AreEqual(0, h.dime.cal_min);
            Assert.AreEqual(0, h.dime.cal_max);
            Assert.AreEqual((object)0f, (object)h.dime.compressed);
            Assert.AreEqual((object)0f, (object)h.dime.verified);
            Assert.AreEqual((object)0f, (object)h.dime.vox_offset);
            Assert.AreEqual(0, (int)h.hist.orient);
            Assert.AreEqual(0, (int)h.hist.originator[0]);
            Assert.AreEqual(0, (int)h.hist.originator[1]);
            Assert.AreEqual(0, (int)h.hist.originator[2]);
            Assert.AreEqual(80, h.hist.descrip.Length);
            // This sample is little-endian. The byte-swapped case is covered by the file at index
            // 5.
            Assert.That(h.IsLittleEndian);
        }

        /// <summary>
        /// Checks the derived header properties for five samples. RawSize always equals Pixels
        /// times BitsPerPixel/8, e.g. 770048 × 2 = 1540096 for 16 bit and 770048 × 4 = 3080192 for
        /// 32 bit.
        /// </summary>
        [Test]
        public void Test1_1_HeaderIsReadCorrectly()
        {
            Console.WriteLine(@"Dynamic Files");
            string fname = path + fnames[0];
            Analyze75File file = new Analyze75File(fname);
            file.ReadHeader();
            Analyze75Header h = file.analyzeHeader;
            Console.WriteLine(h.ToString());

            Assert.AreEqual(4, (int)h.DataType);
            Assert.AreEqual(16, (int)h.BitsPerPixel);
            Assert.AreEqual(4, (int)h.Dimensions, "dim");
            // Pixels is 128·128·47 = 770048 for both the 22-frame and the single-frame files, so
            // the RawSize values asserted here count a single frame.
            Assert.AreEqual(770048, h.Pixels);
            Assert.AreEqual(1540096, h.RawSize);
            Assert.AreEqual(0, h.VoxelsOffset, "");
            // The 16-bit files carry a scale factor other than 1 (50.4896 here, 6.96689 for the
            // single-frame file). The 32-bit files assert 1.0.
            Assert.AreEqual(50.4896f, h.ScaleFactor, "scalefactor");
            Assert.AreEqual(22, h.Frames);

            fname = path + fnames[1];
            file = new Analyze75File(fname);
            file.ReadHeader();
            h = file.analyzeHeader;
            Console.WriteLine(h.ToString());
            Assert.AreEqual(32, (int)h.DataType);
            Assert.AreEqual(32, (int)h.BitsPerPixel);
            Assert.AreEqual(4, (int)h.Dimensions, "dim");
            Assert.AreEqual(770048, h.Pixels);
            Assert.AreEqual(3080192, h.RawSize);
            Assert.AreEqual(0, h.VoxelsOffset, "");
            Assert.AreEqual(1.0f, h.ScaleFactor, "scalefactor");
            Assert.AreEqual(22, h.Frames);

            Console.WriteLine(@"Single Frame");
            fname = path + fnames[2];
            file = new Analyze75File(fname);
            file.ReadHeader();
            h = file.analyzeHeader;
            Console.WriteLine(h.ToString());
            Assert.AreEqual(4, (int)h.DataType);
            Assert.AreEqual(16, (int)h.BitsPerPixel);
            Assert.AreEqual(4, (int)h.Dimensions, "dim");
            Assert.AreEqual(770048, h.Pixels);
            Assert.AreEqual(1540096, h.RawSize);
            Assert.AreEqual(0, h.VoxelsOffset, "");
            Assert.AreEqual(6.96689f, h.ScaleFactor, "scalefactor");
            Assert.AreEqual(1, h.Frames);

            fname = path + fnames[3];
            file = new Analyze75File(fname);
            file.ReadHeader();
            h = file.analyzeHeader;
            Console.WriteLine(h.ToString());
            Assert.AreEqual(32, (int)h.DataType);
            Assert.AreEqual(32, (int)h.BitsPerPixel);
            Assert.AreEqual(4, (int)h.Dimensions, "dim");
            Assert.AreEqual(770048, h.Pixels);
            Assert.AreEqual(3080192, h.RawSize);
            Assert.AreEqual(0, h.VoxelsOffset, "");
            Assert.AreEqual(1.0f, h.ScaleFactor, "scalefactor");
            Assert.AreEqual(1, h.Frames);

            fname = path + fnames[4];
            file = new Analyze75File(fname);
            file.ReadHeader();
            h = file.analyzeHeader;
            Console.WriteLine(h.ToString());
            Assert.AreEqual(16, (int)h.DataType);
            Assert.AreEqual(32, (int)h.BitsPerPixel);
            Assert.AreEqual(4, (int)h.Dimensions, "dim");
            // The CT volume is much larger: 58720256 pixels × 4 bytes gives the RawSize of
            // 234881024.
            Assert.AreEqual(58720256, h.Pixels);
            Assert.AreEqual(234881024, h.RawSize);
            Assert.AreEqual(0, h.VoxelsOffset, "");
            Assert.AreEqual(1.0f, h.ScaleFactor, "scalefactor");
            Assert.AreEqual(1, h.Frames);

        }

        /// <summary>
        /// Round trip of each sample: read the whole file, point the object at a temporary name,
        /// write it again, and require the new header to be recognised and byte-identical to the
        /// source header.
        /// </summary>
        [Test]
        public void Test1_2_ReadAndWriteHeadersCorrectly()
        {
            foreach (string f_name in fnames)
            {
                string loadFname = path + f_name;
                string testFname = "S:\\temp\\" + f_name + "_test";
                Console.WriteLine("\nTESTING: " + loadFname);

                //
                // Load
                //
                Analyze75File i = new Analyze75File(loadFname);
                // ReadFile loads header and voxel data. WriteFile below writes whatever this
                // object holds.
                i.ReadFile();
                Analyze75Header header = i.analyzeHeader;
                Console.WriteLine("h.dim=" + i.header.dim);

                //
                // Save
                //
                if (File.Exists(testFname + ".hdr")) File.Delete(testFname + ".hdr");
                // Old outputs are removed first so that a file left from an earlier run cannot
                // satisfy the checks.
                if (File.Exists(testFname + ".img")) File.Delete(testFname + ".img");
                // Setting filename redirects the write. The source files are not touched.
                i.filename = testFname;
                i.WriteFile();

                //
                // Evaluate
                //
                Assert.IsTrue(Analyze75File.CheckFormat(testFname), "File [" + testFname + "] was not recognized as Analyze75.");

                Console.WriteLine("testing file equality [" + loadFname + "]<->[" + testFname + "]");
                FileAssert.AreEqual(loadFname + ".hdr", testFname + ".hdr");

                File.Delete(testFname);
                Console.WriteLine(loadFname + "TEST PASSED");
            }
        }

        /// <summary>
        /// CheckFormat must accept a sample by its base name, by its .hdr name and by its .img
        /// name.
        /// </summary>
        [Test]
        public void Test1_3_checkFormat()
        {
            foreach (string f_name in fnames)
            {
                string loadFname = path + f_name;
                string loadFname_hdr = path + f_name + ".hdr";
                string loadFname_img = path + f_name + ".img";
                Console.Write("Testing [" + loadFname + "]..");

                Console.Write("basename..");
                Assert.That(Analyze75File.CheckFormat(loadFname));

                Console.Write("hdr..");
                Assert.That(Analyze75File.CheckFormat(loadFname_hdr));

                Console.Write("img..");
                Assert.That(Analyze75File.CheckFormat(loadFname_img));

                Console.WriteLine("PASSED");

            }

            //
            // test known bad ones
            //
            Assert.That(!Analyze75File.CheckFormat(@"P:\data\dft\typical_weights"));
            // Negative cases: files of other formats (DFT, ECAT 7, DICOM), with and without their
            // extension, plus a directory, a directory with a trailing separator and a wildcard
            // path, must all be rejected.
            Assert.That(!Analyze75File.CheckFormat(@"P:\data\dft\typical_weights.dft"));

            Assert.That(!Analyze75File.CheckFormat(@"P:\data\Ecat7\dynamic_heart_water\003"));
            Assert.That(!Analyze75File.CheckFormat(@"P:\data\Ecat7\dynamic_heart_water\003.v"));

            Assert.That(!Analyze75File.CheckFormat(@"P:\data\DICOM\phantom_head_FDG\heart_024_PT047"));
            Assert.That(!Analyze75File.CheckFormat(@"P:\data\DICOM\phantom_head_FDG\heart_024_PT047.dcm"));
            Assert.That(!Analyze75File.CheckFormat(@"P:\data\DICOM\phantom_head_FDG"));
            Assert.That(!Analyze75File.CheckFormat(@"P:\data\DICOM\phantom_head_FDG\"));
            Assert.That(!Analyze75File.CheckFormat(@"P:\data\DICOM\phantom_head_FDG\*"));

    
        }

        [Test]

        public void Test1_4_readInvalidExtent()
        {
            // Opens a file through the generic ImageFile.ReadFile entry point rather than through
            // Analyze75File directly.
            ImageFile image = ImageFile.ReadFile(@"P:\data\Analyze75\brain_invalid_ext");
            double Mean = image.image.GetMean();
            // Relative error of the mean, |20020.31 − mean| / mean, must be 0 within 0.005, that
            // is within 0.5 %.
            Assert.AreEqual(0.0, Math.Abs(20020.311407544474 - Mean) / Mean, 0.005);
        }

        /// <summary>
        /// Shared body of the 3_x tests. It reads sample i, writes it unchanged under the name
        /// fname + ".test" and byte-compares the .img voxel files. The written data must match the
        /// source exactly, including byte order and sign.
        /// </summary>
        private void ReadAndWrite(int i)
        {
            string fname = path + fnames[i];
            string testfname = fname + ".test";

            ///
            /// delete temporary output files
            /// 
            File.Delete(testfname + ".img");
            // Makes sure the compared .img is freshly written and not left from an earlier run.
            Assert.IsFalse(File.Exists(testfname + ".img"));

            ///
            /// Load up the original data file
            /// 
            Analyze75File dataFileIn = new Analyze75File(fname);
            Console.WriteLine("Reading data file");
            dataFileIn.ReadFile();

            ///
            /// Save a copy of the data without changing anything
            /// 
            Console.WriteLine("Writing data file");
            // Only the filename changes, so any difference in the compared files comes from the
            // write path.
            dataFileIn.filename = testfname;
            dataFileIn.WriteFile();

            // Byte compare
            FileAssert.AreEqual(fname + ".img", testfname + ".img");

            // Remove test file after test passed
            File.Delete(testfname);
            Assert.IsFalse(File.Exists(testfname));
        }

        [Test]
        public void Test3_0_WriteData16bit_1Mb()
        {
            // Index 2 is the single-frame 16-bit sample.
            ReadAndWrite(2);
        }

        [Test]
        public void Test3_1_WriteData32bit_3Mb()
        {
            ReadAndWrite(3);
        }

        [Test]
        public void Test3_2_WriteData16bit_32Mb()
        {
            // Index 0 is the 22-frame 16-bit sample.
            ReadAndWrite(0);
        }

        [Test]
        public void Test3_3_WriteData32bit_64Mb()
        {
            ReadAndWrite(1);
        }

        [Test]
        public void Test3_4_WriteData32bit_230Mb()
        {
            // Index 4 is the large CT volume.
            ReadAndWrite(4);
        }

        [Test]
        public void Test3_5_BigEndian()
        {
            // Index 5: the write must keep big-endian byte order for the .img to compare equal.
            ReadAndWrite(5);
        }

        [Test]
        public void Test3_6_16bitHasNegative()
        {
            // Index 6 holds negative 16-bit values, which must survive the round trip.
            ReadAndWrite(6);
        }


        /// <summary>
        /// A header that cannot be decoded under either byte order is expected to make ReadFile
        /// throw JALTETORAnalyzeFileException with the "Unable to swap" prefix.
        /// </summary>
        [Test]
        public void Test4_0_IncorrectFile()
        {
            ImageFile file = new Analyze75File(path + "incorrect");
            try
            {
                file.ReadFile();
            }
            catch (JALTETORAnalyzeFileException e)
            {
                Assert.IsTrue(e.Message.StartsWith("Unable to swap"));
            }
        }

        [Test]
        public void Test4_1_HeaderDoesNotExist()
        {
            try
            {
                // Unlike the read tests, these failures are expected from the constructor itself,
                // which looks for the companion files.
                new Analyze75File(path + "notexist");
            }
            catch (JALTETORAnalyzeFileException e)
            {
                Assert.IsTrue(e.Message.StartsWith("No header file."), e.Message);
            }
        }

        [Test]
        public void Test4_2_ImageNotExists()
        {
            try
            {
                new Analyze75File(path + "incorrect2");
            }
            catch (JALTETORAnalyzeFileException e)
            {
                Assert.IsTrue(e.Message.StartsWith("No image file."), e.Message);
            }
        }

        /// <summary>
        /// Compares voxel means with expected values: first plane or frame, last one, and the whole
        /// image. Each is allowed a tolerance of 5 % of its expected value (em = 0.05 is used as a
        /// fraction), e.g. 1952.52 × 0.05 ≈ 97.6.
        /// </summary>
        private void Template5x(string fname
            , double first
            , double last
            , double full)
        {
            string fname_full = path + fname;
            // Subscribes the shared EventListener to the static IOProgress event before reading,
            // so read progress is reported.
            Analyze75File.IOProgress += new ImageFile.IOProcessEventHandler(EventListener);

            Analyze75File file1 = new Analyze75File(fname_full);

            file1.ReadFile();

            double em = 0.05;
            Console.WriteLine("error margin:" + em + "% of expected value");

            // The dynamic branch is taken only when the header has a fourth dimension entry
            // greater than 1. The image is then a DynamicImage and first and last mean frames.
            // Otherwise first and last mean planes.
            if (file1.header.dim.Length > 3
                && file1.header.dim[3] > 1)
            {
                DynamicImage image;

                image = (DynamicImage)file1.image;

                // Frame indices passed to GetFrame run from 0 to frames − 1.
                Image firstPlane = image.GetFrame(0);
                Image lastPlane = image.GetFrame(image.frames - 1);
                Image full_frame = image;

                Assert.AreEqual(first, firstPlane.GetMean(), first * em);
                Assert.AreEqual(last, lastPlane.GetMean(), last * em);

                Assert.AreEqual(full, full_frame.GetMean(), full * em);
            }
            else
            {
                // GetPlaneLimits gives the region of a single plane, so GetMean averages only that
                // plane.
                Assert.AreEqual(first, file1.image.GetMean(file1.image.GetPlaneLimits(0)), first * em);
                Assert.AreEqual(last, file1.image.GetMean(file1.image.GetPlaneLimits(file1.image.planes - 1)), last * em);

                Assert.AreEqual(full, file1.image.GetMean(), full * em);
            }
        }

        [Test]
        public void Test5_0_DynamicInt16()
        {
            Template5x("DYN_HEART_PET_16bit"
                , 1952.52492122947
                , 7459.71300726718
                ,10865.9666987622);
        }

        [Test]
        public void Test5_1_StaticDouble()
        {
            // The 32-bit static file and the 16-bit one (and its big-endian copy) are expected to
            // give whole-image means that agree to about 1e-5. Only the first-plane expectations
            // differ.
            Template5x("SINGLE_FRAME_HEART_PET_32bit", 10837.1, 5044.21, 8805.99797422362);
        }

        [Test]
        public void Test5_2_Dynamic32bit()
        {


            Template5x("DYN_HEART_PET_32bit"
     , 1953.18434227295
     , 7460.42727088039
     , 10866.4615216913);
        }

        [Test]
        public void Test5_3_StaticInt16()
        {
            Template5x("SINGLE_FRAME_HEART_PET_16bit", 10554.8, 5044.52, 8805.99098608007);
        }


        [Test]
        public void Test5_4_SINGLE_16bit_bigendian()
        {
            // Same expected values as the little-endian 16-bit sample, so byte order must not
            // change the decoded voxels.
            Template5x("SINGLE_FRAME_HEART_PET_16bit_bigendian", 10554.8, 5044.52, 8805.99098608007);
        }

        [Test]
        public void Test5_5_HEART_CT_32bit()
        {
            Template5x("HEART_CT_32bit", 393.22, 107.67, 250.893130935067);
        }

        /// <summary>
        /// Reads a 16-bit single-frame file through the ImageFile base type and checks how Analyze
        /// fields map onto the generic header. Defaults appear as "&lt;no name&gt;" for the patient
        /// name and empty strings for the ID and description. Then it writes a copy and deletes
        /// both output files.
        /// </summary>
        [Test]
        public void Test6_0_ChangeData()
        {
            string file_prefix = path + "SINGLE_FRAME_HEART_PET_16bit";
            ImageFile iff = new Analyze75File(file_prefix);
            Assert.AreEqual(FileType.Analyze75, iff.filetype);
            iff.ReadFile();
            Assert.IsTrue(iff.header != null);
            // The 16-bit sample maps to the signed 16-bit generic type, and the data unit stays
            // Undefined.
            Assert.AreEqual(ImageFile.DataType.BIT16_S, iff.header.datatype);
            Assert.AreEqual(Data_unit.Undefined, iff.header.dataunit);
            string descrip = "";
            Assert.AreEqual(descrip, iff.header.description);
            Assert.AreEqual(128, iff.header.dimx);
            Assert.AreEqual(128, iff.header.dimy);
            Assert.AreEqual(47, iff.header.dimz);
            Assert.AreEqual("<no name>", iff.header.patient_name);
            Assert.AreEqual("", iff.header.patientID);
            Assert.LessOrEqual((double)Math.Abs(2.73438f - iff.header.sizex), 0.0001);
            Assert.LessOrEqual((double)Math.Abs(2.73438f - iff.header.sizey), 0.0001);
            Assert.LessOrEqual((double)Math.Abs(3.27f - iff.header.sizez), 0.0001);
            Assert.IsTrue(iff.image != null);
            Assert.IsTrue(iff.image != null);
            Console.WriteLine(iff.image.ToString());
            iff.filename = path + "TestOutput";
            iff.WriteFile();
            File.Delete(iff.filename + ".hdr");
            File.Delete(iff.filename + ".img");
        }

        /// <summary>
        /// Removes the .test.hdr and .test.img pairs written by the round-trip tests.
        /// </summary>
        [Test]
        public void Test7_0_DeleteTestData()
        {
            foreach (string f_name in fnames)
            {
                Console.WriteLine(path + f_name + ".test.hdr");
                File.Delete(path + f_name + ".test.hdr");
                Console.WriteLine(path + f_name + ".test.img");
                File.Delete(path + f_name + ".test.img");
            }
        }

        /// <summary>
        /// Checks the valid range of frame numbers on an object whose header has not been read. -1,
        /// 0 and frames + 1 must raise JALTETORInvalidArgumentsException, while 1 must not, so
        /// frame numbers here start at 1.
        /// </summary>
        public void Test8_0_frameIO()
        {
            string fname = path + fnames[0];
            Analyze75File aFile1 = new Analyze75File(fname + ".hdr");
            Exception ex = null;

            // aFile1 only supplies the frame count used for the upper bound. Its header is read,
            // while aFile's is not.
            aFile1.ReadHeader();

            Analyze75File aFile = new Analyze75File(fname + ".hdr");

            try
            {
                aFile.ReadFrame(-1);
            }
            catch (JALTETORInvalidArgumentsException exs)
            {
                ex = exs;
            }

            Assert.That(ex is JALTETORInvalidArgumentsException);
            ex = null;

            try
            {
                aFile.ReadFrame(0);
            }
            catch (JALTETORInvalidArgumentsException exs)
            {
                ex = exs;
            }

            Assert.That(ex is JALTETORInvalidArgumentsException);
            ex = null;

            try
            {
                aFile.ReadFrame(1);
            }
            catch (JALTETORInvalidArgumentsException)
            {
                Assert.Fail();
            }
            ex = null;

            try
            {
                aFile.ReadFrame((aFile1.header as DynamicImageHeader).frames + 1);
            }
            catch (JALTETORInvalidArgumentsException exs)
            {
                ex = exs;
            }

            Assert.That(ex is JALTETORInvalidArgumentsException);
            ex = null;
        }
    }
}
