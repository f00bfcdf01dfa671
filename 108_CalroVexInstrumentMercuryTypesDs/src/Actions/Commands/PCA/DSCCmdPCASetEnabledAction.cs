/*
 * Defines a set/get pair for an enabled flag. The set action, 0x101C001, writes the flag as a
 * 32-bit 1 or 0. The get command, 0x100C000 with type GetProperty, carries no payload of its own.
 * The response decodes a 32-bit reply back into a bool. Each class duplicates itself through
 * CopyFrom, so base members travel with the flag.
 */
using System;
using System.IO;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.PCA
{
    public class DSCCmdPCASetEnabledAction : MercuryCommand
    {
        public bool IsEnabled { get; set; }

        public DSCCmdPCASetEnabledAction() : base(0x101C001, InstrumentCommandType.Action, "DSCCmdPCASetEnabledAction") { }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The conditional has type int, so this writes 4 bytes holding 1 or 0, not the 1-byte
            // form BinaryWriter uses for a bool. This matches the 4-byte read in the response.
            writer.Write(((IsEnabled == true) ? 1 : 0));
        }

        public override string ToString()
        {
            return ("Shutter Enabled State = " + IsEnabled.ToString());
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdPCASetEnabledAction cmd = o as DSCCmdPCASetEnabledAction;
            CheckParameter.ForAsFailure(cmd, null);

            IsEnabled = cmd.IsEnabled;
        }

        public override Object Clone()
        {
            DSCCmdPCASetEnabledAction newCmd = new DSCCmdPCASetEnabledAction();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }

    public class DSCCmdPCAGetEnabledAction : MercuryCommand
    {
        public DSCCmdPCAGetEnabledAction() : base(0x100C000, InstrumentCommandType.GetProperty, "DSCCmdPCAGetEnabledAction") { }

        public override string ToString()
        {
            return "DSCCmdPCAGetEnabledAction";
        }

        public override Object Clone()
        {
            DSCCmdPCAGetEnabledAction newCmd = new DSCCmdPCAGetEnabledAction();
            // This class declares no members of its own, so the base CopyFrom does all of the
            // copying.
            CheckParameter.ForMismatchedType(newCmd, this, null);
            // copy over our own class members (also are in our base class even...)
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }

    public class DSCCmdPCAGetEnabledResponse : MercuryResponse
    {
        public DSCCmdPCAGetEnabledResponse() { }

        public Boolean IsEnabled { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Consumes 4 bytes, and only an exact 1 counts as enabled: a reply of 2 or -1 reads as
            // false.
            IsEnabled = (reader.ReadInt32() == 1);
        }

        public override string ToString()
        {
            return ("DSCCmdPCAGetEnabledResponse");
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdPCAGetEnabledResponse cmd = o as DSCCmdPCAGetEnabledResponse;
            CheckParameter.ForAsFailure(cmd, null);

            IsEnabled = cmd.IsEnabled;
        }

        public override Object Clone()
        {
            DSCCmdPCAGetEnabledResponse newCmd = new DSCCmdPCAGetEnabledResponse();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }
}
