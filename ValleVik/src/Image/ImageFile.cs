using System;
using System.IO;
using System.Reflection;

namespace ValleVik.Image
{
	/// <summary>
	/// Image file formats.
	/// </summary>
	public enum FileType
	{
		Analyze75,
		DICOM,
		ECAT,
		Ecat7,
		MicroPET
	}

	/// <summary>
	/// Where and how GetPixelData reads the pixel data of an image file.
	/// </summary>
	public struct PixelDataParameters
	{
		public ImageFile.DataType datatype;
		public IntLimits dim;
		public string filename;
		public long position;
		public float scale;
	}

	/// <summary>
	/// Progress of reading or writing a file.
	/// </summary>
	public class IOProgressEventArgs : EventArgs
	{
		/// <summary>
		/// Progress in percents [0..100].
		/// </summary>
		public float progress;
		/// <summary>
		/// Method that reports the progress.
		/// </summary>
		public MethodBase method;

		public IOProgressEventArgs(float progress, MethodBase method)
		{
			this.progress = progress;
			this.method = method;
		}
	}

	/// <summary>
	/// Abstract base of image files: a header and the image it describes.
	/// </summary>
	public abstract class ImageFile : JALTETORFile
	{
		/// <summary>
		/// Data type of pixel values in a file.
		/// </summary>
		public enum DataType
		{
			BIT1,
			BIT8_S,
			BIT8_U,
			BIT16_S,
			BIT16_U,
			BIT32_S,
			BIT32_U,
			FLT32,
			FLT64,
			VAXI16,
			VAXFL32,
			SUNI2,
			SUNI4,
			COLRGB
		}

		/// <summary>
		/// Handler of progress events of reading and writing.
		/// </summary>
		public delegate void IOProcessEventHandler(object sender, IOProgressEventArgs e);

		/// <summary>
		/// Format of the file.
		/// </summary>
		public FileType filetype;
		/// <summary>
		/// Header of the file.
		/// </summary>
		public ImageHeader header;
		/// <summary>
		/// Image data of the file.
		/// </summary>
		public Image image;

		/// <summary>
		/// Bytes taken by one pixel of the data type; a 1-bit pixel is counted as one byte.
		/// </summary>
		public static int BytesPerPixel(DataType datatype)
		{
			switch(datatype)
			{
				case DataType.BIT1:
				case DataType.BIT8_S:
				case DataType.BIT8_U:
					return 1;
				case DataType.BIT16_S:
				case DataType.BIT16_U:
				case DataType.VAXI16:
				case DataType.SUNI2:
					return 2;
				case DataType.COLRGB:
					return 3;
				case DataType.FLT64:
					return 8;
				default:
					return 4;
			}
		}

		/// <summary>
		/// Writes the image of this file.
		/// </summary>
		public override void WriteFile()
		{
			WriteFile(ref image);
		}

		/// <summary>
		/// Writes the header and the given image.
		/// </summary>
		public abstract void WriteFile(ref Image image);

		/// <summary>
		/// Reads the header of the file.
		/// </summary>
		public abstract ImageHeader ReadHeader();

		/// <summary>
		/// Writes one frame of the image data.
		/// </summary>
		public abstract void WriteFrame(ref Image image, int frame_No);

		/// <summary>
		/// Reads pixel data from the stream into data, starting at offset.
		/// </summary>
		public abstract void GetPixelData(ref Image data, int offset, Stream stream, IntLimits dim, DataType datatype, long position, float scale);

		/// <summary>
		/// Reads pixel data from the named file into data, starting at offset.
		/// </summary>
		public void GetPixelData(ref Image data, int offset, string filename, IntLimits dim, DataType datatype, long position, float scale)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				GetPixelData(ref data, offset, stream, dim, datatype, position, scale);
			}
		}

		/// <summary>
		/// Parameters for GetPixelData.
		/// </summary>
		public abstract PixelDataParameters GetParametersForPixelData();

		/// <summary>
		/// Reads a region of the image.
		/// </summary>
		public abstract void ReadSubImage(IntLimits region);
	}
}
