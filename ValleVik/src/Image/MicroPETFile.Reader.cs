/*
 * Reads a microPET image's text header and its raw pixel data into the program's generic image
 * model. ReadHeader opens the file name plus ".img.hdr" and has ReadMicroPETMainheader parse the
 * main header. It then reads subheaders until the file ends and turns the parsed fields into an
 * ImageHeader, a dynamic one when time frames exist, copying most raw fields in under their own
 * names. ReadHeader must run before GetParametersForPixelData, which takes the data type from
 * header and the scale from the main header's calibration factor. GetPixelData then reads and
 * scales values from a stream, and ReadSubImage reads the whole file and crops it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace ValleVik.Image
{
    /// <summary>
    /// Class, which represents Concorde microPET header and methods for reading data.
    /// </summary>
    public partial class MicroPETFile : ImageFile
    {
        #region input/output

        /// <summary>
        /// Reads microPET header.
        /// </summary>
        public override ImageHeader ReadHeader()
        {
            // open filestream for head
            StreamReader filereader;
            // The stream is opened in its own try so that a missing or unreadable header file is
            // reported with the full ".img.hdr" name. FileMode.Open fails when the file does not
            // exist.
            try
            {
                FileStream filestream = new FileStream(this.filename + ".img.hdr", FileMode.Open, FileAccess.Read);
                filereader = new StreamReader(filestream);
            }
            catch (Exception e)
            {
                throw new JALTETORMicroPETFileException("Cannot open file " + this.filename + ".img.hdr for reading:" + e.ToString());
            }

            // If main header parsing fails, the reader is closed before the exception is rethrown,
            // so the file handle is not left open. The inner exception text is kept in the
            // message.
            try
            {
                microPETHeader = ReadMicroPETMainheader(filereader);
            }
            catch (Exception e)
            {
                filereader.Close();
                throw new JALTETORMicroPETFileException("Failed to read main header:" + e.ToString());
            }

            // Everything after the end_of_header line is read as subheaders, one per call, until
            // the stream ends. Each call must consume input or this loop would not finish.
            List<MicroPETSubHeader> subheaderlist = new List<MicroPETSubHeader>();
            while (filereader.EndOfStream == false)
            {
                subheaderlist.Add(ReadMicroPETSubheader(filereader));
            }
            filereader.Close();
            microPETSubheaders = subheaderlist.ToArray();
            #region read generic properties
            // The generic header is built fresh on every call, so a second ReadHeader discards
            // anything set on the previous header object.
            header = new ImageHeader();
            header.dim = new IntLimits(microPETHeader.x_dimension, microPETHeader.y_dimension, microPETHeader.z_dimension);
            // Only a positive frame count makes the header dynamic. With zero frames it stays a
            // plain ImageHeader, and no dose, injection time or isotope is set.
            if (microPETHeader.time_frames > 0)
            {
                // we have dynamic data
                header = new DynamicImageHeader(header);
                header.dim.AddLimit(0, microPETHeader.time_frames); // this will set dynamic dimension separetly from spatial size.
                for (int i = 0; i < microPETHeader.time_frames; i++)
                {
                    // The dose is set once for each frame, and every pass writes the same value.
                    // The dose is kept in MBq: MBq is copied unchanged, mCi is multiplied by 37 (0.5
                    // becomes 18.5), and any other unit gives 0.
                    switch (microPETHeader.dose_units)
                    {
                        case MicroPETHeader.Radioactivity_units.MBq:
                            (header as DynamicImageHeader).injected_dose = microPETHeader.dose;
                            break;
                        case MicroPETHeader.Radioactivity_units.mCi:
                            (header as DynamicImageHeader).injected_dose = microPETHeader.dose * 37f;
                            break;
                        default:
                            (header as DynamicImageHeader).injected_dose = 0;
                            break;
                    }
                }
                #region injection time
                // A blank injection time gives a DateTime of zero ticks rather than an error. A
                // non-blank one is tried as "ddd MMM d HH:mm:ss.fff yyyy", then without
                // milliseconds, then with a free-form en-US parse. Only when all three fail is an
                // exception raised.
                try
                {
                    if (microPETHeader.injection_time.Trim().Length > 0)
                        (header as DynamicImageHeader).dose_start_time = DateTime.ParseExact(microPETHeader.injection_time, "ddd MMM d HH:mm:ss.fff yyyy", CultureInfo.CreateSpecificCulture("en-US"));
                    else
                        (header as DynamicImageHeader).dose_start_time = new DateTime(0);
                }
                catch (FormatException fe)
                {
                    // Second attempt: the same fixed en-US pattern without the fractional seconds.
                    try
                    {
                        (header as DynamicImageHeader).dose_start_time = DateTime.ParseExact(microPETHeader.injection_time, "ddd MMM d HH:mm:ss yyyy", CultureInfo.CreateSpecificCulture("en-US"));
                    }
                    catch
                    {
                        try
                        {   // this should parse MicroPET4 data
                            (header as DynamicImageHeader).dose_start_time = DateTime.Parse(microPETHeader.injection_time, CultureInfo.CreateSpecificCulture("en-US"));
                        }
                        catch
                        {
                            // The message carries the first FormatException, from the millisecond
                            // pattern, not the errors of the later attempts.
                            throw new JALTETORMicroPETFileException("Injection start time field [" + microPETHeader.injection_time + "] was not in correct format:" + fe);
                        }
                    }
                }
                // isotope
                (header as DynamicImageHeader).isotope = Isotope.CreateIsotope(microPETHeader.isotope);
                (header as DynamicImageHeader).radiopharma = microPETHeader.isotope;
                #endregion
            }


            // The study text becomes the generic description for both static and dynamic images.
            header.description = microPETHeader.study;
            #region datatype
            // Only Intel_2byte_Int becomes signed 16-bit. Every other data_type value, the 4-byte
            // integer one included, is treated as 32-bit float. GetParametersForPixelData passes
            // this type on, so it decides which reader GetPixelData uses.
            switch (microPETHeader.data_type)
            {
                case MicroPETHeader.Data_type.Intel_2byte_Int:
                    header.datatype = DataType.BIT16_S;
                    break;
                case MicroPETHeader.Data_type.Intel_4byte_Int:
                case MicroPETHeader.Data_type.Intel_4byte_Float:
                default:
                    header.datatype = DataType.FLT32;
                    break;
            }
            #endregion
            #region dataunit
            // The data unit follows dose_units, not activity_units: MBq gives MBq per mL, while
            // mCi and any other unit give Unknown.
            switch (microPETHeader.dose_units)
            {
                case MicroPETHeader.Radioactivity_units.MBq:
                    header.dataunit = Data_unit.MBQ_per_ML;
                    break;
                case MicroPETHeader.Radioactivity_units.mCi:
                default:
                    header.dataunit = Data_unit.Unknown;
                    break;
            }
            #endregion
            // The patient name is left empty. subject_identifier stands in as the patient ID and
            // is also stored later under its own key.
            header.patient_name = "";
            header.patientID = microPETHeader.subject_identifier;
            // The voxel size comes from the three per-axis pixel sizes. The single pixel_size
            // value is only kept as an extra field.
            header.siz = new Voxel(microPETHeader.pixel_size_x, microPETHeader.pixel_size_y, microPETHeader.pixel_size_z);
            #region modality
            // Scanner modality maps one to one onto CT, PET and SPECT. Any other value gives
            // Unknown.
            switch (microPETHeader.modality)
            {
                case MicroPETHeader.scanner_modality.CT:
                    header.modality = ImageModality.M_CT;
                    break;
                case MicroPETHeader.scanner_modality.PET:
                    header.modality = ImageModality.M_PT;
                    break;
                case MicroPETHeader.scanner_modality.SPECT:
                    header.modality = ImageModality.M_ST;
                    break;
                default:
                    header.modality = ImageModality.Unknown;
                    break;
            }
            #endregion

            // other information
            #region adding information in remaining fields
            header.Add("z_dimension", microPETHeader.z_dimension);
            // From here, raw main-header fields are copied into the generic header, mostly under
            // the same keys that ReadMicroPETMainheader reads from the text. This lets them be
            // looked up by name even where no generic property exists.
            header.Add("acquisition_user_id", microPETHeader.acquisition_user_id);
            header.Add("histogram_user_id", microPETHeader.histogram_user_id);
            header.Add("reconstruction_user_id", microPETHeader.reconstruction_user_id);
            header.Add("scatter_correction_user_id", microPETHeader.scatter_correction_user_id);
            header.Add("acquisition_notes", microPETHeader.acquisition_notes);
            header.Add("scan_time", microPETHeader.scan_time);
            header.Add("gmt_scan_time", microPETHeader.gmt_scan_time);
            header.Add("volume_origin_x", microPETHeader.volume_origin_x);
            header.Add("volume_origin_y", microPETHeader.volume_origin_y);
            header.Add("volume_origin_z", microPETHeader.volume_origin_z);
            header.Add("registration_available", microPETHeader.registration_available);
            header.Add("transformation_matrix", microPETHeader.transformation_matrix);
            header.Add("spatial_identifier", microPETHeader.spatial_identifier);
            header.Add("normalization_applied", microPETHeader.normalization_applied);
            header.Add("normalization_filename", microPETHeader.normalization_filename);
            header.Add("recon_algorithm", microPETHeader.recon_algorithm);
            header.Add("recon_version", microPETHeader.recon_version);
            // Each filter is stored as one string: the filter type and the cutoff joined by a
            // space. The enum part appears as its name, not its number.
            header.Add("x_filter", microPETHeader.x_filter_type + " " + microPETHeader.x_filter_cutoff);
            header.Add("y_filter", microPETHeader.y_filter_type + " " + microPETHeader.y_filter_cutoff);
            header.Add("z_filter", microPETHeader.z_filter_type + " " + microPETHeader.z_filter_cutoff);
            header.Add("x_offset", microPETHeader.x_offset);
            header.Add("y_offset", microPETHeader.y_offset);
            header.Add("zoom", microPETHeader.zoom);
            header.Add("pixel_size", microPETHeader.pixel_size);
            header.Add("pixel_size_x", microPETHeader.pixel_size_x);
            header.Add("pixel_size_y", microPETHeader.pixel_size_y);
            header.Add("pixel_size_z", microPETHeader.pixel_size_z);
            // investigator and operator are stored without the _id suffix, matching the keys used
            // in the header text.
            header.Add("investigator", microPETHeader.investigator_id);
            header.Add("operator", microPETHeader.operator_id);
            header.Add("study_identifier", microPETHeader.study_identifier);
            header.Add("injected_compound", microPETHeader.injected_compound);

            // Subject information
            header.Add("subject_identifier", microPETHeader.subject_identifier);
            // Subject fields are copied unchanged, with no unit conversion of length or weight.
            header.Add("subject_genus", microPETHeader.subject_genus);
            header.Add("subject_orientation", microPETHeader.subject_orientation);
            header.Add("subject_length_units", microPETHeader.subject_length_units);
            header.Add("subject_length", microPETHeader.subject_length);
            header.Add("subject_weight_units", microPETHeader.subject_weight_units);
            header.Add("subject_weight", microPETHeader.subject_weight);
            header.Add("subject_phenotype", microPETHeader.subject_phenotype);
            header.Add("study_model", microPETHeader.study_model);
            header.Add("anesthesia", microPETHeader.anesthesia);
            header.Add("analgesia", microPETHeader.analgesia);
            header.Add("other_drugs", microPETHeader.other_drugs);
            header.Add("food_access", microPETHeader.food_access);
            header.Add("water_access", microPETHeader.water_access);
            header.Add("subject_date_of_birth", microPETHeader.subject_date_of_birth);
            header.Add("subject_age", microPETHeader.subject_age);
            header.Add("subject_sex", microPETHeader.subject_sex);
            header.Add("subject_scan_region", microPETHeader.subject_scan_region);

            // PET orgin specific
            header.Add("acquisition_file_name", microPETHeader.acquisition_file_name);
            // Scanner geometry and correction fields are copied as raw values.
            header.Add("transaxial_crystal_pitch", microPETHeader.transaxial_crystal_pitch);
            header.Add("axial_crystal_pitch", microPETHeader.axial_crystal_pitch);
            header.Add("crystal_thickness", microPETHeader.crystal_thickness);
            header.Add("depth_of_interaction", microPETHeader.depth_of_interaction);
            header.Add("isotope", microPETHeader.isotope);
            header.Add("isotope_half_life", microPETHeader.isotope_half_life);
            header.Add("isotope_branching_fraction", microPETHeader.isotope_branching_fraction);
            header.Add("deadtime_correction_applied", microPETHeader.deadtime_correction_applied);
            header.Add("decay_correction_applied", microPETHeader.decay_correction_applied);
            header.Add("attenuation_applied", microPETHeader.attenuation_applied);
            header.Add("attenuation_filename", microPETHeader.attenuation_filename);
            header.Add("scatter_correction", microPETHeader.scatter_correction);
            header.Add("calibration_units", microPETHeader.calibration_units);
            header.Add("calibration_factor", microPETHeader.calibration_factor);
            header.Add("calibration_branching_fraction", microPETHeader.calibration_branching_fraction);
            // dose and dose_units are stored raw. For dynamic images the converted value lives
            // separately in injected_dose.
            header.Add("dose_units", microPETHeader.dose_units);
            header.Add("dose", microPETHeader.dose);
            header.Add("injection_time", microPETHeader.injection_time);
            header.Add("injection_decay_correction", microPETHeader.injection_decay_correction);
            header.Add("activity_units", microPETHeader.activity_units);
            header.Add("activity_before_injection", microPETHeader.activity_before_injection);
            header.Add("activity_before_injection_time", microPETHeader.activity_before_injection_time);
            header.Add("residual_activity", microPETHeader.residual_activity);
            header.Add("residual_activity_time", microPETHeader.residual_activity_time);
            header.Add("transaxial_crystals_per_block", microPETHeader.transaxial_crystals_per_block);
            header.Add("axial_crystals_per_block", microPETHeader.axial_crystals_per_block);
            header.Add("intrinsic_crystal_offset", microPETHeader.intrinsic_crystal_offset);
            header.Add("transaxial_blocks", microPETHeader.transaxial_blocks);
            header.Add("axial_blocks", microPETHeader.axial_blocks);
            header.Add("radius", microPETHeader.radius);
            header.Add("radial_fov", microPETHeader.radial_fov);
            header.Add("src_radius", microPETHeader.src_radius);
            header.Add("src_cm_per_rev", microPETHeader.src_cm_per_rev);
            header.Add("src_steps_per_rev", microPETHeader.src_steps_per_rev);
            header.Add("default_projections", microPETHeader.default_projections);
            header.Add("default_transaxial_angles", microPETHeader.default_transaxial_angles);
            header.Add("lld", microPETHeader.lld);
            header.Add("uld", microPETHeader.uld);
            header.Add("timing_window", microPETHeader.timing_window);
            header.Add("span", microPETHeader.span);
            header.Add("ring_difference", microPETHeader.ring_difference);
            header.Add("w_dimension", microPETHeader.w_dimension);
            header.Add("histogram_version", microPETHeader.histogram_version);
            header.Add("rebinning_type", microPETHeader.rebinning_type);
            header.Add("rebinning_version", microPETHeader.rebinning_version);
            header.Add("tx_src_type", microPETHeader.tx_src_type);
            header.Add("data_order", microPETHeader.data_order);
            header.Add("osem2d_method", microPETHeader.osem2d_method);
            header.Add("osem2d_subsets", microPETHeader.osem2d_subsets);
            header.Add("osem2d_iterations", microPETHeader.osem2d_iterations);
            header.Add("osem2d_em_iterations", microPETHeader.osem2d_em_iterations);
            // osem2d_map is stored as "e=… p=…", not as the two plain tokens the text reader
            // splits.
            header.Add("osem2d_map", "e=" + microPETHeader.osem2d_map_E + " p=" + microPETHeader.osem2d_map_P);
            header.Add("osem2d_x_offset", microPETHeader.osem2d_x_offset);
            header.Add("osem2d_y_offset", microPETHeader.osem2d_y_offset);
            header.Add("osem2d_zoom", microPETHeader.osem2d_zoom);
            header.Add("arc_correction_applied", microPETHeader.arc_correction_applied);
            header.Add("number_of_singles_rates", microPETHeader.number_of_singles_rates);
            header.Add("subject_glucose_level", microPETHeader.subject_glucose_level);
            header.Add("subject_glucose_level_time", microPETHeader.subject_glucose_level_time);

            // microCT specific
            if (microPETSubheaders.Length > 0)
            {
                // CT extras are added only when at least one subheader exists and the parsed main
                // header is the CT subtype. ReadMicroPETMainheader creates that subtype only when
                // the modality line says CT. The projection arrays are not copied into the generic
                // header.
                if (microPETHeader is MicroPETHeader_CTspecific)
                {
                    header.Add("ct_file_version", (microPETHeader as MicroPETHeader_CTspecific).ct_file_version);
                    header.Add("ct_header_size", (microPETHeader as MicroPETHeader_CTspecific).ct_header_size);
                    header.Add("ct_proj_size_transaxial", (microPETHeader as MicroPETHeader_CTspecific).ct_proj_size_transaxial);
                    header.Add("ct_proj_size_axial", (microPETHeader as MicroPETHeader_CTspecific).ct_proj_size_axial);
                    header.Add("ct_average_dark_projections", (microPETHeader as MicroPETHeader_CTspecific).ct_average_dark_projections);
                    header.Add("ct_average_light_projections", (microPETHeader as MicroPETHeader_CTspecific).ct_average_light_projections);
                    header.Add("ct_light_calibration_projections", (microPETHeader as MicroPETHeader_CTspecific).ct_light_calibration_projections);
                    header.Add("ct_dependent_light_calibration_projections", (microPETHeader as MicroPETHeader_CTspecific).ct_dependent_light_calibration_projections);
                    header.Add("ct_xray_detector_offset", (microPETHeader as MicroPETHeader_CTspecific).ct_xray_detector_offset);
                    header.Add("ct_detector_transaxial_position", (microPETHeader as MicroPETHeader_CTspecific).ct_detector_transaxial_position);
                    header.Add("ct_uncropped_transaxial_pixels", (microPETHeader as MicroPETHeader_CTspecific).ct_uncropped_transaxial_pixels);
                    header.Add("ct_uncropped_axial_pixels", (microPETHeader as MicroPETHeader_CTspecific).ct_uncropped_axial_pixels);
                    header.Add("ct_cropped_transaxial_pixels", (microPETHeader as MicroPETHeader_CTspecific).ct_cropped_transaxial_pixels);
                    header.Add("ct_cropped_axial_pixels", (microPETHeader as MicroPETHeader_CTspecific).ct_cropped_axial_pixels);
                    header.Add("ct_xray_detector_pitch", (microPETHeader as MicroPETHeader_CTspecific).ct_xray_detector_pitch);
                    header.Add("ct_horiz_rot_axis_bed_angle", (microPETHeader as MicroPETHeader_CTspecific).ct_horiz_rot_axis_bed_angle);
                    header.Add("ct_vert_rot_axis_bed_angle", (microPETHeader as MicroPETHeader_CTspecific).ct_vert_rot_axis_bed_angle);
                    header.Add("ct_exposure_time", (microPETHeader as MicroPETHeader_CTspecific).ct_exposure_time);
                    header.Add("ct_scan_time", (microPETHeader as MicroPETHeader_CTspecific).ct_scan_time);
                    header.Add("ct_warping", (microPETHeader as MicroPETHeader_CTspecific).ct_warping);
                    header.Add("ct_defect_map_file_name", (microPETHeader as MicroPETHeader_CTspecific).ct_defect_map_file_name);
                    header.Add("ct_xray_voltage", (microPETHeader as MicroPETHeader_CTspecific).ct_xray_voltage);
                    header.Add("ct_anode_current", (microPETHeader as MicroPETHeader_CTspecific).ct_anode_current);
                    header.Add("ct_calibration_exposures", (microPETHeader as MicroPETHeader_CTspecific).ct_calibration_exposures);
                    header.Add("ct_cone_angle", (microPETHeader as MicroPETHeader_CTspecific).ct_cone_angle);
                    header.Add("ct_projection_interpolation", (microPETHeader as MicroPETHeader_CTspecific).ct_projection_interpolation);
                    header.Add("ct_source_to_detector", (microPETHeader as MicroPETHeader_CTspecific).ct_source_to_detector);
                    header.Add("ct_source_to_crot", (microPETHeader as MicroPETHeader_CTspecific).ct_source_to_crot);
                    header.Add("ct_detector_vertical_offset", (microPETHeader as MicroPETHeader_CTspecific).ct_detector_vertical_offset);
                    header.Add("ct_detector_horizontal_tilt", (microPETHeader as MicroPETHeader_CTspecific).ct_detector_horizontal_tilt);
                    header.Add("ct_detector_vertical_tilt", (microPETHeader as MicroPETHeader_CTspecific).ct_detector_vertical_tilt);
                    header.Add("ct_transaxial_bin_factor", (microPETHeader as MicroPETHeader_CTspecific).ct_transaxial_bin_factor);
                    header.Add("ct_axial_bin_factor", (microPETHeader as MicroPETHeader_CTspecific).ct_axial_bin_factor);
                    header.Add("ct_gating", (microPETHeader as MicroPETHeader_CTspecific).ct_gating);
                    header.Add("ct_hounsfield_scale", (microPETHeader as MicroPETHeader_CTspecific).ct_hounsfield_scale);
                    header.Add("ct_hounsfield_offset", (microPETHeader as MicroPETHeader_CTspecific).ct_hounsfield_offset);
                    header.Add("ct_proj_downsample_factor", (microPETHeader as MicroPETHeader_CTspecific).ct_proj_downsample_factor);
                    header.Add("ct_first_recon_proj", (microPETHeader as MicroPETHeader_CTspecific).ct_first_recon_proj);
                    header.Add("ct_last_recon_proj", (microPETHeader as MicroPETHeader_CTspecific).ct_last_recon_proj);
                    header.Add("ct_recon_every_nth_proj", (microPETHeader as MicroPETHeader_CTspecific).ct_recon_every_nth_proj);
                    header.Add("ct_attenuation_water", (microPETHeader as MicroPETHeader_CTspecific).ct_attenuation_water);
                    header.Add("ct_tx_rotation_offsets", (microPETHeader as MicroPETHeader_CTspecific).ct_tx_rotation_offsets);
                    header.Add("ct_tx_transaxial_offsets", (microPETHeader as MicroPETHeader_CTspecific).ct_tx_transaxial_offsets);
                    header.Add("ct_bh_correction", (microPETHeader as MicroPETHeader_CTspecific).ct_bh_correction);
                    header.Add("ct_bh_correction_coefficients", (microPETHeader as MicroPETHeader_CTspecific).ct_bh_correction_coefficients);
                    header.Add("ct_aluminum_filter_thickness", (microPETHeader as MicroPETHeader_CTspecific).ct_aluminum_filter_thickness);
                }
            }

            #endregion
            #endregion
            // The same object is also kept in the header field, which GetParametersForPixelData
            // reads later.
            return header;
        }

        /// <summary>
        /// Reads the main header that WriteMicroPETMainheader writes: "key value" lines up to
        /// end_of_header, lines starting with "#" being comments. Each key sets the MicroPETHeader
        /// field of the same name; numbers are read culture-independently, and keys that name no
        /// field are skipped. When the modality is CT, the CT-specific header is returned.
        /// </summary>
        protected MicroPETHeader ReadMicroPETMainheader(StreamReader reader)
        {
            // The first pass only collects key/value pairs and notes the modality. The concrete
            // header class has to be chosen before any field can be set on it.
            List<string[]> lines = new List<string[]>();
            MicroPETHeader.scanner_modality modality = MicroPETHeader.scanner_modality.Unknown;
            while (!reader.EndOfStream)
            {
                string line = reader.ReadLine();
                // Lines beginning with "#" and blank lines are skipped without being stored.
                if (line.StartsWith("#") || line.Trim().Length == 0)
                    continue;
                // Reading stops at end_of_header and leaves the reader there, so ReadHeader's
                // subheader loop continues from the next line.
                if (line.StartsWith("end_of_header"))
                    break;
                // A line is split at its first space: "x_filter 1 0.5" gives key "x_filter" and
                // value "1 0.5". A line with no space becomes a key with an empty value.
                int space = line.IndexOf(' ');
                string key = space < 0 ? line : line.Substring(0, space);
                string value = space < 0 ? "" : line.Substring(space + 1);
                // The modality value is parsed as an integer and cast to the enum. A non-numeric
                // value throws, and ReadHeader wraps the error. The pair is still stored, so the
                // second pass handles it like any other key.
                if (key == "modality")
                    modality = (MicroPETHeader.scanner_modality)int.Parse(value);
                lines.Add(new string[] { key, value });
            }
            // Only a CT modality selects MicroPETHeader_CTspecific. PET, SPECT and unknown
            // modalities all use the base class.
            MicroPETHeader mainheader = (modality == MicroPETHeader.scanner_modality.CT) ? new MicroPETHeader_CTspecific() : new MicroPETHeader();
            // ct is null for non-CT headers. That is what later decides whether the collected
            // projection lists are kept.
            MicroPETHeader_CTspecific ct = mainheader as MicroPETHeader_CTspecific;
            // Projection lines repeat the same key many times. They are gathered here and turned
            // into arrays after the loop, instead of being set field by field.
            List<MicroPETHeader_CTspecific.Projection> projections = new List<MicroPETHeader_CTspecific.Projection>();
            List<MicroPETHeader_CTspecific.Projection> center_offsets = new List<MicroPETHeader_CTspecific.Projection>();
            List<MicroPETHeader_CTspecific.Projection> bed_offsets = new List<MicroPETHeader_CTspecific.Projection>();
            foreach (string[] pair in lines)
            {
                // The value is cut at spaces and colons, and empty pieces are dropped. "1 0.5"
                // gives two tokens, and "0:05:30" gives "0", "05" and "30".
                string[] values = pair[1].Split(new char[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                switch (pair[0])
                {
                    // investigator and operator map to the *_id fields and keep the whole value
                    // text, spaces included.
                    case "investigator":
                        mainheader.investigator_id = pair[1];
                        break;
                    case "operator":
                        mainheader.operator_id = pair[1];
                        break;
                    // "1 0.5" sets filter type 1 and cutoff 0.5. If the second token is missing,
                    // the index throws and ReadHeader reports a main header failure.
                    case "x_filter":
                        mainheader.x_filter_type = (MicroPETHeader.Filter_type)int.Parse(values[0]);
                        mainheader.x_filter_cutoff = float.Parse(values[1], CultureInfo.InvariantCulture);
                        break;
                    case "y_filter":
                        mainheader.y_filter_type = (MicroPETHeader.Filter_type)int.Parse(values[0]);
                        mainheader.y_filter_cutoff = float.Parse(values[1], CultureInfo.InvariantCulture);
                        break;
                    case "z_filter":
                        mainheader.z_filter_type = (MicroPETHeader.Filter_type)int.Parse(values[0]);
                        mainheader.z_filter_cutoff = float.Parse(values[1], CultureInfo.InvariantCulture);
                        break;
                    // The first token is the E term as a float; the second is the P term as an
                    // integer.
                    case "osem2d_map":
                        mainheader.osem2d_map_E = float.Parse(values[0], CultureInfo.InvariantCulture);
                        mainheader.osem2d_map_P = int.Parse(values[1]);
                        break;
                    // "12 0.25" gives projection number 12 with data 0.25, appended to the list
                    // for its key in file order.
                    case "projection":
                    case "ct_projection_center_offset":
                    case "ct_projection_horizontal_bed_offset":
                        MicroPETHeader_CTspecific.Projection projection;
                        projection.projection_number = int.Parse(values[0]);
                        projection.data = float.Parse(values[1], CultureInfo.InvariantCulture);
                        if (pair[0] == "projection") projections.Add(projection);
                        else if (pair[0] == "ct_projection_center_offset") center_offsets.Add(projection);
                        else bed_offsets.Add(projection);
                        break;
                    default:
                        // Any other key is looked up by reflection as a public field of the same
                        // name on the concrete header type. Keys with no such field are ignored,
                        // so CT keys in a non-CT header are dropped silently.
                        FieldInfo field = mainheader.GetType().GetField(pair[0]);
                        if (field == null)
                            break;
                        Type type = field.FieldType;
                        // Conversion follows the field type. Strings take the whole value.
                        // Booleans are true for any non-zero integer. Enums come from their
                        // integer. Other scalars are parsed as invariant doubles and then
                        // converted by Convert.ChangeType, so "2.5" in an int field becomes 2,
                        // because Convert rounds halves to even.
                        if (type == typeof(string))
                            field.SetValue(mainheader, pair[1]);
                        else if (type == typeof(bool))
                            field.SetValue(mainheader, int.Parse(pair[1]) != 0);
                        else if (type.IsEnum)
                            field.SetValue(mainheader, Enum.ToObject(type, int.Parse(pair[1])));
                        else if (type.IsArray)
                        {
                            // numbers separated by spaces, or by ':' as in ct_scan_time
                            Array array = Array.CreateInstance(type.GetElementType(), values.Length);
                            // Each token is parsed as a double and then converted to the element
                            // type, so "1 2 3" in an int[] field gives {1, 2, 3}. The array length
                            // equals the token count.
                            for (int i = 0; i < values.Length; i++)
                                array.SetValue(Convert.ChangeType(double.Parse(values[i], CultureInfo.InvariantCulture), type.GetElementType(), CultureInfo.InvariantCulture), i);
                            field.SetValue(mainheader, array);
                        }
                        else
                            field.SetValue(mainheader, Convert.ChangeType(double.Parse(pair[1], CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture));
                        break;
                }
            }
            // Only the CT header receives the projection arrays. For other modalities, projection
            // lines are parsed but their lists are discarded.
            if (ct != null)
            {
                ct.projections = projections.ToArray();
                ct.ct_projection_center_offsets = center_offsets.ToArray();
                ct.ct_projection_horizontal_bed_offsets = bed_offsets.ToArray();
            }
            return mainheader;
        }

        /// <summary>
        /// Read micropet specifig data into floating point array. Works on intel byteorder archs only.
        /// </summary>
        /// <param name="data">array to read micropet image data into</param>
        /// <param name="offset">offset in micropet image data</param>
        /// <param name="stream">datastream for reading</param>
        /// <param name="dim">dimension of dataarea to read</param>
        /// <param name="position">position of operation</param>
        /// <param name="datatype">datatype for reading</param>
        public override void GetPixelData(ref Image data, int offset, Stream stream, IntLimits dim, DataType datatype, long position, float scale)
        {
            // The value count is the product of dim, and it must fit after offset. With a
            // 1000-value image, offset 900 and 200 values, 1100 > 1000 throws before anything is
            // read.
            int dimension = dim.GetProduct();
            if (offset + dimension > data.dataLength)
                throw new JALTETORMicroPETFileException("Input data of length " + dimension + " does not fit into image of length " + data.dataLength);

            // Handlers are read into this local before use, so a handler removed elsewhere cannot
            // turn null between the check and the call.
            IOProcessEventHandler events = null;
            int update_planesize = 0;
            try
            {
                // position is absolute, counted from the start of the stream.
                stream.Seek(position, SeekOrigin.Begin);
            }
            catch (Exception e)
            {
                throw new JALTETORMicroPETFileException("Failed to seek starting position " + position + " from " + filename + ":" + e.ToString());
            }
            // The BinaryReader is not disposed here; disposing it would also close the caller's
            // stream. It reads values in little-endian order.
            BinaryReader reader = new BinaryReader(stream);

            #region read
            // The reader delegate is picked once, so the per-value loop does no type switch. Only
            // BIT16_U, BIT16_S and FLT32 are supported, and any other type throws before a value
            // is read.
            GetValue getValue;
            switch (datatype)
            {
                case DataType.BIT16_U:
                    getValue = delegate() { return reader.ReadUInt16(); };
                    break;
                case DataType.BIT16_S:
                    getValue = delegate() { return reader.ReadInt16(); };
                    break;
                case DataType.FLT32:
                    getValue = delegate() { return reader.ReadSingle(); };
                    break;
                default:
                    throw new JALTETORMicroPETFileException("Datatype is unsupported for reading with this method type: " + datatype);
            }
            // Progress is reported once per xy plane. With 128×128 planes this is every 16384
            // values.
            update_planesize = dim.dimx * dim.dimy;

            for (int i = 0; i < dimension; i++)
            {
                try
                {
                    // Each raw value is multiplied by scale, so a raw 200 with scale 0.5 stores
                    // 100. GetParametersForPixelData supplies the header's calibration factor as
                    // this scale.
                    data[offset + i] = getValue() * scale;
                }
                catch (EndOfStreamException)
                {
                    // When the stream ends early, the values already written stay in data, and the
                    // exception describes the image dimension.
                    throw new JALTETORException("End of file reached before reading all data dim=" + data.dim + " datatype=" + header.datatype);
                }
                #region raising events
                // this is done on "every now and then" basis
                if ((i > 0) && ((i % update_planesize) == 0))
                {
                    // With 128×128×63 values, the first event comes at i = 16384 and reports
                    // 100·16384/1032192 ≈ 1.59 %. The value at i = 0 never triggers an event.
                    events = ea;
                    if (events != null)
                        events(this, new IOProgressEventArgs(100.0f * (i / (float)dimension), MethodBase.GetCurrentMethod()));
                }
                #endregion
            }
            // A final 100 % event is always raised after the loop, even when no values were read.
            events = ea;
            if (events != null)
                events(this, new IOProgressEventArgs(100.0f, MethodBase.GetCurrentMethod()));
            #endregion
        }

        /// <summary>
        /// Every reader returns float, so unsigned and signed 16-bit values are widened before
        /// scaling.
        /// </summary>
        private delegate float GetValue();

        /// <summary>
        /// Gets parameters for GetPixelData()
        /// </summary>
        public override PixelDataParameters GetParametersForPixelData()
        {
            // The struct is filled field by field before being returned.
            PixelDataParameters par;
            par.datatype = header.datatype;
            // The dimension comes from image, not from header, so an image object must already
            // exist when this is called.
            par.dim = image.dim;
            par.filename = filename;
            // Position 0 means pixel data is read from the very start of the data stream, with no
            // header bytes skipped.
            par.position = 0;
            // The main header's calibration factor becomes the scale that GetPixelData applies to
            // every raw value.
            par.scale = microPETHeader.calibration_factor;
            return par;
        }

        /// <summary>
        /// A sub-image is produced by loading the whole image first and then cropping it in memory.
        /// </summary>
        public override void ReadSubImage(IntLimits region)
        {
            // ReadFile fills image with the full data, which GetSubImage needs as its source.
            ReadFile();
            // header.dim is set to the requested region so the header agrees with the cropped
            // image size.
            header.dim = region;
            // The full image is replaced by the cropped copy and is no longer referenced by this
            // object.
            image = image.GetSubImage(region);
        }
        #endregion
    }
}
