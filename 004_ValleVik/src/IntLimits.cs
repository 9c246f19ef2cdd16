namespace ValleVik
{
	/// <summary>
	/// Integer limits of each dimension, for example the dimensions of an image or a matrix.
	/// </summary>
	public class IntLimits
	{
		/// <summary>
		/// The limit of each dimension.
		/// </summary>
		protected int[] limits;

		public IntLimits(params int[] limits)
		{
			this.limits = (int[])limits.Clone();
		}

		/// <summary>
		/// Number of dimensions.
		/// </summary>
		public int Length
		{
			get { return limits.Length; }
		}

		/// <summary>
		/// Returns the limit of the given dimension (0-based).
		/// </summary>
		public int GetDimension(int dimension)
		{
			return limits[dimension];
		}
	}
}
