/*
 * NUnit fixture that checks the TACTable family: finding extremes and NaN counts, frame-time
 * comparison, cell comparison, cloning and equality, and index and null-argument guards. Some
 * tests build a table in memory with TestHelpers.generateTimes and a fill helper. Others read a
 * DFT file through DFTCurveFile or DFTRegionalCurveFile, change the Curves table, write the result
 * and pass only when TestHelpers.getStdOut returns 0 for the written file and a reference file.
 * Failure checks catch the thrown exception and look for "Index out of bounds" or "null" in its
 * text, so they depend on the exact wording that TACTable puts in its messages.
 */
using System;
using System.IO;
using NUnit.Framework;

namespace ValleVik.Curve {
  /// <summary>
  /// Testbench for testing TACTables, morfological functions.
  /// </summary>
  [TestFixture]
  public class NUnitTestbench_TACTable {

    /// <summary>
    /// Writes a known maximum and minimum into an otherwise filled table, then checks that getMax,
    /// GetMin and GetMinMax all report them.
    /// </summary>
    [Test]
    public void test6_1_and_6_2_find_MaxMin_value() {
      Console.WriteLine("TEST CASE 6.1: Finding the maximum value from TACTable.");
      FrameTimeCell[] times = TestHelpers.generateTimes();
      TACTable table = new TACTable(times);
      TestHelpers.fillNumbers(table);

      // The table indexer takes the column first and the row second, so this puts 1001 in column
      // 2, row 2.
      TableCell tableCell = new TableCell(1001);
      table[2, 2] = tableCell;
      tableCell = new TableCell(1);
      // The last cell of the table is the bottom-right corner, at columns - 1 and rows - 1;
      // indexing with columns or rows itself is out of range (see test10_1).
      table[table.columns - 1, table.rows - 1] = tableCell;
      Console.WriteLine(table.ToString());
      // The asserts only hold if fillNumbers leaves every other cell strictly between 1 and 1001,
      // so that the two planted values are the unique extremes.
      Assert.IsTrue(table.getMax() == 1001);
      Assert.IsTrue(table.GetMin() == 1);
      // GetMinMax returns a two-element array with the minimum at index 0 and the maximum at index
      // 1, as the asserts below expect.
      double[] minmax = table.GetMinMax();
      Console.WriteLine("min=" + minmax[0]);
      Console.WriteLine("max=" + minmax[1]);

      Assert.IsTrue(minmax[0] == 1);
      Assert.IsTrue(minmax[1] == 1001);
    }

    /// <summary>
    /// Counts NaN entries after a fill (0), after two data cells are set to NaN (2), and after one
    /// time value and one more data cell are set to NaN (4).
    /// </summary>
    [Test]
    public void test6_3_findNumberOf_NaNs() {

      FrameTimeCell[] times = TestHelpers.generateTimes();
      TACTable table = new TACTable(times);
      TestHelpers.fillNumbers(table);

      // Test for No NAs
      Assert.IsTrue(table.getNrOfNA() == 0);
      // Progress message for the zero-NaN case; the matching messages below mark the two- and
      // four-NaN cases.
      Console.WriteLine("Nollalla onnistui");

      // Lets add couple of NaNs
      table[5, 0].Value = Double.NaN;
      // Column 5, row 0 and column 1, row 2 are distinct cells, so the count rises by exactly 2.
      table[1, 2].Value = Double.NaN;
      Assert.IsTrue(table.getNrOfNA() == 2);
      Console.WriteLine("Kahdella onnistui");

      // And addd two NaNs in the time cell.
      FrameTimeCell timeCell = table.GetTimeCell(2);
      // The edited time cell is written back with SetTimeCell, so the test does not depend on
      // whether GetTimeCell hands out a copy or the stored object.
      timeCell.end_time = Double.NaN;
      table.SetTimeCell(2, timeCell);
      // Row 2 now has a NaN end time and a NaN in column 0, giving 2 + 2 = 4; the expected total
      // shows getNrOfNA counts NaN frame times as well as NaN data cells.
      table[0, 2].Value = Double.NaN;

      Assert.IsTrue(table.getNrOfNA() == 4);
      Console.WriteLine("neljällä onnistui");
    }

    /// <summary>
    /// Disabled and empty; NUnit reports it as ignored with the given reason.
    /// </summary>
    [Test]
    [Ignore("Currently disabled")]
    public void test_replace_NAs() {
    }
    
    /// <summary>
    /// Checks that AddRowAt rejects a null frame time on a RegionalTACTable.
    /// </summary>
    [Test]
    public void test7_1_TimeFrame_zero() {
      FrameTimeCell[] times = TestHelpers.generateTimes();
      RegionalTACTable table = new RegionalTACTable(times);
      TestHelpers.fillstaticNumbers(table);
      // Passes only through the early return: a TPCTACTableException whose message contains
      // "null". Any other exception type escapes the catch and fails the test, and a different
      // message falls through to Assert.Fail.
      try {
        // The data array is sized to table.columns, so a null frame time is the only thing wrong
        // with the arguments.
        table.AddRowAt(2, null, new TableCell[table.columns]);
      } catch(TPCTACTableException e) { 
        if ( e.Message.Contains("null") ) {
          return;
        }
      }
      // Reached when AddRowAt throws nothing or throws without "null" in its message.
      Assert.Fail();

    }


    /// <summary>
    /// Disabled. It reads a DFT file whose frames overlap, keeps a copy of the input, removes the
    /// overlap with DelFrameOverlap and compares the written result with the copy through the
    /// external tools.
    /// </summary>
    [Test]
    [Ignore("Currently disabled")]
    public void test7_2_delete_frame_overlap () {
      Console.WriteLine("TEST CASE 7.2: DELETING FRAME TIME OVERLAP.");
      FrameTimeCell[] times = TestHelpers.generateTimes();
      RegionalTACTable table = new RegionalTACTable(times);
      TestHelpers.fillNumbers(table);
      // A START_END time of 1 to 1.6 is placed in row 2 of the in-memory table before the file is
      // read.
      FrameTimeCell newTime = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
      newTime.start_time = 1;
      newTime.end_time = 1.6;
      table.SetTimeCell(2, newTime);

      // The file object is given the prepared table as its Curves before ReadFile is called.
      DFTRegionalCurveFile file = new DFTRegionalCurveFile();
      file.Curves = table;
      file.ReadFile("tactable\\test7_2_overlapping.dft");
      // The input is copied with overwrite set to true, so a copy left by an earlier run does not
      // make File.Copy throw.
      File.Copy("tactable\\test7_2_overlapping.dft", "tactable\\test7_2_original.dft", true);
      // DelFrameOverlap works on the table the file object holds, so the following WriteFile saves
      // the modified frames.
      file.Curves.DelFrameOverlap();
      file.WriteFile("tactable\\test7_2.dft");
      // The output of the tool run on the untouched copy is only printed; the assertion on the
      // next line uses the written file.
      Console.WriteLine(TestHelpers.getStdOut(@"P:\bin\windows\dftrmovl.exe", "tactable\\test7_2_original.dft"));
      // Passes only when getStdOut returns 0 for the written file compared with the copy of the
      // original input.
      Assert.IsTrue(TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe", "tactable\\test7_2.dft tactable\\test7_2_original.dft") == 0);
      Console.WriteLine(table.ToString());
    }

    /// <summary>
    /// Disabled. It compares the frame times that CalcFrameTimes computes with those an external
    /// tool writes for the same input file.
    /// </summary>
    [Test]
    [Ignore("Currently disabled")]
    public void test7_3_calculate_frame_times() {
      Console.WriteLine("TEST CASE 7.3: CALCULATING FRAME TIME LENGTHS:");
      Console.WriteLine("Start/End value:");
      string filepath = @"P:\data\dft\Imadeus.dft";
      DFTRegionalCurveFile file = new DFTRegionalCurveFile();
      file.ReadFile(filepath);

      // CalcFrameTimes returns a new TACTable, which is compared below with the tool's output.
      TACTable frames = file.Curves.CalcFrameTimes();
      File.Delete(@"tactable\test7_3_framefile.dft");
      // The target file is deleted first so that an old result cannot be read if the tool writes
      // nothing.
      TestHelpers.getStdOut(@"P:\\bin\\windows\\dftframe.exe", filepath + @" tactable\test7_3_framefile.dft");
      DFTCurveFile framesfile = new DFTCurveFile();
      // The time type is set to START before reading, so the file's time column is read as start
      // times.
      framesfile.Curves.timetype = FrameTimeCell.FrameTimetype.START;
      framesfile.ReadFile(@"tactable\test7_3_framefile.dft");
      // Both the frame times and the activities of the tool's output are multiplied by 60 before
      // the comparison with the library result.
      framesfile.Curves.MultiplyFrames(60);
      framesfile.Curves.MultiplyActivities(60);
      Console.WriteLine("Originally converted:\n" + framesfile.Curves.ToString());
      Console.WriteLine("Library converted:\n" + frames.ToString());

      // TACTable.Equals compares the two tables; the test passes only if every part it checks
      // matches.
      Assert.IsTrue(TACTable.Equals(framesfile.Curves, frames));
    }

    /// <summary>
    /// Reads a file whose frames are out of order, sorts the rows by frame and compares the written
    /// result with a correctly ordered reference file.
    /// </summary>
    [Test]
    public void test6_7_Sort_table_by_frames() {
      string filepath = @"P:\data\dft\tactable\test6_7_wrongorder.dft";
      DFTRegionalCurveFile file = new DFTRegionalCurveFile();
      file.ReadFile(filepath);
     
      // SortRows is called with false; the expected output is the reference file, which fixes the
      // order this argument must give.
      file.Curves.SortRows(false);
      file.WriteFile("tactable\\test6_7.dft");
      // Passes only when getStdOut returns 0 for the sorted output and the reference file.
      Assert.IsTrue(TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe", "tactable\\test6_7.dft " + 
        @"P:\data\dft\tactable\test6_7_original.dft") == 0);
    }

    /// <summary>
    /// Replaces the frame time of row 1 in a file read from disk and checks the written file
    /// against a prepared reference.
    /// </summary>
    [Test]
    public void test7_4_Change_frame_times() {
      string filepath = @"P:\data\dft\tactable\test7_4_original.dft";
      DFTRegionalCurveFile file = new DFTRegionalCurveFile();
      file.ReadFile(filepath);
      // A START_END cell with start 1 and end 1.5; the reference file must contain exactly these
      // values for row 1.
      FrameTimeCell frameTime = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
      frameTime.start_time = 1;
      frameTime.end_time = 1.5;
      // SetTimeCell replaces the row's time cell through the table that the file object holds, so
      // WriteFile below saves the change.
      file.Curves.SetTimeCell(1, frameTime);
      file.WriteFile("tactable\\test7_4.dft");
      // Passes only when getStdOut returns 0 for the written file and the reference file.
      Assert.IsTrue(TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe",
        "tactable\\test7_4.dft " + @"P:\data\dft\tactable\test7_4_correct.dft") == 0);

    }

    /// <summary>
    /// Multiplies every frame time by 2 and compares the written file with a reference; for
    /// example, a frame starting at 1.5 should appear as 3.
    /// </summary>
    [Test]
    public void test8_1_Multiply_frames() {
      DFTCurveFile file = new DFTCurveFile();
      file.ReadFile(@"P:\data\dft\tactable\test8_1_original.dft");
      // Only the time values are scaled by MultiplyFrames; test8_2 covers the data values.
      file.Curves.MultiplyFrames(2);
      file.WriteFile(@"tactable\test8_1.dft");
      // Passes only when getStdOut returns 0 for the output and the expected file.
      Assert.IsTrue(TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe", "tactable\\test8_1.dft " +
        @"P:\data\dft\tactable\test8_1_right.dft") == 0);
    }

    /// <summary>
    /// Multiplies every activity value by 2 and compares the written file with a reference; a cell
    /// holding 4 should become 8.
    /// </summary>
    [Test]
    public void test8_2_Multiply_activities() {
      DFTCurveFile file = new DFTCurveFile();
      file.ReadFile(@"P:\data\dft\tactable\test8_2_original.dft");
      // MultiplyActivities scales the data cells and is the counterpart of MultiplyFrames in
      // test8_1.
      file.Curves.MultiplyActivities(2);
      file.WriteFile(@"tactable\test8_2.dft");
      // Passes only when getStdOut returns 0 for the output and the expected file.
      Assert.IsTrue(TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe", "tactable\\test8_2.dft " +
        @"P:\data\dft\tactable\test8_2_right.dft") == 0);

    }

    /// <summary>
    /// Joins two tables read from two files with Catenate and compares the combined table, written
    /// through the same file object, with a reference file.
    /// </summary>
    [Test]
    public void test9_1_Table_Catenation() {
      DFTCurveFile file = new DFTCurveFile();
      file.ReadFile(@"P:\data\dft\tactable\test9_1_original1.dft");
      // The first table is taken from Curves before the second ReadFile call, which uses the same
      // file object.
      TACTable table1 = file.Curves;
      file.ReadFile(@"P:\data\dft\tactable\test9_1_original2.dft");
      // table2 is whatever Curves holds after the second read.
      TACTable table2 = file.Curves;
      // Catenate changes table1 in place with table2's contents; no return value is used.
      table1.Catenate(table2);
      file.Curves = table1;
      file.WriteFile(@"tactable\test9_1.dft");
      // Passes only when getStdOut returns 0 for the joined output and the reference file.
      Assert.IsTrue(TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe",
        "tactable\\test9_1.dft " + @"P:\data\dft\tactable\test9_1_right.dft") == 0);
    }

    /// <summary>
    /// Clones a table read as a regional file and writes the clone through a plain DFTCurveFile,
    /// expecting the output to match the source file.
    /// </summary>
    [Test]
    public void test9_2_Table_Clone() {
      Console.WriteLine("Clone tests:");
      DFTRegionalCurveFile file = new DFTRegionalCurveFile();
      file.ReadFile(@"p:\data\dft\test3.dft");
      TACTable table1 = file.Curves;
      // Clone produces the second table; writing it and matching the result against the source
      // shows that the clone carries all the data the file needs.
      TACTable table2 = table1.Clone();
      DFTCurveFile new_file = new DFTCurveFile();
      new_file.Curves = table2;
      // The clone is saved through a DFTCurveFile even though the source was read as
      // DFTRegionalCurveFile, so the match also checks that the plain writer keeps the content.
      new_file.WriteFile("tactable\\test9_2.dft");
      Assert.IsTrue(
      TestHelpers.getStdOut(@"P:\\bin\\windows\\dftmatch.exe", "tactable\\test9_2.dft p:\\data\\dft\\test3.dft") == 0);
      Console.WriteLine("Equals tests:");
    }

    /// <summary>
    /// Checks that TACTable.Equals sees a clone as equal and notices a change to one cell or to the
    /// unit.
    /// </summary>
    [Test]
    public void test9_3_Table_Equals() {
      Console.WriteLine("Equals tests:");
      DFTRegionalCurveFile file = new DFTRegionalCurveFile();
      file.ReadFile(@"p:\data\dft\test3.dft");
      TACTable table1 = file.Curves;
      TACTable table2 = table1.Clone();

      // A fresh clone must compare equal to its source.
      Assert.IsTrue(TACTable.Equals(table1, table2));
      
      // The TableCell copy constructor saves the original value of cell [0,0] so it can be
      // restored after the change below.
      TableCell orig = new TableCell(table1[0,0]);
      table1[0,0] = new TableCell(0);
      // One changed cell (set to 0) must make the tables unequal; this assumes the original [0,0]
      // was not already 0.
      Assert.IsFalse(TACTable.Equals(table1, table2));

      // Resetting the value again for comparison
      table1[0, 0] = orig;
      // After the saved cell is put back the tables must be equal again, which shows the previous
      // difference came only from that cell.
      Assert.IsTrue(TACTable.Equals(table1, table2));
      // Changing only the unit must also break equality, so Equals compares units as well as
      // values.
      table1.unit = Data_unit.NCI_per_ML;
      Assert.IsFalse(TACTable.Equals(table1, table2));
    }

    /// <summary>
    /// Checks every comparison operator of FrameTimeCell for each time type, using cells 1 and 3
    /// and a duplicate of 1, with an extra tie-break case for START_END.
    /// </summary>
    [Test]
    public void test9_5_FrameTimeCell_Comparison() {
      // Start time tests
      FrameTimeCell a = new FrameTimeCell(FrameTimeCell.FrameTimetype.START);
      // For the START type only start_time is set, and the ordering below must follow it: 1 < 3,
      // and 1 equals 1.
      a.start_time = 1;
      FrameTimeCell b = new FrameTimeCell(FrameTimeCell.FrameTimetype.START);
      b.start_time = 3;
      FrameTimeCell c = new FrameTimeCell(FrameTimeCell.FrameTimetype.START);
      c.start_time = 1;
      FrameTimeCell nul = null;
      Console.WriteLine("FrameTimeCell comparison START TIME:");
      Console.WriteLine("FrameTimeCell comparison against null");
      // Comparing against null must work without an exception, both for a null variable and for a
      // real cell.
      Assert.IsTrue(nul == null);
      Assert.IsFalse(a == null);
      Console.WriteLine("FrameTimeCell comparison: ==");
      Assert.IsTrue(a == c);
      Assert.IsFalse(a == b);
      Console.WriteLine("FrameTimeCell comparison: !=");
      Assert.IsFalse(a != c);
      Assert.IsTrue(a != b);
      Console.WriteLine("FrameTimeCell comparison: <");
      // Strict operators must be false for equal cells, while the inclusive ones (>=, <=) must be
      // true for them.
      Assert.IsFalse(a < c);
      Assert.IsTrue(a < b);
      Console.WriteLine("FrameTimeCell comparison: >");
      Assert.IsFalse(a > c);
      Assert.IsTrue(b > a);
      Console.WriteLine("FrameTimeCell comparison: >=");
      // a equals c and b is greater than a, so both >= checks hold while a >= b does not.
      Assert.IsTrue(a >= c);
      Assert.IsTrue(b >= a);
      Assert.IsFalse(a >= b);
      Console.WriteLine("FrameTimeCell comparison: <=");
      Assert.IsTrue(a <= c);
      Assert.IsFalse(b <= a);
      Assert.IsTrue(a <= b);
      
      // END TIME
      a = new FrameTimeCell(FrameTimeCell.FrameTimetype.END);
      // The same set of checks is repeated with END cells, where only end_time is set, so the
      // operators must compare end times for this type.
      a.end_time = 1;
      b = new FrameTimeCell(FrameTimeCell.FrameTimetype.END);
      b.end_time = 3;
      c = new FrameTimeCell(FrameTimeCell.FrameTimetype.END);
      c.end_time = 1;
      nul = null;
      Console.WriteLine("\nFrameTimeCell comparison END TIME:");
      Console.WriteLine("FrameTimeCell comparison against null");
      Assert.IsTrue(nul == null);
      Assert.IsFalse(a == null);
      Console.WriteLine("FrameTimeCell comparison: ==");
      Assert.IsTrue(a == c);
      Assert.IsFalse(a == b);
      Console.WriteLine("FrameTimeCell comparison: !=");
      Assert.IsFalse(a != c);
      Assert.IsTrue(a != b);
      Console.WriteLine("FrameTimeCell comparison: <");
      Assert.IsFalse(a < c);
      Assert.IsTrue(a < b);
      Console.WriteLine("FrameTimeCell comparison: >");
      Assert.IsFalse(a > c);
      Assert.IsTrue(b > a);
      Console.WriteLine("FrameTimeCell comparison: >=");
      Assert.IsTrue(a >= c);
      Assert.IsTrue(b >= a);
      Assert.IsFalse(a >= b);
      Console.WriteLine("FrameTimeCell comparison: <=");
      Assert.IsTrue(a <= c);
      Assert.IsFalse(b <= a);
      Assert.IsTrue(a <= b);

      // MID TIME
      a = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
      // For MID cells only mid_time is set; the expected results are the same as for the other
      // single-value types.
      a.mid_time = 1;
      b = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
      b.mid_time = 3;
      c = new FrameTimeCell(FrameTimeCell.FrameTimetype.MID);
      c.mid_time = 1;
      nul = null;
      Console.WriteLine("\nFrameTimeCell comparison MID TIME:");
      Console.WriteLine("FrameTimeCell comparison against null");
      Assert.IsTrue(nul == null);
      Assert.IsFalse(a == null);
      Console.WriteLine("FrameTimeCell comparison: ==");
      Assert.IsTrue(a == c);
      Assert.IsFalse(a == b);
      Console.WriteLine("FrameTimeCell comparison: !=");
      Assert.IsFalse(a != c);
      Assert.IsTrue(a != b);
      Console.WriteLine("FrameTimeCell comparison: <");
      Assert.IsFalse(a < c);
      Assert.IsTrue(a < b);
      Console.WriteLine("FrameTimeCell comparison: >");
      Assert.IsFalse(a > c);
      Assert.IsTrue(b > a);
      Console.WriteLine("FrameTimeCell comparison: >=");
      Assert.IsTrue(a >= c);
      Assert.IsTrue(b >= a);
      Assert.IsFalse(a >= b);
      Console.WriteLine("FrameTimeCell comparison: <=");
      Assert.IsTrue(a <= c);
      Assert.IsFalse(b <= a);
      Assert.IsTrue(a <= b);

      // START_END TIME
      a = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
      // START_END cells carry two times; a is 1–2, b is 3–4 and c duplicates a.
      a.start_time = 1;
      a.end_time = 2;
      b = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
      b.start_time = 3;
      b.end_time = 4;
      c = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
      c.start_time = 1;
      c.end_time = 2;
      nul = null;
      // ce has the same start as a but ends at 2.1, so it tests what the operators do when start
      // times are equal.
      FrameTimeCell ce = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
      ce.start_time = 1;
      ce.end_time = 2.1;

      Console.WriteLine("\nFrameTimeCell comparison START/END TIME:");
      Console.WriteLine("FrameTimeCell comparison against null");
      Assert.IsTrue(nul == null);
      Assert.IsFalse(a == null);
      Console.WriteLine("FrameTimeCell comparison: ==");
      Assert.IsTrue(a == c);
      Assert.IsFalse(a == b);
      // Equality must take the end time into account: a (1–2) and ce (1–2.1) differ only in end
      // time and are not equal.
      Assert.IsFalse(a == ce);
      Console.WriteLine("FrameTimeCell comparison: !=");
      Assert.IsFalse(a != c);
      Assert.IsTrue(a != b);
      Console.WriteLine("FrameTimeCell comparison: <");
      Assert.IsFalse(a < c);
      Assert.IsTrue(a < b);
      // With equal starts the end time decides the order: 2 < 2.1, so a < ce.
      Assert.IsTrue(a < ce);
      Console.WriteLine("FrameTimeCell comparison: >");
      Assert.IsFalse(a > c);
      Assert.IsTrue(b > a);
      // Consistent with a < ce, a > ce must be false.
      Assert.IsFalse(a > ce);
      Console.WriteLine("FrameTimeCell comparison: >=");
      Assert.IsTrue(a >= c);
      Assert.IsTrue(b >= a);
      Assert.IsFalse(a >= b);
      // a >= ce must be false, since a is strictly less than ce.
      Assert.IsFalse(a >= ce);
      Console.WriteLine("FrameTimeCell comparison: <=");
      Assert.IsTrue(a <= c);
      Assert.IsFalse(b <= a);
      Assert.IsTrue(a <= b);
      // a <= ce holds as the inclusive form of a < ce.
      Assert.IsTrue(a <= ce);
      
    }

    /// <summary>
    /// Checks TableCell comparison operators against another cell, against null and against a plain
    /// double.
    /// </summary>
    [Test]
    public void test9_4_TableCell_Comparison() {
      TableCell a = new TableCell(1);
      TableCell b = new TableCell(3);
      TableCell c = new TableCell(1);
      TableCell nul = null;
      Console.WriteLine("TableCell comparison against null");
      Assert.IsTrue(nul == null);
      Assert.IsFalse(a == null);
      Console.WriteLine("TableCell comparison: ==");
      Assert.IsTrue(a == c);
      Assert.IsFalse(a == b);
      // Comparing a cell with a double must compare its value: TableCell(1) == 1.0 holds.
      Assert.IsTrue(a == 1.0);
      Console.WriteLine("TableCell comparison: !=");
      Assert.IsFalse(a != c);
      Assert.IsTrue(a != b);
      Assert.IsTrue(a != 2.0);
      Console.WriteLine("TableCell comparison: <");
      Assert.IsFalse(a < c);
      Assert.IsTrue(a < b);
      // Mixed comparisons follow the numbers: 1 < 2.0 and 1 > 0.5.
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
      // 1 <= 0.5 must be false, the last mixed case.
      Assert.IsFalse(a <= 0.5);
    }

    /// <summary>
    /// Checks the index guards of the table accessors; for every method an index one below and one
    /// above the valid range must throw an exception whose text contains "Index out of bounds".
    /// </summary>
    [Test]
    public void test10_1_Index_out_of_Bounds() {
      Console.WriteLine("Testing Index out of bound exceptions...");
      FrameTimeCell[] times = TestHelpers.generateTimes();
      TACTable table = new TACTable(times);
      TestHelpers.fillstaticNumbers(table);
      // checking is reset to false before each case and set to true only inside a matching catch,
      // so a call that throws nothing leaves it false and fails the following assert.
      bool checking;

      #region GetRow(n)
      // Row indices run from 0 to rows - 1, so -1 and rows are the first invalid values on each
      // side.
      checking = false;
      Console.WriteLine("Testing getrow(-1)");
      try {
        table.GetRow(-1);
      }catch(Exception e) {
        // e.ToString() includes the exception's type, message and stack trace, so the phrase may
        // appear in any of them; the exception type itself is not checked.
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing getrow(rows)");
      try {
        // rows itself is one past the last valid row and must be rejected.
        table.GetRow(table.rows);
      }catch(Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      // Column access below uses the same rule with 0 to columns - 1.
      Assert.IsTrue(checking);
      #endregion
      #region getColumn(n)
      checking = false;
      Console.WriteLine("Testing getColumn(-1)");
      try {
        table.GetColumn(-1);
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing getColumn(columns)");
      try {
        table.GetColumn(table.columns);
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      #endregion
      #region getTimecell(n) & settimecell(n,value)
      checking = false;
      Console.WriteLine("Testing getTimecell(-1)");
      try {
        table.GetTimeCell(-1);
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing getTimecell(rows)");
      try {
        table.GetTimeCell(table.rows);
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing setTimecell(-1)");
      try {
        table.SetTimeCell(-1, new FrameTimeCell(FrameTimeCell.FrameTimetype.START));
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing setTimecell(rows)");
      try {
        table.SetTimeCell(table.rows, new FrameTimeCell(FrameTimeCell.FrameTimetype.START));
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      #endregion
      #region [,]
      checking = false;
      Console.WriteLine("Testing TACTable[-1, int]:");
      try {
        // The first indexer argument is the column, so -1 here is an invalid column with a valid
        // row 0.
        TableCell cell = table[-1, 0];
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing TACTable[columns, int]:");
      try {
        // columns is one past the last column; row 0 is valid, so only the column can cause the
        // exception.
        TableCell cell = table[table.columns,0];
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing TACTable[int, -1]:");
      try {
        TableCell cell = table[0, -1];
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing TACTable[int, rows]:");
      try {
        TableCell cell = table[0, table.rows];
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      #endregion
      #region AddRowAt
      checking = false;
      Console.WriteLine("Testing AddRowAt(-1):");
      try {
        // An insertion position of -1 must be rejected before the contents of the time cell or the
        // data array matter.
        table.AddRowAt(-1, new FrameTimeCell(FrameTimeCell.FrameTimetype.START), new TableCell[1]);
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing AddRowAt(rows+1):");
      try {
        // The invalid case tried is rows + 1; rows itself is the position just after the last row
        // and is not tested here.
        table.AddRowAt(table.rows+1, new FrameTimeCell(FrameTimeCell.FrameTimetype.START), new TableCell[1]);
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      #endregion
      #region DeleteColumn
      checking = false;
      Console.WriteLine("Testing DeleteColumn(-1):");
      try {
        // Deleting a column uses the same column range as GetColumn, so -1 and columns must both
        // fail.
        table.DeleteColumn(-1);
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing DeleteColumn(columns):");
      try {
        // The filled table is reused after the earlier cases, which assumes none of the failed
        // calls changed its size.
        table.DeleteColumn(table.columns);
      } catch (Exception e) {
        if (e.ToString().Contains("Index out of bounds")) {
          checking = true;
        }
      }
      Assert.IsTrue(checking);
      #endregion
    }

    /// <summary>
    /// Checks that table methods given null arguments throw a TPCTACTableException whose message
    /// contains "null"; other exception types leave checking false and fail the test.
    /// </summary>
    [Test]
    public void test10_2_null_tests() {
      Console.WriteLine("TESTING NULL EXCEPTIONS...\n");
      FrameTimeCell[] times = TestHelpers.generateTimes();
      TACTable table = new TACTable(times);
      TestHelpers.fillstaticNumbers(table);
      bool checking;
      #region AddColumn tests
      // Each case follows the same pattern as test10_1 but also checks the exception type and
      // prints the message when it matches.
      checking = false;
      Console.WriteLine("Testing AddColumn(null)");
      try {
        table.AddColumn(null);
      } catch (Exception e) {
        // Both conditions must hold: the exception must be a TPCTACTableException and its message
        // must mention null.
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing AddColumn(time,null)");
      try {
        // A one-element time array with a null data array checks the data argument of the
        // two-argument AddColumn overload.
        table.AddColumn(new FrameTimeCell[1],null);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing AddColumn(null,data)");
      try {
        // A null time array with a non-null data array checks the time argument separately.
        table.AddColumn(null,new TableCell[1]);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      #endregion
      #region AddRow tests
      checking = false;
      Console.WriteLine("Testing AddRow(null) - float ");
      try {
        // The cast picks the float[] overload of AddRow; a plain null would be ambiguous between
        // the array overloads.
        table.AddRow((float[])null);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing AddRow(null) - double");
      try {
        // The double[] cast selects the other numeric overload so each overload's null check is
        // tested.
        table.AddRow((double[])null);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing AddRow(time, null) - TableCell");
      try {
        // A valid START frame time with null data checks the data argument of the TableCell
        // overload.
        table.AddRow(new FrameTimeCell(FrameTimeCell.FrameTimetype.START),null);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing AddRow(null, data) - TableCell");
      try {
        // A null frame time with a one-element data array checks the time argument.
        table.AddRow(null,new TableCell[1]);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      #endregion
      #region AddRowAt tests
      checking = false;
      Console.WriteLine("Testing AddRowAt(1, null, data) - TableCell");
      try {
        // Position 1 is valid in the filled table, so the only problem is the null frame time.
        table.AddRowAt(1, null, new TableCell[1]);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing AddRowAt(1, time, null) - TableCell");
      try {
        table.AddRowAt(1,new FrameTimeCell(FrameTimeCell.FrameTimetype.START) , null);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      #endregion
      // Assert for the AddRowAt case with a null data array; the region marker above does not
      // change which case it checks.
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("Testing Catenate( null ).");
      try {
        table.Catenate(null);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("ReplaceColumn(1,null).");
      try {
        // Column 1 is a valid index, so only the null replacement data can cause the exception.
        table.ReplaceColumn(1,null);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
      checking = false;
      Console.WriteLine("UnitConversion(null).");
      try {
        // This case passes a real unit, BQ_per_ML, and still expects a TPCTACTableException
        // mentioning null.
        table.UnitConversion(Data_unit.BQ_per_ML);
      } catch (Exception e) {
        if (e is TPCTACTableException) {
          if (e.Message.ToString().Contains("null")) {
            checking = true;
            Console.WriteLine(e.Message);
          }
        }
      }
      Assert.IsTrue(checking);
    }
  }
}
