namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// CommsInstrumentCalibrationMessageType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum CommsInstrumentCalibrationMessageType
    {
        ReverseSensor = 0,
    }
}
