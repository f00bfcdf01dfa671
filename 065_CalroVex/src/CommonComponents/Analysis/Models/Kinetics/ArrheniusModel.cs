/*
 * Provides two wizard steps for kinetics analysis. ArrheniusModel creates ArrheniusStep, which
 * fits a straight line to column 1 against column 0 and derives the pre-exponential factor and a
 * temperature range from that fit. During initialization it reads reaction-order and
 * reaction-model inputs from the zone and rejects NaN or infinite ln k values. It also keeps any
 * ln k1 column so that DoAnalysis can queue a second Arrhenius analysis on it.
 * TGAKineticsConversionLevelStep performs no fitting. Instead, it reads up to five conversion
 * levels and writes one horizontal three-point line per nonzero level into the output data.
 */
using System;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class ArrheniusModel : AnalysisModel
    {
        public ArrheniusModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new ArrheniusStep(this, stepDefinition);
        }
    }

    /// <summary>
    /// Conversion levels occupy InputParameters 0 to MaxConvLevelCount - 1. A zero level means the
    /// slot is unused.
    /// </summary>
    public class TGAKineticsConversionLevelStep : WizardStep
    {
        public const int MaxConvLevelCount = 5;
        public TGAKineticsConversionLevelStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            EditingDisabled = true;
            ForceArrows = true;
        }

        protected override void DoAnalysis()
        {
            // *** Generating a theoretical curve based on the calculated(from inputParameters)
            // *** end points for each conversion level involves writing points directly
            // *** into outputMatrix in GenerateTheoreticalCurve as if it were an output matrix.
            // *** Therefore DoAnalysis is a do-nothing method for this model
        }

        /// <summary>
        /// Only input-value labels can be visible, and only for nonzero levels. Zero levels are
        /// suppressed so unused slots produce no label text.
        /// </summary>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            if (type != AnalysisParameterType.InputValue)
            {
                labelIndex = 0;
                suppressText = true;
                return false;
            }
            labelIndex = index;
            suppressText = InputParameters[index].Value.IsZeroish();
            return !suppressText;
        }
        /// <summary>
        /// Sets the theoretical values based on template selection
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            // Get each value for the IDs of the template properties (store in ActualLevels property)
            // For each that is greater than 0, draw a line from that point on the X axis (lowest temp)
            var tgaConversionLevelCount = 0;
            // Zero levels are skipped without using up an output slot, so the lines are packed
            // into OutputData in order. Output matrices beyond the number of lines written are
            // left as they are.
            for (int convLevelIndex = 0; convLevelIndex < MaxConvLevelCount; convLevelIndex++)
            {
                if (InputParameters[convLevelIndex].Value.IsZeroish()) continue;

                AnalysisMatrix line;
                // Converts a conversion fraction to a percentage remaining. For example, level
                // 0.25 gives lineY = 75.
                double lineY = (1 - InputParameters[convLevelIndex].Value) * 100;

                //Code to generate the output matrix (of 3 rows) differently depending on input source
                //Use the output matrix if it already exists
                if (tgaConversionLevelCount < MatrixInputData.OutputData.Count)
                {
                    line = MatrixInputData.OutputData[tgaConversionLevelCount];
                    line.RowCount = 3;
                }
                else // Create an output matrix if there isn't one
                {
                    line = new AnalysisMatrix(3, 2);
                    MatrixInputData.OutputData.Add(line);
                }

                // The x values span the two cursor end points, with the midpoint in the middle
                // row. For example, end points 300 and 500 give x = 300, 400 and 500, each at the
                // same lineY.
                line[0, 0] = GetEndPointX(0);
                line[2, 0] = GetEndPointX(1);
                line[1, 0] = (line[0, 0] + line[2, 0]) / 2.0;
                line[0, 1] = lineY;
                line[1, 1] = lineY;
                line[2, 1] = lineY;

                tgaConversionLevelCount++;
            }
        }

        protected override void AddLimitCurves()
        {
        }

        internal override int LabelCount
        {
            get
            {
                // Trims only trailing zero levels. For example, {0.1, 0.5, 0, 0, 0} gives 2, while
                // {0.1, 0, 0.5, 0, 0} gives 3 because the inner zero is kept.
                int index = MaxConvLevelCount;
                while (index > 0 && InputParameters[index - 1].Value == 0) index--;
                return index;
            }
        }

        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            if (zone.File.ScalarPool.ContainsScalar(AnalysisThermalScalarIds.TGAConversionLevels))
            {
                Scalar scalar = zone.File.ScalarPool.GetScalar(AnalysisThermalScalarIds.TGAConversionLevels);
                // Copies at most MaxConvLevelCount values. Slots beyond the scalar's count keep
                // their existing values.
                for (int i = 0; i < scalar.Count && i < MaxConvLevelCount; i++)
                {
                    InputParameters[i].Value = (scalar.GetDouble(i));
                }
            }
            // The y variable is taken from column 1 of the zone matrix before base initialization
            // runs.
            MatrixInputData.Variables[1] = zone.Matrix.GetVariable(1);
            LabelVisibility.UseSingleLabel = false; //Set this always false for Templates 
            return base.BespokeInitializationPrologue(zone, variables);
        }
    }



    /// <summary>
    /// Calculates the Arrhenius model for a set of thermal data.
    /// Y=m*X+b where b=ln(r0) and X=1eK converted from Temperature.
    /// </summary>
    public class ArrheniusStep : WizardStep, IHasKinetics
    {
        /// <summary>
        /// The read-only IHasKinetics view. Activation energy comes from fitted slot iEa, the
        /// pre-exponential factor and temperatures from output slots, and the reaction inputs from
        /// input slots. Every setter throws.
        /// </summary>
        public double ActivationEnergy
        {
            get { return Parameters[iEa].OutputValue; }
            set { throw new NotSupportedException(); }
        }
        public double PreExpFactor
        {
            get { return OutputParameters[iPreExp].Value; }
            set { throw new NotSupportedException(); }
        }
        public double TempMin
        {
            get { return OutputParameters[iTempMin].Value; }
            set { throw new NotSupportedException(); }
        }
        public double TempMax
        {
            get { return OutputParameters[iTempMax].Value; }
            set { throw new NotSupportedException(); }
        }
        public double ReactionOrderN
        {
            get { return InputParameters[iRxnFactorN].Value; }
            set { throw new NotSupportedException(); }
        }
        public double ReactionOrderM
        {
            get { return InputParameters[iRxnFactorM].Value; }
            set { throw new NotSupportedException(); }
        }
        public ReactionModel ReactionModel
        {
            get { return (ReactionModel)(int)InputParameters[iRxnModel].Value; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Indexes into InputParameters.
        /// </summary>
        public const int iRxnFactorN = 0;
        public const int iRxnFactorM = 1;
        public const int iRxnModel = 2;

        /// <summary>
        /// Indexes into the fitted Parameters. iLnPreExp and iPreExp are both 1 but address
        /// different collections.
        /// </summary>
        public const int iEa = 0;
        public const int iLnPreExp = 1;

        /// <summary>
        /// Indexes into OutputParameters.
        /// </summary>
        public const int iPreExp = 1;
        public const int iTempMax = 2;
        public const int iTempMin = 3;

        /// <summary>
        /// Set only when the zone has an ArrheniusLnK1 column. It is cleared at each initialization
        /// and consumed by DoAnalysis.
        /// </summary>
        private TAVector _lnK1 = null;

        public ArrheniusStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        #region ModelAnalysis Members

        /// <summary>
        /// Start values come from a linear regression of column 1 on column 0 and are applied only
        /// to parameters left free. The slope seeds activation energy and the intercept seeds ln of
        /// the pre-exponential factor.
        /// </summary>
        protected override void GuessStartParameters()
        {
            Statistics stats = new Statistics(matrix, 0, 1);
            if (Parameters[iEa].IsFree)
            {
                Parameters[iEa].OutputValue = stats.Slope;
            }
            if (Parameters[iLnPreExp].IsFree)
            {
                Parameters[iLnPreExp].OutputValue = stats.Intercept;
            }
        }

        #endregion

        protected override void DoAnalysis()
        {
            base.DoAnalysis();

            //If k1 exists, we kick off an additional analysis to create Kamal Models
            if (_lnK1 != null)
            {
                // A new Arrhenius model is built from this step's input data. Its y variable and
                // column 1 are replaced by ln k1, and it is queued only if the copy succeeds.
                var _newModel = AnalysisManager.Instance.Create(AnalysisModels.Arrhenius);
                _newModel.IsQueued = true;
                if (_newModel.Step.CopyInputDataFrom(this, true, true))
                {
                    _newModel.Step.MatrixInputData.Variables[1] = AnalysisThermalVariableConstants.ArrheniusLnK1;
                    _newModel.Step.MatrixInputData.InputData[0].CopyColumnFrom(1, _lnK1);
                    this.QueuedAnalyses.Add(new QueuedAnalysis(_newModel, false, false));
                }                                  
            }
        }

        protected override void PostAnalysis()
        {
            // For example, a fitted ln value of 2 gives a pre-exponential factor of about 7.389.
            OutputParameters[iPreExp].Value = Math.Exp(Parameters[iLnPreExp].OutputValue);
            // The minimum of column 0 produces TempMin and the maximum produces TempMax, through
            // the fixed conversion below.
            double tempEndPoint0 = matrix[0].Min;
            double tempEndPoint1 = matrix[0].Max;
            OutputParameters[iTempMax].Value = -0.12027166964739955 / tempEndPoint1 - 273.15;
            OutputParameters[iTempMin].Value = -0.12027166964739955 / tempEndPoint0 - 273.15;
            base.PostAnalysis();
        }

        /// <summary>
        /// Reads the reaction model inputs from the zone and validates the rate constants.
        /// </summary>
        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            // Clearing first keeps a vector from an earlier initialization from queuing a second
            // analysis.
            _lnK1 = null;
            //We stop right away because if there are main errors, they are more important and the rest of this check is area we're possibly already not passed as its attempting to do calculations below
            if (_model.Errors.Count > 0) return true;

            StringBuilder sb = new StringBuilder();
            // Defaults (zero orders, no reaction model) apply when the zone lacks the matching
            // scalar or column. Orders are taken as column means.
            InputParameters[iRxnFactorN].Value = 0;
            InputParameters[iRxnFactorM].Value = 0;
            InputParameters[iRxnModel].Value = (int)ReactionModel.None;
            if (zone.ScalarPool.ContainsScalar(AnalysisThermalScalarIds.ArrheniusReactionModel))
            {
                InputParameters[iRxnModel].Value = zone.ScalarPool.GetScalar(AnalysisThermalScalarIds.ArrheniusReactionModel).GetInt();
            }
            if (zone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.IsoKin_N))
            {
                InputParameters[iRxnFactorN].Value = zone.Matrix.GetMean(AnalysisThermalVariableConstants.IsoKin_N);
            }
            if (zone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.IsoKin_M))
            {
                InputParameters[iRxnFactorM].Value = zone.Matrix.GetMean(AnalysisThermalVariableConstants.IsoKin_M);
            }

            if (zone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.ArrheniusLnK1))
            {
                // The copy stops at the first invalid value after adding one message. The vector
                // stays non-null, but the added error makes this method return false.
                _lnK1 = new TAVector(zone.Matrix.PointCount);
                for (int i = 0; i < zone.Matrix.PointCount; i++)
                {
                    _lnK1[i] = zone.Matrix.GetDouble(AnalysisThermalVariableConstants.ArrheniusLnK1, i);
                    if (!LnKValueValid(_lnK1[i]))
                    {
                        sb.AppendLine(Properties.Resources.ArrheniusKamalK1Invalid);
                        break;
                    }
                }
            }

            // Only the first invalid ln k value is reported. Avrami and Malkin use the half-time
            // message template; every other model, including none, uses the rate-constant
            // template.
            if (zone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.ArrheniusLnK))
            {
                for (int i = 0; i < zone.Matrix.PointCount; i++)
                {
                    if (!LnKValueValid(zone.Matrix.GetDouble(AnalysisThermalVariableConstants.ArrheniusLnK, i)))
                    {
                        switch ((ReactionModel)(int)InputParameters[iRxnModel].Value)
                        {
                            case ReactionModel.AutoCatalyzed:                                
                                sb.AppendLine(string.Format(Properties.Resources.ArrheniusRateConstInvalidTemplate, Properties.Resources.KineticsModelAutocatalyzed));
                                break;
                            case ReactionModel.Avrami:                                
                                sb.AppendLine(string.Format(Properties.Resources.ArrheniusHalfTimeInvalidTemplate, Properties.Resources.KineticsModelAvrami));
                                break;
                            case ReactionModel.Kamal:                                
                                sb.AppendLine(string.Format(Properties.Resources.ArrheniusRateConstInvalidTemplate, Properties.Resources.KineticsModelKamal));
                                break;
                            case ReactionModel.Malkin:                                
                                sb.AppendLine(string.Format(Properties.Resources.ArrheniusHalfTimeInvalidTemplate, Properties.Resources.KineticsModelMalkin));
                                break;
                            default:                                
                                sb.AppendLine(string.Format(Properties.Resources.ArrheniusRateConstInvalidTemplate, Properties.Resources.KineticsModelNthOrder));
                                break;
                        }
                        break;
                    }
                }
            }            

            if (sb.Length > 0)
            {                
                // All collected messages are combined into one trimmed StepCalculationError.
                _model.Errors.Add(AnalysisErrorType.StepCalculationError, sb.ToString().Trim());                
            }

            return _model.Errors.Count == 0;
        }

        /// <summary>
        /// Rejects NaN and both infinities; any finite value, including zero and negatives, passes.
        /// </summary>
        private bool LnKValueValid(double val)
        {
            return !Double.IsNaN(val) && !Double.IsInfinity(val) && !Double.IsNegativeInfinity(val);
        }
    }
}
