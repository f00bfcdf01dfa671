/*
 * Describes one instrument command: its type, key, parameter and response items, sub-command id,
 * timeout and the connection level it needs. The shorter constructor derives the level from the
 * command type and forwards to the full one. The full constructor validates first, then fills in
 * defaults: a timeout of Int32.MaxValue selects the standard timeout, and a sub-command id of
 * UInt32.MaxValue selects the parameter item's Id.
 */
using System;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    public class CommandDefinitionBase
    {
        /// <summary>
        /// 100 * 1000 = 100000 milliseconds; used whenever the caller leaves responseTimeout at its
        /// default.
        /// </summary>
        private const int StandardResponseTimeout = 100 * 1000;         //100 seconds as default handshaking timeout

        public InstrumentCommandType CommandType { get; protected set; }
        public string CommandKey{ get; protected set; }
        public IInstrumentItem CommandParameters{ get; protected set; }
        public IInstrumentItemBinaryReadable CommandResponse{ get; protected set; }
        public int ResponseTimeout{ get; set; }
        public ConnectAs RequiredLevel { get; protected set; }
        public uint SubCommandId { get; protected set; }
        /// <summary>
        /// GetProperty commands need ConnectAs.Nobody, and every other type needs
        /// ConnectAs.AdminOnly.
        /// </summary>
        public CommandDefinitionBase(InstrumentCommandType commandType, string commandKey, IInstrumentItem commandParameters, IInstrumentItemBinaryReadable commandResponse, uint subCommandId,
            int responseTimeout=Int32.MaxValue)
            : this(commandType, commandKey, commandParameters, commandResponse, subCommandId, 
                  commandType == InstrumentCommandType.GetProperty ? ConnectAs.Nobody : ConnectAs.AdminOnly, responseTimeout)
         { }

        public CommandDefinitionBase(InstrumentCommandType commandType, string commandKey, IInstrumentItem commandParameters, IInstrumentItemBinaryReadable commandResponse, uint subCommandId,
                                         ConnectAs requiredLevel, int responseTimeout = Int32.MaxValue)
        {
            // Validation runs before any property is set.
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameter.ForNullOrEmpty(commandKey);
            CommandType = commandType;
            CommandKey = commandKey;
            ResponseTimeout = StandardResponseTimeout;
            CommandParameters = commandParameters;
            CommandResponse = commandResponse;
            SubCommandId = subCommandId;
            RequiredLevel = requiredLevel;
            // Int32.MaxValue means "not given". Passing 5000 gives a ResponseTimeout of 5000, and
            // omitting the argument gives 100000.
            if (responseTimeout != Int32.MaxValue)
            {
                ResponseTimeout = responseTimeout;
            }
            // UInt32.MaxValue is the same value as MercuryCommsCommonCommandId.Default. With it,
            // the id comes from CommandParameters.Id, so CommandParameters must be non-null in
            // that case.
            if (subCommandId == UInt32.MaxValue)
            {
                SubCommandId = CommandParameters.Id;
           }
        }
        public override string ToString()
        {
            // For key "Ping" and sub-command 15 this gives "Ping: 15".
            return CommandKey + ": " + SubCommandId.ToString(); 
        }
    }
}
