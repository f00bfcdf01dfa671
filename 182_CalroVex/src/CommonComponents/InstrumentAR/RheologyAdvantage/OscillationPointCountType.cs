namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// OscillationPointCountType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum OscillationPointCountType
    {
        IncrementsAndOffset = 0,
        CountValue = 1,
    }
}
