using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
    /// <summary>
    /// TGA Stepwise Iso Standard Procedure
    /// </summary>
    internal class TGAStepwiseIsoStandardProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Stepwise Iso Standard Procedure - Ramp Rate 20C/ min from ambient to 1000C, enter Iso when weight change = 1%, exit Iso when weight change = 0.05%
        /// </summary>
        public TGAStepwiseIsoStandardProcedure() : this(20f, 1000f, 1f, 0.05f)
        {
        }

        /// <summary>
        /// Stepwise isothermal standard procedure with the default rate and weight-change limits
        /// up to the given upper temperature
        /// </summary>
        public TGAStepwiseIsoStandardProcedure(float upperTemp) : this(20f, upperTemp, 1f, 0.05f)
        {
        }

        /// <summary>
        /// Stepwise Iso Standard Procedure - options
        /// </summary>
        /// <param name="heatingRate"></param>
        /// <param name="upperTemp"></param>
        /// <param name="enterIsoWeightChange"></param>
        /// <param name="exitIsoWeightChange"></param>
        public TGAStepwiseIsoStandardProcedure(float heatingRate, float upperTemp, float enterIsoWeightChange , float exitIsoWeightChange)
        {
            // This step is placed before the ramp and monitors signal 1 against the enter
            // threshold, 1 by default. It aborts when the signal is less than the threshold.
            base.Add(new MercuryAbortSegment()
            {
                SignalToMonitor = 1,
                AbortWhenLessThan = true,
                Threshold = enterIsoWeightChange
            });//1%

            base.Add(new MercuryRampSegment() { DegreesPerMinute = heatingRate, FinalTemperature = upperTemp });

            // The opposite comparison is used here: with AbortWhenLessThan false and the exit
            // threshold, 0.05 by default, the hold that follows is governed by this segment.
            base.Add(new MercuryAbortSegment() { SignalToMonitor = 1, AbortWhenLessThan = false, Threshold = exitIsoWeightChange });

            // The 1000 hold is an upper bound only. The abort segment placed before it is what
            // decides when the hold ends.
            base.Add(new MercuryIsothermalSegment() { IsothermTime = 1000f });

            // This jumps back to segment index 0, the first abort segment, so the ramp-and-hold
            // cycle repeats until upperTemp is reached. Adding a segment ahead of index 0 would
            // change where the repeat lands.
            base.Add(new MercuryRepeatUntilSegment() { RepeatIndex = 0, ThresholdTemperature = upperTemp });
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.StepwiseIsoStandardProcedure;
    }
}
