/*
 * Builds a heat-and-hold loop: an abort condition on signal 1 below the entry threshold, a ramp
 * toward the upper temperature, an abort condition above the exit threshold, a hold of 1000, then
 * a repeat back to the first segment, bounded by the upper temperature.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard
{
    class SDTStepwiseIsoStandardProcedure : SDTCmdSetProcedureAction
    {
        // 20 C/min, 1000 C
        public SDTStepwiseIsoStandardProcedure() : this(20F, 1000F, 1.0F, 0.05F) { }

        public SDTStepwiseIsoStandardProcedure(float heatingRate, float upperTemp, float enterIsoWeightChange, float exitIsoWeightChange)
        {
            Add(new MercuryAbortSegment() { SignalToMonitor = 1, AbortWhenLessThan = true, Threshold = enterIsoWeightChange });

            Add(new MercuryRampSegment() { DegreesPerMinute = heatingRate, FinalTemperature = upperTemp });

            Add(new MercuryAbortSegment() { SignalToMonitor = 1, AbortWhenLessThan = false, Threshold = exitIsoWeightChange });

            Add(new MercuryIsothermalSegment() { IsothermTime = 1000 });

            // RepeatIndex 0 is the position of the first abort segment, so each pass restarts from
            // the entry condition before ramping again; adding a segment at the front would shift
            // this.
            Add(new MercuryRepeatUntilSegment() { RepeatIndex = 0, ThresholdTemperature = upperTemp });

            SignalSection.AddList(SdtSignalLists.FundamentalList);

        }

        public override bool IsCalibration
        {
            get
            {
                return false;
            }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.Sdt_StepwiseIso_Standard; }
        }
    }
}
