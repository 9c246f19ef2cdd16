using System;
using System.Collections.Generic;

namespace ValleVik.Curve
{
	/// <summary>
	/// Orders TACs by a field of their curve headers, ignoring case; used by
	/// RegionalTACTable.SortColumns and RegionalTACTable.Find.
	/// </summary>
	public class DFTTACComparer : IComparer<TAC>
	{
		/// <summary>
		/// Header field that is compared.
		/// </summary>
		public enum CompareField
		{
			CurveName
		}

		public CompareField field;

		/// <summary>
		/// Compares curve names.
		/// </summary>
		public DFTTACComparer() : this(CompareField.CurveName)
		{
		}

		public DFTTACComparer(CompareField field)
		{
			this.field = field;
		}

		public int Compare(TAC x, TAC y)
		{
			return string.Compare(x.Header.curveName, y.Header.curveName, true);
		}
	}
}
