using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard
{
    /// <summary>
    /// Cyclic standard procedure: equilibrate at the lower temperature, hold, ramp up, hold, ramp
    /// back down, and repeat the cycle.
    /// </summary>
    public class SdtCyclicStandardProcedure : SDTCmdSetProcedureAction
    {
        public SdtCyclicStandardProcedure(float lowerTemperature, float isothermalTime, float rampRate, float upperTemperature)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = lowerTemperature });
            // Back to the first hold: three cycles in all.
            Add(new MercuryRepeatSegment { RepeatIndex = 1, Count = 3 });
            SignalSection.AddList(SdtSignalLists.FundamentalList);
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.Cyclic;
    }
}
