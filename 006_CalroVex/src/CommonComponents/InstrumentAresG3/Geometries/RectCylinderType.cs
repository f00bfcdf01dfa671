namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Values of the GeometryRectangularOrCylindrical dimension (range 0 to 1). SolidSample shows
    /// the diameter when the value is non-zero and width and thickness when it is zero, so
    /// Rectangular is 0 and Cylindrical is 1.
    /// </summary>
    public enum RectCylinderType
    {
        Rectangular = 0,
        Cylindrical = 1
    }
}
