/*
 * Defines a set/get pair for a use-third-party flag. The set action writes the flag as a 32-bit 1
 * or 0 under 0x101C002. The get command sends nothing beyond its base state under 0x100C006. The
 * response turns a 32-bit reply back into a bool. Each class copies through CopyFrom after the
 * base members, and Clone builds a new instance and fills it that way.
 */
using System;
using System.IO;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.PCA
{
    public class DSCCmdPCASetUseThirdPartyAction : MercuryCommand
    {
        public bool UseThirdParty { get; set; }

        public DSCCmdPCASetUseThirdPartyAction() : base(0x101C002, InstrumentCommandType.Action, "DSCCmdPCASetUseThirdPartyAction") { }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Writes an Int32, which is 4 bytes, because the conditional has type int; the
            // response reads the same width back.
            writer.Write(((UseThirdParty == true) ? 1 : 0));
        }

        public override string ToString()
        {
            return ("Use Third Party = " + UseThirdParty.ToString());
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdPCASetUseThirdPartyAction cmd = o as DSCCmdPCASetUseThirdPartyAction;
            CheckParameter.ForAsFailure(cmd, null);

            UseThirdParty = cmd.UseThirdParty;
        }

        public override Object Clone()
        {
            DSCCmdPCASetUseThirdPartyAction newCmd = new DSCCmdPCASetUseThirdPartyAction();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }

    public class DSCCmdPCAGetUseThirdPartyAction : MercuryCommand
    {
        public DSCCmdPCAGetUseThirdPartyAction() : base(0x100C006, InstrumentCommandType.GetProperty, "DSCCmdPCAGetUseThirdPartyAction") { }

        public override string ToString()
        {
            return "DSCCmdPCAGetUseThirdPartyAction";
        }

        public override Object Clone()
        {
            DSCCmdPCAGetUseThirdPartyAction newCmd = new DSCCmdPCAGetUseThirdPartyAction();
            // The class adds no members, so the base CopyFrom carries everything the clone needs.
            CheckParameter.ForMismatchedType(newCmd, this, null);
            // copy over our own class members (also are in our base class even...)
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }

    public class DSCCmdPCAGetUseThirdPartyActionResponse : MercuryResponse
    {
        public DSCCmdPCAGetUseThirdPartyActionResponse() { }

        public Boolean UseThirdParty { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Compares the whole 32-bit word to 1, so only that exact value means true; 0, 2 or
            // any other value gives false.
            UseThirdParty = (reader.ReadInt32() == 1);
        }

        public override string ToString()
        {
            // The text includes the decoded value, so a reply of 1 prints as "... = True".
            return ("DSCCmdPCAGetUseThirdPartyActionResponse = " + UseThirdParty.ToString());
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdPCAGetUseThirdPartyActionResponse cmd = o as DSCCmdPCAGetUseThirdPartyActionResponse;
            CheckParameter.ForAsFailure(cmd, null);

            UseThirdParty = cmd.UseThirdParty;
        }

        public override Object Clone()
        {
            DSCCmdPCAGetUseThirdPartyActionResponse newCmd = new DSCCmdPCAGetUseThirdPartyActionResponse();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }
}
