/*
 * Builds a heat-cool-heat temperature program of six segments, added in run order, and records the
 * fundamental signal list; it reports itself as a non-calibration HeatCoolHeat template.
 */
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard
{
    /// <summary>
    /// Heat-cool-heat standard procedure: from the start temperature ramp up to the upper
    /// temperature, hold, ramp down to the lower temperature, hold, and ramp up again.
    /// </summary>
    public class SdtHeatCoolHeatStandardProcedure : SDTCmdSetProcedureAction
    {
        public SdtHeatCoolHeatStandardProcedure(float startTemperature, float rampRate, float upperTemperature,
            float isothermalTime, float lowerTemperature)
        {
            // Start 25, rate 10, upper 300, hold 5 and lower 0 give: equilibrate at 25, ramp to
            // 300, hold, ramp to 0, hold, ramp to 300.
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = startTemperature });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
            // The cooling ramp uses the same rampRate as both heating ramps.
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = lowerTemperature });
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            SignalSection.AddList(SdtSignalLists.FundamentalList);
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.HeatCoolHeat;
    }
}
