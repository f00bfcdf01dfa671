/*
 * Builds the command and response messages for a humidity chamber's standby temperature and
 * external temperature control. Each Set command is an Action whose WriteToBinary writes a single
 * payload value. The Get commands are GetProperty requests and declare no payload fields. The
 * response reads its float only after the base class has read its own part of the stream. Every
 * CopyFrom calls base.CopyFrom first and then copies its own fields, and each Clone makes a fresh
 * instance and fills it through CopyFrom, so a new field must be added to CopyFrom or clones will
 * lose it.
 */
using System.Text;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber
{
    public class SASetStandbyTemperatureCommand : MercuryCommand
    {
        /// <summary>
        /// The new modifier hides an inherited member of the same name; this value reaches the base
        /// class only through the constructor call below.
        /// </summary>
        private new const uint CommandNumberValue = 0x04014005;

        private new const string CommandName = "SASetStandbyTemperatureCommand";

        public float StandbyTemperature { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SASetStandbyTemperatureCommand()
            : base(CommandNumberValue, InstrumentCommandType.Action, CommandName)
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Writes 4 bytes, little-endian as BinaryWriter does, and nothing else, so the payload
            // is exactly one float; instrumentVersion is ignored.
            writer.Write(StandbyTemperature);
        }

        /// <summary>
        /// Indicates this object as a string
        /// </summary>
        public override string ToString()
        {
            // The interpolation only wraps a concatenation, giving for example "Standby
            // temperature = 25.5", formatted with the current culture.
            return $"{"Standby temperature = " + StandbyTemperature.ToString()}";
        }

        public override void CopyFrom(object o)
        {
            // The base copy runs before the null check, so a null argument reaches base.CopyFrom
            // first.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SASetStandbyTemperatureCommand;
            // The as cast yields null when o is another type, and this check reports that case
            // instead of letting the next line dereference null.
            CheckParameter.ForAsFailure(other);
            StandbyTemperature = other.StandbyTemperature;
        }

        /// <summary>
        /// Creates an object-copy of this type.
        /// </summary>
        /// <returns>Copy of ME!</returns>
        public override object Clone()
        {
            // Clone takes all of its state from CopyFrom, so it copies only what CopyFrom copies.
            var summer = new SASetStandbyTemperatureCommand();
            summer.CopyFrom(this);
            return summer;
        }
    }

    public class SAGetStandbyTemperatureCommand : MercuryCommand
    {
        private new const uint CommandNumberValue = 0x04004007;

        private new const string CommandName = "SAGetStandbyTemperatureCommand";

        /// <summary>
        /// Constructor
        /// </summary>
        public SAGetStandbyTemperatureCommand()
            : base(CommandNumberValue, InstrumentCommandType.GetProperty, CommandName)
        {
        }

        /// <summary>
        /// Indicates this object as a string
        /// </summary>
        public override string ToString()
        {
            return CommandName;
        }

        /// <summary>
        /// Creates an object-copy of this type.
        /// </summary>
        /// <returns>Copy of ME!</returns>
        public override object Clone()
        {
            var summer = new SAGetStandbyTemperatureCommand();
            CheckParameter.ForMismatchedType(summer, this);
            // This command declares no fields of its own, so only the inherited CopyFrom state is
            // carried into the copy.
            summer.CopyFrom(this);
            return summer;
        }
    }

    public class SAGetStandbyTemperatureResponse : MercuryResponse
    {

        public float StandbyTemperature { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base part must be read first so that the float comes from the bytes after it;
            // swapping the order would misread both.
            base.ReadFromBinary(reader, instrumentVersion);

            // Consumes 4 bytes; BinaryReader throws EndOfStreamException if fewer remain.
            StandbyTemperature = reader.ReadSingle();
        }


        public override string ToString()
        {
            var summer = new StringBuilder();
            // AppendLine adds a newline after the value, so this text ends with a line break,
            // unlike the Get command's ToString.
            summer.AppendFormat("Get Standby temperature: {0}", StandbyTemperature);
            summer.AppendLine();
            return summer.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAGetStandbyTemperatureResponse;
            CheckParameter.ForAsFailure(other);
            StandbyTemperature = other.StandbyTemperature;
        }

        public override object Clone()
        {
            var summer = new SAGetStandbyTemperatureResponse();
            summer.CopyFrom(this);
            return summer;
        }
    }

    public class SASetExternalTempControlCmd : MercuryCommand
    {

        private new const uint CommandNumberValue = 0x04014008;

        private new const string CommandName = "SASetExternalTempControlCmd";
        public uint State { get; set; }  //1 means Instrument is under external temperature control, UI is disabled. 0 means normal mode.

        public SASetExternalTempControlCmd()
            : base(CommandNumberValue, InstrumentCommandType.Action, CommandName)
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Writes the value as a 4-byte unsigned integer, sent unchanged whether or not it is 0
            // or 1.
            writer.Write(State);
        }

        public override string ToString()
        {
            return $"{"External Temperature Control = " + State.ToString()}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SASetExternalTempControlCmd;
            CheckParameter.ForAsFailure(other);
            State = other.State;
        }

        public override object Clone()
        {
            var summer = new SASetExternalTempControlCmd();
            summer.CopyFrom(this);
            return summer;
        }

    }

    public class SAGetExternalTempControlCmd : MercuryCommand
    {

        private new const uint CommandNumberValue = 0x04004009;

        private new const string CommandName = "SAGetExternalTempControlCmd";

        public SAGetExternalTempControlCmd()
            : base(CommandNumberValue, InstrumentCommandType.GetProperty, CommandName)
        {
        }

        public override string ToString()
        {
            return CommandName;
        }

        public override object Clone()
        {
            var summer = new SAGetExternalTempControlCmd();
            CheckParameter.ForMismatchedType(summer, this);
            // As with the standby Get command, there are no own fields, so the copy holds only
            // inherited state.
            summer.CopyFrom(this);
            return summer;
        }

    }

}
