/*
 * Resolves the shared folder layout and default settings. A single user preference holds the root
 * folder, and every path getter derives its directory or JSON file path from that root, returning
 * an empty string when no root is set. The public constants fix the preference keys, sub-folder
 * names and file names, so changing one changes where data is looked for. Three read-only fields
 * give the default warning flags, a local application-data path and the initial calibration
 * schedule.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Utils;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    public static class BqrSettings
    {
        /// <summary>
        /// Localizable(false) marks these strings as fixed identifiers that resource tooling should
        /// not translate.
        /// </summary>
        [Localizable(false)]
        public const string DcrSettingsKey = "DcrSettingsKey";

        [Localizable(false)]
        public const string DcrSharedFolderKey = "DcrSharedFolderLocationSubKey";

        [Localizable(false)]
        public const string DcrSharedMethodSubFolderName = "Methods";

        [Localizable(false)]
        public const string DcrSharedGeometrySubFolderName = "Geometry";

        [Localizable(false)]
        public const string DcrSharedDataFilesSubFolderName = "Data";

        [Localizable(false)]
        public const string DcrSharedTemplateSubFolderName = "Templates";

        [Localizable(false)]
        public const string DcrGeometrySchedulerFileName = "GeometryCalibrationScheduler.json";

        [Localizable(false)]
        public const string DcrOptionsFileName = "Options.json";

        [Localizable(false)]
        public const string DcrProjectsFileName = "Projects.json";

        [Localizable(false)]
        public const string DcrOperatorsFileName = "Operators.json";

        [Localizable(false)]
        public const string HRx0RheoGuideEnabledKey = "HRx0RheoGuideEnabledKey";

        /// <summary>
        /// Reads the root from the DcrSettingsKey section under DcrSharedFolderKey, defaulting to
        /// an empty string. The cast assumes the stored value is a string.
        /// </summary>
        public static string GetRootDirectory(IPreferences prefs)
        {
            return (string)prefs.GetUserSetting(DcrSettingsKey, DcrSharedFolderKey, string.Empty);
        }

        public static string GetResultsFileDirectory(IPreferences prefs)
        {
            var shareDir = GetRootDirectory(prefs);
            // The empty check keeps an unset root from producing a bare relative path such as
            // Data, which is what Path.Combine returns when its first part is empty.
            return shareDir.Length == 0 ? string.Empty : Path.Combine(shareDir, DcrSharedDataFilesSubFolderName);
        }

        public static string GetMethodDirectory(IPreferences prefs)
        {
            var shareDir = GetRootDirectory(prefs);
            return shareDir.Length == 0 ? string.Empty : Path.Combine(shareDir, DcrSharedMethodSubFolderName);
        }

        /// <summary>
        /// Geometry files are split per instrument. With root R, an online instrument with serial S
        /// gives R\Geometry\S, and any offline instrument gives R\Geometry\Offline, so offline
        /// sessions share one folder.
        /// </summary>
        public static string GetGeometryDirectory(IPreferences prefs, IInstrument instrument)
        {
            var shareDir = GetRootDirectory(prefs);
            return shareDir.Length == 0
                ? string.Empty
                : Path.Combine(shareDir, DcrSharedGeometrySubFolderName,
                    instrument.IsOnline ? instrument.SerialNumber : @"Offline");
        }

        /// <summary>
        /// The four JSON files sit directly in the root rather than in a sub-folder, and each
        /// getter applies the same empty-root rule.
        /// </summary>
        public static string GetGeometrySchedulerFullFilePath(IPreferences prefs)
        {
            var rootDir = GetRootDirectory(prefs);
            return rootDir.Length == 0 ? string.Empty : Path.Combine(rootDir, DcrGeometrySchedulerFileName);
        }

        public static string GetProjectsFullFilePath(IPreferences prefs)
        {
            var rootDir = GetRootDirectory(prefs);
            return rootDir.Length == 0 ? string.Empty : Path.Combine(rootDir, DcrProjectsFileName);
        }

        public static string GetOperatorsFullFilePath(IPreferences prefs)
        {
            var rootDir = GetRootDirectory(prefs);
            return rootDir.Length == 0 ? string.Empty : Path.Combine(rootDir, DcrOperatorsFileName);
        }

        public static string GetOptionsFullFilePath(IPreferences prefs)
        {
            var rootDir = GetRootDirectory(prefs);
            return rootDir.Length == 0 ? string.Empty : Path.Combine(rootDir, DcrOptionsFileName);
        }

        /// <summary>
        /// Both warning settings start enabled; the object array alternates key and value.
        /// </summary>
        public static readonly IImmutableDictionary<BqrWarningSettings, bool> DefaultWarningConfiguration =
            ImmutableDictionary<BqrWarningSettings, bool>.Create(new object[]
            {
                BqrWarningSettings.DisplayInitialTemperatureWarning, true,
                BqrWarningSettings.DisplayCleaningTemperatureWarning, true
            });

        /// <summary>
        /// Built once from the machine-wide application-data folder plus a fixed sub-path, and
        /// independent of the user's root preference.
        /// </summary>
        public static readonly string LocalDirectoryPath = Environment.GetFolderPath(
                                 Environment.SpecialFolder.CommonApplicationData) +
                                                           @"\CalroVex\TRIOS\RheoGuide";

        /// <summary>
        /// The default holds two monthly and two daily schedules, each created with true, followed
        /// by an empty nested dictionary of DateTime values.
        /// </summary>
        public static readonly GeometrySchedulerModel DefaultGeometryScheduler = new GeometrySchedulerModel(
            new CalibrationSchedule(Schedule.Monthly, true),
            new CalibrationSchedule(Schedule.Monthly, true),
            new CalibrationSchedule(Schedule.Daily, true),
            new CalibrationSchedule(Schedule.Daily, true),
            ImmutableDictionary<string, IImmutableDictionary<string, DateTime>>.Empty);
    }
}
