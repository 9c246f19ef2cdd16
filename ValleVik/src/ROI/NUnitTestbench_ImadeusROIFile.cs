/*
 * NUnit tests for Imadeus ROI files. The first test reads a reference regional ROI file, writes
 * it, and reads the copy back. It then fills each VOI on a 128x128x1 grid and checks its mean on
 * one transaxial slice of an ECAT7 image against stored values. The second test round-trips a
 * complex ROI and prints per-frame means beside a DFT curve, without asserting them.
 */
using System;
using System.IO;
using NUnit.Framework;

using ValleVik;
using ValleVik.Image;
using ValleVik.Curve;
using ValleVik.ROI;

namespace ValleVik.ROI {
	[TestFixture]
	public class NUnitTestbench_ImadeusROIFile {
		private string Ppath = @"P:\Data\ROI\Imadeus\";
		private string Cpath = @"ROITest\Imadeus\";

		/// <summary>
		/// Expected means, one per VOI in file order; the zero entries also match a NaN result
		/// through CloseEnough.
		/// </summary>
		private double[] correctRegional_ImadeusMean = new double[] { 26.7487487162, 28.4998626402, 0, 33.6987517616, 48.2789696502, 48.8560572247, 41.7421546743, 0 };

		[Test]
		public void Test1_0_ReadWrite_File() {
			Directory.CreateDirectory(Cpath);
			Console.WriteLine("TESTING IMADEUS ROI FILE READING AND WRITING USING MEAN:");
			Ecat7File OriginalImage = new Ecat7File(Ppath + "image.v");
			OriginalImage.ReadFile();
			Image.Image img = OriginalImage.image;
			ROIFile imadeusROIFile_reference = ROIFile.CreateROIFileObject(Ppath + "roi_regional.roi");
			imadeusROIFile_reference.ReadFile(Ppath + "roi_regional.roi");
			imadeusROIFile_reference.WriteFile(Cpath + "Test1_0.roi");
			// Reading the written copy back into the same object means every assert below checks
			// what survived writing.
			imadeusROIFile_reference.ReadFile(Cpath + "Test1_0.roi");
			Assert.IsTrue(imadeusROIFile_reference.VOIs.Count == 8);
			for (int voi = 0; voi < imadeusROIFile_reference.VOIs.Count; voi++) {
				VOI v = imadeusROIFile_reference.VOIs[voi];
				// The fill size matches the 128x128 slice with one plane that the mean is
				// calculated over.
				v.Fill(new int[] { 128, 128, 1 });
				ROI_Matrix Matrix = v.GetMatrix().GetRoiMatrix(0);
				Console.WriteLine("ROI=" + v.Name);
				Console.WriteLine(Matrix.ToString());
				Slice slice = Slice.Create(Slice.Direction.Transaxial, 0, 128, 128, 1);
				double[] result = Matrix.Calculate(ref img, slice, ROICalculator.func.Mean);
				Console.WriteLine("Mean   =" + result[0]);
				Console.WriteLine("Correct=" + correctRegional_ImadeusMean[voi]);
				Assert.IsTrue(CloseEnough(result[0], correctRegional_ImadeusMean[voi]));
			}
		}

		/// <summary>
		/// NaN matches NaN or zero; otherwise the absolute difference must be below 1e-6, so
		/// 26.7487487 against 26.7487491 passes.
		/// </summary>
		bool CloseEnough(double first, double second) {
			if ((double.IsNaN(first) && (double.IsNaN(second) || (double)second == 0)) ||
				(double.IsNaN(second) && (double.IsNaN(first) || (double)first == 0))) return true;
			if (Math.Abs(first - second) < 0.000001) return true;
			return false;
		}

		[Test]
		public void Test2_2_Imadeus_ComplicatedROI() {
			ImadeusROIFile roi = new ImadeusROIFile();
			roi.ReadFile(Ppath + "TestiPotilas.roi");
			roi.WriteFile(Cpath + "Test2_2.roi");
			DFTCurveFile curveFile = DFTCurveFile.ReadFile(Ppath + "TestiPotilas.dft");
			TAC Ciwb = (TAC)curveFile.Curves.GetColumn(0);
			Analyze75File dy = new Analyze75File(Ppath + "testipotilasdy1");
			dy.ReadFile();
			DynamicImage dyImg = new DynamicImage(dy.image);
			double[] result = roi.VOIs[0].Calculate(ref dy.image, ROICalculator.func.Mean);
			// Results are only printed, and result must hold at least one value per frame of the
			// dynamic image.
			for (int frame = 0; frame < dyImg.frames; frame++) {
				Console.WriteLine("ROI=" + roi.VOIs[0].Name);
				Console.WriteLine("Calculated=" + result[frame]);
				Console.WriteLine("From DFT  =" + Ciwb[frame].Value + "\r\n");
			}
		}
	}
}
