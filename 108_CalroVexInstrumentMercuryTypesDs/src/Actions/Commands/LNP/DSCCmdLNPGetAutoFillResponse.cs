/*
 * Decodes the auto-fill reply after the base header: an Int32 flag goes into AutoFill and a 4-byte
 * float into Percentage. This is the order DSCCmdLNPSetAutoFillCommand writes, and CopyFrom and
 * Clone duplicate both values.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCCmdLNPGetAutoFillResponse : MercuryResponse
    {
        public DSCCmdLNPGetAutoFillResponse() { }
        public Boolean AutoFill { get; set; }
        public Single Percentage { get; set; }
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Only 1 counts as true and any other Int32 gives false. The flag must be read first
            // because the float follows it in the stream.
            AutoFill = reader.ReadInt32() == 1 ? true : false;
            Percentage = reader.ReadSingle();
        }
        public override String ToString() => nameof(DSCCmdLNPGetAutoFillResponse);
        public override void CopyFrom(Object objectToCopy)
        {
            base.CopyFrom(objectToCopy);
            CheckParameter.ForNull(objectToCopy);
            // The as cast gives null for an object of another type, and
            // CheckParameter.ForAsFailure receives that result before either value is copied.
            DSCCmdLNPGetAutoFillResponse setCmd = objectToCopy as DSCCmdLNPGetAutoFillResponse;
            CheckParameter.ForAsFailure(setCmd);
            AutoFill = setCmd.AutoFill;
            Percentage = setCmd.Percentage;
        }
        public override Object Clone()
        {
            DSCCmdLNPGetAutoFillResponse retVal = new DSCCmdLNPGetAutoFillResponse();
            retVal.CopyFrom(this);
            return retVal;
        }
    }

}
