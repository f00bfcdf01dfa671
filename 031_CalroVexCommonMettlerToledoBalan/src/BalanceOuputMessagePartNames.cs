/*
 * Holds argument values written into outgoing balance messages: two key control modes and the
 * channel ids of the host, display and info units.
 */
namespace CalroVex.Common.MettlerToledoBalance
{
    internal static class BalanceOuputMessagePartNames
    {
        public const string FactoryKeyControlMode = "1";

        public const string NotificationOnlyKeyControlMode = "3";

        public const string MTSICSHostUnitChannelId = "0";

        public const string DisplayUnitChannel = "1";

        public const string InfoUnitChannel = "2";
    }
}
