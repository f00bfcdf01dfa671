using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Builds calibration summaries and keeps the summary history up to date.
    /// </summary>
    public interface ICalibrationSummaryManagement
    {
        /**
         * @brief Attempts to create a cal summary of the specified type from the un-analyzed file if possible.
         *
         * @return The newly created cal summary, if succcessful.  Otherwise, creation and append to history will be attempted from the instrument state.
         */
        ICalibrationSummaryBase CreateSpecificCalSummary(CalibrationTypes type, IResultsFile analysisFile);

        /**
         * @brief Generates calibration summaries for the given type using the instrument object.
         *
         * @param type Specifies the calibration type to create a summary for.
         *
         * @return The newly create summary.  Null if the poperation fails.
         */
        ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type);
        /// <summary>
        /// Stores the given summary with the calibration summaries it manages.
        /// </summary>
        void UpdateCalSummaries(ICalibrationSummaryBase calibration);
    }
}
