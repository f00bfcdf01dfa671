/*
 * Runs a force/position correction calibration over a results file and lets the user send the
 * result to the instrument. DoAnalysis must run first: it binds the instrument and its tart
 * database and loads the three coefficients the instrument currently holds. It then fits each
 * oscillation zone's normalized force error against displacement, fits those per-zone coefficients
 * against reference mass, and shows the derived values beside the current ones. onCommit pushes
 * the calculated values plus a calibration date to the server and starts the cal-file worker,
 * while onRestore copies the current values back over the calculated ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
using TartVariableConstants = CalroVex.CommonComponents.InstrumentAresG2.TartVariableConstants;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    public partial class DMAForcePosAnalysisPanel : TartPanel
    {
        /// <summary>
        /// Set by DoAnalysis; notifyCommit uses it, so a commit needs DoAnalysis to have run first.
        /// </summary>
        ITartInstrument instr;
        public const string KeyStr = "DMAForcePosAnalysisPanel";

        /// <summary>
        /// One row per results zone: reference mass, then the c0, c1 and c2 coefficients that
        /// buildZoneMatrix returns for that zone.
        /// </summary>
        private TAMatrix massFitMat;
        /// <summary>
        /// The calculated coefficients stay 0 until DoAnalysis fills them; onCommit sends whatever
        /// they hold at that moment.
        /// </summary>
        public double massZeroCalc = 0;
        public double massOneCalc = 0;
        public double posSqrCalc = 0;
        private double massZeroCurr = 0;
        private double massOneCurr = 0;
        private double posSqrCurr = 0;

        /// <summary>
        /// Column indices into the matrix built from srcIds, so they must follow that list's order.
        /// </summary>
        private const int iDisp = 0;
        private const int iForce = 1;
        private const double zeroPos = 12.5 * 0.001;     //The zero Position of the Fcal transducer is 12.5 mm.
        private const double minDisplacement = 2.8 * 0.001;     // We only use data with displacement greater than 2.8 mm for fitting.
        private const TocDef calTD = TocDef.oProtoCalDate; 

        /// <summary>
        /// Stays empty; the per-zone matrices go into a local list in DoAnalysis.
        /// </summary>
        private List<TAMatrix> calMatrixSet = new List<TAMatrix>();

        //This is tricky. For Discovery, we need to keep the tool shaft installed before calibration and the mass of tool shaft will be maitained in Scalar Pool.
        //So, for calculation we need to subtract the mass of tool ahft from sample's mass.
        private double toolShaftMass = 0;

        private List<string> matrixWrapNames = new List<string>() { "Mass", "c0", "c1", "c2" };

        /// <summary>
        /// Order sets the columns of each zone's TAMatrix: 0 is motor position, 1 is force
        /// magnitude; addCorrectedForce also reads them by position.
        /// </summary>
        private List<Guid> srcIds = new List<Guid>() {TartVariableConstants.RsaMotorPosData,
                                                      TartVariableConstants.TransForceMagData };

        public DMAForcePosAnalysisPanel()
        {
            InitializeComponent();
        }

        public void DoAnalysis(ITartInstrument tartInstr, IResultsFile rf)
        {
            instr = tartInstr;
            // tart must be set before fetchCurrent, which reads the current coefficients through
            // it.
            this.tart = instr.SuperTart;

            calFileWorker1.Init(this.instr.SuperTart, CalModeTypes.configMode);

            fetchCurrent();
            // During analysis, check for a diagnostic tool shaft to be installed 
            if (!rf.ScalarPool.MainBucket.Contains(TartScalarIds.DiscreteCalForce))
            {
                // Fifteen values: the tool shaft mass at index 0, then 14 sample masses, 0 to 1300
                // g in 100 g steps.
                int count = 15;
                ScalarBucket sb = rf.ScalarPool.MainBucket;
                sb.Add(TartScalarIds.DiscreteCalForce);
                sb[TartScalarIds.DiscreteCalForce].Count = count;
                sb[TartScalarIds.DiscreteCalForce].SetValue(0, 272.5);         // 1st is for the Mass of Tool Shaft.= 272.5 gm.
                for (int i = 1; i < count; i++)
                    sb[TartScalarIds.DiscreteCalForce].SetValue(i, 100.0 * (i - 1));  // successive vaues are masses from  0 gm to 1300.0 gm.
            }

            // After the block above the bucket holds the scalar, so the analysis runs with either
            // supplied or default masses.
            if (rf.ScalarPool.MainBucket.Contains(TartScalarIds.DiscreteCalForce))
            {
                // All writes to zone matrices below happen inside this transaction.
                using (Transaction tx = Transaction.On(rf))
                {
                    Scalar forceScalar = rf.ScalarPool.MainBucket[TartScalarIds.DiscreteCalForce];
                    this.toolShaftMass = forceScalar.GetDouble(0);

                    List<TAMatrix> calMatrixLst = new List<TAMatrix>();

                    massFitMat = new TAMatrix(rf.Count, 4);

                    for (int zoneIndex = 0; zoneIndex < rf.Count; ++zoneIndex)
                    {
                        // Offset by one because index 0 is the tool shaft mass; with the defaults,
                        // zone 0 gets 0 + 272.5 = 272.5 g and zone 1 gets 372.5 g.
                        double massRef = forceScalar.GetDouble(zoneIndex + 1) + this.toolShaftMass;

                        massFitMat[zoneIndex, 0] = massRef;
                        TAMatrix calMatrix = buildZoneMatrix(rf, massRef, zoneIndex, out double c0, out double c1, out double c2);

                        massFitMat[zoneIndex, 1] = c0;
                        massFitMat[zoneIndex, 2] = c1;
                        massFitMat[zoneIndex, 3] = c2;

                        // Zones that are not oscillation DMA zones return an empty matrix, and the
                        // loop moves on to the next zone. Their row in massFitMat keeps NaN coefficients, so
                        // RemoveNaN drops it before the fit.
                        if (calMatrix.RowCount == 0) continue;
                        calMatrixLst.Add(calMatrix);

                        ResultsMatrix resMat = rf[zoneIndex].Matrix;
                        if (!resMat.ContainsVariable(TartVariableConstants.RelativeCalDisp))
                            resMat.AddVariable(TartVariableConstants.RelativeCalDisp);
                        int dispIndex = resMat.GetVariableIndex(TartVariableConstants.RelativeCalDisp);

                        if (!resMat.ContainsVariable(TartVariableConstants.NormalizedCalForce))
                            resMat.AddVariable(TartVariableConstants.NormalizedCalForce);
                        int forceIndex = resMat.GetVariableIndex(TartVariableConstants.NormalizedCalForce);

                        for (int i = 0; i < calMatrix.RowCount; ++i)
                        {
                            // buildZoneMatrix scaled displacement by 1000, so 0.001 puts it back
                            // in the source units before storing.
                            resMat.SetValue(dispIndex, i, 0.001 * calMatrix[i, iDisp]);
                            resMat.SetValue(forceIndex, i, calMatrix[i, iForce]);
                        }
                    }

                    // Drops the NaN rows of non-oscillation zones, so the fits below use
                    // oscillation zones only.
                    massFitMat.RemoveNaN();
                    // Following the argument pattern in buildZoneMatrix, this fits column 2 (each
                    // zone's c1) as a line against column 0 (reference mass); the negated
                    // intercept and slope become the zero- and first-order terms.
                    Polynomial p3Zone = new Polynomial(massFitMat, 0, 2, 2); // c0 c1 c2 mat[0]
                    this.massZeroCalc = -p3Zone.Coefficients[0];
                    this.massOneCalc = -p3Zone.Coefficients[1];

                    double sqrSum = 0;
                    for (int zoneIndex = 0; zoneIndex < massFitMat.RowCount; ++zoneIndex)
                        sqrSum += massFitMat[zoneIndex, 3];

                    // The position-square term is the negated mean of the c2 column over the rows
                    // left after RemoveNaN.
                    this.posSqrCalc = -sqrSum / massFitMat.RowCount;

                    fillCalculated();
                    // Add the corrected calibration force to ResultsMatrix for diagnostic.
                    for (int zoneIndex = 0; zoneIndex < rf.Count; ++zoneIndex)
                        addCorrectedForce(rf[zoneIndex]);
                }  // End of transaction.
            }
        }

        private bool IsOtherAxialZone(IResultsZone rz)
        {
            // Only DmaFtSig zones with ramp type 1 count; all other zones are skipped by the fit
            // and by addCorrectedForce.
            return (rz.ProcedureType == ProcedureType.DmaFtSig && rz.RampType == 1);    // 1 = HIGH Ramp is for OSCILLATION
        }
        private TAMatrix buildZoneMatrix(IResultsFile rf, double massRef, int zoneIndex, out double c0, out double c1, out double c2)
        {
            if (!IsOtherAxialZone(rf[zoneIndex]))
            {
                // Out parameters must be assigned; NaN marks the zone's massFitMat row so
                // RemoveNaN removes it.
                double nan = c2 = c0 = c1 = double.NaN;

                return new TAMatrix();
            }

            // The Results Matrix will contain RsaMotorPosData and TransForceMagData. ( Constants defined in TartVariableConstants.cs)
            TAMatrix mat = new TAMatrix(rf[zoneIndex].Matrix, srcIds, false);

            int startRow = -1;
            int endRow = mat.RowCount;
            double forceNorm;
            double posNorm;
            for (int row = 0; row < endRow; ++row)
            {
                // The threshold test runs before the same row is scaled to mm, so it compares in
                // source units against 2.8 mm expressed as 0.0028.
                if (mat[row, 0] > minDisplacement && startRow == -1) startRow = row;
                mat[row, 0] = 1000.0 * mat[row, 0];
                // Relative mass error: measured force converted from newtons to gram force plus
                // the shaft mass, against massRef; e.g. massRef 372.5 g and 0.98 N give (372.5 -
                // (99.93 + 272.5)) / 372.5 ≈ 0.0002.
                mat[row, 1] = (massRef - (101.9716213 * mat[row, 1] + this.toolShaftMass)) / massRef;
            }

            //The Start Index should depend on the Motor Position.
            if (startRow == -1) startRow = 0;
            int poly3Count = mat.RowCount - startRow; //  This is the end of every file.
            // A two-term (linear) fit of normalized force against displacement over rows from
            // startRow to the end gives c0 and c1.
            Polynomial poly1Zone = new Polynomial(mat, 0, 1, 2, startRow, poly3Count);
            c0 = poly1Zone.Coefficients[0];
            c1 = poly1Zone.Coefficients[1];

            // Only the squared-term coefficient is taken from the quadratic fit; c0 and c1 come
            // from the linear fit.
            Polynomial poly3Zone = new Polynomial(mat, 0, 1, 3, startRow, poly3Count);    // Poly w/ 3 terms, fit the quadratic
            c2 = poly3Zone.Coefficients[2];

            return mat;
        }

        protected override string formatDbl(double d)
        {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.g, 12, 8, false);
        }

        private void fetchCurrent()
        {
            // Reads the three coefficients stored on the instrument so they can be shown and later
            // restored.
            this.massZeroCurr = this.tart.PullFloatObject(TocDef.oProtoCalForceMassZero);
            this.massOneCurr = this.tart.PullFloatObject(TocDef.oProtoCalForceMassOne);
            this.posSqrCurr = this.tart.PullFloatObject(TocDef.oProtoCalForceMassSquare);
            fillCurrent();
        }

        private void fillCurrent()
        {
            massZeroCurrBox.Text = formatDbl(this.massZeroCurr);
            massOneCurrBox.Text = formatDbl(this.massOneCurr);
            posSqrCurrBox.Text = formatDbl(this.posSqrCurr);
        }

        private void fillCalculated()
        {
            massZeroCalcBox.Text = formatDbl(this.massZeroCalc);
            massOneCalcBox.Text = formatDbl(this.massOneCalc);
            posSqrCalcBox.Text = formatDbl(this.posSqrCalc);
        }

        /// <summary>
        /// After a commit, the committed values become the current ones on screen.
        /// </summary>
        private void calculatedToCurrent()
        {
            this.massZeroCurr = this.massZeroCalc;
            this.massOneCurr = this.massOneCalc;
            this.posSqrCurr = this.posSqrCalc;
            fillCurrent();
        }

        /// <summary>
        /// Discards the analysis result by putting the current values back as the calculated ones;
        /// nothing is sent to the instrument.
        /// </summary>
        private void onRestore(object sender, EventArgs e)
        {
            this.massZeroCalc = this.massZeroCurr;
            this.massOneCalc = this.massOneCurr;
            this.posSqrCalc = this.posSqrCurr;
            fillCalculated();
        }

        private void onCommit(object sender, EventArgs e)
        {
            // The pushes below wait for each transaction, so the UI stays blocked until they
            // return.
            Cursor = Cursors.WaitCursor;
            commit(TocDef.oProtoCalForceMassZero, (float)this.massZeroCalc);
            commit(TocDef.oProtoCalForceMassOne, (float)this.massOneCalc);
            commit(TocDef.oProtoCalForceMassSquare, (float)this.posSqrCalc);
            notifyCommit();
            // Runs after all three coefficients and the date have been pushed.
            this.calFileWorker1.RunWorkerAsync();
            calculatedToCurrent();
            Cursor = Cursors.Default;
        }

        private bool commit(TocDef td, float v)
        {
            this.tart.SetObject(td, v);
            this.tart.PushObjectToServer(td);
            // Sets the local value, pushes it to the server and returns the result of waiting for
            // that transaction.
            return this.tart.WaitTx(td);
        }

        private void notifyCommit()
        {
            String msg = "Force/Position Calibration Zero Order mass (5033) : " + formatDbl(massZeroCalc) +
                  " First order mass (5034) : " + formatDbl(massOneCalc) +
                  " Position Square (5035): " + formatDbl(posSqrCalc);

            instr.TartUI.InfoMsg(AresInfoMsg.ARES_INFO_CALIBRATION_UPLOADED, msg);

            // At the same time the calibration date should be uploaded.            
            ISuperTartDB st = instr.SuperTart;
            // The date is stored as a Windows FILETIME value.
            st.SetObject(TocDef.oProtoCalDate, (UInt64)DateTime.Now.ToFileTime());
            st.PushObjectToServer(TocDef.oProtoCalDate);
            st.WaitTx(TocDef.oProtoCalDate);
        }

        private void addCorrectedForce(IResultsZone rz)
        {
            if (!IsOtherAxialZone(rz)) return;

            ResultsMatrix mat = rz.Matrix;
            if (!mat.ContainsVariable(TartVariableConstants.CorrectedCalForce))
                mat.AddVariable(TartVariableConstants.CorrectedCalForce);

            int pointCount = mat.PointCount;

            int motVarID = mat.GetVariableIndex(srcIds[0]);
            int forVarID = mat.GetVariableIndex(srcIds[1]);
            int dcfVarID = mat.GetVariableIndex(TartVariableConstants.CorrectedCalForce);
            for (int row = 0; row < pointCount; ++row)
            {
                // Position in mm relative to the 12.5 mm transducer zero; e.g. 0.0145 m gives 14.5
                // - 12.5 = 2.0.
                double rsaPos = mat.GetDouble(motVarID, row) * 1000.0 - 12.5;
                double rsaForce = mat.GetDouble(forVarID, row) * 101.9716213; // Convert to gram force
                double m1 = rsaForce + this.toolShaftMass;     // The mass of the device fixturing the sample
                // Applies the fitted model; e.g. massZeroCalc 0.001, massOneCalc 0.00001,
                // posSqrCalc 0.1, m1 372.5, rsaPos 2 give 1 - (-0.004725 × 1.6) = 1.00756.
                double yFactor = 1.0 - (-this.massZeroCalc - this.massOneCalc * m1) * (rsaPos - this.posSqrCalc * rsaPos * rsaPos);
                // Divides out the correction and removes the shaft mass; with the numbers above,
                // 372.5 / 1.00756 - 272.5 ≈ 97.2 g.
                double i2 = m1 / yFactor - this.toolShaftMass;

                // Converts gram force back to newtons (1 gf = 0.00980665 N).
                mat.SetValue(dcfVarID, row, i2 * 0.00980665); // Convert to Newton
            }
        }
    }
}
