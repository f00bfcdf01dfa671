namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// AutoTensionSensitivity ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum AutoTensionSensitivity
    {
        Medium = 0,
    }
}
