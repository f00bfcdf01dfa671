/*
 * Names and numeric ids for the common Mercury commands. The names serve as command names and
 * text, and the ids serve as sub-command ids.
 */
using System;

namespace CalroVex.MercuryDeviceSupport
{
    public class MercuryCommonAction
    {
        public const string MercuryPingConnectionCommand = "MercuryPingConnectionCommand";
        public const string MercuryGetSystemTimeCommand = "MercuryGetSystemTimeCommand";
        public const string MercurySetSystemTimeCommand = "MercurySetSystemTimeCommand";
        public const string MercurySetCombinedSystemTimeCommand = "MercurySetCombinedSystemTimeCommand";
        public const string MercuryGetInstrumentVersionCommand = "MercuryGetInstrumentVersionCommand";
    }

    public class MercuryCommsCommonCommandId
    {
        /// <summary>
        /// UInt32.MaxValue is the value CommandDefinitionBase replaces with the parameter item's
        /// Id.
        /// </summary>
        public const UInt32 Default = UInt32.MaxValue;

        public const UInt32 MercuryGetSystemTimeCommand = 1;
        public const UInt32 MercurySetSystemTimeCommand = 65537;
        public const UInt32 MercuryPingConnectionCommand = 15;
        public const UInt32 MercurySetCombinedSystemTimeCommand = 65571;
        /// <summary>
        /// Matches the id passed by MercuryGetInstrumentVersionCommand's constructor.
        /// </summary>
        public const UInt32 MercuryGetInstrumentVersionCommand = 0;
    }
}
