/*
 * Renders one or more data series as a standalone SVG line or scatter chart with optional main,
 * x-axis and y-axis titles, and cannot read SVG back. WriteFile takes the largest x and y over all
 * series to set each axis range, lets SvgCalculateAxes widen the ranges and choose nice tick
 * values, and has SvgDefineViewports split a 1000 by 1000 canvas into title, plot and coordinate
 * boxes. It then streams nested svg elements in a fixed order: header, titles, plot box with
 * symbol definitions, coordinate box with frame and curves, tick labels, hover title and closing
 * tag. A single Svg_viewports object carries the layout and axis state between steps, and each
 * step reads values set by earlier ones, so the calls cannot be reordered freely.
 */
using System;
using System.IO;
using System.Drawing;
using System.Security;

namespace ValleVik.Model
{
    /// <summary>
    /// Writes a chart built from the PlotParameters series passed to the constructor; WriteFile is
    /// the only supported operation and ReadFile always throws.
    /// </summary>
    public class SVGFile : JALTETORFile
    {
        /// <summary>
        /// One series to draw. Every constructor sets the type, name and both point arrays; colour
        /// falls back to black, symbol to RECTANGLE and stroke_width to 10 when the overload does
        /// not take them.
        /// </summary>
        public class PlotParameters
        {
            public PlotType plot_type;
            public string plot_name;
            public Color plot_color;
            public SvgSymbolType plot_symbol;
            public double[] plot_x_points;
            public double[] plot_y_points;
            /// <summary>
            /// Base width in SVG units: the curve group is stroked at a quarter of this (10 gives
            /// 2.5), and RECTANGLE symbols are drawn this wide and tall.
            /// </summary>
            public double stroke_width = 10;

            /// <summary>
            /// The arrays are stored by reference, so changes the caller makes to them before
            /// WriteFile show up in the chart; plot_y_points must hold at least as many entries as
            /// plot_x_points, because SvgWriteTac indexes y by x's length.
            /// </summary>
            public PlotParameters(PlotType ptype, string pname, double[] xp, double[] yp)
            {
                plot_type = ptype;
                plot_name = pname;
                plot_x_points = xp;
                plot_y_points = yp;
                plot_color = Color.Black;
                plot_symbol = SvgSymbolType.RECTANGLE;
            }

            public PlotParameters(PlotType ptype, string pname, double[] xp, double[] yp, double sw)
            {
                plot_type = ptype;
                plot_name = pname;
                plot_x_points = xp;
                plot_y_points = yp;
                plot_color = Color.Black;
                plot_symbol = SvgSymbolType.RECTANGLE;
                stroke_width = sw;
            }

            public PlotParameters(PlotType ptype, string pname, double[] xp, double[] yp, Color color)
            {
                plot_type = ptype;
                plot_name = pname;
                plot_x_points = xp;
                plot_y_points = yp;
                plot_color = color;
                plot_symbol = SvgSymbolType.RECTANGLE;
            }

            public PlotParameters(PlotType ptype, string pname, double[] xp, double[] yp, Color color, double sw)
            {
                plot_type = ptype;
                plot_name = pname;
                plot_x_points = xp;
                plot_y_points = yp;
                plot_color = color;
                plot_symbol = SvgSymbolType.RECTANGLE;
                stroke_width = sw;
            }

            public PlotParameters(PlotType ptype, string pname, double[] xp, double[] yp,
                                  SvgSymbolType symbol)
            {
                plot_type = ptype;
                plot_name = pname;
                plot_x_points = xp;
                plot_y_points = yp;
                plot_color = Color.Black;
                plot_symbol = symbol;
            }

            public PlotParameters(PlotType ptype, string pname, double[] xp, double[] yp,
                                  SvgSymbolType symbol, double sw)
            {
                plot_type = ptype;
                plot_name = pname;
                plot_x_points = xp;
                plot_y_points = yp;
                plot_color = Color.Black;
                plot_symbol = symbol;
                stroke_width = sw;
            }

            public PlotParameters(PlotType ptype, string pname, double[] xp, double[] yp,
                                  Color color, SvgSymbolType symbol)
            {
                plot_type = ptype;
                plot_name = pname;
                plot_x_points = xp;
                plot_y_points = yp;
                plot_color = color;
                plot_symbol = symbol;
            }

            public PlotParameters(PlotType ptype, string pname, double[] xp, double[] yp,
                                  Color color, SvgSymbolType symbol, double sw)
            {
                plot_type = ptype;
                plot_name = pname;
                plot_x_points = xp;
                plot_y_points = yp;
                plot_color = color;
                plot_symbol = symbol;
                stroke_width = sw;
            }
        }

        /// <summary>
        /// Output path handed to File.CreateText in WriteFile, which creates or overwrites the
        /// file.
        /// </summary>
        private string file_name;
        /// <summary>
        /// Series in drawing order; a later series is painted over an earlier one where they
        /// overlap.
        /// </summary>
        public PlotParameters[] plots;
        private string main_title;
        private string x_title;
        private string y_title;

        /// <summary>
        /// The three titles have their Length read in WriteFile; an empty string leaves out that
        /// title's box and gives its space to the plot area.
        /// </summary>
        public SVGFile(string fname, PlotParameters[] plot_params,String mTitle,String xTitle,String yTitle)
        {
            file_name = fname;
            plots = plot_params;
            main_title = mTitle;
            x_title = xTitle;
            y_title = yTitle;
        }
        /*
		 * Write file
		 */
        public override void WriteFile()
        {
            // The writer stays open through every Svg* call below and is closed only at the end,
            // after SvgClose has written the final tag.
            StreamWriter sw = File.CreateText(file_name);
            double begin, end, largest_x, largest_y;
            double height = 0, width = 0;
            Svg_viewports vp = new Svg_viewports();


            //Get the largest x and y values
            largest_x = 0;
            // Scans every x value of every series; starting from 0 means the axis always reaches
            // zero, and if all values are negative the largest stays 0.
            for (int d = 0; d < plots.Length; d++)
            {
                for (int i = 0; i < plots[d].plot_x_points.Length; i++)
                {
                    if (plots[d].plot_x_points[i] > largest_x)
                        largest_x = plots[d].plot_x_points[i];
                }
            }
            // Same scan for y, so both axes start at 0 and end at the largest value seen, e.g. y
            // values {3, 87, 40} give a y range of 0 to 87 before adjustment.
            largest_y = 0;
            for (int d = 0; d < plots.Length; d++)
            {
                for (int i = 0; i < plots[d].plot_y_points.Length; i++)
                {
                    if (plots[d].plot_y_points[i] > largest_y)
                        largest_y = plots[d].plot_y_points[i];
                }
            }
            //Initiate range
            begin = 0;
            // The range is stored in vp before SvgCalculateAxes, which reads it, may widen it and
            // fills in the tick arrays and the tickscale that SvgDefineViewports later reads.
            end = largest_x;
            vp.x.min = begin;
            vp.x.max = end;
            begin = 0;
            end = largest_y;
            vp.y.min = begin;
            vp.y.max = end;
            //Calculate axes
            SvgCalculateAxes(vp);

            //Create svg file
            //The calls shall be done in the following order
            //1.  SvgInitiate, open svg file and declare height and width of viewpoint (used when displaying on browser)
            //2.  SvgDefineViewports, set coordinatesystem for the file.
            //3.  SvgCreateMainTitle, create main title
            //4.  SvgCreateXAxisTitle, create x axis title (units)
            //5.  SvgCreateYAxisTitle, create y axis title (units)
            //6.  SvgStartPlotViewport, start plot area 
            //7.  SvgStartCoordinateViewport, start coordinate area 
            //8.  SvgWriteAxes, create plot axes and scaling
            //9.  SvgWriteTac, plot time activity curves (tac) one by one
            //10. SvgEndCoordinateViewport, terminate coordinate area section
            //11. SvgWriteXTicks, write x axis ticks
            //12. SvgWriteYTicks, write y axis ticks
            //13. SvgEndPlotViewport, terminate plot area viewport
            //14. SvgClose, terminate the svg file

            int is_main_title = 0; if (main_title.Length > 0) is_main_title = 1;
            // Flags for SvgDefineViewports: 1 reserves a box for that title, 0 gives it zero size.
            int is_yaxis_title = 0; if (y_title.Length > 0) is_yaxis_title = 1;
            int is_xaxis_title = 0; if (x_title.Length > 0) is_xaxis_title = 1;
            // The legend area is never reserved, so the plot area runs to the right edge of the
            // canvas.
            int is_label_area = 0;

            //Set default values in case not specified
            width = 0;
            // Zero width and height make SvgInitiate leave out the width and height attributes, so
            // the picture scales to its container; the viewports are defined next, before
            // SvgInitiate, because it writes main_viewport's size into the root viewBox.
            height = 0;

            //Define the coordinate system for the viewport
            vp = SvgDefineViewports(0, 0, is_main_title, is_yaxis_title, is_xaxis_title, is_label_area, vp);

            //Initiate svg file with coordinate system
            SvgInitiate(sw, height, width, vp);

            //Create title boxes
            SvgCreateMainTitle(sw, main_title, "", vp);
            // Each title call writes nothing when its viewport flag (iss) is 0, so an empty title
            // produces no element.
            SvgCreateYAxisTitle(sw, y_title, vp);
            SvgCreateXAxisTitle(sw, x_title, vp);


            //Create time activity plot viewport that contains the plot items.
            SvgStartPlotViewport(sw, vp);

            //Coordinate system starts here
            SvgStartCoordinateViewport(sw, vp);
            //Write axes
            SvgWriteAxes(sw, vp);

            //Time activity curves
            string tac_id, tac_title;
            // Separate counters make ids unique per type, e.g. types LINE, SYMBOLS, LINE give
            // line_0, plot_0, line_1; these ids become the title element ids targeted by the hover
            // animation.
            int line_count = 0;
            int plot_count = 0;
            int plot_and_line_count = 0;

            // Series are written inside the coordinate viewport, after SvgWriteAxes, because
            // SvgWriteTac maps points with the origo and scale that SvgWriteAxes computes.
            for (int i = 0; i < plots.Length; i++)
            {
                tac_title = plots[i].plot_name;
                // Any type other than LINE or SYMBOLS, i.e. LINE_AND_SYMBOLS, gets the
                // plot_and_line prefix.
                switch (plots[i].plot_type)
                {
                    case PlotType.LINE:
                        tac_id = "line_" + line_count;
                        ++line_count;
                        break;
                    case PlotType.SYMBOLS:
                        tac_id = "plot_" + plot_count;
                        ++plot_count;
                        break;
                    default:
                        tac_id = "plot_and_line_" + plot_and_line_count;
                        ++plot_and_line_count;
                        break;
                }
                // Every per-series setting is passed through unchanged; an empty x array makes
                // SvgWriteTac return without writing a group.
                SvgWriteTac(sw, vp, plots[i].plot_type, tac_id, tac_title,
                            plots[i].plot_x_points, plots[i].plot_y_points,
                            plots[i].plot_color, plots[i].plot_symbol, plots[i].stroke_width);
            }
            //Coordinate system ends here
            SvgEndCoordinateViewport(sw);

            //Scaling
            SvgWriteXTicks(sw, vp);
            // Tick labels are written after the coordinate viewport is closed, so they sit in
            // plot-area space, where the coordinate box is offset by coordinate_area_viewport.x.
            SvgWriteYTicks(sw, vp);

            //End plot viewport
            SvgEndPlotViewport(sw, vp);


            //End svg file
            SvgClose(sw);
            // Closing the writer flushes the buffered text to the file.
            sw.Close();

            /*Program console output*/
            Console.WriteLine("SVG File Created SucacessFully");
        }
        /*
    	 * Read file 
    	 */
        public override void ReadFile()
        {
            throw new NotSupportedException("Reading SVG files is not supported");
        }

        #region SVG FUNCTIONS
        /*****************************************************
        * Functions for creating plot in Scalable Vector Graphics (SVG).
        ******************************************************/


        private void SvgCalculateAxes(Svg_viewports vp)
        {
            //Calculate x axis ticks, set max and min to rounded values
            double[] rang = AxisCheckRange(vp.x.min, vp.x.max);
            // AxisCheckRange may swap, widen or zero-anchor the range; the ticks below are based
            // on the adjusted ends.
            vp.x.min = rang[0];
            vp.x.max = rang[1];
            // Asks for at most 6 x intervals; AxisTickPositions may fit fewer and reports the real
            // count.
            vp.x.tick_nr = 6;
            // One slot more than tick_nr, because the tick loop can store a value at index tick_nr
            // before it stops.
            vp.x.tick = new double[vp.x.tick_nr + 1];
            int actual_nr;
            AxisTickPositions(vp.x.min, vp.x.max, vp.x.tick, vp.x.tick_nr,
                                     out actual_nr, out vp.x.tickscale, out vp.x.tick_decimals);
            // From here on tick_nr counts only the ticks that lie within the range, which is how
            // many labels the tick writers draw.
            vp.x.tick_nr = actual_nr;

            //Calculate y axis ticks, set max and min to rounded values
            rang = AxisCheckRange(vp.y.min, vp.y.max);
            vp.y.min = rang[0];
            vp.y.max = rang[1];
            // The y axis asks for up to 10 intervals, more than the x axis, and reuses the same
            // array-sizing rule.
            vp.y.tick_nr = 10;
            vp.y.tick = new double[vp.y.tick_nr + 1];
            AxisTickPositions(vp.y.min, vp.y.max, vp.y.tick, vp.y.tick_nr,
                                     out actual_nr, out vp.y.tickscale, out vp.y.tick_decimals);
            // Besides the count, tickscale (power of ten of the largest tick) and tick_decimals
            // are now set for label formatting and for SvgDefineViewports' left margin choice.
            vp.y.tick_nr = actual_nr;
        }

        /***************************************************
         * Adjust the range given by 'b' and 'e',
         * set a nice, larger range
         ***************************************************/
        private double[] AxisCheckRange(double b, double e)
        {
            // Returns {min, max} after four adjustments: ensure min < max, widen a near-zero
            // width, stretch an all-positive (or all-negative) range to zero when its width
            // exceeds 3.3 times its smaller magnitude, and pad very narrow ranges. For example,
            // 1..20 has width 19 > 3.3 and becomes 0..20, while 10..20 (width 10 < 33) is kept.
            double min = b;
            double max = e;
            double tmp;

            /*
             * Check order 
             */
            if (min >= max)
            {
                // Reversed input is swapped, so 5..2 becomes 2..5.
                if (min > max)
                {
                    tmp = max;
                    max = min;
                    min = tmp;
                }
                else
                {
                    // Equal ends at zero, as with all-zero data, become -1..1 so the axis has a
                    // width to divide.
                    if (min == 0.0)
                    {
                        min = -1.0;
                        max = 1.0;
                    }
                    else if (min < 0)
                    {
                        min = 2;
                        max = 0;
                    }
                    else
                    {
                        min = 0;
                        max = 2;
                    }
                }
            }

            /*
             * Check distance small (<1e-98)
             */
            if ((max - min) < 1e-98)
            {
                // A width below 1e-98 is opened up by moving each end outward by 1e-98 or snapping
                // it to zero.
                if (min >= 1e-98 || min < 0)
                    min -= 1e-98;
                else
                    min = 0;

                if (max <= -1e-98 || max > 0)
                    max += 1e-98;
                else if (max < 0)
                    max = 0;
            }

            /*
             * Check relative distance
             */
            if ((min > 0.0) && (max > 0.0) && ((max - min) > 3.3 * (min)))
                min = 0.0;      // zero;
            else if ((min < 0.0) && (max < 0.0) && ((max - min) > -3.3 * (max)))
                max = 0.0;      // zero;

            /*
             * Check relative is so short that the y axis will be shown. Add about 5% to range. 
             */
            tmp = (max - min) * 2.0 / (Math.Abs(max) + Math.Abs(min));
            // tmp is the width relative to the mean magnitude; below 1% (e.g. 100..100.5 gives
            // about 0.005) each end is padded.
            if (tmp < 0.01)
            {
                // This simplifies to 0.25% of (|max| + |min|) per end; for 100..100.5 that is
                // about 0.501, giving about 99.499..101.001, with an end snapped to 0 instead when
                // the padding would carry it across zero.
                tmp = 0.5 * (max - min) * 0.01 / tmp;
                if (min >= 0.0 && min <= tmp)
                    min = 0.0;
                else
                    min -= tmp;
                if (max <= 0.0 && max >= -tmp)
                    max = 0.0;
                else
                    max += tmp;
            }

            // Returned as a two-element array; callers read index 0 as min and index 1 as max.
            double[] r = { min, max };
            return r;
        }

        /***************************************************
         * Calculate how many ticks there is space for and create tick marks.
         ***************************************************/
        private void AxisTickPositions(double begin, double end, double[] ticks, int tick_nr,
            out int actual_tick_nr, out double scale_factor, out int tick_decimals)
        {
            // Fills ticks with evenly spaced values that are 1, 2 or 5 times a power of ten,
            // starting at the first multiple at or above begin. For 0..87 with tick_nr 6: 87/6 =
            // 14.5 scales to 1.45 times 10, rounds up to 2, so the step is 20 and the ticks are 0,
            // 20, 40, 60, 80.
            int tick_nr_c;
            double tickscale_c;

            double dist, first;
            double log_d;
            double round_to, scale;

            // Sentinel values so both out parameters are assigned on every path, including the
            // throw below.
            scale_factor = double.MinValue;
            tick_decimals = int.MinValue;

            // A null array or a zero request leaves nothing to fill.
            if (ticks == null || tick_nr < 1)
            {
                throw new JALTETORException("ticks must contain more than 0 values");
            }

            // An empty or reversed range yields no ticks; the tick writers then return without
            // drawing.
            if (end <= begin)
            {
                actual_tick_nr = 0;
                scale_factor = 1.0;
                tick_decimals = 0;
                return;
            }

            // Raw step for the requested count; it is then normalised into (0.5, 5] with the
            // matching power of ten kept in scale.
            dist = (end - begin) / tick_nr;

            /***************************************************
             * Calculate how the ticks can be scaled automatically
             ***************************************************/
            scale = 1.0;
            // Small steps are scaled up, e.g. 0.0083 becomes 0.83 with scale 0.01.
            while (dist <= 0.5)
            {
                dist *= 10.0;
                scale /= 10.0;
            }
            while (dist > 5.0)
            {
                dist /= 10.0;
                scale *= 10.0;
            }
            // Rounds the step up to 1, 2 or 5, so ticks are never closer than requested and may be
            // up to 2.5 times farther apart.
            if (dist < 1.0)
                dist = 1.0;     /* dist is between 1 and 5 */
            else if (dist < 2.0)
                dist = 2.0;    /* modify dist so ticks are multiple of 1,2 or 5 */
            else
                dist = 5.0;

            /***************************************************
             * Calculate round_to to make all ticks "nice" numbers
             ***************************************************/
            log_d = Math.Log10(scale);
            // log_d is the power of ten of the step, used below to work out how many decimals
            // labels need.
            round_to = dist * scale;

            /***************************************************
             * Calculate tick positions
             ***************************************************/
            tick_nr_c = 0;
            // First tick at the smallest multiple of the step not below begin, e.g. begin 0.3 and
            // step 0.2 give 0.4.
            ticks[tick_nr_c] = round_to * Math.Ceiling(begin / round_to);
            // The 1e-5 slack lets a tick that lands on end through rounding error (0.01 times 5
            // against 0.05) still count, and the count check keeps writes within the tick_nr + 1
            // slots.
            while ((ticks[tick_nr_c]) <= (end + (end - begin) * 1e-5) && tick_nr_c < tick_nr)
            {
                ++tick_nr_c;
                ticks[tick_nr_c] = ticks[0] + round_to * tick_nr_c;
            }

            // The loop stores one value past the last accepted tick, so the count is the index
            // where it stopped, e.g. 5 for 0..87 (ticks[5] = 100 is not used).
            actual_tick_nr = tick_nr_c;

            /*
             * Estimate decimals needed
             */
            if ((scale_factor != double.NaN) || (tick_decimals != double.NaN))
            {
                // Of the first and last accepted ticks, the one with the larger magnitude sets the
                // label scale.
                if (Math.Abs(ticks[0]) > Math.Abs(ticks[actual_tick_nr - 1]))
                {
                    first = ticks[0];
                }
                else
                {
                    first = ticks[actual_tick_nr - 1];
                }

                tickscale_c = 0;
                // Counts the power of ten of that tick: 80 gives 1, 0.05 gives -2.
                while (Math.Abs(first) < 1.0e+0)
                {
                    first = first * 10.0;
                    tickscale_c--;
                }
                while (Math.Abs(first) >= 1.0e+1)
                {
                    first = first / 10.0;
                    tickscale_c++;
                }
                // Decimals are one more than the gap between the tick's power and the step's
                // power: for 0..0.05 with step 0.01, 1 + (-2 - (-2)) = 1, and for 0..87 with step
                // 20, 1 + (1 - 1) = 1.
                if (tick_decimals != double.NaN)
                    tick_decimals = (int)(1 + (tickscale_c - log_d));
                if (scale_factor != double.NaN)
                    scale_factor = tickscale_c;
            }
        }

        /***************************************************
        * Write svg viewports positions and sizes.
        * Write is_axis, arguments indicate if title shall be created.
        ***************************************************/
        private Svg_viewports SvgDefineViewports(int main_viewport_width, int main_viewport_height,
                                            int is_main_title, int is_yaxis_title,
                                            int is_xaxis_title, int is_label_area, Svg_viewports v_ports)
        {
            // Lays out the canvas in integer units, so every division truncates. With all three
            // titles on a 1000 by 1000 canvas: main title height 83, x title height 55 at y 945, y
            // title width 55, plot area 945 by 862 at (55, 83), coordinate area 756 by 818 offset
            // 189, and tick font size 30.
            int min_width = 1000, min_height = 1000;

            /* Look for memory fault */
            if (v_ports == null)
            {
                // The viewport object passed in is also returned, so the caller's reference and
                // the result are the same instance.
                throw new JALTETORException("Viewport is null");
            }

            Svg_viewports vp = v_ports;

            /* Init viewports to a size left corner position*/
            vp.main_viewport.iss = 1;
            // The main viewport always sits at the origin; each other box is placed relative to
            // it.
            vp.main_viewport.x = vp.main_viewport.y = 0;
            // Width and height below 1 fall back to 1000; WriteFile always passes 0.
            if (main_viewport_width < 1)
                vp.main_viewport.w = min_width;
            if (main_viewport_height < 1)
                vp.main_viewport.h = min_height;

            /* Set main title viewport size */
            if (is_main_title == 0)
            {
                vp.main_title_viewport.iss = 0;
                vp.main_title_viewport.x = vp.main_title_viewport.y = 0;
                vp.main_title_viewport.w = vp.main_title_viewport.h = 0;
                vp.main_title_viewport.chr_size = 0;
            }
            else
            {
                vp.main_title_viewport.iss = 1;
                vp.main_title_viewport.x = vp.main_title_viewport.y = 0;
                vp.main_title_viewport.w = vp.main_viewport.w;
                // The title height derives from the canvas width (1000 / 12 = 83), with text sized
                // at half of it (41).
                vp.main_title_viewport.h = vp.main_viewport.w / 12;
                vp.main_title_viewport.chr_size = 5 * vp.main_title_viewport.h / 10;
            }

            /* Set x-axis title viewport size */
            if (is_xaxis_title == 0)
            {
                vp.xaxis_title_viewport.iss = 0;
                vp.xaxis_title_viewport.x = 0;
                // A hidden x title still gets zero height, so the height subtractions below stay
                // valid.
                vp.xaxis_title_viewport.y = vp.main_title_viewport.h;
                vp.xaxis_title_viewport.w = vp.main_title_viewport.w;
                vp.xaxis_title_viewport.h = 0;
                vp.xaxis_title_viewport.chr_size = 0;
            }
            else
            {
                vp.xaxis_title_viewport.iss = 1;
                vp.xaxis_title_viewport.x = 0;
                vp.xaxis_title_viewport.w = vp.main_viewport.w;
                // The x title strip sits at the bottom: height 1000 / 18 = 55, top at 1000 - 55 =
                // 945.
                vp.xaxis_title_viewport.h = vp.main_viewport.h / 18;
                vp.xaxis_title_viewport.y = vp.main_viewport.h - vp.xaxis_title_viewport.h; //From bottom
                vp.xaxis_title_viewport.chr_size = 7 * vp.xaxis_title_viewport.h / 10;
            }

            /* Set y-axis title viewport size */
            if (is_yaxis_title == 0)
            {
                vp.yaxis_title_viewport.iss = 0;
                vp.yaxis_title_viewport.x = 0;
                vp.yaxis_title_viewport.y = vp.main_title_viewport.h;
                vp.yaxis_title_viewport.w = 0;
                vp.yaxis_title_viewport.h = vp.main_viewport.h - vp.main_title_viewport.h - vp.xaxis_title_viewport.h;
                vp.yaxis_title_viewport.chr_size = 0;
            }
            else
            {
                vp.yaxis_title_viewport.iss = 1;
                vp.yaxis_title_viewport.x = 0;
                vp.yaxis_title_viewport.y = vp.main_title_viewport.h;
                // The y title strip on the left is 55 wide and spans the height between the main
                // title and the x title.
                vp.yaxis_title_viewport.w = vp.main_viewport.w / 18;
                vp.yaxis_title_viewport.h = vp.main_viewport.h - vp.main_title_viewport.h - vp.xaxis_title_viewport.h;
                // Both axis titles share the x title's text size when it exists, so they match.
                if (vp.xaxis_title_viewport.iss != 0)
                {
                    vp.yaxis_title_viewport.chr_size = vp.xaxis_title_viewport.chr_size;
                }
                else
                {
                    vp.yaxis_title_viewport.chr_size = 7 * vp.yaxis_title_viewport.w / 10;
                }
            }

            /* Set label area viewport size */
            if (is_label_area == 0)
            {
                vp.label_area_viewport.iss = 0;
                // With no legend the label area has zero width at the right edge, so the plot area
                // takes the full remaining width.
                vp.label_area_viewport.x = vp.main_viewport.w;
                vp.label_area_viewport.y = vp.main_title_viewport.h;
                vp.label_area_viewport.w = 0;
                vp.label_area_viewport.h = vp.main_viewport.h - vp.main_title_viewport.h - vp.xaxis_title_viewport.h;
            }
            else
            {
                vp.label_area_viewport.iss = 1;
                // A legend would take the right quarter of the canvas.
                vp.label_area_viewport.x = 3 * vp.main_viewport.w / 4;
                vp.label_area_viewport.y = vp.main_title_viewport.h;
                vp.label_area_viewport.w = vp.main_viewport.w - vp.label_area_viewport.x;
                vp.label_area_viewport.h = vp.main_viewport.h - vp.main_title_viewport.h - vp.xaxis_title_viewport.h;
            }

            /* Set plot area viewport size */
            vp.plot_area_viewport.iss = 1;
            // The plot area starts right of the y title strip and below the main title; its size
            // is whatever the title boxes leave.
            vp.plot_area_viewport.x = vp.yaxis_title_viewport.w;
            vp.plot_area_viewport.y = vp.main_title_viewport.h;
            vp.plot_area_viewport.w = vp.main_viewport.w - vp.yaxis_title_viewport.w - vp.label_area_viewport.w;
            vp.plot_area_viewport.h = vp.main_viewport.h - vp.main_title_viewport.h - vp.xaxis_title_viewport.h;

            /* Set coordinate area viewport size */
            vp.coordinate_area_viewport.iss = 1;
            // Reads y.tickscale from SvgCalculateAxes, so that must run first; a nonzero power of
            // ten gets a fifth of the plot width for y labels, otherwise a tenth.
            if (vp.y.tickscale == 0.0)
                vp.coordinate_area_viewport.x = vp.plot_area_viewport.w / 10;
            else
                vp.coordinate_area_viewport.x = vp.plot_area_viewport.w / 5;
            vp.coordinate_area_viewport.y = 0;
            // The coordinate area is flush right in the plot area, so its x offset equals the left
            // label gap used by the tick writers.
            vp.coordinate_area_viewport.w = vp.plot_area_viewport.w - vp.coordinate_area_viewport.x;
            // The bottom twentieth of the plot area is left free for x tick marks and labels, e.g.
            // 862 gives 818 and a 44-unit gap.
            vp.coordinate_area_viewport.h = 19 * vp.plot_area_viewport.h / 20;
            // Tick font size is 67% of that bottom gap rounded up, e.g. ceil(0.67 * 44) = 30.
            vp.plot_area_viewport.chr_size = vp.coordinate_area_viewport.chr_size = (int)Math.Ceiling(0.67 * (vp.plot_area_viewport.h - vp.coordinate_area_viewport.h));

            // Same object as v_ports, returned for the caller's assignment.
            return vp;
        }

        /***************************************************
        * Initiate file. Write svg tags and includes 
        * coordinate system viewport with origo in top left corner.
        * 'height' and 'width' are size of svg file when displaying on browser.
        ***************************************************/
        private void SvgInitiate(StreamWriter fp, double height, double width, Svg_viewports vp)
        {
            /* Look for memory fault */
            if (fp == null || vp == null)
            {
                // Writes the XML declaration and the opening root svg tag, leaving the element
                // open until SvgClose.
                throw new JALTETORException("Streamwriter or viewport null");
            }
            // A viewport narrower or shorter than 3 units is rejected before anything is written.
            if (vp.main_viewport.w < 3 || vp.main_viewport.h < 3)
            {
                throw new JALTETORException("Viewport height or width too low");
            }

            /* Write svg header */
            fp.WriteLine("<?xml version=\"1.0\"?>");
            // The xlink namespace is needed by the use, tref and set elements written later.
            fp.WriteLine("<svg version=\"1.1\" baseProfile=\"full\"");
            fp.WriteLine("     xmlns=\"http://www.w3.org/2000/svg\"");
            fp.WriteLine("     xmlns:xlink=\"http://www.w3.org/1999/xlink\"");
            fp.WriteLine("     xmlns:ev=\"http://www.w3.org/2001/xml-events\"");
            // The viewBox uses the layout's units, so every nested viewport coordinate is on the
            // same 1000 by 1000 scale.
            fp.WriteLine("     viewBox=\"0 0 " + vp.main_viewport.w + " " + vp.main_viewport.h + "\"");
            fp.Write("     preserveAspectRatio=\"xMinYMin meet\"");
            // Physical size in centimetres only when positive; Replace turns a culture decimal
            // comma into the dot SVG expects.
            if (width > 0)
                fp.WriteLine(("\n      width=\"" + width + "cm\"").Replace(',', '.'));
            if (height > 0)
                fp.Write(("      height=\"" + height + "cm\"").Replace(',', '.'));
            // Closes the start tag whether or not width and height were written.
            fp.WriteLine(">");
        }

        /***************************************************
        * Create main title viewport.
        ***************************************************/
        private void SvgCreateMainTitle(StreamWriter fp, string main_title_text, string sub_title_text, Svg_viewports vp)
        {
            // chr_size and fontsize here hold baseline y positions for the title and subtitle, not
            // sizes; the font sizes come from the viewport's chr_size.
            double fontsize;
            double chr_size;

            // A hidden main title (iss 0) writes nothing.
            if (vp.main_title_viewport.iss != 0)
            {
                if (fp == null)
                {
                    throw new JALTETORException("Filestream was closed too early");
                }
                fp.WriteLine("\n   <!-- Main title viewport -->");
                fp.WriteLine("  <svg x=\"" + vp.main_title_viewport.x + "px\" y=\"" + vp.main_title_viewport.y + "px\" width=\"" + vp.main_title_viewport.w + "px\" height=\"" + vp.main_title_viewport.h + "\"");
                fp.WriteLine("      viewBox=\"0 0 " + vp.main_title_viewport.w + " " + vp.main_title_viewport.h + "\"");
                fp.Write("      preserveAspectRatio=\"xMidYMid meet\"");
                fp.WriteLine(">");
                if (main_title_text.Length > 0)
                {
                    if (sub_title_text.Length == 0)
                    {
                        // With a title and no subtitle, the title baseline is at three quarters of
                        // the box height (62.25 for 83) and the empty subtitle at the bottom.
                        chr_size = 3.0 / 4 * vp.main_title_viewport.h;
                        fontsize = vp.main_title_viewport.h;
                    }
                    else
                    {
                        chr_size = 0.52 * vp.main_title_viewport.h;
                        fontsize = 0.90 * vp.main_title_viewport.h;
                    }
                }
                else
                {
                    if (sub_title_text.Length == 0)
                    {
                        chr_size = 1.0 / 2 * vp.main_title_viewport.h;
                        fontsize = vp.main_title_viewport.h;
                    }
                    else
                    {
                        chr_size = 0;
                        fontsize = 0.4 * vp.main_title_viewport.h;
                    }
                }
                // The text is centred horizontally at half the box width with text-anchor middle.
                fp.WriteLine(("    <text x=\"" + vp.main_title_viewport.w / 2 + "\" y=\"" + chr_size + "\"").Replace(',', '.'));
                fp.Write("        font-family=\"Verdana\"");
                fp.Write(" text-anchor=\"middle\"");
                fp.Write(" font-size=\"" + vp.main_title_viewport.chr_size + "\"");
                fp.Write(" fill=\"black\"");
                fp.WriteLine(">");
                // SecurityElement.Escape replaces XML special characters so the title cannot break
                // the markup.
                fp.WriteLine("      " + SecurityElement.Escape(main_title_text));
                fp.WriteLine("    </text>");

                /* Sub title */
                fp.WriteLine(("    <text x=\"" + vp.main_title_viewport.w / 2 + "\" y=\"" + fontsize + "\"").Replace(',', '.'));
                fp.Write("        font-family=\"Verdana\"");
                fp.Write(" text-anchor=\"middle\"");
                fp.Write((" font-size=\"" + 2 * vp.main_title_viewport.chr_size / 3 + "\"").Replace(',', '.'));
                fp.Write(" fill=\"black\"");
                fp.WriteLine(">");
                fp.WriteLine("      " + SecurityElement.Escape(sub_title_text));
                fp.WriteLine("    </text>");

                // Closes the nested svg opened for the title box.
                fp.WriteLine("  </svg>");
            }
        }

        /***************************************************
        * Create x axis title viewport.
        ***************************************************/
        private void SvgCreateXAxisTitle(StreamWriter fp, string title_text, Svg_viewports vp)
        {
            // Writes nothing when the x title box is hidden.
            if (vp.xaxis_title_viewport.iss != 0)
            {
                if (fp == null)
                {
                    throw new JALTETORException("Filestream was closed too early");
                }

                fp.WriteLine("\n  <!-- X axis title viewport -->");
                fp.WriteLine("  <svg x=\"" + vp.xaxis_title_viewport.x + "px\" y=\"" + vp.xaxis_title_viewport.y + "px\" width=\"" + vp.xaxis_title_viewport.w + "px\" height=\"" + vp.xaxis_title_viewport.h + "\"");
                fp.WriteLine("      viewBox=\"0 0 " + vp.xaxis_title_viewport.w + " " + vp.xaxis_title_viewport.h + "\"");
                fp.Write("      preserveAspectRatio=\"xMidYMid meet\"");
                fp.WriteLine(">");
                // Baseline at three quarters of the strip height, centred horizontally.
                fp.WriteLine(("    <text x=\"" + vp.xaxis_title_viewport.w / 2 + "\" y=\"" + 3.0 / 4 * vp.xaxis_title_viewport.h + "\"").Replace(',', '.'));
                fp.Write("        font-family=\"Verdana\"");
                fp.Write(" text-anchor=\"middle\"");
                fp.Write(" font-size=\"" + vp.xaxis_title_viewport.chr_size + "\"");
                fp.Write(" fill=\"black\"");
                fp.WriteLine(">");
                fp.WriteLine("      " + SecurityElement.Escape(title_text));
                fp.WriteLine("    </text>");
                fp.WriteLine("  </svg>");
            }
        }

        /***************************************************
        * Create y axis title viewport
        ***************************************************/
        private void SvgCreateYAxisTitle(StreamWriter fp, string title_text, Svg_viewports vp)
        {
            // The centre point is needed twice: for placing the text and as the rotation pivot.
            double centre_x, centre_y;

            if (vp.yaxis_title_viewport.iss != 0)
            {
                if (fp == null)
                {
                    throw new JALTETORException("Filestream was closed too early");
                }

                fp.WriteLine("\n  <!-- Y axis title viewport -->");
                fp.WriteLine("  <svg x=\"" + vp.yaxis_title_viewport.x + "px\" y=\"" + vp.yaxis_title_viewport.y + "px\" width=\"" + vp.yaxis_title_viewport.w + "px\" height=\"" + vp.yaxis_title_viewport.h + "\"");
                fp.WriteLine("      viewBox=\"0 0 " + vp.yaxis_title_viewport.w + " " + vp.yaxis_title_viewport.h + "\"");
                fp.Write("      preserveAspectRatio=\"xMidYMid meet\"");
                fp.WriteLine(">");
                // Text centre at three quarters of the strip width and half its height, e.g.
                // (41.25, 431) for a 55 by 862 strip.
                centre_x = 3.0 / 4 * vp.yaxis_title_viewport.w;
                centre_y = 1.0 / 2 * vp.yaxis_title_viewport.h;
                fp.WriteLine(("    <text x=\"" + centre_x + "\" y=\"" + centre_y + "\"").Replace(',', '.'));
                fp.Write("        font-family=\"Verdana\"");
                fp.Write(" text-anchor=\"middle\"");
                fp.Write(" font-size=\"" + vp.yaxis_title_viewport.chr_size + "\"");
                fp.Write(" fill=\"black\"");
                // Rotating by 270 degrees around the text centre makes the title read bottom to
                // top without moving it.
                fp.Write(" transform=\"rotate(270," + centre_x.ToString().Replace(',', '.') + "," + centre_y.ToString().Replace(',', '.') + ")\"");
                fp.WriteLine(">");
                fp.WriteLine("      " + SecurityElement.Escape(title_text));
                fp.WriteLine("    </text>");
                fp.WriteLine("  </svg>");
            }
        }

        /***************************************************
        * Start plot area viewport. 
        * Define symbols that are plotted at tac points.
        ***************************************************/
        private void SvgStartPlotViewport(StreamWriter fp, Svg_viewports vp)
        {

            // Opens the plot-area svg, which stays open while the coordinate area, curves and tick
            // labels are written and is closed by SvgEndPlotViewport.
            if (fp == null)
            {
                throw new JALTETORException("Filestream was closed too early");
            }

            fp.WriteLine("\n  <!-- Plot area viewport -->");
            fp.Write("  <svg");
            // The plot area's own viewBox means everything inside uses coordinates relative to its
            // top-left corner.
            fp.WriteLine(" x=\"" + vp.plot_area_viewport.x + "px\" y=\"" + vp.plot_area_viewport.y + "px\" width=\"" + vp.plot_area_viewport.w + "px\" height=\"" + vp.plot_area_viewport.h + "\"");
            fp.WriteLine("      viewBox=\"0 0 " + vp.plot_area_viewport.w + " " + vp.plot_area_viewport.h + "\"");
            fp.Write("      preserveAspectRatio=\"xMidYMid meet\"");
            fp.WriteLine(">");

            /* Define symbols */
            SvgDefineSymbols(fp);
        }

        /***************************************************
        * End plot area viewport
        ***************************************************/
        private void SvgEndPlotViewport(StreamWriter fp, Svg_viewports vp)
        {
            // Writes the hover title text, then closes the plot-area svg.
            if (fp == null)
            {
                throw new JALTETORException("Filestream was closed too early");
            }

            /* End display plot title */
            fp.Write("\n<text x=\"" + (0.5 * vp.plot_area_viewport.w).ToString().Replace(',', '.') + "px\"" +
                           " y=\"" + vp.coordinate_area_viewport.chr_size + "px\"" +
                           " font-size=\"" + (0.8 * vp.coordinate_area_viewport.chr_size).ToString().Replace(',', '.') + "px\"" +
                           " fill=\"black\">");
            // The tref with id title starts pointing at an empty reference; each curve's set
            // element retargets it to that curve's title on mouseover, so the hovered series name
            // appears at the top of the plot.
            fp.Write("<tref id=\"title\" xlink:href=\"#\">");
            fp.WriteLine("</tref></text>");

            /* End plot area viewport */
            fp.WriteLine("  </svg>");
        }


        /***************************************************
        * Start coordinate area viewport. 
        * Write section starting tag for the svg plot coordinate viewport.
        ***************************************************/
        private void SvgStartCoordinateViewport(StreamWriter fp, Svg_viewports vp)
        {
            // Opens the coordinate-area svg, in whose space the frame, zero lines and curves are
            // drawn.
            if (fp == null)
            {
                throw new JALTETORException("Filestream was closed too early");
            }

            fp.WriteLine("\n  <!-- Coordinate area viewport -->");
            // Its origin is the coordinate area's top-left, so curve points need no offset here.
            fp.WriteLine("  <svg x=\"" + vp.coordinate_area_viewport.x + "px\" y=\"" + vp.coordinate_area_viewport.y + "px\" width=\"" + vp.coordinate_area_viewport.w + "px\" height=\"" + vp.coordinate_area_viewport.h + "\"");
            fp.WriteLine("      viewBox=\"0 0 " + vp.coordinate_area_viewport.w + " " + vp.coordinate_area_viewport.h + "\"");
            fp.WriteLine("      preserveAspectRatio=\"xMidYMid meet\">");
        }

        /***************************************************
        * Write End tag 'svg' of the section started in 'SvgStartCoordinateViewport'
        ***************************************************/
        private void SvgEndCoordinateViewport(StreamWriter fp)
        {
            // Closes the coordinate-area svg; later tick output is again in plot-area space.
            if (fp == null)
            {
                throw new JALTETORException("Filestream was closed too early");
            }

            fp.WriteLine("  </svg>\n");
        }

        /***************************************************
        * Defines symbols that are plotted at tac points.
        * A symbol can be referred to with the tag:, exmple x and y are used to 
        * position the symbol at a tac point e (symbol 'rect')
        *    <use xlink:href="#sym-rect" x="e.g. 5.0" y="e.g. 5.0" width="e.g. 2.0" height="e.g. 2.0" />
        ***************************************************/
        private void SvgDefineSymbols(StreamWriter fp)
        {
            // Seven reusable symbols, each drawn in a 120 by 120 box; SvgWriteTac refers to them
            // by these ids, so any renamed id must change there too.
            fp.WriteLine("  <defs>");
            // preserveAspectRatio keeps the shape undistorted when a use element sizes it.
            fp.WriteLine("    <symbol id=\"sym-rect\" viewBox=\"0 0 120 120\" preserveAspectRatio=\"xMinYMin meet\" >");
            fp.WriteLine("      <rect x=\"10\" y=\"10\" width=\"100\" height=\"100\" />");
            fp.WriteLine("    </symbol>");
            fp.WriteLine("    <symbol id=\"sym-circ\" viewBox=\"0 0 120 120\" preserveAspectRatio=\"xMinYMin meet\" >");
            fp.WriteLine("      <circle cx=\"60\" cy=\"60\" r=\"50\" />");
            fp.WriteLine("    </symbol>");
            fp.WriteLine("    <symbol id=\"sym-uptr\" viewBox=\"0 0 120 120\" preserveAspectRatio=\"xMinYMin meet\" >");
            fp.WriteLine("      <polygon points=\" 10 103, 110 103, 60 17 \" />");
            fp.WriteLine("    </symbol>");
            fp.WriteLine("    <symbol id=\"sym-dotr\" viewBox=\"0 -0 120 120\" preserveAspectRatio=\"xMinYMin meet\" >");
            fp.WriteLine("      <polygon points=\" 10 17, 110 17, 60 103 \" />");
            fp.WriteLine("    </symbol>");
            fp.WriteLine("    <symbol id=\"sym-letr\" viewBox=\"0 0 120 120\" preserveAspectRatio=\"xMinYMin meet\" >");
            fp.WriteLine("      <polygon points=\" 103 10, 103 110, 17 60 \" />");
            fp.WriteLine("    </symbol>");
            fp.WriteLine("    <symbol id=\"sym-ritr\" viewBox=\"0 0 120 120\" preserveAspectRatio=\"xMinYMin meet\" >");
            fp.WriteLine("      <polygon points=\" 17 10, 17 110, 103 60 \" />");
            fp.WriteLine("    </symbol>");
            fp.WriteLine("    <symbol id=\"sym-diam\" viewBox=\"0 0 120 120\" preserveAspectRatio=\"xMinYMin meet\" >");
            fp.WriteLine("      <polygon points=\" 60 10, 110 60, 60 110, 10 60 \" />");
            fp.WriteLine("    </symbol>");
            fp.WriteLine("  </defs>");
        }



        /***************************************************
        * Create axes lines and scale - set scale and set origo in svg file.
        * The scale factor is calculated.
        ***************************************************/
        private void SvgWriteAxes(StreamWriter fp, Svg_viewports vp)
        {
            // Draws the frame and any zero lines and stores scale and origo on both axes for
            // SvgWriteTac and the tick writers, so it must run before them.
            double width;
            int TAC_BORDER_LINE_WIDTH = 2;
            int AXIS_LINE_WIDTH = 1;

            if (fp == null)
            {
                throw new JALTETORException("Filestream was closed too early");
            }
            /* Check invalid range */
            if (vp.x.min >= vp.x.max || vp.y.min >= vp.y.max)
            {
                // A zero or negative range would give an infinite or negative scale below.
                throw new JALTETORException("Invalid plot range");
            }
            /***************************************************
             * Add lines at the edges of the plot viewport.
             ***************************************************/
            fp.WriteLine("    <polyline fill=\"none\" stroke=\"black\" stroke-width=\"" + TAC_BORDER_LINE_WIDTH + "\"");
            // Corners are inset by half the line width (1 unit), so the 2-unit stroke stays inside
            // the viewport.
            fp.WriteLine("      points=\"" + (TAC_BORDER_LINE_WIDTH / 2) + "," + (TAC_BORDER_LINE_WIDTH / 2) + //(top left corner)
                            " " + (TAC_BORDER_LINE_WIDTH / 2) + "," + (vp.coordinate_area_viewport.h - TAC_BORDER_LINE_WIDTH / 2) + //(bottom left corner)
                            " " + (vp.coordinate_area_viewport.w - TAC_BORDER_LINE_WIDTH / 2) + "," + (vp.coordinate_area_viewport.h - TAC_BORDER_LINE_WIDTH / 2) + //(bottom right corner)
                            " " + (vp.coordinate_area_viewport.w - TAC_BORDER_LINE_WIDTH / 2) + "," + (TAC_BORDER_LINE_WIDTH / 2) + //(top right corner)
                            " " + (TAC_BORDER_LINE_WIDTH / 2) + "," + (TAC_BORDER_LINE_WIDTH / 2) + //(top left corner)
                            "\" />");

            /***************************************************
             * Calculate axis range in pix for selecting visible plot range
             ***************************************************/
            vp.x.upper_margin = (int)(0.080 * vp.coordinate_area_viewport.w);
            // Margins of 8% of the width and 4% of the height leave space beyond the axis maximum,
            // e.g. 60 and 32 units for a 756 by 818 area.
            vp.y.upper_margin = (int)(0.040 * vp.coordinate_area_viewport.h);

            /***************************************************
             * Calculate the scale of the plot
             ***************************************************/
            width = vp.coordinate_area_viewport.w - vp.x.upper_margin;
            // Units per data unit, e.g. (756 - 60) / 87 = 8 for a 0..87 range.
            vp.x.scale = width / (vp.x.max - vp.x.min);
            width = vp.coordinate_area_viewport.h - vp.y.upper_margin;
            vp.y.scale = width / (vp.y.max - vp.y.min);

            /***************************************************
             * Calculate position for origo
             ***************************************************/
            vp.x.origo = -vp.x.scale * vp.x.min;
            // Pixel position of data value 0; for a range starting at 0 this is 0.
            vp.y.origo = -vp.y.scale * vp.y.min;

            /***************************************************
             * Add line for X=0
             ***************************************************/
            if (vp.x.origo > 0.0 && vp.x.origo < vp.coordinate_area_viewport.w)
            {
                // The x = 0 line is drawn only when zero falls strictly inside the area, so a
                // range starting at 0 leaves it to the frame.
                fp.WriteLine("    <line fill=\"none\" stroke=\"black\" stroke-width=\"" + AXIS_LINE_WIDTH + "\"");
                fp.WriteLine(("      x1=\"" + vp.x.origo + "\" x2=\"" + vp.x.origo + "\" y1=\"0\" y2=\"" + vp.coordinate_area_viewport.h + "\" />").Replace(',', '.'));
            }

            /***************************************************
             * Add line for Y=0
             ***************************************************/
            if (vp.y.origo > 0.0 && vp.y.origo < vp.coordinate_area_viewport.h)
            {
                // SVG y grows downward, so the y = 0 line is drawn at height minus origo.
                fp.WriteLine("    <line fill=\"none\" stroke=\"black\" stroke-width=\"" + AXIS_LINE_WIDTH + "\"");
                fp.WriteLine(("      x1=\"0\" x2=\"" + vp.coordinate_area_viewport.w + "\" y1=\"" + (vp.coordinate_area_viewport.h - vp.y.origo) + "\" y2=\"" + (vp.coordinate_area_viewport.h - vp.y.origo) + "\" />").Replace(',', '.'));
            }
        }

        /***************************************************
        * Create plot area and write each point of the tac curve.
        * Set color, symbol and symbol size.
        ***************************************************/
        private void SvgWriteTac(StreamWriter fp, Svg_viewports vp, PlotType plot_type, string tac_id,
                                      string tac_title, double[] x, double[] y, Color c, SvgSymbolType symbol_type, double stroke_width)
        {
            // Writes one series as an SVG group carrying its colour and hover title, then its
            // polyline and/or one symbol per point, depending on plot_type.
            int i, j;
            double pix_x, pix_y, pix_w, pix_h;
            // Fixed symbol sizes: 12 for circles and 14 for triangles and diamonds; rectangles use
            // stroke_width instead.
            double pix_size_sq = 12.0;
            double pix_size_tri = 14.0;
            // Rectangle size and the base for the group's stroke width.
            double pix_w_b = stroke_width;         // border line width
            // A colour made from ARGB values has no name, so it is written as #rrggbb.
            string c_name = c.IsNamedColor ? c.Name.ToLower() : "#" + (c.ToArgb() & 0xFFFFFF).ToString("x6");

            // Stops before writing anything when the writer is null.
            if (fp == null)
            {
                throw new JALTETORException("Filestream was closed too early");
            }

            // An empty series produces no group at all, not even its hover title.
            if (x.Length < 1)
                return;

            // Rejects colour strings shorter than two characters.
            if (c_name == null || c_name.ToString().Length < 2)
            {
                throw new JALTETORException("Invalid color");
            }

            /***************************************************
            * Sets the coordinate viewport to a group of items coresponding 
            * to either a line or a symbol. Also a line title which
            * will appear as a tool tip is set. 
            ***************************************************/
            fp.WriteLine("\n    <!-- " + tac_id + " : " + tac_title + " -->");
            // Stroke and fill are set once on the group and inherited by the polyline and every
            // symbol.
            fp.Write("    <g stroke=\"" + c_name + "\"");
            // Quarter of stroke_width, e.g. 10 gives 2.5; Replace keeps a dot as the decimal
            // separator.
            fp.Write(" stroke-width=\"" + (0.25 * pix_w_b).ToString().Replace(',', '.') + "\"");
            fp.Write(" fill=\"" + c_name + "\"");
            fp.Write(" fill-opacity=\"0.67\"");
            fp.Write(" xlink:title=\"" + SecurityElement.Escape(tac_title) + "\"");
            fp.WriteLine(">");

            /***************************************************
            * Prepares a title by using the id element. So the line
            * is given a name.
            ***************************************************/
            fp.Write("      <title id=\"" + tac_id + "\">");
            // The title text is escaped here too, since series names go into XML.
            fp.Write(SecurityElement.Escape(tac_title));
            fp.WriteLine("</title>");

            // Show active tool tip id in the "title" as the mouse moves over each crve.
            fp.Write("      <set xlink:href=\"#title\" attributeType=\"XML\" attributeName=\"xlink:href\" begin=\"mouseover\" end=\"mouseout\"");
            // On mouseover the shared title tref is pointed at this series' title id; on mouseout
            // it reverts.
            fp.WriteLine(" to=\"#" + tac_id + "\" />");

            /***************************************************
            * Draw the line between the tac points. 
            ***************************************************/
            if (plot_type.Equals(PlotType.LINE_AND_SYMBOLS) || plot_type.Equals(PlotType.LINE))
            {
                // fill none keeps the polyline from filling the area under the curve with the
                // group's colour.
                fp.WriteLine("    <polyline fill=\"none\"");

                fp.Write("      points=\"");
                // j counts points on the current output line; every fifth point starts a new line
                // to keep the file readable.
                for (i = j = 0; i < x.Length; i++)
                {
                    if (j == 5)
                        j = 0;
                    pix_x = vp.x.origo + x[i] * vp.x.scale;
                    // The y value is flipped, e.g. y = 87 with scale 9.034 and a height of 818
                    // gives 818 - 786 = 32.
                    pix_y = vp.coordinate_area_viewport.h - (vp.y.origo + vp.y.scale * y[i]);
                    if (j == 0)
                        fp.Write("\n       ");
                    else
                        fp.Write(" ");
                    // Each number is converted and dot-fixed separately, because the comma between
                    // x and y must survive as the coordinate separator.
                    fp.Write(pix_x.ToString("F3").Replace(',', '.') + "," + pix_y.ToString("F3").Replace(',', '.'));
                    ++j;
                }
                fp.WriteLine("\" />");
            }

            /***************************************************
            * Write the curve symbol at each time activity point.
            ***************************************************/
            if (plot_type.Equals(PlotType.LINE_AND_SYMBOLS) || plot_type.Equals(PlotType.SYMBOLS))
            {
                // Each point gets a use element that refers to a symbol from SvgDefineSymbols.
                for (i = 0; i < x.Length; i++)
                {
                    pix_x = vp.x.origo + x[i] * vp.x.scale;
                    pix_y = vp.coordinate_area_viewport.h - (vp.y.origo + vp.y.scale * y[i]);
                    fp.Write("    <use ");
                    switch (symbol_type)
                    {
                        case SvgSymbolType.RECTANGLE:
                            // The symbol box is shifted by half its size so it is centred on the
                            // point, e.g. a 10-unit square at (80, 32) starts at (75, 27).
                            pix_x -= 0.5 * pix_w_b;
                            pix_y -= 0.5 * pix_w_b;
                            fp.Write("xlink:href=\"#sym-rect\" x=\"" + pix_x.ToString("F3").Replace(',', '.') + "\" y=\"" + pix_y.ToString("F3").Replace(',', '.') + "\" width=\"" + pix_w_b.ToString("F3").Replace(',', '.') + "\" height=\"" + pix_w_b.ToString("F3").Replace(',', '.') + "\"");
                            break;
                        // Triangles and the diamond share the 14-unit size and differ only in the
                        // referenced symbol.
                        case SvgSymbolType.UPTRIANGLE:
                            pix_w = pix_size_tri;
                            pix_h = pix_size_tri;
                            pix_x -= 0.5 * pix_w;
                            pix_y -= 0.5 * pix_h;
                            fp.Write("xlink:href=\"#sym-uptr\" x=\"" + pix_x.ToString("F3").Replace(',', '.') + "\" y=\"" + pix_y.ToString("F3").Replace(',', '.') + "\" width=\"" + pix_w.ToString("F3").Replace(',', '.') + "\" height=\"" + pix_h.ToString("F3").Replace(',', '.') + "\"");
                            break;
                        case SvgSymbolType.DOWNTRIANGLE:
                            pix_w = pix_size_tri;
                            pix_h = pix_size_tri;
                            pix_x -= 0.5 * pix_w;
                            pix_y -= 0.5 * pix_h;
                            fp.Write("xlink:href=\"#sym-dotr\" x=\"" + pix_x.ToString("F3").Replace(',', '.') + "\" y=\"" + pix_y.ToString("F3").Replace(',', '.') + "\" width=\"" + pix_w.ToString("F3").Replace(',', '.') + "\" height=\"" + pix_h.ToString("F3").Replace(',', '.') + "\"");
                            break;
                        case SvgSymbolType.DIAMOND:
                            pix_w = pix_size_tri;
                            pix_h = pix_size_tri;
                            pix_x -= 0.5 * pix_w;
                            pix_y -= 0.5 * pix_h;
                            fp.Write("xlink:href=\"#sym-diam\" x=\"" + pix_x.ToString("F3").Replace(',', '.') + "\" y=\"" + pix_y.ToString("F3").Replace(',', '.') + "\" width=\"" + pix_w.ToString("F3").Replace(',', '.') + "\" height=\"" + pix_h.ToString("F3").Replace(',', '.') + "\"");
                            break;
                        case SvgSymbolType.LEFTTRIANGLE:
                            pix_w = pix_size_tri;
                            pix_h = pix_size_tri;
                            pix_x -= 0.5 * pix_w;
                            pix_y -= 0.5 * pix_h;
                            fp.Write("xlink:href=\"#sym-letr\" x=\"" + pix_x.ToString("F3").Replace(',', '.') + "\" y=\"" + pix_y.ToString("F3").Replace(',', '.') + "\" width=\"" + pix_w.ToString("F3").Replace(',', '.') + "\" height=\"" + pix_h.ToString("F3").Replace(',', '.') + "\"");
                            break;
                        case SvgSymbolType.RIGHTTRIANGLE:
                            pix_w = pix_size_tri;
                            pix_h = pix_size_tri;
                            pix_x -= 0.5 * pix_w;
                            pix_y -= 0.5 * pix_h;
                            fp.Write("xlink:href=\"#sym-ritr\" x=\"" + pix_x.ToString("F3").Replace(',', '.') + "\" y=\"" + pix_y.ToString("F3").Replace(',', '.') + "\" width=\"" + pix_w.ToString("F3").Replace(',', '.') + "\" height=\"" + pix_h.ToString("F3").Replace(',', '.') + "\"");
                            break;
                        // CIRCLE and any other value fall here and are drawn as 12-unit circles.
                        default:
                            pix_w = pix_size_sq;
                            pix_h = pix_size_sq;
                            pix_x -= 0.5 * pix_w;
                            pix_y -= 0.5 * pix_h;
                            fp.Write("xlink:href=\"#sym-circ\" x=\"" + pix_x.ToString("F3").Replace(',', '.') + "\" y=\"" + pix_y.ToString("F3").Replace(',', '.') + "\" width=\"" + pix_w.ToString("F3").Replace(',', '.') + "\" height=\"" + pix_h.ToString("F3").Replace(',', '.') + "\"");
                            break;
                    }
                    fp.WriteLine(" />");
                }
            }

            // Closes the group opened for this series.
            fp.WriteLine("    </g>");
        }

        /***************************************************
        * Create X axis ticks inside the plot area coordinate viewport.
        ***************************************************/
        private void SvgWriteXTicks(StreamWriter fp, Svg_viewports vp)
        {
            // Draws x tick marks and labels below the coordinate area, placed in plot-area
            // coordinates.
            int i, deci;
            double pix_x, pix_y, size, len;

            // No ticks were found for the range.
            if (vp.x.tick_nr < 1)                 // return if no ticks
                return;

            /* Length of ticks */
            if (vp.plot_area_viewport.h == vp.coordinate_area_viewport.h)
                return;    /* Don't draw any ticks */
            else
                len = vp.plot_area_viewport.h - vp.coordinate_area_viewport.h;   // bottom -> under axis
            // len is the bottom gap (44 for the default layout); the tick mark is size / 4 = 5.5
            // long.
            size = len / 2;
            // Ticks start at the bottom edge of the coordinate area.
            pix_y = vp.coordinate_area_viewport.h;
            if (fp == null)
            {
                throw new JALTETORException("Filestream was closed too early");
            }

            fp.WriteLine("\n    <!-- X axis ticks inside plot area -->");
            for (i = 0; i < vp.x.tick_nr; i++)
            {
                // Data to pixel as for the curves, e.g. tick 20 with scale 8 gives 160.
                pix_x = vp.x.origo + vp.x.scale * vp.x.tick[i];
                // Adds the coordinate area's left offset (189), since the coordinate viewport is
                // closed by now.
                pix_x += vp.plot_area_viewport.w - vp.coordinate_area_viewport.w;   // bottom -> under axis
                fp.Write("    <line fill=\"none\" stroke=\"black\" stroke-width=\"" + 2 + "\"");
                // The whole string is dot-fixed at once; it contains no commas other than decimal
                // ones.
                fp.WriteLine((" x1=\"" + pix_x.ToString("F3") + "\" x2=\"" + pix_x.ToString("F3") + "\" y1=\"" + pix_y.ToString("F3") + "\" y2=\"" + (pix_y + size / 4).ToString("F3") + "\" />").Replace(',', '.'));
                // The label baseline is 92% of the gap below the axis, centred under the tick.
                fp.Write("    <text x=\"" + pix_x.ToString("F3").Replace(',', '.') + "\" y=\"" + (pix_y + 0.92 * len).ToString("F3").Replace(',', '.') + "\"");
                fp.Write(" font-family=\"Verdana\"");
                fp.Write(" text-anchor=\"middle\"");
                fp.Write(" font-size=\"" + vp.coordinate_area_viewport.chr_size + "\"");
                fp.Write(" fill=\"black\"");
                fp.Write(">");
                // For 0..87 this is 1 - 1 - 1 = -1, clamped to 0, so labels read 0, 20, 40; for
                // 0..0.05 it is 1 - 1 + 2 = 2, giving 0.01, 0.02.
                deci = vp.x.tick_decimals - 1 - (int)(vp.x.tickscale);   // -1; one less decimal when showing plot
                if (deci < 0)
                    deci = 0;
                // Powers of ten below -2 or above 3 switch to exponent form with tick_decimals - 1
                // digits after the point, e.g. 0..87000 prints 8E+004.
                if (vp.x.tickscale < -2 || vp.x.tickscale > 3)
                    fp.Write(vp.x.tick[i].ToString("E" + (vp.x.tick_decimals - 1)));
                else if (vp.x.tickscale <= 0.0)
                    fp.Write(vp.x.tick[i].ToString("F" + deci));
                else
                    fp.Write(vp.x.tick[i].ToString("F" + deci));
                fp.WriteLine("</text>");
            }
        }

        /***************************************************
        * Create Y axis ticks inside the plot area coordinate viewport.
        ***************************************************/
        private void SvgWriteYTicks(StreamWriter fp, Svg_viewports vp)
        {
            // Draws y tick marks and right-aligned labels in the strip left of the coordinate
            // area.
            int i, deci;
            double pix_x, pix_y, len;

            if (vp.y.tick_nr < 1)                 // return if no ticks
                return;

            /* Length of ticks */
            if (vp.plot_area_viewport.w == vp.coordinate_area_viewport.w)
                return;    /* Don't draw any ticks */
            else
                len = vp.plot_area_viewport.w - vp.coordinate_area_viewport.w;   // left -> edge of plot
            // The left edge of the coordinate area in plot-area space, where each tick starts.
            pix_x = vp.plot_area_viewport.w - vp.coordinate_area_viewport.w;
            if (fp == null)
            {
                throw new JALTETORException("Filestream was closed too early");
            }

            fp.WriteLine("\n    <!-- Y axis ticks inside plot area -->");
            for (i = 0; i < vp.y.tick_nr; i++)
            {
                // Same flip as the curves; the coordinate area's top offset is 0, so no further
                // shift is needed.
                pix_y = vp.coordinate_area_viewport.h - (vp.y.origo + vp.y.scale * vp.y.tick[i]);
                fp.Write("    <line fill=\"none\" stroke=\"black\" stroke-width=\"" + 2 + "\"");
                // Each tick extends left by an eighth of the font size, e.g. 30 / 8 = 3.75.
                fp.WriteLine((" x1=\"" + pix_x.ToString("F3") + "\" x2=\"" + (pix_x - vp.coordinate_area_viewport.chr_size / 8.0).ToString("F3") + "\" y1=\"" + pix_y.ToString("F3") + "\" y2=\"" + pix_y.ToString("F3") + "\" />").Replace(',', '.'));
                // Labels end at 92% of the strip width (173.88 for 189) and sit 0.4 font sizes
                // below the tick, roughly centring the text on it.
                fp.Write("    <text x=\"" + (0.92 * len).ToString("F3").Replace(',', '.') + "\" y=\"" + (pix_y + 0.4 * vp.coordinate_area_viewport.chr_size).ToString("F3").Replace(',', '.') + "\"");
                fp.Write(" font-family=\"Verdana\"");
                fp.Write(" text-anchor=\"end\"");
                fp.Write(" font-size=\"" + vp.coordinate_area_viewport.chr_size + "\"");
                fp.Write(" fill=\"black\"");
                fp.Write(">");
                // Same decimal rule as the x ticks, based on the y axis' own tickscale.
                deci = vp.y.tick_decimals - 1 - (int)(vp.y.tickscale);   // -1; one less desimal when showing plot
                if (deci < 0)
                    deci = 0;
                // Same switch to exponent form outside powers of ten -2 to 3.
                if (vp.y.tickscale < -2 || vp.y.tickscale > 3)
                    fp.Write(vp.y.tick[i].ToString("E" + (vp.y.tick_decimals - 1)));
                else if (vp.y.tickscale <= 0.0)
                    fp.Write(vp.y.tick[i].ToString("F" + deci));
                else
                    fp.Write(vp.y.tick[i].ToString("F" + deci));
                fp.WriteLine("</text>");
            }
        }

        /****************************************************************************
        * End the svg file
        ****************************************************************************/
        private void SvgClose(StreamWriter fp)
        {
            // Closes the root svg opened by SvgInitiate; it must be the last element written.
            fp.WriteLine("</svg>");
        }






        /***************************************************
        * Define svg viewports and axes. Contains structures used in the svg writer.
        ***************************************************/
        private class Svg_viewports
        {
            /// <summary>
            /// Each box is filled by SvgDefineViewports and read by the writers that open or size
            /// that box.
            /// </summary>
            public Svg_viewport_pos main_viewport;
            public Svg_viewport_pos main_title_viewport;
            public Svg_viewport_pos yaxis_title_viewport;
            public Svg_viewport_pos xaxis_title_viewport;
            public Svg_viewport_pos label_area_viewport;
            public Svg_viewport_pos plot_area_viewport;
            public Svg_viewport_pos coordinate_area_viewport;
            /// <summary>
            /// Axis state filled in stages: min and max by WriteFile, ticks by SvgCalculateAxes,
            /// and scale, origo and margins by SvgWriteAxes.
            /// </summary>
            public Svg_coord x;
            public Svg_coord y;

            /// <summary>
            /// Every member starts as an empty object, so the layout steps can assign fields
            /// without null checks.
            /// </summary>
            public Svg_viewports()
            {
                main_viewport = new Svg_viewport_pos();
                main_title_viewport = new Svg_viewport_pos();
                yaxis_title_viewport = new Svg_viewport_pos();
                xaxis_title_viewport = new Svg_viewport_pos();
                label_area_viewport = new Svg_viewport_pos();
                plot_area_viewport = new Svg_viewport_pos();
                coordinate_area_viewport = new Svg_viewport_pos();
                x = new Svg_coord();
                y = new Svg_coord();
            }
        }

        /// <summary>
        /// Integer box geometry in units of the root viewBox; integer fields make every layout
        /// division truncate.
        /// </summary>
        private class Svg_viewport_pos
        {
            public int iss;   // 0 no element, 1 element shown
            public int x;    // x-position of viewport (svg, x from left with origin upper left corner)
            public int y;    // y position of viewport
            public int w;    // width of viewport
            public int h;    // height of viewport
            public int chr_size;   // char size in viewport , defined when set viewport width and height
        }

        /// <summary>
        /// Range, mapping and tick data for one axis.
        /// </summary>
        private class Svg_coord
        {
            public double min;  // minimum value
            public double max;  // maximum value
            /// <summary>
            /// Pixels per data unit, set by SvgWriteAxes.
            /// </summary>
            public double scale;    // scale factor
            /// <summary>
            /// Pixel position of data value zero measured from the left or bottom edge; the y axis
            /// converts it to a top-down position by subtracting it from the height.
            /// </summary>
            public double origo;    // origo in pix
            public int tick_nr; // number of ticks
            /// <summary>
            /// Sized tick_nr + 1 by SvgCalculateAxes; only the first tick_nr entries are drawn.
            /// </summary>
            public double[] tick = null;     // tick positions
            public double tickscale;    // power of ten of the ticks
            public int tick_decimals;   // nr of decimals
            /// <summary>
            /// Blank space kept beyond the axis maximum, taken from the coordinate area's width or
            /// height.
            /// </summary>
            public int upper_margin;  // in pix
        }

        #endregion

        /*POSSIBLE PLOT TYPES*/
        public enum PlotType
        {
            /// <summary>
            /// Symbols only, no connecting line.
            /// </summary>
            SYMBOLS = 0,
            /// <summary>
            /// Polyline only, no symbols.
            /// </summary>
            LINE = 1,
            /// <summary>
            /// Both polyline and symbols; WriteFile gives these series the plot_and_line id prefix.
            /// </summary>
            LINE_AND_SYMBOLS = 2
        }

        /*POSSIBLE SYMBOL TYPES*/
        public enum SvgSymbolType
        {
            /// <summary>
            /// Size set by the series' stroke_width rather than a fixed size.
            /// </summary>
            RECTANGLE = 0,
            /// <summary>
            /// Drawn through the default branch of SvgWriteTac, as are any values not listed.
            /// </summary>
            CIRCLE = 1,
            UPTRIANGLE = 2,
            DOWNTRIANGLE = 3,
            DIAMOND = 4,
            LEFTTRIANGLE = 5,
            RIGHTTRIANGLE = 6
        }
    }
}
