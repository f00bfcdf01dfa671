/*
 * Builds a preset procedure that equilibrates at a temperature and then ramps the strain at a
 * given rate to a final strain, with nine signal ids to record. The parameterless constructor
 * passes defaults to the full constructor, which adds the segments and signals to state inherited
 * from TMACmdSetProcedureAction. The property overrides return constants.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TmaStrainRampProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are equilibrateTemp 50, strainRate 0.1 and finalStrain 1.0.
        /// </summary>
        public TmaStrainRampProcedure() // default constructor has to exist for use with the procedure template
            : this(50.0f, 0.1f, 1.0f)
        {
        }

        public TmaStrainRampProcedure(float equilibrateTemp, float strainRate, float finalStrain)
        {
            this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilibrateTemp });
            this.Add(new TMARampStrain() { StrainRate = strainRate, FinalStrain = finalStrain });

            // The first five ids match the force ramp, and the four that follow add normalized
            // change, length change and the two unaligned stress and strain ids.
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
            get { return MercuryProcedureType.TmaStrainRamp; }
        }
    }
}
