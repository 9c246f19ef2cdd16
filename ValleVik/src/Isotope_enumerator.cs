namespace ValleVik
{
	/// <summary>
	/// Isotopes known to Isotope.
	/// </summary>
	public enum Isotope_enumerator
	{
		C11,
		O14,
		O15,
		F18,
		Ge68,
		Ga68,
		Br75,
		Br76,
		Cu62,
		Cu64,
		Fe52,
		N13,
		Na22,
		Br82,
		Zn62,
		I124,
		No_isotope
	}
}
