namespace ValleVik.ROI
{
	/// <summary>
	/// Describes one sagittal slice (x plane).
	/// </summary>
	public class Slice_Sagittal : Slice
	{
		/// <summary>
		/// Creates a sagittal slice.
		/// </summary>
		/// <param name="depeth">Depth of the plane (=x plane).</param>
		/// <param name="matWidth">matrix width</param>
		/// <param name="matHeight">matrix height</param>
		/// <param name="matDepeth">matrix depth</param>
		public Slice_Sagittal(int depeth, int matWidth, int matHeight, int matDepeth)
		{
			// The sagittal plane lies across the matrix y and z axes.
			init(matWidth, matHeight, matDepeth);
			width = matHeight;
			height = matDepeth;
			maxDepeth = matWidth;
			origox = 0;
			origoy = 0;
			x = depeth;
			y = 0;
			z = 0;
			normalx = 1;
			normaly = 0;
			normalz = 0;
		}

		/// <summary>
		/// The plane is the 3D x.
		/// </summary>
		public override int Depeth2D
		{
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// 2D x is 3D y.
		/// </summary>
		public override int X2D
		{
			get { return y; }
			set { y = value; }
		}

		/// <summary>
		/// 2D y is 3D z.
		/// </summary>
		public override int Y2D
		{
			get { return z; }
			set { z = value; }
		}

		/// <summary>
		/// Checks the in-plane dimensions.
		/// </summary>
		public override bool CheckDimensions(int mat_width, int mat_height, int mat_depeth)
		{
			if (width != mat_height)
				return false;
			if (height != mat_depeth)
				return false;
			return true;
		}
	}
}
