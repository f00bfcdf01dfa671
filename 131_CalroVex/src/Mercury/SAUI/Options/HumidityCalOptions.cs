/*
 * Lets the user edit the list of humidity verification standards in a grid, working on a copy of
 * the instrument's list that the MainStandardsPanel holds as ModifiedList. Grid row i always shows
 * ModifiedList element i: FillStandards and FillRow write model values into the grid, and the
 * edit, add, reset and restore handlers change the model and mark the panel Dirty before redrawing
 * the rows they touch. User-added standards, marked with DefaultStandardsEnum.NewStandard, can be
 * renamed and deleted, while built-in ones only have their deliquescence point changed and reset.
 * Saving is left to MainStandardsPanel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentTriosSa;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

// ReSharper disable PossibleUnintentionalCharComparison
// ReSharper disable SwitchStatementMissingSomeCases

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Mercury.SAUI.Options
{
    public partial class HumidityCalOptions : Panel, IOptionSubForm
    {
        private readonly Font _boldFont;
        private readonly Font _defFont;

        private readonly TriosSaInstrument _instrument;

        private Button addRow;
        private Button restoreBtn;
        private DataGridViewButtonColumn resetBtn;
        private DataGridViewTextBoxColumn nameID;
        private DataGridViewTextBoxColumn tmBox;

        /// <summary>
        /// Any instrument that is not a TriosSaInstrument is rejected with an exception before any
        /// controls are built.
        /// </summary>
        public HumidityCalOptions(InstrumentGeneral.IInstrument instrument)
        {
            _instrument = instrument as TriosSaInstrument;
            if (_instrument == null)
                throw new Exception(@"Instrument is not of type TriosMercuryCommonInstrument!!!!");
            InitializeComponent();

            // A new list is made here, so adding or removing rows does not touch the instrument's
            // list until the panel is saved.
            mainPanel.ModifiedList = new System.Collections.Generic.List<MercuryHumidityStandard>(_instrument.HumidityVerStandardList);

            standardsGrid.EditMode = DataGridViewEditMode.EditOnEnter;
            // The button column takes the rest of the width: with a grid 400 wide, row headers 40
            // and the first two columns 150 and 100, it gets 400 - 40 - 150 - 100 - 2 = 108.
            standardsGrid.Columns[2].Width = standardsGrid.Width - standardsGrid.RowHeadersWidth - standardsGrid.Columns[0].Width - standardsGrid.Columns[1].Width - 2; // Last column       
            _boldFont = new Font(standardsGrid.Font, FontStyle.Bold);
            _defFont = new Font(standardsGrid.Font, FontStyle.Regular);

            mainPanel.Instrument = _instrument;
        }

        /// <summary>
        /// Column indexes: 0 is the standard's name, 1 its deliquescence point, and 2 the Delete or
        /// Reset button.
        /// </summary>
        private const int isaltName = 0;
        private const int iDeliqPt = 1;
        private const int iBtnCol = 2;

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // For the name column, a duplicate name is replaced in the cell by a fresh unique
            // name. The error box then runs on a separate task, and the row is refilled from the
            // model, so the stored name comes back.
            if (e.ColumnIndex == isaltName &&
                !CheckUniqueStandard(sender as DataGridView, e.RowIndex, e.ColumnIndex,
                    UniqueSampleName(Resources.NewStandard)))
            {
                Task.Factory.StartNew(delegate
                {
                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.BadStandardNameTitle,
                        Resources.DuplicateStandardName, MessageBoxIcon.Error);
                });
                FillRow(e.RowIndex, mainPanel.ModifiedList.ElementAt(e.RowIndex));
                return;
            }
            // A value that is not a string reaches UpdateCell as null, and then the row is only
            // redrawn.
            var valObj = standardsGrid[e.ColumnIndex, e.RowIndex].Value;
            UpdateCell(e.RowIndex, e.ColumnIndex, valObj as string);
        }

        private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == iBtnCol)
                resetToReference(e.RowIndex);
        }

        private void OnAddStandard(object sender, EventArgs e)
        {
            // The new standard is appended, so its index in the list is the same as the grid row
            // added below.
            var mps = new MercuryHumidityStandard(DefaultStandardsEnum.NewStandard, UniqueSampleName(Resources.NewStandard), 50);
            mainPanel.ModifiedList.Add(mps);
            mainPanel.Dirty = true;

            // windows doesn't like us adding rows manually.. it likes NewRow()
            var newRow = standardsGrid.RowCount;
            standardsGrid.RowCount = newRow + 1;
            FillRow(newRow, mps);
            standardsGrid[isaltName, newRow].ReadOnly = false;
        }

        private void resetToReference(int iRow)
        {
            var mps = mainPanel.ModifiedList.ElementAt(iRow);

            // A user row is removed from both list and grid, and then all rows are refilled so the
            // row numbers and indexes line up again. A built-in row only gets its default point
            // back.
            if (isUserRow(iRow))
            {
                mainPanel.ModifiedList.Remove(mps);
                standardsGrid.Rows.RemoveAt(iRow);
                FillStandards();
            }
            else
            {
                mps.UserDeliquescencePoint = mps.DefaultDeliquescencePoint;
                FillRow(iRow, mps);
            }
            mainPanel.Dirty = true;
        }

        /// <summary>
        /// Appends 1, 2 and so on until no standard has the name, using an exact, case-sensitive
        /// match: if "New" and "New1" exist, the result is "New2".
        /// </summary>
        private string UniqueSampleName([Localizable(false)] string baseName)
        {
            var find = mainPanel.ModifiedList.FirstOrDefault(x => x.UserName == baseName);
            if (find != null)
            {
                int cnt = 1;
                string uniqueName;
                do
                    uniqueName = baseName + (cnt++);
                while (mainPanel.ModifiedList.FirstOrDefault(x => x.UserName == uniqueName) != null);

                return uniqueName;
            }
            return baseName;
        }

        private void onCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            standardsGrid[e.ColumnIndex, e.RowIndex].Style.ForeColor = SystemColors.WindowText;
        }

        /// <summary>
        /// Walks from the last index down, so removing row i does not shift rows that are still to
        /// be visited. With an empty list nothing is marked dirty.
        /// </summary>
        private void onRestoreAll(object sender, EventArgs e)
        {
            for (var i = mainPanel.ModifiedList.Count - 1; i >= 0; i--)
            {
                var mps = mainPanel.ModifiedList.ElementAt(i);
                if (isUserRow(i))
                {
                    mainPanel.ModifiedList.Remove(mps);
                    standardsGrid.Rows.RemoveAt(i);
                }
                else
                {
                    mps.UserDeliquescencePoint = mps.DefaultDeliquescencePoint;
                    FillRow(i, mps);
                }
                mainPanel.Dirty = true;
            }
            // restore default sort column
            standardsGrid.Sort(standardsGrid.Columns[iDeliqPt], ListSortDirection.Ascending);
        }

        private void onCellPaint(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // A button cell whose value is null, which FillRow sets for unmodified built-in rows,
            // is painted blank so no button shows.
            if (e.RowIndex >= 0 && e.ColumnIndex == iBtnCol)
                if (e.Value == null)    // sort and click resets icons
                    paintHidden(e);
        }

        /// <summary>
        /// Fills the cell with the background, draws a border one pixel smaller so it stays inside
        /// the bounds, and sets Handled so the default button is not painted over it.
        /// </summary>
        private void paintHidden(DataGridViewCellPaintingEventArgs e)
        {
            using (var brush = new SolidBrush(standardsGrid.BackgroundColor))
                e.Graphics.FillRectangle(brush, e.CellBounds);
            var borderRect = e.CellBounds;
            borderRect.Width -= 1;
            borderRect.Height -= 1;
            using (var pen = new Pen(standardsGrid.GridColor))
                e.Graphics.DrawRectangle(pen, borderRect);
            e.Handled = true;
        }

        private void optionsBorderBox2_Load(object sender, System.EventArgs e)
        {
        }

        #region IOptionSubForm Members

        public string ComboListString
        {
            get { return Resources.HumidityStandards; }
        }

        public Image PictureHeader
        {
            get { return Resources.Computer; }
        }

        public string LabelHeader
        {
            get { return Resources.HumidityVerificationStandards; }
        }

        /// <summary>
        /// The grid is refilled from ModifiedList each time the dialog asks for the panel.
        /// </summary>
        public Panel OptionForm
        {
            get
            {
                FillStandards();
                return mainPanel;
            }
        }

        public void DialogClosed()
        {
        }

        private void FillStandards()
        {
            if (mainPanel.ModifiedList != null)
            {
                standardsGrid.RowCount = mainPanel.ModifiedList.Count;
                var iRow = 0;
                foreach (var mps in mainPanel.ModifiedList)
                    FillRow(iRow++, mps);
            }
        }
        #endregion

        /// <summary>
        /// A row counts as user-added when its standard's Standard value is NewStandard.
        /// </summary>
        private bool isUserRow(int iRow)
        {
            var userStandard = mainPanel.ModifiedList.ElementAt(iRow).Standard == DefaultStandardsEnum.NewStandard;
            return userStandard;
        }

        /// <summary>
        /// Bold marks user rows, and on the point column also a changed point. The tooltip gives
        /// the default point with two decimals. The header shows the 1-based row number. The button
        /// reads Delete for user rows, Reset for changed built-in rows, and is null otherwise.
        /// </summary>
        private void FillRow(int iRow, MercuryHumidityStandard standard)
        {
            var isUser = isUserRow(iRow);
            standardsGrid[isaltName, iRow].Value = standard.UserName;
            standardsGrid[isaltName, iRow].Style.Font = isUser ? _boldFont : _defFont;
            standardsGrid[isaltName, iRow].ReadOnly = !isUser;

            standardsGrid[iDeliqPt, iRow].Value = standard.UserDeliquescencePoint;
            var modified = standard.HasUserModifiedDeliquescencePoint;

            standardsGrid[iDeliqPt, iRow].Style.Font = modified || isUser ? _boldFont : _defFont;
            standardsGrid[iDeliqPt, iRow].ToolTipText = modified
                ? Resources.OptionDSCStandards_fillRow_Default__ + standard.DefaultDeliquescencePoint.ToString("F2")
                : "";

            standardsGrid.Rows[iRow].HeaderCell.Value =
                (iRow + 1).ToString(CultureInfo.InvariantCulture);


            if (isUser)
                standardsGrid[iBtnCol, iRow].Value = Resources.OptionDSCStandards_fillRow_Delete;
            else
                standardsGrid[iBtnCol, iRow].Value = modified ? Resources.OptionDSCStandards_fillRow_Reset : null;
        }

        /// <summary>
        /// Writes an edited cell back to the standard at the same index, then redraws that row.
        /// </summary>
        private void UpdateCell(int iRow, int iCol, string valStr)
        {
            var ms = mainPanel.ModifiedList.ElementAt(iRow);
            if (valStr != null)
            {
                switch (iCol)
                {
                    case isaltName:
                        if (ms.UserName != valStr)
                        {
                            ms.UserName = valStr;
                            mainPanel.Dirty = true;

                            // After a rename, a user standard is taken out and added again at the
                            // end of the list, and every row is refilled, so the renamed row moves
                            // to the bottom.
                            if (isUserRow(iRow) && iRow < mainPanel.ModifiedList.Count)
                            {
                                var src = mainPanel.ModifiedList.ElementAt(iRow);
                                mainPanel.ModifiedList.Remove(src);
                                mainPanel.ModifiedList.Add(ms);
                                FillStandards();
                                return;
                            }
                        }
                        break;

                    case iDeliqPt:
                        float nv;
                        // When parsing fails, nothing is stored and the row shows the old point again.
                        if (float.TryParse(valStr, out nv) && !float.IsNaN(nv))
                        {
                            ms.UserDeliquescencePoint = nv;
                            // For user standards the default follows the user value, so the two
                            // stay equal.
                            if (isUserRow(iRow))
                                ms.DefaultDeliquescencePoint = ms.UserDeliquescencePoint;
                            mainPanel.Dirty = true;
                        }
                        break;
                }
            }

            FillRow(iRow, ms);
        }

        /// <summary>
        /// Compares the edited cell's text with the name in every other row, ignoring case under
        /// the current UI culture, so "Salt A" and "salt a" clash. At the first clash it deselects
        /// the other row, writes defaultName into the edited name cell and returns false. A null
        /// grid counts as unique.
        /// </summary>
        public static bool CheckUniqueStandard(DataGridView grid, int rowIndex, int columnIndex, string defaultName)
        {
            if (grid != null)
            {
                var newName = grid[columnIndex, rowIndex].Value as string;
                for (var i = 0; i < grid.Rows.Count; i++)
                {
                    //Ignore the current row as it is the new name
                    var oldName = grid[isaltName, i].Value as string;
                    if (string.Compare(newName, oldName, true, CultureInfo.CurrentUICulture) == 0 && i != rowIndex)
                    {
                        grid[isaltName, i].Selected = false;
                        grid[isaltName, rowIndex].Value = defaultName; //the default name;
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
