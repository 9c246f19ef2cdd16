using System;
using System.Collections.Generic;

namespace ValleVik.Image
{
	/// <summary>
	/// General image header: the common properties as fields, and any format-specific value
	/// under its key.
	/// </summary>
	public class ImageHeader
	{
		/// <summary>
		/// Format-specific values by key.
		/// </summary>
		private Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// Image dimensions.
		/// </summary>
		public IntLimits dim = new IntLimits();
		/// <summary>
		/// Data type of the pixel data in file.
		/// </summary>
		public ImageFile.DataType datatype = ImageFile.DataType.FLT32;
		/// <summary>
		/// Unit of the pixel values.
		/// </summary>
		public Data_unit dataunit = Data_unit.Unknown;
		/// <summary>
		/// Image modality.
		/// </summary>
		public ImageModality modality = ImageModality.Unknown;
		public string description = "";
		public string patientID = "";
		public string patient_name = "";
		/// <summary>
		/// Voxel size.
		/// </summary>
		public Voxel siz = new Voxel(1, 1, 1);

		public ImageHeader()
		{
		}

		/// <summary>
		/// Copy constructor; the keyed values themselves are shared.
		/// </summary>
		public ImageHeader(ImageHeader header)
		{
			values = new Dictionary<string, object>(header.values);
			dim = new IntLimits(header.dim);
			datatype = header.datatype;
			dataunit = header.dataunit;
			modality = header.modality;
			description = header.description;
			patientID = header.patientID;
			patient_name = header.patient_name;
			siz = header.siz;
		}

		/// <summary>
		/// Voxel size in x.
		/// </summary>
		public float sizex
		{
			get { return (float)siz.x; }
		}

		/// <summary>
		/// Voxel size in y.
		/// </summary>
		public float sizey
		{
			get { return (float)siz.y; }
		}

		/// <summary>
		/// Voxel size in z.
		/// </summary>
		public float sizez
		{
			get { return (float)siz.z; }
		}

		/// <summary>
		/// Sets the value of the key, replacing any earlier one.
		/// </summary>
		public void Add(string key, object value)
		{
			values[key] = value;
		}

		/// <summary>
		/// Value of the key.
		/// </summary>
		/// <exception cref="JALTETORException">if the key is not in the header</exception>
		public object GetValue(string key)
		{
			if(!values.ContainsKey(key))
				throw new JALTETORException("Key [" + key + "] is not in the header");
			return values[key];
		}

		/// <summary>
		/// Value of the key; reading a key that is not in the header throws.
		/// </summary>
		public object this[string key]
		{
			get { return GetValue(key); }
			set { Add(key, value); }
		}
	}

	/// <summary>
	/// Header of an image with time frames.
	/// </summary>
	public class DynamicImageHeader : ImageHeader
	{
		/// <summary>
		/// Injection time.
		/// </summary>
		public DateTime dose_start_time;
		/// <summary>
		/// Radiopharmaceutical.
		/// </summary>
		public string radiopharma = "";
		/// <summary>
		/// Injected dose.
		/// </summary>
		public float injected_dose;
		/// <summary>
		/// Isotope.
		/// </summary>
		public Isotope_enumerator isotope = Isotope_enumerator.No_isotope;

		public DynamicImageHeader()
		{
		}

		/// <summary>
		/// Copy constructor; the dynamic fields are copied too when the source has them.
		/// </summary>
		public DynamicImageHeader(ImageHeader header)
			: base(header)
		{
			DynamicImageHeader dynamic = header as DynamicImageHeader;
			if(dynamic != null)
			{
				dose_start_time = dynamic.dose_start_time;
				radiopharma = dynamic.radiopharma;
				injected_dose = dynamic.injected_dose;
				isotope = dynamic.isotope;
			}
		}

		/// <summary>
		/// Number of time frames, the size of the fourth dimension.
		/// </summary>
		public int dimt
		{
			get { return dim.GetDimension(3); }
		}

		/// <summary>
		/// Number of time frames.
		/// </summary>
		public int frames
		{
			get { return dimt; }
		}
	}
}
