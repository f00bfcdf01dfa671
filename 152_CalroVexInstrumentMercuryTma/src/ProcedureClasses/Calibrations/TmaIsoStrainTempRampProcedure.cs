/*
 * Builds a preset procedure that sets an iso-strain value, equilibrates at a start temperature,
 * and then ramps the temperature at a given rate to an upper limit. It also adds five signal ids
 * to record. The parameterless constructor passes defaults to the full constructor, and the
 * property overrides return constants.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TmaIsoStrainTempRampProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are isoStrain 1, startTemp 50, rampRate 5 and upperTemperature 300.
        /// </summary>
        public TmaIsoStrainTempRampProcedure() // default constructor has to exist for use with the procedure template
            : this(1f, 50.0f, 5f, 300f)
        {
        }

        public TmaIsoStrainTempRampProcedure(float isoStrain, float startTemp, float rampRate, float upperTemperature)
        {
            // The iso-strain segment is added before the equilibrate segment, whereas the dynamic
            // ramp adds its force modulation after equilibration.
            this.Add(new TMAIsoStrain() { IsoStrain = isoStrain });
            this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = startTemp });
            this.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });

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
            get { return MercuryProcedureType.TMA_IsostrainTempRamp; }
        }
    }
}
