using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.MTGA
{
    /// <summary>
    /// TGA modulated temperature high resolution procedure
    /// </summary>
    internal class TGAModHiResProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Modulated temperature high resolution standard procedure
        /// </summary>
        public TGAModHiResProcedure()
            : this(5f, 200f, 5f, 600f, 6f)
        {
            
        }

        /// <summary>
        /// Modulated temperature hi resolution standard procedure
        /// </summary>
        /// <param name="amplitude"></param>
        /// <param name="period"></param>
        /// <param name="rampRate"></param>
        /// <param name="finalTemperature"></param>
        /// <param name="resolution"></param>
        public TGAModHiResProcedure(float amplitude, float period, float rampRate, float finalTemperature, float resolution)
        {
            // Modulation is set first so that the hi-res segment that follows runs modulated.
            base.Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = amplitude, ModulationPeriod = period });

            // The sensitivity is fixed at 1 here and is not a parameter of this class. The
            // defaults are resolution 6, rate 5 and final temperature 600.
            base.Add(new MercuryHiResSegment() { Resolution = resolution, Sensitivity = 1, RampRate = rampRate, FinalTemperature = finalTemperature});
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.TGAModulatedHighRes;
    }
}
