using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga
{
    /// <summary>
    /// Common shape of the TGA calibration summaries, implemented by TgaCalData.
    /// </summary>
    public interface ITgaCalData : ICalibrationSummaryBase
    {
    }
}
