namespace ValleVik.Image
{
	using System;
	
	/// <summary>
	/// A class that represents dynamic image with start times and durations class.
	/// Every image frame's/gate's has start-time and duration time in sec unit.
	/// </summary>
	public class DynamicImage : Image
	{
		/// <summary>
		/// Scan's/GATEs frames'/gates' start times.
		/// Zero is scan start time.
		/// </summary>
		private float[] frameStartTimes;
		
		/// <summary>
		/// Scan's/GATEs framess'/gates' durations.
		/// </summary>
		private float[] frameDurations;
		
		/// <summary>
		/// Protected constructor with null type image dimension.
		/// </summary>
		protected DynamicImage() : base ()
		{
		}
		
		/// <summary>
		/// Copy constructor of Image class.
		/// Class conversion from Image to DynamicImage.
		/// </summary>
		/// <param name="image">Image instance to be copied.</param>
		public DynamicImage(Image image) : base ( image.dim )
		{
			// Missing dimensions are appended with size 1 so the frame axis at index 3 always
			// exists; a 3-D image becomes one frame.
			while( base.dim.Length < 4 ) 
				base.dim.AddLimit( 0, 1 );
			
			// The timing arrays always hold at least one entry, so a single-frame image still has
			// a start time and a duration.
			if ( base.dim.GetDimension( 3 ) > 1 ) {
				frameStartTimes = new float[ base.dim.GetDimension( 3 ) ];
				frameDurations = new float[ base.dim.GetDimension( 3 ) ];    
			}
			else {
				frameStartTimes = new float[ 1 ];
				frameDurations = new float[ 1 ];    
			}
			
			// Voxel values are copied one by one into this instance's data, so later writes to the
			// new image do not go through the source's indexer.
			for ( int i = 0; i < image.dataLength; i++ ) {
				base.data[ i ] = image[ i ];
			}
			// A dynamic image keeps its frame times in the copy.
			if ( image is DynamicImage ) {
				( (DynamicImage) image ).frameStartTimes.CopyTo( frameStartTimes, 0 );
				( (DynamicImage) image ).frameDurations.CopyTo( frameDurations, 0 );
			}
		}
		/// <summary>
		/// Creates a new DynamicImage object by specifying dimensional sizes.
		/// Dimension is 4-D array [ dimx, dimy, dimz, dimt ],
		/// </summary>
		/// <param name="dimx">Dimension limit x.</param>
		/// <param name="dimy">Dimension limit y.</param>
		/// <param name="dimz">Dimension limit z.</param>
		/// <param name="dimt">Dimension limit t.</param>
		public DynamicImage(int dimx, int dimy, int dimz, int dimt) : base( new IntLimits( new int[] { dimx, dimy, dimz, dimt } ) )
		{
			// The sizes are checked only after the base constructor has already run with them.
			if ( dimx < 1 )
				throw new JALTETORInvalidArgumentsException( "Image width must be positive" );
			if ( dimy < 1 )
				throw new JALTETORInvalidArgumentsException( "Image height must be positive" );
			if ( dimz < 1 )
				throw new JALTETORInvalidArgumentsException( "Image planes must be positive" );
			if ( dimt < 1 )
				throw new JALTETORInvalidArgumentsException( "Image times frames must be positive" );
			
			// The data length is the product of all four sizes; for example 128 x 128 x 47 x 20
			// gives 15,400,960 voxels.
			base.data = new float[ base.dim.GetProduct() ];
			
			// With dimt checked to be at least 1 above, every frame gets one start time and one
			// duration slot.
			frameStartTimes = new float[ dim.GetDimension( 3 ) ];
			frameDurations =  new float[ dim.GetDimension( 3 ) ];
		}
		
		/// <summary>
		/// Creates a new DynamicImage object by specifying dimensional sizes.
		/// </summary>
		/// <param name="dimensions">Dimension size vector.</param>
		public DynamicImage(params int[] dimensions) : this ( new IntLimits( dimensions ) )
		{
		}
		
		/// <summary>
		/// Creates a new DynamicImage object by using IntLimits parameter.
		/// </summary>
		/// <param name="dimension">Dimension vector.</param>
		public DynamicImage (IntLimits dimension) : base ( dimension )
		{
			// Both the argument and the stored dimension are padded, so the caller's IntLimits is
			// changed as well.
			while( dimension.Length < 4 ) {
				dimension.AddLimit( 0, 1 );
				dim.AddLimit( 0, 1 );
			}
			
			// A frame count of 0 or 1 still gives one-entry timing arrays, which matches the
			// frames property returning 1.
			if ( dimension.GetDimension( 3 ) > 1 ) {
				frameStartTimes = new float[ dimension.GetDimension( 3 ) ];
				frameDurations = new float[ dimension.GetDimension( 3 ) ];
			}
			else {
				frameStartTimes = new float[ 1 ];
				frameDurations = new float[ 1 ];
			}
		}
		
		/// <summary>
		/// Gets the image frames.
		/// </summary>
		/// <value>
		/// The frames.
		/// </value>
		public int frames {
			get {
				// A size of zero or less is reported as one frame, so loops over frames run at
				// least once.
				int i = base.dim.GetDimension( 3 );
				if ( i > 0 )
					return i;
				else 
					return 1;
			}
		}
		
		/// <summary>
		/// Gets the image gates.
		/// </summary>
		/// <value>
		/// The gates.
		/// </value>
		public int gates {
			get {
				// Gates live on axis 4, which the constructors do not pad; a missing axis is
				// treated as one gate.
				int i = base.dim.GetDimension( 4 );
				if ( i > 0 )
					return i;
				else 
					return 1;
			}
		}
		
		/// <summary>
		/// Gets the image beds.
		/// </summary>
		/// <value>
		/// The beds.
		/// </value>
		public int beds {
			get {
				// Beds live on axis 5; a missing or zero size counts as one bed.
				int i = base.dim.GetDimension( 5 );
				if ( i > 0 )
					return i;
				else 
					return 1;
			}
		}
		
		/// <summary>
		/// Gets the image detectorvectors.
		/// </summary>
		/// <returns>Returns detectorvector amount</returns>
		public int detectorvector {
			get {
				int i = base.dim.GetDimension(6);
				// Modulo and multiplication share precedence and evaluate left to right, so this
				// is (i % planes) * frames * gates * beds.
				if(i % base.planes * frames * gates * beds != 0 )
                    throw new JALTETORDicomFileException("number of detectorvector must comply with total number of slices");

				// The size check above runs before this fallback, so a zero size passes it and is
				// then reported as 1.
				if ( i > 0 )
					return i;
				else 
					return 1;
			}
		}
		
		/// <summary>
		/// Gets the image energy window of filestream.
		/// </summary>
		/// <returns>Returns energy window of filestream amount</returns>
		public int energywindofilestream {
			get {
				int i = base.dim.GetDimension(7);
				// The same left-to-right evaluation applies here: (i % planes) times the frame,
				// gate and bed counts.
				if(i % base.planes * frames * gates * beds != 0 )
                    throw new JALTETORDicomFileException("number of evergywindofilestream must comply with total number of slices");

				if ( i > 0 )
					return i;
				else 
					return 1;
			}
		}
		
		/// <summary>
		/// Gets the frame length (data length of one frame).
		/// </summary>
		/// <value>
		/// The length of the frame.
		/// </value>
		public int frameLength {
			get {
				// The size of one 3-D volume. For example, 128 x 128 x 47 gives 770,048 values per
				// frame.
				return base.dim.GetDimension( 0 ) * base.dim.GetDimension( 1 ) * base.dim.GetDimension( 2 );
			}
		}
		
		/// <summary>
		/// Sets the frame start times.
		/// </summary>
		/// <param name='start_times'>
		/// Array of frame starting times in increasing order.
		/// Unit is second (s).
		/// An example:
		/// start_times = new float[ frames ]
		/// start_times[0] = 0;
		/// start_times[1] = 0.1;
		/// etc..
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when new amount of frames is not same as existing amount of frame time.
		/// It is not possible to change the total amount of time frames. Instance must be
		/// recreated.
		/// </exception>
		public void SetFrameStartTimes( double[] start_times )
		{
			// Each double is converted to float, and the checks of the float overload are then
			// applied.
			float[] tmp = new float[ start_times.Length ];
			for ( int i = 0; i < start_times.Length; i++ )
				tmp[ i ] = (float) start_times[ i ];
			SetFrameStartTimes( tmp );
		}
		/// <summary>
		/// Sets the frame start times.
		/// </summary>
		/// <param name='start_times'>
		/// Array of frame starting times in increasing order.
		/// Unit is second (s).
		/// An example:
		/// start_times = new float[ frames ]
		/// start_times[0] = 0;
		/// start_times[1] = 0.1;
		/// etc..
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when new amount of frames is not same as existing amount of frame time.
		/// It is not possible to change the total amount of time frames. Instance must be
		/// recreated.
		/// </exception>
		public void SetFrameStartTimes( float[] start_times )
		{
			// The array length is fixed by the frame count at construction; only the values may
			// change.
			if ( start_times.Length != frameStartTimes.Length ) {
				throw new JALTETORInvalidArgumentsException( "Tried to change number of frame start times." );
			}
			else {
				// Only the first entry is tested for sign; because the order check below is
				// ascending, no later entry can be negative.
				if ( start_times[ 0 ] < 0 ) {
					throw new JALTETORInvalidArgumentsException( "First start time is negative:" + start_times[ 0 ] );
				}
				// Equal neighbouring start times are allowed; only a strict decrease is rejected.
				for ( int i = 1; i < start_times.Length; i++ ) {
					if ( start_times[ i-1 ] > start_times[ i ] ) {
						throw new JALTETORInvalidArgumentsException( "START times of frames are not in ascending order." );
					}
				}
				// The caller's array is stored as it is, so later changes the caller makes to it
				// show up here.
				frameStartTimes = start_times;
			}
		}
		
		/// <summary>
		/// Sets the frame start time for some index.
		/// </summary>
		/// <param name='index'>
		/// Index - Frame index.
		/// </param>
		/// <param name='start_time'>
		/// Start time - Start time of the frame.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when passed index parameter is negative or bigger than
		/// the array length.
		/// 
		/// Is thrown when passed frame start time parameter is smaller than
		/// any of the earlier frame start time values or bigger than any of
		/// the following frame values. It is essential to keep increasing 
		/// order of the frame start times.
		/// </exception>
		public void SetFrameStartTime( int index, double start_time )
		{
			SetFrameStartTime( index, (float) start_time );
		}
		/// <summary>
		/// Sets the frame start time for some index.
		/// </summary>
		/// <param name='index'>
		/// Index - Frame index.
		/// </param>
		/// <param name='start_time'>
		/// Start time - Start time of the frame.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when passed index parameter is negative or bigger than
		/// the array length.
		/// 
		/// Is thrown when passed frame start time parameter is smaller than
		/// any of the earlier frame start time values or bigger than any of
		/// the following frame values. It is essential to keep increasing 
		/// order of the frame start times.
		/// </exception>
		public void SetFrameStartTime( int index, float start_time )
		{
			if ( index < 0 || index >= frameStartTimes.Length )
				throw new JALTETORInvalidArgumentsException( "Index " + index + " out of bounds [0.." + (frameStartTimes.Length-1) + "]" );
			// A new value may equal its predecessor but must not be smaller than it.
			if ( index > 0 && start_time < frameStartTimes[ index-1 ] )
				throw new JALTETORInvalidArgumentsException( "Frame start time " + start_time + " is before previous index's value " + frameStartTimes[ index-1 ] );
			// A following start time of zero or less is taken as not yet set and is not used as an
			// upper bound. This lets times be filled in from index 0 upwards.
			if ( index < frameStartTimes.Length-1 && frameStartTimes[ index+1 ] > 0 && start_time > frameStartTimes[ index+1 ] )
				throw new JALTETORInvalidArgumentsException( "Frame start time " + start_time + " is after following index's value " + frameStartTimes[ index+1 ] );
			frameStartTimes[ index ] = start_time;
		}
		
		/// <summary>
		/// Sets the frame end time for some index.
		/// </summary>
		/// <param name='index'>
		/// Index - Frame index.
		/// </param>
		/// <param name='end_time'>
		/// End time - Ending time of the frame.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when ending time parameter is smaller than frame start time
		/// or before the subsequent or preceding frame times.
		/// </exception>
		public void SetFrameEndTime( int index, double end_time )
		{
			SetFrameEndTime( index, (float) end_time );
		}
		/// <summary>
		/// Sets the frame end time for some index.
		/// </summary>
		/// <param name='index'>
		/// Index - Frame index.
		/// </param>
		/// <param name='end_time'>
		/// End time - Ending time of the frame.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when ending time parameter is smaller than frame start time
		/// or before the subsequent or preceding frame times.
		/// </exception>
		public void SetFrameEndTime( int index, float end_time )
		{
			if ( index < 0 || index >= frameStartTimes.Length )
				throw new JALTETORInvalidArgumentsException( "Index " + index + " out of bounds [0.." + (frameStartTimes.Length-1) + "]" );
			// The end time is compared with the previous frame's start time, not with its end
			// time.
			if ( index > 0 && end_time < frameStartTimes[ index-1 ] )
				throw new JALTETORInvalidArgumentsException( "Frame end time " + end_time + " is before previous index's value " + frameStartTimes[ index-1 ] );
			// The end may equal the next frame's start but not go past it, so frames may touch but
			// not overlap.
			if ( index < frameStartTimes.Length-1 && end_time > frameStartTimes[ index+1 ] )
				throw new JALTETORInvalidArgumentsException( "Frame end time " + end_time + " is after following index's value " + frameStartTimes[ index+1 ] );
			// The end must come strictly after the start, so any duration stored here is always
			// positive.
			if ( end_time <= frameStartTimes[ index ] )
				throw new JALTETORInvalidArgumentsException( "Frame end time " + end_time + " is not after frame's start time " + frameStartTimes[ index ] );
			// Only the duration is stored; the end time is always derived as start plus duration.
			frameDurations[ index ] = end_time - frameStartTimes[ index ];
		}
		
		/// <summary>
		/// Sets the amount of time each frame lasts.
		/// </summary>
		/// <param name='durations'>
		/// Array of durations. Unit is second (s).
		/// An example:
		/// durations = new float[ frames ]
		/// durations[0] = 1.5;
		/// durations[1] = 1.2;
		/// etc..
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when new amount of durations is not same as existing amount
		/// of frames. It is not possible to change the total amount of frames.
		/// Instance must be recreated.
		/// </exception>
		public void SetFrameDurations( float[] durations )
		{
			// The message says "start times" even though this method sets durations.
			if ( durations.Length != frameDurations.Length ) {
				throw new JALTETORInvalidArgumentsException( "Tried to change number of frame start times." );
			}
			else {
				// Each value goes through SetFrameDuration, so a negative value throws partway
				// through and leaves the earlier entries already changed.
				for ( int i = 0; i < durations.Length; i++ ) {
					SetFrameDuration( i, durations[ i ] );
				}
			}
		}
		/// <summary>
		/// Sets the amount of time each frame lasts.
		/// </summary>
		/// <param name='durations'>
		/// Array of durations. Unit is second (s).
		/// An example:
		/// durations = new float[ frames ]
		/// durations[0] = 1.5;
		/// durations[1] = 1.2;
		/// etc..
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when new amount of durations is not same as existing amount
		/// of frames. It is not possible to change the total amount of frames.
		/// Instance must be recreated.
		/// </exception>
		public void SetFrameDurations( double[] durations )
		{
			// The double values are narrowed to float one at a time in the single-value overload.
			if ( durations.Length != frameDurations.Length ) {
				throw new JALTETORInvalidArgumentsException( "Tried to change number of frame start times." );
			}
			else {
				for ( int i = 0; i < durations.Length; i++ ) {
					SetFrameDuration( i, durations[ i ] );
				}
			}
		}
		
		/// <summary>
		/// Sets the amount of time one frame lasts.
		/// </summary>
		/// <param name='index'>
		/// Index - Index of an array.
		/// </param>
		/// <param name='duration'>
		/// Duration - Frame duration. Unit is second (s).
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when index is out of bounds.
		/// 
		/// Is thrown when duration is negative.
		/// </exception>
		public void SetFrameDuration( int index, double duration )
		{
			SetFrameDuration( index, (float) duration );
		}
		/// <summary>
		/// Sets the amount of time one frame lasts.
		/// </summary>
		/// <param name='index'>
		/// Index - Index of an array.
		/// </param>
		/// <param name='duration'>
		/// Duration - Frame duration. Unit is second (s).
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when index is out of bounds.
		/// 
		/// Is thrown when duration is negative.
		/// </exception>
		public void SetFrameDuration( int index, float duration )
		{
			// The index is checked against the start-time array; both timing arrays always have
			// the same length.
			if ( index < 0 || index >= frameStartTimes.Length )
				throw new JALTETORInvalidArgumentsException( "Index " + index + " out of bounds [0.." + (frameDurations.Length-1) + "]" );
			// A zero duration is accepted here, unlike in SetFrameEndTime, which requires the end
			// to come after the start.
			if ( duration < 0 )
				throw new JALTETORInvalidArgumentsException( "Tried to set duration " + index + " a negative value:" + duration );
			frameDurations[ index ] = duration;
		}
		
		/// <summary>
		/// Gets the start time of a frame.
		/// </summary>
		/// <param name='i'>
		/// I.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Represents the exception that's thrown when one or more of the arguments
		/// provided to a method is invalid.
		/// </exception>
		public float GetFrameStartTime( int i )
		{
			if ( i < 0 || i >= frameStartTimes.Length )
				throw new JALTETORInvalidArgumentsException( "Index " + i + " out of bounds [0.." + (frameStartTimes.Length-1) + "]" );
			return frameStartTimes[ i ];
		}
		
		/// <summary>
		/// Gets the start times of frames.
		/// </summary>
		/// <returns>
		/// The frame start times.
		/// </returns>
		public float[] GetFrameStartTimes()
		{
			// The internal array itself is returned, so a caller who writes to it skips the
			// ordering checks.
			return frameStartTimes;
		}
		
		/// <summary>
		/// Gets the duration of a frame.
		/// </summary>
		/// <returns>
		/// The frame duration.
		/// </returns>
		/// <param name='i'>
		/// I.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Represents the exception that's thrown when one or more of the arguments
		/// provided to a method is invalid.
		/// </exception>
		public float GetFrameDuration( int i )
		{
			if ( i < 0 || i >= frameStartTimes.Length )
				throw new JALTETORInvalidArgumentsException( "Index " + i + " out of bounds [0.." + (frameDurations.Length-1) + "]" );
			return frameDurations[ i ];
		}
		
		/// <summary>
		/// Gets the durations of frames.
		/// </summary>
		/// <returns>
		/// The frame durations.
		/// </returns>
		public float[] GetFrameDurations()
		{
			// The internal array itself is returned; writes to it skip the sign check.
			return frameDurations;
		}
		
		/// <summary>
		/// Gets the end times of frames.
		/// </summary>
		/// <returns>
		/// The frame end times.
		/// </returns>
		public float[] GetFrameEndTimes()
		{
			float[] retvalue = new float[ frameStartTimes.Length ];
			for ( int i = 0; i < frameStartTimes.Length; i++ ) {
				// For example, a start of 10 s with a duration of 5 s gives an end of 15 s.
				retvalue[ i ] = frameStartTimes[ i ] + frameDurations[ i ];
			}
			return retvalue;
		}
		
		/// <summary>
		/// Gets the end time of a frame.
		/// </summary>
		/// <returns>
		/// End time in seconds (s).
		/// </returns>
		/// <param name='i'>
		/// Index.
		/// </param>
		public float GetFrameEndTime( int i )
		{
			if ( i < 0 || i >= frameStartTimes.Length )
				throw new JALTETORInvalidArgumentsException( "Index " + i + " out of bounds [0.." + (frameStartTimes.Length-1) + "]" );
			return frameStartTimes[ i ] + frameDurations[ i ];
		}
		
		/// <summary>
		/// Gets the middle time points in all frames.
		/// Frames' mid points are equal to start time + duration / 2.
		/// </summary>
		public float[] GetFrameMidTimes()
		{
			float[] retvalue = new float[ frameStartTimes.Length ];
			for ( int i = 0; i < frameStartTimes.Length; i++ ) {
				// For example, a start of 10 s with a duration of 5 s gives a mid time of 12.5 s.
				retvalue[ i ] = frameStartTimes[ i ] + (frameDurations[ i ]/2);
			}
			return retvalue;
		}
		
		/// <summary>
		/// Gets the minimum and maximum values.
		/// </summary>
		/// <returns>
		/// Array [ min_value, max_value ].
		/// </returns>
		/// <param name='subregion'>
		/// Subregion limits.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when subregion limits are not inside image limits.
		/// </exception>
		public float[] GetMinMax( IntLimits subregion )
		{
			// The HIGH limits are exclusive bounds, so a HIGH value equal to the size is allowed.
			if ( subregion.GetLimit( 2, Limits.Limit.LOW ) < 0 
				|| subregion.GetLimit( 1, Limits.Limit.LOW ) < 0 
				|| subregion.GetLimit( 0, Limits.Limit.LOW ) < 0 
				|| subregion.GetLimit( 2, Limits.Limit.HIGH ) > dimz 
				|| subregion.GetLimit( 1, Limits.Limit.HIGH ) > dimy 
				|| subregion.GetLimit( 0, Limits.Limit.HIGH ) > dimx
			   ) {
				throw new JALTETORInvalidArgumentsException( "Subregion [" + subregion + "] is not inside image bounds [" + dim + "]" );
			}
			
			// Empty data gives [0, 0] rather than the float.MaxValue and float.MinValue start
			// values.
			if ( data.Length == 0 ) {
				return new float[ 2 ];
			}
			
			// If the subregion contains no voxels, these start values are returned as they are, so
			// min will be greater than max.
			float maxvalue = float.MinValue;
			float minvalue = float.MaxValue;
			
			int indx = 0;
			int endframe = this != null? frames : 1;
			int beginframe = 0;
			
			// Without a fourth axis in the subregion, every frame is scanned.
			if ( subregion.Length > 3 ) {
				beginframe = subregion.GetLimit( 3, Limits.Limit.LOW );
				endframe = subregion.GetLimit( 3, Limits.Limit.HIGH );
			}
			
			// This value is the number of planes; it is used below as the plane count per frame in
			// the index formula.
			int framelength = dim.Length>2? dim.planes : 1;
			int endplane = dim.Length>2? subregion.GetLimit( 2, Limits.Limit.HIGH ) : 1;
			int beginplane = dim.Length>2? subregion.GetLimit( 2, Limits.Limit.LOW ) : 0;
			
			for ( int t = beginframe; t < endframe; t++ ) {
				for ( int z = beginplane; z < endplane; z++ ) {
					for ( int y = subregion.GetLimit( 1, Limits.Limit.LOW ); y < subregion.GetLimit( 1, Limits.Limit.HIGH ); y++ ) {
						for ( int x = subregion.GetLimit( 0, Limits.Limit.LOW ); x < subregion.GetLimit( 0, Limits.Limit.HIGH ); x++ ) {
							// The layout is x fastest, then y, z and t. For example, in a 4x4x2
							// image, voxel (1,2,1) at t=1 is at 32 + 16 + 8 + 1 = 57.
							indx = t * framelength * dimy * dimx
								 + z * dimx * dimy
								 + y * dimx
								 + x
								 ;
							if ( data[ indx ] < minvalue ) 
								minvalue = data[ indx ];
							
							if ( data[ indx ] > maxvalue )
								maxvalue = data[ indx ];
						}
					}
				}
			}
			return new float[] { minvalue, maxvalue };
		}
		
		/// <summary>
		/// Gets intensity curve for some voxel at the given index.
		/// </summary>
		/// <returns>
		/// Intensity curve.
		/// </returns>
		/// <param name='x'>
		/// Voxel index x.
		/// </param>
		/// <param name='y'>
		/// Voxel index y.
		/// </param>
		/// <param name='z'>
		/// Voxel index z.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when X, Y or Z index is outside of the image plane in question.
		/// </exception>
		public float[] GetCurve( int x, int y, int z )
		{
			if ( x < 0 || x >= width )
				throw new JALTETORInvalidArgumentsException( "x-coordinate " + x + " is out of image plane array bounds [0.." + (width-1) + "]." );
			if ( y < 0 || y >= height )
				throw new JALTETORInvalidArgumentsException( "y-coordinate " + y + " is out of image plane array bounds [0.." + (height-1) + "]." );
			if ( z < 0 || z >= planes )
				throw new JALTETORInvalidArgumentsException( "z-coordinate " + z + " is out of image plane array bounds [0.." + (planes-1) + "]." );
			
			// The number of frames is taken from the data length rather than from dim, so gate or
			// bed axes also add curve points.
			int framenum = dataLength / frameLength;
			float[] retvalue = new float[ framenum ];
			int frm_length = frameLength;
			// This is the voxel's offset inside one frame; each curve point is one frameLength
			// further along.
			int indx = z * dimx * dimy + y * dimx + x;
			
			for ( int i = 0; i < framenum; i++ ) {
				retvalue[ i ] = data[ indx + i * frm_length ];
			}
			return retvalue;
		}
		/// <summary>
		/// Gets intensity curve for some voxel at the given index.
		/// </summary>
		/// <returns>
		/// Intensity curve as float array.
		/// </returns>
		/// <param name='location'>
		/// Voxel index [0..frameLength-1].
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when index is outside of the image plane in question.
		/// </exception>
		public float[] GetCurve( int location )
		{
			// The location is a flat offset inside one frame, as x + y*width + z*width*height.
			if ( location < 0 || location >= frameLength )
				throw new JALTETORInvalidArgumentsException( "Index " + location + " is out of image plane array bounds [0.." + (frameLength-1) + "]." );
			int framenum = dataLength / frameLength;
			int frm_length = frameLength;
			float[] retvalue = new float[ framenum ];
			
			for ( int i = 0; i < framenum; i++ ) {
				retvalue[ i ] = data[ i * frm_length + location ];
			}
			return retvalue;
		}
		/// <summary>
		/// Gets intensity curve for some voxel.
		/// </summary>
		/// <returns>
		/// Intensity curve as float array.
		/// </returns>
		/// <param name='location'>
		/// Voxel coordinate.
		/// </param>
		/// <exception cref='JALTETORInvalidArgumentsException'>
		/// Is thrown when coordinate is outside of the image.
		/// </exception>
		public float[] GetCurve( IntPoint location )
		{
			if ( location.x < 0 || location.x >= width )
				throw new JALTETORInvalidArgumentsException( "x-coordinate " + location.x + " is out of image plane array bounds [0.." + (width-1) + "]." );
			if ( location.y < 0 || location.y >= height )
				throw new JALTETORInvalidArgumentsException( "y-coordinate " + location.y + " is out of image plane array bounds [0.." + (height-1) + "]." );
			if ( location.z < 0 || location.z >= planes )
				throw new JALTETORInvalidArgumentsException( "z-coordinate " + location.z + " is out of image plane array bounds [0.." + (planes-1) + "]." );
			
			int framenum = dataLength / frameLength;
			float[] retvalue = new float[ framenum ];
			int frm_length = frameLength;
			// This gives the same offset as the (x, y, z) overload, built from the point's
			// coordinates.
			int indx = location.z * dimx * dimy + location.y * dimx + location.x;
			
			for ( int i = 0; i < framenum; i++ ) {
				retvalue[ i ] = data[ i * frm_length + indx ];
			}			
			return retvalue;
		}
		
		/// <summary>
		/// Gets the frame limits.
		/// </summary>
		/// <returns>
		/// The frame limits.
		/// </returns>
		/// <param name='frame'>
		/// Frame.
		/// </param>
		public IntLimits GetFrameLimits( int frame )
		{
			return GetDimensionLimits( frame, 3 );
		}
		
		/// <summary>
		/// Gets the gate limits.
		/// </summary>
		/// <returns>
		/// The gate limits.
		/// </returns>
		/// <param name='gate'>
		/// Gate.
		/// </param>
		public IntLimits GetGateLimits( int gate )
		{
			return GetDimensionLimits( gate, 4 );
		}
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public float this [ int x, int y, int z, int t ] {
			get {
				return GetValue( new int[] { x, y, z, t } );
			}
			set {
				base.SetValue( value, new int[] { x, y, z, t } );
			}
		}

        /// <summary>
        /// Get the frame.
        /// </summary>
        /// <param name="frame">
        /// Frame number
        /// </param>
        /// <returns>
        /// One frame as Image class.
        /// </returns>
        public Image GetFrame(int frame)
        {
			Image img = GetSubImage( GetFrameLimits( frame ) );
			// Size-1 axes are removed, so a single frame comes back as a 3-D image.
			img.dim.RemoveSingletons();
			return img;
		}

        /// <summary>
        /// Sets the frame.
        /// </summary>
        /// <param name="frame">
        /// Frame number
        /// </param>
        /// <param name="image">
        /// Image reference.
        /// </param>
        public void SetFrame( int frame, ref Image image )
        {
			SetSubImage( GetFrameLimits( frame ), ref image );
		}
		
		/// <summary>
		/// Prints the image.
		/// </summary>
		public new void PrintImage ()
		{
			base.PrintImage ();
			Console.WriteLine( " Dynamic:" );
			Console.Write( "   frameStartTimes:" );
			for ( int i = 0; i < frameStartTimes.Length; i++ ) {
				Console.Write( " " + frameStartTimes[ i ] );
			}
			Console.WriteLine();
			Console.Write( "   frameDurations:" );
			for ( int i = 0; i < frameDurations.Length; i++ ) {
				Console.Write( " " + frameDurations[ i ] );
			}
			Console.WriteLine();
		}

        /// <summary>
        /// Compares two DynamicImage instances against each other.
        /// Both instances must consist the exact same data.
        /// </summary>
        /// <param name="obj">DynamicImage instance.</param>
        /// <returns>True if both instances are same, otherwise false</returns>
        public override bool Equals(object obj)
        { 
            if (obj is DynamicImage)
            { 
                DynamicImage tmp = obj as DynamicImage;

                // Images with a different frame count are not equal; otherwise the loop compares
                // the timing of each frame.
                if (tmp.frameStartTimes.Length != this.frameStartTimes.Length)
                    return false;
                for (int i = 0; i < this.frameStartTimes.Length; i++)
                {
                    if (frameStartTimes[i] != tmp.frameStartTimes[i])
                        return false;
                    if (this.frameDurations[i] != tmp.frameDurations[i])
                        return false;
                }

                return base.Equals(tmp);
            }
            else
            {
                return false;
            }
        }
        
        public override int GetHashCode()
        {
            // Only the base state is hashed; instances that differ only in timing can share a
            // hash, which is allowed.
            return base.GetHashCode();
        }

		/// <summary>
		/// Multiplication operator.
		/// </summary>
		/// <param name="image">Image file.</param>
		/// <param name="value">Constant value.</param>
		/// <returns>Returns a copy of the image, that has its values multiplied by the constant value.</returns>
		public static DynamicImage operator*( DynamicImage image, float value ) {
			// Ret is a copy of image, so the operand is left as it was.
			DynamicImage Ret = new DynamicImage( image );

            for (int i = 0; i < Ret.data.Length; i++)
            {
				Ret.data[ i ] = image.data[ i ] * value;
			}
			return Ret;
		}
		
		/// <summary>
		/// Plus operator.
		/// </summary>
		/// <param name="image">Image file.</param>
		/// <param name="value">Constant value.</param>
		/// <returns>
		/// Image file instance that has as data sum of its own data and constant value.
		/// </returns>
		public static DynamicImage operator+( DynamicImage image, float value ) {
			// This also leaves the operand as it was, just like the multiplication operator.
			DynamicImage Ret = new DynamicImage( image );

            for (int i = 0; i < Ret.data.Length; i++)
            {
				Ret.data[ i ] = image.data[ i ] + value;
			}
			return Ret;
		}
		
		/// <summary>
		/// Plus operator.
		/// </summary>
		/// <param name="image">Image file.</param>
		/// <param name="value">Other image file.</param>
		/// <returns>
		/// Image file instance that has as data sum of its own data and other's data.
		/// </returns>
		/// <exception cref='JALTETORException'>
		/// Is thrown when images dimensions do not match.
		/// </exception>
		public static DynamicImage operator+( DynamicImage image, Image value ) {
			// The casts to Limits make this a comparison of the dimension limits as Limits values.
			if ( (Limits) image.dim != (Limits) value.dim ) {
				throw new JALTETORException( "Cannot apply arithmetic + operation because image sizes are not the same" );
			}
			// The sum goes to a copy of the left operand, which is returned as the result.
			DynamicImage Ret = new DynamicImage( image );
			for ( int i = 0; i < Ret.data.Length; i++ ) {
				Ret.data[ i ] = image.data[ i ] + value[ i ];
			}
			return Ret;
		}
	}
}
