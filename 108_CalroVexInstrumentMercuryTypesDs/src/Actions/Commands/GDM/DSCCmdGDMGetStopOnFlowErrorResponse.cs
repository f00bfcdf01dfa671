/*
 * Decodes the flow-error stop setting from a single Int32 into StopOnFlowError. CopyFrom and Clone
 * duplicate that flag along with the base state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.GDM
{
    public class DSCCmdGDMGetStopOnFlowErrorResponse : MercuryResponse
    {
        public DSCCmdGDMGetStopOnFlowErrorResponse() { }
        public bool StopOnFlowError { get; set; }
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // Only the value 1 counts as true, so 0, 2 and -1 all give false. This matches the 1
            // or 0 that DSCCmdGDMSetStopOnFlowErrorAction writes.
            StopOnFlowError = (reader.ReadInt32() == 1) ? true : false;
        }
        public override String ToString() => nameof(DSCCmdGDMGetStopOnFlowErrorResponse);
        public override void CopyFrom(Object objectToCopy)
        {
            base.CopyFrom(objectToCopy);
            CheckParameter.ForNull(objectToCopy);
            // The as cast yields null for an object of another type, and that result goes to
            // CheckParameter.ForAsFailure before the flag is read.
            DSCCmdGDMGetStopOnFlowErrorResponse stopOnFlowRateErrorCmd = objectToCopy as DSCCmdGDMGetStopOnFlowErrorResponse;
            CheckParameter.ForAsFailure(stopOnFlowRateErrorCmd);
            StopOnFlowError = stopOnFlowRateErrorCmd.StopOnFlowError;
        }
        public override Object Clone()
        {
            DSCCmdGDMGetStopOnFlowErrorResponse retVal = new DSCCmdGDMGetStopOnFlowErrorResponse();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
