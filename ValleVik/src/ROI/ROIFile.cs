using System.Collections.Generic;

namespace ValleVik.ROI
{
	/// <summary>
	/// Formats of ROI files.
	/// </summary>
	public enum ROIFormat
	{
		/// <summary>
		/// Not known, for example before a file is read.
		/// </summary>
		Unknown,
		/// <summary>
		/// Imadeus ROI file (ImadeusROIFile).
		/// </summary>
		Imadeus
	}

	/// <summary>
	/// Abstract base of the ROI files. A file holds its VOIs and a header describing the image
	/// that the ROIs were drawn on.
	/// </summary>
	public abstract class ROIFile : JALTETORFile
	{
		/// <summary>
		/// Description of the image that the ROIs were drawn on.
		/// </summary>
		public struct Header_Field
		{
			/// <summary>
			/// Image file name.
			/// </summary>
			public string ImageFile;
			/// <summary>
			/// Raw image file name.
			/// </summary>
			public string RawImage;
			/// <summary>
			/// Name, for example the patient's.
			/// </summary>
			public string Name;
			/// <summary>
			/// Orientation of the image, for example "Transaxial".
			/// </summary>
			public string Orientation;
			/// <summary>
			/// Orientation as a number.
			/// </summary>
			public int Orient;
			/// <summary>
			/// Image width in pixels.
			/// </summary>
			public int Resolution_X;
			/// <summary>
			/// Image height in pixels.
			/// </summary>
			public int Resolution_Y;
			/// <summary>
			/// Number of planes.
			/// </summary>
			public int Resolution_Z;
			/// <summary>
			/// Voxel size in x (mm).
			/// </summary>
			public double VoxelDimension_X;
			/// <summary>
			/// Voxel size in y (mm).
			/// </summary>
			public double VoxelDimension_Y;
			/// <summary>
			/// Voxel size in z (mm).
			/// </summary>
			public double VoxelDimension_Z;
			/// <summary>
			/// True if the x-axis is flipped.
			/// </summary>
			public bool Flip_X;
			/// <summary>
			/// True if the y-axis is flipped.
			/// </summary>
			public bool Flip_Y;
			/// <summary>
			/// True if the z-axis is flipped.
			/// </summary>
			public bool Flip_Z;
			/// <summary>
			/// Origin in x.
			/// </summary>
			public int Ori_X;
			/// <summary>
			/// Origin in y.
			/// </summary>
			public int Ori_Y;
			/// <summary>
			/// Origin in z.
			/// </summary>
			public int Ori_Z;
			/// <summary>
			/// Comment.
			/// </summary>
			public string Comment;
		}

		/// <summary>
		/// The VOIs of the file.
		/// </summary>
		public List<VOI> VOIs;

		/// <summary>
		/// Header of the file.
		/// </summary>
		public Header_Field Header;

		/// <summary>
		/// Format of the file that was read.
		/// </summary>
		public ROIFormat ROIFileFormat;

		/// <summary>
		/// No file is given.
		/// </summary>
		protected ROIFile()
		{
			Init();
		}

		/// <summary>
		/// File name is given.
		/// </summary>
		/// <param name="filename">path of the file</param>
		protected ROIFile(string filename)
		{
			this.filename = filename;
			Init();
		}

		/// <summary>
		/// True if the file named by filename is in this class's format.
		/// </summary>
		public abstract bool CheckFormat();

		/// <summary>
		/// Reads the given file.
		/// </summary>
		/// <param name="filename">path of the file</param>
		public void ReadFile(string filename)
		{
			this.filename = filename;
			ReadFile();
		}

		/// <summary>
		/// Writes the given file.
		/// </summary>
		/// <param name="filename">path of the file</param>
		public void WriteFile(string filename)
		{
			this.filename = filename;
			WriteFile();
		}

		/// <summary>
		/// Empties the VOIs and the header. The file name and format are kept.
		/// </summary>
		protected void Init()
		{
			VOIs = new List<VOI>();
			Header = new Header_Field();
			Header.ImageFile = "";
			Header.RawImage = "";
			Header.Name = "";
			Header.Orientation = "";
			Header.Comment = "";
		}
	}
}
