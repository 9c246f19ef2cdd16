/*
 * Tests the Analyze 7.5 header reader and writer by building a 348-byte header by hand at the
 * standard's field offsets, in either byte order, and reading it back from a fixed file in the
 * temp directory. CreateHeader and Put build the bytes, Read runs them through a fresh
 * Analyze75Header, and AssertValues checks the fields that both endian tests must agree on. The
 * little-endian test also writes the header again and expects identical bytes, and other tests
 * cover a header written from scratch and a truncated file.
 */
using System;
using System.IO;
using System.Text;
using NUnit.Framework;

namespace ValleVik.Image
{
	[TestFixture]
	public class NUnitTestbench_Analyze75Header : NUnitTestbench
	{
		/// <summary>
		/// A 348-byte header: dim 2x3x4x5, int16, pixdim 1.5/2/3, scale factor 2, extents 16385,
		/// description "hello", orient 1, originator[0] 7 and generated "gen".
		/// </summary>
		private static byte[] CreateHeader(bool bigEndian)
		{
			byte[] data = new byte[348];
			// BitConverter yields host byte order, and Put reverses it when bigEndian is set, so
			// each multi-byte field lands in the requested order.
			Put(data, 0, BitConverter.GetBytes(348), bigEndian);
			Put(data, 32, BitConverter.GetBytes(16385), bigEndian);
			data[38] = (byte)'r';
			short[] dim = { 4, 2, 3, 4, 5, 0, 0, 0 };
			// dim[0] holds the number of used dimensions, 4, and the three unused slots stay zero.
			for (int i = 0; i < dim.Length; i++) Put(data, 40 + 2 * i, BitConverter.GetBytes(dim[i]), bigEndian);
			Put(data, 70, BitConverter.GetBytes((short)4), bigEndian);
			Put(data, 72, BitConverter.GetBytes((short)16), bigEndian);
			float[] pixdim = { 0, 1.5f, 2, 3 };
			for (int i = 0; i < pixdim.Length; i++) Put(data, 76 + 4 * i, BitConverter.GetBytes(pixdim[i]), bigEndian);
			// Offset 112 carries the value the reader exposes as ScaleFactor, checked as 2 in
			// AssertValues.
			Put(data, 112, BitConverter.GetBytes(2f), bigEndian);
			Encoding.ASCII.GetBytes("hello").CopyTo(data, 148);
			data[252] = 1;
			Put(data, 253, BitConverter.GetBytes((short)7), bigEndian);
			Encoding.ASCII.GetBytes("gen").CopyTo(data, 263);
			return data;
		}

		private static void Put(byte[] data, int offset, byte[] bytes, bool reverse)
		{
			// Array.Reverse works in place on the array passed in, which here is always a fresh
			// one from BitConverter.
			if (reverse) Array.Reverse(bytes);
			bytes.CopyTo(data, offset);
		}

		/// <summary>
		/// Writes the bytes to a temporary file and reads them as a header.
		/// </summary>
		private static Analyze75Header Read(byte[] bytes, out ImageHeader hdr)
		{
			// The same file name is used on every call, so each read overwrites the file from the
			// previous call.
			string filename = Path.Combine(Path.GetTempPath(), "vallevik_analyze.hdr");
			File.WriteAllBytes(filename, bytes);
			Analyze75Header analyze = new Analyze75Header();
			hdr = new ImageHeader();
			analyze.Read(filename, ref hdr);
			return analyze;
		}

		private static void AssertValues(Analyze75Header analyze, ImageHeader hdr)
		{
			Assert.AreEqual(new int[] { 2, 3, 4, 5 }, new int[] { hdr.dim.GetDimension(0), hdr.dim.GetDimension(1), hdr.dim.GetDimension(2), hdr.dim.GetDimension(3) });
			Assert.AreEqual(ImageFile.DataType.BIT16_S, hdr.datatype);
			Assert.AreEqual(new float[] { 1.5f, 2, 3 }, new float[] { hdr.sizex, hdr.sizey, hdr.sizez });
			Assert.AreEqual(2f, analyze.ScaleFactor);
			Assert.AreEqual(16385, analyze.key.extents);
			Assert.AreEqual("hello", hdr.description);
			Assert.AreEqual(1, analyze.hist.orient);
			Assert.AreEqual(7, analyze.hist.originator[0]);
			Assert.AreEqual((byte)'g', analyze.hist.generated[0]);
		}

		[Test]
		public void ReadAndWriteLittleEndian()
		{
			byte[] bytes = CreateHeader(false);
			ImageHeader hdr;
			Analyze75Header analyze = Read(bytes, out hdr);
			// Read hands hdr back through its ref parameter as a DynamicImageHeader, not as the
			// plain ImageHeader passed in.
			Assert.IsTrue(hdr is DynamicImageHeader);
			AssertValues(analyze, hdr);
			string filename = Path.Combine(Path.GetTempPath(), "vallevik_analyze_written.hdr");
			analyze.Write(filename, hdr);
			// Every one of the 348 bytes written must match the hand-built input, including the
			// zero padding.
			Assert.AreEqual(bytes, File.ReadAllBytes(filename));
			// a shorter description leaves none of the read one behind
			hdr.description = "hi";
			analyze.Write(filename, hdr);
			new Analyze75Header().Read(filename, ref hdr);
			Assert.AreEqual("hi", hdr.description);
		}

		[Test]
		public void WriteNewHeader()
		{
			ImageHeader hdr = new ImageHeader();
			hdr.dim = new IntLimits(2, 3, 4, 5);
			string filename = Path.Combine(Path.GetTempPath(), "vallevik_analyze_new.hdr");
			new Analyze75Header().Write(filename, hdr);
			Analyze75Header analyze = new Analyze75Header();
			analyze.Read(filename, ref hdr);
			// The writer derives dim[0] = 4 from an IntLimits of four extents and pads the rest
			// with zeros.
			Assert.AreEqual(new short[] { 4, 2, 3, 4, 5, 0, 0, 0 }, analyze.dime.dim);
		}

		[Test]
		public void ReadBigEndian()
		{
			ImageHeader hdr;
			Analyze75Header analyze = Read(CreateHeader(true), out hdr);
			Assert.IsFalse(analyze.IsLittleEndian);
			AssertValues(analyze, hdr);
		}

		[Test]
		[ExpectedException(typeof(JALTETORAnalyzeFileException))]
		public void ShortFileThrows()
		{
			byte[] bytes = new byte[100];
			// Only the first 100 of the 348 bytes remain, so reading must throw.
			Array.Copy(CreateHeader(false), bytes, bytes.Length);
			ImageHeader hdr;
			Read(bytes, out hdr);
		}
	}
}
