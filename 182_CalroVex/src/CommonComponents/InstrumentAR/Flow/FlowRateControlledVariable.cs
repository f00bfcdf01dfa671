using System;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Defines the instrument settings and control for the when the instrument
    /// is controlling by steady-state rate (versus steady state stress) during
    /// a flow ramp procedure.
    /// </summary>
    internal class FlowRateControlledVariable : FlowControlledVariable
    {
        /// <summary>
        /// Holds the instrument command for ramping by rate.
        /// </summary>
        private const string RampSpeedCommand = "RAMPSPEED";

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowRateControlledVariable"/> class.
        /// </summary>
        /// <param name="step">Supplies the Ramp Step that owns this controlled variable
        /// information.</param>
        public FlowRateControlledVariable(FlowStep step) : base(step)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="FlowRateControlledVariable"/> class from being created.
        /// </summary>
        protected FlowRateControlledVariable()
        {
        }

        /// <summary>
        /// Gets or sets whether we've already sent the motor mode during
        /// this cycle.  This is tracked here during steps/repeats because
        /// the MotorMode is configured differently when we have to send
        /// MAX instead of ACTIVE, e.g. the balance command.
        /// </summary>
        public bool MotorModeAlreadySent { get; set; }

        /// <summary>
        /// Sends our initial values to the instrument.
        /// </summary>
        /// <returns>Any error, or no error if all values were sent properly.</returns>
        public override ActualCommsError SendInitialValues()
        {
            // When MotorModeAlreadySent is set, the motor mode is not sent again, because the
            // balance path has already sent MAX.
            ActualCommsError commandError = ActualCommsError.NoError;
            if (!this.MotorModeAlreadySent)
            {
                // If we are doing a Hail Mary, then we will already have sent
                // the MAX instead of ACTIVE, since we are about to run a balance.
                commandError = this.Step.SendMotorMode();
            }

            if (this.Step.CheckContinue(commandError))
            {
                // The start velocity is applied only if sending the motor mode succeeded or was
                // skipped.
                commandError = this.SetVelocityInstrumentUnits(this.Step.ActualStartValue);
            }
            return commandError;
        }

        /// <summary>
        /// Sets the current velocity, expecting the
        /// <paramref name="value"/> in Instrument Units.
        /// </summary>
        /// <param name="value">Supplies the velocity in Instrument Units.</param>
        /// <returns>A command error.</returns>
        public ActualCommsError SetVelocityInstrumentUnits(double value)
        {
            // Save the MotorMode before the balance, because we'll need to send
            // SETMOTOR and set the MotorMode back.
            ActualCommsError commandError = this.Step.BeforeMotorCommandSent();
            // No velocity is sent if the pre-command step fails. The send time is recorded just
            // before the command.
            if (this.Step.CheckContinue(commandError))
            {
                this.TimeSetValueSent = DateTime.UtcNow;
                // OnMotorCommandSent receives the SetVelocity result and returns the final error,
                // so a failed send is passed through it.
                commandError = this.Step.Instrument.MotorControlInternal.SetVelocity(
                    value, CommsRequestFlags.BinaryCommand);

                // This updates the step.MotorMode and resets any Hail Mary parameters.
                commandError = this.Step.OnMotorCommandSent(commandError);
            }
            return commandError;
        }

        /// <summary>
        /// Starts the ramp based on this instance's initial and final values,
        /// and the <see cref="Step"/>'s RampMode.
        /// </summary>
        /// <returns>An error string, or no error.</returns>
        public override ActualCommsError StartRamp()
        {
            // The ramp runs from ActualStartValue to ActualEndValue in the step's RampMode, so any
            // inherited start value must already be set by this point.
            ActualCommsError commandError = this.Step.BeforeMotorCommandSent();
            if (this.Step.CheckContinue(commandError))
            {
                commandError = this.Step.SendRampCommand(RampSpeedCommand,
                    this.Step.ActualStartValue, this.Step.ActualEndValue, this.Step.RampMode);
                // This resets any Hail Mary parameters.
                commandError = this.Step.OnMotorCommandSent(commandError);
            }
            return commandError;
        }
    }
}
