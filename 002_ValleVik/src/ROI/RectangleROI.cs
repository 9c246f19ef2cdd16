using System.Collections.Generic;

namespace ValleVik.ROI
{
	/// <summary>
	/// Rectangle.
	/// </summary>
	public class RectangleROI : ROI
	{
		protected override void FillMatrix()
		{
			// The base fill runs first; the solid fill then sets further cells in obj_matrix.
			base.FillMatrix();

			if (FillMethod == RectangleFillMode.Solid)
			{
				RectangleFill();
			}
		}

		protected override void ReCalculate()
		{
			base.ReCalculate();

			// Half extents for corners taken around the centre; calcX and calcY map these offsets
			// to image coordinates.
			double shapeModWidth = (shapewidth / 2);
			double shapeModHeight = (shapeheight / 2);

			points = new List<ROIPoint>();

			// Corner order is top-left, top-right, bottom-right, bottom-left; RectangleFill reads
			// points[0] and points[2] as the opposite corners.
			points.Add(new ROIPoint(calcX(-shapeModWidth, -shapeModHeight), calcY(-shapeModWidth, -shapeModHeight)));
			points.Add(new ROIPoint(calcX(shapeModWidth, -shapeModHeight), calcY(shapeModWidth, -shapeModHeight)));
			points.Add(new ROIPoint(calcX(shapeModWidth, shapeModHeight), calcY(shapeModWidth, shapeModHeight)));
			points.Add(new ROIPoint(calcX(-shapeModWidth, shapeModHeight), calcY(-shapeModWidth, shapeModHeight)));
		}

		/// <summary>
		/// Erstellt eine Rechteck.<br />
		/// Koordinaten <b>müssen</b> in Bildpunkte sein.
		/// </summary>
		/// <param name="x">X-Koordinate der Mitte.</param>
		/// <param name="y">Y-Koordinate der Mitte.</param>
		/// <param name="width">Breite.</param>
		/// <param name="height">Höhe.</param>
		public RectangleROI(double x, double y, double width, double height)
			: base(".", 1, new Matrix_Number(0), ROI_Type.Rectangle, x, y, 0)
		{
			this.Header.RoiType = ROI_Type.Rectangle;
			shapewidth = width;
			shapeheight = height;
		}

		/// <summary>
		/// Erstellt eine neue Rechteckige ROI mit gegebener X-/Y-Koordinate, Breite, Höhe und Zoomfaktor.
		/// </summary>
		/// <param name="x">X-Koordinate der Mitte.</param>
		/// <param name="y">Y-Koordinate der Mitte.</param>
		/// <param name="width">Breite.</param>
		/// <param name="height">Höhe.</param>
		/// <param name="zoomFactor">Zoomfaktor.</param>
		public RectangleROI(double x, double y, double width, double height, double zoomFactor)
			: base(".", zoomFactor, new Matrix_Number(0), ROI_Type.Rectangle, x, y, 0)
		{
			Header.RoiType = ROI_Type.Rectangle;
			shapewidth = width;
			shapeheight = height;
		}

		/// <summary>
		/// Erzeugt eine neue Rechteck.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="zoomFactor">Zoomfaktor.</param>
		/// <param name="MatNum">MatNum.</param>
		/// <param name="x">X.</param>
		/// <param name="y">Y.</param>
		/// <param name="roiNum">Roi-Nummer.</param>
		/// <param name="width">Breite.</param>
		/// <param name="height">Höhe.</param>
		public RectangleROI(string name, double zoomFactor, Matrix_Number MatNum, double x, double y, int roiNum, double width, double height)
			: base(name, zoomFactor, MatNum, ROI_Type.Rectangle, x, y, roiNum)
		{
			Header.RoiType = ROI_Type.Rectangle;
			shapewidth = width;
			shapeheight = height;
		}

		/// <summary>
		/// Erstellt eine Rechteck-ROI anhand einer ObjectROI.
		/// </summary>
		public RectangleROI(ROI roi)
			: base(roi)
		{
			Header.RoiType = ROI_Type.Rectangle;
        }

		/// <summary>
		/// Erstellt eine Rechteck-ROI anhand einer RectangleROI.
		/// </summary>
		public RectangleROI(RectangleROI roi)
			: base(roi)
		{
			Header.RoiType = roi.Header.RoiType;
			shapewidth = roi.width;
			shapeheight = roi.height;
		}

		/// <summary>
		/// Erstellt eine Rechteck-ROI.
		/// </summary>
		public RectangleROI()
		{
			Header.RoiType = ROI_Type.Rectangle;
			width = 0;
			height = 0;
		}

		/// <summary>
		/// Kopiert eine ROI in eine neue ROI.
		/// </summary>
		/// <returns>Neue ROI</returns>
		public override ROI Clone()
		{
			RectangleROI rect_obj = new RectangleROI(this);
			// The points are copied one by one so the clone never shares ROIPoint objects with
			// this ROI.
			rect_obj.points = new List<ROIPoint>();

			foreach (ROIPoint point in points)
			{
				rect_obj.points.Add(new ROIPoint(point.x, point.y));
			}

			return rect_obj;
		}

		#region Füllmethoden

		/// <summary>
		/// Füllt die Rechteck.<br />
		/// Wird durch die Füllmethode ausgelesen.
		/// </summary>
		private void RectangleFill()
		{
			// Truncation to int drops the fraction, rounding toward zero; the end bounds are
			// exclusive in the loops below.
			int start_x = (int)points[0].x;
			int end_x = (int)points[2].x;
			int start_y = (int)points[0].y;
			int end_y = (int)points[2].y;

			if (start_x < 0)
				start_x = 0;
			// The end is clamped to Width, which is still in range because the loop stops before
			// end_x.
			if (end_x >= obj_matrix.Width)
				end_x = obj_matrix.Width;
			if (start_y < 0)
				start_y = 0;
			if (end_y >= obj_matrix.Height)
				end_y = obj_matrix.Height;

			for (int y = start_y; y < end_y; y++)
			{
				for (int x = start_x; x < end_x; x++)
				{
					// Punkt muss innerhalb der ROI liegen!!
					if (0 <= y
						&& y < obj_matrix.Height
						&& 0 <= x
						&& x < obj_matrix.Width)

						(obj_matrix as ROI_Matrix)[x, y] = 1;
				}
			}
		}
		#endregion
	}
}
