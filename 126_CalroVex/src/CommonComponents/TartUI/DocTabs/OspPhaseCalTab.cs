/*
 * Builds a tab for fitting an oscillatory phase-angle correction and committing it to the
 * instrument's calibration. The constructor first calls initCalculate, which finds or builds a
 * source zone of frequency, phase and normalized stiffness and an interpolated output zone. It
 * then calls initCurrent, which reads back the spline already on the instrument and scores it
 * against that same source zone. Changing the term count refits the spline, rewrites the output
 * zone and shows its correlation. Apply commits the fitted matrix through calFileWorker1, whose
 * completion handler reports the result and re-enables the panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;



namespace CalroVex.CommonComponents.TartUI.G3.DocTabs {
    public partial class OspPhaseCalTab : DocTabBase, ISpecialDispose {

        /// <summary>
        /// Upper bound of the term spinner, and the element count SupportsSplineCal requires of the
        /// instrument's stored spline array.
        /// </summary>
        private const int SplineArrayLength = 24;

        /// <summary>
        /// Spline set fitted from rzSource; null when initCalculate fails, which makes onTermsChng
        /// do nothing.
        /// </summary>
        private OspPhaseSplineSet splSetCalc;
        /// <summary>
        /// Spline set read from the instrument's existing calibration; it is used only to fill
        /// rzCurrent.
        /// </summary>
        private OspPhaseSplineSet splSetInstr;
        /// <summary>
        /// Zone that onTermsChng overwrites with interpolated values on every term change.
        /// </summary>
        private IResultsZone rzOutput;
        /// <summary>
        /// Measured data the fits are scored against; initCurrent needs it set, so initCalculate
        /// must run first.
        /// </summary>
        private IResultsZone rzSource;
        private IResultsZone rzCurrent;
        private ITartInstrument instr;
        /// <summary>
        /// Starts at 24; the constructor copies it into the spinner, replacing the designer's 8.
        /// </summary>
        private int numTerms = 24;

        /// <summary>
        /// Column indexes in matrices built from outVars, in that array's order: frequency, phase,
        /// normalized magnitude.
        /// </summary>
        private const int iFreq = 0;
        private const int iPhase = 1;
        private const int iStiff = 2;

        /// <summary>
        /// Source rows stop at the first point whose frequency exceeds this value.
        /// </summary>
        private const double maxFreq = 202;
        /// <summary>
        /// Only points below this frequency feed the mean stiffness used for normalization.
        /// </summary>
        private const double maxFreqStiffness = 100;

        /// <summary>
        /// Read by position in buildSourceZone: frequency, force phase, displacement phase, force
        /// magnitude, displacement magnitude.
        /// </summary>
        private readonly Guid[] ospVars = new Guid[] { VariableConstants.AngularFrequency,
            RheologyVariableConstants.OspDynForcePhaseData,
            RheologyVariableConstants.OspDynDispPhaseData,
            RheologyVariableConstants.OspDynForceMagData,
            RheologyVariableConstants.OspDynDispMagData};

        private readonly Guid[] outVars = new Guid[] { VariableConstants.AngularFrequency,
            VariableConstants.Delta,
            TartVariableConstants.NormalizedMagnitude};

        /// <summary>
        /// Setting splineSpin.Value changes it from 8 to 24, which raises ValueChanged and runs
        /// onTermsChng; so the first fit and correlation are shown before the tab appears.
        /// </summary>
        public OspPhaseCalTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings) {
            InitializeComponent();

            this.Image = Resources.scalers16;
            Title = "PhaseCal";

            applyButton.Enabled = initCalculate();

            splineSpin.Value = numTerms;

            bool cur = initCurrent();
            currentSplineBox.Visible = cur;
        }

        /// <summary>
        /// Returns true only when a Tart instrument is present and the document holds ARES G3
        /// results; any exception is traced and yields false, which leaves Apply disabled.
        /// </summary>
        private bool initCalculate() {
            try {
                if (MainApp.App is IHasInstrument) {
                    if (((IHasInstrument)MainApp.App).Instrument is ITartInstrument && Doc is IResults) {
                        instr = ((IHasInstrument)MainApp.App).Instrument as ITartInstrument;
                        calFileWorker1.Init(instr.SuperTart, CalModeTypes.OscPhase);
                        IResultsFile rf = ((IResults)Doc).Results;
                        if (rf is ResultsFileAresG3) return initCalculate(rf as ResultsFileAresG3);
                    }
                }
            } catch (Exception e) {
                Trace.WriteLine("initCalculate() exception: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever the instrument holds a valid spline, even when no source data
        /// exists for a comparison; the "current" group box is hidden otherwise.
        /// </summary>
        private bool initCurrent() {
            if (MainApp.App is IHasInstrument) {
                if (((IHasInstrument)MainApp.App).Instrument is ITartInstrument && Doc is IResults) {
                    instr = ((IHasInstrument)MainApp.App).Instrument as ITartInstrument;
                    splSetInstr = new OspPhaseSplineSet(instr, new List<Guid>(outVars));
                    if (splSetInstr.ValidSplineMatrix) {
                        currCntBox.Text = splSetInstr.LastSplineMatrix.RowCount.ToString();
                        IResultsFile rf = ((IResults)Doc).Results;
                        // A new "Current Calibration" zone is added each time, filled from the
                        // instrument's spline at the source frequencies, then correlated with the
                        // source.
                        if (rf is ResultsFileAresG3 && rzSource != null) {
                            using (Transaction ta = Transaction.On(rf)) {
                                rzCurrent = buildOutputZone(rf);
                                rzCurrent.Name = "Current Calibration";
                                splSetInstr.FillOutputMatrix(rzCurrent.Matrix, rzSource.Matrix, splSetInstr.LastSplineMatrix);
                                double val = Double.NaN;
                                if (splSetInstr.CalculateCorrelationCoefficients(rzSource.Matrix, rzCurrent.Matrix, out val)) {
                                    rSqrPhaseCurrBox.Text = formatDbl(val);
                                }
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public void SpecialDispose(bool disposing) {
            if (disposing) {
                DisposeForm();
                DisconnectEvents();
            }
        }

        private void DisposeForm() {
        }

        private void DisconnectEvents() {
        }

        /// <summary>
        /// Reuses an existing source zone only if it has at least 10 points; otherwise it derives
        /// one from the raw calibration zone. An existing interpolated zone is likewise reused
        /// before a new one is built.
        /// </summary>
        private bool initCalculate(ResultsFileAresG3 aresResults) {
            using (Transaction ta = Transaction.On(aresResults)) {
                rzSource = getPhaseZone(aresResults, AresCalibrationRampType.CalRampPhase);
                if (rzSource == null || rzSource.Matrix.PointCount < 10) {
                    IResultsZone zCalFactors = getCalPhaseZone(aresResults);
                    using (Transaction ta1 = Transaction.On(zCalFactors)) {
                        rzSource = buildSourceZone(aresResults, getCalPhaseZone(aresResults));
                    }
                }
                rzOutput = getPhaseZone(aresResults, AresCalibrationRampType.CalRampInterpolated);
                if (rzOutput == null) rzOutput = buildOutputZone(aresResults);

                splSetCalc = new OspPhaseSplineSet(rzSource.Matrix, new List<Guid>(outVars), instr);
            }
            return true;
        }

        private void onApply(object sender, EventArgs e) {            
            applyButton.Enabled = false;
            splinePhasePanel.Enabled = false;
            currentSplineBox.Enabled = false;
            Cursor = Cursors.WaitCursor;
            // Controls disabled above are re-enabled in onCalValidationDone, or below when the
            // worker is not started; the cursor resets here because the worker runs asynchronously.
            bool started = false;
            // An invalid fit neither commits nor notifies; the controls are just re-enabled below.
            if (splSetCalc.ValidSplineMatrix) {
                if (splSetCalc.CommitSplineMatrix(calFileWorker1)) {
                    calFileWorker1.RunWorkerAsync();
                    started = true;
                }else {
                    instr.TartUI.Notify(NotificationLevel.Error, TartInstrError.CalFailedToSaveInDatabase);                    
                }
            }
            if (!started) {
                applyButton.Enabled = true;
                splinePhasePanel.Enabled = true;
                currentSplineBox.Enabled = true;
            }
            Cursor = Cursors.Default;
        }

        private void onExit(object sender, EventArgs e) {
            Doc.RemoveView(Settings);
        }
        protected string formatDbl(double d) {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.Variable, 8, 4);
        }

        /// <summary>
        /// Refits with the chosen term count (4 to 24), rewrites rzOutput and shows the
        /// correlation; any exception from fitting marks the value invalid and disables Apply until
        /// a later refit succeeds.
        /// </summary>
        private void onTermsChng(object sender, EventArgs e) {
            try{
                numTerms = (int)splineSpin.Value;
                if (splSetCalc != null){
                    TAMatrix splMatrix = splSetCalc.BuildSourceSplineVectors(numTerms, false);
                    splSetCalc.FillOutputMatrix(rzOutput.Matrix, rzSource.Matrix, splMatrix);
                    double val = 0.0;
                    splSetCalc.CalculateCorrelationCoefficients(rzSource.Matrix, rzOutput.Matrix, out val);
                    rSqrPhaseBox.Text = formatDbl(val);
                    applyButton.Enabled = true;
                }
            }catch(Exception){
                rSqrPhaseBox.Text = Resources.PhaseCalDoc_Invalid;
                applyButton.Enabled = false;
            }
        }

       

        /// <summary>
        /// True when the results file's instrument type matches the connected instrument's.
        /// </summary>
        private bool dataInstrumentMatch(IResultsFile rf) {
            return (rf.InstrumentType == instr.InstrumentType);
        }

        /// <summary>
        /// Requires that database entry to exist, to be typed as double, and to hold exactly
        /// SplineArrayLength (24) values; any other instrument type returns false.
        /// </summary>
        public static bool SupportsSplineCal(IInstrument instr) {
            bool supports = false;
            if (instr is ITartInstrument) {
                ISuperTartDB stdb = (instr as ITartInstrument).SuperTart;
                if (stdb.HasTocDef((TocDef)5459)) {  //IntwEasyCalDynRun + DynTestTbInterp 
                    if ((stdb.GetObjType((TocDef)5459) == TartCast.ftDouble) &&       //gives the floats - but they're really stored as doubles
                        (stdb.GetObjQty((TocDef)5459) == SplineArrayLength))
                        supports = true;
                }
            }
            return supports;
        }

        /// <summary>
        /// Returns the first Calibration-procedure zone with the OscillatoryPhase ramp type, or
        /// null if none.
        /// </summary>
        private IResultsZone getCalPhaseZone(IResultsFile rf) {
            IResultsZone zCal7 = null;
            foreach (IResultsZone z in rf) {
                if (z.ProcedureType == ProcedureType.Calibration) {
                    if (z.RampType == (int)AresCalibrationRampType.OscillatoryPhase) {    //dunno why enum not typed
                        zCal7 = z;
                        break;
                    }
                }
            }
            return zCal7;
        }
                    
        /// <summary>
        /// Same first-match search, but over AresCalibration-procedure zones with the given ramp
        /// type; this is how zones made by buildOutputZone and buildSourceZone are found again.
        /// </summary>
        private IResultsZone getPhaseZone(IResultsFile rf, AresCalibrationRampType calRamp) {
            IResultsZone zOsp = null;
            foreach (IResultsZone z in rf) {
                if (z.ProcedureType == ProcedureType.AresCalibration) {
                    if (z.RampType == (int)calRamp) {    
                        zOsp = z;
                        break;
                    }
                }
            }
            return zOsp;
        }

        /// <summary>
        /// Adds an empty zone holding the outVars columns; FillOutputMatrix fills it later.
        /// </summary>
        private IResultsZone buildOutputZone(IResultsFile rf) {
            IResultsZone z = rf.AddZone();
            z.ProcedureType = ProcedureType.AresCalibration;
            z.RampType = (int)AresCalibrationRampType.CalRampInterpolated;
            z.Name = "Interpolated Data";
            ResultsMatrix rm = z.Matrix;
            using (Transaction ta = Transaction.On(rm)) {
                foreach (Guid g in outVars) rm.AddVariable(g);
            }
            return z;
        }


        /// <summary>
        /// Copies rows from the raw calibration zone into a new "Source Data" zone. Phase becomes
        /// force phase minus displacement phase, and stiffness is force magnitude over displacement
        /// magnitude.
        /// </summary>
        private IResultsZone buildSourceZone(IResultsFile rf, IResultsZone z) {
            IResultsZone zOsp = rf.AddZone();
            zOsp.ProcedureType = ProcedureType.AresCalibration;
            zOsp.RampType = (int)AresCalibrationRampType.CalRampPhase;
            zOsp.Name = "Source Data";
            ResultsMatrix ctrmTemp = z.Matrix;
            using (Transaction ta = Transaction.On(ctrmTemp)) {                
                int iSrcFreq = ctrmTemp.GetVariableIndex(ospVars[0]);
                int iSrcPhase = ctrmTemp.GetVariableIndex(ospVars[1]);
                int iOspX0 = ctrmTemp.GetVariableIndex(ospVars[2]);
                int iMagF = ctrmTemp.GetVariableIndex(ospVars[3]);
                int iMagX = ctrmTemp.GetVariableIndex(ospVars[4]);
                int splineLength = -1;
                double prev = Double.NegativeInfinity;
                int prevPt = 0;
                // Example: frequencies 1, 10, 100, 250 give splineLength 3, so the first three
                // rows are copied. The prev/prevPt tracking is used only when no point exceeds
                // maxFreq.
                for (int i = 0; i < ctrmTemp.PointCount; i++) {
                    double fr = ctrmTemp.GetDouble(iSrcFreq, i);
                    if (fr > prev) {
                        prevPt = i;
                        prev = fr;
                    }
                    if (fr > maxFreq) {
                        splineLength = i;
                        break;
                    }
                }
                if (splineLength == -1) splineLength = prevPt;     //may not have plotted above maxFreq
                ResultsMatrix rm = zOsp.Matrix;
                using (Transaction ta1 = Transaction.On(rm)) {
                    foreach (Guid g in outVars) rm.AddVariable(g);
                    rm.AddPoint(splineLength);
                    double mF = 0.0;
                    int counter = 0;
                    for (int i = 0; i < splineLength; i++) {
                        double frVal = ctrmTemp.GetDouble(iSrcFreq, i);
                        rm.SetValue((int)iFreq, i, frVal, FromExperiment.Yes);
                        double phaseVal = ctrmTemp.GetDouble(iSrcPhase, i);
                        double phaseOffset = ctrmTemp.GetDouble(iOspX0, i);
                        rm.SetValue((int)iPhase, i, phaseVal - phaseOffset, FromExperiment.Yes);
                        rm.SetValue((int)iStiff, i, ctrmTemp.GetDouble(iMagF, i) / ctrmTemp.GetDouble(iMagX, i), FromExperiment.Yes);
                        if (frVal < maxFreqStiffness) {
                            mF += rm.GetDouble((int)iStiff, i);
                            counter++;
                        }
                    }
                    // Each stiffness is replaced by mean/stiffness, where the mean covers only
                    // points below maxFreqStiffness. Example: low-frequency stiffnesses 2 and 4
                    // give a mean of 3, so a point with stiffness 6 becomes 0.5. With no such
                    // points the raw ratios are kept.
                    if (counter > 0) {
                        mF /= (counter);
                        for (int i = 0; i < rm.PointCount; i++) {
                            double val = mF / rm.GetDouble((int)iStiff, i);
                            rm.SetValue((int)iStiff, i, val, FromExperiment.Yes);
                        }
                    }
                }
            }
            return zOsp;
        }

        /// <summary>
        /// Runs when calFileWorker1 finishes the job started in onApply.
        /// </summary>
        private void onCalValidationDone(object sender, RunWorkerCompletedEventArgs e) {
            Cursor = Cursors.Default;
            Trace.WriteLine("onCalValidationDone: " + calFileWorker1.CalState.ToString());
            // Apply is re-enabled only when ValidationDone returns false; the panels are re-enabled
            // either way.
            if (!CalVerifyNotify.ValidationDone(instr, TocDef.ctPhaseTestLength, calFileWorker1)) {
                applyButton.Enabled = true;             
            }
            splinePhasePanel.Enabled = true; 
            currentSplineBox.Enabled = true;
        }


    }



    /// <summary>
    /// Registers the tab's view type against the IntwEasyCalDynRun object type id through the base
    /// calibration settings.
    /// </summary>
    public class OspPhaseCalViewSettings: CalDocTabSettings {
        public OspPhaseCalViewSettings() :
            base(AppViewType.DocTabOscPhaseCal, CalroVex.CommonComponents.InstrumentAres.ObjectTypeIds.IntwEasyCalDynRun) {
        }
    }
}
