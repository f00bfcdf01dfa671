using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard
{
    /// <summary>
    /// Custom standard procedure: adds no segments, so the user builds the step list.
    /// </summary>
    public class DSCStandardCustomProcedure : DSCCmdSetProcedureAction
    {
        public DSCStandardCustomProcedure(bool isMultiSample = false)
            : base(isMultiSample)
        {
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSC_Standard_Custom;
    }
}
