namespace ValleVik.Image
{
	/// <summary>
	/// Modality of an image; the values are those of DicomModality.
	/// </summary>
	public enum ImageModality : int
	{
		Unknown = 0,
		M_CT = DicomModality.M_CT,
		M_PT = DicomModality.M_PT,
		M_ST = DicomModality.M_ST
	}
}
