namespace ValleVik.Curve
{
	/// <summary>
	/// Curve file formats recognized by CurveFile.resolveFileFormat.
	/// </summary>
	public enum CurveFileType
	{
		DFT,
		IF
	}
}
