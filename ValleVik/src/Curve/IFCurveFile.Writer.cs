namespace ValleVik.Curve
{
    /// <summary>
    /// The rest of IFCurveFile: the writer, which IF files do not have yet.
    /// </summary>
    public partial class IFCurveFile : CurveFile
    {
        /// <summary>
        /// Writing IF files is not implemented.
        /// </summary>
        public override void WriteFile()
        {
            throw new TPCIFFileException("Writing IF files is not implemented.");
        }
    }
}
