namespace ValleVik
{
	/// <summary>
	/// Integer limits of each dimension, for example the dimensions of an image or a matrix.
	/// </summary>
	public class IntLimits : Limits
	{
		/// <summary>
		/// Limits [0, limits[i][ for each dimension i.
		/// </summary>
		/// <param name="limits">size of each dimension</param>
		public IntLimits(params int[] limits)
		{
			for(int i = 0; i < limits.Length; i++) AddLimit(0, limits[i]);
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public IntLimits(IntLimits limits)
		{
			low.AddRange(limits.low);
			high.AddRange(limits.high);
		}

		/// <summary>
		/// Returns the size of the given dimension (0-based), upper minus lower limit; zero for a
		/// dimension that does not exist.
		/// </summary>
		public int GetDimension(int dimension)
		{
			if(dimension >= Length) return 0;
			return (int)(high[dimension] - low[dimension]);
		}

		/// <summary>
		/// Size of the given dimension (0-based), as GetDimension.
		/// </summary>
		public int this[int dimension]
		{
			get { return GetDimension(dimension); }
		}

		/// <summary>
		/// Returns the lower or upper limit of the given dimension (0-based).
		/// </summary>
		public new int GetLimit(int dimension, Limit limit)
		{
			return (int)base.GetLimit(dimension, limit);
		}

		/// <summary>
		/// Product of the sizes of all dimensions, for example the number of voxels of an image.
		/// </summary>
		public int GetProduct()
		{
			return GetProduct(Length - 1);
		}

		/// <summary>
		/// Product of the sizes of dimensions 0..last.
		/// </summary>
		/// <param name="last">last dimension (0-based) taken into the product</param>
		public int GetProduct(int last)
		{
			int product = 1;
			for(int i = 0; i <= last; i++) product *= GetDimension(i);
			return product;
		}

		/// <summary>
		/// Removes the trailing dimensions of size one beyond the three spatial ones, so a single
		/// frame of a dynamic image becomes three-dimensional.
		/// </summary>
		public void RemoveSingletons()
		{
			while(Length > 3 && GetDimension(Length - 1) == 1)
			{
				low.RemoveAt(Length - 1);
				high.RemoveAt(Length - 1);
			}
		}

		/// <summary>
		/// Size of the x-dimension.
		/// </summary>
		public int dimx
		{
			get { return GetDimension(0); }
		}

		/// <summary>
		/// Size of the y-dimension.
		/// </summary>
		public int dimy
		{
			get { return GetDimension(1); }
		}

		/// <summary>
		/// Size of the z-dimension.
		/// </summary>
		public int dimz
		{
			get { return GetDimension(2); }
		}

		/// <summary>
		/// Number of planes, the size of the z-dimension.
		/// </summary>
		public int planes
		{
			get { return dimz; }
		}
	}
}
