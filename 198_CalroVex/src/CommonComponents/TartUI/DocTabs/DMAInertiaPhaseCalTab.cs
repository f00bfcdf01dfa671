/*
 * Fits a phase-correction curve to DMA inertia-phase measurements in a results file, shows how
 * well it fits and can send it to the instrument's calibration. At construction, initCalculate
 * finds the measured zone, builds a spline set from it, writes interpolated points into an output
 * zone and shows the correlation coefficient. Apply is enabled only if all of that succeeded, and
 * a second spline set read from the instrument decides whether Restore is enabled. Apply commits
 * the calculated set to calFileWorker1 and runs it in the background, and onCalValidationDone
 * re-enables the controls when the worker finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.TartUI.DocTabs {
    public partial class DMAInertiaPhaseCalTab : DocTabBase, ISpecialDispose {

        private ITartInstrument instr;

        private readonly Guid[] dmaVars = new Guid[] { VariableConstants.AngularFrequency, RheologyVariableConstants.RawPhaseOscForce,
            RheologyVariableConstants.RawPhaseAxialDisp, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscAxialDisp};

        /// <summary>
        /// These are the output zone's columns, in order. FillOutputMatrix writes frequency to
        /// column 0 and phase to column 1, so this order must match.
        /// </summary>
        private readonly Guid[] outVars = new Guid[] { VariableConstants.AngularFrequency, VariableConstants.Delta };
        private DMAInertiaPhaseSplineSet splSetCalc, splSetInstr;
        /// <summary>
        /// This is the number of rows in the calculated spline matrix. BuildDMASplineVectors writes
        /// rows 0 to 23, so the value must not drop below 24.
        /// </summary>
        private int numTerms = 24;

        #region indexes for auto build

        private const int iFreq = 0;
        private const int iPhase = 1;
        private const int iStiff = 2;
        #endregion
        /// <summary>
        /// A zone whose RampType equals this value marks inertia-phase data, whether it is the
        /// measured source zone or the interpolated output zone.
        /// </summary>
        private const int SplineArrayLength = 24;


        public DMAInertiaPhaseCalTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings) {
            InitializeComponent();
            Image = Properties.Resources.scalers16;
            Title = "DMAInertiaPhaseCalTab";
            // Apply stays disabled when no instrument, results or source phase zone is available.
            applyButton.Enabled = initCalculate();
        }

        #region SpecialDispose methods

        public void SpecialDispose(bool disposing) {
            if (disposing) {
                DisposeForm();
                DisconnectEvents();
            }
        }
        private void DisposeForm() { }

        private void DisconnectEvents() { }

        #endregion




        private void onExit(object sender, EventArgs e) {
            Doc.RemoveView(Settings);
        }
        private void onApply(object sender, EventArgs e) {
            // Disabling the panel stops the buttons being pressed twice. The panel is re-enabled
            // on each failure path below and by onCalValidationDone after the background run, but
            // Apply itself comes back only through onCalValidationDone.
            applyButton.Enabled = false;
            splinePhasePanel.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            if (splSetCalc.ValidSplineMatrix) {
                if (splSetCalc.CommitSplineMatrix(calFileWorker1))
                    calFileWorker1.RunWorkerAsync();
                else {
                    instr.TartUI.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, TartInstrError.BadInertiaPhaseCorrCoeffs);
                    splinePhasePanel.Enabled = true;
                }
            }
            else
                splinePhasePanel.Enabled = true;
            // The cursor resets at once because RunWorkerAsync returns without waiting; the
            // completion handler resets it again.
            this.Cursor = Cursors.Default;
            restoreBtn.Enabled = splSetInstr.ValidSplineMatrix;
        }
        private void onRestore(object sender, EventArgs e) { }


        #region Private methods
        private bool initCalculate() {
            if (MainApp.App is IHasInstrument) {
                if ((MainApp.App as IHasInstrument).Instrument is ITartInstrument && Doc is IResults) {
                    instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                    // The worker is set up with the instrument and the inertia-phase mode here,
                    // before onApply can commit a spline set to it.
                    calFileWorker1.Init(instr.SuperTart, CalModeTypes.DMAInertiaPhase);
                    IResultsFile rf = (Doc as IResults).Results;
                    return initCalculate(rf as ResultsFileAresG2);
                }
            }
            return false;
        }

        /// <summary>
        /// The whole build runs inside one transaction on the results file. It returns false only
        /// when no source zone exists, and in that case splSetCalc is never assigned.
        /// </summary>
        private bool initCalculate(ResultsFileAresG2 aresResults) {
            using (Transaction tr = Transaction.On(aresResults)) {
                //This is how we initialize the Instrument Spline Set
                splSetInstr = new DMAInertiaPhaseSplineSet(instr, new List<Guid>(outVars));
                restoreBtn.Enabled = splSetInstr.ValidSplineMatrix;

                //To initialize the Calculated Spline Set we need a source phase data zone. Otherwise there is nothing to initialize with.
                IResultsZone src = getPhaseZone(aresResults);
                if (src == null)
                    return false;
                splSetCalc = new DMAInertiaPhaseSplineSet(src.Matrix, new List<Guid>(outVars), instr);
                splSetCalc.BuildDMASplineVectors(numTerms);

                //Calculate interpolated points. If this zone doesn't already exist we need to create one.
                IResultsZone destZone = buildOutputZone(aresResults);
                splSetCalc.FillOutputMatrix(destZone.Matrix, splSetCalc.LastSplineMatrix);

                double r = double.NaN;
                // The correlation compares the measured matrix with the interpolated matrix just
                // written, so this call must come after FillOutputMatrix.
                splSetCalc.CalculateCorrelationCoefficients(src.Matrix, destZone.Matrix, out r);
                rSqrPhaseBox.Text = formatDbl(r);
            }
            return true;
        }

        /// <summary>
        /// Returns the first zone, in enumeration order, that has the DMA procedure and the marker
        /// RampType. The Interpolated Data zone created below also passes these two tests.
        /// </summary>
        private IResultsZone getPhaseZone(IResultsFile rf) {
            foreach (IResultsZone rz in rf) {
                if (rz.ProcedureType == ProcedureType.Dma && rz.RampType == SplineArrayLength)
                    return rz;
            }
            return null;
        }

        /// <summary>
        /// Reuses an existing Interpolated Data zone, so reopening the tab overwrites that zone
        /// rather than adding another. Otherwise it adds a deletable zone with the frequency and
        /// Delta columns.
        /// </summary>
        private IResultsZone buildOutputZone(IResultsFile rf) {

            foreach (IResultsZone rz in rf) {
                if (rz.ProcedureType == ProcedureType.Dma && rz.RampType == SplineArrayLength && rz.Name == "Interpolated Data")
                    return rz;
            }
            IResultsZone destZone = rf.AddZone();
            using (Transaction tr = Transaction.On(destZone)) {
                destZone.ProcedureType = ProcedureType.Dma;
                destZone.RampType = SplineArrayLength;
                destZone.CanDelete = true;
                destZone.Name = "Interpolated Data";
                ResultsMatrix rmOut = destZone.Matrix;
                using (Transaction tr2 = Transaction.On(rmOut)) {
                    foreach (Guid g in outVars)
                        rmOut.AddVariable(g);
                }
            }
            return destZone;
        }

        #endregion


        protected String formatDbl(double d) {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.Significant, 8, 4, false);
        }

        /// <summary>
        /// Runs when the background calibration job ends. Apply is re-enabled only when
        /// CalVerifyNotify.ValidationDone returns false; the panel is re-enabled either way.
        /// </summary>
        private void onCalValidationDone(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            this.Cursor = Cursors.Default;
            System.Diagnostics.Trace.WriteLine("onCalValidationDone: " + calFileWorker1.CalState.ToString());
            if (!CalVerifyNotify.ValidationDone(instr, AresLink.Toc09Def.TocDef.DMATanDatePosMoment, calFileWorker1))
                applyButton.Enabled = true;
            splinePhasePanel.Enabled = true;
        }
    }
    public class DMAInertiaPhaseAnalysisViewSettings : CalDocTabSettings {

        public DMAInertiaPhaseAnalysisViewSettings() : base(AppViewType.DMAPositionForceInertiaPhase, CommonComponents.InstrumentAres.ObjectTypeIds.DMAPositionForceInertiaPhase) { }


    }
}
