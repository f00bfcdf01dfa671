/*
 * Fits the Avrami isothermal model to one conversion curve and derives kinetic outputs from the
 * fit. The model only creates an AvramiKineticsStep. The step's CreateMatrix builds an
 * avramiKineticsMatrix over the conversion range. The matrix's Initialize seeds k and n, the base
 * solver fits them, and Solve copies the fit into the step's parameter outputs.
 * SetOutputParameters then turns k and n into half-life, crystallization rate and Arrhenius
 * values, while calcFromSolutionVector evaluates the fitted curve alpha = 1 - exp(-k t^n) row by
 * row.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler;  // ResultsMatrix

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class AvramiKineticsModel : AnalysisModel
    {
        public AvramiKineticsModel(AnalysisModelDefinition definition) : base(definition)
        { }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new AvramiKineticsStep(this, stepDefinition);
        }
    }

    [Description("Avrami Model")]
    public class AvramiKineticsStep : IsoKineticsWizardStep
    {
        // outputs
        private const int iHalfLifeOutput = 3;
        /// <summary>
        /// Indices into OutputParameters written by SetOutputParameters; index 2 is read by
        /// RebuildKineticsMatrix as the maximum time.
        /// </summary>
        private const int iCrystallRateOutput = 4;
        private const int iNegOneOverRT = 5;
        private const int iArrheniusLnK = 6;

        public const int iAvramiKMin = 7;
        #region private properties

        /// <summary>
        /// Typed view of the base KinMatrix; the setter stores into KinMatrix, so the matrix
        /// assigned in CreateMatrix is the one the base class works with.
        /// </summary>
        private avramiKineticsMatrix avMat
        {
            get {
                return KinMatrix as avramiKineticsMatrix; 
            } set { KinMatrix = value; }
        }

        #endregion
        #region construction and initialization

        public AvramiKineticsStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model,definition) 
        {
            _defaultModelNameLabelVisibility = true;
        }
        #endregion

        /// <summary>
        /// Builds a matrix from the current solution vector rather than from measured data, using
        /// RegenPoints rows and the time held in output 2 as the maximum.
        /// </summary>
        public override KineticsMatrix RebuildKineticsMatrix()
        {
            TAVector solutionVector = buildSolutionVector();
            double maxTime = OutputParameters[2].Value;
            return new avramiKineticsMatrix(solutionVector, RegenPoints, maxTime);
        }

        #region accessors for input

        /// <summary>
        /// Reading gives the fitted k from parameter 0's output value, but writing sets the
        /// parameter's scalar instead; Initialize writes through it to place a starting guess.
        /// </summary>
        private double KParam
        {
            get{ return _model.Parameters[0].OutputValue; } 
            set {
                _model.Parameters[0].Scalar.SetNumericValue( value );
            }
        }

        private double NParam
        {
            get{ return _model.Parameters[1].OutputValue; } 
            set {
                _model.Parameters[1].Scalar.SetNumericValue( value );
            }
        }

        #endregion

        /// <summary>
        /// Calls kineticsRange on the reaction conversion variable before building the matrix
        /// between ConvMin and ConvMax, then initializes it so the solution vector holds starting
        /// values.
        /// </summary>
        public override void CreateMatrix()
        {
            kineticsRange(resultsZone.Matrix, AnalysisThermalVariableConstants.ReactionConversion);
		    avMat = new avramiKineticsMatrix(this, resultsZone.Matrix, ConvMin, ConvMax);
            avMat.Initialize();
        }

        /// <summary>
        /// Input parameters form shared by the iso-kinetics models.
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            get { return inputParametersForm ?? (inputParametersForm = new IsoKineticsCommonInputParametersForm(_model)); }
        }

        #region analyze

        protected override void SetOutputParameters()
        {
            base.SetOutputParameters();

            double n = NParam;
            double k = KParam;
            // Half-life is (ln 2 / k)^(1/n); e.g. k = 0.1, n = 1 gives 6.931, rate 1/6.931 =
            // 0.1443 and Arrhenius ln k = ln(1/6.931) = -1.936. If n = 0 the result is NaN, which
            // also makes the rate and the Arrhenius value NaN.
            double halfLifeFactor = (n != 0) ? Math.Pow(Math.Log(2) / k, 1 / n) : Double.NaN;

            // half life and rate of crystallization
            OutputParameters[iHalfLifeOutput].Value = (n != 0) ? Math.Pow(Math.Log(2) / KParam, 1 / n) : Double.NaN;
            // A zero or NaN half-life would give an infinite or NaN rate, so both map to NaN.
            OutputParameters[iCrystallRateOutput].Value = ((halfLifeFactor != 0) && !Double.IsNaN(halfLifeFactor)) ? 1.0 / halfLifeFactor : Double.NaN;

            // 1 / RT :: 1/R[1/(temp+273)]
            OutputParameters[iNegOneOverRT].Value = -1.0/(IsoTemperature+273.15)/8.31451;
            OutputParameters[iArrheniusLnK].Value = Math.Log(1 / halfLifeFactor);

            // Equals k * 60^n; e.g. k = 0.1, n = 1 gives 6.0.
            OutputParameters[iAvramiKMin].Value = k * Math.Pow(1.0 / 60.0, -n);  // min value for the k min (x-axis)
        }

        #endregion

        /// <summary>
        /// Kinetics matrix whose two-element solution vector holds k at index 0 and n at index 1.
        /// </summary>
        internal class avramiKineticsMatrix : KineticsMatrix
        {
            internal const int iKParam = 0;
            internal const int iNParam = 1;

            private AvramiKineticsStep AvramiStep { get { return modelStep as AvramiKineticsStep; } }

            #region constructors

            internal avramiKineticsMatrix(AvramiKineticsStep step, ResultsMatrix rmSrc, double convMin, double convMax) : base(step, rmSrc, convMin, convMax)
            {
                CalcType = KineticsType.IsoConv;
            }

            internal avramiKineticsMatrix(TAVector paramVector, int npts, double maxTime) : base(paramVector, npts, maxTime)
            { }

            #endregion
            #region integration

            /// <summary>
            /// Only parameters that are not Locked go into calcList. Free ones also get the
            /// starting values k = 0.1 and n = 1. The solution vector is then seeded from each
            /// parameter's input value.
            /// </summary>
            public override void Initialize()
            {
                calcList.Clear();
                SolutionVector = new TAVector(2);

                if (AvramiStep.Parameters[iKParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
                    calcList.Add(iKParam);
                if (AvramiStep.Parameters[iNParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
                    calcList.Add(iNParam);

                if (AvramiStep.Parameters[iKParam].InputStatus == AnalysisCalculatedParameterInputStatus.Free)
                    AvramiStep.KParam = 0.1;
                if (AvramiStep.Parameters[iNParam].InputStatus == AnalysisCalculatedParameterInputStatus.Free)
                    AvramiStep.NParam = 1;

                SolutionVector[iKParam] = AvramiStep.Parameters[iKParam].InputValue;
                SolutionVector[iNParam] = AvramiStep.Parameters[iNParam].InputValue;
            }

            public override bool Solve()
            {
                // The base solver fills SolutionVector. Copying it into the step's outputs is the
                // only thing that makes the fit visible to SetOutputParameters. A failed solve
                // returns false and leaves the outputs untouched.
                if (!base.Solve())
                    return false;

                AvramiStep.Parameters[iKParam].OutputValue = SolutionVector[iKParam];
                AvramiStep.Parameters[iNParam].OutputValue = SolutionVector[iNParam];

                return true;
            }

            protected override void calcFromSolutionVector()
            {
                double k = SolutionVector[iKParam];
                double n = SolutionVector[iNParam];
                // For each row, column 0 is taken as time and column 4 receives the model
                // conversion; e.g. k = 0.1, n = 1 at t = 10 gives 1 - e^-1 = 0.632.
                for (int r = 0; r < RowCount; r++)
                {
                    double temp = this[r, 0];
                    double vAlpha = 1.0 - Math.Exp(-k * Math.Pow(temp, n));
                    this[r, 4] = vAlpha;
                }
            }

            #endregion
        }
    }
}
