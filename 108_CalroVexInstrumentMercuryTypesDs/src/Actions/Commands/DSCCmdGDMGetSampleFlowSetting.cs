/*
 * Holds a sample flow rate as one float and moves it to and from the binary stream. It is passed
 * to the base constructor as 0x100800A with type Action. ReadFromBinary and WriteToBinary use the
 * same 4-byte layout, so a value written and then read back comes through unchanged.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands
{
    public class DSCCmdGDMGetSampleFlowSetting : MercuryCommand, IInstrumentItemBinaryReadable
    {
        public float FlowRatemLmin { get; set; }

        public DSCCmdGDMGetSampleFlowSetting() : base(0x100800A, InstrumentCommandType.Action, "DSCCmdGDMGetSampleFlowSetting") { }

        //IMercuryBinaryReadable
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Reads exactly 4 bytes as a little-endian IEEE single, as BinaryReader does, so the
            // next item in the stream starts right after them.
            FlowRatemLmin = reader.ReadSingle();
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(FlowRatemLmin);
        }

        public override string ToString()
        {
            return ("Flow Rate = " + FlowRatemLmin.ToString());
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdGDMGetSampleFlowSetting cmd = o as DSCCmdGDMGetSampleFlowSetting;
            CheckParameter.ForAsFailure(cmd, null);

            FlowRatemLmin = cmd.FlowRatemLmin;
        }

        public override Object Clone()
        {
            // Filling the new instance through CopyFrom brings the base members and the flow rate
            // across together.
            DSCCmdGDMGetSampleFlowSetting newCmd = new DSCCmdGDMGetSampleFlowSetting();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }
}
