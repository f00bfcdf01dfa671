/*
 * Builds a preset procedure that equilibrates at a start temperature, applies a modulated force
 * with a given amplitude and frequency, and then ramps the temperature at a set rate to an upper
 * limit. It also lists the signals to record. The parameterless constructor passes fixed defaults
 * to the full constructor. The full constructor does all the work, adding three segments and
 * eighteen signal ids to state inherited from TMACmdSetProcedureAction. Both property overrides
 * return constants, so IsCalibration and TemplateType never depend on the constructor arguments.
 */
using System;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TmaDynamicTempRampProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are startTemp 50, amplitude 0.1, frequency 0.5, rampRate 5 and
        /// upperTemperature 300.
        /// </summary>
        public TmaDynamicTempRampProcedure() // default constructor has to exist for use with the procedure template
            : this(50.0f, 0.1, 0.5f, 5f, 300f)
        {
        }

        public TmaDynamicTempRampProcedure(float startTemp, double amplitude, float frequency, float rampRate, float upperTemperature)
        {
            this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = startTemp });
            // The amplitude parameter is a double but ForceAmplitude takes a float, so
            // Convert.ToSingle rounds it to the nearest single-precision value.
            this.Add(new TMAModulateForce() { ForceAmplitude = Convert.ToSingle(amplitude), ModulationFrequency = frequency });
            this.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });

            // Signal ids are added after the segments, in the order written here, and the first
            // five are shared with every other procedure in these files.
            this.SignalSection.Add(SignalNameId.TimeIdAligned);
            this.SignalSection.Add(SignalNameId.HeatFlowSignalIdWPIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.DilatometerSampleTempSignalIdIUnAligned);
            this.SignalSection.Add(SignalNameId.ExpansionForceSignalIdUnAligned);
            this.SignalSection.Add(SignalNameId.DilationSampleTempDcMercUnAligned);
            this.SignalSection.Add(SignalNameId.DimensionNormalizedChangeSignalIdIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.LengthChangeSignalId);
            this.SignalSection.Add(SignalNameId.UnStressSignalId);
            this.SignalSection.Add(SignalNameId.UnStrainSignalId);
            this.SignalSection.Add(SignalNameId.ExpansionForceSignalId);
            this.SignalSection.Add(SignalNameId.TmaStressSignalId);
            this.SignalSection.Add(SignalNameId.TmaStrainSignalId);
            this.SignalSection.Add(SignalNameId.TmaNormalizedChangeSignalId);
            this.SignalSection.Add(SignalNameId.TmaModulusSignalId);
            this.SignalSection.Add(SignalNameId.TmaModulusUpperLimitSignalId);
            this.SignalSection.Add(SignalNameId.TmaModulusLowerLimitSignalId);
            this.SignalSection.Add(SignalNameId.DrummondSignalId);
            this.SignalSection.Add(SignalNameId.LinearThermalExpansionSignalIdIndepUpdated);
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.DynamicDimensionTempRamp; }
        }
    }
}
