/*
 * Range checks for the instrument enums, done by casting each value to int and passing it to
 * CheckParameter.ForOutOfRange with a lower bound of 0. Command type is checked by both
 * CommandDefinitionBase and InstrumentCommand before they store anything.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryDeviceSupport
{
    public static class CheckParameterHelper
    {
        public static void ForBadInstrumentCommandType(InstrumentCommandType commandType)
        {
            // The upper bound is GetVolatile, so any command type whose integer value lies above
            // it falls outside the range.
            CheckParameter.ForOutOfRange((int)commandType, 0, (int)InstrumentCommandType.GetVolatile);
        }

        public static void ForBadConnectAs(ConnectAs connectAs)
        {
            // The bound is the literal 2 and is not taken from the enum.
            CheckParameter.ForOutOfRange((int)connectAs, 0, 2);
        }

        /// <summary>
        /// The same check, called on the value.
        /// </summary>
        public static void CheckParameterBadConnectAs(this ConnectAs connectAs)
        {
            ForBadConnectAs(connectAs);
        }

        public static void ForBadInstrumentCommandResult(InstrumentCommandResult commandResult)
        {
            // The upper bound is FailedResponseDeserializeException, so any result value above it
            // falls outside the range.
            CheckParameter.ForOutOfRange((int)commandResult, 0, (int)InstrumentCommandResult.FailedResponseDeserializeException);
        }
    }
}
