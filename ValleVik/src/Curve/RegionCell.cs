using System;
using System.Runtime.InteropServices;

namespace ValleVik.Curve
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(Ifile))]
    public class RegionCell : TableCell
    {
        /// <summary>
        /// Region as struct, which combines name and plane.
        /// </summary>
        public struct RegionStruct
        {
            /// <summary>
            /// Name of the table cell, mapped to unique region in the image.
            /// </summary>
            public string Name;
            /// <summary>
            /// Secondary name of the table cell, mapped to other unique region in the image.
            /// </summary>
            public string SecondaryName;
            /// <summary>
            /// Plane for the Y-axis parameterized regions.
            /// </summary>
            public string Plane;
            #region constructors
            /// <summary>
            /// All three parts are stored as given. Callers use "." for an unused part.
            /// </summary>
            public RegionStruct(string name, string Secondary_name, string plane)
            {
                this.Name = name;
                this.SecondaryName = Secondary_name;
                this.Plane = plane;
            }
            /// <summary>
            /// With only a name, the secondary name and plane are set to ".", which means unused.
            /// </summary>
            public RegionStruct(string name)
            {
                this.Name = name;
                this.SecondaryName = ".";
                this.Plane = ".";
            }
            #endregion
        }
        /// <summary>
        /// Picked up signal to noise value, which corresponds to region.
        /// </summary>
        public RegionStruct Region;
        /// <summary>
        /// Marker, if signal to noise value is being read.
        /// </summary>
        public bool SD;
        /// <summary>
        /// Confidence interval upper limit for the region.
        /// </summary>
        public double CL_upper;
        /// <summary>
        /// Confidence interval lower limit for the region.
        /// </summary>
        public double CL_lower;
        #region constructors
        public RegionCell(RegionStruct reg)
        {
            Region = reg;
            SD = false;
            // NaN means no confidence limit is set.
            CL_upper = double.NaN;
            CL_lower = double.NaN;
        }

        /// <summary>
        /// A default cell has "." in every region part, is not an SD cell and has no limits. Clone
        /// builds on this state.
        /// </summary>
        public RegionCell()
        {
            Region.Name = ".";
            Region.Plane = ".";
            Region.SecondaryName = ".";
            SD = false;
            CL_upper = double.NaN;
            CL_lower = double.NaN;
        }

        public override string ToString()
        {
            return Region.Name;
        }

        public RegionCell(RegionStruct reg, bool sd)
        {
            Region = reg;
            SD = sd;
            CL_upper = double.NaN;
            CL_lower = double.NaN;
        }

        public RegionCell(RegionStruct reg, bool sd, double cl_upper, double cl_lower)
        {
            Region = reg;
            SD = sd;
            CL_upper = cl_upper;
            CL_lower = cl_lower;
        }
        #endregion

        #region implementation of IDistinct
        /// <summary>
        /// Region parts are copied one by one into the new cell's own struct, so the clone keeps no
        /// link to this cell.
        /// </summary>
        public override TableCell Clone()
        {
            RegionCell c = new RegionCell();
            c.Region.Name = this.Region.Name;
            c.Region.SecondaryName = this.Region.SecondaryName;
            c.Region.Plane = this.Region.Plane;
            c.SD = this.SD;
            c.Value = this.Value;
            c.CL_lower = CL_lower;
            c.CL_upper = CL_upper;

            return c;
        }

        /// <summary>
        /// Two cells are equal only when the limits, the SD flag, the value and all three region
        /// parts match. The limits and the value are compared through DoubleCheck, not ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is RegionCell))
                return false;
            RegionCell other = obj as RegionCell;
            if (!DoubleCheck(CL_lower, other.CL_lower))
                return false;
            if (!DoubleCheck(CL_upper, other.CL_upper))
                return false;
            if (SD != other.SD)
                return false;
            if (!DoubleCheck(Value, other.Value))
                return false;
            if (!Region.Name.Equals(other.Region.Name))
                return false;
            if (!Region.SecondaryName.Equals(other.Region.SecondaryName))
                return false;
            if (!Region.Plane.Equals(other.Region.Plane))
                return false;

            return true;
        }

        /// <summary>
        /// The ordering uses the primary name alone. Cells that differ only in secondary name,
        /// plane, SD or value compare as 0 even though Equals returns false for them.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (!(obj is RegionCell))
                throw new JALTETORTableCellException("Cannot compare region_cell to other than region_cell.");
            return (string.Compare(this.Region.Name, (obj as RegionCell).Region.Name));
        }
        #endregion

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
