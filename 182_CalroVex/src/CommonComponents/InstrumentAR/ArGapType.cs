namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Gap type values of the gap step gap-type scalar (values of our own choosing).
    /// </summary>
    public enum ArGapType
    {
        Fixed = 0,
    }
}
