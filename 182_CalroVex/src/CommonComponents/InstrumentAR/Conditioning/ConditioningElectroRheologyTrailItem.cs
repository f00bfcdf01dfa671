using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// The ConditioningElectroRheologyTrailItem class is a Trail Item that provides information about the ElectroRheology stage of the conditioning cycle.
    /// </summary>
    internal class ConditioningElectroRheologyTrailItem : IRunTrailItem
    {
        #region IRunTrailItem

        /// <summary>
        /// Gets the procedure type for the InstrumentAR Conditioning ElectroRheology trail item.
        /// </summary>
        public ProcedureType ProcedureType
        {
            get { return ProcedureType.Conditioning; }
        }

        /// <summary>
        /// Gets the ramp type for the InstrumentAR Conditioning ElectroRheology trail item.
        /// </summary>
        public int RampType
        {
            get { return (int)ControlRampType.ElectroRheology; }
        }

        /// <summary>
        /// Gets the accesssory type for the InstrumentAR Conditioning ElectroRheology trail item.
        /// </summary>
        public int AccessoryType
        {
            get { return (int)Accessories.ArAccessoryType.ElectroRheology; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Add the InstrumentAR Conditioning ElectroRheology variable if it does not already exist in the results matrix.
        /// </summary>
        /// <param name="zone">The results zone that the variables will be added to.</param>
        /// <param name="procedureStep">The procedure step that must allow electro-rheology accessory data.</param>
        /// <returns>True if variables are added.</returns>
        public bool AddVariablesIfRequired(IResultsZone zone, CommonStep.ProcedureStep procedureStep)
        {
            var variablesAdded = false;
            // Both the enabled flag and the step's acceptance of electro-rheology data are
            // required, matching the check in GetAdditionalDataConfigurationVariables.
            if (Enabled && procedureStep.AllowsAccessoryData(Accessories.ArAccessoryType.ElectroRheology))
            {
                foreach (var variable in ElectroRheologyAccessory.AdditionalElectroRheologyVariables)
                {
                    if (!zone.Matrix.ContainsVariable(variable))
                    {
                        zone.Matrix.AddVariable(variable);
                        // A repeated call adds nothing and returns false once every
                        // electro-rheology column exists.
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
        /// <param name="step">The procedure step that must allow electro-rheology accessory data.</param>
        /// <returns>A list of data access codes.</returns>
        public List<Accessories.DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            var list = new List<Accessories.DataConfigurationToVariable>();
            // The configuration list stays empty unless the same enabled and accepts-data
            // conditions hold, so columns and data settings stay in step.
            if (Enabled && step.AllowsAccessoryData(Accessories.ArAccessoryType.ElectroRheology))
            {
                list.AddRange(ElectroRheologyAccessory.VariablesToConfigurationSettings);
            }

            return list;
        }

        /// <summary>
        /// Nothing to do before electro-rheology conditioning step.
        /// </summary>
        /// <param name="step">ConditioningElectroRheologyStep.</param>
        /// <returns>ActualCommsError success.</returns>
        public ActualCommsError BeforeStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Nothing to do after electro-rheology conditioning step.
        /// </summary>
        /// <param name="step">ConditioningElectroRheologyStep.</param>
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
