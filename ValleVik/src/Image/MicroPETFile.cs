/*
 * Reads and writes the MicroPET image format, which pairs a text header file ending in ".img.hdr"
 * with a raw voxel file ending in ".img". ReadMicroPETSubheader turns one per-frame text block
 * into a MicroPETSubHeader. WriteHeader fills the shared microPETHeader field from the generic
 * header and image, then writes that main block followed by each entry of microPETSubheaders.
 * WriteFrame reads the data type, data order and frame count from microPETHeader to place one
 * frame's voxels in the data file, so those fields must be set before it runs. CheckFormat tests a
 * path by checking that both files exist and that the header can be read without a
 * MicroPET-specific error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace ValleVik.Image
{
	/// <summary>
	/// Exposes the class to COM: AutoDual generates a dual class interface, and Ifile is declared
	/// as its event source interface. The class keeps the parsed or to-be-written MicroPET header
	/// state in the two public fields below, alongside the generic header and image state inherited
	/// from ImageFile.
	/// </summary>
	[ComSourceInterfaces(typeof(Ifile))]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class MicroPETFile : ImageFile
	{
		/// <summary>
		/// Main header block. WriteHeader fills it before writing, and WriteFrame reads data_type,
		/// data_order and time_frames from it, so it must hold current values before a frame is
		/// written.
		/// </summary>
		public MicroPETHeader microPETHeader;
		/// <summary>
		/// One subheader per frame, written in array order after the main header. WriteHeader reads
		/// its Length without a null check, so the array must exist, even if empty, before that
		/// call.
		/// </summary>
		public MicroPETSubHeader[] microPETSubheaders;


		/// <summary>
		/// Consumes lines from the reader's current position until a line starting with
		/// "end_of_header" or the end of the stream, so each call reads one frame block and leaves
		/// the reader positioned for the next. Fields whose key never appears keep the values the
		/// MicroPETSubHeader constructor gave them.
		/// </summary>
		protected MicroPETSubHeader ReadMicroPETSubheader(StreamReader reader)
		{
			/// original C code
			///	typedef struct {
			///     char frame[80];
			///     char detector_panel[80];
			///     char event_type[80];
			///     char energy_window[80];
			///     char gate[80];
			///     char bed[80];                    
			///     char bed_offset[80];
			///     char ending_bed_offset[80];
			///     char bed_passes[80];
			///     char vertical_bed_offset[80];
			///     char data_file_pointer[80][2];    
			///     char frame_start[80];             
			///     char frame_duration[80];
			///     char scale_factor[80];             
			///     char minimum[80];                 
			///     char maximum[80];
			///     char deadtime_correction[80];
			///     char decay_correction[80];           
			///     char singles_rate[80];            
			///     char prompts[80][3];
			///     char prompts_rate[80];
			///     char delays[80][3];
			///     char trues[80][3];
			///     char delays_rate[80];            
			///     struct singles {
			///         char block_number[80];  
			///         char singles_per_sec[80];    
			///         char raw_singles_per_sec[80];                                   
			///         char xy_stored_singles_per_sec[80];                             
			///         char block_singles_output_per_sec[80];                         
			///         char raw_block_prompts_per_sec[80];                             
			///         char block_prompts_per_sec[80];                              
			///         char raw_block_delays_per_sec[80];                              
			///         char block_delays_per_sec[80];                                   
			///         } singles_rate[81];
			///     } MicroPETSubHeader;
			MicroPETSubHeader header = new MicroPETSubHeader();
			string data;
			string substr;

			// Singles lines can repeat, one per detector block, so they are gathered in file order
			// and converted to an array only once the block ends.
			List<MicroPETSubHeader.Singles_rate> tmpSingles = new List<MicroPETSubHeader.Singles_rate>();

			while (!reader.EndOfStream)
			{
				data = reader.ReadLine();
				// Comment lines are dropped before any key test, so a commented-out key never sets
				// a field.
				if (data.StartsWith("#"))	//this line is a comment
					continue;
				
				// Keys are tried in the order listed, and the first ParseField call that returns
				// non-null decides the field. Each key carries a trailing space, so "bed " is not
				// a textual prefix of "bed_offset " and the two keys stay distinct. A value that
				// fails int.Parse or float.Parse throws out of this method, because nothing here
				// catches it.
				if ((substr = ParseField(data, "frame ")) != null)
					header.frame = int.Parse(substr);
				else if ((substr = ParseField(data, "detector_panel ")) != null)
					header.detector_panel = int.Parse(substr);
				else if ((substr = ParseField(data, "event_type ")) != null)
					header.event_type = (MicroPETSubHeader.Event_type)int.Parse(substr);
				else if ((substr = ParseField(data, "energy_window ")) != null)
					header.energy_window = int.Parse(substr);
				else if ((substr = ParseField(data, "gate ")) != null)
					header.gate = int.Parse(substr);
				else if ((substr = ParseField(data, "bed ")) != null)
					header.bed = int.Parse(substr);
				else if ((substr = ParseField(data, "bed_offset ")) != null)
					header.bed_offset = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "ending_bed_offset ")) != null)
					header.ending_bed_offset = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "bed_passes ")) != null)
					header.bed_passes = int.Parse(substr);
				else if ((substr = ParseField(data, "vertical_bed_offset ")) != null)
					header.vertical_bed_offset = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "data_file_pointer ")) != null)
				{
					// Splitting on spaces with empty entries removed tolerates runs of spaces; "12
					// 34" gives [12, 34]. Only the first two values are stored. A line with fewer
					// values leaves the remaining slots untouched.
					string[] values = substr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (values.Length > 0)
						header.data_file_pointer[0] = int.Parse(values[0]);
					if (values.Length > 1)
						header.data_file_pointer[1] = int.Parse(values[1]);
				}
				else if ((substr = ParseField(data, "frame_start ")) != null)
					header.frame_start = int.Parse(substr.Replace('.', ','));
				else if ((substr = ParseField(data, "frame_duration ")) != null)
					header.frame_duration = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "scale_factor ")) != null)
					header.scale_factor = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "minimum ")) != null)
					header.minimum = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "maximum ")) != null)
					header.maximum = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "deadtime_correction ")) != null)
					header.deadtime_correction = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "decay_correction ")) != null)
					header.decay_correction = float.Parse(substr, CultureInfo.InvariantCulture);
				else if ((substr = ParseField(data, "prompts ")) != null)
				{
					// Same splitting as data_file_pointer, but up to three 64-bit counts are kept.
					// Values beyond the third are ignored.
					string[] values = substr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (values.Length > 0)
						header.prompts[0] = long.Parse(values[0]);
					if (values.Length > 1)
						header.prompts[1] = long.Parse(values[1]);
					if (values.Length > 2)
						header.prompts[2] = long.Parse(values[2]);
				}
				else if ((substr = ParseField(data, "prompts_rate ")) != null)
					header.prompts_rate = int.Parse(substr);
				else if ((substr = ParseField(data, "delays ")) != null)
				{
					// Delays use the same three-slot layout as prompts. Missing trailing values
					// keep their previous contents.
					string[] values = substr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (values.Length > 0)
						header.delays[0] = long.Parse(values[0]);
					if (values.Length > 1)
						header.delays[1] = long.Parse(values[1]);
					if (values.Length > 2)
						header.delays[2] = long.Parse(values[2]);
				}
				else if ((substr = ParseField(data, "trues ")) != null)
				{
					// Trues use the same three-slot layout as prompts and delays.
					string[] values = substr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (values.Length > 0)
						header.trues[0] = long.Parse(values[0]);
					if (values.Length > 1)
						header.trues[1] = long.Parse(values[1]);
					if (values.Length > 2)
						header.trues[2] = long.Parse(values[2]);
				}
				else if ((substr = ParseField(data, "delays_rate ")) != null)
					header.delays_rate = int.Parse(substr);
				else if ((substr = ParseField(data, "singles ")) != null)
				{
					// Each singles line becomes a new Singles_rate record. Position in the line
					// selects the field, so "5 100.5" sets block_number to 5 and singles_per_sec
					// to 100.5, and leaves the other rates at their defaults.
					string[] values = substr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					MicroPETSubHeader.Singles_rate tmp = new MicroPETSubHeader.Singles_rate();
					if (values.Length > 0)
						tmp.block_number = int.Parse(values[0]);
					if (values.Length > 1)
						tmp.singles_per_sec = float.Parse(values[1], CultureInfo.InvariantCulture);
					if (values.Length > 2)
						tmp.raw_singles_per_sec = float.Parse(values[2], CultureInfo.InvariantCulture);
				    if (values.Length > 3)
						tmp.xy_stored_singles_per_sec = float.Parse(values[3], CultureInfo.InvariantCulture);
				    if (values.Length > 4)
						tmp.block_singles_output_per_sec = float.Parse(values[4], CultureInfo.InvariantCulture);
				    if (values.Length > 5)
						tmp.raw_block_prompts_per_sec = float.Parse(values[5], CultureInfo.InvariantCulture);
				    if (values.Length > 6)
						tmp.block_prompts_per_sec = float.Parse(values[6], CultureInfo.InvariantCulture);
				    if (values.Length > 7)
						tmp.raw_block_delays_per_sec = float.Parse(values[7], CultureInfo.InvariantCulture);
				    if (values.Length > 8)
						tmp.block_delays_per_sec = float.Parse(values[8], CultureInfo.InvariantCulture);
					// The record is added even when the line has no values, so the number of
					// singles entries equals the number of singles lines read.
					tmpSingles.Add(tmp);
				}

				else if (data.StartsWith("end_of_header"))
					break;
			}

			// If no singles line appeared, this stores an empty array rather than null.
			header.singles = tmpSingles.ToArray();

			return header;
		}


		/// <summary>
		/// Builds microPETHeader in two passes and then writes the header file. The first pass
		/// derives values from the generic header and image: data type, subject, study, dimensions,
		/// pixel sizes, modality and, for dynamic headers, injection time and isotope. The second
		/// pass overwrites individual fields with entries looked up by name in the header, so a
		/// stored MicroPET value takes precedence over the derived one. For dynamic images it then
		/// brings the subheaders up to the frame count before writing them.
		/// </summary>
		protected void WriteHeader()
		{
			// Determine MicroPET data type
			switch (header.datatype)
			{
				// Signed and unsigned variants of the same width map to one MicroPET type, because
				// the target enum does not distinguish signedness. Any type not listed becomes
				// Unknown, which WriteFrame then refuses to write.
				case ImageFile.DataType.BIT8_S:
				case ImageFile.DataType.BIT8_U:
					microPETHeader.data_type = MicroPETHeader.Data_type.Byte;
					break;

				case ImageFile.DataType.BIT16_S:
				case ImageFile.DataType.BIT16_U:
					microPETHeader.data_type = MicroPETHeader.Data_type.Intel_2byte_Int;
					break;

				// Both VAXI16 and SUNI2 are mapped to the Sun two-byte integer type.
				case ImageFile.DataType.VAXI16:
				case ImageFile.DataType.SUNI2:
					microPETHeader.data_type = MicroPETHeader.Data_type.Sun_2byte_Int;
					break;

				case ImageFile.DataType.BIT32_S:
				case ImageFile.DataType.BIT32_U:
					microPETHeader.data_type = MicroPETHeader.Data_type.Intel_4byte_Int;
					break;

				case ImageFile.DataType.FLT32:
					microPETHeader.data_type = MicroPETHeader.Data_type.Intel_4byte_Float;
					break;

				case ImageFile.DataType.SUNI4:
					microPETHeader.data_type = MicroPETHeader.Data_type.Sun_4byte_Int;
					break;

				// VAXFL32 is mapped to the Sun four-byte float type.
				case ImageFile.DataType.VAXFL32:
					microPETHeader.data_type = MicroPETHeader.Data_type.Sun_4byte_Float;
					break;

				default:
					microPETHeader.data_type = MicroPETHeader.Data_type.Unknown;
					break;
			}

			// Radioactivity units
			microPETHeader.dose_units = MicroPETHeader.Radioactivity_units.Unknown;

			// Subject id
			microPETHeader.subject_identifier = header.patientID;
			
			// study
			microPETHeader.study = header.description;

			// Dimensions
			microPETHeader.x_dimension = image.dimx;
			microPETHeader.y_dimension = image.dimy;
			microPETHeader.z_dimension = image.dimz;
			// For a non-dynamic image time_frames keeps whatever value it already had, unless the
			// "time_frames" entry further down replaces it.
			if (image is DynamicImage)
				microPETHeader.time_frames = ((DynamicImage)image).frames;

			if (header is DynamicImageHeader)
			{
				// The dose start time is formatted with fixed en-US day and month names, giving
				// text such as "Mon Jan 5 03:04:05.006 2015". Note that HH is the 24-hour clock.
				microPETHeader.injection_time = ((DynamicImageHeader)header).dose_start_time.ToString("ddd MMM d HH:mm:ss.fff yyyy", CultureInfo.CreateSpecificCulture("en-US"));
				// The isotope taken from radiopharma can later be replaced by a stored "isotope"
				// entry.
				microPETHeader.isotope = ((DynamicImageHeader)header).radiopharma;
			}
			
			// Pixel size
			microPETHeader.pixel_size_x = header.sizex;
			microPETHeader.pixel_size_y = header.sizey;
			microPETHeader.pixel_size_z = header.sizez;

			// Modality
			switch (header.modality)
			{
				// This mapping is only a default. A stored "modality" entry that casts to
				// scanner_modality replaces it further down.
				case ImageModality.M_CT:
					microPETHeader.modality = MicroPETHeader.scanner_modality.CT;
					break;
				case ImageModality.M_PT:
					microPETHeader.modality = MicroPETHeader.scanner_modality.PET;
					break;
				case ImageModality.M_ST:
					microPETHeader.modality = MicroPETHeader.scanner_modality.SPECT;
					break;
				default:
					microPETHeader.modality = MicroPETHeader.scanner_modality.Unknown;
					break;
			}

			#region 
			
			// Each lookup sits in its own try block, so a missing key or a value that fails the
			// cast is swallowed. The field then keeps its earlier value, and the remaining lookups
			// still run. Because each assignment happens only when the cast succeeds, a later
			// entry for a field, such as "data_type", "x_dimension" or "pixel_size_x", overrides
			// the value derived above only when it is present and of the expected type.
			try
			{
				microPETHeader.version = (float)header["version"];
			}
			catch (Exception)
			{ }

			try
			{
				microPETHeader.manufacturer = (string)header["manufacturer"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.model = (MicroPETHeader.model_number)header["model"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.modality = (MicroPETHeader.scanner_modality)header["modality"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.modality_configuration = (MicroPETHeader.Modality_configuration)header["modality_configuration"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.institution = (string)header["institution"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.study = (string)header["study"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.file_name = (string)header["file_name"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.file_type = (MicroPETHeader.Data_file_type)header["file_type"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.acquisition_mode = (MicroPETHeader.Acquisition_mode)header["acquisition_mode"];
			}
			catch (Exception)
			{ }
			try
			{
				// total_frames comes only from a stored entry. Nothing in this method derives it
				// from the image.
				microPETHeader.total_frames = (int)header["total_frames"];
			}
			catch (Exception)
			{ }
			try
			{
				// A stored frame count wins over the DynamicImage frame count set above.
				microPETHeader.time_frames = (int)header["time_frames"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.bed_control = (MicroPETHeader.Bed_Control)header["bed_control"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.bed_motion = (MicroPETHeader.Bed_motion)header["bed_motion"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.number_of_bed_positions = (int)header["number_of_bed_positions"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.horizontal_bed_calibration = (float)header["horizontal_bed_calibration"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.vertical_bed_calibration = (float)header["vertical_bed_calibration"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.transaxial_bin_size = (float)header["transaxial_bin_size"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.axial_plane_size = (float)header["axial_plane_size"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.number_detector_panels = (int)header["number_detector_panels"];
			}
			catch (Exception)
			{ }
			try
			{
				// A stored MicroPET data type overrides the mapping from the generic data type.
				// This is the value WriteFrame later checks.
				microPETHeader.data_type = (MicroPETHeader.Data_type)header["data_type"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.number_of_dimensions = (int)header["number_of_dimensions"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.x_dimension = (int)header["x_dimension"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.y_dimension = (int)header["y_dimension"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.z_dimension = (int)header["z_dimension"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.acquisition_user_id = (string)header["acquisition_user_id"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.histogram_user_id = (string)header["histogram_user_id"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.reconstruction_user_id = (string)header["reconstruction_user_id"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.scatter_correction_user_id = (string)header["scatter_correction_user_id"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.acquisition_notes = (string)header["acquisition_notes"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.scan_time = (string)header["scan_time"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.gmt_scan_time = (string)header["gmt_scan_time"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.volume_origin_x = (int)header["volume_origin_x"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.volume_origin_y = (int)header["volume_origin_y"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.volume_origin_z = (int)header["volume_origin_z"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.registration_available = (MicroPETHeader.Registration_data_availability)header["registration_available"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.transformation_matrix = (string)header["transformation_matrix"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.spatial_identifier = (string)header["spatial_identifier"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.normalization_applied = (MicroPETHeader.Normalization_type)header["normalization_applied"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.normalization_filename = (string)header["normalization_filename"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.recon_algorithm = (MicroPETHeader.Reconstruction_type)header["recon_algorithm"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.recon_version = (float)header["recon_version"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.y_filter_type = (MicroPETHeader.Filter_type)header["x_filter"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.y_filter_type = (MicroPETHeader.Filter_type)header["y_filter"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.y_filter_type = (MicroPETHeader.Filter_type)header["z_filter"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.x_offset = (float)header["x_offset"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.y_offset = (float)header["y_offset"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.zoom = (float)header["zoom"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.pixel_size = (float)header["pixel_size"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.pixel_size_x = (float)header["pixel_size_x"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.pixel_size_y = (float)header["pixel_size_y"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.pixel_size_z = (float)header["pixel_size_z"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.investigator_id = (string)header["investigator"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.operator_id = (string)header["operator"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.study_identifier = (string)header["study_identifier"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.injected_compound = (string)header["injected_compound"];
			}
			catch (Exception)
			{ }
			try
			{
				// A stored "subject_identifier" replaces the patientID copied earlier.
				microPETHeader.subject_identifier = (string)header["subject_identifier"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_genus = (string)header["subject_genus"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_orientation = (MicroPETHeader.Subject_orientation)header["subject_orientation"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_length_units = (MicroPETHeader.Length_unit)header["subject_length_units"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_length = (float)header["subject_length"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_weight_units = (MicroPETHeader.Weight_unit)header["subject_weight_units"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_weight = (float)header["subject_weight"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_phenotype = (string)header["subject_phenotype"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.study_model = (string)header["study_model"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.anesthesia = (string)header["anesthesia"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.analgesia = (string)header["analgesia"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.other_drugs = (string)header["other_drugs"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.food_access = (string)header["food_access"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.water_access = (string)header["water_access"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_date_of_birth = (string)header["subject_date_of_birth"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_age = (string)header["subject_age"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_sex = (string)header["subject_sex"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_scan_region = (string)header["subject_scan_region"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.acquisition_file_name = (string)header["acquisition_file_name"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.transaxial_crystal_pitch = (float)header["transaxial_crystal_pitch"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.axial_crystal_pitch = (float)header["axial_crystal_pitch"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.crystal_thickness = (float)header["crystal_thickness"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.depth_of_interaction = (float)header["depth_of_interaction"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.isotope = (string)header["isotope"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.isotope_half_life = (float)header["isotope_half_life"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.isotope_branching_fraction = (float)header["isotope_branching_fraction"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.deadtime_correction_applied = (MicroPETHeader.Deadtime_correction)header["deadtime_correction_applied"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.decay_correction_applied = (bool)header["decay_correction_applied"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.attenuation_applied = (MicroPETHeader.Attenuation_correction)header["attenuation_applied"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.attenuation_filename = (string)header["attenuation_filename"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.scatter_correction = (MicroPETHeader.Scatter_correction)header["scatter_correction"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.calibration_units = (MicroPETHeader.Calibration_units)header["calibration_units"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.calibration_factor = (float)header["calibration_factor"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.calibration_branching_fraction = (float)header["calibration_branching_fraction"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.dose_units = (MicroPETHeader.Radioactivity_units)header["dose_units"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.dose = (float)header["dose"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.injection_decay_correction = (float)header["injection_decay_correction"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.activity_units = (MicroPETHeader.Radioactivity_units)header["activity_units"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.activity_before_injection = (float)header["activity_before_injection"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.activity_before_injection_time = (string)header["activity_before_injection_time"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.residual_activity = (float)header["residual_activity"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.residual_activity_time = (string)header["residual_activity_time"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.transaxial_crystals_per_block = (int)header["transaxial_crystals_per_block"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.axial_crystals_per_block = (int)header["axial_crystals_per_block"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.intrinsic_crystal_offset = (int)header["intrinsic_crystal_offset"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.transaxial_blocks = (int)header["transaxial_blocks"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.axial_blocks = (int)header["axial_blocks"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.radius = (float)header["radius"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.radial_fov = (float)header["radial_fov"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.src_radius = (float)header["src_radius"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.src_cm_per_rev = (float)header["src_cm_per_rev"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.src_steps_per_rev = (int)header["src_steps_per_rev"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.default_projections = (int)header["default_projections"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.default_transaxial_angles = (int)header["default_transaxial_angles"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.lld = (float)header["lld"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.uld = (float)header["uld"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.timing_window = (float)header["timing_window"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.span = (int)header["span"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.ring_difference = (int)header["ring_difference"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.w_dimension = (int)header["w_dimension"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.histogram_version = (float)header["histogram_version"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.rebinning_type = (MicroPETHeader.Rebinning)header["rebinning_type"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.rebinning_version = (float)header["rebinning_version"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.tx_src_type = (MicroPETHeader.Source_type)header["tx_src_type"];
			}
			catch (Exception)
			{ }
			try
			{
				// data_order is set only from a stored entry. WriteFrame accepts only XYZW, so
				// without this entry the field keeps its prior value.
				microPETHeader.data_order = (MicroPETHeader.Data_order)header["data_order"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_method = (MicroPETHeader.OSEM_method)header["osem2d_method"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_subsets = (int)header["osem2d_subsets"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_iterations = (int)header["osem2d_iterations"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_em_iterations = (int)header["osem2d_em_iterations"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_map_E = (float)header["osem2d_map_E"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_map_P = (int)header["osem2d_map_P"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_x_offset = (float)header["osem2d_x_offset"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_y_offset = (float)header["osem2d_y_offset"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.osem2d_zoom = (float)header["osem2d_zoom"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.arc_correction_applied = (MicroPETHeader.Arc_correction)header["arc_correction_applied"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.number_of_singles_rates = (int)header["number_of_singles_rates"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_glucose_level = (string)header["subject_glucose_level"];
			}
			catch (Exception)
			{ }
			try
			{
				microPETHeader.subject_glucose_level_time = (string)header["subject_glucose_level_time"];
			}
			catch (Exception)
			{ }
			#endregion

			// Now write them to file

			StreamWriter writer;
			try
			{
				// Append is false, so an existing header file is truncated and rewritten in full.
				writer = new StreamWriter(filename + ".img.hdr", false);
			}
			catch (Exception ex)
			{
				// Any failure to open the file is rethrown as a MicroPET file exception that
				// carries the original exception text.
				throw new JALTETORMicroPETFileException("Failed to open header file " + filename + ".hdr for writing:" + ex);
			}

			// The main block is written first, so the subheaders always follow it in the file.
			WriteMicroPETMainheader(writer, microPETHeader);

			if (image is DynamicImage)
			{
				// Both arrays are indexed by frame below, so each is assumed to hold at least one
				// entry per frame.
				float[] frame_start_times = ((DynamicImage)image).GetFrameStartTimes();
				float[] frame_durations = ((DynamicImage)image).GetFrameDurations();

				// When the image has more frames than there are subheaders, fresh subheaders are
				// appended until the counts match. When it has fewer, the surplus subheaders are
				// kept and still written, but only the first frames are updated.
				if (((DynamicImage)image).frames > microPETSubheaders.Length) // add new subheaders
				{
					List<MicroPETSubHeader> subheaders = new List<MicroPETSubHeader>(microPETSubheaders);
					for (int i = microPETSubheaders.Length; i < ((DynamicImage)image).frames; i++)
					{
						subheaders.Add(new MicroPETSubHeader());
					}
					microPETSubheaders = subheaders.ToArray();
				}

				for (int i = 0; i < ((DynamicImage)image).frames; i++)
				{
					// Times are divided by 1000 and truncated toward zero, so a start of 2500
					// becomes 2 and a duration of 999 becomes 0. Frame numbers written here are
					// zero-based.
					microPETSubheaders[i].frame_start = (int)(frame_start_times[i] / 1000);
					microPETSubheaders[i].frame_duration = (int)(frame_durations[i] / 1000);
					microPETSubheaders[i].frame = i;
				}
			}


			// With no subheaders, only the main block is written.
			if (microPETSubheaders.Length > 0)
			{
				for (int frameNo = 0; frameNo < microPETSubheaders.Length; frameNo++)
				{
					// Only the first subheader is written with the flag set to true. Every other
					// subheader gets false, and all of them receive the main header's modality.
					if (frameNo == 0)
					{
						WriteMicroPETSubheader(writer, microPETSubheaders[frameNo], true, microPETHeader.modality);
					}
					else
					{
						WriteMicroPETSubheader(writer, microPETSubheaders[frameNo], false, microPETHeader.modality);
					}
				}
			}
			// The header file is complete only after this close flushes the writer.
			writer.Close();
		}

		/// <summary>
		/// Checks if file of MicroPET format exists in the input folder,
		/// and if so, verifies that header can be read and that header is
		/// in MicroPET format.
		/// </summary>
		/// <param name="filename">Header file (.img.hdr) name to check for.</param>
		/// <returns>true if folder contains a valid MicroPET file, false otherwise</returns>
		public static new bool CheckFormat(string filename)
		{
			// Accepts either the data or the header path. "/d/scan.img.hdr" gives the name
			// "scan.img", which is stripped to "scan". "/d/scan.img" gives "scan" directly. Both
			// lead to checking "/d/scan.img" and "/d/scan.img.hdr".
			string dir_nameext = Path.GetExtension(filename);
			string dir_name = Path.GetFileNameWithoutExtension(filename);
			// Strip possible .img from filename.
			if (dir_name.EndsWith(".img"))
				dir_name = Path.GetFileNameWithoutExtension(dir_name);
			string dir_path = Path.GetDirectoryName(filename);
			// Check files exist
			if (!File.Exists(dir_path + Path.DirectorySeparatorChar + dir_name + ".img") ||
				!File.Exists(dir_path + Path.DirectorySeparatorChar + dir_name + ".img.hdr"))
				return false;

			// A successful ReadHeader is the real format test. A MicroPET-specific exception means
			// the file is not MicroPET and returns false, while other I/O or unexpected errors are
			// rethrown as exceptions instead of returning false.
			try
			{
				// Try to read the header, if succeeds, format is OK
				MicroPETFile microPETFile = new MicroPETFile(dir_path + Path.DirectorySeparatorChar + dir_name);
				microPETFile.ReadHeader();
			}
			catch (FileNotFoundException)
			{
				// A missing header at this point is reported with the Analyze exception type, not
				// the MicroPET one.
				throw new JALTETORAnalyzeFileException("Header file was not found");
			}
			catch (IOException ex)
			{
				throw new JALTETORMicroPETFileException("Read error while determining MicroPET file format:" + ex);
			}
			catch (JALTETORMicroPETFileException)
			{
				return false;
			}
			catch (Exception ex)
			{
				throw new JALTETORMicroPETFileException("Unknown error while determining MicroPET file format:" + ex);
			}

			return true;
		}

		/// <summary>
		/// The image parameter shadows the inherited image field, so all voxel data and dataLength
		/// here come from the argument. Frame numbers are one-based, and the accepted range is 1 to
		/// time_frames + 1. With 10 frames, 11 passes the check and would write after the last
		/// existing frame.
		/// </summary>
		public override void WriteFrame(ref ValleVik.Image.Image image, int frame_No)
		{
			if (frame_No < 1 || frame_No > microPETHeader.time_frames + 1)
				throw new JALTETORInvalidArgumentsException("Frame number " + frame_No + " out of bounds [1..no frames +1]");
			string dataFilename = filename + ".img";

			// OpenOrCreate does not truncate, so frames already in the file outside the written
			// range stay intact. A new file is created when none exists.
			FileStream data_fs = File.Open(dataFilename, FileMode.OpenOrCreate);
			BinaryWriter writer = new BinaryWriter(data_fs);
			try
			{
				// The offset counts whole frames of the header's generic data type. With 4 bytes
				// per voxel, 128×128×63 = 1032192 voxels and frame 3, the write starts at 4 ×
				// 1032192 × 2 = 8257536 bytes.
				writer.BaseStream.Seek((long)ImageFile.BytesPerPixel(header.datatype) * image.dataLength * (frame_No - 1), SeekOrigin.Begin); // set file pointer
			}
			catch (Exception ex)
			{
				writer.Close();
				throw new JALTETORMicroPETFileException("Failed to seek frame start position in data file:" + ex);
			}

			// The seek above uses header.datatype, but this switch checks
			// microPETHeader.data_type. Only the Intel four-byte float type is written. Every
			// other type closes the writer and throws before any voxel is written.
			switch (microPETHeader.data_type)
			{
				case MicroPETHeader.Data_type.Intel_4byte_Float:
					// XYZW order means voxels go out in the image's own index order with no
					// reordering. BinaryWriter writes little-endian, which matches the Intel
					// layout.
					if (microPETHeader.data_order == MicroPETHeader.Data_order.XYZW)
					{
						for (int i = 0; i < image.dataLength; i++)
							writer.Write(image[i]);
					}
					else
					{
						writer.Close();
						throw new JALTETORMicroPETFileException("Only XYZW data order is currently supported for writing.");
					}
					break;
				default:
					writer.Close();
					throw new JALTETORMicroPETFileException("Unsupported data type in MicroPET for writing: " + microPETHeader.data_type);
			}
			// Closing the writer flushes the frame to disk and also closes the underlying
			// FileStream.
			writer.Close();

		}
	}
}
