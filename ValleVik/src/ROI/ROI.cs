using System;
using System.Collections.Generic;

namespace ValleVik.ROI
{
	/// <summary>
	/// Abstract base of the 2D regions of interest. A ROI lies on plane Z of a slice direction and
	/// is filled into a mask through the polygon of its points (image coordinates).
	/// </summary>
	public abstract class ROI
	{
		/// <summary>
		/// Name, type and direction of a ROI.
		/// </summary>
		public struct Header_Field
		{
			/// <summary>
			/// Name of the ROI.
			/// </summary>
			public string ROIName;
			/// <summary>
			/// Kind of the ROI.
			/// </summary>
			public ROI_Type RoiType;
			/// <summary>
			/// Direction of the slice that the ROI lies on.
			/// </summary>
			public Slice.Direction Direction;
			/// <summary>
			/// Matrix number of the image.
			/// </summary>
			public Matrix_Number MatrixNumber;
			/// <summary>
			/// Number of the ROI.
			/// </summary>
			public int ROINumber;
		}

		/// <summary>
		/// Header of the ROI.
		/// </summary>
		public Header_Field Header;
		/// <summary>
		/// X-coordinate of the centre.
		/// </summary>
		public double X;
		/// <summary>
		/// Y-coordinate of the centre.
		/// </summary>
		public double Y;
		/// <summary>
		/// Plane of the ROI in its slice direction.
		/// </summary>
		public int Z;
		/// <summary>
		/// Rotation about the centre in degrees.
		/// </summary>
		public double Angle;
		/// <summary>
		/// Zoom factor of the view that the ROI was drawn in.
		/// </summary>
		public double ZoomFactor;
		/// <summary>
		/// Units of the coordinates.
		/// </summary>
		public Coordinate_System CoordinateSystem;
		/// <summary>
		/// How the ROI is filled into a mask.
		/// </summary>
		public Fill_Method FillMethod;

		/// <summary>
		/// Points of the ROI's polygon in image coordinates.
		/// </summary>
		protected List<ROIPoint> points;
		/// <summary>
		/// Width of the shape.
		/// </summary>
		protected double shapewidth;
		/// <summary>
		/// Height of the shape.
		/// </summary>
		protected double shapeheight;
		/// <summary>
		/// Mask that FillMatrix fills.
		/// </summary>
		protected MatrixObject obj_matrix;

		/// <summary>
		/// Empty ROI at (0, 0).
		/// </summary>
		protected ROI()
		{
			Header.ROIName = ".";
			ZoomFactor = 1;
			points = new List<ROIPoint>();
		}

		/// <summary>
		/// ROI of the given name, kind and centre.
		/// </summary>
		/// <param name="name">name</param>
		/// <param name="zoomFactor">zoom factor</param>
		/// <param name="MatNum">matrix number of the image</param>
		/// <param name="type">kind of ROI</param>
		/// <param name="x">x-coordinate of the centre</param>
		/// <param name="y">y-coordinate of the centre</param>
		/// <param name="roiNum">number of the ROI</param>
		protected ROI(string name, double zoomFactor, Matrix_Number MatNum, ROI_Type type, double x, double y, int roiNum)
		{
			Header.ROIName = name;
			Header.RoiType = type;
			Header.MatrixNumber = MatNum;
			Header.ROINumber = roiNum;
			ZoomFactor = zoomFactor;
			X = x;
			Y = y;
			points = new List<ROIPoint>();
		}

		/// <summary>
		/// Copy of the given ROI, with copies of its points.
		/// </summary>
		protected ROI(ROI roi)
		{
			Header = roi.Header;
			X = roi.X;
			Y = roi.Y;
			Z = roi.Z;
			Angle = roi.Angle;
			ZoomFactor = roi.ZoomFactor;
			CoordinateSystem = roi.CoordinateSystem;
			FillMethod = roi.FillMethod;
			shapewidth = roi.shapewidth;
			shapeheight = roi.shapeheight;
			points = new List<ROIPoint>();
			foreach (ROIPoint point in roi.points)
			{
				points.Add(new ROIPoint(point.x, point.y));
			}
		}

		/// <summary>
		/// Points of the ROI's polygon in image coordinates, computed from the shape first.
		/// </summary>
		public List<ROIPoint> Points
		{
			get { ReCalculate(); return points; }
		}

		/// <summary>
		/// Width of the shape; the same as shapewidth.
		/// </summary>
		protected double width
		{
			get { return shapewidth; }
			set { shapewidth = value; }
		}

		/// <summary>
		/// Height of the shape; the same as shapeheight.
		/// </summary>
		protected double height
		{
			get { return shapeheight; }
			set { shapeheight = value; }
		}

		/// <summary>
		/// Adds a point to the end of the polygon.
		/// </summary>
		public void AddPoint(double x, double y)
		{
			points.Add(new ROIPoint(x, y));
		}

		/// <summary>
		/// Copies the ROI into a new ROI.
		/// </summary>
		public abstract ROI Clone();

		/// <summary>
		/// Fills the ROI into a new mask of the given size and returns the mask.
		/// </summary>
		internal ROI_Matrix Fill(int matrixWidth, int matrixHeight)
		{
			obj_matrix = new ROI_Matrix(matrixWidth, matrixHeight);
			ReCalculate();
			FillMatrix();
			return (ROI_Matrix)obj_matrix;
		}

		/// <summary>
		/// Computes the points of the polygon from the shape. The base keeps the points as they
		/// are.
		/// </summary>
		protected virtual void ReCalculate()
		{
		}

		/// <summary>
		/// Marks in obj_matrix the pixels whose centres lie inside the polygon (even-odd rule).
		/// </summary>
		protected virtual void FillMatrix()
		{
			ROI_Matrix matrix = (ROI_Matrix)obj_matrix;
			List<double> crossings = new List<double>();
			for (int y = 0; y < matrix.Height; y++)
			{
				double cy = y + 0.5;
				crossings.Clear();
				for (int i = 0; i < points.Count; i++)
				{
					ROIPoint a = points[i];
					ROIPoint b = points[(i + 1) % points.Count];
					if ((a.y > cy) != (b.y > cy))
					{
						crossings.Add(a.x + (cy - a.y) * (b.x - a.x) / (b.y - a.y));
					}
				}
				crossings.Sort();
				for (int i = 0; i + 1 < crossings.Count; i += 2)
				{
					int start = Math.Max(0, (int)Math.Ceiling(crossings[i] - 0.5));
					for (int x = start; x < matrix.Width && x + 0.5 < crossings[i + 1]; x++)
					{
						matrix[x, y] = 1;
					}
				}
			}
		}

		/// <summary>
		/// X-coordinate of the point at offset (dx, dy) from the centre, rotated by Angle.
		/// </summary>
		protected double calcX(double dx, double dy)
		{
			double angle = Angle * Math.PI / 180;
			return X + dx * Math.Cos(angle) - dy * Math.Sin(angle);
		}

		/// <summary>
		/// Y-coordinate of the point at offset (dx, dy) from the centre, rotated by Angle.
		/// </summary>
		protected double calcY(double dx, double dy)
		{
			double angle = Angle * Math.PI / 180;
			return Y + dx * Math.Sin(angle) + dy * Math.Cos(angle);
		}
	}
}
