namespace CalroVex.MercuryDSCTestService
{
    #region support classes

    /// <summary>
    /// DSC coin cell implementation defining the strings used for the DSC coin cell segment display
    /// </summary>
    public static class CoinCellSegmentDisplay
    {
        /// <summary>
        /// Text shown in the coin cell segment display for a room temperature jump value.
        /// </summary>
        public const string RoomTemperatureJumpValueDisplay = "0";
        public const string Event1OnValueDisplay = "True";
    }

    #endregion
}
