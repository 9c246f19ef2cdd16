namespace ValleVik.Forms
{
	/// <summary>
	/// A curve of a Plot2D: its title, points and the style it is drawn with.
	/// </summary>
	public class Curve
	{
		public string title;
		public double[] xs;
		public double[] ys;
		public LineStyle style;

		public Curve(string title, double[] xs, double[] ys, LineStyle style)
		{
			this.title = title;
			this.xs = xs;
			this.ys = ys;
			this.style = style;
		}
	}
}
