namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
    /// <summary>
    /// StrainRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum StrainRampType
    {
        GapCalibration = 0,
        Strain = 1,
        PreStrain = 2,
    }
}
