using System.Collections.Generic;

namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>
    /// What the calibration service asks of the instrument plug-in: applying calibrations and
    /// saving and loading the calibration summaries (on the instrument, or in a local file when
    /// a path is given).
    /// </summary>
    public interface ICalibrationServiceTriosPluginDelegate
    {
        bool ApplyCalibration(List<ICalibrationSummaryBase> summaries, bool displayError = true);

        bool SaveCalibrationSummaries(List<ICalibrationSummaryBase> summaries, string path = "");

        List<ICalibrationSummaryBase> LoadCalibrationSummaries(string path = "");
    }
}
