namespace ValleVik.Image
{
	/// <summary>
	/// Type of the acquisition of an image slice.
	/// </summary>
	public enum AcquisitionType
	{
	}
}
