/*
 * Builds an isothermal temperature program that equilibrates at one temperature and then holds for
 * a set time, recording the fundamental signal list; it is not a calibration.
 */
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard
{
    /// <summary>
    /// Isothermal standard procedure: equilibrate, then hold.
    /// </summary>
    public class SdtIsothermalStandardProcedure : SDTCmdSetProcedureAction
    {
        /// <summary>
        /// Defaults: equilibrate at 50 C and hold for 10 minutes.
        /// </summary>
        public SdtIsothermalStandardProcedure() : this(50f, 10f)
        {
        }

        public SdtIsothermalStandardProcedure(float temperature, float isothermalTime)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = temperature });
            // The hold takes no temperature of its own and follows the equilibrate, so the
            // defaults give a 10-minute hold after equilibrating at 50.
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
            SignalSection.AddList(SdtSignalLists.FundamentalList);
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.Isothermal;
    }
}
