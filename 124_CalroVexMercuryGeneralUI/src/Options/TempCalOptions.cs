/*
 * Edits the instrument's temperature standards in a grid whose row i always shows entry i of a
 * working list, and hands that list to the instrument on save. Cell edits, button clicks and the
 * add button each change the working list, mark it dirty and redraw the affected rows through
 * FillRow. FillStandards rebuilds every row and runs again each time the host reads OptionForm.
 * SaveDataChanges writes only after some change was accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.GeneralUI.Options
{
    /// <summary>
    /// Options page of the Mercury temperature calibration standards: the user edits the melt
    /// temperature and enthalpy of each standard, adds own standards, and resets or deletes them.
    /// The edits go to a copy of the instrument's list, which replaces the instrument's list (and
    /// its file) when the options dialog finishes. The page is its own options panel.
    /// </summary>
    public class TempCalOptions : Panel, IOptionSubForm, CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel
    {
        /// <summary>
        /// These indexes follow the order in which the constructor adds the columns (name, Tm, Hf,
        /// then the button column), so the two must stay in step.
        /// </summary>
        private const int iName = 0; // Column indexes
        private const int iTmRef = 1;
        private const int iHfRef = 2;
        private const int iBtnCol = 3;

        private readonly TriosMercuryCommonInstrument _instrument;
        /// <summary>
        /// Every add and remove changes this list and the grid rows together, at the same index.
        /// </summary>
        private readonly List<MercuryTemperatureKCellStandard> _modifiedList;
        /// <summary>
        /// Set by every accepted change, a reset or a delete, and never cleared in this class.
        /// </summary>
        private bool _dirty;
        private readonly DataGridView _standardsGrid = new DataGridView();

        public TempCalOptions(IInstrument instrument)
        {
            var mercuryInstrument = instrument as TriosMercuryCommonInstrument;
            // The page needs TemperatureStandardsList and SaveTempStandardTableToFile from this
            // type, so any other instrument, or null, throws here.
            if (mercuryInstrument == null)
            {
                throw new Exception("Instrument is not of type TriosMercuryCommonInstrument!!!!");
            }

            _instrument = mercuryInstrument;
            // The working list is built once, at construction.
            _modifiedList = new List<MercuryTemperatureKCellStandard>(mercuryInstrument.TemperatureStandardsList);
            Dock = DockStyle.Fill;

            _standardsGrid.Dock = DockStyle.Fill;
            _standardsGrid.AllowUserToAddRows = false;
            _standardsGrid.AllowUserToDeleteRows = false;
            _standardsGrid.EditMode = DataGridViewEditMode.EditOnEnter;
            _standardsGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = Resources.Name });
            _standardsGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Tm" });
            _standardsGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Hf" });
            // The button column has no header; FillRow sets each row's button text to Delete,
            // Reset or nothing.
            _standardsGrid.Columns.Add(new DataGridViewButtonColumn());
            _standardsGrid.CellEndEdit += OnCellEndEdit;
            _standardsGrid.CellContentClick += OnCellContentClick;

            var addButton = new System.Windows.Forms.Button { Text = Resources.NewStandard, AutoSize = true };
            addButton.Click += OnAddStandard;
            var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttonPanel.Controls.Add(addButton);

            Controls.Add(_standardsGrid);
            Controls.Add(buttonPanel);
            FillStandards();
        }

        #region IOptionSubForm implementation

        public string ComboListString => Resources.TempStandards;

        public Image PictureHeader => Resources.Computer;

        public string LabelHeader => Resources.TemperatureCalibrationStandards;

        public Panel OptionForm
        {
            get
            {
                // Rebuilt on every fetch, so the grid matches the working list whenever the page
                // is shown again.
                FillStandards();
                return this;
            }
        }

        public void DialogClosed()
        {
        }

        #endregion

        private void FillStandards()
        {
            // Setting RowCount first gives the grid exactly one row per standard, dropping extra
            // rows or adding blank ones that the loop then fills.
            _standardsGrid.RowCount = _modifiedList.Count;
            for (int iRow = 0; iRow < _modifiedList.Count; iRow++)
            {
                FillRow(iRow, _modifiedList[iRow]);
            }
        }

        private bool IsUserRow(int iRow)
        {
            // Only custom standards count as the user's own: their names can be edited and they
            // can be deleted, while built-in ones can only be edited and reset.
            return _modifiedList[iRow].Standard == DefaultStandardsEnum.CustomStandards;
        }

        private void FillRow(int iRow, MercuryTemperatureKCellStandard standard)
        {
            bool isUser = IsUserRow(iRow);
            _standardsGrid[iName, iRow].Value = standard.UserName;
            _standardsGrid[iName, iRow].ReadOnly = !isUser;
            _standardsGrid[iTmRef, iRow].Value = standard.UserTemperature;
            // For a Curie standard the enthalpy cell is shown empty and locked.
            _standardsGrid[iHfRef, iRow].Value = standard.IsCurie ? (object)string.Empty : standard.UserEnthalpy;
            _standardsGrid[iHfRef, iRow].ReadOnly = standard.IsCurie;
            // Row headers are 1-based: row index 0 is labelled 1.
            _standardsGrid.Rows[iRow].HeaderCell.Value = (iRow + 1).ToString(CultureInfo.InvariantCulture);

            if (isUser)
            {
                _standardsGrid[iBtnCol, iRow].Value = Resources.OptionDSCStandards_fillRow_Delete;
            }
            else
            {
                // A built-in standard shows Reset only while its HasUserModified flags report a
                // changed temperature or enthalpy; otherwise the button is blank.
                _standardsGrid[iBtnCol, iRow].Value = (standard.HasUserModifiedTemp || standard.HasUserModifiedEnthalpy) ? Resources.OptionDSCStandards_fillRow_Reset : null;
            }
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            MercuryTemperatureKCellStandard standard = _modifiedList[e.RowIndex];
            string valStr = _standardsGrid[e.ColumnIndex, e.RowIndex].Value?.ToString();
            // A null cell value ends the handler with no change and no redraw.
            if (valStr == null)
            {
                return;
            }

            float val;
            switch (e.ColumnIndex)
            {
                case iName:
                    // A name already used by another standard is not taken.
                    if (standard.UserName != valStr && _modifiedList.All(x => x.UserName != valStr))
                    {
                        standard.UserName = valStr;
                        _dirty = true;
                    }
                    break;
                case iTmRef:
                    // Parsing uses the current culture; text that does not parse, or an unchanged
                    // value, leaves the standard as it was, and the FillRow below puts its old
                    // value back in the cell.
                    if (float.TryParse(valStr, out val) && val != standard.UserTemperature)
                    {
                        standard.UserTemperature = val;
                        _dirty = true;
                    }
                    break;
                case iHfRef:
                    if (float.TryParse(valStr, out val) && val != standard.UserEnthalpy)
                    {
                        standard.UserEnthalpy = val;
                        _dirty = true;
                    }
                    break;
            }
            // Redrawing also refreshes the button text, so changing a built-in value can make
            // Reset appear.
            FillRow(e.RowIndex, standard);
        }

        private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row (index -1) and in the other columns are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != iBtnCol)
            {
                return;
            }

            MercuryTemperatureKCellStandard standard = _modifiedList[e.RowIndex];
            if (IsUserRow(e.RowIndex))
            {
                // The standard is removed from the list and its row from the grid at the same
                // index, then every row is refilled so the header numbers close the gap.
                _modifiedList.Remove(standard);
                _standardsGrid.Rows.RemoveAt(e.RowIndex);
                FillStandards();
            }
            else
            {
                // Reset restores both defaults at once, even if only one of them was changed.
                standard.UserEnthalpy = standard.DefaultEnthalpy;
                standard.UserTemperature = standard.DefaultTemperature;
                FillRow(e.RowIndex, standard);
            }
            // Any click in the button column marks the list dirty, including one on the blank
            // button of an unchanged built-in row.
            _dirty = true;
        }

        private void OnAddStandard(object sender, EventArgs e)
        {
            var newStandard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.CustomStandards, UniqueSampleName(Resources.NewStandard), 0, 25);
            _modifiedList.Add(newStandard);
            _dirty = true;

            // The new standard goes at the end of the list, so its grid row index equals its list
            // index.
            int iNewRow = _standardsGrid.RowCount;
            _standardsGrid.RowCount = iNewRow + 1;
            FillRow(iNewRow, newStandard);
        }

        private string UniqueSampleName([Localizable(false)] string baseName)
        {
            string uniqueName = baseName;
            int i = 1;
            // Tries the base name, then base1, base2 and so on; if the base name and base1 are
            // taken, the result is base2.
            while (_modifiedList.Any(x => x.UserName == uniqueName))
            {
                uniqueName = baseName + (i++);
            }
            return uniqueName;
        }

        #region IOptionsPanel implementation

        [Localizable(false)]
        public string PanelName
        {
            // Fixed panel name, kept out of localization.
            get { return "OptionTempCalStandards"; }
        }

        /// <summary>
        /// When the user changed the standards, the edited list replaces the instrument's list and
        /// its file is rewritten.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // Nothing is written unless a change was accepted, and the method returns true either
            // way.
            if (_dirty)
            {
                _instrument.TemperatureStandardsList = _modifiedList;
                _instrument.SaveTempStandardTableToFile();
            }
            return true;
        }

        public bool Validate()
        {
            // Always reports valid: bad entries are already rejected as each cell edit ends, in
            // OnCellEndEdit.
            return true;
        }

        public void Dump()
        {
        }

        #endregion
    }
}
