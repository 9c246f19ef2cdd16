using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ValleVik.Forms
{
	/// <summary>
	/// A panel that plots curves against an x and a y axis. The axes are drawn on the left and at
	/// the bottom, with a tick and a label at each interval of the axis.
	/// </summary>
	public class Plot2D : Panel
	{
		/// <summary>
		/// Space in pixels left of and below the plot area for the labels, and around it.
		/// </summary>
		const int LABEL_SPACE = 40, BORDER = 10;

		private PlotAxis axisX, axisY;
		private List<Curve> curves = new List<Curve>();

		public Plot2D(PlotAxis x, PlotAxis y)
		{
			axisX = x;
			axisY = y;
			DoubleBuffered = true;
		}

		public void AddCurve(Curve curve)
		{
			curves.Add(curve);
			Invalidate();
		}

		/// <summary>
		/// Sets the range of each axis whose Scale is Fit_To_Screen to the range of the curves.
		/// </summary>
		public void UpdateScales()
		{
			FitAxis(axisX as FloatAxis, true);
			FitAxis(axisY as FloatAxis, false);
			Invalidate();
		}

		private void FitAxis(FloatAxis axis, bool x)
		{
			if (axis == null || axis.Scale != ScaleType.Fit_To_Screen || curves.Count == 0)
				return;
			double min = double.MaxValue, max = double.MinValue;
			foreach (Curve c in curves)
				foreach (double v in (x ? c.xs : c.ys))
				{
					min = Math.Min(min, v);
					max = Math.Max(max, v);
				}
			if (min > max)
				return;
			// A flat curve gets a range of one around it, so that places can be computed.
			if (min == max)
			{
				min -= 0.5;
				max += 0.5;
			}
			axis.min = min;
			axis.max = max;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle area = new Rectangle(LABEL_SPACE, BORDER, Width - LABEL_SPACE - BORDER, Height - LABEL_SPACE - BORDER);
			if (area.Width <= 0 || area.Height <= 0)
				return;
			DrawAxis(g, axisX, area, true);
			DrawAxis(g, axisY, area, false);

			g.SetClip(area);
			for (int i = 0; i < curves.Count; i++)
				DrawCurve(g, curves[i], area, i);
			g.ResetClip();
		}

		private void DrawAxis(Graphics g, PlotAxis axis, Rectangle area, bool x)
		{
			FloatAxis floatAxis = axis as FloatAxis;
			Color color = (floatAxis != null) ? floatAxis.style.Color : Color.Black;
			float width = (floatAxis != null) ? floatAxis.style.LineWidth : 1f;
			using (Pen pen = new Pen(color, width))
			using (Brush brush = new SolidBrush(color))
			{
				if (x)
					g.DrawLine(pen, area.Left, area.Bottom, area.Right, area.Bottom);
				else
					g.DrawLine(pen, area.Left, area.Top, area.Left, area.Bottom);
				// The count limit stops an axis whose intervals do not grow.
				int count = 0;
				for (double v = axis.ResetInterval(); v <= axis.max && count < 1000; v = axis.NextInterval(), count++)
				{
					double place = axis.GetPlace(v);
					if (place < 0 || place > 1)
						continue;
					string text = axis.GetTextOfCurrentInterval();
					SizeF size = g.MeasureString(text, Font);
					if (x)
					{
						float px = area.Left + (float)(place * area.Width);
						g.DrawLine(pen, px, area.Bottom, px, area.Bottom + 4);
						g.DrawString(text, Font, brush, px - size.Width / 2, area.Bottom + 5);
					}
					else
					{
						float py = area.Bottom - (float)(place * area.Height);
						g.DrawLine(pen, area.Left - 4, py, area.Left, py);
						g.DrawString(text, Font, brush, area.Left - 5 - size.Width, py - size.Height / 2);
					}
				}
			}
		}

		/// <summary>
		/// Draws curve c; its title goes on line number line at the top left of the area.
		/// </summary>
		private void DrawCurve(Graphics g, Curve c, Rectangle area, int line)
		{
			LineStyle style = c.style;
			int n = Math.Min(c.xs.Length, c.ys.Length);
			PointF[] points = new PointF[n];
			for (int i = 0; i < n; i++)
				points[i] = new PointF(area.Left + (float)(axisX.GetPlace(c.xs[i]) * area.Width),
					area.Bottom - (float)(axisY.GetPlace(c.ys[i]) * area.Height));
			using (Pen pen = new Pen(style.Color, style.LineWidth))
			using (Brush brush = new SolidBrush(style.Color))
			{
				if (style.ShowLines && n > 1)
					g.DrawLines(pen, points);
				foreach (PointF p in points)
				{
					if (style.ShowBars)
						g.DrawLine(pen, p.X, area.Bottom, p.X, p.Y);
					if (style.ShowDots)
						g.FillEllipse(brush, p.X - 2, p.Y - 2, 4, 4);
				}
				if (!string.IsNullOrEmpty(c.title))
					g.DrawString(c.title, Font, brush, area.Left + 2, area.Top + 2 + line * Font.Height);
			}
		}
	}
}
