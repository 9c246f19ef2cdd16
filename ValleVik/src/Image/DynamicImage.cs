using System;
using System.Runtime.InteropServices;

namespace ValleVik.Image
{
	/// <summary>
	/// DynamicImage is one implementation of the abstract Image 
	/// class to represent spatial and temporal data.
	/// 
	/// DynamicImage is a description of a 3D 
	/// spatial data set at multiple time frames.
	/// 
	/// </summary>
	/// <remarks>This class is not thread safe and limits range of x,y,z index to
	/// Int32.MaxValue. To represent bigger image data you need to redesign the class.
	///</remarks>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(Ifile))]
	public class DynamicImage:Image
	{
		/// <summary>
		/// Indexed by frame; lengths are set in the constructors and never change afterwards, since
		/// the setters reject arrays of another length.
		/// </summary>
		private float[] frameStartTimes;
		private float[] frameDurations;

		#region constructors
		/// <summary>
		/// Only for use in derived classes.
		/// </summary>
		protected DynamicImage()
		{}
		
		/// <summary>
		/// Copy constructor
		/// Makes a clone of given image 
		/// </summary>
		/// <param name="image">image to be be used as the source for the copy constructor</param>
		public DynamicImage(Image image)
			:base(image.dim)
		{	
			while(dim.Length < 4) dim.AddLimit(0d,1d);//makes sure dim limits are four-dimensional.
			// A frame count of zero or one still gets one start time and one duration, so frame 0
			// always has a timing slot.
			if(dim.GetDimension(3)>1)
			{
				frameStartTimes = new float[dim.GetDimension(3)];
				frameDurations = new float[dim.GetDimension(3)];
			}
			else 
			{
				frameStartTimes = new float[1];
				frameDurations = new float[1];
			}
			//copy data from original image.
			for(int i=0; i<image.dataLength; i++) data[i]= image[i];
			// A dynamic image keeps its frame times in the copy.
			if(image is DynamicImage)
			{
				((DynamicImage)image).frameStartTimes.CopyTo(frameStartTimes, 0);
				((DynamicImage)image).frameDurations.CopyTo(frameDurations, 0);
			}
		}

		/// <summary>
		/// Constructs a new DynamicImage according the the given dimensions
		/// and sets all values to zero.
		/// </summary>
		/// <param name="dimx"> Single dimension ranging [0 ... dimx-1]</param>
		/// <param name="dimy">image height</param>
		/// <param name="dimz">number of planes</param>
		/// <param name="dimt">number of time frames</param>
		/// <exception cref="JALTETORInvalidArgumentsException">
		/// Parameters must be positive.
		/// </exception>
		public DynamicImage(int dimx, int dimy, int dimz, int dimt):
			base(new IntLimits(new int[]{dimx,dimy,dimz,dimt}))
		{
			// These checks run after the base constructor has already been given the limits, so a
			// bad size is only rejected here, before data is allocated.
			if(dimx<1) throw new JALTETORInvalidArgumentsException("Image width must be positive");
			if(dimy<1) throw new JALTETORInvalidArgumentsException("Image height must be positive");
			if(dimz<1) throw new JALTETORInvalidArgumentsException("Image planes must be positive");
			if(dimt<1) throw new JALTETORInvalidArgumentsException("Image times frames must be positive");
			// Holds dimx*dimy*dimz*dimt values, for example 128*128*47*24 = 18,481,152 floats,
			// with x varying fastest and frame slowest.
			data =new float[dim.GetProduct()];
			frameStartTimes = new float[dim.GetDimension(3)];
			frameDurations = new float[dim.GetDimension(3)];
		}

		/// <summary>
		/// Creates a new image according to given dimensions
		/// </summary>
		/// <param name="dimensions">width, height, then optional planes, frames</param>
		public DynamicImage(params int[] dimensions):
			this(new IntLimits(dimensions))
		{}

		/// <summary>
		/// Creates a new image according to given dimensions
		/// </summary>
		/// <param name="dimension">IntLimits that determine the image dimensions
		///</param>
		public DynamicImage(IntLimits dimension):
			base(dimension)
		{
			//makes sure dim limits are four-dimensional.
			while(dimension.Length < 4)
			{
				// Both the argument and dim are padded, so the later frame-count check reads a
				// fourth dimension from either one.
				dimension.AddLimit(0d,1d);//makes sure dim limits are four-dimensional.
				dim.AddLimit(0d,1d);//makes sure dim limits are four-dimensional.
			}
			// A missing or single frame dimension still yields timing arrays of length one.
			if(dimension.GetDimension(3)>1)
			{
				frameStartTimes = new float[dimension.GetDimension(3)];
				frameDurations = new float[dimension.GetDimension(3)];
			}
			else 
			{
				frameStartTimes = new float[1];
				frameDurations = new float[1];
			}
			
		}
		#endregion
		#region public
		#region operators and object memebers
		/// <summary>
		/// Returns a scaled copy of the operand; the operand is left as it was.
		/// </summary>
		public static DynamicImage operator*(DynamicImage image, float value)
		{	
			DynamicImage clone = new DynamicImage(image);
			for(int i=0;i<clone.data.Length;i++) 
			{
					clone.data[i] = image.data[i]*value;	
			}
			return clone;
		}

		/// <summary>
		/// Returns a copy of the operand with the value added; the operand is left as it was.
		/// </summary>
		public static DynamicImage operator+(DynamicImage image, float value)
		{	
			DynamicImage clone = new DynamicImage(image);
			for(int i=0;i<clone.data.Length;i++) 
			{
				clone.data[i] = image.data[i]+value;
			}
			return clone;
		}

		/// <summary>
		/// Add two image data sets. 
		/// 
		///Semantics of duration boundaries of acquired frames 
		///must be the same for both images if operated on.
		///
		///Number of frames must also match.
		/// </summary>
		public static DynamicImage operator+(DynamicImage image, Image value)
		{
			// Only the limits are compared; frame times and durations of the two images are not
			// checked here.
			if(image.dim != value.dim)
				throw new JALTETORException("Cannot apply arithmetic + operation because image sizes are not the same");
			// The sum goes to a copy of the left operand, and value is read through its own indexer.
			DynamicImage clone = new DynamicImage(image);
			for(int i=0;i<clone.data.Length;i++) 
			{
				clone.data[i] = image.data[i]+value[i];
			}
			
			return clone;
		}
		#endregion

		/// <summary>
		/// Number of time frames in the dynamic image. Default is one.
		/// </summary>
		public int frames
		{
			get 
			{
				// A dimension reported as zero or less is treated as one frame.
				int temp_frames = dim.GetDimension(3);
				if(temp_frames > 0) return temp_frames;
				else return 1;
			}
		}

		/// <summary>
		/// Number of time gates in the dynamic image. Default is one.
		/// </summary>
		public int gates
		{
			get 
			{
				// Dimension 4 holds gates; zero or less counts as one gate.
				int temp_gate = dim.GetDimension(4);
				if(temp_gate > 0) return temp_gate;
				else return 1;
			}
		}

		/// <summary>
		/// Number of time beds in the dynamic image. Default is one.
		/// </summary>
		public int beds
		{
			get 
			{
				// Dimension 5 holds beds; zero or less counts as one bed.
				int temp_beds = dim.GetDimension(5);
				if(temp_beds > 0) return temp_beds;
				else return 1;
			}
		}

		/// <summary>
		/// Number of detectorvector in the dynamic image. Default is one.
		/// </summary>
		public int detectorvector
		{
			get 
			{
				int temp = dim.GetDimension(6);
				// Operator precedence makes this (temp % planes) * frames * gates * beds, so only
				// temp % planes decides whether this throws.
				if((temp %planes * frames * gates * beds) != 0)
				{
					throw new JALTETORDicomFileException("number of detectorvector must comply with total number of slices");
				}
				else
				{
					if(temp > 0) return temp;
					else return 1;
				}
			}
		}

		/// <summary>
		/// Number of energywindofilestream in the dynamic image. Default is one.
		/// </summary>
		public int energywindofilestream
		{
			get 
			{
				int temp = dim.GetDimension(7);
				// Evaluates as (temp % planes) * frames * gates * beds, so only the remainder by
				// planes matters.
				if((temp %planes * frames * gates * beds) != 0)
				{
					throw new JALTETORDicomFileException("number of evergywindofilestream must comply with total number of slices");
				}
				else
				{
					if(temp > 0) return temp;
					else return 1;
				}
			}
		}

		/// <summary>
		/// Length of one frame.
		/// </summary>
		/// <returns>length of the what is supposed to be one frame</returns>
		public int frameLength
		{
			get
			{
				// Voxels in one frame, for example 128*128*47 = 770,048; frame t starts at
				// t*frameLength in data.
				return dim.GetDimension(0)*dim.GetDimension(1)*dim.GetDimension(2);
			}
		}
		
		/// <summary>
		/// Gives start times for frames.
		/// </summary>
		/// <param name="start_times">first has to be larger than zero and
		/// the array must cover durations of all frames.
		/// 
		/// The unit in the time dimension is not specified here.
		/// Real unit may be milliseconds, for example. 
		///</param>
		public void SetFrameStartTimes(double[] start_times)
		{
			// Doubles are narrowed to float before the shared validation runs.
			float[] float_times = new float[start_times.Length];
			for(int i = 0; i < start_times.Length; i++) float_times[i] = (float)start_times[i];
			SetFrameStartTimes(float_times);
		}

		/// <summary>
		/// Gives start times for frames.
		/// </summary>
		/// <param name="start_times">first has to be larger than zero and
		/// the array must cover durations of all frames.
		/// 
		/// The unit in the time dimension is not specified here.
		/// Real unit may be milliseconds, for example. 
		///</param>
		public void SetFrameStartTimes(float[] start_times)
		{
			// The frame count cannot change here; the array must have exactly one entry per frame.
			if(start_times.Length != frameStartTimes.Length)
				throw new JALTETORInvalidArgumentsException("Tried to change number of frame start times.");
			// Zero is allowed; only a negative first start time is rejected.
			if(start_times[0] < 0)
				throw new JALTETORInvalidArgumentsException("First start time is negative:"+start_times[0]);
			for(int i = 1; i < start_times.Length; i++)
			{
				// Equal neighbouring start times are accepted; only a decrease throws.
				if(start_times[i-1] > start_times[i])
					throw new JALTETORInvalidArgumentsException("START times of frames are not in ascending order.");
			}
				
			// The caller's array is kept by reference, not copied, so later edits to it change
			// this image's times.
			frameStartTimes = start_times;			
		}

		public void SetFrameStartTime(int index, double start_time)
		{
			SetFrameStartTime(index, (float) start_time);
		}

		public void SetFrameStartTime(int index, float start_time)
		{
			if(index < 0 || index >= frameStartTimes.Length)
					throw new JALTETORInvalidArgumentsException("Index "+index+" out of bounds [0.."+ (frameStartTimes.Length-1) +"]");
			// The new start may equal the previous start but may not fall before it.
			if(index > 0 && start_time < frameStartTimes[index-1])
				throw new JALTETORInvalidArgumentsException("Frame start time "+start_time+" is before previous index's value "+frameStartTimes[index-1]);
			if(index < frameStartTimes.Length-1)
			{
				// A following start of zero or less is treated as not yet set and skips the upper
				// check, so times can be filled in from first to last.
				if(frameStartTimes[index+1] > 0 && start_time > frameStartTimes[index+1])
					throw new JALTETORInvalidArgumentsException("Frame start time "+start_time+" is after following index's value "+frameStartTimes[index+1]);
			}
			frameStartTimes[index] = start_time;		
		}

		public void SetFrameEndTime(int index, double end_time)
		{
			SetFrameEndTime(index, (float) end_time);
		}

		public void SetFrameEndTime(int index, float end_time)
		{
			if(index < 0 || index >= frameStartTimes.Length)
					throw new JALTETORInvalidArgumentsException("Index "+index+" out of bounds [0.."+ (frameStartTimes.Length-1) +"]");
			// Unlike the start-time check, this compares against the previous frame's start, not
			// its end.
			if(index > 0 && end_time < frameStartTimes[index-1])
				throw new JALTETORInvalidArgumentsException("Frame end time "+end_time+" is before previous index's value "+frameStartTimes[index-1]);
			if(index < frameStartTimes.Length-1)
			{
				// An end time may reach the next frame's start but not pass it; unlike
				// SetFrameStartTime, an unset next start of zero is not skipped.
				if(end_time > frameStartTimes[index+1])
					throw new JALTETORInvalidArgumentsException("Frame end time "+end_time+" is after following index's value "+frameStartTimes[index+1]);
			}
			// Start time must be set first: only the duration is stored, as end minus start, e.g.
			// end 90 with start 60 stores 30.
			if(end_time <= frameStartTimes[index])
				throw new JALTETORInvalidArgumentsException("Frame end time "+end_time+" is not after frame's start time "+frameStartTimes[index]);
			// The end time is not kept; GetFrameEndTime later rebuilds it from start plus
			// duration.
			frameDurations[index]	= end_time- frameStartTimes[index];	
		}

		/// <summary>
		/// Gives durations for frames.
		/// 
		/// </summary>
		/// <param name="durations">must be positive and
		/// the array must cover durations of all frames.
		/// 
		/// The unit in the time dimension is not specified here.
		/// Real unit may be milliseconds, for example. 
		///</param>
		public void SetFrameDurations(float[] durations)
		{
			// Each entry goes through SetFrameDuration, so a negative value partway through throws
			// after the earlier entries are already stored.
			if(durations.Length != frameDurations.Length)
				throw new JALTETORInvalidArgumentsException("Tried to change number of frame start times.");
			
			for(int i = 0; i < durations.Length; i ++)
			{
				SetFrameDuration(i, durations[i]);
			}			
		}

		/// <summary>
		/// Gives durations for frames.
		/// 
		/// </summary>
		/// <param name="durations">must be positive and
		/// the array must cover durations of all frames.
		/// 
		/// The unit in the time dimension is not specified here.
		/// Real unit may be milliseconds, for example. 
		///</param>
		public void SetFrameDurations(double[] durations)
		{
			// Each entry is narrowed to float in SetFrameDuration; earlier entries stay set if a
			// later one throws.
			if(durations.Length != frameDurations.Length)
				throw new JALTETORInvalidArgumentsException("Tried to change number of frame start times.");
			
			for(int i = 0; i < durations.Length; i ++)
			{
				SetFrameDuration(i, durations[i]);
			}			
		}

		public void SetFrameDuration(int index, double duration)
		{
			SetFrameDuration(index, (float) duration);
		}

		/// <summary>
		/// Sets duration for specific frame
		/// </summary>
		/// <param name="index">frame number</param>
		/// <param name="duration">frame duration</param>
		public void SetFrameDuration(int index, float duration)
		{
			// Bounds are checked against the start-time array, which always has the same length as
			// the durations.
			if(index < 0 || index >= frameStartTimes.Length)
					throw new JALTETORInvalidArgumentsException("Index "+index+" out of bounds [0.."+ (frameDurations.Length-1) +"]");
			// A duration of zero is accepted.
			if(duration< 0)
				throw new JALTETORInvalidArgumentsException("Tried to set duration "+index+" a negative value:"+duration);
			frameDurations[index] = duration;	
		}
		
		/// <summary>Calculates start time of frame i from measurement start.</summary>
		/// <param name="i"> Index [0, 1, ... (Number of frames-1)].</param>
		/// <returns>Time at which data collection for this frame is started.</returns>
		public float GetFrameStartTime(int i)
		{
			if(i < 0 || i >= frameStartTimes.Length)
				throw new JALTETORInvalidArgumentsException("Index "+i+" out of bounds [0.."+ (frameStartTimes.Length-1) +"]");
			return frameStartTimes[i];
		}

		/// <returns>frame start times (acquisition starts from measurement start).</returns>
		public float[] GetFrameStartTimes()
		{
			// Returns the internal array, so changes made by the caller bypass the ordering
			// checks.
			return frameStartTimes;
		}

		public float GetFrameDuration(int i)
		{
			if(i < 0 || i >= frameStartTimes.Length)
				throw new JALTETORInvalidArgumentsException("Index "+i+" out of bounds [0.."+ (frameDurations.Length-1) +"]");
			return frameDurations[i];
		}
		
		/// <returns>frame durations.</returns>
		public float[] GetFrameDurations()
		{
			// Returns the internal array; caller changes bypass the negative-duration check.
			return frameDurations;
		}

		/// <returns>time from measurement start to end of each frame</returns>
		public float[] GetFrameEndTimes()
		{
			float[] ret_array = new float[frameStartTimes.Length];
			for(int i = 0; i < frameStartTimes.Length; i++)
				ret_array[i] = frameStartTimes[i]+frameDurations[i];
			return ret_array;
		}

		/// <summary>
		/// Time from the start of scanning to the end of this frame.
		/// </summary>
		/// <param name="i">frame index</param>
		/// <returns>time from measurement start to end of frame i.</returns>
		public float GetFrameEndTime(int i)
		{
			if(i < 0 || i >= frameStartTimes.Length)
				throw new JALTETORInvalidArgumentsException("Index "+i+" out of bounds [0.."+ (frameStartTimes.Length-1) +"]");
			return frameStartTimes[i]+frameDurations[i];
		}

		/// <returns>list of mid-times as times from measurement start</returns>
		public float[] GetFrameMidTimes()
		{
			float[] ret_array = new float[frameStartTimes.Length];
			for(int i = 0; i < frameStartTimes.Length; i++)
				ret_array[i] = frameStartTimes[i]+ frameDurations[i]/2f;
			return ret_array;
		}


		/// <summary>
		/// Finds the smallest and largest value in the given range.
		/// </summary>
		/// <param name="subregion">specifies plane or frame or image limits
		/// </param>
		/// <returns>minimum and maximum value in the given range</returns>
		public float[] GetMinMax(IntLimits subregion)
		{
			#region parameter checks
			// Only x, y and z limits are checked against the image; the frame range in dimension 3
			// is used without a bounds check.
			if(subregion.GetLimit(2, Limits.Limit.LOW)<0 ||
				subregion.GetLimit(1, Limits.Limit.LOW)<0 || 
				subregion.GetLimit(0, Limits.Limit.LOW)<0 ||
				subregion.GetLimit(2, Limits.Limit.HIGH)> dimz || 
				subregion.GetLimit(1, Limits.Limit.HIGH)> dimy ||
				subregion.GetLimit(0, Limits.Limit.HIGH)> dimx)
				throw new JALTETORInvalidArgumentsException("Subregion ["+subregion+"] is not inside image bounds ["+dim+"]");
			#endregion
			// An image with no data gives {0,0} instead of the float.MaxValue/MinValue starting
			// pair.
			if(data.Length==0) return new float[]{0,0};

			//initialization of the min and max values
			float max = float.MinValue;
			float min = float.MaxValue;
			int index = 0;
			int start_frame = 0;
			int end_frame = this!=null? frames : 1;
			// Without a fourth limit every frame is scanned.
			if(subregion.Length > 3)
			{
				start_frame = subregion.GetLimit(3, Limits.Limit.LOW);
				end_frame = subregion.GetLimit(3, Limits.Limit.HIGH);
			}
				
			
			// planes gives the stride between frames, while plane_start and plane_end set which
			// planes are scanned.
			int planes = dim.Length>2? dim.planes : 1;
			int plane_end = dim.Length>2? subregion.GetLimit(2, Limits.Limit.HIGH) : 1;
			int plane_start = dim.Length>2? subregion.GetLimit(2, Limits.Limit.LOW) : 0;
			for(int frame = start_frame; frame < end_frame; frame++)
				for(int plane = plane_start; plane < plane_end; plane++)
					for(int row = subregion.GetLimit(1, Limits.Limit.LOW); row < subregion.GetLimit(1, Limits.Limit.HIGH); row++)
						for(int col = subregion.GetLimit(0, Limits.Limit.LOW); col < subregion.GetLimit(0, Limits.Limit.HIGH); col++)
						{
							// Row-major layout with x fastest: for example with dimx=4, dimy=3,
							// planes=2, voxel (1,2,1) in frame 1 is 1*24+1*12+2*4+1 = 45.
							index = frame*planes*dimy*dimx+plane*dimx*dimy+row*dimx+col;
							if(data[index] < min) min = data[index];
							if(data[index] > max) max = data[index];
						}
			// If the subregion is empty, the result is {float.MaxValue, float.MinValue}.
			return new float[]{min,max};
		}

		/// <summary>
		/// Returns the movement of value over the different frames of time.
		/// </summary>
		public float[] GetCurve(int x, int y, int z)
		{
			#region parameter checks
			if(x<0 || x>= width) throw new JALTETORInvalidArgumentsException("x-coordinate "+x+" is out of image plane array bounds [0.."+(width-1)+"].");
			if( y<0 || y>= height) throw new JALTETORInvalidArgumentsException("y-coordinate "+y+" is out of image plane array bounds [0.."+(height-1)+"].");
			if( z<0 || z>= planes) throw new JALTETORInvalidArgumentsException("z-coordinate "+z+" is out of image plane array bounds [0.."+(planes-1)+"].");
			#endregion

			// Frame count comes from the data size, not from the frames property, so both agree
			// only when data fills whole frames.
			int frames = dataLength/frameLength;
			float[] returnable = new float[frames];
			
			int frame_length = frameLength;

			// Offset inside one frame; adding i*frameLength moves the same voxel to frame i.
			int cpos =z*dimx*dimy + y*dimx + x;//calculates the place of (x,y,z) as if there were only one frame
			for(int i=0; i < frames; i++)// goes through all frames
				returnable[i]=data[cpos + i*frame_length];//jumps to the next place of the corresponding voxel

			return returnable;
		}

		/// <summary>
		/// Returns the movement of value over the different frames of time.
		/// </summary>
		/// <param name="location">index in data array</param>
		/// <returns>value sequence in time at the location</returns>
		public float[] GetCurve(int location)
		{
			// location is an offset inside one frame, from 0 to frameLength-1, not an index into
			// the whole data array.
			if(location < 0 || location >= frameLength)
				throw new JALTETORInvalidArgumentsException("Index "+location+" is out of image plane array bounds [0.."+(frameLength-1)+"].");
			
			int frames = dataLength/frameLength;
			int frame_length = frameLength;
			float[] returnable = new float[frames];
			for(int frame=0; frame < frames; frame++)
				returnable[frame] = data[frame * frame_length + location];
	
			return returnable;
		}

		/// <summary>
		/// Returns the movement of value over the different frames of time.
		/// </summary>
		public float[] GetCurve(IntPoint location)
		{
			#region parameter checks
			if(location.x<0 || location.x >= width) throw new JALTETORInvalidArgumentsException("x-coordinate "+location.x+" is out of image plane array bounds [0.."+(width-1)+"].");
			if(location.y<0 || location.y >= height) throw new JALTETORInvalidArgumentsException("y-coordinate "+location.y+" is out of image plane array bounds [0.."+(height-1)+"].");
			if(location.z<0 || location.z >= planes) throw new JALTETORInvalidArgumentsException("z-coordinate "+location.z+" is out of image plane array bounds [0.."+(planes-1)+"].");
			#endregion

			int frames = dataLength/frameLength;
			int frame_length = frameLength;
			float[] returnable = new float[frames];
			int cpos = location.z*dimx*dimy + location.y*dimx + location.x;//calculates the place of (x,y,z) as if there were only one frame
			for(int i=0; i < frames; i++)// goes through all frames
				returnable[i]=data[i*frame_length + cpos];//jumps to the next place of the corresponding voxel

			return returnable;
		}

		/// <summary>
		/// Returns the limit corresponding to range of one frame 
		/// </summary>
		/// <param name="frame">frame index</param>
		/// <returns>limits covering the given frame</returns>
		public IntLimits GetFrameLimits(int frame)
		{
			return GetDimensionLimits(frame, 3);
		}

		/// <summary>
		/// Returns the limit corresponding to range of one gate 
		/// </summary>
		/// <param name="gate">gate index</param>
		/// <returns>limits covering the given gate</returns>
		public IntLimits GetGateLimits(int gate)
		{
			return GetDimensionLimits(gate, 4);
		}

		/// <summary>
		/// Multiple indexing is possible but the most convenient way is the 
		/// four dimensional indexing where t means the index of the frame/slice
		/// </summary>
		public float this[int x, int y, int z, int t]
		{
			get
			{
				return GetValue(new int[]{x,y,z,t});
			}
			set
			{			
				SetValue(value,new int[]{x,y,z,t});
			}
		}

		/// <summary>
		/// Deep clone of one frame.
		/// </summary>
		public Image GetFrame(int frame)
		{
			// The sub-image is copied, so later changes to it do not affect this image.
			Image ret = GetSubImage(GetFrameLimits(frame));
			// Drops the size-1 frame dimension, so a single frame comes back as a 3D image.
			ret.dim.RemoveSingletons();
			return ret;
		}

		public void SetFrame(int frame, ref Image image)
		{
			// Writes the image into the given frame's range of this image.
			SetSubImage(GetFrameLimits(frame), ref image);
		}

		public void PrintImage()
		{
			base.PrintImage();
			Console.WriteLine(" Dynamic:");
			Console.Write("   frameStartTimes:");
			for(int i=0;i<frameStartTimes.Length;i++)Console.Write(" "+frameStartTimes[i]);
			Console.WriteLine(""); 
			Console.Write("   frameDurations:");
			for(int i=0;i<frameDurations.Length;i++)Console.Write(" "+frameDurations[i]);
			Console.WriteLine(""); 
		}

		public override bool Equals(object obj)
		{
			if(obj is DynamicImage)
			{
				DynamicImage image = obj as DynamicImage;
				// Images with a different frame count are not equal; the base comparison runs
				// only after the times and durations match.
				if(frameStartTimes.Length != image.frameStartTimes.Length) return false;
				for(int i = 0; i < frameStartTimes.Length; i++)
				{
					if(frameStartTimes[i] != image.frameStartTimes[i]) return false;
					if(frameDurations[i] != image.frameDurations[i]) return false;
				}
				
				return 	base.Equals(image);
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Timing is left out of the hash, so images that are Equal still hash the same.
			return base.GetHashCode();
		}
		#endregion
	}
}
