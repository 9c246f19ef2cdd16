/*
 * Reads and writes the two files of a MicroPET image: a "<base>.img.hdr" text header and a
 * "<base>.img" raw data file. ReadMicroPETSubheader parses one keyword-per-line subheader block
 * from a StreamReader into a MicroPETSubHeader. WriteHeader fills the shared microPETHeader from
 * the generic header and image fields, lets named header entries override those values, and then
 * writes the main header followed by every entry of microPETSubheaders. CheckFormat tests a path
 * by finding both files and attempting ReadHeader on them, and WriteFrame stores one frame's
 * voxels at its computed offset in the data file. WriteHeader and WriteFrame share the instance
 * fields filename, header, image and microPETHeader, and WriteFrame checks frame bounds and data
 * type against microPETHeader, so that state has to be in place before frames are written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;


namespace ValleVik.Image
{
    public partial class MicroPETFile : ImageFile
    {
        /// <summary>
        /// Consumes lines from the reader's current position up to and including the first line
        /// starting with "end_of_header", or to the end of the stream, and returns a new subheader
        /// built from them. Because it stops right after that marker, the reader is left on the
        /// next line, so calling it again reads the following block. Lines that match no key are
        /// ignored, and if the stream is already at its end the result is a default subheader with
        /// an empty singles array.
        /// </summary>
        protected MicroPETSubHeader ReadMicroPETSubheader(StreamReader reader)
        {
            // The data_file_pointer, prompts, delays and trues arrays indexed below must already
            // exist once the subheader is constructed, because the parser writes into their slots
            // rather than creating them; fields no line sets keep their constructed values.
            MicroPETSubHeader mps = new MicroPETSubHeader();
            
            // Singles lines can repeat, one per block, so they are gathered here in file order and
            // turned into the subheader's array only once the block is finished.
            List<MicroPETSubHeader.Singles_rate> singles = new List<MicroPETSubHeader.Singles_rate>();

            // The loop has two exits: running out of input, or the end_of_header line tested in
            // the final branch. A block without that marker simply runs to the end of the stream.
            while (!reader.EndOfStream)
            {
                string line = reader.ReadLine();
                // Lines beginning with '#' are comments and are skipped before any key is tried.
                if (line.StartsWith("#") == true)
                    continue;

                string suffix;
                // ParseField yields null when the line does not carry the given key, so the first
                // branch that matches wins and later ones are not tried. Each key includes its
                // trailing space, which keeps "frame " from matching a "frame_start" line and
                // "prompts " or "delays " from matching their "_rate" variants. Float fields are
                // parsed with the invariant culture so '.' is the decimal separator on any
                // machine; a malformed number throws out of the method.
                if ((suffix = ParseField(line, "frame ")) != null)
                    mps.frame = int.Parse(suffix);
                else if ((suffix = ParseField(line, "detector_panel ")) != null)
                    mps.detector_panel = int.Parse(suffix);
                else if ((suffix = ParseField(line, "event_type ")) != null)
                    mps.event_type = (MicroPETSubHeader.Event_type)int.Parse(suffix);
                else if ((suffix = ParseField(line, "energy_window ")) != null)
                    mps.energy_window = int.Parse(suffix);
                else if ((suffix = ParseField(line, "gate ")) != null)
                    mps.gate = int.Parse(suffix);
                else if ((suffix = ParseField(line, "bed ")) != null)
                    mps.bed = int.Parse(suffix);
                else if ((suffix = ParseField(line, "bed_offset ")) != null)
                    mps.bed_offset = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "ending_bed_offset ")) != null)
                    mps.ending_bed_offset = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "bed_passes ")) != null)
                    mps.bed_passes = int.Parse(suffix);
                else if ((suffix = ParseField(line, "vertical_bed_offset ")) != null)
                    mps.vertical_bed_offset = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "data_file_pointer ")) != null)
                {
                    // The value is a space-separated list. Only the first two entries are stored,
                    // extra ones are ignored, and a missing one leaves that slot as it was; for
                    // "data_file_pointer 0 4096" the slots become 0 and 4096.
                    string[] values = suffix.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length > 0)
                        mps.data_file_pointer[0] = int.Parse(values[0]);
                    if (values.Length > 1)
                        mps.data_file_pointer[1] = int.Parse(values[1]);
                }
                else if ((suffix = ParseField(line, "frame_start ")) != null)
                    mps.frame_start = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "frame_duration ")) != null)
                    mps.frame_duration = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "scale_factor ")) != null)
                    mps.scale_factor = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "minimum ")) != null)
                    mps.minimum = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "maximum ")) != null)
                    mps.maximum = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "deadtime_correction ")) != null)
                    mps.deadtime_correction = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "decay_correction ")) != null)
                    mps.decay_correction = float.Parse(suffix, CultureInfo.InvariantCulture);
                else if ((suffix = ParseField(line, "prompts ")) != null)
                {
                    // Up to three counts go, in order, into prompts[0], [1] and [2], parsed as
                    // long; a line such as "prompts 10 20" sets the first two and leaves
                    // prompts[2] untouched.
                    string[] values = suffix.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length > 0)
                        mps.prompts[0] = long.Parse(values[0]);
                    if (values.Length > 1)
                        mps.prompts[1] = long.Parse(values[1]);
                    if (values.Length > 2)
                        mps.prompts[2] = long.Parse(values[2]);
                }
                else if ((suffix = ParseField(line, "prompts_rate ")) != null)
                    mps.prompts_rate = int.Parse(suffix);
                else if ((suffix = ParseField(line, "delays ")) != null)
                {
                    // Same three-slot layout as prompts: extra values are dropped and absent ones
                    // leave their slot unchanged.
                    string[] values = suffix.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length > 0)
                        mps.delays[0] = long.Parse(values[0]);
                    if (values.Length > 1)
                        mps.delays[1] = long.Parse(values[1]);
                    if (values.Length > 2)
                        mps.delays[2] = long.Parse(values[2]);
                }
                else if ((suffix = ParseField(line, "trues ")) != null)
                {
                    // Trues use the same positional three-slot rule as prompts and delays.
                    string[] values = suffix.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length > 0)
                        mps.trues[0] = long.Parse(values[0]);
                    if (values.Length > 1)
                        mps.trues[1] = long.Parse(values[1]);
                    if (values.Length > 2)
                        mps.trues[2] = long.Parse(values[2]);
                }
                else if ((suffix = ParseField(line, "delays_rate ")) != null)
                    mps.delays_rate = int.Parse(suffix);
                else if ((suffix = ParseField(line, "singles ")) != null)
                {
                    // Each singles line makes one new Singles_rate record. Its up to nine values
                    // fill block_number and then the eight float rates by position, and any
                    // trailing fields the line omits keep their defaults; "singles 5 1200.5 1300"
                    // sets block_number 5, singles_per_sec 1200.5 and raw_singles_per_sec 1300.
                    string[] values = suffix.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    MicroPETSubHeader.Singles_rate singles_rate = new MicroPETSubHeader.Singles_rate();
                    if (values.Length > 0)
                        singles_rate.block_number = int.Parse(values[0]);
                    if (values.Length > 1)
                        singles_rate.singles_per_sec = float.Parse(values[1], CultureInfo.InvariantCulture);
                    if (values.Length > 2)
                        singles_rate.raw_singles_per_sec = float.Parse(values[2], CultureInfo.InvariantCulture);
                    if (values.Length > 3)
                        singles_rate.xy_stored_singles_per_sec = float.Parse(values[3], CultureInfo.InvariantCulture);
                    if (values.Length > 4)
                        singles_rate.block_singles_output_per_sec = float.Parse(values[4], CultureInfo.InvariantCulture);
                    if (values.Length > 5)
                        singles_rate.raw_block_prompts_per_sec = float.Parse(values[5], CultureInfo.InvariantCulture);
                    if (values.Length > 6)
                        singles_rate.block_prompts_per_sec = float.Parse(values[6], CultureInfo.InvariantCulture);
                    if (values.Length > 7)
                        singles_rate.raw_block_delays_per_sec = float.Parse(values[7], CultureInfo.InvariantCulture);
                    if (values.Length > 8)
                        singles_rate.block_delays_per_sec = float.Parse(values[8], CultureInfo.InvariantCulture);

                    // The record is appended even when the line held no values, so the array
                    // length equals the number of singles lines in the block.
                    singles.Add(singles_rate);
                }
                else if (line.StartsWith("end_of_header"))
                    break;
            }

            // Assigned after the loop, so the subheader always receives a non-null singles array,
            // empty when the block had no singles lines.
            mps.singles = singles.ToArray();

            return mps;
        }

        /// <summary>
        /// Writes "&lt;filename&gt;.img.hdr", replacing any existing file. microPETHeader is filled
        /// in two passes. The first pass derives fields from the generic header and the image. The
        /// second copies named entries from the header's key lookup, and because it runs later, any
        /// entry it finds replaces a value set by the first pass. The main header and then every
        /// subheader are written. The microPETSubheaders field must already hold an array, possibly
        /// empty, because its Length is read.
        /// </summary>
        protected void WriteHeader()
        {
            // Signed and unsigned variants of a width map to the same MicroPET code, e.g. BIT16_S
            // and BIT16_U both become Intel_2byte_Int; SUNI2 and VAXI16 both become Sun_2byte_Int,
            // and any type not listed falls to Unknown.
            switch (header.datatype)
            {
                case DataType.BIT8_U:
                case DataType.BIT8_S:
                    microPETHeader.data_type = MicroPETHeader.Data_type.Byte;
                    break;
                case DataType.BIT16_U:
                case DataType.BIT16_S:
                    microPETHeader.data_type = MicroPETHeader.Data_type.Intel_2byte_Int;
                    break;
                case DataType.SUNI2:
                case DataType.VAXI16:
                    microPETHeader.data_type = MicroPETHeader.Data_type.Sun_2byte_Int;
                    break;
                case DataType.BIT32_U:
                case DataType.BIT32_S:
                    microPETHeader.data_type = MicroPETHeader.Data_type.Intel_4byte_Int;
                    break;
                case DataType.FLT32:
                    microPETHeader.data_type = MicroPETHeader.Data_type.Intel_4byte_Float;
                    break;
                case DataType.VAXFL32:
                    microPETHeader.data_type = MicroPETHeader.Data_type.Sun_4byte_Float;
                    break;
                case DataType.SUNI4:
                    microPETHeader.data_type = MicroPETHeader.Data_type.Sun_4byte_Int;
                    break;
                default:
                    microPETHeader.data_type = MicroPETHeader.Data_type.Unknown;
                    break;
            }

            // Set to Unknown so the field is defined when the header has no "dose_units" entry;
            // such an entry, if present, replaces it in the second pass.
            microPETHeader.dose_units = MicroPETHeader.Radioactivity_units.Unknown;

            // These two copies may be replaced later by the "subject_identifier" and "study"
            // entries.
            microPETHeader.subject_identifier = header.patientID;
            microPETHeader.study = header.description;

            // Dimensions come from the image itself; "x_dimension", "y_dimension" and
            // "z_dimension" entries take precedence if the header has them.
            microPETHeader.x_dimension = image.dimx;
            microPETHeader.y_dimension = image.dimy;
            microPETHeader.z_dimension = image.dimz;

            // For a static image time_frames is not set here and keeps whatever microPETHeader
            // already held, unless a "time_frames" entry supplies it.
            if (image is DynamicImage)
                microPETHeader.time_frames = (image as DynamicImage).frames;
            // Injection time and isotope are only available on a dynamic header. The format gives
            // abbreviated day and month names, an unpadded day, milliseconds after the seconds and
            // the year last; an "isotope" entry read later overrides the radiopharma value.
            if (header is DynamicImageHeader)
            {
                // The en-US culture is fixed so that day and month names are written in English
                // whatever the machine locale is. "HH" is the 24-hour clock.
                microPETHeader.injection_time = (header as DynamicImageHeader).dose_start_time.ToString(@"ddd MMM d HH:mm:ss.fff yyyy", CultureInfo.CreateSpecificCulture("en-US"));
                microPETHeader.isotope = (header as DynamicImageHeader).radiopharma;
            }

            // Voxel sizes are copied as they are, with no unit conversion.
            microPETHeader.pixel_size_x = header.sizex;
            microPETHeader.pixel_size_y = header.sizey;
            microPETHeader.pixel_size_z = header.sizez;

            // Only CT, PET and SPECT have MicroPET equivalents here; any other modality becomes
            // Unknown, which a "modality" entry can still replace.
            switch (header.modality)
            {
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



            // From here each field is read from the header by key inside its own try block. The
            // casts are unboxing conversions, so the stored object must be exactly the target type
            // (a boxed double does not unbox to float). Otherwise an exception is thrown, and any
            // exception, from the lookup or the cast, is swallowed and leaves the field unchanged.
            // If the lookup yields null, value-type casts throw and are skipped, while string
            // casts succeed and store null.
            try
            {
                // The version is taken only from the header entry; the first pass derives no value
                // for it.
                microPETHeader.version = (float)header["version"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.manufacturer = (string)header["manufacturer"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.model = (MicroPETHeader.model_number)header["model"];
            }
            catch (Exception) { }
            try
            {
                // Replaces the modality mapped from header.modality whenever the header holds a
                // "modality" entry of this enum type.
                microPETHeader.modality = (MicroPETHeader.scanner_modality)header["modality"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.modality_configuration = (MicroPETHeader.Modality_configuration)header["modality_configuration"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.institution = (string)header["institution"];
            }
            catch (Exception) { }
            try
            {
                // A "study" entry replaces the description copied in the first pass.
                microPETHeader.study = (string)header["study"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.file_name = (string)header["file_name"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.file_type = (MicroPETHeader.Data_file_type)header["file_type"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.acquisition_mode = (MicroPETHeader.Acquisition_mode)header["acquisition_mode"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.total_frames = (int)header["total_frames"];
            }
            catch (Exception) { }
            try
            {
                // Overrides the frame count taken from a DynamicImage, and WriteFrame's bound is
                // based on whichever value ends up here.
                microPETHeader.time_frames = (int)header["time_frames"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.bed_control = (MicroPETHeader.Bed_Control)header["bed_control"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.bed_motion = (MicroPETHeader.Bed_motion)header["bed_motion"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.number_of_bed_positions = (int)header["number_of_bed_positions"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.horizontal_bed_calibration = (float)header["horizontal_bed_calibration"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.vertical_bed_calibration = (float)header["vertical_bed_calibration"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.transaxial_bin_size = (float)header["transaxial_bin_size"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.axial_plane_size = (float)header["axial_plane_size"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.number_detector_panels = (int)header["number_detector_panels"];
            }
            catch (Exception) { }
            try
            {
                // This entry overrides the type mapped from header.datatype. Because WriteFrame
                // only writes Intel_4byte_Float, an entry naming another type makes later frame
                // writes fail even when the generic datatype is FLT32.
                microPETHeader.data_type = (MicroPETHeader.Data_type)header["data_type"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.number_of_dimensions = (int)header["number_of_dimensions"];
            }
            catch (Exception) { }
            try
            {
                // When present, these entries replace the image dimensions copied earlier, so the
                // written header can state a size that differs from the image in memory.
                microPETHeader.x_dimension = (int)header["x_dimension"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.y_dimension = (int)header["y_dimension"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.z_dimension = (int)header["z_dimension"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.acquisition_user_id = (string)header["acquisition_user_id"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.histogram_user_id = (string)header["histogram_user_id"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.reconstruction_user_id = (string)header["reconstruction_user_id"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.scatter_correction_user_id = (string)header["scatter_correction_user_id"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.acquisition_notes = (string)header["acquisition_notes"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.scan_time = (string)header["scan_time"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.gmt_scan_time = (string)header["gmt_scan_time"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.volume_origin_x = (int)header["volume_origin_x"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.volume_origin_y = (int)header["volume_origin_y"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.volume_origin_z = (int)header["volume_origin_z"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.registration_available = (MicroPETHeader.Registration_data_availability)header["registration_available"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.transformation_matrix = (string)header["transformation_matrix"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.spatial_identifier = (string)header["spatial_identifier"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.normalization_applied = (MicroPETHeader.Normalization_type)header["normalization_applied"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.normalization_filename = (string)header["normalization_filename"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.recon_algorithm = (MicroPETHeader.Reconstruction_type)header["recon_algorithm"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.recon_version = (float)header["recon_version"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.y_filter_type = (MicroPETHeader.Filter_type)header["x_filter"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.y_filter_type = (MicroPETHeader.Filter_type)header["y_filter"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.y_filter_type = (MicroPETHeader.Filter_type)header["z_filter"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.x_offset = (float)header["x_offset"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.y_offset = (float)header["y_offset"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.zoom = (float)header["zoom"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.pixel_size = (float)header["pixel_size"];
            }
            catch (Exception) { }
            try
            {
                // The per-axis pixel sizes likewise replace header.sizex, sizey and sizez from the
                // first pass.
                microPETHeader.pixel_size_x = (float)header["pixel_size_x"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.pixel_size_y = (float)header["pixel_size_y"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.pixel_size_z = (float)header["pixel_size_z"];
            }
            catch (Exception) { }
            try
            {
                // The lookup keys "investigator" and "operator" differ from the names of the
                // fields they fill.
                microPETHeader.investigator_id = (string)header["investigator"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.operator_id = (string)header["operator"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.study_identifier = (string)header["study_identifier"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.injected_compound = (string)header["injected_compound"];
            }
            catch (Exception) { }
            try
            {
                // A "subject_identifier" entry replaces the patientID copied in the first pass.
                microPETHeader.subject_identifier = (string)header["subject_identifier"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_genus = (string)header["subject_genus"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_orientation = (MicroPETHeader.Subject_orientation)header["subject_orientation"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_length_units = (MicroPETHeader.Length_unit)header["subject_length_units"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_length = (float)header["subject_length"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_weight_units = (MicroPETHeader.Weight_unit)header["subject_weight_units"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_weight = (float)header["subject_weight"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_phenotype = (string)header["subject_phenotype"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.study_model = (string)header["study_model"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.anesthesia = (string)header["anesthesia"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.analgesia = (string)header["analgesia"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.other_drugs = (string)header["other_drugs"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.food_access = (string)header["food_access"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.water_access = (string)header["water_access"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_date_of_birth = (string)header["subject_date_of_birth"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_age = (string)header["subject_age"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_sex = (string)header["subject_sex"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_scan_region = (string)header["subject_scan_region"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.acquisition_file_name = (string)header["acquisition_file_name"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.transaxial_crystal_pitch = (float)header["transaxial_crystal_pitch"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.axial_crystal_pitch = (float)header["axial_crystal_pitch"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.crystal_thickness = (float)header["crystal_thickness"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.depth_of_interaction = (float)header["depth_of_interaction"];
            }
            catch (Exception) { }
            try
            {
                // An "isotope" entry replaces the radiopharma value taken from a dynamic header.
                microPETHeader.isotope = (string)header["isotope"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.isotope_half_life = (float)header["isotope_half_life"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.isotope_branching_fraction = (float)header["isotope_branching_fraction"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.deadtime_correction_applied = (MicroPETHeader.Deadtime_correction)header["deadtime_correction_applied"];
            }
            catch (Exception) { }
            try
            {
                // Unboxed as bool, so only an entry stored as a bool is taken; an integer flag is
                // skipped.
                microPETHeader.decay_correction_applied = (bool)header["decay_correction_applied"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.attenuation_applied = (MicroPETHeader.Attenuation_correction)header["attenuation_applied"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.attenuation_filename = (string)header["attenuation_filename"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.scatter_correction = (MicroPETHeader.Scatter_correction)header["scatter_correction"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.calibration_units = (MicroPETHeader.Calibration_units)header["calibration_units"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.calibration_factor = (float)header["calibration_factor"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.calibration_branching_fraction = (float)header["calibration_branching_fraction"];
            }
            catch (Exception) { }
            try
            {
                // Replaces the Unknown default set before the entries are read.
                microPETHeader.dose_units = (MicroPETHeader.Radioactivity_units)header["dose_units"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.dose = (float)header["dose"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.injection_decay_correction = (float)header["injection_decay_correction"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.activity_units = (MicroPETHeader.Radioactivity_units)header["activity_units"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.activity_before_injection = (float)header["activity_before_injection"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.activity_before_injection_time = (string)header["activity_before_injection_time"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.residual_activity = (float)header["residual_activity"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.residual_activity_time = (string)header["residual_activity_time"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.transaxial_crystals_per_block = (int)header["transaxial_crystals_per_block"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.axial_crystals_per_block = (int)header["axial_crystals_per_block"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.intrinsic_crystal_offset = (int)header["intrinsic_crystal_offset"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.transaxial_blocks = (int)header["transaxial_blocks"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.axial_blocks = (int)header["axial_blocks"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.radius = (float)header["radius"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.radial_fov = (float)header["radial_fov"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.src_radius = (float)header["src_radius"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.src_cm_per_rev = (float)header["src_cm_per_rev"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.src_steps_per_rev = (int)header["src_steps_per_rev"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.default_projections = (int)header["default_projections"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.default_transaxial_angles = (int)header["default_transaxial_angles"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.lld = (float)header["lld"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.uld = (float)header["uld"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.timing_window = (float)header["timing_window"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.span = (int)header["span"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.ring_difference = (int)header["ring_difference"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.w_dimension = (int)header["w_dimension"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.histogram_version = (float)header["histogram_version"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.rebinning_type = (MicroPETHeader.Rebinning)header["rebinning_type"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.rebinning_version = (float)header["rebinning_version"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.tx_src_type = (MicroPETHeader.Source_type)header["tx_src_type"];
            }
            catch (Exception) { }
            try
            {
                // The data order read here decides whether WriteFrame accepts a float frame, since
                // ZYXW order is refused there.
                microPETHeader.data_order = (MicroPETHeader.Data_order)header["data_order"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_method = (MicroPETHeader.OSEM_method)header["osem2d_method"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_subsets = (int)header["osem2d_subsets"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_iterations = (int)header["osem2d_iterations"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_em_iterations = (int)header["osem2d_em_iterations"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_map_E = (float)header["osem2d_map_E"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_map_P = (int)header["osem2d_map_P"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_x_offset = (float)header["osem2d_x_offset"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_y_offset = (float)header["osem2d_y_offset"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.osem2d_zoom = (float)header["osem2d_zoom"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.arc_correction_applied = (MicroPETHeader.Arc_correction)header["arc_correction_applied"];
            }
            catch (Exception) { }
            try
            {
                // Copied as stored; it is not recomputed from the lengths of the subheaders'
                // singles arrays.
                microPETHeader.number_of_singles_rates = (int)header["number_of_singles_rates"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_glucose_level = (string)header["subject_glucose_level"];
            }
            catch (Exception) { }
            try
            {
                microPETHeader.subject_glucose_level_time = (string)header["subject_glucose_level_time"];
            }
            catch (Exception) { }

            StreamWriter streamWriter;

            // Write out the header file
            try
            {
                // Append is false, so an existing header file is overwritten; any failure to open
                // it is rethrown as a MicroPET file exception carrying the original exception
                // text.
                streamWriter = new StreamWriter(filename + ".img.hdr", false);
            }
            catch (Exception e)
            {
                throw new JALTETORMicroPETFileException("Failed to open header file " + filename + ".hdr for writing:" + e);
            }
            // The main header goes first, and the subheaders follow it in the same stream.
            WriteMicroPETMainheader(streamWriter, microPETHeader);


            // If the header has dynamic frames, these have to be added as subheaders
            if (image is DynamicImage)
            {
                // Frame times are read before the subheader array is grown and are indexed per
                // frame below, so both arrays need at least frames entries.
                float[] startTimes = (image as DynamicImage).GetFrameStartTimes();
                float[] durations = (image as DynamicImage).GetFrameDurations();

                //add new subheaders for the frames if needed
                if ((image as DynamicImage).frames > microPETSubheaders.Length)
                {
                    // The subheader array is only ever grown: existing entries are kept and
                    // default ones appended until there is one per frame. If it is already longer,
                    // the extra entries stay and are written too.
                    List<MicroPETSubHeader> subheaders = new List<MicroPETSubHeader>(microPETSubheaders);
                    for (int i = microPETSubheaders.Length; i < (image as DynamicImage).frames; i++)
                        subheaders.Add(new MicroPETSubHeader());

                    // Assigned back to the field, so the grown array stays on this instance.
                    microPETSubheaders = subheaders.ToArray();
                }

                // Each frame's start and duration are divided by 1000 and truncated to whole
                // numbers by the int cast before being stored; a start of 1500 becomes 1 and a
                // duration of 999 becomes 0.
                for (int i = 0; i < (image as DynamicImage).frames; i++)
                {
                    this.microPETSubheaders[i].frame_start = (int)(startTimes[i] / 1000.0f); // in MicroPET time since start of scan is in SECONDS
                    this.microPETSubheaders[i].frame_duration = (int)(durations[i] / 1000.0f);
                    // Frame numbers in the subheaders are zero-based, so the first one gets frame
                    // 0.
                    this.microPETSubheaders[i].frame = i;
                }
            }

            if (microPETSubheaders.Length > 0)
            {
                // Every subheader is written in array order. Only the first is passed true for the
                // boolean argument, and all receive the final modality, which may have come from a
                // header entry.
                for (int k = 0; k < microPETSubheaders.Length; k++)
                {
                    if (k == 0)
                        WriteMicroPETSubheader(streamWriter, microPETSubheaders[k], true, microPETHeader.modality);
                    else
                        WriteMicroPETSubheader(streamWriter, microPETSubheaders[k], false, microPETHeader.modality);
                }
            }

            // Closing flushes the buffered text to the file.
            streamWriter.Close();
        }


        /// <summary>
        /// Accepts the header path, the data path or a base name, and reduces it to a base name:
        /// "scan.img.hdr" loses ".hdr" and then ".img", while "scan.img" and "scan.hdr" each lose
        /// one extension, all giving "scan". It returns false unless both "scan.img" and
        /// "scan.img.hdr" exist in the same directory, and then confirms the format by parsing the
        /// header.
        /// </summary>
        public static bool CheckFormat(string filename)
        {

            string extension = Path.GetExtension(filename);

            string newFilename = Path.GetFileNameWithoutExtension(filename);
            // A second strip is needed for the double extension of the header file.
            if (newFilename.EndsWith(".img"))
                newFilename = Path.GetFileNameWithoutExtension(newFilename);
            // Both candidate files are looked up in the directory of the input path.
            string directory = Path.GetDirectoryName(filename);
            // A missing file means the path is not a MicroPET pair, which is reported as false
            // rather than as an error.
            if (File.Exists(directory + Path.DirectorySeparatorChar + newFilename + ".img") == false ||
                File.Exists(directory + Path.DirectorySeparatorChar + newFilename + ".img.hdr") == false)
                return false;
            try
            {
                // try to read and interperet a MicroPET header file
                MicroPETFile microPETFile = new MicroPETFile(directory + Path.DirectorySeparatorChar + newFilename);
                // ReadHeader is the real test. A MicroPET-specific exception from it means the
                // content is not in this format, while I/O problems and any other failure are
                // rethrown.
                microPETFile.ReadHeader();
            }
            catch (FileNotFoundException)
            {
                // FileNotFoundException derives from IOException, so its catch has to come before
                // the IOException one to be reached.
                throw new JALTETORAnalyzeFileException("Header file was not found");
            }
            catch (IOException e)
            {
                // Exceptions thrown from these catch blocks are not caught by the sibling catches
                // below, so this MicroPET exception reaches the caller instead of turning into
                // false.
                throw new JALTETORMicroPETFileException("Read error while determining MicroPET file format:" + e);
            }
            catch (JALTETORMicroPETFileException)
            {
                // Only a MicroPET file exception raised while parsing counts as "not this format".
                return false;
            }
            catch (Exception e2)
            {
                throw new JALTETORMicroPETFileException("Unknown error while determining MicroPET file format:" + e2);
            }

            // Reaching here means ReadHeader parsed the header without throwing.
            return true;
        }


        /// <summary>
        /// Writes one frame of the given image into "&lt;filename&gt;.img" at a position derived
        /// from its 1-based frame number. The parameter image hides the image field, so voxel count
        /// and values come from the argument, while the byte width comes from the instance header's
        /// datatype.
        /// </summary>
        public override void WriteFrame(ref Image image, int frame_No)
        {
            // Frame numbers run from 1 to time_frames + 1, so one frame past the last recorded one
            // is accepted; 0 or anything larger throws.
            if (frame_No < 1 || frame_No > microPETHeader.time_frames + 1)
                throw new JALTETORInvalidArgumentsException("Frame number " + frame_No + " out of bounds [1..no frames +1]");

            string filenameData = filename + ".img";

            // OpenOrCreate creates the data file if it is absent but does not truncate an existing
            // one, so other frames already in it are kept and a frame can extend the file.
            FileStream fileStreamData = File.Open(filenameData, FileMode.OpenOrCreate);
            BinaryWriter binaryStreamData = new BinaryWriter(fileStreamData);

            try
            {
                // Offset = bytes per pixel × voxels per frame × (frame_No − 1). For 4-byte floats
                // and a 128×128×63 image, one frame is 4 × 1032192 = 4128768 bytes, so frame 3
                // starts at byte 8257536.
                binaryStreamData.Seek(ImageFile.BytesPerPixel(header.datatype) * image.dataLength * (frame_No - 1), SeekOrigin.Begin);
            }
            catch (Exception e)
            {
                // The writer is closed before rethrowing so the data file is not left open after a
                // failed seek.
                binaryStreamData.Close();
                throw new JALTETORMicroPETFileException("Failed to seek frame start position in data file:" + e);
            }

            // Only Intel_4byte_Float is written, and only in XYZW order. Every other MicroPET data
            // type closes the file and throws, whatever the generic datatype is.
            switch (microPETHeader.data_type)
            {
                case MicroPETHeader.Data_type.Intel_4byte_Float:
                    if (microPETHeader.data_order == MicroPETHeader.Data_order.ZYXW)
                        throw new JALTETORMicroPETFileException("Only XYZW data order is currently supported for writing.");
                    // Each element is read through the image indexer in index order and cast to
                    // float. BinaryWriter stores floats as four little-endian bytes, so a frame
                    // takes dataLength × 4 bytes, the span the seek assumed when the header
                    // datatype is 4 bytes wide.
                    for (int i = 0; i < image.dataLength; i++)
                        binaryStreamData.Write((float)image[i]);
                    break;
                default:
                    binaryStreamData.Close();
                    throw new JALTETORMicroPETFileException("Unsupported data type in MicroPET for writing: " + microPETHeader.data_type);
            }

            // Closing the BinaryWriter also closes the FileStream beneath it.
            binaryStreamData.Close();            
        }

    }
}
