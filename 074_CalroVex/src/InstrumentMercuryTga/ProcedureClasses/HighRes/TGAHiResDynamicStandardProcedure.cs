using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.HighRes
{
    /// <summary>
    /// TGA high resolution dynamic standard procedure
    /// </summary>
    internal class TGAHiResDynamicStandardProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Hi resolution high res dynamic standard procedure
        /// </summary>
        public TGAHiResDynamicStandardProcedure() 
            : this(4f,1f, 50f, 1000f)
        {
        }

        /// <summary>
        /// Hi-Res dynamic standard procedure with the default resolution, sensitivity and rate up
        /// to the given final temperature
        /// </summary>
        public TGAHiResDynamicStandardProcedure(float finalTemperature) : this(4f, 1f, 50f, finalTemperature)
        {
        }

        /// <summary>
        /// Hi resolution high res dynamic standard procedure
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="sensitivity"></param>
        /// <param name="rampRate"></param>
        /// <param name="finalTemperature"></param>
        public TGAHiResDynamicStandardProcedure(float resolution, float sensitivity, float rampRate, float finalTemperature)
        {
            // This is a single hi-res segment. The defaults are resolution 4, sensitivity 1, rate
            // 50 and final temperature 1000, and no checks are made on the values.
            base.Add(new MercuryHiResSegment() { Resolution = resolution, Sensitivity = sensitivity, RampRate = rampRate, FinalTemperature = finalTemperature });
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.HighResDynamicStandardProcedure;
    }
}
