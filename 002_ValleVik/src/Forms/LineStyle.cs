/*
 * Holds the drawing options for one plotted series: whether to draw dots, connecting lines or
 * bars, plus stroke width and colour, defaulting to thin gray lines.
 */
using System.Drawing;

namespace ValleVik.Forms
{
	public class LineStyle
	{
		public bool ShowDots;
		public bool ShowLines;
		public bool ShowBars;
		public float LineWidth;
		public Color Color;

		public LineStyle()
		{
			ShowDots = false;
			ShowLines = true;
			ShowBars = false;
			LineWidth = 1f;
			Color = Color.Gray;
		}
		public LineStyle(bool showDots, bool showLines, bool showBars, float width, Color color)
		{
			ShowDots = showDots;
			ShowLines = showLines;
			ShowBars = showBars;
			LineWidth = width;
			Color = color;
		}
	}
}
