namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Notification codes of ElectroForce instrument file errors.
    /// </summary>
    public static class ErrorCodeId
    {
        /// <summary>A live-tracked file that cannot be tracked (too large).</summary>
        public const ushort EtcInstrLwsBadFile = 1;
    }
}
