namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Ramp types of calibration zones that do not come from a run: ExternalFile marks the
    /// calibration zone loaded from a file, which the G3 spline phase calibration reads its source
    /// data from. Value of our own choosing, numbered from 1 so that an undefined ramp type (0)
    /// matches none.
    /// </summary>
    public enum BuiltInRampType
    {
        ExternalFile = 1,
    }
}
