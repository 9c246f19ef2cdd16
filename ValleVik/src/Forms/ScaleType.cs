namespace ValleVik.Forms
{
	/// <summary>
	/// How a FloatAxis gets its range.
	/// </summary>
	public enum ScaleType
	{
		/// <summary>The range stays as set.</summary>
		Fixed,
		/// <summary>Plot2D.UpdateScales sets the range to that of the curves.</summary>
		Fit_To_Screen
	}
}
