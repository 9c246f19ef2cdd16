using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ValleVik.ROI
{
	/// <summary>
	/// Speichert eine Maske für die Shape-ROIs.
	/// </summary>
	public class ROI_Matrix : MatrixObject
	{
		/// <summary>
		/// Die Zellen bestimmen, welche Pixel der Mask vorhanden sind.
		/// </summary>
		public byte[][] cells;

		/// <summary>
		/// Erzeugt eine beliebige Matrix.
		/// Enthält alle Informationen, die eine NOLM-ROI-Matrix enthalten kann.
		/// </summary>
		/// <param name="width">Breite der Matrix</param>
		/// <param name="height">Höhe der Matrix</param>
		public ROI_Matrix(int width, int height)
		{
			this.width = width;
			this.height = height;

			// Jagged array with x as the outer index; all methods and the indexer rely on this
			// [x][y] order.
			cells = new byte[width][];

			for (int i = 0; i < width; i++)
			{
				cells[i] = new byte[height];
			}

			// New byte arrays already hold zeros; this call only routes through the common reset.
			Clear();
		}

		/// <summary>
		/// Entfernt alle markierten Pixel aus der Matrix.
		/// </summary>
		public override void Clear()
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					cells[x][y] = 0;
				}
			}
		}

		#region Get/Set

		/// <summary>
		/// Ruft die Information der Matrix im angegebenen Feld ab oder legt sie fest. 
		/// </summary>
		/// <param name="x">X-Koordinate des Matrix-Feldes.</param>
		/// <param name="y">Y-Koordinate des Matrix-Feldes.</param> 
		public byte this[int x, int y]
		{
			get
			{
				if (x < 0 || x >= width) throw new ValleVik.ROI.TPCROIException("ROIMatrix: Index out of bounds.");
				if (y < 0 || y >= height) throw new ValleVik.ROI.TPCROIException("ROIMatrix: Index out of bounds.");

				return cells[x][y];
			}
			set
			{
				if (x < 0 || x >= width) throw new ValleVik.ROI.TPCROIException("ROIMatrix: Index out of bounds.");
				if (y < 0 || y >= height) throw new ValleVik.ROI.TPCROIException("ROIMatrix: Index out of bounds.");

				cells[x][y] = value;
			}
		}
		#endregion

		/// <summary>
		/// Überträgt alle Zellwerte modulo 2 in die Matrix.
		/// </summary>
		public void Mod()
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Reduces summed overlap counts to parity, so a cell counts as marked only
					// when it was covered an odd number of times.
					cells[x][y] %= 2;
				}
			}
		}

        /// <summary>
        /// Berechnung des Mittelwertes in einer ROI-Matrix.
        /// Dieser errechnet sich aus den Summen in den entsprechenden Pixeln.
        /// </summary>
        /// <param name="img">Bild</param>
        /// <param name="slice">Schicht</param>
        public double[] Calculate(ref ValleVik.Image.Image img, Slice slice, ROICalculator.func function)
        {           
            // Dimension 3 holds the frame count when present; a plain 3D image is treated as a
            // single frame.
            int volumeFrameCount;
            if (img.dim.Length > 3)
                volumeFrameCount = img.dim.GetDimension(3);
            else
                volumeFrameCount = 1;

			// A fresh calculator per call, so results never mix across calls.
			ROICalculator calculator = ROICalculator.Create(function, volumeFrameCount);
            Calculate(ref img, cells, slice, calculator);

			return calculator.GetResult();
        }

		/// <summary>
		/// Lets callers pass one calculator to several matrices and gather their pixels into one
		/// result.
		/// </summary>
		public void Calculate(ref ValleVik.Image.Image img, Slice slice, ROICalculator calculator)
		{
			Calculate(ref img, cells, slice, calculator);
		}

		/// <summary>
		/// Gibt die betroffenen Pixel des aktuellen Bildes wieder.
		/// </summary>
		public List<ROIValuePoint> GetPixels(ref ValleVik.Image.Image img, Slice slice)
		{
			return GetPixels(ref img, cells, slice);
		}

		/// <summary>
		/// Vereinigt die Matrix mit einer anderer Matrix.
		/// Die ROI mit dieser Matrix wird dabei gleichzeitig vergrößert.
		/// </summary>
		/// <param name="source">Die anzufügende Matrix.</param>
		public void Union(ROI_Matrix source)
		{
			if (height != source.height
				|| width != source.width)
				throw new ValleVik.ROI.TPCROIException("Union: Dimensions differ.");

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Bitwise OR: a union cell takes the OR of both values, not a plain 1. Only
					// equal sizes are allowed.
					cells[x][y] |= source.cells[x][y];
				}
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append("Matrix:\r\n");

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
					builder.Append(cells[x][y].ToString());

				builder.Append("\r\n");
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gibt die Werte der Matrix zurück.
		/// </summary>
		/// <returns>Liste der Werte.</returns>
		public IEnumerator<byte> GetEnumerator()
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					yield return cells[x][y];
				}
			}
		}

		/// <param name="obj">
		/// Die Matrix soll sowohl in 2D, als auch als Gardazzo gleich abgespeichert werden, daher muss diese Methode etwas anders implementiert werden.
		/// Eine ROI gilt als gleich, falls sie die selbe Art hat, und die Matrix gleich ist.
		/// </param>
		public override bool Equals(object obj)
		{
			byte[][] objCells;

			// Also compares against a bare jagged byte array, laid out [x][y] like cells.
			if (obj is ROI_Matrix)
				objCells = ((ROI_Matrix)obj).cells;
			else if (obj is byte[][])
				objCells = (byte[][])obj;
			else
				return false;

			if (objCells.Length != width)
				return false;

			// With width zero there is nothing to compare, so any empty array matches.
			if (objCells.Length == 0)
				return true;

			if (objCells[0].Length != height)
				return false;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (objCells[x][y] != cells[x][y])
						return false;
				}
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Derived from the cell contents, so matrices that Equals treats as equal share a hash
			// code.
			int hash = width;
			unchecked
			{
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						hash = hash * 31 + cells[x][y];
					}
				}
			}
			return hash;
		}
	}
}
