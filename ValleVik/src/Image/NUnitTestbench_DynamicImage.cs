using NUnit.Framework;

namespace ValleVik.Image
{
	[TestFixture]
	public class NUnitTestbench_DynamicImage : NUnitTestbench
	{
		[Test]
		public void FramesCurveSubImageAndStatistics()
		{
			// 2x2x1 voxels, 3 frames; voxel i of frame t holds 10*t+i
			DynamicImage image = new DynamicImage(2, 2, 1, 3);
			for (int t = 0; t < 3; t++)
				for (int i = 0; i < 4; i++) image[i % 2, i / 2, 0, t] = 10 * t + i;
			image.SetFrameStartTimes(new float[] { 0, 60, 120 });
			image.SetFrameDurations(new float[] { 60, 60, 60 });
			Assert.AreEqual(new float[] { 30, 90, 150 }, image.GetFrameMidTimes());
			Assert.AreEqual(new float[] { 3, 13, 23 }, image.GetCurve(1, 1, 0));
			Image frame = image.GetFrame(1);
			Assert.AreEqual(3, frame.dim.Length);
			Assert.AreEqual(new float[] { 10, 11, 12, 13 }, frame.data);
			Assert.AreEqual(new float[] { 10, 13 }, image.GetMinMax(image.GetFrameLimits(1)));
			Assert.AreEqual(0, image.GetMin());
			Assert.AreEqual(23, image.GetMax());
			Assert.AreEqual(11.5f, image.GetMean(image.GetFrameLimits(1)));
			// arithmetic gives a new image with the same frame times and leaves its operands alone
			DynamicImage sum = image * 2f + 1f + image;
			Assert.AreEqual(23, image.GetMax());
			Assert.AreEqual(70, sum.GetMax());
			Assert.AreEqual(new float[] { 30, 90, 150 }, sum.GetFrameMidTimes());
			// an image with fewer frames is not equal, even when its first frame matches
			DynamicImage first = new DynamicImage(2, 2, 1, 1);
			first.SetFrameDurations(new float[] { 60 });
			Assert.IsFalse(image.Equals(first));
		}
	}
}
