using System.Collections.Generic;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Implemented by instruments that can apply calibration summaries.
    /// </summary>
    public interface ISupportsInstrumentCalibration
    {
        /**
         * @brief Applies a group of calibrations to the instrument.
         *
         * @param summary A list of calibration summaries to apply.
         *
         * @return True if the operation  succeeds for all calibration summaries in the list.
         */
        bool ApplyCalibration(List<ICalibrationSummaryBase> summary, bool displayError = true);
        /**
         * @brief Applies the calibration defined by the calibration summary to the instrument.
         *
         * @param summary  An object defining a calibration.
         *
         * @return Success.
         */
        bool ApplyCalibration(ICalibrationSummaryBase summary, bool displayError = true);
    }
}
