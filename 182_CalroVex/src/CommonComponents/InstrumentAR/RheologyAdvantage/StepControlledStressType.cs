namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// StepControlledStressType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum StepControlledStressType
    {
        Torque = 0,
        Stress = 1,
    }
}
