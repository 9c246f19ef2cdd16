using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.InteropServices;

namespace ValleVik.Curve
{
    /// <summary>
    /// The ParameterTable is a representation of the section containing parameters 
    /// within a curve- or bld file.
    /// And internal member, derived from the System.Data.DataTable class,
    /// gives allows the system to represent a table structure.
    /// <para>
    /// It also contains two inner classes, Regions and Parameters, to allow
    /// the user to access the parameters in a coherent manner.
    /// </para>
    /// </summary>
    [ComSourceInterfaces(typeof(Ifile))]
	[ClassInterface(ClassInterfaceType.AutoDual)]
    [Serializable]
    public class ParameterTable
    {

        /// <summary>
        /// Reference to internal DataTable.
        /// </summary>
        protected DataTable table;

        
        /// <summary>
        /// Allows access and manipulation operations on parameters in the table.
        /// </summary>
        public Parameters_class Parameters;


        /// <summary>
        /// Allows access and manipulation operations on regions in the table.
        /// </summary>
        public Regions_class Regions;

        private List<string> parameter_units;

        /// <summary>
        /// Get or set the units of parameters in this table.
        /// </summary>
        public string[] Parameter_Units
        {
            get
            {
                // The units stay null unless set through the property or through the name-and-unit
                // constructor.
                if (parameter_units == null)
                {
                    return null;
                }
                // A copy is returned, so changing the array does not change the stored units.
                return parameter_units.ToArray();
            }
            set
            {
                // A null value throws from the List constructor, so the units can only be cleared
                // back to null through the constructors that leave them unset.
                parameter_units = new List<string>( value );
            }
        }
		
        /// <summary>
        /// Creates a ParameterTable instance without any structure. 
        /// </summary>
        public ParameterTable()
        {
            init();
        }

        /// <summary>
        /// Creates a ParameterTable instance without any structure and
        /// and initializes the structure according to the regions specified.
        /// </summary>
        public ParameterTable(params RegionCell[] RegionHeaders)
        {
            init();

            foreach (RegionCell cell in RegionHeaders)
            {
                Regions.Add(cell);
            }
        }
        
        /// <summary>
        /// Creates a ParameterTable instance along with the structure
        /// of the parameters.
        /// </summary>
        /// <param name="param_names">parameter names used to create the co0lumns of the table.</param>
        /// <param name="units">unit of each parameter.</param>
        public ParameterTable(string[] param_names, string[] units )
        {
            // The names and units are paired by position, so both arrays must have the same
            // length. The check runs before init, so a mismatch leaves no partly built table.
            if (param_names.Length != units.Length)
            {
                throw new JALTETORCurveFileException("Number of parameter names " + param_names.Length + " does not match length of unit types " + units.Length );
            }
            init();

            this.Parameters.Add(param_names);
            // The unit list is kept separately from the DataTable. Removing a parameter removes its
            // unit, but adding, renaming or sorting parameters does not update it, so its order can
            // drift away from the column order.
            this.parameter_units = new List<string>(units);

        }

        /// <summary>
        /// Creates a ParameterTable instance along with the structure
        /// of the parameters.
        /// </summary>
        /// <param name="param_names">parameter names used to create the columns of the table.</param>
        public ParameterTable(params string[] param_names)
        {
            init();
            this.Parameters.Add(param_names);
        }

        /// <summary>
        /// Creates a new ParameterTable instance with the same region
        /// headers as the source, but with no parameters.
        /// </summary>
        /// <param name="source_structure">Table whose region headers are copied.</param>
        public ParameterTable(ParameterTable source_structure )
        {
            init();


            // Only the region headers are copied, into new rows of this table. The parameter cells
            // of the source are not carried over, and the header objects themselves are shared,
            // not cloned.
            for (int r = 0; r < source_structure.Regions.Count; r++)
            {
                DataRow row = table.NewRow();
                row[0] = source_structure.Regions.GetHeader(r);
                table.Rows.Add(row);
            }
        }

        private void init()
        {

            // The ref parameters cannot take "this" directly, so a local copy of the reference is
            // passed. Both helpers then share this same parent.
            ParameterTable tab = this;
            this.Parameters = new Parameters_class( ref tab );
            this.Regions = new Regions_class(ref tab);
            // The DataTable is created after the two helper objects. This still works because they
            // only hold the parent and read its table field lazily on each call.
            table = new DataTable();

            // The region header is always column 0 and is typed as RegionCell. Every parameter
            // column added later is typed as TableCell, which is why all parameter access adds 1
            // to the column index.
            DataColumn col = new DataColumn("Region", System.Type.GetType("ValleVik.Curve.RegionCell"));
            table.Columns.Add(col);
        }

        /// <summary>
        /// Getter and setter for a specific TableCell in the table.
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <returns>The TableCell at specified coordinates</returns>
        public TableCell this[int x, int y]
        {
            get
            {
                if (x >= table.Columns.Count - 1 || x < 0)
                {
                    throw new JALTETORParameterTableException("this[x,y]: Index out of bounds.");
                }

                if (y >= table.Rows.Count || y < 0)
                {
                    throw new JALTETORParameterTableException("this[x,y]: Index out of bounds.");
                }

                // Column 0 of the DataTable always holds the region header, so parameter x lives
                // at column x + 1; the bound check above uses Columns.Count - 1 for the same
                // reason.
                return table.Rows[y][x + 1] as TableCell;
            }
            set
            {

                if (x >= table.Columns.Count - 1 || x < 0)
                {
                    throw new JALTETORParameterTableException("this[x,y]: Index out of bounds.");
                }

                if (y >= table.Rows.Count || y < 0)
                {
                    throw new JALTETORParameterTableException("this[x,y]: Index out of bounds.");
                }
                table.Rows[y][x + 1] = value;
            }
        }


        /// <summary>
        /// Pads with spaces to the right in order to give the string the specified length.
        /// </summary>
        /// <param name="input">The string to extend.</param>
        /// <param name="length">How long the string should be.</param>
        /// <returns>An extended string</returns>
        protected string FixStr(string input, int length)
        {
            if (input == null)
            {
                return new string(' ', length);
            }
            // n is the number of missing characters. For example, "Ktrans" with length 12 gives n
            // = 6 and six spaces appended, while a 15-character name is cut to its first 12.
            int n = length - input.Length;
            if (n < 0)
            {
                return input.Substring(0, length);
            }
            else if (n == 0)
            {
                return input;
            }
            else
            {
                return input.PadRight(input.Length + n, ' ');
            }
        }

        /// <summary>
        /// Tests if the structure of the Parameter table is equal with the object specified.
        /// </summary>
        /// <param name="obj">Object to be compared with</param>
        /// <returns>True if structures are identical.</returns>
        public  override bool Equals(object obj)
        {
 	        if (!(obj is ParameterTable))
            {
                return false;
            }

            ParameterTable other = obj as ParameterTable;

            if (this.Regions.Count != other.Regions.Count)
            {
                return false;
            }

            if (this.Parameters.Count != other.Parameters.Count)
            {
                return false;
            }

            for (int i = 0; i < this.Parameters.Count; i++)
            {
                if (!this.table.Columns[i + 1].ColumnName.Equals(other.table.Columns[i + 1].ColumnName))
                {
                    return false;
                }
            }

            for (int r = 0; r < this.Regions.Count; r++)
                for (int c = 0; c < this.Parameters.Count + 1; c++)
            {
                if (!this.table.Rows[r][c].Equals(other.table.Rows[r][c]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Outputs the contents of the ParameterTable instance to the console.
        /// </summary>
        public void WriteToSTDOut()
        {
            Console.WriteLine(this.ToString());
        }

        /// <summary>
        /// Outputs all rows, columns and cells in a textual representation. 
        /// </summary>
        /// <returns>A text representing this table.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            for (int c = 0; c < this.table.Columns.Count; c++)
            {
                    // Every column, including "Region", is printed as a fixed 12-character field.
                    // Longer names and values are cut, so the text output can lose information.
                    sb.Append(FixStr(this.table.Columns[c].ColumnName, 12));
            }

            sb.Append("\n");

            for (int r = 0; r < this.table.Rows.Count; r++)
            {
                for (int c = 0; c < this.table.Columns.Count; c++)
                {
                    // An empty cell is stored as DBNull, which prints as an empty string and comes
                    // out as 12 spaces.
                    sb.Append(FixStr(this.table.Rows[r][c].ToString(), 12));
                }
                sb.Append("\n");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets a hash code for this object.
        /// </summary>
        /// <returns>A hash code</returns>
        public override int GetHashCode()
        {
            // Equals is overridden but the hash is not tied to content, so two tables that are
            // equal can hash differently. Avoid using tables as keys in hashed collections.
            return base.GetHashCode();
        }

        /// <summary>
        /// Provides the Parameter functionality of ParameterTable.
        /// </summary>
        [ComSourceInterfaces(typeof(Ifile))]
	    [ClassInterface(ClassInterfaceType.AutoDual)]
        [Serializable]
        public class Parameters_class
        {
            private ParameterTable parent;

            /// <summary>
            /// Creates a new instance of this class,
            /// with a reference linking it to a specified ParameterTable.
            /// </summary>
            /// <param name="tab"> The ParameterTable this instance is "parent" of.</param>
            public Parameters_class(ref ParameterTable tab)
            {
                this.parent = tab;
            }

            /// <summary>
            /// Gets the number of parameters present in the parent ParameterTable.
            /// </summary>
            /// <value>The number of parameters</value>
            public int Count
            {
                get
                {
                    return this.parent.table.Columns.Count - 1;
                }
            }

            /// <summary>
            /// Gets or sets the cell at the given parameter and region index. 
            /// Indexes are zero-based.
            /// </summary>
            /// <param name="param_index">Parameter index</param>
            /// <param name="region_index">Region index</param>
            /// <returns>The cell at specified coordinates.</returns>
            public TableCell this[int param_index, int region_index]
            {
                get
                {
                    return Get(param_index, region_index);
                }
                set
                {
                    Set(param_index, region_index, value);
                }
            }

            /// <summary>
            /// Gets or sets the cell at the given parameter name and region index. 
            /// </summary>
            /// <param name="param_name">Parameter name</param>
            /// <param name="region_index">Region index</param>
            /// <returns>The cell at specified coordinates</returns>
            public TableCell this[string param_name, int region_index]
            {
                get
                {
                    int param_index = GetIndex(param_name);
                    return Get(param_index, region_index);
                }
                set
                {
                    int param_index = GetIndex(param_name);
                    Set(param_index, region_index, value);
                }
            }

            /// <summary>
            /// Gets or sets an array containing all values for the given parameter.
            /// Values are automatically assigned to the corresponding region.
            /// </summary>
            /// <param name="index">Parameter index</param>
            /// <returns>All values for the specified parameter.</returns>
            public TableCell[] this[int index]
            {
                get
                {
                    // This allows index == Count, one past the last parameter. That index is still
                    // rejected by Get or Set.
                    if (index < 0 || index > this.Count)
                    {
                        throw new JALTETORParameterTableException("this[]: Index out of bounds.");
                    }
                    return Get(index);
                }
                set
                {
                    if (index < 0 || index > this.Count)
                    {
                        throw new JALTETORParameterTableException("this[]: Index out of bounds.");
                    }
                    Set(index, value);
                }
            }


            /// <summary>
            /// Gets or sets an array containing all values for the given parameter.
            /// Values are automatically assigned to the corresponding region.
            /// </summary>
            /// <param name="name">Name of parameter</param>
            /// <returns>A TableCell Array containing all values for the parameter</returns>
            public TableCell[] this[string name]
            {
                get
                {
                    int index = GetIndex(name);
                    return Get(index);
                }
                set
                {
                    int index = GetIndex(name);
                    Set(index, value);
                }
            }

            /// <summary>
            /// Adds empty parameters to the table with the specified names.
            /// </summary>
            /// <param name="name">Array with names for the new parameters</param>
            public void Add(params string[] name)
            {
                // Columns added while rows exist would leave every existing region with empty
                // cells, so plain named parameters may only be added to a table without regions.
                // To extend a populated table, use Add(name, cells).
                if (this.parent.table.Rows.Count > 0)
                {
                    throw new JALTETORParameterTableException("Add: Cannot add empty parameters when there is regions present.");
                }
                DataColumn col;
                foreach (string n in name)
                {
                    col = new DataColumn(n, System.Type.GetType("ValleVik.Curve.TableCell"));
                    this.parent.table.Columns.Add(col);
                }
            }

            /// <summary>
            /// Creates a parameter with the specified name and values.
            /// </summary>
            /// <param name="name">Name of parameter</param>
            /// <param name="cells">Value for each region</param>
            public void Add(string name, params TableCell[] cells)
            {
                // There must be one cell per region. With zero regions an empty array passes, and
                // the column is added with no values.
                if (cells.Length != this.parent.table.Rows.Count)
                {
                    throw new JALTETORParameterTableException("AddParameter: Length of cell array do not match the number of regions in the table.");
                }

                DataColumn col = new DataColumn(name, System.Type.GetType("ValleVik.Curve.TableCell"));

                this.parent.table.Columns.Add(col);

                if (cells.Length > 0)
                {
                    // The new column is the last one, so its parameter index is Count - 1. For
                    // example, with 3 parameters after the add, the new column's index is 2, which
                    // is table column 3.
                    Set(this.Count - 1, cells);
                }
            }

            /// <summary>
            /// Gets the name of a parameter by its ordinal.
            /// </summary>
            /// <param name="index">Zero-based index of parameter</param>
            /// <returns>Name of the specified parameter</returns>
            public string GetName(int index)
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new JALTETORParameterTableException("GetParameterName: Index out of bounds.");
                }

                return this.parent.table.Columns[index + 1].ColumnName;

            }

            /// <summary>
            /// Sets the name of a parameter by its ordinal.
            /// </summary>
            /// <param name="index">Zero-based index of parameter</param>
            /// <param name="name">Name of parameter</param>
            public void SetName(int index, string name)
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new JALTETORParameterTableException("SetParameterName: Index out of bounds.");
                }

                this.parent.table.Columns[index + 1].ColumnName = name;


            }
            /// <summary>
            /// Sets the values for a specified parameter.
            /// The number of cells must be equal to the number of regions present.
            /// </summary>
            /// <param name="name">Name of parameter</param>
            /// <param name="cells">One cell for each region.</param>
            public void Set(string name, TableCell[] cells)
            {
                if (cells.Length != this.parent.table.Rows.Count)
                {
                    throw new JALTETORParameterTableException("SetParameter: Length of cell array do not match the number of regions in the table.");
                }
                if (!this.parent.table.Columns.Contains(name))
                {
                    throw new JALTETORParameterTableException("SetParameter: There is no parameter " + name + " in the ParameterTable");
                }

                for (int i = 0; i < this.parent.Regions.Count; i++)
                {
                    this.parent.table.Rows[i][name] = cells[i];
                }
            }

            /// <summary>
            /// Gets an array of cells containing one value for each region.
            /// </summary>
            /// <param name="index">Parameter index</param>
            /// <returns>A TableCell Array containing values for all regions.</returns>
            public TableCell[] Get(int index)
            {
                if (index < 0 || index >= (this.parent.table.Columns.Count - 1))
                {
                    throw new JALTETORParameterTableException("GetParameter: Index out of bounds.");
                }

                TableCell[] result = new TableCell[this.parent.Regions.Count];

                for (int i = 0; i < this.parent.Regions.Count; i++)
                {
                    // The "as" cast gives null for an empty cell, which is stored as DBNull, so
                    // the result can contain nulls.
                    result[i] = this.parent.table.Rows[i][index + 1] as TableCell;
                }

                return result;
            }

            /// <summary>
            /// Gets the parameter at region index.
            /// </summary>
            /// <param name="name">Name of parameter</param>
            /// <param name="region_index">Region index</param>
            /// <returns>Parameter cell at specified region</returns>
            public TableCell Get(string name, int region_index)
            {
                return Get(GetIndex(name), region_index);
            }

            /// <summary>
            /// Sets a cell for a specified region.
            /// </summary>
            /// <param name="name">Name of parameter</param>
            /// <param name="region_index">Region index</param>
            /// <param name="cell">Cell to set</param>
            public void Set(string name, int region_index, TableCell cell)
            {
                Set(GetIndex(name), region_index, cell);
            }

            /// <summary>
            /// Gets the table cell at a specified parameter and region index.
            /// </summary>
            /// <param name="param_index">Parameter index</param>
            /// <param name="region_index">Region index</param>
            /// <returns>Parameter cell at specified region</returns>
            public TableCell Get(int param_index, int region_index)
            {
                if (param_index < 0 || param_index >= this.Count)
                {
                    throw new JALTETORParameterTableException("Get: Index out of bounds.");
                }

                if (region_index < 0 || region_index >= this.parent.table.Rows.Count)
                {
                    throw new JALTETORParameterTableException("Get: Index out of bounds.");
                }
                // The cell object itself is returned, not a copy, so changes to it show up in the
                // table.
                return this.parent.table.Rows[region_index][param_index + 1] as TableCell;
            }

            /// <summary>
            /// Set a cell for a specified parameter and region index.
            /// </summary>
            /// <param name="param_index">Parameter index</param>
            /// <param name="index">Region Index</param>
            /// <param name="value">Value to set</param>
            public void Set(int param_index, int index, TableCell value)
            {
                if (param_index < 0 || param_index >= this.Count)
                {
                    throw new JALTETORParameterTableException("Set: Index out of bounds.");
                }

                if (index < 0 || index >= this.parent.table.Rows.Count)
                {
                    throw new JALTETORParameterTableException("Set: Index out of bounds.");
                }
                // The value is stored by reference, so the caller and the table share the same
                // TableCell object.
                this.parent.table.Rows[index][param_index + 1] = value;
            }

            /// <summary>
            /// Sets values for a specified parameter and regions present.
            /// The number of cells must be equal to the number of regions present.
            /// </summary>
            /// <param name="id">Parameter index</param>
            /// <param name="cells">One value for each region</param>
            public void Set(int id, params TableCell[] cells)
            {
                if (cells.Length != this.parent.table.Rows.Count)
                {
                    // The array must have exactly one cell per region; unlike SetParameters, it is
                    // never read past its end.
                    throw new JALTETORParameterTableException("Set: Length of cell array do not match the number of regions in the table.");
                }
                if (id < 0 || id >= this.Count)
                {
                    throw new JALTETORParameterTableException("Set: Index out of bounds.");
                }

                for (int i = 0; i < this.parent.Regions.Count; i++)
                {
                    this.parent.table.Rows[i][id + 1] = cells[i];
                }
            }


            /// <summary>
            /// Gets a cell containing one value for each region.
            /// </summary>
            /// <param name="name">Name of parameter</param>
            /// <returns>A TableCell Array containing values for all regions.</returns>
            public TableCell[] Get(string name)
            {
                if (!this.parent.table.Columns.Contains(name))
                {
                    throw new JALTETORParameterTableException("GetParameter: There is no parameter " + name + " in the ParameterTable");
                }

                TableCell[] result = new TableCell[this.parent.Regions.Count];

                for (int i = 0; i < this.parent.Regions.Count; i++)
                {
                    result[i] = this.parent.table.Rows[i][name] as TableCell;
                }

                return result;
            }

            /// <summary>
            /// Gets the parameter index of the given parameter
            /// </summary>
            /// <param name="name">Name of parameter</param>
            /// <returns>Index of the parameter</returns>
            public int GetIndex(string name)
            {
                if (!this.parent.table.Columns.Contains(name))
                {
                    throw new JALTETORParameterTableException("GetIndex: There is no parameter " + name + " in the ParameterTable");
                }

                // IndexOf counts the region column, so one is subtracted to get a zero-based
                // parameter index. The name "Region" finds column 0, which gives -1 and is
                // rejected below.
                int i = this.parent.table.Columns.IndexOf(name) - 1;

                if( i < 0 )
                {
                    throw new JALTETORParameterTableException("GetIndex: Region header don't have parameter index.");
                }

                return i;
                
            }

            /// <summary>
            /// Finds all parameters that match a given search string, and returns them
            /// already structurised into a ParameterTable
            /// </summary>
            /// <param name="search_string">string to search for</param>
            /// <returns>A ParameterTable with all parameters matching the query</returns>
            public ParameterTable Find(string search_string)
            {
                // The result starts with the same region headers as this table, which lets each
                // matching column be added with one cell per region.
                ParameterTable result = new ParameterTable(parent);

                foreach (DataColumn col in parent.table.Columns)
                {
                    if (col.Ordinal != 0)
                    {
                        // The match is case-insensitive and finds substrings, so an empty search
                        // string matches every parameter.
                        if (col.ColumnName.ToLower().Contains(search_string.ToLower()))
                        {
                            // The cells are shared with this table, not cloned, so editing a cell
                            // in the result also changes this table.
                            result.Parameters.Add(col.ColumnName, this.Get(col.ColumnName));
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Sorts this ParameterTable on a specified parameter. 
            /// </summary>
            /// <param name="name">Name of parameter to sort on</param>
            /// <param name="isDescending">if sort is in descending order or not</param>
            public void Sort(string name, bool isDescending)
            {
                string name_adjusted = "";
                // The name is matched without regard to case, but the stored spelling is used for
                // the sort. If several columns differ only by case, the last one matched wins.
                foreach (DataColumn col in parent.table.Columns)
                {
                    if (col.ColumnName.ToLower().Equals(name.ToLower()))
                    {
                        name_adjusted = col.ColumnName;
                    }
                }
                // An empty name_adjusted means no column matched. The region column "Region" can
                // also match here, and then the rows are sorted by region header.
                if (name_adjusted.Equals(""))
                {
                    throw new JALTETORParameterTableException("Sort: Cannot find parameter name: " + name);
                }

                DataView dw = new DataView(this.parent.table);
                if(isDescending)
                {
                    // The column name goes straight into the DataView sort expression, so the sort
                    // depends on how DataView reads that name.
                    dw.Sort = name_adjusted + " DESC";
                  
                }
                else 
                {
                    dw.Sort = name_adjusted;
                }

                // The sort produces a new DataTable that replaces the parent's reference.
                // Parameters_class and Regions_class reach the data only through the parent, so
                // they see the sorted rows at once. Any DataRow or DataView taken earlier still
                // refers to the old, unsorted table.
                this.parent.table = dw.ToTable();
            }

            /// <summary>
            /// Sorts the contained table by a specified parameter.
            /// </summary>
            /// <param name="index">Zero-based Parameter index</param>
            /// <param name="isDescending">if sort is in descending order or not</param>
            public void Sort(int index, bool isDescending)
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new JALTETORParameterTableException("Sort: Index out of bounds.");
                }
                Sort(this.parent.table.Columns[index + 1].ColumnName, isDescending);
            }

            /// <summary>
            /// Deletes a parameter at a specified index.
            /// </summary>
            /// <param name="index">Zero-based index of parameter</param>
            public void Remove(int index)
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new JALTETORParameterTableException("Delete: Index out of bounds.");
                }

                this.parent.table.Columns.RemoveAt(index + 1);
                if (this.parent.parameter_units != null && index < this.parent.parameter_units.Count)
                    this.parent.parameter_units.RemoveAt(index);

            }


            /// <summary>
            /// Gets the System.Type of a parameter at specified index.
            /// </summary>
            /// <param name="index">Zero-based index of parameter</param>
            /// <returns>Data type of the parameter</returns>
            protected System.Type GetType(int index)
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new JALTETORParameterTableException("GetColumnType: Index out of bounds.");
                }

                return this.parent.table.Columns[index + 1].DataType;
            }




            public IEnumerator<TableCell[]> GetEnumerator()
            {
                // This walks column by column, yielding one array per parameter with an entry for
                // each region in row order.
                for (int row = 0; row < this.Count; row++)
                {
                    TableCell[] result = new TableCell[this.parent.table.Rows.Count];
                    for (int grp = 0; grp < this.parent.table.Rows.Count; grp++)
                    {
                        result[grp] = this.parent.table.Rows[grp][row+ 1] as TableCell;
                    }
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Provides the Region functionality of ParameterTable.
        /// </summary>
        [ComSourceInterfaces(typeof(Ifile))]
	    [ClassInterface(ClassInterfaceType.AutoDual)]
        [Serializable]
        public class Regions_class
        {
            private ParameterTable parent;

            /// <summary>
            /// Creates a new instance of this class,
            /// with a reference linking it to a specified ParameterTable.
            /// </summary>
            /// <param name="tab"> The ParameterTable this instance is "parent" of.</param>
            public Regions_class(ref ParameterTable tab)
            {
                this.parent = tab;
            }

            /// <summary>
            /// Gets the number of regions present in the parent ParameterTable.
            /// </summary>
            /// <value>The number of regions</value>
            public int Count
            {
                get
                {
                    return this.parent.table.Rows.Count;
                }
            }

            /// <summary>
            /// Gets or sets all parameter values for a specified region index.
            /// </summary>
            /// <param name="index">Region index</param>
            /// <returns>All parameter values of the region</returns>
            public TableCell[] this[int index]
            {
                get
                {
                    // This allows index == Count, which GetParameters and SetParameters then
                    // reject.
                    if (index < 0 || index > this.Count)
                    {
                        throw new JALTETORParameterTableException("this[]: Index out of bounds.");
                    }

                    return GetParameters(index);
                }
                set
                {

                    if (index < 0 || index > this.Count)
                    {
                        throw new JALTETORParameterTableException("this[]: Index out of bounds.");
                    }
                    SetParameters(index, value);
                }
            }

            /// <summary>
            /// Gets or sets the parameter at specified region and parameter index.
            /// </summary>
            /// <param name="region_index">Region index</param>
            /// <param name="param_index">Parameter index</param>
            /// <returns>Cell at specified indexes</returns>
            public TableCell this[int region_index, int param_index]
            {
                get
                {
                    return Get(region_index, param_index);
                }
                set
                {
                    Set(region_index, param_index, value);
                }
            }

            /// <summary>
            /// Deletes the region at index provided (zero-based)
            /// </summary>
            /// <param name="index">Region index</param>
            public void Remove(int index)
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new JALTETORParameterTableException("Delete: Index out of bounds.");
                }

                this.parent.table.Rows.RemoveAt(index);
            }

            /// <summary>
            /// Gets the header of the region at specified index.
            /// </summary>
            /// <param name="index">Region index</param>
            /// <returns>Header of the region at given index</returns>
            public RegionCell GetHeader(int index)
            {

                if (index < 0 || index >= this.parent.table.Rows.Count)
                {
                    throw new JALTETORParameterTableException("GetHeader: Index out of bounds.");
                }

                // The header object itself is returned, not a copy.
                return this.parent.table.Rows[index][0] as RegionCell;

            }

            /// <summary>
            /// Sets the header of the region at specified index.
            /// </summary>
            /// <param name="index">Region index</param>
            /// <param name="cell">Header of the region at given index</param>
            public void SetHeader(int index, RegionCell cell)
            {

                if (index < 0 || index >= this.parent.table.Rows.Count)
                {
                    throw new JALTETORParameterTableException("SetHeader: Index out of bounds.");
                }

                this.parent.table.Rows[index][0] = cell;

            }

            /// <summary>
            /// Gets the table cell at a specified region and parameter index.
            /// </summary>
            /// <param name="region_index">Zero-based index of region</param>
            /// <param name="param_index">Zero-based index of parameter</param>
            /// <returns>Cell at specified indexes</returns>
            public TableCell Get(int region_index, int param_index)
            {
                if (region_index < 0 || region_index >= this.Count)
                {
                    throw new JALTETORParameterTableException("Get: Region_Index out of bounds.");
                }

                // Columns.Count - 1 is the number of parameters, because column 0 is the region
                // header.
                if (param_index < 0 || param_index >= (this.parent.table.Columns.Count - 1))
                {
                    throw new JALTETORParameterTableException("Get: Parameter_Index out of bounds.");
                }

                return this.parent.table.Rows[region_index][param_index + 1] as TableCell;
            }

            /// <summary>
            /// Sets the value of a cell at the specified indexes.
            /// </summary>
            /// <param name="region_index">Zero-based index of region</param>
            /// <param name="param_index">Zero-based index of parameter</param>
            /// <param name="cell">Cel to set</param>
            public void Set(int region_index, int param_index, TableCell cell)
            {
                if (region_index < 0 || region_index >= this.Count)
                {
                    throw new JALTETORParameterTableException("Get: Region_Index out of bounds.");
                }

                if (param_index < 0 || param_index >= (this.parent.table.Columns.Count - 1))
                {
                    throw new JALTETORParameterTableException("Get: Parameter_Index out of bounds.");
                }
                this.parent.table.Rows[region_index][param_index + 1] = cell;

            }


            /// <summary>
            /// Gets a list of all parameters belonging to the given region index
            /// </summary>
            /// <param name="index">Zero-based index of region</param>
            /// <returns>An array of cells for the specified region</returns>
            public TableCell[] GetParameters(int index)
            {
                if (index < 0 || index >= this.parent.table.Rows.Count)
                {
                    throw new JALTETORParameterTableException("GetParameters: Index out of bounds.");
                }

                TableCell[] result = new TableCell[this.parent.table.Columns.Count - 1];

                for (int i = 0; i < this.parent.table.Columns.Count - 1; i++)
                {
                    // Each cell is cloned, so changes to the returned array do not reach the
                    // table. An empty cell is null after the cast, and stays null.
                    result[i] = (this.parent.table.Rows[index][i + 1] as TableCell)?.Clone();

                }

                return result;
            }

            /// <summary>
            /// Returns copies of all parameter cells of the region with the given name
            /// </summary>
            /// <param name="RegionName">Name of region</param>
            /// <returns>An array of cells for the specified region</returns>
            public TableCell[] GetParameters(string RegionName)
            {
                int index = -1;
                // If several regions share a name, differing only in case, the last one wins
                // because the loop keeps overwriting index.
                for (int i = 0; i < this.parent.Regions.Count; i++)
                {
                    if ((this.parent.table.Rows[i][0] as RegionCell).Region.Name.ToLower().Equals(RegionName.ToLower()))
                    {
                        index = i;
                    }
                }

                if (index == -1)
                {
                    throw new JALTETORParameterTableException("There is no such region as " + RegionName);
                }

                return this.GetParameters(index);

            }

            /// <summary>
            /// Sets all parameters for the given region index
            /// </summary>
            /// <param name="index">Zero-based index of region</param>
            /// <param name="cells">One cell for each parameter</param>
            public void SetParameters(int index, params TableCell[] cells)
            {
                if (index < 0 || index >= this.parent.table.Rows.Count)
                {
                    throw new JALTETORParameterTableException("GetParameters: Index out of bounds.");
                }

                // The loop runs by the table's column count, not by cells.Length. A shorter array
                // throws partway through and leaves the earlier cells already written; extra cells
                // are ignored.
                for (int i = 1; i < this.parent.table.Columns.Count; i++)
                {
                    this.parent.table.Rows[index][i] = cells[i-1];
                }


            }

            public void SetParameters(string RegionName, params TableCell[] cells)
            {
                int index = -1;

                for (int i = 0; i < this.parent.Regions.Count; i++)
                {
                    if ((this.parent.table.Rows[i][0] as RegionCell).Region.Name.ToLower().Equals(RegionName.ToLower()))
                    {
                        index = i;
                    }
                }

                if (index == -1)
                {
                    throw new JALTETORParameterTableException("There is no such region as " + RegionName);
                }
                SetParameters(index, cells);

            }

            public void AddAt(int index, RegionCell region_cell, params TableCell[] parameters)
            {
                if (index < 0 || index > this.Count)
                {
                    throw new JALTETORParameterTableException("AddAt: Index out of bounds.");
                }

                if (region_cell == null)
                {
                    throw new JALTETORParameterTableException("Add: region_cell cant be null.");
                }

                if (parameters == null)
                {
                    throw new JALTETORParameterTableException("Add: Parameters cant be null.");
                }
                // There must be one parameter per parameter column; the +1 accounts for the region
                // column.
                if (parameters.Length + 1 != this.parent.table.Columns.Count)
                {
                    throw new JALTETORParameterTableException("Add: number of parameters do not match the number of parameters in the parametertable.");
                }

                DataRow row = this.parent.table.NewRow();

                row[0] = region_cell;

                for (int i = 0; i < this.parent.table.Columns.Count-1; i++)
                {
                    row[i + 1] = parameters[i];
                }

                // InsertAt shifts later regions down by one. An index equal to Count appends the
                // region at the end.
                this.parent.table.Rows.InsertAt(row, index);


            }

            public void Add(RegionCell region_cell, params TableCell[] parameters)
            {
                // With no parameter values, the region is appended with only its header, leaving
                // its parameter cells empty. In that case the null check on region_cell in AddAt
                // is skipped.
                if (parameters.Length > 0)
                {
                    AddAt(this.Count, region_cell, parameters);
                }
                else
                {
                    DataRow row = this.parent.table.NewRow();
                    row[0] = region_cell;
                    this.parent.table.Rows.Add(row);
                }
            }


            public int GetIndex(string name)
            {
                int result = -1;

                // Names are matched without regard to case, and the last match wins, the same as
                // in GetParameters(string).
                for (int i = 0; i < this.parent.Regions.Count; i++)
                {
                    if ((this.parent.table.Rows[i][0] as RegionCell).Region.Name.ToLower().Equals(name.ToLower()))
                    {
                        result = i;
                    }
                }

                if (result == -1)
                {
                    throw new JALTETORParameterTableException("There is no such region as " + name);
                }


                return result;
            }

            public IEnumerator<TableCell[]> GetEnumerator()
            {
                for (int i = 0; i < this.parent.table.Rows.Count; i++)
                {
                    // One array per region, with entries in column order. The cells are the
                    // table's own objects, not clones, unlike GetParameters.
                    TableCell[] result = new TableCell[this.parent.table.Columns.Count - 1];

                    for (int c = 0; c < this.parent.table.Columns.Count - 1; c++)
                    {
                        result[c] = this.parent.table.Rows[i][c + 1] as TableCell;
                    }
                    yield return result;
                }
            }
        }
    }
}
