/*
 * Defines the messages exchanged with the instrument to switch RheoGuide control modes and to use
 * the RheoGuide mailboxes: Get commands with their responses, and Set commands that carry data.
 * Each command passes a numeric id, a Get or Set type and a name to its base class. Responses read
 * their own fields from a BinaryReader after the base has read its part, and Set commands write
 * theirs after the base has written. Switch-mode messages come in initiator and replier forms, and
 * only the replier forms carry a response type. Clone creates a new instance and fills it through
 * CopyFrom, so a field added to a class must also be added to its CopyFrom to survive cloning.
 */
using System;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Replier-side switch-mode result. After the base fields it reads the command type, a 16-byte
    /// instance id, the mode and, unless the command type is CurrentMode, a response type.
    /// </summary>
    public sealed class ArGetSwitchModeReplierResultResponse :
        ArGetMercuryResponse
    {
        public RheoGuideModeSwitchCommandType CommandType { get; private set; }
        public Guid InstanceId { get; private set; }
        public RheoGuideControlMode Mode { get; private set; }
        public RheoGuideModeSwitchResponseType ResponseType { get; private set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            CommandType = (RheoGuideModeSwitchCommandType)reader.ReadInt32();
            // Builds the Guid from 16 raw bytes, the same layout that Guid.ToByteArray writes on
            // the Set side.
            InstanceId = new Guid(reader.ReadBytes(16));
            Mode = (RheoGuideControlMode)reader.ReadInt32();
            // For CurrentMode no fourth value is read and ResponseType becomes NA. Every other
            // command type reads one more Int32.
            ResponseType = (CommandType == RheoGuideModeSwitchCommandType.CurrentMode)
                ? RheoGuideModeSwitchResponseType.NA
                : (RheoGuideModeSwitchResponseType)reader.ReadInt32();
        }

        /// <summary>
        /// ResponseType is left out of this text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} instanceId:{1} commandType:{2} mode:{3}", GetType().Name, InstanceId, CommandType, Mode);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CalroVex.CommonComponents.General.CheckParameter.ForNull(o);
            // A direct cast, so an object of any other type throws InvalidCastException here.
            var typedObj = (ArGetSwitchModeReplierResultResponse)o;
            Mode = typedObj.Mode;
            InstanceId = typedObj.InstanceId;
            CommandType = typedObj.CommandType;
            ResponseType = typedObj.ResponseType;
        }

        /// <summary>
        /// Starts from a default instance and takes every field, the base ones included, through
        /// CopyFrom.
        /// </summary>
        public override object Clone()
        {
            var obj = new ArGetSwitchModeReplierResultResponse();
            obj.CopyFrom(this);
            return obj;
        }
    }

    /// <summary>
    /// Get request with no payload of its own. It is identified only by its fixed command id, its
    /// name and the Get type.
    /// </summary>
    public sealed class ArGetSwitchModeReplierResultCommand : MercuryCommand
    {
        private const string CommandName = "ArGetSwitchModeReplierResultCommand";

        public ArGetSwitchModeReplierResultCommand()
            : base(0x08000145u, InstrumentCommandType.Get, CommandName)
        {
        }

        public override string ToString()
        {
            return CommandName;
        }

        public override object Clone()
        {
            var obj = new ArGetSwitchModeReplierResultCommand();
            obj.CopyFrom(this);
            return obj;
        }

    }

    /// <summary>
    /// Same shape as the replier result command; only the command id and the name differ.
    /// </summary>
    public sealed class ArGetSwitchModeInitiatorResultCommand : MercuryCommand
    {
        private const string CommandName = "ArGetSwitchModeInitiatorResultCommand";

        public ArGetSwitchModeInitiatorResultCommand()
            : base(0x08000144u, InstrumentCommandType.Get, CommandName)
        {
        }

        public override string ToString()
        {
            return CommandName;
        }

        public override object Clone()
        {
            var obj = new ArGetSwitchModeInitiatorResultCommand();
            obj.CopyFrom(this);
            return obj;
        }

    }

    /// <summary>
    /// Initiator-side result. It has the same layout as the replier response without the trailing
    /// response type, so exactly three values are read after the base fields.
    /// </summary>
    public sealed class ArGetSwitchModeInitiatorResultResponse :
       ArGetMercuryResponse
    {
        public RheoGuideModeSwitchCommandType CommandType { get; private set; }
        public Guid InstanceId { get; private set; }
        public RheoGuideControlMode Mode { get; private set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            CommandType = (RheoGuideModeSwitchCommandType)reader.ReadInt32();
            InstanceId = new Guid(reader.ReadBytes(16));
            Mode = (RheoGuideControlMode)reader.ReadInt32();
        }

        public override string ToString()
        {
            return string.Format("{0} instanceId:{1} commandType:{2} mode:{3}", GetType().Name, InstanceId, CommandType, Mode);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CalroVex.CommonComponents.General.CheckParameter.ForNull(o);
            var typedObj = (ArGetSwitchModeInitiatorResultResponse)o;
            Mode = typedObj.Mode;
            InstanceId = typedObj.InstanceId;
            CommandType = typedObj.CommandType;
        }

        public override object Clone()
        {
            var obj = new ArGetSwitchModeInitiatorResultResponse();
            obj.CopyFrom(this);
            return obj;
        }
    }

    /// <summary>
    /// Both the command id and the name come from the enum value passed in, so this one class
    /// serves each mailbox Get command.
    /// </summary>
    public sealed class ArGetRheoGuideMailboxCommand : MercuryCommand, IArGetRheoGuideMailboxCommand
    {
        private readonly RheoGuideMailboxGetCommands _rheoGuideGetCommand;
        public ArGetRheoGuideMailboxCommand(RheoGuideMailboxGetCommands rheoGuideGetCommand) :
            base((uint)rheoGuideGetCommand, InstrumentCommandType.Get, rheoGuideGetCommand.ToString())
        {
            _rheoGuideGetCommand = rheoGuideGetCommand;
        }

        public override string ToString()
        {
            return _rheoGuideGetCommand.ToString();
        }

        public override object Clone()
        {
            // The enum value is passed to the constructor because it is a readonly field that
            // CopyFrom does not set.
            var obj = new ArGetRheoGuideMailboxCommand(_rheoGuideGetCommand);
            obj.CopyFrom(this);
            return obj;
        }
    }

    public sealed class ArGetRheoGuideMailboxResponse :
       ArGetMercuryResponse, IArGetRheoGuideMailboxResponse
    {
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Reads a fixed 992-byte block after the base fields. If the stream ends sooner,
            // ReadBytes returns a shorter array rather than throwing.
            var payload = reader.ReadBytes(992);
            Payload = ImmutableList<byte>.Create(payload);
        }

        public IImmutableList<byte> Payload { get; set; }

        public override string ToString()
        {
            return "ArGetRheoGuideMailboxResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var typedO = o as ArGetRheoGuideMailboxResponse;
            CheckParameter.ForAsFailure(typedO);

            // A null source payload becomes an empty list rather than null; otherwise a new
            // immutable list is built from the source bytes.
            Payload = typedO.Payload == null ? ImmutableList<byte>.Empty : ImmutableList<byte>.Create(typedO.Payload);
        }

        public override object Clone()
        {
            var obj = new ArGetRheoGuideMailboxResponse();
            obj.CopyFrom(this);
            return obj;
        }
    }

    /// <summary>
    /// Replier-side Set command. The default constructor describes a CurrentMode query in Trios
    /// mode with an empty instance id and an NA response; the other constructor sets all four
    /// values.
    /// </summary>
    internal sealed class ArSetSwitchModeReplierCommand :
        ArSetMercuryCommand
    {
        private const string CommandName = "ArSetSwitchModeReplierCommand";

        public RheoGuideModeSwitchCommandType CommandType { get; private set; }
        public RheoGuideControlMode Mode { get; private set; }
        public Guid InstanceId { get; private set; }
        public RheoGuideModeSwitchResponseType ResponseType { get; private set; }

        public ArSetSwitchModeReplierCommand()
            : base(0x08010145u, InstrumentCommandType.Set, CommandName)
        {
            CommandType = RheoGuideModeSwitchCommandType.CurrentMode;
            Mode = RheoGuideControlMode.Trios;
            InstanceId = Guid.Empty;
            ResponseType = RheoGuideModeSwitchResponseType.NA;
        }

        public ArSetSwitchModeReplierCommand(RheoGuideModeSwitchCommandType commandType, RheoGuideControlMode mode, Guid instanceId, RheoGuideModeSwitchResponseType response)
            : base(0x08010145u, InstrumentCommandType.Set, CommandName)
        {
            CommandType = commandType;
            Mode = mode;
            InstanceId = instanceId;
            ResponseType = response;
        }

        /// <summary>
        /// Writes in the same order the replier result response reads: command type, instance id
        /// bytes, mode, response type.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write((int)CommandType);
            // Guid.ToByteArray always yields 16 bytes, the layout new Guid(byte[]) reads back.
            writer.Write(InstanceId.ToByteArray());
            writer.Write((int)Mode);
            // The response type is written for every command type, CurrentMode included.
            writer.Write((int)ResponseType);
        }

        public override string ToString()
        {
            return CommandName;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // A direct cast with no null check, so a null or wrongly typed argument throws here.
            var typedObj = (ArSetSwitchModeReplierCommand)o;
            CommandType = typedObj.CommandType;
            InstanceId = typedObj.InstanceId;
            Mode = typedObj.Mode;
            ResponseType = typedObj.ResponseType;
        }
        public override object Clone()
        {
            var obj = new ArSetSwitchModeReplierCommand();
            obj.CopyFrom(this);
            return obj;
        }
    }

    /// <summary>
    /// Initiator-side Set command. It writes the same fields as the replier command except the
    /// response type.
    /// </summary>
    public sealed class ArSetSwitchModeInitiatorCommand :
    ArSetMercuryCommand
    {
        private const string CommandName = "ArSetSwitchModeInitiatorCommand";

        public RheoGuideModeSwitchCommandType CommandType { get; private set; }
        public RheoGuideControlMode Mode { get; private set; }
        public Guid InstanceId { get; private set; }

        public ArSetSwitchModeInitiatorCommand()
            : base(0x08010144u, InstrumentCommandType.Set, CommandName)
        {
            CommandType = RheoGuideModeSwitchCommandType.CurrentMode;
            Mode = RheoGuideControlMode.Trios;
            InstanceId = Guid.Empty;
        }

        public ArSetSwitchModeInitiatorCommand(RheoGuideModeSwitchCommandType commandType, RheoGuideControlMode mode, Guid instanceId)
            : base(0x08010144u, InstrumentCommandType.Set, CommandName)
        {
            CommandType = commandType;
            Mode = mode;
            InstanceId = instanceId;
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write((int)CommandType);
            writer.Write(InstanceId.ToByteArray());
            // Nothing follows the mode for the initiator form.
            writer.Write((int)Mode);
        }

        public override string ToString()
        {
            return CommandName;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            var typedObj = (ArSetSwitchModeInitiatorCommand)o;
            CommandType = typedObj.CommandType;
            InstanceId = typedObj.InstanceId;
            Mode = typedObj.Mode;
        }
        public override object Clone()
        {
            var obj = new ArSetSwitchModeInitiatorCommand();
            obj.CopyFrom(this);
            return obj;
        }
    }

    public sealed class ArSetRheoGuideMailboxCommand : ArSetMercuryCommand, IArSetRheoGuideMailboxCommand
    {
        private readonly RheoGuideMailboxSetCommands _setCommand;
        /// <summary>
        /// Pairs each mailbox Set command with the Get command for the same mailbox number, 331
        /// through 340. The object array lists them as consecutive key and value entries.
        /// </summary>
        private static readonly IImmutableDictionary<RheoGuideMailboxSetCommands, RheoGuideMailboxGetCommands>
            _setCommandToGetCommandMap =
                ImmutableDictionary<RheoGuideMailboxSetCommands, RheoGuideMailboxGetCommands>.Create(
                    new object[]
                    {
                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox331Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox331Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox332Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox332Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox333Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox333Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox334Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox334Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox335Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox335Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox336Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox336Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox337Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox337Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox338Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox338Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox339Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox339Command,

                        RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox340Command,
                        RheoGuideMailboxGetCommands.ArGetRheoGuideMailbox340Command
                    });

        public ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands rheoGuideSetCommand) :
            base((uint)rheoGuideSetCommand, InstrumentCommandType.Set, rheoGuideSetCommand.ToString())
        {
            _setCommand = rheoGuideSetCommand;
        }

        public IImmutableList<byte> Payload { get; set; }

        public RheoGuideMailboxGetCommands RheoGuideGetCommand
        {
            // Looked up in the static map on each read, using the Set command given to the
            // constructor.
            get { return _setCommandToGetCommandMap.Get(_setCommand); }
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The payload bytes follow the base fields with no length prefix, so Payload must be
            // assigned before this is called.
            writer.Write(Payload.ToArray());
        }

        public override string ToString()
        {
            return _setCommand.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var typedO = o as ArSetRheoGuideMailboxCommand;
            CheckParameter.ForAsFailure(typedO);
            // Builds a new list from the source command's payload.
            Payload = ImmutableList<byte>.Create(typedO.Payload);
        }

        public override object Clone()
        {
            // The Set command enum goes through the constructor because CopyFrom copies only the
            // payload and the base fields.
            var obj = new ArSetRheoGuideMailboxCommand(_setCommand);
            obj.CopyFrom(this);
            return obj;
        }
    }
}
