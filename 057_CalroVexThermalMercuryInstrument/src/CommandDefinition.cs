/*
 * Describes one instrument command: its type, key, parameter item to send, item to read the reply
 * into, sub-command id, required connection level and timeout. Three constructors lead into one
 * full constructor. It validates the type and key, then fills in defaults: the standard timeout
 * when none is given, and the parameter item's id when the sub-command id is left at
 * uint.MaxValue. Apart from ResponseTimeout, every property has a non-public setter.
 */
using System;
using Immutable2;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public class CommandDefinition
    {
        /// <summary>
        /// Used whenever a constructor receives the int.MaxValue default for responseTimeout, which
        /// acts as the marker for no timeout given.
        /// </summary>
        private const int StandardResponseTimeout = 100000;

        /// <summary>
        /// Stays null unless passed to the first constructor. The second constructor chains through
        /// the first without a node, and the full constructor never sets it.
        /// </summary>
        public IMercuryNode Node { get; private set; }

        #region Data Members

        public InstrumentCommandType CommandType { get; protected set; }
        public string CommandKey { get; protected set; }
        public IInstrumentItemBinaryWritable CommandParameters { get; protected set; }
        public IInstrumentItemBinaryReadable CommandResponse { get; protected set; }
        public int ResponseTimeout { get; set; }

        //Specifies the required mode of connection (Prog/Setup) to be able to execute the command.
        public ConnectAs RequiredLevel { get; protected set; }

        public UInt32 SubCommandId { get; protected set; }
       

        #endregion

        #region Constructor

        /// <summary>
        /// Picks the connection level from the command type. GetVolatile may run when connected as
        /// Prog or Setup, and every other type requires Prog. Node is assigned only after the full
        /// constructor has finished.
        /// </summary>
        public CommandDefinition(InstrumentCommandType commandType, string commandKey,
                                 IInstrumentItemBinaryWritable commandParameters,
                                 IInstrumentItemBinaryReadable commandResponse, UInt32 subCommandId, int responseTimeout = int.MaxValue, IMercuryNode node = null)
            : this(commandType, commandKey, commandParameters, commandResponse, subCommandId,
                   commandType == InstrumentCommandType.GetVolatile ? ConnectAs.ProgOrSetup : ConnectAs.Prog, responseTimeout)
        {
            Node = node;
        }
        
        /// <summary>
        /// A command whose sub-command id is the id of its parameter item, with the default
        /// connection level and timeout; a command without a reply has no response.
        /// </summary>
        public CommandDefinition(InstrumentCommandType commandType, string commandKey,
                                 IInstrumentItemBinaryWritable commandParameters,
                                 IInstrumentItemBinaryReadable commandResponse = null)
            : this(commandType, commandKey, commandParameters, commandResponse, uint.MaxValue)
        {
        }

        public CommandDefinition(InstrumentCommandType commandType, string commandKey,
                                 IInstrumentItemBinaryWritable commandParameters,
                                 IInstrumentItemBinaryReadable commandResponse, UInt32 subCommandId, ConnectAs requiredLevel, int responseTimeout = int.MaxValue)
        {
            // Both checks run before any property is assigned.
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CommonComponents.General.CheckParameter.ForNullOrEmpty(commandKey);

            CommandType = commandType;
            CommandKey = commandKey;
            // Kept unless a responseTimeout argument other than the int.MaxValue default is given
            // a few lines below.
            ResponseTimeout = StandardResponseTimeout;
            CommandParameters = commandParameters;
            CommandResponse = commandResponse;
            SubCommandId = subCommandId;
            RequiredLevel = requiredLevel;
            // Example: passing 5000 stores 5000, and omitting the argument keeps 100000.
            // int.MaxValue cannot be requested through this parameter, though the public setter
            // can still assign it.
            if (responseTimeout != int.MaxValue)
            {
                ResponseTimeout = responseTimeout;
            }

            // The second constructor relies on this step to take the sub-command id from the
            // parameter item. Because it reads CommandParameters.Id, a parameter item must be
            // supplied whenever the sentinel is used.
            if (subCommandId == uint.MaxValue)
            {
                SubCommandId = CommandParameters.Id;
            }
        }

        #endregion

        #region Accessors

        public override string ToString()
        {
            // Example: key "GetStatus" with sub-command id 12 gives "GetStatus: 12".
            return CommandKey + ": " + SubCommandId;
        }


      
        #endregion
    }
}
