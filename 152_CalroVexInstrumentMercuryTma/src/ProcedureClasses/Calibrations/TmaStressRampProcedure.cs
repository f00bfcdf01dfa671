/*
 * Builds a preset procedure that equilibrates at a temperature and then ramps the stress at a
 * given rate to a final stress, with nine signal ids to record. The parameterless constructor
 * passes defaults to the full constructor, which adds the segments and signals to state inherited
 * from TMACmdSetProcedureAction. The property overrides return constants.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TmaStressRampProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are equilibrateTemperature 50, stressRate 1.0 and finalStress 10.
        /// </summary>
        public TmaStressRampProcedure() // default constructor has to exist for use with the procedure template
            : this(50.0f, 1.0f, 10f)
        {
        }

        public TmaStressRampProcedure(float equilibrateTemperature, float stressRate, float finalStress)
        {
            this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilibrateTemperature });
            this.Add(new TMARampStress() { StressRate = stressRate, FinalStress = finalStress });

            // These nine ids are the same, in the same order, as those of the strain ramp, so a
            // change to one list may need the same change in the other.
            this.SignalSection.Add(SignalNameId.TimeIdAligned);
            this.SignalSection.Add(SignalNameId.HeatFlowSignalIdWPIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.DilatometerSampleTempSignalIdIUnAligned);
            this.SignalSection.Add(SignalNameId.ExpansionForceSignalIdUnAligned);
            this.SignalSection.Add(SignalNameId.DilationSampleTempDcMercUnAligned);
            this.SignalSection.Add(SignalNameId.DimensionNormalizedChangeSignalIdIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.LengthChangeSignalId);
            this.SignalSection.Add(SignalNameId.UnStressSignalId);
            this.SignalSection.Add(SignalNameId.UnStrainSignalId);
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.TmaStressRamp; }
        }
    }
}
