namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// ControlledVariableRampType positions used by the AR instrument code (values of our own choosing).
    /// </summary>
    public static class ControlledVariableRampType
    {
        public const int Discrete = 0;
    }
}
