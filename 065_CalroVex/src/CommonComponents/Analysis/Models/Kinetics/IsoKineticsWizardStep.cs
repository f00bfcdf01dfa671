/*
 * Base step for isothermal kinetics fits. Initialization records the two plotted variables and
 * averages the temperature column into IsoTemperature, then stores the x-index range and the input
 * zone. DoAnalysis has the subclass build KinMatrix, solves it, and writes R², the temperature and
 * the column-0 maximum to the outputs. Input parameters 0–2 hold the conversion range type and
 * bounds, and output parameters 0–2 hold the shared results. Every member that reads KinMatrix
 * needs CreateMatrix to have run first.
 */
using System;
using System.Diagnostics;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics {
    public abstract class IsoKineticsWizardStep : WizardStep {

        protected IResultsZone resultsZone;
        protected readonly AnalysisParameterHelper _paramHelper;
        /// <summary>
        /// Guid.Empty unless initialization sees single-Y axes with exactly two variables, the
        /// first taken as x and the second as y.
        /// </summary>
        private Guid xPlotVar = Guid.Empty;
        private Guid yPlotVar = Guid.Empty;

        // Input parameter indices.
        private const int iConvRangeType = 0;
        private const int iConvRangeMin = 1;
        private const int iConvRangeMax = 2;

        // Output parameter indices.
        public const int iRSqrOutput = 0;
        public const int iIsoTemp = 1;
        public const int iRxnTimeMaxOut = 2;
        /// <summary>
        /// Both stay -1 until BespokeInitializationEpilogue stores the start and end returned by
        /// GetXIndexRange.
        /// </summary>
        private int iStart = -1;
        private int iEnd = -1;

        protected int RegenPoints {
            get { return 500; }
        }

        /// <summary>
        /// Backed by an input parameter, so the 0 and 1 written by kineticsRange for all-data
        /// ranges are kept in the inputs.
        /// </summary>
        protected double ConvMin {
            get { return InputParameters[iConvRangeMin].Value; }
            set { InputParameters[iConvRangeMin].Value = value; }
        }

        protected double ConvMax {
            get { return InputParameters[iConvRangeMax].Value; }
            set { InputParameters[iConvRangeMax].Value = value; }
        }


        /// <summary>
        /// The isothermal temperature assumed or calculated by the analysis model.
        /// </summary>
        public double IsoTemperature {
            // Set to 0 at construction and later to the mean of the temperature column; the
            // kinetics code adds 273.15 to it to get kelvin.
            get; set;
        }

        /// <summary>
        /// Set by the subclass CreateMatrix; DoAnalysis, curve generation, R² and the output
        /// parameters all read it.
        /// </summary>
        internal KineticsMatrix KinMatrix {
            get;
            set;
        }

        internal AnalysisModel Model {
            get { return _model; }
        }

        protected IsoKineticsWizardStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition) {
            IsoTemperature = 0.0;
            _paramHelper = new AnalysisParameterHelper(this);
        }
        /// <summary>
        /// Null when KinMatrix is null or does not implement ISimplexClient.
        /// </summary>
        public ISimplexClient Simplex {
            get { return KinMatrix as ISimplexClient; }
        }

        protected override bool DefaultAddAnalysedYVariableLabelForModelsTakingAnyY {
            get { return false; }
        }

        abstract public KineticsMatrix RebuildKineticsMatrix();
        abstract public void CreateMatrix();

        /// <summary>
        /// Plot variables and temperature are taken only when the base prologue succeeds; the
        /// temperature is averaged even when the plot variables stay empty.
        /// </summary>
        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables) {
            bool rslt = base.BespokeInitializationPrologue(zone, variables);
            if (rslt) {
                if (variables.Type == AnalysisAxesType.SingleY) {
                    if (variables.Items.Count == 2) {
                        xPlotVar = variables.Items[0];
                        yPlotVar = variables.Items[1];
                    }
                }
                calcIsoThermTemperature(((IResultsZoneMain)zone).Matrix);
            }
            return rslt;
        }

        protected override bool BespokeInitializationEpilogue() {
            bool rslt = base.BespokeInitializationEpilogue();
            if (rslt) {
                int[] range = GetXIndexRange(0, 1, true);
                iStart = range[0];
                iEnd = range[1];
                resultsZone = MatrixInputData.InputZone;
            }
            return rslt;
        }

        /// <summary>
        /// The order matters: CreateMatrix sets KinMatrix, Solve fills its solution and the
        /// parameter outputs, and only then are the output parameters computed from it.
        /// </summary>
        protected override void DoAnalysis() {
            CreateMatrix();
            KinMatrix.Solve();
            SetOutputParameters();
        }

        /// <summary>
        /// Falls back to the base curve when the matrix cannot fill the output matrix for the
        /// recorded plot variables.
        /// </summary>
        public override void GenerateTheoreticalCurve() {
            if (!KinMatrix.FillOutputMatrix(outputMatrix, xPlotVar, yPlotVar))
                base.GenerateTheoreticalCurve();
        }

        protected override double CalculateRSquared() {
            return KinMatrix.CalculateRSqr();
        }

        /// <summary>
        /// Copies v, in order, into both the input and output value of each parameter and locks it,
        /// so the matrix Initialize methods put none of them in calcList; v needs at least as many
        /// entries as Parameters. The model is then restarted.
        /// </summary>
        public void FreezeSolution(TAVector v) {
            for (int i = 0; i < v.Count; ++i)
                Trace.WriteLine(v[i]);
            int i2 = 0;

            foreach (AnalysisCalculatedParameter acp in Parameters) {
                acp.InputValue = v[i2];
                acp.OutputValue = v[i2++];
                acp.InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
            }
            _model.Start(AnalysisModelThreading.Current);
        }
        /// <summary>
        /// Only the all-data type changes the range, to 0 through 1; any other type keeps the
        /// bounds already in the inputs.
        /// </summary>
        protected void kineticsRange(ResultsMatrix rm, Guid varId) {
            ConvRangeType convType = (ConvRangeType)InputParameters[iConvRangeType].Scalar.GetInt();
            if (convType == ConvRangeType.AllData) {
                ConvMin = 0.0;
                ConvMax = 1.0;
            }
        }
        /// <summary>
        /// NaN cells are skipped, so temperatures 150, NaN and 152 average to 151. With no
        /// temperature column, or only NaN values, the result is NaN.
        /// </summary>
        protected virtual void calcIsoThermTemperature(ResultsMatrix rm) {
            Guid varId = VariableConstants.Temperature;
            double avg = 0.0;
            int tempPts = 0;

            if (rm.ContainsVariable(varId)) {
                int iVar = rm.GetVariableIndex(varId);
                for (int i = 0; i < rm.PointCount; ++i) {
                    double tempVar = rm.GetDouble(iVar, i);
                    if (!double.IsNaN(tempVar)) {
                        avg += tempVar;
                        ++tempPts;
                    }
                }
            }
            IsoTemperature = (tempPts == 0) ? double.NaN : avg / (double)tempPts;
        }
        /// <summary>
        /// Takes the last fitted output values, in parameter order, so a matrix can be rebuilt
        /// without refitting.
        /// </summary>
        protected TAVector buildSolutionVector() {
            int c = Parameters.Count;
            var solVec = new TAVector(c);
            for (int i = 0; i < c; i++)
                solVec[i] = Parameters[i].OutputValue;
            return solVec;
        }

        /// <summary>
        /// Needs a solved KinMatrix; subclasses call this first and then fill their own outputs
        /// from index 3 on.
        /// </summary>
        protected virtual void SetOutputParameters() {
            OutputParameters[iRSqrOutput].Value = KinMatrix.CalculateRSqr();
            OutputParameters[iIsoTemp].Value = IsoTemperature;
            OutputParameters[iRxnTimeMaxOut].Value = KinMatrix[0].Max();
        }
        /// <summary>
        /// Adds the fitted parameters, then the output parameters, to the zone at the given point.
        /// </summary>
        internal void AddToAnalysisZone(IResultsZone zone, int pointNumber) {
            AddParametersToAnalysisZone(zone, pointNumber);
            AddOutputParametersToAnalysisZone(zone, pointNumber);
        }
    } // IsoKineticsWizardStep
}
