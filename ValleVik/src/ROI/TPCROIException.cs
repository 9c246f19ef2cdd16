namespace ValleVik.ROI
{
	/// <summary>
	/// Exception of the ROI classes, for example for a mask index out of bounds or masks of
	/// different sizes.
	/// </summary>
	public class TPCROIException : JALTETORException
	{
		public TPCROIException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Exception of the ROI file classes, for example for a missing filename or a file in the
	/// wrong format.
	/// </summary>
	public class TPCROIFileException : TPCROIException
	{
		public TPCROIFileException(string message) : base(message)
		{
		}
	}
}
