using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
    /// <summary>
    /// TGA ramp standard procedure
    /// 
    /// From MKL-64512
    /// Ramp from ambient to 1000°C at 20°C/min.
    /// </summary>
    internal class TGARampStandardProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Ramp standard procedure - ramp 20C/min upper temperature defaults to 1000C
        /// </summary>
        public TGARampStandardProcedure() : this(20f, 1000f)
        {
        }

        /// <summary>
        /// Ramp standard procedure at 20C/min up to the given upper temperature
        /// </summary>
        /// <param name="upperTemp"></param>
        public TGARampStandardProcedure(float upperTemp) : this(20f, upperTemp)
        {
        }

        /// <summary>
        /// Ramp standard procedure
        /// </summary>
        /// <param name="heatingRate"></param>
        /// <param name="upperTemp"></param>
        public TGARampStandardProcedure(float heatingRate, float upperTemp)
        {
            // This is a single ramp segment from the current temperature, with no equilibrate step
            // first. With the defaults, the ramp is 20 per minute up to 1000.
            base.Add(new MercuryRampSegment() { DegreesPerMinute = heatingRate, FinalTemperature = upperTemp });
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.RampStandardProcedure;
    }
}
