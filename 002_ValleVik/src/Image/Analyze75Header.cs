/*
 * Reads and writes the fixed 348-byte Analyze 7.5 image header and maps it to and from the
 * program's ImageHeader. Read loads the file and detects the byte order from the leading size
 * field, swapping if needed. The three nested sections then parse their own byte ranges (0–39,
 * 40–147, 148–347), every field is copied into hdr by name, and dimensions, data type and voxel
 * size are derived. Write goes the other way: WriteBytes pulls the same named values back from
 * hdr, overrides description, dims and voxel sizes from hdr's typed members, and joins the
 * sections' bytes. The result is swapped back to the byte order the last Read found. The sections
 * and the byte-order flag are instance state, so values from an earlier Read survive into a later
 * Write whenever hdr lacks them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ValleVik.Image
{
    public class Analyze75Header
    {

        /// <summary>
        /// True when the header's byte order matches the running machine's, because BitConverter
        /// reads in machine order. Read sets it false only after a successful swap, and Write swaps
        /// back when it is false, so a fresh instance writes in machine order.
        /// </summary>
        private bool isLittleEndian = true;
        public bool IsLittleEndian { get { return isLittleEndian; } }

        /// <summary>
        /// The sections start with usable defaults: size 348, regular 'r', signed-short data type
        /// and 16 bits per voxel. WriteBytes can therefore produce a header that passes the
        /// GetBytes checks even when hdr holds none of the named values.
        /// </summary>
        public Analyze75Header()
        {
            this.key = new AnalyzeHeaderKey();
            this.dime = new AnalyzeHeaderImageDim();
            this.hist = new AnalyzeHeaderHistory();
        }

        /// <summary>
        /// Read fills these sections in place and WriteBytes overwrites them from hdr. Callers that
        /// change them directly affect the next Write.
        /// </summary>
        public AnalyzeHeaderKey key;
        public AnalyzeHeaderImageDim dime;
        public AnalyzeHeaderHistory hist;


        /// <summary>
        /// Builds the 348-byte header from hdr. Each named value is copied in its own try block, so
        /// anything thrown by the lookup or the cast is swallowed and the field keeps its previous
        /// value. Unboxing needs the exact type, so a boxed int stored under "bitpix" will not cast
        /// to short and is skipped. Arrays taken from hdr replace the field arrays, so their
        /// lengths must match the layout or the section GetBytes checks throw.
        /// </summary>
        private byte[] WriteBytes(ImageHeader hdr)
        {
            try
            {
                key.data_type = (byte[])hdr.GetValue("data_type");
            }
            catch (Exception) { }

            try
            {
                key.db_name = (byte[])hdr.GetValue("db_name");
            }
            catch (Exception) { }

            try
            {
                key.extents = (int)hdr.GetValue("extents");
            }
            catch (Exception) { }

            try
            {
                key.hkey_un0 = (byte)hdr.GetValue("hkey_un0");
            }
            catch (Exception) { }

            try
            {
                key.regular = (byte)hdr.GetValue("regular");
            }
            catch (Exception) { }

            try
            {
                key.session_error = (short)hdr.GetValue("session_error");
            }
            catch (Exception) { }

            try
            {
                key.sizeof_hdr = (int)hdr.GetValue("sizeof_hdr");
            }
            catch (Exception) { }


            try
            {
                dime.bitpix = (short)hdr.GetValue("bitpix");
            }
            catch (Exception) { }

            try
            {

                dime.cal_max = (float)hdr.GetValue("cal_max");
            }
            catch (Exception) { }

            try
            {
                dime.cal_min = (float)hdr.GetValue("cal_min");
            }
            catch (Exception) { }

            try
            {
                dime.cal_units = (byte[])hdr.GetValue("cal_units");
            }
            catch (Exception) { }

            try
            {
                dime.compressed = (float)hdr.GetValue("compressed");
            }
            catch (Exception) { }

            try
            {
                dime.datatype = (short)hdr.GetValue("datatype");
            }
            catch (Exception) { }

            try
            {
                dime.dim = (short[])hdr.GetValue("dim");
            }
            catch (Exception) { }

            try
            {
                dime.dim_un0 = (short)hdr.GetValue("dim_un0");
            }
            catch (Exception) { }

            try
            {
                dime.funused = (float[])hdr.GetValue("funused");
            }
            catch (Exception) { }

            try
            {
                dime.glmax = (int)hdr.GetValue("glmax");
            }
            catch (Exception) { }

            try
            {
                dime.glmin = (int)hdr.GetValue("glmin");
            }
            catch (Exception) { }

            try
            {
                dime.pixdim = (float[])hdr.GetValue("pixdim");
            }
            catch (Exception) { }

            try
            {
                dime.unused1 = (short)hdr.GetValue("unused1");
            }
            catch (Exception) { }

            try
            {
                dime.verified = (float)hdr.GetValue("verified");
            }
            catch (Exception) { }

            try
            {
                dime.vox_offset = (float)hdr.GetValue("vox_offset");
            }
            catch (Exception) { }

            try
            {
                dime.vox_units = (byte[])hdr.GetValue("vox_units");
            }
            catch (Exception) { }

            try
            {
                hist.aux_file = (byte[])hdr.GetValue("aux_file");
            }
            catch (Exception) { }

            try
            {
                hist.descrip = (byte[])hdr.GetValue("descrip");
            }
            catch (Exception) { }

            try
            {
                hist.exp_date = (byte[])hdr.GetValue("exp_date");
            }
            catch (Exception) { }

            try
            {
                hist.exp_time = (byte[])hdr.GetValue("exp_time");
            }
            catch (Exception) { }

            try
            {
                hist.field_skip = (int)hdr.GetValue("field_skip");
            }
            catch (Exception) { }

            try
            {
                hist.generated = (byte[])hdr.GetValue("generated");
            }
            catch (Exception) { }

            try
            {
                hist.hist_un0 = (byte[])hdr.GetValue("hist_un0");
            }
            catch (Exception) { }

            try
            {
                hist.omax = (int)hdr.GetValue("omax");
            }
            catch (Exception) { }

            try
            {
                hist.omin = (int)hdr.GetValue("omin");

            }
            catch (Exception) { }

            try
            {
                hist.orient = (byte)hdr.GetValue("orient");
            }
            catch (Exception) { }

            try
            {
                hist.originator = (short[])hdr.GetValue("originator");
            }
            catch (Exception) { }

            try
            {
                // The patient ID goes through the indexer and is forced to exactly 10 bytes, which
                // hist.GetBytes insists on. A 6-byte ID gets four zero bytes appended, a 14-byte
                // one loses its last four, and a null value becomes 10 zero bytes.
                byte[] tmp = (byte[])hdr["patient_id"];
                Array.Resize<byte>(ref tmp, 10);
                hist.patient_id = tmp;
            }
            catch (Exception)
            {
            }

            try
            {
                hist.scannum = (byte[])hdr.GetValue("scannum");
            }
            catch (Exception) { }

            try
            {
                hist.smax = (int)hdr.GetValue("smax");
            }
            catch (Exception) { }

            try
            {
                hist.smin = (int)hdr.GetValue("smin");
            }
            catch (Exception) { }

            try
            {
                hist.start_field = (int)hdr.GetValue("start_field");
            }
            catch (Exception) { }

            try
            {
                hist.views = (int)hdr.GetValue("views");
            }
            catch (Exception) { }

            try
            {
                hist.vols_added = (int)hdr.GetValue("vols_added");
            }
            catch (Exception) { }


            // The text is truncated to the length of descrip, 80 bytes. Each char keeps only its
            // low byte, so non-Latin-1 text is altered. Bytes past the end of the text are zero.
            Array.Clear(hist.descrip, 0, hist.descrip.Length);
            // i is reused by the dim loop further down.
            int i = 0;
            foreach (char c in hdr.description)
            {
                if (i >= hist.descrip.Length)
                    break;
                hist.descrip[i] = (byte)c;
                ++i;
            }

            // dim[0] stores how many dimensions there are. The extents are then shifted by one, so
            // hdr.dim[0] goes to dim[1] and so on. The loop copies at most 7 extents.
            dime.dim[0] = (short)hdr.dim.Length;
            // Example: hdr.dim of 128, 128, 40 gives dim = {3, 128, 128, 40, …}. Entries past the
            // copied ones keep whatever they held before, from a Read or from hdr's "dim" value.
            for (i = 1; i <= hdr.dim.Length && i < 8; ++i)
                dime.dim[i] = (short)hdr.dim[i - 1];

            // Only slots 0–3 are set; pixdim[1..3] carry the voxel size, and slots 4–7 keep their
            // earlier values.
            dime.pixdim[0] = 0;
            dime.pixdim[1] = hdr.sizex;
            dime.pixdim[2] = hdr.sizey;
            dime.pixdim[3] = hdr.sizez;

            // Sections are appended in file order. The running totals must be 40, then 40 + 108 =
            // 148, then 148 + 200 = 348, or the header would not match the fixed layout.
            List<byte> bytes = new List<byte>();
            bytes.AddRange(key.GetBytes());
            if (40 != bytes.Count)
                throw new JALTETORAnalyzeFileException("Could not read key.");

            bytes.AddRange(dime.GetBytes());
            if (148 != bytes.Count)
                throw new JALTETORAnalyzeFileException("Could not read dimensions.");

            bytes.AddRange(hist.GetBytes());
            if (348 != bytes.Count)
                throw new JALTETORAnalyzeFileException("Could not read history.");

            return bytes.ToArray();
        }
        /// <summary>
        /// hdr is passed by ref because a dynamic image replaces it with a new DynamicImageHeader
        /// built from it; callers must use the returned reference.
        /// </summary>
        public void Read(string filename, ref ImageHeader hdr)
        {
            byte[] headerdata = File.ReadAllBytes(filename);
            // BitConverter reads in machine order, so 348 here means the file already matches the
            // machine and needs no swap.
            int checksize = BitConverter.ToInt32(headerdata, 0);

            if (checksize == 348)
            {
                isLittleEndian = true;
            }
            else 
            {
                try
                {
                    // Byte-swap
                    AnalyzeHeaderSwapper.Swap(headerdata);
                }
                catch (Exception ex)
                {
                    throw new JALTETORAnalyzeFileException("Unable to swap: Wrong file format:" + ex);
                }

                // read new data
                checksize = BitConverter.ToInt32(headerdata, 0);

                // After swapping, the size field must read 348; any other value means the data is
                // not an Analyze header in either byte order.
                if (checksize == 348)
                {
                    isLittleEndian = false;
                }
                else
                {
                    throw new JALTETORAnalyzeFileException("Wrong file format:" + checksize);
                }
            }

            // Each section reads from fixed offsets in the whole buffer. The dime and hist readers
            // require the buffer to be exactly 348 bytes, so a header file with extra bytes is
            // rejected there.
            key.Read(headerdata);
            dime.Read(headerdata);
            hist.Read(headerdata);

            /*
             * FIll the header-object
             */
            hdr.Add("data_type", key.data_type);
            // The keys are the raw field names, and WriteBytes looks up the same names. Renaming
            // one here without renaming it there breaks the round trip for that field.
            hdr.Add("db_name", key.db_name);
            hdr.Add("extents", key.extents);
            hdr.Add("hkey_un0", key.hkey_un0);
            hdr.Add("regular", key.regular);
            hdr.Add("session_error", key.session_error);
            hdr.Add("sizeof_hdr", key.sizeof_hdr);
            hdr.Add("bitpix", dime.bitpix);
            hdr.Add("cal_max", dime.cal_max);
            hdr.Add("cal_min", dime.cal_min);
            hdr.Add("cal_units", dime.cal_units);
            hdr.Add("compressed", dime.compressed);
            hdr.Add("datatype", dime.datatype);
            hdr.Add("dim", dime.dim);
            hdr.Add("dim_un0", dime.dim_un0);
            hdr.Add("funused", dime.funused);
            hdr.Add("glmax", dime.glmax);
            hdr.Add("glmin", dime.glmin);
            hdr.Add("pixdim", dime.pixdim);
            hdr.Add("unused1", dime.unused1);
            hdr.Add("verified", dime.verified);
            hdr.Add("vox_offset", dime.vox_offset);
            hdr.Add("vox_units", dime.vox_units);
            hdr.Add("aux_file", hist.aux_file);
            hdr.Add("descrip", hist.descrip);
            hdr.Add("exp_date", hist.exp_date);
            hdr.Add("exp_time", hist.exp_time);
            hdr.Add("field_skip", hist.field_skip);
            hdr.Add("generated", hist.generated);
            hdr.Add("hist_un0", hist.hist_un0);
            hdr.Add("omax", hist.omax);
            hdr.Add("omin", hist.omin);
            hdr.Add("orient", hist.orient);
            hdr.Add("originator", hist.originator);
            hdr.Add("patient_id", hist.patient_id);
            hdr.Add("scannum", hist.scannum);
            hdr.Add("smax", hist.smax);
            hdr.Add("smin", hist.smin);
            hdr.Add("start_field", hist.start_field);
            hdr.Add("views", hist.views);
            hdr.Add("vols_added", hist.vols_added);


            // BytesAsChars drops every zero byte. Only the description is trimmed of surrounding
            // white space.
            hdr.patientID = BytesAsChars(hist.patient_id);
            hdr.description = BytesAsChars(hist.descrip).Trim();

            // image dimension; if time dim>=1 create a DynamicImage-Header
            if (IsDynamic || Frames == 1)
            {
                // Frames is dim[4]. Example: dim {4, 64, 64, 32, 10} gives extents 64, 64, 32, 10
                // and a dynamic header, while dim[4] = 0 gives a 3D header of 64, 64, 32. dim[0]
                // is not consulted.
                hdr.dim = new IntLimits(new int[] { dime.dimx, dime.dimy, dime.dimz, Frames });
                // From here on, hdr is the new dynamic header, so the data type, voxel size and
                // fixed values below land on it rather than on the caller's original object.
                hdr = new DynamicImageHeader(hdr);
            }
            else
                hdr.dim = new IntLimits(new int[] { dime.dimx, dime.dimy, dime.dimz });

            // DataType is a short while the case labels are byte casts of the enum; the values
            // match because every code is below 256. Any other code, including 0, throws after hdr
            // has already been filled.
            switch (DataType)
            {
                case (byte)Datatype.BINARY: // bit
                    hdr.datatype = ImageFile.DataType.BIT1;
                    break;
                case (byte)Datatype.UNSIGNED_CHAR: // 8 bit unsigned
                    hdr.datatype = ImageFile.DataType.BIT8_U;
                    break;
                case (byte)Datatype.SIGNED_SHORT: // 16 bit signed
                    hdr.datatype = ImageFile.DataType.BIT16_S;
                    break;
                case (byte)Datatype.SIGNED_INT: // 32 bit signed
                    hdr.datatype = ImageFile.DataType.BIT32_S;
                    break;
                case (byte)Datatype.FLOAT:
                    hdr.datatype = ImageFile.DataType.FLT32;
                    break;
                case (byte)Datatype.DOUBLE:
                    hdr.datatype = ImageFile.DataType.FLT64;
                    break;
                case (byte)Datatype.COMPLEX:
                    // COMPLEX maps to a float type chosen by bit width: bitpix 32 gives FLT32, and
                    // 64 or any other width gives FLT64.
                    if (BitsPerPixel == 32)
                        hdr.datatype = ImageFile.DataType.FLT32;
                    else
                        hdr.datatype = ImageFile.DataType.FLT64;
                    break;
                case (byte)Datatype.RGB:
                    hdr.datatype = ImageFile.DataType.COLRGB;
                    break;
                default:
                    throw new JALTETORAnalyzeFileException("Unsupported data type:" + DataType);
            }

            /*
             * Spatial dimensions (Voxelsize)
             */

            hdr.siz = new Voxel(dime.pixdim[1], dime.pixdim[2], dime.pixdim[3]);

		    // These three are fixed values; none of them is read from the file.
		    hdr.dataunit = Data_unit.Undefined;
		    hdr.patient_name = "<no name>";
		    hdr.modality = ImageModality.Unknown;
        }

        /// <summary>
        /// Write depends on the byte order recorded by the last Read on this instance, so reading
        /// and writing with the same object keeps the file's original byte order.
        /// </summary>
        public void Write(string filename, ImageHeader hdr)
        {
            byte[] hdrdata = WriteBytes(hdr);

            if (!isLittleEndian)
            {
                try
                {
                    // Byte-swap
                    AnalyzeHeaderSwapper.Swap(hdrdata);
                }
                catch (Exception)
                {
                    throw new JALTETORAnalyzeFileException("Unable to swap: Wrong file format.");
                }
            }

            File.WriteAllBytes(filename, hdrdata);
        }

        public override string ToString()
        {
            return "Analyze75Header[dime=" + dime + " hist=" + hist + " key=" + key + "]\n";
        }

        /// <summary>
        /// Writes the key and history sections to the console under a title line.
        /// </summary>
        public void PrintInfo()
        {
            System.Console.WriteLine("Analyze 7.5 Header File");

            dime.PrintInfo();
            key.PrintInfo();
            hist.PrintInfo();
        }

        /// <summary>
        /// The codes are single bits, as stored in the header's datatype field. NONE and UNKNOWN
        /// share 0 and ALL sets all eight bits; Read's switch accepts only the eight single-bit
        /// codes.
        /// </summary>
        public enum Datatype
        {
            NONE = 0,
            UNKNOWN = 0,
            BINARY = 1,
            UNSIGNED_CHAR = 2,
            SIGNED_SHORT = 4,
            SIGNED_INT = 8,
            FLOAT = 16,
            COMPLEX = 32,
            DOUBLE = 64,
            RGB = 128,
            ALL = 255,
        }

        /// <summary>
        /// Bytes 0–39 of the header: size, two text fields, extents, session error and the regular
        /// flag.
        /// </summary>
        public class AnalyzeHeaderKey
        {
            public AnalyzeHeaderKey()
            {
                // Presetting 'r' lets GetBytes pass its regular check on a new key that was never
                // read.
                regular = Convert.ToByte('r');
            }

            /// <summary>
            /// Read rejects any other stored size and GetBytes throws unless this is still 348, so
            /// a "sizeof_hdr" value from hdr must also be 348.
            /// </summary>
            public int sizeof_hdr = 348; //!   Must be 348 [int] (fixed)

            public byte[] data_type = new byte[10];
            public byte[] db_name = new byte[18];
            public int extents = 16384;

            public short session_error;

            public byte regular;   /*!   Must be 'r' to indicate a regular
            * analyze header                                              */
            public byte hkey_un0;

            /// <summary>
            /// Offsets: data_type 4–13, db_name 14–31, extents 32–35, session_error 36–37, regular
            /// 38 and hkey_un0 39. It expects data already in machine byte order, which
            /// Analyze75Header.Read arranges by swapping first.
            /// </summary>
            public void Read(byte[] data)
            {
                // The local variable shadows the field; the size read here is only compared.
                int sizeof_hdr = BitConverter.ToInt32(data, 0);

                if (sizeof_hdr != this.sizeof_hdr)
                    throw new JALTETORAnalyzeFileException("Wrong header size: " + sizeof_hdr);

                for (int i = 0; i < data_type.Length; ++i)
                    data_type[i] = data[4 + i];

                for (int i = 0; i < db_name.Length; ++i)
                    db_name[i] = data[14 + i];

                extents = BitConverter.ToInt32(data, 32);

                session_error = BitConverter.ToInt16(data, 36);

                regular = data[38];
                char reg = BitConverter.ToChar(data, 38);
                if (reg.CompareTo('r') != 0)
                    throw new JALTETORAnalyzeFileException("reg: " + reg);

                hkey_un0 = data[39];
            }

            /// <summary>
            /// Appends the fields in file order and, after each one, checks the running count
            /// against that field's end offset. For example, after db_name the count must be 4 + 10
            /// + 18 = 32. The array-length checks catch arrays that WriteBytes replaced with ones
            /// of the wrong size.
            /// </summary>
            public byte[] GetBytes()
            {
                List<byte> hdrbytes = new List<byte>();

                string errormsg = "Couldn't convert header to bytes: ";

                hdrbytes.AddRange(BitConverter.GetBytes(sizeof_hdr));
                if (4 != hdrbytes.Count || this.sizeof_hdr != 348)
                    throw new JALTETORAnalyzeFileException(errormsg + "sizeof_hdr");

                hdrbytes.AddRange(data_type);
                if (10 + 4 != hdrbytes.Count || data_type.Length != 10)
                    throw new JALTETORAnalyzeFileException(errormsg + "data_type");

                hdrbytes.AddRange(db_name);
                if (32 != hdrbytes.Count || db_name.Length != 18)
                    throw new JALTETORAnalyzeFileException(errormsg + "db_name");

                hdrbytes.AddRange(BitConverter.GetBytes(extents));
                if (32 + 4 != hdrbytes.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "extents");

                hdrbytes.AddRange(BitConverter.GetBytes(session_error));
                if (36 + 2 != hdrbytes.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "session_error");

                hdrbytes.Add(regular);
                // The regular flag must still be 'r' when writing, so a different "regular" value
                // from hdr makes WriteBytes throw.
                if (((char)regular).CompareTo('r') != 0)
                    throw new JALTETORAnalyzeFileException(errormsg + "regular=" + regular);
                if (38 + 1 != hdrbytes.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "regular");

                hdrbytes.Add(hkey_un0);
                if (40 != hdrbytes.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "hkey_un0");

                return hdrbytes.ToArray();
            }

            public void PrintInfo()
            {
                string str = "Analyze Header Key\n";
                str += "\theader size: " + sizeof_hdr + " bytes\n";
                str += "\tdatatype: `" + BytesAsChars(data_type) + "´\n";
                str += "\tdb_name: `" + BytesAsChars(db_name) + "´\n";
                str += "\textents: " + extents + "\n";
                str += "\tsession_errpr: " + session_error + "\n";
                str += "\tregular: " + regular + "\n";
                str += "\thkey_un0: " + hkey_un0 + "\n";
                System.Console.WriteLine(str);
            }
        }

        /// <summary>
        /// Bytes 40–147 of the header. The constructor defaults to signed 16-bit voxels, matching
        /// the SIGNED_SHORT code.
        /// </summary>
        public class AnalyzeHeaderImageDim
        {
            public AnalyzeHeaderImageDim()
            {
                datatype = (short)Datatype.SIGNED_SHORT;
                bitpix = 16;
            }

            public short unused1;
            public short datatype;
            public short bitpix; //!  Bits per voxel                              
            public short dim_un0;   /*!  Unused                               */
            public float vox_offset;
            public float cal_max;   //!  Max display intensity 
            public float cal_min;   //!  Min display intensity 
            public float compressed;
            public float verified;

            /// <summary>
            /// Stored at offsets 140 and 144, the last eight bytes of this section.
            /// </summary>
            public int glmax, glmin;

            /// <summary>
            /// The array lengths here fix the byte layout. Read checks them, and GetBytes fails its
            /// count checks if a replaced array has another length.
            /// </summary>
            public short[] dim = new short[8];
            public byte[] vox_units = new byte[4];
            public byte[] cal_units = new byte[8];
            public float[] pixdim = new float[8];
            public float[] funused = new float[3];

            /// <summary>
            /// Requires the full 348-byte buffer, not just this section, since every offset below
            /// is absolute. The length checks guard against arrays that WriteBytes replaced with
            /// ones of another size.
            /// </summary>
            public void Read(byte[] data)
            {
                if (data.Length != 348)
                    throw new JALTETORAnalyzeFileException();

                if (vox_units.Length != 4)
                    throw new JALTETORAnalyzeFileException();
                if (cal_units.Length != 8)
                    throw new JALTETORAnalyzeFileException();
                if (dim.Length != 8)
                    throw new JALTETORAnalyzeFileException();
                if (pixdim.Length != 8)
                    throw new JALTETORAnalyzeFileException();
                if (funused.Length != 3)
                    throw new JALTETORAnalyzeFileException();

                for (int i = 0; i < dim.Length; ++i)
                {
                    // Eight shorts at 40, 42, … 54, so dim fills bytes 40–55 and vox_units starts
                    // at 56.
                    int ofs = 40 + 2 * i;
                    dim[i] = BitConverter.ToInt16(data, ofs);
                }

                for (int i = 0; i < vox_units.Length; ++i)
                    vox_units[i] = data[56 + i];

                for (int i = 0; i < cal_units.Length; ++i)
                    cal_units[i] = data[60 + i];

                unused1 = BitConverter.ToInt16(data, 68);

                datatype = BitConverter.ToInt16(data, 70);
                bitpix = BitConverter.ToInt16(data, 72);
                dim_un0 = BitConverter.ToInt16(data, 74);

                for (int i = 0; i < pixdim.Length; ++i)
                {
                    int ofs = 76 + 4 * i;
                    pixdim[i] = BitConverter.ToSingle(data, ofs);
                }

                vox_offset = BitConverter.ToSingle(data, 108);

                for (int i = 0; i < funused.Length; ++i)
                {
                    // 88 + 24 = 112, directly after vox_offset at 108, so funused covers 112–123
                    // and cal_max follows at 124.
                    int ofs = 88 + 24 + 4 * i;
                    funused[i] = BitConverter.ToSingle(data, ofs);
                }
                
                cal_max = BitConverter.ToSingle(data, 124);
                cal_min = BitConverter.ToSingle(data, 128);
                compressed = BitConverter.ToSingle(data, 132);
                verified = BitConverter.ToSingle(data, 136);

                glmax = BitConverter.ToInt32(data, 140);
                glmin = BitConverter.ToInt32(data, 144);
            }

            /// <summary>
            /// ofs is the section's start in the file. Each check compares the count with an
            /// absolute end offset minus 40; for example, after dim the count must be 56 − 40 = 16
            /// bytes, eight shorts.
            /// </summary>
            public byte[] GetBytes()
            {
                int ofs = 40;
                List<byte> bytes = new List<byte>();

                foreach (short dimension in dim)
                    bytes.AddRange(BitConverter.GetBytes(dimension));
                if (56 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                foreach (byte vox_unit in vox_units)
                    bytes.Add(vox_unit);
                if (60 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                foreach (byte cal_unit in cal_units)
                    bytes.Add(cal_unit);
                if (68 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(unused1));
                if (70 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(datatype));
                if (72 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(bitpix));
                if (74 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(dim_un0));
                if (76 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                foreach (float pixdimValue in pixdim)
                {
                    float p = (float)pixdimValue;
                    bytes.AddRange(BitConverter.GetBytes(p));
                }
                // This one message reports expected versus actual count, here 68 for eight floats.
                if (108 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException(108 - ofs + "-" + bytes.Count);

                bytes.AddRange(BitConverter.GetBytes(vox_offset));
                if (112 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                foreach (float funusedValue in funused)
                {
                    float p = (float)funusedValue;
                    bytes.AddRange(BitConverter.GetBytes(p));
                }

                if (124 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(cal_max));
                if (128 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(cal_min));
                if (132 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(compressed));
                if (136 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(verified));
                if (140 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(glmax));
                if (144 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();

                bytes.AddRange(BitConverter.GetBytes(glmin));
                if (148 - ofs != bytes.Count)
                    throw new JALTETORAnalyzeFileException();



                return bytes.ToArray();
            }

            /// <summary>
            /// dim[0] holds the number of dimensions, and dim[1..4] are the x, y, z and time
            /// extents.
            /// </summary>
            public short Dimensions { get { return dim[0]; } }

            public int dimx { get { return dim[1]; } }
            public short dimy { get { return dim[2]; } }
            public short dimz { get { return dim[3]; } }
            public short T { get { return dim[4]; } }

            /// <summary>
            /// The scale factor lives in funused[0], so a "funused" array copied from hdr in
            /// WriteBytes also replaces it.
            /// </summary>
            public float ScaleFactor { get { return funused[0]; } set { funused[0] = value; } }

            public short DataType { get { return datatype; } }
            public float VoxelsOffset { get { return vox_offset; } }

            public string PrintInfo()
            {
                string str = "Image Dimensions: \n";
                str += "\tDim: " + Dimensions + "\n";
                str += "\tX: " + dimx + "\n";
                str += "\tY: " + dimy + "\n";
                str += "\tZ: " + dimz + "\n";
                str += "\tT: " + T + "\n";
                str += "\tBitpix: " + bitpix + "\n";
                str += "\tdim_un0: " + dim_un0 + "\n";
                str += "\tdatatype: " + datatype + "\n";
                str += "\tScale Factor: " + ScaleFactor + "\n";
                str += "\tVoxel offset: " + VoxelsOffset + "\n";
                str += "\tcal_max: " + cal_max + "\n";
                str += "\tcal_min: " + cal_min + "\n";
                str += "\tcompressed: " + compressed + "\n";
                str += "\tverified: " + verified + "\n";
                str += "\tglmax: " + glmax + "\n";
                str += "\tglmin: " + glmin + "\n";
                return str;
            }
        }

        /// <summary>
        /// Bytes 148–347 of the header: text fields, orientation, originator and eight trailing
        /// ints.
        /// </summary>
        public class AnalyzeHeaderHistory
        {
            public AnalyzeHeaderHistory()
            {
            }

            public byte[] descrip = new byte[80];
            public byte[] aux_file = new byte[24];
            public byte orient;
            public short[] originator = new short[5];
            public byte[] generated = new byte[10];
            public byte[] scannum = new byte[10];
            public byte[] patient_id = new byte[10];
            public byte[] exp_date = new byte[10];
            public byte[] exp_time = new byte[10];
            public byte[] hist_un0 = new byte[3];
            public int views;
            public int vols_added;
            public int start_field;
            public int field_skip;
            public int omax, omin;
            public int smax, smin;

            /// <summary>
            /// Offsets are absolute in the 348-byte buffer. The try block turns any indexing or
            /// conversion failure into one Analyze file exception.
            /// </summary>
            public void Read(byte[] data)
            {
                string errormsg = "Could not read: ";

                if (descrip.Length != 80)
                    throw new JALTETORAnalyzeFileException(errormsg + "descrip"); // 80
                if (aux_file.Length != 24)
                    throw new JALTETORAnalyzeFileException(errormsg + "aux_file");
                if (originator.Length != 5)
                    throw new JALTETORAnalyzeFileException(errormsg + "originator");
                if (scannum.Length != 10)
                    throw new JALTETORAnalyzeFileException(errormsg + "scannum");
                if (patient_id.Length != 10)
                    throw new JALTETORAnalyzeFileException(errormsg + "patient_id");
                if (exp_date.Length != 10)
                    throw new JALTETORAnalyzeFileException(errormsg + "exp_date");
                if (hist_un0.Length != 3)
                    throw new JALTETORAnalyzeFileException(errormsg + "hist_un0");

                if (data.Length != 348)
                    throw new JALTETORAnalyzeFileException("Header Data size is wrong.");

                try
                {
                    int ofs = 148;
                    for (int i = 0; i < descrip.Length; ++i)
                        descrip[i] = data[ofs + i];

                    ofs = 228;
                    for (int i = 0; i < aux_file.Length; ++i)
                        aux_file[i] = data[ofs + i];

                    // orient sits at 252, directly after aux_file (228 + 24). The 2-byte
                    // originator values therefore start at 253.
                    ofs = 252;
                    // orient is one byte, so it needs no byte swap.
                    orient = data[ofs];

                    for (int i = 0; i < originator.Length; ++i)
                    {
                        ofs = 253 + 2 * i;
                        originator[i] = BitConverter.ToInt16(data, ofs);
                    }

                    // generated fills 263–272, right after the five originator shorts at 253–262.
                    for (int i = 0; i < generated.Length; ++i)
                    {
                        ofs = 263 + i;
                        generated[i] = data[ofs];
                    }

                    for (int i = 0; i < scannum.Length; ++i)
                    {
                        ofs = 273 + i;
                        scannum[i] = data[ofs];
                    }

                    // The 10-byte patient ID starts at 283, right after scannum.
                    for (int i = 0; i < patient_id.Length; ++i)
                    {
                        ofs = 283 + i;
                        patient_id[i] = data[ofs];
                    }
                    for (int i = 0; i < exp_date.Length; ++i)
                    {
                        ofs = 293 + i;
                        exp_date[i] = data[ofs];
                    }
                    for (int i = 0; i < exp_time.Length; ++i)
                    {
                        ofs = 303 + i;
                        exp_time[i] = data[ofs];
                    }
                    for (int i = 0; i < hist_un0.Length; ++i)
                    {
                        ofs = 313 + i;
                        hist_un0[i] = data[ofs];
                    }

                    // Eight 4-byte ints fill 316–347, ending exactly at the header size.
                    ofs = 316;
                    views = BitConverter.ToInt32(data, ofs);
                    ofs = 320;
                    vols_added = BitConverter.ToInt32(data, ofs);
                    ofs = 324;
                    start_field = BitConverter.ToInt32(data, ofs);
                    ofs = 328;
                    field_skip = BitConverter.ToInt32(data, ofs);
                    ofs = 332;
                    omax = BitConverter.ToInt32(data, ofs);
                    ofs = 336;
                    omin = BitConverter.ToInt32(data, ofs);
                    ofs = 340;
                    smax = BitConverter.ToInt32(data, ofs);
                    ofs = 344;
                    smin = BitConverter.ToInt32(data, ofs);
                }
                catch (Exception)
                {
                    throw new JALTETORAnalyzeFileException("Could not read AnalyzeHeaderHistory.");
                }
            }


            /// <summary>
            /// ofs is the section start, and each check compares the count with an absolute end
            /// offset minus 148. For example, after descrip the count must be 228 − 148 = 80.
            /// </summary>
            public byte[] GetBytes()
            {
                int ofs = 148;
                string errormsg = "Could not convert: ";
                List<byte> results = new List<byte>();

                results.AddRange(descrip);
                if (228 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "descrip");

                results.AddRange(aux_file);
                if (252 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "aux_file");
                results.Add(orient);
                if (253 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "orient");
                foreach (short s in originator)
                    results.AddRange(BitConverter.GetBytes(s));
                if (263 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "originator");
                results.AddRange(generated);
                if (273 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "generated");
                results.AddRange(scannum);
                if (283 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "scannum");
                // Checked before the append so the message gives the actual length; WriteBytes
                // resizes this field to 10 for that reason.
                if (patient_id.Length != 10)
                    throw new JALTETORAnalyzeFileException("patient_id length:" + patient_id.Length);
                results.AddRange(patient_id);
                if (293 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "patient_id");
                results.AddRange(exp_date);
                if (303 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "exp_date");
                results.AddRange(exp_time);
                if (313 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "exp_time");
                results.AddRange(hist_un0);
                if (316 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "hist_un0");
                results.AddRange(BitConverter.GetBytes(views));
                if (320 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "views");
                results.AddRange(BitConverter.GetBytes(vols_added));
                if (324 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "vols_added");
                results.AddRange(BitConverter.GetBytes(start_field));
                if (328 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "start_field");
                results.AddRange(BitConverter.GetBytes(field_skip));
                if (332 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "field_skip");
                results.AddRange(BitConverter.GetBytes(omax));
                if (336 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "omax");
                results.AddRange(BitConverter.GetBytes(omin));
                if (340 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "omin");
                results.AddRange(BitConverter.GetBytes(smax));
                if (344 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "smax");
                results.AddRange(BitConverter.GetBytes(smin));
                if (348 - ofs != results.Count)
                    throw new JALTETORAnalyzeFileException(errormsg + "smin");

                return results.ToArray();
            }

            /// <summary>
            /// Prints only the description and auxiliary file name, each with zero bytes removed.
            /// </summary>
            public void PrintInfo()
            {
                string str = "History: \n";
                str += "\tdescrip: " + BytesAsChars(descrip) + "\n";
                str += "\taux_file: " + BytesAsChars(aux_file) + "\n";

                System.Console.WriteLine(str);
            }

        }

        /// <summary>
        /// Reverses byte order in place. Single multi-byte numbers are reversed as a whole.
        /// SwapLoop reverses each element of an array of 2-byte or 4-byte values. The numbers given
        /// are start, length, or start, end and element size. The character fields are left as
        /// they are.
        /// </summary>
        private class AnalyzeHeaderSwapper : BitSwapper
        {
            public static void Swap(byte[] data)
            {
                // These are sizeof_hdr, extents and session_error. The text fields data_type and
                // db_name at 4–31 are left as they are.
                Swap(data, 0, 4);
                Swap(data, 32, 4);
                Swap(data, 36, 2);
                // The 16-bit dim values, then unused1, datatype, bitpix and dim_un0; the unit
                // strings at 56 to 67 between them are text.
                SwapLoop(data, 40, 54, 2);
                // From 68 to 74 in steps of 2: unused1, datatype, bitpix and dim_un0.
                SwapLoop(data, 68, 74, 2);
                // Every 4-byte value from 76 to 147: pixdim, vox_offset, funused, cal_max,
                // cal_min, compressed, verified, glmax and glmin.
                SwapLoop(data, 76, 144, 4);
                // originator
                SwapLoop(data, 253, 261, 2);
                // The eight ints views through smin, at 316 to 344 in steps of 4.
                SwapLoop(data, 316, 344, 4);
            }
        }


        public short Dimensions { get { return dime.Dimensions; } }

        /// <summary>
        /// Counts voxels of one frame only; dim[4] is not included. Example: 128 × 128 × 40 =
        /// 655360.
        /// </summary>
        public int Pixels { get { return this.dime.dimx * this.dime.dimy * this.dime.dimz; } }
        public int Frames { get { return this.dime.T; } }
        public float ScaleFactor { get { return dime.ScaleFactor; } set { dime.ScaleFactor = value; } }

        public short BitsPerPixel { get { return dime.bitpix; } }
        public short DataType { get { return dime.DataType; } }

        /// <summary>
        /// The stored float offset is truncated toward zero, so 352.9 becomes 352.
        /// </summary>
        public int VoxelsOffset { get { return (int)dime.VoxelsOffset; } }

        /// <summary>
        /// Multiplies before dividing, so fractional bytes are lost only once. Example: 655360
        /// voxels at 16 bits give 655360 × 16 / 8 = 1310720 bytes, and 10 voxels at 1 bit give 10 /
        /// 8 = 1.
        /// </summary>
        public int RawSize { get { return Pixels * BitsPerPixel / 8; } }


        /// <summary>
        /// True for any dim[4] of 1 or more, so a single-frame volume with dim[4] = 1 is also read
        /// as a dynamic header.
        /// </summary>
        public bool IsDynamic { get { return this.Frames >= 1; } }


        /// <summary>
        /// Skips zero bytes wherever they occur, not only at the end, and maps each other byte to
        /// the char with the same code. Example: {65, 0, 66} gives "AB".
        /// </summary>
        private static string BytesAsChars(byte[] table)
        {
            string str = "";
            foreach (byte b in table)
                if (b != 0)
                    str += (char)b;
            return str;
        }
    }
}
