/*
 * Fits a spline phase and gain correction to calibration results and commits it to the connected
 * instrument. The constructor runs initCalculate first, which finds or builds a source zone and an
 * output zone in the open results file, and then initCurrent, which needs that source zone to
 * score the instrument's existing spline against the same data. Each change to the term count or
 * the frequency spacing refits the spline, refills the output zone and shows the phase and gain
 * correlation coefficients. Apply hands the fitted matrix to a background calibration worker, and
 * that worker's completion handler restores the controls it disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;

using CalroVex.Utils;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    /// <summary>
    /// Document tab holding the fitting state. splSetCalc, rzSource and rzOutput are set together
    /// by initCalculate and stay null when it fails, which is why onTermsChng checks splSetCalc
    /// before use.
    /// </summary>
    public class SplinePhaseCalTab : DocTabBase, ISpecialDispose
    {
        /// <summary>
        /// Entry count the instrument's calibration source table must have for SupportsSplineCal to
        /// return true. It also matches the spin control's maximum of 32 terms.
        /// </summary>
        private const int SplineArrayLength = 32;
        private int numTerms = 20;
        /// <summary>
        /// Column order of every zone built here. The iFreq, iPhase and iStiff constants index
        /// these columns by position, so reordering this array changes what they address.
        /// </summary>
        private static readonly Guid[] outVars = new Guid[] {
            VariableConstants.AngularFrequency, VariableConstants.Delta, TartVariableConstants.NormalizedMagnitude};
        /// <summary>
        /// Read by position in buildSourceZone: frequency, the two raw phases, then oscillatory
        /// torque and displacement. rsaVars has the same layout with force and axial displacement
        /// and is used for instruments that are not ARES.
        /// </summary>
        private static readonly Guid[] aresVars = new Guid[] {
            VariableConstants.AngularFrequency, RheologyVariableConstants.RawPhaseTorque,
            RheologyVariableConstants.RawPhaseDisplacement, VariableConstants.OscillatoryTorque, VariableConstants.OscillatoryDisplacement};
        private static readonly Guid[] rsaVars = new Guid[] {
            VariableConstants.AngularFrequency, RheologyVariableConstants.RawPhaseOscForce,
            RheologyVariableConstants.RawPhaseAxialDisp, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscAxialDisp};
        /// <summary>
        /// Spline set fitted from the source zone in this tab, as opposed to splSetInstr, which
        /// holds the spline already stored on the instrument.
        /// </summary>
        private PhaseSplineSet splSetCalc;
        private PhaseSplineSet splSetInstr;

        private IResultsZone rzOutput;
        private IResultsZone rzSource;
        private IResultsZone rzCurrent;
        private ITartInstrument instr;
        private const int iFreq = 0;
        private const int iPhase = 1;
        private const int iStiff = 2;
        /// <summary>
        /// Highest source frequency copied into the source zone. maxFreqDMA replaces it when the
        /// instrument type is AresG2, and only points below maxFreqStiffness feed the stiffness
        /// average.
        /// </summary>
        private const double maxFreq = 680.0;
        private const double maxFreqDMA = 1256.0;
        private const double maxFreqStiffness = 100.0;


        #region Components
        private System.Windows.Forms.Button exitBtn;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.GroupBox splinePhasePanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown splineSpin;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox rSqrMagBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox rSqrPhaseBox;
        private System.Windows.Forms.GroupBox currentSplineBox;
        private System.Windows.Forms.TextBox currCntBox;
        private System.Windows.Forms.TextBox rSqrMagCurrBox;
        private System.Windows.Forms.TextBox rSqrPhaseCurrBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox polynomialBox;
        private System.Windows.Forms.Label label8;
        private CalFileWorker calFileWorker1;
        private ComboBox FreqCalcTypeCombo;
        private Label label9;
        private System.ComponentModel.IContainer components = null;
        #endregion

        public SplinePhaseCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            InitializeComponent();

            // Setting SelectedIndex raises SelectedIndexChanged, so onTermsChng runs here while
            // splSetCalc is still null and only copies the spin's designer value into numTerms.
            FreqCalcTypeCombo.SelectedIndex = (int)FreqCalcType.Linear;
            Image = Resources.scalers16;
            Title = "PhaseCal";

            // Apply stays disabled unless a source zone and an output zone could be prepared.
            applyButton.Enabled = initCalculate();
            splineSpin.Value = numTerms;
            bool bCurrent = initCurrent();
            // Explicit call so the first fit and its coefficients appear even if setting the spin
            // above raised no ValueChanged.
            onTermsChng(null, null);

            // Both group boxes sit at the same position, so exactly one is shown: the
            // current-spline figures when the instrument holds a valid spline matrix, otherwise
            // the polynomial box.
            currentSplineBox.Visible = bCurrent;
            polynomialBox.Visible = !bCurrent;
        }

        /// <summary>
        /// Returns false when the app has no instrument, the instrument is not an ITartInstrument,
        /// the document is not IResults, or the results are not ResultsFileAresG3. The calibration
        /// worker is initialised before the results type is checked.
        /// </summary>
        bool initCalculate()
        {
            if (MainApp.App is IHasInstrument)
                if (((MainApp.App as IHasInstrument).Instrument is ITartInstrument) && Doc is IResults)
                {
                    instr = ((MainApp.App as IHasInstrument).Instrument as ITartInstrument);
                    calFileWorker1.Init(instr.SuperTart, CalModeTypes.ePhaseCalibration);

                    IResultsFile rf = (Doc as IResults).Results;
                    if (rf is ResultsFileAresG3)
                        return initCalculate(rf as ResultsFileAresG3);
                }

            return false;
        }

        /// <summary>
        /// Returns true whenever the instrument holds a valid spline matrix, even when nothing can
        /// be scored against it. In that case only the count box is filled.
        /// </summary>
        bool initCurrent()
        {
            if (MainApp.App is IHasInstrument)
                if (((MainApp.App as IHasInstrument).Instrument is ITartInstrument) && Doc is IResults)
                {
                    instr = ((MainApp.App as IHasInstrument).Instrument as ITartInstrument);

                    splSetInstr = new PhaseSplineSet(instr, new List<Guid>(outVars));
                    if (splSetInstr.ValidSplineMatrix)
                    {
                        currCntBox.Text = splSetInstr.LastSplineMatrix.RowCount.ToString();

                        IResultsFile rf = (Doc as IResults).Results;
                        // rzSource is null when initCalculate failed, so the existing spline is
                        // evaluated only against a source zone this tab prepared.
                        if (rf is ResultsFileAresG3 && rzSource != null)
                        {
                            using (Transaction t = Transaction.On(rf))
                            {

                                // Adds a zone to the results file on every construction that
                                // reaches here. It uses the same ramp type as the output zone.
                                rzCurrent = buildOutputZone(rf);
                                rzCurrent.Name = "Current Calibration";

                                splSetInstr.FillOutputMatrix(rzCurrent.Matrix, rzSource.Matrix, splSetInstr.LastSplineMatrix);

                                // The boxes are written only when CalculateCorrelationCoefficients
                                // returns true. A false result leaves them empty.
                                double rSqrPhase = double.NaN, rSqrMag = double.NaN;
                                Trace.WriteLine("CalculateCorrelationCoefficients() : Current calibration ");
                                if (splSetInstr.CalculateCorrelationCoefficients(rzSource.Matrix, rzCurrent.Matrix, out rSqrPhase, out rSqrMag))
                                {
                                    rSqrPhaseCurrBox.Text = formatDbl(rSqrPhase);
                                    rSqrMagCurrBox.Text = formatDbl(rSqrMag);
                                }
                            }
                        }
                        return true;
                    }
                }

            return false;
        }

        /// <summary>
        /// SpecialDispose fires early in the app's disposal, thus allowing the form
        /// to disconnect from or dispose of managed elements before actual disposal occurs.
        /// </summary>
        public void SpecialDispose(bool disposing)
        {
            // Both helpers are currently empty, so this method has no effect yet.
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
        /// Works inside a transaction on the results file. The source matrix must exist before
        /// PhaseSplineSet is constructed from it, because the spline is fitted to those points.
        /// </summary>
        private bool initCalculate(ResultsFileAresG3 aresResults)
        {
            using (Transaction t = Transaction.On(aresResults))
            {
                rzSource = getPhaseZone(aresResults, AresCalibrationRampType.SplinePhaseSource);
                // Fewer than 10 source points, or none at all, causes the source zone to be
                // rebuilt from the external-file calibration zone. If that zone is also missing,
                // nothing is fitted.
                if (rzSource == null || rzSource.Matrix.PointCount < 10)
                {
                    IResultsZone rzCal = getCalPhaseZone(aresResults);
                    if (rzCal == null)
                        return false;
                    using (Transaction tc = Transaction.On(rzCal))
                    {
                        rzSource = buildSourceZone(aresResults, rzCal, aresResults.InstrumentType);
                    }
                }
                // A previously created output zone is reused, so repeated opens do not add more
                // Interpolated Data zones.
                rzOutput = getPhaseZone(aresResults, AresCalibrationRampType.SplinePhaseCalc) ?? buildOutputZone(aresResults);
                splSetCalc = new PhaseSplineSet(rzSource.Matrix, new List<Guid>(outVars), instr);
            }
            return true;

        }

        private void onApply(object sender, EventArgs e)
        {
            // Locks the panel while the worker runs. When the worker starts, onCalValidationDone
            // restores the cursor and the panel.
            applyButton.Enabled = false;
            Cursor = Cursors.WaitCursor;
            splinePhasePanel.Enabled = false;
            // If the matrix is invalid nothing is written, and the panel and cursor are restored
            // below.
            bool bWorker = false;
            if( splSetCalc.ValidSplineMatrix)
            {
                bWorker = splSetCalc.CommitSplineMatrix(calFileWorker1);
                if( bWorker)
                    calFileWorker1.RunWorkerAsync();
                else
                    instr.TartUI.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Danger, TartInstrError.PhaseCalValueError_5312);

            }
            // No worker was started, either because the matrix was invalid or because the commit
            // failed. The cursor and panel come back at once, but the Apply button stays disabled.
            if (!bWorker)
            {
                Cursor = Cursors.Default;
                splinePhasePanel.Enabled = true;
            }
        }

        private void onExit(object sender, EventArgs e)
        {
            (Doc as IViewableDoc).RemoveView(Settings);
        }

        protected string formatDbl(double d)
        {
            // Shared formatting for every coefficient text box.
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.Scalar, 8, 4, false);
        }


        /// <summary>
        /// Handles both the spin control and the spacing combo. Each change rebuilds the spline
        /// vectors, overwrites the output zone's matrix and recomputes both coefficients from
        /// scratch.
        /// </summary>
        void onTermsChng(object sender, EventArgs e)
        {
            try
            {
                numTerms = (int)splineSpin.Value;

                if (splSetCalc != null)
                {
                    FreqCalcType freqCalcType = (FreqCalcType)FreqCalcTypeCombo.SelectedIndex;

                    Trace.WriteLine(" *************** BuildSourceSplineVectors terms = " + numTerms.ToString() + " calcType: " + freqCalcType.ToString());
                    TAMatrix ySplineVectors = splSetCalc.BuildSourceSplineVectors(numTerms, freqCalcType);
                    splSetCalc.FillOutputMatrix(rzOutput.Matrix, rzSource.Matrix, ySplineVectors);

                    double rSqrPhase = 0.0;
                    double rSqrMag = 0.0;
                    Trace.WriteLine("CalculateCorrelationCoefficients() : NEW calibration ");
                    // The return value is ignored here, so a false result still shows the initial
                    // 0.0 values.
                    splSetCalc.CalculateCorrelationCoefficients(rzSource.Matrix, rzOutput.Matrix, out rSqrPhase, out rSqrMag);
                    Trace.WriteLine(" *************** BuildSourceSplineVectors rSqrPhase = " + rSqrPhase.ToString());
                    rSqrPhaseBox.Text = formatDbl(rSqrPhase);
                    rSqrMagBox.Text = formatDbl(rSqrMag);

                    applyButton.Enabled = true;
                }

            }
            catch (System.Exception)
            {
                rSqrPhaseBox.Text = Resources.PhaseCalDoc_Invalid;
                rSqrMagBox.Text = Resources.PhaseCalDoc_Invalid;
                applyButton.Enabled = false;
            }
        }

        private bool dataInstrumentMatch(IResultsFile rf)
        {
            return rf.InstrumentType == instr.InstrumentType;
        }

        /// <summary>
        /// Static, so callers can check support before creating the tab. It requires the
        /// calibration source table to exist, to be of type Cast9 and to hold exactly
        /// SplineArrayLength entries.
        /// </summary>
        static public bool SupportsSplineCal(IInstrument instr)
        {
            bool bSupports = false;

            if (instr is ITartInstrument)
            {
                ISuperTartDB tart = (instr as ITartInstrument).SuperTart;

                if (tart.HasTocDef((TocDef)TOC_ENUM.CAL_SOURCE_DATATABLE))
                {
                    TartCast t = tart.GetObjType((TocDef)TOC_ENUM.CAL_SOURCE_DATATABLE);

                    if (t == TartCast.Cast9 && tart.GetObjQty((TocDef)TOC_ENUM.CAL_SOURCE_DATATABLE) == SplineArrayLength)
                        bSupports = true;
                }
            }

            return bSupports;
        }

        /// <summary>
        /// Returns the first calibration zone that was loaded from an external file, or null when
        /// there is none.
        /// </summary>
        private IResultsZone getCalPhaseZone(IResultsFile rf)
        {
            IResultsZone rz = null;
            foreach (IResultsZone z in rf)
            {
                if (z.ProcedureType == ProcedureType.Calibration)
                    if (z.RampType == (int)BuiltInRampType.ExternalFile)
                    {
                        rz = z;
                        break;
                    }
            }
            return rz;
        }

        /// <summary>
        /// Returns the first user phase-calibration zone with the requested ramp type, or null.
        /// This is how the source and output zones are found again on a later open.
        /// </summary>
        private IResultsZone getPhaseZone(IResultsFile rf, AresCalibrationRampType calRamp)
        {
            IResultsZone rz = null;
            foreach (IResultsZone z in rf)
            {
                if (z.ProcedureType == ProcedureType.UserPhaseCalibration)
                    if (z.RampType == (int)calRamp)
                    {
                        rz = z;
                        break;
                    }
            }
            return rz;
        }

        /// <summary>
        /// Creates an empty zone that has the outVars columns and no points. It is filled later by
        /// FillOutputMatrix.
        /// </summary>
        static private IResultsZone buildOutputZone(IResultsFile rf)
        {
            IResultsZone rz = rf.AddZone();
            rz.ProcedureType = ProcedureType.UserPhaseCalibration;
            rz.RampType = (int)AresCalibrationRampType.SplinePhaseCalc;
            rz.CanDelete = true;
            rz.Name = "Interpolated Data";

            ResultsMatrix rm = rz.Matrix;
            using (Transaction t = Transaction.On(rm))
            {
                foreach (Guid v in outVars)
                    rm.AddVariable(v);
            }

            return rz;
        }

        /// <summary>
        /// Builds the fitting input from an external calibration zone. It copies points from the
        /// start up to a frequency cutoff, stores phase as the torque-phase minus
        /// displacement-phase difference, and stores a normalized magnitude based on low-frequency
        /// stiffness.
        /// </summary>
        static private IResultsZone buildSourceZone(IResultsFile rf, IResultsZone z, InstrumentType instrType)
        {
            IResultsZone rz = rf.AddZone();
            rz.ProcedureType = ProcedureType.UserPhaseCalibration;
            rz.RampType = (int)AresCalibrationRampType.SplinePhaseSource;
            rz.Name = "Source Data";
            rz.CanDelete = true;
            Guid[] aresVarsT = InstrumentHelper.IsAresInstrument(instrType) ? aresVars : rsaVars;

            ResultsMatrix rmSrc = z.Matrix;
            double freqLimit = instrType == InstrumentType.AresG2 ? maxFreqDMA : maxFreq;

            using (Transaction t = Transaction.On(rmSrc))
            {
                // This local iFreq hides the class constant, which is why the write below names
                // SplinePhaseCalTab.iFreq explicitly.
                int iFreq = rmSrc.GetVariableIndex(aresVarsT[0]);
                int iPhTq = rmSrc.GetVariableIndex(aresVarsT[1]);
                int iPhDis = rmSrc.GetVariableIndex(aresVarsT[2]);
                int iTq = rmSrc.GetVariableIndex(aresVarsT[3]);
                int iDis = rmSrc.GetVariableIndex(aresVarsT[4]);

                int iLimitFreq = -1, iFullScaleFreq = -1;
                double freqFullScaleMEM = double.NegativeInfinity;

                // Scans for the first point above the limit while also tracking the index of the
                // highest frequency seen. For example, frequencies 1, 10, 100, 700 with a limit of
                // 680 stop at index 3, and only 3 points are copied. Points after that one are
                // never copied, even if they are lower.
                for (int x = 0; x < rmSrc.PointCount; ++x)
                {
                    double freq = rmSrc.GetDouble(iFreq, x);

                    if (freq > freqFullScaleMEM)
                    {
                        iFullScaleFreq = x;
                        freqFullScaleMEM = freq;
                    }

                    if (freq > freqLimit)
                    {
                        iLimitFreq = x;
                        break;
                    }
                }

                // When no frequency exceeds the limit, the copy stops just after the highest
                // frequency seen, so that top point is kept.
                if (iLimitFreq == -1)
                    iLimitFreq = iFullScaleFreq + 1;

                ResultsMatrix rmOut = rz.Matrix;
                using (Transaction to = Transaction.On(rmOut))
                {
                    foreach (Guid v in outVars)
                        rmOut.AddVariable(v);

                    // Sized to iLimitFreq points, all of which are filled by the loop below.
                    rmOut.AddPoint(iLimitFreq);

                    double stiffnessMEM = 0.0;
                    int stiffnessMEMCount = 0;

                    for (int x = 0; x < iLimitFreq; ++x)
                    {
                        double freq = rmSrc.GetDouble(iFreq, x);
                        rmOut.SetValue(SplinePhaseCalTab.iFreq, x, freq, FromExperiment.Yes);

                        double varTq = rmSrc.GetDouble(iPhTq, x);
                        double varDis = rmSrc.GetDouble(iPhDis, x);
                        // Phase column: raw phase of torque (or force) minus raw phase of
                        // displacement.
                        rmOut.SetValue((int)iPhase, x, (double)(varTq - varDis), FromExperiment.Yes);

                        double moTq = rmSrc.GetDouble((int)iTq, x);
                        double moDis = rmSrc.GetDouble((int)iDis, x);
                        double stiffness = moTq / moDis;
                        // Only points below maxFreqStiffness contribute to the reference average.
                        if (freq < maxFreqStiffness)
                        {
                            stiffnessMEM += stiffness;
                            stiffnessMEMCount++;
                        }

                        rmOut.SetValue((int)iStiff, x, stiffness, FromExperiment.Yes);
                    }
                    // When no point lies below maxFreqStiffness, the column keeps the raw
                    // torque/displacement stiffness.
                    if (stiffnessMEMCount > 0)
                    {
                        stiffnessMEM /= stiffnessMEMCount;
                        // Scale the Y axes by the ratio of the mid-point stiffness avg and stiffness calc as tq/dis
                        // essentially scaling normalized output for the reciprocal of the source stiffness
                        for (int x = 0; x < rmOut.PointCount; ++x)
                        {
                            // Each stiffness is replaced by average divided by point stiffness. A
                            // point twice as stiff as the low-frequency average stores 0.5, and
                            // one matching it stores 1.0.
                            double scaleFact = stiffnessMEM / rmOut.GetDouble((int)iStiff, x);
                            rmOut.SetValue((int)iStiff, x, scaleFact, FromExperiment.Yes);
                        }
                    }
                }
            }
            return rz;
        }

        /// <summary>
        /// Runs after the calibration worker finishes. Apply is re-enabled only when ValidationDone
        /// returns false.
        /// </summary>
        private void onCalValidationDone(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;

            Trace.WriteLine("onCalValidationDone: " + calFileWorker1.CalState.ToString());

            if (!CalVerifyNotify.ValidationDone(instr, (TocDef)TOC_ENUM.CalData_5511, calFileWorker1))
                applyButton.Enabled = true;

            splinePhasePanel.Enabled = true;
            currentSplineBox.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Layout generated by the designer. The spin control allows 4 to 32 terms, and both the
        /// spin and the spacing combo are wired to onTermsChng. The worker's completion is wired to
        /// onCalValidationDone.
        /// </summary>
        private void InitializeComponent()
        {
            this.exitBtn = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.splinePhasePanel = new System.Windows.Forms.GroupBox();
            this.FreqCalcTypeCombo = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.rSqrMagBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rSqrPhaseBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splineSpin = new System.Windows.Forms.NumericUpDown();
            this.currentSplineBox = new System.Windows.Forms.GroupBox();
            this.polynomialBox = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.currCntBox = new System.Windows.Forms.TextBox();
            this.rSqrMagCurrBox = new System.Windows.Forms.TextBox();
            this.rSqrPhaseCurrBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.calFileWorker1 = new CalFileWorker();
            this.splinePhasePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splineSpin)).BeginInit();
            this.currentSplineBox.SuspendLayout();
            this.polynomialBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitBtn.Location = new System.Drawing.Point(208, 468);
            this.exitBtn.Margin = new System.Windows.Forms.Padding(4);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(100, 39);
            this.exitBtn.TabIndex = 8;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.onExit);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(103, 178);
            this.applyButton.Margin = new System.Windows.Forms.Padding(4);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(181, 39);
            this.applyButton.TabIndex = 7;
            this.applyButton.Text = "&Apply New Values";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.onApply);
            // 
            // splinePhasePanel
            // 
            this.splinePhasePanel.Controls.Add(this.FreqCalcTypeCombo);
            this.splinePhasePanel.Controls.Add(this.label9);
            this.splinePhasePanel.Controls.Add(this.label3);
            this.splinePhasePanel.Controls.Add(this.applyButton);
            this.splinePhasePanel.Controls.Add(this.rSqrMagBox);
            this.splinePhasePanel.Controls.Add(this.label2);
            this.splinePhasePanel.Controls.Add(this.rSqrPhaseBox);
            this.splinePhasePanel.Controls.Add(this.label1);
            this.splinePhasePanel.Controls.Add(this.splineSpin);
            this.splinePhasePanel.Location = new System.Drawing.Point(13, 12);
            this.splinePhasePanel.Margin = new System.Windows.Forms.Padding(4);
            this.splinePhasePanel.Name = "splinePhasePanel";
            this.splinePhasePanel.Padding = new System.Windows.Forms.Padding(4);
            this.splinePhasePanel.Size = new System.Drawing.Size(312, 241);
            this.splinePhasePanel.TabIndex = 4;
            this.splinePhasePanel.TabStop = false;
            this.splinePhasePanel.Text = "Calculated Phase angle correction";
            // 
            // FreqCalcTypeCombo
            // 
            this.FreqCalcTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FreqCalcTypeCombo.FormattingEnabled = true;
            this.FreqCalcTypeCombo.Items.AddRange(new object[] {
            "Linear",
            "Log",
            "Path length"});
            this.FreqCalcTypeCombo.Location = new System.Drawing.Point(201, 55);
            this.FreqCalcTypeCombo.Margin = new System.Windows.Forms.Padding(4);
            this.FreqCalcTypeCombo.Name = "FreqCalcTypeCombo";
            this.FreqCalcTypeCombo.Size = new System.Drawing.Size(101, 24);
            this.FreqCalcTypeCombo.TabIndex = 9;
            this.FreqCalcTypeCombo.SelectedIndexChanged += new System.EventHandler(this.onTermsChng);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(64, 59);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(122, 16);
            this.label9.TabIndex = 8;
            this.label9.Text = "Frequency spacing";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 150);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(164, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Gain correlation coefficient";
            // 
            // rSqrMagBox
            // 
            this.rSqrMagBox.Location = new System.Drawing.Point(204, 146);
            this.rSqrMagBox.Margin = new System.Windows.Forms.Padding(4);
            this.rSqrMagBox.Name = "rSqrMagBox";
            this.rSqrMagBox.ReadOnly = true;
            this.rSqrMagBox.Size = new System.Drawing.Size(79, 22);
            this.rSqrMagBox.TabIndex = 5;
            this.rSqrMagBox.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 118);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(175, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Phase correlation coefficient";
            // 
            // rSqrPhaseBox
            // 
            this.rSqrPhaseBox.Location = new System.Drawing.Point(204, 114);
            this.rSqrPhaseBox.Margin = new System.Windows.Forms.Padding(4);
            this.rSqrPhaseBox.Name = "rSqrPhaseBox";
            this.rSqrPhaseBox.ReadOnly = true;
            this.rSqrPhaseBox.Size = new System.Drawing.Size(79, 22);
            this.rSqrPhaseBox.TabIndex = 3;
            this.rSqrPhaseBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(76, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Number of Terms";
            // 
            // splineSpin
            // 
            this.splineSpin.Location = new System.Drawing.Point(204, 23);
            this.splineSpin.Margin = new System.Windows.Forms.Padding(4);
            this.splineSpin.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.splineSpin.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.splineSpin.Name = "splineSpin";
            this.splineSpin.Size = new System.Drawing.Size(73, 22);
            this.splineSpin.TabIndex = 1;
            this.splineSpin.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.splineSpin.ValueChanged += new System.EventHandler(this.onTermsChng);
            // 
            // currentSplineBox
            // 
            this.Controls.Add(this.polynomialBox);
            this.currentSplineBox.Controls.Add(this.label7);
            this.currentSplineBox.Controls.Add(this.currCntBox);
            this.currentSplineBox.Controls.Add(this.rSqrMagCurrBox);
            this.currentSplineBox.Controls.Add(this.rSqrPhaseCurrBox);
            this.currentSplineBox.Controls.Add(this.label4);
            this.currentSplineBox.Controls.Add(this.label5);
            this.currentSplineBox.Controls.Add(this.label6);
            this.currentSplineBox.Location = new System.Drawing.Point(13, 261);
            this.currentSplineBox.Margin = new System.Windows.Forms.Padding(4);
            this.currentSplineBox.Name = "currentSplineBox";
            this.currentSplineBox.Padding = new System.Windows.Forms.Padding(4);
            this.currentSplineBox.Size = new System.Drawing.Size(312, 199);
            this.currentSplineBox.TabIndex = 5;
            this.currentSplineBox.TabStop = false;
            this.currentSplineBox.Text = "Current Phase angle correction";
            // 
            // polynomialBox
            // 
            this.polynomialBox.Controls.Add(this.label8);
            this.polynomialBox.Location = new System.Drawing.Point(13, 261);
            this.polynomialBox.Margin = new System.Windows.Forms.Padding(4);
            this.polynomialBox.Name = "polynomialBox";
            this.polynomialBox.Padding = new System.Windows.Forms.Padding(4);
            this.polynomialBox.Size = new System.Drawing.Size(312, 107);
            this.polynomialBox.TabIndex = 9;
            this.polynomialBox.TabStop = false;
            this.polynomialBox.Text = "Current Phase angle correction";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(25, 28);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 16);
            this.label8.TabIndex = 7;
            this.label8.Text = "Polynomial";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(19, 123);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(227, 16);
            this.label7.TabIndex = 14;
            this.label7.Text = "(Calculated relative to provided data)";
            // 
            // currCntBox
            // 
            this.currCntBox.Location = new System.Drawing.Point(204, 23);
            this.currCntBox.Margin = new System.Windows.Forms.Padding(4);
            this.currCntBox.Name = "currCntBox";
            this.currCntBox.ReadOnly = true;
            this.currCntBox.Size = new System.Drawing.Size(79, 22);
            this.currCntBox.TabIndex = 12;
            this.currCntBox.TabStop = false;
            // 
            // rSqrMagCurrBox
            // 
            this.rSqrMagCurrBox.Location = new System.Drawing.Point(204, 87);
            this.rSqrMagCurrBox.Margin = new System.Windows.Forms.Padding(4);
            this.rSqrMagCurrBox.Name = "rSqrMagCurrBox";
            this.rSqrMagCurrBox.ReadOnly = true;
            this.rSqrMagCurrBox.Size = new System.Drawing.Size(79, 22);
            this.rSqrMagCurrBox.TabIndex = 11;
            this.rSqrMagCurrBox.TabStop = false;
            // 
            // rSqrPhaseCurrBox
            // 
            this.rSqrPhaseCurrBox.Location = new System.Drawing.Point(204, 55);
            this.rSqrPhaseCurrBox.Margin = new System.Windows.Forms.Padding(4);
            this.rSqrPhaseCurrBox.Name = "rSqrPhaseCurrBox";
            this.rSqrPhaseCurrBox.ReadOnly = true;
            this.rSqrPhaseCurrBox.Size = new System.Drawing.Size(79, 22);
            this.rSqrPhaseCurrBox.TabIndex = 10;
            this.rSqrPhaseCurrBox.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 91);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(164, 16);
            this.label4.TabIndex = 9;
            this.label4.Text = "Gain correlation coefficient";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 59);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(175, 16);
            this.label5.TabIndex = 8;
            this.label5.Text = "Phase correlation coefficient";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(76, 27);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(111, 16);
            this.label6.TabIndex = 7;
            this.label6.Text = "Number of Terms";
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = default(CalStateTypes);
            this.calFileWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.onCalValidationDone);
            // 
            // SplinePhaseCalTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exitBtn);
            this.Controls.Add(this.currentSplineBox);
            this.Controls.Add(this.splinePhasePanel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SplinePhaseCalTab";
            this.Size = new System.Drawing.Size(347, 556);
            this.splinePhasePanel.ResumeLayout(false);
            this.splinePhasePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splineSpin)).EndInit();
            this.currentSplineBox.ResumeLayout(false);
            this.currentSplineBox.PerformLayout();
            this.polynomialBox.ResumeLayout(false);
            this.polynomialBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
