/*
 * Edits the list of CTE calibration standards held by mainPanel (ModifiedStandardList) and shows
 * one of them, the active standard, in the name combo, the temperature and analysis boxes and the
 * grid. Reading OptionForm fills the name combo, and each selection change loads the named
 * standard through setActiveStandard, which also locks the editors for read-only standards. The
 * Leave, click and file handlers write edits back into that standard and set mainPanel.Dirty. Rows
 * can be copied between standards through copiedTable, and a CSV file is loaded through the file
 * dialog into fromMatrix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.Mercury.General;
using CalroVex.InstrumentTriosTma;
using CalroVex.InstrumentTriosTmaRH;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.Options
{
    public partial class TMACteStandardOptions : UserControl, IOptionSubForm
    {
        /// <summary>
        /// Held as the common base type because the constructor accepts either the RH or the plain
        /// TMA instrument; only its CTEStandardList is read here.
        /// </summary>
        private TriosMercuryCommonInstrument _tma;
        /// <summary>
        /// Bound to defaultAnalysisCombo with Value as the display text, so the combo's
        /// SelectedItem is a KeyValuePair, which is what setActiveStandard assigns and what the
        /// change handler casts back.
        /// </summary>
        private readonly Dictionary<CTEAnalysisModelSelection, string> analysisTypes = new Dictionary<CTEAnalysisModelSelection, string>();
        /// <summary>
        /// Rows taken by the copy button; it starts empty, so the paste button stays disabled until
        /// something has been copied.
        /// </summary>
        private Dictionary<float, float> copiedTable = new Dictionary<float, float>();

        public TMACteStandardOptions(IInstrument instrument)
        {
            // The RH instrument type is cast to TriosTmaRHInstrument and every other type to
            // TriosTmaInstrument.
            if (instrument.InstrumentType == InstrumentType.CNTL_Mercury_TMA_RH)
            {
                _tma = instrument as TriosTmaRHInstrument;
            }
            else
            {
                _tma = instrument as TriosTmaInstrument;
            }

            InitializeComponent();
            // The analysis block (default analysis, X1, X2) starts hidden here.
            tableLayoutPanel2.Visible = false;

            mainPanel.TriosMercuryTMA = _tma;
            mainPanel.ModifiedStandardList = _tma.CTEStandardList;


            analysisTypes.Add(CTEAnalysisModelSelection.NoAnalysis, Resources.AlphaAtX);
            analysisTypes.Add(CTEAnalysisModelSelection.MeanAlpha, Resources.AlphaX1ToX2);
            analysisTypes.Add(CTEAnalysisModelSelection.AlphaFit, Resources.AlphaFitX1ToX2);

            // Binding the data source can raise SelectedIndexChanged while activeCpi is still
            // null, which only sets Dirty.
            defaultAnalysisCombo.DataSource = new BindingSource(analysisTypes, null);
            defaultAnalysisCombo.DisplayMember = "Value";
            defaultAnalysisCombo.ValueMember = "Key";
            button3.Enabled = false;

            // Reset back to unmodified so changes aren't saved for unmodified standards
            mainPanel.Dirty = false;
        }

        /// <summary>
        /// Rebuilds the name combo from the standard list, skipping null entries, then selects the
        /// first name or loads activeStd by name.
        /// </summary>
        private void FillStandards(string activeStd)
        {
            // Selecting a standard assigns defaultAnalysisCombo.SelectedItem, whose handler sets
            // Dirty, so the flag is saved here and put back at the end.
            bool isDirty = mainPanel.Dirty;
            cpStdCombo.Items.Clear();
            foreach (MercuryCTEStandard sampleThermalInfo in mainPanel.ModifiedStandardList)
            {
                if (sampleThermalInfo != null)
                {
                    cpStdCombo.Items.Add(sampleThermalInfo.UserName);
                }
            }

            if (cpStdCombo.Items.Count > 0)
            {
                if (activeStd == null)
                {
                    cpStdCombo.SelectedIndex = 0;
                }
                else
                {
                    // Loads the named standard into the editors without setting the combo's
                    // selected index.
                    setActiveStandard(activeStd);
                }
            }
            mainPanel.Dirty = isDirty;
        }

        #region IOptionSubForm Interface Members

        public string ComboListString
        {
            get { return Resources.CTECalibrationStandards; }
        }

        public Image PictureHeader
        {
            get { return Resources.Computer; }
        }

        public string LabelHeader
        {
            get { return Resources.CTECalibrationStandards; }
        }

        public Panel OptionForm
        {
            get
            {
                // The combo is rebuilt every time the panel is read.
                FillStandards(null);
                return mainPanel;
            }
        }

        public void DialogClosed()
        {
        }

        #endregion

        /// <summary>
        /// Returns the first standard whose name matches sampleName ignoring case, or null when
        /// none does.
        /// </summary>
        private MercuryCTEStandard heatCapacityItemFromSampleName(string sampleName)
        {
            var lowerName = sampleName.ToLower();

            foreach (MercuryCTEStandard sampleThermalInfo in mainPanel.ModifiedStandardList)
            {
                if (sampleThermalInfo.UserName.ToLower() == lowerName)
                {
                    return sampleThermalInfo;
                }
            }

            return null;
        }

        private void setActiveStandard(string sampleName)
        { 
            MercuryCTEStandard cpiSelection = heatCapacityItemFromSampleName(sampleName);
            setActiveStandard(cpiSelection);
        }

        /// <summary>
        /// Loads a standard into every editor and makes it the active standard.
        /// </summary>
        private void setActiveStandard(MercuryCTEStandard standard)
        {
            if (standard != null)
            {
                tempLoBox.Text = formatTemp(standard.LowTempLimit);
                tempHighBox.Text = formatTemp(standard.HighTempLimit);
                cpGrid.Standard = standard;
                // A read-only standard gets a DropDownList so its name cannot be typed over;
                // otherwise the name is editable and onLeave commits the change.
                cpStdCombo.DropDownStyle = standard.ReadOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                removeStdBtn.Enabled = !(standard.ReadOnly);
                activeCpi = standard;
                removeButton.Enabled = !(standard.ReadOnly);
                addRowButton.Enabled = !(standard.ReadOnly);
                tempLoBox.ReadOnly = standard.ReadOnly;
                tempHighBox.ReadOnly = standard.ReadOnly;
                cpGrid.AllowEdit = !standard.ReadOnly;
                flowLayoutPanel7.Visible = !standard.ReadOnly;

                if (activeCpi != null)
                {
                    if (!standard.ReadOnly)
                    {
                        // Remove is enabled only while the table has more than one row, so
                        // removing can never leave it empty.
                        removeButton.Enabled = (activeCpi.TemperatureCteDict.Count > 1);
                    }
                    // X1 shows the single analysis point for NoAnalysis and the lower analysis
                    // limit otherwise; OnLeaveX1 writes back to the same field.
                    if (activeCpi.AnalysisSelection == CTEAnalysisModelSelection.NoAnalysis)
                    {
                        x1TextBox.Text = formatTemp(standard.SingleAnalysisPoint);
                    }
                    else
                    {
                        x1TextBox.Text = formatTemp(standard.LowerAnalysisLimit);
                    }

                    x2TextBox.Text = formatTemp(standard.UpperAnalysisLimit);
                    HideShowAnalysisTextBoxes(activeCpi.AnalysisSelection);
                }

                defaultAnalysisCombo.SelectedItem = analysisTypes.FirstOrDefault(x => x.Key == standard.AnalysisSelection);
            }
            else
            {
                tempLoBox.Text = tempHighBox.Text = "";
            }

            // Paste is enabled for an editable standard once something has been copied and is
            // always disabled for a read-only one.
            if (!(activeCpi.ReadOnly))
            {
                if (copiedTable.Count > 0)
                {
                    button3.Enabled = true;
                }
            }
            else
            {
                button3.Enabled = false;
            }


        }

        /// <summary>
        /// The standard the editors show and the handlers write into; it is null until the first
        /// selection.
        /// </summary>
        MercuryCTEStandard activeCpi { get; set; }

        /// <summary>
        /// Appends a new standard to the list and the combo; setting SelectedIndex raises
        /// OnStandardChange, which loads it by name, so the unique name from CreateNew matters.
        /// </summary>
        private void OnAddStandard(object sender, EventArgs e)
        {
            MercuryCTEStandard newItem = CreateNew();
            mainPanel.ModifiedStandardList.Add(newItem);
            int newIndex = cpStdCombo.Items.Add(newItem.UserName);
            cpStdCombo.SelectedIndex = newIndex;
            mainPanel.Dirty = true;
        }

        /// <summary>
        /// Builds a custom standard with five rows at temperatures 0, 50, 100, 150 and 200, each
        /// with value 1, and with NoAnalysis selected.
        /// </summary>
        private MercuryCTEStandard CreateNew()
        {
            string newName = uniqueSampleName(Resources.CTEStd);

            var tempDict = new Dictionary<float, float>
            {
                {0, 1f},
                {50, 1f},
                {100, 1f},
                {150, 1f},
                {200, 1f}
            };

            MercuryCTEStandard cte = new MercuryCTEStandard(DefaultStandardsEnum.CustomStandard, newName, 100f, 0, tempDict, CTEAnalysisModelSelection.NoAnalysis, 100, 0, 50);
            mainPanel.Dirty = true;
            return cte;
        }

        /// <summary>
        /// Which field X1 feeds depends on the active standard's analysis selection.
        /// </summary>
        private void OnLeaveX1(object sender, EventArgs e)
        {
            mainPanel.Dirty = true;
            if (activeCpi != null)
            {
                if (activeCpi.AnalysisSelection == CTEAnalysisModelSelection.NoAnalysis)
                {
                    activeCpi.SingleAnalysisPoint = (float)onLeaveTempBox(x1TextBox);
                }
                else
                {
                    activeCpi.LowerAnalysisLimit = (float)onLeaveTempBox(x1TextBox);
                }
                
            }
        }

        private void OnLeaveX2(object sender, EventArgs e)
        {            
            mainPanel.Dirty = true;
            if (activeCpi != null)
            {
                activeCpi.UpperAnalysisLimit = (float) onLeaveTempBox(x2TextBox);
            }
        }

        /// <summary>
        /// Compares names ignoring case and appends 1, 2, … until the name is free; for example,
        /// with "Std" and "Std1" taken, "Std" becomes "Std2". A free baseName is returned as it is.
        /// </summary>
        private string uniqueSampleName([System.ComponentModel.Localizable(false)] string baseName)
        {
            if (mainPanel.ModifiedStandardList.Any(x => x.UserName.ToLower().Equals(baseName.ToLower())))
            {
                string uniqueName;
                int index = 1;

                //Append a number to the name until it is no longer already in the list of standards
                do
                {
                    uniqueName = baseName + index++;
                } while
                     (mainPanel.ModifiedStandardList.Any(x => x.UserName.ToLower().Equals(uniqueName.ToLower())));

                return uniqueName;
            }

            return baseName;
        }

        private void OnStandardChange(object sender, EventArgs e)
        {
            // The index is -1 after the items are cleared or while the typed text matches no item;
            // returning here avoids looking up a null name.
            if (cpStdCombo.SelectedIndex == -1)
            {
                return;
            }
            var text = (string)cpStdCombo.SelectedItem;
            setActiveStandard(text);
        }

        /// <summary>
        /// Commits a name typed into the combo when focus leaves it.
        /// </summary>
        private void onLeave(object sender, EventArgs e)
        {
            var cb = sender as ComboBox;
            if (cb != null)
            {
                // The check against the current name is case-sensitive, so changing only the case
                // of the name still counts as a rename.
                if (activeCpi != null && !activeCpi.UserName.Equals(cb.Text))
                {
                    if (!activeCpi.ReadOnly)
                    {
                        // The clash check ignores case and skips the active standard itself; a
                        // clashing name gets a numeric suffix, for example "Std" becomes "Std1".
                        bool nameTaken = mainPanel.ModifiedStandardList.Any(x => x != null && x != activeCpi && x.UserName.ToLower().Equals(cb.Text.ToLower()));
                        activeCpi.UserName = nameTaken ? uniqueSampleName(cb.Text) : cb.Text;
                        // Rebuilding the combo shows the new name and reselects this standard.
                        FillStandards(activeCpi.UserName);
                    }
                }
            }
        }

        private void OnRemoveStandard(object sender, EventArgs e)
        {
            if (activeCpi != null)
            {
                mainPanel.ModifiedStandardList.Remove(activeCpi);
                mainPanel.Dirty = true;
                // After removal the first remaining standard is selected.
                FillStandards(null);
            }
        }

        private void pasteBtn_Click(object sender, EventArgs e)
        {
            // The matrix is applied to the active standard only when it reports IsValid.
            var mpf = new MatrixFromFile(2);

            if (mpf.IsValid)
            {
                fromMatrix(activeCpi, mpf.Matrix);
            }
        }

        private bool fromMatrix(MercuryCTEStandard standard, TAMatrix m)
        {
            // Returns false and leaves the table untouched when the standard is read-only, the
            // matrix does not have exactly two columns, or the matrix repeats a temperature.
            if ((!standard.ReadOnly) && (m.ColumnCount == 2))
            {
                // Temperatures are dictionary keys, so the rows are checked for repeats before the
                // old table is cleared.
                var table = new Dictionary<float, float>();
                int n = m.RowCount;
                for (int i = 0; i < n; i++)
                {
                    float temp = (float) m[i, 0];
                    if (table.ContainsKey(temp))
                    {
                        return false;
                    }
                    table.Add(temp, (float) m[i, 1]);
                }
                standard.TemperatureCteDict.Clear();
                foreach (var row in table)
                {
                    standard.TemperatureCteDict.Add(row.Key, row.Value);
                }
                cpGrid.Standard = standard;
                mainPanel.Dirty = true;
                return true;
            }
            return false;
        }

        private void OnClearAll(object sender, EventArgs e)
        {
            if ((activeCpi != null) && (!activeCpi.ReadOnly))
            {
                activeCpi.TemperatureCteDict.Clear();
                // One row with NaN as both temperature and value is left in place, so the grid
                // still shows a single row.
                activeCpi.TemperatureCteDict.Add(float.NaN, float.NaN);
                cpGrid.Standard = activeCpi;
                mainPanel.Dirty = true;
            }
        }

        /// <summary>
        /// Parses the box's text, writes the formatted value back into the box and returns it; text
        /// that does not parse gives 0, so "abc" becomes 0 in both the box and the standard.
        /// </summary>
        private double onLeaveTempBox(TextBox tb)
        {
            mainPanel.Dirty = true;
            double temp = 0;
            if (tb != null)
            {
                double.TryParse(tb.Text, out temp);
                tb.Text = formatTemp(temp);
            }
            return temp;
        }

        private void OnLeaveLow(object sender, EventArgs e)
        {
            mainPanel.Dirty = true;
            if (activeCpi != null)
            {
                // The parsed value is stored as a float.
                activeCpi.LowTempLimit = (float)onLeaveTempBox(tempLoBox);
            }
        }

        private void OnLeaveHigh(object sender, EventArgs e)
        {
            mainPanel.Dirty = true;
            if (activeCpi != null)
            {
                activeCpi.HighTempLimit = (float)onLeaveTempBox(tempHighBox);
            }
        }

        private string formatTemp(double temp)
        {
            // Every temperature box shows values through this same no-exponent format.
            return DoubleFormatter.Format(temp, DoubleFormatter.DoubleFormat.NoExponent, 10, 2, false);
        }

        /// <summary>
        /// This also runs when setActiveStandard assigns SelectedItem; then it writes back the same
        /// selection but still marks the panel dirty.
        /// </summary>
        private void defaultAnalysisCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            mainPanel.Dirty = true;
            if (defaultAnalysisCombo.SelectedItem != null && activeCpi != null)
            {
                var selectedAnalysis = (KeyValuePair<CTEAnalysisModelSelection, string>)defaultAnalysisCombo.SelectedItem;
                activeCpi.AnalysisSelection = selectedAnalysis.Key;

                if (selectedAnalysis.Key == CTEAnalysisModelSelection.NoAnalysis)
                {
                    x1TextBox.Text = formatTemp(activeCpi.SingleAnalysisPoint);
                }
                else
                {
                    x1TextBox.Text = formatTemp(activeCpi.LowerAnalysisLimit);
                }

                HideShowAnalysisTextBoxes(selectedAnalysis.Key);
                x2TextBox.Text = formatTemp(activeCpi.UpperAnalysisLimit);
            }
        }


        /// <summary>
        /// NoAnalysis uses one point, so the X2 row (label9 and flowLayoutPanel6) is hidden; the
        /// mean and fit analyses need both limits.
        /// </summary>
        private void HideShowAnalysisTextBoxes(CTEAnalysisModelSelection analysis)
        {
            if (analysis == CTEAnalysisModelSelection.NoAnalysis)
            {
                flowLayoutPanel6.Visible = false;
                label9.Visible = false;
            }
            else
            {
                flowLayoutPanel6.Visible = true;
                label9.Visible = true;
            }
        }

        private void addRowButton_Click(object sender, EventArgs e)
        {
            // The new row sits 50 above the highest temperature with value 1; with rows 0 to 200
            // the new key is 250, so it never repeats an existing temperature.
            activeCpi.TemperatureCteDict.Add(activeCpi.TemperatureCteDict.Keys.Max() + 50f, 1f);
            cpGrid.Standard = activeCpi;
            mainPanel.Dirty = true;
            if (activeCpi.TemperatureCteDict.Count > 1)
            {
                removeButton.Enabled = true;
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            // The grid removes its selected row only when more than one row exists; the count is
            // read again afterwards to disable Remove once one row is left.
            if (activeCpi.TemperatureCteDict.Count > 1)
            {
                cpGrid.DeleteSelectedRow();
            }
            if (activeCpi.TemperatureCteDict.Count == 1)
            {
                removeButton.Enabled = false;
            }
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            // Only CSV files are offered; the chosen file is read in openFileDialog1_FileOk.
            loadFileDlg.Filter = "CSV files (*.csv)|*.csv";
            loadFileDlg.ShowDialog();
        }

        private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var mpf = new MatrixFromFile(loadFileDlg.FileName, 2);
            TAMatrix m = mpf.Matrix;
            // When fromMatrix returns false (read-only standard, wrong column count or a repeated
            // temperature) the table stays as it was.
            fromMatrix(activeCpi, m);
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            // A separate copy is taken, so later edits to this standard do not change what will be
            // pasted.
            copiedTable = new Dictionary<float,float>(activeCpi.TemperatureCteDict);
            button3.Enabled = !activeCpi.ReadOnly;
        }

        private void Button3_Click(object sender, EventArgs e)
        {
            // A fresh copy is assigned on each paste, so the same rows can be pasted into several
            // standards without them sharing one dictionary.
            activeCpi.TemperatureCteDict = new Dictionary<float, float>(copiedTable);
            cpGrid.Standard = activeCpi;
            removeButton.Enabled = activeCpi.TemperatureCteDict.Count > 1;
            mainPanel.Dirty = true;
        }
    }
}
