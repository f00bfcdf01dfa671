/*
 * A WinForms user control that shows and edits flow calibration tables for up to three flow
 * channels with a nitrogen and a helium table each, the GDM serial number, the gas type choices
 * and, when the instrument reports a blending line, a pair of blend percentages. Values move
 * between the instrument and the screen through two TARpcDataLink components. RefreshValuesOnForm
 * pulls the fields into holder text boxes whose Tag is read as a TADoubleArraySet, and
 * SetTableWithData copies each set into one of the six grids in viewGrids. OnGDMTableEdit checks
 * each cell edit, and OnSendValuesToInstrument writes the grid rows back into the data link's
 * cached results before saving every bound control. Tables can also be imported from XML or CSV
 * files, which are sent by direct remote calls and then reloaded, or printed through a
 * PrintDocument whose page callback shares the streamToPrint and pageNumber fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Misc.CustomControls;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using Hashtable = System.Collections.Hashtable;
using MainAppNotify = CalroVex.Utils.MainAppNotify;

namespace CalroVex.ThermalGeneral.ThermalControls
{
    public class GDM : UserControl
    {
        /// <summary>
        /// Largest number of points per table that the send path and the CSV import accept; a table
        /// with more rows than this gets an error message and is not written.
        /// </summary>
        private const int MAXPOINTS = 15;
        /// <summary>
        /// Notification id passed to MainAppNotify when building or printing the calibration
        /// printout throws.
        /// </summary>
        public const ushort NotifyServiceCalibrationTabPrintFailed = 2000;
        /// <summary>
        /// Grids indexed as [channel - 1, gas], where gas 0 is the nitrogen grid and 1 the helium
        /// grid; GetDataHolderCtrlByIndex uses the same index pair for the matching holder control.
        /// It is assigned only when an instrument accessor exists during construction, so it stays
        /// null otherwise.
        /// </summary>
        readonly DataGridView[, ] viewGrids;

        /// <summary>
        /// Print state shared by ButtonPrintCalibrationTableClick and PdPrintTablePage: the font is
        /// set just before printing, streamToPrint holds the header text, and pageNumber counts
        /// pages across PrintPage callbacks and returns to 0 after the last page.
        /// </summary>
        private Font printFont;
        private StringReader streamToPrint;
        private int pageNumber;

        private ErrorProvider errorProvider1;
        private Button button4;
        /// <summary>
        /// Binds controls to Instrument.GDM fields; its ControlInfoDic, keyed by control, holds the
        /// last RPC result, which the send path edits in place before saving.
        /// </summary>
        private TARpcDataLink GDMDataLink;
        private Button button3;
        private TabPage tabPageNitrogen1;
        private DataGridView dataGridViewNitrogen1;
        private DataGridView dataGridViewNitrogen2;
        private DataGridView dataGridViewNitrogen3;
        private TabControl gasTabControl;
        private DataGridView dataGridViewHelium1;
        private DataGridView dataGridViewHelium2;
        private DataGridViewTextBoxColumn ColumnRequested;
        private DataGridViewTextBoxColumn ColumnMeasured;
        private DataGridViewTextBoxColumn ColumnOffset;
        private DataGridViewTextBoxColumn ColumnRequested2;
        private DataGridViewTextBoxColumn ColumnMeasured2;
        private DataGridViewTextBoxColumn ColumnOffset2;
        private TabPage tabPageNitrogen2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private Button button2;
        private ComboBox cmbGas2;
        private Button buttonPrintCalibrationTable;
        private ComboBox cmbGas1;
        private Panel panelCalibration;
        private ControlExpander controlExpanderCalibrationTables;
        private Label labelGasTwoType;
        private Label labelGasOneType;
        private Label label4;
        private Label label3;
        private TabPage tabPageHelium2;
        private TabPage tabPageHelium1;
        /// <summary>
        /// Holder controls bound to the six calibration table fields; their Tag is read back as the
        /// table's TADoubleArraySet by GetDataTableByIndex.
        /// </summary>
        private TextBox txtNitrogenCh1;
        private TextBox txtHeliumCh3;
        private TextBox txtHeliumCh2;
        private TextBox txtHeliumCh1;
        private TextBox txtNitrogenCh2;
        private TextBox txtNitrogenCh3;
        private TextBox txtGDMSerialNo;
        private Button btnApplyGDMSerialNo;
        private Label label10;
        private TabPage tabPageNitrogen3;
        private TabPage tabPageHelium3;
        private Label labelGasFourType;
        private Label labelGas4;
        private Label labelGasThreeType;
        private Label labelGas3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private DataGridView dataGridViewHelium3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private GroupBox groupBoxBlending;
        private Label label9;
        private TextBox blendBPercentTextBox;
        private Label label11;
        private Label label8;
        private TextBox blendAPercentTextBox;
        private Label label7;
        private Label label5;
        private Label label1;
        private ComboBox cmbGas4;
        /// <summary>
        /// Binds the four gas combo boxes to the Instrument.Preferences gas type fields, separately
        /// from GDMDataLink.
        /// </summary>
        private TARpcDataLink PreferencesDataLink;
        private ComboBox cmbGas3;
        private IContainer components = null;

        public GDM()
        {
            InitializeComponent();
            // Without an instrument accessor the constructor stops right after building the
            // controls, so the blend handlers, viewGrids and the tab removal below are all
            // skipped.
            if (iiAccessor.GetInstAccessor() == null)
            {
                return;
            }
            // Hook up event handlers for blending percent textboxes
            blendBPercentTextBox.TextChanged += OnBlendEditPercentChanged;
            blendAPercentTextBox.TextChanged += OnBlendEditPercentChanged;
            // Row order is channel 1 to 3 and column order nitrogen then helium, matching
            // GetDataHolderCtrlByIndex.
            viewGrids = new [, ]{{dataGridViewNitrogen1, dataGridViewHelium1}, {dataGridViewNitrogen2, dataGridViewHelium2}, {dataGridViewNitrogen3, dataGridViewHelium3}};
            controlExpanderCalibrationTables.ExpandedState = true;
            // The remote calls below run only at run time, not when the control is opened in the
            // designer.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                string instType = iiAccessor.GetInstAccessor() != null ? iiAccessor.GetInstAccessor().Startup.InstType : string.Empty;
                // All blending controls are hidden first and shown again only when the remote
                // query below confirms a blending line.
                labelGas3.Visible = labelGas4.Visible = labelGasThreeType.Visible = labelGasFourType.Visible = false;
                // The Get returns an object; a result that is not a TAIntSet, or a value other
                // than 1, counts as no blending line.
                bool blendingLinePresent = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.GDM.USBSetting.BlendingLinePresent", typeof (TAIntSet),
                    iiAccessor.GetInstAccessor().Startup, TACommandType.Get, null) is TAIntSet set && set.value == 1;
                labelGas3.Visible = labelGas4.Visible = labelGasThreeType.Visible = labelGasFourType.Visible = groupBoxBlending.Visible = blendingLinePresent;
                // For NGDSC only the channel 2 tabs remain, and their captions are cut to the text
                // after the last space, e.g. 'Ch 2 Nitrogen' becomes 'Nitrogen'; with no space
                // LastIndexOf gives -1 and the whole caption stays.
                if (instType.ToUpper() == "NGDSC")
                {
                    gasTabControl.Controls.Remove(tabPageNitrogen1);
                    gasTabControl.Controls.Remove(tabPageHelium1);
                    gasTabControl.Controls.Remove(tabPageNitrogen3);
                    gasTabControl.Controls.Remove(tabPageHelium3);
                    tabPageNitrogen2.Text = tabPageNitrogen2.Text.Substring(tabPageNitrogen2.Text.LastIndexOf(' ') + 1);
                    tabPageHelium2.Text = tabPageHelium2.Text.Substring(tabPageHelium2.Text.LastIndexOf(' ') + 1);
                }
                else if (!blendingLinePresent)
                {
                    // Without a blending line the channel 3 tabs are removed, leaving four tabs
                    // for channels 1 and 2.
                    gasTabControl.Controls.Remove(tabPageNitrogen3);
                    gasTabControl.Controls.Remove(tabPageHelium3);
                }
            }
        }

        /// <summary>
        /// Values are loaded before the TextChanged handler is attached, so filling in the serial
        /// number during this load does not run OnValueTextChanged. RefreshValuesOnForm returns at
        /// once when there is no accessor, so the null viewGrids is not touched then.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();
            RefreshValuesOnForm();
            // Derived changes should go after base.InitLayout()
            txtGDMSerialNo.TextChanged += OnValueTextChanged;
        }

        #region GDM Tab event handlers

        // Gets data from grid and sends them to instrument
        private void OnSendValuesToInstrument(object sender, EventArgs e)
        {
            // The channels to send follow from the visible tab count: 6 tabs give channels 1 to 3,
            // 4 tabs give 1 and 2, and 2 tabs, the NGDSC layout, give only channel 2 because those
            // tabs are the channel 2 pages.
            int startIndex = 1;
            int endIndex = gasTabControl.TabCount / 2;
            if (gasTabControl.TabCount == 2)
            {
                startIndex = 2;
                endIndex = 2;
            }
            for (int index = startIndex; index <= endIndex; index++)
            {
                for (int gasIndex = 1; gasIndex <= 2; gasIndex++)
                {
                    DataGridView dataView = viewGrids[index - 1, gasIndex - 1];
                    TADoubleArraySet retTable = new TADoubleArraySet();
                    if (dataView.RowCount > 0)
                    {
                        int totalPoints = 0;
                        // Rows count as points only while both of their first two cells hold text;
                        // the first row with an empty cell ends the table, so rows after a gap are
                        // not sent.
                        for (int i = 0; i < dataView.RowCount; i++)
                        {
                            // Error text comes from OnGDMTableEdit. Returning here skips
                            // ValidateAndSaveAllControls, so nothing is saved, although tables
                            // handled earlier in the loop already have their cached sets changed.
                            if (!string.IsNullOrWhiteSpace(dataView.Rows[i].Cells[0].ErrorText) || !string.IsNullOrWhiteSpace(dataView.Rows[i].Cells[1].ErrorText))
                            {
                                TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorTitle, Resources.GDMInvalidValue, MessageBoxIcon.Error);
                                return;
                            }
                            if (dataView.Rows[i].Cells[0].Value?.ToString() != null && !string.IsNullOrWhiteSpace(dataView.Rows[i].Cells[0].Value.ToString()) &&
                                dataView.Rows[i].Cells[1].Value?.ToString() != null && !string.IsNullOrWhiteSpace(dataView.Rows[i].Cells[1].Value.ToString()))
                            {
                                totalPoints++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // An oversized table is skipped with a message while the loop goes on, and
                        // the save below still runs for the others.
                        if (totalPoints > MAXPOINTS)
                        {
                            TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorTitle, Resources.GDMSendingValuesExceedsLimit, MessageBoxIcon.Error);
                        }
                        else
                        {
                            retTable.Points.value = totalPoints;
                            retTable.Points.max = 10;
                            if (totalPoints > 0)
                            {
                                retTable.Measured = new TADoubleSet[totalPoints];
                                retTable.Correct = new TADoubleSet[totalPoints];
                                for (int i = 0; i < totalPoints; i++)
                                {
                                    // Parses with the current culture, the same culture
                                    // OnGDMTableEdit validates with.
                                    retTable.Measured[i] = new TADoubleSet(double.Parse(dataView.Rows[i].Cells[0].Value.ToString()), string.Empty);
                                    retTable.Correct[i] = new TADoubleSet(double.Parse(dataView.Rows[i].Cells[1].Value.ToString()), string.Empty);
                                }
                            }
                            // Only the Measured and Correct arrays of the cached RPC result are
                            // replaced; its other fields stay as loaded, and a control without a
                            // cached TADoubleArraySet is left unchanged.
                            var ctrl = GetDataHolderCtrlByIndex(index - 1, gasIndex - 1);
                            if (GDMDataLink.ControlInfoDic.ContainsKey(ctrl) && GDMDataLink.ControlInfoDic[ctrl].RpcMethodResult is TADoubleArraySet)
                            {
                                TADoubleArraySet set = GDMDataLink.ControlInfoDic[ctrl].RpcMethodResult as TADoubleArraySet;
                                set.Measured = retTable.Measured;
                                set.Correct = retTable.Correct;
                            }
                        }
                    }
                }
            }
            // Saves every control bound to GDMDataLink, including the serial number and blend
            // fields, then confirms with a message box.
            GDMDataLink.ValidateAndSaveAllControls();
            TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.GDM_OnSendValuesToInstrument_Values_Sent, Resources.GDM_OnSendValuesToInstrument_Values_sent_to_the_instrument, MessageBoxIcon.Information);
        }

        // Validates an edited table value and recalculates the offset of its row.
        private void OnGDMTableEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (sender is DataGridView view)
            {
                // The offset is cleared first, so a blank or invalid edit leaves the row without
                // an offset.
                view.Rows[e.RowIndex].Cells[2].Value = null;
                if (view.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null ||
                    string.IsNullOrWhiteSpace(view.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                {
                    return;
                }

                // Float style accepts a sign, a decimal point and an exponent but no thousands
                // separators; parsing uses the current culture.
                if (!double.TryParse(view.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(),
                        NumberStyles.Float,
                        CultureInfo.CurrentCulture,
                        out double requestVal))
                {
                    view.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = Resources.InValidValueTip;
                    return;
                }

                // The partner cell is the other of columns 0 and 1. When it is empty or does not
                // parse, the error mark goes on the partner cell, not on the edited one.
                if (view.Rows[e.RowIndex].Cells[e.ColumnIndex == 0 ? 1 : 0].Value == null ||
                    !double.TryParse(view.Rows[e.RowIndex].Cells[e.ColumnIndex == 0 ? 1 : 0].Value.ToString(),
                        NumberStyles.Float,
                        CultureInfo.CurrentCulture,
                        out double measureVal))
                {
                    view.Rows[e.RowIndex].Cells[e.ColumnIndex == 0 ? 1 : 0].ErrorText = Resources.InValidValueTip;
                    return;
                }

                // Both branches give column 0 minus column 1, rounded to two places: with 10.50 in
                // column 0 and 10.25 in column 1 the offset is 0.25, shown as "0.25".
                double result = (e.ColumnIndex == 0) ? Math.Round(requestVal - measureVal, 2) : Math.Round(measureVal - requestVal, 2);
                // Error marks on all three cells are cleared only when both values parse.
                view.Rows[e.RowIndex].Cells[2].ErrorText = view.Rows[e.RowIndex].Cells[1].ErrorText = view.Rows[e.RowIndex].Cells[0].ErrorText = null;
                view.Rows[e.RowIndex].Cells[2].Value = $"{result:F2}";
            }
        }

        // Refresh data tables on form
        private void RefreshValuesOnForm()
        {
            if (iiAccessor.GetInstAccessor() is iiAccessor accessor)
            {
                if (accessor.GDM != null)
                {
                    // Pulls the GDM fields into their bound controls, then refills all six grids
                    // from the holder Tags, including grids whose tabs were removed.
                    GDMDataLink.GetAllDataFromAccessor(accessor, accessor.GDM, true);
                    // Set loaded tables on screen
                    for (int i = 1; i <= 3; i++)
                    {
                        for (int j = 1; j <= 2; j++)
                        {
                            SetTableWithData(viewGrids[i - 1, j - 1], GetDataTableByIndex(i - 1, j - 1));
                        }
                    }
                }
                // Gas type preferences load independently of whether GDM data is present.
                if (accessor.InstrumentPreferences != null)
                {
                    PreferencesDataLink.GetAllDataFromAccessor(accessor, accessor.InstrumentPreferences, true);
                }
            }
        }

        /// <summary>
        /// Returns null when the holder's Tag is not a TADoubleArraySet; SetTableWithData then
        /// leaves the grid empty.
        /// </summary>
        private TADoubleArraySet GetDataTableByIndex(int row, int column)
        {
            return GetDataHolderCtrlByIndex(row, column).Tag as TADoubleArraySet;
        }

        /// <summary>
        /// Row 1 picks channel 2 and row 2 channel 3; row 0, or any other value, falls back to
        /// channel 1. Column 0 picks nitrogen and any other column helium.
        /// </summary>
        private Control GetDataHolderCtrlByIndex(int row, int column)
        {
            Control ctrl = (column == 0) ? txtNitrogenCh1 : txtHeliumCh1;
            switch (row)
            {
                case 1:
                    ctrl = (column == 0) ? txtNitrogenCh2 : txtHeliumCh2;
                    break;
                case 2:
                    ctrl = (column == 0) ? txtNitrogenCh3 : txtHeliumCh3;
                    break;
            }

            return ctrl;
        }

        // Start printing
        private void ButtonPrintCalibrationTableClick(object sender, System.EventArgs e)
        {
            // One catch covers building the text and printing, and reports the failure through a
            // notification without a dialog.
            try
            {
                //Get full string to print
                string stringToPrint = (MainApp.App is IHasInstrument iHasInstrument && iHasInstrument.Instrument.InstrumentType == InstrumentType.GDSC ? Resources.DSCCalibrationTablePrinting : Resources.TGACalibrationTablePrinting).Replace(@"\n", "\n").Replace(@"\t", "\t");
                stringToPrint = stringToPrint.Replace("<DATE>", DateTime.Now.ToShortDateString());
                stringToPrint = stringToPrint.Replace("<SERIALNUMBER>", txtGDMSerialNo.Text);
                stringToPrint = stringToPrint.Replace("<GAS1>", labelGasOneType.Text);
                stringToPrint = stringToPrint.Replace("<GAS2>", labelGasTwoType.Text);
                // PdPrintTablePage reads the header from this reader; printDoc.Print raises
                // PrintPage for each page before it returns, so the reader can be closed in the
                // finally block.
                streamToPrint = new StringReader(stringToPrint);
                try
                {
                    PrintDocument printDoc = new PrintDocument();
                    PrintDialog printDialog = new PrintDialog {Document = printDoc, AllowSomePages = false};
                    using (var wrapper = DialogWrapper.CreateFromCommonDialog(printDialog))
                    {
                        // Printing starts only on an OK result; the lambda is handed to the
                        // wrapper as a callback into the modal-dialog default-result provider.
                        if (wrapper.ShowDialog(this, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_ThermalControls_GDM_PromptToPrint(printDoc)) == DialogResult.OK)
                        {
                            printFont = new Font(@"Courier", 10);
                            // The handler goes on a fresh PrintDocument each time, so it is never
                            // attached twice.
                            printDoc.PrintPage += PdPrintTablePage;
                            printDoc.Print();
                        }
                    }
                }
                finally
                {
                    streamToPrint.Close();
                }
            }
            catch (Exception exc)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, NotifyServiceCalibrationTabPrintFailed, Resources.GDM_ButtonPrintCalibrationTableClick_Printing_Information_threw_exception__ + exc.Message, exc, false);
            }
        }

        //The call back method which actually does the printing
        private void PdPrintTablePage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            float linesPerPage;
            int count = 0;
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            String line;

            // Print header if at first page, only the first section will be printed
            if (pageNumber == 0)
            {
                // Lines that fit the margin area, e.g. a 900-unit-high area with a 15-unit line
                // height gives 60 lines; the header is cut there and the rest of the reader is not
                // printed, since later pages skip this block.
                linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
                while (count < linesPerPage && ((line = streamToPrint.ReadLine()) != null))
                {
                    float yPos2 = topMargin + (count * printFont.GetHeight(ev.Graphics));
                    ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos2, new StringFormat());
                    count++;
                }
            }
            // Print table subject
            float yPos = topMargin + (++count * printFont.GetHeight(ev.Graphics));
            // Pages pair up as channel pageNumber / 2 + 1, nitrogen on even pages and helium on
            // odd ones, e.g. page 3 is titled channel 2 helium.
            line = string.Format(Resources.GDM_PdPrintTablePage_Channel__0___1__Table__, pageNumber / 2 + 1, pageNumber % 2 == 0 ? Resources.StringNitrogen : Resources.StringHelium);
            ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
            count++;
            // Print table part
            // Create a bitmap of the table
            bool isDSC = MainApp.App is IHasInstrument iHasInstrument && iHasInstrument.Instrument.InstrumentType == InstrumentType.GDSC;
            // Page n prints grid [n / 2, n % 2], e.g. page 5 prints the channel 3 helium grid.
            int rowIndex = pageNumber / 2;
            int colIndex = pageNumber % 2;
            if (isDSC)
                rowIndex = 1; // always use channel 2 for DSC
            DataGridView view = viewGrids[rowIndex, colIndex];
            // The grid is drawn at its on-screen size, so the image holds only what the grid
            // currently shows and is placed unscaled under the title.
            using (Bitmap bitmap = new Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(bitmap, new Rectangle(0, 0, view.Width, view.Height));
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawImage(bitmap, new Point(ev.MarginBounds.Left, (int)yPos));
            }

            // Get ready to print next page. There are totally 6 pages here.
            if (pageNumber++ < (isDSC ? 1 : 5))
            {
                ev.HasMorePages = true;
            }
            else
            {
                ev.HasMorePages = false;
                pageNumber = 0;
            }
        }

        /// <summary>
        /// Copies the chosen gas name into the matching label; the labels for gas 1 and 2 also fill
        /// the GAS1 and GAS2 placeholders in the printout.
        /// </summary>
        private void OnGasComboBoxChanged(object sender, EventArgs e)
        {
            if (sender == cmbGas1)
            {
                labelGasOneType.Text = cmbGas1.Text;
            }
            else if (sender == cmbGas2)
            {
                labelGasTwoType.Text = cmbGas2.Text;
            }
            else if (sender == cmbGas3)
            {
                labelGasThreeType.Text = cmbGas3.Text;
            }
            else if (sender == cmbGas4)
            {
                labelGasFourType.Text = cmbGas4.Text;
            }
        }

        private void OnRefreshButtonPressed(object sender, EventArgs e)
        {
            RefreshValuesOnForm();
        }

        /// <summary>
        /// The grid is always cleared first, so a null set leaves it empty.
        /// </summary>
        private void SetTableWithData(DataGridView dgv, TADoubleArraySet arraySet)
        {
            dgv.Rows.Clear();
            if (arraySet == null)
            {
                return;
            }
            // The grid is filled only when Points.value fits both arrays; otherwise it stays
            // empty.
            if (arraySet.Points.value <= arraySet.Correct.Length && arraySet.Points.value <= arraySet.Measured.Length)
            {
                if (arraySet.Points.max > 0)
                {
                    // Points.max blank rows are added and the first Points.value of them filled,
                    // e.g. max 10 and value 3 give 10 rows with 3 filled; the offset shown is
                    // Measured minus Correct.
                    dgv.Rows.Add(arraySet.Points.max);
                    for (int i = 0; i < arraySet.Points.value; i++)
                    {
                        dgv.Rows[i].Cells[0].Value = $"{arraySet.Measured[i].value:F2}";
                        dgv.Rows[i].Cells[1].Value = $"{arraySet.Correct[i].value:F2}";
                        dgv.Rows[i].Cells[2].Value = $"{arraySet.Measured[i].value - arraySet.Correct[i].value:F2}";
                    }
                }
            }
        }


        // Loads calibration tables from an external file and sends them to the instrument.
        private void OnLoadValuesFromFile(object sender, EventArgs e)
        {
            OpenFileDialog importCalFileDlg = new OpenFileDialog {DefaultExt = @".csv", Filter = Resources.GDM_OnLoadValuesFromFile_Comma_Separated_file____csv____csv_XML_Data_file____xml____xml_All_files__________};
            using (var wrapper = DialogWrapper.CreateFromCommonDialog(importCalFileDlg))
            {
                (DialogResult result, (string fileName, string safeFileName)) = wrapper.ShowDialog((res, dlg) => (dlg.FileName, dlg.SafeFileName), () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_ThermalControls_GDM_PromptOpenFileDialogOnLoadValuesFromFile());
                if (result == DialogResult.OK)
                {
                    // The choice rests only on the file name's extension: a name ending in .xml,
                    // in any case, is read as XML and every other file as CSV.
                    if (safeFileName != null && safeFileName.ToLower().EndsWith(@".xml"))
                    {
                        // read cal file
                        XmlDocument calDoc = new XmlDocument();
                        // With no resolver, external DTDs and entities referenced by the file are
                        // not fetched.
                        calDoc.XmlResolver = null;
                        calDoc.Load(fileName);
                        // parse cal file
                        var flowCalNodes = calDoc.GetElementsByTagName(@"Gas");
                        foreach (XmlNode gasNode in flowCalNodes)
                        {
                            if (gasNode.Attributes != null)
                            {
                                string calFileChannel = gasNode.Attributes.GetNamedItem(@"Channel").Value;
                                string gasName = gasNode.Attributes.GetNamedItem(@"Name").Value.ToLower();
                                // Older cal files have no GDM type in the node - they are accepted without confirmation
                                string fileGdmType = (gasNode.Attributes.GetNamedItem(@"GDMType")?.Value ?? string.Empty).ToLower();
                                // The type check runs for each Gas element, so a file with several
                                // of them can prompt several times.
                                if (ConfirmGDMType(fileGdmType))
                                {
                                    foreach (XmlNode table in gasNode.ChildNodes)
                                    {
                                        TADoubleArraySet retTable = new TADoubleArraySet();
                                        // Only child elements named table are used; each one
                                        // becomes a separate set sent to the same channel path.
                                        if (table.Name == @"table")
                                        {
                                            retTable.Measured = new TADoubleSet[table.ChildNodes.Count];
                                            retTable.Correct = new TADoubleSet[table.ChildNodes.Count];
                                            // The arrays are sized by the child count, and
                                            // Points.value counts the points parsed so far.
                                            retTable.Points.max = 15;
                                            retTable.Points.value = 0;
                                            foreach (XmlNode point in table.ChildNodes)
                                            {
                                                // Numbers are parsed with the invariant culture. The
                                                // first point that fails stops the import with an
                                                // error; tables already sent stay on the instrument,
                                                // and the refresh at the end of the method is
                                                // skipped.
                                                if (point.Attributes != null && double.TryParse(point.Attributes.GetNamedItem(@"Measured").Value, NumberStyles.Float,
                                                        CultureInfo.InvariantCulture, out double measureVal) && double.TryParse(point.Attributes.GetNamedItem(@"Request").Value, NumberStyles.Float,
                                                        CultureInfo.InvariantCulture, out double requestVal))
                                                {
                                                    // In both file formats the Request value is stored
                                                    // in Measured and the Measured value in Correct.
                                                    retTable.Measured[retTable.Points.value] = new TADoubleSet(requestVal, string.Empty);
                                                    retTable.Correct[retTable.Points.value++] = new TADoubleSet(measureVal, string.Empty);
                                                }
                                                else
                                                {
                                                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorTitle, Resources.InvalidFileNotLoaded, MessageBoxIcon.Error);
                                                    return;
                                                }
                                            }
                                            if (MainApp.App is IHasInstrument thermalApp && thermalApp.Instrument is IThermalInstrument thermalInstrument)
                                            {
                                                // For Name 'Nitrogen' and Channel '2' the path is
                                                // Instrument.GDM.Flow.nitrogenCalibrationFlowChannel2.Table.
                                                string calCmdString = @"Instrument.GDM.Flow.";
                                                calCmdString += gasName;
                                                calCmdString += @"CalibrationFlowChannel" + calFileChannel;
                                                calCmdString += @".Table";
                                                if (thermalInstrument != null)
                                                {
                                                    TAXmlRpcProxyBase.CallRemoteMethod(calCmdString, typeof (TADoubleArraySet), thermalInstrument.Accessor.Startup, TACommandType.Set, retTable);
                                                    // In the XML path UserToFactory follows each table,
                                                    // while the CSV path calls it once after all tables.
                                                    TAXmlRpcProxyBase.CallRemoteMethod(@"Instrument.GDM.Cmd.UserToFactory", thermalInstrument.Accessor.Startup);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // load as a CSV
                        string line;
                        // Stays empty when the file has no gdmtype line, which ConfirmGDMType
                        // accepts without asking.
                        string gdmType = string.Empty;
                        // Points grouped by channel text, then gas text, each as [request,
                        // measured] in file order.
                        Dictionary<string, Dictionary<string, List<double[]>>> calibrationPoints = new Dictionary<string, Dictionary<string, List<double[]>>>();
                        using (System.IO.StreamReader file = new System.IO.StreamReader(fileName))
                        {
                            while ((line = file.ReadLine()) != null)
                            {
                                // A plain comma split with no handling of quoted fields.
                                string[] parsedLine = line.Split(',');
                                if (!string.IsNullOrEmpty(parsedLine[0]))
                                {
                                    // Only lines starting with a digit are data rows in the form
                                    // channel,gas,request,measured. A line with fewer than four
                                    // fields, or numbers that do not parse, stops the import with
                                    // an error.
                                    if (char.IsDigit(parsedLine[0], 0))
                                    {
                                        // Values are parsed with the current culture, unlike the
                                        // XML path's invariant culture.
                                        if (parsedLine.Length < 4 || !double.TryParse(parsedLine[2], out double csvRequest) || !double.TryParse(parsedLine[3], out double csvMeasured))
                                        {
                                            TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorTitle, Resources.InvalidFileNotLoaded, MessageBoxIcon.Error);
                                            return;
                                        }
                                        string curFlowChannel = parsedLine[0];
                                        string curGasType = parsedLine[1];
                                        // Keys are the text as written, so channel '1' and '01'
                                        // become separate tables.
                                        if (!calibrationPoints.ContainsKey(curFlowChannel))
                                            calibrationPoints.Add(curFlowChannel, new Dictionary<string, List<double[]>>());
                                        if (!calibrationPoints[curFlowChannel].ContainsKey(curGasType))
                                            calibrationPoints[curFlowChannel].Add(curGasType, new List<double[]>());
                                        calibrationPoints[curFlowChannel][curGasType].Add(new double[] { csvRequest, csvMeasured });
                                    }
                                    else if (parsedLine[0].ToLower() == @"gdmtype")
                                    {
                                        // A later gdmtype line overrides an earlier one.
                                        gdmType = parsedLine[1];
                                    }
                                }
                            }
                        }
                        //Now save the cal data
                        if (ConfirmGDMType(gdmType))
                        {
                            if (MainApp.App is IHasInstrument thermalApp && thermalApp.Instrument is IThermalInstrument thermalInstrument)
                            {
                                foreach (string flowCh in calibrationPoints.Keys)
                                {
                                    foreach (string gasType in calibrationPoints[flowCh].Keys)
                                    {
                                        string calCmdString = @"Instrument.GDM.Flow.";
                                        // The gas text is used as written, not lower-cased:
                                        // channel '1' and gas 'Helium' give
                                        // Instrument.GDM.Flow.HeliumCalibrationFlowChannel1.Table.
                                        calCmdString += gasType;
                                        calCmdString += @"CalibrationFlowChannel" + flowCh;
                                        calCmdString += @".Table";

                                        TADoubleArraySet calSet = new TADoubleArraySet();
                                        int pointCount = calibrationPoints[flowCh][gasType].Count;
                                        if (pointCount > MAXPOINTS)
                                        {
                                            TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorTitle, Resources.GDMSendingValuesExceedsLimit, MessageBoxIcon.Error);
                                            continue;
                                        }
                                        calSet.Correct = new TADoubleSet[pointCount];
                                        calSet.Measured = new TADoubleSet[pointCount];
                                        // Points.value is the number of rows the file held for
                                        // this pair. A pair with more than MAXPOINTS rows is
                                        // skipped with an error.
                                        calSet.Points.value = pointCount;
                                        int i = 0;
                                        // Points keep the order in which the file listed them.
                                        foreach (double[] testGas in calibrationPoints[flowCh][gasType])
                                        {
                                            calSet.Correct[i] = new TADoubleSet(testGas[1], string.Empty);
                                            calSet.Measured[i++] = new TADoubleSet(testGas[0], string.Empty);
                                        }
                                        TAXmlRpcProxyBase.CallRemoteMethod(calCmdString, typeof(TADoubleArraySet), thermalInstrument.Accessor.Startup, TACommandType.Set, calSet);
                                    }
                                }
                                // Runs once after all tables, even when some were skipped for
                                // having too many points.
                                TAXmlRpcProxyBase.CallRemoteMethod(@"Instrument.GDM.Cmd.UserToFactory", thermalInstrument.Accessor.Startup);
                            }
                        }
                    }
                }
            }
            // Reloads the tables from the instrument after an import and also after a cancelled
            // dialog; the early returns on bad data skip it.
            RefreshValuesOnForm();
            Refresh();
        }

        /// <summary>
        /// Returns true when the app has no thermal instrument. For example an instrument type
        /// named NGTGA and a file type 'tga' give 'ngtga', which matches with no prompt; file type
        /// 'dsc' brings up the prompt.
        /// </summary>
        private bool ConfirmGDMType(string gdmType)
        {
            bool match = true;
            //obligatory null checks
            if (MainApp.App is IHasInstrument thermalApp && thermalApp.Instrument is IThermalInstrument thermalInstrument)
            {
                // The confirmation prompt appears only when the instrument type does not start
                // with "ng" plus the file's type. A blank type, or one that matches, is accepted
                // without asking. Only a "No" answer to the prompt rejects the file.
                if (!string.IsNullOrWhiteSpace(gdmType) && !thermalInstrument.InstrumentType.ToString().ToLower().StartsWith(@"ng" + gdmType.ToLower()))
                {
                    // Any answer other than Yes rejects the file.
                    if (TAMessageBox.Show(this, Resources.ServiceGDMLoadCalFileTitle, Resources.ServiceGDMLoadCalFileDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, Resources.ServiceGDMLoadCalFileInfo, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_ThermalControls_GDM_PromptServiceGDMLoadCalFile()) != DialogResult.Yes)
                    {
                        match = false;
                    }
                }
            }
            return match;
        }

        private void OnValueTextChanged(object sender, EventArgs e)
        {
            // Show Apply button when user changes a new GDM Serial No.
            if (sender == txtGDMSerialNo && ((TextBox) sender).Tag != null)
            {
                // The Tag holds the serial number as last loaded, so Apply is shown only while the
                // text differs from it, and editing back to the loaded value hides it again.
                btnApplyGDMSerialNo.Visible = ((TAStringSet) ((TextBox) sender).Tag).value != ((TextBox) sender).Text;
                errorProvider1.SetError((TextBox) sender, String.Empty);
            }
        }

        // Click event handler for Apply buttons that appears when value textboxes get changed
        private void OnApply(object sender, EventArgs e)
        {
            // Only btnApplyGDMSerialNo saves anything; the button hides after a successful save
            // and stays visible when the save fails.
            if (sender is Button button)
            {
                string name = button.Name;
                bool success = false;
                if (name == "btnApplyGDMSerialNo")
                {
                    success = GDMDataLink.ValidateAndSave(txtGDMSerialNo, true);
                }
                button.Visible = !success;
            }
        }

        private void OnBlendEditPercentChanged(object sender, EventArgs e)
        {
            if (blendAPercentTextBox != null && blendBPercentTextBox != null)
            {
                // Make Gas A and B add up to 100 
                TextBox txt = sender as TextBox;
                // Blank text is ignored, so clearing a box changes neither box nor the instrument.
                if (txt != null && !string.IsNullOrWhiteSpace(txt.Text))
                {
                    // Out of range, the box is reset to 100 minus the other box, or 50 when that
                    // box is not valid: A = 120 with B = 30 resets A to 70. Setting Text raises
                    // TextChanged again, which then runs the valid branch.
                    if (!int.TryParse(txt.Text, out int percent) || percent < 0 || percent > 100)
                    {
                        errorProvider1.SetError(sender as Control, Resources.GDMControlBlendingRangeError);
                        TextBox otherTxt = (sender == blendAPercentTextBox) ? blendBPercentTextBox : blendAPercentTextBox;
                        txt.Text = int.TryParse(otherTxt.Text, out int result) && result >= 0 && result <= 100 ? (100 - result).ToString(CultureInfo.InvariantCulture) : @"50";
                        txt.SelectAll();
                    }
                    else
                    {
                        errorProvider1.SetError(sender as Control, string.Empty); // clean up
                        errorProvider1.SetError(sender as Control, string.Empty);
                        // Whichever box changed, the value sent is box A's percent: B = 30 sends
                        // 70, A = 40 sends 40.
                        int gasBFlow = (sender == blendBPercentTextBox) ? 100 - percent : percent;

                        // Setting the partner box re-enters this handler; the text comparison then
                        // finds the pair already summing to 100 and stops, so one edit writes the
                        // value twice.
                        if (sender == blendAPercentTextBox && blendBPercentTextBox.Text != (100 - percent).ToString(CultureInfo.InvariantCulture))
                        {
                            blendBPercentTextBox.Text = (100 - percent).ToString(CultureInfo.InvariantCulture);
                        }
                        else if (sender == blendBPercentTextBox && blendAPercentTextBox.Text != (100 - percent).ToString(CultureInfo.InvariantCulture))
                        {
                            gasBFlow = 100 - percent;
                            blendAPercentTextBox.Text = gasBFlow.ToString(CultureInfo.InvariantCulture);
                        }
                        // The current TAIntSet is read and reused with a new value; if the Get
                        // does not return a TAIntSet nothing is written.
                        object ret = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.GDM.USBSetting.BlendFlow2Percent", typeof(TAIntSet), iiAccessor.GetInstAccessor().Startup, TACommandType.Get, null);
                        if (ret is TAIntSet set)
                        {
                            set.value = gasBFlow;
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.GDM.USBSetting.BlendFlow2Percent", typeof(TAIntSet), iiAccessor.GetInstAccessor().Startup, TACommandType.Set, set);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Switches the control between fixed expanded and collapsed heights so the calibration
        /// panel shows or hides.
        /// </summary>
        private void ExpandedStateChanged(object sender, EventArgs e)
        {
            Size = new Size(Size.Width, controlExpanderCalibrationTables.ExpandedState ? 590 : 175);
        }

        /// <summary>
        /// The components container owns the error provider and both data links, which were created
        /// with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer code that builds the controls, binds the data-link fields with SetRpcFieldName
        /// and wires the handlers: each grid's CellEndEdit goes to OnGDMTableEdit and the four
        /// buttons to load, send, refresh and print.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GDM));
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.txtGDMSerialNo = new System.Windows.Forms.TextBox();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.gasTabControl = new System.Windows.Forms.TabControl();
            this.tabPageNitrogen1 = new System.Windows.Forms.TabPage();
            this.dataGridViewNitrogen1 = new System.Windows.Forms.DataGridView();
            this.ColumnRequested = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMeasured = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnOffset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageHelium1 = new System.Windows.Forms.TabPage();
            this.dataGridViewHelium1 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageNitrogen2 = new System.Windows.Forms.TabPage();
            this.dataGridViewNitrogen2 = new System.Windows.Forms.DataGridView();
            this.ColumnRequested2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMeasured2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnOffset2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageHelium2 = new System.Windows.Forms.TabPage();
            this.dataGridViewHelium2 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageNitrogen3 = new System.Windows.Forms.TabPage();
            this.dataGridViewNitrogen3 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageHelium3 = new System.Windows.Forms.TabPage();
            this.dataGridViewHelium3 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button2 = new System.Windows.Forms.Button();
            this.cmbGas2 = new System.Windows.Forms.ComboBox();
            this.buttonPrintCalibrationTable = new System.Windows.Forms.Button();
            this.cmbGas1 = new System.Windows.Forms.ComboBox();
            this.panelCalibration = new System.Windows.Forms.Panel();
            this.txtNitrogenCh3 = new System.Windows.Forms.TextBox();
            this.txtNitrogenCh2 = new System.Windows.Forms.TextBox();
            this.txtNitrogenCh1 = new System.Windows.Forms.TextBox();
            this.txtHeliumCh3 = new System.Windows.Forms.TextBox();
            this.txtHeliumCh2 = new System.Windows.Forms.TextBox();
            this.txtHeliumCh1 = new System.Windows.Forms.TextBox();
            this.labelGasTwoType = new System.Windows.Forms.Label();
            this.labelGasOneType = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnApplyGDMSerialNo = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.labelGasThreeType = new System.Windows.Forms.Label();
            this.labelGas3 = new System.Windows.Forms.Label();
            this.labelGasFourType = new System.Windows.Forms.Label();
            this.labelGas4 = new System.Windows.Forms.Label();
            this.groupBoxBlending = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.blendBPercentTextBox = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.blendAPercentTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.controlExpanderCalibrationTables = new CalroVex.Misc.CustomControls.ControlExpander();
            this.cmbGas3 = new System.Windows.Forms.ComboBox();
            this.cmbGas4 = new System.Windows.Forms.ComboBox();
            this.GDMDataLink = new TARpcDataLink(this.components);
            this.PreferencesDataLink = new TARpcDataLink(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.gasTabControl.SuspendLayout();
            this.tabPageNitrogen1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNitrogen1)).BeginInit();
            this.tabPageHelium1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHelium1)).BeginInit();
            this.tabPageNitrogen2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNitrogen2)).BeginInit();
            this.tabPageHelium2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHelium2)).BeginInit();
            this.tabPageNitrogen3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNitrogen3)).BeginInit();
            this.tabPageHelium3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHelium3)).BeginInit();
            this.panelCalibration.SuspendLayout();
            this.groupBoxBlending.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // txtGDMSerialNo
            // 
            this.txtGDMSerialNo.BackColor = System.Drawing.SystemColors.Window;
            this.errorProvider1.SetIconPadding(this.txtGDMSerialNo, ((int)(resources.GetObject("txtGDMSerialNo.IconPadding"))));
            resources.ApplyResources(this.txtGDMSerialNo, "txtGDMSerialNo");
            this.txtGDMSerialNo.Name = "txtGDMSerialNo";
            this.GDMDataLink.SetRpcFieldName(this.txtGDMSerialNo, "Instrument.GDM.SerialNumber [TAStringSet]");
            this.txtGDMSerialNo.TabStop = false;
            // 
            // button4
            // 
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.OnLoadValuesFromFile);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.OnSendValuesToInstrument);
            // 
            // gasTabControl
            // 
            resources.ApplyResources(this.gasTabControl, "gasTabControl");
            this.gasTabControl.Controls.Add(this.tabPageNitrogen1);
            this.gasTabControl.Controls.Add(this.tabPageHelium1);
            this.gasTabControl.Controls.Add(this.tabPageNitrogen2);
            this.gasTabControl.Controls.Add(this.tabPageHelium2);
            this.gasTabControl.Controls.Add(this.tabPageNitrogen3);
            this.gasTabControl.Controls.Add(this.tabPageHelium3);
            this.gasTabControl.Name = "gasTabControl";
            this.gasTabControl.SelectedIndex = 0;
            // 
            // tabPageNitrogen1
            // 
            this.tabPageNitrogen1.Controls.Add(this.dataGridViewNitrogen1);
            resources.ApplyResources(this.tabPageNitrogen1, "tabPageNitrogen1");
            this.tabPageNitrogen1.Name = "tabPageNitrogen1";
            this.tabPageNitrogen1.UseVisualStyleBackColor = true;
            // 
            // dataGridViewNitrogen1
            // 
            this.dataGridViewNitrogen1.AllowUserToResizeRows = false;
            this.dataGridViewNitrogen1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewNitrogen1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnRequested,
            this.ColumnMeasured,
            this.ColumnOffset});
            resources.ApplyResources(this.dataGridViewNitrogen1, "dataGridViewNitrogen1");
            this.dataGridViewNitrogen1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewNitrogen1.MultiSelect = false;
            this.dataGridViewNitrogen1.Name = "dataGridViewNitrogen1";
            this.dataGridViewNitrogen1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGDMTableEdit);
            // 
            // ColumnRequested
            // 
            this.ColumnRequested.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnRequested, "ColumnRequested");
            this.ColumnRequested.MaxInputLength = 5;
            this.ColumnRequested.Name = "ColumnRequested";
            // 
            // ColumnMeasured
            // 
            this.ColumnMeasured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnMeasured, "ColumnMeasured");
            this.ColumnMeasured.MaxInputLength = 5;
            this.ColumnMeasured.Name = "ColumnMeasured";
            // 
            // ColumnOffset
            // 
            this.ColumnOffset.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnOffset, "ColumnOffset");
            this.ColumnOffset.Name = "ColumnOffset";
            this.ColumnOffset.ReadOnly = true;
            // 
            // tabPageHelium1
            // 
            this.tabPageHelium1.Controls.Add(this.dataGridViewHelium1);
            resources.ApplyResources(this.tabPageHelium1, "tabPageHelium1");
            this.tabPageHelium1.Name = "tabPageHelium1";
            this.tabPageHelium1.UseVisualStyleBackColor = true;
            // 
            // dataGridViewHelium1
            // 
            this.dataGridViewHelium1.AllowUserToResizeRows = false;
            this.dataGridViewHelium1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewHelium1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            resources.ApplyResources(this.dataGridViewHelium1, "dataGridViewHelium1");
            this.dataGridViewHelium1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewHelium1.MultiSelect = false;
            this.dataGridViewHelium1.Name = "dataGridViewHelium1";
            this.dataGridViewHelium1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGDMTableEdit);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.MaxInputLength = 5;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.MaxInputLength = 5;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // tabPageNitrogen2
            // 
            this.tabPageNitrogen2.Controls.Add(this.dataGridViewNitrogen2);
            resources.ApplyResources(this.tabPageNitrogen2, "tabPageNitrogen2");
            this.tabPageNitrogen2.Name = "tabPageNitrogen2";
            this.tabPageNitrogen2.UseVisualStyleBackColor = true;
            // 
            // dataGridViewNitrogen2
            // 
            this.dataGridViewNitrogen2.AllowUserToResizeRows = false;
            this.dataGridViewNitrogen2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewNitrogen2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnRequested2,
            this.ColumnMeasured2,
            this.ColumnOffset2});
            resources.ApplyResources(this.dataGridViewNitrogen2, "dataGridViewNitrogen2");
            this.dataGridViewNitrogen2.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewNitrogen2.MultiSelect = false;
            this.dataGridViewNitrogen2.Name = "dataGridViewNitrogen2";
            this.dataGridViewNitrogen2.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGDMTableEdit);
            // 
            // ColumnRequested2
            // 
            this.ColumnRequested2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnRequested2, "ColumnRequested2");
            this.ColumnRequested2.MaxInputLength = 5;
            this.ColumnRequested2.Name = "ColumnRequested2";
            // 
            // ColumnMeasured2
            // 
            this.ColumnMeasured2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnMeasured2, "ColumnMeasured2");
            this.ColumnMeasured2.MaxInputLength = 5;
            this.ColumnMeasured2.Name = "ColumnMeasured2";
            // 
            // ColumnOffset2
            // 
            this.ColumnOffset2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnOffset2, "ColumnOffset2");
            this.ColumnOffset2.Name = "ColumnOffset2";
            this.ColumnOffset2.ReadOnly = true;
            // 
            // tabPageHelium2
            // 
            this.tabPageHelium2.Controls.Add(this.dataGridViewHelium2);
            resources.ApplyResources(this.tabPageHelium2, "tabPageHelium2");
            this.tabPageHelium2.Name = "tabPageHelium2";
            this.tabPageHelium2.UseVisualStyleBackColor = true;
            // 
            // dataGridViewHelium2
            // 
            this.dataGridViewHelium2.AllowUserToResizeRows = false;
            this.dataGridViewHelium2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewHelium2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6});
            resources.ApplyResources(this.dataGridViewHelium2, "dataGridViewHelium2");
            this.dataGridViewHelium2.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewHelium2.MultiSelect = false;
            this.dataGridViewHelium2.Name = "dataGridViewHelium2";
            this.dataGridViewHelium2.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGDMTableEdit);
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.MaxInputLength = 5;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.MaxInputLength = 5;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // tabPageNitrogen3
            // 
            this.tabPageNitrogen3.Controls.Add(this.dataGridViewNitrogen3);
            resources.ApplyResources(this.tabPageNitrogen3, "tabPageNitrogen3");
            this.tabPageNitrogen3.Name = "tabPageNitrogen3";
            this.tabPageNitrogen3.UseVisualStyleBackColor = true;
            // 
            // dataGridViewNitrogen3
            // 
            this.dataGridViewNitrogen3.AllowUserToResizeRows = false;
            this.dataGridViewNitrogen3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewNitrogen3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn7,
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewTextBoxColumn9});
            resources.ApplyResources(this.dataGridViewNitrogen3, "dataGridViewNitrogen3");
            this.dataGridViewNitrogen3.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewNitrogen3.MultiSelect = false;
            this.dataGridViewNitrogen3.Name = "dataGridViewNitrogen3";
            this.dataGridViewNitrogen3.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGDMTableEdit);
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.MaxInputLength = 5;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.MaxInputLength = 5;
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            // 
            // tabPageHelium3
            // 
            this.tabPageHelium3.Controls.Add(this.dataGridViewHelium3);
            resources.ApplyResources(this.tabPageHelium3, "tabPageHelium3");
            this.tabPageHelium3.Name = "tabPageHelium3";
            this.tabPageHelium3.UseVisualStyleBackColor = true;
            // 
            // dataGridViewHelium3
            // 
            this.dataGridViewHelium3.AllowUserToResizeRows = false;
            this.dataGridViewHelium3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewHelium3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn10,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn12});
            resources.ApplyResources(this.dataGridViewHelium3, "dataGridViewHelium3");
            this.dataGridViewHelium3.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewHelium3.MultiSelect = false;
            this.dataGridViewHelium3.Name = "dataGridViewHelium3";
            this.dataGridViewHelium3.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGDMTableEdit);
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
            this.dataGridViewTextBoxColumn10.MaxInputLength = 5;
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
            this.dataGridViewTextBoxColumn11.MaxInputLength = 5;
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn12, "dataGridViewTextBoxColumn12");
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.ReadOnly = true;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.OnRefreshButtonPressed);
            // 
            // cmbGas2
            // 
            this.cmbGas2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas2.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas2, "cmbGas2");
            this.cmbGas2.Name = "cmbGas2";
            this.PreferencesDataLink.SetRpcFieldName(this.cmbGas2, "Instrument.Preferences.Gas2Type [TAListSet`1]");
            this.cmbGas2.SelectedValueChanged += new System.EventHandler(this.OnGasComboBoxChanged);
            // 
            // buttonPrintCalibrationTable
            // 
            resources.ApplyResources(this.buttonPrintCalibrationTable, "buttonPrintCalibrationTable");
            this.buttonPrintCalibrationTable.Name = "buttonPrintCalibrationTable";
            this.buttonPrintCalibrationTable.UseVisualStyleBackColor = true;
            this.buttonPrintCalibrationTable.Click += new System.EventHandler(this.ButtonPrintCalibrationTableClick);
            // 
            // cmbGas1
            // 
            this.cmbGas1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas1.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas1, "cmbGas1");
            this.cmbGas1.Name = "cmbGas1";
            this.PreferencesDataLink.SetRpcFieldName(this.cmbGas1, "Instrument.Preferences.Gas1Type [TAListSet`1]");
            this.cmbGas1.SelectedIndexChanged += new System.EventHandler(this.OnGasComboBoxChanged);
            // 
            // panelCalibration
            // 
            resources.ApplyResources(this.panelCalibration, "panelCalibration");
            this.panelCalibration.Controls.Add(this.txtNitrogenCh3);
            this.panelCalibration.Controls.Add(this.txtNitrogenCh2);
            this.panelCalibration.Controls.Add(this.txtNitrogenCh1);
            this.panelCalibration.Controls.Add(this.txtHeliumCh3);
            this.panelCalibration.Controls.Add(this.txtHeliumCh2);
            this.panelCalibration.Controls.Add(this.txtHeliumCh1);
            this.panelCalibration.Controls.Add(this.button4);
            this.panelCalibration.Controls.Add(this.button3);
            this.panelCalibration.Controls.Add(this.button2);
            this.panelCalibration.Controls.Add(this.buttonPrintCalibrationTable);
            this.panelCalibration.Controls.Add(this.gasTabControl);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // txtNitrogenCh3
            // 
            resources.ApplyResources(this.txtNitrogenCh3, "txtNitrogenCh3");
            this.txtNitrogenCh3.Name = "txtNitrogenCh3";
            this.GDMDataLink.SetRpcFieldName(this.txtNitrogenCh3, "Instrument.GDM.Flow_NitrogenCalibrationFlowChannel3_Table [TADoubleArraySet]");
            // 
            // txtNitrogenCh2
            // 
            resources.ApplyResources(this.txtNitrogenCh2, "txtNitrogenCh2");
            this.txtNitrogenCh2.Name = "txtNitrogenCh2";
            this.GDMDataLink.SetRpcFieldName(this.txtNitrogenCh2, "Instrument.GDM.Flow_NitrogenCalibrationFlowChannel2_Table [TADoubleArraySet]");
            // 
            // txtNitrogenCh1
            // 
            resources.ApplyResources(this.txtNitrogenCh1, "txtNitrogenCh1");
            this.txtNitrogenCh1.Name = "txtNitrogenCh1";
            this.GDMDataLink.SetRpcFieldName(this.txtNitrogenCh1, "Instrument.GDM.Flow_NitrogenCalibrationFlowChannel1_Table [TADoubleArraySet]");
            // 
            // txtHeliumCh3
            // 
            resources.ApplyResources(this.txtHeliumCh3, "txtHeliumCh3");
            this.txtHeliumCh3.Name = "txtHeliumCh3";
            this.GDMDataLink.SetRpcFieldName(this.txtHeliumCh3, "Instrument.GDM.Flow_HeliumCalibrationFlowChannel3_Table [TADoubleArraySet]");
            // 
            // txtHeliumCh2
            // 
            resources.ApplyResources(this.txtHeliumCh2, "txtHeliumCh2");
            this.txtHeliumCh2.Name = "txtHeliumCh2";
            this.GDMDataLink.SetRpcFieldName(this.txtHeliumCh2, "Instrument.GDM.Flow_HeliumCalibrationFlowChannel2_Table [TADoubleArraySet]");
            // 
            // txtHeliumCh1
            // 
            resources.ApplyResources(this.txtHeliumCh1, "txtHeliumCh1");
            this.txtHeliumCh1.Name = "txtHeliumCh1";
            this.GDMDataLink.SetRpcFieldName(this.txtHeliumCh1, "Instrument.GDM.Flow_HeliumCalibrationFlowChannel1_Table [TADoubleArraySet]");
            // 
            // labelGasTwoType
            // 
            resources.ApplyResources(this.labelGasTwoType, "labelGasTwoType");
            this.labelGasTwoType.Name = "labelGasTwoType";
            // 
            // labelGasOneType
            // 
            resources.ApplyResources(this.labelGasOneType, "labelGasOneType");
            this.labelGasOneType.Name = "labelGasOneType";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnApplyGDMSerialNo
            // 
            resources.ApplyResources(this.btnApplyGDMSerialNo, "btnApplyGDMSerialNo");
            this.btnApplyGDMSerialNo.Name = "btnApplyGDMSerialNo";
            this.btnApplyGDMSerialNo.UseVisualStyleBackColor = true;
            this.btnApplyGDMSerialNo.Click += new System.EventHandler(this.OnApply);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // labelGasThreeType
            // 
            resources.ApplyResources(this.labelGasThreeType, "labelGasThreeType");
            this.labelGasThreeType.Name = "labelGasThreeType";
            // 
            // labelGas3
            // 
            resources.ApplyResources(this.labelGas3, "labelGas3");
            this.labelGas3.Name = "labelGas3";
            // 
            // labelGasFourType
            // 
            resources.ApplyResources(this.labelGasFourType, "labelGasFourType");
            this.labelGasFourType.Name = "labelGasFourType";
            // 
            // labelGas4
            // 
            resources.ApplyResources(this.labelGas4, "labelGas4");
            this.labelGas4.Name = "labelGas4";
            // 
            // groupBoxBlending
            // 
            this.groupBoxBlending.Controls.Add(this.label9);
            this.groupBoxBlending.Controls.Add(this.blendBPercentTextBox);
            this.groupBoxBlending.Controls.Add(this.label11);
            this.groupBoxBlending.Controls.Add(this.label8);
            this.groupBoxBlending.Controls.Add(this.blendAPercentTextBox);
            this.groupBoxBlending.Controls.Add(this.label7);
            this.groupBoxBlending.Controls.Add(this.label5);
            this.groupBoxBlending.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBoxBlending, "groupBoxBlending");
            this.groupBoxBlending.Name = "groupBoxBlending";
            this.groupBoxBlending.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // blendBPercentTextBox
            // 
            resources.ApplyResources(this.blendBPercentTextBox, "blendBPercentTextBox");
            this.blendBPercentTextBox.Name = "blendBPercentTextBox";
            this.GDMDataLink.SetRpcFieldName(this.blendBPercentTextBox, "Instrument.GDM.USBSetting_BlendFlow3Percent [TAIntSet]");
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // blendAPercentTextBox
            // 
            resources.ApplyResources(this.blendAPercentTextBox, "blendAPercentTextBox");
            this.blendAPercentTextBox.Name = "blendAPercentTextBox";
            this.GDMDataLink.SetRpcFieldName(this.blendAPercentTextBox, "Instrument.GDM.USBSetting_BlendFlow2Percent [TAIntSet]");
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // controlExpanderCalibrationTables
            // 
            this.controlExpanderCalibrationTables.AttachedPanel = this.panelCalibration;
            ((System.Windows.Forms.Control)this.controlExpanderCalibrationTables).BackColor = System.Drawing.Color.Transparent;
            this.controlExpanderCalibrationTables.ExclusiveOpen = false;
            this.controlExpanderCalibrationTables.ExpandedState = true;
            resources.ApplyResources(this.controlExpanderCalibrationTables, "controlExpanderCalibrationTables");
            ((System.Windows.Forms.Control)this.controlExpanderCalibrationTables).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpanderCalibrationTables.ForwardFocus = false;
            ((System.Windows.Forms.Control)this.controlExpanderCalibrationTables).Name = "controlExpanderCalibrationTables";
            this.controlExpanderCalibrationTables.SimpleExpander = true;
            this.controlExpanderCalibrationTables.ExpandedStateChanged += new System.EventHandler(this.ExpandedStateChanged);
            // 
            // cmbGas3
            // 
            this.cmbGas3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas3.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas3, "cmbGas3");
            this.cmbGas3.Name = "cmbGas3";
            this.PreferencesDataLink.SetRpcFieldName(this.cmbGas3, "Instrument.Preferences.Gas3Type [TAListSet`1]");
            this.cmbGas3.SelectedValueChanged += new System.EventHandler(this.OnGasComboBoxChanged);
            // 
            // cmbGas4
            // 
            this.cmbGas4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas4.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas4, "cmbGas4");
            this.cmbGas4.Name = "cmbGas4";
            this.PreferencesDataLink.SetRpcFieldName(this.cmbGas4, "Instrument.Preferences.Gas4Type [TAListSet`1]");
            this.cmbGas4.SelectedValueChanged += new System.EventHandler(this.OnGasComboBoxChanged);
            // 
            // GDMDataLink
            // 
            this.GDMDataLink.accessor = null;
            this.GDMDataLink.AutoGetData = true;
            this.GDMDataLink.ClientInterface = "TAInstInterface";
            this.GDMDataLink.IncludeUnitInTextBox = false;
            this.GDMDataLink.InstObjNamespace = "Instrument.GDM";
            this.GDMDataLink.InstType = "NGTGA";
            this.GDMDataLink.MainAssembly = "InstrumentControl";
            this.GDMDataLink.ParentForm = null;
            this.GDMDataLink.Tag = "";
            // 
            // PreferencesDataLink
            // 
            this.PreferencesDataLink.accessor = null;
            this.PreferencesDataLink.AutoGetData = true;
            this.PreferencesDataLink.ClientInterface = "TAInstInterface";
            this.PreferencesDataLink.IncludeUnitInTextBox = false;
            this.PreferencesDataLink.InstObjNamespace = "Instrument.Preferences";
            this.PreferencesDataLink.InstType = "NGTGA";
            this.PreferencesDataLink.MainAssembly = "InstrumentControl";
            this.PreferencesDataLink.ParentForm = null;
            this.PreferencesDataLink.Tag = "";
            // 
            // GDM
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.cmbGas4);
            this.Controls.Add(this.cmbGas3);
            this.Controls.Add(this.groupBoxBlending);
            this.Controls.Add(this.labelGasFourType);
            this.Controls.Add(this.labelGas4);
            this.Controls.Add(this.labelGasThreeType);
            this.Controls.Add(this.labelGas3);
            this.Controls.Add(this.txtGDMSerialNo);
            this.Controls.Add(this.btnApplyGDMSerialNo);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.cmbGas2);
            this.Controls.Add(this.cmbGas1);
            this.Controls.Add(this.panelCalibration);
            this.Controls.Add(this.controlExpanderCalibrationTables);
            this.Controls.Add(this.labelGasTwoType);
            this.Controls.Add(this.labelGasOneType);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Name = "GDM";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.gasTabControl.ResumeLayout(false);
            this.tabPageNitrogen1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNitrogen1)).EndInit();
            this.tabPageHelium1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHelium1)).EndInit();
            this.tabPageNitrogen2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNitrogen2)).EndInit();
            this.tabPageHelium2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHelium2)).EndInit();
            this.tabPageNitrogen3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNitrogen3)).EndInit();
            this.tabPageHelium3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHelium3)).EndInit();
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.groupBoxBlending.ResumeLayout(false);
            this.groupBoxBlending.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
