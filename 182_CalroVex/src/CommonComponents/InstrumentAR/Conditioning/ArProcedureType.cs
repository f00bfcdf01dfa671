namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// ArProcedureType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArProcedureType
    {
        Conditioning = 200,
    }
}
