using System.Collections.Generic;

namespace ValleVik.ROI
{
	/// <summary>
	/// Basisklasse für Matrizen, die die Pixel einer ROI markieren.
	/// </summary>
	public abstract class MatrixObject
	{
		/// <summary>
		/// Die Breite der Matrix.
		/// </summary>
		protected int width;

		/// <summary>
		/// Die Höhe der Matrix.
		/// </summary>
		protected int height;

		/// <summary>
		/// Entfernt alle markierten Pixel aus der Matrix.
		/// </summary>
		public abstract void Clear();

		/// <summary>
		/// Die Breite der Matrix.
		/// </summary>
		public int Width
		{
			get { return width; }
		}

		/// <summary>
		/// Die Höhe der Matrix.
		/// </summary>
		public int Height
		{
			get { return height; }
		}

		/// <summary>
		/// Übergibt die Werte aller markierten Pixel einer Schicht an den Rechner.
		/// </summary>
		/// <param name="img">Bild</param>
		/// <param name="cells">Zellen der Matrix</param>
		/// <param name="slice">Schicht</param>
		/// <param name="calculator">Rechner</param>
		protected void Calculate(ref ValleVik.Image.Image img, byte[][] cells, Slice slice, ROICalculator calculator)
		{
			// Cells are indexed as cells[x][y], so the outer length is the width; an empty grid
			// fails on cells[0].
			int cellsWidth = cells.Length;
			int cellsHeight = cells[0].Length;

			// The check compares the aspect ratios exactly by cross-multiplying, so 256x255
			// against 128x128 is rejected; the full aspect ratio must match.
			if ((img.width * cellsHeight) != (cellsWidth * img.height))
				throw new ValleVik.ROI.TPCROIException("Mean: Image and matrix can not have different ratio.");

			// Bild größer als Maske
			if (img.width > cellsWidth)
			{
				// Image larger than the mask: each mask cell stands for a ratio-by-ratio block of
				// image pixels. Example: a 256 image with a 128 mask gives ratio 2, and cell
				// (3,5) covers pixels 6..7 by 10..11.
				int matrix_X = cellsWidth;
				int matrix_Y = cellsHeight;
				int img_X = 0;
				int img_Y = 0;

				// Only whole-number scale factors are supported, so every mask cell maps to an
				// exact pixel block.
				if (img.width % cellsWidth != 0) throw new ValleVik.ROI.TPCROIException("Image and matrix ratio cannot have remainder.");

				int ratio = img.width / cellsWidth;

				// für jede Zeile
				for (int i = 0; i < matrix_Y; i++)
				{
					// img_X restarts each mask row, while img_Y keeps advancing by ratio once per
					// row.
					img_X = 0;

					// für jede Spalte
					for (int j = 0; j < matrix_X; j++)
					{
						// wenn Shapearea an der Stelle vergeben
						if (cells[j][i] > 0)
						{
							// für jede Bildzeile
							for (int h = 0; h < ratio; h++)
							{
								// für jede Bildspalte
								for (int k = 0; k < ratio; k++)
								{
									// Slice carries the pixel position as state, so X2D and Y2D
									// must be set before every GetCurve call.
									slice.X2D = img_X + k;
									slice.Y2D = img_Y + h;
									calculator.AddValue(slice.GetCurve(ref img));
								}
							}
						}

						img_X += ratio;
					}
					img_Y += ratio;
				}

				return;
			}


			// Maske größer als Bild
			else if (img.width < cellsWidth)
			{
				// Mask larger than the image: every image pixel is read once, and its curve is
				// added once for each marked mask cell inside its ratio-by-ratio block. With
				// ratio 2, a pixel whose four cells are all marked counts four times in the
				// statistics.
				int img_X = img.width;
				int img_Y = img.height;
				int matrix_X = 0;
				int matrix_Y = 0;

				if (cellsWidth % img.width != 0) throw new ValleVik.ROI.TPCROIException("Image and matrix ratio cannot have remainder.");

				int ratio = cellsWidth / img.width;

				// Für jede Zeile
				for (int i = 0; i < img_Y; i++)
				{
					matrix_X = 0;

					// Für jede Spalte
					for (int j = 0; j < img_X; j++)
					{
						slice.X2D = j;
						slice.Y2D = i;
						// The curve is read before the mask test, so it is fetched even when no
						// covered cell is marked.
						float[] curve = slice.GetCurve(ref img);

						// Jeden Wert, den die aktuelle Maskenzelle abdeckt, wird der aktuelle Wert aufaddiert.
						for (int h = 0; h < ratio; h++)
						{
							for (int k = 0; k < ratio; k++)
							{
								if (cells[matrix_X + k][matrix_Y + h] > 0)
								{
									calculator.AddValue(curve);
								}
							}
						}

						matrix_X += ratio;
					}
					matrix_Y += ratio;
				}

				return;
			}

			// Maske = Bild
			else
			{
				// Für jede Zeile
				for (int i = 0; i < cellsHeight; i++)
				{
					// für jede Spalte
					for (int j = 0; j < cellsWidth; j++)
					{
						if (cells[j][i] > 0)
						{
							slice.X2D = j;
							slice.Y2D = i;
							calculator.AddValue(slice.GetCurve(ref img));
						}
					}
				}
				return;
			}
		}

		/// <summary>
		/// Gibt die betroffenen Pixel des aktuellen Bildes wieder.
		/// </summary>
		protected List<ROIValuePoint> GetPixels(ref ValleVik.Image.Image img, byte[][] cells, Slice slice)
		{
			// Same mapping as Calculate, but it collects pixel lists instead of feeding a
			// calculator; the two methods must stay in step.
			int cellsWidth = cells.Length;
			int cellsHeight = cells[0].Length;

			List<ROIValuePoint> pixels = new List<ROIValuePoint>();

			if ((img.width * cellsHeight) != (cellsWidth * img.height))
				throw new ValleVik.ROI.TPCROIException("Mean: Image and matrix can not have different ratio.");

			// Bild größer als Maske
			if (img.width > cellsWidth)
			{
				int matrix_X = cellsWidth;
				int matrix_Y = cellsHeight;
				int img_X = 0;
				int img_Y = 0;

				if (img.width % cellsWidth != 0) throw new ValleVik.ROI.TPCROIException("Image and matrix ratio cannot have remainder.");

				int ratio = img.width / cellsWidth;

				// für jede Zeile
				for (int i = 0; i < matrix_Y; i++)
				{
					img_X = 0;

					// für jede Spalte
					for (int j = 0; j < matrix_X; j++)
					{
						// wenn Shapearea an der Stelle vergeben
						if (cells[j][i] > 0)
						{
							// für jede Bildzeile
							for (int h = 0; h < ratio; h++)
							{
								// für jede Bildspalte
								for (int k = 0; k < ratio; k++)
								{
									slice.X2D = img_X + k;
									slice.Y2D = img_Y + h;
									pixels.AddRange(slice.GetCurvePixels(ref img));
								}
							}
						}

						img_X += ratio;
					}
					img_Y += ratio;
				}
			}


			// Maske größer als Bild
			else if (img.width < cellsWidth)
			{
				int img_X = img.width;
				int img_Y = img.height;
				int matrix_X = 0;
				int matrix_Y = 0;

				if (cellsWidth % img.width != 0) throw new ValleVik.ROI.TPCROIException("Image and matrix ratio cannot have remainder.");

				int ratio = cellsWidth / img.width;

				// Für jede Zeile
				for (int i = 0; i < img_Y; i++)
				{
					matrix_X = 0;

					// Für jede Spalte
					for (int j = 0; j < img_X; j++)
					{
						slice.X2D = j;
						slice.Y2D = i;
						// As in Calculate, the same pixel list is added once per marked covered
						// cell, so duplicates are possible.
						List<ROIValuePoint> curvepixels = slice.GetCurvePixels(ref img);
						for (int h = 0; h < ratio; h++)
						{
							for (int k = 0; k < ratio; k++)
							{
								if (cells[matrix_X + k][matrix_Y + h] > 0)
								{
									pixels.AddRange(curvepixels);
								}
							}
						}
						matrix_X += ratio;
					}
					matrix_Y += ratio;
				}
			}

			// Maske = Bild
			else
			{
				// Für jede Zeile
				for (int i = 0; i < cellsHeight; i++)
				{
					// für jede Spalte
					for (int j = 0; j < cellsWidth; j++)
					{
						if (cells[j][i] > 0)
						{
							slice.X2D = j;
							slice.Y2D = i;
							pixels.AddRange(slice.GetCurvePixels(ref img));
						}
					}
				}
			}

			return pixels;
		}
	}
}
