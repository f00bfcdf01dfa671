namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// AxisStepDurationOrDistance ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum AxisStepDurationOrDistance
    {
        Duration = 0,
        Distance = 1,
    }
}
