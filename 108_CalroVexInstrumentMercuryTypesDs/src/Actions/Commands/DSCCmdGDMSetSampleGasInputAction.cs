/*
 * Sends the chosen sample gas input as a single 32-bit unsigned value, under 0x1018002 with type
 * Action. CopyFrom and Clone duplicate the input along with the base command state.
 */
using System;
using System.IO;

using CalroVex.Thermal.Mercury.InstrumentSupport;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands
{
    public class DSCCmdGDMSetSampleGasInputAction : MercuryCommand
    {
        public MercurySampleGasInputState SampleGasInput { get; set; }

        public DSCCmdGDMSetSampleGasInputAction() : base(0x1018002, InstrumentCommandType.Action, "DSCCmdGDMSetSampleGasInputAction")
        {
        }
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The cast to uint makes this write 4 bytes. An enum value with no named member goes
            // out as its raw number.
            writer.Write((uint)SampleGasInput);
        }

        public override string ToString()
        {
            // Enum.GetName returns null for a value with no named member, and the concatenation
            // then leaves only the label.
            return ("Sample Gas Source = " + Enum.GetName(typeof(MercurySampleGasInputState), SampleGasInput));
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdGDMSetSampleGasInputAction cmd = o as DSCCmdGDMSetSampleGasInputAction;
            CheckParameter.ForAsFailure(cmd, null);

            SampleGasInput = cmd.SampleGasInput;
        }

        public override Object Clone()
        {
            DSCCmdGDMSetSampleGasInputAction newCmd = new DSCCmdGDMSetSampleGasInputAction();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }
}
