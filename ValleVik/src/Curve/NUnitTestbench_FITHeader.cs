using System;
using NUnit.Framework;

namespace ValleVik.Curve
{
	/// <summary>
	/// Tests of the FIT file header.
	/// </summary>
	[TestFixture]
	public class NUnitTestbench_FITHeader
	{
		/// <summary>
		/// The fields are read, and HeaderToString gives the same text, which parses back to the
		/// same fields.
		/// </summary>
		[Test]
		public void test1_1_Parse_and_HeaderToString()
		{
			string text =
				"FIT1        fitline 1.0\r\n" +
				"Date:       2008-05-12 10:31:22\r\n" +
				"Data file:  subj01.dft\r\n" +
				"Data unit:  kBq/ml\r\n" +
				"Time unit:  min\r\n" +
				"Nr of VOIs: 2\r\n";
			FITHeader header = new FITHeader();
			header.Parse(text);

			Assert.AreEqual("fitline 1.0", header.Program);
			Assert.AreEqual(new DateTime(2008, 5, 12, 10, 31, 22), header.DateTime);
			Assert.AreEqual("subj01.dft", header.DataFile);
			Assert.AreEqual(Data_unit.KBQ_per_ML, header.DataUnit);
			Assert.AreEqual(TimeUnit.Minute, header.TimeUnit);
			Assert.AreEqual(2, header.NumberOfVOIs);

			Assert.AreEqual(text, header.HeaderToString());
			FITHeader back = new FITHeader();
			back.Parse(header.HeaderToString());
			Assert.AreEqual(header.Program, back.Program);
			Assert.AreEqual(header.DateTime, back.DateTime);
			Assert.AreEqual(header.DataFile, back.DataFile);
			Assert.AreEqual(header.DataUnit, back.DataUnit);
			Assert.AreEqual(header.TimeUnit, back.TimeUnit);
			Assert.AreEqual(header.NumberOfVOIs, back.NumberOfVOIs);
		}
	}
}
