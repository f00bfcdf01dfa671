/*
 * Adapts one oscillation procedure step's scalar bucket to the newer scalar layout, and the ramp
 * type fixed at construction decides which scalars are added. Convert first applies the base
 * class's common scalars. A per-type handler then passes that ramp type's scalar ids to AddScalar.
 * Finally, four shared ScalarConverters handlers adjust the sampling rate, amplitude variable,
 * correlation cycles and axial controlled variable for the same ramp type. Failure is reported as
 * false rather than by exception, and nothing already applied to the bucket is undone when false
 * is returned.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using AresG2ToG3ProcedureConverter.ProcedureTypeConverters;

namespace CalroVex.Utils.AresG2ToG3ProcedureStepConverters
{
    public class OscillationProcedureTypeConverter : BaseProcedureTypeConverter
    {
        /// <summary>
        /// The ramp type is set once per instance. GetRampType, the switch in Convert and every
        /// ScalarConverters call all read it, so one converter instance serves a single ramp type.
        /// </summary>
        private readonly OscillationRampType _rampType;

        public OscillationProcedureTypeConverter(OscillationRampType rampType)
        {
            this._rampType = rampType;
        }

        public override string GetRampType()
        {
            return this._rampType.ToString();
        }

        public override bool Convert(ScalarBucket sb)
        {
            try
            {
                // This runs before any type-specific handler and for every ramp type, including
                // Intervalsweep, so the bucket already holds the common scalars even when Convert
                // ends up returning false.
                this.AddAndSetCommonG3Scalars(sb);

                switch (this._rampType)
                {
                    case OscillationRampType.Amplitude:
                        this.HandleAmplitudeRampScalars(sb);
                        break;
                    case OscillationRampType.FastRamp:
                        this.HandleFastRampScalars(sb);
                        break;
                    case OscillationRampType.Frequency:
                        this.HandleFrequencyScalars(sb);
                        break;
                    // Interval sweep steps are refused. Returning here skips the four
                    // ScalarConverters handlers, so such a step gets only the common scalars.
                    case OscillationRampType.Intervalsweep:
                        return false;
                    case OscillationRampType.TemperatureRamp:
                        this.HandleTemperatureRampScalars(sb);
                        break;
                    case OscillationRampType.TemperatureSweep:
                        this.HandleTemperatureSweepScalars(sb);
                        break;
                    case OscillationRampType.Time:
                        this.HandleTimeScalars(sb);
                        break;
                    // Fatigue steps use the cycle sweep scalar set.
                    case OscillationRampType.Fatigue:
                        this.HandleCycleSweepScalars(sb);
                        break;
                }

                // These four run for every ramp type that reaches this point, including any value
                // the switch does not list. They run after the type handler, so the scalars that
                // handler added are already in the bucket when they are called, and each receives
                // the ramp type to pick its own rules.
                ScalarConverters.HandleSamplingRate(this._rampType, sb);
                ScalarConverters.HandleAmplitudeVariable(this._rampType, sb);
                ScalarConverters.HandleCorrelationCycles(this._rampType, sb);
                ScalarConverters.HandleOscillationAxialControlledVariable(this._rampType, sb);

            }
            catch (Exception)
            {

                // An exception from any step above is discarded and turned into false, so callers
                // learn only that conversion failed, not why.
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// The fatigue set adds the axial oscillation controls, rotational displacement, strain
        /// rate, torque, the discrete frequency lists, and the time and point estimates. It adds no
        /// stress or end values.
        /// </summary>
        private void HandleCycleSweepScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureOscillationAxialControlledVariable);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrain);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainPercent);
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryDisplacement);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStrainRate);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryTorque);
        }

        /// <summary>
        /// Besides the axial controls and estimates, the time set adds the frequency point settings
        /// (points per decade, linear point count type and number of points) and the frequency type
        /// select, together with stress, torque and strain rate.
        /// </summary>
        private void HandleTimeScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureOscillationAxialControlledVariable);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrain);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainPercent);
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
            AddScalar(sb, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);
            AddScalar(sb, RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStress);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryTorque);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureFrequencyTypeSelect);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStrainRate);
        }

        /// <summary>
        /// The temperature sweep set adds the temperature ramp time type, the number of
        /// temperatures and the temperature increment type, alongside the oscillation amplitudes,
        /// frequency lists, estimates and image time.
        /// </summary>
        private void HandleTemperatureSweepScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureTemperatureRampTimeType);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureNumberOfTemperatures);
            AddScalar(sb, TartScalarIds.ProcedureTemperatureIncrementType);
            AddScalar(sb, TartScalarIds.ProcedureOscillationAxialControlledVariable);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrain);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainPercent);
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureFrequencyTypeSelect);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStrainRate);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStress);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryTorque);
            AddScalar(sb, RheologyScalarIds.ProcedureImageTime);
            // This runs after ProcedureFrequencyTypeSelect has been added above. TemperatureSweep
            // is passed explicitly rather than read from the field, but the field holds the same
            // value whenever Convert reaches this handler.
            ScalarConverters.HandleFrequencyType(OscillationRampType.TemperatureSweep, sb);
        }

        /// <summary>
        /// The temperature ramp set is like the sweep set, but it has total time in place of the
        /// temperature count and increment type. It also adds no image time and no rotational
        /// displacement.
        /// </summary>
        private void HandleTemperatureRampScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureTemperatureRampTimeType);
            AddScalar(sb, TartScalarIds.ProcedureOscillationAxialControlledVariable);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrain);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainPercent);
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, RheologyScalarIds.ProcedureTotalTime);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureFrequencyTypeSelect);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStrainRate);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStress);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryTorque);
            // Passes TemperatureRamp, not TemperatureSweep, so the frequency type is handled by the
            // temperature ramp rules.
            ScalarConverters.HandleFrequencyType(OscillationRampType.TemperatureRamp, sb);
        }

        /// <summary>
        /// The frequency set adds the frequency ramp type rather than the frequency type select
        /// used by the time and temperature sets, plus image time. HandleFrequencyType is not
        /// called for this ramp type.
        /// </summary>
        private void HandleFrequencyScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureOscillationAxialControlledVariable);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrain);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainPercent);
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureFrequencyRampType);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStress);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryTorque);
            AddScalar(sb, RheologyScalarIds.ProcedureImageTime);
        }

        /// <summary>
        /// The fast ramp set adds start and end values for axial displacement and for stress, the
        /// estimated time and the temperature ramp time type. The multiwave type is then changed
        /// below.
        /// </summary>
        private void HandleFastRampScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureTemperatureRampTimeType);
            AddScalar(sb, TartScalarIds.ProcedureOscillationAxialControlledVariable);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrain);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainPercent);
            AddScalar(sb, TartScalarIds.ProcedureEndOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryDisplacement);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStress);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureEstimatedTime);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStrainRate);
            AddScalar(sb, RheologyScalarIds.ProcedureEndOscillatoryStress);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryTorque);

            // Add one to multiwave type
            var multiwaveType = ((SuperValue)sb[RheologyScalarIds.ProcedureMultiwaveType]).GetInt();
            ((SuperValue)sb[RheologyScalarIds.ProcedureMultiwaveType]).SetValue(multiwaveType + 1);
        }

        /// <summary>
        /// The amplitude set is the widest. For rotational displacement and for axial displacement,
        /// strain and strain percent, it adds the start, end, increment and discrete-list scalars
        /// where they exist. It also adds start and end stress and torque, the discrete frequency
        /// lists, the estimates and the image time.
        /// </summary>
        private void HandleAmplitudeRampScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureOscillationAxialControlledVariable);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrain);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainPercent);
            AddScalar(sb, TartScalarIds.ProcedureEndOscillatoryAxialDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureEndOscillatoryAxialStrain);
            AddScalar(sb, TartScalarIds.ProcedureEndOscillatoryAxialStrainPercent);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryDisplacement);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryDisplacementIncrement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialDisplacementIncrement);
            AddScalar(sb, RheologyScalarIds.ProcedureEndOscillatoryDisplacement);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryLinearDisplacement);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteOscillatoryDisplacements);
            AddScalar(sb, TartScalarIds.ProcedureDiscreteOscillatoryAxialDisplacements);
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainIncrement);
            AddScalar(sb, TartScalarIds.ProcedureOscillatoryAxialStrainPercentIncrement);
            AddScalar(sb, TartScalarIds.ProcedureDiscreteOscillatoryAxialStrains);
            AddScalar(sb, TartScalarIds.ProcedureDiscreteOscillatoryAxialStrainPercents);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteOspFreqs);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryStress);
            AddScalar(sb, RheologyScalarIds.ProcedureEndOscillatoryStress);
            AddScalar(sb, RheologyScalarIds.ProcedureOscillatoryTorque);
            AddScalar(sb, RheologyScalarIds.ProcedureEndOscillatoryTorque);
            AddScalar(sb, RheologyScalarIds.ProcedureImageTime);
        }
    }
}
