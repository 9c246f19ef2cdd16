namespace ValleVik.Curve
{
	/// <summary>
	/// Converts data units to and from their text form and gives the factors between them.
	/// </summary>
	public static class UnitConverter
	{
		/// <summary>
		/// Units in the order of their text forms and of their sizes in Bq/ml.
		/// </summary>
		private static readonly Data_unit[] units = { Data_unit.Unknown, Data_unit.Undefined, Data_unit.BQ_per_ML, Data_unit.KBQ_per_ML, Data_unit.MBQ_per_ML, Data_unit.NCI_per_ML };
		private static readonly string[] names = { ".", "undefined", "Bq/ml", "kBq/ml", "MBq/ml", "nCi/ml" };
		private static readonly double[] bq_per_ml = { double.NaN, double.NaN, 1.0, 1.0e3, 1.0e6, 37.0 };

		/// <summary>
		/// Returns the unit named by the text (case ignored), or Data_unit.Unknown if the text names
		/// none.
		/// </summary>
		/// <param name="unit">unit text, e.g. "kBq/ml"</param>
		public static Data_unit CreateDataUnit(string unit)
		{
			for (int i = 0; i < names.Length; i++)
			{
				if (string.Compare(names[i], unit, true) == 0) return units[i];
			}
			return Data_unit.Unknown;
		}

		/// <summary>
		/// Returns the text form of the unit, "." for Data_unit.Unknown.
		/// </summary>
		public static string ConvertToString(Data_unit unit)
		{
			return names[System.Array.IndexOf(units, unit)];
		}

		/// <summary>
		/// Returns the factor that turns values in one unit into values in the other, e.g. 1e6
		/// from MBq/ml to Bq/ml.
		/// </summary>
		/// <exception cref="TPCTACTableException">If either unit is unknown or undefined.</exception>
		public static double GetConversionFactor(Data_unit from, Data_unit to)
		{
			double factor = bq_per_ml[System.Array.IndexOf(units, from)] / bq_per_ml[System.Array.IndexOf(units, to)];
			if (double.IsNaN(factor))
				throw new TPCTACTableException("GetConversionFactor: Cannot convert a null (unknown or undefined) unit.");
			return factor;
		}
	}
}
