/*
 * Lets the user edit a grid of temperature calibration standards and send a single-point room
 * temperature calibration to the instrument. The constructor copies the instrument's standards
 * into mainPanel.ModifiedList, hides columns by instrument type, subscribes to real-time signal
 * updates for the measured-value label, and loads any stored single-point calibration. Grid edits
 * flow from OnCellEndEdit through UpdateCell into FillRow, and add, reset and restore actions go
 * straight to FillRow or row removal; all of them rely on grid row i showing ModifiedList element
 * i. The options host reads OptionForm, which refills the grid from ModifiedList and returns
 * mainPanel. The Apply and Clear buttons call the FEP calibration methods directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.ThermalResources.Properties;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;


namespace CalroVex.Mercury.TmaUI.Options
{
    public class TmaTempCalOptions : Panel, IOptionSubForm
    {
        /// <summary>
        /// Bold marks custom rows and values the user changed away from their defaults; FillRow
        /// picks between this font and _defFont per cell.
        /// </summary>
        readonly Font _boldFont;
        readonly Font _defFont;
        /// <summary>
        /// These indexes must follow the order in which InitializeComponent adds the columns:
        /// nameID, MaterialType, tmBox, hfBox, resetBtn.
        /// </summary>
        const int iName = 0; // Column indexes
        const int iMaterial = 1;
        const int iTmRef = 2;
        const int iHfRef = 3;
        const int iBtnCol = 4;

        private readonly TriosMercuryCommonInstrument _instrument;
        private readonly IMercuryVariable _temperatureVariable;

        /// <summary>
        /// After the instrument constructor runs this is never null: it is either the stored
        /// calibration or an empty response. applyButton_Click casts it to
        /// TmaCmdGetSinglePointTempCalResponse and fills it in.
        /// </summary>
        public IMercuryCalibration SinglePointTemp { get; set; }

        public TmaTempCalOptions(CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument)
        {

            // Any other instrument type gives null here and throws below, before any controls are
            // built.
            _instrument = instrument as TriosMercuryCommonInstrument;

            if (_instrument == null)
            {
                throw new Exception("Instrument is not of type TriosMercuryCommonInstrument!!!!");
            }

            InitializeComponent();
            // roomTempTB_TextChanged enables the button again whenever the text box holds
            // non-blank text, including when the text is set below from a stored calibration.
            applyButton.Enabled = false;

            // The new list means Add and Remove done here leave the instrument's
            // TemperatureStandardsList unchanged.
            mainPanel.ModifiedList = new List<MercuryTemperatureKCellStandard>(_instrument.TemperatureStandardsList);

            //if we are a Discovery curie, we don't have Hf
            if (_instrument.InstrumentType == InstrumentType.DiscoveryTMA450)
            {
                // DiscoveryTMA450 shows the material column only when DTA is enabled and always
                // hides the Hf column. Every other type hides the material column and keeps Hf.
                if (!_instrument.TheMercuryInstrument.Cortex.IsDtaEnabled)
                    standardsGrid.Columns[iMaterial].Visible = false;

                standardsGrid.Columns[iHfRef].Visible = false;
            }
            else
            {
                standardsGrid.Columns[iMaterial].Visible = false;
            }

            standardsGrid.EditMode = DataGridViewEditMode.EditOnEnter;
            // The button column takes whatever grid width is left after the row header and the
            // name, Hf and Tm columns, minus 2 pixels.
            standardsGrid.Columns[iBtnCol].Width =
                standardsGrid.Width - standardsGrid.RowHeadersWidth
                - standardsGrid.Columns[iName].Width - standardsGrid.Columns[iHfRef].Width - standardsGrid.Columns[iTmRef].Width - 2;

            _boldFont = new Font(standardsGrid.Font, FontStyle.Bold);
            _defFont = new Font(standardsGrid.Font, FontStyle.Regular);

            //Set the instruments for the controls
            mainPanel.Instrument = _instrument;
            // The display id of this variable supplies the unit text for both the measured label
            // and the room temperature label.
            _temperatureVariable = _instrument.TheSignalsService.Factory.Create(_instrument.TheApplicationService.VariablesHandler, ThermalVariableConstants.IdFepSampleTemperatureUncal_C);
            measuredSignalUnit.Text = _instrument.TheUnitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id);
            roomTempUnitLB.Text = _instrument.TheUnitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id); ;

            //Show the measured sample temperature on each real time signal update
            _instrument.TheMercuryInstrument.Cortex.RealTimeSignalStatusChanged += (sender, args) =>
            {
                // The handler runs the formatting on a task and formats SignalList[5] with
                // _temperatureVariable's preferences. updateLabelText then moves the label write
                // onto the UI thread.
                Task.Factory.StartNew(() => updateLabelText(
                    _instrument.TheSignalsService.Formatter.Format(
                    _instrument.TheApplicationService.VariablesHandler.VariablePreferences
                , _temperatureVariable
                , (double)((CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryRealTimeSignalsStatus)_instrument.TheMercuryInstrument.Cortex.RealTimeSignalsStatus).SignalList[5])));
            };


            // If a calibration is stored, its ObservedTemp is shown with two decimals, for example
            // 23.456 becomes "23.46". If none is stored, an empty response is created so that
            // Apply has an object to fill.
            SinglePointTemp = _instrument.TheMercuryInstrument.FEP.GetCalibration(Thermal.Mercury.InstrumentSupport.CalibrationTypes.SinglePointTemperatureVerification);

            if (SinglePointTemp != null)
            {
                roomTempTB.Text = string.Format("{0:0.00}", (SinglePointTemp as TmaCmdGetSinglePointTempCalResponse).ObservedTemp);
            }
            else
            {
                SinglePointTemp = new TmaCmdGetSinglePointTempCalResponse();
            }
        }

        private delegate void updateLabelTextDelegate(string newText);

        /// <summary>
        /// When the call comes from a worker thread, the method re-enters itself through Invoke,
        /// which runs synchronously on the label's UI thread, and then sets the text there.
        /// </summary>
        private void updateLabelText(string newText)
        {
            if (measuredSignalLB.InvokeRequired)
            {
                var d = new updateLabelTextDelegate(updateLabelText);
                measuredSignalLB.Invoke(d, new[] { newText });
            }
            else
            {
                measuredSignalLB.Text = newText;
            }
        }

        /// <summary>
        /// Only builds the controls. _instrument, the fonts and SinglePointTemp stay unset, so
        /// handlers that read them need the instrument constructor.
        /// </summary>
        public TmaTempCalOptions()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Name edits are checked for duplicates first. On a duplicate, CheckUniqueStandard has
        /// already put a generated unique name into the cell, and the model keeps its old name.
        /// </summary>
        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == iName)
            {
                if (!CheckUniqueStandard(sender as DataGridView, e.RowIndex, e.ColumnIndex, UniqueSampleName(Resources.NewStandard)))
                {
                    // The box is shown from a task, so the handler returns without waiting for the
                    // user to close it.
                    Task.Factory.StartNew(() => TAMessageBox.Show(MainApp.App.MainForm, Resources.BadStandardNameTitle, Resources.DuplicateStandardName, MessageBoxIcon.Error));
                    return; // Don't update
                }
            }
            // A cell holding a non-string value, such as the float that FillRow writes, gives null
            // here. UpdateCell then changes nothing and only redraws the row.
            object val = standardsGrid[e.ColumnIndex, e.RowIndex].Value;
            UpdateCell(e.RowIndex, e.ColumnIndex, val as string);
        }

        private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == iBtnCol)
            {
                resetToReference(e.RowIndex);
            }
        }

        /// <summary>
        /// Both the model and the grid grow at the end, so the new grid row index equals the new
        /// element's index in ModifiedList.
        /// </summary>
        private void OnAddStandard(object sender, EventArgs e)
        {
            MercuryTemperatureKCellStandard newStandard;
            // The numeric constructor arguments differ by type: 100 for DiscoveryTMARH and
            // DiscoveryTMA, 0 for all other types.
            if (_instrument.InstrumentType == InstrumentType.DiscoveryTMARH || _instrument.InstrumentType == InstrumentType.DiscoveryTMA)
                newStandard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.CustomStandards, UniqueSampleName(Resources.NewStandard), 100, 25);  // made up values
            else
                newStandard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.CustomStandards, UniqueSampleName(Resources.NewStandard), 0, 25);  // made up values

            // Only plain DiscoveryTMA marks new standards as Curie-point standards, which makes
            // FillRow blank their Hf cell and set it read-only.
            if (_instrument.InstrumentType == InstrumentType.DiscoveryTMA)
            {
                newStandard.IsCurie = true;
            }
            mainPanel.ModifiedList.Add(newStandard);
            mainPanel.Dirty = true;

            int iNewRow = standardsGrid.RowCount;
            standardsGrid.RowCount = iNewRow + 1;
            FillRow(iNewRow, newStandard);
            // FillRow already sets the name cell editable for custom rows; this sets it again for
            // the new row.
            standardsGrid[iName, iNewRow].ReadOnly = false;
        }

        /// <summary>
        /// Custom rows are removed from both the list and the grid at the same index, so the rows
        /// stay aligned. Built-in rows get their user temperature and enthalpy copied back from the
        /// defaults and are redrawn.
        /// </summary>
        private void resetToReference(int iRow)
        {
            MercuryTemperatureKCellStandard standard = mainPanel.ModifiedList.ElementAt(iRow);
            if (isUserRow(iRow))
            {
                mainPanel.ModifiedList.Remove(standard);
                standardsGrid.Rows.RemoveAt(iRow);
            }
            else
            {
                standard.UserEnthalpy = standard.DefaultEnthalpy;
                standard.UserTemperature = standard.DefaultTemperature;
                FillRow(iRow, standard);
            }
            mainPanel.Dirty = true;
        }

        /// <summary>
        /// Adds the smallest counter that makes the name unused in ModifiedList. For example, if
        /// baseName and baseName+"1" are both taken, the result is baseName+"2". Comparison is
        /// exact and case-sensitive, unlike CheckUniqueStandard.
        /// </summary>
        private string UniqueSampleName([Localizable(false)] string baseName)
        {
            if (mainPanel.ModifiedList.FirstOrDefault(x => x.UserName == baseName) != null)
            {
                string uniqueName;
                int i = 1;
                do
                {
                    uniqueName = baseName + (i++);
                } while (mainPanel.ModifiedList.FirstOrDefault(x => x.UserName == uniqueName) != null);
                return uniqueName;
            }
            return baseName;
        }

        private void onCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            standardsGrid[e.ColumnIndex, e.RowIndex].Style.ForeColor = SystemColors.WindowText; // reset color to black
        }

        /// <summary>
        /// With an empty list nothing runs and Dirty is left as it was.
        /// </summary>
        private void onRestoreAll(object sender, EventArgs e)
        {
            // run through the list backwards
            for (int i = mainPanel.ModifiedList.Count - 1; i >= 0; --i)
            {
                MercuryTemperatureKCellStandard standard = mainPanel.ModifiedList.ElementAt(i);
                if (isUserRow(i))
                {
                    mainPanel.ModifiedList.Remove(standard);
                    standardsGrid.Rows.RemoveAt(i);
                }
                else
                {
                    standard.UserEnthalpy = standard.DefaultEnthalpy;
                    standard.UserTemperature = standard.DefaultTemperature;
                    FillRow(i, standard);
                }
                mainPanel.Dirty = true;
            }
        }

        /// <summary>
        /// A null button value is what FillRow writes for built-in rows with nothing to reset, so
        /// those cells are drawn without a button.
        /// </summary>
        private void onCellPaint(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if ((e.RowIndex >= 0) && (e.ColumnIndex == iBtnCol) && (e.Value == null))
            {
                paintHidden(e);
            }
        }

        /// <summary>
        /// Fills the cell with the grid background and draws a grid-colored outline shrunk by one
        /// pixel so it stays inside the cell bounds.
        /// </summary>
        private void paintHidden(DataGridViewCellPaintingEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(standardsGrid.BackgroundColor), e.CellBounds);
            Rectangle outlineRect = e.CellBounds;
            outlineRect.Width -= 1;
            outlineRect.Height -= 1;
            e.Graphics.DrawRectangle(new Pen(standardsGrid.GridColor), outlineRect);
            e.Handled = true; // Prevent adding another paint (no text)
        }
        private void optionsBorderBox2_Load(object sender, EventArgs e)
        {

        }

        #region IOptionSubForm implementation

        /// <summary>
        /// Returns a multiple choice string for the options tree
        /// </summary>
        public string ComboListString => Resources.TempStandards;

        public Image PictureHeader => Resources.Computer;

        public string LabelHeader => Resources.TemperatureCalibrationStandards;

        /// <summary>
        /// The user control to be displayed
        /// </summary>
        public Panel OptionForm
        {
            // Each read rebuilds every grid row from ModifiedList, then hands back mainPanel,
            // which hosts the grid, rather than this panel.
            get
            {
                FillStandards();

                return mainPanel;
            }
        }

        public void DialogClosed()
        {

        }

        #endregion

        /// <summary>
        /// Setting RowCount to the list length keeps grid rows and list elements one-to-one before
        /// each row is filled. A null list leaves the grid unchanged.
        /// </summary>
        private void FillStandards()
        {
            if (mainPanel.ModifiedList != null)
            {
                standardsGrid.RowCount = mainPanel.ModifiedList.Count;
                int iRow = 0;
                foreach (MercuryTemperatureKCellStandard standard in mainPanel.ModifiedList)
                {
                    FillRow(iRow++, standard);
                }
            }
        }

        /// <summary>
        /// A row counts as a user row only when its element's Standard is CustomStandards, whatever
        /// its name.
        /// </summary>
        private bool isUserRow(int iRow)
        {
            MercuryStandard stds = mainPanel.ModifiedList.ElementAt(iRow);
            return (stds).Standard == DefaultStandardsEnum.CustomStandards;
        }
        /// <summary>
        /// isUserRow reads ModifiedList at iRow rather than the given standard, so the caller must
        /// pass the element stored at that index.
        /// </summary>
        private void FillRow(int iRow, MercuryTemperatureKCellStandard standard)
        {
            bool user = false;
            bool enth = false;
            bool isUser = isUserRow(iRow);


            standardsGrid[iName, iRow].Value = standard.UserName;
            standardsGrid[iName, iRow].Style.Font = isUser ? _boldFont : _defFont;
            standardsGrid[iName, iRow].ReadOnly = !isUser;

            // Custom rows get an editable combo box. Built-in rows show plain text and are
            // read-only.
            standardsGrid[iMaterial, iRow].Value = standard.IsCurie ? Resources.CuriePoint : Resources.MeltPoint;
            if (standard.Standard != DefaultStandardsEnum.CustomStandards)
            {
                ((DataGridViewComboBoxCell)standardsGrid[iMaterial, iRow]).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                standardsGrid[iMaterial, iRow].ReadOnly = true;
            }
            else
            {
                ((DataGridViewComboBoxCell)standardsGrid[iMaterial, iRow]).DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            }

            standardsGrid[iTmRef, iRow].Value = standard.UserTemperature;
            user = standard.HasUserModifiedTemp;
            // On DiscoveryTMA, enth stays false, so a changed enthalpy never turns bold, gets a
            // tooltip or brings up the Reset button.
            if (_instrument.InstrumentType != InstrumentType.DiscoveryTMA)
                enth = standard.HasUserModifiedEnthalpy;

            standardsGrid[iTmRef, iRow].Style.Font = (user || isUser) ? _boldFont : _defFont;
            // The tooltip shows the default value with two decimals, and only when the user has
            // changed the temperature.
            standardsGrid[iTmRef, iRow].ToolTipText = user ? Resources.OptionDSCStandards_fillRow_Default__ + standard.DefaultTemperature.ToString("F2") : "";

            //if we are a Curie, then we clear any existing enthalpy and make sure it's readOnly
            if (standard.IsCurie)
            {
                standardsGrid[iHfRef, iRow].Value = String.Empty;
                standardsGrid[iHfRef, iRow].ReadOnly = true;
            }
            else
            {
                standardsGrid[iHfRef, iRow].Value = standard.UserEnthalpy;
            }
            standardsGrid[iHfRef, iRow].Style.Font = (enth || isUser) ? _boldFont : _defFont;
            standardsGrid[iHfRef, iRow].ToolTipText = enth ? Resources.OptionDSCStandards_fillRow_Default__ + standard.DefaultEnthalpy.ToString("F2") : "";

            // Row headers are 1-based, so row 0 shows "1".
            standardsGrid.Rows[iRow].HeaderCell.Value = (iRow + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

            // The button column shows Delete for custom rows and Reset for built-in rows with a
            // change. It is null otherwise, which onCellPaint draws as an empty cell.
            bool resetOrDeleteBool = (user || enth);
            if (isUser)
            {
                standardsGrid[iBtnCol, iRow].Value = Resources.OptionDSCStandards_fillRow_Delete;
            }
            else
            {
                standardsGrid[iBtnCol, iRow].Value = resetOrDeleteBool ? Resources.OptionDSCStandards_fillRow_Reset : null;
            }
        }

        /// <summary>
        /// Ends by redrawing the row from the model in every case, so rejected or unparsable input
        /// is replaced by the stored value.
        /// </summary>
        private void UpdateCell(int iRow, int iCol, string valStr)
        {
            MercuryTemperatureKCellStandard standard = mainPanel.ModifiedList.ElementAt(iRow);

            if (valStr != null) // Don't update on escape
            {
                float val;
                switch (iCol)
                {
                    case iName:
                        if (standard.UserName != valStr)
                        {
                            standard.UserName = valStr;
                            mainPanel.Dirty = true;
                            // oldStandard is the same element fetched again, so removing it and
                            // adding it back moves the renamed standard to the end of
                            // ModifiedList.
                            if (isUserRow(iRow) && (iRow < mainPanel.ModifiedList.Count))
                            {
                                MercuryTemperatureKCellStandard oldStandard = mainPanel.ModifiedList.ElementAt(iRow);

                                // switch places for the user one
                                mainPanel.ModifiedList.Remove(oldStandard);
                                mainPanel.ModifiedList.Add(standard);
                            }
                        }
                        break;

                    case iMaterial:
                        // The Curie text sets IsCurie and any other text clears it. Dirty is set
                        // only when the flag actually changes.
                        if (valStr == Resources.CuriePoint)
                        {
                            if (!standard.IsCurie)
                            {
                                standard.IsCurie = true;
                                mainPanel.Dirty = true;
                            }
                        }
                        else if (standard.IsCurie)
                        {
                            standard.IsCurie = false;
                            mainPanel.Dirty = true;
                        }
                        break;
                    case iTmRef:
                        // Parsing uses the current culture, and NaN is rejected. For example,
                        // "12.5" sets UserTemperature to 12.5, and on a custom row
                        // DefaultTemperature too, while "abc" leaves everything unchanged.
                        if (float.TryParse(valStr, out val) && !float.IsNaN(val))
                        {
                            standard.UserTemperature = val;
                            if (isUserRow(iRow))
                            {
                                // Custom rows keep default and user values equal, so Reset cannot
                                // bring back an older number.
                                standard.DefaultTemperature = standard.UserTemperature; // make them the same
                            }
                            mainPanel.Dirty = true;
                        }
                        break;
                    case iHfRef:
                        {
                            if (float.TryParse(valStr, out val) && !float.IsNaN(val))
                            {
                                standard.UserEnthalpy = val;
                                if (isUserRow(iRow))
                                {
                                    standard.DefaultEnthalpy = standard.UserEnthalpy; // make them the same
                                }
                                mainPanel.Dirty = true;
                            }
                        }
                        break;
                }
            }
            FillRow(iRow, standard);
        }

        /// <summary>
        /// Compares the edited cell with the name column of every other row, ignoring case under
        /// the current UI culture, so "abc" and "ABC" clash. On the first clash it writes
        /// defaultName into the edited row's name cell and returns false. A null grid returns true.
        /// </summary>
        public static bool CheckUniqueStandard(DataGridView grid, int rowIndex, int columnIndex, string defaultName)
        {
            if (grid != null)
            {
                string newName = grid[columnIndex, rowIndex].Value as string;
                for (int i = 0; i < grid.Rows.Count; ++i)
                {
                    string sampleName = grid[iName, i].Value as string;
                    if ((string.Compare(newName, sampleName, true, System.Globalization.CultureInfo.CurrentUICulture) == 0)
                        && (i != rowIndex))
                    {
                        grid[iName, i].Selected = false;
                        grid[iName, rowIndex].Value = defaultName;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Stamps the response with the current time and a new GUID, then parses the text box with
        /// Convert.ToSingle in the current culture, which throws FormatException on text it cannot
        /// parse.
        /// </summary>
        private void applyButton_Click(object sender, EventArgs e)
        {
            TmaCmdGetSinglePointTempCalResponse tempCalResp = SinglePointTemp as TmaCmdGetSinglePointTempCalResponse;

            if (tempCalResp == null)
            {
                TAMessageBox.Show("Failed to send the Room Temperature values to the instrument", "Failed", MessageBoxIcon.Warning, "");
                return;
            }
            tempCalResp.TimeApplied = DateTime.Now;
            tempCalResp.GUID = Guid.NewGuid();
            tempCalResp.ObservedTemp = Convert.ToSingle(roomTempTB.Text);
            // On success the stored calibration is read back from the instrument and shown.
            // Setting the text re-enables Apply through TextChanged, so the disable must come
            // after it.
            if (_instrument.TheMercuryInstrument.FEP.SetCalibration(tempCalResp))
            {
                // update the local instance of the calRes object
                TAMessageBox.Show("Successfully sent the Room Temperature values to the instrument", "Success", MessageBoxIcon.Information, "");
                SinglePointTemp = _instrument.TheMercuryInstrument.FEP.GetCalibration(Thermal.Mercury.InstrumentSupport.CalibrationTypes.SinglePointTemperatureVerification);
                roomTempTB.Text = string.Format("{0:0.00}", (SinglePointTemp as TmaCmdGetSinglePointTempCalResponse).ObservedTemp);
                applyButton.Enabled = false;
            }
            else
            {
                TAMessageBox.Show("Failed to send the Room Temperature values to the instrument", "Failed", MessageBoxIcon.Warning, "");
            }
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            // Clearing the text box makes roomTempTB_TextChanged disable Apply.
            _instrument.TheMercuryInstrument.FEP.UnsetCalibration(Thermal.Mercury.InstrumentSupport.CalibrationTypes.SinglePointTemperatureVerification);
            roomTempTB.Text = "";
        }

        /// <summary>
        /// Allows control keys, digits and a single '.', so a minus sign cannot be typed.
        /// </summary>
        private void roomTempTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
            {
                e.Handled = true;
            }

            // Verify if there is already a decimal point
            if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
            {
                e.Handled = true;
            }
        }

        private void roomTempTB_TextChanged(object sender, EventArgs e)
        {
            applyButton.Enabled = !string.IsNullOrWhiteSpace(roomTempTB.Text);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel fillPanel;
        private System.Windows.Forms.DataGridView standardsGrid;
        /// <summary>
        /// Holds the shared ModifiedList, the Dirty flag and the Instrument. It is the control that
        /// OptionForm returns.
        /// </summary>
        private MainStandardsPanel mainPanel;
        private System.Windows.Forms.Button addRow;
        private System.Windows.Forms.Button restoreBtn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameID;
        private System.Windows.Forms.DataGridViewComboBoxColumn MaterialType;
        private System.Windows.Forms.DataGridViewTextBoxColumn tmBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn hfBox;
        private System.Windows.Forms.DataGridViewButtonColumn resetBtn;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.TextBox roomTempTB;
        private System.Windows.Forms.Label measuredLB;
        private System.Windows.Forms.Label roomTempLB;
        private System.Windows.Forms.Label measuredSignalLB;
        private System.Windows.Forms.Label roomTempUnitLB;
        private System.Windows.Forms.Label measuredSignalUnit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the Columns.AddRange call here sets the column indexes that iName through
        /// iBtnCol depend on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TmaTempCalOptions));
            System.Windows.Forms.DataGridViewCellStyle nameCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle tmCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle hfCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.topPanel = new System.Windows.Forms.Panel();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.fillPanel = new System.Windows.Forms.Panel();
            this.roomTempUnitLB = new System.Windows.Forms.Label();
            this.measuredSignalUnit = new System.Windows.Forms.Label();
            this.measuredSignalLB = new System.Windows.Forms.Label();
            this.clearButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.roomTempTB = new System.Windows.Forms.TextBox();
            this.measuredLB = new System.Windows.Forms.Label();
            this.roomTempLB = new System.Windows.Forms.Label();
            this.restoreBtn = new System.Windows.Forms.Button();
            this.addRow = new System.Windows.Forms.Button();
            this.standardsGrid = new System.Windows.Forms.DataGridView();
            this.nameID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.tmBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hfBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.resetBtn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.mainPanel = new MainStandardsPanel();
            this.topPanel.SuspendLayout();
            this.fillPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.standardsGrid)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.optionsBorderBox2);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            this.optionsBorderBox2.Load += new System.EventHandler(this.optionsBorderBox2_Load);
            // 
            // fillPanel
            // 
            this.fillPanel.Controls.Add(this.roomTempUnitLB);
            this.fillPanel.Controls.Add(this.measuredSignalUnit);
            this.fillPanel.Controls.Add(this.measuredSignalLB);
            this.fillPanel.Controls.Add(this.clearButton);
            this.fillPanel.Controls.Add(this.applyButton);
            this.fillPanel.Controls.Add(this.roomTempTB);
            this.fillPanel.Controls.Add(this.measuredLB);
            this.fillPanel.Controls.Add(this.roomTempLB);
            this.fillPanel.Controls.Add(this.restoreBtn);
            this.fillPanel.Controls.Add(this.addRow);
            this.fillPanel.Controls.Add(this.standardsGrid);
            resources.ApplyResources(this.fillPanel, "fillPanel");
            this.fillPanel.Name = "fillPanel";
            // 
            // roomTempUnitLB
            // 
            resources.ApplyResources(this.roomTempUnitLB, "roomTempUnitLB");
            this.roomTempUnitLB.Name = "roomTempUnitLB";
            // 
            // measuredSignalUnit
            // 
            resources.ApplyResources(this.measuredSignalUnit, "measuredSignalUnit");
            this.measuredSignalUnit.Name = "measuredSignalUnit";
            // 
            // measuredSignalLB
            // 
            resources.ApplyResources(this.measuredSignalLB, "measuredSignalLB");
            this.measuredSignalLB.Name = "measuredSignalLB";
            // 
            // clearButton
            // 
            resources.ApplyResources(this.clearButton, "clearButton");
            this.clearButton.Name = "clearButton";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // roomTempTB
            // 
            resources.ApplyResources(this.roomTempTB, "roomTempTB");
            this.roomTempTB.Name = "roomTempTB";
            this.roomTempTB.TextChanged += new System.EventHandler(this.roomTempTB_TextChanged);
            this.roomTempTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.roomTempTB_KeyPress);
            // 
            // measuredLB
            // 
            resources.ApplyResources(this.measuredLB, "measuredLB");
            this.measuredLB.Name = "measuredLB";
            // 
            // roomTempLB
            // 
            resources.ApplyResources(this.roomTempLB, "roomTempLB");
            this.roomTempLB.Name = "roomTempLB";
            // 
            // restoreBtn
            // 
            resources.ApplyResources(this.restoreBtn, "restoreBtn");
            this.restoreBtn.Name = "restoreBtn";
            this.restoreBtn.UseVisualStyleBackColor = true;
            this.restoreBtn.Click += new System.EventHandler(this.onRestoreAll);
            // 
            // addRow
            // 
            resources.ApplyResources(this.addRow, "addRow");
            this.addRow.Name = "addRow";
            this.addRow.UseVisualStyleBackColor = true;
            this.addRow.Click += new System.EventHandler(this.OnAddStandard);
            // 
            // standardsGrid
            // 
            this.standardsGrid.AllowUserToAddRows = false;
            this.standardsGrid.AllowUserToOrderColumns = true;
            this.standardsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.standardsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.standardsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.standardsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameID,
            this.MaterialType,
            this.tmBox,
            this.hfBox,
            this.resetBtn});
            resources.ApplyResources(this.standardsGrid, "standardsGrid");
            this.standardsGrid.Name = "standardsGrid";
            this.standardsGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.onCellBeginEdit);
            this.standardsGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellContentClick);
            this.standardsGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEndEdit);
            this.standardsGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.onCellPaint);
            // 
            // nameID
            // 
            nameCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.nameID.DefaultCellStyle = nameCellStyle;
            resources.ApplyResources(this.nameID, "nameID");
            this.nameID.Name = "nameID";
            this.nameID.ReadOnly = true;
            this.nameID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // MaterialType
            // 
            this.MaterialType.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            resources.ApplyResources(this.MaterialType, "MaterialType");
            this.MaterialType.Items.AddRange(new object[] {
            "Curie Point",
            "Melt Point"});
            this.MaterialType.Name = "MaterialType";
            // 
            // tmBox
            // 
            tmCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            tmCellStyle.Format = "N2";
            tmCellStyle.NullValue = "25.0";
            this.tmBox.DefaultCellStyle = tmCellStyle;
            resources.ApplyResources(this.tmBox, "tmBox");
            this.tmBox.Name = "tmBox";
            this.tmBox.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // hfBox
            // 
            hfCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            hfCellStyle.Format = "N2";
            hfCellStyle.NullValue = "25";
            this.hfBox.DefaultCellStyle = hfCellStyle;
            resources.ApplyResources(this.hfBox, "hfBox");
            this.hfBox.Name = "hfBox";
            this.hfBox.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.fillPanel);
            this.mainPanel.Controls.Add(this.topPanel);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Instrument = null;
            this.mainPanel.Name = "mainPanel";
            // 
            // TmaTempCalOptions
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mainPanel);
            this.Name = "TmaTempCalOptions";
            this.Click += new System.EventHandler(this.OnAddStandard);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.fillPanel.ResumeLayout(false);
            this.fillPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.standardsGrid)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
