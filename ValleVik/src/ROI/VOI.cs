using System.Collections.Generic;

namespace ValleVik.ROI
{
	/// <summary>
	/// Volume of interest: the named list of the ROIs that make it up.
	/// </summary>
	public class VOI : List<ROI>
	{
		/// <summary>
		/// Name of the VOI.
		/// </summary>
		public string Name;
		/// <summary>
		/// Colour of the VOI.
		/// </summary>
		public int Color;
		/// <summary>
		/// Colour index of the VOI.
		/// </summary>
		public int Col;
		/// <summary>
		/// Zoom factor of the view that the VOI was drawn in.
		/// </summary>
		public double ZoomFactor = 1;

		/// <summary>
		/// Mask that Fill made.
		/// </summary>
		private VOI_Matrix matrix;

		/// <summary>
		/// Fills the ROIs into a new mask of the given size; GetMatrix returns it.
		/// </summary>
		/// <param name="dimensions">width, height and planes of the image</param>
		public void Fill(int[] dimensions)
		{
			matrix = new VOI_Matrix(dimensions[0], dimensions[1], dimensions[2]);
			foreach (ROI roi in this)
			{
				// The ROI is filled in its own slice; the slice maps each of its pixels to the
				// image's (x, y, z).
				Slice slice = Slice.Create(roi.Header.Direction, roi.Z, dimensions[0], dimensions[1], dimensions[2]);
				ROI_Matrix mask = roi.Fill(slice.width, slice.height);
				for (int y = 0; y < mask.Height; y++)
				{
					for (int x = 0; x < mask.Width; x++)
					{
						if (mask[x, y] > 0)
						{
							slice.X2D = x;
							slice.Y2D = y;
							matrix.GetRoiMatrix(slice.z)[slice.x, slice.y] = 1;
						}
					}
				}
			}
		}

		/// <summary>
		/// The mask that Fill made, or null before Fill.
		/// </summary>
		public VOI_Matrix GetMatrix()
		{
			return matrix;
		}
	}

	/// <summary>
	/// Mask of a VOI: one ROI_Matrix per plane.
	/// </summary>
	public class VOI_Matrix
	{
		/// <summary>
		/// The masks of the planes.
		/// </summary>
		private ROI_Matrix[] planes;

		/// <summary>
		/// Empty mask of the given size.
		/// </summary>
		public VOI_Matrix(int width, int height, int depth)
		{
			planes = new ROI_Matrix[depth];
			for (int z = 0; z < depth; z++)
			{
				planes[z] = new ROI_Matrix(width, height);
			}
		}

		/// <summary>
		/// Mask of the given plane.
		/// </summary>
		public ROI_Matrix GetRoiMatrix(int plane)
		{
			return planes[plane];
		}
	}
}
