namespace ValleVik
{
	/// <summary>
	/// Unit of the data values of curves and images.
	/// </summary>
	public enum Data_unit
	{
		Unknown,
		Undefined,
		BQ_per_ML,
		MBQ_per_ML,
		NCI_per_ML,
		KBQ_per_ML
	}
}
