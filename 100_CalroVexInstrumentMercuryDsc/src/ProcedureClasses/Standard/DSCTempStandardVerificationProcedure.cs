using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard
{
    /// <summary>
    /// Temperature verification standard procedure: equilibrate at the lower temperature and ramp
    /// at the given rate to the upper temperature through the standard's melt.
    /// </summary>
    public class DSCTempStandardVerificationProcedure : DSCCmdSetProcedureAction
    {
        public DSCTempStandardVerificationProcedure(float rampRate, float lowerTemperature, float upperTemperature, bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSC_Standard_TemperatureVerification;
    }
}
