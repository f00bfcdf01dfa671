/*
 * Supplies the TGA-specific variable lists and graph defaults for building a results matrix, by
 * overriding hooks of ResultsMatrixCalculatorThermal. Each list override calls the base
 * implementation first and then appends its own variables, so base entries keep their place ahead
 * of these. GetDefaultGraphVariables reads the ProcedureType and RampType state held by the base,
 * and hands back to the base when no case here applies. IsSuppressedEngineeringVariable decides
 * per call from the current MainApp user level, so its answer can change if that level changes.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosRuboTGA
{
    /// <summary>
    /// This class is used to create the results matrix and variable list for Quatalix TGA results file
    /// </summary>
    public class ResultsMatrixCalculatorRuboTga : ResultsMatrixCalculatorThermal
    {
        /// <summary>
        /// Constructor of the ResultsMatrixCalculatorRubo class.
        /// </summary>
        /// <param name="matrix">The empty results matrix to use in initialization.</param>
        public ResultsMatrixCalculatorRuboTga(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        /// <summary>
        /// This method returns the fundamental variables from the standard variables list.
        /// </summary>
        /// <param name="storageTypes">is this going to be stored?</param>
        /// <returns>A list of the fundamental variables.</returns>
        protected override List<System.Guid> GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            // The base fills both the GUID list and the out storageTypes list; storageTypes is
            // then passed to every AddVariableToList call below along with the GUID list it
            // belongs to.
            List<System.Guid> fundamentalVariables = base.GetStandardFundamentalVariables(out storageTypes);

            // Appended after the base entries, so the order of the result is base variables, then
            // time, weight and pressure.
            AddVariableToList(fundamentalVariables, VariableConstants.ExperimentTimeSeconds, storageTypes);

            AddVariableToList(fundamentalVariables, ThermalVariableConstants.Weight, storageTypes);
            AddVariableToList(fundamentalVariables, ThermalVariableConstants.Pressure, storageTypes);

            return fundamentalVariables;
        }

        /// <summary>
        /// This method initializes the standard variables
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // Base entries are added first; everything below is appended in the order written.
            base.InitializeStandardVariables();
            StandardVariables.Add(VariableConstants.StandardDeviationOfCurrentSignal);
            StandardVariables.Add(VariableConstants.Temperature);
            StandardVariables.Add(VariableConstants.MFC1Flow);
            StandardVariables.Add(VariableConstants.MFC2Flow);
            StandardVariables.Add(VariableConstants.MFC3Flow);
            StandardVariables.Add(VariableConstants.MFC4Flow);
            StandardVariables.Add(VariableConstants.PressureInlet1);
            StandardVariables.Add(VariableConstants.PressureInlet2);
            StandardVariables.Add(VariableConstants.PressureInertgasInlet);
            StandardVariables.Add(VariableConstants.PressureInletMFC1);
            // Pressure and Weight are also appended to the fundamental variables in
            // GetStandardFundamentalVariables.
            StandardVariables.Add(ThermalVariableConstants.Pressure);
            StandardVariables.Add(ThermalVariableConstants.Weight);
            StandardVariables.Add(VariableConstants.StdDevOfPressure);
            StandardVariables.Add(VariableConstants.StdDevOfSetpointPressure);
            StandardVariables.Add(VariableConstants.StdDevOfTemperatureSample);
            StandardVariables.Add(VariableConstants.StdDevOfSetpointTemperatureSample);
            StandardVariables.Add(VariableConstants.BuoyancyCorrectedWeight);
            StandardVariables.Add(VariableConstants.BuoyancyCorrectedWeightPercent);
            // These water-vapour and condenser variables are bound to signals 56 to 58, 67 and 68,
            // which only PopulateSignalToVariableDictionary7500 registers.
            StandardVariables.Add(VariableConstants.IdH2OFlowSetpoint);
            StandardVariables.Add(VariableConstants.IdH2OFlow);
            StandardVariables.Add(VariableConstants.IdH2OConcentration);
            StandardVariables.Add(VariableConstants.IdCondenserEmptying);
            StandardVariables.Add(VariableConstants.IdCondenserLevel);
        }

        /// <summary>
        /// This method just checks if the variable should be suppressed in the results file for Engineering variables
        /// </summary>
        /// <param name="variable">The variable GUID to evaluate.</param>
        /// <returns>Returns true if this variable should be suppressed for the results file.</returns>
        public override bool IsSuppressedEngineeringVariable(System.Guid variable)
        {
            // Starts false, so Developer, Factory and Manufacturing users never have a variable
            // suppressed.
            bool EngineeringVariableSuppressed = false;
            // All three comparisons must hold, so any other user level reaches the list check; for
            // example, a Developer asking about CurrentTEC1 gets false.
            if (MainApp.App.UserLevel != CalroVex.Utils.UserLevels.Developer &&
                MainApp.App.UserLevel != CalroVex.Utils.UserLevels.Factory &&
                MainApp.App.UserLevel != CalroVex.Utils.UserLevels.Manufacturing)
            {
                // The list is rebuilt on each call that passes the user-level check; several
                // entries, such as CMeasureT1 and the valve states V8 to V10, are variables that
                // the signal dictionary binds to instrument signals.
                List<System.Guid> suppressedVariables = new List<System.Guid>()
                {
                    VariableConstants.CMeasureT1,
                    VariableConstants.CMeasureT2,
                    VariableConstants.CurrentTEC1,
                    VariableConstants.CurrentTEC2,
                    VariableConstants.WeightSignalRAW,
                    VariableConstants.VoltageCPS,
                    VariableConstants.CurrentCPS,
                    VariableConstants.PWMPowerOutletToCurieCoil,
                    VariableConstants.CurieCoilVoltage,
                    VariableConstants.MFC1PowerOut,
                    VariableConstants.MFC2PowerOut,
                    VariableConstants.MFC3PowerOut,
                    VariableConstants.MFC4PowerOut,
                    VariableConstants.ValveStateV8,
                    VariableConstants.ValveStateV9,
                    VariableConstants.ValveStateV10,
                    VariableConstants.IdEvaporatorVoltage,
                    VariableConstants.IdEvaporatorCurrent,
                    VariableConstants.IdFlangeHeaterVoltage,
                    VariableConstants.IdFlangeHeaterCurrent
                };

                // A GUID not in the list leaves the result false whatever the user level.
                if (suppressedVariables.Contains(variable))
                {
                    EngineeringVariableSuppressed = true;
                }
            }
            return EngineeringVariableSuppressed;
        }

        /// <summary>
        /// This method gets the default graph variables depending on the procedure type
        /// </summary>
        /// <returns>Returns the list of graph axis information with defaults.</returns>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // ProcedureType and RampType must be set before the switch reads them.
            CheckProcedureAndRampTypeInitialized();

            // Stays false for any other procedure, and for CalTemperature with a ramp type other
            // than 2, so those cases get the base defaults.
            bool handled = false;
            GraphAxisDefaultsCollection variables = new GraphAxisDefaultsCollection();
            switch (ProcedureType)
            {
                case ProcedureType.CalTemperature:
                    switch (RampType)
                    {
                        // Only ramp type 2 plots Temperature on X1 against the raw temperature
                        // signal on Y1.
                        case 2:
                            variables.AddVariable(GraphAxisDefaultsCollection.X1,
                                                  VariableConstants.Temperature);
                            variables.AddVariable(GraphAxisDefaultsCollection.Y1,
                                                  VariableConstants.TemperatureRawSignal);
                            handled = true;
                            break;
                    }
                    break;
                // CalWeight uses time against weight whatever the ramp type.
                case ProcedureType.CalWeight:
                    variables.AddVariable(GraphAxisDefaultsCollection.X1,
                                          VariableConstants.ExperimentTimeSeconds);
                    variables.AddVariable(GraphAxisDefaultsCollection.Y1,
                                          ThermalVariableConstants.Weight);
                    handled = true;
                    break;
            }

            // In the unhandled case the empty collection built above is discarded and not
            // returned.
            if (!handled)
            {
                return base.GetDefaultGraphVariables();
            }

            return variables;
        }
    }
}
