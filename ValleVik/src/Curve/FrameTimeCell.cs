using System;
using System.Globalization;

namespace ValleVik.Curve
{
	/// <summary>
	/// Time of one frame, the time column of TACTable. Depending on its type the frame has a start
	/// and an end time, a mid time, a start time or an end time; unset times are NaN.
	/// </summary>
	public class FrameTimeCell : TableCell
	{
		/// <summary>
		/// Which times of the frame are given.
		/// </summary>
		public enum FrameTimetype
		{
			START_END,
			MID,
			START,
			END,
			UNKNOWN
		}

		public FrameTimetype type;
		public double start_time;
		public double end_time;
		public double mid_time;

		public FrameTimeCell(FrameTimetype type)
		{
			this.type = type;
			start_time = Double.NaN;
			end_time = Double.NaN;
			mid_time = Double.NaN;
		}

		/// <summary>
		/// Compares the times the type uses: START_END by start time, then by end time; MID, START
		/// and END by their one time. NaN times equal each other.
		/// </summary>
		/// <exception cref="JALTETORTableCellException">If obj is not a FrameTimeCell of the same
		/// type.</exception>
		public override int CompareTo(object obj)
		{
			FrameTimeCell other = obj as FrameTimeCell;
			if (other == null || other.type != type)
				throw new JALTETORTableCellException("Cannot compare FrameTimeCell to other than FrameTimeCell of the same type.");
			switch (type)
			{
				case FrameTimetype.START_END:
					int result = start_time.CompareTo(other.start_time);
					return (result != 0) ? result : end_time.CompareTo(other.end_time);
				case FrameTimetype.START:
					return start_time.CompareTo(other.start_time);
				case FrameTimetype.END:
					return end_time.CompareTo(other.end_time);
				default:
					return mid_time.CompareTo(other.mid_time);
			}
		}

		public static bool operator ==(FrameTimeCell cell, FrameTimeCell cell2)
		{
			if ((object)cell == null || (object)cell2 == null) return ((object)cell == (object)cell2);
			return cell.Equals(cell2);
		}

		public static bool operator !=(FrameTimeCell cell, FrameTimeCell cell2)
		{
			return !(cell == cell2);
		}

		public static bool operator <(FrameTimeCell cell, FrameTimeCell cell2)
		{
			return cell.CompareTo(cell2) < 0;
		}

		public static bool operator >(FrameTimeCell cell, FrameTimeCell cell2)
		{
			return cell.CompareTo(cell2) > 0;
		}

		public static bool operator <=(FrameTimeCell cell, FrameTimeCell cell2)
		{
			return cell.CompareTo(cell2) <= 0;
		}

		public static bool operator >=(FrameTimeCell cell, FrameTimeCell cell2)
		{
			return cell.CompareTo(cell2) >= 0;
		}

		/// <summary>
		/// Returns a new cell of the same type with every time multiplied by the value.
		/// </summary>
		public static FrameTimeCell operator *(FrameTimeCell cell, double value)
		{
			FrameTimeCell result = new FrameTimeCell(cell.type);
			result.start_time = cell.start_time * value;
			result.end_time = cell.end_time * value;
			result.mid_time = cell.mid_time * value;
			return result;
		}

		/// <summary>
		/// Two cells are equal when they have the same type and the times of that type are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is FrameTimeCell) || (obj as FrameTimeCell).type != type)
				return false;
			return CompareTo(obj) == 0;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Tells if the frames overlap: START_END frames when their time ranges overlap, other
		/// types when their times are equal.
		/// </summary>
		public bool doOverlap(FrameTimeCell other)
		{
			if (type == FrameTimetype.START_END && other.type == FrameTimetype.START_END)
				return (start_time < other.end_time) && (other.start_time < end_time);
			return Equals(other);
		}

		/// <summary>
		/// Returns the times of the type, e.g. "1.5 - 2" for a START_END frame.
		/// </summary>
		public override string ToString()
		{
			switch (type)
			{
				case FrameTimetype.START_END:
					return start_time.ToString(CultureInfo.InvariantCulture) + " - " + end_time.ToString(CultureInfo.InvariantCulture);
				case FrameTimetype.START:
					return start_time.ToString(CultureInfo.InvariantCulture);
				case FrameTimetype.END:
					return end_time.ToString(CultureInfo.InvariantCulture);
				default:
					return mid_time.ToString(CultureInfo.InvariantCulture);
			}
		}
	}
}
