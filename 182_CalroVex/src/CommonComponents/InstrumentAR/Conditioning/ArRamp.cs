namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// ArRamp ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArRamp
    {
        MagnetoRheologyConditioning = 10,
        MicroscopeConditioning = 11,
    }
}
