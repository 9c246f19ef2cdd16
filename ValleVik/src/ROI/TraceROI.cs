namespace ValleVik.ROI
{
	/// <summary>
	/// ROI of traced points: the polygon of the points added with AddPoint.
	/// </summary>
	public class TraceROI : ROI
	{
		/// <summary>
		/// Empty trace ROI at (x, y) on plane z.
		/// </summary>
		/// <param name="x">x-coordinate</param>
		/// <param name="y">y-coordinate</param>
		/// <param name="z">plane</param>
		public TraceROI(double x, double y, int z)
			: base(".", 1, new Matrix_Number(0), ROI_Type.Trace, x, y, 0)
		{
			Z = z;
		}

		/// <summary>
		/// Copy of the given ROI.
		/// </summary>
		private TraceROI(TraceROI roi)
			: base(roi)
		{
		}

		/// <summary>
		/// Copies the ROI into a new ROI.
		/// </summary>
		public override ROI Clone()
		{
			return new TraceROI(this);
		}
	}
}
