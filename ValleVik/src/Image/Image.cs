using System;

namespace ValleVik.Image
{
	/// <summary>
	/// Image data of any number of dimensions as one float array, with x varying fastest, then y,
	/// z (plane) and the further dimensions, for example time frames.
	/// </summary>
	public class Image
	{
		/// <summary>
		/// Dimensions of the image.
		/// </summary>
		public IntLimits dim;

		/// <summary>
		/// Voxel values, dim.GetProduct() of them.
		/// </summary>
		public float[] data;

		#region constructors
		/// <summary>
		/// Only for use in derived classes.
		/// </summary>
		protected Image()
		{
			dim = new IntLimits();
			data = new float[0];
		}

		/// <summary>
		/// Creates a new image of the given dimensions with all values zero.
		/// </summary>
		/// <param name="dimension">image dimensions; the image keeps a copy</param>
		public Image(IntLimits dimension)
		{
			dim = new IntLimits(dimension);
			data = new float[dim.GetProduct()];
		}

		/// <summary>
		/// Creates a new image of the given dimensions with all values zero.
		/// </summary>
		/// <param name="dimensions">width, height, then optional planes, frames</param>
		public Image(params int[] dimensions)
			: this(new IntLimits(dimensions))
		{
		}
		#endregion

		/// <summary>
		/// Number of values in the image.
		/// </summary>
		public int dataLength
		{
			get { return data.Length; }
		}

		/// <summary>
		/// Size of the x-dimension.
		/// </summary>
		public int dimx
		{
			get { return dim.dimx; }
		}

		/// <summary>
		/// Size of the y-dimension.
		/// </summary>
		public int dimy
		{
			get { return dim.dimy; }
		}

		/// <summary>
		/// Size of the z-dimension.
		/// </summary>
		public int dimz
		{
			get { return dim.dimz; }
		}

		/// <summary>
		/// Image width, the size of the x-dimension.
		/// </summary>
		public int width
		{
			get { return dim.dimx; }
		}

		/// <summary>
		/// Image height, the size of the y-dimension.
		/// </summary>
		public int height
		{
			get { return dim.dimy; }
		}

		/// <summary>
		/// Number of planes, the size of the z-dimension.
		/// </summary>
		public int planes
		{
			get { return dim.planes; }
		}

		/// <summary>
		/// Value at the given index of the data array.
		/// </summary>
		public float this[int index]
		{
			get { return data[index]; }
			set { data[index] = value; }
		}

		/// <summary>
		/// Index in the data array of the given coordinates, one per dimension.
		/// </summary>
		private int GetIndex(int[] location)
		{
			if(location.Length > dim.Length)
				throw new JALTETORInvalidArgumentsException("Location has " + location.Length + " coordinates for an image of " + dim.Length + " dimensions");
			int index = 0;
			int stride = 1;
			for(int i = 0; i < location.Length; i++)
			{
				if(location[i] < 0 || location[i] >= dim.GetDimension(i))
					throw new JALTETORInvalidArgumentsException("Coordinate " + location[i] + " is out of bounds [0.." + (dim.GetDimension(i) - 1) + "] in dimension " + i);
				index += location[i] * stride;
				stride *= dim.GetDimension(i);
			}
			return index;
		}

		/// <summary>
		/// Value at the given coordinates, one per dimension.
		/// </summary>
		public float GetValue(int[] location)
		{
			return data[GetIndex(location)];
		}

		/// <summary>
		/// Sets the value at the given coordinates, one per dimension.
		/// </summary>
		public void SetValue(float value, int[] location)
		{
			data[GetIndex(location)] = value;
		}

		/// <summary>
		/// Limits covering the whole image except in the given dimension, where only the given
		/// index is covered.
		/// </summary>
		/// <param name="index">index in the dimension</param>
		/// <param name="dimension">dimension (0-based), for example 2 for planes and 3 for frames</param>
		public IntLimits GetDimensionLimits(int index, int dimension)
		{
			if(index < 0 || index >= dim.GetDimension(dimension))
				throw new JALTETORInvalidArgumentsException("Index " + index + " out of bounds [0.." + (dim.GetDimension(dimension) - 1) + "] of dimension " + dimension);
			int[] sizes = new int[dim.Length];
			for(int i = 0; i < sizes.Length; i++) sizes[i] = dim.GetDimension(i);
			IntLimits limits = new IntLimits(sizes);
			limits.SetLimit(dimension, Limits.Limit.LOW, index);
			limits.SetLimit(dimension, Limits.Limit.HIGH, index + 1);
			return limits;
		}

		/// <summary>
		/// Limits covering one plane.
		/// </summary>
		public IntLimits GetPlaneLimits(int plane)
		{
			return GetDimensionLimits(plane, 2);
		}

		/// <summary>
		/// Data array indexes inside the region, in data order. Dimensions that the region does
		/// not name are covered whole.
		/// </summary>
		private int[] GetRegionIndexes(IntLimits region)
		{
			int[] lowlimits = new int[dim.Length];
			int[] highlimits = new int[dim.Length];
			int count = 1;
			for(int i = 0; i < dim.Length; i++)
			{
				lowlimits[i] = i < region.Length ? region.GetLimit(i, Limits.Limit.LOW) : 0;
				highlimits[i] = i < region.Length ? region.GetLimit(i, Limits.Limit.HIGH) : dim.GetDimension(i);
				if(lowlimits[i] < 0 || highlimits[i] > dim.GetDimension(i))
					throw new JALTETORInvalidArgumentsException("Region [" + region + "] is not inside image bounds [" + dim + "]");
				count *= Math.Max(highlimits[i] - lowlimits[i], 0);
			}
			int[] indexes = new int[count];
			int[] location = (int[])lowlimits.Clone();
			for(int n = 0; n < count; n++)
			{
				int index = 0;
				int stride = 1;
				for(int i = 0; i < location.Length; i++)
				{
					index += location[i] * stride;
					stride *= dim.GetDimension(i);
				}
				indexes[n] = index;
				// next location, x fastest
				for(int i = 0; i < location.Length; i++)
				{
					if(++location[i] < highlimits[i]) break;
					location[i] = lowlimits[i];
				}
			}
			return indexes;
		}

		/// <summary>
		/// Deep copy of the region as a new image whose dimensions are the sizes of the region.
		/// </summary>
		public Image GetSubImage(IntLimits region)
		{
			int[] indexes = GetRegionIndexes(region);
			int[] sizes = new int[dim.Length];
			for(int i = 0; i < sizes.Length; i++)
				sizes[i] = i < region.Length ? region.GetDimension(i) : dim.GetDimension(i);
			Image image = new Image(sizes);
			for(int i = 0; i < indexes.Length; i++) image.data[i] = data[indexes[i]];
			return image;
		}

		/// <summary>
		/// Copies the values of the image into the region, in data order.
		/// </summary>
		public void SetSubImage(IntLimits region, ref Image image)
		{
			int[] indexes = GetRegionIndexes(region);
			if(indexes.Length != image.dataLength)
				throw new JALTETORInvalidArgumentsException("Image of length " + image.dataLength + " does not fit into region [" + region + "]");
			for(int i = 0; i < indexes.Length; i++) data[indexes[i]] = image.data[i];
		}

		/// <summary>
		/// Smallest and largest value in the region.
		/// </summary>
		/// <returns>{minimum, maximum}</returns>
		public float[] GetMinMax(IntLimits region)
		{
			float min = float.MaxValue;
			float max = float.MinValue;
			foreach(int index in GetRegionIndexes(region))
			{
				if(data[index] < min) min = data[index];
				if(data[index] > max) max = data[index];
			}
			return new float[] { min, max };
		}

		/// <summary>
		/// Smallest and largest value of the image.
		/// </summary>
		/// <returns>{minimum, maximum}</returns>
		public float[] GetMinMax()
		{
			return GetMinMax(dim);
		}

		/// <summary>
		/// Smallest value in the region.
		/// </summary>
		public float GetMin(IntLimits region)
		{
			return GetMinMax(region)[0];
		}

		/// <summary>
		/// Smallest value of the image.
		/// </summary>
		public float GetMin()
		{
			return GetMinMax(dim)[0];
		}

		/// <summary>
		/// Largest value in the region.
		/// </summary>
		public float GetMax(IntLimits region)
		{
			return GetMinMax(region)[1];
		}

		/// <summary>
		/// Largest value of the image.
		/// </summary>
		public float GetMax()
		{
			return GetMinMax(dim)[1];
		}

		/// <summary>
		/// Mean of the values in the region.
		/// </summary>
		public float GetMean(IntLimits region)
		{
			int[] indexes = GetRegionIndexes(region);
			double sum = 0;
			foreach(int index in indexes) sum += data[index];
			return (float)(sum / indexes.Length);
		}

		/// <summary>
		/// Mean of the values of the image.
		/// </summary>
		public float GetMean()
		{
			return GetMean(dim);
		}

		/// <summary>
		/// Prints the dimensions and values of the image to the console.
		/// </summary>
		public void PrintImage()
		{
			Console.WriteLine("Image:");
			Console.WriteLine("   dim: " + dim);
			Console.Write("   data:");
			for(int i = 0; i < data.Length; i++) Console.Write(" " + data[i]);
			Console.WriteLine("");
		}

		/// <summary>
		/// Images are equal when their dimensions and all their values are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			Image image = obj as Image;
			if(image == null) return false;
			if(dim != image.dim) return false;
			for(int i = 0; i < data.Length; i++)
			{
				if(data[i] != image.data[i]) return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return dim.GetHashCode() ^ data.Length;
		}
	}
}
