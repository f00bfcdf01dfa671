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

        // Ids of our own choosing (no file gives them): event 2 follows event 1 (0x17), the rest
        // follow 0x23; each set is its get plus 0x10000.
        public const uint MercuryCortexEvent2GetCommand = 0x00000018;
        public const uint MercuryCortexEvent2SetCommand = 0x00010018;
        public const uint MercuryGetDefaultSamplingIntervalCommand = 0x0000002B;
        public const uint MercurySetDefaultSamplingIntervalCommand = 0x0001002B;
        public const uint MercuryGetDisplayTypeCommand = 0x0000002C;
        public const uint MercurySetDisplayTypeCommand = 0x0001002C;
        public const uint MercuryGetInstrumentModelCommand = 0x0000002D;
        public const uint MercurySetInstrumentModelCommand = 0x0001002D;
        public const uint MercuryCortexUnloadPanEndSequenceGetCommand = 0x0000002E;
        public const uint MercuryCortexUnloadPanEndSequenceSetCommand = 0x0001002E;
        public const uint MercuryCmdIsModulatedEnabledCommand = 0x0000002F;
    }
}
