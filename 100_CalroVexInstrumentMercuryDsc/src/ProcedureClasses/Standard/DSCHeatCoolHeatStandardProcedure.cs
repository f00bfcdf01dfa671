/*
 * Builds the heat-cool-heat procedure as a fixed segment list. The constructor adds one
 * equilibrate step, three ramps and two holds in sequence, and the two overrides mark it as a
 * non-calibration template of its type.
 */
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard
{
    /// <summary>
    /// Heat-cool-heat standard procedure: from the start temperature ramp up to the upper
    /// temperature, hold, ramp down to the lower temperature, hold, and ramp up again.
    /// </summary>
    public class DSCHeatCoolHeatStandardProcedure : DSCCmdSetProcedureAction
    {
        public DSCHeatCoolHeatStandardProcedure(float startTemperature, float rampRate, float upperTemperature,
            float isothermalTime, float lowerTemperature, bool isMultiSample = false)
            : base(isMultiSample)
        {
            // All three ramps share rampRate and both holds share isothermalTime; e.g. start 25,
            // upper 200, lower 0 at 10 C/min gives ramps of 17.5, 20 and 20 minutes.
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = startTemperature });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = lowerTemperature });
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
            // The second heat ends at upperTemperature again, and no hold follows it.
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSC_Standard_HeatCoolHeat;
    }
}
