/*
 * Drives a velocity-based flow sweep. Each point's value is either a discrete procedure entry or a
 * ramp value between StartValue and EndValue. That value is sent to the motor as the velocity
 * set-point and is also stored as the current controlled value.
 */
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    internal class FlowRateSweep : FlowSweepHandler
    {
        public FlowRateSweep(FlowSweepStep step) : base(step) { }

        public override ActualCommsError SendPointValue(int pointNumber)
        {
            return SendVelocity(GetPointValue(pointNumber));
        }

        public override double GetPointValue(int pointNumber)
        {
            if (SweepType == FlowSweepType.Discrete)
            {
                return GetDiscreteVelocity(pointNumber);
            }

            // Any non-discrete sweep uses the ramp calculation, in log form when SweepType is Log
            // and in linear form otherwise.
            return BaseRamp.CalculateRampValue(SweepType == FlowSweepType.Log, StartValue, EndValue,
                pointNumber, FullPointCount, true);
        }

        public ActualCommsError SendVelocity(double value)
        {
            // Recorded before the send, so the value is kept even when the motor call returns an
            // error.
            CurrentControlledValue = value;
            return Step.Instrument.MotorControlInternal.SetVelocity(value, CommsRequestFlags.ImportantCheckError);
        }

        protected double GetDiscreteVelocity(int index)
        {
            // When velocity is the controlled variable, the discrete list already holds
            // velocities. Otherwise the list is read as shear rates and converted.
            if (FlowStep.Controlling == ControlledFlowVariable.Velocity)
            {
                return Step.GetParameter(RheologyScalarIds.ProcedureDiscreteAngularVelocities, index);
            }
            
            CommsReply<GapValue> reply = Instrument.ReadGap();
            ActualCommsError error = reply.CommsError;
            
            if (Step.CheckContinue(error))
            {
                return Instrument.ShearRateToVelocity
                    (Step.GetParameter(RheologyScalarIds.ProcedureDiscreteShearRates, index), reply.Value);
            }
            // If CheckContinue rejects the gap read, the conversion falls back to the overload
            // that takes no gap value.
            return Instrument.ShearRateToVelocity
                (Step.GetParameter(RheologyScalarIds.ProcedureDiscreteShearRates, index));
        }
    }
}
