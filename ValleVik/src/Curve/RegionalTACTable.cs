using System;
using System.Collections.Generic;

namespace ValleVik.Curve
{
	/// <summary>
	/// TACTable with a curve header (region name, secondary name, plane, size) for each column.
	/// </summary>
	public class RegionalTACTable : TACTable
	{
		/// <summary>
		/// Header of each column, in column order.
		/// </summary>
		public List<CurveHeader> curveheader = new List<CurveHeader>();

		public RegionalTACTable()
		{
		}

		public RegionalTACTable(FrameTimeCell[] frames) : base(frames)
		{
		}

		/// <summary>
		/// Takes the frame times, time type and unit of the source, but none of its columns.
		/// </summary>
		public RegionalTACTable(TACTable source) : base(source.GetTimeCells())
		{
			timetype = source.timetype;
			unit = source.unit;
		}

		#region Column methods

		public override void AddColumn()
		{
			base.AddColumn();
			curveheader.Add(new CurveHeader());
		}

		public override void AddColumn(TableCell[] data)
		{
			base.AddColumn(data);
			curveheader.Add(new CurveHeader());
		}

		public override void AddColumn(FrameTimeCell[] times, TableCell[] data)
		{
			base.AddColumn(times, data);
			curveheader.Add(new CurveHeader());
		}

		public override void AddColumn(params double[] data)
		{
			base.AddColumn(data);
			curveheader.Add(new CurveHeader());
		}

		/// <summary>Adds the curve as the last column.</summary>
		public void AddColumn(TAC tac)
		{
			if (tac == null) throw new TPCTACTableException("AddColumn: TAC can't be null.");
			base.AddColumn(tac.ToArray());
			curveheader.Add(tac.Header);
		}

		/// <summary>Inserts the curve as column index [0..columns].</summary>
		public void AddColumnAt(int index, TAC tac)
		{
			if (tac == null) throw new TPCTACTableException("AddColumnAt: TAC can't be null.");
			if (index < 0 || index > columns) throw new TPCTACTableException("AddColumnAt: Index out of bounds: " + index);
			base.AddColumn(tac.ToArray());
			table.Columns[table.Columns.Count - 1].SetOrdinal(index + 1);
			curveheader.Insert(index, tac.Header);
		}

		public override void DeleteColumn(int index)
		{
			base.DeleteColumn(index);
			curveheader.RemoveAt(index);
		}

		/// <summary>Returns column index [0..] as a curve with its header.</summary>
		public new TAC GetColumn(int index)
		{
			TableCell[] cells = base.GetColumn(index);
			return new TAC(curveheader[index], cells);
		}

		/// <summary>Replaces column index [0..] with the curve and its header.</summary>
		public void ReplaceColumn(int index, TAC tac)
		{
			if (tac == null) throw new TPCTACTableException("ReplaceColumn: TAC can't be null.");
			base.ReplaceColumn(index, tac.ToArray());
			curveheader[index] = tac.Header;
		}

		/// <summary>Orders the columns with the comparer.</summary>
		public void SortColumns(IComparer<TAC> comparer)
		{
			if (comparer == null) throw new TPCTACTableException("SortColumns: Comparer can't be null.");
			List<TAC> tacs = new List<TAC>();
			for (int k = 0; k < columns; k++)
				tacs.Add(GetColumn(k));
			tacs.Sort(comparer);
			for (int k = 0; k < columns; k++)
				ReplaceColumn(k, tacs[k]);
		}

		/// <summary>
		/// Returns the curves whose header the comparer finds equal to a header named by the key.
		/// </summary>
		public List<TAC> Find(string key, DFTTACComparer comparer)
		{
			if (key == null || comparer == null) throw new TPCTACTableException("Find: Key and comparer can't be null.");
			TAC keytac = new TAC();
			keytac.Header.curveName = key;
			List<TAC> result = new List<TAC>();
			for (int k = 0; k < columns; k++)
			{
				if (comparer.Compare(GetColumn(k), keytac) == 0)
					result.Add(GetColumn(k));
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Clones the table with its headers.
		/// </summary>
		public new RegionalTACTable Clone()
		{
			RegionalTACTable n = new RegionalTACTable(this);
			for (int k = 0; k < columns; k++)
			{
				CurveHeader h = curveheader[k];
				n.AddColumn(new TAC(new CurveHeader(h.curveName, h.secondaryName, h.plane, h.size), base.GetColumn(k)));
			}
			return n;
		}

		/// <summary>
		/// Tables are equal when TACTable.Equals holds and their headers are equal.
		/// </summary>
		public static bool Equals(RegionalTACTable first, RegionalTACTable second)
		{
			if (!TACTable.Equals(first, second)) return false;
			for (int k = 0; k < first.columns; k++)
			{
				if (!first.curveheader[k].Equals(second.curveheader[k])) return false;
			}
			return true;
		}
	}
}
