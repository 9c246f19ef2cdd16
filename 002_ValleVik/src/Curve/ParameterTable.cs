/*
 * Stores a grid of cells with one row per region and one column per named parameter, all kept in a
 * single DataTable. Column 0 of that table holds each row's RegionCell header, and the later
 * columns hold TableCell values. Parameters_class and Regions_class are two views over that same
 * table, reached through the Parameters and Regions fields. Both views read the parent's table
 * field on every call, so a Sort that replaces the table is seen by both. Parameter index i always
 * maps to DataTable column i + 1. Names-only parameter columns can be added only while there are
 * no rows, so add them before adding regions with values, or add the regions first and then whole
 * columns with one cell per region.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace ValleVik.Curve
{
    public class ParameterTable
    {
        /// <summary>
        /// This is the only store for the cells. Parameters_class.Sort replaces this reference with
        /// a sorted copy, so code holding the old DataTable object won't see later changes.
        /// </summary>
        protected DataTable table;
        public Parameters_class Parameters;
        public Regions_class Regions;

        /// <summary>
        /// Shared setup for every constructor: it creates both views, then a table with only the
        /// Region column, so a new table has zero parameters and zero regions. The views read the
        /// table only when called, so creating them before the table exists works.
        /// </summary>
        private void init()
        {
            ParameterTable parent = this;
            Parameters = new Parameters_class(ref parent);
            Regions = new Regions_class(ref parent);

            table = new DataTable();
            DataColumn col = new DataColumn("Region", Type.GetType("ValleVik.Curve.RegionCell"));
            table.Columns.Add(col);
        }

        public ParameterTable()
        {
            init();
        }

        /// <summary>
        /// Adds one header-only row per RegionCell. Parameters added later must supply one cell per
        /// region through Parameters.Add(name, cells), because the names-only Add refuses once rows
        /// exist.
        /// </summary>
        public ParameterTable(params RegionCell[] RegionHeaders)
        {
            init();
            foreach (RegionCell rc in RegionHeaders)
                Regions.Add(rc);
        }

        /// <summary>
        /// Starts with the named, empty parameter columns and no regions; Regions.Add, given one
        /// cell per parameter, then fills the rows.
        /// </summary>
        public ParameterTable(params string[] param_names)
        {
            init();
            Parameters.Add(param_names);
        }

        /// <summary>
        /// Copies only the region headers of source_structure, one row each, with no parameter
        /// columns; Parameters.Find uses this to get an empty table whose rows match the source.
        /// </summary>
        public ParameterTable(ParameterTable source_structure)
        {
            init();

            for (int i = 0; i < source_structure.Regions.Count; i++)
            {
                DataRow row = table.NewRow();
                row[0] = source_structure.Regions.GetHeader(i);
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// x is the parameter index and y the region index, and x is shifted by one to skip the
        /// Region column. With 3 parameters and 2 regions, x must be 0..2 and y must be 0..1, and
        /// this[2,1] reads column 3 of row 1.
        /// </summary>
        public TableCell this[int x, int y]
        {
            get
            {
                if (x >= table.Columns.Count - 1 || x < 0)
                    throw new JALTETORParameterTableException("this[x,y]: Index out of bounds.");
                if (y >= table.Rows.Count || y < 0)
                    throw new JALTETORParameterTableException("this[x,y]: Index out of bounds.");
                // The as cast returns null for a cell that was never set, as in rows added with
                // only a header.
                return table.Rows[y][x + 1] as TableCell;
            }
            set
            {
                if (x >= table.Columns.Count - 1 || x < 0)
                    throw new JALTETORParameterTableException("this[x,y]: Index out of bounds.");
                if (y >= table.Rows.Count || y < 0)
                    throw new JALTETORParameterTableException("this[x,y]: Index out of bounds.");
                table.Rows[y][x + 1] = value;
            }
        }

        /// <summary>
        /// Pads with spaces or truncates to exactly length characters, and null gives all spaces.
        /// With length 12, "Ki" becomes "Ki" plus 10 spaces, and a 15-character name keeps its
        /// first 12 characters.
        /// </summary>
        protected String FixStr(string input, int length)
        {
            if (input == null) return new string(' ', length);
            int rest = length - input.Length;
            if (rest < 0) return input.Substring(0, length);
            if (rest == 0) return input;
            return input.PadRight(input.Length + rest, ' ');
        }

        /// <summary>
        /// Tables are equal when their parameter names match in order and every cell, region
        /// headers included, compares equal by its own Equals, row by row. Row order matters, so a
        /// copy of the same data sorted differently is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ParameterTable)) return false;
            ParameterTable pt_object = obj as ParameterTable;
            if (Parameters.Count != pt_object.Parameters.Count)
                return false;
            for (int i = 0; i < Parameters.Count; i++)
            {
                // Names are compared with string.Equals, which is ordinal and case-sensitive.
                if (!table.Columns[i + 1].ColumnName.Equals(pt_object.table.Columns[i + 1].ColumnName))
                    return false;
            }
            if (Regions.Count != pt_object.Regions.Count)
                return false;
            for (int i = 0; i < Regions.Count; i++)
            {
                // Unset cells hold DBNull, which equals another DBNull, so two tables with gaps in
                // the same places still compare equal.
                for (int j = 0; j < Parameters.Count + 1; j++)
                    if (!table.Rows[i][j].Equals(pt_object.table.Rows[i][j])) return false;
            }
            return true;
        }

        public void WriteToSTDOut()
        {
            Console.WriteLine(this.ToString());
        }

        /// <summary>
        /// Builds fixed-width text: a header line of column names with Region first, then one line
        /// per row. FixStr cuts or pads every field to 12 characters, and each line ends with a
        /// bare newline. Unset cells print as 12 spaces because DBNull converts to an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < table.Columns.Count; i++)
                sb.Append(FixStr(table.Columns[i].ColumnName, 12));
            sb.Append("\n");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                    sb.Append(FixStr(table.Rows[i][j].ToString(), 12));
                sb.Append("\n");
            }

            return sb.ToString();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// View of the parent table's parameter columns; every index used here is a parameter
        /// index, stored at DataTable column index + 1.
        /// </summary>
        public class Parameters_class
        {
            #region Constructors
            private ParameterTable parent;

            public Parameters_class(ref ParameterTable tab)
            {
                parent = tab;
            }
            #endregion

            #region Accessors

            /// <summary>
            /// Leaves out the Region column, so a table with regions but no parameters reports 0.
            /// </summary>
            public int Count { get { return parent.table.Columns.Count - 1; } }

            public TableCell this[int param_index, int region_index]
            {
                get { return Get(param_index, region_index); }
                set { Set(param_index, region_index, value); }
            }

            public TableCell this[string param_name, int region_index]
            {
                get
                {
                    int i = GetIndex(param_name);
                    return Get(i, region_index);
                }
                set
                {
                    int i = GetIndex(param_name);
                    Set(i, region_index, value);
                }
            }

            /// <summary>
            /// This check lets index == Count through, but Get and Set reject that value with their
            /// own message, so the range that works is 0..Count-1.
            /// </summary>
            public TableCell[] this[int index]
            {
                get
                {
                    if (index < 0 || index > Count)
                        throw new JALTETORParameterTableException("this[]: Index out of bounds.");
                    return Get(index);
                }
                set
                {
                    if (index < 0 || index > Count)
                        throw new JALTETORParameterTableException("this[]: Index out of bounds.");
                    Set(index, value);
                }
            }

            /// <summary>
            /// Whole-column access by name; GetIndex throws for an unknown name and also for
            /// "Region".
            /// </summary>
            public TableCell[] this[string name]
            {
                get
                {
                    int p_index = GetIndex(name);
                    return Get(p_index);
                }
                set
                {
                    int p_index = GetIndex(name);
                    Set(p_index, value);
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Adds empty TableCell-typed columns, one per name, and only while the table has no
            /// rows; to add a column to a table that already has rows, use the overload that takes
            /// one cell per region.
            /// </summary>
            public void Add(params string[] name)
            {
                if (parent.table.Rows.Count > 0)
                    throw new JALTETORParameterTableException("Add: Cannot add empty parameters when there is regions present.");
                foreach (string pName in name)
                {
                    DataColumn col = new DataColumn(pName, Type.GetType("ValleVik.Curve.TableCell"));
                    parent.table.Columns.Add(col);
                }
            }

            /// <summary>
            /// Appends a column and fills it from cells, whose length must equal the region count.
            /// With no regions, cells is empty and only the column is added. The new column is the
            /// last one, so after the Add its parameter index is Count - 1.
            /// </summary>
            public void Add(string name, params TableCell[] cells)
            {
                if (cells.Length != parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("AddParameter: Length of cell array do not match the number of regions in the table.");
                DataColumn col = new DataColumn(name, Type.GetType("ValleVik.Curve.TableCell"));
                parent.table.Columns.Add(col);
                if (cells.Length > 0)
                    Set(Count - 1, cells);
            }

            public string GetName(int index)
            {
                if (index < 0 || index >= Count)
                    throw new JALTETORParameterTableException("GetParameterName: Index out of bounds.");
                return parent.table.Columns[index + 1].ColumnName;
            }

            public void SetName(int index, string name)
            {
                if (index < 0 || index >= Count)
                    throw new JALTETORParameterTableException("SetParameterName: Index out of bounds.");
                parent.table.Columns[index + 1].ColumnName = name;
            }

            /// <summary>
            /// Replaces a whole column, found by name, with one cell per region in row order.
            /// </summary>
            public void Set(string name, TableCell[] cells)
            {
                if (cells.Length != parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("SetParameter: Length of cell array do not match the number of regions in the table.");
                if (!parent.table.Columns.Contains(name))
                    throw new JALTETORParameterTableException("SetParameter: There is no parameter " + name + " in the ParameterTable");

                for (int i = 0; i < parent.Regions.Count; i++)
                    parent.table.Rows[i][name] = cells[i];
            }

            /// <summary>
            /// Returns a new array holding the column's cells by reference, so changing a returned
            /// cell changes the table; Regions.GetParameters returns clones instead.
            /// </summary>
            public TableCell[] Get(int index)
            {
                if (index < 0 || index >= (parent.table.Columns.Count - 1))
                    throw new JALTETORParameterTableException("GetParameter: Index out of bounds.");
                TableCell[] cells = new TableCell[parent.Regions.Count];
                for (int i = 0; i < parent.Regions.Count; i++)
                    cells[i] = parent.table.Rows[i][index + 1] as TableCell;
                return cells;
            }

            public TableCell Get(string name, int region_index) { return Get(GetIndex(name), region_index); }

            public void Set(string name, int region_index, TableCell cell) { Set(GetIndex(name), region_index, cell); }

            public TableCell Get(int param_index, int region_index)
            {
                if (param_index < 0 || param_index >= Count)
                    throw new JALTETORParameterTableException("Get: Index out of bounds.");
                if (region_index < 0 || region_index >= parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("Get: Index out of bounds.");

                return parent.table.Rows[region_index][param_index + 1] as TableCell;
            }

            public void Set(int param_index, int index, TableCell value)
            {
                if (param_index < 0 || param_index >= Count)
                    throw new JALTETORParameterTableException("Set: Index out of bounds.");
                if (index < 0 || index >= parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("Set: Index out of bounds.");

                parent.table.Rows[index][param_index + 1] = value;
            }

            /// <summary>
            /// Sets a whole column by parameter index. The length check runs first, so a wrong
            /// length is reported even when id is also out of range.
            /// </summary>
            public void Set(int id, params TableCell[] cells)
            {
                if (cells.Length != parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("Set: Length of cell array do not match the number of regions in the table.");
                if (id < 0 || id >= Count)
                    throw new JALTETORParameterTableException("Set: Index out of bounds.");

                for (int i = 0; i < parent.Regions.Count; i++)
                    parent.table.Rows[i][id + 1] = cells[i];
            }

            public TableCell[] Get(string name)
            {
                if (!parent.table.Columns.Contains(name))
                    throw new JALTETORParameterTableException("GetParameter: There is no parameter " + name + " in the ParameterTable");

                TableCell[] cells = new TableCell[parent.Regions.Count];
                for (int i = 0; i < parent.Regions.Count; i++)
                    cells[i] = parent.table.Rows[i][name] as TableCell;
                return cells;
            }

            /// <summary>
            /// Turns a name into a parameter index by subtracting one from the column's DataTable
            /// ordinal. The Region column has ordinal 0, which gives -1, so asking for "Region"
            /// throws.
            /// </summary>
            public int GetIndex(string name)
            {
                if (!parent.table.Columns.Contains(name))
                    throw new JALTETORParameterTableException("GetIndex: There is no parameter " + name + " in the ParameterTable");
                int index = parent.table.Columns.IndexOf(name) - 1;
                if (index < 0)
                    throw new JALTETORParameterTableException("GetIndex: Region header don't have parameter index.");
                return index;
            }

            /// <summary>
            /// Builds a table with the same region headers that holds only the parameters whose
            /// names contain search_string, ignoring case; searching "k" keeps "K1" and "k2" but
            /// not "Vb". Get(name) returns references, so the cells are shared with this table.
            /// </summary>
            public ParameterTable Find(string search_string)
            {
                ParameterTable new_table = new ParameterTable(parent);
                foreach (DataColumn col in parent.table.Columns)
                    if (col.Ordinal != 0 && col.ColumnName.ToLower().Contains(search_string.ToLower()))
                        new_table.Parameters.Add(col.ColumnName, Get(col.ColumnName));
                return new_table;
            }

            /// <summary>
            /// Finds the column by a case-insensitive name match over all columns, Region included,
            /// so rows can also be sorted by their headers. DataView sorts a view of the rows, and
            /// ToTable copies it into a new DataTable that replaces the parent's; whole rows move,
            /// so each header stays with its cells.
            /// </summary>
            public void Sort(string name, bool isDescending)
            {
                string sort_str = "";
                foreach (DataColumn col in parent.table.Columns)
                    if (col.ColumnName.ToLower().Equals(name.ToLower()))
                        sort_str = col.ColumnName;
                if (sort_str.Equals(""))
                    throw new JALTETORParameterTableException("Sort: Cannot find parameter name: " + name);

                DataView dv = new DataView(parent.table);
                if (isDescending)
                    dv.Sort = sort_str + " DESC";
                else
                    dv.Sort = sort_str;
                // The table is replaced rather than reordered in place, and both views see the new
                // order because each reads parent.table on every call.
                parent.table = dv.ToTable();
            }

            public void Sort(int index, bool isDescending)
            {
                if (index < 0 || index >= Count)
                    throw new JALTETORParameterTableException("Sort: Index out of bounds.");

                Sort(parent.table.Columns[index + 1].ColumnName, isDescending);
            }

            /// <summary>
            /// Removing column index + 1 shifts every later parameter's index down by one.
            /// </summary>
            public void Remove(int index)
            {
                if (index < 0 || index >= Count)
                    throw new JALTETORParameterTableException("Delete: Index out of bounds.");
                parent.table.Columns.RemoveAt(index + 1);
            }

            /// <summary>
            /// Reports the DataType of a parameter column, which is TableCell for columns added
            /// through Add.
            /// </summary>
            protected Type GetType(int index)
            {
                if (index < 0 || index >= Count)
                    throw new JALTETORParameterTableException("GetColumnType: Index out of bounds.");
                return parent.table.Columns[index + 1].DataType;
            }
            #endregion

            #region IEnumerator Members
            /// <summary>
            /// Makes Parameters usable in foreach. It yields one new array per parameter, in column
            /// order, holding that column's cells for every region by reference.
            /// </summary>
            public IEnumerator<TableCell[]> GetEnumerator()
            {
                for (int i = 0; i < Count; i++)
                {
                    TableCell[] cells = new TableCell[parent.table.Rows.Count];
                    for (int j = 0; j < parent.table.Rows.Count; j++)
                        cells[j] = (parent.table.Rows[j][i + 1] as TableCell);
                    yield return cells;
                }
            }
            #endregion
        }

        /// <summary>
        /// View of the rows: one row per region, with the RegionCell header in column 0 and the
        /// parameter values after it.
        /// </summary>
        public class Regions_class
        {
            #region Constructors
            private ParameterTable parent;
            public Regions_class(ref ParameterTable tab)
            {
                parent = tab;
            }
            #endregion

            #region Accessors
            public int Count { get { return parent.table.Rows.Count; } }

            /// <summary>
            /// As in Parameters, index == Count passes this check, but GetParameters and
            /// SetParameters reject it.
            /// </summary>
            public TableCell[] this[int index]
            {
                get
                {
                    if (index < 0 || index > Count)
                        throw new JALTETORParameterTableException("this[]: Index out of bounds.");
                    return GetParameters(index);
                }
                set
                {
                    if (index < 0 || index > Count)
                        throw new JALTETORParameterTableException("this[]: Index out of bounds.");
                    SetParameters(index, value);
                }
            }

            public TableCell this[int region_index, int param_index]
            {
                get { return Get(region_index, param_index); }
                set { Set(region_index, param_index, value); }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Removes the whole row, header and values, and shifts every later region index down
            /// by one.
            /// </summary>
            public void Remove(int index)
            {
                if (index < 0 || index >= Count)
                    throw new JALTETORParameterTableException("Delete: Index out of bounds.");
                parent.table.Rows.RemoveAt(index);
            }

            public RegionCell GetHeader(int index)
            {
                if (index < 0 || index >= parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("GetHeader: Index out of bounds.");
                return parent.table.Rows[index][0] as RegionCell;
            }

            public void SetHeader(int index, RegionCell cell)
            {
                if (index < 0 || index >= parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("SetHeader: Index out of bounds.");
                parent.table.Rows[index][0] = cell;
            }

            /// <summary>
            /// Uses the same bounds as the table indexer, but takes the region index first.
            /// </summary>
            public TableCell Get(int region_index, int param_index)
            {
                if (region_index < 0 || region_index >= Count)
                    throw new JALTETORParameterTableException("Get: Region_Index out of bounds.");
                if (param_index < 0 || param_index >= parent.table.Columns.Count - 1)
                    throw new JALTETORParameterTableException("Get: Parameter_Index out of bounds.");

                return parent.table.Rows[region_index][param_index + 1] as TableCell;
            }

            public void Set(int region_index, int param_index, TableCell cell)
            {
                if (region_index < 0 || region_index >= Count)
                    throw new JALTETORParameterTableException("Get: Region_Index out of bounds.");
                if (param_index < 0 || param_index >= parent.table.Columns.Count - 1)
                    throw new JALTETORParameterTableException("Get: Parameter_Index out of bounds.");
                parent.table.Rows[region_index][param_index + 1] = cell;
            }

            /// <summary>
            /// Returns clones of a row's parameter cells, so edits to the result leave the table
            /// unchanged. Every cell in the row must be set, because Clone is called on each one
            /// and a cell that was never set casts to null.
            /// </summary>
            public TableCell[] GetParameters(int index)
            {
                if (index < 0 || index >= parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("GetParameters: Index out of bounds.");
                TableCell[] cells = new TableCell[parent.table.Columns.Count - 1];
                for (int i = 0; i < parent.table.Columns.Count - 1; i++)
                    cells[i] = (parent.table.Rows[index][i + 1] as TableCell).Clone();

                return cells;
            }

            /// <summary>
            /// Matches the header's Region.Name without regard to case over every row; when two
            /// regions share a name, the last one found is used. Each header must be a RegionCell
            /// with a Region, because the result of the cast is dereferenced.
            /// </summary>
            public TableCell[] GetParameters(string RegionName)
            {
                int index = -1;
                for (int i = 0; i < parent.Regions.Count; i++)
                    if ((parent.table.Rows[i][0] as RegionCell).Region.Name.ToLower().Equals(RegionName.ToLower()))
                        index = i;
                if(index == -1)
                    throw new JALTETORParameterTableException("There is no such region as " + RegionName);
                return GetParameters(index);
            }

            /// <summary>
            /// Writes cells into the parameter columns in order with no length check. cells needs
            /// at least one entry per parameter and extra entries are ignored; a shorter array
            /// throws IndexOutOfRangeException partway through, after the earlier columns have been
            /// written.
            /// </summary>
            public void SetParameters(int index, params TableCell[] cells)
            {
                if (index < 0 || index >= parent.table.Rows.Count)
                    throw new JALTETORParameterTableException("GetParameters: Index out of bounds.");
                for (int i = 1; i < parent.table.Columns.Count; i++)
                    parent.table.Rows[index][i] = cells[i - 1];
            }

            public void SetParameters(string RegionName, params TableCell[] cells)
            {
                int index = -1;
                for (int i = 0; i < parent.Regions.Count; i++)
                    if ((parent.table.Rows[i][0] as RegionCell).Region.Name.ToLower().Equals(RegionName.ToLower()))
                        index = i;
                if (index == -1)
                    throw new JALTETORParameterTableException("There is no such region as " + RegionName);
                SetParameters(index, cells);
            }

            /// <summary>
            /// Inserts a complete row at index, where index may equal Count to append.
            /// parameters.Length must equal the parameter count; for example, 3 cells pass the
            /// check against 4 DataTable columns.
            /// </summary>
            public void AddAt(int index, RegionCell region_cell, params TableCell[] parameters)
            {
                if (index < 0 || index > Count)
                    throw new JALTETORParameterTableException("AddAt: Index out of bounds.");
                if (region_cell == null)
                    throw new JALTETORParameterTableException("Add: region_cell cant be null.");
                if (parameters == null)
                    throw new JALTETORParameterTableException("Add: Parameters cant be null.");
                if (parameters.Length + 1 != parent.table.Columns.Count)
                    throw new JALTETORParameterTableException("Add: number of parameters do not match the number of parameters in the parametertable.");

                DataRow row = parent.table.NewRow();
                row[0] = region_cell;
                for (int i = 0; i < parent.table.Columns.Count - 1; i++)
                    row[i + 1] = parameters[i];
                parent.table.Rows.InsertAt(row, index);
            }

            /// <summary>
            /// With cells given, appends the row through AddAt and its full validation. With none,
            /// appends a header-only row whose parameter cells stay unset, which is how regions are
            /// added before their parameter columns exist.
            /// </summary>
            public void Add(RegionCell region_cell, params TableCell[] parameters)
            {
                if (parameters.Length > 0)
                {
                    AddAt(Count, region_cell, parameters);
                    return;
                }
                DataRow row = parent.table.NewRow();
                row[0] = region_cell;
                parent.table.Rows.Add(row);
            }

            /// <summary>
            /// Uses the same case-insensitive, last-match name lookup as GetParameters(string) and
            /// returns the row index.
            /// </summary>
            public int GetIndex(string name)
            {
                int index = -1;
                for (int i = 0; i < parent.Regions.Count; i++)
                    if ((parent.table.Rows[i][0] as RegionCell).Region.Name.ToLower().Equals(name.ToLower()))
                        index = i;
                if (index == -1)
                    throw new JALTETORParameterTableException("There is no such region as " + name);
                return index;
            }
            #endregion

            #region IEnumerator Members
            /// <summary>
            /// Makes Regions usable in foreach. It yields each row's parameter cells, without the
            /// header, as a new array of references rather than clones.
            /// </summary>
            public IEnumerator<TableCell[]> GetEnumerator()
            {
                for (int i = 0; i < parent.table.Rows.Count; i++)
                {
                    TableCell[] cells = new TableCell[parent.table.Columns.Count - 1];
                    for (int j = 0; j < parent.table.Columns.Count - 1; j++)
                        cells[j] = parent.table.Rows[i][j + 1] as TableCell;
                    yield return cells;
                }
            }
            #endregion
        }
    }
}
