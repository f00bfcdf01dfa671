using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Control for Rev 2 (ARES-G2) Temperature Corrections
    /// In this control we do *not* have a "live" data-structure in the rest
    /// of the app to maintain synchronization with;  Instead we *only* update
    /// Tart-Rev2 (low-level-code) when something about the temperature
    /// data has changed.
    /// </summary>
    public class TempOffsetRev2Panel : TartPanel
    {
        public const string KeyStr = "TempOffsetPanel";

        private TempTableRev2Type tttLast; // the Last Selected Temp-Offset Table
        private List<TempTableRev2Type> ttList; // List of Temperature-Offset Tables

        private readonly TempOffsetHelper toh;
        private readonly ITartInstrument tartInstr;
        
        private float[] actTemps;  // Actual Temperatures (As recorded by the Command-Center)
        private float[] measOffsets;  // Temperature Controller Points (To insure stability at the Actual Temp.s)
        private float[] obsTemps; // Observed Temperatures (What we see inside the sample chamber)
        private bool bValidateFlag; // flag to disambiguate multiple-paths thru validate
        private bool bDirtyFlag;  // flag to disambiguate if the user is committing a change
        private bool bBtnDirtyFlag;  // flag to disambiguate if the user is saving the Enable-Offsets 'Checked' state
        private bool bAllowCellValidation;  // flag to allow/disallow responding to validation events
        private int iOffsetSize = -1;  // maximum...but some rows may be empty
        private const int iActCol = 0;
        private const int iObsCol = 1;
        private const int iOffCol = 2;
        private bool inTableChange = false;  // flag to disambiguate DataGridView changes due to Table-Changes Vs user-Entries
        private readonly char[] delim = {'|'}; // delimiter used for splitting resource strings

        public TempOffsetRev2Panel(ITartInstrument instr, DocTabBase docTab) : base(KeyStr, instr.SuperTart, instr.TartUI, null)
        {
            tartInstr = instr;
            toh = new TempOffsetHelper(instr);
            InitializeComponent();
            fillTempDeviceCombo();
            // The device combo's items line up with the TempDeviceSet values, so the active
            // device's numeric value is used as its index.
            tempDeviceCombo.SelectedIndex = (int)toh.ActiveDevice;
            tttLast = ttList[0];

            docTab.Leave += docTab_Leave;

            // The instrument stays marked busy for the whole life of the panel; disconnect
            // releases it.
            tartInstr.IsBusy = true;
        }

        // since the table is no longer attached via databinding, need to manually capture any changes 
        private void ToTart()
        {
            if ((bDirtyFlag || bBtnDirtyFlag) && !inTableChange)
                tableToTart(tttLast);
        }

        // ReSharper disable once UnusedParameter.Local
        private void docTab_Leave(object sender, EventArgs e)
        {
        }

        #region Overrides
        /// <summary>
        /// Called in bases class Dispose Routine.  Clean up whatever is necessary before the the class gets disposed.
        /// </summary>
        protected override void disconnect()
        {
            tartInstr.IsBusy = false;

            base.disconnect();
        }
        #endregion

        #region UI Event Handlers
        private void onOffsetTableChange(object sender, EventArgs e)
        {
            inTableChange = true;
            var index = tempTblSetCombo.SelectedIndex;
            var ttt = ttList[index];
            tartToTable(ttt);
            // Assigned after loading so later edits and ToTart write to the table now on screen.
            tttLast = ttt;
            inTableChange = false;
        }

        #region Table Load/Save Functions
        /// <summary>
        /// read and display the provided/indicated temperature table from Command-Center
        /// </summary>
        /// <param name="ttt">The TempTable to load to GUI</param>
        private void tartToTable(TempTableRev2Type ttt)
        {
            // read out the values
            actTemps = toh.GetMeas(ttt, 0);  // get the measured temperatures
            measOffsets = toh.GetOfst(ttt, 0);
            iOffsetSize = actTemps.Length;
            obsTemps = new float[iOffsetSize];
            // Observed is derived, never stored: e.g. actual 100.0 with offset -1.5 shows observed
            // 98.5.
            for (int i = 0; i < iOffsetSize; i++)
                obsTemps[i] = actTemps[i] + measOffsets[i];

            // show 'em in the GUI
            bAllowCellValidation = false;  // important to prevent 'data-changed' flags from being set when we programmatically add cells to the table
            dataGridView1.Rows.Clear();
            int iCnt = 0;
            // Rows are shown only for non-zero actual temperatures, so grid row k maps to array
            // index k only while the used entries sit at the front, as tableToTart leaves them.
            for (int i = 0; i < iOffsetSize; i++)  // how many non-zero entries do we have?
                if (actTemps[i].NotZeroish()) iCnt++;
            if (iCnt > 0)
            {
                // All rows are added at once and then filled by a separate counter, because
                // skipped array slots leave no row.
                dataGridView1.Rows.Add(iCnt);
                int iCurr = 0;
                for (int i = 0; i < iOffsetSize; i++)  // populate the rows
                {
                    if (actTemps[i].NotZeroish())  // skip this group if the entries are not in use
                    {
                        dataGridView1[iActCol, iCurr].Value = fmtCell(actTemps[i]);
                        dataGridView1[iObsCol, iCurr].Value = fmtCell(obsTemps[i]);
                        dataGridView1[iOffCol, iCurr].Value = fmtCell(measOffsets[i]);
                        iCurr++;
                    }
                }
            }
            // Setting Checked raises onDoOffsetChk and sets bBtnDirtyFlag; inTableChange, set by
            // the caller, keeps ToTart from writing during the load.
            enableOffsetChk.Checked = toh.IsCorrOn(ttt);
            bAllowCellValidation = true;  // ok, now allow this...
        }

        /// <summary>
        /// write the values from the GUI to the indicated TempTable into the Command-Center_code
        /// </summary>
        /// <param name="ttt">The TempTable to save</param>
        private void tableToTart(TempTableRev2Type ttt)
        {
            if (iOffsetSize > 0)
            {
                if (bDirtyFlag)  // only bother if something has changed...
                {
                    // first, make sure any user-made gaps are shifted down where they belong
                    var rowCount = dataGridView1.RowCount - (dataGridView1.AllowUserToAddRows ? 1 : 0);
                    var iOut = 0;
                    for (var i = 0; i < rowCount; i++)
                    {
                        // Rows left blank hold NaN from fmtCell/TryParse or Clear-All; only rows
                        // with both an actual temperature and an offset survive, packed toward
                        // index 0 in their original order.
                        if (!float.IsNaN(actTemps[i]) && !float.IsNaN(measOffsets[i]))
                        {
                            actTemps[iOut] = actTemps[i];
                            measOffsets[iOut] = measOffsets[i];
                            iOut++;
                        }
                    }
                    // Slots past the packed rows are zeroed, not left NaN, because tartToTable
                    // treats a zero actual temperature as an unused entry and skips it.
                    for (var i = iOut; i < iOffsetSize; i++)
                    {
                        actTemps[i] = 0f;
                        measOffsets[i] = 0f;
                    }
                    // Offsets are written before actual temperatures; both arrays are already
                    // compacted the same way, so the pairs stay aligned.
                    toh.PutOfst(measOffsets, ttt);
                    toh.PutMeas(actTemps, ttt);
                }
            }
            // Cleared even when iOffsetSize is 0 and nothing was written, so a stale edit cannot
            // be sent to a later table.
            bDirtyFlag = false;

            if (bBtnDirtyFlag)
            {
                bBtnDirtyFlag = false;
                toh.ToggleCorr(ttt, enableOffsetChk.Checked);
            }
        }
        #endregion


        private void onRowValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (iOffsetSize > 0)  // do we have an initial clue? only true if non-zero entries
            {
                // Once the grid has as many rows as the arrays hold, the new-row line is removed
                // so no row can be added beyond the array length.
                if (dataGridView1.RowCount - (dataGridView1.AllowUserToAddRows ? 1 : 0) >= iOffsetSize)
                {
                    // Turning off AllowUserToAddRows removes the new-row line and raises
                    // RowsRemoved; this flag stops onRowRemoved from turning it straight back on.
                    bValidateFlag = true;  // flag this so the later 'row-removed' will be ignored
                    dataGridView1.AllowUserToAddRows = false;
                    bValidateFlag = false;  // turn it back off in anticipation of next row removal
                }
                ToTart();
            }
        }

        private void onRowRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // A real row removal frees a slot, so adding rows is allowed again.
            if (!bValidateFlag)  // see if we should ignore this...
                dataGridView1.AllowUserToAddRows = true;
        }

        private void onCellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (!bAllowCellValidation) return;  // too soon...

            // Even though we set the 'Temp Offset' cell to read-only, 
            // it still is settable in the Forms Designer, but enforce the read-only just in case...
            var colIdx = e.ColumnIndex;
            var rowIdx = e.RowIndex;
            var tmpStr = dataGridView1[colIdx, rowIdx].Value as string;
            // Text that does not parse becomes NaN and shows as an empty cell; tableToTart later
            // drops such rows.
            var tmp = float.TryParse(tmpStr, out var tmpRes) ? tmpRes : float.NaN;
            dataGridView1[colIdx, rowIdx].Value = fmtCell(tmp);  // make sure the Col is formatted presently & consistently
            switch (colIdx)
            {
                case iActCol:
                    // Dirtiness is judged before the overwrite, so retyping the same value writes
                    // nothing to the controller.
                    if (!actTemps[rowIdx].EqualishTo(tmp)) bDirtyFlag = true;
                    actTemps[rowIdx] = tmp;
                    // Editing the actual temperature keeps the offset fixed and moves the observed
                    // value with it.
                    obsTemps[rowIdx] = actTemps[rowIdx] + measOffsets[rowIdx];
                    dataGridView1[iObsCol, rowIdx].Value = fmtCell(obsTemps[rowIdx]);
                    dataGridView1[iOffCol, rowIdx].Value = fmtCell(measOffsets[rowIdx]);
                    break;

                case iObsCol:
                    if (!obsTemps[rowIdx].EqualishTo(tmp)) bDirtyFlag = true;
                    obsTemps[rowIdx] = tmp;
                    // Editing the observed temperature keeps the actual one fixed and recomputes
                    // the offset: observed 98.5 with actual 100.0 gives -1.5.
                    measOffsets[rowIdx] = obsTemps[rowIdx] - actTemps[rowIdx];
                    dataGridView1[iActCol, rowIdx].Value = fmtCell(actTemps[rowIdx]);
                    dataGridView1[iOffCol, rowIdx].Value = fmtCell(measOffsets[rowIdx]);
                    break;

                case iOffCol:
                    if (!measOffsets[rowIdx].EqualishTo(tmp)) bDirtyFlag = true;
                    measOffsets[rowIdx] = tmp;
                    obsTemps[rowIdx] = actTemps[rowIdx] + measOffsets[rowIdx];
                    dataGridView1[iActCol, rowIdx].Value = fmtCell(actTemps[rowIdx]);
                    dataGridView1[iObsCol, rowIdx].Value = fmtCell(obsTemps[rowIdx]);
                    break;
            }
            ToTart();
        }

        private string fmtCell(float f)
        {
            // NaN shows as an empty cell, the same form an unused or cleared entry takes.
            return float.IsNaN(f)
                ? ""
                : DoubleFormatter.Format(f, DoubleFormatter.DoubleFormat.Y, 8, 3, false);
        }

        private void dump()  // diagnostic
        {
            for (int i = 0; i < iOffsetSize; i++)
                if (actTemps[i] != 0.0f)
                    Trace.WriteLine("      " + i + " " + actTemps[i] + " " + obsTemps[i] + " " + measOffsets[i]);
        }

        // ReSharper disable once UnusedParameter.Local
        private void onClearAll(object sender, EventArgs e)
        {
            for (var i = 0; i < iOffsetSize; i++)
            {
                // NaN rather than zero marks every entry as unused, so the compaction in
                // tableToTart drops all of them and then zero-fills the table.
                actTemps[i] = float.NaN;
                obsTemps[i] = float.NaN;
                measOffsets[i] = float.NaN;
            }

            dataGridView1.Rows.Clear();
            bDirtyFlag = true;
            // This raises onDoOffsetChk, which may already write; bBtnDirtyFlag is set again below
            // so the disabled state is sent with the cleared table.
            enableOffsetChk.Checked = false;
            bBtnDirtyFlag = true;

            tableToTart(tttLast);
        }

        // ReSharper disable once UnusedParameter.Local
        private void onDoOffsetChk(object sender, EventArgs e)
        {
            bBtnDirtyFlag = true;
            ToTart();
        }

        // ReSharper disable once UnusedParameter.Local
        private void onTempDeviceComboChng(object sender, EventArgs e)
        {
            var index = tempDeviceCombo.SelectedIndex;
            var tds = (TempDeviceSet)index;
            fillTempTableSet(tds);
        }
        #endregion

        #region Support Functions

        /// <summary>
        /// called __once__ to fill the combo's list-items with the available temperature-table options...
        /// (since the Device-Set never goes away)
        /// </summary>
        private void fillTempDeviceCombo()
        {
            // fills __all__ entries with "...Table_x"
            var iActDevice = (int)toh.ActiveDevice;  // also, mark the one in use
            var strDevice = Resources.tempOffsetDeviceType;
            // The combo index doubles as the TempDeviceSet value, so the resource entries must
            // stay in enum order.
            var strArr = strDevice.Split(delim);  // parse into four parts based on the '|'
            tempDeviceCombo.Items.Clear();
            for (int i = 0; i < strArr.Length; i++)
            {
                var thisStr = strArr[i];
                if (i == iActDevice)
                {
                    thisStr += " " + Resources.TempDeviceTypeActiveStr;
                }

                tempDeviceCombo.Items.Add(thisStr);
            }
            fillTempTableSet(toh.ActiveDevice);
        }

        /// <summary>
        /// when the temp-device-combo changes, fill the temp-table combo
        /// </summary>
        private void fillTempTableSet(TempDeviceSet tds)
        {
            ttList = toh.GetTables(tds); // the list of tables now available
            tempTblSetCombo.Items.Clear();
            foreach (var ttt in ttList)
            {
                var str = Resources.ResourceManager.GetString("TempOffset_" + ttt);
                tempTblSetCombo.Items.Add(str);  // resource: "TempOffset_" + "Tbl01" < whatever is in here is shown to the user
            }
            // Setting the index raises SelectedIndexChanged, which loads the first table through
            // onOffsetTableChange.
            tempTblSetCombo.SelectedIndex = 0;  // the .SelChanged event will automatically trigger a tempTable reload after the table name change
        }
        #endregion

        // ReSharper disable once UnusedParameter.Local
        private void onCellEnter(object sender, DataGridViewCellEventArgs e)
        {
            var iCol = e.ColumnIndex;

            // Moves focus past the derived offset column so it is never edited by keyboard.
            if (iCol >= iOffCol)
                SendKeys.Send("{Tab}");
        }

        #region Component Designer generated code

        private Panel topPanel;
        private Label label1;
        private ComboBox tempTblSetCombo;
        private Button clearAllBtn;
        private DataGridView dataGridView1;
        private CheckBox enableOffsetChk;
        private GroupBox groupBox1;
        private DataGridViewTextBoxColumn tempActCol;
        private DataGridViewTextBoxColumn tempMeasCol;
        private DataGridViewTextBoxColumn tempOffCol;
        private ComboBox tempDeviceCombo;
        private Label label2;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(TempOffsetRev2Panel));
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.topPanel = new Panel();
            this.groupBox1 = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label2 = new Label();
            this.tempDeviceCombo = new ComboBox();
            this.enableOffsetChk = new CheckBox();
            this.clearAllBtn = new Button();
            this.tempTblSetCombo = new ComboBox();
            this.label1 = new Label();
            this.dataGridView1 = new DataGridView();
            this.tempActCol = new DataGridViewTextBoxColumn();
            this.tempMeasCol = new DataGridViewTextBoxColumn();
            this.tempOffCol = new DataGridViewTextBoxColumn();
            this.topPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Controls.Add(this.groupBox1);
            this.topPanel.Name = "topPanel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Controls.Add(this.dataGridView1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tempDeviceCombo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.enableOffsetChk, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.clearAllBtn, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.tempTblSetCombo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tempDeviceCombo
            // 
            this.tempDeviceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tempDeviceCombo.FormattingEnabled = true;
            this.tempDeviceCombo.Items.AddRange(new object[] {
            resources.GetString("tempDeviceCombo.Items"),
            resources.GetString("tempDeviceCombo.Items1"),
            resources.GetString("tempDeviceCombo.Items2"),
            resources.GetString("tempDeviceCombo.Items3"),
            resources.GetString("tempDeviceCombo.Items4"),
            resources.GetString("tempDeviceCombo.Items5"),
            resources.GetString("tempDeviceCombo.Items6"),
            resources.GetString("tempDeviceCombo.Items7"),
            resources.GetString("tempDeviceCombo.Items8"),
            resources.GetString("tempDeviceCombo.Items9"),
            resources.GetString("tempDeviceCombo.Items10"),
            resources.GetString("tempDeviceCombo.Items11"),
            resources.GetString("tempDeviceCombo.Items12"),
            resources.GetString("tempDeviceCombo.Items13"),
            resources.GetString("tempDeviceCombo.Items14")});
            resources.ApplyResources(this.tempDeviceCombo, "tempDeviceCombo");
            this.tempDeviceCombo.Name = "tempDeviceCombo";
            this.tempDeviceCombo.SelectedIndexChanged += new EventHandler(this.onTempDeviceComboChng);
            // 
            // enableOffsetChk
            // 
            resources.ApplyResources(this.enableOffsetChk, "enableOffsetChk");
            this.enableOffsetChk.Name = "enableOffsetChk";
            this.enableOffsetChk.UseVisualStyleBackColor = true;
            this.enableOffsetChk.CheckedChanged += new EventHandler(this.onDoOffsetChk);
            // 
            // clearAllBtn
            // 
            resources.ApplyResources(this.clearAllBtn, "clearAllBtn");
            this.clearAllBtn.Name = "clearAllBtn";
            this.clearAllBtn.UseVisualStyleBackColor = true;
            this.clearAllBtn.Click += new EventHandler(this.onClearAll);
            // 
            // tempTblSetCombo
            // 
            this.tempTblSetCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tempTblSetCombo.FormattingEnabled = true;
            this.tempTblSetCombo.Items.AddRange(new object[] {
            resources.GetString("tempTblSetCombo.Items"),
            resources.GetString("tempTblSetCombo.Items1"),
            resources.GetString("tempTblSetCombo.Items2"),
            resources.GetString("tempTblSetCombo.Items3"),
            resources.GetString("tempTblSetCombo.Items4"),
            resources.GetString("tempTblSetCombo.Items5"),
            resources.GetString("tempTblSetCombo.Items6"),
            resources.GetString("tempTblSetCombo.Items7"),
            resources.GetString("tempTblSetCombo.Items8"),
            resources.GetString("tempTblSetCombo.Items9"),
            resources.GetString("tempTblSetCombo.Items10"),
            resources.GetString("tempTblSetCombo.Items11"),
            resources.GetString("tempTblSetCombo.Items12"),
            resources.GetString("tempTblSetCombo.Items13"),
            resources.GetString("tempTblSetCombo.Items14")});
            resources.ApplyResources(this.tempTblSetCombo, "tempTblSetCombo");
            this.tempTblSetCombo.Name = "tempTblSetCombo";
            this.tempTblSetCombo.SelectedIndexChanged += new EventHandler(this.onOffsetTableChange);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = SystemColors.Window;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.tempActCol,
            this.tempMeasCol,
            this.tempOffCol});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.CellEnter += new DataGridViewCellEventHandler(this.onCellEnter);
            this.dataGridView1.CellValidated += new DataGridViewCellEventHandler(this.onCellValidated);
            this.dataGridView1.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.onRowRemoved);
            this.dataGridView1.RowValidated += new DataGridViewCellEventHandler(this.onRowValidated);
            // 
            // tempActCol
            // 
            resources.ApplyResources(this.tempActCol, "tempActCol");
            this.tempActCol.Name = "tempActCol";
            this.tempActCol.Resizable = DataGridViewTriState.False;
            // 
            // tempMeasCol
            // 
            resources.ApplyResources(this.tempMeasCol, "tempMeasCol");
            this.tempMeasCol.Name = "tempMeasCol";
            this.tempMeasCol.Resizable = DataGridViewTriState.False;
            // 
            // tempOffCol
            // 
            dataGridViewCellStyle1.ForeColor = Color.DarkGray;
            this.tempOffCol.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.tempOffCol, "tempOffCol");
            this.tempOffCol.Name = "tempOffCol";
            this.tempOffCol.ReadOnly = true;
            this.tempOffCol.Resizable = DataGridViewTriState.False;
            // 
            // TempOffsetRev2Panel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.topPanel);
            this.Name = "TempOffsetRev2Panel";
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
