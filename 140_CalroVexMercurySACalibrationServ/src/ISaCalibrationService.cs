using System.Collections.Generic;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercurySACalibrationService
{
    /// <summary>
    /// Defines Calibration Service for the Sample Area (SA) instruments
    /// </summary>
    public interface ISaCalibrationService : ICalibrationService
    {
        /// <summary>
        /// Humidity verification tests
        /// </summary>
        List<ITest> HumidityVerifyTests { get; set; }
    }
}
