using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Describes the interface to the class which performs a friction test + mapping.
    /// </summary>
    public interface IBearingTest : ICalibrationWithResults
    {
        /// <summary>
        /// Gets a bool value of what to prompt for
        /// </summary>
        bool PromptToRemap { get; }

        /// <summary>Gets current stage of the calibration procedure. </summary>
        BearingTestStage Stage { get; }

        /// <summary>Save the results to the scalars</summary>
        void SaveResults();
    }
}
