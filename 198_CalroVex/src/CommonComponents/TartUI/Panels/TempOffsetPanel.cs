/*
 * Edits the instrument's temperature offset tables. For the table type chosen in the combo box, it
 * pulls an array of actual temperatures and an array of offsets, shows them as grid rows with a
 * derived observed column (actual plus offset), and pushes both arrays back after edits. It also
 * switches each PRT's correction on or off and keeps one startup bit per table type in
 * PRT_ON_OFFSET. The three parallel float arrays, iOffsetSize and the dirty flags are shared by
 * every handler. Pending edits are written with tableToTart before tttLast changes; the next table
 * is then read with tartToTable. Writes happen on combo change, tab leave, disconnect, checkbox
 * changes and Clear All.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.AresLink;
using CalroVex.Utils;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.AresLink.TartDBWrapper;
using Toc09Def = CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    public class TempOffsetPanel : TartPanel
    {
        public const string KeyStr = "TempOffsetPanel";

        #region members
        /// <summary>
        /// Each value serves as an index into the five parallel TocDef and TempAccyDevice arrays
        /// below, and as a bit position in PRT_ON_OFFSET. For example, OvenRing = 2 selects
        /// OffsetOvenTemps, OffsetOvenCorr, ovenPRTStat and OvenCorr/OvenNoCorr, and uses mask 1
        /// &lt;&lt; 2 = 4.
        /// </summary>
        enum tempTableType : int { UpperTool = 0, LowerTool = 1, OvenRing = 2, ChillerSimple = 3, AccyTemp = 4 }
        /// <summary>
        /// The table currently shown in the grid. tableToTart always writes back to this type, so
        /// it must still name the old table when a switch begins.
        /// </summary>
        private tempTableType tttLast;

        private readonly ITartInstrument instr;

        //numeric constants and collections

        private readonly CalroVex.AresLink.Toc09Def.TocDef[] tempTblTemp = new TocDef[]{//these are the 5 actual temp tables
            Toc09Def.TocDef.OffsetUpperToolTemps, Toc09Def.TocDef.OffsetLowerToolTemps,Toc09Def.TocDef.OffsetOvenTemps,Toc09Def.TocDef.OffsetChillerTemps, Toc09Def.TocDef.OffsetAccyTemps };

        /// <summary>
        /// Kept in the same order as tempTblTemp, so the same index pairs an actuals table with its
        /// offsets table.
        /// </summary>
        private readonly CalroVex.AresLink.Toc09Def.TocDef[] tempTblOffset = new TocDef[]{//these are the 5 offset tables
            Toc09Def.TocDef.OffsetUpperToolCorr,Toc09Def.TocDef.OffsetLowerToolCorr,Toc09Def.TocDef.OffsetOvenCorr,Toc09Def.TocDef.OffsetChillerCorr, Toc09Def.TocDef.OffsetAccyCorr};

        private readonly CalroVex.AresLink.Toc09Def.TocDef[] prtStatBits = new TocDef[]{//status bit sets for 5 prt's
            Toc09Def.TocDef.upperToolPRTStat,Toc09Def.TocDef.lowerToolPRTStat,Toc09Def.TocDef.ovenPRTStat,Toc09Def.TocDef.chillerPRTStat, Toc09Def.TocDef.accyPRTStat};

        private readonly CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice[] corrOnCmd = new CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice[]{//the prt or'ed temp correction operation on commands
            CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.UpperToolCorr,CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.LowerToolCorr,CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.OvenCorr,CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.ChillerCorr, CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.AccyCorr};

        private readonly CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice[] corrOffCmd = new CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice[]{//the prt or'ed temp correction operation off commands
            CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.UpperToolNoCorr,CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.LowerToolNoCorr,CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.OvenNoCorr,CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.ChillerNoCorr, CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice.AccyNoCorr};

        private const int TempCorrOnBit = 0x80;//bit set in prt Stat register =1 means no correction applied, 0=applied

        //data structures
        private float[] actTemps;       //shortform of actuals table values
        private float[] measOffsets;        //shortform of the offsets table values
        private float[] obsTemps;           //observed temp = actual + offset

        /// <summary>
        /// Holds -1 when no table is loaded, either before the first load or after a failed pull.
        /// Otherwise it is the length of the pulled actuals array. It caps how many grid rows the
        /// user may add and bounds every array loop.
        /// </summary>
        private int iOffsetSize = -1;

        //assiting columns for display purposes
        private const int iActCol = 0, iObsCol = 1, iOffCol = 2;

        private bool bValidateFlag;     //when starting a rowValidate, disable row add changes put on true when ready for change

        /// <summary>
        /// Set by cell edits that change a value, by row removal and by Clear All. docTab_Leave and
        /// disconnect read it to decide whether to save.
        /// </summary>
        private bool bDirtyFlag;        //true if any of the temp tables have been backlevel. cleared when toTable invoked
        private bool bBtnDirtyFlag;     //true when any CheckBox changes
        /// <summary>
        /// Also stops onRowRemoved from shifting the arrays while the grid is cleared
        /// programmatically.
        /// </summary>
        private bool bAllowCellValidation;  //false prevents cell validation ehile refreshing table

        #endregion members

        #region Windows Form UI Members
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox tempTblSetCombo;
        private System.Windows.Forms.Button clearAllBtn;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.CheckBox startupOffsetChk;
        private System.Windows.Forms.CheckBox enableOffsetChk;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridViewTextBoxColumn tempActCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn tempMeasCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn tempOffCol;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        #endregion


        //consructor
        public TempOffsetPanel(ITartInstrument instr, Utils.DocTabBase docTab)
            : base(KeyStr, instr.SuperTart, instr.TartUI, null)
        {
            this.instr = instr;
            InitializeComponent();
            tttLast = tempTableType.UpperTool;
            // The combo box starts with no selection, so setting SelectedIndex raises
            // SelectedIndexChanged. That runs onOffsetTableChange, which loads the first table;
            // its tableToTart call pushes nothing while iOffsetSize is still -1.
            tempTblSetCombo.SelectedIndex = (int)tttLast;
            // Unsaved grid edits are written to the instrument when the user leaves the tab.
            docTab.Leave += new EventHandler(docTab_Leave);
        }//eos

        #region overrde functions

        //this is issued when user switches tabs to do another thing
        //check dirty flag. it'll be set if user changed anythingon this panel since last save
        private void docTab_Leave(object sender, EventArgs e)
        {
            if (bDirtyFlag)
                tableToTart(tttLast);
        }//eos
        //this is issued when user exits the GenInfo dialog (main app page)
        protected override void  disconnect()
        {
            // Pending edits are written before base.disconnect runs.
            if (bDirtyFlag)
                tableToTart(tttLast);
            base.disconnect();
        }//eos
        //this is issued a ComboBox selection changes.(table type)
        private void onOffsetTableChange(object sender, EventArgs e)
        {
            // The old table must be saved first, while tttLast still names it. Otherwise the grid
            // contents would be written under the new table's TocDefs.
            tableToTart(tttLast);
            tempTableType nextTtt = (tempTableType)tempTblSetCombo.SelectedIndex;
            tttLast = nextTtt;
            tartToTable(nextTtt);

        }//eos


        /// <summary>
        /// Reads the actuals and offsets for ttt and rebuilds the grid, showing only slots whose
        /// actual temperature passes NotZeroish. Those slots are packed to the front of the arrays,
        /// so grid row n always matches array index n. Example: actuals [25, 0, 50, 0] with offsets
        /// [0.1, 0, -0.2, 0] give two rows, (25, 25.1, 0.1) and (50, 49.8, -0.2); the arrays become
        /// [25, 50, 0, 0] and [0.1, -0.2, 0, 0].
        /// </summary>
        private void tartToTable(tempTableType ttt)
        {
            actTemps =  doPullObj(tempTblTemp[(int)ttt]);
            measOffsets = doPullObj(tempTblOffset[(int)ttt]);

            // If either pull failed, the grid is emptied and iOffsetSize is set to -1. From then
            // on tableToTart pushes no table data and the row handlers do nothing to the arrays.
            if (actTemps == null || measOffsets == null)
            {
                iOffsetSize = -1;
                bAllowCellValidation = false;
                dataGridView1.Rows.Clear();
                return;
            }//if

            iOffsetSize = actTemps.Length;

            obsTemps = new float[iOffsetSize];
            for (int i = 0; i < iOffsetSize; i++)
                obsTemps[i] = actTemps[i] + measOffsets[i];

            // Validation is off while rows are cleared and filled, so onCellValidated and
            // onRowRemoved ignore the programmatic changes.
            bAllowCellValidation = false;
            dataGridView1.Rows.Clear();

            int iUseRows = 0;
            for (int i = 0; i < iOffsetSize; i++)
            {
                if (actTemps[i].NotZeroish())
                    iUseRows++;
            }//foreach

            if (iUseRows>0)
            {
                dataGridView1.Rows.Add(iUseRows);

                // ii counts grid rows and i counts table slots; the loop packs the nonzero slots
                // to the front, so grid row n shows array slot n, which is the row index
                // onCellValidated uses into the arrays.
                int ii = 0;
                for (int i = 0; i < iOffsetSize; i++)
                {

                    if (actTemps[i].NotZeroish())
                    {                       
                        actTemps[ii] = actTemps[i];
                        obsTemps[ii] = obsTemps[i];
                        measOffsets[ii] = measOffsets[i];
                        dataGridView1[0, ii].Value = fmtCell(actTemps[ii]);
                        dataGridView1[1, ii].Value = fmtCell(obsTemps[ii]);
                        dataGridView1[2, ii].Value = fmtCell(measOffsets[ii]);
                        ii++;
                    }//if
                }//for
                // The freed tail slots are zeroed. A row the user adds later therefore starts from
                // actual 0 and offset 0.
                for (int j = ii; j < iOffsetSize; j++)
                {
                    actTemps[j] = 0;
                    obsTemps[j] = 0;
                    measOffsets[j] = 0;
                }//for
            }//if

            bool bCorrOn, bStartOn;
            getEnablePRT(ttt, out bCorrOn, out bStartOn);
            // Assigning Checked raises CheckedChanged whenever the value differs. That runs
            // onDoOffsetChk or onDoStartupChk, which write the checkbox state back through
            // tableToTart for tttLast, already equal to ttt at this point.
            enableOffsetChk.Checked = bCorrOn;
            startupOffsetChk.Checked = bStartOn;
            bAllowCellValidation = true;
        }//eom


        /// <summary>
        /// Pushes the arrays only when a table is loaded and marked dirty, then pushes checkbox
        /// state only if a checkbox changed. Rows whose actual or offset is NaN (blank or
        /// unparsable cells) are dropped and the rest packed forward. Example: three grid rows with
        /// actuals [25, NaN, 60] push [25, 60, 0, ...]. The paired offsets are packed the same way.
        /// </summary>
        private void tableToTart(tempTableType ttt)
        {
            if (iOffsetSize > 0)
            {
                if (bDirtyFlag)
                {
                    // The new-row placeholder, when shown, is counted in RowCount but has no data,
                    // so it is excluded.
                    int iGridRows = dataGridView1.RowCount - (dataGridView1.AllowUserToAddRows ? 1 : 0);

                    //strip Nan's from tables that are being pushed to TART
                    int jj = 0;
                    for (int i = 0; i < iGridRows; i++)
                    {                       
                        if ((!float.IsNaN(actTemps[i])) && (!float.IsNaN(measOffsets[i])))
                        {
                            actTemps[jj] = actTemps[i];
                            measOffsets[jj] = measOffsets[i];
                            jj++;
                        }//if
                    }//foreach

                    for (int j = jj; j < iOffsetSize; j++)
                    {
                        actTemps[j] = 0;
                        measOffsets[j] = 0;
                    }//foreach

                    doPush(tempTblTemp[(int)ttt], actTemps);
                    doPush(tempTblOffset[(int)ttt], measOffsets);
                }//if

            }//if
            // The flag is cleared even when nothing was pushed, such as when no table is loaded.
            bDirtyFlag = false;

            if (bBtnDirtyFlag)
            {
                setEnablePRT(ttt, enableOffsetChk.Checked, startupOffsetChk.Checked);
                bBtnDirtyFlag = false;
            }//if
        }//eom


        /// <summary>
        /// Sends the table type's correction on or off command first. It then sets or clears that
        /// type's bit in PRT_ON_OFFSET with a read-modify-write. Example: for OvenRing the mask is
        /// 4, so a stored 1 with bStartOn becomes 5, and a stored 5 without it becomes 1.
        /// </summary>
        private void setEnablePRT(tempTableType ttt, bool bCorrOn, bool bStartOn)
        {
            int iBit = (int)ttt;
            //turn on bit
            TempAccyDevice tad = bCorrOn ? corrOnCmd[iBit] : corrOffCmd[iBit];
            AresG2TemperatureControl tctrl = instr.TempControl as AresG2TemperatureControl;
            tctrl.DoTempAccy(tad, 0);

            int iMask = 1 << iBit;

            int iPrtOnOffset = ((SuperValue)tart.TartDic.GetTV(Toc09Def.TocDef.PRT_ON_OFFSET)).GetInt();

            if (bStartOn)
                iPrtOnOffset |= iMask;
            else
                iPrtOnOffset &= ~iMask;
            tart.TartDic[Toc09Def.TocDef.PRT_ON_OFFSET].SetValue(iPrtOnOffset);

        }//eom

        /// <summary>
        /// Reads correction state from the type's PRT status value, where bit 0x80 set means no
        /// correction. So 0x81 gives bCorrOn false and 0x01 gives true. The startup state is the
        /// type's bit in PRT_ON_OFFSET.
        /// </summary>
        private void getEnablePRT(tempTableType ttt, out bool bCorrOn, out bool bStartOn)
        {
            int iBit = (int)ttt;

            TocDef td = prtStatBits[iBit];
            int iVal = ((SuperValue)tart.TartDic.GetTV(td)).GetInt();
            bCorrOn = !((iVal & TempCorrOnBit) == TempCorrOnBit);

            int iMask = 1 << iBit;

            int iPrtOnOffset = ((SuperValue)tart.TartDic.GetTV(Toc09Def.TocDef.PRT_ON_OFFSET)).GetInt();
            bStartOn = (iPrtOnOffset & iMask) == iMask;
        }//eom

        /// <summary>
        /// Returns null when the transfer does not complete, and callers check the result.
        /// </summary>
        private float[] doPullObj(CalroVex.AresLink.Toc09Def.TocDef td)
        {
            // The whole object is requested, from element 0 through the quantity reported for td.
            int iObjQty = tart.GetObjQty(td);
            float[] afTab = null;
            tart.PullObjectFromServer(td, 0, iObjQty);
            if (tart.WaitTx(td))
            {
                object obj = tart.GetObject(td);
                // If the transferred object is not a float array, the result stays null, just as
                // when the wait fails.
                afTab = obj as float[];
            }//if
            return afTab;
        }//eom
        /// <summary>
        /// Stores the array locally, sends all of its elements starting at 0, and reports whether
        /// the transfer completed.
        /// </summary>
        private bool doPush(CalroVex.AresLink.Toc09Def.TocDef td, float[] ff)
        {
            tart.SetObject(td, (object)ff);
            tart.PushObjectToServer(td, 0, ff.Length);
            return  tart.WaitTx(td);

        }//eom

        //once the grid holds as many rows as the table, the user may add no more
        private void onRowValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (iOffsetSize > 0)
            {
                // The new-row placeholder is excluded from the count. Reaching iOffsetSize data
                // rows means every table slot is in use.
                if (dataGridView1.RowCount - (dataGridView1.AllowUserToAddRows ? 1 : 0) >= iOffsetSize)
                {
                    //user in the dataTableEntry
                    bValidateFlag = true;
                    dataGridView1.AllowUserToAddRows = false;
                    bValidateFlag = false;
                }//if
            }//if
        }//eos
        //user takes a row away. enable the allow user to add once again
        private void onRowRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Removing a row shifts the later slots up and makes room under the slot limit again,
            // unless the removal came from onRowValidated itself.
            if (bAllowCellValidation && !bValidateFlag && iOffsetSize > 0)
            {
                // Example: with iOffsetSize 5 and one row removed at index 1, slots 1 to 3 take
                // the values from slots 2 to 4, and slot 4 becomes 0.
                for (int i = e.RowIndex; i < iOffsetSize; i++)
                {
                    int k = i + e.RowCount;
                    actTemps[i] = (k < iOffsetSize) ? actTemps[k] : 0;
                    obsTemps[i] = (k < iOffsetSize) ? obsTemps[k] : 0;
                    measOffsets[i] = (k < iOffsetSize) ? measOffsets[k] : 0;
                }//for
                bDirtyFlag = true;
            }//if
            // Once a row is gone the grid is below the slot limit, so the user may add again.
            if (!bValidateFlag)
                dataGridView1.AllowUserToAddRows = true;
        }

        //user entered a cell on data enry window
        private void onCellValidated(object sender, DataGridViewCellEventArgs e)
        {

            //allow cell clear
            if (!bAllowCellValidation)
                return;

            int iCol = e.ColumnIndex;
            int iRow = e.RowIndex;

            // Unparsable or empty text becomes NaN. fmtCell then shows it as a blank cell, and
            // tableToTart later drops that row.
            string str = dataGridView1[iCol, iRow].Value as string;
            float fVal;
            fVal = float.TryParse(str, out fVal) ? fVal : float.NaN;
            dataGridView1[iCol, iRow].Value = fmtCell(fVal);

            // Two of the three columns are stored and the third is derived. Editing the actual
            // keeps the offset and recomputes observed. Editing observed recomputes the offset as
            // observed minus actual, so actual 100 with observed 101.5 gives offset 1.5. Editing
            // the offset recomputes observed.
            switch (iCol)
            {
                case iActCol:
                    // The table is marked dirty only when the new value differs by EqualishTo.
                    // Retyping the same number does not trigger a push.
                    bDirtyFlag |= !(actTemps[iRow].EqualishTo(fVal));
                    actTemps[iRow] = fVal;      //this is the 'actual' point on the temp offset table
                    obsTemps[iRow] = actTemps[iRow] + measOffsets[iRow];    //not necessary since no inputs, but then again, why not
                    dataGridView1[iObsCol, iRow].Value = fmtCell(obsTemps[iRow]);      //nor this one
                    dataGridView1[iOffCol, iRow].Value = fmtCell(measOffsets[iRow]);         //this is resultant from changes in the other two columns                               
                    break;
                case iObsCol:
                    bDirtyFlag |= !(obsTemps[iRow].EqualishTo(fVal));
                    obsTemps[iRow] = fVal;                                      //this is the nominal of the zero offset temps
                    measOffsets[iRow] = obsTemps[iRow] - actTemps[iRow];    //and then the user inputs offset. the third column generated here
                    dataGridView1[iActCol, iRow].Value = fmtCell(actTemps[iRow]);
                    dataGridView1[iOffCol, iRow].Value = fmtCell(measOffsets[iRow]);
                    break;
                case iOffCol:
                    bDirtyFlag |= !(measOffsets[iRow].EqualishTo(fVal));
                    measOffsets[iRow] = fVal;                                       //this is the offset that's input by user
                    obsTemps[iRow] = actTemps[iRow] + measOffsets[iRow];    //and then the nominal table is generated, either according to offset or actual
                    dataGridView1[iActCol, iRow].Value = fmtCell(actTemps[iRow]);
                    dataGridView1[iObsCol, iRow].Value = fmtCell(obsTemps[iRow]);
                    break;
            }//switch
        }//eos

        private string fmtCell(float f)
        {
            // NaN shows as an empty string. Other values are formatted with DoubleFormatter's D
            // format, using the arguments 8 and 3 and false.
            return ((float.IsNaN(f)) ? "" : DoubleFormatter.Format(f,DoubleFormatter.DoubleFormat.D, 8, 3, false));
                        
        }//eom


        //user clearing table
        private void onClearAll(object sender, EventArgs e)
        {
            // All slots are set to NaN and the grid emptied. tableToTart then counts no data rows,
            // so it pushes actuals and offsets tables filled entirely with zeros.
            for (int i = 0; i < iOffsetSize; i++)
            {
                actTemps[i] = float.NaN;
                obsTemps[i] = float.NaN;
                measOffsets[i] = float.NaN;
            }//for
                dataGridView1.Rows.Clear();
                bDirtyFlag = true;
                tableToTart(tttLast);                   
        }//eos

        /// <summary>
        /// Marks the checkbox state dirty so that tableToTart sends the correction command and the
        /// startup bit for the current table at once.
        /// </summary>
        private void onDoOffsetChk(object sender, EventArgs e)
        {
            bBtnDirtyFlag = true;
            tableToTart(tttLast);
        }//eom

        /// <summary>
        /// Follows the same path as onDoOffsetChk. Both checkbox states are sent together,
        /// whichever box changed.
        /// </summary>
        private void onDoStartupChk(object sender, EventArgs e)
        {
            bBtnDirtyFlag = true;
            tableToTart(tttLast);
        }//eom

        #endregion override functions

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TempOffsetPanel));
            this.topPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.tempActCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tempMeasCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tempOffCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tempTblSetCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.clearAllBtn = new System.Windows.Forms.Button();
            this.enableOffsetChk = new System.Windows.Forms.CheckBox();
            this.startupOffsetChk = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.topPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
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
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tempActCol,
            this.tempMeasCol,
            this.tempOffCol});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellValidated);
            this.dataGridView1.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.onRowRemoved);
            this.dataGridView1.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.onRowValidated);
            // 
            // tempActCol
            // 
            resources.ApplyResources(this.tempActCol, "tempActCol");
            this.tempActCol.Name = "tempActCol";
            this.tempActCol.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // tempMeasCol
            // 
            resources.ApplyResources(this.tempMeasCol, "tempMeasCol");
            this.tempMeasCol.Name = "tempMeasCol";
            this.tempMeasCol.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // tempOffCol
            // 
            resources.ApplyResources(this.tempOffCol, "tempOffCol");
            this.tempOffCol.Name = "tempOffCol";
            this.tempOffCol.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // tempTblSetCombo
            // 

            this.tableLayoutPanel1.SetColumnSpan(this.tempTblSetCombo, 2);

            this.tempTblSetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tempTblSetCombo.FormattingEnabled = true;
            this.tempTblSetCombo.Items.AddRange(new object[] {
            resources.GetString("tempTblSetCombo.Items"),
            resources.GetString("tempTblSetCombo.Items1"),
            resources.GetString("tempTblSetCombo.Items2"),
            resources.GetString("tempTblSetCombo.Items3")});
            resources.ApplyResources(this.tempTblSetCombo, "tempTblSetCombo");
            this.tempTblSetCombo.Name = "tempTblSetCombo";
            this.tempTblSetCombo.SelectedIndexChanged += new System.EventHandler(this.onOffsetTableChange);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // clearAllBtn
            // 
            resources.ApplyResources(this.clearAllBtn, "clearAllBtn");
            this.clearAllBtn.Name = "clearAllBtn";
            this.clearAllBtn.UseVisualStyleBackColor = true;
            this.clearAllBtn.Click += new System.EventHandler(this.onClearAll);
            // 
            // enableOffsetChk
            // 
            resources.ApplyResources(this.enableOffsetChk, "enableOffsetChk");
            this.enableOffsetChk.Name = "enableOffsetChk";
            this.enableOffsetChk.UseVisualStyleBackColor = true;
            this.enableOffsetChk.CheckedChanged += new System.EventHandler(this.onDoOffsetChk);
            // 
            // startupOffsetChk
            // 
            resources.ApplyResources(this.startupOffsetChk, "startupOffsetChk");
            this.startupOffsetChk.Name = "startupOffsetChk";
            this.startupOffsetChk.UseVisualStyleBackColor = true;
            this.startupOffsetChk.CheckedChanged += new System.EventHandler(this.onDoStartupChk);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.clearAllBtn, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.tempTblSetCombo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.enableOffsetChk, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.startupOffsetChk, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // TempOffsetPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.topPanel);
            this.Name = "TempOffsetPanel";
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }//eoc
}//eons
