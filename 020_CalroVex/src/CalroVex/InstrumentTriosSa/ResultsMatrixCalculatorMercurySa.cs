/*
 * Supplies the sorption-analyzer side of the thermal results-matrix calculator. It orders analysis
 * models, decides which variables count as standard, computes a few derived weight variables point
 * by point, and chooses default graph axes and spreadsheet columns from the procedure type and
 * ramp type. Per-point requests arrive through CalcValue, which sends each one to a private
 * calculator and stores that calculator in ForwardCalculations, so later points of the same
 * variable skip the checks. PopulateInstrumentVariablesRequiredBy declares the chain WeightPercent
 * to WeightChangePercent to MoistureContent that those calculators read from the matrix. Whatever
 * is not handled here is passed to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.MercuryCommonTestService;
using CalroVex.ThermalCommon;
using static CalroVex.CommonComponents.General.DoubleRange;
using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.SAStandardRampType;
using VariableConstants = CalroVex.CommonComponents.Variables.VariableConstants;
using CalroVex.Mercury.General;

namespace CalroVex.InstrumentTriosSa
{
    /// <summary>
    /// Thermal instrument specific part of the results matrix.
    /// </summary>
    class ResultsMatrixCalculatorMercurySa : ResultsMatrixCalculatorThermal
    {
        /// <summary>
        /// A new list is built on every read, so a caller that changes the returned list does not
        /// affect later reads. The position of each model in the list gives its place in the
        /// preferred order.
        /// </summary>
        protected override List<Guid> AnalysisModelPreferredOrder
        {
            get
            {
                return new List<Guid>()
                {
                    AnalysisModels.TGAReset,
                    AnalysisModels.TGASignalChange,
                    AnalysisModels.SignalChange,
                    AnalysisModels.SignalMin,
                    AnalysisModels.SignalMax,
                    AnalysisModels.SABET,
                    AnalysisModels.SAGAB,
                    AnalysisModels.SALangmuir,
                    AnalysisModels.SAHenry,
                    AnalysisModels.SADLP,
                    AnalysisModels.SASorptionKinetics,
                    AnalysisModels.Statistics,
                    AnalysisModels.TGAWeight,
                    AnalysisModels.TGAWeightLoss,
                    AnalysisModels.SAWeightChangeGain,
                    AnalysisModels.CurveYatX,
                    AnalysisModels.StraightLine,
                    AnalysisModels.Onset2,
                    AnalysisModels.Endset2,
                    AnalysisModels.TGAResidue,
                    AnalysisModels.Exponential,
                    AnalysisModels.PowerLaw,
                    AnalysisModels.StepTransition,
                    AnalysisModels.PeakMax,
                    AnalysisModels.RunningIntegral
                };
            }
        }

        #region Constructors & Factory

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="matrix"></param>
        public ResultsMatrixCalculatorMercurySa(ResultsMatrix matrix)
            : base(matrix)
        { }
        /// <summary>
        /// Only the isothermal and mid-range isothermal ramp types add anything: raw sample
        /// temperature on the bottom axis and heat-flow delta-T on the right. Any other ramp type
        /// leaves defaultsList as it was passed in. Entries are added to the existing collection;
        /// nothing in it is cleared or replaced.
        /// </summary>
        protected override void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList)
        {
             //isothermals
            if (rampTypeIn == (int)SAStandardRampType.Isothermal || rampTypeIn == (int)SAStandardRampType.MidRangeIsothermal)
            {
                defaultsList.AddVariable(GraphAxisPosition.Bottom, ThermalVariableConstants.SampleTempRawC);
                defaultsList.AddVariable(GraphAxisPosition.Right, ThermalVariableConstants.HeatFlowDeltaTUV);
            }
        }
        public override bool IsStandardVariable( Guid variable )
        { 
            // Whatever the base class accepts stays standard, so this override can only add
            // variables to the standard set, never remove them.
            var isStandard = base.IsStandardVariable(variable); 

            if (isStandard)
                return true;

            // Only the MTGA activation energy gets the extra check. It stays false when the zone's
            // file is not a ResultsFileMercury or has no test object, and becomes true only if
            // some procedure segment is of type ExperimentPlus.
            if (variable != ThermalVariableConstants.MTGA_ActivationEnergykJ) return false;

            // MTGA activation energy is only available when the test contains an ExperimentPlus segment
            if ((Matrix.Zone.File as ResultsFileMercury)?.TestObject != null)
                isStandard = (Matrix.Zone.File as ResultsFileMercury).TestObject.Procedure.Segments.Any(x => x.Type == CalroVex.MercuryCommonTestService.Enums.SegmentType.ExperimentPlus);
            return isStandard;
        }

        #endregion

        #region Calculated Variables

        /// <summary>
        /// These dependencies match what the calculators read: CalcWeightChangePercent reads
        /// WeightPercent and CalcMoistureContent reads WeightChangePercent. A new derived variable
        /// that reads another variable needs a matching line here.
        /// </summary>
        protected override void PopulateInstrumentVariablesRequiredBy()
        {
            PopulateVariablesRequiredBy(ThermalVariableConstants.WeightChangePercent, new[] { ThermalVariableConstants.WeightPercent });
            PopulateVariablesRequiredBy(ThermalVariableConstants.MoistureContent, new[] { ThermalVariableConstants.WeightChangePercent });
        }

        /// <summary>
        /// The first point of a matched variable is computed directly and then its calculator is
        /// added to ForwardCalculations. From then on the TryGetValue branch handles every other
        /// point of that variable with a single lookup.
        /// </summary>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            var variable = Matrix.GetVariable(variableIndex);
            ForwardCalculation calc = null;
            if (ForwardCalculations.TryGetValue(variable, out calc))
            {
                calc(variableIndex, pointNumber);
                return;
            }
            // The normalized-weight map is checked before the fixed variables below, so a variable
            // that is in the map always uses CalcNormalizedWeightValue.
            if (_normalizedWeight.ContainsKey(variable))
            {
                CalcNormalizedWeightValue(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcNormalizedWeightValue);
                return;
            }

            if (variable == ThermalVariableConstants.WeightChangePercent)
            {
                CalcWeightChangePercent(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcWeightChangePercent);
                return;
            }

            if (variable == ThermalVariableConstants.MoistureContent)
            {
                CalcMoistureContent(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcMoistureContent);
                return;
            }
            // Variables not matched here go to the base calculation and are not cached by this
            // override.
            base.CalcValue(variableIndex, pointNumber);
        }
        /// <summary>
        /// The value is 100 + 100 * (raw - sampleSize) / |sampleSize|. For a 10 mg sample read as
        /// 9.5 mg: 100 + 100 * (-0.5) / 10 = 95. With a positive sample size this equals raw /
        /// sampleSize * 100. When IsValueZero reports the sample size as zero, the point gets NaN
        /// instead of a division by zero.
        /// </summary>
        private void CalcNormalizedWeightValue(int variableIndex, int pointNumber)
        {
            var variable = Matrix.GetVariable(variableIndex);
            // The map gives the raw matrix variable that each normalized variable is derived from.
            var sourceVariable = _normalizedWeight[variable];
            var rawValue = Matrix.GetDouble(sourceVariable, pointNumber);
            var denominator = SampleSize;
            if (IsValueZero(denominator) == false)
                RegisterResult(variableIndex, pointNumber, 100 + 100 * (rawValue - denominator) / Math.Abs(denominator));
            else
                RegisterResult(variableIndex, pointNumber, double.NaN);
        }
        /// <summary>
        /// The weight-change percentage is divided by 100, so a change of -5 % gives a moisture
        /// content of -0.05.
        /// </summary>
        private void CalcMoistureContent(int variableIndex, int pointNumber)
        {
            var weightChange = Matrix.GetDouble(ThermalVariableConstants.WeightChangePercent, pointNumber);
            RegisterResult(variableIndex, pointNumber, weightChange / 100);
        }
        /// <summary>
        /// Gives the difference from the starting weight: a weight of 95 % gives -5, and 112 %
        /// gives 12.
        /// </summary>
        private void CalcWeightChangePercent(int variableIndex, int pointNumber)
        {
            var weightpercent = Matrix.GetDouble(ThermalVariableConstants.WeightPercent, pointNumber);
            RegisterResult(variableIndex, pointNumber, weightpercent - 100);
        }

        #endregion

        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Called before the switch reads ProcedureType and RampType.
            CheckProcedureAndRampTypeInitialized();

            bool rampFound = true;
            GraphAxisDefaultsCollection defaultList = new GraphAxisDefaultsCollection();

            switch (ProcedureType)
            {
                case ProcedureType.DynamicSorption:
                    {
                        // RampType is stored as a number and cast to SAStandardRampType here. Each
                        // pair of case labels below shares one set of axes.
                        switch ((SAStandardRampType)RampType)
                        {
                            case IsothermalRamp:
                            case HumidityRamp:  // same as IsothermalRamp
                                defaultList.AddVariable(GraphAxisPosition.Bottom, ThermalVariableConstants.IdHumiditySetting_PercentRH);
                                defaultList.AddVariable(GraphAxisPosition.Right, ThermalVariableConstants.WeightPercent);
                                break;
                            case NonIsothermalRamp:
                            case TemperatureRamp:  // same as NonIsothermalRamp
                                defaultList.AddVariable(GraphAxisPosition.Bottom, VariableConstants.ExperimentTimeSeconds);
                                defaultList.AddVariable(GraphAxisPosition.Right, ThermalVariableConstants.WeightPercent);
                                break;

                            // The constant-rate modes plot time against weight percent, as the
                            // temperature ramp does. They also put the humidity setting on a
                            // second left axis.
                            case ConstantRateOfMassAdsorption:
                            case ConstantRateOfMassDesorption:
                            case MidRangeCM_MA:
                                defaultList.AddVariable(GraphAxisPosition.Bottom, VariableConstants.ExperimentTimeSeconds);
                                defaultList.AddVariable(GraphAxisPosition.Right, ThermalVariableConstants.WeightPercent);
                                defaultList.AddVariable(GraphAxisPosition.Second_Left, ThermalVariableConstants.IdHumiditySetting_PercentRH);
                                break;

                            // Under DynamicSorption, a ramp type not listed adds no axes.
                            // rampFound stays true, so an empty collection is returned instead of
                            // the base defaults.
                            default:
                                break;
                        }
                        break;
                    }
                // The humidity and contamination procedures plot weight change percent on the
                // right, not weight percent, whatever the ramp type.
                case ProcedureType.DynamicHumidityConcentration:
                    {
                        defaultList.AddVariable(GraphAxisPosition.Bottom, ThermalVariableConstants.IdHumiditySetting_PercentRH);
                        defaultList.AddVariable(GraphAxisPosition.Right, ThermalVariableConstants.WeightChangePercent);
                        break;
                    }
                case ProcedureType.DynamicContamination:
                    {
                        defaultList.AddVariable(GraphAxisPosition.Bottom, ThermalVariableConstants.IdGas4Conc_percent);//4 is contamination gas
                        defaultList.AddVariable(GraphAxisPosition.Right, ThermalVariableConstants.WeightChangePercent);
                        break;
                    }
                // Only procedure types not handled above fall back to the base defaults.
                default:
                    rampFound = false;
                    break;
            }

            if (!rampFound)
            {
                return base.GetDefaultGraphVariables();
            }
            else
            {
                return defaultList;
            }
        }
        /// <summary>
        /// Only DynamicSorption gets its own column list. For any other procedure the base list is
        /// returned, and the experiment-time entry made here is dropped.
        /// </summary>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            var rampFound = true;
            // Experiment time is always the first column of the sorption list.
            var defaultList = new List<Guid>() { VariableConstants.ExperimentTimeSeconds };

            if (ProcedureType == ProcedureType.DynamicSorption)
            {
                defaultList.Add(ThermalVariableConstants.IdWeightPercentDerivativeByPercentRHDerivative);
                defaultList.Add(ThermalVariableConstants.MoistureContent);
                defaultList.Add(ThermalVariableConstants.IdReferenceSensirionHumidity_RH);
                defaultList.Add(ThermalVariableConstants.IdHumiditySetting_PercentRH);
                defaultList.Add(ThermalVariableConstants.IdSampleSensirionHumidity_RH);
                defaultList.Add(ThermalVariableConstants.IdSetPointTemperature_C);
                defaultList.Add(VariableConstants.Temperature);
                defaultList.Add(VariableConstants.TimeSeconds);
                defaultList.Add(ThermalVariableConstants.IdWeightFilteredUntared_mg);
                defaultList.Add(ThermalVariableConstants.Weight);
                defaultList.Add(ThermalVariableConstants.WeightPercent);
                defaultList.Add(ThermalVariableConstants.WeightChangePercent);
            }
            else
            {
                rampFound = false;
            }

            if (!rampFound)
            {
                return base.GetDefaultSpreadsheetVariables();
            }
            else
            {
                return defaultList;
            }
        }

        /// <summary>
        /// Instruement standard variables.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // Replaces any earlier list with eight variables: experiment time, temperature, weight
            // percent, weight, humidity setting, set-point temperature and the gas 3 and gas 4
            // concentrations.
            StandardVariables = 
                new List<Guid>() { VariableConstants.ExperimentTimeSeconds };
            StandardVariables.Add( VariableConstants.Temperature );
            StandardVariables.Add( ThermalVariableConstants.WeightPercent );
            StandardVariables.Add( ThermalVariableConstants.Weight );
            StandardVariables.Add( ThermalVariableConstants.IdHumiditySetting_PercentRH );
            StandardVariables.Add( ThermalVariableConstants.IdSetPointTemperature_C );
            StandardVariables.Add( ThermalVariableConstants.IdGas3Conc_percent );
            StandardVariables.Add( ThermalVariableConstants.IdGas4Conc_percent );
        }
    }
}
