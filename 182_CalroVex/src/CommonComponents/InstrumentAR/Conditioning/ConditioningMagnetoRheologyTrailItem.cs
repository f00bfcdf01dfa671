/*
 * Sends a magneto rheology request taken from the conditioning step once per instance, and also
 * supplies the accessory's extra result and data-configuration variables. Everything is gated by
 * Enabled and, for variables, by the step allowing magneto rheology accessory data. BeforeStep
 * sends the request just before the first data step whose procedure type is not Conditioning, then
 * latches RequestSent so later steps never resend it. AfterStep and AfterExperiement do nothing.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{

    /// <summary>
    /// Sends the conditioning magneto rheology request once, before the first data step that is not a conditioning step.
    /// </summary>
    internal class ConditioningMagnetoRheologyTrailItem : IRunTrailItem
    {
        private ConditioningMagnetoRheologyStep ConditioningStep { get; set; }

        /// <summary>
        /// Set once the request has been sent and never cleared here, so the request goes out at
        /// most once for this instance.
        /// </summary>
        private bool RequestSent { get; set; }
        
        public ConditioningMagnetoRheologyTrailItem(ConditioningMagnetoRheologyStep conditioningStep) 
        {
            ConditioningStep = conditioningStep;
        }
        public ProcedureType ProcedureType => ProcedureType.Conditioning;

        public int RampType => 13;

        public int AccessoryType => (int)ArAccessoryType.MagnetoRheology;
        
        public bool Enabled { get; set; }

        /// <summary>
        /// Adds the magneto rheology variables to the zone when the step allows accessory data
        /// </summary>
        public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
        {
            bool variablesAdded = false;
            if (Enabled && procedureStep.AllowsAccessoryData(ArAccessoryType.MagnetoRheology))
            {
                foreach (var variable in MagnetoRheologyAccessory.AdditionalMagnetoRheologyVariables)
                {
                    // Skips variables the matrix already holds, so the result is true only when at
                    // least one new variable was actually added.
                    if (zone.Matrix.ContainsVariable(variable) == false)
                    {
                        zone.Matrix.AddVariable(variable);
                        variablesAdded = true;
                    }      
                }
            }

            return variablesAdded;
        }
        
        
        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step) 
        {
            List<DataConfigurationToVariable> variablesForDataConfiguration = new();
            if (Enabled && step.AllowsAccessoryData(ArAccessoryType.MagnetoRheology))
            {
                variablesForDataConfiguration.AddRange(MagnetoRheologyAccessory.VariablesToConfigurationSettings);
            }

            return variablesForDataConfiguration;
        }
        
    
        public ActualCommsError BeforeStep(ProcedureStep step)
        {
            // No-data steps return before any checks, so they never trigger or use up the one-time
            // request.
            if (step is ProcedureNoDataStep)
            {
                return ActualCommsError.NoError;
            }
            
            ActualCommsError actualComms = ActualCommsError.NoError;
            // The procedure type test passes over conditioning steps, so the request waits for the
            // first data step of another procedure type. A null conditioning step means nothing is
            // ever sent.
            if (Enabled && ConditioningStep != null && RequestSent == false && step.ProcedureType != ProcedureType)
            {
                MagnetoRheologyRequest request = ConditioningStep.GetRequest();
                actualComms = request.Request();
                // The flag is set even when the request returns an error; that error goes back to
                // the caller and the request is not retried.
                RequestSent = true;
            }
            
            return actualComms;
        }

        public ActualCommsError AfterStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }
    
        public ActualCommsError AfterExperiement(IProcedure procedure)
        {
            return ActualCommsError.NoError;
        }
    }
}
