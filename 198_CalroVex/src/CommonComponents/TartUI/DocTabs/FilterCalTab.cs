/*
 * Builds filter calibration values from three zones of the open results file and writes them to
 * the instrument. The constructor labels six FilterPanel controls and runs calculate, which
 * chooses the zones, gives each panel a zone and a target TocDef, and enables Apply only when it
 * returns true. Panels 4 to 6 are used only when the zones checked by hasOsp hold the oscillation
 * variables; otherwise their group box is hidden. Applying zeroes six older entries, commits the
 * panels through the shared CalFileWorker, sends notifications, stamps the calibration status and
 * starts the worker, whose completion handler restores the buttons and cursor.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Forms;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    /// <summary>
    /// This DocTab is used to calculate and apply filter calibration values.
    /// </summary>
    public class FilterCalTab : DocTabBase, ISpecialDispose
    {
        #region Private fields

        /// <summary>
        /// Instrument taken from the application in the constructor; calculate, onCommit,
        /// updateCalStamp and zeroOld all use its SuperTart.
        /// </summary>
        private ITartInstrument instr;

        /// <summary>
        /// Variable ids a zone's matrix is checked for by hasOsp(IResultsZone) to decide whether
        /// oscillation filter values can be calculated.
        /// </summary>
        private readonly Guid[] ospVars = new Guid[] {
            VariableConstants.AngularFrequency,
            RheologyVariableConstants.OspDynForcePhaseData,
            RheologyVariableConstants.OspDynDispPhaseData
        };

        /// <summary>
        /// Set by calculate and read by onCommit, so panels 4 to 6 are committed and reported only
        /// if the oscillation data was found when the tab was built.
        /// </summary>
        private bool HasOsp = false;

        /// <summary>
        /// Entries set to zero by zeroOld before any new filter value is committed.
        /// </summary>
        private readonly TocDef[] tdZero = new TocDef[] {
             TocDef.tdExtFt,
             TocDef.tdExtPpr,
             TocDef.tdStrFt,
             TocDef.tdStrPpr,
             TocDef.tdTrqFt,
             TocDef.tdTrqPpr
        };
        #endregion

        #region Constructor / Destructor

        public FilterCalTab(IAppDoc doc, IAppViewSettings settings)
            : base (doc, settings)
        {
            InitializeComponent();

            // This cast is not checked here, so the constructor relies on the application exposing
            // a Tart instrument.
            instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;

            filterPanel1.Text = CommonComponents.TartUI.Properties.Resources.filterCalPanel1Text;
            filterPanel2.Text = CommonComponents.TartUI.Properties.Resources.filterCalPanel2Text;
            filterPanel3.Text = CommonComponents.TartUI.Properties.Resources.filterCalPanel3Text;

            filterPanel4.Text = CommonComponents.TartUI.Properties.Resources.filterCalPanel4Text;
            filterPanel5.Text = CommonComponents.TartUI.Properties.Resources.filterCalPanel5Text;
            // Only the sixth panel's label depends on instrument type, with a separate text for a
            // hybrid rheometer.
            filterPanel6.Text = instr.InstrumentType == ResultsHandler.InstrumentGeneral.InstrumentType.HybridRheometer ?
                CommonComponents.TartUI.Properties.Resources.filterCalPanel6TextDMA : 
                CommonComponents.TartUI.Properties.Resources.filterCalPanel6Text;
            
            this.Image = CommonComponents.TartUI.Properties.Resources.scalers16;
            this.Title = "FilterCal";

            // Apply starts disabled whenever calculate returns false, such as when the document
            // has fewer than three zones.
            commitBtn.Enabled = calculate();
        }

        private bool calculate()
        {
            if (!(MainApp.App is IHasInstrument))
                return false;

            if (!(((MainApp.App as IHasInstrument).Instrument) is ITartInstrument))
                return false;

            if (!(Doc is IResults))
                return false;

            var rf = (Doc as IResults).Results;


            // The worker is put in filter-calibration mode while the panels are set up, then set
            // back to None near the end.
            calFileWorker1.Init(instr.SuperTart, CalModeTypes.FilterCal);

            if (!(rf is ResultsFileAresG2))
                return false;

            // At least three zones are needed because each primary panel reads one zone.
            if (rf.Count < 3)
                return false;

            // Since Count is already at least 3, offset is 0 when the first zone is stress
            // relaxation or there are exactly three zones; with four zones and another first
            // procedure, offset is 1 and the panels read zones 1, 2 and 3.
            int offset = (rf[0].ProcedureType == ProcedureType.StressRelaxation ||
                         (rf.Count <= 3) )
                         ? 0 : 1;

            var newRf = rf as ResultsFileAresG2;
            var instType = newRf.InstrumentType;
            HasOsp = hasOsp(newRf);

            // Starts true and is passed by ref to each panel's Calculate, so any panel can change
            // the value returned to the constructor.
            bool ret = true;

            filterPanel1.SetTocDef(instr, newRf[0 + offset], 
                TocDef.tdFilt1MechIntTimeCtlFt);
            filterPanel2.SetTocDef(instr, newRf[1 + offset],
                TocDef.tdFilt2MechIntTimeCtlFt);
            filterPanel3.SetTocDef(instr, newRf[2 + offset],
                TocDef.tdFilt3MechIntTimeCtlFt);

            filterPanel1.Calculate(instType, false, ref ret);
            filterPanel2.Calculate(instType, false, ref ret);
            filterPanel3.Calculate(instType, false, ref ret);




            // The oscillation panels read the same three zones as the primary panels but target
            // the oscillation TocDefs.
            if (HasOsp)
            {
                filterPanel4.SetTocDef(instr, newRf[0 + offset], TocDef.tdFilt1OscIntTimeFt);
                filterPanel5.SetTocDef(instr, newRf[1 + offset], TocDef.tdFilt2OscIntTimeFt);
                filterPanel6.SetTocDef(instr, newRf[2 + offset], TocDef.tdFilt3OscIntTimeFt);


                filterPanel4.Calculate(instType, true, ref ret);
                filterPanel5.Calculate(instType, true, ref ret);
                filterPanel6.Calculate(instType, true, ref ret);
            }
            else
            {
                this.secondaryGroupBox.Visible = false;
            }

            calFileWorker1.Init(instr.SuperTart, CalroVex.AresLink.TartDBWrapper.CalModeTypes.None);

            return ret;

        }

        /// <summary>
        /// Picks its own first zone: with four zones and an oscillation first zone it checks zones
        /// 1 to 3, otherwise zones 0 to 2.
        /// </summary>
        private bool hasOsp(IResultsFile rf)
        {
            if (rf.Count < 3)
                return false;

            var first = rf[0].ProcedureType == 
                ProcedureType.Oscillation && rf.Count > 3 ? 1 : 0;

            return hasOsp(rf[first + 0]) && hasOsp(rf[first + 1]) &&
                hasOsp(rf[first + 2]);
        }

        private bool hasOsp(IResultsZone rz)
        {
            return rz.Matrix.ContainsVariables(
                new List<Guid>(ospVars));
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles the Apply click.
        /// </summary>
        private void onCommit(object sender, EventArgs e)
        {
            var ifnot = instr as ITartInstrNotify;

            // Both buttons stay disabled while the commit and the background worker run.
            commitBtn.Enabled = false;
            exitBtn.Enabled = false;

            // Older values are zeroed first; if that fails, the && chain below skips every primary
            // panel commit.
            bool tempValue = zeroOld();

            bool goodCommit = tempValue;

            goodCommit = goodCommit && filterPanel1.Commit(calFileWorker1);

            goodCommit = goodCommit && filterPanel2.Commit(calFileWorker1);

            goodCommit = goodCommit && filterPanel3.Commit(calFileWorker1);

            bool oscValue = true;

            if (HasOsp)
            {
                // The oscillation panels form their own && chain, so a failing panel stops the
                // later ones in that chain.
                oscValue = filterPanel4.Commit(calFileWorker1);
                oscValue = oscValue && filterPanel5.Commit(calFileWorker1);
                oscValue = oscValue && filterPanel6.Commit(calFileWorker1);
            }

            // On failure both buttons are enabled again so the user can retry or leave, and the
            // worker is not started.
            if (!goodCommit || !oscValue)
            {
                ifnot.Notify(NotificationLevel.Warning, TartInstrError.FilterCalUpdate,
                    string.Format(CommonComponents.TartUI.Properties.Resources.filterCalUpdateFailed,
                    filterPanel1.SummaryString));

                commitBtn.Enabled = true;
                exitBtn.Enabled = true;
            }
            else
            {
                // One notification per committed panel, using the matching resource text and that
                // panel's summary.
                ifnot.Notify(NotificationLevel.Info, TartInstrError.FilterCalUpdate,
                    string.Format(CommonComponents.TartUI.Properties.Resources.filterCalCommitLow,
                    filterPanel1.SummaryString));

                ifnot.Notify(NotificationLevel.Info, TartInstrError.FilterCalUpdate,
                    string.Format(CommonComponents.TartUI.Properties.Resources.filterCalCommitMed,
                    filterPanel2.SummaryString));

                ifnot.Notify(NotificationLevel.Info, TartInstrError.FilterCalUpdate,
                    string.Format(CommonComponents.TartUI.Properties.Resources.filterCalCommitHigh,
                    filterPanel3.SummaryString));

                if (HasOsp)
                {
                    ifnot.Notify(NotificationLevel.Info, TartInstrError.FilterCalUpdate,
                        string.Format(CommonComponents.TartUI.Properties.Resources.filterCalCommitLowOsp,
                        filterPanel4.SummaryString));

                    ifnot.Notify(NotificationLevel.Info, TartInstrError.FilterCalUpdate,
                        string.Format(CommonComponents.TartUI.Properties.Resources.filterCalCommitMedOsp,
                        filterPanel5.SummaryString));

                    ifnot.Notify(NotificationLevel.Info, TartInstrError.FilterCalUpdate,
                        string.Format(CommonComponents.TartUI.Properties.Resources.filterCalCommitHighOsp,
                        filterPanel6.SummaryString));
                }

                // The status stamp is written before the worker starts.
                updateCalStamp();

                // The wait cursor stays until onCalUpdated restores it when the worker finishes.
                this.Cursor = Cursors.WaitCursor;
                calFileWorker1.RunWorkerAsync();
            }
        }

        private void updateCalStamp()
        {
            // Stores the current local time converted to a Windows file time (100-nanosecond ticks
            // since 1601 UTC) as an unsigned 64-bit value.
            instr.SuperTart.SetObject(TocDef.tdCalStatus,
                (UInt64)DateTime.Now.ToFileTime());

            instr.SuperTart.PushObjectToServer(TocDef.tdCalStatus);
            // Blocks until the transmission finishes; its result is not checked here.
            instr.SuperTart.WaitTx(TocDef.tdCalStatus);
        }

        /// <summary>
        /// Runs when calFileWorker1 completes, as wired in InitializeComponent.
        /// </summary>
        private void onCalUpdated(object sender, RunWorkerCompletedEventArgs e)
        {
            //if where Commit was called failed, we never disable the 
            //this button and then there is  a condition where we 
            //will not abort and re-enable the button. Fixed.
            if (!CalVerifyNotify.ValidationDone(instr, TocDef.tdCalStatus, calFileWorker1))
                commitBtn.Enabled = true;
            // Exit stays disabled while the worker runs and comes back here, so the screen
            // cannot close while the worker runs.
            exitBtn.Enabled = true;

            this.Cursor = Cursors.Default;

        }

        /// <summary>
        /// Sets each entry in tdZero to 0.0, pushes it and waits; the first failed wait returns
        /// false and leaves the remaining entries unchanged.
        /// </summary>
        private bool zeroOld()
        {
            //Sequence IF3

            foreach (var td in tdZero)
            {
                instr.SuperTart.TartDic.GetTV(td).SetValue((double)0);
                instr.SuperTart.PushObjectToServer(td);
                if (false == instr.SuperTart.WaitTx(td))
                    return false;
            }

            return true;
        }
        #endregion

        #region ISpecialDispose implementation
        /// <summary>
        /// Only the disposing path does any work.
        /// </summary>
        public void SpecialDispose(bool disposing)
        {
            if (disposing)
            {
                DisposeForm();
                DisconnectEvents();
            }
        }

        private void DisposeForm()
        {
        }

        private void DisconnectEvents()
        {
        }

        /// <summary>
        /// Closes the tab by removing this view, identified by its Settings, from the document.
        /// </summary>
        private void onExit(object sender, EventArgs e)
        {
            (Doc as IViewableDoc).RemoveView(Settings);
        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        private GroupBox primaryGroupBox;
        private FilterPanel filterPanel3;
        private FilterPanel filterPanel2;
        private FilterPanel filterPanel1;
        private Button commitBtn;
        private Button exitBtn;
        private CalFileWorker calFileWorker1;
        private GroupBox secondaryGroupBox;
        private FilterPanel filterPanel6;
        private FilterPanel filterPanel5;
        private FilterPanel filterPanel4;

        /// <summary>
        /// Disposes the designer container, if one exists, before the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places two group boxes of three panels side by side, primary on the left and oscillation
        /// on the right, and wires the buttons and the worker's completion event to this class's
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.primaryGroupBox = new GroupBox();
            this.filterPanel3 = new FilterPanel();
            this.filterPanel2 = new FilterPanel();
            this.filterPanel1 = new FilterPanel();
            this.commitBtn = new Button();
            this.exitBtn = new Button();
            this.calFileWorker1 = new CalFileWorker();
            this.secondaryGroupBox = new GroupBox();
            this.filterPanel6 = new FilterPanel();
            this.filterPanel5 = new FilterPanel();
            this.filterPanel4 = new FilterPanel();
            this.primaryGroupBox.SuspendLayout();
            this.secondaryGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // primaryGroupBox
            // 
            this.primaryGroupBox.Controls.Add(this.filterPanel3);
            this.primaryGroupBox.Controls.Add(this.filterPanel2);
            this.primaryGroupBox.Controls.Add(this.filterPanel1);
            this.primaryGroupBox.Location = new Point(10, 10);
            this.primaryGroupBox.Name = "primaryGroupBox";
            this.primaryGroupBox.Size = new Size(281, 334);
            this.primaryGroupBox.TabIndex = 4;
            this.primaryGroupBox.TabStop = false;
            this.primaryGroupBox.Text = "Filter Sets";
            // 
            // filterPanel3
            // 
            this.filterPanel3.Location = new Point(10, 216);
            this.filterPanel3.Name = "filterPanel3";
            this.filterPanel3.Size = new Size(252, 111);
            this.filterPanel3.TabIndex = 2;
            this.filterPanel3.TabStop = false;
            // 
            // filterPanel2
            // 
            this.filterPanel2.Location = new Point(10, 114);
            this.filterPanel2.Name = "filterPanel2";
            this.filterPanel2.Size = new Size(252, 111);
            this.filterPanel2.TabIndex = 1;
            this.filterPanel2.TabStop = false;
            // 
            // filterPanel1
            // 
            this.filterPanel1.Location = new Point(10, 12);
            this.filterPanel1.Name = "filterPanel1";
            this.filterPanel1.Size = new Size(252, 111);
            this.filterPanel1.TabIndex = 0;
            this.filterPanel1.TabStop = false;
            // 
            // commitBtn
            // 
            this.commitBtn.Location = new Point(20, 350);
            this.commitBtn.Name = "commitBtn";
            this.commitBtn.Size = new Size(136, 32);
            this.commitBtn.TabIndex = 5;
            this.commitBtn.Text = "&Apply New Values";
            this.commitBtn.UseVisualStyleBackColor = true;
            this.commitBtn.Click += new EventHandler(this.onCommit);
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = DialogResult.Cancel;
            this.exitBtn.Location = new Point(162, 350);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new Size(75, 32);
            this.exitBtn.TabIndex = 6;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new EventHandler(this.onExit);
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = default(CalStateTypes);
            this.calFileWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.onCalUpdated);
            // 
            // secondaryGroupBox
            // 
            this.secondaryGroupBox.Controls.Add(this.filterPanel6);
            this.secondaryGroupBox.Controls.Add(this.filterPanel5);
            this.secondaryGroupBox.Controls.Add(this.filterPanel4);
            this.secondaryGroupBox.Location = new Point(300, 10);
            this.secondaryGroupBox.Name = "secondaryGroupBox";
            this.secondaryGroupBox.Size = new Size(281, 334);
            this.secondaryGroupBox.TabIndex = 7;
            this.secondaryGroupBox.TabStop = false;
            this.secondaryGroupBox.Text = "Filter Sets";
            // 
            // filterPanel6
            // 
            this.filterPanel6.Location = new Point(10, 216);
            this.filterPanel6.Name = "filterPanel6";
            this.filterPanel6.Size = new Size(252, 111);
            this.filterPanel6.TabIndex = 2;
            this.filterPanel6.TabStop = false;
            // 
            // filterPanel5
            // 
            this.filterPanel5.Location = new Point(10, 114);
            this.filterPanel5.Name = "filterPanel5";
            this.filterPanel5.Size = new Size(252, 111);
            this.filterPanel5.TabIndex = 1;
            this.filterPanel5.TabStop = false;
            // 
            // filterPanel4
            // 
            this.filterPanel4.Location = new Point(10, 12);
            this.filterPanel4.Name = "filterPanel4";
            this.filterPanel4.Size = new Size(252, 111);
            this.filterPanel4.TabIndex = 0;
            this.filterPanel4.TabStop = false;
            // 
            // FilterCalTab
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.secondaryGroupBox);
            this.Controls.Add(this.exitBtn);
            this.Controls.Add(this.commitBtn);
            this.Controls.Add(this.primaryGroupBox);
            this.Name = "FilterCalTab";
            this.Size = new Size(601, 444);
            this.primaryGroupBox.ResumeLayout(false);
            this.secondaryGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
