/*
 * Defines a set/get pair for a shutter open state. The set action, 0x101C000, writes the state as
 * a 32-bit 1 or 0. The get command, 0x100C005 with type GetProperty, carries nothing beyond what
 * the base holds. The response reads a 4-byte flags word and keeps only its lowest bit. All three
 * classes duplicate themselves through CopyFrom, so base members travel with the state.
 */
using System;
using System.Collections;
using System.IO;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.PCA
{
    public class DSCCmdPCASetToggleShutterAction : MercuryCommand
    {
        public bool ShutterOpen { get; set; }

        public DSCCmdPCASetToggleShutterAction() : base(0x101C000, InstrumentCommandType.Action, "DSCCmdPCASetToggleShutterAction") { }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The conditional has type int, so 4 bytes are written, not BinaryWriter's 1-byte
            // bool.
            writer.Write(((ShutterOpen == true) ? 1 : 0));
        }

        public override string ToString()
        {
            return ("Shutter Open State = " + ShutterOpen.ToString());
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdPCASetToggleShutterAction cmd = o as DSCCmdPCASetToggleShutterAction;
            CheckParameter.ForAsFailure(cmd, null);

            ShutterOpen = cmd.ShutterOpen;
        }

        public override Object Clone()
        {
            DSCCmdPCASetToggleShutterAction newCmd = new DSCCmdPCASetToggleShutterAction();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }

    public class DSCCmdPCAGetToggleShutterAction : MercuryCommand
    {
        public DSCCmdPCAGetToggleShutterAction() : base(0x100C005, InstrumentCommandType.GetProperty, "DSCCmdPCAGetToggleShutterAction") { }

        public override string ToString()
        {
            return "DSCCmdPCAGetToggleShutterAction";
        }

        public override Object Clone()
        {
            DSCCmdPCAGetToggleShutterAction newCmd = new DSCCmdPCAGetToggleShutterAction();
            // No members are declared here, so the clone relies entirely on the base CopyFrom.
            CheckParameter.ForMismatchedType(newCmd, this, null);
            // copy over our own class members (also are in our base class even...)
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }


    public class DSCCmdPCAGetToggleShutterResponse : MercuryResponse
    {
        public DSCCmdPCAGetToggleShutterResponse() { }

        public Boolean ShutterOpen { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // ReadBytes returns fewer than 4 bytes if the stream ends early, without throwing. If
            // the array comes back empty, the index below throws ArgumentOutOfRangeException.
            byte[] flagsBytes = reader.ReadBytes(4);

            // BitArray numbers bits from the least significant bit of the first byte. For example,
            // bytes 03 00 00 00 set bits 0 and 1, giving ShutterOpen true; the other 31 bits are
            // ignored.
            BitArray flagsBits = new BitArray(flagsBytes);
            ShutterOpen = flagsBits[0];
        }

        public override string ToString()
        {
            return ("DSCCmdPCAGetToggleShutterResponse");
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdPCAGetToggleShutterResponse cmd = o as DSCCmdPCAGetToggleShutterResponse;
            CheckParameter.ForAsFailure(cmd, null);

            ShutterOpen = cmd.ShutterOpen;
        }

        public override Object Clone()
        {
            DSCCmdPCAGetToggleShutterResponse newCmd = new DSCCmdPCAGetToggleShutterResponse();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }
}
