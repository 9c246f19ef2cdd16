namespace ValleVik.Curve
{
	/// <summary>
	/// Time unit of a FIT file.
	/// </summary>
	public enum TimeUnit
	{
		Second,
		Minute
	}

	/// <summary>
	/// Converts FIT file time units to and from their text form.
	/// </summary>
	public static class FitTimeUnitConverter
	{
		private static readonly string[] names = { "sec", "min" };

		/// <summary>
		/// Returns the time unit of the text, "sec" or "min".
		/// </summary>
		/// <exception cref="TPCFITfileException">If the text names no time unit.</exception>
		public static TimeUnit Convert(string unit)
		{
			int i = System.Array.IndexOf(names, unit);
			if (i < 0) throw new TPCFITfileException("Unknown time unit: " + unit);
			return (TimeUnit)i;
		}

		/// <summary>
		/// Returns the text form of the time unit.
		/// </summary>
		public static string Convert(TimeUnit unit)
		{
			return names[(int)unit];
		}
	}
}
