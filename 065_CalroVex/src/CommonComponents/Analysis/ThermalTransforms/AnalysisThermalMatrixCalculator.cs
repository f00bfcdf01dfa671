using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Performs calculations for variables in a Analysis Results Matrix.
    /// </summary>
    public class AnalysisThermalMatrixCalculator : AnalysisResultsMatrixCalculator
    {
        /// <summary>
        /// Constructs a new AnalysisThermalMatrixCalculator
        /// </summary>
        /// <param name="matrix"></param>
        public AnalysisThermalMatrixCalculator(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        /// <summary>
        /// Performs initialization specifically for Thermal calcs
        /// </summary>
        protected override void DoInitializeCalculations()
        {
            // Base initialization must run first, because the variable maps built next depend on
            // the fundamental variables it sets up.
            base.DoInitializeCalculations();

            // Now that the fundamental variables are known, lets lay out all of the variable maps
            PopulateVariableMaps();
        }

        /// <summary>
        /// Determines the standard fundamental variables for thermal data analysis
        /// </summary>
        /// <returns>
        /// A list of <see cref="Guid"/>
        /// </returns>
        protected override List<Guid> GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            // Procedure and ramp type must be resolved before any list is built, and each override
            // here checks that first.
            CheckProcedureAndRampTypeInitialized();

            return  base.GetStandardFundamentalVariables(out storageTypes);
        }

        /// <summary>
        /// Determines the extended fundamental variables for thermal data analysis
        /// </summary>
        /// <returns>
        /// A <see cref="List{Guid}"/>
        /// </returns>
        protected override List<Guid> GetExtendedFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            CheckProcedureAndRampTypeInitialized();

            // Only the two ASTM kinetics ramp types of a Thermal procedure build their own list,
            // with result and storageTypes filled in step. Every other case discards both and lets
            // the base fill storageTypes.
            bool handled = false;
            List<Guid> result = new List<Guid>();
            storageTypes = new List<ValueStorageType>();

            if (ProcedureType == ProcedureType.AnalysisThermal)
            {
                switch ((AnalysisThermalRampType) RampType)
                {
                    case AnalysisThermalRampType.ASTMKinetics:
                    case AnalysisThermalRampType.ASTMKineticsForTesting:
                        AddVariableToList(result, AnalysisThermalVariableConstants.OneOverPeakMaxTemp, storageTypes);
                        handled = true;
                        break;
                }
            }

            return handled ? result : base.GetExtendedFundamentalVariables(out storageTypes);
        }

        /// <summary>
        /// Initializes the standard variables for thermal data analysis.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // Base standard variables come first and the thermal ones are appended. Non-Thermal
            // procedures get nothing extra. Unlisted ramp types, such as ASTMKineticsForTesting,
            // get only the six common entries.
            base.InitializeStandardVariables();

            switch (ProcedureType)
            {
                case ProcedureType.AnalysisThermal:
                    AddStandardVariable(VariableConstants.AnalyzedFileName);
                    AddStandardVariable(VariableConstants.AnalyzedStepName);
                    AddStandardVariable(VariableConstants.RunDateTime);
                    AddStandardVariable(VariableConstants.Name);
                    AddStandardVariable(VariableConstants.HeatingRate);
                    AddStandardVariable(VariableConstants.ThermalSampleSize);
 
                    switch ((AnalysisThermalRampType) RampType)
                    {
                        case AnalysisThermalRampType.IsoKinetics:
                            AddStandardVariable(AnalysisThermalVariableConstants.IsoThermTemperature);
                            AddStandardVariable(AnalysisThermalVariableConstants.NegOneOverIsoTempR);
                            AddStandardVariable(AnalysisThermalVariableConstants.ArrheniusLnK);
                            break;
                        case AnalysisThermalRampType.ASTMKinetics:
                            AddStandardVariable(AnalysisThermalVariableConstants.ConversionTemperature);
                            AddStandardVariable(VariableConstants.OnsetTemperature);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxTemperature);
                            break;
                        case AnalysisThermalRampType.ConversionRamp:
                        case AnalysisThermalRampType.ConversionIso:
                            AddStandardVariable(AnalysisThermalVariableConstants.ReactionTime);
                            AddStandardVariable(AnalysisThermalVariableConstants.ReactionConversion);
                            AddStandardVariable(AnalysisThermalVariableConstants.ReactionUnreacted);
                            AddStandardVariable(AnalysisThermalVariableConstants.ReactionRate);
                            break;
                        case AnalysisThermalRampType.RateConst:
                            AddStandardVariable(VariableConstants.Temperature);
                            AddStandardVariable( AnalysisThermalVariableConstants.RateConstant);
                            AddStandardVariable( AnalysisThermalVariableConstants.HalfLife );
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// This method is used to define all variable maps for the thermal module.
        /// </summary>
        /// <remarks>
        /// This method is not called until the procedure type and ramp type have
        /// been resolved.
        /// </remarks>
        protected override void PopulateVariableMaps()
        {
            // Declares PeakMaxTemperature as the input of OneOverPeakMaxTemp. It is registered
            // before the base maps are built.
            PopulateVariablesRequiredBy(AnalysisThermalVariableConstants.OneOverPeakMaxTemp, new[] { AnalysisVariableConstants.PeakMaxTemperature } );

            base.PopulateVariableMaps();
        }

        /// <summary>
        /// Determine which form of X variable is needed in the ASTM kinetics experiment type. This variable and
        /// the heating rate will end up as X and Y in the graph. There are 3 forms of X possible.
        /// </summary>
        /// <returns></returns>
        private Guid getASTMKineticsXVariable()
        {
            // Onset is used when the zone has no KineticsTempType scalar. A stored value outside
            // the three known cases falls back to PeakMax instead.
            KineticsTempType kineticsTempType = KineticsTempType.Onset;
            if (((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(AnalysisThermalScalarIds.KineticsTempType)) 
                kineticsTempType = (KineticsTempType)((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[AnalysisThermalScalarIds.KineticsTempType]).GetInt();

            switch (kineticsTempType)
            {
                case KineticsTempType.PeakMax:
                    return AnalysisThermalVariableConstants.OneOverPeakMaxTemp;
                case KineticsTempType.Onset:
                    return AnalysisThermalVariableConstants.OneOverOnsetTemp;
                case KineticsTempType.Conversion:
                    return AnalysisThermalVariableConstants.OneOverConversionTemp;
                default:
                    return AnalysisThermalVariableConstants.OneOverPeakMaxTemp;
            }
        }

        /// <summary>
        /// Determine which variables should be graphed by default
        /// </summary>
        /// <returns>
        /// A <see cref="GraphAxisDefaultsCollection"/>
        /// </returns>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            CheckProcedureAndRampTypeInitialized();

            // handled starts true, so a Thermal procedure with a listed ramp type keeps the
            // collection built here. Only the default case hands over to the base, which replaces
            // the whole collection.
            bool handled = true;
            GraphAxisDefaultsCollection variables = new GraphAxisDefaultsCollection();

            if (ProcedureType == ProcedureType.AnalysisThermal)
            {
                switch ((AnalysisThermalRampType) RampType)
                {
                    case AnalysisThermalRampType.ASTMKinetics:
                        // Slot 0 takes the reciprocal temperature chosen by the KineticsTempType
                        // scalar. Slot 1 is never filled by this method.
                        variables.AddVariable(0, getASTMKineticsXVariable());
                        variables.AddVariable(2, AnalysisThermalVariableConstants.LogHeatingRate );
                        break;
                    case AnalysisThermalRampType.IsoKinetics:
                        variables.AddVariable(0, AnalysisThermalVariableConstants.NegOneOverIsoTempR );
                        variables.AddVariable(2, AnalysisThermalVariableConstants.ArrheniusLnK );
                        // Isothermal kinetics may have a second rate curve
						if ( Matrix.ContainsVariable(AnalysisThermalVariableConstants.ArrheniusLnK1))
						{
							// The second curve goes in slot 3 only when the matrix holds
							// ArrheniusLnK1, so the default graph never names a missing variable.
							variables.AddVariable(3, AnalysisThermalVariableConstants.ArrheniusLnK1);
						}

                        break;
                    case AnalysisThermalRampType.ConversionRamp:
                    {
                        variables.AddVariable(0, AnalysisThermalVariableConstants.ReactionTime);
                        variables.AddVariable(2, AnalysisThermalVariableConstants.ReactionConversion );
                        variables.AddVariable(3, VariableConstants.Temperature);
                        break;
                    }
                    case AnalysisThermalRampType.ConversionIso:
                    {
                        variables.AddVariable(0, AnalysisThermalVariableConstants.ReactionTime );
                        variables.AddVariable(2, AnalysisThermalVariableConstants.ReactionConversion );
                        break;
                    }
                    case AnalysisThermalRampType.RateConst:
                    {
                        variables.AddVariable(0, VariableConstants.Temperature);
                        variables.AddVariable(2, AnalysisThermalVariableConstants.RateConstant);
                        variables.SetScaleType(2, AxisScaleTypes.Log);
                        variables.AddVariable(3, AnalysisThermalVariableConstants.HalfLife );
                        variables.SetScaleType(3, AxisScaleTypes.Log);
                        break;
                    }
                    default:
                        handled = false;
                        break;
                }
            }

            if( !handled )
                variables = base.GetDefaultGraphVariables();

            return variables;
        }

        /// <summary>
        /// Determine which variable should be listed on the Analysis results by default.
        /// </summary>
        /// <returns>
        /// A <see cref="List{Guid}"/>
        /// </returns>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            CheckProcedureAndRampTypeInitialized();

            bool handled = true;
            List<Guid> variables = new List<Guid>();

            if (ProcedureType == ProcedureType.AnalysisThermal)
            {
                // File name is always first. For listed ramp types, step name and name are always
                // last.
                variables.Add(VariableConstants.AnalyzedFileName);

                switch ((AnalysisThermalRampType) RampType)
                {
                    case AnalysisThermalRampType.ASTMKinetics:
                        variables.Add(VariableConstants.HeatingRate);
                        variables.Add(AnalysisThermalVariableConstants.LogHeatingRate);
                        variables.Add(AnalysisVariableConstants.PeakMaxTemperature);
                        variables.Add(VariableConstants.OnsetTemperature);
                        break;
                    case AnalysisThermalRampType.IsoKinetics:
                        variables.Add(AnalysisThermalVariableConstants.IsoThermTemperature);
                        variables.Add(AnalysisThermalVariableConstants.ArrheniusLnK);
                        variables.Add(AnalysisThermalVariableConstants.IsoKin_K);
                        break;
                    case AnalysisThermalRampType.ConversionRamp:
                    case AnalysisThermalRampType.ConversionIso:
                        variables.Add(AnalysisThermalVariableConstants.ReactionTime);
                        variables.Add(AnalysisThermalVariableConstants.ReactionConversion);
                        variables.Add(VariableConstants.Temperature);
                        break;
                    case AnalysisThermalRampType.RateConst:
                        variables.Add(VariableConstants.Temperature);
                        variables.Add(AnalysisThermalVariableConstants.RateConstant);
                        variables.Add(AnalysisThermalVariableConstants.HalfLife);
                        break;
                    default:
                        handled = false;
                        break;
                }

                variables.Add( VariableConstants.AnalyzedStepName );
                variables.Add(VariableConstants.Name);
            }

            // For an unlisted ramp type the base list replaces everything added above, including
            // the file, step and name entries.
            if (!handled)
                variables = base.GetDefaultSpreadsheetVariables();

            return variables;
        }

        /// <summary>
        /// Performs the calculation for a variable value
        /// </summary>
        /// <param name="variableIndex">The variable index.</param>
        /// <param name="pointNumber">The point number.</param>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            Guid variableId = Matrix.GetVariable(variableIndex);

            ForwardCalculation handler;
            // Registered handlers are tried first, so once a variable is in the dictionary it
            // skips the checks below.
            if (ForwardCalculations.TryGetValue(variableId, out handler))
            {
                handler(variableIndex, pointNumber);
            }
            else if (variableId == AnalysisThermalVariableConstants.OneOverPeakMaxTemp ) 
            {
                // adding to the forward calc map prevents even checking if we need to do this calculation
                CalcOneOverPeakMax(variableIndex, pointNumber);
                // Add is reached only after TryGetValue failed, so it never meets a duplicate key.
                // Later points for this variable take the dictionary path.
                ForwardCalculations.Add(variableId, CalcOneOverPeakMax);
            }
            else
            {
                base.CalcValue(variableIndex, pointNumber);
            }
        }

        /// <summary>
        /// Back calculate from a value
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <param name="pointNumber">The point number.</param>
        protected override void CalcFromValue(Guid variableId, int pointNumber)
        {
            if (variableId == AnalysisThermalVariableConstants.OneOverPeakMaxTemp)
            {
                // Back-calculation writes the derived PeakMaxTemperature and activates only the
                // current column.
                CalcFromOneOverPeakMax(pointNumber);
            }
            else
            {
                base.CalcFromValue(variableId, pointNumber);
            }
        }

        /// <summary>
        /// Calculate the one over peak max temperature value
        /// </summary>
        /// <param name="variableIndex"></param>
        /// <param name="pointNumber"></param>
        private void CalcOneOverPeakMax(int variableIndex, int pointNumber)
        {
            double peak = Matrix.GetDouble(AnalysisVariableConstants.PeakMaxTemperature, pointNumber);
            // Example: a peak of 100 gives 1 / 373.15. A peak of exactly -273.15 divides by
            // zero and yields infinity, not an exception.
            double oneoverpeak = 1 / (273.15 + peak);

            RegisterResult(variableIndex, pointNumber, oneoverpeak);
        }

        /// <summary>
        /// Calculate the peak max temperature based on the provided one over peak max value
        /// </summary>
        /// <param name="pointNumber"></param>
        private void CalcFromOneOverPeakMax(int pointNumber)
        {
            double oneoverpeak = InputValue.GetDouble();
            // This is the inverse of CalcOneOverPeakMax: peak = 1 / value - 273.15, so 1 / 373.15 gives
            // back 100. An input of 0 gives infinity.
            double peak = (1 / oneoverpeak) - 273.15;
            Matrix.SetValue(AnalysisVariableConstants.PeakMaxTemperature, pointNumber, peak, ActivateColumn.Yes, FromExperiment);
        }
    }
}
