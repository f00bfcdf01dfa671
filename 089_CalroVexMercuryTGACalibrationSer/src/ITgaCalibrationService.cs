using System.Collections.Generic;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryTGACalibrationService
{
    /// <summary>
    /// The TGA calibration service.
    /// </summary>
    public interface ITgaCalibrationService : ICalibrationService
    {
        /// <summary>
        /// The list of experiments for the 300C calibration.
        /// </summary>
        List<ITest> CurieCalTests { get; set; }

        /// <summary>
        /// The list of experiments for the 300C verify.
        /// </summary>
        List<ITest> CurieVerifyTests { get; set; }

        /// <summary>
        /// Should the verify be sent after the calibration?
        /// </summary>
        bool CurieCalVerifyAfterCal { get; set; }

        /// <summary>
        /// Should the transition segment be added during generate so it can be cloned?
        /// </summary>
        bool CurieVerifyCalIfFail { get; set; }

        /// <summary>
        /// The Dta calibration experiment.
        /// </summary>
        ITest DtaTest { get; set; }
    }
}
