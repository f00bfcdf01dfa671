using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.HighRes
{
    /// <summary>
    /// TGA high resolution constant rate standard procedure
    /// </summary>
    internal class TGAHiResConstantStandardProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Hi resolution constant rate standard procedure
        /// </summary>
        public TGAHiResConstantStandardProcedure()
            :this(-4f,1f,5, 600f)
        {
        }

        /// <summary>
        /// Hi resolution rate standard procedure
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="sensitivity"></param>
        /// <param name="rampRate"></param>
        /// <param name="finalTemperature"></param>
        public TGAHiResConstantStandardProcedure(float resolution, float sensitivity,float rampRate, float finalTemperature)
        {
            // The default resolution is -4, a negative value, which differs in sign from the
            // dynamic procedure's 4. The arguments are passed through unchanged.
            base.Add(new MercuryHiResSegment() { Resolution = resolution, Sensitivity = sensitivity, RampRate = rampRate,  FinalTemperature = finalTemperature });
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.HighResConstantStandardProcedure;
    }
}
