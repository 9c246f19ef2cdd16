/*
 * Reads an Imadeus ROI text written to the temporary folder and checks the VOI, combination,
 * creator and header fields it yields. It then writes the file and reads it back to check that the
 * text and the header survive, flips included. Further tests turn a VOI into a pixel mask, take
 * the mean of an image over it, and check the union, equality and text form of ROI_Matrix and the
 * fill of RectangleROI.
 */
using System;
using System.IO;
using NUnit.Framework;

namespace ValleVik.ROI
{
	/// <summary>
	/// Tests of the Imadeus ROI file, the ROI masks and the ROI statistics.
	/// </summary>
	[TestFixture]
	public class NUnitTestbench_ROI : NUnitTestbench
	{
		/// <summary>
		/// An Imadeus ROI file of one VOI: a square with corners (10,10) and (20,20) on plane 0.
		/// </summary>
		private const string imadeusText =
			"[Definition]\r\nRegions=1\r\nImage=test.v\r\nRawImage=test.v\r\nName=Patient\r\n" +
			"Orientation=Transaxial\r\nOrient=0\r\nXResolution=128\r\nYResolution=128\r\nZResolution=1\r\n" +
			"XVoxelDim=2.0\r\nYVoxelDim=2.0\r\nZVoxelDim=3.0\r\nXFlip=0\r\nYFlip=0\r\nZFlip=0\r\n" +
			"XOri=0\r\nYOri=0\r\nZOri=0\r\nComment=\r\n\r\n" +
			"[ROI1]\r\nName=square\r\nnRegion=1\r\nColor=255\r\ncol=0\r\n\r\n" +
			"Region1=0,2,4, 117.00, 118.00, 107.00, 118.00, 107.00, 108.00, 117.00, 108.00\r\n\r\n" +
			"[Combinations]\r\nComb0=both 0 1 square\r\n\r\n" +
			"[Creator]\r\nProductName=Imadeus\r\nVersion=1.0\r\nProductName=Imadeus\r\nCopyright=none\r\n";

		/// <summary>
		/// Each test passes its own file name, so tests do not overwrite each other's files; an
		/// existing file of that name is replaced.
		/// </summary>
		private string WriteText(string name, string text)
		{
			string path = Path.Combine(Path.GetTempPath(), name);
			File.WriteAllText(path, text);
			return path;
		}

		private ImadeusROIFile ReadText(string name, string text)
		{
			ImadeusROIFile file = new ImadeusROIFile();
			file.ReadFile(WriteText(name, text));
			return file;
		}

		/// <summary>
		/// Adds the cell values, which counts the set pixels as long as cells hold only 0 or 1.
		/// </summary>
		private int Count(ROI_Matrix matrix)
		{
			int count = 0;
			foreach (byte cell in matrix)
				count += cell;
			return count;
		}

		[Test]
		public void Test1_0_ReadImadeus()
		{
			ImadeusROIFile file = ReadText("roitest1_0.roi", imadeusText);
			Assert.AreEqual(1, file.VOIs.Count);
			VOI voi = file.VOIs[0];
			Assert.AreEqual("square", voi.Name);
			Assert.AreEqual(255, voi.Color);
			Assert.AreEqual(1, voi.Count);
			Assert.IsTrue(voi[0] is TraceROI);
			Assert.AreEqual(0, voi[0].Z);
			Assert.AreEqual(4, voi[0].Points.Count);
			// x' = 128 - x - 1 and y' = 128 - y without flips
			Assert.AreEqual(10.0, voi[0].Points[0].x);
			// The file's first point (117, 118) becomes 128 - 117 - 1 = 10 and 128 - 118 = 10; the
			// third, (107, 108), becomes 20 and 20.
			Assert.AreEqual(10.0, voi[0].Points[0].y);
			Assert.AreEqual(20.0, voi[0].Points[2].x);
			Assert.AreEqual(20.0, voi[0].Points[2].y);
			Assert.AreEqual(1, file.Combinations.Count);
			Assert.AreEqual("both", file.Combinations[0].Name);
			Assert.AreEqual(new string[] { "square" }, file.Combinations[0].ROIs.ToArray());
			Assert.AreEqual("Imadeus", file.CreatorField.ProductName);
			Assert.AreEqual("1.0", file.CreatorField.Version);
			Assert.AreEqual("none", file.CreatorField.Copyright);
			Assert.AreEqual("Transaxial", file.Header.Orientation);
			Assert.AreEqual(3.0, file.Header.VoxelDimension_Z);
		}

		[Test]
		public void Test1_1_WriteReadBack()
		{
			ImadeusROIFile file = ReadText("roitest1_1.roi", imadeusText);
			string path = Path.Combine(Path.GetTempPath(), "roitest1_1_out.roi");
			file.WriteFile(path);
			// The written file is read through the path given to the constructor and ReadFile
			// without arguments, the other way of reading besides the one in ReadText.
			ImadeusROIFile back = new ImadeusROIFile(path);
			back.ReadFile();
			Assert.AreEqual(file.Header, back.Header);
			Assert.AreEqual(file.ToString(), back.ToString());
		}

		[Test]
		public void Test1_2_FlipsRoundTrip()
		{
			ImadeusROIFile file = ReadText("roitest1_2.roi", imadeusText);
			// With Y and Z flipped, writing must mirror the coordinates and reading must mirror
			// them back, so plane 0 and y = 10 return unchanged.
			file.Header.Flip_Y = true;
			file.Header.Flip_Z = true;
			string path = Path.Combine(Path.GetTempPath(), "roitest1_2_out.roi");
			file.WriteFile(path);
			ImadeusROIFile back = new ImadeusROIFile();
			back.ReadFile(path);
			Assert.AreEqual(file.Header, back.Header);
			Assert.AreEqual(0, back.VOIs[0][0].Z);
			Assert.AreEqual(10.0, back.VOIs[0][0].Points[0].y);
			Assert.AreEqual(file.ToString(), back.ToString());
		}

		[Test]
		public void Test1_3_CheckFormatRefusesOtherFile()
		{
			ImadeusROIFile file = new ImadeusROIFile(WriteText("roitest1_3.txt", "time\tactivity\r\n0\t1\r\n"));
			// A tab separated table of time and activity is not taken for an Imadeus file.
			Assert.IsFalse(file.CheckFormat());
		}

		[Test]
		public void Test1_4_CombinationWithoutROIs()
		{
			// The combination of no ROIs is dropped, and the one named both is the only one left.
			string text = imadeusText.Replace("Comb0=both 0 1 square", "Comb0=none 0 0\r\nComb1=both 0 1 square");
			ImadeusROIFile file = ReadText("roitest1_4.roi", text);
			Assert.AreEqual(1, file.Combinations.Count);
			Assert.AreEqual("both", file.Combinations[0].Name);
		}

		[Test]
		public void Test1_5_SeparatorLineOfSpaces()
		{
			ImadeusROIFile file = ReadText("roitest1_5.roi", imadeusText);
			VOI other = new VOI();
			other.Name = "other";
			other.Add(file.VOIs[0][0].Clone());
			file.VOIs.Add(other);
			// A line of four spaces before the second section must work as a separator, as blank
			// lines do.
			string text = file.ToString().Replace("[ROI2]", "    \r\n[ROI2]");
			ImadeusROIFile back = ReadText("roitest1_5_spaces.roi", text);
			Assert.AreEqual(2, back.VOIs.Count);
			Assert.AreEqual("other", back.VOIs[1].Name);
		}

		[Test]
		public void Test1_6_RectangleWrittenAsPoints()
		{
			ImadeusROIFile file = ReadText("roitest1_6.roi", imadeusText);
			VOI voi = new VOI();
			voi.Name = "rectangle";
			voi.Add(new RectangleROI(20, 15, 10, 6));
			file.VOIs.Add(voi);
			ImadeusROIFile back = ReadText("roitest1_6_out.roi", file.ToString());
			ROI roi = back.VOIs[1][0];
			Assert.AreEqual(4, roi.Points.Count);
			// The corners (15, 12) and (25, 18) are 20 ∓ 5 and 15 ∓ 3, the centre (20, 15) plus or
			// minus half of the width 10 and of the height 6.
			Assert.AreEqual(new double[] { 15, 12, 25, 18 }, new double[] { roi.Points[0].x, roi.Points[0].y, roi.Points[2].x, roi.Points[2].y });
		}

		[Test]
		public void Test2_0_MeanOfVOI()
		{
			// Each pixel holds x + 10·y, so a mean over a mask shows where the mask lies.
			ValleVik.Image.Image img = new ValleVik.Image.Image(128, 128, 1);
			for (int y = 0; y < 128; y++)
				for (int x = 0; x < 128; x++)
					img.SetValue(x + 10 * y, new int[] { x, y, 0 });
			VOI voi = ReadText("roitest2_0.roi", imadeusText).VOIs[0];
			// Fill with the image size 128 × 128 × 1 turns the traced VOI into the mask taken from
			// plane 0.
			voi.Fill(new int[] { 128, 128, 1 });
			ROI_Matrix matrix = voi.GetMatrix().GetRoiMatrix(0);
			// The pixels x = 10..19, y = 10..19 have their centres inside the square.
			Assert.AreEqual(100, Count(matrix));
			Assert.AreEqual(1, matrix[10, 10]);
			Assert.AreEqual(1, matrix[19, 19]);
			// The far corner (20, 20) of the square is outside, so each side covers 10 pixels, not
			// 11.
			Assert.AreEqual(0, matrix[20, 20]);
			Slice slice = Slice.Create(Slice.Direction.Transaxial, 0, 128, 128, 1);
			double[] result = matrix.Calculate(ref img, slice, ROICalculator.func.Mean);
			// mean of x is 14.5, mean of y is 14.5: 14.5 + 10 * 14.5
			Assert.AreEqual(1, result.Length);
			Assert.AreEqual(159.5, result[0], 1e-9);
		}

		[Test]
		public void Test2_1_MeanOfEmptyMaskIsNaN()
		{
			ValleVik.Image.Image img = new ValleVik.Image.Image(128, 128, 1);
			Slice slice = Slice.Create(Slice.Direction.Transaxial, 0, 128, 128, 1);
			// A new matrix has no pixel set; the mean over no pixels is expected to be NaN, not
			// zero and not an exception.
			double[] result = new ROI_Matrix(128, 128).Calculate(ref img, slice, ROICalculator.func.Mean);
			Assert.IsTrue(double.IsNaN(result[0]));
		}

		[Test]
		public void Test3_0_MatrixSetUnionEqualsToString()
		{
			ROI_Matrix a = new ROI_Matrix(3, 2);
			ROI_Matrix b = new ROI_Matrix(3, 2);
			a[0, 0] = 1;
			b[2, 1] = 1;
			a.Union(b);
			// The arrays are indexed [x][y]: after the union a holds (0, 0) from itself and (2, 1)
			// from b, while b stays unchanged.
			Assert.IsTrue(a.Equals(new byte[][] { new byte[] { 1, 0 }, new byte[] { 0, 0 }, new byte[] { 0, 1 } }));
			Assert.IsFalse(a.Equals(b));
			// Each text row is one y and each character one x: row 0 reads 100 and row 1 reads
			// 001.
			Assert.AreEqual("Matrix:\r\n100\r\n001\r\n", a.ToString());
		}

		[Test]
		public void Test3_1_ToStringPrintsEveryCell()
		{
			ROI_Matrix matrix = new ROI_Matrix(46, 82);
			matrix[45, 80] = 1;
			string[] lines = matrix.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None);
			// lines[0] is the heading, so lines[81] is row 80 ending in the cell x = 45, and
			// lines[82] is the last row 81, which checks that the final row and column are
			// printed.
			Assert.AreEqual(new string('0', 45) + "1", lines[81]);
			Assert.AreEqual(new string('0', 46), lines[82]);
		}

		[Test]
		public void Test3_2_RectangleROIFill()
		{
			RectangleROI rectangle = new RectangleROI(15, 15, 10, 10);
			VOI voi = new VOI();
			voi.Add(rectangle);
			voi.Fill(new int[] { 32, 32, 1 });
			ROI_Matrix matrix = voi.GetMatrix().GetRoiMatrix(0);
			Assert.AreEqual(100, Count(matrix));
			// The rectangle of centre (15, 15) and size 10 covers x and y from 10 to 19; (20, 19)
			// and (9, 10) check the edges just past it.
			Assert.AreEqual(1, matrix[10, 10]);
			Assert.AreEqual(1, matrix[19, 19]);
			Assert.AreEqual(0, matrix[20, 19]);
			Assert.AreEqual(0, matrix[9, 10]);
			// The clone keeps the size, and the solid fill covers the same pixels.
			VOI clone = new VOI();
			clone.Add(rectangle.Clone());
			clone[0].FillMethod = RectangleFillMode.Solid;
			clone.Fill(new int[] { 32, 32, 1 });
			Assert.IsTrue(matrix.Equals(clone.GetMatrix().GetRoiMatrix(0)));
		}
	}
}
