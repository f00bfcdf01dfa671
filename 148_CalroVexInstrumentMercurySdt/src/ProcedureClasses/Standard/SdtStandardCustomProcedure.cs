using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard
{
    /// <summary>
    /// Custom standard procedure: adds no segments, so the user builds the step list; the
    /// fundamental SDT signals are recorded.
    /// </summary>
    public class SdtStandardCustomProcedure : SDTCmdSetProcedureAction
    {
        public SdtStandardCustomProcedure()
        {
            SignalSection.AddList(SdtSignalLists.FundamentalList);
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.Custom;
    }
}
