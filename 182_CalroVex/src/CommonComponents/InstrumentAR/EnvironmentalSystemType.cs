namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// EnvironmentalSystemType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum EnvironmentalSystemType
    {
        EnvironmentalTestChamber = 0,
    }
}
