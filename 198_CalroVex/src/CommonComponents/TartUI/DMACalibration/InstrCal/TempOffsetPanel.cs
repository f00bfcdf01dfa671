/*
 * Edits two temperature calibration tables of observed/correct pairs, Sample and Immersion/Air, in
 * a grid, and pushes them to the instrument through DMATempOffsetHelper. fromTart loads both
 * lists, and the combo selects which list toiActive refers to; fillTable renders that list. Grid
 * edits write straight into the items of toiActive and mark the panel dirty. Send hands the active
 * list to the helper and loads it, then starts a one-second timer that enables the table. Clear
 * empties the active list and tells the helper to clear the table. Both then ask the instrument to
 * serialize its state in the background and, on success, notify the parent DMATempOffCal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;

using CalroVex.ISLCode.BaseOp;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    public partial class TempOffsetPanel : UserControl
    {
        DMATempOffsetHelper toh;
        ITartInstrument tartInstr;

        List<TempOffsetItem> toiSample;
        List<TempOffsetItem> toiImmersion;

        List<TempOffsetItem> toiSampleCurr;
        List<TempOffsetItem> toiImmersionCurr;

        /// <summary>
        /// These indexes follow the designer's column order: tempActCol first, tempMeasCol second.
        /// </summary>
        const int iObsCol = 0;
        const int iCorrCol = 1;
        /// <summary>
        /// This is false while fillTable rebuilds the grid, so onCellValidated ignores events
        /// raised during the rebuild.
        /// </summary>
        bool bAllowCellValidation;
        bool bDirty;
        const double maxOffset = 50.0;

        public TempOffsetPanel()
        {
            InitializeComponent();
        }
        public TempOffsetPanel(ITartInstrument instr)
        {
            tartInstr = instr;
            InitializeComponent();

            toh = new DMATempOffsetHelper(tartInstr);
            fromTart();
            // Setting SelectedIndex raises SelectedIndexChanged, which runs onTempTableChng and
            // refills the grid.
            tempTblSetCombo.SelectedIndex = (int)ActiveTC;
            toiActive = toiSample;
            fillTable();
            commitBtn.Enabled = false;
            Init(tartInstr);
        }
        
        /// <summary>
        /// Re-reads both tables from the instrument, which discards any unsent edits, then selects
        /// Sample and disables the commit button.
        /// </summary>
        public void Init(ITartInstrument instr)
        {
            tartInstr = instr;
            toh = new DMATempOffsetHelper(tartInstr);
            fromTart();
            ActiveTC = ActiveTable.Sample;
            tempTblSetCombo.SelectedIndex = (int)ActiveTC;
            toiActive = toiSample;
            fillTable();
            commitBtn.Enabled = false; 
        }        
        #region ActiveList
        ActiveTable ActiveTC { get; set; }
        List<TempOffsetItem> toiActive;
        #endregion

        #region Commands
        bool fromTart()
        {
            toiSample = toh.GetSampleOffsets();     // Original arr
            toiImmersion = toh.GetImmersionOffsets();

            toiSampleCurr = new List<TempOffsetItem>();
            foreach (TempOffsetItem toi in toiSample)
                toiSampleCurr.Add((TempOffsetItem)toi.Clone());     // Deep Copy

            toiImmersionCurr = new List<TempOffsetItem>();
            foreach (TempOffsetItem toi in toiImmersion)
                toiImmersionCurr.Add((TempOffsetItem)toi.Clone());

            return (true);
        }
        /// <summary>
        /// Rows are written in list order, so grid row j always corresponds to toiActive[j], and
        /// onCellValidated relies on that mapping.
        /// </summary>
        void fillTable()
        {
            // Given active tc table
            bAllowCellValidation = false;
            dataGridView1.Rows.Clear();
            int i = toiActive.Count;

            if (i > 0)
            {
                dataGridView1.Rows.Add(i);

                int j = 0;
                foreach (TempOffsetItem toi in toiActive)
                {
                    dataGridView1[iObsCol,  j].Value = fmtCell(toi.TObs);
                    dataGridView1[iCorrCol, j].Value = fmtCell(toi.TCorr);
                    j++;
                }
            }
            bAllowCellValidation = true;
        }
        void onTempTableChng(object sender, EventArgs e)
        {   // On Thermocouple Index
            ActiveTC = (ActiveTable)tempTblSetCombo.SelectedIndex;
            // Combo index 0 maps to the Sample list, and any other index maps to the Immersion
            // list.
            toiActive = ((int)ActiveTC == 0) ? toiSample : toiImmersion;
            fillTable();
        }
        string fmtCell(double f)
        {
            // -999 is the value onCellValidated stores for unparsable input, and it displays as "
            // -- ". NaN displays as a blank cell.
            if (f == -999) return (" -- ");
            else if (double.IsNaN(f)) return (string.Empty);
            else return (DoubleFormatter.Format(f, DoubleFormatter.DoubleFormat.Float, 8, 3, false));
        }
        void onCellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (!bAllowCellValidation) return;

            int icol = e.ColumnIndex;
            int irow = e.RowIndex;

            string s = dataGridView1[icol, irow].Value as string;

            #region Convert
            double d;
            bool bChng = false;
            // Unparsable or empty text becomes -999. For example, typing "abc" stores -999 and the
            // cell then shows " -- ".
            d = double.TryParse(s, out d) ? d : -999.0;
            #endregion

            #region Update
            double dCurr = -999.0;
            if (icol == iObsCol)
            {
                // Editing the grid's trailing new row, where irow equals Count, first appends one
                // blank TempOffsetItem so that toiActive[irow] exists.
                checkAppendRow(irow);
                dCurr = toiActive[irow].TObs;
                // A value that compares equalish to the stored one leaves the item and dirty state
                // alone, but the cell is still rewritten from the stored value.
                if (!dCurr.EqualishTo(d))
                {
                    toiActive[irow].TObs = d;
                    bChng = true;
                }
            }
            else if (icol == iCorrCol)
            {
                checkAppendRow(irow);
                dCurr = toiActive[irow].TCorr;
                if (!dCurr.EqualishTo(d))
                {
                    toiActive[irow].TCorr = d;
                    bChng = true;
                }
            }
            if (bChng) bDirty = true;
            // Rewrites the cell text in the canonical fmtCell format, whatever the user typed.
            dataGridView1[icol, irow].Value = fmtCell(bChng ? d : dCurr);
            commitBtn.Enabled = bDirty;
            #endregion
        }
        bool checkAppendRow(int irow)
        {
            if (irow >= toiActive.Count)
            {
                toiActive.Add(new TempOffsetItem());
                return (true);
            }
            return (false);
        }
        async void onSendTable(object sender, EventArgs e)
        {
            // Only the table currently shown is sent. toiSample and toiImmersion are the same
            // lists that edits reached through toiActive.
            if (ActiveTC == ActiveTable.Sample)
                toh.SetSampleOffsets(toiSample);
            else
                toh.SetImmersionOffsets(toiImmersion); 
            toh.LoadTable(ActiveTC);

            // After its 1000 ms interval the timer calls onEnableTick, which enables the table and
            // stops the timer, so enabling follows the load by about a second.
            enableDelayTimer.Enabled = true;

            // The sleep and wait run on the thread pool, keeping the UI responsive. The await
            // resumes on the UI thread, where notifyCommit touches Parent.
            bool bSaved = await Task.Run(() => tdbSerializeAction());

            if (bSaved) notifyCommit();
        }
        async void onClearTable(object sender, EventArgs e)
        {
            // Clearing in place empties toiSample or toiImmersion itself, and the helper then
            // receives that empty list.
            toiActive.Clear();
            fillTable();
            if (ActiveTC == ActiveTable.Sample)
                toh.SetSampleOffsets(toiActive);
            else
                toh.SetImmersionOffsets(toiActive);
            toh.ClearTable(ActiveTC);

            bool bSaved = await Task.Run(() => tdbSerializeAction());

            if (bSaved) notifyCommit();
        }
        void onEnableTick(object sender, EventArgs e)
        {
            toh.EnableTable(ActiveTC);
            enableDelayTimer.Enabled = false;
        }
        void notifyCommit()
        {
            (this.Parent as DMATempOffCal).NotifyCommit();
        }
        bool tdbSerializeAction()
        {
            Thread.Sleep(1000);

            bool bSucc = false;
            // Success requires the serialize command to be accepted and the wait on CmdExecStatus
            // to return true. If the command fails, no wait is attempted.
            if (((ITartWrap)tartInstr.SuperTart).SetCmdOpRemote(OpId.SerializeState))
                if (((ITartWrap)tartInstr.SuperTart).WaitTx(TocDef.CmdExecStatus))
                    bSucc = true;
            return bSucc;
        }

        #endregion

    }
}
