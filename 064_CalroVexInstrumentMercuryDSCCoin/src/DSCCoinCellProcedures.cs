using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDSCCoinCell
{
    /// <summary>
    /// Coin-cell temperature preset: equilibrate at the start temperature, then ramp to the high
    /// temperature.
    /// </summary>
    public class DSCTemperatureRampProcedure : DSCCmdSetProcedureAction
    {
        public DSCTemperatureRampProcedure(float startTemperature, float rampRate, float highTemperature, bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = startTemperature });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = highTemperature });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.GeneralTemperature;
    }

    /// <summary>
    /// Coin-cell isothermal preset: equilibrate at the start temperature, hold, then ramp to the
    /// high temperature.
    /// </summary>
    public class DSCIsothermalToRampProcedure : DSCCmdSetProcedureAction
    {
        public DSCIsothermalToRampProcedure(float startTemperature, float isothermalTime, float rampRate, float highTemperature, bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = startTemperature });
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = highTemperature });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.Isothermal;
    }

    /// <summary>
    /// Coin-cell isotherm preset: equilibrate at the hold temperature, never above the high
    /// temperature, and hold there.
    /// </summary>
    public class DSCIsothermalProcedure : DSCCmdSetProcedureAction
    {
        public DSCIsothermalProcedure(float holdTemperature, float highTemperature, bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = System.Math.Min(holdTemperature, highTemperature) });
            Add(new MercuryIsothermalSegment { IsothermTime = 300f });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.Isotherm;
    }
}
