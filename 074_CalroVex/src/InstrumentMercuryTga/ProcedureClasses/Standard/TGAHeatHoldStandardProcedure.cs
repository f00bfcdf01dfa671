using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
    /// <summary>
    /// TGA Heat Hold Standard Procedure 
    /// 
    /// defaults to heat, then Iso hold 100min @ 200C
    /// </summary>
    internal class TGAHeatHoldStandardProcedure: TGACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are 20 per minute to 200 and then a 100 hold. From ambient at about 25, the
        /// ramp alone takes about 8.75 minutes.
        /// </summary>
        public TGAHeatHoldStandardProcedure() 
            : this(20.0f, 200f, 100f)
        {
        }

        /// <summary>
        /// TGA Heat Hold Standard Procedure to heat to specified temp and hold for designated amount of time
        /// </summary>
        /// <param name="heatingRate"></param>
        /// <param name="upperTemp"></param>
        /// <param name="isoTime"></param>
        public TGAHeatHoldStandardProcedure(float heatingRate, float upperTemp, float isoTime)
        {
            // The ramp must come before the hold so that the isothermal segment runs at upperTemp.
            // No check is made that the heating rate or isoTime is positive.
            base.Add(new MercuryRampSegment() { DegreesPerMinute = heatingRate, FinalTemperature = upperTemp });

            // This holds at whatever temperature the ramp reached, for isoTime.
            base.Add(new MercuryIsothermalSegment() { IsothermTime = isoTime });
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.HeatHoldStandardProcedure;
    }
}
