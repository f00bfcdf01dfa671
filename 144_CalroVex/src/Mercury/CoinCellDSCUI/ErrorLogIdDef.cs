namespace CalroVex.Mercury.CoinCellDSCUI
{
    /// <summary>
    /// Notification codes of the coin cell calibration messages. The values are of our own
    /// choosing (no file gives them), the next ones after the thermal notification numbers.
    /// </summary>
    public static class ErrorLogIdDef
    {
        public const ushort Analysis = 12037;
        public const ushort Calibration = 12038;
    }
}
