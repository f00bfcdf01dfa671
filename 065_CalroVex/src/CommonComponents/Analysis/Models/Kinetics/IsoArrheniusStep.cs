using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis.Properties;


namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    /// <summary>
    /// Arrhenius-type isoconversional step: rate = K·exp(-Ea/RT)·(1-α)^N·α^M, with N and M fixed or
    /// dropped according to ModelType.
    /// </summary>
    public class IsoArrheniusStep : IsoKineticsWizardStep {
        /// <summary>
        /// Slot in InputParameters that stores the model type as an integer.
        /// </summary>
        private const int iModelInput = 3;
        private IsoArrheniusStep.IsoArrheniusMatrix IsoMat {
            get { return KinMatrix as IsoArrheniusMatrix; }
            set { KinMatrix = value; }
        }

        public IsoArrheniusStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition) {
            ModelType = IsoModelType.AutoCatalyzed;
        }
        /// <summary>
        /// Rebuilds the kinetics matrix to match output parameters, etc.
        /// Isoconversional fits have a different interface for creating and
        /// recalculating the matrix, so this function will throw an exception
        /// if called.
        /// </summary>
        /// <returns></returns>
        public override KineticsMatrix RebuildKineticsMatrix() {
            // Callers must use the overload that takes a ResultsMatrix.
            throw new NotImplementedException(Resources.IsoArrheniusStep_RebuildKineticsMatrix_KamalKineticsStep_RebuildKineticsMatrix___not_valid);
        }

        /// <summary>
        /// Rebuilds the kinetics matrix for isoconversional fits.
        /// </summary>
        /// <param name="rmSrc">the original results matrix.</param>
        /// <returns></returns>
        public KineticsMatrix RebuildKineticsMatrix(ResultsMatrix rmSrc) {
            // The matrix is rebuilt from the last solved outputs, not from the input guesses.
            TAVector solVec = buildSolutionVector();

            IsoArrheniusMatrix newMat = new IsoArrheniusMatrix(this, rmSrc, ConvMin, ConvMax);
            newMat.Recalculate(solVec);
            return newMat;
        }

        // Property accessors for the typed solution vector parameters:
        private double KParam {
            // These indexes come from IsoArrheniusMatrix, not from the form's constants, and the
            // two sets must stay in step.
            get { return _model.Parameters[IsoArrheniusMatrix.iKParam].OutputValue; }
            set { _model.Parameters[IsoArrheniusMatrix.iKParam].Scalar.SetNumericValue(value); }
        }

        private double NParam {
            get { return _model.Parameters[IsoArrheniusMatrix.iNParam].OutputValue; }
            set { _model.Parameters[IsoArrheniusMatrix.iNParam].Scalar.SetNumericValue(value); }
        }

        private double MParam {
            get { return _model.Parameters[IsoArrheniusMatrix.iMParam].OutputValue; }
            set { _model.Parameters[IsoArrheniusMatrix.iMParam].Scalar.SetNumericValue(value); }
        }
        private double EaParam {
            get { return _model.Parameters[IsoArrheniusMatrix.iEaParam].OutputValue; }
            set { _model.Parameters[IsoArrheniusMatrix.iEaParam].Scalar.SetNumericValue(value); }
        }


        public IsoModelType ModelType {
            // Values are stored as int, so the enum order must remain stable for existing
            // settings.
            get { return (IsoModelType)InputParameters[iModelInput].Scalar.GetInt(); }
            set { InputParameters[iModelInput].Scalar.SetValue((int)value); }
        }

        /// <summary>
        /// Given an IsoKineticsSetModel interpret it according to isoarrhenius
        /// models and set the internal ModelType property.
        /// </summary>
        /// <param name="isoModel"></param>
        public void SetIsoKineticsSetModel(IsoKineticsSetModel isoModel) {
            // Values of IsoKineticsSetModel that are not listed here leave ModelType unchanged.
            switch (isoModel) {
                case IsoKineticsSetModel.AutoCatalyzed:
                    ModelType = IsoModelType.AutoCatalyzed;
                    break;
                case IsoKineticsSetModel.NthOrder:
                    ModelType = IsoModelType.NOrder;
                    break;
                case IsoKineticsSetModel.FirstOrder:
                    ModelType = IsoModelType.FirstOrder;
                    break;
                case IsoKineticsSetModel.SecondOrder:
                    ModelType = IsoModelType.SecondOrder;
                    break;
                case IsoKineticsSetModel.ThirdOrder:
                    ModelType = IsoModelType.ThirdOrder;
                    break;
            }
        }

        /// <summary>
        /// We aren't allowed to change the number of analysis parameters, after
        /// the analysis results page has been initialized.  Instead, let's twiddle
        /// the input parameters to keep things valid. 
        /// </summary>
        private void TweakInputParameters() {
            // Parameters are locked rather than removed, so the parameter count stays constant and
            // the solver skips any locked slot.
            switch (ModelType) {
                case IsoModelType.AutoCatalyzed:
                    // The general case is all-inclusive.
                    break;
                case IsoModelType.NOrder:
                    // Reaction order is to be computed...
                    // M is ignored.
                    Parameters[IsoArrheniusMatrix.iMParam].InputValue = 0.0;
                    Parameters[IsoArrheniusMatrix.iMParam].InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
                    break;
                case IsoModelType.FirstOrder:
                case IsoModelType.SecondOrder:
                case IsoModelType.ThirdOrder:
                    // Both N and M are ignored.
                    Parameters[IsoArrheniusMatrix.iNParam].InputValue = setNParam(ModelType);
                    Parameters[IsoArrheniusMatrix.iMParam].InputValue = 0.0;
                    Parameters[IsoArrheniusMatrix.iNParam].InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
                    Parameters[IsoArrheniusMatrix.iMParam].InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
                    break;

            }
        }

        /// <summary>
        /// Maps a fixed-order model to its reaction order; any other type falls back to 1.
        /// </summary>
        private double setNParam(IsoModelType modelType) {
            switch (modelType) {
                case IsoModelType.FirstOrder:
                    return 1.0;
                case IsoModelType.SecondOrder:
                    return 2.0;
                case IsoModelType.ThirdOrder:
                    return 3.0;
                default:
                    return 1.0;
            }
        }
        public override void CreateMatrix() {
            // Must run before the matrix reads the lock states in Initialize.
            TweakInputParameters();

            // For AllData this resets the range to 0..1 before the matrix is cut to that range.
            kineticsRange(((IResultsZoneMain)resultsZone).Matrix, AnalysisThermalVariableConstants.ReactionConversion);
            IsoMat = new IsoArrheniusMatrix(this, ((IResultsZoneMain)resultsZone).Matrix, ConvMin, ConvMax);
            IsoMat.Initialize();
        }
        public override IAnalysisInputParametersForm InputParametersForm {
            get { return inputParametersForm ?? (inputParametersForm = new IsoArrheniusInputParametersForm(_model as IsoArrheniusModel)); }
        }

        internal class IsoArrheniusMatrix : KineticsMatrix {
            internal const int iKParam = 0;
            internal const int iNParam = 1;
            internal const int iMParam = 2;
            internal const int iEaParam = 3;

            private IsoArrheniusStep IsoStep {
                get { return modelStep as IsoArrheniusStep; }
            }
            internal IsoArrheniusMatrix(IsoArrheniusStep step, ResultsMatrix rmSrc, double convMin, double convMax)
                : base(step, rmSrc, convMin, convMax) {
                CalcType = KineticsType.IsoRate;
            }

            internal IsoArrheniusMatrix(TAVector paramVector, int npts, double maxTime, double convMin, double convMax)
                : base(paramVector, npts, maxTime, convMin, convMax) {
            }
            /// <summary>
            /// Initializes an IsoArrheniusModel matrix.  This includes checking each of the
            /// input parameters to see if it is fixed or if it we are letting the solver
            /// optimize it.  
            /// </summary>
            public override void Initialize() {
                // Copies the step's model type into the matrix.
                ModelType = (IsoModelType)IsoStep.InputParameters[iModelInput].Scalar.GetInt();
                calcList.Clear();

                // Only unlocked parameters go into calcList for the solver to vary; locked ones
                // keep their values.
                if (IsoStep.Parameters[iKParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked) {
                    calcList.Add(iKParam);
                    // Starting K is 80% of the largest value in column 2. For example, a maximum
                    // of 0.05 gives 0.04.
                    IsoStep.Parameters[iKParam].InputValue = 0.8 * this[2].Max;
                }

                if (IsoStep.Parameters[iNParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
                    calcList.Add(iNParam);

                if (IsoStep.Parameters[iMParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
                    calcList.Add(iMParam);

                if (IsoStep.Parameters[iEaParam].InputStatus != AnalysisCalculatedParameterInputStatus.Locked) {
                    calcList.Add(iEaParam);
                    // Starting activation energy of 100000, in J/mol to match the gas constant
                    // used below.
                    IsoStep.Parameters[iEaParam].InputValue = 100000.0;
                }

                int c = IsoStep.Parameters.Count;
                // The vector holds every parameter, locked or not, in Parameters order.
                SolutionVector = new TAVector(c);
                for (int i = 0; i < c; i++)
                    SolutionVector[i] = IsoStep.Parameters[i].InputValue;
            }

            public IsoModelType ModelType {
                get;
                set;
            }

            public override bool Solve() {
                // The result of base.Solve is ignored and true is always returned, after the
                // solution is copied into the outputs.
                base.Solve();
                int count = IsoStep.Parameters.Count;
                for (int i = 0; i < count; i++)
                    IsoStep.Parameters[i].OutputValue = SolutionVector[i];
                return true;
            }

            //f(ca,T) = A exp[-E/RT] (1-ca)n caM
            protected override void calcFromSolutionVector() {
                double k = SolutionVector[iKParam];
                double n = SolutionVector[iNParam];
                double m = SolutionVector[iMParam];
                double Ea = SolutionVector[iEaParam];

                // Converts the Celsius average to kelvin. For example, 150 °C becomes 423.15 K.
                double T = modelStep.IsoTemperature + 273.15;
                // Temperature is constant within the fit, so the Arrhenius factor is worked out
                // once outside the loop.
                double kExpTerm = k * Math.Exp(-Ea / (8.31451 * T));
                for (int i = 0; i < RowCount; i++) {
                    double ca = this[i, 1];
                    // Column 4 gets a copy of the conversion.
                    this[i, 4] = ca;

                    // At α ≤ 0 with M nonzero the rate is set to 0, which avoids α^M with a negative M, or a
                    // fractional power of a negative number.
                    double r = ca <= 0.0 && m != 0.0 ? 0.0 : kExpTerm * Math.Pow((1.0 - ca), n) * Math.Pow(ca, m);
                    this[i, 3] = r;
                }

            }

        }  //Class IsoArrheniusMatrix
    } //Class IsoArrheniusStep
} //Namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
