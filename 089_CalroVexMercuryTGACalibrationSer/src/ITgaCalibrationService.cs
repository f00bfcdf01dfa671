using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercuryTGACalibrationService
{
    /// <summary>
    /// The TGA calibration service.
    /// </summary>
    public interface ITgaCalibrationService : ICalibrationService
    {
    }
}
