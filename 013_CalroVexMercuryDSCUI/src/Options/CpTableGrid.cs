using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.DSCUI.Options
{
    /// <summary>
    /// Grid UI for Standard Cp Table Definition
    /// </summary>
    public partial class CpTableGrid : UserControl
    {
        private MercuryHeatCpStandard _standard;

        #region Constants
        const int iTemp = 0;        // column index for data fields
        const int iCp = 1;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CpTableGrid()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Standard Cp Table to Edit
        /// </summary>
        public MercuryHeatCpStandard Standard
        {
            get { return _standard; }
            set
            {
                // The old table is sorted only when a different, non-null one is replaced. fill
                // always runs, so assigning the same table again refreshes the grid.
                if (_standard != value)
                    if (_standard != null)
                        unfill(); // save the old one

                _standard = value;
                fill();
            }
        }

        /// <summary>
        /// Access to freeze the grid during simulation
        /// </summary>
        public bool AllowEdit
        {
            get { return !this.standardsGrid.ReadOnly; }

            set
            {
                this.standardsGrid.ReadOnly = !value;
            }
        }
        #endregion

        #region Private members

        #region Utilities
        /// <summary>
        /// Fills the Grid with values from Cp Table
        /// </summary>
        private void fill()
        {
            // Runs first, so an empty table gets a placeholder row and the grid never shows zero
            // rows.
            CheckEmpty(); // make sure there's at least one valid entry to display

            if (Standard != null)
            {
                int count = Standard.TempCapacityDict.Count;
                this.standardsGrid.RowCount = count;
                for (int i = 0; i < count; i++)
                {
                    // Temps and CPs are indexed by position up to the dictionary count, so they
                    // must match TempCapacityDict in length and order.
                    this.standardsGrid[iTemp, i].Value = formatTemp(Standard.Temps[i]);
                    this.standardsGrid[iCp, i].Value = formatCp(Standard.CPs[i]);
                }
            }
        }

        private void setDirty()
        {
        }

        /// <summary>
        /// Makes sure there's an entry
        /// </summary>
        private void CheckEmpty()
        {
            // float.Equals treats NaN as equal to NaN, so the dictionary holds at most one NaN key
            // and ContainsKey(NaN) finds it.
            if (Standard != null && Standard.TempCapacityDict.Count == 0)
                // just to make sure there's always a row
                Standard.TempCapacityDict.Add(Single.NaN, Single.NaN);
        }

        /// <summary>
        /// Sorts the Standard before it is replaced
        /// </summary>
        private void unfill()
        {
            Trace.WriteLine("unfill");

            if (Standard != null)
            {

                Standard.Sort();
                RebuildCalculator(Standard);
            }

            Trace.WriteLine("unfill done ");
        }


        /// <summary>
        /// Formats the Temperature Values
        /// </summary>
        /// <param name="temp">temperature value</param>
        /// <returns>Formatted Values</returns>
        private string formatTemp(double temp)
        {
            return CalroVex.CommonComponents.General.DoubleFormatter.Format(temp,
                CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat.Fixed, 10, 2, false);
        }

        /// <summary>
        /// Formats the Cp Values
        /// </summary>
        /// <param name="temp">cp value</param>
        /// <returns>Formatted Values</returns>
        private string formatCp(double temp)
        {
            return CalroVex.CommonComponents.General.DoubleFormatter.Format(temp,
                CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat.Fixed, 10, 4, false);
        }
        #endregion


        #region Control Event Handlers
        /// <summary>
        /// Handles Row Add Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onRowAdd(object sender, DataGridViewRowEventArgs e)
        {
            Trace.WriteLine("OnRowAdd: " + e.Row?.ToString() + " Total: " + this.standardsGrid.Rows.Count.ToString());
            // Any existing NaN entry is removed before the new one is added. Adding a second NaN
            // key would throw.
            if (this.standardsGrid.Rows.Count > this.Standard.TempCapacityDict.Count)
            {
                if (this.Standard.TempCapacityDict.ContainsKey(Single.NaN))
                    this.Standard.TempCapacityDict.Remove(Single.NaN); // remove any empty temp rows

                this.Standard.TempCapacityDict.Add(Single.NaN, Single.NaN); // add a new empty row
            }

            // Expects the newly added NaN entry to be the last one in Temps and CPs.
            e.Row.Cells[iTemp].Value = formatTemp(Standard.Temps.Last()); // show the empty row
            e.Row.Cells[iCp].Value = formatCp(Standard.CPs.Last());

            setDirty();
        }

        /// <summary>
        /// Deletes Currently Selected Row
        /// </summary>
        public void DeleteSelectedRow()
        {
            List<float> eraseTemps = new List<float>();

            DataGridViewSelectedCellCollection cellList = this.standardsGrid.SelectedCells;
            if (cellList.Count == 0)
            {
                // With no cells selected, the last key is removed. An empty table makes Last()
                // throw.
                this.Standard.TempCapacityDict.Remove(this.Standard.TempCapacityDict.Keys.Last()); // get the last row
            }
            else
            {
                for (int i = 0; i < cellList.Count; i++)
                {
                    string temp = (string)this.standardsGrid[0, cellList[i].RowIndex].Value; // get the cell value
                    float tempFloat = this.Standard.TempCapacityDict.Keys.ElementAt(cellList[i].RowIndex);
                    eraseTemps.Add(tempFloat);
                }

                foreach (float val in eraseTemps)
                {
                    // Several selected cells in one row produce the same temperature, so repeat
                    // removals are skipped.
                    if (this.Standard.TempCapacityDict.Keys.Any<float>(x => x == val))
                    {
                        this.Standard.TempCapacityDict.Remove(val);
                    }
                }

            }

            this.Standard.Sort();
            fill();

            setDirty();
        }

        /// <summary>
        /// Handles the Delete Row Selected
        /// </summary>

        private void onRowDelete(object sender, DataGridViewRowCancelEventArgs e)
        {
            Trace.WriteLine("onRowDelete: " + e.Row.Index.ToString());

            // The entry is looked up by the displayed temperature text, and the grid removes the
            // row itself afterwards.
            this.Standard.TempCapacityDict.Remove(float.Parse((string)e.Row.Cells[0].Value)); // remove in our master table first

            setDirty();
        }

        /// <summary>
        /// Changed Cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            int colIndex = e.ColumnIndex;
            int rowIndex = e.RowIndex;

            string cellValue = this.standardsGrid[colIndex, rowIndex].Value as string;

            // Non-text or unparsable input leaves the table unchanged. The refill below then
            // replaces the typed text with the stored values.
            if (cellValue != null)
            {
                float fValue = 0;
                if (Single.TryParse(cellValue, out fValue))
                {
                    if (colIndex == iCp)
                    {
                        // this one's easy - same row
                        float temp = this.Standard.TempCapacityDict.Keys.ElementAt(rowIndex);
                        this.Standard.TempCapacityDict[temp] = fValue;
                    }
                    else if (colIndex == iTemp)
                    {
                        // hard part - there could be row drags that would rearrange the arrays
                        float key = this.Standard.TempCapacityDict.ToList()[rowIndex].Key;
                        float value = this.Standard.TempCapacityDict.ToList()[rowIndex].Value;
                        if (!this.Standard.TempCapacityDict.ContainsKey(fValue))
                        {
                            this.Standard.TempCapacityDict.Remove(key);
                            this.Standard.TempCapacityDict.Add(fValue, value);
                        }
                    }
                }

            }


            // Sorting and refilling after every edit keeps the grid rows in table order, which the
            // row-index lookup above relies on.
            this.Standard.Sort();
            fill();

            setDirty();
        }
        #endregion

        #region Context Menu
        private void onCpGridOpening(object sender, CancelEventArgs e)
        {
            Trace.WriteLine("onCpGridOpening()");
        }

        private void onMenuCut(object sender, EventArgs e)
        {
            Trace.WriteLine("onMenuCut()");
        }

        private void onMenuPaste(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Deletes the Selected Rows
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onMenuDeleteRows(object sender, EventArgs e)
        {
            // Only fully selected rows are deleted; single selected cells are ignored here.
            foreach (DataGridViewRow row in this.standardsGrid.SelectedRows)
            {
                Trace.WriteLine("  ***** Delete row " + row.Index.ToString());
                float temp = float.Parse((string)this.standardsGrid[0, row.Index].Value);
                this.Standard.TempCapacityDict.Remove(temp);
            }

            this.Standard.Sort();
            fill();

            setDirty();
        }

        private void onMenuInsertRows(object sender, EventArgs e)
        {

        }

        #endregion

        private void RebuildCalculator(MercuryHeatCpStandard standardIn)
        {
        }
        #endregion
    }

}
