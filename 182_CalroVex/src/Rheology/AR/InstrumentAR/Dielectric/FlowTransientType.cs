namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    /// <summary>
    /// FlowTransientType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum FlowTransientType
    {
        StressGrowthRelaxation = 0,
    }
}
