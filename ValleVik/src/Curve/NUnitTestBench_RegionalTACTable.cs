/*
 * Exercises RegionalTACTable and TAC through NUnit tests. Tests without the ExternalData category
 * build tables in memory from TestHelpers, then check equality, index bounds and null handling by
 * catching exceptions. ExternalData tests read DFT files from fixed paths on the P: drive through
 * DFTCurveFile.ReadFile, change the curves, and write the result under the relative regional
 * folder. Those tests then pass the expected and written file names to an external matching
 * program through TestHelpers.getStdOut and assert that the call returns 0, so they depend on
 * those data files and programs being present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using ValleVik.Curve;
using ValleVik;
using System.IO;

namespace ValleVik.Curve
{
    [TestFixture]
    public class NUnitTestBench_RegionalTACTable
    {
        /// <summary>
        /// The two ways of building a table must give tables that RegionalTACTable.Equals treats as
        /// equal once filled with the same TestHelpers numbers: passing the times to the
        /// constructor, or setting them later with SetTimeCells on a default instance.
        /// </summary>
        [Test]
        public void test1_1_Constructor()
        {

            Console.WriteLine("TEST CASE 1.1: CONSTRUCTING:");
            RegionalTACTable r = new RegionalTACTable(TestHelpers.generateTimes());
            TestHelpers.fillstaticNumbers(r);

            RegionalTACTable r2 = new RegionalTACTable();
            r2.SetTimeCells(TestHelpers.generateTimes());
            TestHelpers.fillstaticNumbers(r2);

            Assert.IsTrue(RegionalTACTable.Equals(r, r2));
        }

        [Test]
        [Category("ExternalData")]
        public void test2_1_AddColumn()
        {
            // If the time-only table starts with no data columns, the calls below leave this
            // layout. The three appends give columns 0 to 2. AddColumnAt(0) puts the
            // huu/hoo/plane/8.0 header first and shifts the others to 1 to 3. AddColumnAt(4) then
            // lands after them as the fifth column. The reference file is compared against that
            // layout.
            string original_filename = @"P:\data\dft\regional\test2_1_original.dft";
            RegionalTACTable r = new RegionalTACTable(TestHelpers.generateTimes());
            r.AddColumn();
            r.AddColumn(TestHelpers.generateTableCells(2));
            r.AddColumn(new TAC(new CurveHeader(), TestHelpers.generateTableCells(2)));
            r.AddColumnAt(0, new TAC(new CurveHeader("huu", "hoo", "plane", 8.0), TestHelpers.generateTableCells(10)));
            r.AddColumnAt(4, new TAC(new CurveHeader(), TestHelpers.generateTableCells(22)));
            DFTRegionalCurveFile df = new DFTRegionalCurveFile();
            df.Curves = r;
            df.WriteFile("regional\\test2_1.dft");

            // The external matcher gets the reference file and the written file as one argument
            // string, and the test passes only when getStdOut returns 0.
            Assert.IsTrue(TestHelpers.getStdOut(@"P:\bin\windows\dftmatch.exe", original_filename + " regional\\test2_1.dft") == 0);
        }

        [Test]
        [Category("ExternalData")]
        public void test2_2_DeleteColumn()
        {
            string original = @"P:\data\dft\regional\test2_1_original.dft";
            string modified2 = @"P:\data\dft\regional\test2_2_original.dft";
            DFTRegionalCurveFile df = new DFTRegionalCurveFile();
            df = DFTCurveFile.ReadFile(original) as DFTRegionalCurveFile;
            // Each delete shifts the later columns down, so the order matters. Starting from five
            // columns 0 to 4, deleting 4 leaves 0 to 3. Deleting 0 then moves old columns 1 to 3
            // into slots 0 to 2. Deleting 1 then removes what was column 2, leaving the old
            // columns 1 and 3.
            df.Curves.DeleteColumn(4);
            df.Curves.DeleteColumn(0);
            df.Curves.DeleteColumn(1);
            df.WriteFile("regional\\test2_2.dft");
            Assert.IsTrue(TestHelpers.getStdOut(@"P:\bin\windows\dftmatch.exe", modified2 + " regional\\test2_2.dft") == 0);
        }

        [Test]
        [Category("ExternalData")]
        public void test2_3_GetColumn()
        {
            string original = @"P:\data\dft\regional\test2_1_original.dft";
            DFTRegionalCurveFile df = new DFTRegionalCurveFile();
            df = DFTCurveFile.ReadFile(original) as DFTRegionalCurveFile;
            // The written file must match the original exactly, and five GetColumn copies of
            // columns 0 to 4 are added in their original order. The test therefore expects a table
            // built from df.Curves to start without any data columns of its own.
            RegionalTACTable r = new RegionalTACTable(df.Curves);
            r.AddColumn(df.Curves.GetColumn(0));
            r.AddColumn(df.Curves.GetColumn(1));
            r.AddColumn(df.Curves.GetColumn(2));
            r.AddColumn(df.Curves.GetColumn(3));
            r.AddColumn(df.Curves.GetColumn(4));
            df.Curves = r;
            df.WriteFile("regional\\test2_3.dft");

            Assert.IsTrue(TestHelpers.getStdOut(@"P:\bin\windows\dftmatch.exe", original + " regional\\test2_3.dft") == 0);
        }

        [Test]
        [Category("ExternalData")]
        public void test3_4_Sorting_TACs()
        {
            Console.WriteLine("\n\n\nTEST CASE 3.4: SORTING TACs BY NAME");
            string filein = @"P:\data\dft\regional\test3_4_original.dft";

            DFTRegionalCurveFile drcf = new DFTRegionalCurveFile();
            drcf = DFTCurveFile.ReadFile(filein) as DFTRegionalCurveFile;
            // original done, let's sort the table by the TAC names.
            drcf.Curves.SortColumns(new DFTTACComparer(DFTTACComparer.CompareField.CurveName));
            // The written file holds the table sorted by curve name through DFTTACComparer.
            drcf.WriteFile(@"regional\test3_4.dft");

            // The original is copied next to the test output and sorted in place by the external
            // sort program, whose return value is not checked. Only the later comparison of that
            // sorted copy with the file written above decides the test.
            File.Copy(filein, @"C:\trunk\bin\debug\regional\test3_4_osort.dft", true);
            TestHelpers.getStdOut(@"P:\\bin\\windows\\dftsort_0_2_0.exe", @"regional\test3_4_osort.dft");
            Assert.IsTrue(TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe", @"regional\test3_4_osort.dft regional\test3_4.dft") == 0);
        }

        [Test]
        [Category("ExternalData")]
        public void test3_3_Getting_TACS_matching_search_String()
        {
            Console.WriteLine("TEST CASE 3.3: FINDING TACS BY STRING.");
            string valued_key = "amy";
            string filein = @"P:\data\dft\Imadeus.dft";
            // The expected file is removed first, so the external add program builds it only from
            // the curves of filein that it selects with the key. The add program's return value is
            // not checked.
            File.Delete(@"regional\test3_3_correct.dft");
            TestHelpers.getStdOut(@"P:\bin\windows\dftadd.exe", @"regional\test3_3_correct.dft " + filein + " " + valued_key);

            // now to find
            DFTRegionalCurveFile drcf = new DFTRegionalCurveFile();
            drcf = DFTCurveFile.ReadFile(filein) as DFTRegionalCurveFile;
            // Find uses the comparer set to the curve name field to pick the TACs that the key
            // matches.
            List<TAC> list = drcf.Curves.Find(valued_key, new DFTTACComparer(DFTTACComparer.CompareField.CurveName));
            // Built from drcf.Curves like the table in test2_3, and only the found TACs are added
            // as columns, in the order Find returned them. The comparison below passes the
            // -roughly option to the matcher.
            RegionalTACTable oneamy = new RegionalTACTable(drcf.Curves);
            foreach (TAC t in list)
            {
                oneamy.AddColumn(t);
            }
            drcf.Curves = oneamy;
            drcf.WriteFile(@"regional\test3_3.dft");

            Assert.IsTrue(TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe",
                "-roughly regional\\test3_3.dft regional\\test3_3_correct.dft") == 0);
        }

        [Test]
        [Category("ExternalData")]
        public void test3_1_Equals()
        {
            Console.WriteLine("TEST CASE 3.1: EQUALS");
            string original = @"P:\data\dft\regional\test2_1_original.dft";
            DFTRegionalCurveFile df = new DFTRegionalCurveFile();
            df = DFTCurveFile.ReadFile(original) as DFTRegionalCurveFile;
            DFTRegionalCurveFile df2 = new DFTRegionalCurveFile();
            df2 = DFTCurveFile.ReadFile(original) as DFTRegionalCurveFile;

            // Two reads of the same file must compare equal before any change is made.
            Assert.IsTrue(RegionalTACTable.Equals(df.Curves, df2.Curves));

            // Each change below alters one field and is undone before the next. Every IsFalse
            // therefore isolates that field, and every IsTrue shows the tables are equal again.
            // The restored names huu and hoo are the header that test2_1 gives column 0.
            df.Curves.curveheader[0].curveName = "hui";
            Assert.IsFalse(RegionalTACTable.Equals(df.Curves, df2.Curves));

            df.Curves.curveheader[0].curveName = "huu";
            Assert.IsTrue(RegionalTACTable.Equals(df.Curves, df2.Curves));

            df.Curves.curveheader[0].secondaryName = "hoi";

            Assert.IsFalse(RegionalTACTable.Equals(df.Curves, df2.Curves));

            df.Curves.curveheader[0].secondaryName = "hoo";
            Assert.IsTrue(RegionalTACTable.Equals(df.Curves, df2.Curves));

            // The final IsTrue after writing TableCell(10) back needs the file's cell at [0, 0] to
            // hold 10.
            df.Curves[0, 0] = new TableCell(4.0);
            Assert.IsFalse(RegionalTACTable.Equals(df.Curves, df2.Curves));

            df.Curves[0, 0] = new TableCell(10);
            Assert.IsTrue(RegionalTACTable.Equals(df.Curves, df2.Curves));
        }

        [Test]
        [Category("ExternalData")]
        public void test3_2_Clone()
        {
            string original = @"P:\data\dft\regional\test3_4_original.dft";
            DFTRegionalCurveFile df = new DFTRegionalCurveFile();
            df = DFTCurveFile.ReadFile(original) as DFTRegionalCurveFile;

            // Clone must give a table that RegionalTACTable.Equals cannot tell from the source.
            RegionalTACTable copy = df.Curves.Clone();
            Assert.IsTrue(RegionalTACTable.Equals(copy, df.Curves));
        }

        [Test]
        public void test4_1_Index_out_of_bounds()
        {
            Console.WriteLine("Testing Index out of bound exceptions...");
            RegionalTACTable r = new RegionalTACTable(TestHelpers.generateTimes());
            TestHelpers.fillstaticNumbers(r);

            // The flag is reset before every case, so a pass in one case cannot carry over to the
            // next assert.
            bool exceptionthrown = false;

            exceptionthrown = false;
            Console.WriteLine("Testing ReplaceColumn(-1, TAC)");
            try
            {
                r.ReplaceColumn(-1, new TableCell[1]);
            }
            catch (Exception ex)
            {
                // Any exception type passes as long as its ToString text contains this phrase. An
                // exception without that phrase leaves the flag false, and the assert fails.
                if (ex.ToString().Contains("Index out of bounds"))
                {
                    exceptionthrown = true;
                }
            }
            Assert.IsTrue(exceptionthrown);

            exceptionthrown = false;
            Console.WriteLine("Testing ReplaceColumn(columns, TAC)");
            try
            {
                // columns is one past the last valid index, so both edges are covered: valid
                // indices run from 0 to columns - 1, and -1 and columns must both be rejected.
                r.ReplaceColumn(r.columns, new TableCell[1]);
            }
            catch (Exception ex)
            {
                if (ex.ToString().Contains("Index out of bounds"))
                {
                    exceptionthrown = true;
                }
            }
            Assert.IsTrue(exceptionthrown);

            exceptionthrown = false;
            Console.WriteLine("Testing DeleteColumn(-1)");
            try
            {
                r.DeleteColumn(-1);
            }
            catch (Exception ex)
            {
                if (ex.ToString().Contains("Index out of bounds"))
                {
                    exceptionthrown = true;
                }
            }
            Assert.IsTrue(exceptionthrown);

            exceptionthrown = false;
            Console.WriteLine("Testing DeleteColumn(columns)");
            try
            {
                r.DeleteColumn(r.columns);
            }
            catch (Exception ex)
            {
                if (ex.ToString().Contains("Index out of bounds"))
                {
                    exceptionthrown = true;
                }
            }
            Assert.IsTrue(exceptionthrown);

            exceptionthrown = false;
            Console.WriteLine("Testing GetColumn(-1)");
            try
            {
                r.GetColumn(-1);
            }
            catch (Exception ex)
            {
                if (ex.ToString().Contains("Index out of bounds"))
                {
                    exceptionthrown = true;
                }
            }
            Assert.IsTrue(exceptionthrown);

            exceptionthrown = false;
            Console.WriteLine("Testing GetColumn(columns)");
            try
            {
                r.GetColumn(r.columns);
            }
            catch (Exception ex)
            {
                if (ex.ToString().Contains("Index out of bounds"))
                {
                    exceptionthrown = true;
                }
            }
            Assert.IsTrue(exceptionthrown);
        }

        [Test]
        public void test4_2_null_tests()
        {
            Console.WriteLine("TESTING NULL EXCEPTIONS...\n");
            RegionalTACTable r = new RegionalTACTable(TestHelpers.generateTimes());
            TestHelpers.fillstaticNumbers(r);

            bool exceptionOccurred = false;

            exceptionOccurred = false;
            Console.WriteLine("Testing AddColumn(null)");
            try
            {
                // The casts on null choose which AddColumn overload is called, since a bare null
                // would fit both the TableCell[] and the TAC form.
                r.AddColumn((TableCell[])null);
            }
            catch (Exception ex)
            {
                // Unlike the bounds test, each case here requires the exception to be a
                // TPCTACTableException whose message contains the word null.
                if (ex is TPCTACTableException && ex.Message.ToString().Contains("null"))
                {
                    exceptionOccurred = true;
                    Console.WriteLine(ex.Message);
                }
            }
            Assert.IsTrue(exceptionOccurred);

            exceptionOccurred = false;
            Console.WriteLine("Testing AddColumn(null) - TAC");
            try
            {
                r.AddColumn((TAC)null);
            }
            catch (Exception ex)
            {
                if (ex is TPCTACTableException && ex.Message.ToString().Contains("null"))
                {
                    exceptionOccurred = true;
                    Console.WriteLine(ex.Message);
                }
            }
            Assert.IsTrue(exceptionOccurred);

            exceptionOccurred = false;
            Console.WriteLine("Testing AddColumn( TAC(null, null) )");
            try
            {
                // TAC(null, null) throws from the TAC constructor itself, because the cell array
                // is null, with the message "TAC: Input data can't be null." This case therefore
                // passes before AddColumn is reached. A null header alone would instead be
                // replaced by an empty CurveHeader.
                r.AddColumn(new TAC(null, null));
            }
            catch (Exception ex)
            {
                if (ex is TPCTACTableException && ex.Message.ToString().Contains("null"))
                {
                    exceptionOccurred = true;
                    Console.WriteLine(ex.Message);
                }
            }
            Assert.IsTrue(exceptionOccurred);

            exceptionOccurred = false;
            Console.WriteLine("Testing ReplaceColumn( 0, (TAC)null )");
            try
            {
                r.ReplaceColumn(0, (TAC)null);
            }
            catch (Exception ex)
            {
                if (ex is TPCTACTableException && ex.Message.ToString().Contains("null"))
                {
                    exceptionOccurred = true;
                    Console.WriteLine(ex.Message);
                }
            }
            Assert.IsTrue(exceptionOccurred);

            exceptionOccurred = false;
            Console.WriteLine("Testing AddColumnAt( 0, (TAC)null )");
            try
            {
                r.AddColumnAt(0, null);
            }
            catch (Exception ex)
            {
                if (ex is TPCTACTableException && ex.Message.ToString().Contains("null"))
                {
                    exceptionOccurred = true;
                    Console.WriteLine(ex.Message);
                }
            }
            Assert.IsTrue(exceptionOccurred);

            exceptionOccurred = false;
            Console.WriteLine("Testing SortColumns( (TACComparer)null )");
            try
            {
                // A null comparer must be rejected with the table's own exception type.
                r.SortColumns(null);
            }
            catch (Exception ex)
            {
                if (ex is TPCTACTableException && ex.Message.ToString().Contains("null"))
                {
                    exceptionOccurred = true;
                    Console.WriteLine(ex.Message);
                }
            }
            Assert.IsTrue(exceptionOccurred);

            exceptionOccurred = false;
            Console.WriteLine("Testing Find( null, null )");
            try
            {
                r.Find(null, null);
            }
            catch (Exception ex)
            {
                if (ex is TPCTACTableException && ex.Message.ToString().Contains("null"))
                {
                    exceptionOccurred = true;
                    Console.WriteLine(ex.Message);
                }
            }
            Assert.IsTrue(exceptionOccurred);

            exceptionOccurred = false;
            Console.WriteLine("Testing Find( null, new DFTTACComparer() )");
            try
            {
                // A null search key must be rejected even when a valid DFTTACComparer is supplied.
                r.Find(null, new DFTTACComparer());
            }
            catch (Exception ex)
            {
                if (ex is TPCTACTableException && ex.Message.ToString().Contains("null"))
                {
                    exceptionOccurred = true;
                    Console.WriteLine(ex.Message);
                }
            }
            Assert.IsTrue(exceptionOccurred);
        }

        [Test]
        public void test5_1_TAC()
        {
            // The TAC constructor copies each cell's Value into a new TableCell, so the table
            // cells passed here are not shared with tac.
            TAC tac = new TAC(new CurveHeader("putamen", "dx", "1", 0.5), new TableCell[] { new TableCell(1.5), new TableCell(2.5) });
            // GetValues returns the cell values as doubles, in cell order.
            Assert.AreEqual(new double[] { 1.5, 2.5 }, tac.GetValues());
            Assert.AreEqual(2.5, tac[1].Value);
            // TAC.ToString writes the header text, then each value followed by a newline. The
            // expected string therefore implies that this header prints as its four fields
            // separated by spaces, with a trailing newline. In the IsFalse check that follows,
            // TAC.Equals first compares cell counts and values, which match for a copy built from
            // ToArray. It then compares headers, and the copy's default CurveHeader makes the
            // comparison fail.
            Assert.AreEqual("putamen dx 1 0.5\n1.5\n2.5\n", tac.ToString());

            // the same values under another header
            Assert.IsFalse(TAC.Equals(tac, new TAC(new CurveHeader(), tac.ToArray())));
        }
    }
}
