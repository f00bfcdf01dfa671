using System;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// A step controlling stress.
    /// </summary>
    internal class FlowStressControlledVariable : FlowControlledVariable
    {
        public FlowStressControlledVariable(FlowStep step) : base(step)
        {
        }

        protected FlowStressControlledVariable()
        {
        }

        /// <summary>
        ///     Write initial values to the instrument.
        /// </summary>
        public override ActualCommsError SendInitialValues()
        {
            return SetTorqueInstrumentUnits(Step.ActualStartValue);
        }

        public ActualCommsError SetTorqueInstrumentUnits(double value)
        {
            // BeforeMotorCommandSent polls first; a stop request can arrive during that poll, so
            // CheckContinue must come after it.
            var reult = Step.BeforeMotorCommandSent();

            if (Step.CheckContinue(reult))
            {
                // The timestamp is taken after the poll so time spent polling is not counted
                // against the new set value.
                TimeSetValueSent =
                    DateTime.UtcNow; // Must be after BeforeMotorCommandSent because it does a poll first

                reult = Step.Instrument.MotorControlInternal.SetTorque(value, CommsRequestFlags.DoNotWaitForCompleteStatus);
                // OnMotorCommandSent receives the SetTorque result and its return value replaces
                // it as the method's result.
                reult = Step.OnMotorCommandSent(reult);
            }

            return reult;
        }

        /// <summary>
        /// Send the ramp step command to start the ramp.
        /// </summary>
        public override ActualCommsError StartRamp()
        {
            var result = Step.BeforeMotorCommandSent();

            // BECAREFUL: we have to check the stop request after polling for progress/status because we could stop while polling
            if (Step.CheckContinue(result))
            {
                // The ramp runs from ActualStartValue to ActualEndValue in RampMode; the start is
                // the same value SendInitialValues sets.
                result = Step.SendRampCommand("RAMPTORQUE", Step.ActualStartValue,
                    Step.ActualEndValue,
                    Step.RampMode);

                result = Step.OnMotorCommandSent(result);
            }

            return result;
        }
    }
}
