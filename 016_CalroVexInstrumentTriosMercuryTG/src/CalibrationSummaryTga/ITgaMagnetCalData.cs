namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga
{
    /// <summary>
    /// Magnet calibration summary of a TGA, implemented by TgaMagnetCalData.
    /// </summary>
    public interface ITgaMagnetCalData : ITgaCalData
    {
    }
}
