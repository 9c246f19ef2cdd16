using System;
using System.Collections.Generic;
using System.Text;

namespace ValleVik
{
	/// <summary>
	/// Lower and upper limit of each dimension. The lower limit is inclusive and the upper limit
	/// exclusive, so the limits [0,4[ cover the indexes 0..3.
	/// </summary>
	public class Limits
	{
		/// <summary>
		/// Selects the lower or the upper limit of a dimension.
		/// </summary>
		public enum Limit
		{
			LOW = 0,
			HIGH = 1
		}

		/// <summary>
		/// Lower limit of each dimension.
		/// </summary>
		protected List<double> low = new List<double>();
		/// <summary>
		/// Upper limit of each dimension.
		/// </summary>
		protected List<double> high = new List<double>();

		/// <summary>
		/// Number of dimensions.
		/// </summary>
		public int Length
		{
			get { return low.Count; }
		}

		/// <summary>
		/// Adds a new dimension after the existing ones.
		/// </summary>
		/// <param name="low">lower limit</param>
		/// <param name="high">upper limit</param>
		public void AddLimit(double low, double high)
		{
			this.low.Add(low);
			this.high.Add(high);
		}

		/// <summary>
		/// Returns the lower or upper limit of the given dimension (0-based).
		/// </summary>
		public double GetLimit(int dimension, Limit limit)
		{
			return limit == Limit.LOW ? low[dimension] : high[dimension];
		}

		/// <summary>
		/// Sets the lower or upper limit of the given dimension (0-based).
		/// </summary>
		public void SetLimit(int dimension, Limit limit, double value)
		{
			if(limit == Limit.LOW) low[dimension] = value;
			else high[dimension] = value;
		}

		/// <summary>
		/// Limits are equal when they have the same number of dimensions and the same values.
		/// </summary>
		public static bool operator ==(Limits a, Limits b)
		{
			if(object.ReferenceEquals(a, b)) return true;
			if((object)a == null || (object)b == null) return false;
			if(a.Length != b.Length) return false;
			for(int i = 0; i < a.Length; i++)
			{
				if(a.low[i] != b.low[i] || a.high[i] != b.high[i]) return false;
			}
			return true;
		}

		public static bool operator !=(Limits a, Limits b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return (obj is Limits) && this == (Limits)obj;
		}

		public override int GetHashCode()
		{
			int hash = Length;
			for(int i = 0; i < Length; i++) hash = hash * 31 + low[i].GetHashCode() * 17 + high[i].GetHashCode();
			return hash;
		}

		/// <summary>
		/// Limits as text, for example "[0..4[ [0..3[".
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			for(int i = 0; i < Length; i++)
			{
				if(i > 0) builder.Append(" ");
				builder.Append("[" + low[i] + ".." + high[i] + "[");
			}
			return builder.ToString();
		}
	}
}
