/*
 * Base for oscillation modes whose set quantity is torque or stress. It converts between the
 * entered units and the instrument's torque units and sends the result as the oscillation torque.
 * The last torque requested is kept in _requiredTorque. CheckOscillatoryTorqueResultValue compares
 * measured torque against it, scaled for harmonics, so a set call must come before results are
 * checked. Stress conversions that need the current gap read it from the instrument, and a failed
 * gap read is returned before anything is sent.
 */
using System;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// StressControlledVariableBase
    /// </summary>
    internal abstract class StressControlledVariable : OscillationControlledVariable
    {
        #region Private Data Members
        /// <summary>
        /// private data member
        /// </summary>
        private double _requiredTorque;
        #endregion

        #region Construction
        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <param name="step"></param>
        protected StressControlledVariable(OscillationStep step)
            : base(step)
        {
        }

        protected StressControlledVariable()
        {
        }
        #endregion

        #region IOscillationType Members
        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override ActualCommsError SetAmplitudeInstrumentUnits(double value)
        {
            // The reference is recorded before sending, so it changes even when the send is
            // skipped or fails.
            _requiredTorque = value;
            ActualCommsError error = Step.BeforeMotorCommandSent();
            // The torque command is only sent when the step agrees to continue after
            // BeforeMotorCommandSent. Otherwise that error is returned as is.
            if (Step.CheckContinue(error))
            {
                error = Step.Instrument.SendNewValue("SET OTORQUE", value, CommsRequestFlags.Typical);
                error = Step.OnMotorCommandSent(error);
            }

            return error;
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override ActualCommsError SetAmplitudeEnteredUnits(double value)
        {
            ControlledOscillationVariable controlleVariable = Step.Controlling;

            // Only the first two controlling-variable values are accepted here. The checks in the
            // two GetDiscreteAmplitude methods below apply the same range.
            CheckParameter.ForOutOfRange((int)controlleVariable, 0, 1, null);

            double convertedValue = value;
            // Stress needs a live gap reading to convert to torque. Torque values are passed
            // straight through.
            if (controlleVariable == ControlledOscillationVariable.Stress)
            {
                CommsReply<GapValue> reply = Step.ReadGap();
                if (reply.IsNoError)
                {
                    convertedValue = ArInstrumentConversion.StressToTorque(value, reply.Value, Step.Instrument);
                }
                else
                {
                    return reply.CommsError;
                }
            }

            return SetAmplitudeInstrumentUnits(convertedValue);
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override double GetDiscreteAmplitude(int index)
        {
            ControlledOscillationVariable controleVariable = Step.Controlling;

            CheckParameter.ForOutOfRange((int)controleVariable, 0, 1, null);

            // Chooses between the discrete torque list and the discrete stress list at the given
            // index, returning the value in entered units.
            return Step.GetParameter((int)controleVariable == (int)ControlledOscillationVariable.Torque ? RheologyScalarIds.ProcedureDiscreteOscillatoryTorques : RheologyScalarIds.ProcedureDiscreteOscillatoryStresses, index);
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override double GetDiscreteAmplitudeInstrumentUnits(int index)
        {
            ControlledOscillationVariable controleVariable = Step.Controlling;

            CheckParameter.ForOutOfRange((int)controleVariable, 0, 1, null);

            // Converts stress with the overload that takes no gap, unlike
            // SetAmplitudeEnteredUnits, which reads the gap first.
            double value = (int) controleVariable == (int) ControlledOscillationVariable.Torque ?
                           Step.GetParameter(RheologyScalarIds.ProcedureDiscreteOscillatoryTorques, index) :
                           ArInstrumentConversion.StressToTorque(Step.GetParameter(RheologyScalarIds.ProcedureDiscreteOscillatoryStresses, index), Step.Instrument);

            return value;
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <param name="displacement"></param>
        /// <param name="gap"></param>
        /// <returns></returns>
        public override ResultsValueStoredFlags CheckDisplacementResultValue(double displacement, GapValue gap)
        {
            // Always reports Normal, because displacement is the response in these modes and is
            // never checked against a target.
            return ResultsValueStoredFlags.Normal;
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <param name="torque"></param>
        /// <param name="harmonicNumber"></param>
        /// <param name="harmonicProfile"></param>
        /// <returns></returns>
        public override ResultsValueStoredFlags CheckOscillatoryTorqueResultValue(double torque, int harmonicNumber, HarmonicProfile harmonicProfile)
        {
            // The fundamental is compared against the full required torque. Harmonic n uses the
            // profile's ratio at index n-1. For example, a required 100 with a ratio of 0.5 for
            // harmonic 2 expects 50.
            double harmonicMagnitude = 1.0;
            if (harmonicNumber > 0)
            {
                harmonicMagnitude = harmonicProfile.GetNonZeroHarmonicRatio(harmonicNumber - 1);
            }

            double tolerance = Step.Instrument.ExperimentOptionsInternal.OscillationOptions.TorqueTolerance;
            ResultsValueStoredFlags flag = TestValueLimits.CheckValuePercentDifference(torque, _requiredTorque * harmonicMagnitude, tolerance, ResultsValueStoredFlags.BelowTolerance);

            return flag;
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <returns></returns>
        public override double GetAmplitudeInstrumentUnits()
        {
            // The getters below map the step's torque and stress parameter pairs to the current
            // controlling variable.
            return GetAmplitudeInstrumentUnits(RheologyScalarIds.ProcedureOscillatoryTorque, RheologyScalarIds.ProcedureOscillatoryStress);
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <returns></returns>
        public override double GetEndAmplitudeInstrumentUnits()
        {
            return GetAmplitudeInstrumentUnits(RheologyScalarIds.ProcedureEndOscillatoryTorque, RheologyScalarIds.ProcedureEndOscillatoryStress);
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <returns></returns>
        public override double GetAmplitudeEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(RheologyScalarIds.ProcedureOscillatoryTorque, RheologyScalarIds.ProcedureOscillatoryStress);
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <returns></returns>
        public override double GetEndAmplitudeEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(RheologyScalarIds.ProcedureEndOscillatoryTorque, RheologyScalarIds.ProcedureEndOscillatoryStress);
        }

        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <returns></returns>
        public override double GetAmplitudeIncrementEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(RheologyScalarIds.ProcedureOscillatoryTorqueIncrement, RheologyScalarIds.ProcedureOscillatoryStressIncrement);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// StressControlledVariableBase
        /// </summary>
        /// <param name="idTorque"></param>
        /// <param name="idStress"></param>
        /// <returns></returns>
        protected ActualCommsError SetTorque(Guid idTorque, Guid idStress)
        {
            ControlledOscillationVariable controlleVariable = Step.Controlling;
            
            double convertedValue;

            if (controlleVariable == ControlledOscillationVariable.Torque)
            {
                convertedValue = Step.GetParameter(idTorque);
            }
            else
            {
                convertedValue = Step.GetParameter(idStress);

                CommsReply<GapValue> reply = Step.ReadGap();
                if (reply.IsNoError)
                {
                    convertedValue = ArInstrumentConversion.StressToTorque(convertedValue, reply.Value, Step.Instrument);
                }
                else
                {
                    return reply.CommsError;
                }
            }

            _requiredTorque = convertedValue;

            return SetAmplitudeInstrumentUnits(convertedValue);
        }

        /// <summary>
        /// Returns NaN for any controlling variable other than Torque or Stress. Stress is
        /// converted without reading the gap.
        /// </summary>
        private double GetAmplitudeInstrumentUnits(Guid idTorque, Guid idStress)
        {
            ControlledOscillationVariable controlleVariable = Step.Controlling;

            double value = double.NaN;
            
            if (controlleVariable == ControlledOscillationVariable.Torque)
            {
                value = Step.GetParameter(idTorque);
            }
            else if (controlleVariable == ControlledOscillationVariable.Stress)
            {
                value = Step.GetParameter(idStress);
                value = ArInstrumentConversion.StressToTorque(value, Step.Instrument);
            }

            return value;
        }

        /// <summary>
        /// Returns the raw parameter with no unit conversion, or NaN for other controlling
        /// variables.
        /// </summary>
        private double GetAmplitudeEnteredUnits(Guid idTorque, Guid idStress)
        {
            ControlledOscillationVariable controlleVariable = Step.Controlling;

            double value = double.NaN;
            
            switch (controlleVariable)
            {
                case ControlledOscillationVariable.Torque:
                    value = Step.GetParameter(idTorque);
                    break;
                    
                case ControlledOscillationVariable.Stress:
                    value = Step.GetParameter(idStress);
                    break;
            }

            return value;
        }
        #endregion
    }
}
