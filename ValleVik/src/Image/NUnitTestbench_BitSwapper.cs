/*
 * Checks that BitSwapper.SwapLoop reverses the bytes of each 2- or 4-byte word in place.
 */
using NUnit.Framework;

namespace ValleVik.Image
{
	[TestFixture]
	public class NUnitTestbench_BitSwapper : NUnitTestbench
	{
		[Test]
		public void SwapWords()
		{
			byte[] data = { 1, 2, 3, 4, 5, 6, 7, 8 };
			// The pair at offset 6 is swapped too.
			BitSwapper.SwapLoop(data, 0, 6, 2);
			Assert.AreEqual(new byte[] { 2, 1, 4, 3, 6, 5, 8, 7 }, data);
			data = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
			BitSwapper.SwapLoop(data, 0, 4, 4);
			Assert.AreEqual(new byte[] { 4, 3, 2, 1, 8, 7, 6, 5 }, data);
		}
	}
}
