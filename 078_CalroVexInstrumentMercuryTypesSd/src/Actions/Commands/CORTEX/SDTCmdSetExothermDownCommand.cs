// The SDT cortex set command named in the file name, written from its caller (SDTCortexNode);
// the id is of our own choosing: the set id (0x0301....) paired with the exotherm get id 0x03000003.
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Sets the exotherm direction; the direction goes out as a 4-byte integer after the base
    /// command data.
    /// </summary>
    public class SDTCmdSetExothermDownCommand : MercuryCommand
    {
        public SDTCmdSetExothermDownCommand() : base(0x03010003u, InstrumentCommandType.Action, nameof(SDTCmdSetExothermDownCommand))
        { }

        public MercuryExothermDirectionEnum ExothermDirection { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write((Int32)ExothermDirection);
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetExothermDownCommand);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetExothermDownCommand cmd = o as SDTCmdSetExothermDownCommand;
            CheckParameter.ForAsFailure(cmd);
            ExothermDirection = cmd.ExothermDirection;
        }

        public override object Clone()
        {
            SDTCmdSetExothermDownCommand clone = new SDTCmdSetExothermDownCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
