using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard
{
    /// <summary>
    /// Temperature verification standard procedure: equilibrate at the lower temperature and ramp
    /// at the given rate to the upper temperature through the standard's melt.
    /// </summary>
    public class SDTTempStandardVerificationProcedure : SDTCmdSetProcedureAction
    {
        /// <summary>
        /// Defaults: 10 C/min from 25 C to 1000 C.
        /// </summary>
        public SDTTempStandardVerificationProcedure() : this(10f, 25f, 1000f)
        {
        }

        public SDTTempStandardVerificationProcedure(float rampRate, float lowerTemperature, float upperTemperature)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            SignalSection.AddList(SdtSignalLists.FundamentalList);
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.TemperatureVerification;
    }
}
