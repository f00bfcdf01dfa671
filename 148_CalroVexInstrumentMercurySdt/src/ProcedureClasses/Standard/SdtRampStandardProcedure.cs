/*
 * Builds a fixed two-segment procedure in its constructor; Add appends segments in run order, so
 * the ramp starts from the equilibrate step, and the fundamental SDT signal list is attached.
 */
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard
{
    /// <summary>
    /// Ramp standard procedure: equilibrate at the lower temperature, then one ramp to the upper
    /// temperature.
    /// </summary>
    public class SdtRampStandardProcedure : SDTCmdSetProcedureAction
    {
        public SdtRampStandardProcedure(float lowerTemperature, float rampRate, float upperTemperature)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            // The ramp gets only a rate and an end point. For example, 50 to 1000 at 10 per minute
            // spans 950 degrees and takes 95 minutes.
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            SignalSection.AddList(SdtSignalLists.FundamentalList);
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.Ramp;
    }
}
