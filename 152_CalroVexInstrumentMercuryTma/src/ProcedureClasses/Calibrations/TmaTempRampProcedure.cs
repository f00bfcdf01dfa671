/*
 * Builds a preset procedure that sets a force, equilibrates at a temperature, and then ramps the
 * temperature at a given rate to an upper limit, with five signal ids to record. The parameterless
 * constructor passes defaults to the full constructor, and the property overrides return
 * constants.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations
{
    public class TmaTempRampProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are force 0.02, equilTemp 50, rampRate 5 and upperTemperature 300.
        /// </summary>
        public TmaTempRampProcedure() // default constructor has to exist for use with the procedure template
            : this(0.02f, 50.0f, 5f, 300f)
        {
        }

        public TmaTempRampProcedure(float force, float equilTemp, float rampRate, float upperTemperature)
        {
            // The force segment comes before equilibration, the same order the iso-strain ramp
            // uses for its strain setting.
            this.Add(new TMAForce() { Force = force });
            this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilTemp });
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
            get { return MercuryProcedureType.TMA_TempRamp; }
        }
    }
}
