namespace ValleVik.Image
{
	/// <summary>
	/// Size of a voxel in x, y and z.
	/// </summary>
	public struct Voxel
	{
		public double x;
		public double y;
		public double z;

		public Voxel(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
}
