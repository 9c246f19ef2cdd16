namespace ValleVik
{
    /// <summary>
    /// This class is used to store general header data.
    /// </summary>
    class GeneralHeaderData
    {
        
        /// <summary>
        /// Constructor that sets up an instance with default values.
        /// </summary>
        public GeneralHeaderData()
        {
        }
    }
}
