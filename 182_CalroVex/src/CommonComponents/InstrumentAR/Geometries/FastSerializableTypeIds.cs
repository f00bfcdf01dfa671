namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Fast-serialization object type ids of the AR geometries that take theirs from here (values
    /// of our own choosing, unused by the other AR geometries). A saved file names its objects by
    /// these ids, so they must not change.
    /// </summary>
    internal enum FastSerializableTypeIds : short
    {
        DhrLinearManualGeometry = 10901,
        ArElectroRheologyConcentricCylinders = 10902,
        RheologyElectroRheologyParallelPlate = 10903,
    }
}
