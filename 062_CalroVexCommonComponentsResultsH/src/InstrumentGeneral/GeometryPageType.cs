namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Used to identity the type of pages that make a geometry. Used by wizards etc.
    /// </summary>
    public enum GeometryPageType
    {
        /// <summary>
        /// Typical geometry pages
        /// </summary>
        Dimensions = 0,
        /// <summary>
        /// Values are explicit, so pages can be added without shifting existing numbers. Keep each
        /// existing value fixed.
        /// </summary>
        AdditionalData = 1,
        Text = 2,
        Other = 3,
        Factors = 4,
        Calibration = 5,
        UpperDimensions = 6,
        LowerDimensions = 7,
        CalibrationSelection = 8,
        CalibrationAction = 9
    }
}
