/*
 * Run-trail entry recorded by the humidity conditioning step. It asks the selected humidity
 * accessory to add its result variables when a later step allows humidity data. It starts any
 * attached HumiditySweep before the first later step that records data, unless the sweep is set to
 * begin at motor start. It also passes each motor command on to the sweep. Its other trail hooks
 * do nothing and return NoError.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Humidity;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Properties = CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    class ConditioningHumidityTrailItem: IRunTrailItem, IMotorTrailItem
    {
        #region Properties

        /// <summary>
        /// This is null when the humidity step was not a sweep or found no humidity accessory.
        /// Every use checks for null.
        /// </summary>
        public HumiditySweep HumiditySweep
        {
            get;
            set;
        }

        public ProcedureType ProcedureType
        {
            get { return ProcedureType.ConditioningStep; }
        }

        public int RampType
        {
            get { return (int)ConditioningTypes.HumidityConditioning; }
        }

        public int AccessoryType
        {
            get { return (int)ArAccessoryType.Humidity; }
        }

        public bool Enabled
        {
            get;
            set;
        }

        #endregion

        #region IRunTrailItem

        public bool AddVariablesIfRequired(CommonComponents.ResultsHandler.IResultsZone zone, ProcedureStep procedureStep)
        {
            bool added = false;

            // Variables are added only when the item is enabled and the step accepts humidity
            // accessory data. The selected accessory decides which variables to add.
            if (Enabled && procedureStep.AllowsAccessoryData(ArAccessoryType.Humidity))
            {
                HumidityAccessory humidityAccessory = procedureStep.Instrument.Accessories.GetSelectedAccessory(ArAccessoryType.Humidity) as HumidityAccessory;
                if (humidityAccessory != null)
                {
                    added = humidityAccessory.AddVariablesIfRequired(zone, procedureStep);
                }
            }

            return added;
        }

        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            // Humidity adds no extra data-configuration variables, so the list is always empty.
            List<DataConfigurationToVariable> result = new List<DataConfigurationToVariable>();

            return result;
        }

        public ActualCommsError BeforeStep(ProcedureStep step)
        {
            // Steps without data, including conditioning steps built on ProcedureNoDataStep, never
            // start the sweep.
            if (step is ProcedureNoDataStep)
            {
                return ActualCommsError.NoError;
            }
            
            ActualCommsError result = ActualCommsError.NoError;

            // The start is left to the motor command path when BeginAtMotorStart is set. This
            // check runs for each qualifying step, so Start may be called more than once in a run.
            if (HumiditySweep != null  && step.ProcedureType != ProcedureType.ConditioningStep &&
                !HumiditySweep.BeginAtMotorStart)
            {
                HumiditySweep.Start();
            }

            return result;
        }

        public ActualCommsError AfterStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError AfterExperiement(IProcedure procedure)
        {
            return ActualCommsError.NoError;
        }

        #endregion

        #region IMotorTrailItem

        /// <summary>
        /// Not used for humidity
        /// </summary>
        /// <param name="zone"></param>
        /// <returns></returns>
        public ActualCommsError BeforeMotorCommandSent(CommonComponents.ResultsHandler.IResultsZone zone)
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError OnMotorCommandSent(CommonComponents.ResultsHandler.IResultsZone zone)
        {
            ActualCommsError result = ActualCommsError.NoError;

            if (HumiditySweep != null)
            {
                // Every motor command is forwarded whether or not BeginAtMotorStart is set, and
                // HumiditySweep handles it.
                HumiditySweep.OnMotorCommandSent();
            }

            return result;
        }

        #endregion
    }
}
