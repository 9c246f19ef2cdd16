/*
 * Serializes a microPET header object into the line-based text header format: comment lines start
 * with "#", and each parameter is a line holding a key, a space and its value. The single static
 * method writes the parameters in a fixed order straight to the caller's TextWriter. The header's
 * modality decides which tail is written. CT gets a CT-specific block read through
 * MicroPETHeader_CTspecific. Every other modality gets the PET/SPECT block, and time_frames and
 * normalization_filename are left out for CT. The method never flushes or closes the writer, so
 * the caller owns the writer's lifetime and must flush it.
 */
using System;
using System.IO;

namespace ValleVik.Image {
	public partial class MicroPETFile : ImageFile {
		/// <summary>
		/// Writes out the microPET header as a text parameter header
		/// </summary>
		public static void WriteMicroPETMainheader(TextWriter writer, MicroPETHeader microPETHeader) {
			// The opening banner lines start with "#", like every descriptive line that follows,
			// so they sit beside the key/value lines as plain text. Only lines without a leading
			// "#" carry parameter data, and the last of these is end_of_header.
			writer.WriteLine("#");
			// The banner repeats file_name ahead of its own file_name line. If file_name is null,
			// C# string concatenation treats it as empty, so the banner line ends right after the
			// word "file" and a space.
			writer.WriteLine("# Header file for data file " + microPETHeader.file_name);
			// time_frames appears in the banner for every modality, including CT. This holds even
			// though the time_frames key line itself is skipped for CT further down.
			writer.WriteLine("#    with " + microPETHeader.time_frames + " frames.");
			writer.WriteLine("#");
			writer.WriteLine("#");
			// Section headings like this one are plain "#" lines with no key. Moving, removing or
			// rewording them changes only the comment text, not any key/value line.
			writer.WriteLine("#  Following parameters are used for ALL modalities.");
			writer.WriteLine("#");
			writer.WriteLine("#");
			// Most parameters follow the same four-to-five-line pattern: a "#" spacer, one or more
			// description lines, another "#" spacer, then the key and its value. Keep this order
			// when adding a parameter so the output stays consistent with the neighbouring blocks.
			writer.WriteLine("# Version of header parameters (float)");
			writer.WriteLine("#");
			// The custom format "000.000" pads the value to at least three integer digits and
			// exactly three decimals, so 1.5 becomes "001.500" and 1234.5 becomes "1234.500".
			// Custom numeric formats use the current culture's decimal separator. Under a culture
			// that uses a comma, the result would be "001,500", and the Replace turns it back into
			// "001.500".
			writer.WriteLine("version " + microPETHeader.version.ToString("000.000").Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Manufacturer's name (string)");
			writer.WriteLine("#");
			// String fields are appended as they are, with no quoting or escaping. A null string
			// gives the key followed by one trailing space, because concatenation treats null as
			// empty.
			writer.WriteLine("manufacturer " + microPETHeader.manufacturer);
			writer.WriteLine("#");
			writer.WriteLine("# Scanner model number (integer)");
			writer.WriteLine("#");
			// The code lists written here are only descriptive text. The value on the key line
			// comes from whatever number the header field holds, and nothing checks that number
			// against the list.
			writer.WriteLine("#   0 - Unknown");
			writer.WriteLine("#   2000 - Primate");
			writer.WriteLine("#   2001 - Rodent");
			writer.WriteLine("#   2002 - microPET2");
			writer.WriteLine("#   2500 - Focus_220");
			writer.WriteLine("#   2501 - Focus_120");
			writer.WriteLine("#   3000 - mCAT");
			writer.WriteLine("#   3500 - mCATII");
			writer.WriteLine("#   4000 - mSPECT");
			writer.WriteLine("#   5000 - Inveon_Dedicated_PET");
			writer.WriteLine("#   5001 - Inveon_MM_Platform");
			writer.WriteLine("#   6000 - MR_PET_Head_Insert");
			writer.WriteLine("#   8000 - Tuebingen_PET_MR");
			writer.WriteLine("#");
			// The (int) cast writes the field's numeric code. If the field is an enum, dropping
			// the cast would make concatenation print the member name instead of the number.
			writer.WriteLine("model " + (int)microPETHeader.model);
			writer.WriteLine("#");
			writer.WriteLine("# Acquisition scanner modality (integer)");
			writer.WriteLine("#   -1 - Unknown acquisition modality");
			writer.WriteLine("#   0 - PET acquisition");
			writer.WriteLine("#   1 - CT acquisition");
			writer.WriteLine("#   2 - SPECT acquisition");
			writer.WriteLine("#");
			// The same modality value is tested again further down, with the test against
			// scanner_modality.CT. It decides whether time_frames, normalization_filename and the
			// whole PET/SPECT block are written, or the CT block instead.
			writer.WriteLine("modality " + (int)microPETHeader.modality);
			writer.WriteLine("#");
			writer.WriteLine("# Scanner modality configuration number (integer)");
			writer.WriteLine("#");
			writer.WriteLine("#   0 - Unknown");
			writer.WriteLine("#   2000 - Primate");
			writer.WriteLine("#   2001 - Rodent");
			writer.WriteLine("#   2002 - microPET2");
			writer.WriteLine("#   2500 - Focus_220");
			writer.WriteLine("#   2501 - Focus_120");
			writer.WriteLine("#   5000 - Inveon_Dedicated_PET");
			writer.WriteLine("#   6000 - MR_PET_Head_Insert");
			writer.WriteLine("#   8000 - Tuebingen_PET_MR");
			writer.WriteLine("#   5500 - Inveon_MM_PET");
			writer.WriteLine("#");
			// Written as a number through the same int cast used for model and modality.
			writer.WriteLine("modality_configuration " + (int)microPETHeader.modality_configuration);
			writer.WriteLine("#");
			writer.WriteLine("# Institution identification (string)");
			writer.WriteLine("#");
			writer.WriteLine("institution " + microPETHeader.institution);
			writer.WriteLine("#");
			writer.WriteLine("# Study type/description (string)");
			writer.WriteLine("#");
			writer.WriteLine("study " + microPETHeader.study);
			writer.WriteLine("#");
			writer.WriteLine("# Data filename, possibly including path (string)");
			// The description states that the value runs to the end of the line. Because of that
			// convention, a path containing spaces is written raw, without quotes.
			writer.WriteLine("#    NOTE: Filename may contain spaces, therefore the ENTIRE ");
			writer.WriteLine("#          line, up to the EOL, is used after the parameter name.");
			writer.WriteLine("#");
			// file_name goes out verbatim. A path with spaces still forms a single value under the
			// rest-of-line convention described just above.
			writer.WriteLine("file_name " + microPETHeader.file_name);
			writer.WriteLine("#");
			writer.WriteLine("# Data file type (integer)");
			writer.WriteLine("#   0 - Unknown data file type");
			writer.WriteLine("#   1 - List mode data file");
			writer.WriteLine("#   2 - Sinogram data file");
			writer.WriteLine("#   3 - Normalization data file");
			writer.WriteLine("#   4 - Attenuation correction data file");
			writer.WriteLine("#   5 - Image data file");
			writer.WriteLine("#   6 - Blank data file");
			writer.WriteLine("#   8 - Mu map data file");
			writer.WriteLine("#   9 - Scatter correction data file");
			writer.WriteLine("#   10 - Crystal efficiency data");
			writer.WriteLine("#   11 - Crystal interference correction");
			writer.WriteLine("#   12 - Transaxial geometric correction");
			writer.WriteLine("#   13 - Axial geometric correction");
			writer.WriteLine("#   14 - CT projection data");
			writer.WriteLine("#   15 - SPECT raw projection data");
			writer.WriteLine("#   16 - SPECT energy data from projections");
			writer.WriteLine("#   17 - SPECT normalization data");
			writer.WriteLine("#");
			// file_type is written as its integer code through the cast.
			writer.WriteLine("file_type " + (int)microPETHeader.file_type);
			writer.WriteLine("#");
			writer.WriteLine("# Acquisition mode (integer)");
			writer.WriteLine("#   0 - Unknown acquisition mode");
			writer.WriteLine("#   1 - Blank acquisition");
			writer.WriteLine("#   2 - Emission acquisition");
			writer.WriteLine("#   3 - Dynamic acquisition");
			writer.WriteLine("#   4 - Gated acquisition");
			writer.WriteLine("#   5 - Continuous bed motion acquisition");
			writer.WriteLine("#   6 - Singles transmission acquisition");
			writer.WriteLine("#   7 - Windowed coincidence transmission acquisition");
			writer.WriteLine("#   8 - Non-windowed coincidence transmission acquisition");
			writer.WriteLine("#   9 - CT projection acquisition");
			writer.WriteLine("#   10 - CT calibration acquisition");
			writer.WriteLine("#   11 - SPECT planar projection acquisition");
			writer.WriteLine("#   12 - SPECT multi-projection acquisition");
			writer.WriteLine("#   13 - SPECT calibration acquisition");
			writer.WriteLine("#   14 - SPECT normalization acquisition");
			writer.WriteLine("#   15 - SPECT detector setup acquisition");
			writer.WriteLine("#   16 - SPECT scout view acquisition");
			writer.WriteLine("#");
			// acquisition_mode is written as its integer code. Nothing here checks it against
			// modality.
			writer.WriteLine("acquisition_mode " + (int)microPETHeader.acquisition_mode);
			writer.WriteLine("#");
			writer.WriteLine("# Number of frames in data file (integer)");
			writer.WriteLine("#");
			// total_frames is written for every modality, unlike time_frames right after it.
			writer.WriteLine("total_frames " + microPETHeader.total_frames);
			// The time_frames parameter is emitted only when modality is not CT. For a CT header
			// the output jumps from total_frames straight to bed_control.
			if ((microPETHeader.modality != MicroPETHeader.scanner_modality.CT)) {
				writer.WriteLine("#");
				writer.WriteLine("# Number of time frames in data file (integer)");
				writer.WriteLine("#");
				writer.WriteLine("time_frames " + microPETHeader.time_frames);
			}
			writer.WriteLine("#");
			writer.WriteLine("# Bed control (integer)");
			writer.WriteLine("#   0 - Unknown bed control");
			writer.WriteLine("#   1 - Dedicated PET");
			writer.WriteLine("#   2 - microCAT II");
			writer.WriteLine("#   3 - Multimodality bed control");
			writer.WriteLine("#   4 - microPET bed control");
			writer.WriteLine("#");
			// bed_control is written as its integer code.
			writer.WriteLine("bed_control " + (int)microPETHeader.bed_control);
			writer.WriteLine("#");
			writer.WriteLine("# Bed motion (integer)");
			writer.WriteLine("#   0 - Static or unknown bed motion");
			writer.WriteLine("#   1 - Continuous bed motion");
			writer.WriteLine("#   2 - Multiple bed positions, i.e. step and shoot");
			writer.WriteLine("#");
			writer.WriteLine("bed_motion " + (int)microPETHeader.bed_motion);
			writer.WriteLine("#");
			writer.WriteLine("# Number of bed positions in data file (integer)");
			writer.WriteLine("#");
			// number_of_bed_positions is appended through implicit string conversion, with no
			// decimal handling needed for an integral value.
			writer.WriteLine("number_of_bed_positions " + microPETHeader.number_of_bed_positions);
			writer.WriteLine("#");
			writer.WriteLine("# Horizontal bed calibration, in microns (float)");
			writer.WriteLine("#");
			// A floating-point value's parameterless ToString() uses the current culture. Under a
			// culture such as German, 2.5 would become "2,5". Replace(',', '.') restores "2.5", so
			// the header always uses a dot as the decimal mark regardless of the machine's locale.
			// The same ToString().Replace pattern repeats for every float value below and should
			// be kept on any new float parameter.
			writer.WriteLine("horizontal_bed_calibration " + microPETHeader.horizontal_bed_calibration.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Vertical bed calibration, in microns (float)");
			writer.WriteLine("#");
			writer.WriteLine("vertical_bed_calibration " + microPETHeader.vertical_bed_calibration.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Transaxial projection bin size, in cm (float)");
			writer.WriteLine("#");
			// transaxial_bin_size uses the culture-neutralising Replace, like the bed calibration
			// values above it.
			writer.WriteLine("transaxial_bin_size " + microPETHeader.transaxial_bin_size.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Axial plane size, in cm (float)");
			writer.WriteLine("#");
			writer.WriteLine("axial_plane_size " + microPETHeader.axial_plane_size.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Number of detector panels (\"rings/CT\" are \"1\") (integer)");
			writer.WriteLine("#");
			// number_detector_panels is appended directly as an integer.
			writer.WriteLine("number_detector_panels " + microPETHeader.number_detector_panels);
			writer.WriteLine("#");
			writer.WriteLine("# Data type (integer)");
			writer.WriteLine("#   0 - Unknown data type");
			writer.WriteLine("#   1 - Byte (8-bits) data type");
			writer.WriteLine("#   2 - 2-byte integer - Intel style");
			writer.WriteLine("#   3 - 4-byte integer - Intel style");
			writer.WriteLine("#   4 - 4-byte float - Intel style");
			writer.WriteLine("#   5 - 4-byte float - Sun style");
			writer.WriteLine("#   6 - 2-byte integer - Sun style");
			writer.WriteLine("#   7 - 4-byte integer - Sun style");
			writer.WriteLine("#");
			// data_type is the integer code that tells a reader how the binary voxels are stored.
			// It is taken from the header as it is, and this method does not derive it.
			writer.WriteLine("data_type " + (int)microPETHeader.data_type);
			writer.WriteLine("#");
			writer.WriteLine("# Number of dimensions in data set (integer)");
			writer.WriteLine("#     Order from fastest to slowest is XYZW");
			writer.WriteLine("#");
			// The number of dimensions and the x, y and z sizes are copied straight from the
			// header. Nothing here checks that they agree with number_of_dimensions. w_dimension
			// is written only in the non-CT block.
			writer.WriteLine("number_of_dimensions " + microPETHeader.number_of_dimensions);
			writer.WriteLine("#");
			writer.WriteLine("# Size of X dimension in data set (integer)");
			writer.WriteLine("#");
			writer.WriteLine("x_dimension " + microPETHeader.x_dimension);
			writer.WriteLine("#");
			writer.WriteLine("# Size of Y dimension in data set (integer)");
			writer.WriteLine("#");
			writer.WriteLine("y_dimension " + microPETHeader.y_dimension);
			writer.WriteLine("#");
			writer.WriteLine("# Size of Z dimension in data set (integer)");
			writer.WriteLine("#");
			writer.WriteLine("z_dimension " + microPETHeader.z_dimension);
			writer.WriteLine("#");
			writer.WriteLine("# Acquisition user ID (string)");
			// The four user-ID parameters and acquisition_notes have a single description line
			// with no "#" spacer before the key. That is a small break from the pattern used
			// elsewhere.
			writer.WriteLine("acquisition_user_id " + microPETHeader.acquisition_user_id);
			writer.WriteLine("#");
			writer.WriteLine("# Histogram user ID (string)");
			writer.WriteLine("histogram_user_id " + microPETHeader.histogram_user_id);
			writer.WriteLine("#");
			writer.WriteLine("# Reconstruction user ID (string)");
			writer.WriteLine("reconstruction_user_id " + microPETHeader.reconstruction_user_id);
			writer.WriteLine("#");
			writer.WriteLine("# Scatter correction user ID (string)");
			writer.WriteLine("scatter_correction_user_id " + microPETHeader.scatter_correction_user_id);
			writer.WriteLine("#");
			writer.WriteLine("# Acquisition notes (string)");
			writer.WriteLine("acquisition_notes " + microPETHeader.acquisition_notes);
			writer.WriteLine("#");
			writer.WriteLine("# Scan start date and time (string)");
			writer.WriteLine("#    Format is: Sun Sep 16 01:03:52 1973");
			writer.WriteLine("#");
			// scan_time and gmt_scan_time are strings written as they are. The sample date shown
			// in the description is only comment text, and this method does no date formatting or
			// validation.
			writer.WriteLine("scan_time " + microPETHeader.scan_time);
			writer.WriteLine("#");
			writer.WriteLine("# Scan start date and time - GMT-based (string)");
			writer.WriteLine("#    Format is: Sun Sep 16 01:03:52 1973");
			writer.WriteLine("#");
			writer.WriteLine("gmt_scan_time " + microPETHeader.gmt_scan_time);
			writer.WriteLine("#");
			writer.WriteLine("# X origin of volume, in voxels (integer)");
			writer.WriteLine("#");
			// The volume origin values are appended as they are, one key per axis.
			writer.WriteLine("volume_origin_x " + microPETHeader.volume_origin_x);
			writer.WriteLine("#");
			writer.WriteLine("# Y origin of volume, in voxels (integer)");
			writer.WriteLine("#");
			writer.WriteLine("volume_origin_y " + microPETHeader.volume_origin_y);
			writer.WriteLine("#");
			writer.WriteLine("# Z origin of volume, in voxels (integer)");
			writer.WriteLine("#");
			writer.WriteLine("volume_origin_z " + microPETHeader.volume_origin_z);
			writer.WriteLine("#");
			writer.WriteLine("# Registration data available (integer)");
			writer.WriteLine("#   0 - No registration data available");
			writer.WriteLine("#   1 - CT registration data available");
			writer.WriteLine("#   2 - PET registration data available");
			writer.WriteLine("#");
			// registration_available is written as its integer code.
			writer.WriteLine("registration_available " + (int)microPETHeader.registration_available);
			writer.WriteLine("#");
			writer.WriteLine("# Transformation matrix filename, possibly including path (string)");
			writer.WriteLine("#    NOTE: Filename may contain spaces, therefore the ENTIRE ");
			writer.WriteLine("#          line, up to the EOL, is used after the parameter name.");
			writer.WriteLine("#");
			// transformation_matrix is a raw string. A value with spaces relies on the
			// rest-of-line convention stated in its description.
			writer.WriteLine("transformation_matrix " + microPETHeader.transformation_matrix);
			writer.WriteLine("#");
			writer.WriteLine("# Spatial identification for registration (string)");
			writer.WriteLine("#");
			writer.WriteLine("spatial_identifier " + microPETHeader.spatial_identifier);
			writer.WriteLine("#");
			writer.WriteLine("# Normalization applied to data set (integer)");
			writer.WriteLine("#   0 - No normalization applied");
			writer.WriteLine("#   1 - Point source inversion");
			writer.WriteLine("#   2 - Point source component based");
			writer.WriteLine("#   3 - Cylinder source inversion");
			writer.WriteLine("#   4 - Cylinder source component based");
			writer.WriteLine("#   5 - Dark/bright field log normalization (CT)");
			writer.WriteLine("#   6 - SPECT flood inversion based");
			writer.WriteLine("#");
			// normalization_applied is written for every modality, but its filename below is
			// written only for non-CT headers.
			writer.WriteLine("normalization_applied " + (int)microPETHeader.normalization_applied);
			// This is the second modality gate. The normalization filename block is skipped
			// entirely for CT, so the output goes from normalization_applied to recon_algorithm.
			if ((microPETHeader.modality != MicroPETHeader.scanner_modality.CT)) {
				writer.WriteLine("#");
				writer.WriteLine("# Normalization filename, possibly including path (string)");
				writer.WriteLine("#    NOTE: Filename may contain spaces, therefore the ENTIRE ");
				writer.WriteLine("#          line, up to the EOL, is used after the parameter name.");
				writer.WriteLine("#");
				writer.WriteLine("normalization_filename " + microPETHeader.normalization_filename);
			}
			writer.WriteLine("#");
			writer.WriteLine("# Reconstruction type (integer)");
			writer.WriteLine("#   0 - Unknown, or no, algorithm type");
			writer.WriteLine("#   1 - Filtered Backprojection");
			writer.WriteLine("#   2 - OSEM2d");
			writer.WriteLine("#   3 - OSEM3d");
			writer.WriteLine("#   6 - OSEM3D followed by MAP or FastMAP");
			writer.WriteLine("#   7 - MAPTR for transmission image");
			writer.WriteLine("#   8 - MAP 3D reconstruction");
			writer.WriteLine("#   9 - Feldkamp cone beam");
			writer.WriteLine("#");
			// recon_algorithm is written as its integer code.
			writer.WriteLine("recon_algorithm " + (int)microPETHeader.recon_algorithm);
			writer.WriteLine("#");
			writer.WriteLine("# Version of reconstruction program used (float)");
			writer.WriteLine("#");
			// recon_version uses the same "000.000" padding and comma-to-dot replacement as
			// version, so 2.3 becomes "002.300".
			writer.WriteLine("recon_version " + microPETHeader.recon_version.ToString("000.000").Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# X filter and/or apodizing windows type (integer)");
			writer.WriteLine("#       and cutoff (float)");
			writer.WriteLine("#   0 - No filter");
			writer.WriteLine("#   1 - Ramp filter (backprojection) or no filter");
			writer.WriteLine("#   2 - First-order Butterworth window");
			writer.WriteLine("#   3 - Hanning window");
			writer.WriteLine("#   4 - Hamming window");
			writer.WriteLine("#   5 - Parzen window");
			writer.WriteLine("#   6 - Shepp filter");
			writer.WriteLine("#   7 - Second-order Butterworth window");
			writer.WriteLine("#   NOTE that a cutoff of 0.5 is the Nyquist point");
			writer.WriteLine("#     i.e 1.0 / (2.0 * sampling).");
			writer.WriteLine("#     Also, the Ramp and Shepp should ONLY be used");
			writer.WriteLine("#     for backprojection");
			writer.WriteLine("#");
			// x_filter puts two values on one line, separated by a space: the integer filter code,
			// then the cutoff as a culture-neutral float. For example, code 2 with cutoff 0.5
			// produces "x_filter 2 0.5".
			writer.WriteLine("x_filter " + (int)microPETHeader.x_filter_type + " " + microPETHeader.x_filter_cutoff.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Y apodizing filter type (integer) and cutoff (float)");
			writer.WriteLine("#   0 - No filter");
			writer.WriteLine("#   2 - First-order Butterworth window");
			writer.WriteLine("#   3 - Hanning window");
			writer.WriteLine("#   4 - Hamming window");
			writer.WriteLine("#   5 - Parzen window");
			writer.WriteLine("#   7 - Second-order Butterworth window");
			writer.WriteLine("#   NOTE that a cutoff of 0.5 is the Nyquist point");
			writer.WriteLine("#     i.e 1.0 / (2.0 * sampling).");
			writer.WriteLine("#");
			// y_filter uses the same two-value layout as x_filter.
			writer.WriteLine("y_filter " + (int)microPETHeader.y_filter_type + " " + microPETHeader.y_filter_cutoff.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Z apodizing filter type (integer) and cutoff (float)");
			writer.WriteLine("#   0 - No filter");
			writer.WriteLine("#   2 - First-order Butterworth window");
			writer.WriteLine("#   3 - Hanning window");
			writer.WriteLine("#   4 - Hamming window");
			writer.WriteLine("#   5 - Parzen window");
			writer.WriteLine("#   7 - Second-order Butterworth window");
			writer.WriteLine("#   NOTE that a cutoff of 0.5 is the Nyquist point");
			writer.WriteLine("#     i.e 1.0 / (2.0 * sampling).");
			writer.WriteLine("#");
			// z_filter uses the same two-value layout. The filter parameters are written for every
			// modality.
			writer.WriteLine("z_filter " + (int)microPETHeader.z_filter_type + " " + microPETHeader.z_filter_cutoff.ToString().Replace(',', '.'));
			// This gate tests the runtime type, not the modality. A MicroPETHeader_CTspecific
			// instance gets a rotation line even if its modality is not CT, and a plain
			// MicroPETHeader never gets one.
			if ((microPETHeader is MicroPETHeader_CTspecific)) {
				writer.WriteLine("#");
				writer.WriteLine("# Rotation, in degrees, applied to data set (not applied to OSED2d reconstructions) (float)");
				writer.WriteLine("#");
				// The preceding is-check guarantees that the as-cast here yields a non-null
				// object, so the member access cannot fail with a null reference.
				writer.WriteLine("rotation " + (microPETHeader as MicroPETHeader_CTspecific).rotation.ToString().Replace(',', '.'));
			}
			writer.WriteLine("#");
			writer.WriteLine("# X offset, in cm, applied to data set (float)");
			writer.WriteLine("#");
			// x_offset and y_offset come from the base header and are written for every header
			// type.
			writer.WriteLine("x_offset " + microPETHeader.x_offset.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Y offset, in cm, applied to data set (float)");
			writer.WriteLine("#");
			writer.WriteLine("y_offset " + microPETHeader.y_offset.ToString().Replace(',', '.'));
			// z_offset lives only on MicroPETHeader_CTspecific, so it is gated by the same type
			// test as rotation. Without the test, the as-cast would give null for a base header
			// and the member access would throw.
			if ((microPETHeader is MicroPETHeader_CTspecific)) {
				writer.WriteLine("#");
				writer.WriteLine("# Z offset, in cm, applied to data set (float)");
				writer.WriteLine("#");
				writer.WriteLine("z_offset " + (microPETHeader as MicroPETHeader_CTspecific).z_offset.ToString().Replace(',', '.'));
			}
			writer.WriteLine("#");
			writer.WriteLine("# Zoom applied to data set (float)");
			writer.WriteLine("#");
			// zoom is written as a culture-neutral float.
			writer.WriteLine("zoom " + microPETHeader.zoom.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Reconstructed pixel size, in cm (float)");
			writer.WriteLine("#     NOTE: pixel_size = (((X_crystal_pitch / 2.0) * X_dim) /");
			writer.WriteLine("#           (image_size * zoom)) * (effective_radius / radius)");
			writer.WriteLine("#");
			// pixel_size is copied from the header. The formula in the description is comment text
			// only, and this method computes nothing from it.
			writer.WriteLine("pixel_size " + microPETHeader.pixel_size.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Reconstructed pixel size in X, in mm (float)");
			// The per-axis pixel sizes have a single description line and no "#" spacer before the
			// key.
			writer.WriteLine("pixel_size_x " + microPETHeader.pixel_size_x.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Reconstructed pixel size in Y, in mm (float)");
			writer.WriteLine("pixel_size_y " + microPETHeader.pixel_size_y.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Reconstructed pixel size in Z, in mm (float)");
			writer.WriteLine("pixel_size_z " + microPETHeader.pixel_size_z.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Investigator identification (string)");
			writer.WriteLine("#");
			// The emitted key is "investigator" while the value comes from investigator_id.
			// Likewise, "operator" is filled from operator_id.
			writer.WriteLine("investigator " + microPETHeader.investigator_id);
			writer.WriteLine("#");
			writer.WriteLine("# Operator identification (string)");
			writer.WriteLine("#");
			writer.WriteLine("operator " + microPETHeader.operator_id);
			writer.WriteLine("#");
			writer.WriteLine("# Study identification (string)");
			writer.WriteLine("#");
			writer.WriteLine("study_identifier " + microPETHeader.study_identifier);
			writer.WriteLine("#");
			writer.WriteLine("# Injected compound (string)");
			writer.WriteLine("#");
			writer.WriteLine("injected_compound " + microPETHeader.injected_compound);
			writer.WriteLine("#");
			writer.WriteLine("# Subject identifier (string)");
			writer.WriteLine("#");
			writer.WriteLine("subject_identifier " + microPETHeader.subject_identifier);
			writer.WriteLine("#");
			writer.WriteLine("# Subject genus (string)");
			writer.WriteLine("#");
			writer.WriteLine("subject_genus " + microPETHeader.subject_genus);
			writer.WriteLine("#");
			writer.WriteLine("# Subject orientation (integer)");
			writer.WriteLine("#   0 - Unknown subject orientation");
			writer.WriteLine("#   1 - Feet first, prone");
			writer.WriteLine("#   2 - Head first, prone");
			writer.WriteLine("#   3 - Feet first, supine");
			writer.WriteLine("#   4 - Head first, supine");
			writer.WriteLine("#   5 - Feet first, right");
			writer.WriteLine("#   6 - Head first, right");
			writer.WriteLine("#   7 - Feet first, left");
			writer.WriteLine("#   8 - Head first, left");
			writer.WriteLine("#");
			// subject_orientation is written as its integer code.
			writer.WriteLine("subject_orientation " + (int)microPETHeader.subject_orientation);
			writer.WriteLine("#");
			writer.WriteLine("# Length units (integer)");
			writer.WriteLine("#   0 - Unknown length units");
			writer.WriteLine("#   1 - millimeters");
			writer.WriteLine("#   2 - centimeters");
			writer.WriteLine("#   3 - inches");
			writer.WriteLine("#");
			// subject_length_units is written as its integer code. It is paired with
			// subject_length, which follows.
			writer.WriteLine("subject_length_units " + (int)microPETHeader.subject_length_units);
			writer.WriteLine("#");
			writer.WriteLine("# Subject weight (float)");
			writer.WriteLine("#");
			// subject_length is a culture-neutral float. Its unit is the code on the preceding
			// line.
			writer.WriteLine("subject_length " + microPETHeader.subject_length.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Weight units (integer)");
			writer.WriteLine("#   0 - Unknown weight units");
			writer.WriteLine("#   1 - grams");
			writer.WriteLine("#   2 - ounces");
			writer.WriteLine("#   3 - kilograms");
			writer.WriteLine("#   4 - pounds");
			writer.WriteLine("#");
			// subject_weight_units is an integer code. It is paired with subject_weight, written
			// next.
			writer.WriteLine("subject_weight_units " + (int)microPETHeader.subject_weight_units);
			writer.WriteLine("#");
			writer.WriteLine("# Subject weight (float)");
			writer.WriteLine("#");
			// subject_weight is written as a culture-neutral float.
			writer.WriteLine("subject_weight " + microPETHeader.subject_weight.ToString().Replace(',', '.'));
			writer.WriteLine("#");
			writer.WriteLine("# Subject phenotype (string)");
			writer.WriteLine("#");
			// The subject and husbandry parameters from here to subject_scan_region are all
			// strings appended without quoting. Each null gives an empty value after the key's
			// space.
			writer.WriteLine("subject_phenotype " + microPETHeader.subject_phenotype);
			writer.WriteLine("#");
			writer.WriteLine("# Study model (string)");
			writer.WriteLine("#");
			writer.WriteLine("study_model " + microPETHeader.study_model);
			writer.WriteLine("#");
			writer.WriteLine("# Subject anesthesia (string)");
			writer.WriteLine("#");
			writer.WriteLine("anesthesia " + microPETHeader.anesthesia);
			writer.WriteLine("#");
			writer.WriteLine("# Subject analgesia (string)");
			writer.WriteLine("#");
			writer.WriteLine("analgesia " + microPETHeader.analgesia);
			writer.WriteLine("#");
			writer.WriteLine("# Other drugs (string)");
			writer.WriteLine("#");
			writer.WriteLine("other_drugs " + microPETHeader.other_drugs);
			writer.WriteLine("#");
			writer.WriteLine("# Food access (string)");
			writer.WriteLine("#");
			writer.WriteLine("food_access " + microPETHeader.food_access);
			writer.WriteLine("#");
			writer.WriteLine("# Water access (string)");
			writer.WriteLine("#");
			writer.WriteLine("water_access " + microPETHeader.water_access);
			writer.WriteLine("#");
			writer.WriteLine("# Subject date of birth (string)");
			writer.WriteLine("#");
			// subject_date_of_birth and subject_age are strings. The method applies no date
			// parsing or formatting to them.
			writer.WriteLine("subject_date_of_birth " + microPETHeader.subject_date_of_birth);
			writer.WriteLine("#");
			writer.WriteLine("# Subject age (string)");
			writer.WriteLine("#");
			writer.WriteLine("subject_age " + microPETHeader.subject_age);
			writer.WriteLine("#");
			writer.WriteLine("# Subject sex (string)");
			writer.WriteLine("#");
			writer.WriteLine("subject_sex " + microPETHeader.subject_sex);
			writer.WriteLine("#");
			writer.WriteLine("# Subject scan region (string)");
			writer.WriteLine("#");
			writer.WriteLine("subject_scan_region " + microPETHeader.subject_scan_region);
			writer.WriteLine("#");
			// This heading is text only. The acquisition_file_name line after it is written for
			// every modality.
			writer.WriteLine("#  Following parameters are used for PET or CT modalities.");
			writer.WriteLine("#");
			writer.WriteLine("#");
			writer.WriteLine("# Original acquisition filename, DOES NOT INCLUDE path (string)");
			writer.WriteLine("#    NOTE: Filename may contain spaces, therefore the ENTIRE ");
			writer.WriteLine("#          line, up to the EOL, is used after the parameter name.");
			writer.WriteLine("#");
			// acquisition_file_name is written before the modality branch, so it appears for every
			// modality.
			writer.WriteLine("acquisition_file_name " + microPETHeader.acquisition_file_name);
			// This is the main split. Every modality value other than CT takes this branch and
			// writes the PET/SPECT and PET parameters, including activity, crystal geometry,
			// histogramming and OSEM settings. A CT header takes the else branch instead. Exactly
			// one of the two blocks is emitted before the common end_of_header lines.
			if ((microPETHeader.modality != MicroPETHeader.scanner_modality.CT)) {
				writer.WriteLine("#");
				writer.WriteLine("#  Following parameters are used for PET or SPECT modalities.");
				writer.WriteLine("#");
				writer.WriteLine("#");
				writer.WriteLine("# Transaxial crystal pitch, in cm (float)");
				writer.WriteLine("#");
				// The crystal pitch, thickness and depth-of-interaction values are culture-neutral
				// floats read from the base header.
				writer.WriteLine("transaxial_crystal_pitch " + microPETHeader.transaxial_crystal_pitch.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Axial crystal pitch, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("axial_crystal_pitch " + microPETHeader.axial_crystal_pitch.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Crystal thickness, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("crystal_thickness " + microPETHeader.crystal_thickness.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Depth of interaction, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("depth_of_interaction " + microPETHeader.depth_of_interaction.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Isotope description (string)");
				writer.WriteLine("#");
				// isotope is a raw string. isotope_half_life follows as a float in seconds.
				writer.WriteLine("isotope " + microPETHeader.isotope);
				writer.WriteLine("#");
				writer.WriteLine("# Isotope half-life, in secs (float)");
				writer.WriteLine("#");
				// isotope_half_life is written with the comma-to-dot replacement.
				writer.WriteLine("isotope_half_life " + microPETHeader.isotope_half_life.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Isotope branching fraction (float)");
				writer.WriteLine("#   NOTE: Frame scale factor DOES NOT include");
				writer.WriteLine("#         isotope branching fraction.");
				writer.WriteLine("#");
				writer.WriteLine("isotope_branching_fraction " + microPETHeader.isotope_branching_fraction.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Deadtime correction applied to data set (integer)");
				writer.WriteLine("#   0 - No deadtime correction applied");
				writer.WriteLine("#   1 - Global estimate based on singles");
				writer.WriteLine("#   2 - CMS estimate based on singles");
				writer.WriteLine("#   3 - Global estimate based on running deadtime average");
				writer.WriteLine("#   4 - Blank/TX singles estimate (block based)");
				writer.WriteLine("#");
				// deadtime_correction_applied is written as its integer code.
				writer.WriteLine("deadtime_correction_applied " + (int)microPETHeader.deadtime_correction_applied);
				writer.WriteLine("#");
				writer.WriteLine("# Decay correction applied to data set (integer)");
				writer.WriteLine("#     0 (FALSE) - Decay correction has NOT been applied");
				writer.WriteLine("#     !0 (TRUE) - Decay correction has been applied");
				writer.WriteLine("#");
				// The boolean is mapped to 1 or 0 by hand. Concatenating it directly would write
				// "True" or "False" instead of the integer the description asks for.
				writer.WriteLine("decay_correction_applied " + (microPETHeader.decay_correction_applied ? 1 : 0));
				writer.WriteLine("#");
				writer.WriteLine("# Attenuation applied to data set (integer)");
				writer.WriteLine("#   0 - No attenuation applied");
				writer.WriteLine("#   1 - Point source in windowed TX coincidence");
				writer.WriteLine("#   2 - Point source singles based TX");
				writer.WriteLine("#   3 - Segmented point source in TX coincidence");
				writer.WriteLine("#   4 - Segmented point source singles based TX");
				writer.WriteLine("#   5 - Calculated by geometry");
				writer.WriteLine("#   6 - Non-positron source singles based TX");
				writer.WriteLine("#   7 - Point source in non-windowed TX coincidence");
				writer.WriteLine("#");
				// attenuation_applied is written as its integer code.
				writer.WriteLine("attenuation_applied " + (int)microPETHeader.attenuation_applied);
				writer.WriteLine("#");
				writer.WriteLine("# Attenuation correction filename, possibly including path (string)");
				writer.WriteLine("#    NOTE: Filename may contain spaces, therefore the ENTIRE ");
				writer.WriteLine("#          line, up to the EOL, is used after the parameter name.");
				writer.WriteLine("#");
				// attenuation_filename is a raw string, and spaces in it are left as they are.
				writer.WriteLine("attenuation_filename " + microPETHeader.attenuation_filename);
				writer.WriteLine("#");
				writer.WriteLine("# Scatter correction applied to data set (integer)");
				writer.WriteLine("#   0 - No scatter correction applied");
				writer.WriteLine("#   1 - Fit of emission tail");
				writer.WriteLine("#   2 - Monte Carlo of emission and transmission data");
				writer.WriteLine("#   3 - Direct calculation from analytical formulas");
				writer.WriteLine("#   4 - Model-based scatter for singles TX");
				writer.WriteLine("#   5 - TX off-window windowed coincidence subtraction");
				writer.WriteLine("#   6 - Singles TX scaled scatter from attenuation subtraction");
				writer.WriteLine("#");
				// scatter_correction is written as its integer code.
				writer.WriteLine("scatter_correction " + (int)microPETHeader.scatter_correction);
				writer.WriteLine("#");
				writer.WriteLine("# Calibration units (integer)");
				writer.WriteLine("#   0 - Unknown calibration units");
				writer.WriteLine("#   1 - nCi/cc");
				writer.WriteLine("#   2 - Bq/cc");
				writer.WriteLine("#");
				// calibration_units is written as its integer code.
				writer.WriteLine("calibration_units " + (int)microPETHeader.calibration_units);
				writer.WriteLine("#");
				writer.WriteLine("# Calibration factor (float)");
				writer.WriteLine("#   NOTE: Frame scale factor DOES NOT include");
				writer.WriteLine("#         calibration factor.");
				writer.WriteLine("#");
				// The custom format "0.00000e+000" gives one integer digit, five decimals and a
				// signed exponent of at least three digits. For example, 0.0123 becomes
				// "1.23000e-002" and 45600 becomes "4.56000e+004". Replace covers cultures whose
				// decimal separator is a comma.
				writer.WriteLine("calibration_factor " + microPETHeader.calibration_factor.ToString("0.00000e+000").Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Calibration source branching fraction (float)");
				writer.WriteLine("#   NOTE: Frame scale factor DOES NOT include");
				writer.WriteLine("#         calibration source branching fraction.");
				writer.WriteLine("#");
				writer.WriteLine("calibration_branching_fraction " + microPETHeader.calibration_branching_fraction.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Dose units (integer)");
				writer.WriteLine("#   0 - Unknown dose units");
				writer.WriteLine("#   1 - mCi");
				writer.WriteLine("#   2 - MBq");
				writer.WriteLine("#");
				// dose_units is the integer code for the unit of the dose written next.
				writer.WriteLine("dose_units " + (int)microPETHeader.dose_units);
				writer.WriteLine("#");
				writer.WriteLine("# Injected dose (float)");
				// dose has no "#" spacer before its key. The value is a culture-neutral float.
				writer.WriteLine("dose " + microPETHeader.dose.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Injection date and time (string)");
				writer.WriteLine("#    Format is: Sun Sep 16 01:03:52 1973");
				writer.WriteLine("#");
				// injection_time is a string written verbatim, with no formatting of the date.
				writer.WriteLine("injection_time " + microPETHeader.injection_time);
				writer.WriteLine("#");
				writer.WriteLine("# Injection decay correction factor (float)");
				writer.WriteLine("#   NOTE: Frame scale factor and decay correction factor");
				writer.WriteLine("#   DO NOT include injection decay correction factor.");
				writer.WriteLine("#");
				// injection_decay_correction is a culture-neutral float.
				writer.WriteLine("injection_decay_correction " + microPETHeader.injection_decay_correction.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Pre- and residual activity units (integer)");
				writer.WriteLine("#   0 - Unknown dose units");
				writer.WriteLine("#   1 - mCi");
				writer.WriteLine("#   2 - MBq");
				writer.WriteLine("#");
				// activity_units gives the unit code for both activity_before_injection and
				// residual_activity.
				writer.WriteLine("activity_units " + (int)microPETHeader.activity_units);
				writer.WriteLine("#");
				writer.WriteLine("# Activity before injection (float)");
				// activity_before_injection is a float written without a spacer line before it.
				writer.WriteLine("activity_before_injection " + microPETHeader.activity_before_injection.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Activity before injection measurement date and time (string)");
				writer.WriteLine("#    Format is: Sun Sep 16 01:03:52 1973");
				writer.WriteLine("#");
				writer.WriteLine("activity_before_injection_time " + microPETHeader.activity_before_injection_time);
				writer.WriteLine("#");
				writer.WriteLine("# Residual activity (float)");
				writer.WriteLine("residual_activity " + microPETHeader.residual_activity.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Residual activity measurement date and time (string)");
				writer.WriteLine("#    Format is: Sun Sep 16 01:03:52 1973");
				writer.WriteLine("#");
				writer.WriteLine("residual_activity_time " + microPETHeader.residual_activity_time);
				writer.WriteLine("#");
				// The heading says PET only, but the lines after it are still inside the non-CT
				// branch. They are therefore written for SPECT and unknown modalities as well.
				writer.WriteLine("#  Following parameters are used for PET modality only.");
				writer.WriteLine("#");
				writer.WriteLine("#");
				writer.WriteLine("# Transaxial crystals per block (integer)");
				writer.WriteLine("#");
				// The block and crystal counts are integers appended directly.
				writer.WriteLine("transaxial_crystals_per_block " + microPETHeader.transaxial_crystals_per_block);
				writer.WriteLine("#");
				writer.WriteLine("# Axial crystals per block (integer)");
				writer.WriteLine("#");
				writer.WriteLine("axial_crystals_per_block " + microPETHeader.axial_crystals_per_block);
				writer.WriteLine("#");
				writer.WriteLine("# Crystal offset for intrinsic rotation (integer)");
				writer.WriteLine("#");
				writer.WriteLine("intrinsic_crystal_offset " + microPETHeader.intrinsic_crystal_offset);
				writer.WriteLine("#");
				writer.WriteLine("# Number of transaxial blocks (integer)");
				writer.WriteLine("#");
				writer.WriteLine("transaxial_blocks " + microPETHeader.transaxial_blocks);
				writer.WriteLine("#");
				writer.WriteLine("# Number of axial blocks (integer)");
				writer.WriteLine("#");
				writer.WriteLine("axial_blocks " + microPETHeader.axial_blocks);
				writer.WriteLine("#");
				writer.WriteLine("# Ring radius to crystal face, in cm (float)");
				writer.WriteLine("#");
				// radius and radial_fov are culture-neutral floats in the header's units.
				writer.WriteLine("radius " + microPETHeader.radius.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Radial field-of-view, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("radial_fov " + microPETHeader.radial_fov.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Source radius, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("src_radius " + microPETHeader.src_radius.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Source axial cm per revolution, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("src_cm_per_rev " + microPETHeader.src_cm_per_rev.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Source encoder steps per revolution (integer)");
				writer.WriteLine("#");
				writer.WriteLine("src_steps_per_rev " + microPETHeader.src_steps_per_rev);
				writer.WriteLine("#");
				writer.WriteLine("# Default number of projections (integer)");
				writer.WriteLine("#");
				writer.WriteLine("default_projections " + microPETHeader.default_projections);
				writer.WriteLine("#");
				writer.WriteLine("# Default number of transaxial angles (integer)");
				writer.WriteLine("#");
				writer.WriteLine("default_transaxial_angles " + microPETHeader.default_transaxial_angles);
				writer.WriteLine("#");
				writer.WriteLine("# Lower level energy threshold, in KeV (float)");
				writer.WriteLine("#");
				// lld and uld are the energy thresholds, written as culture-neutral floats.
				writer.WriteLine("lld " + microPETHeader.lld.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Upper level energy threshold, in KeV (float)");
				writer.WriteLine("#");
				writer.WriteLine("uld " + microPETHeader.uld.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Coincidence timing window, in nsecs (int or float)");
				writer.WriteLine("#");
				// timing_window uses ToString().Replace. Whatever numeric type it holds is
				// therefore written in dot-decimal form.
				writer.WriteLine("timing_window " + microPETHeader.timing_window.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Span of data set (integer)");
				writer.WriteLine("#");
				// span and ring_difference are integers appended directly.
				writer.WriteLine("span " + microPETHeader.span);
				writer.WriteLine("#");
				writer.WriteLine("# Maximum ring difference of data set (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ring_difference " + microPETHeader.ring_difference);
				writer.WriteLine("#");
				writer.WriteLine("# Size of W dimension in data set (integer)");
				writer.WriteLine("#");
				// w_dimension is written only in this non-CT branch. x, y and z were written
				// earlier for every modality.
				writer.WriteLine("w_dimension " + microPETHeader.w_dimension);
				writer.WriteLine("#");
				writer.WriteLine("# Version of histogram program used (float)");
				writer.WriteLine("#");
				// histogram_version uses "000.000" padding, like version and recon_version. For
				// example, 1.2 becomes "001.200".
				writer.WriteLine("histogram_version " + microPETHeader.histogram_version.ToString("000.000").Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Rebinning type (integer)");
				writer.WriteLine("#   0 - Unknown, or no, algorithm type");
				writer.WriteLine("#   1 - Full 3D binning (span and ring difference)");
				writer.WriteLine("#   2 - Single-Slice Rebinning");
				writer.WriteLine("#   3 - Fourier Rebinning");
				writer.WriteLine("#");
				writer.WriteLine("rebinning_type " + (int)microPETHeader.rebinning_type);
				writer.WriteLine("#");
				writer.WriteLine("# Version of rebinning program used (float)");
				writer.WriteLine("#");
				// rebinning_version uses the same padded three-decimal format.
				writer.WriteLine("rebinning_version " + microPETHeader.rebinning_version.ToString("000.000").Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Source type (integer)");
				writer.WriteLine("#");
				writer.WriteLine("#   0 - Unknown TX source type");
				writer.WriteLine("#   1 - TX point source");
				writer.WriteLine("#   2 - TX line source");
				writer.WriteLine("#");
				// tx_src_type is written as its integer code.
				writer.WriteLine("tx_src_type " + (int)microPETHeader.tx_src_type);
				writer.WriteLine("#");
				writer.WriteLine("# Data order (integer)");
				writer.WriteLine("#   0 - Element/Axis/View/Ring_Diff - view mode");
				writer.WriteLine("#   1 - Element/View/Axis/Ring_Diff - sinogram mode");
				writer.WriteLine("#  NOTE that ElVwAxRd (XYZW) is the data order for images.");
				writer.WriteLine("#    ElVwAxRd for images means that Z and Y are flipped.");
				writer.WriteLine("#");
				// data_order is written as its integer code. A reader would use it to decide the
				// axis order of the binary data.
				writer.WriteLine("data_order " + (int)microPETHeader.data_order);
				writer.WriteLine("#");
				writer.WriteLine("# OSEM2D method (integer)");
				writer.WriteLine("#");
				writer.WriteLine("#   0 - Unweighted osem2d reconstruction");
				writer.WriteLine("#   1 - Attenuation weighted osem2d reconstruction");
				writer.WriteLine("#");
				writer.WriteLine("osem2d_method " + (int)microPETHeader.osem2d_method);
				writer.WriteLine("#");
				writer.WriteLine("# Number of osem2d subsets (integer)");
				writer.WriteLine("#");
				// The OSEM2D subset and iteration counts are integers appended directly.
				writer.WriteLine("osem2d_subsets " + microPETHeader.osem2d_subsets);
				writer.WriteLine("#");
				writer.WriteLine("# Number of osem2d iterations (integer)");
				writer.WriteLine("#");
				writer.WriteLine("osem2d_iterations " + microPETHeader.osem2d_iterations);
				writer.WriteLine("#");
				writer.WriteLine("# Number of EM iterations after osem2d iterations (integer)");
				writer.WriteLine("#");
				writer.WriteLine("osem2d_em_iterations " + microPETHeader.osem2d_em_iterations);
				writer.WriteLine("#");
				writer.WriteLine("# Epsilon and power values for map regularization (float integer)");
				writer.WriteLine("#");
				// osem2d_map puts two values on one line: epsilon as a culture-neutral float, then
				// the power term appended through implicit conversion. For example, E = 0.5 and P
				// = 2 produce "osem2d_map 0.5 2".
				writer.WriteLine("osem2d_map " + microPETHeader.osem2d_map_E.ToString().Replace(',', '.') + " " + microPETHeader.osem2d_map_P);
				writer.WriteLine("#");
				writer.WriteLine("# Large object osem2d x_offset in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("osem2d_x_offset " + microPETHeader.osem2d_x_offset.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Large object osem2d y_offset in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("osem2d_y_offset " + microPETHeader.osem2d_y_offset.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Large object osem2d zoom (float)");
				writer.WriteLine("#");
				writer.WriteLine("osem2d_zoom " + microPETHeader.osem2d_zoom.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Arc correction applied to data set (integer)");
				writer.WriteLine("#   0 - Unknown, or no, arc correction");
				writer.WriteLine("#   1 - Radial arc correction (1D)");
				writer.WriteLine("#   2 - Resampled radial/angular arc correction (2D)");
				writer.WriteLine("#");
				// arc_correction_applied is written as its integer code.
				writer.WriteLine("arc_correction_applied " + (int)microPETHeader.arc_correction_applied);
				writer.WriteLine("#");
				writer.WriteLine("# Number of singles rates in subheader (integer)");
				writer.WriteLine("#   NOTE: This normally is the number of blocks.");
				writer.WriteLine("#");
				// number_of_singles_rates is an integer appended directly.
				writer.WriteLine("number_of_singles_rates " + microPETHeader.number_of_singles_rates);
				writer.WriteLine("#");
				writer.WriteLine("# Subject glucose level (string)");
				writer.WriteLine("#");
				// The glucose level and its time are raw strings. They are the last parameters of
				// the non-CT block.
				writer.WriteLine("subject_glucose_level " + microPETHeader.subject_glucose_level);
				writer.WriteLine("#");
				writer.WriteLine("# Subject glucose level measurement time (string)");
				writer.WriteLine("#");
				writer.WriteLine("subject_glucose_level_time " + microPETHeader.subject_glucose_level_time);
			} else {
				writer.WriteLine("#");
				writer.WriteLine("#  Following parameters are used for CT or SPECT modalities.");
				writer.WriteLine("#");
				writer.WriteLine("#");
				writer.WriteLine("# Gantry rotation (integer)");
				writer.WriteLine("#");
				writer.WriteLine("#     0 (FALSE) - Gantry does NOT rotate");
				writer.WriteLine("#     !0 (TRUE) - Gantry does rotate");
				writer.WriteLine("#");
				// gantry_rotation is a boolean mapped explicitly to 1 or 0, as
				// decay_correction_applied is in the other branch.
				writer.WriteLine("gantry_rotation " + ((microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).gantry_rotation ? 1 : 0));
				writer.WriteLine("#");
				writer.WriteLine("# Rotation direction (integer)");
				writer.WriteLine("#");
				writer.WriteLine("#     0 - Clockwise");
				writer.WriteLine("#     1 - Counterclockwise");
				writer.WriteLine("#");
				// rotation_direction is written as its integer code through the cast.
				writer.WriteLine("rotation_direction " + (int)(microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).rotation_direction);
				writer.WriteLine("#");
				writer.WriteLine("# Rotating gantry starting angle, in degrees (float)");
				writer.WriteLine("#");
				// The rotating stage start and stop angles are culture-neutral floats.
				writer.WriteLine("rotating_stage_start_position " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).rotating_stage_start_position.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Rotating gantry stop angle, in degrees (float)");
				writer.WriteLine("#");
				writer.WriteLine("rotating_stage_stop_position " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).rotating_stage_stop_position.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Number of rotation projections for rotating gantry (integer)");
				writer.WriteLine("#");
				// number_of_projections is written as an integer. Nothing here compares it with
				// the length of the projections array, which is written further down.
				writer.WriteLine("number_of_projections " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).number_of_projections);
				writer.WriteLine("#");
				writer.WriteLine("#  Following parameters are used for CT modality only.");
				writer.WriteLine("#");
				writer.WriteLine("#");
				writer.WriteLine("# CAT file version (integer)");
				writer.WriteLine("#");
				// The CT file version, header size and projection sizes are appended directly
				// through implicit string conversion.
				writer.WriteLine("ct_file_version " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_file_version);
				writer.WriteLine("#");
				writer.WriteLine("# Header size of CAT files before dark and light projections (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_header_size " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_header_size);
				writer.WriteLine("#");
				writer.WriteLine("# CT transaxial projection size, in pixels (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_proj_size_transaxial " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_proj_size_transaxial);
				writer.WriteLine("#");
				writer.WriteLine("# CT axial projection size, in pixels (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_proj_size_axial " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_proj_size_axial);
				writer.WriteLine("#");
				writer.WriteLine("# Number to average the dark calibration projections (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_average_dark_projections " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_average_dark_projections);
				writer.WriteLine("#");
				writer.WriteLine("# Number to average the light calibration projections (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_average_light_projections " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_average_light_projections);
				writer.WriteLine("#");
				writer.WriteLine("# Total positions to acquire the light calibration projections (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_light_calibration_projections " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_light_calibration_projections);
				writer.WriteLine("#");
				writer.WriteLine("# Indicates if the positions to acquire light projections are same as scan projection positions (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_dependent_light_calibration_projections " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_dependent_light_calibration_projections);
				writer.WriteLine("#");
				writer.WriteLine("# CT X-ray detector offset, in mm (float)");
				writer.WriteLine("#");
				// ct_xray_detector_offset and ct_detector_transaxial_position are culture-neutral
				// floats.
				writer.WriteLine("ct_xray_detector_offset " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_xray_detector_offset.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT detector transaxial position, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_detector_transaxial_position " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_detector_transaxial_position.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT detector uncropped transaxial pixels (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_uncropped_transaxial_pixels " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_uncropped_transaxial_pixels);
				writer.WriteLine("#");
				writer.WriteLine("# CT detector uncropped axial pixels (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_uncropped_axial_pixels " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_uncropped_axial_pixels);
				writer.WriteLine("#");
				writer.WriteLine("# CT detector cropped transaxial pixels (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_cropped_transaxial_pixels " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_cropped_transaxial_pixels);
				writer.WriteLine("#");
				writer.WriteLine("# CT detector cropped axial pixels (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_cropped_axial_pixels " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_cropped_axial_pixels);
				writer.WriteLine("#");
				writer.WriteLine("# CT X-ray detector pitch, in um (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_xray_detector_pitch " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_xray_detector_pitch.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT horizontal rotation-axis-bed angle, in degrees (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_horiz_rot_axis_bed_angle " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_horiz_rot_axis_bed_angle.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT vertical rotation-axis-bed angle, in degrees (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_vert_rot_axis_bed_angle " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_vert_rot_axis_bed_angle.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT exposure time, in msecs (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_exposure_time " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_exposure_time.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT total scan time, in min:sec (integer:integer)");
				writer.WriteLine("#");
				// The two elements of ct_scan_time are joined with a colon and no zero padding.
				// With 12 and 5 the line reads "ct_scan_time 12:5". The array needs at least two
				// elements, or the indexing throws.
				writer.WriteLine("ct_scan_time " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_scan_time[0] + ":" + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_scan_time[1]);
				writer.WriteLine("#");
				writer.WriteLine("# CT warping type (integer)");
				writer.WriteLine("#   0 - Unknown warping type");
				writer.WriteLine("#   1 - No warping");
				writer.WriteLine("#   2 - Bilinear warping");
				writer.WriteLine("#   3 - Nearest neighbor warping");
				writer.WriteLine("#");
				// ct_warping is written as its integer code.
				writer.WriteLine("ct_warping " + (int)(microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_warping);
				writer.WriteLine("#");
				writer.WriteLine("# CT defect map filename, possibly including path (string)");
				writer.WriteLine("#    NOTE: Filename may contain spaces, therefore the ENTIRE ");
				writer.WriteLine("#          line, up to the EOL, is used after the parameter name.");
				writer.WriteLine("#");
				// ct_defect_map_file_name is a raw string and may contain spaces.
				writer.WriteLine("ct_defect_map_file_name " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_defect_map_file_name);
				writer.WriteLine("#");
				writer.WriteLine("# CT x-ray voltage, in kVp (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_xray_voltage " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_xray_voltage.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT anode current, in uA (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_anode_current " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_anode_current.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# Number of CT calibration exposures (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_calibration_exposures " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_calibration_exposures);
				writer.WriteLine("#");
				writer.WriteLine("# CT cone angle, in degrees (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_cone_angle " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_cone_angle.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT projection interpolation type (integer)");
				writer.WriteLine("#   0 - Unknown projection interpolation type");
				writer.WriteLine("#   1 - Bilinear projection interpolation");
				writer.WriteLine("#   2 - Nearest neighbor projection interpolation");
				writer.WriteLine("#");
				// ct_projection_interpolation is written as its integer code.
				writer.WriteLine("ct_projection_interpolation " + (int)(microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_projection_interpolation);
				writer.WriteLine("#");
				writer.WriteLine("# CT source to detector distance, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_source_to_detector " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_source_to_detector.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT source to center of rotation, in cm (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_source_to_crot " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_source_to_crot.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT vetical detector offset, in pixels (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_detector_vertical_offset " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_detector_vertical_offset.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT detector tilt relative to horizontal axis, in degrees (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_detector_horizontal_tilt " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_detector_horizontal_tilt.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT detector tilt relative to vertical axis, in degrees (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_detector_vertical_tilt " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_detector_vertical_tilt.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT axial projection bin factor, in pixels (integer)");
				writer.WriteLine("#");
				// The transaxial and axial bin factors are appended as they are.
				writer.WriteLine("ct_transaxial_bin_factor " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_transaxial_bin_factor);
				writer.WriteLine("#");
				writer.WriteLine("# CT axial projection bin factor, in pixels (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_axial_bin_factor " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_axial_bin_factor);
				writer.WriteLine("#");
				writer.WriteLine("# CT gating signal used (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_gating " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_gating);
				writer.WriteLine("#");
				writer.WriteLine("# CT Hounsfield scale (float)");
				writer.WriteLine("#");
				// The Hounsfield scale and offset are culture-neutral floats.
				writer.WriteLine("ct_hounsfield_scale " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_hounsfield_scale.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT Hounsfield offset (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_hounsfield_offset " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_hounsfield_offset.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT projection downsample factor (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_proj_downsample_factor " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_proj_downsample_factor);
				writer.WriteLine("#");
				writer.WriteLine("# CT first projection used in reconstruction (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_first_recon_proj " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_first_recon_proj);
				writer.WriteLine("#");
				writer.WriteLine("# CT last projection used in reconstruction (integer)");
				writer.WriteLine("#");
				writer.WriteLine("ct_last_recon_proj " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_last_recon_proj);
				writer.WriteLine("#");
				writer.WriteLine("# CT every Nth projection used for reconstruction (integer)");
				writer.WriteLine("#");
				// ct_first_recon_proj, ct_last_recon_proj and ct_recon_every_nth_proj are written
				// without checking them against each other.
				writer.WriteLine("ct_recon_every_nth_proj " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_recon_every_nth_proj);
				writer.WriteLine("#");
				writer.WriteLine("# CT attenuation of water, in cm^-1 (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_attenuation_water " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_attenuation_water.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT TX rotation offsets: X Y Z, in mm (float)");
				writer.WriteLine("#");
				// The three rotation offsets go on one line, separated by spaces, each made
				// culture-neutral on its own. The array must hold at least three elements. The
				// transaxial offsets on the next key follow the same rule.
				writer.WriteLine("ct_tx_rotation_offsets " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_tx_rotation_offsets[0].ToString().Replace(',', '.') + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_tx_rotation_offsets[1].ToString().Replace(',', '.') + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_tx_rotation_offsets[2].ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT TX transaxial offsets: X Y Z, in mm (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_tx_transaxial_offsets " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_tx_transaxial_offsets[0].ToString().Replace(',', '.') + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_tx_transaxial_offsets[1].ToString().Replace(',', '.') + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_tx_transaxial_offsets[2].ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT BH correction applied (int)");
				writer.WriteLine("#");
				writer.WriteLine("#     0 (FALSE) - CT BH correction has NOT been applied");
				writer.WriteLine("#     !0 (TRUE) - CT BH correction has been applied");
				writer.WriteLine("#");
				// The standard "e5" format gives five decimals and a signed exponent of at least
				// three digits. A value of 1 becomes "1.00000e+000" and 0 becomes "0.00000e+000".
				// Replace fixes comma cultures.
				writer.WriteLine("ct_bh_correction " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_bh_correction.ToString("e5").Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT BH correction coefficients (float  float  float   float)");
				writer.WriteLine("#   NOTE: This is ONLY present when BH correction has been applied.");
				writer.WriteLine("#");
				// Four coefficients go on one line, separated by spaces. Within the CT branch this
				// line is written whatever ct_bh_correction holds. The array needs at least four
				// elements, or the indexing throws.
				writer.WriteLine("ct_bh_correction_coefficients " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_bh_correction_coefficients[0].ToString().Replace(',', '.') + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_bh_correction_coefficients[1].ToString().Replace(',', '.') + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_bh_correction_coefficients[2].ToString().Replace(',', '.') + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_bh_correction_coefficients[3].ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT aluminum filter thickness (mm) (float)");
				writer.WriteLine("#");
				writer.WriteLine("ct_aluminum_filter_thickness " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_aluminum_filter_thickness.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT projection array (integer  float)");
				writer.WriteLine("#       projection_number     acquisition_position (degrees)");
				writer.WriteLine("#");
				// Each projection entry gives one "projection" line with its number and its
				// culture-neutral data value, in array order. An empty array gives no lines. A
				// null array throws when Length is read.
				for (int i = 0; (i < (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).projections.Length); i++) {
					writer.WriteLine("projection " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).projections[i].projection_number + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).projections[i].data.ToString().Replace(',', '.'));
				}
				writer.WriteLine("#");
				writer.WriteLine("# CT projection average center_offset (float)");
				writer.WriteLine("#");
				// ct_projection_average_center_offset is a single culture-neutral float.
				writer.WriteLine("ct_projection_average_center_offset " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_projection_average_center_offset.ToString().Replace(',', '.'));
				writer.WriteLine("#");
				writer.WriteLine("# CT projection average center_offset array (integer  float)");
				writer.WriteLine("#       projection_number     average center offset (mm)");
				writer.WriteLine("#");
				// Each center-offset entry becomes one line of projection number and value. An
				// empty array emits only the description lines above.
				for (int i = 0; (i < (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_projection_center_offsets.Length); i++) {
					writer.WriteLine("ct_projection_center_offset " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_projection_center_offsets[i].projection_number + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_projection_center_offsets[i].data.ToString().Replace(',', '.'));
				}
				writer.WriteLine("#");
				writer.WriteLine("# CT projection horizontal bed offset array (integer  float)");
				writer.WriteLine("#       projection_number     horizontal bed offset (mm)");
				writer.WriteLine("#");
				// The horizontal bed offsets are written in the same one-line-per-entry form as
				// the center offsets. A null array throws when Length is read.
				for (int i = 0; (i < (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_projection_horizontal_bed_offsets.Length); i++) {
					writer.WriteLine("ct_projection_horizontal_bed_offset " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_projection_horizontal_bed_offsets[i].projection_number + " " + (microPETHeader as ValleVik.Image.MicroPETHeader_CTspecific).ct_projection_horizontal_bed_offsets[i].data.ToString().Replace(',', '.'));
				}
			}
			// The closing lines are written after either branch, so every header ends in the same
			// way.
			writer.WriteLine("#");
			writer.WriteLine("# End of Header indicator ");
			writer.WriteLine("#");
			// end_of_header is the final line of the output. Anything the caller writes to the
			// same writer afterwards follows it.
			writer.WriteLine("end_of_header");
		}
	}
}
