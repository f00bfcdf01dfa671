/*
 * Decodes the prevent-run-below reply as one Int32, read after the base header, into
 * PreventRunBelow5Percent. CopyFrom and Clone duplicate that flag along with the base state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCCmdLNPGetPreventRunBelowPercentageResponse : MercuryResponse
    {
        public DSCCmdLNPGetPreventRunBelowPercentageResponse() { }
        public Boolean PreventRunBelow5Percent { get; set; }
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Only 1 yields true, and 0 or any other value yields false. This matches the 1 or 0
            // written by DSCCmdLNPSetPreventRunBelowPercentage.
            PreventRunBelow5Percent = reader.ReadInt32() == 1 ? true : false;
        }
        public override String ToString() => nameof(DSCCmdLNPGetPreventRunBelowPercentageResponse);
        public override void CopyFrom(Object objectToCopy)
        {
            base.CopyFrom(objectToCopy);
            CheckParameter.ForNull(objectToCopy);
            // The as cast gives null for an object of another type, and that result goes to
            // CheckParameter.ForAsFailure before the flag is read from it.
            DSCCmdLNPGetPreventRunBelowPercentageResponse setCmd = objectToCopy as DSCCmdLNPGetPreventRunBelowPercentageResponse;
            CheckParameter.ForAsFailure(setCmd);
            PreventRunBelow5Percent = setCmd.PreventRunBelow5Percent;
        }
        public override Object Clone()
        {
            DSCCmdLNPGetPreventRunBelowPercentageResponse retVal = new DSCCmdLNPGetPreventRunBelowPercentageResponse();
            retVal.CopyFrom(this);
            return retVal;
        }
    }

}
