using System;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    //For the KINETICS-ISO, convert and deconvert routines are exactly the same as the kamal Auto model.
    public class IsoKineticsStep : IsoKineticsWizardStep
    {
        /// <summary>
        /// Output slots 3 and 4 are written by SetOutputParameters after the base class fills the
        /// lower slots.
        /// </summary>
        internal const int iNegOneOverRT = 3;
        internal const int iArrheniusLnK = 4;
        private const int iModelInput = 3;

        private IsoKineticsMatrix IsoMat { get { return KinMatrix as IsoKineticsMatrix; } set { KinMatrix = value; } }

        public IsoKineticsStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            // The constructor defaults to the autocatalyzed model, which writes input parameter 3
            // through the ModelType setter.
            ModelType = IsoModelType.AutoCatalyzed;

            _defaultModelNameLabelVisibility = true;
        }

        /// <summary>
        /// Since we "create" KineticsMatrix's, it should also know how to recreate a copy of 
        /// the matrix but that is a separate overriden call from the base class
        /// </summary>
        public KineticsMatrix RebuildKineticsMatrix(ResultsMatrix rmSrc)
        {
            // NOTE: the currently generated KinMatrix does not contain solved parameters
            //          so we grab the values from the model for now - was done this way
            //          since the process was copied from Kamal Auto
            TAVector solutionVector = buildSolutionVector();

            // A rebuilt matrix is solved at once with the current model parameters instead of
            // being fitted again.
            IsoKineticsMatrix mat = new IsoKineticsMatrix(this, rmSrc, this.ConvMin, this.ConvMax);
            mat.Recalculate(solutionVector);

            return mat;
        }

        /// <summary>
        /// Since we "create" KineticsMatrix's, it should also know how to recreate a copy of 
        /// the matrix but that is a separate overriden call from the base class
        /// </summary>
        public override KineticsMatrix RebuildKineticsMatrix()
        {
            // this should never be called...however, at a minimum, i would assume the original matrix
            // has a reference to the source results matrix or could be rewritten to not need to be 
            // rebuilt from only a source ResultsMatrix
            throw new NotImplementedException(Properties.Resources.IsoArrheniusStep_RebuildKineticsMatrix_KamalKineticsStep_RebuildKineticsMatrix___not_valid);
        }

        //COPIED OVER FROM KAMAL KINETICS
		//Added for model history deconvert
		protected override void SetOutputParameters()
		{
			base.SetOutputParameters();

			// The gas constant is 8.31451 J/(mol K) and the temperature is shifted from Celsius to
			// Kelvin, so an isothermal run at 26.85 C gives -1/(300 * 8.31451), about -0.000401.
			OutputParameters[iNegOneOverRT].Value = - 1.0 / (this.IsoTemperature - -273.15) / 8.31451;
			// Math.Log returns NaN for a negative rate constant and negative infinity for zero, so
			// the Arrhenius ln k output is only meaningful when K is positive.
			OutputParameters[iArrheniusLnK].Value = Math.Log(Parameters[0].OutputValue);
		}
        // helper properties
        private double KParam { get { return _model.Parameters[0].OutputValue; } set { _model.Parameters[0].Scalar.SetNumericValue(value); } }
        private double NParam { get { return _model.Parameters[1].OutputValue; } set { _model.Parameters[1].Scalar.SetNumericValue(value); } }
        private double MParam { get { return _model.Parameters[2].OutputValue; } set { _model.Parameters[2].Scalar.SetNumericValue(value); } }
        public IsoModelType ModelType { get 
        { 
            return (IsoModelType)InputParameters[iModelInput].Scalar.GetInt(); 
        } 
        set
        {
            InputParameters[iModelInput].Scalar.SetValue((int)value); 
        }
        }

        /// <summary>
        /// Fixed-order models pin N to the order and M to zero, and N-order pins only M.
        /// Locked parameters are left out of the fit in IsoKineticsMatrix.Initialize, so this has
        /// to run before that.
        /// </summary>
        private void TweakInputParameters()
        {
            // need to get the model type here for the tweaks...
            switch (ModelType)
            {
                // For the FirstOrder and SecondOrder we have to lock the parameters/values.
                case IsoModelType.FirstOrder:
                case IsoModelType.SecondOrder:
                case IsoModelType.ThirdOrder:
                    this.Parameters[1].InputValue = setNParam(ModelType);
                    this.Parameters[2].InputValue = 0;

                    this.Parameters[1].InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
                    this.Parameters[2].InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
                    break;

                // N-order sets M to 0 and locks it.
                case IsoModelType.NOrder:
                    this.Parameters[2].InputValue = 0;
                    this.Parameters[2].InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
                    break;

                default:
                    // do nothing
                    break;
            }
        }

        /// <summary>
        /// Any model type that is not first, second or third order falls back to N = 1.
        /// </summary>
        private double setNParam(IsoModelType modelType)
        {
            switch(modelType)
            {
                case(IsoModelType.FirstOrder):
                    return 1;

                case(IsoModelType.SecondOrder):
                    return 2;

                case(IsoModelType.ThirdOrder):
                    return 3;

                default:
                    return 1;

            }
        }
        public override void CreateMatrix()
		{
            // The locks must be applied before the matrix is built because Initialize reads the
            // lock status to choose which parameters to fit.
            TweakInputParameters();

            // The conversion limits are set from the results before ConvMin and ConvMax are passed
            // to the matrix.
            kineticsRange(resultsZone.Matrix, AnalysisThermalVariableConstants.ReactionConversion);

			IsoMat = new IsoKineticsMatrix(this, resultsZone.Matrix, ConvMin, ConvMax);
			IsoMat.Initialize();
		}

        public override IAnalysisInputParametersForm InputParametersForm
        {
            get { return inputParametersForm ?? (inputParametersForm = new IsoKineticsInputParametersForm(_model as IsoKineticsModel)); }
        }

        #region IsoKineticsMatrix class

        internal class IsoKineticsMatrix : KineticsMatrix
        {
            internal const int iKParam = 0;
            internal const int iNParam = 1;
            internal const int iMParam = 2;

            private IsoKineticsStep IsoStep {  get { return modelStep as IsoKineticsStep; } }

            internal IsoKineticsMatrix(IsoKineticsStep step, ResultsMatrix rmSrc, double convMin, double convMax) : 
                base (step, rmSrc, convMin, convMax)
            {
                CalcType = KineticsType.IsoRate; 
            }

            internal IsoKineticsMatrix(TAVector paramVector, int npts, double maxTime, double convMin, double convMax) : 
                base(paramVector, npts, maxTime, convMin, convMax)
            {
            }

            public override void Initialize()
            {
                // The model type is read straight from input slot 3, the same slot the step's
                // ModelType property uses.
                ModelType = (IsoModelType)IsoStep.InputParameters[iModelInput].Scalar.GetInt();

                // calcList holds the indices of the parameters the solver may change, so locked
                // parameters keep their input values.
                calcList.Clear();
                if (IsoStep.Parameters[iKParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
                {
                    calcList.Add( iKParam );
                    // An unlocked K starts at 80% of the largest value in column 2, so a peak of
                    // 0.5 gives a starting guess of 0.4.
                    IsoStep.Parameters[iKParam].InputValue = 0.8 * this[2].Max;
                }
                if (IsoStep.Parameters[iNParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
                    calcList.Add( iNParam );
                if (IsoStep.Parameters[iMParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
                    calcList.Add( iMParam );
                SolutionVector = new TAVector(3);
                SolutionVector[iKParam] = IsoStep.Parameters[iKParam].InputValue;
                SolutionVector[iNParam] = IsoStep.Parameters[iNParam].InputValue;
                SolutionVector[iMParam] = IsoStep.Parameters[iMParam].InputValue;
            }

            public override bool Solve()
            {
                // The result of the base solve is ignored, so this always copies the solution back
                // and returns true.
                base.Solve();

                IsoStep.Parameters[iKParam].OutputValue = SolutionVector[iKParam];
                IsoStep.Parameters[iNParam].OutputValue = SolutionVector[iNParam];
                IsoStep.Parameters[iMParam].OutputValue = SolutionVector[iMParam];

                return true;
            }

            /// <summary>
            /// same function used for the isothermal as the kamal auto
            /// </summary>
            protected override void calcFromSolutionVector()
            {
                double kExp = SolutionVector[iKParam];
                double nExp = SolutionVector[iNParam];
                double mExp = SolutionVector[iMParam];

                // The rate is k * (1 - x)^n * x^m, so x = 0.5, k = 2, n = 1, m = 1 gives 0.5.
                // Non-positive conversion gives a rate of zero, which avoids raising zero to a
                // negative m.
                for (int row = 0; row < RowCount; row++)
                {
                    double x = this[row, 1];
                    // Column 1 is copied into column 4 before the rate is written to column 3.
                    this[row, 4] = x;
                    double c = x <= 0 ? 0 : kExp * Math.Pow(1 - x, nExp) * Math.Pow(x, mExp);

                    this[row, 3] = c;
                }
            }

            public IsoModelType ModelType { get; set; }
        }

        #endregion
    }
}
