using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard
{
    /// <summary>
    /// Ramp standard procedure for an instrument with the blending GDM online, written from its
    /// caller (SDTInstrument.GetProcedureOfType): equilibrate at the lower temperature, start
    /// blending the gases at the given rate, then one ramp to the upper temperature.
    /// </summary>
    public class SdtRampBlendingStandardProcedure : SDTCmdSetProcedureAction
    {
        public SdtRampBlendingStandardProcedure(float lowerTemperature, float rampRate, float upperTemperature, float blendingRate)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            Add(new MercuryBlendedRampSegment { BlendingRate = blendingRate, FinalPercent = 100f });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            SignalSection.AddList(SdtSignalLists.FundamentalList);
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.Ramp;
    }
}
