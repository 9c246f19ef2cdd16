namespace ValleVik.Image
{
	/// <summary>
	/// Integer location (x, y, z) in an image.
	/// </summary>
	public struct IntPoint
	{
		public int x;
		public int y;
		public int z;

		public IntPoint(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
}
