namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// ArInterfacialEnvironmentalSystem ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArInterfacialEnvironmentalSystem
    {
        AirDryerNotFitted = 0,
        SurfaceDiffusion = 1,
    }
}
