namespace CalroVex.Common.RenmeDor.BatchProcessing
{
    using CalroVex.Utils;

    /// <summary>
    /// Contains a set of helper file extensions and functions that should be used whilst working with
    /// analysis and reporting selections.
    /// </summary>
    public static class AnalysisAndReportingSelectionsHelper
    {
        #region Fields

        /// <summary>
        /// Report template file extension
        /// </summary>
        public const string ReportTemplateExtension = ".tarpt";

        /// <summary>
        /// Analysis template file extension
        /// </summary>
        public const string AnalysisTemplateExtension = ".taant";

        /// <summary>
        /// Control chart file extension
        /// </summary>
        public const string ControlChartExtension = ".tri";

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines if the file path for the analysis template is valid.
        /// </summary>
        /// <param name="analysisTemplatePath">Analysis template file path to test.</param>
        /// <returns>True if the file path for analysis template is valid; false if it is invalid.</returns>
        public static bool IsAnalysisTemplatePathValid(string analysisTemplatePath)
        {
            // An analysis template path must have the expected extension and the file must exist
            // on disk.
            return FileUtils.FilePathHasMatchingExtensionAndFileExists(analysisTemplatePath, AnalysisTemplateExtension);
        }

        /// <summary>
        /// Determines if the file path for the report template is valid.
        /// </summary>
        /// <param name="reportTemplatePath">Report template file path to test.</param>
        /// <returns>True if the file path for report template is valid; false if it is invalid.</returns>
        public static bool IsReportTemplatePathValid(string reportTemplatePath)
        {
            // A report template path must have the expected extension and the file must exist on
            // disk.
            return FileUtils.FilePathHasMatchingExtensionAndFileExists(reportTemplatePath, ReportTemplateExtension);
        }

        /// <summary>
        /// Determines if the file path for the control chart is valid.
        /// </summary>
        /// <param name="controlChartPath">Control chart file path to test.</param>
        /// <returns>True if the file path for control chart is valid; false if it is invalid.</returns>
        public static bool IsControlChartPathValid(string controlChartPath)
        {
            // Only the extension is checked here; unlike the template paths, a control chart path
            // is accepted even if the file does not exist yet.
            return FileUtils.FilePathHasMatchingExtension(controlChartPath, ControlChartExtension);
        }

        #endregion
    }
}
