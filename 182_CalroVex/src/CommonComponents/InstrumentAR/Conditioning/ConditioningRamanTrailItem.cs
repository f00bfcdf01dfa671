/*
 * Starts a Raman experiment when the run's motor command is sent, provided the trail item is
 * synchronized and holds a Raman accessory. Every other run trail hook returns NoError without
 * acting.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Raman;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Reports the AutoTrim procedure type with ramp type 28 and is ordered among SlowLast trail
    /// items.
    /// </summary>
    internal class ConditioningRamanTrailItem : IRunTrailItem, IMotorTrailItem, IDisposable
    {
        #region IDisposable interface

        /// <summary>
        /// Empty: the item releases nothing of its own, and the Raman accessory it holds is not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
        #region Implementation of IRunTrailItem

        public ProcedureType ProcedureType
        {
            get { return ProcedureType.AutoTrim; }
        }

        public int RampType { get { return 28; } }

        public int AccessoryType { get { return (int)RunTrailItemType.SlowLast; } }

        public bool Enabled { get; set; }

        /// <summary>
        /// Both values are set only here and decide whether OnMotorCommandSent starts the Raman
        /// experiment.
        /// </summary>
        public ConditioningRamanTrailItem(bool isSynchronized, RamanAccessory raman)
        {
            IsSynchronized = isSynchronized;
            Raman = raman;
        }

        private bool IsSynchronized { get; set; }

        private RamanAccessory Raman { get; set; }

        public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
        {
            return false;
        }

        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            return new List<DataConfigurationToVariable>();
        }

        public ActualCommsError BeforeStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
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

        #region Implementation of IMotorTrailItem

        public ActualCommsError BeforeMotorCommandSent(IResultsZone zone)
        {
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// The Raman start is tied to the motor command having been sent rather than to
        /// BeforeMotorCommandSent, so it begins with the motor; an unsynchronized item or a null
        /// accessory does nothing, and NoError is returned in every case.
        /// </summary>
        public ActualCommsError OnMotorCommandSent(IResultsZone zone)
        {
            ActualCommsError error = ActualCommsError.NoError;
            if (IsSynchronized && Raman != null)
            {
                Raman.StartRamanExperiment();
            }
            return error;
        }
        #endregion
    }
}
