/*
 * Static helpers rewrite single scalars in a procedure step's bucket from the G2 encoding to the
 * G3 one. Each helper checks the step's oscillation, other or step ramp type and leaves the bucket
 * alone for types it does not list. Every helper reads and writes bucket entries in place through
 * SuperValue or ValueList casts, so the scalars it touches must already be in the bucket. Every
 * helper returns true, so a failure can only show up as an exception from a bucket access, a cast
 * or a lookup. Several helpers swap, toggle or halve values in place, so calling one twice on the
 * same bucket gives a different result than calling it once.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres;


namespace AresG2ToG3ProcedureConverter.ProcedureTypeConverters
{
    static class ScalarConverters
    {
        /// <summary>
        /// Members take the G2 integer codes in declaration order: PtPerSec 0, SecPerPt 1, Points
        /// 2. The stored int is cast straight to this enum.
        /// </summary>
        private enum SamplingRateG2
        {
            PtPerSec,
            SecPerPt,
            Points
        }
        /// <summary>
        /// G3 codes in declaration order are SecPerPt 0, Points 1 and Maximize 2. No G2 code maps
        /// to Maximize.
        /// </summary>
        private enum SamplingRateG3
        {
            SecPerPt,
            Points,
            Maximize
        }
        /// <summary>
        /// Both G2 rate forms collapse to G3 SecPerPt. A stored G2 code outside 0 to 2 has no
        /// entry, so the dictionary lookup in HandleSamplingRate throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<SamplingRateG2, SamplingRateG3> _sampleXref = new Dictionary<SamplingRateG2, SamplingRateG3>
        {
            { SamplingRateG2.PtPerSec, SamplingRateG3.SecPerPt},
            { SamplingRateG2.SecPerPt, SamplingRateG3.SecPerPt},
            { SamplingRateG2.Points, SamplingRateG3.Points},
        };
        /// <summary>
        /// Only TemperatureRamp, Frequency and Time ramps are touched; all other ramp types
        /// pass through unchanged.
        /// </summary>
        internal static bool HandleSamplingRate(OscillationRampType rampType, ScalarBucket sb)
        {
            if ((rampType == OscillationRampType.TemperatureRamp) ||
                (rampType == OscillationRampType.Frequency) ||
                (rampType == OscillationRampType.Time))
            {
                 // The stored int is read as a G2 code here and overwritten below with the G3
                 // code. G2 Points (2) therefore becomes G3 Points (1).
                 SamplingRateG2 g2Rate = (SamplingRateG2)((SuperValue)sb[RheologyScalarIds.ProcedureSamplingRateType]).GetInt();
                // Points per second becomes seconds per point by taking the reciprocal: 4 samples
                // per second gives 0.25 seconds per sample. A zero or negative rate writes 0
                // rather than dividing.
                if (g2Rate == SamplingRateG2.PtPerSec)
                {
                    double oldVal = ((SuperValue)sb[RheologyScalarIds.ProcedureSamplesPerSecond]).GetNumericValue();
                    ((SuperValue)sb[RheologyScalarIds.ProcedureSecondsPerSample]).SetNumericValue(oldVal > 0.0 ? 1.0 / oldVal : 0);
                }
                ((SuperValue)sb[RheologyScalarIds.ProcedureSamplingRateType]).SetValue((int)_sampleXref[g2Rate]);
            }
            return true;
        }
        internal static bool HandleAmplitudeVariable(OscillationRampType rampType, ScalarBucket sb)
        {
            // Only TimeTrace steps have controlled-variable codes 2 and 3 exchanged, and every
            // other code is kept. A second call restores the original value.
            if (rampType == OscillationRampType.TimeTrace)
            {
                int val = ((SuperValue)sb[RheologyScalarIds.ProcedureOscillationControlledVariable]).GetInt();
                if (val == 2)
                    ((SuperValue)sb[RheologyScalarIds.ProcedureOscillationControlledVariable]).SetValue(3);
                else if (val == 3)
                     ((SuperValue)sb[RheologyScalarIds.ProcedureOscillationControlledVariable]).SetValue(2);
            }
            return true;
        }
        /// <summary>
        /// Copies the shear oscillation settings into the matching axial scalars, grouped by which
        /// ramp types carry each parameter. The controlled variable and the discrete lists are read
        /// with GetInt, so fractional list values are truncated; the amounts keep their fractions.
        /// </summary>
        internal static bool HandleOscillationAxialControlledVariable(OscillationRampType rampType, ScalarBucket sb)
        {
            // For these seven ramp types, the controlled variable and the base strain and
            // strain-percent amounts are mirrored into the axial scalars. This overwrites whatever
            // the axial scalars held. The shear scalars are only read.
            if ((rampType == OscillationRampType.Amplitude) || 
                (rampType == OscillationRampType.TemperatureRamp) ||
                (rampType == OscillationRampType.Frequency) ||
                (rampType == OscillationRampType.Time) ||
                (rampType == OscillationRampType.TimeTrace) ||
                (rampType == OscillationRampType.TemperatureSweep) ||
                (rampType == OscillationRampType.FastRamp))
            {                 
                ((SuperValue)sb[TartScalarIds.ProcedureOscillationAxialControlledVariable]).
                                             SetValue(((SuperValue)sb[RheologyScalarIds.ProcedureOscillationControlledVariable]).GetInt()); 
                ((SuperValue)sb[TartScalarIds.ProcedureOscillatoryAxialStrain]).
                                             SetNumericValue(((SuperValue)sb[RheologyScalarIds.ProcedureOscillatoryStrain]).GetNumericValue());
                ((SuperValue)sb[TartScalarIds.ProcedureOscillatoryAxialStrainPercent]).
                                             SetNumericValue(((SuperValue)sb[RheologyScalarIds.ProcedureOscillatoryStrainPercent]).GetNumericValue());
            }
            // Amplitude sweeps also carry an end value and an increment for both strain and strain
            // percent. All four are copied one to one.
            if (rampType == OscillationRampType.Amplitude)
            {
                ((SuperValue)sb[TartScalarIds.ProcedureEndOscillatoryAxialStrain]).
                                             SetNumericValue(((SuperValue)sb[RheologyScalarIds.ProcedureEndOscillatoryStrain]).GetNumericValue());
                ((SuperValue)sb[TartScalarIds.ProcedureEndOscillatoryAxialStrainPercent]).
                                             SetNumericValue(((SuperValue)sb[RheologyScalarIds.ProcedureEndOscillatoryStrainPercent]).GetNumericValue());
                ((SuperValue)sb[TartScalarIds.ProcedureOscillatoryAxialStrainIncrement]).
                                             SetNumericValue(((SuperValue)sb[RheologyScalarIds.ProcedureOscillatoryStrainIncrement]).GetNumericValue());
                ((SuperValue)sb[TartScalarIds.ProcedureOscillatoryAxialStrainPercentIncrement]).
                                             SetNumericValue(((SuperValue)sb[RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement]).GetNumericValue()); 
                // The same scalar is cast to ValueList for the count and to SuperValue for the
                // read. An empty list leaves the axial list unchanged.
                if (((ValueList)sb[RheologyScalarIds.ProcedureDiscreteOscillatoryStrains]).Count > 0)
                    ((SuperValue)sb[TartScalarIds.ProcedureDiscreteOscillatoryAxialStrains]).
                                             SetValue(((SuperValue)sb[RheologyScalarIds.ProcedureDiscreteOscillatoryStrains]).GetInt());
                if (((ValueList)sb[RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents]).Count > 0)
                    ((SuperValue)sb[TartScalarIds.ProcedureDiscreteOscillatoryAxialStrainPercents]).
                                             SetValue(((SuperValue)sb[RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents]).GetInt());
            }
            // Only these three ramp types carry an oscillatory displacement to copy.
            if ((rampType == OscillationRampType.TemperatureRamp) ||
               (rampType == OscillationRampType.Frequency) ||
               (rampType == OscillationRampType.TimeTrace))
            {
                ((SuperValue)sb[TartScalarIds.ProcedureOscillatoryAxialDisplacement]).
                                             SetNumericValue(((SuperValue)sb[RheologyScalarIds.ProcedureOscillatoryDisplacement]).GetNumericValue());
            }
            // Temperature sweep (discrete-amplitude) steps get their temperature increment type reset to 0.
            if (rampType == OscillationRampType.TemperatureSweep)
            {
                 ((SuperValue)sb[TartScalarIds.ProcedureTemperatureIncrementType]).
                                             SetValue(0);
            }
            return true;
        }
        internal static bool HandleCorrelationCycles(OscillationRampType rampType, ScalarBucket sb)
        {
            // Applies to every ramp type. Cycles are halved with integer division, and any value
            // below 2 becomes 1: 7 gives 3, 1 gives 1, 0 and -4 give 1.
            int oldVal = ((SuperValue)sb[RheologyScalarIds.ProcedureSamplingCycles]).GetInt();
            if (oldVal < 2)
                oldVal = 1;
            else oldVal /= 2; 
            ((SuperValue)sb[RheologyScalarIds.ProcedureSamplingCycles]).SetValue(oldVal);
            return true;
        }
        internal static bool HandleFrequencyType(OscillationRampType rampType, ScalarBucket sb)
        {
            // For TemperatureSweep and Frequency steps, 0 becomes 1 and every other code becomes
            // 0. Only codes 0 and 1 are restored by a second call.
            if ((rampType == OscillationRampType.TemperatureSweep) ||
                (rampType == OscillationRampType.Frequency))
            {
                int val = ((SuperValue)sb[RheologyScalarIds.ProcedureFrequencyType]).GetInt();
                if ( val == (int)0)
                    ((SuperValue)sb[RheologyScalarIds.ProcedureFrequencyType]).SetValue(1);
                else
                    ((SuperValue)sb[RheologyScalarIds.ProcedureFrequencyType]).SetValue((int)0);
            }
            return true;
        }
        /// <summary>
        /// Forces the multiwave type to 0 whatever it held, for every step.
        /// </summary>
        internal static bool HandleMultiwaveTypeInit2Single(ScalarBucket sb)
        {
            ((SuperValue)sb[RheologyScalarIds.ProcedureMultiwaveType]).SetValue((int)0);
            return true;
        }
        internal static bool HandlePreshearVariable(OtherRampType rampType, ScalarBucket sb)
        {
            // Only Conditioning steps get preshear variable code 2.
            if (rampType == OtherRampType.Conditioning)
            {
                ((SuperValue)sb[RheologyScalarIds.ProcedurePreshearVariable]).SetValue(2);
            }
            return true;
        }
        internal static bool HandleMotorLockState(OtherRampType rampType, ScalarBucket sb)
        {
            // Conditioning steps have both the motor lock state and the preshear velocity set to
            // 0.
            if (rampType == OtherRampType.Conditioning)
            {
                ((SuperValue)sb[TartScalarIds.ProcedureMotorLockState]).SetValue(0);
                ((SuperValue)sb[RheologyScalarIds.ProcedurePreshearVelocity]).SetValue(0);
            }
            return true;
        }
        internal static bool HandleTemperatureRampTimeType(OtherRampType rampType, ScalarBucket sb)
        {
            // Temperature ramp and temperature step procedures get their ramp time type reset to
            // 0.
            if ((rampType == OtherRampType.TemperatureRamp) ||
                (rampType == OtherRampType.TemperatureStep))
            {
                ((SuperValue)sb[TartScalarIds.ProcedureTemperatureRampTimeType]).SetValue(0);
            }
            return true;
        }
        internal static bool HandleStdyStateWindowTimeInt(StepRampType rampType, ScalarBucket sb)
        {
            if ((rampType == StepRampType.StrainStep) ||
                (rampType == StepRampType.StressStep))
            {
                // Casting the double to int truncates toward zero: a window of 12.9 becomes 12 and
                // -0.5 becomes 0. The double scalar itself is left as it was.
                int oldVal =(int)((SuperValue)sb[RheologyScalarIds.ProcedureStdyStateWindowTime]).GetDouble();
                ((SuperValue)sb[RheologyScalarIds.ProcedureStdyStateWindowTimeInt]).SetValue(oldVal);
            }
            return true;
        }
        /// <summary>
        /// This overload for step ramps copies only the controlled variable, and only for
        /// FrequencyStep and TemperatureStep. Unlike the oscillation overload, it copies no strain
        /// amounts.
        /// </summary>
        internal static bool HandleOscillationAxialControlledVariable(StepRampType rampType, ScalarBucket sb)
        {
            if((rampType == StepRampType.FrequencyStep) || 
                (rampType == StepRampType.TemperatureStep))
            {
                ((SuperValue)sb[TartScalarIds.ProcedureOscillationAxialControlledVariable]).
                                             SetValue(((SuperValue)sb[RheologyScalarIds.ProcedureOscillationControlledVariable]).GetInt());
            }
            return true;
        }
}
}
