namespace ValleVik.ROI
{
	/// <summary>
	/// Kinds of ROI.
	/// </summary>
	public enum ROI_Type
	{
		/// <summary>
		/// Polygon of traced points (TraceROI).
		/// </summary>
		Trace,
		/// <summary>
		/// Rectangle (RectangleROI).
		/// </summary>
		Rectangle
	}

	/// <summary>
	/// How a ROI is filled into a mask.
	/// </summary>
	public enum Fill_Method
	{
		/// <summary>
		/// The pixels whose centres lie inside the ROI's polygon, as in Imadeus.
		/// </summary>
		Imadeus,
		/// <summary>
		/// As Imadeus; a RectangleROI also fills every pixel from its first to its third corner.
		/// </summary>
		Solid
	}

	/// <summary>
	/// Fill modes of RectangleROI, named by Fill_Method.
	/// </summary>
	public static class RectangleFillMode
	{
		/// <summary>
		/// Fills the whole rectangle.
		/// </summary>
		public const Fill_Method Solid = Fill_Method.Solid;
	}

	/// <summary>
	/// Units of the ROI coordinates.
	/// </summary>
	public enum Coordinate_System
	{
		/// <summary>
		/// Image pixels.
		/// </summary>
		Pixel
	}

	/// <summary>
	/// Matrix number of the image that a ROI was drawn on.
	/// </summary>
	public struct Matrix_Number
	{
		/// <summary>
		/// The number.
		/// </summary>
		public int Number;

		/// <summary>
		/// Matrix number of the given value.
		/// </summary>
		public Matrix_Number(int number)
		{
			Number = number;
		}
	}

	/// <summary>
	/// Point of a ROI in image coordinates.
	/// </summary>
	public class ROIPoint
	{
		/// <summary>
		/// X-coordinate.
		/// </summary>
		public double x;
		/// <summary>
		/// Y-coordinate.
		/// </summary>
		public double y;

		/// <summary>
		/// Point at (x, y).
		/// </summary>
		public ROIPoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>
	/// Value of one image pixel in one frame, with its place.
	/// </summary>
	public class ROIValuePoint
	{
		/// <summary>
		/// X-coordinate.
		/// </summary>
		public int x;
		/// <summary>
		/// Y-coordinate.
		/// </summary>
		public int y;
		/// <summary>
		/// Z-coordinate (plane).
		/// </summary>
		public int z;
		/// <summary>
		/// Frame.
		/// </summary>
		public int frame;
		/// <summary>
		/// Value of the pixel.
		/// </summary>
		public double value;

		/// <summary>
		/// Value of pixel (x, y, z) in the given frame.
		/// </summary>
		public ROIValuePoint(int x, int y, int z, int frame, double value)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.frame = frame;
			this.value = value;
		}
	}
}
