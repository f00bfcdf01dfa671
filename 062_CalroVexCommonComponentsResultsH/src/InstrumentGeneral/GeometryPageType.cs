/*
 * Codes the page kinds that make up a geometry; IGeometryPage reports its kind through PageType.
 */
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
        /// Every member from here on has an explicit value, running from 0 to 30 without gaps, so
        /// reordering the lines leaves every value unchanged.
        /// </summary>
        AdditionalData = 1,
        Text = 2,
        Other = 3,
        Factors = 4,
        Calibration = 5,
        UpperDimensions = 6,
        LowerDimensions = 7,
        CalibrationSelection = 8,
        CalibrationAction = 9,
        Constants = 10,
        ClampedBending = 11,
        ConcentricCylinder = 12,
        ConcentricCylinderDimensions = 13,
        ManualGeometry = 14,
        ManualLinear = 15,
        RectangleOrCylinderFixtureDimensions = 16,
        Temperature = 17,
        ArConcentricCylinders = 18,
        DHRClampedBending = 19,
        DimensionalPage = 20,
        GeomThreePointBending = 21,
        Interfacial = 22,
        Manual = 23,
        ManualGeometryType = 24,
        PowderDimensions = 25,
        RectangleOrCylinderFixtureDimensionsPage = 26,
        RheoImpedanceParallelPlate = 27,
        SolidSample = 28,
        StarchCell = 29,
        /// <summary>
        /// TwinCone at 30 is the highest value. A new page kind needs an unused number, such as 31,
        /// so that no existing value changes.
        /// </summary>
        TwinCone = 30,
    }
}
