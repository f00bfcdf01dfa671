/*
 * Builds the ramp procedure in its constructor from one equilibrate step and one ramp, and marks
 * it as a non-calibration template of its type.
 */
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard
{
    /// <summary>
    /// Ramp standard procedure: equilibrate at the lower temperature, then one ramp to the upper
    /// temperature.
    /// </summary>
    public class DSCRampStandardProcedure : DSCCmdSetProcedureAction
    {
        public DSCRampStandardProcedure(float lowerTemperature, float rampRate, float upperTemperature, bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            // No hold follows the ramp; e.g. lowerTemperature 40 and upperTemperature 300 at 10
            // C/min gives a 26-minute ramp.
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSC_Standard_Ramp;
    }
}
