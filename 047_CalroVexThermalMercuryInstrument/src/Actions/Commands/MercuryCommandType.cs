namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Sub-command ids of the cortex firmware commands; a set command is its get command with
    /// 0x10000 added.
    /// </summary>
    public enum MercuryCommandType : uint
    {
        /// <summary>
        /// Get of event 1; MercuryCortexEvent1SetCommand sets it with 0x10017.
        /// </summary>
        MercuryCortexEvenet1Get = 0x00000017,
    }
}
