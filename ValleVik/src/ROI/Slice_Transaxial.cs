namespace ValleVik.ROI
{
	/// <summary>
	/// Describes one transaxial slice (z plane).
	/// </summary>
	public class Slice_Transaxial : Slice
	{
		/// <summary>
		/// Creates a transaxial slice.
		/// </summary>
		/// <param name="depeth">Depth of the plane (=z plane).</param>
		/// <param name="matWidth">matrix width</param>
		/// <param name="matHeight">matrix height</param>
		/// <param name="matDepeth">matrix depth</param>
		public Slice_Transaxial(int depeth, int matWidth, int matHeight, int matDepeth)
		{
			init(matWidth, matHeight, matDepeth);
			width = matWidth;
			height = matHeight;
			maxDepeth = matDepeth;
			origox = 0;
			origoy = 0;
			x = 0;
			y = 0;
			z = depeth;
			normalx = 0;
			normaly = 0;
			normalz = 1;
		}

		/// <summary>
		/// The plane is the 3D z.
		/// </summary>
		public override int Depeth2D
		{
			get { return z; }
			set { z = value; }
		}

		/// <summary>
		/// 2D x is 3D x.
		/// </summary>
		public override int X2D
		{
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// 2D y is 3D y.
		/// </summary>
		public override int Y2D
		{
			get { return y; }
			set { y = value; }
		}

		/// <summary>
		/// Checks the in-plane dimensions.
		/// </summary>
		public override bool CheckDimensions(int mat_width, int mat_height, int mat_depeth)
		{
			if (width != mat_width)
				return false;
			if (height != mat_height)
				return false;
			return true;
		}
	}
}
