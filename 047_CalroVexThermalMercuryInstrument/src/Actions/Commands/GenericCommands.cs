namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Sub-command ids of the common (cortex) commands. A cortex set command is its get command
    /// with 0x10000 added (system time 0x01/0x10001, location 0x04/0x10004).
    /// </summary>
    public static class GenericCommands
    {
        /// <summary>
        /// The cortex node's active errors id.
        /// </summary>
        public const uint MercuryGetActiveErrorsCommand = 0x0000000E;

        /// <summary>
        /// The same id MercuryDeviceSupport.MercurySetCombinedSystemTimeCommand sends (65571).
        /// </summary>
        public const uint MercurySetCombinedSystemTimeCommand = 0x00010023;
        public const uint MercuryGetCombinedSystemTime = 0x00000023;
    }
}
