// The SDT cortex set command named in the file name, written from its caller (SDTCortexNode);
// the id is of our own choosing: the set id (0x0301....) paired with the sample mode get id 0x03000010.
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Sets the sample mode; the mode goes out as a 4-byte integer after the base
    /// command data.
    /// </summary>
    public class SDTCmdSetSampleModeCommand : MercuryCommand
    {
        public SDTCmdSetSampleModeCommand() : base(0x03010010u, InstrumentCommandType.Action, nameof(SDTCmdSetSampleModeCommand))
        { }

        public SampleModeEnum Mode { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write((Int32)Mode);
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetSampleModeCommand);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetSampleModeCommand cmd = o as SDTCmdSetSampleModeCommand;
            CheckParameter.ForAsFailure(cmd);
            Mode = cmd.Mode;
        }

        public override object Clone()
        {
            SDTCmdSetSampleModeCommand clone = new SDTCmdSetSampleModeCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
