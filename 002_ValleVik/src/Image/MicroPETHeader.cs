/*
 * Holds the header of a MicroPET-family scan file as a flat set of public fields. The nested enums
 * give the coded values that fields such as model, modality, data type and reconstruction type may
 * hold. A header is built either empty, keeping each field's initializer, or as a field-by-field
 * copy of another header. MicroPETHeader_CTspecific passes its source header to the copy
 * constructor here, so only these base fields are carried over and its CT fields start at their
 * own defaults. Every enum member has an explicit number, so casts between integers and these
 * enums depend only on those values.
 */
using System;

namespace ValleVik.Image
{
	/// <summary>
	///	Header data for MicroPET analysis with any type of data. This means that this header will include data from both PET scanners and the MicroCAT II
	/// </summary>
public 	class MicroPETHeader
	{
	

	/// <summary>
	/// Values are sparse, so casting an unlisted integer such as 2003 yields a value with no name.
	/// Numbers match the same-named members of Modality_configuration, so
	/// (Modality_configuration)model_number.Rodent gives Modality_configuration.Rodent (2001),
	/// while model_number.mSPECT (4000) and Inveon_MM_Platform (5001) have no counterpart there.
	/// </summary>
	public enum model_number
	{
		Unknown				=0,
		Primate				=2000,
		Rodent				=2001,
		microPET2			=2002,
		Focus_220			=2500,
		Focus_120			=2501,
		mCAT				=3000,
		mCATII				=3500,
		mSPECT				=4000,
		Inveon_Dedicated_PET=5000,
		Inveon_MM_Platform	=5001,
		MR_PET_Head_Insert	=6000,
		Tuebingen_PET_MR	=8000
	};
	/// <summary>
	/// Unknown is -1 rather than 0, so a field of this type left at its zero default would read as
	/// PET; the modality field is initialized to Unknown explicitly, and the copy constructor
	/// carries over whatever value the source holds.
	/// </summary>
	public enum scanner_modality
	{
		Unknown			= -1,
		PET             = 0,
		CT              = 1,
		SPECT           = 2
	};
	/// <summary>
	/// Shares numbers with model_number for the same names and adds CT variants 3600 to 3603 and
	/// Inveon_MM_PET at 5500; listing 5500 last has no effect because each value is explicit, and
	/// the field with no initializer starts at Unknown (0).
	/// </summary>
	public enum Modality_configuration
	{
		Unknown						= 0,
		Primate						= 2000,						// Primate cylindrical scanner
		Rodent						= 2001,						// Rodent cylindrical scanner
		microPET2					= 2002,						// microPET II scanner
		Focus_220					= 2500,						// Siemens/CTI Focus 220
		Focus_120					= 2501,						// Siemens/CTI Focus 120
		mCAT						= 3000,						// microCAT I micro CT scanner
		mCATII						= 3500,						// microCAT II micro CT scanner
		Inveon_MM_Std_CT			= 3600,						// Inveon Multimodality CT (Std resolution)
		Inveon_MM_HiRes_Std_CT		= 3601,						// Inveon Multimodality CT (High Res Std FOV)
		Inveon_MM_Std_LFOV_CT		= 3602,						// Inveon Multimodality CT (Std Res, Low Field of View)
		Inveon_MM_HiRes_LFOV_CT		= 3603,						// Inveon Multimodality CT (High Res, Low Field of view)
		Inveon_Dedicated_PET		= 5000,						// Inveon Dedicated PET
		MR_PET_Head_Insert			= 6000,						// MR-PET Human Head insert
		Tuebingen_PET_MR			= 8000,						// Prototype simultaneous PET-MR system
		Inveon_MM_PET				= 5500						// Inveon Multimodality PET	
	};

	/// <summary>
	/// The acquisition_mode field has no initializer and so starts at Unknown (0); members prefixed
	/// CT_ use 9 and 10 and those prefixed SPECT_ use 11 to 16.
	/// </summary>
	public enum Acquisition_mode
	{
			Unknown=0					,	
			Blank=1						,			
			Emission=2					,			
			Dynamic=3					,			
			Gated=4						,	
			Continuous_bed_motion=5		,	
			Singles_transmission=6		,	
			Windowed_coincidence_transmission=7,
			Non_windowed_coincidence_transmission=8,
			CT_projection=9				,	
			CT_calibration=10			,	
			SPECT_planar_projection=11  ,	
			SPECT_multi_projection=12	,	
			SPECT_calibration=13		,	
			SPECT_normalization=14		,	
			SPECT_detector_estup=15		,	
			SPECT_scout_view=16	
	};

	public enum Arc_correction
	{
		Unknown			= 0,
		Radial			= 1,
		Resampled		= 2
	};
	/// <summary>
	/// attenuation_applied has no initializer, so a new header reports No_attenuation (0).
	/// </summary>
	public enum Attenuation_correction
	{
		No_attenuation					= 0,
		Point_source_windowed_TX		= 1,
		Point_source_singles			= 2,
		Segmented_Point_source_TX		= 3,
		Segmented_Point_source_singled	= 4,
		Geometry						= 5,
		Non_positron					= 6,
		Point_source_nonwindowed_TX		= 7
	};
	/// <summary>
	/// bed_control is set to Unknown explicitly, which is also its zero default.
	/// </summary>
	public enum Bed_Control
	{
		Unknown			= 0,
		Dedicated_PET	= 1,
		microCAT_II		= 2,
		Multimodality	= 3,
		microPET		= 4
	};
	/// <summary>
	/// bed_motion starts at Static_or_unknown (0), while number_of_bed_positions separately starts
	/// at 1.
	/// </summary>
	public enum Bed_motion
	{
		Static_or_unknown	= 0,
		Continuous			= 1,
		Multiple			= 2
	};
	/// <summary>
	/// calibration_units defaults to Bq_cc (2), not to the zero Unknown, and calibration_factor and
	/// calibration_branching_fraction both default to 1.0.
	/// </summary>
	public enum Calibration_units
	{
		Unknown			= 0,
		nCi_cc			= 1,
		Bq_cc			= 2
	};
	/// <summary>
	/// No member has the value 7, so (Data_file_type)7 is a legal C# value for which Enum.IsDefined
	/// returns false and ToString returns "7"; file_type starts at Unknown.
	/// </summary>
	public enum Data_file_type
	{
		Unknown								= 0,
		List_mode							= 1,
		Sinogram							= 2,
		Normalization						= 3,
		Attenuation							= 4,
		Image								= 5,
		Blank								= 6,
		Mu_map								= 8,
		Scatter_correction					= 9,
		Crystal_efficiency					= 10,
		Crystal_interference_correction		= 11,
		Transaxial_geometric_correction		= 12,
		Axial_geometric_correction			= 13,
		CT_projection						= 14,
		SPECT_raw_projection				= 15,
		SPECT_energy_data					= 16,
		SPECT_normalization					= 17
	};
	/// <summary>
	/// Images are stored in the sinogram order ElVwAxRd, which for images is XYZW; ZYXW and
	/// GEN_YXZW are image orders that MicroPETFile does not write.
	/// </summary>
	public enum Data_order
	{
		View			= 0,
		Sinogram		= 1,
		/// <summary>
		/// Sharing the value 1 with Sinogram makes the two names interchangeable: data_order's
		/// default Sinogram compares equal to XYZW, and which of the two names ToString returns for
		/// 1 is not specified.
		/// </summary>
		XYZW			= 1,
		ZYXW			= 2,
		GEN_YXZW		= 3
	};
	/// <summary>
	/// The data_type field defaults to Intel_4byte_Float (4) rather than Unknown; each name other
	/// than Byte gives its element width as 2 or 4 bytes.
	/// </summary>
	public enum Data_type
	{
		Unknown				= 0,
		Byte				= 1,
		Intel_2byte_Int		= 2,
		Intel_4byte_Int		= 3,
		Intel_4byte_Float	= 4,
		Sun_4byte_Float		= 5,
		Sun_2byte_Int		= 6,
		Sun_4byte_Int		= 7
	};
	/// <summary>
	/// deadtime_correction_applied defaults to Global (1), so a fresh header reports this
	/// correction before any value is assigned.
	/// </summary>
	public enum Deadtime_correction
	{
		No_deadtime		= 0,
		Global			= 1,
		CMS				= 2,
		Global_avg		= 3,
		Black_TX		= 4
	};
	/// <summary>
	/// Used by x_filter_type, y_filter_type and z_filter_type, which start at No_filter (0) while
	/// their matching cutoffs start at 0.5.
	/// </summary>
	public enum Filter_type
	{
		No_filter		= 0,
		Ramp			= 1,
		First_order		= 2,
		Hanning			= 3,
		Hamming			= 4,
		Parzen			= 5,
		Shepp			= 6,
		Second_order	= 7
	};
	/// <summary>
	/// inch is 4 and no member has 3; subject_length_units starts at Unknown (0) while
	/// subject_length starts at 0.
	/// </summary>
	public enum Length_unit
	{
		Unknown			= 0,
		mm				= 1,
		cm				= 2,
		inch			= 4
	};
	/// <summary>
	/// normalization_applied defaults to Cylinder_source_component (4), not to the zero
	/// No_normalization.
	/// </summary>
	public enum Normalization_type
	{
		No_normalization			= 0,
		Point_source_inversion		= 1,
		Point_source_component		= 2,
		Cylinder_source_inversion	= 3,
		Cylinder_source_component	= 4,
		Darkbright_field			= 5,
		SPECT_flood					= 6
	};
	/// <summary>
	/// osem2d_method starts at Unweighted (0); osem2d_zoom starts at 1.0, while the subset and
	/// iteration counts start at 0.
	/// </summary>
	public enum OSEM_method
	{
		Unweighted				= 0,
		Attenuation_weighted	= 1
	};
	/// <summary>
	/// Shared by dose_units, which starts at Unknown (0), and activity_units, which starts at MBq
	/// (2), so a fresh header already gives the two fields different units.
	/// </summary>
	public enum Radioactivity_units
	{
		Unknown			= 0,
		mCi				= 1,
		MBq				= 2
	};
	/// <summary>
	/// rebinning_type starts at Unknown (0) and rebinning_version at 0.
	/// </summary>
	public enum Rebinning
	{
		Unknown			= 0,
		Full3D			= 1,
		SingleSlice		= 2,
		Fourier			= 3
	};
	/// <summary>
	/// Values 4 and 5 are not defined; recon_algorithm defaults to OSEM2d (2).
	/// </summary>
	public enum Reconstruction_type
	{
		Unknown			= 0,
		FBP				= 1,
		OSEM2d			= 2,
		OSEM3d			= 3,
		OSEM3D_MAP		= 6,
		MAPTR			= 7,
		MAP_3D			= 8,
		Feldkamp		= 9
	};
	/// <summary>
	/// registration_available has no initializer, so it starts at No_registration_data (0).
	/// </summary>
	public enum Registration_data_availability
	{
		No_registration_data	= 0,
		CT_registration_data	= 1,
		PET_registration_data	= 2
	};
	/// <summary>
	/// Used by the CT subclass's rotation_direction field, which starts at Clockwise (0) because it
	/// has no initializer.
	/// </summary>
	public enum Rotation_direction
	{
		Clockwise			= 0,
		Counterclockwise	= 1
	};
	/// <summary>
	/// scatter_correction starts at No_correction (0).
	/// </summary>
	public enum Scatter_correction
	{
		No_correction	= 0,
		Tail			= 1,
		MonteCarlo		= 2,
		Direct			= 3,
		Model_TX		= 4,
		Off_window_TX	= 5,
		Singled_TX		= 6
	};
	/// <summary>
	/// tx_src_type starts at Unknown (0).
	/// </summary>
	public enum Source_type
	{
		Unknown			= 0,
		Point			= 1,
		Line			= 2
	};
	/// <summary>
	/// subject_orientation starts at Unknown (0).
	/// </summary>
	public enum Subject_orientation
	{
		Unknown			= 0,
		FFP				= 1,
		HFP				= 2,
		FFS				= 3,
		HFS				= 4,
		FFR				= 5,
		HFR				= 6,
		FFL				= 7,
		HFL				= 8
	};
	/// <summary>
	/// oz is 2 and kg is 3, so the numbers do not group metric and imperial units;
	/// subject_weight_units starts at Unknown (0).
	/// </summary>
	public enum Weight_unit
	{
		Unknown			= 0,
		g				= 1,
		oz				= 2,
		kg				= 3,
		lb				= 4
	};

		/// <summary>
		/// Leaves fields at their declared initializers: for example, number_of_dimensions is 3,
		/// zoom and pixel_size_x, pixel_size_y and pixel_size_z are 1.0, and manufacturer is an
		/// empty string. String fields without an initializer, such as file_name, are null.
		/// </summary>
		public MicroPETHeader()
		{
		}

		/// <summary>
		/// Field initializers run before this body, so each value in hdr replaces the default; for
		/// example, hdr.zoom of 2.0 gives 2.0 here. A field added to the class without a matching
		/// line below keeps its initializer in the copy. A null hdr throws NullReferenceException
		/// at the first assignment.
		/// </summary>
		public MicroPETHeader(MicroPETHeader hdr)
		{
			// Assignments follow roughly alphabetical order, not declaration order, so a missing
			// field is easiest to spot by name rather than position.
			acquisition_file_name			= hdr.acquisition_file_name;
			acquisition_mode				= hdr.acquisition_mode;
			acquisition_notes				= hdr.acquisition_notes;
			acquisition_user_id				= hdr.acquisition_user_id;
			activity_before_injection		= hdr.activity_before_injection;
			activity_before_injection_time	= hdr.activity_before_injection_time;
			activity_units					= hdr.activity_units;
			analgesia						= hdr.analgesia;
			anesthesia						= hdr.anesthesia;
			arc_correction_applied			= hdr.arc_correction_applied;
			attenuation_applied				= hdr.attenuation_applied;
			attenuation_filename			= hdr.attenuation_filename;
			axial_blocks					= hdr.axial_blocks;
			axial_crystal_pitch				= hdr.axial_crystal_pitch;
			axial_crystals_per_block		= hdr.axial_crystals_per_block;
			axial_plane_size				= hdr.axial_plane_size;
			bed_control						= hdr.bed_control;
			bed_motion						= hdr.bed_motion;
			calibration_branching_fraction	= hdr.calibration_branching_fraction;
			calibration_factor				= hdr.calibration_factor;
			calibration_units				= hdr.calibration_units;
			crystal_thickness				= hdr.crystal_thickness;
			data_order						= hdr.data_order;								;
			data_type						= hdr.data_type					            	;
			deadtime_correction_applied		= hdr.deadtime_correction_applied	        	;
            decay_correction_applied        = hdr.decay_correction_applied                  ;
			default_projections				= hdr.default_projections					;
			default_transaxial_angles		= hdr.default_transaxial_angles					;
			depth_of_interaction			= hdr.depth_of_interaction						;
			dose							= hdr.dose										;
			dose_units						= hdr.dose_units								;
			file_name						= hdr.file_name									;
			file_type						= hdr.file_type									;
			food_access						= hdr.food_access								;
			gmt_scan_time					= hdr.gmt_scan_time								;
			histogram_user_id				= hdr.histogram_user_id							;
			histogram_version				= hdr.histogram_version							;
			horizontal_bed_calibration		= hdr.horizontal_bed_calibration				;
			injected_compound				= hdr.injected_compound							;
			injection_decay_correction		= hdr.injection_decay_correction				;
			injection_time					= hdr.injection_time							;
			institution						= hdr.institution								;
			intrinsic_crystal_offset		= hdr.intrinsic_crystal_offset					;
			investigator_id					= hdr.investigator_id							;
			isotope						    = hdr.isotope								    ;
			isotope_branching_fraction	    = hdr.isotope_branching_fraction			    ;
			isotope_half_life				= hdr.isotope_half_life							;
			lld								= hdr.lld										;
			manufacturer					= hdr.manufacturer								;
			modality						= hdr.modality									;
			modality_configuration			= hdr.modality_configuration					;	
            model                           = hdr.model                                     ;
			normalization_applied			= hdr.normalization_applied						;
			normalization_filename			= hdr.normalization_filename					;
			number_detector_panels			= hdr.number_detector_panels					;
			number_of_bed_positions			= hdr.number_of_bed_positions					;
			number_of_dimensions			= hdr.number_of_dimensions						;	
			number_of_singles_rates			= hdr.number_of_singles_rates					;
			operator_id						= hdr.operator_id								;	
			osem2d_em_iterations			= hdr.osem2d_em_iterations						;
			osem2d_iterations				= hdr.osem2d_iterations							;
			osem2d_map_E					= hdr.osem2d_map_E								;
			osem2d_map_P					= hdr.osem2d_map_P								;
			osem2d_method					= hdr.osem2d_method								;
			osem2d_subsets					= hdr.osem2d_subsets							;
			osem2d_x_offset					= hdr.osem2d_x_offset							;
			osem2d_y_offset					= hdr.osem2d_y_offset							;
			osem2d_zoom						= hdr.osem2d_zoom								;
			other_drugs						= hdr.other_drugs								;
            // pixel_size is copied independently of the per-axis sizes, and nothing here derives
            // one from the others; a new header starts it at 0 while the per-axis sizes start at
            // 1.0.
            pixel_size                      = hdr.pixel_size                                ;
			pixel_size_x					= hdr.pixel_size_x								;
			pixel_size_y					= hdr.pixel_size_y								;
			pixel_size_z					= hdr.pixel_size_z								;
			radial_fov						= hdr.radial_fov								;
			radius							= hdr.radius									;
			rebinning_type					= hdr.rebinning_type							;
			rebinning_version				= hdr.rebinning_version							;
			recon_algorithm					= hdr.recon_algorithm							;
			recon_version					= hdr.recon_version								;
			reconstruction_user_id			= hdr.reconstruction_user_id					;
			registration_available			= hdr.registration_available					;
			residual_activity				= hdr.residual_activity							;
			residual_activity_time			= hdr.residual_activity_time					;
			ring_difference					= hdr.ring_difference							;
			scan_time						= hdr.scan_time									;
			scatter_correction				= hdr.scatter_correction						;
			scatter_correction_user_id		= hdr.scatter_correction_user_id				;
			span							= hdr.span										;
			spatial_identifier				= hdr.spatial_identifier						;
			src_cm_per_rev					= hdr.src_cm_per_rev							;
			src_radius						= hdr.src_radius								;
			src_steps_per_rev				= hdr.src_steps_per_rev							;
			study							= hdr.study										;
			study_identifier				= hdr.study_identifier							;
			study_model						= hdr.study_model								;
			subject_age						= hdr.subject_age								;
			subject_date_of_birth			= hdr.subject_date_of_birth						;
			subject_genus					= hdr.subject_genus								;
			subject_glucose_level			= hdr.subject_glucose_level						;
			subject_glucose_level_time		= hdr.subject_glucose_level_time				;
			subject_identifier				= hdr.subject_identifier						;
			subject_length					= hdr.subject_length							;
			subject_length_units			= hdr.subject_length_units						;
            subject_orientation             = hdr.subject_orientation                       ;
			subject_phenotype				= hdr.subject_phenotype							;
			subject_scan_region				= hdr.subject_scan_region						;
			subject_sex						= hdr.subject_sex								;
			subject_weight					= hdr.subject_weight							;
			subject_weight_units			= hdr.subject_weight_units						;
			time_frames						= hdr.time_frames								;
			timing_window					= hdr.timing_window								;
			total_frames					= hdr.total_frames								;
			transaxial_bin_size				= hdr.transaxial_bin_size						;
			transaxial_blocks				= hdr.transaxial_blocks							;
			transaxial_crystal_pitch		= hdr.transaxial_crystal_pitch					;
			transaxial_crystals_per_block	= hdr.transaxial_crystals_per_block				;
			// transformation_matrix is held as a string, so both headers refer to the same
			// immutable string, and assigning a new string to either one leaves the other
			// unchanged.
			transformation_matrix			= hdr.transformation_matrix						;
			tx_src_type						= hdr.tx_src_type								;
			uld								= hdr.uld										;
			w_dimension						= hdr.w_dimension								;
			water_access					= hdr.water_access								;
			version							= hdr.version									;
			vertical_bed_calibration		= hdr.vertical_bed_calibration					;
			volume_origin_x					= hdr.volume_origin_x							;
			volume_origin_y					= hdr.volume_origin_y							;
			volume_origin_z					= hdr.volume_origin_z							;
			x_dimension						= hdr.x_dimension								;
			x_filter_cutoff					= hdr.x_filter_cutoff							;
			x_filter_type					= hdr.x_filter_type								;
			x_offset						= hdr.x_offset									;
			y_dimension						= hdr.y_dimension								;
			y_filter_cutoff					= hdr.y_filter_cutoff							;
			y_filter_type					= hdr.y_filter_type								;
			y_offset						= hdr.y_offset									;
			z_dimension						= hdr.z_dimension								;
			z_filter_cutoff					= hdr.z_filter_cutoff							;
			z_filter_type					= hdr.z_filter_type								;
			// zoom defaults to 1.0 on a fresh header; osem2d_zoom, copied above, is a separate
			// field with its own 1.0 default.
			zoom							= hdr.zoom										;
		}


		/// <summary>
		/// Declared first among the fields but copied near the end of the constructor, since
		/// declaration order and copy order are unrelated; a new header starts it at 0.
		/// </summary>
		public float version;

		// model
		public model_number model;
		// modality
		public scanner_modality modality = scanner_modality.Unknown;

		// manufacturer
		public string manufacturer = "";
		// institution
		public string institution = "Undefined institution";
		// study
		public string study = "Undefined study type";
		// modality_configuration
		public Modality_configuration modality_configuration;

		// file_name
		public string file_name;
		// file_type
		public Data_file_type file_type;

		// acquisition_mode
		public Acquisition_mode acquisition_mode;
		// data_type
		public Data_type data_type = Data_type.Intel_4byte_Float;

		// total_frames
		public int total_frames;
		// time_frames
		public int time_frames;
		// number_of_bed_positions
		public int number_of_bed_positions = 1;

		// bed_control
		public Bed_Control bed_control = Bed_Control.Unknown;
		// bed_motion
		public Bed_motion bed_motion;
		// horizontal_bed_calibration
		public float horizontal_bed_calibration;
		// vertical_bed_calibration
		public float vertical_bed_calibration;

		// number_detector_panels
		public int number_detector_panels = 1;

		// axial_plane_size
		public float axial_plane_size;
		// transaxial_bin_size
		public float transaxial_bin_size;
		// number_of_dimensions
		public int number_of_dimensions = 3;
		// x_dimension
		public int x_dimension;
		// y_dimension
		public int y_dimension;
		// z_dimension
		public int z_dimension;

		// acquisition_user_id
		public string acquisition_user_id;
		// histogram_user_id
		public string histogram_user_id;
		// reconstruction_user_id
		public string reconstruction_user_id;
		// scatter_correction_user_id
		public string scatter_correction_user_id;
		// acquisition_notes
		public string acquisition_notes;

		// normalization_applied
		public Normalization_type normalization_applied = Normalization_type.Cylinder_source_component;
		// recon_algorithm
		public Reconstruction_type recon_algorithm = Reconstruction_type.OSEM2d;
		// scan_time
		public string scan_time;
		// gmt_scan_time
		public string gmt_scan_time;
		// volume_origin_x
		public int volume_origin_x;
		// volume_origin_y
		public int volume_origin_y;
		// volume_origin_z
		public int volume_origin_z;
		// registration_available
		public Registration_data_availability registration_available;
		// transformation_matrix
		public string transformation_matrix;
		// spatial_identifier
		public string spatial_identifier;
		// normalization_filename
		public string normalization_filename;

		// recon_version
		public float recon_version;
		// x_filter_cutoff
		public float x_filter_cutoff = 0.5f;
		// x_filter_type
		public Filter_type x_filter_type;
		// y_filter_cutoff
		public float y_filter_cutoff = 0.5f;
		// y_filter_type
		public Filter_type y_filter_type;
		// z_filter_cutoff
		public float z_filter_cutoff = 0.5f;
		// z_filter_type
		public Filter_type z_filter_type;
		// x_offset
		public float x_offset;
		// y_offset
		public float y_offset;
		// zoom
		public float zoom = 1.0f;
		// pixel_size
		public float pixel_size;
		// pixelSizeX
		public float pixel_size_x = 1.0f;
		// pixelSizeY
		public float pixel_size_y = 1.0f;
		// pixelSizeZ
		public float pixel_size_z = 1.0f;


		// investigator_id
		public string investigator_id;
		// operator_id
		public string operator_id;
		// study_identifier
		public string study_identifier;
		// injected_compound
		public string injected_compound;
		// subject_identifier
		public string subject_identifier;
		// subject_genus
		public string subject_genus;

		// subject_orientation
		public Subject_orientation subject_orientation;
		
		// subject_length_units
		public Length_unit subject_length_units;
		// subject_length
		public float subject_length;
		// subject_weight_units
		public Weight_unit subject_weight_units;
		// subject_weight
		public float subject_weight;

		// subject_phenotype
		public string subject_phenotype;
		// study_model
		public string study_model;
		// anesthesia
		public string anesthesia;
		// analgesia
		public string analgesia;
		// other_drugs
		public string other_drugs;
		// food_access
		public string food_access;
		// water_access
		public string water_access;
		// subject_date_of_birth
		public string subject_date_of_birth;
		// subject_age
		public string subject_age;
		// subject_sex
		public string subject_sex;
		// subject_scan_region
		public string subject_scan_region;

		// acquisition_file_name
		public string acquisition_file_name;

		// transaxial_crystal_pitch
		public float transaxial_crystal_pitch;
		// axial_crystal_pitch
		public float axial_crystal_pitch;
		// crystal_thickness
		public float crystal_thickness;
		// depth_of_interaction
		public float depth_of_interaction;

		// isotope
		public string isotope;
		// isotope_half_life
		public float isotope_half_life;

		// isotope_branching_fraction
		public float isotope_branching_fraction = 1.0f;

		// decay_correction_applied
		public bool decay_correction_applied;

		// deadtime_correction_applied
		public Deadtime_correction deadtime_correction_applied = Deadtime_correction.Global;
		// attenaution_applied
		public Attenuation_correction attenuation_applied;
		// attenuation_filename
		public string attenuation_filename;
		// scatter_correction
		public Scatter_correction scatter_correction;

		// calibration_units
		public Calibration_units calibration_units = Calibration_units.Bq_cc;
		// calibration_factor
		public float calibration_factor = 1.0f;
		// calibration_branching_fraction
		public float calibration_branching_fraction = 1.0f;

		// dose_units
		public Radioactivity_units dose_units;
		// dose
		public float dose;
		// injection_time
		public string injection_time;
		// injection_decay_correction
		public float injection_decay_correction = 1.0f;
		// activity_units
		public Radioactivity_units activity_units = Radioactivity_units.MBq;
		// activity_before_injection
		public float activity_before_injection;
		// activity_before_injection_time
		public string activity_before_injection_time;
		// residual_activity
		public float residual_activity;
		// residual_activity_time
		public string residual_activity_time;

		// transaxial_crystals_per_block
		public int transaxial_crystals_per_block;
		// axial_crystals_per_block
		public int axial_crystals_per_block;
		// intrinsic_crystal_offset
		public int intrinsic_crystal_offset;
		// transaxial_blocks
		public int transaxial_blocks;
		// axial_blocks
		public int axial_blocks;

		// radius
		public float radius;
		// radial_fov
		public float radial_fov;

		// src_radius
		public float src_radius;
		// src_cm_per_rev
		public float src_cm_per_rev;
		// src_steps_per_rev
		public int src_steps_per_rev;

		// data_order
		public Data_order data_order = Data_order.Sinogram;

		// default_projections
		public int default_projections;
		// default_transaxial_angles
		public int default_transaxial_angles;

		// lld
		public float lld;
		// uld
		public float uld;

		// timing_window
		public float timing_window;

		// span
		public int span;
		// ring_difference
		public int ring_difference;

		// w_dimension
		public int w_dimension;

		// histogram_version
		public float histogram_version;
		// rebinning_type
		public Rebinning rebinning_type;
		// rebinning_version
		public float rebinning_version;

		// tx_src_type
		public Source_type tx_src_type;

		// osem2d_zoom
		public float osem2d_zoom = 1.0f;
		// osme2d_method
		public OSEM_method osem2d_method;
		// osem2d_subsets
		public int osem2d_subsets;
		// osem2d_iterations
		public int osem2d_iterations;
		// osem2d_em_iterations
		public int osem2d_em_iterations;
		// osem2d_map_E
		public float osem2d_map_E;
		// osem2d_map_P
		public int osem2d_map_P;
		// osem2d_x_offset
		public float osem2d_x_offset;
		// osem2d_y_offset
		public float osem2d_y_offset;

		// arc_correction_applied
		public Arc_correction arc_correction_applied;
		// number_of_singles_rates
		public int number_of_singles_rates;

		// subject_glucose_level
		public string subject_glucose_level;
		// subject_glucose_level_time
		public string subject_glucose_level_time;


	
	} // Header_MicroPET


}
