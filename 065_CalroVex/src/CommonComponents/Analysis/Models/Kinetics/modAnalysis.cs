/*
 * Fits an isothermal crystallization rate law to a results zone's conversion and rate data, then
 * writes a 100-point predicted rate curve back as a new results zone. DoAnalysis builds an
 * IsoCrystallMatrix from the input zone and solves it. GenerateTheoreticalCurve relies on that
 * fitted matrix and on the ConvMin and ConvMax set in DoAnalysis, so DoAnalysis must run first.
 * IsoCrystallMatrix adds log columns to the data, fits the n-th order law through Polynomial, and
 * evaluates the rate for each requested conversion. Its ISimplexClient members either count calls,
 * report false, or throw NotSupportedException.
 */
using System;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Diagnostics;
using CalroVex.Common.GeneralUI;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics {
    public class IsoCrystallizationKineticsStep : WizardStep {
        IsoCrystallMatrix kinMat;
        IsoCrystallModelType ModelType { get; set; }
        protected double ConvMin { get; set; }
        protected double ConvMax { get; set; }
        public IsoCrystallizationKineticsStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition) {
            ModelType = IsoCrystallModelType.NOrderPoly;
        }

        protected override void DoAnalysis() {
            ConvMax = 0.99;
            ConvMin = 0.01;
            // The matrix is built over conversions 0 to 1; ConvMin and ConvMax only set the span
            // of the generated curve.
            kinMat = new IsoCrystallMatrix(((IResultsZoneMain)MatrixInputData.InputZone).Matrix, 0.0, 1.0);
            kinMat.Solve(ModelType);
        }
        
        public override void GenerateTheoreticalCurve() {
            // Spacing over 100 points, which span 99 intervals, so the last point is
            // ConvMin + 99 * step = ConvMax.
            double step = (ConvMax - ConvMin) / 99.0;
            AnalysisMatrixInputData mid = MatrixInputData;
            
            int outputDataPoints = 100;

            // c is the count before the add, so the post-increment index picks out the matrix just
            // appended.
            int c = mid.OutputData.Count;

            // Column 0 holds conversion and column 1 the rate, matching the iConv and iRate
            // positions that GenerateRate writes through.
            mid.OutputData.Add(new AnalysisMatrix(outputDataPoints, 2));
            AnalysisMatrix m = mid.OutputData[c++];
            
            for (int j = 0; j < m.RowCount; j++) {
                m[j, 0] = ConvMin + j * step;
            }
            kinMat.GenerateRate(m);
            addConversionZone(m);
        }

        void addConversionZone(TAMatrix convMat) {
            // The new zone is added to the file that owns the input zone and tagged as an
            // isothermal-rate kinetics zone.
            IResultsZone rz = ((IResultsFileMain)((IResultsZoneMain)MatrixInputData.InputZone).File).AddZone(ProcedureType.DSCKinetics, false, false, false, false);
            ((IResultsZoneMain)rz).RampType = (int)KineticsType.IsoRate;
            //set up zone info
            int reqdSamples = convMat.RowCount;
            ResultsMatrix rm = ((IResultsZoneMain)rz).Matrix;
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionConversion);
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionRate);
            rm.PointCount = reqdSamples;
            //fill in the data for the resulting iso kinetics zone
            for (int i = 0; i < reqdSamples; i++) {
                // FromExperiment.No marks each copied value as computed rather than measured.
                rm.SetValue(AnalysisThermalVariableConstants.ReactionConversion, i, convMat[i, 0], FromExperiment.No);
                rm.SetValue(AnalysisThermalVariableConstants.ReactionRate, i, convMat[i,1], FromExperiment.No);
            }
        }
        public override IAnalysisInputParametersForm InputParametersForm {
            get {
                // Built on the first read and reused afterwards; the as-cast passes null when the
                // model is not an IsoKineticsModel.
                if (inputParametersForm == null)
                    inputParametersForm = new IsoKineticsInputParametersForm(_model as IsoKineticsModel);
                return inputParametersForm;
            }
        }

    }

    class IsoCrystallMatrix : TAMatrix, ISimplexClient {
        public TAVector SolutionVector { get; set; }
        /// <summary>
        /// Five column ids in the order iConv through iLnRate; the three Guid.Empty slots sit at
        /// the log-column positions that this class fills in itself.
        /// </summary>
        internal static System.Collections.Generic.List<Guid> inputVarsIds = new
            System.Collections.Generic.List<Guid>() {
                AnalysisThermalVariableConstants.ReactionConversion,
                AnalysisThermalVariableConstants.ReactionRate,
                Guid.Empty, Guid.Empty, Guid.Empty
        };
        const int iConv = 0;
        const int iRate = 1;
        const int iLnConv = 2;
        const int iLnUnReac = 3;
        const int iLnRate = 4;
        /// <summary>
        /// Positions in SolutionVector: k, n and m.
        /// </summary>
        const int iKParam = 0;
        const int iNParam = 1;
        const int iMParam = 2;
        internal IsoCrystallMatrix(ResultsMatrix rmSrc, double convMin, double convMax)
            : base(rmSrc, inputVarsIds, false) {
            ApplyLimits(iConv, convMin, convMax);
            //calculate log columns; the calculated variables are fixed for ALL models
            for (int r = 0; r < RowCount; r++) {
                double conv = this[r, iConv];
                double rate = this[r, iRate];
                // Conversion must lie strictly between 0 and 1 and the rate must be positive, or
                // the logarithms below are undefined; rows that fail are marked NaN instead.
                if (conv <= 0.0 || conv >= 1.0)
                    this[r, iConv] = double.NaN;
                else if (rate <= 0.0)
                    this[r, iRate] = double.NaN;
                else {
                    this[r, iLnConv] = Math.Log(conv);
                    this[r, iLnUnReac] = Math.Log(1 - conv);
                    this[r, iLnRate] = Math.Log(this[r, iRate]);
                }
            }
            RemoveNaN();
        }
        public IsoCrystallModelType ModelType { get; set; }
        public bool Solve() {
            return Solve(ModelType);
        }
        public bool Solve(IsoCrystallModelType modelType) {
            ModelType = modelType;
            switch (ModelType) {
                case IsoCrystallModelType.NOrderPoly:
                    SolutionVector = solveNOrderPoly();
                    break;
                // Any other model type gets a new three-element vector without a fit.
                default:
                    SolutionVector = new TAVector(3);
                    break;
            }
            return true;
        }
        private TAVector solveNOrderPoly() {
            // The exponential of coefficient 0 becomes k and coefficient 1 becomes n, matching
            // ln(rate) = ln k + n·ln(1−conv), the log form of calcNOrderRate; m is left NaN for
            // this model.
            Polynomial p = new Polynomial(this, iLnUnReac, iLnRate, iLnConv);
            TAVector solutionVector = new TAVector(3);
            solutionVector[iKParam] = Math.Exp(p.Coefficients[0]);
            solutionVector[iNParam] = p.Coefficients[1];
            solutionVector[iMParam] = double.NaN;
            return solutionVector;
        }

        public void GenerateRate(TAMatrix convMat) {
            switch (ModelType) {
                case IsoCrystallModelType.NOrderPoly:
                // NOrderPoly and NOrder share the n-th order formula; any unlisted type fills
                // every rate with NaN.
                case IsoCrystallModelType.NOrder:
                    for (int i = 0; i < convMat.RowCount; i++)
                        convMat[i, iRate] = calcNOrderRate(SolutionVector, convMat[i, iConv]);
                    break;
                case IsoCrystallModelType.AutoCatalyzed:
                    for (int i = 0; i < convMat.RowCount; i++)
                        convMat[i, iRate] = calcAutoCatalyzedRate(SolutionVector, convMat[i, iConv]);
                    break;
                default:
                    for (int i = 0; i < convMat.RowCount; i++) convMat[i, iRate] = double.NaN;
                    break;
            }
            // Each conversion and rate pair is also written to the trace output.
            for (int i = 0; i < convMat.RowCount; i++)
                Trace.WriteLine(convMat[i, iConv].ToString() + "   " + convMat[i, iRate].ToString());
        }

        private double calcNOrderRate(TAVector v, double conv) {
            // Rate = k·(1−conv)^n; for example k = 2, n = 0.5 and conv = 0.75 give 2·0.25^0.5 =
            // 1.0.
            return v[iKParam] * Math.Pow(1.0 - conv, v[iNParam]);
        }
        private double calcAutoCatalyzedRate(TAVector v, double conv) {
            // The n-th order form multiplied by conv^m; with k = 2, m = 1, n = 0.5 and conv = 0.75
            // this gives 2·0.75·0.5 = 0.75.
            return v[iKParam] * Math.Pow(conv, v[iMParam]) * Math.Pow(1.0 - conv, v[iNParam]);
        }

        #region ISimplexClient Members

        public int Iterations { get; set; }

        public void GenerateTheoreticalCurve(TAVector modelConstants) {
            throw new NotSupportedException();
        }

        public double CalculateStandardError() {
            throw new NotSupportedException();
        }

        public void UpdateProgressIndicators(double value) {
                // Counts calls only; the value passed in is not used.
                Iterations++;
        }

        public AnalysisStepTerminationReason TerminationReason {
            set {
            }
        }

        /// <summary>
        /// Always reports false, as does Aborted.
        /// </summary>
        public bool Accepted {
            get {
                return false;
            }
        }

        public bool Aborted {
            get {
                return false;
            }
        }

        public int NonFixedParameterCount {
            get {
                throw new NotSupportedException();
            }
        }

        public void SetNonFixedParameters(TAVector modelConstants) {
            throw new NotSupportedException();
        }

        public TAVector GetNonFixedParameters() {
            throw new NotSupportedException();
        }

        #endregion

        #region ISimplexClient Members


        public void GenerateTheoreticalCurve() {
            throw new NotSupportedException();
        }

        #endregion
    }

}
