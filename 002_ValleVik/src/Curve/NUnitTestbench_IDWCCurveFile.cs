/*
 * Exercises IDWCCurveFile reading, format checking and write-then-read round trips against sample
 * files kept in one shared folder. The expected arrays describe four frames with their times, one
 * weight per frame and three curves. Tests numbered 1_x read existing files and either check the
 * parsed values or expect TPCIDWCFileException on input that must be rejected. Tests 2_x build or
 * load a TACTable, write it, read it back and compare the result.
 */
using System;
using System.Text;
using ValleVik.Curve;
using NUnit.Framework;
using System.IO;

namespace ValleVik.Curve
{
    [TestFixture]
    public class NUnitTestbench_IDWCCurveFile
    {
        /// <summary>
        /// Folder holding every sample file; each test appends its own file name to it.
        /// </summary>
        private const String path = "P:\\data\\idwc\\";

        /// <summary>
        /// The expected arrays share one index per frame, so entry i of each array belongs to frame
        /// i; the same weights are used for every curve.
        /// </summary>
        double[] expected_times = { 30, 90, 240, 480 };
        double[] expected_weights = { 1.863, 0.1843, 0.07599, 0.05491 };
        double[] expected_tac1 = { 0.241, 2.888, 7.605, 10.22 };
        double[] expected_tac2 = { 0.2576, 2.558, 6.306, 9.182 };
        double[] expected_tac3 = { -0.09263, 3.000012, 5.8962, 11.0042 };

        /// <summary>
        /// Reads a two-curve file and checks each frame's time and both curve values, and that both
        /// columns carry the expected per-frame weight, which requires the cells to be
        /// WeightedTableCell.
        /// </summary>
        [Test]
        public void Test1_0()
        {
            String test_filename = path + "IDWCTest1_0.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
            file.ReadFile();

            FrameTimeCell[] times = file.Curves.GetTimeCells();
            TableCell[] tac1 = file.Curves.GetColumn(0);
            TableCell[] tac2 = file.Curves.GetColumn(1);
            // The loop bound comes from the file's frame count, so a file with more than four
            // frames fails with an index error on the expected arrays rather than on a value
            // check.
            for (int i = 0; i < times.Length; i++)
            {
                Assert.AreEqual(expected_times[i], (times[i] as TableCell).Value);
                Assert.AreEqual(expected_tac1[i], (tac1[i] as TableCell).Value);
                Assert.AreEqual(expected_tac2[i], (tac2[i] as TableCell).Value);
                // If a cell isn't a WeightedTableCell, the cast yields null and reading Weight
                // throws instead of failing the assertion.
                Assert.AreEqual(expected_weights[i], (tac1[i] as WeightedTableCell).Weight);
                Assert.AreEqual(expected_weights[i], (tac2[i] as WeightedTableCell).Weight);
            }
        }

        /// <summary>
        /// This test and the next four each give ReadFile a file that it must reject; this one uses
        /// a file with a .bin extension.
        /// </summary>
        [Test]
        [ExpectedException(typeof(TPCIDWCFileException))]
        public void Test1_1()
        {
            String test_filename = path + "IDWCTest1_1.bin";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
                file.ReadFile();
        }

        [Test]
        [ExpectedException(typeof(TPCIDWCFileException))]
        public void Test1_2()
        {
            String test_filename = path + "IDWCTest1_2.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
                file.ReadFile();
        }

        [Test]
        [ExpectedException(typeof(TPCIDWCFileException))]
        public void Test1_3()
        {
            String test_filename = path + "IDWCTest1_3.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
                file.ReadFile();
        }

        [Test]
        [ExpectedException(typeof(TPCIDWCFileException))]
        public void Test1_4()
        {
            String test_filename = path + "IDWCTest1_4.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
                file.ReadFile();
        }

        [Test]
        [ExpectedException(typeof(TPCIDWCFileException))]
        public void Test1_5()
        {
            String test_filename = path + "IDWCTest1_5.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
                file.ReadFile();
        }

        /// <summary>
        /// Passes as long as ReadFile completes without throwing; no parsed values are checked.
        /// </summary>
        [Test]
        public void Test1_6()
        {
            String test_filename = path + "IDWCTest1_6.idwc";
            string emptyLines = File.ReadAllText(test_filename, Encoding.ASCII);
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
            file.ReadFile();
        }

        [Test]
        public void Test1_7()
        {
            String test_filename = path + "IDWCTest1_7.idwc";
            string emptyLines = File.ReadAllText(test_filename, Encoding.ASCII);
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
            file.ReadFile();
        }

        /// <summary>
        /// CheckFormat is static and needs no instance; this file must pass the check and the one
        /// in the next test must fail it.
        /// </summary>
        [Test]
        public void Test1_8()
        {
            String test_filename = path + "IDWCTest1_8.idwc";
            Assert.IsTrue(IDWCCurveFile.CheckFormat(test_filename));
        }

        [Test]
        public void Test1_9()
        {
            String test_filename = path + "IDWCTest1_9.idwc";
            Assert.IsFalse(IDWCCurveFile.CheckFormat(test_filename));
        }

        /// <summary>
        /// The text from FileToString after reading and writing must exactly match the original
        /// file with its leading and trailing whitespace trimmed, so any change in spacing or
        /// number formatting inside the content fails the test.
        /// </summary>
        [Test]
        public void Test2_0()
        {
            String test_filename = path + "IDWCTest2_0.idwc";
            string content = File.ReadAllText(test_filename, Encoding.ASCII);
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
                file.ReadFile();
                file.WriteFile();
                string content2 = file.FileToString();
                Assert.IsTrue(String.Equals(content.Trim(), content2));
        }

        /// <summary>
        /// The exception may come from either ReadFile or WriteFile; the test does not tell which
        /// one threw.
        /// </summary>
        [Test]
        [ExpectedException(typeof(TPCIDWCFileException))]
        public void Test2_1()
        {
            String test_filename = path + "IDWCTest2_1.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
                file.ReadFile();
                file.WriteFile();
        }

        /// <summary>
        /// Builds a table with four frame times but no curve columns and expects the write or the
        /// following read to throw.
        /// </summary>
        [Test]
        [ExpectedException(typeof(TPCIDWCFileException))]
        public void Test2_2()
        {
            String test_filename = path + "IDWCTest2_2.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
            FrameTimeCell[] ftc = new FrameTimeCell[expected_times.Length];
                for (int i = 0; i < ftc.Length; i++)
                {
                    ftc[i] = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
                    ftc[i].Value = expected_times[i];
                }
                TACTable curves = new TACTable(ftc);
                file.Curves = curves;
                Assert.AreEqual(0, file.Curves.columns);
                file.WriteFile();
                file.ReadFile();
        }

        /// <summary>
        /// One weighted curve built from the expected arrays is written and read back, and
        /// TACTable.Equals must find the reloaded table equal to the one written.
        /// </summary>
        [Test]
        public void Test2_3()
        {
            String test_filename = path + "IDWCTest2_3.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
            FrameTimeCell[] ftc = new FrameTimeCell[expected_times.Length];
            WeightedTableCell[] atc1 = new WeightedTableCell[expected_tac1.Length];
            for (int i = 0; i < ftc.Length; i++)
            {
                ftc[i] = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
                ftc[i].Value = expected_times[i];
                atc1[i] = new WeightedTableCell(expected_tac1[i], expected_weights[i]);
            }
            TACTable curves = new TACTable(ftc);
            curves.AddColumn(atc1);
            file.Curves = curves;
            Assert.AreEqual(1, file.Curves.columns);
            file.WriteFile();
            file.ReadFile();
            Assert.IsTrue(TACTable.Equals(file.Curves, curves));
        }

        /// <summary>
        /// Same round trip with three curves; the third curve starts with a negative value and has
        /// values with more digits.
        /// </summary>
        [Test]
        public void Test2_4()
        {
            String test_filename = path + "IDWCTest2_4.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
            FrameTimeCell[] ftc = new FrameTimeCell[expected_times.Length];
            WeightedTableCell[] atc1 = new WeightedTableCell[expected_tac1.Length];
            WeightedTableCell[] atc2 = new WeightedTableCell[expected_tac2.Length];
            WeightedTableCell[] atc3 = new WeightedTableCell[expected_tac3.Length];
            for (int i = 0; i < ftc.Length; i++)
            {
                ftc[i] = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
                ftc[i].Value = expected_times[i];
                atc1[i] = new WeightedTableCell(expected_tac1[i], expected_weights[i]);
                atc2[i] = new WeightedTableCell(expected_tac2[i], expected_weights[i]);
                atc3[i] = new WeightedTableCell(expected_tac3[i], expected_weights[i]);
            }
            TACTable curves = new TACTable(ftc);
            curves.AddColumn(atc1);
            curves.AddColumn(atc2);
            curves.AddColumn(atc3);
            file.Curves = curves;
            Assert.AreEqual(3, file.Curves.columns);
            file.WriteFile();
            file.ReadFile();
            Assert.IsTrue(TACTable.Equals(file.Curves, curves));
        }

        /// <summary>
        /// A new file's Curves starts with zero columns and, unlike in Test2_2, no frame times are
        /// set; the write and read must succeed and give a table equal to one made by the
        /// parameterless TACTable constructor.
        /// </summary>
        [Test]
        public void Test2_5()
        {
            String test_filename = path + "IDWCTest2_5.idwc";
            IDWCCurveFile file = new IDWCCurveFile(test_filename);
            Assert.AreEqual(0, file.Curves.columns);
            file.WriteFile();
            file.ReadFile();
            TACTable curves = new TACTable();
            Assert.IsTrue(TACTable.Equals(file.Curves, curves));
        }
    }
}
