namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// ControlledSteadyFlowVariable ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ControlledSteadyFlowVariable
    {
        AngularVelocity = 0,
        Torque = 1,
    }
}
