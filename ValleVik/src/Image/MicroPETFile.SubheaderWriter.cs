/*
 * Writes one frame subheader of a micropetCT text header as "keyword value" lines, and reads such
 * lines back with a keyword prefix match. WriteMicroPETSubheader writes the fields in a fixed
 * order and ends with end_of_header. Before each field it can add a block of '#' explanatory
 * lines. The modality argument chooses which fields are written: CT drops detector_panel,
 * energy_window and the whole PET/SPECT count block, and only CT gets bed_passes. ParseField is
 * the reading side: it returns what follows a keyword when the line starts with that keyword, and
 * null otherwise.
 */
using System;
using System.Drawing;
using System.IO;


namespace ValleVik.Image
{
    /// <summary>
    /// Represents a micropetCT image file.
    /// </summary>
    public partial class MicroPETFile : ImageFile 
    {
        /// <summary>
        /// The comments flag only adds or removes '#' lines, so the keyword lines are the same
        /// either way. For CT the keyword order is frame, event_type, gate, bed, bed_offset,
        /// ending_bed_offset, bed_passes, vertical_bed_offset, data_file_pointer, frame_start,
        /// frame_duration, scale_factor, minimum, maximum, end_of_header. Any other modality adds
        /// detector_panel and energy_window, drops bed_passes, and adds the count and singles lines
        /// before end_of_header.
        /// </summary>
        protected static void WriteMicroPETSubheader(TextWriter writer, MicroPETSubHeader subheader, bool comments, MicroPETHeader.scanner_modality modality)
        {
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Header for frame 0, detector_panel " + subheader.detector_panel + ", event_type " + (int)subheader.event_type + ", energy_window " + subheader.energy_window + ", gate " + subheader.gate + ", bed " + subheader.bed + ".");
                writer.WriteLine("#");
                writer.WriteLine("#");
                writer.WriteLine("#  Following parameters are used for ALL modalities.");
                writer.WriteLine("#");
                writer.WriteLine("#");
                writer.WriteLine("# Frame number (integer)");
                writer.WriteLine("#");
            }
            // Frame is written for every modality and is always the first keyword line.
            writer.WriteLine("frame " + subheader.frame);
            // Detector panel applies only to non-CT modalities, so a CT subheader has no
            // detector_panel line.
            if (modality != MicroPETHeader.scanner_modality.CT)
            {
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Detector panel - NOTE: \"ring\" systems are \"0\" ONLY (integer)");
                    writer.WriteLine("#");
                }
                writer.WriteLine("detector_panel " + subheader.detector_panel);
            }
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Event type (integer)");
                writer.WriteLine("#   0 - Unknown event type");
                writer.WriteLine("#   1 - Singles");
                writer.WriteLine("#   2 - Prompt events (coincidences)");
                writer.WriteLine("#   3 - Delay events");
                writer.WriteLine("#   4 - Trues (prompts - delays)");
                writer.WriteLine("#   5 - Energy spectrum data");
                writer.WriteLine("#");
            }
            // The cast writes the enum's numeric code rather than its name, matching the integer
            // table in the comment block above, so a reader must parse an integer here.
            writer.WriteLine("event_type " + (int)subheader.event_type);
            // Energy window, like detector panel, is skipped for CT.
            if (modality != MicroPETHeader.scanner_modality.CT)
            {
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Energy window - NOTE PET/CT systems are typically \"0\" ONLY (integer)");
                    writer.WriteLine("#");
                }
                writer.WriteLine("energy_window " + subheader.energy_window);
            }

            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Gate number (integer)");
                writer.WriteLine("#");
            }
            writer.WriteLine("gate " + subheader.gate);
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Bed number (integer)");
                writer.WriteLine("#");
            }
            writer.WriteLine("bed " + subheader.bed);
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Bed offset, in cm (float)");
                writer.WriteLine("#");
            }
            // Float ToString follows the current culture, so on a comma-decimal system 12,5 would
            // be written; the Replace turns it into 12.5, keeping the file's decimal point fixed
            // whatever the culture. The same pattern is used for every float below.
            writer.WriteLine("bed_offset " + subheader.bed_offset.ToString().Replace(',', '.'));
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Ending horizontal bed offset, in cm (float)");
                writer.WriteLine("#");
            }
            writer.WriteLine("ending_bed_offset " + subheader.ending_bed_offset.ToString().Replace(',', '.'));
            // Bed passes is the reverse of detector_panel: only CT writes it, placed between
            // ending_bed_offset and vertical_bed_offset.
            if (modality == MicroPETHeader.scanner_modality.CT)
            {
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Number of bed passes during frame (integer)");
                    writer.WriteLine("#");
                }
                writer.WriteLine("bed_passes " + subheader.bed_passes);
            }
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Vertical bed offset, in cm (float)");
                writer.WriteLine("#");
            }
            writer.WriteLine("vertical_bed_offset " + subheader.vertical_bed_offset.ToString().Replace(',', '.'));
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Data file offset to start of data (2 32-bit ints)");
                writer.WriteLine("#     Values are: low_part");
                writer.WriteLine("#             or: high_part low_part");
                writer.WriteLine("#");
            }
            // Elements 0 and 1 are written in that order, separated by one space, so
            // data_file_pointer must hold at least two elements or indexing throws.
            writer.WriteLine("data_file_pointer " + subheader.data_file_pointer[0] + " " + subheader.data_file_pointer[1]);
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Frame start time, in secs (float)");
                writer.WriteLine("#");
            }
            // Frame start and duration follow the same comma-to-dot rule; e.g. a duration of 0,25
            // on a comma-decimal culture is written as 0.25.
            writer.WriteLine("frame_start " + subheader.frame_start.ToString().Replace(',', '.'));
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Frame duration, in secs (float)");
                writer.WriteLine("#");
            }
            writer.WriteLine("frame_duration " + subheader.frame_duration.ToString().Replace(',', '.'));
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Scale factor for data set (float)");
                writer.WriteLine("#");
            }
            writer.WriteLine("scale_factor " + subheader.scale_factor.ToString().Replace(',', '.'));
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Minimum value in data set (float)");
                writer.WriteLine("#");
            }
            writer.WriteLine("minimum " + subheader.minimum.ToString().Replace(',', '.'));
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# Maximum value in data set (float)");
                writer.WriteLine("#");
            }
            writer.WriteLine("maximum " + subheader.maximum.ToString().Replace(',', '.'));

            // The CT branch only writes a heading comment; it adds no fields after maximum.
            if (modality == MicroPETHeader.scanner_modality.CT)
            {
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("#  Following parameters are used for CT modality only.");
                    writer.WriteLine("#");
                }
            }
            else
            {
                // This branch covers every modality other than CT, so PET and SPECT both receive
                // all the lines below, down to the singles rows.
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("#  Following parameters are used for PET or SPECT modalities.");
                    writer.WriteLine("#");
                    writer.WriteLine("#");
                    writer.WriteLine("# Deadtime correction for data set (float)");
                    writer.WriteLine("#             NOTE: Scale factor INCLUDES this value.");
                    writer.WriteLine("#");
                }
                // Deadtime and decay corrections are written as separate lines even though, as the
                // comment text states, scale_factor already includes them.
                writer.WriteLine("deadtime_correction " + subheader.deadtime_correction.ToString().Replace(',', '.'));
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Global decay correction applied to data set (float)");
                    writer.WriteLine("#             NOTE: Scale factor INCLUDES this value.");
                    writer.WriteLine("#");
                }
                writer.WriteLine("decay_correction " + subheader.decay_correction.ToString().Replace(',', '.'));
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Prompts count for data set (64-bit ints)");
                    writer.WriteLine("#");
                    writer.WriteLine("#   NOTE: The 3 values represent histogrammed prompts,");
                    writer.WriteLine("#         unhistogrammed prompts, and prompts at coincidence detection.");
                    writer.WriteLine("#");
                }
                // Prompts needs at least three elements; each is separated by three spaces, e.g.
                // values 10, 20, 30 give "prompts 10   20   30".
                writer.WriteLine("prompts " + subheader.prompts[0] + "   " + subheader.prompts[1] + "   " + subheader.prompts[2]);
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Prompts countrate per sec before histogramming (int)");
                    writer.WriteLine("#");
                }
                // Prompts rate is written with no Replace, because it is documented as an integer.
                writer.WriteLine("prompts_rate " + subheader.prompts_rate);
                // The delays, trues, delays_rate and singles lines that follow are written for
                // every non-CT modality, SPECT included, because no further modality check is
                // made.
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("#  Following parameters are used for PET modality only.");
                    writer.WriteLine("#");
                    writer.WriteLine("#");
                    writer.WriteLine("# Delays count for data set (64-bit ints)");
                    writer.WriteLine("#");
                    writer.WriteLine("#   NOTE: The 3 values represent histogrammed delays, ");
                    writer.WriteLine("#         unhistogrammed delays, and delays at coincidence detection.");
                    writer.WriteLine("#");
                }
                // Delays, like prompts and trues, is indexed 0 to 2, so each of these arrays must
                // hold at least three elements.
                writer.WriteLine("delays " + subheader.delays[0] + "   " + subheader.delays[1] + "   " + subheader.delays[2]);
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Trues count for data set (64-bit ints)");
                    writer.WriteLine("#");
                    writer.WriteLine("#   NOTE: The 3 values represent histogrammed trues, ");
                    writer.WriteLine("#         unhistogrammed trues, and trues at coincidence detection.");
                    writer.WriteLine("#");
                }
                writer.WriteLine("trues " + subheader.trues[0] + "   " + subheader.trues[1] + "   " + subheader.trues[2]);
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Delays countrate per sec before histogramming (int)");
                    writer.WriteLine("#");
                }
                // Delays rate, like prompts_rate, is written without the comma-to-dot replacement.
                writer.WriteLine("delays_rate " + subheader.delays_rate);
                if (comments)
                {
                    writer.WriteLine("#");
                    writer.WriteLine("# Singles rates array (integer  float  float)");
                    writer.WriteLine("#       block_number    singles/sec    raw_singles/sec    xy_stored_singles/sec    block_singles_output/sec    raw_block_prompts/sec    block_prompts/sec    raw_block_delays/sec    block_delays/sec");
                    writer.WriteLine("#");
                }
                // A null singles array writes no singles lines, and an empty array has the same
                // result. Otherwise one line is written per block entry, in array order.
                if (subheader.singles != null)
                {
                    for (int i = 0; i < subheader.singles.Length; i++)
                    {
                        // The Replace covers the whole joined row, so every float field in it is
                        // converted at once. This works because the fields are separated by
                        // spaces, which means any comma can only be a decimal separator.
                        writer.WriteLine("singles " + (subheader.singles[i].block_number + " " + subheader.singles[i].singles_per_sec + " " + subheader.singles[i].raw_singles_per_sec + " " + subheader.singles[i].xy_stored_singles_per_sec + " " + subheader.singles[i].block_singles_output_per_sec + " " + subheader.singles[i].raw_block_prompts_per_sec + " " + subheader.singles[i].block_prompts_per_sec + " " + subheader.singles[i].raw_block_delays_per_sec + " " + subheader.singles[i].block_delays_per_sec).Replace(',', '.'));
                    }
                }
            }
            if (comments)
            {
                writer.WriteLine("#");
                writer.WriteLine("# End of Header indicator ");
                writer.WriteLine("#");
            }
            // end_of_header is written for every modality and marks where this subheader ends in
            // the text.
            writer.WriteLine("end_of_header");
            // Flushing pushes the buffered text to the underlying stream before the caller goes
            // on, for example to write the next frame's subheader.
            writer.Flush();
        }


        /// <summary>
        /// Assume that parameter includes trailing spaces for we can find the returned string.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        protected string ParseField(string line, string field)
        {
            // The match only succeeds when field starts the line. For example, line "frame 3" with
            // field "frame " returns "3". Without the trailing space, "frame" would also match
            // "frame_duration 10" and return "_duration 10", which is why the field should include
            // its space. An empty field matches every line and returns the whole line.
            int index = 0;
            // IndexOf finds the first occurrence anywhere in the line, but only position 0 counts
            // as a hit; a keyword found later in the line, such as inside a comment, gives null.
            if ((index = line.IndexOf(field)) == 0)
            {
                // The returned text is everything after the keyword, unchanged; it is not trimmed
                // or converted.
                return line.Substring(index + field.Length);
            }
            // Null means the line does not start with this field, so a caller can try the next
            // keyword on the same line.
            return null;
        }
    }
}
