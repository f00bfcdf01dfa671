/*
 * Defines an empty modulated procedure: it adds no segments or signals and only reports a
 * non-calibration custom MDSC template type.
 */
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.MDSC
{
    public class DSCStandardCustomMDSCProcedure : DSCCmdSetProcedureAction
    {
        public DSCStandardCustomMDSCProcedure(bool isMultiSample = false)
            : base(isMultiSample)
        {
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSC_Standard_Custom_MDSC;
    }
}
