using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
    /// <summary>
    /// TGA DTA standard verification procedure
    /// 
    /// From MKL-64512
    /// Ramp from 25°C to 1000°C at 20°C/min.
    /// </summary>
    public class TGADTAStandardVerificationProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Ramp standard procedure - ramp 20C/min upper temperature defaults to 1000C
        /// </summary>
        /// <param name="instrument"></param>
        public TGADTAStandardVerificationProcedure(IMercuryInstrument instrument)
            : base(instrument)
        {
            // The defaults are 20 per minute from 25 to 1000. That makes a ramp of 975 degrees
            // lasting about 48.75 minutes.
            const float rampRate = 20f;

            const float lowerTemperature = 25f;

            const float upperTemperature = 1000f;

            // Both constructors build the segments only through SetupProcedure, so the defaults
            // and explicit values produce the same segment order.
            SetupProcedure(rampRate, lowerTemperature, upperTemperature);
        }
        /// <summary>
        /// Ramp standard procedure
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="rampRate"></param>
        /// <param name="lowerTemperature"></param>
        /// <param name="upperTemperature"></param>
        public TGADTAStandardVerificationProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature,float upperTemperature)
            : base(instrument)
        {
            // The arguments are passed through without any range or order check.
            SetupProcedure(rampRate, lowerTemperature, upperTemperature);
        }
        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.DTAVerificationProcedure;

        /// <summary>
        /// The equilibrate step must come before the ramp so the ramp starts from a known lower
        /// temperature. If the order is swapped, the ramp starts from wherever the furnace happens
        /// to be.
        /// </summary>
        private void SetupProcedure(float rampRate, float lowerTemperature, float upperTemperature)
        {
            base.Add(new MercuryEquilibrateSegment() {EquilibrateTemperature = lowerTemperature});

            base.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
        }
    }
}
