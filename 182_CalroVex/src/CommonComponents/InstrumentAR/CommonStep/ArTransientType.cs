namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// AR transient step types (ProcedureType.Transient) used by the AR instrument code (values of our own choosing,
    /// numbered on from TransientRampType).
    /// </summary>
    public enum ArTransientType
    {
        InterfacialTension = 7,
    }
}
