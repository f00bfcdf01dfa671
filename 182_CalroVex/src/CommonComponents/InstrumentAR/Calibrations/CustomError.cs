namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// CustomError ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum CustomError
    {
        Intialization = 0,
        FailCreate = 1,
        FailCreateDll = 2,
        WrongVoltmeterMode = 3,
        OffsetOutOfRange = 4,
    }
}
