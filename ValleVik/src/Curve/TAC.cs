using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ValleVik.Curve
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfacesAttribute(typeof(Ifile))]
    public class TAC
    {
        //
        // The header is public for easy access.
        // 
        public CurveHeader Header;

        /// <summary>
        /// cells is the data object, which are simply stored as a list.
        /// </summary>
        protected List<TableCell> cells;

        /// <summary>
        /// I'm going to construct all of my sections empty since I don't really
        /// know any other sane way of doing it.
        /// </summary>
        public TAC()
        {
            cells = new List<TableCell>();
            Header = new CurveHeader();
        }

        /// <summary>
        /// Removes the cells only; the header is left in place.
        /// </summary>
        public void Clear()
        {
            cells.Clear();
        }

        public void Add(TableCell cell)
        {
            cells.Add(cell);
        }

        /// <summary>
        /// Constructor for complete input.
        /// </summary>
        public TAC(CurveHeader curh, TableCell[] tcells)
        {
            if (tcells == null)
            {
                throw new TPCTACTableException("TAC: Input data can't be null.");
            }
            
            if(curh == null)
            {
                Header = new CurveHeader();
            }
            else
            {
                Header = curh;
            }
            cells = new List<TableCell>();
            // Each cell is rebuilt from its Value alone, so a RESCell in the input comes out as a
            // plain TableCell with no SD or confidence limits. Later changes to the input array's
            // cells do not reach this TAC.
            foreach (TableCell tc in tcells)
            {
                TableCell copy = new TableCell();
                copy.Value = tc.Value;
                cells.Add(copy);
            }
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public TAC(TAC cc)
        {
            if (cc == null)
            {
                throw new TPCTACTableException("TAC: Input data can't be null.");
            }
            SetData(cc);
        }

        public void SetData(TAC cc)
        {
            // The header is shared by reference, not copied, so editing the header of either TAC
            // changes both.
            Header = cc.Header;
            // This check runs after Header has already been replaced, so a throw here leaves this
            // TAC with the new header and its old cells.
            if (cc.cells == null)
            {
                throw new TPCTACTableException("TAC: Input data can't be null.");
            }
            cells = new List<TableCell>();
            // Same flattening as the array constructor: only Value survives the copy, so RESCell
            // deviation and limits are dropped.
            foreach (TableCell tc in cc.cells)
            {
                TableCell copy = new TableCell();
                copy.Value = tc.Value;
                cells.Add(copy);
            }
        }

        /// <summary>
        /// Returns all the values in the TAC as doubles. Strips out everything else.
        /// </summary>
        public double[] GetValues()
        {
            List<double> values = new List<double>();
            for (int i = 0; i < cells.Count; i++)
            {
                values.Add(cells[i].Value);
            }
            return values.ToArray();
        }

        /// <summary>
        /// Null TACs throw rather than compare unequal. Cells are compared by Value only, in order,
        /// with exact double equality. By that rule NaN never equals NaN, and any two lists of
        /// different lengths are unequal.
        /// </summary>
        public static bool Equals(TAC first, TAC second)
        {
            if (first == null || second == null)
            {
                throw new TPCTACTableException("Cannot compare TACs. (Null reference)");
            }

            if (first.cells.Count != second.cells.Count)
            {
                return false;
            }

            if (first.cells != null && second.cells != null)
            {
                if (first.cells.Count != second.cells.Count)
                {
                    return false;
                }
                for (int i = 0; i < first.cells.Count; i++)
                {
                    if (first.cells[i].Value != second.cells[i].Value)
                    {
                        return false;
                    }
                }
            }

            // Holding a header on one side only makes the TACs unequal; two null headers count as
            // a match.
            if (first.Header != null || second.Header != null)
            {
                if (first.Header != null && second.Header != null)
                {
                    if (!first.Header.Equals(second.Header))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            //else they are both null, which is perfectly fine
            return true;
        }

        /// <summary>
        /// Each element comes from TableCell's own double conversion, not from reading Value
        /// directly, so the two can differ if that conversion does more than return Value. A null t
        /// throws before any work.
        /// </summary>
        static public explicit operator double[](TAC t)
        {
            int count = t.cells.Count;
            double[] values = new double[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = (double)t.cells[i];
            }
            return values;
        }

        /// <summary>
        /// Read-only indexer; an index outside 0..Length-1 throws from the list.
        /// </summary>
        public TableCell this[int i]
        {
            get { return this.cells[i]; }
        }
        /// <summary>
        /// The new TAC gets a fresh empty header and value-only copies of the cells. A null array
        /// raises TPCTACTableException from the constructor.
        /// </summary>
        static public explicit operator TAC(TableCell[] list)
        {
            return new TAC(new CurveHeader(), list);
        }

        public int Length
        {
            get { return this.cells.Count; }
        }

        /// <summary>
        /// The header text comes first, then one value per line, each ending in "\n". An empty TAC
        /// yields the header text alone.
        /// </summary>
        public override string ToString()
        {
            string ret = "";
            if (Header != null)
                ret = Header.ToString();
            foreach (TableCell c in cells)
                ret += c.Value.ToString() + "\n";
            return ret;
        }

        /// <summary>
        /// The returned array holds the same cell objects as this TAC, so changing a cell through
        /// it changes the TAC.
        /// </summary>
        public TableCell[] ToArray() { return cells.ToArray(); }
    }

    /// <summary>
    /// A cell that can carry a standard deviation and confidence limits alongside its value. Any of
    /// those left unset stays NaN.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfacesAttribute(typeof(Ifile))]
    public class RESCell : TableCell
    {
        public double SD;
        public double CL_upper;
        public double CL_lower;

        /// <summary>
        /// The basic constructor for an RESCell. Used like a standard TableCell if the standard deviation or CLs are not needed.
        /// </summary>
        /// <param name="value">Double representation of the RESCell's contents.</param>
        public RESCell(double value)
        {
            Value = value;
            SD = double.NaN;
            CL_upper = double.NaN;
            CL_lower = double.NaN;
        }

        /// <summary>
        /// This constructor will be called when only a standard deviation is available and confidence levels not needed.
        /// </summary>
        /// <param name="value">The main value of the RESCell.</param>
        /// <param name="sd">Standard Deviation value.</param>
        public RESCell(double value, double sd)
        {
            Value = value;
            SD = sd;
            CL_lower = double.NaN;
            CL_upper = double.NaN;
        }

        /// <summary>
        /// This constructor will be called when both confidence limits are available.
        /// </summary>
        /// <param name="value">The main value of the RESCell.</param>
        /// <param name="cl_upper">Upper confidence limit.</param>
        /// <param name="cl_lower">Lower confidence limit.</param>
        public RESCell(double value, double cl_upper, double cl_lower)
        {
            Value = value;
            SD = double.NaN;
            CL_upper = cl_upper;
            CL_lower = cl_lower;
        }

        /// <summary>
        /// All four fields are compared through DoubleCheck, so how NaN or near-equal values are
        /// treated depends on that helper. A plain TableCell is never equal to a RESCell here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is RESCell))
            {
                return false;
            }
            RESCell res = obj as RESCell;

            if (!DoubleCheck(CL_lower, res.CL_lower)) { return false; }
            if (!DoubleCheck(CL_upper, res.CL_upper)) { return false; }
            if (!DoubleCheck(Value, res.Value)) { return false; }
            if (!DoubleCheck(SD, res.SD)) { return false; }

            return true;
        }

        /// <summary>
        /// Returns a clone of the RESCell.
        /// </summary>
        public override TableCell Clone()
        {
            // Unlike the TAC copies, this keeps SD and both limits.
            return new RESCell(Value) { CL_lower = this.CL_lower, CL_upper = this.CL_upper, SD = this.SD };
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// The hash is taken from the base class while Equals uses all four fields, so two RESCells
        /// that differ only in SD or limits can still share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
