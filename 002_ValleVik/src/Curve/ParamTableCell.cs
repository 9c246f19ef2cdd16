using System;

namespace ValleVik.Curve
{
	/// <summary>
	/// ParamTableCell derives normal TableCell by offering a means to specify function properties as extra 
	/// parameters in tables. This class is used reading in or writing out certain files. For example fdd file
	/// can save linear spline activity/time data in parametrized format like, [p1]*x + [p2] = y.
	/// </summary>
	public class ParamTableCell : TableCell
    {
        public double[] Parameters;

        public ParamTableCell(params double[] parameters)
        {
            this.Value = Double.NaN;
            // A null or empty argument leaves Parameters null.
            if (parameters != null && parameters.Length > 0)
            {
                Parameters = new double[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    Parameters[i] = parameters[i];
                }
            }
        }
        #region public methods

		/// <summary>
		/// Returns string. If there are no parameters, string is NaN, else it is the first parameter
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if(Parameters != null && Parameters.Length > 0)
                return Parameters[0].ToString();
            else 
                return Double.NaN.ToString();
		}

        public override TableCell Clone()
        {
            // The constructor copies the array, so the clone does not share Parameters with this
            // cell.
            ParamTableCell newCell =  new ParamTableCell(Parameters);
            newCell.Value = this.Value;

            return newCell;
        }

		/// <summary>
		/// Compares parameter table cells if they are equal. Checks only parameters not Value.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			if (!(obj is ParamTableCell))
			{
				return false;
			}

			ParamTableCell t  = (obj as ParamTableCell);

			if (Parameters == null && t.Parameters == null) 
				return true;
			if (Parameters == null || t.Parameters == null)
				return false;
			if (Parameters.Length != t.Parameters.Length ) 
				return false;

			for (int i = 0; i < Parameters.Length; ++i) 
			{ 
				if (!this.DoubleCheck(Parameters[i], t.Parameters[i])) 
				{ 
					return false; 
				}
			}

			return true;
		}

        public override int CompareTo(object obj)
        {
            if (!(obj is ParamTableCell))
                throw new JALTETORTableCellException("Cannot compare ParamTableCell to other than ParamTableCell.");

            // A null Parameters array, which the constructor leaves for an empty argument, counts
            // as having no parameters.
            if ((obj as ParamTableCell).Parameters == null || (obj as ParamTableCell).Parameters.Length == 0) return -1;

            // Only the first parameter is compared; a cell with parameters sorts before one
            // without.
            if (Parameters != null && Parameters.Length > 0)
                return Parameters[0].CompareTo((obj as ParamTableCell).Parameters[0]);
            else return 1;
        }

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}
        #endregion
    }
}
