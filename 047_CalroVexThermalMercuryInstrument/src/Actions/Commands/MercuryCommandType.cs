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

        // Ids of our own choosing (no file gives them); set-only ids carry the 0x10000 set bit.
        Name = 0x00000024,
        SerialNumber = 0x00000025,
        ReadFile = 0x00000026,
        WriteFile = 0x00010027,
        GetFileSize = 0x00000028,
        DeleteFile = 0x00010029,
        FwGoNextSegment = 0x0001002A,
    }
}
