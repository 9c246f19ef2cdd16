/*
 * Checks the order DicomHeaderComparer gives: by series number, then gate number, then slice
 * location, then instance number, with null headers placed last.
 */
using System.Collections.Generic;
using NUnit.Framework;

namespace ValleVik.Image
{
	[TestFixture]
	public class NUnitTestbench_DicomHeader : NUnitTestbench
	{
		private static DicomHeader Create(int series, int gate, float location, int instance)
		{
			DicomHeader header = new DicomHeader();
			header.series_nr = series;
			header.gate_number = gate;
			header.slice_location = location;
			header.instance_nr = instance;
			return header;
		}

		[Test]
		public void SortOrder()
		{
			DicomHeader a = Create(1, 0, 10, 2);
			DicomHeader b = Create(1, 0, 10, 1);
			DicomHeader c = Create(1, 0, 5, 3);
			DicomHeader d = Create(1, 1, 0, 0);
			DicomHeader e = Create(2, 0, 0, 0);
			// Neighbours in the expected order differ in the key that decides between them, so
			// each key's priority over the next is tested.
			List<DicomHeader> headers = new List<DicomHeader>(new DicomHeader[] { null, e, a, d, null, c, b });
			headers.Sort(new DicomHeaderComparer());
			Assert.AreEqual(new DicomHeader[] { c, b, a, d, e, null, null }, headers.ToArray());
		}
	}
}
