using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// The ConditioningDielectricTrailItem class is a Trail Item that provides information about the Dielectric stage of the conditioning cycle.
    /// </summary>
    internal class ConditioningDielectricTrailItem : IRunTrailItem
    {
        #region IRunTrailItem

        /// <summary>
        /// Gets the procedure type for the InstrumentAR Conditioning Dielectric trail item.
        /// </summary>
        public ProcedureType ProcedureType
        {
            get { return ProcedureType.Conditioning; }
        }

        /// <summary>
        /// Gets the ramp type for the InstrumentAR Conditioning Dielectric trail item.
        /// </summary>
        public int RampType
        {
            get { return (int)ControlRampType.Dielectric; }
        }

        /// <summary>
        /// Gets the accesssory type for the InstrumentAR Conditioning Dielectric trail item.
        /// </summary>
        public int AccessoryType
        {
            get { return (int)Accessories.ArAccessoryType.Dielectric; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Add the InstrumentAR Conditioning Dielectric variable if it does not already exist in the results matrix.
        /// </summary>
        /// <param name="zone">The results zone that the variables will be added to.</param>
        /// <param name="procedureStep">The procedure step that must allow dielectric accessory data.</param>
        /// <returns>True if variables are added.</returns>
        public bool AddVariablesIfRequired(IResultsZone zone, CommonStep.ProcedureStep procedureStep)
        {
            var variablesAdded = false;
            // Columns are added only for an enabled bridge on a step that accepts dielectric
            // accessory data, and existing columns are never added twice.
            if (Enabled && procedureStep.AllowsAccessoryData(Accessories.ArAccessoryType.Dielectric))
            {
                foreach (var variable in DielectricBridgeBase.AdditionalDielectricVariables)
                {
                    if (!zone.Matrix.ContainsVariable(variable))
                    {
                        zone.Matrix.AddVariable(variable);
                        // True is returned when at least one column was newly added, not only when
                        // all of them were.
                        variablesAdded = true;
                    }
                }
            }

            return variablesAdded;
        }

        /// <summary>
        /// Gets the list of data configuration variables.
        /// </summary>
        /// <param name="dataFlags">Unused data config flags, since this configuration item doesn't need to match any data flags.</param>
        /// <param name="step">The unused procedure step.</param>
        /// <returns>A list of data access codes.</returns>
        public List<Accessories.DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            // The dielectric item never contributes data configuration entries; its columns come
            // only from AddVariablesIfRequired.
            return new List<Accessories.DataConfigurationToVariable>();
        }

        /// <summary>
        /// Nothing to do before dielectric conditioning step.
        /// </summary>
        /// <param name="step">ConditioningDielectricStep.</param>
        /// <returns>ActualCommsError success.</returns>
        public ActualCommsError BeforeStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Nothing to do after dielectric conditioning step.
        /// </summary>
        /// <param name="step">ConditioningDielectricStep.</param>
        /// <returns>ActualCommsError success.</returns>
        public ActualCommsError AfterStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Nothing to do after the experiment.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <returns>ActualCommsError success.</returns>
        public ActualCommsError AfterExperiement(IProcedure procedure)
        {
            return ActualCommsError.NoError;
        }

        #endregion
    }
}
