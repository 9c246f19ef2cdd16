using System.Linq;
using System.Runtime.InteropServices; // ClassInterface, ComSourceInterfaces

namespace ValleVik.Model {
    /// <summary>
    /// Linear interpolation, zeroing, and calculating time-integrals.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(Ifile))]
    public class LinearInterpolation : InterpolationMethod {

        public override double[] Interpolate(double[] x, double[] data_x, double[] data_y, ExternalValueHandlingMethod m) {
            // interpolation of the data. The x -parameters can be out of the range of data_x
            double[] result = new double[x.Length];
            // Needs at least two data points. Equal data_x values give an infinite or undefined
            // slope.
            double[] line_coefs = new double[data_x.Length - 1];
            double x1, x2, y1, y2;

            // find slope coefficient of the line between every original datapoint
            for(int i = 0; i < data_x.Length - 1; i++) {
                x1 = data_x[i];
                y1 = data_y[i];
                x2 = data_x[i + 1];
                y2 = data_y[i + 1];
                line_coefs[i] = (y2 - y1) / (x2 - x1);
            }

            int xint, ymult;

            switch(m) {
                case ExternalValueHandlingMethod.EXTRAPOLATION:
                    xint = 0; // index of the new x variable
                    // Points at or before data_x[0] lie on the first segment extended backward.
                    // The new x values must be ascending.
                    for(ymult = 0 ; xint < x.Length && x[xint] <= data_x[ymult] ; xint++){
                        result[xint] = line_coefs[ymult] * (x[xint]-data_x[ymult]) + data_y[ymult];
                    }
                    ymult++;
                    while( xint < x.Length && ymult < data_x.Length){
                        if( x[xint] <= data_x[ymult]) {
                            // Slope of segment ymult-1 through point ymult. This equals
                            // interpolation between points ymult-1 and ymult.
                            result[xint] = line_coefs[ymult-1]* (x[xint]-data_x[ymult]) + data_y[ymult];
                            xint++;
                            continue;
                        }
                        // Advances to the first data point at or after x, so the segment below
                        // contains x; past the data it stops at the last point, so the last
                        // segment is extended.
                        while(ymult < data_x.Length - 1 && x[xint] > data_x[ymult]) {
                            ymult++;
                        }
                        result[xint] = line_coefs[ymult-1]* (x[xint]-data_x[ymult]) + data_y[ymult];
                        xint++;
                    }
                    while(xint < x.Length) {
                        // Beyond the last reached point, the last segment is extended.
                        result[xint] = line_coefs[ymult-1]* (x[xint]-data_x[ymult]) + data_y[ymult];
                        xint++;
                    }
                    break;

                case ExternalValueHandlingMethod.ZERO_VALUES:
                    xint = 0; // index of the new x variable
                    for(ymult = 0 ; xint < x.Length && x[xint] <= data_x[ymult] ; xint++){
                        result[xint] = 0;
                    }
                    ymult++;

                    // New x values past the data are left to the loop below.
                    while( xint < x.Length && x[xint] <= data_x[data_x.Length - 1]){
                        if( x[xint] <= data_x[ymult]) {
                            result[xint] = line_coefs[ymult-1]* (x[xint]-data_x[ymult]) + data_y[ymult];
                            xint++;
                            continue;
                        }
                        while(ymult < data_x.Length - 1 && x[xint] > data_x[ymult]) {
                            ymult++;
                        }
                        result[xint] = line_coefs[ymult-1]* (x[xint]-data_x[ymult]) + data_y[ymult];
                        xint++;
                    }

                    while(xint < x.Length) {
                        // After the data, values are zero.
                        result[xint] = 0;
                        xint++;
                    }
                    break;

                case ExternalValueHandlingMethod.PATLAK:
                    // takes the first value to be used.
                    xint = 0; // index of the new x variable
                    ymult = 0;
                    // Leading points are zeroed only when the first data point is further from
                    // x[0] than the first data spacing. Otherwise the first segment is extended
                    // backward by the loop below.
                    if(data_x[1]-data_x[0] < data_x[0]-x[0])
                        for(ymult = 0 ; xint < x.Length && x[xint] <= data_x[ymult] ; xint++) {
                            result[xint] = 0;
                        }

                    ymult++;
                    while( xint < x.Length && ymult < data_x.Length) {
                        if( x[xint] <= data_x[ymult]) {
                            result[xint] = line_coefs[ymult-1]* (x[xint]-data_x[ymult]) + data_y[ymult];
                            xint++;
                            continue;
                        }
                        while(ymult < data_x.Length - 1 && x[xint] > data_x[ymult]) {
                            ymult++;
                        }
                        result[xint] = line_coefs[ymult-1]* (x[xint]-data_x[ymult]) + data_y[ymult];
                        xint++;
                    }
                    while(xint < x.Length) {
                        // After the data, the last segment is extended as in EXTRAPOLATION.
                        result[xint] = line_coefs[ymult-1]* (x[xint]-data_x[ymult]) + data_y[ymult];
                        xint++;
                    }
                    break;
            } // select method

            return result;

        }

        /// <summary>
        /// Interpolate data [x,y] to x coordinates [newx] and returns newy, and
        /// first and second time-integrals of the result.
        /// </summary>
        /// <param name="x">old x</param>
        /// <param name="y">old y</param>
        /// <param name="newx">new x</param>
        /// <param name="newy">data(newx)</param>
        /// <param name="int1st">first integral of data(newx), starting from 0</param>
        /// <param name="int2nd">second integral of data(newx), starting from 0</param>
        public static void Interpolate(double[] x, double[] y, double[] newx, out double[] newy, out double[] int1st, out double[] int2nd) {
            newy = new double[newx.Length];
            int1st = new double[newx.Length];
            int2nd = new double[newx.Length];
            if(newx.Length != newy.Length) { throw new JALTETORException("the x and y input data sizes don't match."); }
            if(x.Length != y.Length) { throw new JALTETORException("the x and y input data sizes don't match."); }
            if(newy == null && int1st == null && int2nd == null) { throw new JALTETORException("The output data must've been allocated."); }

            // initial values
            int i = 1;                      // index in data points
            int j = 0;                      // index in new x values, counter of outputs
            double ay = 0, ai1st = 0, ai2nd = 0;

            double ysv, i1sv;              // sv = saved values
            ysv = i1sv = 0;
            double i1curprev = ay;          // first integral at the previous data point
            double i2curprevicur = 0;       // second integral at the previous data point

            /* Loop for newx values less than 0 = 0 values before data starts */
            for(; j < newx.Length && newx[j] < x[0] && newx[j] < 0.0; j++) {
                ay = ai1st = ai2nd = 0;
                if(newy != null) { newy[j] = ay; }
                if(int1st != null) { int1st[j] = ai1st; }
                if(int2nd != null) { int2nd[j] = ai2nd; }
            }

            /* Special value for newx==0 (before or at the first data point) */
            if(j < newx.Length && newx[j] >= 0.0) {
                for(; j < newx.Length && newx[j] <= x[0]; j++) {
                    // Values before x[0] are zero when the data starts at 0 or starts later than
                    // its first spacing. Otherwise a line runs from the origin to (x[0], y[0]).
                    if(x[0] == 0 || x.Length > 1 && x[0] > x[1] - x[0]) {
                        ay = ai1st = ai2nd = 0;
                        // Only the value is set at x[0] itself. The integrals stay zero in this
                        // branch.
                        if(newx[j] == x[0]) { ay = y[0]; }
                    }
                    else {
                        // For example, x[0] = 2, y[0] = 4 and newx = 1 give ay = 2 and ai1st = 1.
                        ay = newx[j] * y[0] / x[0];                 // straight
                        ai1st = 0.5 * ay * newx[j];             // y=ax => int=1/2*ax²
                        ai2nd = 0.5 * ai1st * newx[j];
                    }
                    if(newy != null) { newy[j] = ay; }
                    if(int1st != null) { int1st[j] = ai1st; }
                    if(int2nd != null) { int2nd[j] = ai2nd; }
                }
            }
            if(j == newx.Length) { return; }                // After the end where all frames were filled

            /* Performs the backward interpolation */
            if(newx[j] < x[0]) { throw new JALTETORException("3"); }
            ysv = y[0];
            // Uses the same test as above, so the integral at x[0] matches the branch used for
            // earlier outputs: the triangle under the origin line, or zero. Reads x[1], so x needs
            // a second point here.
            if(x[0] > 0 && x[0] <= x[1] - x[0]) {
                i1curprev = i1sv = 0.5 * x[0] * ysv;
                i2curprevicur = 0.5 * x[0] * i1sv;
            }
            else {
                i1curprev = i1sv = i2curprevicur = 0;
            }

            /* Main loop that goes through all of the data points: starts from
             * the second datapoint and advances data by data. After that
             * interpolates all frames that are in between the two points. */
            for(i = 1; i < x.Length; i++) {
                /* Output values */
                while(j < newx.Length && newx[j] <= x[i]) {
                    // Linear between points i-1 and i. The x values must be strictly increasing
                    // here, or the slope divides by zero.
                    ay = (y[i] - y[i - 1]) / (x[i] - x[i - 1]) * (newx[j] - x[i - 1]) + y[i - 1];
                    if(newy != null) { newy[j] = ay; }

                    // Trapezoid from x[i-1] to newx added to the first integral saved at x[i-1].
                    ai1st = i1sv + 0.5 * (ay + y[i - 1]) * (newx[j] - x[i - 1]);
                    if(int1st != null) { int1st[j] = ai1st; }

                    // Second integral by the trapezoid rule applied to the first integral.
                    if(int2nd != null) { int2nd[j] = ai2nd = i2curprevicur + 0.5 * (ai1st + i1sv) * (newx[j] - x[i - 1]); }
                    j++;
                }

                /* Internal calculations and updates */
                i1sv = i1sv + 0.5 * (y[i] + y[i - 1]) * (x[i] - x[i - 1]);
                // i1curprev still holds the first integral at x[i-1], so this update must come
                // before the assignment below.
                i2curprevicur = i2curprevicur + 0.5 * (i1sv + i1curprev) * (x[i] - x[i - 1]);
                i1curprev = i1sv;
            }

            /* Constant values after the last data point */
            for(; j < newx.Length; j++) {
                ay = y[x.Length - 1];
                if(newy != null) { newy[j] = ay; }

                // The loop has left i at x.Length, so x[i-1] is the last point. y is held constant
                // there, so the first integral grows linearly.
                ai1st = i1sv + ay * (newx[j] - x[i - 1]);
                if(int1st != null) { int1st[j] = ai1st; }

                if(int2nd != null) { int2nd[j] = ai2nd = i2curprevicur + 0.5 * (ai1st + i1sv) * (newx[j] - x[i - 1]); }
            }

        }
        /// <summary>
        /// Interpolates frame values, given at frame middle times, to the frame end times
        /// and calculates the first and second time-integrals at the frame end times.
        /// The values between frame middle times are interpolated linearly.
        /// </summary>
        /// <param name="x1">Frame start times</param>
        /// <param name="x2">Frame end times</param>
        /// <param name="y">Frame values</param>
        /// <param name="e">values at the frame end times</param>
        /// <param name="ie">first integrals at the frame end times</param>
        /// <param name="iie">second integrals at the frame end times</param>
        public void InterpolateToFrameEndTimes(double[] x1, double[] x2, double[] y, double[] e, double[] ie, double[] iie) {
            if(e == null && ie == null && iie == null) { throw new JALTETORException("The output must've been allocated"); }

            int nframes = x1.Length;
            double x;                                           // Current frame center
            int j;                                              // Counter for frames
            double xprev = 0, x0 = 0;                           // Previous frame center, previous frame end
            double curyprev = 0, cury = 0, curt = 0;            // Previous y, time between frame centers, frame length
            double y0 = 0;                                      // Value interpolated at the previous frame end
            double ii = 0, ii2 = 0, iicurprev = 0;              // 1st and 2nd integrals, 1st integral of the previous frame
            double parabola_c = 0;                              // Slope of the line between frame centers

            for(j = 0; j < nframes; j++) {

                curt = x2[j] - x1[j];
                if(curt < 0) { throw new JALTETORException("5"); }
                x = 0.5 * (x1[j] + x2[j]);   //  middle of the frame

                cury = x - xprev;            //  time passed 
                // Frame centers must strictly increase once a previous center is past zero.
                if(xprev > 0 && cury <= 0) { throw new JALTETORException("6"); }

                // Frames centered before zero get the running values, which are still zero here.
                if(x < 0) {     // Frame is before the data starts
                    if(e!=null) e[j] = y0;
                    if(ie != null) ie[j] = ii;
                    if(iie != null) iie[j] = ii2;
                    continue;
                }

                // For the first frame, xprev and curyprev are 0, so this is the line from the
                // origin to the first center.
                parabola_c = (y[j] - curyprev) / cury;

                // When the first frame starts later than its own length, integration starts at the
                // frame start. parabola_c was computed before this, so the slope still runs from
                // the origin, and the gap term adds nothing for frame 0.
                if(j == 0 && x1[0] > x2[0] - x1[0]) {
                    x0 = xprev = x1[0];
                }

                // Calculate the 1st time-integral up to the frame end
                ii = ii + (x1[j] - x0) * (curyprev + parabola_c * ((x0 + x1[j]) * .5 - xprev));  // integral from the previous frame end to the frame start
                // The frame value is taken as the mean over the frame, so the frame adds a
                // rectangle.
                ii = ii + curt * y[j];                                                         // integral under the rectangle of the frame

                // The 2nd time-integral
                ii2 += (x2[j] - x0) * (ii + iicurprev) * 0.5;

                // Assigns the value at the end of the previous frame
                if(e != null) {
                    if(j>0) {
                        // The value at the previous frame end lies on the line between the
                        // previous center and this one. It is therefore known only now.
                        y0 = curyprev + parabola_c * (x0 - xprev);
                        e[j-1] = y0;
                    }
                }

                // Assign the result for this frame 
                if(ie != null) ie[j] = ii;
                if(iie != null) iie[j] = ii2;

                // Move on
                xprev = x; // center of this frame
                curyprev = y[j];
                // saved values
                iicurprev = ii;
                x0 = x2[j]; // end of this frame
            }

            // Last frame still needs to be calculated for e
            if(e!=null) {
                // The last frame end extends the line through the last two centers. For example,
                // frames [0,2] and [2,4] with y = 3 and 5 give e = 4 and 6, and ie = 6 and 16.
                y0 = curyprev + parabola_c * (x0 - xprev);
                e[j-1] = y0;
            }
        }

        /// <summary>
        /// Interpolates data to PET frames: calculates the mean value of each frame
        /// and the first and second time-integrals at the frame middle times.
        /// The data is interpolated linearly between the data points.
        /// </summary>
        /// <param name="x"> Original x-values</param>
        /// <param name="y"> Original y-values</param>
        /// <param name="pet_frame_start"> PET frame start times</param>
        /// <param name="pet_frame_end"> PET frame end times</param>
        /// <param name="interpolated_y"> mean values of the frames</param>
        /// <param name="integral1st"> first integrals at the frame middle times</param>
        /// <param name="integral2nd"> second integrals at the frame middle times</param>
        public static void InterpolateToPETFrames(double[] x, double[] y, double[] pet_frame_start, double[] pet_frame_end, out double[] interpolated_y, out double[] integral1st,
                                                  out double[] integral2nd) {
            interpolated_y = new double[pet_frame_start.Length];
            integral1st = new double[pet_frame_start.Length];
            integral2nd = new double[pet_frame_start.Length];
            if(interpolated_y == null ){ throw new JALTETORException("The  output data must've been allocated."); }
            
            // Rejects frame sets that lie wholly before the first point or after the last.
            if(pet_frame_end[pet_frame_start.Length-1] <= x[0] || pet_frame_start[0] >= x[x.Length-1]) { throw new JALTETORException("PET times are totally outside the original input data"); }
            int data_index = 0, pet_index;
            double x_end, x_start, y_end, y_start, line_y;

            // Integrals
            double integral1_lastframe = 0, integral2_lastframe = 0, integral1_current = 0, integral2_current = 0;
            double x_val;

            /* Loop for frames that end at or before zero and the first data point */
            for(pet_index = 0; pet_index < pet_frame_start.Length && pet_frame_end[pet_index] <= x[0] && pet_frame_end[pet_index] <= 0.0; pet_index++) {
                interpolated_y[pet_index] = 0;
                integral1st[pet_index] = 0;
                integral2nd[pet_index] = 0;
            }
            
            /* Starting point: origin if the data starts after zero, otherwise the first data point */
            if(x[0] > 0) {
                x_start = x_end = y_end = y_start = 0;
            }
            else {
                x_start = x_end = x[0];
                y_start = y_end = y[0];
            }
            
            /* Loop through the PET frames */
            for(data_index = 0; pet_index < pet_frame_start.Length; pet_index++) {
                // PET frame length
                double petframelength = pet_frame_end[pet_index] - pet_frame_start[pet_index];
                // (PET frame length cannot be negative or frames cannot overlap)
                if(petframelength < 0) { throw new JALTETORException("The frame length was negative."); }
                // Frames must be in ascending order and must not overlap, because data_index only
                // moves forward.
                if(pet_index > 0 && (pet_frame_start[pet_index] < pet_frame_end[pet_index - 1])) { throw new JALTETORException("The output frames overlap"); }
                // frame start
                x_val = pet_frame_start[pet_index];

                // Data index goes to the first datapoint that is after the PET frame start
                while(data_index < x.Length && x[data_index] <= x_val) {
                    x_end = x[data_index]; y_end = y[data_index];
                    if(x_end - x_start > 0) { // Update the integrals
                                              // Integrate the trapezium
                        integral1_current = integral1_lastframe + 0.5 * (y_end + y_start) * (x_end - x_start);
                        integral2_current = integral2_lastframe + 0.5 * (integral1_current + integral1_lastframe) * (x_end - x_start);
                    }else{ //x-range is 0
                        integral1_current = integral1_lastframe;
                        integral2_current = integral2_lastframe;
                    }

                    x_start = x_end; y_start = y_end;
                    integral1_lastframe = integral1_current;
                    integral2_lastframe = integral2_current;
                    data_index++;
                }

                /* Step back to the previous data point */
                if(data_index == 0 && x[0] > pet_frame_start[0]) { // Special treatment for x on the beginning
                    x_start = y_start = 0;
                }else{
                    x_start = x[data_index-1];
                    y_start = y[data_index-1];
                }
                if(data_index < x.Length) {
                    x_end = x[data_index];
                    y_end = y[data_index];
                    // Value on the segment at the frame start.
                    line_y = y_start + (x_val - x_start)*(y_end-y_start)/(x_end-x_start); // Get the starting point 
                }else{
                    // Past the last point, y is held constant.
                    x_end = x_val;
                    y_end = y[data_index-1];
                    line_y = y_start;
                }

                // Integral1 from x_start to x_val
                double integral_start = integral1_lastframe + 0.5*(y_start + line_y) * (x_val - x_start);   // (trapezium)

                /* Continue within the frame */
                double x_mid = 0.5*(pet_frame_start[pet_index] + pet_frame_end[pet_index]);   // Frame center

                while(data_index < x.Length && x[data_index] <= x_mid) {
                    x_end = x[data_index]; y_end = y[data_index];

                    if(x_end - x_start > 0) { // Update the integrals
                        // Integrate the trapezium
                        integral1_current = integral1_lastframe + 0.5 * (y_end + y_start) * (x_end - x_start);
                        integral2_current = integral2_lastframe + 0.5 * (integral1_current + integral1_lastframe) * (x_end - x_start);
                    }else{ //x-range is 0
                        integral1_current = integral1_lastframe;
                        integral2_current = integral2_lastframe;
                    }

                    x_start = x_end; y_start = y_end;
                    integral1_lastframe = integral1_current;
                    integral2_lastframe = integral2_current;
                    data_index++;
                }
                
                /* Step back to the previous data point */
                if(data_index == 0) { // the data starts after this point
                    x_start = y_start = 0;
                }else{
                    x_start = x[data_index-1];
                    y_start = y[data_index-1];
                }
                if(data_index < x.Length) {
                    x_end = x[data_index];
                    y_end = y[data_index];
                    line_y = y_start + (x_mid-x_start)*(y_end-y_start)/(x_end-x_start); // Get the starting point 
                }else{
                    x_end = x_mid;
                    y_end = y[data_index-1];
                    line_y = y_start;
                }

                // Integral1 from x_start to x_mid
                double integral_mid = integral1_lastframe + 0.5*(y_start + line_y) * (x_mid-x_start);

                // Assign the resulting integral of this frame to the Integrals1
                if(integral1st != null) {
                    integral1st[pet_index] = integral_mid;
                }

                // Assing the integral2
                if(integral2nd != null) {
                    // Second integral at the frame center: the value at x_start plus the trapezoid
                    // of the first integral from x_start to the center.
                    integral2nd[pet_index] = integral2_current + 0.5*(integral1_lastframe + integral_mid)*(x_mid-x_start);
                }

                /* Continue to the frame end */
                x_val = pet_frame_end[pet_index];
                // Continues from the center. data_index and the running integrals carry over to
                // the next frame.
                while(data_index < x.Length && x[data_index] <= x_val){
                    x_end = x[data_index]; y_end = y[data_index];

                    if(x_end - x_start > 0) { // Update the integrals
                        // Integrate the trapezium
                        integral1_current = integral1_lastframe + 0.5 * (y_end + y_start) * (x_end - x_start);
                        integral2_current = integral2_lastframe + 0.5 * (integral1_current + integral1_lastframe) * (x_end - x_start);
                    }else{ //x-range is 0
                        integral1_current = integral1_lastframe;
                        integral2_current = integral2_lastframe;
                    }
                    x_start = x_end; y_start = y_end;
                    integral1_lastframe = integral1_current;
                    integral2_lastframe = integral2_current;
                    data_index++;
                }

                /* Step back to the previous data point */
                if(data_index == 0) { // the data starts after this point
                    x_start = y_start = 0;
                }else{
                    x_start = x[data_index-1];
                    y_start = y[data_index-1];
                }
                if(data_index < x.Length) {
                    x_end = x[data_index];
                    y_end = y[data_index];
                    line_y = y_start + (x_val-x_start)*(y_end-y_start)/(x_end-x_start); // Get the end point 
                }else{
                    x_end = x_val;
                    y_end = y[data_index-1];
                    line_y = y_start;
                }

                // Integrate1 from x_start to x_val
                integral_mid = integral1_lastframe + 0.5*(y_start + line_y) * (x_val-x_start);   // (trapezium)

                /* Interpolate - Assign output */
                if(interpolated_y != null) {
                    if(petframelength > 0) { // nonzero length
                        // Frame mean is the integral over the frame divided by its length. For
                        // example, x = [0,10] and y = [0,10] with frame [2,4] give (8 - 2)/2 = 3.
                        interpolated_y[pet_index] = (integral_mid-integral_start) / petframelength;
                    }else{ // zero length
                        // A zero-length frame takes the point value at its end.
                        interpolated_y[pet_index] = line_y;
                    }
                }
            }// for pet_index
        }
    }
}
