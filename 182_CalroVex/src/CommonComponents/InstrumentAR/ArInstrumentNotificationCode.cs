namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// ArInstrumentNotificationCode ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArInstrumentNotificationCode
    {
        GeometryLiquidStepConflict = 31660,
    }
}
