/*
 * Wraps one double as a table cell, and a cell built without an argument holds NaN. The operators
 * compare a cell's Value with another cell or with a plain double. Only the cell-to-cell == and !=
 * accept null operands. Equals and GetHashCode go through DoubleCheck, so a NaN cell equals
 * another NaN cell, which the == operators don't allow. Multiplication builds a new cell, and the
 * virtual CompareTo and Clone let subclasses such as ParamTableCell change ordering and copying.
 */
using System;

namespace ValleVik.Curve
{
	/// <summary>
	/// Single numeric cell of table data.
	/// </summary>
	public class TableCell : IComparable
	{
		#region member declarations

		/*********************** member declarations ***********************/

		public double Value;

		#endregion

		#region constructors

		/*********************** constructors ***********************/
		
		public TableCell(double value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Copies only Value; tablecell must not be null, since it is dereferenced.
		/// </summary>
		public TableCell(TableCell tablecell)
		{
			this.Value = tablecell.Value;
		}

		public TableCell()
		{
			// NaN marks a missing value, which TACTable.getNrOfNA counts.
			this.Value = Double.NaN;
		}

		#endregion

		#region operators

		/********************** operators ***********************/
		public static bool operator !=(TableCell cell, double doubleValue)
		{
			if (cell.Value != doubleValue) return true;
			else return false;
		}

		/// <summary>
		/// Nulls are checked by reference first, so two nulls are equal; otherwise raw double ==
		/// applies, so two NaN cells are not equal here.
		/// </summary>
		public static bool operator ==(TableCell cell, TableCell cell2)
		{
			//this is not really what == operator should do, but well.
			if ((object)cell2 == null)
			{
				if ((object)cell == null) return true;
				else return false;
			}
			else if ((object)cell == null) return false;
			else if (cell.Value == cell2.Value) return true;
			else return false;
		}
		public static bool operator !=(TableCell cell, TableCell cell2)
		{
			if ((object)cell2 == null)
			{
				if ((object)cell == null) return false;
				else return true;
			}
			else if ((object)cell == null) return true;
			else if (cell.Value != cell2.Value) return true;
			else return false;
		}
		/// <summary>
		/// The double overloads read cell.Value directly, so a null cell throws
		/// NullReferenceException, and any comparison with NaN gives false.
		/// </summary>
		public static bool operator ==(TableCell cell, double doubleValue)
		{
			if (cell.Value == doubleValue) return true;
			else return false;
		}
		public static bool operator <(TableCell cell, double doubleValue)
		{
			if (cell.Value < doubleValue) return true;
			else return false;
		}
		public static bool operator >(TableCell cell, double doubleValue)
		{
			if (cell.Value > doubleValue) return true;
			else return false;
		}
		public static bool operator <=(TableCell cell, double doubleValue)
		{
			if (cell.Value <= doubleValue) return true;
			else return false;
		}
		public static bool operator >=(TableCell cell, double doubleValue)
		{
			if (cell.Value >= doubleValue) return true;
			else return false;
		}
		public static bool operator <=(TableCell cell, TableCell cell2)
		{
			if (cell.Value <= cell2.Value) return true;
			else return false;
		}
		public static bool operator >=(TableCell cell, TableCell cell2)
		{
			if (cell.Value >= cell2.Value) return true;
			else return false;
		}
		public static bool operator <(TableCell cell, TableCell cell2)
		{
			if (cell.Value < cell2.Value) return true;
			else return false;
		}
		public static bool operator >(TableCell cell, TableCell cell2)
		{
			if (cell.Value > cell2.Value) return true;
			else return false;
		}

		public static explicit operator double (TableCell cell) 
		{
			return cell.Value;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is TableCell))
				return false;
			
			return this.DoubleCheck(Value, (obj as TableCell).Value);
		}

		public override int GetHashCode()
		{
			// Uses the value hash; all NaN cells share one hash, matching Equals.
			if (Double.IsNaN(Value)) return 0;
			return Value.GetHashCode();
		}

		/// <summary>
		/// Example: (NaN, NaN) gives true, (NaN, 1) gives false, (2, 2) gives true.
		/// </summary>
		protected bool DoubleCheck(double first, double second)
		{
			if (Double.IsNaN(first) && Double.IsNaN(second)) return true;
			if (Double.IsNaN(first) || Double.IsNaN(second)) return false;
			return (first == second);
		}

		/// <summary>
		/// Returns a new cell and leaves the operand unchanged, so x *= f stores a new cell in x;
		/// for example, 3 * 2 gives a new cell holding 6.
		/// </summary>
		public static TableCell operator*(TableCell cell, double value)
		{
			return new TableCell(cell.Value * value);
		}

		#endregion

		#region methods

		/******************* methods *****************************/

		public virtual int CompareTo(object obj)
		{
			// A null argument also fails this test and throws. double.CompareTo sorts NaN before
			// every number and treats two NaN values as equal.
			if (!(obj is TableCell))
				throw new JALTETORTableCellException("Cannot compare TableCell to other than TableCell.");

			return this.Value.CompareTo((obj as TableCell).Value);
		}

		public virtual TableCell Clone()
		{
			// Writes a trace line to the console on every call.
			Console.WriteLine("tablecell clone");
			return new TableCell(Value);
		}

		#endregion
	}
}
