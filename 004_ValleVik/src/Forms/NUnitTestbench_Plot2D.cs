using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace ValleVik.Forms
{
	/// <summary>
	/// Fixture for the plot control; it needs a display (test.sh runs it under Xvfb).
	/// </summary>
	[TestFixture]
	public class NUnitTestbench_Plot2D : NUnitTestbench
	{
		[Test]
		public void Test_Paint()
		{
			FloatAxis axisX = new FloatAxis();
			FloatAxis axisY = new FloatAxis();
			axisX.min = 0;
			axisX.max = 10;
			axisX.style.Color = Color.Black;
			axisY.style.Color = Color.Black;
			axisY.Scale = ScaleType.Fit_To_Screen;
			Plot2D plot = new Plot2D(axisX, axisY);
			plot.AddCurve(new Curve("", new double[] { 0, 5, 10 }, new double[] { 2, 8, 4 }, new LineStyle(false, true, false, 2f, Color.Blue)));
			plot.Size = new Size(200, 200);
			plot.BackColor = Color.White;
			plot.UpdateScales();
			Assert.AreEqual(2, axisY.min);
			Assert.AreEqual(8, axisY.max);

			Bitmap bitmap = new Bitmap(200, 200);
			using (Form form = new Form())
			{
				form.Controls.Add(plot);
				form.Show();
				plot.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 200));
			}
			// The plot area spans x 40..190 and y 10..160: the y axis on its left edge, the x axis
			// at its bottom, their labels outside it.
			Assert.AreEqual(Color.Black.ToArgb(), bitmap.GetPixel(40, 100).ToArgb());
			Assert.AreEqual(Color.Black.ToArgb(), bitmap.GetPixel(100, 160).ToArgb());
			Assert.Greater(Count(bitmap, new Rectangle(0, 0, 36, 200), Color.Black), 0);
			Assert.Greater(Count(bitmap, new Rectangle(0, 166, 200, 34), Color.Black), 0);
			Assert.Greater(Count(bitmap, new Rectangle(41, 10, 150, 150), Color.Blue), 50);
		}

		/// <summary>
		/// Number of the pixels in the rectangle r closer to the colour c than to white.
		/// </summary>
		private static int Count(Bitmap bitmap, Rectangle r, Color c)
		{
			int n = 0;
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
				{
					Color p = bitmap.GetPixel(x, y);
					int dc = System.Math.Abs(p.R - c.R) + System.Math.Abs(p.G - c.G) + System.Math.Abs(p.B - c.B);
					int dw = (255 - p.R) + (255 - p.G) + (255 - p.B);
					if (dc < dw)
						n++;
				}
			return n;
		}
	}
}
