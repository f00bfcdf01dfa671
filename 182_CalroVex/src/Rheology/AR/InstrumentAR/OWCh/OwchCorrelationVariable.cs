namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    /// <summary>
    /// OwchCorrelationVariable ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum OwchCorrelationVariable
    {
        Displacement = 0,
        Torque = 1,
    }
}
