/*
 * Tests microPET image files by writing small images to fixed names in the temp directory and
 * reading them back through new MicroPETFile instances. The static test covers float values,
 * format detection and the subheader count of a gated file. The dynamic test covers frame times,
 * the dose start time and 16-bit scaling, including a rewrite after the values change. The last
 * test covers dose unit conversion and an Analyze description written over a longer one.
 */
using System;
using System.IO;
using NUnit.Framework;

namespace ValleVik.Image
{
	[TestFixture]
	public class NUnitTestbench_MicroPETFile : NUnitTestbench
	{
		private static string TempName(string name)
		{
			return Path.Combine(Path.GetTempPath(), name);
		}

		[Test]
		public void WriteAndReadStatic()
		{
			MicroPETFile file = new MicroPETFile(TempName("vallevik_static"), 2, 2, 2);
			for (int i = 0; i < 8; i++) file.image[i] = i + 0.5f;
			file.WriteFile();
			// WriteFile adds the .img suffix, and the header is written beside the image as
			// .img.hdr.
			Assert.IsTrue(MicroPETFile.CheckFormat(TempName("vallevik_static.img")));

			MicroPETFile read = new MicroPETFile(TempName("vallevik_static.img"));
			// a header that can only be read, here because it is open for reading elsewhere
			using (new FileStream(TempName("vallevik_static.img.hdr"), FileMode.Open, FileAccess.Read, FileShare.Read))
				read.ReadFile();
			Assert.IsFalse(read.image is DynamicImage);
			Assert.AreEqual(1f, read.microPETHeader.calibration_factor);
			Assert.AreEqual(file.image, read.image);

			string text = TempName("vallevik_text.txt");
			File.WriteAllText(text, "not a microPET file");
			Assert.IsFalse(MicroPETFile.CheckFormat(text));

			// two frames of two gates: one subheader for each of the four
			MicroPETFile gated = new MicroPETFile(TempName("vallevik_gated"), 2, 2, 1, 2, 2);
			gated.WriteFile();
			// There is one subheader per frame and gate, so 2 frames times 2 gates gives 4.
			Assert.AreEqual(4, gated.microPETSubheaders.Length);
		}

		[Test]
		public void WriteAndReadDynamic()
		{
			DynamicImage image = new DynamicImage(2, 2, 1, 3);
			for (int i = 0; i < image.dataLength; i++) image[i] = i;
			// frame times of the image are in milliseconds
			image.SetFrameStartTimes(new float[] { 0, 60000, 120000 });
			image.SetFrameDurations(new float[] { 60000, 60000, 60000 });
			DynamicImageHeader header = new DynamicImageHeader();
			header.dose_start_time = new DateTime(2020, 5, 4, 15, 30, 0);
			MicroPETFile file = new MicroPETFile(TempName("vallevik_dynamic"), image, header);
			file.header.datatype = ImageFile.DataType.BIT16_S;
			Image written = image;
			file.WriteFile(ref written);

			// The base name without .img is accepted for reading as well.
			MicroPETFile read = new MicroPETFile(TempName("vallevik_dynamic"));
			read.ReadFile();
			DynamicImage result = (DynamicImage)read.image;
			Assert.AreEqual(new int[] { 2, 2, 1, 3 }, new int[] { result.dimx, result.dimy, result.planes, result.frames });
			Assert.AreEqual(image.GetFrameStartTimes(), result.GetFrameStartTimes());
			Assert.AreEqual(image.GetFrameDurations(), result.GetFrameDurations());
			Assert.AreEqual(header.dose_start_time, ((DynamicImageHeader)read.header).dose_start_time);
			// The largest value is 11, so with BIT16_S data the factor maps 11 to short.MaxValue,
			// 11/32767 or about 3.36e-4. Frame 2 holds 8 to 11, so its subheader carries the same
			// factor.
			Assert.AreEqual(11f / short.MaxValue, read.microPETHeader.calibration_factor, 1e-9);
			Assert.AreEqual(11f / short.MaxValue, read.microPETSubheaders[2].scale_factor, 1e-9);
			// Rounding to steps of 11/32767 is off by at most about 1.7e-4, inside the 1e-3
			// tolerance.
			for (int i = 0; i < image.dataLength; i++) Assert.AreEqual(image[i], result[i], 1e-3);

			// written again with doubled values, the new calibration factor goes into the file
			read.image = result * 2;
			read.filename = TempName("vallevik_dynamic2");
			read.WriteFile();
			MicroPETFile reread = new MicroPETFile(TempName("vallevik_dynamic2"));
			reread.ReadFile();
			for (int i = 0; i < image.dataLength; i++) Assert.AreEqual(2 * image[i], reread.image[i], 1e-3);
		}

		[Test]
		public void DoseInMBqAndAnalyzeDescription()
		{
			// 1 mCi is 37 MBq
			DynamicImage image = new DynamicImage(2, 2, 1, 1);
			image.SetFrameStartTimes(new float[] { 0 });
			image.SetFrameDurations(new float[] { 60000 });
			DynamicImageHeader header = new DynamicImageHeader();
			header["dose_units"] = MicroPETHeader.Radioactivity_units.mCi;
			header["dose"] = 0.5f;
			header["activity_before_injection"] = 0.75f;
			MicroPETFile file = new MicroPETFile(TempName("vallevik_dose"), image, header);
			Image written = image;
			file.WriteFile(ref written);
			MicroPETFile read = new MicroPETFile(TempName("vallevik_dose"));
			read.ReadFile();
			// 0.5 mCi times 37 gives 18.5 MBq in injected_dose.
			Assert.AreEqual(18.5f, ((DynamicImageHeader)read.header).injected_dose, 1e-4);
			// activity_before_injection comes back as written, 0.75, with no unit conversion.
			Assert.AreEqual(0.75f, read.microPETHeader.activity_before_injection);

			// a shorter description leaves nothing of the longer one behind
			ImageHeader hdr = new ImageHeader();
			hdr.dim = new IntLimits(2, 2, 1, 1);
			hdr.description = "rat brain FDG";
			string filename = TempName("vallevik_description.hdr");
			new Analyze75Header().Write(filename, hdr);
			Analyze75Header analyze = new Analyze75Header();
			// Reading first makes this reader hold the longer description before the shorter one
			// is written through it.
			analyze.Read(filename, ref hdr);
			hdr.description = "rat";
			analyze.Write(filename, hdr);
			new Analyze75Header().Read(filename, ref hdr);
			Assert.AreEqual("rat", hdr.description);
		}
	}
}
