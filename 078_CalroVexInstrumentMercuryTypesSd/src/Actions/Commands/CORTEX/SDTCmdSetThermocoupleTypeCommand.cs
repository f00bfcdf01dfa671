// The SDT cortex set command named in the file name, written from its caller (SDTCortexNode);
// the id is of our own choosing: the set id (0x0301....) paired with the thermocouple type get id 0x03000002.
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Sets the thermocouple type; the type goes out as a 4-byte integer after the base
    /// command data.
    /// </summary>
    public class SDTCmdSetThermocoupleTypeCommand : MercuryCommand
    {
        public SDTCmdSetThermocoupleTypeCommand() : base(0x03010002u, InstrumentCommandType.Action, nameof(SDTCmdSetThermocoupleTypeCommand))
        { }

        public MercuryThermocoupleTypeEnum ThermocoupleType { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write((Int32)ThermocoupleType);
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetThermocoupleTypeCommand);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetThermocoupleTypeCommand cmd = o as SDTCmdSetThermocoupleTypeCommand;
            CheckParameter.ForAsFailure(cmd);
            ThermocoupleType = cmd.ThermocoupleType;
        }

        public override object Clone()
        {
            SDTCmdSetThermocoupleTypeCommand clone = new SDTCmdSetThermocoupleTypeCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
