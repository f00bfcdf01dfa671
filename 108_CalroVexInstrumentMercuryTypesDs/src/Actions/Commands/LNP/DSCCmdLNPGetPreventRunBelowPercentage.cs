/*
 * Requests the prevent-run-below setting with no payload of its own. MercuryCommand receives the
 * fixed code and the GetProperty kind, and DSCCmdLNPGetPreventRunBelowPercentageResponse decodes
 * the answer into one flag.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCCmdLNPGetPreventRunBelowPercentage : MercuryCommand
    {
        public DSCCmdLNPGetPreventRunBelowPercentage() : base(0x0100a005, InstrumentCommandType.GetProperty, "DSCCmdLNPGetPreventRunBelowPercentage") { }
        public override String ToString() => nameof(DSCCmdLNPGetPreventRunBelowPercentage);
        public override Object Clone()
        {
            DSCCmdLNPGetPreventRunBelowPercentage retVal = new DSCCmdLNPGetPreventRunBelowPercentage();
            CheckParameter.ForMismatchedType(retVal, this);
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
