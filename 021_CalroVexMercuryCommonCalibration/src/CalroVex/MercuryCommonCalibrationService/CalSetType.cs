namespace CalroVex.MercuryCommonCalibrationService.Enums
{
    /// <summary>
    /// Where a calibration set comes from: the instrument's default set, a user set or the
    /// factory set.
    /// </summary>
    public enum CalSetType
    {
        Default,
        User,
        Factory
    }
}
