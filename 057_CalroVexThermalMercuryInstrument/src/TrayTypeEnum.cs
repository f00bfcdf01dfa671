namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// There is no member for 0, so default(TrayTypeEnum) has no name.
    /// </summary>
    public enum TrayTypeEnum
    {
        /// <summary>
        /// Casting a member to int gives its position count, for example 25 for Position25.
        /// </summary>
        Position10 = 10, // Value is the actual number of positions
        Position25 = 25, // Value is the actual number of positions
        None = 0,         // No tray
        NactPans = 26,
        Tga = 27,
        TenSampleTray = Position10,
    }
}
