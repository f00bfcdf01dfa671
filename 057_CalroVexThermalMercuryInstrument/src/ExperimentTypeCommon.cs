namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Experiment types the TGA auto calibrations compare a queued test's type against (cast to
    /// MercuryProcedureType); each takes the value of the TGA calibration procedure type of the
    /// same name.
    /// </summary>
    public enum ExperimentTypeCommon
    {
        Curie = (int)MercuryProcedureType.TgaCurieCalibration,
        Magnet = (int)MercuryProcedureType.TgaMagnetCalibration,
    }
}
