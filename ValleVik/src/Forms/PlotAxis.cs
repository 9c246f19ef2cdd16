namespace ValleVik.Forms
{
	/// <summary>
	/// An axis of a Plot2D: its range and the intervals at which it is labelled.
	/// </summary>
	public abstract class PlotAxis
	{
		/// <summary>
		/// The range of the axis.
		/// </summary>
		public double min, max;

		/// <summary>
		/// Starts the labels over and returns the value of the first one.
		/// </summary>
		public abstract double ResetInterval();

		/// <summary>
		/// Moves to the next label and returns its value.
		/// </summary>
		public abstract double NextInterval();

		/// <summary>
		/// Text of the current label.
		/// </summary>
		public abstract string GetTextOfCurrentInterval();

		/// <summary>
		/// Place of the value x along the axis, 0 at the start and 1 at the end.
		/// </summary>
		public abstract double GetPlace(double x);
	}
}
