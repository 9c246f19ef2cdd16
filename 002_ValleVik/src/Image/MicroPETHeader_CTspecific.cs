namespace ValleVik.Image
{
	/// <summary>
	/// A structure used to hold the information about a CT reconstructed file
	/// </summary>
public 	class MicroPETHeader_CTspecific:MicroPETHeader
	{
		/// <summary>
		/// Only the base header fields come from hdr. Every CT-specific field keeps its
		/// initializer: zeros, null projection arrays, and freshly allocated fixed-size arrays.
		/// </summary>
		public MicroPETHeader_CTspecific(MicroPETHeader hdr):base(hdr)
		{
		}

		/// <summary>
		/// Unknown is 0 here, so No_warping is 1. A default Warping_type value means Unknown, not
		/// "no warping".
		/// </summary>
		public enum Warping_type
		{
			Unknown			= 0,
			No_warping		= 1,
			Bilinear		= 2,
			Nearest_neighbour = 3
		};
		/// <summary>
		/// The numbering differs from Warping_type: Bilinear is 1 here but 2 there. Convert between
		/// the two by name, not by casting.
		/// </summary>
		public enum Interpolation_type
		{
			Unknown				= 0,
			Bilinear			= 1,
			Nearest_neighbour	= 2
		};

		/// <summary>
		/// Pairs a projection index with one value. The projections, center offset and horizontal
		/// bed offset arrays all use this type and are null until something assigns them.
		/// </summary>
		public struct Projection
		{
			public int projection_number; public float data;
		};

		/// <summary>
		/// Leaves all base and CT fields at their initializers. The three fixed arrays are
		/// allocated with lengths 2, 3, 3 and 4.
		/// </summary>
		public MicroPETHeader_CTspecific()
		{
		}
	

		
		
		
		
		// rotation
		public float rotation;
		// z_offset
		public float z_offset;
		// gantry_rotation
		public bool gantry_rotation;
		// rotation_direction
		public Rotation_direction rotation_direction;
		// rotating_stage_start_position;
		public float rotating_stage_start_position;
		// rotating_stage_stop_position;
		public float 
		rotating_stage_stop_position;
		// number_of_projections;
		public int number_of_projections;
		// ct_file_version;
		public int ct_file_version;
		// ct_header_size; // In bytes
		public int ct_header_size;
		// ct_proj_size_transaxial;
		public int ct_proj_size_transaxial;
		// ct_proj_size_axial;
		public int ct_proj_size_axial;
		// ct_average_dark_projections;
		public int ct_average_dark_projections;
		// ct_average_light_projections;
		public int ct_average_light_projections;
		// ct_light_calibration_projections;
		public int ct_light_calibration_projections;
		// ct_dependent_light_calibration_projections;
		public int ct_dependent_light_calibration_projections;
		// ct_xray_detector_offset; // Detector offset from the multihole beam attenuator in mm
		public float ct_xray_detector_offset;
		// ct_detector_transaxial_position; // In mm
		public float ct_detector_transaxial_position;
		// ct_uncropped_transaxial_pixels;
		public int ct_uncropped_transaxial_pixels;
		// ct_uncropped_axial_pixels;
		public int ct_uncropped_axial_pixels;
		// ct_cropped_transaxial_pixels;
		public int ct_cropped_transaxial_pixels;
		// ct_cropped_axial_pixels;
		public int ct_cropped_axial_pixels;
		// ct_xray_detector_pitch; // in mm
		public float ct_xray_detector_pitch;
		// ct_horiz_rot_axis_bed_angle;
		public float ct_horiz_rot_axis_bed_angle;
		// ct_vert_rot_axis_bed_angle;
		public float ct_vert_rot_axis_bed_angle;
		// ct_exposure_time; // in ms
		public float ct_exposure_time;
		// ct_warping;
		public Warping_type ct_warping;
		// ct_defect_map_file_name; // string containing the defect map file name
		public string ct_defect_map_file_name;
		// ct_xray_voltage; // in kV
		public float ct_xray_voltage;
		// ct_anode_current; // in μA
		public float ct_anode_current;
		// ct_calibration_exposures;
		public int ct_calibration_exposures;
		// ct_cone_angle; // in degrees
		public float ct_cone_angle;
		// ct_projection_interpolation;
		public Interpolation_type ct_projection_interpolation;
		// ct_scan_time[2];
		public int[] ct_scan_time = new int[2];
		// ct_source_to_detector;
		public float ct_source_to_detector;
		// ct_source_to_crot;
		public float ct_source_to_crot;
		// ct_detector_vertical_offset;
		public float ct_detector_vertical_offset;
		// ct_detector_horizontal_tilt;
		public float ct_detector_horizontal_tilt;
		// ct_detector_vertical_tilt;
		public float ct_detector_vertical_tilt;
		// ct_transaxial_bin_factor;
		public int ct_transaxial_bin_factor;
		// ct_axial_bin_factor;
		public int ct_axial_bin_factor;
		// ct_gating;
		public int ct_gating;
		// ct_hounsfield_scale;
		public float ct_hounsfield_scale;
		// ct_hounsfield_offset;
		public float ct_hounsfield_offset;
		// ct_proj_downsample_factor;
		public int ct_proj_downsample_factor;
		// ct_first_recon_proj;
		public int ct_first_recon_proj;
		// ct_last_recon_proj;
		public int ct_last_recon_proj;
		// ct_recon_every_nth_proj;
		public int ct_recon_every_nth_proj;
		// ct_attenuation_water;
		public float ct_attenuation_water;
		// float[] ct_tx_rotation_offsets[3];
		public float[] ct_tx_rotation_offsets = new float[3];
		// float[] ct_tx_transaxial_offsets[3];
		public float[] ct_tx_transaxial_offsets = new float[3];
		// float[] ct_bh_correction_coefficients[4];
		public float[] ct_bh_correction_coefficients = new float[4];
		// ct_bh_correction;
		public float ct_bh_correction;
		// ct_aluminum_filter_thickness; // stored in cm
		public float ct_aluminum_filter_thickness;
		// ct_projection;
		public Projection[] projections;
		// ct_projection_average_center_offset;
		public float ct_projection_average_center_offset;
		// ct_projection_center_offsets;
		public Projection[] ct_projection_center_offsets;
		// ct_projection_horizontal_bed_offsets;
		public Projection[] ct_projection_horizontal_bed_offsets;
	} // Header_MicroPET_CT_specific
}
