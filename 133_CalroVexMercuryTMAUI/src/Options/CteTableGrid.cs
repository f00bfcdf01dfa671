using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.TmaUI.Options
{
    /// <summary>
    /// Two-column grid (temperature, CTE) that shows and edits the table of a CTE standard.
    /// </summary>
    public class CteTableGrid : UserControl
    {
        // column numbers
        private const int iTemp = 0;
        private const int iCte = 1;

        private readonly DataGridView standardsGrid;
        private MercuryCTEStandard _standard;

        public CteTableGrid()
        {
            standardsGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                BackgroundColor = System.Drawing.SystemColors.Window,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                Name = "standardsGrid"
            };
            standardsGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "tmBox", SortMode = DataGridViewColumnSortMode.NotSortable });
            standardsGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "cteBox", SortMode = DataGridViewColumnSortMode.NotSortable });
            standardsGrid.CellEndEdit += onCellEndEdit;
            Controls.Add(standardsGrid);
        }

        /// <summary>
        /// Assigning a standard refills the grid, even when the same standard is assigned again.
        /// </summary>
        public MercuryCTEStandard Standard
        {
            get => _standard;
            set
            {
                if (value != _standard && _standard != null)
                {
                    _standard.Sort();
                }
                _standard = value;
                fill();
            }
        }

        /// <summary>
        /// Editing is allowed exactly when the grid is not ReadOnly.
        /// </summary>
        public bool AllowEdit
        {
            get => !standardsGrid.ReadOnly;
            set => standardsGrid.ReadOnly = !value;
        }

        /// <summary>
        /// Removes the rows of the selected cells from the standard; with no selection, the last
        /// entry is removed.
        /// </summary>
        public void DeleteSelectedRow()
        {
            if (Standard == null)
            {
                return;
            }

            var kill = new List<float>();
            DataGridViewSelectedCellCollection sc = standardsGrid.SelectedCells;
            if (sc.Count == 0)
            {
                Standard.TemperatureCteDict.Remove(Standard.TemperatureCteDict.Keys.Last());
            }
            else
            {
                for (int i = 0; i < sc.Count; i++)
                {
                    kill.Add(Standard.Temps[sc[i].RowIndex]);
                }

                foreach (float value in kill.Distinct())
                {
                    Standard.TemperatureCteDict.Remove(value);
                }
            }

            Standard.Sort();
            fill();
        }

        private void fill()
        {
            if (Standard == null)
            {
                standardsGrid.RowCount = 0;
                return;
            }

            // An empty table gets one NaN/NaN placeholder entry, so the grid always shows a row.
            if (Standard.TemperatureCteDict.Count == 0)
            {
                Standard.TemperatureCteDict.Add(float.NaN, float.NaN);
            }

            List<float> temps = Standard.Temps;
            List<float> ctes = Standard.CTEs;
            standardsGrid.RowCount = temps.Count;
            for (int index = 0; index < temps.Count; index++)
            {
                standardsGrid[iTemp, index].Value = DoubleFormatter.Format(temps[index], DoubleFormatter.DoubleFormat.TGN, 10, 2);
                standardsGrid[iCte, index].Value = DoubleFormatter.Format(ctes[index], DoubleFormatter.DoubleFormat.TGN, 10, 4);
            }
        }

        private void onCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (Standard == null)
            {
                return;
            }

            // Text that does not parse leaves the table unchanged; the refill shows the stored value.
            if (standardsGrid[e.ColumnIndex, e.RowIndex].Value is string val && float.TryParse(val, out float valFloat))
            {
                float oldTemp = Standard.Temps[e.RowIndex];
                if (e.ColumnIndex == iCte)
                {
                    Standard.TemperatureCteDict[oldTemp] = valFloat;
                }
                else if (e.ColumnIndex == iTemp)
                {
                    float oldCte = Standard.TemperatureCteDict[oldTemp];
                    Standard.TemperatureCteDict.Remove(oldTemp);
                    Standard.TemperatureCteDict[valFloat] = oldCte;
                }
            }

            Standard.Sort();
            fill();
        }
    }
}
