/*
 * Runs a powder conditioning sample-load step that temporarily changes the instrument's
 * gap-setting motor speeds and puts them back afterwards. SendInitialValues reads the far and near
 * gap-setting velocities and the gap setting method into the three private fields, then sends the
 * procedure gap speed to both velocities. OnStepEnded writes back whichever saved values were
 * actually read, so it relies on SendInitialValues having run first. The remaining members supply
 * the ramp type, data ramp type, procedure type and trim prompt that the base class asks for.
 */
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    internal class PowderConditioningSampleLoadStep : PowderSampleLoadStepBase
    {
        #region Protected Properties

        public override int RampType => 6;

        public override ResultsHandler.InstrumentGeneral.ProcedureType ProcedureType => ResultsHandler.InstrumentGeneral.ProcedureType.Tool;

        /// <summary>
        /// Unlike the fixed RampType, this value is read from the step's scalar pool on every
        /// access.
        /// </summary>
        public override int DataRampType => ((SuperValue)Step.ScalarPool[ScalarIds.DataRampType]).GetInt();

        protected override string TrimSamplePrompt => Properties.Resources.PowderFlowConditioningStepPrompt;
        #endregion

        #region Private Fields
        /// <summary>
        /// NaN here, and int.MaxValue for the closure type, mean the value was never read, so
        /// OnStepEnded skips restoring it.
        /// </summary>
        private double _gapSetFarVelocityBeforeTest = double.NaN;
        private double _gapSetNearVelocityBeforeTest = double.NaN;
        private int _closureTypeBeforeTest = int.MaxValue;
        #endregion

        #region Constructor

        public PowderConditioningSampleLoadStep(ResultsHandler.InstrumentGeneral.IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // Only the constructor that takes an instrument sets this sampling rate; the other
            // constructor leaves whatever the base class sets.
            InitialSamplingRate = 5;
        }

        public PowderConditioningSampleLoadStep(ResultsHandler.InstrumentGeneral.IProcedure stepToRun)
            : base(stepToRun)
        {
        }
        #endregion

        #region Protected Methods

        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError error = base.SendInitialValues();

            // Each read or send runs only while CheckContinue accepts the previous error, so the
            // first failure skips the rest of the chain and is the error returned.
            if (CheckContinue(error))
            {
                error = Instrument.ReadPrmValue(ParameterConstant.MotorVelocityGapSettingFar, CommsRequestFlags.NonQueued,
                    out _gapSetFarVelocityBeforeTest);
            }
            if (CheckContinue(error))
            {
                error = Instrument.ReadPrmValue(ParameterConstant.MotorVelocityGapSettingNear, CommsRequestFlags.NonQueued,
                    out _gapSetNearVelocityBeforeTest);
            }
            if (CheckContinue(error))
            {
                error = Instrument.ReadCnfValue(ConfigurationParameterConstant.GapSettingMethod, CommsRequestFlags.NonQueued,
                    out _closureTypeBeforeTest);
            }
            if (CheckContinue(error))
            {
                // The procedure gap speed is multiplied by 1,000,000 before sending, and the same
                // scaled value is sent to the near velocity next, so both directions move at one
                // speed.
                error = Instrument.SendNewPrmValue(ParameterConstant.MotorVelocityGapSettingFar,
                    ((SuperValue)Step.ScalarPool[ARScalarIds.ARProcedureGapSpeed]).GetDouble() * 1000000,
                    CommsRequestFlags.NonQueued);
            }
            if (CheckContinue(error))
            {
                error = Instrument.SendNewPrmValue(ParameterConstant.MotorVelocityGapSettingNear,
                    ((SuperValue)Step.ScalarPool[ARScalarIds.ARProcedureGapSpeed]).GetDouble() * 1000000,
                    CommsRequestFlags.NonQueued);
            }

            return error;
        }

        protected override void OnStepEnded()
        {
            // The results of the restore sends are ignored, so a failed send does not prevent the
            // remaining values from being restored.
            base.OnStepEnded();

            if(!double.IsNaN(_gapSetFarVelocityBeforeTest))
            {
                Instrument.SendNewPrmValue(ParameterConstant.MotorVelocityGapSettingFar, _gapSetFarVelocityBeforeTest,
                    CommsRequestFlags.NonQueued);
            }
            if (!double.IsNaN(_gapSetNearVelocityBeforeTest))
            {
                Instrument.SendNewPrmValue(ParameterConstant.MotorVelocityGapSettingNear, _gapSetNearVelocityBeforeTest,
                    CommsRequestFlags.NonQueued);
            }
            // The saved gap setting method is restored as well, because the run may have changed
            // the configuration value.
            if(_closureTypeBeforeTest != int.MaxValue)
            {
                Instrument.SendNewCnfValue(ConfigurationParameterConstant.GapSettingMethod, _closureTypeBeforeTest,
                    CommsRequestFlags.NonQueued);
            }
        }

        #endregion
    }
}
