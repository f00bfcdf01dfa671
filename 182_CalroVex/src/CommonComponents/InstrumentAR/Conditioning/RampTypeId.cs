namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// RampTypeId ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum RampTypeId
    {
        Conditioning = 20,
        Raman = 21,
    }
}
