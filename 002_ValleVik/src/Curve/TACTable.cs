using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace ValleVik.Curve
{
	/// <summary>
	/// TPCspecies2 version. Purely for curve data.
	/// </summary>
	public class TACTable
	{
		#region members

		// data table
		protected System.Data.DataTable table;
		/// <summary>
		/// Set by the constructors and SetTimeCells from the first frame; SetTimeCell rejects cells
		/// of any other type once the row already has a time.
		/// </summary>
		public FrameTimeCell.FrameTimetype timetype;
		//TPCspecies2 added:
		public Data_unit unit;

		/* for convenience */
		public int rows
		{
			get{return table.Rows.Count;}
		}

		public int columns
		{
			// Column 0 of the underlying DataTable is always time, so curve columns are counted
			// without it and curve index k lives at DataTable column k + 1.
			get{return table.Columns.Count-1;}
		}

		public int frames
		{
			get{return table.Rows.Count;}
		}

		#endregion

		#region Multiply method
        public void MultiplyActivities(double value)
        {
            for (int j = 0; j < rows; j++)
			    for (int k = 0; k < columns; k++)
					    this[k, j] *= value;
        }

        public void MultiplyFrames(double value)
        {
            for (int j = 0; j < rows; j++)
                table.Rows[j]["time"] = (table.Rows[j]["time"] as FrameTimeCell) * value;
        }
        #endregion

		#region GetColumn
        /// <summary>
        /// returns specified column of data
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TableCell[] GetColumn(int index)
        {
            if (index < 0 || index >= columns)
                throw new TPCTACTableException("GetColumn: Index out of bounds: " + index);

            TableCell[] data = new TableCell[rows];
            for (int j = 0; j < rows; j++)
                data[j] = table.Rows[j][index + 1] as TableCell;
            
            return data;
        }
        #endregion

		#region Constructors

		/*********************  constructors  ***********************************/

        public TACTable()
        {
            //only one column for time
            table = new DataTable();
            // The time column is typed by name lookup, so the FrameTimeCell type must stay in this
            // assembly under this namespace or GetType returns null.
            table.Columns.Add(new DataColumn("time", System.Type.GetType("ValleVik.Curve.FrameTimeCell")));
            unit = Data_unit.Unknown;
        }

		public TACTable(FrameTimeCell.FrameTimetype type, int numColumns)
		{
			//empty table frame.
			table = new DataTable();
			timetype = type;

			// add time column
			DataColumn timeCol = new DataColumn("time", System.Type.GetType("ValleVik.Curve.FrameTimeCell"));
			table.Columns.Add(timeCol);

			// add columns
			for(int k=0; k<numColumns; ++k)
			{
				table.Columns.Add("", System.Type.GetType("ValleVik.Curve.TableCell"));
			}
			unit = Data_unit.Unknown;
		}
		/// <summary>
		/// TPCspecies version 2.0
		/// </summary>
		/// <param name="frames"></param>
        public TACTable(FrameTimeCell[] frames)
		{		
			// Null is rejected here, so the later null test is always true and an empty array
			// still leaves timetype unset.
			if (frames == null) throw new TPCTACTableException("Constructor: Cannot init with null array.");
			table = new DataTable();
			if (frames.Length > 0)
				timetype = frames[0].type;

			DataColumn timeCol = new DataColumn("time", System.Type.GetType("ValleVik.Curve.FrameTimeCell"));
			table.Columns.Add(timeCol);

			unit = Data_unit.Unknown;
			// init time
			if(frames != null || frames.Length > 0) {
                foreach (FrameTimeCell ftc in frames)
                {
                    DataRow tempRow = table.NewRow();
                    tempRow["time"] = ftc;
                    table.Rows.Add(tempRow);
                }
			}
		}


        /// <summary>
        /// 
        /// </summary>
        /// <param name="numColumns"></param>
        public TACTable(int numColumns)
        {
            table = new DataTable();

            // add time column
            DataColumn timeCol = new DataColumn("time", System.Type.GetType("ValleVik.Curve.FrameTimeCell"));
            table.Columns.Add(timeCol);

            // add columns
            for (int k = 0; k < numColumns; ++k)
            {
                table.Columns.Add("", System.Type.GetType("ValleVik.Curve.TableCell"));
            }
            unit = Data_unit.Unknown;
        }
		#endregion

		#region Methods

        public void AddRow(float[] curvedata)
        {
            if (curvedata == null) throw new TPCTACTableException("AddRow: Curvedata parameter can't be null.");
            // Curve data must give exactly one value per curve column; the time cell is left empty
            // on this path.
            if (curvedata.Length != columns) throw new TPCTACTableException("Number of columns does not match new row to be added.");

            AddRow(Array.ConvertAll(curvedata, x => (double)x));
        }

		/// <summary> add new curve data row to the table</summary>
		/// <param name="curvedata">List containing changes in radioactivity for the row (timeframe);
        ///  <i>curvedata</i> must contain exact same amount of items as the table has columns</param>
		public void AddRow(params double[] curvedata)
		{
            if (curvedata == null) throw new TPCTACTableException("AddRow: Curvedata parameter can't be null.");
            if (curvedata.Length != columns) throw new TPCTACTableException("Number of columns does not match new row to be added.");

			/* do not forget first item in row, that being time */
			DataRow tempRow = table.NewRow();

            // Starts at 1 because DataTable column 0 holds the time.
            int frame = 1;
            foreach (double act in curvedata)
            {
                double inputValue = (double)act;
                TableCell tc = new TableCell();
                tc.Value = inputValue;
                tempRow[frame] = tc;
                frame++;
            }

			table.Rows.Add(tempRow);
		}

		public void AddRowAt(int position, FrameTimeCell ftc, params TableCell[] curvedata)
        {
            // position may equal rows, which appends at the end.
            if (position < 0 || position > rows)
                throw new TPCTACTableException("AddRowAt: Index out of bounds: " + position);
            if (curvedata == null)
                throw new TPCTACTableException("AddRowAt: Curve data can't be null.");
            if (ftc == null)
                throw new TPCTACTableException("AddRowAt: Frame(time) can't be null.");
            if (curvedata.Length != columns)
                throw new TPCTACTableException("AddRowAt: Number of columns does not match new row to be added.");


            DataRow tempRow = table.NewRow();
            tempRow[0] = ftc;
            
            int frame = 1;
            foreach (TableCell t_act in curvedata)
            {
                // A null curve value is stored as a NaN cell, so every curve cell in the row holds
                // a TableCell.
                if (t_act == null) tempRow[frame] = new TableCell(double.NaN);
                else tempRow[frame] = t_act;
                frame++;
            }
            table.Rows.InsertAt(tempRow, position);
        }
        /// <summary>
        /// Add row to the end of the list of rows.
        /// </summary>
        /// <param name="curvedata"></param>
        /// <param name="ftc"></param>
        public void AddRow(FrameTimeCell ftc, params TableCell[] curvedata)
        {
            if (curvedata == null) throw new TPCTACTableException("AddRow: Curve data can't be null.");
            if (ftc == null) throw new TPCTACTableException("AddRow: Time cell can't be null.");
            if (curvedata.Length != columns) throw new TPCTACTableException("AddRow: Number of columns does not match new row to be added.");

            DataRow tempRow = table.NewRow();
            tempRow[0] = ftc;
            
            int frame = 1;
            foreach (TableCell t_act in curvedata)
            {
                if (t_act == null) tempRow[frame] = new TableCell(double.NaN);
                else           tempRow[frame] = t_act;
                frame++;
            }
            table.Rows.Add(tempRow);
        }

		/// <summary> Get specified row of data</summary>
		/// <param name="rowindex">index of row [0..]</param>
		/// <returns> specified row</returns>
		public TableCell[] GetRow(int rowindex)
		{
            if (rowindex < 0 || rowindex >= rows)
                throw new TPCTACTableException("GetRow: Index out of bounds: " + rowindex);
            TableCell[] data = new TableCell[columns];
            for (int j = 1; j < table.Columns.Count; j++)
                    data[j-1] = table.Rows[rowindex][j] as TableCell;
            return data;
		}

		/// <summary>Returns time cell at given row</summary>
		/// <param name="rowindex">index of row [0..]</param>
		/// <returns>time</returns>
        public FrameTimeCell GetTimeCell(int rowindex)
		{
            if (rowindex < 0 || rowindex >= rows)
                throw new TPCTACTableException("GetTimeCell: Index out of bounds: " + rowindex);
            return table.Rows[rowindex][0] as FrameTimeCell;
		}

        /// <summary>
        /// Get an array of Frametimecell
        /// </summary>
        /// <returns></returns>
        public FrameTimeCell[] GetTimeCells()
        {
            FrameTimeCell[] result = new FrameTimeCell[rows];

            for (int i = 0; i < rows; i++)
                result[i] = GetTimeCell(i);

            return result;
        }
        /// <summary>
        /// set array of frametimecell
        /// </summary>
        /// <param name="times"></param>
        public void SetTimeCells(FrameTimeCell[] times)
        {
            if (times == null) throw new TPCTACTableException("SetTimeCells: Time data can't be null.");
            // An empty table takes any length and gets one new row per time; a filled table must
            // match its row count exactly.
            if (rows > 0 && rows != times.Length) throw new TPCTACTableException("setTimeCells: Array lengths do not match.");

            if (times.Length == 0) return;

            if (rows == 0)
            {
                for (int j = 0; j < times.Length; j++)
                {
                    DataRow t_row = table.NewRow();
                    t_row["time"] = times[j];
                    table.Rows.Add(t_row);
                }
            }

            // timetype is taken from the first cell before the set loop, so every later cell must
            // share that type or SetTimeCell throws.
            timetype = times[0].type;
            for (int i = 0; i < rows; i++)
                SetTimeCell(i, times[i]);
        }

		/// <summary>sets time for selected frame with given index</summary>
		/// <param name="index"> index of frame [0..]</param>
		/// <param name="NewValue">new time</param>
		public void SetTimeCell(int index, FrameTimeCell NewValue)
		{
			if (NewValue == null) throw new TPCTACTableException("SetTimeCell: Time data can't be null.");
			if (index < 0 || index >= rows) throw new TPCTACTableException("setTimeCell: Index out of bounds: " + index);
			// In a DataTable an unset cell reads as DBNull, so a row with no time yet takes any type.
			if (!table.Rows[index].IsNull(0) && NewValue.type != timetype) throw new JALTETORCurveFileException("setTimeCell: Cannot set new value. New type differs from other cells.");

			table.Rows[index][0] = NewValue;
		}

		/// <summary>
		/// Remove specified row from the table
		/// </summary>
		/// <param name="i">index of row to be removed [0..]</param>
		public void RemoveRow(int i)
		{
            if (i < 0 || i >= table.Rows.Count)
                throw new TPCTACTableException("RemoveRow: Index out of bounds: " + i + " [0.." + (table.Rows.Count-1) + "]");
			table.Rows.RemoveAt(i);
		}

        public void RemoveRow(DataRow row)
        {
            table.Rows.Remove(row);
        }

		/** removes specified column with index [0...] */
		public virtual void DeleteColumn( int index )
		{            
			if (index < 0 || index >= columns)
				throw new TPCTACTableException("DeleteColumn: Index out of bounds: " + index);
			table.Columns.RemoveAt(index+1);
		}
		
		public int IndexOf(DataRow row)
		{
			return table.Rows.IndexOf(row);
		}

		#endregion

        #region Indexers

        /// <summary> indexer for each data table cell</summary>
		/// <param name="x">column index, starts from 0</param>
		/// <param name="y">row index</param>
		public TableCell this[int x, int y]
		{
			get
			{
                if (x < 0 || x >= columns) throw new TPCTACTableException("column: Index out of bounds: " + x + " [0.." + (columns - 1) + "]");
                if (y < 0 || y >= rows) throw new TPCTACTableException("row: Index out of bounds: " + y + " [0.." + (rows - 1) + "]");

				return (TableCell)(table.Rows[y][x + 1]);
			}
			set
			{
                if (x < 0 || x >= columns) throw new TPCTACTableException("column: Index out of bounds: " + x + " [0.." + (columns - 1) + "]");
                if (y < 0 || y >= rows) throw new TPCTACTableException("row: Index out of bounds: " + y + " [0.." + (rows - 1) + "]");
                // Cast to object so the null test uses reference equality instead of the TableCell
                // == operator.
                if ((object)value == null) throw new TPCTACTableException("can only set object of type TableCell into table data cells");
					
				table.Rows[y][x + 1] = value;
			}
		}

        #endregion

		#region statistical methods

		/// <summary>goes through all values and returns the lowest value</summary>
		public double GetMin()
		{
			double minvalue = Double.MaxValue;

			for(int i=0; i<rows; i++)
			{
				for(int j=1; j<=columns; j++)
				{
					// x != NaN is always true for doubles, so NaN is filtered only because NaN <
					// minvalue is false. An empty table returns Double.MaxValue.
					if (((TableCell)table.Rows[i][j]).Value != Double.NaN && ((TableCell)table.Rows[i][j]).Value < minvalue)
					{
						minvalue = ((TableCell)table.Rows[i][j]).Value;
					}
				}
			}
			
			return minvalue;
		}

		/// <summary>goes through all values and returns the highest value</summary>
		public double getMax()
		{
			// An empty table returns Double.MinValue.
			double maxvalue = Double.MinValue;

			for(int i=0; i<rows; i++)
			{
				for(int j=1; j<=columns; j++)
				{
					if (((TableCell)table.Rows[i][j]).Value != Double.NaN && ((TableCell)table.Rows[i][j]).Value > maxvalue)
					{
						maxvalue = ((TableCell)table.Rows[i][j]).Value;
					}
				}
			}
			
			return maxvalue;
		}


		/// <summary> goes through all rows and returns the number of NaN's </summary>
		/// <returns>integer count</returns>
		public int getNrOfNA()
		{
			int num = 0;
			foreach (DataRow row in table.Rows)
			{
				// first item in row is time
				FrameTimeCell ft = row[0] as FrameTimeCell;
				if (ft != null)
				{
					//check one item (double value) for start, mid and end
					switch(ft.type)
					{
					case FrameTimeCell.FrameTimetype.START_END:
						if (Double.IsNaN(ft.start_time)) ++num;
						if (Double.IsNaN(ft.end_time)) ++num;
						break;
					case FrameTimeCell.FrameTimetype.MID:
						if (Double.IsNaN(ft.mid_time)) ++num;
						break;
					case FrameTimeCell.FrameTimetype.START:
						if (Double.IsNaN(ft.start_time)) ++num;
						break;
					case FrameTimeCell.FrameTimetype.END:
						if (Double.IsNaN(ft.end_time)) ++num;
						break;
					// UNKNOWN time types add nothing to the count.
					default: //UNKNOWN time type
						break;
					}
				}

				// curve data columns
				for(int k=1; k<table.Columns.Count; ++k)
				{
					if (!row.IsNull(k))
					{
						if (Double.IsNaN(((TableCell)row[k]).Value))
						{
							++num;
						}
					}
				}
			}
			return num;
		}

		#endregion

        #region Srm methods

		/// <summary> goes through all rows and deletes the rows whose time overlaps with a later row </summary>
		public void DelFrameOverlap()
		{
			if (rows <= 0) return;
			bool[] flagarr = new bool[rows];
			FrameTimeCell time1;

			for(int i=0;i<table.Rows.Count;i++)
			{
				time1 = (FrameTimeCell)table.Rows[i][0];
				flagarr[i] = false;
				//compare with all following rows
				for(int j=i+1;j<table.Rows.Count;j++)
				{
					// Only later rows are compared, so of two overlapping frames the earlier one
					// is flagged and removed.
					if (time1.doOverlap((FrameTimeCell)table.Rows[j][0]))
					{
						flagarr[i] = true;
						Console.WriteLine("row " + i + " overlaps with row " + j);
						Console.WriteLine(((FrameTimeCell)table.Rows[i][0]).ToString());
						Console.WriteLine(((FrameTimeCell)table.Rows[j][0]).ToString());
					}
				}
			}
			int count=0;

			//this way we delete rows and do not overflow
			int temp =rows; 
			// Rows shift down after each removal, so count tracks the current index of the next
			// kept row; with flags false,true,false the removal happens at index 1 and the third
			// row moves there.
			for(int i=0; i<temp;i++)
			{
				Console.WriteLine("line" + i + "=" + flagarr[i]);
				if (flagarr[i] == true)
				{
					this.table.Rows.RemoveAt(count);
				}
				else
				{
					count++;
				}
			}
		}

		/// <summary>
		/// Calc frame times based on old stockholm convention.
		/// </summary>
		/// <returns></returns>
		public TACTable CalcFrameTimes()
		{
			FrameTimeCell[] timearr = new FrameTimeCell[rows];
			double[] activities = new double[rows];
		
			if (timetype == FrameTimeCell.FrameTimetype.START_END)
			{
				for(int k=0; k<rows; k++)
				{
					timearr[k] = new FrameTimeCell(FrameTimeCell.FrameTimetype.START);
					timearr[k].start_time = GetTimeCell(k).start_time;
					// The activity value here is the frame length; for start 10 and end 70 it is
					// 60.
					activities[k] = GetTimeCell(k).end_time - GetTimeCell(k).start_time;
					//no baseline here
				}
			}
			if (timetype == FrameTimeCell.FrameTimetype.START)
			{
                for (int i = 0; i < rows; ++i)
                {
                    timearr[i] = new FrameTimeCell(FrameTimeCell.FrameTimetype.START);
                    timearr[i].start_time = GetTimeCell(i).start_time;
                    //we have to know when next frame starts
                    if (i + 1 < rows) activities[i] = GetTimeCell(i + 1).start_time - GetTimeCell(i).start_time;

                    //last frame: use the length of the previous frame, if only one frame use 1
                    else if (i > 0) activities[i] = GetTimeCell(i).start_time - GetTimeCell(i - 1).start_time;
                    else activities[i] = 1.0;

                    //no baseline here
                }
			}
            // Other time types give no frame starts to compute from.
            if (rows > 0 && timearr[0] == null) throw new TPCTACTableException("CalcFrameTimes: Time type " + timetype + " has no frame start times.");
            TACTable result = new TACTable(timearr);
            result.AddColumn(activities);
	        return result;
		}
	
		/// <summary>goes through all values and returns the lowest and highest values</summary>
		/// <returns>lowest and highest value</returns>
		public double[] GetMinMax()
		{
			double minvalue = Double.MaxValue;
			double maxvalue = Double.MinValue;

			for(int i=0;i<rows; i++)
			{
				for(int j=1; j<=columns; j++)
				{
					if (((TableCell)table.Rows[i][j]).Value != Double.NaN)
					{
						if (((TableCell)table.Rows[i][j]).Value < minvalue)
						{
							minvalue = ((TableCell)table.Rows[i][j]).Value;
						}
						
						if (((TableCell)table.Rows[i][j]).Value > maxvalue)
						{
							maxvalue = ((TableCell)table.Rows[i][j]).Value;
						}
					}
				}
			}
			return new double[]{minvalue, maxvalue};
		}

        #endregion

        #region Column methods

        /// <summary>
        /// Helper class for sorting frametimecells
        /// </summary>
        protected class RowFrameComparer : IComparer<System.Data.DataRow>
        {
            public int Compare(System.Data.DataRow x, System.Data.DataRow y)
            {
                // Orders rows by their time cells only.
                return ((FrameTimeCell)x[0]).CompareTo((FrameTimeCell)y[0]);
            }
        }

		/// <summary>Add new column to table with given amount of data</summary>
		/// <param name="data">contains list of doubles</param>
        public virtual void AddColumn(TableCell[] data)
        {
            if (data == null) throw new TPCTACTableException("AddColumn: data parameter can't be null.");

            // The length check applies only when curve columns already exist; with none, a longer
            // array fails at the missing row and a shorter one leaves later rows empty.
            if ((columns > 0) && (data.Length != rows)) throw new TPCTACTableException("Number of items does not match table number of rows.");

            // add data column
            table.Columns.Add("", System.Type.GetType("ValleVik.Curve.TableCell"));

            for (int j = 0; j < data.Length; ++j)
            {
                table.Rows[j][table.Columns.Count - 1] = data[j];
            }
        }

        /// <summary>Add new column to table, placing each value on the row with the matching time.</summary>
        /// <param name="times">matching times</param>
        /// <param name="data">contains list of doubles</param>
        public virtual void AddColumn(FrameTimeCell[] times, TableCell[] data)
        {
            if (data == null) throw new TPCTACTableException("AddColumn: data parameter can't be null.");
            if (times == null) throw new TPCTACTableException("AddColumn: time parameter can't be null.");
            if ((columns > 0) && (data.Length != rows)) throw new TPCTACTableException("Number of items does not match table number of rows.");

            // add data column
            table.Columns.Add("", System.Type.GetType("ValleVik.Curve.TableCell"));

            int ok = 0;
            for (int i = 0; i < times.Length; ++i)
            {
                for (int j = 0; j < rows; ++j)
                {
                    // Uses the FrameTimeCell == operator; every table row must be matched once in
                    // total or the column is left added and an exception is thrown.
                    if ((FrameTimeCell)table.Rows[j][0] == times[i])
                    {
                        // A null value is replaced in the caller's array as well as stored.
                        if (data[i] == null) data[i] = new TableCell(double.NaN);
                        table.Rows[j][table.Columns.Count - 1] = data[i];
                        ok++;
                    }
                }
            }

            if (ok != rows) throw new TPCTACTableException("addColumn: Some objects of data cannot find its time from table.");
        }

        /** add column to table with given amount of data (double)*/
        public virtual void AddColumn(params double[] data)
        {
            if (data == null) throw new TPCTACTableException("AddColumn: data parameter can't be null.");

            if ((columns > 0) && (data.Length != rows)) throw new TPCTACTableException("Number of items does not match table number of rows.");

            // add data column
            table.Columns.Add("", System.Type.GetType("ValleVik.Curve.TableCell"));

            for (int j = 0; j < data.Length; ++j)
            {
                table.Rows[j][table.Columns.Count - 1] = new TableCell(data[j]);
            }
        }

        /**add new column to table */
        public virtual void AddColumn()
        {
            // add data column
            table.Columns.Add("", System.Type.GetType("ValleVik.Curve.TableCell"));

            //if the table has more than one row (timeframe) we want to have the amount of rows in this column too
            if (rows > 0)
            {
                for (int j = 0; j < rows; j++)
                        this[columns-1, j] = new TableCell(Double.NaN);
            }
        }

        public virtual void ReplaceColumn(int index, TableCell[] data)
        {
            if (data == null) throw new TPCTACTableException("ReplaceColumn: data parameter can't be null.");

            if (index < 0 || index >= columns) throw new TPCTACTableException("ReplaceColumn: Index out of bounds.");

            if ((columns > 0) && (data.Length != rows)) throw new TPCTACTableException("Number of items does not match table number of rows.");

            for (int j = 0; j < data.Length; ++j)
            {
                table.Rows[j][index + 1] = data[j];
            }
        }

		#endregion

		#region Unit methods

		/** Sets unit for table as Data_unit. In case unit isn't recognized, sets it to DATA_Unit.Unknown*/
		public void SetUnit(string unit)
		{
			this.unit = UnitConverter.CreateDataUnit(unit);
		}

		/** Converts units of each cell in curve data to new unit.*/
		public void UnitConversion(Data_unit u)
		{
			// Each cell is replaced by a new one, so cells shared with another table stay as they are.
			double factor = UnitConverter.GetConversionFactor(this.unit, u);

			for (int i = 0; i < rows; ++i) {
				for (int j = 0; j < columns; ++j) {
					this[j, i] *= factor;
				}
			}

			this.unit = u;
		}

		#endregion

        #region Catenate, sort and nondestructive methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="descending"></param>
        public void SortRows(bool descending)
        {
            DataView view = new DataView(table);
            // DataView column names are case-insensitive, so "Time" sorts the time column. ToTable
            // builds a new table, leaving the old DataRow objects no longer in this table.
            if (descending) view.Sort = "Time DESC";
            else view.Sort = "time";
            table = view.ToTable();
        }

		/// <summary>
		/// Compares two tables (also the content!) and returns true if values and doubles match
		///  If at least one value does not match, returns false.
		/// </summary>
		/// <param name="first">Table to compare</param>
		/// <param name="second">Table (object) to compare to.</param>
		/// <returns>True if values are equal.</returns>
		public static bool Equals(TACTable first, TACTable second)
		{
			if (first == null || second == null) throw new TPCTACTableException("TACTable-Equals: Cannot compare null values.");

			if (first.columns != second.columns) return false;
			if (first.rows != second.rows) return false;

			// equals also compares for units.
			if (first.unit != second.unit) return false;
			// and timetype
			if (first.timetype != second.timetype) return false;

			for (int j = 0; j < first.rows; ++j)
			{
				for (int k = 0; k < first.columns; ++k)
				{
					// Cell comparison uses TableCell.Equals, where two NaN cells are equal.
					if (!(first[k, j].Equals(second[k, j]))) 
						return false;
				}
			}
			for (int j = 0; j < first.rows; ++j)
			{
				if (first.GetTimeCell(j) != second.GetTimeCell(j))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Concatenates content of given object to this object.
		/// Message: when catenating objects with tables, objects must match the timetype
		/// </summary>
		/// <param name="tab"></param>
		public void Catenate(TACTable tab)
		{
			if (tab == null) throw new TPCTACTableException("Catenate: Cannot catenate null table.");
			if (tab.rows != rows) throw new TPCTACTableException("Catenate: Both objects must have same amount of rows.");

			//compare frametime cells now
			for (int j = 0; j < rows; ++j)
			{
				// Frame times must match row for row; columns are appended only after all checks
				// pass.
				if (tab.GetTimeCell(j) != GetTimeCell(j))
					throw new TPCTACTableException("Catenate: Frame(time) data is not identical.");
			}

			// The cells are added by reference, not copied.
			for (int j = 0; j < tab.columns; ++j)
				AddColumn(tab.GetColumn(j));
		}

		/// <summary>
		/// Clones this object with all data contained.
		/// </summary>
		/// <returns>Cloned object.</returns>
		public TACTable Clone()
		{
			// The new table holds the same time and curve cell objects, not copies.
			TACTable n = new TACTable(GetTimeCells());
			n.timetype = timetype;
			n.unit = unit;
			//add columns also
			for (int k = 0; k < columns; k++)
				n.AddColumn(GetColumn(k));
			return n;
		}

        #endregion

		#region To string methods

		/// <summary> print out the table to stdout</summary>
		/// <returns>String representation</returns>
		public override string ToString()
		{
			if (table == null) return "Table is empty\n";
			
			StringBuilder sb = new StringBuilder();
			foreach (DataRow dr in table.Rows)
			{
				sb.Append(dr[0].ToString() + "  |  ");

				//go through all columns except 0-column (time) 
				if (columns > 0)
				{
					for (int j = 1; j <= columns; ++j)
						sb.Append(((TableCell)dr[j]).Value + "  ");
				}
				sb.Append("\n");
			}
			return sb.ToString();
		}

		#endregion
	}
}
