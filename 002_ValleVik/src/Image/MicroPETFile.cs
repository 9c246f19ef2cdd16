/*
 * Reads and writes MicroPET image volumes whose voxel data sits in a file named by the stored base
 * name plus ".img". The constructors set up a MicroPETHeader, a general header and one subheader
 * per frame; the one taking an Image copies DynamicImage frame timing into the subheaders divided
 * by 1000. ReadFile gets the header from ReadHeader, builds an Image or DynamicImage, and copies
 * subheader times back multiplied by 1000. It then reads pixels using the calibration factor.
 * WriteFile picks a scale factor, stores it in the headers and every subheader, calls WriteHeader,
 * then streams voxels while raising the static IOProgress event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using FileType = ValleVik.Image.FileType;
using DataType = ValleVik.Image.ImageFile.DataType;
using IOProcessEventHandler = ValleVik.Image.ImageFile.IOProcessEventHandler;

namespace ValleVik.Image
{
	/// <summary>
	/// Summary description for MicroPETFile.
	/// </summary>
	public partial class MicroPETFile : ImageFile
	{
		/// <summary>
		/// Its calibration_factor is passed to GetPixelData when reading, and its data_type and
		/// data_order choose the write path in WriteFile.
		/// </summary>
		public MicroPETHeader microPETHeader;
		/// <summary>
		/// Holds one entry per frame; WriteFile moves to the next entry after every framelength
		/// voxels, so the array must have at least as many entries as the image has frames.
		/// </summary>
		public MicroPETSubHeader[] microPETSubheaders;
		/// <summary>
		/// Static, so every MicroPETFile instance raises progress to the same set of handlers.
		/// </summary>
		private static IOProcessEventHandler ea;
		public static event IOProcessEventHandler IOProgress
		{
			// Synchronized on a static accessor locks on the type, so concurrent subscriptions
			// cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ea += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ea -= value;
			}
		}

		/// <summary>
		/// The ".img" suffix is stripped so ReadFile and WriteFile can append it again; "scan.img"
		/// becomes "scan". The check is case-sensitive, so "scan.IMG" is kept whole.
		/// </summary>
		public MicroPETFile (string filename)
		{
			if (filename.EndsWith (".img"))
			{
				this.filename = filename.Remove (filename.Length - 4);
			}
			else
			{
				this.filename = filename;
			}
			filetype = FileType.MicroPET;
			header = new ImageHeader ();
			image = null;
			microPETHeader = new MicroPETHeader ();
			microPETSubheaders = new MicroPETSubHeader[1];
		}

		public MicroPETFile (string filename, Image image, ImageHeader header) : this (filename)
		{
			this.image = image;
			// The passed header is wrapped as a DynamicImageHeader, then its datatype is forced to
			// FLT32 and its dims are taken from the image.
			this.header = new DynamicImageHeader (header);
			this.header.datatype = DataType.FLT32;
			this.header.dim = image.dim;
			this.header.dataunit = header.dataunit;

			// initialize subheaders and adjust dynamic parameters
			if (image.dim.Length > 3 && image.dim.GetDimension (3) > 1)
			{
				if (image.dim.Length > 4 && image.dim.GetDimension (4) > 1)
				{
					microPETSubheaders = new MicroPETSubHeader[image.dim.GetDimension (4) * image.dim.GetDimension (3)];
				}
				else
				{
					microPETSubheaders = new MicroPETSubHeader[image.dim.GetDimension (3)];
				}
			}
			else
			{
				microPETSubheaders = new MicroPETSubHeader[1];
			}
			// take care of any dynamic issues
			float[] startTimes = null;
			float[] durations = null;
			if (image is DynamicImage)
			{
				startTimes = (image as DynamicImage).GetFrameStartTimes ();
				durations = (image as DynamicImage).GetFrameDurations ();
			}
			for (int i = 0; i < microPETSubheaders.Length; i++)
			{
				microPETSubheaders[i] = new MicroPETSubHeader ();
				if ((image is DynamicImage) && i < startTimes.Length)
				{
					// A start time of 30000 is stored as 30; ReadFile multiplies by 1000 to
					// restore it. Subheaders past the end of the timing array get zero.
					microPETSubheaders[i].frame_start = startTimes[i] / 1000;
					microPETSubheaders[i].frame_duration = durations[i] / 1000;
				}
				else
				{
					microPETSubheaders[i].frame_start = 0;
					microPETSubheaders[i].frame_duration = 0;
				}
			}
		}

		/// <summary>
		/// Three or fewer dims give a plain Image. More dims give a DynamicImage; for example
		/// (128,128,63,20,2) needs 20*2 = 40 subheaders. The array elements stay null here;
		/// WriteFile fills them.
		/// </summary>
		public MicroPETFile(string filename, params int[] dim)
		{
			if (filename.EndsWith(".img"))
			{
				this.filename = filename.Remove (filename.Length -4);
			}
			else
			{
				this.filename = filename;
			}
			filetype = FileType.MicroPET;
			microPETHeader = new MicroPETHeader ();
			if (dim.Length > 3)
			{
				header = new DynamicImageHeader ();
				(header as DynamicImageHeader).dim = new IntLimits (dim);
				image = new DynamicImage (dim);
				microPETSubheaders = new MicroPETSubHeader[(dim.Length > 4 && dim[4] > 1) ? dim[3] * dim[4] : dim[3]];
			}
			else
			{
				header = new ImageHeader ();
				header.dim = new IntLimits (dim);
				image = new Image (dim);
				microPETSubheaders = new MicroPETSubHeader[1];
			}
			header.datatype = DataType.FLT32;
		}

		// use this one for reading
		public override void ReadFile ()
		{
			// read general header + image data from file
			header = ReadHeader ();
			if (header is DynamicImageHeader)
			{
				// The loop indexes microPETSubheaders up to dimt, so by this point the array needs
				// at least dimt entries.
				image = new DynamicImage (header.dim);
				// set each frame's start time and duration
				for (int i = 0; i < (header as DynamicImageHeader).dimt; i++)
				{
					(image as DynamicImage).SetFrameStartTime (i, microPETSubheaders[i].frame_start * 1000);
					(image as DynamicImage).SetFrameDuration (i, microPETSubheaders[i].frame_duration * 1000);
				}
			}
			else
			{
				image = new Image (header.dim);
			}
			// get image data
			GetPixelData (ref image, 0, this.filename + ".img", header.dim, header.datatype, 0, microPETHeader.calibration_factor);
		}

		public override void WriteFile (ref Image image)
		{
			IOProcessEventHandler handler;
			// Number of voxels after which the next subheader's scale factor is taken.
			int framelength = image.dim.GetProduct (2);

			int subheaderIndex = 0;
			float scale_factor = 1;
			// check and see what the data type is and what the scale factor should be
			if (header.modality != ImageModality.M_CT)
			{
				float min = image.GetMin ();
				float max = image.GetMax ();
				switch (header.datatype)
				{
					case DataType.FLT32:
					case DataType.FLT64:
					case DataType.VAXFL32:
						break;
					case DataType.BIT8_S:
						// The larger magnitude decides the divisor. With min -50 and max 254 the
						// factor is 254/127 = 2. With min -300 and max 100 it is -300/-128 =
						// 2.34375.
						if (Math.Abs (min) <= Math.Abs (max))
						{
							scale_factor = max / sbyte.MaxValue;
						}
						else
						{
							scale_factor = min / sbyte.MinValue;
						}
						header["!maximum pixel count"] = sbyte.MaxValue;
						break;
					case DataType.BIT8_U:
						// Unsigned types use max alone: max 510 gives 510/255 = 2.
						scale_factor = max / byte.MaxValue;
						header["!maximum pixel count"] = byte.MaxValue;
						break;
					case DataType.BIT16_S:
						if (Math.Abs (min) <= Math.Abs (max))
						{
							scale_factor = max / Int16.MaxValue;
						}
						else
						{
							scale_factor = min / Int16.MinValue;
						}
						header["!maximum pixel count"] = Int16.MaxValue;
						break;
					case DataType.BIT16_U:
						scale_factor = max / UInt16.MaxValue;
						header["!maximum pixel count"] = UInt16.MaxValue;
						break;
					default:
						// Unsupported types throw before any header or data file is written.
						throw new JALTETORInterfileFileException ("Unsupported datatype " + header.datatype + " for resolving scale factor.");
				}
			}
			// update calibration factor, also in the header that WriteHeader copies it from
			microPETHeader.calibration_factor = scale_factor;
			header["calibration_factor"] = scale_factor;
			// update subheader scale factors
			if (microPETSubheaders.Length > 0)
			{
				for (int i = 0; i < microPETSubheaders.Length; i++)
				{
					// Null entries come from the params constructor, which only allocates the
					// array.
					if (microPETSubheaders[i] == null) microPETSubheaders[i] = new MicroPETSubHeader ();
					microPETSubheaders[i].scale_factor = scale_factor;
				}
			}

			// write all header information
			WriteHeader ();

			// now open file for writing data, throw exception if something goes wrong.
			FileStream datafile;
			BinaryWriter datafile_br;
			try
			{
				// FileMode.Create truncates an existing data file.
				datafile = File.Open(this.filename + ".img", FileMode.Create);
				datafile_br = new BinaryWriter (datafile);
			}
			catch (Exception e)
			{
				throw new JALTETORMicroPETFileException ("Could not open file [" + this.filename + ".img] for writing:" + e);
			}
			// Voxels per plane; progress is reported each time the index passes a whole number of
			// planes.
			int planeLength = image.dim.dimx * image.dim.dimy;
			// now write image data
			switch (microPETHeader.data_type)
			{
				case MicroPETHeader.Data_type.Intel_4byte_Float:
					if (microPETHeader.data_order == MicroPETHeader.Data_order.GEN_YXZW)
					{
						throw new JALTETORMicroPETFileException ("Only XYZW data order is currently supported for writing.");
					}
					for (int i = 0; i < image.dataLength; i++)
					{
						// take the scale factor of each new frame
						if (i % framelength == 0)
						{
							// subheaderIndex advances once per frame, so more frames than
							// subheaders would index past the array.
							scale_factor = microPETSubheaders[subheaderIndex++].scale_factor;
						}
						datafile_br.Write (image[i]);
						// update interface every plane of voxels
						if (i > 0 && i % planeLength == 0)
						{
							handler = ea;
							if (handler != null)
							{
								handler (this, new IOProgressEventArgs (100f * i / image.dataLength, MethodInfo.GetCurrentMethod ()));
							}
						}
					}
					break;
				case MicroPETHeader.Data_type.Intel_2byte_Int:
					if (microPETHeader.data_order == MicroPETHeader.Data_order.GEN_YXZW)
					{
						throw new JALTETORMicroPETFileException ("Only XYZW data order is currently supported for writing.");
					}
					for (int i = 0; i < image.dataLength; i++)
					{
						// take the scale factor of each new frame, and use dynamic limits
						if (i % framelength == 0)
						{
							if (image is DynamicImage)
							{
								image.GetMinMax ((image as DynamicImage).GetFrameLimits (subheaderIndex));
							}
							scale_factor = microPETSubheaders[subheaderIndex++].scale_factor;
						}
						// The cast truncates toward zero: 1001 with factor 2 is written as 500.
						datafile_br.Write ((short) (image[i] / scale_factor));
						// update interface every plane of voxels
						if (i > 0 && i % planeLength == 0)
						{
							handler = ea;
							if (handler != null)
							{
								handler (this, new IOProgressEventArgs (100f * i / image.dataLength, MethodInfo.GetCurrentMethod ()));
							}
						}
					}
					break;
				default:
					throw new JALTETORMicroPETFileException ("Unsupported data type in MicroPET for writing: " + microPETHeader.data_type);
			}

			// Closing the writer flushes and closes the underlying FileStream before the final
			// 100% event is raised.
			datafile_br.Close ();
			// update any listeners on the process
			handler = ea;
			if (handler != null)
			{
				handler (this, new IOProgressEventArgs (100, MethodInfo.GetCurrentMethod ()));
			}
		}
	}
}
