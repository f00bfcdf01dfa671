using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    ///     Handle flow stress sweeps.
    /// </summary>
    internal class FlowStressSweep : FlowSweepHandler
    {
        public FlowStressSweep(FlowSweepStep step) : base(step)
        {
        }

        /// <summary>
        ///     Calculate and send value corresponding to pointNumber.
        /// </summary>
        /// <param name="pointNumber"> The point number </param>
        /// <returns> Returns the CommsError returns from the request to set the value. </returns>
        /// <remarks> This function does not wait for the instrument to send a status back (it doesn't poll) because we poll GetStatus later / independently. </remarks>
        public override ActualCommsError SendPointValue(int pointNumber)
        {
            return SendTorque(GetPointValue(pointNumber));
        }

        /// <summary>
        ///     Calculate value corresponding to pointNumber.
        /// </summary>
        /// <param name="pointNumber"> The point number </param>
        /// <returns> The value to send. </returns>
        public override double GetPointValue(int pointNumber)
        {
            // Discrete sweeps read each point from a stored list, so no ramp calculation or point
            // count applies.
            if (SweepType == FlowSweepType.Discrete)
            {
                return GetDiscreteTorque(pointNumber);
            }

            // Linear and logarithmic sweeps share one ramp formula; only the Log flag changes the
            // spacing between StartValue and EndValue over FullPointCount points.
            return CommonStep.BaseRamp.CalculateRampValue(SweepType ==
                                                          FlowSweepType.Log,
                StartValue,
                EndValue,
                pointNumber,
                FullPointCount, true);
        }

        /// <summary>
        ///     Sends the new torque values.
        /// </summary>
        /// <returns> Ths comms error returend from the SetTorque command. </returns>
        /// <remarks> This function does not wait for the instrument to send a status back (it doesn't poll) because we poll GetStatus later / independently. </remarks>
        public ActualCommsError SendTorque(double value)
        {
            // Recorded before sending, so it holds the requested torque even when SetTorque
            // returns an error.
            CurrentControlledValue = value;
            // DoNotWaitForCompleteStatus returns as soon as the request is sent; status is polled
            // separately, so success here does not mean the motor has reached the torque.
            return Instrument.MotorControlInternal.SetTorque(value, CommsRequestFlags.DoNotWaitForCompleteStatus);
        }

        /// <summary>
        ///     Calculate torque for discrete sweeps.
        /// </summary>
        /// <param name="index"> The point index. </param>
        /// <returns> Return the torque for discrete sweeps. </returns>
        protected double GetDiscreteTorque(int index)
        {
            // Torque lists are sent as stored, while stress lists go through StressToTorque
            // because the motor is always commanded in torque.
            return FlowStep.Controlling == ControlledFlowVariable.Torque ?
                Step.GetParameter(RheologyScalarIds.ProcedureDiscreteTorques, index)
                // Discrete stress.
                : Instrument.StressToTorque(Step.GetParameter(RheologyScalarIds.ProcedureDiscreteStresses, index));
        }
    }
}
