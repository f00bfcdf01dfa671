namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// General is the only value allowed for a composite ramp; the others are for single-purpose
    /// ramps.
    /// </summary>
    public enum StandardRampType
    {
        General,  // The only type that is acceptable to be composite...
        Zero,
        OscCalibration,
        CondCalibration,
    }
}
