/*
 * Shows a heat capacity standard's temperature-to-Cp table in a two-column grid and writes user
 * edits back into the standard's TempCapacityDict, which is the only store. Assigning Standard
 * fills the grid from the standard. The edit, delete and add handlers change the dictionary
 * directly. DeleteSelectedRow, onCellEndEdit and onMenuDeleteRows then call Standard.Sort and fill
 * to rebuild every row. Rows are matched to entries either by their position in the dictionary's
 * key order or by parsing the temperature text in column 0, so the displayed order and text must
 * agree with the stored keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.SDTUI.Options
{
    public partial class CpTableGrid : UserControl
    {

        private MercuryHeatCpStandard _standard;
        /// <summary>
        /// When a different standard replaces a non-null one, unfill runs first and sorts the
        /// outgoing standard, because _standard still refers to it at that point. Any assignment,
        /// even of the same object, then refills the grid from the new value.
        /// </summary>
        public MercuryHeatCpStandard Standard
        {
            get
            {
                return _standard;
            }
            set
            {
                if (value != _standard && _standard != null)
                {
                    unfill();
                }
                _standard = value;
                fill();
            }
        }

        /// <summary>
        /// Inverts the grid's ReadOnly flag, so false blocks all cell edits.
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return !standardsGrid.ReadOnly;
            }
            set
            {
                standardsGrid.ReadOnly = !value;
            }
        }

        // column numbers
        private const int iTemp = 0;
        /// <summary>
        /// These indexes follow the designer's column order: the temperature column first and the
        /// Cp column second.
        /// </summary>
        private const int iCp = 1;

        public CpTableGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CheckEmpty runs first, so an empty dictionary gets a NaN placeholder and the grid shows
        /// one row. RowCount comes from the dictionary's count, but the cells are read from Temps
        /// and CPs by index, so those lists must hold at least that many entries.
        /// </summary>
        private void fill()
        {
            CheckEmpty();

            if (Standard != null)
            {
                int contextCount = Standard.TempCapacityDict.Count;

                standardsGrid.RowCount = contextCount;

                for (int index = 0; index < contextCount; index++)
                {
                    standardsGrid[iTemp, index].Value = formatTemp(Standard.Temps[index]);
                    standardsGrid[iCp, index].Value = formatCp(Standard.CPs[index]);
                }
            }
        }

        private void setDirty()
        {
        }

        void CheckEmpty()
        {
            if (Standard != null)
            {
                if (Standard.TempCapacityDict.Count == 0)
                {
                    Standard.TempCapacityDict.Add(float.NaN, float.NaN);
                }
            }
        }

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
        /// The text produced here is what onRowDelete and onMenuDeleteRows parse back to find the
        /// dictionary key. Remove matches only when that text parses to exactly the stored float.
        /// </summary>
        private string formatTemp(double temp)
        {
            return DoubleFormatter.Format(temp, DoubleFormatter.DoubleFormat.TGN, 10, 2);
        }

        private string formatCp(double temp)
        {
            return DoubleFormatter.Format(temp, DoubleFormatter.DoubleFormat.TGN, 10, 4);
        }
        #region ContextMenu handlers

        /// <summary>
        /// With no selection, this removes the last key in the dictionary's order. Selected cells
        /// are mapped to keys by position through ElementAt, which relies on the key order matching
        /// the grid's row order, as it does after Sort and fill.
        /// </summary>
        public void DeleteSelectedRow()
        {
            List<float> kill = new List<float>();

            DataGridViewSelectedCellCollection sc = standardsGrid.SelectedCells;
            if (sc.Count == 0)
            {
                // There are no selected cells, so we'll delete the default "new" entry and return.
                Standard.TempCapacityDict.Remove(Standard.TempCapacityDict.Keys.Last());
            }
            else
            {
                // We have some selected cells
                for (int i = 0; i < sc.Count; i++)
                {
                    // For each selected cell, mark the temperature value in column 0 (temperature), to delete from the
                    // Standard.TempCapacityDict variable.
                    float temp = Standard.TempCapacityDict.Keys.ElementAt(sc[i].RowIndex);
                    // Keys are collected before anything is removed, because a removal inside this
                    // loop would shift the positions that ElementAt uses for the remaining cells.
                    kill.Add(temp);
                }

                // Selecting both cells of one row adds the same key twice, so the second pass
                // finds it already removed and skips it.
                foreach (float value in kill)
                {
                    // If value still exists in the Standard's TempCapacityDict, delete it.
                    if (Standard.TempCapacityDict.Keys.Any(x => x == value))
                    {
                        Standard.TempCapacityDict.Remove(value);
                    }
                }
            }

            // After the deletions, re-sort the Standard's TempCapacityDict, and re-fill the Cp grid.
            Standard.Sort();
            // fill adds the NaN placeholder back if every entry was deleted.
            fill();
            setDirty();
        }

        private void onRowAdd(object sender, DataGridViewRowEventArgs e)
        {
            Trace.WriteLine("OnRowAdd: " + e.Row?.ToString() + " Total: " + standardsGrid.Rows.Count);

            // A placeholder is added only when the grid has more rows than the dictionary has
            // entries. Any existing NaN key is removed first because Dictionary.Add throws on a
            // key that is already present, so at most one NaN entry exists.
            if (standardsGrid.Rows.Count > Standard.TempCapacityDict.Count)
            {
                if (Standard.TempCapacityDict.ContainsKey(float.NaN))
                {
                    Standard.TempCapacityDict.Remove(float.NaN);
                }
                Standard.TempCapacityDict.Add(float.NaN, float.NaN);
            }
            
            // The new row shows the standard's last temperature and last Cp.
            e.Row.Cells[0].Value = formatTemp(Standard.Temps.Last());
            e.Row.Cells[1].Value = formatCp(Standard.CPs.Last());

            setDirty();
        }

        private void onRowDelete(object sender, DataGridViewRowCancelEventArgs e)
        {
            Trace.WriteLine("onRowDelete: " + e.Row.Index);

            int rowIndex = e.Row.Index;
            // The key is recovered by parsing the row's temperature text. The grid removes the row
            // itself, so no fill follows.
            double temp = float.Parse((string)e.Row.Cells[0].Value);
            Standard.TempCapacityDict.Remove((float)temp);

            setDirty();
        }

        private void onCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            int colIndex = e.ColumnIndex;
            int rowIndex = e.RowIndex;

            // Input that is not a string or does not parse changes nothing in the dictionary. The
            // sort and fill below still run, though, and overwrite the cell with the stored value,
            // which reverts the typed text.
            string val = standardsGrid[colIndex, rowIndex].Value as string;
            if (val != null && float.TryParse(val, out float valFloat))
            {
                if (colIndex == iCp)
                {
                    // The row's position selects the key, which again relies on the key order
                    // matching the row order.
                    float tempValue = Standard.TempCapacityDict.Keys.ElementAt(rowIndex);
                    Standard.TempCapacityDict[tempValue] = valFloat;                    
                }
                else if (colIndex == iTemp)
                {
                    // Example: row 2 holds 50 with Cp 0.8 and the user types 60. Key 50 is
                    // removed, 60 is added with Cp 0.8, and the sort and fill then move it to its
                    // sorted row.
                    float oldTemp = Standard.TempCapacityDict.ToList()[rowIndex].Key;
                    float oldCp = Standard.TempCapacityDict.ToList()[rowIndex].Value;
                    // A temperature that a row already holds, this row included, leaves the
                    // table unchanged.
                    if (!Standard.TempCapacityDict.ContainsKey(valFloat))
                    {
                        Standard.TempCapacityDict.Remove(oldTemp);
                        Standard.TempCapacityDict.Add(valFloat, oldCp);
                    }
                }
            }

            // After the edit, re-sort the Standard's TempCapacityDict, and re-fill the Cp grid.
            Standard.Sort();
            fill();
            setDirty();
        }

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

        private void onMenuDeleteRows(object sender, EventArgs e)
        {
            // Whole selected rows are removed by their parsed temperature text rather than by
            // position, so earlier removals do not shift later lookups.
            foreach(DataGridViewRow row in standardsGrid.SelectedRows)
            {
                Trace.WriteLine("  ***** Delete row " + row.Index);
                Standard.TempCapacityDict.Remove(float.Parse((string)standardsGrid[0, row.Index].Value));
            }

            // After the deletions, re-sort the Standard's TempCapacityDict, and re-fill the Cp grid.
            Standard.Sort();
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
    }
}
