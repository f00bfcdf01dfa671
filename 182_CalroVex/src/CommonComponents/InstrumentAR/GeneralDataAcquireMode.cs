namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// GeneralDataAcquireMode ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum GeneralDataAcquireMode
    {
        NoTransientData = 0,
    }
}
