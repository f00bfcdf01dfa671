/*
 * Asks for the flow-error stop setting with no payload of its own. MercuryCommand receives the
 * fixed code and the GetProperty kind, and DSCCmdGDMGetStopOnFlowErrorResponse decodes the answer
 * into one flag.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.GDM
{
    public class DSCCmdGDMGetStopOnFlowErrorAction : MercuryCommand
    {
        public DSCCmdGDMGetStopOnFlowErrorAction() : base(0x01008004, InstrumentCommandType.GetProperty, "DSCCmdGDMGetStopOnFlowErrorAction") { }
        public override String ToString() => nameof(DSCCmdGDMGetStopOnFlowErrorAction);
        public override Object Clone()
        {
            DSCCmdGDMGetStopOnFlowErrorAction retVal = new DSCCmdGDMGetStopOnFlowErrorAction();
            CheckParameter.ForMismatchedType(retVal, this);
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
