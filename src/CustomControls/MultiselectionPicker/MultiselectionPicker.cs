/*
 * Keeps two in-memory tables, a full list and a selected list, each bound to its own grid, and
 * moves rows between them. A loadData overload copies the caller's tables and strips
 * already-selected rows from the full copy, by primary key or by one compare column. It then binds
 * both grids and hides and translates columns; the column step must follow binding because it
 * indexes grid columns built from the data source. Button handlers move rows through moveRow and
 * raise changesMade after any move. getSelectedDataDT and getAllDataDT return the control's
 * copies, never the tables the caller passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker
{
    /// <summary>
    /// Control will allow for the visual of moving of one collection of data to another.
    /// </summary>
    public partial class MultiselectionPicker : UserControl
    {
        /// <summary>
        /// Listeners of changesMade are called only after a single move or a move-all has actually
        /// moved at least one row; loading or unloading data never raises it.
        /// </summary>
        public delegate void changedMadeDelegate();
        public event changedMadeDelegate changesMade;   //This raises the value changed event

        /// <summary>
        /// Master list of all data.  
        /// Selected rows will be deleted from this list
        /// </summary>
        DataTable _dtAllData = null; 
        /// <summary>
        /// Will contain the master lists selected columns
        /// </summary>
        DataTable _dtSelectedData = null; 
        /// <summary>
        /// IF they do not have a primary key - this will be the column to compare on
        /// </summary>
        string _compareColumn;
        /// <summary>
        /// Determines to use the PK when deleting items from the master list
        /// </summary>
        bool hasKey = false;    

        #region constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        public MultiselectionPicker()
        {
            InitializeComponent();
        }
        #endregion

        #region functions
        #region load
        /// <summary>
        /// Used with DTS with Keys
        /// Will Load data into control.  Will set both side to columns shown initally
        /// Will Compare on a primary key
        /// </summary>
        /// <param name="dtAllData">Data Table of selected data</param>
        /// <param name="dtSelectedData">Data Table of already selected data</param>
        /// <param name="columnsToShow">Column to always show. NULL = all columns shown</param>
        /// <param name="showMoveAll">True if showing move all buttons</param>
        /// <param name="sortColumn">Column to sort data by</param>
        public void loadData(DataTable dtAllData, DataTable dtSelectedData, string[] columnsToShow, bool showMoveAll, string sortColumn)
        {
            // Copy takes structure, data and row states, so later moves and deletions change only
            // the control's tables and the caller's originals stay as they were.
            _dtAllData = dtAllData.Copy();
            _dtSelectedData = dtSelectedData.Copy();
            // True makes fillData match rows through Rows.Find, so _dtSelectedData must have
            // PrimaryKey set and _dtAllData needs a primary key of the same shape for the lookup
            // to work.
            hasKey = true;

            fillData();
            updateGridsWithData(sortColumn);
            moveAllEnable(showMoveAll);
            // filterColumns indexes the band-0 columns that binding in updateGridsWithData
            // creates, so it has to run last.
            filterColumns(columnsToShow);
        }

        /// <summary>
        /// Used with DTS with Keys
        /// Will Load data into control.  Will set both side to columns shown initally
        /// Will Compare on a primary key
        /// </summary>
        /// <param name="dtAllData">Data Table of selected data</param>
        /// <param name="dtSelectedData">Data Table of already selected data</param>
        /// <param name="columnsToShowOnAllUG">Column to always show in the all grid. NULL = all columns shown</param>
        /// <param name="columnsToShowOnSelectedUG">Column to always show in the selected grid. NULL = all columns shown</param>
        /// <param name="showMoveAll">True if showing move all buttons</param>
        /// <param name="sortColumn">Column to sort data by</param>
        public void loadData(DataTable dtAllData, DataTable dtSelectedData, KeyValuePair<string, string>[] columnsToShowOnAllUG, KeyValuePair<string, string>[] columnsToShowOnSelectedUG, bool showMoveAll, string sortColumn)
        {
            _dtAllData = dtAllData.Copy();
            _dtSelectedData = dtSelectedData.Copy();
            hasKey = true;

            fillData();
            updateGridsWithData(sortColumn);
            moveAllEnable(showMoveAll);
            // Each grid gets its own visible-column list here, and each pair's Value, not the
            // column name, becomes the translated header text.
            filterColumns(columnsToShowOnAllUG, columnsToShowOnSelectedUG);
        }

        /// <summary>
        /// Used without keys
        /// Will Load data into control.  Will set both side to columns shown initally
        /// Will compare on a column
        /// </summary>
        /// <param name="dtAllData">Data Table of selected data</param>
        /// <param name="dtSelectedData">Data Table of already selected data</param>
        /// <param name="columnsToShow">Column to always show. NULL = all columns shown</param>
        /// <param name="showMoveAll">True if showing move all buttons</param>
        /// <param name="sortColumn">Column to sort data by</param>
        /// <param name="compareColumn">Column that we will compare on</param>
        public void loadData(DataTable dtAllData, DataTable dtSelectedData, string[] columnsToShow, bool showMoveAll, string sortColumn, string compareColumn)
        {
            _dtAllData = dtAllData.Copy();
            _dtSelectedData = dtSelectedData.Copy();
            _compareColumn = compareColumn;

            // A null compareColumn falls back to primary-key matching, like the other overloads;
            // any other value makes fillData filter the full table with Select on that column.
            if (compareColumn == null)
                hasKey = true;
            else
                hasKey = false;

            fillData();
            updateGridsWithData(sortColumn);
            moveAllEnable(showMoveAll);
            filterColumns(columnsToShow);
        }

        /// <summary>
        /// Unload information off the splitter control.
        /// </summary>
        public void UnloadData()
        {
            _dtAllData = null;
            _dtSelectedData = null;
            _compareColumn = null;
            hasKey = false;

            // Binding to the now-null fields empties both grids; afterwards moveAllFromSideToSide
            // does nothing and both getters return null.
            ugridAll.DataSource = _dtAllData;
            ugridSeleceted.DataSource = _dtSelectedData;
        }

        private void firstInit()
        { 
        }
        #endregion
        #region helper
        private void moveAllEnable(bool moveAllEnabled)
        {
            // Only visibility changes; the move-all buttons keep their Click handlers.
            btnRemoveAll.Visible = moveAllEnabled;
            btnAddAll.Visible = moveAllEnabled;
        }

        /// <summary>
        /// Will fill the Data sets with the verbose choices and remove the selected rows from the all group.
        /// </summary>
        private void fillData()
        {
            //Withe the all list, remove the ones that have already been selected
            if (hasKey)
                removeSelectedRowsFromAllWithKey();
            else
                removeSelectedRowsFromAllWithoutKey();
        }

        /// <summary>
        /// Will NULL the columns and either set one column or to the array specified.
        /// </summary>
        /// <remarks>
        /// Note that this is a translated grid
        /// </remarks>
        /// <param name="columnsToShow"></param>
        private void filterColumns(string[] columnsToShow)
        {
            // visible holds the match result for the current column and is cleared in the branch
            // where it was set, so each column starts its inner search at false.
            bool visible = false;

            // Column index i from _dtAllData is also used as the grid column index in both grids,
            // so both tables must have the same columns in the same order. Example: with columns
            // Id, Name, Code and columnsToShow {"Name"}, Id and Code are hidden in both grids and
            // only Name gets a translated caption.
            for (int i = 0; i < _dtAllData.Columns.Count; i++)
            {
                // A null list keeps every column visible and translates each header from its own
                // column name.
                if (columnsToShow == null)
                {
                    translateColumn(i, _dtAllData.Columns[i].ColumnName);
                }
                else
                {
                    // Stops at the first match; names are compared case-sensitively with ==, so
                    // "name" does not match a column called Name.
                    for (int j = 0; j < columnsToShow.Length && visible == false; j++)
                    {
                        if (_dtAllData.Columns[i].ColumnName == columnsToShow[j])
                            visible = true;
                    }

                    if (visible == false)
                    {
                        ugridAll.DisplayLayout.Bands[0].Columns[i].Hidden = true;
                        ugridSeleceted.DisplayLayout.Bands[0].Columns[i].Hidden = true;
                    }
                    else
                    {
                        visible = false;
                        translateColumn(i, _dtAllData.Columns[i].ColumnName);
                    }
                }
            }
        }

        /// <summary>
        ///  Will NULL the columns and either set one column or to the array specified.
        /// </summary>
        /// <param name="columnsToShowOnAllUG">Columns to show on the "All" ultra grid</param>
        /// <param name="columnsToShowOnSelectedUG">Columns to show on the "Selected" ultra grid</param>
        private void filterColumns(KeyValuePair<string, string>[] columnsToShowOnAllUG, KeyValuePair<string, string>[] columnsToShowOnSelectedUG)
        {
            filterColumns(columnsToShowOnAllUG, ugridAll);
            filterColumns(columnsToShowOnSelectedUG, ugridSeleceted);
        }

        /// <summary>
        /// Will filter the columns of the grid specified
        /// </summary>
        /// <param name="columnsToShow">Columns</param>
        /// <param name="ultraGridToFilter">Grid to filter columns</param>
        private void filterColumns(KeyValuePair<string, string>[] columnsToShow, UltraGrid ultraGridToFilter)
        {
            bool visible = false;

            // The target grid is indexed by _dtAllData's column positions even when it is the
            // selected grid, so both tables must share column order. Example: the pair ("Code",
            // "Exam Code") shows Code with the translation of "Exam Code" as caption, and unlisted
            // columns are hidden in that grid only.
            for (int i = 0; i < _dtAllData.Columns.Count; i++)
            {
                if (columnsToShow == null)
                {
                    translateColumn(i, _dtAllData.Columns[i].ColumnName, ultraGridToFilter);
                }
                else
                {
                    for (int j = 0; j < columnsToShow.Length && visible == false; j++)
                    {
                        if (_dtAllData.Columns[i].ColumnName == columnsToShow[j].Key)
                        {
                            visible = true;
                            translateColumn(i, columnsToShow[j].Value , ultraGridToFilter);
                        }
                    }

                    if (visible == false)
                    {
                        ultraGridToFilter.DisplayLayout.Bands[0].Columns[i].Hidden = true;
                    }
                    // Reset after every column so the next column's search starts unmatched.
                    visible = false;
                }
            }
        }

        /// <summary>
        /// Translate All and Selected Grid
        /// </summary>
        /// <param name="columnIndex">Column index of columns that will be translated - will trans all and selected</param>
        /// <param name="stringToTranslate">Value to translate</param>
        private void translateColumn(int columnIndex, string stringToTranslate)
        {
            // The same translated text goes to the column at columnIndex in both grids, keeping
            // their headers identical.
            String strUG_ColumnHeaderValue = GUIIntercept.ApplyTranslation(stringToTranslate);
            ugridAll.DisplayLayout.Bands[0].Columns[columnIndex].Header.Caption = strUG_ColumnHeaderValue;
            ugridSeleceted.DisplayLayout.Bands[0].Columns[columnIndex].Header.Caption = strUG_ColumnHeaderValue;
        }

        /// <summary>
        /// Translate to grid specified
        /// </summary>
        /// <param name="columnIndex">Column index that will get translated in that grid auto translated</param>
        /// <param name="stringToTranslate">Column to translate</param>
        /// <param name="ugToTranslate">Grid to translate</param>
        private void translateColumn(int columnIndex, string stringToTranslate, UltraGrid ugToTranslate)
        {
            // Only the grid passed in changes, which lets the two grids carry different headers.
            String strUG_ColumnHeaderValue = GUIIntercept.ApplyTranslation(stringToTranslate);
            ugToTranslate.DisplayLayout.Bands[0].Columns[columnIndex].Header.Caption = strUG_ColumnHeaderValue;
        }

        /// <summary>
        /// Will update the grids with the coresponding master tables
        /// and will set the sort columns.
        /// </summary>
        /// <param name="sortColumn">Column to sort by on both grids</param>
        private void updateGridsWithData(string sortColumn)
        {
            // Binding builds the band-0 columns that the sort step and the column filters index
            // into.
            ugridAll.DataSource = _dtAllData;
            ugridSeleceted.DataSource = _dtSelectedData;

            // sortColumn must name a column present in both bound tables; the sort indicator
            // orders the grid's displayed rows and leaves the DataTable row order unchanged.
            ugridAll.DisplayLayout.Bands[0].Columns[sortColumn].SortIndicator = SortIndicator.Ascending;
            ugridSeleceted.DisplayLayout.Bands[0].Columns[sortColumn].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Removes the selected rows from the all group
        /// </summary>
        private void removeSelectedRowsFromAllWithKey()
        {
            // Key values are read from the selected table's primary key columns and looked up in
            // the full table, so both keys need the same column count, order and types.
            DataColumn[] keys = _dtSelectedData.PrimaryKey;

            for (int i = 0; i < _dtSelectedData.Rows.Count; i++)
            {
                // One object per key column, in PrimaryKey order, as Rows.Find expects for
                // composite keys; for a key (DeptId, Code), a selected row holding 3 and "CT"
                // finds the full-list row with those two values.
                object[] findPK = new object[keys.Length];

                for (int j = 0; j < keys.Length; j++)
                {
                    findPK[j] = _dtSelectedData.Rows[i][keys[j]];
                }

                DataRow dommyAllRows = _dtAllData.Rows.Find(findPK);

                // Selected rows with no counterpart in the full list are left untouched.
                if (dommyAllRows != null)
                {
                    // Copies every value from the full-list row into the selected row by column
                    // position, so the selected side shows the full list's data. Example: a
                    // selected row with key 7 receives all values of full-list row 7 before that
                    // row is removed.
                    for (int j = 0; j < _dtSelectedData.Columns.Count; j++)
                    {
                        // ReadOnly columns reject writes, so the flag is lifted for the assignment
                        // and then restored to its earlier value.
                        bool readOnly = _dtSelectedData.Columns[j].ReadOnly;
                        if (readOnly) _dtSelectedData.Columns[j].ReadOnly = false;
                        _dtSelectedData.Rows[i][j] = dommyAllRows[j];
                        _dtSelectedData.Columns[j].ReadOnly = readOnly;
                    }
                    // Removing the matched row keeps each item on only one side.
                    _dtAllData.Rows.Remove(dommyAllRows);
                }
            }
        }

        /// <summary>
        /// Removes the selected rows from the all group, without using a key.
        /// </summary>
        private void removeSelectedRowsFromAllWithoutKey()
        {
                 
            for (int selectedTableRowIndex = 0; selectedTableRowIndex < _dtSelectedData.Rows.Count; selectedTableRowIndex++)
            {
                DataRow[] compareArray = null;


                // Only String and Int32 compare columns build a filter; for any other type
                // compareArray stays null and no row is removed.
                if (_dtAllData.Columns[_compareColumn].DataType == typeof(System.String))
                {
                     // Single quotes are doubled, as DataTable expression syntax requires inside a
                     // quoted literal. Example: compare column Code with value O'Neil gives the
                     // filter Code='O''Neil'.
                     compareArray = _dtAllData.Select(_compareColumn + "='" + Convert.ToString(_dtSelectedData.Rows[selectedTableRowIndex][_compareColumn]).Replace("'", "''") + "'");
                }
                else if (_dtAllData.Columns[_compareColumn].DataType == typeof(System.Int32))
                {
                    // Int32 values go in unquoted, so a selected value of 12 builds the filter
                    // Code=12.
                    compareArray = _dtAllData.Select(_compareColumn + "=" + _dtSelectedData.Rows[selectedTableRowIndex][_compareColumn]);
                    
                }
                if (compareArray != null)
                {
                    // Example: if two full-list rows both hold 12, neither is removed and both
                    // stay on the full side.
                    if (compareArray.Length == 1)// if it is more or less than one then the criteria is not valid for filtering purposes.
                    {
                        _dtAllData.Rows.Remove(compareArray[0]);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Will return the datatable of the selected data - Note this will return the datatable with all the columns (not just the columns visible on the control
        /// </summary>
        /// <returns>Data table that contains the selected data, NULL = No data loaded</returns>
        public DataTable getSelectedDataDT()
        {
            // Every move calls AcceptChanges on both tables, so after any move all rows report
            // RowState Unchanged and RowState cannot tell which rows were added.
            return _dtSelectedData;
        }

        /// <summary>
        /// Will return the datatable of the all data - Note this will return the datatable with all the columns (not just the columns visible on the control
        /// </summary>
        /// <returns>Data table that contains the selected data, NULL = No data loaded</returns>
        public DataTable getAllDataDT()
        {
            // Same live table bound to the full grid, already missing the rows shown on the
            // selected side.
            return _dtAllData;
        }

        /// <summary>
        /// Will return the count of rows selected
        /// </summary>
        /// <returns>Count of rows selected</returns>
        public int getSelectedCount()
        {
            // Needs data loaded: it reads _dtSelectedData directly, which is null before loadData
            // and after UnloadData.
            return _dtSelectedData.Rows.Count;
        }
        #region click events
        private void btnAdd_Click(object sender, EventArgs e)
        {
            moveFromSideToSide(select: true);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            moveFromSideToSide(select: false);
        }

        /// <summary>
        /// Will move the rows from side to side
        /// </summary>
        /// <param name="select">If true we will select the value if false we will get rid of it</param>
        private void moveFromSideToSide(bool select)
        {
            // ugridFrom must be the grid bound to dsFrom, so that deleting a row also drops it
            // from that grid.
            DataTable dsFrom, dsTo;
            UltraGrid ugridFrom;

            if (select)
            {
                dsFrom = _dtAllData;
                dsTo = _dtSelectedData;
                ugridFrom = ugridAll;
            }
            else
            {
                dsFrom = _dtSelectedData;
                dsTo = _dtAllData;
                ugridFrom = ugridSeleceted;
            }

            bool somethingMoved = false;

            // Row selection is SingleAutoDrag, so this normally moves one row; the loop ends only
            // because moving a row out of the bound table drops it from the grid's Selected
            // collection.
            while (ugridFrom.Selected.Rows.Count > 0)
            {
                // The grid row's ListObject is the DataRowView it is bound to; its Row is the
                // DataTable row to move.
                DataRow currentDataRowToMove = ((DataRowView)ugridFrom.Selected.Rows[0].ListObject).Row;
                moveRow(dsFrom, dsTo, currentDataRowToMove);
                somethingMoved = true;
            }
            //This will notify the listener that this event has occured
            if ( somethingMoved && (changesMade != null))
                changesMade();
        }

        private void moveRow(DataTable dsFrom, DataTable dsTo, DataRow currentDataRowToMove)
        {
            // ImportRow copies the row's values and row state, and runs before Delete because a
            // deleted row's current values can no longer be read.
            dsTo.ImportRow(currentDataRowToMove);
            currentDataRowToMove.Delete();
            // AcceptChanges on dsFrom takes the deleted row out of Rows; without it an unchanged
            // row would stay as a Deleted entry and the move-all loop, which keeps taking Rows[0],
            // would never end. On dsTo it commits the imported row.
            dsTo.AcceptChanges();
            dsFrom.AcceptChanges();
        }

        private void ugrid_ClickCell(object sender, ClickCellEventArgs e)
        {
            // Cell selection is off for both grids, so a cell click alone selects nothing;
            // selecting its row gives the move buttons something to read.
            e.Cell.Row.Selected = true;
        }

        private void btnAddAll_Click(object sender, EventArgs e)
        {
            moveAllFromSideToSide(select: true);
        }

        private void moveAllFromSideToSide(bool select)
        {
            //Will not move anything if nothing loaded.
            if (_dtAllData != null && _dtSelectedData != null)
            {
                bool somethingMoved = false;

                DataTable dsFrom, dsTo;

                if (select)
                {
                    dsFrom = _dtAllData;
                    dsTo = _dtSelectedData;
                }
                else
                {
                    dsFrom = _dtSelectedData;
                    dsTo = _dtAllData;
                }

                // Always takes Rows[0]; each moveRow shrinks dsFrom by one, so for 5 rows the loop
                // runs exactly 5 times.
                while (dsFrom.Rows.Count > 0)
                {
                    somethingMoved = true;
                    moveRow(dsFrom, dsTo, dsFrom.Rows[0]);
                }

                //This will notify the listener that this event has occured
                if (somethingMoved && (changesMade != null))
                    changesMade();
            }
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            moveAllFromSideToSide(select: false);
        }
        #endregion
        #endregion

        #region Property
        /// <summary>
        /// Will set splitter's splitter distance
        /// </summary>
        public int SplitterDistance
        { 
            // Reads and writes the SplitContainer's distance directly; it starts at 355.
            get { return splitter.SplitterDistance; }
            set { splitter.SplitterDistance = value; }
        }

        public void SetSplitterToMiddle()
        {
            // Integer division; at the control's starting width of 865, with the selected grid at
            // X 43 inside Panel2, the result is 432 - 43 = 389, putting the selected grid's left
            // edge near the middle of the control.
            splitter.SplitterDistance = (this.Size.Width / 2) - ugridSeleceted.Location.X;
        }
        #endregion
    }
}
