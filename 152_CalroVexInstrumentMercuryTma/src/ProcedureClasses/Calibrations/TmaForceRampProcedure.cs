/*
 * Builds a preset procedure that equilibrates at a lower temperature and then ramps the force at a
 * given rate up to a final force, and it adds five signal ids to record. The parameterless
 * constructor passes defaults to the full constructor, and the property overrides return
 * constants.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TmaForceRampProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are lowerTemperature 50, forceRate 0.1 and finalForce 1.0.
        /// </summary>
        public TmaForceRampProcedure() // default constructor has to exist for use with the procedure template
            : this(50.0f, 0.1f, 1.0f)
        {
        }

        public TmaForceRampProcedure(float lowerTemperature, float forceRate, float finalForce)
        {
            this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });
            // forceRate is stored in FinalRate, so the rate and the end value travel together in a
            // single segment.
            this.Add(new TMARampForce() { FinalRate = forceRate, FinalForce = finalForce });

            this.SignalSection.Add(SignalNameId.TimeIdAligned);
            this.SignalSection.Add(SignalNameId.HeatFlowSignalIdWPIndepUpdatedUnsuppressed);
            this.SignalSection.Add(SignalNameId.DilatometerSampleTempSignalIdIUnAligned);
            this.SignalSection.Add(SignalNameId.ExpansionForceSignalIdUnAligned);
            this.SignalSection.Add(SignalNameId.DilationSampleTempDcMercUnAligned);
        }

        public override bool IsCalibration
        {
            get { return false; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.TmaForceRamp; }
        }
    }
}
