/*
 * Defines the auto-sampler action that carries a pan type under id 16850975. WriteToBinary emits
 * the base data and then PanType, and Clone builds a new instance and fills it via CopyFrom.
 */
using System.IO;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    public class DscAutoSamplerSetGripperClosedOffsetDefaultCommand : MercuryCommand
    {
        public DscAutoSamplerSetGripperClosedOffsetDefaultCommand() :
            base(DSCCommsSubCommandId.DscAutoSamplerSetGripperClosedOffsetDefault, InstrumentCommandType.Action, "DSCAutoSamplerSetGripperClosedOffsetDefault")
        {

        }
        public uint PanType { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Base data goes first so that PanType follows it as a 4-byte uint; swapping the two
            // calls changes the byte layout.
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(PanType);
        }

        public override object Clone()
        {
            DscAutoSamplerSetGripperClosedOffsetDefaultCommand clone = new DscAutoSamplerSetGripperClosedOffsetDefaultCommand();
            clone.CopyFrom(this);
            return clone;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            DscAutoSamplerSetGripperClosedOffsetDefaultCommand instance = o as DscAutoSamplerSetGripperClosedOffsetDefaultCommand;

            PanType = instance.PanType;
        }
    }
}
