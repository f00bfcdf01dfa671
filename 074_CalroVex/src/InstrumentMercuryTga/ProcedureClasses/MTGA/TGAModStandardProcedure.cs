using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.MTGA
{
    /// <summary>
    /// TGA modulated temperature standard procedure
    /// </summary>
    internal class TGAModStandardProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Modulated temperature standard procedure, 200s period, 5 amplitude, 2C/min to 600C
        /// </summary>
        public TGAModStandardProcedure() : this(5f,200f,2f,600f)
        {
        }

        /// <summary>
        /// Modulated temperature standard procedure
        /// </summary>
        /// <param name="amplitude"></param>
        /// <param name="period"></param>
        /// <param name="rampRate"></param>
        /// <param name="finalTemperature"></param>
        public TGAModStandardProcedure(float amplitude, float period, float rampRate, float finalTemperature) 
        {
            // The modulation segment is added before the ramp so that the ramp runs modulated.
            // With the defaults, amplitude 5 and period 200 are laid over a ramp of 2 per minute
            // to 600.
            base.Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = amplitude , ModulationPeriod = period});
            // The ramp uses the current temperature as its start; no start temperature is set
            // here.
            base.Add(new MercuryRampSegment() {DegreesPerMinute = rampRate, FinalTemperature = finalTemperature}); 
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.ModulatedStandardProcedure;
    }
}
