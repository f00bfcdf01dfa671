using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Configures which categories of sensitive metadata should be cleaned
    /// from a data file.
    /// </summary>
    public class CleanDataFileOptions
    {
        /// <summary>
        /// Results name; sample name, notes, and project.
        /// </summary>
        public bool CleanSampleIdentification { get; set; } = true;

        /// <summary>
        /// Sample operator and the logged-in user recorded at run start.
        /// </summary>
        public bool CleanOperatorUserInfo { get; set; } = true;

        /// <summary>
        /// Full file name, original file name, sample path, file name, sample template, and directory paths.
        /// </summary>
        public bool CleanFilePaths { get; set; } = true;

        /// <summary>
        /// Instrument name, serial number, and location.
        /// </summary>
        public bool CleanInstrumentIdentity { get; set; }

        /// <summary>
        /// Organization and TRIOS version.
        /// </summary>
        public bool CleanOrganizationSoftware { get; set; }

        /// <summary>
        /// Comments and logs stored on the file.
        /// </summary>
        public bool CleanCommentsAndLogs { get; set; } = true;

        /// <summary>
        /// Run date and time.
        /// </summary>
        public bool CleanTimestamps { get; set; }

        /// <summary>
        /// Slots reserved for future calibration source metadata.
        /// Has no effect until such metadata exists on the file.
        /// </summary>
        public bool CleanCalibrationMetadata { get; set; }

        /// <summary>
        /// This category is counted in HasAnyCategorySelected, but Clean never acts on it.
        /// CleanCalibrationMetadata acts but is left out of that count.
        /// </summary>
        public bool CleanViewsAndAnalysis { get; set; }

        /// <summary>
        /// Whether at least one category is selected to be cleaned.
        /// </summary>
        public bool HasAnyCategorySelected =>
            CleanSampleIdentification
            || CleanOperatorUserInfo
            || CleanFilePaths
            || CleanInstrumentIdentity
            || CleanOrganizationSoftware
            || CleanCommentsAndLogs
            || CleanTimestamps
            || CleanViewsAndAnalysis;

        /// <summary>
        /// Creates an instance with recommended defaults selected.
        /// </summary>
        public static CleanDataFileOptions CreateDefault()
        {
            // Defaults come from the property initializers: sample identification, operator, paths
            // and comments are on, and the rest are off.
            return new CleanDataFileOptions();
        }
    }

    /// <summary>
    /// Removes returnable sensitive metadata from a loaded results file.
    /// The file data itself is left untouched.
    /// </summary>
    public static class DataFileCleaner
    {
        /// <summary>
        /// Cleans the metadata of the given results file according to the
        /// supplied options.
        /// </summary>
        public static void Clean(IResultsFile resultsFile, CleanDataFileOptions options)
        {
            // The checks come before any change, so a bad argument leaves the file untouched.
            if (resultsFile == null)
                throw new ArgumentNullException(nameof(resultsFile));
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            // Only the concrete ResultsFile exposes the setters used below. Other IResultsFile
            // implementations are rejected instead of being left partly cleaned.
            var file = resultsFile as ResultsFile;
            if (file == null)
                throw new ArgumentException(
                    "Data file cleaning is only supported for results files backed by ResultsFile.",
                    nameof(resultsFile));

            // Each category is independent and acts only on its own fields, so the order of these
            // steps does not change the result.
            if (options.CleanSampleIdentification)
                CleanSampleIdentification(file);

            if (options.CleanOperatorUserInfo)
                CleanOperatorUserInfo(file);

            if (options.CleanFilePaths)
                CleanFilePaths(file);

            if (options.CleanInstrumentIdentity)
                CleanInstrumentIdentity(file);

            if (options.CleanOrganizationSoftware)
                CleanOrganizationSoftware(file);

            if (options.CleanCommentsAndLogs)
                CleanCommentsAndLogs(file);

            if (options.CleanTimestamps)
                CleanTimestamps(file);

            if (options.CleanCalibrationMetadata)
                CleanCalibrationMetadata(file);
        }

        private static void CleanSampleIdentification(ResultsFile resultsFile)
        {
            resultsFile.Name = string.Empty;
            ClearSampleIdentification(resultsFile.Sample);
            // The backup sample holds a second copy of the same fields and must be cleared as
            // well. Either sample may be null and is then skipped.
            ClearSampleIdentification(resultsFile.BackupSample);
        }

        private static void ClearSampleIdentification(Sample sample)
        {
            if (sample == null)
                return;
            sample.Name = string.Empty;
            sample.Notes = string.Empty;
            sample.Project = string.Empty;
        }

        private static void CleanOperatorUserInfo(ResultsFile resultsFile)
        {
            ClearOperatorUserInfo(resultsFile.Sample);
            ClearOperatorUserInfo(resultsFile.BackupSample);
            resultsFile.LoggedInUserAtRunStart = string.Empty;
        }

        private static void ClearOperatorUserInfo(Sample sample)
        {
            if (sample == null)
                return;
            sample.Operator = string.Empty;
        }

        private static void CleanFilePaths(ResultsFile resultsFile)
        {
            resultsFile.FullFileName = string.Empty;
            resultsFile.OriginalFileName = string.Empty;
            ClearFilePaths(resultsFile.Sample);
            ClearFilePaths(resultsFile.BackupSample);
        }

        private static void ClearFilePaths(Sample sample)
        {
            if (sample == null)
                return;
            sample.Directory = string.Empty;
            sample.SamplePath = string.Empty;
            sample.FileName = string.Empty;
            sample.SampleTemplate = string.Empty;
        }

        private static void CleanInstrumentIdentity(ResultsFile resultsFile)
        {
            // Optional fields are written only when they are present, so cleaning does not add a
            // field that was absent.
            if (resultsFile.HasInstrumentName)
                resultsFile.InstrumentName = string.Empty;
            if (resultsFile.HasInstrumentSerialNumber)
                resultsFile.InstrumentSerialNumber = string.Empty;
            // InstrumentLocation has no presence check and is always set.
            resultsFile.InstrumentLocation = string.Empty;
        }

        private static void CleanOrganizationSoftware(ResultsFile resultsFile)
        {
            if (resultsFile.HasCompanyName)
                resultsFile.CompanyName = string.Empty;
            if (resultsFile.HasTriosVersionNumber)
                resultsFile.TriosVersionNumber = string.Empty;
        }

        private static void CleanCommentsAndLogs(ResultsFile resultsFile)
        {
            resultsFile.RemoveAllComments();
        }

        private static void CleanTimestamps(ResultsFile resultsFile)
        {
            // DateTime.MinValue stands for a cleared run date. Readers of RunDateTime must treat
            // that value as having no date.
            resultsFile.RunDateTime = DateTime.MinValue;
        }

        private static void CleanCalibrationMetadata(ResultsFile resultsFile)
        {
            // There are currently no calibration source metadata fields on the
            // results file.
        }
    }
}
