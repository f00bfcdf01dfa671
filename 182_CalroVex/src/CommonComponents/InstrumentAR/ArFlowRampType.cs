namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// ArFlowRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArFlowRampType
    {
        Steadystate = 0,
    }
}
