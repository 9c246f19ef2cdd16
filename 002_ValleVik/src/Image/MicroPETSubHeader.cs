namespace ValleVik.Image
{
	/// <summary>
	/// Common part of a frame header
	/// </summary>
public 	class MicroPETSubHeader
	{
		/// <summary>
		/// Trues is the value the event_type field starts with. A default Event_type value would be
		/// Unknown.
		/// </summary>
		public enum Event_type
		{
			Unknown			= 0,
			Singles			= 1,
			Prompt			= 2,
			Delay			= 3,
			Trues			= 4,
			Energy			= 5
		}
	// short gate;
	public int gate;
	// short frame = 1;
	public int frame = 1;
	// short bed;
	public int bed;
	// float bed_offset;
	public float bed_offset;
	// float ending_bed_offset;
	public float ending_bed_offset;
	// short bed_passes;
	public int bed_passes;
	// float vertical_bed_offset;
	public float vertical_bed_offset;
	// short panel = -1;
	public int detector_panel = -1;
	// float frame_start;
	public float frame_start;
	// float frame_duration;
	public float frame_duration;
	// float scale_factor;
	public float scale_factor;
	// float minimum;
	public float minimum;
	// float maximum;
	public float maximum;
	// Event_type eventType = Event_type.Trues;
	public Event_type event_type = Event_type.Trues;
	// short energy_window = -1;
	public int energy_window = -1;

	// int data_file_pointer[2];
	public int[] data_file_pointer = new int[2];

	// float deadtime_correction;
	public float deadtime_correction;
	// float decay_correction;
	public float decay_correction;

	// int prompts_rate;
	public int prompts_rate;
	// int delays_rate;
	public int delays_rate;

	// SinglesRate singles[8];
	public Singles_rate[] singles;

	// long promtps[3];
	public long[] prompts = new long[3];
	// long delays[3];
	public long[] delays = new long[3];
	// long trues[3];
	public long[] trues = new long[3];

	/// <summary>
	/// One entry per block. The singles array holding these is null until assigned, so check it
	/// before indexing.
	/// </summary>
	public struct Singles_rate
	{
		// short block_number;
		public int block_number;
		// float singles_per_sec;
		public float singles_per_sec;
		// float raw_singles_per_sec;
		public float raw_singles_per_sec;
		// float xy_stored_singles_per_sec;
		public float xy_stored_singles_per_sec;
		// float block_singles_output_per_sec;
		public float block_singles_output_per_sec;
		// float raw_block_prompts_per_sec;
		public float raw_block_prompts_per_sec;
		// float block_prompts_per_sec;
		public float block_prompts_per_sec;
		// float raw_block_delays_per_sec;
		public float raw_block_delays_per_sec;
		// float block_delays_per_sec;
		public float block_delays_per_sec;
	};
	} // Header_MicroPET_Frame
}
