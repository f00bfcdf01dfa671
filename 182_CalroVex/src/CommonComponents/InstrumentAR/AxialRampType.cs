namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// AxialRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum AxialRampType
    {
        ExtensionalModulus = 0,
        FixedRateStretch = 1,
    }
}
