/*
 * Sends a new standby humidity to the instrument. WriteToBinary appends the value after the base
 * command bytes, and CopyFrom and Clone carry the value over, so a clone sends the same number.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Sets the standby humidity, written as SAGetStandbyHumidityResponse reads it.
    /// </summary>
    public class SASetStandbyHumidityCommand : MercuryCommand
    {
        /// <summary>
        /// It is not range-checked here, so any float, NaN included, is written as it stands.
        /// </summary>
        public float StandbyHumidity { get; set; }
        public SASetStandbyHumidityCommand()
            : base(SACommsSubCommandId.SASetStandbyHumidityCommand, InstrumentCommandType.Action, "SASetStandbyHumidityCommand")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // BinaryWriter writes the float as four little-endian IEEE single-precision bytes
            // after the base bytes; 45.5 becomes one 4-byte value.
            writer.Write(StandbyHumidity);
        }

        public override string ToString()
        {
            return "SASetStandbyHumidityCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as-cast gives null for another type, and ForAsFailure checks that before
            // StandbyHumidity is copied.
            var cmd = o as SASetStandbyHumidityCommand;
            CheckParameter.ForAsFailure(cmd);
            StandbyHumidity = cmd.StandbyHumidity;
        }

        public override object Clone()
        {
            var copy = new SASetStandbyHumidityCommand();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
