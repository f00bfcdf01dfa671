/*
 * Sets the humidity chamber temperature control state. WriteToBinary appends State as a 32-bit
 * word after the base bytes, and CopyFrom and Clone copy it.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber
{
    /// <summary>
    /// Switches the humidity chamber temperature control; State is a 32-bit word like SASetExternalTempControlCmd.State.
    /// </summary>
    public class SASetTemperatureControlCommand : MercuryCommand
    {
        /// <summary>
        /// This is any unsigned 32-bit value; nothing here restricts which values may be sent.
        /// </summary>
        public uint State { get; set; }
        public SASetTemperatureControlCommand()
            : base(SACommsSubCommandId.SASetTemperatureControlCommand, InstrumentCommandType.Action, "SASetTemperatureControlCommand")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // It is written as four little-endian bytes; a State of 1 goes out as 01 00 00 00.
            writer.Write(State);
        }

        public override string ToString()
        {
            return "SASetTemperatureControlCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as SASetTemperatureControlCommand;
            // The cast result is checked by ForAsFailure before State is read from it.
            CheckParameter.ForAsFailure(cmd);
            State = cmd.State;
        }

        public override object Clone()
        {
            var copy = new SASetTemperatureControlCommand();
            // The new instance is type-checked against this one before CopyFrom copies State and
            // the base state.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
