using System.Collections.Generic;

namespace ValleVik.ROI
{
	/// <summary>
	/// Abstract description of one 2D slice through a 3D matrix: maps the slice's (x, y) pixel
	/// to the matrix's (x, y, z) voxel.
	/// </summary>
	public abstract class Slice
	{
		/// <summary>
		/// Directions of slices.
		/// </summary>
		public enum Direction
		{
			/// <summary>
			/// x-y plane at a z.
			/// </summary>
			Transaxial,
			/// <summary>
			/// x-z plane at a y.
			/// </summary>
			Coronal,
			/// <summary>
			/// y-z plane at an x.
			/// </summary>
			Sagittal
		}

		/// <summary>
		/// Width of the slice.
		/// </summary>
		public int width;
		/// <summary>
		/// Height of the slice.
		/// </summary>
		public int height;
		/// <summary>
		/// Number of slices of this direction in the matrix.
		/// </summary>
		protected int maxDepeth;
		/// <summary>
		/// Origin of the slice in 2D x.
		/// </summary>
		protected int origox;
		/// <summary>
		/// Origin of the slice in 2D y.
		/// </summary>
		protected int origoy;
		/// <summary>
		/// 3D x of the current pixel.
		/// </summary>
		public int x;
		/// <summary>
		/// 3D y of the current pixel.
		/// </summary>
		public int y;
		/// <summary>
		/// 3D z of the current pixel.
		/// </summary>
		public int z;
		/// <summary>
		/// Normal of the slice plane.
		/// </summary>
		protected int normalx, normaly, normalz;
		/// <summary>
		/// Dimensions of the 3D matrix.
		/// </summary>
		protected int mat_width, mat_height, mat_depeth;

		/// <summary>
		/// Creates the slice of the given direction at the given depth of a matrix of the given
		/// size.
		/// </summary>
		/// <param name="direction">direction of the slice</param>
		/// <param name="depeth">plane of the slice in its direction</param>
		/// <param name="matWidth">matrix width</param>
		/// <param name="matHeight">matrix height</param>
		/// <param name="matDepeth">matrix depth (planes)</param>
		public static Slice Create(Direction direction, int depeth, int matWidth, int matHeight, int matDepeth)
		{
			switch (direction)
			{
				case Direction.Coronal:
					return new Slice_Coronal(depeth, matWidth, matHeight, matDepeth);
				case Direction.Sagittal:
					return new Slice_Sagittal(depeth, matWidth, matHeight, matDepeth);
				default:
					return new Slice_Transaxial(depeth, matWidth, matHeight, matDepeth);
			}
		}

		/// <summary>
		/// Stores the dimensions of the 3D matrix.
		/// </summary>
		protected void init(int matWidth, int matHeight, int matDepeth)
		{
			mat_width = matWidth;
			mat_height = matHeight;
			mat_depeth = matDepeth;
		}

		/// <summary>
		/// Plane of the slice in its direction.
		/// </summary>
		public abstract int Depeth2D { get; set; }

		/// <summary>
		/// 2D x of the current pixel.
		/// </summary>
		public abstract int X2D { get; set; }

		/// <summary>
		/// 2D y of the current pixel.
		/// </summary>
		public abstract int Y2D { get; set; }

		/// <summary>
		/// True if the slice fits a matrix of the given size.
		/// </summary>
		public abstract bool CheckDimensions(int mat_width, int mat_height, int mat_depeth);

		/// <summary>
		/// Values of the current pixel, one per frame.
		/// </summary>
		/// <param name="img">image of three or four dimensions</param>
		public float[] GetCurve(ref ValleVik.Image.Image img)
		{
			int frames = (img.dim.Length > 3) ? img.dim.GetDimension(3) : 1;
			float[] curve = new float[frames];
			for (int frame = 0; frame < frames; frame++)
			{
				curve[frame] = img.GetValue(GetLocation(img, frame));
			}
			return curve;
		}

		/// <summary>
		/// Values of the current pixel with its place, one per frame.
		/// </summary>
		/// <param name="img">image of three or four dimensions</param>
		public List<ROIValuePoint> GetCurvePixels(ref ValleVik.Image.Image img)
		{
			float[] curve = GetCurve(ref img);
			List<ROIValuePoint> pixels = new List<ROIValuePoint>();
			for (int frame = 0; frame < curve.Length; frame++)
			{
				pixels.Add(new ROIValuePoint(x, y, z, frame, curve[frame]));
			}
			return pixels;
		}

		/// <summary>
		/// Coordinates of the current pixel in the given frame.
		/// </summary>
		private int[] GetLocation(ValleVik.Image.Image img, int frame)
		{
			if (img.dim.Length > 3)
				return new int[] { x, y, z, frame };
			return new int[] { x, y, z };
		}
	}
}
