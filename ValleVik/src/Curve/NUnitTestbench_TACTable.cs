/*
 * Unit tests for the time-activity table classes, their cell types and the DFT curve file reader
 * and writer. Each test builds its own table, either from TestHelpers frame times and values or by
 * reading a DFT file. It then changes the table through the [column, row] indexer, the time-cell
 * accessors or whole-table operations. Results are checked by direct value assertions, by
 * TACTable.Equals, or by the value TestHelpers.getStdOut returns when it runs an external
 * comparison program on a written file and a reference file. The error tests match on exception
 * type and on the substrings "null" and "Index out of bounds", so changing those messages breaks
 * them.
 */
using System;
using NUnit.Framework;
using ValleVik.Curve;

namespace ValleVik.Curve {
	[TestFixture]

	public class NUnitTestbench_TACTable {
		/// <summary>
		/// The test places a large value and a small value at known cells, so the expected extremes
		/// hold only while TestHelpers.fillNumbers writes values strictly between 1 and 1001.
		/// </summary>
		[Test]
        public void test6_1_and_6_2_find_MaxMin_value()
        {
            Console.WriteLine("TEST CASE 6.1: Finding the maximum value from TACTable.");
            // The frame times come first because the table is sized from them. Curve values are
            // added afterwards by the fill helper.
            FrameTimeCell[] times = TestHelpers.generateTimes();
            TACTable t = new TACTable(times);
            TestHelpers.fillNumbers(t);

            // Testing findMax
            TableCell a=new TableCell(1001);
            // The indexer takes the column first and the row second. Assigning a whole TableCell
            // replaces the cell object; it does not edit its value.
            t[2,2]=a;
            TableCell b=new TableCell( 1);
            // Using columns-1 and rows-1 puts the small value in the last valid cell, so the
            // minimum search must scan to the very end of both dimensions.
            t[t.columns-1,t.rows-1]=b;
            Console.WriteLine(t.ToString());
            Assert.IsTrue(t.getMax() == 1001);
            Assert.IsTrue(t.GetMin() == 1);

            // Testing FindMinMax
            double[] minmax = t.GetMinMax();
            Console.WriteLine("min="+minmax[0]);
            Console.WriteLine("max="+minmax[1]);
            Assert.IsTrue(minmax[0] == 1);
            Assert.IsTrue(minmax[1] == 1001);
        }

		[Test]
        public void test6_3_findNumberOf_NaNs()
        {
            // Testing findNan()
            FrameTimeCell[] times = TestHelpers.generateTimes();
            // A freshly filled table is expected to contain no NaN anywhere, which gives a known
            // baseline of zero for the counts that follow.
            TACTable t = new TACTable(times);
            TestHelpers.fillNumbers(t);
            Assert.IsTrue(t.getNrOfNA() == 0); // should be zero in the beginning
            Console.WriteLine("Nollalla onnistui");

            // These edits set Value on the existing cells instead of replacing them. Two separate
            // cells are used, so both must be counted.
            t[5, 0].Value = Double.NaN; // Testing dual nans
            t[1, 2].Value = Double.NaN;
            Assert.IsTrue(t.getNrOfNA() == 2); // should be two now
            Console.WriteLine("Kahdella onnistui");

            // The edited time cell is written back with SetTimeCell rather than relying on the
            // change reaching the table through the returned object. The NaN end time then adds
            // one to the count, together with the NaN cell on the next edit.
            FrameTimeCell c = t.GetTimeCell(2); // corrupting one end time
            c.end_time = Double.NaN;
            t.SetTimeCell(2, c);
            t[0, 2].Value = Double.NaN; // corrupting a tablecell
            // The count goes from 2 to 4: one NaN frame end time plus one more NaN table cell. So
            // getNrOfNA counts NaN frame times as well as NaN data cells.
            Assert.IsTrue(t.getNrOfNA() == 4); // should be four now
            Console.WriteLine("neljällä onnistui");
        }

		/// <summary>
		/// The test is disabled by its Ignore attribute and has an empty body, so NUnit reports it
		/// as ignored and never runs it.
		/// </summary>
		[Test]
		[Ignore("Currently disabled")]
        public void test_replace_NAs()
        { }

		/// <summary>
		/// Inserting a row with a null time must raise TPCTACTableException whose message contains
		/// "null". The test returns early only in that case.
		/// </summary>
		[Test]
        public void test7_1_TimeFrame_zero()
        {
            FrameTimeCell[] times = TestHelpers.generateTimes();
            RegionalTACTable t = new RegionalTACTable(times);
            TestHelpers.fillstaticNumbers(t);
            try
            {
                // adding null time should fail
                t.AddRowAt(2, null, new TableCell[t.columns]);
            }
            catch (TPCTACTableException te)
            {
                // If the message lacks "null", control falls through to Assert.Fail. Any other
                // exception type is not caught, and NUnit reports it as an error.
                if (te.Message.Contains("null"))
                    return;      // ok, the function was correctly called
            }
            Assert.Fail();
        }

		/// <summary>
		/// This test, like every test tagged ExternalData, needs data files and external programs
		/// at fixed locations. It is also ignored, so it does not run.
		/// </summary>
		[Test]
		[Category("ExternalData")]
		[Ignore("Currently disabled")]
        public void test7_2_delete_frame_overlap()
        {
            Console.WriteLine("TEST CASE 7.2: DELETING FRAME TIME OVERLAP.");
            FrameTimeCell[] times = TestHelpers.generateTimes();
            RegionalTACTable t = new RegionalTACTable(times);
            TestHelpers.fillNumbers(t);
            // A START_END cell from 1 to 1.6 is placed at row 2 to create the overlap that
            // DelFrameOverlap has to remove.
            FrameTimeCell swap = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
            swap.start_time = 1;
            swap.end_time = 1.6;
            t.SetTimeCell(2, swap);

            // The file object is read only to supply a regional file wrapper. Its curves are
            // replaced at once by the in-memory table.
            DFTRegionalCurveFile file =(DFTRegionalCurveFile) DFTCurveFile.ReadFile("tactable\\test7_2_overlapping.dft");
            file.Curves = t;
            // The copy is made with overwrite set to true, so reruns do not fail on an existing
            // copy. The external program's output is printed for the copy.
            System.IO.File.Copy("tactable\\test7_2_overlapping.dft",  "tactable\\test7_2_original.dft", true);
            file.Curves.DelFrameOverlap();
            file.WriteFile("tactable\\test7_2.dft");
            Console.WriteLine(TestHelpers.getStdOut("P:\\bin\\windows\\dftrmovl.exe",  "tactable\\test7_2_original.dft"));
            // The assertion passes only when getStdOut returns 0 for the written table and the
            // reference file.
            Assert.IsTrue(TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\dftmatch.exe", "tactable\\test7_2.dft tactable\\test7_2_original.dft") == 0);
            Console.WriteLine(t.ToString());
        }

		[Test]
		[Category("ExternalData")]
		[Ignore("Currently disabled")]
        public void test7_3_calculate_frame_times()
        {
            Console.WriteLine("TEST CASE 7.3: CALCULATING FRAME TIME LENGTHS:");
            Console.WriteLine("Start/End value:");
            // The frame lengths are computed by the library from the source file. They are then
            // compared with a second table produced by an external program from the same file.
            String filename = "P:\\data\\dft\\Imadeus.dft";
            DFTRegionalCurveFile imadeus = (DFTRegionalCurveFile)DFTCurveFile.ReadFile(filename);
            TACTable framelengths = imadeus.Curves.CalcFrameTimes();
            // The earlier output is deleted first, so a stale result cannot be read back if the
            // external run does not produce a new file.
            System.IO.File.Delete("tactable\\test7_3_framefile.dft");
            TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\dftframe.exe", filename + " tactable\\test7_3_framefile.dft");
            DFTCurveFile imadeus_a = DFTCurveFile.ReadFile("tactable\\test7_3_framefile.dft");
            // The externally produced table is set to START time type before comparing, because
            // CalcFrameTimes returns a START table, as test11_1 asserts.
            imadeus_a.Curves.timetype = FrameTimeCell.FrameTimetype.START;

            // Both the frame times and the activities of the external result are multiplied by 60
            // so that they are on the same scale as the library output before TACTable.Equals
            // compares them.
            imadeus_a.Curves.MultiplyFrames(60);
            imadeus_a.Curves.MultiplyActivities(60);
            Console.WriteLine("Originally converted:\n"+imadeus_a.Curves.ToString());
            Console.WriteLine("Library converted:\n"+framelengths.ToString());
            Assert.IsTrue(TACTable.Equals(imadeus_a.Curves, framelengths));
        }

		[Test]
		[Category("ExternalData")]
        public void test6_7_Sort_table_by_frames()
        {
            // The rows of this file are out of order. SortRows(false) puts them in ascending
            // start-time order, as test11_1 shows in memory, and the written result must match the
            // reference file.
            String filename = "P:\\data\\dft\\tactable\\test6_7_wrongorder.dft";
            DFTRegionalCurveFile imadeus = (DFTRegionalCurveFile)DFTCurveFile.ReadFile(filename);
            imadeus.Curves.SortRows(false);
            imadeus.WriteFile("tactable\\test6_7.dft");
            Assert.IsTrue(TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\dftmatch.exe", "tactable\\test6_7.dft P:\\data\\dft\\tactable\\test6_7_original.dft") == 0);
        }

		[Test]
		[Category("ExternalData")]
        public void test7_4_Change_frame_times()
        {
            String filename = "P:\\data\\dft\\tactable\\test7_4_original.dft";
            DFTRegionalCurveFile imadeus = (DFTRegionalCurveFile)DFTCurveFile.ReadFile(filename);
            // Frame 1 gets the times 1 to 1.5. The written file must then match a reference that
            // already holds the expected change.
            FrameTimeCell swap = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
            swap.start_time = 1;
            swap.end_time = 1.5;
            imadeus.Curves.SetTimeCell(1, swap);
            imadeus.WriteFile("tactable\\test7_4.dft");
            Assert.IsTrue(TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\dftmatch.exe", "tactable\\test7_4.dft P:\\data\\dft\\tactable\\test7_4_correct.dft") == 0);
        }

		[Test]
		[Category("ExternalData")]
        public void test8_1_Multiply_frames()
        {
            DFTCurveFile source = DFTCurveFile.ReadFile("P:\\data\\dft\\tactable\\test8_1_original.dft");
            // MultiplyFrames scales only the frame times. The data values stay as they are, which
            // is what the reference comparison checks.
            source.Curves.MultiplyFrames(2);
            source.WriteFile("tactable\\test8_1.dft");
            Assert.IsTrue(TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\dftmatch.exe", "tactable\\test8_1.dft P:\\data\\dft\\tactable\\test8_1_right.dft") == 0);
        }

		[Test]
		[Category("ExternalData")]
        public void test8_2_Multiply_activities()
        {
            DFTCurveFile source = DFTCurveFile.ReadFile("P:\\data\\dft\\tactable\\test8_2_original.dft");
            // MultiplyActivities scales only the data values, leaving the frame times untouched.
            source.Curves.MultiplyActivities(2);
            source.WriteFile("tactable\\test8_2.dft");
            Assert.IsTrue(TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\dftmatch.exe", "tactable\\test8_2.dft P:\\data\\dft\\tactable\\test8_2_right.dft") == 0);
        }

		[Test]
		[Category("ExternalData")]
        public void test9_1_Table_Catenation()
        {
            DFTCurveFile source = DFTCurveFile.ReadFile("P:\\data\\dft\\tactable\\test9_1_original1.dft");
            TACTable t1 = source.Curves;
            source = DFTCurveFile.ReadFile("P:\\data\\dft\\tactable\\test9_1_original2.dft");
            TACTable t2 = source.Curves;
            // Catenate appends the columns of t2 to t1, as test11_1 shows by getting two columns
            // after catenating one-column tables.
            t1.Catenate(t2);
            // The combined table is written through the file object read last, so the header and
            // format come from the second file.
            source.Curves = t1;
            source.WriteFile("tactable\\test9_1.dft");
            Assert.IsTrue(TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\dftmatch.exe", "tactable\\test9_1.dft P:\\data\\dft\\tactable\\test9_1_right.dft") == 0);
        }

		[Test]
		[Category("ExternalData")]
        public void test9_2_Table_Clone()
        {
            Console.WriteLine("Clone tests:");
            DFTRegionalCurveFile source = (DFTRegionalCurveFile)DFTCurveFile.ReadFile("p:\\data\\dft\\test3.dft");
            TACTable test3 = source.Curves;
            // The clone is written through a new plain DFTCurveFile. The comparison then checks
            // that cloning keeps every value and time the writer outputs.
            TACTable clone = test3.Clone();
            DFTCurveFile dest;
            dest = new DFTCurveFile();
            dest.Curves = clone;
            dest.WriteFile("tactable\\test9_2.dft");
            Assert.IsTrue(TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\dftmatch.exe", "tactable\\test9_2.dft p:\\data\\dft\\test3.dft") == 0);
            Console.WriteLine("Equals tests:");
        }

		[Test]
		[Category("ExternalData")]
        public void test9_3_Table_Equals()
        {
            Console.WriteLine("Equals tests:");
            DFTRegionalCurveFile source = (DFTRegionalCurveFile)DFTCurveFile.ReadFile("p:\\data\\dft\\test3.dft");
            TACTable test3 = source.Curves;
            TACTable clone = test3.Clone();
            // TACTable.Equals is called as a static two-argument method. A fresh clone must
            // compare equal to its source.
            Assert.IsTrue(TACTable.Equals(test3, clone));

            // The TableCell copy constructor keeps the original first cell so it can be put back.
            // The following assertions show that changing test3 does not change the clone.
            TableCell temp = new TableCell(test3[0, 0]);
            test3[0, 0] = new TableCell(0.0);
            Assert.IsFalse(TACTable.Equals(test3, clone));
            // Restoring the saved copy must make the tables equal again. So equality compares cell
            // values, not cell object identity.
            test3[0, 0] = temp;
            Assert.IsTrue(TACTable.Equals(test3, clone));

            // Only the unit differs now, so this assertion shows that the unit is part of table
            // equality.
            test3.unit = Data_unit.NCI_per_ML;
            Assert.IsFalse(TACTable.Equals(test3, clone));
        }

		[Test]
        public void test9_5_FrameTimeCell_Comparison()
        {
            // Start time
            FrameTimeCell start1 = new FrameTimeCell(FrameTimeCell.FrameTimetype.START);
            start1.start_time = 1.0;
            FrameTimeCell start2 = new FrameTimeCell(FrameTimeCell.FrameTimetype.START);
            start2.start_time = 3.0;
            FrameTimeCell start3 = new FrameTimeCell(FrameTimeCell.FrameTimetype.START);
            start3.start_time = 1.0;
            FrameTimeCell d = null;

            Console.WriteLine("FrameTimeCell comparison START TIME:");
            Console.WriteLine("FrameTimeCell comparison against null");
            // Comparing against null must not throw and must return a boolean, so the overloaded
            // operators have to handle null operands.
            Assert.IsTrue(d == null);
            Assert.IsFalse(start1 == null);

            Console.WriteLine("FrameTimeCell comparison: ==");
            Assert.IsTrue(start1 == start3);
            Assert.IsFalse(start1 == start2);

            Console.WriteLine("FrameTimeCell comparison: !=");
            Assert.IsFalse(start1 != start3);
            Assert.IsTrue(start1 != start2);

            Console.WriteLine("FrameTimeCell comparison: <");
            Assert.IsFalse(start1 < start3);
            Assert.IsTrue(start1 < start2);

            Console.WriteLine("FrameTimeCell comparison: >");
            Assert.IsFalse(start1 > start3);
            Assert.IsTrue(start2 > start1);

            Console.WriteLine("FrameTimeCell comparison: >=");
            Assert.IsTrue(start1 >= start3);
            Assert.IsTrue(start2 >= start1);
            Assert.IsFalse(start1 >= start2);

            Console.WriteLine("FrameTimeCell comparison: <=");
            Assert.IsTrue(start1 <= start3);
            Assert.IsFalse(start2 <= start1);
            Assert.IsTrue(start1 <= start2);

            // end time.
            start1 = new FrameTimeCell(FrameTimeCell.FrameTimetype.END);
            start1.end_time = 1.0;
            start2 = new FrameTimeCell(FrameTimeCell.FrameTimetype.END);
            start2.end_time = 3.0;
            start3 = new FrameTimeCell(FrameTimeCell.FrameTimetype.END);
            start3.end_time = 1.0;
            d = null;

            Console.WriteLine("\nFrameTimeCell comparison END TIME:");
            Console.WriteLine("FrameTimeCell comparison against null");
            Assert.IsTrue(d == null);
            Assert.IsFalse(start1 == null);

            Console.WriteLine("FrameTimeCell comparison: ==");
            Assert.IsTrue(start1 == start3);
            Assert.IsFalse(start1 == start2);

            Console.WriteLine("FrameTimeCell comparison: !=");
            Assert.IsFalse(start1 != start3);
            Assert.IsTrue(start1 != start2);

            Console.WriteLine("FrameTimeCell comparison: <");
            Assert.IsFalse(start1 < start3);
            Assert.IsTrue(start1 < start2);

            Console.WriteLine("FrameTimeCell comparison: >");
            Assert.IsFalse(start1 > start3);
            Assert.IsTrue(start2 > start1);

            Console.WriteLine("FrameTimeCell comparison: >=");
            Assert.IsTrue(start1 >= start3);
            Assert.IsTrue(start2 >= start1);
            Assert.IsFalse(start1 >= start2);

            Console.WriteLine("FrameTimeCell comparison: <=");
            Assert.IsTrue(start1 <= start3);
            Assert.IsFalse(start2 <= start1);
            Assert.IsTrue(start1 <= start2);

            // mid time.
            start1 = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
            start1.mid_time = 1.0;
            start2 = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
            start2.mid_time = 3.0;
            start3 = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
            start3.mid_time = 1.0;
            d = null;

            Console.WriteLine("\nFrameTimeCell comparison MID TIME:");
            Console.WriteLine("FrameTimeCell comparison against null");
            Assert.IsTrue(d == null);
            Assert.IsFalse(start1 == null);

            Console.WriteLine("FrameTimeCell comparison: ==");
            Assert.IsTrue(start1 == start3);
            Assert.IsFalse(start1 == start2);

            Console.WriteLine("FrameTimeCell comparison: !=");
            Assert.IsFalse(start1 != start3);
            Assert.IsTrue(start1 != start2);

            Console.WriteLine("FrameTimeCell comparison: <");
            Assert.IsFalse(start1 < start3);
            Assert.IsTrue(start1 < start2);

            Console.WriteLine("FrameTimeCell comparison: >");
            Assert.IsFalse(start1 > start3);
            Assert.IsTrue(start2 > start1);

            Console.WriteLine("FrameTimeCell comparison: >=");
            Assert.IsTrue(start1 >= start3);
            Assert.IsTrue(start2 >= start1);
            Assert.IsFalse(start1 >= start2);

            Console.WriteLine("FrameTimeCell comparison: <=");
            Assert.IsTrue(start1 <= start3);
            Assert.IsFalse(start2 <= start1);
            Assert.IsTrue(start1 <= start2);

            // start/end time.
            start1 = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
            start1.start_time = 1.0;
            start1.end_time = 2.0;
            start2 = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
            start2.start_time = 3.0;
            start2.end_time = 4.0;
            start3 = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
            start3.start_time = 1.0;
            start3.end_time = 2.0;
            d = null;

            // start4 has the same start as start1 but a later end (2.1 against 2.0). The
            // expectations below therefore require ties on start_time to be decided by end_time.
            FrameTimeCell start4 = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
            start4.start_time = 1.0;
            start4.end_time = 2.1;

            Console.WriteLine("\nFrameTimeCell comparison START/END TIME:");
            Console.WriteLine("FrameTimeCell comparison against null");
            Assert.IsTrue(d == null);
            Assert.IsFalse(start1 == null);

            Console.WriteLine("FrameTimeCell comparison: ==");
            Assert.IsTrue(start1 == start3);
            Assert.IsFalse(start1 == start2);
            // Equality must fail when only the end time differs, so == compares both start and
            // end.
            Assert.IsFalse(start1 == start4);

            Console.WriteLine("FrameTimeCell comparison: !=");
            Assert.IsFalse(start1 != start3);
            Assert.IsTrue(start1 != start2);

            Console.WriteLine("FrameTimeCell comparison: <");
            Assert.IsFalse(start1 < start3);
            Assert.IsTrue(start1 < start2);
            // start1 < start4 holds only because of the later end time of start4, which confirms
            // end_time as the tie-breaker.
            Assert.IsTrue(start1 < start4);

            Console.WriteLine("FrameTimeCell comparison: >");
            Assert.IsFalse(start1 > start3);
            Assert.IsTrue(start2 > start1);
            Assert.IsFalse(start1 > start4);

            Console.WriteLine("FrameTimeCell comparison: >=");
            Assert.IsTrue(start1 >= start3);
            Assert.IsTrue(start2 >= start1);
            Assert.IsFalse(start1 >= start2);
            Assert.IsFalse(start1 >= start4);

            Console.WriteLine("FrameTimeCell comparison: <=");
            Assert.IsTrue(start1 <= start3);
            Assert.IsFalse(start2 <= start1);
            Assert.IsTrue(start1 <= start2);
            Assert.IsTrue(start1 <= start4);
        }

		[Test]
        public void test9_4_TableCell_Comparison()
        {
            // The TableCell tests cover comparisons with another cell, with null and with a plain
            // double, so both cell-cell and cell-double operator forms are needed.
            TableCell a = new TableCell(1.0);
            TableCell b = new TableCell(3.0);
            TableCell c = new TableCell(1.0);
            TableCell d = null;
            Console.WriteLine("TableCell comparison against null");
            Assert.IsTrue(d == null);
            Assert.IsFalse(a == null);
            // A null left operand must give false for == and true for !=, without throwing.
            Assert.IsFalse(d == a);
            Assert.IsTrue(d != a);
            // Equal cells hash alike.
            Assert.AreEqual(a.GetHashCode(), c.GetHashCode());

            Console.WriteLine("TableCell comparison: ==");
            Assert.IsTrue(a == c);
            Assert.IsFalse(a == b);
            // Comparing a cell directly with 1.0 compiles and compares its Value, through
            // mixed-type operators or a conversion.
            Assert.IsTrue(a == 1.0);

            Console.WriteLine("TableCell comparison: !=");
            Assert.IsFalse(a != c);
            Assert.IsTrue(a != b);
            Assert.IsTrue(a != 2.0);

            Console.WriteLine("TableCell comparison: <");
            Assert.IsFalse(a < c);
            Assert.IsTrue(a < b);
            Assert.IsTrue(a < 2.0);

            Console.WriteLine("TableCell comparison: >");
            Assert.IsFalse(a > c);
            Assert.IsTrue(b > a);
            Assert.IsTrue(a > 0.5);

            Console.WriteLine("TableCell comparison: >=");
            Assert.IsTrue(a >= c);
            Assert.IsTrue(b >= a);
            Assert.IsFalse(a >= b);
            Assert.IsTrue(a >= 0.5);

            Console.WriteLine("TableCell comparison: <=");
            Assert.IsTrue(a <= c);
            Assert.IsFalse(b <= a);
            Assert.IsTrue(a <= b);
            // 1.0 <= 0.5 is false. This mixed comparison must use the numeric value in the same
            // direction as the cell-cell operators.
            Assert.IsFalse(a <= 0.5);
        }

		[Test]
        public void test10_1_Index_out_of_Bounds()
        {
            // Each block calls one accessor with the first invalid index below or above its range.
            // It accepts any exception whose ToString contains "Index out of bounds".
            Console.WriteLine("Testing Index out of bound exceptions...");
            TACTable t = new TACTable(TestHelpers.generateTimes());
            TestHelpers.fillstaticNumbers(t);
            // The flag is reset to false after every assertion, so a block passes only when its
            // own call threw.
            bool test = false;
            test = false;

            Console.WriteLine("Testing getrow(-1)");
            try
            { // Row sekvenssiluvun.
                t.GetRow(-1);
            }
            catch (Exception e)
            {
                // ToString includes the type name, the message and the stack trace, so the
                // substring can match anywhere in them. The exception type is not checked here,
                // unlike test10_2.
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing getrow(rows)");
            try
            { // Row sekvenssiluvun.
                // Valid row indices run from 0 to rows-1, so rows is the first index past the end.
                t.GetRow(t.rows);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing getColumn(-1)");
            try
            { // Column
                t.GetColumn(-1);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing getColumn(columns)");
            try
            { // Column
                // Valid column indices run from 0 to columns-1. Columns and rows are bounded
                // separately.
                t.GetColumn(t.columns);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing getTimecell(-1)");
            try
            { // getTimeCell(int index)
                t.GetTimeCell(-1);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing getTimecell(rows)");
            try
            { // getTimeCell(int index)
                t.GetTimeCell(t.rows);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing setTimecell(-1)");
            try
            {
                // SetTimeCell must check the index before using the time cell, because the cell
                // passed here is itself valid.
                t.SetTimeCell(-1, new FrameTimeCell(FrameTimeCell.FrameTimetype.START));
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing setTimecell(rows)");
            try
            {
                t.SetTimeCell(t.rows, new FrameTimeCell(FrameTimeCell.FrameTimetype.START));
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing TACTable[-1, int]:");
            try
            { // column, row
                // The indexer order is column then row. A bad column with a valid row 0 must still
                // be rejected.
                TableCell tbc = t[-1, 0];
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing TACTable[columns, int]:");
            try
            { // column, row
                TableCell tbc = t[t.columns, 0];
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing TACTable[int, -1]:");
            try
            { // column, row
                // A valid column with a bad row checks the row bound of the indexer separately.
                TableCell tbc = t[0, -1];
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing TACTable[int, rows]:");
            try
            { // column, row
                TableCell tbc = t[0, t.rows];
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddRowAt(-1):");
            try
            {
                // Insertion must reject a negative position even though the time cell and data
                // array are non-null.
                t.AddRowAt(-1, new FrameTimeCell(FrameTimeCell.FrameTimetype.START), new TableCell[1]);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddRowAt(rows+1):");
            try
            {
                // AddRowAt is tested with rows+1 rather than rows, because inserting at rows
                // (after the last row) is expected to be allowed. rows+1 is the first invalid
                // position.
                t.AddRowAt(t.rows + 1, new FrameTimeCell(FrameTimeCell.FrameTimetype.START), new TableCell[1]);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing DeleteColumn(-1):");
            try
            {
                // DeleteColumn uses the same column range of 0 to columns-1 as the indexer.
                t.DeleteColumn(-1);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
            test = false;
            Console.WriteLine("Testing DeleteColumn(columns):");
            try
            {
                t.DeleteColumn(t.columns);
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("Index out of bounds"))
                    test = true;
            }
            Assert.IsTrue(test);
        }

		[Test]
        public void test10_2_null_tests()
        {
            // Unlike the bounds tests, each block here needs both the exception type
            // TPCTACTableException and a message containing "null".
            Console.WriteLine("TESTING NULL EXCEPTIONS...\n");
            TACTable t = new TACTable(TestHelpers.generateTimes());
            TestHelpers.fillstaticNumbers(t);
            bool test = false;
            test = false;
            Console.WriteLine("Testing AddColumn(null)");
            try
            {
                // The cast selects the TableCell[] overload of AddColumn, so the null check of
                // that overload is the one being tested.
                t.AddColumn((TableCell[])null);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddColumn(time,null)");
            try
            {
                // A one-element time array with null data checks that AddColumn rejects null data
                // even when a time array is given.
                t.AddColumn(new FrameTimeCell[1], (TableCell[])null);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddColumn(null,data)");
            try
            {
                // Null times with non-null data check the other argument of the same two-argument
                // overload.
                t.AddColumn((FrameTimeCell[])null, new TableCell[1]);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddRow(null) - float ");
            try
            {
                // The float[] and double[] casts pick separate AddRow overloads, and each needs
                // its own null check.
                t.AddRow((float[])null);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddRow(null) - double");
            try
            {
                t.AddRow((double[])null);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddRow(time, null) - TableCell");
            try
            {
                // A valid START time with null data checks that the time-plus-cells overload
                // rejects missing data.
                t.AddRow(new FrameTimeCell(FrameTimeCell.FrameTimetype.START), (TableCell[])null);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddRow(null, data) - TableCell");
            try
            {
                t.AddRow((FrameTimeCell)null, new TableCell[1]);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddRowAt(1, null, data) - TableCell");
            try
            {
                // Position 1 is valid for the filled table, so any exception here can only come
                // from the null time cell.
                t.AddRowAt(1, null, new TableCell[1]);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("Testing AddRowAt(1, time, null) - TableCell");
            try
            {
                t.AddRowAt(1, new FrameTimeCell(FrameTimeCell.FrameTimetype.START), (TableCell[])null);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);
                }
            }
            Assert.IsTrue(test);
            test = false;


            Console.WriteLine("Testing Catenate( null ).");
            try
            {
                // Catenate must reject a null table with the library's own exception type.
                t.Catenate(null);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);

                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("ReplaceColumn(1,null).");
            try
            {
                // Column 1 exists, so the only fault in this call is the null replacement.
                t.ReplaceColumn(1, null);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);

                }
            }
            Assert.IsTrue(test);
            test = false;

            Console.WriteLine("UnitConversion(null).");
            try
            {
                t.UnitConversion(Data_unit.BQ_per_ML);
            }
            catch (Exception e)
            {
                if (e is TPCTACTableException && e.Message.ToString().Contains("null"))
                {
                    test = true;
                    Console.WriteLine(e.Message);

                }
            }
            Assert.IsTrue(test);

        }

		[Test]
        public void test11_1_Table_in_memory()
        {
            // Reversing the helper's times gives a table whose rows are in descending order. The
            // rest of the test then runs the main table operations in sequence, each one on the
            // result of the one before.
            FrameTimeCell[] times = TestHelpers.generateTimes();
            Array.Reverse(times);
            TACTable t = new TACTable(times);
            // One column from generateTableCells is added. The assertions below expect its first
            // value to be 8.0 after sorting and its range after scaling to be 10 to 80, so the
            // helper's values run from 1 to 8.
            t.AddColumn(TestHelpers.generateTableCells(1));

            // After SortRows(false), row 0 must start at 0.0 and hold the value 8.0, so the data
            // moves together with its frame times.
            t.SortRows(false);
            Assert.AreEqual(0.0, t.GetTimeCell(0).start_time);
            Assert.AreEqual(8.0, t[0, 0].Value);

            // The end of frame 0 becomes 1.0 after MultiplyFrames(2), so it was 0.5 before. Frame
            // 1 likewise starts at 1.0 afterwards.
            t.MultiplyFrames(2);
            Assert.AreEqual(1.0, t.GetTimeCell(0).end_time);
            t.MultiplyActivities(10);
            // Multiplying the range 1 to 8 by 10 gives the expected minimum 10 and maximum 80.
            Assert.AreEqual(new double[] { 10, 80 }, t.GetMinMax());

            t.unit = Data_unit.MBQ_per_ML;
            // Converting from MBq/mL to Bq/mL multiplies by 1e6, so the first cell goes from 80 to
            // 80e6.
            t.UnitConversion(Data_unit.BQ_per_ML);
            Assert.AreEqual(80e6, t[0, 0].Value);

            // The clone is taken before catenation, so the table gains exactly one copied column.
            // Column 1 then holds the converted values too.
            t.Catenate(t.Clone());
            Assert.AreEqual(2, t.columns);
            Assert.AreEqual(80e6, t[1, 0].Value);

            // frame lengths at the frame starts
            TACTable lengths = t.CalcFrameTimes();
            Assert.AreEqual(FrameTimeCell.FrameTimetype.START, lengths.timetype);
            Assert.AreEqual(1.0, lengths.GetTimeCell(1).start_time);
            Assert.AreEqual(1.0, lengths[0, 1].Value);

            // frame 0 (0 - 1.5) overlaps frame 1 (1 - 2) and goes
            FrameTimeCell longer = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
            longer.start_time = 0;
            longer.end_time = 1.5;
            t.SetTimeCell(0, longer);
            // Frame 0 is the one dropped, so the table goes from 8 rows to 7 and the first
            // remaining frame starts at 1.0.
            t.DelFrameOverlap();
            Assert.AreEqual(7, t.rows);
            Assert.AreEqual(1.0, t.GetTimeCell(0).start_time);
        }

		[Test]
        public void test11_2_NaNs_of_rows_without_time()
        {
            // This constructor takes a column count, and each AddRow call passes one value per
            // column.
            TACTable t = new TACTable(2);
            t.AddRow(1.0, Double.NaN);
            // The NaN data value is counted even though the row has no frame time yet.
            Assert.AreEqual(1, t.getNrOfNA());
            // a row with no time yet takes a time of any type
            FrameTimeCell mid = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
            t.SetTimeCell(0, mid);
            // CalcFrameTimes needs start times, so a table with only MID times must throw
            // TPCTACTableException. Assert.Fail inside the try reports the case where nothing is
            // thrown.
            try { new TACTable(new FrameTimeCell[] { mid }).CalcFrameTimes(); Assert.Fail("MID times have no frame starts"); }
            catch (TPCTACTableException) { }

            // curve cells left unset are not counted
            TACTable unset = new TACTable(TestHelpers.generateTimes());
            // AddColumn with a single value on an eight-frame table gives one NaN to count, so the
            // expected count is 1.
            unset.AddColumn(Double.NaN);
            Assert.AreEqual(1, unset.getNrOfNA());
        }

		[Test]
        public void test11_3_DFT_file()
        {
            // The files go in the system temp folder, so this test does not need the external data
            // locations used by the ExternalData tests.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "test11_3.dft");
            FrameTimeCell[] times = TestHelpers.generateTimes();
            // Only the first three frame times are kept, matching the three cells given to each
            // column.
            Array.Resize(ref times, 3);
            RegionalTACTable t = new RegionalTACTable(times);
            t.unit = Data_unit.KBQ_per_ML;
            // The first column has a full curve header and includes a NaN cell. The second uses a
            // default header and has very small and integer values, so the round trip has to keep
            // all of these.
            t.AddColumn(new TAC(new CurveHeader("putamen", "dx", "1", 0.5), new TableCell[] { new TableCell(1.25), new TableCell(2.5), new TableCell(Double.NaN) }));
            t.AddColumn(new TAC(new CurveHeader(), new TableCell[] { new TableCell(0.1), new TableCell(1e-7), new TableCell(3) }));
            DFTRegionalCurveFile file = new DFTRegionalCurveFile();
            file.Curves = t;
            file.WriteFile(path);

            // CheckFormat and resolveFileFormat must both recognise the written file as DFT before
            // it is read back.
            Assert.IsTrue(DFTCurveFile.CheckFormat(path));
            Assert.AreEqual(CurveFileType.DFT, CurveFile.resolveFileFormat(path));
            DFTRegionalCurveFile back = (DFTRegionalCurveFile)DFTCurveFile.ReadFile(path);
            // Reading a file written from a regional table must give a DFTRegionalCurveFile whose
            // curves equal the original under RegionalTACTable.Equals.
            Assert.IsTrue(RegionalTACTable.Equals(t, back.Curves));

            string other = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "test11_3.txt");
            System.IO.File.WriteAllText(other, "Region K1\nputamen 0.1\n");
            // Two plain lines with a .txt extension are neither valid DFT nor a known format, so
            // resolveFileFormat must throw JALTETORException.
            Assert.IsFalse(DFTCurveFile.CheckFormat(other));
            bool refused = false;
            try
            {
                CurveFile.resolveFileFormat(other);
            }
            catch (JALTETORException)
            {
                refused = true;
            }
            Assert.IsTrue(refused);

            // A readable file with the IF extension is an IF file.
            string ifFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "test11_3.if");
            // The same two lines under a .if extension resolve to CurveFileType.IF, so for this
            // content the extension decides the result.
            System.IO.File.WriteAllText(ifFile, "Region K1\nputamen 0.1\n");
            Assert.AreEqual(CurveFileType.IF, CurveFile.resolveFileFormat(ifFile));
        }

		/// <summary>
		/// A table without curve headers is written without them and read back as a plain
		/// DFTCurveFile.
		/// </summary>
		[Test]
        public void test11_4_DFT_file_without_headers()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "test11_4.dft");
            // Two MID frame times, 0.5 and 1.5, with no start or end times.
            FrameTimeCell[] times = new FrameTimeCell[2];
            for (int i = 0; i < times.Length; i++)
            {
                times[i] = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
                times[i].mid_time = i + 0.5;
            }
            TACTable t = new TACTable(times);
            // AddColumn with two doubles fills one column with one value per frame.
            t.AddColumn(4.5, 5.5);
            DFTCurveFile file = new DFTCurveFile();
            file.Curves = t;
            file.WriteFile(path);

            // Without curve headers the reader must return a plain DFTCurveFile rather than the
            // regional subclass, and the values and times must still equal the original.
            DFTCurveFile back = DFTCurveFile.ReadFile(path);
            Assert.IsFalse(back is DFTRegionalCurveFile);
            Assert.IsTrue(TACTable.Equals(t, back.Curves));
        }
    
    }

}
