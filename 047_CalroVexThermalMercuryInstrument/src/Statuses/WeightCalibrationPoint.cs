namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    /// <summary>
    /// Enumerated type to serialize between app and instrument states that needs to know
    /// whether ongoing weight calibration should have a lower or upper calibration line.
    /// </summary>
    public enum WeightCalibrationPoint
    {
        /// <summary>
        /// The lower weight calibration point
        /// </summary>
        Lower,
        /// <summary>
        /// The upper weight calibration point
        /// </summary>
        Upper,
        Empty,
    }
}
